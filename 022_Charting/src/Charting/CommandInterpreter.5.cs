/*
 * Replays a recorded stream of drawing commands onto a Canvas. Execute moves the shared reader to
 * a start offset and then loops over records. Each record starts with an opcode; the matching case
 * reads that opcode's operands in a fixed order and passes them to Canvas methods, and then the
 * reader is advanced to the next record. Larger operands such as symbols, pixel arrays and byte
 * streams are given as indices into objectTable, and symbols are kept in target.Children under the
 * same index so that later merge commands can draw them. Unknown opcodes, unknown path verbs and
 * unread operands are reported through target.SetError, and replay goes on with the next record.
 */
namespace Charting
{
	internal partial class CommandInterpreter
	{
		/// <summary>
		/// Draws every record from offset onward into target and returns what the reader's
		/// parameterless Seek reports once HasMore is false. Every case must read exactly the
		/// operands the writer stored, in the same order; any mismatch shifts all later reads
		/// within that record.
		/// </summary>
		private int Execute(Charting.Canvas target, int offset)
		{
			canvas.Clear();
			// Reset followed by Seek(offset) makes the first ReadOpCode read the record that
			// starts at offset.
			reader.Reset();
			reader.Seek(offset);
			while (reader.HasMore())
			{
				CommandInterpreter.OpCode opCode = reader.ReadOpCode();
				switch (opCode)
				{
				case OpCode.PolyLine:
				{
					// num3 is passed only to DrawLine, while num4 goes to both StartLine and
					// DrawLine.
					int num3 = reader.ReadInt();
					int num4 = reader.ReadInt();
					// The array holds x,y pairs and must have at least four values and an even
					// length, or the indexing below throws. For example, six values give three
					// points.
					double[] array = reader.ReadDoubleArray();
					// The first segment goes through StartLine, not DrawLine. If the first two
					// points are equal, ResetEndX is called instead and no starting segment is
					// drawn.
					if (array[0] != array[2] || array[1] != array[3])
					{
						target.StartLine(array[0], array[1], array[2], array[3], num4);
					}
					else
					{
						target.ResetEndX();
					}
					// Each step joins the previous point to point i/2. With three points,
					// StartLine draws p0→p1 and one DrawLine call draws p1→p2.
					for (int i = 4; i < array.Length; i += 2)
					{
						target.DrawLine(array[i - 2], array[i - 1], array[i], array[i + 1], num3, num4);
					}
					break;
				}
				case OpCode.MultiLine:
				{
					// num5 counts points seen, num6 and num7 are the current style values
					// (defaulting to 0 and 1), and num8/num9 hold the previous point. The zero
					// start values are never drawn because the first point only gets stored.
					int num5 = 0;
					int num6 = 0;
					int num7 = 1;
					double num8 = 0.0;
					double num9 = 0.0;
					while (reader.Remaining() > 0)
					{
						int j = reader.ReadInt();
						// A tag of 0 marks a style record. It changes num6 and num7 for the
						// segments that follow, so the style can differ between points of the same
						// line.
						if (j == 0)
						{
							num6 = reader.ReadInt();
							num7 = reader.ReadInt();
						}
						else
						{
							double num10 = reader.ReadDouble();
							double num11 = reader.ReadDouble();
							num5++;
							// Only the second point opens the line, and it is skipped with
							// ResetEndX when it repeats the first point. From the third point on,
							// each point draws a segment from its predecessor.
							if (num5 == 2)
							{
								if (num10 == num8 && num11 == num9)
								{
									target.ResetEndX();
								}
								else
								{
									target.StartLine(num8, num9, num10, num11, num7);
								}
							}
							else if (num5 > 2)
							{
								target.DrawLine(num8, num9, num10, num11, num6, num7);
							}
							num8 = num10;
							num9 = num11;
						}
					}
					break;
				}
				case OpCode.Shape:
				{
					// The parameterless Emit is called before any verb. The header values read
					// next are applied only by the final Emit after all verbs.
					target.State.Emit();
					int num23 = reader.ReadInt();
					bool obj = reader.ReadBool();
					bool obj2 = reader.ReadBool();
					while (reader.Remaining() > 0)
					{
						// Every verb reads a fixed operand list: four doubles, an int and a bool
						// for LineTo; two doubles, two ints, four doubles and an int for CurveTo;
						// two doubles, two ints, six doubles, an int and a bool for ArcTo.
						DataSource.PathVerb verb = (DataSource.PathVerb)reader.ReadInt();
						switch (verb)
						{
						case DataSource.PathVerb.LineTo:
						{
							double x1 = reader.ReadDouble();
							double y1 = reader.ReadDouble();
							double x2 = reader.ReadDouble();
							double y2 = reader.ReadDouble();
							int lineColor = reader.ReadInt();
							bool lineFlag = reader.ReadBool();
							target.State.Emit(x1, y1, x2, y2, lineColor, lineFlag);
							break;
						}
						case DataSource.PathVerb.CurveTo:
						{
							double cx = reader.ReadDouble();
							double cy = reader.ReadDouble();
							int curveArg1 = reader.ReadInt();
							int curveArg2 = reader.ReadInt();
							double curveValue1 = reader.ReadDouble();
							double curveValue2 = reader.ReadDouble();
							double curveValue3 = reader.ReadDouble();
							double curveValue4 = reader.ReadDouble();
							int curveArg3 = reader.ReadInt();
							target.State.Emit(cx, cy, curveArg1, curveArg2, curveValue1, curveValue2, curveValue3, curveValue4, curveArg3);
							break;
						}
						case DataSource.PathVerb.ArcTo:
						{
							double ax = reader.ReadDouble();
							double ay = reader.ReadDouble();
							int arcArg1 = reader.ReadInt();
							int arcArg2 = reader.ReadInt();
							double arcValue1 = reader.ReadDouble();
							double arcValue2 = reader.ReadDouble();
							double arcValue3 = reader.ReadDouble();
							double arcValue4 = reader.ReadDouble();
							double arcValue5 = reader.ReadDouble();
							double arcValue6 = reader.ReadDouble();
							int arcArg3 = reader.ReadInt();
							bool arcFlag = reader.ReadBool();
							target.State.Emit(ax, ay, arcArg1, arcArg2, arcValue1, arcValue2, arcValue3, arcValue4, arcValue5, arcValue6, arcArg3, arcFlag);
							break;
						}
						default:
							// An unrecognised verb consumes no operands, so the loop reads the
							// next int in the record as a verb.
							target.SetError(FormatError(StringTable.GetMessage(21293), (int)verb, reader));
							break;
						}
					}
					target.State.Emit(target, num23, obj, obj2);
					break;
				}
				case OpCode.Text:
				{
					while (reader.Remaining() > 0)
					{
						// Text records repeat until the record is used up; each record is a
						// string, a double, four ints and a second string.
						string text = reader.ReadString();
						double num12 = reader.ReadDouble();
						int num13 = reader.ReadInt();
						int num14 = reader.ReadInt();
						int num15 = reader.ReadInt();
						int num16 = reader.ReadInt();
						string text2 = reader.ReadString();
						target.DrawText(text, num12, num13, num14, num15, num16, text2);
					}
					break;
				}
				case OpCode.DefineSymbol:
				{
					int num = reader.ReadInt();
					// The index selects both the objectTable entry and the Children slot. The
					// entry must be a CommandInterpreter, or the cast throws, and its output
					// snapshot is stored for the merge commands below.
					target.Children[num] = ((CommandInterpreter)objectTable[num]).output.SaveSnapshot();
					break;
				}
				case OpCode.MergeWithScaling:
				{
					int num17 = reader.ReadInt();
					int num18 = reader.ReadInt();
					int num19 = reader.ReadInt();
					int num20 = reader.ReadInt();
					int num21 = reader.ReadInt();
					int num22 = reader.ReadInt();
					// Children[num17] must have been filled earlier, for example by DefineSymbol
					// with the same index.
					target.DrawCanvas(target.Children[num17], num18, num19, num20, num21, num22);
					break;
				}
				case OpCode.MergeWithRotation:
				{
					int num2 = reader.ReadInt();
					double num3 = reader.ReadDouble();
					double num4 = reader.ReadDouble();
					double num24 = reader.ReadDouble();
					// The rotation form takes three doubles, where the scaling form takes five
					// ints.
					target.BlitCanvas(target.Children[num2], num3, num4, num24);
					break;
				}
				case OpCode.MergeBitMap:
				{
					// The objectTable entry is cast to int[], so it must have been registered as a
					// pixel array; any other type throws.
					int[] array2 = (int[])objectTable[reader.ReadInt()];
					int num25 = reader.ReadInt();
					int num26 = reader.ReadInt();
					int num27 = reader.ReadInt();
					target.DrawPixels(array2, num25, num26, num27);
					break;
				}
				case OpCode.LoadStream:
				{
					// Same lookup as MergeBitMap, but the entry must be a byte[].
					byte[] array3 = (byte[])objectTable[reader.ReadInt()];
					int num28 = reader.ReadInt();
					int num29 = reader.ReadInt();
					int num30 = reader.ReadInt();
					target.DrawImage(array3, num28, num29, num30);
					break;
				}
				case OpCode.SetSize:
				{
					int width = reader.ReadInt();
					int height = reader.ReadInt();
					int supersampling = reader.ReadInt();
					target.SetSize(width, height, supersampling);
					break;
				}
				case OpCode.Resize:
				{
					int newWidth = reader.ReadInt();
					int newHeight = reader.ReadInt();
					target.Scale(newWidth, newHeight);
					break;
				}
				case OpCode.AffineTransform:
				{
					double v = reader.ReadDouble();
					double v2 = reader.ReadDouble();
					double v3 = reader.ReadDouble();
					double v4 = reader.ReadDouble();
					double v5 = reader.ReadDouble();
					double v6 = reader.ReadDouble();
					int num31 = reader.ReadInt();
					int num32 = reader.ReadInt();
					double angle = reader.ReadDouble();
					target.DrawAffine(v, v2, v3, v4, v5, v6, num31, num32, angle);
					break;
				}
				case OpCode.SetClipRect:
				{
					int x = reader.ReadInt();
					int y = reader.ReadInt();
					int width = reader.ReadInt();
					int height = reader.ReadInt();
					target.SetRegion(x, y, width, height);
					break;
				}
				case OpCode.SetBgColor:
				{
					int arg = reader.ReadInt();
					target.FillRegion(arg);
					break;
				}
				case OpCode.SetBgRoundedClip:
				{
					int trCornerEnlargement = reader.ReadInt();
					int newLLCornerEnlargement = reader.ReadInt();
					int blCornerEnlargement = reader.ReadInt();
					int brCornerEnlargement = reader.ReadInt();
					int antiAliasCircleCornerProfilePixels = reader.ReadInt();
					target.ApplyBlurPasses(trCornerEnlargement, newLLCornerEnlargement, blCornerEnlargement, brCornerEnlargement, antiAliasCircleCornerProfilePixels);
					break;
				}
				case OpCode.SetBgDropShadow:
				{
					int maxShadowPenumbra = reader.ReadInt();
					int minShadowPenumbra = reader.ReadInt();
					int offsetX = reader.ReadInt();
					int offsetY = reader.ReadInt();
					int depthColor = reader.ReadInt();
					target.ApplyDropShadow(maxShadowPenumbra, minShadowPenumbra, offsetX, offsetY, depthColor);
					break;
				}
				case OpCode.Line:
				{
					double x2 = reader.ReadDouble();
					double y2 = reader.ReadDouble();
					double x3 = reader.ReadDouble();
					double y3 = reader.ReadDouble();
					int gr2 = reader.ReadInt();
					int id = reader.ReadInt();
					target.ClipLine(x2, y2, x3, y3, gr2, id);
					break;
				}
				case OpCode.Polygon:
				{
					int noOfSlopes = reader.ReadInt();
					int num12 = reader.ReadInt();
					double[] array4 = reader.ReadDoubleArray();
					double[] array5 = reader.ReadDoubleArray();
					target.FillPolygon(array4, array5, noOfSlopes, num12);
					break;
				}
				case OpCode.ExactPolygon:
				{
					int noOfPoints = reader.ReadInt();
					double[] array6 = reader.ReadDoubleArray();
					double[] array7 = reader.ReadDoubleArray();
					target.FillPolygon(array6, array7, noOfPoints);
					break;
				}
				case OpCode.RoundedRect:
				{
					double x4 = reader.ReadDouble();
					double y4 = reader.ReadDouble();
					double width2 = reader.ReadDouble();
					double height2 = reader.ReadDouble();
					int num33 = reader.ReadInt();
					int num34 = reader.ReadInt();
					int antiAliasCircleCornerProfilePixels = reader.ReadInt();
					// A single rounded rectangle uses one enlargement value (num33) and one size
					// value (num34) for all four corners. MultiRoundedRect below passes four
					// separate values of each.
					target.DrawAntialiasedCurve(x4, y4, width2, height2, num33, num33, num33, num33, num34, num34, num34, num34, antiAliasCircleCornerProfilePixels);
					break;
				}
				case OpCode.MultiRoundedRect:
				{
					double x5 = reader.ReadDouble();
					double y5 = reader.ReadDouble();
					double width3 = reader.ReadDouble();
					double height3 = reader.ReadDouble();
					int trCornerEnlargement = reader.ReadInt();
					int newLLCornerEnlargement = reader.ReadInt();
					int blCornerEnlargement = reader.ReadInt();
					int brCornerEnlargement = reader.ReadInt();
					int trCornerSizePixels = reader.ReadInt();
					int llCornerSizePixels = reader.ReadInt();
					int blCornerSizePixels = reader.ReadInt();
					int brCornerSizePixels = reader.ReadInt();
					int antiAliasCircleCornerProfilePixels = reader.ReadInt();
					target.DrawAntialiasedCurve(x5, y5, width3, height3, trCornerEnlargement, newLLCornerEnlargement, blCornerEnlargement, brCornerEnlargement, trCornerSizePixels, llCornerSizePixels, blCornerSizePixels, brCornerSizePixels, antiAliasCircleCornerProfilePixels);
					break;
				}
				case OpCode.GouraudShadedTriangle:
				{
					double x6 = reader.ReadDouble();
					double y6 = reader.ReadDouble();
					double x_ = reader.ReadDouble();
					double x_2 = reader.ReadDouble();
					double _y = reader.ReadDouble();
					double _y2 = reader.ReadDouble();
					double _x = reader.ReadDouble();
					double _x2 = reader.ReadDouble();
					double _y3 = reader.ReadDouble();
					int num35 = reader.ReadInt();
					target.BlendTriangle(x6, y6, x_, x_2, _y, _y2, _x, _x2, _y3, num35);
					break;
				}
				// CommitSuperPixels and ResetColor carry no operands.
				case OpCode.CommitSuperPixels:
					target.Flush();
					break;
				case OpCode.ResetColor:
					target.Invalidate();
					break;
				case OpCode.SolidColor:
				{
					int num47 = reader.ReadInt();
					int num48 = reader.ReadInt();
					double num49 = reader.ReadDouble();
					target.BlendColor(num47, num48, num49);
					break;
				}
				case OpCode.TintColor:
				{
					int num50 = reader.ReadInt();
					int num51 = reader.ReadInt();
					int num52 = reader.ReadInt();
					target.ApplyTint(num50, num51, num52);
					break;
				}
				case OpCode.RelativeLinearGradientColor:
				case OpCode.RelativeRadialGradientColor:
				{
					// For the linear form, the four coordinates are fractions scaled by the
					// target's size; the radial form multiplies by 1 and passes them through
					// unchanged. For example, width 200, height 100 and values 0.5, 0.25, 1, 1
					// become 100, 25, 200, 100.
					bool flag = opCode == OpCode.RelativeLinearGradientColor;
					double num36 = (flag ? target.GetWidth() : 1);
					double num37 = (flag ? target.GetHeight() : 1);
					int arg2 = reader.ReadInt();
					double num38 = reader.ReadDouble() * num36;
					double num39 = reader.ReadDouble() * num37;
					double num40 = reader.ReadDouble() * num36;
					double num41 = reader.ReadDouble() * num37;
					// The bool is read before the int array but passed after it, so stream order
					// and parameter order differ here.
					bool flag2 = reader.ReadBool();
					int[] array8 = reader.ReadIntArray();
					target.ApplyGradient(arg2, num38, num39, num40, num41, array8, flag2);
					break;
				}
				case OpCode.RadialGradientColor:
				{
					int arg3 = reader.ReadInt();
					int num42 = reader.ReadInt();
					int num43 = reader.ReadInt();
					int num44 = reader.ReadInt();
					int num45 = reader.ReadInt();
					bool flag3 = reader.ReadBool();
					int[] array9 = reader.ReadIntArray();
					target.ApplyRadialGradient(arg3, num42, num43, num44, num45, array9, flag3);
					break;
				}
				case OpCode.LinearGradientOpacity:
				{
					int width = reader.ReadInt();
					double x2 = reader.ReadDouble();
					double y2 = reader.ReadDouble();
					double x3 = reader.ReadDouble();
					double y3 = reader.ReadDouble();
					double e = reader.ReadDouble();
					double cornerRadius = reader.ReadDouble();
					int[] array10 = reader.ReadIntArray();
					target.ApplyShade(width, x2, y2, x3, y3, e, cornerRadius, array10);
					break;
				}
				case OpCode.TransformedColor:
				{
					int num53 = reader.ReadInt();
					int num54 = reader.ReadInt();
					double num55 = reader.ReadDouble();
					double num56 = reader.ReadDouble();
					double num57 = reader.ReadDouble();
					double num58 = reader.ReadDouble();
					double num59 = reader.ReadDouble();
					double num60 = reader.ReadDouble();
					target.ResampleTo(num53, num54, num55, num56, num57, num58, num59, num60);
					break;
				}
				case OpCode.CombineSymbols:
				{
					// Read order is num5, noOfSlopes, num12, symbol1TransformationId, num46,
					// array; the call takes them as num5, array, symbol1TransformationId, num46,
					// noOfSlopes, num12. Both orders must be kept when either side changes.
					int num5 = reader.ReadInt();
					int noOfSlopes = reader.ReadInt();
					int num12 = reader.ReadInt();
					int symbol1TransformationId = reader.ReadInt();
					int num46 = reader.ReadInt();
					int[] array12 = reader.ReadIntArray();
					target.ApplyOperationToArray(num5, array12, symbol1TransformationId, num46, noOfSlopes, num12);
					break;
				}
				case OpCode.DefineTransformationMatrix:
				{
					int num7 = reader.ReadInt();
					int num24 = reader.ReadInt();
					int i2 = reader.ReadInt();
					string matrix = reader.ReadString();
					// The string is the last value in the stream but the second argument of the
					// call.
					target.ApplyOperationToFile(num7, matrix, num24, i2);
					break;
				}
				case OpCode.LinearLightingColor:
				{
					int num61 = reader.ReadInt();
					int num62 = reader.ReadInt();
					double num63 = reader.ReadDouble();
					double num64 = reader.ReadDouble();
					double num65 = reader.ReadDouble();
					double num66 = reader.ReadDouble();
					bool flag4 = reader.ReadBool();
					int[] array13 = reader.ReadIntArray();
					// As in CombineSymbols, the int array read last is passed second, followed by
					// num62, the four doubles and the flag.
					target.ApplyCompositeArray(num61, array13, num62, num63, num64, num65, num66, flag4);
					break;
				}
				case OpCode.RelativeLinearLightingColor:
				case OpCode.RelativeRadialLightingColor:
				{
					bool flag5 = opCode == OpCode.RelativeLinearLightingColor;
					// Same scaling rule as the relative gradients: only the linear variant
					// multiplies by width and height.
					double num67 = (flag5 ? target.GetWidth() : 1);
					double num68 = (flag5 ? target.GetHeight() : 1);
					int num69 = reader.ReadInt();
					int num70 = reader.ReadInt();
					double num71 = reader.ReadDouble() * num67;
					double num72 = reader.ReadDouble() * num68;
					double num73 = reader.ReadDouble() * num67;
					double num74 = reader.ReadDouble() * num68;
					bool flag6 = reader.ReadBool();
					int[] array14 = reader.ReadIntArray();
					target.ApplyCompositeOperation(num69, array14, num70, num71, num72, num73, num74, flag6);
					break;
				}
				case OpCode.RadialLightingColor:
				{
					int num75 = reader.ReadInt();
					int num76 = reader.ReadInt();
					int num77 = reader.ReadInt();
					int num78 = reader.ReadInt();
					int num79 = reader.ReadInt();
					int num80 = reader.ReadInt();
					int[] array15 = reader.ReadIntArray();
					// Six ints come before the array in the stream; the array is passed second.
					target.ApplyMaskedOperation(num75, array15, num76, num77, num78, num79, num80);
					break;
				}
				case OpCode.BlendOperation:
				{
					int num81 = reader.ReadInt();
					int num82 = reader.ReadInt();
					int num83 = reader.ReadInt();
					target.ApplyBlendOperation(num81, num82, num83);
					break;
				}
				case OpCode.BooleanOperation:
				{
					int num84 = reader.ReadInt();
					bool flag7 = reader.ReadBool();
					int num85 = reader.ReadInt();
					int num86 = reader.ReadInt();
					int num87 = reader.ReadInt();
					target.ApplyBoolOperation(num84, flag7, num85, num86, num87);
					break;
				}
				default:
					// An unknown opcode reads no operands. If its record still has any, the check
					// below reports a second error for the same record.
					target.SetError(FormatError(StringTable.GetMessage(21328), (int)opCode, reader));
					break;
				}
				// Any operand left unread after a case counts as a format error, which keeps the
				// per-opcode read lists in step with the writer.
				if (reader.Remaining() > 0)
				{
					target.SetError(FormatError(StringTable.GetMessage(21357), (int)opCode, reader));
				}
				// Advance runs whether or not an error was set, so one bad record does not stop
				// the records after it.
				reader.Advance();
			}
			return reader.Seek();
		}
	}
}
