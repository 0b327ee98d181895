/*
 * Per-pixel samplers for Canvas, each a CacheSlot whose Sample(x, y) returns a packed ARGB int. An
 * angular gradient picks palette entries by angle around a centre. Linear and radial ramps map
 * position to a level from 0 to 255 and use that level's gain and bias to retone the colour Owner
 * resolves for a layer. A noise sampler adds a hashed offset that slides along each row, keeping
 * its ring buffer between calls. A threshold sampler returns one of two fixed values.
 */
using System;

namespace Charting
{
	internal partial class Canvas
	{
		private partial class AngularGradient : Canvas.CacheSlot
		{
			internal override int Sample(int x, int y)
			{
				// Atan2(dx, CenterY - y) measures the angle from straight up, turning clockwise as
				// screen y grows downward; it is scaled to an integer, shifted by AngleOffset and
				// reduced modulo 360000.
				int angle = ((int)Math.Round(Math.Atan2(x - this.CenterX, this.CenterY - y) * AngularGradient.AngleScale) - this.AngleOffset) % 360000;
				if (angle > this.TableLimit)
				{
					// Angles past the table go to the nearer end: above MidAngle to the first
					// entry, otherwise to the last.
					return this.Palette[(angle > this.MidAngle) ? 0 : (this.Palette.Length - 1)];
				}
				// Scale and FixedShift map the angle to a palette index in fixed point, and
				// Math.Min caps it at the last entry.
				return this.Palette[Math.Min(angle * this.Scale >> AngularGradient.FixedShift, this.Palette.Length - 1)];
			}
		}

		/// <summary>
		/// A linear ramp: the constructors set a 12-bit fixed-point step per pixel along x and y,
		/// and Sample turns position into a level from 0 to 255 that indexes the gain and bias
		/// tables.
		/// </summary>
		private class SubdivideOperation : Canvas.CacheSlot
		{
			private Canvas Owner;

			private int Layer;

			internal int StepX;

			internal int StepY;

			internal int OriginX;

			internal int OriginY;

			private bool Wrap;

			private int[] BiasTable = new int[256];

			private int[] GainTable = new int[256];

			internal SubdivideOperation(Canvas owner, int[] stops, int[] weights, int layer, double angle, double scale, int originX, int originY)
			{
				this.BuildTables(stops, weights);
				this.Owner = owner;
				this.Layer = layer;
				this.OriginX = originX;
				this.OriginY = originY;
				// Only a negative scale falls back to 1.0.
				if (scale < 0.0)
				{
					scale = 1.0;
				}
				angle = ImageMath.ToRadians(angle);
				// 4096 is one level per pixel in 12-bit fixed point; for angle 0 and scale 1,
				// StepX is 0 and StepY is 4096, so the level is y - OriginY.
				this.StepX = (int)ImageMath.Round(4096.0 * Math.Sin(angle) / scale);
				this.StepY = (int)ImageMath.Round(4096.0 * Math.Cos(angle) / scale);
				this.Wrap = false;
			}

			internal SubdivideOperation(Canvas owner, int[] stops, int[] weights, int layer, int x0, int y0, int x1, int y1, bool wrap)
			{
				this.BuildTables(stops, weights);
				this.Owner = owner;
				this.Layer = layer;
				this.OriginX = x0;
				this.OriginY = y0;
				int lengthSquared = (x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0);
				// Dividing by the squared length puts level 255 at (x1, y1): for (0,0) to (100,0),
				// StepX = 104448000 / 10000 = 10444.8, rounded to 10445, and at x = 100 the level
				// is 1044500 >> 12 = 255.
				this.StepX = (int)ImageMath.Round(((double)x1 - x0) * 4096.0 * 255.0 / (double)lengthSquared);
				this.StepY = (int)ImageMath.Round(((double)y1 - y0) * 4096.0 * 255.0 / (double)lengthSquared);
				this.Wrap = wrap;
			}

			internal override int Sample(int x, int y)
			{
				int level = (x - this.OriginX) * this.StepX + (y - this.OriginY) * this.StepY >> 12;
				if (this.Wrap)
				{
					// With Wrap set, the ramp repeats every 256 levels instead of clamping at the
					// ends.
					return this.SamplePixel(x, y, level & 255);
				}
				return this.SamplePixel(x, y, (level < 0) ? 0 : ((level > 255) ? 255 : level));
			}

			internal int SamplePixel(int x, int y, int level)
			{
				int color = this.Owner.ResolveColor(this.Layer, x, y);
				int alpha = color & -16777216;
				// A fully opaque colour (alpha 0xFF) is returned untouched; any other colour keeps
				// its alpha and is retoned.
				if (alpha == -16777216)
				{
					return color;
				}
				int red = color >> 16 & 255;
				int green = color >> 8 & 255;
				int blue = color & 255;
				int bias = this.BiasTable[level];
				int gain = this.GainTable[level];
				// Each channel becomes c * gain / 1024 + bias, clamped to 0..255.
				red = ImageMath.Clamp(0, (red * gain >> 10) + bias, 255);
				green = ImageMath.Clamp(0, (green * gain >> 10) + bias, 255);
				blue = ImageMath.Clamp(0, (blue * gain >> 10) + bias, 255);
				return alpha | red << 16 | green << 8 | blue;
			}

			/// <summary>
			/// stops holds (position, value) pairs, and each table entry is interpolated between
			/// the two pairs around it. A value up to 1024 is a plain gain. A larger value g
			/// becomes bias 255 - 255*1024/g and gain 1024*1024/g, mapping c to about 255 - (255 -
			/// c)*1024/g; for g = 2048 that is gain 512 and bias 128, so 0 maps to 128 and 255 to
			/// 255.
			/// </summary>
			private void BuildTables(int[] stops, int[] weights)
			{
				int index = 0;
				int start = 0;
				int end = -1;
				int span = 1;
				int startGain = 0;
				int startBias = 0;
				int endGain = 0;
				int endBias = 0;
				for (int i = 0; i < 256; i++)
				{
					// Moves to the next segment only while a further pair exists, so once the
					// pairs run out the last segment is extended past its end.
					if (i > end && index + 4 <= stops.Length)
					{
						index += 2;
						start = stops[index - 2];
						end = stops[index];
						span = ((1 > end - start) ? 1 : (end - start));
						if (weights == null || weights.Length < index + 2)
						{
							startGain = stops[index - 1];
							if (startGain <= 1024)
							{
								startBias = 0;
							}
							else
							{
								startBias = 255 - 261120 / startGain;
								startGain = 1048576 / startGain;
							}
							endGain = stops[index + 1];
							if (endGain <= 1024)
							{
								endBias = 0;
							}
							else
							{
								endBias = 255 - 261120 / endGain;
								endGain = 1048576 / endGain;
							}
						}
						else
						{
							// When weights are given, a weight w of 1024ths blends toward white:
							// the gain shrinks by (1024 - w)/1024 and the bias grows to
							// 255*w/1024.
							startGain = stops[index - 1] * (1024 - weights[index - 1]) >> 10;
							startBias = 255 * weights[index - 1] >> 10;
							endGain = stops[index + 1] * (1024 - weights[index + 1]) >> 10;
							endBias = 255 * weights[index + 1] >> 10;
						}
					}
					this.BiasTable[i] = Interpolate(startBias, endBias, span, i - start);
					this.GainTable[i] = Interpolate(startGain, endGain, span, i - start);
				}
			}

			private static int Interpolate(int from, int to, int span, int offset)
			{
				// Rounded linear interpolation: from 0 to 100 over span 10 at offset 5 gives (500
				// + 5) / 10 = 50; an offset outside 0..span extrapolates.
				return (from * (span - offset) + to * offset + span / 2) / span;
			}
		}

		/// <summary>
		/// Radial ramp: it reuses the base tables and SamplePixel but replaces the steps so the
		/// level grows with elliptical distance from the origin.
		/// </summary>
		private class CompositeOperation : Canvas.SubdivideOperation
		{
			internal CompositeOperation(Canvas owner, int[] stops, int[] weights, int layer, int originX, int originY, int radiusX, int radiusY) : base(owner, stops, weights, layer, 0.0, 1.0, originX, originY)
			{
				this.ComputeSteps(radiusX, radiusY);
			}

			private void ComputeSteps(int radiusX, int radiusY)
			{
				// 1044480 is 255 * 4096, so each radius maps to 255 levels; radiusX 100 gives
				// StepX 10445, and a point 50 pixels out lands on level 127.
				this.StepX = (int)ImageMath.Round(1044480.0 / (double)radiusX);
				this.StepY = (int)ImageMath.Round(1044480.0 / (double)radiusY);
			}

			internal override int Sample(int x, int y)
			{
				int dx = (x - this.OriginX) * this.StepX >> 12;
				int dy = (y - this.OriginY) * this.StepY >> 12;
				int distanceSquared = dx * dx + dy * dy;
				// The square root of 64960 is about 254.87, which rounds to 255, so from this
				// distance on the result is 255 without the root.
				if (distanceSquared >= 64960)
				{
					return SamplePixel(x, y, 255);
				}
				return SamplePixel(x, y, (int)Math.Round(Math.Sqrt((double)distanceSquared)));
			}
		}

		/// <summary>
		/// Adds smooth hashed noise: RingBuffer keeps 16-bit hashes of the last 100 positions in
		/// the row, and RunningSum is their box sum.
		/// </summary>
		private class BlendOperation : Canvas.CacheSlot
		{
			private const int RingSize = 100;

			/// <summary>
			/// 3276800 is 100 * 32768, the centre of a sum of 100 values from 0 to 65535, so the
			/// offset swings both ways around zero.
			/// </summary>
			private const int BiasOffset = 3276800;

			private const int ShiftBits = 20;

			private Canvas Owner;

			private int Row;

			private int Gain;

			private int LastX;

			private int LastY;

			private int RunningSum;

			private int[] RingBuffer = new int[100];

			internal BlendOperation(Canvas owner, int row, int gain)
			{
				this.Owner = owner;
				this.Row = row;
				this.Gain = gain;
				this.LastX = -2147483647;
				this.LastY = -2147483647;
				this.RunningSum = 0;
			}

			private uint HashMix(uint value)
			{
				value = ~value + (value << 15);
				value ^= value >> 12;
				value += value << 2;
				value ^= value >> 4;
				value *= 2057U;
				value ^= value >> 16;
				return value;
			}

			private int AdjustChannels(int color, int delta)
			{
				int alpha = color & -16777216;
				if (alpha == -16777216)
				{
					// Opaque input comes out as opaque black, not as the adjusted colour.
					return -16777216;
				}
				return alpha | ImageMath.Clamp(0, (color & 16711680) + (delta << 16), 16711680) | ImageMath.Clamp(0, (color & 65280) + (delta << 8), 65280) | ImageMath.Clamp(0, (color & 255) + delta, 255);
			}

			internal override int Sample(int x, int y)
			{
				// The seed (y << 16) + x fixes the hash for each position, so a value refreshed
				// incrementally matches one filled from scratch.
				int slot = x % 100;
				uint seed = (uint)((long)((y << 16) + x));
				if (y == this.LastY)
				{
					int deltaX = x - this.LastX;
					if (deltaX == 1)
					{
						this.RunningSum -= this.RingBuffer[slot];
						this.RunningSum += (this.RingBuffer[slot] = (int)(this.HashMix(seed) & 65535U));
					}
					else if (deltaX == -1)
					{
						int lastSlot = this.LastX % 100;
						this.RunningSum -= this.RingBuffer[lastSlot];
						this.RunningSum += (this.RingBuffer[lastSlot] = (int)(this.HashMix(seed - 100u + 1u) & 65535U));
					}
					else if (deltaX > 1 && deltaX < 50)
					{
						int lastSlot = this.LastX % 100;
						while (slot != lastSlot)
						{
							this.RunningSum -= this.RingBuffer[slot];
							this.RunningSum += (this.RingBuffer[slot] = (int)(this.HashMix(seed--) & 65535U));
							if (--slot < 0)
							{
								slot = 99;
							}
						}
					}
					else if (deltaX < -1 && deltaX > -50)
					{
						int lastSlot = this.LastX % 100;
						seed -= 100u;
						do
						{
							if (++slot >= 100)
							{
								slot = 0;
							}
							this.RunningSum -= this.RingBuffer[slot];
							this.RunningSum += (this.RingBuffer[slot] = (int)(this.HashMix(seed++) & 65535U));
						}
						while (slot != lastSlot);
					}
					else
					{
						// Any other step, including a repeat of the same x, makes LastY differ so
						// the block below refills all 100 slots.
						this.LastY = y - 1;
					}
				}
				if (this.LastY != y)
				{
					this.LastY = y;
					int startSlot = slot;
					this.RunningSum = 0;
					do
					{
						// Fills slots downward from x with seeds x, x-1, ..., covering the 100
						// positions ending at x.
						this.RunningSum += (this.RingBuffer[slot] = (int)(this.HashMix(seed--) & 65535U));
						if (--slot < 0)
						{
							slot = 99;
						}
					}
					while (slot != startSlot);
				}
				this.LastX = x;
				return this.AdjustChannels(this.Owner.ResolveColor(this.Row, x, y), (this.RunningSum - 3276800) * this.Gain >> 20);
			}

			internal override void FillRow(Canvas canvas, int x, int endX, int y, int[] pixels, int offset)
			{
				if (endX > x)
				{
					// The first pixel goes through Sample so the ring buffer and LastX and LastY
					// match that position before the rolling loop.
					pixels[offset++] = this.Sample(x++, y);
				}
				if (x >= endX)
				{
					return;
				}
				Canvas.CacheSlot next = this.Owner.FindNode(this.Row);
				if (next == null)
				{
					// With no next node, Row is used as the fill colour, and an opaque Row becomes
					// opaque black as in AdjustChannels.
					if ((this.Row & -16777216) == -16777216)
					{
						this.Row = -16777216;
					}
					ImageMath.Fill(pixels, offset, offset + endX - x, this.Row);
					return;
				}
				// The next node writes the rest of the row first; the loop below then adds the
				// noise on top of those pixels.
				next.FillRow(canvas, x, endX, y, pixels, offset);
				int slot = x % 100;
				uint seed = (uint)((long)((y << 16) + x));
				while (x < endX)
				{
					this.RunningSum -= this.RingBuffer[slot];
					this.RunningSum += (this.RingBuffer[slot] = (int)(this.HashMix(seed++) & 65535U));
					if (++slot >= 100)
					{
						slot = 0;
					}
					pixels[offset] = this.AdjustChannels(pixels[offset], (this.RunningSum - 3276800) * this.Gain >> 20);
					x++;
					offset++;
				}
			}
		}

		private class ShadeOperation : Canvas.CacheSlot
		{
			private bool useX;

			private int threshold;

			private int valueBelow;

			private int valueAtOrAbove;

			internal ShadeOperation(bool useX, int threshold, int valueBelow, int valueAtOrAbove)
			{
				this.useX = useX;
				this.threshold = threshold;
				this.valueBelow = valueBelow;
				this.valueAtOrAbove = valueAtOrAbove;
			}

			internal override int Sample(int x, int y)
			{
				int limit = this.threshold;
				int position;
				if (!this.useX)
				{
					position = x;
				}
				else
				{
					position = y;
				}
				// The comparison is inclusive: with threshold 10, position 10 gives valueAtOrAbove
				// and position 11 gives valueBelow.
				if (limit >= position)
				{
					return this.valueAtOrAbove;
				}
				return this.valueBelow;
			}
		}
	}
}
