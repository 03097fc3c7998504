/*
 * Runs two maintenance actions on the database selected in the grid: rebuilding its sync objects
 * and removing its account links. Each handler asks for confirmation, opens the shared connection
 * if it is closed, starts an event log entry and runs SQL commands built around the database name.
 * It then writes a completion or failure detail and shows a message box. Its finally block calls
 * SetMultiUser, restores the cursor and closes the connection. Removing links also requires a
 * DatabaseLogonDialog logon by an administrator first.
 */
using System;
using System.Data;
using System.Text;
using System.Resources;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Drawing.Printing;
using DevComponents.DotNetBar;
using Microsoft.Win32;

namespace ActDiag
{
	public partial class DatabasesControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Wraps the name in brackets and doubles any closing bracket, so it stays one bracketed
		/// identifier inside the SQL built below; "a]b" becomes "[a]]b]". A null name is returned
		/// as null.
		/// </summary>
		private static string QuoteDatabaseName(string name)
		{
			if (name == null)
			{
				return name;
			}
			return "[" + name.Replace("]", "]]") + "]";
		}

		private void OnRebuildSyncObjectsClick(object sender, EventArgs e){
			// A CurrentRowIndex of -1 means no grid row is selected, and the handler then does
			// nothing.
			if (this.databaseGrid.CurrentRowIndex <= -1){
				return;
			}
			string confirmText = ActDiagForm.Strings.GetString("ConfirmRunRebuildSyncObjects");
			string captionText = ActDiagForm.Strings.GetString("RunRebuildSyncObjectsText");
			DialogResult confirmResult = System.Windows.Forms.MessageBox.Show(confirmText, captionText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (confirmResult == System.Windows.Forms.DialogResult.No)
            {
                return;
            }
            // The control's indexer gives the selected row's entry; its Name is used for event
            // logging, SetSingleUser, UseDatabase and quoting.
            string name = this[this.databaseGrid.CurrentRowIndex].Name;
            // The connection is opened only when it is Closed; the finally block closes it again
            // on every path past this point.
            if (this.connection != null && this.connection.State == ConnectionState.Closed)
            {
                this.connection.Open();
            }
            int eventType = 14;
            string sDataFolder = ActDiag.DatabasesControl.DataFolderPath;
            // The log entry is started before the try block so that eventLogId can be used in the
            // catch blocks too; details are written only when the id is above zero.
            int eventLogId = StartEventLog(name, eventType, sDataFolder, null);
            string quotedName = QuoteDatabaseName(name);
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // SetSingleUser sits inside the try block, so SetMultiUser in finally still runs
                // if this call or any later step throws.
                SetSingleUser(name);
                UseDatabase(name);
                // The text is a StringDecoder.Decode result followed by the three-part name of
                // PRC_SYNC_UPDLUIDS with @nPOPULATE = 1. This one SqlCommand is reused for each
                // step below, and every step sets its type, text and timeout again.
                string sText = string.Intern(StringDecoder.Decode("", 703654660)) + quotedName + ".dbo.PRC_SYNC_UPDLUIDS @nPOPULATE = 1;";
                SqlCommand sqlCommand = this.connection.CreateCommand();
                sqlCommand.CommandType = System.Data.CommandType.Text;
                sqlCommand.CommandText = sText;
                sqlCommand.CommandTimeout = ActDiag.DatabasesControl.CommandTimeout;
                sqlCommand.ExecuteNonQuery();
                // The triggers are made with a NULL first argument and 0, after the step above has
                // finished.
                sText = string.Intern(StringDecoder.Decode("", 2138698919)) + quotedName + ".dbo.PRC_SYNC_MAKETRIGGERS NULL, 0;";
                sqlCommand.CommandTimeout = ActDiag.DatabasesControl.CommandTimeout;
                sqlCommand.CommandType = System.Data.CommandType.Text;
                sqlCommand.CommandText = sText;
                sqlCommand.CommandTimeout = ActDiag.DatabasesControl.CommandTimeout;
                sqlCommand.ExecuteNonQuery();
                // The triggers are enabled with NULL, 'CONFIG' and 0 as arguments.
                sText = string.Intern(StringDecoder.Decode("", 269299936)) + quotedName + ".dbo.PRC_SYNC_ENABLETRIGGERS NULL, 'CONFIG', 0;";
                sqlCommand.CommandType = System.Data.CommandType.Text;
                sqlCommand.CommandText = sText;
                sqlCommand.CommandTimeout = ActDiag.DatabasesControl.CommandTimeout;
                sqlCommand.ExecuteNonQuery();
                // The log purge gets its own log entry (type 23), with detail status 0 written at
                // its start and 1 at its end.
                int purgeLogId = StartEventLog(name, 23, DataFolderPath, null);
                string sLogMessage = ActDiagForm.Strings.GetString("StartedSyncLogPurge") + " " + name;
                if (purgeLogId > 0)
                {
                    WriteEventLogDetail(name, purgeLogId, 0, sLogMessage);
                }
                // The current local time is converted to UTC and passed as the @editDate parameter
                // rather than pasted into the text.
                System.DateTime now = System.DateTime.Now;
                now = now.ToUniversalTime();
                sText = string.Intern(StringDecoder.Decode("", 1874286527)) + quotedName + ".dbo.PRC_SYNC_PURGELOGS @uEDITUSERID='11111111-1111-1111-1111-111111111111', @dEDITDATE=@editDate, @bDEBUG=0;";
                sqlCommand.CommandType = System.Data.CommandType.Text;
                sqlCommand.CommandText = sText;
                sqlCommand.CommandTimeout = ActDiag.DatabasesControl.CommandTimeout;
                sqlCommand.Parameters.AddWithValue("@editDate", now);
                sqlCommand.ExecuteNonQuery();
                // The parameter is cleared right after this call, so later batches on the same
                // command do not carry an @editDate they never use.
                sqlCommand.Parameters.Clear();
                sLogMessage = ActDiagForm.Strings.GetString("CompletedSyncLogPurge") + " " + name;
                if (purgeLogId > 0)
                {
                    WriteEventLogDetail(name, purgeLogId, 1, sLogMessage);
                }
                // Switches to the database and creates #SYNCFIX. It then repairs only if some
                // update row refers to a column with TYPENUM above 1. Inside a transaction it
                // records each such column's table and ordinal. It finds the TYPENUM 0 or 1 column
                // at the same table and ordinal, then repoints update rows to it unless that sync
                // row already has the real column. A non-zero @@ERROR jumps to BailOut and rolls
                // back; otherwise it commits. The temp table is dropped either way.
                sText = "USE " + quotedName + "; CREATE TABLE #SYNCFIX (TABLEID uniqueidentifier NOT NULL, VIRT_COLUMNLUID smallint NOT NULL, ORDINAL smallint NOT NULL, REAL_COLUMNLUID smallint NULL); IF EXISTS (SELECT 1 FROM dbo.VWX_SYNCROW_UPDATE SRU INNER JOIN dbo.CTL_SYNCCOLUMN SC ON SRU.COLUMNLUID = SC.COLUMNLUID INNER JOIN dbo.TBL_SYSCOLUMN C ON SC.COLUMNID = C.COLUMNID WHERE C.TYPENUM > 1)  BEGIN\tBEGIN TRAN\tSET NOCOUNT ON;\tDECLARE @nResult int;\tSET @nResult = 0;\t\tINSERT INTO #SYNCFIX\tSELECT DISTINCT C2.TABLEID, SRU.COLUMNLUID, C2.ORDINAL, NULL\tFROM \tdbo.CTL_SYNCROW_UPDATECOLUMN SRU INNER JOIN dbo.CTL_SYNCCOLUMN SC ON SRU.COLUMNLUID = SC.COLUMNLUID\t\t\tINNER JOIN dbo.TBL_SYSCOLUMN C2 ON SC.COLUMNID = C2.COLUMNID\tWHERE \tC2.TYPENUM > 1;\t  IF @@ERROR <> 0 BEGIN SET @nResult = @@ERROR; RAISERROR('ERROR OCCURRED ATTEMPTING SYNC VIRTUALS REPAIR', 16, 1); GOTO BailOut; END\t\tUPDATE #SYNCFIX SET REAL_COLUMNLUID = SC.COLUMNLUID\tFROM\t#SYNCFIX INNER JOIN dbo.TBL_SYSCOLUMN PC ON PC.TABLEID = #SYNCFIX.TABLEID AND PC.ORDINAL = #SYNCFIX.ORDINAL AND PC.TYPENUM IN (0,1)\t\t\tINNER JOIN dbo.CTL_SYNCCOLUMN SC ON SC.COLUMNID = PC.COLUMNID; \tUPDATE dbo.CTL_SYNCROW_UPDATECOLUMN SET COLUMNLUID = FIX.REAL_COLUMNLUID\tFROM dbo.CTL_SYNCROW_UPDATECOLUMN INNER JOIN #SYNCFIX FIX ON FIX.VIRT_COLUMNLUID = dbo.CTL_SYNCROW_UPDATECOLUMN.COLUMNLUID\tWHERE NOT EXISTS (SELECT 1 FROM dbo.CTL_SYNCROW_UPDATECOLUMN X WHERE X.SYNCROWID = CTL_SYNCROW_UPDATECOLUMN.SYNCROWID AND X.COLUMNLUID = FIX.REAL_COLUMNLUID);\t  IF @@ERROR <> 0 BEGIN SET @nResult = @@ERROR; RAISERROR('ERROR OCCURRED ATTEMPTING SYNC VIRTUALS REPAIR', 16, 1); GOTO BailOut; END\t\tBailOut:\tIF @nResult = 0\t  COMMIT\tELSE ROLLBACK  END DROP TABLE #SYNCFIX ;";
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = sText;
                sqlCommand.CommandTimeout = ActDiag.DatabasesControl.CommandTimeout;
                sqlCommand.ExecuteNonQuery();
                // Deletes every update-column row still pointing at a column with COLUMN_TYPENUM
                // above 1. This includes rows skipped by the NOT EXISTS test above. Every table
                // name is qualified with the quoted database name.
                sText = "DELETE " + quotedName + ".dbo.CTL_SYNCROW_UPDATECOLUMN FROM " + quotedName + ".dbo.CTL_SYNCROW_UPDATECOLUMN INNER JOIN " + quotedName + ".dbo.VWX_SYNC_COLUMNS SC ON " + quotedName + ".dbo.CTL_SYNCROW_UPDATECOLUMN.COLUMNLUID = SC.COLUMNLUID WHERE SC.COLUMN_TYPENUM > 1;";
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = sText;
                sqlCommand.CommandTimeout = ActDiag.DatabasesControl.CommandTimeout;
                sqlCommand.ExecuteNonQuery();
                // Gives columns fixed ordinals by type: TYPENUM 5 gets 29998, 2 gets 29999, and 3
                // gets 30000. The <> filters touch only rows not already at the target value.
                sText = "USE " + quotedName + "; UPDATE dbo.TBL_SYSCOLUMN SET ORDINAL = 29998 WHERE TYPENUM = 5 AND ORDINAL <> 29998; UPDATE dbo.TBL_SYSCOLUMN SET ORDINAL = 29999 WHERE TYPENUM = 2 AND ORDINAL <> 29999; UPDATE dbo.TBL_SYSCOLUMN SET ORDINAL = 30000 WHERE TYPENUM = 3 AND ORDINAL <> 30000;";
                sqlCommand.CommandType = System.Data.CommandType.Text;
                sqlCommand.CommandText = sText;
                sqlCommand.CommandTimeout = ActDiag.DatabasesControl.CommandTimeout;
                sqlCommand.ExecuteNonQuery();
                // Empties the DBMAP tables and reseeds the ROWEXCEPTION identity to 1. ROWFILE is
                // truncated and reseeded only when OBJECT_ID finds it.
                sText = "USE " + quotedName + "; TRUNCATE TABLE dbo.CTL_SYNCDBMAP_ROWSCHEMA; TRUNCATE TABLE dbo.CTL_SYNCDBMAP_ROWDATA; TRUNCATE TABLE dbo.CTL_SYNCDBMAP_ROWEXCEPTION; IF OBJECT_ID('CTL_SYNCDBMAP_ROWFILE') IS NOT NULL TRUNCATE TABLE dbo.CTL_SYNCDBMAP_ROWFILE; DBCC CHECKIDENT(CTL_SYNCDBMAP_ROWEXCEPTION, RESEED, 1) WITH NO_INFOMSGS; IF OBJECT_ID('CTL_SYNCDBMAP_ROWFILE') IS NOT NULL DBCC CHECKIDENT(CTL_SYNCDBMAP_ROWFILE, RESEED, 1) WITH NO_INFOMSGS; ";
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = sText;
                sqlCommand.CommandTimeout = ActDiag.DatabasesControl.CommandTimeout;
                sqlCommand.ExecuteNonQuery();
                string sAlertMessage = ActDiagForm.Strings.GetString("CompletedRebuildSyncObjects") + " " + name;
                // Status 1 is written on success, and 2 in the catch blocks.
                if (eventLogId > 0)
                {
                    WriteEventLogDetail(name, eventLogId, 1, sAlertMessage);
                }
                string sCompleted = ActDiagForm.Strings.GetString("CompletedRebuildSyncObjects") + " " + name;
                string sCaption = ActDiagForm.Strings.GetString("RunRebuildSyncObjectsText");
                System.Windows.Forms.MessageBox.Show(sCompleted, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (System.Data.SqlClient.SqlException sqlException)
            {
                int iError = sqlException.Number;
                string message = sqlException.Message.ToString();
                if (iError == -2)
                {
                    message = string.Concat(message, ActDiagForm.Strings.GetString("IncreaseCommandTimeoutMessage"));
                }
                else if (iError == 2812)
                {
                    string sMissingObject = ActDiagForm.Strings.GetString("MissingServerObject");
                    message = string.Format(sMissingObject, "8.0.10.0");
                }
                string sAlert = ActDiagForm.Strings.GetString("RunRebuildSyncObjectsText") + " " + name;
                if (eventLogId > 0)
                {
                    WriteEventLogDetail(name, eventLogId, 2, sAlert);
                }
                System.Windows.Forms.MessageBox.Show(message, ActDiagForm.Strings.GetString("RunRebuildSyncObjectsText"));
            }
            catch (System.Exception ex)
            {
                string sAlert = ActDiagForm.Strings.GetString("RunRebuildSyncObjectsText") + " " + name;
                if (eventLogId > 0)
                {
                    WriteEventLogDetail(name, eventLogId, 2, sAlert);
                }
                System.Windows.Forms.MessageBox.Show(ex.Message, ActDiagForm.Strings.GetString("RunRebuildSyncObjectsText"));
            }
            finally
            {
                // SetMultiUser runs on success and on failure, undoing the single-user mode set at
                // the start of the try block.
                SetMultiUser(name);
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                this.connection.Close();
            }
        }

        /// <summary>
        /// Lets other code run the remove-links handler without an event; sender and args are not
        /// read.
        /// </summary>
        internal void RemoveAcctLinksClick()
        {
            this.OnRemoveAcctLinksClick(null, null);
        }

        private void OnRemoveAcctLinksClick(object sender, EventArgs e)
        {
            if (this.databaseGrid.CurrentRowIndex <= -1)
            {
                return;
            }
            string confirmText = ActDiagForm.Strings.GetString("ConfirmRunRemoveAcctLinks");
            string captionText = ActDiagForm.Strings.GetString("RunRemoveAcctLinksText");
            if (System.Windows.Forms.MessageBox.Show(confirmText, captionText, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            string name = this[this.databaseGrid.CurrentRowIndex].Name;
            if (this.connection != null && this.connection.State == ConnectionState.Closed)
            {
                this.connection.Open();
            }
            // The dialog gets the open connection, the database name and this control.
            DatabaseLogonDialog logonDialog = new DatabaseLogonDialog(this.connection, name, this);
            try
            {
                // An exception from the dialog is shown and swallowed; the code still reads
                // LoggedOnUser afterwards.
                logonDialog.ShowDialog(this);
            }
            catch (System.Exception dialogException)
            {
               System.Windows.Forms.MessageBox.Show(dialogException.Message);
            }
            finally
            {
                logonDialog.Dispose();
            }
            string logonResult = logonDialog.LoggedOnUser;
            // A null LoggedOnUser ends the action here. The connection is closed, and no event log
            // entry has been started yet.
            if (logonResult == null)
            {
                this.connection.Close();
                return;
            }
            // A logged-on user who is not an administrator is told so and stopped before any
            // change is made.
            if (!logonDialog.IsAdministrator)
            {
                System.Windows.Forms.MessageBox.Show(ActDiagForm.Strings.GetString("UserNotDBAdmin") + " " + name, ActDiagForm.Strings.GetString("RunUserDBLogon"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.connection.Close();
                return;
            }
            int eventType = 14;
            // The log entry starts only after both logon checks have passed, so a cancelled logon
            // leaves no entry.
            int eventLogId = StartEventLog(name, eventType, DataFolderPath, null);
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // These statements carry no database name, so they act on whatever database the
                // connection is using at this point.
                string deleteSql = "DELETE dbo.TBL_AL_LINK;";
                SqlCommand deleteCommand = connection.CreateCommand();
                deleteCommand.CommandTimeout = DatabasesControl.CommandTimeout;
                deleteCommand.CommandType = CommandType.Text;
                deleteCommand.CommandText = deleteSql;
                deleteCommand.ExecuteNonQuery();
                // Both link tables are reindexed after the delete has finished, using a second
                // command object.
                string reindexSql = "DBCC DBREINDEX(TBL_AL_LINK); DBCC DBREINDEX(TBL_AL_SYNCDATA);";
                SqlCommand sqlCommand = connection.CreateCommand();
                sqlCommand.CommandTimeout = DatabasesControl.CommandTimeout;
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = reindexSql;
                sqlCommand.ExecuteNonQuery();
                string alertMessage = ActDiagForm.Strings.GetString("CompletedRemoveAcctLinks") + " " + name;
                if (eventLogId > 0)
                {
                    WriteEventLogDetail(name, eventLogId, 1, alertMessage);
                }
                string completedText = ActDiagForm.Strings.GetString("CompletedRemoveAcctLinks") + " " + name;
                string completedCaption = ActDiagForm.Strings.GetString("RunRemoveAcctLinksText");
                MessageBoxButtons completedButtons = MessageBoxButtons.OK;
                MessageBoxIcon completedIcon = MessageBoxIcon.Information;
                System.Windows.Forms.MessageBox.Show(completedText, completedCaption, completedButtons, completedIcon);
            }
            catch (System.Data.SqlClient.SqlException sqlException)
            {
                int iError = sqlException.Number;
                string message = sqlException.Message.ToString();
                if (iError == -2)
                {
                    message = string.Concat(message, ActDiagForm.Strings.GetString("IncreaseCommandTimeoutMessage"));
                }
                else if (iError == 2812)
                {
                    string format = ActDiagForm.Strings.GetString("MissingServerObject");
                    message = string.Format(format, "7.0.0.0");
                }
                string failedAlert = ActDiagForm.Strings.GetString("RunRemoveAcctLinksText") + " " + name;
                int failedStatus = 2;
                if (eventLogId > 0)
                {
                    WriteEventLogDetail(name, eventLogId, failedStatus, failedAlert);
                }
                System.Windows.Forms.MessageBox.Show(message, ActDiagForm.Strings.GetString("RunRemoveAcctLinksText"));
            }
            catch (System.Exception ex)
            {
                string failedCaption = ActDiagForm.Strings.GetString("RunRemoveAcctLinksText");
                string separator = " ";
                int failedStatus = 2;
                if (eventLogId > 0)
                {
                    WriteEventLogDetail(name, eventLogId, failedStatus, failedCaption + separator + name);
                }
                System.Windows.Forms.MessageBox.Show(ex.Message, ActDiagForm.Strings.GetString("RunRemoveAcctLinksText"));
            }
            finally
            {
                // SetMultiUser, the cursor reset and Close run whether the delete and reindex
                // succeeded or not.
                SetMultiUser(name);
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                this.connection.Close();
            }
        }

        /// <summary>
        /// Lets other code run the rebuild handler without an event; sender and args are not read.
        /// </summary>
        internal void RebuildSyncObjectsClick()
        {
            this.OnRebuildSyncObjectsClick(null, null);
		}
	}
}
