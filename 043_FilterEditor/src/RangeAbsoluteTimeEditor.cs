using System.ComponentModel;
using System.Drawing.Design;
using Pelreza.SpeedTrace.TraceProcessing.FilterEntry;
using System.Windows.Forms;
using System;

namespace FilterEditor
{
    /// <summary>
    /// This class allows the user to add a custom attribute to a time column in the
    /// flat attributes list control and then edit the range values
    /// </summary>
    public class RangeAbsoluteTimeEditor : UITypeEditor
    {
        private RangeBounds cursorConfiguration;
        /// <summary>
        /// Minimum and Maximum of the configuration must be DateTime values, because EditValue
        /// casts them to DateTime when parsing a string.
        /// </summary>
        public RangeAbsoluteTimeEditor(RangeBounds inConfiguration)
        {
            cursorConfiguration = inConfiguration;
        }

        //Specify that the control will include a modal dialog box
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        //
        // Summary:
        //     Gets the editor style used by the System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)
        //     method.
        //
        // Parameters:
        //   context:
        //     An System.ComponentModel.ITypeDescriptorContext that can be used to gain additional
        //     context information.
        //
        // Returns:
        //     A System.Drawing.Design.UITypeEditorEditStyle value that indicates the
        //     style of editor used by the System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)
        //     method. If the System.Drawing.Design.UITypeEditor does not support this
        //     method, then System.Drawing.Design.UITypeEditor.GetEditStyle() will return
        //     System.Drawing.Design.UITypeEditorEditStyle.None.
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        //
        // Summary:
        //     Edits the specified object's value using the editor style indicated by
        //     the System.Drawing.Design.UITypeEditor.GetEditStyle() method.
        //
        // Parameters:
        //   context:
        //     An System.ComponentModel.ITypeDescriptorContext that can be used to gain additional
        //     context information.
        //
        //   provider:
        //     An System.IServiceProvider that this editor can use to obtain services.
        //
        //   value:
        //     The object to edit.
        //
        // Returns:
        //     The new value of the object. If the value of the object has not changed,
        //     this should return the same object it was passed.
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            DateRangeDialog dlg = new DateRangeDialog();
            dlg.MinimumLimit = cursorConfiguration.Minimum;
            dlg.MaximumLimit = cursorConfiguration.Maximum;

            RangeAbsoluteTime rangeCfg = value as RangeAbsoluteTime;

            if (rangeCfg == null)
            {
                if (value is string)
                {
                    // Parsing receives the configured span, which is presumably used to fill in
                    // missing bounds.
                    rangeCfg = RangeAbsoluteTime.Parse(value as string, (DateTime)cursorConfiguration.Minimum, (DateTime)cursorConfiguration.Maximum);
                }
            }

            if (rangeCfg != null)
            {
                {
                    // Both dates are copied as they are. Unlike the numeric editors, there is no
                    // HasMinimum or HasMaximum fallback here.
                    dlg.MinimumValue = rangeCfg.Minimum;
                    dlg.MaximumValue = rangeCfg.Maximum;
                }
            }

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK && rangeCfg != null)
            {
                // The casts assume the dialog values are DateTime objects. Any other type throws
                // out of EditValue.
                rangeCfg.Minimum = (DateTime)dlg.MinimumValue;
                rangeCfg.Maximum = (DateTime)dlg.MaximumValue;
                value = rangeCfg;
            }

            return value;
        }
    }
}
