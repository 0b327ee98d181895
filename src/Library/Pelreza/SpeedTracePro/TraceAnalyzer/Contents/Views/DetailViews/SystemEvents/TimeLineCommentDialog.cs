/*
 * Two dialogs edit a time-line marker: TimeLineCommentDialog covers the start time, duration,
 * comment and two colours, while TimeLineMultipleCommentDialog covers only the comment and
 * colours. Each property reads or writes its control directly, so callers set values before
 * ShowDialog and read them after it returns OK. OK sets DialogResult in code and closes the form.
 * Cancel closes through its button's DialogResult, and Escape does the same through CancelButton.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infralution.Controls;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents
{
    public class TimeLineCommentDialog : Form
    {
        public TimeLineCommentDialog()
        {
            // The controls exist only after InitializeComponent, so the default red background and
            // white foreground must be set after it.
            InitializeComponent();
            m_cUebColorBackColor.Value = Color.Red;
            m_cUebColorForeColor.Value = Color.White;
        }

        public double StartTime
        {
            get { return (double)m_cNUDStartTime.Value; }
            // The double is converted to decimal, and NumericUpDown throws
            // ArgumentOutOfRangeException for values outside 0 to Maximum, so a negative start
            // time is rejected.
            set { m_cNUDStartTime.Value = (decimal)value; }
        }
        public double Duration
        {
            get { return (double)m_cNUDDuration.Value; }
            set { m_cNUDDuration.Value = (decimal)value; }
        }
        public string Comment
        {
            get { return m_cTxtComment.Text; }
            set { m_cTxtComment.Text = value; }
        }
        public Color BackColor
        {
            // This hides Form.BackColor, so the picked colour comes back only through a
            // TimeLineCommentDialog reference; the unboxing cast fails if the box holds no Color.
            get { return (Color)m_cUebColorBackColor.Value; }
            set { m_cUebColorBackColor.Value = value; }
        }
        public Color ForeColor
        {
            get { return (Color)m_cUebColorForeColor.Value; }
            set { m_cUebColorForeColor.Value = value; }
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            // The OK button has no DialogResult of its own, so this sets the value that ShowDialog
            // returns.
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_cContainer != null)
                {
                    m_cContainer.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_cLabelStart = new Label();
            m_cLabelDuration = new Label();
            m_cLabelComment = new Label();
            m_cTxtComment = new TextBox();
            m_cBtnOk = new Button();
            m_cBtnCancel = new Button();
            m_cNUDStartTime = new NumericUpDown();
            m_cNUDDuration = new NumericUpDown();
            m_cLabelColorBack = new Label();
            m_cLabelColorFore = new Label();
            m_cUebColorBackColor = new UniversalEditBox();
            m_cUebColorForeColor = new UniversalEditBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_cNUDStartTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cNUDDuration)).BeginInit();
            this.SuspendLayout();
            // 
            // m_cLabelStart
            // 
            this.m_cLabelStart.AutoSize = true;
            this.m_cLabelStart.Location = new System.Drawing.Point(13, 13);
            this.m_cLabelStart.Name = "m_cLabelStart";
            this.m_cLabelStart.Size = new System.Drawing.Size(97, 13);
            this.m_cLabelStart.TabIndex = 0;
            this.m_cLabelStart.Text = "Start (microseconds)";
            // 
            // m_cLabelDuration
            // 
            this.m_cLabelDuration.AutoSize = true;
            this.m_cLabelDuration.Location = new System.Drawing.Point(13, 34);
            this.m_cLabelDuration.Name = "m_cLabelDuration";
            this.m_cLabelDuration.Size = new System.Drawing.Size(72, 13);
            this.m_cLabelDuration.TabIndex = 1;
            this.m_cLabelDuration.Text = "Duration (ms)";
            // 
            // m_cLabelComment
            // 
            this.m_cLabelComment.AutoSize = true;
            this.m_cLabelComment.Location = new System.Drawing.Point(13, 127);
            this.m_cLabelComment.Name = "m_cLabelComment";
            this.m_cLabelComment.Size = new System.Drawing.Size(54, 13);
            this.m_cLabelComment.TabIndex = 2;
            this.m_cLabelComment.Text = "Comment";
            // 
            // m_cTxtComment
            // 
            this.m_cTxtComment.Location = new System.Drawing.Point(16, 143);
            this.m_cTxtComment.Name = "m_cTxtComment";
            this.m_cTxtComment.Size = new System.Drawing.Size(225, 20);
            this.m_cTxtComment.TabIndex = 3;
            // 
            // m_cBtnOk
            // 
            this.m_cBtnOk.Location = new System.Drawing.Point(133, 173);
            this.m_cBtnOk.Name = "m_cBtnOk";
            this.m_cBtnOk.Size = new System.Drawing.Size(50, 23);
            this.m_cBtnOk.TabIndex = 4;
            this.m_cBtnOk.Text = "OK";
            this.m_cBtnOk.UseVisualStyleBackColor = true;
            this.m_cBtnOk.Click += new System.EventHandler(this.OnOkClick);
            // 
            // m_cBtnCancel
            // 
            this.m_cBtnCancel.DialogResult = DialogResult.Cancel;
            this.m_cBtnCancel.Location = new System.Drawing.Point(191, 173);
            this.m_cBtnCancel.Name = "m_cBtnCancel";
            this.m_cBtnCancel.Size = new System.Drawing.Size(50, 23);
            this.m_cBtnCancel.TabIndex = 5;
            this.m_cBtnCancel.Text = "Cancel";
            this.m_cBtnCancel.UseVisualStyleBackColor = true;
            // 
            // m_cNUDStartTime
            // 
            this.m_cNUDStartTime.DecimalPlaces = 2;
            this.m_cNUDStartTime.Location = new System.Drawing.Point(119, 13);
            this.m_cNUDStartTime.Maximum = new decimal(new int[] {
            -727379969,
            232,
            0,
            0});
            this.m_cNUDStartTime.Name = "m_cNUDStartTime";
            this.m_cNUDStartTime.Size = new System.Drawing.Size(122, 20);
            this.m_cNUDStartTime.TabIndex = 6;
            // 
            // m_cNUDDuration
            // 
            this.m_cNUDDuration.DecimalPlaces = 2;
            this.m_cNUDDuration.Location = new System.Drawing.Point(119, 35);
            this.m_cNUDDuration.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.m_cNUDDuration.Name = "m_cNUDDuration";
            this.m_cNUDDuration.Size = new System.Drawing.Size(122, 20);
            this.m_cNUDDuration.TabIndex = 7;
            // 
            // m_cLabelColorBack
            // 
            this.m_cLabelColorBack.AutoSize = true;
            this.m_cLabelColorBack.Location = new System.Drawing.Point(17, 68);
            this.m_cLabelColorBack.Name = "m_cLabelColorBack";
            this.m_cLabelColorBack.Size = new System.Drawing.Size(62, 13);
            this.m_cLabelColorBack.TabIndex = 8;
            this.m_cLabelColorBack.Text = "Background";
            // 
            // m_cLabelColorFore
            // 
            this.m_cLabelColorFore.AutoSize = true;
            this.m_cLabelColorFore.Location = new System.Drawing.Point(17, 93);
            this.m_cLabelColorFore.Name = "m_cLabelColorFore";
            this.m_cLabelColorFore.Size = new System.Drawing.Size(58, 13);
            this.m_cLabelColorFore.TabIndex = 9;
            this.m_cLabelColorFore.Text = "Foreground";
            // 
            // m_cUebColorBackColor
            // 
            this.m_cUebColorBackColor.Location = new System.Drawing.Point(119, 65);
            this.m_cUebColorBackColor.Name = "m_cUebColorBackColor";
            this.m_cUebColorBackColor.Size = new System.Drawing.Size(122, 21);
            this.m_cUebColorBackColor.TabIndex = 10;
            // 
            // m_cUebColorForeColor
            // 
            this.m_cUebColorForeColor.Location = new System.Drawing.Point(119, 91);
            this.m_cUebColorForeColor.Name = "m_cUebColorForeColor";
            this.m_cUebColorForeColor.Size = new System.Drawing.Size(122, 21);
            this.m_cUebColorForeColor.TabIndex = 11;
            // 
            // TimeLineCommentDialog
            // 
            this.AcceptButton = this.m_cBtnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cBtnCancel;
            this.ClientSize = new System.Drawing.Size(253, 208);
            this.Controls.Add(this.m_cUebColorForeColor);
            this.Controls.Add(this.m_cUebColorBackColor);
            this.Controls.Add(this.m_cLabelColorFore);
            this.Controls.Add(this.m_cLabelColorBack);
            this.Controls.Add(this.m_cNUDDuration);
            this.Controls.Add(this.m_cNUDStartTime);
            this.Controls.Add(this.m_cBtnCancel);
            this.Controls.Add(this.m_cBtnOk);
            this.Controls.Add(this.m_cTxtComment);
            this.Controls.Add(this.m_cLabelComment);
            this.Controls.Add(this.m_cLabelDuration);
            this.Controls.Add(this.m_cLabelStart);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "TimeLineCommentDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Time Line Marker";
            ((System.ComponentModel.ISupportInitialize)(this.m_cNUDStartTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cNUDDuration)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private IContainer m_cContainer;
        private Label m_cLabelStart;
        private Label m_cLabelDuration;
        private Label m_cLabelComment;
        private TextBox m_cTxtComment;
        private Button m_cBtnOk;
        private Button m_cBtnCancel;
        private NumericUpDown m_cNUDStartTime;
        /// <summary>
        /// Holds at most 999999999, with two decimals shown.
        /// </summary>
        private NumericUpDown m_cNUDDuration;
        private Label m_cLabelColorBack;
        private Label m_cLabelColorFore;
        private UniversalEditBox m_cUebColorBackColor;
        private UniversalEditBox m_cUebColorForeColor;
    }

    /// <summary>
    /// StartPosition is Manual, so this form opens at its Location rather than centred on its
    /// parent like the single dialog.
    /// </summary>
    public class TimeLineMultipleCommentDialog : System.Windows.Forms.Form
    {
        public TimeLineMultipleCommentDialog()
        {
            InitializeComponent();
            m_cUebColorBackColor.Value = Color.Red;
            m_cUebColorForeColor.Value = Color.White;
        }

        public string Comment
        {
            get { return m_cTxtComment.Text; }
            set { m_cTxtComment.Text = value; }
        }
        public Color BackColor
        {
            get { return (Color)m_cUebColorBackColor.Value; }
            set { m_cUebColorBackColor.Value = value; }
        }
        public Color ForeColor
        {
            get { return (Color)m_cUebColorForeColor.Value; }
            set { m_cUebColorForeColor.Value = value; }
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_cContainer != null)
                {
                    m_cContainer.Dispose();
                }
            }
            // Releases the component container if there is one, then lets the base form dispose
            // its controls.
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_cLabelComment = new System.Windows.Forms.Label();
            m_cTxtComment = new System.Windows.Forms.TextBox();
            m_cBtnOk = new System.Windows.Forms.Button();
            m_cBtnCancel = new System.Windows.Forms.Button();
            m_cLabelColorBack = new System.Windows.Forms.Label();
            m_cLabelColorFore = new System.Windows.Forms.Label();
            m_cUebColorBackColor = new Infralution.Controls.UniversalEditBox();
            m_cUebColorForeColor = new Infralution.Controls.UniversalEditBox();
            this.SuspendLayout();
            // 
            // m_cLabelComment
            // 
            this.m_cLabelComment.AutoSize = true;
            this.m_cLabelComment.Location = new System.Drawing.Point(8, 68);
            this.m_cLabelComment.Name = "m_cLabelComment";
            this.m_cLabelComment.Size = new System.Drawing.Size(54, 13);
            this.m_cLabelComment.TabIndex = 2;
            this.m_cLabelComment.Text = "Comment";
            // 
            // m_cTxtComment
            // 
            this.m_cTxtComment.Location = new System.Drawing.Point(11, 84);
            this.m_cTxtComment.Name = "m_cTxtComment";
            this.m_cTxtComment.Size = new System.Drawing.Size(188, 20);
            this.m_cTxtComment.TabIndex = 3;
            // 
            // m_cBtnOk
            // 
            this.m_cBtnOk.Location = new System.Drawing.Point(91, 117);
            this.m_cBtnOk.Name = "m_cBtnOk";
            this.m_cBtnOk.Size = new System.Drawing.Size(50, 23);
            this.m_cBtnOk.TabIndex = 4;
            this.m_cBtnOk.Text = "OK";
            this.m_cBtnOk.UseVisualStyleBackColor = true;
            this.m_cBtnOk.Click += new System.EventHandler(this.OnOkClick);
            // 
            // m_cBtnCancel
            // 
            this.m_cBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cBtnCancel.Location = new System.Drawing.Point(149, 117);
            this.m_cBtnCancel.Name = "m_cBtnCancel";
            this.m_cBtnCancel.Size = new System.Drawing.Size(50, 23);
            this.m_cBtnCancel.TabIndex = 5;
            this.m_cBtnCancel.Text = "Cancel";
            this.m_cBtnCancel.UseVisualStyleBackColor = true;
            // 
            // m_cLabelColorBack
            // 
            this.m_cLabelColorBack.AutoSize = true;
            this.m_cLabelColorBack.Location = new System.Drawing.Point(12, 9);
            this.m_cLabelColorBack.Name = "m_cLabelColorBack";
            this.m_cLabelColorBack.Size = new System.Drawing.Size(62, 13);
            this.m_cLabelColorBack.TabIndex = 8;
            this.m_cLabelColorBack.Text = "Background";
            // 
            // m_cLabelColorFore
            // 
            this.m_cLabelColorFore.AutoSize = true;
            this.m_cLabelColorFore.Location = new System.Drawing.Point(12, 34);
            this.m_cLabelColorFore.Name = "m_cLabelColorFore";
            this.m_cLabelColorFore.Size = new System.Drawing.Size(58, 13);
            this.m_cLabelColorFore.TabIndex = 9;
            this.m_cLabelColorFore.Text = "Foreground";
            // 
            // m_cUebColorBackColor
            // 
            this.m_cUebColorBackColor.Location = new System.Drawing.Point(114, 6);
            this.m_cUebColorBackColor.Name = "m_cUebColorBackColor";
            this.m_cUebColorBackColor.Size = new System.Drawing.Size(85, 20);
            this.m_cUebColorBackColor.TabIndex = 10;
            // 
            // m_cUebColorForeColor
            // 
            this.m_cUebColorForeColor.Location = new System.Drawing.Point(114, 32);
            this.m_cUebColorForeColor.Name = "m_cUebColorForeColor";
            this.m_cUebColorForeColor.Size = new System.Drawing.Size(85, 20);
            this.m_cUebColorForeColor.TabIndex = 11;
            // 
            // TimeLineMultipleCommentDialog
            // 
            this.AcceptButton = this.m_cBtnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cBtnCancel;
            this.ClientSize = new System.Drawing.Size(210, 157);
            this.Controls.Add(this.m_cUebColorForeColor);
            this.Controls.Add(this.m_cUebColorBackColor);
            this.Controls.Add(this.m_cLabelColorFore);
            this.Controls.Add(this.m_cLabelColorBack);
            this.Controls.Add(this.m_cBtnCancel);
            this.Controls.Add(this.m_cBtnOk);
            this.Controls.Add(this.m_cTxtComment);
            this.Controls.Add(this.m_cLabelComment);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "TimeLineMultipleCommentDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Time Line Marker";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer m_cContainer;
        private System.Windows.Forms.Label m_cLabelComment;
        private System.Windows.Forms.TextBox m_cTxtComment;
        private System.Windows.Forms.Button m_cBtnOk;
        private System.Windows.Forms.Button m_cBtnCancel;
        private System.Windows.Forms.Label m_cLabelColorBack;
        private System.Windows.Forms.Label m_cLabelColorFore;
        private Infralution.Controls.UniversalEditBox m_cUebColorBackColor;
        private Infralution.Controls.UniversalEditBox m_cUebColorForeColor;
    }
}
