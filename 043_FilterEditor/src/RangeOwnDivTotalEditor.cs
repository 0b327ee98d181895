using System;

using System.Drawing.Design;
using System.ComponentModel;
using Pelreza.SpeedTrace.TraceProcessing.FilterEntry;

namespace FilterEditor
{
    /// <summary>
    /// This class allows the user to add a custom attribute to an own/total ratio column in the
    /// flat attributes list control and then edit the range values
    /// </summary>
    public class RangeOwnDivTotalEditor : UITypeEditor
    {
        private RangeOwnDivTotal cursorConfiguration;
        /// <summary>
        /// The configuration given here supplies the outer limits offered by the dialog. The range
        /// being edited comes from the value passed to EditValue.
        /// </summary>
        public RangeOwnDivTotalEditor(RangeOwnDivTotal inConfiguration)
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
            // Limits are set before the selected values, so an open bound can default to its
            // limit.
            PercentRangeDialog dlg = new PercentRangeDialog();
            dlg.MinimumLimit = cursorConfiguration.Minimum;
            dlg.MaximumLimit = cursorConfiguration.Maximum;

            // A string value is parsed into a new range. Any other type leaves rangeCfg null, the
            // dialog still opens, and the value is returned unchanged.
            RangeOwnDivTotal rangeCfg = value as RangeOwnDivTotal;

            if (rangeCfg == null)
            {
                if (value is string)
                {
					// The 0.01 factor passed to Parse presumably maps between percent and ratio.
					// Its meaning is set by Parse.
					rangeCfg = RangeOwnDivTotal.Parse(value as string, 0.01);
                }
            }

            if (rangeCfg != null)
            {
                // A missing bound is shown as the configured limit, so the dialog starts at the
                // widest range.
                if (!rangeCfg.HasMinimum)
                {
                    dlg.MinimumPercent = dlg.MinimumLimit;
                }
                else
                {
					dlg.MinimumPercent = rangeCfg.Minimum;
                }

                if (!rangeCfg.HasMaximum)
                {
                    dlg.MaximumPercent = Convert.ToDouble(dlg.MaximumLimit);
                }
                else
                {
					dlg.MaximumPercent = rangeCfg.Maximum;
                }
            }

            // Only an OK result with a usable range changes the value. Cancel, or input that could
            // not be parsed, returns the original value.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK && rangeCfg != null)
            {
                rangeCfg.Minimum = Convert.ToDouble(dlg.MinimumPercent);
                rangeCfg.Maximum = Convert.ToDouble(dlg.MaximumPercent);
                // The range object is returned even when the input was a string, so the cell value
                // changes type from string to RangeOwnDivTotal.
                value = rangeCfg;
            }

            return value;
        }
    }
}
