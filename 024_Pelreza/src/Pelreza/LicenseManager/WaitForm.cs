/*
 * Shows a borderless wait message and disables the parent form while it is visible, re-enabling
 * the parent once it hides; each visibility change is moved onto the parent's UI thread first.
 */
using System;
using System.Windows.Forms;

namespace Pelreza.LicenseManager
{
    public partial class WaitForm : Form
    {
        private Form _frmParent;

        public WaitForm(Form ParentForm)
        {
            InitializeComponent();
            _frmParent = ParentForm;
        }

        private void WaitForm_VisibleChanged(object sender, EventArgs e)
        {
            EnableParentForm();
        }

        private void EnableParentForm()
        {
            if (_frmParent == null)
                return;

            // Re-runs this method on the parent's thread, since controls may only be changed
            // there.
            if (_frmParent.InvokeRequired)
            {
                _frmParent.Invoke(new MethodInvoker(EnableParentForm));
                return;
            }

            if (Visible) 
            { 
                _frmParent.Enabled = false;
            }
            else
            {
                _frmParent.Enabled = true;
            }

            // Repaints the parent so the enabled state shows immediately.
            _frmParent.Refresh();
        }

        private void WaitForm_Load(object sender, EventArgs e)
        {
        }
    }
}
