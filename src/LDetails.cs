/*
 * Holds six values as strings. The constructor takes each argument as an object, casts it directly
 * when it already is a string, and otherwise converts it with Boo's RuntimeServices.Coerce before
 * storing it in a public field.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class LDetails
{
    public LDetails(object U, object D, object G, object S, object B, object R)
    {
        // Arguments map by letter, not by position: D fills totalDownloads and R, the last
        // argument, fills totalRatings, while B, S and G go to b, s and g.
        username = U is string ? (string) U : (string) RuntimeServices.Coerce(U, typeof(string));
        totalDownloads = D is string ? (string) D : (string) RuntimeServices.Coerce(D, typeof(string));
        totalRatings = R is string ? (string) R : (string) RuntimeServices.Coerce(R, typeof(string));
        b = B is string ? (string) B : (string) RuntimeServices.Coerce(B, typeof(string));
        s = S is string ? (string) S : (string) RuntimeServices.Coerce(S, typeof(string));
        g = G is string ? (string) G : (string) RuntimeServices.Coerce(G, typeof(string));
    }
    
    public string b;
    
    public string s;
    
    public string g;
    
    public string username;
    
    public string totalDownloads;
    
    public string totalRatings;
}
