/*
 * Holds a label together with a weight and two flag bits, all read from the label string itself,
 * and can rebuild the label with its suffixes.
 */
namespace Charting
{
    using System;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Windows.Forms;

    internal class TaggedText
    {
        internal string Text;

        internal int Flags;

        internal int Weight;

        /// <summary>
        /// Strips two string-table suffixes of 5 and 7 characters from the end, compared
        /// case-insensitively, in any order and any number of times, setting flag bit 1 or 2 for
        /// each.
        /// </summary>
        internal TaggedText(string text, int weight, int flags) {
            this.Weight = weight;
            this.Flags = flags;
            while (true) {
                // The 5-character test needs a strictly longer text, so a text equal to the suffix
                // is kept.
                if (text.Length > 5 && string.Compare(text, text.Length - 5, StringTable.GetMessage(21231), 0, 5, true) == 0) {
                    text = text.Substring(0, text.Length - 5).Trim();
                    this.Flags |= 1;
                } else {
                    if ((text.Length <= 7)) {
                        break;
                    }
                    if ((string.Compare(text, text.Length - 7, StringTable.GetMessage(21242), 0, 7, true) != 0)) {
                        break;
                    }
                    text = text.Substring(0, text.Length - 7).Trim();
                    this.Flags |= 2;
                    continue;
                }
            }
            // Runs after the suffixes are removed, so they must follow the weight; the first '|'
            // splits the text, and the part after it replaces the weight, parsed with 0 passed to
            // MathUtil.ParseInt.
            int index = text.IndexOf('|');
            if (index != -1) {
                this.Weight = MathUtil.ParseInt(text.Substring(index + 1), 0);
                text = text.Substring(0, index).Trim();
            }
            this.Text = text;
        }

        /// <summary>
        /// Ors the flags in, so bits already set are never cleared.
        /// </summary>
        internal virtual void SetText(string text, int localFlags) {
            this.Text = text;
            this.Flags |= localFlags;
        }

        /// <summary>
        /// Rebuilds the label with each set suffix appended once, bit 1 first; the weight and
        /// trimmed whitespace are not restored.
        /// </summary>
        public override string ToString() {
            string s = this.Text;
            if ((this.Flags & 1) != 0) {
                s += StringTable.GetMessage(21231);
            }
            if ((this.Flags & 2) != 0) {
                s += StringTable.GetMessage(21242);
            }
            return s;
        }
    }
}
