/*
 * Nested PathWriter types that turn stop pairs and segment geometry into path text.
 * IndexedCurveSegment.Encode packs position/ratio stops into entries whose second int holds two
 * bytes. It either interns those bytes directly or builds two string objects, and ScaledEncoder
 * keeps the two resulting ids. The command classes emit spans through writer.AppendSpan, and the
 * PathSegment types write move and line tokens with y negated.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Charting
{
	internal partial class PathWriter
	{
		private partial class IndexedCurveSegment : CurveSegment
		{
			/// <summary>
			/// Expects stops as an even-length array of position/ratio pairs. It returns two writer
			/// ids: index 0 comes from the high bytes and index 1 from the low bytes of each packed
			/// entry.
			/// </summary>
			internal static int[] Encode(PathWriter writer, int[] stops)
			{
				int[] result = new int[2];
				int shift = 0;
				// When the last stop position is below 800, positions are multiplied by 1024 via a
				// shift of 10. For example, position 3 becomes 3072 when the last position is 500.
				if (MathUtil.GetLength(stops) >= 2 && stops[stops.Length - 2] < 800)
				{
					shift = 10;
				}
				List<int> list = new List<int>();
				for (int i = 0; i < stops.Length; i += 2)
				{
					int ratio = stops[i + 1];
					int position = stops[i] << shift;
					// A ratio of exactly 1024 is not stored itself. Instead it yields entries
					// nudged toward each neighbouring ratio, and neighbours equal to 1024 add
					// nothing.
					if (ratio == 1024)
					{
						// Only looks back when a previous pair exists; that pair's ratio is at i -
						// 1.
						if (i > 1)
						{
							int neighbour = stops[i - 1];
							if (neighbour > 1024)
							{
								IndexedCurveSegment.AppendScaledPair(list, position, 1.001);
							}
							if (neighbour < 1024)
							{
								IndexedCurveSegment.AppendScaledPair(list, position, 0.999);
							}
						}
						// The next pair's ratio is at i + 3. Its entry uses position + 1 so it
						// sorts just after the one for the previous side.
						if (i + 3 < stops.Length)
						{
							int neighbour = stops[i + 3];
							if (neighbour > 1024)
							{
								IndexedCurveSegment.AppendScaledPair(list, position + 1, 1.001);
							}
							if (neighbour < 1024)
							{
								IndexedCurveSegment.AppendScaledPair(list, position + 1, 0.999);
							}
						}
					}
					else
					{
						IndexedCurveSegment.AppendScaledPair(list, position, (double)ratio / 1024.0);
					}
				}
				// Exactly two entries (four ints) skip the string form, and the low and high bytes
				// of both values are interned as two-byte arrays.
				if (list.Count == 4)
				{
					int firstValue = list[1];
					int secondValue = list[3];
					result[1] = writer.InternBytes(new byte[]
					{
						(byte)(firstValue & 255),
						(byte)(secondValue & 255)
					});
					result[0] = writer.InternBytes(new byte[]
					{
						(byte)((firstValue >> 8) & 255),
						(byte)((secondValue >> 8) & 255)
					});
					return result;
				}
				// With any other count, every entry after the first adds one reference to this
				// interned two-byte array.
				int reference = writer.InternBytes(new byte[]
				{
					0,
					byte.MaxValue
				});
				TextBuilder builder = new TextBuilder();
				builder.Append(StringTable.GetMessage(98593));
				for (int j = 2; j < list.Count; j += 2)
				{
					builder.AppendReference(reference);
				}
				builder.Append(']');
				// Interior positions are divided by the last entry's position to map them into
				// 0..1. If that position is not positive, they are divided by 256 instead.
				int last = list[list.Count - 2];
				double factor = (last > 0) ? (1.0 / (double)last) : (1.0 / 256.0);
				builder.Append(StringTable.GetMessage(98670));
				for (int k = 2; k < list.Count - 2; k += 2)
				{
					builder.Append((double)list[k] * factor);
				}
				builder.Append(']');
				string value = builder.ToString();
				int[] key = list.ToArray();
				// Both strings share the same prefix and differ only in the argument 8 or 0, the
				// same shifts used for the high and low bytes above.
				result[0] = writer.AddStringObject(value + PathWriter.ColoredCurveSegment.ExtractChannel(builder, key, 8));
				result[1] = writer.AddStringObject(value + PathWriter.ColoredCurveSegment.ExtractChannel(builder, key, 0));
				return result;
			}

			/// <summary>
			/// Adds one entry: the position, then a packed int whose low byte is 0 below ratio 1
			/// and 255 otherwise. The high byte is the rounded distance from 1. For example, ratio
			/// 0.25 gives (1 - 0.25) * 255 = 191.25, rounded to 191, packed as 191 &lt;&lt; 8 =
			/// 48896. Ratio 0.999 gives 0.255 * 255, which rounds to 0.
			/// </summary>
			private static void AppendScaledPair(List<int> list, int position, double ratio)
			{
				list.Add(position);
				int value = (ratio < 1.0) ? 0 : 255;
				int value2 = (int)MathUtil.Round(((ratio >= 1.0) ? (1.0 - 1.0 / ratio) : (1.0 - ratio)) * 255.0);
				list.Add(value2 << 8 | value);
			}

			internal override void Render(PathWriter writer, StringBuilder output, string operators, string tag)
			{
				writer.AppendSpan(output, operators, this.pointCount, tag, 0);
				base.Render(writer, output, operators, tag);
			}
		}

		private class ScaledEncoder : LineSegment2
		{
			internal ScaledEncoder(PathWriter writer, int[] stops, int offset, int originX, int startX, int startY, int extent)
			{
				this.originX = originX;
				this.startX = startX;
				this.startY = startY;
				// Startup values of 0 or less are clamped to 0.0001 to avoid dividing by zero;
				// extent 100 with startY 50 gives scale 2.0.
				this.scale = (double)extent / Math.Max(0.0001, (double)startY);
				this.offset = offset;
				// Encode's two ids are stored as this segment's colour values.
				this.colorValues = PathWriter.IndexedCurveSegment.Encode(writer, stops);
			}

			internal override void Render(PathWriter writer, StringBuilder output, string operators, string tag)
			{
				writer.AppendSpan(output, operators, this.offset, tag, 0);
				base.Render(writer, output, operators, tag);
			}

			private int offset;
		}

		private class TextCommand : SavedState
		{
			private bool isRelative;

			private int first;

			private int second;

			private int third;

			private string prefix;

			private string suffix;

			internal TextCommand(bool isRelative, int first, int second, int third)
			{
				this.isRelative = isRelative;
				this.first = first;
				this.second = second;
				this.third = third;
			}

			internal override void Render(PathWriter writer, StringBuilder output, string operators, string tag)
			{
				// Prefix and suffix are built once, on the first Render, from the writer's width
				// and height at that moment, then reused.
				if (MathUtil.IsEmpty(this.prefix))
				{
					int total = writer.GetWidth();
					int total2 = writer.GetHeight();
					TextBuilder builder = new TextBuilder();
					// Each built string holds four numbers followed by one shared message. In the
					// non-relative case with width 200 and first 50, suffix starts at 0 with third
					// value 50, and prefix starts at 50 with third value max(0, 150) = 150.
					if (this.isRelative)
					{
						builder.Clear().Append(writer.FormatNumber(0.0)).Append(writer.NegateNumber((double)this.first)).Append(writer.RoundNumber((double)total)).Append(writer.CopyNumber((double)this.first)).Append(StringTable.GetMessage(98769));
					}
					else
					{
						builder.Clear().Append(writer.FormatNumber(0.0)).Append(writer.NegateNumber((double)total2)).Append(writer.RoundNumber((double)this.first)).Append(writer.CopyNumber((double)total2)).Append(StringTable.GetMessage(98769));
					}
					this.suffix = builder.ToString();
					if (this.isRelative)
					{
						// Max(0, ...) keeps the remaining extent from going negative when first
						// exceeds the height.
						builder.Clear().Append(writer.FormatNumber(0.0)).Append(writer.NegateNumber((double)total2)).Append(writer.RoundNumber((double)total)).Append(writer.CopyNumber((double)Math.Max(0, total2 - this.first))).Append(StringTable.GetMessage(98769));
					}
					else
					{
						builder.Clear().Append(writer.FormatNumber((double)this.first)).Append(writer.NegateNumber((double)total2)).Append(writer.RoundNumber((double)Math.Max(0, total - this.first))).Append(writer.CopyNumber((double)total2)).Append(StringTable.GetMessage(98769));
					}
					this.prefix = builder.ToString();
				}
				// Two spans are emitted, with second using prefix and third using suffix.
				writer.AppendSpan(output, this.prefix + operators, this.second, tag, 0);
				writer.AppendSpan(output, this.suffix + operators, this.third, tag, 0);
			}
		}

		private class CodeCommand : SavedState
		{
			private int code;

			/// <summary>
			/// The second argument is ignored.
			/// </summary>
			internal CodeCommand(int code, int unused)
			{
				this.code = code;
			}

			internal override void Render(PathWriter writer, StringBuilder output, string operators, string tag)
			{
				writer.AppendSpan(output, operators, this.code, tag, 0);
			}
		}

		private abstract class PathSegment
		{
			internal PathSegment(double x1, double y1, double x2, double y2, int style)
			{
				this.x1 = x1;
				this.y1 = y1;
				this.x2 = x2;
				this.y2 = y2;
				this.style = style;
			}

			internal abstract void Write(PathWriter writer, TextBuilder builder);

			/// <summary>
			/// Endpoints are compared after scaling by 1000 and rounding, so they count as equal
			/// when they round to the same thousandth.
			/// </summary>
			internal bool IsPoint()
			{
				return MathUtil.Round(this.x1 * 1000.0) == MathUtil.Round(this.x2 * 1000.0) && MathUtil.Round(this.y1 * 1000.0) == MathUtil.Round(this.y2 * 1000.0);
			}

			/// <summary>
			/// A currentX or currentY of 1.7e+308 means there is no current point and forces a
			/// move. Otherwise a move is written only when the start differs by more than 1e-5 in x
			/// or y.
			/// </summary>
			internal void WriteMoveIfNeeded(PathWriter writer, TextBuilder builder, double currentX, double currentY)
			{
				if (currentX == 1.7e+308 || currentY == 1.7e+308 || Math.Abs(this.x1 - currentX) > 1E-05 || Math.Abs(this.y1 - currentY) > 1E-05)
				{
					builder.AppendToken(writer.FormatNumber(this.x1)).AppendToken(writer.NegateNumber(this.y1)).Append(StringTable.GetMessage(98782));
				}
				this.Write(writer, builder);
			}

			/// <summary>
			/// Because the sentinel is passed, each standalone segment always starts with a move
			/// token.
			/// </summary>
			internal void WriteTo(PathWriter writer)
			{
				TextBuilder builder = new TextBuilder();
				builder.Append(StringTable.GetMessage(98216));
				this.WriteMoveIfNeeded(writer, builder, 1.7e+308, 1.7e+308);
				writer.WriteLine(writer.Render(builder.ToString(), this.style, -16777216));
			}

			internal double x1;

			internal double y1;

			internal double x2;

			internal double y2;

			internal int style;
		}

		private class LineSegment : PathSegment
		{
			internal LineSegment(double x1, double y1, double x2, double y2, int style) : base(x1, y1, x2, y2, style)
			{
			}

			/// <summary>
			/// Zero-length lines, as judged by IsPoint, write nothing after any move.
			/// </summary>
			internal override void Write(PathWriter writer, TextBuilder builder)
			{
				if (!this.IsPoint())
				{
					builder.AppendToken(writer.FormatNumber(this.x2)).AppendToken(writer.NegateNumber(this.y2)).Append('l');
				}
			}
		}

		private partial class ArcSegment : PathSegment
		{
			/// <summary>
			/// Bounding box, angles and direction are stored alongside the endpoints kept in the
			/// base class.
			/// </summary>
			private double Left;

			private double Top;

			private double Right;

			private double Bottom;

			private double StartAngle;

			private double EndAngle;

			private bool IsReversed;

			internal ArcSegment(double left, double top, double right, double bottom, double startAngle, double endAngle, double x1, double y1, double x2, double y2, int style, bool isReversed) : base(x1, y1, x2, y2, style)
			{
				this.Left = left;
				this.Top = top;
				this.Right = right;
				this.Bottom = bottom;
				this.StartAngle = startAngle;
				this.EndAngle = endAngle;
				this.IsReversed = isReversed;
			}

			/// <summary>
			/// For an angle with cosine 0 and sine 1, sine is stored as -1, handleX is 4/3 and
			/// handleY is (1 * 3) / (3 * -1) = -1.
			/// </summary>
			private void ComputeControlPoints(double angle, out double cosine, out double sine, out double handleX, out double handleY)
			{
				double num = MathUtil.ToRadians(angle);
				cosine = Math.Cos(num);
				sine = -Math.Sin(num);
				handleX = (4.0 - cosine) / 3.0;
				handleY = (1.0 - cosine) * (3.0 - cosine) / (3.0 * sine);
			}
		}
	}
}
