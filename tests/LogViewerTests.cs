/*
 * Exercises the log viewer form against a log written through Trace. Each test writes entries,
 * opens a Viewer, drives it by calling its private toolbar and menu handlers through reflection,
 * and reads its private controls the same way. The constructor points XDG_CONFIG_HOME at a new
 * temporary directory for the log, and Dispose restores the variable and deletes that directory.
 * Message boxes and print previews that would block the test are closed or driven from a WinForms
 * Timer, whose ticks run while their modal loop pumps messages.
 */
using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Act.Shared.Diagnostics;
using Xunit;
using Trace = Act.Shared.Diagnostics.Trace;

public class LogViewerTests : IDisposable
{
	// The log lives under ApplicationData, which Mono takes from XDG_CONFIG_HOME.
	readonly string config = Path.Combine(Path.GetTempPath(), "logviewer-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Field initializers run before the constructor body, so this holds the caller's value, null
	/// included, for Dispose to put back; SetEnvironmentVariable with null removes the variable.
	/// </summary>
	readonly string saved = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

	public LogViewerTests() { Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config); }

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", saved);
		Directory.Delete(config, true);
	}

	/// <summary>
	/// Reads a private instance field by name; a field that does not exist makes GetField return
	/// null and this throw NullReferenceException, and a wrong T throws InvalidCastException.
	/// </summary>
	static T Get<T>(Viewer v, string field) { return (T)typeof(Viewer).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(v); }

	static void Click(Viewer v, string button)
	{
		// Calls the toolbar handler as a click would, with a null sender and args carrying the
		// button object read from the named field, so the handler can tell which button it got.
		typeof(Viewer).GetMethod("toolBar_ButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(v, new object[] { null, new ToolBarButtonClickEventArgs(Get<ToolBarButton>(v, button)) });
	}

	/// <summary>
	/// Writes four entries, one each at Info, Warning, Error and Verbose; the error comes from a
	/// thrown and caught exception, so its row carries a stack trace naming WriteLog.
	/// </summary>
	static void WriteLog()
	{
		Trace.WriteLine("started", TraceCategory.Application, TraceLevel.Info);
		Trace.WriteLine("disk nearly full", TraceCategory.Application, TraceLevel.Warning);
		try { throw new InvalidOperationException("boom"); }
		catch (Exception e) { Trace.WriteLine(e, TraceCategory.Application, TraceLevel.Error); }
		Trace.WriteLine("closed", TraceCategory.Application, TraceLevel.Verbose);
	}

	static Viewer Open(bool showLast)
	{
		Viewer v = new Viewer(showLast);
		v.Show();
		// Lets the form handle its pending load and paint messages before the test reads its
		// controls.
		Application.DoEvents();
		return v;
	}

	[Fact]
	public void ListsTheLogSelectsTheLastAndRereadsOnRefresh()
	{
		WriteLog();
		using (Viewer v = Open(true))
		{
			ListView list = Get<ListView>(v, "lstview");
			Assert.Equal(4, list.Items.Count);
			// Info and Verbose both show image 1, Warning 2, Error 3.
			Assert.Equal(new[] { 1, 2, 3, 1 }, new[] { list.Items[0].ImageIndex, list.Items[1].ImageIndex, list.Items[2].ImageIndex, list.Items[3].ImageIndex });
			ListViewItem error = list.Items[2];
			Assert.Equal("Error", error.SubItems[0].Text);
			// Columns as the asserts read them: 0 level, 1 kind, 4 category, 5 message, 6 stack
			// trace.
			Assert.Equal("Exception", error.SubItems[1].Text);
			Assert.Equal("Application", error.SubItems[4].Text);
			Assert.Equal("boom", error.SubItems[5].Text);
			Assert.Contains("WriteLog", error.SubItems[6].Text);
			Assert.Equal("closed", list.Items[3].SubItems[5].Text);
			// Opened with showLast true, so the last entry is selected and its text is shown in
			// txtMsg.
			Assert.True(list.Items[3].Selected);
			Assert.Contains("closed", Get<TextBox>(v, "txtMsg").Text);
			Assert.Equal("4 log messages", Get<StatusBar>(v, "statbar").Text);

			// Written after the viewer loaded the log, so only the refresh click brings it in, as
			// the fifth row.
			Trace.WriteLine("appended", TraceCategory.Application, TraceLevel.Info);
			Click(v, "tlbbutrefresh");
			Assert.Equal(5, list.Items.Count);
			Assert.Equal("appended", list.Items[4].SubItems[5].Text);
		}
	}

	[Fact]
	public void ExportsTheLogAsAnHtmlTable()
	{
		WriteLog();
		using (Viewer v = Open(false))
		using (Timer dismiss = new Timer())
		{
			// Mono cannot hand the exported file to a browser and says so in a message box.
			dismiss.Interval = 100;
			// Every 100 ms closes the first open form that is not the viewer, so the message box
			// returns and the click in Click can finish.
			dismiss.Tick += delegate { foreach (Form f in Application.OpenForms) if (f != v) { f.Close(); break; } };
			dismiss.Start();
			Click(v, "tlbbutHTML");
		}
		string html = File.ReadAllText(Path.GetDirectoryName(Trace.LogFile) + Path.DirectorySeparatorChar + "ACTLOG.HTM");
		Assert.Contains("<td>Warning</td><td>Message</td>", html);
		Assert.Contains("<td>boom</td><td>System.InvalidOperationException</td>", html);
		// Splitting on "<tr>" yields one more piece than there are rows, hence the minus one: five
		// rows for four entries.
		Assert.Equal(5, html.Split(new[] { "<tr>" }, StringSplitOptions.None).Length - 1);
	}

	[Fact]
	public void PrintPanePrintsOnlyTheSelectedEntry()
	{
		Assert.True(PrinterSettings.InstalledPrinters.Count > 0, "no printer: .ci/run starts CUPS with a PDF queue");
		// Eighty entries fill two pages, as the last assert expects.
		for (int i = 0; i < 80; i++)
			Trace.WriteLine("entry " + i, TraceCategory.Application, TraceLevel.Info);
		using (Viewer v = Open(true))
		{
			PrintDocument pd = Get<PrintDocument>(v, "pd");
			// Renders pages into memory instead of a printer, so the page count can be read back.
			PreviewPrintController preview = new PreviewPrintController();
			pd.PrintController = preview;
			typeof(Viewer).GetMethod("menuItemPrintPane_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(v, new object[] { null, EventArgs.Empty });
			// One page even though the list fills two, since the print pane prints only the
			// selected entry.
			Assert.Single(preview.GetPreviewPageInfo());
			// The list's own printing is back in place afterwards: 80 entries take two pages.
			pd.Print();
			Assert.Equal(2, preview.GetPreviewPageInfo().Length);
		}
	}

	[Fact]
	public void PrintFromThePreviewPrintsEveryPage()
	{
		Assert.True(PrinterSettings.InstalledPrinters.Count > 0, "no printer: .ci/run starts CUPS with a PDF queue");
		for (int i = 0; i < 80; i++)
			Trace.WriteLine("entry " + i, TraceCategory.Application, TraceLevel.Info);
		PreviewPrintController printed = new PreviewPrintController();
		using (Viewer v = Open(true))
		using (Timer print = new Timer())
		{
			PrintDocument pd = Get<PrintDocument>(v, "pd");
			int rendered = 0;
			// EndPrint fires once the preview has rendered its pages; the timer waits for that
			// before printing.
			pd.EndPrint += delegate { rendered++; };
			// Once the preview has drawn its pages, print as the preview's Print button does, then close it.
			print.Interval = 100;
			// Runs inside the preview dialog's modal loop: it stops itself, swaps in a fresh
			// controller, prints the whole document and closes the dialog so
			// menuItemPrintPreview_Click returns.
			print.Tick += delegate
			{
				if (rendered == 0) return;
				print.Stop();
				pd.PrintController = printed;
				pd.Print();
				foreach (Form f in Application.OpenForms) if (f is PrintPreviewDialog) { f.Close(); break; }
			};
			print.Start();
			typeof(Viewer).GetMethod("menuItemPrintPreview_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(v, new object[] { null, EventArgs.Empty });
		}
		Assert.Equal(2, printed.GetPreviewPageInfo().Length);
	}
}
