using Infralution.Controls;

namespace Pelreza.RuntimeAnalyzer.Timelines
{
    partial class TimeLineMarkDialog
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelRelativeTimeText = new System.Windows.Forms.Label();
            this.labelDurationTime = new System.Windows.Forms.Label();
            this.labelComment = new System.Windows.Forms.Label();
            this.textBoxComment = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.numericUpDownStartTime = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownDuration = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.universalEditBoxBackColor = new UniversalEditBox();
            this.universalEditBoxForeColor = new UniversalEditBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDuration)).BeginInit();
            this.SuspendLayout();
            // 
            // labelRelativeTimeText
            // 
            this.labelRelativeTimeText.AutoSize = true;
            this.labelRelativeTimeText.Location = new System.Drawing.Point(15, 20);
            this.labelRelativeTimeText.Name = "label1";
            this.labelRelativeTimeText.Size = new System.Drawing.Size(141, 20);
            this.labelRelativeTimeText.TabIndex = 0;
            this.labelRelativeTimeText.Text = "Relative Time [ms]:";
            // 
            // labelDurationTime
            // 
            this.labelDurationTime.AutoSize = true;
            this.labelDurationTime.Location = new System.Drawing.Point(15, 55);
            this.labelDurationTime.Name = "label2";
            this.labelDurationTime.Size = new System.Drawing.Size(107, 20);
            this.labelDurationTime.TabIndex = 1;
            this.labelDurationTime.Text = "Duration [ms]:";
            // 
            // labelComment
            // 
            this.labelComment.AutoSize = true;
            this.labelComment.Location = new System.Drawing.Point(15, 160);
            this.labelComment.Name = "label3";
            this.labelComment.Size = new System.Drawing.Size(82, 20);
            this.labelComment.TabIndex = 2;
            this.labelComment.Text = "Comment:";
            // 
            // textBoxComment
            // 
            this.textBoxComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxComment.Location = new System.Drawing.Point(19, 185);
            this.textBoxComment.Name = "textBoxComment";
            this.textBoxComment.Size = new System.Drawing.Size(300, 26);
            this.textBoxComment.TabIndex = 3;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(188, 236);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(66, 29);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(269, 236);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(76, 29);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // numericUpDownStartTime
            // 
            this.numericUpDownStartTime.DecimalPlaces = 2;
            this.numericUpDownStartTime.Location = new System.Drawing.Point(197, 20);
            this.numericUpDownStartTime.Maximum = new decimal(new int[] {
            -727379969,
            232,
            0,
            0});
            this.numericUpDownStartTime.Name = "numericUpDownStartTime";
            this.numericUpDownStartTime.Size = new System.Drawing.Size(122, 26);
            this.numericUpDownStartTime.TabIndex = 6;
            // 
            // numericUpDownDuration
            // 
            this.numericUpDownDuration.DecimalPlaces = 2;
            this.numericUpDownDuration.Location = new System.Drawing.Point(197, 55);
            this.numericUpDownDuration.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.numericUpDownDuration.Name = "numericUpDownDuration";
            this.numericUpDownDuration.Size = new System.Drawing.Size(122, 26);
            this.numericUpDownDuration.TabIndex = 7;
            // 
            // label1 - back color
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 90);
            this.label1.Name = "label4";
            this.label1.Size = new System.Drawing.Size(90, 20);
            this.label1.TabIndex = 8;
            this.label1.Text = "Back Color:";
            // 
            // label2 - fore color
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 125);
            this.label2.Name = "label5";
            this.label2.Size = new System.Drawing.Size(87, 20);
            this.label2.TabIndex = 9;
            this.label2.Text = "Fore Color:";
            // 
            // universalEditBoxBackColor
            // 
            this.universalEditBoxBackColor.Location = new System.Drawing.Point(197, 90);
            this.universalEditBoxBackColor.Name = "universalEditBoxBackColor";
            this.universalEditBoxBackColor.Size = new System.Drawing.Size(122, 28);
            this.universalEditBoxBackColor.TabIndex = 10;
            // 
            // universalEditBoxForeColor
            // 
            this.universalEditBoxForeColor.Location = new System.Drawing.Point(197, 125);
            this.universalEditBoxForeColor.Name = "universalEditBoxForeColor";
            this.universalEditBoxForeColor.Size = new System.Drawing.Size(122, 28);
            this.universalEditBoxForeColor.TabIndex = 11;
            // 
            // TimeLineMarkDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(357, 277);
            this.Controls.Add(this.universalEditBoxForeColor);
            this.Controls.Add(this.universalEditBoxBackColor);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numericUpDownDuration);
            this.Controls.Add(this.numericUpDownStartTime);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxComment);
            this.Controls.Add(this.labelComment);
            this.Controls.Add(this.labelDurationTime);
            this.Controls.Add(this.labelRelativeTimeText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "TimeLineMarkDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Timeline Comment";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDuration)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelRelativeTimeText;
        private System.Windows.Forms.Label labelDurationTime;
        private System.Windows.Forms.Label labelComment;
        private System.Windows.Forms.TextBox textBoxComment;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.NumericUpDown numericUpDownStartTime;
        private System.Windows.Forms.NumericUpDown numericUpDownDuration;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private UniversalEditBox universalEditBoxBackColor;
        private UniversalEditBox universalEditBoxForeColor;
    }
}
