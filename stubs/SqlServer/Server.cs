// Stand-in for SQL Server, named instance (local)\ACT7: answers the SQL Browser's instance query (UDP 1434),
// listens for TDS clients, and keeps its databases in MariaDB (one MariaDB database for each server database;
// logins are MariaDB accounts). Settings (environment): ACT7_PORT (TCP port, 1433), ACT7_SOCKET (MariaDB's
// socket), ACT7_DATA (folder of detached database files).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MySqlConnector;

namespace SqlServerStandIn
{
	public static class Server
	{
		public const string Instance = "ACT7";
		static int port = int.Parse( Environment.GetEnvironmentVariable( "ACT7_PORT" ) ?? "1433" );
		static string socket = Environment.GetEnvironmentVariable( "ACT7_SOCKET" ) ?? "/var/tmp/act7/mysqld.sock";
		public static bool Trace = Environment.GetEnvironmentVariable( "ACT7_TRACE" ) == "1";
		public static string DataFolder = Environment.GetEnvironmentVariable( "ACT7_DATA" ) ?? "/var/tmp/act7/Data";

		/// <summary>The server's own properties (SERVERPROPERTY); the version is the one its login answer gives (TDS 7.4).</summary>
		public static Dictionary<string, string> Properties = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase )
		{
			{ "MachineName", Environment.MachineName.ToUpperInvariant() },
			{ "ServerName", Environment.MachineName.ToUpperInvariant() + "\\" + Instance },
			{ "InstanceName", Instance },
			{ "Edition", "Express Edition" },
			{ "EngineEdition", "4" },
			{ "ProductVersion", "11.0.2100.60" },
			{ "ProductLevel", "RTM" },
			{ "Collation", "SQL_Latin1_General_CP1_CI_AS" },
			{ "IsClustered", "0" },
			{ "IsIntegratedSecurityOnly", "0" },
			{ "InstanceDefaultDataPath", DataFolder + "/" },
		};

		public static void Main()
		{
			Admin( "CREATE DATABASE IF NOT EXISTS master" );
			Admin( "CREATE DATABASE IF NOT EXISTS act7_server" );
			Admin( "CREATE TABLE IF NOT EXISTS act7_server.dboptions (name VARCHAR(64) PRIMARY KEY, auto_close TINYINT NOT NULL DEFAULT 0, auto_shrink TINYINT NOT NULL DEFAULT 0)" );
			// CAST of a date to text gives SQL Server's default style (mon dd yyyy hh:miAM)
			Admin( "CREATE OR REPLACE FUNCTION act7_server.text_of(v LONGTEXT) RETURNS LONGTEXT DETERMINISTIC RETURN IF(v REGEXP '^[0-9]{4}-[0-9]{2}-[0-9]{2} [0-9]{2}:[0-9]{2}:[0-9]{2}', " +
				"CONCAT(DATE_FORMAT(v, '%b '), LPAD(DAY(v), 2, ' '), DATE_FORMAT(v, ' %Y '), LPAD(DATE_FORMAT(v, '%l'), 2, ' '), DATE_FORMAT(v, ':%i%p')), v)" );
			Admin( "GRANT SELECT, EXECUTE ON act7_server.* TO PUBLIC" );
			Directory.CreateDirectory( DataFolder );
			new Thread( Browser ) { IsBackground = true }.Start();
			var listener = new TcpListener( IPAddress.IPv6Any, port );
			listener.Server.DualMode = true;
			listener.Start();
			Console.WriteLine( "SQL Server stand-in " + Properties["ServerName"] + " on TCP " + port + ", MariaDB at " + socket );
			while ( true )
			{
				var client = listener.AcceptTcpClient();
				client.NoDelay = true;
				new Thread( () => { using ( client ) new Session( client.GetStream() ).Run(); } ) { IsBackground = true }.Start();
			}
		}

		/// <summary>SQL Browser: 0x03/0x04 (+ instance name) gets this instance's line with its TCP port.</summary>
		static void Browser()
		{
			using ( var udp = new UdpClient( AddressFamily.InterNetworkV6 ) )
			{
				udp.Client.DualMode = true;
				try { udp.Client.Bind( new IPEndPoint( IPAddress.IPv6Any, 1434 ) ); }
				catch ( SocketException e ) { Console.WriteLine( "No browser answer (UDP 1434): " + e.Message ); return; }
				while ( true )
				{
					var from = new IPEndPoint( IPAddress.IPv6Any, 0 );
					byte[] q = udp.Receive( ref from );
					if ( q.Length == 0 || q[0] < 2 || q[0] > 4 ) continue;
					string asked = Encoding.ASCII.GetString( q, 1, q.Length - 1 ).TrimEnd( '\0' );
					if ( q[0] == 4 && !asked.Equals( Instance, StringComparison.OrdinalIgnoreCase ) ) continue;
					string line = "ServerName;" + Properties["MachineName"] + ";InstanceName;" + Instance + ";IsClustered;No;Version;" + Properties["ProductVersion"] + ";tcp;" + port + ";;";
					byte[] body = Encoding.ASCII.GetBytes( line );
					var a = new byte[body.Length + 3];
					a[0] = 5; a[1] = (byte)body.Length; a[2] = (byte)( body.Length >> 8 );
					Buffer.BlockCopy( body, 0, a, 3, body.Length );
					udp.Send( a, a.Length, from );
				}
			}
		}

		static string ConnectionString( string user, string password, string database )
		{
			return new MySqlConnectionStringBuilder
			{
				Server = socket, ConnectionProtocol = MySqlConnectionProtocol.Unix, UserID = user, Password = password, Database = database,
				AllowUserVariables = true, Pooling = false, SslMode = MySqlSslMode.None, CharacterSet = "utf8mb4", DefaultCommandTimeout = 0, ConvertZeroDateTime = true,
			}.ConnectionString;
		}

		/// <summary>Opens a login's session: the MariaDB account checks the password.</summary>
		public static MySqlConnection Open( string user, string password, string database )
		{
			// login names are case-insensitive, as on SQL Server
			using ( var a = new MySqlConnection( ConnectionString( "root", "", "" ) ) )
			{
				a.Open();
				var find = new MySqlCommand( "SELECT User FROM mysql.user WHERE LOWER(User) = LOWER(@n) ORDER BY User = @n DESC LIMIT 1", a );
				find.Parameters.AddWithValue( "@n", user );
				user = (string)find.ExecuteScalar() ?? user;
			}
			var c = new MySqlConnection( ConnectionString( user, password, database ) );
			c.Open();
			Prepare( c );
			return c;
		}

		public static void Prepare( MySqlConnection c )
		{
			using ( var cmd = new MySqlCommand( "SET SESSION sql_mode = 'PIPES_AS_CONCAT,NO_BACKSLASH_ESCAPES,STRICT_TRANS_TABLES,ERROR_FOR_DIVISION_BY_ZERO,NO_ENGINE_SUBSTITUTION'", c ) )
				cmd.ExecuteNonQuery();
		}

		/// <summary>Runs a statement of the server itself (its option table, attach and detach) as MariaDB's root.</summary>
		public static void Admin( string sql, params object[] values )
		{
			using ( var c = new MySqlConnection( ConnectionString( "root", "", "" ) ) )
			{
				c.Open();
				using ( var cmd = new MySqlCommand( sql, c ) )
				{
					for ( int i = 0; i < values.Length; i++ ) cmd.Parameters.AddWithValue( i == 0 ? "@n" : "@v", values[i] );
					cmd.ExecuteNonQuery();
				}
			}
		}

		static bool Exists( string name )
		{
			using ( var c = new MySqlConnection( ConnectionString( "root", "", "" ) ) )
			{
				c.Open();
				using ( var cmd = new MySqlCommand( "SELECT COUNT(*) FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = @n", c ) )
				{
					cmd.Parameters.AddWithValue( "@n", name );
					return Convert.ToInt32( cmd.ExecuteScalar() ) > 0;
				}
			}
		}

		static string Tool( string tool, string input, params string[] args )
		{
			var info = new ProcessStartInfo( tool ) { RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = input != null };
			info.ArgumentList.Add( "--socket=" + socket );
			info.ArgumentList.Add( "-uroot" );
			foreach ( string a in args ) info.ArgumentList.Add( a );
			var p = Process.Start( info );
			if ( input != null ) { using ( var f = File.OpenRead( input ) ) f.CopyTo( p.StandardInput.BaseStream ); p.StandardInput.Close(); }
			string err = p.StandardError.ReadToEndAsync().Result;
			p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return p.ExitCode == 0 ? null : err;
		}

		/// <summary>sp_detach_db: the database is written to its data file (&lt;name&gt;.mdf, a MariaDB dump) in the data folder and dropped.</summary>
		public static void Detach( Session s, string name )
		{
			if ( !Exists( name ) ) throw new SqlError( 15010, "The database '" + name + "' does not exist. Supply a valid database name. To see available databases, use sys.databases." );
			string file = Path.Combine( DataFolder, name + ".mdf" );
			string err = Tool( "mariadb-dump", null, "--routines", "--result-file=" + file, name );
			if ( err != null ) throw new SqlError( 3703, "Cannot detach the database '" + name + "': " + err );
			// The log file written here is always empty, unlike a SQL Server .ldf, which holds the
			// database's transaction log; the stub's attach never reads it.
			File.WriteAllText( Path.Combine( DataFolder, name + "_log.ldf" ), "" );
			Admin( "DROP DATABASE " + new Tok( K.QId, name ) );
		}

		/// <summary>sp_attach_db: loads a data file that detach wrote (its database is named in the file) under the given name.</summary>
		public static void Attach( Session s, string name, List<string> files )
		{
			if ( Exists( name ) ) throw new SqlError( 1801, "Database '" + name + "' already exists. Choose a different database name." );
			// Only the first file named is loaded and any others, such as a log file, are ignored,
			// unlike SQL Server's sp_attach_db, which attaches every file it is given.
			string file = files.Count > 0 ? files[0].Replace( '\\', '/' ) : "";
			if ( !File.Exists( file ) )
				throw new SqlError( 5105, "A file activation error occurred. The physical file name '" + ( files.Count > 0 ? files[0] : "" ) + "' may be incorrect. Diagnose and correct additional errors, and retry the operation." );
			Admin( "CREATE DATABASE " + new Tok( K.QId, name ) );
			string err = Tool( "mariadb", file, name );
			if ( err != null )
			{
				Admin( "DROP DATABASE " + new Tok( K.QId, name ) );
				throw new SqlError( 5105, "A file activation error occurred. The physical file name '" + files[0] + "' may be incorrect. " + err.Trim() );
			}
		}
	}
}
