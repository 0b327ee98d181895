/*
 * Renders a string into a cropped glyph bitmap with one or three bytes per pixel, and records
 * where that bitmap sits. The constructor measures the text through TextMeasurer and sizes a GDI+
 * bitmap from that measurement. It draws the text white on black and extracts the bytes. It first
 * saves the bitmap as BMP into a reused stream and decodes it; if decoding fails, it reads the
 * pixels one at a time. SetPixels then trims empty rows and columns, stores the trimmed bytes in
 * Payload and shifts FrameCount, Stride, Flags and Version to describe the trimmed box. When
 * nothing is drawn, Payload stays null and those four metrics are zeroed.
 */
namespace Charting
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Drawing.Text;
    using System.Windows;

    internal class GlyphBitmap : ResourceEntry
    {
        /// <summary>
        /// Hinting mode values the constructor accepts; ConvertHintingMode maps every other value
        /// to one-bit rendering, and mode 5 alone keeps three bytes per pixel.
        /// </summary>
        private const int HintAntiAlias = 1;
        private const int HintClearTypeGray = 4;
        private const int HintClearType = 5;

        /// <summary>
        /// Shared by every DecodePixels call; it is rewound, not cleared, before each save.
        /// </summary>
        private MemoryStream mem = new MemoryStream();
        private BitmapDecoder bmp = new BitmapDecoder();

        internal GlyphBitmap(Font font, string text, int indent, int spacing, int hintingMode) {
            this.TextFont = font;
            TextRenderingHint hint = ConvertHintingMode(hintingMode);
            RectangleF RF = TextMeasurer.MeasureTextBounds(font, text, hint);
            this.OffsetX = RF.Width;
            this.OffsetY = 0;
            // Starts as the negated indent; SetPixels adds the number of empty columns trimmed
            // from the left.
            this.Stride = -indent;
            // Starts as spacing plus the top offset; SetPixels later subtracts the number of empty
            // rows trimmed from the top.
            this.FrameCount = spacing + (int)MathUtil.Round(RF.Y);
            // Bitmap width is the text's right edge plus a margin equal to the larger of RF.X and
            // spacing/2 (integer division); RF.X=2, RF.Width=10, spacing=3 gives 2+10+max(2,1)=14
            // before rounding.
            this.Flags = (int)MathUtil.Round(RF.X + RF.Width + Math.Max(RF.X, spacing / 2));
            // Bitmap height adds the top offset RF.Y again below the text.
            this.Version = (int)MathUtil.Round(RF.Y + RF.Height + RF.Y);
            this.Payload = null;
            this.Checksum = hintingMode;
            if (Flags > 0) {
                if (Version > 0) {
                    Bitmap bitmap = new Bitmap(Flags, Version);
                    bitmap.SetResolution(96f, 96f);
                    Graphics graph = Graphics.FromImage(bitmap);
                    graph.TextRenderingHint = hint;
                    // A black background makes zero bytes mean empty space, which SetPixels relies
                    // on when trimming.
                    graph.Clear(Color.Black);
                    graph.TextContrast = 0;
                    SolidBrush brush = new SolidBrush(Color.White);
                    graph.DrawString(text, font, brush, 0, 0, TextMeasurer.MeasureFormat);
                    // Fast path through the BMP decoder; null means decoding failed and sends the
                    // work to the per-pixel fallback.
                    byte[] pixels = this.DecodePixels(bitmap, graph.TextRenderingHint);
                    if (pixels == null) {
                        pixels = this.ReadPixels(bitmap, graph.TextRenderingHint);
                    }
                    SetPixels(pixels, Checksum == HintClearType ? 3 : 1);
                    brush.Dispose();
                    graph.Dispose();
                    bitmap.Dispose();
                }
            }
            // Payload is still null when the measured size was not positive or SetPixels found no
            // ink; zeroed metrics then mark an empty glyph.
            if (this.Payload == null) {
                FrameCount = 0;
                Stride = 0;
                Flags = 0;
                Version = 0;
            }
        }

        /// <summary>
        /// Converts the decoder's packed pixels into rows of 1 or 3 bytes per pixel, in the same
        /// layout ReadPixels produces; returns null when bmp.Decode fails.
        /// </summary>
        private byte[] DecodePixels(Bitmap bitmap, TextRenderingHint hintingMode) {
            // Rewinding lets the save overwrite earlier data; GetBuffer below returns the whole
            // underlying array.
            long i = mem.Seek(0, SeekOrigin.Begin);
            bitmap.Save(mem, ImageFormat.Bmp);
            if (!bmp.Decode(mem.GetBuffer(), true)) {
                return null;
            }
            int width = bmp.GetWidth(), height = bmp.GetHeight();
            int[] pix = bmp.GetPixels();
            int PIX_WIDTH = (this.Checksum == HintClearType ? 3 : 1);
            byte[] Pixels = new byte[width * height * PIX_WIDTH];
            for (int y = 0; y < height; y++) {
                // Both indices start one step before the row, so the increments at the top of the
                // inner loop land on the row's first pixel.
                int x1 = y * width - 1;
                int i1 = x1 * PIX_WIDTH;
                for (int x = 0; x < width; x++) {
                    i1 += PIX_WIDTH;
                    x1++;
                    switch (hintingMode) {
                        case TextRenderingHint.SingleBitPerPixelGridFit:
                            Pixels[i1] = (byte)pix[x1];
                            break;
                        case TextRenderingHint.ClearTypeGridFit:
                            int t = pix[x1];
                            if (Checksum == HintClearType) {
                                Pixels[i1] = (byte)(t >> 16);
                                Pixels[i1 + 1] = (byte)(t >> 8);
                                Pixels[i1 + 2] = (byte)t;
                            } else {
                                // Gray ClearType (mode 4) averages the three bytes with the middle
                                // one weighted twice and +2 to round; bytes 100, 200, 40 from high
                                // to low give (40+100+400+2)/4 = 135.
                                Pixels[i1] = (byte)(((t & 255) + ((t >> 16) & 255) + ((t >> 8) & 255) * 2 + 2) / 4);
                            }
                            break;
                        default:
                            int c = pix[x1] & 255;
                            // Antialiased output lifts bright values halfway toward 256, then
                            // rounds up to a multiple of 17, giving 16 levels; 200 becomes 228 and
                            // then 238, 255 stays 255, and 0 stays 0.
                            if (c >= 170) {
                                c = (256 + c) / 2;
                            }
                            Pixels[i1] = (byte)(((c + 16) / 17) * 17);
                            break;
                    }
                }
            }
            return Pixels;
        }

        /// <summary>
        /// Slower fallback that gives the same output as DecodePixels by reading each pixel through
        /// GetPixel; the blue channel takes the place of the low byte.
        /// </summary>
        private byte[] ReadPixels(Bitmap bmp, TextRenderingHint hintingMode) {
            int width = bmp.Width, height = bmp.Height;
            int PIX_WIDTH = (this.Checksum == HintClearType ? 3 : 1);
            byte[] Pixels = new byte[width * height * PIX_WIDTH];
            for (int y = 0; y < height; y++) {
                int i = (y * width - 1) * PIX_WIDTH;
                for (int x = 0; x < width; x++) {
                    i += PIX_WIDTH;
                    switch (hintingMode) {
                        case TextRenderingHint.SingleBitPerPixelGridFit:
                            Pixels[i] = bmp.GetPixel(x, y).B;
                            break;
                        case TextRenderingHint.ClearTypeGridFit:
                            Color pixel = bmp.GetPixel(x, y);
                            if (Checksum == HintClearType) {
                                Pixels[i] = pixel.R;
                                Pixels[i + 1] = pixel.G;
                                Pixels[i + 2] = pixel.B;
                            } else {
                                Pixels[i] = (byte)((pixel.B + pixel.R + pixel.G * 2 + 2) / 4);
                            }
                            break;
                        default:
                            Color p = bmp.GetPixel(x, y);
                            int c = p.B;
                            if (c >= 170) {
                                c = (256 + c) / 2;
                            }
                            Pixels[i] = (byte)(((c + 16) / 17) * 17);
                            break;
                    }
                }
            }
            return Pixels;
        }

        /// <summary>
        /// Mode 1 selects antialiasing, modes 4 and 5 select ClearType, and any other value selects
        /// one bit per pixel.
        /// </summary>
        private TextRenderingHint ConvertHintingMode(int hintingMode) {
            switch (hintingMode) {
                default:
                    return TextRenderingHint.SingleBitPerPixelGridFit;
                case HintAntiAlias:
                    return TextRenderingHint.AntiAliasGridFit;
                case HintClearTypeGray:
                case HintClearType:
                    return TextRenderingHint.ClearTypeGridFit;
            }
        }

        /// <summary>
        /// Crops glyph, whose rows are Flags pixels of pixWidth bytes each, to the smallest box
        /// holding a nonzero byte, copies that box into Payload and adjusts the metrics.
        /// </summary>
        private void SetPixels(byte[] glyph, int pixWidth) {
            int pitch = Flags * pixWidth;
            int i = glyph.Length;
            byte[] fuck;
            // Scans back for the last nonzero byte; i ends at 0 when the array is empty, all zero,
            // or nonzero only at index 0, and the method then returns with Payload still null.
            do {
                if (i <= 0) {
                    break;
                }
                fuck = glyph;
                --i;
            } while ((fuck[i] == (byte)0));

            if (i == 0) {
                return;
            }

            int j = -1;
            byte[] s;
            // Forward scan for the first nonzero byte; it stops because i>0 proved that one
            // exists.
            do {
                s = glyph;
                ++j;
            } while (s[j] == (byte)0);

            // Top row is inclusive, bottom row exclusive.
            int top = j / pitch;
            int bottom = i / pitch + 1;
            int left;
            // Finds the first byte column holding any ink, scanning each column from the last row
            // upward; dividing by pixWidth turns it into a pixel column.
            for (left = 0; left < pitch; ++left) {
                j = left + glyph.Length - pitch;
                while (j >= 0 && glyph[j] == 0)
                    j -= pitch;

                if (j >= 0) {
                    break;
                }
            }
            left /= pixWidth;
            int right;
            // Same search from the right, and right+1 makes it exclusive; with pitch 10, pixWidth
            // 1 and ink only at indices 23 and 47, rows 2..4 and columns 3..7 remain, so Version
            // is 3 and Flags is 5.
            for (right = pitch - 1; right >= 0; --right) {
                i = right + glyph.Length - pitch;
                while (i >= 0 && glyph[i] == 0)
                    i -= pitch;

                if (i >= 0) {
                    break;
                }
            }
            right /= pixWidth;
            ++right;
            FrameCount -= top;
            Version = bottom - top;
            Stride += left;
            // Old width in pixels, still needed as the source row stride.
            int newPitch = Flags;
            Flags = right - left;
            pitch = Flags * pixWidth;
            this.Payload = new byte[pitch * Version];
            for (int k = 0; k < Version; ++k) {
                // Source offset of the k-th kept row, starting at its left edge.
                int srcIndex = ((k + top) * newPitch + left) * pixWidth;
                int num = k * pitch;
                for (int index = 0; index < pitch; ++index)
                    Payload[num++] = glyph[srcIndex++];
            }
        }
    }
}
