// The program's own licence manager, missing from the first commit and written from its callers:
// 001 TraceSession, 007 TraceProcessorX, 024 LicenceConfig, 030 MainForm and 044 FormMain. It checks
// a licence for one product and version out of the licence file and answers from that checkout.
// There is no key anywhere: without a licence that the server grants, every right is refused and
// the evaluation counts as over.
using System;
using System.Threading;
using System.Windows.Forms;
using Pelreza.Common;
using Reprise;

namespace Pelreza.LicenseManager64
{
    public class LicenseManager : ILicenseManager
    {
        /// <summary>Set by the licensing dialog: use the licence manager even in a trial installation.</summary>
        public static bool ForceLM { get; set; }

        /// <summary>True in an installation that runs as a trial; the RLM layer then also verifies the trial libraries.</summary>
        public static bool UseAdvancedInstallerTrial
        {
            get { return Rlm.UseAdvancedInstallerTrial; }
            set { Rlm.UseAdvancedInstallerTrial = value; }
        }

        public event AppExitDelegate ApplicationExit;
        public event ApplicationExitHandler Application_Exit;
        public event WaitCallback ShowCustomerCallback;

        private readonly Form owner;
        private readonly bool silent;
        private readonly object sync = new object();
        private bool checkedOut;
        private IntPtr handle = IntPtr.Zero;
        private IntPtr license = IntPtr.Zero;
        private bool registered;
        private int expDays;
        private string errorMessage = "";

        /// <param name="owner">The window that licence messages belong to; null in a library.</param>
        /// <param name="silent">True where no licence message may be shown.</param>
        public LicenseManager(Form owner, string licenseFile, string licensee, string key, string product, string version, bool silent)
        {
            this.owner = owner;
            this.silent = silent;
            LicenseFile = licenseFile;
            LicenseFileInfo = new App.Resources.LicenseFileInfo();
            Produkt = product;
            Version = version;
            IsAdvancedInstallerTrial = UseAdvancedInstallerTrial && !ForceLM;
        }

        public string Produkt { get; private set; }

        public string Version { get; private set; }

        public string LicenseFile { get; set; }

        public IRlmLicenseFileInfo LicenseFileInfo { get; set; }

        public bool IsAdvancedInstallerTrial { get; set; }

        public string HostId
        {
            get { return ""; }
        }

        public string RlmErrorMessage
        {
            get { Checkout(); return errorMessage; }
        }

        public bool IsRegistered
        {
            get { Checkout(); return registered; }
        }

        public int LicenseExpDays
        {
            get { Checkout(); return expDays; }
        }

        public string EditionTitle
        {
            get { return IsRegistered ? Produkt + " " + Version : ""; }
        }

        public bool HasEnterpriseRights()
        {
            return HasStandardRights(silent);
        }

        public bool HasProfessionalRights()
        {
            return HasStandardRights(silent);
        }

        public bool HasProfessionalRights(bool silent)
        {
            return HasStandardRights(silent);
        }

        public bool HasStandardRights()
        {
            return HasStandardRights(silent);
        }

        public bool HasStandardRights(bool silent)
        {
            return CheckRegistry(silent);
        }

        /// <summary>
        /// Checks the licence out (once) and tells whether it was granted. Unless silent, a refusal is
        /// shown: in the licensing dialog where there is a window, else as a message.
        /// </summary>
        public bool CheckRegistry(bool silent)
        {
            if (IsRegistered || silent)
                return registered;
            if (owner == null)
            {
                UiMessage("No licence for {0} {1}: {2}", new[] { Produkt, Version, errorMessage });
                return false;
            }
            using (LicenceConfig config = new LicenceConfig(this, LicenceConfig.ButtonState.NoLicense) { ShowErrorMessage = true })
            {
                if (config.ShowDialog(owner) == DialogResult.OK)
                    ModifyLicenseConnection();
            }
            return registered;
        }

        /// <summary>Signals the application to exit, with no way to cancel, when no licence was granted or it has expired.</summary>
        public void EnsureEvaluatioIsNotExpired()
        {
            if (!IsRegistered || expDays < 0)
            {
                ApplicationExit?.Invoke(this, false);
                Application_Exit?.Invoke(this, false);
            }
        }

        public void CheckinLicense()
        {
            lock (sync)
            {
                if (license != IntPtr.Zero)
                    Rlm.rlm_checkin(license);
                if (handle != IntPtr.Zero)
                    Rlm.rlm_close(handle);
                license = handle = IntPtr.Zero;
                checkedOut = false;
                registered = false;
                expDays = 0;
            }
        }

        /// <summary>Checks the licence in and out anew, from LicenseFile as the licensing dialog left it.</summary>
        public void ModifyLicenseConnection()
        {
            CheckinLicense();
            Checkout();
        }

        public void UiMessage(string message, string[] args)
        {
            string text = args == null ? message : string.Format(message, args);
            System.Diagnostics.Trace.WriteLine(text);
            if (!silent && owner != null)
                MessageBox.Show(owner, text, Produkt, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void async_ShowCustomer()
        {
            if (ShowCustomerCallback != null)
                ThreadPool.QueueUserWorkItem(ShowCustomerCallback, EditionTitle);
        }

        public void Dispose()
        {
            CheckinLicense();
        }

        private void Checkout()
        {
            lock (sync)
            {
                if (checkedOut)
                    return;
                checkedOut = true;
                handle = Rlm.rlm_init(LicenseFile ?? "", Application.ExecutablePath, "");
                int stat = Rlm.rlm_stat(handle);
                if (stat == 0)
                {
                    license = Rlm.rlm_checkout(handle, Produkt, Version, 1);
                    stat = Rlm.rlm_license_stat(license);
                }
                registered = stat == 0;
                expDays = registered ? Rlm.rlm_license_exp_days(license) : 0;
                errorMessage = registered ? "" : Rlm.MarshalToString(Rlm.rlm_errstring(handle, license, new byte[Rlm.KeyBufferSize]));
            }
        }
    }
}
