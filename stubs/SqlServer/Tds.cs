// Stand-in for SQL Server: the TDS 7.4 packets and tokens that System.Data.SqlClient reads and writes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
	/// <summary>Reads whole TDS messages from the client and writes token streams back in packets.</summary>
	public class TdsStream
	{
		Stream net;
		public int PacketSize = 4096;

		public TdsStream( Stream net ) { this.net = net; }

		/// <summary>Reads one message (all packets up to end-of-message); null when the client has gone.</summary>
		/// <summary>Set when the client asked to reset the session (a pooled connection taken again).</summary>
		public bool Reset;

		public byte[] ReadMessage( out byte type )
		{
			var body = new MemoryStream();
			byte[] head = new byte[8];
			type = 0;
			Reset = false;
			while ( true )
			{
				if ( !ReadFull( head, 8 ) ) return null;
				type = head[0];
				Reset |= ( head[1] & 0x08 ) != 0;
				int len = ( head[2] << 8 ) | head[3];
				byte[] part = new byte[len - 8];
				if ( !ReadFull( part, part.Length ) ) return null;
				body.Write( part, 0, part.Length );
				if ( ( head[1] & 1 ) != 0 ) return body.ToArray();
			}
		}

		bool ReadFull( byte[] buf, int count )
		{
			int got = 0;
			while ( got < count )
			{
				int n = net.Read( buf, got, count - got );
				if ( n <= 0 ) return false;
				got += n;
			}
			return true;
		}

		/// <summary>Sends a reply (type 4, tabular result) split into packets of the agreed size.</summary>
		public void Send( byte[] data, byte type = 4 )
		{
			int max = PacketSize - 8, pos = 0, id = 1;
			do
			{
				int n = Math.Min( max, data.Length - pos );
				byte[] p = new byte[n + 8];
				p[0] = type;
				p[1] = (byte)( pos + n >= data.Length ? 1 : 0 );
				p[2] = (byte)( ( n + 8 ) >> 8 ); p[3] = (byte)( n + 8 );
				// Bytes 4 and 5, the SPID, stay zero in this stub, whereas SQL Server puts the
				// session's process id in every packet it sends.
				p[6] = (byte)id++;
				Buffer.BlockCopy( data, pos, p, 8, n );
				net.Write( p, 0, p.Length );
				pos += n;
			} while ( pos < data.Length );
			net.Flush();
		}
	}

	/// <summary>Builds a token stream.</summary>
	public class TokenWriter
	{
		public MemoryStream Buf = new MemoryStream();
		public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };	// Latin1_General, case-insensitive

		public void Byte( int b ) { Buf.WriteByte( (byte)b ); }
		public void UShort( int v ) { Byte( v ); Byte( v >> 8 ); }
		public void Int( int v ) { Buf.Write( BitConverter.GetBytes( v ), 0, 4 ); }
		public void Long( long v ) { Buf.Write( BitConverter.GetBytes( v ), 0, 8 ); }
		public void Bytes( byte[] b ) { Buf.Write( b, 0, b.Length ); }
		public void BVarChar( string s ) { s = s ?? ""; Byte( s.Length ); Bytes( Encoding.Unicode.GetBytes( s ) ); }
		public void UsVarChar( string s ) { s = s ?? ""; UShort( s.Length ); Bytes( Encoding.Unicode.GetBytes( s ) ); }

		/// <summary>A token with a two-byte length before its body.</summary>
		public void Sized( int token, Action<TokenWriter> body )
		{
			var w = new TokenWriter();
			body( w );
			Byte( token ); UShort( (int)w.Buf.Length ); Bytes( w.Buf.ToArray() );
		}

		public void EnvChange( int type, string newValue, string oldValue )
		{
			Sized( 0xE3, w => { w.Byte( type ); w.BVarChar( newValue ); w.BVarChar( oldValue ); } );
		}

		public void Message( bool error, int number, int state, int cls, string text, string server, int line = 1 )
		{
			Sized( error ? 0xAA : 0xAB, w =>
			{
				// The procedure name is always sent empty here, whereas SQL Server names the
				// procedure when the message is raised inside one.
				w.Int( number ); w.Byte( state ); w.Byte( cls ); w.UsVarChar( text ); w.BVarChar( server ); w.BVarChar( "" ); w.Int( line );
			} );
		}

		/// <summary>DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF).</summary>
		public void Done( int token, int status, long count, int command = 0 )
		{
			Byte( token ); UShort( status ); UShort( command ); Long( count );
		}
	}

	/// <summary>The SQL Server types the stand-in sends and receives, with their TYPE_INFO and values.</summary>
	public class SqlType
	{
		public byte Id;
		public int Len;			// size byte or max length (0xFFFF: PLP)
		public byte Precision, Scale;
		public byte[] Collation;

		public const byte IntN = 0x26, BitN = 0x68, FltN = 0x6D, DecimalN = 0x6A, NumericN = 0x6C, Guid = 0x24, DateTimeN = 0x6F,
			NVarChar = 0xE7, VarChar = 0xA7, NChar = 0xEF, Char = 0xAF, VarBinary = 0xA5, Binary = 0xAD, NText = 0x63, Text = 0x23,
			Image = 0x22, Date = 0x28, Time = 0x29, DateTime2 = 0x2A, DateTimeOffset = 0x2B, MoneyN = 0x6E, Variant = 0x62;

		public static SqlType Of( Type t, bool narrowInt )
		{
			if ( t == typeof( bool ) ) return new SqlType { Id = BitN, Len = 1 };
			if ( t == typeof( byte ) || t == typeof( sbyte ) ) return new SqlType { Id = IntN, Len = 1 };
			if ( t == typeof( short ) || t == typeof( ushort ) ) return new SqlType { Id = IntN, Len = 2 };
			if ( t == typeof( int ) || t == typeof( uint ) && narrowInt ) return new SqlType { Id = IntN, Len = 4 };
			if ( t == typeof( long ) || t == typeof( uint ) || t == typeof( ulong ) ) return new SqlType { Id = IntN, Len = narrowInt ? 4 : 8 };
			if ( t == typeof( double ) ) return new SqlType { Id = FltN, Len = 8 };
			if ( t == typeof( float ) ) return new SqlType { Id = FltN, Len = 4 };
			if ( t == typeof( decimal ) ) return new SqlType { Id = DecimalN, Len = 17, Precision = 38, Scale = 10 };
			if ( t == typeof( System.Guid ) ) return new SqlType { Id = Guid, Len = 16 };
			if ( t == typeof( DateTime ) ) return new SqlType { Id = DateTimeN, Len = 8 };
			if ( t == typeof( byte[] ) ) return new SqlType { Id = VarBinary, Len = 0xFFFF };
			return new SqlType { Id = NVarChar, Len = 0xFFFF, Collation = TokenWriter.Collation };
		}

		public static SqlType Read( BinaryReader r )
		{
			var t = new SqlType { Id = r.ReadByte() };
			switch ( t.Id )
			{
				case NVarChar: case VarChar: case NChar: case Char:
					t.Len = r.ReadUInt16(); t.Collation = r.ReadBytes( 5 ); break;
				case VarBinary: case Binary: t.Len = r.ReadUInt16(); break;
				case NText: case Text: t.Len = r.ReadInt32(); t.Collation = r.ReadBytes( 5 ); break;
				case Image: case Variant: t.Len = r.ReadInt32(); break;
				case DecimalN: case NumericN: t.Len = r.ReadByte(); t.Precision = r.ReadByte(); t.Scale = r.ReadByte(); break;
				case Date: break;
				case Time: case DateTime2: case DateTimeOffset: t.Scale = r.ReadByte(); break;
				default: t.Len = r.ReadByte(); break;
			}
			return t;
		}

		public void Write( TokenWriter w )
		{
			w.Byte( Id );
			switch ( Id )
			{
				case NVarChar: case VarChar: case NChar: case Char: w.UShort( Len ); w.Bytes( Collation ?? TokenWriter.Collation ); break;
				case VarBinary: case Binary: w.UShort( Len ); break;
				case NText: case Text: w.Int( Len ); w.Bytes( Collation ?? TokenWriter.Collation ); break;
				case Image: case Variant: w.Int( Len ); break;
				case DecimalN: case NumericN: w.Byte( Len ); w.Byte( Precision ); w.Byte( Scale ); break;
				case Date: break;
				case Time: case DateTime2: case DateTimeOffset: w.Byte( Scale ); break;
				default: w.Byte( Len ); break;
			}
		}

		bool Plp { get { return Len == 0xFFFF && ( Id == NVarChar || Id == VarChar || Id == VarBinary ); } }
		bool Unicode { get { return Id == NVarChar || Id == NChar || Id == NText; } }

		static readonly DateTime Base = new DateTime( 1900, 1, 1 );

		/// <summary>Reads a parameter value of this type (null for SQL NULL).</summary>
		public object ReadValue( BinaryReader r )
		{
			byte[] data;
			switch ( Id )
			{
				case NVarChar: case VarChar: case NChar: case Char: case VarBinary: case Binary:
					if ( Plp )
					{
						ulong total = r.ReadUInt64();
						if ( total == ulong.MaxValue ) return null;
						var ms = new MemoryStream();
						for ( int n; ( n = r.ReadInt32() ) != 0; ) ms.Write( r.ReadBytes( n ), 0, n );
						data = ms.ToArray();
					}
					else
					{
						int n = r.ReadUInt16();
						if ( n == 0xFFFF ) return null;
						data = r.ReadBytes( n );
					}
					break;
				case NText: case Text: case Image: case Variant:
					{
						int n = r.ReadInt32();
						if ( n == -1 || ( n == 0 && Id == Variant ) ) return null;
						data = r.ReadBytes( n );
						// A sql_variant parameter value is read past and always given as null in
						// this stub, whereas SQL Server keeps the typed value that was sent.
						if ( Id == Variant ) return null;
						break;
					}
				case Date: case Time: case DateTime2: case DateTimeOffset:
					{
						int n = r.ReadByte();
						if ( n == 0 ) return null;
						data = r.ReadBytes( n );
						return ReadNewDate( data );
					}
				default:
					{
						int n = r.ReadByte();
						if ( n == 0 ) return null;
						data = r.ReadBytes( n );
						break;
					}
			}
			switch ( Id )
			{
				case NVarChar: case NChar: case NText: return Encoding.Unicode.GetString( data );
				// Non-Unicode text is always decoded as Latin-1 here, whatever collation came with
				// the type, whereas SQL Server uses the code page of the column's or parameter's
				// collation.
				case VarChar: case Char: case Text: return Encoding.Latin1.GetString( data );
				case VarBinary: case Binary: case Image: return data;
				case IntN: return data.Length == 1 ? data[0] : data.Length == 2 ? BitConverter.ToInt16( data, 0 ) : data.Length == 4 ? BitConverter.ToInt32( data, 0 ) : (object)BitConverter.ToInt64( data, 0 );
				case BitN: return data[0] != 0;
				case FltN: return data.Length == 4 ? BitConverter.ToSingle( data, 0 ) : BitConverter.ToDouble( data, 0 );
				case Guid: return new System.Guid( data );
				case DateTimeN:
					if ( data.Length == 4 ) return Base.AddDays( BitConverter.ToUInt16( data, 0 ) ).AddMinutes( BitConverter.ToUInt16( data, 2 ) );
					return Base.AddDays( BitConverter.ToInt32( data, 0 ) ).AddMilliseconds( Math.Round( BitConverter.ToUInt32( data, 4 ) * 10 / 3.0 ) );
				case MoneyN:
					return data.Length == 4 ? BitConverter.ToInt32( data, 0 ) / 10000m : ( (long)BitConverter.ToUInt32( data, 0 ) << 32 | BitConverter.ToUInt32( data, 4 ) ) / 10000m;
				case DecimalN: case NumericN:
					{
						var b = new byte[16];
						Buffer.BlockCopy( data, 1, b, 0, data.Length - 1 );
						var v = new decimal( BitConverter.ToInt32( b, 0 ), BitConverter.ToInt32( b, 4 ), BitConverter.ToInt32( b, 8 ), data[0] == 0, Scale );
						return v;
					}
			}
			return null;
		}

		object ReadNewDate( byte[] data )
		{
			long ticks = 0;
			int p = 0;
			if ( Id != Date )
			{
				int n = data.Length - ( Id == Time ? 0 : 3 ) - ( Id == DateTimeOffset ? 2 : 0 );
				for ( int i = n - 1; i >= 0; i-- ) ticks = ticks << 8 | data[i];
				for ( int i = Scale; i < 7; i++ ) ticks *= 10;
				p = n;
			}
			if ( Id == Time ) return new TimeSpan( ticks );
			int days = data[p] | data[p + 1] << 8 | data[p + 2] << 16;
			return new DateTime( 1, 1, 1 ).AddDays( days ).AddTicks( ticks );
		}

		/// <summary>Writes a value of this type (a row value or an output parameter).</summary>
		public void WriteValue( TokenWriter w, object v )
		{
			if ( v is DBNull ) v = null;
			switch ( Id )
			{
				case NVarChar: case VarChar: case NChar: case Char: case VarBinary: case Binary:
					{
						byte[] data = v == null ? null : Id == VarBinary || Id == Binary ? (byte[])v
							: Unicode ? Encoding.Unicode.GetBytes( AsText( v ) ) : Encoding.Latin1.GetBytes( AsText( v ) );
						if ( Plp )
						{
							if ( data == null ) { w.Long( -1 ); return; }
							w.Long( data.Length );
							if ( data.Length > 0 ) { w.Int( data.Length ); w.Bytes( data ); }
							w.Int( 0 );
						}
						else if ( data == null ) w.UShort( 0xFFFF );
						else { w.UShort( data.Length ); w.Bytes( data ); }
						return;
					}
				case NText: case Text: case Image:
					{
						// only sent back as output values: a text pointer and time stamp before the data
						byte[] data = v == null ? null : Id == Image ? (byte[])v : Unicode ? Encoding.Unicode.GetBytes( AsText( v ) ) : Encoding.Latin1.GetBytes( AsText( v ) );
						if ( data == null ) { w.Byte( 0 ); return; }
						w.Byte( 16 ); w.Bytes( new byte[16] ); w.Bytes( new byte[8] ); w.Int( data.Length ); w.Bytes( data );
						return;
					}
			}
			if ( v == null ) { w.Byte( 0 ); return; }
			switch ( Id )
			{
				case IntN:
					{
						long l = Convert.ToInt64( v is bool ? ( (bool)v ? 1 : 0 ) : v is Guid || v is DateTime ? 0 : v );
						w.Byte( Len );
						if ( Len == 1 ) w.Byte( (int)l ); else if ( Len == 2 ) w.UShort( (int)l ); else if ( Len == 4 ) w.Int( (int)l ); else w.Long( l );
						return;
					}
				case BitN: w.Byte( 1 ); w.Byte( Convert.ToBoolean( v is string ? (object)( (string)v != "0" ) : v ) ? 1 : 0 ); return;
				case FltN:
					if ( Len == 4 ) { w.Byte( 4 ); w.Bytes( BitConverter.GetBytes( Convert.ToSingle( v ) ) ); }
					else { w.Byte( 8 ); w.Bytes( BitConverter.GetBytes( Convert.ToDouble( v ) ) ); }
					return;
				case Guid:
					w.Byte( 16 ); w.Bytes( ( v is System.Guid ? (System.Guid)v : new System.Guid( v.ToString() ) ).ToByteArray() ); return;
				case DateTimeN:
					{
						DateTime d = Convert.ToDateTime( v );
						TimeSpan span = d - Base;
						w.Byte( 8 ); w.Int( (int)Math.Floor( span.TotalDays ) );
						w.Int( (int)Math.Round( ( d - Base.AddDays( Math.Floor( span.TotalDays ) ) ).TotalMilliseconds * 0.3 ) );
						return;
					}
				case DecimalN: case NumericN:
					{
						decimal d = Math.Round( Convert.ToDecimal( v ), Scale );
						int[] bits = decimal.GetBits( d );
						decimal unscaled = Math.Abs( d );
						for ( int i = 0; i < Scale; i++ ) unscaled *= 10;
						bits = decimal.GetBits( decimal.Truncate( unscaled ) );
						w.Byte( 17 ); w.Byte( d < 0 ? 0 : 1 );
						w.Int( bits[0] ); w.Int( bits[1] ); w.Int( bits[2] ); w.Int( 0 );
						return;
					}
				case MoneyN:
					{
						long m = (long)( Convert.ToDecimal( v ) * 10000 );
						w.Byte( 8 ); w.Int( (int)( m >> 32 ) ); w.Int( (int)m );
						return;
					}
			}
			w.Byte( 0 );
		}

		static string AsText( object v )
		{
			if ( v is DateTime ) return ( (DateTime)v ).ToString( "yyyy-MM-dd HH:mm:ss.fff" );
			if ( v is bool ) return (bool)v ? "1" : "0";
			if ( v is byte[] ) return Encoding.UTF8.GetString( (byte[])v );
			return Convert.ToString( v, System.Globalization.CultureInfo.InvariantCulture );
		}
	}
}
