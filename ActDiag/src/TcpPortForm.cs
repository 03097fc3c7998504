using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ActDiag
{
	/// <summary>
	/// Sets the server's TCP port in the instance's registry key: a fixed port, or dynamic ports.
	/// </summary>
	public class TcpPortForm : Form
	{
		private static string tcpKey = "SOFTWARE\\Microsoft\\Microsoft SQL Server\\ACT7\\MSSQLServer\\SuperSocketNetLib\\Tcp";
		private TextBox portTextBox = new TextBox();
		private CheckBox dynamicCheckBox = new CheckBox();

		public TcpPortForm()
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey(tcpKey);
			portTextBox.Text = Convert.ToString(key.GetValue("TcpPort"));
			// Any non-empty TcpDynamicPorts text counts as dynamic, not only "0". A missing value
			// converts to an empty string and leaves the box unchecked.
			dynamicCheckBox.Checked = Convert.ToString(key.GetValue("TcpDynamicPorts")) != string.Empty;
			Label label = new Label();
			label.Text = "TCP port:";
			label.SetBounds(8, 11, 80, 16);
			portTextBox.SetBounds(96, 8, 80, 20);
			dynamicCheckBox.Text = "Dynamic ports";
			dynamicCheckBox.SetBounds(96, 36, 160, 20);
			Button ok = new Button();
			ok.Text = "OK";
			ok.SetBounds(96, 68, 75, 23);
			ok.Click += new EventHandler(OnOkClick);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(180, 68, 75, 23);
			Controls.AddRange(new Control[] { label, portTextBox, dynamicCheckBox, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new System.Drawing.Size(270, 100);
			Text = "TCP Port";
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			int port;
			// Only text that is not a number is refused, and the dialog stays open. Any int
			// passes, including zero, negative values and values above 65535.
			if (!int.TryParse(portTextBox.Text, out port))
			{
				MessageBox.Show("The port must be a number.", Text);
				return;
			}
			// CreateSubKey opens the key for writing, creating it if it is absent, so this needs
			// write access to HKLM.
			RegistryKey key = Registry.LocalMachine.CreateSubKey(tcpKey);
			key.SetValue("TcpPort", port.ToString());
			// Both values are stored as strings. Unchecked clears the value to empty, which is
			// what the constructor reads as off.
			key.SetValue("TcpDynamicPorts", dynamicCheckBox.Checked ? "0" : string.Empty);
			key.Close();
			DialogResult = DialogResult.OK;
		}
	}
}
