using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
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
				windowShown = System.Windows.Forms.Application.OpenForms.Count == 1 && System.Windows.Forms.Application.OpenForms[0].Visible;
				System.Windows.Forms.Application.OpenForms[0].Close();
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
	public void DefectDialogSendReachesTheErrorLogService()
	{
		using (var listener = new HttpListener())
		{
			listener.Prefixes.Add("http://localhost:8732/LogService/");
			listener.Start();
			string received = null;
			var serve = new Thread(() =>
			{
				var ctx = listener.GetContext();
				received = new StreamReader(ctx.Request.InputStream).ReadToEnd();
				byte[] reply = System.Text.Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><LogErrorResponse xmlns=\"http://errorlog.example\" /></soap:Body></soap:Envelope>");
				ctx.Response.ContentType = "text/xml; charset=utf-8";
				ctx.Response.OutputStream.Write(reply, 0, reply.Length);
				ctx.Response.Close();
			});
			serve.Start();
			// The setting that points the client at this machine (Act.exe.config holds it for the program).
			var settings = System.Configuration.ConfigurationManager.AppSettings;
			typeof(System.Collections.Specialized.NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(settings, false);
			settings["ErrorLogServiceUrl"] = "http://localhost:8732/LogService/ErrorLogService.asmx";
			using (var dlg = new LogDefectDialog())
			{
				dlg.DefectException = new InvalidOperationException("defect-text");
				dlg.BuildVersion = "1.2.3.4";
				dlg.Show();
				dlg.Controls.OfType<Button>().First(b => b.Text == "&Send").PerformClick();
				Assert.Equal(DialogResult.OK, dlg.DialogResult);
			}
			Assert.True(serve.Join(10000));
			Assert.Contains("defect-text", received);
			Assert.Contains("1.2.3.4", received);
		}
	}
}
