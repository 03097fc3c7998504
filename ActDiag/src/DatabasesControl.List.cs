/*
 * Fills the database grid and runs database-level commands on its selected row through the one
 * shared connection. Each command opens the connection when it is closed and closes it in its
 * finally block. Detach and the activity fixes record themselves in the selected database's event
 * log through AuditLog. They also report their outcome in message boxes.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ActDiag
{
	public partial class DatabasesControl : UserControl
	{
		/// <summary>Extension that turns a database file's path without extension into its log file's path.</summary>
		internal const string DatabaseFileExtension = "_log.ldf";

		/// <summary>
		/// Every command built here uses this timeout, which is read from DiagSettings each time.
		/// </summary>
		internal static int CommandTimeout
		{
			get { return DiagSettings.CommandTimeout; }
		}

		/// <summary>The server's data folder, where attach looks for database files: the instance's SQLDataRoot plus \Data.</summary>
		internal static string DataFolderPath
		{
			get
			{
				// The registry is read on every call, and a missing key or value yields null
				// rather than an exception.
				RegistryKey setupKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server\\ACT7\\Setup");
				object root = setupKey == null ? null : setupKey.GetValue("SQLDataRoot");
				return root == null ? null : root + "\\Data";
			}
		}

		private void OnRefreshClick(object sender, EventArgs e)
		{
			// The list is read first, then bound, so the grid always shows the array just
			// produced.
			OnRefreshRequested(e);
			BindDataGrid();
		}

		/// <summary>Reads the server's databases into the list.</summary>
		protected virtual void OnRefreshRequested(EventArgs e)
		{
			// The databases field is replaced only after every row has been read, so a failed read
			// keeps the previous list.
			ArrayList list = new ArrayList();
			SqlCommand command = connection.CreateCommand();
			command.CommandText = "SELECT name FROM master.dbo.sysdatabases ORDER BY name;";
			command.CommandTimeout = CommandTimeout;
			try
			{
				if (connection.State == ConnectionState.Closed)
					connection.Open();
				SqlDataReader reader = command.ExecuteReader();
				while (reader.Read())
				{
					Database database = default(Database);
					database.Name = reader.GetString(0);
					list.Add(database);
				}
				reader.Close();
				databases = (Database[])list.ToArray(typeof(Database));
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			finally
			{
				// The connection is closed even after success, so the next command has to open it
				// again.
				connection.Close();
			}
		}

		private void BindDataGrid()
		{
			// Clearing the source first makes the grid bind again even when the array reference is
			// unchanged.
			databaseGrid.DataSource = null;
			databaseGrid.DataSource = databases;
		}

		private string GetSchemaVersion()
		{
			SqlCommand command = connection.CreateCommand();
			// A row must be selected: the index is evaluated outside the try, so -1 throws here.
			// The three-part name calls the function inside that database without a USE.
			command.CommandText = "SELECT " + QuoteIdentifier(this[databaseGrid.CurrentRowIndex].Name) + ".dbo.FNC_GET_DBCONFIG('DATABASE','SCHEMA VERSION');";
			command.CommandTimeout = CommandTimeout;
			try
			{
				if (connection.State == ConnectionState.Closed)
					connection.Open();
				return Convert.ToString(command.ExecuteScalar());
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				return string.Empty;
			}
		}

		private void OnDetachDatabaseClick(object sender, EventArgs e)
		{
			// CurrentRowIndex is -1 when no row is selected.
			if (databaseGrid.CurrentRowIndex <= -1)
				return;
			string name = this[databaseGrid.CurrentRowIndex].Name;
			string caption = Strings.GetString("DetachDatabaseText");
			if (MessageBox.Show(Strings.GetString("ConfirmDetachDatabase") + " " + name + Strings.GetString("QuestionMarkText"), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (connection.State == ConnectionState.Closed)
					connection.Open();
				// The log tables live in the database being detached, so the entry, event type 15
				// with status 1, is written while it is still attached.
				int eventLogId = StartEventLog(name, 15, DataFolderPath, null);
				if (eventLogId > 0)
					WriteEventLogDetail(name, eventLogId, 1, "(" + DataFolderPath + ") " + name + Strings.GetString("CompletedDetachDatabase") + " at " + DateTime.Now + " on machine " + Environment.MachineName);
				// sp_detach_db fails while other sessions use the database, so they are cut off
				// first.
				PrepareForDetach(name);
				// The connection moves to master because the database cannot be detached while it
				// is this connection's current one.
				Execute("use master; EXEC sp_detach_db " + QuoteIdentifier(name) + ";");
				MessageBox.Show(Strings.GetString("DatabaseText") + " " + name + " " + Strings.GetString("HasBeenDetached"), caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				connection.Close();
				Cursor.Current = Cursors.Default;
				// The refresh runs on failure too, so the grid matches the server either way.
				OnRefreshClick(null, null);
			}
		}

		/// <summary>Takes the database for this connection alone, rolling back and keeping out the others.</summary>
		private void PrepareForDetach(string name)
		{
			SetSingleUser(name);
		}

		/// <summary>Takes the database for this connection alone, rolling back and keeping out the others.</summary>
		private void SetSingleUser(string name)
		{
			// ROLLBACK IMMEDIATE rolls back other sessions' open transactions instead of waiting
			// for them to finish.
			Execute("ALTER DATABASE " + QuoteIdentifier(name) + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE;");
		}

		/// <summary>Makes the database the connection's current one.</summary>
		private void UseDatabase(string name)
		{
			Execute("USE " + QuoteIdentifier(name) + ";");
		}

		/// <summary>Gives the database back to all users and the connection back to master.</summary>
		private void SetMultiUser(string name)
		{
			try
			{
				// Errors are printed and dropped, so restoring access never hides the error of the
				// command it follows.
				Execute("USE master; ALTER DATABASE " + QuoteIdentifier(name) + " SET MULTI_USER;");
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		}

		/// <summary>
		/// The connection is opened when closed and left open; errors propagate to the caller,
		/// whose finally closes it.
		/// </summary>
		private void Execute(string sql)
		{
			if (connection.State == ConnectionState.Closed)
				connection.Open();
			SqlCommand command = connection.CreateCommand();
			command.CommandText = sql;
			command.CommandTimeout = CommandTimeout;
			command.ExecuteNonQuery();
		}

		/// <summary>Starts an event-log entry in the database; returns its id, 0 when none was written.</summary>
		private int StartEventLog(string databaseName, int eventType, string dataFolder, string details)
		{
			// AuditLog prints its own errors and returns 0, so logging never aborts the command it
			// records.
			using (AuditLog log = new AuditLog(connection))
				return log.BeginEntry(databaseName, eventType, dataFolder, details);
		}

		private void WriteEventLogDetail(string databaseName, int eventLogId, int status, string message)
		{
			using (AuditLog log = new AuditLog(connection))
				log.WriteEntry(databaseName, eventLogId, status, message, null, null);
		}

		/// <summary>
		/// The four fix handlers differ only in the procedure they run and the caption key they
		/// use.
		/// </summary>
		private void OnFixRecurNoEndDateClick(object sender, EventArgs e)
		{
			RunActivityFix("PRC_DBFIX_RECUR_NOENDDATE", "DBFIXRecurNoEndDateText");
		}

		private void OnFixZeroRecurFreqClick(object sender, EventArgs e)
		{
			RunActivityFix("PRC_DBFIX_ZERO_RECURFREQ", "DBFIXZeroRecurFreqText");
		}

		private void OnFixNegativeDurationClick(object sender, EventArgs e)
		{
			RunActivityFix("PRC_DBFIX_NEGATIVE_DURATION", "DBFIXNegativeDurationText");
		}

		private void OnCopyActivityEventsClick(object sender, EventArgs e)
		{
			RunActivityFix("PRC_DBFIX_COPY_ACTIVITYEVENTS", "DBFIXCopyActivityEventsText");
		}

		/// <summary>Runs one of the database's activity fixes and logs it like the other fixes.</summary>
		private void RunActivityFix(string procedure, string captionName)
		{
			if (databaseGrid.CurrentRowIndex <= -1)
				return;
			string databaseName = this[databaseGrid.CurrentRowIndex].Name;
			string caption = Strings.GetString(captionName);
			Cursor.Current = Cursors.WaitCursor;
			int logId = 0;
			try
			{
				if (connection.State == ConnectionState.Closed)
					connection.Open();
				// The entry of event type 13 is begun before the procedure runs, so a failure can
				// still be logged against it.
				logId = StartEventLog(databaseName, 13, DataFolderPath, null);
				SqlCommand command = connection.CreateCommand();
				// The procedure is called by three-part name inside the selected database, with
				// debug output off.
				command.CommandText = "EXEC " + QuoteIdentifier(databaseName) + ".dbo." + procedure + " @bDEBUG=0;";
				command.CommandTimeout = CommandTimeout;
				// ExecuteNonQuery returns the row count the server reports (or -1 when none is
				// reported), e.g. "caption ACTDemo. 12" followed by the localized text.
				string message = caption + " " + databaseName + ". " + command.ExecuteNonQuery() + Strings.GetString("RecordsWereUpdated");
				if (logId > 0)
					WriteEventLogDetail(databaseName, logId, 1, message);
				MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				// A failure is logged with status 2, and only when the start entry got an id.
				if (logId > 0)
					WriteEventLogDetail(databaseName, logId, 2, caption + " " + databaseName);
				MessageBox.Show(ex.Message, caption);
			}
			finally
			{
				connection.Close();
				Cursor.Current = Cursors.Default;
			}
		}
	}
}
