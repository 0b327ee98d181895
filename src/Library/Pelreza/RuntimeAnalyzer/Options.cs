/*
 * Declares an options form's state, with some flags and tables static and so shared by all
 * instances, and others held per form.
 */
using System.Windows.Forms;
using System.Collections.Generic;

namespace Pelreza.RuntimeAnalyzer {
    public partial class Options : Form {
        private static bool isInitialized;
        private static readonly string DefaultFontText;
        /// <summary>
        /// Static, so every Options form reads and writes one shared name-to-count table.
        /// </summary>
        private static readonly Dictionary<string, int> countsByName = new Dictionary<string, int>();

        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        private Forms.ApplicationTypes applicationType = Forms.ApplicationTypes.None;
        private bool isLoading = false;

        /// <summary>
        /// These flags are static and shared across all instances; isChanged below is the only
        /// per-form flag in this group.
        /// </summary>
        private static bool skipChangeEvents;
        private static bool updatingUi;
        private static bool isDirty;
        private static bool isBusy;
        private static bool isRefreshing;
        private bool isChanged;

    }
}
