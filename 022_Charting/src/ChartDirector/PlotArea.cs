/*
 * Lays out and draws the rectangular plot region of an XY chart: it owns the axes and the data
 * layers, derives axis ranges from layer data, fits the plot inside given bounds and paints the
 * background, grid, 3D walls, border and axes. Layout must run before any Render method, because
 * those read plotLeft/plotTop/plotWidth/plotHeight, depthX/depthY and the tick pixels that layout
 * sets. Scaling runs once, guarded by layoutDone; later layout calls only re-place layers, 3D
 * depth and origin-anchored axes. Four base axes sit at indices 0-3 and are mapped to sides by
 * verticalMode and the two swap flags; extra axes start at index 4.
 */
namespace ChartDirector {
	public class PlotArea {
		internal const int LeftAxisIndex = 0;

		internal const int RightAxisIndex = 1;

		internal const int BottomAxisIndex = 2;

		internal const int TopAxisIndex = 3;

		internal const int FirstExtraAxisIndex = 4;

		/// <summary>
		/// Owning chart, passed to every axis and layer created here and used for quadrant zone
		/// colors.
		/// </summary>
		private XYChart chart;

		private DrawArea drawArea;

		private Charting.ValueFormatter formatter;

		private bool swapXAxes = false;

		private bool swapYAxes = false;

		private bool verticalMode = false;

		/// <summary>
		/// Bit 1 and bit 2 request that an axis be drawn through the data origin rather than at the
		/// plot edge; any nonzero value also changes the default border color.
		/// </summary>
		private int originFlags = 0;

		/// <summary>
		/// Bit flags read in LayoutPlot: 1/2 make the Y range symmetric about zero, 4/8 do the same
		/// for X, and 16/32 make X and Y share one symmetric extent; the odd bit of each pair
		/// always applies, the even bit only when the range already spans zero.
		/// </summary>
		private int symmetryFlags = 0;

		private int layoutMode = 0;

		private int plotLeft;

		private int plotTop;

		private int plotWidth;

		private int plotHeight;

		/// <summary>
		/// Accumulated 3D offsets of all layers, recomputed by LayoutLayers; the front face sits at
		/// plotLeft/plotTop and the back face is shifted right by depthX and up by depthY.
		/// </summary>
		private int depthX = 0;

		private int depthY = 0;

		/// <summary>
		/// int.MaxValue (or anything at or above 1073741823) disables layer clipping; smaller
		/// values widen the clip rectangle by this many pixels.
		/// </summary>
		private int clipPadding = int.MaxValue;

		/// <summary>
		/// -1 picks a default edge color in RenderPlotBox and RenderBorder.
		/// </summary>
		private int borderEdgeColor = -1;

		/// <summary>
		/// -16777216 is the value every drawing step here treats as "draw nothing".
		/// </summary>
		private int backgroundColor = -16777216;

		/// <summary>
		/// -1, or equal to backgroundColor, selects a single solid fill instead of alternating
		/// bands.
		/// </summary>
		private int alternateBackgroundColor = -16777216;

		private bool verticalBands = false;

		private string backgroundImage;

		private int backgroundImageAlign = 5;

		/// <summary>
		/// The other grid colors and widths use -1 to inherit: minor horizontal and vertical from
		/// this value, minor vertical from the vertical value.
		/// </summary>
		private int horizontalGridColor = 14737632;

		private int minorHorizontalGridColor = -1;

		private int verticalGridColor = -1;

		private int minorVerticalGridColor = -1;

		private int horizontalGridWidth = 1;

		private int minorHorizontalGridWidth = -1;

		private int verticalGridWidth = -1;

		private int minorVerticalGridWidth = -1;

		/// <summary>
		/// Number of layers, counted from the end of the layer list, that are drawn in the back
		/// pass of RenderLayers and in front of which new layers are inserted.
		/// </summary>
		private int gridLayerOffset = 0;

		private Axis gridXAxis = null;

		private Axis gridYAxis = null;

		/// <summary>
		/// Set after the first full scaling pass in LayoutPlot; afterwards LayoutPlot only
		/// recomputes layer geometry and origin positions, and setPos re-lays out on each call.
		/// </summary>
		private bool layoutDone = false;

		private System.Collections.ArrayList axes = new System.Collections.ArrayList();

		private System.Collections.ArrayList layers = new System.Collections.ArrayList();

		/// <summary>
		/// Keeps layers in the order they were added, independent of reordering by MoveLayer, so
		/// GetAddedLayer indices stay stable.
		/// </summary>
		private System.Collections.ArrayList addedLayers = new System.Collections.ArrayList();

		/// <summary>
		/// Creates the four base axes (indices 0-3) before UpdateAxisAlignment, which fetches all
		/// four through the side accessors and would get null otherwise.
		/// </summary>
		internal PlotArea(XYChart chart, DrawArea drawArea, Charting.ValueFormatter formatter) {
			this.chart = chart;
			this.drawArea = drawArea;
			this.formatter = formatter;
			AddAxis();
			AddAxis();
			AddAxis();
			AddAxis();
			UpdateAxisAlignment();
		}

		/// <summary>
		/// Returns the plot edge coordinate for a position code whose bits above the low byte equal
		/// 512; the low byte picks the side (4 left, 8 top, 6 right, 2 bottom), and anything else
		/// yields 0.
		/// </summary>
		internal double GetAxisOffset(int position) {
			if ((position & 4294967040L) == 512L) {
				switch (position & 255) {
				case 4:
					return plotLeft;
				case 8:
					return plotTop;
				case 6:
					return plotLeft + plotWidth;
				case 2:
					return plotTop + plotHeight;
				default:
					return 0.0;
				}
			}
			return 0.0;
		}

		/// <summary>
		/// New axes are appended, so the first four calls fill the fixed indices and later calls
		/// create extra axes from index 4 up.
		/// </summary>
		internal Axis AddAxis() {
			Axis axis = new Axis(chart, drawArea, formatter);
			axes.Add(axis);
			return axis;
		}

		internal Axis GetAxis(int index) {
			if (index < axes.Count) {
				return (Axis) axes[index];
			}
			return null;
		}

		/// <summary>
		/// A null axis maps to index 2, the axis returned by GetPrimaryXAxis; an axis not held here
		/// gives -1.
		/// </summary>
		internal int IndexOfAxis(Axis axis) {
			if (axis == null) {
				return 2;
			}
			for (int i = 0; i < axes.Count; i++) {
				if (axis == (Axis) axes[i]) {
					return i;
				}
			}
			return -1;
		}

		internal void SetLayoutMode(int mode) {
			layoutMode = mode;
		}

		/// <summary>
		/// The four side accessors map base axes to sides: with verticalMode false the X axes take
		/// left/right and the Y axes take bottom/top, with verticalMode true they trade places, and
		/// each swap flag exchanges primary and secondary within its pair.
		/// </summary>
		private Axis GetLeftAxis() {
			if (!verticalMode) {
				if (!swapXAxes) {
					return GetPrimaryXAxis();
				}
				return GetSecondaryXAxis();
			}
			if (!swapYAxes) {
				return GetPrimaryYAxis();
			}
			return GetSecondaryYAxis();
		}

		private Axis GetRightAxis() {
			if (!verticalMode) {
				if (!swapXAxes) {
					return GetSecondaryXAxis();
				}
				return GetPrimaryXAxis();
			}
			if (!swapYAxes) {
				return GetSecondaryYAxis();
			}
			return GetPrimaryYAxis();
		}

		private Axis GetTopAxis() {
			if (!verticalMode) {
				if (!swapYAxes) {
					return GetSecondaryYAxis();
				}
				return GetPrimaryYAxis();
			}
			if (!swapXAxes) {
				return GetSecondaryXAxis();
			}
			return GetPrimaryXAxis();
		}

		private Axis GetBottomAxis() {
			if (!verticalMode) {
				if (!swapYAxes) {
					return GetPrimaryYAxis();
				}
				return GetSecondaryYAxis();
			}
			if (!swapXAxes) {
				return GetPrimaryXAxis();
			}
			return GetSecondaryXAxis();
		}

		/// <summary>
		/// Draws one grid line on the back face shifted by the 3D offsets, plus a connector from
		/// the front left edge to that line when there is depth; skipped for the no-draw color or a
		/// non-positive width.
		/// </summary>
		private void DrawHorizontalGridLine(int y, int color, int lineWidth, int offsetX, int offsetY) {
			if (color != -16777216 && lineWidth > 0) {
				drawArea.line((double) (plotLeft + offsetX), (double) (y - offsetY), (double) (plotLeft + offsetX + plotWidth), (double) (y - offsetY), color, lineWidth);
				if (offsetX > 0 || offsetY > 0) {
					drawArea.line((double) plotLeft, (double) y, (double) (plotLeft + offsetX), (double) (y - offsetY), color, lineWidth);
				}
			}
		}

		/// <summary>
		/// Vertical counterpart of DrawHorizontalGridLine: the line runs on the back face and a
		/// connector joins it to the front bottom edge when there is depth.
		/// </summary>
		private void DrawVerticalGridLine(int x, int color, int lineWidth, int offsetX, int offsetY) {
			if (color != -16777216 && lineWidth > 0) {
				drawArea.line((double) (x + offsetX), (double) (plotTop + plotHeight - offsetY), (double) (x + offsetX), (double) (plotTop - offsetY), color, lineWidth);
				if (offsetX > 0 || offsetY > 0) {
					drawArea.line((double) x, (double) (plotTop + plotHeight), (double) (x + offsetX), (double) (plotTop + plotHeight - offsetY), color, lineWidth);
				}
			}
		}

		/// <summary>
		/// Paints the plot fill, then the optional image, then axis zone backgrounds; it uses tick
		/// pixels and depth, so it must run after layout.
		/// </summary>
		internal void RenderBackground() {
			if (alternateBackgroundColor == -1 || alternateBackgroundColor == backgroundColor) {
				if (backgroundColor != -16777216) {
					// Solid fill: back face first, then the left wall and floor surfaces when the
					// plot has 3D depth.
					drawArea.rect(plotLeft + depthX, plotTop + plotHeight - depthY, plotLeft + depthX + plotWidth, plotTop - depthY, -16777216, backgroundColor);
					if (depthX != 0 || depthY != 0) {
						drawArea.surface(plotLeft, plotTop + plotHeight, plotLeft, plotTop, depthX, depthY, -16777216, backgroundColor);
						drawArea.surface(plotLeft, plotTop + plotHeight, plotLeft + plotWidth, plotTop + plotHeight, depthX, depthY, -16777216, backgroundColor);
					}
				}
			} else {
				if (backgroundColor != -16777216 || alternateBackgroundColor != -16777216) {
					// Starts true so the first toggle gives the first band backgroundColor.
					bool useAltColor = true;
					Axis axis = verticalBands ? GetPrimaryYAxis() : GetPrimaryXAxis();
					// Band edges come from this axis's tick pixels, falling back to the secondary
					// axis when the primary has none.
					int[] ticks = axis.GetTickPixels(false);
					if (ticks == null || ticks.Length == 0) {
						axis = (verticalBands ? GetSecondaryYAxis() : GetSecondaryXAxis());
						ticks = axis.GetTickPixels(false);
					}
					bool inverted = axis.IsInverted();
					// Bands are walked from pixel 0 upward, or from the axis length downward when
					// the axis is inverted.
					int lastPos = inverted ? axis.GetLengthValue() : 0;
					// Runs one step past the last tick to close the final band at the far end of
					// the axis. Example: ticks {0,50,100}, length 100: i=0 makes no band (0 equals
					// lastPos), i=1 gives 0-50 in backgroundColor, i=2 gives 50-100 in the
					// alternate color, i=3 adds nothing.
					for (int i = 0; ticks != null && i <= ticks.Length; i++) {
						int pos = lastPos;
						if (i < ticks.Length) {
							pos = ticks[i];
						} else {
							pos = (inverted ? 0 : axis.GetLengthValue());
						}
						// Duplicate tick positions produce no empty band and do not flip the
						// color.
						if (pos != lastPos) {
							useAltColor = !useAltColor;
							int color = useAltColor ? alternateBackgroundColor : backgroundColor;
							if (color != -16777216) {
								// verticalMode XOR verticalBands decides whether bands are laid
								// out along x (vertical strips) or along y (horizontal stripes).
								if (verticalMode ^ verticalBands) {
									drawArea.rect(plotLeft + depthX + pos, plotTop + plotHeight - depthY, plotLeft + depthX + lastPos, plotTop - depthY, -16777216, color);
									if (depthX != 0 || depthY != 0) {
										drawArea.surface(plotLeft + lastPos, plotTop + plotHeight, plotLeft + pos, plotTop + plotHeight, depthX, depthY, -16777216, color);
									}
								} else {
									drawArea.rect(plotLeft + depthX, plotTop + plotHeight - pos - depthY, plotLeft + depthX + plotWidth, plotTop + plotHeight - depthY - lastPos, -16777216, color);
									if (depthX != 0 || depthY != 0) {
										drawArea.surface(plotLeft, plotTop + plotHeight - lastPos, plotLeft, plotTop + plotHeight - pos, depthX, depthY, -16777216, color);
									}
								}
							}
							lastPos = pos;
						}
					}
				}
				// In band mode only one depth surface is striped, so the other wall is filled here
				// with the plain background color.
				if (backgroundColor != -16777216 && (depthX != 0 || depthY != 0)) {
					if (verticalMode ^ verticalBands) {
						drawArea.surface(plotLeft, plotTop + plotHeight, plotLeft, plotTop, depthX, depthY, -16777216, backgroundColor);
					} else {
						drawArea.surface(plotLeft, plotTop + plotHeight, plotLeft + plotWidth, plotTop + plotHeight, depthX, depthY, -16777216, backgroundColor);
					}
				}
			}
			if (!Charting.MathUtil.IsNullOrEmpty(backgroundImage)) {
				// Loads the image into a small sub-area; if loading fails nothing is drawn.
				DrawArea image = drawArea.CreateSubArea(1, 1);
				if (image.load(backgroundImage)) {
					// Alignment codes 1-9 place one copy of the image by alignment on the back
					// face; any other value tiles it from the top-left corner.
					if (Charting.MathUtil.IsBetween(1, backgroundImageAlign, 9)) {
						drawArea.merge(image, plotLeft + depthX + DrawArea.GetAlignOffsetX(plotWidth + 1, backgroundImageAlign), plotTop - depthY + DrawArea.GetAlignOffsetY(plotHeight + 1, backgroundImageAlign), backgroundImageAlign, 0);
					} else {
						// Tiling is clipped to the back face so partial tiles at the right and
						// bottom edges do not spill out, and the clip is reset afterwards.
						drawArea.setClipRect(plotLeft + depthX, plotTop - depthY, plotLeft + plotWidth + depthX, plotTop + plotHeight - depthY);
						int y = 0;
						while (y < plotHeight) {
							int x = 0;
							while (x < plotWidth) {
								drawArea.merge(image, plotLeft + depthX + x, plotTop - depthY + y, 7, 0);
								x += image.getWidth();
							}
							y += image.getHeight();
						}
						drawArea.setClipRect(0, 0, int.MaxValue, int.MaxValue);
					}
				}
			}
			// Extra axes draw their zones first, highest index first, so the base axes end up
			// painted over them.
			for (int index = axes.Count - 1; index >= 4; index--) {
				DrawAxisBackground(GetAxis(index));
			}
			DrawAxisBackground(GetRightAxis());
			DrawAxisBackground(GetLeftAxis());
			DrawAxisBackground(GetTopAxis());
			DrawAxisBackground(GetBottomAxis());
		}

		/// <summary>
		/// Draws grid, 3D walls and axis lines without labels; RenderBorder draws the labelled
		/// axes.
		/// </summary>
		internal void RenderPlotBox() {
			DrawGrid(depthX, depthY);
			// With no edge color set, the edge uses a fixed default when no axis is moved to the
			// origin and the no-draw value otherwise.
			int color = (borderEdgeColor == -1) ? ((originFlags == 0) ? (-65535) : (-16777216)) : borderEdgeColor;
			if (depthX != 0 || depthY != 0) {
				drawArea.rect(plotLeft + depthX, plotTop + plotHeight - depthY, plotLeft + depthX + plotWidth, plotTop - depthY, color, -16777216);
				drawArea.surface(plotLeft, plotTop + plotHeight, plotLeft, plotTop, depthX, depthY, color, -16777216);
				drawArea.surface(plotLeft, plotTop + plotHeight, plotLeft + plotWidth, plotTop + plotHeight, depthX, depthY, color, -16777216);
			}
			DrawAxes(false, depthX, depthY);
		}

		/// <summary>
		/// Resolves -1 grid settings by inheritance before drawing, e.g. minorVerticalGridWidth -1
		/// with verticalGridWidth -1 and horizontalGridWidth 2 gives 2.
		/// </summary>
		private void DrawGrid(int offsetX, int offsetY) {
			int hColor = horizontalGridColor;
			int minorHColor = (minorHorizontalGridColor == -1) ? horizontalGridColor : minorHorizontalGridColor;
			int vColor = (verticalGridColor == -1) ? horizontalGridColor : verticalGridColor;
			int minorVColor = (minorVerticalGridColor == -1) ? vColor : minorVerticalGridColor;
			int hWidth = horizontalGridWidth;
			int minorHWidth = (minorHorizontalGridWidth == -1) ? horizontalGridWidth : minorHorizontalGridWidth;
			int vWidth = (verticalGridWidth == -1) ? horizontalGridWidth : verticalGridWidth;
			int minorVWidth = (minorVerticalGridWidth == -1) ? vWidth : minorVerticalGridWidth;
			// Horizontal grid lines follow the X axes when verticalMode is false, vertical lines
			// follow the Y axes, and both swap in vertical mode; an axis set through setGridAxis
			// takes precedence.
			DrawGridLines(!verticalMode, gridYAxis, GetPrimaryXAxis(), GetSecondaryXAxis(), hColor, minorHColor, hWidth, minorHWidth, offsetX, offsetY);
			DrawGridLines(verticalMode, gridXAxis, GetPrimaryYAxis(), GetSecondaryYAxis(), vColor, minorVColor, vWidth, minorVWidth, offsetX, offsetY);
		}

		/// <summary>
		/// Returns early when neither major nor minor lines would be visible, so no tick pixels are
		/// requested.
		/// </summary>
		private void DrawGridLines(bool horizontal, Axis gridAxis, Axis primaryAxis, Axis secondaryAxis, int color, int minorColor, int lineWidth, int minorLineWidth, int offsetX, int offsetY) {
			if ((color != -16777216 && lineWidth > 0) || (minorColor != -16777216 && minorLineWidth > 0)) {
				int[] ticks;
				if (gridAxis != null) {
					ticks = gridAxis.GetTickPixels(true);
				} else {
					ticks = primaryAxis.GetTickPixels(true);
					if (Charting.MathUtil.GetLength((System.Array) ticks) == 0) {
						ticks = secondaryAxis.GetTickPixels(true);
					}
				}
				if (Charting.MathUtil.GetLength((System.Array) ticks) != 0) {
					for (int i = 0; i < ticks.Length; i++) {
						// GetTickPixels(true) marks minor ticks with the sign bit, so the position
						// is the value with that bit cleared. Example: int.MinValue | 40 is a
						// minor tick at pixel 40.
						int pos = ticks[i] & int.MaxValue;
						bool isMinor = (ticks[i] & int.MinValue) != 0;
						int tickColor = isMinor ? minorColor : color;
						int tickWidth = isMinor ? minorLineWidth : lineWidth;
						if (horizontal) {
							DrawHorizontalGridLine(plotTop + plotHeight - pos, tickColor, tickWidth, offsetX, offsetY);
						} else {
							DrawVerticalGridLine(plotLeft + pos, tickColor, tickWidth, offsetX, offsetY);
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws layers in reverse list order, choosing those on one side of gridLayerOffset; each
		/// layer is drawn in exactly one of the two passes.
		/// </summary>
		internal void RenderLayers(bool front) {
			ApplyClipRect();
			for (int i = layers.Count - 1; i >= 0; i--) {
				Layer layer = (Layer) layers[i];
				// The comparison binds before ^, so the back pass (front false) draws layers with
				// index at or above layers.Count - gridLayerOffset and the front pass draws the
				// rest; with offset 0 every layer is drawn in the front pass.
				if (gridLayerOffset + i >= layers.Count ^ front) {
					layer.renderTo();
				}
			}
			ResetClipRect();
			// After the front pass every layer gets onBeforeRender, again in reverse order.
			if (front) {
				for (int i = layers.Count - 1; i >= 0; i--) {
					((Layer) layers[i]).onBeforeRender();
				}
			}
		}

		/// <summary>
		/// Returns null when clipping is disabled; otherwise the plot box grown by the padding on
		/// all sides and by the 3D depth at the top and right.
		/// </summary>
		internal int[] GetClipRect() {
			if (clipPadding >= 1073741823) {
				return null;
			}
			return new int[] {
				plotLeft - clipPadding,
				plotTop - depthY - clipPadding,
				plotLeft + plotWidth + depthX + clipPadding,
				plotTop + plotHeight + clipPadding
			};
		}

		private void ApplyClipRect() {
			int[] rect = GetClipRect();
			if (rect != null) {
				drawArea.setClipRect(rect[0], rect[1], rect[2], rect[3]);
			}
		}

		/// <summary>
		/// Resets only when ApplyClipRect could have set a clip, using the same threshold as
		/// GetClipRect.
		/// </summary>
		private void ResetClipRect() {
			if (clipPadding < 1073741823) {
				drawArea.setClipRect(0, 0, int.MaxValue, int.MaxValue);
			}
		}

		internal void MoveLayerBefore(Layer layer, Layer reference) {
			// A reference not in the list gives IndexOf -1, clamped to 0, so the layer moves to
			// the front of the list.
			MoveLayer(layer, System.Math.Max(0, layers.IndexOf(reference)));
		}

		internal void MoveLayerAfter(Layer layer, Layer reference) {
			// A missing reference gives position 0 here, which is replaced by layers.Count so the
			// layer moves to the end.
			int position = layers.IndexOf(reference) + 1;
			if (position <= 0) {
				position = layers.Count;
			}
			MoveLayer(layer, position);
		}

		/// <summary>
		/// Does nothing for a layer not in the list or already at the target index.
		/// </summary>
		private void MoveLayer(Layer layer, int position) {
			int current = layers.IndexOf(layer);
			if (current >= 0 && position != current) {
				layers.RemoveAt(current);
				// Removing first shifts later items down by one, so a forward target is reduced by
				// one. Example: [A,B,C], move A to 3: remove gives [B,C], insert at 2 gives
				// [B,C,A].
				layers.Insert(position - ((position > current) ? 1 : 0), layer);
			}
		}

		/// <summary>
		/// Draws the outline, then lays out every axis title and draws the axes with labels; it
		/// expects RenderPlotBox to have drawn the grid.
		/// </summary>
		internal void RenderBorder() {
			int color = (borderEdgeColor == -1) ? ((originFlags == 0) ? (-65535) : (-16777216)) : borderEdgeColor;
			if (depthX != 0 || depthY != 0) {
				// With depth, draws the back face's right edge, the front left and bottom edges,
				// and the diagonal joining the bottom-right corners.
				drawArea.line((double) (plotLeft + depthX + plotWidth), (double) (plotTop + plotHeight - depthY), (double) (plotLeft + depthX + plotWidth), (double) (plotTop - depthY), color);
				drawArea.line((double) plotLeft, (double) (plotTop + plotHeight), (double) plotLeft, (double) plotTop, color);
				drawArea.line((double) plotLeft, (double) (plotTop + plotHeight), (double) (plotLeft + plotWidth), (double) (plotTop + plotHeight), color);
				drawArea.line((double) (plotLeft + plotWidth), (double) (plotTop + plotHeight), (double) (plotLeft + depthX + plotWidth), (double) (plotTop - depthY + plotHeight), color);
			} else {
				drawArea.rect(plotLeft, plotTop + plotHeight, plotLeft + plotWidth, plotTop, color, -16777216);
			}
			for (int i = axes.Count - 1; i >= 0; i--) {
				GetAxis(i).LayoutTitle();
			}
			DrawAxes(true, depthX, depthY);
		}

		/// <summary>
		/// Extra axes first in descending index order, then right, left, top and bottom base axes.
		/// </summary>
		private void DrawAxes(bool drawLabels, int offsetX, int offsetY) {
			for (int index = axes.Count - 1; index >= 4; index--) {
				DrawAxis(GetAxis(index), drawLabels, offsetX, offsetY);
			}
			DrawAxis(GetRightAxis(), drawLabels, offsetX, offsetY);
			DrawAxis(GetLeftAxis(), drawLabels, offsetX, offsetY);
			DrawAxis(GetTopAxis(), drawLabels, offsetX, offsetY);
			DrawAxis(GetBottomAxis(), drawLabels, offsetX, offsetY);
		}

		/// <summary>
		/// The axis's side code decides whether it is drawn along the width (codes 6 and 4) or the
		/// height (8 and 2); codes 6 and 8 pass drawLabels for both flags, while 4 and 2 pass false
		/// for the second. Other codes draw nothing.
		/// </summary>
		private void DrawAxis(Axis axis, bool drawLabels, int offsetX, int offsetY) {
			switch (axis.GetTickWidth()) {
			case 6:
				axis.DrawHorizontalLayerWithFlags(plotLeft, plotTop + plotHeight, plotWidth, offsetX, offsetY, drawLabels, drawLabels);
				return;
			case 4:
				axis.DrawHorizontalLayerWithFlags(plotLeft, plotTop + plotHeight, plotWidth, offsetX, offsetY, drawLabels, false);
				return;
			case 8:
				axis.DrawLayerWithFlags(plotLeft, plotTop + plotHeight, plotHeight, offsetX, offsetY, drawLabels, drawLabels);
				return;
			case 2:
				axis.DrawLayerWithFlags(plotLeft, plotTop + plotHeight, plotHeight, offsetX, offsetY, drawLabels, false);
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Axes for which HasLabelTable is true run along the plot height (see LayoutLayers), yet
		/// their zones are drawn with DrawHorizontalZones over plotWidth; the others use
		/// DrawVerticalZones over plotHeight.
		/// </summary>
		private void DrawAxisBackground(Axis axis) {
			if (axis.HasLabelTable()) {
				axis.DrawHorizontalZones(plotLeft, plotTop + plotHeight, plotWidth, depthX, depthY);
			} else {
				axis.DrawVerticalZones(plotLeft, plotTop + plotHeight, plotHeight, depthX, depthY);
			}
		}

		/// <summary>
		/// The four base-axis getters return fixed indices 2, 3, 0 and 1; side placement is decided
		/// only by the side accessors.
		/// </summary>
		internal Axis GetPrimaryXAxis() {
			return GetAxis(2);
		}

		internal Axis GetSecondaryXAxis() {
			return GetAxis(3);
		}

		internal Axis GetPrimaryYAxis() {
			return GetAxis(0);
		}

		internal Axis GetSecondaryYAxis() {
			return GetAxis(1);
		}

		/// <summary>
		/// Each orientation setter reapplies side codes to the base axes so the axes pick up the
		/// new layout.
		/// </summary>
		internal void SetSwapXAxes(bool swap) {
			swapXAxes = swap;
			UpdateAxisAlignment();
		}

		internal void SetSwapYAxes(bool swap) {
			swapYAxes = swap;
			UpdateAxisAlignment();
		}

		internal void SetVerticalMode(bool vertical) {
			verticalMode = vertical;
			UpdateAxisAlignment();
		}

		internal void SetExpandFlags(int originFlags, int symmetryFlags) {
			this.originFlags = originFlags;
			this.symmetryFlags = symmetryFlags;
		}

		/// <summary>
		/// Once layout has run, moving the plot re-runs LayoutPlot so layer geometry and origin
		/// axes follow the new box; before that it only stores the values.
		/// </summary>
		public virtual void setPos(int x, int y, int width, int height) {
			plotLeft = x;
			plotTop = y;
			plotWidth = width;
			plotHeight = height;
			if (layoutDone) {
				LayoutPlot();
			}
		}

		public virtual int getLeftX() {
			return plotLeft;
		}

		public virtual int getTopY() {
			return plotTop;
		}

		public virtual int getWidth() {
			return plotWidth;
		}

		public virtual int getHeight() {
			return plotHeight;
		}

		public virtual int getRightX() {
			return getLeftX() + getWidth();
		}

		public virtual int getBottomY() {
			return getTopY() + getHeight();
		}

		/// <summary>
		/// With verticalMode false the primary Y axis maps values horizontally from plotLeft; in
		/// vertical mode it maps them upward from the bottom edge.
		/// </summary>
		internal double PrimaryValueToPixel(double value) {
			if (!verticalMode) {
				return (double) plotLeft + GetPrimaryYAxis().ToPixelValue(value);
			}
			return (double) plotTop + (double) plotHeight - GetPrimaryYAxis().ToPixelValue(value);
		}

		/// <summary>
		/// Opposite orientation to PrimaryValueToPixel; a null axis means the primary X axis.
		/// </summary>
		internal double ValueToPixel(double value, Axis axis) {
			axis = ((axis == null) ? GetPrimaryXAxis() : axis);
			if (!verticalMode) {
				return (double) plotTop + (double) plotHeight - axis.ToPixelValue(value);
			}
			return (double) plotLeft + axis.ToPixelValue(value);
		}

		internal double ScaleToPrimaryRange(double pixel) {
			Axis axis = GetPrimaryYAxis();
			double minValue = axis.getMinValue();
			double maxValue = axis.getMaxValue();
			// Inverts PrimaryValueToPixel by interpolating between the pixels of the axis minimum
			// and maximum; alignment 4 selects geometric interpolation.
			return Interpolate(pixel, PrimaryValueToPixel(minValue), PrimaryValueToPixel(maxValue), minValue, maxValue, axis.GetAlignment() == 4);
		}

		internal double PixelToValue(double pixel, Axis axis) {
			axis = ((axis == null) ? GetPrimaryXAxis() : axis);
			double minValue = axis.getMinValue();
			double maxValue = axis.getMaxValue();
			return Interpolate(pixel, ValueToPixel(minValue, axis), ValueToPixel(maxValue, axis), minValue, maxValue, axis.GetAlignment() == 4);
		}

		/// <summary>
		/// Maps a pixel to a value through the start/end pixel pair. Example: pixel 150 between 100
		/// and 200 on 0-50 gives ratio 0.5 and 25; on a 1-100 geometric scale the same ratio gives
		/// 10. A zero-length pixel span returns the midpoint only if the pixel matches, otherwise
		/// 1.7E+308.
		/// </summary>
		private double Interpolate(double pixel, double startPixel, double endPixel, double startValue, double endValue, bool logScale) {
			double ratio = 0.5;
			if (endPixel != startPixel) {
				ratio = (pixel - startPixel) / (endPixel - startPixel);
			} else if (pixel != endPixel) {
				return 1.7E+308;
			}
			if (!logScale) {
				return ratio * (endValue - startValue) + startValue;
			}
			return System.Math.Pow(endValue / startValue, ratio) * startValue;
		}

		/// <summary>
		/// Horizontal bands are the default; passing false switches to vertical bands in
		/// RenderBackground.
		/// </summary>
		public virtual void setAltBgColor(bool horizontal, int color1, int color2, int edgeColor) {
			verticalBands = !horizontal;
			backgroundColor = color1;
			alternateBackgroundColor = color2;
			borderEdgeColor = edgeColor;
		}

		public virtual void setAltBgColor(bool horizontal, int color1, int color2) {
			setAltBgColor(horizontal, color1, color2, -1);
		}

		public virtual void setBackground(int color, int altBgColor, int edgeColor) {
			setAltBgColor(true, color, altBgColor, edgeColor);
		}

		public virtual void setBackground(int color, int altBgColor) {
			setBackground(color, altBgColor, -1);
		}

		/// <summary>
		/// Passing -1 as the alternate color selects a single solid fill.
		/// </summary>
		public virtual void setBackground(int color) {
			setBackground(color, -1, -1);
		}

		public virtual void set4QBgColor(int Q1Color, int Q2Color, int Q3Color, int Q4Color, int edgeColor) {
			// Combines four quadrant colors into one zone color split at 0.0 on both axes using
			// the chart's zone helpers, with no alternate color.
			int color = chart.xZoneColor(0.0, chart.yZoneColor(0.0, Q3Color, Q2Color), chart.yZoneColor(0.0, Q4Color, Q1Color));
			setBackground(color, -1, edgeColor);
		}

		public virtual void set4QBgColor(int Q1Color, int Q2Color, int Q3Color, int Q4Color) {
			set4QBgColor(Q1Color, Q2Color, Q3Color, Q4Color, -1);
		}

		/// <summary>
		/// Alignment outside 1-9 makes RenderBackground tile the image.
		/// </summary>
		public virtual void setBackground(string img, int align) {
			backgroundImage = img;
			backgroundImageAlign = align;
		}

		public virtual void setBackground(string img) {
			setBackground(img, 5);
		}

		public virtual void setBackground2(string img, int align) {
			setBackground(img, align);
		}

		public virtual void setBackground2(string img) {
			setBackground(img);
		}

		public virtual void setGridColor(int hGridColor, int vGridColor, int minorHGridColor, int minorVGridColor) {
			horizontalGridColor = hGridColor;
			verticalGridColor = vGridColor;
			minorHorizontalGridColor = minorHGridColor;
			minorVerticalGridColor = minorVGridColor;
		}

		public virtual void setGridColor(int hGridColor, int vGridColor, int minorHGridColor) {
			setGridColor(hGridColor, vGridColor, minorHGridColor, -1);
		}

		public virtual void setGridColor(int hGridColor, int vGridColor) {
			setGridColor(hGridColor, vGridColor, -1, -1);
		}

		/// <summary>
		/// With only one color, vertical lines are set to the no-draw value and both minor colors
		/// inherit.
		/// </summary>
		public virtual void setGridColor(int hGridColor) {
			setGridColor(hGridColor, -16777216, -1, -1);
		}

		public virtual void setGridWidth(int hGridWidth, int vGridWidth, int minorHGridWidth, int minorVGridWidth) {
			horizontalGridWidth = hGridWidth;
			verticalGridWidth = vGridWidth;
			minorHorizontalGridWidth = minorHGridWidth;
			minorVerticalGridWidth = minorVGridWidth;
		}

		public virtual void setGridWidth(int hGridWidth, int vGridWidth, int minorHGridWidth) {
			setGridWidth(hGridWidth, vGridWidth, minorHGridWidth, -1);
		}

		public virtual void setGridWidth(int hGridWidth, int vGridWidth) {
			setGridWidth(hGridWidth, vGridWidth, -1, -1);
		}

		/// <summary>
		/// The -1 widths make vertical and minor lines inherit, so one value sets every grid line
		/// width.
		/// </summary>
		public virtual void setGridWidth(int hGridWidth) {
			setGridWidth(hGridWidth, -1, -1, -1);
		}

		/// <summary>
		/// Null arguments keep the current grid axis, so a previously set grid axis cannot be
		/// cleared through this method.
		/// </summary>
		public virtual void setGridAxis(Axis xGridAxis, Axis yGridAxis) {
			if (xGridAxis != null) {
				gridXAxis = xGridAxis;
			}
			if (yGridAxis != null) {
				gridYAxis = yGridAxis;
			}
		}

		/// <summary>
		/// Sets the offset so layers from the reference's index onward fall into the back pass of
		/// RenderLayers. Example: 4 layers, reference at index 1, offset 3. A null or absent layer
		/// resets the offset to 0.
		/// </summary>
		public virtual void moveGridBefore(Layer layer) {
			if (layer != null) {
				int index = layers.IndexOf(layer);
				if (index >= 0) {
					gridLayerOffset = layers.Count - index;
					return;
				}
			}
			gridLayerOffset = 0;
		}

		public virtual void moveGridBefore() {
			moveGridBefore(null);
		}

		internal void SetClipPadding(int padding) {
			clipPadding = padding;
		}

		/// <summary>
		/// Fits the plot width between left and right after reserving the side axes' thickness and
		/// the 3D depth. If the room is below minSize, the bounds are pushed outward in proportion
		/// to each axis's thickness. Example: 0-100, minSize 80, depthX 10, thicknesses 20/10: room
		/// 60, shortage 20 split 13/7, plotLeft 7, width 80.
		/// </summary>
		private void LayoutHorizontal(int left, int right, int minSize) {
			if (left < right) {
				minSize = System.Math.Max(1, minSize);
				int leftThickness = GetLeftAxis().getThickness();
				int rightThickness = GetRightAxis().getThickness();
				int shortage = minSize - (right - left - System.Math.Abs(depthX) - leftThickness - rightThickness);
				if (shortage > 0) {
					// With zero thickness on both sides the shortage is split evenly, which also
					// avoids dividing by zero.
					int leftExtra = (leftThickness + rightThickness == 0) ? (shortage / 2) : (shortage * leftThickness / (leftThickness + rightThickness));
					int rightExtra = shortage - leftExtra;
					left -= leftExtra;
					right += rightExtra;
				}
				plotLeft = left + leftThickness + System.Math.Max(0, -depthX);
				int plotRight = right - rightThickness - System.Math.Max(0, depthX);
				// Width never drops below 1.
				plotWidth = System.Math.Max(1, plotRight - plotLeft);
			}
		}

		/// <summary>
		/// Same fitting as LayoutHorizontal along y, with positive depthY reserving space at the
		/// top and negative depthY at the bottom.
		/// </summary>
		private void LayoutVertical(int top, int bottom, int minSize) {
			if (top < bottom) {
				minSize = System.Math.Max(1, minSize);
				int topThickness = GetTopAxis().getThickness();
				int bottomThickness = GetBottomAxis().getThickness();
				int shortage = minSize - (bottom - top - System.Math.Abs(depthY) - topThickness - bottomThickness);
				if (shortage > 0) {
					int topExtra = (topThickness + bottomThickness == 0) ? (shortage / 2) : (shortage * topThickness / (topThickness + bottomThickness));
					int bottomExtra = shortage - topExtra;
					top -= topExtra;
					bottom += bottomExtra;
				}
				plotTop = top + topThickness + System.Math.Max(0, depthY);
				int plotBottom = bottom - bottomThickness - System.Math.Max(0, -depthY);
				plotHeight = System.Math.Max(1, plotBottom - plotTop);
			}
		}

		/// <summary>
		/// The first LayoutPlot fixes 3D depth and axis ranges, and so the thickness the fit needs;
		/// the second updates layer and axis geometry for the new box.
		/// </summary>
		internal void ApplyLayout(int left, int top, int right, int bottom, int minWidth, int minHeight) {
			LayoutPlot();
			LayoutHorizontal(left, right, minWidth);
			LayoutVertical(top, bottom, minHeight);
			LayoutPlot();
		}

		/// <summary>
		/// New layers go just in front of the grid-split point, clamped to the list bounds, so with
		/// offset 0 they are appended.
		/// </summary>
		internal Layer AddLayer(Layer layer) {
			layers.Insert(Charting.MathUtil.Clamp(0, layers.Count - gridLayerOffset, layers.Count), layer);
			addedLayers.Add(layer);
			// The index passed is the list count after insertion minus one, not necessarily the
			// slot the layer was inserted at.
			layer.initialize(layers.Count - 1, chart, drawArea, formatter);
			return layer;
		}

		/// <summary>
		/// Index is checked against the current layer count before reading the added-order list.
		/// </summary>
		internal Layer GetAddedLayer(int index) {
			if (index >= layers.Count) {
				return null;
			}
			return (Layer) addedLayers[index];
		}

		/// <summary>
		/// Index 0 is the last layer in the list.
		/// </summary>
		internal Layer GetLayerFromTop(int index) {
			if (index >= layers.Count) {
				return null;
			}
			return (Layer) layers[layers.Count - index - 1];
		}

		internal int GetLayerCount() {
			return layers.Count;
		}

		internal void ResetLayers() {
			for (int i = 0; i < layers.Count; i++) {
				((Layer) layers[i]).prepareDataSets();
			}
		}

		/// <summary>
		/// Always refreshes layer geometry and origin axes; the scaling block runs only until
		/// layoutDone is set.
		/// </summary>
		internal void LayoutPlot() {
			LayoutLayers();
			if (!layoutDone) {
				// layoutMode 1 makes axes that take the primary mode behave as mode 0, and
				// layoutMode 3 does the same for axes that take the secondary mode.
				int primaryMode = (layoutMode == 1) ? 0 : layoutMode;
				int secondaryMode = (layoutMode == 3) ? 0 : layoutMode;
				// Unless layoutMode is 4, origin bit 1 forces primary-mode axes to mode 2 (except
				// mode 3) and origin bit 2 forces secondary-mode axes to mode 2.
				if (layoutMode != 4) {
					if (primaryMode != 3 && (originFlags & 1) != 0) {
						primaryMode = 2;
					}
					if ((originFlags & 2) != 0) {
						secondaryMode = 2;
					}
				}
				for (int i = 0; i < axes.Count; i++) {
					Axis axis = GetAxis(i);
					// An axis uses the primary mode when HasLabelTable differs from verticalMode,
					// and the secondary mode otherwise.
					switch (axis.HasLabelTable() ^ verticalMode ? primaryMode : secondaryMode) {
					case 1:
					case 2:
						axis.SetAutoScaleLimits(0.05, 0.05, 0.25);
						break;
					case 3:
						axis.SetAutoScaleLimits(0.1, 0.1, 0.0);
						break;
					case 4:
						axis.SetAutoScaleLimits(0.0, 0.0, 0.0);
						break;
					default:
						if (axis.HasLabelTable() ^ verticalMode) {
							axis.SetAutoScaleLimits(0.1, 0.1, 0.8);
						} else {
							axis.SetAutoScaleLimits(0.0, 0.0, 0.0);
						}
						break;
					}
				}
				// Start empty (min above max); with no layers the ranges stay inverted and the
				// symmetry checks below skip them.
				double yMin = 1.69E+308;
				double yMax = -1.69E+308;
				bool allHaveRange = true;
				double xMin = 1.69E+308;
				double xMax = -1.69E+308;
				double x2Min = 1.69E+308;
				double x2Max = -1.69E+308;
				bool xStacked = false;
				bool x2Stacked = false;
				for (int i = 0; i < layers.Count; i++) {
					Layer layer = (Layer) layers[i];
					yMin = System.Math.Min(yMin, layer.getMinValue2());
					yMax = System.Math.Max(yMax, layer.getMaxValue2());
					if (!layer.hasDataRange()) {
						allHaveRange = false;
					}
					// The first layer stacked on the axis replaces the running range and ends
					// accumulation for that axis.
					if (!xStacked) {
						if (layer.isStackedOnAxis(GetPrimaryXAxis())) {
							xStacked = true;
							xMin = layer.combineAxisMin(GetPrimaryXAxis());
							xMax = layer.combineAxisMax(GetPrimaryXAxis());
						} else {
							xMin = System.Math.Min(xMin, layer.combineAxisMin(GetPrimaryXAxis()));
							xMax = System.Math.Max(xMax, layer.combineAxisMax(GetPrimaryXAxis()));
						}
					}
					if (!x2Stacked) {
						if (layer.isStackedOnAxis(GetSecondaryXAxis())) {
							x2Stacked = true;
							x2Min = layer.combineAxisMin(GetSecondaryXAxis());
							x2Max = layer.combineAxisMax(GetSecondaryXAxis());
						} else {
							x2Min = System.Math.Min(x2Min, layer.combineAxisMin(GetSecondaryXAxis()));
							x2Max = System.Math.Max(x2Max, layer.combineAxisMax(GetSecondaryXAxis()));
						}
					}
				}
				// Joint symmetry: both X and Y ranges become ±extent, where extent is the largest
				// absolute bound of the two. Example: x -2..6, y -1..4 gives extent 6 and ±6 for
				// both.
				if ((symmetryFlags & 16) != 0 || (symmetryFlags & 32) != 0) {
					double extent = System.Math.Max(System.Math.Abs(System.Math.Min(yMin, xMin)), System.Math.Abs(System.Math.Max(yMax, xMax)));
					if (xMin <= xMax && ((symmetryFlags & 16) != 0 || xMin * xMax < 0.0)) {
						xMax = extent;
						xMin = -xMax;
					}
					if (yMin <= yMax && ((symmetryFlags & 16) != 0 || yMin * yMax < 0.0)) {
						yMax = extent;
						yMin = -yMax;
					}
				}
				// Y-only symmetry. Example: y -3..5 with bit 2 spans zero, so it becomes -5..5;
				// 1..5 stays unchanged unless bit 1 is set.
				if (((symmetryFlags & 1) != 0 || (symmetryFlags & 2) != 0) && yMin <= yMax && ((symmetryFlags & 1) != 0 || yMin * yMax < 0.0)) {
					yMax = System.Math.Max(System.Math.Abs(yMin), System.Math.Abs(yMax));
					yMin = -yMax;
				}
				if (((symmetryFlags & 4) != 0 || (symmetryFlags & 8) != 0) && xMin <= xMax && ((symmetryFlags & 4) != 0 || xMin * xMax < 0.0)) {
					xMax = System.Math.Max(System.Math.Abs(xMin), System.Math.Abs(xMax));
					xMin = -xMax;
				}
				ScaleYAxes(allHaveRange, yMin, yMax);
				ScaleXAxis(GetPrimaryXAxis(), xStacked, xMin, xMax);
				ScaleXAxis(GetSecondaryXAxis(), x2Stacked, x2Min, x2Max);
				ScaleExtraAxes(yMin, yMax);
				// Tick syncing runs after every axis has a range, because it may read other axes'
				// scales.
				SyncAllTicks();
				layoutDone = true;
			}
			// Runs on every call so origin axes follow any change in plot position or size.
			PositionAxesAtOrigin();
		}

		internal void RefreshLayout() {
			LayoutPlot();
			ApplyLayerColors();
		}

		/// <summary>
		/// Gives each side its position code (bottom 2, top 8, left 4, right 6), the same codes
		/// DrawAxis and LayoutLayers read back through GetTickWidth.
		/// </summary>
		private void UpdateAxisAlignment() {
			GetBottomAxis().DrawTickMarks(2);
			GetTopAxis().DrawTickMarks(8);
			GetLeftAxis().DrawTickMarks(4);
			GetRightAxis().DrawTickMarks(6);
		}

		/// <summary>
		/// Lays layers out one after another, each offset by the 3D depth accumulated so far, so
		/// later layers sit further back.
		/// </summary>
		private void LayoutLayers() {
			depthX = 0;
			depthY = 0;
			for (int i = 0; i < layers.Count; i++) {
				Layer layer = (Layer) layers[i];
				layer.computeBarLayout(plotLeft + depthX, plotTop - depthY, plotWidth, plotHeight, verticalMode);
				depthX += layer.getPrimaryExtent();
				depthY += layer.getSecondaryExtent();
			}
			for (int i = 0; i < axes.Count; i++) {
				Axis axis = GetAxis(i);
				// Anchors each axis at its side; top and right axes use the back-face corner so
				// they sit behind the 3D depth.
				switch (axis.GetTickWidth()) {
				case 2:
					axis.SetTickFlags(plotLeft, plotTop + plotHeight);
					break;
				case 8:
					axis.SetTickFlags(plotLeft + depthX, plotTop - depthY);
					break;
				case 4:
					axis.SetTickFlags(plotLeft, plotTop + plotHeight);
					break;
				case 6:
					axis.SetTickFlags(plotLeft + plotWidth + depthX, plotTop + plotHeight - depthY);
					break;
				}
				// HasLabelTable axes get the plot height as length, the others the width.
				axis.setLength(axis.HasLabelTable() ? plotHeight : plotWidth);
			}
		}

		/// <summary>
		/// First shares indent settings between the two Y axes when only one is set, then picks
		/// which axis leads.
		/// </summary>
		private void ScaleYAxes(bool hasRange, double minValue, double maxValue) {
			if (GetPrimaryYAxis().GetIndent() == -1 && GetSecondaryYAxis().GetIndent() != -1) {
				GetPrimaryYAxis().setIndent(GetSecondaryYAxis().GetIndent() == 1);
			}
			if (GetSecondaryYAxis().GetIndent() == -1 && GetPrimaryYAxis().GetIndent() != -1) {
				GetSecondaryYAxis().setIndent(GetPrimaryYAxis().GetIndent() == 1);
			}
			int primaryMode = GetPrimaryYAxis().GetLayoutMode();
			int secondaryMode = GetSecondaryYAxis().GetLayoutMode();
			GetPrimaryYAxis().SetSyncFlag(primaryMode != 0);
			GetSecondaryYAxis().SetSyncFlag(secondaryMode != 0);
			// Mode 2 widens the data range with each such axis's current range, and those axes are
			// then given the merged range.
			if (primaryMode == 2) {
				minValue = System.Math.Min(minValue, System.Math.Min(GetPrimaryYAxis().getMinValue(), GetPrimaryYAxis().getMaxValue()));
				maxValue = System.Math.Max(maxValue, System.Math.Max(GetPrimaryYAxis().getMinValue(), GetPrimaryYAxis().getMaxValue()));
			}
			if (secondaryMode == 2) {
				minValue = System.Math.Min(minValue, System.Math.Min(GetSecondaryYAxis().getMinValue(), GetSecondaryYAxis().getMaxValue()));
				maxValue = System.Math.Max(maxValue, System.Math.Max(GetSecondaryYAxis().getMinValue(), GetSecondaryYAxis().getMaxValue()));
			}
			if (primaryMode == 2) {
				GetPrimaryYAxis().SetValueRange(minValue, maxValue);
			}
			if (secondaryMode == 2) {
				GetSecondaryYAxis().SetValueRange(minValue, maxValue);
			}
			// When the secondary axis is in mode 0, 6 or 7, the primary is scaled first and,
			// except in modes 6 and 7, the secondary copies its final range; otherwise the same
			// happens the other way round, and if neither applies both scale independently.
			switch (secondaryMode) {
			case 0:
			case 6:
			case 7:
				if (primaryMode == 0 && hasRange) {
					GetPrimaryYAxis().SetValueRange(minValue, maxValue);
				}
				ScaleAxis(GetPrimaryYAxis(), false, minValue, maxValue);
				if (secondaryMode != 6 && secondaryMode != 7) {
					GetSecondaryYAxis().setLinearScale(GetPrimaryYAxis().getMinValue(), GetPrimaryYAxis().getMaxValue(), 1.7E+308);
				}
				ScaleAxis(GetSecondaryYAxis(), false, minValue, maxValue);
				return;
			}
			switch (primaryMode) {
			case 0:
			case 6:
			case 7:
				ScaleAxis(GetSecondaryYAxis(), false, minValue, maxValue);
				if (primaryMode != 6 && primaryMode != 7) {
					GetPrimaryYAxis().setLinearScale(GetSecondaryYAxis().getMinValue(), GetSecondaryYAxis().getMaxValue(), 1.7E+308);
				}
				ScaleAxis(GetPrimaryYAxis(), false, minValue, maxValue);
				return;
			}
			ScaleAxis(GetPrimaryYAxis(), false, minValue, maxValue);
			ScaleAxis(GetSecondaryYAxis(), false, minValue, maxValue);
		}

		/// <summary>
		/// Enables syncing only when there is a valid (non-inverted) data range.
		/// </summary>
		private void ScaleXAxis(Axis axis, bool stacked, double minValue, double maxValue) {
			if (stacked) {
				PrepareStackedAxis(axis);
			}
			axis.SetSyncFlag(minValue <= maxValue);
			ScaleAxis(axis, true, minValue, maxValue);
		}

		/// <summary>
		/// For axes in mode 0 or 1 with IsDateAxis true, a range crossing zero drops its smaller
		/// side, and a zero bound is replaced by a small value moved toward the layers' data.
		/// Example: -2..8 gives 0..8, then min 0.0008, lowered to any smaller positive minimum from
		/// the layers.
		/// </summary>
		private void ScaleAxis(Axis axis, bool useAxisData, double minValue, double maxValue) {
			int mode = axis.GetLayoutMode();
			if ((mode == 0 || mode == 1) && axis.IsDateAxis()) {
				if (minValue < 0.0 && maxValue > 0.0) {
					if (maxValue >= -minValue) {
						minValue = 0.0;
					} else {
						maxValue = 0.0;
					}
				}
				if (minValue == 0.0) {
					minValue = maxValue / 10000.0;
					for (int i = 0; i < layers.Count; i++) {
						Layer layer = (Layer) layers[i];
						minValue = System.Math.Min(minValue, useAxisData ? layer.combineAxisPosMin(axis) : layer.getMinPositive());
					}
				} else if (maxValue == 0.0) {
					maxValue = minValue / 10000.0;
					for (int i = 0; i < layers.Count; i++) {
						Layer layer = (Layer) layers[i];
						maxValue = System.Math.Max(maxValue, useAxisData ? layer.combineAxisNegMax(axis) : layer.getMaxNegative());
					}
				}
			}
			axis.LayoutAxis(minValue, maxValue);
		}

		/// <summary>
		/// Stacked axes in mode 0 get zero auto-scale margins and, when no format is set, a default
		/// label format.
		/// </summary>
		private void PrepareStackedAxis(Axis axis) {
			if (axis.GetLayoutMode() == 0) {
				axis.setAutoScale(0.0, 0.0, 0.0);
			}
			if (Charting.MathUtil.IsNullOrEmpty(axis.GetFirstFormat())) {
				axis.setLabelFormat(Charting.StringTable.GetMessage(36629));
			}
		}

		/// <summary>
		/// Extra axes are scaled one of two ways: those whose orientation matches the X axes get
		/// ranges from layer data like the X axes, the others follow the primary Y axis range when
		/// in mode 0 and inherit its indent.
		/// </summary>
		private void ScaleExtraAxes(double minValue, double maxValue) {
			for (int i = 4; i < axes.Count; i++) {
				Axis axis = GetAxis(i);
				if (verticalMode ^ axis.HasLabelTable()) {
					double axisMin = 1.7E+308;
					double axisMax = -1.7E+308;
					for (int j = 0; j < layers.Count; j++) {
						Layer layer = (Layer) layers[j];
						if (layer.isStackedOnAxis(axis)) {
							PrepareStackedAxis(axis);
							// A stacked layer replaces the range gathered so far and stops the
							// scan.
							axisMin = layer.combineAxisMin(axis);
							axisMax = layer.combineAxisMax(axis);
							break;
						}
						axisMin = System.Math.Min(axisMin, layer.combineAxisMin(axis));
						axisMax = System.Math.Max(axisMax, layer.combineAxisMax(axis));
					}
					ScaleAxis(axis, true, axisMin, axisMax);
				} else {
					if (axis.GetLayoutMode() == 0) {
						axis.setLinearScale(GetPrimaryYAxis().getMinValue(), GetPrimaryYAxis().getMaxValue(), 1.7E+308);
					}
					if (GetPrimaryYAxis().GetIndent() != -1 && axis.GetIndent() == -1) {
						axis.setIndent(GetPrimaryYAxis().GetIndent() == 1);
					}
					ScaleAxis(axis, false, minValue, maxValue);
				}
			}
		}

		private void SyncAllTicks() {
			for (int i = 0; i < axes.Count; i++) {
				GetAxis(i).SyncTicks();
			}
		}

		/// <summary>
		/// Moves the chosen primary axes so they cross at the origin value, then limits their
		/// labels so they avoid the crossing axis and any opposite-side labels.
		/// </summary>
		private void PositionAxesAtOrigin() {
			if (originFlags != 0) {
				Axis horizontalAxis = verticalMode ? GetPrimaryXAxis() : GetPrimaryYAxis();
				Axis verticalAxis = verticalMode ? GetPrimaryYAxis() : GetPrimaryXAxis();
				double verticalOrigin = GetOriginValue(verticalAxis.getMinValue(), verticalAxis.getMaxValue());
				double horizontalOrigin = GetOriginValue(horizontalAxis.getMinValue(), horizontalAxis.getMaxValue());
				int originY = (int) Charting.MathUtil.Round(verticalMode ? PrimaryValueToPixel(verticalOrigin) : ValueToPixel(verticalOrigin, GetPrimaryXAxis()));
				int originX = (int) Charting.MathUtil.Round(verticalMode ? ValueToPixel(horizontalOrigin, GetPrimaryXAxis()) : PrimaryValueToPixel(horizontalOrigin));
				// Bit 1 moves the horizontally drawn axis and bit 2 the vertical one; in vertical
				// mode the roles of the bits swap.
				bool moveHorizontal = (originFlags & ((!verticalMode) ? 1 : 2)) != 0;
				bool moveVertical = (originFlags & (verticalMode ? 1 : 2)) != 0;
				if (moveHorizontal) {
					// An origin at the top edge puts ticks on the top side; any other position
					// uses the bottom side.
					horizontalAxis.DrawTickMarks((originY == plotTop) ? 8 : 2);
					horizontalAxis.SetTickFlags(plotLeft, originY);
					// The label range is only set when the axis lies strictly inside the plot;
					// int.MaxValue marks an open end.
					if (originY != plotTop && originY != plotTop + plotHeight) {
						int labelStart = int.MaxValue;
						if (verticalAxis.HasLabels()) {
							if (moveVertical) {
								labelStart = originX;
							} else if (verticalAxis == GetLeftAxis()) {
								labelStart = plotLeft;
							} else {
								labelStart = plotLeft + plotWidth;
							}
						}
						int labelEnd = int.MaxValue;
						if (verticalAxis == GetLeftAxis()) {
							if (GetRightAxis().HasLabels()) {
								labelEnd = plotLeft + plotWidth;
							}
						} else if (GetLeftAxis().HasLabels()) {
							labelEnd = plotLeft;
						}
						horizontalAxis.SetLabelRange(labelStart, labelEnd);
					}
				}
				if (moveVertical) {
					verticalAxis.DrawTickMarks((originX == plotLeft + plotWidth) ? 6 : 4);
					verticalAxis.SetTickFlags(originX, plotTop + plotHeight);
					// Same label limiting as above, for a vertical axis that is not on the left or
					// right edge.
					if (originX != plotLeft && originX != plotLeft + plotWidth) {
						int labelStart = int.MaxValue;
						if (horizontalAxis.HasLabels()) {
							if (moveHorizontal) {
								labelStart = originY;
							} else if (horizontalAxis == GetBottomAxis()) {
								labelStart = plotTop + plotHeight;
							} else {
								labelStart = plotTop;
							}
						}
						int labelEnd = int.MaxValue;
						if (horizontalAxis == GetBottomAxis()) {
							if (GetTopAxis().HasLabels()) {
								labelEnd = plotTop;
							}
						} else if (GetBottomAxis().HasLabels()) {
							labelEnd = plotTop + plotHeight;
						}
						verticalAxis.SetLabelRange(labelStart, labelEnd);
					}
				}
			}
		}

		private void ApplyLayerColors() {
			for (int i = 0; i < layers.Count; i++) {
				((Layer) layers[i]).applyStaticColors();
			}
		}

		/// <summary>
		/// Returns null with no layers; a single layer's map is returned directly, even if null.
		/// Otherwise the non-null maps are joined in list order.
		/// </summary>
		internal string GetHTMLImageMap(string url, string queryFormat, string extraAttr, int offsetX, int offsetY) {
			if (layers.Count == 0) {
				return null;
			}
			if (layers.Count == 1) {
				return ((Layer) layers[0]).getHTMLImageMap(url, queryFormat, extraAttr, offsetX, offsetY);
			}
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			for (int i = 0; i < layers.Count; i++) {
				string imageMap = ((Layer) layers[i]).getHTMLImageMap(url, queryFormat, extraAttr, offsetX, offsetY);
				if (imageMap != null) {
					stringBuilder.Append(imageMap);
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Writes an axes array, a layers array in top-first order and an object with the plot
		/// position and size; property names come from the string table.
		/// </summary>
		internal void RenderTo(Charting.JsonWriter writer) {
			writer.WritePropertyName(Charting.StringTable.GetMessage(36646)).BeginArray();
			for (int i = 0; i < axes.Count; i++) {
				GetAxis(i).WriteMarkup(writer);
			}
			writer.EndArray();
			writer.WritePropertyName(Charting.StringTable.GetMessage(36655)).BeginArray();
			for (int i = 0; i < layers.Count; i++) {
				GetLayerFromTop(i).layoutAxisItems(writer);
			}
			writer.EndArray();
			writer.WritePropertyName(Charting.StringTable.GetMessage(36668)).BeginObject();
			writer.WriteProperty(Charting.StringTable.GetMessage(21454), getLeftX()).WriteProperty(Charting.StringTable.GetMessage(25637), getTopY()).WriteProperty(Charting.StringTable.GetMessage(36685), getWidth()).WriteProperty(Charting.StringTable.GetMessage(36688), getHeight());
			writer.EndObject();
		}

		/// <summary>
		/// Returns 0 when the range includes zero, otherwise the bound nearest zero. Example: 3..10
		/// gives 3, and -10..-2 gives -2.
		/// </summary>
		private double GetOriginValue(double minValue, double maxValue) {
			if (Charting.MathUtil.IsBetween(minValue, 0.0, maxValue)) {
				return 0.0;
			}
			if (minValue > 0.0) {
				return System.Math.Min(minValue, maxValue);
			}
			return System.Math.Max(minValue, maxValue);
		}
	}
}
