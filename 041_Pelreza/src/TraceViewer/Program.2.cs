/*
 * Holds the trace viewer's process-wide state and its startup path. Main filters the raw command
 * line and hands the rest to Run, which parses options into static properties, may show a start
 * dialog, and then does one of three things: runs the main window on a dedicated STA thread and
 * waits for it, loads the input file into an existing host window, or starts that thread without
 * waiting. The static constructor sets the working directory and creates the two lookup tables
 * that RegisterOutput fills and FindOutputByPath reads. GetFocusTarget checks a focus target
 * against the primary output's filter settings and the FocusWith list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

using System.Windows.Forms;

namespace TraceViewer
{
	/// <summary>
	/// Provides application wide static variables and methods.
	/// </summary>
	public class Program
	{
		/// <summary>
		/// Runs before any static member is used, after the field initializers. It fixes the
		/// working directory so relative paths resolve the same way each run, and it creates the
		/// two output tables, which ClearState and RegisterOutput use without a null check.
		/// </summary>
		static Program()
		{
			if (Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.IsInstalledVersion)
			{
                Environment.CurrentDirectory = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AppDir;
			}
			else
			{
				// Under a debugger the current directory is left as the debugger set it. Otherwise
				// it becomes the folder of the entry assembly.
				if (!Debugger.IsAttached)
				{
					Environment.CurrentDirectory = Directory.GetParent(Assembly.GetEntryAssembly().Location).FullName;
				}
			}

            TraceOutput2TracePath = new Dictionary<Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput, string>();
            TraceOutput2TPI = new Dictionary<Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput, TraceProcessInfo>();
		}

		#region private fields

        /// <summary>
        /// Set while a host is loading a file and cleared by the host's StatusChanged event or when
        /// a direct load ends. Run returns -1 instead of starting a second load while this is set.
        /// </summary>
        private static bool s_loading = false;

        private static TraceSession s_session = null;

        private static string s_inputFile = null;

        private static string s_reportName = null;

        private static bool s_showDialogs = true;

        private static bool s_forceRun = false;

        private static bool s_skipChecks = false;

        private static bool s_promptOnStart = true;

        private static Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput s_primaryOutput = null;

        public static string AppTitle = StringTable.ReadString(117253);

        private static string[] s_mergeFileNames = null;

        /// <summary>
        /// -1 is the default. The start dialog is told a range was given only when this or
        /// ThreadLimit is above zero.
        /// </summary>
        private static long s_sampleRate = -1;

        private static string s_sourcePath = null;

        private static long s_threadLimit = -1;

        /// <summary>
        /// Defaults to long.MaxValue, which is the largest value this option can take.
        /// </summary>
        private static long s_byteLimit = long.MaxValue;

        private static string s_compareFile = null;

        private static MainForm s_host = null;

        /// <summary>
        /// The form behind the MainForm property. RunMainForm hooks its FormClosed event so that
        /// closing it exits the message loop once a host exists.
        /// </summary>
        private static System.Windows.Forms.Form mainFormForClosing = null;

        #endregion private fields

        #region public method

        /// <summary>
        /// Holds the thread most recently started by Run to host the main window. Each later start
        /// replaces the reference.
        /// </summary>
        private static System.Threading.Thread ThreadAnalyze = null;

        public static string[] MergeFileNames { get { return s_mergeFileNames; } set { s_mergeFileNames = value; } }

        /// <summary>
        /// Clears the load state here first and then the main window's static state.
        /// </summary>
        public static void Reset()
        {
            ClearState();
            TraceViewer.MainForm.ResetStaticState();
        }

        /// <summary>
        /// Drops everything tied to the loaded trace: both output tables, the shared TraceSession
        /// state, the session, the input file and the primary output. Command-line options such as
        /// ReportName or the limits stay as they are.
        /// </summary>
        public static void ClearState()
        {
            TraceOutput2TracePath.Clear();
            TraceOutput2TPI.Clear();
            TraceSession.Reset();

            s_session = null;
            s_inputFile = null;
            s_primaryOutput = null;
        }

        public static TraceSession Session
        {
            get
            {
                return s_session;
            }

            set
            {
                s_session = value;
            }
        }

        public static Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput MainOutput
        {
            get { return s_primaryOutput; }
            set { s_primaryOutput = value; }
        }

        public static string InputFile
        {
            get
            {
                return s_inputFile;
            }

            set
            {
                s_inputFile = value;
            }
        }

        public static string ReportName
        {
            get
            {
                return s_reportName;
            }

            set
            {
                s_reportName = value;
            }
        }

        public static long SampleRate
        {
            get
            {
                return s_sampleRate;
            }

            set
            {
                s_sampleRate = value;
            }
        }

        public static string SourcePath
        {
            get
            {
                return s_sourcePath;
            }

            set
            {
                s_sourcePath = value;
            }
        }

        /// <summary>
        /// Negative values other than -1 are replaced by -1 when set, so -1 is the only negative
        /// value this property holds. For example, setting -5 stores -1, while setting 0 or 7
        /// stores that value.
        /// </summary>
        public static long ThreadLimit
        {
            get
            {
                return s_threadLimit;
            }

            set
            {
                s_threadLimit = value;
                if (s_threadLimit < 0 && s_threadLimit != -1)
                {
                    // Invalid value.
                    s_threadLimit = -1;
                }
            }
        }

        public static long ByteLimit
        {
            get
            {
                return s_byteLimit;
            }

            set
            {
                s_byteLimit = value;
            }
        }

        public static bool ShowDialogs
        {
            get
            {
                return s_showDialogs;
            }

            set
            {
                s_showDialogs = value;
            }
        }

        public static bool ForceRun
        {
            get
            {
                return s_forceRun;
            }

            set
            {
                s_forceRun = value;
            }
        }

        public static string CompareFile
        {
            get
            {
                return s_compareFile;
            }

            set
            {
                s_compareFile = value;
            }
        }

        public static bool SkipChecks
        {
            get
            {
                return s_skipChecks;
            }

            set
            {
                s_skipChecks = value;
            }
        }

        public static bool PromptOnStart
        {
            get
            {
                return s_promptOnStart;
            }

            set
            {
                s_promptOnStart = value;
            }
        }

        public static MainForm Host
        {
            get
            {
                return s_host;
            }

            set
            {
                s_host = value;
            }
        }

        /// <summary>
        /// This property shares its name with the TraceViewer.MainForm type. Code in this class
        /// therefore writes TraceViewer.MainForm when it means the type.
        /// </summary>
        public static Form MainForm
        {
            get
            {
                return mainFormForClosing;
            }

            set
            {
                mainFormForClosing = value;
            }
        }

        [STAThread]
        public static int Main(string[] args)
        {
            // Collects the arguments that Run will see. Null and empty entries, the ticks option
            // and one exact flag are not passed on.
            List<string> arguments = new List<string>();
            foreach (string arg in args)
            {
                string lowerArg = arg?.ToLower();
                if (string.IsNullOrEmpty(lowerArg))
                {
                    continue;
                }

                // This test uses the lowered text, but the split uses the original argument. The
                // value is only accepted in the form name=value, which gives exactly two parts.
                if (lowerArg.StartsWith(StringTable.ReadString(115884)))
                {
                    string[] parts = arg.Split(new char[] { '=' });
                    if (parts.Length == 2)
                    {
                        // The number is shifted right by four bits and then read as DateTime
                        // ticks. AviPlus is set only when that moment falls on the current local
                        // date.
                        ulong ticks = (ulong)long.Parse(parts[1]) >> 4;
                        if (DateTime.Today == new DateTime((long)ticks).Date)
                        {
                            AviPlus = true;
                        }
                    }
                }
                else
                {
                    if (lowerArg.Equals(StringTable.ReadString(115893)))
                    {
                        continue;
                    }

                    arguments.Add(arg);
                }
            }

            return Run(arguments, true);
        }

        /// <summary>
        /// Parses the options into the static properties and then starts or feeds the viewer. When
        /// startUi is true it blocks until the window thread ends. Exceptions are logged and 0 is
        /// returned. Only these four flags are reset on each call; the other options keep values
        /// from earlier calls.
        /// </summary>
        public static int Run(IList<string> args, bool startUi)
        {
            if (startUi)
            {
                Application.EnableVisualStyles();
            }

            AskScenario = false;
            PromptOnStart = true;
            ShowDialogs = true;
            ForceRun = false;

            try
            {
                double memory;
                // Options are parsed only when there are two or more arguments, and the first is
                // always taken as the input file. With a single argument the start dialog decides.
                // With none, InputFile keeps its earlier value.
                if (args.Count > 1)
                {
                    InputFile = args[0];
                    for (int i = 0; i < args.Count; i++)
                    {
                        string arg = args[i];
                        string option = arg.ToLower();
                        // For every argument after the first, a leading form from one table entry
                        // has its first character replaced by another prefix. This lets both
                        // spellings reach the same comparisons below. The first argument is still
                        // checked against the options, but it is never rewritten.
                        if (i > 0)
                        {
                            if (option.StartsWith(StringTable.ReadString(44386)))
                            {
                                option = StringTable.ReadString(115902) + option.Substring(1);
                            }
                        }

                        if (option.Equals(StringTable.ReadString(115905)))
                        {
                            ShowDialogs = false;
                        }
                        else if (option.Equals(StringTable.ReadString(115924)))
                        {
                            AskScenario = true;
                        }
                        else if (option.Equals(StringTable.ReadString(115949)))
                        {
                            ForceRun = true;
                        }
                        else if (option.Equals(StringTable.ReadString(115966)))
                        {
                            PromptOnStart = false;
                        }
                        else if (option.StartsWith(StringTable.ReadString(115987)))
                        {
                            // Values taken from the lowered option are lowercase. long.Parse
                            // throws on text that is not a number, and the catch below logs it.
                            string value = option.Replace(StringTable.ReadString(115987), "");
                            SampleRate = long.Parse(value);
                        }
                        else if (option.StartsWith(StringTable.ReadString(116000)))
                        {
                            string value = option.Replace(StringTable.ReadString(116000), "");
                            ThreadLimit = long.Parse(value);
                        }
                        else if (option.StartsWith(StringTable.ReadString(116013)))
                        {
                            string value = option.Replace(StringTable.ReadString(116013), "");
                            ByteLimit = long.Parse(value);
                        }
                        else if (option.StartsWith(StringTable.ReadString(116040)))
                        {
                            // Uses the original argument rather than the lowered option, so the
                            // tag keeps its case; the prefix is cut off by its length, so any
                            // spelling of it is removed.
                            string value = arg.Substring(arg.Length - option.Length + StringTable.ReadString(116040).Length);
                            TraceMessageSettings.TraceMessageStartTag = value;
                        }
                        else if (option.StartsWith(StringTable.ReadString(116085)))
                        {
                            // Cut from the original argument in the same way as the start tag
                            // above, so case is kept. If the prefix was rewritten, arg.Length -
                            // option.Length makes up the difference in length. Without a rewrite
                            // the offset is just the prefix length.
                            string value = arg.Substring(arg.Length - option.Length + StringTable.ReadString(116085).Length);
                            TraceMessageSettings.TraceMessageEndTag = value;
                        }
                        else if (option.Equals(StringTable.ReadString(116126)))
                        {
                            SkipChecks = true;
                        }
                        else if (option.StartsWith(StringTable.ReadString(116149)))
                        {
                            // Taken from the lowered option, so the compare path is lowercase. The
                            // check after the loop compares file names while ignoring case.
                            CompareFile = option.Replace(StringTable.ReadString(116149), "");
                        }
                        else if (option.StartsWith(StringTable.ReadString(116172)))
                        {
                            string value = option.Replace(StringTable.ReadString(116172), "");
                            string[] fileNames = value.Split(new char[] { ',' });
                            MergeFileNames = fileNames;
                        }
                        else if (option.StartsWith(StringTable.ReadString(116187)))
                        {
                            ReportName = option.Replace(StringTable.ReadString(116187), "");
                        }
                        else if (option.StartsWith(StringTable.ReadString(116216)))
                        {
                            // Surrounding double quotes are trimmed, so a quoted list and an
                            // unquoted list give the same FocusWith.
                            FocusWith = option.Replace(StringTable.ReadString(116216), "").Trim(new char[] { '"' });
                        }
                        else if (option.StartsWith(StringTable.ReadString(116239)))
                        {
                            string value = arg.Substring(arg.Length - option.Length + StringTable.ReadString(116239).Length);
                            SourcePath = value;
                        }
                        else if (option.StartsWith(StringTable.ReadString(116260)))
                        {
                            // A layer file that does not exist clears the setting instead of
                            // keeping a path that cannot be read.
                            string value = option.Replace(StringTable.ReadString(116260), "");
                            if (File.Exists(value))
                            {
                                LayerDefinitionFile = value;
                            }
                            else
                            {
                                LayerDefinitionFile = null;
                            }
                        }
                    }

                    // The dialog is shown only when asked for. Cancelling it ends Run with 0 and
                    // nothing is loaded.
                    if (AskScenario && !ShowStartDialog(args, SampleRate > 0 || ThreadLimit > 0))
                    {
                        return 0;
                    }
                }
                else if (args.Count == 1)
                {
                    if (!ShowStartDialog(args, false))
                    {
                        return 0;
                    }
                }

                // A compare file with the same file name as the input, ignoring case and folder,
                // is dropped. When both are null the comparison is 0 and CompareFile stays null.
                if (string.Compare(Path.GetFileName(CompareFile), Path.GetFileName(InputFile), true) == 0)
                {
                    CompareFile = null;
                }

                // The free-memory figure is used as a byte count to size the window thread's
                // stack, capped at 104857600 (100 MiB).
                memory = MemoryInfo.GetFreeMemory();
                if (startUi)
                {
                    // In the UI path the window runs on its own STA thread, and Join keeps Run
                    // blocked until Application.Run on that thread returns. The 1 MiB floor below
                    // is not applied here.
                    ThreadAnalyze = new Thread(new ParameterizedThreadStart(RunMainForm), (int)Math.Min((long)memory, 104857600L)) { Name = StringTable.ReadString(116281) };
                    ThreadAnalyze.SetApartmentState(ApartmentState.STA);
                    ThreadAnalyze.Start();
                    ThreadAnalyze.Join();
                    return 0;
                }

                // When there is already a host window, the file is loaded into it and no new
                // thread is started. s_loading keeps a second Run from starting a load during the
                // first one.
                if (Host != null)
                {
                    if (s_loading)
                    {
                        return -1;
                    }

                    try
                    {
                        s_loading = true;
                        Host.LoadTraceFile2(InputFile);
                    }
                    finally
                    {
                        s_loading = false;
                    }

                    return 0;
                }

                // Without UI and without a host, the stack size is kept at no less than 1048576
                // bytes (1 MiB). The thread is not joined, so Run returns 0 at once.
                if (memory < 1048576.0)
                {
                    memory = 1048576.0;
                }

                ThreadAnalyze = new Thread(new ParameterizedThreadStart(RunMainForm), (int)Math.Min((long)memory, 104857600L));
                ThreadAnalyze.SetApartmentState(ApartmentState.STA);
                ThreadAnalyze.Start();
            }
            catch (Exception ex)
            {
                TraceViewer.MainForm.LogException(ex);
            }

            return 0;
        }

        /// <summary>
        /// Shows the options dialog for the first argument and returns false if the user cancels.
        /// On OK it copies two choices into ShowDialogs and ForceRun. The dialog starts active only
        /// when a marker file named after the trace exists and no range was given on the command
        /// line.
        /// </summary>
        private static bool ShowStartDialog(IList<string> args, bool rangeGiven)
        {
            string traceFile = args[0];
            bool active = !rangeGiven;
            InputFile = traceFile;

            FeatureGate gate = null;
            // If no main window exists yet, the dialog gets a null gate.
            if (TraceViewer.MainForm.Instance != null)
            {
                gate = TraceViewer.MainForm.Instance.TraceSession;
            }

            OptionsDialog dialog = new OptionsDialog(gate) { Choice = OptionsDialog.ChoiceMode.Primary };
            string markerFile = traceFile + StringTable.ReadString(100981);
            if (File.Exists(markerFile))
            {
                dialog.Active = active;
            }
            else
            {
                dialog.Active = false;
            }

            dialog.Choice = OptionsDialog.ChoiceMode.Primary;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                ShowDialogs = dialog.IsSecondaryChecked();
                ForceRun = dialog.ExtraChecked;
                return true;
            }
            else
            {
                return false;
            }
        }

        [STAThread]
        private static void RunMainForm(object state)
        {
            try
            {
                Application.SetCompatibleTextRenderingDefault(false);
                s_host = Settings.Create();
                // This hooks the form set through the MainForm property, not the host just
                // created. It is skipped when that property is null.
                if (MainForm != null)
                {
                    MainForm.FormClosed += new FormClosedEventHandler(OnMainFormClosed);
                }

                // Marks a load in progress until the host raises StatusChanged, and
                // OnStatusChanged then clears it.
                s_loading = true;
                s_host.StatusChanged += new EventHandler(OnStatusChanged);
                // Uses the type's static Instance, which is expected to be set by the time
                // Settings.Create returns.
                TraceViewer.MainForm.Instance.UpdateTitle(InputFile, null);
                s_host.TopMost = false;
                Application.Run(s_host);
            }
            catch (Exception)
            {
            }
        }

        private static void OnMainFormClosed(object sender, FormClosedEventArgs e)
        {
            // Only exits the application once a host has been created, so closing the form earlier
            // leaves the loop alone.
            if (s_host != null)
            {
                Application.Exit();
            }
        }

        private static void OnStatusChanged(object sender, EventArgs e)
        {
            s_loading = false;
        }

        public static TraceData AnalyzedMainData { get; set; }

        public static Dictionary<Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput, string> TraceOutput2TracePath { get; set; }

        public static Dictionary<Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput, TraceProcessInfo> TraceOutput2TPI { get; set; }

        #endregion

        #region Interal methods

        /// <summary>
        /// Records the trace path and process info for an output, replacing any earlier entries for
        /// the same output. Its merged outputs are then added to the primary output's list, keeping
        /// order and skipping ones already there. For example, a main list [A, B] and a new list
        /// [B, C] become [A, B, C]. Nothing is merged while MainOutput is null.
        /// </summary>
        internal static void RegisterOutput(string tracefn, Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput traceOutput, TraceProcessInfo tpi)
        {
            TraceOutput2TracePath[traceOutput] = tracefn;
            TraceOutput2TPI[traceOutput] = tpi;

            // Sync merged outputs
            if (traceOutput.MergedOutputs != null && MainOutput != null)
            {
                List<Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput> newList = new List<Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput>();
                if (MainOutput?.MergedOutputs != null)
                {
                    newList.AddRange(MainOutput.MergedOutputs);
                }

                foreach (Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput o in traceOutput.MergedOutputs)
                {
                    if (!newList.Contains(o))
                    {
                        newList.Add(o);
                    }
                }

                MainOutput.MergedOutputs = newList.ToArray();
            }
        }

        /// <summary>
        /// Reads the path straight from the process info. The tables filled by RegisterOutput are
        /// not used.
        /// </summary>
        internal static string GetTraceFilePath(TraceProcessInfo tpi)
        {
            return tpi.TraceFileFullPath;
        }

        public static bool GetTraceSpecified { get; set; }

        public static bool AskScenario { get; set; }

        /// <summary>
        /// True when dialogs are on or user trace messages are enabled, so messages can still show
        /// when ShowDialogs is false.
        /// </summary>
        public static bool ShowMessages
        {
            get
            {
                return ShowDialogs || TraceMessageSettings.UserTraceMessagesEnabled;
            }
        }

        /// <summary>
        /// Scans the registered outputs and returns the first whose path equals s exactly, with
        /// case counting. Returns null when none match.
        /// </summary>
        internal static Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput FindOutputByPath(string s)
        {
            foreach (Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput traceOutput in TraceOutput2TracePath.Keys)
            {
                string tracePath = TraceOutput2TracePath[traceOutput];
                if (s == tracePath)
                {
                    return traceOutput;
                }
            }

            return null;
        }

        public static string LayerDefinitionFile { get; set; }

        public static bool AviPlus { get; private set; }

        public static string FocusWith { get; private set; }

        /// <summary>
        /// Returns null when the target is acceptable or when there is nothing to check. Otherwise
        /// it returns a message built from table text. The target defaults to FocusWith. It is
        /// checked first against the blackbox filter of the first process of the first target
        /// computer of MainOutput, and then against the FocusWith list.
        /// </summary>
        internal static string GetFocusTarget(string target = null)
        {
            if (string.IsNullOrEmpty(target))
            {
                target = FocusWith;
            }
            if (string.IsNullOrEmpty(target)) return null;

            Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessBlackboxFilter blackboxFilter = MainOutput?.Project?.TargetComputer[0]?.TargetProcess[0]?.BlackboxFilter;
            bool Found = false;
            if (blackboxFilter != null)
            {
                if (blackboxFilter.FocusMyCodeEnabled)
                {
                    // Each entry of the semicolon-separated list gets the same suffix added if it
                    // lacks it, and is then matched against the target. The first hit stops the
                    // loop, and no hit returns the message that names the list.
                    string[] processes = blackboxFilter.FocusMyCode.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string process in processes)
                    {
                        string value = process;
                        if (!value.EndsWith(StringTable.ReadString(19328)))
                        {
                            value += StringTable.ReadString(19328);
                        }

                        if (TextMatcher.IsMatch(value, target))
                        {
                            Found = true;
                            break;
                        }
                    }

                    if (!Found)
                    {
                        return string.Concat(StringTable.ReadString(116294), blackboxFilter.FocusMyCode, StringTable.ReadString(116363));
                    }
                }
                else if (blackboxFilter.List.Enabled)
                {
                    string match = null;
                    // Only the first matching entry that is included or excluded counts. If its
                    // group is 0, the loop stops with no message. In any other group the loop
                    // stops and returns a message naming that entry's value.
                    foreach (Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ListEntry listEntry in blackboxFilter.List.ListEntry)
                    {
                        if (TextMatcher.IsMatch(listEntry.Value, target))
                        {
                            if (listEntry.Included || listEntry.Excluded)
                            {
                                if (listEntry.Group == 0)
                                {
                                    break;
                                }
                                else
                                {
                                    match = listEntry.Value;
                                    break;
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(match))
                    {
                        return string.Concat(StringTable.ReadString(116653), match, StringTable.ReadString(116762));
                    }
                }
            }

            // Reached when the filter check did not return. An empty FocusWith yields no entries,
            // so no match is found and the message below is returned.
            if (FocusWith == null) return null;
            string[] processes2 = FocusWith.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            Found = false;
            foreach (string process in processes2)
            {
                string value = process;
                if (!value.EndsWith(StringTable.ReadString(19328)))
                {
                    value += StringTable.ReadString(19328);
                }

                if (TextMatcher.IsMatch(value, target))
                {
                    Found = true;
                    break;
                }
            }

            if (!Found)
            {
                return string.Concat(StringTable.ReadString(116902), FocusWith, StringTable.ReadString(116967));
            }

            return null;
        }

        #endregion Interal methods
    }
}
