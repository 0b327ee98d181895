// Stand-in for the ChartDirector charting library (not served by any registry; 022 holds only
// fragments of it, out of the build). Chart: the constants and static helpers that the product's
// views call. Colours are ChartDirector's 0xAARRGGBB ints, where AA is the transparency (0 opaque).
// No licence check: setLicenseCode checks nothing.
using System;
using System.Drawing;

namespace ChartDirector
{
    public class Chart
    {
        public const double NoValue = 1.7e308;
        public const double TouchBar = -1.7e-100;

        public const int BottomLeft = 1, BottomCenter = 2, BottomRight = 3, Left = 4, Center = 5, Right = 6,
            TopLeft = 7, TopCenter = 8, TopRight = 9, Top = 8, Bottom = 2;

        public const int Transparent = unchecked((int)0xFF000000);
        public const int Palette = unchecked((int)0xFFFF0000);
        public const int BackgroundColor = Palette, LineColor = Palette + 1, TextColor = Palette + 2, DataColor = Palette + 8;

        public const int Overlay = 0, Stack = 1, Depth = 2, Side = 3, Percentage = 4;

        public const int NoSymbol = 0, SquareSymbol = 1, DiamondSymbol = 2, TriangleSymbol = 3, CircleSymbol = 7, CrossSymbol = 8;

        public const int AggregateSum = 0, AggregateAvg = 1, AggregateStdDev = 2, AggregateMin = 3, AggregateMed = 4,
            AggregateMax = 5, AggregatePercentile = 6, AggregateFirst = 7, AggregateLast = 8, AggregateCount = 9;

        // Tick filters: the kind in the top bits, the label step in the low 16 bits.
        internal const int DayFilter = 1, MonthFilter = 2, YearFilter = 3, AllFilter = 4;

        private static int Filter(int kind, int step) { return (kind << 24) | (Math.Max(1, step) & 0xFFFF); }
        public static int StartOfDayFilter(int labelStep = 1, double initialMargin = 0.05) { return Filter(DayFilter, labelStep); }
        public static int StartOfMonthFilter(int labelStep = 1, double initialMargin = 0.05) { return Filter(MonthFilter, labelStep); }
        public static int StartOfYearFilter(int labelStep = 1, double initialMargin = 0.05) { return Filter(YearFilter, labelStep); }
        public static int AllPassFilter() { return Filter(AllFilter, 1); }

        /// <summary>Stand-in: records nothing and checks nothing.</summary>
        public static string setLicenseCode(string licCode) { return ""; }

        public static int softLighting(int direction = Top, int raisedEffect = 4) { return Transparent; }

        // Chart times are seconds since 1 Jan 0001 00:00:00.
        public static double CTime(DateTime dt) { return dt == DateTime.MinValue ? NoValue : dt.Ticks / 1e7; }
        public static double[] CTime(DateTime[] dt) { return dt == null ? null : Array.ConvertAll(dt, CTime); }
        public static DateTime NTime(double t) { return new DateTime((long)Math.Round(t * 1000) * 10000); }

        public static int CColor(Color c) { return c.ToArgb() ^ Transparent; }

        /// <summary>len elements of a from start on, in an array of a's element type.</summary>
        public static Array arraySlice(Array a, int start, int len)
        {
            start = Math.Max(0, Math.Min(start, a.Length));
            len = Math.Max(0, Math.Min(len, a.Length - start));
            Array r = Array.CreateInstance(a.GetType().GetElementType(), len);
            Array.Copy(a, start, r, 0, len);
            return r;
        }

        /// <summary>Position of v in the ascending a[first..last): a fractional index between the two
        /// neighbouring entries, clamped to the ends.</summary>
        public static double bSearch2(double[] a, int first, int last, double v)
        {
            if (last <= first) return first;
            if (v <= a[first]) return first;
            if (v >= a[last - 1]) return last - 1;
            int lo = first, hi = last - 1;
            while (hi - lo > 1)
            {
                int mid = (lo + hi) / 2;
                if (a[mid] <= v) lo = mid; else hi = mid;
            }
            return a[hi] == a[lo] ? lo : lo + (v - a[lo]) / (a[hi] - a[lo]);
        }

        public static double bSearch2(DateTime[] a, int first, int last, DateTime v) { return bSearch2(CTime(a), first, last, CTime(v)); }

        private static readonly int[] DefaultDataColors = { 0x4472C4, 0xED7D31, 0x70AD47, 0xFFC000, 0x5B9BD5, 0xA5A5A5, 0x9E480E, 0x264478 };

        /// <summary>Turns a ChartDirector colour into a System.Drawing colour; -1 and the palette
        /// entries pick the default colours (dataIndex chooses the data colour).</summary>
        internal static Color ToColor(int c, int dataIndex = 0)
        {
            if (c == -1) c = DataColor + dataIndex;
            if ((c & Palette) == Palette)
            {
                int i = c & 0xFFFF;
                if (i == 0) c = 0xFFFFFF;
                else if (i < 8) c = 0x000000;
                else c = DefaultDataColors[(i - 8) % DefaultDataColors.Length];
            }
            return Color.FromArgb(255 - ((c >> 24) & 0xFF), (c >> 16) & 0xFF, (c >> 8) & 0xFF, c & 0xFF);
        }
    }
}
