namespace App
{
    /// <summary>One line of a list editor: its text, kept without surrounding blanks.</summary>
    public class TrimmedText
    {
        private string text = "";

        public string Text
        {
            get { return text; }
            set { text = (value ?? "").Trim(); }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
