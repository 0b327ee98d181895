/*
 * Builds gradient definitions for curve and line segments and turns them into cached reference
 * text for the shared LabelBase rendering. On the first Render, CurveSegment and LineSegment2
 * compose a definition from their geometry and four-entry color data, register it with the writer,
 * and keep a reference to it in baseText. The sign of the first color entry decides whether
 * prefixText or a second registered object in infixText is also produced.
 * ColoredCurveSegment.InterpolateColors packs the color stops into that four-entry form, and the
 * constructors fill the fields Render reads, so they must be set before Render runs.
 */
using System;
using System.Text;

namespace Charting
{
	internal partial class PathWriter
	{
		private partial class CurveSegment : LabelBase
		{
			internal override void Render(PathWriter writer, StringBuilder output, string before, string after)
			{
				// Everything is built only while baseText is empty, so the objects are registered
				// with the writer once per segment and later renders reuse the cached strings.
				if(MathUtil.IsEmpty(baseText))
				{
					var left = writer.FormatNumber(boundsLeft);
					var top = writer.NegateNumber(boundsTop);
					var right = writer.FormatNumber(boundsRight);
					var bottom = writer.NegateNumber(boundsBottom);

					var c = new TextBuilder();
					c
						.Clear()
						.Append(StringTable.GetMessage(98336))
						.Append(StringTable.GetMessage(98365))
						.AppendNumber(left).AppendNumber(top).AppendNumber(right).AppendNumber(bottom)
						.Append(StringTable.GetMessage(19902))
						.Append(StringTable.GetMessage(98382));

					// InterpolateColors always returns four entries, so its output takes the else
					// branch, appending the ids at indices 1 to 3 and closing with ']'.
					if(colorData.Length < 4)
					{
						c.Append(StringTable.GetMessage(98419))
							.Append(StringTable.GetMessage(98464))
							.AppendInt(colorData[1]);
					}
					else
					{
						c.Append(StringTable.GetMessage(98483))
							.Append(StringTable.GetMessage(98526))
							.AppendInt(colorData[1])
							.AppendInt(colorData[2])
							.AppendInt(colorData[3])
							.Append(']');
					}

					var objectId = writer.AddStringObject(c.ToString());

					c
						.Clear()
						.Append(StringTable.GetMessage(98547))
						.Append(StringTable.GetMessage(98576))
						.AppendInt(objectId);

					baseText = c.ToString();

					// A negative entry 0 holds a negated shared alpha byte, so 0x80 is stored as
					// -128 and passed to BuildColorStyle as 128. A positive entry is the id of an
					// alpha definition, which becomes a second object referenced by infixText.
					// Zero produces neither, so a shared alpha of 0 adds no extra text.
					var lineSize = colorData[0];

					if(lineSize < 0)
					{
						prefixText = writer.BuildColorStyle(-lineSize, true, true);
					}

					if(lineSize > 0)
					{
						c
							.Clear()
							.Append(StringTable.GetMessage(98336))
							.Append(StringTable.GetMessage(98365))
							.AppendNumber(left).AppendNumber(top).AppendNumber(right).AppendNumber(bottom)
							.Append(StringTable.GetMessage(19902))
							.Append(StringTable.GetMessage(98419))
							.Append(StringTable.GetMessage(98382))
							.Append(StringTable.GetMessage(98464))
							.AppendInt(lineSize);

						objectId = writer.AddStringObject(c.ToString());

						c
							.Clear()
							.Append(StringTable.GetMessage(98547))
							.Append(StringTable.GetMessage(98576))
							.AppendInt(objectId);

						infixText = c.ToString();
					}
				}

				base.Render(writer, output, before, after);
			}
		}

		private class ColoredCurveSegment : CurveSegment
		{
			internal ColoredCurveSegment(PathWriter writer, double left, double top, double right, double bottom, int[] colors, bool closed)
			{
				// Each bound is shifted by 0.5, which IndexedCurveSegment.Assign does not do.
				boundsLeft = left + 0.5;
				boundsTop = top + 0.5;
				boundsRight = right + 0.5;
				boundsBottom = bottom + 0.5;

				colorData = InterpolateColors(writer, colors);
			}

			/// <summary>
			/// Stops alternate position and color: even indices hold positions and odd indices hold
			/// packed colors, so a length of 4 is exactly two stops.
			/// </summary>
			internal static int[] InterpolateColors(PathWriter writer, int[] stops)
			{
				var result = new int[4];
				int startColor, endColor;

				if(stops.Length <= 4)
				{
					startColor = stops[1];
					endColor = stops[3];

					// A color whose top byte is 0xFF and whose lower 24 bits are zero borrows the
					// other color's lower 24 bits. The end is patched first, so the start check
					// sees the patched end.
					if(endColor == -16777216)
					{
						endColor |= startColor & 0xFFFFFF;
					}

					if(startColor == -16777216)
					{
						startColor |= endColor & 0xFFFFFF;
					}

					result[1] = ExtractChannel(writer, startColor, endColor, 16);
					result[2] = ExtractChannel(writer, startColor, endColor, 8);
					result[3] = ExtractChannel(writer, startColor, endColor, 0);

					// The long masks compare only the top bytes. When they match, entry 0 holds
					// that byte negated instead of an object id, for example 0xFF becomes -255.
					if((startColor & 0xFF000000L) == (endColor & 0xFF000000L))
					{
						result[0] = -((startColor >> 24) & 0xFF);
					}
					else
					{
						result[0] = ExtractChannel(writer, startColor, endColor, 24);
					}

					return result;
				}

				byte[] bytes = new byte[] {
					0, 255
				};
				var rangeId = writer.InternBytes(bytes);
				var builder = new TextBuilder();

				var alphaShared = true;

				builder.Append(StringTable.GetMessage(98593));

				// With an even length L the loop covers (L-2)/2 adjacent stop pairs, for example
				// two pairs for length 6, and appends the shared 0..255 range id once per pair.
				for(int i=2;i<stops.Length;i+=2)
				{
					// alphaShared stays true only if every adjacent pair has the same top byte.
					alphaShared = alphaShared && (stops[i-1] & 0xFF000000L) == (stops[i+1] & 0xFF000000L);

					builder.AppendInt(rangeId);
				}

				builder.Append(StringTable.GetMessage(19902));

				var lastStop = stops[stops.Length-2];

				// Positions are normalized by the last stop's position. With a last position of
				// 200, an interior position of 100 is written as 0.5. A last position of 0 or
				// below falls back to a factor of 1/256.
				var stopScale = lastStop <= 0?1/256D:1.0/lastStop;

				builder.Append(StringTable.GetMessage(98670));

				// Only interior positions are written, because the first and last stops are the
				// range ends.
				for(int i=2;i<stops.Length-2;i+=2)
				{
					builder.Append(stops[i]*stopScale);
				}

				builder.Append(StringTable.GetMessage(19902));

				// p must be captured here, because FormatChannelStops clears and reuses the same
				// builder.
				var p = builder.ToString();

				result[1] = writer.AddStringObject(p + FormatChannelStops(builder, stops, 16));
				result[2] = writer.AddStringObject(p + FormatChannelStops(builder, stops, 8));
				result[3] = writer.AddStringObject(p + FormatChannelStops(builder, stops, 0));

				if(alphaShared)
				{
					result[0] = -((stops[1]>>24)&0xFF);
				}
				else
				{
					result[0] = writer.AddStringObject(p + FormatChannelStops(builder, stops, 24));
				}

				return result;
			}

			/// <summary>
			/// Returns the interned pair of bytes at the given shift from both colors. The alpha
			/// byte (shift 24) is stored inverted, so 0xFF becomes 0 and 0x40 becomes 191.
			/// </summary>
			private static int ExtractChannel(PathWriter writer, int startColor, int endColor, int shift)
			{
				byte[] channel = new byte[]
				{
					(byte)((startColor >> shift) & 0xFF),
					(byte)((endColor >> shift) & 0xFF)
				};

				if(shift == 24)
				{
					channel[0] = (byte)(255-channel[0]);
					channel[1] = (byte)(255-channel[1]);
				}

				return writer.InternBytes(channel);
			}

			/// <summary>
			/// For each adjacent pair this writes the channel's start and end values as fractions
			/// of 255, for example 128 becomes about 0.502. It applies the same lower-24-bit
			/// borrowing and alpha inversion as the two-stop path.
			/// </summary>
			internal static string FormatChannelStops(TextBuilder builder, int[] stops, int shift)
			{
				var c = builder.Clear().Append(StringTable.GetMessage(98687));

				for(int i=2;i<stops.Length;i+=2)
				{
					var a = stops[i-1];
					var b = stops[i+1];

					if(b == -16777216)
					{
						b |= a & 0xFFFFFF;
					}

					if(a == -16777216)
					{
						a |= b & 0xFFFFFF;
					}

					var startValue = (a >> shift)&0xFF;
					var endValue = (b >> shift)&0xFF;

					if(shift == 24)
					{
						startValue = 255 - startValue;
						endValue = 255 - endValue;
					}

					c
						.Append(startValue/255.0)
						.Append(endValue/255.0);
				}

				return builder.Append(StringTable.GetMessage(19902)).ToString();
			}
		}

		private class LineSegment2 : LabelBase
		{
			protected double originX;
			protected double startX;
			protected double startY;
			protected double scale;

			protected int[] colorValues;

			internal override void Render(PathWriter writer, StringBuilder output, string before, string after)
			{
				if(MathUtil.IsEmpty(baseText))
				{
					var origin = writer.FormatNumber(originX);
					// The negated start coordinate is divided by scale, so the definition is
					// written in units that the scale appended to the reference text restores.
					var offset = writer.NegateNumber(startX) / scale;
					var end = writer.RoundNumber(startY);

					var c = new TextBuilder();
					c
						.Clear()
						.Append(StringTable.GetMessage(98704))
						.Append(StringTable.GetMessage(98365))
						.AppendNumber(origin)
						.Append(offset)
						.AppendFixed(0)
						.AppendNumber(origin)
						.Append(offset)
						.AppendNumber(end)
						.Append(']')
						.Append(StringTable.GetMessage(98382));

					if(colorValues.Length < 4)
					{
						c.Append(StringTable.GetMessage(98419))
							.Append(StringTable.GetMessage(98464))
							.AppendInt(colorValues[1]);
					}
					else
					{
						c.Append(StringTable.GetMessage(98483))
							.Append(StringTable.GetMessage(98526))
							.AppendInt(colorValues[1])
							.AppendInt(colorValues[2])
							.AppendInt(colorValues[3])
							.Append(']');
					}

					var objectId = writer.AddStringObject(c.ToString());

					c
						.Clear()
						.Append(StringTable.GetMessage(98547))
						.Append(StringTable.GetMessage(98576))
						.AppendInt(objectId)
						.Append(StringTable.GetMessage(98733))
						.Append(scale)
						.Append(StringTable.GetMessage(98760));

					// The reference text wraps the object id with scale, so both baseText and
					// infixText carry the same scaling.
					baseText = c.ToString();

					var lineSize = colorValues[0];

					if(lineSize < 0)
					{
						prefixText = writer.BuildColorStyle(-lineSize, true, true);
					}

					if(lineSize > 0)
					{
						c
							.Clear()
							.Append(StringTable.GetMessage(98704))
							.Append(StringTable.GetMessage(98365))
							.AppendNumber(origin)
							.Append(offset)
							.AppendFixed(0)
							.AppendNumber(origin)
							.Append(offset)
							.AppendNumber(end)
							.Append(']')
							.Append(StringTable.GetMessage(98419))
							.Append(StringTable.GetMessage(98382))
							.Append(StringTable.GetMessage(98464))
							.AppendInt(lineSize);

						objectId = writer.AddStringObject(c.ToString());

						c
							.Clear()
							.Append(StringTable.GetMessage(98547))
							.Append(StringTable.GetMessage(98576))
							.AppendInt(objectId)
							.Append(StringTable.GetMessage(98733))
							.Append(scale)
							.Append(StringTable.GetMessage(98760));

						infixText = c.ToString();
					}
				}

				base.Render(writer, output, before, after);
			}
		}

		private class ScaledLineSegment : LineSegment2
		{
			internal ScaledLineSegment(PathWriter writer, int[] colors, int origin, int start, int end, int width, bool closed)
			{
				originX = origin;

				startX = start;
				startY = end;
				// The divisor is clamped to at least 0.0001, so an end of 0 or below cannot divide
				// by zero. A width of 100 with an end of 50 gives a scale of 2.
				scale = width/Math.Max(0.0001, end);

				colorValues = ColoredCurveSegment.InterpolateColors(writer, colors);
			}
		}

		private partial class IndexedCurveSegment : CurveSegment
		{
			private int pointCount;

			/// <summary>
			/// This constructor passes colors through Encode with the writer. The constructor below
			/// assigns the array directly without that step.
			/// </summary>
			internal IndexedCurveSegment(PathWriter writer, int[] colors, int count, double left, double top, double right, double bottom, bool closed)
			{
				this.Assign(Encode(writer, colors), count, left, top, right, bottom, closed);
			}

			internal IndexedCurveSegment(int[] colors, int count, double left, double top, double right, double bottom, bool closed)
			{
				this.Assign(colors, count, left, top, right, bottom, closed);
			}

			/// <summary>
			/// Bounds are stored unshifted, and the caller's colors array is kept as colorData,
			/// which is what the inherited Render reads.
			/// </summary>
			private void Assign(int[] colors, int count, double left, double top, double right, double bottom, bool closed)
			{
				boundsLeft = left;
				boundsTop = top;
				boundsRight = right;
				boundsBottom = bottom;

				pointCount = count;
				colorData = colors;
			}
		}
	}
}
