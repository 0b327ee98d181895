namespace TAControlLibrary.TimeLineControls.Threads
{
    partial class ThreadTimelineControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThreadTimelineControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanelToolStripControls = new TableLayoutPanelEx();
            this.pictureBoxHeading = new ChartDirector.WinChartViewer();
            this.tableLayoutPanelDataControls = new TableLayoutPanelEx();
            this.tableLayoutPanelViewerControls = new TableLayoutPanelEx();
            this.contextMenuStripDataControls = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemProfile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemThreadFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.globalViewingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemShowComments = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStripThreadCpuTimelineExcludeThread = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripThreadCpuTimelineIncludeThread = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEditThreadFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemClearFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemEditFunctionFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemAnalyze = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemClearSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemComments = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEditRange = new System.Windows.Forms.ToolStripMenuItem();
            this.editRemoveCommentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.onCommentsClearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonMarkStackTrace = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonScrollBackAndForth = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAnalyze = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomOut = new System.Windows.Forms.ToolStripButton();
            this.checkBoxSyncViewport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSaveToDisk = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.checkBoxShowThreadMarks = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxMultiplier = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripMenuItemToggleComments = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tableLayoutPanelToolStripControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHeading)).BeginInit();
            this.contextMenuStripDataControls.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanelViewerControls);
            this.splitContainer1.Panel2MinSize = 100;
            this.splitContainer1.Size = new System.Drawing.Size(919, 512);
            this.splitContainer1.SplitterDistance = 381;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.tableLayoutPanelToolStripControls);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tableLayoutPanelDataControls);
            this.splitContainer2.Size = new System.Drawing.Size(917, 379);
            this.splitContainer2.SplitterDistance = 25;
            this.splitContainer2.TabIndex = 0;
            // 
            // tableLayoutPanelToolStripControls
            // 
            this.tableLayoutPanelToolStripControls.Controls.Add(this.pictureBoxHeading);
            this.tableLayoutPanelToolStripControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelToolStripControls.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelToolStripControls.Name = "tableLayoutPanelToolStripControls";
            this.tableLayoutPanelToolStripControls.Padding = new System.Windows.Forms.Padding(0, 0, 17, 0);
            this.tableLayoutPanelToolStripControls.RowHeight = 50;
            this.tableLayoutPanelToolStripControls.Size = new System.Drawing.Size(917, 25);
            this.tableLayoutPanelToolStripControls.TabIndex = 1;
            // 
            // pictureBoxHeading
            // 
            this.pictureBoxHeading.Location = new System.Drawing.Point(75, 0);
            this.pictureBoxHeading.Name = "pictureBoxHeading";
            this.pictureBoxHeading.Size = new System.Drawing.Size(701, 25);
            this.pictureBoxHeading.TabIndex = 0;
            this.pictureBoxHeading.TabStop = false;
            // 
            // tableLayoutPanelDataControls
            // 
            this.tableLayoutPanelDataControls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelDataControls.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelDataControls.Name = "tableLayoutPanelDataControls";
            this.tableLayoutPanelDataControls.Padding = new System.Windows.Forms.Padding(0, 0, 17, 0);
            this.tableLayoutPanelDataControls.RowHeight = 50;
            this.tableLayoutPanelDataControls.Size = new System.Drawing.Size(914, 348);
            this.tableLayoutPanelDataControls.TabIndex = 0;
            // 
            // tableLayoutPanelViewerControls
            // 
            this.tableLayoutPanelViewerControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelViewerControls.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelViewerControls.Name = "tableLayoutPanelViewerControls";
            this.tableLayoutPanelViewerControls.Padding = new System.Windows.Forms.Padding(0, 0, 17, 0);
            this.tableLayoutPanelViewerControls.RowHeight = 50;
            this.tableLayoutPanelViewerControls.Size = new System.Drawing.Size(917, 125);
            this.tableLayoutPanelViewerControls.TabIndex = 0;
            // 
            // contextMenuStripDataControls
            // 
            this.contextMenuStripDataControls.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemProfile,
            this.toolStripMenuItemThreadFilter,
            this.toolStripSeparator11,
            this.toolStripMenuItemToggleComments,
            this.toolStripSeparator5,
            this.contextMenuStripThreadCpuTimelineExcludeThread,
            this.contextMenuStripThreadCpuTimelineIncludeThread,
            this.toolStripMenuItemEditThreadFilter,
            this.toolStripMenuItemClearFilter,
            this.toolStripSeparator1,
            this.toolStripMenuItemEditFunctionFilter,
            this.toolStripSeparator6,
            this.toolStripMenuItemAnalyze,
            this.toolStripMenuItemClearSelection,
            this.toolStripSeparator10,
            this.toolStripMenuItemComments,
            this.toolStripSeparator8,
            this.toolStripMenuItemSave});
            this.contextMenuStripDataControls.Name = "contextMenuStripFunctionLoadControl";
            this.contextMenuStripDataControls.Size = new System.Drawing.Size(191, 326);
            // 
            // toolStripMenuItemProfile
            // 
            this.toolStripMenuItemProfile.Name = "toolStripMenuItemProfile";
            this.toolStripMenuItemProfile.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuItemProfile.Text = "Profile";
            // 
            // toolStripMenuItemThreadFilter
            // 
            this.toolStripMenuItemThreadFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.globalViewingToolStripMenuItem,
            this.toolStripMenuItemShowComments});
            this.toolStripMenuItemThreadFilter.Name = "toolStripMenuItemThreadFilter";
            this.toolStripMenuItemThreadFilter.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuItemThreadFilter.Text = "Thread Filter";
            // 
            // globalViewingToolStripMenuItem
            // 
            this.globalViewingToolStripMenuItem.Name = "globalViewingToolStripMenuItem";
            this.globalViewingToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.globalViewingToolStripMenuItem.Text = "Thread Filter";
            this.globalViewingToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonSwitchChartType_Click);
            // 
            // toolStripMenuItemShowComments
            // 
            this.toolStripMenuItemShowComments.Checked = true;
            this.toolStripMenuItemShowComments.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItemShowComments.Name = "toolStripMenuItemShowComments";
            this.toolStripMenuItemShowComments.Size = new System.Drawing.Size(125, 22);
            this.toolStripMenuItemShowComments.Text = "Filter Options";
            this.toolStripMenuItemShowComments.Click += new System.EventHandler(this.toolStripMenuItemToggleComments_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(187, 6);
            // 
            // contextMenuStripThreadCpuTimelineExcludeThread
            // 
            this.contextMenuStripThreadCpuTimelineExcludeThread.Name = "contextMenuStripThreadCpuTimelineExcludeThread";
            this.contextMenuStripThreadCpuTimelineExcludeThread.Size = new System.Drawing.Size(190, 22);
            this.contextMenuStripThreadCpuTimelineExcludeThread.Text = "Exclude this thread";
            this.contextMenuStripThreadCpuTimelineExcludeThread.Click += new System.EventHandler(this.toolStripMenuItemExcludeThread_Click);
            // 
            // contextMenuStripThreadCpuTimelineIncludeThread
            // 
            this.contextMenuStripThreadCpuTimelineIncludeThread.Name = "contextMenuStripThreadCpuTimelineIncludeThread";
            this.contextMenuStripThreadCpuTimelineIncludeThread.Size = new System.Drawing.Size(190, 22);
            this.contextMenuStripThreadCpuTimelineIncludeThread.Text = "Include this thread only";
            this.contextMenuStripThreadCpuTimelineIncludeThread.Click += new System.EventHandler(this.toolStripMenuItemIncludeThread_Click);
            // 
            // toolStripMenuItemEditThreadFilter
            // 
            this.toolStripMenuItemEditThreadFilter.Name = "toolStripMenuItemEditThreadFilter";
            this.toolStripMenuItemEditThreadFilter.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuItemEditThreadFilter.Text = "Edit thread filter...";
            this.toolStripMenuItemEditThreadFilter.Click += new System.EventHandler(this.toolStripButtonForThreadTimeLine_Click);
            // 
            // toolStripMenuItemClearFilter
            // 
            this.toolStripMenuItemClearFilter.Name = "toolStripMenuItemClearFilter";
            this.toolStripMenuItemClearFilter.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuItemClearFilter.Text = "Clear filter";
            this.toolStripMenuItemClearFilter.Click += new System.EventHandler(this.toolStripMenuItemClearFilter_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(187, 6);
            // 
            // toolStripMenuItemEditFunctionFilter
            // 
            this.toolStripMenuItemEditFunctionFilter.Name = "toolStripMenuItemEditFunctionFilter";
            this.toolStripMenuItemEditFunctionFilter.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuItemEditFunctionFilter.Text = "Edit function filter...";
            this.toolStripMenuItemEditFunctionFilter.Click += new System.EventHandler(this.toolStripButtonForThreadCpu_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(187, 6);
            // 
            // toolStripMenuItemAnalyze
            // 
            this.toolStripMenuItemAnalyze.Name = "toolStripMenuItemAnalyze";
            this.toolStripMenuItemAnalyze.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuItemAnalyze.Text = "Analyze the current time range";
            this.toolStripMenuItemAnalyze.Click += new System.EventHandler(this.toolStripButtonAnalyze_Click);
            // 
            // toolStripMenuItemClearSelection
            // 
            this.toolStripMenuItemClearSelection.Name = "toolStripMenuItemClearSelection";
            this.toolStripMenuItemClearSelection.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuItemClearSelection.Text = "Reset Zoom";
            this.toolStripMenuItemClearSelection.Click += new System.EventHandler(this.toolStripButtonGoToGlobal_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(187, 6);
            // 
            // toolStripMenuItemComments
            // 
            this.toolStripMenuItemComments.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemEditRange,
            this.editRemoveCommentToolStripMenuItem,
            this.toolStripSeparator3,
            this.onCommentsClearToolStripMenuItem});
            this.toolStripMenuItemComments.Name = "toolStripMenuItemComments";
            this.toolStripMenuItemComments.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuItemComments.Text = "Comments";
            // 
            // toolStripMenuItemEditRange
            // 
            this.toolStripMenuItemEditRange.Name = "toolStripMenuItemEditRange";
            this.toolStripMenuItemEditRange.Size = new System.Drawing.Size(153, 22);
            this.toolStripMenuItemEditRange.Text = "Edit comments";
            this.toolStripMenuItemEditRange.Click += new System.EventHandler(this.toolStripMenuItemShowComments_Click);
            // 
            // editRemoveCommentToolStripMenuItem
            // 
            this.editRemoveCommentToolStripMenuItem.Name = "editRemoveCommentToolStripMenuItem";
            this.editRemoveCommentToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.editRemoveCommentToolStripMenuItem.Text = "Remove comment";
            this.editRemoveCommentToolStripMenuItem.Click += new System.EventHandler(this.removeCommentToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(150, 6);
            // 
            // onCommentsClearToolStripMenuItem
            // 
            this.onCommentsClearToolStripMenuItem.Name = "onCommentsClearToolStripMenuItem";
            this.onCommentsClearToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.onCommentsClearToolStripMenuItem.Text = "Remove all comments";
            this.onCommentsClearToolStripMenuItem.Click += new System.EventHandler(this.onCommentsClearToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(187, 6);
            // 
            // toolStripMenuItemSave
            // 
            this.toolStripMenuItemSave.Name = "toolStripMenuItemSave";
            this.toolStripMenuItemSave.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuItemSave.Text = "Save as PNG";
            this.toolStripMenuItemSave.Click += new System.EventHandler(this.toolStripButtonSaveToDisk_Click);
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(919, 512);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(919, 537);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonMarkStackTrace,
            this.toolStripButtonScrollBackAndForth,
            this.toolStripButtonAnalyze,
            this.toolStripButtonZoomOut,
            this.checkBoxSyncViewport,
            this.toolStripSeparator2,
            this.toolStripButtonSaveToDisk,
            this.toolStripSeparator7,
            this.checkBoxShowThreadMarks,
            this.toolStripSeparator4,
            this.toolStripLabel1,
            this.toolStripComboBoxMultiplier});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(395, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // toolStripButtonMarkStackTrace
            // 
            this.toolStripButtonMarkStackTrace.Checked = true;
            this.toolStripButtonMarkStackTrace.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonMarkStackTrace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonMarkStackTrace.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.pointer;
            this.toolStripButtonMarkStackTrace.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonMarkStackTrace.Name = "toolStripButtonMarkStackTrace";
            this.toolStripButtonMarkStackTrace.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonMarkStackTrace.Text = "Set mode to mark the current position in the timeline";
            this.toolStripButtonMarkStackTrace.Click += new System.EventHandler(this.toolStripButtonNoZooming_Click);
            // 
            // toolStripButtonScrollBackAndForth
            // 
            this.toolStripButtonScrollBackAndForth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonScrollBackAndForth.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.RTA_4_6_Zoomin;
            this.toolStripButtonScrollBackAndForth.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonScrollBackAndForth.Name = "toolStripButtonScrollBackAndForth";
            this.toolStripButtonScrollBackAndForth.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonScrollBackAndForth.Text = "Mode to scroll back and forwards";
            this.toolStripButtonScrollBackAndForth.Click += new System.EventHandler(this.toolStripButtonBackAndForwardScroll_Click);
            // 
            // toolStripButtonAnalyze
            // 
            this.toolStripButtonAnalyze.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAnalyze.Enabled = false;
            this.toolStripButtonAnalyze.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAnalyze.Image")));
            this.toolStripButtonAnalyze.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAnalyze.Name = "toolStripButtonAnalyze";
            this.toolStripButtonAnalyze.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonAnalyze.Text = "Restart the most detailed profile normally containing 10000-100000 samples";
            this.toolStripButtonAnalyze.Click += new System.EventHandler(this.toolStripButtonAnalyze_Click);
            // 
            // toolStripButtonZoomOut
            // 
            this.toolStripButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomOut.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.RTA_4_6_Zoomout;
            this.toolStripButtonZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonZoomOut.Name = "toolStripButtonZoomOut";
            this.toolStripButtonZoomOut.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonZoomOut.Text = "Mode to zoom freely";
            this.toolStripButtonZoomOut.Click += new System.EventHandler(this.toolStripButtonAllowFreeZooming_Click);
            // 
            // checkBoxSyncViewport
            // 
            this.checkBoxSyncViewport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.checkBoxSyncViewport.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxSyncViewport.Image")));
            this.checkBoxSyncViewport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.checkBoxSyncViewport.Name = "checkBoxSyncViewport";
            this.checkBoxSyncViewport.Size = new System.Drawing.Size(23, 22);
            this.checkBoxSyncViewport.Text = "Synchronize the thread graph viewer.";
            this.checkBoxSyncViewport.ToolTipText = "Synchronize the thread graph viewer.";
            this.checkBoxSyncViewport.Click += new System.EventHandler(this.toolStripButtonSyncViewPort_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonSaveToDisk
            // 
            this.toolStripButtonSaveToDisk.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveToDisk.Image = global::Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.SaveToDisk;
            this.toolStripButtonSaveToDisk.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSaveToDisk.Name = "toolStripButtonSaveToDisk";
            this.toolStripButtonSaveToDisk.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonSaveToDisk.Text = "Save selection to disk";
            this.toolStripButtonSaveToDisk.Click += new System.EventHandler(this.btnSaveToFile_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // checkBoxShowThreadMarks
            // 
            this.checkBoxShowThreadMarks.CheckOnClick = true;
            this.checkBoxShowThreadMarks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.checkBoxShowThreadMarks.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxShowThreadMarks.Image")));
            this.checkBoxShowThreadMarks.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.checkBoxShowThreadMarks.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
            this.checkBoxShowThreadMarks.Name = "checkBoxShowThreadMarks";
            this.checkBoxShowThreadMarks.Size = new System.Drawing.Size(96, 22);
            this.checkBoxShowThreadMarks.Text = "Stack Locator";
            this.checkBoxShowThreadMarks.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(55, 22);
            this.toolStripLabel1.Text = "Multiplier";
            // 
            // toolStripComboBoxMultiplier
            // 
            this.toolStripComboBoxMultiplier.Items.AddRange(new object[] {
            "1.0",
            "0.75",
            "0.50",
            "0.25",
            "0.10"});
            this.toolStripComboBoxMultiplier.Name = "toolStripComboBoxMultiplier";
            this.toolStripComboBoxMultiplier.Size = new System.Drawing.Size(75, 25);
            // 
            // toolStripMenuItemToggleComments
            // 
            this.toolStripMenuItemToggleComments.Checked = true;
            this.toolStripMenuItemToggleComments.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItemToggleComments.Name = "toolStripMenuItemToggleComments";
            this.toolStripMenuItemToggleComments.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuItemToggleComments.Text = "Toogle comments";
            this.toolStripMenuItemToggleComments.Click += new System.EventHandler(this.toolStripMenuItemToggleComments_Click_1);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(187, 6);
            // 
            // ThreadTimelineControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "ThreadTimelineControl";
            this.Size = new System.Drawing.Size(919, 537);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.tableLayoutPanelToolStripControls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHeading)).EndInit();
            this.contextMenuStripDataControls.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripDataControls;
        private System.Windows.Forms.ToolStripMenuItem contextMenuStripThreadCpuTimelineExcludeThread;
        private System.Windows.Forms.ToolStripMenuItem contextMenuStripThreadCpuTimelineIncludeThread;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClearFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAnalyze;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClearSelection;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemComments;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEditRange;
        private System.Windows.Forms.ToolStripMenuItem editRemoveCommentToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem onCommentsClearToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSave;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private ChartDirector.WinChartViewer pictureBoxHeading;
        private TableLayoutPanelEx tableLayoutPanelDataControls;
        private TableLayoutPanelEx tableLayoutPanelViewerControls;
        private TableLayoutPanelEx tableLayoutPanelToolStripControls;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEditThreadFilter;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEditFunctionFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonMarkStackTrace;
        private System.Windows.Forms.ToolStripButton toolStripButtonScrollBackAndForth;
        private System.Windows.Forms.ToolStripButton toolStripButtonZoomOut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveToDisk;
        private System.Windows.Forms.ToolStripButton checkBoxSyncViewport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton checkBoxShowThreadMarks;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemProfile;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemThreadFilter;
        private System.Windows.Forms.ToolStripMenuItem globalViewingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShowComments;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxMultiplier;
        private System.Windows.Forms.ToolStripButton toolStripButtonAnalyze;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemToggleComments;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    }
}
