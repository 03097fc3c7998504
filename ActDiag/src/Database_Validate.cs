/*
 * Runs repair jobs against whichever database is selected in databaseGrid, using the control's
 * shared connection. The multi-linked fix sends one T-SQL batch that, for each secondary contact
 * linked more than once, keeps the earliest links, deletes the rest and returns a fixed-width
 * report, which is written to a text file on the desktop. The group recovery runs a stored
 * procedure and shows how many rows it affected. Both jobs open the connection if it is closed,
 * start an event log entry with action 13, log status 1 on success or 2 on failure, and close the
 * connection in finally. FixAll chains four other fixes, and the internal wrappers let callers
 * trigger the handlers without a UI event.
 */
namespace ActDiag
{
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

	public partial class DatabasesControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Doubles every "]" so the name can sit inside [ ] quoting in T-SQL, as in "Sales]DB"
		/// becoming "Sales]]DB"; null passes through as null.
		/// </summary>
		private static string EscapeIdentifier(string name)
		{
			return name == null ? null : name.Replace("]", "]]");
		}

		/// <summary>
		/// Confirms with the user, builds the batch, writes each returned report line to the file,
		/// offers to open it, then logs the outcome and shows a message.
		/// </summary>
		private void OnFixMultiLinkedClick(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			string newLine = System.Environment.NewLine;
			string desktopPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
			string fileTitle = Strings.GetString("MultiLinkedSecondaryFileName");
			// With no selected row (index -1) nothing else runs.
			if (databaseGrid.CurrentRowIndex > -1)
			{
				Database database = this[databaseGrid.CurrentRowIndex];
				string databaseName = database.Name;
				DialogResult confirm = MessageBox.Show(Strings.GetString("ConfirmRunRebuildMultiLinkSecondary"), Strings.GetString("DBFIXMultiLinkedSecondaryText"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				// Answering No returns before the connection is opened, the file is touched or a
				// log entry is started.
				if (confirm == DialogResult.No)
					return;

				if (connection != null && connection.State == ConnectionState.Closed)
					connection.Open();

				// For a database named Sales this gives the desktop folder, then "\Sales - ", then
				// the resource text.
				string filePath = desktopPath + "\\" + databaseName + " - " + fileTitle;
				// The writer below opens in append mode, so an old report is deleted first to keep
				// the new one from being added to its end.
				if (System.IO.File.Exists(filePath))
					System.IO.File.Delete(filePath);
				System.IO.StreamWriter writer = new System.IO.StreamWriter(filePath, true);
				// Later detail writes happen only when this id is above zero.
				int logId = StartEventLog(databaseName, 13, DataFolderPath, null);
				// Slots 0 to 2 form the USE statement around the escaped name; from slot 3 on, odd
				// slots hold newlines and even slots hold SQL, ending with slot 146. A new
				// statement needs a larger array, and string.Concat treats any slot left null as
				// empty.
				string[] lines = new string[147];
				lines[0] = "USE [";
				lines[1] = EscapeIdentifier(databaseName);
				lines[2] = "];";
				lines[3] = newLine;
				lines[4] = "CREATE TABLE #KEEPERS (CONTACTID uniqueidentifier NOT NULL, SECONDARYID uniqueidentifier NOT NULL); ";
				lines[5] = newLine;
				lines[6] = "CREATE TABLE #THROWAWAYS (CONTACTID uniqueidentifier NOT NULL, SECONDARYID uniqueidentifier NOT NULL); ";
				lines[7] = newLine;
				// The IDENTITY column records insertion order, which the final SELECT uses to
				// return header lines before body lines.
				lines[8] = "CREATE TABLE #RESULTS (LINENUMBER SMALLINT NOT NULL IDENTITY, DISPLAYLINE NVARCHAR(2000) DEFAULT '' NOT NULL); ";
				lines[9] = newLine;
				lines[10] = " ";
				lines[11] = newLine;
				// Keepers are links whose SECONDARYID appears more than once and whose CREATEDATE
				// equals the earliest for that ID. If X is linked to A (January), B (March) and C
				// (May), only A is kept; links that tie on the earliest date are all kept.
				lines[12] = "INSERT INTO #KEEPERS (CONTACTID, SECONDARYID) ";
				lines[13] = newLine;
				lines[14] = "SELECT S.CONTACTID, S.SECONDARYID  ";
				lines[15] = newLine;
				lines[16] = "FROM dbo.TBL_SECONDARY S  ";
				lines[17] = newLine;
				lines[18] = "WHERE EXISTS (SELECT Z.SECONDARYID, COUNT(*) FROM dbo.TBL_SECONDARY Z WHERE Z.SECONDARYID = S.SECONDARYID GROUP BY Z.SECONDARYID HAVING COUNT(*)>1) ";
				lines[19] = newLine;
				lines[20] = "AND S.CREATEDATE = (SELECT MIN(K.CREATEDATE) FROM dbo.TBL_SECONDARY K WHERE K.SECONDARYID = S.SECONDARYID GROUP BY K.SECONDARYID); ";
				lines[21] = newLine;
				lines[22] = " ";
				lines[23] = newLine;
				// Throwaways are all remaining links of a duplicated SECONDARYID, that is, every
				// one not matched in #KEEPERS by both IDs.
				lines[24] = "INSERT INTO #THROWAWAYS (CONTACTID, SECONDARYID) ";
				lines[25] = newLine;
				lines[26] = "SELECT S.CONTACTID, S.SECONDARYID  ";
				lines[27] = newLine;
				lines[28] = "FROM dbo.TBL_SECONDARY S  ";
				lines[29] = newLine;
				lines[30] = "WHERE EXISTS (SELECT Z.SECONDARYID, COUNT(*) FROM dbo.TBL_SECONDARY Z WHERE Z.SECONDARYID = S.SECONDARYID GROUP BY Z.SECONDARYID HAVING COUNT(*)>1) ";
				lines[31] = newLine;
				lines[32] = "AND NOT EXISTS (SELECT 1 FROM #KEEPERS K WHERE K.CONTACTID = S.CONTACTID AND K.SECONDARYID = S.SECONDARYID); ";
				lines[33] = newLine;
				lines[34] = " ";
				lines[35] = newLine;
				// The header holds the database name line, the current time, four CTL_DBCONFIG
				// values, a blank line and the column headings.
				lines[36] = "/*** REPORT HEADER ***/ ";
				lines[37] = newLine;
				lines[38] = "INSERT INTO #RESULTS (DISPLAYLINE) ";
				lines[39] = newLine;
				lines[40] = "SELECT\tCONFIGVALUE + N' Multi-Linked Secondary Contacts FIX Report from ACTDiag' ";
				lines[41] = newLine;
				lines[42] = "FROM\tdbo.CTL_DBCONFIG ";
				lines[43] = newLine;
				lines[44] = "WHERE\tSECTION\t= 'DATABASE' AND NAME = 'DATABASE NAME'; ";
				lines[45] = newLine;
				lines[46] = " ";
				lines[47] = newLine;
				lines[48] = "INSERT INTO #RESULTS (DISPLAYLINE) SELECT GETDATE(); ";
				lines[49] = newLine;
				lines[50] = "INSERT INTO #RESULTS (DISPLAYLINE) SELECT DISPLAYNAME + ':  ' + CONFIGVALUE FROM dbo.CTL_DBCONFIG WHERE SECTION = 'DATABASE' AND NAME = 'PRODUCT VERSION'; ";
				lines[51] = newLine;
				lines[52] = "INSERT INTO #RESULTS (DISPLAYLINE) SELECT DISPLAYNAME + ':  ' + CONFIGVALUE FROM dbo.CTL_DBCONFIG WHERE SECTION = 'DATABASE' AND NAME = 'PRODUCT SERVER NAME'; ";
				lines[53] = newLine;
				lines[54] = "INSERT INTO #RESULTS (DISPLAYLINE) SELECT DISPLAYNAME + ':  ' + CONFIGVALUE FROM dbo.CTL_DBCONFIG WHERE SECTION = 'DATABASE' AND NAME = 'SCHEMA VERSION'; ";
				lines[55] = newLine;
				lines[56] = "INSERT INTO #RESULTS (DISPLAYLINE) SELECT DISPLAYNAME + ':  ' + CONFIGVALUE FROM dbo.CTL_DBCONFIG WHERE SECTION = 'DATABASE' AND NAME = 'DATA FILEPATH'; ";
				lines[57] = newLine;
				lines[58] = "INSERT INTO #RESULTS (DISPLAYLINE) SELECT ' '; ";
				lines[59] = newLine;
				lines[60] = "INSERT INTO #RESULTS (DISPLAYLINE) SELECT N'CONTACT\t                                     ID/STATUS                RECORD MANAGER           STATUS    SECONDARY CONTACT                            DATE ASSOCIATED'; ";
				lines[61] = newLine;
				lines[62] = "INSERT INTO #RESULTS (DISPLAYLINE) SELECT N'------------------------------------------   -----------------------  ----------------------   --------  -------------------------------------------  -----------------------'; ";
				lines[63] = newLine;
				lines[64] = " ";
				lines[65] = newLine;
				// Each body line is built from fixed-width columns: LEFT cuts a value to its limit
				// and REPLICATE pads it. A 10-character name gets 35 spaces to reach 45; category
				// is cut at 18 and padded to 25, manager name cut at 12 and padded to 25, and the
				// status word plus its spaces is always 10 wide.
				lines[66] = "INSERT INTO #RESULTS (DISPLAYLINE) ";
				lines[67] = newLine;
				lines[68] = "SELECT \t--CONTACT INFO... ";
				lines[69] = newLine;
				lines[70] = "\tLEFT((ISNULL(C.FULLNAME,N'') + CASE WHEN ISNULL(C.COMPANYNAME,N'') <> N'' THEN (N' [' + ISNULL(C.COMPANYNAME,N'') + N']') ELSE N'' END), 40) + \t";
				lines[71] = newLine;
				lines[72] = "\t\tREPLICATE(N' ', 45-LEN(LEFT((ISNULL(C.FULLNAME,N'') + CASE WHEN ISNULL(C.COMPANYNAME,N'') <> N'' THEN (N' [' + ISNULL(C.COMPANYNAME,N'') + N']') ELSE N'' END), 40))) + ";
				lines[73] = newLine;
				lines[74] = "\tLEFT(ISNULL(C.CATEGORY,N''), 18) + REPLICATE(N' ', 25-LEN(LEFT(ISNULL(C.CATEGORY,N''), 18))) +  ";
				lines[75] = newLine;
				lines[76] = "\tLEFT(RM.NAME, 12)  + REPLICATE(N' ', 25-LEN(LEFT(RM.NAME, 12))) + ";
				lines[77] = newLine;
				lines[78] = "\t--SECONDARY INFO... ";
				lines[79] = newLine;
				lines[80] = "\tN'RETAINED' + REPLICATE(N' ', 2) + ";
				lines[81] = newLine;
				lines[82] = "\tLEFT((ISNULL(SC.FULLNAME,N'') + CASE WHEN ISNULL(SC.COMPANYNAME,N'') <> N'' THEN (N' [' + ISNULL(SC.COMPANYNAME,N'') + N']') ELSE N'' END), 40) + ";
				lines[83] = newLine;
				lines[84] = "\t\tREPLICATE(N' ', 45-LEN(LEFT((ISNULL(SC.FULLNAME,N'') + CASE WHEN ISNULL(SC.COMPANYNAME,N'') <> N'' THEN (N' [' + ISNULL(SC.COMPANYNAME,N'') + N']') ELSE N'' END), 40))) + ";
				lines[85] = newLine;
				lines[86] = "\tCAST(S.CREATEDATE AS nvarchar(40)) ";
				lines[87] = newLine;
				lines[88] = "FROM dbo.TBL_CONTACT C  ";
				lines[89] = newLine;
				// These INNER JOINs leave out of the report any link whose contact, manager or
				// secondary contact row is not found, while the delete below still removes it
				// through #THROWAWAYS.
				lines[90] = "\t\tINNER JOIN dbo.TBL_ACCESSOR RM ON C.MANAGEUSERID = RM.ACCESSORID ";
				lines[91] = newLine;
				lines[92] = "\t\tINNER JOIN dbo.TBL_SECONDARY S ON C.CONTACTID = S.CONTACTID ";
				lines[93] = newLine;
				lines[94] = "\t\tINNER JOIN dbo.TBL_CONTACT SC ON SC.CONTACTID = S.SECONDARYID ";
				lines[95] = newLine;
				lines[96] = "WHERE EXISTS (SELECT 1 FROM #KEEPERS K WHERE K.CONTACTID = S.CONTACTID AND K.SECONDARYID = S.SECONDARYID) ";
				lines[97] = newLine;
				// UNION merges identical lines, and ORDER BY 1 sorts by the whole line, so each
				// contact's retained and removed links sit together by name.
				lines[98] = "  UNION ";
				lines[99] = newLine;
				lines[100] = "SELECT \tLEFT((ISNULL(C.FULLNAME,N'') + CASE WHEN ISNULL(C.COMPANYNAME,N'') <> N'' THEN (N' [' + ISNULL(C.COMPANYNAME,N'') + N']') ELSE N'' END), 40) + \t ";
				lines[101] = newLine;
				lines[102] = "\t\tREPLICATE(N' ', 45-LEN(LEFT((ISNULL(C.FULLNAME,N'') + CASE WHEN ISNULL(C.COMPANYNAME,N'') <> N'' THEN (N' [' + ISNULL(C.COMPANYNAME,N'') + N']') ELSE N'' END), 40))) + ";
				lines[103] = newLine;
				lines[104] = "\tLEFT(ISNULL(C.CATEGORY,N''), 18) + REPLICATE(N' ', 25-LEN(LEFT(ISNULL(C.CATEGORY,N''), 18))) +  ";
				lines[105] = newLine;
				lines[106] = "\tLEFT(RM.NAME, 12)  + REPLICATE(N' ', 25-LEN(LEFT(RM.NAME, 12))) + ";
				lines[107] = newLine;
				lines[108] = "\t--SECONDARY INFO... ";
				lines[109] = newLine;
				lines[110] = "\tN'REMOVED' + REPLICATE(N' ', 3) + ";
				lines[111] = newLine;
				lines[112] = "\tLEFT((ISNULL(SC.FULLNAME,N'') + CASE WHEN ISNULL(SC.COMPANYNAME,N'') <> N'' THEN (N' [' + ISNULL(SC.COMPANYNAME,N'') + N']') ELSE N'' END), 40) + ";
				lines[113] = newLine;
				lines[114] = "\t\tREPLICATE(N' ', 45-LEN(LEFT((ISNULL(SC.FULLNAME,N'') + CASE WHEN ISNULL(SC.COMPANYNAME,N'') <> N'' THEN (N' [' + ISNULL(SC.COMPANYNAME,N'') + N']') ELSE N'' END), 40))) + ";
				lines[115] = newLine;
				lines[116] = "\tCAST(S.CREATEDATE AS nvarchar(40)) ";
				lines[117] = newLine;
				lines[118] = "FROM dbo.TBL_CONTACT C  ";
				lines[119] = newLine;
				lines[120] = "\t\tINNER JOIN dbo.TBL_ACCESSOR RM ON C.MANAGEUSERID = RM.ACCESSORID ";
				lines[121] = newLine;
				lines[122] = "\t\tINNER JOIN dbo.TBL_SECONDARY S ON C.CONTACTID = S.CONTACTID ";
				lines[123] = newLine;
				lines[124] = "\t\tINNER JOIN dbo.TBL_CONTACT SC ON SC.CONTACTID = S.SECONDARYID ";
				lines[125] = newLine;
				lines[126] = "WHERE EXISTS (SELECT 1 FROM #THROWAWAYS K WHERE K.CONTACTID = S.CONTACTID AND K.SECONDARYID = S.SECONDARYID) ";
				lines[127] = newLine;
				lines[128] = "ORDER BY 1; ";
				lines[129] = newLine;
				lines[130] = " ";
				lines[131] = newLine;
				// The delete comes after the report insert so the removed links can still be
				// joined while the report is built.
				lines[132] = "DELETE dbo.TBL_SECONDARY FROM dbo.TBL_SECONDARY INNER JOIN #THROWAWAYS X ON TBL_SECONDARY.CONTACTID = X.CONTACTID AND TBL_SECONDARY.SECONDARYID = X.SECONDARYID; ";
				lines[133] = newLine;
				lines[134] = " ";
				lines[135] = newLine;
				lines[136] = "/*** NOW RETURN THE RESULTSET ***/ ";
				lines[137] = newLine;
				// This is the only SELECT in the batch that returns rows; the INSERTs before it
				// only report row counts.
				lines[138] = "SELECT\tDISPLAYLINE FROM #RESULTS ORDER BY LINENUMBER; ";
				lines[139] = newLine;
				lines[140] = " ";
				lines[141] = newLine;
				lines[142] = "DROP TABLE #KEEPERS; ";
				lines[143] = newLine;
				lines[144] = "DROP TABLE #THROWAWAYS; ";
				lines[145] = newLine;
				lines[146] = "DROP TABLE #RESULTS; ";
				// The whole script goes as one text command using the control's CommandTimeout.
				SqlCommand cmd = connection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = string.Concat(lines);
				cmd.CommandTimeout = CommandTimeout;

				string message = Strings.GetString("DBFIXMultiLinkedSecondaryCompleted");

				try
				{
					SqlDataReader reader = cmd.ExecuteReader();
					while (reader.Read())
					{
						// Column 0 is DISPLAYLINE; each row becomes one line of the report file.
						string line = reader.GetString(0);
						writer.WriteLine(line);
					}
					writer.Close();
					reader.Close();
					string prompt = Strings.GetString("DBFIXMultiLinkedSecondaryCompleted") + " " + databaseName + ".  " + Strings.GetString("AskViewFileNow");

					DialogResult viewFile = MessageBox.Show(prompt, Strings.GetString("DBFIXMultiLinkedSecondaryText"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (viewFile == DialogResult.Yes)
						System.Diagnostics.Process.Start(filePath);

					message = message + ". ";
					// Status 1 marks success in the event log.
					int status = 1;
					if (logId > 0)
						WriteEventLogDetail(databaseName, logId, status, message);
					MessageBox.Show(Strings.GetString("DBFIXMultiLinkedSecondaryCompleted") + " " + databaseName + ". ", Strings.GetString("DBFIXMultiLinkedSecondaryText"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch (Exception ex)
				{
					message = message + ". ";
					// Status 2 marks failure; the full exception text is shown to the user.
					int status = 2;
					if (logId > 0)
						WriteEventLogDetail(databaseName, logId, status, message);
					Console.WriteLine(ex);
					string error = ex.ToString();
					MessageBox.Show(error, Strings.GetString("DBFIXMultiLinkedSecondaryText"));
				}
				finally
				{
					// Runs on both paths, so the file and connection are closed even if the batch
					// throws.
					writer.Close();
					connection.Close();
					Cursor.Current = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Lets callers run the group recovery as if its button were clicked.
		/// </summary>
		internal void RecoverGroups()
		{
			OnRecoverGroupsClick(null, null);
		}
		/// <summary>
		/// Runs the group recovery stored procedure on the selected database and reports how many
		/// rows it affected.
		/// </summary>
		private void OnRecoverGroupsClick(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			if (this.databaseGrid.CurrentRowIndex > -1)
			{
				string databaseName = this[this.databaseGrid.CurrentRowIndex].Name;
				if (connection != null && connection.State == ConnectionState.Closed)
					connection.Open();
				int action = 13;
				int logId = StartEventLog(databaseName, action, DataFolderPath, null);
				// The procedure name is qualified with the escaped database name and is called
				// with @bDEBUG set to 0.
				string sql = string.Intern(StringDecoder.Decode("",1354108234))+ EscapeIdentifier(databaseName) + "].dbo.PRC_DBFIX_RECOVER_GROUP @bDEBUG=0 ;";
				SqlCommand command = connection.CreateCommand();
				command.CommandType = CommandType.Text;
				command.CommandText = sql;
				command.CommandTimeout = CommandTimeout;
				// Starts at 0 so the failure log text reports 0 when ExecuteNonQuery throws before
				// returning.
				int count = 0;

				string message = Strings.GetString("DBFIXRecoverGroupsCompleted");
				string logText = message;
				int failedStatus = 0;
				int doneStatus;

				try
				{
					// The returned value is whatever rows-affected total the procedure reports to
					// ADO.NET.
					count = command.ExecuteNonQuery();

					message = Strings.GetString("DBFIXRecoverGroupsCompleted") + " " + databaseName;
					doneStatus = 1;
					// The log gets only the plain completion text; the dialog adds the database
					// name and the count.
					if (logId > 0)
						WriteEventLogDetail(databaseName, logId, doneStatus, logText);
					message = message + ". " + count.ToString() + Strings.GetString("RecordsWereUpdated");
					MessageBox.Show(message, Strings.GetString("DBFIXRecoverGroupsText"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch (Exception ex)
				{
					// On failure the count, still 0, is appended to the log text.
					logText = logText + ". " + count.ToString() + Strings.GetString("RecordsWereUpdated");
					failedStatus = 2;
					if (logId > 0)
						WriteEventLogDetail(databaseName, logId, failedStatus, logText);
					Console.WriteLine(ex);
					string error = ex.ToString();
					MessageBox.Show(error, Strings.GetString("DBFIXRecoverGroupsText"));
				}
				finally
				{
					connection.Close();
					Cursor.Current = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Lets callers run the chained fixes without a UI event.
		/// </summary>
		internal void FixAll()
		{
			OnFixAllClick(null, null);
		}
		/// <summary>
		/// Runs the four fixes one after another in this order; the multi-linked fix and group
		/// recovery are not part of the chain.
		/// </summary>
		private void OnFixAllClick(object sender, System.EventArgs e)
		{
			OnFixRecurNoEndDateClick(null, null);
			OnFixZeroRecurFreqClick(null, null);
			OnFixNegativeDurationClick(null, null);
			OnCopyActivityEventsClick(null, null);
		}

		/// <summary>
		/// Lets callers run the multi-linked fix without a UI event; it still asks for
		/// confirmation.
		/// </summary>
		internal void RunFixMultiLinked()
		{
			OnFixMultiLinkedClick(null, null);
		}
	}
}
