namespace Analysis
{
    internal sealed partial class FocusedTraceControl : ProfileTreeBase, ITimelineView, System.IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent2()
        {
            this.components7 = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FocusedTraceControl));
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolStripPerformanceEvents = new System.Windows.Forms.ToolStrip();
            this.filterLabel = new System.Windows.Forms.ToolStripLabel();
            this.filterTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.instantFilterButton = new System.Windows.Forms.ToolStripButton();
            this.firstSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.focusLabel = new System.Windows.Forms.ToolStripLabel();
            this.focusTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.applyFocusButton = new System.Windows.Forms.ToolStripButton();
            this.secondSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.groupByLabel = new System.Windows.Forms.ToolStripLabel();
            this.groupByNamespaceButton = new System.Windows.Forms.ToolStripButton();
            this.groupByClassNameButton = new System.Windows.Forms.ToolStripButton();
            this.splitContainerHotspots = new System.Windows.Forms.SplitContainer();
            this.detailsExpandCollapsePanel = new MakarovDev.ExpandCollapsePanel.ExpandCollapsePanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.detailTabs = new StyledTabControl();
            this.tabPageCaller = new System.Windows.Forms.TabPage();
            this.tabPageCallee = new System.Windows.Forms.TabPage();
            this.tabPageContributors = new System.Windows.Forms.TabPage();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components7);
            this.contextMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.optimizeRecordingFilterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.toolStripPerformanceEvents.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerHotspots)).BeginInit();
            this.splitContainerHotspots.Panel1.SuspendLayout();
            this.splitContainerHotspots.Panel2.SuspendLayout();
            this.splitContainerHotspots.SuspendLayout();
            this.detailsExpandCollapsePanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.detailTabs.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.icons.TransparentColor = System.Drawing.Color.White;
            this.icons.Images.SetKeyName(0, "RTA_backtrace_edit.bmp");
            this.icons.Images.SetKeyName(1, "RTA_downtrace_edit.bmp");
            this.icons.Images.SetKeyName(2, "RTA_backtrace_edit.png");
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.panel2);
            this.toolStripContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(935, 275);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Margin = new System.Windows.Forms.Padding(4);
            this.toolStripContainer.Name = "toolStripContainer1";
            this.toolStripContainer.Size = new System.Drawing.Size(935, 300);
            this.toolStripContainer.TabIndex = 0;
            this.toolStripContainer.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripPerformanceEvents);
            this.toolStripContainer.TopToolStripPanel.Margin = new System.Windows.Forms.Padding(3);
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(935, 275);
            this.panel2.TabIndex = 0;
            this.panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.HandlePaint);
            // 
            // toolStripPerformanceEvents
            // 
            this.toolStripPerformanceEvents.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.toolStripPerformanceEvents.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripPerformanceEvents.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripPerformanceEvents.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterLabel,
            this.filterTextBox,
            this.instantFilterButton,
            this.firstSeparator,
            this.focusLabel,
            this.focusTextBox,
            this.applyFocusButton,
            this.secondSeparator,
            this.groupByLabel,
            this.groupByNamespaceButton,
            this.groupByClassNameButton});
            this.toolStripPerformanceEvents.Location = new System.Drawing.Point(0, 0);
            this.toolStripPerformanceEvents.Name = "toolStripPerformanceEvents";
            this.toolStripPerformanceEvents.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStripPerformanceEvents.Size = new System.Drawing.Size(935, 25);
            this.toolStripPerformanceEvents.Stretch = true;
            this.toolStripPerformanceEvents.TabIndex = 2;
            // 
            // toolStripLabel15
            // 
            this.filterLabel.Name = "toolStripLabel15";
            this.filterLabel.Size = new System.Drawing.Size(36, 22);
            this.filterLabel.Text = "Filter:";
            // 
            // toolStripTextBoxFilterPerformanceEvents
            // 
            this.filterTextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.filterTextBox.Name = "toolStripTextBoxFilterPerformanceEvents";
            this.filterTextBox.Size = new System.Drawing.Size(250, 25);
            this.filterTextBox.TextChanged += new System.EventHandler(this.OnFilterTextChanged);
            // 
            // toolStripButtonPerformanceEventsInstantFilter
            // 
            this.instantFilterButton.CheckOnClick = true;
            this.instantFilterButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.instantFilterButton.Image = ImageResources.Search;
            this.instantFilterButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.instantFilterButton.Name = "toolStripButtonPerformanceEventsInstantFilter";
            this.instantFilterButton.Size = new System.Drawing.Size(23, 22);
            this.instantFilterButton.Text = "Instant Search";
            // 
            // toolStripSeparator1
            // 
            this.firstSeparator.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.firstSeparator.Name = "toolStripSeparator1";
            this.firstSeparator.Size = new System.Drawing.Size(6, 25);
            this.firstSeparator.Visible = false;
            // 
            // toolStripLabel16
            // 
            this.focusLabel.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.focusLabel.Name = "toolStripLabel16";
            this.focusLabel.Size = new System.Drawing.Size(41, 22);
            this.focusLabel.Text = "Focus:";
            this.focusLabel.ToolTipText = "Set focus to simplify the performance analysis, e.g. focus on your application na" +
    "mespace: MyCompany.*";
            // 
            // toolStripTextBoxPerformanceFocus
            // 
            this.focusTextBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.focusTextBox.Name = "toolStripTextBoxPerformanceFocus";
            this.focusTextBox.Size = new System.Drawing.Size(200, 25);
            this.focusTextBox.ToolTipText = "Set focus to compact callstacks, e.g. focus on your application namespace\r\nMyComp" +
    "any.*";
            // 
            // toolStripButtonPerformanceFocusApply
            // 
            this.applyFocusButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.applyFocusButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPerformanceFocusApply.Image")));
            this.applyFocusButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.applyFocusButton.Name = "toolStripButtonPerformanceFocusApply";
            this.applyFocusButton.Size = new System.Drawing.Size(23, 22);
            this.applyFocusButton.Text = "Apply Focus";
            this.applyFocusButton.Click += new System.EventHandler(this.OnFocusTextChanged);
            // 
            // toolStripSeparator2
            // 
            this.secondSeparator.Name = "toolStripSeparator2";
            this.secondSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.groupByLabel.Name = "toolStripLabel1";
            this.groupByLabel.Size = new System.Drawing.Size(59, 22);
            this.groupByLabel.Text = "Group By:";
            // 
            // toolStripButtonPerformanceContributorsGroupByNamespace
            // 
            this.groupByNamespaceButton.CheckOnClick = true;
            this.groupByNamespaceButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.groupByNamespaceButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPerformanceContributorsGroupByNamespace.Image")));
            this.groupByNamespaceButton.ImageTransparentColor = System.Drawing.Color.White;
            this.groupByNamespaceButton.Name = "toolStripButtonPerformanceContributorsGroupByNamespace";
            this.groupByNamespaceButton.Size = new System.Drawing.Size(23, 22);
            this.groupByNamespaceButton.Text = "Group By Namespace";
            this.groupByNamespaceButton.CheckedChanged += new System.EventHandler(this.OnShowOwnTimeChanged);
            // 
            // toolStripButtonPerformanceContribsGroupByClassName
            // 
            this.groupByClassNameButton.CheckOnClick = true;
            this.groupByClassNameButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.groupByClassNameButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPerformanceContribsGroupByClassName.Image")));
            this.groupByClassNameButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.groupByClassNameButton.Name = "toolStripButtonPerformanceContribsGroupByClassName";
            this.groupByClassNameButton.Size = new System.Drawing.Size(23, 22);
            this.groupByClassNameButton.Text = "Group By ClassName";
            this.groupByClassNameButton.CheckedChanged += new System.EventHandler(this.OnShowRecursiveChanged);
            // 
            // splitContainerHotspots
            // 
            this.splitContainerHotspots.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerHotspots.Location = new System.Drawing.Point(10, 0);
            this.splitContainerHotspots.Name = "splitContainerHotspots";
            this.splitContainerHotspots.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerHotspots.Panel1
            // 
            this.splitContainerHotspots.Panel1.Controls.Add(this.toolStripContainer);
            // 
            // splitContainerHotspots.Panel2
            // 
            this.splitContainerHotspots.Panel2.Controls.Add(this.detailsExpandCollapsePanel);
            this.splitContainerHotspots.Panel2.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.splitContainerHotspots.Panel2MinSize = 45;
            this.splitContainerHotspots.Size = new System.Drawing.Size(935, 600);
            this.splitContainerHotspots.SplitterDistance = 300;
            this.splitContainerHotspots.TabIndex = 0;
            // 
            // detailsExpandCollapsePanel
            // 
            this.detailsExpandCollapsePanel.ButtonSize = MakarovDev.ExpandCollapsePanel.ExpandCollapseButton.ExpandButtonSize.Small;
            this.detailsExpandCollapsePanel.ButtonStyle = MakarovDev.ExpandCollapsePanel.ExpandCollapseButton.ExpandButtonStyle.Expand;
            this.detailsExpandCollapsePanel.Controls.Add(this.panel1);
            this.detailsExpandCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailsExpandCollapsePanel.ExpandedHeight = 0;
            this.detailsExpandCollapsePanel.IsExpanded = true;
            this.detailsExpandCollapsePanel.Location = new System.Drawing.Point(0, 5);
            this.detailsExpandCollapsePanel.Name = "detailsExpandCollapsePanel";
            this.detailsExpandCollapsePanel.Size = new System.Drawing.Size(935, 291);
            this.detailsExpandCollapsePanel.TabIndex = 0;
            this.detailsExpandCollapsePanel.Text = "Details";
            this.detailsExpandCollapsePanel.UseAnimation = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.detailTabs);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 45, 0, 0);
            this.panel1.Size = new System.Drawing.Size(935, 291);
            this.panel1.TabIndex = 0;
            // 
            // customTabControlEx1
            // 
            this.detailTabs.Controls.Add(this.tabPageCaller);
            this.detailTabs.Controls.Add(this.tabPageCallee);
            this.detailTabs.Controls.Add(this.tabPageContributors);
            this.detailTabs.DisplayStyle = System.Windows.Forms.TabStyle.Dotnet;
            this.detailTabs.DisplayStyleProvider.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.detailTabs.DisplayStyleProvider.BorderColorHot = System.Drawing.SystemColors.ControlDark;
            this.detailTabs.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(((int) (((byte) (127)))), ((int) (((byte) (157)))), ((int) (((byte) (185)))));
            this.detailTabs.DisplayStyleProvider.CloserColor = System.Drawing.Color.DarkGray;
            this.detailTabs.DisplayStyleProvider.CloserColorActive = System.Drawing.Color.White;
            this.detailTabs.DisplayStyleProvider.FocusTrack = false;
            this.detailTabs.DisplayStyleProvider.HotTrack = true;
            this.detailTabs.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.detailTabs.DisplayStyleProvider.Opacity = 1F;
            this.detailTabs.DisplayStyleProvider.Overlap = 16;
            this.detailTabs.DisplayStyleProvider.Padding = new System.Drawing.Point(7, 5);
            this.detailTabs.DisplayStyleProvider.Radius = 16;
            this.detailTabs.DisplayStyleProvider.ShowTabCloser = false;
            this.detailTabs.DisplayStyleProvider.TextColor = System.Drawing.SystemColors.ControlText;
            this.detailTabs.DisplayStyleProvider.TextColorDisabled = System.Drawing.SystemColors.ControlDark;
            this.detailTabs.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            this.detailTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailTabs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.detailTabs.HotTrack = true;
            this.detailTabs.ImageList = this.icons;
            this.detailTabs.Location = new System.Drawing.Point(0, 45);
            this.detailTabs.Margin = new System.Windows.Forms.Padding(3, 45, 3, 3);
            this.detailTabs.Name = "customTabControlEx1";
            this.detailTabs.SelectedIndex = 0;
            this.detailTabs.Size = new System.Drawing.Size(935, 246);
            this.detailTabs.TabIndex = 1;
            // 
            // tabPageCaller
            // 
            this.tabPageCaller.ImageIndex = 0;
            this.tabPageCaller.Location = new System.Drawing.Point(4, 28);
            this.tabPageCaller.Name = "tabPageCaller";
            this.tabPageCaller.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCaller.Size = new System.Drawing.Size(927, 214);
            this.tabPageCaller.TabIndex = 0;
            this.tabPageCaller.Text = "Caller";
            this.tabPageCaller.UseVisualStyleBackColor = true;
            // 
            // tabPageCallee
            // 
            this.tabPageCallee.ImageIndex = 1;
            this.tabPageCallee.Location = new System.Drawing.Point(4, 28);
            this.tabPageCallee.Name = "tabPageCallee";
            this.tabPageCallee.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCallee.Size = new System.Drawing.Size(927, 214);
            this.tabPageCallee.TabIndex = 1;
            this.tabPageCallee.Text = "Callee";
            this.tabPageCallee.UseVisualStyleBackColor = true;
            // 
            // tabPageContributors
            // 
            this.tabPageContributors.Location = new System.Drawing.Point(4, 28);
            this.tabPageContributors.Name = "tabPageContributors";
            this.tabPageContributors.Size = new System.Drawing.Size(927, 214);
            this.tabPageContributors.TabIndex = 3;
            this.tabPageContributors.Text = "Contributors";
            this.tabPageContributors.UseVisualStyleBackColor = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextMenuSeparator,
            this.optimizeRecordingFilterMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip1";
            this.contextMenuStrip.Size = new System.Drawing.Size(209, 32);
            // 
            // toolStripMenuItem1
            // 
            this.contextMenuSeparator.Name = "toolStripMenuItem1";
            this.contextMenuSeparator.Size = new System.Drawing.Size(205, 6);
            // 
            // optimizeRecordingFilterToolStripMenuItem
            // 
            this.optimizeRecordingFilterMenuItem.Name = "optimizeRecordingFilterToolStripMenuItem";
            this.optimizeRecordingFilterMenuItem.Size = new System.Drawing.Size(208, 22);
            this.optimizeRecordingFilterMenuItem.Text = "Optimize Recording Filter";
            this.optimizeRecordingFilterMenuItem.Click += new System.EventHandler(this.OnRecordingChanged);
            // 
            // PerformanceHotspotsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerHotspots);
            this.Name = "PerformanceHotspotsControl";
            this.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Size = new System.Drawing.Size(945, 600);
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.toolStripPerformanceEvents.ResumeLayout(false);
            this.toolStripPerformanceEvents.PerformLayout();
            this.splitContainerHotspots.Panel1.ResumeLayout(false);
            this.splitContainerHotspots.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerHotspots)).EndInit();
            this.splitContainerHotspots.ResumeLayout(false);
            this.detailsExpandCollapsePanel.ResumeLayout(false);
            this.detailsExpandCollapsePanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.detailTabs.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
