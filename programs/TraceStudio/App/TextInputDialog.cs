/*
 * Dialog that asks for one line of text and, once OK is pressed, exposes it through the Focus
 * property.
 */
using System;
using System.Windows.Forms;

namespace App
{
    public class TextInputDialog : Form
    {
        private string m_strFocus;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton profileCustomRadioButton;
        private System.Windows.Forms.TextBox profileDescriptionTextBox;
        private System.Windows.Forms.Label generalLabel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public TextInputDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hides Form.Focus behind a string property. It stays null unless OK was clicked, because
        /// the Cancel button closes the dialog without copying the text.
        /// </summary>
        public new string Focus
        {
            get { return m_strFocus; }
            private set { m_strFocus = value; }
        }

        /// <summary>
        /// Copies the text before closing so that it can still be read after the dialog is
        /// dismissed.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Focus = profileDescriptionTextBox.Text;
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextInputDialog));
            this.profileCustomRadioButton = new System.Windows.Forms.RadioButton();
            this.profileDescriptionTextBox = new System.Windows.Forms.TextBox();
            this.generalLabel = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // profileCustomRadioButton
            // 
            this.profileCustomRadioButton.AutoSize = true;
            this.profileCustomRadioButton.Location = new System.Drawing.Point(-170, 57);
            this.profileCustomRadioButton.Name = StringResources.DecodeString(27306);
            this.profileCustomRadioButton.Size = new System.Drawing.Size(106, 17);
            this.profileCustomRadioButton.TabIndex = 14;
            this.profileCustomRadioButton.Text = StringResources.DecodeString(27337);
            this.profileCustomRadioButton.UseVisualStyleBackColor = true;
            // 
            // profileDescriptionTextBox
            // 
            this.profileDescriptionTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.profileDescriptionTextBox.Location = new System.Drawing.Point(70, 30);
            this.profileDescriptionTextBox.Name = StringResources.DecodeString(27062);
            this.profileDescriptionTextBox.Size = new System.Drawing.Size(391, 20);
            this.profileDescriptionTextBox.TabIndex = 16;
            // 
            // generalLabel
            // 
            this.generalLabel.AutoSize = true;
            this.generalLabel.Location = new System.Drawing.Point(12, 33);
            this.generalLabel.Name = StringResources.DecodeString(6405);
            this.generalLabel.Size = new System.Drawing.Size(52, 13);
            this.generalLabel.TabIndex = 17;
            this.generalLabel.Text = StringResources.DecodeString(88218);
            this.toolTip.SetToolTip(this.generalLabel, resources.GetString(StringResources.DecodeString(88235)));
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.Location = new System.Drawing.Point(296, 76);
            this.btnOK.Name = StringResources.DecodeString(17804);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 18;
            this.btnOK.Text = StringResources.DecodeString(40674);
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(386, 76);
            this.btnCancel.Name = StringResources.DecodeString(17828);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 19;
            this.btnCancel.Text = StringResources.DecodeString(40679);
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // TextInputDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(475, 110);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.generalLabel);
            this.Controls.Add(this.profileDescriptionTextBox);
            this.Controls.Add(this.profileCustomRadioButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximumSize = new System.Drawing.Size(1024, 149);
            this.Name = StringResources.DecodeString(88264);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = StringResources.DecodeString(30204);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
