// THROWAWAY skeletons
using System; using System.Windows.Forms; using System.Collections.Generic;

namespace Pelreza.Common { public class ContactEmail {} }
namespace Pelreza.RuntimeAnalyzer { public class MemoryAllocationOptions {} }
namespace Pelreza.RuntimeAnalyzer.Forms { public class TraceJob {} public class ExtendedTraceJob : TraceJob {} public class BeforeCloseEventArgs : EventArgs {} }
namespace Pelreza.RuntimeAnalyzer.Controls { public class ApplicationBrowseControl : UserControl {} public class ProcessBrowserDialog : Form {}  }
namespace Pelreza.RuntimeAnalyzer.Controls.InstrumentationFilter { public class Item {} }
namespace Analysis {
 using Pelreza.RuntimeAnalyzer.Controls;

 class RootSiteTree {} class SpareNodeStub {} class ReferenceNode {}

 class SemaphoreObjectInfo {} class RtaConnector {} class RootPathResolver {} class NamedObjectRecord {} class NamedObjectEntry {} class ModuleRange {}
 class JitView : UserControl {} class GdiObjectTypeSummary {} class WindowEventsPage : TreeResultControl {} class SearchForm : Form {} class SamplingPerformanceView : UserControl {}
 class ReferenceDetailsControl : UserControl {} class MemoryOverviewPanel : UserControl {} class InstrumentedPerformanceView : UserControl {} class GdiCtrl {}
 class BufferedStatusStrip : StatusStrip {} class AllocationNode {} class LicenseGate {} class ApplicationViewFactory {} class ProfilerSetup {}
}
namespace Analysis {
 using System.Drawing; using Infralution.Controls.VirtualTree; using Pelreza.SpeedTrace.TraceAnalyzer;
}
namespace Analysis {
 using Pelreza.RuntimeAnalyzer; using Pelreza.RuntimeAnalyzer.Forms;
 partial class CallTreeNode3 { public List<IParentTreeNode> Children => null; public void AddChild(IParentTreeNode c) {} public void Accept(CallTreeReference r) {} public bool HasChildren => false; public IParentTreeNode Parent {get;set;} }




 partial class PerformanceCallTreeControl2 { public void SetSiteFilter(string s, int[] c){} }
}
