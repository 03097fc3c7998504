using System;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class IOleDBSecurityTests
{
	[Fact]
	public void HashStringIsSha1OfUtf16TextAsHex()
	{
		var sha = SHA1.Create().ComputeHash( Encoding.Unicode.GetBytes( "secret" ) );
		var expected = new StringBuilder();
		foreach ( byte b in sha ) expected.AppendFormat( "{0:X}", b );
		Assert.Equal( expected.ToString(), new IOleDBSecurityImp.IOleDBSecurityImp().HashString( "secret" ) );
	}
}
