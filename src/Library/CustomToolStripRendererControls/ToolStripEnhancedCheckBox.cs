/*
 * Hosts a ThemedCheckBox as a ToolStrip item and re-raises the box's CheckedChanged and
 * CheckStateChanged through its own events, passing the inner box as sender. IsRendered reads and
 * writes the hosted box's flag, so the item keeps no state of its own.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using App.Resources;

namespace CustomToolStripRendererControls
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    [ToolboxBitmap(typeof(ToolStripEnhancedCheckBox), "")]
    public class ToolStripEnhancedCheckBox : ToolStripControlHost, IRenderable
    {
        private EventHandler m_Event_CheckedChanged;
        private EventHandler m_Event_CheckStateChanged;

        public ToolStripEnhancedCheckBox()
            : base(new ThemedCheckBox())
        {
            // The handlers are wired once here; the hosted control comes from the base constructor
            // and Control is read-only, so the casts of Control below always see this
            // ThemedCheckBox.
            CheckBox.CheckedChanged += new EventHandler(ComboBox_CheckedChanged);
            CheckBox.CheckStateChanged += new EventHandler(ComboBox_CheckStateChanged);
        }

        public event EventHandler CheckedChanged
        {
            add { m_Event_CheckedChanged += value; }
            remove { m_Event_CheckedChanged -= value; }
        }

        private void ComboBox_CheckedChanged(object sender, EventArgs e)
        {
            // No subscribers means a null delegate, so the change is ignored.
            if (m_Event_CheckedChanged != null)
                m_Event_CheckedChanged(sender, e);
        }

        public event EventHandler CheckStateChanged
        {
            add { m_Event_CheckStateChanged += value; }
            remove { m_Event_CheckStateChanged -= value; }
        }

        private void ComboBox_CheckStateChanged(object sender, EventArgs e)
        {
            if (m_Event_CheckStateChanged != null)
                m_Event_CheckStateChanged(sender, e);
        }

        /// The CheckBox subitem
        public ThemedCheckBox CheckBox
        {
            get { return (ThemedCheckBox)Control; }
        }

        public bool IsRendered
        {
            get { return ((ThemedCheckBox)Control).IsRendered; }
            set { ((ThemedCheckBox)Control).IsRendered = value; }
        }
    }
}
