/*
 * Shows the connection settings of a SQL Server instance and starts tools that change them. It
 * reads the TCP port, the dynamic-port value, the hide flag and the protocol list from the local
 * machine registry, and shows them in labels and a text box. Each button starts an external
 * program and blocks the UI thread until that program exits. After the port dialog and the
 * server-protocol tool, RefreshSettings reads the registry again so the labels match what the tool
 * left behind. The sa connection is kept only to pass to the account audit dialog, and the parent
 * diagnostics form is closed after a completed password reset.
 */
namespace ActDiag
{
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Resources;
    using System.Threading;
    using System.Windows.Forms;

    public partial class EnableConfigsForm : UserControl
    {
        /// <summary>
        /// The port, dynamic-port and hide-flag fields all name the same Tcp key, and each reader
        /// method opens and closes its own handle to it.
        /// </summary>
        private static string tcpPortKey = "SOFTWARE\\Microsoft\\Microsoft SQL Server\\ACT7\\MSSQLServer\\SuperSocketNetLib\\Tcp";
        private static string tcpPortValue = "TcpPort";
        private static string tcpDynamicPortsKey = "SOFTWARE\\Microsoft\\Microsoft SQL Server\\ACT7\\MSSQLServer\\SuperSocketNetLib\\Tcp";
        private static string tcpDynamicPortsValue = "TcpDynamicPorts";
        private static string tcpHideFlagKey = "SOFTWARE\\Microsoft\\Microsoft SQL Server\\ACT7\\MSSQLServer\\SuperSocketNetLib\\Tcp";
        private static string tcpHideFlagValue = "TcpHideFlag";
        /// <summary>
        /// This is the parent of the Tcp key, and ProtocolList is read from here rather than from
        /// Tcp.
        /// </summary>
        private static string superSocketNetLibKey = "SOFTWARE\\Microsoft\\Microsoft SQL Server\\ACT7\\MSSQLServer\\SuperSocketNetLib";
        private Button button1;
        private TextBox resetPasswordTextBox;
        private ActDiagForm diagForm;
        private Label label1;
        private Label label2;
        private Label portTypeLabel;
        private TextBox tcpPortTextBox;
        private Button button2;
        private Label label3;
        private Label hiddenServerLabel;
        private Label protocolsEnabledLabel;
        private Label label4;
        private Button button3;
        private Button button4;
        private TextBox accountAuditTextBox;
        private TextBox tcpPortsTextBox;
        /// <summary>
        /// The caller supplies this connection and this control never opens or closes it; it is
        /// only handed on to the account audit dialog.
        /// </summary>
        private SqlConnection saConnection;
        /// <summary>
        /// Backing delegate for StatusChanged; it is null while no handler is attached.
        /// </summary>
        private EventHandler statusChanged;
        private Container components = null;

        /// <summary>
        /// The explanation text boxes are filled only after InitializeComponent has run, taking
        /// their text from the shared resource strings.
        /// </summary>
        public EnableConfigsForm(ActDiagForm formACTDiag, SqlConnection ConnSAConnection)
        {
            this.saConnection = ConnSAConnection;
            this.InitializeComponent();
            this.diagForm = formACTDiag;
            this.resetPasswordTextBox.Text = ActDiagForm.Strings.GetString("ResetSQLPassword");
            this.accountAuditTextBox.Text = ActDiagForm.Strings.GetString("ExplainSQLAccountAudit");
            this.tcpPortsTextBox.Text = ActDiagForm.Strings.GetString("ExplainTcpPorts");
            // Reads the registry during construction; a missing Tcp key or TcpPort value leaves the
            // port empty.
            this.RefreshSettings();
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container's components are disposed only on an explicit dispose; the
            // base class then releases the control itself.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void OnControlEvent(object sender, EventArgs e)
        {
        }

        public event EventHandler StatusChanged
        {
            // Subscribes without a lock. It reads the current delegate, builds a combined one, and
            // swaps it in only if the field still holds what was read. If another thread changed
            // the field in between, CompareExchange returns that newer delegate and the loop tries
            // again with it, so no concurrent subscription is lost.
            add
            {
                EventHandler handler2;
                EventHandler handler = this.statusChanged;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler) Delegate.Combine(handler2, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.statusChanged, handler3, handler2);
                }
                while (handler != handler2);
            }
            // This uses the same retry loop as add, but with Delegate.Remove. Removing a handler
            // that is not attached leaves the delegate as it was, and removing the last handler
            // sets the field back to null.
            remove
            {
                EventHandler handler2;
                EventHandler handler = this.statusChanged;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler) Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.statusChanged, handler3, handler2);
                }
                while (handler != handler2);
            }
        }

        /// <summary>
        /// Raises StatusChanged with this control as sender; with no subscribers nothing happens.
        /// </summary>
        protected void OnStatusChanged(EventArgs e)
        {
            if (this.statusChanged != null)
            {
                this.statusChanged(this, e);
            }
        }

        private void ResetPassword_Click(object sender, EventArgs e)
        {
            string message = ActDiagForm.Strings.GetString("ResetSQLPassword");
            string text = ActDiagForm.Strings.GetString("ResetSQLPasswordText");
            if (MessageBox.Show(message, text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
            {
                return;
            }
            try
            {
                string fileName = "SecurityCmdLnApp.exe";
                Process process = new Process();
                process.StartInfo.FileName = fileName;
                process.StartInfo.CreateNoWindow = true;
                // With UseShellExecute false, the file is started directly as an executable, and
                // that is what lets CreateNoWindow take effect.
                process.StartInfo.UseShellExecute = false;
                // Start throws Win32Exception when the program cannot be found or started, and the
                // first catch handles it. WaitForExit then blocks the UI until the reset tool
                // ends.
                process.Start();
                process.WaitForExit();
                process.Dispose();
                MessageBox.Show(ActDiagForm.Strings.GetString("CompletedResetSQLPassword"), ActDiagForm.Strings.GetString("ResetSQLPasswordText"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // After a completed reset the whole diagnostics form is closed, not just this
                // control.
                this.diagForm.Close();
            }
            catch (Win32Exception exception)
            {
                Console.WriteLine(exception.Message);
                // Native error 2 is file not found and 5 is access denied; any other Win32 error
                // is shown with its own message.
                if (exception.NativeErrorCode == 2)
                {
                    string notFoundMessage = exception.Message + ActDiagForm.Strings.GetString("SecurityCmdLnAppFileNotFound");
                    MessageBox.Show(notFoundMessage);
                }
                else if (exception.NativeErrorCode == 5)
                {
                    string deniedMessage = exception.Message + ActDiagForm.Strings.GetString("SecurityCmdLnAppFilePermissionDenied");
                    string caption = ActDiagForm.Strings.GetString("ResetSQLPasswordText");
                    MessageBox.Show(deniedMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    MessageBox.Show(exception.Message, ActDiagForm.Strings.GetString("ResetSQLPasswordText"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            catch (Exception exception)
            {
                // Any other failure gets the generic reset-error text appended to its own message.
                Console.WriteLine(exception.Message);
                string errorMessage = exception.Message + ActDiagForm.Strings.GetString("ResetSQLPasswordError");
                string caption = ActDiagForm.Strings.GetString("ResetSQLPasswordText");
                MessageBox.Show(errorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Fills the displays from the registry. The port type label is written twice: first with
        /// Yes or No alongside the hidden-server label, then with Static or Dynamic, so the second
        /// text is the one that remains.
        /// </summary>
        private void RefreshSettings()
        {
            this.tcpPortTextBox.Text = this.GetTcpPort();
            if (this.IsServerHidden())
            {
                this.hiddenServerLabel.Text = this.portTypeLabel.Text = ActDiagForm.Strings.GetString("Yes");
            }
            else
            {
                this.hiddenServerLabel.Text = this.portTypeLabel.Text = ActDiagForm.Strings.GetString("No");
            }
            if (this.HasProtocolList())
            {
                this.protocolsEnabledLabel.Text = ActDiagForm.Strings.GetString("EnabledText");
            }
            else
            {
                this.protocolsEnabledLabel.Text = ActDiagForm.Strings.GetString("DisabledText");
            }
            string dynamicPorts = this.GetTcpDynamicPorts();
            // An absent TcpDynamicPorts value and an empty one both count as static. Any non-empty
            // text, for example "0", counts as dynamic.
            if ((dynamicPorts == null) || (dynamicPorts == string.Empty))
            {
                this.portTypeLabel.Text = ActDiagForm.Strings.GetString("TcpPortIsStatic");
            }
            else
            {
                this.portTypeLabel.Text = ActDiagForm.Strings.GetString("TcpPortIsDynamic");
            }
        }

        private string GetTcpPort()
        {
            // A missing key or TcpPort value yields null, an empty port for the caller.
            using (RegistryKey subKey = Registry.LocalMachine.OpenSubKey(tcpPortKey))
            {
                object value = (subKey == null) ? null : subKey.GetValue(tcpPortValue);
                return (value == null) ? null : value.ToString();
            }
        }

        private string GetTcpDynamicPorts()
        {
            // A missing value or a missing key yields null.
            using (RegistryKey subKey = Registry.LocalMachine.OpenSubKey(tcpDynamicPortsKey))
            {
                object value = (subKey == null) ? null : subKey.GetValue(tcpDynamicPortsValue);
                return (value == null) ? null : value.ToString();
            }
        }

        /// <summary>
        /// A missing key leaves subKey null, so GetValue throws. A missing value makes ToString
        /// throw, and non-numeric text makes Parse throw. Each of these is swallowed and leaves
        /// hideFlag at 0, so the server reads as not hidden. A stored 1 returns true; a stored 0 or
        /// a missing value returns false.
        /// </summary>
        private bool IsServerHidden()
        {
            RegistryKey subKey = Registry.LocalMachine.OpenSubKey(tcpHideFlagKey);
            int hideFlag = 0;
            try
            {
                hideFlag = int.Parse(subKey.GetValue(tcpHideFlagValue).ToString());
            }
            catch (Exception)
            {
            }
            if (subKey != null)
                subKey.Close();
            return hideFlag != 0;
        }

        private bool HasProtocolList()
        {
            RegistryKey subKey = Registry.LocalMachine.OpenSubKey(superSocketNetLibKey);
            ArrayList protocols = null;
            try
            {
                // The cast succeeds only for a multi-string value. A missing key, a missing value
                // (null reaching the ArrayList constructor) or another value type throws, is
                // swallowed and leaves protocols null. An empty multi-string gives a Count of 0,
                // so both cases report the protocols as disabled.
                protocols = new ArrayList((string[]) subKey.GetValue("ProtocolList"));
            }
            catch (Exception)
            {
            }
            if (subKey != null)
                subKey.Close();
            return (protocols != null) && (protocols.Count > 0);
        }

        private void ConfigureTcpPort_Click(object sender, EventArgs e)
        {
            // ShowDialog is modal, so RefreshSettings rereads the registry only after the port
            // dialog has closed.
            new TcpPortForm().ShowDialog();
            this.RefreshSettings();
        }

        private void ConfigureClientProtocols_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(ActDiagForm.Strings.GetString("ConfigClientProtocolsText"), ActDiagForm.Strings.GetString("ConfigClientProtocols"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.Cancel)
            {
                try
                {
                    // The wait cursor is restored in finally, so it is reset even when the tool
                    // fails to start. The displays are not reread after this tool.
                    Cursor.Current = Cursors.WaitCursor;
                    Process process = new Process();
                    process.StartInfo.FileName = "cliconfg.exe";
                    process.StartInfo.CreateNoWindow = false;
                    process.StartInfo.UseShellExecute = false;
                    process.Start();
                    process.WaitForExit();
                    process.Dispose();
                }
                catch (Win32Exception exception)
                {
                    Console.WriteLine(exception.Message);
                    if (exception.NativeErrorCode == 2)
                    {
                        MessageBox.Show(exception.Message + ActDiagForm.Strings.GetString("SQLClientConfigCmdFileNotFound"));
                    }
                    else
                    {
                        if (exception.NativeErrorCode == 5)
                        {
                            string deniedMessage = exception.Message + ActDiagForm.Strings.GetString("SQLClientConfigCmdPermission");
                            MessageBox.Show(deniedMessage);
                        }
                        else
                        {
                            MessageBox.Show(exception.Message.ToString());
                        }
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        private void ConfigureServerProtocols_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(ActDiagForm.Strings.GetString("ConfigSQLProtocolsText"), ActDiagForm.Strings.GetString("ConfigSQLProtocols"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.Cancel)
            {
                Cursor.Current = Cursors.WaitCursor;
                // The process object is created outside the try block, so finally can dispose it
                // whether Start succeeds or throws.
                Process process = new Process();
                try
                {
                    process.StartInfo.FileName = "svrnetcn.exe";
                    process.StartInfo.CreateNoWindow = false;
                    process.StartInfo.UseShellExecute = false;
                    process.Start();
                    // The protocol settings are reread once the tool exits, so changes made in it
                    // appear at once.
                    process.WaitForExit();
                    this.RefreshSettings();
                }
                catch (Win32Exception exception)
                {
                    Console.WriteLine(exception.Message);
                    if (exception.NativeErrorCode == 2)
                    {
                        MessageBox.Show(exception.Message + ActDiagForm.Strings.GetString("SQLConfigCmdFileNotFound"));
                    }
                    else if (exception.NativeErrorCode == 5)
                    {
                        MessageBox.Show(exception.Message + ActDiagForm.Strings.GetString("SQLConfigCmdPermission"));
                    }
                    else
                    {
                        MessageBox.Show(exception.Message.ToString());
                    }
                }
                finally
                {
                    process.Dispose();
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        private void AuditAccounts_Click(object sender, EventArgs e)
        {
            // Opens the audit dialog modally with the stored sa connection; nothing on this
            // control is refreshed afterwards.
            new SqlAccountAuditForm(this.saConnection).ShowDialog();
        }
    }
}
