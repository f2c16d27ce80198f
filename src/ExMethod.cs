using System.Security.Cryptography;
using System.Text;

public static class ExMethod
{
	/// <summary>
	/// The MD5 of the string's UTF-8 bytes, as lower-case hex.
	/// </summary>
	public static string Md5Hash(this string input)
	{
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
		StringBuilder sb = new StringBuilder();
		foreach (byte b in hash)
		{
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
}
