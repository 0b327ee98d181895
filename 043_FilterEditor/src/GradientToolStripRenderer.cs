/*
 * Paints ToolStrip, menu and drop-down surfaces with linear gradients by overriding
 * ToolStripRenderer hooks and routing them to virtual Draw methods that subclasses may replace.
 * The colour, angle and width fields declared here carry the defaults and are read at paint time,
 * so the setters in the other half take effect on the next repaint. For top-level menu items, the
 * drop-down direction is mapped to a SeverityLevel that DrawMenuItemSelection turns back into one
 * of four highlight layouts. OnRenderItemText uses the same direction to set the strip's text
 * orientation. Drop-down menus are made layered windows with menuOpacity as alpha whenever their
 * items paint, and the overrides that only call base keep the default behaviour.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
namespace FilterEditor
{
	public abstract partial class GradientToolStripRenderer : ToolStripRenderer
	{
		/// <summary>
		/// Backing fields for the properties in the other half of the class; the initialisers here
		/// give the look an instance has before any property is set.
		/// </summary>
		private int marginWidth = 0;
		private int checkGradientAngle;
		private int gradientAngle;
		private ToggleState itemBorderStyle;
		private Color menuBorderColor = Color.Black;
		private Color menuBorderShadowColor = Color.Gray;
		private int menuOpacity = 200;
		private Bitmap overflowArrowHorizontal;
		private Bitmap overflowArrowVertical;
		private int toolStripGradientAngle;
		private int sliderGradientAngle;
		private Bitmap comboArrow;
		private Color menuSelectedStartColor = Color.Gray;
		private Color menuSelectedEndColor = Color.Black;
		private Color menuPressedStartColor = Color.Gray;
		private Color menuPressedEndColor = Color.Black;
		/// <summary>
		/// No property in either half sets this field, so highlights are outlined in White.
		/// </summary>
		private Color menuSelectedBorderColor = Color.White;
		private int dropDownStripWidth = 25;
		private Color separatorColor = Color.Gray;
		private Color dropDownStartColor = Color.Black;
		private Color dropDownEndColor = Color.Gray;
		private Color buttonStartColor = Color.Gray;
		private Color buttonEndColor = Color.Black;
		private Color buttonBorderColor = Color.Black;
		private Color dropDownBorderEndColor = Color.Gray;
		private Color dropDownBorderStartColor = Color.Black;
		private Color checkStartColor = Color.Black;
		private Color checkEndColor = Color.White;
		private Rank imageStyle = Rank.Highest;
		private Color overflowColor = Color.Black;
		private Color overflowColorEnd = Color.Gray;
		private int overflowGradientAngle = 90;
		private Color overflowPressedStartColor = Color.White;
		private Color overflowPressedEndColor = Color.Gray;
		private int overflowPressedGradientAngle = 90;
		private Color overflowSelectedStartColor = Color.Gray;
		private Color overflowSelectedEndColor = Color.White;
		private int overflowSelectedGradientAngle = 90;
		private ReleaseChannel gripPaintMode = ReleaseChannel.Candidate;
		private Color gripStartColor = Color.Black;
		private Color gripEndColor = Color.Gray;
		private int gripGradientAngle = 90;
		private Color textColorEnabled = Color.White;
		private Color textColorDisabled = Color.Gray;
		private Color toolStripStartColor = Color.Black;
		private Color toolStripEndColor = Color.Gray;
		private Color sliderTextColor = Color.White;
		private Rank sliderTextStyle = Rank.Highest;
		private Color sliderStartColor = Color.Black;
		private Color sliderEndColor = Color.Gray;
		private bool showSliderText = true;
		private Color overflowButtonBorderColor = Color.Black;
		private Color arrowColor = Color.Black;
		private Color buttonCheckedStartColor = Color.Black;
		private int buttonCheckedGradientAngle = 90;
		private Color buttonNormalStartColor = Color.Black;
		private Color buttonCheckedEndColor = Color.Gray;
		private int buttonNormalGradientAngle = 90;
		private Color buttonNormalEndColor = Color.Gray;
		private int buttonGradientAngle = 90;
		private Color buttonPressedStartColor = Color.Gray;
		private Color buttonSelectedStartColor = Color.Gray;
		private Color tabStartColor = Color.Black;
		private Color buttonSelectedEndColor = Color.Black;
		private int buttonPressedGradientAngle = 90;
		private Color buttonPressedEndColor = Color.Gray;
		private Color buttonOutlineColor = Color.White;
		private Color tabSelectedStartColor = Color.Black;
		private Color tabSelectedEndColor = Color.Gray;
		private Color tabSelectedBorderColor = Color.White;
		private Color tabEndColor = Color.Gray;
		private Color tabBorderColor = Color.Black;
		

		/// <summary>
		/// The tab caption font family is read from StringPool entry 588 when the instance is
		/// created.
		/// </summary>
		private string tabFontName = StringPool.ReadString(588);
		private Color tabTextColor = Color.White;
		private int tabSelectedGradientAngle;
		private int tabGradientAngle;
		
		/// <summary>
		/// Takes the three arrow bitmaps from ToolStripImages and calls MakeTransparent on each
		/// before any paint uses them.
		/// </summary>
		public GradientToolStripRenderer()
		{
			comboArrow = ToolStripImages.ComboArrow;
			comboArrow.MakeTransparent();
			overflowArrowHorizontal = ToolStripImages.OverflowArrowHorizontal;
			overflowArrowHorizontal.MakeTransparent();
			overflowArrowVertical = ToolStripImages.OverflowArrowVertical;
			overflowArrowVertical.MakeTransparent();
		}
		protected override void OnRenderItemBackground(ToolStripItemRenderEventArgs e)
		{
			base.OnRenderItemBackground(e);
		}

		/// <summary>
		/// Regular buttons get only the selection outline from DrawButtonBorder; the base
		/// background is not drawn.
		/// </summary>
		protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
		{
			DrawButtonBorder(e);
		}

		protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
		{
			base.OnRenderDropDownButtonBackground(e);
		}

		protected override void OnRenderLabelBackground(ToolStripItemRenderEventArgs e)
		{
			base.OnRenderLabelBackground(e);
		}

		/// <summary>
		/// For drop-down items, switches the drop-down window to a layered window and paints the
		/// background, the left strip (unless the item is on the overflow) and, for selected
		/// enabled items, the highlight. For top-level items, maps the drop-down direction to a
		/// SeverityLevel and draws the highlight only when the item is enabled and selected or
		/// pressed.
		/// </summary>
		protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
		{
			if (e.Item.IsOnDropDown)
			{
				// Reads the extended window style (index -20, GWL_EXSTYLE) and ORs in
				// WS_EX_LAYERED (0x80000). This repeats on every item paint; OR-ing a bit that is
				// already set leaves the style unchanged.
				int windowLong = NativeMethods.GetWindowLong(e.ToolStrip.Handle, -20);
				int result = NativeMethods.SetWindowLong(e.ToolStrip.Handle, -20, windowLong | 0x80000);
				// Flag 2 selects alpha blending, so menuOpacity becomes the whole window's alpha;
				// the colour key argument 0 plays no part in that mode.
				int result2 = NativeMethods.SetLayeredWindowAttributes(e.ToolStrip.Handle, 0, menuOpacity, 2);
				// This calls the ToolStripItemRenderEventArgs overload, which fills the whole
				// visible clip area, not just the item's own rectangle.
				DrawDropDownBackground(e);
				if (!e.Item.IsOnOverflow)
				{
					DrawDropDownBorder(e);
				}
				if (e.Item.Selected)
				{
					if (e.Item.Enabled)
					{
						DrawSelectedButton(e);
					}
				}
			}
			else
			{
				// The cast assumes a top-level item here is a ToolStripMenuItem; any other item
				// type throws InvalidCastException.
				var item = (ToolStripMenuItem) e.Item;
				// Mapping: Default or AboveRight becomes Medium, BelowLeft or BelowRight becomes
				// Low, Right becomes High and Left becomes Critical. Any other direction keeps the
				// starting value Low.
				var toolstripMenuItemDirection = SeverityLevel.Low;
				if (item.DropDownDirection == ToolStripDropDownDirection.Default || item.DropDownDirection == ToolStripDropDownDirection.AboveRight)
				{
					toolstripMenuItemDirection = SeverityLevel.Medium;
				}
				else if (item.DropDownDirection == ToolStripDropDownDirection.BelowLeft || item.DropDownDirection == ToolStripDropDownDirection.BelowRight)
				{
					toolstripMenuItemDirection = SeverityLevel.Low;
				}
				else if (item.DropDownDirection == ToolStripDropDownDirection.Right)
				{
					toolstripMenuItemDirection = SeverityLevel.High;
				}
				else if (item.DropDownDirection == ToolStripDropDownDirection.Left)
				{
					toolstripMenuItemDirection = SeverityLevel.Critical;
				}
				if (e.Item.Enabled)
				{
					if (e.Item.Selected || e.Item.Pressed)
					{
						DrawMenuItemSelection(e, toolstripMenuItemDirection);
					}
				}
			}
		}

		protected override void OnRenderOverflowButtonBackground(ToolStripItemRenderEventArgs e)
		{
			DrawOverflowButton(e);
		}

		protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
		{
			// Split buttons share the button outline logic and also skip the base background.
			DrawButtonBorder(e);
		}

		protected override void OnRenderToolStripContentPanelBackground(ToolStripContentPanelRenderEventArgs e)
		{
			base.OnRenderToolStripContentPanelBackground(e);
		}

		protected override void OnRenderToolStripStatusLabelBackground(ToolStripItemRenderEventArgs e)
		{
			base.OnRenderToolStripStatusLabelBackground(e);
		}

		protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
		{
			DrawToolStripBackground(e);
			base.OnRenderToolStripBackground(e);
		}

		/// <summary>
		/// Marks the event handled after the DrawToolStripPanelBackground hook, which is empty
		/// here, and before base runs.
		/// </summary>
		protected override void OnRenderToolStripPanelBackground(ToolStripPanelRenderEventArgs e)
		{
			DrawToolStripPanelBackground(e);
			e.Handled = true;
			base.OnRenderToolStripPanelBackground(e);
		}

		protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
		{
			base.OnRenderArrow(e);
		}

		protected override void OnRenderGrip(ToolStripGripRenderEventArgs e)
		{
			DrawGrip(e);
			base.OnRenderGrip(e);
		}

		/// <summary>
		/// The gradient box and check glyph go down first, then base draws the item's check image
		/// on top of them.
		/// </summary>
		protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
		{
			DrawCheckBackground(e);
			base.OnRenderItemCheck(e);
		}

		/// <summary>
		/// For top-level items whose type is exactly ToolStripMenuItem, sets the owning strip's
		/// TextDirection from the item's drop-down direction. Default, AboveRight, BelowLeft and
		/// BelowRight give Horizontal, Right gives Vertical270 and Left gives Vertical90. The inner
		/// checks skip the write when the property already holds the value. The text colour then
		/// follows Enabled before base draws the text.
		/// </summary>
		protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
		{
			ToolStripMenuItem item = null;
			if (e.Item.GetType() == typeof(ToolStripMenuItem))
			{
				item = (ToolStripMenuItem) e.Item;
			}
			if (item != null && !item.IsOnDropDown && (item.DropDownDirection == ToolStripDropDownDirection.Default || item.DropDownDirection == ToolStripDropDownDirection.AboveRight))
			{
				if (e.ToolStrip.TextDirection != ToolStripTextDirection.Horizontal)
				{
					e.ToolStrip.TextDirection = ToolStripTextDirection.Horizontal;
				}
			}
			else if (item != null && !item.IsOnDropDown && (item.DropDownDirection == ToolStripDropDownDirection.BelowLeft || item.DropDownDirection == ToolStripDropDownDirection.BelowRight))
			{
				if (e.ToolStrip.TextDirection != ToolStripTextDirection.Horizontal)
				{
					e.ToolStrip.TextDirection = ToolStripTextDirection.Horizontal;
				}
			}
			else if (item != null && !item.IsOnDropDown && item.DropDownDirection == ToolStripDropDownDirection.Right)
			{
				if (e.ToolStrip.TextDirection != ToolStripTextDirection.Vertical270)
				{
					e.ToolStrip.TextDirection = ToolStripTextDirection.Vertical270;
				}
			}
			else if (item != null && !item.IsOnDropDown && item.DropDownDirection == ToolStripDropDownDirection.Left && e.ToolStrip.TextDirection != ToolStripTextDirection.Vertical90)
			{
				e.ToolStrip.TextDirection = ToolStripTextDirection.Vertical90;
			}
			
			if (e.Item.Enabled)
			{
				e.TextColor = textColorEnabled;
			}
			else
			{
				e.TextColor = textColorDisabled;
			}
			
			base.OnRenderItemText(e);
		}

		protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
		{
			DrawSeparator(e);
			base.OnRenderSeparator(e);
		}

		/// <summary>
		/// Base is not called, so DrawItemImage fully replaces the default image drawing, and items
		/// without an image draw nothing.
		/// </summary>
		protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
		{
			if (e.Image != null)
			{
				DrawItemImage(e);
			}
		}

		protected override void OnRenderStatusStripSizingGrip(ToolStripRenderEventArgs e)
		{
			base.OnRenderStatusStripSizingGrip(e);
		}

		protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
		{
			base.OnRenderToolStripBorder(e);
		}

		protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
		{
			base.OnRenderImageMargin(e);
		}

		protected override void Initialize(ToolStrip toolStrip)
		{
			base.Initialize(toolStrip);
		}

		protected override void InitializeContentPanel(ToolStripContentPanel contentPanel)
		{
			base.InitializeContentPanel(contentPanel);
		}

		protected override void InitializeItem(ToolStripItem item)
		{
			base.InitializeItem(item);
		}

		protected override void InitializePanel(ToolStripPanel toolStripPanel)
		{
			base.InitializePanel(toolStripPanel);
		}

		/// <summary>
		/// Strip-level version: only drop-down strips are filled, using ControlPaint.Light of both
		/// drop-down colours across the visible clip area.
		/// </summary>
		public virtual void DrawDropDownBackground(ToolStripRenderEventArgs e)
		{
			if (e.ToolStrip.IsDropDown)
			{
				var linearGradientBrush = new LinearGradientBrush(e.Graphics.VisibleClipBounds, ControlPaint.Light(dropDownStartColor), ControlPaint.Light(dropDownEndColor), gradientAngle);
				e.Graphics.FillRectangle(linearGradientBrush, e.Graphics.VisibleClipBounds);
				linearGradientBrush.Dispose();
			}
		}

		/// <summary>
		/// Paints the full-height left strip on a drop-down unless its owner item is exactly a
		/// ToolStripOverflowButton; drop-downs with no owner item still get the strip.
		/// </summary>
		public virtual void DrawDropDownBorder(ToolStripRenderEventArgs e)
		{
			if (e.ToolStrip.IsDropDown)
			{
				var toolStripDropDown = (ToolStripDropDown) e.ToolStrip;
				if (toolStripDropDown.OwnerItem != null)
				{
					if (toolStripDropDown.OwnerItem.GetType() != typeof(ToolStripOverflowButton))
					{
						var rectangle = new RectangleF(0f, 0f, dropDownStripWidth, e.Graphics.VisibleClipBounds.Height);
						var linearGradientBrush = new LinearGradientBrush(rectangle, dropDownBorderStartColor, dropDownBorderEndColor, gradientAngle);
						e.Graphics.FillRectangle(linearGradientBrush, rectangle);
						linearGradientBrush.Dispose();
					}
				}
				else
				{
					var rectangle2 = new RectangleF(0f, 0f, dropDownStripWidth, e.Graphics.VisibleClipBounds.Height);
					var linearGradientBrush2 = new LinearGradientBrush(rectangle2, dropDownBorderStartColor, dropDownBorderEndColor, gradientAngle);
					e.Graphics.FillRectangle(linearGradientBrush2, rectangle2);
					linearGradientBrush2.Dispose();
				}
			}
		}

		/// <summary>
		/// Item-level version: it has no IsDropDown check, so it is meant for drop-down items only,
		/// which is how OnRenderMenuItemBackground uses it.
		/// </summary>
		public virtual void DrawDropDownBackground(ToolStripItemRenderEventArgs e)
		{
			var linearGradientBrush = new LinearGradientBrush(e.Graphics.VisibleClipBounds, ControlPaint.Light(dropDownStartColor), ControlPaint.Light(dropDownEndColor), gradientAngle);
			e.Graphics.FillRectangle(linearGradientBrush, e.Graphics.VisibleClipBounds);
			linearGradientBrush.Dispose();
		}

		/// <summary>
		/// Item-level strip: for ordinary items it spans the full visible clip height. Separators,
		/// and items whose direct base type is ToolStripControlHost, limit the strip to their own
		/// row, and the host version grows by its top and bottom margins. Example: a host at Y 40,
		/// 21 high, with margins 2 and 3 gives a strip from y 38 that is 26 high.
		/// </summary>
		public virtual void DrawDropDownBorder(ToolStripItemRenderEventArgs e)
		{
			if (!e.Item.IsOnOverflow)
			{
				var rectangle = new RectangleF(0f, 0f, dropDownStripWidth, e.Graphics.VisibleClipBounds.Height);
				if (e.Item.GetType() == typeof(ToolStripSeparator) || e.Item.GetType().BaseType == typeof(ToolStripControlHost))
				{
					if (e.Item.GetType().BaseType == typeof(ToolStripControlHost))
					{
						var toolStripControlHost = (ToolStripControlHost) e.Item;
						rectangle = new RectangleF(0f, toolStripControlHost.Bounds.Y - toolStripControlHost.Margin.Top, dropDownStripWidth, toolStripControlHost.Height + toolStripControlHost.Margin.Top + toolStripControlHost.Margin.Bottom);
					}
					else
					{
						rectangle = new RectangleF(0f, e.Item.Bounds.Y, dropDownStripWidth, e.Item.Height);
					}
				}
				var linearGradientBrush = new LinearGradientBrush(rectangle, dropDownBorderStartColor, dropDownBorderEndColor, gradientAngle);
				e.Graphics.FillRectangle(linearGradientBrush, rectangle);
				linearGradientBrush.Dispose();
			}
		}

		/// <summary>
		/// Builds the highlight rectangle from the visible clip size: On leaves the left strip
		/// uncovered, Off covers almost everything. Example: a 150 by 22 clip with a strip of 25
		/// gives (25, 1, 124, 20) for On and (1, 1, 147, 20) for Off.
		/// </summary>
		public virtual void DrawSelectedButton(ToolStripItemRenderEventArgs e)
		{
			Rectangle rectangle = Rectangle.Empty;
			switch (itemBorderStyle)
			{
				case ToggleState.On:
					rectangle = new Rectangle(dropDownStripWidth, 1, (int) e.Graphics.VisibleClipBounds.Width - dropDownStripWidth - 1, (int) e.Graphics.VisibleClipBounds.Height - 2);
					break;
				case ToggleState.Off:
					rectangle = new Rectangle(1, 1, (int) e.Graphics.VisibleClipBounds.Width - 3, (int) e.Graphics.VisibleClipBounds.Height - 2);
					break;
			}
			var linearGradientBrush = new LinearGradientBrush(rectangle, buttonStartColor, buttonEndColor, gradientAngle);
			e.Graphics.FillRectangle(linearGradientBrush, rectangle);
			e.Graphics.DrawRectangle(new Pen(buttonBorderColor), rectangle);
			linearGradientBrush.Dispose();
		}

		/// <summary>
		/// Turns the SeverityLevel back into one of four layouts. Each layout fills the pressed
		/// gradient first when the item is pressed, then fills the selected gradient over it and
		/// outlines that in menuSelectedBorderColor, so the pressed fill shows only where its
		/// rectangle is larger. Example for Low on a 60 by 22 item: the selection is (3, 3, 54, 17)
		/// and the pressed area (5, 2, 54, 18).
		/// </summary>
		public virtual void DrawMenuItemSelection(ToolStripItemRenderEventArgs e, SeverityLevel direction)
		{
			var toolStripMenuItem = (ToolStripMenuItem) e.Item;
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			bool flag4 = false;
			if (direction == SeverityLevel.Medium)
			{
				flag2 = true;
			}
			else if (direction == SeverityLevel.Low)
			{
				flag = true;
			}
			else if (direction == SeverityLevel.High)
			{
				flag4 = true;
			}
			else if (direction == SeverityLevel.Critical)
			{
				flag3 = true;
			}
			// The Low layout has no Enabled test of its own; the shown caller already requires
			// Enabled before calling.
			if (flag)
			{
				var rectangle = new Rectangle(3, 3, e.Item.Width - 6, e.Item.Height - 5);
				var rectangle2 = new Rectangle(5, 2, e.Item.Width - 6, e.Item.Height - 4);
				var linearGradientBrush = new LinearGradientBrush(rectangle, menuSelectedStartColor, menuSelectedEndColor, gradientAngle);
				var linearGradientBrush2 = new LinearGradientBrush(rectangle2, menuPressedStartColor, menuPressedEndColor, gradientAngle);
				if (toolStripMenuItem.Pressed)
				{
					e.Graphics.FillRectangle(linearGradientBrush2, rectangle2);
				}
				e.Graphics.FillRectangle(linearGradientBrush, rectangle);
				e.Graphics.DrawRectangle(new Pen(menuSelectedBorderColor), rectangle);
				linearGradientBrush.Dispose();
				linearGradientBrush2.Dispose();
			}
			else if (flag2 && toolStripMenuItem.Enabled)
			{
				var rectangle3 = new Rectangle(0, 0, e.Item.Width - 6, e.Item.Height - 5);
				var rectangle4 = new Rectangle(0, 0, e.Item.Width - 4, e.Item.Height - 3);
				var linearGradientBrush3 = new LinearGradientBrush(rectangle3, menuSelectedStartColor, menuSelectedEndColor, gradientAngle);
				var linearGradientBrush4 = new LinearGradientBrush(rectangle4, menuPressedStartColor, menuPressedEndColor, gradientAngle);
				if (toolStripMenuItem.Pressed)
				{
					e.Graphics.FillRectangle(linearGradientBrush4, rectangle4);
				}
				e.Graphics.FillRectangle(linearGradientBrush3, rectangle3);
				e.Graphics.DrawRectangle(new Pen(menuSelectedBorderColor), rectangle3);
				linearGradientBrush3.Dispose();
				linearGradientBrush4.Dispose();
			}
			else if (flag3 && toolStripMenuItem.Enabled)
			{
				var rectangle5 = new Rectangle(0, 1, e.Item.Width - 5, e.Item.Height - 3);
				var rectangle6 = new Rectangle(1, 2, e.Item.Width - 3, e.Item.Height - 2);
				var linearGradientBrush5 = new LinearGradientBrush(rectangle5, menuSelectedStartColor, menuSelectedEndColor, gradientAngle);
				var linearGradientBrush6 = new LinearGradientBrush(rectangle6, menuPressedStartColor, menuPressedEndColor, gradientAngle);
				if (toolStripMenuItem.Pressed)
				{
					e.Graphics.FillRectangle(linearGradientBrush6, rectangle6);
				}
				e.Graphics.FillRectangle(linearGradientBrush5, rectangle5);
				e.Graphics.DrawRectangle(new Pen(menuSelectedBorderColor), rectangle5);
				linearGradientBrush5.Dispose();
				linearGradientBrush6.Dispose();
			}
			else if (flag4 && toolStripMenuItem.Enabled)
			{
				var rectangle7 = new Rectangle(3, 1, e.Item.Width - 5, e.Item.Height - 3);
				var rectangle8 = new Rectangle(0, 2, e.Item.Width - 3, e.Item.Height - 2);
				var linearGradientBrush7 = new LinearGradientBrush(rectangle7, menuSelectedStartColor, menuSelectedEndColor, gradientAngle);
				var linearGradientBrush8 = new LinearGradientBrush(rectangle8, menuPressedStartColor, menuPressedEndColor, gradientAngle);
				if (toolStripMenuItem.Pressed)
				{
					e.Graphics.FillRectangle(linearGradientBrush8, rectangle8);
				}
				e.Graphics.FillRectangle(linearGradientBrush7, rectangle7);
				e.Graphics.DrawRectangle(new Pen(menuSelectedBorderColor), rectangle7);
				linearGradientBrush7.Dispose();
				linearGradientBrush8.Dispose();
			}
		}

		/// <summary>
		/// Vertical separators cover the middle half of the item height: a height of 20 gives a
		/// line from y 5 to 15 at x Width/2. Horizontal separators start ten pixels right of the
		/// drop-down strip (x 35 with the default 25) and run to the item's width.
		/// </summary>
		public virtual void DrawSeparator(ToolStripSeparatorRenderEventArgs e)
		{
			if (e.Vertical)
			{
				e.Graphics.DrawLine(new Pen(separatorColor), e.Item.Width / 2, e.Item.Height / 4, e.Item.Width / 2, e.Item.Height / 2 + e.Item.Height / 4);
			}
			else
			{
				e.Graphics.DrawLine(new Pen(separatorColor), dropDownStripWidth + 10, e.Item.Height / 2, e.Item.Width, e.Item.Height / 2);
			}
		}

		/// <summary>
		/// Fills the image rectangle with the check gradient, outlines it in checkStartColor and
		/// draws a standard checked box over the same rectangle.
		/// </summary>
		public virtual void DrawCheckBackground(ToolStripItemImageRenderEventArgs e)
		{
			var imageRectangle = e.ImageRectangle;
			var linearGradientBrush = new LinearGradientBrush(imageRectangle, checkStartColor, checkEndColor, checkGradientAngle);
			e.Graphics.FillRectangle(linearGradientBrush, imageRectangle);
			e.Graphics.DrawRectangle(new Pen(checkStartColor), imageRectangle);
			ControlPaint.DrawCheckBox(e.Graphics, imageRectangle, ButtonState.Checked);
			linearGradientBrush.Dispose();
		}

		/// <summary>
		/// Outlines a selected button in black. The runtime type name is compared with StringPool
		/// entries 400 and 473. A match on 473 is cast to ToolStripSplitButton; its first outline
		/// leaves out the drop-down part, which gets a second outline of its own. Example: a split
		/// button 40 wide with DropDownButtonWidth 11 gives a main box 31 wide and an arrow box at
		/// x 31 that is 8 wide.
		/// </summary>
		public virtual void DrawButtonBorder(ToolStripItemRenderEventArgs e)
		{
			// The rectangle stays empty when the type name matches neither entry.
			var empty = Rectangle.Empty;
			string typeName = e.Item.GetType().ToString();
			if (typeName == StringPool.ReadString(400))
			{
				empty = new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1);
			}
			else if (typeName == StringPool.ReadString(473))
			{
				var toolStripSplitButton = (ToolStripSplitButton) e.Item;
				empty = new Rectangle(0, 0, e.Item.Width + 2 - toolStripSplitButton.DropDownButtonWidth, e.Item.Height - 1);
			}
			if (e.Item.Selected)
			{
				e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.Black)), empty);
				if (e.Item.GetType().ToString() == StringPool.ReadString(473))
				{
					var toolStripSplitButton2 = (ToolStripSplitButton) e.Item;
					empty = new Rectangle(e.Item.Width + 2 - toolStripSplitButton2.DropDownButtonWidth, 0, toolStripSplitButton2.DropDownButtonWidth - 3, e.Item.Height - 1);
					e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.Black)), empty);
				}
			}
		}

		/// <summary>
		/// Selected enabled items draw a greyed copy and then the image at (4, 3). Low and Highest
		/// put the copy at (5, 5), Medium and High at (3, 3), and Lowest draws the image alone at
		/// (5, 3). Style values outside these five draw nothing and return. All other items draw at
		/// (5, 3): disabled ones as a greyed image, enabled ones plain.
		/// </summary>
		public virtual void DrawItemImage(ToolStripItemImageRenderEventArgs e)
		{
			if (e.Item.Selected)
			{
				var item = e.Item;
				if (item.Enabled)
				{
					if (imageStyle != Rank.Lowest)
					{
						if (imageStyle != Rank.Low)
						{
							if (imageStyle != Rank.Medium)
							{
								if (imageStyle != Rank.Highest)
								{
									if (imageStyle == Rank.High)
									{
										ControlPaint.DrawImageDisabled(e.Graphics, e.Image, 3, 3, Color.Transparent);
										e.Graphics.DrawImage(e.Image, 4, 3);
									}
								}
								else
								{
									ControlPaint.DrawImageDisabled(e.Graphics, e.Image, 5, 5, Color.Transparent);
									e.Graphics.DrawImage(e.Image, 4, 3);
								}
							}
							else
							{
								ControlPaint.DrawImageDisabled(e.Graphics, e.Image, 3, 3, Color.Transparent);
								e.Graphics.DrawImage(e.Image, 4, 3);
							}
						}
						else
						{
							ControlPaint.DrawImageDisabled(e.Graphics, e.Image, 5, 5, Color.Transparent);
							e.Graphics.DrawImage(e.Image, 4, 3);
						}
					}
					else
					{
						e.Graphics.DrawImage(e.Image, 5, 3);
					}
					return;
				}
			}
			// Reached when the item is not selected, or is selected but disabled.
			if (!e.Item.Enabled)
			{
				ControlPaint.DrawImageDisabled(e.Graphics, e.Image, 5, 3, Color.Transparent);
				return;
			}
			e.Graphics.DrawImage(e.Image, 5, 3);
		}

		/// <summary>
		/// Stable skips the grip entirely. The gradient covers the grip from (0, 1) with three
		/// pixels less height and is shared by every mode. Mode values other than the three handled
		/// below draw nothing.
		/// </summary>
		public virtual void DrawGrip(ToolStripGripRenderEventArgs e)
		{
			if (gripPaintMode == ReleaseChannel.Stable)
			{
				return;
			}
			var linearGradientBrush = new LinearGradientBrush(new Rectangle(0, 1, e.GripBounds.Width, e.GripBounds.Height - 3), gripStartColor, gripEndColor, gripGradientAngle);
			switch (gripPaintMode)
			{
				case ReleaseChannel.Nightly:
					switch (e.GripDisplayStyle)
					{
						case ToolStripGripDisplayStyle.Horizontal:
							{
								// Places a dot every six pixels: a gray 2 by 3 block with a 2 by 2
								// gradient dot one pixel down and right. A grip 20 wide gets dots
								// at x 2, 8 and 14.
								int num = 2;
								int y = 3;
								while (num < e.GripBounds.Width)
								{
									e.Graphics.FillRectangle(new SolidBrush(Color.Gray), new Rectangle(num, y, 2, 3));
									e.Graphics.FillRectangle(linearGradientBrush, new Rectangle(num + 1, y + 1, 2, 2));
									num += 6;
								}
								break;
							}
						case ToolStripGripDisplayStyle.Vertical:
							{
								int x = 3;
								int num2 = 2;
								while (num2 < e.GripBounds.Height)
								{
									e.Graphics.FillRectangle(new SolidBrush(Color.Gray), new Rectangle(x, num2, 2, 3));
									e.Graphics.FillRectangle(linearGradientBrush, new Rectangle(x + 1, num2 + 1, 2, 2));
									num2 += 6;
								}
								break;
							}
					}
					break;
				case ReleaseChannel.Candidate:
					switch (e.GripDisplayStyle)
					{
						case ToolStripGripDisplayStyle.Horizontal:
							// Draws two lines four pixels apart around the middle; a height of 20
							// puts them at y 8 and 12.
							e.Graphics.DrawLine(new Pen(linearGradientBrush), 1, e.GripBounds.Height / 2 - 2, e.GripBounds.Width - 2, e.GripBounds.Height / 2 - 2);
							e.Graphics.DrawLine(new Pen(linearGradientBrush), 1, e.GripBounds.Height / 2 + 2, e.GripBounds.Width - 2, e.GripBounds.Height / 2 + 2);
							break;
						case ToolStripGripDisplayStyle.Vertical:
							e.Graphics.DrawLine(new Pen(linearGradientBrush), e.GripBounds.Width / 2 - 2, 1, e.GripBounds.Width / 2 - 2, e.GripBounds.Height - 2);
							e.Graphics.DrawLine(new Pen(linearGradientBrush), e.GripBounds.Width / 2 + 2, 1, e.GripBounds.Width / 2 + 2, e.GripBounds.Height - 2);
							break;
					}
					break;
				case ReleaseChannel.Beta:
					switch (e.GripDisplayStyle)
					{
						case ToolStripGripDisplayStyle.Horizontal:
							// Draws a single gradient line through the middle of the grip.
							e.Graphics.DrawLine(new Pen(linearGradientBrush), 1, e.GripBounds.Height / 2, e.GripBounds.Width - 2, e.GripBounds.Height / 2);
							break;
						case ToolStripGripDisplayStyle.Vertical:
							e.Graphics.DrawLine(new Pen(linearGradientBrush), e.GripBounds.Width / 2, 1, e.GripBounds.Width / 2, e.GripBounds.Height - 2);
							break;
					}
					break;
			}
			linearGradientBrush.Dispose();
		}

		/// <summary>
		/// Drop-down strips get the lightened background and the left strip through the strip-level
		/// methods. Other strips get the toolStrip gradient over AffectedBounds. The brush is
		/// created in both cases but used only in the second.
		/// </summary>
		public virtual void DrawToolStripBackground(ToolStripRenderEventArgs e)
		{
			var affectedBounds = e.AffectedBounds;
			var brush = new LinearGradientBrush(affectedBounds, toolStripStartColor, toolStripEndColor, toolStripGradientAngle);
			if (e.ToolStrip.IsDropDown)
			{
				DrawDropDownBackground(e);
				DrawDropDownBorder(e);
			}
			else
			{
				e.Graphics.FillRectangle(brush, affectedBounds);
			}
			brush.Dispose();
		}

		/// <summary>
		/// Empty hook: no panel background is painted here, and subclasses can override it to add
		/// one.
		/// </summary>
		public virtual void DrawToolStripPanelBackground(ToolStripPanelRenderEventArgs e)
		{
		}

		/// <summary>
		/// Picks the gradient by overflow button state, checking pressed before selected before
		/// normal. The gradient is sized to the button bounds but fills the whole clip area. Then
		/// the arrow is drawn: when the button is taller than wide, the vertical arrow is placed at
		/// button height minus arrow height and stretched to the button size; otherwise the
		/// horizontal arrow is drawn at its native width against the right edge. Example: a 16 by
		/// 30 button with an 8-high arrow starts the arrow at y 22.
		/// </summary>
		public virtual void DrawOverflowButton(ToolStripItemRenderEventArgs e)
		{
			// The empty catch swallows any exception from these drawing steps, so a failure leaves
			// the button partly painted instead of propagating to the caller.
			try
			{
				LinearGradientBrush linearGradientBrush = null;
				if (e.ToolStrip.OverflowButton.Enabled)
				{
					if (e.ToolStrip.OverflowButton.Pressed)
					{
						linearGradientBrush = new LinearGradientBrush(e.ToolStrip.OverflowButton.Bounds, overflowPressedStartColor, overflowPressedEndColor, overflowPressedGradientAngle);
						e.Graphics.FillRectangle(linearGradientBrush, e.Graphics.ClipBounds);
					}
					else if (e.ToolStrip.OverflowButton.Selected)
					{
						linearGradientBrush = new LinearGradientBrush(e.ToolStrip.OverflowButton.Bounds, overflowSelectedStartColor, overflowSelectedEndColor, overflowSelectedGradientAngle);
						e.Graphics.FillRectangle(linearGradientBrush, e.Graphics.ClipBounds);
					}
					else
					{
						linearGradientBrush = new LinearGradientBrush(e.ToolStrip.OverflowButton.Bounds, overflowColor, overflowColorEnd, overflowGradientAngle);
						e.Graphics.FillRectangle(linearGradientBrush, e.Graphics.ClipBounds);
					}
				}
				if (e.ToolStrip.OverflowButton.Width < e.ToolStrip.OverflowButton.Height)
				{
					e.Graphics.DrawImage(overflowArrowVertical, new Rectangle(0, e.ToolStrip.OverflowButton.Height - overflowArrowVertical.Height, e.ToolStrip.OverflowButton.Bounds.Width, e.ToolStrip.OverflowButton.Bounds.Height));
				}
				else
				{
					e.Graphics.DrawImage(overflowArrowHorizontal, new Rectangle(e.ToolStrip.OverflowButton.Width - overflowArrowHorizontal.Width, 0, overflowArrowHorizontal.Width, e.ToolStrip.OverflowButton.Bounds.Height));
				}
				linearGradientBrush.Dispose();
			}
			catch
			{
			}
			
		}
	}

	
}
