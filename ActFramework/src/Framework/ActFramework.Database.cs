using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using AdalWrapper;

namespace Act.Framework
{
	/// <summary>
	/// The database on the server (setting ActServer: the server's connection string): conversion of an
	/// old-format database into a new one, and the logon of a user.
	/// </summary>
	public partial class ActFramework
	{
		public delegate void ConversionHandler(object sender, ConversionEventArgs e);

		public class ConversionEventArgs : EventArgs
		{
			private string oldDatabaseName;
			private string newDatabaseName;

			public ConversionEventArgs(string oldDatabaseName, string newDatabaseName)
			{
				this.oldDatabaseName = oldDatabaseName;
				this.newDatabaseName = newDatabaseName;
			}

			/// <summary>The old database's path, with its extension.</summary>
			public string OldDatabaseName { get { return oldDatabaseName; } }
			/// <summary>The new database on the server.</summary>
			public string NewDatabaseName { get { return newDatabaseName; } }
		}

		/// <summary>Raised after an old database has been converted.</summary>
		public event ConversionHandler Converted;

		// Source id of the external-map rows of contacts converted from an old database.
		private const string OLD_DATABASE_SOURCEID = "314C48A8-A437-42BA-A490-F9DBED9BE292";
		// Old contact field holding the contact's name.
		private const int OLD_FULLNAME_FIELD = 26;

		private string databaseName;
		private User currentUser;
		private UserManager users;

		public User CurrentUser { get { return currentUser; } }
		public UserManager Users { get { return users; } }

		internal SqlConnection OpenConnection(string database)
		{
			SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["ActServer"].ConnectionString);
			if (database != null)
				csb.InitialCatalog = database;
			SqlConnection conn = new SqlConnection(csb.ConnectionString);
			conn.Open();
			return conn;
		}

		private static SqlCommand Command(SqlConnection conn, string sql, params object[] nameValues)
		{
			SqlCommand cmd = new SqlCommand(sql, conn);
			for (int i = 0; i < nameValues.Length; i += 2)
				cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1] ?? DBNull.Value);
			return cmd;
		}

		/// <summary>
		/// Converts the old database (opened as the user given) into a new database on the server: the
		/// schema, the user, the contacts with their external-map rows; then raises Converted.
		/// </summary>
		public void Convert(string oldDatabaseName, string userName, string password, string newDatabaseName)
		{
			MCDALContactDB db = new MCDALContactDB();
			db.Open(oldDatabaseName, userName, password);
			try
			{
				using (SqlConnection conn = OpenConnection(null))
					Command(conn, "CREATE DATABASE [" + newDatabaseName.Replace("]", "]]") + "]").ExecuteNonQuery();
				using (SqlConnection conn = OpenConnection(newDatabaseName))
				{
					using (Stream s = typeof(ActFramework).Assembly.GetManifestResourceStream("ActDatabase.sql"))
					{
						foreach (string batch in Regex.Split(new StreamReader(s).ReadToEnd(), @"^GO\s*$", RegexOptions.Multiline))
						{
							if (batch.Trim().Length > 0)
								Command(conn, batch).ExecuteNonQuery();
						}
					}

					MCDALUserInfo user = new Users(db).CurrentUser;
					Command(conn, "INSERT INTO TBL_USER (USERID, USERNAME, PASSWORD) VALUES (@id, @name, @password)",
						"@id", Guid.NewGuid().ToString(), "@name", user.Name, "@password", user.Password).ExecuteNonQuery();

					Contact contacts = new Contact(db);
					Fields fields = new Fields(contacts);
					for (contacts.MoveFirst(); !contacts.IsEOF; contacts.MoveNext())
					{
						string contactId = Guid.NewGuid().ToString();
						Command(conn, "INSERT INTO TBL_CONTACT (CONTACTID, FULLNAME) VALUES (@id, @name)",
							"@id", contactId, "@name", contacts.GetData(OLD_FULLNAME_FIELD)).ExecuteNonQuery();
						for (int i = 0; i < fields.Count; i++)
						{
							MCDALUniqueId oldId = contacts.GetData(fields.GetFieldIdFromPos(i)) as MCDALUniqueId;
							if (oldId != null)
								Command(conn, "INSERT INTO TBL_CONTACT_EXTERNALMAP (CONTACTID, EXTERNALID, SOURCEID) VALUES (@id, @externalId, @sourceId)",
									"@id", contactId, "@externalId", B64Encode(oldId.ToString()), "@sourceId", OLD_DATABASE_SOURCEID).ExecuteNonQuery();
						}
					}
				}
			}
			finally
			{
				db.Close();
			}
			if (Converted != null)
				Converted(this, new ConversionEventArgs(oldDatabaseName, newDatabaseName));
		}

		// An old id as the external map holds it: Base64 of its UTF-16 text with a terminating NUL.
		private static string B64Encode(string id)
		{
			return System.Convert.ToBase64String(Encoding.Unicode.GetBytes(id + "\0"));
		}

		/// <summary>Logs the user on to the database on the server; throws when name or password is wrong.</summary>
		public void LogOn(string databaseName, string userName, string password)
		{
			using (SqlConnection conn = OpenConnection(databaseName))
			{
				object id = Command(conn, "SELECT USERID FROM TBL_USER WHERE USERNAME = @name AND PASSWORD = @password",
					"@name", userName, "@password", password).ExecuteScalar();
				if (id == null)
					throw new UnauthorizedAccessException("The user name or password is not valid for database " + databaseName + ".");
				this.databaseName = databaseName;
				currentUser = new User(new Guid(id.ToString()), userName);
				users = new UserManager(this);
			}
		}

		internal string DatabaseName { get { return databaseName; } }
	}
}
