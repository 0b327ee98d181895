/*
 * Chart gathers public option constants and static helpers that pack chart settings into single
 * integers and unpack them again for drawing code. Encoders such as metalColor, glassEffect,
 * cylinderEffect, barLighting, the shape builders and the tick-filter builders write bit fields
 * that the internal decoders (ApplyTextureBits, getMetalBaseColor, BuildPhongRamp,
 * BuildLightingRamp, GetShapeGeometry, ApplyTickFilter) read back, so any layout change must be
 * made on both sides together. Chart time is a seconds count built through CivilDateTime, and
 * colors convert to and from System.Drawing.Color by flipping the alpha byte. The remaining
 * helpers do interpolating binary search and array slicing, or forward to DrawArea, TTFText and
 * StringTable for license, font and diagnostic text. There is no instance state, and the static
 * tables are shared and handed out directly.
 */
using System;
using System.Text;

namespace ChartDirector
{
    //
    // An auxiliary class that provides useful constants and static methods.
    //
    public class Chart
    {
        //
        // Special axis and tick values
        //
        public const double LogTick = 1.6e308;
        /// <summary>
        /// These tick markers and NoValue sit near the largest double (about 1.8e308), far outside
        /// ordinary data, so code can test for them by exact equality; ApplyTickFilter relies on
        /// this when it replaces MinorTickOnly entries with NoValue.
        /// </summary>
        public const double LinearTick = 1.5e308;
        public const double MinorTickOnly = -1.7e308;
        public const double MicroTickOnly = -1.6e308;
        public const double TickInc = 1e200;
        public const int AutoGrid = -2;
        /// <summary>
        /// TouchBar and DataBound hold the same value, so code that receives this number cannot
        /// tell which of the two names the caller used.
        /// </summary>
        public const double TouchBar = -1.7e-100;
        public const double DataBound = -1.7e-100;

        /// <summary>
        /// Specifies the value of a non-existent value.
        /// </summary>
        public const double NoValue = 1.7e308;

        //
        // Layers
        //
        internal const int LayerBackground = 0;
        internal const int LayerPlot = 1;
        internal const int LayerGrid = 2;
        internal const int LayerBorder = 3;
        internal const int LayerLegend = 4;
        internal const int LayerTitle = 5;
        internal const int LayerLabel = 6;
        internal const int LayerOverlay = 7;

        //
        // Alignment
        //
        public const int BottomLeft = 1;
        /// <summary>
        /// Values 1 to 9 form a 3-by-3 grid from bottom-left to top-right; glassEffect,
        /// softLighting and cylinderEffect reuse Left (4), Right (6), BottomCenter (2), TopCenter
        /// (8) and Center (5) as direction codes.
        /// </summary>
        public const int BottomCenter = 2;
        public const int BottomRight = 3;
        public const int Left = 4;
        public const int Center = 5;
        public const int Right = 6;
        public const int TopLeft = 7;
        public const int TopCenter = 8;
        public const int TopRight = 9;
        /// <summary>
        /// Top and Bottom repeat TopCenter (8) and BottomCenter (2), so a switch over alignment
        /// values cannot list them as separate cases.
        /// </summary>
        public const int Top = 8;
        public const int Bottom = 2;
        public const int TopLeft2 = 10;
        public const int TopRight2 = 11;
        public const int BottomLeft2 = 12;
        public const int BottomRight2 = 13;

        //
        // Anti-alias modes
        //
        public const int NoAntiAlias = 0;
        public const int AntiAlias = 1;
        public const int AutoAntiAlias = 2;
        /// <summary>
        /// GetBaseStyle turns a plain ClearType (3) into 4, the same style ClearTypeMono sets, and
        /// GetSizeValue gives it 140 because its upper bits are zero.
        /// </summary>
        public const int ClearType = 3;
        internal const int OverlayFlagA = 4;
        internal const int OverlayFlagB = 5;
        /// <summary>
        /// Matches the literal 140 that GetSizeValue returns when a mode carries no gamma field.
        /// </summary>
        private const int DefaultSizeValue = 140;
        public const int CompatAntiAlias = 6;

        //
        // Palette modes
        //
        public const int TryPalette = 0;
        public const int ForcePalette = 1;
        public const int NoPalette = 2;

        //
        // Dithering methods
        //
        public const int Quantize = 0;
        public const int OrderedDither = 1;
        public const int ErrorDiffusion = 2;

        //
        // Resampling filters
        //
        public const int BoxFilter = 0;
        public const int LinearFilter = 1;
        public const int QuadraticFilter = 2;
        public const int BSplineFilter = 3;
        public const int HermiteFilter = 4;
        public const int CatromFilter = 5;
        public const int MitchellFilter = 6;
        public const int SincFilter = 7;
        public const int LanczosFilter = 8;
        public const int GaussianFilter = 9;
        public const int HanningFilter = 10;
        public const int HammingFilter = 11;
        public const int BlackmanFilter = 12;
        public const int BesselFilter = 13;

        //
        // Special colors
        //
        public const int Transparent = -16777216; // 0xFF000000
        /// <summary>
        /// Chart colors are ARGB with the alpha byte inverted: CColor and NColor XOR with
        /// Transparent (0xFF000000), so 0x00 in the top byte is opaque and 0xFF is fully
        /// transparent.
        /// </summary>
        public const int Palette = -65536; // 0xFFFF0000
        public const int BackgroundColor = -65536; // 0xFFFF0000
        /// <summary>
        /// LineColor, TextColor, DataColor and SameAsMainColor share the high word 0xFFFF with
        /// BackgroundColor; metalColor recognises that high word and, when bit 0x8000 is clear,
        /// keeps only the low 11 bits, so DataColor contributes 8.
        /// </summary>
        public const int LineColor = -65535; // 0xFFFF0001
        public const int TextColor = -65534; // 0xFFFF0002
        public const int DataColor = -65528; // 0xFFFF0008
        public const int SameAsMainColor = -65529;
        internal const int AlphaBitsA = 4;
        internal const int AlphaBitsB = 4;

        //
        // Image formats
        //
        public const int PNG = 0;
        public const int GIF = 1;
        public const int JPG = 2;
        public const int WMP = 3;
        public const int BMP = 4;
        public const int SVG = 5;
        public const int SVGZ = 6;
        public const int PDF = 7;
        public const int AGF = 8;

        //
        // Stacking layout
        //
        public const int Overlay = 0;
        public const int Stack = 1;
        public const int Depth = 2;
        public const int Side = 3;
        public const int Percentage = 4;

        //
        // Viewport update options
        //
        public const int ViewPortNoUpdate = 0;
        public const int KeepVisibleRange = 1;
        public const int ScrollWithMax = 2;
        public const int ScrollWithMin = 3;

        //
        // Line types
        //
        public const int DashLine = 0x505;
        public const int DotLine = 0x202;
        public const int DotDashLine = 0x05050205;
        public const int AltDashLine = 0x0A050505;

        /// <summary>
        /// ApplyTextureBits maps texture code 2 to a brushed-texture amount of 36.
        /// </summary>
        private const int DefaultTexture = 2;
        /// <summary>
        /// An angle of 90 becomes metal angle slot (90 + 22) / 45 = 2 in metalColor, which
        /// ApplyTextureBits turns back into 45 * 2 = 90.
        /// </summary>
        private const int DefaultLightAngle = 90;
        /// <summary>
        /// Base colors for silverColor and goldColor; every channel here is a multiple of 17, so
        /// metalColor's 4-bit quantization and getMetalBaseColor's expansion restore them exactly.
        /// </summary>
        private const int SilverColorValue = 0xDDDDDD;
        private const int GoldColorValue = 0xFFEE44;

        //
        // Glare sizes
        //
        public const int NormalGlare = 3;
        public const int ReducedGlare = 2;
        public const int NoGlare = 1;

        //
        // Lighting effect bits
        //
        private const int HighNibbleMask = unchecked((int)0xF0000000);
        private const int BarLightingFlag = 0x10000000;
        private const int CylinderMask = unchecked((int)0xE0000000);
        private const int CylinderLeftRight = 0x20000000;
        private const int CylinderTopBottom = 0x40000000;

        //
        // Shading methods
        //
        public const int DefaultShading = 0;
        public const int FlatShading = 1;
        public const int LocalGradientShading = 2;
        public const int GlobalGradientShading = 3;
        public const int ConcaveShading = 4;
        public const int RoundedEdgeNoGlareShading = 5;
        public const int RoundedEdgeShading = 6;
        public const int RadialShading = 7;
        public const int RingShading = 8;

        /// <summary>
        /// This second numbering restarts at 0, so its values coincide with DefaultShading through
        /// ConcaveShading and the numbers alone do not tell the two sets apart.
        /// </summary>
        public const int SmoothShading = 0;
        public const int TriangularShading = 1;
        public const int RectangularShading = 2;
        public const int TriangularFrame = 3;
        public const int RectangularFrame = 4;

        //
        // Symbols
        //
        public const int NoSymbol = 0;
        public const int SquareSymbol = 1;
        public const int DiamondSymbol = 2;
        public const int TriangleSymbol = 3;
        public const int RightTriangleSymbol = 4;
        public const int LeftTriangleSymbol = 5;
        public const int InvertedTriangleSymbol = 6;
        public const int CircleSymbol = 7;
        public const int CrossSymbol = 8;
        public const int Cross2Symbol = 9;
        /// <summary>
        /// GetShapeGeometry reads a shape code as a type in the low 7 bits and a parameter in bits
        /// 12-23; PolygonShape, Polygon2Shape and StarShape store their side count as that
        /// parameter, while ArrowShape packs its own fields from bit 8 upward.
        /// </summary>
        private const int PolygonShapeId = 11;
        private const int Polygon2ShapeId = 12;
        private const int StarShapeId = 13;
        internal const int ShapeArrayLength = 14;
        private const int ArrowShapeId = 18;

        //
        // Shapes
        //
        public const int NoShape = 0;
        public const int SquareShape = 1;
        public const int DiamondShape = 2;
        public const int TriangleShape = 3;
        public const int RightTriangleShape = 4;
        public const int LeftTriangleShape = 5;
        public const int InvertedTriangleShape = 6;
        public const int CircleShape = 7;
        /// <summary>
        /// GetShapeGeometry returns flatGeometry for code 10 and has no case for 15, 16 or 17, so
        /// the sphere codes yield null from it.
        /// </summary>
        public const int CircleShapeNoShading = 10;
        public const int GlassSphereShape = 15;
        public const int GlassSphere2Shape = 16;
        public const int SolidSphereShape = 17;

        //
        // Tick filter types
        //
        private const int HourFilterId = 1;
        private const int DayFilterId = 2;
        private const int WeekFilterId = 3;
        private const int MonthFilterId = 4;
        private const int YearFilterId = 5;
        private const int RegularSpacingFilterId = 6;
        private const int AllPassFilterId = 7;
        private const int NonePassFilterId = 8;
        private const int SelectItemFilterId = 9;
        private const int MinuteFilterId = 10;
        private const int SecondFilterId = 11;

        //
        // Legend layouts
        //
        public const int NormalLegend = 0;
        public const int ReverseLegend = 1;
        public const int NoLegend = 2;

        //
        // Polar chart layouts
        //
        public const int SideLayout = 0;
        public const int CircleLayout = 1;

        //
        // Axis scales
        //
        public const int PixelScale = 0;
        public const int XAxisScale = 1;
        public const int YAxisScale = 2;
        /// <summary>
        /// AngularAxisScale and RadialAxisScale reuse the values of XAxisScale and YAxisScale.
        /// </summary>
        public const int AngularAxisScale = 1;
        public const int RadialAxisScale = 2;
        public const int EndPoints = 3;

        //
        // HLOC appearance
        //
        public const int HLOCDefault = 0;
        public const int HLOCOpenClose = 1;
        public const int HLOCUpDown = 2;

        //
        // Pointer shapes
        //
        public const int DiamondPointer = 0;
        public const int TriangularPointer = 1;
        public const int ArrowPointer = 2;
        public const int ArrowPointer2 = 3;
        public const int LinePointer = 4;
        public const int PencilPointer = 5;
        public const int TriangularPointer2 = 6;
        public const int LinePointer2 = 7;

        //
        // Z orders
        //
        public const int ChartBackZ = 256;
        public const int ChartFrontZ = 65535;
        public const int PlotAreaZ = 4096;
        public const int GridLinesZ = 8192;

        //
        // Axis symmetry
        //
        public const int XAxisSymmetric = 1;
        public const int XAxisSymmetricIfNeeded = 2;
        public const int YAxisSymmetric = 4;
        public const int YAxisSymmetricIfNeeded = 8;
        public const int XYAxisSymmetric = 16;
        public const int XYAxisSymmetricIfNeeded = 32;

        //
        // Axis at origin
        //
        public const int XAxisAtOrigin = 1;
        public const int YAxisAtOrigin = 2;
        /// <summary>
        /// Equals XAxisAtOrigin | YAxisAtOrigin.
        /// </summary>
        public const int XYAxisAtOrigin = 3;

        //
        // Monotonicity
        //
        public const int MonotonicNone = 0;
        public const int MonotonicX = 1;
        public const int MonotonicY = 2;
        /// <summary>
        /// Equals MonotonicX | MonotonicY; MonotonicAuto (4) lies outside both of those bits.
        /// </summary>
        public const int MonotonicXY = 3;
        public const int MonotonicAuto = 4;

        //
        // Regression types
        //
        public const int ConstrainedLinearRegression = 0;
        public const int LinearRegression = 1;
        public const int ExponentialRegression = -1;
        public const int LogarithmicRegression = -2;

        //
        // Aggregation methods
        //
        public const int AggregateSum = 0;
        public const int AggregateAvg = 1;
        public const int AggregateStdDev = 2;
        public const int AggregateMin = 3;
        public const int AggregateMed = 4;
        public const int AggregateMax = 5;
        public const int AggregatePercentile = 6;
        public const int AggregateFirst = 7;
        public const int AggregateLast = 8;
        public const int AggregateCount = 9;

        internal const int DashStyleA = 256;
        internal const int DashStyleB = 512;

        private const string CopyrightText = "Copyright (c) 2012 Sample Vendor Co.";
        private const string ProductName = "ChartDirector";

        /// <summary>
        /// Every member is static or const, so an instance carries no state.
        /// </summary>
        public Chart() { }

        /// <summary>
        /// The default color palette.
        /// </summary>
        public static readonly int[] defaultPalette = { 0xFFFFFF, 0, 0, 0x808080, 0x808080, 0x808080, 0x808080,
            0x808080, 0xff3333, 0x33ff33, 0x6666ff, 0xffff00, 0xff66ff, 0x99ffff, 0xffcc33, 0xcccccc, 0xcc9999,
            0x339966, 0x999900, 0xcc3300, 0x669999, 0x993333, 0x006600, 0x990099, 0xff9966, 0x99ff99, 0x9999ff,
            0xcc6600, 0x33cc33, 0xcc99ff, 0xff6666, 0x99cc66, 0x009999, 0xcc3333, 0x9933ff, 0xff0000, 0x0000ff,
            0x00ff00, 0xffcc99, 0x999999 };

        /// <summary>
        /// A color palette for dark backgrounds.
        /// </summary>
        public static readonly int[] whiteOnBlackPalette = { 0, 0xFFFFFF, 0xFFFFFF, 0x808080, 0x808080, 0x808080,
            0x808080, 0x808080, 0xff0000, 0x00ff00, 0x0000ff, 0xffff00, 0xff00ff, 0x66ffff, 0xffcc33, 0xcccccc,
            0x9966ff, 0x339966, 0x999900, 0xcc3300, 0x99cccc, 0x006600, 0x660066, 0xcc9999, 0xff9966, 0x99ff99,
            0x9999ff, 0xcc6600, 0x33cc33, 0xcc99ff, 0xff6666, 0x99cc66, 0x009999, 0xcc3333, 0x9933ff, 0xff0000,
            0x0000ff, 0x00ff00, 0xffcc99, 0x999999 };

        /// <summary>
        /// A color palette with semi-transparent data colors.
        /// </summary>
        public static readonly int[] transparentPalette = { 0xFFFFFF, 0, 0, 0x808080, 0x808080, 0x808080, 0x808080,
            0x808080, -2130771968, -2147418368, -2147483393, -2130706688, -2130771713, -2140733441, -2130719693,
            -2134061876, -2137430273, -2144102042, -2137417472, -2134101248, -2137404212, -2147457536, -2140798874,
            -2134074983, -2130732698, -2137391207, -2137417217, -2134088192, -2144089037, -2134074881, -2130745754,
            -2137404314, -2147444327, -2134101197, -2137443329, -2130771968, -2147483393, -2147418368, -2130719591,
            -2137417319 };

        /// <summary>
        /// Each gradient alternates a position from 0 to 256 with an RGB color, the same
        /// position-value pair layout the ramp builders below produce, and repeats the first color
        /// at 256.
        /// </summary>
        public static readonly int[] goldGradient = { 0, 0xffe743, 96, 0xffffe0, 176, 0xfff0b0, 256, 0xffe743 };

        public static readonly int[] silverGradient = { 0, 0xc8c8c8, 96, 0xf8f8f8, 176, 0xe0e0e0, 256, 0xc8c8c8 };

        public static readonly int[] redMetalGradient = { 0, 0xe09898, 96, 0xfff0f0, 176, 0xf0d8d8, 256, 0xe09898 };

        public static readonly int[] blueMetalGradient = { 0, 0x9898e0, 96, 0xf0f0ff, 176, 0xd8d8f0, 256, 0x9898e0 };

        public static readonly int[] greenMetalGradient = { 0, 0x98e098, 96, 0xf0fff0, 176, 0xd8f0d8, 256, 0x98e098 };

        //
        // Brushed Metal
        //
        private static readonly int[] brushedMetalTexture = { 0, 0x400, 48, 0x800, 128, 0x1000, 208, 0x800, 256, 0x400
        };

        //
        // Predefined shape geometries
        //
        private static readonly int[] defaultGeometry = { 0, 0, 0, 1000 };
        /// <summary>
        /// Geometries are flat lists of x,y pairs in a frame where x runs from -500 to 500 and y
        /// from 0 to 1000 around (0, 500), the frame regularPolygon and starGeometry also generate.
        /// defaultGeometry holds only (0,0) and (0,1000) and is the fallback for fewer than three
        /// sides. GetShapeGeometry returns these arrays themselves, so callers must not modify
        /// them.
        /// </summary>
        private static readonly int[] flatGeometry = { -500, 500, 500, 500 };
        private static readonly int[] triangleGeometry = { -500, 0, 500, 0, 0, 1000 };
        private static readonly int[] rightTriangleGeometry = { -500, 0, 500, 500, -500, 1000 };
        private static readonly int[] leftTriangleGeometry = { -500, 500, 500, 0, 500, 1000 };
        private static readonly int[] invertedTriangleGeometry = { 0, 0, 500, 1000, -500, 1000 };
        private static readonly int[] squareGeometry = { -500, 0, 500, 0, 500, 1000, -500, 1000 };
        private static readonly int[] diamondGeometry = { 0, 0, 500, 500, 0, 1000, -500, 500 };
        /// <summary>
        /// Fixed star outlines alternating outer and inner vertices; starShapeGeometry uses them
        /// for 3, 4, 5, 6 and 8 points instead of calling starGeometry.
        /// </summary>
        private static readonly int[] star3Geometry = { 0, 1000, 125, 440, 500, 0, 0, 200, -500, 0, -125, 440 };
        private static readonly int[] star4Geometry = { 0, 1000, 125, 625, 500, 500, 125, 375, 0, 0, -125,
            375, -500, 500, -125, 625 };
        private static readonly int[] star5Geometry = { 0, 1000, 118, 637, 500, 637, 191, 412, 309, 50, 0, 274,
            -309, 50, -191, 412, -500, 637, -118, 637 };
        private static readonly int[] star6Geometry = { 0, 1000, 133, 750, 500, 750, 367, 500, 500, 250, 133, 250, 0,
            0, -133, 250, -500, 250, -367, 500, -500, 750, -133, 750 };
        private static readonly int[] star8Geometry = { 0, 1000, 104, 750, 354, 854, 250, 604, 500, 500, 250, 396, 354,
            146, 104, 250, 0, 0, -104, 250, -354, 146, -250, 396, -500, 500, -250, 604, -354, 854, -104, 750 };

        //
        // Error messages
        //
        internal static string GetErrorMessage(int code)
        {
            // Rebuilds a 14-entry message table from StringTable ids on each call, then
            // concatenates the entry for code with further StringTable text and the numeric code.
            string[] messages = new string[14];
            messages[0] = Charting.StringTable.GetMessage(22452);
            messages[1] = Charting.StringTable.GetMessage(22487);
            messages[2] = Charting.StringTable.GetMessage(22508);
            messages[3] = Charting.StringTable.GetMessage(22533);
            messages[4] = Charting.StringTable.GetMessage(22556);
            messages[5] = Charting.StringTable.GetMessage(22565);
            messages[6] = Charting.StringTable.GetMessage(22578);
            messages[7] = Charting.StringTable.GetMessage(22589);
            messages[8] = Charting.StringTable.GetMessage(22604);
            messages[9] = Charting.StringTable.GetMessage(22623);
            messages[10] = Charting.StringTable.GetMessage(22640);
            messages[11] = Charting.StringTable.GetMessage(22657);
            messages[12] = Charting.StringTable.GetMessage(22676);
            messages[13] = Charting.StringTable.GetMessage(22699);

            object[] parts = new object[4];
            // A code that MathUtil.IsValidIndex rejects for this table falls back to entry 0,
            // while parts[2] still shows the code as passed.
            parts[0] = messages[Charting.MathUtil.IsValidIndex(messages, code) ? code : 0];
            parts[1] = Charting.StringTable.GetMessage(22724);
            parts[2] = code;
            parts[3] = Charting.StringTable.GetMessage(20370);
            return string.Concat(parts);
        }

        //
        // ClearType modes
        //
        private static int encodeGamma(double gamma)
        {
            // Stores gamma in hundredths, clamped to 0..1023 and shifted above the 6-bit style
            // field; gamma 1.5 becomes 150 << 6 = 9600, and anything above 10.23 saturates at
            // 1023.
            return (int)Charting.MathUtil.Clamp(0d, Charting.MathUtil.Round(gamma * 100d), 1023d) << 6;
        }

        /// <summary>
        /// Style 4 sits in the low six bits: ClearTypeMono(1.5) = 9600 | 4 = 9604, from which
        /// GetBaseStyle reads 4 and GetSizeValue reads 150.
        /// </summary>
        public static int ClearTypeMono(double gamma)
        {
            return encodeGamma(gamma) | 4;
        }

        /// <summary>
        /// Gamma 0 leaves the field empty, so GetSizeValue later substitutes 140.
        /// </summary>
        public static int ClearTypeMono()
        {
            return ClearTypeMono(0d);
        }

        /// <summary>
        /// Same layout as ClearTypeMono, with style 5 in place of 4.
        /// </summary>
        public static int ClearTypeColor(double gamma)
        {
            return encodeGamma(gamma) | 5;
        }

        public static int ClearTypeColor()
        {
            return ClearTypeColor(0d);
        }

        internal static int GetBaseStyle(int mode)
        {
            // Keeps the low six style bits and folds plain ClearType (3) into 4; other styles,
            // including 5 from ClearTypeColor, pass through unchanged.
            int style = mode & 63;
            return (style == 3) ? 4 : style;
        }

        internal static int GetSizeValue(int mode)
        {
            // Reads the 10-bit gamma field written by encodeGamma; zero, which plain modes such as
            // AntiAlias (1) always give, becomes 140.
            int size = (mode >> 6) & 1023;
            return (size != 0) ? size : 140;
        }

        //
        // Metal colors
        //
        public static int metalColor(int c, int angle)
        {
            // Reduces the angle modulo 180 to its nearest multiple of 45: 90 gives (90 + 22) / 45
            // = 2, 30 gives 52 / 45 = 1, and 170 gives 192 / 45 = 4.
            angle = (Charting.MathUtil.PositiveMod(angle, 180) + 22) / 45;
            // High words 0xFFFE and 0xFFFF select an indexed encoding; any other color, and a
            // 0xFFFF code with bit 0x8000 set, continues to the ARGB nibble path below.
            switch (c & unchecked((int)0xFFFF0000)) {
            case unchecked((int)0xFFFE0000): // palette color
                // Alpha nibble 0xF at bits 12-15 marks the value as indexed rather than ARGB, and
                // bit 0x800 stays clear, which getMetalBaseColor uses to rebuild 0xFFFE0000 |
                // index.
                return unchecked((int)0xFF800000) | (angle << 16) | 0xF000 | (c & 0x7FF);

            case unchecked((int)0xFFFF0000): // special color
                c &= 0xFFFF;
                // 0xFFFF0000 | 0xFFFF is Transparent itself and is returned as is; codes with bit
                // 0x8000 clear get the 0xF800 marker so getMetalBaseColor resolves them through
                // the DrawArea.
                if (c == 0xFFFF) return Transparent;
                if ((c & 0x8000) == 0)
                    return unchecked((int)0xFF800000) | (angle << 16) | 0xF800 | (c & 0x7FF);
                break;
            }

            // Each channel is rounded to a 4-bit nibble by (v + 8) / 17, since 17 * 15 = 255; for
            // gold 0xFFEE44 this gives alpha 0, red 15, green (238 + 8) / 17 = 14 and blue (68 +
            // 8) / 17 = 4.
            int a = (((c >> 24) & 0xFF) + 8) / 17;
            // A nearly transparent alpha rounds to nibble 0xF, the same nibble that marks indexed
            // values, so such colors become Transparent instead.
            if (a == 0xF) return Transparent;
            int r = (((c >> 16) & 0xFF) + 8) / 17;
            int g = (((c >> 8) & 0xFF) + 8) / 17;
            int b = ((c & 0xFF) + 8) / 17;
            // Layout: 0xFF8 in the top 12 bits, angle slot from bit 16, then alpha, red, green and
            // blue nibbles; gold at angle 90 packs to 0xFF820FE4.
            return unchecked((int)0xFF800000) | (angle << 16) | (a << 12) | (r << 8) | (g << 4) | b;
        }

        public static int metalColor(System.Drawing.Color c, int angle)
        {
            // Goes through CColor first, so the .NET alpha is inverted before quantizing.
            return metalColor(CColor(c), angle);
        }

        public static int metalColor(int c)
        {
            return metalColor(c, DefaultLightAngle);
        }

        public static int metalColor(System.Drawing.Color c)
        {
            return metalColor(CColor(c));
        }

        public static int goldColor(int angle)
        {
            return metalColor(GoldColorValue, angle);
        }

        public static int goldColor()
        {
            return goldColor(DefaultLightAngle);
        }

        public static int silverColor(int angle)
        {
            return metalColor(SilverColorValue, angle);
        }

        public static int silverColor()
        {
            return silverColor(DefaultLightAngle);
        }

        public static int brushedMetalColor(int c, int texture, int angle)
        {
            // Adds a 2-bit texture code at bits 18-19 on top of metalColor; texture values wrap
            // through & 3, so 5 acts as 1, and code 0 makes ApplyTextureBits use an amount of 0.
            return metalColor(c, angle) | ((texture & 3) << 18);
        }

        public static int brushedMetalColor(System.Drawing.Color c, int texture, int angle)
        {
            return brushedMetalColor(CColor(c), texture, angle);
        }

        public static int brushedMetalColor(int c, int texture)
        {
            return brushedMetalColor(c, texture, DefaultLightAngle);
        }

        public static int brushedMetalColor(System.Drawing.Color c, int texture)
        {
            return brushedMetalColor(CColor(c), texture);
        }

        /// <summary>
        /// Defaults to texture 2 and angle 90.
        /// </summary>
        public static int brushedMetalColor(int c)
        {
            return brushedMetalColor(c, DefaultTexture, DefaultLightAngle);
        }

        public static int brushedMetalColor(System.Drawing.Color c)
        {
            return brushedMetalColor(CColor(c));
        }

        public static int brushedGoldColor(int texture, int angle)
        {
            return brushedMetalColor(GoldColorValue, texture, angle);
        }

        public static int brushedGoldColor(int texture)
        {
            return brushedGoldColor(texture, DefaultLightAngle);
        }

        public static int brushedGoldColor()
        {
            return brushedGoldColor(DefaultTexture, DefaultLightAngle);
        }

        public static int brushedSilverColor(int texture, int angle)
        {
            return brushedMetalColor(SilverColorValue, texture, angle);
        }

        public static int brushedSilverColor(int texture)
        {
            return brushedSilverColor(texture, DefaultLightAngle);
        }

        public static int brushedSilverColor()
        {
            return brushedSilverColor(DefaultTexture, DefaultLightAngle);
        }

        //
        // Internal method that translates a metal color to an actual color
        //
        internal static int ApplyTextureBits(DrawArea d, int m)
        {
            // Decodes values from metalColor and brushedMetalColor: texture code 1, 2 or 3 becomes
            // amount 24, 36 or 48, and code 0 stays 0.
            int texture = (m >> 18) & 3;
            switch (texture) {
            case 1:
                texture = 24;
                break;
            case 2:
                texture = 36;
                break;
            case 3:
                texture = 48;
                break;
            }

            // The low 16 bits carry the nibbles or the index marker for getMetalBaseColor, and
            // bits 16-17 give the light angle in 45-degree steps; the gradient built from
            // brushedMetalTexture and that base color is then textured by the chosen amount.
            return d.ApplyBrushedTexture(d.CreateMetalGradient(brushedMetalTexture, null,
                getMetalBaseColor(d, m & 0xFFFF), 45 * ((m >> 16) & 3), 1d, 0d), texture);
        }

        //
        // Internal method that evaluates the base color of a metal color
        //
        private static int getMetalBaseColor(DrawArea d, int m)
        {
            // Reverses metalColor's nibble packing; alpha nibble 0xF means the low 11 bits hold an
            // index rather than a color.
            int a = (m & 0xF000) >> 12;
            if (a == 0xF) {
                // Bit 0x800 comes from the 0xF800 marker of a special color, which the DrawArea
                // converts into an ARGB value.
                if ((m & 0x800) != 0)
                    return d.getARGBColor(unchecked((int)0xFFFF0000) | (m & 0x7FF));
                // Without that bit the index is returned as 0xFFFE0000 | index without being
                // looked up.
                return unchecked((int)0xFFFE0000) | (m & 0x7FF);
            }

            int r = (m & 0xF00) >> 8;
            int g = (m & 0xF0) >> 4;
            int b = m & 0xF;
            // Doubling each nibble (n << 4 | n) multiplies it by 17, so nibble 0xE becomes 0xEE
            // and gold reads back as 0xFFEE44.
            a = (a << 4) | a;
            r = (r << 4) | r;
            g = (g << 4) | g;
            b = (b << 4) | b;
            return (a << 24) | (r << 16) | (g << 8) | b;
        }

        //
        // Glass and Light Effects
        //
        public static int glassEffect(int glareSize, int glareDirection, int raisedEffect)
        {
            // Direction codes: TopCenter (8) and any unlisted value give 0, Left (4) gives 1,
            // BottomCenter (2) gives 2 and Right (6) gives 3.
            int direction = 0;
            if (glareDirection == 4)
                direction = 1;
            else if (glareDirection == 2)
                direction = 2;
            else if (glareDirection == 6)
                direction = 3;

            // Non-positive raisedEffect stores its magnitude capped at 50, positive values store
            // 50 + value capped at 4095, so 5 becomes 55, -5 becomes 5 and 0 stays 0.
            if (raisedEffect <= 0)
                raisedEffect = Charting.MathUtil.Clamp(0, -raisedEffect, 50);
            else
                raisedEffect = Charting.MathUtil.Clamp(50, 50 + raisedEffect, 4095);

            // Bits 0-11 hold the raised effect, bits 16-17 the glare size and bits 18-19 the
            // direction, plus fixed flags 0x1000, 0x2000, 0x100000 and 0x800000; glassEffect()
            // packs glare 3, direction 0 and raised 55 into 0x933037.
            return ((Charting.MathUtil.Clamp(0, glareSize, 3) + (direction << 2)) << 16) | 0x2000 | 0x1000 |
                0x100000 | 0x800000 | raisedEffect;
        }

        public static int glassEffect(int glareSize, int glareDirection)
        {
            // Default raised effect 5 is stored as 55.
            return glassEffect(glareSize, glareDirection, 5);
        }

        public static int glassEffect(int glareSize)
        {
            // Default direction 8 encodes as direction 0.
            return glassEffect(glareSize, 8, 5);
        }

        public static int glassEffect()
        {
            return glassEffect(3, 8, 5);
        }

        internal static bool HasGlareShading(int fx)
        {
            // Math.Abs lets negative values such as flatBorder output be tested on their
            // magnitude; any cylinder lighting effect counts as glare shading without checking the
            // glare bits.
            if (!HasLightingEffect(fx))
                return ((Math.Abs(fx) >> 16) & 3) != 0;
            return true;
        }

        //
        // Soft Lighting Effects
        //
        public static int softLighting(int direction, int raisedEffect)
        {
            // Each input is swapped to the opposite side before glassEffect encodes it: Left (4)
            // becomes 6 and is stored as direction 3, while Top (8) and any unlisted value become
            // 2, stored as direction 2.
            if (direction == 4)
                direction = 6;
            else if (direction == 2)
                direction = 8;
            else if (direction == 6)
                direction = 4;
            else
                direction = 2;
            // Glare size 1 is NoGlare.
            return glassEffect(1, direction, raisedEffect);
        }

        public static int softLighting(int direction)
        {
            // Default raised effect 4 becomes 54 inside glassEffect.
            return softLighting(direction, 4);
        }

        public static int softLighting()
        {
            return softLighting(8, 4);
        }

        //
        // Flat Border
        //
        public static int flatBorder(int thickness)
        {
            // The thickness magnitude, capped at 4095, goes in bits 0-11 with flags 0x400000 |
            // 0x200000, and a negative thickness negates the whole value: flatBorder(3) = 0x600003
            // and flatBorder(-3) = -0x600003.
            int border = Charting.MathUtil.Clamp(0, Math.Abs(thickness), 4095) | 0x400000 | 0x200000;
            return (thickness >= 0) ? border : -border;
        }

        internal static bool IsFlatBorderStyle(int bits)
        {
            // Requires 0x600000 set and 0x800000, 0x100000 and 0x2000 clear, which every
            // flatBorder result meets and glassEffect output, carrying 0x900000 and 0x2000, does
            // not.
            return (Math.Abs(bits) & 0xF02000) == 0x600000;
        }

        // The raw shading intensity value for a specified intensity value
        private static int shadeIntensity(double normalIntensity)
        {
            // Fits an intensity into one byte: 0..1 maps to 0..100 in hundredths (negatives clamp
            // to 0), and values above 1 map to 100 + round(128 - 128 / x), approaching 228; 1.5
            // gives 100 + round(42.67) = 143.
            return (normalIntensity <= 1) ? (int)Math.Round(Math.Max(0.0, normalIntensity) * 100) :
                100 + (int)Math.Round(128 - 128 / normalIntensity);
        }

        private static double normalIntensity(int rawShadeIntensity)
        {
            // Inverse of shadeIntensity: 143 gives 128 / 85, about 1.506, close to the original
            // 1.5; the 0.1 floor keeps raw values of 228 and above from dividing by zero or a
            // negative number.
            return (rawShadeIntensity <= 100) ? rawShadeIntensity / 100.0 :
                128 / Math.Max(0.1, 228 - rawShadeIntensity);
        }

        //
        // Bar Lighting
        //
        public static int barLighting(double startBrightness, double endBrightness)
        {
            // Puts the start brightness in the low byte and the end brightness in the next byte,
            // under BarLightingFlag, which IsLightingFlagOn detects.
            return BarLightingFlag | (shadeIntensity(endBrightness) << 8) | shadeIntensity(startBrightness);
        }

        public static int barLighting()
        {
            // Start 0.75 stores 75 and end 1.5 stores 143, giving 0x10008F4B.
            return barLighting(0.75, 1.5);
        }

        internal static bool IsLightingFlagOn(int bits)
        {
            // True only when the top nibble is exactly 0x1, so cylinder effects and negative
            // values do not match.
            return (bits & HighNibbleMask) == BarLightingFlag;
        }

        internal static int[] BuildLightingRamp(int bits, double h)
        {
            // Reads bar lighting bits, the start byte as ambient and the end byte as diffuse, with
            // h scaled by 1024 so intensity 1.0 at h = 1 becomes 1024.
            h *= 1024;
            double ambient = normalIntensity(bits & 0xFF);
            double diffuse = normalIntensity((bits >> 8) & 0xFF);
            // A negative h uses its magnitude and pulls the two intensities together; diffuse is
            // averaged with the already updated ambient, so 0.75 and 1.506 become 1.002 and 1.254.
            if (h < 0)
            {
                h = -h;
                ambient = (ambient * 2 + diffuse) / 3;
                diffuse = (ambient + diffuse) / 2;
            }

            // Two position/value pairs, diffuse at position 0 and ambient at 256; with barLighting
            // defaults and h = 1 this is {0, 1542, 256, 768}.
            int[] intensityX = { 0, (int)Math.Round(diffuse * h), 0x100, (int)Math.Round(ambient * h) };
            return intensityX;
        }

        //
        // Cylinder Effects
        //
        private static int cylindricalOrientation(int orientation)
        {
            // Left and Right select CylinderLeftRight, Bottom and Top select CylinderTopBottom,
            // and every other value sets both bits, which GetLightingType reports as 5.
            switch (orientation) {
            case 4:
            case 6:
                return CylinderLeftRight;
            case 2:
            case 8:
                return CylinderTopBottom;
            default:
                return 0x60000000;
            }
        }

        public static int cylinderEffect(int orientation, double ambientIntensity, double diffuseIntensity,
            double specularIntensity, int shininess)
        {
            // Ambient goes in bits 0-7, diffuse 8-15, specular 16-23 (each through
            // shadeIntensity), shininess - 1 clamped to 0..31 in bits 24-28, and orientation in
            // bits 29-30; bit 31 stays clear, keeping the value positive as HasLightingEffect
            // requires.
            return cylindricalOrientation(orientation) | shadeIntensity(ambientIntensity) |
                (shadeIntensity(diffuseIntensity) << 8) | (shadeIntensity(specularIntensity) << 16) |
                (Charting.MathUtil.Clamp(0, shininess - 1, 31) << 24);
        }

        public static int cylinderEffect(int orientation)
        {
            return cylinderEffect(orientation, 0.5, 0.5, 0.75, 8);
        }

        public static int cylinderEffect()
        {
            // Orientation 5 sets both orientation bits; with 0.5, 0.5, 0.75 and shininess 8 the
            // value is 0x674B3232.
            return cylinderEffect(5, 0.5, 0.5, 0.75, 8);
        }

        internal static bool HasLightingEffect(int fx)
        {
            // Needs a positive value with some CylinderMask bit set; fx > 0 excludes bit 31, so
            // only bits 29-30 can qualify.
            return fx > 0 && (fx & CylinderMask) != 0;
        }

        internal static int GetLightingType(int fx)
        {
            // Only a single orientation bit gives 4 or 8; both bits, or neither, give 5.
            switch (fx & CylinderMask) {
            case CylinderLeftRight:
                return 4;
            case CylinderTopBottom:
                return 8;
            }
            return 5;
        }

        internal static int ApplyLightingType(int fx, int orientation)
        {
            // An effect with both orientation bits has them cleared by & 0x1FFFFFFF and replaced
            // by the caller's orientation; effects with one fixed orientation, and non-cylinder
            // values, come back unchanged.
            if (HasLightingEffect(fx) && GetLightingType(fx) == 5)
                return (fx & 0x1FFFFFFF) | cylindricalOrientation(orientation);
            return fx;
        }

        internal static int[] BuildPhongRamp(int bits, int dx, int dy)
        {
            // Produces position/intensity pairs across a cylinder lit along (dx, dy); a zero
            // vector has no direction, so null is returned.
            int lengthSquared = dx * dx + dy * dy;
            if (lengthSquared == 0) return null;

            double length = Math.Sqrt(lengthSquared);
            // Sample count is twice the vector length, at least 16, then divided down once it
            // reaches 128; length 5 gives 16 steps, and length 200 gives 400 / 4 = 100.
            int steps = Math.Max(16, 2 * (int)Math.Ceiling(length));
            int divisor = steps / 128 + 1;
            steps /= divisor;

            // Unit components of (dx, dy).
            double sinA = dy / length;
            double cosA = dx / length;
            double stepSize = 2.0 / steps;
            double ambient = normalIntensity(bits & 0xFF);
            double diffuse = normalIntensity((bits >> 8) & 0xFF);
            double specular = normalIntensity((bits >> 16) & 0xFF);
            int shininess = ((bits >> 24) & 0x1F) + 1;

            int[] ramp = new int[(steps + 1) * 2];
            for (int i = 0; i <= steps; ++i) {
                // s sweeps from 1 down to -1, and t is the dot product of (sqrt(1 - s * s), s)
                // with (cosA, sinA).
                double s = 1 - stepSize * i;
                double t = sinA * s + cosA * Charting.MathUtil.SafeSqrt(1 - s * s);
                double v = ambient;
                // Samples with t <= 0 keep only the ambient term.
                if (t > 0) {
                    v += diffuse * t;
                    // 2t^2 - 1 is the cosine of twice the angle whose cosine is t, positive only
                    // above about 0.707 (45 degrees), hence the guard; it is raised to the
                    // shininess 1..32.
                    if (t > 0.707)
                        v += specular * Math.Pow(2 * t * t - 1, shininess);
                }
                // Positions run 0..256 and 1.0 becomes 1024; for dx = 0, dy = 5 the first sample
                // has t = 1, and the cylinderEffect defaults give 0.5 + 0.5 + 0.75 = 1.75, stored
                // as 1792.
                ramp[i * 2] = i * 256 / steps;
                ramp[i * 2 + 1] = (int)Math.Round(1024 * v);
            }
            return ramp;
        }

        public static int phongLighting(double ambientIntensity, double diffuseIntensity, double specularIntensity,
            int shininess)
        {
            // Orientation 5 leaves both orientation bits set, so ApplyLightingType can fix the
            // direction later.
            return cylinderEffect(5, ambientIntensity, diffuseIntensity, specularIntensity, shininess);
        }

        public static int phongLighting()
        {
            return phongLighting(0.5, 0.5, 0.75, 8);
        }

        //
        // Internal method that decodes the intensity parameters
        //
        internal static double[] SplitColorComponents(int bits)
        {
            // Decodes the same four fields BuildPhongRamp reads: ambient, diffuse and specular
            // intensities and shininess 1..32.
            double[] vector = {
                normalIntensity(bits & 0xFF),
                normalIntensity((bits >> 8) & 0xFF),
                normalIntensity((bits >> 16) & 0xFF),
                ((bits >> 24) & 0x1F) + 1
            };
            return vector;
        }

        //
        // Cross symbol parameters
        //
        public static int CrossShape(double width)
        {
            // Clamps width to 0..1 and scales it to 0..4095 in bits 12-23 above type 8; the
            // default 0.5 stores (int)(2047.5 + 0.5) = 2048, which crossGeometry turns into
            // half-width 2048 * 500 / 4095 = 250.
            double w = (width < 0) ? 0 : ((width > 1) ? 1 : width);
            return CrossSymbol | ((int)(w * 4095 + 0.5) << 12);
        }

        public static int CrossShape()
        {
            return CrossShape(0.5);
        }

        public static int Cross2Shape(double width)
        {
            // Same encoding with type 9, read by cross2Geometry.
            double w = (width < 0) ? 0 : ((width > 1) ? 1 : width);
            return Cross2Symbol | ((int)(w * 4095 + 0.5) << 12);
        }

        public static int Cross2Shape()
        {
            return Cross2Shape(0.5);
        }

        //
        // Polygon and star symbol parameters
        //
        public static int PolygonShape(int side)
        {
            // Side count clamped to 0..100 in bits 12-23 of type 11; counts below 3 end up as
            // defaultGeometry through regularPolygon.
            return PolygonShapeId | ((side < 0 ? 0 : (side > 100 ? 100 : side)) << 12);
        }

        /// <summary>
        /// Type 12 differs from type 11 only by the rotation polygon2Geometry applies.
        /// </summary>
        public static int Polygon2Shape(int side)
        {
            return Polygon2ShapeId | ((side < 0 ? 0 : (side > 100 ? 100 : side)) << 12);
        }

        public static int StarShape(int side)
        {
            // Type 13; starShapeGeometry picks a fixed table or generates the star from this
            // count.
            return StarShapeId | ((side < 0 ? 0 : (side > 100 ? 100 : side)) << 12);
        }

        //
        // Arrow shape
        //
        public static int ArrowShape(double angle, double widthRatio, double stemWidthRatio, double stemLengthRatio)
        {
            // Four 6-bit fields: the angle as a fraction of a turn in 60 steps (6 degrees) at bit
            // 26, and width, stem width and stem length ratios in 50 steps (0.02) at bits 20, 14
            // and 8. Angle 90 stores 15 and decodes as 15 / 60 * 360 = 90; angle fields of 32 or
            // more set the sign bit, which decodeFraction masks off.
            return ArrowShapeId | encodeFraction(Charting.MathUtil.PositiveMod(angle, 360d) / 360d, 60, 26) |
                encodeFraction(widthRatio, 50, 20) | encodeFraction(stemWidthRatio, 50, 14) |
                encodeFraction(stemLengthRatio, 50, 8);
        }

        public static int ArrowShape(double angle, double widthRatio, double stemWidthRatio)
        {
            return ArrowShape(angle, widthRatio, stemWidthRatio, 0.5);
        }

        public static int ArrowShape(double angle, double widthRatio)
        {
            return ArrowShape(angle, widthRatio, 0.5, 0.5);
        }

        public static int ArrowShape(double angle)
        {
            return ArrowShape(angle, 1, 0.5, 0.5);
        }

        public static int ArrowShape()
        {
            // Angle 0 points the tip at (0, 1000), with full head width and a stem half as wide
            // and half as long.
            return ArrowShape(0, 1, 0.5, 0.5);
        }

        private static int encodeFraction(double value, int scale, int shift)
        {
            // Out-of-range ratios are clamped to 0..1 first, so after rounding the field is at
            // most the scale and fits six bits.
            return (int)Charting.MathUtil.Round(Charting.MathUtil.Clamp(0d, value, 1d) * scale) << shift;
        }

        private static double decodeFraction(int bits, int scale, int shift)
        {
            // The & 63 mask strips sign extension and neighbouring fields.
            return (double)((bits >> shift) & 63) / scale;
        }

        //
        // Shape geometry generators
        //
        private static int[] regularPolygon(int sides, double startAngle, double radius)
        {
            // Places the vertices on a circle of radius radius * 500 around (0, 500), the first at
            // (0, 500 + radius) before startAngle; with 5 sides the second vertex lands at (476,
            // 655).
            if (sides < 3) return defaultGeometry;

            radius *= 500;
            int[] pointX = new int[sides * 2];
            for (int i = 0; i < pointX.Length; i += 2) {
                // i steps by 2 through the coordinate array, so theta = 2 * pi * (i / 2) / sides
                // plus the start angle.
                double theta = Math.PI * i / sides + startAngle;
                pointX[i] = (int)Charting.MathUtil.Round(radius * Math.Sin(theta));
                pointX[i + 1] = 500 + (int)Charting.MathUtil.Round(radius * Math.Cos(theta));
            }
            return pointX;
        }

        private static int[] polygonGeometry(int sides)
        {
            // Three and four sides use the fixed triangle and diamond tables; other counts are
            // generated with the first vertex at (0, 1000).
            switch (sides) {
            case 3: return triangleGeometry;
            case 4: return diamondGeometry;
            default: return regularPolygon(sides, 0, 1);
            }
        }

        private static int[] polygon2Geometry(int sides)
        {
            switch (sides) {
            case 3: return invertedTriangleGeometry;
            case 4: return squareGeometry;
            // Rotating by half a step puts an edge midpoint where polygonGeometry has a vertex,
            // matching the inverted triangle and square tables used for 3 and 4.
            default: return regularPolygon(sides, Math.PI / sides, 1);
            }
        }

        private static int[] starGeometry(int sides, double innerRadius)
        {
            // Generates 2 * sides vertices alternating radius 500 and innerRadius * 500, each
            // inner one pi / sides after its outer one.
            if (sides < 3) return defaultGeometry;

            innerRadius *= 500;
            int[] pointX = new int[sides * 4];
            for (int i = 0; i < pointX.Length; i += 4) {
                // i steps by 4 per outer/inner pair, so theta = 2 * pi * (i / 4) / sides for the
                // outer vertex.
                double theta = Math.PI * i / sides / 2;
                pointX[i] = (int)Charting.MathUtil.Round(500 * Math.Sin(theta));
                pointX[i + 1] = 500 + (int)Charting.MathUtil.Round(500 * Math.Cos(theta));
                theta += Math.PI / sides;
                pointX[i + 2] = (int)Charting.MathUtil.Round(innerRadius * Math.Sin(theta));
                pointX[i + 3] = 500 + (int)Charting.MathUtil.Round(innerRadius * Math.Cos(theta));
            }
            return pointX;
        }

        private static int[] starShapeGeometry(int sides)
        {
            switch (sides) {
            case 3: return star3Geometry;
            case 4: return star4Geometry;
            case 5: return star5Geometry;
            case 6: return star6Geometry;
            case 8: return star8Geometry;
            // Counts without a table, such as 7 or above 8, use inner radius 0.75; counts below 3
            // get defaultGeometry.
            default: return starGeometry(sides, 0.75);
            }
        }

        //
        // Cross Shape
        //
        private static int[] crossGeometry(int width)
        {
            // df is each arm's half-width from the 0..4095 parameter: 2048 gives 250, 4095 gives
            // 500 and 0 gives 0.
            int df = width * 500 / 4095;
            int df1 = 500 - df, f500p = 500 + df;
            int[] pointX = { 0, 0, 0, 0, 0, 0, 500, 0, 500, 0, 0, 0, 0, 1000, 0, 1000, 0, 0, -500, 0, -500, 0,
                0, 0 };

            // The twelve points outline a plus sign starting at (-df, 0) and (df, 0): the vertical
            // arm spans x from -df to df and the horizontal arm spans y from 500 - df to 500 + df.
            pointX[0] = -df;
            pointX[2] = df;
            pointX[4] = df;
            pointX[5] = df1;
            pointX[7] = df1;
            pointX[9] = f500p;
            pointX[10] = df;
            pointX[11] = f500p;
            pointX[12] = df;
            pointX[14] = -df;
            pointX[16] = -df;
            pointX[17] = f500p;
            pointX[19] = f500p;
            pointX[21] = df1;
            pointX[22] = -df;
            pointX[23] = df1;
            return pointX;
        }

        //
        // Cross2 Shape
        //
        private static int[] cross2Geometry(int width)
        {
            // Same half-width rule as crossGeometry; df1 = 500 - df places the corner points of
            // the diagonal arms.
            int df = width * 500 / 4095;
            int df1 = 500 - df;
            int[] pointX = { 0, 0, 0, 0, 0, 0, 500, 0, 0, 500, 500, 0, 0, 1000, 0, 0, 0, 1000, -500, 0, 0, 500,
                -500, 0 };
            // The twelve points outline an X: corners such as (-df1, 0), (df1, 0) and (500, df)
            // lie on the box edges, and notches at (±df, 500), (0, df1) and (0, 1000 - df1) lie on
            // the centre lines.
            pointX[0] = -df1;
            pointX[3] = df1;
            pointX[4] = df1;
            pointX[7] = df;
            pointX[8] = df;
            pointX[11] = 500 + df1;
            pointX[12] = df1;
            pointX[15] = 1000 - df1;
            pointX[16] = -df1;
            pointX[19] = 500 + df1;
            pointX[20] = -df;
            pointX[23] = df;

            return pointX;
        }

        //
        // Arrow Shape
        //
        private static int[] arrowGeometry(double angle, double widthRatio, double stemWidthRatio,
            double stemLengthRatio)
        {
            // Head width is widthRatio * 500, the stem runs from y = 0 to stemLengthRatio * 1000,
            // and the stem width is a fraction of the head width rather than of the box.
            double headWidth = widthRatio * 500;
            double stemLength = 1000 - (1 - stemLengthRatio) * 1000;
            double stemWidth = stemWidthRatio * headWidth;
            double[] stemPoint;

            // A zero head width or zero stem ratio drops points, giving a polygon of four, three
            // or seven vertices, with the tip at (0, 1000) whenever a head is present.
            if (headWidth == 0) {
                if (stemWidthRatio == 0) {
                    double[] s = { 0, stemLength, 0, stemLength, 0, stemLength, 0, stemLength };
                    stemPoint = s;
                }
                else {
                    double[] s = { stemWidth, stemLength, stemWidth, 0, -stemWidth, 0, -stemWidth, stemLength };
                    stemPoint = s;
                }
            }
            else if (stemWidthRatio == 0) {
                double[] s = { 0, 1000, headWidth, stemLength, -headWidth, stemLength };
                stemPoint = s;
            }
            else {
                // Defaults (width 1, stem width 0.5, stem length 0.5) give (0,1000), (500,500),
                // (250,500), (250,0), (-250,0), (-250,500), (-500,500).
                double[] s = { 0, 1000, headWidth, stemLength, stemWidth, stemLength, stemWidth, 0, -stemWidth, 0,
                    -stemWidth, stemLength, -headWidth, stemLength };
                stemPoint = s;
            }

            // Angle 0 skips rotation and fitting; otherwise points rotate about the box centre (0,
            // 500) by the angle in degrees.
            if (angle != 0) {
                angle = Charting.MathUtil.ToRadians(angle);
                double cos = Math.Cos(angle);
                double sin = Math.Sin(angle);
                double maxAbs = 0;
                for (int i = 0; i < stemPoint.Length; i += 2) {
                    double x = stemPoint[i];
                    double y = stemPoint[i + 1] - 500;
                    double t = cos * x + sin * y;
                    y = -sin * x + cos * y;
                    x = t;
                    maxAbs = Math.Max(maxAbs, Math.Max(Math.Abs(x), Math.Abs(y)));
                    stemPoint[i] = x;
                    stemPoint[i + 1] = y;
                }

                // Rotation can push corners out of the ±500 box; at 45 degrees the stem corner
                // (250, 0) moves to about (-177, -530) relative to the centre, so all coordinates
                // scale by 500 / 530.
                if (maxAbs > 500) {
                    double scale = 500 / maxAbs;
                    for (int i = 0; i < stemPoint.Length; ++i)
                        stemPoint[i] *= scale;
                }

                // Shifts y back to the 0..1000 frame only after scaling, so scaling happens about
                // the centre.
                for (int i = 1; i < stemPoint.Length; i += 2)
                    stemPoint[i] += 500;
            }

            // Rounds to integers like the fixed geometry tables.
            int[] pointX = new int[stemPoint.Length];
            for (int i = 0; i < pointX.Length; ++i)
                pointX[i] = (int)Charting.MathUtil.Round(stemPoint[i]);
            return pointX;
        }

        internal static int[] GetShapeGeometry(int shape)
        {
            // Splits a shape code into the 7-bit type and the 12-bit parameter from bits 12-23;
            // fixed shapes return the shared static tables, while cross, arrow and most polygon
            // and star counts return new arrays.
            int type = shape & 127;
            int param = (shape >> 12) & 4095;
            switch (type) {
            case 1: return squareGeometry;
            case 2: return diamondGeometry;
            case 3: return triangleGeometry;
            case 4: return rightTriangleGeometry;
            case 5: return leftTriangleGeometry;
            case 6: return invertedTriangleGeometry;
            // Type 7 gets the two-point defaultGeometry rather than an outline.
            case 7: return defaultGeometry;
            case 10: return flatGeometry;
            case 8: return crossGeometry(param);
            case 9: return cross2Geometry(param);
            case 11: return polygonGeometry(param);
            case 12: return polygon2Geometry(param);
            case 13: return starShapeGeometry(param);
            case 18:
                // The arrow reads its four 6-bit fields from the whole code instead of param and
                // turns the angle fraction back into degrees.
                return arrowGeometry(decodeFraction(shape, 60, 26) * 360, decodeFraction(shape, 50, 20),
                    decodeFraction(shape, 50, 14), decodeFraction(shape, 50, 8));
            // Type 0, the sphere codes 15 to 17 and any unknown type give null.
            default: return null;
            }
        }

        //
        // Tick filters
        //
        private static int encodeFilter(int type, int step, double margin)
        {
            // Type goes in bits 28-31, the margin clamped to 0..1 as 0..4095 in bits 16-27, and
            // the step in the low 16 bits, masked so negative or larger steps wrap;
            // StartOfDayFilter(1, 0.05) stores margin 205 and becomes 0x20CD0001.
            int m = (int)Charting.MathUtil.Round(Charting.MathUtil.Clamp(0d, margin, 1d) * 4095);
            return (type << 28) | (m << 16) | (step & 0xFFFF);
        }

        public static int StartOfSecondFilter(int labelStep, double initialMargin)
        {
            return encodeFilter(SecondFilterId, labelStep, initialMargin);
        }

        public static int StartOfSecondFilter(int labelStep)
        {
            // Default initial margin 0.05 of the period; the parameterless overloads also use step
            // 1.
            return StartOfSecondFilter(labelStep, 0.05);
        }

        public static int StartOfSecondFilter()
        {
            return StartOfSecondFilter(1, 0.05);
        }

        public static int StartOfMinuteFilter(int labelStep, double initialMargin)
        {
            return encodeFilter(MinuteFilterId, labelStep, initialMargin);
        }

        public static int StartOfMinuteFilter(int labelStep)
        {
            return StartOfMinuteFilter(labelStep, 0.05);
        }

        public static int StartOfMinuteFilter()
        {
            return StartOfMinuteFilter(1, 0.05);
        }

        public static int StartOfHourFilter(int labelStep, double initialMargin)
        {
            return encodeFilter(HourFilterId, labelStep, initialMargin);
        }

        public static int StartOfHourFilter(int labelStep)
        {
            return StartOfHourFilter(labelStep, 0.05);
        }

        public static int StartOfHourFilter()
        {
            return StartOfHourFilter(1, 0.05);
        }

        public static int StartOfDayFilter(int labelStep, double initialMargin)
        {
            return encodeFilter(DayFilterId, labelStep, initialMargin);
        }

        public static int StartOfDayFilter(int labelStep)
        {
            return StartOfDayFilter(labelStep, 0.05);
        }

        public static int StartOfDayFilter()
        {
            return StartOfDayFilter(1, 0.05);
        }

        public static int StartOfWeekFilter(int labelStep, double initialMargin)
        {
            return encodeFilter(WeekFilterId, labelStep, initialMargin);
        }

        public static int StartOfWeekFilter(int labelStep)
        {
            return StartOfWeekFilter(labelStep, 0.05);
        }

        public static int StartOfWeekFilter()
        {
            return StartOfWeekFilter(1, 0.05);
        }

        public static int StartOfMonthFilter(int labelStep, double initialMargin)
        {
            return encodeFilter(MonthFilterId, labelStep, initialMargin);
        }

        public static int StartOfMonthFilter(int labelStep)
        {
            return StartOfMonthFilter(labelStep, 0.05);
        }

        public static int StartOfMonthFilter()
        {
            return StartOfMonthFilter(1, 0.05);
        }

        public static int StartOfYearFilter(int labelStep, double initialMargin)
        {
            return encodeFilter(YearFilterId, labelStep, initialMargin);
        }

        public static int StartOfYearFilter(int labelStep)
        {
            return StartOfYearFilter(labelStep, 0.05);
        }

        public static int StartOfYearFilter()
        {
            return StartOfYearFilter(1, 0.05);
        }

        public static int RegularSpacingFilter(int labelStep, double initialMargin)
        {
            // Dividing by 4095 lets encodeFilter's * 4095 recover the whole number, so here the
            // margin field is a starting tick index from 0 to 4095: RegularSpacingFilter(3, 1)
            // keeps ticks 1, 4, 7 and so on.
            return encodeFilter(RegularSpacingFilterId, labelStep, initialMargin / 4095);
        }

        public static int RegularSpacingFilter(int labelStep)
        {
            return RegularSpacingFilter(labelStep, 0);
        }

        public static int RegularSpacingFilter()
        {
            return RegularSpacingFilter(1, 0);
        }

        public static int AllPassFilter()
        {
            // Only the type field is set.
            return encodeFilter(AllPassFilterId, 0, 0);
        }

        public static int NonePassFilter()
        {
            return encodeFilter(NonePassFilterId, 0, 0);
        }

        public static int SelectItemFilter(int item)
        {
            // The item index travels in the step field, so only its low 16 bits survive.
            return encodeFilter(SelectItemFilterId, item, 0);
        }

        internal static double[] ApplyTickFilter(int filter, double[] ticks)
        {
            // Decodes encodeFilter's fields; & 15 removes sign extension for ids of 8 and above,
            // and the margin returns as a fraction, 205 giving about 0.05006.
            int type = (filter >> 28) & 15;
            double margin = ((filter >> 16) & 4095) / 4095.0;
            int step = filter & 0xFFFF;

            switch (type) {
            case SecondFilterId: {
                // Falls back to ArrayMath with the requested step when step is 1 or less or does
                // not divide 60 evenly, e.g. step 7 since 60 / 7 * 7 = 56; here the margin goes in
                // as the raw fraction, whereas the other time filters convert it to seconds.
                if (step <= 1 || 60 / step * step != 60)
                    return new ArrayMath(ticks).selectStartOfSecond(step, margin).replace(MinorTickOnly, NoValue)
                        .result();
                // For a divisor of 60, every second boundary is selected and ticks whose second is
                // not a multiple of step become NoValue, so step 15 keeps seconds 0, 15, 30 and
                // 45.
                double[] result = new ArrayMath(ticks).selectStartOfSecond(1, margin)
                    .replace(MinorTickOnly, NoValue).result();
                for (int i = 0; i < result.Length; ++i) {
                    // NoValue slots are skipped before a CivilDateTime is built from the chart
                    // time.
                    if (result[i] != NoValue && new Charting.CivilDateTime((long)result[i]).Second() % step != 0)
                        result[i] = NoValue;
                }
                return result;
            }
            case MinuteFilterId: {
                // The margin becomes an offset in seconds of a minute: 0.05006 * 60 rounds to 3.
                int offset = (int)Charting.MathUtil.Round(margin * 60);
                if (step <= 1 || 60 / step * step != 60)
                    return new ArrayMath(ticks).selectStartOfMinute(step, offset).replace(MinorTickOnly, NoValue)
                        .result();
                double[] result = new ArrayMath(ticks).selectStartOfMinute(1, offset)
                    .replace(MinorTickOnly, NoValue).result();
                for (int i = 0; i < result.Length; ++i) {
                    if (result[i] != NoValue && new Charting.CivilDateTime((long)result[i]).Minute() % step != 0)
                        result[i] = NoValue;
                }
                return result;
            }
            case HourFilterId: {
                // The offset is in seconds of an hour (0.05006 gives 180) and steps must divide
                // 24: step 6 keeps hours 0, 6, 12 and 18, while step 5 (24 / 5 * 5 = 20) falls
                // back to ArrayMath.
                int offset = (int)Charting.MathUtil.Round(margin * 3600);
                if (step <= 1 || 24 / step * step != 24)
                    return new ArrayMath(ticks).selectStartOfHour(step, offset).replace(MinorTickOnly, NoValue)
                        .result();
                double[] result = new ArrayMath(ticks).selectStartOfHour(1, offset)
                    .replace(MinorTickOnly, NoValue).result();
                for (int i = 0; i < result.Length; ++i) {
                    if (result[i] != NoValue && new Charting.CivilDateTime((long)result[i]).Hour() % step != 0)
                        result[i] = NoValue;
                }
                return result;
            }
            case DayFilterId:
                // Day and week filters always delegate to ArrayMath, with the margin converted to
                // seconds of one or seven days; 0.05006 of a day gives 4325 seconds.
                return new ArrayMath(ticks).selectStartOfDay(step, (int)Charting.MathUtil.Round(margin * 86400))
                    .replace(MinorTickOnly, NoValue).result();
            case WeekFilterId:
                return new ArrayMath(ticks).selectStartOfWeek(step,
                    (int)Charting.MathUtil.Round(margin * 7 * 86400)).replace(MinorTickOnly, NoValue).result();
            case MonthFilterId: {
                // Month offsets use a 31-day period, and steps must divide 12.
                int offset = (int)Charting.MathUtil.Round(margin * 31 * 86400);
                if (step <= 1 || 12 / step * step != 12)
                    return new ArrayMath(ticks).selectStartOfMonth(step, offset).replace(MinorTickOnly, NoValue)
                        .result();
                double[] result = new ArrayMath(ticks).selectStartOfMonth(1, offset)
                    .replace(MinorTickOnly, NoValue).result();
                for (int i = 0; i < result.Length; ++i) {
                    // Months count from 1, so subtracting 1 aligns the steps with the first month:
                    // step 3 keeps months 1, 4, 7 and 10.
                    if (result[i] != NoValue &&
                        (new Charting.CivilDateTime((long)result[i]).Month() - 1) % step != 0)
                        result[i] = NoValue;
                }
                return result;
            }
            case YearFilterId:
                // Year offsets use a 366-day period and always delegate to ArrayMath.
                return new ArrayMath(ticks).selectStartOfYear(step,
                    (int)Charting.MathUtil.Round(margin * 366 * 86400)).replace(MinorTickOnly, NoValue).result();
            case RegularSpacingFilterId: {
                double[] result = new double[ticks.Length];
                Charting.MathUtil.Fill(result, NoValue);
                // Starts at the tick index held in the margin field and copies every step-th tick,
                // leaving the rest NoValue; a start past the end leaves every slot NoValue.
                int i = (int)Charting.MathUtil.Round(margin * 4095);
                while (i < ticks.Length) {
                    result[i] = ticks[i];
                    i += step;
                }
                return result;
            }
            case AllPassFilterId:
                // Returns the input array itself, not a copy.
                return ticks;
            case NonePassFilterId: {
                double[] result = new double[ticks.Length];
                Charting.MathUtil.Fill(result, NoValue);
                return result;
            }
            case SelectItemFilterId: {
                double[] result = new double[ticks.Length];
                Charting.MathUtil.Fill(result, NoValue);
                // Only an in-range item index copies its tick; otherwise the result is all
                // NoValue.
                if (Charting.MathUtil.IsBetween(0, step, result.Length - 1))
                    result[step] = ticks[step];
                return result;
            }
            default:
                // Unknown filter types give null.
                return null;
            }
        }

        public static int PolynomialRegression(int n)
        {
            // The degree is the code itself.
            return n;
        }

        //
        // Characteristics
        //
        public static int getVersion()
        {
            Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            // Packs the executing assembly's version as Major << 24 | Minor << 16 | Build, so
            // fields 2, 1 and 5 give 0x02010005; Revision is dropped.
            return (version.Major << 24) | (version.Minor << 16) | version.Build;
        }

        public static string getDescription()
        {
            return Charting.StringTable.GetMessage(21025);
        }

        public static string getCopyright()
        {
            return Charting.StringTable.GetMessage(22729);
        }

        //
        // Font tests
        //
        public static string testFont(string font, int fontIndex, double fontHeight, double fontWidth, double angle)
        {
            // Returns TTFText.TestFont's text; the shorter overloads default the font index to 0,
            // height and width to 8 and angle to 0, and the parameterless one passes a null font.
            return TTFText.TestFont(font, fontIndex, fontHeight, fontWidth, angle);
        }

        public static string testFont(string font, int fontIndex, double fontHeight, double fontWidth)
        {
            return testFont(font, fontIndex, fontHeight, fontWidth, 0);
        }

        public static string testFont(string font, int fontIndex, double fontHeight)
        {
            return testFont(font, fontIndex, fontHeight, 8, 0);
        }

        public static string testFont(string font, int fontIndex)
        {
            return testFont(font, fontIndex, 8, 8, 0);
        }

        public static string testFont(string font)
        {
            return testFont(font, 0, 8, 8, 0);
        }

        public static string testFont()
        {
            return testFont(null, 0, 8, 8, 0);
        }

        public static string libgTTFTest(string font, int fontIndex, double fontHeight, double fontWidth, double angle)
        {
            // libgTTFTest overloads forward to the matching testFont overloads and share their
            // defaults.
            return testFont(font, fontIndex, fontHeight, fontWidth, angle);
        }

        public static string libgTTFTest(string font, int fontIndex, double fontHeight, double fontWidth)
        {
            return testFont(font, fontIndex, fontHeight, fontWidth);
        }

        public static string libgTTFTest(string font, int fontIndex, double fontHeight)
        {
            return testFont(font, fontIndex, fontHeight);
        }

        public static string libgTTFTest(string font, int fontIndex)
        {
            return testFont(font, fontIndex);
        }

        public static string libgTTFTest(string font)
        {
            return testFont(font);
        }

        public static string libgTTFTest()
        {
            return testFont();
        }

        //
        // Licensing Interface
        //
        /// <summary>
        /// Set the license code for the current session.
        /// </summary>
        /// <param name="licCode">The license code string.</param>
        /// <returns>The result text of the license check.</returns>
        public static string setLicenseCode(string licCode)
        {
            // DrawArea.ValidateLicenseString writes its result text into this builder, which
            // starts with capacity 1024.
            StringBuilder result = new StringBuilder(1024);
            DrawArea.ValidateLicenseString(licCode, result);
            return result.ToString();
        }

        public static bool getLicensed()
        {
            // Returns DrawArea.CheckTrialStatus directly.
            return DrawArea.CheckTrialStatus();
        }

        public static string getBootLog()
        {
            // Returns the report text from DrawArea.BuildErrorReport.
            return DrawArea.BuildErrorReport();
        }

        //
        // Chart time
        //
        public static double chartTime(int y, int m, int d, int h, int n, int s)
        {
            // Chart time is CivilDateTime's TotalSeconds for these calendar fields; getChartYMD,
            // NTime and the tick filters read values back through the same CivilDateTime.
            return new Charting.CivilDateTime(y, m, d, h, n, s).TotalSeconds();
        }

        public static double chartTime(int y, int m, int d)
        {
            // Time-of-day fields default to zero.
            return chartTime(y, m, d, 0, 0, 0);
        }

        public static double chartTime2(int t)
        {
            // t counts seconds after the Unix epoch; ToLocalTime treats this DateTime of
            // unspecified kind as UTC, so the result is that instant's local wall-clock time
            // converted by CTime.
            return CTime(new DateTime(1970, 1, 1).AddSeconds(t).ToLocalTime());
        }

        public static double chartTime(int t)
        {
            return chartTime2(t);
        }

        public static int getChartWeekDay(double t)
        {
            // Whole days since chart time 0, plus one, modulo 7: t = 0 gives 1 and six days later
            // gives 0; at or below -172800 the C# remainder turns negative.
            return (int)((long)(t / 86400 + 1) % 7);
        }

        public static int getChartYMD(double t)
        {
            Charting.CivilDateTime c = new Charting.CivilDateTime((long)t);
            // Packs the date as Year * 10000 + Month * 100 + Day, dropping the time of day.
            return c.Year() * 10000 + c.Month() * 100 + c.Day();
        }

        /// <summary>
        /// Converts time from a DateTime object to chart time.
        /// </summary>
        /// <param name="dt">The DateTime object.</param>
        /// <returns>The chart time corresponding to the specified date and time.</returns>
        public static double CTime(System.DateTime dt) {
            // DateTime.MinValue is taken as a missing value and maps to NoValue.
            if (dt == System.DateTime.MinValue) return NoValue;
            // Milliseconds are added as a fraction of a second; ticks below one millisecond are
            // dropped.
            return chartTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second) + dt.Millisecond / 1000.0;
        }

        /// <summary>
        /// Converts time from a DateTime array to chart time.
        /// </summary>
        /// <param name="dt">An array DateTime objects.</param>
        /// <returns>An array of corresponding chart time.</returns>
        public static double[] CTime(System.DateTime[] dt) {
            // Null gives null; each element goes through the single-value CTime, so MinValue
            // entries become NoValue.
            if (dt == null) return null;
            double[] result = new double[dt.Length];
            for (int i = 0; i < dt.Length; ++i) result[i] = CTime(dt[i]);
            return result;
        }

        public static double[] CTime2(System.DateTime[] dt) {
            return CTime(dt);
        }

        /// <summary>
        /// Converts time from chart time to a DateTime object.
        /// </summary>
        /// <param name="time">The chart time.</param>
        /// <returns>The DateTime object corresponding to the specified chart time.</returns>
        public static System.DateTime NTime(double time) {
            // Splits whole seconds from rounded milliseconds so the DateTime constructor gets
            // integer parts.
            long secs = (long)time;
            int msec = Charting.MathUtil.RoundToInt((time - Math.Floor(time)) * 1000);
            // A fraction that rounds to 1000 ms carries into the next second, keeping the
            // millisecond argument within 0..999.
            if (msec >= 1000) {
                ++secs;
                msec = 0;
            }

            Charting.CivilDateTime c = new Charting.CivilDateTime(secs);
            // The DateTime is built with unspecified kind from the CivilDateTime fields.
            return new System.DateTime(c.Year(), c.Month(), c.Day(), c.Hour(), c.Minute(), c.Second(), msec);
        }

        /// <summary>
        /// Converts time from chart time to a DateTime array.
        /// </summary>
        /// <param name="dt">An array of chart time.</param>
        /// <returns>An array of corresponding DateTime.</returns>
        public static System.DateTime[] NTime(double[] dt) {
            // Null gives null; otherwise each element converts through NTime.
            if (dt == null) return null;
            System.DateTime[] result = new System.DateTime[dt.Length];
            for (int i = 0; i < dt.Length; ++i)
                result[i] = NTime(dt[i]);

            return result;
        }

        public static System.DateTime[] NTime2(double[] dt) {
            return NTime(dt);
        }

        //
        // Color conversions
        //

        /// <summary>
        /// Maps a .Net Framework Color object to the Chart.Color type.
        /// </summary>
        /// <param name="c">The .Net Framework Color object.</param>
        /// <returns>The color represented by the Chart.Color type.</returns>
        public static int CColor(System.Drawing.Color c) {
            // XOR with 0xFF000000 flips the alpha byte: opaque .NET red 0xFFFF0000 becomes
            // 0x00FF0000, and a fully transparent .NET color gets chart alpha 0xFF.
            return c.ToArgb() ^ Transparent;
        }

        /// <summary>
        /// Converts an array of .Net Framework Color object to integer array using the Chart.Color
        /// type.
        /// </summary>
        /// <param name="c">The .Net Framework Color object.</param>
        /// <returns>The colors represented by the integer array using the Chart.Color type.</returns>
        public static int[] CColor(System.Drawing.Color[] c) {
            // Null gives null; elements convert one by one.
            if (c == null) return null;
            int[] result = new int[c.Length];
            for (int i = 0; i < c.Length; ++i)
                result[i] = CColor(c[i]);

            return result;
        }

        public static int[] CColor2(System.Drawing.Color[] c) {
            return CColor(c);
        }

        /// <summary>
        /// Converts a Chart.Color to a .Net Framework Color object.
        /// </summary>
        /// <param name="c">The Chart.Color object.</param>
        /// <returns>The color that corresponds to the Chart.Color type.</returns>
        public static System.Drawing.Color NColor(int c) {
            // XOR undoes itself, so NColor(CColor(c)) restores the same ARGB value; special codes
            // such as DataColor are not resolved and come out as .NET colors with alpha 0.
            return System.Drawing.Color.FromArgb(c ^ Transparent);
        }

        /// <summary>
        /// Converts an array of Chart.Color to an array of .Net Framework Color object.
        /// </summary>
        /// <param name="c">An array of Chart.Color object.</param>
        /// <returns>The array of colors that corresponds to the Chart.Color type.</returns>
        public static System.Drawing.Color[] NColor(int[] c) {
            if (c == null) return null;
            System.Drawing.Color[] result = new System.Drawing.Color[c.Length];
            for (int i = 0; i < c.Length; ++i)
                result[i] = NColor(c[i]);

            return result;
        }

        public static System.Drawing.Color[] NColor2(int[] c) {
            return NColor(c);
        }

        //
        // Search function
        //

        /// <summary>
        /// Performs a binary search for a given value. Interpolates if the exact value
        /// cannot be found.
        /// </summary>
        /// <param name="a">An array of numbers, strings or DateTime's. The data must be sorted.</param>
        /// <param name="v">The value to search for.</param>
        /// <returns>
        /// The index position of the value, or an interpolated position if the value is not found.
        /// Returns -1 for an empty search range.
        /// </returns>
        public static double bSearch(Array a, object v)
        {
            // A null array searches an empty range and gives -1.
            return bSearch2(a, 0, (a != null) ? a.Length : 0, v);
        }

        public static double bSearch(Array a, int startIndex, int len, object v)
        {
            return bSearch2(a, startIndex, len, v);
        }

        public static double bSearch2(Array a, int startIndex, int len, object v)
        {
            if (a == null) return -1;

            // A negative start is raised to 0 and the length is cut to what remains; an empty or
            // out-of-range window gives -1.
            startIndex = Math.Max(0, startIndex);
            if ((len = Math.Min(len, a.Length - startIndex)) <= 0) return -1;

            // Numbers are converted to the array's element type because Array.BinarySearch
            // compares through the elements' own CompareTo, which rejects a boxed value of another
            // numeric type; strings and DateTime pass unchanged.
            if (!(v is string) && !(v is DateTime))
                v = Convert.ChangeType(v, a.GetType().GetElementType());

            int pos = Array.BinarySearch(a, startIndex, len, v);
            // An exact match returns its index; with duplicates, Array.BinarySearch may return any
            // of the equal positions.
            if (pos >= 0) return pos;

            // A negative result is the complement of the index of the first larger element.
            pos = ~pos;
            // Values beyond either end clamp to the last or first index of the window instead of
            // extrapolating.
            if (pos >= startIndex + len) return startIndex + len - 1;
            if (pos <= startIndex) return startIndex;

            if (v is DateTime) {
                long upper = ((DateTime)a.GetValue(pos)).Ticks;
                long lower = ((DateTime)a.GetValue(pos - 1)).Ticks;
                // DateTime values interpolate on Ticks between the two neighbours.
                return pos - ((double)upper - (double)((DateTime)v).Ticks) / (upper - lower);
            }
            // Strings cannot be interpolated, so they land halfway between neighbours.
            if (v is string) return pos - 0.5;

            double upperValue = Convert.ToDouble(a.GetValue(pos));
            // Numbers interpolate linearly: searching 25 in {10, 20, 30} gives insertion point 2
            // and 2 - (30 - 25) / (30 - 20) = 1.5.
            return pos - (upperValue - Convert.ToDouble(v)) / (upperValue - Convert.ToDouble(a.GetValue(pos - 1)));
        }

        /// <summary>
        /// Slices an array into a subarray.
        /// </summary>
        /// <param name="a">The array to be cut.</param>
        /// <param name="startIndex">The start position of the array to be cut.</param>
        /// <param name="len">The length of the array to be cut.</param>
        /// <returns>A new array of the specified length starting at the specified position.</returns>
        public static Array arraySlice(Array a, int startIndex, int len)
        {
            // Start and length are clamped to the array, so a start past the end yields an empty
            // array; a itself must not be null.
            startIndex = Math.Max(0, startIndex);
            len = Math.Max(0, Math.Min(len, a.Length - startIndex));
            // The result keeps the source's element type, and Array.Copy copies the selected
            // elements into it.
            Array result = Array.CreateInstance(a.GetType().GetElementType(), len);
            if (len > 0)
                Array.Copy(a, startIndex, result, 0, len);
            return result;
        }

        /// <summary>
        /// Provides access to internal functions. For debugging purpose only.
        /// </summary>
        /// <param name="cmd">The internal function to execute.</param>
        /// <param name="param">The parameter for the internal function.</param>
        /// <returns>The result text of the command.</returns>
        public static string internalCmd(string cmd, double param)
        {
            // Compares cmd with StringTable texts and runs one of four font diagnostics; param is
            // cast to long or int for the two commands that take an argument.
            if (cmd == Charting.StringTable.GetMessage(22842))
                return Charting.FontRegistry.BuildReport();
            if (cmd == Charting.StringTable.GetMessage(22863))
                return Charting.PathWriter.FontFile.BuildCacheReport();
            if (cmd == Charting.StringTable.GetMessage(22888)) {
                Charting.PathWriter.FontFile.TrimCache((long)param);
                return Charting.StringTable.GetMessage(22923);
            }
            if (cmd == Charting.StringTable.GetMessage(22932)) {
                Charting.PathWriter.FontFile.RemoveStaleEntries((int)param);
                return Charting.StringTable.GetMessage(22923);
            }
            // Unrecognised commands return a fixed StringTable text.
            return Charting.StringTable.GetMessage(22973);
        }
    }
}
