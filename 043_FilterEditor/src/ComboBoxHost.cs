/*
 * Wraps a ThemedComboBox as a ToolStrip item. The constructor subscribes to three of the inner
 * control's events and re-raises each from the host, and each property below is a pass-through to
 * the inner control. The host keeps no state of its own, so the combo box remains the single
 * source of values.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace FilterEditor {

    /// <summary>
    /// ToolStripItemDesignerAvailability.All lets the designer offer this item on every kind of
    /// strip, such as menus, context menus and status strips.
    /// </summary>
    [ToolboxBitmap(typeof(ComboBoxHost))]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    public class ComboBoxHost : ToolStripControlHost, ISwitchable {

        /// <summary>
        /// Handlers are attached once, here, to the control handed to the base constructor, which
        /// is the same object InnerComboBox returns later.
        /// </summary>
        public ComboBoxHost() : base(new ThemedComboBox()) {
            InnerComboBox.DropDown += new EventHandler(ComboBoxDropDown);
            InnerComboBox.DropDownClosed += new EventHandler(ComboBoxDropDownClosed);
            InnerComboBox.SelectedIndexChanged += new EventHandler(ComboBoxSelectedIndexChanged);
        }

        #region Events
        public event EventHandler DropDown;
        /// <summary>
        /// Each forwarder passes the inner control's sender and args through unchanged, so
        /// subscribers see the ThemedComboBox as sender rather than this host.
        /// </summary>
        private void ComboBoxDropDown(object sender, EventArgs e) {
            // The null check skips raising when nothing has subscribed to the host's event.
            if (DropDown != null)
                DropDown(sender, e);
        }

        public event EventHandler DropDownClosed;
        private void ComboBoxDropDownClosed(object sender, EventArgs e) {
            if (DropDownClosed != null)
                DropDownClosed(sender, e);
        }

        public event EventHandler SelectedIndexChanged;
        private void ComboBoxSelectedIndexChanged(object sender, EventArgs e) {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(sender, e);
        }
        #endregion //EVENTS

        #region Public Methods
        /// <summary>
        /// IsActive is the ISwitchable member; its effect lives in ThemedComboBox.
        /// </summary>
        public bool IsActive {
            get { return InnerComboBox.IsActive; }
            set { InnerComboBox.IsActive = value; }
        }
        public ThemedComboBox InnerComboBox {
            // The cast always succeeds because the only control given to the base is a
            // ThemedComboBox.
            get { return (ThemedComboBox)Control; }
        }
        /// <summary>
        /// Read from the inner control on every access; adding items here fills the hosted combo
        /// box.
        /// </summary>
        public ComboBox.ObjectCollection Items {
            get { return InnerComboBox.Items; }
        }

        public AutoCompleteSource AutoCompleteSource {
            get { return InnerComboBox.AutoCompleteSource; }
            set { InnerComboBox.AutoCompleteSource = value; }
        }
        public AutoCompleteMode AutoCompleteMode {
            get { return InnerComboBox.AutoCompleteMode; }
            set { InnerComboBox.AutoCompleteMode = value; }
        }
        public AutoCompleteStringCollection AutoCompleteCustomSource {
            get { return InnerComboBox.AutoCompleteCustomSource; }
            set { InnerComboBox.AutoCompleteCustomSource = value; }
        }
        public int DropDownHeight {
            get { return InnerComboBox.DropDownHeight; }
            set { InnerComboBox.DropDownHeight = value; }
        }
        public ComboBoxStyle DropDownStyle {
            get { return InnerComboBox.DropDownStyle; }
            set { InnerComboBox.DropDownStyle = value; }
        }
        public int DropDownWidth {
            get { return InnerComboBox.DropDownWidth; }
            set { InnerComboBox.DropDownWidth = value; }
        }
        public FlatStyle FlatStyle {
            get { return InnerComboBox.FlatStyle; }
            set { InnerComboBox.FlatStyle = value; }
        }
        public bool IntegralHeight {
            get { return InnerComboBox.IntegralHeight; }
            set { InnerComboBox.IntegralHeight = value; }
        }
        public int MaxDropDownItems {
            get { return InnerComboBox.MaxDropDownItems; }
            set { InnerComboBox.MaxDropDownItems = value; }
        }

        /// <summary>
        /// If the inner control raises SelectedIndexChanged on this set, handlers on the host hear
        /// it too through the constructor's subscription.
        /// </summary>
        public int SelectedIndex {
            get { return InnerComboBox.SelectedIndex; }
            set { InnerComboBox.SelectedIndex = value; }
        }
        public object SelectedItem {
            get { return InnerComboBox.SelectedItem; }
            set { InnerComboBox.SelectedItem = value; }
        }
        public string SelectedText {
            get { return InnerComboBox.SelectedText; }
            set { InnerComboBox.SelectedText = value; }
        }
        public int SelectionLength {
            get { return InnerComboBox.SelectionLength; }
            set { InnerComboBox.SelectionLength = value; }
        }
        public int SelectionStart {
            get { return InnerComboBox.SelectionStart; }
            set { InnerComboBox.SelectionStart = value; }
        }
        public bool Sorted {
            get { return InnerComboBox.Sorted; }
            set { InnerComboBox.Sorted = value; }
        }
        #endregion //PUBLIC METHODS

    }

}
