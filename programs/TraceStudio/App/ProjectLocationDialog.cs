/*
 * Lets the user choose a folder and a file name for a new project and combines them into
 * ProjectFilePath; it also reports the checkbox state through IsOptionChecked. ProjectFilePath is
 * recomputed only in the Validating handlers of the two text boxes and after browsing. The
 * constructor does not set it. An invalid entry shows an error icon but never sets e.Cancel, so
 * focus can still move on. OnClosing is the only check that blocks anything: it refuses an OK
 * close while the folder text does not name an existing directory.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace App
{
    public partial class ProjectLocationDialog : Form
    {
        string m_strOptionText;
        string m_strPath;
        bool m_bIsOptionChecked;
        /// <summary>
        /// The path box shows only the file name part of strDefaultPath, and the folder shown comes
        /// from strDefaultFolder instead. IsOptionChecked copies the checkbox's designer default,
        /// so it is correct before any CheckedChanged event fires.
        /// </summary>
        public ProjectLocationDialog(string strDefaultFolder, string strDefaultPath)
        {
            InitializeComponent();
            tbDefaultFolder.Text = strDefaultFolder;
            tbPath.Text = Path.GetFileName(strDefaultPath);
            IsOptionChecked = cbRecInServer.Checked;
        }

        public string OptionText
        {
            get { return m_strOptionText; }
            set 
            {
                m_strOptionText = value;
                cbRecInServer.Text = value;
            }
        }

        /// <summary>
        /// A missing folder, or an exception thrown by the check, cancels the close only when
        /// DialogResult is OK. For any other result the form still closes, but base.OnClosing is
        /// skipped, so Closing subscribers are not notified.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (!Directory.Exists(tbDefaultFolder.Text))
                {
                    if (DialogResult == DialogResult.OK) { e.Cancel = true; }
                    return;
                }
            }
            catch
            {
                if (DialogResult == DialogResult.OK) { e.Cancel = true; }
                return;
            }

            base.OnClosing(e);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {}

        private void btnBrowseFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.SelectedPath = Path.GetDirectoryName(ProjectFilePath);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                tbDefaultFolder.Text = dlg.SelectedPath;
            }

            // Runs the folder validation even when the browser was cancelled, so the error icon
            // and ProjectFilePath match whatever the text box now holds.
            tbDefaultFolder_Validating(this, new System.ComponentModel.CancelEventArgs());
        }

        private void tbDefaultFolder_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!Directory.Exists(tbDefaultFolder.Text))
            {
                errorDefaultFolder.SetError(tbDefaultFolder, "Specified folder does not exist.");
                return;
            }
            else
            {
                errorDefaultFolder.SetError(tbDefaultFolder, "");
            }

            // Reached only for an existing folder. For example, folder C:\Traces and name run.trc
            // give C:\Traces\run.trc.
            ProjectFilePath = Path.Combine(tbDefaultFolder.Text, tbPath.Text);
        }

        private void tbPath_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // An existing file is flagged, and ProjectFilePath still follows the current
            // combination.
            ProjectFilePath = Path.Combine(tbDefaultFolder.Text, tbPath.Text);
            if (File.Exists(Path.Combine(tbDefaultFolder.Text, tbPath.Text)))
            {
                errorDefaultFolder.SetError(tbPath, "Specified file already exists.");
                return;
            }
            else
            {
                errorDefaultFolder.SetError(tbPath, "");
            }

            ProjectFilePath = Path.Combine(tbDefaultFolder.Text, tbPath.Text);
        }

        public string ProjectFilePath
        {
            get { return m_strPath; }
            set 
            { 
                m_strPath = value; 
            }
        }

        public bool IsOptionChecked
        {
            get { return m_bIsOptionChecked; }
            set
            { 
                m_bIsOptionChecked = value;
            }
        }

        private void tbDefaultFolder_Validated(object sender, EventArgs e)
        {}

        private void tbPath_Validated(object sender, EventArgs e)
        {}

        /// <summary>
        /// Keeps IsOptionChecked in step with every checkbox change.
        /// </summary>
        private void cbChange_CheckedChanged(object sender, EventArgs e)
        {
            IsOptionChecked = cbRecInServer.Checked;
        }

        /// <summary>
        /// Sets OK, the result OnClosing checks before it lets the form close.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
}
