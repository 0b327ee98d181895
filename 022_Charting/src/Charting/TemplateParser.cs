/*
 * Scans a template string for brace-delimited tokens (and, with the lookahead flag,
 * ampersand-delimited ones), lets the caller replace each token in place, and escapes the
 * replacement text according to the current flags. ParseDirective drives NextToken, which stores
 * the token's start, the scan position and the token's value in fields. ReplaceRemainder then
 * splices text over exactly that range, so it must follow the token it replaces and come before
 * the next scan. Tokens that have a name but no value act as directives: they toggle the flags and
 * are removed. A "{=" marker switches on raw mode, in which inserted text is spliced without
 * stripping or encoding, while ResolveArguments is a separate pass that evaluates embedded
 * expressions through ExpressionParser and ValueFormatter.
 */
using System.Text;
using System;

namespace Charting
{
    internal class TemplateParser
    {
        /// <summary>
        /// Bit flags passed to Initialize and toggled by directives; FlagLookahead only changes
        /// token scanning, the others choose the escaping done in InsertText.
        /// </summary>
        internal const int FlagHtmlEncoded = 1;
        internal const int FlagPercentEncoded = 2;
        internal const int FlagLookahead = 4;
        internal const int FlagBackslashEscaped = 8;

        /// <summary>
        /// Mode selectors for EncodeText, compared by value rather than combined as bits.
        /// </summary>
        private const int EncodeHtml = 0;
        private const int EncodePercent = 1;
        private const int EncodeBackslash = 2;

        /// <summary>
        /// The working template; NextToken and InsertText rewrite it in place, so an index into it
        /// holds only until the next splice.
        /// </summary>
        private string text;
        private int flags;
        private bool stripMarkup;
        /// <summary>
        /// Index of the opening character of the last token read; ReplaceRemainder starts its
        /// splice here.
        /// </summary>
        private int tokenStart;
        /// <summary>
        /// Index where the next scan begins, or -1 once the text is exhausted; NextToken leaves it
        /// just past the token's closing character.
        /// </summary>
        private int position;
        private string tokenValue;
        private bool rawMode;

        internal TemplateParser(string value, int options)
        {
            Initialize(value, options);
        }
        internal void Initialize(string value, int options)
        {
            text = (value == null) ? "" : value;
            flags = options;
            tokenStart = 0;
            position = 0;
            // Markup stripping is on by default whenever any escaping flag is set; directives can
            // change it later.
            stripMarkup = (((options & FlagHtmlEncoded) != 0) || ((options & FlagPercentEncoded) != 0) || ((options & FlagBackslashEscaped) != 0));
            tokenValue = null;
            rawMode = false;
            // When the first 11 characters, lowercased, match a stored string, percent encoding is
            // swapped for HTML encoding.
            if ((options & FlagPercentEncoded) != 0 && text.Length >= 11)
            {
                if (text.Substring(0, 11).ToLower().Equals(StringTable.GetMessage(28736)))
                {
                    flags = (options & ~FlagPercentEncoded) | FlagHtmlEncoded;
                }
            }
        }
        /// <summary>
        /// Returns the index of an '&amp;' only if a second '&amp;' follows it with no '{' between
        /// them, so the pair can serve as a token; e.g. "a&amp;x&amp;b" gives 1, while
        /// "a&amp;{&amp;b" or a lone "&amp;" gives -1.
        /// </summary>
        private int FindAmpersandToken(int value)
        {
            int p = MathUtil.IndexOf(text, '&', value);
            if (p == -1 || p + 1 >= text.Length)
            {
                return -1;
            }
            int q = MathUtil.IndexOf(text, '&', p + 1);
            if (q == -1)
            {
                return -1;
            }
            int r = MathUtil.IndexOf(text, '{', p + 1);
            if (r != -1 && r < q)
            {
                return -1;
            }
            return p;
        }
        private string NextToken()
        {
            if (position == -1)
            {
                return null;
            }
            while (true)
            {
                // With lookahead on, whichever comes first wins: the next '{' or the next valid
                // ampersand token.
                tokenStart = MathUtil.IndexOf(text, '{', position);
                if (tokenStart == -1)
                {
                    if ((flags & FlagLookahead) != 0)
                    {
                        tokenStart = FindAmpersandToken(
                            position);
                    }
                }
                else if ((flags & FlagLookahead) != 0)
                {
                    int p = FindAmpersandToken(position);
                    if (p != -1)
                    {
                        tokenStart = Math.Min(tokenStart, p);
                    }
                }

                // A start on the last character cannot hold a token, so that also ends the scan.
                if (tokenStart == -1 || tokenStart >= text.Length - 1)
                {
                    rawMode = false;
                    position = -1;
                    return null;
                }

                if (rawMode)
                {
                    // Raw mode ends when the first '}' after position lies before the new token
                    // start; a not-found -1 also compares lower and ends it.
                    if (MathUtil.IndexOf(text, '}', position) < tokenStart)
                    {
                        rawMode = false;
                    }
                }

                int q = MathUtil.SkipWhitespace(text, tokenStart + 1);

                // An opener not followed by '=' (after optional whitespace) is an ordinary token.
                if (q == -1 || text[q] != '=')
                {
                    break;
                }

                // Rewrites "{  =" as "{=  " by swapping characters, which keeps the length the
                // same so no index shifts.
                if (q != tokenStart + 1)
                {
                    StringBuilder sb = new StringBuilder(text);
                    sb[tokenStart + 1] = '=';
                    sb[q] = ' ';
                    text = sb.ToString();
                }

                // The marker itself is not returned; scanning restarts just after its '{' to find
                // the real token.
                rawMode = true;
                position = tokenStart + 1;
            }

            // A token opened by '&' closes at the next '&'.
            char c1 = (text[tokenStart] == '{') ? '}' : '&';
            position = MathUtil.IndexOf(text, c1, tokenStart + 1);

            if (position == -1)
            {
                // position is now -1, so later calls also return null.
                return null;
            }

            // A '|' inside the token splits name from value; e.g. "{abc|xyz}" yields name "abc"
            // and tokenValue "xyz", while "{abc}" yields a null tokenValue.
            int score = MathUtil.IndexOf(text, '|', tokenStart);
            if (score == -1 || score > position)
            {
                score = position;
            }

            if (position > score + 1)
            {
                tokenValue = text.Substring(score + 1, position - (score + 1));

                if (rawMode)
                {
                    tokenValue = '\u0001' + tokenValue;
                }
            }
            else
            {
                tokenValue = (rawMode) ? '\u0001' + "" : null;
            }

            // If the closer is the final character, position becomes -1 and ReplaceRemainder
            // truncates the text instead of splicing.
            if (position >= text.Length - 1)
            {
                position = -1;
            }
            else
            {
                ++position;
            }

            if (score > tokenStart + 1)
            {
                return text.Substring(tokenStart + 1, score - (tokenStart + 1));
            }
            return null;
        }
        /// <summary>
        /// Replaces each character of value that appears in characters with its escaped form and
        /// copies the rest unchanged; with no match the same string is returned. HTML mode writes
        /// the decimal code, e.g. '&lt;' becomes "&amp;#60;"; percent mode writes lowercase hex
        /// padded to two digits, e.g. a newline becomes "%0a"; backslash mode adds a backslash
        /// before the character and writes a newline as "\n".
        /// </summary>
        internal static string EncodeText(string value, string characters, int options)
        {
            int p = MathUtil.IndexOfAny(value, 0, characters);
            if (p == -1)
            {
                return value;
            }

            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (p != -1)
            {
                int c = value[p];
                sb.Append(value.Substring(i, p - i));
                switch (options)
                {
                    case EncodeHtml:
                        sb.Append('&');
                        sb.Append('#');
                        sb.Append(Convert.ToString(c));
                        sb.Append(';');
                        break;
                    case EncodePercent:
                        sb.Append('%');
                        if (c < 16)
                        {
                            sb.Append('0');
                        }
                        sb.Append(Convert.ToString(c, 16));
                        break;
                    case EncodeBackslash:
                        sb.Append('\\');
                        sb.Append((char)((c == 0xA) ? 'n' : c));
                        break;
                }

                i = p + 1;
                p = MathUtil.IndexOfAny(value, i, characters);
            }

            sb.Append(value.Substring(i));
            return sb.ToString();
        }
        /// <summary>
        /// Returns the name of the first token that is not a directive, or null at the end of the
        /// text; tokenValue then holds that token's value.
        /// </summary>
        internal string ParseDirective()
        {
            string v = NextToken();
            // Only tokens without a value count as directives, so raw tokens, whose value is never
            // null, are never consumed here.
            while ((v != null) && (tokenValue == null))
            {
                if (v.Equals(StringTable.GetMessage(28759)))
                {
                    flags |= FlagHtmlEncoded;
                }
                else if (v.Equals(StringTable.GetMessage(28782)))
                {
                    flags &= ~FlagHtmlEncoded;
                    flags &= ~FlagBackslashEscaped;
                }
                else if (v.Equals(StringTable.GetMessage(28809)))
                {
                    flags |= FlagPercentEncoded;
                }
                else if (v.Equals(StringTable.GetMessage(28830)))
                {
                    flags &= ~FlagPercentEncoded;
                }
                else if (v.Equals(StringTable.GetMessage(28855)))
                {
                    stripMarkup = false;
                }
                else if (v.Equals(StringTable.GetMessage(28878)))
                {
                    stripMarkup = true;
                }
                else if (v.Equals(StringTable.GetMessage(28905)))
                {
                    flags |= FlagBackslashEscaped;
                }
                else if (v.Equals(StringTable.GetMessage(28924)))
                {
                    flags &= ~FlagBackslashEscaped;
                }
                else
                {
                    break;
                }
                // Removes the directive text; the splice resets position to where the directive
                // began, so scanning resumes there.
                ReplaceRemainder(null);
                v = NextToken();
            }
            return v;
        }
        internal string GetTokenValue()
        {
            return tokenValue;
        }
        /// <summary>
        /// Repeatedly finds a stored marker string, evaluates the expression that starts two
        /// characters after it and runs up to the '|' or '}', and replaces the whole span through
        /// '}' with the formatted result. With a null formatProvider the text comes back unchanged.
        /// </summary>
        internal string ResolveArguments(ValueFormatter formatProvider)
        {
            if (formatProvider != null)
            {
                int p = 0;
                while ((p = MathUtil.IndexOf(text, StringTable.GetMessage(28947), p)) != -1)
                {
                    int q = MathUtil.IndexOf(text, '}', p);
                    if (q == -1)
                    {
                        break;
                    }
                    int score = MathUtil.IndexOf(text, '|', p);
                    if (score == -1 || score > q)
                    {
                        score = q;
                    }
                    if (q > score + 1)
                    {
                        // Overwrites the field that NextToken also sets, so GetTokenValue
                        // afterwards returns the last expression's format value.
                        tokenValue = text.Substring(score + 1, q - (score + 1));
                    }
                    else
                    {
                        tokenValue = null;
                    }
                    double index1 = new ExpressionParser(text, p + 2, score).Evaluate();

                    string modValue = formatProvider.Format(tokenValue, index1);

                    // Resumes the search just after the inserted text; when '}' was the last
                    // character, InsertText truncates the text and returns -1, which ends the
                    // loop.
                    p = InsertText(modValue, p, (q >= text.Length - 1) ? -1 : q + 1);
                    if (p < 0)
                    {
                        break;
                    }
                }
            }
            return text;
        }
        internal void ReplaceRemainder(string value)
        {
            position = InsertText(value, tokenStart, position);
        }
        /// <summary>
        /// Replaces text[start, end) with value and returns the index just after the insert, or -1
        /// when end is -1 and everything from start onward is replaced; e.g. text "x{a}y" with
        /// start 1, end 4 and value "Q" becomes "xQy" and returns 2.
        /// </summary>
        internal int InsertText(string value, int start, int end)
        {
            if (value == null)
            {
                value = "";
            }
            if (!rawMode)
            {
                // Stripping runs only when value contains a stored marker string and stripMarkup
                // is on.
                if (-1 != value.IndexOf(StringTable.GetMessage(28952)) && stripMarkup)
                {
                    StringBuilder sb = new StringBuilder(value.Length);
                    for (int i = 0; i < value.Length;)
                    {
                        char c = value[i++];
                        // A "<*" opens markup that is skipped through the closing sequence found
                        // after it, and "<*br*>" also adds one space; if no closing sequence is
                        // found, the rest of value is dropped.
                        if (c == '<' && i < value.Length && value[i] == '*')
                        {
                            if (i + 4 < value.Length && value[i + 1] == 'b' && value[i + 2] == 'r'
                                && value[i + 3] == '*' && value[i + 4] == '>')
                            {
                                sb.Append(' ');
                            }
                            i = MathUtil.IndexOf(value, StringTable.GetMessage(28957), i + 1);
                            if (i == -1)
                            {
                                break;
                            }
                            i += 2;
                            continue;
                        }
                        // A doubled '<' before '*' escapes the markup, so "<<*" is written as a
                        // literal "<*".
                        if (c == '<' && i + 1 < value.Length && value[i] == '<' && value[i + 1] == '*')
                        {
                            ++i;
                        }
                        sb.Append(c);
                    }
                    value = sb.ToString();
                }
                // Percent and backslash escaping run before HTML escaping, and the percent flag
                // also turns on the HTML pass, so both encodings apply in that order.
                if ((flags & FlagPercentEncoded) != 0)
                {
                    value = EncodeText(value, StringTable.GetMessage(28962), EncodePercent);
                }
                if ((flags & FlagBackslashEscaped) != 0)
                {
                    value = EncodeText(value, StringTable.GetMessage(28977), EncodeBackslash);
                }
                if ((flags & FlagHtmlEncoded) != 0 || (flags & FlagPercentEncoded) != 0)
                {
                    value = EncodeText(value, StringTable.GetMessage(28986), EncodeHtml);
                }
            }

            if (end == -1)
            {
                text = text.Substring(0, start) + value;
            }
            else
            {
                text = text.Substring(0, start) + value + text.Substring(end);
                end = start + value.Length;
            }
            return end;
        }
    }
}
