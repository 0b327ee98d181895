using System;
using ChartDirector;

namespace Charting
{
    /// <summary>
    /// Renders a chart symbol. The symbol can be a built-in shape, a custom polygon, an image loaded
    /// from a file or an existing drawing surface.
    /// </summary>
    internal class ShapeRenderer
    {
        // Shape codes
        private const int SquareShape = 1;
        private const int CircleShape = 7;
        private const int CrossShape = 8;
        private const int Cross2Shape = 9;
        private const int CustomShape = 14;
        private const int GlassSphereShape = 15;
        private const int GlassSphere2Shape = 16;
        private const int SolidSphereShape = 17;

        // Special colors and alignment
        private const int SameAsMainColor = -65529;
        private const int Transparent = -16777216;
        private const int CenterAlignment = 5;

        private DrawArea target;
        private DrawArea cachedImage;
        private string sourcePath;
        private int shape;
        private int[] polygon;
        private int width;
        private int height;
        private int fillColor;
        private int edgeColor;
        private int lineWidth;

        public ShapeRenderer()
        {
        }

        /// <summary>
        /// Clears the symbol source.
        /// </summary>
        private void Reset()
        {
            target = null;
            cachedImage = null;
            sourcePath = null;
            shape = 0;
            polygon = null;
        }

        /// <summary>
        /// Uses an image file as the symbol.
        /// </summary>
        internal void SetSource(string path)
        {
            Reset();
            sourcePath = path;
        }

        /// <summary>
        /// Uses an existing drawing surface as the symbol.
        /// </summary>
        internal void SetTarget(DrawArea area)
        {
            Reset();
            target = area;
        }

        /// <summary>
        /// Uses a built-in shape as the symbol.
        /// </summary>
        internal void ConfigureLayout(int shapeType, int shapeWidth, int shapeHeight, int fill, int edge,
            int edgeWidth)
        {
            Reset();
            shape = shapeType;
            width = shapeWidth;
            height = shapeHeight;
            fillColor = fill;
            edgeColor = edge;
            // Negative edge widths are clamped to 0, which draws no border.
            lineWidth = Math.Max(0, edgeWidth);
        }

        /// <summary>
        /// Uses a built-in shape of equal width and height as the symbol.
        /// </summary>
        internal void ConfigureLayout(int shapeType, int size, int fill, int edge, int edgeWidth)
        {
            ConfigureLayout(shapeType, size, size, fill, edge, edgeWidth);
        }

        /// <summary>
        /// Uses a custom polygon as the symbol.
        /// </summary>
        internal void ConfigureLayout(int[] points, int size, int fill, int edge)
        {
            // Custom polygons always get a 1-pixel edge. polygon is set after the call because the
            // call's own Reset clears it.
            ConfigureLayout(CustomShape, size, fill, edge, 1);
            polygon = points;
        }

        /// <summary>
        /// Creates the surface that holds the pre-rendered symbol.
        /// </summary>
        internal void Initialize(DrawArea area)
        {
            // An existing surface is used as it is, so no cache is built.
            if (target != null)
                return;

            // A built-in shape wins over a file path, although Reset normally leaves only one of
            // them set.
            if (shape != 0)
            {
                if (shape == CircleShape || shape == CrossShape || shape == SolidSphereShape ||
                    shape == GlassSphereShape || shape == GlassSphere2Shape)
                {
                    // Sizes are forced odd so these shapes have a centre pixel, e.g. 10 becomes
                    // 11. The stored size changes, so DrawAt with w = 10 no longer matches the
                    // cache and draws directly.
                    if (width % 2 == 0)
                        width++;
                    if (height % 2 == 0)
                        height++;
                }
                cachedImage = area.CreateSubArea(width, height);
                return;
            }

            if (!string.IsNullOrEmpty(sourcePath))
            {
                // Starts at 1 x 1; load fills the surface from the file.
                cachedImage = area.CreateSubArea(1, 1);
                cachedImage.load(sourcePath);
            }
        }

        /// <summary>
        /// Resolves the default colors and renders the shape into the cached surface.
        /// </summary>
        internal void ApplyColors(DrawArea area, int defaultFill, int defaultEdge)
        {
            // -1 means "use the chart default". The resolved value replaces it, so defaults are
            // looked up only on the first call.
            if (fillColor == -1)
                fillColor = area.getARGBColor(defaultFill);
            if (edgeColor == -1)
                edgeColor = area.getARGBColor(defaultEdge);

            // Needs Initialize to have run first, because cachedImage is created there. Image-file
            // symbols have nothing to render.
            if (target == null && shape != 0)
                RenderShape(cachedImage, 0, 0, width, height);
        }

        /// <summary>
        /// Gets the surface that holds the symbol.
        /// </summary>
        internal DrawArea GetTarget()
        {
            return (target != null) ? target : cachedImage;
        }

        /// <summary>
        /// Draws the symbol centered at the given point with the given size.
        /// </summary>
        internal void DrawAt(DrawArea area, int x, int y, int w, int h)
        {
            if (w <= 0 || h <= 0)
                return;

            // A supplied surface wins over every other source and is scaled to w x h.
            if (target != null)
            {
                target.clone(area, x, y, CenterAlignment, w, h);
                return;
            }

            if (shape == 0 && cachedImage != null)
            {
                cachedImage.clone(area, x, y, CenterAlignment, w, h);
                return;
            }

            if (shape != 0)
            {
                // The cached image can be reused if the size is the same and the colors do not
                // depend on the position.
                if (w == width && h == height && !area.IsDynamicColor(fillColor) &&
                    (edgeColor == SameAsMainColor || !area.IsDynamicColor(edgeColor)))
                {
                    cachedImage.clone(area, x, y, CenterAlignment);
                    return;
                }
                // The shape is drawn straight onto the chart, with its top-left corner placed so
                // that (x, y) is the centre.
                RenderShape(area, x - w / 2, y - h / 2, w, h);
            }
        }

        /// <summary>
        /// Draws the shape while preserving the main color of the surface.
        /// </summary>
        private void RenderShape(DrawArea area, int x, int y, int w, int h)
        {
            // The sphere shapes overwrite the SameAsMainColor palette entry. Restoring it
            // afterwards keeps the surface's own main colour for later drawing.
            int savedColor = area.getARGBColor(SameAsMainColor);
            DrawShape(area, x, y, w, h);
            area.SetPaletteColor(savedColor, SameAsMainColor);
        }

        /// <summary>
        /// Draws the shape into the given rectangle.
        /// </summary>
        private void DrawShape(DrawArea area, int x, int y, int w, int h)
        {
            int fill = fillColor;
            int edge = edgeColor;

            if (shape == CrossShape)
            {
                // Using halfW * 2 keeps both arms the same length around the centre, e.g. w = 11
                // gives halfW = 5 and an arm from 0 to 10.
                int halfW = w / 2;
                int halfH = h / 2;
                area.line(x + halfW, y, x + halfW, y + halfH * 2, fill, lineWidth);
                area.line(x, y + halfH, x + halfW * 2, y + halfH, fill, lineWidth);
                return;
            }

            if (shape == Cross2Shape)
            {
                // The diagonals run corner to corner inside the w x h box, with inclusive end
                // pixels.
                area.line(x, y, x + w - 1, y + h - 1, fill, lineWidth);
                area.line(x, y + h - 1, x + w - 1, y, fill, lineWidth);
                return;
            }

            if (shape == GlassSphereShape)
            {
                int rx = w / 2;
                int ry = h / 2;
                int baseColor = area.RadialLightingColor(new int[] { 0, 1024, 208, 1024, 256, 640 }, null,
                    fill, x + rx, y + ry, rx, ry);
                int sphereColor = area.RadialLightingColor(new int[] { 0, 1024, 256, 512 }, null,
                    baseColor, x + rx, y + ry + ry / 2, rx * 4 / 5, ry * 3 / 4);
                area.SetPaletteColor(sphereColor, SameAsMainColor);
                area.circle(x + rx, y + ry, rx, ry, sphereColor, sphereColor);

                // Glass highlight on the upper part of the sphere
                int hx = x + rx;
                int hy = y + ry * 6 / 10;
                int hrx = rx * 13 / 20;
                int hry = ry * 5 / 10;
                // Moves the highlight down one pixel when its top would sit exactly on the top
                // edge of the bounding box.
                if (hy - hry == y)
                    hy++;
                int alpha = 64;
                int fillAlpha = (fillColor >> 24) & 0xff;
                // Example: a fill alpha byte of 128 gives 255 - 191 * 127 / 255 = 160. For
                // Transparent the byte is 255, so the highlight gets 255 too.
                if (fillAlpha != 255 || fillColor == Transparent)
                    alpha = 255 - (255 - alpha) * (255 - fillAlpha) / 255;
                int highlight = area.linearGradientColor(0, hy - hry, 0, hy + hry / 2,
                    (alpha << 24) | 0xffffff, Transparent);
                area.DrawEllipse(hx, hy, hrx, hry, 0, 0, highlight, highlight, 1, highlight, true);
                return;
            }

            if (shape == SolidSphereShape)
            {
                int rx = w / 2;
                int ry = h / 2;
                int baseColor = area.RadialLightingColor(new int[] { 0, 1024, 208, 1024, 256, 640 }, null,
                    fill, x + rx, y + ry, rx, ry);
                int sphereColor = area.RadialLightingColor(new int[] { 0, 4096, 256, 512 }, null,
                    baseColor, x + rx, y + ry / 2, rx, ry);
                area.SetPaletteColor(sphereColor, SameAsMainColor);
                area.circle(x + rx, y + ry, rx, ry, sphereColor, sphereColor);
                return;
            }

            if (shape == GlassSphere2Shape)
            {
                int rx = w / 2;
                int ry = h / 2;
                int baseColor = area.RadialLightingColor(
                    new int[] { 0, 1024, 180, 1024, 200, 980, 220, 930, 240, 800, 256, 384 }, null,
                    fill, x + rx, y + ry, rx, ry);
                int sphereColor = area.linearLightingColor(new int[] { 0, 384, 176, 1000, 256, 1280 }, null,
                    baseColor, 0, y, 0, y + 2 * ry);
                area.SetPaletteColor(sphereColor, SameAsMainColor);
                area.circle(x + rx, y + ry, rx, ry, sphereColor, sphereColor);

                // Glass highlight on the upper part of the sphere
                int hx = x + rx;
                int hy = y + ry * 6 / 10;
                int hrx = rx * 13 / 20;
                int hry = ry * 5 / 10;
                // Same one-pixel shift as the glass sphere highlight.
                if (hy - hry == y)
                    hy++;
                int alpha = 64;
                int fillAlpha = (fillColor >> 24) & 0xff;
                // Same alpha blend as the glass sphere above, e.g. 128 gives 160.
                if (fillAlpha != 255 || fillColor == Transparent)
                    alpha = 255 - (255 - alpha) * (255 - fillAlpha) / 255;
                int highlight = area.linearGradientColor(0, hy - hry, 0, hy + hry / 2,
                    (alpha << 24) | 0xffffff, Transparent);
                area.DrawEllipse(hx, hy, hrx, hry, 0, 0, highlight, highlight, 1, highlight, true);
                return;
            }

            if (shape == SquareShape)
            {
                int border = Math.Max(0, lineWidth);
                // With no border, the edge is painted in the fill colour so no outline shows.
                if (border == 0)
                {
                    area.rect(x, y, x + w - 1, y + h - 1, fill, fill);
                    return;
                }
                area.rect(x, y, x + w - 1, y + h - 1, edge, fill, Chart.flatBorder(lineWidth));
                return;
            }

            // All other shapes are drawn from their polygon geometry
            if (polygon == null)
                polygon = Chart.GetShapeGeometry(shape);

            int edgeWidth = Math.Max(0, lineWidth);
            if (edgeWidth == 0)
                edge = fill;

            // Fewer than 6 values means fewer than three points, so an ellipse is drawn instead.
            if (polygon == null || polygon.Length < 6)
            {
                int rx = w / 2;
                int ry = h / 2;
                area.DrawEllipse(x + rx, y + ry, rx, ry, 0, 0, edge, edge, edgeWidth, fill, false, true);
                return;
            }

            // Anchored at the horizontal centre and the bottom edge. A coordinate of 1000 maps to
            // w - 1 pixels, e.g. 10 px when w = 11.
            area.DrawRotatedPolygon(polygon, x + (w - 1) / 2.0, y + h - 1, 0, (w - 1) / 1000.0,
                (h - 1) / 1000.0, edge, fill);
        }
    }
}
