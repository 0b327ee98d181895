/*
 * Turns recorded line and arc edges into path text. EdgeRenderer collects segments and tracks
 * whether they all share one style value. WriteCommands then builds one path string through
 * WriteTo, where each segment is handed the previous end point, and passes the string with a fill
 * and a color to writer.Render. When the styles differ, each segment also writes itself
 * separately. ArcSegment.Write approximates an arc by a series of curve commands, each with two
 * control points and an end point.
 */
namespace Charting {
    using System;
    using System.Collections.Generic;

    internal partial class PathWriter {
        private partial class ArcSegment : PathWriter.PathSegment {
            /// <summary>
            /// Centre and radii come from the segment's bounds via the writer's number helpers. The
            /// arc is split into pieces, each rotated to its place, scaled and offset. Only each
            /// piece's control points and end point are written, because its start is the current
            /// point left by the previous output.
            /// </summary>
            internal override void Write(PathWriter writer, PathWriter.TextBuilder builder) {
                double centerX = writer.FormatNumber (this.Left);
                double centerY = writer.NegateNumber (this.Top);
                double radiusX = writer.RoundNumber (this.Right);
                double radiusY = writer.CopyNumber (this.Bottom);
                // Angles are normalized first, so equal start and end angles (a full turn) give a
                // sweep of 0 and fall into the degenerate branch below.
                this.StartAngle = MathUtil.Mod (this.StartAngle, 360.0);
                this.EndAngle = MathUtil.Mod (this.EndAngle, 360.0);
                double sweep = MathUtil.Mod (this.EndAngle - this.StartAngle, 360.0);
                // A zero-size ellipse or an empty sweep is written as a single line to the
                // segment's end point instead of curves.
                if ((radiusX == 0.0 && radiusY == 0.0) || sweep == 0.0) {
                    builder.AppendNumber (writer.FormatNumber (base.x2)).AppendNumber (writer.NegateNumber (base.y2)).Append ('l');
                    return;
                }
                System.Collections.Generic.List<double> points = new System.Collections.Generic.List<double> ();
                double covered = 0.0;
                double step;
                double startX;
                double startY;
                double control1X;
                double control1Y;
                double control2X;
                double control2Y;
                double endX;
                double endY;
                double angle;
                double cos;
                double sin;
                double rotatedX;
                do {
                    // Pieces are 30 degrees until fewer than 35 remain, then the remainder is
                    // taken whole. For a sweep of 100 this gives 30, 30, 30 and 10, which avoids a
                    // sliver after a 30-degree piece.
                    step = ((sweep - covered < 35.0) ? (sweep - covered) : 30.0);
                    // The piece is built symmetric about angle 0 on a unit circle. The second
                    // control point and the end point mirror the first ones across the x axis.
                    this.ComputeControlPoints (step / 2.0, out startX, out startY, out control1X, out control1Y);
                    control2X = control1X;
                    control2Y = -control1Y;
                    endX = startX;
                    endY = -startY;
                    // Rotating by the piece's middle angle (start + covered + half the step) moves
                    // the symmetric piece into its place on the arc.
                    angle = MathUtil.ToRadians (this.StartAngle + covered + step / 2.0);
                    cos = Math.Cos (angle);
                    sin = Math.Sin (angle);
                    rotatedX = startX * cos - startY * sin;
                    double rotatedY = startX * sin + startY * cos;
                    startX = rotatedX;
                    startY = rotatedY;
                    rotatedX = control1X * cos - control1Y * sin;
                    rotatedY = control1X * sin + control1Y * cos;
                    control1X = rotatedX;
                    control1Y = rotatedY;
                    rotatedX = control2X * cos - control2Y * sin;
                    rotatedY = control2X * sin + control2Y * cos;
                    control2X = rotatedX;
                    control2Y = rotatedY;
                    rotatedX = endX * cos - endY * sin;
                    rotatedY = endX * sin + endY * cos;
                    endX = rotatedX;
                    endY = rotatedY;
                    // X and y are exchanged before scaling, so the rotated y is scaled by radiusX
                    // around centerX.
                    MathUtil.Swap (ref startX, ref startY);
                    MathUtil.Swap (ref control1X, ref control1Y);
                    MathUtil.Swap (ref control2X, ref control2Y);
                    MathUtil.Swap (ref endX, ref endY);
                    startX = centerX + radiusX * startX;
                    startY = centerY + radiusY * startY;
                    control1X = centerX + radiusX * control1X;
                    control1Y = centerY + radiusY * control1Y;
                    control2X = centerX + radiusX * control2X;
                    control2Y = centerY + radiusY * control2Y;
                    endX = centerX + radiusX * endX;
                    endY = centerY + radiusY * endY;
                    // A reversed arc swaps each pair back. After the list is reversed below, each
                    // pair's order flips again, so the written coordinates keep the unreversed
                    // orientation.
                    if (this.IsReversed) {
                        MathUtil.Swap (ref startX, ref startY);
                        MathUtil.Swap (ref control1X, ref control1Y);
                        MathUtil.Swap (ref control2X, ref control2Y);
                        MathUtil.Swap (ref endX, ref endY);
                    }
                    points.Add (startX);
                    points.Add (startY);
                    points.Add (control1X);
                    points.Add (control1Y);
                    points.Add (control2X);
                    points.Add (control2Y);
                    points.Add (endX);
                    points.Add (endY);
                    covered += step;
                } while (sweep - covered >= 2.5);
                if (this.IsReversed) {
                    points.Reverse ();
                }
                // Each piece takes 8 numbers. Starting at 2 skips the piece's start point and
                // writes the first control point, the second control point and the end point. For
                // a reversed list, it writes the original second control point, the first control
                // point and the start point.
                int index = 2;

                while (index < points.Count) {
                    builder.AppendNumber (points[index]).AppendNumber (points[index + 1]).AppendNumber (points[index + 2]).AppendNumber (points[index + 3]).AppendNumber (points[index + 4]).AppendNumber (points[index + 5]).Append ('c');
                    index += 8;
                }
            }
        }

        internal class EdgeRenderer {
            /// <summary>
            /// True while every added segment's style equals firstValue. It is reset by the first
            /// add after Clear.
            /// </summary>
            private bool allSameValue;

            private int firstValue;

            private System.Collections.Generic.List<PathWriter.PathSegment> segments = new System.Collections.Generic.List<PathWriter.PathSegment> ();
            public EdgeRenderer() {
            }

            internal void Clear() {
                this.segments.Clear ();
            }

            /// <summary>
            /// Must run before the segment is added, because an empty list marks the value as the
            /// new reference.
            /// </summary>
            private void TrackValue(int value) {
                if (this.segments.Count == 0) {
                    this.firstValue = value;
                    this.allSameValue = true;
                }
                this.allSameValue = (this.allSameValue && this.firstValue == value);
            }

            internal void AddLine(double x1, double y1, double x2, double y2, int style, bool flag) {
                // Every coordinate is shifted by half a unit; arcs shift only their centre.
                x1 += 0.5;
                y1 += 0.5;
                x2 += 0.5;
                y2 += 0.5;
                this.TrackValue (style);
                this.segments.Add ((PathWriter.PathSegment)new PathWriter.LineSegment (x1, y1, x2, y2, style));
            }

            internal void AddArc(double x, double y, int width, int height, double startDx, double startDy, double endDx, double endDy, int style) {
                x += 0.5;
                y += 0.5;
                this.TrackValue (style);
                // Both angles are derived from the start and end deltas. The end points subtract
                // dy because the deltas treat y as pointing up.
                this.segments.Add ((PathWriter.PathSegment)new PathWriter.ArcSegment (x, y, width, height, MathUtil.Angle (startDx, startDy), MathUtil.Angle (endDx, endDy), x + startDx, y - startDy, x + endDx, y - endDy, style, false));
            }

            internal void AddArcPart(double x, double y, int width, int height, double startAngle, double endAngle, double startDx, double startDy, double endDx, double endDy, int style, bool reversed) {
                x += 0.5;
                y += 0.5;
                this.TrackValue (style);
                double firstDx;
                // When reversed, the segment's first point uses the end deltas and its last point
                // uses the start deltas, while the angles are passed unchanged.
                if (!reversed) {
                    firstDx = startDx;
                } else {
                    firstDx = endDx;
                }
                this.segments.Add ((PathWriter.PathSegment)new PathWriter.ArcSegment (x, y, width, height, startAngle, endAngle, x + firstDx, y - (reversed ? endDy : startDy), x + (reversed ? startDx : endDx), y - (reversed ? startDy : endDy), style, reversed));
            }

            internal void WriteTo(PathWriter writer, PathWriter.TextBuilder builder, bool close) {
                builder.Append (StringTable.GetMessage (98216));
                // This huge sentinel cannot match the first segment's start, so the first segment
                // always gets the previous-end comparison it needs to begin the path.
                double lastX = 1.7E+308;
                double lastY = 1.7E+308;
                for (int i = 0; i < this.segments.Count; i++) {
                    PathWriter.PathSegment segment = this.segments[i];
                    segment.WriteMoveIfNeeded (writer, builder, lastX, lastY);
                    lastX = segment.x2;
                    lastY = segment.y2;
                }
                // Reads segments[0], so it needs at least one segment, which WriteCommands
                // guarantees. Coordinates are compared after rounding to thousandths, so 10.0004
                // and 10.0 count as closed.
                if (close || (MathUtil.Round (lastX * 1000.0) == MathUtil.Round (this.segments[0].x1 * 1000.0) && MathUtil.Round (lastY * 1000.0) == MathUtil.Round (this.segments[0].y1 * 1000.0))) {
                    builder.Append (StringTable.GetMessage (36688));
                }
            }

            /// <summary>
            /// Returns -1 when there is nothing to draw, otherwise 0. The combined path is written
            /// only when color is not -16777216 or all styles match, and it is closed only when
            /// color is not -16777216.
            /// </summary>
            internal long WriteCommands(PathWriter writer, int color, bool sameColorOnly, bool strokeOnly) {
                if (this.segments.Count <= 0) {
                    return -1L;
                }
                if (color != -16777216 || this.allSameValue) {
                    PathWriter.TextBuilder builder = new PathWriter.TextBuilder ();
                    this.WriteTo (writer, builder, !(color == -16777216));
                    // The fill is the shared style unless strokeOnly is set, or sameColorOnly is
                    // set and the style equals color. For example, style 5 with color 5 and
                    // sameColorOnly gives -16777216.
                    int fillValue = (this.allSameValue && !strokeOnly && (this.firstValue != color || !sameColorOnly)) ? this.firstValue : -16777216;
                    writer.WriteLine (writer.Render (builder.ToString (), fillValue, color));
                }
                // Mixed styles cannot share one fill, so each segment writes itself individually.
                if ((!this.allSameValue) && (!strokeOnly)) {
                    for (int i = 0; i < this.segments.Count; i++) {
                        this.segments[i].WriteTo (writer);
                    }
                }
                return 0L;
            }
        }
    }
}
