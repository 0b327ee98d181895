/*
 * Hosts a ThemedRadioButton on a ToolStrip, re-raising its CheckedChanged from the host and
 * passing IsActive straight through to the wrapped control.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;

namespace FilterEditor {
    [ToolboxBitmap(typeof(CheckBoxHost))]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    public class CheckBoxHost : ToolStripControlHost, ISwitchable {

        public CheckBoxHost() : base(new ThemedRadioButton()) {
            InnerCheckBox.CheckedChanged += new EventHandler(OnCheckBoxCheckedChanged);
        }

        public event EventHandler CheckedChanged;
        /// <summary>
        /// Forwards the inner button's event unchanged; handlers receive the ThemedRadioButton as
        /// sender, not this host, so casting sender to CheckBoxHost would fail.
        /// </summary>
        private void OnCheckBoxCheckedChanged(object sender, EventArgs e) {
            if (CheckedChanged != null)
                CheckedChanged(sender, e);
        }

        public ThemedRadioButton InnerCheckBox {
            get { return (ThemedRadioButton)Control; }
        }
        public bool IsActive {
            get { return InnerCheckBox.IsActive; }
            set { InnerCheckBox.IsActive = value; }
        }
    }
}
