/*
 * Resolves thread ids to names and code addresses to loaded modules, reads binary stack-site files
 * and tab-separated symbol logs into function and locator maps, and drives the status bar's busy
 * and progress display. LoadFunctionMap fills FunctionInfoMap and LocatorInfoMap, and
 * LoadStackSites then looks each recorded frame up in those same maps, creating pseudo entries for
 * ids they lack. Progress text from the target process goes through UpdateProgressFromText, which
 * either moves the progress bar or shows a status message. Two timers, held in autoSaveTimer and
 * refreshTimer, later clear the busy state and hide the bar. Static helpers prepare background
 * services and store the processor clock rate in baseZoomLevel, which FormatSymbolLog uses to turn
 * timestamps into milliseconds.
 */
namespace Analysis
{
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Diagnostics;
    using System.Text;
    using ChartDirector;
    using Pelreza.RuntimeAnalyzer;
    using Pelreza.SpeedTrace.Engine;
    using Pelreza.SpeedTrace.TraceProcessing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading.Tasks;
    using System.Collections;
    using Pelreza.RuntimeAnalyzer.Controls;
    using System.Linq;
    using System.Threading;
    using Pelreza.LicenseManager;
    using Pelreza.SpeedTrace.TraceAnalyzer;
    using Pelreza.Common;
    using Pelreza.RuntimeAnalyzer.Forms;
    using System.IO.Compression;
    using System.Management;
    using Pelreza.SpeedTrace.Migration;



    internal sealed partial class AnalysisControl : UserControl, IAnalysisContext, IProgressContext, INotifyPropertyChanged, IAnalyzerCommands, IRtaConnectorClient, IRtaConnectorClientBase, IRefreshable
    {

        #region Constructor/FormLoad/FormClosing
        /// <summary>
        /// Measures the screen DPI from a desktop graphics context, scales the vertical padding by
        /// it, registers the chart code, builds the designer components, and then docks and styles
        /// them.
        /// </summary>
        public void InitializeLayout()
        {
		    // 96 DPI is the baseline at which no scaling applies.
		    float xDpi = 96f, yDpi = 96f;
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero)) 
            {
                xDpi = g.DpiY;
                yDpi = g.DpiX;
            }
	    // For example, at 144 DPI the ratio is 1.5, so the 44-pixel padding becomes 66.
	    float dpiratio = xDpi / 96f;
            PaddingY = (int)(44 * dpiratio);

            // The chart library code is registered before InitializeComponent creates any chart
            // controls.
            string LicenseID = ChartDirector.Chart.setLicenseCode("CHARTDIRECTOR-LICENSE-CODE");

            StatusLog.SetMessage("Initializing ...");
            // Must run before the lines below, because they touch designer-created panels that
            // don't exist until this call.
            InitializeComponent();
            // The content panel fills whatever space is left once the toolbar is docked at the
            // bottom and the main panel at the right.
            contentPanel.Dock = DockStyle.Fill;
            toolbarPanel.Dock = DockStyle.Bottom;
            mainPanel.Dock = DockStyle.Right;

            contentPanel.Padding = new Padding(0, 0, 0, 0);
            toolbarPanel.Padding = new Padding(0, 0, 0, 0);
            toolbarPanel.Visible = true;
            timelineLayout.DisplayStyleProvider.ShowTabCloser = false;

            // Options are applied only after the components they configure exist.
            ApplyOptions(Options);

		    this.BackColor = System.Drawing.Color.Red;  
            this.AutoScroll = false; // remove scrollbar
	    // Both strips share the same flat renderer so they look alike.
	    statusStrip.Renderer = (ToolStripRenderer)new FlatToolStripRenderer();
	    navigationState.Renderer = (ToolStripRenderer)new FlatToolStripRenderer();
            // F5 triggers a reload; see HandlePanelKeyDown.
            KeyDown += new System.Windows.Forms.KeyEventHandler(HandlePanelKeyDown);

        }

        public void HandleStatusMessage(string message)
        {
        }
        #endregion 
        #region filename,thread/codesite

        /// <summary>
        /// Searches both the live thread list and the reference thread list and returns the
        /// RankName of the first thread whose id matches. If nothing matches, or the match has a
        /// null name, it returns the id in lowercase hex; for example, 4660 becomes "1234".
        /// </summary>
        private string ResolveThreadName(long ulThreadId)
        {
            var v = from x in ResultControl.ThreadView.ThreadItems.Union(ResultControl.ThreadView.ReferenceThreadList)
                    where x.ThreadId == ulThreadId
                    select x.RankName;

            var t = v.FirstOrDefault();
            if (t != null)
            {
                return t;
            }
            return ulThreadId.ToString("x");
        }




        /// <summary>
        /// Finds the module whose address range contains the given address. The list must be sorted
        /// by ModuleBaseAddress ascending. Example: with modules at 0x1000 (size 0x500) and 0x3000,
        /// address 0x1200 has no exact match, so the search returns ~1, and that becomes index 1,
        /// then 0. Module 0x1000 covers it, because 0x1200 &lt;= 0x1500. Address 0x2000 reaches the
        /// same module, fails the range check and yields null. The upper bound is inclusive.
        /// </summary>
        private ModuleInfo FindModuleByAddress(long address)
        {
            var modules = ModuleListSortedByAddress;

            if (modules == null)
            {
                return null;
            }

            // A probe that carries only the key the comparer reads.
            var m1 = new ModuleInfo() { ModuleBaseAddress = address };
            int res = modules.BinarySearch(m1, new ComparisonComparer<ModuleInfo>((l, r) => l.ModuleBaseAddress.CompareTo(r.ModuleBaseAddress)));
            ModuleInfo m;
            if (res < 0)
            {
                // The complement of a negative result is the insertion index, meaning the first
                // module whose base is above the address.
                res = ~res;
                if (res > 0)
                {
                    // Steps back to the module with the greatest base below the address. At index
                    // 0 nothing lies below, so the range check that follows rejects it.
                    res--;
                }

                // This fails only for an empty list, where the insertion index is 0 and Count is
                // 0.
                if (res < modules.Count)
                {
                    m = modules[res];
                }
                else
                {
                    return null;
                }
            }
            else
            {
                m = modules[res];

            }

            // A hit or a nearest neighbour is still checked against the module's extent, so
            // addresses in gaps between modules return null.
            if (address >= m.ModuleBaseAddress && address <= m.ModuleBaseAddress + m.ModuleImageSize)
            {
                return m;
            }

            return null;

        }

        /// <summary>
        /// Returns the first module whose path ends with the given text, ignoring case, so "a.dll"
        /// also matches "xa.dll". ModuleListSortedByAddress must already be set, because the LINQ
        /// call throws on null.
        /// </summary>
        private ModuleInfo FindModuleByName(string path)
        {
            return ModuleListSortedByAddress.FirstOrDefault(x => x.ModulePath.EndsWith(path, StringComparison.OrdinalIgnoreCase));
        }

        private string GetDisplayPath(string path)
        {
            return Pelreza.RuntimeAnalyzer.Controls.CommonTools.TrueName(path);
        }

        /// <summary>
        /// On F5, reloads and marks the key handled. DoEvents pumps pending messages only when
        /// already on the UI thread.
        /// </summary>
        private void HandlePanelKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.F5)
            {
                Reload(true);
                e.Handled = true;
                if (!InvokeRequired)
                {
                    Application.DoEvents();
                }
            }
        }


        #endregion

        #region ProcessData/ReadFiles/ProcessFile/ProgressForm

        /// <summary>
        /// Reads records made of a UInt64 site id and a UInt64 frame count, then that many pairs of
        /// UInt64 function id and UInt64 locator id. A missing file yields an empty dictionary
        /// without starting progress. Only frames that CommonTools.IsManagedCode accepts are kept,
        /// so Stack and IPStack always grow together and stay index-aligned.
        /// </summary>
        private Dictionary<uint, SiteInfo> LoadStackSites(string fileName)
        {
            Dictionary<uint, SiteInfo> dictSite = new Dictionary<uint, SiteInfo>();

            if (!File.Exists(fileName))
            {
                return dictSite;
            }

            var progress = ((IAnalysisContext)this).UpdateProgressStart("Stacksite processing...");


            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1024 * 1024))
            {
                using (var br = new BinaryReader(fs))
                {

                    int progresscount = 0;
                    // Held as a double so that position divided by length gives a fraction rather
                    // than an integer.
                    double fileLength = br.BaseStream.Length;
                    DateTime lastProgress = DateTime.Now;

                    while (true)
                    {
                        progresscount++;
                        // Progress is reported at most every 100 ms. For example, at byte
                        // 25,000,000 of a 50,000,000-byte file it reports 0.5.
                        if ((DateTime.Now - lastProgress).TotalMilliseconds > 100)
                        {
                            double readpercent = br.BaseStream.Position;
                            progress.SetProgress(readpercent / fileLength);
                            lastProgress = DateTime.Now;
                        }

                        if (!br.BaseStream.CanRead)
                        {
                            break;
                        }
                        try
                        {
                            SiteInfo site = new SiteInfo();
                            // Both header values are cut to 32 bits; ids above uint.MaxValue lose
                            // their high bits.
                            uint siteRefId = (uint)br.ReadUInt64();
                            uint siteLength = (uint)br.ReadUInt64();
                            site.SiteId = siteRefId;

                            for (int i = 0; i < siteLength; i++)
                            {
                                ulong funcId = br.ReadUInt64();
                                long locatorId = (long)br.ReadUInt64();
                                // The locator id in lowercase hex becomes the name of a pseudo
                                // function; for example, 4096 gives "1000".
                                var funcName = locatorId.ToString("x");
                                FunctionInfo funcRef;
                                // A function found in the map was seen in the symbol log, so its
                                // pseudo flag is cleared.
                                if (FunctionInfoMap.TryGetValue((long)funcId, out funcRef))
                                {
                                    funcRef = FunctionInfoMap[(long)funcId];
                                    funcRef.IsPseudo = false;
                                }
                                else
                                {
                                    // An unknown function id gets a new pseudo function per frame,
                                    // and its module path is looked up from the hex name.
                                    MemberFunctionInfo mfr = new MemberFunctionInfo() { FunctionName = funcName };
                                    mfr.ModulePath = LookUpModulePathConvert(mfr.FunctionName);
                                    funcRef = new FunctionInfo(mfr) { IsPseudo = true };
                                }

                                LocatorInfo locator;
                                // Locator ids are matched against the address keys that
                                // LoadFunctionMap stores.
                                if (LocatorInfoMap.ContainsKey(locatorId))
                                {
                                    locator = LocatorInfoMap[locatorId];
                                    locator.IsPseudo = false;
                                }
                                else
                                {
                                    // Unmatched frames each get their own pseudo locator, so none
                                    // of them share state.
                                    locator = new LocatorInfo(0, "0") { IsPseudo = true };
                                }
                                // A matched locator is the shared map entry, so this reassigns
                                // that entry's function for every frame that references it.
                                locator.FunctionInfo = funcRef;

                                // Fills in the module path only when the function doesn't already
                                // carry one.
                                if (string.IsNullOrEmpty(funcRef.FullModulePath))
                                {
                                    funcRef.FullModulePath = LookUpModulePathConvert(funcName);
                                }

                                if (Pelreza.RuntimeAnalyzer.Controls.CommonTools.IsManagedCode(funcRef, locator))
                                {
                                    site.Stack.Add(funcRef);
                                    site.IPStack.Add(locator);
                                }
                            }

                            // A repeated site id replaces the earlier site.
                            dictSite[siteRefId] = site;

                        }
                        catch (EndOfStreamException)// no more data
                        {
                            // A record cut off at the end of the file is dropped, because a site
                            // is stored only after all its frames have been read.
                            break;
                        }



                    }
                    progress.Complete();
                }
            }

            return dictSite;
        }

        /// <summary>
        /// Turns a symbol log into tab-separated text with each timestamp converted to
        /// milliseconds. It drops empty lines and lines containing "DBGHELP: MOD:". Any exception
        /// yields an empty string.
        /// </summary>
        private string FormatSymbolLog(string logFile)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                var lines = CommonTools.ReadAllLinesShareOption(logFile, 0, 0).Split('\n');
                long lastTime = 0;
                foreach (var l in lines)
                {
                    if (string.IsNullOrEmpty(l))
                    {
                        continue;
                    }
                    if (l.Contains("DBGHELP: MOD:"))
                    {
                        continue;
                    }

                    bool appendInline = false;
                    bool continuation = false;
                    // Symbol-load lines that report symbols, other than "no symbols loaded", are
                    // appended without a line break, so the next entry continues on the same
                    // output line.
                    if (!l.Contains("no symbols loaded") && Pelreza.Common.Utility.IsMatch("*DBGHELP:*-*symbols*", l))
                    {
                        appendInline = true;
                    }

                    var splitString = l.Split('\t');
                    long time;
                    string text;
                    // A line with a tab carries a raw timestamp in its first field. The load
                    // offset is subtracted from it, and it becomes the time used by any
                    // continuation lines that follow.
                    if (splitString.Length >= 2)
                    {
                        time = StringToLong(splitString[0]) - LoadTimeOffset;
                        lastTime = time;
                        text = splitString[1];
                    }
                    else
                    {
                        // A line without a tab continues the previous entry. It reuses that
                        // entry's time and is written without a time column.
                        continuation = true;
                        text = splitString[0];
                        time = lastTime;
                    }

                    // baseZoomLevel holds the clock rate in hertz that ReadCpuClockSpeed stored,
                    // so dividing by it converts ticks to seconds before scaling to milliseconds.
                    double milliseconds = time / baseZoomLevel * 1000d;
                    string entry = milliseconds.ToString("N2") + "\t" + text;
                    if (appendInline)
                    {
                        builder.Append(entry);
                    }
                    else if (continuation)
                    {
                        builder.AppendLine(text + "\t");
                    }
                    else
                    {
                        builder.AppendLine(entry + "\t");
                    }
                }

                return builder.ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Joins multi-line text into one line, with every kept line prefixed by a space and
        /// stripped of leading spaces. For example, "a\n  b" becomes " a b". Module-load lines are
        /// left out, and each one restarts the busy timer instead. Null or empty input gives "".
        /// </summary>
        private string JoinTraceLines(string errorMessage)
        {
            if (string.IsNullOrEmpty(errorMessage))
            {
                return "";
            }

            var splitLines = errorMessage.Split('\n');
            string newMessage = "";
            foreach (var l in splitLines)
            {
                if (l.Contains("DBGHELP: MOD:"))
                {
                    RestartBusyTimer();
                }
                else
                {
                    newMessage += " " + l.TrimStart(' ');
                }
            }

            return newMessage;

        }


        /// <summary>
        /// Each line with at least nine tab fields is read as column 0 = address and column 1 =
        /// stamp. Column 2 is the locator text and column 3 the line number. Columns 5, 6 and 8
        /// build the function descriptor. Shorter lines are skipped, a missing file leaves both
        /// maps unchanged, and repeated keys overwrite earlier entries.
        /// </summary>
        private void LoadFunctionMap(string dbgLogFile)
        {
            if (!File.Exists(dbgLogFile))
            {
                return;
            }


            var tempContent = CommonTools.ReadAllLinesShareOption(dbgLogFile, 0, 0);
            var lines = tempContent.Split('\n');
            foreach (var l in lines)
            {
                if (string.IsNullOrWhiteSpace(l))
                {
                    continue;
                }
                var splitString = l.Split('\t');
                if (splitString.Length >= 9)
                {
                    long stamp = StringToLong(splitString[1]);
                    long addr = StringToLong(splitString[0]);
                    // The descriptor is built as field8/void/field6/field5/fpublic=0.
                    FunctionInfo func = new FunctionInfo(splitString[8] + "/void/" + splitString[6] + "/" + splitString[5] + "/fpublic=0");
                    // Functions are keyed by stamp, which LoadStackSites matches against the
                    // function ids in its frames.
                    FunctionInfoMap[stamp] = func;
                    LocatorInfo loc = new LocatorInfo(stamp, splitString[2])
                    {
                        FunctionInfo = func,
                        LineNumber = Pelreza.RuntimeAnalyzer.Controls.CommonTools.StringToLong(splitString[3])
                    };

                    // Locators are keyed by address, not by stamp, so LoadStackSites looks them up
                    // with a frame's locator id.
                    LocatorInfoMap[addr] = loc;

                }
            }

        }

        /// <summary>
        /// Stores a stream's bytes in blobCache, unless an entry under the same path already has
        /// the stream's length. The lock is released while reading, so another thread can use the
        /// cache meanwhile; if two threads store the same name, the later one wins.
        /// </summary>
        private void CacheFileBytes(string textFilePath, Stream output)
        {
            lock (blobCache)
            {
                byte[] oldContent;
                if (blobCache.TryGetValue(textFilePath, out oldContent)
                        && output.Length == oldContent.Length)
                {
                    return;
                }
            }


            // The stream is read from its current position, and the int cast limits it to under 2
            // GB. The stream is closed here, so callers must not use it after the length check
            // passes.
            BinaryReader reader = new BinaryReader(output);
            var bytes = reader.ReadBytes((int)output.Length);
            reader.Close();
            output.Close();

            var fileName = Path.GetFileName(textFilePath);
            if (fileName == null)
            {
                return;
            }

            lock (blobCache)
            {
                // The entry is stored under the bare file name.
                blobCache[fileName] = bytes;
            }

        }

        /// <summary>
        /// Records the executable path for the tracing configuration. In a 64-bit process whose
        /// command line contains "/rlm", it starts a hidden helper host with redirected output,
        /// unless a process of that name already runs. Failures in that step are swallowed.
        /// Environment setup, the clock-speed read and the instrumenter path lookup follow.
        /// </summary>
        private static void StartBackgroundServices(object runas)
        {
            try
            {
                SpeedTraceConfiguration.RTAPath = Application.ExecutablePath;

                // IntPtr.Size is 8 only in a 64-bit process.
                if (IntPtr.Size == 8)
                {
                    if (Environment.CommandLine.ToLower().Contains("/rlm"))
                    {
                        ProcessStartInfo start = new ProcessStartInfo()
                        {
                            CreateNoWindow = true,
                            RedirectStandardOutput = true,
                            UseShellExecute = false,
                            RedirectStandardError = true,
                        };

                        start.FileName = "Pelreza.RLMhost.exe";
                        // GetProcessesByName takes the name without ".exe", which is why it
                        // differs from the FileName above.
                        Process[] rlmhostProcs = Process.GetProcessesByName("Pelreza.RLMHost");
                        if (rlmhostProcs.Length == 0)
                        {
                            Process.Start(start);
                        }
                    }
                }
            }
            catch
            {
            }


            // Runs outside the try block, so failures here reach the caller.
            ProfilerSetup.SetupEnvironment();
            var t = Task.Factory.StartNew(() =>
            {
            });



            // Must finish before FormatSymbolLog converts timestamps, because it sets
            // baseZoomLevel.
            ReadCpuClockSpeed();

            // If the instrumenter isn't found at the top level, the etc subfolder is tried.
            string path = SpeedTraceConfiguration.GetBestPath("Pelreza.SpeedTrace.Instrument.exe");
            if (string.IsNullOrEmpty(path))
            {
                path = SpeedTraceConfiguration.GetBestPath(@"etc\Pelreza.SpeedTrace.Instrument.exe");
            }

        }

        
        /// <summary>
        /// Queries each processor's MaxClockSpeed in MHz through WMI and converts it to hertz; for
        /// example, 3600 becomes 3,600,000,000. With several processors the last one returned wins,
        /// and with none the rate stays 0.
        /// </summary>
        private static void ReadCpuClockSpeed()
        {
            int error = 0;
            long frequency = 0;
            if (error == 0)
            {
                using (ManagementObjectSearcher mosProcessor = new ManagementObjectSearcher("select MaxClockSpeed from Win32_Processor"))
                {
                    foreach (ManagementObject moProcessor in mosProcessor.Get())
                    {
                        // WMI returns this property boxed as a uint, so it must be unboxed to uint
                        // before it is widened.
                        ulong mhz = (uint)moProcessor["MaxClockSpeed"];
                        frequency = 1000 * 1000 * (long)mhz;
                    }
                }
            }

            lock (AppDomain.CurrentDomain)
            {
                baseZoomLevel = frequency;
            }
        }

        #endregion
        private void OnPanelEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Converts a tick count at a given rate to nanoseconds; for example, 3000 ticks at 3e9 per
        /// second gives 1000. A zero rate gives infinity, or NaN when ticks is also 0.
        /// </summary>
        private static double RatioToNanoseconds(long ticks, long ticksPerSecond)
        {
            return (double)ticks / (double)ticksPerSecond * 1e9;
        }

        #region Event/Attribute
        private static string ZipPasswordInternal
        {
            get
            {
                return "ZIP-PASSWORD-PLACEHOLDER";
            }
        }

        /// <summary>
        /// Returns null when the application chooser's SkipPassword flag is set, and otherwise the
        /// internal value.
        /// </summary>
        private static string ZipPassword
        {
            get
            {
                if (ApplicationChooserForm.SkipPassword)
                {
                    return null;
                }
                return ZipPasswordInternal;
            }
        }

        public UserEventMarksProvider UserEventMarksProvider => userMarksProvider;

        internal Pelreza.Common.ILicenseManager LicenseManager
        {
            get { return licenseManager; }
            set { licenseManager = value; }
        }

        /// <summary>
        /// Computes "major.minor.build" from the executable's file version once and caches it in
        /// appDataFolder; for example, a.b.c.d gives "a.b.c". Every later call returns the cached
        /// string.
        /// </summary>
        internal static string GetVersionString()
        {
            if (appDataFolder != null)
            {
                return appDataFolder;
            }
            FileVersionInfo fileVersion;
            fileVersion = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);
            appDataFolder = fileVersion.FileMajorPart + "." + fileVersion.FileMinorPart + "." + fileVersion.FileBuildPart;
            return appDataFolder;
        }


        #endregion
        #region UpdateOnlineInfo

        /// <summary>
        /// Skips an update only when all three hold: less than 500 ms have passed, earlier info
        /// exists, and its exceptions equal the new ones. Otherwise it stamps the time and
        /// processes the info on a pool thread. For example, identical updates 200 ms apart are
        /// dropped, but 600 ms apart they run.
        /// </summary>
        private void RefreshOnlineInfos(TargetProcessInfo targetProcess, OnlineInfos online)
        {
            #region Throttle Online Requests
            if ((System.DateTime.Now - onLineInfoTimestamp).TotalMilliseconds < 500)
                if (onlineInfos != null)
                    if (online.exceptions == onlineInfos.exceptions)
                    {
                        return;
                    }
            onLineInfoTimestamp = System.DateTime.Now;
            #endregion

            // The processing is queued to the thread pool so the caller's thread isn't blocked.
            bool success = System.Threading.ThreadPool.QueueUserWorkItem(delegate { ProcessingOnlineInformation(online); });

            // BeginInvoke needs a window handle, so the status refresh is posted only once the
            // control is created. Failures are ignored.
            if (this.Created)
            {
                try
                {
                    var ar = this.BeginInvoke(new EventHandler(OnStatusChanged), new object[] { String.Empty, null });
                }
                catch
                {
                }
            }

        }


        /// <summary>
        /// Messages containing "percent" in any case are lowercased, stripped of that word, trimmed
        /// and parsed as an integer. For example, "42 Percent" moves the bar to 42 and arms a new
        /// 5-second timer, while "100 percent" restarts the busy timer at once. If parsing fails,
        /// the altered text is shown as status instead; for example, "loading percent data" shows
        /// "loading  data".
        /// </summary>
        private void UpdateProgressFromText(TargetProcessInfo targetProcess, string message)
        {
            // Parse percents for client-side progress bar.
            bool MessageIsProgressBar = false;
            if (message.ToLower().Contains("percent"))
            {
                message = message.ToLower().Replace("percent", "");
                message = message.Trim(' ');
                try
                {
                    var percentage = int.Parse(message);
                    try
                    {
                        // Invoke blocks until the UI thread has updated the bar, and the text is
                        // passed as the sender. Exceptions, including out-of-range values, are
                        // swallowed.
                        Invoke(new EventHandler(UpdateProgressBar), new object[] { message, null });
                    }
                    catch (Exception)
                    {
                    }

                    // The previous delay timer is disposed, so each new percentage pushes the
                    // 5-second deadline further out.
                    if (autoSaveTimer != null)
                    {
                        autoSaveTimer.Dispose();

                    }

                    if (percentage == 100)
                    {
                        RestartBusyTimer();

                    }
                    else
                    {
                        autoSaveTimer = new System.Timers.Timer() { Interval = 5000 };
                        autoSaveTimer.Elapsed += OnDelayTimerElapsed;
                        autoSaveTimer.Start();
                    }
                    MessageIsProgressBar = true;
                }
                catch
                {
                }
            }
            if (!MessageIsProgressBar)
            {
                try
                {
                    // BeginInvoke posts the status change without waiting for the UI thread.
                    var ar = this.BeginInvoke(new EventHandler(OnStatusChanged), new object[] { message, null });
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Raised on a thread-pool thread when five seconds pass without a new percentage. It
        /// detaches, stops and disposes the firing timer, then starts the busy reset. Errors while
        /// tearing down the timer are ignored.
        /// </summary>
        void OnDelayTimerElapsed(object sender, System.EventArgs e)
        {
            try
            {
                var timer = sender as System.Timers.Timer;
                if (timer != null)
                {
                    timer.Elapsed -= new System.Timers.ElapsedEventHandler(OnDelayTimerElapsed);
                    timer.Stop();
                    timer.Dispose();
                }
            }
            catch
            {
            }
            RestartBusyTimer();
            autoSaveTimer = null;
        }



        #region FixBusyIndicator
        /// <summary>
        /// Cancels any pending reset first, so a bar that is still advancing isn't hidden. Empty
        /// text is ignored. The parsed value must lie within the bar's range; otherwise setting it
        /// throws.
        /// </summary>
        private void UpdateProgressBar(object sender, System.EventArgs e)
        {
            StopProgressTimer();

            var percentText = sender as string;
            if (string.IsNullOrEmpty(percentText))
            {
                return;
            }

            progressBar.Visible = true;
            if (progressBar.ProgressBar != null)
            {
                progressBar.ProgressBar.Value = int.Parse(percentText);
                progressBar.ProgressBar.Visible = true;
            }
            progressTextLabel.Visible = true;
            Application.DoEvents();
        }

        /// <summary>
        /// Stops, disposes and clears refreshTimer so no busy reset fires. Errors are ignored.
        /// </summary>
        void StopProgressTimer()
        {
            try
            {
                if (refreshTimer != null)
                {
                    refreshTimer.Stop();
                    refreshTimer.Dispose();
                    refreshTimer = null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces any earlier reset timer with a new 100 ms one, so only one reset is pending. A
        /// percentage that arrives within those 100 ms cancels it through StopProgressTimer, which
        /// keeps the bar visible.
        /// </summary>
        private void RestartBusyTimer()
        {
            // Stop blocking any user entry in to the UI and revert the status message back to showing the default ready
            Busy = false;

            if (refreshTimer != null)
            {
                refreshTimer.Elapsed -= new System.Timers.ElapsedEventHandler(OnBusyTimerElapsed);
                refreshTimer.Stop();
                refreshTimer.Dispose();
            }
            // AutoReset is on by default, so the timer would repeat; OnBusyTimerElapsed stops it
            // on the first tick.
            refreshTimer = new System.Timers.Timer() { Interval = 100 };
            refreshTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnBusyTimerElapsed);
            refreshTimer.Start();
        }

        /// <summary>
        /// Runs on a pool thread at the first 100 ms tick. It drops refreshTimer, then runs
        /// OnProgressComplete through UiHelper.InvokeSynchronously.
        /// </summary>
        void OnBusyTimerElapsed(Object source, EventArgs e)
        {

            var timer = source as System.Timers.Timer;
            if (timer != null)
            {
                timer.Elapsed -= new System.Timers.ElapsedEventHandler(OnDelayTimerElapsed);
                // Stops and disposes refreshTimer, so the repeating timer effectively fires once.
                StopProgressTimer();

                Action updateUI = new Action(() => OnProgressComplete(source, e));

                UiHelper.InvokeSynchronously(This, updateUI);



            }

        }

        /// <summary>
        /// Resets the label to "Ready", empties and hides the bar, and pumps messages so the change
        /// paints at once.
        /// </summary>
        private void OnProgressComplete(object sender, System.EventArgs e)
        {
            // The label is null until the designer components exist, and the reset is skipped in
            // that case.
            if (progressTextLabel != null) // only perform update of busy indicator if control is created
            {
                progressTextLabel.Text = "Ready";
                progressBar.Value = 0;
                progressBar.Visible = false;
                progressTextLabel.Visible = false;
            }
            Application.DoEvents();
        }


        /// <summary>
        /// When called off the UI thread, it re-enters itself on the UI thread through Invoke and
        /// swallows any failure. On the UI thread it cancels the pending reset, counts the message,
        /// resets selectedIndex and shows the text in the status bar. The text also goes to the
        /// status log window if that window is visible. The default of -1 means no fraction; for
        /// example, ("Loading", 0.25) also sets progress to 0.25.
        /// </summary>
        private void ShowProgressMessage(String message, double complete = -1)
        {
            if (this.InvokeRequired == true)
            {
                try
                {
                    var v = this.Invoke((MethodInvoker)delegate
                    {
                        ShowProgressMessage(message, complete);
                    });
                }
                catch
                {
                }
                return;
            }
            else
            {
                StopProgressTimer();
                totalCount++;
                selectedIndex = 0;


                if (progressBar != null) // only perform update of busy indicator if control is created
                {
                    SetStatusText(message);
                    var inst = StatusLog.Instance;
                    if (inst != null)
                    {
                        if (inst.Visible)
                        {
                            inst.UpdateProgressFinished(message, -1);
                        }
                    }
                }
                if (complete != -1)
                {
                    SetProgress(complete);
                }
            }
        }

        #endregion

        #endregion


        #region Toolstrips Speedtrac

        /// <summary>
        /// Each toolbar handler from here on passes a fixed view name to ResultControl.OpenFile;
        /// only that string differs between them.
        /// </summary>
        void OnManagedObjectsClick(object sender, System.EventArgs e)
        {
            ResultControl.OpenFile("ManagedObjects");
        }

        void OnPerformanceClick(object sender, EventArgs e)
        {
            ResultControl.OpenFile("Performance");
        }

        void OnMemoryOverviewClick(object sender, System.EventArgs e)
        {
            ResultControl.OpenFile("MemoryOverview");
        }

        private void OnGcClick(object sender, EventArgs e)
        {
            ResultControl.OpenFile("GC");
        }

        void OnExceptionsClick(object sender, System.EventArgs e)
        {
            ResultControl.OpenFile("Exceptions");
        }

        void OnJitClick(object sender, System.EventArgs e)
        {
            ResultControl.OpenFile("JIT");
        }

        private void OnIoClick(object sender, EventArgs e)
        {
            ResultControl.OpenFile("IO");
        }

        private void OnNetworkClick(object sender, EventArgs e)
        {
            ResultControl.OpenFile("Network");
        }

        private void OnRegistryClick(object sender, EventArgs e)
        {
            ResultControl.OpenFile("Registry");
        }

        private void OnDebugClick(object sender, EventArgs e)
        {
            ResultControl.OpenFile("Debug");
        }

        void OnLocksClick(object sender, System.EventArgs e)
        {
            ResultControl.OpenFile("Locks");
        }

        void OnActiveThreadsClick(object sender, System.EventArgs e)
        {
            ResultControl.OpenFile("ActiveThreads");
        }

        #endregion
    }
}
