/*
 * Drives the Act application assembly, both in this process and as child processes under mono, to
 * check start-up, hand-over between copies, the atom markers a running copy leaves, licensing, the
 * log viewer and defect reporting. Static members of the Act.Application.Act type, such as Main,
 * FindAtom and DeleteAtom, are reached by reflection through Call. A named mutex marks a running
 * copy: RunMain releases the holds Main leaves, and LaunchWhileFirstCopyRuns holds the mutex so a
 * launch on another thread finds a first copy. Tests that start Act.exe remove in finally blocks
 * any markers a killed process leaves.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Act.Shared.Diagnostics;
using Act.Shared.Diagnostics.DefectLogger;
using Act.Shared.Licensing;
using Act.UI;
using Xunit;

public class ApplicationTests
{
	/// <summary>
	/// Resolved from the assembly that holds ActApplicationInterop. Call uses it to reach static
	/// members of any visibility.
	/// </summary>
	static readonly Type Program = typeof(global::Act.Application.Interop.ActApplicationInterop).Assembly.GetType("Act.Application.Act");
	// Act.exe names its atoms with the user name, the domain separator replaced.
	static readonly string User = WindowsIdentity.GetCurrent().Name.Replace('\\', '+');

	/// <summary>
	/// Invokes a static method by name with a null target. A name that isn't found makes GetMethod
	/// return null, and the Invoke then throws.
	/// </summary>
	static object Call(string method, params object[] args)
	{
		return Program.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
	}

	/// <summary>
	/// The tests take this mutex to make a launch find a first copy running.
	/// </summary>
	const string MutexName = "ACT! Application SingletonApp Mutex";

	// Runs Main on this thread, then lets go of the mutex as the ending process would (an ending thread would abandon it).
	static int RunMain(params string[] args)
	{
		// The cast requires Main to return an int, which is used as the exit code.
		int exitCode = (int)Call("Main", (object)args);
		// ReleaseMutex throws ApplicationException once this thread no longer owns the mutex, so
		// the loop drops every hold Main left, however many there are.
		using (Mutex running = new Mutex(false, MutexName))
			try { while (true) running.ReleaseMutex(); }
			catch (ApplicationException) { }
		return exitCode;
	}

	[Fact]
	public void StartOpensMainWindowAndClosingRemovesMarkers()
	{
		bool markerWhileRunning = false, windowShown = false;
		int exitCode = 0;
		// Main runs a message loop, so the checks run from its first Idle event on the same
		// thread. Closing the main window there lets Main return.
		Thread thread = new Thread(() =>
		{
			EventHandler idle = null;
			idle = delegate
			{
				// Unsubscribes at once so later idle events don't repeat the checks after the
				// window has closed.
				System.Windows.Forms.Application.Idle -= idle;
				// A nonzero atom means the running marker exists while the window is up.
				markerWhileRunning = (uint)Call("FindAtom", "ACTISRUNNING" + User) != 0;
				Form main = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MainWindow");
				windowShown = main != null && main.Visible;
				main?.Close();
			};
			System.Windows.Forms.Application.Idle += idle;
			exitCode = RunMain("-nosplash");
		});
		// A Windows Forms UI thread needs a single-threaded apartment.
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
		// The 60 second bound keeps a hung message loop from stalling the run.
		Assert.True(thread.Join(60000));
		Assert.True(windowShown);
		Assert.True(markerWhileRunning);
		// Once Main has returned, the running marker must be gone and the exit code must be -1.
		Assert.Equal(0u, (uint)Call("FindAtom", "ACTISRUNNING" + User));
		Assert.Equal(-1, exitCode);
	}

	[Fact]
	public void WithoutLicenceTierIsNeitherProfessionalNorStandard()
	{
		// With no licence installed, LicenseManager must not report either of these tiers.
		ProductTier tier = new LicenseManager().ProductTier;
		Assert.NotEqual(ProductTier.Professional, tier);
		Assert.NotEqual(ProductTier.Standard, tier);
	}

	[Fact]
	public void SecondLaunchArgumentsReachTheFirstCopyThroughDevCache()
	{
		string file = Path.GetTempFileName();
		// Builds the first copy in this process without running Main, so its form can be driven
		// directly.
		ActApplication first = new ActApplication(null);
		// The second launch gets the temp file's name, ends with 0, and leaves its arguments for
		// the first copy.
		Assert.Equal(0, LaunchWhileFirstCopyRuns(file));
		// The ready message is passed straight to WndProc by reflection, which handles it
		// synchronously with no message loop. The form then reads the handed-over arguments and
		// ends its title with the file name.
		Message m = Message.Create(first.MainForm.Handle, ActApplication.WM_SHARED_COMMAND_LINE_INFO_READY, IntPtr.Zero, IntPtr.Zero);
		object[] args = { m };
		typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(first.MainForm, args);
		Assert.EndsWith(Path.GetFileName(file), first.MainForm.Text);
		first.MainForm.Dispose();
	}

	// Mono's named mutex is per process: this thread holds it for the first copy and the later launch runs on another.
	static int LaunchWhileFirstCopyRuns(params string[] args)
	{
		// Taking the mutex on this thread makes the launch on the other thread find a first copy.
		using (Mutex running = new Mutex(false, MutexName))
		{
			try { Assert.True(running.WaitOne(10000)); }
			catch (AbandonedMutexException) { }
			// -2 remains if Main hasn't returned when the join times out.
			int exitCode = -2;
			Thread launch = new Thread(() => exitCode = (int)Call("Main", (object)args));
			launch.Start();
			bool ended = launch.Join(30000);
			// Released before the assertion so a failed launch doesn't leave this thread holding
			// the mutex.
			running.ReleaseMutex();
			Assert.True(ended);
			return exitCode;
		}
	}

	[Fact]
	public void StayRunningLeavesTheSleepingMarkerThatALaterLaunchRemoves()
	{
		// Act.exe runs under mono in a separate process, started in the test output folder; its
		// atoms are the only state the test can see.
		Process stay = Process.Start(new ProcessStartInfo("mono", "Act.exe -stayrunning") { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
		try
		{
			// Polls every 100 ms, at most 300 times or about 30 seconds, for the sleeping marker.
			for (int i = 0; i < 300 && (uint)Call("FindAtom", "ACTISSLEEPING" + User) == 0; i++)
				Thread.Sleep(100);
			Assert.NotEqual(0u, (uint)Call("FindAtom", "ACTISSLEEPING" + User));
			// A later launch that finds the sleeping copy returns 0 and removes its marker.
			Assert.Equal(0, LaunchWhileFirstCopyRuns());
			Assert.Equal(0u, (uint)Call("FindAtom", "ACTISSLEEPING" + User));
		}
		finally
		{
			stay.Kill();
			// Waits for the exit so the markers are removed only after the copy has gone. Each
			// marker is deleted repeatedly until FindAtom returns 0.
			stay.WaitForExit();
			// The killed copy never reached its finally block: take its running markers away.
			foreach (string marker in new[] { "ACTISRUNNING" + User, User, "ACTISSLEEPING" + User })
				while ((uint)Call("FindAtom", marker) != 0)
					Call("DeleteAtom", (uint)Call("FindAtom", marker));
		}
	}

	[Fact]
	public void PreloadExitsWithoutWindowAndLeavesNoMarker()
	{
		Process p = Process.Start(new ProcessStartInfo("mono", "Act.exe -preload") { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
		Assert.True(p.WaitForExit(60000));
		// -preload must end within the minute with exit code 255 and leave no running marker.
		Assert.Equal(255, p.ExitCode);
		Assert.Equal(0u, (uint)Call("FindAtom", "ACTISRUNNING" + User));
	}

	[Fact]
	public void UnhandledErrorIsListedByTheLogViewer()
	{
		string text = "crash " + Guid.NewGuid();
		// The GUID makes the message unique, so only this test's entry can match.
		global::Act.Shared.Diagnostics.Trace.WriteLine(new InvalidOperationException(text), TraceCategory.Application, TraceLevel.Error);
		using (var viewer = new Viewer(true))
		{
			// lstview is the viewer's private list. Sub-item 5 of each row holds the message text.
			var list = (ListView)typeof(Viewer).GetField("lstview", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewer);
			Assert.Contains(list.Items.Cast<ListViewItem>(), i => i.SubItems[5].Text == text);
		}
	}

	/// <summary>
	/// Runs inside the separate domain. It reads the text passed in with SetData, clicks Send by
	/// reflection, and passes the dialog result back through the domain's data.
	/// </summary>
	static void SendDefectReport()
	{
		LogDefectDialog dlg = new LogDefectDialog();
		dlg.DefectException = new InvalidOperationException((string)AppDomain.CurrentDomain.GetData("text"));
		// The reported build version is the framework assembly's version.
		dlg.BuildVersion = typeof(global::Act.Framework.ActFramework).Assembly.GetName().Version.ToString();
		typeof(LogDefectDialog).GetMethod("sendButton_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dlg, new object[] { null, EventArgs.Empty });
		AppDomain.CurrentDomain.SetData("result", dlg.DialogResult);
	}

	[Fact]
	public void DefectDialogSendReachesTheErrorLogService()
	{
		// tests/App.config points ErrorLogServiceUrl at port 8739 on this machine.
		string log = Path.GetTempFileName(), text = "defect " + Guid.NewGuid();
		// The script path is resolved relative to the test output folder, three levels up.
		string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/ErrorLogService/errorlogservice.py"));
		// Starts the Python error log service on port 8739, writing what it receives into the temp
		// log file.
		Process service = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" 8739 " + log) { UseShellExecute = false });
		try
		{
			// Tries to connect up to 100 times, 100 ms apart, so the send only starts once the
			// service is listening.
			for (int i = 0; i < 100; i++)
			{
				try { new TcpClient("127.0.0.1", 8739).Close(); break; }
				catch (SocketException) { Thread.Sleep(100); }
			}
			// Making the SOAP client leaves Mono's appSettings empty for the rest of the domain: the send runs in its own.
			AppDomain domain = AppDomain.CreateDomain("defect", null, AppDomain.CurrentDomain.SetupInformation);
			// The defect text crosses into the new domain through its data slots.
			domain.SetData("text", text);
			// A failed send shows a modal error box: the click runs on a background thread so it cannot hang the run.
			Thread thread = new Thread(() => domain.DoCallBack(SendDefectReport));
			// As a background thread it can't keep the process alive if the send hangs behind an
			// error box.
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			Assert.True(thread.Join(30000), "the send showed an error");
			// The result is read before the unload, since the domain's data goes with it.
			DialogResult result = (DialogResult)domain.GetData("result");
			AppDomain.Unload(domain);
			Assert.Equal(DialogResult.OK, result);
			// The log holding the unique text shows that the report reached the service.
			Assert.Contains(text, File.ReadAllText(log));
		}
		finally
		{
			// The service is killed whether the test passed or failed, so it doesn't keep holding
			// port 8739.
			service.Kill();
		}
	}
}
