using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TraceViewer {
    /// <summary>
    /// Holds the single main window built by Create and the pages name read from the string table
    /// when the class is first used.
    /// </summary>
    public static class Settings {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static MainForm formMain;
        public static string pages
            = StringTable.ReadString(76491);
        public static MainForm FormMain {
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
        public static MainForm Create() {
            FormMain = new MainForm();
            return FormMain;
        }
    }
}
