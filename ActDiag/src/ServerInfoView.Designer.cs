namespace ActDiag {
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;

	public class ServerInfoView : UserControl {
		private Container components = null;
		private Label labelEdition;
		private Label labelServerName;
		private TextBox textServerName;
		private TextBox textEdition;
		private TextBox textProductVersion;
		private Label labelVersion;
		private TextBox textCollation;
		private Label labelCollation;
		private TextBox textServiceAccount;
		private Label labelServiceAccount;
		public TextBox ConnectionTypeBox;
		private Label labelConnection;
		private System.Data.SqlClient.SqlConnection connection;
		private SqlQueryRunner queryRunner;
		private ServerInfo serverInfo;
		private static string SetupKeyPath = "Software\\Microsoft\\Microsoft SQL Server\\ACT7\\Setup";
		private static string SqlPathValue = "SQLPath";
		private static string ServiceKeyPath = "SYSTEM\\CurrentControlSet\\Services\\MSSQL$ACT7";
		private static string ObjectNameValue = "ObjectName";

		public ServerInfoView() {
			InitializeComponent();
		}

		internal System.Data.SqlClient.SqlConnection Connection {
			get {
				if (connection == null) {
					connection = CreateConnection();
				}
				return connection;
			}
		}

		internal void SyncConnectionString(object sender, EventArgs e) {
			if (connection != null) {
				connection.ConnectionString = CreateConnection().ConnectionString;
			}
			else {
				connection = CreateConnection();
			}
		}

		internal string GetLoginString() {
			System.Data.SqlClient.SqlConnection loginConnection = new System.Data.SqlClient.SqlConnection();

			int connectTimeout = DiagSettings.ConnectTimeout;
			int commandTimeout = DiagSettings.CommandTimeout;
			loginConnection.ConnectionString = "Persist Security Info=False;User ID=ACTACCESS;Pwd=YOUR_PASSWORD;database=master;server=(local)\\ACT7;Connect Timeout=" + connectTimeout + ";Application Name=Act8Diag;Pooling=false;";
			string commandText = "SELECT AsBinary, Version, Edition, Product FROM defaults;";
			System.Data.SqlClient.SqlCommand command = loginConnection.CreateCommand();
			command.CommandType = System.Data.CommandType.Text;
			command.CommandTimeout = commandTimeout;
			command.CommandText = commandText;
			loginConnection.Open();

			object value;
			try {
				value = command.ExecuteScalar();
			}
			finally {
				loginConnection.Close();
			}

			string encoded = value.ToString();
			int length = 0;
			byte[] data = BinaryDecoder.Decode(encoded, out length);

			CredentialDecryptor decryptor = new CredentialDecryptor();
			return decryptor.Decrypt(data);
		}

		private System.Data.SqlClient.SqlConnection CreateConnection() {
			string login = GetLoginString();
			int connectTimeout = DiagSettings.ConnectTimeout;
			string connectionString = string.Intern(StringDecoder.Decode("", 1648071121)) + login + ";database=master;server=(local)\\ACT7;Connect Timeout=" + connectTimeout + ";Application Name=Act8Diag;Max Pool Size=2;";
			return new System.Data.SqlClient.SqlConnection(connectionString);
		}

		public SqlQueryRunner QueryRunner {
			get {
				if (queryRunner == null) {
					queryRunner = new SqlQueryRunner(Connection);
				}
				else {
					return queryRunner;
				}

				return queryRunner;
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			{
				base.Dispose(disposing);
			}
		}

		private void InitializeComponent() {
			this.labelServiceAccount = new System.Windows.Forms.Label();
			this.labelEdition = new System.Windows.Forms.Label();
			this.labelServerName = new System.Windows.Forms.Label();
			this.textServerName = new System.Windows.Forms.TextBox();
			this.textEdition = new System.Windows.Forms.TextBox();
			this.textProductVersion = new System.Windows.Forms.TextBox();
			this.labelVersion = new System.Windows.Forms.Label();
			this.textCollation = new System.Windows.Forms.TextBox();
			this.labelCollation = new System.Windows.Forms.Label();
			this.textServiceAccount = new System.Windows.Forms.TextBox();
			this.ConnectionTypeBox = new System.Windows.Forms.TextBox();
			this.labelConnection = new System.Windows.Forms.Label();
			SuspendLayout();

			this.labelServiceAccount.Location = new System.Drawing.Point(8, 160);
			this.labelServiceAccount.Name = "labelServiceAccount";
			this.labelServiceAccount.Size = new System.Drawing.Size(128, 16);
			this.labelServiceAccount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelServiceAccount.Font = new System.Drawing.Font("Arial", ((float)(9.75f)), System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelServiceAccount.Text = "Service Account:";
			this.labelServiceAccount.TabIndex = 15;
			// 
			// label3
			// 
			this.labelEdition.Location = new System.Drawing.Point(8, 66);
			this.labelEdition.Name = "label3";
			this.labelEdition.Size = new System.Drawing.Size(128, 16);
			this.labelEdition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelEdition.Font = new System.Drawing.Font("Arial", ((float)(9.75f)), System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelEdition.TabIndex = 11;
			this.labelEdition.Text = "Server Edition:";
			// 
			// label1
			// 
			this.labelServerName.Location = new System.Drawing.Point(8, 35);
			this.labelServerName.Name = "label1";
			this.labelServerName.Size = new System.Drawing.Size(128, 16);
			this.labelServerName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelServerName.Font = new System.Drawing.Font("Arial", ((float)(9.75f)), System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelServerName.TabIndex = 9;
			this.labelServerName.Text = "Server Name:";
			// 
			// textServerName
			// 
			this.textServerName.AutoSize = false;
			this.textServerName.BackColor = System.Drawing.SystemColors.ControlLight;
			this.textServerName.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textServerName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.textServerName.Location = new System.Drawing.Point(144, 35);
			this.textServerName.Name = "textServerName";
			this.textServerName.ReadOnly = true;
			this.textServerName.Size = new System.Drawing.Size(408, 20);
			this.textServerName.TabIndex = 7;
			this.textServerName.TabStop = false;
			this.textServerName.Text = "textServerName";
			this.textServerName.Font = new System.Drawing.Font("Arial", ((float)(9.75f)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			// 
			// textSQLServerEdition
			// 
			this.textEdition.AutoSize = false;
			this.textEdition.BackColor = System.Drawing.SystemColors.ControlLight;
			this.textEdition.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textEdition.ForeColor = System.Drawing.SystemColors.ControlText;
			this.textEdition.Location = new System.Drawing.Point(144, 66);
			this.textEdition.Name = "textSQLServerEdition";
			this.textEdition.ReadOnly = true;
			this.textEdition.Size = new System.Drawing.Size(408, 20);
			this.textEdition.TabIndex = 6;
			this.textEdition.TabStop = false;
			this.textEdition.Text = "textSQLServerEdition";
			this.textEdition.Font = new System.Drawing.Font("Arial", ((float)(9.75f)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			// 
			// textServerProductVersion
			// 
			this.textProductVersion.AutoSize = false;
			this.textProductVersion.BackColor = System.Drawing.SystemColors.ControlLight;
			this.textProductVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textProductVersion.ForeColor = System.Drawing.SystemColors.ControlText;
			this.textProductVersion.Location = new System.Drawing.Point(144, 97);
			this.textProductVersion.Name = "textServerProductVersion";
			this.textProductVersion.ReadOnly = true;
			this.textProductVersion.Size = new System.Drawing.Size(408, 20);
			this.textProductVersion.TabIndex = 8;
			this.textProductVersion.TabStop = false;
			this.textProductVersion.Text = "textServerProductVersion";
			this.textProductVersion.Font = new System.Drawing.Font("Arial", ((float)(9.75f)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			// 
			// label2
			// 
			this.labelVersion.Location = new System.Drawing.Point(8, 97);
			this.labelVersion.Name = "label2";
			this.labelVersion.Size = new System.Drawing.Size(128, 16);
			this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelVersion.Font = new System.Drawing.Font("Arial", ((float)(9.75f)), System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelVersion.TabIndex = 10;
			this.labelVersion.Text = "Server Version:";
			// 
			// textServerCollation
			// 
			this.textCollation.AutoSize = false;
			this.textCollation.BackColor = System.Drawing.SystemColors.ControlLight;
			this.textCollation.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textCollation.ForeColor = System.Drawing.SystemColors.ControlText;
			this.textCollation.Location = new System.Drawing.Point(144, 128);
			this.textCollation.Name = "textServerCollation";
			this.textCollation.ReadOnly = true;
			this.textCollation.Size = new System.Drawing.Size(408, 20);
			this.textCollation.TabIndex = 12;
			this.textCollation.TabStop = false;
			this.textCollation.Text = "textServerCollation";
			this.textCollation.Font = new System.Drawing.Font("Arial", ((float)(9.75f)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			// 
			// labelServerCollation
			// 
			this.labelCollation.Location = new System.Drawing.Point(8, 128);
			this.labelCollation.Name = "labelServerCollation";
			this.labelCollation.Size = new System.Drawing.Size(128, 16);
			this.labelCollation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelCollation.Font = new System.Drawing.Font("Arial", ((float)(9.75f)), System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelCollation.TabIndex = 13;
			this.labelCollation.Text = "Server Collation:";
			// 
			// textServiceAccount
			// 
			this.textServiceAccount.AutoSize = false;
			this.textServiceAccount.BackColor = System.Drawing.SystemColors.ControlLight;
			this.textServiceAccount.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textServiceAccount.ForeColor = System.Drawing.SystemColors.ControlText;
			this.textServiceAccount.Location = new System.Drawing.Point(144, 160);
			this.textServiceAccount.Name = "textServiceAccount";
			this.textServiceAccount.ReadOnly = true;
			this.textServiceAccount.Size = new System.Drawing.Size(408, 20);
			this.textServiceAccount.TabIndex = 14;
			this.textServiceAccount.TabStop = false;
			this.textServiceAccount.Text = "textServiceAccount";
			this.textServiceAccount.Font = new System.Drawing.Font("Arial", ((float)(9.75f)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			// 
			// textBoxConnectionType
			// 
			this.ConnectionTypeBox.AutoSize = false;
			this.ConnectionTypeBox.BackColor = System.Drawing.SystemColors.ControlLight;
			this.ConnectionTypeBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.ConnectionTypeBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ConnectionTypeBox.Location = new System.Drawing.Point(144, 189);
			this.ConnectionTypeBox.Name = "textBoxConnectionType";
			this.ConnectionTypeBox.ReadOnly = true;
			this.ConnectionTypeBox.Size = new System.Drawing.Size(408, 20);
			this.ConnectionTypeBox.TabIndex = 16;
			this.ConnectionTypeBox.TabStop = false;
			this.ConnectionTypeBox.Text = "";
			this.ConnectionTypeBox.Font = new System.Drawing.Font("Arial", ((float)(9.75f)), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			// 
			// label4
			// 
			this.labelConnection.Location = new System.Drawing.Point(8, 189);
			this.labelConnection.Name = "label4";
			this.labelConnection.Size = new System.Drawing.Size(128, 16);
			this.labelConnection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelConnection.Font = new System.Drawing.Font("Arial", ((float)(9.75f)), System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelConnection.TabIndex = 17;
			this.labelConnection.Text = "Connection:";
			// 
			// ServerInfo
			// 
			base.AutoScroll = true;
			base.Controls.Add(this.ConnectionTypeBox);
			base.Controls.Add(this.labelConnection);
			base.Controls.Add(this.textServiceAccount);
			base.Controls.Add(this.labelServiceAccount);
			base.Controls.Add(this.textCollation);
			base.Controls.Add(this.labelCollation);
			base.Controls.Add(this.labelEdition);
			base.Controls.Add(this.labelServerName);
			base.Controls.Add(this.textServerName);
			base.Controls.Add(this.textEdition);
			base.Controls.Add(this.textProductVersion);
			base.Controls.Add(this.labelVersion);
			base.Name = "ServerInfo";
			base.Size = new System.Drawing.Size(560, 376);
			this.Load += new System.EventHandler(this.ServerInfoView_Load);
			ResumeLayout(false);
		}

		public string ServerName {
			get {
				return CurrentInfo.Name;
			}
		}

		public string ProductVersion {
			get {
				return CurrentInfo.ProductVersion;
			}
		}

		public string Edition {
			get {
				return CurrentInfo.Edition;
			}
		}

		public string Collation {
			get {
				return CurrentInfo.Collation;
			}
		}

		public string ServerInfoTag {
			get {
				return CurrentInfo.ServiceAccount;
			}
		}

		public string NetLibrary {
			get {
				return CurrentInfo.ConnectionType;
			}
		}

		private void FillFields() {
			textServerName.Text = CurrentInfo.Name;
			textProductVersion.Text = CurrentInfo.ProductVersion;
			textEdition.Text = CurrentInfo.Edition;
			textCollation.Text = CurrentInfo.Collation;
			textServiceAccount.Text = GetServiceAccount();
			ConnectionTypeBox.Text = CurrentInfo.ConnectionType;
		}

		internal string GetSqlBinnPath() {
			Microsoft.Win32.RegistryKey localMachine = Microsoft.Win32.Registry.LocalMachine;
			object value;
			using (Microsoft.Win32.RegistryKey setupKey = localMachine.OpenSubKey(SetupKeyPath)) {
				value = setupKey == null ? null : setupKey.GetValue(SqlPathValue);
			}
			string path = value != null ? value.ToString() : null;
			if (path != null) {
				path += "\\binn";
			}
			return path;
		}

		internal string GetServiceAccount() {
			Microsoft.Win32.RegistryKey localMachine = Microsoft.Win32.Registry.LocalMachine;
			using (Microsoft.Win32.RegistryKey serviceKey = localMachine.OpenSubKey(ServiceKeyPath)) {
				return serviceKey.GetValue(ObjectNameValue).ToString();
			}
		}

		private ServerInfo LoadServerInfo() {
			System.Data.SqlClient.SqlCommand cmd = Connection.CreateCommand();
			cmd.CommandType = System.Data.CommandType.Text;
			cmd.CommandText = "SELECT @@SERVERNAME, SERVERPROPERTY('Edition'), N'Microsoft SQL Server ' + CAST(SERVERPROPERTY('Edition') AS NVARCHAR(64)) + N', ' + CAST(SERVERPROPERTY('ProductLevel') AS NVARCHAR(64)) + N', ' +	N'Build ' + CAST(SERVERPROPERTY('ProductVersion') AS NVARCHAR(32)),CAST(SERVERPROPERTY('Collation') AS NVARCHAR(64)), (SELECT net_library FROM master..sysprocesses WHERE spid = @@SPID);";
			ServerInfo info = new ServerInfo();
			try {
				Connection.Open();
				System.Data.SqlClient.SqlDataReader r = cmd.ExecuteReader();
				while (r.Read()) {
					info.Name = r.GetString(0);
					info.ProductVersion = r.GetString(2);
					info.Edition = r.GetString(1);
					info.Collation = r.GetString(3);
					info.ConnectionType = r.GetString(4);
				}
				Connection.Close();
			}
			catch (System.Exception ex) {
				Console.WriteLine(ex);
			}
			finally {
				Connection.Close();
			}
			return info;
		}

		private void ServerInfoView_Load(object sender, EventArgs e) {
			FillFields();
		}

		private ServerInfo CurrentInfo {
			get {
				if (serverInfo == null) {
					serverInfo = LoadServerInfo();
				}
				return serverInfo;
			}
		}
	}
}
