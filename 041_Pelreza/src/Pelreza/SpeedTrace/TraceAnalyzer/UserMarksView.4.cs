/*
 * Builds the view's toolbar, a chart with a viewport control beneath it, and two context menus,
 * and wires button and menu clicks to handlers.
 */
using System;
using System.Windows.Forms;

using TraceViewer;

using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class UserMarksView : DockContent, ITraceView, IClearable
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserMarksView));
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.renameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tenthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ninthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.chartPanel = new System.Windows.Forms.Panel();
            this.chartViewer = new ChartDirector.WinChartViewer();
            this.overviewViewer = new ChartDirector.WinViewPortControl(this.components);
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.autoFitButton = new System.Windows.Forms.ToolStripButton();
            this.zoomModeButton = new System.Windows.Forms.ToolStripButton();
            this.refreshButton = new System.Windows.Forms.ToolStripButton();
            this.panButton = new System.Windows.Forms.ToolStripButton();
            this.autoRefreshButton = new System.Windows.Forms.ToolStripButton();
            this.thirdSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.markButton = new System.Windows.Forms.ToolStripButton();
            this.fourthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.trackButton = new System.Windows.Forms.ToolStripButton();
            this.fifthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.intervalLabel = new System.Windows.Forms.ToolStripLabel();
            this.rangeComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.seventhSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.comboLabel = new System.Windows.Forms.ToolStripLabel();
            this.intervalComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.endColumn = new Infralution.Controls.VirtualTree.Column();
            this.commentColumn = new Infralution.Controls.VirtualTree.Column();
            this.startColumn = new Infralution.Controls.VirtualTree.Column();
            this.markColumn = new Infralution.Controls.VirtualTree.Column();
            this.valueColumn = new Infralution.Controls.VirtualTree.Column();
            this.typeColumn = new Infralution.Controls.VirtualTree.Column();
            this.nameColumn = new Infralution.Controls.VirtualTree.Column();
            this.inputErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.durationColumn = new Infralution.Controls.VirtualTree.Column();
            this.chartContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allMarksMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sixthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.sortMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomOutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firstSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.pasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomInMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secondSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eleventhSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.moveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eighthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.markersMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenu.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.chartPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartViewer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.overviewViewer)).BeginInit();
            this.mainToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.inputErrorProvider)).BeginInit();
            this.chartContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.renameMenuItem,
            this.tenthSeparator,
            this.deleteMenuItem,
            this.cutMenuItem,
            this.ninthSeparator});
            this.contextMenu.Name = "contextMenuContextMenuStrip";
            this.contextMenu.Size = new System.Drawing.Size(241, 82);
            // 
            // renameMenuItem
            // 
            this.renameMenuItem.Image = ((System.Drawing.Image)(Icons.AddFilter));
            this.renameMenuItem.Name = "m_toolStripMenuItem_RemoveTraceArea";
            this.renameMenuItem.Size = new System.Drawing.Size(240, 22);
            this.renameMenuItem.Text = "Delete Trace Area";
            // 
            // tenthSeparator
            // 
            this.tenthSeparator.Name = "m_toolStripSeparator8";
            this.tenthSeparator.Size = new System.Drawing.Size(237, 6);
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Name = "m_toolStripMenuItem_ClearTraceAreaTreeList";
            this.deleteMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.deleteMenuItem.Size = new System.Drawing.Size(240, 22);
            this.deleteMenuItem.Text = "Clear TraceArea TreeList";
            // 
            // cutMenuItem
            // 
            this.cutMenuItem.Name = "m_toolStripMenuItem_SynchronizeTraceAreaWithUserMark";
            this.cutMenuItem.Size = new System.Drawing.Size(240, 22);
            this.cutMenuItem.Text = "Synchronize with UserMark";
            // 
            // ninthSeparator
            // 
            this.ninthSeparator.Name = "m_toolStripSeparator10";
            this.ninthSeparator.Size = new System.Drawing.Size(237, 6);
            // 
            // toolStripContainer
            // 
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.chartPanel);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(973, 725);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Name = "toolStripContainer1";
            this.toolStripContainer.Padding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.toolStripContainer.Size = new System.Drawing.Size(976, 753);
            this.toolStripContainer.TabIndex = 42;
            this.toolStripContainer.Text = "toolStripContainer1";
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.mainToolStrip);
            // 
            // chartPanel
            // 
            this.chartPanel.Controls.Add(this.chartViewer);
            this.chartPanel.Controls.Add(this.overviewViewer);
            this.chartPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartPanel.Location = new System.Drawing.Point(0, 0);
            this.chartPanel.Name = "panel1";
            this.chartPanel.Padding = new System.Windows.Forms.Padding(3);
            this.chartPanel.Size = new System.Drawing.Size(973, 725);
            this.chartPanel.TabIndex = 42;
            // 
            // chartViewer
            // 
            this.chartViewer.HotSpotCursor = System.Windows.Forms.Cursors.Hand;
            this.chartViewer.Location = new System.Drawing.Point(0, 0);
            this.chartViewer.Name = "m_winChartViewer";
            this.chartViewer.Size = new System.Drawing.Size(971, 663);
            this.chartViewer.TabIndex = 23;
            this.chartViewer.TabStop = false;
            // 
            // overviewViewer
            // 
            this.overviewViewer.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.overviewViewer.Location = new System.Drawing.Point(5, 666);
            this.overviewViewer.Name = "m_winViewPortControl";
            this.overviewViewer.Size = new System.Drawing.Size(971, 55);
            this.overviewViewer.TabIndex = 25;
            this.overviewViewer.TabStop = false;
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoFitButton,
            this.zoomModeButton,
            this.refreshButton,
            this.panButton,
            this.autoRefreshButton,
            this.thirdSeparator,
            this.markButton,
            this.fourthSeparator,
            this.trackButton,
            this.fifthSeparator,
            this.intervalLabel,
            this.rangeComboBox,
            this.seventhSeparator,
            this.comboLabel,
            this.intervalComboBox});
            this.mainToolStrip.Location = new System.Drawing.Point(3, 0);
            this.mainToolStrip.Name = "m_toolStripPan";
            this.mainToolStrip.Size = new System.Drawing.Size(853, 25);
            this.mainToolStrip.TabIndex = 0;
            // 
            // autoFitButton
            // 
            this.autoFitButton.Checked = true;
            this.autoFitButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.autoFitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.autoFitButton.Image = ((System.Drawing.Image)(Icons.pointer));
            this.autoFitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.autoFitButton.Name = "m_toolStripButton_Pan";
            this.autoFitButton.Size = new System.Drawing.Size(23, 22);
            this.autoFitButton.Text = "Pan";
            this.autoFitButton.Click += new System.EventHandler(this.PanCommand);
            // 
            // zoomModeButton
            // 
            this.zoomModeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomModeButton.Image = ((System.Drawing.Image)(Icons.RTA_4_6_Zoomin));
            this.zoomModeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomModeButton.Name = "m_toolStripButton_ZoomIn";
            this.zoomModeButton.Size = new System.Drawing.Size(23, 22);
            this.zoomModeButton.Text = "Zoom In";
            this.zoomModeButton.Click += new System.EventHandler(this.ZoomInCommand);
            // 
            // refreshButton
            // 
            this.refreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshButton.Enabled = false;
            this.refreshButton.Image = ((System.Drawing.Image)(resources.GetObject("m_toolStripButton_ZoomOut.Image")));
            this.refreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshButton.Name = "m_toolStripButton_ZoomOut";
            this.refreshButton.Size = new System.Drawing.Size(23, 22);
            this.refreshButton.Text = "Zoom Out";
            this.refreshButton.Click += new System.EventHandler(this.OnRangeConfirmed);
            // 
            // panButton
            // 
            this.panButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.panButton.Image = ((System.Drawing.Image)(Icons.RTA_4_6_Zoomout));
            this.panButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.panButton.Name = "m_toolStripButton_Select";
            this.panButton.Size = new System.Drawing.Size(23, 22);
            this.panButton.Text = "Select Zoom In Area";
            this.panButton.Click += new System.EventHandler(this.SelectZoomInArea);
            // 
            // autoRefreshButton
            // 
            this.autoRefreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.autoRefreshButton.Image = ((System.Drawing.Image)(resources.GetObject("m_toolStripButton_Palette.Image")));
            this.autoRefreshButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.autoRefreshButton.Name = "m_toolStripButton_Palette";
            this.autoRefreshButton.Size = new System.Drawing.Size(23, 22);
            this.autoRefreshButton.Text = "Color-Palette";
            this.autoRefreshButton.ToolTipText = "Color-Palette";
            this.autoRefreshButton.Click += new System.EventHandler(this.TogglePalette);
            // 
            // thirdSeparator
            // 
            this.thirdSeparator.Name = "m_toolStripSeparatorPalette";
            this.thirdSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // markButton
            // 
            this.markButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.markButton.Image = ((System.Drawing.Image)(Icons.SaveToDisk));
            this.markButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.markButton.Name = "m_toolStripButton_WriteChartOutputFile";
            this.markButton.Size = new System.Drawing.Size(23, 22);
            this.markButton.Text = "Save Chart Diagram to Image File";
            this.markButton.Click += new System.EventHandler(this.WriteChartOutputFile);
            // 
            // fourthSeparator
            // 
            this.fourthSeparator.Name = "toolStripSeparator7";
            this.fourthSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // trackButton
            // 
            this.trackButton.CheckOnClick = true;
            this.trackButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.trackButton.Image = ((System.Drawing.Image)(resources.GetObject("m_toolStripButton_FreezeMouseWheel.Image")));
            this.trackButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.trackButton.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
            this.trackButton.Name = "m_toolStripButton_FreezeMouseWheel";
            this.trackButton.Size = new System.Drawing.Size(96, 22);
            this.trackButton.Text = "Freeze Mouse";
            this.trackButton.Click += new System.EventHandler(this.ToggleFreezeMouseWheel);
            // 
            // fifthSeparator
            // 
            this.fifthSeparator.Name = "toolStripSeparator6";
            this.fifthSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // intervalLabel
            // 
            this.intervalLabel.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
            this.intervalLabel.Name = "m_toolStripLabel_aggregation";
            this.intervalLabel.Size = new System.Drawing.Size(32, 22);
            this.intervalLabel.Text = "X-Aggr.";
            // 
            // rangeComboBox
            // 
            this.rangeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rangeComboBox.DropDownWidth = 300;
            this.rangeComboBox.Name = "m_toolStripComboBoxAggregation";
            this.rangeComboBox.Size = new System.Drawing.Size(400, 25);
            this.rangeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSettingsChanged);
            // 
            // seventhSeparator
            // 
            this.seventhSeparator.Name = "toolStripSeparator1";
            this.seventhSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // comboLabel
            // 
            this.comboLabel.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
            this.comboLabel.Name = "m_toolStripLabel_ysection";
            this.comboLabel.Size = new System.Drawing.Size(55, 22);
            this.comboLabel.Text = "Y-Parts";
            // 
            // intervalComboBox
            // 
            this.intervalComboBox.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6"});
            this.intervalComboBox.Name = "m_toolStripComboBoxYSection";
            this.intervalComboBox.Size = new System.Drawing.Size(75, 25);
            // 
            // endColumn
            // 
            this.endColumn.Caption = null;
            this.endColumn.Name = "GroupName";
            // 
            // commentColumn
            // 
            this.commentColumn.Caption = null;
            this.commentColumn.Name = "Filter";
            // 
            // startColumn
            // 
            this.startColumn.Caption = null;
            this.startColumn.Name = "Dimension";
            // 
            // markColumn
            // 
            this.markColumn.Caption = null;
            this.markColumn.Name = "UserMarkColor";
            // 
            // valueColumn
            // 
            this.valueColumn.Caption = null;
            this.valueColumn.Name = "ID";
            // 
            // typeColumn
            // 
            this.typeColumn.Caption = null;
            this.typeColumn.Name = "TED";
            // 
            // nameColumn
            // 
            this.nameColumn.Caption = null;
            this.nameColumn.Name = "Value";
            // 
            // inputErrorProvider
            // 
            this.inputErrorProvider.ContainerControl = this;
            // 
            // durationColumn
            // 
            this.durationColumn.Active = false;
            this.durationColumn.Caption = "Visible in Chart";
            this.durationColumn.Name = "VisibleInChart";
            this.durationColumn.Sortable = false;
            // 
            // chartContextMenu
            // 
            this.chartContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpMenuItem,
            this.exportAllMenuItem,
            this.sixthSeparator,
            this.markersMenuItem,
            this.eighthSeparator,
            this.sortMenuItem,
            this.zoomOutMenuItem,
            this.firstSeparator,
            this.pasteMenuItem,
            this.eleventhSeparator,
            this.moveMenuItem});
            this.chartContextMenu.Name = "contextMenuContextMenuStrip";
            this.chartContextMenu.Size = new System.Drawing.Size(191, 204);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Name = "toolStripMenuItem_SynchronizeUserMarkTreeList";
            this.helpMenuItem.Size = new System.Drawing.Size(190, 22);
            this.helpMenuItem.Text = "Synchronize UserMark";
            // 
            // exportAllMenuItem
            // 
            this.exportAllMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.listViewMenuItem,
            this.allMarksMenuItem,
            this.treeViewMenuItem});
            this.exportAllMenuItem.Name = "toolStripMenuItem_FiltersFilterControl";
            this.exportAllMenuItem.Size = new System.Drawing.Size(190, 22);
            this.exportAllMenuItem.Text = "Filter Dialog Settings";
            // 
            // listViewMenuItem
            // 
            this.listViewMenuItem.Name = "toolStripMenuItem_ShowFilterControlDialog";
            this.listViewMenuItem.Size = new System.Drawing.Size(98, 22);
            this.listViewMenuItem.Text = "Edit";
            // 
            // allMarksMenuItem
            // 
            this.allMarksMenuItem.Checked = true;
            this.allMarksMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.allMarksMenuItem.Name = "toolStripMenuItem_DefaultFilterChannel";
            this.allMarksMenuItem.Size = new System.Drawing.Size(98, 22);
            this.allMarksMenuItem.Text = "Channel";
            // 
            // treeViewMenuItem
            // 
            this.treeViewMenuItem.Name = "toolStripMenuItem_DefaultFilterCounter";
            this.treeViewMenuItem.Size = new System.Drawing.Size(98, 22);
            this.treeViewMenuItem.Text = "Counter";
            // 
            // sixthSeparator
            // 
            this.sixthSeparator.Name = "toolStripSeparator2";
            this.sixthSeparator.Size = new System.Drawing.Size(187, 6);
            // 
            // sortMenuItem
            // 
            this.sortMenuItem.Name = StringTable.ReadString(2669);
            this.sortMenuItem.Size = new System.Drawing.Size(190, 22);
            this.sortMenuItem.Text = StringTable.ReadString(2738);
            this.sortMenuItem.Click += new System.EventHandler(this.OnRangeConfirmed);
            // 
            // zoomOutMenuItem
            // 
            this.zoomOutMenuItem.Name = StringTable.ReadString(2781);
            this.zoomOutMenuItem.Size = new System.Drawing.Size(190, 22);
            this.zoomOutMenuItem.Text = StringTable.ReadString(2836);
            this.zoomOutMenuItem.Click += new System.EventHandler(this.OnResetZoomClick);
            // 
            // firstSeparator
            // 
            this.firstSeparator.Name = StringTable.ReadString(2857);
            this.firstSeparator.Size = new System.Drawing.Size(187, 6);
            // 
            // pasteMenuItem
            // 
            this.pasteMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyMenuItem,
            this.zoomInMenuItem,
            this.secondSeparator,
            this.saveMenuItem});
            this.pasteMenuItem.Name = StringTable.ReadString(2896);
            this.pasteMenuItem.Size = new System.Drawing.Size(190, 22);
            this.pasteMenuItem.Text = StringTable.ReadString(2949);
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Name = StringTable.ReadString(2978);
            this.copyMenuItem.Size = new System.Drawing.Size(153, 22);
            this.copyMenuItem.Text = StringTable.ReadString(3039);
            this.copyMenuItem.Click += new System.EventHandler(this.OnEditMarksClick);
            // 
            // zoomInMenuItem
            // 
            this.zoomInMenuItem.Name = StringTable.ReadString(3058);
            this.zoomInMenuItem.Size = new System.Drawing.Size(153, 22);
            this.zoomInMenuItem.Text = StringTable.ReadString(3115);
            this.zoomInMenuItem.Click += new System.EventHandler(this.OnDeleteMarksClick);
            // 
            // secondSeparator
            // 
            this.secondSeparator.Name = StringTable.ReadString(3138);
            this.secondSeparator.Size = new System.Drawing.Size(150, 6);
            // 
            // saveMenuItem
            // 
            this.saveMenuItem.Name = StringTable.ReadString(3177);
            this.saveMenuItem.Size = new System.Drawing.Size(153, 22);
            this.saveMenuItem.Text = StringTable.ReadString(3240);
            this.saveMenuItem.Click += new System.EventHandler(this.OnClearMarksClick);
            // 
            // eleventhSeparator
            // 
            this.eleventhSeparator.Name = "toolStripSeparator20";
            this.eleventhSeparator.Size = new System.Drawing.Size(187, 6);
            // 
            // moveMenuItem
            // 
            this.moveMenuItem.Image = ((System.Drawing.Image)(Icons.SaveTraceResult));
            this.moveMenuItem.Name = "toolStripMenuItem_SaveTraceResult";
            this.moveMenuItem.Size = new System.Drawing.Size(190, 22);
            this.moveMenuItem.Text = "Save TraceResult";
            this.moveMenuItem.Click += new System.EventHandler(this.OnExportChartClick);
            // 
            // eighthSeparator
            // 
            this.eighthSeparator.Name = "toolStripSeparator15";
            this.eighthSeparator.Size = new System.Drawing.Size(187, 6);
            // 
            // markersMenuItem
            // 
            this.markersMenuItem.Checked = true;
            this.markersMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.markersMenuItem.Name = "toolStripMenuItem_ToggleBaseAndRatioExtremValues";
            this.markersMenuItem.Size = new System.Drawing.Size(190, 22);
            this.markersMenuItem.Text = "Mark All Extrem Values";
            this.markersMenuItem.Click += new System.EventHandler(this.toogleBaseAndRatioExtremValues_Click);
            // 
            // UserMarksView
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(984, 753);
            this.Controls.Add(this.toolStripContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UserMarkView";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 8, 0);
            this.Text = "UserMark";
            this.contextMenu.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.chartPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartViewer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.overviewViewer)).EndInit();
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.inputErrorProvider)).EndInit();
            this.chartContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
