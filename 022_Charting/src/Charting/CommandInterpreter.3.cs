/*
 * Decodes a recorded drawing-command stream into a new Canvas2, replaying each record onto it.
 * Decode reads one opcode per record, pulls that opcode's operands from the reader in a fixed
 * order, and forwards them to the matching Canvas2 method. Brush records register brushes by id,
 * Shape and Text records consume repeated sub-entries, and DefineSymbol records render nested
 * interpreters taken from objectTable into symbols that later Merge records composite. After each
 * record, any unread operands are reported as an error before the reader advances.
 */
namespace Charting
{
	internal partial class CommandInterpreter
	{
		/// <summary>
		/// Builds and returns a fresh canvas on every call, passing parent on to it; the reader is
		/// rewound first, so the same stream can be replayed again.
		/// </summary>
		private Canvas2 Decode(Canvas2 parent)
		{
			// Resets the interpreter's own canvas field, which is separate from the target that
			// receives the drawing below.
			this.canvas.Clear();
			this.reader.Reset();
			Canvas2 target = new Canvas2(this, parent);
			// Symbol ids are local to one Decode call, so a Merge record can only use a symbol
			// defined earlier in this same stream.
			System.Collections.Generic.Dictionary<int, Canvas2> symbols = new System.Collections.Generic.Dictionary<int, Canvas2>();
			this.reader.Seek(0);
			// Each pass handles exactly one record: read opcode, read its operands, check that
			// nothing is left, then Advance().
			while (this.reader.HasMore())
			{
				OpCode opCode = this.reader.ReadOpCode();
				switch (opCode)
				{
				case OpCode.SetSize:
				{
					int width = this.reader.ReadInt();
					int height = this.reader.ReadInt();
					int resolution = this.reader.ReadInt();
					target.SetSize(width, height, resolution);
					break;
				}
				case OpCode.Resize:
				{
					int width = this.reader.ReadInt();
					int height = this.reader.ReadInt();
					target.Resize(width, height);
					break;
				}
				case OpCode.AffineTransform:
				{
					double m11 = this.reader.ReadDouble();
					double m12 = this.reader.ReadDouble();
					double m21 = this.reader.ReadDouble();
					double m22 = this.reader.ReadDouble();
					double offsetX = this.reader.ReadDouble();
					double offsetY = this.reader.ReadDouble();
					int originX = this.reader.ReadInt();
					int originY = this.reader.ReadInt();
					double factor = this.reader.ReadDouble();
					// The nine operands are read in exactly the order they were written; swapping
					// any two reads would shift every later value in the record.
					target.SetTransform(m11, m12, m21, m22, offsetX, offsetY, originX, originY, factor);
					break;
				}
				case OpCode.SetClipRect:
				{
					int left = this.reader.ReadInt();
					int top = this.reader.ReadInt();
					int width = this.reader.ReadInt();
					int height = this.reader.ReadInt();
					target.SetClipRect(left, top, width, height);
					break;
				}
				case OpCode.SetBgColor:
				{
					int color = this.reader.ReadInt();
					target.SetBackground(color);
					break;
				}
				case OpCode.SetBgRoundedClip:
				{
					int left = this.reader.ReadInt();
					int top = this.reader.ReadInt();
					int width = this.reader.ReadInt();
					int height = this.reader.ReadInt();
					int radius = this.reader.ReadInt();
					target.SetRoundedClip(left, top, width, height, radius);
					break;
				}
				case OpCode.SetBgDropShadow:
				{
					int left = this.reader.ReadInt();
					int top = this.reader.ReadInt();
					int width = this.reader.ReadInt();
					int height = this.reader.ReadInt();
					int shadowColor = this.reader.ReadInt();
					target.SetDropShadow(left, top, width, height, shadowColor);
					break;
				}
				case OpCode.Line:
				{
					double x1 = this.reader.ReadDouble();
					double y1 = this.reader.ReadDouble();
					double x2 = this.reader.ReadDouble();
					double y2 = this.reader.ReadDouble();
					int lineColor = this.reader.ReadInt();
					int lineWidth = this.reader.ReadInt();
					target.DrawLine(x1, y1, x2, y2, lineColor, lineWidth);
					break;
				}
				case OpCode.Polygon:
				{
					int fillColor = this.reader.ReadInt();
					int lineColor = this.reader.ReadInt();
					double[] xs = this.reader.ReadDoubleArray();
					double[] ys = this.reader.ReadDoubleArray();
					target.DrawPolygon(xs, ys, fillColor, lineColor);
					break;
				}
				case OpCode.ExactPolygon:
				{
					int lineColor = this.reader.ReadInt();
					double[] xs = this.reader.ReadDoubleArray();
					double[] ys = this.reader.ReadDoubleArray();
					// Reuses the polygon call with a fixed fill argument, since this record
					// carries only an outline color.
					target.DrawPolygon(xs, ys, -16777216, lineColor);
					break;
				}
				case OpCode.RoundedRect:
				{
					double x1 = this.reader.ReadDouble();
					double y1 = this.reader.ReadDouble();
					double x2 = this.reader.ReadDouble();
					double y2 = this.reader.ReadDouble();
					int radius = this.reader.ReadInt();
					int edgeColor = this.reader.ReadInt();
					int fillColor = this.reader.ReadInt();
					// One radius and one edge color are repeated for all four corners and edges,
					// giving the same call as MultiRoundedRect with equal values.
					target.DrawRoundedRect(x1, y1, x2, y2, radius, radius, radius, radius, edgeColor, edgeColor, edgeColor, edgeColor, fillColor);
					break;
				}
				case OpCode.MultiRoundedRect:
				{
					double x1 = this.reader.ReadDouble();
					double y1 = this.reader.ReadDouble();
					double x2 = this.reader.ReadDouble();
					double y2 = this.reader.ReadDouble();
					int radius1 = this.reader.ReadInt();
					int radius2 = this.reader.ReadInt();
					int radius3 = this.reader.ReadInt();
					int radius4 = this.reader.ReadInt();
					int edgeColor1 = this.reader.ReadInt();
					int edgeColor2 = this.reader.ReadInt();
					int edgeColor3 = this.reader.ReadInt();
					int edgeColor4 = this.reader.ReadInt();
					int fillColor = this.reader.ReadInt();
					target.DrawRoundedRect(x1, y1, x2, y2, radius1, radius2, radius3, radius4, edgeColor1, edgeColor2, edgeColor3, edgeColor4, fillColor);
					break;
				}
				case OpCode.GouraudShadedTriangle:
				{
					double x1 = this.reader.ReadDouble();
					double y1 = this.reader.ReadDouble();
					double z1 = this.reader.ReadDouble();
					double x2 = this.reader.ReadDouble();
					double y2 = this.reader.ReadDouble();
					double z2 = this.reader.ReadDouble();
					double x3 = this.reader.ReadDouble();
					double y3 = this.reader.ReadDouble();
					double z3 = this.reader.ReadDouble();
					int colorMap = this.reader.ReadInt();
					target.DrawShadedTriangle(x1, y1, z1, x2, y2, z2, x3, y3, z3, colorMap);
					break;
				}
				// This record has no operands and draws nothing here, so the leftover check below
				// finds nothing to report.
				case OpCode.CommitSuperPixels:
					break;
				case OpCode.AntialiasStart:
					target.BeginAntialias();
					break;
				case OpCode.SolidColor:
				{
					int brushId = this.reader.ReadInt();
					int color = this.reader.ReadInt();
					double opacity = this.reader.ReadDouble();
					target.SetSolidBrush(brushId, color, opacity);
					break;
				}
				case OpCode.TransformedColor:
				{
					int brushId = this.reader.ReadInt();
					int color = this.reader.ReadInt();
					double m11 = this.reader.ReadDouble();
					double m12 = this.reader.ReadDouble();
					double m21 = this.reader.ReadDouble();
					double m22 = this.reader.ReadDouble();
					double offsetX = this.reader.ReadDouble();
					double offsetY = this.reader.ReadDouble();
					target.SetTransformedBrush(brushId, color, m11, m12, m21, m22, offsetX, offsetY);
					break;
				}
				case OpCode.TextureColor:
				{
					int brushId = this.reader.ReadInt();
					int color = this.reader.ReadInt();
					int style = this.reader.ReadInt();
					target.SetTextureBrush(brushId, color, style);
					break;
				}
				case OpCode.HatchColor:
				{
					int brushId = this.reader.ReadInt();
					int foreColor = this.reader.ReadInt();
					int backColor = this.reader.ReadInt();
					target.SetHatchBrush(brushId, foreColor, backColor);
					break;
				}
				case OpCode.LinearGradientColor:
				case OpCode.RelativeLinearGradientColor:
				{
					// A relative gradient's endpoints are multiplied by the target's current
					// scale, read when this record is decoded; for example, with GetScaleX()
					// returning 2, a stored x1 of 5 becomes 10. Absolute gradients multiply by 1.0
					// and keep their values.
					bool relative = opCode == OpCode.RelativeLinearGradientColor;
					double scaleX = relative ? target.GetScaleX() : 1.0;
					double scaleY = relative ? target.GetScaleY() : 1.0;
					int brushId = this.reader.ReadInt();
					double x1 = this.reader.ReadDouble() * scaleX;
					double y1 = this.reader.ReadDouble() * scaleY;
					double x2 = this.reader.ReadDouble() * scaleX;
					double y2 = this.reader.ReadDouble() * scaleY;
					bool repeat = this.reader.ReadBool();
					int[] colors = this.reader.ReadIntArray();
					target.SetLinearGradient(brushId, x1, y1, x2, y2, colors, repeat);
					break;
				}
				case OpCode.RadialGradientColor:
				{
					int brushId = this.reader.ReadInt();
					int centerX = this.reader.ReadInt();
					int centerY = this.reader.ReadInt();
					int radiusX = this.reader.ReadInt();
					int radiusY = this.reader.ReadInt();
					bool repeat = this.reader.ReadBool();
					int[] colors = this.reader.ReadIntArray();
					target.SetRadialGradient(brushId, centerX, centerY, radiusX, radiusY, colors, repeat);
					break;
				}
				case OpCode.AngleGradientColor:
				{
					int brushId = this.reader.ReadInt();
					double centerX = this.reader.ReadDouble();
					double centerY = this.reader.ReadDouble();
					double radiusX = this.reader.ReadDouble();
					double radiusY = this.reader.ReadDouble();
					double startAngle = this.reader.ReadDouble();
					double sweepAngle = this.reader.ReadDouble();
					int[] colors = this.reader.ReadIntArray();
					target.SetAngleGradient(brushId, centerX, centerY, radiusX, radiusY, startAngle, sweepAngle, colors);
					break;
				}
				case OpCode.LightingColor:
				{
					int brushId = this.reader.ReadInt();
					int lightColor = this.reader.ReadInt();
					double x1 = this.reader.ReadDouble();
					double y1 = this.reader.ReadDouble();
					double x2 = this.reader.ReadDouble();
					double y2 = this.reader.ReadDouble();
					bool repeat = this.reader.ReadBool();
					int[] colors = this.reader.ReadIntArray();
					target.SetLightingBrush(brushId, colors, lightColor, x1, y1, x2, y2, repeat);
					break;
				}
				case OpCode.LinearLightingColor:
				case OpCode.RelativeLinearLightingColor:
				{
					// The same scaling rule as for relative linear gradients applies, but here the
					// light color is read before the endpoints.
					bool relative = opCode == OpCode.RelativeLinearLightingColor;
					double scaleX = relative ? target.GetScaleX() : 1.0;
					double scaleY = relative ? target.GetScaleY() : 1.0;
					int brushId = this.reader.ReadInt();
					int lightColor = this.reader.ReadInt();
					double x1 = this.reader.ReadDouble() * scaleX;
					double y1 = this.reader.ReadDouble() * scaleY;
					double x2 = this.reader.ReadDouble() * scaleX;
					double y2 = this.reader.ReadDouble() * scaleY;
					bool repeat = this.reader.ReadBool();
					int[] colors = this.reader.ReadIntArray();
					target.SetLinearLighting(brushId, colors, lightColor, x1, y1, x2, y2, repeat);
					break;
				}
				case OpCode.RadialLightingColor:
				{
					int brushId = this.reader.ReadInt();
					int lightColor = this.reader.ReadInt();
					int centerX = this.reader.ReadInt();
					int centerY = this.reader.ReadInt();
					int radiusX = this.reader.ReadInt();
					int radiusY = this.reader.ReadInt();
					int[] colors = this.reader.ReadIntArray();
					target.SetRadialLighting(brushId, colors, lightColor, centerX, centerY, radiusX, radiusY);
					break;
				}
				case OpCode.BandedColor:
				{
					int brushId = this.reader.ReadInt();
					int centerX = this.reader.ReadInt();
					int centerY = this.reader.ReadInt();
					int radiusX = this.reader.ReadInt();
					int radiusY = this.reader.ReadInt();
					int[] colors = this.reader.ReadIntArray();
					target.SetBandedBrush(brushId, colors, radiusX, radiusY, centerX, centerY);
					break;
				}
				case OpCode.PatternColor:
				{
					int brushId = this.reader.ReadInt();
					int foreColor = this.reader.ReadInt();
					int backColor = this.reader.ReadInt();
					string pattern = this.reader.ReadString();
					target.SetPatternBrush(brushId, pattern, foreColor, backColor);
					break;
				}
				case OpCode.ShadedColor:
				{
					int brushId = this.reader.ReadInt();
					bool vertical = this.reader.ReadBool();
					int startColor = this.reader.ReadInt();
					int endColor = this.reader.ReadInt();
					int steps = this.reader.ReadInt();
					target.SetShadedBrush(brushId, vertical, startColor, endColor, steps);
					break;
				}
				case OpCode.Shape:
				{
					// The shape is opened before its header is read, and every path verb until the
					// record is used up is added to it before End closes it.
					target.Shape.Begin();
					int shapeColor = this.reader.ReadInt();
					bool closed = this.reader.ReadBool();
					bool filled = this.reader.ReadBool();
					while (this.reader.Remaining() > 0)
					{
						// Each sub-entry starts with an integer verb whose value selects how many
						// operands follow.
						DataSource.PathVerb verb = (DataSource.PathVerb)this.reader.ReadInt();
						switch (verb)
						{
						case DataSource.PathVerb.LineTo:
						{
							double startX = this.reader.ReadDouble();
							double startY = this.reader.ReadDouble();
							double endX = this.reader.ReadDouble();
							double endY = this.reader.ReadDouble();
							int segmentColor = this.reader.ReadInt();
							bool visible = this.reader.ReadBool();
							target.Shape.LineTo(startX, startY, endX, endY, segmentColor, visible);
							break;
						}
						case DataSource.PathVerb.CurveTo:
						{
							double pointX = this.reader.ReadDouble();
							double pointY = this.reader.ReadDouble();
							int segmentStyle = this.reader.ReadInt();
							int segmentColor = this.reader.ReadInt();
							double control1X = this.reader.ReadDouble();
							double control1Y = this.reader.ReadDouble();
							double control2X = this.reader.ReadDouble();
							double control2Y = this.reader.ReadDouble();
							int segmentFlags = this.reader.ReadInt();
							target.Shape.CurveTo(pointX, pointY, segmentStyle, segmentColor, control1X, control1Y, control2X, control2Y, segmentFlags);
							break;
						}
						case DataSource.PathVerb.ArcTo:
						{
							double pointX = this.reader.ReadDouble();
							double pointY = this.reader.ReadDouble();
							int segmentStyle = this.reader.ReadInt();
							int segmentColor = this.reader.ReadInt();
							double centerX = this.reader.ReadDouble();
							double centerY = this.reader.ReadDouble();
							double radiusX = this.reader.ReadDouble();
							double radiusY = this.reader.ReadDouble();
							double startAngle = this.reader.ReadDouble();
							double sweepAngle = this.reader.ReadDouble();
							int segmentFlags = this.reader.ReadInt();
							bool clockwise = this.reader.ReadBool();
							target.Shape.ArcTo(pointX, pointY, segmentStyle, segmentColor, centerX, centerY, radiusX, radiusY, startAngle, sweepAngle, segmentFlags, clockwise);
							break;
						}
						default:
							// An unknown verb's operands are not consumed, so the loop goes on and
							// reads the following values as verbs.
							target.ReportError(FormatError(StringTable.GetMessage(21293), (int)verb, this.reader));
							break;
						}
					}
					// The shape's color, closed flag and filled flag are applied only here, after
					// all segments have been collected.
					target.Shape.End(target, shapeColor, closed, filled);
					break;
				}
				case OpCode.DefineSymbol:
				{
					int symbolId = this.reader.ReadInt();
					// The symbol is rendered by another interpreter stored in objectTable under
					// the same id, with target passed as its parent; a repeated id replaces the
					// earlier symbol.
					symbols[symbolId] = ((CommandInterpreter)this.objectTable[symbolId]).DecodeChild(target);
					break;
				}
				case OpCode.MergeWithScaling:
				{
					int symbolId = this.reader.ReadInt();
					int left = this.reader.ReadInt();
					int top = this.reader.ReadInt();
					int width = this.reader.ReadInt();
					int height = this.reader.ReadInt();
					int alpha = this.reader.ReadInt();
					// The symbol must already be defined in this stream; a missing id makes the
					// dictionary indexer throw KeyNotFoundException.
					target.Merge(symbols[symbolId], left, top, width, height, alpha);
					break;
				}
				case OpCode.MergeWithRotation:
				{
					int symbolId = this.reader.ReadInt();
					double centerX = this.reader.ReadDouble();
					double centerY = this.reader.ReadDouble();
					double angle = this.reader.ReadDouble();
					// Rotation also looks up an earlier DefineSymbol result by id.
					target.MergeRotated(symbols[symbolId], centerX, centerY, angle);
					break;
				}
				case OpCode.MergeBitMap:
				{
					// The operand is an index into objectTable whose entry must be an int array,
					// or the cast throws InvalidCastException.
					int[] pixels = (int[])this.objectTable[this.reader.ReadInt()];
					int left = this.reader.ReadInt();
					int top = this.reader.ReadInt();
					int stride = this.reader.ReadInt();
					target.DrawBitmap(pixels, left, top, stride);
					break;
				}
				case OpCode.LoadStream:
				{
					// Here the objectTable entry must be a byte array, which is drawn in the given
					// format at the given position.
					byte[] data = (byte[])this.objectTable[this.reader.ReadInt()];
					int left = this.reader.ReadInt();
					int top = this.reader.ReadInt();
					int format = this.reader.ReadInt();
					target.DrawStream(data, left, top, format);
					break;
				}
				case OpCode.Text:
					// A Text record can hold several runs, each with its own seven fields, and all
					// of them are drawn until the record is used up.
					while (this.reader.Remaining() > 0)
					{
						string text = this.reader.ReadString();
						double fontSize = this.reader.ReadDouble();
						int foreColor = this.reader.ReadInt();
						int backColor = this.reader.ReadInt();
						int left = this.reader.ReadInt();
						int top = this.reader.ReadInt();
						string fontName = this.reader.ReadString();
						target.DrawText(text, fontSize, foreColor, backColor, left, top, fontName);
					}
					break;
				case OpCode.PolyLine:
				{
					int lineColor = this.reader.ReadInt();
					int lineWidth = this.reader.ReadInt();
					double[] points = this.reader.ReadDoubleArray();
					// points holds flat x,y pairs and needs at least two points. If the first two
					// points are the same, no starting segment is drawn.
					if (points[0] == points[2] && points[1] == points[3])
					{
						target.SkipSegment();
					}
					else
					{
						target.StartPolyline(points[0], points[1], points[2], points[3], lineWidth);
					}
					// Each later point continues from the one before it. For example, with eight
					// values, the record starts (p0,p1)-(p2,p3), then i=4 draws (p2,p3)-(p4,p5)
					// and i=6 draws (p4,p5)-(p6,p7).
					for (int i = 4; i < points.Length; i += 2)
					{
						target.ContinuePolyline(points[i - 2], points[i - 1], points[i], points[i + 1], lineColor, lineWidth);
					}
					break;
				}
				case OpCode.MultiLine:
				{
					// Color and width start at 0 and 1 until a style entry changes them, and
					// pointCount is never reset, so each record yields one polyline.
					int pointCount = 0;
					int lineColor = 0;
					int lineWidth = 1;
					double lastX = 0.0;
					double lastY = 0.0;
					while (this.reader.Remaining() > 0)
					{
						int marker = this.reader.ReadInt();
						// A zero marker sets the style used by the segments that follow; any other
						// marker introduces an x,y point.
						if (marker == 0)
						{
							lineColor = this.reader.ReadInt();
							lineWidth = this.reader.ReadInt();
						}
						else
						{
							double x = this.reader.ReadDouble();
							double y = this.reader.ReadDouble();
							pointCount++;
							// The first point is only stored. The second starts the polyline, or
							// skips it if it repeats the first, and each later point continues it.
							// For example, style (c,2), then points (0,0), (10,0), (10,5) start
							// (0,0)-(10,0) and continue (10,0)-(10,5) with width 2.
							if (pointCount == 2)
							{
								if (x == lastX && y == lastY)
								{
									target.SkipSegment();
								}
								else
								{
									target.StartPolyline(lastX, lastY, x, y, lineWidth);
								}
							}
							else if (pointCount > 2)
							{
								target.ContinuePolyline(lastX, lastY, x, y, lineColor, lineWidth);
							}
							// The last point is kept so the next point can join onto it.
							lastX = x;
							lastY = y;
						}
					}
					break;
				}
				default:
					// An unknown opcode's operands are left unread, so if any follow, the leftover
					// check below reports a second error for the same record.
					target.ReportError(FormatError(StringTable.GetMessage(21328), (int)opCode, this.reader));
					break;
				}
				// A case that reads fewer operands than the record holds leaves a remainder, and
				// that mismatch is reported here instead of being ignored.
				if (this.reader.Remaining() > 0)
				{
					target.ReportError(FormatError(StringTable.GetMessage(21357), (int)opCode, this.reader));
				}
				// Advance() moves to the next record even after an error, so decoding always
				// continues to the end of the stream.
				this.reader.Advance();
			}
			// The caller gets the newly built canvas; symbols are discarded when the call returns.
			return target;
		}
	}
}
