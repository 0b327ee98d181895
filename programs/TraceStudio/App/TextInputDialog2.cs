/*
 * Modal form that asks for a name and a multi-line value. OK, or Enter through AcceptButton,
 * copies both text boxes into the public fields and closes with DialogResult.OK. Cancel, or Escape
 * through CancelButton, closes with DialogResult.Cancel and leaves the fields unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace App
{
    class TextInputDialog2 : System.Windows.Forms.Form
    {
        public string EnteredName;
        public string EnteredValue;
        private IContainer components;
        private Label generalLabel;
        private Label alertThresholdLabel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.TextBox valueTextBox;

        public TextInputDialog2()
        {
            InitializeComponent();
        }

        private void
            OkButton_Click(object sender,
                System.EventArgs e)
        {
            // The fields are filled before Close, so callers can read them after ShowDialog
            // returns.
            EnteredName = nameTextBox.Text;
            EnteredValue = valueTextBox.Text;

            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Stays empty because cancelButton.DialogResult set in InitializeComponent already closes
        /// the form.
        /// </summary>
        private void
            CancelButton_Click(object sender,
                System.EventArgs e)
        {
        }


        /// <summary>
        /// Disposes the designer container only on explicit disposal, not from a finalizer.
        /// </summary>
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

        #region Designer Code

        private void InitializeComponent()
        {
            var resources =
                new System.ComponentModel.ComponentResourceManager(typeof(TextInputDialog2));
            generalLabel = new Label();
            alertThresholdLabel = new Label();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            nameTextBox = new System.Windows.Forms.TextBox();
            valueTextBox = new System.Windows.Forms.TextBox();
            SuspendLayout();
            // 
            // generalLabel
            // 
            generalLabel.AutoSize = true;
            generalLabel.Font = new Font(StringResources.DecodeString(4984), 9F);
            generalLabel.Location = new Point(12, 9);
            generalLabel.Name = StringResources.DecodeString(6405);
            generalLabel.Size = new Size(60, 22);
            generalLabel.TabIndex = 0;
            generalLabel.Text = StringResources.DecodeString(81143);
            // 
            // alertThresholdLabel
            // 
            alertThresholdLabel.AutoSize = true;
            alertThresholdLabel.Font = new Font(StringResources.DecodeString(4984), 9F);
            alertThresholdLabel.Location = new Point(12, 81);
            alertThresholdLabel.Name = StringResources.DecodeString(6392);
            alertThresholdLabel.Size = new Size(70, 22);
            alertThresholdLabel.TabIndex = 2;
            alertThresholdLabel.Text = StringResources.DecodeString(81156);
            // 
            // okButton
            // 
            okButton.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            okButton.Location = new Point(280, 254);
            okButton.Name = StringResources.DecodeString(81173);
            okButton.Size = new Size(75, 32);
            okButton.TabIndex = 4;
            okButton.Text = StringResources.DecodeString(81200);
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton
                .Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(373, 254);
            cancelButton.Name = StringResources.DecodeString(40679);
            cancelButton.Size = new Size(75, 32);
            cancelButton.TabIndex = 5;
            cancelButton.Text = StringResources.DecodeString(40679);
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += CancelButton_Click;
            // 
            // nameTextBox
            // 
            nameTextBox.Anchor =
                ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            nameTextBox.Location = new Point(15, 37);
            nameTextBox.Name = StringResources.DecodeString(81209);
            nameTextBox.Size = new Size(433, 26);
            nameTextBox.TabIndex = 1;
            // 
            // valueTextBox
            // 
            valueTextBox.Anchor =
                ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            valueTextBox.Location = new Point(15, 106);
            valueTextBox.Multiline = true;
            valueTextBox.Name = StringResources.DecodeString(81234);
            valueTextBox.Size = new Size(433, 142);
            valueTextBox.TabIndex = 3;
            // 
            // TextInputDialog2
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(459, 295);
            Controls.Add(valueTextBox);
            Controls.Add(nameTextBox);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(alertThresholdLabel);
            Controls.Add(generalLabel);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = ((Icon)(resources.GetObject(StringResources.DecodeString(18673))));
            Name = StringResources.DecodeString(81263);
            StartPosition = FormStartPosition.CenterParent;
            Text = StringResources.DecodeString(81300);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
