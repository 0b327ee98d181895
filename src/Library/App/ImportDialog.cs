using System.Windows.Forms;

namespace App
{
    /// <summary>Takes a block of text to import, one entry a line.</summary>
    public class ImportDialog : DialogForm
    {
        private readonly TextBox textBox;

        public ImportDialog() : base("Import")
        {
            textBox = AddField("Entries (one a line):", new TextBox { Multiline = true, Height = 120, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true });
        }

        public string ImportedText
        {
            get { return textBox.Text; }
        }
    }
}
