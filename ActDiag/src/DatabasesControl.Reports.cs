/*
 * Exports three text reports for the database selected in databaseGrid. Each report goes to the
 * desktop as "<database> - <localized file name>", and any existing copy is deleted first. The
 * file is filled from SQL run on the control's shared connection, and the user is then offered to
 * open it. The sync preview and sync history reports copy the first column of each row returned by
 * a stored procedure. The missing-attachments report writes configuration lines, resolves the
 * attachment root folder and lists every attachment row whose file is absent on disk. Each method
 * opens the connection only if it is Closed and closes it in finally.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Drawing.Printing;

namespace ActDiag
{
	public partial class DatabasesControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Does nothing when the grid has no current row (CurrentRowIndex is -1). The schema
		/// version is checked before the report file is created.
		/// </summary>
		private void ExportSyncPreviewReport()
		{
			DataGrid grid = databaseGrid ;
			if (grid.CurrentRowIndex > -1)
			{
				string sql = "";
				string s = "";
				string DBName = "";
				string temp = "";

				Database db = this[grid.CurrentRowIndex];
				DBName = db.Name;
				temp = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				s = String.Empty;
				s = Strings . GetString ( "SyncPreviewReportFile" ) ;
				// For a desktop path of C:\Desktop and a database named Sales, this gives
				// "C:\Desktop\Sales - " followed by the localized file name.
				string filePath = temp + @"\" + DBName + " - " + s;
				string nextline = String.Empty;
				// The writer below opens in append mode, so without this delete a new report would
				// be added after the old one.
				if(File.Exists(filePath))
				{
					File.Delete(filePath); 
				}
				string serverobj = GetSchemaVersion();
				
				// This is a string comparison, not a numeric one, so it only orders correctly
				// while both versions keep the same zero-padded layout. For example,
				// "08.00.0099.0000" sorts before the threshold, so lessthan is negative and the
				// method returns before any file is written.
				int lessthan = serverobj.CompareTo("08.00.0107.0000");
				string msg = "";
				if ( lessthan < 0)
				{
					msg = String.Format ( Strings . GetString ( "MissingServerObject" ) , "8.0.107.0" );
					Console.WriteLine ( msg ) ;
					MessageBox.Show(msg, Strings . GetString ( "DatabaseFieldsReportText" ) , MessageBoxButtons . OK, MessageBoxIcon . Information ) ;
					return;
				}

				StreamWriter textfile = new StreamWriter(filePath, true); 
				// The three-part name runs the procedure inside the selected database without
				// changing the connection's current database.
				sql = "EXEC " + QuoteSqlName(DBName) + ".dbo.PRC_UTIL_SYNCPREVIEWREPORT ;";
				SqlCommand cmd = this.connection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = sql; cmd.CommandTimeout = CommandTimeout;
				try
				{
					if (connection != null)
					{
						if(connection.State == ConnectionState.Closed)
                        {
                            connection.Open();
                        }
					}
					// Each row must carry a non-null string in column 0. A NULL makes GetString
					// throw, which lands in the general catch and leaves a partial file.
					SqlDataReader dr = cmd.ExecuteReader();

					while (dr.Read()) 
					{                    
						nextline = dr.GetString(0);
						textfile.WriteLine(nextline); 
					}

					textfile.Close();
                    // The file is closed before the prompt so its contents are flushed before the
                    // viewer opens it.
                    var response = MessageBox.Show(Strings . GetString ( "CompletedSyncPreviewReport" ) + " " + DBName + ".  " + Strings . GetString ( "AskViewFileNow" ) , Strings . GetString ( "SyncPreviewReportText" ) , MessageBoxButtons . YesNo, MessageBoxIcon . Question ) ;
                    if (response == DialogResult.Yes)
					{
						// Process.Start with a file path opens it in the program associated with
						// that file type.
						System.Diagnostics.Process.Start(filePath);
					}
					else
					{
						// Returning here still runs the finally block, so the connection is closed
						// on this path too.
						return;
					}
				}
				catch (SqlException ex)
				{
					textfile.Close();
					string err = "";
					int errorcode = ex.Number ;
					// Error 2812 is reported as a missing server object with this report's
					// required version. Any other SQL error shows the server's own message.
					switch (errorcode)
					{
						case (2812 ) :  // No stored procedure
							err = String.Format ( Strings . GetString ( "MissingServerObject" ) , "7.3.128.0" );
							break;
						default:
							err = ex.Message.ToString();
							break;
					}  
					Console.WriteLine ( ex ) ;
					MessageBox.Show(err, Strings . GetString ( "SyncPreviewReportText" ) , MessageBoxButtons . OK, MessageBoxIcon . Information ) ;

				}
				catch (Exception ex)
				{
					textfile.Close();
					string err = ex.Message.ToString();
					Console.WriteLine ( ex ) ;
					MessageBox.Show(err, Strings . GetString ( "SyncPreviewReportText" ) , MessageBoxButtons . OK, MessageBoxIcon . Information ) ;

				}
				finally
				{
					connection.Close();
				}
			}
		}

		/// <summary>
		/// Follows the same flow as the sync preview export but has no schema version check. A
		/// missing procedure is reported with version 8.0.86.0.
		/// </summary>
		private void ExportSyncHistoryReport()
		{
			DataGrid grid = databaseGrid ;
			if(grid.CurrentRowIndex > -1)
			{
				Database db = this[grid.CurrentRowIndex];
				string DBName = db.Name;

				string sql = "";

				string temp = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				string res = String.Empty;
				res = Strings . GetString ( "SyncDBHistoryReportFile" ) ;
				string filePath = temp + @"\" + DBName + " - " + res;
				string nextline = String.Empty;
				if(File.Exists(filePath))
				{
					File.Delete(filePath); 
				}

				//create the file  
				StreamWriter textfile = new StreamWriter(filePath, true); 
				
					
				// USE switches the connection's database for the EXEC that follows in the same
				// batch.
				sql = "use " + QuoteSqlName(DBName) + "; EXEC dbo.PRC_UTIL_DBSYNC_HISTORYREPORT; ";
				SqlCommand cmd = this.connection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = sql;
				cmd.CommandTimeout = CommandTimeout;
				try
				{
					if (connection != null)
					{
						if(connection.State == ConnectionState.Closed)
						{
						connection.Open();
						}
					}
					//get data from server  
					SqlDataReader dr = cmd.ExecuteReader();


					// read through the records from SQL 
					// to write to the file (to open in Notepad) 
					while (dr.Read())
					{
						nextline = dr.GetString(0);
						textfile.WriteLine(nextline); //write each line of SQL output to the file
					}
					textfile.Close();

					var response = MessageBox.Show(Strings . GetString ( "CompletedSyncDBHistoryReport" ) + " " + DBName + ".  " + Strings . GetString ( "AskViewFileNow" ) , Strings . GetString ( "SyncDBHistoryReportText" ) , MessageBoxButtons . YesNo, MessageBoxIcon . Question ) ;
					if (response == DialogResult.Yes)
					{
						System.Diagnostics.Process.Start(filePath);
					}
					else
					{
						return;
					}

				}
				catch (SqlException ex)
				{
					textfile.Close();
					string err = "";
					int errorcode = ex.Number ;
					switch (errorcode)
					{
						case (2812 ) :  // No stored procedure
							err = String.Format ( Strings . GetString ( "MissingServerObject" ) , "8.0.86.0" );
							break;
						default:
							err = ex.Message.ToString();
							break;
					}
					Console.WriteLine ( ex ) ;
					MessageBox.Show(err, Strings . GetString ( "SyncDBHistoryReportText" ) , MessageBoxButtons . OK, MessageBoxIcon . Information ) ;

				}

				catch (Exception ex)
				{
					textfile.Close();
					string err = ex.Message.ToString();
					Console.WriteLine ( ex ) ;
					MessageBox.Show(err, Strings . GetString ( "SyncDBHistoryReportText" ) , MessageBoxButtons . OK, MessageBoxIcon . Information ) ;

				}  
				finally
				{
					connection.Close();
				}
 
          

			}
		}

		/// <summary>
		/// Unlike the other two reports, this one builds its content mostly on the client. It
		/// writes configuration lines from the database, then checks each attachment's file on disk
		/// and ends with a count of missing files.
		/// </summary>
		private void ExportMissingAttachmentsReport()
		{
			DataGrid grid = databaseGrid ;
			if(grid.CurrentRowIndex > -1)
			{
				string sql = "";
				string temp = "";

				int cnt = grid.CurrentRowIndex;

				Database db = this[cnt];
				string DBName = db.Name;

				temp = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				string res = String.Empty;
				res = Strings . GetString ( "MissingAttachmentsReportFile" ) ;
				string filePath = temp + @"\" + DBName + " - " + res;
				if(File.Exists(filePath))
				{
					File.Delete(filePath); 
				}

				StreamWriter textfile = new StreamWriter(filePath, true); 
				// The header and timestamp are written before any query runs, so a failed query
				// still leaves them in the file.
				textfile.WriteLine(Strings . GetString ( "MissingAttachmentsReportHeader" ) ); 
				textfile.WriteLine(DateTime.Now.ToString()); 
				textfile.WriteLine();

				try
				{
					string rootdir = "";
					int cnt2 = 0;
					string filename = String.Empty; 
					string desc = String.Empty; 
					string info = String.Empty; 
					string entry = String.Empty;
					string quotedName = QuoteSqlName(DBName);



					if (connection != null)
					{
						if(connection.State == ConnectionState.Closed)
						{
						connection.Open();
						}
					}

					// Returns the database name, data store root and sync-enabled lines. The last
					// success date is added only when FNC_SYNC_ISSUBSCRIBERDB() returns 1. UNION
					// ALL then adds one multi-line row, split by CR LF, holding the local sync
					// database's attachment flags for subscribers. ISNULL keeps column 0 non-null
					// for GetString.
					sql = "SELECT\tDISPLAYNAME + N':  ' + ISNULL(CONFIGVALUE,N'') FROM\t" + quotedName + ".dbo.CTL_DBCONFIG WHERE\t(SECTION = 'DATABASE' AND NAME = 'DATABASE NAME') OR\t(SECTION = 'DATASTORE' AND NAME = 'ROOT') OR\t(SECTION = 'SYNC' AND NAME = 'ENABLED') OR (SECTION = 'SYNC' AND NAME = 'LAST SUCCESS DATE' AND " + quotedName + ".dbo.FNC_SYNC_ISSUBSCRIBERDB() = 1)   UNION ALL SELECT\t'Attachments Included:  ' + CASE WHEN ISINCLUDEATTACH = 1 THEN 'Yes' ELSE 'No' END + CHAR(13) + CHAR(10) + \t\t'Attachments Sync:  ' + CASE WHEN ISATTACHSYNC = 1 THEN 'Yes' ELSE 'No' END + CHAR(13) + CHAR(10) +  \t\t'Supplemental Files Sync:  ' + CASE WHEN ISSUPPFILESYNC = 1 THEN 'Yes' ELSE 'No' END FROM\t " + quotedName + ".dbo.TBL_SYNCDB WHERE\tSYNCDBGUID =  " + quotedName + ".dbo.FNC_GET_LOCALSYNCDBGUID() AND\t " + quotedName + ".dbo.FNC_SYNC_ISSUBSCRIBERDB() = 1;";

					SqlCommand cmd = this.connection.CreateCommand();
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = sql;
					cmd.CommandTimeout = CommandTimeout;
					SqlDataReader dr = cmd.ExecuteReader();
					string hold = String.Empty;
					while (dr.Read()) 
					{ 
						hold = dr.GetString(0); 
						textfile.WriteLine(hold);
					} 
					// The reader must be closed before the same connection runs another command.
					dr.Close();
					textfile.WriteLine();
					// Builds the root as the DATASTORE ROOT config value, a backslash and the PATH
					// of folder 1. If either value is NULL, the result is DBNull and ToString
					// yields an empty root.
					sql = "USE " + quotedName + ";SELECT dbo.FNC_GET_DBCONFIG('DATASTORE', 'ROOT') + N'\\' + (SELECT PATH FROM dbo.TBL_FOLDER WHERE FOLDERID = 1) AS 'CONFIGVALUE';";
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = sql;
					cmd.CommandTimeout = CommandTimeout;
					rootdir = cmd.ExecuteScalar().ToString();
					cnt2 = 0;
					string actual = string.Empty; 
					// Columns are the stored file path, the attachment type (the first matching
					// EXISTS wins), the sync row date (only when sync is enabled) and the origin
					// database. All attachments are listed when sync is off or the local sync
					// database includes attachments. Otherwise only those synced on or after the
					// local sync database was created are listed.
					sql = "USE " + quotedName + "; SELECT\tA.FILENAME, " +			// file path
						"\tCASE WHEN EXISTS (SELECT 1 FROM dbo.TBL_HISTORY H WHERE H.HISTORYID = A.HISTORYID AND H.HISTORYTYPEID >= 0) THEN 'History' " +
						"    WHEN EXISTS (SELECT 1 FROM dbo.TBL_HISTORY H WHERE H.HISTORYID = A.HISTORYID AND H.HISTORYTYPEID < 0) THEN 'Document' " +
						"\tWHEN EXISTS (SELECT 1 FROM dbo.TBL_NOTE N WHERE N.NOTEID = A.NOTEID) THEN 'Note' " +
						"\tWHEN EXISTS (SELECT 1 FROM dbo.TBL_ACTIVITY ACTIV WHERE ACTIV.ACTIVITYID = A.ACTIVITYID) THEN 'Activity' " +
						"\tELSE N'*Unknown' END,   " +  // Type of Attachment
						"\tCASE WHEN dbo.FNC_GET_DBCONFIG('SYNC','ENABLED') = 'True' THEN ISNULL(CAST(SRF.ACTIONDATE AS NVARCHAR(30)),N'') ELSE N'' END, " +  // Date of sync row
						"\tCASE WHEN SDB.DATABASENAME IS NOT NULL THEN ISNULL(SDB.DATABASENAME,N'') ELSE N'' END " +  // Origin database
						"FROM\tdbo.TBL_ATTACHMENT A LEFT OUTER JOIN (dbo.CTL_SYNCROW_FILE SRF INNER JOIN dbo.VWX_SYNCDB SDB ON SRF.ORIGIN_SYNCDBID = SDB.SYNCDBID) ON A.FILENAME = SRF.FILENAME " +
						"WHERE\t( " +
						"\t(dbo.FNC_GET_DBCONFIG('SYNC','ENABLED') = 'False') OR" +
						"\t((SELECT ISINCLUDEATTACH FROM dbo.TBL_SYNCDB WHERE SYNCDBGUID = dbo.FNC_GET_LOCALSYNCDBGUID()) = 1) OR" +
						"\t((SELECT ISINCLUDEATTACH FROM dbo.TBL_SYNCDB WHERE SYNCDBGUID = dbo.FNC_GET_LOCALSYNCDBGUID()) = 0 AND SRF.ACTIONDATE >= (SELECT CREATEDATE FROM dbo.TBL_SYNCDB WHERE SYNCDBGUID = dbo.FNC_GET_LOCALSYNCDBGUID())) " +
						"\t) ORDER BY A.FILENAME; ";
					// CommandTimeout is still set from the previous query on this reused command.
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = sql;
					dr = cmd.ExecuteReader();
					while (dr.Read()) 
					{ 
						actual = dr.GetString(0); 
						// Despite its name, filename receives the attachment type column, and desc
						// receives the sync date.
						filename = dr.GetString(1);
						desc = dr.GetString(2);
						info = dr.GetString(3);
						// With rootdir "D:\Store" and actual "a\b.doc", this tests
						// "D:\Store\a\b.doc". Only files that are absent are written and counted.
						if (File.Exists(rootdir + "\\" + actual) == false) 
						{ 
							// With an empty date and an origin of "Main", the entry reads "b.doc
							// (History -  - Main)". When both are empty, it reads "b.doc
							// (History)".
							if (desc != "" || info != "")
							{
								entry = actual + "  (" + filename + " - " + desc + " - " + info + ")";
							}
							else
							{
								entry = actual + "  (" + filename + ")";
							}
							textfile.WriteLine(entry); 
							cnt2++; 
						}
					}
					dr.Close();
					textfile.WriteLine();
					// cnt2 counts only the attachments found missing, not every row read.
					textfile.WriteLine(Strings . GetString ( "MissingAttachmentsFilecount" ) + "  " + cnt2.ToString());
					textfile.Close();

					string mMessage = Strings . GetString ( "CompletedMissingAttachmentsReport" ) ;
					var response = MessageBox.Show(mMessage + " " + DBName + ".  " + Strings . GetString ( "AskViewFileNow" ) , Strings . GetString ( "MissingAttachmentsReportText" ) , MessageBoxButtons . YesNo, MessageBoxIcon . Question ) ;
					if (response == DialogResult.Yes)
					{
						System.Diagnostics.Process.Start(filePath);
					}
				}
				catch (SqlException ex)
				{
					textfile.Close();
					string err = "";
					int errorcode = ex.Number ;
					switch (errorcode)
					{
						case (2812 ) :  // No stored procedure
							// A missing object here is reported against version 7.2.0.0.
							err = String.Format ( Strings . GetString ( "MissingServerObject" ) , "7.2.0.0" );
							break;
						default:
							err = ex.Message.ToString();
							break;
					}  
					Console.WriteLine ( ex ) ;
					MessageBox.Show(err, Strings . GetString ( "MissingAttachmentsReportText" ) , MessageBoxButtons . OK, MessageBoxIcon . Information ) ;
				}
				catch (Exception ex)
				{
					textfile.Close();
					string errmsg = ex.Message.ToString();
					Console.WriteLine ( ex ) ;
					MessageBox.Show(errmsg, Strings . GetString ( "MissingAttachmentsReportText" ) , MessageBoxButtons . OK, MessageBoxIcon . Information ) ;
				} 

				finally
				{
					// Closing the connection here also covers a failure that occurs before or
					// during the first query.
					connection.Close();
				}
				
			}
		}

		/// <summary>
		/// Wraps the name in brackets and doubles each ']' so the name stays one identifier inside
		/// the SQL text, for example "a]b" becomes "[a]]b]". A null name is returned unchanged.
		/// </summary>
		private static string QuoteSqlName(string name)
		{
			if (name == null)
			{
				return name;
			}
			return "[" + name.Replace("]", "]]") + "]";
		}
	}
} 
