/*
 * Starts the desktop application after deciding whether this process should run at all. A named
 * mutex from SingletonApp and per-user global atoms work together with any copy already running. A
 * second copy hands its arguments to the first, removes a sleeping marker, or waits for the other
 * copy to exit. Command-line switches then set static modes on ActApplication, the default font is
 * checked, a splash screen may appear and the message loop runs. The finally block removes the
 * atoms.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using Act.UI;
using Act.UI.Email;

using Act.Framework;

using Act.Shared.Utilities;
using Act.Shared.Licensing;
using Act.Shared.Diagnostics;
using Act.Shared.Diagnostics.DefectLogger;

using Act.Shared.Win32;

using System.Resources;
using System.Threading;
using System.Drawing;
using System.Globalization;
using System.Collections;
using System.Security.Principal;

using Act.Application.Interop;

using System.Configuration;

using Trace = Act.Shared.Diagnostics.Trace;

namespace Act.Application
{

	internal sealed class Act
	{
		/// <summary>
		/// Global atoms are system-wide named strings with a reference count; FindAtom returns 0
		/// when a name is absent, and the checks in Main test for that.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("kernel32",EntryPoint = "GlobalAddAtomW",CharSet = System.Runtime.InteropServices.CharSet.Unicode,SetLastError=true)]
		private static extern uint AddAtom(string name );
		[System.Runtime.InteropServices.DllImport("kernel32",EntryPoint = "GlobalFindAtomW",CharSet = System.Runtime.InteropServices.CharSet.Unicode,SetLastError=true)]
		private static extern uint FindAtom(string name );
		[System.Runtime.InteropServices.DllImport("kernel32",EntryPoint = "GlobalDeleteAtom",CharSet = System.Runtime.InteropServices.CharSet.Unicode,SetLastError=true)]
		private static extern uint DeleteAtom(uint atom);

		/// <summary>
		/// True unless the FastLoadEnabled app setting equals "false" in any letter case; a missing
		/// key makes ToUpper throw on null, and the catch turns that into true.
		/// </summary>
		public static bool FastLoadEnabled
		{
			get
			{
				try
				{
					return (ConfigurationSettings.AppSettings["FastLoadEnabled"].ToUpper() != "FALSE");
				}
				catch
				{
					return true;
				}
			}
		}

		private const string DISABLE_SPLASH_SWITCH = "-nosplash";
		private const string PRELOAD_SWITCH = "-preload";
		private const string STAY_RUNNING_SWITCH = "-stayrunning";
		private const string RERUN_STAY_RUNNING_SWITCH = "-rerunstayrunning";
		private const string LAUNCHED_BY_EMAIL = "-e";
		private const int WM_ACTIVATE = 0x0006;
        private const int WA_ACTIVE = 1;
		private const uint SPI_SETFOREGROUNDLOCKTIMEOUT = 0x2001;
		private static int DEFAULT_SLEEP_INTERVAL = 400;
		const string DISABLE_OFFICE_SWITCH = "-nooffice";
		private const string DISABLE_SHOW_STATUS = "-nostatus";

		/// <summary>
		/// Prefixes for per-user atom names: the running atom marks an instance in progress, and
		/// the sleeping atom marks one started in stay-running mode.
		/// </summary>
		static string atomString = "ACTISRUNNING";
		static string atomStringSleeping = "ACTISSLEEPING";
		
		/// <summary>
		/// Returned by Main on the font, fast-user-switching and normal-exit paths; the early exits
		/// taken by second instances return 0 instead.
		/// </summary>
		static int exitCode = -1;

		/// <summary>
		/// The main entry point for the application
		/// </summary>
		[STAThread()]
		public static int Main(string[] args)
		{
            bool bShowSplash = true;
			string wi = WindowsIdentity.GetCurrent().Name.ToString();
			wi = wi.Replace('\\','+');

			// With fast load off, a second instance quits at once, and the loop below makes even
			// the first instance quit when it is launched with a stay-running switch.
			if ((!FastLoadEnabled) && (!SingletonApp.IsFirstInstance()))
			{
				return 0;
			}
		
			if (!(FastLoadEnabled)) 
			{
				for (int i = 0 ; i < args.Length; i++)
				{
					if(args[i].Equals(Act.RERUN_STAY_RUNNING_SWITCH) || args[i].Equals(Act.STAY_RUNNING_SWITCH))
					{
						return 0;
					}
				}
			}

				// Another instance holds the mutex. If this user's sleeping atom exists, this
				// launch deletes it and exits; otherwise it forwards its arguments, or with
				// -rerunstayrunning it waits for the other process.
				if ( !SingletonApp.IsFirstInstance() )
				{
                    uint sleepingAtom = FindAtom(Act.atomStringSleeping + wi);
					if(sleepingAtom != 0)
					{
						// GlobalDeleteAtom only lowers the reference count, so deletion repeats
						// until the name is no longer found.
						while(FindAtom(Act.atomStringSleeping + wi) != 0)
						{
                            DeleteAtom(sleepingAtom);						
						}
						return 0;
					}
					else
					{
						bool rerunStayRunning = false;
						for(int i = 0 ; i < args.Length; i++)
						{		
							if(args[i].Equals(RERUN_STAY_RUNNING_SWITCH))
							{
								rerunStayRunning = true;
								ActApplication.StayRunning = true;
								bShowSplash = false;
								ActApplication.PreloadMode = true;
							}

						}
						if(rerunStayRunning)
						{
							// The count includes this process, so the wait ends once the other
							// copy has exited, and startup then continues as a stay-running
							// instance.
							while(GetActProcessCount() > 1 )
							{
								Thread.Sleep(DEFAULT_SLEEP_INTERVAL);
							}
						}
						else
						{
							// Activates the other window synchronously, then writes the arguments
							// and posts a notice; this copy then exits with 0.
							Act.ActivateFirstInstance();
							
							Act.PassArgumentsToFirstInstance(args);
							return 0;						
						}
					}
				}

			try
			{
				// Sets the foreground lock timeout to zero; any failure is ignored so that startup
				// continues.
				User32.SystemParametersInfo(SPI_SETFOREGROUNDLOCKTIMEOUT, 0, 0, 0);
			}
			catch (Exception )
			{
			}

			ActApplication actApp = null;
			SplashScreen splashScreen = null;

			bool bOpeningFile = false;

			string installedLanguageCulture = "en-us";//the default which is what we install

			Hashtable configurationHashTable;
			try
			{
				configurationHashTable = (Hashtable)ConfigurationSettings.GetConfig("Installation");

				if (configurationHashTable != null)
				{
					installedLanguageCulture = Convert.ToString(configurationHashTable["installedLanguage"]);
				}
			}
			catch(Exception)
			{
				//threw an exception, can't do much, so just ignore it
			}
			
			//Setting this so our licensing and installation stuff will work correctly if there are settings in there that need culture.
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(installedLanguageCulture);

			//reset...
			AysncThreadCultureInfo.ThreadUICultureInfo = Thread.CurrentThread.CurrentUICulture;

			// Switches match exactly and case-sensitively. An argument that is an existing file
			// path is tested before the stay-running switches and sets bOpeningFile.
			for (int i = 0 ; i < args.Length; i++)
			{	
				if(args[i].Equals(PRELOAD_SWITCH))
				{
					bShowSplash = false;
					ActApplication.PreloadMode = true;
				}

				//Launching the app from the message boxes (outlook or act) is also going
				//to disable the splash screen...
				if(args[i].Equals(DISABLE_SPLASH_SWITCH))
				{
					bShowSplash = false;
				}

				else if(args[i].Equals(DISABLE_OFFICE_SWITCH))
				{
					ActApplication.NoOffice = true;
				}

				else if(args[i].Equals(LAUNCHED_BY_EMAIL))
				{
					//First time we launch after email apps launched, will need to send email after
					//logon is complete...let's notify:
					EmailConnector.NotifyEmailWhenLoggedOn = true;
				}

				else if(args[i].Equals(DISABLE_SHOW_STATUS))
				{
					ActApplication.ShowStatus = false;
				}
                else if (File.Exists(args[i]))
                {
                    bOpeningFile = true;
                }			
				else if(args[i].Equals(Act.STAY_RUNNING_SWITCH))
				{
					ActApplication.StayRunning = true;
					bShowSplash = false;
					ActApplication.PreloadMode = true;
				}

				else if(args[i].Equals(Act.RERUN_STAY_RUNNING_SWITCH))
				{
					ActApplication.StayRunning = true;
					bShowSplash = false;
					ActApplication.PreloadMode = true;
				}

			}

			// Font substitutes another family when the requested one is not installed, so a name
			// mismatch or an exception means the resource font is absent, and startup ends with
			// exitCode.
			bool fontExists = false;
			ResourceManager rm = new ResourceManager(typeof(Act));
            try
            {
                string defaultFontName = rm.GetString("DefaultFont");
                Font font = new Font(defaultFontName, 10f);
                if ((null != font && font.Name == defaultFontName))
                {
                    fontExists = true;
                    font.Dispose();
                }
            }
            catch
            {
            }
			if(!fontExists)
			{
				MessageBox.Show(rm.GetString("DefaultFontNotPresent"), "ACT!", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return exitCode;
			}

			// Registers this user's atoms only when the plain user atom is absent; a running atom
			// without it stops startup with the fast-user-switching error. In stay-running mode
			// the sleeping atom is also added, and a later launch removes it instead of starting.
			if (FindAtom(wi) == 0)
			{
                if (FindAtom(Act.atomString + wi) != 0)
                {
                    MessageBox.Show(rm.GetString("FASTUSERSWITCHINGERROR"), "ACT!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return exitCode;
                }
                else
                {
                    AddAtom(Act.atomString + wi);
                    AddAtom(wi);
                    if(ActApplication.StayRunning)
                        AddAtom(Act.atomStringSleeping + wi);
                }					
			}
            
            // Tiers other than Professional or Standard leave the caption empty. The SplashScreen
            // constructor returns only after the image has been painted.
            if (bShowSplash)
            {
                ResourceManager rmSplashScreen = new ResourceManager(typeof(SplashScreen));
                Image splashImage = null;
                string captionString = "";
                LicenseManager licenseManager = new LicenseManager();

                splashImage = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "splash.jpg");
                switch (licenseManager.ProductTier)
                {
                    case ProductTier.Professional:
                        captionString = rm.GetString("ACT!2PfW");
                        break;
                    case ProductTier.Standard:
                        captionString = rm.GetString("ACT!2fW");
                        break;
                }

                splashScreen = new SplashScreen(splashImage, captionString);
            }
			
			try
			{
				// Handlers are attached before ActApplication is built, so failures during its
				// construction are also reported.
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
				System.Windows.Forms.Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

				if(!bOpeningFile)
					actApp = new ActApplication(splashScreen);
				else
					actApp = new ActApplication(splashScreen,args);
				
				new ActApplicationInterop();

				// Pure preload skips the message loop: -preload alone sets PreloadMode true and
				// StayRunning false, so Main goes straight to the finally block and returns.
				if(! ActApplication.PreloadMode || ActApplication.StayRunning)
				{
				
					// The loop runs only if IsFirstInstance succeeds again; a thread that already
					// owns the named mutex can acquire it again.
					SingletonApp.Run(actApp);
				}
			}
			catch(Exception e)
			{
				Trace.WriteLine(e, TraceCategory.Application, TraceLevel.Error);			
				ActApplication.ShowExceptionMessage(e);
				SubmitToSupportClient(e);
			}
			finally
			{
				// Each delete lowers the reference count by one, so these loops repeat until
				// neither the running atom nor the user atom is found.
				while(FindAtom(Act.atomString + wi) != 0)
				{
                    DeleteAtom(FindAtom(Act.atomString + wi));
				}
				while(Act.FindAtom(wi) != 0)
				{
					Act.DeleteAtom(Act.FindAtom(wi));
				}
				
				System.Diagnostics.Trace.Close();
			}
			
			return exitCode;
		}

		/// <summary>
		/// Does nothing for null or empty arguments. The array is written to DevCache before the
		/// message is posted, so it is already stored when WM_SHARED_COMMAND_LINE_INFO_READY
		/// arrives.
		/// </summary>
		public static void PassArgumentsToFirstInstance(string[] args) 
		{
			if(args == null || args.Length <= 0) 
			{
				return;
			}

			IntPtr hWnd = Act.GetFirstInstanceMainWindow();
			DevCache cache = new DevCache();
			cache.WriteObject("ACT! Command Line Info", args);

			User32.PostMessage(hWnd, ActApplication.WM_SHARED_COMMAND_LINE_INFO_READY, 0, 0);
		}
		
		/// <summary>
		/// SendMessage waits until the other window has handled WM_ACTIVATE; nothing is sent when
		/// no other instance window is found.
		/// </summary>
		public static void ActivateFirstInstance() 
		{
			IntPtr hWnd = Act.GetFirstInstanceMainWindow();
			if(hWnd != IntPtr.Zero) 
			{
				User32.SendMessage(hWnd, Act.WM_ACTIVATE, Act.WA_ACTIVE, IntPtr.Zero); 
			}
		}

		private static int GetActProcessCount()
		{
			
			string procName = Process.GetCurrentProcess().ProcessName;
			Process[] processes = Process.GetProcessesByName(procName);
			return processes.Length;
			
		}
		/// <summary>
		/// Returns IntPtr.Zero when this is the only process of its name. Otherwise index 0 is used
		/// unless it is this process, in which case index 1 is used; with three copies either of
		/// the other two may be chosen. MainWindowHandle is zero when that process has no main
		/// window.
		/// </summary>
		public static IntPtr GetFirstInstanceMainWindow() 
		{
			string procName = Process.GetCurrentProcess().ProcessName;
			Process[] processes = Process.GetProcessesByName(procName);

			if(processes.Length > 1) 
			{
				Process currProcess = Process.GetCurrentProcess();

				// The first item in the array is not always the first instance of the act process.
				// Check if the first item is the current running process(second instance) and 
				// return the second item as the first instance main window handle
				
				int iFirstInstanceIndex = 0;
				if(processes[0].Id == currProcess.Id) 
				{
					iFirstInstanceIndex = 1;
				}

				return processes[iFirstInstanceIndex].MainWindowHandle;
			}

			return System.IntPtr.Zero;

		}
		
		/// <summary>
		/// Receives exceptions from any thread that reach the AppDomain; it logs the stack trace,
		/// then asks the user about a defect report.
		/// </summary>
		private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			
			Trace.WriteLine(((Exception)e.ExceptionObject).StackTrace, TraceCategory.Application, TraceLevel.Error);
			SubmitToSupportClient(e.ExceptionObject as Exception);
		}

		/// <summary>
		/// Only a Yes answer opens LogDefectDialog, which is given the exception and the version of
		/// the assembly defining ActFramework.
		/// </summary>
		private static void SubmitToSupportClient(Exception exception)
		{
			ResourceManager rm = new ResourceManager(typeof(Act));

			if(DialogResult.Yes == 
				MessageBox.Show(rm.GetString("UnhandledErrorText"), rm.GetString("UnhandledErrorCaption"),MessageBoxButtons.YesNo,MessageBoxIcon.Error))
			{
				LogDefectDialog dlg = new LogDefectDialog();
				dlg.DefectException = exception;
				dlg.BuildVersion = typeof(ActFramework).Assembly.GetName().Version.ToString();
				dlg.ShowDialog();
			}
		}
		/// <summary>
		/// Handles exceptions that escape Windows Forms handlers on the UI thread; after a lockout,
		/// a general network-problem message replaces the exception text.
		/// </summary>
		private static void Application_ThreadException(object sender,ThreadExceptionEventArgs e)
		{
			if(!ActApplication.WasLockedOut)
			{
				ActApplication.ShowExceptionMessage(e.Exception);
							
			}
			else
			{
				ActApplication.ShowGeneralNetworkProblemsException();
			}
		}
	}//class

}//namespace
