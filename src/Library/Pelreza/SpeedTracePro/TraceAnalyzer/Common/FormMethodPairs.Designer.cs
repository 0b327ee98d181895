using Localization;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    partial class FormMethodPairs
    {
        private System.ComponentModel.IContainer components = null;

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
            this.dataGridViewMethodPair = new System.Windows.Forms.DataGridView();
            this.ColumnMethodStart = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnThreadStart = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnMethodStop = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnThreadStop = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonClearScreen = new System.Windows.Forms.Button();
            this.buttonShowFunctionThreadIDStart = new System.Windows.Forms.Button();
            this.buttonAddMethodPair = new System.Windows.Forms.Button();
            this.buttonRemoveSelectedRow = new System.Windows.Forms.Button();
            this.buttonCancelFindMethodPair = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMethodPair)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewMethodPair
            // 
            this.dataGridViewMethodPair.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewMethodPair.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewMethodPair.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnMethodStart,
            this.ColumnThreadStart,
            this.ColumnMethodStop,
            this.ColumnThreadStop});
            this.dataGridViewMethodPair.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewMethodPair.MultiSelect = false;
            this.dataGridViewMethodPair.Name = StringPool.GetString(37919);
            this.dataGridViewMethodPair.Size = new System.Drawing.Size(919, 252);
            this.dataGridViewMethodPair.TabIndex = 1;
            this.dataGridViewMethodPair.SelectionChanged += new System.EventHandler(this.dataGridViewMethodPair_SelectionChanged);
            // 
            // ColumnMethodStart
            // 
            this.ColumnMethodStart.HeaderText = StringPool.GetString(37946);
            this.ColumnMethodStart.Name = StringPool.GetString(37971);
            this.ColumnMethodStart.Width = 370;
            // 
            // ColumnThreadStart
            // 
            this.ColumnThreadStart.HeaderText = StringPool.GetString(21591);
            this.ColumnThreadStart.Name = StringPool.GetString(38006);
            this.ColumnThreadStart.Width = 70;
            // 
            // ColumnMethodStop
            // 
            this.ColumnMethodStop.HeaderText = StringPool.GetString(38041);
            this.ColumnMethodStop.Name = StringPool.GetString(38064);
            this.ColumnMethodStop.Width = 370;
            // 
            // ColumnThreadStop
            // 
            this.ColumnThreadStop.HeaderText = StringPool.GetString(38097);
            this.ColumnThreadStop.Name = StringPool.GetString(38120);
            this.ColumnThreadStop.Width = 70;
            // 
            // buttonClearScreen
            // 
            this.buttonClearScreen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonClearScreen.Location = new System.Drawing.Point(135, 258);
            this.buttonClearScreen.Name = StringPool.GetString(38153);
            this.buttonClearScreen.Size = new System.Drawing.Size(75, 23);
            this.buttonClearScreen.TabIndex = 2;
            this.buttonClearScreen.Text = StringPool.GetString(38176);
            this.buttonClearScreen.UseVisualStyleBackColor = true;
            this.buttonClearScreen.Click += new System.EventHandler(this.buttonClearScreen_Click);
            // 
            // buttonShowFunctionThreadIDStart
            // 
            this.buttonShowFunctionThreadIDStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonShowFunctionThreadIDStart.Location = new System.Drawing.Point(615, 258);
            this.buttonShowFunctionThreadIDStart.Name = StringPool.GetString(38195);
            this.buttonShowFunctionThreadIDStart.Size = new System.Drawing.Size(118, 23);
            this.buttonShowFunctionThreadIDStart.TabIndex = 3;
            this.buttonShowFunctionThreadIDStart.Text = StringPool.GetString(38240);
            this.buttonShowFunctionThreadIDStart.UseVisualStyleBackColor = true;
            this.buttonShowFunctionThreadIDStart.Click += new System.EventHandler(this.buttonShowFunctionThreadIDStart_Click);
            // 
            // buttonAddMethodPair
            // 
            this.buttonAddMethodPair.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonAddMethodPair.Location = new System.Drawing.Point(12, 258);
            this.buttonAddMethodPair.Name = StringPool.GetString(38275);
            this.buttonAddMethodPair.Size = new System.Drawing.Size(75, 23);
            this.buttonAddMethodPair.TabIndex = 4;
            this.buttonAddMethodPair.Text = StringPool.GetString(38296);
            this.buttonAddMethodPair.UseVisualStyleBackColor = true;
            this.buttonAddMethodPair.Click += new System.EventHandler(this.buttonAddMethodPair_Click);
            // 
            // buttonRemoveSelectedRow
            // 
            this.buttonRemoveSelectedRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonRemoveSelectedRow.Location = new System.Drawing.Point(216, 258);
            this.buttonRemoveSelectedRow.Name = StringPool.GetString(38305);
            this.buttonRemoveSelectedRow.Size = new System.Drawing.Size(124, 23);
            this.buttonRemoveSelectedRow.TabIndex = 5;
            this.buttonRemoveSelectedRow.Text = StringPool.GetString(38330);
            this.buttonRemoveSelectedRow.UseVisualStyleBackColor = true;
            this.buttonRemoveSelectedRow.Click += new System.EventHandler(this.buttonRemoveSelectedRow_Click);
            // 
            // buttonCancelFindMethodPair
            // 
            this.buttonCancelFindMethodPair.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancelFindMethodPair.Location = new System.Drawing.Point(818, 258);
            this.buttonCancelFindMethodPair.Name = StringPool.GetString(9457);
            this.buttonCancelFindMethodPair.Size = new System.Drawing.Size(75, 23);
            this.buttonCancelFindMethodPair.TabIndex = 6;
            this.buttonCancelFindMethodPair.Text = StringPool.GetString(79);
            this.buttonCancelFindMethodPair.UseVisualStyleBackColor = true;
            this.buttonCancelFindMethodPair.Click += new System.EventHandler(this.buttonCancelFindMethodPair_Click);
            // 
            // FormMethodPairs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(919, 293);
            this.Controls.Add(this.buttonCancelFindMethodPair);
            this.Controls.Add(this.buttonRemoveSelectedRow);
            this.Controls.Add(this.buttonAddMethodPair);
            this.Controls.Add(this.buttonShowFunctionThreadIDStart);
            this.Controls.Add(this.buttonClearScreen);
            this.Controls.Add(this.dataGridViewMethodPair);
            this.Name = StringPool.GetString(38369);
            this.Text = StringPool.GetString(38400);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMethodPairs_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMethodPair)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridViewMethodPair;
        private System.Windows.Forms.Button buttonClearScreen;
        private System.Windows.Forms.Button buttonShowFunctionThreadIDStart;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnMethodStart;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnThreadStart;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnMethodStop;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnThreadStop;
        private System.Windows.Forms.Button buttonAddMethodPair;
        private System.Windows.Forms.Button buttonRemoveSelectedRow;
        private System.Windows.Forms.Button buttonCancelFindMethodPair;
    }
}
