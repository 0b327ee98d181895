/*
 * Holds the settings of a chart text box, lays its text out once on the first draw, and then draws
 * the frame and the text. The setters only store values. LayoutText resolves the margins, formats
 * the text through the DrawArea and sizes any dimension that was not given from the laid-out text.
 * When sizing was automatic or ForceLayout is set, it also moves LeftX/TopY so the stored point
 * becomes the anchor named by Alignment. The layout is cached in m_ttfText, so later position or
 * size changes are not laid out again, while Clone drops the cache so a copy lays itself out anew.
 */
using System;
using Charting;

namespace ChartDirector
{
    /// <summary>
    /// An implementation of the TextBox interface.
    /// </summary>
    public class TextBoxImpl : TextBox, ICloneable
    {
        internal int LeftX;
        internal int TopY;
        internal int BoxWidth;
        internal int BoxHeight;
        internal int RaisedEffect;
        /// <summary>
        /// When true, LayoutText shifts LeftX/TopY by the alignment even if the box size was set
        /// explicitly.
        /// </summary>
        internal bool ForceLayout;
        /// <summary>
        /// Cached layout result, null until LayoutText has run on non-empty text.
        /// </summary>
        private TTFText m_ttfText;
        internal string Text;
        internal string FontName;
        internal int FontIndex;
        internal double FontWidth;
        internal double FontAngle;
        internal bool FontVertical;
        /// <summary>
        /// Zero or less means no explicit truncation width, so LayoutText falls back to the box
        /// width minus the margins.
        /// </summary>
        internal int TruncateWidth;
        /// <summary>
        /// An edge color of -1 makes DrawBox use BackgroundColor for the edge as well.
        /// </summary>
        internal int EdgeColor = -1;
        internal int BackgroundColor = -16777216;
        internal double FontHeight = 8;
        internal int FontColor = -65534;
        internal int Alignment = Chart.Center;
        internal int TruncateLines = int.MaxValue;
        /// <summary>
        /// LayoutText passes each margin through getPadding and stores the result back in the
        /// field.
        /// </summary>
        internal int LeftMargin = -1;
        internal int RightMargin = -1;
        internal int TopMargin = -1;
        internal int BottomMargin = -1;

        /// <summary>
        /// Constructs a TextBoxImpl object.
        /// </summary>
        public TextBoxImpl()
        {
        }

        public override void setPos(int x, int y)
        {
            LeftX = x;
            TopY = y;
        }

        public override void setSize(int w, int h)
        {
            BoxWidth = w;
            BoxHeight = h;
        }

        public override void setBackground(int color, int edgeColor, int raisedEffect)
        {
            BackgroundColor = color;
            EdgeColor = edgeColor;
            RaisedEffect = raisedEffect;
        }

        public override int getLeftX()
        {
            return LeftX;
        }

        public override int getTopY()
        {
            return TopY;
        }

        public override int getWidth()
        {
            return BoxWidth;
        }

        public override int getHeight()
        {
            return BoxHeight;
        }

        public override string getImageCoor(int offsetX, int offsetY)
        {
            int[] points = new int[4];
            points[0] = LeftX;
            points[1] = TopY;
            // Corners are inclusive pixels: LeftX 10 with width 20 gives a right edge of 29.
            points[2] = LeftX + BoxWidth - 1;
            points[3] = TopY + BoxHeight - 1;
            return GeoHelpers.ToCoordinateString(points, offsetX, offsetY);
        }

        public object Clone()
        {
            TextBoxImpl ret = (TextBoxImpl) MemberwiseClone();
            // The copy shares no layout with the original, so its first Draw lays the text out
            // again.
            ret.m_ttfText = null;
            // Once laid out, LeftX/TopY are already aligned, so the clone must not shift them again.
            if (m_ttfText != null)
                ret.ForceLayout = false;
            return ret;
        }

        internal override TextBox CloneAsTextBox()
        {
            return (TextBox) Clone();
        }

        public override void setText(string text)
        {
            Text = text;
        }

        public override void setAlignment(int a)
        {
            Alignment = a;
        }

        public override void setFontStyle(string font, int fontIndex)
        {
            FontName = font;
            FontIndex = fontIndex;
        }

        public override void setFontSize(double fontHeight, double fontWidth)
        {
            FontHeight = fontHeight;
            FontWidth = fontWidth;
        }

        public override void setFontAngle(double angle, bool vertical)
        {
            FontAngle = angle;
            FontVertical = vertical;
        }

        public override void setFontColor(int color)
        {
            FontColor = color;
        }

        public override void setMargin(int leftMargin, int rightMargin, int topMargin, int bottomMargin)
        {
            LeftMargin = leftMargin;
            RightMargin = rightMargin;
            TopMargin = topMargin;
            BottomMargin = bottomMargin;
        }

        public override void setWidth(int width)
        {
            BoxWidth = width;
            setMaxWidth(width);
        }

        public override void setHeight(int height)
        {
            BoxHeight = height;
        }

        public override void setTruncate(int maxWidth, int maxLines)
        {
            TruncateWidth = maxWidth;
            // A line limit below one is raised to one.
            TruncateLines = Math.Max(1, maxLines);
        }

        internal override double EffectiveFontHeight()
        {
            // A non-positive size in one dimension falls back to the other dimension.
            return (FontHeight > 0) ? FontHeight : FontWidth;
        }

        internal override double EffectiveFontWidth()
        {
            return (FontWidth > 0) ? FontWidth : FontHeight;
        }

        internal override double GetFontAngle()
        {
            return FontAngle;
        }

        internal override int GetRaisedEffect()
        {
            return RaisedEffect;
        }

        internal override int GetAverageMargin()
        {
            // Integer division truncates: paddings 3, 3, 4 and 4 average to 3.
            return (getPadding(0) + getPadding(1) + getPadding(2) + getPadding(3)) / 4;
        }

        internal override int ResolveAlignment(int alignment)
        {
            return alignment;
        }

        internal virtual void LayoutText(DrawArea d)
        {
            // Layout the embedded TTF text. If it is already layouted, don't do anything.
            if (m_ttfText != null)
                return;

            // No need to layout if it is an empty string.
            if (MathUtil.IsEmpty(Text))
                return;

            // Adjust the maximum width to account for margins.
            TopMargin = getPadding(TopMargin, 0);
            // Sides are numbered 0 top, 1 right, 2 bottom and 3 left, and the resolved values
            // overwrite the fields, so every later use sees resolved margins.
            RightMargin = getPadding(RightMargin, 1);
            BottomMargin = getPadding(BottomMargin, 2);
            LeftMargin = getPadding(LeftMargin, 3);
            // Example: with no truncation width, BoxWidth 100 and margins 3 and 3 give 94, and an
            // unsized box has no width limit; Math.Max(1, …) below keeps the limit positive even
            // when the margins exceed the box.
            int maxWidth = TruncateWidth;
            if (maxWidth <= 0)
                maxWidth = (BoxWidth > 0) ? (BoxWidth - LeftMargin - RightMargin) : int.MaxValue;
            else
                maxWidth -= LeftMargin + RightMargin;

            // Start layouting.
            m_ttfText = d.formatTTFText(Text, FontName, FontIndex, FontHeight, FontWidth, FontAngle,
                FontVertical, Math.Max(1, maxWidth), TruncateLines);

            // Calculated the width if it is not specified.
            bool needXAdjustment = (BoxWidth <= 0) || ForceLayout;
            // The flag is taken before BoxWidth is filled in, because filling it in would hide the
            // fact that the box was unsized.
            if (BoxWidth <= 0)
                BoxWidth = m_ttfText.getWidth() + LeftMargin + RightMargin;

            // Adjust LeftX.
            if (needXAdjustment)
            {
                // Left-aligned cases match no case and get no shift.
                switch (Alignment)
                {
                    // Right alignment makes the given x the right-most pixel: LeftX 200 with box
                    // width 60 becomes 141.
                    case Chart.TopRight: case Chart.Right: case Chart.BottomRight:
                        // Right aligned, reduce LeftX by the box width.
                        LeftX -= BoxWidth - 1;
                        break;
                    // Centering uses the text width, not the box width: text width 50 and left
                    // margin 3 move LeftX 200 to 172.
                    case Chart.TopCenter: case Chart.Center: case Chart.BottomCenter:
                        // Centered alignment, reduce LeftX by half the text width.
                        LeftX -= m_ttfText.getWidth() / 2 + LeftMargin;
                        break;
                }
            }

            // Calculated the height if it is not specified.
            bool needYAdjustment = (BoxHeight <= 0) || ForceLayout;
            if (BoxHeight <= 0)
                BoxHeight = m_ttfText.getHeight() + TopMargin + BottomMargin;

            // Adjust TopY.
            if (needYAdjustment)
                switch (Alignment)
                {
                    // Bottom alignment makes the given y the bottom-most pixel row.
                    case Chart.BottomLeft: case Chart.BottomCenter: case Chart.BottomRight:
                        // Bottom aligned, reduce TopY by the box height.
                        TopY -= BoxHeight - 1;
                        break;
                    // Middle rows centre on the text height with integer halving: text height 15
                    // and top margin 2 move TopY 100 to 91.
                    case Chart.Left: case Chart.Center: case Chart.Right:
                        // Centered alignment, reduce TopY by half the text height.
                        TopY -= m_ttfText.getHeight() / 2 + TopMargin;
                        break;
                }
        }

        internal void DrawBox(DrawArea d, int x, int y)
        {
            drawFrame(d, LeftX + x, TopY + y, LeftX + x + BoxWidth - 1, TopY + y + BoxHeight - 1, (EdgeColor == -1) ? BackgroundColor : EdgeColor,
                BackgroundColor, RaisedEffect, false);
        }

        /// <summary>
        /// Layout happens on the first Draw, and x and y are offsets added to the stored box
        /// position.
        /// </summary>
        internal override void Draw(DrawArea d, int x, int y)
        {
            // layout the TTFText
            LayoutText(d);

            // If there is nothing to draw the text with, just draw the background and returns
            if (m_ttfText == null)
            {
                // No text, just draw the background
                if ((BoxWidth > 0) && (BoxHeight > 0))
                    DrawBox(d, x, y);

                return;
            }

            // Draw the background
            int xPos = LeftX + LeftMargin + DrawArea.centerAlignXPos(BoxWidth - LeftMargin - RightMargin, Alignment);
            // The text origin is the start of the inner area plus an offset from DrawArea for the
            // alignment, so the anchor falls inside the margins.
            int yPos = TopY + TopMargin + DrawArea.centerAlignYPos(BoxHeight - TopMargin - BottomMargin, Alignment);
            // The frame is drawn before the text so that the text lies on top of it.
            DrawBox(d, x, y);

            // Draw the text
            m_ttfText.draw(xPos + x, yPos + y, FontColor, Alignment);
        }
    }
}
