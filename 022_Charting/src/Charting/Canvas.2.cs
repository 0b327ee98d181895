/*
 * Moves, rotates, mirrors, samples and writes pixels in the row-major Pixels buffer, where pixel
 * (x, y) is at y * Width + x and the top byte of each int acts as transparency (0 opaque, 255
 * invisible, so 0xff000000 draws nothing). Translate and Rotate first try an exact move done by
 * array copies or index mapping, which is used only when the offsets or rotation centre allow it
 * and the kernel radius times blur is at most 1.001. Otherwise they fall back to
 * DrawRotatedRectangle with affine coefficients. Writes honour the clip rectangle, and pixels
 * whose bits 0xff800000 are all set get ReleaseNode or RemapNodeChildren instead of a plain blend.
 */
using System;

namespace Charting {
    internal partial class Canvas {
        private void Translate(double offsetX, double offsetY,
            int bgColor, int filter, double blur)
        {
            // The X offset is negated while the Y offset is not, and the bounds and the fallback
            // coefficients below depend on this.
            offsetX = -offsetX;

            // x0..x1 and y0..y1 are the destination pixels that still have a source inside the
            // image. For example, with Width 10, Height 8, negated offsetX 3 and offsetY 2 this
            // gives x0 3, x1 9, y0 2, y1 7.
            int x0 = Math.Max(0, (int)Math.Ceiling(offsetX));
            int x1 = Math.Min(Width - 1, (int)Math.Floor(Width - 1 + offsetX));
            int y0 = Math.Max(0, (int)Math.Ceiling(offsetY));
            int y1 = Math.Min(Height - 1, (int)Math.Floor(Height - 1 + offsetY));

            // The exact shift needs whole-pixel offsets and a kernel no wider than about one
            // pixel. Fractional offsets or wider blur instead resample through
            // DrawRotatedRectangle with an identity linear part.
            if ((offsetX == Math.Floor(offsetX)) && (offsetY == Math.Floor(offsetY)) &&
                CreateKernel(filter).GetRadius() * blur <= 1.001) {
                int ix = (int)Math.Floor(offsetX);
                int iy = (int)Math.Floor(offsetY);
                if ((ix == 0) && (iy == 0))
                    return;

                // Moving rows down copies from the bottom up, so each source row is read before it
                // is overwritten. Rows left uncovered by the shift are not written by these
                // copies.
                if (iy > 0) {
                    for (int i3 = y1; i3 >= y0; --i3) {
                        Array.Copy(Pixels, (i3 - iy) * Width, Pixels, i3 * Width,
                            Width);
                    }
                } else if (iy < 0) {
                    // Moving rows up copies from the top down, for the same reason.
                    for (int i4 = y0; i4 <= y1; ++i4) {
                        Array.Copy(Pixels, (i4 - iy) * Width, Pixels, i4 * Width,
                            Width);
                    }
                }

                // The horizontal shift touches only rows y0..y1. It walks against the direction of
                // movement so that sources stay unread-over, as with the rows.
                for (int i1 = y0; i1 <= y1; ++i1) {
                    int i2 = i1 * Width;

                    if (ix > 0) {
                        for (int j0 = x1; j0 >= x0; --j0)
                            Pixels[i2 + j0] = Pixels[i2 + j0 - ix];
                    } else if (ix < 0) {
                        for (int j1 = x0; j1 <= x1; ++j1)
                            Pixels[i2 + j1] = Pixels[i2 + j1 - ix];
                    }
                }

                // FilterRows is given exactly the destination rectangle that received shifted
                // pixels.
                FilterRows(x0, x1, y0, y1, bgColor);
                return;
            }

            //
            // affine transform
            //
            DrawRotatedRectangle(1.0, 0.0, -offsetX,
                0.0, 1.0, -offsetY, bgColor, filter, blur);
        }

        private void Rotate(double angle, int bgColor,
            double centerX, double centerY, int filter,
            double blur)
        {
            // Mod brings angles such as 450 or -270 into the range used by the exact 90, 180 and
            // 270 comparisons below. A zero angle still goes through Translate, which returns at
            // once for a small kernel and otherwise resamples in place.
            if ((angle = ImageMath.Mod(angle, 360)) == 0) {
                // no rotation
                Translate(0, 0, bgColor, filter, blur);
                return;
            }

            //
            // fast lossless rotation by multiple of 90 degree
            //
            if (CreateKernel(filter).GetRadius() * blur <= 1.001) {
                // All three exact cases are gated by the same kernel-width test as Translate.
                // Other angles, or centres these cases reject, reach the general rotation at the
                // end.
                if ((angle == 90) || (angle == 180) || (angle == 270)) {
                    // 180 degree
                    if (angle == 180) {
                        // Rotating 180 degrees about the true image centre equals mirroring along
                        // both axes.
                        if ((centerX == (Width - 1) / 2.0) && (centerY == (Height - 1) / 2.0)) {
                            // mirror along x, y axis
                            FlipHorizontal();
                            FlipVertical();
                            return;
                        } else {
                            // Rotation center is not center of image - need to do a shift
                            double dx = 2 * centerX;
                            // An off-centre 180 rotation maps pixels onto pixels only when twice
                            // each centre coordinate is a whole number.
                            double dy = 2 * centerY;
                            if ((Math.Floor(dx) == dx) && (Math.Floor(dy) == dy)) {
                                // i0..i1 and j0..j2 form the largest block symmetric about the
                                // centre that fits the image. For example, Height 10 with centerY
                                // 3.5 gives i2 4, i0 0 and i1 7, so rows 0..7 mirror onto each
                                // other. Pixels outside the block are not moved here.
                                int i2 = Math.Min((int)Math.Ceiling(Height - 1 - centerY), (int)Math.Ceiling(centerY));
                                int i0 = Math.Max((int)Math.Floor(centerY - i2), 0);
                                int i1 = Math.Min(Height - 1, (int)Math.Floor(centerY + i2));
                                int j1 = Math.Min((int)Math.Ceiling(Width - 1 - centerX), (int)Math.Ceiling(centerX));
                                int j0 = Math.Max((int)Math.Floor(centerX - j1), 0);
                                int j2 = Math.Min(Width - 1, (int)Math.Floor(centerX + j1));

                                FilterRows(j0, j2, i0, i1, bgColor);

                                // Each row of the block is reversed in place.
                                for (int i3 = i0; i3 <= i1; ++i3) {
                                    for (int index0 = i3 * Width + j0, index1 = i3 * Width + j2; index1 > index0;
                                        --index1, ++index0) {
                                        // swap the pixels at index0 and index1.
                                        int temp = Pixels[index0];
                                        Pixels[index0] = Pixels[index1];
                                        Pixels[index1] = temp;
                                    }
                                }

                                // Rows are then swapped pairwise from both ends, which completes
                                // the 180 turn.
                                int[] temp1 = new int[Width];
                                for (; i0 < i1; ++i0, --i1) {
                                    Array.Copy(Pixels, i0 * Width, temp1, 0, Width);
                                    Array.Copy(Pixels, i1 * Width, Pixels, i0 * Width, Width);
                                    Array.Copy(temp1, 0, Pixels, i1 * Width, Width);
                                }

                                return;
                            }
                        }
                    }

                    //
                    // lossless 90 degree rotation
                    //
                    else if (angle == 90) {
                        // Integral sums are required unless the centre lies on the image's middle
                        // column or row.
                        bool b0 = (centerX == (Width - 1) / 2.0) || (centerY == (Height - 1) / 2.0);
                        // The mapping is destination (x, y) taking source column i0 - y and row x
                        // + j0. With a 4x4 image centred at 1.5, the destination's top-left pixel
                        // takes the source's top-right pixel.
                        int i0 = (int)(centerX + centerY);
                        int j0 = (int)(centerY - centerX);
                        if (b0 || ((i0 == centerX + centerY) && (j0 == centerY - centerX))) {
                            // i2..i3 are destination columns whose source row lies inside the
                            // image, and j2..j1 are destination rows whose source column does.
                            int i2 = Math.Max(-j0, 0);
                            int i3 = Math.Min(Height - 1 - j0, Width - 1);
                            int j2 = Math.Max(i0 - Width + 1, 0);
                            int j1 = Math.Min(i0, Height - 1);

                            // A fresh buffer filled with bgColor leaves any destination pixel
                            // without a source in the background colour.
                            int[] temp1 = new int[Width * Height];
                            ImageMath.Fill(temp1, bgColor);

                            for (int j3 = j2; j3 <= j1; ++j3) {
                                int index1 = j3 * Width;

                                for (int j4 = i2; j4 <= i3; ++j4)
                                    temp1[index1 + j4] = Pixels[(j4 + j0) * Width + i0 - j3];
                            }

                            // The rotated buffer replaces Pixels, and the old array is no longer
                            // used.
                            Pixels = temp1;
                            return;
                        }
                    }
                    //
                    // lossless 270 degree rotation
                    //
                    else if (angle == 270) {
                        bool b0 = (centerX == (Width - 1) / 2.0) || (centerY == (Height - 1) / 2.0);
                        // The mapping is destination (x, y) taking source column i0 + y and row j0
                        // - x, the reverse of the 90 case.
                        int i0 = (int)(centerX - centerY);
                        int j0 = (int)(centerX + centerY);
                        if (b0 || ((i0 == centerX - centerY) && (j0 == centerX + centerY))) {
                            // Here i2..j2 bound destination columns and j1..i3 bound destination
                            // rows, each limited to pixels whose source is inside the image.
                            int i2 = Math.Max(j0 - Height + 1, 0);
                            int j2 = Math.Min(j0, Width - 1);
                            int j1 = Math.Max(-i0, 0);
                            int i3 = Math.Min(Width - 1 - i0, Height - 1);

                            int[] temp1 = new int[Width * Height];
                            ImageMath.Fill(temp1, bgColor);

                            for (int j4 = j1; j4 <= i3; ++j4) {
                                int index1 = j4 * Width;

                                for (int j3 = i2; j3 <= j2; ++j3)
                                    temp1[index1 + j3] = Pixels[(j0 - j3) * Width + i0 + j4];
                            }

                            Pixels = temp1;
                            return;
                        }
                    }
                }
            }

            double r0 = ImageMath.ToRadians(angle);
            double cosa = Math.Cos(r0);
            double sina = Math.Sin(r0);

            // With angle 90 these give a 0, b -1, c centerX + centerY, d 1, e 0 and f centerY -
            // centerX, the same source lookup the exact 90 branch uses. Angle 270 likewise matches
            // its branch.
            double a = cosa;
            double b = -sina;
            double c = -centerX * cosa + centerY * sina + centerX;
            double d = sina;
            double e = cosa;
            double f = -centerX * sina - centerY * cosa + centerY;

            DrawRotatedRectangle(a, b, c, d, e, f, bgColor, filter, blur);
        }

        //
        // mirror along y-axis
        //
        private void FlipHorizontal() {
            // Reverses every row in place by swapping pixels from both ends toward the middle.
            for (int i = 0; i < Height; ++i) {
                int index0 = i * Width;

                for (int index1 = index0 + Width - 1; index1 > index0;
                    --index1, ++index0) {
                    // swap the pixels at index0 and index1.
                    int temp = Pixels[index0];
                    Pixels[index0] = Pixels[index1];
                    Pixels[index1] = temp;
                }
            }
        }

        //
        // mirror along x-axis
        //
        private void FlipVertical() {
            int i0 = 0;
            int i1 = Height - 1;
            int[] temp0 = new int[Width];

            // Swaps rows from both ends through a one-row buffer. With an odd height the middle
            // row stays put.
            for (; i0 < i1; ++i0, --i1) {
                Array.Copy(Pixels, i0 * Width, temp0, 0, Width);
                Array.Copy(Pixels, i1 * Width, Pixels, i0 * Width,
                    Width);
                Array.Copy(temp0, 0, Pixels, i1 * Width, Width);
            }
        }

        //
        // set an individual pixel
        //
        internal void SetPixel(int x, int y,
            int color) {
            // The clip rectangle is inclusive on all four sides.
            if ((x < clipLeft) || (x > clipRight) ||
                (y < clipTop) || (y > clipBottom))
                // do not draw if outside clip region
                return;

            // A fully transparent black pixel would change nothing, so it is skipped before any
            // lookup.
            if (color == unchecked((int)0xff000000))
                return;

            int index = y * Width + x;

            int bg = Pixels[index];
            // A background with all bits of 0xff800000 set is handled as a node, not blended. An
            // opaque new colour frees that node and overwrites it, and any other colour is passed
            // to RemapNodeChildren, leaving the stored value as is.
            if ((bg & unchecked((int)0xff800000)) == unchecked((int)0xff800000)) {
                if ((color & 0xff000000) == 0) {
                    ReleaseNode(bg);
                    Pixels[index] = color;
                } else {
                    RemapNodeChildren(bg, color);
                }
            } else {
                Pixels[index] = BlendColors(bg, color, x,
                    y);
            }
        }

        internal void SetPixelWithCoverage(int x, int y,
            int color, double coverage) {
            if ((x < clipLeft) || (x > clipRight) ||
                (y < clipTop) || (y > clipBottom))
                // do not draw if outside clip region
                return;

            // In this mode, coverage scales opacity in sixteenths. For example, an opaque colour
            // at coverage 0.5 gives 255 - 255 * 8 / 16 = 128 as its top byte. Zero coverage yields
            // 255 and is dropped.
            if (animated) {
                color = ResolveColor(color, x,
                    y);

                int bg = 255 - ((255 - ((color >> 24) & 0xff)) *
                    (int)ImageMath.Round(coverage * 16) / 16);
                if (bg < 0xff) {
                    SetPixel(x, y, (bg << 24) | (color & 0xffffff));
                }
            } else {
                // Otherwise coverage is only a threshold, and the colour is drawn unresolved at
                // full strength from 0.5 upward.
                if (coverage >= 0.5)
                    SetPixel(x, y, color);
            }
        }

        //
        // get the pixel color at the given coordinate
        //
        internal int GetPixel(int x, int y)
        {
            // Bounds are the whole image, not the clip region. Outside it -1 is returned, whose
            // top byte is 255.
            return ((x < 0) || (x >= Width) ||
                (y < 0) || (y >=
                Height)) ? -1 :
                Pixels[y * Width + x];
        }

        internal void BlendPixelAlpha(int x, int y,
            int color, int alpha) {
            if ((x < clipLeft) || (x > clipRight) ||
                (y < clipTop) || (y > clipBottom) || alpha == 0)
                // do not draw if outside clip region or fully transparent.
                return;

            // The colour is resolved for this position first, so a colour that resolves to fully
            // transparent is skipped here.
            if ((color = ResolveColor(color, x,
                y)) == unchecked((int)0xff000000))
                return;

            int index = y * Width + x;
            int bg = Pixels[index];

            // A node marker is released, but the blend below still receives the original
            // background value.
            if ((bg & unchecked((int)0xff800000)) == unchecked((int)0xff800000))
                ReleaseNode(bg);

            Pixels[index] = BlendWithAlpha(bg, color, alpha);
        }

        private static int GetDefaultMode() {
            return ChartDirector.DrawArea.ResolveClearType();
        }

        private int GetEffectiveStyle() {
            int i = frameDelay;

            // Value 6 is replaced by 2 without being resolved further. Only an original 2 is
            // replaced by GetDefaultMode.
            if (i == 6) {
                i = 2;
            } else if (i == 2) {
                i = GetDefaultMode();
            }

            return ChartDirector.Chart.GetBaseStyle(i);
        }

        private int GetEffectiveSize() {
            // Only value 2 is resolved through GetDefaultMode here, and 6 is passed through
            // unchanged.
            return ChartDirector.Chart.GetSizeValue(frameDelay == 2 ? GetDefaultMode() :
                frameDelay);
        }

        //
        // Computes the filtered color at a fractional position of this image.
        //
        internal int SampleFiltered(double x, double y,
            int filter, double scaleX, double scaleY) {
            IResampleKernel a = CreateKernel(filter);

            // Calculate the boundary of the pixels affected by the filter function.
            double filterScale = a.GetRadius() * scaleX;
            // The footprint spans the kernel radius scaled per axis around (x, y). If it misses
            // the image entirely, the result is fully transparent.
            int left = (int)Math.Ceiling(x - filterScale);

            if (left >= Width)
                return unchecked((int)0xff000000);

            int right = (int)Math.Floor(x + filterScale);
            if (right < 0)
                return unchecked((int)0xff000000);

            filterScale = a.GetRadius() * scaleY;
            int top = (int)Math.Ceiling(y - filterScale);

            if (top >= Height)
                return unchecked((int)0xff000000);

            int bottom = (int)Math.Floor(y + filterScale);
            if (bottom < 0)
                return unchecked((int)0xff000000);

            // if all the pixels belong to the same color, return the pixel directly.
            bool inImage = (left >= 0) && (right < Width - 1) && (top >= 0) && (bottom < Height);
            // When the footprint lies inside the image and every pixel in it is equal, that pixel
            // is returned without weighting.
            if (inImage) {
                bool allSameColor = true;
                int color = Pixels[top * Width + left];

                for (int py = top; allSameColor && (py <= bottom); ++py) {
                    int index0 = py * Width;
                    for (int px = left; px <= right; ++px)
                        if (Pixels[index0 + px] != color) {
                            allSameColor = false;
                            break;
                        }
                }

                if (allSameColor)
                    return color;
            }

            // Despite its name, this array holds one kernel weight per row, computed once and
            // reused for every column.
            double[] weightX = new double[bottom - top + 1];
            for (int py = top; py <= bottom; ++py)
                weightX[py - top] = a.Evaluate((y - py) / scaleY);

            // Add up all the pixel colors
            double totalTransparency = 0, totalB0 = 0, totalB1 = 0, totalB2 = 0, totalWeight = 0, totalOpaqueWeight = 0;
            for (int px = left; px <= right; ++px) {
                double weightY = a.Evaluate((x - px) / scaleX);
                for (int py = top; py <= bottom; ++py) {
                    double weight = weightY * weightX[py - top];
                    // Footprint pixels outside the image count as fully transparent. They add to
                    // the total weight and the transparency but not to the colour.
                    int pixel = (inImage || ((py >= 0) && (py < Height) && (px >= 0) && (px < Width))) ? Pixels[py *
                        Width + px] : unchecked((int)0xff000000);
                    // Each channel is weighted by opacity times kernel weight, so transparent
                    // neighbours do not darken the averaged colour.
                    double b0base = ((255 - ((pixel >> 24) & 0xff)) * weight);
                    totalTransparency += ((pixel >> 24) & 0xff) * weight;
                    totalB0 += ((pixel >> 16) & 0xff) * b0base;
                    totalB1 += ((pixel >> 8) & 0xff) * b0base;
                    totalB2 += (pixel & 0xff) * b0base;
                    totalWeight += weight;
                    totalOpaqueWeight += b0base;
                }
            }

            totalB0 /= totalOpaqueWeight;
            totalB1 /= totalOpaqueWeight;
            totalB2 /= totalOpaqueWeight;
            // Transparency is averaged over all weights. For example, equal weights on opaque red
            // and on a fully transparent pixel give transparency 127.5 and red 255.
            totalTransparency /= totalWeight;

            // An average of 254.5 or above returns transparent. This also covers an
            // all-transparent footprint, whose zero opaque weight would make the colour sums
            // meaningless.
            return (totalTransparency < 254.5) ? ((ToByte(totalTransparency) << 24) | (ToByte(totalB0) << 16) |
                (ToByte(totalB1) << 8) | ToByte(totalB2)) : unchecked((int)0xff000000);
        }

        private void FillHorizontalLine(int x0, int x1,
            int y, int color) {
            // Only the row is clip-tested here. The ends are ordered and then clamped to the clip
            // columns, and an empty span returns.
            if ((y < clipTop) || (y > clipBottom) ||
                color == unchecked((int)0xff000000))
                // do not draw if outside clip region or pixel is transparent
                return;

            // make sure x0 < x1
            if (x0 > x1) {
                int swap = x0;
                x0 = x1;
                x1 = swap;
            }

            // clip x0 and x1 if necessary
            x0 = Math.Max(x0, clipLeft);
            x1 = Math.Min(x1, clipRight);
            if (x0 > x1)
                return;

            // Opaque colours are stored directly, while partly transparent ones are blended pixel
            // by pixel at their coordinates.
            if ((color & 0x0ff000000) == 0) {
                int index = y * Width;
                x0 += index;
                x1 += index;
                for (; x0 <= x1; ++x0)
                    Pixels[x0] = color;
            } else {
                int index = y * Width + x0;
                for (; x0 <= x1; ++x0) {
                    Pixels[index] = BlendColors(Pixels[index], color, x0,
                        y);
                    ++index;
                }
            }
        }
    }
}
