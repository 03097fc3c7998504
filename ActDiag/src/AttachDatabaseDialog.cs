/*
 * Lists the .mdf files of the server's data folder and returns the chosen file's full path through
 * SelectedFile.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ActDiag
{
	/// <summary>
	/// Picks a database file of the server's data folder to attach; SelectedFile stays empty when none is chosen.
	/// </summary>
	public class AttachDatabaseDialog : Form
	{
		private ListBox files = new ListBox();
		private string selectedFile = string.Empty;

		public AttachDatabaseDialog()
		{
			// This is null when the registry holds no data root; the list then stays empty.
			string folder = DatabasesControl.DataFolderPath;
			if (folder != null && Directory.Exists(folder))
			{
				// Only the file names are shown. Attach rebuilds the path, e.g. "D:\Data" and
				// "act.mdf" give "D:\Data\act.mdf".
				foreach (string file in Directory.GetFiles(folder, "*.mdf"))
					files.Items.Add(Path.GetFileName(file));
			}
			files.SetBounds(8, 8, 304, 160);
			Button ok = new Button();
			ok.Text = "Attach";
			ok.SetBounds(156, 176, 75, 23);
			ok.Click += delegate
			{
				// With nothing selected the dialog still returns OK, so callers must test
				// SelectedFile for an empty string.
				if (files.SelectedItem != null)
					selectedFile = folder + "\\" + files.SelectedItem;
				DialogResult = DialogResult.OK;
			};
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(237, 176, 75, 23);
			Controls.AddRange(new Control[] { files, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new System.Drawing.Size(320, 208);
			Text = "Attach Database";
		}

		public string SelectedFile
		{
			get { return selectedFile; }
		}
	}
}
