/*
 * Shows a dialog where the user picks an analysis kind from a hosted WPF chooser control, and
 * hands the choice back through ApplicationTypes, Options and DialogResult. The constructor reads
 * command-line switches and sets static LicenseGuard flags, then builds the license helper with a
 * product id, version and key that depend on whether a companion executable sits next to the
 * program. When the control is first created, a background thread runs the license check, may
 * switch on every option, restores the cursor once the window handle exists, and marks the form
 * initialized. Selections made before that last step are ignored, so the dialog can close only
 * after licensing has run.
 */
using Pelreza.Common;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Contents;
using Pelreza.RuntimeAnalyzer.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Analysis
{
    internal sealed class ApplicationChooserForm : System.Windows.Forms.Form
    {
        #region Fields (6) 

        private bool _firstCreate = false;
        private readonly LicenseGuard _licenseUsageHelper;
        private ApplicationTypes _applicationTypes;
        private Options _options;
        private readonly bool _aviPlus = false;
        private bool _initialized;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost1;

        #endregion Fields 


        #region Constructors (2) 

        static ApplicationChooserForm()
        {
        }

        public ApplicationChooserForm()
        {
            this.InitializeComponent();
            // The chooser control reports a selection name, and a name that maps to None leaves
            // the dialog open.
            this.elementHost1.Child = new AppChooserControl()
            {
                OnSelectionChanged = s =>
                {
                    var appType = GetSelectedApplicationType(s);
                    if (appType == ApplicationTypes.None)
                        return;
                    OnOK(appType);
                }
            };

            var cmdLine = Environment.GetCommandLineArgs();
            var exePath = cmdLine[0];
            List<string> filterArgs = new List<string>();
            foreach (var arg in cmdLine)
            {
                var lowerCaseArg = arg?.ToLower();
                if (string.IsNullOrEmpty(lowerCaseArg))
                    continue;

                if (lowerCaseArg.StartsWith("/avi"))
                {
                    // Only the form "/avi=<number>", which splits into exactly two parts, is used;
                    // other forms are ignored, and long.Parse throws on non-numeric text.
                    var args = arg.Split('=');
                    if (args.Length == 2)
                    {
                        // The number is shifted right by 4 (divided by 16) and read as DateTime
                        // ticks, and _aviPlus is set only when that date equals today's local
                        // date.
                        var time = ((ulong)long.Parse(args[1])) >> 4;
                        if (DateTime.Today == new DateTime((long)time).Date)
                            _aviPlus = true;
                    }
                }
                else if (lowerCaseArg.Equals("/rlm"))
                {
                    // "/rlm" is skipped so it never reaches filterArgs.
                    continue;
                }
                else
                {
                    filterArgs.Add(arg);
                }
            }

            // Bundle mode is detected by a sibling executable in the program directory, and it
            // turns off the xcopy flag and selects the suite license below.
            LicenseGuard.IsBundle = File.Exists(Path.Combine(Path.GetDirectoryName(exePath), "Pelreza.SpeedTrace.SpeedTrace.exe"));
            LicenseGuard.IsXCopyVersion = ProfilerSetup.IsXCopyVersion && !LicenseGuard.IsBundle;
            // The flag is set if that text appears anywhere in the raw command line, not only as a
            // switch, or if a matching /avi value was seen.
            LicenseGuard.IsTorderel = Environment.CommandLine.Contains("torderel") || _aviPlus;
            if (!LicenseGuard.IsBundle)
            {
                Pelreza.SpeedTrace.EvaluationRegistration.LicenseRequestForm.EvaluationProduct = AdminChecker.ProductNameExtended + " " + AnalysisControl.GetVersionString();

                // LicenseGuard gets the form, a product id, a version and a key that depends on
                // process bitness.
                _licenseUsageHelper = new LicenseGuard(this, "rta", "7.0", RuntimeAnalyzerLicenseKey);
            }
            else
            {
                _licenseUsageHelper = new LicenseGuard(this, "stpAnalyzer", Pelreza.SpeedTrace.Migration.VersionInfo.VersionWithoutBuild, TraceAnalysisSuiteLicenseKey);
            }
        }

        #endregion Constructors 
        #region Properties (4) 

        internal ILicenseManager LicenseManager
        {
            get { return _licenseUsageHelper.LicenseManager; }
        }

        internal static bool SkipPassword { get; set; }

        internal static bool IsTorderel
        {
            get { return LicenseGuard.IsTorderel; }
        }

        internal static int EvalDaysLeft
        {
            get { return LicenseGuard.EvalDaysLeft; }
        }

        private string RuntimeAnalyzerLicenseKey
        {
            get
            {
                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this picks which
                // key string is returned.
                return IntPtr.Size == 8 ? "LICENSE_KEY_64_PLACEHOLDER" : "LICENSE_KEY_32_PLACEHOLDER";
            }
        }

        private string TraceAnalysisSuiteLicenseKey
        {
            get
            {
                return IntPtr.Size == 8 ? "SUITE_LICENSE_KEY_64_PLACEHOLDER" : "SUITE_LICENSE_KEY_32_PLACEHOLDER";
            }
        }

        public ApplicationTypes ApplicationTypes
        {
            get
            {
                return _applicationTypes;
            }
            private set
            {
                _applicationTypes = value;
            }
        }

        /// <summary>
        /// The Analyzer Options 
        /// </summary>
        public Options Options
        {
            get
            {
                return _options;
            }
            set
            {
                this._options = value;
            }
        }

        public bool AviPlus
        {
            get
            {
                return _aviPlus;
            }
        }

        #endregion Properties 


        #region Overrides (2) 


        #region Methods (2) 

        // Methods (2) 

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Wild hack because CreateHandle is called more than once.
            if (!_firstCreate)
            {
                // The flag is set before the thread starts, so later OnCreateControl calls start
                // no second thread.
                _firstCreate = true;
                this.Cursor = Cursors.WaitCursor;
                // Licensing runs off the UI thread, and the wait cursor stays until
                // ApplicationChooser_Activated restores it.
                Thread thread = new Thread(InitializeInBackground);
                thread.Start();
            }
        }

        #endregion Methods 
        #endregion Overrides 

        #region Methods (8) 

        // Private Methods (8) 

        private void InitializeInBackground(object state)
        {
           // Passes null sender and arguments, which the handler never reads.
           ApplicationChooser_Activated(null, null);
        }

        private void ApplicationChooser_Activated(object sender, EventArgs e)
        {
            _licenseUsageHelper.CheckLicense();

            if (LicenseGuard.IsTorderel)
            {
                bool hasAll = true;
                // All four analysis kinds are enabled on Options, so Options must already be
                // assigned before the control is created.
                Options.HasExceptions = hasAll;
                Options.HasSystemEvents = hasAll;
                Options.HasMemory = hasAll;
                Options.HasPerformance = hasAll;
            }



            var action = new Action(() => Cursor = DefaultCursor);
            // Polls up to 500 times at 10 ms, about 5 seconds, for the window handle before
            // running the cursor reset on the UI thread; if the handle never appears, the cursor
            // stays as it is but initialization still completes.
            for (int i = 0; i < 500; i++)
            {
                if (!IsHandleCreated)
                    Thread.Sleep(10);
                else
                {
                    UiHelper.InvokeSynchronously(this, action);
                    break;
                }
            }

            _initialized = true;
        }

        private void OnOK(ApplicationTypes appType)
        {
            // A click that arrives before the background check finishes is dropped and the dialog
            // stays open.
            if (!_initialized)
                return;

            base.DialogResult = DialogResult.OK;

            this.ApplicationTypes = appType;
            // The choice goes both to the property and into Options for the caller.
            Options.ApplicationTypes = appType;

            Close();
        }

        private ApplicationTypes GetSelectedApplicationType(string name)
        {
            // Both performance names map to Performance and differ only in the PerformanceType
            // written, "1" for sampling and "2" for instrumentation; unknown names return None
            // without touching Options.
            switch (name)
            {
                case "PerformanceSampling":
                    Options.SetValue("PerformanceType", "1");
                    return ApplicationTypes.Performance;
                case "PerformanceInstrumentation":
                    Options.SetValue("PerformanceType", "2");
                    return ApplicationTypes.Performance;
                case "Memory":
                    return ApplicationTypes.Memory;

                case "SystemEvents":
                    return ApplicationTypes.System;

                case "Exceptions":
                    return ApplicationTypes.Exceptions;
            }
            return ApplicationTypes.None;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a fixed 500x398 window; the hosted child is left null here and is assigned by
        /// the constructor right after this call.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationChooserForm));
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(500, 398);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // ApplicationChooser
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(500, 398);
            this.Controls.Add(this.elementHost1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ApplicationChooser";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = ".NET Runtime Analyzer 9.0";
            this.ResumeLayout(false);
        }
    }
    #endregion Methods 
}
