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

 class SummaryNode : CallTreeNode4 {} class SemaphoreObjectInfo {} class RtaConnector {} class RootPathResolver {} class NamedObjectRecord {} class NamedObjectEntry {} class ModuleRange {}
 class JitView : UserControl {} class GdiObjectTypeSummary {} class WindowEventsPage : TreeResultControl {} class SearchForm : Form {} class SamplingPerformanceView : UserControl {}
 class ReferenceDetailsControl : UserControl {} class MemoryOverviewPanel : UserControl {} class InstrumentedPerformanceView : UserControl {} class GdiCtrl {} class CallerTreeControl : CallTreeControlBase {} class CalleeTreeControl : CallTreeControlBase {}
 class BufferedStatusStrip : StatusStrip {} class AllocationNode {} class CallTreeReference {} class LicenseGate {} class ApplicationViewFactory {} class ProfilerSetup {}
}
namespace Analysis {
 using System.Drawing; using Infralution.Controls.VirtualTree; using Pelreza.SpeedTrace.TraceAnalyzer;
 internal class CallTreeControlBase : ProfileTreeBase {
  public new virtual Dictionary<long, List<StackSample>> DataSource { get; internal set; }
  public virtual void ApplyColumnSettings(bool cpuMode = true) {}
  public virtual void ApplyDisplayOptions(string filterString, bool simpleClassNameOnly) {}
  public virtual void ApplyPercentageZoom(double percentageScale) {}
  public virtual void ApplySortOrder(string timestamp, bool recalculateTotal) {}
  public virtual void ClearCachedData() {}
  public virtual void ClearData() {}
  public virtual void ClearState() {}
  protected virtual void CopyLocatorToClipboard(VirtualTreeEx vt) {}
  protected virtual void CopySelectedFunctionName(VirtualTreeEx vt) {}
  protected virtual void CopySelectedRow(VirtualTreeEx v, List<Column> c, GetCellDataHandler h) {}
  protected virtual void ExportCompleteInfo(VirtualTreeEx v, List<Column> c, GetCellDataHandler h) {}
  protected virtual void ExportRowsToAscii(VirtualTreeEx v, List<Column> c, GetCellDataHandler h) {}
  public virtual bool IsInstantFilterEnabled { get; set; }
  protected virtual void OnGetCellData(object sender, GetCellDataEventArgs e) {}
  protected virtual void OnGetChildren(object sender, GetChildrenEventArgs e) {}
  protected virtual void OnPerformanceFocusChanged(string value) {}
  public virtual System.Windows.Forms.ToolStripTextBox PerformanceEventsFilter { get; }
  public virtual string PerformanceFocus { get; internal set; }
  public virtual void RefreshChildren() {}
  public virtual void RefreshContent() {}
  public virtual void RefreshData() {}
  public virtual void ResetState() {}
  public virtual long RootClockTimeTotal { get; }
  public virtual long RootCpuTimeTotal { get; }
  public virtual void SetCallerMode(bool value) {}
  public virtual void SetLineLevel(bool value) {}
  public virtual void SetThreadColumnActive(bool expand) {}
  public virtual System.Windows.Forms.ToolStripTextBox ToolStripTextBoxPerformanceFocus { get; }
  internal virtual void UpdateTimelineTab(Pelreza.RuntimeAnalyzer.Options obj) {}
  protected virtual bool UseCallTreeStackGrouping => false;
 }
}
namespace Analysis {
 using Pelreza.RuntimeAnalyzer; using Pelreza.RuntimeAnalyzer.Forms;
 partial class CallTreeNode3 { public List<IParentTreeNode> Children => null; public void AddChild(IParentTreeNode c) {} public void Accept(CallTreeReference r) {} public bool HasChildren => false; public IParentTreeNode Parent {get;set;} }




 partial class PerformanceCallTreeControl2 { public void SetSiteFilter(string s, int[] c){} }
}
