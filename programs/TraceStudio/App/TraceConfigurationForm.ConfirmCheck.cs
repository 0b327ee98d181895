/*
 * Guards against clearing the confirmation check box: leaving the Checked state prompts a warning
 * about modifying live server data, and the box returns to Checked unless the user clicks OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace App
{
    internal sealed partial class TraceConfigurationForm : DockContent, IProjectDocument, IDockContent, IContextMenuStripHost, ISupportInitialize, IShutdownPolicy
    {
        private void HandleCheckChanged(object sender, EventArgs e)
        {
            // Both Unchecked and Indeterminate count as leaving the confirmed state and trigger
            // the prompt.
            if (confirmCheckBox.CheckState != CheckState.Checked)
            {
                if (MessageBox.Show(this, "This modifies live server data. Are you certain you want to proceed?", "Critical modification warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) != DialogResult.OK)
                {
                    // Cancel or closing the dialog restores Checked; if this raises the change
                    // event again, the state is Checked, so no second prompt appears.
                    confirmCheckBox.CheckState = CheckState.Checked;
                }
            }
        }
    }
}
