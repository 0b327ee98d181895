namespace ChartDirector
{
    using System;
    using System.Collections;
    using Charting;

    /// <summary>
    /// Layer that turns each data set into a LinePath in applyStaticColors and draws it in
    /// renderTo. It also computes hot spot polygons clipped to the plot area.
    /// </summary>
    public class LineLayer : Layer {
        internal int LineWidth;
        internal int GapColor;
        private int gapLineWidth;
        internal bool SmoothLine;
        private bool fastLineMode;
        private double[] symbolScaleX;
        private double[] symbolScaleY;
        private int symbolScaleTypeX;
        private int symbolScaleTypeY;

        // Clipper used to compute hot spot regions, created on demand.
        private LineClipper lineClipper;

        // The LineObj objects of the data sets.
        private ArrayList lines = new ArrayList();

        // 
        // Constructor.
        //
        internal LineLayer() {
            // The combine method stays at 0, since setDataCombineMethod ignores calls.
            combineMethod = 0;
            // LineWidth is a half width for hot spots. Outlines extend this far on each side of
            // the line, so 5 gives a band of about 10 pixels.
            LineWidth = 5;
            GapColor = Chart.Transparent;
            // -1 means gap segments use the data set's own line width.
            gapLineWidth = -1;
        }

        // 
        // Layout 
        //
        internal override void applyStaticColors() {
            base.applyStaticColors();
            if (dataSets.Count <= 0) {
                return;
            }

            // The border and bar gaps are scaled by the number of data sets
            int xGap = columnWidth / dataSets.Count;
            int yGap = rowHeight / dataSets.Count;
            // ReverseXY may swap the sign of xGap/yGap
            if (reversed) {
                xGap = -xGap;
                yGap = -yGap;
            }

            bool isXAxisReversed = chart.xAxis().IsReversed();
            for (int i = 0; i < dataSets.Count; i++) {
                // Get the line object associated with the data set
                LinePath lineObj = (LinePath)getLine(i);

                // Calculate the stagger amounts on the the x and y directions
                int xStagger = xGap * i;
                // Each data set is shifted by its index times the per-set gap. With columnWidth 12
                // and three data sets, xGap is 4 and data set 2 moves 8 pixels right. Its y is
                // subtracted, so it moves up by its own share of rowHeight.
                int yStagger = yGap * i;

                DataSet dataSet = getDataSet(i);
                // Reduction is used only when the largest data set has at least three points per
                // pixel of the x-axis span. For a 500 pixel span that means 1500 points or more;
                // below that every point is added as is.
                int dataSize = MathUtil.GetLength(dataSet.Values);

                // Unless fast line mode is on and there are many more points than pixels, all
                // data points are added to the line.
                if (!fastLineMode || maxDataCount < Math.Abs(getXCoor(chart.xAxis().getMaxValue()) -
                        getXCoor(chart.xAxis().getMinValue())) * 3) {
                    for (int d = 0; d < dataSize; ++d) {
                        // If the x-axis is reversed, draw the points from right to left instead
                        // from left to right
                        int index = isXAxisReversed ? (dataSet.Values.Length - d - 1) : d;

                        double y = dataSet.Values[index];
                        double x = getXValueAt(index);
                        if (x != Chart.NoValue) {
                            x = getXCoorOf(x) + xStagger;	// The data point on the x-axis
                        }
                        if (y != Chart.NoValue) {
                            y = getYCoorOf(y, dataSet.UseYAxis) -
                                yStagger;	// The data point on the y-axis
                        }

                        lineObj.AddPoint(x, y, index);
                    }
                } else {

                    // The points falling on the same pixel column are reduced to the entry point,
                    // the two extreme points and the exit point of that column.
                    double unknown = Chart.NoValue;
                    double lastY = unknown, lastX = unknown, entryY = unknown, entryX = unknown;
                    double minY = unknown, minX = unknown, maxY = unknown, maxX = unknown;
                    // noColumn marks a missing point, or no column yet. Missing points all share
                    // this column, so a run of them collapses into one column, and the column
                    // written out for it adds a gap.
                    int noColumn = -Int32.MaxValue;
                    int currentColumn = noColumn, lastIndex = noColumn, entryIndex = noColumn;
                    int minIndex = noColumn, maxIndex = noColumn;
    
                    // The loop runs one step past the data. That last step is a missing point,
                    // which makes the last pixel column get written out like every other column.
                    for (int j = 0; j <= dataSize; ++j) {
                        // If the x-axis is reversed, draw the points from right to left instead
                        // from left to right
                        int index = isXAxisReversed ? (dataSize - j - 1): j;

                        double y = j < dataSize ? dataSet.Values[index] : Chart.NoValue;
                        double x = j < dataSize ? getXValueAt(index) : Chart.NoValue;
                        if (x != Chart.NoValue) {
                            x = getXCoorOf(x) + xStagger;	// The data point on the x-axis
                        }
                        if (y != Chart.NoValue) {
                            y = getYCoorOf(y, dataSet.UseYAxis) -
                                yStagger;	// The data point on the y-axis
                        }
                        // Points are grouped by the rounded pixel x, so x values of 99.6 and 100.4
                        // fall in the same column.
                        int column = (x == Chart.NoValue || y == Chart.NoValue) ? noColumn :
                            (int)MathUtil.Round(x);

                        if (column == currentColumn) {
                            if (column != noColumn) {
                                // On the current pixel column, track the extreme values on the y-axis
                                if (y > maxY) {
                                    maxY = y;
                                    maxX = x;
                                    maxIndex = index;
                                }
                                if (y < minY) {
                                    minY = y;
                                    minX = x;
                                    minIndex = index;
                                }
                                lastY = y;
                                lastX = x;
                                lastIndex = index;
                            }
                        } else {
                            // Two columns count as adjacent only when both have data and they are
                            // at most one pixel apart.
                            bool isNextAdjacent = (column != noColumn) && (currentColumn != noColumn)
                                && (Math.Abs(column - currentColumn) <= 1);

                            // entryIndex is negative before the first point and after an adjacent
                            // column. In the adjacent case the previous column's last extreme
                            // already joins this column, so no separate entry point is written.
                            // When the column just closed was a run of missing points, this
                            // AddPoint gets NoValue and so marks a gap after the last point.
                            if (entryIndex >= 0) {
                                // Output the entry point of the previous column
                                lineObj.AddPoint(entryX, entryY, entryIndex);
                            }

                            if (currentColumn != noColumn) {
                                // Output the extreme point that comes first in data order first
                                if ((!isXAxisReversed && minIndex < maxIndex) || (isXAxisReversed && minIndex > maxIndex)) {
                                    // After this swap the "max" variables hold whichever extreme
                                    // comes first in traversal order. When the x-axis is reversed,
                                    // indices fall as the loop goes on, so the comparison is
                                    // inverted.
                                    MathUtil.Swap(ref maxX, ref minX);
                                    MathUtil.Swap(ref maxY, ref minY);
                                    MathUtil.Swap(ref maxIndex, ref minIndex);
                                }

                                // Extremes equal to the point already written are skipped, so each
                                // column writes at most four points: entry, two extremes and exit.
                                if ((entryIndex == -1) || (maxX != entryX) || (maxY != entryY)) {
                                    lineObj.AddPoint(maxX, maxY, maxIndex);
                                }

                                if ((minX != maxX) || (minY != maxY)) {
                                    lineObj.AddPoint(minX, minY, minIndex);
                                }

                                // If the next column is not adjacent, output the exit point.
                                if (!isNextAdjacent) {
                                    // The exit point is left out when it is the same as the second
                                    // extreme. For adjacent columns it is dropped entirely, and
                                    // the next column's extremes join straight onto this one.
                                    if ((lastX != minX) || (lastY != minY)) {
                                        lineObj.AddPoint(lastX, lastY, lastIndex);
                                    }
                                }
                            }

                            // Start a new column with the current point.
                            minX = maxX = lastX = entryX = x;
                            minY = maxY = lastY = entryY = y;
                            minIndex = maxIndex = lastIndex = entryIndex = index;

                            if (isNextAdjacent) {
                                entryIndex = -1;
                            }
                            currentColumn = column;
                        }
                    } 
                }
                // The line origin includes the stagger, so LinePath.GetValue works in the
                // coordinates of the shifted line.
                SetLinePoint(xStagger, yStagger, lineObj);
            }
        }

        internal override void prepareDataSets() {
            if (Chart.HasLightingEffect(borderLightingEffect)) {
                for (int d = 0; d < dataSets.Count; ++d) {
                    DataSet dataSet = getDataSet(d);
                    // With border lighting, an unset shadow colour becomes the main colour, so lit
                    // upper faces are shaded from the data colour. This runs before the base class
                    // prepares the data sets, so the base class sees the replaced value.
                    if (dataSet.ShadowColor == -1)
                        dataSet.ShadowColor = Chart.SameAsMainColor;
                }
            }

            base.prepareDataSets();
        }

        internal override void renderTo() {
            if (dataSets.Count <= 0) {
                return;
            }

            // The border and bar gaps are scaled by the number of data sets
            int xGap = columnWidth / dataSets.Count;
            int yGap = rowHeight / dataSets.Count;

            Layer.ClipRegion drawArena = createClipper(xGap, yGap); 

            // The half-way color of the gap color, computed on demand
            int halfGapColor = -1;

            // Without lighting, both ends of a segment use factor 1.
            double baseFactor = 1;
            double linearFactor = 0;
            double powerFactor = 0;
            double exponent = 0;
            bool hasLighting = Chart.HasLightingEffect(borderLightingEffect);
            if (hasLighting) {
                double[] c = Chart.SplitColorComponents(borderLightingEffect);
                baseFactor = c[0];
                linearFactor = c[1];
                powerFactor = c[2];
                // The exponent is truncated to an integer before it is passed to Math.Pow.
                exponent = (int) c[3];
            }

            // The depth offsets of the line edges
            int depthX = reversed ? -yGap : xGap;
            // Depth offsets for the edge lines. When the axes are swapped, the two gaps trade
            // roles and flip sign.
            int depthY = reversed ? -xGap : yGap;

            for (int i = dataSets.Count - 1; i >= 0; --i) {
                // Draw the data set in reverse order so in case it overlaps with other data sets,
                // data set 0 is drawn on top of everything else.
                DataSet dataSet = getDataSet(i);

                drawArea.SetDefaultColors(dataSet.DataColor, Chart.SameAsMainColor);

                // The points of the line to be drawn.
                ArrayList line = ((LinePath)getLine(i)).Points;

                drawArena.Flush();

                // The index of the first segment of the current run of edge lines
                int runStart = -1;
                for (int j = 0; j < line.Count - 1; ++j) {
                    // The coordinates and line color of the two consecutive points
                    LinePoint p0 = (LinePoint) line[j];
                    LinePoint p1 = (LinePoint) line[j + 1];

                    // A segment that starts at a gap point bridges missing data and takes the gap
                    // colour.
                    int thisLineColor = p0.GapAfter ? GapColor : dataSet.DataColor;

                    // Segments with no width are not drawn. This covers a gap width of 0, which
                    // hides gap lines even when they have a colour.
                    int thisLineWidth = (p0.GapAfter && gapLineWidth != -1) ? gapLineWidth : dataSet.LineWidth;

                    if (thisLineWidth <= 0) {
                        continue;
                    }

                    if (p0.GapAfter && (thisLineColor == Chart.Transparent)) {
                        // Gaps with transparent color are not drawn.
                        continue;
                    }

                    if (xGap == 0 && yGap == 0) {
                        // Flat line
                        drawArena.DrawLine(p0.X, p0.Y, p1.X, p1.Y, thisLineColor, thisLineWidth);
                        continue;
                    }

                    // A segment counts as an upper face when it rises more steeply than the depth
                    // diagonal. With depth 10 by 10, a segment 5 across and 6 up gives 60 > 50.
                    // Swapped axes invert the test.
                    bool isUpperFace = ((p0.Y - p1.Y) * columnWidth > (p1.X - p0.X) * rowHeight) ^ reversed;

                    // Determine the color of the segment
                    if (isUpperFace) {
                        // With lighting, upper gap faces keep the plain gap colour and are shaded
                        // by the lighting factors instead of being halved.
                        if (p0.GapAfter) {
                            if (!hasLighting) {
                                if (halfGapColor == -1) {
                                    halfGapColor = drawArea.halfColor(GapColor);
                                }
                                thisLineColor = halfGapColor;
                            }
                        } else {
                            thisLineColor = dataSet.ShadowColor;
                        }
                    }

                    if (SmoothLine || hasLighting) {
                        // The previous and next points. For the first or last segment, the end point
                        // of this segment is used instead.
                        LinePoint pp = (j > 0) ? (LinePoint) line[j - 1] : p0;
                        // pp and pn fall back to this segment's own ends, so the first and last
                        // segments have neighbours to use.
                        LinePoint pn = (j < line.Count - 2) ? (LinePoint) line[j + 2] : p1;

                        int edgeColor = dataSet.EdgeColor;
                        double startFactor = 1;
                        double endFactor = 1;
                        if (hasLighting) {
                            if (isUpperFace) {
                                startFactor = baseFactor;
                                endFactor = baseFactor;
                            } else {
                                // With SmoothLine, the start shading follows the chord from the
                                // previous point to p1, and the end shading follows the chord from
                                // p0 to the next point, so adjacent segments blend.
                                double dxStart = p1.X - (SmoothLine ? pp.X : p0.X);
                                double dyStart = p1.Y - (SmoothLine ? pp.Y : p0.Y);
                                double dxEnd = pn.X - p0.X;
                                double dyEnd = pn.Y - p0.Y;
                                if (reversed) {
                                    dxStart = -dxStart;
                                    dyStart = -dyStart;
                                    dxEnd = -dxEnd;
                                    dyEnd = -dyEnd;
                                }
                                // r0 is the cosine between the segment and the (1, 1) direction,
                                // clamped at 0. A segment of (10, 0) gives 10/√200 ≈ 0.71, (5, 5)
                                // gives 1, and (-5, -5) gives 0.
                                double r0 = Math.Max(0, dxStart + dyStart) / Math.Sqrt(2 * (dxStart * dxStart + dyStart * dyStart));
                                // The factor is base + linear·r + power·r^exponent. With base 0.5,
                                // linear 0.5 and r 1, the result is 1.
                                startFactor = baseFactor + linearFactor * r0 + powerFactor * Math.Pow(r0, exponent);
                                if (SmoothLine) {
                                    double r1 = Math.Max(0, dxEnd + dyEnd) / Math.Sqrt(2 * (dxEnd * dxEnd + dyEnd * dyEnd));
                                    endFactor = baseFactor + linearFactor * r1 + powerFactor * Math.Pow(r1, exponent);
                                } else {
                                    endFactor = startFactor;
                                }
                            }
                        }

                        drawArena.DrawLine(p0.X, p0.Y, startFactor, p1.X, p1.Y, endFactor, thisLineColor);

                        // The next segment's face decides where the current run of edges ends.
                        bool isNextUpperFace = ((p1.Y - pn.Y) * columnWidth > (pn.X - p1.X) * rowHeight) ^ reversed;

                        // Edge lines
                        if (edgeColor != Chart.Transparent) {
                            // An opening edge is drawn at the line start and after every invisible
                            // gap. A gap with a visible colour does not break the run.
                            if ((j == 0) || (pp.GapAfter && GapColor == Chart.Transparent)) {
                                // Opening edge at the start of the line
                                drawArena.DrawLine(p0.X, p0.Y, p0.X + depthX, p0.Y - depthY, edgeColor);
                                runStart = j;
                            }

                            // If this is the last segment of the line, or the face changes, we need
                            // to terminate the current run of edges.
                            bool lineTerminate = (j == line.Count - 2) || (p1.GapAfter && GapColor == Chart.Transparent);
                            // A run is a stretch of segments facing the same side. Its back and
                            // front edges are drawn together, after the flush, once that stretch
                            // ends.
                            if (lineTerminate || isUpperFace != isNextUpperFace) {
                                if (runStart >= 0) {
                                    drawArena.Flush();

                                    // The back edge of the run
                                    for (int k = runStart; k <= j; ++k) {
                                        LinePoint q0 = (LinePoint) line[k];
                                        LinePoint q1 = (LinePoint) line[k + 1];
                                        drawArena.DrawLine(q0.X + depthX, q0.Y - depthY,
                                            q1.X + depthX, q1.Y - depthY, edgeColor, 1);
                                    }
                                    // The front edge of the run
                                    for (int k = runStart; k <= j; ++k) {
                                        LinePoint q0 = (LinePoint) line[k];
                                        LinePoint q1 = (LinePoint) line[k + 1];
                                        drawArena.DrawLine(q0.X, q0.Y, q1.X, q1.Y, edgeColor, 1);
                                    }
                                }
                                // The next run starts with the following segment.
                                runStart = j + 1;
                            }
                            if (lineTerminate) {
                                // Closing edge
                                drawArena.DrawLine(p1.X, p1.Y, p1.X + depthX, p1.Y - depthY, edgeColor);
                                // -1 means no run is open until the next opening edge.
                                runStart = -1;
                            }
                        }
                    } else {
                        int edgeColor = isUpperFace ? dataSet.ShadowEdgeColor : dataSet.EdgeColor;

                        // Keep the coordinates within the integer drawing range.
                        int c4 = (int) MathUtil.Clamp(-(Int32.MaxValue / 2), p0.X, Int32.MaxValue / 2);
                        // Clamping to ±Int32.MaxValue/2 keeps the cast in range, and the
                        // difference of any two clamped coordinates still fits in an int.
                        int c5 = (int) MathUtil.Clamp(-(Int32.MaxValue / 2), p0.Y, Int32.MaxValue / 2);
                        int c6 = (int) MathUtil.Clamp(-(Int32.MaxValue / 2), p1.X, Int32.MaxValue / 2);
                        int c7 = (int) MathUtil.Clamp(-(Int32.MaxValue / 2), p1.Y, Int32.MaxValue / 2);

                        drawArena.DrawLine(c4, c5, c6, c7, edgeColor, thisLineColor);
                    }
                }
            }

            drawArea.Commit();
            DrawSymbols();
        }

        // Creates the line object of a data set. Subclasses may override it.
        internal virtual LinePath CreateLine() {
            return new LinePath();
        }

        // Sets the origin and size of the plot area into the line object.
        internal virtual void SetLinePoint(int xOffset, int yOffset,
            LinePath lineObj) {
            lineObj.AddRectangle(offsetX + xOffset, offsetY - yOffset,
                width, height);
        }

        // 
        // Returns the image map area of the given data point.
        //
        internal override int[] computeImageArea(int dataSetIndex, int itemIndex) {
            // A negative data set index asks for the merged area over all data sets at itemIndex.
            if (dataSetIndex >= 0) {
                DataSet dataSet = getDataSet(dataSetIndex);
                double x0 = getXValueAt(itemIndex);
                double y0 = dataSet.Values[itemIndex];
                if ((x0 == Chart.NoValue) || (y0 == Chart.NoValue)) {
                    return null;
                }

                int x = getXCoor(x0);
                int y = getYCoor(y0, dataSet.UseYAxis);
                // Int32.MinValue from getXCoor or getYCoor is treated as no position, so the point
                // gets no area.
                if ((x == Int32.MinValue) || (y == Int32.MinValue)) {
                    return null;
                }

                int left = x;
                int top = y;
                int right = x;
                int bottom = y;

                if (LineWidth != 0) {
                    // For thick lines, the clickable region covers half of the segment to the
                    // previous point and half of the segment to the next point.
                    for (int i = itemIndex - 1; i >= 0; --i) {
                        double x1 = getXValueAt(i);
                        double y1 = dataSet.Values[i];
                        if ((x1 == Chart.NoValue) || (y1 == Chart.NoValue)) {
                            // A visible gap colour means the line continues across missing values,
                            // so the search goes on past them. A transparent gap ends the hot spot
                            // at this point.
                            if (GapColor == Chart.Transparent) {
                                break;
                            }
                        } else {
                            int xx = getXCoor(x1);
                            int yy = getYCoor(y1, dataSet.UseYAxis);
                            if ((xx == Int32.MinValue) || (yy == Int32.MinValue)) {
                                break;
                            }

                            // Each neighbour contributes the midpoint of the segment. With x 100
                            // and the previous point at 60, left becomes 80.
                            left = (x + xx) / 2;
                            top = (y + yy) / 2;
                            break;
                        }
                    }

                    for (int i = itemIndex + 1; i < dataSet.Values.Length; ++i) {
                        double x2 = getXValueAt(i);
                        double y2 = dataSet.Values[i];
                        if ((x2 == Chart.NoValue) || (y2 == Chart.NoValue)) {
                            if (GapColor == Chart.Transparent) {
                                break;
                            }
                        } else {
                            int xx = getXCoor(x2);
                            int yy = getYCoor(y2, dataSet.UseYAxis);
                            if ((xx == Int32.MinValue) || (yy == Int32.MinValue)) {
                                break;
                            }

                            right = (x + xx) / 2;
                            bottom = (y + yy) / 2;
                            break;
                        }
                    }
                }

                // Same stagger as used when drawing, so the hot spot follows the shifted line.
                int xOffset = columnWidth / dataSets.Count * dataSetIndex;
                int yOffset = rowHeight / dataSets.Count * dataSetIndex;
                if (reversed) {
                    xOffset = -xOffset;
                    yOffset = -yOffset;
                }

                x += xOffset;
                right += xOffset;
                left += xOffset;

                y -= yOffset;
                bottom -= yOffset;
                top -= yOffset;

                // With no line width, or no valid neighbour on either side, the symbol box is
                // used.
                if ((LineWidth == 0) || ((left == x) && (top == y) && (right == x) && (bottom == y)))
                {
                    //
                    // When the clickable region collapses to one point, the symbol area around the
                    // point is used as the hot spot.
                    //
                    Dimensions symbolSize = GetSymbolSize(dataSet, itemIndex);
                    int w = symbolSize.Width;
                    int h = symbolSize.Height;
                    // A missing symbol size falls back to twice the half width, so the area is
                    // about as wide as the line band.
                    if (w == 0)
                        w = LineWidth * 2;
                    if (h == 0)
                        h = LineWidth * 2;

                    if (reversed)
                    {
                        // xy axis swapped
                        MathUtil.Swap(ref w, ref h);
                        // The coordinates here are still in unswapped axes, and GetRectangleArea
                        // swaps them later. The x offset therefore goes onto y. Offsets apply only
                        // when LineWidth is 0.
                        if (LineWidth == 0)
                        {
                            y += dataSet.SymbolOffsetX;
                            x += dataSet.SymbolOffsetY;
                        }
                    }
                    else if (LineWidth == 0)
                    {
                        x += dataSet.SymbolOffsetX;
                        y += dataSet.SymbolOffsetY;
                    }

                    // Odd sizes split with the extra pixel on the far side. w = 5 at x = 100 gives
                    // 98 to 103.
                    return GetRectangleArea(x - w / 2, y - h / 2, x + (w + 1) / 2, y + (h + 1) / 2);
                }
                else
                {
                    return GetLineOutline(left, top, x, y, right, bottom);
                }
            }
            else
            {
                // 
                // For a negative data set index, the hot spots of all data sets are merged.
                //
                int minX = Int32.MaxValue, minY = Int32.MaxValue;
                // minX starts above maxX, so the test below returns null when no data set produced
                // an area.
                int maxX = -Int32.MaxValue, maxY = -Int32.MaxValue;
                for (int i = 0; i < dataSets.Count; ++i) {
                    if (getDataSet(i).Values != null) {
                        if (itemIndex < getDataSet(i).Values.Length) {
                            int[] v = computeImageArea(i, itemIndex);
                            if (v != null) {
                                for (int j = 0; j < v.Length; j += 2) {
                                    minX = Math.Min(minX, v[j]);
                                    maxX = Math.Max(maxX, v[j]);
                                    minY = Math.Min(minY, v[j + 1]);
                                    maxY = Math.Max(maxY, v[j + 1]);
                                }
                            }
                        }
                    }
                }

                // No data set had a valid point at this index.
                if (minX > maxX)
                    return null;

                return new int[] { minX, minY, maxX, maxY };
            }
        }

        //
        // Test if a bonding box is overlapping with the layer
        //
        internal override bool overlapsArea(int[] area, int[] region) {
            if (region == null)
                return false;

            // The tolerance is the smaller of the half width and half the narrower box extent.
            // With LineWidth 5 and widths 4 and 20, it is 2.
            int xGap = Math.Min(LineWidth, Math.Min(Math.Abs(region[0] - region[2]),
                Math.Abs(area[0] - area[2])) / 2);
            int yGap = Math.Min(LineWidth, Math.Min(Math.Abs(region[1] - region[3]),
                Math.Abs(area[1] - area[3])) / 2);

            // True when area lies inside region widened by the tolerance on every side.
            return (Math.Min(region[0], region[2]) - xGap <=
                    Math.Min(area[0], area[2])) &&
                (Math.Min(region[1], region[3]) - yGap <=
                    Math.Min(area[1], area[3])) &&
                (Math.Max(region[0], region[2]) + xGap >=
                    Math.Max(area[0], area[2])) &&
                (Math.Max(region[1], region[3]) + yGap >=
                    Math.Max(area[1], area[3]));
        }

        //
        // Formats the data related fields of the image map and labels.
        //
        internal override void applyDataFormat(TemplateParser parser, String key,
            int dataSetIndex, int itemIndex, double value) {
            if (itemIndex >= 0) {
                // The first key gives the x size if there is one, otherwise the y size. The next
                // two give only x or only y. Each is 0 when there is no entry for the item.
                if (key.Equals(StringTable.GetMessage(36078))) {
                    value = 0;
                    if ((symbolScaleX != null) && (symbolScaleX.Length > itemIndex))
                        value = symbolScaleX[itemIndex];
                    else if ((symbolScaleY != null) && (symbolScaleY.Length > itemIndex))
                        value = symbolScaleY[itemIndex];
                    parser.ReplaceRemainder(formatter.FormatValue(parser.GetTokenValue(),
                        value));
                    return;
                } else if (key.Equals(StringTable.GetMessage(36691))) {
                    value = 0;
                    if ((symbolScaleX != null) && (symbolScaleX.Length > itemIndex))
                        value = symbolScaleX[itemIndex];
                    parser.ReplaceRemainder(formatter.FormatValue(parser.GetTokenValue(),
                        value));
                    return;
                } else if (key.Equals(StringTable.GetMessage(36696))) {
                    value = 0;
                    if ((symbolScaleY != null) && (symbolScaleY.Length > itemIndex))
                        value = symbolScaleY[itemIndex];
                    parser.ReplaceRemainder(formatter.FormatValue(parser.GetTokenValue(),
                        value));
                    return;
                }
            }

            base.applyDataFormat(parser, key, dataSetIndex, itemIndex, value);
        }

        // 
        // Determine the outline of the thick line used by tooltips
        //
        internal virtual int[] GetLineOutline(int left0, int top0, int x0, int y0, int right0, int bottom0) {
            // Without gaps, the outline is the joint of two thick line segments.
            if ((columnWidth == 0) && (rowHeight == 0))
                return GetJointOutline(left0, top0, x0, y0, right0, bottom0);
            else
                return GetStaggeredJointOutline(left0, top0, x0, y0, right0, bottom0);
        }

        // Determines the outline of a thick line segment.
        private int[] GetSegmentOutline(int x0, int y0, int x1, int y1) {
            // Outline of one segment: a rectangle LineWidth on each side, extended by LineWidth
            // behind the start point only.
            double xDelta = x1 - x0;
            double yDelta = y1 - y0;
            double distance = Math.Sqrt(xDelta * xDelta + yDelta * yDelta);

            if (distance <= LineWidth) {
                // The line is too short, so the hot spot is just a square around the start point.
                return GetRectangleArea(x0 - LineWidth, y0 - LineWidth, x0 + LineWidth, y0 + LineWidth);
            }

            // (dx, dy) is the segment direction scaled to LineWidth, and (dy, -dx) is its normal.
            // For (0,0)-(10,0) with LineWidth 2, the corners are (-2,-2), (-2,2), (10,2), (10,-2).
            double scale = LineWidth / distance;
            double dx = xDelta * scale;
            double dy = yDelta * scale;
            
            // The start end is extended by the line width, the far end is not.
            double[] points = new double[] {
                    x0 - dx + dy, y0 - dy - dx,
                    x0 - dx - dy, y0 - dy + dx,
                    x1 - dy, y1 + dx,
                    x1 + dy, y1 - dx };
            return ToImageMapPoints(points);
        }

        // Determine the outline of the joint of two thick line segments used by tooltips
        private int[] GetJointOutline(int x0, int y0, int x1, int y1,  int x2, int y2) {
            // Here x0/y0 and x2/y2 are the midpoints towards the neighbours, and x1/y1 is the data
            // point itself.
            double dx01 = x1 - x0;
            double dy01 = y1 - y0;
            double len01 = Math.Sqrt(dx01 * dx01 + dy01 * dy01);

            if (len01 <= LineWidth) {
                // The first segment is too short, so only the second one is used.
                return GetSegmentOutline(x1, y1, x2, y2);
            }

            double dx12 = x2 - x1;
            double dy12 = y2 - y1;
            double len12 = Math.Sqrt(dx12 * dx12 + dy12 * dy12);

            // The joint is passed as the start, so the extension falls at the data point and not
            // at the midpoint.
            if (len12 <= LineWidth) {
                // The second segment is too short, so only the first one is used.
                return GetSegmentOutline(x1, y1, x0, y0);
            }

            // The directions are normalised to unit length from here on.
            dx01 /= len01;
            dy01 /= len01;
            dx12 /= len12;
            dy12 /= len12;

            // The direction of the bisecting line of the joint
            double nx = dx12 + dx01;
            double ny = dy12 + dy01;
            double nLen = Math.Sqrt(nx * nx + ny * ny);

            // The two directions cancel, so the line doubles back and no bisector exists.
            if (nLen <= 1e-10) {
                // The segments go back along each other, so the longer one is used.
                if (!(len01 >= len12))
                    return GetSegmentOutline(x1, y1, x2, y2);
                return GetSegmentOutline(x1, y1, x0, y0);
            }

            nx /= nLen;
            ny /= nLen;

            double[] points = new double[20];
            int n = 0;

            // The sign of cross tells which side is outer. Flipping everything keeps the outer
            // mitre on the same side, so the vertices always go round in the same order.
            double cross = dx01 * ny - dy01 * nx;
            if (cross < 0) {
                // flip the vectors
                dx01 = -dx01;
                dy01 = -dy01;
                dx12 = -dx12;
                dy12 = -dy12;
                nx = -nx;
                ny = -ny;
            }

            // The first cap
            points[n++] = x0 + dy01 * LineWidth;
            points[n++] = y0 - dx01 * LineWidth;

            // The joint
            double dot = dx01 * nx + dy01 * ny;
            // dot is the cosine of half the turn, so the mitre lies LineWidth/dot from the joint.
            // A right-angle turn gives dot ≈ 0.707 and a mitre of about 1.41·LineWidth, which
            // still takes the single-point branch.
            double miter = (dot != 0) ? LineWidth / dot : 1e+10;
            // Turns sharper than about 90 degrees would push a single mitre point far out, so it
            // is cut off with two points.
            if (Math.Abs(dot) >= 0.7) {
                // For a joint that is not too acute, a single mitre point is used
                points[n++] = x1 + ny * miter;
                points[n++] = y1 - nx * miter;
            } else {
                // For an acute joint, the mitre is cut off by two points.
                double ux = -dy01 + ny;
                double uy = dx01 - nx;
                double uLen = Math.Sqrt(ux * ux + uy * uy);
                // Returns null, meaning no hot spot, when the cut direction is undefined.
                if (0 == uLen) return null;
                ux /= uLen;
                uy /= uLen;
                double vx = -ny + dy12;
                double vy = nx - dx12;
                vx /= uLen;
                vy /= uLen;

                double proj = ny * uy + nx * ux;
                if (0 == proj) return null;
                double cut = LineWidth / proj;

                points[n++] = x1 + uy * cut;
                points[n++] = y1 - ux * cut;

                points[n++] = x1 + vy * cut;
                points[n++] = y1 - vx * cut;
            }

            // The second cap
            points[n++] = x2 + dy12 * LineWidth;
            points[n++] = y2 - dx12 * LineWidth;

            // Whether the inner mitre point lies within each segment
            bool firstFits = miter * Math.Abs(cross) <= len01;
            // The inner mitre point sits miter·|cross| along each segment from the joint. When
            // that is longer than a segment, a point at len/|cross| is used instead, so the
            // outline stays within that segment.
            bool secondFits = miter * Math.Abs(cross) <= len12;
            if (secondFits) {
                points[n++] = x2 - dy12 * LineWidth;
                points[n++] = y2 + dx12 * LineWidth;
                points[n++] = x1 - ny * miter;
                points[n++] = y1 + nx * miter;
            }
            else
            {
                // The array holds 20 values. This path writes at most seven vertices, or 14
                // values.
                double ratio = len12 / Math.Abs(cross);
                points[n++] = x1 - ny * ratio;
                points[n++] = y1 + nx * ratio;
            }            

            if (firstFits) {
                if (!secondFits)
                {
                    points[n++] = x1 - ny * miter;
                    points[n++] = y1 + nx * miter;
                }
                points[n++] = x0 - dy01 * LineWidth;
                points[n++] = y0 + dx01 * LineWidth;
            } else if (len01 != len12) {
                double ratio = len01 / Math.Abs(cross);
                points[n++] = x1 - ny * ratio;
                points[n++] = y1 + nx * ratio;
            }

            return ToImageMapPoints(points, n);
        }

        // Determines the outline of a line segment together with its depth offset.
        internal int[] GetStaggeredSegmentOutline(int x0, int y0, int x1, int y1) {
            // A zero-length segment is widened to 2 pixels, so its outline still has area.
            if ((x0 == x1) && (y0 == y1)) {
                // Widen a segment that is just a point
                x0 -= 1;
                ++x1;
            }

            // The depth is at least 1 pixel on each axis, so the parallelogram never collapses.
            int xGap = Math.Max(1, columnWidth / dataSets.Count);
            int yGap = Math.Max(1, rowHeight / dataSets.Count);
            //
            //  ReverseXY swaps and negates xGap/yGap
            //
            if (reversed) {
                // Swapping and negating matches depthX and depthY in renderTo. ToImageMapPoints
                // swaps x and y back afterwards.
                int t = xGap;
                xGap = -yGap;
                yGap = -t;
            }

            double[] points = new double[] { x0, y0, x1, y1, x1 + xGap, y1 - yGap, x0 + xGap, y0 - yGap };
            return ToImageMapPoints(points);
        }

        //
        // Determines the outline of the joint of two line segments together with their depth offset.
        //
        private int[] GetStaggeredJointOutline(int x0, int y0, int x1, int y1, int x2, int y2) {
            // If one side is degenerate, the outline of the remaining two distinct points is used.
            if (((x0 == x1) && (y0 == y1)) || ((x1 == x2) && (y1 == y2)))
                return GetStaggeredSegmentOutline(x0, y0, x2, y2);
            if ((x0 == x2) && (y0 == y2))
                return GetStaggeredSegmentOutline(x0, y0, x1, y1);

            // The integer cross product is zero, so the three points are collinear.
            if ((x0 - x1) * (y1 - y2) == (x1 - x2) * (y0 - y1)) {
                // The three points are on a straight line, so the longest segment is used.
                long d02 = Math.Abs((long)x0 - (long)x2) + Math.Abs((long)y0 - (long)y2);
                long d01 = Math.Abs((long)x0 - (long)x1) + Math.Abs((long)y0 - (long)y1);
                long d12 = Math.Abs((long)x1 - (long)x2) + Math.Abs((long)y1 - (long)y2);
                if ((d02 >= d01) && (d02 >= d12))
                    return GetStaggeredSegmentOutline(x0, y0, x2, y2);
                if (d01 >= d12)
                    return GetStaggeredSegmentOutline(x0, y0, x1, y1);
                return GetStaggeredSegmentOutline(x1, y1, x2, y2);
            }

            int xGap = Math.Max(1, columnWidth / dataSets.Count);
            int yGap = Math.Max(1, rowHeight / dataSets.Count);
            //
            //  ReverseXY swaps and negates xGap/yGap
            //
            if (reversed) {
                int t = xGap;
                xGap = -yGap;
                yGap = -t;
            }

            // The sign shows which side of the depth direction each segment lies on. Opposite
            // signs mean one shows its upper face and the other its lower face.
            int c4 = MathUtil.Sign((y0 - y1) * xGap + (x0 - x1) * yGap);
            int c5 = MathUtil.Sign((y1 - y2) * xGap + (x1 - x2) * yGap);
            double[] points;
            if (c4 * c5 < 0) {
                // The two segments face different sides, so the outline is the intersection of
                // the two parallelograms.
                points = IntersectPolygons(new double[] { x0, y0, x1, y1, x1 + xGap, y1 - yGap, x0 + xGap, y0 - yGap },
                    new double[] { x1, y1, x2, y2, x2 + xGap, y2 - yGap, x1 + xGap, y1 - yGap });
            } else {
                // The two segments face the same side, so the outline is a hexagon.
                points = new double[] { x0, y0, x1, y1, x2, y2, x2 + xGap, y2 - yGap,
                        x1 + xGap, y1 - yGap, x0 + xGap, y0 - yGap };
            }
            return ToImageMapPoints(points);
        }

        private double CrossProduct(double x0, double y0, double x1, double y1, double x2, double y2) {
            // Twice the signed area of the triangle. Its sign gives the turn direction at (x1,
            // y1).
            return (x0 - x1) * (y1 - y2) - (y0 - y1) * (x1 - x2);
        }

        //
        // Computes the intersection of two convex polygons, given as arrays of x, y coordinates.
        //
        internal double[] IntersectPolygons(double[] p0, double[] p1) {
            //
            // Validate parameters
            //
            if ((p0 == null) || (p0.Length == 0))
                return p1;
            if ((p1 == null) || (p1.Length == 0))
                return p0;

            //
            // The starting vertex of each polygon is the one with the lowest x (then y) coordinate
            //
            int p0Start = 0;
            // The lowest-x vertex, then lowest y, is a hull vertex, so the turn there gives the
            // polygon's orientation.
            for (int i0 = 2; i0 < p0.Length; i0 += 2) {
                if ((p0[i0] < p0[p0Start]) || ((p0[i0] == p0[p0Start]) && (p0[i0 + 1] < p0[p0Start + 1])))
                    p0Start = i0;
            }
            int p1Start = 0;
            for (int i1 = 2; i1 < p1.Length; i1 += 2) {
                if ((p1[i1] < p1[p1Start]) || ((p1[i1] == p1[p1Start]) && (p1[i1 + 1] < p1[p1Start + 1])))
                    p1Start = i1;
            }

            //
            // The directions in which the vertices of the two polygons are iterated, computed from
            // the cross product at the starting vertex.
            //
            int p0Prev = (p0Start + p0.Length - 2) % p0.Length;
            int p0Next = (p0Start + 2) % p0.Length;
            double p0Cross = CrossProduct(p0[p0Prev], p0[p0Prev + 1], p0[p0Start], p0[p0Start + 1], p0[p0Next], p0[p0Next + 1]);
            // A step of Length-2 walks backwards, so both polygons are walked with the same
            // orientation whatever order their vertices were given in.
            int p0Dir = p0Cross < 0 ? (p0.Length - 2) : 2;

            int p1Prev = (p1Start + p1.Length - 2) % p1.Length;
            int p1Next = (p1Start + 2) % p1.Length;
            double p1Cross = CrossProduct(p1[p1Prev], p1[p1Prev + 1], p1[p1Start], p1[p1Start + 1], p1[p1Next], p1[p1Next + 1]);
            int p1Dir = p1Cross < 0 ? (p1.Length - 2) : 2;

            //
            // Choose the polygon to start from. If both start at the same vertex, the direction of
            // their first edges decides.
            //
            bool reverse = p0[p0Start] > p1[p1Start] || ((p0[p0Start] == p1[p1Start]) && (p0[p0Start + 1] > p1[p1Start + 1]));
            int skipIndex = -1;
            // If both polygons start at the same vertex, the one whose first edge turns inward is
            // followed first. The other start is skipped so it is not found as an intersection.
            if ((p0[p0Start] == p1[p1Start]) && (p0[p0Start + 1] == p1[p1Start + 1])) {
                int p0Opp = (p0Start + p0Dir) % p0.Length;
                int p1Opp = (p1Start + p1Dir) % p1.Length;
                reverse = (p0[p0Opp] - p0[p0Start]) * (p1[p1Opp + 1] - p1[p1Start + 1]) -
                    (p0[p0Opp + 1] - p0[p0Start + 1]) * (p1[p1Opp] - p1[p1Start]) < 0;
                skipIndex = reverse ? p0Start : p1Start;
            }

            //
            // Now, compute the intersection
            //
            double[] b0 = reverse ? p1 : p0;
            int b0Start = reverse ? p1Start : p0Start;
            double startT = 0;
            double firstX = b0[b0Start];
            double firstY = b0[b0Start + 1];
            ArrayList ret = new ArrayList();
            // This bounds the walk, so the loop ends even if it never returns to its first vertex.
            int count = p0.Length * p1.Length;
            do {
                double[] b1 = (b0 == p0) ? p1 : p0;
                int b1Dir = (b1 == p0) ? p0Dir : p1Dir;
                int b0Dir = (b0 == p0) ? p0Dir : p1Dir;
                int b0Index = (b0Start + b0Dir) % b0.Length;
                double x0 = b0[b0Start];
                double y0 = b0[b0Start + 1];
                double x1 = b0[b0Index];
                double y1 = b0[b0Index + 1];
                double xmax = Math.Max(x0, x1);
                double xmin = Math.Min(x0, x1);
                double ymax = Math.Max(y0, y1);
                double ymin = Math.Min(y0, y1);
                double px = x1 - x0;
                double py = y1 - y0;

                double tk = 1;
                int tkIndex = 0;
                double tkRet = 0;

                for (int i = 0; i < b1.Length; i += 2) {
                    // skipIndex is the edge just left, so the intersection point being started
                    // from is not found again.
                    if (i != skipIndex) {
                        // The end point of the edge of the other polygon
                        int k2 = (i + b1Dir) % b1.Length;
                        double x2 = b1[i];
                        double y2 = b1[i + 1];
                        double x3 = b1[k2];
                        double y3 = b1[k2 + 1];

                        // Bounding box rejection, done before solving for the intersection.
                        if ((x2 < xmin) && (x3 < xmin))
                            continue;
                        if ((x2 > xmax) && (x3 > xmax))
                            continue;
                        if ((y2 < ymin) && (y3 < ymin))
                            continue;
                        if ((y2 > ymax) && (y3 > ymax))
                            continue;
                        double qx = x3 - x2;
                        double qy = y3 - y2;

                        double qpx = x2 - x0;
                        double qpy = y2 - y0;

                        double det = px * qy - py * qx;
                        double tk2;
                        double tq;
                        // Parallel edges count only when they lie on the same line and run in
                        // opposite directions. The crossing is then placed at the start of this
                        // edge.
                        if (det == 0) {
                            if ((qy * qpx - qx * qpy != 0) || (px * qx + py * qy >= 0))
                                continue;

                            // Collinear edges in opposite directions
                            tk2 = 0;
                            if (Math.Abs(qx) >= Math.Abs(qy))
                                tq = -qpx / qx;
                            else
                                tq = -qpy / qy;
                        } else {
                            tk2 = (qy * qpx - qx * qpy) / det;
                            tq = (py * qpx - px * qpy) / det;
                        }

                        // Only crossings ahead of startT and closer than any found so far count.
                        // tq in [0, 1) makes a shared end vertex count once.
                        if ((tk2 < startT) || (tk2 >= tk) || (tq < 0) || (tq >= 1))
                            continue;

                        // A crossing at this edge's start counts only if the path actually passes
                        // into the other polygon there. The previous edge and the sign of det
                        // decide this.
                        if (tk2 == 0) {
                            // The intersection is at the start of the edge, so the previous edge
                            // decides whether it is a crossing.
                            int prevIndex = (b0Start + b0.Length - b0Dir) % b0.Length;
                            double apx = x0 - b0[prevIndex];
                            double apy = y0 - b0[prevIndex + 1];
                            double cr1 = apx * py - apy * px;
                            double cr2 = apx * qy - apy * qx;
                            if ((cr1 <= 0) && (cr2 >= 0))
                                continue;
                            bool sameSide = ((cr1 < 0) && (cr2 < 0)) || ((cr1 > 0) && (cr2 > 0));
                            if (sameSide && (det >= 0))
                                continue;
                        } else if ((startT == tk2) || ((tq == 0) && (det >= 0))) {
                            // Skips the point just arrived at, and touches that leave the path on
                            // the same side.
                            continue;
                        }

                        //
                        // Found intersection
                        //
                        tk = tk2;
                        tkIndex = i;
                        tkRet = tq;
                        // No crossing can be closer than the edge start, so the search stops.
                        if (tk2 == 0)
                            break;
                    }
                }

                // tk 0 means the switch happens at the vertex already added, so it is not added
                // again.
                if (tk < 1) {
                    if (tk != 0) {
                        ret.Add(x0 + tk * px);
                        ret.Add(y0 + tk * py);
                    }

                    //
                    // Continue along the other polygon from the intersection
                    //
                    b0 = b1;
                    // The path continues on the other polygon from the crossing point, and the
                    // edge just left is ignored on the first search there.
                    skipIndex = b0Start;
                    b0Start = tkIndex;
                    startT = tkRet;
                } else {
                    //
                    // No intersection on this edge, so its end point is part of the result.
                    //
                    ret.Add(b0[b0Index]);
                    ret.Add(b0[b0Index + 1]);
                    // Reaching a vertex clears the skip, so every edge of the other polygon is
                    // tested again.
                    skipIndex = -1;
                    b0Start = b0Index;
                    startT = 0;
                }

            } while ((--count > 0) && ((startT != 0) || (firstX != b0[b0Start]) || (firstY != b0[b0Start + 1])));
            
            return (double[]) ret.ToArray(typeof(double));
        }

        /// <summary>
        /// Deliberately does nothing, so the combine method set in the constructor is always kept.
        /// </summary>
        public override void setDataCombineMethod(int m) {
        }

        // 
        // Add a data set legend entry
        //
        internal override void addLegendItem(int dataSetIndex) {
            DataSet dataSet = getDataSet(dataSetIndex);
            chart.getLegend().AddEntry(getLegendOrder(dataSetIndex),
                new LegendLabelProvider(this, dataSetIndex), dataSet.DataColor,
                dataSet.LineWidth, dataSet.GetDrawArea());
        }

        // 
        // Add a legend entry without text
        //
        internal override void onLegendItemSkipped(int dataSetIndex) {
            DataSet dataSet = getDataSet(dataSetIndex);
            // Int32.MaxValue places the entry without a label after the ordered entries.
            chart.getLegend().AddEntry(Int32.MaxValue, null, dataSet.DataColor,
                dataSet.LineWidth, dataSet.GetDrawArea());
        }

        // 
        // Get the legend icon of a data set
        //
        internal override int getLegendIconKey(int dataSetIndex) {
            return chart.LegendIcons.GetIconKey(new LineDrawLayer(getDataSet(dataSetIndex)));
        }

        // Draws the symbols and data labels of the data points
        private void DrawSymbols() {
            int xGap = columnWidth / dataSets.Count;
            int yGap = rowHeight / dataSets.Count;
            // ReverseXY may swap the sign of xGap/yGap
            if (reversed) {
                xGap = -xGap;
                yGap = -yGap;
            }

            for (int i = dataSets.Count - 1; i >= 0; --i) {
                DataSet dataSet = getDataSet(i);

                drawArea.SetDefaultColors(dataSet.DataColor, Chart.SameAsMainColor);

                // The symbol of the data set
                DrawArea a = dataSet.GetDrawArea();

                // A data set without values draws nothing.
                for (int j = 0; j < (dataSet.Values == null ? 0 : dataSet.Values.Length); ++j) {
                    // Adjust drawing order if axis is reversed
                    int index = chart.xAxis().IsReversed() ?
                        (dataSet.Values.Length - j - 1) : j;

                    TextBoxImpl textbox = getLabelForItem(i, index);

                    if (a != null || textbox != null) {
                        double dataValue = dataSet.Values[index];

                        double xPlotPos = getXValueAt(index);
                        if ((xPlotPos != Chart.NoValue) && (dataValue != Chart.NoValue)) {

                            int x = getXCoor(xPlotPos) + i * xGap;
                            int y = getYCoor(dataValue, dataSet.UseYAxis) - i * yGap;
                            // Stagger is applied before the swap, and the symbol offsets after it,
                            // so the offsets are in screen directions.
                            if (reversed) {
                                // xy axis swapped
                                int t = x;
                                x = y;
                                y = t;
                            }
                            x += dataSet.SymbolOffsetX;
                            y += dataSet.SymbolOffsetY;

                            Dimensions symbolSize = GetSymbolSize(dataSet, index);
                            int symbolWidth = symbolSize.Width;
                            int symbolHeight = symbolSize.Height;

                            if ((symbolWidth > 0) && (symbolHeight > 0)) {
                                // Draw the symbol
                                dataSet.Renderer.DrawSymbol(drawArea, x, y, symbolWidth, symbolHeight);
                            }

                            //
                            // Data label
                            //
                            if (textbox != null) {
                                int align = textbox.Alignment;

                                if (a != null) {
                                    // Move the anchor to the edge of the symbol
                                    switch (align) {
                                        case Chart.TopLeft:
                                        case Chart.TopCenter:
                                        case Chart.TopRight:
                                            // A label anchored by its top edge starts at the
                                            // symbol's bottom edge, and a bottom-anchored label
                                            // ends at the symbol's top edge.
                                            y += symbolHeight / 2;
                                            break;

                                        case Chart.BottomLeft:
                                        case Chart.BottomCenter:
                                        case Chart.BottomRight:
                                            y -= symbolHeight / 2;
                                            break;
                                    }
                                    switch (align) {
                                        case Chart.Left:
                                            // A left-anchored label starts at the symbol's right
                                            // edge, and a right-anchored label ends at its left
                                            // edge.
                                            x += symbolWidth / 2;
                                            break;

                                        case Chart.Right:
                                            x -= symbolWidth / 2;
                                            break;
                                    }
                                }

                                //
                                // Near the left or right edge of the plot area, the label is moved
                                // to the inner side.
                                //
                                if (x <= (reversed ? offsetY : offsetX) + 1) {
                                    // Within one pixel of the left edge, or two of the right edge,
                                    // centred labels are aligned to the inner side so they are not
                                    // cut at the plot border.
                                    switch (textbox.Alignment) {
                                        case Chart.TopCenter:
                                        case Chart.TopRight:
                                            align = Chart.TopLeft;
                                            break;

                                        case Chart.BottomCenter:
                                        case Chart.BottomRight:
                                            align = Chart.BottomLeft;
                                            break;
                                    }
                                } else if (x >= (reversed ? (offsetY + height) :
                                    (offsetX + width)) - 2) {
                                    switch (textbox.Alignment) {
                                        case Chart.TopLeft:
                                        case Chart.TopCenter:
                                            align = Chart.TopRight;
                                            break;

                                        case Chart.BottomLeft:
                                        case Chart.BottomCenter:
                                            align = Chart.BottomRight;
                                            break;
                                    }
                                }

                                drawDataLabelSimple(i, index, dataValue, textbox, x, y, align);
                            }
                        }
                    }
                }
            }
        }

        // 
        // Returns the clipper for hot spot regions, creating it on first use with the plot area
        // (or the entire chart if there is no plot area) as the boundary.
        //
        private LineClipper GetLineClipper() {
            // Created once and reused for every later hot spot of the layer.
            if (lineClipper == null) {
                lineClipper = new LineClipper();
                int[] rect = chart.getPlotArea().GetPlotRect();
                if (rect == null) {
                    lineClipper.Init(0, 0, chart.getWidth(), chart.getHeight());
                } else {
                    lineClipper.Init(rect[0], rect[1], rect[2], rect[3]);
                }
            }
            return lineClipper;
        }

        internal int[] GetRectangleArea(int x1, int y1, int x2, int y2) {
            // Callers pass unswapped coordinates, and the swap here maps them to screen axes.
            if (reversed) {
                // xy axis swapped
                MathUtil.Swap(ref x1, ref y1);
                MathUtil.Swap(ref x2, ref y2);
            }
            // Returns null when the rectangle is wholly outside the boundary.
            return GetLineClipper().ClipRectangle(x1, y1, x2, y2);
        }

        internal int[] ToImageMapPoints(double[] points) {
            return (points == null) ? null : ToImageMapPoints(points, points.Length);
        }

        internal int[] ToImageMapPoints(double[] points, int validLength) {
            if ((points == null) || (validLength == 0))
                return null;

            // The caller's array is swapped in place.
            if (reversed) {
                // xy axis swapped
                for (int i = 0; i < validLength; i += 2) {
                    MathUtil.Swap(ref points[i], ref points[i + 1]);
                }
            }

            LineClipper hotSpotTool = GetLineClipper();
            // Clipping can add or drop vertices, so the clipper's count is used and not
            // validLength.
            hotSpotTool.Clip(points, validLength);
            points = hotSpotTool.GetPoints();
            validLength = hotSpotTool.GetCount();

            // An empty clip gives an empty array, not null.
            int[] ret = new int[validLength];
            for (int i = 0; i < validLength; ++i) {
                ret[i] = (int) MathUtil.Round(points[i]);
            }
            return ret;
        }

        // Calculates the symbol size for a specific point in a dataset
        private Dimensions GetSymbolSize(DataSet dataSet, int i) {
            // -1 means no scale entry for this point. Indices beyond the scale array count as
            // missing.
            int w = MathUtil.GetLength(symbolScaleX) <= i ? -1 :
                GetScaledSize(dataSet, i, symbolScaleX[i], symbolScaleTypeX);
            int h = MathUtil.GetLength(symbolScaleY) <= i ? -1 :
                GetScaledSize(dataSet, i, symbolScaleY[i], symbolScaleTypeY);

            // Sizes are found in data directions, then swapped into screen directions.
            if (reversed) {
                // xy axis swapped
                int t = w;
                w = h;
                h = t;
            }

            // Missing sizes default to the other size, or to the symbol size
            if (w < 0) w = h;
            // One missing size copies the other. Only when both are missing does the symbol image
            // size, or 0, apply.
            if (h < 0) h = w;
            if (w < 0)
            {
                DrawArea a = dataSet.GetDrawArea();
                if (a != null)
                {
                    w = a.getWidth();
                    h = a.getHeight();
                }
                else {
                    w = 0;
                    h = 0;
                }
            }

            return new Dimensions(w, h);
        }

        // Compute a symbol size from the data using the symbol scale
        private int GetScaledSize(DataSet dataSet, int i, double z, int t) {
            // No value -> hide the symbol
            if (Chart.NoValue == z)
                return 0;

            // Type 2 treats z as a span on the y-axis centred on the value, and type 1 as a span
            // on the x-axis. Any other type takes z as pixels.
            switch (t) {
                //
                // The size is measured on the y-axis.
                // 
                case 2:
                    // For value 50 and z 10, the size is the pixel distance between 45 and 55.
                    double y = dataSet.Values[i];
                    z = getYCoor(y - z / 2, dataSet.UseYAxis) -
                        getYCoor(y + z / 2, dataSet.UseYAxis);
                    break;

                //
                // The size is measured on the x-axis.
                // 
                case 1:
                    double x = getXValueAt(i);
                    z = getXCoor(x + z / 2) - getXCoor(x - z / 2);
                    break;
            }

            // Abs is needed because y pixels grow downwards, so the y difference is negative.
            return (int) MathUtil.Round(Math.Abs(z));
        }

        /// <summary>
        /// Configures the layer to draw the symbols at each data point with different sizes.
        /// </summary>
        /// <param name="zDataX">The sizes of the symbols on the x direction.</param>
        /// <param name="scaleTypeX">The interpretation of the sizes on the x direction.</param>
        /// <param name="zDataY">The sizes of the symbols on the y direction.</param>
        /// <param name="scaleTypeY">The interpretation of the sizes on the y direction.</param>
        public virtual void setSymbolScale(double[] zDataX, int scaleTypeX, double[] zDataY, int scaleTypeY) {
            symbolScaleX = resolveXData(zDataX);
            symbolScaleTypeX = scaleTypeX;
            symbolScaleY = resolveXData(zDataY);
            symbolScaleTypeY = scaleTypeY;
        }

        /// <summary>
        /// This version of setSymbolScale uses the default interpretation of the sizes on the
        /// y direction.
        /// </summary>
        public virtual void setSymbolScale(double[] zDataX, int scaleTypeX, double[] zDataY) {
            setSymbolScale(zDataX, scaleTypeX, zDataY, 0);
        }

        /// <summary>
        /// This version of setSymbolScale only varies the size on the x direction.
        /// </summary>
        public virtual void setSymbolScale(double[] zDataX, int scaleTypeX) {
            setSymbolScale(zDataX, scaleTypeX, null, 0);
        }

        /// <summary>
        /// This version of setSymbolScale only varies the size on the x direction, using the
        /// default interpretation of the sizes.
        /// </summary>
        public virtual void setSymbolScale(double[] zDataX) {
            setSymbolScale(zDataX, 0, null, 0);
        }

        /// <summary>
        /// Sets the color and width of the lines that join points across missing data.
        /// </summary>
        /// <param name="lineColor">The color of the lines.</param>
        /// <param name="lineWidth">
        /// The line width. If it is -1, the line width is the same as the main line.
        /// </param>
        public virtual void setGapColor(int lineColor, int lineWidth) {
            GapColor = lineColor;
            gapLineWidth = lineWidth;
        }

        /// <summary>
        /// This version of setGapColor uses the same line width as the main line.
        /// </summary>
        public virtual void setGapColor(int lineColor) {
            setGapColor(lineColor, -1);
        }

        /// <summary>
        /// Sets the width of the clickable region around the lines.
        /// </summary>
        public virtual void setImageMapWidth(int w) {
            // Stored as a half width, rounded up. 7 gives 4, 0 gives 0, and negative widths become
            // 0.
            LineWidth = Math.Max(0, (w + 1) / 2);
        }

        /// <summary>
        /// Enables or disables fast line mode, which reduces the points drawn when there are
        /// many more points than pixels.
        /// </summary>
        public virtual void setFastLineMode(bool b) {
            fastLineMode = b;
        }

        /// <summary>
        /// This version of setFastLineMode enables fast line mode.
        /// </summary>
        public virtual void setFastLineMode() {
            setFastLineMode(true);
        }

        /// <summary>
        /// Gets the LineObj object of a data set.
        /// </summary>
        /// <param name="dataSet">
        /// The index of the data set. 0 is the first data set.
        /// </param>
        /// <returns>
        /// The LineObj object of the data set, or null if the index is out of range.
        /// </returns>
        public virtual LineObj getLine(int dataSet) {
            if ((dataSet < 0) || (dataSet >= dataSets.Count))
                return null;

            // Line objects are created on demand for every index up to the one requested.
            while (lines.Count <= dataSet)
                lines.Add(CreateLine());

            return (LineObj) lines[dataSet];
        }

        /// <summary>
        /// This version of getLine gets the LineObj object of the first data set.
        /// </summary>
        public virtual LineObj getLine() {
            return getLine(0);
        }

        private struct Dimensions {
            internal int Width;
            internal int Height;
            internal Dimensions(int width, int height) {
                Width = width;
                Height = height;
            }
        }

        //
        // A point on a line, and whether the line breaks after it.
        //
        internal class LinePoint {
            internal double X;
            internal double Y;
            internal bool GapAfter;

            internal LinePoint(double x, double y, bool gapAfter) {
                X = x;
                Y = y;
                GapAfter = gapAfter;
            }

            internal LinePoint(double x, double y) : 
                this(x, y, false) { }
        }

        //
        // The points of the line of a data set.
        //
        internal class LinePath : LineObj {
            internal int originX;
            internal int originY;
            internal ArrayList Points = new ArrayList();

            public LinePath() { }

            // Returns the first index whose x coordinate is not less than x, for points in
            // ascending x order.
            private int LowerBound(double x) {
                // Assumes the points are sorted by x. GetValue picks this or the descending search
                // from the first and last points.
                int first = 0;
                int count = Points.Count;
                while (0 < count) {
                    // divide and conquer, find half that contains answer
                    int count2 = count / 2;
                    int mid = first + count2;
                    if (((LinePoint) Points[mid]).X < x) {
                        first = mid = mid + 1;
                        count -= count2 + 1;
                    } else {
                        count = count2;
                    }
                }
                return first;
            }

            // Returns the first index whose x coordinate is not greater than x, for points in
            // descending x order.
            private int LowerBoundDescending(double x) {
                int first = 0;
                int count = Points.Count;
                while (0 < count) {
                    // divide and conquer, find half that contains answer
                    int count2 = count / 2;
                    int mid = first + count2;
                    if (((LinePoint) Points[mid]).X > x) {
                        first = mid = mid + 1;
                        count -= count2 + 1;
                    } else {
                        count = count2;
                    }
                }
                return first;
            }

            //
            // Adds a point to the line. A missing value marks a gap after the last point.
            //
            internal virtual void AddPoint(double x, double y, int index) {
                // A missing value before any point is dropped, so a line never starts with a gap.
                if ((x == Chart.NoValue) || (y == Chart.NoValue)) {
                    if (Points.Count > 0)
                        ((LinePoint) Points[Points.Count - 1]).GapAfter = true;
                } else {
                    Points.Add(new LinePoint(x, y));
                }
            }

            //
            // Sets the origin of the coordinates.
            //
            internal virtual void AddRectangle(int x, int y, int width, int height) {
                // Only the origin is kept. GetValue uses it to work in coordinates relative to the
                // plot.
                originX = x;
                originY = y;
            }

            internal override double GetValue(double x) {
                UseAltColor = false;
                if (Points.Count <= 0)
                    return Chart.NoValue;

                x += originX;

                int iter;
                // The direction is taken from the ends only, so points with x out of order give
                // undefined results.
                if (((LinePoint) Points[0]).X <= ((LinePoint) Points[Points.Count - 1]).X)
                {
                    iter = LowerBound(x);
                }
                else
                {
                    iter = LowerBoundDescending(x);
                }
                // Past the end of the line, there is no value.
                if (iter == Points.Count)
                    return Chart.NoValue;

                LinePoint p1 = (LinePoint) Points[iter];
                if (p1.X == x) {
                    UseAltColor = p1.GapAfter;
                    return p1.Y - originY;
                }

                // Before the first point, there is no value.
                if (iter == 0)
                    return Chart.NoValue;

                LinePoint p0 = (LinePoint) Points[iter - 1];
                UseAltColor = p0.GapAfter;
                // Linear interpolation. With p0 (10, 100), p1 (20, 200) and x 15, r is 0.5 and the
                // result is 150 before the origin is removed.
                double r = (p1.X - x) / (p1.X - p0.X);
                return (1 - r) * p1.Y + r * p0.Y - originY;
            }
        }

        //
        // Collects the points passed to it.
        //
        private class PointBuffer : IPointSink {
            private double[] buffer;
            private int count;

            public PointBuffer() { }

            public void AddPoint(double x, double y) {
                // Allocated on first use with room for 32 points, and doubled when full.
                if (buffer == null)
                    buffer = new double[64];

                if (buffer.Length == count) {
                    // Double the buffer if the buffer is full
                    double[] newPoints = new double[buffer.Length * 2];
                    buffer.CopyTo(newPoints, 0);
                    buffer = newPoints;
                }
                buffer[count++] = x;
                buffer[count++] = y;
            }

            public void End() {
            }

            //
            // Clears the collected points.
            //
            internal void Reset() {
                count = 0;
            }

            // 
            // Get the array of x, y points.
            //
            internal double[] GetPoints() {
                // The array may be longer than the data, so only the first GetCount() values are
                // valid.
                return buffer;
            }

            //
            // Get the size of the array of points.
            //
            internal int GetCount() {
                return count;
            }
        }

        //
        // Clips a polygon against one boundary and passes the result to the next stage.
        //
        private class SegmentClipper : IPointSink {
            private double firstX;
            private double firstY;
            private double lastX;
            private double lastY;
            private double boundary;
            private bool keepGreater;
            private bool swapXY;
            private IPointSink next;

            public SegmentClipper() { }

            // Sets the boundary, the side to keep, whether x and y are swapped, and the next stage.
            internal void Init(double boundary, bool keepGreater, bool swapXY, IPointSink next) {
                // Each stage tests only x. A stage with swapXY clips a y boundary by swapping
                // before the test.
                this.boundary = boundary;
                this.keepGreater = keepGreater;
                this.swapXY = swapXY;
                this.next = next;
                // NaN marks that no point has arrived since Init or the last End.
                firstX = Double.NaN;
            }

            public void AddPoint(double x, double y) {
                if (swapXY)
                    MathUtil.Swap(ref x, ref y);
                // Each edge from the last point writes its start if inside, plus its boundary
                // crossing. Points on the boundary count as inside.
                if (!double.IsNaN(firstX)) {
                    bool lastInside = keepGreater ? (lastX >= boundary) :
                        (lastX <= boundary);
                    bool thisInside = keepGreater ? (x >= boundary) :
                        (x <= boundary);

                    if (lastInside) {
                        next.AddPoint(lastX, lastY);
                        // A start already on the boundary is not written again as a crossing.
                        if (!thisInside && (lastX != boundary)) {
                            // y at the boundary, interpolated. From (0,0) to (10,10) with boundary
                            // 4, this gives 4.
                            next.AddPoint(boundary, ((boundary - x) *
                                lastY + (lastX - boundary) * y) /
                                (lastX - x));
                        }
                    } else if (thisInside && (x != boundary)) {
                        next.AddPoint(boundary, ((boundary - x) *
                            lastY + (lastX - boundary) * y) / (lastX - x));
                    }
                } else {
                    // The first point is kept in the caller's order, so End can replay it through
                    // AddPoint, which swaps it again.
                    firstX = swapXY ? y : x;
                    firstY = swapXY ? x : y;
                }
                lastX = x;
                lastY = y;
            }

            internal double GetBoundary() {
                return boundary;
            }

            public void End() {
                // Close the polygon
                if (!double.IsNaN(firstX)) {
                    // Replaying the first point adds the closing edge and its crossing. Later
                    // stages are ended only if something reached this one.
                    AddPoint(firstX, firstY);
                    next.End();
                }
                // Resets the stage for the next polygon.
                firstX = double.NaN;
            }
        }

        //
        // Clips polygons and rectangles to a rectangular boundary.
        //
        private class LineClipper {
            private SegmentClipper minXClipper = new SegmentClipper();
            private SegmentClipper minYClipper = new SegmentClipper();
            private SegmentClipper maxYClipper = new SegmentClipper();
            private SegmentClipper maxXClipper = new SegmentClipper();

            // The clipped points
            private PointBuffer buffer = new PointBuffer();

            public LineClipper() { }

            //
            // Sets the clipping boundary.
            //
            internal void Init(double minX, double minY, double maxX, double maxY) {
                // The stages run minX, minY, maxY, maxX. The minY stage swaps and the maxX stage
                // swaps back, so maxY tests y and the buffer gets x, y in normal order.
                minXClipper.Init(minX, true, false, minYClipper);
                minYClipper.Init(minY, true, true, maxYClipper);
                maxYClipper.Init(maxY, false, false, maxXClipper);
                maxXClipper.Init(maxX, false, true, buffer);
            }

            // Clips the polygon given as x, y coordinates.
            internal void Clip(double[] points, int validLength) {
                // The buffer keeps its array and only the count is reset, so earlier GetPoints
                // arrays are overwritten.
                buffer.Reset();

                for (int i = 0; i < validLength; i += 2) {
                    minXClipper.AddPoint(points[i], points[i + 1]);
                }
                minXClipper.End();
            }

            //
            // Clips a rectangle. Returns null if it is entirely outside the boundary.
            //
            internal int[] ClipRectangle(int x0, int y0, int x1, int y1) {
                int minX = (int)minXClipper.GetBoundary();
                int maxX = (int)maxXClipper.GetBoundary();
                int minY = (int)minYClipper.GetBoundary();
                int maxY = (int)maxYClipper.GetBoundary();
                // A rectangle entirely past any one boundary gives null. Otherwise each corner is
                // clamped to the boundary.
                if ((x0 < minX && x1 < minX) || (x0 > maxX && x1 > maxX) ||
                    (y0 < minY && y1 < minY) || (y0 > maxY && y1 > maxY)) {
                    return null;
                }
                return new int[] { MathUtil.Clamp(minX, x0, maxX), MathUtil.Clamp(minY, y0, maxY),
                    MathUtil.Clamp(minX, x1, maxX), MathUtil.Clamp(minY, y1, maxY) };
            }

            // Get the array of x, y points of the clipped polygon.
            internal double[] GetPoints() {
                return buffer.GetPoints();
            }

            // Get the size of the array of points.
            internal int GetCount() {
                return buffer.GetCount();
            }
        }

        //
        // Draws the legend icon of a data set
        //
        private class LineDrawLayer : Layer.LegendSizeAdapter {
            internal LineDrawLayer(DataSet dataSet) : base(dataSet) { }

            internal override void Draw(DrawArea target, int x, int y) {
                DrawArea symbol = dataSet.GetDrawArea();
                
                GetIconRenderer().DrawLineIcon(target, x, y,
                    dataSet.DataColor, dataSet.LineWidth, (symbol == null) ? null : new DrawAreaSurface(symbol), null, Chart.Transparent);
            }
        }

        private interface IPointSink {
            void AddPoint(double x, double y);
            void End();
        }
    }
}
