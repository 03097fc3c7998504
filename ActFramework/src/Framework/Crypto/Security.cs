using System.Configuration;

namespace Act.Framework.Crypto
{
	/// <summary>
	/// Decrypts the program's stored passwords with the cipher of <see cref="Act.Framework.Interop.Security"/>;
	/// the key and IV come from the program's settings (appSettings CryptoKey / CryptoIV).
	/// </summary>
	public class Security
	{
		public string Decrypt( string text )
		{
			return new Act.Framework.Interop.Security().Decrypt( text, ConfigurationManager.AppSettings["CryptoKey"], ConfigurationManager.AppSettings["CryptoIV"] );
		}
	}
}
