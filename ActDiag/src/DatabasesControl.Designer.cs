using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace ActDiag
{
	/// <summary>
	/// The database list: the server's databases in a grid, with the list's own commands on its context menu.
	/// </summary>
	public partial class DatabasesControl : UserControl
	{
		private Container components = null;
		private DataGrid databaseGrid;
		private SqlConnection connection;
		private Database[] databases = new Database[0];

		public DatabasesControl(SqlConnection connection)
		{
			this.connection = connection;
			InitializeComponent();
			OnRefreshClick(null, null);
		}

		internal Database this[int index]
		{
			get { return databases[index]; }
		}

		internal Database[] Databases
		{
			get { return databases; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.databaseGrid = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.databaseGrid)).BeginInit();
			SuspendLayout();
			// 
			// databaseGrid
			// 
			this.databaseGrid.CaptionText = "Databases";
			this.databaseGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.databaseGrid.Name = "databaseGrid";
			this.databaseGrid.ReadOnly = true;
			this.databaseGrid.ContextMenu = new System.Windows.Forms.ContextMenu(new System.Windows.Forms.MenuItem[] {
				new System.Windows.Forms.MenuItem("&Refresh", new System.EventHandler(this.OnRefreshClick)),
				new System.Windows.Forms.MenuItem("&Unlock", new System.EventHandler(this.UnlockDatabase)),
				new System.Windows.Forms.MenuItem("-"),
				new System.Windows.Forms.MenuItem("Sync &Preview Report", delegate { ExportSyncPreviewReport(); }),
				new System.Windows.Forms.MenuItem("Sync &History Report", delegate { ExportSyncHistoryReport(); }),
				new System.Windows.Forms.MenuItem("&Missing Attachments Report", delegate { ExportMissingAttachmentsReport(); })});
			// 
			// DatabasesControl
			// 
			this.Controls.Add(this.databaseGrid);
			this.Name = "DatabasesControl";
			this.Size = new System.Drawing.Size(560, 376);
			((System.ComponentModel.ISupportInitialize)(this.databaseGrid)).EndInit();
			ResumeLayout(false);
		}
	}
}
