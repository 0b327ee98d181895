/*
 * Turns text runs, closed polygons and fill styles into output for this writer, with each style or
 * gradient object registered through AddNode under an integer id chosen by the caller. Text
 * drawing first resolves a character-map format for the font name and style, caching it on the
 * root writer. It then maps each character into a TextBuilder, whose string goes through Render
 * and WriteLine as one line. The triangle shading path fills the polygon, registers an
 * affine-transformed copy of the shared ramp from EnsureFontLoaded, and fills the polygon again
 * using that ramp's id.
 */
namespace Charting
{
    using System;
    using System.IO;

    internal partial class PathWriter
    {
        //
        // Writes a text run, reversing right-to-left runs before mapping the characters
        //
        internal void DrawMarkupText(string fontName, double fontSize, int fontStyle, int layerId, int x, int y, string text)
        {
            // The format is resolved first because IsUnicode and IsDefaultFormat choose parts of
            // the header, and MapChar later encodes every character.
            CmapFormat format = ResolveFontFile(fontName, fontStyle);
            TextBuilder builder = new TextBuilder();
            // The header takes x as given and y through NegateNumber, and adds 0.25 only for
            // Unicode formats; the glyph data that follows is opened by a raw '<'.
            builder.Append(StringTable.GetMessage(34098)).Append(StringTable.GetMessage(34103))
                .Append(format.IsUnicode() ? 0.25 : 0d).Append('1')
                .Append(FormatNumber((double)x)).Append(NegateNumber((double)y))
                .Append(StringTable.GetMessage(34110))
                .Append(format.IsDefaultFormat() ? StringTable.GetMessage(34115) : "")
                .Append(StringTable.GetMessage(34124) + format.GetFormatNumber())
                .Append(fontSize).Append(StringTable.GetMessage(34129)).AppendRaw('<');

            // pos runs up to text.Length inclusive, so the last run is flushed at the end of the
            // loop.
            int runStart = 0;
            bool inRtlRun = false;
            char[] chars = null;
            for (int pos = 0; pos <= text.Length; pos++)
            {
                // A boundary is wherever membership in the 1424..2303 range stops matching
                // inRtlRun. For "ab" followed by two in-range characters and then "c", "ab" is
                // flushed at pos 2, the pair at pos 4 and "c" at pos 5. If the text starts in
                // range, an empty left-to-right run is flushed at pos 0.
                if (pos >= text.Length || MathUtil.IsInRange(1424, text[pos], 2303) != inRtlRun)
                {
                    if (inRtlRun)
                    {
                        // The text is copied only once a right-to-left run appears, so text with
                        // no such characters is never copied.
                        if (chars == null)
                            chars = text.ToCharArray();
                        ArrayWriter.Reorder(chars, runStart, pos);
                        for (int i = pos - 1; i >= runStart; i--)
                        {
                            if (chars[i] != '\uffff')
                                format.MapChar(builder, chars[i]);
                        }
                    }
                    else
                    {
                        for (int i = runStart; i < pos; i++)
                            format.MapChar(builder, text[i]);
                    }
                    runStart = pos;
                    // Toggling is valid because every boundary marks a change of state.
                    inRtlRun = !inRtlRun;
                }
            }

            builder.Append('>').Append(StringTable.GetMessage(34134)).Append(StringTable.GetMessage(34139));
            // Closes the glyph data with '>' and renders the whole string on the given layer.
            WriteLine(Render(builder.ToString(), -16777216, layerId));
        }

        //
        // Finds the font file for the given font, caching the result
        //
        private CmapFormat ResolveFontFile(string fontName, int fontStyle)
        {
            // Child writers delegate to the root, so all of them share one cache, and ids taken
            // from fileCache.Count stay distinct.
            if (parent != null)
                return parent.ResolveFontFile(fontName, fontStyle);

            // The style is part of the key, so each style of one font name is resolved and cached
            // on its own.
            string key = fontName + StringTable.GetMessage(29895) + fontStyle;
            CmapFormat format = null;
            // Cached hits, including fallback formats, return without another registry scan.
            if (fileCache.TryGetValue(key, out format))
                return format;

            string fileName;
            int fontIndex, flags;
            if (FontRegistry.TryLookupAndScan(fontName, fontStyle, out fileName, out fontIndex, out flags))
            {
                // A relative name is tried in each search directory in order, and the first
                // existing file with a character map wins. An exception in one directory only
                // moves the search on to the next.
                if (!Path.IsPathRooted(fileName))
                {
                    foreach (string directory in CachedFont.FontSearchPaths)
                    {
                        try
                        {
                            string path = Path.Combine(directory, fileName);
                            if (File.Exists(path))
                            {
                                // The new format's id is the cache size, so each cache miss takes
                                // the next number.
                                format = new CharMapEncoder(fileCache.Count, path, fontIndex, flags);
                                if (((CharMapEncoder)format).HasCharMap())
                                    break;
                                format = null;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                // Rooted names, and relative names that no directory could satisfy, are tried as
                // given.
                if (format == null)
                {
                    format = new CharMapEncoder(fileCache.Count, fileName, fontIndex, flags);
                    if (!((CharMapEncoder)format).HasCharMap())
                        format = null;
                }
            }
            // When the lookup fails or no file has a character map, a MimeTypeWriter built from
            // the name and style is used, so the result is never null.
            if (format == null)
                format = new MimeTypeWriter(fileCache.Count, fontName, fontStyle);

            fileCache[key] = format;
            return format;
        }

        //
        // Writes a closed polygon through the given points
        //
        internal long SolveCurve(double[] xs, double[] ys, int color, int layerId)
        {
            // Edges start from the last point, so the closing edge comes first, and n points give
            // n edges. An empty xs throws, and ys must be at least as long as xs.
            EdgeRenderer renderer = new EdgeRenderer();
            double lastX = xs[xs.Length - 1];
            double lastY = ys[xs.Length - 1];
            for (int i = 0; i < xs.Length; i++)
            {
                renderer.AddLine(lastX, lastY, xs[i], ys[i], color, false);
                lastX = xs[i];
                lastY = ys[i];
            }
            return renderer.WriteCommands(this, layerId, false, false);
        }

        //
        // Fills a triangle whose opacity varies linearly between the values at its corners
        //
        internal void SolveCircleThroughPoints(double x0, double y0, double value0, double x1, double y1, double value1, double x2, double y2, double value2, int color)
        {
            // The method solves the plane value = a*x + b*y + c through the three corners, where
            // det is twice the signed area. Corners (0,0,0), (10,0,1) and (0,10,0) give det 100, a
            // 0.1, b 0 and c 0.
            double dx1 = x1 - x0;
            double dy1 = y1 - y0;
            double dx2 = x2 - x0;
            double dy2 = y2 - y0;
            double det = dx1 * dy2 - dx2 * dy1;
            // Near-collinear triangles draw nothing, which also avoids dividing by a tiny det.
            if (Math.Abs(det) < 0.001)
                return;

            value1 -= value0;
            value2 -= value0;
            double a = (value1 * dy2 - value2 * dy1) / det;
            double b = (value2 * dx1 - value1 * dx2) / det;
            double c = value0 - a * x0 - b * y0;
            double[] xs = new double[] { x0, x1, x2 };
            double[] ys = new double[] { y0, y1, y2 };

            // A constant value needs no ramp: one fill is drawn, wrapped in an AlphaStyle unless
            // the value is exactly 1.
            if (Math.Abs(a) < 1e-09 && Math.Abs(b) < 1e-09)
            {
                if (value0 != 1d)
                    color = AddAlphaStyle(-65552, color, value0);
                SolveCurve(xs, ys, -16777216, color);
                return;
            }

            // (d, e) = (-b, a) is perpendicular to the value gradient (a, b).
            double d = -b;
            double e = a;
            double f = 0d;
            SolveCurve(xs, ys, -16777216, color);
            // Coefficients are scaled by 256*4096 and AddTransformedColor divides by 4096, so
            // AffineSegment receives them times 256; a = 0.1 becomes 25.6. The ramp must be
            // registered under -65552 before the second fill refers to that id.
            AddTransformedColor(-65552, EnsureFontLoaded(), a * 256d * 4096d, b * 256d * 4096d, c * 256d * 4096d,
                d * 256d * 4096d, e * 256d * 4096d, f * 256d * 4096d);
            SolveCurve(xs, ys, -16777216, -65552);
        }

        //
        // Registers the shared ramp gradient once
        //
        private int EnsureFontLoaded()
        {
            // The ramp is built only once per writer. Its stops alternate a position (0 to 256 in
            // steps of 32) and a color, and it spans x 0 to 2048.
            if (FindNode(-65537) == null)
            {
                int[] stops = new int[] { 0, 0, 32, -16777216, 64, -2130706433, 96, 1442840575, 128, 1090519039, 160, 872415231, 192, 721420287, 224, 620756991, 256, 553648127 };
                AddNode(-65537, new ColoredCurveSegment(this, 0d, 0d, 2048d, 0d, stops, false));
            }
            return -65537;
        }

        internal int AddAlphaStyle(int id, int color, double alpha)
        {
            return AddNode(id, new AlphaStyle(color, alpha));
        }

        internal int AddIndexedStyle(int id, int first, int second)
        {
            return AddNode(id, new IndexedStyle(first, second));
        }

        private int DrawLinePath(int id, double x1, double y1, double x2, double y2, int startColor, int endColor, bool periodic)
        {
            // Two stops: startColor at position 0 (stops[0] keeps its default 0) and endColor at
            // position 256.
            int[] stops = new int[4];
            stops[1] = startColor;
            stops[2] = 256;
            stops[3] = endColor;
            return AddGradient(id, x1, y1, x2, y2, stops, periodic);
        }

        internal int AddGradient(int id, double x1, double y1, double x2, double y2, int[] stops, bool periodic)
        {
            return AddNode(id, new ColoredCurveSegment(this, x1, y1, x2, y2, stops, periodic));
        }

        internal int AddLinearGradient(int id, double x1, double y1, double x2, double y2, int startColor, int endColor, bool periodic)
        {
            // Builds the same two-stop array as DrawLinePath.
            int[] stops = new int[4];
            stops[1] = startColor;
            stops[2] = 256;
            stops[3] = endColor;
            return AddGradient(id, x1, y1, x2, y2, stops, periodic);
        }

        internal int AddRadialGradient(int id, int cx, int cy, int rx, int ry, int[] stops, bool periodic)
        {
            return AddNode(id, new ScaledLineSegment(this, stops, cx, cy, rx, ry, periodic));
        }

        //
        // Renders an angular gradient ring into a bitmap and registers it as a pattern
        //
        internal int DrawAngleGradientArc(int id, double cx, double cy, double startAngle, double endAngle, double startRadius, double endRadius, int[] colors)
        {
            int x = (int)Math.Round(cx);
            int y = (int)Math.Round(cy);
            // Both radii are padded by 4 pixels, and the inner one is clamped at 0. cx 100.4 with
            // radii 10 and 30 gives inner 6, outer 34, a 68-pixel square and a pattern placed at x
            // 66.
            int innerRadius = (int)Math.Max(0d, Math.Min(startRadius, endRadius) - 4d);
            int outerRadius = (int)Math.Ceiling(Math.Max(0d, Math.Max(startRadius, endRadius) + 4d));
            int size = outerRadius * 2;
            ChartDirector.DrawArea area = new ChartDirector.DrawArea();
            area.setSize(size, size, -16777216);
            int gradient = area.angleGradientColor(outerRadius, outerRadius, startAngle, endAngle, startRadius, endRadius, colors);
            area.FillRing(outerRadius, outerRadius, innerRadius, innerRadius, outerRadius, outerRadius, -16777216, gradient);
            // Offsetting by outerRadius puts the bitmap's centre on the rounded centre point.
            return DrawIndexedPattern(id, area.GetPixelData(), area.getWidth(), area.getHeight(), x - outerRadius, y - outerRadius);
        }

        internal int AddTransformedColor(int id, int baseId, double m11, double m12, double m13, double m21, double m22, double m23)
        {
            // All six coefficients are divided by 4096 before AffineSegment sees them.
            m11 /= 4096d;
            m12 /= 4096d;
            m13 /= 4096d;
            m21 /= 4096d;
            m22 /= 4096d;
            m23 /= 4096d;
            return AddNode(id, new AffineSegment(this, baseId, m11, m12, m13, m21, m22, m23));
        }

        internal int DrawIndexedPattern(int id, int[] pixels, int width, int height, int x, int y)
        {
            return AddNode(id, new GradientStyle(this, pixels, width, height, x, y));
        }

        //
        // Registers a pattern built from a color palette description
        //
        internal int DrawTextPalette(int id, string pattern, int x, int y)
        {
            int columns;
            int[] colors = fontMetrics.GetPalette(pattern, out columns);
            // A palette shorter than one row, or a non-positive column count, falls back to a 1x1
            // pattern.
            if (MathUtil.ArrayLength(colors) < columns || columns <= 0)
            {
                colors = new int[] { -16777216 };
                columns = 1;
            }
            // Height uses integer division, so 10 colors in 4 columns make 2 rows and the last two
            // entries go unused.
            return DrawIndexedPattern(id, colors, columns, colors.Length / columns, x, y);
        }

        internal int DrawRotatedSegments(int id, int[] colors, int count, double angle, double length, double x, double y, bool periodic)
        {
            angle = MathUtil.ToRadians(angle);
            // Degrees are converted to radians, and the end point lies length*256 along (sin,
            // cos), so 0 degrees points along +y. Angle 90 with length 1 ends about 256 to the
            // right.
            return DrawPolylineSegments(id, colors, count, x, y, x + length * 256d * Math.Sin(angle), y + length * 256d * Math.Cos(angle), periodic);
        }

        internal int DrawPolylineSegments(int id, int[] colors, int count, double x1, double y1, double x2, double y2, bool periodic)
        {
            return AddNode(id, new IndexedCurveSegment(this, colors, count, x1, y1, x2, y2, periodic));
        }

        private int AddLightingSegment(int id, int[] colors, int count, double x1, double y1, double x2, double y2, bool periodic)
        {
            // Unlike DrawPolylineSegments, this builds the segment without passing the writer.
            return AddNode(id, new IndexedCurveSegment(colors, count, x1, y1, x2, y2, periodic));
        }

        internal int AddRadialLighting(int id, int[] colors, int count, int cx, int cy, int rx, int ry)
        {
            return AddNode(id, new ScaledEncoder(this, colors, count, cx, cy, rx, ry));
        }

        internal int DrawSolidFill(int id, int first, int second)
        {
            // Wraps the two values in a CodeCommand and registers it under id.
            return AddNode(id, new CodeCommand(first, second));
        }
    }
}
