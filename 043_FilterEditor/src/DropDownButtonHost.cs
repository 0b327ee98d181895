/*
 * Hosts a FontFamilyComboBox, exposed as InnerDropDownButton, on a ToolStrip. Its DropDown,
 * DropDownClosed and SelectedIndexChanged events are re-raised from the host with the inner
 * control as sender, and IsActive is passed straight to the wrapped control.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;


namespace FilterEditor {

    [ToolboxBitmap(typeof(DropDownButtonHost))]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    public class DropDownButtonHost : ToolStripControlHost, ISwitchable {

        /// <summary>
        /// Only these three events are forwarded; any other event of the inner control must be
        /// handled through InnerDropDownButton directly.
        /// </summary>
        public DropDownButtonHost() : base(new FontFamilyComboBox()) {
            InnerDropDownButton.DropDown += new EventHandler(OnListBoxDropDown);
            InnerDropDownButton.DropDownClosed += new EventHandler(OnListBoxDropDownClosed);
            InnerDropDownButton.SelectedIndexChanged += new EventHandler(OnListBoxSelectedIndexChanged);
        }

        #region Events
        public event EventHandler DropDown;
        private void OnListBoxDropDown(object sender, EventArgs e) {
            if (DropDown != null)
                DropDown(sender, e);
        }

        public event EventHandler DropDownClosed;
        private void OnListBoxDropDownClosed(object sender, EventArgs e) {
            if (DropDownClosed != null)
                DropDownClosed(sender, e);
        }

        public event EventHandler SelectedIndexChanged;
        private void OnListBoxSelectedIndexChanged(object sender, EventArgs e) {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(sender, e);
        }
        #endregion //EVENTS

        #region Public Properties
        public bool IsActive {
            get { return InnerDropDownButton.IsActive; }
            set { InnerDropDownButton.IsActive = value; }
        }
        public FontFamilyComboBox InnerDropDownButton {
            // The cast holds because the base constructor received a FontFamilyComboBox and
            // Control cannot be replaced afterwards.
            get { return (FontFamilyComboBox)Control; }
        }
        #endregion //PUBLIC METHODS

    }
}
