namespace ActDiag
{
	public partial class DatabaseSettingsUC
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblDatabase = new System.Windows.Forms.Label();
			this.cbDatabase = new System.Windows.Forms.ComboBox();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPgdbconfig = new System.Windows.Forms.TabPage();
			this.lblDBSettingsName = new System.Windows.Forms.Label();
			this.cbDBSettings = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtConfigValue = new System.Windows.Forms.TextBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtDB_Description = new System.Windows.Forms.TextBox();
			this.btnUpdateSetting = new System.Windows.Forms.Button();
			this.btnReset = new System.Windows.Forms.Button();
			this.tabPgOlEdbViews = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkAutoShrink = new System.Windows.Forms.CheckBox();
			this.lblPropAutoShrink = new System.Windows.Forms.Label();
			this.chkAutoClose = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnApplyProperties = new System.Windows.Forms.Button();
			this.btnResetProperties = new System.Windows.Forms.Button();
			this.lblOLEDBViewInfo = new System.Windows.Forms.Label();
			this.ttOptions = new System.Windows.Forms.ToolTip(this.components);
			this.tabControl.SuspendLayout();
			this.tabPgdbconfig.SuspendLayout();
			this.tabPgOlEdbViews.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblDatabase
			// 
			this.lblDatabase.Location = new System.Drawing.Point(8, 11);
			this.lblDatabase.Name = "lblDatabase";
			this.lblDatabase.Size = new System.Drawing.Size(96, 16);
			this.lblDatabase.Text = "Database:";
			// 
			// cbDatabase
			// 
			this.cbDatabase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDatabase.Location = new System.Drawing.Point(112, 8);
			this.cbDatabase.Name = "cbDatabase";
			this.cbDatabase.Size = new System.Drawing.Size(300, 21);
			this.cbDatabase.TabIndex = 0;
			this.cbDatabase.SelectedIndexChanged += new System.EventHandler(this.cbDatabase_SelectedIndexChanged);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPgdbconfig);
			this.tabControl.Controls.Add(this.tabPgOlEdbViews);
			this.tabControl.Location = new System.Drawing.Point(8, 40);
			this.tabControl.Name = "tabControl";
			this.tabControl.Size = new System.Drawing.Size(540, 300);
			this.tabControl.TabIndex = 1;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.DatabaseSettingsUC_GetFocus);
			// 
			// tabPgdbconfig
			// 
			this.tabPgdbconfig.Controls.Add(this.lblDBSettingsName);
			this.tabPgdbconfig.Controls.Add(this.cbDBSettings);
			this.tabPgdbconfig.Controls.Add(this.label1);
			this.tabPgdbconfig.Controls.Add(this.txtConfigValue);
			this.tabPgdbconfig.Controls.Add(this.lblDescription);
			this.tabPgdbconfig.Controls.Add(this.txtDB_Description);
			this.tabPgdbconfig.Controls.Add(this.btnUpdateSetting);
			this.tabPgdbconfig.Controls.Add(this.btnReset);
			this.tabPgdbconfig.Name = "tabPgdbconfig";
			this.tabPgdbconfig.Text = "Settings";
			// 
			// lblDBSettingsName
			// 
			this.lblDBSettingsName.Location = new System.Drawing.Point(8, 15);
			this.lblDBSettingsName.Name = "lblDBSettingsName";
			this.lblDBSettingsName.Size = new System.Drawing.Size(96, 16);
			this.lblDBSettingsName.Text = "Setting:";
			// 
			// cbDBSettings
			// 
			this.cbDBSettings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDBSettings.Location = new System.Drawing.Point(112, 12);
			this.cbDBSettings.Name = "cbDBSettings";
			this.cbDBSettings.Size = new System.Drawing.Size(300, 21);
			this.cbDBSettings.TabIndex = 0;
			this.cbDBSettings.SelectedIndexChanged += new System.EventHandler(this.cbDBSettings_SelectedIndexChanged_1);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 47);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 16);
			this.label1.Text = "Value:";
			// 
			// txtConfigValue
			// 
			this.txtConfigValue.Location = new System.Drawing.Point(112, 44);
			this.txtConfigValue.Name = "txtConfigValue";
			this.txtConfigValue.Size = new System.Drawing.Size(300, 20);
			this.txtConfigValue.TabIndex = 1;
			this.txtConfigValue.GotFocus += new System.EventHandler(this.txtConfigValue_OnGetFocus);
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(8, 79);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(96, 16);
			this.lblDescription.Text = "Description:";
			// 
			// txtDB_Description
			// 
			this.txtDB_Description.Location = new System.Drawing.Point(112, 76);
			this.txtDB_Description.Multiline = true;
			this.txtDB_Description.Name = "txtDB_Description";
			this.txtDB_Description.ReadOnly = true;
			this.txtDB_Description.Size = new System.Drawing.Size(300, 80);
			this.txtDB_Description.TabStop = false;
			// 
			// btnUpdateSetting
			// 
			this.btnUpdateSetting.Enabled = false;
			this.btnUpdateSetting.Location = new System.Drawing.Point(112, 168);
			this.btnUpdateSetting.Name = "btnUpdateSetting";
			this.btnUpdateSetting.TabIndex = 2;
			this.btnUpdateSetting.Text = "Update";
			this.btnUpdateSetting.Click += new System.EventHandler(this.btnUpdateSetting_Click_1);
			// 
			// btnReset
			// 
			this.btnReset.Enabled = false;
			this.btnReset.Location = new System.Drawing.Point(200, 168);
			this.btnReset.Name = "btnReset";
			this.btnReset.TabIndex = 3;
			this.btnReset.Text = "Reset";
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// tabPgOlEdbViews
			// 
			this.tabPgOlEdbViews.Controls.Add(this.groupBox1);
			this.tabPgOlEdbViews.Controls.Add(this.lblOLEDBViewInfo);
			this.tabPgOlEdbViews.Name = "tabPgOlEdbViews";
			this.tabPgOlEdbViews.Text = "Properties";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkAutoShrink);
			this.groupBox1.Controls.Add(this.lblPropAutoShrink);
			this.groupBox1.Controls.Add(this.chkAutoClose);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.btnApplyProperties);
			this.groupBox1.Controls.Add(this.btnResetProperties);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(512, 150);
			this.groupBox1.Text = "Database properties";
			// 
			// chkAutoShrink
			// 
			this.chkAutoShrink.Location = new System.Drawing.Point(12, 20);
			this.chkAutoShrink.Name = "chkAutoShrink";
			this.chkAutoShrink.Size = new System.Drawing.Size(120, 20);
			this.chkAutoShrink.TabIndex = 0;
			this.chkAutoShrink.Text = "Auto shrink";
			this.chkAutoShrink.CheckedChanged += new System.EventHandler(this.chkProperties_CheckedChanged);
			// 
			// lblPropAutoShrink
			// 
			this.lblPropAutoShrink.Location = new System.Drawing.Point(140, 22);
			this.lblPropAutoShrink.Name = "lblPropAutoShrink";
			this.lblPropAutoShrink.Size = new System.Drawing.Size(360, 32);
			this.lblPropAutoShrink.Text = "The server shrinks the database files when they hold much free space.";
			// 
			// chkAutoClose
			// 
			this.chkAutoClose.Location = new System.Drawing.Point(12, 60);
			this.chkAutoClose.Name = "chkAutoClose";
			this.chkAutoClose.Size = new System.Drawing.Size(120, 20);
			this.chkAutoClose.TabIndex = 1;
			this.chkAutoClose.Text = "Auto close";
			this.chkAutoClose.CheckedChanged += new System.EventHandler(this.chkProperties_CheckedChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(140, 62);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(360, 32);
			this.label2.Text = "The server closes the database when its last user leaves.";
			// 
			// btnApplyProperties
			// 
			this.btnApplyProperties.Enabled = false;
			this.btnApplyProperties.Location = new System.Drawing.Point(12, 112);
			this.btnApplyProperties.Name = "btnApplyProperties";
			this.btnApplyProperties.TabIndex = 2;
			this.btnApplyProperties.Text = "Apply";
			this.btnApplyProperties.Click += new System.EventHandler(this.btnApplyProperties_Click);
			// 
			// btnResetProperties
			// 
			this.btnResetProperties.Enabled = false;
			this.btnResetProperties.Location = new System.Drawing.Point(100, 112);
			this.btnResetProperties.Name = "btnResetProperties";
			this.btnResetProperties.TabIndex = 3;
			this.btnResetProperties.Text = "Reset";
			this.btnResetProperties.Click += new System.EventHandler(this.btnResetProperties_Click);
			// 
			// lblOLEDBViewInfo
			// 
			this.lblOLEDBViewInfo.Location = new System.Drawing.Point(8, 168);
			this.lblOLEDBViewInfo.Name = "lblOLEDBViewInfo";
			this.lblOLEDBViewInfo.Size = new System.Drawing.Size(512, 48);
			this.lblOLEDBViewInfo.Text = "The reporting views are switched on the Settings page (Enable OLE/DB Reporting).";
			// 
			// DatabaseSettingsUC
			// 
			this.Controls.Add(this.lblDatabase);
			this.Controls.Add(this.cbDatabase);
			this.Controls.Add(this.tabControl);
			this.Name = "DatabaseSettingsUC";
			this.Size = new System.Drawing.Size(560, 376);
			this.Leave += new System.EventHandler(this.DatabaseSettingsUC_OnLostFocus);
			this.tabControl.ResumeLayout(false);
			this.tabPgdbconfig.ResumeLayout(false);
			this.tabPgOlEdbViews.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
