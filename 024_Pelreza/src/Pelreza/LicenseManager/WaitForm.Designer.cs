using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Pelreza.LicenseManager
{
    public partial class WaitForm : Form
    {
        private IContainer components = null;
        private Label lblText;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WaitForm));
            this.lblText = new Label();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Enabled = false;
            this.lblText.Font = new Font("Arial", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblText.Location = new Point(28, 21);
            this.lblText.Name = "lblText";
            this.lblText.Size = new Size(305, 24);
            this.lblText.TabIndex = 0;
            this.lblText.Text = "Please wait, working...";
            this.lblText.UseWaitCursor = true;
            // 
            // WaitForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(359, 70);
            this.ControlBox = false;
            this.Controls.Add(this.lblText);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = (Icon)(resources.GetObject("$this.Icon"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Please wait...";
            this.UseWaitCursor = true;
            this.Load += new EventHandler(this.WaitForm_Load);
            this.VisibleChanged += new EventHandler(this.WaitForm_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
