/*
 * Copies each character of a string unchanged and reports to EndString whether any special
 * character appeared.
 */
namespace Metadata
{
    internal sealed class SafeStringWriter : EscapedTextWriter
    {
        protected override void WriteEscapedString(string s)
        {
            BeginString((uint)(s.Length * 2 + 1));
            byte state = 0;
            for (int i = 0; i < s.Length; ++i)
            {
                char c = s[i];
                WriteRawChar(c);
                if (state == 1)
                    continue;
                if (0x20 <= c && c <= 0x7E && c != 0x27 && c != '-')
                    continue;
                // Null and 9 through 13 leave the flag clear; characters above 0x7E, other
                // controls, apostrophe and hyphen set it for good.
                if (c > 0x7E || 1 <= c && c <= 8 || 14 <= c && c <= 31 || c == 0x27 || c == '-')
                    state = 1;
            }
            EndString(state);
        }
    }
}
