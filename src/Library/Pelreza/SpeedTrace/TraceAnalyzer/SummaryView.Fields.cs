using Infralution.Controls.VirtualTree;
using Localization;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    // The designer fields of SummaryView: InitializeComponent (SummaryView.Designer.cs) creates them, and neither copy of the
    // class declares them.
    public partial class SummaryView
    {
        /// <summary>The height of a split container panel that holds only a collapsed filter bar.</summary>
        public const int MinPanelSize = 32;

        private Container components;
        private Column NameColumn;
        private Column ValueColumn;
        private Column PercentColumn;
        private ContextMenuStrip treeContextMenu;
        private ToolStripMenuItem filterMenuItem;
        private ToolStripMenuItem excludeSelectionMenuItem;
        private ToolStripMenuItem includeSelectionMenuItem;
        private ToolStripMenuItem refreshMenuItem;
        private ToolStripSeparator filterSeparator;
        private ToolStripMenuItem detailsMenuItem;
        private ToolStripSeparator detailsSeparator;
        private ToolStripMenuItem viewsMenuItem;
        private ToolStripMenuItem functionViewMenuItem;
        private ToolStripMenuItem callerCalleeMenuItem;
        private ToolStripMenuItem sourceViewMenuItem;
        private ToolStripMenuItem historyAvailableMenuItem;
        private ToolStripSeparator viewsSeparator;
        private ToolStripMenuItem callHistoryMenuItem;
        private ContextMenuStrip headerContextMenu;
        private ToolStripMenuItem headerMenuItem1;
        private ToolStripMenuItem headerMenuItem2;
        private ToolStripMenuItem headerSeparatorItem1;
        private ToolStripMenuItem headerMenuItem3;
        private ToolStripMenuItem headerMenuItem4;
        private ToolStripMenuItem headerMenuItem5;
        private ToolStripMenuItem headerSeparatorItem2;
        private ToolStripMenuItem headerMenuItem6;
        private ToolStripMenuItem headerSeparatorItem3;
        private ToolStripMenuItem customizeColumnsMenuItem;
        private ContextMenuStrip extraContextMenu;
        private MenuStrip mainMenuStrip;
        private ToolStripMenuItem editMenuItem;
        private ToolStripMenuItem searchMenuItem;
        private ToolStripMenuItem nextMenuItem;
        private ToolStripMenuItem previousMenuItem;
        private ToolStripMenuItem editCommandMenuItem;
        private ToolStripSeparator editSeparator;
        private ToolStripMenuItem editDetailsMenuItem;
        private ToolStripMenuItem mergeTargetMenuItem;
        private SplitContainer splitContainer;
        private TAControlLibrary.FilterControls.CallstackFilter callstackFilter;
        private ToolStripContainer toolStripContainer;
        private VirtualTreeEx treeView;
        private ObjectRowBinding defaultRowBinding;
        private ObjectRowBinding titleRowBinding;
        private ObjectRowBinding sectionRowBinding;
        private ToolStrip toolStrip;
        private ToolStripButton toggleButton;
        private ToolStripButton layerBreakdownButton;
        private ToolStripButton cpuChartButton;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripButton sourceViewButton;
        private ToolStripButton callerCalleeButton;
        private ToolStripButton functionViewButton;
        private ToolStripButton callHistoryButton;
        private SizeF AutoScaleDimensions;
        private Size ClientSize;
        private Padding Margin;
    }
}
