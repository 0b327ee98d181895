using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace App.Configuration
{
    /// <summary>
    /// Cell editor of the optimization-rule layout: a drop-down list of the values that the
    /// editor's settings offer; choosing one sets the cell.
    /// </summary>
    public class ListTypeEditor : UITypeEditor
    {
        private readonly FilterSettings settings;

        public ListTypeEditor(FilterSettings settings)
        {
            this.settings = settings;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = provider == null ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (service == null || settings == null)
                return value;
            var list = new ListBox { BorderStyle = BorderStyle.None, IntegralHeight = true };
            list.Items.AddRange(settings.Values.ToArray());
            list.SelectedItem = value as string;
            list.Click += (sender, e) => service.CloseDropDown();
            service.DropDownControl(list);
            return list.SelectedItem ?? value;
        }
    }
}
