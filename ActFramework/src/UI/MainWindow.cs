/*
 * Builds the main window with a File menu holding Exit, opens files named on a command line, and
 * on a second launch's notice asks the application to read that launch's arguments.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Act.UI
{
	/// <summary>
	/// The program's main window.
	/// </summary>
	internal partial class MainWindow : Form
	{
		private ActApplication actApp;

		public MainWindow(ActApplication actApp)
		{
			this.actApp = actApp;
			Text = "ACT!";
			Width = 800;
			Height = 600;
			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem file = new ToolStripMenuItem("&File");
			file.DropDownItems.Add("E&xit", null, delegate { Close(); });
			menu.Items.Add(file);
			Controls.Add(menu);
			MainMenuStrip = menu;
		}

		/// <summary>
		/// Opens each existing file among the arguments.
		/// </summary>
		public void OpenFiles(string[] args)
		{
			foreach (string arg in args)
			{
				// Arguments naming no existing file are skipped; with several files, the last
				// opened ends up in OpenedFile and the title.
				if (File.Exists(arg))
					OpenFile(arg);
			}
		}

		public string OpenedFile;

		private void OpenFile(string path)
		{
			OpenedFile = path;
			Text = "ACT! - " + Path.GetFileName(path);
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == ActApplication.WM_SHARED_COMMAND_LINE_INFO_READY)
				actApp.ReadSharedCommandLine();
			base.WndProc(ref m);
		}
	}
}
