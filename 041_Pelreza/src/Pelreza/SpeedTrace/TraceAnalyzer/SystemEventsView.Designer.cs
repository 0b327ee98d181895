using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ChartDirector;
using Infralution.Controls.VirtualTree;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer;

public partial class SystemEventsView : DockContent, ITraceView, IClearable
{
	private void InitializeComponent()
	{
		components = new Container();
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(SystemEventsView));
		startColumn = new Column();
		threadDurationColumn = new Column();
		durationColumn = new Column();
		threadCountColumn = new Column();
		threadNameColumn = new Column();
		threadStartColumn = new Column();
		nameColumn = new Column();
		validationErrors = new ErrorProvider(components);
		endColumn = new Column();
		chartContextMenu = new ContextMenuStrip(components);
		exportMenuItem = new ToolStripMenuItem();
		settingsMenuItem = new ToolStripMenuItem();
		relativeModeMenuItem = new ToolStripMenuItem();
		absoluteModeMenuItem = new ToolStripMenuItem();
		toolbarSeparator5 = new ToolStripSeparator();
		fitMenuItem = new ToolStripMenuItem();
		saveChartMenuItem = new ToolStripMenuItem();
		contextSeparatorTop = new ToolStripSeparator();
		collapseAllMenuItem = new ToolStripMenuItem();
		expandAllMenuItem = new ToolStripMenuItem();
		copyChartMenuItem = new ToolStripMenuItem();
		contextSeparatorBottom = new ToolStripSeparator();
		zoomMenuItem = new ToolStripMenuItem();
		menuSeparator = new ToolStripSeparator();
		resetMenuItem = new ToolStripMenuItem();
		headerToolTip = new ToolTip(components);
		toolStripHost = new ToolStripContainer();
		chartPanel = new Panel();
		chartViewer = new WinChartViewer();
		viewPortControl = new WinViewPortControl(components);
		mainToolStrip = new ToolStrip();
		selectModeButton = new ToolStripButton();
		zoomModeButton = new ToolStripButton();
		toolbarButton6 = new ToolStripButton();
		scrollModeButton = new ToolStripButton();
		pickModeButton = new ToolStripButton();
		toolbarSeparator1 = new ToolStripSeparator();
		toolbarButton1 = new ToolStripButton();
		toolbarSeparator2 = new ToolStripSeparator();
		toolbarButton2 = new ToolStripButton();
		toolbarSeparator3 = new ToolStripSeparator();
		toolbarButton3 = new ToolStripButton();
		toolbarButton4 = new ToolStripButton();
		toolbarButton5 = new ToolStripButton();
		toolbarButton7 = new ToolStripButton();
		toolbarSeparator4 = new ToolStripSeparator();
		unitLabel = new ToolStripLabel();
		unitComboBox = new ToolStripComboBox();
		rangeLabel = new ToolStripLabel();
		rangeComboBox = new ToolStripComboBox();
		toolbarSeparator6 = new ToolStripSeparator();
		logMenuItem = new ToolStripMenuItem();
		((ISupportInitialize)validationErrors).BeginInit();
		chartContextMenu.SuspendLayout();
		toolStripHost.ContentPanel.SuspendLayout();
		toolStripHost.TopToolStripPanel.SuspendLayout();
		toolStripHost.SuspendLayout();
		chartPanel.SuspendLayout();
		((ISupportInitialize)chartViewer).BeginInit();
		((ISupportInitialize)viewPortControl).BeginInit();
		mainToolStrip.SuspendLayout();
		SuspendLayout();
		startColumn.Caption = null;
		startColumn.Name = "c_TypeEventNameCol";
		threadDurationColumn.Caption = null;
		threadDurationColumn.Name = "c_TypeValueCol";
		durationColumn.Caption = null;
		durationColumn.Name = "c_TypeDurationCol";
		threadCountColumn.Caption = null;
		threadCountColumn.Name = "c_TypeStartTimeCol";
		threadNameColumn.Caption = null;
		threadNameColumn.Name = "c_TypeStopTimeCol";
		threadStartColumn.Caption = null;
		threadStartColumn.Name = "c_TypeTreeLevel";
		nameColumn.Caption = null;
		nameColumn.Name = "c_TypeStateName";
		validationErrors.ContainerControl = this;
		endColumn.Active = false;
		endColumn.Caption = "";
		endColumn.Name = "Type";
		endColumn.Sortable = false;
		chartContextMenu.Items.AddRange(new ToolStripItem[11]
		{
			exportMenuItem,
			settingsMenuItem,
			toolbarSeparator5,
			logMenuItem,
			toolbarSeparator6,
			fitMenuItem,
			saveChartMenuItem,
			contextSeparatorTop,
			collapseAllMenuItem,
			menuSeparator,
			resetMenuItem
		});
		chartContextMenu.Name = "_ContextMenu";
		chartContextMenu.Size = new Size(191, 204);
		exportMenuItem.Name = "_CopyItemEventMenu";
		exportMenuItem.Size = new Size(190, 22);
		exportMenuItem.Text = "Copy Event details";
		settingsMenuItem.DropDownItems.AddRange(new ToolStripItem[2] { relativeModeMenuItem, absoluteModeMenuItem });
		settingsMenuItem.Name = "_ZoomMenu";
		settingsMenuItem.Size = new Size(190, 22);
		settingsMenuItem.Text = "Zoom to";
		relativeModeMenuItem.Name = "_ZoomInMenu";
		relativeModeMenuItem.Size = new Size(98, 22);
		relativeModeMenuItem.Text = "In";
		absoluteModeMenuItem.Checked = true;
		absoluteModeMenuItem.CheckState = CheckState.Checked;
		absoluteModeMenuItem.Name = "_ZoomOutMenu";
		absoluteModeMenuItem.Size = new Size(98, 22);
		absoluteModeMenuItem.Text = "Out";
		toolbarSeparator5.Name = "toolStripSeparator2";
		toolbarSeparator5.Size = new Size(187, 6);
		fitMenuItem.Name = "_ExpandToolStripMenuItem";
		fitMenuItem.Size = new Size(190, 22);
		fitMenuItem.Text = "Expand All";
		fitMenuItem.Click += new EventHandler(OnFitClicked);
		saveChartMenuItem.Name = "_CollapseToolStripMenuItem";
		saveChartMenuItem.Size = new Size(190, 22);
		saveChartMenuItem.Text = "Collapse All";
		saveChartMenuItem.Click += new EventHandler(ResetViewPort);
		contextSeparatorTop.Name = "toolStripSeparator1";
		contextSeparatorTop.Size = new Size(187, 6);
		collapseAllMenuItem.DropDownItems.AddRange(new ToolStripItem[4] { expandAllMenuItem, copyChartMenuItem, contextSeparatorBottom, zoomMenuItem });
		collapseAllMenuItem.Name = "_FilterMenu";
		collapseAllMenuItem.Size = new Size(190, 22);
		collapseAllMenuItem.Text = "Display only selected...";
		expandAllMenuItem.Name = "_FilterResetMenuItem";
		expandAllMenuItem.Size = new Size(153, 22);
		expandAllMenuItem.Text = "Remove filter";
		expandAllMenuItem.Click += new EventHandler(EditItemsInteractively);
		copyChartMenuItem.Name = "_FilterChangeMenuItem";
		copyChartMenuItem.Size = new Size(153, 22);
		copyChartMenuItem.Text = "Change selection...";
		copyChartMenuItem.Click += new EventHandler(RemoveItemsAtMouse);
		contextSeparatorBottom.Name = "toolStripMenuItem1";
		contextSeparatorBottom.Size = new Size(150, 6);
		zoomMenuItem.Name = "_FilterTreeLevelMenu";
		zoomMenuItem.Size = new Size(153, 22);
		zoomMenuItem.Text = "Tree Level";
		zoomMenuItem.Click += new EventHandler(ClearItems);
		menuSeparator.Name = "toolStripSeparator4";
		menuSeparator.Size = new Size(187, 6);
		resetMenuItem.Image = Icons.SaveTraceResult;
		resetMenuItem.Name = "exportCOPMenuItem";
		resetMenuItem.Size = new Size(190, 22);
		resetMenuItem.Text = "Export";
		resetMenuItem.Click += new EventHandler(OnResetClicked);
		toolStripHost.ContentPanel.Controls.Add(chartPanel);
		toolStripHost.ContentPanel.Size = new Size(973, 725);
		toolStripHost.Dock = DockStyle.Fill;
		toolStripHost.Location = new Point(0, 0);
		toolStripHost.Name = "_toolStripContainer";
		toolStripHost.Padding = new Padding(3, 3, 0, 0);
		toolStripHost.Size = new Size(976, 753);
		toolStripHost.TabIndex = 24;
		toolStripHost.Text = "_toolStripContainer";
		toolStripHost.TopToolStripPanel.Controls.Add(mainToolStrip);
		chartPanel.Controls.Add(chartViewer);
		chartPanel.Controls.Add(viewPortControl);
		chartPanel.Dock = DockStyle.Fill;
		chartPanel.Location = new Point(0, 0);
		chartPanel.Name = "containerPanel";
		chartPanel.Size = new Size(973, 725);
		chartPanel.TabIndex = 25;
		chartViewer.HotSpotCursor = Cursors.Hand;
		chartViewer.Location = new Point(0, 0);
		chartViewer.Name = "_pictureBox";
		chartViewer.Size = new Size(960, 667);
		chartViewer.TabIndex = 23;
		chartViewer.TabStop = false;
		viewPortControl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		viewPortControl.Location = new Point(0, 670);
		viewPortControl.Name = "_viewPortControl";
		viewPortControl.Size = new Size(970, 55);
		viewPortControl.TabIndex = 26;
		viewPortControl.TabStop = false;
		mainToolStrip.Dock = DockStyle.None;
		mainToolStrip.GripStyle = ToolStripGripStyle.Hidden;
		mainToolStrip.Items.AddRange(new ToolStripItem[19]
		{
			selectModeButton,
			zoomModeButton,
			toolbarButton6,
			scrollModeButton,
			pickModeButton,
			toolbarSeparator1,
			toolbarButton1,
			toolbarSeparator2,
			toolbarButton2,
			toolbarSeparator3,
			toolbarButton3,
			toolbarButton4,
			toolbarButton5,
			toolbarButton7,
			toolbarSeparator4,
			unitLabel,
			unitComboBox,
			rangeLabel,
			rangeComboBox
		});
		mainToolStrip.Location = new Point(3, 0);
		mainToolStrip.Name = "_ViewerToolStrip";
		mainToolStrip.Size = new Size(636, 25);
		mainToolStrip.TabIndex = 0;
		selectModeButton.Checked = true;
		selectModeButton.CheckState = CheckState.Checked;
		selectModeButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
		selectModeButton.Image = Icons.pointer;
		selectModeButton.ImageTransparentColor = Color.Magenta;
		selectModeButton.Name = "_zoomPointerButton";
		selectModeButton.Size = new Size(23, 22);
		selectModeButton.Text = "Pointer (ESC)";
		zoomModeButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
		zoomModeButton.Image = Icons.RTA_4_6_Zoomin;
		zoomModeButton.ImageTransparentColor = Color.Magenta;
		zoomModeButton.Name = "_zoomIn05MenuItem";
		zoomModeButton.Size = new Size(23, 22);
		zoomModeButton.Text = "Zoom In";
		toolbarButton6.DisplayStyle = ToolStripItemDisplayStyle.Image;
		toolbarButton6.Enabled = false;
		toolbarButton6.Image = (Image)componentResourceManager.GetObject("zoomInDisabledMenuItem.Image");
		toolbarButton6.ImageTransparentColor = Color.Magenta;
		toolbarButton6.Name = "_zoomInDisabledMenuItem";
		toolbarButton6.Size = new Size(23, 22);
		toolbarButton6.Text = "Zoom In";
		toolbarButton6.Click += new EventHandler(OnFitClicked);
		scrollModeButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
		scrollModeButton.Image = Icons.RTA_4_6_Zoomout;
		scrollModeButton.ImageTransparentColor = Color.Magenta;
		scrollModeButton.Name = "_zoomOut05MenuItem";
		scrollModeButton.Size = new Size(23, 22);
		scrollModeButton.Text = "Zoom Out";
		pickModeButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
		pickModeButton.Image = (Image)componentResourceManager.GetObject("zoomOutDisabledMenuItem.Image");
		pickModeButton.ImageTransparentColor = Color.Magenta;
		pickModeButton.Name = "_zoomOutDisabledMenuItem";
		pickModeButton.Size = new Size(23, 22);
		pickModeButton.Text = "Zoom Out";
		pickModeButton.ToolTipText = "Zoom Out";
		pickModeButton.Click += new EventHandler(OnPickModeClicked);
		toolbarSeparator1.Name = "toolStripSeparator5";
		toolbarSeparator1.Size = new Size(6, 25);
		toolbarButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
		toolbarButton1.Image = Icons.SaveToDisk;
		toolbarButton1.ImageTransparentColor = Color.Magenta;
		toolbarButton1.Name = "_savePictureButton";
		toolbarButton1.Size = new Size(23, 22);
		toolbarButton1.Text = "Save as Image...";
		toolbarButton1.Click += new EventHandler(OnSaveImageClicked);
		toolbarSeparator2.Name = "_toolStripSeperator7";
		toolbarSeparator2.Size = new Size(6, 25);
		toolbarButton2.CheckOnClick = true;
		toolbarButton2.DisplayStyle = ToolStripItemDisplayStyle.Text;
		toolbarButton2.Image = (Image)componentResourceManager.GetObject("_showLegendButton.Image");
		toolbarButton2.ImageTransparentColor = Color.Magenta;
		toolbarButton2.Margin = new Padding(8, 1, 0, 2);
		toolbarButton2.Name = "_showLegendButton";
		toolbarButton2.Size = new Size(96, 22);
		toolbarButton2.Text = "Show Legend";
		toolbarButton2.CheckedChanged += new EventHandler(OnShowLegendChanged);
		toolbarSeparator3.Name = "_toolStripSeparator1";
		toolbarSeparator3.Size = new Size(6, 25);
		toolbarButton3.Checked = true;
		toolbarButton3.CheckOnClick = true;
		toolbarButton3.CheckState = CheckState.Checked;
		toolbarButton3.DisplayStyle = ToolStripItemDisplayStyle.Image;
		toolbarButton3.Image = (Image)componentResourceManager.GetObject("_showHScrollBarButton.Image");
		toolbarButton3.ImageTransparentColor = Color.Magenta;
		toolbarButton3.Name = "_showHScrollBarButton";
		toolbarButton3.Size = new Size(23, 22);
		toolbarButton3.Text = "Show Horizontal Scrollbar";
		toolbarButton3.CheckedChanged += new EventHandler(OnShowScrollBarChanged);
		toolbarButton4.Checked = true;
		toolbarButton4.CheckOnClick = true;
		toolbarButton4.CheckState = CheckState.Checked;
		toolbarButton4.DisplayStyle = ToolStripItemDisplayStyle.Image;
		toolbarButton4.Image = (Image)componentResourceManager.GetObject("_showGridLinesButton.Image");
		toolbarButton4.ImageTransparentColor = Color.Magenta;
		toolbarButton4.Name = "_showGridLinesButton";
		toolbarButton4.Size = new Size(23, 22);
		toolbarButton4.Text = "Show gridlines";
		toolbarButton4.CheckedChanged += new EventHandler(OnShowGridLinesChanged);
		toolbarButton5.Checked = true;
		toolbarButton5.CheckOnClick = true;
		toolbarButton5.CheckState = CheckState.Checked;
		toolbarButton5.DisplayStyle = ToolStripItemDisplayStyle.Image;
		toolbarButton5.Image = (Image)componentResourceManager.GetObject("_showTooltipsButton.Image");
		toolbarButton5.ImageTransparentColor = Color.Magenta;
		toolbarButton5.Name = "_showInfoBox";
		toolbarButton5.Size = new Size(23, 22);
		toolbarButton5.Text = "Show ToolTips";
		toolbarButton5.CheckedChanged += new EventHandler(OnShowToolTipsChanged);
		toolbarButton7.CheckOnClick = true;
		toolbarButton7.DisplayStyle = ToolStripItemDisplayStyle.Image;
		toolbarButton7.Image = (Image)componentResourceManager.GetObject("_syncButton.Image");
		toolbarButton7.ImageTransparentColor = Color.Magenta;
		toolbarButton7.Name = "_syncButton";
		toolbarButton7.Size = new Size(23, 22);
		toolbarButton7.Text = "_syncButton";
		toolbarButton7.CheckedChanged += new EventHandler(OnSyncChanged);
		toolbarSeparator4.Name = "toolStripSeparator6";
		toolbarSeparator4.Size = new Size(6, 25);
		unitLabel.BackColor = Color.Transparent;
		unitLabel.Name = "resetTableLabel";
		unitLabel.Size = new Size(61, 22);
		unitLabel.Text = "Overview";
		unitComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		unitComboBox.Items.AddRange(new object[3] { "Overview", "Events", "Explain" });
		unitComboBox.Name = "_displayTypeComboBox";
		unitComboBox.Size = new Size(80, 25);
		rangeLabel.Name = "resetTableLabel";
		rangeLabel.Size = new Size(55, 22);
		rangeLabel.Text = "Resetting";
		rangeComboBox.Items.AddRange(new object[5] { "Use No Set", "Use Global Set", "Use Trace Set", "Use System Value Set", "Select Reset Set" });
		rangeComboBox.Name = "_resetTableComboBox";
		rangeComboBox.Size = new Size(75, 25);
		toolbarSeparator6.Name = "toolStripSeparator2";
		toolbarSeparator6.Size = new Size(187, 6);
		logMenuItem.Checked = true;
		logMenuItem.CheckState = CheckState.Checked;
		logMenuItem.Name = "_showResetTableMenuItem";
		logMenuItem.Size = new Size(190, 22);
		logMenuItem.Text = "Show resetting table";
		logMenuItem.Click += new EventHandler(OnShowResetTableClicked);
		base.AutoScaleBaseSize = new Size(5, 13);
		base.ClientSize = new Size(984, 753);
		base.Controls.Add(toolStripHost);
		base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
		base.Name = "SystemEventsView";
		base.Padding = new Padding(0, 0, 8, 0);
		Text = "System Routine Table";
		((ISupportInitialize)validationErrors).EndInit();
		chartContextMenu.ResumeLayout(false);
		toolStripHost.ContentPanel.ResumeLayout(false);
		toolStripHost.TopToolStripPanel.ResumeLayout(false);
		toolStripHost.TopToolStripPanel.PerformLayout();
		toolStripHost.ResumeLayout(false);
		toolStripHost.PerformLayout();
		chartPanel.ResumeLayout(false);
		((ISupportInitialize)chartViewer).EndInit();
		((ISupportInitialize)viewPortControl).EndInit();
		mainToolStrip.ResumeLayout(false);
		mainToolStrip.PerformLayout();
		ResumeLayout(false);
	}
}
