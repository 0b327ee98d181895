/*
 * Hosts a DropDownControl on a ToolStrip item, re-raising its DropDown, DropDownClosed and
 * SelectedIndexChanged events from the host and passing IsActive through. Handlers see the inner
 * control as sender, since each forwarder hands on the original arguments.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace FilterEditor {

    [ToolboxBitmap(typeof(DropDownHost))]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    public class DropDownHost : ToolStripControlHost, ISwitchable {

        /// <summary>
        /// Subscribing in the constructor means the host's events fire for every change of the
        /// inner control, including ones made through InnerDropDown.
        /// </summary>
        public DropDownHost() : base(new DropDownControl()) {
            InnerDropDown.DropDown += new EventHandler(ComboBoxDropDown);
            InnerDropDown.DropDownClosed += new EventHandler(ComboBoxDropDownClosed);
            InnerDropDown.SelectedIndexChanged += new EventHandler(ComboBoxSelectedIndexChanged);
        }

        #region Events
        public event EventHandler DropDown;
        private void ComboBoxDropDown(object sender, EventArgs e) {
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
        public bool IsActive {
            get { return InnerDropDown.IsActive; }
            set { InnerDropDown.IsActive = value; }
        }

        public DropDownControl InnerDropDown {
            // The cast holds because the only control ever passed to the base is a
            // DropDownControl.
            get { return (DropDownControl)Control; }
        }
        #endregion //PUBLIC METHODS

    }
    
}
