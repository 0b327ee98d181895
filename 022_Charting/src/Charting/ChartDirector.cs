/*
 * Two independent helpers for a charting layer. ShadingLayer stores one elliptical sector or ring
 * (centre, outer and inner radii, angle span in radians, colours) and, when drawn, picks a shading
 * routine by effect code. Each routine builds a gradient or colour through the DrawArea and passes
 * it to a shared DrawShape, which chooses between a full ring and an arc ring.
 * RegressionAccumulator gathers sums of mean-centred x and y values for a one-variable
 * least-squares line and derives the prediction, coefficients and error measures from those sums.
 * SetMeans has to be called before any Add, because each point is centred on the means current at
 * the time it is added.
 */
namespace Charting {
    using System;

    /// <summary>
    /// The constructor passes 2 and the z-order to LayerBase, and every other field is kept
    /// unchanged for Draw to read later.
    /// </summary>
    internal class ShadingLayer : LayerBase {
        
        internal const int FillNone = 0;
        
        internal const int FillLinear = 1;
        
        internal const int FillRadial = 2;
        
        private int centerX;
        
        private int centerY;
        
        private int radiusX;
        
        private int radiusY;
        
        private int innerRadiusX;
        
        private int innerRadiusY;
        
        private double startAngle;
        
        private double endAngle;
        
        private int fillColor;
        
        private int edgeColor;
        
        private int edgeWidth;
        
        private int shadingEffect;
        
        private int hiddenEdge;
        
        internal ShadingLayer(int centerX, 
            int centerY, int radiusX, int 
            radiusY, int innerRadiusX, int 
            innerRadiusY, double startAngle, double 
            endAngle, int fillColor, int 
            edgeColor, int edgeWidth, int 
            shadingEffect, double zOrder, int 
            hiddenEdge) : 
                base(2, zOrder) {
            this.centerX = centerX;
            this.centerY = centerY;
            this.radiusX = radiusX;
            this.radiusY = radiusY;
            this.innerRadiusX = innerRadiusX;
            this.innerRadiusY = innerRadiusY;
            this.startAngle = startAngle;
            this.endAngle = endAngle;
            this.fillColor = fillColor;
            this.edgeColor = edgeColor;
            this.edgeWidth = edgeWidth;
            this.shadingEffect = shadingEffect;
            this.hiddenEdge = hiddenEdge;
        }
        
        internal override void Draw(
                        ChartDirector.DrawArea area) {
            // The main colour is set before the shading routine runs. The second argument, -65529,
            // is also the value that DrawShape treats as "use the fill colour" for an edge.
            area.SetMainColor(this.fillColor, 
                -65529);
            // Codes 5 and 6 share DrawRoundedEdge, which checks for 6 again and then adds a
            // highlight. Any code not listed here, including 0 and 1, falls back to a flat fill.
            switch (this.shadingEffect) {
                case 2:
                    this.DrawLocalGradient(area);
                    break;
                case 3:
                    this.DrawGlobalGradient(area);
                    break;
                case 4:
                    this.DrawConcave(area);
                    break;
                case 5:
                case 6:
                    this.DrawRoundedEdge(area);
                    break;
                case 7:
                    this.DrawRadial(area);
                    break;
                case 8:
                    this.DrawRing(area);
                    break;
                default:
                    this.DrawFlat(area);
                    break;
            }
        }
        
        /// <summary>
        /// Edge slots 1 and 2 are used only on the arc path. A full ring passes only slots 3 and 4
        /// to DrawFullRing, so hiddenEdge has no effect on a complete circle.
        /// </summary>
        private void DrawShape(
                        ChartDirector.DrawArea area, 
                        int radiusX, int radiusY, int 
                        innerRadiusX, int innerRadiusY, int 
                        edgeColor1, int edgeColor2, int 
                        edgeColor3, int edgeColor4, int 
                        lineWidth, int fillColor) {
            // Each edge colour equal to -65529 takes the fill colour, so that edge blends into the
            // shape instead of being outlined.
            if ((edgeColor1 == -65529)) { 
                edgeColor1 = fillColor; }
            if ((edgeColor2 == -65529)) { 
                edgeColor2 = fillColor; }
            if ((edgeColor3 == -65529)) { 
                edgeColor3 = fillColor; }
            if ((edgeColor4 == -65529)) { 
                edgeColor4 = fillColor; }
            // The full-circle check runs after the -65529 substitution, so both drawing paths
            // receive the substituted colours.
            if (this.IsFullCircle()) {
                area.DrawFullRing(this.centerX, this.centerY, 
                    radiusX, radiusY, innerRadiusX, 
                    innerRadiusY, edgeColor3, 
                    edgeColor4, lineWidth, 
                    fillColor, false);
            }
            else {
                // A hiddenEdge of 1 or 2 overrides only that one edge slot with -16777216. Any
                // other value leaves all four slots as given.
                if ((this.hiddenEdge == 1)) {
                    edgeColor1 = -16777216;
                }
                if ((this.hiddenEdge == 2)) {
                    edgeColor2 = -16777216;
                }
                // The angles are stored in radians but converted to degrees for DrawArcRing.
                area.DrawArcRing(this.centerX, this.centerY, 
                    radiusX, radiusY, innerRadiusX, 
                    innerRadiusY, 
                    MathUtil.RadiansToDegrees(this.startAngle), 
                    MathUtil.RadiansToDegrees(this.endAngle), 
                    edgeColor1, edgeColor2, 
                    edgeColor3, edgeColor4, 
                    lineWidth, fillColor);
            }
        }
        
        private void DrawShape(ChartDirector.DrawArea 
                        area, int radiusX, int 
                        radiusY, int innerRadiusX, int 
                        innerRadiusY, int edgeColor, int 
                        lineWidth, int fillColor) {
            this.DrawShape(area, radiusX, 
                radiusY, innerRadiusX, innerRadiusY, 
                edgeColor, edgeColor, edgeColor, 
                edgeColor, lineWidth, 
                fillColor);
        }
        
        /// <summary>
        /// This is an exact floating-point comparison. A span from π to 3π, or an end angle
        /// computed to a slightly different double than 2π, is drawn as an arc rather than a full
        /// ring.
        /// </summary>
        private bool IsFullCircle() {
            return ((this.startAngle == 0) 
                        && (this.endAngle == 6.283185307179586));
        }
        
        private void DrawFlat(ChartDirector.DrawArea 
                        area) {
            this.DrawShape(area, 
                this.radiusX, this.radiusY, this.innerRadiusX, this.innerRadiusY, 
                this.edgeColor, this.edgeWidth, 
                this.fillColor);
        }
        
        private void DrawGlobalGradient(ChartDirector.DrawArea 
                        area) {
            int[] lineData = new int[] {
                    0, 
                    512, 
                    64, 
                    768, 
                    192, 
                    1440, 
                    256, 
                    2560};
            // The ramp covers the whole ellipse height plus 2 pixels, starting one pixel above the
            // top, so every slice shares one gradient. For example, radiusY 100 and centerY 200
            // give a scale of 202/256 starting at y 99.
            int color = area.CreateGradient(lineData, 
                null, this.fillColor, 0d, 
                ((this.radiusY + this.radiusY + 2) / 256d), 0, (this.centerY - this.radiusY - 1));
            this.DrawShape(area, this.radiusX, this.radiusY, 
                this.innerRadiusX, this.innerRadiusY, this.edgeColor, 
                this.edgeWidth, color);
        }
        
        /// <summary>
        /// Unlike the global gradient, this one is fitted to the vertical extent of the slice's own
        /// arc, so each slice shows the full ramp.
        /// </summary>
        private void DrawLocalGradient(ChartDirector.DrawArea 
                        area) {
            int[] lineData = new int[] {
                    0, 
                    512, 
                    64, 
                    768, 
                    192, 
                    1440, 
                    256, 
                    2560};
            // The top is taken from the higher of the two arc endpoints, treating angle 0 as
            // straight up. It is clamped so it never falls below the centre, because the slice
            // always includes the centre point.
            int p1 = (this.centerY - ((int)(System.Math.Max((this.radiusY * System.Math.Cos(this.startAngle)), 
                (this.radiusY * System.Math.Cos(this.endAngle))))));
            if ((p1 > this.centerY)) {
                p1 = this.centerY;
            }
            // The bottom is found the same way from the lower endpoint and clamped so it never
            // rises above the centre. For example, a span from 0 to π/2 with centerY 200 and
            // radiusY 100 gives a top of 100 and a bottom of 200.
            int p2 = (this.centerY + ((int)(System.Math.Max((-(this.radiusY) * System.Math.Cos(this.startAngle)), 
                (-(this.radiusY) * System.Math.Cos(this.endAngle))))));
            if ((p2 < this.centerY)) {
                p2 = this.centerY;
            }
            // If the start angle is greater than the end angle, the sweep wraps past angle 0, the
            // top of the ellipse, so the gradient must reach the full top.
            if (((this.startAngle 
                        > this.endAngle) 
                        || this.IsFullCircle())) {
                p1 = (this.centerY - this.radiusY);
            }
            // Shifting both angles by π and comparing them modulo 2π detects a sweep that passes
            // angle π, the bottom of the ellipse. In that case the gradient extends to the full
            // bottom.
            if (((((this.startAngle + 3.141592653589793) % (2* 3.141592653589793)) 
                        > ((this.endAngle + 3.141592653589793) % (2* 3.141592653589793))) 
                        || this.IsFullCircle())) {
                p2 = (this.centerY + this.radiusY);
            }
            // The span has 3 pixels of padding and starts one pixel above the top. With the top at
            // 100 and the bottom at 200, the scale is 103/256 and the start is 99.
            int code = area.CreateGradient(lineData, 
                null, this.fillColor, 0d, ((p2 - p1 + 3) / 256d), 0, (p1 - 1));
            this.DrawShape(area, this.radiusX, this.radiusY, 
                this.innerRadiusX, this.innerRadiusY, this.edgeColor, 
                this.edgeWidth, code);
        }
        
        /// <summary>
        /// The shape is split at 90% of the radii into an inner disc with a gradient and an outer
        /// band with a plain fill, which gives a recessed look.
        /// </summary>
        private void DrawConcave(ChartDirector.DrawArea 
                        area) {
            int[] lineData = new int[] {
                    0, 
                    820, 
                    128, 
                    1024, 
                    256, 
                    4096};
            int sx = ((this.radiusX * 9) / 10);
            int sy = ((this.radiusY * 9) / 10);
            // If the hole already reaches the 90% line, no inner gradient area remains, so the
            // shape is drawn flat.
            if ((this.innerRadiusX >= sx)) {
                this.DrawFlat(area);
                return ;
            }
            // Dividing by 128 rather than 256 stretches the 0–256 ramp over 2·sy, the full height
            // of the inner ellipse, starting at its top. For example, radiusY 100 gives sy 90, a
            // span of 180 pixels, and a start at centerY − 90.
            int color = area.CreateGradient(lineData, 
                null, this.fillColor, 0d, (sy / 128d), 0, (this.centerY - sy));
            if (((this.edgeColor == -65529) 
                        || (this.edgeWidth <= 1))) {
                // This path is used when there is no visible edge or the edge is thin. Both shapes
                // are drawn with width 1. Where they meet at sx, sy, the boundary takes the
                // gradient on the inner shape and the fill on the outer band instead of edgeColor,
                // so no line separates them.
                this.DrawShape(area, sx, sy, this.innerRadiusX, 
                    this.innerRadiusY, 
                    this.edgeColor, 
                    this.edgeColor, color, 
                    this.edgeColor, 1, color);
                this.DrawShape(area, this.radiusX, 
                    this.radiusY, sx, sy, this.edgeColor, 
                    this.edgeColor, this.edgeColor, 
                    this.fillColor, 1, this.fillColor);
            }
            else {
                // For a thick edge, the fills are drawn first with edges set to -16777216. The
                // inner hole in x is enlarged by one pixel, but never past sx.
                this.DrawShape(area, sx, sy, 
                    System.Math.Min(sx, this.innerRadiusX 
                                + 1), 
                    System.Math.Min(this.innerRadiusY, this.innerRadiusY 
                                + 1), -16777216, 1, color);
                // The outer band is shrunk by one pixel, but never inside sx, so its fill stays
                // under the outline drawn next.
                this.DrawShape(area, 
                    System.Math.Max(this.radiusX 
                                - 1, sx), 
                    System.Math.Max(this.radiusY 
                                - 1, sy), sx, sy, -16777216, -16777216, -16777216, this.fillColor, 
                    1, this.fillColor);
                // This last pass draws only the real outline at full size and width over both
                // fills, passing -16777216 as its fill.
                this.DrawShape(area, this.radiusX, 
                    this.radiusY, this.innerRadiusX, this.innerRadiusY, 
                    this.edgeColor, this.edgeWidth, -16777216);
            }
        }
        
        private void DrawRoundedEdge(ChartDirector.DrawArea 
                        area) {
            int[] lineData = new int[] {
                    0, 
                    1024, 
                    216, 
                    1024, 
                    236, 
                    1536, 
                    256, 
                    512};
            // This gradient takes the centre and radii instead of a linear scale and offset. Its
            // stops are flat up to 216/256, rise at 236/256, then drop to 512 at the rim, which
            // gives a rounded-edge look.
            int code = area.CreateGradient(lineData, 
                null, this.fillColor, this.centerX, this.centerY, this.radiusX, this.radiusY);
            this.DrawShape(area, this.radiusX, this.radiusY, 
                this.innerRadiusX, this.innerRadiusY, this.edgeColor, 
                this.edgeWidth, code);
            if ((this.shadingEffect == 6)) {
                // These give the width of the band beyond the 236/256 stop, rounded to the nearest
                // pixel. For example, radiusY 100 gives (23600 + 128) / 256 = 92, so sy is 8 and
                // the highlight ellipse has a y radius of 92.
                int sy = (this.radiusY - ((236 * this.radiusY) + 128) / 256);
                int sx = (this.radiusX - ((236 * this.radiusX) + 128) / 256);
                // The highlight is drawn only when its ellipse is larger than the hole in both
                // directions. Otherwise it would have no area.
                if ((((this.radiusX - sx) 
                            > this.innerRadiusX) 
                            && ((this.radiusY - sy) 
                            > this.innerRadiusY))) {
                    // The vertical colour ramp runs from the top of the highlight ellipse down to
                    // the centre line, between the two colour values shown.
                    int color = area.linearGradientColor(0, this.centerY- this.radiusY+sy, 0, this.centerY, -2130706433, 
                        -16777216);
                    // The highlight uses the same angles and hole as the main shape, overlaid with
                    // edges set to -16777216 and width 1.
                    this.DrawShape(area, ((this.radiusX 
                                    - sx)), 
                        ((this.radiusY 
                                    - sy)), this.innerRadiusX, this.innerRadiusY, -16777216, 1, color);
                }
            }
        }
        
        private void DrawRadial(ChartDirector.DrawArea 
                        area) {
            int[] lineData = new int[] {
                    0, 
                    1536, 
                    0, 
                    1536, 
                    256, 
                    720};
            // The second stop is moved to where the hole ends, so the bright 1536 level is held
            // across the hole and fades to 720 only over the visible ring. For example, inner 50
            // and outer 200 give a stop at 64.
            lineData[2] = ((this.innerRadiusX * 256) / this.radiusX);
            int color = area.CreateGradient(lineData, 
                null, this.fillColor, this.centerX, this.centerY, 
                this.radiusX, this.radiusY);
            this.DrawShape(area, this.radiusX, this.radiusY, 
                this.innerRadiusX, this.innerRadiusY, this.edgeColor, 
                this.edgeWidth, color);
        }
        
        private void DrawRing(ChartDirector.DrawArea 
                        area) {
            // Ratio is the hole's share of the x radius on the 0–256 gradient scale, computed with
            // integer division.
            int ratio = ((this.innerRadiusX * 256) / this.radiusX);
            int[] lineData = new int[] {
                    0, 
                    512, 
                    0, 
                    512, 
                    0, 
                    1280, 
                    256, 
                    512};
            lineData[2] = ratio;
            // The peak of 1280 sits midway between the hole and the rim. For example, inner 100
            // and outer 200 give a ratio of 128 and a peak at 192, so the ring is brightest at its
            // centre line.
            lineData[4] = ((ratio + 256) / 2);
            int color = area.CreateGradient(lineData, 
                null, this.fillColor, this.centerX, this.centerY, 
                this.radiusX, this.radiusY);
            this.DrawShape(area, this.radiusX, this.radiusY, 
                this.innerRadiusX, this.innerRadiusY, this.edgeColor, 
                this.edgeWidth, color);
        }
    }
    
    /// <summary>
    /// The public methods hold the logic. Each explicit IRegression member only forwards to the
    /// public method of the same name.
    /// </summary>
    internal class RegressionAccumulator : IRegression {
        
        private double sumX;
        
        private double sumY;
        
        private double sumXX;
        
        private double sumYY;
        
        private double sumXY;
        
        private int count;
        
        private double meanX;
        
        private double meanY;
        
        public RegressionAccumulator() {
        }
        
        /// <summary>
        /// The means are only stored, not computed. They should equal the true means of the points
        /// added later, or the formulas that omit sumX and sumY will not give the least-squares
        /// fit.
        /// </summary>
        public void SetMeans(double x, 
                        double y) {
            this.meanX = x;
            this.meanY = y;
        }
        
        void IRegression.SetMeans(
                        double x, double y) {
            this.SetMeans(x, y);
        }
        
        public void Add(double x, 
                        double y) {
            // Centring before summing keeps the products small, so the cross terms lose less
            // precision when the data has large offsets.
            x = (x - this.meanX);
            y = (y - this.meanY);
            this.sumX = (this.sumX + x);
            this.sumY = (this.sumY + y);
            this.sumXX = ((this.sumXX
                        + (x * x)));
            this.sumYY = ((this.sumYY
                        + (y * y)));
            this.sumXY = ((this.sumXY
                        + (x * y)));
            this.count = (this.count + 1);
        }
        
        void IRegression.Add(
                        double x, double y) {
            this.Add(x, y);
        }
        
        /// <summary>
        /// The line passes through (meanX, meanY) with slope sumXY/sumXX. For example, with means
        /// (2, 5) and slope 3, an x of 4 predicts 5 + 3·2 = 11.
        /// </summary>
        public double Predict(double x) {
            x = (x - this.meanX);
            // A sumXX of zero means there are no points or every x equals meanX. Then only x at
            // the mean has an answer, meanY, and any other x returns the 1.7E+308 sentinel.
            if ((this.sumXX == 0)) {
                if ((x != 0)) {
                    return 1.7E+308;
                }
                return this.meanY;
            }
            return (((x 
                        * this.sumXY) 
                        / this.sumXX) + this.meanY);
        }
        
        double IRegression.Predict(double x) {
            return this.Predict(x);
        }
        
        /// <summary>
        /// With no points added this is −1, which ResidualVariance still multiplies in rather than
        /// rejecting.
        /// </summary>
        public int DegreesOfFreedom() {
            return (this.count - 1);
        }
        
        int IRegression.DegreesOfFreedom() {
            return this.DegreesOfFreedom();
        }
        
        /// <summary>
        /// Index 0 is the intercept on the uncentred scale and index 1 is the slope. Any other
        /// index returns the 1.7E+308 sentinel.
        /// </summary>
        public double GetCoefficient(int index) {
            if ((index == 0)) {
                if ((this.sumXX != 0)) {
                    // The slope is shifted back to the original x axis. For example, means (2, 5)
                    // and slope 3 give an intercept of 5 − 3·2 = −1.
                    return (this.meanY 
                                - ((this.sumXY 
                                    / this.sumXX * this.meanX)));
                }
                return this.meanX;
            }
            if ((index == 1)) {
                if ((this.sumXX != 0)) {
                    return (this.sumXY / this.sumXX);
                }
                return 1.7E+308;
            }
            return 1.7E+308;
        }
        
        /// <summary>
        /// This equals (sumYY − sumXY²/sumXX) / DegreesOfFreedom, the residual sum of squares per
        /// degree of freedom. It returns the sentinel when sumXX is zero or exactly one point was
        /// added.
        /// </summary>
        private double ResidualVariance() {
            double code = (this.sumXX * this.DegreesOfFreedom());
            if ((code == 0)) {
                return 1.7E+308;
            }
            return (((this.sumXX * this.sumYY) 
                        - (this.sumXY * this.sumXY)) 
                        / code);
        }
        
        /// <summary>
        /// When the means are exact and sumY is zero, this reduces to the square root of sumXY² /
        /// (sumXX·sumYY), the absolute correlation of x and y. It returns 1 when the denominator is
        /// zero, for example when every y is equal.
        /// </summary>
        public double StandardErrorOfIntercept() {
            double code = ((this.sumXX 
                        * ((this.count * this.sumYY) 
                        - (this.sumY * this.sumY))));
            if ((code == 0)) {
                return 1;
            }
            return MathUtil.Sqrt(((((this.count 
                                    * this.sumXY * this.sumXY) 
                                    - (this.sumXX * this.sumY * this.sumY)) 
                                    / code)));
        }
        
        double IRegression.StandardErrorOfIntercept() {
            return this.StandardErrorOfIntercept();
        }
        
        /// <summary>
        /// The square root is taken only when the variance is not the sentinel, and the sentinel is
        /// passed through unchanged.
        /// </summary>
        public double StandardError() {
            double code = this.ResidualVariance();
            if ((code != 1.7E+308)) {
                return MathUtil.Sqrt(code);
            }
            return 1.7E+308;
        }
        
        /// <summary>
        /// The width is the slope's standard error times the distance from meanX, so it is zero at
        /// the mean and grows linearly away from it.
        /// </summary>
        public double ConfidenceWidth(double x) {
            x = (x - this.meanX);
            double code = this.ResidualVariance();
            if ((code != 1.7E+308)) {
                return (MathUtil.Sqrt((code / this.sumXX)) 
                            * System.Math.Abs(x));
            }
            return 1.7E+308;
        }
        
        /// <summary>
        /// The width is the square root of variance · (1 + d²/sumXX), where d is the distance from
        /// meanX. For example, a variance of 4, a sumXX of 100 and a d of 10 give √8 ≈ 2.83. At the
        /// mean it equals StandardError.
        /// </summary>
        public double PredictionWidth(double x) {
            x = (x - this.meanX);
            double code = this.ResidualVariance();
            if ((code != 1.7E+308)) {
                return (MathUtil.Sqrt((code 
                                * (1 + ((x 
                                    * x) / this.sumXX)))));
            }
            return 1.7E+308;
        }
        
        double IRegression.PredictionWidth(double x) {
            return this.PredictionWidth(x);
        }
    }
}
