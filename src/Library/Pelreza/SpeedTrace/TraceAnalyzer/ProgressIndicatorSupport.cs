using System.Windows.Forms;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>Runs a view's long piece of work with the wait cursor over the view.</summary>
    public class ProgressIndicatorSupport
    {
        public delegate object voidDelegate();

        public object ExecuteWithProgressIndicator(voidDelegate work, Control owner)
        {
            Pelreza.Common.Utility.BeginWait(owner);
            try
            {
                return work();
            }
            finally
            {
                Pelreza.Common.Utility.EndWait(owner);
            }
        }
    }
}
