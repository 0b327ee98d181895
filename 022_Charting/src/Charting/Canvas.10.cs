/*
 * Resamples, filters and exports a canvas whose pixels are packed ARGB ints stored row by row at
 * index y * Width + x. ResampleRegion maps each pixel of the inclusive clip rectangle through a
 * PointProjection and samples the source area there. ResampleTo instead rounds six coefficients
 * and hands an AffineGradient to ApplyOperation. The writers serialize Pixels as GIF, PNG, JPEG,
 * BMP or a one-bit packed stream; PNG and BMP choose between a BuildPalette result and direct
 * pixels using compressionMode, transparentIndex and forcePalette. The nested CacheSlot subclasses
 * give a value per coordinate, which FillRow passes through ResolveColor into a row buffer.
 */
namespace Charting
{
    using System;

    using System.IO;

    internal partial class Canvas
    {
        internal int Width;        // width & height of the bitmap
        internal int Height;
        internal int[] Pixels;

        /// <summary>
        /// The clip bounds are inclusive on all four sides: region sizes are right - left + 1,
        /// loops use &lt;=, and a right smaller than left makes the region empty.
        /// </summary>
        int clipLeft;         // bounds of the rectangle of the bitmap
        int clipTop;          // that should be updated
        int clipRight;
        int clipBottom;

        bool interlace;       // whether images are written interlaced
        int transparentIndex;
        bool forcePalette;
        int compressionMode;        // 1 = always write a palette, 2 = never
        /// <summary>
        /// WriteDithered reads this as 0 for plain thresholding, 1 for the 4x4 ordered pattern and
        /// 2 for Floyd-Steinberg error diffusion.
        /// </summary>
        int backgroundIndex;      // dithering algorithm type to use

        /// <summary>
        /// Left and Top of each projected Bounds give the source point, and Right and Bottom,
        /// scaled and raised to at least 1, give the sample extents passed to SampleArea. Targets
        /// whose source point falls off the canvas keep the fill value.
        /// </summary>
        private void ResampleRegion(PointProjection projection, int fill, int operation, double scale)
        {
            var regionWidth = clipRight - clipLeft + 1;
            var regionHeight = clipBottom - clipTop + 1;

            // An empty or inverted clip rectangle returns before any allocation, so Pixels is
            // untouched.
            if(regionWidth <= 0 || regionHeight <= 0)
                return;
            // Results are gathered in a separate buffer and copied back only after every sample is
            // taken, so Pixels is not modified while the loop is still sampling.
            var tempBuffer = new int[regionWidth * regionHeight];
            MathUtil.Fill(tempBuffer, fill);
            for(int y = clipTop; y <= clipBottom; y++)
            {
                // Example: with clip columns 10..19, regionWidth is 10; the pixel at clipTop + 2,
                // clipLeft + 3 lands at buffer index 20 + 3 = 23.
                int r = (y - clipTop) * regionWidth;
                for(int x = clipLeft; x <= clipRight; x++)
                {
                    Bounds pt = projection.Transform(x, y);
                    if(pt.Left >= 0 && pt.Left <= Width - 1 &&
                        pt.Top >= 0 && pt.Top <= Height - 1)
                    {
                        tempBuffer[r + x - clipLeft] = this.SampleArea(
                            pt.Left, pt.Top, operation,
                            Math.Max(1d, scale * pt.Right),
                            Math.Max(1d, scale * pt.Bottom));
                    }
                }
            }

            // Update pixel cache
            if(clipTop == 0 && Height - 1 == clipBottom &&
                clipLeft == 0 && Width - 1 == clipRight)
            {   // A perfect update; the tempBuffer holds exactly what we need.
                // The buffer replaces Pixels by reference instead of being copied, so any other
                // holder of the old array stops seeing updates.
                Pixels = tempBuffer;
            }
            else
            {
                for(int y = clipTop; y <= clipBottom; y++)
                {
                    // r1 is the row offset in the full canvas and r2 the row offset in the region
                    // buffer; only the clip columns are overwritten.
                    int r1 = y * Width;
                    int r2 = (y - clipTop) * regionWidth;
                    for(int x = clipLeft; x <= clipRight; x++)
                        Pixels[r1 + x] = tempBuffer[r2 + x - clipLeft];
                }
            }
        }

        // Fills everything outside the given rectangle with a single value.
        private void FilterRows(int left, int right, int top,
            int bottom, int value)
        {
            // The kept rectangle is inclusive: in rows top through bottom, only the strips before
            // column left and after column right are filled.
            for(int y = top; y <= bottom; y++)
            {
                var rowStart = y * Width;
                MathUtil.Fill(Pixels, rowStart,
                    rowStart + left, value);
                MathUtil.Fill(Pixels, rowStart + right + 1,
                    rowStart + Width, value);
            }

            // Rows above top and rows below bottom are filled whole; when top is 0 or bottom is
            // Height - 1, the matching loop does nothing.
            for(int r = 0; r < top; r++)
            {
                var rowStart = r * Width;
                MathUtil.Fill(Pixels, rowStart,
                    rowStart + Width, value);
            }

            for(int r = bottom + 1; r < Height; r++)
            {
                var rowStart = r * Width;
                MathUtil.Fill(Pixels, rowStart,
                    rowStart + Width, value);
            }
        }

        /// <summary>Samples this canvas through an affine mapping given by
        /// six coefficients and applies the result with the given
        /// operation.</summary>
        internal void ResampleTo(int operation, int fill, double coeff1, double coeff2, double coeff3, double coeff4, double coeff5, double coeff6)
        {
            // Each coefficient is rounded to an int here, so AffineGradient only ever sees
            // whole-number coefficients.
            var value1 = (int)MathUtil.Round(coeff1);
            var value2 = (int)MathUtil.Round(coeff2);
            var value3 = (int)MathUtil.Round(coeff3);
            var value4 = (int)MathUtil.Round(coeff4);
            var value5 = (int)MathUtil.Round(coeff5);
            var value6 = (int)MathUtil.Round(coeff6);

            this.ApplyOperation(operation, new AffineGradient(this, fill, value1, value2, value3, value4, value5, value6));
        }

        /// <summary>Saves this canvas as a GIF image to a given
        /// stream.</summary>
        internal void WriteGif(System.IO.Stream stream)
        {
            // Bytes holds one palette index per pixel, Indices the color table and Count its
            // length. Version, which WriteFrame treats as the transparent palette entry, is passed
            // on as well.
            Canvas.SourceImage palette = this.BuildPalette(true);
            GifLzwEncoder writer = new GifLzwEncoder(stream);
            writer.WriteFrame(palette.Bytes, Width, Height, palette.Indices,
                palette.Count, interlace, 0, palette.Version);
        }

        /// <summary>Saves this canvas as a PNG image with the default
        /// compression level.</summary>
        internal void WriteDefault(System.IO.Stream stream)
        {
            // Level 5 is the compression level the PNG writer receives for the default save.
            this.WriteFrame(stream, 5);
        }

        /// <summary>Saves this canvas as a PNG image to a given
        /// stream with the specified compression level.</summary>
        private void WriteFrame(System.IO.Stream stream, int level)
        {
            PngWriter writer = new PngWriter(stream);

            // b is true when no transparent index is set or a palette is forced. The direct path
            // uses it to pick PNG color type 6 (RGB with alpha) over type 2 (RGB).
            bool b = (transparentIndex == -1 || forcePalette);
            // compressionMode 1 selects the palette path and 2 the direct path; any other value
            // uses a palette only when b is false. Example: mode 0, transparentIndex 5 and
            // forcePalette false give b false, so c is true.
            bool c = compressionMode == 1 || (compressionMode == 2 ? false : !b);
            if(c)
            {
                Canvas.SourceImage palette = this.BuildPalette(compressionMode == 1);
                // A null palette falls through to the direct-pixel branch below instead of
                // failing.
                if(palette == null)
                    c = false;
                else
                {
                    // The bit depth is the smallest allowed PNG depth that holds Count entries: 3
                    // colors give 2 bits, and 17 or more give 8.
                    int ncolors;
                    if(palette.Count <= 2) ncolors = 1;
                    else if(palette.Count <= 4) ncolors = 2;
                    else if(palette.Count <= 16) ncolors = 4;
                    else ncolors = 8;

                    // Color type 3 marks indexed-color pixel data.
                    writer.WriteHeader(Width, Height, ncolors, 3, interlace);
                    writer.WritePalette(palette.Indices, palette.Count);
                    // The transparency table runs up to the Version entry, all opaque except that
                    // entry. Example: Version 3 gives alphas {255, 255, 255, 0}.
                    if(MathUtil.IsBetween(0, palette.Version, 255))
                    {
                        var alphas = new byte[palette.Version + 1];
                        MathUtil.Fill(alphas, (byte)255);
                        alphas[palette.Version] = 0;
                        writer.WriteTransparency(alphas);
                    }
                    writer.WritePixels(palette.Bytes, level);
                    writer.WriteEnd();
                }
            }

            // This branch runs when the mode or transparency rule ruled out a palette, or when
            // BuildPalette returned null.
            if(!c)
            {
                writer.WriteHeader(Width, Height, 8, b ? 6 : 2, interlace);
                if(HasTransparentIndex()) writer.WriteTransparentRgb(transparentIndex);
                writer.WritePixels(Pixels, level);
                writer.WriteEnd();
            }
        }

        /// <summary>Saves this canvas as a JPEG file to a given
        /// stream  with the specified image quality.</summary>
        /// <param name="quality">The JPEG quality to use in the range 0
        /// through 100, where higher values are nicer but take more space.
        /// </param>
        internal void SaveJpeg(System.IO.Stream stream, int quality)
        {
            // Encoders are looked up by MIME type. Without a match, the bitmap is saved with the
            // default JPEG settings and quality is ignored.
            System.Drawing.Imaging.ImageCodecInfo codec = FindEncoder(StringTable.GetMessage(20693));
            if(codec == null)
                this.ToBitmap(false).Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
            else
            {
                System.Drawing.Imaging.EncoderParameters parameters = new System.Drawing.Imaging.EncoderParameters(1);
                // Encoder.Quality takes a long, hence the cast of the int quality.
                parameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
                this.ToBitmap(false).Save(stream, codec, parameters);
            }
        }

        /// <summary>
        /// Linear search with exact, case-sensitive string equality; the first match wins and null
        /// means no installed encoder has that MIME type.
        /// </summary>
        private static System.Drawing.Imaging.ImageCodecInfo FindEncoder(string mimeType)
        {
            var encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
            for(int i = 0; i < encoders.Length; i++)
            {
                if(encoders[i].MimeType == mimeType)
                    return encoders[i];
            }
            return null;
        }

        /// <summary>Saves a two-level (black and white) version of this
        /// canvas to a given <see cref="Stream"/>, one bit per pixel.</summary>
        internal void WriteDithered(System.IO.Stream stream)
        {
            // Dithering patterns
            int[][] bayer = {
                new[] {15, -1, 11, -5},
                new[] {-8, 7, -13, 3},
                new[] {9, -7, 13, -3},
                new[] {-15, 1, -11, 5}
            };

            // Scale to the range of the summed color components
            int r, c;
            // The table is rebuilt on every call, so this scaling never accumulates. Offsets of
            // -15..15 become about -179..179 of the 0..765 summed range; for example, 15 * 382 /
            // 32 = 179 under integer division.
            if(backgroundIndex == 1)
                for(r = 0; r < 4; r++)
                    for(c = 0; c < 4; c++)
                        bayer[r][c] = bayer[r][c] * 382 / 32;

            // The two error rows exist only for Floyd-Steinberg. currLine carries error into
            // pixels still to come on this row, and nextLine into the row below.
            var currLine = (int[])null;
            var nextLine = (int[])null;
            if(backgroundIndex == 2)
            {
                currLine = new int[Width];
                nextLine = new int[Width];
                MathUtil.Fill(nextLine, 0);
            }

            var pixels = new byte[Width * Height];
            for(int i = 0; i < Height; i++)
            {
                int pixrow = i * Width;
                var selectedBayerLine = (int[])null;

                if(backgroundIndex == 1)
                    selectedBayerLine = bayer[i % bayer.Length];
                else if(backgroundIndex == 2)
                {
                    // The rows are swapped rather than reallocated. On the first row, currLine
                    // receives the zero-filled nextLine, so no error is carried in.
                    int[] tempLine = currLine;   // swap
                    currLine = nextLine;
                    nextLine = tempLine;      // clears "currLine" for filling a new nextLine
                    MathUtil.Fill(nextLine, 0);
                }
                for(int j = 0; j < Width; j++)
                {
                    int pixel = pixrow + j;
                    int argb = Pixels[pixel];
                    // q sums red, green and blue into 0..765, and anything above 382 becomes a 1.
                    // Example: mid gray (128, 128, 128) sums to 384 and turns into 1.
                    int q = ((argb >> 16) & 0xff) + ((argb >> 8) & 0xff) + (argb & 0xff);
                    switch(backgroundIndex)
                    {
                    case 0: // no ditherer
                        pixels[pixel] = (q > 382) ? (byte)1 : (byte)0;
                        break;
                    default: // regular
                        // Ordered mode adds the offset for this row and column of the 4x4 pattern
                        // before thresholding.
                        q += selectedBayerLine[j % selectedBayerLine.Length];
                        pixels[pixel] = (q > 382) ? (byte)1 : (byte)0;
                        break;
                    case 2: // floyd-steinberg
                        // Accumulated error is added, then q is clamped to 0..765 so that runs of
                        // error cannot push it out of range.
                        q += currLine[j];
                        if(q < 0)
                            q = 0;
                        else if(q > 255 * 3)
                            q = 255 * 3;
                        pixels[pixel] = (q > 382) ? (byte)1 : (byte)0;
                        // err is the signed difference between q and the level it was rounded to:
                        // 765 for a 1, 0 for a 0.
                        int err = (q > 382) ? q - 255 * 3 : q; // err is in -382..382
                        // The error is spread 7/16 to the right, 3/16 below-left, 5/16 below and
                        // 1/16 below-right, each rounded by + 8 >> 4. Example: err 100 gives 44,
                        // 19, 31 and 6.
                        nextLine[j] += (5 * err + 8) >> 4;
                        if(j > 0)
                            nextLine[j - 1] += (3 * err + 8) >> 4;
                        if(j + 1 < Width)
                        {
                            currLine[j + 1] += (7 * err + 8) >> 4;
                            nextLine[j + 1] += (1 * err + 8) >> 4;
                        }
                        break;
                    }
                }
            }

            // pixels holds one 0 or 1 byte per pixel; Width is passed so the writer knows the row
            // length for packing.
            PackedStreamWriter.WriteBitPacked(stream, pixels, Width);
        }

        /// <summary>Saves this canvas as a BMP image to a given
        /// <see cref="Stream"/>.</summary>
        internal void WriteRaw(System.IO.Stream stream)
        {
            BmpWriter writer = new BmpWriter(stream);
            bool bwMode = false;
            // compressionMode 2 disables the palette. Values 128 and 129 also disable it and set
            // bwMode using the same transparency rule as WriteFrame.
            bool doRegular = (compressionMode != 2);
            if(compressionMode >= 128 && compressionMode <= 129)
            {
                bwMode = (transparentIndex == -1 || forcePalette);
                doRegular = false;
            }

            if(doRegular)
            {
                // A null palette falls back to writing Pixels directly.
                Canvas.SourceImage palette_ = this.BuildPalette(compressionMode == 1);
                if(palette_ == null)
                    doRegular = false;
                else
                    writer.WriteIndexed(palette_.Indices, palette_.Count, palette_.Bytes, Width);
            }

            if(!doRegular)
                writer.WritePixels(Pixels, Width, bwMode);
        }
        #region Palettized images


        /// <summary>
        /// Subclasses supply Sample. FillRow writes xEnd - x results into buffer from offset
        /// onward, each passed through the canvas's ResolveColor together with its coordinates.
        /// </summary>
        internal abstract class CacheSlot
        {
            internal abstract int Sample(int x, int y);

            internal virtual void FillRow
                (Canvas canvas, int x,
                int xEnd, int y, int[] buffer, int offset)
            {
                for(; x < xEnd; x++)
                {   buffer[offset++] = canvas.ResolveColor(
                        Sample(x, y),
                        x, y);
                }
            }
        }


        internal class BlendSampler : Canvas.CacheSlot
        {
            private Canvas image;
            private int startRow;
            private int scale;

            internal BlendSampler(Canvas image, int startRow, int scale)
            {
                this.image = image;
                this.startRow = startRow;
                this.scale = scale;
            }

            /// <summary>
            /// startRow is resolved as a value at (x, y) through ResolveColor, then blended with
            /// the stored scale.
            /// </summary>
            internal override int Sample(int x, int y)
            {   return Blend(image.ResolveColor(startRow, x, y),
                    scale);
            }

            /// <summary>
            /// A color whose alpha byte is 0xFF always yields opaque black. Otherwise, alpha up to
            /// 1024 darkens each channel by alpha / 1024, and larger alpha lightens toward 255.
            /// Negative alpha is treated as 0.
            /// </summary>
            internal static int Blend(int color, int alpha)
            {
                int alphaBits = color & unchecked((int)0xff000000);
                if(alphaBits == unchecked((int)0xff000000))
                    return unchecked((int)0xff000000);
                if(alpha < 0)
                    alpha = 0;
                if(alpha <= 1024)
                { // the computation below only supports alpha in 0..1024
                    int red = (color >> 16) &0xff;
                    int green = (color >> 8) &0xff;
                    int blue = color & 0xff;
                    // Example: red 200 with alpha 512 gives (200 * 512) >> 10 = 100.
                    return (((red * alpha) >> 10) << 16) |
                        (((green * alpha) >> 10) << 8) |
                        ((blue * alpha) >> 10) | alphaBits;
                }
                else
                {
                    // For alpha above 1024, a becomes round(262144 / alpha) and each channel c
                    // becomes 255 - ((255 - c) * a >> 8). Example: alpha 2048 gives a = 128, so
                    // red 200 becomes 255 - 27 = 228. Red and blue are processed together in one
                    // masked int.
                    alpha = (262144 + (alpha >> 1)) / alpha;
                    int redBlue = color & 0x00ff00ff;
                    int green = color & 0x0000ff00;
                    return (0x00ff00ff - (((0x00ff00ff - redBlue) * alpha >> 8) & 0x00ff00ff))
                        | ((0x0000ff00 - ((0x0000ff00 - green) * alpha >> 8)) & 0x0000ff00)
                        | alphaBits;
                }
            }
        }

        // Provides a repeating, consistent pattern of colors
        private class PatternSampler : Canvas.CacheSlot
        {
            private int color;       // returned when pattern is true
            private bool[] pattern;
            private int patternIndex;
            private int lastX, lastY;

            /// <summary>
            /// layout packs four run lengths, one per byte from high to low: on, off, on, off. 0 is
            /// replaced by 0x505, which is five on then five off.
            /// </summary>
            internal PatternSampler(int color, int layout)
            {
                this.color = color;
                // The oversized start index makes the first Sample reset to 0, because it is at
                // least pattern.Length.
                patternIndex = 0x7FFF0000;
                lastX = 0; lastY = 0;
                if(layout == 0)
                    layout = 0x505;
                int p1 = (layout >> 24) & 0xFF;
                int p2 = (layout >> 16) & 0xFF;
                int p3 = (layout >> 8) & 0xFF;
                int p4 = (layout) & 0xFF;

                pattern = new bool[p1 + p2 + p3 + p4];
                int il = 0;
                while(--p1 >= 0)
                    pattern[il++] = true;
                while(--p2 >= 0)
                    pattern[il++] = false;
                while(--p3 >= 0)
                    pattern[il++] = true;
                while(--p4 >= 0)
                    pattern[il++] = false;
            }

            /// <summary>
            /// Each new coordinate advances one step along the pattern, repeating a coordinate
            /// returns the same result, and a jump of more than one in x or y restarts from the
            /// first step. Off steps return opaque black.
            /// </summary>
            internal override int Sample(int x, int y)
            {
                if(lastX != x || lastY != y)
                    patternIndex++;
                if(Math.Abs(lastX - x) > 1 || Math.Abs(lastY - y) > 1
                        || patternIndex >= pattern.Length)
                    patternIndex = 0;       // not adjacent to the previous sample; restart the pattern.
                lastX = x; lastY = y;
                if(pattern[patternIndex] == false)
                    return unchecked((int)0xFf000000);
                return color; // includes alpha
            }
        }

        // Repeats a tile of colors
        private class GradientOperation : Canvas.CacheSlot
        {
            private int[] tiles;
            private int tileHeight, tileWidth;
            private int offsetX, offsetY;

            /// <summary>
            /// Tile sizes outside 1..65535 leave tiles null, and Sample then returns opaque black
            /// for every point.
            /// </summary>
            internal GradientOperation(int[] source, int width, int height, int originX, int originY)
            {
                offsetX = originX; offsetY = originY;
                if(width <= 0 || width >= 65536 ||
                        height <= 0 || height >= 65536)
                {
                    tileWidth = 0;
                    tileHeight = 0;
                    tiles = null;
                }
                else
                {
                    tileWidth = width;
                    tileHeight = height;
                    tiles = MathUtil.Copy(source);
                }

            }

            internal override int Sample(int x, int y)
            {
                if(tiles == null) return unchecked((int)0xFf000000);
                // Coordinates are shifted by the origin and wrapped into the tile. A negative
                // remainder is moved into range: with tileWidth 4, x - offsetX = -1 gives column
                // 3.
                x -= offsetX;
                y -= offsetY;
                var column = x % tileWidth;
                if(column < 0)
                    column += tileWidth;
                var row = y % tileHeight;
                if(row < 0)
                    row += tileHeight;
                var index = row * tileWidth + column;
                return tiles[index];
            }
        }

        private partial class AffineGradient : Canvas.CacheSlot
        {
            private Canvas owner;
            private int baseX, sourceWidth;
            private int offsetX2, offsetX;
            private int gridWidth, gridHeight, gridStep;
        }
        #endregion
    }
}
