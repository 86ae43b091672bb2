/*
 * Holds three strings built from arbitrary objects: string arguments are kept as they are, and any
 * other value is coerced through the Boo runtime.
 */
using System;

using Boo.Lang.Runtime;

[Serializable]
public class BSG
{
	public string b;
	public string s;
	public string g;
	public BSG(object B, object S, object G) {
		this.b = (B as string) ?? (string)RuntimeServices.Coerce(B, typeof(string));

		this.s = (S as string) ?? (string)RuntimeServices.Coerce(S, typeof(string));

		this.g = (G as string) ?? (string)RuntimeServices.Coerce(G, typeof(string));
	}
}
