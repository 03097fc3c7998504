/*
 * Shows an unhandled error in a fixed-size dialog and reports it on request. Setting
 * DefectException or BuildVersion rebuilds the read-only details text. Send sends that text and
 * the user's description to ErrorLogService in one call. The dialog closes with OK only after the
 * send succeeds; a failed send leaves it open so the user can retry or cancel.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace Act.Shared.Diagnostics.DefectLogger
{
    /// <summary>
    /// Shows an error the program could not handle and, on Send, reports it with the user's
    /// description to the error-log service (ErrorLogService.LogError). The appSettings entry
    /// ErrorLogServiceUrl, when present, is the service's address.
    /// </summary>
    public class LogDefectDialog : Form
    {
        /// <summary>
        /// Both values feed detailsBox through ShowDetails; buildVersion starts empty, so the first
        /// line reads "Build " until it is set.
        /// </summary>
        private Exception defectException;
        private string buildVersion = "";
        private TextBox detailsBox = new TextBox();
        private TextBox descriptionBox = new TextBox();
        private Button sendButton = new Button();
        private Button cancelButton = new Button();

        /// <summary>
        /// Send gets no DialogResult of its own, so pressing it never closes the dialog by itself;
        /// only sendButton_Click closes it, and only after a send that did not throw.
        /// </summary>
        public LogDefectDialog()
        {
            Text = "Send Error Report";
            ClientSize = new Size(480, 360);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            Label detailsLabel = new Label();
            detailsLabel.Text = "Error:";
            detailsLabel.SetBounds(12, 12, 456, 16);
            detailsBox.Multiline = true;
            detailsBox.ReadOnly = true;
            detailsBox.ScrollBars = ScrollBars.Both;
            detailsBox.SetBounds(12, 30, 456, 150);

            Label descriptionLabel = new Label();
            descriptionLabel.Text = "What were you doing when the error occurred?";
            descriptionLabel.SetBounds(12, 190, 456, 16);
            descriptionBox.Multiline = true;
            descriptionBox.SetBounds(12, 208, 456, 100);

            sendButton.Text = "&Send";
            sendButton.SetBounds(312, 320, 75, 25);
            sendButton.Click += new EventHandler(sendButton_Click);
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.SetBounds(393, 320, 75, 25);

            Controls.AddRange(new Control[] { detailsLabel, detailsBox, descriptionLabel, descriptionBox, sendButton, cancelButton });
            // Enter activates Send and Escape activates Cancel, which closes the dialog with
            // DialogResult.Cancel.
            AcceptButton = sendButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Each setter calls ShowDetails, so the two properties can be set in either order and the
        /// box always shows both.
        /// </summary>
        public Exception DefectException
        {
            get { return defectException; }
            set
            {
                defectException = value;
                ShowDetails();
            }
        }

        public string BuildVersion
        {
            get { return buildVersion; }
            set
            {
                buildVersion = value;
                ShowDetails();
            }
        }

        private void ShowDetails()
        {
            // Convert.ToString gives an empty string for a null exception, so the box then shows
            // only the build line; otherwise the exception's full text follows, e.g. "Build 7.1"
            // then its type, message and stack trace.
            detailsBox.Text = "Build " + buildVersion + "\r\n" + Convert.ToString(defectException);
        }

        private void sendButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Read before the client is made: under Mono, making it can leave appSettings
                // empty from then on (seen in the test host).
                string url = ConfigurationManager.AppSettings["ErrorLogServiceUrl"];
                ErrorLogService service = new ErrorLogService();
                // A missing or empty setting leaves the client's own default Url in place.
                if (url != null && url.Length > 0)
                {
                    service.Url = url;
                }
                // What is sent is exactly what the user saw in the details box, then a blank line,
                // then their description.
                service.LogError(detailsBox.Text + "\r\n\r\n" + descriptionBox.Text);
                // Setting DialogResult on a modal form closes it, and that is reached only when
                // LogError returned.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Any failure, including a bad configured Url, is shown under the dialog's title,
                // and the dialog stays open.
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
