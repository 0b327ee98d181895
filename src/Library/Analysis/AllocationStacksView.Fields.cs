using Infralution.Controls.VirtualTree;
using System.Windows.Forms;

namespace Analysis
{
    /// <summary>The controls that InitializeComponent (AllocationStacksView.InitializeComponent.cs) creates and that no half declared.</summary>
    internal sealed partial class AllocationStacksView
    {
        private int layoutFlags;
        private int collapsedHeight;
        private double splitRatio;
        private System.IO.BinaryReader cacheReader;
        private Column columnManagedObjectAllocationMergedPrefix;
        private Column columnManagedObjectAllocationMergedStacksCount;
        private Column columnManagedObjectAllocationMergedStacksSize;
        private Column columnManagedObjectDetailsAge;
        private Column columnManagedObjectDetailsCreationDate;
        private Column columnManagedObjectDetailsDisposeCount;
        private Column columnManagedObjectDetailsGcRoot;
        private Column columnManagedObjectDetailsGeneration;
        private Column columnManagedObjectDetailsIsEventHandlerRooted;
        private Column columnManagedObjectDetailsNumberOfPerformanceWarnings;
        private Column columnManagedObjectDetailsPrefix;
        private Column columnManagedObjectDetailsRelativeCreationDate;
        private Column columnManagedObjectRootDisposeCount;
        private Column columnManagedObjectRootDisposedObjectsCount;
        private Column columnManagedObjectRootEventHandlerRootedCount;
        private Column columnManagedObjectRootPathsCount;
        private Column columnManagedObjectRootPrefix;
        private Column columnManagedObjectsCount;
        private Column columnManagedObjectsGcRoot;
        private Column columnManagedObjectsGen0Count;
        private Column columnManagedObjectsGen0Size;
        private Column columnManagedObjectsGen1Count;
        private Column columnManagedObjectsGen1Size;
        private Column columnManagedObjectsGen2Count;
        private Column columnManagedObjectsGen2Size;
        private Column columnManagedObjectsLOHCount;
        private Column columnManagedObjectsLOHSize;
        private Column columnManagedObjectsMaxSize;
        private Column columnManagedObjectsMinSize;
        private Column columnManagedObjectsPrefix;
        private Column columnManagedObjectsRootAvgAbsStartTime;
        private Column columnManagedObjectsRootAvgAge;
        private Column columnManagedObjectsRootAvgRelStartTime;
        private Column columnManagedObjectsRootMaxAbsStartTime;
        private Column columnManagedObjectsRootMaxAge;
        private Column columnManagedObjectsRootMaxRelStartTime;
        private Column columnManagedObjectsRootMinAbsStartTime;
        private Column columnManagedObjectsRootMinAge;
        private Column columnManagedObjectsRootMinRelStartTime;
        private Column columnManagedObjectsRootNumberOfPerformanceWarnings;
        private Panel panelDetails;
        private Panel panelReferencedByInstances;
        private Panel panelReferencedByRoots;
        private ToolStrip toolStrip5;
        private ToolStrip toolStrip7;
        private ToolStripButton toolStripButtonManagedObjectsAllocationStackFocus;
        private ToolStripContainer toolStripContainerManagedObjectTypeContributors;
        private ToolStripLabel toolStripLabel19;
        private ToolStripLabel toolStripLabel20;
        private ToolStripLabel toolStripLabel21;
        private ToolStripLabel toolStripLabel22;
        private ToolStrip toolStripManagedObjectReferences;
        private ToolStrip toolStripManagedObjectRootPath;
        private ToolStripSeparator toolStripSeparator30;
        private ToolStripSeparator toolStripSeparator34;
        private ToolStripSeparator toolStripSeparator37;
        private ToolStripSeparator toolStripSeparatorWarning;
    }
}
