using System;
using System.Collections.Generic;
using Charting;

namespace ChartDirector
{
    public partial class DrawArea
    {
        /// <summary>
        /// <para>Rotate an image on the drawing surface.</para>
        /// </summary>
        /// <param name="angle">The rotation angle in degrees.</param>
        /// <param name="bgColor">The background colour to use to fill the empty areas.</param>
        /// <param name="cx">Optional - The rotation center as the x coordinate. If not provided, the current
        /// image center will be used.</param>
        /// <param name="cy">Optional - The rotation center as the y coordinate. If not provided, the current
        /// image center will be used.</param>
        /// <param name="ft">Optional - The algotithm used for anti-aliasing. Valid values are 0, 1
        /// and 2.
        /// <para>0 = nearest neighbour, which is fast but will result in pixelated image.</para>
        /// <para>1 = linear interpolation, which is normally good, but may result in blurring
        /// if the image is stretched or shrunk too much.</para>
        /// <para>2 = fourth order interpolation, which is slow, but yields better quality.</para>
        /// Defaults to 1 (linear interpolation).</param>
        /// <seealso cref="hFlip"/>
        /// <seealso cref="vFlip"/>
        /// <seealso cref="clone"/>
        public virtual void rotate(double angle, int bgColor, double cx, double cy, int ft)
        {
            // An ft argument given here is kept. The last argument is always 1.
            rotate(angle, bgColor, cx, cy, ft, 1);
        }

        /// <summary>
        /// <para>Rotate an image on the drawing surface.</para>
        /// </summary>
        /// <param name="angle">The rotation angle in degrees.</param>
        /// <param name="bgColor">The background colour to use to fill the empty areas.</param>
        /// <param name="cx">Optional - The rotation center as the x coordinate. If not provided, the current
        /// image center will be used.</param>
        /// <param name="cy">Optional - The rotation center as the y coordinate. If not provided, the current
        /// image center will be used.</param>
        /// <seealso cref="hFlip"/>
        /// <seealso cref="vFlip"/>
        /// <seealso cref="clone"/>
        public virtual void rotate(double angle, int bgColor, double cx, double cy)
        {
            // Filter 1 (linear interpolation) is used when ft is not given.
            rotate(angle, bgColor, cx, cy, 1, 1);
        }

        /// <summary>
        /// <para>Rotate an image on the drawing surface.</para>
        /// </summary>
        /// <param name="angle">The rotation angle in degrees.</param>
        /// <param name="bgColor">The background colour to use to fill the empty areas.</param>
        /// <param name="cx">Optional - The rotation center as the x coordinate. If not provided, the current
        /// image center will be used.</param>
        /// <seealso cref="hFlip"/>
        /// <seealso cref="vFlip"/>
        /// <seealso cref="clone"/>
        public virtual void rotate(double angle, int bgColor, double cx)
        {
            // -1 for cy means the image centre is used on that axis.
            rotate(angle, bgColor, cx, -1, 1, 1);
        }

        /// <summary>
        /// <para>Rotate an image on the drawing surface.</para>
        /// </summary>
        /// <param name="angle">The rotation angle in degrees.</param>
        /// <param name="bgColor">The background colour to use to fill the empty areas.</param>
        /// <seealso cref="hFlip"/>
        /// <seealso cref="vFlip"/>
        /// <seealso cref="clone"/>
        public virtual void rotate(double angle, int bgColor)
        {
            // -1 for both centre coordinates means the image centre is used.
            rotate(angle, bgColor, -1, -1, 1, 1);
        }

        /// <summary>
        /// <para>Rotate an image on the drawing surface.</para>
        /// </summary>
        /// <param name="angle">The rotation angle in degrees.</param>
        /// <seealso cref="hFlip"/>
        /// <seealso cref="vFlip"/>
        /// <seealso cref="clone"/>
        public virtual void rotate(double angle)
        {
            // The default background is 0xffffff.
            rotate(angle, 0xffffff, -1, -1, 1, 1);
        }

        /// <summary>
        /// <para>Horizontally flip the drawing surface.</para>
        /// </summary>
        /// <seealso cref="vFlip"/>
        /// <seealso cref="clone"/>
        public virtual void hFlip()
        {
            // The matrix maps x to Width - 1 - x, so on a 100 pixel wide surface column 0 goes to
            // 99 and column 99 goes to 0.
            Renderer.AffineTransform(-1, 0, Width - 1,
                0, 1, 0, -16777216, 1, 1);
        }

        /// <summary>
        /// <para>Vertically flip the image on the drawing surface.</para>
        /// </summary>
        /// <seealso cref="hFlip"/>
        /// <seealso cref="clone"/>
        public virtual void vFlip()
        {
            // The matrix maps y to Height - 1 - y, so on a 50 pixel high surface row 0 goes to 49.
            Renderer.AffineTransform(1, 0, 0, 0, -1, Height
                - 1, -16777216, 1, 1);
        }

        /// <summary>
        /// <para>Clone an area of the DrawArea object to another DrawArea object.</para>
        /// </summary>
        /// <param name="d">The destination DrawArea to clone to.</param>
        /// <param name="x">The x coordinate of the destination area.</param>
        /// <param name="y">The y coordinate of the destination area.</param>
        /// <param name="align">The alignment of the destination area relative to (x, y). Should be one
        /// of the following value:
        /// <para>TopLeft, Top, TopRight, Left, Center, Right, BottomLeft,
        /// Bottom, BottomRight</para></param>
        /// <param name="newWidth">The width of the destination area. -1 means
        /// the width is the same as the orignal width.</param>
        /// <param name="newHeight">The height of the destination area. -1 means the
        /// height is the same as the orignal height.</param>
        /// <param name="ft">The algotithm used for anti-aliasing if the destination
        /// area is stretched or shrunk.</param>
        /// <param name="blur">The blur filter range in pixels.</param>
        /// <seealso cref="hFlip"/>
        /// <seealso cref="vFlip"/>
        /// <seealso cref="rotate"/>
        public virtual void clone(DrawArea d, int x, int y, int align, int newWidth, int newHeight,
            int ft, double blur)
        {
            // The -1 substitution must run before the clamp below. Otherwise -1 would be clamped
            // to 1 instead of meaning the source size.
            if (newWidth == -1)
                newWidth = Width;

            if (newHeight == -1)
                newHeight = Height;

            // Zero or negative sizes are raised to 1, so the destination is never empty.
            if (newWidth <= 0)
                newWidth = 1;

            if (newHeight <= 0)
                newHeight = 1;

            // (x, y) is the anchor named by align. The offset turns it into the top-left corner,
            // so with Center and a width of 100, x = 200 becomes 150.
            x -= GetAlignOffsetX(newWidth, align);
            y -= GetAlignOffsetY(newHeight, align);
            d.Renderer.DrawImage(Renderer, x, y, newWidth, newHeight, 0);
        }

        /// <summary>
        /// <para>Clone an area of the DrawArea object to another DrawArea object.</para>
        /// </summary>
        /// <param name="d">The destination DrawArea to clone to.</param>
        /// <param name="x">The x coordinate of the destination area.</param>
        /// <param name="y">The y coordinate of the destination area.</param>
        /// <param name="align">The alignment of the destination area relative to (x, y). Should be one
        /// of the following value:
        /// <para>TopLeft, Top, TopRight, Left, Center, Right, BottomLeft,
        /// Bottom, BottomRight</para></param>
        /// <param name="newWidth">The width of the destination area. -1 means
        /// the width is the same as the orignal width.</param>
        /// <param name="newHeight">The height of the destination area. -1 means the
        /// height is the same as the orignal height.</param>
        /// <param name="ft">The algotithm used for anti-aliasing if the destination
        /// area is stretched or shrunk.</param>
        /// <seealso cref="hFlip"/>
        /// <seealso cref="vFlip"/>
        /// <seealso cref="rotate"/>
        public virtual void clone(DrawArea d, int x, int y, int align, int newWidth, int newHeight,
            int ft)
        {
            // The blur range defaults to 1.
            clone(d, x, y, align, newWidth, newHeight, ft, 1);
        }

        /// <summary>
        /// <para>Clone an area of the DrawArea object to another DrawArea object.</para>
        /// </summary>
        /// <param name="d">The destination DrawArea to clone to.</param>
        /// <param name="x">The x coordinate of the destination area.</param>
        /// <param name="y">The y coordinate of the destination area.</param>
        /// <param name="align">The alignment of the destination area relative to (x, y). Should be one
        /// of the following value:
        /// <para>TopLeft, Top, TopRight, Left, Center, Right, BottomLeft,
        /// Bottom, BottomRight</para></param>
        /// <param name="newWidth">The width of the destination area. -1 means
        /// the width is the same as the orignal width.</param>
        /// <param name="newHeight">The height of the destination area. -1 means the
        /// height is the same as the orignal height.</param>
        /// <seealso cref="hFlip"/>
        /// <seealso cref="vFlip"/>
        /// <seealso cref="rotate"/>
        public virtual void clone(DrawArea d, int x, int y, int align, int newWidth, int newHeight)
        {
            clone(d, x, y, align, newWidth, newHeight, 1, 1);
        }

        /// <summary>
        /// <para>Clone an area of the DrawArea object to another DrawArea object.</para>
        /// </summary>
        /// <param name="d">The destination DrawArea to clone to.</param>
        /// <param name="x">The x coordinate of the destination area.</param>
        /// <param name="y">The y coordinate of the destination area.</param>
        /// <param name="align">The alignment of the destination area relative to (x, y). Should be one
        /// of the following value:
        /// <para>TopLeft, Top, TopRight, Left, Center, Right, BottomLeft,
        /// Bottom, BottomRight</para></param>
        /// <param name="newWidth">The width of the destination area. -1 means
        /// the width is the same as the orignal width.</param>
        /// <seealso cref="hFlip"/>
        /// <seealso cref="vFlip"/>
        /// <seealso cref="rotate"/>
        public virtual void clone(DrawArea d, int x, int y, int align, int newWidth)
        {
            // The height keeps the source height through the -1 value.
            clone(d, x, y, align, newWidth, -1, 1, 1);
        }

        /// <summary>
        /// <para>Clone an area of the DrawArea object to another DrawArea object.</para>
        /// <para>The destination area has the same size as the original area.</para>
        /// </summary>
        /// <param name="d">The DrawArea to clone to.</param>
        /// <param name="x">The x coordinate of the destination area.</param>
        /// <param name="y">The y coordinate of the destination area.</param>
        /// <param name="align">The alignment of the destination area relative to (x, y). Should be one
        /// of the following value:
        /// <para>TopLeft, Top, TopRight, Left, Center, Right, BottomLeft,
        /// Bottom, BottomRight</para></param>
        /// <seealso cref="hFlip"/>
        /// <seealso cref="vFlip"/>
        /// <seealso cref="rotate"/>
        public virtual void clone(DrawArea d, int x, int y, int align)
        {
            // -1 for both sizes means the destination keeps the source size.
            clone(d, x, y, align, -1, -1, 1, 1);
        }

        /// <summary>
        /// <para>Set a pixel to the given color.</para>
        /// </summary>
        /// <param name="x">X coordinate of the pixel.</param>
        /// <param name="y">Y cooordinate of the pixel.</param>
        /// <param name="c">The color of the pixel.</param>
        public virtual void pixel(int x, int y, int c)
        {
            // The colour is converted with getARGBColor before it is written. getPixel returns the
            // stored value without converting it back.
            InitRenderer().SetPixel(x, y, getARGBColor(c));
        }

        /// <summary>
        /// <para>Get the color of a pixel.</para>
        /// </summary>
        /// <param name="x">X coordinate of the pixel.</param>
        /// <param name="y">Y cooordinate of the pixel.</param>
        /// <returns>The color of the pixel at the given position.</returns>
        public virtual int getPixel(int x, int y)
        {
            return InitRenderer().GetPixel(x, y);
        }

        internal void Commit()
        {
            Renderer.Commit();
        }

        /// <summary>
        /// Resolves the text smoothing mode once from configuration and caches it in clearTypeMode,
        /// where -1 means not yet resolved. A missing, empty or unrecognised setting leaves the
        /// result from Chart.ClearTypeColor() with no gamma argument.
        /// </summary>
        internal static Int32 ResolveClearType()
        {
            if (clearTypeMode == -1)
            {
                // The setting is read before taking the lock. A thread that loses the race reads
                // it again, but only the first thread inside the lock applies it.
                String setting = GetSetting(StringTable.GetMessage(20000));
                lock (typeof(DrawArea))
                {
                    // Checked again under the lock so that only one thread parses the setting and
                    // builds the mode table.
                    if (clearTypeMode == -1)
                    {
                        clearTypeMode = Chart.ClearTypeColor();
                        if (setting != null)
                            setting = setting.Trim();

                        double gamma = 0;
                        if (!MathUtil.IsEmpty(setting))
                        {
                            // The setting may carry a gamma after a separator. The part after the
                            // separator is parsed as gamma and the part before it becomes the mode
                            // key. With no separator, gamma stays 0.
                            int separatorPos = setting.IndexOf(StringTable.GetMessage(20015));
                            if (separatorPos >= 0)
                            {
                                gamma = MathUtil.ParseDouble(setting.Substring(separatorPos + 1));
                                setting = setting.Substring(0, separatorPos).Trim();
                            }
                        }

                        // Checked again because trimming off the gamma part can leave an empty
                        // key.
                        if (!MathUtil.IsEmpty(setting))
                        {
                            string key;
                            // Keys are matched in lower case, so the setting is case-insensitive.
                            if (null != (key = setting.ToLower()))
                            {
                                Dictionary<string, int> table;
                                // The key table is built lazily and only inside the lock, so it is
                                // filled at most once even when several threads resolve together.
                                if (ClearTypeCache.ModeTable == null)
                                {
                                    table = new Dictionary<string, int>(7);
                                    table.Add(StringTable.GetMessage(20018), 0);
                                    table.Add(StringTable.GetMessage(20041), 1);
                                    table.Add(StringTable.GetMessage(20060), 2);
                                    table.Add(StringTable.GetMessage(20087), 3);
                                    table.Add(StringTable.GetMessage(20118), 4);
                                    table.Add(StringTable.GetMessage(20137), 5);
                                    table.Add(StringTable.GetMessage(20164), 6);
                                    ClearTypeCache.ModeTable = table;
                                }

                                int index;
                                if (ClearTypeCache.ModeTable.TryGetValue(key, out index))
                                {
                                    // Table entries 2 and 3 both map to mode 2. Gamma is used only
                                    // by the last two entries.
                                    switch (index)
                                    {
                                        case 0: clearTypeMode = 0; break;
                                        case 1: clearTypeMode = 1; break;
                                        case 2:
                                        case 3: clearTypeMode = 2; break;
                                        case 4: clearTypeMode = 3; break;
                                        case 5: clearTypeMode = Chart.ClearTypeMono(gamma); break;
                                        case 6: clearTypeMode = Chart.ClearTypeColor(gamma); break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return clearTypeMode;
        }

        /// <summary>
        /// Maps textQuality to the mode passed to Chart.GetBaseStyle. A value of 6 becomes the
        /// literal mode 2. A value of 2 becomes the configured mode. Because of the else-if, a 6 is
        /// never sent through ResolveClearType.
        /// </summary>
        Int32 GetTextRenderMode()
        {
            Int32 mode = textQuality;
            if (mode == 6)
            {
                mode = 2;
            }
            else if (mode == 2)
            {
                mode = ResolveClearType();
            }
            return Chart.GetBaseStyle(mode);
        }

        /// <summary>
        /// <para>Draws a horizontal line on the DrawArea object.</para>
        /// </summary>
        /// <param name="x1">The x coordinate of the first end point.</param>
        /// <param name="x2">The x coordinate of the second end point.</param>
        /// <param name="y">The y coordinate for both end points.</param>
        /// <param name="c">The color of the line.</param>
        /// <seealso cref="vline"/>
        public virtual void hline(int x1, int x2, int y, int c)
        {
            c = getARGBColor(c);

            // Rows outside the vertical clip range and the colour -16777216 after conversion draw
            // nothing.
            if (y < clipTop2 || y > clipBottom2 || c == -16777216)
                return;

            // The end points are ordered before clamping so the Max/Min clamp works for either
            // input order. For example, x1 = 50 and x2 = 10 with a clip range of 0..30 draw
            // 10..30.
            if (x1 > x2)
            {
                int temp = x1;
                x1 = x2;
                x2 = temp;
            }

            x1 = Math.Max(x1, clipLeft2);
            x2 = Math.Min(x2, clipRight);

            // When the whole segment lies outside the horizontal clip range, the clamped ends
            // cross and nothing is drawn.
            if (x1 > x2)
                return;
            Renderer.DrawLine(x1, y, x2, y, c, 1);
        }

        /// <summary>
        /// <para>Draws a vertical on the DrawArea object.</para>
        /// </summary>
        /// <param name="y1">The y coordinate of the first end point.</param>
        /// <param name="y2">The y coordinate of the second end point.</param>
        /// <param name="x">The x coordinate for both end points.</param>
        /// <param name="c">The color of the line.</param>
        /// <seealso cref="hline"/>
        public virtual void vline(int y1, int y2, int x, int c)
        {
            c = getARGBColor(c);

            // Columns outside the horizontal clip range and the colour -16777216 after conversion
            // draw nothing.
            if (x < clipLeft2 || x > clipRight || c == -16777216)
                return;

            // The end points are ordered before clamping so the clamp works for either input
            // order. When the whole segment is outside the clip range, the ends cross below and
            // nothing is drawn.
            if (y1 > y2)
            {
                int temp = y1;
                y1 = y2;
                y2 = temp;
            }

            y1 = Math.Max(y1, clipTop2);
            y2 = Math.Min(y2, clipBottom2);

            if (y1 > y2)
                return;
            Renderer.DrawLine(x, y1, x, y2, c, 1);
        }

        internal void Refresh()
        {
            Renderer.Refresh();
        }

        internal void DrawRectangle(double x1, double y1, double x2, double y2, int c)
        {
            Renderer.DrawRectangle(x1, y1, x2, y2, c);
        }

        internal void DrawRectangle(double x1, double y1, double x2, double y2, int c,
            int th)
        {
            c = getARGBColor(c);
            // Zero or negative thickness and the colour -16777216 after conversion draw nothing.
            if ((c == -16777216) || (th <= 0))
                return;
            Renderer.DrawRectangle(x1, y1, x2, y2, c, th);
        }

        /// <summary>
        /// <para>Draw a line on the DrawArea object.</para>
        /// </summary>
        /// <param name="x1">The x coordinate of the first end point.</param>
        /// <param name="y1">The y coordinate of the first end point.</param>
        /// <param name="x2">The x coordinate of the second end point.</param>
        /// <param name="y2">The y coordinate of the second end point.</param>
        /// <param name="c">The color of the line.</param>
        /// <param name="lineWidth">Optional - The line width. Defaults to 1.</param>
        /// <seealso cref="hline"/>
        /// <seealso cref="vline"/>
        public virtual void line(double x1, double y1, double x2, double y2, int c, int lineWidth)
        {
            c = getARGBColor(c);
            if ((c == -16777216) || (lineWidth <= 0))
                return;
            // The width is capped at the longer side of the surface. On a 400 x 300 surface, a
            // width of 1000 becomes 400.
            lineWidth = Math.Min(lineWidth, Math.Max(Width, Height));
            // This quick rejection only drops lines whose two end points lie beyond the same edge.
            // A line with its ends off different edges is still passed on and may cross the
            // surface.
            if (((x1 < 0) && (x2 < 0)) || ((x1 > Width - 1) && (x2 >
                Width - 1)) || ((y1 < 0) && (y2 < 0)) || ((y1 >
                Height - 1) && (y2 > Height
                - 1)))
                return;

            Renderer.DrawLine(x1, y1, x2, y2, c, lineWidth);
        }

        /// <summary>
        /// <para>Draw a line on the DrawArea object.</para>
        /// </summary>
        /// <param name="x1">The x coordinate of the first end point.</param>
        /// <param name="y1">The y coordinate of the first end point.</param>
        /// <param name="x2">The x coordinate of the second end point.</param>
        /// <param name="y2">The y coordinate of the second end point.</param>
        /// <param name="c">The color of the line.</param>
        /// <seealso cref="hline"/>
        /// <seealso cref="vline"/>
        public virtual void line(double x1, double y1, double x2, double y2, int c)
        {
            line(x1, y1, x2, y2, c, 1);
        }

        /// <summary>
        /// <para>Draws an elliptical arc on the DrawArea object.</para>
        /// </summary>
        /// <param name="cx">The x coordinate of the ellipse's centre.</param>
        /// <param name="cy">The y coordinate of the ellipse's centre.</param>
        /// <param name="rx">The horizontal radius of the ellipse.</param>
        /// <param name="ry">The vertical radius of the ellipse.</param>
        /// <param name="a1">The start angle in degrees for the arc.</param>
        /// <param name="a2">The end angle in degrees for the arc.</param>
        /// <param name="c">The colour of the line.</param>
        /// <seealso cref="rect"/>
        public virtual void arc(Int32 cx, Int32 cy, Int32 rx, Int32 ry, double a1, double a2, Int32 c)
        {
            c = getARGBColor(c);
            // Nothing is drawn for a non-positive radius, for an ellipse whose bounding box lies
            // wholly outside the surface, or for the colour -16777216 after conversion.
            if (rx <= 0 || ry <= 0 || cx + rx < 0 || cy + ry < 0 || cx - rx >= Width || cy - ry >= Height || c == -16777216)
                return;

            // Both angles are reduced modulo 360 before the end points are computed, so 370 is
            // treated the same as 10.
            a1 = MathUtil.Mod(a1, 360);
            a2 = MathUtil.Mod(a2, 360);

            double startRad = MathUtil.ToRadians(a1);
            double endRad = MathUtil.ToRadians(a2);
            // Angles are measured so that 0 degrees gives the offset (0, ry) and 90 degrees gives
            // (rx, 0).
            double startX = (rx * Math.Sin(startRad));
            double startY = (ry * Math.Cos(startRad));
            double endX = (rx * Math.Sin(endRad));
            double endY = (ry * Math.Cos(endRad));

            // Near-zero offsets are snapped to exactly 0 so end points on an axis land exactly on
            // it. For example, with rx = 100 and a1 = 180, startX comes out as about 1.2e-14
            // instead of 0.
            if (Math.Abs(startX) < 0.01)
                startX = 0;
            if (Math.Abs(startY) < 0.01)
                startY = 0;
            if (Math.Abs(endX) < 0.01)
                endX = 0;
            if (Math.Abs(endY) < 0.01)
                endY = 0;

            ArcRenderer arcRenderer = ArcRenderer.Create(this);
            arcRenderer.AddArc(cx, cy, rx, ry, a1, a2, startX, startY, endX, 
                endY, c, false);
            arcRenderer.Draw(-16777216, false, false);
        }

        /// <summary>
        /// <para>Draws a rectangle on the DrawArea object.</para>
        /// </summary>
        /// <param name="x1">The x coordinate of one corner of the rectangle.</param>
        /// <param name="y1">The y coordinate of one corner of the rectangle.</param>
        /// <param name="x2">The x coordinate of the opposite corner of the rectangle.</param>
        /// <param name="y2">The y coordinate of the opposite corner of the rectangle.</param>
        /// <param name="edgeColor">The border colour of the rectangle.</param>
        /// <param name="fillColor">The background colour of the rectangle.</param>
        /// <seealso cref="line"/>
        public virtual void rect(int x1, int y1, int x2, int y2, int edgeColor, int fillColor)
        {
            // A raisedEffect of 0 gives a plain rectangle, neither raised nor recessed.
            rect(x1, y1, x2, y2, edgeColor, fillColor, 0);
        }

        /// <summary>
        /// <para>Draws a raised or recessed rectangle on the DrawArea object.</para>
        /// </summary>
        /// <param name="x1">The x coordinate of one corner of the rectangle.</param>
        /// <param name="y1">The y coordinate of one corner of the rectangle .</param>
        /// <param name="x2">The x coordinate of the opposite corner of the rectangle.</param>
        /// <param name="y2">The y coordinate of the opposite corner of the rectangle.</param>
        /// <param name="edgeColor">The border colour of the rectangle.</param>
        /// <param name="fillColor">The background colour of the rectangle.</param>
        /// <param name="raisedEffect">If this parameter is positive, a raised (3D)
        /// rectangle is drawn. If this parameter is negative, a recessed (3D) rectangle is
        /// drawn.</param>
        /// <seealso cref="line"/>
        public virtual void rect(int x1, int y1, int x2, int y2, int edgeColor, int fillColor, int raisedEffect)
        {
            // The four zero arguments are passed unchanged. Whether the effect is raised or
            // recessed comes only from the sign of raisedEffect.
            DrawShadedRectangle(x1, y1, x2, y2, 0, 0, 0, 0, edgeColor, fillColor, raisedEffect);
        }
    }
}
