/*
 * Draws themed slider, combo box and tab visuals for custom controls, and exposes the renderer's
 * colour, angle, bitmap and style settings as read/write properties over the fields declared in
 * the other half of this partial class. The three slider and combo methods take the control as
 * object and cast it to ThemedProgressBar or ThemedComboBox, so callers must pass the matching
 * type. Gradient brushes are built from the current field values on each call and disposed at the
 * end. The properties only store values, so a change shows on the next repaint.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FilterEditor {
	public abstract partial class GradientToolStripRenderer {
		/// <summary>
		/// Fills a white track, lays a gradient bar over it whose length is Value/(Maximum-Minimum)
		/// of the inner size, optionally writes the value, then outlines the track. The ratio uses
		/// integer math with the multiply first, so Maximum must differ from Minimum and fractional
		/// pixels are dropped. Example: a control 100 wide with Minimum 0, Maximum 100 and Value 40
		/// gives a 98-wide track and a bar of 98*40/100 = 39 pixels.
		/// </summary>
		public virtual void DrawSlider(object control, Graphics graphics, Rectangle bounds) {
			var progressBar = (ThemedProgressBar) control;
			LinearGradientBrush linearGradientBrush = null;
			// The passed width and height are replaced by the control's own size minus two; only
			// the passed X and Y are kept.
			bounds = new Rectangle(bounds.X, bounds.Y, (progressBar.Bounds.Width - 2), (progressBar.Bounds.Height - 2));
			Rectangle rectangle;
			bool flag = progressBar.BarOrientation == Orientation.Vertical;
			// Four layouts: right-to-left vertical fills from the top, right-to-left horizontal
			// from the right edge, left-to-right vertical from the bottom, and left-to-right
			// horizontal from the left.
			if (progressBar.RightToLeft == RightToLeft.Yes) {
				if (flag) {
					rectangle = new Rectangle(3, 2, bounds.Width - 4, bounds.Height * progressBar.Value / (progressBar.Maximum - progressBar.Minimum));
				} else {
					// The bar starts at control width minus filled length; with the numbers above,
					// x = 100 - 39 = 61 and width 39 - 3 = 36.
					rectangle = new Rectangle(progressBar.Bounds.Width - bounds.Width * progressBar.Value / (progressBar.Maximum - progressBar.Minimum), 2, bounds.Width * progressBar.Value / (progressBar.Maximum - progressBar.Minimum) - 3, bounds.Height - 4);
				}
			} else if (flag) {
				// Bottom-anchored fill: a 50-high control (track 48) with Value 25 of 0..100 gives
				// a bar starting at y = 48 - 12 = 36 with height 12 - 1 = 11.
				rectangle = new Rectangle(3, bounds.Height - bounds.Height * progressBar.Value / (progressBar.Maximum - progressBar.Minimum), bounds.Width - 5, bounds.Height * progressBar.Value / (progressBar.Maximum - progressBar.Minimum) - 1);
			} else {
				rectangle = new Rectangle(2, 2, bounds.Width * progressBar.Value / (progressBar.Maximum - progressBar.Minimum), bounds.Height - 4);
			}
			// The gradient spans the whole track, not just the bar. Vertical bars add 90 to the
			// angle and run start to end; horizontal bars run end to start at the given angle.
			if (flag) {
				linearGradientBrush = new LinearGradientBrush(bounds, sliderStartColor, sliderEndColor, sliderGradientAngle + 90);
			} else {
				linearGradientBrush = new LinearGradientBrush(bounds, sliderEndColor, sliderStartColor, sliderGradientAngle);
			}
			// The white base goes down first so the unfilled part of the track is painted over.
			graphics.FillRectangle(new SolidBrush(Color.White), bounds);
			graphics.FillRectangle(linearGradientBrush, rectangle);
			// The text is the value followed by the string read from StringPool entry 556, placed
			// from the middle of the track at one fifth of its height. Highest, High, Low and
			// Medium first draw a greyed copy one pixel off (left, right, left and up, right and
			// up) and then the coloured text on top. Lowest draws no shadow, and any other style
			// value draws no text.
			if (showSliderText) {
				var stringFormat = new StringFormat();
				string text;
				switch (sliderTextStyle) {
					case Rank.Lowest:
						graphics.DrawString(progressBar.Value + StringPool.ReadString(556), progressBar.Font, new SolidBrush(sliderTextColor), new Rectangle(bounds.Width / 2 - 2, bounds.Height / 5, bounds.Width / 2, bounds.Height), stringFormat);
						break;
					case Rank.Highest:
						text = progressBar.Value + StringPool.ReadString(556);
						ControlPaint.DrawStringDisabled(graphics, text, progressBar.Font, Color.Black, new Rectangle(bounds.Width / 2 - 2 - 1, bounds.Height / 5, bounds.Width / 2, bounds.Height), stringFormat);
						graphics.DrawString(text, progressBar.Font, new SolidBrush(sliderTextColor), new Rectangle(bounds.Width / 2 - 2, bounds.Height / 5, bounds.Width / 2, bounds.Height), stringFormat);
						break;
					case Rank.High:
						text = progressBar.Value + StringPool.ReadString(556);
						ControlPaint.DrawStringDisabled(graphics, text, progressBar.Font, Color.Black, new Rectangle(bounds.Width / 2 - 2 + 1, bounds.Height / 5, bounds.Width / 2, bounds.Height), stringFormat);
						graphics.DrawString(text, progressBar.Font, new SolidBrush(sliderTextColor), new Rectangle(bounds.Width / 2 - 2, bounds.Height / 5, bounds.Width / 2, bounds.Height), stringFormat);
						break;
					case Rank.Low:
						text = progressBar.Value + StringPool.ReadString(556);
						ControlPaint.DrawStringDisabled(graphics, text, progressBar.Font, Color.Black, new Rectangle(bounds.Width / 2 - 2 - 1, bounds.Height / 5 - 1, bounds.Width / 2, bounds.Height), stringFormat);
						graphics.DrawString(text, progressBar.Font, new SolidBrush(sliderTextColor), new Rectangle(bounds.Width / 2 - 2, bounds.Height / 5, bounds.Width / 2, bounds.Height), stringFormat);
						break;
					case Rank.Medium:
						text = progressBar.Value + StringPool.ReadString(556);
						ControlPaint.DrawStringDisabled(graphics, text, progressBar.Font, Color.Black, new Rectangle(bounds.Width / 2 - 2 + 1, bounds.Height / 5 - 1, bounds.Width / 2, bounds.Height), stringFormat);
						graphics.DrawString(text, progressBar.Font, new SolidBrush(sliderTextColor), new Rectangle(bounds.Width / 2 - 2, bounds.Height / 5, bounds.Width / 2, bounds.Height), stringFormat);
						break;
				}
			}
			// The outline is drawn last so it sits above the fill and the text.
			graphics.DrawRectangle(new Pen(overflowButtonBorderColor), bounds);
			linearGradientBrush.Dispose();
		}

		/// <summary>
		/// Outlines a ThemedComboBox in arrowColor when its state is None or Load, and in
		/// buttonOutlineColor otherwise. The passed bounds are ignored. The rectangle is the
		/// combo's size minus one because DrawRectangle covers width+1 by height+1 pixels, which
		/// keeps the right and bottom edges inside the control.
		/// </summary>
		public virtual void DrawTabBorder(object control, Graphics graphics, Rectangle bounds) {
			var comboBox = (ThemedComboBox) control;
			bounds = new Rectangle(0, 0, comboBox.Width - 1, comboBox.Height - 1);
			bool useArrowColor;
			if (comboBox.VisualState != Phase.None) {
				useArrowColor = comboBox.VisualState == Phase.Load;
			} else {
				useArrowColor = true;
			}
			graphics.DrawRectangle(new Pen(useArrowColor ? arrowColor : buttonOutlineColor), bounds);
		}

		/// <summary>
		/// Picks a gradient by combo state: Finish uses the checked colours, None the normal ones,
		/// Process the pressed ones, and Load the selected colours with buttonGradientAngle. It
		/// then fills and outlines the bounds and stretches the embedded bitmap named by StringPool
		/// entry 559 over them. That bitmap is loaded from the assembly and made transparent on
		/// every call.
		/// </summary>
		public virtual void DrawTabButton(object control, Graphics graphics, Rectangle bounds) {
			var comboBox = (ThemedComboBox) control;
			LinearGradientBrush brush = null;
			if (comboBox.VisualState == Phase.Finish) {
				brush = new LinearGradientBrush(bounds, buttonCheckedStartColor, buttonCheckedEndColor, buttonCheckedGradientAngle);
			} else if (comboBox.VisualState == Phase.None) {
				brush = new LinearGradientBrush(bounds, buttonNormalStartColor, buttonNormalEndColor, buttonNormalGradientAngle);
			} else if (comboBox.VisualState == Phase.Process) {
				brush = new LinearGradientBrush(bounds, buttonPressedStartColor, buttonPressedEndColor, buttonPressedGradientAngle);
			} else if (comboBox.VisualState == Phase.Load) {
				brush = new LinearGradientBrush(bounds, buttonSelectedStartColor, buttonSelectedEndColor, buttonGradientAngle);
			}
			graphics.FillRectangle(brush, bounds);
			graphics.DrawRectangle(new Pen(buttonOutlineColor), bounds);
			Bitmap bitmap = new Bitmap(typeof(GradientToolStripRenderer), StringPool.ReadString(559));
			bitmap.MakeTransparent();
			graphics.DrawImage(bitmap, bounds);
			brush.Dispose();
		}

		/// <summary>
		/// Paints one tab header for state Finish (selected colours and border) or None (normal
		/// colours). The caption uses a new Font built from TabFontName with the page font's size,
		/// style and GDI settings, drawn in TabTextColor at the top-left of the bounds.
		/// </summary>
		public virtual void DrawTabPage(object control, Graphics graphics, Rectangle bounds, Phase state, TabPage tabPage) {
			LinearGradientBrush linearGradientBrush = null;
			switch (state) {
				case Phase.Finish:
					linearGradientBrush = new LinearGradientBrush(bounds, tabSelectedStartColor, tabSelectedEndColor, tabSelectedGradientAngle);
					graphics.FillRectangle(linearGradientBrush, bounds);
					graphics.DrawRectangle(new Pen(tabSelectedBorderColor), bounds);
					graphics.DrawString(tabPage.Text, new Font(TabFontName, tabPage.Font.Size, tabPage.Font.Style, GraphicsUnit.Point, tabPage.Font.GdiCharSet, tabPage.Font.GdiVerticalFont), new SolidBrush(TabTextColor), bounds.X, bounds.Y);
					break;
				case Phase.None:
					// The width is cut by one pixel before the brush is made, so the fill and the
					// outline both use the narrower rectangle.
					bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width - 1, bounds.Height);
					linearGradientBrush = new LinearGradientBrush(bounds, tabStartColor, tabEndColor, tabGradientAngle);
					graphics.FillRectangle(linearGradientBrush, bounds);
					graphics.DrawRectangle(new Pen(tabBorderColor), bounds);
					graphics.DrawString(tabPage.Text, new Font(TabFontName, tabPage.Font.Size, tabPage.Font.Style, GraphicsUnit.Point, tabPage.Font.GdiCharSet, tabPage.Font.GdiVerticalFont), new SolidBrush(TabTextColor), bounds.X, bounds.Y);
					break;
			}
			linearGradientBrush.Dispose();
		}

		/// <summary>
		/// These are pass-through properties with no validation and no repaint. The Draw methods
		/// read the backing fields at paint time, so a change shows on the control's next repaint.
		/// </summary>
		public Color MenuBorderColor {
			get {
				return menuBorderColor;
			}
			set {
				menuBorderColor = value;
			}
		}

		public Color MenuBorderShadowColor {
			get {
				return menuBorderShadowColor;
			}
			set {
				menuBorderShadowColor = value;
			}
		}

		public int MarginWidth {
			get {
				return marginWidth;
			}
			set {
				marginWidth = value;
			}
		}

		/// <summary>
		/// Selects the grip drawing in DrawGrip: Stable draws nothing, Nightly draws dots,
		/// Candidate two lines and Beta one line.
		/// </summary>
		public ReleaseChannel GripPaintMode {
			get {
				return gripPaintMode;
			}
			set {
				gripPaintMode = value;
			}
		}

		public int GripGradientAngle {
			get {
				return gripGradientAngle;
			}
			set {
				gripGradientAngle = value;
			}
		}

		public Color GripStartColor {
			get {
				return gripStartColor;
			}
			set {
				gripStartColor = value;
			}
		}

		public Color GripEndColor {
			get {
				return gripEndColor;
			}
			set {
				gripEndColor = value;
			}
		}

		/// <summary>
		/// Arrow images drawn by DrawOverflowButton; the vertical one is used when the overflow
		/// button is taller than it is wide.
		/// </summary>
		public Bitmap OverflowArrowHorizontal {
			get {
				return overflowArrowHorizontal;
			}
			set {
				overflowArrowHorizontal = value;
			}
		}

		public Bitmap OverflowArrowVertical {
			get {
				return overflowArrowVertical;
			}
			set {
				overflowArrowVertical = value;
			}
		}

		public int OverflowGradientAngle {
			get {
				return overflowGradientAngle;
			}
			set {
				overflowGradientAngle = value;
			}
		}

		public int OverflowSelectedGradientAngle {
			get {
				return overflowSelectedGradientAngle;
			}
			set {
				overflowSelectedGradientAngle = value;
			}
		}

		public int OverflowPressedGradientAngle {
			get {
				return overflowPressedGradientAngle;
			}
			set {
				overflowPressedGradientAngle = value;
			}
		}

		public Color OverflowColor {
			get {
				return overflowColor;
			}
			set {
				overflowColor = value;
			}
		}

		public Color OverflowColorEnd {
			get {
				return overflowColorEnd;
			}
			set {
				overflowColorEnd = value;
			}
		}

		public Color OverflowPressedStartColor {
			get {
				return overflowPressedStartColor;
			}
			set {
				overflowPressedStartColor = value;
			}
		}

		public Color OverflowPressedEndColor {
			get {
				return overflowPressedEndColor;
			}
			set {
				overflowPressedEndColor = value;
			}
		}

		public Color OverflowSelectedStartColor {
			get {
				return overflowSelectedStartColor;
			}
			set {
				overflowSelectedStartColor = value;
			}
		}

		public Color OverflowSelectedEndColor {
			get {
				return overflowSelectedEndColor;
			}
			set {
				overflowSelectedEndColor = value;
			}
		}

		public Color TextColorEnabled {
			get {
				return textColorEnabled;
			}
			set {
				textColorEnabled = value;
			}
		}

		public Color TextColorDisabled {
			get {
				return textColorDisabled;
			}
			set {
				textColorDisabled = value;
			}
		}

		public Color ToolStripStartColor {
			get {
				return toolStripStartColor;
			}
			set {
				toolStripStartColor = value;
			}
		}

		public Color ToolStripEndColor {
			get {
				return toolStripEndColor;
			}
			set {
				toolStripEndColor = value;
			}
		}

		public int ToolStripGradientAngle {
			get {
				return toolStripGradientAngle;
			}
			set {
				toolStripGradientAngle = value;
			}
		}

		/// <summary>
		/// Used as the alpha of drop-down menus in SetLayeredWindowAttributes, where 255 is fully
		/// opaque and 0 fully transparent; the default is 200.
		/// </summary>
		public int MenuOpacity {
			get {
				return menuOpacity;
			}
			set {
				menuOpacity = value;
			}
		}

		public Color MenuSelectedStartColor {
			get {
				return menuSelectedStartColor;
			}
			set {
				menuSelectedStartColor = value;
			}
		}

		public Color MenuSelectedEndColor {
			get {
				return menuSelectedEndColor;
			}
			set {
				menuSelectedEndColor = value;
			}
		}

		public Color MenuPressedStartColor {
			get {
				return menuPressedStartColor;
			}
			set {
				menuPressedStartColor = value;
			}
		}

		public Color MenuPressedEndColor {
			get {
				return menuPressedEndColor;
			}
			set {
				menuPressedEndColor = value;
			}
		}

		public int CheckGradientAngle {
			get {
				return checkGradientAngle;
			}
			set {
				checkGradientAngle = value;
			}
		}

		public Color CheckStartColor {
			get {
				return checkStartColor;
			}
			set {
				checkStartColor = value;
			}
		}

		public Color CheckBorderColor {
			get {
				return checkStartColor;
			}
			set {
				checkStartColor = value;
			}
		}

		/// <summary>
		/// Width of the gradient strip on the left of drop-downs. It is also where the
		/// selected-item highlight starts when ItemBorderStyle is On, and, plus ten, where
		/// horizontal separators start.
		/// </summary>
		public int DropDownStripWidth {
			get {
				return dropDownStripWidth;
			}
			set {
				dropDownStripWidth = value;
			}
		}

		public Color DropDownStartColor {
			get {
				return dropDownStartColor;
			}
			set {
				dropDownStartColor = value;
			}
		}

		public Color DropDownEndColor {
			get {
				return dropDownEndColor;
			}
			set {
				dropDownEndColor = value;
			}
		}

		public Color SeparatorColor {
			get {
				return separatorColor;
			}
			set {
				separatorColor = value;
			}
		}

		public Color ButtonStartColor {
			get {
				return buttonStartColor;
			}
			set {
				buttonStartColor = value;
			}
		}

		public Color ButtonEndColor {
			get {
				return buttonEndColor;
			}
			set {
				buttonEndColor = value;
			}
		}

		public Color ButtonBorderColor {
			get {
				return buttonBorderColor;
			}
			set {
				buttonBorderColor = value;
			}
		}

		public int GradientAngle {
			get {
				return gradientAngle;
			}
			set {
				gradientAngle = value;
			}
		}

		/// <summary>
		/// On starts the drop-down selection highlight to the right of the strip; Off spans almost
		/// the full width.
		/// </summary>
		public ToggleState ItemBorderStyle {
			get {
				return itemBorderStyle;
			}
			set {
				itemBorderStyle = value;
			}
		}

		/// <summary>
		/// Chooses how DrawItemImage draws a selected, enabled image: Lowest draws it plain, and
		/// the other handled values put a greyed copy behind it.
		/// </summary>
		public Rank ImageStyle {
			get {
				return imageStyle;
			}
			set {
				imageStyle = value;
			}
		}

		public Color DropDownBorderEndColor {
			get {
				return dropDownBorderEndColor;
			}
			set {
				dropDownBorderEndColor = value;
			}
		}

		public Color DropDownBorderStartColor {
			get {
				return dropDownBorderStartColor;
			}
			set {
				dropDownBorderStartColor = value;
			}
		}

		/// <summary>
		/// Setting null reloads the embedded bitmap named by StringPool entry 559, the same one
		/// DrawTabButton paints. Non-null values are stored as given, without the MakeTransparent
		/// call the constructor applies.
		/// </summary>
		public Bitmap ComboArrow {
			get {
				return comboArrow;
			}
			set {
				if (value != null) {
					comboArrow = value;
					return;
				}
				comboArrow = new Bitmap(typeof(GradientToolStripRenderer), StringPool.ReadString(559));
			}
		}

		public Color ArrowColor {
			get {
				return arrowColor;
			}
			set {
				arrowColor = value;
			}
		}

		public int ButtonGradientAngle {
			get {
				return buttonGradientAngle;
			}
			set {
				buttonGradientAngle = value;
			}
		}

		public int ButtonPressedGradientAngle {
			get {
				return buttonPressedGradientAngle;
			}
			set {
				buttonPressedGradientAngle = value;
			}
		}

		public int ButtonNormalGradientAngle {
			get {
				return buttonNormalGradientAngle;
			}
			set {
				buttonNormalGradientAngle = value;
			}
		}

		public int ButtonCheckedGradientAngle {
			get {
				return buttonCheckedGradientAngle;
			}
			set {
				buttonCheckedGradientAngle = value;
			}
		}

		public Color ButtonCheckedStartColor {
			get {
				return buttonCheckedStartColor;
			}
			set {
				buttonCheckedStartColor = value;
			}
		}

		public Color ButtonOutlineColor {
			get {
				return buttonOutlineColor;
			}
			set {
				buttonOutlineColor = value;
			}
		}

		public Color ButtonCheckedEndColor {
			get {
				return buttonCheckedEndColor;
			}
			set {
				buttonCheckedEndColor = value;
			}
		}

		public Color ButtonNormalEndColor {
			get {
				return buttonNormalEndColor;
			}
			set {
				buttonNormalEndColor = value;
			}
		}

		public Color ButtonNormalStartColor {
			get {
				return buttonNormalStartColor;
			}
			set {
				buttonNormalStartColor = value;
			}
		}

		public Color ButtonSelectedStartColor {
			get {
				return buttonSelectedStartColor;
			}
			set {
				buttonSelectedStartColor = value;
			}
		}

		public Color ButtonSelectedEndColor {
			get {
				return buttonSelectedEndColor;
			}
			set {
				buttonSelectedEndColor = value;
			}
		}

		public Color ButtonPressedEndColor {
			get {
				return buttonPressedEndColor;
			}
			set {
				buttonPressedEndColor = value;
			}
		}

		public Color ButtonPressedStartColor {
			get {
				return buttonPressedStartColor;
			}
			set {
				buttonPressedStartColor = value;
			}
		}

		/// <summary>
		/// Chooses the shadow offset of the slider value text, as described at DrawSlider; setting
		/// ShowSliderText to false skips the text altogether.
		/// </summary>
		public Rank SliderTextStyle {
			get {
				return sliderTextStyle;
			}
			set {
				sliderTextStyle = value;
			}
		}

		public bool ShowSliderText {
			get {
				return showSliderText;
			}
			set {
				showSliderText = value;
			}
		}

		public Color SliderTextColor {
			get {
				return sliderTextColor;
			}
			set {
				sliderTextColor = value;
			}
		}

		public Color OverflowButtonBorderColor {
			get {
				return overflowButtonBorderColor;
			}
			set {
				overflowButtonBorderColor = value;
			}
		}

		public Color SliderEndColor {
			get {
				return sliderEndColor;
			}
			set {
				sliderEndColor = value;
			}
		}

		public Color SliderStartColor {
			get {
				return sliderStartColor;
			}
			set {
				sliderStartColor = value;
			}
		}

		public int SliderGradientAngle {
			get {
				return sliderGradientAngle;
			}
			set {
				sliderGradientAngle = value;
			}
		}

		/// <summary>
		/// Font family name for tab captions; DrawTabPage builds a new Font from it on each paint.
		/// </summary>
		public string TabFontName {
			get {
				return tabFontName;
			}
			set {
				tabFontName = value;
			}
		}

		public Color TabTextColor {
			get {
				return tabTextColor;
			}
			set {
				tabTextColor = value;
			}
		}

		public int TabSelectedGradientAngle {
			get {
				return tabSelectedGradientAngle;
			}
			set {
				tabSelectedGradientAngle = value;
			}
		}

		public int TabGradientAngle {
			get {
				return tabGradientAngle;
			}
			set {
				tabGradientAngle = value;
			}
		}

		public Color TabSelectedStartColor {
			get {
				return tabSelectedStartColor;
			}
			set {
				tabSelectedStartColor = value;
			}
		}

		public Color TabSelectedEndColor {
			get {
				return tabSelectedEndColor;
			}
			set {
				tabSelectedEndColor = value;
			}
		}

		public Color TabSelectedBorderColor {
			get {
				return tabSelectedBorderColor;
			}
			set {
				tabSelectedBorderColor = value;
			}
		}

		public Color TabStartColor {
			get {
				return tabStartColor;
			}
			set {
				tabStartColor = value;
			}
		}

		public Color TabEndColor {
			get {
				return tabEndColor;
			}
			set {
				tabEndColor = value;
			}
		}

		public Color TabBorderColor {
			get {
				return tabBorderColor;
			}
			set {
				tabBorderColor = value;
			}
		}
	}
}
