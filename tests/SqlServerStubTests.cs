/*
 * Runs T-SQL batches through System.Data.SqlClient and checks results, output parameters, database
 * options, detach/attach and the error numbers raised. Scalar and Error each open a fresh
 * connection from the shared Sa string plus a database name, run one batch and dispose the
 * connection. Tests depend only on the data they write or delete themselves, apart from the
 * preloaded procedure and tables.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Xunit;

// Through System.Data.SqlClient against the SQL Server stand-in that .ci/run starts (stubs/SqlServer/start.sh,
// with tests/data/SqlServerStub.sql loaded).
public class SqlServerStubTests
{
	/// <summary>
	/// The password comes from ACT7_SA_PASSWORD when set; the string ends in ';' so callers can
	/// append "database=".
	/// </summary>
	static readonly string Sa = "server=(local)\\ACT7;uid=sa;pwd=" + ( Environment.GetEnvironmentVariable( "ACT7_SA_PASSWORD" ) ?? "Act7StandIn!" ) + ";Connect Timeout=10;";

	/// <summary>
	/// Returns the first column of the first row, or null for batches without a result set, which
	/// is why option-setting calls ignore it.
	/// </summary>
	static object Scalar( string sql, string database = "StandInTest" )
	{
		using ( var c = new SqlConnection( Sa + "database=" + database ) )
		{
			c.Open();
			return new SqlCommand( sql, c ).ExecuteScalar();
		}
	}

	/// <summary>
	/// Opening happens inside the lambda, so a failed login also counts as the expected
	/// SqlException.
	/// </summary>
	static int Error( string sql, string connection = null )
	{
		var e = Assert.Throws<SqlException>( () =>
		{
			using ( var c = new SqlConnection( connection ?? Sa + "database=StandInTest" ) )
			{
				c.Open();
				new SqlCommand( sql, c ).ExecuteNonQuery();
			}
		} );
		return e.Number;
	}

	[Fact]
	public void TextFormsComputeLikeTsql()
	{
		// '+' on text, ISNULL, LEN without trailing blanks, REPLICATE, LEFT, CHAR, CAST to NVARCHAR
		Assert.Equal( "ab  |x[7]A", Scalar( "SELECT LEFT(N'ab' + ISNULL(NULL, N'cd'), 2) + REPLICATE(N' ', 4 - LEN(N'ab  ')) + N'|' + N'x' + '[' + CAST(3 + 4 AS NVARCHAR(10)) + ']' + CHAR(65)" ) );
		// Expected LEFT gives 'ab'; LEN(N'ab  ') is 2, so REPLICATE adds 2 spaces, giving "ab  "
		// before "|x[7]A".
		Assert.Equal( 7, Scalar( "SELECT 3 + 4" ) );
		Assert.Equal( "Jan  2 2020  1:05PM", Scalar( "SELECT CAST(CAST('2020-01-02 13:05:00' AS DATETIME) AS NVARCHAR(30))" ) );
	}

	[Fact]
	public void TempTablesIdentityAndSelectIntoLastTillThePooledConnectionIsReset()
	{
		// The second pass reuses a pooled connection; if #R or #S survived the reset, CREATE TABLE
		// or SELECT INTO would fail. Identity numbers 'a' as 1 and 'b' as 2, so #S holds 'b'.
		for ( int i = 0; i < 2; i++ )
			Assert.Equal( "b", Scalar( "CREATE TABLE #R (LINENUMBER SMALLINT NOT NULL IDENTITY, LINE NVARCHAR(20) DEFAULT '' NOT NULL); " +
				"INSERT INTO #R (LINE) SELECT N'a'; INSERT INTO #R (LINE) SELECT N'b'; SELECT LINENUMBER, LINE INTO #S FROM #R WHERE LINENUMBER = 2; " +
				"SELECT LINE FROM #S;" ) );
	}

	[Fact]
	public void IfElseVariablesAndErrorCode()
	{
		Assert.Equal( "no", Scalar( "DECLARE @n int, @s nvarchar(10); SET @n = 5; IF NOT EXISTS (SELECT 1 FROM dbo.TBL_ITEM WHERE ITEMID = @n) SET @s = N'no' ELSE SET @s = N'yes'; SELECT @s;" ) );
		// @@ERROR is 0 after DECLARE, so the GOTO branch is skipped and 0 is selected.
		Assert.Equal( 0, Scalar( "DECLARE @e int; SET @e = @@ERROR; IF @e <> 0 BEGIN SELECT 1; GOTO Done; END SELECT @e; Done: " ) );
	}

	[Fact]
	public void ExecPassesNamedPositionalAndOutputArguments()
	{
		using ( var c = new SqlConnection( Sa + "database=StandInTest" ) )
		{
			c.Open();
			// Emptying the table makes 'alpha' the only matching item, so the count is 1.
			new SqlCommand( "DELETE dbo.TBL_ITEM;", c ).ExecuteNonQuery();
			var insert = new SqlCommand( "INSERT INTO TBL_ITEM (ITEMID, NAME, GROUPNUM) VALUES (@id, @name, 3)", c );
			insert.Parameters.AddWithValue( "@id", 1 );
			insert.Parameters.AddWithValue( "@name", "alpha" );
			Assert.Equal( 1, insert.ExecuteNonQuery() );
			var cmd = new SqlCommand( "DECLARE @n int; EXEC [StandInTest].dbo.PRC_COUNT_ITEMS @sPREFIX = N'al', @nGROUP = 3, @nCOUNT = @n OUTPUT; SELECT @out = @n;", c );
			cmd.Parameters.Add( "@out", SqlDbType.Int ).Direction = ParameterDirection.Output;
			using ( var r = cmd.ExecuteReader() )
			{
				Assert.True( r.Read() );
				Assert.Equal( "alpha", r.GetString( 0 ) );
			}
			// Output parameters are filled only once the reader is closed.
			Assert.Equal( 1, cmd.Parameters["@out"].Value );
		}
	}

	[Fact]
	public void DatabaseOptionsAreKeptPerDatabase()
	{
		Scalar( "ALTER DATABASE [StandInTest] SET AUTO_CLOSE ON;" );
		Assert.Equal( 1, Scalar( "SELECT DATABASEPROPERTYEX('StandInTest', 'IsAutoClose');" ) );
		Scalar( "ALTER DATABASE [StandInTest] SET AUTO_CLOSE OFF;" );
		Assert.Equal( 0, Scalar( "SELECT DATABASEPROPERTYEX('StandInTest', 'IsAutoClose');" ) );
		// An unknown database yields SQL NULL, read back as DBNull.Value.
		Assert.Equal( DBNull.Value, Scalar( "SELECT DATABASEPROPERTYEX('NoSuchDatabase', 'IsAutoClose');" ) );
	}

	[Fact]
	public void ErrorsCarrySqlServerNumbers()
	{
		Assert.Equal( 2812, Error( "EXEC dbo.PRC_NOT_THERE;" ) );
		Assert.Equal( 208, Error( "SELECT * FROM dbo.TBL_NOT_THERE;" ) );
		Assert.Equal( 1801, Error( "EXEC master..sp_attach_db [StandInTest], '/nonexistent/a.mdf', '/nonexistent/a_log.ldf';" ) );
		Assert.Equal( 5105, Error( "EXEC master..sp_attach_db [StandInCopy], '/nonexistent/a.mdf', '/nonexistent/a_log.ldf';" ) );
		// a duplicate key ends the statement, not the batch
		Assert.Equal( 2627, Error( "DELETE dbo.TBL_ITEM WHERE ITEMID > 100; INSERT INTO TBL_ITEM (ITEMID) VALUES (101); INSERT INTO TBL_ITEM (ITEMID) VALUES (101); INSERT INTO TBL_ITEM (ITEMID) VALUES (102);" ) );
		// The first 101 and 102 were inserted, so 2 rows remain.
		Assert.Equal( 2, Scalar( "SELECT COUNT(*) FROM TBL_ITEM WHERE ITEMID > 100" ) );
		Assert.Equal( 18456, Error( "SELECT 1", "server=(local)\\ACT7;uid=sa;pwd=wrong;database=master;Connect Timeout=10;" ) );
	}

	[Fact]
	public void DetachWritesTheDataFileThatAttachLoads()
	{
		// Dropping any leftover database lets the test run again after an aborted run.
		Scalar( "IF EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = 'StandInMove') DROP DATABASE [StandInMove]; CREATE DATABASE [StandInMove];", "master" );
		Scalar( "CREATE TABLE T (ID int); INSERT INTO T (ID) VALUES (42);", "StandInMove" );
		Scalar( "use master; EXEC sp_detach_db [StandInMove];", "master" );
		Assert.Equal( 0, Scalar( "SELECT COUNT(*) FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = 'StandInMove'", "master" ) );
		// Detach is expected to leave StandInMove.mdf directly under the default data path, which
		// must end in a separator.
		string file = (string)Scalar( "SELECT SERVERPROPERTY('InstanceDefaultDataPath')", "master" ) + "StandInMove.mdf";
		Scalar( "EXEC master..sp_attach_db [StandInMove], '" + file + "', '';", "master" );
		Assert.Equal( 42, Scalar( "SELECT ID FROM StandInMove.dbo.T", "master" ) );
	}
}
