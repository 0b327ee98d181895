using System;

namespace Charting
{
	internal partial class Canvas
	{
		internal void DrawShadow(int shadowColor, int offsetX, int offsetY, int radius, int foregroundColor)
		{
			// length of the shadow blur
			int c = radius * 2;

			int width = this.GetWidth();
			int height = this.GetHeight();

			int a = width + c;
			int b = height + c;

			var mask = new byte[a * b];
			ImageMath.Fill(mask, (byte)255);
			// The border of radius pixels around the content stays at 255, which ApplyShadowMask
			// leaves unshaded.
			this.CopyAlpha(mask, a, radius, radius);

			if (radius > 0)
			{
				var kernel = this.BuildGaussianKernel(radius);

				// Only when these checks pass are just the corner squares blurred and the straight
				// edges filled from a ramp; otherwise the whole mask is blurred below.
				if (this.backgroundColor != -16777216 &&
					(this.lastLeft + this.lastTop + c <= width) &&
					(this.lastTop + this.bottomInset + c <= height) &&
					(this.bottomInset + this.lastBottom + c <= width) &&
					(this.lastBottom + this.lastLeft + c <= height))
				{
					// top-left corner
					this.Blur(mask, // bitmap
						a, // bitmap width
						0,
						0,
						this.lastLeft + c,
						this.lastLeft + c,
						kernel
					);

					// top-right corner
					if (this.lastLeft == this.lastTop)
					{
						// Reuses the blurred top-left square, flipped left to right. This matches
						// a fresh blur only because the kernel is symmetric and both corners are
						// the same size.
						this.MirrorRegion(mask, // bitmap
							a, // bitmap width
							0,
							0,
							this.lastLeft + c,
							this.lastLeft + c,
							width + c - 1,
							0,
							-1,
							1
						);
					}
					else
					{
						this.Blur(mask, // bitmap
							a, // bitmap width
							width - this.lastTop,
							0,
							width + c,
							this.lastTop + c,
							kernel
						);
					}

					// bottom-right corner
					if (this.bottomInset == this.lastLeft)
					{
						this.MirrorRegion(mask, // bitmap
							a, // bitmap width
							0,
							0,
							this.lastLeft + c,
							this.lastLeft + c,
							width + c - 1,
							height + c - 1,
							-1,
							-1
						);
					}
					else if (this.bottomInset == this.lastTop)
					{
						// Copies the top-right square flipped top to bottom, so the top-right step
						// must already have run.
						this.MirrorRegion(mask, // bitmap
							a, // bitmap width
							width - this.lastTop,
							0,
							width + c,
							this.lastTop + c,

							width - this.lastTop,
							height + c - 1,
							1,
							-1
						);
					}
					else
					{
						this.Blur(mask, // bitmap
							a, // bitmap width
							width - this.bottomInset,
							height - this.bottomInset,
							width + c,
							height + c,
							kernel
						);
					}


					// bottom-left corner
					if (this.lastBottom == this.lastLeft)
					{
						this.MirrorRegion(mask, // bitmap
							a, // bitmap width
							0,
							0,
							this.lastLeft + c,
							this.lastLeft + c,
							0,
							height + c - 1,
							1,
							-1
						);
					}
					else if (this.lastBottom == this.lastTop)
					{
						this.MirrorRegion(mask, // bitmap
							a, // bitmap width
							width - this.lastTop,
							0,
							width + c,
							this.lastTop + c,
							this.lastTop + c - 1,
							height + c - 1,
							-1,
							-1
						);
					}
					else if (this.lastBottom == this.bottomInset)
					{
						// Copies the bottom-right square flipped left to right, so the
						// bottom-right branch must already have run.
						this.MirrorRegion(mask, // bitmap
							a, // bitmap width
							width - this.bottomInset,
							height - this.bottomInset, // source x, y
							width + c,
							height + c,
							this.bottomInset + c - 1,
							height - this.bottomInset,
							-1,
							1
						);
					}
					else
					{
						this.Blur(mask, // bitmap
							a, // bitmap width
							0,
							height - this.lastBottom,
							this.lastBottom + c,
							height + c,
							kernel
						);
					}

					// Turns the kernel into running sums in place, so every Blur call that needs
					// the original weights must run before this loop.
					for (var i = 1; i < kernel.Length; i++)
					{
						kernel[i] += kernel[i - 1];
					}

					var ramp = new byte[kernel.Length];
					var total = kernel[kernel.Length - 1];
					for (var n = 0; n < kernel.Length; n++)
					{
						// Each ramp entry is a running sum scaled to 255; for radius 1 the kernel
						// 1353, 10000, 1353 gives 27, 227, 255.
						ramp[n] = (byte)(kernel[n] * 255 / total);
					}

					// Draw top part of the shadow
					for (var y = this.lastLeft + c; y < width - this.lastTop; y++)
					{
						for (var x = 0; x < c; x++)
						{
							// Here y walks columns and x walks rows. The band is c rows deep and
							// straddles the content edge by radius on each side, with ramp[0] on
							// the innermost row.
							mask[(c - 1 - x) * a + y] = ramp[x];
						}
					}

					// Draw right part of the shadow
					for (var x = this.lastTop + c; x < height - this.bottomInset; x++)
					{
						var z = x * a + width;
						for (var y = 0; y < c; y++)
						{
							mask[z + y] = ramp[y];
						}
					}

					// Draw bottom part of the shadow
					for (var y = this.lastBottom + c; y < width - this.bottomInset; y++)
					{
						for (var x = 0; x < c; x++)
						{
							mask[(height + x) * a + y] = ramp[x];
						}
					}

					// Draw left part of the shadow
					for (var x = this.lastLeft + c; x < height - this.lastBottom; x++)
					{
						var z = x * a + c - 1;
						for (var y = 0; y < c; y++)
						{
							mask[z - y] = ramp[y];
						}
					}
				}
				else
				{
					this.Blur(mask, // bitmap
						a, // bitmap width
						0,
						0,
						a,
						b,
						kernel
					);
				}
			}

			var padLeft = Math.Max(0, radius - offsetX);
			var padTop = Math.Max(0, radius - offsetY);
			var padRight = Math.Max(0, radius + offsetX);
			var padBottom = Math.Max(0, radius + offsetY);
			Resample(width + padLeft + padRight,
						height + padTop + padBottom, -16777216);

			this.Translate((double)(-padLeft), (double)padTop, -16777216, 1, 1d);
			// draw the foreground into the shadow bitmap
			this.ApplyShadowMask(mask, a, (radius - offsetX - padLeft), (radius - offsetY - padTop), shadowColor, foregroundColor, -padLeft, -padTop);
		}

		// Blurs a region of a matrix with the given kernel.
		private void Blur(byte[] bitmap, // pointer to image, will be modified
			int width, // image width
			int x0, // starting x
			int y0, int x1, // starting y, ending x
			int y1, // ending y
			int[] kernel) // the convolution mask
		{
			// Radius 0 yields a one-entry kernel, so the bitmap is left unchanged.
			if (ImageMath.Length(kernel) < 3 // no conv. mask
				|| width == 0 // zero width
				|| x0 >= x1 || y0 >= y1 // empty region
			)
				return;

			var size = (kernel.Length - 1) / 2;
			var i2 = size + size;
			var maxLength = Math.Max(x1 - x0, y1 - y0);
			var arr = new byte[maxLength + i2];

			// horizontal blurring

			for (var y = y0; y < y1; y++)
			{
				var offset = y * width;
				var blurSize = size;
				for (var x = x0; x < x1; x++)
				{
					arr[blurSize++] = bitmap[offset + x];
				}
				// The edge samples are repeated into the padding, so the blur reads only inside
				// the region and each corner square is blurred on its own.
				ImageMath.Fill(arr, 0, size, arr[size]);
				ImageMath.Fill(arr, blurSize, blurSize + size, arr[blurSize - 1]);
				blurSize = 0;
				for (var x = x0; x < x1; x++)
				{
					bitmap[offset + x] = this.Convolve(arr, blurSize, kernel);
					blurSize++;
				}
			}

			// vertical blurring

			for (var x = x0; x < x1; x++)
			{
				var blurSize = size;
				for (var y = y0; y < y1; y++)
				{
					arr[blurSize++] = bitmap[y * width + x];
				}
				ImageMath.Fill(arr, 0, size, arr[size]);
				ImageMath.Fill(arr, blurSize, blurSize + size, arr[blurSize - 1]);
				blurSize = 0;
				for (var y = y0; y < y1; y++)
				{
					bitmap[y * width + x] = this.Convolve(arr, blurSize++, kernel);
				}
			}
		}

		private byte Convolve(byte[] data, int offset, int[] kernel)
		{
			var sum = 0;
			var cnt = 0;
			for (var i = kernel.Length - 1; i >= 0; i--)
			{
				var a1 = kernel[i];
				sum += data[offset + i] * a1;
				cnt += a1;
			}
			return (byte)(sum / cnt);
		}

		private int[] BuildGaussianKernel(int radius) // size of the shadow border
		{
			// Radius 2 gives sd 1 and the kernel 1353, 6065, 10000, 6065, 1353.
			var sd = radius / 2.0; // corresponding standard deviation
			var factor = sd == 0 ? -1.0 : -1.0 / (2 * sd * sd);
			var ret = new int[radius * 2 + 1];

			for (var i = -radius; i <= radius; i++)
			{
				ret[i + radius] = (int)ImageMath.Round((10000 * Math.Exp(i * i * factor)));
			}
			return ret;
		}

		// copies a region of the bitmap to another place in it, stepping by the given directions
		private void MirrorRegion(byte[] bitmap,
			int width, int x0, int y0, // source
			int x1, int y1, int targetX, int targetY, // target
			int stepX, int stepY)
		{
			// Source and target share the array, so they must not overlap, or pixels that were
			// already copied are read again.
			for (var y = y0; y < y1; targetY += stepY, y++)
			{
				var i0 = y * width;                    // starting offset in the source region
				var i = targetY * width + targetX; // starting offset in the target region
				for (var x = x0; x < x1; x++)
				{
					bitmap[i] = bitmap[i0 + x];
					i += stepX;
				}
			}
		}

		private void CopyAlpha(byte[] target,
			int targetWidth, int x0, int y0 // target
		)
		{
			for (var y = 0; y < this.Height; y++)
			{
				var k = y * this.Width;
				var i = y0 * targetWidth + x0; // offset in target arr
				for (var x = 0; x < this.Width; x++)
				{
					target[i++] = (byte)((this.Pixels[k++] >> 24) & 0xFF);
				}
				y0++;
			}
		}

		private void ApplyShadowMask(byte[] mask,
			int maskWidth, int maskX, int maskY, // mask
			int shadowColor, int fillColor, int offsetX, int offsetY // colors and offset
		)
		{
			this.forcePalette = fillColor != -16777216 ? ImageMath.InRange(1, fillColor >> 24 & 255, 254) : true;

			for (var y = 0; y < Height; y++)
			{
				var k = y * Width; // line start
				var i = (y + maskY) * maskWidth; // offset of the row in the mask
				var testOffset = ImageMath.InRange(0, i, mask.Length - maskWidth);

				for (var x = 0; x < Width; x++, k++)
				{
					var ca = Pixels[k];
					var a2 = ca >> 24 & 0xFF;

					// Fully transparent pixels get neither the fill nor the shadow.
					if (a2 != 0)
					{
						int x2 = x + offsetX, y2 = y + offsetY;
						var b = this.ResolveColor(fillColor, x2, y2);
						if (testOffset)
						{
							var testColOffset = x + maskX;
							if (ImageMath.InRange(0, testColOffset, maskWidth - 1))
							{
								int arrColor = mask[i + testColOffset];
								if (arrColor != 0xFF) // fully opaque mask leaves the color as it is
								{
									if (arrColor == 0)
									{
										// write shadow color
										b = this.BlendColors(b, shadowColor, x2, y2);
									}
									else
									{
										// write both colors
										b = this.BlendColors(b, this.CombineAlpha(arrColor, this.ResolveColor(shadowColor, offsetX, offsetY)), x2, y2);
									}

								}
							}
						}
						Pixels[k] = this.BlendColors(b, ca, x2, y2);
					}
				}
			}
		}

		// combines an alpha value with the alpha of the given color
		private int CombineAlpha(int alpha, int color)
		{
			var c = color >> 24 & 0xFF;
			// Coverage adds up: alpha 128 over a color alpha of 128 gives 255 - 127*127/255 = 192.
			c = c == 0 ? alpha : 255 - (255 - c) * (255 - alpha) / 255;
			return c != 0xFF ? (color & 0xFFFFFF) | (c << 24) : unchecked((int)0xFF000000);
		}

		internal void DrawPolygon(double[] xs, double[] ys, int lineColor, int fillColor)
		{
			if (xs == null || ys == null)
				return;
			var length = Math.Min(xs.Length, ys.Length);
			if (length < 3 || lineColor == unchecked((int)0xFF000000) && fillColor == unchecked((int)0xFF000000)) return;
			var pb = new ArcBuilder();
			// Starting from the last vertex closes the outline. Any extra entries in the longer
			// array are ignored.
			var x0 = xs[length - 1];
			var y0 = ys[length - 1];
			for (var j = 0; j < length; j++)
			{
				pb.AddLine(x0, y0, xs[j], ys[j], lineColor, false); // x0, y0, x1, y1, color
				x0 = xs[j];
				y0 = ys[j];
			}
			pb.DrawArcSpans(this, fillColor, false, false);
		}

		internal void FillPolygon(double[] xs, double[] ys, int color)
		{
			if (color == unchecked((int)0xFF000000)) return;
			// Fans triangles from the first vertex, so the result matches the polygon only when
			// every vertex is visible from it. ys must be at least as long as xs.
			for (var i = 2; i < xs.Length; i++) this.BlendTriangle(xs[0], ys[0], 1, xs[i - 1], ys[i - 1], 1, xs[i], ys[i], 1, color);
		}

		internal void LoadImage(byte[] data, int offset, int width, int unused)
		{
			// The width argument is replaced by the decoder's value. The height is the truncated
			// quotient, so 10 pixels at width 4 give height 2.
			var ac = this.pixelConverter.Decode(data, offset, out width);
			if (ImageMath.Length(ac) <= 0 || width <= 0 || width > ac.Length) return;
			this.SetBuffer(width, ac.Length / width, ac);
		}

		internal void AddComment(string text) { }
	}
}
