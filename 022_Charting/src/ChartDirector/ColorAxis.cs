/*
 * Implements a colour-legend axis that maps data values to colours through a GradientLookupTable
 * and draws itself as a gradient bar with optional surrounding box. Settings are stored by the
 * public setters and take effect during layout: LayoutAxis fixes tick density, scale and length,
 * and builds the colour table from tick values if none was set explicitly. LayoutTitle then draws
 * the box, the gradient bar and the base axis, but only once setAxisPos has given a position. Box
 * size and margins depend on a cached label extent that exists only after LayoutAxis and is
 * dropped whenever the length or width changes.
 */
namespace ChartDirector
{
    using System;
    using Charting;

    public class ColorAxis : Axis
    {
        /// <summary>
        /// Sentinel meaning "not set"; axisX, axisY and the four margins start at this value and
        /// are compared against it.
        /// </summary>
        private const int NoValue = -16777215;
        private const int DefaultLevelSize = 0x10;
        /// <summary>
        /// Sixteen-entry palette used by both colour-table constructions whenever setColorGradient
        /// has not supplied colours.
        /// </summary>
        private static readonly int[] DefaultColors;
        private GradientLookupTable colorScale;
        private int[] gradientColors;
        private int overflowColor = -1;
        private int underflowColor = -1;
        private bool continuousGradient;
        private int axisX = -16777215;
        private int axisY = -16777215;
        private int axisAlignment = 7;
        private int marginLeft = -16777215;
        private int marginRight = -16777215;
        private int marginTop = -16777215;
        private bool hasBoundingBox;
        private int boxRaisedEffect;
        private int marginBottom = -16777215;
        /// <summary>
        /// A value of -1 in r2..r4 passed to setRoundedCorners is replaced by r1 before being
        /// stored here.
        /// </summary>
        private int cornerRadius1 = -1;
        private int cornerRadius2 = -1;
        private int cornerRadius3 = -1;
        private int cornerRadius4 = -1;
        private int axisRaisedEffect;
        private int boxEdgeColor = -65535;
        private int boxFillColor = -16777216;
        private int axisEdgeColor = -16777216;
        private int levelSize = 0x10;
        private bool levelOption;
        private bool isLaidOut;
        private bool compactAxis;
        /// <summary>
        /// Cached label bounds, filled lazily by GetLabelExtent and reset by setLength and setWidth
        /// when the value changes.
        /// </summary>
        private IntRangeTracker labelExtent;

        /// <summary>
        /// Default length is levelSize * 50 = 16 * 50 = 800 pixels; setWidth(15) also sets tick
        /// length to 15 through the override below.
        /// </summary>
        internal ColorAxis(BaseChart chart, DrawArea drawArea, ValueFormatter formatter) : base(chart, drawArea, formatter)
        {
            this.EnableManualLayout(true);
            this.setAutoScale(0.0, 0.0, 0.0);
            this.setWidth(15);
            this.setLabelGap(3);
            this.setLength(this.levelSize * 50);
            this.SetSyncFlag(true);
        }

        /// <summary>
        /// Requires colorScale to exist, either from setColorScale with enough stops or after
        /// LayoutAxis.
        /// </summary>
        internal bool IsContinuous() => 
            this.colorScale.IsExpanded();

        private int GetLeftMargin() => 
            this.ResolveMargin(this.marginLeft, this.GetLabelBox().c90f20f0dbdf368756f14632e5b83e382(), 6);

        /// <summary>
        /// Without a colour table every value gets the same fixed colour instead of throwing.
        /// </summary>
        public virtual int getColor(double z) => 
            ((this.colorScale != null) ? this.colorScale.GetColor(z) : -16777216);

        private int GetRightMargin() => 
            this.ResolveMargin(this.marginRight, this.GetLabelBox().c90f20f0dbdf368756f14632e5b83e382(), 4);

        private int GetTopMargin() => 
            this.ResolveMargin(this.marginTop, this.GetLabelBox().c59ac42c7c34b25d6b822c2cd349e9b1b(), 2);

        private int GetBottomMargin() => 
            this.ResolveMargin(this.marginBottom, this.GetLabelBox().c59ac42c7c34b25d6b822c2cd349e9b1b(), 8);

        /// <summary>
        /// Resolves one box margin: 0 without a bounding box, the explicit margin if one was set,
        /// the default when the tick side code differs from this side, and otherwise the default
        /// widened by up to 50% minus how far labels already stick out on that side. Example:
        /// default 10, labels overhang 4 gives max(10, 15 - 4) = 11; overhang 8 gives max(10, 7) =
        /// 10.
        /// </summary>
        private int ResolveMargin(int margin, double defaultMargin, int side)
        {
            if (!this.hasBoundingBox)
            {
                return 0;
            }
            if (margin != -16777215)
            {
                return margin;
            }
            if (this.GetTickWidth() != side)
            {
                return (int) defaultMargin;
            }
            int a = 0;
            IntRangeTracker b = this.GetLabelExtent();
            // Before LayoutAxis the extent is null, so the overhang stays 0 and the result is 1.5
            // times the default.
            if (b != null)
            {
                int num2 = side;
                switch (num2)
                {
                    case 4:
                        a = b.MaxFirst;
                        break;

                    case 6:
                        // MinFirst and MinSecond are negated so a leftward or upward overhang
                        // becomes a positive distance.
                        a = -b.MinFirst;
                        break;

                    case 8:
                        a = b.MaxSecond;
                        break;

                    case 2:
                        a = -b.MinSecond;
                        break;
                }
            }
            return (int) Math.Max(defaultMargin, ((defaultMargin * 1.5) - Math.Max(0, a)));
        }

        /// <summary>
        /// Height is margins plus the vertical label span when a box is drawn or the bar is
        /// horizontal; otherwise it is the bar length. Before layout the span counts as 0.
        /// </summary>
        public virtual int getBoxHeight()
        {
            if (this.hasBoundingBox || !this.HasLabelTable())
            {
                IntRangeTracker extent = this.GetLabelExtent();
                return (this.GetTopMargin() + this.GetBottomMargin()) + ((extent != null) ? (extent.MaxSecond - extent.MinSecond) : 0);
            }
            return this.GetLengthValue();
        }

        /// <summary>
        /// Mirrors getBoxHeight along the horizontal direction, using the left and right margins
        /// and the horizontal label span.
        /// </summary>
        public virtual int getBoxWidth()
        {
            if (this.hasBoundingBox || this.HasLabelTable())
            {
                IntRangeTracker extent = this.GetLabelExtent();
                return (this.GetLeftMargin() + this.GetRightMargin()) + ((extent != null) ? (extent.MaxFirst - extent.MinFirst) : 0);
            }
            return this.GetLengthValue();
        }

        /// <summary>
        /// Returns null until LayoutAxis has set isLaidOut, so callers treat a missing extent as
        /// zero size.
        /// </summary>
        private IntRangeTracker GetLabelExtent()
        {
            if (this.labelExtent == null)
            {
                if (!this.isLaidOut)
                {
                    return null;
                }
                this.labelExtent = this.GetLabelBounds();
            }
            return this.labelExtent;
        }

        private void ClearLabelExtent()
        {
            this.labelExtent = null;
        }

        /// <summary>
        /// Gives the axis reference x: box left edge plus left margin plus the labels' leftward
        /// overhang, so labels on the left fit inside the box.
        /// </summary>
        internal int GetBoxRight()
        {
            if (this.hasBoundingBox || this.HasLabelTable())
            {
                IntRangeTracker extent = this.GetLabelExtent();
                return (this.GetBoxLeft() + this.GetLeftMargin()) - ((extent != null) ? extent.MinFirst : 0);
            }
            return this.GetBoxLeft();
        }

        /// <summary>
        /// axisX is treated as an anchor point; DrawArea derives the offset to the box's left edge
        /// from the box width and axisAlignment.
        /// </summary>
        private int GetBoxLeft() => 
            (this.axisX - DrawArea.cf6a88dd008dbeacb4b62f8c43a48fe1d(this.getBoxWidth(), this.axisAlignment));

        /// <summary>
        /// Vertical counterpart of GetBoxRight; in the vertical case without a box the reference is
        /// the bar's far end, top plus length.
        /// </summary>
        internal int GetBoxBottom()
        {
            if (this.hasBoundingBox || !this.HasLabelTable())
            {
                IntRangeTracker extent = this.GetLabelExtent();
                return (this.GetBoxTop() + this.GetTopMargin()) - ((extent != null) ? extent.MinSecond : 0);
            }
            return this.GetBoxTop() + this.GetLengthValue();
        }

        private int GetBoxTop() => 
            (this.axisY - DrawArea.cc3454d9ceda9d3ac2c8de244fa2a2d1b(this.getBoxHeight(), this.axisAlignment));

        /// <summary>
        /// Drawing is skipped entirely until setAxisPos has replaced both sentinels. The box is
        /// drawn first so the bar and labels paint over it.
        /// </summary>
        internal void LayoutTitle()
        {
            if ((this.axisX != -16777215) && (this.axisY != -16777215))
            {
                if (this.hasBoundingBox)
                {
                    int boxX = this.GetBoxLeft();
                    int boxY = this.GetBoxTop();
                    Box.c4e5250df778f2dfbe3087eac75f56a35(this.Area, this.Chart, boxX, boxY, (boxX + this.getBoxWidth()) - 1, (boxY + this.getBoxHeight()) - 1, this.cornerRadius1, this.cornerRadius2, this.cornerRadius3, this.cornerRadius4, this.boxEdgeColor, this.boxFillColor, this.boxRaisedEffect);
                }
                // Tick flags must be set from the box geometry before the bar is built, because
                // BuildColorBarImage and the rect call read pixel positions.
                this.SetTickFlags(this.GetBoxRight(), this.GetBoxBottom());
                int a = this.BuildColorBarImage();
                int num2 = this.GetXPixel();
                int num3 = this.GetYPixel();
                int num4 = this.GetTickWidth();
                int num5 = this.GetCrossOffset();
                // Sign that points the bar's thickness away from the tick side: +1 for side codes
                // 6 and 2, -1 otherwise.
                int num6 = ((num4 == 6) || (num4 == 2)) ? 1 : -1;
                if (this.HasLabelTable())
                {
                    // When HasLabelTable is true the bar is vertical, extending upward from the y
                    // pixel by the axis length and across by the cross offset.
                    this.Area.rect(num2 - num6, num3, num2 + (num5 * num6), num3 - this.GetLengthValue(), this.axisEdgeColor, a, this.axisRaisedEffect);
                }
                else
                {
                    this.Area.rect(num2, num3 - num6, num2 + this.GetLengthValue(), num3 + (num5 * num6), this.axisEdgeColor, a, this.axisRaisedEffect);
                }
                base.LayoutTitle();
            }
        }

        public virtual void setAxisBorder(int edgeColor)
        {
            this.setAxisBorder(edgeColor, 0);
        }

        public virtual void setAxisBorder(int edgeColor, int raisedEffect)
        {
            this.axisEdgeColor = edgeColor;
            this.axisRaisedEffect = raisedEffect;
        }

        public virtual void setAxisPos(int x, int y, int alignment)
        {
            this.axisX = x;
            this.axisY = y;
            this.axisAlignment = alignment;
        }

        public virtual void setBoundingBox(int fillColor)
        {
            this.setBoundingBox(fillColor, -16777216, 0);
        }

        public virtual void setBoundingBox(int fillColor, int edgeColor)
        {
            this.setBoundingBox(fillColor, edgeColor, 0);
        }

        public virtual void setBoundingBox(int fillColor, int edgeColor, int raisedEffect)
        {
            this.hasBoundingBox = true;
            this.boxFillColor = fillColor;
            this.boxEdgeColor = edgeColor;
            this.boxRaisedEffect = raisedEffect;
        }

        public virtual void setBoxMargin(int m)
        {
            this.setBoxMargin(m, m, m, m);
        }

        public virtual void setBoxMargin(int leftMargin, int rightMargin, int topMargin, int bottomMargin)
        {
            this.hasBoundingBox = true;
            this.marginLeft = leftMargin;
            this.marginRight = rightMargin;
            this.marginTop = topMargin;
            this.marginBottom = bottomMargin;
        }

        public virtual void setBoxMargin2(int leftMargin, int rightMargin, int topMargin, int bottomMargin)
        {
            this.setBoxMargin(leftMargin, rightMargin, topMargin, bottomMargin);
        }

        public virtual void setColorGradient()
        {
            this.setColorGradient(true, null, -1, -1);
        }

        public virtual void setColorGradient(bool isContinuous)
        {
            this.setColorGradient(isContinuous, null, -1, -1);
        }

        public virtual void setColorGradient(bool isContinuous, int[] colors)
        {
            this.setColorGradient(isContinuous, colors, -1, -1);
        }

        public virtual void setColorGradient(bool isContinuous, int[] colors, int underflowColor)
        {
            this.setColorGradient(isContinuous, colors, underflowColor, -1);
        }

        /// <summary>
        /// Only stores the settings; a table already built by setColorScale keeps its old colours,
        /// so this must be called before setColorScale to affect explicit stops.
        /// </summary>
        public virtual void setColorGradient(bool isContinuous, int[] colors, int underflowColor, int overflowColor)
        {
            this.continuousGradient = isContinuous;
            this.gradientColors = MathUtil.c4e5250df778f2dfbe3087eac75f56a35(colors);
            this.overflowColor = overflowColor;
            this.underflowColor = underflowColor;
        }

        public virtual void setColorScale(double[] colorStops)
        {
            this.setColorScale(colorStops, -1, -1);
        }

        public virtual void setColorScale(double[] colorStops, int underflowColor)
        {
            this.setColorScale(colorStops, underflowColor, -1);
        }

        /// <summary>
        /// With fewer than three stops, as counted by MathUtil, the table is cleared and LayoutAxis
        /// later builds one from the tick values.
        /// </summary>
        public virtual void setColorScale(double[] colorStops, int underflowColor, int overflowColor)
        {
            this.underflowColor = underflowColor;
            this.overflowColor = overflowColor;
            if (MathUtil.c4e5250df778f2dfbe3087eac75f56a35(colorStops) < 3)
            {
                this.colorScale = null;
            }
            else
            {
                this.colorScale = new GradientLookupTable(colorStops, (this.gradientColors == null) ? DefaultColors : this.gradientColors, underflowColor, overflowColor);
            }
        }

        private void SetLevelSize(int size, bool option)
        {
            this.levelSize = size;
            this.levelOption = option;
        }

        public virtual void setCompactAxis()
        {
            this.setCompactAxis(true);
        }

        public virtual void setCompactAxis(bool b)
        {
            this.compactAxis = b;
        }

        /// <summary>
        /// Forces at least one tick per colour level, then lays out the base axis and records the
        /// tick results. Example: length 800 with levelSize 16 gives 50 levels; if the major
        /// spacing is 20, tick density becomes 50.
        /// </summary>
        internal void LayoutAxis(double firstValue, double secondValue)
        {
            int num = this.GetMajorTickSpacing();
            int num2 = this.GetMinorTickSpacing();
            // A non-positive level size falls back to 16, which avoids dividing by zero.
            int num3 = (this.levelSize > 0) ? this.levelSize : 0x10;
            int levels = this.GetLengthValue() / num3;
            if ((levels > num) || ((num2 > 0) && (levels > num2)))
            {
                if (num2 > 0)
                {
                    this.setTickDensity(Math.Max(levels, num), Math.Max(levels, num2));
                }
                else
                {
                    this.setTickDensity(Math.Max(levels, num));
                }
            }
            if (this.colorScale != null)
            {
                // For layout modes 0 and 1 an explicit colour table dictates the scale range and
                // puts ticks exactly on its stops.
                if ((this.GetLayoutMode() == 0) || (this.GetLayoutMode() == 1))
                {
                    double[] numArray = this.colorScale.GetKnots();
                    if (MathUtil.c4e5250df778f2dfbe3087eac75f56a35(numArray) >= 1)
                    {
                        this.setLinearScale2(numArray[0], numArray[numArray.Length - 1], null);
                        this.SetTickPositions(numArray, null);
                    }
                }
            }
            base.LayoutAxis(firstValue, secondValue);
            // Ticks are synced before they are read, so the compact length and the tick-based
            // colour table use the final positions.
            this.SyncTicks();
            object[] objArray = this.GetTickPixelsAndFlags();
            double[] tickValues = (double[]) objArray[0];
            bool[] flagArray = (bool[]) objArray[1];
            if (this.compactAxis)
            {
                // Counts unflagged ticks and resizes the bar to one major spacing per interval
                // between them. Example: 6 such ticks with spacing 50 gives length 250. Because
                // setLength clears the label extent when the length changes, it is recomputed
                // later.
                int num5 = 0;
                for (int i = 0; i < flagArray.Length; i++)
                {
                    if (!flagArray[i])
                    {
                        num5++;
                    }
                }
                this.setLength(Math.Max(1, num5 - 1) * num);
            }
            // An explicit table from setColorScale is kept; otherwise the tick values become the
            // colour stops, and here the continuous flag is applied.
            if (this.colorScale == null)
            {
                this.colorScale = new GradientLookupTable(tickValues, (this.gradientColors == null) ? DefaultColors : this.gradientColors, this.continuousGradient, this.underflowColor, this.overflowColor);
            }
            this.isLaidOut = true;
        }

        /// <summary>
        /// No-op when no colour table exists yet.
        /// </summary>
        internal void UpdateColorScale(int[] colors, double[] values, int count, bool flag)
        {
            if (this.colorScale != null)
            {
                this.colorScale.FillColorsFromValues(colors, values, count, flag);
            }
        }

        /// <summary>
        /// Builds a gradient whose positions run from 0 to 1000000 across the bar. Knots map to
        /// 2..999998, and the two outer stops carry the colours just beyond each end. Requires
        /// colorScale to exist.
        /// </summary>
        internal int BuildColorBarImage()
        {
            double[] knots = this.colorScale.GetKnots();
            double startPos = this.GetPixelPosition(knots[0]);
            double endPos = this.GetPixelPosition(knots[knots.Length - 1]);
            // A zero-length span is widened by one pixel each way so the scale division below
            // stays finite.
            if (startPos == endPos)
            {
                startPos--;
                endPos++;
            }
            // Example: startPos 0 and endPos 200 give scale 4999.98, so a knot at pixel 100 maps
            // to 2 + 499998 = 500000.
            double scale = 999996.0 / (endPos - startPos);
            // Step mode needs two entries per knot (a hard edge of two positions, each with a
            // colour), hence 4 ints per knot; continuous mode needs 2. The extra 4 ints hold the 0
            // and 1000000 end stops.
            int[] stops = new int[(knots.Length * (this.colorScale.IsExpanded() ? 2 : 4)) + 4];
            stops[0] = 0;
            stops[1] = this.getColor(this.PositionToValue(startPos - MathUtil.cd6f708ac2c3b9c378be50e7eb840a002(scale)));
            stops[stops.Length - 2] = 1000000;
            stops[stops.Length - 1] = this.getColor(this.PositionToValue(endPos + MathUtil.cd6f708ac2c3b9c378be50e7eb840a002(scale)));
            if (!this.colorScale.IsExpanded())
            {
                for (int i = 0; i < knots.Length; i++)
                {
                    double pos = this.GetPixelPosition(knots[i]);
                    int offset = ((i == knots.Length - 1) ? 0 : -1) + 2 + (int) MathUtil.cbc867ea4e4d1b8e5328793d874ff2461((pos - startPos) * scale);
                    // Knot i occupies ints 4i+2 .. 4i+5. For i = 0 this is ints 2..5, leaving 0..1
                    // for the start stop; the last knot ends at 4n+1, just before the end stop at
                    // 4n+2.
                    int index = ((i * 2) + 1) * 2;
                    stops[index] = offset;
                    // Repeating the previous colour one unit before the knot's own colour creates
                    // a sharp step instead of a blend. Non-last knots are shifted back one unit so
                    // the step pair lies around the knot position.
                    stops[index + 1] = stops[index - 1];
                    stops[index + 2] = offset + 1;
                    stops[index + 3] = this.getColor(knots[i]);
                }
            }
            else
            {
                for (int i = 0; i < knots.Length; i++)
                {
                    stops[(i * 2) + 2] = 2 + (int) MathUtil.cbc867ea4e4d1b8e5328793d874ff2461((this.GetPixelPosition(knots[i]) - startPos) * scale);
                    stops[(i * 2) + 3] = this.getColor(knots[i]);
                }
            }
            bool horizontal = !this.HasLabelTable();
            int origin = horizontal ? this.GetXPixel() : this.GetYPixel();
            // Padding of 2 scale units on each side makes the drawn span correspond to exactly
            // 1000000 units: 999996 plus 2 at each end.
            double padding = 2.0 / scale;
            if (horizontal)
            {
                return this.Area.c4e5250df778f2dfbe3087eac75f56a35((origin + startPos) - padding, 0.0, (origin + endPos) + padding, 0.0, stops, false);
            }
            // Vertical bars grow upward, so pixel positions are subtracted from the origin.
            return this.Area.c4e5250df778f2dfbe3087eac75f56a35(0.0, (origin - startPos) + padding, 0.0, (origin - endPos) - padding, stops, false);
        }

        internal double[] GetColorStops() => 
            this.colorScale.GetKnots();

        /// <summary>
        /// The cached label extent depends on length, so it is dropped when the length actually
        /// changes.
        /// </summary>
        public override void setLength(int length)
        {
            if (this.GetLengthValue() != length)
            {
                this.ClearLabelExtent();
            }
            base.setLength(length);
        }

        /// <summary>
        /// The stored value is used in LayoutAxis as the pixel divisor of the length to get the
        /// level count.
        /// </summary>
        public virtual void setLevels(int maxLevels)
        {
            this.SetLevelSize(maxLevels, false);
        }

        public virtual void setRoundedCorners()
        {
            this.setRoundedCorners(10, 10, 10, 10);
        }

        public virtual void setRoundedCorners(int radius)
        {
            this.setRoundedCorners(radius, radius, radius, radius);
        }

        /// <summary>
        /// Also enables the bounding box, since corners are only drawn as part of it.
        /// </summary>
        public virtual void setRoundedCorners(int r1, int r2, int r3, int r4)
        {
            this.hasBoundingBox = true;
            if (r2 == -1)
            {
                r2 = r1;
            }
            if (r3 == -1)
            {
                r3 = r1;
            }
            if (r4 == -1)
            {
                r4 = r1;
            }
            this.cornerRadius1 = r1;
            this.cornerRadius2 = r2;
            this.cornerRadius3 = r3;
            this.cornerRadius4 = r4;
        }

        /// <summary>
        /// Tick length is tied to the width so ticks span the whole bar thickness; the cache is
        /// cleared first because label bounds depend on the cross offset.
        /// </summary>
        public override void setWidth(int width)
        {
            if (this.GetCrossOffset() != width)
            {
                this.ClearLabelExtent();
            }
            base.setWidth(width);
            this.setTickLength(width, width);
        }

        /// <summary>
        /// Fills the palette used when no gradient colours are given.
        /// </summary>
        static ColorAxis()
        {
            int[] numArray1 = new int[0x10];
            numArray1[0] = 0xc0;
            numArray1[1] = 0xff;
            numArray1[2] = 0x30ff;
            numArray1[3] = 0x60ff;
            numArray1[4] = 0x90ff;
            numArray1[5] = 0xc0ff;
            numArray1[6] = 0xffff;
            numArray1[7] = 0x30ffc0;
            numArray1[8] = 0x60ff90;
            numArray1[9] = 0x90ff60;
            numArray1[10] = 0xc0ff30;
            numArray1[11] = 0xffff00;
            numArray1[12] = 0xffcc00;
            numArray1[13] = 0xff8800;
            numArray1[14] = 0xff5500;
            numArray1[15] = 0xff0000;
            DefaultColors = numArray1;
        }
    }
}
