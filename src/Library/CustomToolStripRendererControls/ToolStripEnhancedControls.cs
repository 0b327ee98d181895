/*
 * Wraps four themed Windows Forms controls in ToolStripControlHost subclasses so each can be
 * placed on any kind of tool strip from the designer. Each wrapper creates its control in the base
 * constructor call and then reaches it through the host's read-only Control property, casting to
 * the concrete themed type to forward settings such as IsRendered. Where a wrapper exposes events,
 * its constructor subscribes once to the inner control's event. A private handler then re-raises
 * it to subscribers of the wrapper's own event accessors, which are kept in private delegate
 * fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using App.Resources;

namespace CustomToolStripRendererControls
{
    /// <summary>
    /// Combobox for fonts.
    /// </summary>
    [ToolboxBitmap(typeof(ToolStripEnhancedFontComboBox), "")]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    public class ToolStripEnhancedFontComboBox : ToolStripControlHost, IRenderable
    {
        /// <summary>
        /// Backing delegates for the custom event accessors below. Each is null until a subscriber
        /// is added and returns to null when the last one is removed, which is why the forwarding
        /// handlers test for null before invoking.
        /// </summary>
        private EventHandler enhancedFontComboBoxDropDownHandler;
        private EventHandler enhancedFontComboBoxDropDownClosedHandler;
        private EventHandler enhancedFontComboBoxSelectedIndexChangedHandler;

        /// <summary>
        /// The base constructor stores the new combo box as Control before this body runs, so
        /// ComboBox is already non-null here and each inner event is subscribed exactly once per
        /// item.
        /// </summary>
        public ToolStripEnhancedFontComboBox() 
            : base(new ThemedFontComboBox())
        {
            ComboBox.DropDown += ComboBoxDropDown;
            ComboBox.DropDownClosed += ComboBoxDropDownClosed;
            ComboBox.SelectedIndexChanged += ComboBoxSelectedIndexChanged;
        }

        /// <summary>
        /// Instance which is used for combobox dropdown event.
        /// </summary>
        public event EventHandler EnhancedFontComboBox_DropDown
        {
            add { this.enhancedFontComboBoxDropDownHandler += value; }
            remove { this.enhancedFontComboBoxDropDownHandler -= value; }
        }

        /// <summary>
        /// Instance which is used for combobox dropdown closed event.
        /// </summary>
        public event EventHandler EnhancedFontComboBox_DropDownClosed
        {
            add { this.enhancedFontComboBoxDropDownClosedHandler += value; }
            remove { this.enhancedFontComboBoxDropDownClosedHandler -= value; }
        }

        /// <summary>
        /// Instance which is used for combobox selected index changed event.
        /// </summary>
        public event EventHandler EnhancedFontComboBox_SelectionIndexChanged
        {
            add { this.enhancedFontComboBoxSelectedIndexChangedHandler += value; }
            remove { this.enhancedFontComboBoxSelectedIndexChangedHandler -= value; }
        }

        /// <summary>
        /// Passes the inner sender through unchanged, so subscribers receive the ThemedFontComboBox
        /// itself rather than this tool strip item.
        /// </summary>
        private void ComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.enhancedFontComboBoxSelectedIndexChangedHandler != null)
            {
                this.enhancedFontComboBoxSelectedIndexChangedHandler(sender, e);
            }
        }

        private void ComboBoxDropDownClosed(object sender, EventArgs e)
        {
            if (this.enhancedFontComboBoxDropDownClosedHandler != null)
            {
                this.enhancedFontComboBoxDropDownClosedHandler(sender, e);
            }
        }

        private void ComboBoxDropDown(object sender, EventArgs e)
        {
            if (this.enhancedFontComboBoxDropDownHandler != null)
            {
                this.enhancedFontComboBoxDropDownHandler(sender, e);
            }
        }

        /// <summary>
        /// A direct cast would throw InvalidCastException for another control type, while ComboBox
        /// below uses as and would yield null. Because Control is fixed by the constructor, both
        /// always see a ThemedFontComboBox.
        /// </summary>
        public bool IsRendered
        {
            get { return ((ThemedFontComboBox)Control).IsRendered; }
            set { ((ThemedFontComboBox)Control).IsRendered = value; }
        }

        public ThemedFontComboBox ComboBox
        {
            get { return Control as ThemedFontComboBox; }
        }
    }

    /// <summary>
    /// Enhanced progress bar.
    /// </summary>
    [ToolboxBitmap(typeof(ToolStripEnhancedProgressBar), "")]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    public class ToolStripEnhancedProgressBar : ToolStripControlHost, IRenderable
    {
        /// <summary>
        /// Unlike the other wrappers, this one relays no events; callers needing them can use the
        /// ProgressBar property.
        /// </summary>
        public ToolStripEnhancedProgressBar()
            : base(new ThemedProgressBar())
        {
        }

        public bool IsRendered
        {
            get { return ((ThemedProgressBar)Control).IsRendered; }
            set { ((ThemedProgressBar)Control).IsRendered = value; }
        }

        public Orientation Orientation
        {
            get { return ((ThemedProgressBar)Control).Orientation; }
            set { ((ThemedProgressBar)Control).Orientation = value; }
        }

        /// <summary>
        /// Each property reads and writes the hosted bar directly and keeps no copy, so values set
        /// through ProgressBar or through this item always agree.
        /// </summary>
        public int Value
        {
            get { return ((ThemedProgressBar)Control).Value; }
            set { ((ThemedProgressBar)Control).Value = value; }
        }

        public ProgressBarStyle Style
        {
            get { return ((ThemedProgressBar)Control).Style; }
            set { ((ThemedProgressBar)Control).Style = value; }
        }

        public int Step
        {
            get { return ((ThemedProgressBar)Control).Step; }
            set { ((ThemedProgressBar)Control).Step = value; }
        }

        public int Minimum
        {
            get { return ((ThemedProgressBar)Control).Minimum; }
            set { ((ThemedProgressBar)Control).Minimum = value; }
        }

        public int Maximum
        {
            get { return ((ThemedProgressBar)Control).Maximum; }
            set { ((ThemedProgressBar)Control).Maximum = value; }
        }

        public int MarqueeAnimationSpeed
        {
            get { return ((ThemedProgressBar)Control).MarqueeAnimationSpeed; }
            set { ((ThemedProgressBar)Control).MarqueeAnimationSpeed = value; }
        }

        public ThemedProgressBar ProgressBar
        {
            get { return Control as ThemedProgressBar; }
        }
    }

    /// <summary>
    /// Enhanced radio button.
    /// </summary>
    [ToolboxBitmap(typeof(ToolStripEnhancedRadioButton), "")]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    public class ToolStripEnhancedRadioButton : ToolStripControlHost, IRenderable
    {
        private EventHandler onCheckedChangedHandler;

        /// <summary>
        /// Hooks the hosted button's CheckedChanged once; the handler relays it with the button
        /// itself as sender, following the same pattern as the font combo box.
        /// </summary>
        public ToolStripEnhancedRadioButton()
            : base(new ThemedRadioButton())
        {
            this.RadioButton.CheckedChanged += OnCheckedChanged;
        }

        public event EventHandler CheckedChanged
        {
            add { this.onCheckedChangedHandler += value; }
            remove { this.onCheckedChangedHandler -= value; }
        }

        private void OnCheckedChanged(object sender, EventArgs e)
        {
            if (this.onCheckedChangedHandler != null)
            {
                this.onCheckedChangedHandler(sender, e);
            }
        }

        public ThemedRadioButton RadioButton
        {
            get { return Control as ThemedRadioButton; }
        }

        public bool IsRendered
        {
            get { return ((ThemedRadioButton)Control).IsRendered; }
            set { ((ThemedRadioButton)Control).IsRendered = value; }
        }
    }

    /// <summary>
    /// Enhanced tab control.
    /// </summary>
    [ToolboxBitmap(typeof(ToolStripEnhancedTabControl), "")]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    public class ToolStripEnhancedTabControl : ToolStripControlHost, IRenderable
    {
        /// <summary>
        /// Unlike the other wrappers, its handler replaces both the sender and the event arguments.
        /// </summary>
        private EventHandler onTabIndexChangeHandler;

        public ToolStripEnhancedTabControl()
            : base(new ThemedTabControl())
        {
            // TabIndexChanged is raised when the hosted control's TabIndex property changes, and
            // it is the only inner event this wrapper relays.
            this.TabControl.TabIndexChanged += OnTabIndexChanged;
        }

        public event EventHandler TabIndexChange
        {
            add { this.onTabIndexChangeHandler += value; }
            remove { this.onTabIndexChangeHandler -= value; }
        }

        private void OnTabIndexChanged(object sender, EventArgs e)
        {
            if (this.onTabIndexChangeHandler != null)
            {
                // Reports this tool strip item, not the inner tab control, as sender, and discards
                // the original EventArgs in favor of a new empty instance.
                this.onTabIndexChangeHandler(this, new EventArgs());
            }
        }

        public ThemedTabControl TabControl
        {
            get { return Control as ThemedTabControl; }
        }

        /// <summary>
        /// Content visibility makes the designer serialize the pages inside the collection instead
        /// of assigning the read-only property, so tab pages added at design time are written into
        /// generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TabControl.TabPageCollection TabPages
        {
            get { return TabControl.TabPages; }
        }

        public TabAppearance Appearance
        {
            get { return TabControl.Appearance; }
            set { TabControl.Appearance = value; }
        }

        public bool HotTrack
        {
            get { return TabControl.HotTrack; }
            set { TabControl.HotTrack = value; }
        }

        public bool Multiline
        {
            get { return TabControl.Multiline; }
            set { TabControl.Multiline = value; }
        }

        /// <summary>
        /// Reports how many rows of tabs the hosted control currently shows; this exceeds one only
        /// when Multiline is true.
        /// </summary>
        public int RowCount
        {
            get { return TabControl.RowCount; }
        }

        /// <summary>
        /// The cast cannot fail, because the constructor always hosts a ThemedTabControl and
        /// Control cannot be replaced.
        /// </summary>
        public bool IsRendered
        {
            get { return ((ThemedTabControl)Control).IsRendered; }
            set { ((ThemedTabControl)Control).IsRendered = value; }
        }
    }
}
