/*
 * Substitutes one stored string into format templates for the charting formatter.
 */
namespace Charting
{
    /// <summary>
    /// A text formatter that substitutes a stored text into format templates.
    /// </summary>
    internal class TextWrapper : TextFormatter
    {
        private string text;

        internal TextWrapper(string text)
        {
            this.text = text;
        }

        internal override string Format(string format, int flags)
        {
            // A flags value of zero skips parsing and returns the stored text, ignoring the
            // format.
            if (0 == flags)
                return text;

            TemplateParser parser = new TemplateParser(format, flags);
            string r;
            while ((r = parser.ParseDirective()) != null)
            {
                // Directives matching either message-table entry receive the stored text through
                // ReplaceRemainder, and the arguments are then resolved with null.
                if (r.Equals(StringTable.GetMessage(8797)) || r.Equals(StringTable.GetMessage(23252)))
                    parser.ReplaceRemainder(text);
            }
            return parser.ResolveArguments(null);
        }
    }
}
