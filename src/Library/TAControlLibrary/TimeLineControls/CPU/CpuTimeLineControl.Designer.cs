using Localization;

namespace TAControlLibrary.TimeLineControls.CPU
{
    partial class CpuTimeLineControl
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CpuTimeLineControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.winChartViewer2 = new ChartDirector.WinViewPortControl(this.components);
            this.winChartViewer1 = new ChartDirector.WinChartViewer();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripDropDownButtonProfiles = new System.Windows.Forms.ToolStripMenuItem();
            this.chartTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.areaChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.switchChartTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.showCommentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.excludeThreadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.includeThreadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeExcludedThreadsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetExcludedThreadsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.functionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemAnalyseCurrentTimeRange = new System.Windows.Forms.ToolStripMenuItem();
            this.resetZoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.commentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editCommentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeCommentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.removeAllCommentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelNoData = new System.Windows.Forms.Label();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonCursor = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAnalyseCurrentTimeRange = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSelectZoom = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonShowAnnotation = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonShowLegend = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabelCiv = new System.Windows.Forms.ToolStripLabel();
            this.comboBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.winChartViewer2);
            this.panel1.Controls.Add(this.winChartViewer1);
            this.panel1.Controls.Add(this.labelNoData);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = StringPool.GetString(4868);
            this.panel1.Size = new System.Drawing.Size(645, 447);
            this.panel1.TabIndex = 24;
            // 
            // winChartViewer2
            // 
            this.winChartViewer2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.winChartViewer2.Location = new System.Drawing.Point(2, 391);
            this.winChartViewer2.Name = StringPool.GetString(4883);
            this.winChartViewer2.Size = new System.Drawing.Size(646, 52);
            this.winChartViewer2.TabIndex = 25;
            this.winChartViewer2.TabStop = false;
            // 
            // winChartViewer1
            // 
            this.winChartViewer1.ContextMenuStrip = this.contextMenuStrip1;
            this.winChartViewer1.HotSpotCursor = System.Windows.Forms.Cursors.Hand;
            this.winChartViewer1.Location = new System.Drawing.Point(2, 0);
            this.winChartViewer1.Name = StringPool.GetString(4922);
            this.winChartViewer1.ScrollDirection = ChartDirector.WinChartDirection.HorizontalVertical;
            this.winChartViewer1.Size = new System.Drawing.Size(640, 387);
            this.winChartViewer1.TabIndex = 23;
            this.winChartViewer1.TabStop = false;
            this.winChartViewer1.ZoomDirection = ChartDirector.WinChartDirection.HorizontalVertical;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonProfiles,
            this.chartTypeToolStripMenuItem,
            this.toolStripSeparator1,
            this.showCommentsToolStripMenuItem,
            this.toolStripSeparator2,
            this.excludeThreadToolStripMenuItem,
            this.includeThreadToolStripMenuItem,
            this.removeExcludedThreadsToolStripMenuItem,
            this.resetExcludedThreadsToolStripMenuItem,
            this.toolStripSeparator3,
            this.functionsToolStripMenuItem,
            this.toolStripSeparator4,
            this.toolStripMenuItemAnalyseCurrentTimeRange,
            this.resetZoomToolStripMenuItem,
            this.toolStripSeparator5,
            this.commentsToolStripMenuItem,
            this.toolStripSeparator7,
            this.saveAsToolStripMenuItem});
            this.contextMenuStrip1.Name = StringPool.GetString(1719);
            this.contextMenuStrip1.Size = new System.Drawing.Size(191, 326);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.toolStripDropDownButtonProfiles_DropDownOpening);
            // 
            // toolStripDropDownButtonProfiles
            // 
            this.toolStripDropDownButtonProfiles.Name = StringPool.GetString(1754);
            this.toolStripDropDownButtonProfiles.Size = new System.Drawing.Size(190, 22);
            this.toolStripDropDownButtonProfiles.Text = StringPool.GetString(1821);
            // 
            // chartTypeToolStripMenuItem
            // 
            this.chartTypeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.areaChartToolStripMenuItem,
            this.switchChartTypeToolStripMenuItem});
            this.chartTypeToolStripMenuItem.Name = StringPool.GetString(1832);
            this.chartTypeToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.chartTypeToolStripMenuItem.Text = StringPool.GetString(1885);
            // 
            // areaChartToolStripMenuItem
            // 
            this.areaChartToolStripMenuItem.Checked = true;
            this.areaChartToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.areaChartToolStripMenuItem.Name = StringPool.GetString(1906);
            this.areaChartToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.areaChartToolStripMenuItem.Text = StringPool.GetString(1953);
            this.areaChartToolStripMenuItem.Click += new System.EventHandler(this.areaChartToolStripMenuItem_Click);
            // 
            // switchChartTypeToolStripMenuItem
            // 
            this.switchChartTypeToolStripMenuItem.Name = StringPool.GetString(1966);
            this.switchChartTypeToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.switchChartTypeToolStripMenuItem.Text = StringPool.GetString(2017);
            this.switchChartTypeToolStripMenuItem.Click += new System.EventHandler(this.switchChartTypeToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = StringPool.GetString(2034);
            this.toolStripSeparator1.Size = new System.Drawing.Size(187, 6);
            // 
            // showCommentsToolStripMenuItem
            // 
            this.showCommentsToolStripMenuItem.Checked = true;
            this.showCommentsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showCommentsToolStripMenuItem.Name = StringPool.GetString(4315);
            this.showCommentsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.showCommentsToolStripMenuItem.Text = StringPool.GetString(4374);
            this.showCommentsToolStripMenuItem.Click += new System.EventHandler(this.showCommentsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = StringPool.GetString(4955);
            this.toolStripSeparator2.Size = new System.Drawing.Size(187, 6);
            // 
            // excludeThreadToolStripMenuItem
            // 
            this.excludeThreadToolStripMenuItem.Name = StringPool.GetString(2071);
            this.excludeThreadToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.excludeThreadToolStripMenuItem.Text = StringPool.GetString(2122);
            this.excludeThreadToolStripMenuItem.Click += new System.EventHandler(this.excludeThreadToolStripMenuItem_Click);
            // 
            // includeThreadToolStripMenuItem
            // 
            this.includeThreadToolStripMenuItem.Name = StringPool.GetString(2151);
            this.includeThreadToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.includeThreadToolStripMenuItem.Text = StringPool.GetString(2202);
            this.includeThreadToolStripMenuItem.Click += new System.EventHandler(this.includeThreadToolStripMenuItem_Click);
            // 
            // removeExcludedThreadsToolStripMenuItem
            // 
            this.removeExcludedThreadsToolStripMenuItem.Name = StringPool.GetString(2231);
            this.removeExcludedThreadsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.removeExcludedThreadsToolStripMenuItem.Text = StringPool.GetString(2298);
            this.removeExcludedThreadsToolStripMenuItem.Click += new System.EventHandler(this.removeExcludedThreadsToolStripMenuItem_Click);
            // 
            // resetExcludedThreadsToolStripMenuItem
            // 
            this.resetExcludedThreadsToolStripMenuItem.Name = StringPool.GetString(2341);
            this.resetExcludedThreadsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.resetExcludedThreadsToolStripMenuItem.Text = StringPool.GetString(2402);
            this.resetExcludedThreadsToolStripMenuItem.Click += new System.EventHandler(this.resetExcludedThreadsToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = StringPool.GetString(2427);
            this.toolStripSeparator3.Size = new System.Drawing.Size(187, 6);
            // 
            // functionsToolStripMenuItem
            // 
            this.functionsToolStripMenuItem.Name = StringPool.GetString(2466);
            this.functionsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.functionsToolStripMenuItem.Text = StringPool.GetString(4994);
            this.functionsToolStripMenuItem.Click += new System.EventHandler(this.functionsToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = StringPool.GetString(2584);
            this.toolStripSeparator4.Size = new System.Drawing.Size(187, 6);
            // 
            // toolStripMenuItemAnalyseCurrentTimeRange
            // 
            this.toolStripMenuItemAnalyseCurrentTimeRange.Name = StringPool.GetString(2621);
            this.toolStripMenuItemAnalyseCurrentTimeRange.Size = new System.Drawing.Size(190, 22);
            this.toolStripMenuItemAnalyseCurrentTimeRange.Text = StringPool.GetString(2690);
            this.toolStripMenuItemAnalyseCurrentTimeRange.Click += new System.EventHandler(this.toolStripMenuItemAnalyseCurrentTimeRange_Click);
            // 
            // resetZoomToolStripMenuItem
            // 
            this.resetZoomToolStripMenuItem.Name = StringPool.GetString(2733);
            this.resetZoomToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.resetZoomToolStripMenuItem.Text = StringPool.GetString(2788);
            this.resetZoomToolStripMenuItem.Click += new System.EventHandler(this.resetZoomToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = StringPool.GetString(2809);
            this.toolStripSeparator5.Size = new System.Drawing.Size(187, 6);
            // 
            // commentsToolStripMenuItem
            // 
            this.commentsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editCommentToolStripMenuItem,
            this.removeCommentToolStripMenuItem,
            this.toolStripSeparator6,
            this.removeAllCommentToolStripMenuItem});
            this.commentsToolStripMenuItem.Name = StringPool.GetString(2848);
            this.commentsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.commentsToolStripMenuItem.Text = StringPool.GetString(2901);
            // 
            // editCommentToolStripMenuItem
            // 
            this.editCommentToolStripMenuItem.Name = StringPool.GetString(2930);
            this.editCommentToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.editCommentToolStripMenuItem.Text = StringPool.GetString(2991);
            this.editCommentToolStripMenuItem.Click += new System.EventHandler(this.editCommentToolStripMenuItem_Click);
            // 
            // removeCommentToolStripMenuItem
            // 
            this.removeCommentToolStripMenuItem.Name = StringPool.GetString(3010);
            this.removeCommentToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.removeCommentToolStripMenuItem.Text = StringPool.GetString(3067);
            this.removeCommentToolStripMenuItem.Click += new System.EventHandler(this.removeCommentToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = StringPool.GetString(3090);
            this.toolStripSeparator6.Size = new System.Drawing.Size(150, 6);
            // 
            // removeAllCommentToolStripMenuItem
            // 
            this.removeAllCommentToolStripMenuItem.Name = StringPool.GetString(3129);
            this.removeAllCommentToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.removeAllCommentToolStripMenuItem.Text = StringPool.GetString(3192);
            this.removeAllCommentToolStripMenuItem.Click += new System.EventHandler(this.removeAllCommentToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = StringPool.GetString(3223);
            this.toolStripSeparator7.Size = new System.Drawing.Size(187, 6);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = StringPool.GetString(3264);
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.saveAsToolStripMenuItem.Text = StringPool.GetString(3319);
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // labelNoData
            // 
            this.labelNoData.AutoSize = true;
            this.labelNoData.Font = new System.Drawing.Font(StringPool.GetString(148), 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelNoData.Location = new System.Drawing.Point(60, 51);
            this.labelNoData.Name = StringPool.GetString(5035);
            this.labelNoData.Size = new System.Drawing.Size(294, 33);
            this.labelNoData.TabIndex = 24;
            this.labelNoData.Text = StringPool.GetString(5076);
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.panel1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(645, 447);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(3, 3);
            this.toolStripContainer1.Name = StringPool.GetString(3340);
            this.toolStripContainer1.Size = new System.Drawing.Size(645, 472);
            this.toolStripContainer1.TabIndex = 39;
            this.toolStripContainer1.Text = StringPool.GetString(3340);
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
            this.toolStripButtonCursor,
            this.toolStripButtonZoomIn,
            this.toolStripButtonAnalyseCurrentTimeRange,
            this.toolStripButtonZoomOut,
            this.toolStripButtonSelectZoom,
            this.toolStripSeparator8,
            this.toolStripButtonSaveAs,
            this.toolStripSeparator9,
            this.toolStripButtonShowAnnotation,
            this.toolStripSeparator10,
            this.toolStripButtonShowLegend,
            this.toolStripSeparator11,
            this.toolStripLabelCiv,
            this.comboBox1});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = StringPool.GetString(3379);
            this.toolStrip1.Size = new System.Drawing.Size(483, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // toolStripButtonCursor
            // 
            this.toolStripButtonCursor.Checked = true;
            this.toolStripButtonCursor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonCursor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCursor.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.pointer;
            this.toolStripButtonCursor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCursor.Name = StringPool.GetString(3400);
            this.toolStripButtonCursor.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonCursor.Text = StringPool.GetString(3421);
            this.toolStripButtonCursor.Click += new System.EventHandler(this.toolStripButtonCursor_Click);
            // 
            // toolStripButtonZoomIn
            // 
            this.toolStripButtonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomIn.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.RTA_4_6_Zoomin;
            this.toolStripButtonZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonZoomIn.Name = StringPool.GetString(3436);
            this.toolStripButtonZoomIn.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonZoomIn.Text = StringPool.GetString(3455);
            this.toolStripButtonZoomIn.Click += new System.EventHandler(this.toolStripButtonZoomIn_Click);
            // 
            // toolStripButtonAnalyseCurrentTimeRange
            // 
            this.toolStripButtonAnalyseCurrentTimeRange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAnalyseCurrentTimeRange.Enabled = false;
            this.toolStripButtonAnalyseCurrentTimeRange.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(3470))));
            this.toolStripButtonAnalyseCurrentTimeRange.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAnalyseCurrentTimeRange.Name = StringPool.GetString(3545);
            this.toolStripButtonAnalyseCurrentTimeRange.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonAnalyseCurrentTimeRange.Text = StringPool.GetString(3608);
            this.toolStripButtonAnalyseCurrentTimeRange.Click += new System.EventHandler(this.toolStripMenuItemAnalyseCurrentTimeRange_Click);
            // 
            // toolStripButtonZoomOut
            // 
            this.toolStripButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomOut.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.RTA_4_6_Zoomout;
            this.toolStripButtonZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonZoomOut.Name = StringPool.GetString(3657);
            this.toolStripButtonZoomOut.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonZoomOut.Text = StringPool.GetString(3678);
            this.toolStripButtonZoomOut.Click += new System.EventHandler(this.toolStripButtonZoomOut_Click);
            // 
            // toolStripButtonSelectZoom
            // 
            this.toolStripButtonSelectZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSelectZoom.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(3695))));
            this.toolStripButtonSelectZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSelectZoom.Name = StringPool.GetString(3754);
            this.toolStripButtonSelectZoom.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonSelectZoom.Text = StringPool.GetString(3801);
            this.toolStripButtonSelectZoom.ToolTipText = StringPool.GetString(3816);
            this.toolStripButtonSelectZoom.Click += new System.EventHandler(this.toolStripButtonSelectZoom_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = StringPool.GetString(3865);
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonSaveAs
            // 
            this.toolStripButtonSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSaveAs.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.SaveToDisk;
            this.toolStripButtonSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSaveAs.Name = StringPool.GetString(5117);
            this.toolStripButtonSaveAs.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonSaveAs.Text = StringPool.GetString(3931);
            this.toolStripButtonSaveAs.Click += new System.EventHandler(this.toolStripButtonSaveAs_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = StringPool.GetString(3956);
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonShowAnnotation
            // 
            this.toolStripButtonShowAnnotation.CheckOnClick = true;
            this.toolStripButtonShowAnnotation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonShowAnnotation.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(3995))));
            this.toolStripButtonShowAnnotation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonShowAnnotation.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
            this.toolStripButtonShowAnnotation.Name = StringPool.GetString(4062);
            this.toolStripButtonShowAnnotation.Size = new System.Drawing.Size(96, 22);
            this.toolStripButtonShowAnnotation.Text = StringPool.GetString(4117);
            this.toolStripButtonShowAnnotation.Click += new System.EventHandler(this.toolStripButtonShowAnnotation_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = StringPool.GetString(4146);
            this.toolStripSeparator10.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonShowLegend
            // 
            this.toolStripButtonShowLegend.CheckOnClick = true;
            this.toolStripButtonShowLegend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonShowLegend.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(5142))));
            this.toolStripButtonShowLegend.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonShowLegend.Name = StringPool.GetString(5205);
            this.toolStripButtonShowLegend.Size = new System.Drawing.Size(82, 22);
            this.toolStripButtonShowLegend.Text = StringPool.GetString(5256);
            this.toolStripButtonShowLegend.Click += new System.EventHandler(this.toolStripButtonShowLegend_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = StringPool.GetString(5279);
            this.toolStripSeparator11.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabelCiv
            // 
            this.toolStripLabelCiv.Name = StringPool.GetString(4185);
            this.toolStripLabelCiv.Size = new System.Drawing.Size(55, 22);
            this.toolStripLabelCiv.Text = StringPool.GetString(4218);
            // 
            // comboBox1
            // 
            this.comboBox1.Items.AddRange(new object[] {
            StringPool.GetString(4237),
            StringPool.GetString(4240),
            StringPool.GetString(4247),
            StringPool.GetString(4254),
            StringPool.GetString(4263)});
            this.comboBox1.Name = StringPool.GetString(4272);
            this.comboBox1.Size = new System.Drawing.Size(75, 25);
            // 
            // CpuTimeLineControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = StringPool.GetString(5318);
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(651, 478);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        private ChartDirector.WinViewPortControl winChartViewer2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelNoData;
        private ChartDirector.WinChartViewer winChartViewer1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem excludeThreadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem includeThreadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetExcludedThreadsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAnalyseCurrentTimeRange;
        private System.Windows.Forms.ToolStripMenuItem resetZoomToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem commentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editCommentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeCommentToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem removeAllCommentToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeExcludedThreadsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem functionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonCursor;
        private System.Windows.Forms.ToolStripButton toolStripButtonZoomIn;
        private System.Windows.Forms.ToolStripButton toolStripButtonZoomOut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveAs;
        private System.Windows.Forms.ToolStripButton toolStripButtonSelectZoom;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowAnnotation;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowLegend;
        private System.Windows.Forms.ToolStripMenuItem toolStripDropDownButtonProfiles;
        private System.Windows.Forms.ToolStripMenuItem chartTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripLabel toolStripLabelCiv;
        private System.Windows.Forms.ToolStripComboBox comboBox1;
        private System.Windows.Forms.ToolStripMenuItem areaChartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem switchChartTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonAnalyseCurrentTimeRange;
        private System.Windows.Forms.ToolStripMenuItem showCommentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    }
}
