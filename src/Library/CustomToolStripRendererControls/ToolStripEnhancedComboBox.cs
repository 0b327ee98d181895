/*
 * Hosts a ThemedComboBox as a ToolStrip item and exposes most of the common ComboBox surface on
 * the item itself. The three list events are re-raised through EnhancedComboBox_ events with the
 * hosted combo box as sender. Every property below reads or writes the hosted control, so the host
 * keeps no list, selection or style state of its own. Reading through ComboBox or Items gives the
 * same objects a caller would reach on the inner control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;
using App.Resources;

namespace CustomToolStripRendererControls
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    [ToolboxBitmap(typeof(ToolStripEnhancedComboBox), "")]
    public class ToolStripEnhancedComboBox : ToolStripControlHost, IRenderable
    {
        private EventHandler m_EnhancedComboBox_DropDown;
        private EventHandler m_EnhancedComboBox_DropDownClosed;
        private EventHandler m_EnhancedComboBox_SelectionIndexChanged;

        /// <summary>
        /// The base constructor stores the new ThemedComboBox as Control, which cannot be replaced,
        /// so every cast and ComboBox access in this class sees that same instance.
        /// </summary>
        public ToolStripEnhancedComboBox() : base(new ThemedComboBox())
        {
            ComboBox.DropDown += new EventHandler(ComboBox_DropDown);
            ComboBox.DropDownClosed += new EventHandler(ComboBox_DropDownClosed);
            ComboBox.SelectedIndexChanged += new EventHandler(ComboBox_SelectionIndexChanged);
        }
        #region Properties
        public bool IsRendered
        {
            get { return ((ThemedComboBox)Control).IsRendered; }
            set { ((ThemedComboBox)Control).IsRendered = value; }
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

        /// <summary>
        /// Items is the hosted combo box's own collection, so adding or removing entries here
        /// changes the visible list directly.
        /// </summary>
        public ComboBox.ObjectCollection Items
        {
            get { return ((ThemedComboBox)Control).Items; }
        }

        public ThemedComboBox ComboBox
        {
            get { return (ThemedComboBox)Control; }
        }

        /// <summary>
        /// AutoCompleteCustomSource takes effect only when AutoCompleteSource is CustomSource, and
        /// autocomplete needs an AutoCompleteMode other than None.
        /// </summary>
        public AutoCompleteSource AutoCompleteSource
        {
            get { return ComboBox.AutoCompleteSource; }
            set { ComboBox.AutoCompleteSource = value; }
        }

        public AutoCompleteMode AutoCompleteMode
        {
            get { return ComboBox.AutoCompleteMode; }
            set { ComboBox.AutoCompleteMode = value; }
        }

        public AutoCompleteStringCollection AutoCompleteCustomSource
        {
            get { return ComboBox.AutoCompleteCustomSource; }
            set { ComboBox.AutoCompleteCustomSource = value; }
        }

        public int DropDownHeight
        {
            get { return ComboBox.DropDownHeight; }
            set { ComboBox.DropDownHeight = value; }
        }

        /// <summary>
        /// With ComboBoxStyle.DropDownList the text part is not editable, so SelectedText,
        /// SelectionStart and SelectionLength have no editable text to act on.
        /// </summary>
        public ComboBoxStyle DropDownStyle
        {
            get { return ComboBox.DropDownStyle; }
            set { ComboBox.DropDownStyle = value; }
        }

        public int DropDownWidth
        {
            get { return ComboBox.DropDownWidth; }
            set { ComboBox.DropDownWidth = value; }
        }

        public FlatStyle FlatStyle
        {
            get { return ComboBox.FlatStyle; }
            set { ComboBox.FlatStyle = value; }
        }

        /// <summary>
        /// When IntegralHeight is true the drop-down is sized so that no item is shown partly cut
        /// off.
        /// </summary>
        public bool IntegralHeight
        {
            get { return ComboBox.IntegralHeight; }
            set { ComboBox.IntegralHeight = value; }
        }

        public int MaxDropDownItems
        {
            get { return ComboBox.MaxDropDownItems; }
            set { ComboBox.MaxDropDownItems = value; }
        }

        /// <summary>
        /// A value of -1 means no selection. Values from -1 to Items.Count - 1 are accepted; others
        /// make ComboBox throw ArgumentOutOfRangeException. A change raises SelectedIndexChanged
        /// and therefore EnhancedComboBox_SelectionIndexChanged.
        /// </summary>
        public int SelectedIndex
        {
            get { return ComboBox.SelectedIndex; }
            set { ComboBox.SelectedIndex = value; }
        }

        public object SelectedItem
        {
            get { return ComboBox.SelectedItem; }
            set { ComboBox.SelectedItem = value; }
        }

        public string SelectedText
        {
            get { return ComboBox.SelectedText; }
            set { ComboBox.SelectedText = value; }
        }

        public int SelectionLength
        {
            get { return ComboBox.SelectionLength; }
            set { ComboBox.SelectionLength = value; }
        }

        public int SelectionStart
        {
            get { return ComboBox.SelectionStart; }
            set { ComboBox.SelectionStart = value; }
        }

        /// <summary>
        /// Turning Sorted on reorders Items in place, so an index held from before the change may
        /// point to another entry.
        /// </summary>
        public bool Sorted
        {
            get { return ComboBox.Sorted; }
            set { ComboBox.Sorted = value; }
        }
        #endregion
    }
}
