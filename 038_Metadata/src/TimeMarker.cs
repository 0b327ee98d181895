/*
 * A labelled time span with start, end and default fill and border colours.
 */
using System.Drawing;

namespace Metadata
{
    public class TimeMarker
    {
        public double Start = 0;
        public double End = 0;
        public string Label;
        public Color FillColor = Color.FromArgb(255, 204, 102);
        public Color BorderColor = Color.FromArgb(153, 85, 0);
    }
}
