using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Act.Shared.Utilities;
using Act.Shared.Win32;

namespace Act.UI
{
	/// <summary>
	/// A plug-in the program loads at start (assemblies named in the Plugins setting, beside the
	/// exe): OnLoad before any logon or conversion, OnUnLoad on exit.
	/// </summary>
	public interface IPlugin
	{
		void OnLoad(ActApplication actApp);
		void OnUnLoad();
	}

	/// <summary>
	/// The running program: its framework, its plug-ins and its main window.
	/// </summary>
	public partial class ActApplication : ApplicationContext
	{
		/// <summary>
		/// Posted by a second launch once it has written its arguments to the DevCache.
		/// </summary>
		public const int WM_SHARED_COMMAND_LINE_INFO_READY = (int)WM.USER + 0x101;
		private const string COMMAND_LINE_KEY = "ACT! Command Line Info";
		private const string NETWORK_PROBLEMS_TEXT = "The connection to the database was lost because of a network problem. Please try again later.";

		public static bool StayRunning;
		public static bool PreloadMode;
		public static bool NoOffice;
		public static bool ShowStatus = true;
		public static bool WasLockedOut;

		private IDisposable splash;
		private Act.Framework.ActFramework actFramework = new Act.Framework.ActFramework();
		private ArrayList plugins = new ArrayList();

		public ActApplication(IDisposable splash) : this(splash, null)
		{
		}

		public ActApplication(IDisposable splash, string[] args)
		{
			this.splash = splash;
			LoadPlugins();
			// A preload (and a stay-running copy) builds the application without a window.
			if (!PreloadMode)
			{
				MainWindow window = new MainWindow(this);
				MainForm = window;
				if (args != null)
					window.OpenFiles(args);
			}
			if (this.splash != null)
			{
				this.splash.Dispose();
				this.splash = null;
			}
		}

		public Act.Framework.ActFramework ActFramework
		{
			get { return actFramework; }
		}

		public event EventHandler AfterLogon;

		internal void OnAfterLogon()
		{
			if (AfterLogon != null)
				AfterLogon(this, EventArgs.Empty);
		}

		/// <summary>
		/// Reads the arguments a second launch left in the DevCache and opens the files they name.
		/// </summary>
		internal void ReadSharedCommandLine()
		{
			string[] args = new DevCache().ReadObject(COMMAND_LINE_KEY) as string[];
			if (args != null && MainForm != null)
				((MainWindow)MainForm).OpenFiles(args);
		}

		private void LoadPlugins()
		{
			string names = ConfigurationManager.AppSettings["Plugins"];
			if (names == null)
				return;
			foreach (string name in names.Split(';'))
			{
				if (name.Trim().Length == 0)
					continue;
				Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name.Trim()));
				foreach (Type type in assembly.GetTypes())
				{
					if (typeof(IPlugin).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract)
					{
						IPlugin plugin = (IPlugin)Activator.CreateInstance(type);
						plugin.OnLoad(this);
						plugins.Add(plugin);
					}
				}
			}
		}

		protected override void ExitThreadCore()
		{
			foreach (IPlugin plugin in plugins)
				plugin.OnUnLoad();
			plugins.Clear();
			base.ExitThreadCore();
		}

		public static void ShowExceptionMessage(Exception e)
		{
			MessageBox.Show(e.Message, "ACT!", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void ShowGeneralNetworkProblemsException()
		{
			MessageBox.Show(NETWORK_PROBLEMS_TEXT, "ACT!", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
