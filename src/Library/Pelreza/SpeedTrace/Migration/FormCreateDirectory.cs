using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pelreza.SpeedTrace.Migration
{
    /// <summary>
    /// Asked by SpeedTraceConfiguration.createDirectory when a settings folder cannot be created
    /// or written: shows the failing folder and the error, and lets the user enter or browse for
    /// another one, which Directory then returns.
    /// </summary>
    public class FormCreateDirectory : Form
    {
        private readonly Label labelMessage = new Label();
        private readonly TextBox textBoxDirectory = new TextBox();
        private readonly Button buttonBrowse = new Button();
        private readonly Button buttonOK = new Button();
        private string directoryKind = "";
        private string falseDirectory = "";
        private string errorMessage = "";

        public FormCreateDirectory()
        {
            Text = "Directory";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 150);

            labelMessage.SetBounds(12, 12, 436, 70);
            textBoxDirectory.SetBounds(12, 88, 350, 20);
            buttonBrowse.SetBounds(368, 86, 80, 24);
            buttonBrowse.Text = "Browse...";
            buttonBrowse.Click += OnBrowse;
            buttonOK.SetBounds(368, 116, 80, 24);
            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            AcceptButton = buttonOK;
            Controls.AddRange(new Control[] { labelMessage, textBoxDirectory, buttonBrowse, buttonOK });
        }

        /// <summary>The folder proposed to, and finally chosen by, the user.</summary>
        public string Directory
        {
            get { return textBoxDirectory.Text; }
            set { textBoxDirectory.Text = value; }
        }

        public void setDirectory(string directory)
        {
            directoryKind = directory;
            UpdateMessage();
        }

        public void setFalseDirectory(string directory)
        {
            falseDirectory = directory;
            UpdateMessage();
        }

        public void setErrorMessage(string message)
        {
            errorMessage = message;
            UpdateMessage();
        }

        private void UpdateMessage()
        {
            labelMessage.Text = string.Format("The {0} directory '{1}' cannot be used: {2}{3}Please choose another directory.",
                directoryKind, falseDirectory, errorMessage, Environment.NewLine);
        }

        private void OnBrowse(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = Directory;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Directory = dialog.SelectedPath;
                }
            }
        }
    }
}
