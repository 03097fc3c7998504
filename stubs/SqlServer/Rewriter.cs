// Stand-in for SQL Server: turns the T-SQL forms that the project's statements use into MariaDB's dialect.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
	public enum K { Ws, Word, QId, Str, Num, Var, Punct }

	public class Tok
	{
		public K Kind;
		public string Text;			// identifier without its quotes, string without its quotes
		public Tok( K kind, string text ) { Kind = kind; Text = text; }
		public string Up { get { return Kind == K.Word ? Text.ToUpperInvariant() : null; } }
		public bool Is( string word ) { return Kind == K.Word && string.Equals( Text, word, StringComparison.OrdinalIgnoreCase ); }
		public bool P( string p ) { return Kind == K.Punct && Text == p; }
		public override string ToString()
		{
			switch ( Kind )
			{
				case K.QId: return "`" + Text.Replace( "`", "``" ) + "`";
				case K.Str: return "'" + Text.Replace( "'", "''" ) + "'";
				default: return Text;
			}
		}
	}

	public static class Rewriter
	{
		/// <summary>Splits T-SQL text into tokens; comments become white space, N'..' a plain string, #temp a quoted name.</summary>
		public static List<Tok> Tokenize( string s )
		{
			var list = new List<Tok>();
			int i = 0;
			while ( i < s.Length )
			{
				char c = s[i];
				int start = i;
				if ( char.IsWhiteSpace( c ) ) { while ( i < s.Length && char.IsWhiteSpace( s[i] ) ) i++; list.Add( new Tok( K.Ws, " " ) ); }
				else if ( c == '-' && i + 1 < s.Length && s[i + 1] == '-' ) { while ( i < s.Length && s[i] != '\n' ) i++; list.Add( new Tok( K.Ws, " " ) ); }
				else if ( c == '/' && i + 1 < s.Length && s[i + 1] == '*' ) { int e = s.IndexOf( "*/", i + 2 ); i = e < 0 ? s.Length : e + 2; list.Add( new Tok( K.Ws, " " ) ); }
				else if ( c == '\'' || ( c == 'N' || c == 'n' ) && i + 1 < s.Length && s[i + 1] == '\'' )
				{
					i = s.IndexOf( '\'', i ) + 1;
					var sb = new StringBuilder();
					while ( i < s.Length )
					{
						if ( s[i] == '\'' ) { if ( i + 1 < s.Length && s[i + 1] == '\'' ) { sb.Append( '\'' ); i += 2; continue; } i++; break; }
						sb.Append( s[i++] );
					}
					list.Add( new Tok( K.Str, sb.ToString() ) );
				}
				else if ( c == '[' || c == '"' || c == '`' )
				{
					char close = c == '[' ? ']' : c;
					var sb = new StringBuilder();
					i++;
					while ( i < s.Length )
					{
						if ( s[i] == close ) { if ( i + 1 < s.Length && s[i + 1] == close ) { sb.Append( close ); i += 2; continue; } i++; break; }
						sb.Append( s[i++] );
					}
					list.Add( new Tok( K.QId, sb.ToString() ) );
				}
				else if ( char.IsDigit( c ) || c == '.' && i + 1 < s.Length && char.IsDigit( s[i + 1] ) )
				{
					while ( i < s.Length && ( char.IsLetterOrDigit( s[i] ) || s[i] == '.' ) ) i++;
					list.Add( new Tok( K.Num, s.Substring( start, i - start ) ) );
				}
				else if ( char.IsLetter( c ) || c == '_' || c == '@' || c == '#' )
				{
					i++;
					while ( i < s.Length && ( char.IsLetterOrDigit( s[i] ) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$' ) ) i++;
					string w = s.Substring( start, i - start );
					list.Add( c == '@' ? new Tok( K.Var, w ) : c == '#' ? new Tok( K.QId, w ) : new Tok( K.Word, w ) );
				}
				else
				{
					string two = i + 1 < s.Length ? s.Substring( i, 2 ) : "";
					if ( two == "<>" || two == "<=" || two == ">=" || two == "!=" || two == "||" ) { i += 2; list.Add( new Tok( K.Punct, two ) ); }
					else { i++; list.Add( new Tok( K.Punct, c.ToString() ) ); }
				}
			}
			return list;
		}

		public static string Join( IEnumerable<Tok> toks ) { return string.Concat( toks.Select( t => t.ToString() ) ).Trim(); }

		/// <summary>Index of the next token that is not white space (or Count).</summary>
		public static int Next( List<Tok> t, int i ) { while ( i < t.Count && t[i].Kind == K.Ws ) i++; return i; }
		static int Prev( List<Tok> t, int i ) { while ( i >= 0 && t[i].Kind == K.Ws ) i--; return i; }

		/// <summary>Index of the parenthesis that closes the one at i.</summary>
		public static int Close( List<Tok> t, int i )
		{
			for ( int d = 0; i < t.Count; i++ )
			{
				if ( t[i].P( "(" ) ) d++;
				else if ( t[i].P( ")" ) && --d == 0 ) return i;
			}
			return t.Count - 1;
		}

		static readonly HashSet<string> StringFunctions = new HashSet<string> { "LEFT", "RIGHT", "REPLICATE", "LTRIM", "RTRIM", "UPPER", "LOWER", "SUBSTRING", "REPLACE", "CHAR", "NCHAR", "SPACE" };
		static readonly HashSet<string> CharTypes = new HashSet<string> { "NVARCHAR", "VARCHAR", "CHAR", "NCHAR", "NTEXT", "TEXT" };

		/// <summary>T-SQL's '+' on strings becomes MariaDB's '||' (PIPES_AS_CONCAT) where an operand of its chain is text.</summary>
		public static void Concat( List<Tok> t )
		{
			// Text operands are found from the tokens alone: string literals, the listed text
			// functions, casts to a text type, and CASE, ISNULL or COALESCE with a string branch.
			// SQL Server decides by the operands' data types instead, so here a '+' between two
			// text columns, such as a + b, stays '+'.
			var chain = new List<int>();
			bool stringy = false;
			int prevRight = -1;
			for ( int i = 0; i < t.Count; i++ )
			{
				if ( !t[i].P( "+" ) ) continue;
				int l = Prev( t, i - 1 ), ls = OperandStart( t, l ), rs = Next( t, i + 1 );
				if ( ls != prevRight ) { Mark( t, chain, stringy ); chain.Clear(); stringy = IsText( t, ls, l ); }
				stringy |= IsText( t, rs, OperandEnd( t, rs ) );
				chain.Add( i );
				prevRight = rs;
			}
			Mark( t, chain, stringy );
		}

		static void Mark( List<Tok> t, List<int> chain, bool stringy )
		{
			if ( stringy ) foreach ( int i in chain ) t[i] = new Tok( K.Punct, "||" );
		}

		/// <summary>First token of the operand that ends at e.</summary>
		static int OperandStart( List<Tok> t, int e )
		{
			if ( e < 0 ) return 0;
			if ( t[e].P( ")" ) )
			{
				int d = 0, i = e;
				for ( ; i >= 0; i-- ) { if ( t[i].P( ")" ) ) d++; else if ( t[i].P( "(" ) && --d == 0 ) break; }
				int f = Prev( t, i - 1 );
				return f >= 0 && ( t[f].Kind == K.Word && !IsKeyword( t[f] ) ) ? NameStart( t, f ) : i;
			}
			if ( t[e].Is( "END" ) )
			{
				int d = 0, i = e;
				for ( ; i >= 0; i-- ) { if ( t[i].Is( "END" ) ) d++; else if ( t[i].Is( "CASE" ) && --d == 0 ) break; }
				return i;
			}
			return NameStart( t, e );
		}

		static int NameStart( List<Tok> t, int e )
		{
			while ( e >= 2 && t[e - 1].P( "." ) ) e -= 2;
			while ( e >= 1 && t[e - 1].P( "." ) ) e--;
			return e;
		}

		/// <summary>Last token of the operand that starts at s.</summary>
		static int OperandEnd( List<Tok> t, int s )
		{
			if ( s >= t.Count ) return t.Count - 1;
			if ( t[s].Is( "CASE" ) )
			{
				for ( int d = 0, i = s; i < t.Count; i++ ) { if ( t[i].Is( "CASE" ) ) d++; else if ( t[i].Is( "END" ) && --d == 0 ) return i; }
				return t.Count - 1;
			}
			if ( t[s].P( "(" ) ) return Close( t, s );
			int e = s;
			while ( e + 2 < t.Count && t[e + 1].P( "." ) ) e += t[e + 2].P( "." ) ? 1 : 2;
			int n = Next( t, e + 1 );
			return n < t.Count && t[n].P( "(" ) && t[e].Kind == K.Word ? Close( t, n ) : e;
		}

		static bool IsKeyword( Tok t )
		{
			switch ( t.Up ) { case "SELECT": case "WHERE": case "AND": case "OR": case "THEN": case "ELSE": case "WHEN": case "IN": case "EXISTS": case "ON": case "NOT": case "AS": case "VALUES": case "SET": case "RETURN": return true; }
			return false;
		}

		/// <summary>Whether the operand s..e is text: a string, a text function, a cast to text, a CASE or ISNULL giving a string.</summary>
		static bool IsText( List<Tok> t, int s, int e )
		{
			if ( s > e || s >= t.Count ) return false;
			if ( t[s].Kind == K.Str || t[s].Text == "@@SERVERNAME" ) return true;
			if ( t[s].Kind == K.Word && StringFunctions.Contains( t[s].Up ) && e > s ) return true;
			if ( t[s].Is( "CAST" ) || t[s].Is( "CONVERT" ) ) return t.Skip( s ).Take( e - s + 1 ).Any( x => x.Kind == K.Word && CharTypes.Contains( x.Up ) );
			if ( t[s].Is( "CASE" ) || t[s].Is( "ISNULL" ) || t[s].Is( "COALESCE" ) )
			{
				for ( int i = s + 1; i < e; i++ )
					if ( t[i].Kind == K.Str && ( t[s].Is( "CASE" ) ? t[Prev( t, i - 1 )].Is( "THEN" ) || t[Prev( t, i - 1 )].Is( "ELSE" ) : t[Prev( t, i - 1 )].P( "," ) ) ) return true;
				return false;
			}
			if ( t[s].P( "(" ) )
			{
				int i = Next( t, s + 1 );
				return IsText( t, i, OperandEnd( t, i ) );
			}
			return false;
		}
	}

	/// <summary>Rewrites one T-SQL statement (no control flow) into MariaDB's dialect, with the server's own objects.</summary>
	public class Translator
	{
		public int Error, RowCount;
		public string ServerName = Environment.MachineName.ToUpperInvariant() + "\\ACT7";
		public string Options = "act7_server.dboptions";

		/// <summary>The server's own properties (SERVERPROPERTY).</summary>
		public Dictionary<string, string> Properties = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase );

		/// <summary>True when the last statement was a SELECT that only sets variables (its rows are not sent).</summary>
		public bool AssignOnly;

		public string Statement( List<Tok> t )
		{
			AssignOnly = false;
			int f = Rewriter.Next( t, 0 );
			if ( f >= t.Count ) return "";
			string first = t[f].Up;
			int s1 = Rewriter.Next( t, f + 1 ), s2 = Rewriter.Next( t, s1 + 1 );
			if ( ( first == "CREATE" || first == "DROP" ) && s1 < t.Count && t[s1].Is( "TABLE" ) && s2 < t.Count && t[s2].Text.StartsWith( "#" ) )
				return first + " TEMPORARY" + Expr( t, s1, t.Count - 1 ).Insert( 0, " " );
			if ( first == "DELETE" && s1 < t.Count && !t[s1].Is( "FROM" ) )
			{
				int e = NameEnd( t, s1 ), n = Rewriter.Next( t, e + 1 );
				if ( n >= t.Count || !t[n].Is( "FROM" ) ) return "DELETE FROM " + Expr( t, s1, t.Count - 1 );
			}
			if ( first == "UPDATE" )
			{
				int set = Find( t, f, "SET" ), from = Find( t, set, "FROM" );
				if ( set > 0 && from > 0 )
				{
					int where = Find( t, from, "WHERE" );
					int fromEnd = where > 0 ? where - 1 : t.Count - 1;
					string target = Expr( t, s1, set - 1 );
					var sets = new StringBuilder();
					for ( int i = Rewriter.Next( t, set + 1 ); i < from; )
					{
						int eq = i; while ( !t[eq].P( "=" ) ) eq++;
						int end = eq; for ( int d = 0; end < from && !( d == 0 && t[end].P( "," ) ); end++ ) { if ( t[end].P( "(" ) ) d++; else if ( t[end].P( ")" ) ) d--; }
						string col = Expr( t, i, eq - 1 );
						sets.Append( sets.Length > 0 ? ", " : "" ).Append( col.Contains( "." ) ? col : target + "." + col ).Append( " = " ).Append( Expr( t, eq + 1, end - 1 ) );
						i = Rewriter.Next( t, end + 1 );
					}
					return "UPDATE " + Expr( t, Rewriter.Next( t, from + 1 ), fromEnd ) + " SET " + sets + ( where > 0 ? " " + Expr( t, where, t.Count - 1 ) : "" );
				}
			}
			if ( first == "SELECT" )
			{
				int into = Find( t, f, "INTO" );
				if ( into > 0 )
				{
					int name = Rewriter.Next( t, into + 1 ), end = NameEnd( t, name );
					return "CREATE " + ( t[name].Text.StartsWith( "#" ) ? "TEMPORARY " : "" ) + "TABLE " + Expr( t, name, end ) + " AS " + Expr( t, f, into - 1 ) + " " + Expr( t, end + 1, t.Count - 1 );
				}
				if ( s1 < t.Count && t[s1].Kind == K.Var && !t[s1].Text.StartsWith( "@@" ) && s2 < t.Count && t[s2].P( "=" ) )
				{
					AssignOnly = true;
					for ( int i = s1, d = 0; i < t.Count; i++ )
					{
						if ( t[i].P( "(" ) ) d++; else if ( t[i].P( ")" ) ) d--;
						else if ( d == 0 && t[i].Is( "FROM" ) ) break;
						else if ( d == 0 && t[i].Kind == K.Var && Rewriter.Next( t, i + 1 ) < t.Count && t[Rewriter.Next( t, i + 1 )].P( "=" ) ) t[Rewriter.Next( t, i + 1 )] = new Tok( K.Punct, ":=" );
					}
				}
				if ( s1 < t.Count && t[s1].Is( "TOP" ) )
				{
					int n = Rewriter.Next( t, s1 + 1 );
					string limit = t[n].Text;
					t.RemoveRange( s1, n - s1 + 1 );
					return Expr( t, f, t.Count - 1 ).TrimEnd( ';', ' ' ) + " LIMIT " + limit;
				}
			}
			return Expr( t, f, t.Count - 1 );
		}

		static int Find( List<Tok> t, int from, string word )
		{
			if ( from < 0 ) return -1;
			for ( int i = from, d = 0; i < t.Count; i++ )
			{
				if ( t[i].P( "(" ) ) d++; else if ( t[i].P( ")" ) ) d--;
				else if ( d == 0 && t[i].Is( word ) ) return i;
			}
			return -1;
		}

		static int NameEnd( List<Tok> t, int i )
		{
			while ( i + 1 < t.Count && t[i + 1].P( "." ) ) i += i + 2 < t.Count && t[i + 2].P( "." ) ? 1 : 2;
			return i;
		}

		/// <summary>The parts of a dotted name without 'dbo' and empty parts (db..name).</summary>
		static List<Tok> NameParts( List<Tok> t, int s, int e )
		{
			var parts = new List<Tok>();
			for ( int i = s; i <= e; i++ ) if ( !t[i].P( "." ) && !t[i].Is( "dbo" ) && !( t[i].Kind == K.QId && t[i].Text.ToLowerInvariant() == "dbo" ) ) parts.Add( t[i] );
			return parts;
		}

		static string Lit( string s ) { return s == null ? "NULL" : new Tok( K.Str, s ).ToString(); }

		/// <summary>MariaDB text for the tokens s..e.</summary>
		public string Expr( List<Tok> t, int s, int e )
		{
			var sb = new StringBuilder();
			var after = new Dictionary<int, string>();
			var before = new Dictionary<int, string>();
			for ( int i = s; i <= e && i < t.Count; i++ )
			{
				Tok k = t[i];
				if ( before.ContainsKey( i ) ) sb.Append( before[i] );
				int n = Rewriter.Next( t, i + 1 );
				bool call = n < t.Count && t[n].P( "(" );
				if ( ( k.Kind == K.Word || k.Kind == K.QId ) && i + 1 < t.Count && t[i + 1].P( "." ) && !( i > 0 && t[i - 1].P( "." ) ) )
				{
					int ne = NameEnd( t, i );
					var parts = NameParts( t, i, ne );
					int sch = parts.FindIndex( p => p.Text.Equals( "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase ) );
					string last = parts[parts.Count - 1].Text;
					if ( sch >= 0 && sch + 1 < parts.Count )
					{
						string view = parts[sch + 1].Text.ToUpperInvariant();
						string db = sch > 0 ? Lit( parts[0].Text ) : "DATABASE()";
						string filter = view == "ROUTINES" ? " WHERE ROUTINE_SCHEMA = " + db : view == "TABLES" || view == "COLUMNS" || view == "VIEWS" ? " WHERE TABLE_SCHEMA = " + db : "";
						sb.Append( "(SELECT * FROM information_schema." + view + filter + ")" );
						if ( !HasAlias( t, ne ) ) sb.Append( " AS " + view );
					}
					else if ( last.Equals( "sysprocesses", StringComparison.OrdinalIgnoreCase ) )
					{
						// Only these seven columns are given, where SQL Server's sysprocesses has
						// many more. net_library is always 'TCP/IP', and kpid repeats the
						// connection id that spid holds.
						sb.Append( "(SELECT ID AS spid, DB AS dbname, USER AS loginame, HOST AS hostname, COMMAND AS cmd, 'TCP/IP' AS net_library, ID AS kpid FROM information_schema.PROCESSLIST)" );
						if ( !HasAlias( t, ne ) ) sb.Append( " AS sysprocesses" );
					}
					else sb.Append( string.Join( ".", parts.Select( p => p.Kind == K.Word ? p.Text : p.ToString() ) ) );
					i = ne;
					continue;
				}
				if ( k.Kind == K.Var )
				{
					switch ( k.Text.ToUpperInvariant() )
					{
						// @@ERROR and @@ROWCOUNT are written in as the numbers held in Error and
						// RowCount when the statement is translated. SQL Server instead reads them
						// as the statement runs, after the statement before it.
						case "@@ERROR": sb.Append( Error ); break;
						case "@@ROWCOUNT": sb.Append( RowCount ); break;
						case "@@SPID": sb.Append( "CAST(CONNECTION_ID() AS SIGNED)" ); break;
						case "@@SERVERNAME": sb.Append( Lit( ServerName ) ); break;
						// in_transaction is 0 or 1 in MariaDB, so nested transactions give 1 here,
						// where SQL Server's @@TRANCOUNT counts each nesting level.
						case "@@TRANCOUNT": sb.Append( "@@in_transaction" ); break;
						case "@@IDENTITY": sb.Append( "LAST_INSERT_ID()" ); break;
						case "@@VERSION": sb.Append( Lit( "Microsoft SQL Server " + Prop( "ProductVersion" ) + " (stand-in over MariaDB)" ) ); break;
						default: sb.Append( k.Text ); break;
					}
					continue;
				}
				if ( k.Kind != K.Word ) { sb.Append( k ); if ( after.ContainsKey( i ) ) sb.Append( after[i] ); continue; }
				switch ( k.Up )
				{
					case "ISNULL": sb.Append( call ? "IFNULL" : k.Text ); break;
					case "GETDATE": sb.Append( "NOW" ); break;
					case "NEWID": sb.Append( "UUID" ); break;
					case "REPLICATE": sb.Append( "REPEAT" ); break;
					case "LEN":
						if ( !call ) goto default;
						sb.Append( "CHAR_LENGTH(RTRIM" );
						after[Rewriter.Close( t, n )] = ")";
						break;
					case "CHAR":
						{
							int p = i - 1; while ( p >= 0 && t[p].Kind == K.Ws ) p--;
							bool type = p >= 0 && ( t[p].Is( "AS" ) || t[p].Kind == K.Word || t[p].Kind == K.QId );
							sb.Append( k.Text );
							if ( call && !type ) before[Rewriter.Close( t, n )] = " USING utf8mb4";
							break;
						}
					case "UNIQUEIDENTIFIER": sb.Append( "CHAR(36)" ); break;
					case "NTEXT": sb.Append( "LONGTEXT" ); break;
					case "IMAGE": sb.Append( "LONGBLOB" ); break;
					case "MONEY": sb.Append( "DECIMAL(19,4)" ); break;
					case "SMALLDATETIME": sb.Append( "DATETIME" ); break;
					case "BIT": sb.Append( "TINYINT(1)" ); break;
					case "NVARCHAR": case "VARCHAR": case "VARBINARY":
						if ( call && t[Rewriter.Next( t, n + 1 )].Is( "MAX" ) ) { sb.Append( k.Up == "VARBINARY" ? "LONGBLOB" : "LONGTEXT" ); i = Rewriter.Close( t, n ); }
						else sb.Append( k.Text );
						break;
					case "IDENTITY":
						// The seed and increment of IDENTITY(seed, increment) are skipped along
						// with the whole call, so the column numbers as MariaDB's AUTO_INCREMENT
						// does. SQL Server would start at the seed and step by the increment.
						sb.Append( "AUTO_INCREMENT UNIQUE" );
						if ( call ) i = Rewriter.Close( t, n );
						break;
					case "CAST":
						{
							if ( !call ) goto default;
							int c = Rewriter.Close( t, n ), a = c;
							for ( int j = n + 1, d = 0; j < c; j++ ) { if ( t[j].P( "(" ) ) d++; else if ( t[j].P( ")" ) ) d--; else if ( d == 0 && t[j].Is( "AS" ) ) a = j; }
							string type = CastType( t, Rewriter.Next( t, a + 1 ), c - 1 ), value = Expr( t, n + 1, a - 1 );
							sb.Append( "CAST(" + ( type.StartsWith( "CHAR" ) && type != "CHAR(36)" ? "act7_server.text_of(" + value + ")" : value ) + " AS " + type + ")" );
							i = c;
							break;
						}
					case "SERVERPROPERTY":
						if ( !call ) goto default;
						sb.Append( Lit( Prop( t[Rewriter.Next( t, n + 1 )].Text ) ) );
						i = Rewriter.Close( t, n );
						break;
					case "DATABASEPROPERTYEX":
						{
							if ( !call ) goto default;
							int c = Rewriter.Close( t, n ), comma = n;
							for ( int d = 0; comma < c && !( d == 1 && t[comma].P( "," ) ); comma++ ) { if ( t[comma].P( "(" ) ) d++; else if ( t[comma].P( ")" ) ) d--; }
							string db = Expr( t, n + 1, comma - 1 ), prop = t[Rewriter.Next( t, comma + 1 )].Text;
							sb.Append( DatabaseProperty( db, prop ) );
							i = c;
							break;
						}
					case "OBJECT_ID":
						{
							if ( !call ) goto default;
							var parts = Rewriter.Tokenize( t[Rewriter.Next( t, n + 1 )].Text );
							var name = NameParts( parts, 0, parts.Count - 1 );
							string db = name.Count > 1 ? Lit( name[0].Text ) : "DATABASE()", obj = Lit( name[name.Count - 1].Text );
							// The id is computed as the CRC32 of "schema.name" with the top bit
							// cleared, not an id the server assigned as in SQL Server. The same
							// name therefore always gives the same number. MIN over no matching
							// rows gives NULL, as SQL Server does for an object that does not
							// exist.
							sb.Append( "(SELECT MIN(CRC32(CONCAT(o.s, '.', o.n)) & 2147483647) FROM (SELECT TABLE_SCHEMA s, TABLE_NAME n FROM information_schema.TABLES UNION ALL SELECT ROUTINE_SCHEMA, ROUTINE_NAME FROM information_schema.ROUTINES) o WHERE o.s = " + db + " AND o.n = " + obj + ")" );
							i = Rewriter.Close( t, n );
							break;
						}
					default: sb.Append( k.Text ); break;
				}
				if ( after.ContainsKey( i ) ) sb.Append( after[i] );
			}
			return sb.ToString().Trim();
		}

		static bool HasAlias( List<Tok> t, int ne )
		{
			int a = Rewriter.Next( t, ne + 1 );
			if ( a >= t.Count ) return false;
			if ( t[a].Is( "AS" ) ) return true;
			if ( t[a].Kind != K.Word ) return false;
			switch ( t[a].Up ) { case "WHERE": case "INNER": case "LEFT": case "RIGHT": case "JOIN": case "ON": case "GROUP": case "ORDER": case "UNION": case "CROSS": case "OUTER": case "FULL": case "HAVING": return false; }
			return true;
		}

		public string CastType( List<Tok> t, int s, int e )
		{
			string type = t[s].Up ?? t[s].Text.ToUpperInvariant();
			int n = Rewriter.Next( t, s + 1 );
			string size = n <= e && t[n].P( "(" ) ? Rewriter.Join( t.GetRange( n, e - n + 1 ) ) : "";
			switch ( type )
			{
				case "NVARCHAR": case "VARCHAR": case "NCHAR": case "CHAR": case "NTEXT": case "TEXT": case "SYSNAME":
					return "CHAR" + ( size.ToUpperInvariant().Contains( "MAX" ) ? "" : size );
				case "INT": case "SMALLINT": case "TINYINT": case "BIGINT": return "SIGNED";
				case "BIT": return "UNSIGNED";
				case "UNIQUEIDENTIFIER": return "CHAR(36)";
				case "FLOAT": case "REAL": return "DOUBLE";
				case "MONEY": return "DECIMAL(19,4)";
				case "VARBINARY": case "BINARY": case "IMAGE": return "BINARY";
				case "SMALLDATETIME": return "DATETIME";
			}
			return Expr( t, s, e );
		}

		string Prop( string name )
		{
			string v;
			return Properties.TryGetValue( name, out v ) ? v : null;
		}

		/// <summary>DATABASEPROPERTYEX: NULL for a database that does not exist, else the property from the server's option table.</summary>
		string DatabaseProperty( string db, string prop )
		{
			string exists = "(SELECT COUNT(*) FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = " + db + ")";
			string value;
			switch ( prop.ToUpperInvariant() )
			{
				case "ISAUTOSHRINK": value = "(SELECT IFNULL(MAX(auto_shrink), 0) FROM " + Options + " WHERE name = " + db + ")"; break;
				case "ISAUTOCLOSE": value = "(SELECT IFNULL(MAX(auto_close), 0) FROM " + Options + " WHERE name = " + db + ")"; break;
				// For any existing database the Status property is always 'ONLINE'. SQL Server
				// reports the database's actual state instead.
				case "STATUS": value = "'ONLINE'"; break;
				case "COLLATION": value = Lit( Prop( "Collation" ) ); break;
				default: value = "NULL"; break;
			}
			return "(CASE WHEN " + exists + " = 0 THEN NULL ELSE " + value + " END)";
		}
	}
}
