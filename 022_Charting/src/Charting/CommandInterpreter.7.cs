/*
 * Replays a recorded command stream onto a new PathWriter that wraps the given target, after
 * clearing the canvas and rewinding the reader. Each pass of the loop reads one opcode, reads that
 * record's operands in a fixed order, and forwards them to one writer method. Symbols from
 * DefineSymbol records are kept in a local dictionary, and later merge records look them up there.
 * Unknown opcodes and path verbs, and records with operands left unread, are reported through
 * writer.AddTitle instead of stopping the replay. reader.Advance is called after every record, and
 * the filled writer is returned.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Charting
{
	partial class CommandInterpreter
	{
		PathWriter Execute (PathWriter target)
		{
			// The canvas is cleared and the reader rewound before any record is read, so each call
			// draws the whole stream from its first record onto an empty canvas.
			canvas.Clear ();
			reader.Reset ();
			// Output goes to this fresh writer built around target, and this writer is what the
			// method returns, not target itself.
			PathWriter writer = new PathWriter (this, target);
			// Keys are the ids read by DefineSymbol. A merge record whose id has no earlier
			// DefineSymbol makes the dictionary indexer throw KeyNotFoundException. A repeated id
			// overwrites the earlier entry.
			Dictionary<int, PathWriter> symbols = new Dictionary<int, PathWriter> ();
			reader.Seek (0);
			while (reader.HasMore ()) {
				OpCode opCode = reader.ReadOpCode ();
				switch (opCode) {
				// Character reads no operands and only closes the writer.
				case OpCode.Character:
					writer.Close ();
					break;
				case OpCode.Text:
					// One Text record can hold several seven-field entries, and the loop draws
					// each in turn until the record has no operands left. An empty record draws
					// nothing.
					while (reader.Remaining () > 0) {
						string textValue = reader.ReadString ();
						double textSize = reader.ReadDouble ();
						int textX = reader.ReadInt ();
						int textY = reader.ReadInt ();
						int textColor = reader.ReadInt ();
						int textAlignment = reader.ReadInt ();
						string fontName = reader.ReadString ();
						writer.DrawMarkupText (textValue, textSize, textX, textY, textColor, textAlignment, fontName);
					}
					break;
				case OpCode.PolyLine:
					int polyStyle = reader.ReadInt ();
					int polyColor = reader.ReadInt ();
					double[] polyPoints = reader.ReadDoubleArray ();
					// The flat array holds x,y pairs and needs at least two points. If the first
					// two points are equal the writer is reset; otherwise they form a segment. For
					// example, [0,0,10,0,10,5] gives AddSegment(0,0,10,0), and then index 4 gives
					// AddEdge(10,0,10,5).
					if (polyPoints [0] == polyPoints [2] && polyPoints [1] == polyPoints [3]) {
						writer.Reset ();
					} else {
						writer.AddSegment (polyPoints [0], polyPoints [1], polyPoints [2], polyPoints [3], polyColor);
					}
					// Each later point, starting at index 4, joins the point before it, and only
					// these edges get the style.
					for (int pointIndex = 4; pointIndex < polyPoints.Length; pointIndex+=2) {
						writer.AddEdge (polyPoints [pointIndex - 2], polyPoints [pointIndex - 1], polyPoints [pointIndex], polyPoints [pointIndex + 1], polyStyle, polyColor);
					}
					break;
				case OpCode.MultiLine:
					{
						// Entries carry a leading tag. Tag 0 sets style and color for the points
						// that follow, and any other tag is a point. Without a tag-0 entry, style
						// 0 and color 1 are used.
						int pointCount = 0;
						int lineStyle = 0;
						int lineColor = 1;
						double lastX = 0, lastY = 0;
						while (reader.Remaining () > 0) {
							int entryType = reader.ReadInt ();
							if (entryType == 0) {
								lineStyle = reader.ReadInt ();
								lineColor = reader.ReadInt ();
							} else {
								double pointX = reader.ReadDouble ();
								double pointY = reader.ReadDouble ();
								pointCount++;
								// The first point is only stored. The second acts like the
								// PolyLine start: reset if it equals the first, otherwise a
								// segment. For example, (1,0,0) then (1,3,4) gives
								// AddSegment(0,0,3,4,color), and every later point adds an edge
								// from the previous one.
								if (pointCount == 2) {
									if (pointX == lastX && pointY == lastY) {
										writer.Reset ();
									} else {
										writer.AddSegment (lastX, lastY, pointX, pointY, lineColor);
									}
								} else if (pointCount > 2){
									writer.AddEdge (lastX, lastY, pointX, pointY, lineStyle, lineColor);
								}
								// lastX and lastY are updated only for point entries, so a style
								// entry between two points does not break the chain.
								lastX = pointX;
								lastY = pointY;

							}
						}
						break;
					}
				case OpCode.Shape:
					{
						// A shape first calls the no-argument Emit on the current text state, then
						// passes each path entry to a matching Emit overload, and finishes with
						// the Emit that takes the writer and the header values. This ordering
						// brackets the entries.
						writer.CurrentTextState.Emit ();
						int shapeColor = reader.ReadInt ();
						bool shapeClosed = reader.ReadBool ();
						bool shapeFilled = reader.ReadBool ();
						while (reader.Remaining () > 0) {
							// Casting an int to the enum does not check it, so any value reaches
							// the switch, and values that match no case fall into default.
							DataSource.PathVerb verb = (DataSource.PathVerb)reader.ReadInt ();
							switch (verb) {
							case DataSource.PathVerb.LineTo:
								{
									double startX = reader.ReadDouble ();
									double startY = reader.ReadDouble ();
									double endX = reader.ReadDouble ();
									double endY = reader.ReadDouble ();
									int segmentColor = reader.ReadInt ();
									bool segmentFlag = reader.ReadBool ();
									writer.CurrentTextState.Emit (startX, startY, endX, endY, segmentColor, segmentFlag);
								}
								break;
							case DataSource.PathVerb.CurveTo: 
								{
									double centerX = reader.ReadDouble ();
									double centerY = reader.ReadDouble ();
									int radiusX = reader.ReadInt ();
									int radiusY = reader.ReadInt ();
									double curveX1 = reader.ReadDouble ();
									double curveY1 = reader.ReadDouble ();
									double curveX2 = reader.ReadDouble ();
									double curveY2 = reader.ReadDouble ();
									int curveColor = reader.ReadInt ();
									writer.CurrentTextState.Emit (centerX, centerY, radiusX, radiusY, curveX1, curveY1, curveX2, curveY2, curveColor);
								}
								break;
							case DataSource.PathVerb.ArcTo: 
								{
									double arcX = reader.ReadDouble ();
									double arcY = reader.ReadDouble ();
									int arcRadiusX = reader.ReadInt ();
									int arcRadiusY = reader.ReadInt ();
									double fromX = reader.ReadDouble ();
									double fromY = reader.ReadDouble ();
									double midX = reader.ReadDouble ();
									double midY = reader.ReadDouble ();
									double toX = reader.ReadDouble ();
									double toY = reader.ReadDouble ();
									int arcColor = reader.ReadInt ();
									bool arcFlag = reader.ReadBool ();
									writer.CurrentTextState.Emit (arcX, arcY, arcRadiusX, arcRadiusY, fromX, fromY, midX, midY, toX, toY, arcColor, arcFlag);
								}
								break;
							default: 
								// An unrecognised verb is reported with its number through
								// AddTitle, and the loop goes on reading.
								writer.AddTitle (FormatError (StringTable.GetMessage (21293) , (int)verb, reader));
								break;
							}
						}
						// All path entries must be emitted before this call, which receives the
						// color, closed and filled values read at the start of the record. The
						// returned id is not used.
						long shapeId = writer.CurrentTextState.Emit (writer, shapeColor, shapeClosed, shapeFilled);
						break;
					}
				// CommitSuperPixels reads nothing and draws nothing here.
				case OpCode.CommitSuperPixels:
					break;
				case OpCode.DefineSymbol:
					// The same id indexes objectTable and keys the symbols dictionary. That table
					// entry must be a CommandInterpreter, or the cast throws InvalidCastException.
					// Its resolved writer is built against the current writer.
					int symbolId = reader.ReadInt ();
					symbols [symbolId] = ((CommandInterpreter)objectTable [symbolId]).ResolveReader (writer);
					break;
				case OpCode.MergeWithScaling: 
					{
						// Symbols are looked up by id, so this record must come after the
						// DefineSymbol for that id.
						int scaledSymbol = reader.ReadInt ();
						int mergeX = reader.ReadInt ();
						int mergeY = reader.ReadInt ();
						int mergeWidth = reader.ReadInt ();
						int mergeHeight = reader.ReadInt ();
						int mergeMode = reader.ReadInt ();
						writer.WriteObjectReference (symbols[scaledSymbol], mergeX, mergeY, mergeWidth, mergeHeight, mergeMode);
						break;
					}
				case OpCode.MergeWithRotation: 
					{
						int rotatedSymbol = reader.ReadInt ();
						double rotateX = reader.ReadDouble ();
						double rotateY = reader.ReadDouble ();
						double rotateAngle = reader.ReadDouble ();
						writer.WriteRotatedObject (symbols [rotatedSymbol], rotateX, rotateY, rotateAngle);
						break;
					}
				case OpCode.MergeBitMap: 
					{
						// The operand is an objectTable index, and the entry must hold an int
						// array for the cast to succeed.
						int[] bitmap = (int[])objectTable [reader.ReadInt ()];
						int bitmapX = reader.ReadInt ();
						int bitmapY = reader.ReadInt ();
						int bitmapWidth = reader.ReadInt ();
						writer.WriteGrid (bitmap, bitmapX, bitmapY, bitmapWidth);
						break;
					}
				case OpCode.LoadStream: 
					{
						// Like MergeBitMap, the first operand indexes objectTable, but here the
						// entry must be a byte array.
						byte[] streamData = (byte[])objectTable [reader.ReadInt ()];
						int streamX = reader.ReadInt ();
						int streamY = reader.ReadInt ();
						int streamLength = reader.ReadInt ();
						writer.WriteImageData (streamData, streamX, streamY, streamLength);
						break;
					}
				case OpCode.SetSize: 
					{
						int sizeWidth = reader.ReadInt ();
						int sizeHeight = reader.ReadInt ();
						int sizeFlags = reader.ReadInt ();
						writer.WriteColoredLine (sizeWidth, sizeHeight, sizeFlags);
						break;
					}
				case OpCode.Resize: 
					{
						int newWidth = reader.ReadInt ();
						int newHeight = reader.ReadInt ();
						writer.WriteScaled (newWidth, newHeight);
						break;
					}
				case OpCode.AffineTransform: 
					{
						// Nine operands are read in this order: six doubles, two ints, then a
						// scale double. They are forwarded unchanged.
						double m11 = reader.ReadDouble ();
						double m12 = reader.ReadDouble ();
						double m21 = reader.ReadDouble ();
						double m22 = reader.ReadDouble ();
						double offsetX = reader.ReadDouble ();
						double offsetY = reader.ReadDouble ();
						int originX = reader.ReadInt ();
						int originY = reader.ReadInt ();
						double transformScale = reader.ReadDouble ();
						writer.WriteTransform (m11, m12, m21, m22, offsetX, offsetY, originX, originY, transformScale);
						break;
					}
				case OpCode.SetClipRect: 
					{
						int clipX = reader.ReadInt ();
						int clipY = reader.ReadInt ();
						int clipWidth = reader.ReadInt ();
						int clipHeight = reader.ReadInt ();
						writer.AppendMatrix (clipX, clipY, clipWidth, clipHeight);
						break;
					}
				case OpCode.SetBgColor: 
					{
						int backgroundColor = reader.ReadInt ();
						writer.WriteCell (backgroundColor);
						break;
					}
				case OpCode.SetBgRoundedClip: 
					{
						int roundX = reader.ReadInt ();
						int roundY = reader.ReadInt ();
						int roundWidth = reader.ReadInt ();
						int roundHeight = reader.ReadInt ();
						int roundRadius = reader.ReadInt ();
						writer.WriteTextAt (roundX, roundY, roundWidth, roundHeight, roundRadius);
						break;
					}
				case OpCode.SetBgDropShadow: 
					{
						int shadowX = reader.ReadInt ();
						int shadowY = reader.ReadInt ();
						int shadowWidth = reader.ReadInt ();
						int shadowHeight = reader.ReadInt ();
						int shadowOffset = reader.ReadInt ();
						writer.AdjustBounds (shadowX, shadowY, shadowWidth, shadowHeight, shadowOffset);
						break;
					}
				case OpCode.Line: 
					{
						double lineX1 = reader.ReadDouble ();
						double lineY1 = reader.ReadDouble ();
						double lineX2 = reader.ReadDouble ();
						double lineY2 = reader.ReadDouble ();
						int strokeWidth = reader.ReadInt ();
						int strokeColor = reader.ReadInt ();
						writer.DrawBox (lineX1, lineY1, lineX2, lineY2, strokeWidth, strokeColor);
						break;
					}
				case OpCode.Polygon: 
					{
						// The x and y coordinates come as two separate arrays, and the returned id
						// is not used.
						int polygonColor = reader.ReadInt ();
						int polygonFill = reader.ReadInt ();
						double[] polygonX = reader.ReadDoubleArray ();
						double[] polygonY = reader.ReadDoubleArray ();
						long polygonId = writer.SolveCurve (polygonX, polygonY, polygonColor, polygonFill);
						break;
					}
				case OpCode.ExactPolygon: 
					{
						int exactFill = reader.ReadInt ();
						double[] exactX = reader.ReadDoubleArray ();
						double[] exactY = reader.ReadDoubleArray ();
						// ExactPolygon reads no color of its own and passes a fixed constant where
						// Polygon passes polygonColor.
						long exactId = writer.SolveCurve (exactX, exactY, -16777216, exactFill);
						break;
					}
				case OpCode.RoundedRect: 
					{
						double rectLeft = reader.ReadDouble ();
						double rectTop = reader.ReadDouble ();
						double rectRight = reader.ReadDouble ();
						double rectBottom = reader.ReadDouble ();
						int cornerRadius = reader.ReadInt ();
						int borderColor = reader.ReadInt ();
						int rectFill = reader.ReadInt ();
						// A single radius and a single border color are each repeated four times,
						// so this draws what MultiRoundedRect would draw with four equal radii and
						// four equal edge colors.
						writer.TraceBorder (rectLeft, rectTop, rectRight, rectBottom, cornerRadius, cornerRadius, cornerRadius, cornerRadius, borderColor, borderColor, borderColor, borderColor, rectFill);
						break;
					}
				case OpCode.MultiRoundedRect: 
					{
						double boxLeft = reader.ReadDouble ();
						double boxTop = reader.ReadDouble ();
						double boxRight = reader.ReadDouble ();
						double boxBottom = reader.ReadDouble ();
						int radius1 = reader.ReadInt ();
						int radius2 = reader.ReadInt ();
						int radius3 = reader.ReadInt ();
						int radius4 = reader.ReadInt ();
						int edgeColor1 = reader.ReadInt ();
						int edgeColor2 = reader.ReadInt ();
						int edgeColor3 = reader.ReadInt ();
						int edgeColor4 = reader.ReadInt ();
						int boxFill = reader.ReadInt ();
						writer.TraceBorder (boxLeft, boxTop, boxRight, boxBottom, radius1, radius2, radius3, radius4, edgeColor1, edgeColor2, edgeColor3, edgeColor4, boxFill);
						break;
					}
				case OpCode.GouraudShadedTriangle: 
					{
						// Each of the three corners is read as x, y and a value, in that order,
						// and one color follows the last corner.
						double corner1X = reader.ReadDouble ();
						double corner1Y = reader.ReadDouble ();
						double corner1Value = reader.ReadDouble ();
						double corner2X = reader.ReadDouble ();
						double corner2Y = reader.ReadDouble ();
						double corner2Value = reader.ReadDouble ();
						double corner3X = reader.ReadDouble ();
						double corner3Y = reader.ReadDouble ();
						double corner3Value = reader.ReadDouble ();
						int triangleColor = reader.ReadInt ();
						writer.SolveCircleThroughPoints (corner1X, corner1Y, corner1Value, corner2X, corner2Y, corner2Value, corner3X, corner3Y, corner3Value, triangleColor);
						break;
					}
				case OpCode.SolidColor: 
					{
						// From here on, each brush-style record reads its id first, and the ids
						// returned by the writer are discarded.
						int solidId = reader.ReadInt ();
						int solidColor = reader.ReadInt ();
						double solidOpacity = reader.ReadDouble ();
						int solidBrushId = writer.CreateSolidBrush (solidId, solidColor, solidOpacity);
						break;
					}
				case OpCode.HatchColor: 
					{
						int hatchId = reader.ReadInt ();
						int hatchStyle = reader.ReadInt ();
						int hatchColor = reader.ReadInt ();
						int hatchBrushId = writer.CreateHatchBrush (hatchId, hatchStyle, hatchColor);
						break;
					}
				case OpCode.RelativeLinearGradientColor: 
				case OpCode.LinearGradientColor: 
					{
						// The relative variant multiplies the endpoints by the writer's width and
						// height, and the absolute one multiplies by 1. For example, with width
						// 200 and height 100, relative x1 0.5 and y1 0.25 become 100 and 25.
						// GetWidth and GetHeight read no operands, so calling them first does not
						// shift the read order.
						bool relativeGradient = (opCode == OpCode.RelativeLinearGradientColor);
						double gradientScaleX = relativeGradient ? writer.GetWidth () : 1;
						double gradientScaleY = relativeGradient ? writer.GetHeight () : 1;
						int gradientId = reader.ReadInt ();
						double gradientX1 = reader.ReadDouble () * gradientScaleX;
						double gradientY1 = reader.ReadDouble () * gradientScaleY;
						double gradientX2 = reader.ReadDouble () * gradientScaleX;
						double gradientY2 = reader.ReadDouble () * gradientScaleY;
						bool gradientRepeat = reader.ReadBool ();
						int[] gradientColors = reader.ReadIntArray ();
						int gradientBrushId = writer.CreateRelativeGradient (gradientId, gradientX1, gradientY1, gradientX2, gradientY2, gradientColors, gradientRepeat);
						break;
					}
				case OpCode.LinearGradientColor2: 
					{
						// Unlike the cases above, these endpoints are read as ints and are not
						// scaled.
						int radialId = reader.ReadInt ();
						int radialX1 = reader.ReadInt ();
						int radialY1 = reader.ReadInt ();
						int radialX2 = reader.ReadInt ();
						int radialY2 = reader.ReadInt ();
						bool radialRepeat = reader.ReadBool ();
						int[] radialColors = reader.ReadIntArray ();
						int radialBrushId = writer.CreateRadialGradient (radialId, radialX1, radialY1, radialX2, radialY2, radialColors, radialRepeat);
						break;
					}
				case OpCode.RadialGradientColor: 
					{
						int angleId = reader.ReadInt ();
						double angleValue1 = reader.ReadDouble ();
						double angleValue2 = reader.ReadDouble ();
						double angleValue3 = reader.ReadDouble ();
						double angleValue4 = reader.ReadDouble ();
						double angleValue5 = reader.ReadDouble ();
						double angleValue6 = reader.ReadDouble ();
						int[] angleColors = reader.ReadIntArray ();
						writer.DrawAngleGradientArc (angleId, angleValue1, angleValue2, angleValue3, angleValue4, angleValue5, angleValue6, angleColors);
						break;
					}
				case OpCode.PathGradientColor: 
					{
						int transformId = reader.ReadInt ();
						int transformColor = reader.ReadInt ();
						double transformValue1 = reader.ReadDouble ();
						double transformValue2 = reader.ReadDouble ();
						double transformValue3 = reader.ReadDouble ();
						double transformValue4 = reader.ReadDouble ();
						double transformValue5 = reader.ReadDouble ();
						double transformValue6 = reader.ReadDouble ();
						int transformedId = writer.CreateTransformedColor (transformId, transformColor, transformValue1, transformValue2, transformValue3, transformValue4, transformValue5, transformValue6);
						break;
					}
				case OpCode.StarGradientColor: 
					{
						int patternId = reader.ReadInt ();
						int patternValue1 = reader.ReadInt ();
						int patternValue2 = reader.ReadInt ();
						int patternValue3 = reader.ReadInt ();
						int patternValue4 = reader.ReadInt ();
						int[] patternColors = reader.ReadIntArray ();
						// The four ints are read in order 1 to 4 but passed as 3, 4, 1, 2.
						int patternBrushId = writer.DrawIndexedPattern (patternId, patternColors, patternValue3, patternValue4, patternValue1, patternValue2);
						break;
					}
				case OpCode.TriangularGradienColor: 
					{
						int paletteId = reader.ReadInt ();
						int paletteValue1 = reader.ReadInt ();
						int paletteValue2 = reader.ReadInt ();
						string paletteText = reader.ReadString ();
						int paletteBrushId = writer.DrawTextPalette (paletteId, paletteText, paletteValue1, paletteValue2);
						break;
					}
				case OpCode.LinearLightingColor: 
					{
						int lightId = reader.ReadInt ();
						int lightMode = reader.ReadInt ();
						double lightX1 = reader.ReadDouble ();
						double lightY1 = reader.ReadDouble ();
						double lightX2 = reader.ReadDouble ();
						double lightY2 = reader.ReadDouble ();
						bool lightRepeat = reader.ReadBool ();
						int[] lightColors = reader.ReadIntArray ();
						int lightBrushId = writer.DrawRotatedSegments (lightId, lightColors, lightMode, lightX1, lightY1, lightX2, lightY2, lightRepeat);
						break;
					}
				case OpCode.RelativeLinearLightingColor: 
				case OpCode.RelativeRadialLightingColor: 
					{
						// Both opcodes share this code, but only RelativeLinearLightingColor sets
						// the factors to width and height. RelativeRadialLightingColor uses a
						// factor of 1, so its coordinates pass through unscaled.
						bool relativeLighting = (opCode == OpCode.RelativeLinearLightingColor);
						double lightingScaleX = relativeLighting ? writer.GetWidth () : 1;
						double lightingScaleY = relativeLighting ? writer.GetHeight () : 1;
						int lightingId = reader.ReadInt ();
						int lightingMode = reader.ReadInt ();
						double lightingX1 = reader.ReadDouble () * lightingScaleX;
						double lightingY1 = reader.ReadDouble () * lightingScaleY;
						double lightingX2 = reader.ReadDouble () * lightingScaleX;
						double lightingY2 = reader.ReadDouble () * lightingScaleY;
						bool lightingRepeat = reader.ReadBool ();
						int[] lightingColors = reader.ReadIntArray ();
						int lightingBrushId = writer.DrawPolylineSegments (lightingId, lightingColors, lightingMode, lightingX1, lightingY1, lightingX2, lightingY2, lightingRepeat);
						break;
					}
				case OpCode.RadialLightingColor: 
					{
						int radialLightId = reader.ReadInt ();
						int radialLightValue1 = reader.ReadInt ();
						int radialLightValue2 = reader.ReadInt ();
						int radialLightValue3 = reader.ReadInt ();
						int radialLightValue4 = reader.ReadInt ();
						int radialLightValue5 = reader.ReadInt ();
						int[] radialLightColors = reader.ReadIntArray ();
						// The five ints are forwarded in the order they were read, after the color
						// array.
						int radialLightBrushId = writer.CreateRadialLightingBrush (radialLightId, radialLightColors, radialLightValue1, radialLightValue2, radialLightValue3, radialLightValue4, radialLightValue5);
						break;
					}
				case OpCode.RelativeDistantLightingColor: 
					{
						int fillId = reader.ReadInt ();
						int fillValue1 = reader.ReadInt ();
						int fillValue2 = reader.ReadInt ();
						int fillBrushId = writer.DrawSolidFill (fillId, fillValue1, fillValue2);
						break;
					}
				case OpCode.DistantLightingColor: 
					{
						int nodeId = reader.ReadInt ();
						// In this record the flag comes before the three ints.
						bool nodeFlag = reader.ReadBool ();
						int nodeValue1 = reader.ReadInt ();
						int nodeValue2 = reader.ReadInt ();
						int nodeValue3 = reader.ReadInt ();
						writer.RegisterNode (nodeId, nodeFlag, nodeValue1, nodeValue2, nodeValue3);
						break;
					}
				default:
					// An unknown opcode reads none of its operands. If the record has any, the
					// check below adds a second title for the same record.
					writer.AddTitle (FormatError (StringTable.GetMessage (21328) , (int)opCode, reader));
					break;
				}
				// Any operand the handler left unread is reported with the opcode number and not
				// thrown, so an overlong record only produces a title.
				if (reader.Remaining () > 0) {
					writer.AddTitle (FormatError (StringTable.GetMessage (21357) , (int)opCode, reader));
				}
				// Advance is called after every record, including ones that caused errors, before
				// the next opcode is read.
				reader.Advance ();
			}
			// The returned writer is the one created at the start, wrapping target.
			return writer;
		}
	}
}
