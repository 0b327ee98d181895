using System;
using System.Windows.Forms;
using Pelreza.Common;
using Pelreza.SpeedTrace.Migration;

namespace Analysis
{
    /// <summary>
    /// The Runtime Analyzer's licence check (the application chooser makes one for its product: "rta", or "stpAnalyzer"
    /// when it runs as part of the Trace Analysis Suite): the program's LicenseManager for that product and version, no
    /// key anywhere. CheckLicense asks it; a refusal shows the licensing dialog on the chooser's thread and, still
    /// refused, ends the application. The flags the chooser sets are only kept: IsTorderel grants nothing here.
    /// (041's TraceViewer.LicenseGuard is the other copy's guard over its FeatureGate and stays out of the build.)
    /// </summary>
    internal sealed class LicenseGuard : IDisposable
    {
        private readonly Control owner;
        private readonly Pelreza.LicenseManager64.LicenseManager manager;

        public LicenseGuard(Control owner, string product, string version, string aviKey)
        {
            this.owner = owner;
            AviKey = aviKey;
            manager = new Pelreza.LicenseManager64.LicenseManager(owner as Form, LicenseFilePath, "", "", product, version, false);
        }

        /// <summary>Set when the Trace Analysis Suite's studio is installed beside the analyzer.</summary>
        public static bool IsBundle { get; set; }

        /// <summary>Set where the analyzer runs from a copied folder rather than an installation.</summary>
        public static bool IsXCopyVersion { get; set; }

        /// <summary>Kept as the chooser sets it; it lets no check pass.</summary>
        public static bool IsTorderel { get; set; }

        /// <summary>Set once the licence configuration dialog was opened from the main window.</summary>
        public static bool LicenseDialogOpen { get; set; }

        /// <summary>The days of evaluation left, from the last check (0 without a licence).</summary>
        public static int EvalDaysLeft { get; private set; }

        public string AviKey { get; }

        public ILicenseManager LicenseManager => manager;

        /// <summary>True when the licence is granted; a refusal is shown, and still refused, the application ends.</summary>
        public bool CheckLicense()
        {
            if (manager.IsRegistered)
            {
                EvalDaysLeft = Math.Max(manager.LicenseExpDays, 0);
                return true;
            }

            EvalDaysLeft = 0;
            bool granted;
            if (owner != null && owner.IsHandleCreated && !owner.IsDisposed && owner.InvokeRequired)
            {
                granted = (bool)owner.Invoke(new Func<bool>(() => manager.HasStandardRights(false)));
            }
            else
            {
                granted = manager.HasStandardRights(false);
            }

            if (!granted)
            {
                Application.Exit();
            }
            return granted;
        }

        public void Dispose()
        {
            manager.Dispose();
        }

        private static string LicenseFilePath
        {
            get
            {
                string path = SpeedTraceConfiguration.LicenseFile;
                return string.IsNullOrEmpty(path) ? SpeedTraceConfiguration.GetBestPath("SpeedTrace.slip3") : path;
            }
        }
    }
}
