namespace ActDiag
{
    using System.Windows.Forms;

    public partial class EnableConfigsForm
    {
        private Button button5;

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tcpPortTextBox = new TextBox();
            this.label2 = new Label();
            this.portTypeLabel = new Label();
            this.label3 = new Label();
            this.hiddenServerLabel = new Label();
            this.label4 = new Label();
            this.protocolsEnabledLabel = new Label();
            this.tcpPortsTextBox = new TextBox();
            this.button2 = new Button();
            this.button3 = new Button();
            this.button4 = new Button();
            this.resetPasswordTextBox = new TextBox();
            this.button1 = new Button();
            this.accountAuditTextBox = new TextBox();
            this.button5 = new Button();
            base.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 16);
            this.label1.Text = "TCP port:";
            // 
            // tcpPortTextBox
            // 
            this.tcpPortTextBox.Location = new System.Drawing.Point(136, 8);
            this.tcpPortTextBox.Name = "tcpPortTextBox";
            this.tcpPortTextBox.ReadOnly = true;
            this.tcpPortTextBox.Size = new System.Drawing.Size(80, 20);
            this.tcpPortTextBox.TabStop = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 16);
            this.label2.Text = "Port type:";
            // 
            // portTypeLabel
            // 
            this.portTypeLabel.Location = new System.Drawing.Point(136, 35);
            this.portTypeLabel.Name = "portTypeLabel";
            this.portTypeLabel.Size = new System.Drawing.Size(120, 16);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 59);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 16);
            this.label3.Text = "Hidden server:";
            // 
            // hiddenServerLabel
            // 
            this.hiddenServerLabel.Location = new System.Drawing.Point(136, 59);
            this.hiddenServerLabel.Name = "hiddenServerLabel";
            this.hiddenServerLabel.Size = new System.Drawing.Size(120, 16);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 83);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 16);
            this.label4.Text = "Protocols:";
            // 
            // protocolsEnabledLabel
            // 
            this.protocolsEnabledLabel.Location = new System.Drawing.Point(136, 83);
            this.protocolsEnabledLabel.Name = "protocolsEnabledLabel";
            this.protocolsEnabledLabel.Size = new System.Drawing.Size(120, 16);
            // 
            // tcpPortsTextBox
            // 
            this.tcpPortsTextBox.Location = new System.Drawing.Point(264, 8);
            this.tcpPortsTextBox.Multiline = true;
            this.tcpPortsTextBox.Name = "tcpPortsTextBox";
            this.tcpPortsTextBox.ReadOnly = true;
            this.tcpPortsTextBox.Size = new System.Drawing.Size(288, 64);
            this.tcpPortsTextBox.TabStop = false;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(264, 80);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(136, 23);
            this.button2.TabIndex = 0;
            this.button2.Text = "Configure Port...";
            this.button2.Click += new System.EventHandler(this.ConfigureTcpPort_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(8, 120);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(136, 23);
            this.button3.TabIndex = 1;
            this.button3.Text = "Client Protocols...";
            this.button3.Click += new System.EventHandler(this.ConfigureClientProtocols_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(152, 120);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(136, 23);
            this.button4.TabIndex = 2;
            this.button4.Text = "Server Protocols...";
            this.button4.Click += new System.EventHandler(this.ConfigureServerProtocols_Click);
            // 
            // resetPasswordTextBox
            // 
            this.resetPasswordTextBox.Location = new System.Drawing.Point(8, 160);
            this.resetPasswordTextBox.Multiline = true;
            this.resetPasswordTextBox.Name = "resetPasswordTextBox";
            this.resetPasswordTextBox.ReadOnly = true;
            this.resetPasswordTextBox.Size = new System.Drawing.Size(392, 48);
            this.resetPasswordTextBox.TabStop = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(408, 160);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(144, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "Reset SQL Password";
            this.button1.Click += new System.EventHandler(this.ResetPassword_Click);
            // 
            // accountAuditTextBox
            // 
            this.accountAuditTextBox.Location = new System.Drawing.Point(8, 224);
            this.accountAuditTextBox.Multiline = true;
            this.accountAuditTextBox.Name = "accountAuditTextBox";
            this.accountAuditTextBox.ReadOnly = true;
            this.accountAuditTextBox.Size = new System.Drawing.Size(392, 48);
            this.accountAuditTextBox.TabStop = false;
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(408, 224);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(144, 23);
            this.button5.TabIndex = 4;
            this.button5.Text = "Audit Accounts...";
            this.button5.Click += new System.EventHandler(this.AuditAccounts_Click);
            // 
            // EnableConfigsForm
            // 
            base.Controls.Add(this.label1);
            base.Controls.Add(this.tcpPortTextBox);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.portTypeLabel);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.hiddenServerLabel);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.protocolsEnabledLabel);
            base.Controls.Add(this.tcpPortsTextBox);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button3);
            base.Controls.Add(this.button4);
            base.Controls.Add(this.resetPasswordTextBox);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.accountAuditTextBox);
            base.Controls.Add(this.button5);
            base.Name = "EnableConfigsForm";
            base.Size = new System.Drawing.Size(560, 376);
            base.ResumeLayout(false);
        }
    }
}
