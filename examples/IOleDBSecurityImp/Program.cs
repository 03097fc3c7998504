using System;
using System.IO;

/// <summary>
/// Example of IOleDBSecurityImp as a COM client calls it: HashString on two texts, then OpenPAD on a PAD file written here.
/// OpenPAD logs in to the server named in the file (stubs/SqlServer with master.sql beside this file loaded)
/// and decrypts the password that sp_get_ptaai hands out with the key and IV given here.
/// </summary>
class Program
{
	const string Key = "a/lks54ZQnkju7M137E1bw==";
	const string IV = "AezkBwdD8i7/9KhxOAWj6g==";

	static void Main( string[] args )
	{
		var security = new IOleDBSecurityImp.IOleDBSecurityImp();
		foreach ( string text in new[] { "password", "Act! Premium" } )
			Console.WriteLine( "HashString(\"" + text + "\") = " + security.HashString( text ) );

		string pad = Path.Combine( Path.GetTempPath(), "ActDemo.pad" );
		File.WriteAllText( pad, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<ACT2005Database name=\"ActDemo\" host=\"" + ( args.Length > 0 ? args[0] : "localhost" ) +
			"\" location=\"" + Path.Combine( Path.GetTempPath(), "ActDemo.ADF" ) + "\" type=\"SQLServer\" />\n" );
		string name, host, location, type, password;
		security.OpenPAD( pad, Key, IV, out name, out host, out location, out type, out password );
		Console.WriteLine( "OpenPAD(" + pad + "): name=" + name + " host=" + host + " location=" + location + " type=" + type + " password=" + password );
	}
}
