using Charting;

namespace ChartDirector
{
    //
    // Draws inter-lines for a line chart
    //
    public class InterLineLayer : Layer
    {
        private LineObj line1;
        private LineObj line2;
        private int gapFillColor1;
        private int gapFillColor2;
        private int gapLineColor1;
        private int gapLineColor2;

        //
        // Constructs an InterLineLayer
        //
        internal InterLineLayer(
            LineObj line1, 
            LineObj line2, 
            int gapFillColor1, 
            int gapFillColor2)
        {
            this.line1 = line1;
            this.line2 = line2;
            this.gapFillColor1 = gapFillColor1;
            // -1 for the second fill colour means reuse the first.
            this.gapFillColor2 = (gapFillColor2 == -1) ? (gapFillColor1) : gapFillColor2;
            // Gap line colours start equal to the fill colours until setGapColor replaces them.
            gapLineColor1 = this.gapFillColor1;
            gapLineColor2 = this.gapFillColor2;
        }

        /// <summary>
        /// Sets the inter-line colors.
        /// </summary>
        /// <param name="gapColor12">The inter-line color for the segment between line1
        /// and line2 at each point index.</param>
        /// <param name="gapColor21">The inter-line color for the segment between line2
        /// and line1 at each point index.</param>
        public virtual void setGapColor(int gapColor12, int gapColor21)
        {
            gapLineColor1 = gapColor12;
            // As with the fill colours, -1 for the second colour reuses the first.
            gapLineColor2 = (gapColor21 == -1) ? gapColor12 : gapColor21;
        }

        /// <summary>
        /// Sets the inter-line color to one color for all segments (same as
        /// <code>setGapColor(gapColor, -1)</code>)
        /// </summary>
        /// <param name="gapColor">The inter-line color for the segment between line1 and
        /// line2 at each point index (as well as line2 and line1).</param>
        public virtual void setGapColor(int gapColor)
        {
            setGapColor(gapColor, -1);
        }

        //
        // Draws the inter-lines
        //
        internal override void renderTo()
        {
            // Nothing is drawn unless both lines are present.
            if ((line1 != null) && (line2 != null))
            {
                LineObj.DrawLine(createClipperDefault(), line1, line2, gapFillColor1, gapFillColor2, 
                    gapLineColor1, gapLineColor2, offsetX, offsetY, width,
                    height);
            }
        }

        //
        // Returns null as inter-lines have no image area
        //
        internal override int[] computeImageArea(int dataSetOffset, int i)
        {
            // No image map area is produced for inter-lines.
            return null;
        }
    }
}
