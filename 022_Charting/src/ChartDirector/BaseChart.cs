/*
 * Holds the settings shared by every chart type (size, background, wallpaper, frame, rounded
 * corners, drop shadow, palette, fonts, number formats), collects titles, text, lines and tables
 * as draw objects, and renders everything into the Canvas DrawArea. Style is applied lazily:
 * runLayoutOnce calls applyStyle when the draw area is first needed, and after that setSize and
 * setBackground reapply it at once. postProcessing renders the first time by sorting the objects,
 * running layout (legend, then the subclass's LayoutElements), and drawing layers, legend, frame
 * and shadow. Later calls only draw objects appended since. Subclasses supply element layout,
 * legend content, drawing preparation and image maps.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Web.SessionState;
using Charting;

namespace ChartDirector
{
    public abstract class BaseChart
    {
        // Constants
        private const int EXTRA_BORDER = 10;
        private const string DEFAULT_TMP_PATH = "chart";

        /// <summary>
        /// Chart size in pixels, 480 by 360 unless setSize changes it; applyStyle sizes the Canvas
        /// from these, and addTitle and GetPlotMetric read them.
        /// </summary>
        internal int ChartWidth = 480;
        internal int ChartHeight = 360;

        /// <summary>
        /// Drawing surface that every draw object, the legend and the frame render into, and that
        /// the output methods encode.
        /// </summary>
        internal DrawArea Canvas = new DrawArea();
        /// <summary>
        /// Rows of extra fields appended by addExtraField and read back by AddFormattedField.
        /// </summary>
        private DataSeries cpp = new DataSeries();
        /// <summary>
        /// Created on demand by getLegend; while it is null, layoutLegend and postProcessing skip
        /// the legend.
        /// </summary>
        internal LegendBox Legend = null;
        /// <summary>
        /// Set by SetParentChart when the chart sits inside a MultiChart; getAbsOffsetX and
        /// getAbsOffsetY ask it for this chart's position.
        /// </summary>
        internal MultiChart ParentChart = null;

        /// <summary>
        /// Both flags are set before their work runs, so layout and layoutLegend each do their work
        /// at most once per chart.
        /// </summary>
        private bool layoutPerformed = false;   // whether layout has being performed
        private bool legendLayoutPerformed = false; 
                                        // whether layoutLegend has being performed
        private string bgImage = null;  // the wallpaper for the image
        /// <summary>
        /// -1, as set by setWallpaper, makes applyStyle tile the image; a value that
        /// MathUtil.isBetween(1, bgAlign, 9) accepts places a single copy at that alignment
        /// instead.
        /// </summary>
        private int bgAlign = -1;       // where the wallpaper is aligned

        /// <summary>
        /// Once true, setSize and setBackground call applyStyle right away instead of waiting for
        /// runLayoutOnce.
        /// </summary>
        private bool styleTriggered = false; // whether the chart style has been applied or not

        private int defaultBgColor = -1;

        /// <summary>
        /// Thick frame colors; setThickFrame replaces them and postProcessing passes them to
        /// DrawStrokedLine.
        /// </summary>
        private int frameColor = unchecked((int)0xffff0001);
        private int frameInnerEdgeColor = unchecked((int)0xff000000);

        /// <summary>
        /// Color for the area outside the rounded corners, passed either to SetClipBounds or to
        /// DrawFrame, depending on whether a drop shadow is set.
        /// </summary>
        private int rExtColor = 0xffffff;

        /// <summary>
        /// Corner radii in the order top-left, top-right, bottom-right, bottom-left; stored as
        /// given and only bounded against the canvas size in postProcessing.
        /// </summary>
        private int topLeftR;
        private int topRightR;
        private int bottomRightR;
        private int bottomLeftR;

        /// <summary>
        /// Outer edge color of the frame; when it is -1, postProcessing draws the shaded rectangle
        /// with 0xff000000 instead.
        /// </summary>
        private int borderColor = unchecked((int)0xff000000);
        /// <summary>
        /// When this is nonzero, the shaded rectangle is drawn even with a thick frame, and the
        /// thick frame's outer edge color becomes 0xff000000.
        /// </summary>
        private int raisedEffect;

        /// <summary>
        /// Thick frame width in pixels, never negative after setThickFrame; 0 means no thick frame
        /// is drawn.
        /// </summary>
        private int thickFrame = 0;

        /// <summary>
        /// Drop shadow settings. With the default color 0xff000000, postProcessing draws no shadow;
        /// any other color, such as the 0xaaaaaa from setDropShadow(), draws one. Offset and radius
        /// also shift the coordinates in getHTMLImageMap.
        /// </summary>
        private int rShadowColor = unchecked((int)0xff000000);
        private int rShadowXOffset = EXTRA_BORDER;
        private int rShadowYOffset = EXTRA_BORDER;
        private int rShadowRadius = EXTRA_BORDER;

        /// <summary>
        /// Draw objects in the order they were added; postProcessing sorts them before the first
        /// render, and DrawLayers walks them by index.
        /// </summary>
        private ArrayList objs = new ArrayList();
        /// <summary>
        /// Index of the next object DrawLayers will draw; -1 means the chart has not been rendered
        /// yet, which is what makes postProcessing do its full first pass.
        /// </summary>
        private int relayer = -1;

        /// <summary>
        /// Next value handed out by autoColor; it advances on every call, so each call on one chart
        /// returns a different value.
        /// </summary>
        private int autoColorNo = unchecked((int)0xffff0008);

        /// <summary>
        /// Number, date and template formatting settings, changed by setNumberFormat,
        /// setMonthNames, setWeekDayNames and setAMPM and used by formatValue.
        /// </summary>
        internal ValueFormatter Formats = new ValueFormatter();

        /// <summary>
        /// Static and guarded by a lock on the BaseChart type, so temporary file clean-up is
        /// throttled across all charts in the process, not per instance.
        /// </summary>
        private static DateTime lastCleanUpTime = DateTime.MinValue;

        /// <summary>
        /// Hooks each chart type implements: BuildImageMap makes the text for getHTMLImageMap,
        /// LayoutLegendContent runs inside layoutLegend, LayoutElements runs from layout, and
        /// PrepareDrawing runs in postProcessing between the two layer passes.
        /// </summary>
        internal abstract string BuildImageMap(string url, string queryFormat, string extraAttr,
            int offsetX, int offsetY);
        internal abstract void LayoutLegendContent();
        internal abstract void LayoutElements();
        internal abstract void PrepareDrawing();

        internal BaseChart()
        {
            // Loads the default palette from entry 0 through setColors, so palette colors are in
            // place before any caller changes them.
            setColors(Chart.defaultPalette);
        }

        internal void SetParentChart(MultiChart container)
        {
            this.ParentChart = container;
        }
        
        public virtual int getAbsOffsetX()
        {
            // A chart with no parent is at the origin; an embedded one reports where its
            // MultiChart placed it.
            return (ParentChart == null) ? 0 : ParentChart.GetChartOffsetX(this);
        }

        public virtual int getAbsOffsetY()
        {
            return (ParentChart == null) ? 0 : ParentChart.GetChartOffsetY(this);
        }

        public virtual void enableVectorOutput()
        {
        }

        // Set chart size
        public virtual void setSize(int width, int height)
        {
            // Before the style is applied, only the stored size changes; after that, applyStyle
            // resizes the Canvas at once, which also resets its background color and redraws any
            // wallpaper.
            this.ChartWidth = width;
            this.ChartHeight = height;
            if (styleTriggered)
                applyStyle();
        }

        // Get chart width
        public virtual int getWidth()
        {
            return ChartWidth;
        }

        // Get chart height
        public virtual int getHeight()
        {
            return ChartHeight;
        }

        // Set background color, frame color and 3d level
        public virtual void setBackground(int bgColor, int edgeColor,
            int raisedEffect)
        {
            // Passing the constant 0xffff0000 as bgColor leaves the palette unchanged; any other
            // value is stored in palette entry 0xffff0000, the same code applyStyle passes to
            // Canvas.setBgColor and Canvas.setSize.
            if (bgColor != unchecked((int)0xffff0000)) {
                setColor(unchecked((int)0xffff0000), bgColor);
                // defaultBgColor keeps bgColor only when the canvas has no Renderer and the top
                // twelve bits of bgColor equal 0xff8; otherwise it goes back to -1.
                if ((Canvas.Renderer == null) && 
                    ((bgColor & unchecked((int)0xfff00000)) == 
                    unchecked((int)0xff800000)))
                    defaultBgColor = bgColor;
                else
                    defaultBgColor = -1;
            }
            // Edge color and raised effect are stored even when bgColor is skipped, and they take
            // effect in postProcessing.
            this.borderColor = edgeColor;
            this.raisedEffect = raisedEffect;

            if (styleTriggered)
                applyStyle();
        }

        // Backward Compatibility
        public virtual void setBackground(int bgColor, int edgeColor)
        {
            setBackground(bgColor, edgeColor, 0);
        }

        // Backward Compatibility
        public virtual void setBackground(int bgColor)
        {
            // The -1 edge color leads postProcessing to draw the shaded rectangle edge with
            // 0xff000000.
            setBackground(bgColor, -1, 0);
        }

        // Set border color
        public virtual void setBorder(int color)
        {
            this.borderColor =  color;
        }

        // Set round coners
        public virtual void setRoundedFrame(int extColor, int r1, int r2, int r3, int r4)
        {
            // Radii are not checked here; postProcessing bounds each one by half or all of the
            // canvas height and width.
            rExtColor = extColor;
            topLeftR = r1;
            topRightR = r2;
            bottomRightR = r3;
            bottomLeftR = r4;
        }

        public virtual void setRoundedFrame(int extColor, int radius)
        {
            setRoundedFrame(extColor, radius, radius, radius, radius);
        }

        // Backward Compatibility
        public virtual void setRoundedFrame(int extColor)
        {
            setRoundedFrame(extColor, EXTRA_BORDER, EXTRA_BORDER, EXTRA_BORDER, 
                EXTRA_BORDER);
        }

        // Backward Compatibility
        public virtual void setRoundedFrame()
        {
            setRoundedFrame(unchecked((int)0xffffff), EXTRA_BORDER, EXTRA_BORDER, EXTRA_BORDER, 
                EXTRA_BORDER);
        }

        // Show frame as a thick frame
        public virtual void setThickFrame(int thickness, int frameColor, int outerEdgeColor,
            int innerEdgeColor)
        {
            // A negative thickness becomes 0, which turns the thick frame off.
            thickFrame = Math.Max(0, thickness);
            // -1 keeps current values: the outer edge keeps the existing borderColor, and the
            // frame color falls back to borderColor after that update, so setThickFrame(4) paints
            // a 4-pixel frame in the current border color.
            borderColor = (outerEdgeColor == -1) ? borderColor : outerEdgeColor;
            this.frameColor = (frameColor == -1) ? borderColor : frameColor;
            this.frameInnerEdgeColor = (innerEdgeColor == -1) ? frameColor : innerEdgeColor;
        }

        // Backward Compatibility
        public virtual void setThickFrame(int thickness, int frameColor, int outerEdgeColor)
        {
            setThickFrame(thickness, frameColor, outerEdgeColor, -1);
        }

        // Backward Compatibility
        public virtual void setThickFrame(int thickness, int frameColor)
        {
            setThickFrame(thickness, frameColor, -1, -1);
        }

        // Backward Compatibility
        public virtual void setThickFrame(int thickness)
        {
            setThickFrame(thickness, -1, -1, -1);
        }

        // Set drop shadow modes
        public virtual void setDropShadow(int color, int offsetX, int offsetY,
            int blurRadius)
        {
            // int.MaxValue is the marker the shorter overloads pass to make the vertical offset
            // equal the horizontal one, so setDropShadow(c, 7) gives offsets 7 and 7 with blur
            // radius 5.
            if (offsetY == int.MaxValue)
                offsetY = offsetX;
            this.rShadowColor = color;
            this.rShadowXOffset = offsetX;
            this.rShadowYOffset = offsetY;
            this.rShadowRadius = blurRadius;
        }

        // Backward Compatibility
        public virtual void setDropShadow(int color, int offsetX, int offsetY)
        {
            setDropShadow(color, offsetX, offsetY, 5);
        }

        // Backward Compatibility
        public virtual void setDropShadow(int color, int offsetX)
        {
            setDropShadow(color, offsetX, int.MaxValue, 5);
        }

        // Backward Compatibility
        public virtual void setDropShadow(int color)
        {
            setDropShadow(color, 5, int.MaxValue, 5);
        }

        // Backward Compatibility
        public virtual void setDropShadow()
        {
            setDropShadow(0xaaaaaa, 5, int.MaxValue, 5);
        }

        /// <summary>
        /// Looks up a position or radius by code: the bits above the low byte choose a group, and
        /// the low byte chooses a member. Group 0x100 gives the stored corner radii (low byte 7, 9,
        /// 3, 1 for top-left, top-right, bottom-right, bottom-left). Group 0x200 gives 0 for 4 and
        /// 8, ChartWidth - 1 for 6, and ChartHeight - 1 for 2. Every other code gives 0, and
        /// subclasses may override.
        /// </summary>
        internal virtual double GetPlotMetric(int coorCode)
        {
            // The 0xffffff00 mask keeps the sign bits, so a negative code matches no group and
            // yields 0.
            switch (coorCode & unchecked((int)0xffffff00))
            {
                case 0x100:
                    switch (coorCode & 0xff)
                    {
                        case 0x7:
                            return topLeftR;
                        case 0x9:
                            return topRightR;
                        case 0x3:
                            return bottomRightR;
                        case 0x1:
                            return bottomLeftR;
                        default:
                            return 0;
                    }
                // For example, 518 is 0x206 and gives 479 for the default 480-pixel width, while
                // 514 is 0x202 and gives 359.
                case 0x200:
                    switch (coorCode & 0xff)
                    {
                        case 0x4:
                        case 0x8:
                            return 0;
                        case 0x6:
                            return ChartWidth - 1;
                        case 0x2:
                            return ChartHeight - 1;
                        default:
                            return 0;
                    }
                default:
                    return 0;
            }
        }

        // Set wallpaper of the image
        public virtual void setWallpaper(string img)
        {
            // The image is only painted when applyStyle runs, so a wallpaper set after the first
            // layout shows only if setSize or setBackground is called again; the same holds for
            // setBgImage.
            bgImage = img;
            bgAlign = -1;
        }

        // Set the background image by specifying one where to align the image
        public virtual void setBgImage(string img, int align)
        {
            bgImage = img;
            bgAlign = align;
        }

        // Convenience method to set the background image to center align
        public virtual void setBgImage(string img)
        {
            setBgImage(img, Chart.Center);
        }

        public virtual void setTransparentColor(int c)
        {
            Canvas.setTransparentColor(c);
        }

        // Set whether use anti-alias text
        public virtual void setAntiAlias(bool antiAliasShape, int antiAliasText)
        {
            Canvas.setAntiAlias(antiAliasShape, antiAliasText);
        }

        public virtual void setAntiAlias(bool antiAliasShape)
        {
            setAntiAlias(antiAliasShape, Chart.AutoAntiAlias);
        }

        public virtual void setAntiAlias()
        {
            setAntiAlias(true, Chart.AutoAntiAlias);
        }

        // Obsolete
        public virtual void setSearchPath(string path)
        {
            Canvas.setSearchPath(path);
        }

        // Add a title at a specified position
        public virtual TextBox addTitle(int alignment, string text, string font,
            double fontSize, int fontColor, int bgColor, int edgeColor)
        {
            // use the default font. 
            if ((font == null) || (font.Length == 0))
                font = StringTable.GetMessage(21065); 

            // Create a title box
            TextBox t = new TitleTextBox(Canvas, alignment);

            // Position the title box according to the alignment
            switch (alignment) {
            // Bottom titles are anchored at the last pixel row and span the full chart width.
            case Chart.BottomLeft:
            case Chart.BottomCenter:
            case Chart.BottomRight:
                t = setText(t, 0, ChartHeight - 1, text, font, fontSize, fontColor, alignment, 0, false);
                t.setSize(ChartWidth, 0);
                break;
            // Side titles are rotated 90 degrees, anchored at the left edge or, for Right, at the
            // last pixel column, and span the full chart height.
            case Chart.Left:
                t = setText(t, 0, 0, text, font, fontSize, fontColor, Chart.Left, 90, false);
                t.setSize(0, ChartHeight);
                break;
            case Chart.Right:
                t = setText(t, ChartWidth - 1, 0, text, font, fontSize, fontColor, Chart.Right, 90, false);
                t.setSize(0, ChartHeight);
                break;
            // A centered title sits at the chart midpoint with no size set, and it is the one
            // alignment that is not given this chart as its container below.
            case Chart.Center:
                t = setText(t, ChartWidth / 2, ChartHeight / 2, text, font, fontSize, fontColor, Chart.Center, 0, false);
                break;
            // Top alignments and any other value start at the top-left corner and span the full
            // width; the alignment itself is still passed to the box.
            default:
                t = setText(t, 0, 0, text, font, fontSize, fontColor, alignment, 0, false);
                t.setSize(ChartWidth, 0);
                break;
            }
            
            // Set the background and border color
            t.setBackground(bgColor, edgeColor);

            // Return the title object
            if (alignment != Chart.Center)
                t.setContainer(this);
            return t;
        }

        // Backward Compatibility
        public virtual TextBox addTitle(int alignment, string text, string font,
            double fontSize, int fontColor, int bgColor)
        {
            // Overloads without colors use 0xff000000 for the background and edge and 0xffff0002
            // for the font; without a size they use 12 points.
            return addTitle(alignment, text, font, fontSize, fontColor, bgColor, unchecked((int)0xff000000));
        }

        // Backward Compatibility
        public virtual TextBox addTitle(int alignment, string text, string font,
            double fontSize, int fontColor)
        {
            return addTitle(alignment, text, font, fontSize, fontColor, unchecked((int)0xff000000), 
                unchecked((int)0xff000000));
        }

        // Backward Compatibility
        public virtual TextBox addTitle(int alignment, string text, string font,
            double fontSize)
        {
            return addTitle(alignment, text, font, fontSize, unchecked((int)0xffff0002), 
                unchecked((int)0xff000000), unchecked((int)0xff000000));
        }

        // Backward Compatibility
        public virtual TextBox addTitle(int alignment, string text, string font)
        {
            return addTitle(alignment, text, font, 12, unchecked((int)0xffff0002), 
                unchecked((int)0xff000000), unchecked((int)0xff000000));
        }

        // Backward Compatibility
        public virtual TextBox addTitle(int alignment, string text)
        {
            // A null font makes the full overload fetch its default font name from the string
            // table.
            return addTitle(alignment, text, null, 12, unchecked((int)0xffff0002), 
                unchecked((int)0xff000000), unchecked((int)0xff000000));
        }

        // Backward Compatibility
        public virtual TextBox addTitle2(int alignment, string text, string font,
            double fontSize, int fontColor, int bgColor, int edgeColor)
        {
            return addTitle(alignment, text, font, fontSize, fontColor, bgColor, 
                edgeColor);
        }

        // Backward Compatibility
        public virtual TextBox addTitle2(int alignment, string text, string font,
            double fontSize, int fontColor, int bgColor)
        {
            return addTitle(alignment, text, font, fontSize, fontColor, bgColor);
        }

        // Backward Compatibility
        public virtual TextBox addTitle2(int alignment, string text, string font,
            double fontSize, int fontColor)
        {
            return addTitle(alignment, text, font, fontSize, fontColor);
        }

        // Backward Compatibility
        public virtual TextBox addTitle2(int alignment, string text, string font,
            double fontSize)
        {
            return addTitle(alignment, text, font, fontSize);
        }

        // Backward Compatibility
        public virtual TextBox addTitle2(int alignment, string text, string font)
        {
            return addTitle(alignment, text, font);
        }

        // Backward Compatibility
        public virtual TextBox addTitle2(int alignment, string text)
        {
            return addTitle(alignment, text);
        }

        // Add a top center title
        public virtual TextBox addTitle(string text, string font, double fontSize,
            int fontColor, int bgColor, int edgeColor)
        {
            return addTitle(Chart.TopCenter, text, font, fontSize, fontColor, bgColor, 
                edgeColor);
        }

        // Backward Compatibility
        public virtual TextBox addTitle(string text, string font, double fontSize,
            int fontColor, int bgColor)
        {
            return addTitle(text, font, fontSize, fontColor, bgColor, unchecked((int)0xff000000));
        }

        // Backward Compatibility
        public virtual TextBox addTitle(string text, string font, double fontSize,
            int fontColor)
        {
            return addTitle(text, font, fontSize, fontColor, unchecked((int)0xff000000), unchecked((int)0xff000000));
        }

        // Backward Compatibility
        public virtual TextBox addTitle(string text, string font, double fontSize)
        {
            return addTitle(text, font, fontSize, unchecked((int)0xffff0002), unchecked((int)0xff000000), 
                unchecked((int)0xff000000));
        }

        // Backward Compatibility
        public virtual TextBox addTitle(string text, string font)
        {
            return addTitle(text, font, 12, unchecked((int)0xffff0002), unchecked((int)0xff000000), 
                unchecked((int)0xff000000));
        }

        // Backward Compatibility
        public virtual TextBox addTitle(string text)
        {
            return addTitle(text, null, 12, unchecked((int)0xffff0002), unchecked((int)0xff000000), 
                unchecked((int)0xff000000));
        }

        // Add a legend box at the specified location
        public virtual LegendBox addLegend2(int x, int y, int noOfCols, string font,
            double fontSize)
        {
            // noOfCols must be between 0 to 1000
            if (!MathUtil.isBetween(0, noOfCols, 1000))
                noOfCols = (noOfCols == Chart.AutoGrid) ? Chart.AutoGrid : 1;

            // Create the LegendBox
            Legend = getLegend();

            // Set position and layout
            Legend.setPos(x, y);
            // noOfCols arrives already checked: when MathUtil.isBetween(0, noOfCols, 1000) rejects
            // it, it becomes 1 unless it was Chart.AutoGrid, which is kept. addLegend passes 1 for
            // vertical and 0 otherwise.
            Legend.setCols(noOfCols);

            // Set font
            Legend.setFontStyle(font);
            Legend.setFontSize(fontSize);

            Legend.setBackground(unchecked((int)0xff000000), unchecked((int)0xffff0001));

            // Because getLegend reuses an existing box, a second addLegend call reconfigures the
            // same legend instead of adding another.
            return Legend;
        }

        // Backward Compatibility
        public virtual LegendBox addLegend2(int x, int y, int noOfCols, string font)
        {
            return addLegend2(x, y, noOfCols, font, 10);
        }

        // Backward Compatibility
        public virtual LegendBox addLegend2(int x, int y, int noOfCols)
        {
            return addLegend2(x, y, noOfCols, null, 10);
        }

        // Add a legend box at the specified location
        public virtual LegendBox addLegend(int x, int y, bool vertical, string font,
            double fontSize)
        {
            // vertical asks for a single column; otherwise 0 columns is passed on.
            if (vertical)
                return addLegend2(x, y, 1, font, fontSize);
            else
                return addLegend2(x, y, 0, font, fontSize);
        }

        // Backward Compatibility
        public virtual LegendBox addLegend(int x, int y, bool vertical, string font)
        {
            return addLegend(x, y, vertical, font, 10);
        }

        // Backward Compatibility
        public virtual LegendBox addLegend(int x, int y, bool vertical)
        {
            return addLegend(x, y, vertical, null, 10);
        }

        // Backward Compatibility
        public virtual LegendBox addLegend(int x, int y)
        {
            return addLegend(x, y, true, null, 10);
        }

        // Get the legend box - create one if does not already exist
        public virtual LegendBox getLegend()
        {
            // On the first call the box is created at position -8388607, -8388607; later calls,
            // including those from addLegend2, return that same box.
            if (Legend == null)
            {
                Legend = new LegendBox();
                Legend.setPos(-8388607, -8388607);
            }

            return Legend;
        }

        // Get the draw area object
        public virtual DrawArea getDrawArea()
        {
            // Applies size, background and wallpaper once before handing out the canvas, but does
            // not lay out or draw any chart elements.
            runLayoutOnce();

            return Canvas;
        }

        // Create a Dynamic Layer
        public virtual DrawArea initDynamicLayer()
        {
            //ensure draw area is built
            makeChart();

            // The chart has already been rendered through makeChart, so the dynamic layer starts
            // from the finished image.
            Canvas.initDynamicLayer();

            return Canvas;
        }

        // Remove a Dynamic Layer
        public virtual void removeDynamicLayer()
        {
            Canvas.removeDynamicLayer();
        }

        // Add a TextBox at a specified position
        public virtual TextBox addText(int x, int y, string text, string font,
            double fontSize, int fontColor, int alignment, double angle, bool vertical)
        {
            // Free text boxes are plain TextBoxImpl2 objects, and setContainer is not called on
            // them as it is for non-centered titles; setText registers them for drawing.
            return setText(new TextBoxImpl2(Canvas), x, y, text, font, fontSize, fontColor,
                alignment, angle, vertical);
        }

        // Backward Compatibility
        public virtual TextBox addText(int x, int y, string text, string font,
            double fontSize, int fontColor, int alignment, double angle)
        {
            return addText(x, y, text, font, fontSize, fontColor, alignment, angle, false);
        }

        // Backward Compatibility
        public virtual TextBox addText(int x, int y, string text, string font,
            double fontSize, int fontColor, int alignment)
        {
            return addText(x, y, text, font, fontSize, fontColor, alignment, 0, false);
        }

        // Backward Compatibility
        public virtual TextBox addText(int x, int y, string text, string font,
            double fontSize, int fontColor)
        {
            return addText(x, y, text, font, fontSize, fontColor, Chart.TopLeft, 0, false);
        }

        // Backward Compatibility
        public virtual TextBox addText(int x, int y, string text, string font,
            double fontSize)
        {
            return addText(x, y, text, font, fontSize, unchecked((int)0xffff0002), Chart.TopLeft, 0, false);
        }

        // Backward Compatibility
        public virtual TextBox addText(int x, int y, string text, string font)
        {
            // Defaults here are 8 points, color 0xffff0002 and top-left alignment, with no
            // rotation.
            return addText(x, y, text, font, 8, unchecked((int)0xffff0002), Chart.TopLeft, 0, false);
        }

        // Backward Compatibility
        public virtual TextBox addText(int x, int y, string text)
        {
            return addText(x, y, text, null, 8, unchecked((int)0xffff0002), Chart.TopLeft, 0, false);
        }

        /// <summary>
        /// Configures a text box and appends it to the draw list, returning the same box; addTitle
        /// and addText share it. The font style is applied last, after position, angle, size,
        /// alignment, color and text.
        /// </summary>
        private TextBox setText(TextBox textbox, int xPos, int yPos, string text,
            string font, double fontSize, int fontColor, int alignment, double angle,
            bool vertical)
        {
            textbox.setPos(xPos, yPos);
            textbox.setFontAngle(angle, vertical);
            textbox.setFontSize(fontSize);
            textbox.setAlignment(alignment);
            textbox.setFontColor(fontColor);
            textbox.setText(text);
            textbox.setFontStyle(font);
            // Registration means the box is drawn during postProcessing in its layer's turn.
            AddDrawObject(textbox);
            return textbox;
        }

        // Add a line at the given position
        public virtual Line addLine(int x1, int y1, int x2, int y2, int color,
            int lineWidth)
        {
            Line line = new Line();
            line.setPos(x1, y1, x2, y2);
            line.setColor(color);
            line.setWidth(lineWidth);
            // Lines go into the same draw list as text and tables and are drawn with them in layer
            // order.
            AddDrawObject(line);
            return line;
        }

        // Backward Compatibility
        public virtual Line addLine(int x1, int y1, int x2, int y2, int color)
        {
            return addLine(x1, y1, x2, y2, color, 1);
        }

        // Backward Compatibility
        public virtual Line addLine(int x1, int y1, int x2, int y2)
        {
            return addLine(x1, y1, x2, y2, unchecked((int)0xffff0001), 1);
        }

        // Add a table at the given position
        public virtual CDMLTable addTable(int x, int y, int alignment, int col, int row)
        {
            CDMLTable table = new CDMLTable(Canvas, col, row);
            table.setPos(x, y, alignment);
            // The table is registered like text and lines, so it is drawn during postProcessing.
            AddDrawObject(table);
            return table;
        }

        public virtual void addExtraField(string[] texts)
        {
            // Each call appends one row to the extra-field store; AddFormattedField later looks
            // values up there by field index and item index.
            cpp.AddStringRow(texts);
        }

        // Add extra fields to the chart for User Defined Dynamic Layer
        public virtual void addExtraField(double[] numbers)
        {
            cpp.AddNumericRow(numbers);
        }

        public virtual void addExtraField(DateTime[] dates)
        {
            // Dates are converted with Chart.CTime and stored as a numeric row.
            addExtraField(Chart.CTime(dates));
        }

        // Backward Compatibility
        public virtual void addExtraField2(double[] numbers)
        {
            addExtraField(numbers);
        }

        // Backward Compatibility
        public virtual void addExtraField2(DateTime[] dates)
        {
            addExtraField(dates);
        }

        internal virtual bool AddFormattedField(TemplateParser parser, ValueFormatter formatter,
            int fieldIndex, int itemIndex, string text)
        {
            // Returns whatever the store reports after writing the requested field into the
            // parser.
            return cpp.WriteValue(parser, formatter, fieldIndex, itemIndex, text);
        }

        // Set the color of a palette entry. 0 is the background palette entry, while 1 or
        // above are the data palette entries.
        public virtual void setColor(int paletteEntry, int color)
        {
            // The canvas takes the arguments in the opposite order: color first, then palette
            // entry.
            Canvas.setColor(color, paletteEntry);
        }

        // Set the colors in a palette
        public virtual void setColors(int paletteEntry, int[] colors)
        {
            Canvas.setColorTable(colors, paletteEntry);
        }

        // Backward Compatibility
        public virtual void setColors2(int paletteEntry, int[] colors)
        {
            setColors(paletteEntry, colors);
        }

        // Set the colors in the default palette
        public virtual void setColors(int[] colors)
        {
            // Starts at entry 0, the same call the constructor makes for the default palette.
            setColors(0, colors);
        }

        // Get the color of a palette entry. 0 is the background palette entry, while 1 or
        // above are the data palette entries.
        public virtual int getColor(int paletteEntry)
        {
            return Canvas.getARGBColor(paletteEntry);
        }

        // Adjust the brightness of a RGB color
        public virtual int adjustBrightness(int c, double brightness)
        {
            return Canvas.adjustBrightness(c, brightness);
        }

        // Return a color that is a halfway between the specified colors
        public virtual int halfColor(int c)
        {
            return Canvas.halfColor(c);
        }

        // Create a unique color
        public virtual int autoColor()
        {
            // Post-increment returns the current value and then advances it: the first call gives
            // 0xffff0008, the next gives 0xffff0009.
            return autoColorNo++;
        }

        public virtual int dashLineColor(int color, int patternCode)
        {
            return Canvas.dashLineColor(color, patternCode);
        }

        public virtual int dashLineColor(int color)
        {
            // The short overload uses pattern code 0x505.
            return dashLineColor(color, 0x505);
        }

        // Create a hatch pattern color from an array of ARGB colors
        public virtual int patternColor(int[] c, int h, int startX, int startY)
        {
            return Canvas.patternColor(c, h, startX, startY);
        }

        public virtual int patternColor(int[] c, int h)
        {
            return patternColor(c, h, 0, 0);
        }

        // Create an image color by tiling an image file
        public virtual int patternColor(string filename, int startX, int startY)
        {
            return Canvas.patternColor(filename, startX, startY);
        }

        public virtual int patternColor(string filename)
        {
            return patternColor(filename, 0, 0);
        }

        // Backward Compatibility
        public virtual int patternColor2(string filename, int startX, int startY)
        {
            return patternColor(filename, startX, startY);
        }

        // Backward Compatibility
        public virtual int patternColor2(string filename)
        {
            return patternColor(filename);
        }

        // Create a rectangular gradient color and specify it scale and origin
        public virtual int gradientColor(int[] c, double angle, double scale, int startX,
            int startY)
        {
            return Canvas.gradientColor(c, angle, scale, startX, startY);
        }

        public virtual int gradientColor(int[] c, double angle, double scale)
        {
            return gradientColor(c, angle, scale, 0, 0);
        }

        public virtual int gradientColor(int[] c, double angle)
        {
            return gradientColor(c, angle, 1, 0, 0);
        }

        public virtual int gradientColor(int[] c)
        {
            // Defaults are angle 90, scale 1 and origin 0, 0.
            return gradientColor(c, 90, 1, 0, 0);
        }

        // Backward Compatibility
        public virtual int gradientColor2(int[] c, double angle, double scale, int startX,
            int startY)
        {
            return gradientColor(c, angle, scale, startX, startY);
        }

        // Backward Compatibility
        public virtual int gradientColor2(int[] c, double angle, double scale)
        {
            return gradientColor(c, angle, scale);
        }

        // Backward Compatibility
        public virtual int gradientColor2(int[] c, double angle)
        {
            return gradientColor(c, angle);
        }

        // Backward Compatibility
        public virtual int gradientColor2(int[] c)
        {
            return gradientColor(c);
        }

        // Create a rectangular gradient color
        public virtual int gradientColor(int startX, int startY, int endX, int endY, int startColor, int endColor)
        {
            return Canvas.gradientColor(startX, startY, endX, endY, startColor, endColor);
        }

        // Create a linear gradient color
        public virtual int linearGradientColor(int startX, int startY, int endX, int endY,
            int startColor, int endColor, bool periodic)
        {
            return Canvas.linearGradientColor(startX, startY, endX, endY, startColor, endColor, periodic);
        }

        public virtual int linearGradientColor(int startX, int startY, int endX, int endY,
            int startColor, int endColor)
        {
            return linearGradientColor(startX, startY, endX, endY, startColor, endColor, false);
        }

        public virtual int linearGradientColor(int startX, int startY, int endX, int endY,
            int[] c, bool periodic)
        {
            return Canvas.linearGradientColor(startX, startY, endX, endY, c, periodic);
        }

        public virtual int linearGradientColor(int startX, int startY, int endX, int endY, int[] c)
        {
            return linearGradientColor(startX, startY, endX, endY, c, false);
        }

        // Backward Compatibility
        public virtual int linearGradientColor2(int startX, int startY, int endX, int endY,
            int[] c, bool periodic)
        {
            return linearGradientColor(startX, startY, endX, endY, c, periodic);
        }

        // Backward Compatibility
        public virtual int linearGradientColor2(int startX, int startY, int endX, int endY, int[] c)
        {
            return linearGradientColor(startX, startY, endX, endY, c);
        }

        // Create a radial gradient color
        public virtual int radialGradientColor(int cx, int cy, int rx, int ry, int startColor,
            int endColor, bool periodic)
        {
            return Canvas.radialGradientColor(cx, cy, rx, ry, startColor, endColor, periodic);
        }

        public virtual int radialGradientColor(int cx, int cy, int rx, int ry, int startColor,
            int endColor)
        {
            return radialGradientColor(cx, cy, rx, ry, startColor, endColor, false);
        }

        public virtual int radialGradientColor(int cx, int cy, int rx, int ry, int[] c,
            bool periodic)
        {
            return Canvas.radialGradientColor(cx, cy, rx, ry, c, periodic);
        }

        public virtual int radialGradientColor(int cx, int cy, int rx, int ry, int[] c)
        {
            return radialGradientColor(cx, cy, rx, ry, c, false);
        }

        // Backward Compatibility
        public virtual int radialGradientColor2(int cx, int cy, int rx, int ry,
            int[] c, bool periodic)
        {
            return radialGradientColor(cx, cy, rx, ry, c, periodic);
        }

        // Backward Compatibility
        public virtual int radialGradientColor2(int cx, int cy, int rx, int ry, int[] c)
        {
            return radialGradientColor(cx, cy, rx, ry, c);
        }

        // Set the 4 default font used by ChartDirector in case a requested font is not available
        // on the system
        public virtual void setDefaultFonts(string normal, string bold, string italic, string boldItalic)
        {
            Canvas.setDefaultFonts(normal, bold, italic, boldItalic);
        }

        // Backward Compatibility
        public virtual void setDefaultFonts(string normal, string bold, string italic)
        {
            setDefaultFonts(normal, bold, italic, null);
        }

        // Backward Compatibility
        public virtual void setDefaultFonts(string normal, string bold)
        {
            setDefaultFonts(normal, bold, null, null);
        }

        // Backward Compatibility
        public virtual void setDefaultFonts(string normal)
        {
            setDefaultFonts(normal, null, null, null);
        }

        // Set the particular font table entry to use the specified font
        public virtual void setFontTable(int index, string font)
        {
            Canvas.setFontTable(index, font);
        }

        // Set the thousand separator and decimal point characters used for formatting
        // numbers.
        public virtual void setNumberFormat(char thousandSeparator, char decimalPointChar, char signChar)
        {
            Formats.setNumberFormat(thousandSeparator, decimalPointChar, signChar);
        }

        // Backward Compatibility
        public virtual void setNumberFormat(char thousandSeparator, char decimalPointChar)
        {
            setNumberFormat(thousandSeparator, decimalPointChar, '-');
        }

        // Backward Compatibility
        public virtual void setNumberFormat(char thousandSeparator)
        {
            setNumberFormat(thousandSeparator, '.', '-');
        }

        // Backward Compatibility
        public virtual void setNumberFormat()
        {
            // Defaults are '~' as the thousands separator, '.' as the decimal point and '-' as the
            // sign.
            setNumberFormat('~', '.', '-');
        }

        // Change the month names in dates to custom language
        public virtual void setMonthNames(string[] names)
        {
            Formats.setMonthNames(names);
        }

        // Change the week day names in dates to custom language. (0 = Sunday, 6 =
        // Saturday).
        public virtual void setWeekDayNames(string[] names)
        {
            Formats.setWeekDayNames(names);
        }

        // Change the 'AM' and 'PM' in dates to custom language.
        public virtual void setAMPM(string AM, string PM)
        {
            Formats.setAMPM(AM, PM);
        }

        /// <summary>
        /// Formats a number with either a plain numeric format or a template. In a template, each
        /// directive equal to string table message 1 has the remainder replaced by the value
        /// formatted with that directive's token value, and ResolveArguments finishes the remaining
        /// arguments with Formats.
        /// </summary>
        public virtual string formatValue(double value, string formatString)
        {
            // A null format string also takes the fast path.
            if (formatString == null || formatString.IndexOf('{') == -1)
            {
                //the formatString does not contain {...} strings, it is just
                //a fast path for normal numeric format string
                return Formats.formatValue(formatString, value);
            }
            else
            {
                TemplateParser ph = new TemplateParser(formatString, 4);

                string token;
                while ((token = ph.ParseDirective()) != null)
                {
                    if (token.Equals(StringTable.GetMessage(1)))
                        ph.ReplaceRemainder(Formats.formatValue(ph.GetTokenValue(), value));
                }

                return ph.ResolveArguments(Formats);
            }
        }

        public virtual string formatValue(DateTime value, string formatString)
        {
            // Dates are turned into numbers with Chart.CTime, so the same format strings serve
            // both.
            return formatValue(Chart.CTime(value), formatString);
        }

        // Perform pre-rendering layout. You can use this method to control the sequence of
        // chart construction.
        public virtual void layout()
        {
            // The flag is set before the calls, so a re-entrant call returns without repeating
            // work; the legend is always laid out before LayoutElements runs.
            if (!layoutPerformed)
            {
                layoutPerformed = true;
                layoutLegend();
                LayoutElements();
            }
        }

        // Perform pre-layouting for legend box only. If you only need the legend box 
        // information, calling this method is faster than calling layout().
        public virtual LegendBox layoutLegend()
        {
            // Runs at most once: it applies the style so the canvas exists, lets the subclass fill
            // the legend content, then initializes the legend against the canvas. The returned
            // Legend may be null.
            if (!legendLayoutPerformed)
            {
                legendLayoutPerformed = true;

                //ensure draw area is built
                runLayoutOnce();

                LayoutLegendContent();

                // Legend.init runs only if a legend box exists at this point.
                if (Legend != null)
                    Legend.init(Canvas);
            }

            return Legend;
        }

        // Set the output options
        public virtual void setOutputOptions(string options)
        {
            Canvas.setOutputOptions(options);
        }

        public virtual void setEnableExceptions(bool b)
        {
            Canvas.setEnableExceptions(b);
        }

        //
        //Output Methods
        //

        // Make the chart and save it in a file
        public virtual bool makeChart(string filename)
        {
            // Redraw the chart
            postProcessing();

            // Save the chart
            if (filename != null && filename.Length != 0)
                return Canvas.outImage(filename);
            else
                return true;
        }

        // Get the chart in PNG, GIF, WBMP or JPG format, and return it as a byte array.
        public virtual byte[] makeChart(int format)
        {
            // Redraw the chart
            postProcessing();

            // Return the result
            switch (format)
            {
                // The named Chart format constants and the literal codes 3, 7 and 8 choose their
                // encoders; any code not listed gets PNG.
                case Chart.GIF:
                    return Canvas.outGIF();
                case Chart.JPG:
                    return Canvas.outJPG();
                case 3:
                    return Canvas.outWMP();
                case Chart.BMP:
                    return Canvas.outBMP();
                case Chart.SVG:
                    return Canvas.outSVG2();
                case Chart.SVGZ:
                    // SVGZ uses the same SVG writer as SVG, with an extra string argument.
                    return Canvas.outSVG2(StringTable.GetMessage(20828));
                case 8:
                    return Canvas.outAGF2();
                case 7:
                    return Canvas.outPDF2();
                default:
                    return Canvas.outPNG();
            }
        }

        // Backward Compatibility
        public virtual byte[] makeChart2(int format)
        {
            return makeChart(format);
        }

        // Redraw the chart and return the DrawArea object for use with the standard
        // Dynamic Layer API
        public virtual DrawArea makeChart()
        {
            // Redraw the chart
            postProcessing();

            // Return the underlying drawarea
            return Canvas;
        }

        // Backward Compatibility
        public virtual DrawArea makeChart3()
        {
            return makeChart();
        }

        // Draws and saves the chart in a session object.
        public virtual string makeSession(HttpSessionState sess, string name, int imageFormat)
        {
            // The encoded bytes are stored in the session under the caller's name, replacing any
            // earlier image with that name.
            sess[name] = makeChart2(imageFormat);

            // A per-session counter starts at 1 and goes up on every call; it is appended to the
            // returned string, so repeated calls for the same name return different strings.
            sess[StringTable.GetMessage(28508)] = (sess[StringTable.GetMessage(28508)] != null) ?
                ((int)sess[StringTable.GetMessage(28508)]) + 1 : 1;

            // Built from the name, the session ID and the counter; SVG and SVGZ add one more
            // suffix.
            string img = StringTable.GetMessage(28519) + name + StringTable.GetMessage(28528)
                + sess.SessionID + StringTable.GetMessage(28537) + sess[StringTable.GetMessage(28508)];

            if (imageFormat == Chart.SVG || imageFormat == Chart.SVGZ)
                img = img + StringTable.GetMessage(28540);
            return img;
        }

        // Backward Compatibility
        public virtual string makeSession(HttpSessionState sess, string name)
        {
            return makeSession(sess, name, 0);
        }

        // Draws and saves the chart in the filename specified
        public virtual string makeTmpFile(string dirname, int imageFormat, int lifeTime)
        {
            // delete old temporary files if lifeTime > 0 
            bool needCleanUp = lifeTime > 0;
            // Clean-up runs only when lifeTime is positive, and then at most once per min(10,
            // lifeTime) seconds across all charts: with the default 600 a scan happens at most
            // every 10 seconds, and with lifeTime 4 at most every 4.
            if (needCleanUp)
            {
                // check whether it is due for cleaning up (once every 10 seconds)
                lock (typeof(BaseChart))
                {
                    DateTime now = DateTime.Now;
                    System.TimeSpan ts = now.Subtract(lastCleanUpTime);
                    // Math.Abs makes a clock that moved backwards count as elapsed time as well,
                    // so clean-up is not held off until the clock catches up.
                    needCleanUp = Math.Abs(ts.TotalSeconds) > Math.Min(10, lifeTime);
                    // The timestamp is updated inside the lock, so when several requests arrive
                    // together only one of them performs the scan.
                    if (needCleanUp)
                        lastCleanUpTime = DateTime.Now;
                }
            }
            
            if (needCleanUp)
            {
                // Any error while listing or deleting, such as a missing directory or a file still
                // in use, is swallowed, and the chart is still written.
                try
                {
                    foreach (string fileName in Directory.GetFiles(dirname))
                    {
                        // Only names starting with the temporary-file prefix are checked, and each
                        // is deleted when its creation time is more than lifeTime seconds from
                        // now; with 600, any such file older than ten minutes goes.
                        if (Path.GetFileName(fileName).StartsWith(StringTable.GetMessage(28563)))
                        {
                            DateTime now = DateTime.Now;
                            System.TimeSpan ts = now.Subtract(File.GetCreationTime(fileName));
                            if (Math.Abs(ts.TotalSeconds) > lifeTime)
                                File.Delete(fileName);
                        }
                    }
                }
                catch
                { 
                }
            }
                    
            // get a temporary file name
            string filename = StringTable.GetMessage(28563) + Guid.NewGuid().ToString().Replace(StringTable.GetMessage(268), "");
            // The name is the prefix plus a new GUID with some characters removed, followed by an
            // extension chosen from the format; formats not listed get the final extension.
            if (imageFormat == Chart.GIF)
                filename = filename + StringTable.GetMessage(20741);
            else if (imageFormat == Chart.JPG)
                filename = filename + StringTable.GetMessage(20750);
            else if (imageFormat == Chart.BMP)
                filename = filename + StringTable.GetMessage(20799);
            else if (imageFormat == 3)
                filename = filename + StringTable.GetMessage(20779);
            else if (imageFormat == Chart.SVG)
                filename = filename + StringTable.GetMessage(20808);
            else if (imageFormat == Chart.SVGZ)
                filename = filename + StringTable.GetMessage(20817);
            else
                filename = filename + StringTable.GetMessage(20770);

            // save the chart
            if (makeChart(Path.Combine(dirname, filename)))
                return filename;
            else
                return "";
        }

        // Backward Compatibility
        public virtual string makeTmpFile(string dirname, int imageFormat)
        {
            // The default lifetime is 600 seconds.
            return makeTmpFile(dirname, imageFormat, 600);
        }

        // Backward Compatibility
        public virtual string makeTmpFile(string dirname)
        {
            return makeTmpFile(dirname, 0, 600);
        }

        // Draws and save the chart as an Image object
        public virtual System.Drawing.Image makeImage()
        {
            // Redraw the chart
            postProcessing();

            // Convert to Image object
            return Canvas.outImage();
        }

        // Get a description of the position and sizes of the various chart elements.
        public virtual string getChartMetrics()
        {
            // getDrawArea applies the style but neither lays out nor renders, so the values come
            // from GetPlotMetric as it stands at the time of the call.
            StringBuilder buf = new StringBuilder(1024);
            DrawArea d = getDrawArea();
            buf.Append(StringTable.GetMessage(28574)).Append(d.getWidth());
            buf.Append(StringTable.GetMessage(28579)).Append(d.getHeight());

            // With this class's GetPlotMetric, codes 516 (0x204) and 520 (0x208) give 0, and 518
            // (0x206) and 514 (0x202) give ChartWidth - 1 and ChartHeight - 1. A default 480x360
            // chart therefore reports left 0, top 0, width 479 and height 359; an overriding
            // subclass changes these values.
            int plotAreaLeft = (int) GetPlotMetric(516);
            int plotAreaTop = (int) GetPlotMetric(520);
            buf.Append(StringTable.GetMessage(28586)).Append(plotAreaLeft);
            buf.Append(StringTable.GetMessage(28595)).Append(plotAreaTop);
            int plotAreaWidth = (int) GetPlotMetric(518) - plotAreaLeft;
            int plotAreaHeight = (int) GetPlotMetric(514) - plotAreaTop;
            buf.Append(StringTable.GetMessage(28604)).Append(plotAreaWidth);
            buf.Append(StringTable.GetMessage(28613)).Append(plotAreaHeight);
            return buf.ToString();
        }

        //
        // Image map. 
        //

        // Get the WebImage object representing the chart
        public virtual WebImage makeWebImage(int imgFormat)
        {
            // The default timeout is 60 seconds.
            return makeWebImage(imgFormat, 60);
        }

        // Get the WebImage object representing the chart and specifies a timeout
        public virtual WebImage makeWebImage(int imgFormat, int timeout)
        {
            // create the web image
            WebImage webImage = new WebImage();
            // The ID is a new GUID with some characters removed, so every web image gets its own
            // ID.
            webImage.id = Guid.NewGuid().ToString().Replace(StringTable.GetMessage(268), "");
            // DateTime ticks are 100-nanosecond units, so dividing by 10,000,000 gives seconds;
            // adding the timeout in seconds gives the expiry time.
            webImage.timeStamp = DateTime.Now.Ticks / 10000000 + timeout;
            // Rendering happens here, before the size is read, so the getDrawArea call below finds
            // the style already applied.
            webImage.image = makeChart2(imgFormat);

            DrawArea d = getDrawArea();
            webImage.width = d.getWidth();
            webImage.height = d.getHeight();

            // get the plot area coor
            webImage.ViewLeft = (int) GetPlotMetric(516);
            // The view rectangle uses the same plot codes and arithmetic as getChartMetrics.
            webImage.ViewTop = (int) GetPlotMetric(520);
            webImage.ViewWidth = (int) GetPlotMetric(518) - webImage.ViewLeft;
            webImage.ViewHeight = (int) GetPlotMetric(514) - webImage.ViewTop;

            return webImage;
        }

        public virtual WebImage makeWebImage(string url)
        {
            return null;
        }

        // Get the HTML image map text.
        public virtual string getHTMLImageMap(string url, string queryFormat, string extraAttr,
            int offsetX, int offsetY)
        {
            // The map is shifted by how far the shadow blur reaches past its offset on each axis,
            // never by a negative amount: radius 8 with offset 3 adds 5, while the defaults of 10
            // and 10 add 0.
            int kx = Math.Max(0, rShadowRadius - rShadowXOffset);
            int ky = Math.Max(0, rShadowRadius - rShadowYOffset);
            return BuildImageMap(url, queryFormat, extraAttr, offsetX + kx, offsetY + ky);
        }

        // Obsolete
        public virtual string getHTMLImageMap(string url, string queryFormat, string extraAttr)
        {
            return getHTMLImageMap(url, queryFormat, extraAttr, 0, 0);
        }

        // Obsolete
        public virtual string getHTMLImageMap(string url, string queryFormat)
        {
            return getHTMLImageMap(url, queryFormat, null, 0, 0);
        }

        // Obsolete
        public virtual string getHTMLImageMap(string url)
        {
            return getHTMLImageMap(url, null, null, 0, 0);
        }

        /// <summary>
        /// Overrides add properties to the open JSON object; this class writes nothing.
        /// </summary>
        internal virtual void PopulateJsModel(JsonWriter chartModel)
        {
        }

        //
        // JavaScript methods
        //
        public virtual string getJsChartModel(string options)
        {
            // The result is always a single JSON object; without an override it is an empty one.
            JsonWriter chartModel = new JsonWriter();
            chartModel.BeginObject();
            PopulateJsModel(chartModel);
            chartModel.EndObject();
            return chartModel.ToString();
        }

        public virtual string getJsChartModel()
        {
            return getJsChartModel(null);
        }

        internal virtual double[] ReturnValues(double[] v)
        {
            // Returns the given array itself in this class; subclasses may override.
            return v;
        }

        internal virtual string[] ReturnValues(string[] v)
        {
            return v;
        }

        // Add a LayerElement
        internal virtual DrawObj AddDrawObject(DrawObj obj)
        {
            // Appends without sorting; postProcessing orders the list by layer before the first
            // render, and objects added after that are drawn in the order they arrive.
            int i = objs.Add(obj);
            return obj;
        }

        /// <summary>
        /// Draws objects from the saved index onward, stops at the first one whose Layer exceeds
        /// the limit, and saves the next index so a later call continues from there. It relies on
        /// the list being in ascending layer order. The parameter is the layer limit, while the
        /// field of the same name is the position.
        /// </summary>
        internal virtual void DrawLayers(int relayer)
        {
            // On the first call this turns the -1 marker into index 0, which also tells
            // postProcessing that the chart has been rendered.
            this.relayer = Math.Max(0, this.relayer);
            while (this.relayer < objs.Count)
            {
                DrawObj obj = (DrawObj)objs[this.relayer];
                if (obj.Layer > relayer)
                    break;
                obj.Draw(Canvas);
                this.relayer = this.relayer + 1;
            }
        }

        private void postProcessing()
        {
            // Full rendering happens only the first time; later calls, such as a second makeChart,
            // only draw objects appended since then.
            if (relayer < 0)
            {
                // The count is taken before layout so that objects added by layout can be
                // detected.
                int n = objs.Count;
                MathUtil.insertionSort(objs);

                // layout may add more objects, so sort again if necessary
                layout();
                // A second sort happens only when layout added objects.
                if (n < objs.Count)
                    MathUtil.insertionSort(objs);

                // Objects up to layer 4095 are drawn before PrepareDrawing and the legend; higher
                // layers are drawn afterwards, on top of the legend.
                DrawLayers(4095);

                PrepareDrawing();

                //draw the legend box on top
                if (Legend != null)
                    Legend.Draw(Canvas);

                //draw everything
                DrawLayers(int.MaxValue);

                // Works on local copies, so the stored radii stay as they were set.
                int tR1 = topLeftR;
                int tR2 = topRightR;
                int bR1 = bottomRightR;
                int bR2 = bottomLeftR;

                // Need to calculate rounded corner size
                int w = Canvas.getWidth();
                int h = Canvas.getHeight();
                // Each radius is bounded by MathUtil.between to 0 and a limit: half the height if
                // its vertical neighbor corner is rounded, else the full height, and likewise half
                // or full width from its horizontal neighbor, whichever is smaller. Later lines
                // use the already bounded earlier values. On a 480x360 canvas with all radii 10
                // the limit is 180; with only top-left set, its limit is min(360, 480) = 360.
                tR1 = MathUtil.between(0, tR1, Math.Min(bR2 <= 0 ? h : h / 2, tR2
                    <= 0 ? w : w / 2));
                tR2 = MathUtil.between(0, tR2, Math.Min(bR1 <= 0 ? h : h / 2, tR1
                    <= 0 ? w : w / 2));
                bR1 = MathUtil.between(0, bR1, Math.Min(tR2 <= 0 ? h : h / 2, bR2
                    <= 0 ? w : w / 2));
                bR2 = MathUtil.between(0, bR2, Math.Min(tR1 <= 0 ? h : h / 2, bR1
                    <= 0 ? w : w / 2));

                if (thickFrame > 0)
                {
                    // The thick frame's outer edge is borderColor, replaced by 0xff000000 when
                    // raisedEffect is nonzero.
                    Canvas.DrawStrokedLine(0, 0, w - 1, h - 1, tR1, tR2, bR1, bR2, thickFrame, frameColor,
                        raisedEffect!=0? unchecked((int)0xff000000) : borderColor, frameInnerEdgeColor);
                }

                // The shaded rectangle is drawn when there is no thick frame or a raised effect
                // was requested, so both can appear together.
                if (thickFrame <= 0 || raisedEffect != 0)
                {
                    Canvas.DrawShadedRectangle(0, 0, w - 1, h - 1, tR1, tR2, bR1, bR2, (borderColor == -1) ?
                        unchecked((int)0xff000000) : borderColor, unchecked((int)0xff000000), raisedEffect);
                }

                // Without a drop shadow (color 0xff000000), the clip bounds get rExtColor for the
                // area outside the corners; with one, they get 0xff000000, and DrawFrame below
                // receives rExtColor instead.
                Canvas.SetClipBounds(tR1, tR2, bR1, bR2,
                    rShadowColor == unchecked((int)0xff000000) ? rExtColor : unchecked((int)0xff000000));

                if (rShadowColor != unchecked((int)0xff000000))
                {
                    Canvas.DrawFrame(rShadowColor, rShadowXOffset, rShadowYOffset,
                        rShadowRadius, rExtColor);
                }
            }
            else
                DrawLayers(int.MaxValue);
        }

        private void runLayoutOnce()
        {
            // applyStyle runs before the flag is set, so this first call skips its
            // background-color reset.
            if (styleTriggered)
                return;

            applyStyle();
            styleTriggered = true;
        }

        /// <summary>
        /// Sizes the canvas to ChartWidth by ChartHeight and paints the wallpaper; setSize and
        /// setBackground call it again once the style has been triggered.
        /// </summary>
        private void applyStyle()
        {
            // When the style is reapplied, the background color is set before the resize.
            if (styleTriggered)
                Canvas.setBgColor(unchecked((int)0xffff0000));

            Canvas.setSize(ChartWidth, ChartHeight, unchecked((int)0xffff0000));

            // Draw the wallpaper for the image if there is a wallpaper
            if ((bgImage != null) && (0 < bgImage.Length)) 
            {
                // The image is loaded into a sub area; if load returns false, nothing is painted.
                DrawArea d = Canvas.CreateSubArea(1, 1);
                if (d.load(bgImage) == true)
                {
                    // Align the wallpaper if an alignment is given, otherwise tile it
                    if (MathUtil.isBetween(1, bgAlign, 9))
                        Canvas.merge(d, DrawArea.getPartX(ChartWidth, bgAlign), DrawArea.getPartY(ChartHeight,
                            bgAlign), bgAlign, 0);
                    else
                        Canvas.tile(d, 0);
                }
            }
        }

        /// <summary>
        /// Title box that remembers its alignment and, for negative positions, moves the adjusted
        /// value further by the thick frame width.
        /// </summary>
        private class TitleTextBox : TextBoxImpl2
        {
            private int alignment;

            internal TitleTextBox(DrawArea d, int alignment) : base(d)
            {
                this.alignment = alignment;
            }

            internal override int AdjustPosition(int pos, int side)
            {
                int ret = base.AdjustPosition(pos, side);
                // The base result is used unchanged for non-negative positions, when gv is null,
                // or when its thickFrame is 0.
                if (pos >= 0 || gv == null || gv.thickFrame == 0)
                    return ret;

                // Keep the title clear of the thick frame
                switch (alignment)
                {
                    case Chart.TopLeft:
                    case Chart.TopCenter:
                    case Chart.TopRight:
                        // For top titles, sides other than 2 move by the frame thickness and side
                        // 2 by one pixel; with thickFrame 5, a base result r becomes r + 5 or r +
                        // 1.
                        if (side != 2)
                            ret += gv.thickFrame;
                        else
                            ret++;
                        break;
                    // Left, right and bottom titles each skip one side (1, 3 and 0 respectively)
                    // and add the thickness on the others; Center and any other alignment leave
                    // the result unchanged.
                    case Chart.Left:
                        if (side != 1)
                            ret += gv.thickFrame;
                        break;
                    case Chart.Right:
                        if (side != 3)
                            ret += gv.thickFrame;
                        break;
                    case Chart.BottomLeft:
                    case Chart.BottomCenter:
                    case Chart.BottomRight:
                        if (side != 0)
                            ret += gv.thickFrame;
                        break;
                }
                return ret;
            }
        }
    }
}
