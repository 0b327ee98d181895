using System.IO;
using System.Windows.Forms;

namespace App
{
    /// <summary>Asks for the folder and file name of a new workspace; OK hands the full path on.</summary>
    public class ProjectPathForm : DialogForm
    {
        public delegate void PathSelectedHandler(string path);

        private readonly TextBox directoryBox;
        private readonly TextBox fileNameBox;

        public ProjectPathForm() : base("New Workspace")
        {
            directoryBox = AddField("Folder:", new TextBox());
            fileNameBox = AddField("File name:", new TextBox());
            FormClosing += OnFormClosing;
        }

        /// <summary>Raised with the chosen path when the dialog closes with OK.</summary>
        public event PathSelectedHandler PathSelected;

        public string DirectoryPath
        {
            get { return directoryBox.Text; }
            set { directoryBox.Text = value; }
        }

        public string FileName
        {
            get { return fileNameBox.Text; }
            set { fileNameBox.Text = value; }
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
                return;
            if (FileName.Trim().Length == 0 || FileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                e.Cancel = true;
                return;
            }
            PathSelectedHandler handler = PathSelected;
            if (handler != null)
                handler(Path.Combine(DirectoryPath, FileName.Trim()));
        }
    }
}
