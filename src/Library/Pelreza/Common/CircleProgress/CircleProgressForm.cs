/*
 * A borderless form with no icon or taskbar entry, centred on its parent, that hosts a spinning
 * circle progress indicator. The constructor runs InitializeComponent first for the form's own
 * settings, then creates and configures the indicator and adds it to the form.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Pelreza.Common.CircleProgress
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class CircleProgressForm : Form
    {
        private ProgressControls.ProgressIndicator _progress;
        private IContainer components;
        public CircleProgressForm()
        {
            InitializeComponent();
            _progress = new ProgressControls.ProgressIndicator();

            _progress.CircleSize = 0.4f;
            _progress.NumberOfCircles = 15;
            _progress.NumberOfVisibleCircles = 9;
            _progress.AnimationSpeed = 75;
            _progress.Size = new Size(100, 100);
            _progress.BackColor = Color.White;
            // The indicator starts hidden, so whatever shows this form must also set the
            // indicator's Visible to true for the animation to appear.
            _progress.Visible = false;

            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            Controls.Add(_progress);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CircleProgressForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CircleProgressForm";
            this.ResumeLayout(false);
        }
    }
}
