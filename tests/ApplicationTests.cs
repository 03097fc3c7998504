using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Act.Shared.Diagnostics;
using Act.Shared.Licensing;
using Act.UI;
using Xunit;

public class ApplicationTests
{
	static readonly Type Program = typeof(global::Act.Application.Interop.ActApplicationInterop).Assembly.GetType("Act.Application.Act");
	static readonly string User = WindowsIdentity.GetCurrent().Name;

	static object Call(string method, params object[] args)
	{
		return Program.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
	}

	[Fact]
	public void StartOpensMainWindowAndClosingRemovesMarkers()
	{
		bool markerWhileRunning = false, windowShown = false;
		int exitCode = 0;
		Thread thread = new Thread(() =>
		{
			EventHandler idle = null;
			idle = delegate
			{
				System.Windows.Forms.Application.Idle -= idle;
				markerWhileRunning = (uint)Call("FindAtom", "ACTISRUNNING" + User) != 0;
				Form main = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MainWindow");
				windowShown = main != null && main.Visible;
				main?.Close();
			};
			System.Windows.Forms.Application.Idle += idle;
			exitCode = (int)Call("Main", (object)new[] { "-nosplash" });
		});
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
		Assert.True(thread.Join(60000));
		Assert.True(windowShown);
		Assert.True(markerWhileRunning);
		Assert.Equal(0u, (uint)Call("FindAtom", "ACTISRUNNING" + User));
		Assert.Equal(-1, exitCode);
	}

	[Fact]
	public void WithoutLicenceTierIsNeitherProfessionalNorStandard()
	{
		ProductTier tier = new LicenseManager().ProductTier;
		Assert.NotEqual(ProductTier.Professional, tier);
		Assert.NotEqual(ProductTier.Standard, tier);
	}

	[Fact]
	public void SecondLaunchArgumentsReachTheFirstCopyThroughDevCache()
	{
		string file = Path.GetTempFileName();
		ActApplication first = new ActApplication(null);
		Call("PassArgumentsToFirstInstance", (object)new[] { file });
		Message m = Message.Create(first.MainForm.Handle, ActApplication.WM_SHARED_COMMAND_LINE_INFO_READY, IntPtr.Zero, IntPtr.Zero);
		object[] args = { m };
		typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(first.MainForm, args);
		Assert.EndsWith(Path.GetFileName(file), first.MainForm.Text);
		first.MainForm.Dispose();
	}

	[Fact]
	public void PreloadExitsWithoutWindowAndLeavesNoMarker()
	{
		Process p = Process.Start(new ProcessStartInfo("mono", "Act.exe -preload") { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
		Assert.True(p.WaitForExit(60000));
		Assert.Equal(255, p.ExitCode);
		Assert.Equal(0u, (uint)Call("FindAtom", "ACTISRUNNING" + User));
	}

	[Fact]
	public void UnhandledErrorIsListedByTheLogViewer()
	{
		string text = "crash " + Guid.NewGuid();
		global::Act.Shared.Diagnostics.Trace.WriteLine(new InvalidOperationException(text), TraceCategory.Application, TraceLevel.Error);
		using (var viewer = new Viewer(true))
		{
			var list = (ListView)typeof(Viewer).GetField("lstview", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewer);
			Assert.Contains(list.Items.Cast<ListViewItem>(), i => i.SubItems[5].Text == text);
		}
	}
}
