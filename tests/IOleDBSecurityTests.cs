/*
 * Checks IOleDBSecurityImp: HashString against a SHA-1 hex string built here, and OpenPAD against
 * XML files that hold, or lack, a database element, using a right and a wrong key.
 */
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
		// Each byte is written with {0:X} and no zero padding, so 0x0A becomes "A" and the result
		// can be shorter than 40 characters.
		foreach ( byte b in sha ) expected.AppendFormat( "{0:X}", b );
		Assert.Equal( expected.ToString(), new IOleDBSecurityImp.IOleDBSecurityImp().HashString( "secret" ) );
	}

	// The PAD files' database element; the server is the stand-in with examples/IOleDBSecurityImp/master.sql loaded.
	static string[] OpenPAD( string element, string key = "a/lks54ZQnkju7M137E1bw==" )
	{
		// Each call writes a fresh temp file with the element inside a PAD root.
		string pad = System.IO.Path.GetTempFileName();
		System.IO.File.WriteAllText( pad, "<?xml version=\"1.0\"?>\n<PAD>" + element + "</PAD>" );
		string name, host, location, type, password;
		// The out values are gathered in name, host, location, type, password order.
		new IOleDBSecurityImp.IOleDBSecurityImp().OpenPAD( pad, key, "AefwOvcA0e3/6MarCGVs6f==", out name, out host, out location, out type, out password );
		return new[] { name, host, location, type, password };
	}

	[Fact]
	public void OpenPADReadsTheDatabaseEntryAndDecryptsThePasswordFromTheServer()
	{
		// The returned host gains an instance name after the file's "localhost", and the password
		// comes from the server.
		Assert.Equal( new[] { "ActDemo", "localhost\\ACT7", "/data/ActDemo.ADF", "SQLServer", "Act7Admin!" },
			OpenPAD( "<ACT2005Database name=\"ActDemo\" host=\"localhost\" location=\"/data/ActDemo.ADF\" type=\"SQLServer\" />" ) );
	}

	[Fact]
	public void OpenPADPassesOnAPasswordThatCannotBeDecrypted()
	{
		// Giving the second key as the first key too makes decryption fail, and the error reaches
		// the caller.
		Assert.ThrowsAny<Exception>( () => OpenPAD( "<ACT2005Database name=\"ActDemo\" host=\"localhost\" location=\"/data/ActDemo.ADF\" type=\"SQLServer\" />", "AefwOvcA0e3/6MarCGVs6f==" ) );
	}

	[Fact]
	public void OpenPADWithoutADatabaseEntryReturnsNothing()
	{
		// With no matching element all five outputs stay null, equal to a new string[5].
		Assert.Equal( new string[5], OpenPAD( "<Other name=\"x\" host=\"localhost\" />" ) );
	}
}
