/*
 * Builds HTML or XML text in a StringBuilder and keeps a stack of up to 20 open elements, each
 * flagged by whether its start tag has been closed with '>'. A start tag stays open after
 * BeginElement so attributes can be appended. Writing text or a child element closes it, and
 * EndElement then emits either a full closing tag or a self-closing "/>". RenderNode captures a
 * z-order value from Canvas2 when it is constructed. Its RenderElement optionally builds a map
 * element in a separate HtmlWriter for the canvas, then asks the canvas to render the layer.
 */
using System;
using System.Drawing.Imaging;
using System.Web;
using System.Text;
using System.Web.SessionState;

namespace Charting
{
    #region Internal Classes

    /// <summary>
    ///     Represents a simple stringbuilder that allows you to create
    ///     well-formed HTML or XML content.
    /// </summary>
    internal class HtmlWriter
    {
        /// <summary>Creates an instance of an HtmlWriter class.</summary>
        public HtmlWriter()
        {
        }

        /// <summary>
        /// Appends raw text without encoding and without closing a pending start tag, so this and
        /// the Append helpers are for tag names and attributes while a start tag is still open.
        /// </summary>
        internal HtmlWriter Write(string value)
        {
            _sb.Append(value);
            return this;
        }

        internal HtmlWriter AppendChar(char value)
        {
            _sb.Append(value);
            return this;
        }

        internal HtmlWriter AppendInt(int value)
        {
            _sb.Append(value);
            return this;
        }

        internal HtmlWriter AppendDouble(double value)
        {
            return Write(MathUtil.FormatNumber(value));
        }

        internal HtmlWriter AppendDouble(double value, int numdigits)
        {
            return Write(MathUtil.FormatNumber(value, numdigits));
        }

        internal HtmlWriter Write(int value)
        {
            return AppendInt(value);
        }

        internal HtmlWriter Write(double value)
        {
            // Rounds to three decimals before formatting, so 1.23456 becomes 1.235.
            return AppendDouble(Math.Round(value, 3));
        }

        /// <summary>
        /// Closes the current element's start tag once, on its first content, then appends the
        /// string as is; the caller must already have encoded it.
        /// </summary>
        private HtmlWriter WriteUnchecked(string encodedString)
        {
            if (_currentState >= 0)
            {
                if (!_contentOutput[_currentState])
                {
                    AppendChar('>');
                    _contentOutput[_currentState] = true;
                }
            }

            return Write(encodedString);
        }

        internal HtmlWriter AppendEncodedText(string text)
        {
            // The char copy is made only when a replacement is needed, so text without double
            // spaces is passed on unchanged.
            char[] chars = null;
            // Starting with a space makes a leading space become non-breaking too. Because a
            // replaced character no longer equals ' ', a run alternates: "a   b" becomes space,
            // char 160, space.
            char c = ' ';
            for (int i = 0; i < text.Length; i++)
            {
                char nextChar = text[i];
                if (nextChar == ' ')
                {
                    // A space that follows a space is replaced with a non-breaking space
                    // to make sure that browsers don't collapse it.
                    if (c == ' ')
                    {
                        if (chars == null)
                        {
                            chars = text.ToCharArray();
                        }
                        nextChar = chars[i] = (char) 160;
                    }
                }
                c = nextChar;
            }

            if (chars != null)
            {
                text = new string(chars);
            }

            // Encoding happens after the replacement; a null text throws on text.Length.
            return WriteUnchecked(HttpUtility.HtmlEncode(text));
        }

        internal HtmlWriter BeginElement(string tagName)
        {
            return BeginElement(tagName, null);
        }

        /// <summary>
        /// Closes the parent's pending start tag first, so the new element is written as its
        /// content.
        /// </summary>
        internal HtmlWriter BeginElement(string tagName, string tagText)
        {
            if (_currentState >= 0)
            {
                if (!_contentOutput[_currentState])
                {
                    AppendChar('>');
                    _contentOutput[_currentState] = true;
                }
            }

            // Only 20 levels can be open; a further BeginElement appends nothing and returns the
            // writer unchanged, although the parent's start tag was still closed above.
            if (_currentState < 19)
            {
                _currentState++;
                _tags[_currentState] = tagName;
                _contentOutput[_currentState] = false;
                HtmlWriter retObject = AppendChar('<').Write(tagName);

                // A non-empty tagText becomes an attribute, named by a string-table entry, on the
                // new start tag.
                if (!MathUtil.IsNullOrEmpty(tagText))
                {
                    retObject = AppendAttribute(StringTable.GetMessage(25594), tagText);
                }
            }

            return this;
        }

        internal HtmlWriter AppendAttribute(string tagName, long zIndex)
        {
            // A negative value opens the element with no attribute; otherwise the attribute value
            // is a string-table prefix followed by the number.
            if (zIndex < 0L)
            {
                return BeginElement(tagName);
            }

            return BeginElement(tagName, StringTable.GetMessage(25599) + zIndex);
        }

        internal HtmlWriter AppendAttribute(string name, string value)
        {
            // Name and value are written raw inside single quotes, so a value containing a quote
            // is not escaped.
            return AppendChar(' ').Write(name).AppendChar('=').AppendChar('\'').Write(value).AppendChar('\'');
        }

        internal HtmlWriter AppendAttribute(string name, int value)
        {
            return AppendChar(' ').Write(name).AppendChar('=').AppendChar('\'').AppendInt(value).AppendChar('\'');
        }

        internal HtmlWriter AppendAttribute(string name, double value)
        {
            return AppendChar(' ').Write(name).AppendChar('=').AppendChar('\'').AppendDouble(value).AppendChar('\'');
        }

        internal HtmlWriter AppendAttribute(string name, double value, int numdigits)
        {
            return AppendChar(' ').Write(name).AppendChar('=').AppendChar('\'').AppendDouble(value, numdigits).AppendChar('\'');
        }

        internal HtmlWriter Write(string s, int i)
        {
            return AppendChar(' ').Write(s).AppendChar('=').AppendChar('\'').Write(i).AppendChar('\'');
        }

        internal HtmlWriter Write(string s, double d)
        {
            // Same attribute shape as AppendAttribute, but the double goes through Write(double)
            // and is rounded to three decimals.
            return AppendChar(' ').Write(s).AppendChar('=').AppendChar('\'').Write(d).AppendChar('\'');
        }

        internal HtmlWriter AppendNamedAttribute(string value)
        {
            return AppendAttribute(StringTable.GetMessage(25602), value);
        }

        internal HtmlWriter AppendNumber(long value)
        {
            return AppendNamedAttribute(StringTable.GetMessage(25623) + value);
        }

        internal HtmlWriter AppendWrappedAttribute(string name, string value)
        {
            // Wraps the value between two string-table fragments before writing it as an
            // attribute.
            return AppendAttribute(name, StringTable.GetMessage(25628) + value + StringTable.GetMessage(20370));
        }

        internal HtmlWriter Write(string name, long value)
        {
            return AppendWrappedAttribute(name, StringTable.GetMessage(25623) + value);
        }

        internal HtmlWriter AppendBounds(double x, double y, double width, double height)
        {
            // x and y are rounded to three decimals, and negative width or height is clamped, so a
            // width of -5 is written as 0.
            return Write(StringTable.GetMessage(21454), x).Write(StringTable.GetMessage(25637), y)
                .AppendAttribute(StringTable.GetMessage(25640), Math.Max(0d, width))
                .AppendAttribute(StringTable.GetMessage(25651), Math.Max(0d, height));
        }

        internal HtmlWriter EndElement()
        {
            if (_currentState >= 0)
            {
                // When content was written, a full closing tag is built from the stored name;
                // otherwise the open start tag is turned into "/>" directly after its attributes.
                if (_contentOutput[_currentState])
                {
                    HtmlWriter retObject = AppendChar('<').AppendChar('/').Write(_tags[_currentState]).AppendChar('>');
                }
                else
                {
                    HtmlWriter retObject = AppendChar('/').AppendChar('>');
                }
                // Calling this with nothing open appends nothing and leaves the state at -1.
                _currentState--;
            }

            return this;
        }

        internal HtmlWriter EndAllElements()
        {
            while (_currentState >= 0)
            {
                EndElement();
            }

            return this;
        }

        public override string ToString()
        {
            // Closes every open element, so this changes the writer: later writes land after the
            // closed tags.
            this.EndAllElements();
            return _sb.ToString();            
        }

        internal string GetHtml()
        {
            // Unlike ToString, this only closes a pending start tag and leaves elements open, so
            // content can still be appended afterwards.
            if ((_currentState >= 0) && (!_contentOutput[_currentState]))
            {
                AppendChar('>');
                _contentOutput[_currentState] = true;
            }

            return _sb.ToString();
        }


        #region Private fieds and Methods
        /// <summary>
        /// _tags and _contentOutput are parallel arrays indexed by _currentState, where -1 means no
        /// element is open.
        /// </summary>
        private const int _maxStackDepth = 20;
        private string[] _tags = new string[_maxStackDepth];
        private bool[] _contentOutput = new bool[_maxStackDepth];
        private int _currentState = -1;
        private StringBuilder _sb = new StringBuilder(1024);

        #endregion  // Private fieds and Methods
    }


    /// <summary>
    /// Base for nodes that output one element and take part in layered rendering on a Canvas2.
    /// </summary>
    internal abstract class RenderNode
    {
        private long _zindex;

        /// <summary>
        /// Abstract method for child class implementation to output the 
        /// HTML element
        /// </summary>
        internal abstract void Render(Canvas2 canvas, HtmlWriter writer, long layerId, string link);

        /// <summary>
        /// Constructor, generates a z-index suitable for the layer being in.
        /// </summary>
        internal RenderNode()
        {
            // Taken once at construction, so GetCreationTicks always returns this same value.
            _zindex = Canvas2.DataLayerZOrder();
        }

        internal long GetCreationTicks()
        {
            return _zindex;
        }

        /// <summary>
        /// Returns null here; derived classes may override it.
        /// </summary>
        internal virtual string GetCacheKey(Canvas2 canvas)
        {
            return null;
        }

        internal void RenderElement(Canvas2 canvas, HtmlWriter writer, long layerId, string link, string tagName, string attributeName)
        {
            long t_zindex = GetCreationTicks();
            if (link != null)
            {
                // With a link, a fresh value is used both for the map element and for rendering
                // the layer, while the construction-time value is still recorded through
                // AppendNumber.
                t_zindex = Canvas2.DataLayerZOrder();

                // A separate writer keeps the map markup out of the main output; its element is
                // not ended here before being handed to the canvas.
                HtmlWriter mapWriter = new HtmlWriter();
                HtmlWriter t_map =
                    mapWriter.AppendAttribute(tagName, t_zindex).AppendNumber(
                        GetCreationTicks()).AppendAttribute(attributeName, link);
                canvas.AddMapElement(mapWriter);
            }

            // Runs with or without a link, using the construction-time value when no link is
            // given.
            canvas.RenderLayer(writer, layerId, t_zindex);
        }
    }

    #endregion Internal Classes
}
