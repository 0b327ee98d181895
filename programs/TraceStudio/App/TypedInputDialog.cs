/*
 * Modal form that asks for a name, a type chosen from a fixed three-item list and a multi-line
 * value that the designer prefills. Load selects the first type. OK copies the selection and both
 * text boxes into the public fields, then closes with DialogResult.OK. Cancel closes with
 * DialogResult.Cancel and leaves the fields unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    class TypedInputDialog : System.Windows.Forms.Form
    {
        public string EnteredName;
        public string SelectedType;
        public string EnteredValue;
        private IContainer components;
        private Label generalLabel;
        private Label alertThresholdLabel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.TextBox valueTextBox;
        private Label serviceLabel;
        private System.Windows.Forms.ComboBox typeComboBox;

        public TypedInputDialog()
        {
            InitializeComponent();
            Load += TypedInputDialog_Load;
        }

        private void
            TypedInputDialog_Load(object sender,
                System.EventArgs e)
        {
            // Index 0 is the first item added in InitializeComponent, the same string
            // OkButton_Click uses as its fallback.
            typeComboBox.SelectedIndex = 0;
        }

        private void
            OkButton_Click(object sender,
                System.EventArgs e)
        {
            // SelectedItem is null when nothing is selected, and the fallback then stores the
            // first list item's string.
            if (typeComboBox.SelectedItem != null)
            {
                SelectedType = typeComboBox.SelectedItem.ToString();
            }
            else
            {
                SelectedType = StringResources.DecodeString(81331);
            }

            // The fields are filled before Close, so callers can read them after ShowDialog
            // returns.
            EnteredName = nameTextBox.Text;
            EnteredValue = valueTextBox.Text;

            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Stays empty because cancelButton.DialogResult already closes the form with Cancel.
        /// </summary>
        private void
            CancelButton_Click(object sender,
                System.EventArgs e)
        {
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

        #region Designer Code

        /// <summary>
        /// The combo box uses DropDownList, so users can only pick one of the three added items and
        /// cannot type their own.
        /// </summary>
        private void InitializeComponent()
        {
            var resources =
                new System.ComponentModel.ComponentResourceManager(typeof(TypedInputDialog));
            generalLabel = new Label();
            alertThresholdLabel = new Label();
            okButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            nameTextBox = new System.Windows.Forms.TextBox();
            valueTextBox = new System.Windows.Forms.TextBox();
            serviceLabel = new Label();
            typeComboBox = new ComboBox();
            SuspendLayout();
            // 
            // generalLabel
            // 
            generalLabel.AutoSize = true;
            generalLabel.Font = new Font(StringResources.DecodeString(4984), 9F);
            generalLabel.Location = new Point(12, 9);
            generalLabel.Name = StringResources.DecodeString(6405);
            generalLabel.Size = new Size(90, 22);
            generalLabel.TabIndex = 1;
            generalLabel.Text = StringResources.DecodeString(45281);
            // 
            // alertThresholdLabel
            // 
            alertThresholdLabel.AutoSize = true;
            alertThresholdLabel.Font = new Font(StringResources.DecodeString(4984), 9F);
            alertThresholdLabel.Location = new Point(12, 128);
            alertThresholdLabel.Name = StringResources.DecodeString(6392);
            alertThresholdLabel.Size = new Size(181, 22);
            alertThresholdLabel.TabIndex = 4;
            alertThresholdLabel.Text = StringResources.DecodeString(81338);
            // 
            // okButton
            // 
            okButton.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            okButton.Location = new Point(280, 272);
            okButton.Name = StringResources.DecodeString(81173);
            okButton.Size = new Size(75, 28);
            okButton.TabIndex = 6;
            okButton.Text = StringResources.DecodeString(81200);
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // cancelButton
            // 
            cancelButton
                .Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(377, 272);
            cancelButton.Name = StringResources.DecodeString(40679);
            cancelButton.Size = new Size(75, 28);
            cancelButton.TabIndex = 7;
            cancelButton.Text = StringResources.DecodeString(40679);
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += CancelButton_Click;
            // 
            // nameTextBox
            // 
            nameTextBox.Anchor =
                ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            nameTextBox.Location = new Point(16, 35);
            nameTextBox.Name = StringResources.DecodeString(81209);
            nameTextBox.Size = new Size(437, 26);
            nameTextBox.TabIndex = 1;
            // 
            // valueTextBox
            // 
            valueTextBox.Anchor =
                ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            valueTextBox.Location = new Point(15, 158);
            valueTextBox.Multiline = true;
            valueTextBox.Name = StringResources.DecodeString(81234);
            valueTextBox.Size = new Size(437, 96);
            valueTextBox.TabIndex = 5;
            valueTextBox.Text = StringResources.DecodeString(81381);
            // 
            // serviceLabel
            // 
            serviceLabel.AutoSize = true;
            serviceLabel.Font = new Font(StringResources.DecodeString(4984), 9F);
            serviceLabel.Location = new Point(12, 70);
            serviceLabel.Name = StringResources.DecodeString(5805);
            serviceLabel.Size = new Size(71, 22);
            serviceLabel.TabIndex = 2;
            serviceLabel.Text = StringResources.DecodeString(45298);
            // 
            // typeComboBox
            // 
            typeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            typeComboBox.FormattingEnabled = true;
            typeComboBox.Items.AddRange(new object[]
            {
                StringResources.DecodeString(81331),
                StringResources.DecodeString(81384),
                StringResources.DecodeString(81393)
            });
            typeComboBox.Location = new Point(15, 95);
            typeComboBox.Name = StringResources.DecodeString(81410);
            typeComboBox.Size = new Size(121, 28);
            typeComboBox.TabIndex = 3;
            // 
            // TypedInputDialog
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(463, 309);
            Controls.Add(typeComboBox);
            Controls.Add(serviceLabel);
            Controls.Add(valueTextBox);
            Controls.Add(nameTextBox);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(alertThresholdLabel);
            Controls.Add(generalLabel);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = ((Icon)(resources.GetObject(StringResources.DecodeString(18673))));
            Name = StringResources.DecodeString(81443);
            StartPosition = FormStartPosition.CenterParent;
            Text = StringResources.DecodeString(81470);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
