/*
 * Draws rectangles with optionally rounded corners for DrawArea, each with a fill, an edge colour,
 * a frame, a shadow and fading borders. DrawShadedRectangle unpacks a packed style integer from
 * lineColor: its sign, two 2-bit border fields, a width and flag bits. It then either hands off to
 * DrawBevelFill, or draws a panel, an optional frame ring, an optional shadow and one-pixel fading
 * rings that step inward. DrawStrokedLine draws an outer area, an inset inner area and an outline.
 * Both build rings by adding two outlines through DrawRoundedRectangle to one ArcRenderer and
 * filling it once. Colours equal to -16777216 are tested for throughout to skip or change steps.
 */
using System;

namespace ChartDirector
{
    public partial class DrawArea
    {
        internal void DrawShadedRectangle(int mgLeftX, int mgTopY, int mgRightX, int mgBottomY, int topLeftRadius, int topRightRadius,
            int bottomRightRadius, int bottomLeftRadius, int fillColor, int edgeColor, int lineColor)
        {
            // Normalizes the corners so top <= bottom and left <= right, which the clip test, the
            // radius bounds and the inset arithmetic below all assume.
            if (mgTopY > mgBottomY)
            {
                int ret = mgTopY;
                mgTopY = mgBottomY;
                mgBottomY = ret;
            }
            if (mgLeftX > mgRightX)
            {
                int ret = mgLeftX;
                mgLeftX = mgRightX;
                mgRightX = ret;
            }

            // Returns with nothing drawn when the rectangle lies wholly outside the clipRight,
            // clipLeft2, clipBottom2 and clipTop2 bounds.
            if ((mgLeftX > clipRight) || (mgRightX < clipLeft2) || (mgTopY > clipBottom2) || (mgBottomY < clipTop2))
                return;

            int dx = mgRightX - mgLeftX;
            int dy = mgBottomY - mgTopY;
            // Each radius is bounded by the vertical and horizontal extents: by the full extent
            // when the neighbouring corner on that side has radius <= 0, or by half of it
            // otherwise. The clamps run in sequence, so later corners see the earlier corners'
            // already-clamped values. For example, dx=100, dy=40 with all radii 30 gives a
            // top-left bound of min(20, 50) = 20.
            topLeftRadius = ChartInternals.MathUtil.Clamp(0, topLeftRadius,
                Math.Min(bottomLeftRadius <= 0 ? dy : dy / 2, topRightRadius <= 0 ? dx : dx / 2));
            topRightRadius = ChartInternals.MathUtil.Clamp(0, topRightRadius,
                Math.Min(bottomRightRadius <= 0 ? dy : dy / 2, topLeftRadius <= 0 ? dx : dx / 2));
            bottomRightRadius = ChartInternals.MathUtil.Clamp(0, bottomRightRadius,
                Math.Min(topRightRadius <= 0 ? dy : dy / 2, bottomLeftRadius <= 0 ? dx : dx / 2));
            bottomLeftRadius = ChartInternals.MathUtil.Clamp(0, bottomLeftRadius,
                Math.Min(topLeftRadius <= 0 ? dy : dy / 2, bottomRightRadius <= 0 ? dx : dx / 2));

            fillColor = getARGBColor(fillColor);
            edgeColor = getARGBColor(edgeColor);
            // When lineColor carries a lighting effect, DrawBevelFill does all the drawing, and
            // none of the border, shadow or fade steps below run.
            if (Chart.HasLightingEffect(lineColor))
            {
                DrawBevelFill(mgLeftX, mgTopY, mgRightX, mgBottomY, topLeftRadius, topRightRadius, bottomRightRadius, bottomLeftRadius,
                    fillColor, edgeColor, lineColor);
                return;
            }
            // The sign of lineColor selects the fade direction. The absolute value packs the
            // style: attr holds border1 in its low two bits and border2 in the next two, and the
            // bits under LowBitsMask hold the width.
            int fadeEdge = lineColor < 0 ? -1 : 1;
            lineColor = Math.Abs(lineColor);
            int attr = lineColor >> ChannelShift;
            int border1 = attr & 0x3;
            int border2 = (attr >> 2) & 0x3;
            int lineWidth = lineColor & LowBitsMask;
            bool transparentEdge = Chart.IsFlatBorderStyle(lineColor);
            // A flat border style with zero width turns off the fill, which in turn keeps
            // drawFrame false.
            if (transparentEdge && (0 == lineWidth))
                fillColor = -16777216;
            // A separate frame ring is drawn only for a flat style, a width above 1 and a fill
            // colour other than -16777216.
            bool drawFrame = (lineWidth > 1) && transparentEdge && (fillColor != -16777216);

            if ((fillColor != -16777216) || (edgeColor != -16777216))
            {
                // The side colour stays edgeColor unless an edge colour is set and border1 is
                // nonzero. In that case, border2 picks the gradient angle and anchor: 1 uses 270
                // at the right edge, 2 uses 0 at the top, 3 uses 90 at the left, and any other
                // value uses 180 at the bottom. The scale is (extent + 1) / 256, so a span from 10
                // to 265 gives 1.0.
                int sideBorderColor = edgeColor;
                // Shading is used
                if ((sideBorderColor != -16777216) && (border1 != 0))
                {
                    switch (border2)
                    {
                        case 1:
                            sideBorderColor = GetGradientColor(PatternSamples, null, edgeColor, 270, ((mgRightX - mgLeftX) + 1) / 256.0,
                                mgRightX, 0); break;
                        case 2:
                            sideBorderColor = GetGradientColor(PatternSamples, null, edgeColor, 0, ((mgBottomY - mgTopY) + 1) / 256.0,
                                0, mgTopY); break;
                        case 3:
                            sideBorderColor = GetGradientColor(PatternSamples, null, edgeColor, 90, ((mgRightX - mgLeftX) + 1) / 256.0,
                                mgLeftX, 0); break;
                        default:
                            sideBorderColor = GetGradientColor(PatternSamples, null, edgeColor, 180, ((mgBottomY - mgTopY) + 1) / 256.0,
                                0, mgBottomY); break;
                    }
                }

                // Draw panel
                if (!drawFrame)
                    DrawBevelPass(mgLeftX, mgTopY, mgRightX, mgBottomY, topLeftRadius, topRightRadius, bottomRightRadius, bottomLeftRadius,
                        fillColor, sideBorderColor);
                else
                {
                    // The inset is the line width, negated when lineColor was negative, and then
                    // reduced by GetAdjustment. For example, with left 0, right 10 and an inset of
                    // 6, mgl = 6 and mgr = 4, so the inner rectangle counts as collapsed.
                    int dgw = fadeEdge > 0 ? lineWidth : -lineWidth;
                    dgw -= ChartInternals.MathUtil.GetAdjustment(dgw);
                    int mgl = mgLeftX + dgw;
                    int mgt = mgTopY + dgw;
                    int mgr = mgRightX - dgw;
                    int mgb = mgBottomY - dgw;
                    bool innerCollapsed = mgl >= mgr || mgt >= mgb;
                    // A negative inset paints the whole shape in the side colour. A non-solid fill
                    // gets an outline pass with -16777216 as its fill. Otherwise, the side colour
                    // goes on the inset rectangle, whose radii shrink by the inset.
                    if (dgw < 0)
                    {
                        //negative borderWidth
                        DrawBevelPass(mgLeftX, mgTopY, mgRightX, mgBottomY, topLeftRadius, topRightRadius, bottomRightRadius, bottomLeftRadius,
                            sideBorderColor, sideBorderColor);
                    }
                    else if (!isSolidColor(fillColor))
                    {
                        DrawBevelPass(mgLeftX, mgTopY, mgRightX, mgBottomY, topLeftRadius, topRightRadius, bottomRightRadius, bottomLeftRadius,
                            -16777216, sideBorderColor);
                    }
                    else if (!innerCollapsed)
                    {
                        DrawBevelPass(mgl, mgt, mgr, mgb, topLeftRadius - dgw, topRightRadius - dgw, bottomRightRadius - dgw, bottomLeftRadius - dgw,
                            sideBorderColor, sideBorderColor);
                    }

                    // The fill ring fills the whole shape if the inner rectangle collapsed.
                    // Otherwise, both the outer and the inset outlines go into one path, which is
                    // then filled once with fillColor.
                    if (fillColor != -16777216)
                    {
                        if (innerCollapsed)
                        {
                            DrawBevelPass(mgLeftX, mgTopY, mgRightX, mgBottomY, topLeftRadius, topRightRadius, bottomRightRadius, bottomLeftRadius,
                                fillColor, fillColor);
                        }
                        else
                        {
                            ArcRenderer clipPath = ArcRenderer.Create(this);
                            DrawRoundedRectangle(clipPath, mgLeftX, mgTopY, mgRightX, mgBottomY,
                                topLeftRadius, topRightRadius, bottomRightRadius, bottomLeftRadius, fillColor);
                            // With a negative inset, a zero corner radius stays zero instead of
                            // growing by the inset, so square corners stay square.
                            DrawRoundedRectangle(clipPath, mgl, mgt, mgr, mgb,
                                topLeftRadius - ((topLeftRadius == 0 && dgw < 0) ? 0 : dgw),
                                topRightRadius - ((topRightRadius == 0 && dgw < 0) ? 0 : dgw),
                                bottomRightRadius - ((bottomRightRadius == 0 && dgw < 0) ? 0 : dgw),
                                bottomLeftRadius - ((bottomLeftRadius == 0 && dgw < 0) ? 0 : dgw), fillColor);
                            clipPath.Fill(fillColor, true, false);
                        }
                    }
                }
            }

            // lineColor is non-negative here, so any nonzero packed value leads to the shadow and
            // border steps.
            if (lineColor != 0)
            {
                // Draw shadow for the rectangle
                if ((border1 != 0) && (border1 != 1))
                {
                    // The shadow glow defaults to 96. Unless the masked edgeColor equals -131072,
                    // a brightness is taken as a weighted mix of three 8-bit fields with weights
                    // 5, 9 and 2, which sum to 16, so >> 4 averages them. All fields at 255 give
                    // 255, which is >= 0xcc, so the glow becomes 32.
                    int shadowGlow = 96;
                    if ((edgeColor & -65536) != -131072)
                    {
                        int brightness = ((edgeColor >> ChannelShift & 0xff) * 5 + (edgeColor >> 8 & 0xff) * 9 + (edgeColor & 0xff) * 2) >> 4;
                        if (brightness >= 0xcc)
                            shadowGlow = 32;
                        else if (brightness >= 0xbb)
                            shadowGlow = 64;
                    }

                    int shadowOffset;
                    int shadowRadius1;
                    int shadowRadius2;
                    // border2 sets the shadow offset and the two corner radii passed to DrawBevel.
                    // Values outside 1-3 fall to the default of 8 with the top radii.
                    switch (border2)
                    {
                        case 1:
                            shadowOffset = 4; shadowRadius1 = bottomLeftRadius; shadowRadius2 = topLeftRadius; break;
                        case 2:
                            shadowOffset = 2; shadowRadius1 = bottomRightRadius; shadowRadius2 = bottomLeftRadius; break;
                        case 3:
                            shadowOffset = 6; shadowRadius1 = topRightRadius; shadowRadius2 = bottomRightRadius; break;
                        default:
                            shadowOffset = 8; shadowRadius1 = topLeftRadius; shadowRadius2 = topRightRadius; break;
                    }

                    // Draw the rectangle shadow
                    DrawBevel(mgLeftX, mgTopY, mgRightX, mgBottomY, shadowRadius1, shadowRadius2, fillColor != -16777216, shadowGlow,
                        border1 == 2 ? 35 : 48, shadowOffset);
                }

                // With the LineScale flag set, widths up to 50 are a rounded percentage of the
                // shorter side, so side 200 and width 10 give (2000 + 50) / 100 = 20. Widths above
                // 50 lose 50, so 60 becomes 10 pixels.
                if ((lineColor & LineScale) != 0)
                {
                    //small widths are a percentage of the smaller side
                    if (lineWidth <= 50)
                        lineWidth = Math.Max(0, (Math.Min(mgRightX - mgLeftX, mgBottomY - mgTopY) * lineWidth + 50) / 100);
                    else
                        lineWidth -= 50;
                }
                if (!transparentEdge)
                {
                    // Calculate the actual fading edge color
                    int fadeStart = (fadeEdge < 0) ? 0 : 0xffffff;
                    int fadeEnd = (fadeEdge < 0) ? 0xffffff : 0;

                    // The top and left flags select fadeStart when clear, while the bottom and
                    // right flags select it when set. The negative-sign case swaps which of 0 and
                    // 0xffffff each corner gets.
                    int edgeStartColor = ((lineColor & FlagFillTop) == 0) ? fadeStart : fadeEnd;
                    int edgeEndColor = ((lineColor & FlagFillLeft) == 0) ? fadeStart : fadeEnd;
                    int cornerEdgeStartColor = ((lineColor & FlagFillBottom) != 0) ? fadeStart : fadeEnd;
                    int cornerEdgeEndColor = ((lineColor & FlagFillRight) != 0) ? fadeStart : fadeEnd;

                    // Use the pre-computed fade levels to draw the edge of the rectangle.
                    int[] fadeSize = ((lineColor & GradientFlag) != 0) ? GradientPalette : DefaultPalette;
                    // Draws one ring per pixel of width, shrinking the rectangle and every radius
                    // by 1 each time, so radii can go below zero. Both the break and the return
                    // end the method, because nothing follows the loop.
                    for (int i = 0; i < lineWidth; ++i)
                    {
                        // Shrink the rectangle by one pixel
                        mgLeftX++;
                        mgTopY++;
                        mgRightX--;
                        mgBottomY--;
                        topLeftRadius--;
                        topRightRadius--;
                        bottomRightRadius--;
                        bottomLeftRadius--;

                        //test break conditions
                        if (mgLeftX >= mgRightX)
                            break;
                        else if (mgTopY >= mgBottomY)
                            return;

                        int color = fadeSize[0];
                        if ((lineWidth > 1) && (fadeSize.Length > 1))
                        {
                            // Linearly interpolates across the palette so the first ring uses
                            // entry 0 and the last ring uses the final entry. With a 5-entry
                            // palette, width 9 and i = 3, the index is 3 × 4 / 8 = 1.5, which
                            // blends entries 1 and 2 equally.
                            double index = (double)i * (double)(fadeSize.Length - 1) / (lineWidth - 1);
                            int index1 = (int)index;
                            if (index1 >= fadeSize.Length - 1)
                                color = fadeSize[fadeSize.Length - 1];
                            else
                                color = (int)Math.Round(fadeSize[index1] * (1 + index1 - index) + fadeSize[index1 + 1] * (index - index1));
                        }
                        // Shifting through uint moves the low 8 bits of the palette value into the
                        // top byte, which is then ORed onto each 24-bit corner colour.
                        color = (int)(((uint)color) << 24);
                        DrawRegion(mgLeftX, mgTopY, mgRightX, mgBottomY, topLeftRadius, topRightRadius, bottomRightRadius, bottomLeftRadius,
                            edgeEndColor | color, edgeStartColor | color, cornerEdgeEndColor | color, cornerEdgeStartColor | color, -16777216);
                    }
                }
            }
        }

        internal void DrawStrokedLine(int mgLeftX, int mgTopY, int mgRightX, int mgBottomY, int topLeftRadius, int topRightRadius,
            int bottomRightRadius, int bottomLeftRadius, int lineWidth, int fillColor, int lineColor, int innerColor)
        {
            // The colours are converted before the width check. A width of 1 becomes an inset of 0
            // after the decrement, so the inner rectangle equals the outer one.
            fillColor = getARGBColor(fillColor);
            lineColor = getARGBColor(lineColor);
            innerColor = getARGBColor(innerColor);

            if (lineWidth <= 0)
                return;

            lineWidth--;
            int innerLeftX = mgLeftX + lineWidth;
            int innerTopY = mgTopY + lineWidth;
            int innerRightX = mgRightX - lineWidth;
            int innerBottomY = mgBottomY - lineWidth;

            if (fillColor != -16777216)
            {
                // The outer area uses fillColor only when no line colour is set. The inner area
                // uses innerColor unless that is -16777216, in which case it uses fillColor.
                int lineColor0 = (lineColor == -16777216) ? fillColor : -16777216;
                int innerFill = (innerColor == -16777216) ? fillColor : innerColor;
                // When the inset leaves no inner area, one square-cornered pass draws the outer
                // part. Otherwise, a square outer outline and a rounded inner outline share one
                // path that is filled with fillColor.
                if ((innerLeftX >= innerRightX) || (innerTopY >= innerBottomY))
                {
                    //no space for the inner part - draw the outer part only
                    DrawBevelPass(mgLeftX, mgTopY, mgRightX, mgBottomY, 0, 0, 0, 0, lineColor0, fillColor);
                }
                else
                {
                    ArcRenderer clipPath = ArcRenderer.Create(this);

                    //draw the outer part
                    DrawRoundedRectangle(clipPath, mgLeftX, mgTopY, mgRightX, mgBottomY, 0, 0, 0, 0, lineColor0);

                    //draw the inner part
                    DrawRoundedRectangle(clipPath, innerLeftX, innerTopY, innerRightX, innerBottomY,
                        topLeftRadius - lineWidth, topRightRadius - lineWidth, bottomRightRadius - lineWidth, bottomLeftRadius - lineWidth, innerFill);
                    clipPath.Fill(fillColor, true, false);
                }
            }

            // The outline pass uses the full corner radii, unlike the square outer outline drawn
            // above.
            if (lineColor != -16777216)
                DrawBevelPass(mgLeftX, mgTopY, mgRightX, mgBottomY, topLeftRadius, topRightRadius, bottomRightRadius, bottomLeftRadius,
                    lineColor, -16777216);
        }

        private void DrawRoundedRectangle(ArcRenderer clipPath, int mgLeftX, int mgTopY, int mgRightX, int mgBottomY, int topLeftRadius,
            int topRightRadius, int bottomRightRadius, int bottomLeftRadius, int color)
        {
            // Negative radii, which callers can produce by subtracting an inset, are treated as
            // square corners.
            topLeftRadius = Math.Max(0, topLeftRadius);
            topRightRadius = Math.Max(0, topRightRadius);
            bottomRightRadius = Math.Max(0, bottomRightRadius);
            bottomLeftRadius = Math.Max(0, bottomLeftRadius);

            // Traces the outline as a continuous loop. It runs up the left edge, along the top,
            // down the right edge and back along the bottom, with an arc added after each edge
            // only where that corner's radius is positive, ending where it started. Each arc is
            // given the corner's centre point, such as (left + r, top + r) for the top-left
            // corner, together with per-corner offsets.
            clipPath.AddLine(mgLeftX, mgBottomY - bottomLeftRadius, mgLeftX, mgTopY + topLeftRadius, color, true);
            if (topLeftRadius > 0)
                clipPath.AddArc(mgLeftX + topLeftRadius, mgTopY + topLeftRadius, topLeftRadius, topLeftRadius,
                    -topLeftRadius, 0, 0, topLeftRadius, color);

            clipPath.AddLine(mgLeftX + topLeftRadius, mgTopY, mgRightX - topRightRadius, mgTopY, color, true);
            if (topRightRadius > 0)
                clipPath.AddArc(mgRightX - topRightRadius, mgTopY + topRightRadius, topRightRadius, topRightRadius,
                    0, topRightRadius, topRightRadius, 0, color);

            clipPath.AddLine(mgRightX, mgTopY + topRightRadius, mgRightX, mgBottomY - bottomRightRadius, color, true);
            if (bottomRightRadius > 0)
                clipPath.AddArc(mgRightX - bottomRightRadius, mgBottomY - bottomRightRadius, bottomRightRadius, bottomRightRadius,
                    bottomRightRadius, 0, 0, -bottomRightRadius, color);

            clipPath.AddLine(mgRightX - bottomRightRadius, mgBottomY, mgLeftX + bottomLeftRadius, mgBottomY, color, true);
            if (bottomLeftRadius > 0)
                clipPath.AddArc(mgLeftX + bottomLeftRadius, mgBottomY - bottomLeftRadius, bottomLeftRadius, bottomLeftRadius,
                    0, -bottomLeftRadius, -bottomLeftRadius, 0, color);
        }
    }
}
