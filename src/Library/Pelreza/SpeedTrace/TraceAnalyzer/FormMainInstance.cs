using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer {
    /// <summary>
    /// Holds the single main window built by Create and the EditString text read from the string table
    /// when the class is first used.
    /// </summary>
    public static class FormMainInstance {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static FormMain formMain;
        public static string EditString
            = StringTable.ReadString(76491);
        public static FormMain FormMain {
            get{
                return formMain;
            }
            private set{
                formMain = value;
            }
        }
        /// <summary>
        /// Each call builds a new window and replaces the stored one.
        /// </summary>
        public static FormMain Create() {
            FormMain = new FormMain();
            return FormMain;
        }
    }
}
