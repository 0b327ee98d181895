namespace Analysis
{
    sealed partial class PerformanceCallTreeControl2
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PerformanceCallTreeControl2));
            this.panelPerformance = new System.Windows.Forms.Panel();
            this.splitContainerPerformance = new System.Windows.Forms.SplitContainer();
            this.toolStripContainerPerformanceCallTree = new System.Windows.Forms.ToolStripContainer();
            this.toolStripPerformanceEvents = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel15 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBoxFilterPerformanceEvents = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonPerformanceEventsInstantFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonShowCallContributors = new System.Windows.Forms.ToolStripButton();
            this.contributorsExpandCollapsePanel = new MakarovDev.ExpandCollapsePanel.ExpandCollapsePanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelPerformance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPerformance)).BeginInit();
            this.splitContainerPerformance.Panel1.SuspendLayout();
            this.splitContainerPerformance.Panel2.SuspendLayout();
            this.splitContainerPerformance.SuspendLayout();
            this.toolStripContainerPerformanceCallTree.TopToolStripPanel.SuspendLayout();
            this.toolStripContainerPerformanceCallTree.SuspendLayout();
            this.toolStripPerformanceEvents.SuspendLayout();
            this.contributorsExpandCollapsePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // icons
            // 
            this.icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.icons.Images.SetKeyName(0, "");
            this.icons.Images.SetKeyName(1, "");
            this.icons.Images.SetKeyName(2, "");
            this.icons.Images.SetKeyName(3, "");
            this.icons.Images.SetKeyName(4, "");
            this.icons.Images.SetKeyName(5, "");
            this.icons.Images.SetKeyName(6, "");
            this.icons.Images.SetKeyName(7, "");
            this.icons.Images.SetKeyName(8, "");
            this.icons.Images.SetKeyName(9, "");
            this.icons.Images.SetKeyName(10, "");
            this.icons.Images.SetKeyName(11, "");
            this.icons.Images.SetKeyName(12, "");
            this.icons.Images.SetKeyName(13, "");
            this.icons.Images.SetKeyName(14, "");
            this.icons.Images.SetKeyName(15, "");
            this.icons.Images.SetKeyName(16, "");
            this.icons.Images.SetKeyName(17, "");
            this.icons.Images.SetKeyName(18, "");
            // 
            // panelPerformance
            // 
            this.panelPerformance.Controls.Add(this.splitContainerPerformance);
            this.panelPerformance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPerformance.Location = new System.Drawing.Point(0, 0);
            this.panelPerformance.Margin = new System.Windows.Forms.Padding(0);
            this.panelPerformance.Name = "panelPerformance";
            this.panelPerformance.Size = new System.Drawing.Size(759, 600);
            this.panelPerformance.TabIndex = 2;
            // 
            // splitContainerPerformance
            // 
            this.splitContainerPerformance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerPerformance.Location = new System.Drawing.Point(0, 0);
            this.splitContainerPerformance.Name = "splitContainerPerformance";
            this.splitContainerPerformance.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerPerformance.Panel1
            // 
            this.splitContainerPerformance.Panel1.Controls.Add(this.toolStripContainerPerformanceCallTree);
            // 
            // splitContainerPerformance.Panel2
            // 
            this.splitContainerPerformance.Panel2.Controls.Add(this.contributorsExpandCollapsePanel);
            this.splitContainerPerformance.Panel2MinSize = 45;
            this.splitContainerPerformance.Size = new System.Drawing.Size(759, 600);
            this.splitContainerPerformance.SplitterDistance = 300;
            this.splitContainerPerformance.SplitterWidth = 5;
            this.splitContainerPerformance.TabIndex = 0;
            // 
            // toolStripContainerPerformanceCallTree
            // 
            // 
            // toolStripContainerPerformanceCallTree.ContentPanel
            // 
            this.toolStripContainerPerformanceCallTree.ContentPanel.Size = new System.Drawing.Size(759, 275);
            this.toolStripContainerPerformanceCallTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainerPerformanceCallTree.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainerPerformanceCallTree.Name = "toolStripContainerPerformanceCallTree";
            this.toolStripContainerPerformanceCallTree.Size = new System.Drawing.Size(759, 300);
            this.toolStripContainerPerformanceCallTree.TabIndex = 2;
            this.toolStripContainerPerformanceCallTree.Text = "toolStripContainer1";
            // 
            // toolStripContainerPerformanceCallTree.TopToolStripPanel
            // 
            this.toolStripContainerPerformanceCallTree.TopToolStripPanel.Controls.Add(this.toolStripPerformanceEvents);
            // 
            // toolStripPerformanceEvents
            // 
            this.toolStripPerformanceEvents.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStripPerformanceEvents.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripPerformanceEvents.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripPerformanceEvents.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel15,
            this.toolStripTextBoxFilterPerformanceEvents,
            this.toolStripButtonPerformanceEventsInstantFilter,
            this.toolStripSeparator23,
            this.toolStripButtonShowCallContributors});
            this.toolStripPerformanceEvents.Location = new System.Drawing.Point(0, 0);
            this.toolStripPerformanceEvents.Name = "toolStripPerformanceEvents";
            this.toolStripPerformanceEvents.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStripPerformanceEvents.Size = new System.Drawing.Size(759, 25);
            this.toolStripPerformanceEvents.Stretch = true;
            this.toolStripPerformanceEvents.TabIndex = 1;
            // 
            // toolStripLabel15
            // 
            this.toolStripLabel15.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripLabel15.Name = "toolStripLabel15";
            this.toolStripLabel15.Size = new System.Drawing.Size(36, 25);
            this.toolStripLabel15.Text = "Filter:";
            // 
            // toolStripTextBoxFilterPerformanceEvents
            // 
            this.toolStripTextBoxFilterPerformanceEvents.Name = "toolStripTextBoxFilterPerformanceEvents";
            this.toolStripTextBoxFilterPerformanceEvents.Size = new System.Drawing.Size(250, 25);
            this.toolStripTextBoxFilterPerformanceEvents.TextChanged += new System.EventHandler(this.comboBox1_TextChanged);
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
            // toolStripSeparator23
            // 
            this.toolStripSeparator23.Name = "toolStripSeparator23";
            this.toolStripSeparator23.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonShowCallContributors
            // 
            this.toolStripButtonShowCallContributors.Image = ImageResources.callcontribution;
            this.toolStripButtonShowCallContributors.Margin = new System.Windows.Forms.Padding(20, 1, 0, 2);
            this.toolStripButtonShowCallContributors.Name = "toolStripButtonShowCallContributors";
            this.toolStripButtonShowCallContributors.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonShowCallContributors.ToolTipText = "Show Call Contribution";
            this.toolStripButtonShowCallContributors.Click += new System.EventHandler(this.toolStripButtonShowCallContributors_Click);
            // 
            // contributorsExpandCollapsePanel
            // 
            this.contributorsExpandCollapsePanel.ButtonSize = MakarovDev.ExpandCollapsePanel.ExpandCollapseButton.ExpandButtonSize.Small;
            this.contributorsExpandCollapsePanel.ButtonStyle = (MakarovDev.ExpandCollapsePanel.ExpandCollapseButton.ExpandButtonStyle)1;
            this.contributorsExpandCollapsePanel.Controls.Add(this.panel1);
            this.contributorsExpandCollapsePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contributorsExpandCollapsePanel.ExpandedHeight = 0;
            this.contributorsExpandCollapsePanel.IsExpanded = true;
            this.contributorsExpandCollapsePanel.Location = new System.Drawing.Point(0, 0);
            this.contributorsExpandCollapsePanel.Name = "contributorsExpandCollapsePanel";
            this.contributorsExpandCollapsePanel.Size = new System.Drawing.Size(759, 295);
            this.contributorsExpandCollapsePanel.TabIndex = 0;
            this.contributorsExpandCollapsePanel.Text = "Contributors";
            this.contributorsExpandCollapsePanel.UseAnimation = false;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 45, 0, 0);
            this.panel1.Size = new System.Drawing.Size(759, 295);
            this.panel1.TabIndex = 1;
            // 
            // PerformanceCallTreeControl2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelPerformance);
            this.Name = "PerformanceCallTreeControl";
            this.Size = new System.Drawing.Size(759, 600);
            this.panelPerformance.ResumeLayout(false);
            this.splitContainerPerformance.Panel1.ResumeLayout(false);
            this.splitContainerPerformance.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPerformance)).EndInit();
            this.splitContainerPerformance.ResumeLayout(false);
            this.toolStripContainerPerformanceCallTree.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainerPerformanceCallTree.TopToolStripPanel.PerformLayout();
            this.toolStripContainerPerformanceCallTree.ResumeLayout(false);
            this.toolStripContainerPerformanceCallTree.PerformLayout();
            this.toolStripPerformanceEvents.ResumeLayout(false);
            this.toolStripPerformanceEvents.PerformLayout();
            this.contributorsExpandCollapsePanel.ResumeLayout(false);
            this.contributorsExpandCollapsePanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelPerformance;
        private System.Windows.Forms.SplitContainer splitContainerPerformance;
        private System.Windows.Forms.ToolStripContainer toolStripContainerPerformanceCallTree;
        private System.Windows.Forms.ToolStrip toolStripPerformanceEvents;
        private System.Windows.Forms.ToolStripLabel toolStripLabel15;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxFilterPerformanceEvents;
        private System.Windows.Forms.ToolStripButton toolStripButtonPerformanceEventsInstantFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator23;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowCallContributors;
        private MakarovDev.ExpandCollapsePanel.ExpandCollapsePanel contributorsExpandCollapsePanel;
        private System.Windows.Forms.Panel panel1;
    }
}
