/*
 * Paints tool strips, menu bars, drop-down menus, overflow buttons, grips, separators, check
 * marks, item images and item text with linear gradients, taking every color, angle and style from
 * private fields that public properties expose. Each ToolStripRenderer hook either calls the base
 * or hands off to a public virtual Draw method, so a subclass can replace one piece without
 * touching the rest. Drop-down menu items are painted in layers: the background, then a bitmap bar
 * MenuDropDown_BitmapBarWidth pixels wide on the left, then a highlight when the item is selected
 * and enabled. Top-level menu items get a highlight whose shape follows the direction their
 * drop-down opens. Three extra methods paint a ThemedProgressBar, the border and button of a
 * ThemedComboBox, and a tab page tab from the same settings. The constructor loads the arrow
 * bitmaps that DrawOverflow and StealDrawComboBoxButton read.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using App.Resources;

namespace CustomToolStripRendererControls
{
    /// <summary>
    /// Abstract, so only a derived class can be instantiated; every hook and Draw method below is
    /// inherited as is unless that class overrides it.
    /// </summary>
    public abstract class BaseRenderer : ToolStripRenderer
    {
        /// <summary>
        /// Fills the combo-box arrow and both overflow arrows from ImageResources through their
        /// properties and calls MakeTransparent on each. The combo-box arrow goes through a setter
        /// that substitutes an embedded "combobox.png" when it is given null.
        /// </summary>
        public BaseRenderer()
        {
            #region loading the needed icons
            Themed_ComboBox_ArrowBitmap = ImageResources.ComboArrow;
            Themed_ComboBox_ArrowBitmap.MakeTransparent();

            Overflow_ArrowHorizontal = ImageResources.OverflowArrowHorizontal;
            Overflow_ArrowHorizontal.MakeTransparent();

            Overflow_ArrowVertical = ImageResources.OverflowArrowVertical;
            Overflow_ArrowVertical.MakeTransparent();
            #endregion
        }

        #region variables
        //Controls
        private Color toolstrippanelColor1 = Color.Black;
        /// <summary>
        /// Panel gradient settings. They are kept and exposed, and DrawToolStripPanel is the place
        /// a subclass paints with them.
        /// </summary>
        private Color toolstrippanelColor2 = Color.Gray;
        /// <summary>
        /// Defaults to 0 degrees. In a LinearGradientBrush the angle is measured clockwise from the
        /// x-axis, so 0 runs the gradient left to right and 90 runs it top to bottom.
        /// </summary>
        private int toolstrippanelangle;

        /// <summary>
        /// Selects the grip pattern in DrawGrip. With none, DrawGrip returns before it creates any
        /// brush.
        /// </summary>
        private ToolStripGripHandleType gripHandleType = ToolStripGripHandleType.doubleline;
        private Color gripHandleColor1 = Color.Black;
        private Color gripHandleColor2 = Color.Gray;
        /// <summary>
        /// Gradient angle for the grip. DrawGrip reads it through GripHandle_Angle and turns the
        /// brush into pens, so lines and dots take their colors from positions along this gradient.
        /// </summary>
        private int gripHandleangle = 90;

        /// <summary>
        /// The constructor sets both bitmaps. DrawOverflow uses the vertical one when the overflow
        /// button is narrower than it is tall, and the horizontal one otherwise.
        /// </summary>
        private Bitmap overflow_arrowhorizontal;
        private Bitmap overflow_arrowvertical;

        /// <summary>
        /// Normal overflow gradient. Pressed and highlight have their own triples below, and
        /// DrawOverflow checks pressed before selected.
        /// </summary>
        private int overflow_angle = 90;
        private Color overflow_color1 = Color.Black;
        private Color overflow_color2 = Color.Gray;

        /// <summary>
        /// Gradient for an overflow button while it is pressed.
        /// </summary>
        private Color overflow_presscolor1 = Color.White;
        private Color overflow_presscolor2 = Color.Gray;
        private int overflow_pressangle = 90;

        /// <summary>
        /// Gradient for an overflow button while it is selected but not pressed.
        /// </summary>
        private Color overflow_hightlightcolor1 = Color.Gray;
        private Color overflow_hightlightcolor2 = Color.White;
        private int overflow_highlightangle = 90;

        /// <summary>
        /// OnRenderItemText assigns this to every enabled item before the base draws the text.
        /// Disabled items get universal_disabledtextcolor instead.
        /// </summary>
        private Color universal_textcolor = Color.White;
        private Color universal_disabledtextcolor= Color.Gray;
        /// <summary>
        /// Gradient for the background of any strip that is not a drop-down. Drop-downs are painted
        /// from the menudropdown colors instead.
        /// </summary>
        private Color universal_color1 = Color.Black;
        private Color universal_color2 = Color.Gray;
        private int universal_angle;

        /// <summary>
        /// Passed to SetLayeredWindowAttributes each time a drop-down item is painted, so a new
        /// value takes effect on the next paint.
        /// </summary>
        private int menu_transparency = 200;

        /// <summary>
        /// Colors for the highlight on top-level menu items. The shadow pair is filled first, and
        /// only while the item is pressed.
        /// </summary>
        private Color menu_highlightcolor1 = Color.Gray;
        private Color menu_highlightcolor2 = Color.Black;
        private Color menu_shadowhighlightcolor1 = Color.Gray;
        private Color menu_shadowhighlightcolor2 = Color.Black;

        /// <summary>
        /// Gradient behind a check mark in DrawCheck. Its first color also draws the outline around
        /// the check area.
        /// </summary>
        private int menudropdown_image_back_angle;
        private Color menudropdown_image_back_color1 = Color.Black;
        private Color menudropdown_image_back_color2 = Color.White;
        /// <summary>
        /// Width of the left bitmap bar, 25 by default. It also sets the left edge of the NoColumn
        /// highlight and the start of horizontal separators (25 + 10 = 35 by default).
        /// </summary>
        private int menudrop_bitmapbarwidth = 25;
        /// <summary>
        /// Drop-down background colors. Both are passed through ControlPaint.Light before use, so
        /// the fill is always a lighter shade than the colors set here.
        /// </summary>
        private Color menudropdown_color1 = Color.Black;
        private Color menudropdown_color2 = Color.Gray;
        private Color menudropdown_separatorcolor = Color.Gray;
        private Color menudropdown_highlightcolor1 = Color.Gray;
        private Color menudropdown_highlightcolor2 = Color.Black;
        private Color menudropdown_highlightbordercolor = Color.Black;
        /// <summary>
        /// Shared angle used by the drop-down background, the bitmap bar, the drop-down highlight
        /// and every top-level menu highlight. Changing it rotates all of them together.
        /// </summary>
        private int menudropdown_angle;
        /// <summary>
        /// Left at the enum's default value. DrawMenuDropDownItemHighlight treats any value other
        /// than NoColumn as a highlight across the full item width.
        /// </summary>
        private MenuHighlightType menudropdown_highlighttype;
        /// <summary>
        /// Chooses in DrawImage where the greyed shadow copy of a selected item's image is drawn.
        /// </summary>
        private MenuHighlightImageEffect menudropdown_highlightimageeffect = MenuHighlightImageEffect.shadowdownleft;

        /// <summary>
        /// DrawMenuDropDownItemBitmapBar passes these in reverse order, color2 first, so color2
        /// sits at the start of the gradient.
        /// </summary>
        private Color menudropdown_bitmapbarcolor1 = Color.Gray;
        private Color menudropdown_bitmapbarcolor2 = Color.Black;

        #region themed controls
        /// <summary>
        /// Stretched over the combo-box button rectangle. The property setter never stores null.
        /// </summary>
        private Bitmap combobox_arrowbitmap;
        /// <summary>
        /// Drawn as the combo-box border while the box is in the highlight or pressed state. Other
        /// states use combobox_bordercolor.
        /// </summary>
        private Color combobox_highlightbordercolor = Color.Black;
        private int combobox_pressangle = 90;
        private int combobox_disabledangle = 90;
        private int combobox_highlightangle = 90;
        /// <summary>
        /// Each combo-box state (normal, highlight, disabled, pressed) has its own pair of colors
        /// and its own angle, chosen in StealDrawComboBoxButton.
        /// </summary>
        private int combobox_angle = 90;
        private Color combobox_color1 = Color.Black;
        private Color combobox_bordercolor = Color.White;
        private Color combobox_color2 = Color.Gray;
        private Color combobox_highlightcolor2 = Color.Gray;
        private Color combobox_highlightcolor1 = Color.Black;
        private Color combobox_presscolor1 = Color.Gray;
        private Color combobox_presscolor2 = Color.Black;
        private Color combobox_disabledcolor2 = Color.Gray;
        private Color combobox_disabledcolor1 = Color.Gray;

        /// <summary>
        /// Reuses the image-effect values to offset a black greyed copy of the progress text by one
        /// pixel before the real text is drawn over it.
        /// </summary>
        private MenuHighlightImageEffect progressbartexteffect = MenuHighlightImageEffect.shadowdownleft;
        /// <summary>
        /// When false, StealDrawProgressBar draws no text, only the background, the fill and the
        /// border.
        /// </summary>
        private bool progressbarshowpercent = true;
        private Color progressbartext_color = Color.White;
        private Color progressbar_bordercolor = Color.Black;
        private Color progressbarcolor2 = Color.Gray;
        private Color progressbarcolor1 = Color.Black;
        /// <summary>
        /// Used as is for horizontal bars. Vertical bars add 90 degrees to it.
        /// </summary>
        private int progressbarangle;



        /// <summary>
        /// Family name of Control.DefaultFont, read once when the renderer is built. Each tab draw
        /// creates a new Font from this name.
        /// </summary>
        private String tab_fontname = Control.DefaultFont.FontFamily.GetName(0);
        private Color tab_ForeColor = Color.White;
        /// <summary>
        /// Gradient angles for normal and highlighted tabs. Both default to 0, a left-to-right
        /// gradient.
        /// </summary>
        private int tabangle;
        private int tabhighlightangle;
        private Color tabcolor1 = Color.Black;
        private Color tabcolor2 = Color.Gray;
        private Color tabbordercolor = Color.White;
        private Color tabhighlightcolor1 = Color.Black;
        private Color tabhighlightcolor2 = Color.Gray;
        private Color tabhighlightbordercolor = Color.Black;
        #endregion
        #endregion

        #region Overriden Functions
        /// <summary>
        /// Left to the base, which raises the RenderItemBackground event and paints nothing itself.
        /// </summary>
        protected override void OnRenderItemBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderItemBackground(e);
        }


        /// <summary>
        /// The base method is not called, so DrawButtonBackground is the only painting a button
        /// background gets.
        /// </summary>
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            DrawButtonBackground(e);
        }


        /// <summary>
        /// Drop-down buttons keep the base behavior; only plain and split buttons go through
        /// DrawButtonBackground.
        /// </summary>
        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderDropDownButtonBackground(e);

        }


        protected override void OnRenderLabelBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderLabelBackground(e);

        }


        /// <summary>
        /// Drop-down items are painted in layers. Top-level items only get a highlight that depends
        /// on the direction their drop-down opens.
        /// </summary>
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            if (e.Item.IsOnDropDown)
            {
                // Runs for every drop-down item on every paint. It reads the strip window's value
                // at index -0x14, writes it back with 0x80000 ORed in, then passes
                // Menu_Transparency to SetLayeredWindowAttributes.
                int bitnr = NativeMethods.GetWindowLongA(e.ToolStrip.Handle, -0x14);
                int previousExStyle = NativeMethods.SetWindowLongA(e.ToolStrip.Handle, -0x14, bitnr | 0x80000);
                NativeMethods.SetLayeredWindowAttributes(e.ToolStrip.Handle, 0, Menu_Transparency, 2);

                // Order matters: the background covers the whole visible area, so drawing it after
                // the bar or the highlight would hide them.
                DrawMenuDropDownItemBackground(e);

                // Items shown on an overflow drop-down get no bar. DrawMenuDropDownItemBitmapBar
                // checks the same flag again.
                if (!e.Item.IsOnOverflow)
                { DrawMenuDropDownItemBitmapBar(e); }

                // A highlight is drawn only when the item is both selected and enabled, so a
                // disabled item under the mouse keeps its plain background.
                if (e.Item.Selected)
                {
                    if (e.Item.Enabled)
                    {
                        DrawMenuDropDownItemHighlight(e);
                    }
                }
            }
            else
            {
                // The cast throws InvalidCastException if a non-drop-down item that is not a
                // ToolStripMenuItem reaches this branch.
                ToolStripMenuItem menuitem = ((ToolStripMenuItem)(e.Item));
                // The chosen value names the side opposite to where the drop-down opens: Above*
                // maps to bottom, Below* to top, Right to left and Left to right. Any other
                // direction keeps the initial top.
                MenuDropDownDirection mddd = MenuDropDownDirection.top;
                if (menuitem.DropDownDirection == ToolStripDropDownDirection.AboveLeft | menuitem.DropDownDirection == ToolStripDropDownDirection.AboveRight)
                {
                    mddd = MenuDropDownDirection.bottom;
                }
                else if (menuitem.DropDownDirection == ToolStripDropDownDirection.BelowLeft | menuitem.DropDownDirection == ToolStripDropDownDirection.BelowRight)
                {
                    mddd = MenuDropDownDirection.top;
                }
                else if (menuitem.DropDownDirection == ToolStripDropDownDirection.Right)
                {
                    mddd = MenuDropDownDirection.left;
                }
                else if (menuitem.DropDownDirection == ToolStripDropDownDirection.Left)
                {
                    mddd = MenuDropDownDirection.right;
                }

                // Enabled is required here, so the top branch of DrawMenuBarItemHighlight runs
                // only for enabled items even though it does not check Enabled itself.
                if (e.Item.Enabled)
                {
                    if (e.Item.Selected | e.Item.Pressed)
                    {
                        DrawMenuBarItemHighlight(e, mddd);
                    }
                }
            }

        }

        /// <summary>
        /// Replaces the base overflow painting entirely with DrawOverflow.
        /// </summary>
        protected override void OnRenderOverflowButtonBackground(ToolStripItemRenderEventArgs e)
        {
            DrawOverflow(e);
        }


        protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
        {
            DrawButtonBackground(e);
        }


        /// <summary>
        /// The content panel keeps the base look.
        /// </summary>
        protected override void OnRenderToolStripContentPanelBackground(ToolStripContentPanelRenderEventArgs e)
        {
            base.OnRenderToolStripContentPanelBackground(e);
        }


        /// <summary>
        /// Status labels keep the base background.
        /// </summary>
        protected override void OnRenderToolStripStatusLabelBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderToolStripStatusLabelBackground(e);
        }


        /// <summary>
        /// Paints first; the base call afterwards still raises the RenderToolStripBackground event
        /// for any handlers.
        /// </summary>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {

            DrawUniversalBackground(e);
            base.OnRenderToolStripBackground(e);
        }


        protected override void OnRenderToolStripPanelBackground(ToolStripPanelRenderEventArgs e)
        {
            // Handled is set to true after DrawToolStripPanel and before the base call.
            DrawToolStripPanel(e);
            e.Handled = true;
            base.OnRenderToolStripPanelBackground(e);
        }


        /// <summary>
        /// Arrows are left to the base.
        /// </summary>
        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            base.OnRenderArrow(e);


        }


        /// <summary>
        /// The custom grip is drawn first; the base call then raises the RenderGrip event.
        /// </summary>
        protected override void OnRenderGrip(ToolStripGripRenderEventArgs e)
        {
            DrawGrip(e);
            base.OnRenderGrip(e);
        }


        /// <summary>
        /// Paints the gradient check area and glyph, then lets the base raise the RenderItemCheck
        /// event.
        /// </summary>
        protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
        {
            DrawCheck(e);
            base.OnRenderItemCheck(e);
        }

        /// <summary>
        /// May change the text direction of the whole owning strip, then sets the text color,
        /// before the base draws the text.
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {

            // This is an exact type test, so a class derived from ToolStripMenuItem is not matched
            // and leaves the strip's text direction unchanged.
            ToolStripMenuItem tsmi = null;
            if (e.Item.GetType() == typeof(ToolStripMenuItem))
                tsmi = ((ToolStripMenuItem)(e.Item));

            if (tsmi != null)
            {
                // Only top-level items steer direction: drop-downs opening above or below give
                // Horizontal, Right gives Vertical270 and Left gives Vertical90. The setting
                // applies to e.ToolStrip, so the last item painted decides it for the whole strip.
                if (!tsmi.IsOnDropDown)
                {
                    if (tsmi.DropDownDirection == ToolStripDropDownDirection.AboveLeft | tsmi.DropDownDirection == ToolStripDropDownDirection.AboveRight)
                    {
                        // Compared before assigning, so a strip already in the right direction is
                        // not set again on each paint.
                        if (e.ToolStrip.TextDirection != ToolStripTextDirection.Horizontal)
                        {
                            e.ToolStrip.TextDirection = ToolStripTextDirection.Horizontal;
                        }

                    }
                    else if (tsmi.DropDownDirection == ToolStripDropDownDirection.BelowLeft | tsmi.DropDownDirection == ToolStripDropDownDirection.BelowRight)
                    {
                        if (e.ToolStrip.TextDirection != ToolStripTextDirection.Horizontal)
                        {
                            e.ToolStrip.TextDirection = ToolStripTextDirection.Horizontal;
                        }
                    }
                    else if (tsmi.DropDownDirection == ToolStripDropDownDirection.Right)
                    {
                        if (e.ToolStrip.TextDirection != ToolStripTextDirection.Vertical270)
                        {
                            e.ToolStrip.TextDirection = ToolStripTextDirection.Vertical270;
                        }
                    }
                    else if (tsmi.DropDownDirection == ToolStripDropDownDirection.Left)
                    {
                        if (e.ToolStrip.TextDirection != ToolStripTextDirection.Vertical90)
                        {
                            e.ToolStrip.TextDirection = ToolStripTextDirection.Vertical90;
                        }
                    }
                }
            }

            // The color is set on the event args, which the base call below uses to draw the text.
            if (e.Item.Enabled)
            {
                e.TextColor = Universal_TextColor;
            }
            else
            {
                e.TextColor = Universal_DisabledTextColor;
            }

            base.OnRenderItemText(e);
        }


        /// <summary>
        /// Draws the custom line, then lets the base raise the RenderSeparator event.
        /// </summary>
        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            DrawMenuSeparator(e);
            base.OnRenderSeparator(e);
        }


        /// <summary>
        /// A null image draws nothing. The base is not called, so DrawImage is the only thing that
        /// paints item images.
        /// </summary>
        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            if (e.Image != null)
                DrawImage(e);
        }


        /// <summary>
        /// The sizing grip keeps the base look.
        /// </summary>
        protected override void OnRenderStatusStripSizingGrip(ToolStripRenderEventArgs e)
        {
            base.OnRenderStatusStripSizingGrip(e);
        }


        /// <summary>
        /// The border keeps the base look.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {

            base.OnRenderToolStripBorder(e);
        }


        /// <summary>
        /// The image margin keeps the base look; the bitmap bar is drawn from the menu item
        /// background hook instead.
        /// </summary>
        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
        {
            base.OnRenderImageMargin(e);
        }


        /// <summary>
        /// Initialization hooks pass through unchanged; no per-strip setup is done here.
        /// </summary>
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
        #endregion

        #region Custom Draw Functions and Properties
        /// <summary>
        /// Strip-level overload, called from DrawUniversalBackground. It fills the whole visible
        /// clip area, but only for a drop-down strip.
        /// </summary>
        public virtual void DrawMenuDropDownItemBackground(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip.IsDropDown)
            {
                LinearGradientBrush lgb = new LinearGradientBrush(e.Graphics.VisibleClipBounds, ControlPaint.Light(menudropdown_color1), ControlPaint.Light(menudropdown_color2), menudropdown_angle);
                e.Graphics.FillRectangle(lgb, e.Graphics.VisibleClipBounds);
                lgb.Dispose();
            }
        }

        /// <summary>
        /// Strip-level bar that spans the full visible height. No bar is drawn when the drop-down's
        /// owner item is exactly a ToolStripOverflowButton; a drop-down with no owner item still
        /// gets one.
        /// </summary>
        public virtual void DrawMenuDropDownItemBitmapBar(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip.IsDropDown)
            {
                ToolStripDropDown tsdd = ((ToolStripDropDown)(e.ToolStrip));
                if (tsdd.OwnerItem != null)
                {
                    if (tsdd.OwnerItem.GetType() != typeof(ToolStripOverflowButton))
                    {
                        RectangleF barbounds = new RectangleF(0, 0, menudrop_bitmapbarwidth, e.Graphics.VisibleClipBounds.Height);

                        LinearGradientBrush lgb = new LinearGradientBrush(barbounds, menudropdown_bitmapbarcolor2, menudropdown_bitmapbarcolor1, menudropdown_angle);
                        e.Graphics.FillRectangle(lgb, barbounds);
                        lgb.Dispose();
                    }
                }
                else
                {
                    RectangleF barbounds = new RectangleF(0, 0, menudrop_bitmapbarwidth, e.Graphics.VisibleClipBounds.Height);

                    LinearGradientBrush lgb = new LinearGradientBrush(barbounds, menudropdown_bitmapbarcolor2, menudropdown_bitmapbarcolor1, menudropdown_angle);
                    e.Graphics.FillRectangle(lgb, barbounds);
                    lgb.Dispose();
                }
            }
        }

        /// <summary>
        /// Item-level overload with no IsDropDown check. It fills whatever the current Graphics
        /// reports as its visible clip bounds with the lightened drop-down gradient.
        /// </summary>
        public virtual void DrawMenuDropDownItemBackground(ToolStripItemRenderEventArgs e)
        {


            LinearGradientBrush lgb = new LinearGradientBrush(e.Graphics.VisibleClipBounds, ControlPaint.Light(menudropdown_color1), ControlPaint.Light(menudropdown_color2), menudropdown_angle);
            e.Graphics.FillRectangle(lgb, e.Graphics.VisibleClipBounds);
            lgb.Dispose();

        }


        /// <summary>
        /// Item-level bar. For most items it starts at (0,0) and takes the visible clip height.
        /// Separators and hosted controls instead get a rectangle placed at the item's own Y.
        /// </summary>
        public virtual void DrawMenuDropDownItemBitmapBar(ToolStripItemRenderEventArgs e)
        {
            if (!e.Item.IsOnOverflow)
            {
                RectangleF bitmapbar = new RectangleF(0, 0, menudrop_bitmapbarwidth, e.Graphics.VisibleClipBounds.Height);
                
                // BaseType is compared, so only classes that derive directly from
                // ToolStripControlHost match here. Deeper subclasses, and ToolStripControlHost
                // itself, fall back to the default rectangle.
                if (e.Item.GetType() == typeof(ToolStripSeparator) | (e.Item.GetType().BaseType == typeof(ToolStripControlHost)))
                {
                    if (e.Item.GetType().BaseType == typeof(ToolStripControlHost))
                    {
                        ToolStripControlHost tsch = ((ToolStripControlHost)(e.Item));
                        // The bar also covers the host's vertical margins. Example: Bounds.Y 40,
                        // Margin.Top 1, Margin.Bottom 1 and Height 20 give a bar at (0, 39) that
                        // is 25 wide and 22 high.
                        bitmapbar = new RectangleF(0, tsch.Bounds.Y-tsch.Margin.Top, menudrop_bitmapbarwidth, tsch.Height+tsch.Margin.Top+tsch.Margin.Bottom);
                        
                    }
                    else
                    {
                        bitmapbar = new RectangleF(0, e.Item.Bounds.Y, menudrop_bitmapbarwidth, e.Item.Height);
                    }
                }

               
                LinearGradientBrush lgb = new LinearGradientBrush(bitmapbar, menudropdown_bitmapbarcolor2, menudropdown_bitmapbarcolor1, menudropdown_angle);
                e.Graphics.FillRectangle(lgb, bitmapbar);


                lgb.Dispose();

            }
        }

        public virtual void DrawMenuDropDownItemHighlight(ToolStripItemRenderEventArgs e)
        {
            // With the default type, a 150x22 clip gives (1,1,147,20). With NoColumn and a bar
            // width of 25 it gives (25,1,124,20), which leaves the bar uncovered.
            Rectangle highlight = new Rectangle(0, 0, 0, 0);
            switch (menudropdown_highlighttype)
            {
                default:
                    // The width is reduced by 3 because DrawRectangle's outline reaches x+width:
                    // from x 1 with width 147, the right edge lands at 148 inside a 150-wide area.
                    highlight = new Rectangle(1, 1, (int)e.Graphics.VisibleClipBounds.Width - 3, (int)e.Graphics.VisibleClipBounds.Height - 2);
                    break;

                case MenuHighlightType.NoColumn:
                    highlight = new Rectangle(this.menudrop_bitmapbarwidth, 1, (int)e.Graphics.VisibleClipBounds.Width - this.menudrop_bitmapbarwidth - 1, (int)e.Graphics.VisibleClipBounds.Height - 2);
                    break;
            }

            LinearGradientBrush lgb = new LinearGradientBrush(highlight, menudropdown_highlightcolor1, menudropdown_highlightcolor2, menudropdown_angle);
            e.Graphics.FillRectangle(lgb, highlight);
            e.Graphics.DrawRectangle(new Pen(menudropdown_highlightbordercolor), highlight);
            lgb.Dispose();
        }

        /// <summary>
        /// Turns the direction into one flag, then draws a pressed-only shadow and a highlight with
        /// a white outline. Their offsets differ per side so the shadow peeks out on a different
        /// edge.
        /// </summary>
        public virtual void DrawMenuBarItemHighlight(ToolStripItemRenderEventArgs e, MenuDropDownDirection md)
        {
            ToolStripMenuItem tsmi = ((ToolStripMenuItem)(e.Item));
            bool top = false;
            bool bottom = false;
            bool right = false;
            bool left = false;

            if (md == MenuDropDownDirection.bottom)
            {
                bottom = true;
            }
            else if (md == MenuDropDownDirection.top)
            {
                top = true;
            }
            else if (md == MenuDropDownDirection.left)
            {
                left = true;
            }
            else if (md == MenuDropDownDirection.right)
            {
                right = true;
            }


            if (top)
            {



                // Example for an item 60x24: the highlight spans x 3 to 57 and the shadow x 5 to
                // 59 starting one row higher, so a pressed item shows shadow along the right edge
                // and the top row.
                Rectangle highlight = new Rectangle(3, 3, e.Item.Width - 6, e.Item.Height - 5);
                Rectangle shadow = new Rectangle(5, 2, e.Item.Width - 6, e.Item.Height - 4);

                LinearGradientBrush lgb = new LinearGradientBrush(highlight, menu_highlightcolor1, menu_highlightcolor2, menudropdown_angle);
                LinearGradientBrush lgb1 = new LinearGradientBrush(shadow, menu_shadowhighlightcolor1, menu_shadowhighlightcolor2, menudropdown_angle);

                // The shadow is filled before the highlight so the highlight covers most of it.
                if (tsmi.Pressed)
                {
                    e.Graphics.FillRectangle(lgb1, shadow);
                }
                e.Graphics.FillRectangle(lgb, highlight);
                e.Graphics.DrawRectangle(new Pen(Color.White), highlight);
                lgb.Dispose();
                lgb1.Dispose();


            }
            else if (bottom)
            {
                if (tsmi.Enabled)
                {
                    // Both rectangles start at the origin and the shadow is 2 pixels larger each
                    // way, so it shows along the right and bottom edges.
                    Rectangle highlight = new Rectangle(0, 0, e.Item.Width - 6, e.Item.Height - 5);
                    Rectangle shadow = new Rectangle(0, 0, e.Item.Width - 4, e.Item.Height - 3);

                    LinearGradientBrush lgb = new LinearGradientBrush(highlight, menu_highlightcolor1, menu_highlightcolor2, menudropdown_angle);
                    LinearGradientBrush lgb1 = new LinearGradientBrush(shadow, menu_shadowhighlightcolor1, menu_shadowhighlightcolor2, menudropdown_angle);

                    if (tsmi.Pressed)
                    {
                        e.Graphics.FillRectangle(lgb1, shadow);
                    }

                    e.Graphics.FillRectangle(lgb, highlight);
                    e.Graphics.DrawRectangle(new Pen(Color.White), highlight);
                    lgb.Dispose();
                    lgb1.Dispose();
                }


            }
            else if (right)
            {
                if (tsmi.Enabled)
                {
                    // The shadow starts one pixel right and one pixel down and is 2 pixels wider,
                    // so it shows along the right and bottom.
                    Rectangle highlight = new Rectangle(0, 1, e.Item.Width - 5, e.Item.Height - 3);
                    Rectangle shadow = new Rectangle(1, 2, e.Item.Width - 3, e.Item.Height - 2);

                    LinearGradientBrush lgb = new LinearGradientBrush(highlight, menu_highlightcolor1, menu_highlightcolor2, menudropdown_angle);
                    LinearGradientBrush lgb1 = new LinearGradientBrush(shadow, menu_shadowhighlightcolor1, menu_shadowhighlightcolor2, menudropdown_angle);

                    if (tsmi.Pressed)
                    {
                        e.Graphics.FillRectangle(lgb1, shadow);
                    }

                    e.Graphics.FillRectangle(lgb, highlight);
                    e.Graphics.DrawRectangle(new Pen(Color.White), highlight);
                    lgb.Dispose();
                    lgb1.Dispose();
                }
            }
            else if (left)
            {
                if (tsmi.Enabled)
                {
                    // The highlight starts 3 pixels in while the shadow starts at 0, so a pressed
                    // item shows shadow on its left edge.
                    Rectangle highlight = new Rectangle(3, 1, e.Item.Width - 5, e.Item.Height - 3);
                    Rectangle shadow = new Rectangle(0, 2, e.Item.Width - 3, e.Item.Height - 2);

                    LinearGradientBrush lgb = new LinearGradientBrush(highlight, menu_highlightcolor1, menu_highlightcolor2, menudropdown_angle);
                    LinearGradientBrush lgb1 = new LinearGradientBrush(shadow, menu_shadowhighlightcolor1, menu_shadowhighlightcolor2, menudropdown_angle);

                    if (tsmi.Pressed)
                    {
                        e.Graphics.FillRectangle(lgb1, shadow);
                    }

                    e.Graphics.FillRectangle(lgb, highlight);
                    e.Graphics.DrawRectangle(new Pen(Color.White), highlight);
                    lgb.Dispose();
                    lgb1.Dispose();
                }
            }


        }

        /// <summary>
        /// Both lines use integer division. A vertical separator 20 high runs from y 5 to y 15 at
        /// the horizontal center. A horizontal one starts 10 pixels past the bitmap bar and runs to
        /// the item's full width at half height.
        /// </summary>
        public virtual void DrawMenuSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            if (e.Vertical)
            {
                e.Graphics.DrawLine(new Pen(menudropdown_separatorcolor), e.Item.Width / 2, e.Item.Height / 4, e.Item.Width / 2, e.Item.Height / 2 + e.Item.Height / 4);
            }
            else
            {
                e.Graphics.DrawLine(new Pen(menudropdown_separatorcolor), menudrop_bitmapbarwidth + 10, e.Item.Height / 2, e.Item.Width, e.Item.Height / 2);
            }

        }

        /// <summary>
        /// Uses e.ImageRectangle, the area the strip set aside for the check image, as the box to
        /// fill and outline.
        /// </summary>
        public virtual void DrawCheck(ToolStripItemImageRenderEventArgs e)
        {
            Rectangle checkbounds = e.ImageRectangle;

            LinearGradientBrush lgb = new LinearGradientBrush(checkbounds, MenuDropDown_ImageBackColor1, MenuDropDown_ImageBackColor2, MenuDropDown_ImageBackAngle);
            e.Graphics.FillRectangle(lgb, checkbounds);
            e.Graphics.DrawRectangle(new Pen(MenuDropDown_ImageBackColor1), checkbounds);

            // Draw the Check glyph in the center of the area allocated for the Checkbox
            ControlPaint.DrawCheckBox(e.Graphics, checkbounds, ButtonState.Checked);
            lgb.Dispose();
        }

        /// <summary>
        /// Selects the shape from the full type name, so subclasses of ToolStripButton or
        /// ToolStripSplitButton match no case and rect stays Rectangle.Empty.
        /// </summary>
        public virtual void DrawButtonBackground(ToolStripItemRenderEventArgs e)
        {
            Rectangle rect = Rectangle.Empty;
            switch (e.Item.GetType().ToString())
            {
                case "System.Windows.Forms.ToolStripButton":
                    {
                      
                            rect = new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1);
                        
                        break;
                    }
                case "System.Windows.Forms.ToolStripSplitButton":
                    {
                        ToolStripSplitButton tssb = ((ToolStripSplitButton)(e.Item));
                        // Covers only the main part of a split button. Example: width 40 with
                        // DropDownButtonWidth 11 gives a main outline 31 wide.
                        rect = new Rectangle(0, 0, e.Item.Width + 2 - tssb.DropDownButtonWidth, e.Item.Height - 1);
                        break;
                    }
            }
            // Nothing is filled. A selected button gets only a black outline, and an unselected
            // one is left untouched.
            if (e.Item.Selected)
            {


                e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.Black)), rect);

                if (e.Item.GetType().ToString() == "System.Windows.Forms.ToolStripSplitButton")
                {
                    ToolStripSplitButton tssb = ((ToolStripSplitButton)(e.Item));
                    // Second outline around the arrow part: for the same 40-wide button it starts
                    // at x 31 and is 8 wide.
                    rect = new Rectangle(e.Item.Width + 2 - tssb.DropDownButtonWidth, 0, tssb.DropDownButtonWidth - 3, e.Item.Height - 1);
                    e.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.Black)), rect);
                }


            }
        }

        /// <summary>
        /// Draws the image at its natural size at fixed offsets and ignores e.ImageRectangle. Only
        /// a selected, enabled item gets the shadow effect.
        /// </summary>
        public virtual void DrawImage(ToolStripItemImageRenderEventArgs e)
        {
            if (e.Item.Selected && e.Item.Enabled)
            {
                switch (menudropdown_highlightimageeffect)
                {

                    case MenuHighlightImageEffect.none:
                        e.Graphics.DrawImage(e.Image, 5, 3);
                        break;
                    // Each shadow case draws a greyed copy first, at (5,5) or (3,3), then the real
                    // image at (4,3) on top.
                    case MenuHighlightImageEffect.shadowdownleft:
                        ControlPaint.DrawImageDisabled(e.Graphics, e.Image, 5, 5, Color.Transparent);
                        e.Graphics.DrawImage(e.Image, 4, 3);
                        break;
                    case MenuHighlightImageEffect.shadowdownright:
                        ControlPaint.DrawImageDisabled(e.Graphics, e.Image, 3, 3, Color.Transparent);
                        e.Graphics.DrawImage(e.Image, 4, 3);
                        break;
                    case MenuHighlightImageEffect.shadowupleft:
                        ControlPaint.DrawImageDisabled(e.Graphics, e.Image, 5, 5, Color.Transparent);
                        e.Graphics.DrawImage(e.Image, 4, 3);

                        break;
                    case MenuHighlightImageEffect.shadowupright:
                        ControlPaint.DrawImageDisabled(e.Graphics, e.Image, 3, 3, Color.Transparent);
                        e.Graphics.DrawImage(e.Image, 4, 3);
                        break;
                }
            }
            else
            {
                // Disabled items are drawn greyed at (5,3), the same place an enabled, unselected
                // image appears.
                if (!e.Item.Enabled)
                {
                    ControlPaint.DrawImageDisabled(e.Graphics, e.Image, 5, 3, Color.Transparent);
                }
                else
                {
                    e.Graphics.DrawImage(e.Image, 5, 3);
                }
            }
        }

        /// <summary>
        /// All three patterns are drawn with a gradient brush laid over the grip bounds from y 1
        /// with 3 pixels less height, either directly or as pens.
        /// </summary>
        public virtual void DrawGrip(ToolStripGripRenderEventArgs e)
        {
            if (gripHandleType == ToolStripGripHandleType.none)
                return;

            LinearGradientBrush lgb = new LinearGradientBrush(new Rectangle(0, 1, e.GripBounds.Width, e.GripBounds.Height-3), gripHandleColor1, gripHandleColor2, GripHandle_Angle);

            switch (gripHandleType)
            {
                case ToolStripGripHandleType.dotted:
                    {
                        switch (e.GripDisplayStyle)
                        {

                            case ToolStripGripDisplayStyle.Horizontal:
                                {
                                    // Dots repeat every 6 pixels from 2: a 20-wide grip gets dots
                                    // at x 2, 8 and 14. Each is a 2x3 grey dot with a 2x2 gradient
                                    // dot one pixel down and right.
                                    for (int f = 2; f < e.GripBounds.Width; f = f + 6)
                                    {
                                        e.Graphics.FillRectangle(new SolidBrush(Color.Gray), new Rectangle(f, 3, 2, 3));
                                        e.Graphics.FillRectangle(lgb, new Rectangle(f + 1, 4, 2, 2));
                                    }
                                    break;
                                }
                            case ToolStripGripDisplayStyle.Vertical:
                                {
                                    for (int h = 2; h < e.GripBounds.Height; h = h + 6)
                                    {
                                        e.Graphics.FillRectangle(new SolidBrush(Color.Gray), new Rectangle(3, h, 2, 3));
                                        e.Graphics.FillRectangle(lgb, new Rectangle(4, h + 1, 2, 2));
                                    }
                                    break;
                                }
                        }
                        break;
                    }
                case ToolStripGripHandleType.doubleline:
                    {
                        switch (e.GripDisplayStyle)
                        {
                            case ToolStripGripDisplayStyle.Horizontal:
                                {
                                    // The two lines sit 2 pixels either side of the center: a grip
                                    // 25 high gets lines at y 10 and 14.
                                    e.Graphics.DrawLine(new Pen(lgb), 1, e.GripBounds.Height / 2 - 2, e.GripBounds.Width - 2, e.GripBounds.Height / 2 - 2);
                                    e.Graphics.DrawLine(new Pen(lgb), 1, e.GripBounds.Height / 2 + 2, e.GripBounds.Width - 2, e.GripBounds.Height / 2 + 2);
                                    break;
                                }
                            case ToolStripGripDisplayStyle.Vertical:
                                {
                                    e.Graphics.DrawLine(new Pen(lgb), e.GripBounds.Width / 2 - 2, 1, e.GripBounds.Width / 2 - 2, e.GripBounds.Height - 2);
                                    e.Graphics.DrawLine(new Pen(lgb), e.GripBounds.Width / 2 + 2, 1, e.GripBounds.Width / 2 + 2, e.GripBounds.Height - 2);
                                    break;
                                }
                        }
                        break;
                    }
                case ToolStripGripHandleType.line:
                    {
                        switch (e.GripDisplayStyle)
                        {
                            case ToolStripGripDisplayStyle.Horizontal:
                                {
                                    // A single line through the center, inset one pixel at the
                                    // start and two at the end.
                                    e.Graphics.DrawLine(new Pen(lgb), 1, e.GripBounds.Height / 2, e.GripBounds.Width - 2, e.GripBounds.Height / 2);
                                    break;
                                }
                            case ToolStripGripDisplayStyle.Vertical:
                                {
                                    e.Graphics.DrawLine(new Pen(lgb), e.GripBounds.Width / 2, 1, e.GripBounds.Width / 2, e.GripBounds.Height - 2);
                                    break;
                                }
                        }

                        break;
                    }
            }

            lgb.Dispose();
        }

        /// <summary>
        /// Strips that are not drop-downs get a gradient fill of AffectedBounds. Drop-downs are
        /// handed to the strip-level background and bitmap bar overloads, and the brush built here
        /// is then only disposed.
        /// </summary>
        public virtual void DrawUniversalBackground(ToolStripRenderEventArgs e)
        {
            Rectangle r = e.AffectedBounds;


            LinearGradientBrush lgb = new LinearGradientBrush(r, universal_color1, universal_color2, Universal_Angle);
            if (!e.ToolStrip.IsDropDown)
            {
                e.Graphics.FillRectangle(lgb, r);
            }
            else
            {
                DrawMenuDropDownItemBackground(e);
                DrawMenuDropDownItemBitmapBar(e);
            }
            lgb.Dispose();
        }

        /// <summary>
        /// Paints nothing in this class. A subclass can override it to use the ToolStripPanel color
        /// settings.
        /// </summary>
        public virtual void DrawToolStripPanel(ToolStripPanelRenderEventArgs e)
        {
        }

        /// <summary>
        /// Any exception in here is caught and discarded, so whatever was drawn before the failure
        /// stays on screen and nothing is reported.
        /// </summary>
        public virtual void DrawOverflow(ToolStripItemRenderEventArgs e)
        {
            try
            {
                LinearGradientBrush lgb = null;

                // Pressed takes priority over selected. Each gradient is laid over the button's
                // Bounds but fills the whole ClipBounds of the Graphics.
                if (e.ToolStrip.OverflowButton.Enabled)
                    if (e.ToolStrip.OverflowButton.Pressed)
                    {
                        lgb = new LinearGradientBrush(e.ToolStrip.OverflowButton.Bounds, Overflow_PressedColor1, Overflow_PressedColor2, Overflow_PressedAngle);
                        e.Graphics.FillRectangle(lgb, e.Graphics.ClipBounds);
                    }
                    else if (e.ToolStrip.OverflowButton.Selected)
                    {
                        lgb = new LinearGradientBrush(e.ToolStrip.OverflowButton.Bounds, Overflow_HighlightColor1, Overflow_HighlightColor2, Overflow_HighlightAngle);
                        e.Graphics.FillRectangle(lgb, e.Graphics.ClipBounds);
                    }
                    else
                    {
                        lgb = new LinearGradientBrush(e.ToolStrip.OverflowButton.Bounds, Overflow_Color1, Overflow_Color2, Overflow_Angle);
                        e.Graphics.FillRectangle(lgb, e.Graphics.ClipBounds);
                    }

                // Taller-than-wide buttons use the vertical arrow stretched to the button width
                // and anchored at the bottom. Example: a 16x40 button with a 10-high bitmap draws
                // it at (0,30,16,10). Otherwise the horizontal arrow is anchored at the right and
                // stretched to the height.
                if (e.ToolStrip.OverflowButton.Width < e.ToolStrip.OverflowButton.Height)
                {
                    e.Graphics.DrawImage(Overflow_ArrowVertical, new Rectangle(0, e.ToolStrip.OverflowButton.Height - Overflow_ArrowVertical.Height, e.ToolStrip.OverflowButton.Bounds.Width, Overflow_ArrowVertical.Height));

                }
                else
                {
                    e.Graphics.DrawImage(Overflow_ArrowHorizontal, new Rectangle(e.ToolStrip.OverflowButton.Width - Overflow_ArrowHorizontal.Width, 0, Overflow_ArrowHorizontal.Width, e.ToolStrip.OverflowButton.Bounds.Height));
                }
                lgb.Dispose();
            }
            catch
            { }
        }


        /// <summary>
        /// sender has to be a ThemedProgressBar, or the cast throws. The filled length is Value less
        /// Minimum over the range (Maximum minus Minimum). Example: with a width of 100, a range of 0 to
        /// 200 and a Value of 50, the fill is 100*50/200 = 25 pixels.
        /// </summary>
        public virtual void StealDrawProgressBar(object sender, Graphics g, Rectangle drawRect)
        {
            ThemedProgressBar tpb = (ThemedProgressBar)sender;
            LinearGradientBrush lgb = null;
            // The incoming size is replaced by the bar's bounds less 2 pixels each way; X and Y
            // are kept. Every length below is computed in integer math, multiplying before
            // dividing.
            drawRect = new Rectangle(drawRect.X, drawRect.Y, tpb.Bounds.Width - 2, tpb.Bounds.Height - 2);
            Rectangle filler;
            bool toptobottom = (tpb.Orientation == Orientation.Vertical);

            // With right-to-left layout, a vertical fill grows downward from y 2, and a horizontal
            // fill is anchored at the right edge.
            if (tpb.RightToLeft == RightToLeft.Yes)
            {
                if (toptobottom)
                {
                    filler = new Rectangle(3, 2, drawRect.Width-4, drawRect.Height * (tpb.Value - tpb.Minimum) / (tpb.Maximum - tpb.Minimum));
                }
                else
                {

                    // Example: Bounds width 102 (so drawRect width 100), range 0 to 200 and Value
                    // 50 give a fill length of 25, so the fill starts at x 102 - 25 = 77 and is 22
                    // wide.
                    filler = new Rectangle(tpb.Bounds.Width - ((drawRect.Width * (tpb.Value - tpb.Minimum) / (tpb.Maximum - tpb.Minimum))), 2, drawRect.Width * (tpb.Value - tpb.Minimum) / (tpb.Maximum - tpb.Minimum) - 3, drawRect.Height - 4);
                }
            }
            else
            {
                if (toptobottom)
                {
                    // Left-to-right vertical bars grow upward from the bottom. Example: drawRect
                    // height 50, range 0 to 100 and Value 40 give a fill length of 20, so the fill
                    // starts at y 30 and is 19 high.
                    filler = new Rectangle(3, drawRect.Height - drawRect.Height * (tpb.Value - tpb.Minimum) / (tpb.Maximum - tpb.Minimum),  drawRect.Width-5, drawRect.Height * (tpb.Value - tpb.Minimum) / (tpb.Maximum - tpb.Minimum)-1);
                }
                else
                {

                    // The usual case: the fill starts at (2,2) and grows rightward by the computed
                    // length.
                    filler = new Rectangle(2, 2, drawRect.Width * (tpb.Value - tpb.Minimum) / (tpb.Maximum - tpb.Minimum), drawRect.Height - 4);
                }
            }

            if (toptobottom)
            {
                // Vertical bars turn the gradient by 90 degrees and swap the color order compared
                // with horizontal bars.
                lgb = new LinearGradientBrush(drawRect, progressbarcolor1, progressbarcolor2, progressbarangle + 90);
            }
            else
            {
                lgb = new LinearGradientBrush(drawRect, progressbarcolor2, progressbarcolor1, progressbarangle);
            }



          

            // The white background is painted first, then the fill over it. The border is drawn
            // last so it stays on top of both.
            g.FillRectangle(new SolidBrush(Color.White), drawRect);
            g.FillRectangle(lgb, filler);
            

            if (progressbarshowpercent)
            {
                // The label is tpb.Value followed by "%"; Minimum and Maximum do not scale it. The
                // text box starts 2 pixels left of the horizontal middle and one fifth of the way
                // down.
                StringFormat stfc = new StringFormat();
                switch (progressbartexteffect)
                {
                    case MenuHighlightImageEffect.none:
                        {
                            g.DrawString(tpb.Value.ToString() + "%", tpb.Font, new SolidBrush(progressbartext_color), new Rectangle(drawRect.Width / 2 - 2, drawRect.Height / 5, drawRect.Width / 2, drawRect.Height), stfc);
                            break;
                        }
                    case MenuHighlightImageEffect.shadowdownleft:
                        {
                            // Shadow cases draw a black greyed copy shifted one pixel left or
                            // right (and, for the up cases, one pixel higher), then the real text
                            // over it in progressbartext_color.
                            ControlPaint.DrawStringDisabled(g, tpb.Value.ToString() + "%", tpb.Font, Color.Black, new Rectangle(drawRect.Width / 2 - 2 - 1, drawRect.Height / 5, drawRect.Width / 2, drawRect.Height), stfc);
                            g.DrawString(tpb.Value.ToString() + "%", tpb.Font, new SolidBrush(progressbartext_color), new Rectangle(drawRect.Width / 2 - 2, drawRect.Height / 5, drawRect.Width / 2, drawRect.Height), stfc);
                            break;
                        }
                    case MenuHighlightImageEffect.shadowdownright:
                        {
                            ControlPaint.DrawStringDisabled(g, tpb.Value.ToString() + "%", tpb.Font, Color.Black, new Rectangle(drawRect.Width / 2 - 2 + 1, drawRect.Height / 5, drawRect.Width / 2, drawRect.Height), stfc);
                            g.DrawString(tpb.Value.ToString() + "%", tpb.Font, new SolidBrush(progressbartext_color), new Rectangle(drawRect.Width / 2 - 2, drawRect.Height / 5, drawRect.Width / 2, drawRect.Height), stfc);
                            break;
                        }
                    case MenuHighlightImageEffect.shadowupleft:
                        {
                            ControlPaint.DrawStringDisabled(g, tpb.Value.ToString() + "%", tpb.Font, Color.Black, new Rectangle(drawRect.Width / 2 - 2 - 1, drawRect.Height / 5 - 1, drawRect.Width / 2, drawRect.Height), stfc);
                            g.DrawString(tpb.Value.ToString() + "%", tpb.Font, new SolidBrush(progressbartext_color), new Rectangle(drawRect.Width / 2 - 2, drawRect.Height / 5, drawRect.Width / 2, drawRect.Height), stfc);
                            break;
                        }
                    case MenuHighlightImageEffect.shadowupright:
                        {
                            ControlPaint.DrawStringDisabled(g, tpb.Value.ToString() + "%", tpb.Font, Color.Black, new Rectangle(drawRect.Width / 2 - 2 + 1, drawRect.Height / 5 - 1, drawRect.Width / 2, drawRect.Height), stfc);
                            g.DrawString(tpb.Value.ToString() + "%", tpb.Font, new SolidBrush(progressbartext_color), new Rectangle(drawRect.Width / 2 - 2, drawRect.Height / 5, drawRect.Width / 2, drawRect.Height), stfc);
                            break;
                        }
                }
            }
            g.DrawRectangle(new Pen(progressbar_bordercolor), drawRect);
            lgb.Dispose();
        }

        /// <summary>
        /// The drawRect argument is replaced by the whole control less one pixel, so the outline
        /// fits inside the control. The highlight border color is used while the box is highlighted
        /// or pressed.
        /// </summary>
        public virtual void StealDrawComboBorder(object sender, Graphics g, Rectangle drawRect)
        {
            ThemedComboBox tcb = (ThemedComboBox)sender;

           
            drawRect = new Rectangle(0, 0, tcb.Width - 1, tcb.Height - 1);

            

            g.DrawRectangle(new Pen((tcb.State==State.highlight|tcb.State==State.pressed)?combobox_highlightbordercolor:combobox_bordercolor), drawRect);

            



        }

        /// <summary>
        /// The gradient is chosen from the box's State: normal, highlight, disabled or pressed each
        /// use their own colors and angle. The border always uses the normal border color.
        /// </summary>
        public virtual void StealDrawComboBoxButton(object sender, Graphics g, Rectangle rect)
        {
            ThemedComboBox tcb = (ThemedComboBox)sender;
            LinearGradientBrush lgb = null;

        
            if (tcb.State == State.normal)

                lgb = new LinearGradientBrush(rect, combobox_color1, combobox_color2, combobox_angle);

            else if (tcb.State == State.highlight)
                lgb = new LinearGradientBrush(rect, combobox_highlightcolor1, combobox_highlightcolor2, combobox_highlightangle);
            else if (tcb.State == State.disabled)
                lgb = new LinearGradientBrush(rect, combobox_disabledcolor1, combobox_disabledcolor2, combobox_disabledangle);
            else if (tcb.State == State.pressed)
                lgb = new LinearGradientBrush(rect, combobox_presscolor1, combobox_presscolor2, combobox_pressangle);
            g.FillRectangle(lgb, rect);

            g.DrawRectangle(new Pen(combobox_bordercolor), rect);

            // The arrow is Themed_ComboBox_ArrowBitmap, and it is stretched to fill the button
            // rectangle.
            Bitmap arrow = Themed_ComboBox_ArrowBitmap;
            g.DrawImage(arrow, rect);

            lgb.Dispose();
        }

        /// <summary>
        /// Only the highlight and normal states paint. The text goes at the tab's top-left corner
        /// in a new Font built from Themed_Tab_FontName with the tab page's own size, style and
        /// character set.
        /// </summary>
        public virtual void StealDrawTabControlTab(object sender, Graphics g, Rectangle tabRect, State s, TabPage tp)
        {
            LinearGradientBrush lgb = null;

            if (s == State.highlight)
            {
                // A highlighted tab is narrowed by one pixel before both fill and outline, so its
                // outline ends at the same x as a normal tab's fill.
                tabRect = new Rectangle(tabRect.X, tabRect.Y, tabRect.Width - 1, tabRect.Height);
                lgb = new LinearGradientBrush(tabRect, Themed_Tab_HighlightColor1, Themed_Tab_HighlightColor2, Themed_Tab_HighlightAngle);
                g.FillRectangle(lgb, tabRect);
                g.DrawRectangle(new Pen(Themed_Tab_HighlightBorderColor), tabRect);

                g.DrawString(tp.Text, new Font(Themed_Tab_FontName, tp.Font.Size, tp.Font.Style, GraphicsUnit.Point, tp.Font.GdiCharSet, tp.Font.GdiVerticalFont), new SolidBrush(Themed_Tab_ForeColor), tabRect.X, tabRect.Y);
            }
            else if (s == State.normal)
            {
                lgb = new LinearGradientBrush(tabRect, Themed_Tab_Color1, Themed_Tab_Color2, Themed_Tab_Angle);
                g.FillRectangle(lgb, tabRect);
                g.DrawRectangle(new Pen(Themed_Tab_BorderColor), tabRect);
                g.DrawString(tp.Text, new Font(Themed_Tab_FontName, tp.Font.Size, tp.Font.Style, GraphicsUnit.Point, tp.Font.GdiCharSet, tp.Font.GdiVerticalFont), new SolidBrush(Themed_Tab_ForeColor), tabRect.X, tabRect.Y);
            }
            lgb.Dispose();
        }
        #endregion

        #region public properties
        /// <summary>
        /// Panel settings, which take effect only through an overriding DrawToolStripPanel.
        /// </summary>
        public Color ToolStripPanel_Color1 { get { return toolstrippanelColor1; } set { toolstrippanelColor1 = value; } }
        public Color ToolStripPanel_Color2 { get { return toolstrippanelColor2; } set { toolstrippanelColor2 = value; } }
        public int ToolStripPanel_Angle { get { return toolstrippanelangle; } set { toolstrippanelangle = value; } }

        /// <summary>
        /// Setting none makes DrawGrip return without drawing.
        /// </summary>
        public ToolStripGripHandleType GripHandle_HandleType { get { return gripHandleType; } set { gripHandleType = value; } }
        public int GripHandle_Angle { get { return gripHandleangle; } set { gripHandleangle = value; } }
        public Color GripHandle_Color1 { get { return gripHandleColor1; } set { gripHandleColor1 = value; } }
        public Color GripHandle_Color2 { get { return gripHandleColor2; } set { gripHandleColor2 = value; } }

        /// <summary>
        /// Replacing these bitmaps changes the arrow size too, because DrawOverflow positions each
        /// arrow by the bitmap's own width or height.
        /// </summary>
        public Bitmap Overflow_ArrowHorizontal { get { return overflow_arrowhorizontal; } set { overflow_arrowhorizontal = value; } }
        public Bitmap Overflow_ArrowVertical { get { return overflow_arrowvertical; } set { overflow_arrowvertical = value; } }

        public int Overflow_Angle { get { return overflow_angle; } set { overflow_angle = value; } }
        public int Overflow_HighlightAngle { get { return overflow_highlightangle; } set { overflow_highlightangle = value; } }
        public int Overflow_PressedAngle { get { return overflow_pressangle; } set { overflow_pressangle = value; } }

        public Color Overflow_Color1 { get { return overflow_color1; } set { overflow_color1 = value; } }
        public Color Overflow_Color2 { get { return overflow_color2; } set { overflow_color2 = value; } }

        public Color Overflow_PressedColor1 { get { return overflow_presscolor1; } set { overflow_presscolor1 = value; } }
        public Color Overflow_PressedColor2 { get { return overflow_presscolor2; } set { overflow_presscolor2 = value; } }

        public Color Overflow_HighlightColor1 { get { return overflow_hightlightcolor1; } set { overflow_hightlightcolor1 = value; } }
        public Color Overflow_HighlightColor2 { get { return overflow_hightlightcolor2; } set { overflow_hightlightcolor2 = value; } }



        /// <summary>
        /// Read on every item text render, so a change shows the next time the strip repaints.
        /// </summary>
        public Color Universal_TextColor { get { return universal_textcolor; } set { universal_textcolor = value; } }
        public Color Universal_DisabledTextColor { get { return universal_disabledtextcolor; } set { universal_disabledtextcolor = value; } }
        public Color Universal_Color1 { get { return universal_color1; } set { universal_color1 = value; } }
        public Color Universal_Color2 { get { return universal_color2; } set { universal_color2 = value; } }
        public int Universal_Angle { get { return universal_angle; } set { universal_angle = value; } }

        /// <summary>
        /// Handed to SetLayeredWindowAttributes on every drop-down item paint.
        /// </summary>
        public int Menu_Transparency { get { return menu_transparency; } set { menu_transparency = value; } }

        public Color Menu_HighlightColor1 { get { return menu_highlightcolor1; } set { menu_highlightcolor1 = value; } }
        public Color Menu_HighlightColor2 { get { return menu_highlightcolor2; } set { menu_highlightcolor2 = value; } }
        public Color Menu_ShadowHighlightColor1 { get { return menu_shadowhighlightcolor1; } set { menu_shadowhighlightcolor1 = value; } }
        public Color Menu_ShadowHighlightColor2 { get { return menu_shadowhighlightcolor2; } set { menu_shadowhighlightcolor2 = value; } }

        public int MenuDropDown_ImageBackAngle { get { return menudropdown_image_back_angle; } set { menudropdown_image_back_angle = value; } }
        public Color MenuDropDown_ImageBackColor1 { get { return menudropdown_image_back_color1; } set { menudropdown_image_back_color1 = value; } }
        public Color MenuDropDown_ImageBackColor2 { get { return menudropdown_image_back_color2; } set { menudropdown_image_back_color2 = value; } }

        /// <summary>
        /// Moves three things together: the bitmap bar's width, the left edge of the NoColumn
        /// highlight, and the start of horizontal separators.
        /// </summary>
        public int MenuDropDown_BitmapBarWidth { get { return menudrop_bitmapbarwidth; } set { menudrop_bitmapbarwidth = value; } }
        public Color MenuDropDown_Color1 { get { return menudropdown_color1; } set { menudropdown_color1 = value; } }
        public Color MenuDropDown_Color2 { get { return menudropdown_color2; } set { menudropdown_color2 = value; } }
        public Color MenuDropDown_SeparatorColor { get { return menudropdown_separatorcolor; } set { menudropdown_separatorcolor = value; } }
        public Color MenuDropDown_HighlightColor1 { get { return menudropdown_highlightcolor1; } set { menudropdown_highlightcolor1 = value; } }
        public Color MenuDropDown_HighlightColor2 { get { return menudropdown_highlightcolor2; } set { menudropdown_highlightcolor2 = value; } }
        public Color MenuDropDown_HiglightBorderColor { get { return menudropdown_highlightbordercolor; } set { menudropdown_highlightbordercolor = value; } }

        /// <summary>
        /// Shared by drop-down backgrounds, bitmap bars, drop-down highlights and top-level menu
        /// highlights.
        /// </summary>
        public int MenuDropDown_ColorAngle { get { return menudropdown_angle; } set { menudropdown_angle = value; } }

        public MenuHighlightType MenuDropDown_HighlightType { get { return menudropdown_highlighttype; } set { menudropdown_highlighttype = value; } }
        public MenuHighlightImageEffect MenuDropDown_HighlightImageEffect { get { return menudropdown_highlightimageeffect; } set { menudropdown_highlightimageeffect = value; } }
        public Color MenuDropDown_BitmapBarColor1 { get { return menudropdown_bitmapbarcolor1; } set { menudropdown_bitmapbarcolor1 = value; } }
        public Color MenuDropDown_BitmapBarColor2 { get { return menudropdown_bitmapbarcolor2; } set { menudropdown_bitmapbarcolor2 = value; } }



        /// <summary>
        /// A null value is never stored. It loads "combobox.png" through Bitmap(Type, string),
        /// which looks for that embedded resource by BaseRenderer's namespace in its assembly.
        /// </summary>
        public Bitmap Themed_ComboBox_ArrowBitmap { get { return combobox_arrowbitmap; } set { if(value!=null)combobox_arrowbitmap = value; else combobox_arrowbitmap=new Bitmap(typeof(BaseRenderer), "combobox.png"); } }
        public Color Themed_ComboBox_HighlightBorderColor { get { return combobox_highlightbordercolor; } set { combobox_highlightbordercolor = value; } }
        public int Themed_ComboBox_PressedAngle { get { return combobox_pressangle; } set { combobox_pressangle = value; } }
        public int Themed_ComboBox_DisabledAngle { get { return combobox_disabledangle; } set { combobox_disabledangle = value; } }
        public int Themed_ComboBox_HighlightAngle { get { return combobox_highlightangle; } set { combobox_highlightangle = value; } }
        public int Themed_ComboBox_Angle { get { return combobox_angle; } set { combobox_angle = value; } }
        public Color Themed_ComboBox_Color1 { get { return combobox_color1; } set { combobox_color1 = value; } }
        public Color Themed_ComboBox_BorderColor { get { return combobox_bordercolor; } set { combobox_bordercolor = value; } }
        public Color Themed_ComboBox_Color2 { get { return combobox_color2; } set { combobox_color2 = value; } }
        public Color Themed_ComboBox_HighlightColor2 { get { return combobox_highlightcolor2; } set { combobox_highlightcolor2 = value; } }
        public Color Themed_ComboBox_HighlightColor1 { get { return combobox_highlightcolor1; } set { combobox_highlightcolor1 = value; } }
        public Color Themed_ComboBox_PressedColor1 { get { return combobox_presscolor1; } set { combobox_presscolor1 = value; } }
        public Color Themed_ComboBox_PressedColor2 { get { return combobox_presscolor2; } set { combobox_presscolor2 = value; } }
        public Color Themed_ComboBox_DisabledColor2 { get { return combobox_disabledcolor2; } set { combobox_disabledcolor2 = value; } }
        public Color Themed_ComboBox_DisabledColor1 { get { return combobox_disabledcolor1; } set { combobox_disabledcolor1 = value; } }


        /// <summary>
        /// Same offsets as the image effects, but applied to the progress text shadow.
        /// </summary>
        public MenuHighlightImageEffect Themed_ProgressBar_TextEffect { get { return progressbartexteffect; } set { progressbartexteffect = value; } }
        public bool Themed_ProgressBar_ShowPercent { get { return progressbarshowpercent; } set { progressbarshowpercent = value; } }
        public Color Themed_ProgressBar_TextColor { get { return progressbartext_color; } set { progressbartext_color = value; } }
        public Color Themed_ProgressBar_BorderColor { get { return progressbar_bordercolor; } set { progressbar_bordercolor = value; } }
        public Color Themed_ProgressBar_Color2 { get { return progressbarcolor2; } set { progressbarcolor2 = value; } }
        public Color Themed_ProgressBar_Color1 { get { return progressbarcolor1; } set { progressbarcolor1 = value; } }
        /// <summary>
        /// Vertical bars use this value plus 90.
        /// </summary>
        public int Themed_ProgressBar_BaseAngle { get { return progressbarangle; } set { progressbarangle = value; } }

        /// <summary>
        /// Must name a font family that can be created, because each tab draw builds a new Font
        /// from it.
        /// </summary>
        public String Themed_Tab_FontName { get { return tab_fontname; } set { tab_fontname = value; } }
        public Color Themed_Tab_ForeColor { get { return tab_ForeColor; } set { tab_ForeColor = value; } }
        public int Themed_Tab_Angle { get { return tabangle; } set { tabangle = value; } }
        public int Themed_Tab_HighlightAngle { get { return tabhighlightangle; } set { tabhighlightangle = value; } }
        public Color Themed_Tab_Color1 { get { return tabcolor1; } set { tabcolor1 = value; } }
        public Color Themed_Tab_Color2 { get { return tabcolor2; } set { tabcolor2 = value; } }
        public Color Themed_Tab_BorderColor { get { return tabbordercolor; } set { tabbordercolor = value; } }
        public Color Themed_Tab_HighlightColor1 { get { return tabhighlightcolor1; } set { tabhighlightcolor1 = value; } }
        public Color Themed_Tab_HighlightColor2 { get { return tabhighlightcolor2; } set { tabhighlightcolor2 = value; } }
        public Color Themed_Tab_HighlightBorderColor { get { return tabhighlightbordercolor; } set { tabhighlightbordercolor = value; } }
        #endregion

    }

}
