using System;
using System.Text;

namespace ActDiag
{
	/// <summary>
	/// Master's defaults row holds the program's SQL logon as Base64 text of the enciphered bytes.
	/// </summary>
	internal static class BinaryDecoder
	{
		internal static byte[] Decode(string text, out int length)
		{
			byte[] data = Convert.FromBase64String(text);
			length = data.Length;
			return data;
		}
	}

	/// <summary>
	/// Deciphers the logon of the defaults row with the program's password cipher and the key of its settings.
	/// </summary>
	internal class CredentialDecryptor
	{
		internal string Decrypt(byte[] data)
		{
			return new Act.Framework.Crypto.Security().Decrypt(Convert.ToBase64String(data));
		}
	}

	/// <summary>
	/// Fetches a hidden string: hidden strings are not decoded, the argument comes back unchanged.
	/// </summary>
	internal static class StringDecoder
	{
		internal static string Decode(string text, int key)
		{
			return text;
		}
	}
}

namespace DevComponents.DotNetBar
{
}
