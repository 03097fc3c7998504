using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace ActDiag
{
	/// <summary>
	/// Lists the server's login accounts: which are administrators and which have no password.
	/// </summary>
	public class SqlAccountAuditForm : Form
	{
		/// <summary>
		/// Runs the query once, when the form is built. A failed read still opens the form after
		/// the error message, showing whatever rows were read.
		/// </summary>
		public SqlAccountAuditForm(SqlConnection connection)
		{
			DataGrid grid = new DataGrid();
			grid.Dock = DockStyle.Fill;
			grid.ReadOnly = true;
			grid.CaptionText = "Login accounts";
			SqlCommand command = connection.CreateCommand();
			// Both flags become Yes/No text in the query itself, so the read-only grid can show
			// them without any formatting.
			command.CommandText = "SELECT name AS [Login], CASE WHEN sysadmin = 1 THEN 'Yes' ELSE 'No' END AS [Administrator], CASE WHEN password IS NULL THEN 'Yes' ELSE 'No' END AS [No password] FROM master.dbo.syslogins ORDER BY name;";
			command.CommandTimeout = DiagSettings.CommandTimeout;
			DataTable logins = new DataTable("Logins");
			try
			{
				new SqlDataAdapter(command).Fill(logins);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				MessageBox.Show(ex.Message, "SQL Account Audit");
			}
			grid.DataSource = logins;
			Controls.Add(grid);
			ClientSize = new System.Drawing.Size(420, 260);
			Text = "SQL Account Audit";
		}
	}
}
