using TraceViewer;
namespace TraceViewer {
partial class RangeFilterWindow {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RangeFilterWindow));
            btnOk = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            checkBoxShowAllAphDigits = new System.Windows.Forms.CheckBox();
            groupBoxFullTraceV4 = new System.Windows.Forms.Label();
            groupBoxRangeSelectionV4 = new System.Windows.Forms.Label();
            labelTotalTraceWorkTime = new System.Windows.Forms.Label();
            labelTraceRangeWorkTime = new System.Windows.Forms.Label();
            treeViewRangeFilterWindow = new System.Windows.Forms.ListBox();
            panelTraceTimeRange = new System.Windows.Forms.Panel();
            splitContainerRangeFilter = new System.Windows.Forms.SplitContainer();
            methodFilterUserControl = new MethodFilterUserControl();
            toolStrip = new System.Windows.Forms.ToolStrip();
            toolStripButtonLoad = new System.Windows.Forms.ToolStripButton();
            toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            btnEditStructuredFilter = new System.Windows.Forms.Button();
            toolStripContainerRangeFilter = new System.Windows.Forms.ToolStripContainer();
            rangeFilterUserControl = new RangeFilterUserControl(traceFileSize);
            panelTraceTimeRange.SuspendLayout();
            splitContainerRangeFilter.Panel1.SuspendLayout();
            splitContainerRangeFilter.Panel2.SuspendLayout();
            splitContainerRangeFilter.SuspendLayout();
            toolStrip.SuspendLayout();
            toolStripContainerRangeFilter.ContentPanel.SuspendLayout();
            toolStripContainerRangeFilter.TopToolStripPanel.SuspendLayout();
            toolStripContainerRangeFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Location = new System.Drawing.Point(250, 371);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(72, 23);
            btnOk.TabIndex = 6;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(328, 371);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(72, 23);
            btnCancel.TabIndex = 7;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // checkBoxShowAllAphDigits
            // 
            checkBoxShowAllAphDigits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            checkBoxShowAllAphDigits.AutoSize = true;
            checkBoxShowAllAphDigits.Location = new System.Drawing.Point(12, 373);
            checkBoxShowAllAphDigits.Name = "checkBoxShowAllAphDigits";
            checkBoxShowAllAphDigits.Size = new System.Drawing.Size(135, 17);
            checkBoxShowAllAphDigits.TabIndex = 19;
            checkBoxShowAllAphDigits.Text = "Use full APH resolution";
            checkBoxShowAllAphDigits.UseVisualStyleBackColor = true;
            checkBoxShowAllAphDigits.CheckedChanged += new System.EventHandler(this.checkBoxShowAllAphDigits_CheckedChanged);
            // 
            // groupBoxFullTraceV4
            // 
            groupBoxFullTraceV4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            groupBoxFullTraceV4.AutoSize = true;
            groupBoxFullTraceV4.Location = new System.Drawing.Point(319, 9);
            groupBoxFullTraceV4.Name = "groupBoxFullTraceV4";
            groupBoxFullTraceV4.Size = new System.Drawing.Size(92, 13);
            groupBoxFullTraceV4.TabIndex = 20;
            groupBoxFullTraceV4.Text = "Work + Wait Time:";
            // 
            // groupBoxRangeSelectionV4
            // 
            groupBoxRangeSelectionV4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            groupBoxRangeSelectionV4.AutoSize = true;
            groupBoxRangeSelectionV4.Location = new System.Drawing.Point(144, 9);
            groupBoxRangeSelectionV4.Name = "groupBoxRangeSelectionV4";
            groupBoxRangeSelectionV4.Size = new System.Drawing.Size(92, 13);
            groupBoxRangeSelectionV4.TabIndex = 21;
            groupBoxRangeSelectionV4.Text = "Total Runtime (ms):";
            // 
            // labelTotalTraceWorkTime
            // 
            labelTotalTraceWorkTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            labelTotalTraceWorkTime.AutoSize = true;
            labelTotalTraceWorkTime.Location = new System.Drawing.Point(245, 9);
            labelTotalTraceWorkTime.Name = "labelTotalTraceWorkTime";
            labelTotalTraceWorkTime.Size = new System.Drawing.Size(56, 13);
            labelTotalTraceWorkTime.TabIndex = 22;
            labelTotalTraceWorkTime.Text = "labelName";
            // 
            // labelTraceRangeWorkTime
            // 
            labelTraceRangeWorkTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            labelTraceRangeWorkTime.AutoSize = true;
            labelTraceRangeWorkTime.Location = new System.Drawing.Point(417, 9);
            labelTraceRangeWorkTime.Name = "labelTraceRangeWorkTime";
            labelTraceRangeWorkTime.Size = new System.Drawing.Size(56, 13);
            labelTraceRangeWorkTime.TabIndex = 23;
            labelTraceRangeWorkTime.Text = "labelName";
            // 
            // treeViewRangeFilterWindow
            // 
            treeViewRangeFilterWindow.Dock = System.Windows.Forms.DockStyle.Fill;
            treeViewRangeFilterWindow.FormattingEnabled = true;
            treeViewRangeFilterWindow.Items.AddRange(new object[] {
            "Time Based Filter",
            "Methods Filter"});
            treeViewRangeFilterWindow.Location = new System.Drawing.Point(0, 0);
            treeViewRangeFilterWindow.Name = "treeViewRangeFilterWindow";
            treeViewRangeFilterWindow.Size = new System.Drawing.Size(81, 277);
            treeViewRangeFilterWindow.TabIndex = 24;
            treeViewRangeFilterWindow.SelectedIndexChanged += new System.EventHandler(this.treeViewRangeFilterWindow_SelectedIndexChanged);
            // 
            // panelTraceTimeRange
            // 
            panelTraceTimeRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            panelTraceTimeRange.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panelTraceTimeRange.Controls.Add(this.groupBoxRangeSelectionV4);
            panelTraceTimeRange.Controls.Add(this.labelTraceRangeWorkTime);
            panelTraceTimeRange.Controls.Add(this.groupBoxFullTraceV4);
            panelTraceTimeRange.Controls.Add(this.labelTotalTraceWorkTime);
            panelTraceTimeRange.Location = new System.Drawing.Point(0, 313);
            panelTraceTimeRange.Name = "panelTraceTimeRange";
            panelTraceTimeRange.Size = new System.Drawing.Size(484, 32);
            panelTraceTimeRange.TabIndex = 25;
            // 
            // splitContainerRangeFilter
            // 
            splitContainerRangeFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            splitContainerRangeFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainerRangeFilter.Location = new System.Drawing.Point(0, 0);
            splitContainerRangeFilter.Name = "splitContainerRangeFilter";
            // 
            // splitContainerRangeFilter.Panel1
            // 
            splitContainerRangeFilter.Panel1.Controls.Add(this.treeViewRangeFilterWindow);
            // 
            // splitContainerRangeFilter.Panel2
            // 
            splitContainerRangeFilter.Panel2.Controls.Add(this.rangeFilterUserControl);
            splitContainerRangeFilter.Panel2.Controls.Add(this.methodFilterUserControl);
            splitContainerRangeFilter.Size = new System.Drawing.Size(484, 282);
            splitContainerRangeFilter.SplitterDistance = 85;
            splitContainerRangeFilter.TabIndex = 26;
            // 
            // rangeFilterUserControl
            // 
            rangeFilterUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            rangeFilterUserControl.Location = new System.Drawing.Point(0, 0);
            rangeFilterUserControl.Name = "rangeFilterUserControl";
            rangeFilterUserControl.RangeEnd = 0;
            rangeFilterUserControl.EndPercent = 100;
            rangeFilterUserControl.RangeStart = 0;
            rangeFilterUserControl.StartPercent = 100;
            rangeFilterUserControl.Size = new System.Drawing.Size(391, 278);
            rangeFilterUserControl.TabIndex = 1;
            rangeFilterUserControl.TraceFileSize = 500000000;
            // 
            // methodFilterUserControl
            // 
            methodFilterUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            methodFilterUserControl.MethodFilter = new Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilterFilterEntry[0];
            methodFilterUserControl.Location = new System.Drawing.Point(0, 0);
            methodFilterUserControl.Name = "methodFilterUserControl";
            methodFilterUserControl.Size = new System.Drawing.Size(391, 278);
            methodFilterUserControl.TabIndex = 0;
            // 
            // toolStrip
            // 
            toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonLoad,
            this.toolStripButtonSave});
            toolStrip.Location = new System.Drawing.Point(3, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new System.Drawing.Size(58, 25);
            toolStrip.TabIndex = 27;
            toolStrip.Text = "toolStrip";
            // 
            // toolStripButtonLoad
            // 
            toolStripButtonLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonLoad.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLoad.Image")));
            toolStripButtonLoad.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonLoad.Name = "toolStripButtonLoad";
            toolStripButtonLoad.Size = new System.Drawing.Size(23, 22);
            toolStripButtonLoad.Text = "Open...";
            toolStripButtonLoad.Click += new System.EventHandler(this.toolStripButtonLoad_Click);
            // 
            // toolStripButtonSave
            // 
            toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSave.Image")));
            toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonSave.Name = "toolStripButtonSave";
            toolStripButtonSave.Size = new System.Drawing.Size(23, 22);
            toolStripButtonSave.Text = "Save...";
            toolStripButtonSave.ToolTipText = "Save...";
            toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // btnEditStructuredFilter
            // 
            btnEditStructuredFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            btnEditStructuredFilter.Location = new System.Drawing.Point(406, 371);
            btnEditStructuredFilter.Name = "btnEditStructuredFilter";
            btnEditStructuredFilter.Size = new System.Drawing.Size(72, 23);
            btnEditStructuredFilter.TabIndex = 28;
            btnEditStructuredFilter.Text = "Filter Editor";
            btnEditStructuredFilter.UseVisualStyleBackColor = true;
            btnEditStructuredFilter.Click += new System.EventHandler(this.btnEditStructuredFilter_Click);
            // 
            // toolStripContainerRangeFilter
            // 
            toolStripContainerRangeFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // toolStripContainerRangeFilter.ContentPanel
            // 
            toolStripContainerRangeFilter.ContentPanel.Controls.Add(this.splitContainerRangeFilter);
            toolStripContainerRangeFilter.ContentPanel.Size = new System.Drawing.Size(484, 282);
            toolStripContainerRangeFilter.Location = new System.Drawing.Point(0, 0);
            toolStripContainerRangeFilter.Name = "toolStripContainerRangeFilter";
            toolStripContainerRangeFilter.Size = new System.Drawing.Size(484, 307);
            toolStripContainerRangeFilter.TabIndex = 29;
            toolStripContainerRangeFilter.Text = "toolStripContainerRangeFilter";
            // 
            // toolStripContainerRangeFilter.TopToolStripPanel
            // 
            toolStripContainerRangeFilter.TopToolStripPanel.Controls.Add(this.toolStrip);
            // 
            // RangeFilterWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 400);
            this.Controls.Add(this.toolStripContainerRangeFilter);
            this.Controls.Add(this.btnEditStructuredFilter);
            this.Controls.Add(this.panelTraceTimeRange);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.checkBoxShowAllAphDigits);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = Icons.NotifyIconReady;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RangeFilterWindow";
            this.Text = "Trace Filter";
            this.Load += new System.EventHandler(this.RangeFilterWindow_Load);
            this.panelTraceTimeRange.ResumeLayout(false);
            this.panelTraceTimeRange.PerformLayout();
            this.splitContainerRangeFilter.Panel1.ResumeLayout(false);
            this.splitContainerRangeFilter.Panel2.ResumeLayout(false);
            this.splitContainerRangeFilter.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.toolStripContainerRangeFilter.ContentPanel.ResumeLayout(false);
            this.toolStripContainerRangeFilter.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainerRangeFilter.TopToolStripPanel.PerformLayout();
            this.toolStripContainerRangeFilter.ResumeLayout(false);
            this.toolStripContainerRangeFilter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

	}
	#endregion

    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.CheckBox checkBoxShowAllAphDigits;
    private System.Windows.Forms.Label groupBoxFullTraceV4;
    private System.Windows.Forms.Label groupBoxRangeSelectionV4;
    private System.Windows.Forms.Label labelTotalTraceWorkTime;
    private System.Windows.Forms.Label labelTraceRangeWorkTime;
    private System.Windows.Forms.ListBox treeViewRangeFilterWindow;
    private System.Windows.Forms.Panel panelTraceTimeRange;
    private System.Windows.Forms.SplitContainer splitContainerRangeFilter;
    private MethodFilterUserControl methodFilterUserControl;
    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.ToolStripButton toolStripButtonLoad;
    private System.Windows.Forms.ToolStripButton toolStripButtonSave;
    private RangeFilterUserControl rangeFilterUserControl;
    private System.Windows.Forms.Button btnEditStructuredFilter;
    private System.Windows.Forms.ToolStripContainer toolStripContainerRangeFilter;
}
}
