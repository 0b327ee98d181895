using System;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration;

namespace App
{
    /// <summary>
    /// The studio's licence manager: the program's LicenseManager for the studio's product and
    /// version, with the agent session it hands out. There is no key anywhere: a licence the
    /// server refuses shows the licensing dialog on the window's thread and, still refused, asks
    /// the window to save and close (the session's ShutdownRequested) and the process to end on
    /// close.
    /// </summary>
    public class TraceLicenseGuard : Pelreza.LicenseManager64.LicenseManager
    {
        private readonly Form owner;

        /// <summary>The days of evaluation left, from the last check (0 without a licence).</summary>
        public static int EvalDaysLeft { get; set; }

        /// <summary>Set where the studio runs from a copied folder rather than an installation.</summary>
        public static bool IsXCopyVersion { get; set; }

        /// <summary>Set once the agent's options are shown from the studio itself.</summary>
        public static bool IsStandalone { get; set; }

        public TraceLicenseGuard(Form owner, string product, string version, string agentName)
            : base(owner, LicenseFilePath, "", "", product, version, false)
        {
            this.owner = owner;
            Session = new AgentConnection(this, agentName);
        }

        /// <summary>The session with the trace agent that the licence covers.</summary>
        public AgentConnection Session { get; private set; }

        /// <summary>
        /// True when the licence is granted. A refusal is shown in the licensing dialog; if the
        /// licence stays refused, the studio is asked to shut down.
        /// </summary>
        public bool CheckLicense()
        {
            if (IsRegistered)
            {
                EvalDaysLeft = Math.Max(LicenseExpDays, 0);
                return true;
            }
            EvalDaysLeft = 0;
            bool granted = false;
            if (owner != null && owner.IsHandleCreated && !owner.IsDisposed)
                granted = (bool)owner.Invoke(new Func<bool>(() => HasStandardRights(false)));
            if (!granted)
            {
                LicenseDialog.ForceAgentShutdownOnClose = true;
                Session.RequestShutdown(true);
            }
            return granted;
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

    /// <summary>The licensing dialog's settings that the studio reads.</summary>
    public static class LicenseDialog
    {
        /// <summary>Set when the licence was refused: the process ends when the studio closes.</summary>
        public static bool ForceAgentShutdownOnClose { get; set; }

        /// <summary>Demonstration mode of the analyzers; nothing in the studio turns it on.</summary>
        public static bool IsDemoMode { get; set; }
    }
}
