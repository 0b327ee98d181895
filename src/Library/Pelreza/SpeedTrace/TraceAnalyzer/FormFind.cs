using System;
using System.Windows.Forms;
using Be.Windows.Forms;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The hex view's modeless find window (written from HexView's calls: HexBox, FindOptions, FindNext).
    /// Its captions are the product's hidden texts and stay blank.
    /// </summary>
    public class FormFind : Form
    {
        private readonly TextBox textBoxFind = new TextBox();
        private readonly CheckBox checkBoxMatchCase = new CheckBox();
        private readonly CheckBox checkBoxHex = new CheckBox();
        private readonly Button buttonFindNext = new Button();
        private readonly Button buttonClose = new Button();

        public FormFind()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(320, 90);
            textBoxFind.SetBounds(8, 8, 304, 20);
            checkBoxMatchCase.SetBounds(8, 34, 150, 20);
            checkBoxHex.SetBounds(160, 34, 150, 20);
            buttonFindNext.SetBounds(156, 60, 75, 23);
            buttonClose.SetBounds(237, 60, 75, 23);
            buttonFindNext.Click += (s, e) => FindNext();
            buttonClose.Click += (s, e) => Close();
            AcceptButton = buttonFindNext;
            CancelButton = buttonClose;
            Controls.AddRange(new Control[] { textBoxFind, checkBoxMatchCase, checkBoxHex, buttonFindNext, buttonClose });
        }

        public HexBox HexBox { get; set; }

        public FindOptions FindOptions { get; set; }

        /// <summary>The text searched for (hex digits when searching bytes).</summary>
        public string FindText { get { return textBoxFind.Text; } set { textBoxFind.Text = value; } }

        /// <summary>Searches from the hex box's selection for the text or bytes typed in; beeps when none follows.</summary>
        public void FindNext()
        {
            if (HexBox == null)
                return;
            if (FindOptions == null)
                FindOptions = new FindOptions();
            FindOptions.MatchCase = checkBoxMatchCase.Checked;
            if (checkBoxHex.Checked)
            {
                FindOptions.Type = FindType.Hex;
                FindOptions.Hex = ParseHex(textBoxFind.Text);
            }
            else
            {
                FindOptions.Type = FindType.Text;
                FindOptions.Text = textBoxFind.Text;
            }
            FindOptions.IsValid = FindOptions.Type == FindType.Text ? FindOptions.Text.Length > 0 : FindOptions.Hex != null;
            if (!FindOptions.IsValid)
                return;
            long found = HexBox.Find(FindOptions);
            if (found == -1)
                System.Media.SystemSounds.Beep.Play();
            else if (found >= 0)
                HexBox.Focus();
        }

        private static byte[] ParseHex(string text)
        {
            string digits = (text ?? "").Replace(" ", "");
            if (digits.Length == 0 || digits.Length % 2 != 0)
                return null;
            var bytes = new byte[digits.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                if (!byte.TryParse(digits.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out bytes[i]))
                    return null;
            }
            return bytes;
        }
    }
}
