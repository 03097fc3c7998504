/*
 * Detects one running copy with a named mutex. IsFirstInstance tries to take the mutex without
 * waiting, and Run starts the Windows Forms message loop only when that succeeds, releasing and
 * closing the mutex on application exit.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Act.Application
{
	sealed class SingletonApp
	{
		private SingletonApp(){}

		static Mutex mutex;

		public static void Run(ApplicationContext context)
		{
			if(IsFirstInstance())
			{
				// close mutex on application exit
				System.Windows.Forms.Application.ApplicationExit += new EventHandler(OnApplicationExit);
				
				System.Windows.Forms.Application.Run(context);
			}
		}

		public static void Run(Form startupForm)
		{
			if(IsFirstInstance())
			{
				// close mutex on application exit
				System.Windows.Forms.Application.ApplicationExit += new EventHandler(OnApplicationExit);
				
				System.Windows.Forms.Application.Run(startupForm);
			}
		}

		public static bool IsFirstInstance()
		{		
			mutex = new Mutex(false, "ACT! Application SingletonApp Mutex");
			
			bool mutexOwned = false;
			
			// A zero timeout returns false at once when another process holds the mutex.
			mutexOwned = mutex.WaitOne(TimeSpan.Zero, false);
			
			return mutexOwned;
		}

		private static void OnApplicationExit(object sender, EventArgs e)
		{
			mutex.ReleaseMutex();
			mutex.Close();
		}
	}

}
