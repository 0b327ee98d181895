/*
 * Exposes the tree's appearance and layout properties, and releases the control's owned resources
 * on disposal. Image properties return a stored image or fall back to a default field when none is
 * set. Each Icon property converts to and from that Image property through DrawingUtilities. The
 * Style properties never replace their Style instances; they copy the incoming Delta into the
 * instance the control already owns. Display geometry is derived from ClientSize minus the column
 * header, the scroll bars and the pinned panel. Most setters end with Invalidate, and a few also
 * trigger layout, so changes show on the next paint.
 */
namespace Infralution.Controls.VirtualTree {
    public partial class VirtualTree : WidgetControl, System.ComponentModel.ISupportInitialize {
        /// <summary>
        /// Sums the widths of visible columns, leaving out fillerColumn. The filler column is
        /// matched by reference because the casts to object bypass any == overload on Column.
        /// Example: visible widths 100 and 80, a hidden 50 and a filler of 200 give 180. An empty
        /// Columns collection gives 0.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual int TotalColumnWidth
        {
            get {
                int width = 0;
                // Walks the enumerator by hand and disposes it in finally when it implements
                // IDisposable, just as a foreach loop would.
                System.Collections.IEnumerator enumerator = Columns.GetEnumerator();
                try {
                    while (enumerator.MoveNext())
                    {
                        Column column = (Column)enumerator.Current;
                        if (column.Visible && (object)column != (object)fillerColumn)
                        {
                            width += column.Width;
                        }
                    }
                } finally {
                    System.IDisposable disposable = enumerator as System.IDisposable;
                    if (disposable != null) {
                        disposable.Dispose();
                    }
                }
                return width;
            }
        }
        /// <summary>
        /// The horizontal pixel offset of the scrollable area. The getter returns the stored field
        /// and does not clamp it again, so it changes only through the setter below.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int HorzScrollOffset
        {
            get {
                return horzScrollOffsetField;
            }
            set {
                // The offset is kept within 0 to Maximum minus LargeChange, the last position at
                // which a full page of columns is still shown. For example, Maximum 500 and
                // LargeChange 200 give a limit of 300, so a request for 350 is stored as 300 and a
                // request for -20 is stored as 0. Content narrower than the page gives a limit of
                // 0, not a negative one, which the scroll bar's Value would reject.
                int maxOffset = System.Math.Max(0, HorzScrollBar.Maximum - HorzScrollBar.LargeChange);
                if (value < 0)
                {
                    value = 0;
                }
                if (value > maxOffset)
                {
                    value = maxOffset;
                }
                horzScrollOffsetField = value;
                // The scroll bar is given the already clamped value, so it always matches the
                // stored field.
                HorzScrollBar.Value = horzScrollOffsetField;
                // LayoutWidgets runs after the new offset is stored in both the field and the
                // scroll bar. Invalidate then requests a repaint of the whole control.
                LayoutWidgets();
                Invalidate();
            }
        }
        /// <summary>
        /// Setting this only stores the flag; nothing is laid out or redrawn here.
        /// </summary>
        [System.ComponentModel.Description("Should the displayed rows scroll as the vertical scroll thumb is moved")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Category("Behavior")]
        public virtual bool TrackVertScroll
        {
            get {
                return trackThumbScroll;
            }
            set {
                trackThumbScroll = value;
            }
        }
        /// <summary>
        /// Choosing a different template runs InitializeStyles and then PerformLayout. Assigning
        /// the current template again does nothing, so InitializeStyles is not rerun. The template
        /// also decides UseThemedHeaders for as long as that property has not been set explicitly.
        /// </summary>
        [System.ComponentModel.Description("Set the default style properties, icons and line style to the values for the given template")]
        [System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(Infralution.Controls.VirtualTree.StyleTemplate.ClassicXP)]
        public StyleTemplate StyleTemplate
        {
            get {
                return styleTemplate;
            }
            set {
                if (styleTemplate != value)
                {
                    styleTemplate = value;
                    InitializeStyles();
                    PerformLayout();
                }
            }
        }
        /// <summary>
        /// A null collapseImage means the default image is used, so setting null restores the
        /// default. The setter always invalidates, even when the same image is assigned again.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The image displayed by the tree to allow the user to collapse a row")]
        public virtual System.Drawing.Image CollapseImage
        {
            get {
                if (collapseImage != null)
                {
                    return collapseImage;
                }
                return defaultCollapseImage;
            }
            set {
                collapseImage = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Follows the same rule as CollapseImage: a null stored image falls back to
        /// defaultExpandImage, and every set repaints.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The image displayed by the tree to allow the user to expand a row")]
        public virtual System.Drawing.Image ExpandImage
        {
            get {
                if (expandImage != null)
                {
                    return expandImage;
                }
                return defaultExpandImage;
            }
            set {
                expandImage = value;
                Invalidate();
            }
        }
        /// <summary>
        /// A null stored image means defaultSortAscendingImage is returned. Every assignment
        /// invalidates the control.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The sort image displayed for columns sorted in ascending order")]
        public virtual System.Drawing.Image SortAscendingImage
        {
            get {
                if (sortAscendingImage != null)
                {
                    return sortAscendingImage;
                }
                return defaultSortAscendingImage;
            }
            set {
                sortAscendingImage = value;
                Invalidate();
            }
        }
        /// <summary>
        /// The getter casts the current image with as, so an Image that is not a Bitmap reaches
        /// ConvertBitmapToIcon as null. The setter goes through SortAscendingImage, so it gets that
        /// setter's Invalidate. This property is hidden from designer serialization, so only the
        /// Image form is persisted.
        /// </summary>
        [System.ComponentModel.Description("Sets/Gets the SortAscendingImage property as an Icon")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Category("Appearance")]
        public virtual System.Drawing.Icon SortAscendingIcon
        {
            get {
                return DrawingUtilities.ConvertBitmapToIcon(SortAscendingImage as System.Drawing.Bitmap);
            }
            set {
                SortAscendingImage = DrawingUtilities.ConvertIconToBitmap(value);
            }
        }
        /// <summary>
        /// Works like SortAscendingImage, with defaultSortDescendingImage as the fallback.
        /// </summary>
        [System.ComponentModel.Description("The sort image displayed for columns sorted in descending order")]
        [System.ComponentModel.Category("Appearance")]
        public virtual System.Drawing.Image SortDescendingImage
        {
            get {
                if (sortDescendingImage != null)
                {
                    return sortDescendingImage;
                }
                return defaultSortDescendingImage;
            }
            set {
                sortDescendingImage = value;
                Invalidate();
            }
        }
        /// <summary>
        /// The Icon view of SortDescendingImage. It converts both ways and repaints through the
        /// Image setter.
        /// </summary>
        [System.ComponentModel.Description("Sets/Gets the SortDescendingImage property as an Icon")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Category("Appearance")]
        public virtual System.Drawing.Icon SortDescendingIcon
        {
            get {
                return DrawingUtilities.ConvertBitmapToIcon(SortDescendingImage as System.Drawing.Bitmap);
            }
            set {
                SortDescendingImage = DrawingUtilities.ConvertIconToBitmap(value);
            }
        }
        /// <summary>
        /// The getter falls back to defaultFocusImage when no focus image has been assigned. Each
        /// set invalidates.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The image displayed in the row header when a row has focus")]
        public virtual System.Drawing.Image FocusImage
        {
            get {
                if (focusImage != null)
                {
                    return focusImage;
                }
                return defaultFocusImage;
            }
            set {
                focusImage = value;
                Invalidate();
            }
        }
        /// <summary>
        /// The Icon view of FocusImage. A non-Bitmap FocusImage is passed to the converter as null.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Description("Sets/Gets the FocusImage property as an Icon")]
        [System.ComponentModel.Category("Appearance")]
        public virtual System.Drawing.Icon FocusIcon
        {
            get {
                return DrawingUtilities.ConvertBitmapToIcon(FocusImage as System.Drawing.Bitmap);
            }
            set {
                FocusImage = DrawingUtilities.ConvertIconToBitmap(value);
            }
        }
        /// <summary>
        /// Unlike the images above, the setter skips the repaint when the same object is already
        /// stored. The comparison is made against the stored field, not the effective image.
        /// Assigning the default image object therefore stores it explicitly and still invalidates.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The image displayed in the row header and cells to indicate an error in the data")]
        public virtual System.Drawing.Image ErrorImage
        {
            get {
                if (errorImage != null)
                {
                    return errorImage;
                }
                return defaultErrorImage;
            }
            set {
                if ((object)value != (object)errorImage)
                {
                    errorImage = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Converts through ErrorImage, so assigning an icon always produces a new bitmap
        /// reference, which passes the setter's equality check and repaints.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Description("Sets/Gets the ErrorImage property as an Icon")]
        [System.ComponentModel.Category("Appearance")]
        public virtual System.Drawing.Icon ErrorIcon
        {
            get {
                return DrawingUtilities.ConvertBitmapToIcon(ErrorImage as System.Drawing.Bitmap);
            }
            set {
                ErrorImage = DrawingUtilities.ConvertIconToBitmap(value);
            }
        }
        /// <summary>
        /// Falls back to defaultPinImage when unset. The setter repaints only when the reference
        /// changes.
        /// </summary>
        [System.ComponentModel.Description("The image displayed in the Column header to indicate that a column is pinned")]
        [System.ComponentModel.Category("Appearance")]
        public virtual System.Drawing.Image PinImage
        {
            get {
                if (pinImage != null)
                {
                    return pinImage;
                }
                return defaultPinImage;
            }
            set {
                if ((object)value != (object)pinImage)
                {
                    pinImage = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// The Icon view of PinImage. It is hidden from serialization like the other Icon
        /// properties.
        /// </summary>
        [System.ComponentModel.Description("Sets/Gets the PinImage property as an Icon")]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Icon PinIcon
        {
            get {
                return DrawingUtilities.ConvertBitmapToIcon(PinImage as System.Drawing.Bitmap);
            }
            set {
                PinImage = DrawingUtilities.ConvertIconToBitmap(value);
            }
        }
        /// <summary>
        /// The setter keeps the existing headerStyle instance and copies only value.Delta into it,
        /// so code holding the old reference sees the change. A null value throws
        /// ArgumentNullException. Content serialization makes the designer write the style's own
        /// properties rather than a new instance. This setter does not invalidate.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Description("The drawing attributes to use for headers")]
        [System.ComponentModel.Category("Appearance")]
        public Style HeaderStyle
        {
            get {
                return headerStyle;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                headerStyle.Delta = value.Delta;
            }
        }
        /// <summary>
        /// Same copy-the-Delta rule as HeaderStyle, applied to the style used while a header is
        /// pressed. Null is rejected.
        /// </summary>
        [System.ComponentModel.Description("The drawing attributes to use for headers when pressed")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Category("Appearance")]
        public Style HeaderPressedStyle
        {
            get {
                return headerPressedStyle;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                headerPressedStyle.Delta = value.Delta;
            }
        }
        /// <summary>
        /// Copies the Delta into the owned headerHotStyle. The instance returned by the getter
        /// never changes.
        /// </summary>
        [System.ComponentModel.Description("The drawing attributes to use for headers when mouse is over the header")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Category("Appearance")]
        public Style HeaderHotStyle
        {
            get {
                return headerHotStyle;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                headerHotStyle.Delta = value.Delta;
            }
        }
        /// <summary>
        /// Null throws; otherwise only the Delta is copied into headerDropStyle.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The drawing attributes to use for headers when dragging and dropping columns")]
        public Style HeaderDropStyle
        {
            get {
                return headerDropStyle;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                headerDropStyle.Delta = value.Delta;
            }
        }
        /// <summary>
        /// Same pattern for the style used when printing headers.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Description("The drawing attributes to use when printing headers")]
        public Style HeaderPrintStyle
        {
            get {
                return headerPrintStyle;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                headerPrintStyle.Delta = value.Delta;
            }
        }
        /// <summary>
        /// The setter copies the Delta into the owned rowStyle instead of replacing it. Style
        /// objects handed out by the getter therefore stay attached to the control.
        /// </summary>
        [System.ComponentModel.Description("The drawing attributes to use for rows")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Category("Appearance")]
        public Style RowStyle
        {
            get {
                return rowStyle;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                rowStyle.Delta = value.Delta;
            }
        }
        /// <summary>
        /// Copies the Delta into rowOddStyle. Null is rejected.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Description("The drawing attributes to use for odd rows")]
        public Style RowOddStyle
        {
            get {
                return rowOddStyle;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                rowOddStyle.Delta = value.Delta;
            }
        }
        /// <summary>
        /// Copies the Delta into rowEvenStyle. Null is rejected.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Description("The drawing attributes to use for even rows")]
        [System.ComponentModel.Category("Appearance")]
        public Style RowEvenStyle
        {
            get {
                return rowEvenStyle;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                rowEvenStyle.Delta = value.Delta;
            }
        }
        /// <summary>
        /// Same Delta copy, applied to rowSelectedStyle.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The drawing attributes to use for selected rows")]
        public Style RowSelectedStyle
        {
            get {
                return rowSelectedStyle;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                rowSelectedStyle.Delta = value.Delta;
            }
        }
        /// <summary>
        /// Same Delta copy, applied to the style for selected rows while the control lacks focus.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The drawing attributes to use for selected rows when the control does not have focus")]
        public Style RowSelectedUnfocusedStyle
        {
            get {
                return rowSelectedUnfocusedStyle;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                rowSelectedUnfocusedStyle.Delta = value.Delta;
            }
        }
        /// <summary>
        /// The print-time row style follows the same rule: the instance is kept and only its Delta
        /// is overwritten.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The drawing attributes to use when printing rows")]
        public Style RowPrintStyle
        {
            get {
                return rowPrintStyle;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                rowPrintStyle.Delta = value.Delta;
            }
        }
        /// <summary>
        /// Delta copy for the odd-row print style.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The drawing attributes to use when printing odd rows")]
        public Style RowPrintOddStyle
        {
            get {
                return rowPrintOddStyle;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                rowPrintOddStyle.Delta = value.Delta;
            }
        }
        /// <summary>
        /// Delta copy for the even-row print style.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The drawing attributes to use when printing even rows")]
        public Style RowPrintEvenStyle
        {
            get {
                return rowPrintEvenStyle;
            }
            set {
                if (value == null)
                {
                    throw new System.ArgumentNullException();
                }
                rowPrintEvenStyle.Delta = value.Delta;
            }
        }
        /// <summary>
        /// A stored value of LineStyle.Default means the default line style is used. The getter
        /// returns Default only if defaultLineStyle itself is Default. Setting Default restores the
        /// fallback.
        /// </summary>
        [System.ComponentModel.Description("The style of line to draw connections between rows")]
        [System.ComponentModel.Category("Appearance")]
        public virtual LineStyle LineStyle
        {
            get {
                if (lineStyle != LineStyle.Default)
                {
                    return lineStyle;
                }
                return defaultLineStyle;
            }
            set {
                lineStyle = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Color.Empty marks the color as unset. For example, assigning Color.Empty makes the
        /// getter return defaultLineColor, while any other color, including Black, is returned as
        /// stored.
        /// </summary>
        [System.ComponentModel.Description("The color to draw connections between rows")]
        [System.ComponentModel.Category("Appearance")]
        public virtual System.Drawing.Color LineColor
        {
            get {
                if (!(lineColor == System.Drawing.Color.Empty))
                {
                    return lineColor;
                }
                return defaultLineColor;
            }
            set {
                lineColor = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Stores the mode and repaints. The DefaultValue attribute only tells the designer which
        /// value needs no serialization.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(ImageDrawMode.Tile)]
        [System.ComponentModel.Description("The mode to use to draw the background image")]
        public virtual ImageDrawMode BackgroundImageMode
        {
            get {
                return backgroundImageMode;
            }
            set {
                backgroundImageMode = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Only stores the flag; no repaint is needed.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Description("Should the background image be printed")]
        public virtual bool PrintBackgroundImage
        {
            get {
                return printBackgroundImage;
            }
            set {
                printBackgroundImage = value;
            }
        }
        /// <summary>
        /// While useTemplateThemedHeaders is set, the template decides: ClassicXP or XP enables
        /// themes and any other template disables them. After that, themes are used only if
        /// VisualStyleRenderer.IsSupported. Example: with template XP but visual styles
        /// unavailable, the result is false. Any explicit set clears useTemplateThemedHeaders, so
        /// later template changes no longer affect this value.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Should the control use themes (Visual Styles) to draw the column and row headers")]
        public bool UseThemedHeaders
        {
            get {
                bool useThemes = useThemedHeaders;
                if (useTemplateThemedHeaders)
                {
                    useThemes = styleTemplate == Infralution.Controls.VirtualTree.StyleTemplate.ClassicXP || styleTemplate == Infralution.Controls.VirtualTree.StyleTemplate.XP;
                }
                if (useThemes)
                {
                    return System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported;
                }
                return false;
            }
            set {
                useThemedHeaders = value;
                useTemplateThemedHeaders = false;
                Invalidate();
            }
        }
        /// <summary>
        /// The header accessibility object is created on first use by
        /// CreateHeaderAccessibilityInstance and then cached in headerAccessibilityObject.
        /// </summary>
        protected internal System.Windows.Forms.AccessibleObject HeaderAccessibilityObject
        {
            get {
                if (headerAccessibilityObject == null)
                {
                    headerAccessibilityObject = CreateHeaderAccessibilityInstance();
                }
                return headerAccessibilityObject;
            }
        }
        /// <summary>
        /// Passes straight through to base.Text. The override exists to hide the property from the
        /// designer, the property grid and serialization.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public override string Text
        {
            get {
                return base.Text;
            }
            set {
                base.Text = value;
            }
        }
        /// <summary>
        /// Passes straight through to base.AllowDrop. The override only adds a DefaultValue of true
        /// for the designer.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public override bool AllowDrop
        {
            get {
                return base.AllowDrop;
            }
            set {
                base.AllowDrop = value;
            }
        }
        /// <summary>
        /// Returns the panel that holds the pinned columns.
        /// </summary>
        protected internal PanelWidget PinnedPanel
        {
            get {
                return pinnedPanel;
            }
        }
        protected internal PanelWidget ScrollablePanel
        {
            get {
                return scrollablePanel;
            }
        }
        /// <summary>
        /// The pinned and scrollable column lists are read from their panels on each call, not
        /// cached here.
        /// </summary>
        protected internal SimpleColumnList PinnedColumns
        {
            get {
                return pinnedPanel.Columns;
            }
        }
        protected internal SimpleColumnList ScrollableColumns
        {
            get {
                return scrollablePanel.Columns;
            }
        }
        /// <summary>
        /// The rectangle left for rows, built from DisplayLeft, DisplayTop, DisplayWidth and
        /// DisplayHeight.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override System.Drawing.Rectangle DisplayRectangle
        {
            get {
                return new System.Drawing.Rectangle(DisplayLeft, DisplayTop, DisplayWidth, DisplayHeight);
            }
        }
        /// <summary>
        /// Subtracts the header height and the horizontal scroll bar height from the client height
        /// when each is shown, clamping at 0. Example: a client height of 300 with a 24 pixel
        /// header and a 17 pixel bar gives 259, and a 30 pixel client gives 0 rather than -11. This
        /// uses HeaderHeight, while DisplayTop reads headerHeightField directly.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual int DisplayHeight
        {
            get {
                System.Drawing.Size clientSize = ClientSize;
                int height = clientSize.Height;
                if (ShowColumnHeaders)
                {
                    height -= HeaderHeight;
                }
                if (ShowHorzScroll)
                {
                    height -= HorzScrollBar.Height;
                }
                return System.Math.Max(0, height);
            }
        }
        /// <summary>
        /// The client width minus the vertical scroll bar when it is shown, never less than 0.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual int DisplayWidth
        {
            get {
                System.Drawing.Size clientSize = ClientSize;
                int width = clientSize.Width;
                if (ShowVertScroll)
                {
                    width -= VertScrollBar.Width;
                }
                return System.Math.Max(0, width);
            }
        }
        /// <summary>
        /// Also subtracts the pinned panel's column width, giving the room left for scrolling
        /// columns. Example: 400 minus a 17 pixel bar minus 120 pinned pixels gives 263. A pinned
        /// width larger than the client gives 0.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual int ScrollableDisplayWidth
        {
            get {
                System.Drawing.Size clientSize = ClientSize;
                int width = clientSize.Width;
                if (ShowVertScroll)
                {
                    width -= VertScrollBar.Width;
                }
                width -= PinnedPanel.TotalColumnWidth;
                return System.Math.Max(0, width);
            }
        }
        /// <summary>
        /// The display is offset only in right-to-left mode with the vertical scroll bar shown. It
        /// is then shifted right by the bar's width, leaving that strip at the left edge. In every
        /// other case it starts at 0.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        protected virtual int DisplayLeft
        {
            get {
                if (RightToLeft != System.Windows.Forms.RightToLeft.Yes)
                {
                    return 0;
                }
                if (!ShowVertScroll)
                {
                    return 0;
                }
                return VertScrollBar.Width;
            }
        }
        /// <summary>
        /// Rows start below the column headers when they are shown. The stored header height is
        /// cast to int.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        protected virtual int DisplayTop
        {
            get {
                if (!ShowColumnHeaders)
                {
                    return 0;
                }
                return (int)headerHeightField;
            }
        }
        protected Style DefaultStyle
        {
            get {
                return defaultStyle;
            }
        }
        protected System.Windows.Forms.Panel VertScrollBarPanel
        {
            get {
                return vertScrollBarPanel;
            }
        }
        protected internal System.Windows.Forms.VScrollBar VertScrollBar
        {
            get {
                return vertScrollBar;
            }
        }
        protected internal System.Windows.Forms.HScrollBar HorzScrollBar
        {
            get {
                return horzScrollBar;
            }
        }
        /// <summary>
        /// The setter also changes the scroll bar's visibility. When showing it, the setter brings
        /// it to the front so it sits above the other child controls.
        /// </summary>
        protected virtual bool ShowHorzScroll
        {
            get {
                return showHorzScroll;
            }
            set {
                showHorzScroll = value;
                HorzScrollBar.Visible = value;
                if (value)
                {
                    HorzScrollBar.BringToFront();
                }
            }
        }
        /// <summary>
        /// Toggles the panel that contains the vertical scroll bar rather than the bar itself. The
        /// panel is brought to the front when it is shown.
        /// </summary>
        protected virtual bool ShowVertScroll
        {
            get {
                return showVertScroll;
            }
            set {
                showVertScroll = value;
                VertScrollBarPanel.Visible = value;
                if (value)
                {
                    VertScrollBarPanel.BringToFront();
                }
            }
        }
        /// <summary>
        /// Only stores the flag; nothing here reacts to it changing.
        /// </summary>
        protected internal bool EditorLayoutSuspended
        {
            get {
                return editorLayoutSuspended;
            }
            set {
                editorLayoutSuspended = value;
            }
        }
        /// <summary>
        /// Returning false stops Windows Forms from scaling the child controls during automatic
        /// scaling.
        /// </summary>
        protected override bool ScaleChildren
        {
            get {
                return false;
            }
        }
        /// <summary>
        /// Only stores the flag; nothing here reacts to it changing.
        /// </summary>
        protected virtual bool KeyboardNavigationInUse
        {
            get {
                return keyboardNavigationInUse;
            }
            set {
                keyboardNavigationInUse = value;
            }
        }
        /// <summary>
        /// Only stores the row reference; no validation or repaint happens here.
        /// </summary>
        protected internal virtual Row AnchorRow
        {
            get {
                return anchorRowField;
            }
            set {
                anchorRowField = value;
            }
        }
        /// <summary>
        /// Uses the full control Height, not ClientSize, minus the header, divided by the minimum
        /// row height with integer division. Example: Height 300, DisplayTop 24 and MinRowHeight 16
        /// give 276 / 16 = 17. MinRowHeight must be positive, since integer division by zero
        /// throws.
        /// </summary>
        protected internal int MaxVisibleRows
        {
            get {
                return (Height - DisplayTop) / MinRowHeight;
            }
        }
        protected internal int MinScrollableWidth
        {
            get {
                return minScrollableWidth;
            }
        }
        /// <summary>
        /// These menu item properties only get and set their backing fields.
        /// </summary>
        protected System.Windows.Forms.ToolStripMenuItem SortAscendingMenuItem
        {
            get {
                return sortAscendingMenuItem;
            }
            set {
                sortAscendingMenuItem = value;
            }
        }
        protected System.Windows.Forms.ToolStripMenuItem SortDescendingMenuItem
        {
            get {
                return sortDescendingMenuItem;
            }
            set {
                sortDescendingMenuItem = value;
            }
        }
        protected System.Windows.Forms.ToolStripMenuItem BestFitMenuItem
        {
            get {
                return bestFitMenuItem;
            }
            set {
                bestFitMenuItem = value;
            }
        }
        protected System.Windows.Forms.ToolStripMenuItem BestFitAllMenuItem
        {
            get {
                return bestFitAllMenuItem;
            }
            set {
                bestFitAllMenuItem = value;
            }
        }
        protected System.Windows.Forms.ToolStripMenuItem AutoFitMenuItem
        {
            get {
                return autoFitMenuItem;
            }
            set {
                autoFitMenuItem = value;
            }
        }
        protected System.Windows.Forms.ToolStripMenuItem PinnedMenuItem
        {
            get {
                return pinnedMenuItem;
            }
            set {
                pinnedMenuItem = value;
            }
        }
        protected System.Windows.Forms.ToolStripMenuItem CustomizeMenuItem
        {
            get {
                return customizeMenuItem;
            }
            set {
                customizeMenuItem = value;
            }
        }
        protected System.Windows.Forms.ToolStripMenuItem ShowColumnsMenuItem
        {
            get {
                return showColumnsMenuItem;
            }
            set {
                showColumnsMenuItem = value;
            }
        }
        /// <summary>
        /// The getter only reads isInitializing; nothing here sets it.
        /// </summary>
        protected bool Initializing
        {
            get {
                return isInitializing;
            }
        }
        /// <summary>
        /// base.Dispose runs first, and the owned objects are released only when disposing is true;
        /// the finalizer path does nothing here. The panels and the root row are nulled after
        /// disposal, so a second Dispose call skips them. dataSourceField is only dropped, not
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
            if (disposing)
            {
                // The event is static, so unsubscribing is what lets the control be collected. A
                // newly built delegate still removes the handler because delegates compare equal
                // by target and method.
                CultureManager.ApplicationUICultureChanged -= new CultureManager.CultureChangedHandler(OnApplicationUICultureChanged);
                if (headerContextMenu != null)
                {
                    headerContextMenu.Dispose();
                }
                if (cellEditors != null)
                {
                    // Disposes every cell editor in cellEditors, using the same manual enumeration
                    // as a foreach loop.
                    System.Collections.IEnumerator enumerator = cellEditors.GetEnumerator();
                    try {
                        while (enumerator.MoveNext())
                        {
                            CellEditor editor = (CellEditor)enumerator.Current;
                            editor.Dispose();
                        }
                    } finally {
                        System.IDisposable disposable = enumerator as System.IDisposable;
                        if (disposable != null) {
                            disposable.Dispose();
                        }
                    }
                }
                if (pinnedPanel != null)
                {
                    pinnedPanel.Dispose();
                    pinnedPanel = null;
                }
                if (scrollablePanel != null)
                {
                    scrollablePanel.Dispose();
                    scrollablePanel = null;
                }
                if (rootRow != null)
                {
                    rootRow.Dispose();
                    rootRow = null;
                }
                dataSourceField = null;
            }
        }
    }
}
