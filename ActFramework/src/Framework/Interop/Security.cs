using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Act.Framework.Interop
{
	/// <summary>
	/// The program's password cipher: AES (CBC, PKCS7) over Base64 text; the plain text is UTF-16.
	/// Key and IV are Base64 strings handed in by the caller.
	/// </summary>
	public class Security
	{
		public string Decrypt( string text, string key, string iv )
		{
			return Encoding.Unicode.GetString( Decrypt( Convert.FromBase64String( text ), Convert.FromBase64String( key ), Convert.FromBase64String( iv ) ) );
		}

		public static byte[] Decrypt( byte[] data, byte[] key, byte[] iv )
		{
			using ( Aes aes = Aes.Create() )
			using ( ICryptoTransform decryptor = aes.CreateDecryptor( key, iv ) )
			{
				return decryptor.TransformFinalBlock( data, 0, data.Length );
			}
		}
	}
}
