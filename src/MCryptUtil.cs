/*
 * Hashes a string's ASCII bytes with MD5 and returns the 16-byte digest as 32 uppercase hex
 * characters, two per byte through "X2".
 */
using System.Security.Cryptography;
using System.Text;

public sealed class MCryptUtil {
	private MCryptUtil ()
	{
	}
	
	public static string Md5(string input)
	{
		MD5 md5Hash = MD5.Create();
		byte[] data = Encoding.ASCII.GetBytes(input);
		byte[] hashed = md5Hash.ComputeHash(data);
	
		StringBuilder sBuilder = new StringBuilder();
		for (int i = 0; i < hashed.Length; i++)
		{
	        sBuilder.Append(hashed[i].ToString("X2"));
		}
	
		return sBuilder.ToString();
	}
	
}
