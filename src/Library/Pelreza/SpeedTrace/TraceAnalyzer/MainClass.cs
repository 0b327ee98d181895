/*
 * Reads the trace analyzer's command-line options into static settings, then opens the main
 * analyzer window on its own STA thread with a larger stack. Main filters the raw arguments and
 * passes the rest to Show. Show reads the options, may ask for an output type through a dialog,
 * and then runs the window thread to the end as its own application, or, when hosted, starts that
 * thread or reuses an existing main form. The static fields are process-wide state, and two
 * dictionaries map each loaded trace output to its trace path and profile info until CleanUp
 * empties them. CheckFocusFilter compares a focus function against the loaded project's blackbox
 * filter and the -focuswith option, and returns a warning text when they do not match.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Localization;
using Pelreza.Common;
using Pelreza.SpeedTrace.Client.Views;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.SourceManagement;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public class MainClass
    {
        /// <summary>
        /// True while the main form is loading an output; while it is set, Show returns -1 instead
        /// of loading a second file into a hosted form.
        /// </summary>
        private static bool mIsApplicationRunning;

        private static MethodSourceManager3 mSourceManager; // MethodSourceManager2: the older copy of the source lookup (045), out; the source view uses 3

        private static string mFileName;

        private static string mSimplifyFilterFileName;

        private static bool mGetTrace;
        private static bool mGetCache;
        private static bool mShowFilter;
        private static bool mGetSource;

        private static TraceOutput traceOutput;

        public static string FilterHelp;
        private static string[] mergedFilenames;

        /// <summary>
        /// Process name that is looked up before the constructor starts the helper program.
        /// </summary>
        private static string mHelperProcessName;

        /// <summary>
        /// -1 means no start was given; Show treats only values above zero as marking a snapshot.
        /// </summary>
        private static long mFrom;

        private static string mInstance;

        /// <summary>
        /// The Till setter keeps this at -1 or at zero and above.
        /// </summary>
        private static long mTill;

        /// <summary>
        /// Stays long.MaxValue until -callhistory= sets a value.
        /// </summary>
        private static long mCallHistory;

        private static string mCompareToReference;

        private static FormMain mFormMain;
        private static Form mParentForm;

        private static Thread windowThread;

        /// <summary>
        /// Sets a default for every option, moves the working directory to the application folder,
        /// and creates the two output maps before any member is used.
        /// </summary>
        static MainClass()
        {
            mIsApplicationRunning = false;
            mSourceManager = null;
            mFileName = null;
            mSimplifyFilterFileName = null;
            mGetTrace = true;
            mGetCache = false;
            mShowFilter = false;
            mGetSource = true;
            traceOutput = null;
            FilterHelp = StringPool.GetString(117232);
            mHelperProcessName = StringPool.GetString(117714);
            mFrom = -1L;
            mInstance = null;
            mTill = -1L;
            mCallHistory = long.MaxValue;
            mCompareToReference = null;
            mFormMain = null;
            mParentForm = null;

            // An installed copy uses the configured application directory; otherwise the entry
            // assembly's folder is used, except while a debugger is attached.
            if (SpeedTraceConfiguration.IsInstalledVersion)
            {
                Environment.CurrentDirectory = SpeedTraceConfiguration.AppDir;
            }
            else
            {
                // Hosted where the domain has no entry assembly (a test runner's domain), the directory stays.
                System.Reflection.Assembly entryAssembly = System.Reflection.Assembly.GetEntryAssembly();
                if (!Debugger.IsAttached && entryAssembly != null)
                {
                    string executablePath = entryAssembly.Location;
                    Environment.CurrentDirectory = Directory.GetParent(executablePath).FullName;
                }
            }
            // The option is searched for with a space on each side, anywhere in the whole
            // lower-cased command line.
            if (Environment.CommandLine.ToLower().Contains(" -solutionprocessing "))
            {
                // Starts the helper on a pool thread so the constructor does not wait for it. A
                // helper that is already running under that process name is not started again, and
                // any error from the lookup or the start is ignored.
                ThreadPool.QueueUserWorkItem(delegate(object pO)
                {
                                                 try
                                                 {
                                                     if (Process.GetProcessesByName(mHelperProcessName).Length == 0)
                                                     {
                                                         Process localProcess =
                                                             Process.Start(new ProcessStartInfo
                                                                               {
                                                                                   CreateNoWindow = true,
                                                                                   UseShellExecute = false,
                                                                                   RedirectStandardOutput =
                                                                                       true,
                                                                                   RedirectStandardError = true,
                                                                                   FileName = StringPool.GetString(119879)
                                                                               });
                                                     }
                                                 }
                                                 catch
                                                 {
                                                 }
                                             });
            }
            // Both maps exist from the first use onward; CleanUp only empties them, so
            // RegisterOutput and FindOutputByPath never see null.
            TraceOutput2TracePath = new Dictionary<TraceOutput, string>();
            TraceOutput2TPI = new Dictionary<TraceOutput, TraceProfileInfo>();
        }

        /// <summary>
        /// Set from -mergedoutputs=; it stays null unless that option is given, and CleanUp does
        /// not reset it.
        /// </summary>
        public static string[] MergeFileNames
        {
            get { return mergedFilenames; }
            set { mergedFilenames = value; }
        }

        /// <summary>
        /// Calls CleanUp first, then disposes the main form through the FormMain property, so a
        /// form must already have been created.
        /// </summary>
        public static void Dispose()
        {
            CleanUp();
            FormMain.Dispose();
        }

        /// <summary>
        /// Empties both output maps, disposes the shared MethodSourceManager3 state, and resets the
        /// file, source manager and current output. Command-line options such as From, Till and
        /// FocusWith keep their values.
        /// </summary>
        public static void CleanUp()
        {
            TraceOutput2TracePath.Clear();
            TraceOutput2TPI.Clear();

            MethodSourceManager3.Dispose();
            mSourceManager = null;
            mFileName = null;
            traceOutput = null;
        }
        public static MethodSourceManager3 SourceManager
        {
            get { return mSourceManager; }
            set { mSourceManager = value; }
        }

        public static TraceOutput TraceOutput
        {
            get { return (traceOutput); }
            set { traceOutput = value; }
        }
        public static string FileName
        {
            get
            {
                return mFileName;
            }
            set
            {
                mFileName = value;
            }
        }
        public static string SimplifyFilterFileName
        {
            get
            {
                return mSimplifyFilterFileName;
            }
            set
            {
                mSimplifyFilterFileName = value;
            }
        }

        public static long From
        {
            get
            {
                return mFrom;
            }
            set
            {
                mFrom = value;
            }
        }

        public static string Instance
        {
            get
            {
                return mInstance;
            }
            set
            {
                mInstance = value;
            }
        }

        public static long Till
        {
            get
            {
                return mTill;
            }
            set
            {
                mTill = value;
                // Any negative value other than -1 becomes -1, so -5 becomes -1, while 0 and
                // positive values are kept.
                if (mTill < 0 && (mTill != -1))
                {
                    mTill = -1;
                }
            }
        }
        public static long CallHistory
        {
            get
            {
                return mCallHistory;
            }
            set
            {
                mCallHistory = value;
            }
        }

        /// <summary>
        /// Turned off by -skippreprocessing and overwritten by the output type dialog.
        /// </summary>
        public static bool GetTrace
        {
            get
            {
                return mGetTrace;
            }
            set
            {
                mGetTrace = value;
            }
        }

        /// <summary>
        /// Turned on by -processprofilecache or by the dialog's cache choice.
        /// </summary>
        public static bool GetCache
        {
            get
            {
                return mGetCache;
            }
            set
            {
                mGetCache = value;
            }
        }

        public static string CompareToReference
        {
            get
            {
                return mCompareToReference;
            }
            set
            {
                mCompareToReference = value;
            }
        }

        public static bool ShowFilter
        {
            get
            {
                return mShowFilter;
            }
            set
            {
                mShowFilter = value;
            }
        }

        /// <summary>
        /// Turned off by -skipsourceextraction.
        /// </summary>
        public static bool GetSource
        {
            get
            {
                return mGetSource;
            }
            set
            {
                mGetSource = value;
            }
        }

        /// <summary>
        /// MainWindowStart sets this when the window thread creates the form; if it is not null,
        /// Show reuses the form instead of starting a new thread.
        /// </summary>
        public static FormMain FormMain
        {
            get
            {
                return mFormMain;
            }
            set
            {
                mFormMain = value;
            }
        }

        /// <summary>
        /// If set before the window starts, closing this form ends the analyzer's message loop.
        /// </summary>
        public static Form ParentForm
        {
            get
            {
                return mParentForm;
            }
            set
            {
                mParentForm = value;
            }
        }

        /// <summary>
        /// Entry point: skips empty arguments, treats arguments starting with 'z' as a timestamp
        /// flag, and passes every other argument to Show as its own application.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            List<string> listArgs = new List<string>();
            foreach (string arg in args)
            {
                string normalArg = arg?.ToLower();
                if (string.IsNullOrEmpty(normalArg))
                    continue;

                // The test uses the lower-cased copy, so 'Z' matches too; the value itself is read
                // from the raw argument.
                if (normalArg.StartsWith("z"))
                {
                    string[] data = arg.Split(new[] { '=' });
                    // An argument with no '=', or with more than one, is ignored.
                    if (data.Length == 2)
                    {
                        // The number is parsed as a long, cast to ulong and shifted right by 4
                        // bits to give DateTime ticks, so 160 gives 10 ticks; AviPlus is set only
                        // when that date is today. A value that is not a number makes long.Parse
                        // throw out of Main, which has no try block.
                        ulong value = (ulong)long.Parse(data[1]) >> 4;
                        var dt = new DateTime((long)value);
                        if (DateTime.Today == dt.Date)
                        {
                            _isAviPlus = true;
                        }
                    }
                }
                else
                {
                    if (!normalArg.Equals(" -solutionprocessing "))
                    {
                        listArgs.Add(arg);
                    }
                }
            }

            // Always runs as its own application, so Show blocks until the window thread ends.
            return Show(listArgs, true);
        }

        /// <summary>
        /// Returns 0 after starting, finishing or cancelling a run, or after an exception that was
        /// passed to HandleException; it returns -1 only when a hosted main form is still loading.
        /// </summary>
        public static int Show(IList<string> args, bool ownApplication)
        {
            if (ownApplication)
            {
                Application.EnableVisualStyles();
            }

            // These four are reset on every call, unlike From, Till, FocusWith and the other
            // options, which keep their values from an earlier call.
            AskScenario = false;

            GetSource = true;
            GetTrace = true;
            GetCache = false;

            try
            {
                // With two or more arguments, the first is the trace file name, and the options
                // are matched against lower-cased copies.
                if (args.Count > 1)
                {
                    FileName = args[0];
                    for (int iCountArgs = 0; iCountArgs < args.Count; iCountArgs++)
                    {
                        string arg = args[iCountArgs];
                        string tmp = arg.ToLower();
                        // Only arguments after the first may use '/' in place of '-'; '/From=10'
                        // becomes '-from=10' and sets From to 10.
                        if (iCountArgs > 0)
                        {
                            if (tmp.StartsWith("/") == true)
                            {
                                tmp = "-" + tmp.Substring(1);
                            }
                        }

                        if (tmp.Equals("-skippreprocessing"))
                        {
                            GetTrace = false;
                        }
                        else if (tmp.Equals("-askscenario"))
                        {
                            AskScenario = true;
                        }
                        else if (tmp.Equals("-processprofilecache"))
                        {
                            GetCache = true;
                        }
                        else if (tmp.Equals("-skipsourceextraction"))
                        {
                            GetSource = false;
                        }
                        else if (tmp.StartsWith("-from="))
                        {
                            // long.Parse throws on a value that is not a number; the catch below
                            // passes the exception to HandleException, so no window starts.
                            From = long.Parse(tmp.Replace("-from=", ""));
                        }
                        else if (tmp.StartsWith("-till="))
                        {
                            Till = long.Parse(tmp.Replace("-till=", ""));
                        }
                        else if (tmp.StartsWith("-callhistory="))
                        {
                            CallHistory = long.Parse(tmp.Replace("-callhistory=", ""));
                        }
                        else if (tmp.StartsWith("-tracemessagestart="))
                        {
                            // The value comes from the raw argument, so its case is kept; most
                            // other options read the lower-cased copy. The option is cut off by its
                            // length, so any spelling of it is removed.
                            MethodInfo.TraceMessageStartTag = arg.Substring("-tracemessagestart=".Length);
                        }
                        else if (tmp.StartsWith("-tracemessageend="))
                        {
                            MethodInfo.TraceMessageEndTag = arg.Substring("-tracemessageend=".Length);
                        }
                        else if (tmp.Equals("-showfilter"))
                        {
                            ShowFilter = true;
                        }
                        else if (tmp.StartsWith(@"-comparingreferencefin="))
                        {
                            // The value comes from the lower-cased copy, so this path, and the
                            // values of -mergedoutputs=, -simplifyfilterfilenameprefix=,
                            // -focuswith= and -loadlayers=, lose their case. Replace removes every
                            // occurrence of the option text, not only the leading one.
                            CompareToReference = tmp.Replace(@"-comparingreferencefin=", "");
                        }
                        else if (tmp.StartsWith("-mergedoutputs="))
                        {
                            // The list is split on commas; empty items between two commas stay as
                            // empty strings.
                            MergeFileNames = tmp.Replace("-mergedoutputs=", "").Split(',');
                        }
                        else if (tmp.StartsWith(@"-simplifyfilterfilenameprefix="))
                        {
                            SimplifyFilterFileName = tmp.Replace(@"-simplifyfilterfilenameprefix=", "");
                        }
                        else if (tmp.StartsWith(@"-focuswith="))
                        {
                            // Double quotes at either end are trimmed after lower-casing.
                            FocusWith = tmp.Replace(@"-focuswith=", "").Trim('"');
                        }
                        else if (tmp.StartsWith(@"-ins="))
                        {
                            // The value keeps its case, like the trace message tags.
                            Instance = arg.Substring(@"-ins=".Length);
                        }
                        else if (tmp.StartsWith(@"-loadlayers="))
                        {
                            // LayerDefinitionFile is set only when the named file exists;
                            // otherwise it is cleared to null.
                            string s = tmp.Replace(@"-loadlayers=", "");
                            if (File.Exists(s))
                            {
                                LayerDefinitionFile = s;
                            }
                            else
                            {
                                LayerDefinitionFile = null;
                            }
                        }
                    }
                    // ask for options
                    if (AskScenario)
                    {
                        // From or Till above zero marks the file as a snapshot, so the dialog is
                        // told that no profile cache exists. A cancelled dialog ends Show with 0
                        // before any window starts.
                        if (!WpfShowChooseOutputType(args, From > 0 || Till > 0))
                            return 0;
                    }
                }
                else if (args.Count == 1)
                {
                    // ask for options
                    if (!WpfShowChooseOutputType(args, false))
                        return 0;
                }

                // Only the file names are compared, ignoring folder and case, so 'c:\a\run.x' and
                // 'd:\b\RUN.X' count as the same file and the reference is dropped.
                if (string.Compare(Path.GetFileName(CompareToReference), Path.GetFileName(FileName), true) == 0)
                {
                    CompareToReference = null;
                }

                // The available physical memory limits the stack size of the window thread.
                var ramPhysicalAvailable = MemoryInfo.GetAvailablePhysicalMemory();
                if (ownApplication)
                {
                    // The stack size is the smaller of available memory and 100 MB, so 4 GB
                    // available gives 100 MB; this path applies no 1 MB floor. Join blocks Show
                    // until the window thread ends.
                    windowThread = new Thread(MainWindowStart, (int)Math.Min(ramPhysicalAvailable, 100 * 1024 * 1024))
                                       {
                                           // application starts with a thread stack size of of 100 megabyte
                                           Name = "Trace analyzer thread"
                                       };

                    // WinForms windows need a single-threaded apartment, so the apartment state is
                    // set before Start.
                    windowThread.SetApartmentState(ApartmentState.STA);
                    windowThread.Start();
                    windowThread.Join();
                    return 0;
                }

                // if already in memory load trace analyzer
                if (mFormMain != null)
                {
                    // A hosted caller gets -1 while a load is in progress. The finally block
                    // clears the flag even if LoadOutput throws, so a failed load does not block
                    // later calls.
                    if (mIsApplicationRunning)
                    {
                        return -1;
                    }
                    try
                    {
                        mIsApplicationRunning = true;
                        FormMain.LoadOutput(FileName);
                    }
                    finally
                    {
                        mIsApplicationRunning = false;
                    }
                    return 0;
                }

                // Raised to 1 MB before the 100 MB cap is applied: 512 KB available gives 1 MB,
                // and 8 GB gives 100 MB.
                if (ramPhysicalAvailable < 1024 * 1024)
                {
                    ramPhysicalAvailable = 1024 * 1024;    // Default stack size of a thread is one MByte
                }

                // This thread is not joined, so Show returns while the window runs on its own
                // thread.
                windowThread = new Thread(MainWindowStart, (int)Math.Min(ramPhysicalAvailable, 100 * 1024 * 1024));
                windowThread.SetApartmentState(ApartmentState.STA);
                windowThread.Start();
            }
            catch (Exception e)
            {
                // Any failure in parsing or starting is reported through HandleException, and Show
                // still returns 0.
                FormMain.HandleException(e);
            }

            return 0;
        }

        /// <summary>
        /// Shows the output type dialog for args[0] and copies the user's choice into GetTrace and
        /// GetCache. Returns false when the dialog is not confirmed with OK, and both values then
        /// stay unchanged.
        /// </summary>
        private static bool WpfShowChooseOutputType(IList<string> args, bool fileIsSnapshot)
        {
            var fileName = args[0];
            // The cache choice is offered only when a file named after the trace with an added
            // suffix exists and the file is not a snapshot.
            var fileProfileCacheExist = File.Exists(fileName + StringPool.GetString(50425)) ? !fileIsSnapshot : false;

            // Set before the dialog opens, so FileName holds args[0] even when the dialog is
            // cancelled.
            FileName = fileName;

            ILicenseManager lm = null;
            // Without an existing main form, the dialog gets a null license manager.
            if (FormMain.Instance != null)
                lm = FormMain.Instance.Lm;

            var dlg = new DlgChooseOutputType(lm) { 
                OutputType = DlgChooseOutputType.ProfileType.Profile,
                FileProfileCacheExist = fileProfileCacheExist,
            };

            dlg.OutputType = DlgChooseOutputType.ProfileType.Profile;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                GetTrace = dlg.IsTraceAndProfile();
                GetCache = dlg.LoadProfileFromCache;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Body of the window thread: creates the main form, starts processing FileName, and runs
        /// the message loop until the form closes.
        /// </summary>
        [STAThread]
        private static void MainWindowStart(object various)
        {
            try
            {
                Application.SetCompatibleTextRenderingDefault(false);
                mFormMain = FormMainInstance.Create();
                if (ParentForm != null)
                {
                    // Closing the host's parent form ends the message loop, so the analyzer window
                    // does not stay open after its host closes.
                    ParentForm.FormClosed += delegate
                                                 {
                                                     if (mFormMain != null)
                                                     {
                                                         Application.Exit();
                                                     }
                                                 };
                }

                // Set before loading starts and cleared by LoadCompleted, so Show refuses a second
                // load in the meantime.
                mIsApplicationRunning = true;
                mFormMain.LoadCompleted += delegate
                                               {
                                                   mIsApplicationRunning = false;
                                               };
                // Processing is started through FormMain.Instance before the message loop runs.
                FormMain.Instance.StartProcessingFile(FileName, null);
                mFormMain.TopMost = false;
                Application.Run(mFormMain);
            }
            catch (Exception e)
            {
                // Cleared here because a failed start would otherwise leave the flag set and make
                // Show return -1.
                mIsApplicationRunning = false;
                FormMain.HandleException(e);
            }
        }

        /// <summary>
        /// last analyzed data
        /// </summary>
        public static AnalyzedData AnalyzedMainData { get; set; }

        /// <summary>
        /// all available trace outpouts and the filenames of corresponding traces
        /// </summary>
        public static Dictionary<TraceOutput, string> TraceOutput2TracePath { get; set; }

        /// <summary>
        /// Profile info for each trace output, filled together with TraceOutput2TracePath by
        /// RegisterOutput.
        /// </summary>
        public static Dictionary<TraceOutput, TraceProfileInfo> TraceOutput2TPI { get; set; }

        /// <summary>
        /// Records an output under its path key, replacing any earlier entry for the same output,
        /// and merges the output's merged outputs into the current output's list.
        /// </summary>
        internal static void RegisterOutput(string key, TraceOutput to, TraceProfileInfo tpi)
        {
            TraceOutput2TracePath[to] = key;
            TraceOutput2TPI[to] = tpi;
            if (to.MergedOutputs != null)
            {
                // Nothing is merged when there is no current output.
                if (TraceOutput != null)
                {
                    // Builds a union that keeps the current order and appends only new items,
                    // checked with List.Contains; current [A, B] and new [B, C] give [A, B, C].
                    var localMergedOutputs = new List<TraceOutput>();
                    if (TraceOutput?.MergedOutputs != null)
                        localMergedOutputs.AddRange(TraceOutput.MergedOutputs);
                    foreach (var output in to.MergedOutputs)
                    {
                        if (!localMergedOutputs.Contains(output))
                        {
                            localMergedOutputs.Add(output);
                        }
                    }
                    TraceOutput.MergedOutputs = localMergedOutputs.ToArray();
                }
            }
        }

        /// <summary>
        /// Returns the full trace path stored in the profile info; a null map throws.
        /// </summary>
        internal static string GetTraceFilePath(TraceProfileInfo map)
        {
            return map.TraceFileFullPath;
        }

        public static bool GetTraceSpecified { get; set; }

        public static bool AskScenario { get; set; }

        /// <summary>
        /// True when trace preprocessing is on or when user trace messages are enabled.
        /// </summary>
        public static bool GetArgs
        {
            get
            {
                return GetTrace || MethodInfo.UserTraceMessagesEnabled;
            }
        }

        /// <summary>
        /// Searches the values one by one with case-sensitive string equality; returns the first
        /// matching output in dictionary order, or null when no path matches.
        /// </summary>
        internal static TraceOutput FindOutputByPath(string tredKey)
        {
            foreach (var k in TraceOutput2TracePath.Keys)
            {
                var u = TraceOutput2TracePath[k];
                if (tredKey == u)
                {
                    return k;
                }
            }
            return null;
        }

        /// <summary>
        /// Set by -loadlayers= only when the file exists, and null otherwise.
        /// </summary>
        public static string LayerDefinitionFile { get; set; }

        private static bool _isAviPlus;

        /// <summary>
        /// Main sets the flag through its field when a 'z' argument gives today's date.
        /// </summary>
        public static bool AviPlus
        {
            get
            {
                return _isAviPlus;
            }
            private set
            {
                _isAviPlus = value;
            }
        }

        private static string _focusWith;

        /// <summary>
        /// Set by -focuswith=, lower-cased and with surrounding quotes removed; its entries are
        /// separated by ';'.
        /// </summary>
        public static string FocusWith
        {
            get
            {
                return _focusWith;
            }
            private set
            {
                _focusWith = value;
            }
        }

        /// <summary>
        /// Checks if the specified function is wrote in a standard way.
        /// If it is not it returns the warning string; Otherwise returns null.
        /// </summary>
        /// <param name="function">The function to check. If null then the <see cref="FocusWith"/> property is used.</param>
        /// <returns>Non null string if the specified/FocusWith function is not written in a standard way.</returns>
        internal static string CheckFocusFilter(string function = null)
        {
            // An empty argument falls back to FocusWith; when both are empty there is nothing to
            // check.
            if (string.IsNullOrEmpty(function))
            {
                function = FocusWith;
            }
            if (string.IsNullOrEmpty(function))
            {
                return null;
            }

            // Uses the blackbox filter of the first target process on the first target computer; a
            // missing link anywhere gives null, and the project checks are skipped.
            ProjectTargetComputerTargetProcessBlackboxFilter filterObj = TraceOutput?.Project?.TargetComputer?[0]?.TargetProcess?[0]?.BlackboxFilter;
            if (filterObj != null)
            {
                var found = false;
                // Focus-my-code comes first; the simplified filter list is checked only when
                // focus-my-code is off.
                if (filterObj.FocusMyCodeEnabled)
                {
                    // Empty entries are dropped, and an entry without a closing ')' gets '*'
                    // appended before matching, so 'Ns.Cls;Ns.Run()' gives 'Ns.Cls*' and
                    // 'Ns.Run()'. An exact match with the raw entry also counts.
                    foreach (string focusFunction in filterObj.FocusMyCode.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string normalizedFocusFunction = focusFunction;
                        if (!normalizedFocusFunction.EndsWith(")"))
                        {
                            normalizedFocusFunction += "*";
                        }
                        if (focusFunction == function || Utility.IsMatch(normalizedFocusFunction, function))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        return "The function (" + filterObj.FocusMyCode + ") specified in project-file has a syntax-error or projectSettings are not consistent with commandline-parameter. It does not match any module.";
                }
                else if (filterObj.List.Enabled)
                {
                    // Holds the first list entry that matches, is included or excluded, and has a
                    // group other than zero.
                    string foo = null; // non found
                    foreach (var e in filterObj.List.ListEntry)
                    {
                        if (Utility.IsMatch(e.Value, function))
                        {
                            // Entries that match but are neither included nor excluded are passed
                            // over. The first included or excluded match ends the search, and
                            // group 0 ends it without a warning.
                            if (e.Included || e.Excluded)
                            {
                                if (e.Group == 0)
                                {
                                    break;
                                }
                                else
                                {
                                    foo = e.Value;
                                    break;
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(foo))
                    {
                        return "The function("+function+")  has been found in project-file as simplified filter for module (" + foo + ") but syntax-error or projectSettings are not consistent with commandline-parameter.";
                    }
                }
            }

            // do we have a valid focus at all?
            if (FocusWith == null)  
                return null;

            // Checks the function against the command-line focus entries with the same
            // normalization as above. An empty FocusWith gives no entries, so a non-empty function
            // then gets the command-line warning.
            var functions = FocusWith.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            bool found2 = false;
            foreach (var focusFunction in functions)
            {
                string normalizedFocusFunction = focusFunction;
                if (!normalizedFocusFunction.EndsWith(")"))
                {
                    normalizedFocusFunction += "*";
                }
                if (focusFunction == function || Utility.IsMatch(normalizedFocusFunction, function))
                {
                    found2 = true;
                    break;
                }
            }
            if (!found2)
                return "The function " + FocusWith + " specified by command line has a syntax-error, it does not match any function or its syntax is inconsistent with commandline-parameter.";

            return null;
        }
    }

    /// <summary>
    /// Wraps MessageBox so the caption gets a fixed prefix; error boxes go to
    /// SimpleApiOriginal.ErrorMessageBox instead.
    /// </summary>
    public class UIMessageBox
    {
        /// <summary>
        /// Overrides UI caption with "Messsage" (frac translated) and displays message box using MessageBox.Show
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string mes,
                            string titlefrac, MessageBoxButtons mbb,
                            MessageBoxIcon mbi)
        {
            titlefrac = "Messsage" + titlefrac;
            // For errors, only the text and the prefixed caption are passed on; the owner and
            // buttons are not used.
            if (mbi == MessageBoxIcon.Error)
                return SimpleApiOriginal.ErrorMessageBox(mes, titlefrac);
            else
                return MessageBox.Show(owner, mes, "Messsage" + titlefrac, mbb, mbi);
        }
    }
   }
