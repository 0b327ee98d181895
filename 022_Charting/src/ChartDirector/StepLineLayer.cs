/*
 * Draws a line layer as a staircase, joining each pair of consecutive points with a horizontal and
 * a vertical segment instead of a diagonal. StepLineLayer uses a StepLayerBuilder as its line path
 * and, in SetLinePoint, passes its alignment code to the builder before the base class works with
 * it. The builder rewrites each collected run of points, inserting corner points whose place
 * depends on the alignment. GetLineOutline moves the outline span by the same alignment code.
 */
namespace ChartDirector
{
    public class StepLineLayer : LineLayer
    {
        /// <summary>
        /// Alignment code, default 4. The builder treats 1, 4 and 7 one way, 2, 5 and 8 a second
        /// way, and every other value a third way.
        /// </summary>
        private int alignment = 4;

        public StepLineLayer()
        {
        }

        public virtual void setAlignment(int a)
        {
            alignment = a;
        }

        internal override LineLayer.LinePath CreateLine() => 
            new StepLayerBuilder();

        internal override void SetLinePoint(int xZoneWidth, int yZoneWidth, LineLayer.LinePath processor)
        {
            ((StepLayerBuilder) processor).SetStepAlignment(alignment);
            base.SetLinePoint(xZoneWidth, yZoneWidth, processor);
        }

        internal override int[] GetLineOutline(int p1, int p1Eps, int b1, int d1, int b2, int b2Eps)
        {
            // On a reversed x axis the two ends and their eps values are swapped, so the alignment
            // cases below work on the swapped ends.
            if (chart.xAxis().isReverse())
            {
                ChartInternals.MathUtil.swapD(ref p1, ref b2);
                ChartInternals.MathUtil.swapD(ref p1Eps, ref b2Eps);
            }
            switch (alignment)
            {
                case 1:
                case 4:
                case 7:
                    // The span starts at b1 and is stretched to twice its width on the b2 side.
                    // For example p1=10, b1=20, b2=30 gives p1=20, b2=40.
                    p1 = b1;
                    b2 = b1 + ((b2 - b1) * 2);
                    break;

                case 3:
                case 6:
                case 9:
                    // Mirror of the case above: p1=10, b1=20, b2=30 gives p1=0, b2=20. Codes not
                    // listed keep the span unchanged.
                    p1 = b1 + ((p1 - b1) * 2);
                    b2 = b1;
                    break;
            }
            // A zero-width span is widened by one on each side, so 20..20 becomes 19..21.
            if (p1 == b2)
            {
                p1--;
                b2++;
            }
            // A nonzero column width or row height gives a triangle along d1. Otherwise the result
            // is a quad reaching LineWidth above and below d1.
            if ((this.columnWidth != 0) || (this.rowHeight != 0))
            {
                return defaultTri(p1, d1, b2, d1);
            }
            return defaultQuad(p1, d1 - this.LineWidth, b2, d1 + this.LineWidth);
        }

        private class StepLayerBuilder : LineLayer.LinePath
        {
            private int alignment = 4;

            public StepLayerBuilder()
            {
            }

            internal virtual void SetStepAlignment(int a)
            {
                this.alignment = a;
            }

            internal override void AddRectangle(int xOfs, int yOfs, int clipX, int clipY)
            {
                base.AddRectangle(xOfs, yOfs, clipX, clipY);
                if (this.temp.Count > 0)
                {
                    object[] pa = this.temp.ToArray();
                    this.temp.Clear();
                    for (int i = 0; i < pa.Length; i++)
                    {
                        LineLayer.LinePoint point = (LineLayer.LinePoint) pa[i];
                        point.x = ChartInternals.MathUtil.toDouble(point.x);
                        point.y = ChartInternals.MathUtil.toDouble(point.y);
                    }
                    switch (this.alignment)
                    {
                        case 1:
                        case 4:
                        case 7:
                            process2(pa, xOfs, yOfs, clipX, clipY);
                            return;

                        case 2:
                        case 5:
                        case 8:
                            process1(pa, xOfs, yOfs, clipX, clipY);
                            return;
                    }
                    process3(pa, xOfs, yOfs, clipX, clipY);
                }
            }

            /// <summary>
            /// Steps at the truncated midpoint x. For example (0,5),(10,8) becomes
            /// (0,5),(5,5),(5,8),(10,8).
            /// </summary>
            private void process1(object[] pa, int xOfs, int yOfs, int clipX, int clipY)
            {
                this.temp.Add(pa[0]);
                for (int i = 0; i < (pa.Length - 1); i++)
                {
                    LineLayer.LinePoint point = (LineLayer.LinePoint) pa[i];
                    LineLayer.LinePoint point2 = (LineLayer.LinePoint) pa[i + 1];
                    LineLayer.LinePoint point3 = (LineLayer.LinePoint) this.temp[this.temp.Count - 1];
                    int newVal = (int) ((point.x + point2.x) / 2.0);
                    bool flag = false;
                    if (this.temp.Count > 1)
                    {
                        point3.end = point.end;
                        LineLayer.LinePoint point4 = (LineLayer.LinePoint) this.temp[this.temp.Count - 2];
                        // Suppose the last two kept points and the current point share one y and
                        // the same end, and x runs steadily toward newVal. Then the last point is
                        // slid to newVal instead of adding another corner on that level.
                        if (((point4.y == point.y) && (point4.y == point3.y)) && (point4.end == point.end) && (((point4.x >= point3.x) && (point3.x >= newVal)) || ((point4.x <= point3.x) && (point3.x <= newVal))))
                        {
                            flag = true;
                        }
                    }
                    if (flag)
                    {
                        point3.x = newVal;
                    }
                    else
                    {
                        this.temp.Add(new LineLayer.LinePoint(newVal, point.y, point.end));
                    }
                    this.temp.Add(new LineLayer.LinePoint(newVal, point2.y, point.end));
                    this.temp.Add(point2);
                }
            }

            /// <summary>
            /// Keeps the earlier y up to the next point's x. For example (0,5),(10,8) becomes
            /// (0,5),(10,5),(10,8).
            /// </summary>
            private void process2(object[] pa, int xOfs, int yOfs, int clipX, int clipY)
            {
                this.temp.Add(pa[0]);
                for (int i = 1; i < pa.Length; i++)
                {
                    LineLayer.LinePoint point = (LineLayer.LinePoint) this.temp[this.temp.Count - 1];
                    LineLayer.LinePoint point2 = (LineLayer.LinePoint) pa[i];
                    this.temp.Add(new LineLayer.LinePoint(point2.x, point.y, point.end));
                    this.temp.Add(point2);
                }
            }

            /// <summary>
            /// Changes y at the earlier point's x. For example (0,5),(10,8) becomes
            /// (0,5),(0,8),(10,8).
            /// </summary>
            private void process3(object[] pa, int xOfs, int yOfs, int clipX, int clipY)
            {
                this.temp.Add(pa[0]);
                for (int i = 1; i < pa.Length; i++)
                {
                    LineLayer.LinePoint point = (LineLayer.LinePoint) this.temp[this.temp.Count - 1];
                    LineLayer.LinePoint point2 = (LineLayer.LinePoint) pa[i];
                    this.temp.Add(new LineLayer.LinePoint(point.x, point2.y, point.end));
                    this.temp.Add(point2);
                }
            }
        }
    }
}
