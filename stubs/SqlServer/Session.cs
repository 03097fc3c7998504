// Stand-in for SQL Server: one client connection. Logs in as a MariaDB account, runs each T-SQL batch
// (control flow here, every statement rewritten and handed to MariaDB) and sends the answers as TDS tokens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

namespace SqlServerStandIn
{
	/// <summary>
	/// Messages are read one at a time, and each reply is built in a fresh token writer that is
	/// sent once the message has been handled. A batch is first compiled into a flat list of
	/// statement, conditional jump, jump and label instructions, then run with a program counter.
	/// Errors become SqlError messages and end the batch, except statement-level ones, which only
	/// set the error number. After an RPC, output parameters are read back from MariaDB session
	/// variables.
	/// </summary>
	public class SqlError : Exception
	{
		public int Number, Class;
		public SqlError( int number, string message, int cls = 16 ) : base( message ) { Number = number; Class = cls; }
	}

	public class Session
	{
		TdsStream tds;
		MySqlConnection db;
		TokenWriter w;
		Translator tr = new Translator();
		bool noCount, inProc, aborted;
		string login, loginDatabase;

		public Session( Stream net ) { tds = new TdsStream( net ); tr.Properties = Server.Properties; }

		public void Run()
		{
			try
			{
				byte type;
				byte[] msg;
				while ( ( msg = tds.ReadMessage( out type ) ) != null )
				{
					w = new TokenWriter();
					if ( tds.Reset && db != null )
					{
						// as SQL Server: temp tables, variables and options of the last user go, the login's database is back
						db.ResetConnectionAsync().AsTask().Wait();
						Server.Prepare( db );
						db.ChangeDatabase( loginDatabase );
						noCount = false;
					}
					switch ( type )
					{
						case 0x12: PreLogin(); continue;
						case 0x10: if ( !Login( msg ) ) { Flush(); return; } break;
						case 0x01: Batch( Encoding.Unicode.GetString( msg, HeadersLength( msg ), msg.Length - HeadersLength( msg ) ) ); break;
						case 0x03: Rpc( msg ); break;
						// Attention gets a DONE with the attention flag, and nothing is cancelled,
						// because each message runs to its end before the next is read. SQL Server
						// stops the running request.
						case 0x06: w.Done( 0xFD, 0x20, 0 ); break;
						// A transaction manager request gets only a plain DONE here. SQL Server
						// would carry out the begin, commit or rollback it asks for and report the
						// new transaction.
						case 0x0E: w.Done( 0xFD, 0, 0 ); break;
						default: return;
					}
					Flush();
				}
			}
			catch ( IOException ) { }
			catch ( SocketException ) { }
			finally { if ( db != null ) db.Dispose(); }
		}

		void Flush() { tds.Send( w.Buf.ToArray() ); }

		static int HeadersLength( byte[] msg ) { return msg.Length >= 4 ? BitConverter.ToInt32( msg, 0 ) : 0; }

		void PreLogin()
		{
			// VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
			byte[][] data = { new byte[] { 11, 0, 0x08, 0x34, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
			var b = new MemoryStream();
			int offset = data.Length * 5 + 1;
			for ( int i = 0; i < data.Length; i++ )
			{
				b.WriteByte( (byte)i ); b.WriteByte( (byte)( offset >> 8 ) ); b.WriteByte( (byte)offset );
				b.WriteByte( 0 ); b.WriteByte( (byte)data[i].Length );
				offset += data[i].Length;
			}
			b.WriteByte( 0xFF );
			foreach ( var d in data ) b.Write( d, 0, d.Length );
			tds.Send( b.ToArray() );
		}

		static string Field( byte[] m, int at )
		{
			int off = BitConverter.ToUInt16( m, at ), len = BitConverter.ToUInt16( m, at + 2 );
			return Encoding.Unicode.GetString( m, off, len * 2 );
		}

		bool Login( byte[] m )
		{
			int packetSize = BitConverter.ToInt32( m, 8 );
			login = Field( m, 40 );
			int poff = BitConverter.ToUInt16( m, 44 ), plen = BitConverter.ToUInt16( m, 46 ) * 2;
			var pw = new byte[plen];
			for ( int i = 0; i < plen; i++ ) { int b = m[poff + i] ^ 0xA5; pw[i] = (byte)( ( b << 4 | b >> 4 ) & 0xFF ); }
			string database = Field( m, 68 );
			// An empty database name falls back to master, where SQL Server opens the login's own
			// default database.
			if ( database == "" ) database = "master";
			try
			{
				db = Server.Open( login, Encoding.Unicode.GetString( pw ), database );
				loginDatabase = database;
			}
			catch ( MySqlException e )
			{
				if ( e.Number == 1049 || e.Number == 1044 )
					w.Message( true, 4060, 1, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.", tr.ServerName );
				w.Message( true, 18456, 1, 14, "Login failed for user '" + login + "'.", tr.ServerName );
				w.Done( 0xFD, 0x02, 0 );
				return false;
			}
			w.EnvChange( 1, database, "master" );
			w.Message( false, 5701, 2, 0, "Changed database context to '" + database + "'.", tr.ServerName );
			w.Sized( 0xE3, x => { x.Byte( 7 ); x.Byte( 5 ); x.Bytes( TokenWriter.Collation ); x.Byte( 0 ); } );
			w.Sized( 0xAD, x =>
			{
				x.Byte( 1 ); x.Bytes( new byte[] { 0x74, 0, 0, 0x04 } ); x.BVarChar( "Microsoft SQL Server" ); x.Bytes( new byte[] { 11, 0, 0x08, 0x34 } );
			} );
			// A feature extension request is answered with only the terminator, so none of the
			// requested features is acknowledged, unlike SQL Server.
			if ( ( m[27] & 0x10 ) != 0 ) { w.Byte( 0xAE ); w.Byte( 0xFF ); }
			w.EnvChange( 4, packetSize.ToString(), "4096" );
			w.Done( 0xFD, 0, 0 );
			tds.PacketSize = packetSize;
			return true;
		}

		// ---------------------------------------------------------------- RPC

		void Rpc( byte[] m )
		{
			var r = new BinaryReader( new MemoryStream( m, HeadersLength( m ), m.Length - HeadersLength( m ) ), Encoding.Unicode );
			int nameLen = r.ReadUInt16();
			// Of the numbered system procedures only id 10 is recognized. Others, such as
			// sp_prepare or sp_execute, get an empty name, though SQL Server would run them.
			string proc = nameLen == 0xFFFF ? ( r.ReadUInt16() == 10 ? "sp_executesql" : "" ) : new string( r.ReadChars( nameLen ) );
			r.ReadUInt16();
			var ps = new List<Param>();
			while ( r.BaseStream.Position < r.BaseStream.Length )
			{
				var p = new Param { Name = new string( r.ReadChars( r.ReadByte() ) ) };
				p.Output = ( r.ReadByte() & 1 ) != 0;
				p.Type = SqlType.Read( r );
				p.Value = p.Type.ReadValue( r );
				ps.Add( p );
			}
			string sql;
			List<Param> vars;
			if ( proc.Equals( "sp_executesql", StringComparison.OrdinalIgnoreCase ) )
			{
				sql = (string)ps[0].Value;
				vars = ps.Skip( 2 ).ToList();
			}
			else
			{
				vars = ps;
				sql = "EXEC " + proc + " " + string.Join( ", ", ps.Select( p => p.Name + " = " + p.Name + ( p.Output ? " OUTPUT" : "" ) ) );
			}
			inProc = true;
			try
			{
				SetVariables( vars );
				RunBatch( sql );
			}
			catch ( Exception e ) { Error( e ); }
			// The return status is always 0 here, where SQL Server sends the value given by the
			// procedure's RETURN.
			w.Byte( 0x79 ); w.Int( 0 );
			int ordinal = 0;
			foreach ( var p in ps )
			{
				ordinal++;
				if ( !p.Output || aborted ) continue;
				object v = Scalar( "SELECT " + p.Name );
				w.Byte( 0xAC ); w.UShort( ordinal - 1 ); w.BVarChar( p.Name ); w.Byte( 1 ); w.Int( 0 ); w.UShort( 1 );
				p.Type.Write( w );
				p.Type.WriteValue( w, v );
			}
			w.Done( 0xFE, aborted ? 2 : 0, 0 );
			inProc = false;
		}

		class Param { public string Name; public bool Output; public SqlType Type; public object Value; }

		void SetVariables( List<Param> ps )
		{
			if ( ps.Count == 0 ) return;
			using ( var cmd = db.CreateCommand() )
			{
				cmd.CommandText = "SET " + string.Join( ", ", ps.Select( ( p, i ) => p.Name + " = @__p" + i ) );
				for ( int i = 0; i < ps.Count; i++ ) cmd.Parameters.AddWithValue( "@__p" + i, ps[i].Value ?? DBNull.Value );
				cmd.ExecuteNonQuery();
			}
		}

		// ---------------------------------------------------------------- batches

		void Batch( string sql )
		{
			try { RunBatch( sql ); }
			catch ( Exception e ) { Error( e ); }
			w.Done( 0xFD, aborted ? 2 : 0, 0 );
		}

		void Error( Exception x )
		{
			var e = x as SqlError ?? ( x is MySqlException ? Map( (MySqlException)x ) : new SqlError( 50000, "Incorrect syntax or statement the stand-in does not run: " + x.Message ) );
			w.Message( true, e.Number, 1, e.Class, e.Message, tr.ServerName );
			tr.Error = e.Number;
			aborted = true;
		}

		static SqlError Map( MySqlException e )
		{
			string q = e.Message.Contains( "'" ) ? e.Message.Substring( e.Message.IndexOf( '\'' ) ) : "";
			string name = q.Length > 1 ? q.Substring( 1, Math.Max( 0, q.IndexOf( '\'', 1 ) - 1 ) ) : "";
			switch ( e.Number )
			{
				case 1146: return new SqlError( 208, "Invalid object name '" + name.Substring( name.LastIndexOf( '.' ) + 1 ) + "'." );
				case 1054: return new SqlError( 207, "Invalid column name '" + name + "'." );
				case 1049: return new SqlError( 911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly." );
				case 1007: return new SqlError( 1801, "Database '" + name + "' already exists. Choose a different database name." );
				case 1062: return new SqlError( 2627, "Violation of PRIMARY KEY constraint. Cannot insert duplicate key. " + e.Message, 14 );
				case 1044: case 1142: case 1370: return new SqlError( 229, "The permission was denied. " + e.Message, 14 );
				case 1048: return new SqlError( 515, "Cannot insert the value NULL into column '" + name + "'; column does not allow nulls. INSERT fails.", 14 );
				case 1452: case 1451: return new SqlError( 547, "The statement conflicted with a FOREIGN KEY constraint. " + e.Message, 14 );
				case 1406: return new SqlError( 8152, "String or binary data would be truncated." );
			}
			// MariaDB error numbers without a mapping are sent unchanged, so a client sees them
			// where SQL Server would report its own numbers.
			return new SqlError( e.Number, e.Message );
		}

		// Compiled batch: statements, conditional and plain jumps, labels.
		class Ins { public string Op; public List<Tok> Toks; public int Target = -1; public string Label; }

		static readonly HashSet<string> Starts = new HashSet<string> { "SELECT", "INSERT", "UPDATE", "DELETE", "IF", "BEGIN", "COMMIT", "ROLLBACK", "SET", "DECLARE",
			"EXEC", "EXECUTE", "WHILE", "RETURN", "TRUNCATE", "DROP", "CREATE", "ALTER", "DBCC", "USE", "RAISERROR", "GOTO", "PRINT", "GRANT" };

		public void RunBatch( string sql )
		{
			aborted = false;
			var t = Rewriter.Tokenize( sql );
			Rewriter.Concat( t );
			var code = new List<Ins>();
			int i = 0;
			while ( ( i = Skip( t, i ) ) < t.Count ) Compile( t, ref i, code );
			foreach ( var ins in code )
				if ( ins.Op == "goto" ) ins.Target = code.FindIndex( x => x.Op == "label" && x.Label.Equals( ins.Label, StringComparison.OrdinalIgnoreCase ) );
			for ( int pc = 0; pc < code.Count && !aborted; )
			{
				var ins = code[pc];
				switch ( ins.Op )
				{
					case "ifnot":
						bool yes = Convert.ToInt32( Scalar( "SELECT CASE WHEN " + tr.Expr( ins.Toks, 0, ins.Toks.Count - 1 ) + " THEN 1 ELSE 0 END" ) ) == 1;
						tr.Error = 0;
						pc = yes ? pc + 1 : ins.Target;
						break;
					case "goto": case "jump": pc = ins.Target < 0 ? code.Count : ins.Target; break;
					case "stmt":
						try { if ( !Statement( ins.Toks, pc == 0 ) ) return; }
						catch ( MySqlException e ) when ( Map( e ).Class == 14 || Map( e ).Number == 8152 )
						{
							// a statement-level error: reported, kept in @@ERROR, and the batch goes on
							Error( e );
							aborted = false;
						}
						pc++;
						break;
					default: pc++; break;
				}
			}
		}

		static int Skip( List<Tok> t, int i )
		{
			while ( i < t.Count && ( t[i].Kind == K.Ws || t[i].P( ";" ) ) ) i++;
			return i;
		}

		void Compile( List<Tok> t, ref int i, List<Ins> code )
		{
			i = Skip( t, i );
			if ( i >= t.Count ) return;
			string w = t[i].Up;
			int n = Rewriter.Next( t, i + 1 );
			if ( w == "IF" || w == "WHILE" )
			{
				int start = code.Count, end = Until( t, i + 1, true );
				var test = new Ins { Op = "ifnot", Toks = t.GetRange( i + 1, end - i - 1 ) };
				code.Add( test );
				i = end;
				Compile( t, ref i, code );
				if ( w == "WHILE" ) code.Add( new Ins { Op = "goto", Label = "#" + start } );
				int e = Rewriter.Next( t, i );
				if ( w == "IF" && e < t.Count && t[e].Is( "ELSE" ) )
				{
					var jump = new Ins { Op = "goto", Label = "#" };
					code.Add( jump );
					test.Target = code.Count;
					i = e + 1;
					Compile( t, ref i, code );
					jump.Label = "#" + code.Count;
				}
				else test.Target = code.Count;
				code.Add( new Ins { Op = "label", Label = "#" + code.Count } );
				FixLabels( code );
				return;
			}
			if ( w == "BEGIN" && !( n < t.Count && ( t[n].Is( "TRAN" ) || t[n].Is( "TRANSACTION" ) ) ) )
			{
				i = n;
				while ( ( i = Skip( t, i ) ) < t.Count && !t[i].Is( "END" ) ) Compile( t, ref i, code );
				i++;
				return;
			}
			if ( w == "GOTO" ) { code.Add( new Ins { Op = "goto", Label = t[n].Text } ); i = n + 1; return; }
			if ( t[i].Kind == K.Word && n < t.Count && t[n].P( ":" ) ) { code.Add( new Ins { Op = "label", Label = t[i].Text } ); i = n + 1; return; }
			int stop = Until( t, i, false ), last = stop - 1;
			while ( last > i && ( t[last].P( ";" ) || t[last].Kind == K.Ws ) ) last--;
			code.Add( new Ins { Op = "stmt", Toks = t.GetRange( i, last - i + 1 ) } );
			i = stop;
		}

		/// <summary>Numbered labels ("#n") of IF/ELSE/WHILE jumps point at instruction n.</summary>
		static void FixLabels( List<Ins> code )
		{
			foreach ( var x in code )
				if ( x.Op == "goto" && x.Label.StartsWith( "#" ) && x.Label.Length > 1 ) { x.Target = int.Parse( x.Label.Substring( 1 ) ); x.Op = "jump"; }
		}

		/// <summary>End of a condition (cond: up to the next statement) or of a simple statement.</summary>
		static int Until( List<Tok> t, int i, bool cond )
		{
			int depth = 0, cases = 0;
			string first = cond ? null : ( t[i].Up ?? "" );
			bool seenSelect = false, seenSet = false;
			for ( int j = cond ? i : i + 1; j < t.Count; j++ )
			{
				Tok k = t[j];
				if ( k.P( "(" ) ) { depth++; continue; }
				if ( k.P( ")" ) ) { depth--; continue; }
				if ( depth > 0 ) continue;
				if ( k.P( ";" ) ) return cond ? j : j + 1;
				if ( k.Kind != K.Word ) continue;
				string u = k.Up;
				if ( u == "CASE" ) { cases++; continue; }
				if ( u == "END" ) { if ( cases > 0 ) { cases--; continue; } return j; }
				if ( u == "ELSE" && cases == 0 ) return j;
				int nx = Rewriter.Next( t, j + 1 );
				if ( nx < t.Count && t[nx].P( ":" ) ) return j;
				if ( !Starts.Contains( u ) ) continue;
				if ( cond ) return j;
				int pv = j - 1; while ( pv > i && t[pv].Kind == K.Ws ) pv--;
				if ( u == "SELECT" && ( first == "INSERT" && !seenSelect || t[pv].Is( "UNION" ) || t[pv].Is( "ALL" ) || t[pv].Is( "EXCEPT" ) || t[pv].Is( "INTERSECT" ) ) ) { seenSelect = true; continue; }
				if ( u == "SET" && ( first == "UPDATE" && !seenSet || first == "ALTER" ) ) { seenSet = true; continue; }
				return j;
			}
			return t.Count;
		}

		// ---------------------------------------------------------------- statements

		/// <summary>Runs one statement; false ends the batch (RETURN).</summary>
		bool Statement( List<Tok> t, bool firstInBatch )
		{
			int f = Rewriter.Next( t, 0 );
			string first = t[f].Up ?? "";
			int n = Rewriter.Next( t, f + 1 );
			string second = n < t.Count ? t[n].Up ?? "" : "";
			if ( firstInBatch && !Starts.Contains( first ) && first != "WITH" ) return Exec( t, f );
			switch ( first )
			{
				case "USE":
					{
						string name = t[n].Text, old = db.Database;
						try { db.ChangeDatabase( name ); }
						catch ( MySqlException ) { throw new SqlError( 911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly." ); }
						w.EnvChange( 1, name, old );
						w.Message( false, 5701, 1, 0, "Changed database context to '" + name + "'.", tr.ServerName );
						return true;
					}
				case "DECLARE":
					{
						var sets = new List<string>();
						for ( int i = n; i < t.Count; )
						{
							int end = i, eq = -1;
							for ( int d = 0; end < t.Count && !( d == 0 && ( t[end].P( "," ) || t[end].P( ";" ) ) ); end++ )
							{
								if ( t[end].P( "(" ) ) d++; else if ( t[end].P( ")" ) ) d--; else if ( d == 0 && eq < 0 && t[end].P( "=" ) ) eq = end;
							}
							int v = Rewriter.Next( t, i );
							int type = Rewriter.Next( t, v + 1 ), typeEnd = eq > 0 ? eq - 1 : end - 1;
							if ( v < end && t[v].Kind == K.Var )	// typed as declared, as T-SQL's variables are
								sets.Add( t[v].Text + " = CAST(" + ( eq > 0 ? tr.Expr( t, eq + 1, end - 1 ) : "NULL" ) + " AS " + tr.CastType( t, type, typeEnd ) + ")" );
							i = end + 1;
						}
						if ( sets.Count > 0 ) Query( "SET " + string.Join( ", ", sets ) );
						return true;
					}
				case "SET":
					if ( second == "NOCOUNT" ) { noCount = t[Rewriter.Next( t, n + 1 )].Is( "ON" ); return true; }
					if ( t[n].Kind == K.Var ) { Query( tr.Statement( t ) ); return true; }
					// Any other SET option, such as XACT_ABORT or ANSI_NULLS, is accepted and
					// ignored, while SQL Server applies it to the session.
					return true;
				case "EXEC": case "EXECUTE": return Exec( t, n );
				case "RETURN": return false;
				case "BEGIN": Query( "START TRANSACTION" ); return true;
				case "COMMIT": Query( "COMMIT" ); return true;
				case "ROLLBACK": Query( "ROLLBACK" ); return true;
				case "RAISERROR": case "PRINT":
					{
						int a = first == "PRINT" ? n : Rewriter.Next( t, n + 1 ), e = a;
						for ( int d = 0; e < t.Count && !( d == 0 && ( t[e].P( "," ) || t[e].P( ";" ) ) ); e++ ) { if ( t[e].P( "(" ) ) d++; else if ( t[e].P( ")" ) ) d--; }
						// RAISERROR's message is used as evaluated; arguments after severity and
						// state are not substituted into format codes as SQL Server does.
						string text = Convert.ToString( Scalar( "SELECT " + tr.Expr( t, a, e - 1 ) ) );
						int severity = first == "PRINT" ? 0 : int.Parse( t[Rewriter.Next( t, e + 1 )].Text );
						w.Message( severity > 10, first == "PRINT" ? 0 : 50000, 1, severity, text, tr.ServerName );
						if ( severity > 10 ) tr.Error = 50000;
						return true;
					}
				case "DBCC": Dbcc( t, n ); return true;
				case "ALTER":
					if ( second == "DATABASE" ) { AlterDatabase( t, Rewriter.Next( t, n + 1 ) ); return true; }
					break;
				case "DROP":
					if ( second == "DATABASE" )
					{
						string name = t[Rewriter.Next( t, n + 1 )].Text;
						Query( "DROP DATABASE " + new Tok( K.QId, name ) );
						Server.Admin( "DELETE FROM act7_server.dboptions WHERE name = @n", name );
						return true;
					}
					break;
			}
			Query( tr.Statement( t ) );
			return true;
		}

		/// <summary>EXEC [db.][dbo.]proc args: the server's own procedures, or CALL of a MariaDB procedure with its arguments by position.</summary>
		bool Exec( List<Tok> t, int s )
		{
			int e = s;
			while ( e + 1 < t.Count && t[e + 1].P( "." ) ) e += e + 2 < t.Count && t[e + 2].P( "." ) ? 1 : 2;
			string written = Rewriter.Join( t.GetRange( s, e - s + 1 ) ).Replace( "`", "" );
			var parts = t.GetRange( s, e - s + 1 ).Where( x => !x.P( "." ) && !x.Is( "dbo" ) && x.Text != "dbo" ).ToList();
			string proc = parts[parts.Count - 1].Text, dbName = parts.Count > 1 ? parts[0].Text : db.Database;
			// arguments: [@name =] value [OUTPUT]
			var args = new List<Tuple<string, string, bool>>();
			for ( int i = Rewriter.Next( t, e + 1 ); i < t.Count && !t[i].P( ";" ); )
			{
				int end = i;
				for ( int d = 0; end < t.Count && !( d == 0 && ( t[end].P( "," ) || t[end].P( ";" ) ) ); end++ ) { if ( t[end].P( "(" ) ) d++; else if ( t[end].P( ")" ) ) d--; }
				int v = i, last = end - 1;
				while ( last > i && t[last].Kind == K.Ws ) last--;
				bool output = t[last].Is( "OUTPUT" ) || t[last].Is( "OUT" );
				if ( output ) last--;
				string name = null;
				int eq = Rewriter.Next( t, i + 1 );
				if ( t[i].Kind == K.Var && eq < end && t[eq].P( "=" ) ) { name = t[i].Text.TrimStart( '@' ); v = eq + 1; }
				args.Add( Tuple.Create( name, tr.Expr( t, v, last ), output ) );
				i = end < t.Count && t[end].P( "," ) ? Rewriter.Next( t, end + 1 ) : end;
			}
			switch ( proc.ToLowerInvariant() )
			{
				case "sp_attach_db": Server.Attach( this, Unquote( args[0].Item2 ), args.Skip( 1 ).Select( a => Unquote( a.Item2 ) ).ToList() ); Done( 0, false ); return true;
				case "sp_detach_db": Server.Detach( this, Unquote( args[0].Item2 ) ); Done( 0, false ); return true;
			}
			var pars = new List<Tuple<string, string>>();
			using ( var cmd = db.CreateCommand() )
			{
				cmd.CommandText = "SELECT p.PARAMETER_NAME, p.PARAMETER_MODE FROM information_schema.ROUTINES r LEFT JOIN information_schema.PARAMETERS p ON p.SPECIFIC_SCHEMA = r.ROUTINE_SCHEMA AND p.SPECIFIC_NAME = r.ROUTINE_NAME AND p.ROUTINE_TYPE = 'PROCEDURE' " +
					"WHERE r.ROUTINE_SCHEMA = @db AND r.ROUTINE_NAME = @p AND r.ROUTINE_TYPE = 'PROCEDURE' ORDER BY p.ORDINAL_POSITION";
				cmd.Parameters.AddWithValue( "@db", dbName );
				cmd.Parameters.AddWithValue( "@p", proc );
				bool found = false;
				using ( var r = cmd.ExecuteReader() )
					while ( r.Read() )
					{
						found = true;
						if ( !r.IsDBNull( 0 ) ) pars.Add( Tuple.Create( r.GetString( 0 ), r.GetString( 1 ) ) );
					}
				if ( !found ) throw new SqlError( 2812, "Could not find stored procedure '" + written + "'." );
			}
			var values = new string[pars.Count];
			int pos = 0;
			foreach ( var a in args )
			{
				int k = a.Item1 == null ? pos++ : pars.FindIndex( p => p.Item1.TrimStart( '@' ).Equals( a.Item1, StringComparison.OrdinalIgnoreCase ) );
				if ( k < 0 || k >= values.Length ) throw new SqlError( 8144, "Procedure or function " + proc + " has too many arguments specified." );
				values[k] = a.Item2;
			}
			for ( int k = 0; k < values.Length; k++ )
				if ( values[k] == null || pars[k].Item2 != "IN" && !values[k].StartsWith( "@" ) ) values[k] = pars[k].Item2 == "IN" ? "NULL" : "@__out" + k;
			Query( "CALL " + new Tok( K.QId, dbName ) + "." + new Tok( K.QId, proc ) + "(" + string.Join( ", ", values ) + ")" );
			return true;
		}

		static string Unquote( string lit ) { return lit.StartsWith( "'" ) ? lit.Substring( 1, lit.Length - 2 ).Replace( "''", "'" ) : lit.Trim( '`' ); }

		void Dbcc( List<Tok> t, int n )
		{
			int open = Rewriter.Next( t, n + 1 ), c = Rewriter.Close( t, open );
			var args = t.GetRange( open + 1, c - open - 1 ).Where( x => x.Kind != K.Ws && !x.P( "," ) ).ToList();
			string table = new Tok( K.QId, args[0].Text ).ToString();
			switch ( t[n].Up )
			{
				case "CHECKIDENT":
					{
						long seed = args.Count > 2 ? long.Parse( args[2].Text ) : 1;
						bool empty = Convert.ToInt64( Scalar( "SELECT COUNT(*) FROM " + table ) ) == 0;
						Query( "ALTER TABLE " + table + " AUTO_INCREMENT = " + ( empty ? seed : seed + 1 ) );
						break;
					}
				case "DBREINDEX": Query( "ALTER TABLE " + table + " FORCE" ); break;
				// Only CHECKIDENT and DBREINDEX are run. Every other DBCC command, which SQL
				// Server provides, is refused here.
				default: throw new SqlError( 2526, "Incorrect DBCC statement. Check the documentation for the correct DBCC syntax and options." );
			}
			if ( Rewriter.Next( t, c + 1 ) >= t.Count || !t.Skip( c ).Any( x => x.Is( "NO_INFOMSGS" ) ) )
				w.Message( false, 2528, 1, 0, "DBCC execution completed. If DBCC printed error messages, contact your system administrator.", tr.ServerName );
		}

		/// <summary>ALTER DATABASE x SET AUTO_CLOSE|AUTO_SHRINK ON|OFF: kept in the server's option table.</summary>
		void AlterDatabase( List<Tok> t, int s )
		{
			string name = t[s].Text;
			int set = Rewriter.Next( t, s + 1 ), opt = Rewriter.Next( t, set + 1 ), val = Rewriter.Next( t, opt + 1 );
			if ( Convert.ToInt32( Scalar( "SELECT COUNT(*) FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = " + new Tok( K.Str, name ) ) ) == 0 )
				throw new SqlError( 5011, "User does not have permission to alter database '" + name + "', the database does not exist, or the database is not in a state that allows access checks.", 14 );
			// SINGLE_USER / MULTI_USER [WITH ROLLBACK ...]: MariaDB has no access modes; the database stays open to all.
			if ( t[opt].Up == "SINGLE_USER" || t[opt].Up == "MULTI_USER" ) return;
			string column = t[opt].Up == "AUTO_CLOSE" ? "auto_close" : t[opt].Up == "AUTO_SHRINK" ? "auto_shrink" : null;
			// Only AUTO_CLOSE and AUTO_SHRINK are stored, and every other option is refused, where
			// SQL Server accepts many more.
			if ( column == null ) throw new SqlError( 5058, "Option '" + t[opt].Text + "' cannot be set in database '" + name + "'." );
			Server.Admin( "INSERT INTO act7_server.dboptions (name, " + column + ") VALUES (@n, @v) ON DUPLICATE KEY UPDATE " + column + " = @v", name, t[val].Is( "ON" ) ? 1 : 0 );
		}

		// ---------------------------------------------------------------- MariaDB

		public object Scalar( string sql )
		{
			using ( var cmd = new MySqlCommand( sql, db ) ) return cmd.ExecuteScalar();
		}

		void Done( long count, bool withCount, int command = 0 )
		{
			w.Done( inProc ? 0xFF : 0xFD, 0x01 | ( withCount && !noCount ? 0x10 : 0 ), count, command );
		}

		/// <summary>Runs one MariaDB statement and sends its result sets and count.</summary>
		void Query( string sql )
		{
			if ( sql == "" ) return;
			string verb = sql.Split( ' ', '(' )[0].ToUpperInvariant();
			bool counted = verb == "INSERT" || verb == "UPDATE" || verb == "DELETE" || verb == "CALL";
			if ( Server.Trace ) Console.WriteLine( login + ": " + sql );
			bool assign = tr.AssignOnly;
			tr.AssignOnly = false;
			using ( var cmd = new MySqlCommand( sql, db ) )
			{
				cmd.CommandTimeout = 0;
				int total = 0;
				bool anyRows = false;
				using ( var r = cmd.ExecuteReader() )
				{
					do
					{
						if ( r.FieldCount == 0 ) continue;
						var rows = new List<object[]>();
						while ( r.Read() ) { var v = new object[r.FieldCount]; r.GetValues( v ); rows.Add( v ); }
						anyRows = true;
						total = rows.Count;
						if ( !assign ) SendRows( r, rows );
						else continue;
						Done( rows.Count, true, 0xC1 );
					} while ( r.NextResult() );
					r.Close();
					if ( !anyRows ) total = Math.Max( 0, r.RecordsAffected );
				}
				tr.RowCount = total;
				tr.Error = 0;
				if ( !anyRows || assign ) Done( total, counted || assign, verb == "INSERT" ? 0xC3 : verb == "DELETE" ? 0xC4 : verb == "UPDATE" ? 0xC5 : verb == "CALL" ? 0xE0 : 0 );
			}
		}

		void SendRows( MySqlDataReader r, List<object[]> rows )
		{
			var schema = r.GetColumnSchema();
			var types = new SqlType[r.FieldCount];
			w.Byte( 0x81 ); w.UShort( r.FieldCount );
			for ( int c = 0; c < r.FieldCount; c++ )
			{
				var col = (MySqlDbColumn)schema[c];
				Type ft = r.GetFieldType( c );
				bool computed = string.IsNullOrEmpty( col.BaseTableName );
				bool narrow = computed && ( ft == typeof( long ) || ft == typeof( ulong ) || ft == typeof( decimal ) && col.NumericScale == 0 ) && rows.All( x => x[c] is DBNull || Convert.ToDecimal( x[c] ) <= int.MaxValue && Convert.ToDecimal( x[c] ) >= int.MinValue );
				if ( narrow ) ft = typeof( int );
				if ( col.ProviderType == MySqlDbType.Bit && col.ColumnSize == 1 ) ft = typeof( bool );
				types[c] = SqlType.Of( ft, narrow );
				if ( ft == typeof( decimal ) ) types[c].Scale = (byte)( col.NumericScale ?? 10 );
				// Every column goes out with user type 0 and the same flags, which mark it
				// nullable whatever its definition. SQL Server reports each column's own
				// nullability.
				w.Int( 0 ); w.UShort( 0x0009 );
				types[c].Write( w );
				string name = r.GetName( c );
				w.BVarChar( computed && !System.Text.RegularExpressions.Regex.IsMatch( name, "^[A-Za-z_][A-Za-z0-9_ ]*$" ) ? "" : name );
			}
			foreach ( var row in rows )
			{
				w.Byte( 0xD1 );
				for ( int c = 0; c < row.Length; c++ ) types[c].WriteValue( w, row[c] is ulong && types[c].Id == SqlType.BitN ? (object)( (ulong)row[c] != 0 ) : row[c] );
			}
		}
	}
}
