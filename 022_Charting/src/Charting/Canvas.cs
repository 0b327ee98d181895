/*
 * Keeps a canvas as a row-major array of packed colours with a width and height, resizes it,
 * resamples it into another canvas and fills a clip rectangle. SetSize leads through Resample into
 * SetBuffer, and SetBuffer resets the clip to the whole buffer, so any resize clears an earlier
 * SetRegion. FillRegion writes only inside the current clip rectangle. Scale builds a temporary
 * canvas, lets ApplyKernel write the filtered pixels into it through PlotPixel, and then takes
 * over that canvas's buffer and size.
 */
using System;
using System.Collections.Generic;

namespace Charting {

    internal partial class Canvas {
        private const int FixedMin = -8388608;
        private const int FixedHalf = 4194304;
        private const int FixedHalfMinusOne = 4194303;
        private PixelConverter pixelConverter;
        private Canvas parent;
        private bool isDirty;
        internal ArcBuilder State;
        private int bufferLength;
        private double endX;
        private double endY;
        private double offsetX;
        private double offsetY;
        private int cachedSize;
        private int[] nodeData;
        private int[] colBuffer;
        private int bufferCursor;
        private int[] nodeColors;
        private int[] colOffsets;
        private int freeEntryCount;
        private int sampleEnd;
        private int sampleStep;
        private int[] sampleRow;
        /// <summary>
        /// Pixel (x, y) is stored at Pixels[y * Width + x]; Width and Height must always match the
        /// length of Pixels.
        /// </summary>
        internal int Width;
        internal int Height;
        internal int[] Pixels;
        private int lastLeft;
        private int lastTop;
        private int bottomInset;
        private int lastBottom;
        /// <summary>
        /// The four clip bounds are inclusive and are clamped to the buffer by SetRegion.
        /// </summary>
        private int clipLeft;
        private int clipTop;
        private int clipRight;
        private int clipBottom;
        private bool interlace;
        private int transparentIndex;
        private int backgroundColor;
        private bool forcePalette;
        private int frameDelay;
        private bool animated;
        private int compressionMode;
        private int backgroundIndex;
        private byte[] gammaTable;
        private byte[] inverseGammaTable;
        private CacheSlot[] cacheSlots = new CacheSlot[1000];
        internal Dictionary<int, Canvas> Children = new Dictionary<int, Canvas>();
        private int cacheLimit = 140;

        /// <summary>
        /// Width and Height are set to 0 before SetSize, so Resample takes its fresh-buffer branch
        /// and never copies from a Pixels array that is still null.
        /// </summary>
        internal Canvas(PixelConverter converter, Canvas parentCanvas) {
            pixelConverter = converter;
            parent = parentCanvas;
            isDirty = false;
            State = new ArcBuilder();
            interlace = false;
            transparentIndex = -16777216;
            backgroundColor = 16777215;
            forcePalette = false;
            frameDelay = 2;
            animated = true;
            backgroundIndex = 0;
            compressionMode = 0;
            Width = 0;
            Height = 0;
            SetSize(1, 1, -16777216);
            lastLeft = lastTop = bottomInset = lastBottom = 0;
        }

        /// <summary>
        /// Reads one base-36 style digit with no validation: 'f' gives 15, 'B' gives 11 and '7'
        /// gives 7, while 'l' and 'I' read as 1 and 'o' and 'O' read as 0. Characters below '0'
        /// give negative results.
        /// </summary>
        private static int ParseDigit(char digit) {
            if (digit >= 'a') {
                if (digit == 'l') {
                    return 1;
                }
                if (digit == 'o') {
                    return 0;
                }
                return digit - 'a' + 10;
            }
            if (digit >= 'A') {
                if (digit == 'I') {
                    return 1;
                }
                if (digit == 'O') {
                    return 0;
                }
                return digit - 'A' + 10;
            }
            return digit - '0';
        }

        /// <summary>
        /// Clamping to 0..255 keeps filter overshoot, such as 260.4 or -3.2, from spilling into the
        /// next channel when the results are shifted and ORed together.
        /// </summary>
        private static int ToByte(double value) {
            return ImageMath.Clamp(0, (int)ImageMath.Round(value), 255);
        }

        /// <summary>
        /// The clamp to about ±2^30 comes before the cast, so the double-to-int conversion stays
        /// within range.
        /// </summary>
        private static int ToFixed(double value) {
            return (int)ImageMath.Clamp(-1.073741823e+09, value, 1.073741823e+09);
        }

        /// <summary>
        /// Codes 2, 5 and 8 give half the size, codes 3, 6 and 9 give size - 1, and every other
        /// code gives 0. For example, size 7 with code 6 gives 6.
        /// </summary>
        internal static int ComputeDownStep(int size, int alignment) {
            switch (alignment) {
            case 2:
            case 5:
            case 8:
                return size / 2;
            case 3:
            case 6:
            case 9:
                return size - 1;
            default:
                return 0;
            }
        }

        /// <summary>
        /// Groups the codes by three consecutive values: 4 to 6 give half the size and 1 to 3 give
        /// size - 1. For example, size 7 with code 6 gives 3, and code 8 gives 0.
        /// </summary>
        internal static int ComputeUpStep(int size, int alignment) {
            switch (alignment) {
            case 4:
            case 5:
            case 6:
                return size / 2;
            case 1:
            case 2:
            case 3:
                return size - 1;
            default:
                return 0;
            }
        }

        /// <summary>
        /// A kernel type outside 0..13 falls back to the same kernel as type 0.
        /// </summary>
        private static IResampleKernel CreateKernel(int kernelType) {
            switch (kernelType) {
            case 0:
                return default(ResampleKernel0);
            case 1:
                return default(ResampleKernel1);
            case 2:
                return default(ResampleKernel2);
            case 3:
                return default(ResampleKernel3);
            case 4:
                return default(ResampleKernel4);
            case 5:
                return default(ResampleKernel5);
            case 6:
                return default(ResampleKernel6);
            case 7:
                return default(ResampleKernel7);
            case 8:
                return default(ResampleKernel8);
            case 9:
                return default(ResampleKernel9);
            case 10:
                return default(ResampleKernel10);
            case 11:
                return default(ResampleKernel11);
            case 12:
                return default(ResampleKernel12);
            case 13:
                return default(ResampleKernel13);
            default:
                return default(ResampleKernel0);
            }
        }

        internal void Invalidate() {
            isDirty = true;
        }

        /// <summary>
        /// A non-positive width or height becomes 1, so the buffer is never empty.
        /// </summary>
        internal void SetSize(int width, int height, int color) {
            if (width <= 0) {
                width = 1;
            }
            if (height <= 0) {
                height = 1;
            }
            backgroundColor = color;
            Resample(width, height, color);
        }

        /// <summary>
        /// The old image stays anchored at the top-left corner. Only the newly exposed area gets
        /// colours from ResolveColor.
        /// </summary>
        private void Resample(int width, int height, int color) {
            if (width <= 0) {
                width = 1;
            }
            if (height <= 0) {
                height = 1;
            }
            // A buffer of at most 1x1 is treated as holding nothing worth keeping. It is replaced
            // outright, and because SetBuffer has already reset the clip, FillRegion covers the
            // whole new buffer.
            if (Width <= 1 && Height <= 1) {
                SetBuffer(width, height, new int[width * height]);
                FillRegion(color);
                return;
            }
            // Growing from 4x3 to 6x5 works like this: rows 0 to 2 copy 4 pixels each, columns 4
            // and 5 of those rows are resolved below, and rows 3 and 4 are resolved in full.
            int[] buffer = new int[width * height];
            int row = 0;
            while (row < Math.Min(Height, height)) {
                // The source offset uses the old Width and the destination offset uses the new
                // width, because the two strides differ.
                Array.Copy(Pixels, row * Width, buffer, row * width, Math.Min(Width, width));
                row++;
            }
            if (width > Width) {
                int y = 0;
                while (y < Math.Min(height, Height)) {
                    int rowOffset = y * width;
                    for (int x = Width; x < width; x++) {
                        buffer[rowOffset + x] = ResolveColor(color, x, y);
                    }
                    y++;
                }
            }
            if (height > Height) {
                for (int y = Height; y < height; y++) {
                    int rowOffset = y * width;
                    for (int x = 0; x < width; x++) {
                        buffer[rowOffset + x] = ResolveColor(color, x, y);
                    }
                }
            }
            SetBuffer(width, height, buffer);
        }

        /// <summary>
        /// Width and Height must be assigned before SetRegion, because SetRegion clamps the clip
        /// against them.
        /// </summary>
        private void SetBuffer(int width, int height, int[] pixels) {
            Pixels = pixels;
            Width = width;
            Height = height;
            SetRegion(0, 0, width - 1, height - 1);
        }

        /// <summary>
        /// Negative sizes mean the source size is kept. left and top place the output in target,
        /// and the row and column ranges below keep only the output pixels that fall inside target.
        /// For example, a target 100 wide with left -10 and newWidth 50 gives columns 10 to 49.
        /// </summary>
        private void ApplyKernel(Canvas target, int left, int top, int newWidth, int newHeight, int kernelType, double blur) {
            if (newWidth < 0) {
                newWidth = Width;
            }
            if (newHeight < 0) {
                newHeight = Height;
            }
            int rowStart = Math.Max(-top, 0);
            int rowEnd = Math.Min(target.GetHeight() - top, newHeight);
            int colStart = Math.Max(-left, 0);
            int colEnd = Math.Min(target.GetWidth() - left, newWidth);
            if (rowStart >= rowEnd || colStart >= colEnd) {
                return;
            }
            int row, rowOffset, col;
            // When the size is unchanged, no filtering is needed and the pixels are copied
            // straight through PlotPixel.
            if (newWidth == Width && newHeight == Height) {
                for (row = rowStart; row < rowEnd; row++) {
                    rowOffset = row * Width;
                    for (col = colStart; col < colEnd; col++) {
                        target.PlotPixel(col + left, row + top, Pixels[rowOffset + col]);
                    }
                }
                return;
            }
            // Resampling is separable. Horizontal taps are built once per output column, and then
            // each output row is filtered vertically into one accumulator per source column before
            // being filtered horizontally.
            IResampleKernel kernel = CreateKernel(kernelType);
            KernelWeight[][] columnWeights = new KernelWeight[colEnd - colStart][];
            double scaleX = (double)newWidth / (double)Width;
            // When shrinking, the kernel is widened by 1/scale so that every source pixel under an
            // output pixel contributes. For example, 200 to 100 gives scaleX 0.5, filterX 2 and
            // double the support, and output column 10 is centred on source column 20.
            double filterX = scaleX < 1d ? blur / scaleX : blur;
            double supportX = kernel.GetSupport() * filterX;
            int outCol;
            double centerX;
            int firstX, lastX;
            KernelWeight[] weights;
            int x;
            KernelWeight weight;
            for (outCol = colStart; outCol < colEnd; outCol++) {
                centerX = outCol / scaleX;
                firstX = Math.Max(0, (int)Math.Ceiling(centerX - supportX));
                lastX = Math.Min(Width - 1, (int)Math.Floor(centerX + supportX));
                weights = new KernelWeight[lastX - firstX + 1];
                columnWeights[outCol - colStart] = weights;
                for (x = firstX; x <= lastX; x++) {
                    weight = new KernelWeight();
                    weight.Weight = kernel.GetWeight((centerX - x) / filterX);
                    weight.Index = x;
                    weights[x - firstX] = weight;
                }
            }
            double scaleY = (double)newHeight / (double)Height;
            double filterY = scaleY < 1d ? blur / scaleY : blur;
            double supportY = kernel.GetSupport() * filterY;
            PixelAccumulator[] accumulators = new PixelAccumulator[Width];
            int column;
            for (column = 0; column < Width; column++) {
                accumulators[column] = new PixelAccumulator();
            }
            // One vertical tap array is reused for every output row. A window of [c - s, c + s]
            // holds at most floor(2s) + 1 integers, so ceil(s) * 2 + 2 slots always suffice.
            KernelWeight[] rowWeights = new KernelWeight[(int)Math.Ceiling(supportY) * 2 + 2];
            for (int i = 0; i < rowWeights.Length; i++) {
                rowWeights[i] = new KernelWeight();
            }
            for (int outRow = rowStart; outRow < rowEnd; outRow++) {
                double centerY = outRow / scaleY;
                int firstY = Math.Max(0, (int)Math.Ceiling(centerY - supportY));
                int lastY = Math.Min(Height - 1, (int)Math.Floor(centerY + supportY));
                for (int y = firstY; y <= lastY; y++) {
                    KernelWeight rowWeight = rowWeights[y - firstY];
                    rowWeight.Weight = kernel.GetWeight((centerY - y) / filterY);
                    rowWeight.Index = y;
                }
                // Every source column is accumulated, even when only part of the output columns
                // are inside the target, because the horizontal taps may reach any of them.
                for (int sourceX = 0; sourceX < Width; sourceX++) {
                    PixelAccumulator accumulator = accumulators[sourceX];
                    accumulator.Alpha = 0d;
                    accumulator.Red = 0d;
                    accumulator.Green = 0d;
                    accumulator.Blue = 0d;
                    bool uniform = true;
                    // rowWeights[0].Index is firstY, set for this row just above. It is used as
                    // the reference for the uniformity check.
                    int firstPixel = Pixels[rowWeights[0].Index * Width + sourceX];
                    double totalWeight = 0d;
                    for (int k = 0; k < lastY - firstY + 1; k++) {
                        KernelWeight tap = rowWeights[k];
                        int pixel = Pixels[tap.Index * Width + sourceX];
                        if (pixel != firstPixel) {
                            uniform = false;
                        }
                        accumulator.Alpha += (pixel >> 24 & 255) * tap.Weight;
                        accumulator.Red += (pixel >> 16 & 255) * tap.Weight;
                        accumulator.Green += (pixel >> 8 & 255) * tap.Weight;
                        accumulator.Blue += (pixel & 255) * tap.Weight;
                        totalWeight += tap.Weight;
                    }
                    // When every tap sees the same pixel, the exact channel values are kept
                    // instead of the weighted average, so flat areas come through with no rounding
                    // drift.
                    if (uniform) {
                        accumulator.Alpha = firstPixel >> 24 & 255;
                        accumulator.Red = firstPixel >> 16 & 255;
                        accumulator.Green = firstPixel >> 8 & 255;
                        accumulator.Blue = firstPixel & 255;
                    } else {
                        accumulator.Alpha /= totalWeight;
                        accumulator.Red /= totalWeight;
                        accumulator.Green /= totalWeight;
                        accumulator.Blue /= totalWeight;
                    }
                }
                for (int targetCol = colStart; targetCol < colEnd; targetCol++) {
                    double alpha = 0d;
                    double red = 0d;
                    double green = 0d;
                    double blue = 0d;
                    KernelWeight[] taps = columnWeights[targetCol - colStart];
                    bool uniform = true;
                    // The same uniformity shortcut is applied horizontally, comparing every
                    // channel of the intermediate accumulators.
                    PixelAccumulator reference = accumulators[taps[0].Index];
                    double totalWeight = 0d;
                    for (int k = 0; k < taps.Length; k++) {
                        KernelWeight tap = taps[k];
                        PixelAccumulator source = accumulators[tap.Index];
                        if (uniform) {
                            if (source.Alpha != reference.Alpha || source.Red != reference.Red || source.Green != reference.Green || source.Blue != reference.Blue) {
                                uniform = false;
                            }
                        }
                        alpha += source.Alpha * tap.Weight;
                        red += source.Red * tap.Weight;
                        green += source.Green * tap.Weight;
                        blue += source.Blue * tap.Weight;
                        totalWeight += tap.Weight;
                    }
                    if (uniform) {
                        alpha = reference.Alpha;
                        red = reference.Red;
                        green = reference.Green;
                        blue = reference.Blue;
                    } else {
                        alpha /= totalWeight;
                        red /= totalWeight;
                        green /= totalWeight;
                        blue /= totalWeight;
                    }
                    // The channels are packed back with alpha in the top byte, then red, green and
                    // blue, matching the shifts used when reading the source pixels.
                    target.PlotPixel(targetCol + left, outRow + top, ToByte(alpha) << 24 | ToByte(red) << 16 | ToByte(green) << 8 | ToByte(blue));
                }
            }
        }

        /// <summary>
        /// The temporary canvas starts filled with the same colour SetSize would use. Because its
        /// buffer is adopted through SetBuffer, the clip is reset to the new full size.
        /// </summary>
        internal void Scale(int width, int height) {
            int kernelType = 1;
            double blur = 1d;
            Canvas scaled = new Canvas(pixelConverter, null);
            scaled.SetSize(width, height, -16777216);
            ApplyKernel(scaled, 0, 0, width, height, kernelType, blur);
            SetBuffer(scaled.Width, scaled.Height, scaled.Pixels);
        }

        internal int GetWidth() {
            return Width;
        }

        internal int GetHeight() {
            return Height;
        }

        internal int[] GetPixels() {
            return Pixels;
        }

        /// <summary>
        /// No ordering check is made here. An inverted rectangle leaves the FillRegion loops empty.
        /// </summary>
        internal void SetRegion(int left, int top, int right, int bottom) {
            clipLeft = Math.Max(0, left);
            clipTop = Math.Max(0, top);
            clipRight = Math.Min(Width - 1, right);
            clipBottom = Math.Min(Height - 1, bottom);
        }

        /// <summary>
        /// The colour is stored as the background before anything else. A cache node found for the
        /// colour takes over the filling. Otherwise the raw colour is written.
        /// </summary>
        internal void FillRegion(int color) {
            backgroundColor = color;
            CacheSlot slot = FindNode(color);
            if (slot == null) {
                int alpha = color >> 24 & 255;
                // Any nonzero alpha sets forcePalette, and an alpha of exactly 255 replaces the
                // whole value with the fixed constant below.
                forcePalette = !(alpha == 0);
                if (alpha == 255) {
                    color = -16777216;
                }
                // When the clip covers the whole buffer, one call fills the whole array instead of
                // looping row by row.
                if (clipTop == 0 && clipLeft == 0 && clipRight == Width - 1 && clipBottom == Height - 1) {
                    ImageMath.Fill(Pixels, color);
                    return;
                }
                for (int y = clipTop; y <= clipBottom; y++) {
                    // Each row starts at y * Width + clipLeft and advances one index per pixel.
                    // With Width 10 and a clip of columns 2 to 4 on row 1, that is indices 12, 13
                    // and 14.
                    int index = y * Width + clipLeft;
                    for (int x = clipLeft; x <= clipRight; x++) {
                        Pixels[index++] = color;
                    }
                }
                return;
            }
            // The node gets a half-open column range [clipLeft, clipRight + 1) and the buffer
            // index of each row's first pixel, so it can write the row itself.
            if (clipRight >= clipLeft) {
                forcePalette = false;
                for (int y = clipTop; y <= clipBottom; y++) {
                    slot.FillRow(this, clipLeft, clipRight + 1, y, Pixels, y * Width + clipLeft);
                }
            }
        }
    }
}
