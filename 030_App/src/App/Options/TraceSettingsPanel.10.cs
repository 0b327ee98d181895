/*
 * Event handlers and interface members for a docked settings panel. A folder browser fills the
 * path box, and clearing that box re-runs the workspace settings apply handler when a service name
 * is set. The auto-save check box decides whether the action button is enabled. The
 * IProjectDockContent members map onto DockContent's own state and show methods.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace App.Options
{
	internal sealed partial class TraceSettingsPanel : DockContent, IProjectDockContent, IDockContent, IContextMenuStripHost, ISupportInitialize, IShutdownGuard
	{
        private void HandleLoad(object sender, EventArgs e)
        {
        }

        private void HandleShown(object sender, EventArgs e)
        {
        }

        private void BrowseFolderClick(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog() { RootFolder = Environment.SpecialFolder.MyComputer };
                // The typed path wins; otherwise the browser opens at the directory part of
                // CurrentServiceName, so "C:\svc\a.exe" starts at "C:\svc".
                dlg.SelectedPath = !string.IsNullOrEmpty(pathTextBox.Text) ? pathTextBox.Text : Path.GetDirectoryName(CurrentServiceName);
                dlg.ShowNewFolderButton = false;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    pathTextBox.Text = dlg.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown to the user as its full text instead of leaving the click
                // handler.
                InformUser(ex.ToString());
            }
        }


        void ValidatePath(object sender, EventArgs e)
        {
            // Trimming makes a path of only spaces count as empty.
            if (string.IsNullOrEmpty(pathTextBox.Text.Trim()))
            {
                if (!string.IsNullOrEmpty(CurrentServiceName))
                {
                    button_ApplyConfigureWorkspaceSettings_Click(this, EventArgs.Empty);
                }
            }
        }

        #region Implement IProjectDockContent

        bool IProjectDockContent.IsActive2
        {
            // Reports whether the form has been created, not whether it has focus.
            get { return base.Created; }
        }

        bool IProjectDockContent.CanStart
        {
            get { return base.IsActivated; }
        }

        bool IProjectDockContent.IsEnabled
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        void IProjectDockContent.ShowInDock(DockPanel dockPanel, DockState dockState)
        {
            base.Show(dockPanel, dockState);
        }
        void IProjectDockContent.ShowInDock()
        {
            base.Show();
        }

        void IProjectDockContent.Refresh()
        {
            // Refresh activates the panel rather than repainting it.
            base.Activate();
        }

        #endregion

        private void SyncEnabledState(object sender, EventArgs e)
        {
            actionButton.Enabled = autoSaveCheck.Checked;
        }

        private object GetResultOrNull()
        {
            try
            {
                // Any exception from TryStartTrace becomes null, so a caller sees a failed start
                // and a null result the same way.
                return TryStartTrace();
            }
            catch
            {
                return null;
            }
        }

        private enum ToggleMode : int
        {
            Off = 0,
            On = 1,
        }

        private delegate bool ComputerValidator(string computer);

        private delegate Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project ProjectFactory();
    }
}
