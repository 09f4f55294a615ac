using System;
using System.Text;

/// <summary>
/// Wraps the purchase payload for the trip through the store and back: Base64 of its UTF-8 bytes.
/// </summary>
public class DataEncryptor {

	public static string Encrypt(string data)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
	}

	public static string Decrypt(string data)
	{
		try
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(data));
		}
		catch (FormatException)
		{
			return string.Empty;
		}
	}
}
