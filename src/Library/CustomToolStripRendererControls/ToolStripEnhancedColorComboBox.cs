/*
 * Hosts a ThemedColorComboBox as a ToolStrip item and forwards the combo box's DropDown,
 * DropDownClosed and SelectedIndexChanged to events of its own named with an EnhancedComboBox_
 * prefix. Each private handler checks its delegate for null and passes on the original sender and
 * arguments, so listeners see the inner combo box as sender. IsRendered and ComboBox both reach
 * the hosted control through Control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;
using App.Resources;

namespace CustomToolStripRendererControls
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    [ToolboxBitmap(typeof(ToolStripEnhancedColorComboBox), "")]
    public class ToolStripEnhancedColorComboBox : ToolStripControlHost, IRenderable
    {
        private EventHandler m_EnhancedComboBox_DropDown;
        private EventHandler m_EnhancedComboBox_DropDownClosed;
        private EventHandler m_EnhancedComboBox_SelectionIndexChanged;

        public ToolStripEnhancedColorComboBox()
            : base(new ThemedColorComboBox())
        {
            ComboBox.DropDown += new EventHandler(ComboBox_DropDown);
            ComboBox.DropDownClosed += new EventHandler(ComboBox_DropDownClosed);
            // SelectedIndexChanged also fires for changes made from code, so setting the selection
            // programmatically raises EnhancedComboBox_SelectionIndexChanged too.
            ComboBox.SelectedIndexChanged += new EventHandler(ComboBox_SelectionIndexChanged);
        }
        #region Properties
        public bool IsRendered
        {
            // Setting the flag changes only the hosted combo box; this host does no drawing of its
            // own.
            get { return ((ThemedColorComboBox)Control).IsRendered; }
            set { ((ThemedColorComboBox)Control).IsRendered = value; }
        }

        /// DropDown
        public event EventHandler EnhancedComboBox_DropDown
        {
            add { m_EnhancedComboBox_DropDown += value; }
            remove { m_EnhancedComboBox_DropDown -= value; }
        }

        private void ComboBox_DropDown(object sender, EventArgs e)
        {
            if (m_EnhancedComboBox_DropDown != null)
                m_EnhancedComboBox_DropDown(sender, e);
        }

        /// DropDownClosed
        public event EventHandler EnhancedComboBox_DropDownClosed
        {
            add { m_EnhancedComboBox_DropDownClosed += value; }
            remove { m_EnhancedComboBox_DropDownClosed -= value; }
        }

        private void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            if (m_EnhancedComboBox_DropDownClosed != null)
                m_EnhancedComboBox_DropDownClosed(sender, e);
        }

        /// SelectedIndexChanged
        public event EventHandler EnhancedComboBox_SelectionIndexChanged
        {
            add { m_EnhancedComboBox_SelectionIndexChanged += value; }
            remove { m_EnhancedComboBox_SelectionIndexChanged -= value; }
        }

        private void ComboBox_SelectionIndexChanged(object sender, EventArgs e)
        {
            if (m_EnhancedComboBox_SelectionIndexChanged != null)
                m_EnhancedComboBox_SelectionIndexChanged(sender, e);
        }

        public ThemedColorComboBox ComboBox
        {
            // The cast cannot fail because the base constructor received a ThemedColorComboBox and
            // Control is read-only.
            get { return (ThemedColorComboBox)Control; }
        }
        #endregion
    }
}
