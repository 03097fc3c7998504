using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace ActDiag
{
	/// <summary>
	/// The database logon: asks for a user of the database and checks the password against the database's
	/// TBL_USER row (password enciphered with the program's cipher). On success the connection stays in that
	/// database; LoggedOnUser is the user who logged on (null until one did), IsAdministrator whether the user is a database administrator.
	/// </summary>
	internal class DatabaseLogonDialog : Form
	{
		internal string LoggedOnUser;
		internal bool IsAdministrator;
		private SqlConnection connection;
		private string databaseName;
		private TextBox userTextBox = new TextBox();
		private TextBox passwordTextBox = new TextBox();

		internal DatabaseLogonDialog(SqlConnection connection, string databaseName, DatabasesControl owner)
		{
			this.connection = connection;
			this.databaseName = databaseName;
			Label userLabel = new Label();
			userLabel.Text = "User name:";
			userLabel.SetBounds(8, 11, 80, 16);
			userTextBox.SetBounds(96, 8, 180, 20);
			Label passwordLabel = new Label();
			passwordLabel.Text = "Password:";
			passwordLabel.SetBounds(8, 39, 80, 16);
			passwordTextBox.SetBounds(96, 36, 180, 20);
			passwordTextBox.PasswordChar = '*';
			Button ok = new Button();
			ok.Text = "OK";
			ok.SetBounds(120, 68, 75, 23);
			ok.Click += new EventHandler(OnOkClick);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(201, 68, 75, 23);
			Controls.AddRange(new Control[] { userLabel, userTextBox, passwordLabel, passwordTextBox, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new System.Drawing.Size(284, 100);
			Text = ActDiagForm.Strings.GetString("RunUserDBLogon") + " - " + databaseName;
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			SqlCommand command = connection.CreateCommand();
			command.CommandText = "USE [" + databaseName.Replace("]", "]]") + "]; SELECT PASSWORD, ISADMIN FROM dbo.TBL_USER WHERE LOGINNAME = @login;";
			command.Parameters.AddWithValue("@login", userTextBox.Text);
			try
			{
				using (SqlDataReader reader = command.ExecuteReader())
				{
					if (reader.Read() && new Act.Framework.Crypto.Security().Decrypt(reader.GetString(0)) == passwordTextBox.Text)
					{
						LoggedOnUser = userTextBox.Text;
						IsAdministrator = Convert.ToBoolean(reader.GetValue(1));
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Text);
				return;
			}
			if (LoggedOnUser == null)
			{
				MessageBox.Show("The user name or password is wrong.", Text);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
