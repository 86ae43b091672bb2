// Stand-in for the community Md5Script helper: MD5 of a string's UTF-8 bytes as 32 lowercase hex characters.
using System.Security.Cryptography;
using System.Text;

public class Md5Script
{
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] hashBytes = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		var hashString = new StringBuilder();
		foreach (byte b in hashBytes) hashString.Append(b.ToString("x2"));
		return hashString.ToString();
	}
}
