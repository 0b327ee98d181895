/*
 * Draws into the canvas's packed ARGB pixel array: clipped, width-aware lines; rectangles with
 * per-corner radii and per-edge colours; and rounded-corner masks blended into the image corners.
 * DrawWideLine clips the segment to the image and walks it with a Bresenham error term, handing
 * each major-axis step to AntialiasedLine.DrawLineRange. DrawAntialiasedCurve traces a closed
 * outline into an ArcBuilder and renders it through DrawArcSpans, saving and restoring
 * bufferLength around the calls that read it. ApplyBlurPasses renders a quarter-disc mask per
 * corner into a separate small canvas, and BlendSpanIntoPixels mirrors that mask into the matching
 * corner of Pixels.
 */
namespace Charting {

	internal partial class Canvas {
		/// <summary>
		/// Handed to every mask canvas that ApplyBlurPasses creates.
		/// </summary>
		private PixelConverter pixelConverter;
		/// <summary>
		/// Saved before and restored after DrawAntialiasedCurve's outline drawing; its value is
		/// ORed into the operation code passed to ApplyIndexedOperation.
		/// </summary>
		private int bufferLength;

		internal int Width;
		internal int Height;
		/// <summary>
		/// Row-major, indexed row * Width + column, with alpha in the top byte and then red, green
		/// and blue.
		/// </summary>
		internal int[] Pixels;

		/// <summary>
		/// These four hold the corner sizes from the last ApplyBlurPasses call, in argument order.
		/// </summary>
		private int lastLeft;
		private int lastTop;
		private int bottomInset;
		private int lastBottom;

		/// <summary>
		/// Only ever set to true in this code; once set it stays set.
		/// </summary>
		private bool forcePalette;

		/// <summary>
		/// Both are copied to each mask canvas through SetAnimation.
		/// </summary>
		private int frameDelay;
		private bool animated;

		private void DrawWideLine(
			double x1,
			double y1,
			double x2,
			double y2,
			int color,
			int width
		) {
			double dx = System.Math.Abs(x2 - x1);
			double dy = System.Math.Abs(y2 - y1);

			// Swapping axes for steep lines makes x the major axis, so each step advances exactly
			// one pixel in x; maxX and maxY are swapped to match.
			bool steep = dy > dx;
			double temp;
			if (steep) {
				temp = x1;
				x1 = y1;
				y1 = temp;

				temp = x2;
				x2 = y2;
				y2 = temp;

				temp = dx;
				dx = dy;
				dy = temp;
			}

			// Ordering the ends so x1 <= x2 lets every loop count upward; the flag is kept because
			// the walk direction and the half-width split depend on it.
			bool reversed = x1 > x2;
			double swap;
			if (reversed) {
				swap = x1;
				x1 = x2;
				x2 = swap;

				swap = y1;
				y1 = y2;
				y2 = swap;
			}

			int yStep = y2 > y1 ? 1 : -1;

			double maxX = steep ? Height - 1 : Width - 1;
			double maxY = steep ? Width - 1 : Height - 1;

			// Out-of-image point
			double endAtTop;
			// Each block moves one end onto an image edge, but only if the crossing lies inside
			// the other axis; e.g. (0,10) to (20,-10) gives endAtTop = 0 + 10*20/20 = 10, so the
			// end becomes (10,0).
			if (y2 < 0) {
				endAtTop = x1 + (y1 * dx) / dy;
				if (ImageMath.InRange(0, endAtTop, maxX)) {
					x2 = endAtTop;
					y2 = 0;
				}
			}

			// Out-of-image point
			double endAtBottom;
			if (y2 > maxY) {
				endAtBottom = x1 + ((maxY - y1) * dx) / dy;
				if (ImageMath.InRange(0, endAtBottom, maxX)) {
					x2 = endAtBottom;
					y2 = maxY;
				}
			}

			// Out-of-image point
			double endAtRight;
			if (x2 > maxX) {
				endAtRight = y1 + ((maxX - x1) * dy * yStep) / dx;
				if (ImageMath.InRange(0, endAtRight, maxY)) {
					x2 = maxX;
					y2 = endAtRight;
				}
			}

			// Out-of-image point
			double startAtTop;
			if (y1 < 0) {
				startAtTop = x1 - (y1 * dx * yStep) / dy;
				if (ImageMath.InRange(0, startAtTop, maxX)) {
					x1 = startAtTop;
					y1 = 0;
				}
			}

			// Out-of-image point
			double startAtBottom;
			if (y1 > maxY) {
				startAtBottom = x1 + ((y1 - maxY) * dx) / dy;
				if (ImageMath.InRange(0, startAtBottom, maxX)) {
					x1 = startAtBottom;
					y1 = maxY;
				}
			}

			// Out-of-image point
			double startAtLeft;
			if (x1 < 0) {
				startAtLeft = y1 - (x1 * dy * yStep) / dx;
				if (ImageMath.InRange(0, startAtLeft, maxY)) {
					x1 = 0;
					y1 = startAtLeft;
				}
			}

			// Any end still outside after clipping, including a segment wholly off the image,
			// means nothing is drawn.
			if (!ImageMath.InRange(0, x1, maxX)
				|| !ImageMath.InRange(0, x2, maxX)
				|| !ImageMath.InRange(0, y1, maxY)
				|| !ImageMath.InRange(0, y2, maxY)
			) {
				return;
			}

			// A single-point line would give a zero length and divide by zero in invLength; with
			// dx = 1 and dy = 0 invLength is 0.5.
			if (0 == dx && 0 == dy) {
				dx = 1f;
			}
			// Doubled Bresenham increments: a negative error takes a straight step, otherwise a
			// diagonal step that also moves y by yStep.
			double incStraight = 2.0f * dy;
			double incDiagonal = 2.0f * (dy - dx);
			// Dividing the doubled error by twice the Euclidean length scales it by the line's
			// length before it reaches DrawLineRange.
			double invLength = (double) (1.0f / (2.0 * System.Math.Sqrt(dx * dx + dy * dy)));
			double offset = dx - 2 * dy;  // Initial value

			// Splits the extra thickness; width 4 gives 1 below and 2 above, width 1 gives 0 and
			// 0, and the halves swap when exactly one of steep and reversed holds.
			int halfBelow = (width - 1) / 2;
			int halfAbove = width - 1 - halfBelow;
			if (steep ^ reversed) {
				int swapHalf = halfBelow;
				halfBelow = halfAbove;
				halfAbove = swapHalf;
			}

			Canvas.AntialiasedLine line = new Canvas.AntialiasedLine(halfAbove, halfBelow, steep, yStep * 2.0f * dx * invLength);


			// Ends snap to whole pixels; the initial error folds in the fractional offset between
			// the rounded start and the exact clipped start.
			int px = (int) ImageMath.Round(x1);
			int py = (int) ImageMath.Round(y1);
			int endX = (int) ImageMath.Round(x2);
			int endY = (int) ImageMath.Round(y2);

			double error, errorBack;
			// The last argument is true only for the first call and the call that reaches the
			// final pixel.
			if (!reversed) {
				error = 2.0f * ((px - x1) * dy + yStep * (y1 - py) * dx + dy) - dx;
				line.DrawLineRange(this, px, py, color, (error + offset) * invLength, true);
				while (px < endX) {
					px++;
					if (error < 0) {
						error += incStraight;
					} else {
						py += yStep;
						error += incDiagonal;
					}
					line.DrawLineRange(this, px, py, color, (error + offset) * invLength, (px == endX));
				}
			} else {
				// Reversed lines are walked from the far end down to px, undoing the increments: a
				// diagonal step is undone when the error minus incDiagonal stays below
				// incStraight.
				errorBack = 2.0f * ((endX - x1) * dy + yStep * (y1 - endY) * dx + dy) - dx;
				line.DrawLineRange(this, endX, endY, color, (errorBack + offset) * invLength, true);
				while (px < endX) {
					endX--;
					if (errorBack - incDiagonal < incStraight) {
						errorBack -= incDiagonal;
						endY -= yStep;
					} else {
						errorBack -= incStraight;
					}
					line.DrawLineRange(this, endX, endY, color, (errorBack + offset) * invLength, (px == endX));
				}
			}
		}

		internal void DrawAntialiasedCurve(
			double left,
			double top,
			double right,
			double bottom,
			int topLeftRadius,
			int topRightRadius,
			int bottomRightRadius,
			int bottomLeftRadius,
			int leftColor,
			int topColor,
			int rightColor,
			int bottomColor,
			int fillColor
		) {
			// (x0,y0) is the top-left corner and (x1,y1) the bottom-right, both rounded to pixels.
			int x0 = (int) ImageMath.Round(left);
			int y0 = (int) ImageMath.Round(top);
			int x1 = (int) ImageMath.Round(right);
			int y1 = (int) ImageMath.Round(bottom);

			// Clamp radii to non-negative values:
			topLeftRadius = System.Math.Max(topLeftRadius, 0);
			topRightRadius = System.Math.Max(topRightRadius, 0);
			bottomRightRadius = System.Math.Max(bottomRightRadius, 0);
			bottomLeftRadius = System.Math.Max(bottomLeftRadius, 0);

			// With all radii zero the rectangle is drawn as four edge spans plus an optional
			// interior fill.
			if (0 == topLeftRadius && 0 == topRightRadius) {
				if (0 == bottomRightRadius && 0 == bottomLeftRadius) {
					/* Degenerate case: rectangle without rounded corners: */
					if (y0 + 1 < y1)
						this.BlendSpan(y1 - 1, y0 + 1, x0, leftColor);
					FillHorizontalSpan(x0, x1, y0, topColor);
					if (y0 + 1 < y1) {
						// Skips the right edge when it coincides with the left edge and has the
						// same colour, so a one-column rectangle is not blended twice; the bottom
						// edge follows the same rule.
						if (x0 != x1 || leftColor != rightColor) {
							this.BlendSpan(y0 + 1, y1 - 1, x1, rightColor);
						}
					}
					if (y0 != y1 || topColor != bottomColor) {
						FillHorizontalSpan(x1, x0, y1, bottomColor);
					}
					// Fill rows are clamped to the image, columns are not; with x0 = 2 and x1 = 3
					// fillLeft exceeds fillRight and no fill happens.
					if (-16777216 != fillColor) {
						int fillLeft, fillRight, fillTop, fillBottom, row;
						fillLeft = x0 + 1;
						fillRight = x1 - 1;
						fillTop = System.Math.Max(y0 + 1, 0);
						fillBottom = System.Math.Min(y1 - 1, Height - 1);
						if (fillLeft <= fillRight)
							for (row = fillTop; row <= fillBottom; row++)
								this.FillHorizontalSpan(fillLeft, fillRight, row, fillColor);
					}
					return;
				}
			}

			/* General case: */

			int cornerColor = 0;
			// The outline runs up the left edge, round the top-left corner, along the top, down
			// the right edge and back along the bottom, closing the loop before DrawArcSpans
			// renders it.
			Canvas.ArcBuilder arcs = new Canvas.ArcBuilder();
			int savedLength = bufferLength;

			arcs.AddLine(
				x0, y1 - bottomLeftRadius,
				x0, y0 + topLeftRadius,
				leftColor, true
			);

			if (topLeftRadius > 0) {
				// Where both edges meeting at a corner share a colour, that colour is used;
				// otherwise it comes from ApplyIndexedOperation with both edge colours.
				cornerColor = (topColor == leftColor)
					? leftColor : this.ApplyIndexedOperation(
						(int) (unchecked((int) 0xfffe0000) | bufferLength), 0,
						y0, 0,
						y0 + topLeftRadius,
						topColor,
						leftColor, false
					);
				arcs.AddCurve(
						x0 + topLeftRadius, y0 + topLeftRadius,
						topLeftRadius,
						topLeftRadius,
						-topLeftRadius, 0, 0, topLeftRadius, cornerColor
				);
			}

			arcs.AddLine(
				x0 + topLeftRadius, y0,
				x1 - topRightRadius, y0,
				topColor, true
			);

			if (topRightRadius > 0) {
				// When the radius and the side colours match the top-left corner, the cornerColor
				// computed there is reused.
				if (topLeftRadius != topRightRadius || leftColor != rightColor) {
					cornerColor = (topColor == rightColor)
						? topColor : this.ApplyIndexedOperation(
							(int)(unchecked((int) 0xfffe0000) | bufferLength), 0,
							y0, 0,
							y0 + topRightRadius,
							topColor,
							rightColor, false
						);
				}
				arcs.AddCurve(
						x1 - topRightRadius, y0 + topRightRadius,
						topRightRadius,
						topRightRadius,
						0, (int) topRightRadius, (int) topRightRadius, 0, cornerColor
				);
			}

			arcs.AddLine(
				x1, y0 + topRightRadius,
				x1, y1 - bottomRightRadius,
				rightColor, true
			);

			if (bottomRightRadius > 0) {
				cornerColor = (rightColor == bottomColor)
					? rightColor : this.ApplyIndexedOperation(
						(int)(unchecked((int) 0xfffe0000) | bufferLength), 0,
						y1, 0,
						y1 - bottomRightRadius,
						bottomColor,
						rightColor, false
					);
				arcs.AddCurve(
						x1 - bottomRightRadius, y1 - bottomRightRadius,
						bottomRightRadius,
						bottomRightRadius,
						bottomRightRadius, 0, 0, -bottomRightRadius, cornerColor
				);
			}

			arcs.AddLine(
				x1 - bottomRightRadius, y1,
				x0 + bottomLeftRadius, y1,
				bottomColor, true
			);

			if (bottomLeftRadius > 0) {
				// Same reuse rule as the top-right corner, compared against the bottom-right
				// corner.
				if (bottomRightRadius != bottomLeftRadius || leftColor != rightColor) {
					cornerColor = (leftColor == bottomColor)
						? leftColor : this.ApplyIndexedOperation(
							(int)(unchecked((int) 0xfffe0000) | bufferLength), 0,
							y1, 0,
							y1 - bottomLeftRadius,
							bottomColor,
							leftColor, false
						);
				}
				arcs.AddCurve(
						x0 + bottomLeftRadius, y1 - bottomLeftRadius,
						bottomLeftRadius,
						bottomLeftRadius,
						0, -(int) bottomLeftRadius,
						-(int) bottomLeftRadius, 0, cornerColor
				);
			}

			arcs.DrawArcSpans(this, fillColor, true, false);

			bufferLength = savedLength;
		}

		internal void ApplyBlurPasses(
			int topLeft,
			int topRight,
			int bottomRight,
			int bottomLeft,
			int color
		) {
			forcePalette = forcePalette || color == -16777216 || ImageMath.InRange(1, color >> 24 & 255, 254);
			lastLeft = topLeft;
			lastTop = topRight;
			bottomInset = bottomRight;
			lastBottom = bottomLeft;
			// Corner codes for BlendSpanIntoPixels: 1 and 3 mirror rows to the bottom, 9 and 3
			// mirror columns to the right, so 7 is top-left.
			int[] argb = new int[] { topLeft, topRight, bottomRight, bottomLeft };
			int[] mode = new int[] { 7, 9, 3, 1 };
			Canvas[] set = new Canvas[4];

			for (int i = 0; i < 4; i++) {
				int cap = argb[i];
				// Corners with size zero or less are skipped.
				if (cap > 0) {
					Canvas image = null;
					// An earlier corner with the same size lends its mask instead of rendering a
					// new one.
					for (int j = 0; j < i; j++) {
						if (argb[j] == cap) {
							image = set[j];
							break;
						}
					}
					if (null == image) {
						image = new Canvas(pixelConverter, null);
						image.SetSize(cap, cap, 128);
						image.SetAnimation(animated, frameDelay);
						Canvas.ArcBuilder arcs = new Canvas.ArcBuilder();
						// The curve centred at (cap,cap) and the two lines along the right and
						// bottom edges close the mask's drawn region.
						arcs.AddCurve(cap, cap, (int) cap, (int) cap, (double) (-cap), (double) 0f, (double) 0f, (double) cap, 0);
						arcs.AddLine(cap, 0, cap, cap, 0, true);
						arcs.AddLine((int) cap, (int) cap, (int) 0, cap, 0, true);
						arcs.DrawArcSpans(image, 0, false, false);
					}
					BlendSpanIntoPixels(image.Pixels, image.Width, image.Height, color, mode[i]);
					set[i] = image;
				}
			}
		}

		/// <summary>
		/// Mask values are coverage in 128ths: 0 skips the pixel, 128 or more overwrites it, and
		/// anything between blends; e.g. corner 3 on a 100x50 image maps mask (0,0) to (99,49).
		/// </summary>
		private void BlendSpanIntoPixels(int[] mask, int maskWidth, int maskHeight, int color, int corner) {
			for (int row = 0; row < maskHeight; row++) {
				int targetY = 1 == corner || 3 == corner
					? Height - row - 1
					: row;

				int maskOffset = row * maskWidth;
				int rowOffset = targetY * Width;
				for (int column = 0; column < maskWidth; column++) {
					int coverage = mask[maskOffset + column];
					if (0 != coverage) {
						int targetX = 9 == corner || 3 == corner
							? Width - column - 1
							: column;

						int pixelColor = ResolveColor(color, targetX, targetY);
						if (128 <= coverage) {
							Pixels[rowOffset + targetX] = pixelColor;
						} else {
							int existing = Pixels[rowOffset + targetX];
							int alpha = existing >> 24 & 255;
							int red = existing >> 16 & 255;
							int green = existing >> 8 & 255;
							int blue = existing & 255;
							int srcAlpha = pixelColor >> 24 & 255;
							int srcRed = pixelColor >> 16 & 255;
							int srcGreen = pixelColor >> 8 & 255;
							int srcBlue = pixelColor & 255;

							// Weighted average with weights 128 - coverage and coverage, divided
							// by 128; coverage 64 over alpha 0 with source alpha 255 gives 127.
							alpha = alpha * (128 - coverage) + srcAlpha * coverage >> 7;
							// A fully transparent source (top byte 255) blends only alpha and
							// keeps the existing colour channels, as it brings no colour.
							if (srcAlpha != 255) {
								red = red * (128 - coverage) + srcRed * coverage >> 7;
								green = green * (128 - coverage) + srcGreen * coverage >> 7;
								blue = blue * (128 - coverage) + srcBlue * coverage >> 7;
							}
							// Repacks the four channels in the same ARGB layout they were read
							// from.
							Pixels[rowOffset + targetX] = alpha << 24 | red << 16 | green << 8 | blue;
						}
					}
				}
			}
		}
	}
}
