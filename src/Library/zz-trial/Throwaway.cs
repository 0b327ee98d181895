// THROWAWAY (never committed): other helpers' classes, to push 021 past declaration errors.
using System; using System.Windows.Forms;
public class LicenseGuard : IDisposable {
  public LicenseGuard(Control c, string a, string b, string k) {}
  public static bool IsBundle, IsXCopyVersion, IsTorderel, LicenseDialogOpen; public static int EvalDaysLeft;
  public void CheckLicense() {} public void Dispose() {} }
namespace Pelreza.SpeedTrace.TraceAnalyzer {
  public partial class SourceView : WeifenLuo.WinFormsUI.Docking.DockContent {}
  public class HexView : WeifenLuo.WinFormsUI.Docking.DockContent {}
  public class OptimizedFilterResult {} }
namespace Pelreza.SpeedTrace.Communication.Remoting { public interface ISTPRoom2 {} }

