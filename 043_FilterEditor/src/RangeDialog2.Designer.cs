namespace FilterEditor
{
    public partial class RangeDialog2
    {
        // Fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelMinimum;
        private System.Windows.Forms.Label labelMaximum;
        private System.Windows.Forms.CheckBox checkMinimum;
        private System.Windows.Forms.CheckBox checkMaximum;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.NumericUpDown numericMinimum;
        private System.Windows.Forms.NumericUpDown numericMaximum;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelMinimum = new System.Windows.Forms.Label();
            this.labelMaximum = new System.Windows.Forms.Label();
            this.checkMinimum = new System.Windows.Forms.CheckBox();
            this.checkMaximum = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.numericMinimum = new System.Windows.Forms.NumericUpDown();
            this.numericMaximum = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericMinimum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMaximum)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMinimum
            // 
            this.labelMinimum.AutoSize = true;
            this.labelMinimum.Location = new System.Drawing.Point(12, 21);
            this.labelMinimum.Name = "label1";
            this.labelMinimum.Size = new System.Drawing.Size(51, 13);
            this.labelMinimum.TabIndex = 1;
            this.labelMinimum.Text = "&Minimum";
            // 
            // labelMaximum
            // 
            this.labelMaximum.AutoSize = true;
            this.labelMaximum.Location = new System.Drawing.Point(12, 57);
            this.labelMaximum.Name = "label2";
            this.labelMaximum.Size = new System.Drawing.Size(54, 13);
            this.labelMaximum.TabIndex = 2;
            this.labelMaximum.Text = "Ma&ximum";
            // 
            // checkMinimum
            // 
            this.checkMinimum.AutoSize = true;
            this.checkMinimum.Location = new System.Drawing.Point(252, 21);
            this.checkMinimum.Name = "checkMinimum";
            this.checkMinimum.Size = new System.Drawing.Size(65, 17);
            this.checkMinimum.TabIndex = 3;
            this.checkMinimum.Text = "Unlimited";
            this.checkMinimum.UseVisualStyleBackColor = true;
            this.checkMinimum.CheckedChanged += new System.EventHandler(this.checkMinimum_CheckedChanged);
            // 
            // checkMaximum
            // 
            this.checkMaximum.AutoSize = true;
            this.checkMaximum.Location = new System.Drawing.Point(252, 57);
            this.checkMaximum.Name = "checkMaximum";
            this.checkMaximum.Size = new System.Drawing.Size(65, 17);
            this.checkMaximum.TabIndex = 5;
            this.checkMaximum.Text = "Unlimited";
            this.checkMaximum.UseVisualStyleBackColor = true;
            this.checkMaximum.CheckedChanged += new System.EventHandler(this.checkMaximum_CheckedChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(151, 105);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(242, 105);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // numericMinimum
            // 
            this.numericMinimum.Location = new System.Drawing.Point(79, 18);
            this.numericMinimum.Name = "numericMinimum";
            this.numericMinimum.Size = new System.Drawing.Size(120, 20);
            this.numericMinimum.TabIndex = 8;
            this.numericMinimum.ValueChanged += new System.EventHandler(this.numericMinimum_ValueChanged);
            // 
            // numericMaximum
            // 
            this.numericMaximum.Location = new System.Drawing.Point(79, 54);
            this.numericMaximum.Name = "numericMaximum";
            this.numericMaximum.Size = new System.Drawing.Size(120, 20);
            this.numericMaximum.TabIndex = 9;
            this.numericMaximum.ValueChanged += new System.EventHandler(this.numericMaximum_ValueChanged);
            // 
            // FilterDesignerWithPreviewWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 141);
            this.Controls.Add(this.numericMaximum);
            this.Controls.Add(this.numericMinimum);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.checkMaximum);
            this.Controls.Add(this.checkMinimum);
            this.Controls.Add(this.labelMaximum);
            this.Controls.Add(this.labelMinimum);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FilterDesignerWithPreviewWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Change Filter Range";
            ((System.ComponentModel.ISupportInitialize)(this.numericMinimum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMaximum)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
