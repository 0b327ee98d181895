/*
 * Draws lines into the Pixels buffer: DrawLine sends each segment to ClipLine, which drops
 * segments lying wholly beyond one edge and then draws either with the integer midpoint stepping
 * of DrawBresenhamLine or, for fractional animated coordinates, with DrawWideLine. StartLine,
 * DrawLine and ResetEndX share offsetX, offsetY, endX, endY and cachedSize, which remember the
 * previous segment. When a new segment starts exactly where that one ended, with the same pen
 * width above one, DrawAntialiasedLine fills the outer corner between them. StartLine primes a
 * joined run of segments and ResetEndX breaks it. BlendSpan blends a clipped vertical run of
 * pixels.
 */
using System;

namespace Charting
{
    internal partial class Canvas
    {
        #region Private Functions
        /// <summary>
        /// Blends color into column x from y0 to y1 inclusive, given in either order and kept
        /// within clipTop..clipBottom; a column outside clipLeft..clipRight, or the color
        /// 0xFF000000, draws nothing.
        /// </summary>
        private void BlendSpan(int y0, int y1, int x, int color)
        {
            int swap;
            if (x < clipLeft || x > clipRight || color == unchecked((int)0xFF000000)) { return; }
            if (y0 > y1)
            {
                swap = y0;
                y0 = y1;
                y1 = swap;
            }
            y0 = System.Math.Max(y0, clipTop);
            y1 = System.Math.Min(y1, clipBottom);
            if (y0 > y1) { return; }
            // Pixels is row-major, so the index starts at row y0 and moves down one row by adding
            // Width.
            int index = y0 * Width + x;

            while (y0 <= y1)
            {
                Pixels[index] = this.BlendColors(Pixels[index], color, x, y0);
                y0++;
                index += Width;
            }
        }
        #endregion
        #region Class Functions
        /// <summary>Marks the end of the previous line as unset, so the next line is not joined to it.
        /// </summary>
        internal void ResetEndX()
        {
            // A value far beyond any pixel coordinate, so DrawLine's endX == x0 test fails and the
            // next segment gets no corner.
            endX = 1.7E+308;
        }
        /// <summary>Records a segment as the previous line without drawing it, so the next line can be joined to it.
        /// </summary>
        /// <param name="x0">X-0</param>
        /// <param name="y0">Y-0</param>
        /// <param name="x1">X-1</param>
        /// <param name="y1">Y-1</param>
        /// <param name="penWidth">Pen Size</param>
#pragma warning disable CA1822 // Mark members as static
        internal void StartLine(double x0, double y0, double x1, double y1, int penWidth)
#pragma warning restore CA1822 // Mark members as static
        {
            // Flooring when not animated matches the values DrawLine compares and stores, so a
            // later DrawLine starting at (x1, y1) joins this segment.
            if (!animated)
            {
                offsetX = (int)ImageMath.Floor(x0);
                offsetY = (int)ImageMath.Floor(y0);
                endX = (int)ImageMath.Floor(x1);
                endY = (int)ImageMath.Floor(y1);
            }
            else
            {
                offsetX = x0;
                offsetY = y0;
                endX = x1;
                endY = y1;
            }
            cachedSize = penWidth;
        }
        /// <summary>Draws a line. When it continues from the end of the previous line with the same pen size, the corner is filled in.
        /// </summary>
        /// <param name="x0">X-0</param>
        /// <param name="y0">Y-0</param>
        /// <param name="x1">X-1</param>
        /// <param name="y1">Y-1</param>
        /// <param name="color">Line Color</param>
        /// <param name="penWidth">Pen Size</param>
#pragma warning disable CA1822 // Mark members as static
        internal void DrawLine(double x0, double y0, double x1, double y1, int color, int penWidth)
#pragma warning restore CA1822 // Mark members as static
        {
            if (color == unchecked((int)0xFF000000) || penWidth <= 0) { return; }
            // Drawn with the caller's unfloored coordinates; the flooring below only affects the
            // join test and the stored segment.
            this.ClipLine(x0, y0, x1, y1, color, penWidth);
            if (!animated)
            {
                x0 = (int)ImageMath.Floor(x0);
                y0 = (int)ImageMath.Floor(y0);
                x1 = (int)ImageMath.Floor(x1);
                y1 = (int)ImageMath.Floor(y1);
            }
            // The corner fill reads the previous segment from offsetX..endY, so it must run before
            // those fields are overwritten below.
            if (endX == x0 && endY == y0 && (penWidth == cachedSize && penWidth > 1))
            {
                this.DrawAntialiasedLine(x1, y1, color, penWidth);
            }
            offsetX = x0;
            offsetY = y0;
            endX = x1;
            endY = y1;
            cachedSize = penWidth;
        }
        private void DrawAntialiasedLine(double nextX, double nextY, int color, int penWidth)
        {
            // Each segment direction is reduced to its dominant axis; a zero-length segment counts
            // as pointing along +x.
            double prevDx = endX - offsetX;
            double prevDy = endY - offsetY;
            if (prevDx == 0)
            {
                if (prevDy == 0) { prevDx = 1; }
            }
            if (System.Math.Abs(prevDx) >= System.Math.Abs(prevDy)) { prevDy = 0; } else { prevDx = 0; }
            double nextDx = nextX - endX;
            double nextDy = nextY - endY;
            if (nextDx == 0 && nextDy == 0) { nextDx = 1; }
            if (System.Math.Abs(nextDx) >= System.Math.Abs(nextDy)) { nextDy = 0; } else { nextDx = 0; }
            // Turns that stay on one axis, straight on or reversing, have no corner to fill.
            if (prevDy == 0 && nextDy == 0) { return; }
            if (prevDx == 0 && nextDx == 0) { return; }
            // The cross product's sign picks the side: prev (10,0) then next (0,10) gives 100 > 0,
            // so halfWidth = penWidth / 2; for pen 4 that is 2, or (4-1)/2 = 1 for the other turn.
            // Pen 2 turning the other way gives 0 and returns.
            double halfWidth = prevDx * nextDy - prevDy * nextDx > 0 ? penWidth / 2 : (penWidth - 1) / 2;
            if (halfWidth == 0) { return; }
            // Steps point away from both segments into the corner gap; in the example above stepX
            // = 1 and stepY = -1.
            int stepX = ImageMath.Sign(prevDx - nextDx);
            int stepY = ImageMath.Sign(prevDy - nextDy);
            int edgeColor;
            // Alpha becomes 16·√alpha with RGB kept: 255 stays 255 and 64 becomes 128, so edge
            // pixels are at least as opaque as the line.
            edgeColor = (int)(16d * System.Math.Sqrt((int)((uint)(color >> 24) & 0xFF))) << 24 | (int)((uint)color & 0xFFFFFF);
            int baseX = (int)ImageMath.Floor(endX);
            int baseY = (int)ImageMath.Floor(endY);
            // Fractional part of the join point along the step directions; zero when not animated,
            // since coordinates were floored.
            double offset = (endX - baseX) * stepX + (endY - baseY) * stepY;
            // Fills a triangle whose rows shrink by one pixel: with halfWidth 2 and offset 0, rows
            // get 3, 2 and 1 whole pixels, each begun with edgeColor, then a partial pixel
            // covering extent - whole.
            for (int row = 0; row <= halfWidth; row++)
            {
                int rowY = baseY + row * stepY;
                double extent = halfWidth - row + offset;
                if (!(extent < 0))
                {
                    int pixelColor = edgeColor;
                    // Row 0 lies along the seam, so all its pixels use edgeColor.
                    int innerColor = row == 0 ? edgeColor : color;
                    int whole = (int)System.Math.Floor(extent);
                    for (int col = 0; col <= whole; col++)
                    {
                        PlotPixel(baseX + col * stepX, rowY, pixelColor);
                        pixelColor = innerColor;
                    }
                    PlotPartialPixel(baseX + (whole + 1) * stepX, rowY, pixelColor, extent - whole);
                }
            }
        }
        internal void ClipLine(double x0, double y0, double x1, double y1, int color, int penWidth)
        {
            if (color == unchecked((int)0xFF000000) || penWidth <= 0) { return; }
            // Pen width is capped at the larger canvas side.
            penWidth =
                System.Math.Min(penWidth, System.Math.Max(Width, Height));
            // Quick rejects only when both endpoints lie beyond the same edge; lines that cross
            // the canvas are clipped per endpoint in the rasterizer.
            if (x0 < 0 && x1 < 0) { return; }
            if (x0 > Width - 1 && x1 > Width - 1) { return; }
            // Clip top and bottom
            if (y0 < 0 && y1 < 0) { return; }
            if (y0 > Height - 1 && y1 > Height - 1) { return; }
            if (!animated)
            {
                this.DrawBresenhamLine(ToFixed(ImageMath.Floor(x0)),
                    ToFixed(ImageMath.Floor(y0)),
                    ToFixed(ImageMath.Floor(x1)),
                    ToFixed(ImageMath.Floor(y1)),
                    color, penWidth);
                return;
            }
            // An exact 45° line on whole coordinates steps in whole pixels; y1 is then whole too,
            // since it differs from y0 by |x0 - x1|.
            if (System.Math.Abs(x0 - x1) == System.Math.Abs(y0 - y1) && x0 == System.Math.Floor(x0) && x1 == System.Math.Floor(x1) && y0 == System.Math.Floor(y0))
            {
                this.DrawBresenhamLine(ToFixed(ImageMath.Floor(x0)),
                    ToFixed(ImageMath.Floor(y0)),
                    ToFixed(ImageMath.Floor(x1)),
                    ToFixed(ImageMath.Floor(y1)),
                    color, penWidth);
                return;
            }
            // Remaining animated lines keep their fractional coordinates.
            this.DrawWideLine(x0, y0, x1, y1, color, penWidth);
        }
#pragma warning disable IDE0051 // Remove unused private members
        /// <summary>
        /// One-pixel-pen shorthand for ClipLine.
        /// </summary>
        private void DrawLineCore(double x0, double y0, double x1, double y1, int color)
#pragma warning restore IDE0051 // Remove unused private members
        {
            this.ClipLine(x0, y0, x1, y1, color, 1);
        }
#pragma warning disable CA1822 // Mark members as static
        /// <summary>
        /// Swaps axes so x is the major axis and orders the ends left to right, moves each end to
        /// where the line crosses the canvas edge, drops the line if an end is still off the
        /// canvas, then steps with the midpoint method.
        /// </summary>
        private void DrawBresenhamLine(int x0, int y0, int x1, int y1, int color, int penWidth)
#pragma warning restore CA1822 // Mark members as static
        {
            int dx = System.Math.Abs(x1 - x0);
            int dy = System.Math.Abs(y1 - y0);
            bool steep = dy > dx;
            int swap;
            if (steep)
            {
                swap = x0;
                x0 = y0;
                y0 = swap;
                swap = x1;
                x1 = y1;
                y1 = swap;
                swap = dx;
                dx = dy;
                dy = swap;
            }
            // maxX and maxY below are taken in these swapped axes.
            bool reversed = x0 > x1;
            int temp;
            if (reversed)
            {
                temp = x0;
                x0 = x1;
                x1 = temp;
                temp = y0;
                y0 = y1;
                y1 = temp;
            }
            int stepY = y1 > y0 ? 1 : -1;
            // The unclipped start is kept so that after clipping the error term continues the same
            // pixel sequence as the full line.
            int startX = x0;
            int startY = y0;
            int maxX = steep ? Height - 1 : Width - 1;
            int maxY = steep ? Width - 1 : Height - 1;
            int endXAtTop;
            // Each clip step replaces an end with the edge crossing only when that crossing lies
            // on the canvas; otherwise the range check below rejects the line.
            if (y1 < 0)
            {
                endXAtTop = x0 + (int)ImageMath.Floor((y0 * dx) / (double)dy);
                if (ImageMath.InRange(0, endXAtTop, maxX)) { x1 = endXAtTop; y1 = 0; }
            }
            int endXAtBottom;
            if (y1 > maxY)
            {
                endXAtBottom = x0 + (int)ImageMath.Floor(((maxY - y0) * dx) / (double)dy);
                if (ImageMath.InRange(0, endXAtBottom, maxX)) { x1 = endXAtBottom; y1 = maxY; }
            }
            int endYAtRight;
            if (x1 > maxX)
            {
                endYAtRight = y0 + (int)ImageMath.Floor(((maxX - x0) * dy * stepY) / (double)dx);
                if (ImageMath.InRange(0, endYAtRight, maxY)) { x1 = maxX; y1 = endYAtRight; }
            }
            int startXAtTop;
            if (y0 < 0)
            {
                startXAtTop = x0 - (int)ImageMath.Floor((y0 * dx * stepY) / (double)dy);
                if (ImageMath.InRange(0, startXAtTop, maxX)) { x0 = startXAtTop; y0 = 0; }
            }
            int startXAtBottom;
            if (y0 > maxY)
            {
                startXAtBottom = x0 + (int)ImageMath.Floor(((y0 - maxY) * dx) / (double)dy);
                if (ImageMath.InRange(0, startXAtBottom, maxX)) { x0 = startXAtBottom; y0 = maxY; }
            }
            int startYAtLeft;
            if (x0 < 0)
            {
                startYAtLeft = y0 - (int)ImageMath.Floor((x0 * dy * stepY) / (double)dx);
                if (ImageMath.InRange(0, startYAtLeft, maxY)) { x0 = 0; y0 = startYAtLeft; }
            }
            if (!ImageMath.InRange(0, x0, maxX)
                || !ImageMath.InRange(0, x1, maxX)
                || !ImageMath.InRange(0, y0, maxY)
                || !ImageMath.InRange(0, y1, maxY)) { return; }
            // Splits the pen around the centre: pen 4 gives 1 before and 2 after, swapped when
            // exactly one of steep or reversed holds.
            int halfBefore = (penWidth - 1) / 2;
            int halfAfter = penWidth - 1 - halfBefore;
            int swapHalf;
            if (steep ^ reversed)
            {
                swapHalf = halfBefore;
                halfBefore = halfAfter;
                halfAfter = swapHalf;
            }
            var cline = new Canvas.LineSpan(halfAfter, halfBefore, steep);
            // For dx 4 and dy 2 these are 4 for a straight step and -4 for a diagonal one.
            int errorStraight = 2 * dy;
            int errorDiagonal = 2 * (dy - dx);
            int error;
            if (!reversed)
            {
                // Let's do the midpoint algorithm forward
                error = 2 * ((x0 - startX) * dy + stepY * (startY - y0) * dx + dy) - dx;
                cline.FillSpan(this, x0, y0, color);
                while (x0 < x1)
                {
                    ++x0;
                    if (error < 0)
                    {
                        //' when diagonal is impossible
                        error += errorStraight;
                    }
                    else
                    {
                        y0 += stepY;  // when diagonal is possible
                        error += errorDiagonal;
                    }
                    cline.FillSpan(this, x0, y0, color);
                }
            }
            else
            {
                // Reversed lines are walked back from x1, the caller's starting end, with the
                // error term computed there relative to the left end startX, startY.
                int backError = 2 * ((x1 - startX) * dy + stepY * (startY - y1) * dx + dy) - dx;
                // Let's do the midpoint algorithm backward
                cline.FillSpan(this, x1, y1, color);
                while (x0 < x1)
                {
                    --x1;
                    // Each step undoes either a diagonal step, moving y1 back against stepY, or a
                    // straight one.
                    if (backError - errorDiagonal < errorStraight)
                    {
                        backError -= errorDiagonal;
                        y1 -= stepY;
                    }
                    else
                        backError -= errorStraight;
                    cline.FillSpan(this, x1, y1, color);
                }
            }
        }
        #endregion

    }
}
