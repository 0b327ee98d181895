using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.ViewTrace
{
    public class GoToForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelID;
        private NumericUpDown numericUpDownID;

        public GoToForm()
        {
            InitializeComponent();
            Load += GoToForm_Load;
        }

        void GoToForm_Load(object sender, EventArgs e)
        {
            numericUpDownID.Focus();
            numericUpDownID.Select();
        }

        long saveID;
        public long ID
        {
            get 
            {
                if (IsDisposed)
                    return saveID;

                return Convert.ToInt64(numericUpDownID.Value); 
            }
            set { numericUpDownID.Value = Convert.ToDecimal(value); }
        }

        void buttonOK_Click(object sender, EventArgs e)
        {
            saveID = ID;
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            buttonOK = new Button();
            buttonCancel = new Button();
            labelID = new Label();
            numericUpDownID = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)numericUpDownID).BeginInit();
            SuspendLayout();
            // buttonOK
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOK.Location = new Point(81, 60);
            buttonOK.Name = Localization.StringPool.GetString(9457);
            buttonOK.Size = new Size(75, 23);
            buttonOK.TabIndex = 0;
            buttonOK.Text = Localization.StringPool.GetString(9474);
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += buttonOK_Click;
            // buttonCancel
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Location = new Point(162, 60);
            buttonCancel.Name = Localization.StringPool.GetString(8424);
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = Localization.StringPool.GetString(8449);
            buttonCancel.UseVisualStyleBackColor = true;
            // labelID
            labelID.AutoSize = true;
            labelID.Location = new Point(12, 9);
            labelID.Name = Localization.StringPool.GetString(189);
            labelID.Size = new Size(21, 13);
            labelID.TabIndex = 2;
            labelID.Text = Localization.StringPool.GetString(19285);
            // numericUpDownID
            numericUpDownID.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            numericUpDownID.Location = new Point(15, 25);
            numericUpDownID.Maximum = new decimal(new int[] { -727379968, 232, 0, 0 });
            numericUpDownID.Name = Localization.StringPool.GetString(16541);
            numericUpDownID.Size = new Size(222, 20);
            numericUpDownID.TabIndex = 3;
            // GoToForm
            AcceptButton = buttonOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(249, 87);
            Controls.Add(numericUpDownID);
            Controls.Add(labelID);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = Localization.StringPool.GetString(19292);
            StartPosition = FormStartPosition.CenterParent;
            Text = Localization.StringPool.GetString(19309);
            ((System.ComponentModel.ISupportInitialize)numericUpDownID).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
