/*
 * Combo box whose drop-down button and border are painted by the active BaseRenderer instead of
 * the native style. Mouse and drop-down events move a State value between normal, hot, pressed and
 * disabled. After each native paint, WndProc redraws the surface and raises DrawComboButton and
 * DrawComboBorder. The constructor wires those events to handlers that pass the work to the
 * renderer's StealDrawComboBoxButton and StealDrawComboBorder. A renderer change only triggers a
 * repaint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using App.Resources;

namespace CustomToolStripRendererControls
{
    public class ThemedComboBox : ComboBox, IRenderable
    {
        public ThemedComboBox()
        {

            FlatStyle = FlatStyle.Flat;

            this.MouseEnter += ThemedComboBox_MouseEnter;
            this.MouseLeave += ThemedComboBox_MouseLeave;
            this.MouseDown += ThemedComboBox_MouseDown;
            this.MouseClick += ThemedComboBox_MouseClick;
            // The control subscribes its own drawing methods, so the themed look is the default;
            // any handlers added later run after these.
            DrawComboBorder += DrawComboBoxBorder;
            DrawComboButton += DrawComboBoxButton;
            DropDown += ThemedComboBox_DropDown;
            DropDownClosed += ThemedComboBox_DropDownClosed;
            this.MouseUp += ThemedComboBox_MouseUp;

            // Any theme change repaints the control, so the next WM_PAINT pass draws with the new
            // renderer.
            ToolStripManager.RendererChanged += ToolStripManager_RendererChanged;
            
        }

        void ToolStripManager_RendererChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ToolStripManager.RendererChanged -= ToolStripManager_RendererChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Closing the list returns the state to normal, or to disabled when the control is
        /// disabled.
        /// </summary>
        void ThemedComboBox_DropDownClosed(object sender, EventArgs e)
        {
            if(Enabled)
            {
                _state = State.normal;
                
            }
            else
            {
                _state = State.disabled;
                
            }
        }

        void ThemedComboBox_DropDown(object sender, EventArgs e)
        {
            if (Enabled)
            {
                _state = State.pressed;

            }
            else
            {
                _state = State.disabled;

            }
        }

        void ThemedComboBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (Enabled)
            {
                // While the list is still open the state stays pressed, even for a disabled
                // control; once closed it drops to normal or disabled.
                if(DroppedDown==false)
                {
                    _state = State.normal;
                }
                else
                {
                    _state = State.pressed;
                }

            }
            else
            {
                if (DroppedDown == false)
                {
                    _state = State.disabled;
                }
                else
                {
                    _state = State.pressed;
                }

            }
        }

        void ThemedComboBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (Enabled)
            {
                _state = State.pressed;

            }
            else
            {
                _state = State.disabled;

            }
        }

        void ThemedComboBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (Enabled)
            {
                _state = State.pressed;

            }
            else
            {
                _state = State.disabled;

            }
        }

        void ThemedComboBox_MouseLeave(object sender, EventArgs e)
        {
            if(Enabled)
            {
                _state = State.normal;
                
            }
            else
            {
                _state = State.disabled;
                
            }
        }

        /// <summary>
        /// Hot marks the pointer hovering over an enabled control; MouseLeave resets it to normal.
        /// </summary>
        void ThemedComboBox_MouseEnter(object sender, EventArgs e)
        {
            if (Enabled)
            {
                _state = State.hot;

            }
            else
            {
                _state = State.disabled;

            }
        }
        private bool _isRendered = true;
        public bool IsRendered
        {
            get
            {
                return _isRendered;
            }
            set
            {
                _isRendered = value;
            }
        }
        public event DrawControlEventHandler DrawComboBorder;
        public event DrawControlEventHandler DrawComboButton;

        /// <summary>
        /// Written by the event handlers above and readable or settable from outside through State.
        /// </summary>
        private State _state = State.normal;
        public State State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }
        /// <summary>
        /// Raises DrawComboButton only when there are subscribers, passing the sender through
        /// unchanged.
        /// </summary>
        public void OnDrawComboButton(object sender, System.Drawing.Graphics g, System.Drawing.Rectangle drawRect)
        {
            if (this.DrawComboButton != null)
            {
                this.DrawComboButton(sender, g, drawRect);
            }
        }

        public void OnDrawComboBorder(object sender, System.Drawing.Graphics g, System.Drawing.Rectangle drawRect)
        {
            if (this.DrawComboBorder != null)
            {
                this.DrawComboBorder(sender, g, drawRect);
            }
        }

        /// <summary>
        /// Runs the native handling first and then, for WM_PAINT, draws over the result. Drawing is
        /// skipped for the Simple style, when IsRendered is false, and for the exact System and
        /// Professional renderer types. A subclass of either built-in renderer still passes these
        /// checks, since GetType compares exact types.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);

            /// WM_PAINT
            if (DropDownStyle != ComboBoxStyle.Simple)
            {
                if (m.Msg == 0x000F)
                {
                    if (IsRendered)
                    {
                        if (ToolStripManager.Renderer.GetType() != typeof(ToolStripSystemRenderer))
                        {
                            if (ToolStripManager.Renderer.GetType() != typeof(ToolStripProfessionalRenderer))
                            {
                                Graphics g;
                                // A separate Graphics from CreateGraphics is cleared to white, the
                                // button and border are painted on top, and then the Graphics is
                                // disposed.
                                g = this.CreateGraphics();
                                g.Clear(System.Drawing.Color.White);

                                if (RightToLeft == RightToLeft.Yes)
                                {
                                    // In right-to-left layout the 17-pixel button sits at the left
                                    // edge, inset one pixel from the top and side.
                                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(1, 1, 17, Height - 2);
                                    OnDrawComboButton(this, g, rect);
                                }
                                else
                                {
                                    // Left-to-right layout places the 17-pixel button against the
                                    // right edge: for Width 120 and Height 21 it spans x 102 to
                                    // 118 and y 0 to 19.
                                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(Width - 18, 0, 17, Height - 1);
                                    OnDrawComboButton(this, g, rect);
                                }
                                // The border handler gets the clip bounds of this Graphics,
                                // converted to a Rectangle by ClipRegionHelper.
                                OnDrawComboBorder(this, g, ClipRegionHelper.ToRectangle(g.ClipBounds));
                                g.Dispose();

                                if (!DesignMode)
                                {
                                    // Outside design mode, message 0x318 is sent to the control's
                                    // own handle; its return value is not used.
                                    int lRetValue = NativeMethods.SendMessageA(this.Handle, 0x318, 0, 0);
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Draws an standard combobox border
        /// </summary>
        public void DrawComboBoxBorder(object sender, System.Drawing.Graphics g, System.Drawing.Rectangle drawRect)
        {
            // Checks the field directly, which gives the same result as IsRendered.
            if (_isRendered)
            {
                // Only BaseRenderer subclasses draw here; any other renderer leaves the
                // native look.
                if (System.Windows.Forms.ToolStripManager.Renderer is BaseRenderer)
                {
                    ((BaseRenderer)ToolStripManager.Renderer).StealDrawComboBorder(this, g, drawRect);
                }
            }
        }

        public void DrawComboBoxButton(object sender, System.Drawing.Graphics g, System.Drawing.Rectangle drawRect)
        {
            if (_isRendered)
            {
                // The button is drawn only by a BaseRenderer and only while rendering is enabled.
                if (ToolStripManager.Renderer is BaseRenderer)
                {
                    ((BaseRenderer)ToolStripManager.Renderer).StealDrawComboBoxButton(this, g, drawRect);

                   
                }
            }
        }

    }
}
