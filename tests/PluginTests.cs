/*
 * Runs the accounting-link plug-in inside the program and checks what conversion and logon write
 * to SQL Server. InProgram runs a scenario in a new application domain that reads Act.exe.config,
 * so ActApplication loads the plug-in there, and it unloads the domain afterwards. A scenario
 * builds an old-format sample database with OldDatabase, clears the target with NewDatabase,
 * converts one into the other, and reads the outcome with Scalar.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using AccountingLinkConversion;
using Act.UI;
using AdalWrapperExample;
using Xunit;

/// <summary>
/// The accounting-link plug-in as Act.exe runs it: each test runs in a domain with Act.exe.config (the plug-in named in its
/// Plugins setting, the cipher key, the server), so ActApplication loads the plug-in; conversions go into the
/// SQL Server stand-in (access account from examples/IOleDBSecurityImp/master.sql).
/// </summary>
public class PluginTests
{
	/// <summary>
	/// Ends with "database=" so Scalar can append the database name.
	/// </summary>
	const string Server = "server=(local)\\ACT7;uid=sa;pwd=Act7StandIn!;database=";
	static readonly string Folder = Path.Combine(Path.GetTempPath(), "PluginTests");

	static void InProgram(CrossAppDomainDelegate test)
	{
		string dir = AppDomain.CurrentDomain.BaseDirectory;
		AppDomain domain = AppDomain.CreateDomain("Act.exe", null, new AppDomainSetup { ApplicationBase = dir, ConfigurationFile = Path.Combine(dir, "Act.exe.config") });
		try
		{
			domain.DoCallBack(test);
		}
		finally
		{
			// In finally so the domain and the plug-in loaded in it go away even when an assert
			// inside fails.
			AppDomain.Unload(domain);
		}
	}

	// The AdalWrapper example's sample database with two contacts carrying unique ids, and its .RDB when links are given.
	static string OldDatabase(string links)
	{
		// Starts each call from an empty folder.
		if (Directory.Exists(Folder))
			Directory.Delete(Folder, true);
		string file = SampleDatabase.Create(Folder);
		// Cuts off the last four characters, leaving the stem that names the field table and the
		// .RDB beside the data file.
		string stem = file.Substring(0, file.Length - 4);
		SampleDatabase.Table(stem + "_FIELDS.DBF", new[] { "SCHEMA N 3", "ID N 5", "NAME C 30", "TYPE C 1", "VALID N 1" }, "1 26 Contact C 0", "1 6 Unique_ID U 0");
		SampleDatabase.Table(file, new[] { "F26 C 30", "F6 C 12" }, "Ann_Müller CON000000001", "Ben_Brown CON000000002");
		// With null no .RDB is written, and the first scenario expects an empty TBL_AL_LINK.
		if (links != null)
			File.WriteAllText(stem + ".RDB", links);
		return file;
	}

	static object Scalar(string database, string sql)
	{
		using (var conn = new SqlConnection(Server + database))
		{
			conn.Open();
			// Returns the first column of the first row, boxed, so asserts must match its type:
			// COUNT(*) gives an int, a bit column a bool.
			return new SqlCommand(sql, conn).ExecuteScalar();
		}
	}

	static string NewDatabase(string name)
	{
		// Returns the name so callers can clear and name the target in one step.
		Scalar("master", "IF EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = '" + name + "') DROP DATABASE [" + name + "]");
		return name;
	}

	[Fact]
	public void LoadedPluginTurnsAccountingLinkOnAtFirstLogonAfterConversionUntilUnloaded()
	{
		InProgram(ConvertAndLogOnTwice);
	}

	static void ConvertAndLogOnTwice()
	{
		ActApplication.PreloadMode = true;
		var app = new ActApplication(null);
		string db = NewDatabase("PluginNoLinks");
		app.ActFramework.Convert(OldDatabase(null), SampleDatabase.User, SampleDatabase.Password, db);
		Assert.Equal(0, Scalar(db, "SELECT COUNT(*) FROM TBL_AL_LINK"));

		// The first logon after conversion turns USEACCOUNTINGLINK on; once the test turns it off,
		// a second logon leaves it off.
		app.LogOn(db, SampleDatabase.User, SampleDatabase.Password);
		Assert.Equal(true, Scalar(db, "SELECT USEACCOUNTINGLINK FROM TBL_AL_USERCONFIG"));
		Scalar(db, "UPDATE TBL_AL_USERCONFIG SET USEACCOUNTINGLINK = 0");
		app.LogOn(db, SampleDatabase.User, SampleDatabase.Password);
		Assert.Equal(false, Scalar(db, "SELECT USEACCOUNTINGLINK FROM TBL_AL_USERCONFIG"));

		// After ExitThread the plug-in no longer acts, so converting and logging on to a new
		// database leaves TBL_AL_USERCONFIG empty.
		app.ExitThread();
		db = NewDatabase("PluginUnloaded");
		app.ActFramework.Convert(OldDatabase(null), SampleDatabase.User, SampleDatabase.Password, db);
		app.LogOn(db, SampleDatabase.User, SampleDatabase.Password);
		Assert.Equal(0, Scalar(db, "SELECT COUNT(*) FROM TBL_AL_USERCONFIG"));
	}

	[Fact]
	public void ConversionWritesMappedLinksAndOneDriverConfigPerDriver()
	{
		InProgram(ConvertWithLinks);
	}

	static void ConvertWithLinks()
	{
		ActApplication.PreloadMode = true;
		var app = new ActApplication(null);
		string db = NewDatabase("PluginLinks");
		// Each tab-separated line holds contact unique id, driver CLSID, back-office type number,
		// back-office id and primary flag; CON000000009 matches no contact, so two links are
		// expected.
		app.ActFramework.Convert(OldDatabase(
			"CON000000001\t{11111111-1111-1111-1111-111111111111}\t1\t0A0B0C\t1\n" +
			"CON000000002\t{22222222-2222-2222-2222-222222222222}\t2\t01020304\t0\n" +
			"CON000000009\t{22222222-2222-2222-2222-222222222222}\t2\t0505\t1\n"), SampleDatabase.User, SampleDatabase.Password, db);
		app.ExitThread();

		Assert.Equal(2, Scalar(db, "SELECT COUNT(*) FROM TBL_AL_LINK"));
		Assert.Equal("Ann Müller|CgsM|1|True|11111111-1111-1111-1111-111111111111", Scalar(db,
			"SELECT c.FULLNAME + '|' + l.BackOfficeId + '|' + CAST(l.BackOfficeTypeNum AS varchar(5)) + '|' + CASE l.IsPrimaryLink WHEN 1 THEN 'True' ELSE 'False' END + '|' + CAST(l.LinkDriverCLSID AS varchar(36)) " +
			"FROM TBL_AL_LINK l JOIN TBL_CONTACT c ON c.CONTACTID = l.ContactId WHERE l.BackOfficeTypeNum = 1"));
		Assert.Equal("Ben Brown", Scalar(db, "SELECT c.FULLNAME FROM TBL_AL_LINK l JOIN TBL_CONTACT c ON c.CONTACTID = l.ContactId WHERE l.BackOfficeId = 'AQIDBA=='"));
		// Two distinct driver CLSIDs give two driver config rows, although the second occurs on
		// two lines.
		Assert.Equal(2, Scalar(db, "SELECT COUNT(*) FROM TBL_AL_DRIVERCONFIG"));
	}

	[Fact]
	public void ConvertFieldIdNamesTheContactColumnOrNothing()
	{
		var manager = new ConversionManager();
		Assert.Equal("TBL_CONTACT.FULLNAME", manager.ConvertFieldId(26));
		Assert.Equal("TBL_CONTACT.BUSINESS_EMAIL", manager.ConvertFieldId(200));
		// Ids that the manager does not map give the empty string.
		Assert.Equal("", manager.ConvertFieldId(1));
	}
}
