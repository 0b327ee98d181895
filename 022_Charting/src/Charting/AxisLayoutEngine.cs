/*
 * Lays out and draws one chart axis: its line, major and minor ticks, tick labels, marks, colored
 * bands and title. It also reports how far these reach from the axis origin. BuildAxisLayout is
 * the entry point for flat axes and picks a straight layout, a label-table layout or an angled
 * layout from the orientation code. BuildMeshLayout and DrawMeshAxis do the same work through a
 * Mesh projection for 3D axes. With a null DrawArea the layout methods only measure and return an
 * IntRangeTracker of extents relative to the axis origin; with an area they also draw. Each pass
 * clears every tick label's target box and sets it again only for labels actually drawn, and
 * BuildLabelText later turns those boxes into coordinate strings paired with formatted url and
 * tooltip text. All paths share the position, color, length and gap fields set by the setters,
 * while the mark and band drawing methods take their coordinates from the caller.
 */
using System;
using System.Collections;
using System.Text;

namespace Charting
{
    internal class AxisLayoutEngine
    {
        private const string DefaultQueryFormat = "value={value}&label={label}";

        /// <summary>
        /// When set, the flat layouts skip drawing the axis line, and ticks keep their axis end but
        /// pull their far end one pixel back. Marks that are not auto-aligned also get placed and
        /// drawn, and the automatic title position is mirrored or flipped from the orientation.
        /// </summary>
        internal bool IsInverted;
        /// <summary>
        /// Origin plus offset gives the absolute position that every drawing and placement method
        /// works from. The mesh code also reads whether originX, originY or originZ is zero to
        /// choose which way ticks and side offsets point.
        /// </summary>
        private int originX;
        private int originY;
        private int originZ;
        /// <summary>
        /// SetOffset changes only offsetX and offsetY; offsetZ stays at the value the constructor
        /// gives it.
        /// </summary>
        private int offsetX;
        private int offsetY;
        private int offsetZ;
        /// <summary>
        /// Orientation code: 4 and 6 make a vertical axis, 5 an angled axis and anything else a
        /// horizontal one. Codes 4 and 8 turn ticks and labels toward negative coordinates. The
        /// mesh methods use the absolute value (1 to 4) to pick a 3D direction and the sign to pick
        /// a side.
        /// </summary>
        private int orientation;
        /// <summary>
        /// Degrees kept in [0, 360) by SetAngle. Points along the axis are x = pixel·sin and y =
        /// −pixel·cos, so 0 runs up the screen and 90 runs right.
        /// </summary>
        private double angle;
        /// <summary>
        /// Screen coordinates near which zero labels and edge labels get special handling. When
        /// both hold int.MaxValue, the title layouts take the automatic position straight from the
        /// orientation.
        /// </summary>
        private int referenceA;
        private int referenceB;
        /// <summary>
        /// When true, HasVisibleContent reports content even with no marks or title, so layouts do
        /// not return early.
        /// </summary>
        private bool alwaysRender;
        private int lineColor;
        private int lineWidth;
        /// <summary>
        /// Signed gap between the tick end and the label. Its sign, combined with the orientation
        /// direction, decides which side labels fall on.
        /// </summary>
        private int labelGap;
        /// <summary>
        /// labelShift moves labels along the axis away from their tick. labelMargin is how close to
        /// an axis end a shifted label may reach before it is dropped.
        /// </summary>
        private int labelShift;
        private int labelMargin;
        /// <summary>
        /// Signed tick lengths in pixels; a negative length draws the tick on the other side of the
        /// axis.
        /// </summary>
        private int tickLength;
        private int minorTickLength;
        /// <summary>
        /// A minor color or width of -1 makes minor ticks reuse the major setting in DrawTick and
        /// DrawMeshTick.
        /// </summary>
        private int tickColor;
        private int minorTickColor;
        private int tickWidth;
        private int minorTickWidth;
        /// <summary>
        /// Template cloned for every tick label. An alignment of -1 means automatic, which
        /// ResolveAlignment replaces with a side-dependent default.
        /// </summary>
        private ChartDirector.TextBoxImpl2 labelTemplate;
        private AngleTextBox titleBox;
        /// <summary>
        /// Pixels between the title and the outermost labels already recorded in the tracker.
        /// </summary>
        private int titleGap = 3;
        /// <summary>
        /// Marks in insertion order; every mark pass walks this list from front to back.
        /// </summary>
        private ArrayList marks = new ArrayList();
        /// <summary>
        /// Colored value ranges added by AddMarkAtAngle and filled by the band drawing methods.
        /// </summary>
        private ArrayList bands = new ArrayList();

        /// <summary>
        /// Defaults are the angled orientation 5, a one-pixel line and label gap, 4-pixel major and
        /// 3-pixel minor ticks, and int.MaxValue references meaning none are set.
        /// </summary>
        internal AxisLayoutEngine(ChartDirector.DrawArea area)
        {
            IsInverted = false;
            originX = 0;
            originY = 0;
            originZ = 0;
            offsetX = 0;
            offsetY = 0;
            offsetZ = 0;
            orientation = 5;
            angle = 0;
            alwaysRender = false;
            lineColor = -65535;
            lineWidth = 1;
            referenceA = int.MaxValue;
            referenceB = int.MaxValue;
            labelGap = 1;
            labelTemplate = new ZOrderTextBox(area);
            labelTemplate.setAlignment(-1);
            tickLength = 4;
            minorTickLength = 3;
            tickColor = -65535;
            // -1 here makes minor ticks take the major color and width until SetNormalColors or
            // SetNormalWidths changes them.
            minorTickColor = -1;
            tickWidth = 1;
            minorTickWidth = -1;
            titleBox = new AngleTextBox(area);
            titleBox.setFontStyle(StringTable.GetMessage(21065));
            titleBox.setFontSize(8);
            titleBox.setAlignment(-1);
            titleBox.setFontAngle(0.000135792468);
        }

        /// <summary>
        /// Picks length, color and width for a major or minor tick. A minor tick falls back to the
        /// major color or width when its own setting is -1.
        /// </summary>
        private void DrawTick(ChartDirector.DrawArea area, int position, bool minor)
        {
            int length = minor ? this.minorTickLength : this.tickLength;
            int color = minor && this.minorTickColor != -1 ? this.minorTickColor : this.tickColor;
            int width = minor && this.minorTickWidth != -1 ? this.minorTickWidth : this.tickWidth;
            this.DrawTick(area, position, length, color, width);
        }

        /// <summary>
        /// Draws one straight tick at pixel offset position along the axis. A color of -16777216, a
        /// zero length or a zero width draws nothing.
        /// </summary>
        private void DrawTick(ChartDirector.DrawArea area, int position, int length, int color, int width)
        {
            if (color == -16777216 || length == 0 || width == 0)
                return;
            // Orientations 4 and 8 flip ticks toward negative screen coordinates.
            int direction = (this.orientation == 4 || this.orientation == 8) ? -1 : 1;
            if (this.IsVerticalAxis())
            {
                int start = this.GetAbsoluteX();
                // When not inverted, the tick starts one pixel beyond the axis so it does not
                // overdraw the axis line. For example, with x 100, length 4 and direction 1, the
                // tick runs from 101 to 104; when inverted it runs from 100 to 103.
                if (!IsInverted)
                {
                    // Negative lengths step the other way, so the one-pixel gap stays on the
                    // tick's side.
                    start += (length > 0) ? direction : (-direction);
                }
                int end = this.GetAbsoluteX() + length * direction;
                if (IsInverted)
                {
                    end -= (length > 0) ? direction : (-direction);
                }
                // Vertical axes draw horizontal ticks. Screen y grows downward, so the position is
                // subtracted from the axis base.
                area.line(
                    Math.Min(start, end),
                    this.GetAbsoluteY() - position,
                    Math.Max(start, end),
                    this.GetAbsoluteY() - position,
                    color,
                    width);
                return;
            }
            // Horizontal axes draw vertical ticks at x + position, using the same one-pixel rules
            // on the y coordinate.
            int startY = this.GetAbsoluteY();
            if (!IsInverted)
            {
                startY += (length > 0) ? direction : (-direction);
            }
            int endY = this.GetAbsoluteY() + length * direction;
            if (IsInverted)
            {
                endY -= (length > 0) ? direction : (-direction);
            }
            area.line(
                this.GetAbsoluteX() + position,
                Math.Max(startY, endY),
                this.GetAbsoluteX() + position,
                Math.Min(startY, endY),
                color,
                width);
        }

        /// <summary>
        /// Picks length, color and width for a major or minor tick on an angled axis. The minor
        /// values are used exactly as stored.
        /// </summary>
        private void DrawAngledTick(ChartDirector.DrawArea area, double pixel, double sin, double cos, bool minor)
        {
            int length = minor ? this.minorTickLength : this.tickLength;
            int color = minor ? this.minorTickColor : this.tickColor;
            int width = minor ? this.minorTickWidth : this.tickWidth;
            this.DrawAngledTick(area, pixel, sin, cos, length, color, width);
        }

        /// <summary>
        /// Finds the point at pixel distance along the angled axis, using the same sin/−cos mapping
        /// as the axis line. It then draws the tick along (cos, sin), perpendicular to the axis.
        /// </summary>
        private void DrawAngledTick(ChartDirector.DrawArea area, double pixel, double sin, double cos, int length, int color, int width)
        {
            if (color == -16777216 || length == 0 || width == 0)
                return;
            double x = this.GetAbsoluteX() + pixel * sin;
            double y = this.GetAbsoluteY() - pixel * cos;
            area.line(x, y,
                x + length * cos,
                y + length * sin,
                color,
                width);
        }

        /// <summary>
        /// For mesh ticks the major length grows by extra and the minor length by half of it, using
        /// integer division. For example, tickLength 4, minor 3 and extra 5 give lengths 9 and 5.
        /// </summary>
        private void DrawMeshTick(Mesh mesh, ChartDirector.DrawArea area, double pixel, bool minor, int extra)
        {
            int majorLength = this.tickLength + extra;
            int minorLength = this.minorTickLength + extra / 2;
            int length = minor ? minorLength : majorLength;
            int color = minor && this.minorTickColor != -1 ? this.minorTickColor : this.tickColor;
            int width = minor && this.minorTickWidth != -1 ? this.minorTickWidth : this.tickWidth;
            this.DrawMeshTick(mesh, area, pixel, length, color, width);
        }

        /// <summary>
        /// Builds the tick in 3D axis space: the start lies at pixel along the axis vector and the
        /// end adds length times the tick vector. Both points are then projected through the mesh.
        /// </summary>
        private void DrawMeshTick(Mesh mesh, ChartDirector.DrawArea area, double pixel, int length, int color, int width)
        {
            if (color == -16777216 || length == 0 || width == 0)
                return;
            Vector3 start = this.GetAxisVector().Scale(pixel);
            Vector3 end = this.GetTickVector().Scale((double)length).AddScaled(start, 1.0);
            this.DrawMeshLine(mesh, area, start, end, color, width);
        }

        /// <summary>
        /// Unit direction of the axis in 3D for |orientation| 1 to 4; any other code yields a zero
        /// vector, so mesh ticks and lines collapse to a point.
        /// </summary>
        private Vector3 GetAxisVector()
        {
            switch (Math.Abs(this.orientation))
            {
                case 1:
                    return new Vector3(1, 0, 0);
                case 2:
                case 3:
                    return new Vector3(0, 1, 0);
                case 4:
                    return new Vector3(0, 0, -1);
                default:
                    return new Vector3(0, 0, 0);
            }
        }

        /// <summary>
        /// Unit direction in which ticks point for each mesh axis. An origin coordinate of zero
        /// sends ticks toward negative values along the perpendicular axis, and a nonzero one
        /// toward positive values.
        /// </summary>
        private Vector3 GetTickVector()
        {
            switch (Math.Abs(this.orientation))
            {
                case 1:
                case 4:
                    return new Vector3(0, (this.originY == 0) ? (-1) : 1, 0);
                case 2:
                    return new Vector3((this.originX == 0) ? (-1) : 1, 0, 0);
                case 3:
                    return new Vector3(0, 0, (this.originZ == 0) ? (-1) : 1);
                default:
                    return new Vector3(0, 0, 0);
            }
        }

        /// <summary>
        /// Draws a tick and then the label for each mark that is auto-aligned, or for every mark
        /// when inverted, provided its value is in range. The tick uses the major length with the
        /// mark's own color and line width.
        /// </summary>
        private void DrawMarks(ChartDirector.DrawArea area, ChartDirector.Axis axis, bool positiveSide, bool horizontal)
        {
            int i = 0;
            while (i < this.marks.Count)
            {
                ChartDirector.Mark mark = (ChartDirector.Mark)this.marks[i];
                if (mark.isAutoAlignment || IsInverted)
                {
                    if (mark.IsValueInRange())
                    {
                        DrawTick(area, axis.GetPixelPosition(mark.dataValue), tickLength, mark.tickColor, mark.lineWidth);
                        if (mark.HasVisibleLine())
                        {
                            mark.Draw(area, this.ResolveAlignment((ChartDirector.TextBoxImpl2)mark, positiveSide, horizontal));
                        }
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// Draws ticks for every in-range mark along the angled axis, whether or not it is
        /// auto-aligned. Labels are added only for marks with a visible line.
        /// </summary>
        private void DrawAngledMarks(ChartDirector.DrawArea area, ChartDirector.Axis axis, double sin, double cos, int gap)
        {
            int i = 0;
            while (i < this.marks.Count)
            {
                ChartDirector.Mark mark = (ChartDirector.Mark)this.marks[i];
                if (mark.IsValueInRange())
                {
                    DrawAngledTick(area, axis.ToPixelValue(mark.dataValue), sin, cos, tickLength, mark.tickColor, mark.lineWidth);
                    if (mark.HasVisibleLine())
                    {
                        mark.Draw(area, GetAngledAlignment((ChartDirector.TextBoxImpl2)mark, gap));
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// Draws mesh ticks and labels only for marks that are both in range and have a visible
        /// line. The label keeps the position PlaceMeshLabel gave it during layout.
        /// </summary>
        private void DrawMeshMarks(Mesh mesh, ChartDirector.DrawArea area, ChartDirector.Axis axis)
        {
            int i = 0;
            while (i < this.marks.Count)
            {
                ChartDirector.Mark mark = (ChartDirector.Mark)this.marks[i];
                if (mark.IsValueInRange() && mark.HasVisibleLine())
                {
                    DrawMeshTick(mesh, area, (double)axis.GetPixelPosition(mark.dataValue), tickLength, mark.tickColor, mark.lineWidth);
                    mark.Draw(area);
                }
                i++;
            }
        }

        /// <summary>
        /// Converts an offset relative to the axis origin into absolute coordinates and anchors the
        /// box there with the given alignment code.
        /// </summary>
        private void PlaceBox(ChartDirector.TextBoxImpl2 box, int dx, int dy, int alignment)
        {
            box.SetPosition(this.GetAbsoluteX() + dx, this.GetAbsoluteY() + dy, alignment);
        }

        /// <summary>
        /// Chooses among three alignments from the text angle folded into [0, 180). Angles strictly
        /// between 15 and 75 rise, between 105 and 165 fall, and everything else, including exact
        /// boundaries, uses the default. For example, 200° folds to 20°, which counts as rising.
        /// </summary>
        private int PickAlignment(double textAngle, int defaultAlignment, int risingAlignment, int fallingAlignment)
        {
            textAngle = MathUtil.PositiveModulo(textAngle, 180);
            if (textAngle > 15.0 && textAngle < 75.0)
                return risingAlignment;
            if (textAngle > 105.0 && textAngle < 165.0)
                return fallingAlignment;
            return defaultAlignment;
        }

        /// <summary>
        /// Advances the quadrant once for each angle threshold crossed and maps the result modulo 4
        /// to alignment 8, 6, 2 or 4. For example, an angle of 170 with quadrant 0 crosses 15 and
        /// 165, reaches 2 and returns alignment 2.
        /// </summary>
        private int GetQuadrantAlignment(double textAngle, int quadrant)
        {
            textAngle = MathUtil.PositiveModulo(textAngle, 360);
            if (textAngle > 15.0)
            {
                quadrant++;
            }
            if (textAngle >= 165.0)
            {
                quadrant++;
            }
            if (textAngle > 195.0)
            {
                quadrant++;
            }
            if (textAngle >= 345.0)
            {
                quadrant++;
            }
            switch (quadrant % 4)
            {
                case 0:
                    return 8;
                case 1:
                    return 6;
                case 2:
                    return 2;
                default:
                    return 4;
            }
        }

        /// <summary>
        /// Checks whether a screen coordinate lies within about one pixel (1.001) of either
        /// reference value. With the int.MaxValue defaults this never matches for realistic
        /// coordinates.
        /// </summary>
        private bool IsNearReference(int position)
        {
            return Math.Abs((double)position - referenceA) <= 1.001 || Math.Abs((double)position - referenceB) <= 1.001;
        }

        /// <summary>
        /// Places a label beside a vertical axis at offset (x, y) from the origin, where y is the
        /// negated pixel position. The alignment always comes from ResolveDefaultAlignment, not
        /// from the box's own setting.
        /// </summary>
        private void PlaceVerticalLabel(ChartDirector.Axis axis, ChartDirector.TextBoxImpl2 box, int x, int y, bool positiveSide, int shift)
        {
            int alignment = this.ResolveDefaultAlignment(box, positiveSide, false);
            int adjust = 0;
            // Half the text height, rounded up; a text height of 11 gives 6.
            int halfHeight = ((int)box.GetTextHeight() + 1) / 2;
            switch (alignment)
            {
                case 1:
                case 3:
                    // For codes 1 and 3 this shift by half the text height moves the anchor so the
                    // tick meets the text's middle rather than its edge.
                    adjust += halfHeight;
                    break;
                case 4:
                case 6:
                    // A positive or negative shift re-anchors the label at a corner and moves it
                    // along the axis by the shift, less one pixel toward the tick.
                    if (shift > 0)
                    {
                        alignment = ((alignment == 6) ? 9 : 7);
                        adjust += shift - 1;
                    }
                    else if (shift < 0)
                    {
                        alignment = ((alignment == 6) ? 3 : 1);
                        adjust += shift + 1;
                    }
                    // A label on a reference line is moved half its height inward: down at the far
                    // end (y equals −length), up elsewhere. This keeps it from sticking past the
                    // axis end.
                    if (this.IsNearReference(y + this.GetAbsoluteY()))
                    {
                        adjust += ((y == -axis.GetLengthValue()) ? box.getHeight() : (-box.getHeight())) / 2;
                    }
                    break;
                case 7:
                case 9:
                    // For codes 7 and 9 the anchor moves up by half the text height so the tick
                    // meets the text's middle.
                    adjust -= halfHeight;
                    break;
            }
            this.PlaceBox(box, x, y + adjust, alignment);
        }

        /// <summary>
        /// Horizontal counterpart of PlaceVerticalLabel. Every adjustment moves the label along x,
        /// and an unshifted label at a reference line is pulled half its width inward from the end
        /// it sits at.
        /// </summary>
        private void PlaceHorizontalLabel(ChartDirector.Axis axis, ChartDirector.TextBoxImpl2 box, int x, int y, bool positiveSide, int shift)
        {
            int alignment = this.ResolveDefaultAlignment(box, positiveSide, true);
            int adjust = 0;
            int halfHeight = ((int)box.GetTextHeight() + 1) / 2;
            switch (alignment)
            {
                case 1:
                case 7:
                    adjust -= halfHeight;
                    break;
                case 2:
                case 8:
                    if (shift > 0)
                    {
                        alignment = ((alignment == 8) ? 7 : 1);
                        adjust += shift - 1;
                    }
                    else if (shift < 0)
                    {
                        alignment = ((alignment == 8) ? 9 : 3);
                        adjust += shift + 1;
                    }
                    else if (this.IsNearReference(x + this.GetAbsoluteX()))
                    {
                        adjust += ((x == axis.GetLengthValue()) ? (-box.getWidth()) : box.getWidth()) / 2;
                    }
                    break;
                case 3:
                case 9:
                    adjust += halfHeight;
                    break;
            }
            this.PlaceBox(box, x + adjust, y, alignment);
        }

        /// <summary>
        /// A zero gap centers the label on the point. Otherwise an axis within 45° of straight up
        /// or down is treated like a vertical axis, and any other angle like a horizontal one.
        /// </summary>
        private void PlaceAngledLabel(ChartDirector.Axis axis, ChartDirector.TextBoxImpl2 box, int x, int y, int gap)
        {
            if (gap == 0)
            {
                this.PlaceBox(box, x, y, 5);
                return;
            }
            bool upright = this.angle >= 315.0 || this.angle <= 45.0;
            bool downward = this.angle >= 135.0 && this.angle <= 225.0;
            if (upright || downward)
            {
                // Pointing downward reverses which side counts as positive, so labels stay on the
                // gap's side relative to the axis direction.
                this.PlaceVerticalLabel(axis, box, x, y, (gap > 0) ^ downward, 0);
                return;
            }
            // Angles strictly between 225 and 315 (pointing left) likewise reverse the side for
            // horizontal-style placement.
            this.PlaceHorizontalLabel(axis, box, x, y, (gap > 0) ^ (this.angle > 225.0 && this.angle < 315.0), 0);
        }

        /// <summary>
        /// Positions a label for a mesh axis from the projected tick end, choosing its alignment
        /// from how the axis appears on screen. Orientation codes other than 1 to 4 leave the box
        /// where it is.
        /// </summary>
        private void PlaceMeshLabel(Mesh mesh, ChartDirector.Axis axis, ChartDirector.TextBoxImpl2 box, double pixel, double offset, int extra)
        {
            int length = tickLength + extra;
            int axisKind = Math.Abs(this.orientation);
            switch (axisKind)
            {
                default:
                    return;
                case 1:
                case 4:
                    {
                        // The anchor lies at the tick tip: the origin plus pixel along the axis
                        // plus length along the tick vector, projected to screen space.
                        Vector3 point = this.ProjectFromOrigin(mesh, this.GetTickVector().Scale((double)length).AddScaled(this.GetAxisVector(), pixel));
                        Vector3 axisDirection = mesh.TransformPoint(this.GetAxisVector());
                        double alongX = Math.Abs(axisDirection.X);
                        // Treats the transformed axis direction as a unit vector: alongX is its
                        // horizontal share and across the rest. The threshold sin 80° (about
                        // 0.985) marks nearly horizontal or nearly vertical.
                        double across = Math.Sqrt(1.0 - alongX * alongX);
                        double threshold = Math.Sin(MathUtil.ToRadians(80.0));
                        bool tickUp = mesh.TransformPoint(this.GetTickVector()).Y > 0.0;
                        // A nearly horizontal axis gets labels centered below or above the tick,
                        // on the tick's side, moved by labelGap.
                        if (alongX >= threshold)
                        {
                            int x = (int)MathUtil.Round(mesh.MapToScreenX(point.X));
                            int y = (int)MathUtil.Round(mesh.MapToScreenY(point.Y) + labelGap * (tickUp ? -1 : 1));
                            int alignment = (tickUp ? 2 : 8);
                            box.SetPosition(x, y, alignment);
                            return;
                        }
                        // A nearly vertical axis gets labels beside the tick, with the side taken
                        // from the orientation sign and flipped vertically when the tick points
                        // up.
                        if (across >= threshold)
                        {
                            int sideAlignment = ((this.orientation >= 0) ? 1 : 3);
                            if (tickUp)
                            {
                                sideAlignment = GeoHelpers.FlipVertical(sideAlignment);
                            }
                            box.SetPosition(
                                (int)MathUtil.Round(mesh.MapToScreenX(point.X) + MathUtil.Sign((double)this.orientation) * labelGap),
                                (int)MathUtil.Round(mesh.MapToScreenY(point.Y)), sideAlignment);
                            return;
                        }
                        // For a diagonal axis the label is moved by a blend of text height and
                        // gap. For example, alongX 0.7 and across about 0.714, with text height 10
                        // and gap 1, give rise 3 and run 4.
                        int rise = (int)MathUtil.Round((1.0 - alongX) * 1.35 * box.GetTextHeight() - labelGap * alongX) * (tickUp ? -1 : 1);
                        int run = (int)MathUtil.Round(6.0 * alongX * across + labelGap * across);
                        int cornerAlignment = ((this.orientation >= 0) ? 7 : 9);
                        if (tickUp)
                        {
                            cornerAlignment = GeoHelpers.FlipVertical(cornerAlignment);
                        }
                        box.SetPosition(
                            (int)MathUtil.Round(mesh.MapToScreenX(point.X) + MathUtil.Sign((double)this.orientation) * run),
                            (int)MathUtil.Round(mesh.MapToScreenY(point.Y) - rise), cornerAlignment);
                        return;
                    }
                case 2:
                case 3:
                    {
                        // Axes 2 and 3 get labels on a side vector perpendicular to both the axis
                        // and the tick: ±X for axis 3 and ±Z for axis 2, with the sign taken from
                        // whether that origin coordinate is zero.
                        Vector3 side = (Math.Abs(this.orientation) == 3) ? new Vector3((this.originX != 0) ? 1 : (-1), 0.0, 0.0) : new Vector3(0.0, 0.0, (this.originZ != 0) ? 1 : (-1));
                        Vector3 transformedSide = mesh.TransformPoint(side.Clone());
                        bool facingRight = transformedSide.X >= 0.0;
                        // When the side vector is edge-on to the screen its X is near zero, so the
                        // facing is decided from its depth sign and the tick's screen direction.
                        if (Math.Abs(transformedSide.X) < 1E-06)
                        {
                            facingRight = ((transformedSide.Z >= 0.0) ^ (mesh.TransformPoint(GetTickVector()).X < 0.0));
                        }
                        Vector3 sideOffset = side.Clone().Scale((double)labelGap);
                        Vector3 tickOffset = GetTickVector().Scale((double)(length + labelGap));
                        // Compares where the side offset and the tick offset land on screen. The
                        // anchor uses whichever offset keeps the label on the side it faces.
                        bool sideIsRight = mesh.MapToScreenX(this.ProjectFromOrigin(mesh, sideOffset).X) > mesh.MapToScreenX(this.ProjectFromOrigin(mesh, tickOffset).X);
                        Vector3 anchor = this.ProjectFromOrigin(mesh, this.GetAxisVector().Scale(pixel).Add(facingRight ^ sideIsRight ? tickOffset : sideOffset));
                        box.SetPosition(
                            (int)MathUtil.Round(mesh.MapToScreenX(anchor.X)),
                            (int)MathUtil.Round(mesh.MapToScreenY(anchor.Y)), facingRight ? 4 : 6);
                        return;
                    }
            }
        }

        /// <summary>
        /// Returns the vertical pixel range a label occupies, used for overlap tests. For codes 1,
        /// 3, 7 and 9 only the text height from the anchored edge counts; otherwise the whole box
        /// does. The range never inverts.
        /// </summary>
        private AxisLayoutEngine.SpanRange GetVerticalSpan(ChartDirector.TextBoxImpl2 box, bool positiveSide)
        {
            int alignment = this.ResolveDefaultAlignment(box, positiveSide, false);
            int bottom;
            int top;
            switch (alignment)
            {
                case 1:
                case 3:
                    bottom = box.getTopY() + box.getHeight() - 1;
                    top = bottom - (int)box.GetTextHeight();
                    break;
                case 7:
                case 9:
                    top = box.getTopY();
                    bottom = top + (int)box.GetTextHeight();
                    break;
                default:
                    top = box.getTopY();
                    bottom = top + box.getHeight() - 1;
                    break;
            }
            if (bottom < top)
            {
                bottom = top;
            }
            return new AxisLayoutEngine.SpanRange(top, bottom);
        }

        /// <summary>
        /// Horizontal counterpart of GetVerticalSpan. For corner alignments only the text width
        /// from the anchored side counts.
        /// </summary>
        private AxisLayoutEngine.SpanRange GetHorizontalSpan(ChartDirector.TextBoxImpl2 box, bool positiveSide)
        {
            int alignment = this.ResolveDefaultAlignment(box, positiveSide, true);
            int left;
            int right;
            switch (alignment)
            {
                case 1:
                case 7:
                    left = box.getLeftX();
                    right = left + (int)box.GetTextWidth();
                    break;
                case 3:
                case 9:
                    right = box.getLeftX() + box.getWidth() - 1;
                    left = right - (int)box.GetTextWidth();
                    break;
                default:
                    left = box.getLeftX();
                    right = left + box.getWidth() - 1;
                    break;
            }
            if (right < left)
            {
                right = left;
            }
            return new AxisLayoutEngine.SpanRange(left, right);
        }

        /// <summary>
        /// Applies the same 45° sector rules as PlaceAngledLabel, so the span is measured along the
        /// same direction in which the label was placed.
        /// </summary>
        private AxisLayoutEngine.SpanRange GetAngledSpan(ChartDirector.TextBoxImpl2 box, int gap)
        {
            bool upright = this.angle >= 315.0 || this.angle <= 45.0;
            bool downward = this.angle >= 135.0 && this.angle <= 225.0;
            if (upright || downward)
            {
                return this.GetVerticalSpan(box, (gap > 0) ^ downward);
            }
            return this.GetHorizontalSpan(box, (gap > 0) ^ (this.angle > 225.0 && this.angle < 315.0));
        }

        /// <summary>
        /// Decides whether negative values dominate the axis. If the range crosses zero, this is
        /// true when zero's pixel lies at or beyond the larger of four fifths of the length and the
        /// length minus 20 (with a label table) or 50. For example, length 300 and zero at 260 give
        /// true, since the limit is 250. Otherwise the larger magnitude decides, so −10 to 5 gives
        /// true.
        /// </summary>
        private bool IsNegativeDominant(ChartDirector.Axis axis)
        {
            double minValue = axis.getMinValue();
            double maxValue = axis.getMaxValue();
            if (minValue * maxValue < 0.0)
            {
                return axis.GetPixelPosition(0.0) >= Math.Max(axis.GetLengthValue() * 4 / 5, axis.GetLengthValue() - (axis.HasLabelTable() ? 20 : 50));
            }
            return Math.Abs(minValue) >= Math.Abs(maxValue);
        }

        /// <summary>
        /// Places the title of a vertical axis. Call it after the labels are in the tracker,
        /// because the left and right placements sit titleGap beyond the tracker's MinFirst or
        /// MaxFirst.
        /// </summary>
        private void LayoutVerticalTitle(ChartDirector.DrawArea area, ChartDirector.Axis axis, IntRangeTracker tracker)
        {
            int alignment = this.titleBox.GetAlignment();
            if (alignment == -1)
            {
                // With no references the automatic position comes from the orientation, mirrored
                // when inverted. With references it goes above (8) or below (2) depending on which
                // sign dominates.
                if (this.referenceA == int.MaxValue && this.referenceB == int.MaxValue)
                {
                    alignment = (this.IsInverted ? GeoHelpers.MirrorHorizontal(this.orientation) : this.orientation);
                }
                else
                {
                    alignment = (this.IsNegativeDominant(axis) ? 2 : 8);
                }
            }
            // Placement codes 2, 8 and 10 to 13 keep the title horizontal; all others rotate it
            // 90°.
            switch (alignment)
            {
                case 2:
                case 8:
                case 10:
                case 11:
                case 12:
                case 13:
                    this.titleBox.SetAngle(0);
                    break;
                default:
                    this.titleBox.SetAngle(90);
                    break;
            }
            // Vertical placement relative to the axis base. The axis runs upward to −length, and
            // codes above or below the ends leave room for three quarters of a label's text height
            // plus titleGap.
            int dy = 0;
            switch (alignment)
            {
                case 7:
                case 9:
                    dy = -axis.GetLengthValue();
                    break;
                case 8:
                case 10:
                case 11:
                    dy = -axis.GetLengthValue() - this.titleGap - (int)(this.labelTemplate.GetTextHeight() * 3.0 / 4.0);
                    break;
                case 4:
                case 5:
                case 6:
                    dy = -axis.GetLengthValue() / 2;
                    break;
                case 2:
                case 12:
                case 13:
                    dy = this.titleGap + (int)(this.labelTemplate.GetTextHeight() * 3.0 / 4.0);
                    break;
            }
            int dx = 0;
            switch (alignment)
            {
                case 1:
                case 4:
                case 7:
                    dx = tracker.MinFirst - this.titleGap;
                    break;
                case 2:
                case 5:
                case 8:
                case 10:
                case 11:
                case 12:
                case 13:
                    dx = 0;
                    break;
                case 3:
                case 6:
                case 9:
                    dx = tracker.MaxFirst + this.titleGap;
                    break;
            }
            // Turns the placement code into the box anchor on the opposite side, so the title
            // grows away from the axis. For example, placement 4 (left of the axis) anchors the
            // box at 6.
            switch (alignment)
            {
                case 1:
                case 10:
                    alignment = 3;
                    break;
                case 2:
                    alignment = 8;
                    break;
                case 3:
                case 11:
                    alignment = 1;
                    break;
                case 4:
                    alignment = 6;
                    break;
                case 5:
                    alignment = 5;
                    break;
                case 6:
                    alignment = 4;
                    break;
                case 7:
                case 12:
                    alignment = 9;
                    break;
                case 8:
                    alignment = 2;
                    break;
                case 9:
                case 13:
                    alignment = 7;
                    break;
            }
            // A null area only positions the title, so the layout can be measured without drawing.
            this.PlaceBox(this.titleBox, dx, dy, alignment);
            if (area != null)
            {
                this.titleBox.Draw(area, alignment);
            }
        }

        /// <summary>
        /// Places the title of a horizontal axis. Vertical placement uses the tracker's MaxSecond
        /// or MinSecond, so labels must be recorded before this call.
        /// </summary>
        private void LayoutHorizontalTitle(ChartDirector.DrawArea area, ChartDirector.Axis axis, IntRangeTracker tracker)
        {
            int alignment = this.titleBox.GetAlignment();
            if (alignment == -1)
            {
                // With no references the automatic code comes from the orientation, flipped
                // vertically when inverted; otherwise the title goes to one end, chosen by which
                // sign dominates.
                if (this.referenceA == int.MaxValue && this.referenceB == int.MaxValue)
                {
                    alignment = (this.IsInverted ? GeoHelpers.FlipVertical(this.orientation) : this.orientation);
                }
                else
                {
                    alignment = (this.IsNegativeDominant(axis) ? 1 : 3);
                }
            }
            this.titleBox.SetAngle(0);
            int dy = 0;
            switch (alignment)
            {
                case 1:
                case 2:
                case 3:
                    dy = tracker.MaxSecond + this.titleGap;
                    break;
                case 4:
                case 5:
                case 6:
                case 10:
                case 11:
                case 12:
                case 13:
                    dy = 0;
                    break;
                case 7:
                case 8:
                case 9:
                    dy = tracker.MinSecond - this.titleGap;
                    break;
            }
            // Horizontal placement: codes 1 and 7 at the start, the middle codes at half the
            // length, codes 3 and 9 at the end, and the side codes titleGap beyond either end.
            int dx = 0;
            switch (alignment)
            {
                case 1:
                case 7:
                    dx = 0;
                    break;
                case 4:
                case 10:
                case 12:
                    dx = -this.titleGap;
                    break;
                case 2:
                case 5:
                case 8:
                    dx = axis.GetLengthValue() / 2;
                    break;
                case 3:
                case 9:
                    dx = axis.GetLengthValue();
                    break;
                case 6:
                case 11:
                case 13:
                    dx = axis.GetLengthValue() + this.titleGap;
                    break;
            }
            // Maps the placement code to the opposite-side box anchor, as the vertical version
            // does.
            switch (alignment)
            {
                case 1:
                case 13:
                    alignment = 7;
                    break;
                case 2:
                    alignment = 8;
                    break;
                case 9:
                case 10:
                    alignment = 3;
                    break;
                case 4:
                    alignment = 6;
                    break;
                case 5:
                    alignment = 5;
                    break;
                case 6:
                    alignment = 4;
                    break;
                case 7:
                case 11:
                    alignment = 1;
                    break;
                case 8:
                    alignment = 2;
                    break;
                case 3:
                case 12:
                    alignment = 9;
                    break;
            }
            this.PlaceBox(this.titleBox, dx, dy, alignment);
            if (area != null)
            {
                this.titleBox.Draw(area, alignment);
            }
        }

        /// <summary>
        /// Places, and draws when an area is given, the title of a mesh axis. The gap is the label
        /// extent measured in BuildMeshLayout plus titleGap, and directionX/Y is the axis's unit
        /// direction on screen.
        /// </summary>
        private void LayoutMeshTitle(Mesh mesh, ChartDirector.DrawArea area, ChartDirector.Axis axis, int gap, double directionY, double directionX)
        {
            gap += this.titleGap;
            int alignment = this.titleBox.GetAlignment();
            int x = 0;
            int y = 0;
            switch (Math.Abs(this.orientation))
            {
                case 1:
                case 4:
                    {
                        // Picks the sign of the gap so the title lands on the tick side. A nearly
                        // horizontal axis (|directionY| ≤ 0.0001) falls back to the horizontal
                        // direction and the tick's screen direction.
                        if (Math.Abs(directionY) > 0.0001)
                        {
                            gap *= MathUtil.Sign((double)this.orientation) * ((directionY <= 0.0) ? 1 : (-1));
                        }
                        else
                        {
                            gap *= MathUtil.Sign(directionX) * ((mesh.TransformPoint(this.GetTickVector()).Y >= 0.0) ? (-1) : 1);
                        }
                        // Rotates the screen direction by 90° to get an offset perpendicular to
                        // the axis. For example, an axis running right (1, 0) gives dx 0 and dy
                        // equal to the gap.
                        double dx = -gap * directionY;
                        double dy = gap * directionX;
                        // |directionY| ≤ cos 80° means a nearly horizontal axis, so the title is
                        // centered; |directionX| ≤ sin 30° means a steep axis, which puts the
                        // title at the side with a purely horizontal offset; anything between
                        // anchors it at a corner.
                        if (Math.Abs(directionY) <= Math.Cos(MathUtil.ToRadians(80.0)))
                        {
                            alignment = 8;
                        }
                        else if (Math.Abs(directionX) <= Math.Sin(MathUtil.ToRadians(30.0)))
                        {
                            alignment = ((this.orientation >= 0) ? 4 : 6);
                            dx = MathUtil.Sign(dx) * Math.Abs(gap);
                        }
                        else
                        {
                            alignment = ((this.orientation >= 0) ? 7 : 9);
                        }
                        if (dy < 0.0)
                        {
                            alignment = GeoHelpers.FlipVertical(alignment);
                        }
                        // The title is anchored at the screen midpoint of the projected axis,
                        // moved by the perpendicular offset.
                        Vector3 start = this.ProjectFromOrigin(mesh, new Vector3(0.0, 0.0, 0.0));
                        Vector3 end = this.ProjectFromOrigin(mesh, this.GetAxisVector().Scale((double)axis.GetLengthValue()));
                        x = (int)MathUtil.Round(mesh.MapToScreenX((start.X + end.X) / 2.0) + dx);
                        y = (int)MathUtil.Round(mesh.MapToScreenY((start.Y + end.Y) / 2.0) + dy);
                        break;
                    }
                case 2:
                case 3:
                    {
                        // For axes 2 and 3, a side alignment (4 or 6) rotates the title 90° and
                        // places it beside the axis start, halfway up the axis on screen.
                        if (alignment == 4 || alignment == 6)
                        {
                            this.titleBox.SetAngle(90);
                            alignment = ((mesh.TransformPoint(this.GetTickVector()).X >= 0.0) ? 4 : 6);
                            Vector3 start = this.ProjectFromOrigin(mesh, new Vector3(0.0, 0.0, 0.0));
                            Vector3 end = this.ProjectFromOrigin(mesh, this.GetAxisVector().Scale((double)axis.GetLengthValue()));
                            x = (int)MathUtil.Round(mesh.MapToScreenX(start.X) + (alignment == 4 ? 1 : (-1)) * gap);
                            y = (int)MathUtil.Round(mesh.MapToScreenY((start.Y + end.Y) / 2.0));
                        }
                        else
                        {
                            this.titleBox.SetAngle(0);
                            // Otherwise the title stays horizontal at the axis end nearer the
                            // viewer, judged by the transformed depth. It is moved two text
                            // heights away, below when the axis points downward on screen and
                            // above otherwise.
                            Vector3 axisDirection = mesh.TransformPoint(this.GetAxisVector());
                            bool below = (axisDirection.Y <= 0.0) ^ axisDirection.Z < 0.0;
                            alignment = ((mesh.TransformPoint(this.GetTickVector()).X >= 0.0) ? 1 : 3);
                            if (below)
                            {
                                alignment = GeoHelpers.FlipVertical(alignment);
                            }
                            Vector3 anchor = this.ProjectFromOrigin(mesh, this.GetAxisVector().Scale((double)((axisDirection.Z >= 0.0) ? axis.GetLengthValue() : 0)));
                            x = (int)mesh.MapToScreenX(anchor.X);
                            y = (int)mesh.MapToScreenY(anchor.Y);
                            int spacing = (int)MathUtil.Round(this.labelTemplate.GetTextHeight() * 2.0);
                            y += spacing * (below ? 1 : (-1));
                        }
                        break;
                    }
            }
            this.titleBox.SetPosition(x, y, alignment);
            if (area != null)
            {
                this.titleBox.Draw(area);
            }
        }

        /// <summary>
        /// Draws the bare axis line from the absolute origin: rightward for horizontal axes and
        /// upward (toward smaller y) for vertical ones.
        /// </summary>
        private void DrawAxisLine(ChartDirector.DrawArea area, ChartDirector.Axis axis, bool horizontal)
        {
            int x = this.GetAbsoluteX();
            int y = this.GetAbsoluteY();
            int length = axis.GetLengthValue();
            int width = this.lineWidth;
            if (horizontal)
            {
                area.line((double)x, (double)y, (double)(x + length), (double)y, this.lineColor, width);
                return;
            }
            area.line((double)x, (double)y, (double)x, (double)(y - length), this.lineColor, width);
        }

        private void LayoutTitle(ChartDirector.DrawArea area, ChartDirector.Axis axis, IntRangeTracker tracker, bool horizontal)
        {
            if (horizontal)
            {
                this.LayoutHorizontalTitle(area, axis, tracker);
                return;
            }
            this.LayoutVerticalTitle(area, axis, tracker);
        }

        /// <summary>
        /// Vertical axes swap roles: offset becomes the x distance and the negated position the y,
        /// because screen y grows downward.
        /// </summary>
        private void PlaceLabel(ChartDirector.Axis axis, ChartDirector.TextBoxImpl2 box, int position, int offset, bool positiveSide, bool horizontal, int shift)
        {
            if (horizontal)
            {
                this.PlaceHorizontalLabel(axis, box, position, offset, positiveSide, shift);
                return;
            }
            this.PlaceVerticalLabel(axis, box, offset, -position, positiveSide, shift);
        }

        /// <summary>
        /// Records two corners of the box relative to the axis origin, so the tracker spans the
        /// box's full extent.
        /// </summary>
        private void IncludeBox(IntRangeTracker tracker, ChartDirector.TextBoxImpl2 box)
        {
            tracker.Include(box.getLeftX() - this.GetAbsoluteX(), box.getTopY() - this.GetAbsoluteY());
            tracker.Include(box.getLeftX() + box.getWidth() - this.GetAbsoluteX(), box.getTopY() + box.getHeight() - this.GetAbsoluteY());
        }

        /// <summary>
        /// Records how far the box reaches perpendicular to the projected axis: the largest cross
        /// product of a corner offset with the axis direction. Axes 2 and 3 instead use plain
        /// horizontal distance. Only the first coordinate is recorded, and LayoutMeshTitle later
        /// reads it as MaxFirst.
        /// </summary>
        private void IncludeProjectedBox(IntRangeTracker tracker, ChartDirector.TextBoxImpl2 box, double screenX, double screenY, double directionY, double directionX)
        {
            if (Math.Abs(this.orientation) == 3 || Math.Abs(this.orientation) == 2)
            {
                directionY = 1.0;
                directionX = 0.0;
            }
            double left = box.getLeftX() - screenX;
            double top = box.getTopY() - screenY;
            double right = left + box.getWidth();
            double bottom = top + box.getHeight();
            double extent = Math.Abs(left * directionY - top * directionX);
            extent = Math.Max(extent, Math.Abs(left * directionY - bottom * directionX));
            extent = Math.Max(extent, Math.Abs(right * directionY - top * directionX));
            extent = Math.Max(extent, Math.Abs(right * directionY - bottom * directionX));
            tracker.Include((int)Math.Ceiling(extent), 0);
        }

        private AxisLayoutEngine.SpanRange GetLabelSpan(ChartDirector.TextBoxImpl2 box, bool positiveSide, bool horizontal)
        {
            if (!horizontal)
            {
                return this.GetVerticalSpan(box, positiveSide);
            }
            return this.GetHorizontalSpan(box, positiveSide);
        }

        /// <summary>
        /// An explicit alignment on the box wins; -1 falls back to the side- and angle-based
        /// default.
        /// </summary>
        private int ResolveAlignment(ChartDirector.TextBoxImpl2 box, bool positiveSide, bool horizontal)
        {
            if (box.GetAlignment() == -1)
            {
                return this.ResolveDefaultAlignment(box, positiveSide, horizontal);
            }
            return box.GetAlignment();
        }

        /// <summary>
        /// Defaults for labels at auto alignment, chosen by axis direction and side and then
        /// refined by the text angle through PickAlignment.
        /// </summary>
        private int ResolveDefaultAlignment(ChartDirector.TextBoxImpl2 box, bool positiveSide, bool horizontal)
        {
            if (horizontal)
            {
                return this.PickAlignment(box.GetAngle(), positiveSide ? 8 : 2, positiveSide ? 9 : 1, positiveSide ? 7 : 3);
            }
            return this.PickAlignment(box.GetAngle(), positiveSide ? 4 : 6, positiveSide ? 1 : 9, positiveSide ? 7 : 3);
        }

        /// <summary>
        /// Alignment for a label on an angled axis: an explicit setting, else 5 for a zero gap,
        /// else the same 45° sector rules used to place it.
        /// </summary>
        private int GetAngledAlignment(ChartDirector.TextBoxImpl2 box, int gap)
        {
            int alignment = box.GetAlignment();
            if (alignment != -1)
            {
                return alignment;
            }
            if (gap == 0)
            {
                return 5;
            }
            bool upright = this.angle >= 315.0 || this.angle <= 45.0;
            bool downward = this.angle >= 135.0 && this.angle <= 225.0;
            if (upright || downward)
            {
                return this.ResolveAlignment(box, (gap > 0) ^ downward, false);
            }
            return this.ResolveAlignment(box, (gap > 0) ^ (this.angle > 225.0 && this.angle < 315.0), true);
        }

        /// <summary>
        /// Lays out a horizontal or vertical axis and returns its extents relative to the origin; a
        /// label table diverts to BuildTableLayout. With a null area it only measures. The title
        /// goes last so it clears everything already recorded.
        /// </summary>
        private IntRangeTracker BuildLinearLayout(ChartDirector.Axis axis, ChartDirector.DrawArea area, bool horizontal)
        {
            if (axis.getLabelTable() != null)
            {
                return this.BuildTableLayout(axis, area, horizontal);
            }
            IntRangeTracker tracker = new IntRangeTracker();
            // Seeds the tracker with both axis ends so the extent covers the axis even with no
            // labels.
            tracker.Include(0, 0);
            if (horizontal)
            {
                tracker.Include(axis.GetLengthValue(), 0);
            }
            else
            {
                tracker.Include(0, -axis.GetLengthValue());
            }
            double[] ticks = axis.getTicks();
            // Returns early with just the axis span when there are no ticks and no marks, title or
            // alwaysRender setting.
            if (!this.HasVisibleContent())
            {
                if (ticks == null || ticks.Length == 0)
                {
                    return tracker;
                }
            }
            // Clears every tick label's target box, so only labels drawn in this pass are later
            // reported by BuildLabelText.
            for (int t = 0; t < ticks.Length; t++)
            {
                axis.FindLabel(ticks[t]).SetTargetBox(null);
            }
            if (area != null && !IsInverted)
            {
                this.DrawAxisLine(area, axis, horizontal);
            }
            int direction = (orientation == 4 || orientation == 8) ? -1 : 1;
            // Labels go on the positive side when labelGap·direction·2 + direction > 0. A gap of 0
            // follows the direction, while a gap of 1 with direction −1 gives −3, the negative
            // side.
            bool positiveSide = (labelGap * direction * 2 + direction) > 0;
            int labelDistance = labelGap;
            // The tick length is added to the label distance only when tick and gap point the same
            // way. For example, gap 1 and tick 4 give 5, which becomes −5 for orientation 4 or 8.
            if ((labelGap >= 0 && tickLength >= 0) || (labelGap < 0 && tickLength < 0))
            {
                labelDistance += tickLength;
            }
            labelDistance *= direction;
            double labelOffset = axis.GetLabelOffsetPixels();
            double tickOffset = axis.GetTickOffsetPixels();
            // When ticks and labels are offset differently, or labels are shifted, labels sit at
            // just the gap rather than beyond the tick. An inverted axis always uses the full
            // distance.
            int labelPosition = (tickOffset != labelOffset || labelShift != 0) && !this.IsInverted ? (labelGap * direction) : labelDistance;
            // Records how far major and minor ticks reach on each side of the axis.
            int minTick = Math.Min(direction * tickLength, direction * minorTickLength);
            int maxTick = Math.Max(direction * tickLength, direction * minorTickLength);
            tracker.Include(horizontal ? 0 : minTick, horizontal ? minTick : 0);
            tracker.Include(horizontal ? 0 : maxTick, horizontal ? maxTick : 0);
            for (int i = 0; i < this.marks.Count; i++)
            {
                ChartDirector.Mark mark = (ChartDirector.Mark)this.marks[i];
                // Auto-aligned marks are placed like labels. Other marks are placed here only for
                // inverted axes, then recorded in the tracker.
                if (mark.isAutoAlignment || IsInverted)
                {
                    if (mark.IsValueInRange() && mark.HasVisibleLine())
                    {
                        if (mark.isAutoAlignment)
                        {
                            this.PlaceLabel(axis, (ChartDirector.TextBoxImpl2)mark, axis.GetPixelPosition(mark.dataValue), labelDistance, positiveSide, horizontal, 0);
                        }
                        else
                        {
                            // Non-auto marks sit beyond the larger of the line width and the label
                            // distance. Alignments on the near side use the smaller values, and
                            // center alignments sit at half the line width. The anchor is the
                            // alignment rotated a half turn, so the box grows away from that
                            // point.
                            int lineSpan = lineWidth * direction;
                            int markAlignment = mark.GetAlignment();
                            if (!horizontal)
                            {
                                int dx = Math.Max(Math.Max(0, lineSpan), labelDistance);
                                int dy = -axis.GetPixelPosition(mark.dataValue);
                                switch (markAlignment)
                                {
                                    case 1:
                                    case 4:
                                    case 7:
                                        dx = Math.Min(Math.Min(0, lineSpan), labelDistance);
                                        break;
                                    case 2:
                                    case 5:
                                    case 8:
                                        dx = lineSpan / 2;
                                        break;
                                }
                                this.PlaceBox((ChartDirector.TextBoxImpl2)mark, dx, dy, GeoHelpers.RotateHalfTurn(markAlignment));
                            }
                            else
                            {
                                int dx = axis.GetPixelPosition(mark.dataValue);
                                int dy = Math.Max(Math.Max(0, lineSpan), labelDistance);
                                switch (markAlignment)
                                {
                                    case 7:
                                    case 8:
                                    case 9:
                                        dy = Math.Min(Math.Min(0, lineSpan), labelDistance);
                                        break;
                                    case 4:
                                    case 5:
                                    case 6:
                                        dy = lineSpan / 2;
                                        break;
                                }
                                this.PlaceBox((ChartDirector.TextBoxImpl2)mark, dx, dy, GeoHelpers.RotateHalfTurn(markAlignment));
                            }
                        }
                        this.IncludeBox(tracker, (ChartDirector.TextBoxImpl2)mark);
                    }
                }
            }
            double zeroCrossing = axis.GetZeroCrossing();
            // A label font color of -16777216 skips every tick and tick label below.
            if (this.labelTemplate.GetFontColor() != -16777216)
            {
                int alignment = this.ResolveAlignment(this.labelTemplate, positiveSide, horizontal);
                ChartDirector.TextBoxImpl2[] boxes = new ChartDirector.TextBoxImpl2[ticks.Length];
                AxisLayoutEngine.SpanRange[] spans = new AxisLayoutEngine.SpanRange[ticks.Length];
                int[] priorities = new int[ticks.Length];
                MathUtil.Fill(priorities, -1);
                for (int j = 0; j < ticks.Length; j++)
                {
                    double value = ticks[j];
                    SearchTerm label = axis.FindLabel(value);
                    if (area != null)
                    {
                        // Option 2 suppresses the tick; option 1 makes it minor.
                        if (!label.HasOption(2))
                        {
                            // At the zero crossing an extra tick is drawn at value − tickOffset.
                            // Ticks at value + tickOffset are drawn only when in range.
                            if (value == zeroCrossing)
                            {
                                this.DrawTick(area, axis.GetPixelPosition(value - tickOffset), false);
                            }
                            if (axis.IsInRange(value + tickOffset))
                            {
                                this.DrawTick(area, axis.GetPixelPosition(value + tickOffset), label.HasOption(1));
                            }
                        }
                    }
                    // Option 4 suppresses the label, and labels with an empty pattern or an offset
                    // value outside the range are also skipped.
                    if (!label.HasOption(4))
                    {
                        if (!MathUtil.IsNullOrEmpty(label.GetPattern()))
                        {
                            if (axis.IsInRange(value + labelOffset))
                            {
                                int position = axis.GetPixelPosition(value + labelOffset);
                                // A zero label on a reference line is dropped when it has option
                                // 8, on vertical axes, or on horizontal axes only at either end.
                                if (this.IsNearReference(horizontal ? (this.GetAbsoluteX() + position) : (this.GetAbsoluteY() - position)) && value == 0.0)
                                {
                                    if (label.HasOption(8) && (!horizontal || position == 0 || position == axis.GetLengthValue()))
                                    {
                                        continue;
                                    }
                                }
                                // Drops labels whose shifted extent would cross labelMargin from
                                // an axis end. For example, length 400, margin 10, shift 20 and
                                // position 385 give 404 > 390, so the label is dropped.
                                int shift = axis.IsInverted() ? (-labelShift) : labelShift;
                                if (shift > 0)
                                {
                                    if (position + shift - 1 > axis.GetLengthValue() - labelMargin)
                                    {
                                        continue;
                                    }
                                }
                                else if (shift < 0 && position + shift + 1 < labelMargin)
                                {
                                    continue;
                                }
                                // Each label gets its own clone of the template, so style changes
                                // on one never affect the others.
                                ChartDirector.TextBoxImpl2 box = this.labelTemplate.Clone();
                                box.setAlignment(alignment);
                                box.setText(label.GetPattern());
                                int placeShift = (axis.IsInverted() ^ axis.HasLabelTable()) ? (-labelShift) : labelShift;
                                this.PlaceLabel(axis, box, position, labelPosition, positiveSide, horizontal, placeShift);
                                AxisLayoutEngine.SpanRange span = this.GetLabelSpan(box, positiveSide, horizontal);
                                bool overlaps = false;
                                // Drops a label whose span overlaps a visible, in-range,
                                // auto-aligned mark by more than one pixel. For example, [10,20]
                                // against [19,30] passes, but against [18,30] it is dropped.
                                for (int k = 0; k < this.marks.Count; k++)
                                {
                                    ChartDirector.Mark other = (ChartDirector.Mark)this.marks[k];
                                    if (other.isAutoAlignment)
                                    {
                                        if (other.IsValueInRange() && other.HasVisibleLine())
                                        {
                                            AxisLayoutEngine.SpanRange otherSpan = this.GetLabelSpan((ChartDirector.TextBoxImpl2)other, positiveSide, horizontal);
                                            if (otherSpan.Start < span.End - 1 && otherSpan.End > span.Start + 1)
                                            {
                                                overlaps = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (!overlaps)
                                {
                                    // Surviving labels get a priority: their sequence under option
                                    // 8, otherwise int.MaxValue. A priority of -1 marks an empty
                                    // or dropped slot.
                                    priorities[j] = (label.HasOption(8) ? label.GetSequence() : int.MaxValue);
                                    spans[j] = span;
                                    boxes[j] = box;
                                }
                            }
                        }
                    }
                }
                // Only horizontal axes thin out overlapping tick labels among themselves.
                if (horizontal)
                {
                    this.ResolveLabelOverlaps(priorities, spans);
                }
                // Only now are kept labels recorded and drawn. Target boxes are set only when
                // drawing, which keeps BuildLabelText tied to the drawing pass.
                for (int l = 0; l < priorities.Length; l++)
                {
                    if (priorities[l] >= 0)
                    {
                        ChartDirector.TextBoxImpl2 box = boxes[l];
                        this.IncludeBox(tracker, box);
                        if (area != null)
                        {
                            box.Draw(area);
                            axis.FindLabel(ticks[l]).SetTargetBox(box);
                        }
                    }
                }
            }
            if (area != null)
            {
                this.DrawMarks(area, axis, positiveSide, horizontal);
            }
            // Splits the axis line width around the line: width 4 puts 1 pixel before and 2 after.
            if (!this.IsInverted)
            {
                int before = (this.lineWidth - 1) / 2;
                int after = this.lineWidth - 1 - before;
                if (horizontal)
                {
                    tracker.Include(0, before);
                    tracker.Include(axis.GetLengthValue(), after);
                }
                else
                {
                    tracker.Include(before, 0);
                    tracker.Include(after, -axis.GetLengthValue());
                }
            }
            if (!this.titleBox.IsEmpty())
            {
                this.LayoutTitle(area, axis, tracker, horizontal);
                this.IncludeBox(tracker, (ChartDirector.TextBoxImpl2)this.titleBox);
            }
            return tracker;
        }

        /// <summary>
        /// Thins overlapping labels by priority. Unranked (int.MaxValue) labels are handled first,
        /// then ranked values from highest to lowest. The initial lowest/highest values make the
        /// loop skip when nothing is ranked, and an empty array returns at once.
        /// </summary>
        private void ResolveLabelOverlaps(int[] priorities, AxisLayoutEngine.SpanRange[] spans)
        {
            if (MathUtil.IsEmpty(priorities))
            {
                return;
            }
            int lowest = 99999999;
            int highest = -1;
            bool hasUnranked = false;
            for (int j = 0; j < priorities.Length; j++)
            {
                int priority = priorities[j];
                if (priority == int.MaxValue)
                {
                    hasUnranked = true;
                }
                else if (priority != -1)
                {
                    if (priority < lowest)
                    {
                        lowest = priority;
                    }
                    if (priority > highest)
                    {
                        highest = priority;
                    }
                }
            }
            if (hasUnranked)
            {
                this.SuppressOverlapping(priorities, spans, int.MaxValue);
            }
            while (highest >= lowest)
            {
                this.SuppressOverlapping(priorities, spans, highest--);
            }
        }

        /// <summary>
        /// For each label at the given priority, scans the neighbors that overlap it by more than
        /// one pixel. The label is dropped if a later overlapping neighbor has a higher value;
        /// otherwise overlapping later neighbors, and earlier ones with lower values, are dropped.
        /// Two unranked labels never drop each other, and among equal ranked values the earlier one
        /// wins.
        /// </summary>
        private void SuppressOverlapping(int[] priorities, AxisLayoutEngine.SpanRange[] spans, int priority)
        {
            for (int i = 0; i < priorities.Length; i++)
            {
                if (priorities[i] == priority)
                {
                    AxisLayoutEngine.SpanRange span = spans[i];
                    int j;
                    for (j = i + 1; j < priorities.Length; j++)
                    {
                        if (0 <= priorities[j])
                        {
                            // The scan stops at the first live neighbor that no longer overlaps,
                            // so only the run of overlapping labels is considered.
                            if (spans[j].Start >= span.End - 1 || spans[j].End <= span.Start + 1 || (priority == int.MaxValue && priorities[j] == int.MaxValue))
                            {
                                break;
                            }
                            if (priority < priorities[j])
                            {
                                priorities[i] = -1;
                                break;
                            }
                        }
                    }
                    // j now marks where the forward scan stopped. Everything between i and j is
                    // cleared, then the backward scan finds its own run of lower-value overlaps.
                    if (priorities[i] != -1)
                    {
                        while (--j > i)
                        {
                            priorities[j] = -1;
                        }
                        for (j = i - 1; j >= 0; j--)
                        {
                            if (0 <= priorities[j] && (priority <= priorities[j] || spans[j].Start >= span.End - 1 || spans[j].End <= span.Start + 1))
                            {
                                break;
                            }
                        }
                        while (++j < i)
                        {
                            priorities[j] = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sizes the label table's key cells to the pixel distances between axis values and fixes
        /// the table next to the axis. When area is null it first calls layoutLegend on the chart
        /// before measuring.
        /// </summary>
        private IntRangeTracker BuildTableLayout(ChartDirector.Axis axis, ChartDirector.DrawArea area, bool horizontal)
        {
            if (area == null)
            {
                axis.Chart.layoutLegend();
            }
            IntRangeTracker tracker = new IntRangeTracker();
            tracker.Include(0, 0);
            if (horizontal)
            {
                tracker.Include(axis.GetLengthValue(), 0);
            }
            else
            {
                tracker.Include(0, -axis.GetLengthValue());
            }
            if (area != null && !IsInverted)
            {
                this.DrawAxisLine(area, axis, horizontal);
            }
            ChartDirector.CDMLTable labelTable = axis.getLabelTable();
            double tickOffset = axis.GetTickOffsetPixels();
            if (horizontal)
            {
                // Leading columns whose header is not a value key are skipped. They later shift
                // the table left by their width, so the first keyed column starts at the axis
                // origin.
                int colCount = labelTable.getColCount();
                int first = 0;
                while (first < colCount && !this.IsValueKey(((ChartDirector.TextBoxImpl2)labelTable.getColStyle(first)).GetRawText()))
                {
                    first++;
                }
                int previous = 0;
                for (int i = first; i < colCount; i++)
                {
                    string text = ((ChartDirector.TextBoxImpl2)labelTable.getColStyle(i)).GetRawText();
                    if (!this.IsValueKey(text))
                    {
                        break;
                    }
                    int position;
                    // When the tick offset points against the axis direction, each cell is sized
                    // up to the next key's value, or to the axis end after the last key.
                    if (tickOffset == 0.0 || axis.IsInverted() ^ (tickOffset > 0.0))
                    {
                        position = axis.GetPixelPosition(MathUtil.ParseDouble(text.Substring(2)) + tickOffset);
                    }
                    else
                    {
                        text = ((i < colCount - 1) ? ((ChartDirector.TextBoxImpl2)labelTable.getColStyle(i + 1)).GetRawText() : null);
                        if (!this.IsValueKey(text))
                        {
                            position = axis.GetLengthValue();
                        }
                        else
                        {
                            position = axis.GetPixelPosition(MathUtil.ParseDouble(text.Substring(2)) + tickOffset);
                        }
                    }
                    // Cell width is the pixel distance from the previous key. Keys 0, 10 and 20 on
                    // a 200-pixel axis spanning 0 to 20 give widths 0, 100 and 100.
                    labelTable.getColStyle(i).setWidth(Math.Abs(position - previous));
                    previous = position;
                }
                labelTable.layout();
                int leadWidth = 0;
                for (int j = 0; j < first; j++)
                {
                    leadWidth += labelTable.getColWidth(j);
                }
                // Orientation 2 puts the table below the axis, past half the cross offset. Other
                // orientations put it above, ending half the cross offset before the axis.
                if (this.orientation == 2)
                {
                    labelTable.SetOffset(this.GetAbsoluteX() - leadWidth, this.GetAbsoluteY() + (axis.GetCrossOffset() - 1) / 2);
                }
                else
                {
                    labelTable.SetOffset(this.GetAbsoluteX() - leadWidth, this.GetAbsoluteY() - axis.GetCrossOffset() / 2 - labelTable.getHeight());
                }
            }
            else
            {
                int rowCount = labelTable.getRowCount();
                int first = 0;
                while (first < rowCount && !this.IsValueKey(((ChartDirector.TextBoxImpl2)labelTable.getRowStyle(first)).GetRawText()))
                {
                    first++;
                }
                // Vertical tables measure rows downward from the top (pixel length), so each row
                // height is the distance from the previous key's position.
                int previous = axis.GetLengthValue();
                for (int j = first; j < rowCount; j++)
                {
                    string text = ((ChartDirector.TextBoxImpl2)labelTable.getRowStyle(j)).GetRawText();
                    if (!this.IsValueKey(text))
                    {
                        break;
                    }
                    int position;
                    if (tickOffset == 0.0 || axis.IsInverted() ^ (tickOffset < 0.0))
                    {
                        position = axis.GetPixelPosition(MathUtil.ParseDouble(text.Substring(2)) + tickOffset);
                    }
                    else
                    {
                        text = ((j < rowCount - 1) ? ((ChartDirector.TextBoxImpl2)labelTable.getRowStyle(j + 1)).GetRawText() : null);
                        if (!this.IsValueKey(text))
                        {
                            position = 0;
                        }
                        else
                        {
                            position = axis.GetPixelPosition(MathUtil.ParseDouble(text.Substring(2)) + tickOffset);
                        }
                    }
                    labelTable.getRowStyle(j).setHeight(Math.Abs(position - previous));
                    previous = position;
                }
                labelTable.layout();
                int leadHeight = 0;
                for (int l = 0; l < first; l++)
                {
                    leadHeight += labelTable.getRowHeight(l);
                }
                // Orientation 6 puts the table to the right of the axis; others put it to the
                // left. The top is raised by the leading non-key rows, so the first keyed row
                // lines up with the axis top.
                if (this.orientation == 6)
                {
                    labelTable.SetOffset(this.GetAbsoluteX() + (axis.GetCrossOffset() - 1) / 2, this.GetAbsoluteY() - axis.GetLengthValue() - leadHeight);
                }
                else
                {
                    labelTable.SetOffset(this.GetAbsoluteX() - axis.GetCrossOffset() / 2 - labelTable.getWidth(), this.GetAbsoluteY() - axis.GetLengthValue() - leadHeight);
                }
            }
            if (area != null)
            {
                labelTable.Draw(area);
            }
            // Extends the tracker by the table's size on the side picked by the axis's
            // GetTickWidth code (2, 4, 6 or 8).
            switch (axis.GetTickWidth())
            {
                case 2:
                    tracker.Include(0, labelTable.getHeight());
                    break;
                case 4:
                    tracker.Include(-labelTable.getWidth(), 0);
                    break;
                case 6:
                    tracker.Include(labelTable.getWidth(), 0);
                    break;
                case 8:
                    tracker.Include(0, -labelTable.getHeight());
                    break;
            }
            if (!this.titleBox.IsEmpty())
            {
                this.LayoutTitle(area, axis, tracker, horizontal);
                this.IncludeBox(tracker, (ChartDirector.TextBoxImpl2)this.titleBox);
            }
            return tracker;
        }

        /// <summary>
        /// A value key is text starting with "*!" followed by at least one character. The rest is
        /// parsed as the axis value, so "*!12.5" stands for 12.5.
        /// </summary>
        private bool IsValueKey(string text)
        {
            return text != null && text.Length > 2 && text[0] == '*' && text[1] == '!';
        }

        /// <summary>
        /// Lays out and draws an angled axis. It always returns null, and with a null area it
        /// returns at once without measuring.
        /// </summary>
        private IntRangeTracker BuildAngledLayout(ChartDirector.Axis axis, ChartDirector.DrawArea area)
        {
            if (area == null)
            {
                return null;
            }
            double[] ticks = axis.getTicks();
            // With no ticks, it returns early only if there are no marks either.
            if (ticks == null || ticks.Length == 0)
            {
                if (this.marks.Count == 0)
                {
                    return null;
                }
            }
            for (int t = 0; t < ticks.Length; t++)
            {
                axis.FindLabel(ticks[t]).SetTargetBox(null);
            }
            double radians = MathUtil.ToRadians(this.angle);
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);
            // The axis runs from the origin toward the angle: 90° gives (length, 0) to the right
            // and 0° gives (0, −length) upward.
            double endX = axis.GetLengthValue() * sin;
            double endY = -axis.GetLengthValue() * cos;
            area.line(this.GetAbsoluteX(), this.GetAbsoluteY(), this.GetAbsoluteX() + endX, this.GetAbsoluteY() + endY, this.lineColor, this.lineWidth);
            int distance = this.labelGap;
            // Unlike the straight layout, a zero gap never adds the tick length here.
            if ((this.labelGap > 0 && this.tickLength >= 0) || (this.labelGap < 0 && this.tickLength < 0))
            {
                distance += this.tickLength;
            }
            // Labels are moved by the distance along (cos, sin), perpendicular to the axis
            // direction (sin, −cos).
            double shiftX = distance * cos;
            double shiftY = distance * sin;
            for (int j = 0; j < this.marks.Count; j++)
            {
                ChartDirector.Mark mark = (ChartDirector.Mark)this.marks[j];
                if (mark.isAutoAlignment && mark.IsValueInRange() && mark.HasVisibleLine())
                {
                    double pixel = axis.ToPixelValue(mark.dataValue);
                    this.PlaceAngledLabel(axis, (ChartDirector.TextBoxImpl2)mark, (int)(pixel * sin + shiftX), (int)(-pixel * cos + shiftY), this.labelGap);
                }
            }
            // The label loop runs only when the label color is not -16777216, and the angled ticks
            // are drawn inside it as well.
            if (this.labelTemplate.GetFontColor() != -16777216)
            {
                for (int k = 0; k < ticks.Length; k++)
                {
                    SearchTerm label = axis.FindLabel(ticks[k]);
                    double pixel = axis.ToPixelValue(ticks[k]);
                    if (!label.HasOption(2))
                    {
                        this.DrawAngledTick(area, pixel, sin, cos, label.HasOption(1));
                    }
                    if (!label.HasOption(4))
                    {
                        if (!MathUtil.IsNullOrEmpty(label.GetPattern()))
                        {
                            ChartDirector.TextBoxImpl2 box = this.labelTemplate.Clone();
                            box.setText(label.GetPattern());
                            double x = pixel * sin;
                            double y = -pixel * cos;
                            this.PlaceAngledLabel(axis, box, (int)(x + shiftX), (int)(y + shiftY), this.labelGap);
                            AxisLayoutEngine.SpanRange span = this.GetAngledSpan(box, labelGap);
                            bool overlaps = false;
                            for (int l = 0; l < this.marks.Count; l++)
                            {
                                ChartDirector.Mark other = (ChartDirector.Mark)this.marks[l];
                                if (other.isAutoAlignment)
                                {
                                    if (other.IsValueInRange())
                                    {
                                        if (other.HasVisibleLine())
                                        {
                                            AxisLayoutEngine.SpanRange otherSpan = this.GetAngledSpan((ChartDirector.TextBoxImpl2)other, labelGap);
                                            // Overlap with mark labels is tested strictly, with no
                                            // one-pixel slack, and a clashing label is simply not
                                            // drawn.
                                            if (otherSpan.Start < span.End && otherSpan.End > span.Start)
                                            {
                                                overlaps = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            if (!overlaps)
                            {
                                box.setAlignment(this.GetAngledAlignment(box, labelGap));
                                box.Draw(area);
                                label.SetTargetBox(box);
                            }
                        }
                    }
                }
            }
            this.DrawAngledMarks(area, axis, sin, cos, this.labelGap);
            return null;
        }

        /// <summary>
        /// Lays out a 3D axis through the mesh projection and returns the label extent
        /// perpendicular to the projected axis. The title is only positioned here; DrawMeshAxis
        /// draws it, so call this first.
        /// </summary>
        internal IntRangeTracker BuildMeshLayout(ChartDirector.Axis axis, ChartDirector.DrawArea area, Mesh mesh, int extra)
        {
            IntRangeTracker tracker = new IntRangeTracker();
            double[] ticks = axis.getTicks();
            if (!this.HasVisibleContent())
            {
                if (ticks == null || ticks.Length == 0)
                {
                    return tracker;
                }
            }
            for (int t = 0; t < ticks.Length; t++)
            {
                axis.FindLabel(ticks[t]).SetTargetBox(null);
            }
            // Projects both axis ends to find the unit screen direction. The label extents and the
            // title offset are measured against this direction.
            Vector3 start = this.ProjectFromOrigin(mesh, new Vector3(0.0, 0.0, 0.0));
            Vector3 end = this.ProjectFromOrigin(mesh, this.GetAxisVector().Scale((double)axis.GetLengthValue()));
            double screenX = mesh.MapToScreenX(start.X);
            double screenY = mesh.MapToScreenY(start.Y);
            tracker.Include(0, 0);
            double dx = mesh.MapToScreenX(end.X) - screenX;
            double dy = mesh.MapToScreenY(end.Y) - screenY;
            double distance = Math.Sqrt(dx * dx + dy * dy);
            double directionY = dy / distance;
            double directionX = dx / distance;
            int majorLength = this.tickLength + extra;
            int direction = (this.orientation == 4 || this.orientation == 8) ? -1 : 1;
            bool positiveSide = ((labelGap * direction * 2 + direction) > 0);
            int labelDistance = labelGap;
            // Uses the same side and distance rules as the straight layout, with the major tick
            // already lengthened by extra.
            if ((labelGap >= 0 && majorLength >= 0) || (labelGap < 0 && majorLength < 0))
            {
                labelDistance += majorLength;
            }
            labelDistance *= direction;
            double labelOffset = axis.GetLabelOffsetPixels();
            double tickOffset = axis.GetTickOffsetPixels();
            int labelPosition = (tickOffset != labelOffset) && !this.IsInverted ? (labelGap * direction) : labelDistance;
            // Every in-range mark with a visible line is placed, auto-aligned or not, and its
            // extent is recorded.
            for (int i = 0; i < this.marks.Count; i++)
            {
                ChartDirector.Mark mark = (ChartDirector.Mark)this.marks[i];
                if (mark.IsValueInRange())
                {
                    if (mark.HasVisibleLine())
                    {
                        this.PlaceMeshLabel(mesh, axis, (ChartDirector.TextBoxImpl2)mark, (double)axis.GetPixelPosition(mark.dataValue), (double)labelPosition, extra);
                        this.IncludeProjectedBox(tracker, (ChartDirector.TextBoxImpl2)mark, screenX, screenY, directionY, directionX);
                    }
                }
            }
            double zeroCrossing = axis.GetZeroCrossing();
            if (this.labelTemplate.GetFontColor() != -16777216)
            {
                ChartDirector.TextBoxImpl2 box = null;
                int alignment = this.ResolveAlignment(this.labelTemplate, positiveSide, true);
                for (int j = 0; j < ticks.Length; j++)
                {
                    double value = ticks[j];
                    SearchTerm label = axis.FindLabel(value);
                    if (area != null)
                    {
                        if (!label.HasOption(2))
                        {
                            if (value == zeroCrossing)
                            {
                                this.DrawMeshTick(mesh, area, axis.ToPixelValue(value - tickOffset), false, extra);
                            }
                            if (axis.IsInRange(value + tickOffset))
                            {
                                this.DrawMeshTick(mesh, area, axis.ToPixelValue(value + tickOffset), label.HasOption(1), extra);
                            }
                        }
                    }
                    if (!label.HasOption(4))
                    {
                        if (!MathUtil.IsNullOrEmpty(label.GetPattern()))
                        {
                            if (axis.IsInRange(value + labelOffset))
                            {
                                double pixel = axis.ToPixelValue(value + labelOffset);
                                // One box is reused until a label is actually drawn, since a
                                // dropped label's box can be overwritten. In a measuring pass
                                // (null area) the same box serves every label.
                                if (box == null)
                                {
                                    box = this.labelTemplate.Clone();
                                }
                                box.setAlignment(alignment);
                                box.setText(label.GetPattern());
                                this.PlaceMeshLabel(mesh, axis, box, pixel, (double)labelPosition, extra);
                                int left = box.getLeftX();
                                int right = left + box.getWidth() - 1;
                                int top = box.getTopY();
                                int bottom = top + box.getHeight() - 1;
                                bool overlaps = false;
                                for (int k = 0; k < this.marks.Count; k++)
                                {
                                    ChartDirector.Mark other = (ChartDirector.Mark)this.marks[k];
                                    if (other.IsValueInRange())
                                    {
                                        if (other.HasVisibleLine())
                                        {
                                            int leftX = other.getLeftX();
                                            int rightX = other.getWidth() + leftX - 1;
                                            int topY = other.getTopY();
                                            int bottomY = other.getHeight() + topY - 1;
                                            // Overlap here is full 2D: both x and y ranges must
                                            // overlap by more than one pixel before the label is
                                            // dropped.
                                            if (leftX < right - 1 && rightX > left + 1 && topY < bottom - 1 && bottomY > top + 1)
                                            {
                                                overlaps = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (!overlaps)
                                {
                                    if (area != null)
                                    {
                                        box.Draw(area);
                                    }
                                    this.IncludeProjectedBox(tracker, box, screenX, screenY, directionY, directionX);
                                    if (area != null)
                                    {
                                        label.SetTargetBox(box);
                                        box = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (area != null)
            {
                this.DrawMeshMarks(mesh, area, axis);
            }
            if (!this.titleBox.IsEmpty())
            {
                // The gap passed on is the farthest perpendicular label extent, and the null area
                // keeps the title from being drawn yet.
                this.LayoutMeshTitle(mesh, null, axis, tracker.MaxFirst, directionY, directionX);
            }
            return tracker;
        }

        /// <summary>
        /// Draws the projected axis line from the origin to its full length, then the title at the
        /// position BuildMeshLayout set.
        /// </summary>
        internal void DrawMeshAxis(ChartDirector.Axis axis, ChartDirector.DrawArea area, Mesh mesh)
        {
            this.DrawMeshLine(mesh, area, new Vector3(0.0, 0.0, 0.0), this.GetAxisVector().Scale((double)axis.GetLengthValue()), this.lineColor, this.lineWidth);
            if (!this.titleBox.IsEmpty())
            {
                this.titleBox.Draw(area);
            }
        }

        /// <summary>
        /// Moves a point from axis-relative 3D space to absolute space, then projects it with the
        /// mesh.
        /// </summary>
        private Vector3 ProjectFromOrigin(Mesh mesh, Vector3 point)
        {
            return mesh.Project(this.GetOriginVector().Add(point));
        }

        private void DrawMeshLine(Mesh mesh, ChartDirector.DrawArea area, Vector3 start, Vector3 end, int color, int width)
        {
            mesh.DrawLine(area, this.ProjectFromOrigin(mesh, start), this.ProjectFromOrigin(mesh, end), color, width);
        }

        internal void SetInverted(bool inverted)
        {
            this.IsInverted = inverted;
        }

        internal void SetAlwaysRender(bool render)
        {
            this.alwaysRender = render;
        }

        /// <summary>
        /// True when something besides tick labels needs drawing: the alwaysRender flag, any mark
        /// or a title with text.
        /// </summary>
        internal bool HasVisibleContent()
        {
            return this.alwaysRender || this.marks.Count > 0 || !this.titleBox.IsEmpty();
        }

        internal void SetOrigin(int x, int y, int z)
        {
            this.originX = x;
            this.originY = y;
            this.originZ = z;
        }

        internal void SetOffset(int x, int y)
        {
            this.offsetX = x;
            this.offsetY = y;
        }

        internal int GetAbsoluteX()
        {
            return this.originX + this.offsetX;
        }

        internal int GetAbsoluteY()
        {
            return this.originY + this.offsetY;
        }

        private Vector3 GetOriginVector()
        {
            return new Vector3(this.GetAbsoluteX(), this.GetAbsoluteY(), this.originZ + this.offsetZ);
        }

        internal void SetOrientation(int value)
        {
            this.orientation = value;
        }

        internal int GetOrientation()
        {
            return this.orientation;
        }

        /// <summary>
        /// Only orientations 4 and 6 count as vertical; 5 is angled and every other value is
        /// horizontal.
        /// </summary>
        internal bool IsVerticalAxis()
        {
            return this.orientation == 4 || this.orientation == 6;
        }

        private bool IsHorizontalAxis()
        {
            return !this.IsVerticalAxis() && !this.IsAngledAxis();
        }

        private bool IsAngledAxis()
        {
            return this.orientation == 5;
        }

        internal void SetReferenceValues(int first, int second)
        {
            this.referenceA = first;
            this.referenceB = second;
        }

        /// <summary>
        /// Normalizes to [0, 360), so −30 is stored as 330 and every angle range test sees a single
        /// turn.
        /// </summary>
        internal void SetAngle(double value)
        {
            this.angle = MathUtil.PositiveModulo(value, 360);
        }

        /// <summary>
        /// A title color of -1 follows the label color and a tick color of -1 follows the axis
        /// color. Minor tick color is left unchanged.
        /// </summary>
        internal void SetLabelColors(int axisColor, int labelColor, int titleColor, int tickColorValue)
        {
            if (titleColor == -1)
            {
                titleColor = labelColor;
            }
            if (tickColorValue == -1)
            {
                tickColorValue = axisColor;
            }
            this.lineColor = axisColor;
            this.labelTemplate.setFontColor(labelColor);
            this.titleBox.setFontColor(titleColor);
            this.tickColor = tickColorValue;
        }

        internal void SetLineWidth(int width)
        {
            this.lineWidth = width;
        }

        internal int GetLineWidth()
        {
            return this.lineWidth;
        }

        /// <summary>
        /// Sets the major tick length and derives a minor one about half as long, rounded away from
        /// zero. For example, 5 gives 3 and −5 gives −3.
        /// </summary>
        internal void SetMargin(int length)
        {
            this.tickLength = length;
            if (length >= 0)
            {
                this.minorTickLength = (length + 1) / 2;
                return;
            }
            this.minorTickLength = (length - 1) / 2;
        }

        internal void SetMargins(int majorLength, int minorLength)
        {
            this.tickLength = majorLength;
            this.minorTickLength = minorLength;
        }

        internal void SetNormalWidths(int majorWidth, int minorWidth)
        {
            this.tickWidth = majorWidth;
            this.minorTickWidth = minorWidth;
        }

        internal void SetNormalColors(int majorColor, int minorColor)
        {
            this.tickColor = majorColor;
            this.minorTickColor = minorColor;
        }

        internal void SetAxisDirection(int gap)
        {
            this.labelGap = gap;
        }

        internal void SetLabelSpacing(int shift, int margin)
        {
            this.labelShift = shift;
            this.labelMargin = margin;
        }

        internal ChartDirector.TextBox SetLabelStyle(string font, double fontSize, int fontColor, double fontAngle)
        {
            this.labelTemplate.setFontStyle(font);
            this.labelTemplate.setFontSize(fontSize);
            this.labelTemplate.setFontColor(fontColor);
            this.labelTemplate.setFontAngle(fontAngle);
            return this.labelTemplate;
        }

        internal ChartDirector.TextBox GetTickTemplate()
        {
            return this.labelTemplate;
        }

        /// <summary>
        /// Returns 50 or 20 from the label text angle folded into [0, 180). Vertical axes, and
        /// angled axes within 60° of up or down, give 50 for angles in the 75.1–104.9 band; other
        /// axes give 20 for 15–165. Everything else gets the other value.
        /// </summary>
        internal int GetLabelTextSize()
        {
            double textAngle = Math.Abs(this.labelTemplate.GetAngle()) % 180;
            if (IsVerticalAxis() || (this.IsAngledAxis() && (this.angle >= 300 || this.angle <= 60 || (this.angle >= 120 && this.angle <= 240))))
            {
                if (MathUtil.IsBetween(75.1, textAngle, 104.9))
                {
                    return 50;
                }
                return 20;
            }
            else
            {
                if (MathUtil.IsBetween(15, textAngle, 165))
                {
                    return 20;
                }
                return 50;
            }
        }

        /// <summary>
        /// Sets title text and style; a null or empty font falls back to the same default font the
        /// constructor uses.
        /// </summary>
        internal ChartDirector.TextBox ConfigureAxisText(string text, string font, double fontSize, int fontColor)
        {
            this.titleBox.setText(text);
            this.titleBox.setFontStyle(MathUtil.IsNullOrEmpty(font) ? StringTable.GetMessage(21065) : font);
            this.titleBox.setFontSize(fontSize);
            this.titleBox.setFontColor(fontColor);
            return this.titleBox;
        }

        /// <summary>
        /// Stores the title alignment (-1 for automatic) and the gap kept between the title and the
        /// labels.
        /// </summary>
        internal void SetLabelAlignment(int alignment, int gap)
        {
            this.titleBox.setAlignment(alignment);
            this.titleGap = gap;
        }

        /// <summary>
        /// Creates a mark for the value, appends it after earlier marks and returns it so the
        /// caller can style it further.
        /// </summary>
        internal ChartDirector.Mark AddMark(ChartDirector.DrawArea area, ChartDirector.Axis axis, double value, int color, string text, string font, double fontSize)
        {
            ChartDirector.Mark mark = new ChartDirector.Mark(area, axis);
            mark.dataValue = value;
            mark.setMarkColor(color);
            mark.setText(text);
            mark.setFontStyle(font);
            mark.setFontSize(fontSize);
            this.marks.Add(mark);
            return mark;
        }

        /// <summary>
        /// Returns null for any index outside the list instead of throwing.
        /// </summary>
        internal ChartDirector.Mark GetMarkAt(int index)
        {
            if (index < 0 || index >= this.marks.Count)
            {
                return null;
            }
            return (ChartDirector.Mark)this.marks[index];
        }

        internal void AddMarkAtAngle(double startValue, double endValue, int color)
        {
            this.bands.Add(new AxisLayoutEngine.SectorBand(startValue, endValue, color));
        }

        /// <summary>
        /// Angled axes (orientation 5) use the angled layout and return null. All others use the
        /// straight layout, horizontal unless the orientation is 4 or 6.
        /// </summary>
        internal IntRangeTracker BuildAxisLayout(ChartDirector.Axis axis, ChartDirector.DrawArea area)
        {
            if (this.IsAngledAxis())
            {
                return this.BuildAngledLayout(axis, area);
            }
            return this.BuildLinearLayout(axis, area, this.IsHorizontalAxis());
        }

        /// <summary>
        /// Draws the lines and labels of horizontal marks across a plot area of the given length.
        /// drawOnTop picks which marks this call handles, so it is run once for the back layer and
        /// once for the front.
        /// </summary>
        internal void DrawMarkLayer(ChartDirector.DrawArea area, ChartDirector.Axis axis, int x, int y, int length, int depthX, int depthY, bool drawOnTop, bool separateDepth)
        {
            for (int i = 0; i < this.marks.Count; i++)
            {
                ChartDirector.Mark mark = (ChartDirector.Mark)this.marks[i];
                if (mark.drawOnTop == drawOnTop)
                {
                    if (mark.IsValueInRange())
                    {
                        int markY = y - axis.GetPixelPosition(mark.dataValue);
                        if (mark.IsLineDrawable())
                        {
                            // The back layer draws the line moved into depth, plus a diagonal from
                            // the front edge when there is any depth.
                            if (!drawOnTop)
                            {
                                area.line((double)(x + depthX), (double)(markY - depthY), (double)(x + depthX + length), (double)(markY - depthY), mark.lineColor, mark.lineWidth);
                                if (depthX > 0 || depthY > 0)
                                {
                                    area.line((double)x, (double)markY, (double)(x + depthX), (double)(markY - depthY), mark.lineColor, mark.lineWidth);
                                }
                            }
                            else if (!separateDepth)
                            {
                                area.line((double)x, (double)markY, (double)(x + length + depthX), (double)markY, mark.lineColor, mark.lineWidth);
                            }
                            else
                            {
                                area.line((double)x, (double)markY, (double)(x + length), (double)markY, mark.lineColor, mark.lineWidth);
                                if (depthX > 0 || depthY > 0)
                                {
                                    area.line((double)(x + length), (double)markY, (double)(x + length + depthX), (double)(markY - depthY), mark.lineColor, mark.lineWidth);
                                }
                            }
                        }
                        // Labels are drawn here for marks that are not auto-aligned, or for all
                        // marks when the axis has a label table. Auto-aligned marks then use 9 or
                        // 7, depending on whether GetTickWidth is 6.
                        if (!mark.isAutoAlignment || axis.getLabelTable() != null)
                        {
                            int alignment = mark.GetAlignment();
                            if (mark.isAutoAlignment)
                            {
                                alignment = ((axis.GetTickWidth() == 6) ? 9 : 7);
                            }
                            // The label is aligned within the line's span (length by line width),
                            // then anchored with the vertical flip of that alignment.
                            int labelX = x + 1 + ChartDirector.DrawArea.GetAlignOffsetX(length - 1, alignment);
                            int labelY = markY - mark.lineWidth / 2 + ChartDirector.DrawArea.GetAlignOffsetY(mark.lineWidth, alignment);
                            if (!drawOnTop)
                            {
                                labelX += depthX;
                                labelY -= depthY;
                            }
                            alignment = GeoHelpers.FlipVertical(alignment);
                            mark.SetPosition(labelX, labelY, alignment);
                            mark.Draw(area, alignment);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Vertical-line counterpart of DrawMarkLayer. Marks sit at x + pixel position and lines
        /// rise by length, with labels aligned along the line and anchored with the horizontal
        /// mirror of their alignment.
        /// </summary>
        internal void DrawMarkBands(ChartDirector.DrawArea area, ChartDirector.Axis axis, int x, int y, int length, int depthX, int depthY, bool drawOnTop, bool separateDepth)
        {
            for (int i = 0; i < this.marks.Count; i++)
            {
                ChartDirector.Mark mark = (ChartDirector.Mark)this.marks[i];
                if (mark.drawOnTop == drawOnTop)
                {
                    if (mark.IsValueInRange())
                    {
                        int markX = x + axis.GetPixelPosition(mark.dataValue);
                        if (mark.IsLineDrawable())
                        {
                            if (!drawOnTop)
                            {
                                area.line((double)(markX + depthX), (double)(y - depthY), (double)(markX + depthX), (double)(y - depthY - length), mark.lineColor, mark.lineWidth);
                                if (depthX > 0 || depthY > 0)
                                {
                                    area.line((double)markX, (double)y, (double)(markX + depthX), (double)(y - depthY), mark.lineColor, mark.lineWidth);
                                }
                            }
                            else if (!separateDepth)
                            {
                                area.line((double)markX, (double)y, (double)markX, (double)(y - depthY - length), mark.lineColor, mark.lineWidth);
                            }
                            else
                            {
                                area.line((double)markX, (double)y, (double)markX, (double)(y - length), mark.lineColor, mark.lineWidth);
                                if (depthX > 0 || depthY > 0)
                                {
                                    area.line((double)markX, (double)(y - length), (double)(markX + depthX), (double)(y - length - depthY), mark.lineColor, mark.lineWidth);
                                }
                            }
                        }
                        if (!mark.isAutoAlignment || axis.getLabelTable() != null)
                        {
                            int alignment = mark.GetAlignment();
                            if (mark.isAutoAlignment)
                            {
                                // Auto-aligned labels use alignment 7 when GetTickWidth is 8,
                                // otherwise 1.
                                alignment = ((axis.GetTickWidth() == 8) ? 7 : 1);
                            }
                            int labelX = markX - mark.lineWidth / 2 + ChartDirector.DrawArea.GetAlignOffsetX(mark.lineWidth, alignment);
                            int labelY = y - length + 1 + ChartDirector.DrawArea.GetAlignOffsetY(length - 1, alignment);
                            if (!drawOnTop)
                            {
                                labelX += depthX;
                                labelY -= depthY;
                            }
                            alignment = GeoHelpers.MirrorHorizontal(alignment);
                            mark.SetPosition(labelX, labelY, alignment);
                            mark.Draw(area, alignment);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws each in-range mark in this layer as an arc at the mark's pixel radius across the
        /// given angles.
        /// </summary>
        internal void DrawRadialMarks(ChartDirector.DrawArea area, ChartDirector.Axis axis, int x, int y, double[] angles, bool drawOnTop)
        {
            for (int i = 0; i < this.marks.Count; i++)
            {
                ChartDirector.Mark mark = (ChartDirector.Mark)this.marks[i];
                if (mark.drawOnTop == drawOnTop)
                {
                    if (mark.IsValueInRange())
                    {
                        ChartDirector.RadialAxis.StrokeRadialArc(area, x, y, axis.GetPixelPosition(mark.dataValue), angles, mark.lineColor, mark.lineWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Fills each band as a horizontal strip between its clamped pixel positions, in band
        /// order. Values past the axis are held between 0 and the axis length, so a band at −10 to
        /// 50 pixels fills 0 to 50.
        /// </summary>
        internal void DrawBandRange(ChartDirector.DrawArea area, ChartDirector.Axis axis, int x, int y, int length, int depthX, int depthY)
        {
            for (int i = 0; i < this.bands.Count; i++)
            {
                AxisLayoutEngine.SectorBand band = (AxisLayoutEngine.SectorBand)this.bands[i];
                int start = MathUtil.Clamp(0, axis.GetPixelPosition(band.Start), axis.GetLengthValue());
                int end = MathUtil.Clamp(0, axis.GetPixelPosition(band.End), axis.GetLengthValue());
                area.rect(x + depthX, y - end - depthY, x + depthX + length, y - depthY - start, band.Color, band.Color);
                if (depthX > 0 || depthY > 0)
                {
                    // With depth, a side surface joins the front edge to the strip pushed into
                    // depth.
                    area.surface(x, y - start, x, y - end, depthX, depthY, band.Color, band.Color);
                }
            }
        }

        /// <summary>
        /// Like DrawBandRange but for bands along a horizontal axis: each band fills a vertical
        /// strip from start to end along x.
        /// </summary>
        internal void DrawBandSurfacesInverted(ChartDirector.DrawArea area, ChartDirector.Axis axis, int x, int y, int length, int depthX, int depthY)
        {
            for (int i = 0; i < this.bands.Count; i++)
            {
                AxisLayoutEngine.SectorBand band = (AxisLayoutEngine.SectorBand)this.bands[i];
                int start = MathUtil.Clamp(0, axis.GetPixelPosition(band.Start), axis.GetLengthValue());
                int end = MathUtil.Clamp(0, axis.GetPixelPosition(band.End), axis.GetLengthValue());
                area.rect(x + depthX + start, y - depthY, x + depthX + end, y - depthY - length, band.Color, band.Color);
                if (depthX > 0 || depthY > 0)
                {
                    area.surface(x + start, y, x + end, y, depthX, depthY, band.Color, band.Color);
                }
            }
        }

        /// <summary>
        /// Fills each band as a ring sector between its clamped radii, across the given angles.
        /// </summary>
        internal void DrawRadialBands(ChartDirector.DrawArea area, ChartDirector.Axis axis, int x, int y, double[] angles)
        {
            for (int i = 0; i < this.bands.Count; i++)
            {
                AxisLayoutEngine.SectorBand band = (AxisLayoutEngine.SectorBand)this.bands[i];
                int start = MathUtil.Clamp(0, axis.GetPixelPosition(band.Start), axis.GetLengthValue());
                int end = MathUtil.Clamp(0, axis.GetPixelPosition(band.End), axis.GetLengthValue());
                ChartDirector.RadialAxis.FillRadialBand(area, x, y, start, end, angles, band.Color);
            }
        }

        /// <summary>
        /// Builds one entry per drawn tick label, pairing its box corners (moved by x, y) with the
        /// formatted url and tooltip. Only labels given a target box in the last drawing pass are
        /// included, and a url equal to a specific message string returns null.
        /// </summary>
        internal string BuildLabelText(ChartDirector.Axis axis, string url, string query, string tooltip, int x, int y)
        {
            if (url != null && url.Equals(StringTable.GetMessage(23319)))
            {
                return null;
            }
            query = GeoHelpers.JoinUrlPath(query, StringTable.GetMessage(34501));
            url = GeoHelpers.AppendQueryString(url, query);
            if (axis.getLabelTable() != null)
            {
                return this.BuildTableLabelText(axis, url, tooltip, x, y);
            }
            StringBuilder stringBuilder = new StringBuilder();
            double[] ticks = axis.getTicks();
            for (int i = 0; i < ticks.Length; i++)
            {
                ChartDirector.TextBoxImpl2 box = axis.FindLabel(ticks[i]).GetTargetBox();
                if (box != null)
                {
                    GeoHelpers.AppendKeyValue(stringBuilder, GeoHelpers.ToCoordinateString(box.GetCorners(), x, y), axis.FormatLabelValue(url, ticks[i], 2), axis.FormatLabelValue(tooltip, ticks[i], 1));
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Builds entries from label-table cells. Horizontal axes use the first row with a
        /// value-key header and every value-key column; vertical axes use the first value-key
        /// column and every value-key row. Nothing is added when no such header row or column
        /// exists.
        /// </summary>
        private string BuildTableLabelText(ChartDirector.Axis axis, string url, string tooltip, int x, int y)
        {
            StringBuilder stringBuilder = new StringBuilder();
            ChartDirector.CDMLTable labelTable = axis.getLabelTable();
            int rowCount = labelTable.getRowCount();
            int colCount = labelTable.getColCount();
            if (!this.IsVerticalAxis())
            {
                int row;
                for (row = 0; row < rowCount; row++)
                {
                    if (this.IsValueKey(((ChartDirector.TextBoxImpl2)labelTable.getRowStyle(row)).GetRawText()))
                    {
                        break;
                    }
                }
                if (row < rowCount)
                {
                    for (int col = 0; col < colCount; col++)
                    {
                        string text = ((ChartDirector.TextBoxImpl2)labelTable.getColStyle(col)).GetRawText();
                        if (this.IsValueKey(text))
                        {
                            double value = MathUtil.ParseDouble(text.Substring(2));
                            ChartDirector.TextBoxImpl2 cell = (ChartDirector.TextBoxImpl2)labelTable.getCell(col, row);
                            GeoHelpers.AppendKeyValue(stringBuilder, GeoHelpers.ToCoordinateString(cell.GetCorners(), x, y), axis.FormatLabelValue(url, value, 2), axis.FormatLabelValue(tooltip, value, 1));
                        }
                    }
                }
            }
            else
            {
                int col;
                for (col = 0; col < colCount; col++)
                {
                    if (this.IsValueKey(((ChartDirector.TextBoxImpl2)labelTable.getColStyle(col)).GetRawText()))
                    {
                        break;
                    }
                }
                if (col < colCount)
                {
                    for (int row = 0; row < rowCount; row++)
                    {
                        string text = ((ChartDirector.TextBoxImpl2)labelTable.getRowStyle(row)).GetRawText();
                        if (this.IsValueKey(text))
                        {
                            double value = MathUtil.ParseDouble(text.Substring(2));
                            ChartDirector.TextBoxImpl2 cell = (ChartDirector.TextBoxImpl2)labelTable.getCell(col, row);
                            GeoHelpers.AppendKeyValue(stringBuilder, GeoHelpers.ToCoordinateString(cell.GetCorners(), x, y), axis.FormatLabelValue(url, value, 2), axis.FormatLabelValue(tooltip, value, 1));
                        }
                    }
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Splits the axis into at least one equal segment and builds an entry for each from its
        /// corners and the value at its midpoint. The x and y inputs are made absolute by adding
        /// the axis origin.
        /// </summary>
        internal string BuildTextLayout(ChartDirector.Axis axis, int segments, int thickness, string url, string query, string tooltip, int x, int y)
        {
            segments = Math.Max(1, segments);
            x += this.GetAbsoluteX();
            y += this.GetAbsoluteY();
            if (url != null && url.Equals(StringTable.GetMessage(23319)))
            {
                return null;
            }
            query = GeoHelpers.JoinUrlPath(query, StringTable.GetMessage(34501));
            url = GeoHelpers.AppendQueryString(url, query);
            double length = (double)axis.GetLengthValue();
            // In layout mode 2, midpoint values are rounded to a hundredth of the range per
            // segment; otherwise the step is 0. For example, a range of 0 to 100 with 4 segments
            // gives a step of 0.25.
            double step = axis.GetLayoutMode() == 2 ? (Math.Abs(axis.getMaxValue() - axis.getMinValue()) / (segments * 100)) : 0.0;
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < segments; i++)
            {
                // Segment i covers length·i/segments to length·(i+1)/segments, so 4 segments on a
                // 400-pixel axis make the second one 100 to 200 with its midpoint at 150.
                double start = length * i / segments;
                double end = length * (i + 1) / segments;
                double value = MathUtil.RoundToPrecision(axis.PositionToValue((start + end) / 2.0), step);
                GeoHelpers.AppendKeyValue(stringBuilder, GeoHelpers.ToCoordinateString(ComputeSegmentCorners(start, end, thickness), x, y), axis.FormatLabelValue(url, value, 2), axis.FormatLabelValue(tooltip, value, 1));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the corners of a stroke of the given thickness covering one segment. Right-angle
        /// directions use exact rounded pixels; other angles use the sin/−cos mapping.
        /// </summary>
        private int[] ComputeSegmentCorners(double start, double end, int thickness)
        {
            double normalized = MathUtil.PositiveModulo(this.angle, 360);
            int startPixel, endPixel;
            // Non-angled axes always take this branch and end at one of the first two returns.
            // Only angled axes at 180° or 270° reach the later two.
            if (!this.IsAngledAxis() || normalized % 90.0 == 0.0)
            {
                startPixel = (int)MathUtil.Round(start);
                endPixel = (int)MathUtil.Round(end);
                if (this.IsVerticalAxis() || (this.IsAngledAxis() && normalized == 0.0))
                {
                    return GeoHelpers.ComputeStrokeCorners(0, -startPixel, 0, -endPixel, thickness);
                }
                if (this.IsHorizontalAxis() || (this.IsAngledAxis() && normalized == 90.0))
                {
                    return GeoHelpers.ComputeStrokeCorners(startPixel, 0, endPixel, 0, thickness);
                }
                if (normalized == 180.0)
                {
                    return GeoHelpers.ComputeStrokeCorners(0, startPixel, 0, endPixel, thickness);
                }
                return GeoHelpers.ComputeStrokeCorners(-startPixel, 0, -endPixel, 0, thickness);
            }
            else
            {
                double radians = MathUtil.ToRadians(normalized);
                double cos = Math.Cos(radians);
                double sin = Math.Sin(radians);
                int x1 = (int)MathUtil.Round(start * sin);
                int y1 = (int)MathUtil.Round(-start * cos);
                int x2 = (int)MathUtil.Round(end * sin);
                int y2 = (int)MathUtil.Round(-end * cos);
                return GeoHelpers.ComputeStrokeCorners(x1, y1, x2, y2, thickness);
            }
        }

        /// <summary>
        /// One colored value range, drawn as a strip or ring sector by the band drawing methods.
        /// </summary>
        private class SectorBand
        {
            internal double Start;
            internal double End;
            internal int Color;

            internal SectorBand(double start, double end, int color)
            {
                this.Start = start;
                this.End = end;
                this.Color = color;
            }
        }

        /// <summary>
        /// Inclusive pixel range along one screen axis, used to test label overlap with one pixel
        /// of slack.
        /// </summary>
        private class SpanRange
        {
            internal int Start;
            internal int End;

            internal SpanRange(int start, int end)
            {
                this.Start = start;
                this.End = end;
            }
        }
    }
}
