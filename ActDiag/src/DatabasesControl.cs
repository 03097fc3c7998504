/*
 * Runs database actions from a Windows Forms control against the SQL Server connection in
 * this.connection: unlocking or dropping the database selected in databaseGrid, and attaching a
 * data file picked in a dialog. Each handler reads the selected row through the control's indexer
 * and uses message boxes to refuse or confirm. It then runs a text SqlCommand with the shared
 * CommandTimeout and closes the connection and restores the cursor when it finishes. Attach does
 * the most: it runs sp_attach_db and records progress through StartEventLog and
 * WriteEventLogDetail. It then checks the attached schema and either detaches the database again
 * or runs two update procedures. The Request and Invoke methods let other code start the handlers
 * without an event.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;

namespace ActDiag
{
	public partial class DatabasesControl : UserControl
	{
		/// <summary>
		/// Unlocks the selected database with one statement built from fixed fragments, the
		/// database name and the localized UnlockComments text. Nothing happens when no grid row is
		/// selected (index -1).
		/// </summary>
		private void UnlockDatabase(object sender, EventArgs e)
		{
			if (this.databaseGrid.CurrentRowIndex <= -1)
			{
				return;
			}

			var database = this[this.databaseGrid.CurrentRowIndex];
			var name = database.Name;
			// Both case groups show the same refusal, so master, model, msdb, tempdb and
			// ActEmailMessageStore are never unlocked. The string switch matches names
			// case-sensitively.
			switch (name)
			{
				case "master":
				case "model":
				{
					string message = Strings.GetString("CannotUnlockDatabase");
					string caption = Strings.GetString("UnlockDatabase");
					MessageBoxButtons buttons = MessageBoxButtons.OK;
					MessageBoxIcon icon = MessageBoxIcon.Information;
					MessageBox.Show(message, caption, buttons, icon);
					return;
				}
				case "msdb":
				case "tempdb":
				case "ActEmailMessageStore":
				{
					string message = Strings.GetString("CannotUnlockDatabase");
					string caption = Strings.GetString("UnlockDatabase");
					MessageBoxButtons buttons = MessageBoxButtons.OK;
					MessageBoxIcon icon = MessageBoxIcon.Information;
					MessageBox.Show(message, caption, buttons, icon);
					return;
				}
			}

			// The wait cursor is set only after the refusal checks, so the early returns leave the
			// cursor alone; the finally below restores it.
			Cursor.Current = Cursors.WaitCursor;
			string comments = Strings.GetString("UnlockComments");
			// The command text is five pieces joined in order: a constant fragment, the name, a
			// second constant fragment, the comments, and a closing double quote with a semicolon.
			string[] array = new string[5];
			array[0] = string.Intern(StringDecoder.Decode("Lw\u007f{zp????sφp{}ut~\u007f…prپyz…p~|ṿps????Lw\u007f{zp????s\u0382|p~{rw~o????uyخyq~pz\u007fwy+ढ़", 2071973697));
			array[1] = name;
			array[2] = string.Intern(StringDecoder.Decode("LZ{+n|y+w~}+LM\u007fy+วhw~…y|€|p~{Ṁrht", 1345004635));
			array[3] = comments;
			array[4] = "\";";
			string sql = string.Concat(array);
			SqlCommand command = this.connection.CreateCommand();
			command.CommandType = CommandType.Text;
			command.CommandText = sql;
			command.CommandTimeout = CommandTimeout;
			try
			{
				this.connection.Open();
				command.ExecuteNonQuery();
				// Closing here frees the connection before the success box is shown; the finally
				// closes it again for the failure path, and closing an already closed
				// SqlConnection has no effect.
				this.connection.Close();
				string message = Strings.GetString("UnlockedDatabase") + " " + name;
				MessageBox.Show(message, Strings.GetString("UnlockDatabaseText"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				string messageText = ex.ToString();
				MessageBox.Show(messageText, Strings.GetString("UnlockDatabaseText"));
			}
			finally
			{
				this.connection.Close();
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Runs the delete handler without an event; the handler ignores both arguments.
		/// </summary>
		internal void RequestDeleteDatabase()
		{
			this.DeleteDatabase(null, null);
		}

		/// <summary>
		/// Drops the selected database after confirmation, clears its slot in databases, requests a
		/// refresh and rebinds the grid.
		/// </summary>
		private void DeleteDatabase(object sender, EventArgs e)
		{
			int currentRowIndex = this.databaseGrid.CurrentRowIndex;
			if (currentRowIndex <= -1)
			{
				return;
			}
			Database database = this[this.databaseGrid.CurrentRowIndex];
			string name = database.Name;
			string demoName = Strings.GetString("Act7DemoString");

			// System databases are refused outright; unlike UnlockDatabase, ActEmailMessageStore
			// is not refused here but gets its own confirmation below.
			switch (name)
			{
				case "master":
				case "model":
				{
					string message = Strings.GetString("CannotDeleteSystemDatabase");
					MessageBoxButtons buttons = MessageBoxButtons.OK;
					MessageBoxIcon icon = MessageBoxIcon.Error;
					MessageBox.Show(message, Strings.GetString("DeleteDatabaseText"), buttons, icon);
					return;
				}
				case "msdb":
				case "tempdb":
				{
					string message = Strings.GetString("CannotDeleteSystemDatabase");
					MessageBoxButtons buttons = MessageBoxButtons.OK;
					MessageBoxIcon icon = MessageBoxIcon.Error;
					MessageBox.Show(message, Strings.GetString("DeleteDatabaseText"), buttons, icon);
					return;
				}
			}

			// The demo database and the email store each need an extra Yes before the general
			// confirmation, so deleting either takes two Yes answers; No at any step stops.
			if (name == demoName)
			{
				string question = Strings.GetString("ConfirmDeleteDemoDatabase");
				if (MessageBox.Show(question, Strings.GetString("DeleteDatabaseText"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}
			}

			if (name == "ActEmailMessageStore")
			{
				string question = Strings.GetString("ConfirmDeleteEmailDatabase");
				if (MessageBox.Show(question, Strings.GetString("DeleteDatabaseText"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}
			}

			string confirmText = Strings.GetString("ConfirmDeleteDatabase") + " " + name + Strings.GetString("QuestionMarkText");
			string caption = Strings.GetString("DeleteDatabaseText");
			// Any answer but Yes cancels the drop.
			if (MessageBox.Show(confirmText, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			Cursor.Current = Cursors.WaitCursor;
			// QuoteIdentifier brackets the name so a name with spaces or ] still forms one
			// identifier.
			string sql = "DROP DATABASE " + QuoteIdentifier(name) + ";";
			SqlCommand sqlCommand = this.connection.CreateCommand();
			sqlCommand.CommandType = CommandType.Text;
			sqlCommand.CommandText = sql;
			sqlCommand.CommandTimeout = CommandTimeout;
			try
			{
				this.connection.Open();
				sqlCommand.ExecuteNonQuery();
				this.connection.Close();
				string[] array = new string[5];
				array[0] = Strings.GetString("DatabaseText");
				array[1] = " ";
				array[2] = name;
				array[3] = " ";
				array[4] = Strings.GetString("HasBeenDeleted");
				MessageBox.Show(string.Concat(array), Strings.GetString("DeleteDatabaseText"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				// The entry is found by equality with a default Database whose only assigned
				// member is Name; Array.Clear resets that one slot to its default and does not
				// shrink the array.
				Database deleted = default(Database);
				deleted.Name = name;
				int index = Array.IndexOf(this.databases, deleted);
				Array.Clear(this.databases, index, 1);
				this.OnRefreshRequested(null);
			}
			catch (Exception ex)
			{
				string messageText = ex.ToString();
				MessageBox.Show(messageText, Strings.GetString("DeleteDatabaseText"));
			}
			finally
			{
				this.connection.Close();
				Cursor.Current = Cursors.Default;
				// Rebinding in finally runs whether the drop succeeded or failed.
				this.BindDataGrid();
			}
		}

		internal void RequestAttachDatabase()
		{
			AttachDatabase(null, null);
		}

		/// <summary>
		/// Attaches a data file chosen in AttachDatabaseDialog and logs the result. It detaches the
		/// file again when the schema is newer than supported or the database holds the sync map
		/// table.
		/// </summary>
		private void AttachDatabase(object sender, EventArgs e)
		{
			string databaseName = string.Empty;
			string dataFile = string.Empty;
			string logFile = string.Empty;
			// The connection is opened only if it is closed; every later statement relies on it
			// staying open until the final Close.
			if (this.connection != null && this.connection.State == ConnectionState.Closed)
			{
				this.connection.Open();
			}

			AttachDatabaseDialog dialog = new AttachDatabaseDialog();
			try
			{
				dialog.ShowDialog(this);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				dialog.Dispose();
			}
			dataFile = dialog.SelectedFile;
			// An empty SelectedFile means no file was chosen; the connection opened above is
			// closed before leaving.
			if (dataFile == string.Empty)
			{
				this.connection.Close();
				return;
			}

			// For C:\Data\Sales.mdf, file.Name is Sales.mdf and Extension is .mdf, so databaseName
			// is Sales and basePath is C:\Data\Sales, with DatabaseFileExtension appended for the
			// second file. IndexOf finds the first occurrence, so text holding the extension
			// earlier is cut there; a file with no extension gives index 0 and an empty name.
			FileInfo file = new FileInfo(dataFile);
			databaseName = file.Name.Substring(0, file.Name.IndexOf(file.Extension));
			string basePath = file.FullName.Substring(0, file.FullName.IndexOf(file.Extension));
			logFile = basePath + DatabaseFileExtension;

			string question = Strings.GetString("ConfirmAttachDatabase") + " " + databaseName + Strings.GetString("QuestionMarkText");
			string caption = Strings.GetString("DetachDatabaseText");
			// Declining closes the connection and attaches nothing.
			if (MessageBox.Show(question, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				this.connection.Close();
				return;
			}

			Cursor.Current = Cursors.WaitCursor;
			// sp_attach_db gets the bracketed name followed by both paths as quoted literals with
			// their single quotes doubled.
			string[] parts = new string[7];
			parts[0] = "EXEC master..sp_attach_db ";
			parts[1] = QuoteIdentifier(databaseName);
			parts[2] = ", '";
			parts[3] = EscapeLiteral(dataFile);
			parts[4] = "', '";
			parts[5] = EscapeLiteral(logFile);
			parts[6] = "';";
			string sql = string.Concat(parts);
			SqlCommand command = this.connection.CreateCommand();
			command.CommandType = CommandType.Text;
			command.CommandText = sql;
			command.CommandTimeout = CommandTimeout;
			try
			{
				command.ExecuteNonQuery();
			}
			catch (SqlException ex)
			{
				int number = ex.Number;
				string message = ex.Message;
				if (number == -2)
				{
					message = message + Strings.GetString("IncreaseCommandTimeoutMessage");
				}
				else if (number == 1801)
				{
					message = message + Strings.GetString("DatabaseAlreadyExists") + " " + databaseName;
				}
				else if (number == 5105)
				{
					message += Strings.GetString("FileIssue");
				}
				MessageBox.Show(message, Strings.GetString("DetachDatabaseText"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.connection.Close();
				return;
			}
			catch (Exception ex)
			{
				string messageText = ex.ToString();
				MessageBox.Show(messageText, Strings.GetString("AttachDatabaseText"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.connection.Close();
				return;
			}

			// The event log entry starts only after a successful attach; an id of zero or less
			// skips every WriteEventLogDetail call below but none of the other steps.
			int eventLogId = StartEventLog(databaseName, 15, DataFolderPath, null);
			try
			{
				string now = DateTime.Now.ToString();
				string[] logParts = new string[9];
				logParts[0] = "(";
				logParts[1] = DataFolderPath;
				logParts[2] = ") ";
				logParts[3] = databaseName;
				logParts[4] = Strings.GetString("CompletedAttachDatabase");
				logParts[5] = " at ";
				logParts[6] = now;
				logParts[7] = " on machine ";
				logParts[8] = Environment.MachineName;
				string logMessage = string.Concat(logParts);
				int status = 1;
				if (eventLogId > 0)
				{
					WriteEventLogDetail(databaseName, eventLogId, status, logMessage);
				}

				sql = "SELECT " + QuoteIdentifier(databaseName) + ".dbo.FNC_GET_DBCONFIG('DATABASE','SCHEMA VERSION') 'SCHEMA_VERSION';";
				command.CommandText = sql;
				// The scalar is turned into text with ToString, so a null result throws and lands
				// in the outer catch.
				string schemaVersion = command.ExecuteScalar().ToString();
				sql = "IF EXISTS (SELECT 1 FROM " + QuoteIdentifier(databaseName) + ".INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'CTL_SYNCDBMAP_ROWFILE')  SELECT 1 AS 'Found' ELSE SELECT 0 AS 'Found';";
				command.CommandText = sql;
				string syncTableFound = command.ExecuteScalar().ToString();

				// CompareTo works as a version test only because both sides share the same
				// zero-padded dotted layout: "09.00.0000.0000" sorts after "08.00.0000.0000" and
				// triggers the detach, while "07.05.0000.0000" does not.
				if (schemaVersion.CompareTo("08.00.0000.0000") > 0 || syncTableFound == "1")
				{
					logParts = new string[11];
					logParts[0] = "(";
					logParts[1] = DataFolderPath;
					logParts[2] = ") ";
					logParts[3] = databaseName;
					logParts[4] = Strings.GetString("CompletedDetachDatabase");
					logParts[5] = "  ";
					logParts[6] = Strings.GetString("ForceDetachSchemaVersionReason");
					logParts[7] = " at ";
					logParts[8] = now;
					logParts[9] = " on machine ";
					logParts[10] = Environment.MachineName;
					logMessage = string.Concat(logParts);
					status = 1;
					if (eventLogId > 0)
					{
						WriteEventLogDetail(databaseName, eventLogId, status, logMessage);
					}
					// PrepareForDetach runs first, then sp_detach_db is issued after switching the
					// session to master.
					PrepareForDetach(databaseName);
					sql = "use master; EXEC sp_detach_db " + QuoteIdentifier(databaseName) + ";";
					command.CommandText = sql;
					command.CommandTimeout = CommandTimeout;
					try
					{
						command.ExecuteNonQuery();
					}
					catch (Exception ex)
					{
						string messageText = ex.ToString();
						MessageBox.Show(messageText, Strings.GetString("AttachDatabaseText"));
						// This return, like the one after the unsupported-version box, still runs
						// the outer finally, which closes the connection, restores the cursor and
						// rebinds the grid.
						return;
					}
					MessageBox.Show(Strings.GetString("UnsupportAttachDatabaseVersion"), Strings.GetString("AttachDatabaseText"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// Each update procedure has its own try, so a failure in the first still runs the
				// second, and the attach is still reported as done.
				try
				{
					sql = "use " + QuoteIdentifier(databaseName) + "; EXEC dbo.PRC_UPD_DBCONFIG;";
					command.CommandText = sql;
					command.CommandTimeout = CommandTimeout;
					command.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					string messageText = ex.ToString();
					MessageBox.Show(messageText, Strings.GetString("AttachDatabaseText"));
				}
				try
				{
					sql = "use " + QuoteIdentifier(databaseName) + "; EXEC dbo.PRC_UPD_DBRIGHTS;";
					command.CommandText = sql;
					command.CommandTimeout = CommandTimeout;
					command.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					string messageText = ex.ToString();
					MessageBox.Show(messageText, Strings.GetString("AttachDatabaseText"));
				}

				string[] array = new string[5];
				array[0] = Strings.GetString("DatabaseText");
				array[1] = " ";
				array[2] = databaseName;
				array[3] = " ";
				array[4] = Strings.GetString("HasBeenAttached");
				MessageBox.Show(string.Concat(array), Strings.GetString("AttachDatabaseText"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				OnRefreshClick(null, null);
			}
			catch (Exception ex)
			{
				string messageText = ex.ToString();
				MessageBox.Show(messageText, Strings.GetString("AttachDatabaseText"));
				object[] deleteParts = new object[5];
				deleteParts[0] = "DELETE ";
				deleteParts[1] = QuoteIdentifier(databaseName);
				deleteParts[2] = ".dbo.CTL_EVENTLOGDETAIL WHERE EVENTLOGID = ";
				deleteParts[3] = eventLogId;
				deleteParts[4] = " AND STATUSNUM = 1;";
				sql = string.Concat(deleteParts);
				command.CommandType = CommandType.Text;
				command.CommandText = sql;
				command.CommandTimeout = CommandTimeout;
				try
				{
					command.ExecuteNonQuery();
				}
				catch (Exception deleteException)
				{
					Console.WriteLine(deleteException);
				}
				string failureMessage = Strings.GetString("AttachDatabaseText") + " " + databaseName;
				int failureStatus = 2;
				if (eventLogId > 0)
				{
					WriteEventLogDetail(databaseName, eventLogId, failureStatus, failureMessage);
				}
			}
			finally
			{
				this.connection.Close();
				Cursor.Current = Cursors.Default;
				this.BindDataGrid();
			}
		}

		/// <summary>
		/// Forwards to OnDetachDatabaseClick with no sender or arguments.
		/// </summary>
		internal void InvokeDetachDatabase()
		{
			OnDetachDatabaseClick(null, null);
		}

		/// <summary>
		/// Wraps a name in square brackets and doubles each ], so "a]b" becomes "[a]]b]"; null
		/// gives "[]".
		/// </summary>
		private static string QuoteIdentifier(string name)
		{
			return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
		}

		/// <summary>
		/// Doubles single quotes for use inside a T-SQL string literal, so "a'b" becomes "a''b". It
		/// adds no surrounding quotes, which the callers supply, and null gives an empty string.
		/// </summary>
		private static string EscapeLiteral(string value)
		{
			return (value ?? string.Empty).Replace("'", "''");
		}
	}
}
