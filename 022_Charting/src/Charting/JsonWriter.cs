/*
 * Builds JSON text in one growing buffer through chained calls, using a single isFirst flag to
 * place commas between sibling values. Each value, opener and property name first runs
 * WriteSeparator. Openers and property names then reset the flag so the next value gets no comma,
 * and closers set it so the following sibling does. Callers must pair BeginArray with EndArray and
 * BeginObject with EndObject themselves, because nesting is not tracked, and read the result with
 * ToString.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Charting
{
    /// <summary>
    /// Builds JSON text.
    /// </summary>
    internal class JsonWriter
    {
        /// <summary>
        /// True when the next value is the first at its level and needs no leading comma.
        /// </summary>
        private bool isFirst = true;

        private System.Text.StringBuilder builder = new System.Text.StringBuilder(65536);

        public JsonWriter()
        {
        }

        private JsonWriter WriteRaw(string value)
        {
            // A null value writes the text of StringTable message 21222 in place of a string.
            builder.Append(value == null ? StringTable.GetMessage(21222) : value);

            return this;
        }

        private char HexDigit(int value)
        {
            // Maps 0–9 to '0'–'9' and 10–15 to 'a'–'f', so 11 gives 97 + 1 = 'b'.
            if (value >= 10)
                return (char)(97 + (value - 10));

            return (char)(48 + value);
        }

        private JsonWriter WriteString(string value)
        {
            if (value == null)
            {
                return WriteRaw(null);
            }
            JsonWriter opened = WriteChar('"');
            int segmentStart = 0;
            int index = -1;
            int length = value.Length;
            while (++index < length)
            {
                char ch = value[index];

                if (ch < ' ' || ch > 127 || ch == '"' || ch == '\\')
                {
                    // Flushes the unescaped run since segmentStart in one append before the escape
                    // is written.
                    builder.Append(value, segmentStart, index - segmentStart);
                    if (ch == '\\' || ch == '"')
                        builder.Append('\\').Append(ch);
                    else if (ch == '\n')
                        builder.Append('\\').Append('n');
                    else
                        builder.Append('\\').Append('u')
                            .Append(HexDigit(ch >> 12 & 15))
                            .Append(HexDigit(ch >> 8 & 15))
                            .Append(HexDigit(ch >> 4 & 15))
                            .Append(HexDigit(ch & 15));
                    segmentStart = index + 1;
                }
            }
            // Copies the tail after the last escaped character, or the whole string if none was
            // escaped.
            builder.Append(value, segmentStart, length - segmentStart);
            return WriteChar('"');
        }

        private JsonWriter WriteChar(char value)
        {
            builder.Append(value);
            return this;
        }

        private JsonWriter WriteInt(int value)
        {
            builder.Append(value);
            return this;
        }

        private JsonWriter WriteDouble(double value)
        {
            // The value 1.7e+308, NaN and the infinities are written as the same message text as a
            // null value, not as a number.
            if (value == 1.7e+308
                || Double.IsNaN(value)
                || Double.IsInfinity(value))
            {
                builder.Append(StringTable.GetMessage(21222));
            }
            else
            {
                builder.Append(MathUtil.FormatNumber(value));
            }
            return this;
        }

        private JsonWriter WriteSeparator()
        {
            if (isFirst) isFirst = false;
            else WriteChar(',');
            return this;
        }

        private JsonWriter ResetSeparator()
        {
            isFirst = true;
            return this;
        }

        private JsonWriter MarkValueWritten()
        {
            isFirst = false;
            return this;
        }

        internal JsonWriter BeginArray()
        {
            return WriteSeparator().WriteChar('[').ResetSeparator();
        }

        internal JsonWriter WriteValue(string value)
        {
            return WriteSeparator().WriteString(value);
        }

        internal JsonWriter WriteValue(int value)
        {
            return WriteSeparator().WriteInt(value);
        }

        internal JsonWriter WriteValue(double value)
        {
            return WriteSeparator().WriteDouble(value);
        }

        internal JsonWriter WriteArray(double[] values)
        {
            var writer = BeginArray();
            // A null array still writes an empty [].
            if (values != null)
                for (int i = 0; i < values.Length; i++)
                {
                    WriteValue(values[i]);
                }
            return EndArray();
        }

        internal JsonWriter EndArray()
        {
            return WriteChar(']').MarkValueWritten();
        }

        internal JsonWriter BeginObject()
        {
            return WriteSeparator().WriteChar('{').ResetSeparator();
        }

        internal JsonWriter WritePropertyName(string name)
        {
            // The name is written raw without escaping, and the reset lets the value follow the
            // colon without a comma. Inside an object, WriteProperty("a", 1) then
            // WriteProperty("b", 2) gives {"a":1,"b":2}.
            return WriteSeparator().WriteChar('"').WriteRaw(name)
                .WriteChar('"').WriteChar(':').ResetSeparator();
        }

        internal JsonWriter WritePropertyNumber(double value)
        {
            // Formats the number with MathUtil.FormatNumber and uses that text as a property name.
            return WritePropertyName(MathUtil.FormatNumber(value));
        }

        internal JsonWriter WriteProperty(string name, string value)
        {
            return WritePropertyName(name).WriteValue(value);
        }

        internal JsonWriter WriteProperty(string name, int value)
        {
            return WritePropertyName(name).WriteValue(value);
        }

        internal JsonWriter WriteProperty(string name, double value)
        {
            return WritePropertyName(name).WriteValue(value);
        }

        internal JsonWriter WriteProperty(string name,
                                          double[] values)
        {
            return WritePropertyName(name).WriteArray(values);
        }

        internal JsonWriter EndObject()
        {
            return WriteChar('}').MarkValueWritten();
        }

        public override string ToString()
        {
            return builder.ToString();
        }
    }
}
