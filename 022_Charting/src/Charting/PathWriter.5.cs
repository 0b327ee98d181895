/*
 * Builds text for paths by wrapping a caller's text between table strings that set fill and stroke
 * colors, with an optional packed phase value. Colors are packed as alpha, red, green and blue
 * bytes, and the alpha byte decides whether a slot is written. Keys can instead name saved states,
 * which are kept in a list with a key-to-index map and looked up through a chain of parent
 * writers. Render sets the shared dashPhase, hasForeground and colorsEqual fields that AppendSpan
 * and AppendPlain read, so those two must run after it. Helper types write UTF-8 text to a stream,
 * build space-separated number text and deflate data blocks.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Text;
using System.Globalization;

namespace Charting {
internal partial class PathWriter
{
    /// <summary>Registers a text command under the given key.</summary>
    /// <returns>the key</returns>
    internal int RegisterNode(
        int key, 
        bool enabled,
        int first, 
        int second, 
        int third
    ) {
        // The TextCommand is stored under the caller's key, but FindNode only ever finds keys
        // whose upper 16 bits are 0xfffe.
        return AddNode(key, new TextCommand(enabled, first, second, third));
    }

    /// <summary>Associates a saved state with a key.</summary>
    /// <returns>the key</returns>
    private int AddNode(
        int key, 
        SavedState state
    ) {
        // The map holds an index into nodes, not the state itself. Registering a key again points
        // it at the new entry and leaves the old one in the list, unreachable.
        codeMap[key] = nodes.Count;
        nodes.Add(state);

        // Returning the key lets callers store the registration result as the color value they
        // later pass to Render.
        return key;
    }

    /// <summary>Gets the saved state associated with a key.</summary>
    /// <returns>the state, or null</returns>
    private SavedState FindNode(int key) {
        // Exit early if this is not a node key
        if ((key & 0xffff0000L) != 0xfffe0000L) return null;

        // Look up the actual value from the dictionary
        int index;
        // Only keys from 0xfffe0000 to 0xfffeffff get this far, which as ints are -131072 through
        // -65537. Any such key missing here falls through to the parent chain.
        if (this.codeMap.TryGetValue(key, out index)) {
            return nodes[index];
        }

        // Fall back to the parent writer
        if (hasParent && parent != null) {
            return parent.FindNode(key);
        }

        // No node found, return null
        return null;
    }

    /// <summary>
    /// Each color argument is either a packed ARGB value or a node key. With no node keys, the
    /// whole text goes out as one request, using foreground as fill and background as stroke.
    /// </summary>
    private string Render(string text, int background, int foreground) {
        var ab = new StringBuilder();
        if (FindNode(foreground) == null && FindNode(background) == null) {
            AppendRange(ab, text, foreground, background, 0);
        } else {
            // These fields carry Render's choices into AppendSpan, and dashPhase is reset so that
            // a phase from an earlier call is not reused.
            dashPhase = 0;
            hasForeground = foreground != -16777216;
            colorsEqual = background == foreground;

            // -16777216 is 0xff000000, whose alpha byte 0xff means an empty slot to AppendRange,
            // so a foreground of that value writes nothing.
            if (hasForeground) {
                AppendSpan(ab, text, foreground, null, 0);
            }

            if (!colorsEqual && background != -16777216) {
                // Flipping both flags routes the background into the stroke slot only: AppendSpan
                // then passes -16777216 as fill and the color as stroke.
                hasForeground = false;
                colorsEqual = true;

                AppendSpan(ab, text, background, null, 0);
            }
        }

        return ab.ToString();
    }

    private void AppendSpan(StringBuilder builder, string text, int color, string extra, int phase) {
        // Only the first nonzero phase after a reset is kept, so later spans in the same Render
        // share it.
        if (dashPhase == 0) {
            if (phase != 0) {
                dashPhase = phase;
            }
        }

        // A node key hands the work to the saved state, which receives this writer and can call
        // back into it. Plain colors go to AppendRange instead.
        SavedState state = FindNode(color);
        if (state != null) {
            state.Render(this, builder, text, extra);
        } else {
            // In the foreground pass the color is always the fill, and it is also the stroke when
            // both colors match. For example, red on red gives fill red and stroke red in a single
            // request.
            int bc = hasForeground ? color : -16777216;
            int hc = colorsEqual ? color : -16777216;

            AppendRange(builder, text, bc, hc, dashPhase);
        }
    }

    private void AppendPlain(StringBuilder builder, string text, int color) {
        // Same routing as AppendSpan but with -1 as the empty marker, which is what AppendSegment
        // checks for instead of an alpha of 0xff.
        AppendSegment(builder, text, hasForeground ? color : -1, colorsEqual ? color : -1, dashPhase);
    }

    private void AppendRange(StringBuilder builder, string text,int fillColor, int strokeColor, int phase) {
        // Alpha 0xff marks an empty slot. An alpha of 0 writes only RGB, and 1 to 254 also writes
        // an alpha style.
        int fillAlpha = (fillColor >> 24) & 0xff;
        int strokeAlpha = (strokeColor >> 24) & 0xff;

        // Both slots empty, as when both colors are -16777216, produces no output at all.
        if (fillAlpha == strokeAlpha && fillAlpha == 255) {
            return;
        }

        // Differing partial alpha values are written as two separate requests
        if (fillAlpha != strokeAlpha) {
            // For example, fill alpha 0x80 and stroke alpha 0x40 become a fill-only request
            // followed by a stroke-only request. Alphas 0 and 0x80 are not split.
            if (MathUtil.IsInRange(1, fillAlpha, 0xfe) && MathUtil.IsInRange(1, strokeAlpha, 0xfe)) {
                AppendRange(builder, text, fillColor, -16777216, phase);
                AppendRange(builder, text, -16777216, strokeColor, phase);

                return;
            }
        }

        builder.Append(StringTable.GetMessage(32140));

        // Fill and stroke are written in that order, and the phase goes out only when a stroke is
        // present.
        if (0xff != fillAlpha) {
            AppendRgbColor(builder, fillColor, false);
        }

        if (0xff != strokeAlpha) {
            AppendRgbColor(builder, strokeColor, true);

            if (phase != 0) {
                AppendPackedColor(builder, phase);
            }
        }
        builder.Append(text);

        int idx = text.Length - 1;
        // When the text ends in "ET " the closing string is skipped. Text shorter than three
        // characters always gets one.
        if (idx < 2 || text[idx] != ' ' || text[idx - 1] != 'T' || text[idx - 2] != 'E') {
            if (fillAlpha == 0xff) {
                // The closing string depends on which slots were written: stroke only, fill only,
                // or both.
                builder.Append(StringTable.GetMessage(34144));
            } else if (strokeAlpha == 0xff) {
                builder.Append(StringTable.GetMessage(34149));
            } else {
                builder.Append(StringTable.GetMessage(34156));
            }
        }

        // Every request that gets past the empty check ends with this string.
        builder.Append(StringTable.GetMessage(32042));
    }

    private void AppendSegment(StringBuilder builder, string text, int fillColor, int strokeColor, int phase) {
        // Nothing to write when both colors are unset
        if (fillColor == -1 && strokeColor == -1) {
            return;
        }

        // Mirrors AppendRange but writes color values as tokens and never splits a request.
        builder.Append(StringTable.GetMessage(32140));

        if (-1 != fillColor) {
            AppendStyleToken(builder, fillColor, false);
        }

        if (-1 != strokeColor) {
            AppendStyleToken(builder, strokeColor, true);

            if (phase != 0) {
                AppendPackedColor(builder, phase);
            }
        }
        builder.Append(text);

        int idx = text.Length - 1;
        // Here -1 plays the role that alpha 0xff plays in AppendRange when choosing the closing
        // string.
        if (idx < 2 || text[idx] != ' ' || text[idx - 1] != 'T' || text[idx - 2] != 'E') {
            if (fillColor == -1) {
                builder.Append(StringTable.GetMessage(34144));
            } else if (strokeColor == -1) {
                builder.Append(StringTable.GetMessage(34149));
            } else {
                builder.Append(StringTable.GetMessage(34156));
            }
        }

        builder.Append(StringTable.GetMessage(32042));
    }

    /// <summary>Writes the RGB components of a color, followed by its alpha style if present.</summary>
    private void AppendRgbColor(StringBuilder builder, int color, bool stroke) {
        // Each channel is scaled to 0..1. For example, 0x00ff8000 gives r 1.0, g 128/255 ≈ 0.502
        // and b 0.
        double r = ((color >> 16) & 0xff) / 255.0;
        double g = ((color >> 8) & 0xff) / 255.0;
        double b = ((color) & 0xff) / 255.0;

        String s = stroke ? StringTable.GetMessage(34168) : StringTable.GetMessage(34163);

        // Invariant culture keeps a '.' decimal separator whatever the thread culture is.
        builder.AppendFormat(CultureInfo.InvariantCulture, StringTable.GetMessage(34173), r, g, b, s);

        int o = (color >> 24) & 0xff;
        // Alpha 0 adds no style. Any other alpha goes to BuildColorStyle with flags telling it
        // whether this is the fill or the stroke.
        if (o != 0) {
            builder.Append(BuildColorStyle(o, !stroke, stroke));
        }
    }

    private static void AppendStyleToken(StringBuilder builder, int value, bool stroke) {
        // The stroke flag chooses one pair of table strings and the fill flag another, and both
        // are formatted around the raw integer value.
        builder.AppendFormat(StringTable.GetMessage(34206), stroke ? StringTable.GetMessage(34256) : StringTable.GetMessage(34251), value, stroke ? StringTable.GetMessage(34268) : StringTable.GetMessage(34261));
    }

    /// <summary>Writes the components of a packed value.</summary>
    private void AppendPackedColor(StringBuilder builder, int value) {
        int a = (value >> 24) & 0xff;
        int r = (value >> 16) & 0xff;
        int g = (value >> 8) & 0xff;
        int b = (value) & 0xff;

        // When any byte is zero, the pairs fold into two values: a is added to g and r is added to
        // b. For example, 0x01000304 becomes g 4, b 4.
        if (a == 0 || r == 0 || g == 0 || b == 0) {
            g += a;
            b += r;
            a = 0;
            r = 0;
        }

        // After folding, a zero g or b means nothing is written, so 0x00000300 produces no output.
        if (b == 0 || g == 0) {
            return;
        }

        builder.Append(StringTable.GetMessage(34275));

        // Only an unfolded value writes the (a, r) pair before (g, b). For example, 0x01020304
        // writes (1, 2), then (3, 4).
        if (a != 0 && r != 0) {
            builder.AppendFormat(CultureInfo.InvariantCulture, StringTable.GetMessage(34286), RoundNumber((double)a), RoundNumber((double)r));
        }

        builder.AppendFormat(CultureInfo.InvariantCulture, StringTable.GetMessage(34303), RoundNumber((double)g), RoundNumber((double)b));
    }
    /// <summary>
    /// Sends text to a stream as UTF-8, formatting with the invariant culture. It does no buffering
    /// of its own.
    /// </summary>
    private class ObjectWriter {
        Stream stream;
        internal ObjectWriter(Stream stream) {
            this.stream = stream;
        }

        // Append String
        internal void Write(String str) {
            byte[] send = Encoding.UTF8.GetBytes(str);
            this.stream.Write(send, 0, send.Length);
        }

        // Append Format String
        internal void Write(String format, Object arg0) {
            Write(String.Format(CultureInfo.InvariantCulture, format, arg0));
        }

        // Append Format String
        internal void Write(String format, Object arg0, Object arg1) {
            Write(String.Format(CultureInfo.InvariantCulture, format, arg0, arg1));
        }

        // Append Format String
        internal void Write(String format, Object arg0, Object arg1, Object arg2) {
            Write(String.Format(CultureInfo.InvariantCulture, format, arg0, arg1, arg2));
        }

        // Append Format String
        internal void Write(String format, params Object[] args) {
            Write(String.Format(CultureInfo.InvariantCulture, format, args));
        }

        internal void Write(byte[] buffer, int offset, int count) {
            this.stream.Write(buffer, offset, count);
        }

        internal void Write(byte[] buffer) {
            this.stream.Write(buffer, 0, buffer.Length);
        }

        internal void Write(int v) {
            Write(v.ToString());
        }

        internal int GetPosition() {
            // The stream's long position is cast to int.
            return (int)this.stream.Position;
        }
    }

    /// <summary>
    /// Accumulates space-separated tokens: each Add or AddInt writes the value plus one trailing
    /// space, while Append writes the value alone.
    /// </summary>
    internal class TextBuilder
    {
        private StringBuilder buffer = new StringBuilder(1024);
        
        // Reset
        internal TextBuilder Reset() {
            buffer.Remove(0, buffer.Length);
            return this;
        }
        
        internal void EnsureCapacity(int capacity) {
            // The requested capacity is added to the current length, so it reserves room beyond
            // what is already there.
            int i = buffer.EnsureCapacity(capacity + buffer.Length);
        }

        // Track next
        internal TextBuilder Add(char value) {
            buffer.Append(value).Append(' ');
            return this;
        }

        // Add without member
        internal TextBuilder Append(char value) {
            buffer.Append(value);
            return this;
        }

        // Track next member
        internal TextBuilder Add(string value) {
            buffer.Append(value).Append(' ');
            return this;
        }

        // Append without member
        internal TextBuilder Append(string value) {
            buffer.Append(value);
            return this;
        }

        // Track next member
        internal TextBuilder AddInt(int value) {
            buffer.Append(value).Append(' ');
            return this;
        }

        // Track next member
        internal TextBuilder Add(double value) {
            // Magnitudes from 1e-4 up to 1e10 use 10 significant digits, and up to 1e15 use 15.
            // NaN fails every comparison and is written as "0 ".
            double v = Math.Abs(value); 
            if (v >= 0.0001) {
                if (v < 10000000000.0) { 
                    return AddWithPrecision(value, 10);
                } else if (v < 1000000000000000.0) { 
                    return AddWithPrecision(value, 15);
                }

                // Larger values get their full digit count, for example 2.5e16 gives floor(16.39)
                // + 1 = 17.
                return AddWithPrecision(value, (int)MathUtil.Floor(Math.Log10(value)) + 1);
            } else if (v >= 0.0000000001) {
                return Add(MathUtil.Round(value, 10));
            }

            // Magnitudes below 1e-10, zero among them, are written as the single token "0".
            return Add('0');
        }

         // Track next member
        private TextBuilder AddWithPrecision(double value, int precision) {
            return Add(MathUtil.FormatPrecision(value, precision));
        }
        
        internal TextBuilder AddWithSuffix(int value) {
            // Writes the integer and then a table string, each as its own space-terminated token.
            return AddInt(value).Add(StringTable.GetMessage(95704));
        }
        
        internal TextBuilder AddInteger(int value) {
            return AddInt(value);
        }

        // Append
        internal TextBuilder AddRounded(double value) {
            // For example, 2.34567 rounds to 2.346 and then goes through the magnitude rules of
            // Add(double).
            return Add(Math.Round(value, 3));
        }

        // Overriden ToString
        public override String ToString() {
            return buffer.ToString();
        }
    }

    /// <summary>Holds a named block of data, compressed when that makes it smaller.</summary>
    private partial class ContentBlock
    {
        private string fileName;

        private byte[] data;

        private bool isCompact;

        private ContentBlock(String name, byte[] content, bool compact) {
            Initialize(name, content, compact);
        }

        internal ContentBlock(String name, byte[] content) {
            Initialize(name, content, false);
        }

        private void Initialize(String name, byte[] content, bool compact) {
            // A null name is stored as an empty string.
            this.fileName = name == null ? "" : name;

            this.isCompact = compact;

            // Compress larger data and keep the result only if it is smaller
            if (MathUtil.GetLength(content) > 30 && !isCompact) {
                try {
                    // The buffer starts at about 105% of the input, for example (100 + 1) * 105 /
                    // 100 = 106 bytes.
                    MemoryStream target = new MemoryStream(((content.Length + 1) * 105) / 100);

                    DeflateWrapper def = new DeflateWrapper(target);

                    def.Write(content, 0, content.Length);
                    def.Finish();

                    byte[] c = target.ToArray();
                    // The assignment records whether compression paid off. For example, 100 bytes
                    // that deflate to 40 are replaced, while 100 that become 110 are kept as they
                    // were.
                    if (isCompact = c.Length < content.Length) {
                        
                        content = c;
                    }
                } catch (Exception) { 
                }
            }
            // If deflating throws, the exception is swallowed and the uncompressed content is
            // stored with isCompact unchanged.
            this.data = content;
        }
    }
}
}
