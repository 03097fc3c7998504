using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ActDiag;
using Microsoft.Win32;
using Xunit;

// The jobs answer their message boxes through Application.OpenForms, which every test shares: no test runs beside them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The diagnostics program against the SQL Server stand-in, with ActDiag/data/setup.sh run before each test.
/// </summary>
public class ActDiagTests : IDisposable
{
	/// <summary>
	/// Found by walking up from the test binaries to the folder that holds Act.slnx; the setup
	/// script and the stub tools are found from here.
	/// </summary>
	static readonly string Root = FindRoot();
	/// <summary>
	/// Report jobs are expected to write here; the constructor creates the folder because a fresh
	/// account may not have one.
	/// </summary>
	static readonly string Desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
	readonly ActDiagForm form;
	readonly ServerInfoView server;

	public ActDiagTests()
	{
		// The setup runs before the form is built, so the form loads the reset data; a non-zero
		// exit fails the test before any window exists.
		Process setup = Process.Start(new ProcessStartInfo("bash", Path.Combine(Root, "ActDiag/data/setup.sh")) { UseShellExecute = false });
		setup.WaitForExit();
		Assert.Equal(0, setup.ExitCode);
		Directory.CreateDirectory(Desktop);
		// The stub tool folder goes first on the colon-separated PATH, so any tool started by bare
		// name is looked up there before the system copies.
		Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs/ActDiagTools") + ":" + Environment.GetEnvironmentVariable("PATH"));
		form = new ActDiagForm();
		form.Show();
		// Lets the messages queued by Show run before the control tree is searched.
		Application.DoEvents();
		// The server panel's connection is the one Dispose closes and the attach test checks for
		// being closed.
		server = (ServerInfoView)form.Controls.Find("ServerInfo", true)[0];
	}

	public void Dispose()
	{
		server.Connection.Close();
		form.Dispose();
	}

	/// <summary>
	/// Stops at the first folder, going upward, that contains Act.slnx; if the root is passed
	/// without finding it, the loop ends in an exception.
	/// </summary>
	static string FindRoot()
	{
		string dir = AppDomain.CurrentDomain.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Act.slnx")))
			dir = Path.GetDirectoryName(dir.TrimEnd('/'));
		return dir;
	}

	static object Scalar(string sql)
	{
		// Pooling=false makes every check a fresh login, so no session state from an earlier call
		// carries over. ExecuteScalar gives the first column of the first row.
		using (SqlConnection connection = new SqlConnection("server=(local)\\ACT7;User ID=ACTDIAG;Password=Diag7-Pw;database=master;Pooling=false"))
		{
			connection.Open();
			SqlCommand command = connection.CreateCommand();
			command.CommandText = sql;
			return command.ExecuteScalar();
		}
	}

	/// <summary>Finds a control by name and brings its page of the main window to the front, as a user does.</summary>
	static T Find<T>(Control root, string name) where T : Control
	{
		// Takes the first match at any depth and throws when the name is not found.
		T control = (T)root.Controls.Find(name, true)[0];
		// Only pages whose tab control sits directly on a Form are selected, so tab controls
		// nested inside panels keep their current page.
		for (Control c = control; c.Parent != null; c = c.Parent)
			if (c is TabPage && c.Parent.Parent is Form)
				((TabControl)c.Parent).SelectedTab = (TabPage)c;
		// Lets handlers tied to the page switch run before the control is used.
		Application.DoEvents();
		return control;
	}

	static T Child<T>(Control root, int index = 0) where T : Control
	{
		// Searches direct children only, in Controls order, for dialogs whose controls are reached
		// by position rather than by name.
		return root.Controls.OfType<T>().ElementAt(index);
	}

	/// <summary>Selects a database in the list, as a click on its row does.</summary>
	void Select(string name)
	{
		DataGrid grid = Find<DataGrid>(form, "databaseGrid");
		// The index is taken from the Database array bound to the grid; a name not in it gives -1.
		grid.CurrentRowIndex = Array.FindIndex((Database[])grid.DataSource, d => d.Name == name);
	}

	void Menu(string text)
	{
		// Only the first top-level menu is searched, and the text must match exactly, including
		// the ampersand that marks the access key.
		form.Menu.MenuItems[0].MenuItems.Cast<MenuItem>().First(m => m.Text == text).PerformClick();
	}

	void ListMenu(string text)
	{
		// The same lookup as Menu, but on the database grid's context menu.
		Find<DataGrid>(form, "databaseGrid").ContextMenu.MenuItems.Cast<MenuItem>().First(m => m.Text == text).PerformClick();
	}

	[Fact]
	public void StartShowsTheServerDatabaseSettingsAndNetworkPanels()
	{
		Assert.Contains("ActDiagDemo", ((Database[])Find<DataGrid>(form, "databaseGrid").DataSource).Select(d => d.Name));
		Assert.Equal("LocalSystem", Find<TextBox>(form, "textServiceAccount").Text);
		Assert.Equal("1433", Find<TextBox>(form, "tcpPortTextBox").Text);
	}

	[Fact]
	public void ServerPanelShowsTheServersOwnFacts()
	{
		Assert.Equal(Scalar("SELECT @@SERVERNAME"), Find<TextBox>(form, "textServerName").Text);
		Assert.Equal(Scalar("SELECT CAST(SERVERPROPERTY('Edition') AS NVARCHAR(64))"), Find<TextBox>(form, "textSQLServerEdition").Text);
		Assert.Contains((string)Scalar("SELECT CAST(SERVERPROPERTY('ProductVersion') AS NVARCHAR(32))"), Find<TextBox>(form, "textServerProductVersion").Text);
		Assert.Equal(Scalar("SELECT CAST(SERVERPROPERTY('Collation') AS NVARCHAR(64))"), Find<TextBox>(form, "textServerCollation").Text);
		Assert.Equal("TCP/IP", Find<TextBox>(form, "textBoxConnectionType").Text);
	}

	[Fact]
	public void DeleteRefusesASystemDatabaseAndDropsAUserDatabase()
	{
		Select("master");
		using (Answers answers = new Answers())
		{
			Menu("&Delete");
			// For master the test expects a single box; for ActDiagDemo it expects two boxes with
			// the same caption, each answered with the default Yes.
			Assert.Equal(new[] { "Delete Database" }, answers.Captions);
		}
		Select("ActDiagDemo");
		using (Answers answers = new Answers())
		{
			Menu("&Delete");
			Assert.Equal(new[] { "Delete Database", "Delete Database" }, answers.Captions);
		}
		Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = 'ActDiagDemo'")));
		Assert.DoesNotContain("ActDiagDemo", ((Database[])Find<DataGrid>(form, "databaseGrid").DataSource).Select(d => d.Name));
	}

	[Fact]
	public void DetachThenAttachAddsAnOldVersionAndDetachesANewOneAgain()
	{
		// The attach dialog is driven by position: the first list box picks the file and the first
		// button confirms.
		Action<Form> pickFile = f =>
		{
			ListBox files = Child<ListBox>(f);
			files.SelectedItem = "ActDiagDemo.mdf";
			Child<Button>(f).PerformClick();
		};
		Scalar("UPDATE ActDiagDemo.dbo.CTL_DBCONFIG SET CONFIGVALUE = '07.03.0128.0000' WHERE NAME = 'SCHEMA VERSION'");
		Select("ActDiagDemo");
		using (new Answers())
			Menu("De&tach");
		// DataFolderPath is written with backslashes; they are swapped for '/' so the file can be
		// checked on this file system.
		Assert.True(File.Exists(DatabasesControl.DataFolderPath.Replace('\\', '/') + "/ActDiagDemo.mdf"));
		using (Answers answers = new Answers(pickFile))
		{
			Menu("&Attach...");
			// Only message boxes are recorded; the file dialog handled by pickFile adds no
			// caption.
			Assert.Equal(new[] { "Detach Database", "Attach Database" }, answers.Captions);
		}
		Assert.Equal(2L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM ActDiagDemo.dbo.CTL_EVENTLOGDETAIL WHERE STATUSNUM = 1")));

		// With a newer schema version written, the same detach and attach is expected to leave no
		// ActDiagDemo behind.
		Scalar("UPDATE ActDiagDemo.dbo.CTL_DBCONFIG SET CONFIGVALUE = '08.00.0110.0000' WHERE NAME = 'SCHEMA VERSION'");
		Select("ActDiagDemo");
		using (new Answers())
			Menu("De&tach");
		using (Answers answers = new Answers(pickFile))
			Menu("&Attach...");
		Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = 'ActDiagDemo'")));
	}

	[Fact]
	public void AttachClosesTheConnectionWhenCancelledAndReportsADatabaseWithoutTheProgramsObjects()
	{
		// Closing the attach dialog without a choice must leave the panel's connection closed.
		using (new Answers(f => f.Close()))
			Menu("&Attach...");
		Assert.Equal(ConnectionState.Closed, server.Connection.State);
		Scalar("CREATE DATABASE ActDiagBare");
		// The grid is refreshed so the database made just before appears in it and Select can find
		// it.
		ListMenu("&Refresh");
		Select("ActDiagBare");
		using (new Answers())
			Menu("De&tach");
		using (Answers answers = new Answers(f => { Child<ListBox>(f).SelectedItem = "ActDiagBare.mdf"; Child<Button>(f).PerformClick(); }))
		{
			// Record.Exception gives null when the call does not throw, so attaching a database
			// without the program's tables must complete.
			Assert.Null(Record.Exception(() => Menu("&Attach...")));
			Assert.Equal(new[] { "Detach Database", "Attach Database" }, answers.Captions);
		}
		// The database and its files made by this test are removed at the end.
		Scalar("DROP DATABASE ActDiagBare");
		File.Delete(DatabasesControl.DataFolderPath.Replace('\\', '/') + "/ActDiagBare.mdf");
		File.Delete(DatabasesControl.DataFolderPath.Replace('\\', '/') + "/ActDiagBare_log.ldf");
	}

	[Fact]
	public void RebuildSyncObjectsRebuildsAndLogs()
	{
		Select("ActDiagDemo");
		using (new Answers())
			Menu("Rebuild &Sync Objects");
		Assert.Equal(4L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM ActDiagDemo.dbo.CTL_SYNCCOLUMN")));
		Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM ActDiagDemo.dbo.CTL_SYNCDBMAP_ROWDATA")));
		Assert.Equal(2L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM ActDiagDemo.dbo.CTL_EVENTLOGDETAIL WHERE STATUSNUM = 1")));
	}

	[Fact]
	public void ReportsWriteTheirFiles()
	{
		Select("ActDiagDemo");
		// Each report job's box takes the next No in turn; once the three are used, any further
		// box gets Yes.
		using (new Answers(DialogResult.No, DialogResult.No, DialogResult.No))
		{
			ListMenu("Sync &Preview Report");
			ListMenu("Sync &History Report");
			ListMenu("&Missing Attachments Report");
		}
		Assert.Equal(new[] { "Files waiting to synchronize in ActDiagDemo:", "2026-02-01 09:00  offer.doc" }, File.ReadAllLines(Path.Combine(Desktop, "ActDiagDemo - Sync Preview Report.txt")));
		Assert.Equal(3, File.ReadAllLines(Path.Combine(Desktop, "ActDiagDemo - Sync History Report.txt")).Length);
		string[] missing = File.ReadAllLines(Path.Combine(Desktop, "ActDiagDemo - Missing Attachments Report.txt"));
		Assert.Contains("offer.doc  (History - Feb  1 2026  9:00AM - Headquarters)", missing);
		Assert.Contains("minutes.txt  (Note)", missing);
		Assert.Equal("Missing files:  2", missing.Last());
	}

	[Fact]
	public void MultiLinkedFixRemovesTheLaterLinkReportsAndLogsWithoutViewing()
	{
		Select("ActDiagDemo");
		// The first box gets Yes and the second No; any later box gets Yes.
		using (new Answers(DialogResult.Yes, DialogResult.No))
			Menu("Fix &Multi-Linked Secondary Contacts");
		Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM ActDiagDemo.dbo.TBL_SECONDARY")));
		Assert.Contains(File.ReadAllLines(Path.Combine(Desktop, "ActDiagDemo - Multi-Linked Secondary Contacts.txt")), l => l.StartsWith("Bob Cole") && l.Contains("REMOVED") && l.Contains("Cora Dunn"));
		Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM ActDiagDemo.dbo.CTL_EVENTLOGDETAIL WHERE STATUSNUM = 1")));
	}

	[Fact]
	public void ListJobsDoNothingWhileNoRowIsSelected()
	{
		DataGrid grid = Find<DataGrid>(form, "databaseGrid");
		// With no data source the grid has no current row, and each job started below must then
		// return without showing any box.
		grid.DataSource = null;
		Assert.Equal(-1, grid.CurrentRowIndex);
		using (Answers answers = new Answers())
		{
			Assert.Null(Record.Exception(() => Menu("Fix &Multi-Linked Secondary Contacts")));
			Assert.Null(Record.Exception(() => Menu("Recover &Groups")));
			Assert.Null(Record.Exception(() => ListMenu("&Unlock")));
			Assert.Empty(answers.Captions);
		}
	}

	[Fact]
	public void RemoveAccountingLinksNeedsAnAdministratorsLogon()
	{
		// The logon action reads these captured variables when the dialog opens, so the same
		// action serves both attempts after they are changed.
		string user = "Chris", password = "chris";
		Action<Form> logon = f =>
		{
			Child<TextBox>(f, 0).Text = user;
			Child<TextBox>(f, 1).Text = password;
			Child<Button>(f).PerformClick();
		};
		Select("ActDiagDemo");
		using (Answers answers = new Answers(logon))
		{
			Menu("Remove Accounting &Links");
			// The logon dialog itself is not recorded; the second caption comes from a message box
			// after the non-administrator logon, and both links are expected to remain.
			Assert.Equal(new[] { "Remove Accounting Links", "Database Logon" }, answers.Captions);
		}
		Assert.Equal(2L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM ActDiagDemo.dbo.TBL_AL_LINK")));
		user = "Admin";
		password = "admin";
		using (new Answers(logon))
			Menu("Remove Accounting &Links");
		Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM ActDiagDemo.dbo.TBL_AL_LINK")));
	}

	[Fact]
	public void FixAllRunsTheFourActivityFixes()
	{
		Select("ActDiagDemo");
		using (new Answers())
			Menu("Fix A&ll Activities");
		Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM ActDiagDemo.dbo.TBL_ACTIVITY WHERE (ISRECURRING = 1 AND (RECURENDDATE IS NULL OR RECURFREQUENCY = 0)) OR ENDDATE < STARTDATE")));
		Assert.Equal(3L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM ActDiagDemo.dbo.TBL_ACTIVITYEVENT")));
		Assert.Equal(4L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM ActDiagDemo.dbo.CTL_EVENTLOGDETAIL WHERE STATUSNUM = 1")));
	}

	/// <summary>Opens the settings panel on ActDiagDemo's given setting.</summary>
	DatabaseSettingsUC OpenSetting(string displayName)
	{
		// The database is chosen by its value and the setting by its exact display text; a text
		// not in the list gives index -1.
		DatabaseSettingsUC settings = Find<DatabaseSettingsUC>(form, "DatabaseSettingsUC");
		Find<ComboBox>(settings, "cbDatabase").SelectedValue = "ActDiagDemo";
		ComboBox setting = Find<ComboBox>(settings, "cbDBSettings");
		setting.SelectedIndex = setting.FindStringExact(displayName);
		return settings;
	}

	[Fact]
	public void SettingIsUpdatedAndCommentOrStatementMarksAreRefusedAnywhere()
	{
		DatabaseSettingsUC settings = OpenSetting("Reindex Threshold");
		Assert.Equal(5, Find<ComboBox>(settings, "cbDBSettings").Items.Count);
		Assert.Equal("30", Find<TextBox>(settings, "txtConfigValue").Text);
		// "45" is expected to be stored; the other three each hold a statement separator or
		// comment mark and are expected to be refused, so 45 stays.
		foreach (string value in new[] { "45", ";1", "1--", "/*1" })
		{
			Find<TextBox>(settings, "txtConfigValue").Text = value;
			Find<TextBox>(settings, "txtConfigValue").Focus();
			using (new Answers())
				Find<Button>(settings, "btnUpdateSetting").PerformClick();
		}
		Assert.Equal("45", Scalar("SELECT CONFIGVALUE FROM ActDiagDemo.dbo.CTL_DBCONFIG WHERE NAME = 'REINDEX THRESHOLD'"));
	}

	[Fact]
	public void AutoShrinkAndAutoCloseAreSwitchedWithAnAuditRow()
	{
		DatabaseSettingsUC settings = OpenSetting("Reindex Threshold");
		// The page switch is done under Answers in case loading the properties page shows a box.
		using (new Answers())
			Find<TabControl>(settings, "tabControl").SelectedIndex = 1;
		// Each box is set to the opposite of what it shows, so the test changes both properties
		// whatever state setup left; one audit row per change is expected.
		bool shrink = !Find<CheckBox>(settings, "chkAutoShrink").Checked, close = !Find<CheckBox>(settings, "chkAutoClose").Checked;
		Find<CheckBox>(settings, "chkAutoShrink").Checked = shrink;
		Find<CheckBox>(settings, "chkAutoClose").Checked = close;
		Find<Button>(settings, "btnApplyProperties").PerformClick();
		Assert.Equal(shrink ? 1 : 0, Scalar("SELECT DATABASEPROPERTYEX('ActDiagDemo', 'IsAutoShrink')"));
		Assert.Equal(close ? 1 : 0, Scalar("SELECT DATABASEPROPERTYEX('ActDiagDemo', 'IsAutoClose')"));
		Assert.Equal(2L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM ActDiagDemo.dbo.CTL_EVENTLOGDETAIL WHERE NEWVALUE IN ('ON', 'OFF')")));
	}

	[Fact]
	public void AutoShrinkAndAutoCloseThatFailAreShownAndKeepTheStoredState()
	{
		DatabaseSettingsUC settings = OpenSetting("Reindex Threshold");
		using (new Answers())
			Find<TabControl>(settings, "tabControl").SelectedIndex = 1;
		bool shrink = Find<CheckBox>(settings, "chkAutoShrink").Checked, close = Find<CheckBox>(settings, "chkAutoClose").Checked;
		// The database is detached after the panel has loaded, so applying the properties must
		// fail.
		Select("ActDiagDemo");
		using (new Answers())
			Menu("De&tach");
		Find<CheckBox>(settings, "chkAutoShrink").Checked = !shrink;
		Find<CheckBox>(settings, "chkAutoClose").Checked = !close;
		using (Answers answers = new Answers())
		{
			Find<Button>(settings, "btnApplyProperties").PerformClick();
			// One error box is expected for each property; afterwards both boxes must show the
			// state they had before.
			Assert.Equal(new[] { "ACT! -  ActDiagDemo", "ACT! -  ActDiagDemo" }, answers.Captions);
		}
		Assert.Equal(shrink, Find<CheckBox>(settings, "chkAutoShrink").Checked);
		Assert.Equal(close, Find<CheckBox>(settings, "chkAutoClose").Checked);
	}

	[Fact]
	public void NetworkPanelShowsTcpSettingsAndRunsItsToolsAndDialogs()
	{
		Assert.Equal("Static", Find<Label>(form, "portTypeLabel").Text);
		Assert.Equal("Enabled", Find<Label>(form, "protocolsEnabledLabel").Text);
		using (Answers answers = new Answers(DialogResult.OK, DialogResult.OK))
		{
			// The network panel's buttons have only designer names; each of the first two opens
			// one box answered OK.
			Find<Button>(form, "button3").PerformClick();
			Find<Button>(form, "button4").PerformClick();
			Assert.Equal(new[] { "Client Protocols", "Server Protocols" }, answers.Captions);
		}
		using (new Answers(f => { Child<TextBox>(f).Text = "1500"; Child<Button>(f).PerformClick(); }))
			Find<Button>(form, "button2").PerformClick();
		Assert.Equal("1500", Find<TextBox>(form, "tcpPortTextBox").Text);
		DataTable logins = null;
		// The grid's table is captured before the dialog is closed, since it is read after the
		// window is gone.
		using (new Answers(f => { logins = (DataTable)Child<DataGrid>(f).DataSource; f.Close(); }))
			Find<Button>(form, "button5").PerformClick();
		Assert.Contains(logins.Rows.Cast<DataRow>(), r => (string)r[0] == "ACTDIAG" && (string)r[1] == "Yes");
		using (Answers answers = new Answers())
		{
			Find<Button>(form, "button1").PerformClick();
			Assert.Equal(new[] { "Reset SQL Password", "Reset SQL Password" }, answers.Captions);
		}
		// After the password reset job, answered Yes twice, the main window is expected to be
		// hidden.
		Assert.False(form.Visible);
	}

	[Fact]
	public void NetworkPanelIsBuiltWhereTheTcpKeyIsAbsent()
	{
		// With the Tcp key deleted, the panel must still build and show an empty port.
		Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Microsoft\\Microsoft SQL Server\\ACT7\\MSSQLServer\\SuperSocketNetLib\\Tcp");
		using (EnableConfigsForm panel = new EnableConfigsForm(form, server.Connection))
		{
			Assert.Equal("", Find<TextBox>(panel, "tcpPortTextBox").Text);
			Assert.Equal("Static", Find<Label>(panel, "portTypeLabel").Text);
		}
	}

	/// <summary>
	/// Answers the message boxes a job shows, in turn (Yes once the list is used up), keeping their captions;
	/// hands any other modal window to the dialog handler.
	/// </summary>
	sealed class Answers : IDisposable
	{
		/// <summary>
		/// Captions of message boxes only, in the order they appeared.
		/// </summary>
		public readonly List<string> Captions = new List<string>();
		readonly Queue<DialogResult> answers;
		readonly Action<Form> dialog;
		/// <summary>
		/// Each form is handled once, although the timer sees it again on every tick while it stays
		/// open.
		/// </summary>
		readonly HashSet<Form> seen = new HashSet<Form>();
		/// <summary>
		/// A Windows Forms timer ticks on the UI thread inside the modal loop of the window that
		/// PerformClick opened, so it can answer while the job waits.
		/// </summary>
		readonly Timer timer = new Timer();

		public Answers(Action<Form> dialog, params DialogResult[] answers)
		{
			this.dialog = dialog;
			this.answers = new Queue<DialogResult>(answers);
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// A copy is iterated because answering or closing a form changes
				// Application.OpenForms during the loop.
				foreach (Form f in new ArrayList(Application.OpenForms))
				{
					if (!f.Visible || !f.Modal || !seen.Add(f))
						continue;
					// With the answers-only constructor the handler is null, so a test using it
					// must meet no modal window other than message boxes.
					if (f.GetType().Name != "MessageBoxForm")
						dialog(f);
					else
					{
						Captions.Add(f.Text);
						// Setting DialogResult on a modal form closes it; once the queue is empty
						// every further box gets Yes.
						f.DialogResult = this.answers.Count > 0 ? this.answers.Dequeue() : DialogResult.Yes;
					}
				}
			};
			timer.Start();
		}

		public Answers(params DialogResult[] answers) : this(null, answers)
		{
		}

		public void Dispose()
		{
			// Stops the polling; windows still open after this are not answered.
			timer.Dispose();
		}
	}
}
