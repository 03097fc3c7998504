/*
 * Adds database conversion and logon to the File menu; each command gathers its inputs through
 * Prompt, a modal dialog built in code, hands them to the application, and on success shows the
 * database in the window title, while any exception becomes an error box and leaves the title
 * unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Act.UI
{
	/// <summary>
	/// The main window's database commands: convert an old database into a new one on the server, log on.
	/// </summary>
	internal partial class MainWindow
	{
		/// <summary>
		/// MainMenuStrip.Items[0] is the File menu the constructor builds, so inserting at 0 and 1
		/// puts these commands above Exit.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			ToolStripMenuItem file = (ToolStripMenuItem)MainMenuStrip.Items[0];
			file.DropDownItems.Insert(0, new ToolStripMenuItem("&Convert Database...", null, delegate { ConvertDatabase(); }));
			file.DropDownItems.Insert(1, new ToolStripMenuItem("&Log On...", null, delegate { LogOn(); }));
			base.OnLoad(e);
		}

		private void ConvertDatabase()
		{
			string[] values = Prompt("Convert Database", "Old database:", "User name:", "Password:", "New database:");
			if (values == null)
				return;
			try
			{
				// Values arrive in label order, so index 3 is the new database, which also names
				// the title.
				actApp.ActFramework.Convert(values[0], values[1], values[2], values[3]);
				Text = "ACT! - converted " + values[3];
			}
			catch (Exception ex)
			{
				ActApplication.ShowExceptionMessage(ex);
			}
		}

		private void LogOn()
		{
			string[] values = Prompt("Log On", "Database:", "User name:", "Password:");
			if (values == null)
				return;
			try
			{
				actApp.LogOn(values[0], values[1], values[2]);
				Text = "ACT! - " + values[0] + " (" + values[1] + ")";
			}
			catch (Exception ex)
			{
				ActApplication.ShowExceptionMessage(ex);
			}
		}

		// Asks for one text a label; null when cancelled. A label starting "Password" hides its text.
		private string[] Prompt(string title, params string[] labels)
		{
			using (Form dlg = new Form())
			{
				dlg.Text = title;
				dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
				// Each row takes 30 pixels and the buttons 50: with three labels the client area
				// is 140 high and the buttons sit at y 105.
				dlg.ClientSize = new Size(420, 30 * labels.Length + 50);
				TextBox[] boxes = new TextBox[labels.Length];
				for (int i = 0; i < labels.Length; i++)
				{
					dlg.Controls.Add(new Label { Text = labels[i], Location = new Point(10, 13 + 30 * i), AutoSize = true });
					boxes[i] = new TextBox { Location = new Point(110, 10 + 30 * i), Width = 300, UseSystemPasswordChar = labels[i].StartsWith("Password") };
					dlg.Controls.Add(boxes[i]);
				}
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(250, 30 * labels.Length + 15) };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(335, 30 * labels.Length + 15) };
				dlg.Controls.Add(ok);
				dlg.Controls.Add(cancel);
				dlg.AcceptButton = ok;
				dlg.CancelButton = cancel;
				// Any result other than OK returns null, so callers must check it before indexing
				// the values.
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return null;
				return Array.ConvertAll(boxes, b => b.Text);
			}
		}
	}
}
