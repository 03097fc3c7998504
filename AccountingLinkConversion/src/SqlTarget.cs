/*
 * Writes converted accounting-link data into the new Act SQL database. The constructor runs first:
 * it opens a connection to master, runs a query to get an encrypted admin password, decrypts it,
 * and builds the connection string for the new database. After that, ConvertActUserId,
 * InsertConfig and InsertLink each open and close their own connection with that string. These
 * three methods show any error in a message box and swallow it, returning Guid.Empty or a fresh
 * id, while a password failure is rethrown to the caller.
 */
using System;
using System.Text;
using System.Data.SqlClient;

using Act.UI;

namespace AccountingLinkConversion
{
	/// <summary>
	/// Summary description for SqlTarget.
	/// </summary>
	public class SqlTarget
	{
        #region Constants
        /// <summary>
        /// A newly added driver row gets NULL AppName and ConnectString and IsCurrentDriver 0, so
        /// it is not the current driver.
        /// </summary>
        private const string INSERT_DRIVERCONFIG = "INSERT INTO TBL_AL_DRIVERCONFIG (LinkDriverCLSID, AppName, ConnectString, IsCurrentDriver) VALUES (@LinkDriverCLSID, NULL, NULL, 0)";

        /// <summary>
        /// The key is the back-office type together with the id. If a matching row already exists,
        /// the UPDATE writes back the same BackOfficeId, so that row's other columns are kept and
        /// no duplicate is added.
        /// </summary>
        private const string INSERT_UNIQUE_LINK = "IF NOT EXISTS" +
                                                         "(select 1 from TBL_AL_LINK where BackOfficeTypeNum = @BackOfficeTypeNum and BackOfficeId = @BackOfficeId) " +
                                                         "INSERT INTO TBL_AL_LINK (LinkID, LinkDriverCLSID, BackOfficeTypeNum, BackOfficeId, ContactId, IsPrimaryLink, BackOfficeHash, FrontOfficeHash) " +
                                                         "VALUES (@LinkID, @LinkDriverCLSID, @BackOfficeTypeNum, @BackOfficeId, @ContactId, @IsPrimaryLink, @BackOfficeHash, @FrontOfficeHash) " +
                                                        "else UPDATE TBL_AL_LINK SET BackOfficeId = @BackOfficeId " +
                                                        "where BackOfficeTypeNum = @BackOfficeTypeNum and BackOfficeId = @BackOfficeId";




        /// <summary>
        /// Looks up the new contact id through the external map, matched on both the encoded old id
        /// and the fixed source id.
        /// </summary>
        private const string SELECT_CONVERTED_ACTID = "SELECT ContactId FROM TBL_CONTACT_EXTERNALMAP WHERE ExternalId = @ExternalId AND SourceId = @SourceId";
        /// <summary>
        /// Returns a row count, which configRowExists turns into a bool.
        /// </summary>
        private const string SELECT_CONFIGEXISTS = "SELECT Count(*) FROM TBL_AL_DRIVERCONFIG WHERE LinkDriverCLSID = @LinkDriverCLSID";

        // Connection string to master database
        // This is used just to get the actadmin password
        private const string ACTACCESS_CONNECTION_STRING = "server=(local)\\ACT7;uid=actaccess;pwd=<ACTACCESS_PASSWORD>;database=master";
        // Connection string to ACT database
        private const string ACTADMIN_CONNECTION_STRING = "server=(local)\\ACT7;uid=actadmin;pwd={0};database={1}";
        // SQL: get the encrypted password
		private const string GET_PASSWORD = "DECLARE @PTAAI nvarchar(128); EXEC dbo.sp_get_ptaai @PTAAI OUTPUT; SELECT @PTAAI;";

        // Hardcode the external source ID - ACT database is opne at this point.
        private const string ACT6_EXTERNALSOURCEID = "314C48A8-A437-42BA-A490-F9DBED9BE292";
        #endregion

        #region Instance Variables
        private ActApplication actApp;
        private string newDatabaseName;
        /// <summary>
        /// Built once in the constructor and shared by every database method after it.
        /// </summary>
        private string connectionString;

        #endregion

        #region Constructor
        /// <summary>
        /// Runs GetAdminPassword before anything else; if that throws, no SqlTarget is created.
        /// </summary>
        public SqlTarget(ActApplication actApp, string newDbName)
		{
            this.actApp = actApp;
            this.newDatabaseName = newDbName;

            // Get the encrypted actadmin password.
            // Must login as actaccess before the ACT database can be accessed.
            string actAdminPWD = GetAdminPassword();

            // Connect to the ACT database:
            try
            {
                // {0} takes the decrypted password and {1} the new database name.
                this.connectionString = String.Format(ACTADMIN_CONNECTION_STRING, actAdminPWD, this.newDatabaseName);
            }
            catch (Exception ex)
            {
                string msg = ex.ToString();
            }

	
		}
        #endregion

        #region GetAdminPassword
        /// <summary>
        /// Opens master, runs the password query, and decrypts the single value it returns with the
        /// framework's Security class.
        /// </summary>
        private string GetAdminPassword()
        {
            string actAdminPWD = "";
            string encPWD;

            SqlConnection conn = new SqlConnection(ACTACCESS_CONNECTION_STRING);
            try
            {
                conn.Open();

                // Use a query instead of a stored procedure
                SqlCommand cmd = new SqlCommand(GET_PASSWORD);

                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Connection = conn;
                // ExecuteScalar returns the first column of the first row, which is the value the
                // query selects.
                encPWD = cmd.ExecuteScalar().ToString();
                Act.Framework.Crypto.Security security = new Act.Framework.Crypto.Security();
                actAdminPWD = security.Decrypt(encPWD);
                conn.Close();

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Error: " + ex.Message);
                // The error is shown and then rethrown, so it reaches the constructor and then the
                // caller.
                throw;
            }
            finally
            {
                // Calling Close on a SqlConnection that is already closed does nothing, so this is
                // harmless after the Close in the try block.
                conn.Close();
            }
            // A failure is shown and passed on, so no connection string is built without the password.
            return actAdminPWD;
        }
        #endregion

        /// <summary>
        /// Adds a driver config row for clsid only if none exists yet, so calling it more than once
        /// for the same driver adds a single row.
        /// </summary>
        public void InsertConfig(Guid clsid)
        {

            try
            {
                using (SqlConnection conn = new SqlConnection(this.connectionString))
                {
                    conn.Open();
                    // The existence check reuses this open connection; configRowExists needs the
                    // connection to be open already.
                    if (!this.configRowExists(conn, clsid))
                    {
                        string command = INSERT_DRIVERCONFIG;
                        SqlCommand cmd = new SqlCommand(command, conn);
                        // The GUID is passed as its string form, in the same way as in the
                        // existence check.
                        cmd.Parameters.AddWithValue("@LinkDriverCLSID", clsid.ToString());
                        cmd.ExecuteNonQuery();
                    }

                    conn.Close();
                }
            }
            catch (SqlException sqle)
            {
                // SQL errors are shown and swallowed, so the caller goes on to InsertLink anyway.
                System.Windows.Forms.MessageBox.Show(sqle.Message);
            }
            catch (Exception ex)
            {

                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
          
        }
        /// <summary>
        /// Writes one link row, or keeps the existing row with the same type and id, and returns
        /// the id created for this call.
        /// </summary>
        public Guid InsertLink(Guid clsid, int backOfficeType, string b64backOfficeId,
                                                                    Guid contactId, bool primary,
                                                                    string boHash, string foHash)
        {
            
            // A new id is made on every call; it is stored only when the INSERT branch runs.
            Guid linkId = Guid.NewGuid();
            try
            {
                using (SqlConnection conn = new SqlConnection(this.connectionString))
                {
                    conn.Open();
                    // The 14DAYUPUSER, E2E and PORTALPURCHASER accounts are recreated during new database conversion.
                    // The 14DAYUPUSER does not have a converted Id so we are prevented from saving link.
                    // Rather than skip it, just update the row.

                    string command = INSERT_UNIQUE_LINK;

                    SqlCommand cmd = new SqlCommand(command, conn);
                    cmd.Parameters.AddWithValue("@BackOfficeTypeNum", backOfficeType);
                    // A null id becomes DBNull because AddWithValue cannot send a null reference.
                    cmd.Parameters.AddWithValue("@BackOfficeId", (object)b64backOfficeId ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@LinkID", linkId.ToString());
                    cmd.Parameters.AddWithValue("@LinkDriverCLSID", clsid.ToString());
                    cmd.Parameters.AddWithValue("@ContactId", contactId.ToString());
                    // The bool is sent as 1 or 0.
                    cmd.Parameters.AddWithValue("@IsPrimaryLink", primary ? 1 : 0);
                    cmd.Parameters.AddWithValue("@BackOfficeHash", boHash ?? string.Empty);
                    cmd.Parameters.AddWithValue("@FrontOfficeHash", foHash ?? string.Empty);
                    cmd.ExecuteNonQuery();
                    conn.Close();

                    
                }
            }
            catch (SqlException sqle)
            {
                System.Windows.Forms.MessageBox.Show(sqle.Message);
            }
            catch (Exception ex)
            {

                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            // The id is returned even if the insert failed or an existing row was kept;
            // ConversionManager does not use it.
            return linkId;
        }

        /// <summary>
        /// Maps an old user id to its new GUID, returning Guid.Empty when there is no match or when
        /// any error is caught.
        /// </summary>
        public Guid ConvertActUserId(string oldId)
        {
            Guid newId = Guid.Empty;

             try
            {
                // Old userIds are not guids - use DB algorithm to make a b64 hash
                // This generates the encoded New contactID which will be ued
                string b64OldID = this.B64Encode(oldId, true);
                // Make connection to new database
                using (SqlConnection conn = new SqlConnection(this.connectionString))
                {
                    conn.Open();
                    string command = SELECT_CONVERTED_ACTID;
                    SqlCommand cmd = new SqlCommand(command, conn);
                    cmd.Parameters.AddWithValue("@ExternalId", b64OldID);
                    cmd.Parameters.AddWithValue("@SourceId", ACT6_EXTERNALSOURCEID.ToString());
                    
                    SqlDataReader rdr = cmd.ExecuteReader();
                    // Only the first matching row is read; if there are no rows, newId stays
                    // Guid.Empty.
                    if (rdr.Read())
                        newId = rdr.GetGuid(0);
                    rdr.Close();
                    conn.Close();
                }
            }
            catch (SqlException sqle)
            {
                System.Windows.Forms.MessageBox.Show(sqle.Message);
            }
            catch (Exception ex)
            {

                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

             
            // Guid.Empty here is the signal ConversionManager uses to skip a link.
            return newId;
        }
        #region Util functions
        /// <summary>
        /// The caller owns the connection and must open it beforehand; this method neither opens
        /// nor closes it.
        /// </summary>
        public bool configRowExists(SqlConnection conn, Guid clsid)
        {
            bool configExists;
            string command = SELECT_CONFIGEXISTS;
            SqlCommand cmd = new SqlCommand(command, conn);
            cmd.Parameters.AddWithValue("@LinkDriverCLSID", clsid.ToString());
            // COUNT(*) returns an SQL int, so the cast to int is valid.
            int count = (int)cmd.ExecuteScalar();
            if (count > 0)
                configExists = true;
            else
                configExists = false;

            return configExists;
        }
        /// <summary>
        /// Base64-encodes the UTF-16 bytes of source, optionally with a two-byte zero terminator.
        /// For example, "AB" gives 41 00 42 00, plus 00 00 when terminated, which encodes to
        /// "QQBCAAAA". A null source returns "".
        /// </summary>
        private string B64Encode(string source, bool ZeroTerminate)
        {
            if (source == null)
                return string.Empty;

            // UnicodeEncoding with default settings gives little-endian UTF-16, two bytes per
            // character here, and GetBytes adds no byte-order mark.
            byte[] bytes = UniEnc.GetBytes(source);
            string retval;
            if (ZeroTerminate)
            {
                // The two extra bytes of a new array start as zero, which forms a UTF-16 null
                // character at the end.
                byte[] bt = new byte[bytes.Length + 2];
                bytes.CopyTo(bt, 0);
                retval = System.Convert.ToBase64String(bt);
            }
            else
                retval = System.Convert.ToBase64String(bytes);

            return retval;
        }
        #endregion

        #region Private variables
        /// <summary>
        /// A single static encoder is shared by every instance and every call to B64Encode.
        /// </summary>
        static private UnicodeEncoding UniEnc = new UnicodeEncoding();
        #endregion


    }
}
