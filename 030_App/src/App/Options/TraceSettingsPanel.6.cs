/*
 * Warns the user before the confirmation check box is turned off, and puts the check back if they
 * cancel the warning.
 */
using System;
using System.Windows.Forms;

namespace App.Options
{
    sealed partial class TraceSettingsPanel : WeifenLuo.WinFormsUI.Docking.DockContent, IProjectDockContent, WeifenLuo.WinFormsUI.Docking.IDockContent, WeifenLuo.WinFormsUI.Docking.IContextMenuStripHost, System.ComponentModel.ISupportInitialize, IShutdownGuard
    {
        void OnConfirmCheckChanged(object sender, EventArgs e)
        {
            // Any state other than Checked, including Indeterminate, raises the warning; checking
            // the box passes silently.
            if (confirmCheckBox.CheckState != CheckState.Checked)
            {
                if (MessageBox.Show(this, StringTable.GetString(20302), StringTable.GetString(20548), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                {
                    // Any change event raised again by this restore sees Checked, so it does not
                    // prompt a second time.
                    confirmCheckBox.CheckState = CheckState.Checked;
                }
            }
        }
    }
}
