using System;
using System.Xml;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Text;
using Act.Framework.Interop;
using System.Data;
using System.Data.SqlClient;

namespace IOleDBSecurityImp
{	
	[Guid("0DA1B669-AA7A-4d2c-A847-2F03947CD320")]
	public class IOleDBSecurityImp : IOleDBSecurity
	{		
		private const string STARTELEMENT3 = "ACTDatabase";		// an attribute name
		private const string STARTELEMENT2 = "ACT2005Database";		// an attribute name
		private const string STARTELEMENT1 = "MercuryDatabase";		// an attribute name
		private const string NAME = "name";							// a start element which contains the attributes in PAD
		private const string HOST = "host";							// a host machine name in PAD
		private const string LOCATION = "location";					// a datafile path in PAD
		private const string TYPE = "type";							// a database type parameter name
		private const string INSTANSE_NAME = "\\ACT7";				// an instance name for server
		private const string DOTBACKSLASH = ".\\";					// a instance name for server
		private const string BACKSLASH = "\\";						// a instance name for server
        private static Security mySecurity;

		public string HashString( string cbh )
		{
			// Returns a string containing the hash of the provided input.
			UnicodeEncoding encoder = new UnicodeEncoding();
			byte[] clearPWD = encoder.GetBytes( cbh );

			SHA1 SHAHash = new SHA1CryptoServiceProvider();
			byte[] rawPWD = SHAHash.ComputeHash( clearPWD );

			string cypPWD = "";
			for ( int i = 0; i < rawPWD.Length; i++ )
			{
				cypPWD += string.Format( "{0:X}", rawPWD[ i ] );
			}
			return cypPWD;
		}

		public void OpenPAD( string padFile, string hkey, string hiv,
			out string dbName, out string hostMachine, out string location, out string dbType, out string dbPSW )
		{
			dbName = null;
			hostMachine = null;
			dbType = null;
			location = null;
			dbPSW = null;

			XmlTextReader reader = null;
			try 
			{
				if ( padFile.Length > 0 )
				{
					reader = new XmlTextReader( padFile );
					if ( reader != null )
					{
						while ( reader.Read() && dbName == null )
						{
							if ( reader.Name.CompareTo( STARTELEMENT1 ) == 0 
								|| reader.Name.CompareTo( STARTELEMENT2 ) == 0
								|| reader.Name.CompareTo( STARTELEMENT3 ) == 0 )
							{
								dbName = reader.GetAttribute( NAME );
								hostMachine = reader.GetAttribute( HOST );
								if ( hostMachine.IndexOf( "\\" ) == (-1) )
								{
									hostMachine = hostMachine + INSTANSE_NAME;
								}
								location = reader.GetAttribute( LOCATION );
								dbType = reader.GetAttribute( TYPE );
								dbPSW = GetDbPSW( hostMachine, hkey, hiv );
							}
						}
					}
				}
			}
			finally
			{
				if ( reader != null )
				{
					reader.Close();
				}
			}
		}

		private string GetDbPSW( String hostMachine, string hkey, string hiv )
		{
			mySecurity = new Security();
            String sPassword = "";
            SqlConnection myConnection = null;
            try
            {
				//Read the PTAAI from the database.  For this to work, we need a way to access the database, so the 
				//udl hard-codes 'actaccess' as the username and a fixed password.  If that user password is changed,
				//this connection string needs to be changed as well
				myConnection = new SqlConnection();
				SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder( "Persist Security Info=False;User ID=actaccess;Pwd=<db-access-password>;database=master;" +
					"Application Name=ACTOLEDB;Connect Timeout=15;" );
				builder.DataSource = hostMachine;
				myConnection.ConnectionString = builder.ConnectionString;
				myConnection.Open();
			    SqlCommand myCommand = new SqlCommand( "DECLARE @PTAAI nvarchar(128); " +
					"EXEC dbo.sp_get_ptaai @PTAAI OUTPUT; " +
					"SELECT @PTAAI;" );
				myCommand.CommandType = CommandType.Text;
				myCommand.Connection = myConnection;
				System.Object result = myCommand.ExecuteScalar();
				sPassword = mySecurity.Decrypt( result.ToString(), hkey, hiv );
			}
            catch (Exception e)
            {
                Console.WriteLine( "Login Error: Incorrect User name or password." + e.ToString() );
                throw;
            }
            finally
            {
                myConnection.Close();
            }
            return sPassword;
		}
	}
	
	[Guid("6903B831-0D16-457c-BE7D-7E87A07476F2")]
	public interface IOleDBSecurity
	{
		string HashString( string cbh );
		/*
		 * Opens an xml file and parses for the database file name, the host machine name, and the database type.
		 * The outputs are : dbName, the database file name; hostMachine, the host machine name;
		 * dbType, the database type string; and dbPSW, the database file password.
		 */
		void OpenPAD( string padFile, string hkey, string hiv,
			out string dbName, out string hostMachine, out string location, out string dbType, out string dbPSW );
	}
}
