using System;

using System.Drawing.Design;
using System.ComponentModel;

using Pelreza.SpeedTrace.TraceProcessing.FilterEntry;

namespace FilterEditor
{
	/// <summary>
	/// This class allows the user to add a custom attribute to a time column in the
	/// flat attributes list control and then edit the range values
	///		Unit of time is auto-determined based on the call time set in the properties and is passed in the convstr
	/// </summary>
    public class RangeTotalTimeEditor : UITypeEditor
    {
        private RangeTotalTime cursorConfiguration;
		private double pcs2CU;
		/// <summary>
		/// convstr is the divisor between stored time units and the units shown in the dialog. It
		/// must be non-zero, or every division below yields infinity or NaN.
		/// </summary>
		public RangeTotalTimeEditor(RangeTotalTime inConfiguration, double convstr)
        {
            cursorConfiguration = inConfiguration;
			pcs2CU = convstr;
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
			// The dialog receives the same conversion factor, so its bounds and values are
			// interpreted in display units.
			RangeDialog dlg = new RangeDialog(pcs2CU);
            dlg.MinimumBound = cursorConfiguration.Minimum;
            dlg.MaximumBound = cursorConfiguration.Maximum;

            RangeTotalTime rangeCfg = value as RangeTotalTime;

            if (rangeCfg == null)
            {
                if (value is string)
                {
					rangeCfg = RangeTotalTime.Parse(value as string, pcs2CU);
                }
            }

            if (rangeCfg != null)
            {
                if (!rangeCfg.HasMinimum)
                {
                    // A missing bound falls back to the configured bound. That bound is passed to
                    // the dialog without dividing by pcs2CU, unlike the stored minimum and maximum
                    // below.
                    dlg.LowerValue = (double)dlg.MinimumBound;
                }
                else
                {
                    // Stored values are converted to display units. For example, with pcs2CU =
                    // 1000, a stored 5000 is shown as 5.
                    dlg.LowerValue = rangeCfg.Minimum/pcs2CU;
                }

                if (!rangeCfg.HasMaximum)
                {
                    dlg.UpperValue = (double)dlg.MaximumBound;
                }
                else
                {
                    dlg.UpperValue = rangeCfg.Maximum/pcs2CU;
                }
            }
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK && rangeCfg != null)
            {
                // The dialog values are written back without multiplying by pcs2CU. The result is
                // then serialised with factor 1.0, so the returned value is a string, not the
                // range object.
                rangeCfg.Minimum = Convert.ToDouble(dlg.LowerValue);
				rangeCfg.Maximum = Convert.ToDouble(dlg.UpperValue);
				value = rangeCfg.ToString(1.0);
            }

            return value;
        }
    }
}
