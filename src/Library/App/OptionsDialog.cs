using System.Windows.Forms;

namespace App
{
    /// <summary>The allocation-stack options of a memory project: framework methods, and a focus (a text the stacks must hold).</summary>
    public class OptionsDialog : DialogForm
    {
        private readonly CheckBox frameworkBox;
        private readonly CheckBox focusBox;
        private readonly TextBox focusText;

        public OptionsDialog() : base("Allocation Stacks")
        {
            frameworkBox = AddField(null, new CheckBox { Text = "Include framework methods" });
            focusBox = AddField(null, new CheckBox { Text = "Focus on stacks that hold:" });
            focusText = AddField(null, new TextBox());
        }

        public bool IncludeFrameworkMethods
        {
            get { return frameworkBox.Checked; }
            set { frameworkBox.Checked = value; }
        }

        public bool EnableFocus
        {
            get { return focusBox.Checked; }
            set { focusBox.Checked = value; }
        }

        public string FocusText
        {
            get { return focusText.Text; }
            set { focusText.Text = value ?? ""; }
        }
    }
}
