#region

using System;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace Analysis
{
    partial class PerformanceHotspotsControl
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerformanceHotspotsControl));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolStripPerformanceEvents = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel15 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBoxFilterPerformanceEvents = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonPerformanceEventsInstantFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel16 = new System.Windows.Forms.ToolStripLabel();
            this.toolstripTextBoxPerformanceFocus = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonPerformanceFocusApply = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonPerformanceContributorsGroupByNamespace = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPerformanceContribsGroupByClassName = new System.Windows.Forms.ToolStripButton();
            this.splitContainerHotspots = new System.Windows.Forms.SplitContainer();
            this.m_expandCollapsePanelDetails = new MakarovDev.ExpandCollapsePanel.ExpandCollapsePanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.customTabControlEx1 = new StyledTabControl();
            this.tabPageCaller = new System.Windows.Forms.TabPage();
            this.tabPageCallee = new System.Windows.Forms.TabPage();
            this.tabPageContributors = new System.Windows.Forms.TabPage();
            this.tabPageTimeline = new System.Windows.Forms.TabPage();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStripPerformanceEvents.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerHotspots)).BeginInit();
            this.splitContainerHotspots.Panel1.SuspendLayout();
            this.splitContainerHotspots.Panel2.SuspendLayout();
            this.splitContainerHotspots.SuspendLayout();
            this.m_expandCollapsePanelDetails.SuspendLayout();
            this.panel1.SuspendLayout();
            this.customTabControlEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            this.imageList1.Images.SetKeyName(0, "RTA_backtrace_edit.bmp");
            this.imageList1.Images.SetKeyName(1, "RTA_downtrace_edit.bmp");
            this.imageList1.Images.SetKeyName(2, "RTA_backtrace_edit.png");
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.panel2);
            this.toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(935, 275);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(935, 300);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripPerformanceEvents);
            this.toolStripContainer1.TopToolStripPanel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(935, 275);
            this.panel2.TabIndex = 0;
            // 
            // toolStripPerformanceEvents
            // 
            this.toolStripPerformanceEvents.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStripPerformanceEvents.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripPerformanceEvents.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripPerformanceEvents.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel15,
            this.toolStripTextBoxFilterPerformanceEvents,
            this.toolStripButtonPerformanceEventsInstantFilter,
            this.toolStripSeparator1,
            this.toolStripLabel16,
            this.toolstripTextBoxPerformanceFocus,
            this.toolStripButtonPerformanceFocusApply,
            this.toolStripSeparator2,
            this.toolStripLabel1,
            this.toolStripButtonPerformanceContributorsGroupByNamespace,
            this.toolStripButtonPerformanceContribsGroupByClassName});
            this.toolStripPerformanceEvents.Location = new System.Drawing.Point(0, 0);
            this.toolStripPerformanceEvents.Name = "toolStripPerformanceEvents";
            this.toolStripPerformanceEvents.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStripPerformanceEvents.Size = new System.Drawing.Size(935, 25);
            this.toolStripPerformanceEvents.Stretch = true;
            this.toolStripPerformanceEvents.TabIndex = 2;
            // 
            // toolStripLabel15
            // 
            this.toolStripLabel15.Name = "toolStripLabel15";
            this.toolStripLabel15.Size = new System.Drawing.Size(36, 22);
            this.toolStripLabel15.Text = "Filter:";
            // 
            // toolStripTextBoxFilterPerformanceEvents
            // 
            this.toolStripTextBoxFilterPerformanceEvents.Name = "toolStripTextBoxFilterPerformanceEvents";
            this.toolStripTextBoxFilterPerformanceEvents.Size = new System.Drawing.Size(250, 25);
            this.toolStripTextBoxFilterPerformanceEvents.TextChanged += new System.EventHandler(this.OnPerformanceFilterInstantChange);
            // 
            // toolStripButtonPerformanceEventsInstantFilter
            // 
            this.toolStripButtonPerformanceEventsInstantFilter.CheckOnClick = true;
            this.toolStripButtonPerformanceEventsInstantFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPerformanceEventsInstantFilter.Image = ImageResources.Search;
            this.toolStripButtonPerformanceEventsInstantFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPerformanceEventsInstantFilter.Name = "toolStripButtonPerformanceEventsInstantFilter";
            this.toolStripButtonPerformanceEventsInstantFilter.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPerformanceEventsInstantFilter.Text = "Instant Search";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel16
            // 
            this.toolStripLabel16.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.toolStripLabel16.Name = "toolStripLabel16";
            this.toolStripLabel16.Size = new System.Drawing.Size(41, 22);
            this.toolStripLabel16.Text = "Focus:";
            this.toolStripLabel16.ToolTipText = "Set focus to simplify performance analysis, e.g. focus on your application namespace MyCompany.*";
            // 
            // toolstripTextBoxPerformanceFocus
            // 
            this.toolstripTextBoxPerformanceFocus.Name = "toolStripTextBoxPerformanceFocus";
            this.toolstripTextBoxPerformanceFocus.Size = new System.Drawing.Size(200, 25);
            this.toolstripTextBoxPerformanceFocus.ToolTipText = "Set focus to simplify performance analysis, e.g. focus on your application namesp" +
    "ace\r\nMyCompany.*";
            // 
            // toolStripButtonPerformanceFocusApply
            // 
            this.toolStripButtonPerformanceFocusApply.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPerformanceFocusApply.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPerformanceFocusApply.Image")));
            this.toolStripButtonPerformanceFocusApply.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPerformanceFocusApply.Name = "toolStripButtonPerformanceFocusApply";
            this.toolStripButtonPerformanceFocusApply.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPerformanceFocusApply.Text = "Apply Focus";
            this.toolStripButtonPerformanceFocusApply.Click += new System.EventHandler(this.OnFilterApplied);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(59, 22);
            this.toolStripLabel1.Text = "Group By:";
            // 
            // toolStripButtonPerformanceContributorsGroupByNamespace
            // 
            this.toolStripButtonPerformanceContributorsGroupByNamespace.CheckOnClick = true;
            this.toolStripButtonPerformanceContributorsGroupByNamespace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPerformanceContributorsGroupByNamespace.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPerformanceContributorsGroupByNamespace.Image")));
            this.toolStripButtonPerformanceContributorsGroupByNamespace.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonPerformanceContributorsGroupByNamespace.Name = "toolStripButtonPerformanceContributorsGroupByNamespace";
            this.toolStripButtonPerformanceContributorsGroupByNamespace.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPerformanceContributorsGroupByNamespace.Text = "Group By Namespace";
            this.toolStripButtonPerformanceContributorsGroupByNamespace.CheckedChanged += new System.EventHandler(this.OnPerformanceContributorsGroupByNamespace);
            // 
            // toolStripButtonPerformanceContribsGroupByClassName
            // 
            this.toolStripButtonPerformanceContribsGroupByClassName.CheckOnClick = true;
            this.toolStripButtonPerformanceContribsGroupByClassName.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPerformanceContribsGroupByClassName.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPerformanceContribsGroupByClassName.Image")));
            this.toolStripButtonPerformanceContribsGroupByClassName.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPerformanceContribsGroupByClassName.Name = "toolStripButtonPerformanceContribsGroupByClassName";
            this.toolStripButtonPerformanceContribsGroupByClassName.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPerformanceContribsGroupByClassName.Text = "Group By ClassName";
            this.toolStripButtonPerformanceContribsGroupByClassName.CheckedChanged += new System.EventHandler(this.OnPerformanceContributorGroupByClassName);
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
            this.splitContainerHotspots.Panel1.Controls.Add(this.toolStripContainer1);
            // 
            // splitContainerHotspots.Panel2
            // 
            this.splitContainerHotspots.Panel2.Controls.Add(this.m_expandCollapsePanelDetails);
            this.splitContainerHotspots.Panel2MinSize = 45;
            this.splitContainerHotspots.Size = new System.Drawing.Size(935, 600);
            this.splitContainerHotspots.SplitterDistance = 300;
            this.splitContainerHotspots.TabIndex = 0;
            // 
            // m_expandCollapsePanelDetails
            // 
            this.m_expandCollapsePanelDetails.ButtonSize = MakarovDev.ExpandCollapsePanel.ExpandCollapseButton.ExpandButtonSize.Default;
            this.m_expandCollapsePanelDetails.ButtonStyle = MakarovDev.ExpandCollapsePanel.ExpandCollapseButton.ExpandButtonStyle.Stripper;
            this.m_expandCollapsePanelDetails.Controls.Add(this.panel1);
            this.m_expandCollapsePanelDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_expandCollapsePanelDetails.ExpandedHeight = 0;
            this.m_expandCollapsePanelDetails.IsExpanded = true;
            this.m_expandCollapsePanelDetails.Location = new System.Drawing.Point(0, 0);
            this.m_expandCollapsePanelDetails.Name = "detailsExpandCollapsePanel";
            this.m_expandCollapsePanelDetails.Size = new System.Drawing.Size(935, 296);
            this.m_expandCollapsePanelDetails.TabIndex = 0;
            this.m_expandCollapsePanelDetails.Text = "Details";
            this.m_expandCollapsePanelDetails.UseAnimation = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.customTabControlEx1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 45, 0, 0);
            this.panel1.Size = new System.Drawing.Size(935, 296);
            this.panel1.TabIndex = 0;
            // 
            // customTabControlEx1
            // 
            this.customTabControlEx1.Controls.Add(this.tabPageCaller);
            this.customTabControlEx1.Controls.Add(this.tabPageCallee);
            this.customTabControlEx1.Controls.Add(this.tabPageContributors);
            this.customTabControlEx1.Controls.Add(this.tabPageTimeline);
            this.customTabControlEx1.DisplayStyle = System.Windows.Forms.TabStyle.Chrome;
            this.customTabControlEx1.DisplayStyleProvider.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.customTabControlEx1.DisplayStyleProvider.BorderColorHot = System.Drawing.SystemColors.ControlDark;
            this.customTabControlEx1.DisplayStyleProvider.BorderColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.customTabControlEx1.DisplayStyleProvider.CloserColor = System.Drawing.Color.DarkGray;
            this.customTabControlEx1.DisplayStyleProvider.CloserColorActive = System.Drawing.Color.White;
            this.customTabControlEx1.DisplayStyleProvider.FocusTrack = false;
            this.customTabControlEx1.DisplayStyleProvider.HotTrack = true;
            this.customTabControlEx1.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.customTabControlEx1.DisplayStyleProvider.Opacity = 1F;
            this.customTabControlEx1.DisplayStyleProvider.Overlap = 16;
            this.customTabControlEx1.DisplayStyleProvider.Padding = new System.Drawing.Point(7, 5);
            this.customTabControlEx1.DisplayStyleProvider.Radius = 16;
            this.customTabControlEx1.DisplayStyleProvider.ShowTabCloser = false;
            this.customTabControlEx1.DisplayStyleProvider.TextColor = System.Drawing.SystemColors.ControlText;
            this.customTabControlEx1.DisplayStyleProvider.TextColorDisabled = System.Drawing.SystemColors.ControlDark;
            this.customTabControlEx1.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            this.customTabControlEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customTabControlEx1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.customTabControlEx1.HotTrack = true;
            this.customTabControlEx1.ImageList = this.imageList1;
            this.customTabControlEx1.Location = new System.Drawing.Point(0, 45);
            this.customTabControlEx1.Margin = new System.Windows.Forms.Padding(3, 45, 3, 3);
            this.customTabControlEx1.Name = "customTabControlEx1";
            this.customTabControlEx1.SelectedIndex = 0;
            this.customTabControlEx1.Size = new System.Drawing.Size(935, 251);
            this.customTabControlEx1.TabIndex = 1;
            // 
            // tabPageCaller
            // 
            this.tabPageCaller.ImageIndex = 0;
            this.tabPageCaller.Location = new System.Drawing.Point(4, 28);
            this.tabPageCaller.Name = "tabPageCaller";
            this.tabPageCaller.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCaller.Size = new System.Drawing.Size(927, 219);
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
            this.tabPageCallee.Size = new System.Drawing.Size(937, 219);
            this.tabPageCallee.TabIndex = 1;
            this.tabPageCallee.Text = "Callee";
            this.tabPageCallee.UseVisualStyleBackColor = true;
            // 
            // tabPageContributors
            // 
            this.tabPageContributors.Location = new System.Drawing.Point(4, 28);
            this.tabPageContributors.Name = "tabPageContributors";
            this.tabPageContributors.Size = new System.Drawing.Size(937, 219);
            this.tabPageContributors.TabIndex = 3;
            this.tabPageContributors.Text = "Contributors";
            this.tabPageContributors.UseVisualStyleBackColor = true;
            // 
            // tabPageTimeline
            // 
            this.tabPageTimeline.Location = new System.Drawing.Point(4, 28);
            this.tabPageTimeline.Name = "tabPageTimeline";
            this.tabPageTimeline.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTimeline.Size = new System.Drawing.Size(937, 219);
            this.tabPageTimeline.TabIndex = 2;
            this.tabPageTimeline.Text = "Timeline";
            this.tabPageTimeline.UseVisualStyleBackColor = true;
            // 
            // PerformanceHotspotsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerHotspots);
            this.Name = "PerformanceHotspotsControl";
            this.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Size = new System.Drawing.Size(945, 600);
            this.Controls.SetChildIndex(this.splitContainerHotspots, 0);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStripPerformanceEvents.ResumeLayout(false);
            this.toolStripPerformanceEvents.PerformLayout();
            this.splitContainerHotspots.Panel1.ResumeLayout(false);
            this.splitContainerHotspots.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerHotspots)).EndInit();
            this.splitContainerHotspots.ResumeLayout(false);
            this.m_expandCollapsePanelDetails.ResumeLayout(false);
            this.m_expandCollapsePanelDetails.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.customTabControlEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code

        #region Fields

        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private SplitContainer splitContainerHotspots;
        private MakarovDev.ExpandCollapsePanel.ExpandCollapsePanel m_expandCollapsePanelDetails;
        private Panel panel1;
        private StyledTabControl customTabControlEx1;
        private TabPage tabPageCaller;
        private TabPage tabPageCallee;
        private TabPage tabPageContributors;
        private TabPage tabPageTimeline;
        private ToolStrip toolStripPerformanceEvents;
        private ToolStripLabel toolStripLabel15;
        private ToolStripTextBox toolStripTextBoxFilterPerformanceEvents;
        private ToolStripButton toolStripButtonPerformanceEventsInstantFilter;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel toolStripLabel16;
        private ToolStripTextBox toolstripTextBoxPerformanceFocus;
        private ToolStripButton toolStripButtonPerformanceFocusApply;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton toolStripButtonPerformanceContributorsGroupByNamespace;
        private ToolStripButton toolStripButtonPerformanceContribsGroupByClassName;
        private Panel panel2;

        #endregion Fields
    }
}
