/*
 * Builds the diagnostics main window around one SQL connection taken from the server panel and
 * shared by every other panel. The database list owns the database commands: the Database menu
 * only forwards to it, and the settings panel is given the list's current databases. Main starts
 * the program on this form.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace ActDiag
{
	/// <summary>
	/// Main window of the diagnostics program: the server, database list, database settings and
	/// network/security panels on tabs, and the Database menu with the database list's commands.
	/// </summary>
	public class ActDiagForm : Form
	{
		/// <summary>
		/// Makes the string table reachable as ActDiagForm.Strings, which the logon dialog uses for
		/// its title.
		/// </summary>
		internal class Strings : ActDiag.Strings
		{
		}

		private ServerInfoView serverInfoView;
		private DatabasesControl databasesControl;

		public ActDiagForm()
		{
			serverInfoView = new ServerInfoView();
			// Every panel gets this same connection object, so a panel that opens or closes it
			// does so for all of them.
			SqlConnection connection = serverInfoView.Connection;
			databasesControl = new DatabasesControl(connection);
			TabControl tabs = new TabControl();
			tabs.Dock = DockStyle.Fill;
			AddPage(tabs, "Server", serverInfoView);
			AddPage(tabs, "Databases", databasesControl);
			// The panel receives the array the list holds now; a later refresh assigns a new array
			// rather than filling this one.
			AddPage(tabs, "Database Settings", new DatabaseSettingsUC(connection, databasesControl.Databases));
			AddPage(tabs, "Network / Security", new EnableConfigsForm(this, connection));
			Controls.Add(tabs);
			// Each item calls into databasesControl, and its methods act on the list's selected
			// row.
			Menu = new MainMenu(new MenuItem[] { new MenuItem("&Database", new MenuItem[] {
				new MenuItem("&Attach...", delegate { databasesControl.RequestAttachDatabase(); }),
				new MenuItem("De&tach", delegate { databasesControl.InvokeDetachDatabase(); }),
				new MenuItem("&Delete", delegate { databasesControl.RequestDeleteDatabase(); }),
				new MenuItem("-"),
				new MenuItem("Rebuild &Sync Objects", delegate { databasesControl.RebuildSyncObjectsClick(); }),
				new MenuItem("Remove Accounting &Links", delegate { databasesControl.RemoveAcctLinksClick(); }),
				new MenuItem("Fix &Multi-Linked Secondary Contacts", delegate { databasesControl.RunFixMultiLinked(); }),
				new MenuItem("Recover &Groups", delegate { databasesControl.RecoverGroups(); }),
				new MenuItem("Fix A&ll Activities", delegate { databasesControl.FixAll(); }),
				new MenuItem("-"),
				new MenuItem("E&xit", delegate { Close(); }) }) });
			Text = "ACT! Diag";
			ClientSize = new System.Drawing.Size(600, 420);
		}

		/// <summary>
		/// The panel is docked to fill its page, so it grows and shrinks with the window.
		/// </summary>
		private static void AddPage(TabControl tabs, string text, Control panel)
		{
			TabPage page = new TabPage(text);
			panel.Dock = DockStyle.Fill;
			page.Controls.Add(panel);
			tabs.TabPages.Add(page);
		}

		/// <summary>
		/// Windows Forms needs a single-threaded apartment for its dialogs and COM-based controls.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			// Visual styles are turned on before the first control is made, so that they take
			// effect.
			Application.EnableVisualStyles();
			Application.Run(new ActDiagForm());
		}
	}
}
