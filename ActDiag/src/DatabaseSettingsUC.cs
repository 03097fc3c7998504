/*
 * Lets a user view and change settings of one SQL Server database, chosen from a combo box, over a
 * SqlConnection handed in by the caller. When the control's handle is created, the database combo
 * box is filled from the supplied Database array, with system databases removed. Picking a
 * database loads rows from its dbo.CTL_DBCONFIG table into a second combo box, and picking a row
 * fills the value box, the description box and a validation tooltip. The value is written back
 * with a parameterized UPDATE. The IsAutoShrink and IsAutoClose properties are read with
 * DATABASEPROPERTYEX into two check boxes and applied with ALTER DATABASE, with each change
 * recorded through AuditLog. Most query methods open the shared connection when it is closed, and
 * none of them close it themselves.
 */
#region Imported Types
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;
#endregion

namespace ActDiag
{
	public partial class DatabaseSettingsUC: System.Windows.Forms.UserControl
	{
		#region Private Variables

		/// <summary>
		/// Lists the databases by Name; its SelectedValue is the database name that every query
		/// below targets.
		/// </summary>
		private System.Windows.Forms.ComboBox cbDatabase;
		private System.Windows.Forms.Label lblDatabase;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPgdbconfig;
		private System.Windows.Forms.TabPage tabPgOlEdbViews;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// Connection given to the constructor and shared by every command here; methods open it on
		/// demand when they find it closed.
		/// </summary>
		private System.Data.SqlClient.SqlConnection acmConnection;
		private System.Windows.Forms.TextBox txtConfigValue;
		private System.Windows.Forms.Label lblDBSettingsName;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.ComboBox cbDBSettings;
		private System.Windows.Forms.Button btnUpdateSetting;
		private System.Windows.Forms.Button btnReset;
		/// <summary>
		/// Candidate databases passed to the constructor; populateCBDatabase filters a copy of this
		/// array before binding it.
		/// </summary>
		private Database[] databases;
		private System.Windows.Forms.TextBox txtDB_Description;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblPropAutoShrink;
		private System.Windows.Forms.ToolTip ttOptions;
		private System.Windows.Forms.Label lblOLEDBViewInfo;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox chkAutoShrink;
		private System.Windows.Forms.CheckBox chkAutoClose;
		private System.Windows.Forms.Button btnApplyProperties;
		private System.Windows.Forms.Button btnResetProperties;
		/// <summary>
		/// Last cbDatabase index handled by cbDatabase_SelectedIndexChanged; starting at -1 makes
		/// the first real selection (index 0 or above) count as a change.
		/// </summary>
		private int ComboLastSelectedItemIndex = -1;
		/// <summary>
		/// Passed to AuditLog.BeginEntry with each property change; the new modifier hides the
		/// inherited Control.ProductName property.
		/// </summary>
		internal static new string ProductName = "Act8Diag";

		#endregion

		#region UserControl Events
		/// <summary>
		/// The fields are assigned before InitializeComponent runs; the database combo box is only
		/// filled later, in OnHandleCreated.
		/// </summary>
		public DatabaseSettingsUC(System.Data.SqlClient.SqlConnection saConnection, Database[] aDbCollection)
		{
			acmConnection = saConnection;
			databases = aDbCollection;
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null) )
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Disables both the setting buttons and the property buttons, so Update or Apply needs a
		/// fresh trigger (focus on the value box or a check box change) before it can run again.
		/// </summary>
		private void DatabaseSettingsUC_OnLostFocus(object sender, System.EventArgs e)
		{
			this.btnUpdateSetting.Enabled = false;
			this.btnReset.Enabled = false;
			btnApply_Cancel_Properties_Buttons_Enable(false);
		}

		/// <summary>
		/// Does work only when the tab at index 1 is selected: it shows an information message,
		/// then reloads both check boxes for the selected database. cbDatabase_SelectedIndexChanged
		/// also calls it with null arguments, so switching databases while that tab is open
		/// refreshes the check boxes.
		/// </summary>
		private void DatabaseSettingsUC_GetFocus(object sender, System.EventArgs e)
		{
			int iSelectedTab = tabControl.SelectedIndex;

			if (iSelectedTab == 1)
			{
				MessageBox.Show(Strings.GetString("ConfirmSQLDBSettings"), Strings.GetString("SQLDatabaseSettingsText"), MessageBoxButtons.OK, MessageBoxIcon.Information);

				// Loading the check boxes raises CheckedChanged, which enables the Apply and Reset
				// property buttons even though nothing has been edited yet, so they are turned off
				// again afterwards.
				DB_Checks_PropertySettings(true);
				DB_Checks(true);
				btnApply_Cancel_Properties_Buttons_Enable(false);
			}
		}

		#endregion

		#region Methods For Checking Database Properties Settings
		/// <summary>
		/// Method to Check Auto Shrink Property
		/// </summary>
		/// <param name="isUpdate">Whether Get Settings OR Update Settings(Change The Settings In Database)</param>
		private int DB_Checks_PropertySettings(bool isUpdate)
		{
			// Stays 0 when the query fails, so callers read a failure the same as off.
			int iReturn =0;
			SqlCommand cmdCheckAutoShrinkSetting = acmConnection.CreateCommand();
			cmdCheckAutoShrinkSetting.CommandType = CommandType.Text;

			// With no database selected, SelectedValue is null and this call throws before the try
			// block is reached.
			string DBName = cbDatabase.SelectedValue.ToString();
			cmdCheckAutoShrinkSetting.CommandText = "SELECT DATABASEPROPERTYEX(@DBName, 'IsAutoShrink'); ";
			cmdCheckAutoShrinkSetting.Parameters.AddWithValue("@DBName", DBName);
			
			if (this.acmConnection != null && this.acmConnection.State == ConnectionState.Closed)
				acmConnection.Open();
		
			try 
			{
				// DATABASEPROPERTYEX returns sql_variant holding an int 1 or 0, so the cast works.
				// A NULL result, such as for an unknown database, arrives as DBNull; the cast then
				// throws, the general catch logs it, and iReturn stays 0.
				iReturn = (int)cmdCheckAutoShrinkSetting.ExecuteScalar();
				// With isUpdate false the method only reports the value and leaves the check box
				// alone; AutoShrink uses that mode to compare against the box.
				if(isUpdate == true)
				{
					if(iReturn == 1)
						chkAutoShrink.Checked = true;
					else
						chkAutoShrink.Checked = false;
				}				
			}	
			catch (SqlException e)
			{
				foreach (SqlError err in e.Errors) 
				{
					Console.WriteLine(err);
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex);
			}
			return iReturn;
		}

		/// <summary>
		/// Method to Check Is Auto Close Property
		/// </summary>
		/// <param name="isUpdate">Whether Get Settings OR Update Settings(Change The Settings In Database)</param>
		private int DB_Checks(bool isUpdate)
		{
			int iReturn =0;
			SqlCommand cmdIsAutoClose = acmConnection.CreateCommand();

			if (this.acmConnection != null && this.acmConnection.State == ConnectionState.Closed)
				acmConnection.Open();

			string DBName = cbDatabase.SelectedValue.ToString();
			
			cmdIsAutoClose.CommandType = CommandType.Text;

			cmdIsAutoClose.CommandText = "SELECT DATABASEPROPERTYEX(@DBName, 'IsAutoClose'); ";
			cmdIsAutoClose.Parameters.AddWithValue("@DBName", DBName);
		
			try 
			{
				// Same int and DBNull handling as in DB_Checks_PropertySettings, here for
				// IsAutoClose.
				iReturn = (int)cmdIsAutoClose.ExecuteScalar();
				if(isUpdate == true)
				{
					if(iReturn == 1)
						chkAutoClose.Checked = true;
					else
						chkAutoClose.Checked = false;
				}				
			}	
			catch (SqlException e)
			{
				foreach (SqlError err in e.Errors) 
				{
					Console.WriteLine(err);
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex);
			}
			return iReturn;
		}
		#endregion

		#region Buttons Events 
		#region Apply + Update Button(s) Events
		#region Auto Shrink Property 
		/// <summary>
		/// Applies the AutoShrink check box to the selected database. It builds the ALTER DATABASE
		/// statement from the box, reads the server's current state, and runs the statement only
		/// when the two differ, auditing a successful change. On failure the box is set back to the
		/// server's state and the error is shown.
		/// </summary>
		private void AutoShrink()
		{
			SqlCommand cmdAutoShrinkUpdate = acmConnection.CreateCommand();

			string strAutoShrinkState = string.Empty, strAutoShrinkNewState = string.Empty, DBName = string.Empty;
			bool isAutoShrinkSet = false;

			DBName = cbDatabase.SelectedValue.ToString();
			cmdAutoShrinkUpdate.CommandType = CommandType.Text;

			string cmdTextA = string.Empty;

			AuditLog auditLog = new AuditLog(acmConnection);
			// The audit entry is begun even if no change ends up being made; only a positive id
			// leads to WriteEntry below.
			int iAuditEntryId = auditLog.BeginEntry(DBName, 121, ProductName, null);

			if(chkAutoShrink.Checked)
			{
				// ALTER DATABASE takes the database name as an identifier, not a parameter, so it
				// is bracketed by QuoteIdentifier and placed in the text.
				cmdTextA = "ALTER DATABASE " + QuoteIdentifier(DBName) + " SET AUTO_SHRINK ON;";
			}
			else 
			{
				cmdTextA = "ALTER DATABASE " + QuoteIdentifier(DBName) + " SET AUTO_SHRINK OFF;";
			}
			
			cmdAutoShrinkUpdate.CommandText = cmdTextA;

			if (this.acmConnection != null && this.acmConnection.State == ConnectionState.Closed)
				acmConnection.Open();

			// Read with isUpdate false so the check box the user set is not overwritten before the
			// comparison.
			int iAutoShrinkSetting = DB_Checks_PropertySettings(false);	//It Will Return Int, 1=On 0=Off

			// Old and new state strings for the audit record. For example, the server returns 1,
			// so the old state is ON and the new one OFF; the new string is used only when the box
			// differs, which for a two-state option means the opposite of the old one.
			if (iAutoShrinkSetting == 1)
			{
				isAutoShrinkSet = true;
				strAutoShrinkState = "ON";
				strAutoShrinkNewState = "OFF";
			}
			else 
			{
				strAutoShrinkState = "OFF";
				strAutoShrinkNewState = "ON";
			}

			// Runs ALTER only when box and server differ. For example, server 0 (isAutoShrinkSet
			// false) with the box checked executes SET AUTO_SHRINK ON; equal values skip both the
			// statement and the audit detail.
			if(isAutoShrinkSet != chkAutoShrink.Checked)
			{
				try 
				{
					cmdAutoShrinkUpdate.ExecuteNonQuery();
					string strAuditMessage =
						string.Concat(new string[5] {DBName, " ", Strings.GetString("CompletedSetAutoShrink"), " ", strAutoShrinkNewState});
					
					if (iAuditEntryId > 0)		
						auditLog.WriteEntry(DBName, iAuditEntryId, 1, strAuditMessage, strAutoShrinkState, strAutoShrinkNewState); 
				}	
				catch (SqlException e)
				{
					foreach (SqlError err in e.Errors) 
					{
						Console.WriteLine(err);
					}
					// Puts the check box back to the server's state so the screen matches the
					// database after a failed ALTER.
					chkAutoShrink.Checked = isAutoShrinkSet;
					MessageBox.Show(e.Message, "ACT! -  "+DBName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				catch(Exception ex)
				{
					Console.WriteLine(ex);
					chkAutoShrink.Checked = isAutoShrinkSet;
					MessageBox.Show(ex.Message, "ACT! -  "+DBName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

			}
			auditLog.Dispose();
		}
		#endregion
			
		#region Is Auto Close Property

		/// <summary>
		/// Same flow as AutoShrink for the AUTO_CLOSE option, using DB_Checks for the current
		/// state.
		/// </summary>
		private void AutoClose()
		{
			SqlCommand cmdAutoClose = acmConnection.CreateCommand();
			
			string strAutoCloseState = string.Empty, strDBname = string.Empty;

			strDBname = cbDatabase.SelectedValue.ToString();
			cmdAutoClose.CommandType = CommandType.Text;
			string cmdText = string.Empty;

			AuditLog auditLog = new AuditLog(acmConnection);
			int iAuditEntryId = auditLog.BeginEntry(strDBname, 121, ProductName, null);
			
			if(chkAutoClose.Checked)
			{
				cmdText = "ALTER DATABASE " + QuoteIdentifier(strDBname) + " SET AUTO_CLOSE ON;";
			}
			else 
			{
				cmdText = "ALTER DATABASE " + QuoteIdentifier(strDBname) + " SET AUTO_CLOSE OFF;";
			}
			
			cmdAutoClose.CommandText = cmdText;
							
			if (this.acmConnection != null && this.acmConnection.State == ConnectionState.Closed)
				acmConnection.Open();
			
			// The value returned here is the auto-close state. 1 means on and anything else is
			// treated as off.
			int iAutoCloseSetting = DB_Checks(false);	//It Will Return Int, 1=On 0=Off
			bool isAutoCloseSet = false;
			
			if (iAutoCloseSetting == 1)
			{
				isAutoCloseSet = true;
			}
					
			string AutoCloseBNewState = string.Empty;

			if (iAutoCloseSetting == 1)
			{
				strAutoCloseState = "ON";
				AutoCloseBNewState = "OFF";
			}
			else
			{
				strAutoCloseState = "OFF";
				AutoCloseBNewState = "ON";
			}

			// For example, server 1 with the box cleared executes SET AUTO_CLOSE OFF and records
			// ON as the old state and OFF as the new one.
			if(isAutoCloseSet != chkAutoClose.Checked)
			{
				try 
				{
					cmdAutoClose.ExecuteNonQuery();
					string strAuditMessage =
						string.Concat(new string[5] {strDBname, " ", Strings.GetString("CompletedSetAutoClose"), " ", AutoCloseBNewState});
					
					if (iAuditEntryId > 0)		
						auditLog.WriteEntry(strDBname, iAuditEntryId, 1, strAuditMessage, strAutoCloseState, AutoCloseBNewState);
				}	
				catch (SqlException e)
				{
					foreach (SqlError err in e.Errors) 
					{
						Console.WriteLine(err);
					}
					chkAutoClose.Checked = isAutoCloseSet;
					MessageBox.Show(e.Message, "ACT! -  "+strDBname, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				catch(Exception ex)
				{
					Console.WriteLine(ex);
					chkAutoClose.Checked = isAutoCloseSet;
					MessageBox.Show(ex.Message, "ACT! -  "+strDBname, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			auditLog.Dispose();
		}	

		#endregion

		/// <summary>
		/// Enables Apply and Reset whenever a check box it handles changes, whether the user
		/// clicked it or code set Checked.
		/// </summary>
		private void chkProperties_CheckedChanged(object sender, System.EventArgs e)
		{
			btnApply_Cancel_Properties_Buttons_Enable(true);
		}

		private void btnApply_Cancel_Properties_Buttons_Enable(bool isTrue)
		{
			this.btnApplyProperties.Enabled = isTrue;
			this.btnResetProperties.Enabled = isTrue;
		}


		/// <summary>
		/// AutoClose runs before AutoShrink; each reads its own state and catches its own errors,
		/// so a failure in one does not stop the other. Disabling the buttons last also cancels the
		/// enabling raised when a failed change restores a check box.
		/// </summary>
		private void btnApplyProperties_Click(object sender, System.EventArgs e)
		{
			AutoClose();
			AutoShrink();
			btnApply_Cancel_Properties_Buttons_Enable(false);
		}

		/// <summary>
		/// Discards unapplied check box edits by reloading both values from the server; the reload
		/// raises CheckedChanged, so the buttons are disabled last.
		/// </summary>
		private void btnResetProperties_Click(object sender, System.EventArgs e)
		{
			DB_Checks_PropertySettings(true);	//Get Values(0 | 1 For On OR Off) From Database To Update
			DB_Checks(true);
			btnApply_Cancel_Properties_Buttons_Enable(false);
		}
		#endregion

		#region Populate Fields
		
		/// <summary>
		/// Combobox to Populate With SQL Databases.
		/// </summary>
		private void populateCBDatabase()
		{
			// Walks the copy backwards so RemoveAt does not shift items still to be visited. Each
			// item's ToString() is compared with fixed names, which drops one application database
			// and the system databases msdb, tempdb, master and model.
			ArrayList arrayList = new ArrayList(this.databases);
			int iCount =  arrayList.Count-1;
			for(int i = iCount; i>= 0; i--)
			{
				if(arrayList[i].ToString() == "ActEmailMessageStore")
				{
					arrayList.RemoveAt(i);
					continue;
				}
					
				if(arrayList[i].ToString() == null )
				{
					arrayList.RemoveAt(i);
					continue;
				}

				if("msdb".Equals(arrayList[i].ToString()))
				{
					arrayList.RemoveAt(i);
					continue;
				}

				if("tempdb".Equals(arrayList[i].ToString()))
				{
					arrayList.RemoveAt(i);
					continue;
				}
				if("master".Equals(arrayList[i].ToString()))
				{
					arrayList.RemoveAt(i);
					continue;
				}
				if("model".Equals(arrayList[i].ToString()))
				{
					arrayList.RemoveAt(i);
					continue;
				}
			}
			
			// DisplayMember and ValueMember Name make the database name both the text shown and
			// SelectedValue.
			this.cbDatabase.DataSource = (Database[])arrayList.ToArray(typeof(Database));
			this.cbDatabase.DisplayMember = "Name";
			this.cbDatabase.ValueMember = "Name";
		}

		/// <summary>
		/// The base call runs first, then the list is bound; if the handle is recreated, the list
		/// is rebuilt from the databases field.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e) 
		{ 
			base.OnHandleCreated(e);
			this.populateCBDatabase();
				
		}
		
		/// <summary>
		/// Combobox to Populate with all settings from dbconfig table.
		/// </summary>
		private void populateCBConfigSettings() 
		{
			SqlCommand cmdPopulateSetting = acmConnection.CreateCommand();
			cmdPopulateSetting.CommandType = CommandType.Text;
			// USE switches the shared connection's current database to the selected one, and that
			// stays in effect for later commands on the connection. The query picks five fixed
			// SECTION and NAME rows and sorts by the second column, DISPLAYNAME.
			cmdPopulateSetting.CommandText = "USE " + QuoteIdentifier(Convert.ToString(cbDatabase.SelectedValue)) + "; SELECT DBCONFIGID, DISPLAYNAME, DESCRIPTION FROM dbo.CTL_DBCONFIG WHERE (SECTION = 'DATABASE' AND NAME = 'COPYDATA METHOD') OR (SECTION = 'CONTACT' AND NAME = 'MEMBERSHIP RECORDLIMIT') OR (SECTION = 'MAINTENANCE' AND NAME = 'REINDEX THRESHOLD') OR (SECTION = 'MAINTENANCE' AND NAME = 'STATISTICS SAMPLE PCT') OR (SECTION = 'DATABASE' AND NAME = 'ENABLE OLE/DB REPORTING') ORDER BY 2;";
			
			// Fill opens a closed connection for the call and closes it again, so this method does
			// not open it first.
			SqlDataAdapter da = new SqlDataAdapter(cmdPopulateSetting);
			try 
			{
				DataSet ds = new DataSet();
				int iCount =  da.Fill(ds, "ConfigSettings");

				DataTable objTable = ds.Tables["ConfigSettings"];
				ArrayList oArray = new ArrayList();
				
				foreach(DataRow row in objTable.Rows )
					oArray.Add(row) ;

				// Binding the table after the member names are set makes SelectedValue the row's
				// DBCONFIGID, which the detail queries pass as @ConfigId.
				this.cbDBSettings.DataSource = null;
				this.cbDBSettings.DisplayMember="DISPLAYNAME";
				this.cbDBSettings.ValueMember = "DBCONFIGID";

				this.cbDBSettings.DataSource = objTable;
			}	
			catch (SqlException e)
			{
				foreach (SqlError err in e.Errors) 
				{
					Console.WriteLine(err);
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex);
			}
		}
		
		/// <summary>
		/// Textbox to populate with the configvalue field from dbconfig and database table.
		/// </summary>
		/// <param name="selectedValue">Database Name selected from Combobox.</param>
		private void populatetxtConfigValue(string selectedValue) 
		{
			SqlCommand cmdPopulateConfigVal = acmConnection.CreateCommand();
			string db = cbDatabase.SelectedValue.ToString();
			cmdPopulateConfigVal.CommandType = CommandType.Text;
			// A three-part name with the bracketed database is used instead of USE, so the query
			// does not depend on the connection's current database; the id goes in as a parameter.
			cmdPopulateConfigVal.CommandText = "SELECT CONFIGVALUE FROM " + QuoteIdentifier(db) + ".dbo.CTL_DBCONFIG WHERE DBCONFIGID = @ConfigId;";
			cmdPopulateConfigVal.Parameters.AddWithValue("@ConfigId", selectedValue);

			if (this.acmConnection != null && this.acmConnection.State == ConnectionState.Closed)
				acmConnection.Open();

			try 
			{
				// A NULL column gives DBNull, whose ToString is an empty string. No matching row
				// gives null, ToString throws, the general catch logs it, and the box keeps the
				// value cleared by clearTextBoxValues.
				this.txtConfigValue.Text=cmdPopulateConfigVal.ExecuteScalar().ToString();
			}	
			catch (SqlException e)
			{
				foreach (SqlError err in e.Errors) 
				{
					Console.WriteLine(err);
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex);
			}
		}

		/// <summary>
		/// Labels to populate with description and validation for db_config settings.
		/// </summary>
		/// <param name="selectedValue">Validation string from database.</param>
		private void populatetxtDescription(string selectedValue) 
		{
			SqlCommand cmdPopulateDescr = acmConnection.CreateCommand();
			string db = cbDatabase.SelectedValue.ToString();
			cmdPopulateDescr.CommandType = CommandType.Text;
			cmdPopulateDescr.CommandText = "SELECT DESCRIPTION FROM "  + QuoteIdentifier(db) + ".dbo.CTL_DBCONFIG WHERE DBCONFIGID = @ConfigId;"  ;
			cmdPopulateDescr.Parameters.AddWithValue("@ConfigId", selectedValue);

			if (this.acmConnection != null && this.acmConnection.State == ConnectionState.Closed)
				acmConnection.Open();

			try 
			{
				// Same null and DBNull handling as the config value lookup.
				this.txtDB_Description.Text = cmdPopulateDescr.ExecuteScalar().ToString();
			}
				
			catch (SqlException e)
			{
				foreach (SqlError err in e.Errors) 
				{
					Console.WriteLine(err);
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex);
			}
		}
	
		/// <summary>
		/// Shows the row's VALIDATION text as the tooltip of the settings combo box; on failure the
		/// previous tooltip stays in place.
		/// </summary>
		private void populateValidation(string selectedValue) 
		{	
			string db = cbDatabase.SelectedValue.ToString();
			SqlCommand cmdPopulateValidation = acmConnection.CreateCommand(); 
			cmdPopulateValidation.CommandType = CommandType.Text;
			cmdPopulateValidation.CommandText = "SELECT VALIDATION FROM " + QuoteIdentifier(db) + ".dbo.CTL_DBCONFIG WHERE DBCONFIGID = @ConfigId;"  ;		
			cmdPopulateValidation.Parameters.AddWithValue("@ConfigId", selectedValue);
			
			if (this.acmConnection != null && this.acmConnection.State == ConnectionState.Closed)
				acmConnection.Open();

			string validationRange= string.Empty;
			try 
			{
				validationRange = cmdPopulateValidation.ExecuteScalar().ToString();
				ttOptions.SetToolTip(this.cbDBSettings, validationRange);
			}
				
			catch (SqlException e)
			{
				foreach (SqlError err in e.Errors) 
				{
					Console.WriteLine(err);
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex);
			}
		}

		/// <summary>
		/// Wraps a name in square brackets and doubles any closing bracket inside it, so the name
		/// cannot end the identifier early; for example a]b becomes [a]]b], and null becomes [].
		/// </summary>
		private static string QuoteIdentifier(string name)
		{
			return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
		}
		#endregion	
	
		#region Available Events

		/// <summary>
		/// The index check ignores repeat events for the same item; on a real change it reloads the
		/// settings list and, when the tab at index 1 is showing, the check boxes.
		/// </summary>
		private void cbDatabase_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.cbDatabase.SelectedIndex != this.ComboLastSelectedItemIndex)
			{
				this.ComboLastSelectedItemIndex = this.cbDatabase.SelectedIndex;
				this.populateCBConfigSettings();
				DatabaseSettingsUC_GetFocus(null, null);
			}
		}
	
		/// <summary>
		/// Clears the text boxes first so old values do not remain when a lookup fails or nothing
		/// is selected (index -1). Any exception is swallowed. Update and Reset are disabled
		/// because a freshly loaded value has no edits. It is also called with null arguments after
		/// an update and on Reset to reload from the database.
		/// </summary>
		private void cbDBSettings_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{
			clearTextBoxValues();

			try 
			{
				int iSelectedIndex = this.cbDBSettings.SelectedIndex;

				if (iSelectedIndex > -1)
				{
					string stCbSelectedValue = this.cbDBSettings.SelectedValue.ToString();
					populatetxtConfigValue(stCbSelectedValue);
					populatetxtDescription(stCbSelectedValue);
					populateValidation(stCbSelectedValue);
				}
			}
			catch
			{
			}

			this.btnUpdateSetting.Enabled = false;
			this.btnReset.Enabled = false;
		}
	
		/// <summary>
		/// Method to clear the text box
		/// </summary>
		private void clearTextBoxValues() 
		{
			this.txtConfigValue.Text = string.Empty;
			this.txtDB_Description.Text = string.Empty;
		}
		#endregion
	

		#region Update + Reset Label(s) and Button(s) Events
		/// <summary>
		/// Writes the edited text to CONFIGVALUE of the selected row in the selected database. Text
		/// containing a semicolon, a double dash or a comment opener is refused with a message and
		/// nothing is sent. The finally block reloads the row either way, so the box shows the
		/// stored value afterwards.
		/// </summary>
		private void btnUpdateSetting_Click_1(object sender, System.EventArgs e)
		{
			if(this.acmConnection != null)
			{
				if( acmConnection.State == ConnectionState.Closed)
				{
					acmConnection.Open();
				}
			}

			string strDatabaseName = cbDatabase.SelectedValue.ToString();
			string strDatabaseSettingsName = cbDBSettings.SelectedValue.ToString();

			try
			{
				SqlCommand cmdUpdate = acmConnection.CreateCommand();
				
				cmdUpdate.CommandType = CommandType.Text;
				string Query = "USE " + QuoteIdentifier(strDatabaseName) + "; UPDATE dbo.CTL_DBCONFIG SET CONFIGVALUE = @ConfigValue WHERE DBCONFIGID = @ConfigId;" ;  
				cmdUpdate.CommandText = Query;
				cmdUpdate.Parameters.AddWithValue("@ConfigValue", this.txtConfigValue.Text);
				cmdUpdate.Parameters.AddWithValue("@ConfigId", strDatabaseSettingsName);
																
				int iRecordsAffected = 0;

				if(txtConfigValue.Text.IndexOf(";") >= 0 || txtConfigValue.Text.IndexOf("--") >= 0 || txtConfigValue.Text.IndexOf("/*") >= 0)
				{
					MessageBox.Show(Strings.GetString("InvalidStringFoundInInput"), "ACT! Diag", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else 
				{
					iRecordsAffected = cmdUpdate.ExecuteNonQuery();

					// The count covers the UPDATE; 0 means no row had that DBCONFIGID, and that is
					// reported as a warning.
					if(iRecordsAffected > 0)
					{
						MessageBox.Show(Strings.GetString("UpdatedDBSettingValue")+" "+strDatabaseName, Strings.GetString("DatabaseSettingsText"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						MessageBox.Show(Strings.GetString("UpdatedZERODBSettingValue"), Strings.GetString("DatabaseSettingsText"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					//When OLE DB property settings option changes
					if(strDatabaseSettingsName.ToUpper()=="06276AAB-4A8C-4EA8-BC77-87C8313F67A0")
					{
                        string strMsg = string.Format(Strings.GetString("UpdatedOLEDBViewsEnable"), strDatabaseName);

						MessageBox.Show(strMsg, Strings.GetString("DatabaseSettingsText"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
			catch(SqlException sqlEx)
			{
				// Only the first server error is shown, with a failure note; all errors are
				// written to the console.
				string strMessage = sqlEx.Errors[0].Message.ToString()+" "+"- "+Strings.GetString("UpdateDBSettingValueFailed");

				MessageBox.Show(strMessage, "ACT! -  "+strDatabaseName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                
				foreach (SqlError err in sqlEx.Errors) 
				{
					Console.WriteLine(err);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message.ToString(), "ACT! -  "+strDatabaseName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			
				Console.WriteLine(ex);
			}
			finally
			{
				// Reloads from the database in every case, discarding an edit that was rejected or
				// failed.
				cbDBSettings_SelectedIndexChanged_1(null, null);
				this.btnUpdateSetting.Enabled = false;
				this.btnReset.Enabled = false;
			}
		}

		/// <summary>
		/// Discards the edit by re-running the selection handler, which reloads the value, the
		/// description and the tooltip.
		/// </summary>
		private void btnReset_Click(object sender, System.EventArgs e)
		{
			cbDBSettings_SelectedIndexChanged_1(null, null);
			this.btnUpdateSetting.Enabled = false;
			this.btnReset.Enabled = false;
		}

		/// <summary>
		/// Entering the value box is what enables Update and Reset; they do not depend on whether
		/// the text actually changed.
		/// </summary>
		private void txtConfigValue_OnGetFocus(object sender, System.EventArgs e)
		{
			this.btnUpdateSetting.Enabled = true;
			this.btnReset.Enabled = true;
		}

		#endregion
		
		#endregion
	}
}
