using System;

using System.Drawing.Design;
using System.ComponentModel;
using Pelreza.SpeedTrace.TraceProcessing.FilterEntry;

namespace FilterEditor
{
	/// <summary>
	/// This class allows the user to add a custom attribute to an int column in the
	/// flat attributes list control and then edit the range values
	/// </summary>
    public class RangeCallNumberEditor : UITypeEditor
    {
        private RangeCallNumber cursorConfiguration;
        public RangeCallNumberEditor(RangeCallNumber inConfiguration)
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
            // Limits are set first so that a missing bound can fall back to them.
            RangeDialog2 dlg = new RangeDialog2();
            dlg.MinimumLimit = cursorConfiguration.Minimum;
            dlg.MaximumLimit = cursorConfiguration.Maximum;

            RangeCallNumber rangeCfg = value as RangeCallNumber;

            if (rangeCfg == null)
            {
                if (value is string)
                {
                    // Parse receives no limits or scale. A string that cannot be parsed leaves
                    // rangeCfg null, and the original value is returned after the dialog.
                    rangeCfg = RangeCallNumber.Parse(value as string);
                }
            }

            if (rangeCfg != null)
            {
                if (!rangeCfg.HasMinimum)
                {
                    dlg.MinimumValue = dlg.MinimumLimit;
                }
                else
                {
                    dlg.MinimumValue = rangeCfg.Minimum;
                }

                if (!rangeCfg.HasMaximum)
                {
                    // The upper limit is cast to long when it stands in for a missing maximum,
                    // while the minimum limit is passed through uncast.
                    dlg.MaximumValue = (long)dlg.MaximumLimit;
                }
                else
                {
                    dlg.MaximumValue = rangeCfg.Maximum;
                }
            }

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK && rangeCfg != null)
            {
                // Convert.ToInt64 rounds fractional dialog values to the nearest integer, with
                // halves going to the even neighbour. Values outside the long range throw
                // OverflowException.
                rangeCfg.Minimum = Convert.ToInt64(dlg.MinimumValue);
                rangeCfg.Maximum = Convert.ToInt64(dlg.MaximumValue);
                value = rangeCfg;
            }

            return value;
        }
    }
}
