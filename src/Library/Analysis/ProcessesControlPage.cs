/*
 * Shows process-creation records from a trace in a flat, sortable and filterable grid, and marks
 * the selected processes' start times on the host's timeline chart. SetSiteFilter reads a
 * tab-separated side file through LoadProcesses, ParseProcessFile, ParseProcessInfo and ParseStack
 * into the Processes list. ClearFilters then runs ShowData, which sorts that list in place and
 * binds it to the tree; the tree pulls its rows through OnGetChildren and ApplyFilter and its cell
 * text through OnGetCellData. A selection change queues UpdateSelectionHighlight on the thread
 * pool. That method then marshals to the UI thread and, holding the host's ChartSyncObject lock,
 * swaps highlightedTimes and redraws the chart marks. Load and display are separate calls, so data
 * loaded by SetSiteFilter appears only after ClearFilters.
 */
namespace Analysis
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Infralution.Controls.VirtualTree;
    using Pelreza.Common;
    using Pelreza.RuntimeAnalyzer;
    using Pelreza.RuntimeAnalyzer.Controls;
    using Pelreza.RuntimeAnalyzer.Forms;
    using Pelreza.SpeedTrace.TraceAnalyzer;
    using Pelreza.SpeedTrace.TraceProcessing.Common;

    /// <summary>
    /// Summary description for ProcessesControlPage
    /// </summary>
    internal sealed class ProcessesControlPage : TreeResultControl, ITimelineView, IDisposable
    {
        #region Constructor, Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessesControlPage"/>.
        /// </summary>
        internal ProcessesControlPage(IAnalysisContext context = null) : base(context)
        {
            // Order matters: InitializeComponent must create filterTextBox and toolStripContainer
            // first, because InitializeProcessVirtualTree adds the tree to the container's content
            // panel, and the column fields used below exist only after the tree is built.
            InitializeComponent();
            InitializeProcessVirtualTree();
            // SetZoom reaches the host through null-conditional calls, so it has no effect here
            // when the page was built without a host.
            SetZoom(1.0);
            // These columns are the ones in which the tree highlights HighlightText, which tracks
            // the filter box. Domain, PID and the window columns are not listed.
            this.virtualTreeProcesses.HighlightColumns.Clear();
            this.virtualTreeProcesses.HighlightColumns.Add(this.columnUserName.Name);
            this.virtualTreeProcesses.HighlightColumns.Add(this.columnCommandLine.Name);
            this.virtualTreeProcesses.HighlightColumns.Add(this.columnName.Name);
            this.virtualTreeProcesses.HighlightColumns.Add(this.columnTitle.Name);
            this.virtualTreeProcesses.HighlightColumns.Add(this.columnDesktop.Name);
            this.virtualTreeProcesses.HighlightColumns.Add(this.columnEnvironment.Name);
            this.virtualTreeProcesses.HighlightColumns.Add(this.columnStack.Name);
            this.virtualTreeProcesses.HighlightColumns.Add(this.columnCurrentDirectory.Name);
            this.virtualTreeProcesses.HighlightText = this.filterTextBox.Text;
            this.virtualTreeProcesses.SelectionChanged += OnSelectionChanged;
            this.virtualTreeProcesses.SelectionChanging += OnSelectionChanging;
            this.columnName.Active = true;
            this.columnCommandLine.Active = true;
        }

        /// <summary>
        /// Has no effect for this page: data, filter, sort and selection are left as they are.
        /// </summary>
        public void ResetView()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The same colour is passed when old highlight ranges are handed back to the chart and
        /// when new selection times are marked. Both calls must keep using the same value.
        /// </summary>
        protected override Color SelectionColor => Color.FromArgb(255, 102, 0);

        #endregion

        #region Private Events

        /// <summary>
        /// Runs before the selection moves: under the chart lock it hands the currently highlighted
        /// times back to HighlightRanges with SelectionColor and then empties the list.
        /// UpdateSelectionHighlight later stores and marks the new selection's times.
        /// </summary>
        private void OnSelectionChanging(object sender, SelectionChangingEventArgs e)
        {
            if (this.highlightedTimes == null)
            {
                return;
            }
            var chartSyncObject = this.host.ChartSyncObject;
            var lockTaken = false;
            try
            {
                // The Enter overload with lockTaken lets the finally block release the monitor
                // only when it was actually acquired.
                Monitor.Enter(chartSyncObject, ref lockTaken);
                this.host.HighlightRanges(this.highlightedTimes, SelectionColor);
                // Clear empties the same list object that UpdateSelectionHighlight previously
                // stored and passed to HighlightTimes.
                this.highlightedTimes.Clear();
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(chartSyncObject);
                }
            }
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // The highlight work runs on a thread-pool thread so the selection event returns at
            // once; UpdateSelectionHighlight marshals its chart and stack updates back to the UI
            // thread.
            bool unused = ThreadPool.QueueUserWorkItem(this.UpdateSelectionHighlight);
        }

        private void ShowSelectedStack()
        {
            // With no selection, or a selected item that is not a process record, nothing is
            // shown.
            if (!(this.virtualTreeProcesses.SelectedItem is Pelreza.RuntimeAnalyzer.Forms.ProcessInfo row))
            {
                return;
            }
            // Opens the host's stack-and-source view for the record's resolved stack site, with an
            // empty second argument and a fixed window title.
            this.host.JobDispatcher.ShowStackAndSource(row.StackSite, string.Empty, this.host.Options, "Processes - Current Thread Stack");
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// SetSiteFilter also uses this value as the file extension of the process data file: a
        /// trace path such as "run.trc" becomes "run.drtpl".
        /// </summary>
        public override string StatusText => ".drtpl";

        /// <summary>
        /// The full, unfiltered set of records from the last load. OnSortColumnChanged sorts it in
        /// place and binds it to the tree, while OnGetChildren filters a copy, so filtering never
        /// removes records from it.
        /// </summary>
        public List<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo> Processes { get; set; } = new GenericEnumerator<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo>();

        /// <summary>
        /// A new single-element list is built on each call. After Dispose the element is null,
        /// which is why SetZoom drops null entries.
        /// </summary>
        public override List<VirtualTreeEx> InnerTreeControls => new List<VirtualTreeEx>() { this.virtualTreeProcesses };

        #endregion

        #region Protected/Public Methods

        public override void SetZoom(double zoom)
        {
            // Null trees are skipped, so zooming before the tree is built or after Dispose does
            // not pass a null control to the host.
            var controls = InnerTreeControls.Where(tree => tree != null).ToList();
            this.host?.CommonTools?.SetZoom(controls, zoom);
        }

        /// <summary>
        /// The tree argument is not read. The text comes from the selected record's first stack
        /// entry, which ParseStack fills with the outermost visible frame that has a method name.
        /// With no selection or an empty stack the clipboard is left unchanged.
        /// </summary>
        protected override void CopyFunctionName(VirtualTreeEx tree)
        {
            var row = GetSelectedStack();
            if (row == null) return;
            var function = row.Stack.FirstOrDefault();
            if (function == null) return;
            Clipboard.SetText(function.MethodNameWithoutArgs);
        }

        protected override void CopyMultipleRows(VirtualTreeEx tree, List<Column> columns, GetCellDataHandler cellDataHandler)
        {
            // Both copy overrides hand the work to the shared CommonTools helpers, typed to
            // ProcessInfo so they read this page's row items.
            CommonTools.ExportCompleteInfoToAscii<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo>(tree, columns, cellDataHandler);
        }

        protected override void CopySingleRow(VirtualTreeEx tree, List<Column> columns, GetCellDataHandler cellDataHandler)
        {
            CommonTools.CopySingleRow<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo>(tree.SelectedRow, columns, cellDataHandler);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        #endregion

        #region Private Methods

        #region Initialization

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child components are disposed only on an explicit Dispose, not from a finalizer
            // path. The tree field is nulled afterwards, which ClearFilters and
            // InitializeProcessVirtualTree treat as "not built".
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
            this.virtualTreeProcesses = null;
        }

        /// <summary>
        /// Idempotent: the tree and its columns are created only while the field is null.
        /// SortColumn is set before ConfigureVirtualTree subscribes OnSortColumnChanged, so this
        /// initial assignment does not trigger a sort.
        /// </summary>
        private void InitializeProcessVirtualTree()
        {
            if (this.virtualTreeProcesses != null)
            {
                return;
            }
            this.InitializeVirtualTree1();
            this.virtualTreeProcesses.SortColumn = this.columnStartTime;
            this.ConfigureVirtualTree();
        }

        #endregion

        #region ITimelineView

        /// <summary>
        /// The pending array is a shared counter of outstanding loads; LoadData decrements
        /// pending[0] when this load finishes, whether it succeeded or not. Loading only fills
        /// Processes; the tree shows the data after ClearFilters.
        /// </summary>
        void ITimelineView.SetSiteFilter(string fileName, int[] pending)
        {
            fileName = Path.ChangeExtension(fileName, this.StatusText);
            this.LoadData(fileName, pending);
        }

        void ITimelineView.ClearFilters()
        {
            // The tree field is null before initialisation and after Dispose, so it is rebuilt
            // here before ShowData uses it.
            if (this.virtualTreeProcesses == null)
            {
                this.InitializeProcessVirtualTree();
            }
            this.ShowData();
        }

        /// <summary>
        /// Writes no data from this page; when the host implements IAnalysisContext, its
        /// LastClearTime and AttachTime are reset to 0.
        /// </summary>
        void ITimelineView.ExportData()
        {
            if (this.host is IAnalysisContext context)
            {
                context.LastClearTime = 0;
                context.AttachTime = 0;
            }
        }

        void ITimelineView.RefreshChart()
        {
            // Only the grid is emptied; Processes keeps the loaded records, so a later
            // ClearFilters shows them again.
            this.ClearTree();
        }

        #endregion

        #region Data

        /// <summary>
        /// Text without a newline is returned whole. For "A\r\nB" the result is "A\r", because only
        /// '\n' is split on.
        /// </summary>
        private string GetFirstLine(string text)
        {
            return text.Split('\n')[0];
        }

        /// <summary>
        /// Called by the tree for every visible cell. Any exception is swallowed, leaving the cell
        /// with whatever was set before the failure, so one bad record cannot break painting. Cases
        /// are chosen by the column Name strings set in InitializeVirtualTree1.
        /// </summary>
        private void OnGetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                // Both alternating row styles are set alike so odd and even rows render text the
                // same way.
                e.CellData.OddStyle.CompatibleTextRendering = false;
                e.CellData.EvenStyle.CompatibleTextRendering = false;
                var processInfo = e.Row.Item as Pelreza.RuntimeAnalyzer.Forms.ProcessInfo;
                if (processInfo == null)
                    return;
                switch (e.Column.Name)
                {
                    case "columnName":
                        // Only the file-name part is shown, for example "C:\\Tools\\app.exe"
                        // becomes "app.exe"; sorting still compares the full ApplicationName.
                        e.CellData.Value = Path.GetFileName(processInfo.ApplicationName);
                        break;

                    case "columnCommandLine":
                        e.CellData.Value = processInfo.CommandLine;
                        break;

                    case "columnEnvironment":
                        e.CellData.Value = processInfo.Environment;
                        break;

                    case "columnInheritHandles":
                        e.CellData.Value = processInfo.InheritHandles;
                        break;

                    case "columnCreationFlags":
                        e.CellData.Value = processInfo.CreationFlags;
                        break;

                    case "columnCurrentDirectory":
                        e.CellData.Value = processInfo.CurrentDirectory;
                        break;

                    case "columnUserName":
                        e.CellData.Value = processInfo.Username;
                        break;

                    case "columnDomain":
                        e.CellData.Value = processInfo.Domain;
                        break;

                    case "columnDesktop":
                        e.CellData.Value = processInfo.Desktop;
                        break;

                    case "columnTitle":
                        e.CellData.Value = processInfo.Title;
                        break;

                    case "columnWindowX":
                        // The "N0" format uses the current culture, adding group separators and no
                        // decimals, so 1920 shows as "1,920" under an English culture.
                        e.CellData.Value = processInfo.WindowX.ToString("N0");
                        break;

                    case "columnWindowY":
                        e.CellData.Value = processInfo.WindowY.ToString("N0");
                        break;

                    case "columnWindowWidth":
                        e.CellData.Value = processInfo.WindowWidth.ToString("N0");
                        break;

                    case "columnWindowHeight":
                        e.CellData.Value = processInfo.WindowHeight.ToString("N0");
                        break;

                    case "columnPID":
                        e.CellData.Value = processInfo.PID;
                        break;

                    case "columnStartTime":
                        // The raw timestamp is converted by the host; the format shows time of day
                        // with seven fractional digits. Sorting uses the raw StartTime value
                        // instead.
                        var dateTime = this.host.ToDateTime(processInfo.StartTime);
                        e.CellData.Format = "{0:" + "HH:mm:ss.fffffff" + "}";
                        e.CellData.Value = dateTime;
                        break;

                    case "columnStack":
                        if (processInfo == null)
                            break;

                        // The same text, built with the same arguments, is used by the stack sort,
                        // so the display and the sort order agree. When the text is null or empty
                        // the cell stays blank.
                        var stackText = this.host.CommonTools.GetStackText(processInfo.StackSite, 40);
                        if (string.IsNullOrEmpty(stackText))
                            break;
                        e.CellData.Value = this.GetFirstLine(stackText);
                        if (processInfo.Stack.Count > 0)
                        {
                            // The top entry of the parsed stack is passed for tooltip and source
                            // lookup. ToolTip is assigned after this call, so the cell's ToolTip
                            // ends up holding the full stack text.
                            this.host.CommonTools.AddTooltipAndSource(e, processInfo.Stack[0]);
                        }
                        e.CellData.ToolTip = stackText;
                        break;

                    default:
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sorts Processes in place by the tree's current sort column and then rebinds it. ShowData
        /// also calls this with null arguments to apply the current sort. Exceptions are swallowed,
        /// leaving the previous order and binding.
        /// </summary>
        private void OnSortColumnChanged(object sender, EventArgs e)
        {
            try
            {
                var processInfos = this.Processes;
                if (processInfos == null)
                {
                    return;
                }
                // Each comparer result is multiplied by dir. For example, with PIDs 10 and 7 in
                // descending order, Sign(10 - 7) * -1 = -1, so PID 10 comes first.
                var dir = this.virtualTreeProcesses.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;
                switch (this.virtualTreeProcesses.SortColumn.Name)
                {
                    case "columnName":
                        // string.Compare is culture-sensitive and orders a null string before any
                        // non-null one.
                        processInfos.Sort((a, b) => string.Compare(a.ApplicationName, b.ApplicationName) * dir);
                        break;

                    case "columnCommandLine":
                        processInfos.Sort((a, b) => string.Compare(a.CommandLine, b.CommandLine) * dir);
                        break;

                    case "columnEnvironment":
                        processInfos.Sort((a, b) => string.Compare(a.Environment, b.Environment) * dir);
                        break;

                    case "columnInheritHandles":
                        // Booleans are mapped to 0 and 1, so in ascending order false sorts before
                        // true.
                        processInfos.Sort((a, b) => Math.Sign(((a.InheritHandles ? 1 : 0) - (b.InheritHandles ? 1 : 0))) * dir);
                        break;

                    case "columnCreationFlags":
                        processInfos.Sort((a, b) => Math.Sign((a.CreationFlags - b.CreationFlags)) * dir);
                        break;

                    case "columnCurrentDirectory":
                        processInfos.Sort((a, b) => string.Compare(a.CurrentDirectory, b.CurrentDirectory) * dir);
                        break;

                    case "columnUserName":
                        processInfos.Sort((a, b) => string.Compare(a.Username, b.Username) * dir);
                        break;

                    case "columnDomain":
                        processInfos.Sort((a, b) => string.Compare(a.Domain, b.Domain) * dir);
                        break;

                    case "columnDesktop":
                        processInfos.Sort((a, b) => string.Compare(a.Desktop, b.Desktop) * dir);
                        break;

                    case "columnTitle":
                        processInfos.Sort((a, b) => string.Compare(a.Title, b.Title) * dir);
                        break;

                    case "columnWindowX":
                        processInfos.Sort((a, b) => Math.Sign(a.WindowX - b.WindowX) * dir);
                        break;

                    case "columnWindowY":
                        processInfos.Sort((a, b) => Math.Sign(a.WindowY - b.WindowY) * dir);
                        break;

                    case "columnWindowWidth":
                        processInfos.Sort((a, b) => Math.Sign(a.WindowWidth - b.WindowWidth) * dir);
                        break;

                    case "columnWindowHeight":
                        processInfos.Sort((a, b) => Math.Sign(a.WindowHeight - b.WindowHeight) * dir);
                        break;

                    case "columnPID":
                        processInfos.Sort((a, b) => Math.Sign(a.PID - b.PID) * dir);
                        break;

                    case "columnStartTime":
                        // Sorting on the raw timestamps gives the same order as the converted
                        // times shown in the Start Time column.
                        processInfos.Sort((a, b) => Math.Sign(a.StartTime - b.StartTime) * dir);
                        break;

                    case "columnStack":
                        // Stack text is rebuilt twice for every comparison, with the same
                        // arguments as the cell display.
                        processInfos.Sort((a, b) =>
                        {
                            var stackA = this.host.CommonTools.GetStackText(a.StackSite, 40);
                            var stackB = this.host.CommonTools.GetStackText(b.StackSite, 40);
                            return string.Compare(stackA, stackB) * dir;
                        });
                        break;

                    default:
                        break;
                }
                // Rebinding the sorted list makes the tree query its rows again through
                // OnGetChildren, which reapplies the filter.
                this.virtualTreeProcesses.DataSource = processInfos;
            }
            catch
            {
            }
        }

        #endregion

        #region Loading

        private List<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo> LoadProcesses(string fileName)
        {
            // A missing data file yields an empty list rather than an error, so LoadData then
            // shows no status message.
            if (!File.Exists(fileName))
            {
                return new List<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo>();
            }
            return this.ParseProcessFile(fileName);
        }

        private List<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo> ParseProcessFile(string fileName)
        {
            var processes = new List<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo>();
            // The whole file is read at once and split only on '\n'; the '\r' left at the end of
            // each line is trimmed below.
            var fileText = this.host.CommonTools.ReadWholeFile(fileName);
            var lines = fileText.Split(new char[]
            {
                '\n'
            });
            var linesToParse = lines;
            foreach (var line in linesToParse)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    try
                    {
                        var fields = line.TrimEnd('\r').TrimEnd('\0').TrimStart('\uFFF5').Split('\t');
                        // A record needs the 26 fixed fields plus the frame count at index 26.
                        // Shorter lines, and lines whose parsing throws, are skipped without
                        // notice.
                        if (fields.Length >= 27)
                        {
                            try
                            {
                                var processInfo = this.ParseProcessInfo(fields, 0);
                                processes.Add(processInfo);
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // Records come back newest first by raw start time; OrderByDescending is stable, so
            // records with equal times keep their file order.
            return processes.OrderByDescending(process => process.StartTime).ToList();
        }

        /// <summary>
        /// Reads one record with a fixed layout: fields 0 to 25 by position, then the stack frames
        /// through ParseStack. Numeric fields go through CommonTools.HexstringToInt64, and text
        /// fields are taken unchanged.
        /// </summary>
        private Pelreza.RuntimeAnalyzer.Forms.ProcessInfo ParseProcessInfo(string[] fields, int firstFrame)
        {
            var recordFields = fields;
            if (recordFields.Length < 26)
            {
                return null;
            }
            // The (int) casts keep only the low 32 bits of the parsed 64-bit values.
            // InheritHandles is true for any non-zero value.
            var processInfo = new Pelreza.RuntimeAnalyzer.Forms.ProcessInfo
            {
                InternalVersion = (int)CommonTools.HexstringToInt64(recordFields[0]),
                Operation = (int)CommonTools.HexstringToInt64(recordFields[1]),
                StartTime = CommonTools.HexstringToInt64(recordFields[2]),
                ThreadId = CommonTools.HexstringToInt64(recordFields[3]),
                Duration = CommonTools.HexstringToInt64(recordFields[4]),
                StackSiteId = CommonTools.HexstringToInt64(recordFields[5]),
                Result = CommonTools.HexstringToInt64(recordFields[6]),
                Username = recordFields[7],
                Domain = recordFields[8],
                Password = recordFields[9],
                LogonFlags = (int)CommonTools.HexstringToInt64(recordFields[10]),
                ApplicationName = recordFields[11],
                CommandLine = recordFields[12],
                InheritHandles = Convert.ToBoolean(CommonTools.HexstringToInt64(recordFields[13])),
                CreationFlags = (int)CommonTools.HexstringToInt64(recordFields[14]),
                Environment = recordFields[15],
                CurrentDirectory = recordFields[16],
                Desktop = recordFields[17],
                Title = recordFields[18],
                WindowX = (int)CommonTools.HexstringToInt64(recordFields[19]),
                WindowY = (int)CommonTools.HexstringToInt64(recordFields[20]),
                WindowWidth = (int)CommonTools.HexstringToInt64(recordFields[21]),
                WindowHeight = (int)CommonTools.HexstringToInt64(recordFields[22]),
                PID = CommonTools.HexstringToInt64(recordFields[23]),
                Handle = CommonTools.HexstringToInt64(recordFields[24]),
                TargetProcessThreadId = CommonTools.HexstringToInt64(recordFields[25])
            };
            // The site lookup uses only the low 32 bits of StackSiteId. A known id reuses the
            // host's shared SiteInfo. Id 0 gives a null site, and any other unknown id gets a new
            // SiteInfo carrying just that id.
            var stackSiteId = (uint)processInfo.StackSiteId;
            processInfo.StackSite = this.host.StackSiteId2SiteInfo.ContainsKey(stackSiteId) ? this.host.StackSiteId2SiteInfo[stackSiteId] : stackSiteId == 0 ? null : new SiteInfo() { SiteId = stackSiteId };
            if (recordFields.Length >= 5)
            {
                try
                {
                    // A failure while reading frames keeps the frames added so far; the record
                    // itself is still returned.
                    this.ParseStack(recordFields, firstFrame, processInfo);
                }
                catch
                {
                }
            }
            return processInfo;
        }

        private void ParseStack(string[] fields, int firstFrame, Pelreza.RuntimeAnalyzer.Forms.ProcessInfo processInfo)
        {
            // Field 26, right after the 26 header fields, is read as the frame count; the loop
            // steps by two, so frame k sits at the pair of indices 27 + 2k and 28 + 2k.
            var frameCount = (int)CommonTools.HexstringToInt64(fields[26]);
            // Frames before firstFrame are skipped; ParseProcessFile passes 0. Each pass handles
            // one frame, and a bad frame is caught on its own so the rest can still be read.
            for (var i = 2 * firstFrame; i < 2 * frameCount; i += 2)
            {
                try
                {
                    var isVisible = false;
                    var frameId = CommonTools.HexstringToInt64(fields[27 + i]);
                    // The frame id is looked up in both host maps, and either result may be null;
                    // the two results decide whether the frame is shown, treated as internal or
                    // dropped.
                    var functionInfo = this.host.FunctionInfoMap.ContainsKey(frameId) ? this.host.FunctionInfoMap[frameId] : null;
                    var locatorInfo = this.host.LocatorInfoMap.ContainsKey(frameId) ? this.host.LocatorInfoMap[frameId] : null;
                    if (IsVisibleFrame(functionInfo, locatorInfo))
                    {
                        isVisible = true;
                        // A visible frame without a method name is kept out of Stack, but it still
                        // adds its locator to IPStack below, so the two lists can differ in
                        // length.
                        if (!string.IsNullOrEmpty(functionInfo?.MethodNameWithoutArgs))
                        {
                            processInfo.Stack.Add(functionInfo);
                        }
                    }
                    else if (IsInternalFrame(functionInfo, locatorInfo))
                    {
                        // An internal frame is skipped together with the frame after it, unless
                        // fewer than three frames remain. With 5 frames, an internal frame 2 (i =
                        // 4 < 6) moves i to 6, the loop then goes to 8, and frame 3 is never read;
                        // an internal frame 3 (i = 6) skips only itself.
                        if (i < 2 * frameCount - 4)
                        {
                            i += 2;
                        }
                        continue;
                    }
                    // Frames that are neither visible nor internal are dropped without touching
                    // IPStack.
                    if (!isVisible)
                    {
                        continue;
                    }
                    // The locator for a frame comes from field 28 + i; with i = 4 that is field 32.
                    var locatorField = fields[28 + i];
                    // An empty locator field adds nothing to IPStack for this frame.
                    if (!string.IsNullOrEmpty(locatorField))
                    {
                        var locatorId = CommonTools.HexstringToInt64(locatorField);
                        if (this.host.LocatorInfoMap.ContainsKey(locatorId))
                        {
                            var knownLocator = this.host.LocatorInfoMap[locatorId];
                            processInfo.IPStack.Add(knownLocator);
                        }
                        else
                        {
                            // An unknown locator is registered in the host's shared LocatorInfoMap
                            // and linked to this frame's function, so later records with the same
                            // locator id reuse this object.
                            var newLocator = new LocatorInfo(locatorId, "0");
                            this.host.LocatorInfoMap[locatorId] = newLocator;
                            processInfo.IPStack.Add(newLocator);
                            newLocator.FunctionInfo = functionInfo;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        private static bool IsVisibleFrame(FunctionInfo function, LocatorInfo locator)
        {
            // A frame is visible when something is known about it, its function is not marked
            // MustHide, and any function reached through the locator is neither MustHide nor from
            // an unknown module. For example, a known function with no locator is visible unless
            // it is MustHide.
            return ((function != null || locator != null) && (function == null || !function.MustHide) && (locator?.FunctionInfo == null || (!locator.FunctionInfo.MustHide && !locator.FunctionInfo.IsUnknownModule)));
        }

        /// <summary>
        /// ParseStack checks this only for frames that failed IsVisibleFrame, so a visible frame is
        /// never treated as internal.
        /// </summary>
        private static bool IsInternalFrame(FunctionInfo function, LocatorInfo locator)
        {
            // A frame is internal when something is known about it and either the locator's
            // function or the function itself is flagged IsPelreza.
            return !(function == null && locator == null) && ((locator?.FunctionInfo != null && locator.FunctionInfo.IsPelreza) || (function != null && function.IsPelreza));
        }

        #endregion

        #region Virtual Tree Handling

        private void OnGetChildren(object sender, GetChildrenEventArgs e)
        {
            // Only the hidden root (level 0) gets children, so the grid is a flat list with no
            // nested rows.
            if (e.Row.Level == 0)
            {
                var processInfo = this.Processes;
                if (processInfo == null)
                {
                    return;
                }
                // Filtering works on a copy, so the rows given to the tree never remove records
                // from Processes.
                var processesCopy = new List<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo>();
                processesCopy.AddRange(processInfo);
                e.Children = this.ApplyFilter(processesCopy);
            }
        }

        private List<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo> ApplyFilter(List<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo> processes)
        {
            // The filter text is lowercased and wrapped in wildcards, so "Note" becomes "*note*"
            // and matches the text anywhere in a field.
            var pattern = "*" + this.filterTextBox.Text.ToLower() + "*";
            // A filter made only of asterisks, or an empty filter, trims to empty and keeps every
            // record.
            if (string.IsNullOrEmpty(pattern.Trim('*')))
            {
                return processes;
            }
            // With instant search on, every row is kept; RefreshRows relies on highlighting the
            // matches instead of removing rows.
            if (this.instantSearchButton.Checked)
            {
                return processes;
            }
            // Fields are tried in order and the first match wins. The stack text is built last, so
            // it is assembled only for records whose simpler fields do not match.
            return new List<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo>(processes.Where(process =>
            {
                if (Utility.IsMatch(pattern, process.ApplicationName))
                {
                    return true;
                }
                if (Utility.IsMatch(pattern, process.CommandLine))
                {
                    return true;
                }
                if (Utility.IsMatch(pattern, process.CurrentDirectory))
                {
                    return true;
                }
                if (Utility.IsMatch(pattern, process.Desktop))
                {
                    return true;
                }
                if (Utility.IsMatch(pattern, process.Environment))
                {
                    return true;
                }
                if (Utility.IsMatch(pattern, process.Title))
                {
                    return true;
                }
                var stackText = this.GetStackSearchText(process);
                return Utility.IsMatch(pattern, stackText);
            }));
        }

        private string GetStackSearchText(IStackInfo stackInfo)
        {
            // The flag is passed by reference and its value after the call is not used here; the
            // returned text is lowercased to match the lowercased pattern.
            var showOnlyManagedMethods = true;
            var stackText = this.host.CommonTools.GetThreadStackText(stackInfo.Stack, stackInfo.IPStack, ref showOnlyManagedMethods);
            if (!string.IsNullOrEmpty(stackText))
            {
                return stackText.ToLower();
            }
            return string.Empty;
        }

        #endregion

        #region Toolstrip Events

        private void OnFilterTextChanged(object sender, EventArgs e)
        {
            // Highlighting follows every keystroke at once, while the row refresh is delayed by
            // the timer below.
            this.virtualTreeProcesses.HighlightText = this.filterTextBox.Text;
            // Debounce: each change discards the previous timer and starts a new 100 ms one, so
            // typing "abc" quickly causes a single refresh about 100 ms after the last key.
            if (this.filterTimer != null)
            {
                this.filterTimer.Stop();
                this.filterTimer.Dispose();
            }
            this.filterTimer = new System.Windows.Forms.Timer
            {
                Interval = 100
            };
            this.filterTimer.Tick += this.OnFilterTimerTick;
            this.filterTimer.Start();
        }

        private void OnFilterTimerTick(object sender, EventArgs e)
        {
            // The timer is stopped on its first tick so it acts as a one-shot; the null sender
            // tells RefreshRows the call came from filtering.
            this.filterTimer.Stop();
            this.RefreshRows(null, null);
        }

        private void RefreshRows(object sender, EventArgs e)
        {
            try
            {
                this.host?.ProgressIndicator?.BeginWait(this);
                // The instant-search path applies only to filter refreshes. It re-reads cell data
                // and turns on highlighting while keeping all rows; any other call re-queries the
                // rows so ApplyFilter runs again.
                if (instantSearchButton.Checked && sender == null)
                {
                    this.virtualTreeProcesses.UpdateRowData();
                    if (this.virtualTreeProcesses != null)
                    {
                        this.virtualTreeProcesses.IsHighlightingActive = true;
                    }
                }
                else
                {
                    this.virtualTreeProcesses.UpdateRows();
                }
            }
            finally
            {
                // The host's wait indicator is ended in finally, so a failed refresh cannot leave
                // it showing.
                this.host?.ProgressIndicator?.EndWait(this);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Fills Processes only and does not touch the tree. The status message is shown only when
        /// at least one record was read.
        /// </summary>
        private void LoadData(string fileName, int[] pending)
        {
            try
            {
                var processes = this.LoadProcesses(fileName);
                this.Processes = processes;
                if (processes.Count > 0)
                {
                    this.host.ShowStatusMessage(fileName, true);
                }
            }
            catch
            {
            }
            // The shared counter is decremented atomically after the load, even when it failed,
            // because exceptions above are swallowed.
            var remainingLoads = Interlocked.Decrement(ref pending[0]);
        }

        private void ShowData()
        {
            // BeginInit and EndInit bracket the rebind so the tree updates once. EndInit runs even
            // after a failure, since the catch block is empty.
            this.virtualTreeProcesses.BeginInit();
            try
            {
                this.ResetDataSource(this.Processes);
                // The empty source set just before is replaced here, because the sort handler
                // binds the sorted Processes list.
                this.OnSortColumnChanged(null, null);
                // Focus is moved to the current selection after the rebind.
                this.virtualTreeProcesses.FocusRow = this.virtualTreeProcesses.SelectedRow;
            }
            catch
            {
            }
            this.virtualTreeProcesses.EndInit();
        }

        private void ResetDataSource(IEnumerable<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo> processes)
        {
            var emptyProcesses = new List<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo>();
            // Swaps in an empty list so the tree drops its current rows; ShowData then binds the
            // sorted Processes list.
            this.virtualTreeProcesses.DataSource = emptyProcesses;
        }

        internal IStackInfo GetSelectedStack()
        {
            // Returns null with no selection or when the selected item is not an IStackInfo.
            return this.virtualTreeProcesses.SelectedItem as IStackInfo;
        }

        private void ClearTree()
        {
            // The selection is cleared before the source is removed, then UpdateRows redraws the
            // now empty grid.
            this.virtualTreeProcesses.SelectedItem = null;
            this.virtualTreeProcesses.DataSource = null;
            this.virtualTreeProcesses.UpdateRows();
        }

        #endregion

        #region Private Initialization

        /// <summary>
        /// Builds the toolbar above the grid: the filter label, text box and instant-search toggle
        /// are visible, while the refresh-rate label and combo box, the separator and the
        /// show-resolved button are created hidden. Only the filter box's TextChanged handler is
        /// wired here; the tree itself is built by InitializeProcessVirtualTree.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ProcessesControlPage));
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.filterLabel = new System.Windows.Forms.ToolStripLabel();
            this.filterTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.instantSearchButton = new System.Windows.Forms.ToolStripButton();
            this.refreshRateLabel = new System.Windows.Forms.ToolStripLabel();
            this.refreshRateComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.showResolvedOnlyButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            icons.Images.SetKeyName(0, "");
            icons.Images.SetKeyName(1, "");
            icons.Images.SetKeyName(2, "");
            icons.Images.SetKeyName(3, "");
            icons.Images.SetKeyName(4, "");
            icons.Images.SetKeyName(5, "");
            icons.Images.SetKeyName(6, "");
            icons.Images.SetKeyName(7, "");
            icons.Images.SetKeyName(8, "");
            icons.Images.SetKeyName(9, "");
            icons.Images.SetKeyName(10, "");
            icons.Images.SetKeyName(11, "");
            icons.Images.SetKeyName(12, "");
            icons.Images.SetKeyName(13, "");
            icons.Images.SetKeyName(14, "");
            icons.Images.SetKeyName(15, "");
            icons.Images.SetKeyName(16, "");
            icons.Images.SetKeyName(17, "");
            icons.Images.SetKeyName(18, "");
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(801, 530);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Margin = new System.Windows.Forms.Padding(0);
            this.toolStripContainer.Name = "toolStripContainerThreads";
            this.toolStripContainer.Size = new System.Drawing.Size(801, 555);
            this.toolStripContainer.TabIndex = 1;
            this.toolStripContainer.Text = "toolStripContainer1";
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
            // 
            // toolStrip
            // 
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterLabel,
            this.filterTextBox,
            this.instantSearchButton,
            this.refreshRateLabel,
            this.refreshRateComboBox,
            this.toolStripSeparator,
            this.showResolvedOnlyButton});
            this.toolStrip.Location = new System.Drawing.Point(3, 0);
            this.toolStrip.Name = "toolStrip3";
            this.toolStrip.Size = new System.Drawing.Size(264, 25);
            this.toolStrip.TabIndex = 0;
            // 
            // filterLabel
            // 
            this.filterLabel.Name = "toolStripLabel10";
            this.filterLabel.Size = new System.Drawing.Size(36, 22);
            this.filterLabel.Text = "Filter:";
            // 
            // filterTextBox
            // 
            this.filterTextBox.Name = "toolStripTextBoxActiveThreadsInstantFilter";
            this.filterTextBox.Size = new System.Drawing.Size(200, 25);
            this.filterTextBox.TextChanged += this.OnFilterTextChanged;
            // 
            // instantSearchButton
            // 
            this.instantSearchButton.CheckOnClick = true;
            this.instantSearchButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.instantSearchButton.Image = ImageResources.Search;
            this.instantSearchButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.instantSearchButton.Name = "toolStripButtonActiveThreadsInstantFilter";
            this.instantSearchButton.Size = new System.Drawing.Size(23, 22);
            this.instantSearchButton.Text = "Instant Search (Active Threads)";
            // 
            // refreshRateLabel
            // 
            this.refreshRateLabel.Name = "toolStripLabel3";
            this.refreshRateLabel.Size = new System.Drawing.Size(104, 22);
            this.refreshRateLabel.Text = "Refresh-Rate [ms]:";
            this.refreshRateLabel.Visible = false;
            // 
            // refreshRateComboBox
            // 
            this.refreshRateComboBox.Items.AddRange(new object[] {
            "Manual",
            "500",
            "1000",
            "2000",
            "5000"});
            this.refreshRateComboBox.Name = "toolStripComboBoxThreadRefreshRate";
            this.refreshRateComboBox.Size = new System.Drawing.Size(121, 25);
            this.refreshRateComboBox.Text = "Manual";
            this.refreshRateComboBox.Visible = false;
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator3";
            this.toolStripSeparator.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator.Visible = false;
            // 
            // showResolvedOnlyButton
            // 
            this.showResolvedOnlyButton.CheckOnClick = true;
            this.showResolvedOnlyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.showResolvedOnlyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.showResolvedOnlyButton.Name = "toolStripButtonShowResolvedOnly";
            this.showResolvedOnlyButton.Size = new System.Drawing.Size(118, 22);
            this.showResolvedOnlyButton.Text = "Show Resolved Only";
            this.showResolvedOnlyButton.Visible = false;
            // 
            // ProcessesControlPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ProcessesControlPage";
            this.Size = new System.Drawing.Size(801, 555);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The start times currently marked on the host chart. It is read and replaced only while
        /// ChartSyncObject is held, in OnSelectionChanging and UpdateSelectionHighlight.
        /// </summary>
        private List<DateTime> highlightedTimes = new List<DateTime>();

        /// <summary>
        /// Creates the tree and its 17 columns; the order of Columns.Add sets the default column
        /// order. Each column Name must match the case labels in OnGetCellData and
        /// OnSortColumnChanged, or that column shows and sorts nothing. Start time, PID, name,
        /// command line and directory are active by default.
        /// </summary>
        private void InitializeVirtualTree1()
        {
            this.virtualTreeProcesses = new VirtualTreeEx();
            this.columnStartTime = new Column();
            this.columnPID = new Column();
            this.columnCommandLine = new Column();
            this.columnName = new Column();
            this.columnInheritHandles = new Column();
            this.columnCreationFlags = new Column();
            this.columnEnvironment = new Column();
            this.columnCurrentDirectory = new Column();
            this.columnUserName = new Column();
            this.columnDomain = new Column();
            this.columnDesktop = new Column();
            this.columnTitle = new Column();
            this.columnWindowX = new Column();
            this.columnWindowY = new Column();
            this.columnWindowWidth = new Column();
            this.columnWindowHeight = new Column();
            this.columnStack = new Column();
            this.virtualTreeProcesses.AllowAutoScrollMainColumn = false;
            this.virtualTreeProcesses.ColumnCustomizeFormTitle = "Customize Columns";
            this.virtualTreeProcesses.Columns.Add(this.columnStartTime);
            this.virtualTreeProcesses.Columns.Add(this.columnPID);
            this.virtualTreeProcesses.Columns.Add(this.columnInheritHandles);
            this.virtualTreeProcesses.Columns.Add(this.columnName);
            this.virtualTreeProcesses.Columns.Add(this.columnCommandLine);
            this.virtualTreeProcesses.Columns.Add(this.columnCreationFlags);
            this.virtualTreeProcesses.Columns.Add(this.columnEnvironment);
            this.virtualTreeProcesses.Columns.Add(this.columnCurrentDirectory);
            this.virtualTreeProcesses.Columns.Add(this.columnUserName);
            this.virtualTreeProcesses.Columns.Add(this.columnDomain);
            this.virtualTreeProcesses.Columns.Add(this.columnDesktop);
            this.virtualTreeProcesses.Columns.Add(this.columnTitle);
            this.virtualTreeProcesses.Columns.Add(this.columnWindowX);
            this.virtualTreeProcesses.Columns.Add(this.columnWindowY);
            this.virtualTreeProcesses.Columns.Add(this.columnWindowWidth);
            this.virtualTreeProcesses.Columns.Add(this.columnWindowHeight);
            this.virtualTreeProcesses.Columns.Add(this.columnStack);
            this.virtualTreeProcesses.ContextMenuResetToDefaultsEnabled = true;
            this.virtualTreeProcesses.DefaultRowStyle = null;
            this.virtualTreeProcesses.EnableIndentIndication = true;
            this.virtualTreeProcesses.ExpandOnDoubleClick = false;
            this.virtualTreeProcesses.HighlightText = null;
            this.virtualTreeProcesses.KeepSelection = true;
            this.virtualTreeProcesses.Location = new System.Drawing.Point(0, 0);
            this.virtualTreeProcesses.MinLevel = 0;
            this.virtualTreeProcesses.Name = "virtualTreeThreads";
            this.virtualTreeProcesses.RowEvenStyleBackup = null;
            this.virtualTreeProcesses.RowOddStyleBackup = null;
            this.virtualTreeProcesses.RowStyle.BackColor = System.Drawing.Color.White;
            this.virtualTreeProcesses.ShowIndentIndication = false;
            this.virtualTreeProcesses.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.ExchangeContacts;
            this.virtualTreeProcesses.TabIndex = 0;
            this.virtualTreeProcesses.UseHierachicSelection = false;
            // 
            // columnStartTime
            // 
            this.columnStartTime.Active = true;
            this.columnStartTime.Caption = "Start Time";
            this.columnStartTime.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.columnStartTime.Name = "columnStartTime";
            this.columnStartTime.Width = 100;
            // 
            // columnPID
            // 
            this.columnPID.Active = true;
            this.columnPID.Caption = "PID";
            this.columnPID.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnPID.Name = "columnPID";
            this.columnPID.Width = 80;
            // 
            // columnInheritHandles
            // 
            this.columnInheritHandles.Active = false;
            this.columnInheritHandles.Caption = "Inherit Handles";
            this.columnInheritHandles.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
            this.columnInheritHandles.Name = "columnInheritHandles";
            this.columnInheritHandles.Width = 50;
            // 
            // columnCreationFlags
            // 
            this.columnCreationFlags.Active = false;
            this.columnCreationFlags.Caption = "Creation Flags";
            this.columnCreationFlags.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnCreationFlags.Name = "columnCreationFlags";
            this.columnCreationFlags.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnName
            // 
            this.columnName.Active = true;
            this.columnName.Caption = "Name";
            this.columnName.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.columnName.Name = "columnName";
            this.columnName.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            this.columnName.Width = 100;
            // 
            // columnCommandLine
            // 
            this.columnCommandLine.Active = true;
            this.columnCommandLine.Caption = "Command Line";
            this.columnCommandLine.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.columnCommandLine.Name = "columnCommandLine";
            this.columnCommandLine.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
            this.columnCommandLine.Width = 250;
            // 
            // columnEnvironment
            // 
            this.columnEnvironment.Active = false;
            this.columnEnvironment.Caption = "Environment";
            this.columnEnvironment.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.columnEnvironment.Name = "columnEnvironment";
            this.columnEnvironment.Width = 250;
            // 
            // columnCurrentDirectory
            // 
            this.columnCurrentDirectory.Active = true;
            this.columnCurrentDirectory.Caption = "Directory";
            this.columnCurrentDirectory.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.columnCurrentDirectory.Name = "columnCurrentDirectory";
            this.columnCurrentDirectory.Width = 350;
            // 
            // columnUserName
            // 
            this.columnUserName.Active = false;
            this.columnUserName.Caption = "User Name";
            this.columnUserName.Name = "columnUserName";
            this.columnUserName.Width = 100;
            // 
            // columnDomain
            // 
            this.columnDomain.Active = false;
            this.columnDomain.Caption = "Domain";
            this.columnDomain.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnDomain.Name = "columnDomain";
            this.columnDomain.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnDesktop
            // 
            this.columnDesktop.Active = false;
            this.columnDesktop.Caption = "Desktop";
            this.columnDesktop.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnDesktop.Name = "columnDesktop";
            this.columnDesktop.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            // 
            // columnTitle
            // 
            this.columnTitle.Active = false;
            this.columnTitle.Caption = "Title";
            this.columnTitle.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
            this.columnTitle.Name = "columnTitle";
            // 
            // columnWindowX
            // 
            this.columnWindowX.Active = false;
            this.columnWindowX.Caption = "Window x";
            this.columnWindowX.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnWindowX.Name = "columnWindowX";
            this.columnWindowX.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
            // 
            // columnWindowY
            // 
            this.columnWindowY.Active = false;
            this.columnWindowY.Caption = "Window Y";
            this.columnWindowY.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnWindowY.Name = "columnWindowY";
            this.columnWindowY.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
            // 
            // columnWindowWidth
            // 
            this.columnWindowWidth.Active = false;
            this.columnWindowWidth.Caption = "Window Width";
            this.columnWindowWidth.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnWindowWidth.Name = "columnWindowWidth";
            // 
            // columnWindowHeight
            // 
            this.columnWindowHeight.Active = false;
            this.columnWindowHeight.Caption = "Window Height";
            this.columnWindowHeight.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
            this.columnWindowHeight.Name = "columnWindowHeight";
            // 
            // columnStack
            // 
            this.columnStack.Caption = "Call Stack";
            this.columnStack.Name = "columnStack";
            this.columnStack.Width = 600;
        }

        /// <summary>
        /// Hides the root row so its level-0 children appear as top-level rows. It wires the
        /// children, cell-data and sort handlers and the base class's context menu, then places the
        /// tree in the container's content panel. It needs toolStripContainer from
        /// InitializeComponent.
        /// </summary>
        private void ConfigureVirtualTree()
        {
            this.virtualTreeProcesses.ShowRootRow = false;
            this.virtualTreeProcesses.GetChildren += this.OnGetChildren;
            this.virtualTreeProcesses.CellDataHandler = this.OnGetCellData;
            this.virtualTreeProcesses.Dock = System.Windows.Forms.DockStyle.Fill;
            this.virtualTreeProcesses.Visible = true;
            this.virtualTreeProcesses.IndentOffset = -20;
            this.virtualTreeProcesses.SortColumnChanged += this.OnSortColumnChanged;
            this.virtualTreeProcesses.ContextMenuStrip = this.ResultActivityControlContextMenuStrip;
            this.toolStripContainer.ContentPanel.Controls.Add(this.virtualTreeProcesses);
        }

        #endregion

        #endregion

        private void UpdateSelectionHighlight(object state)
        {
            try
            {
                // Runs on a thread-pool thread. OfType drops selected items that are not process
                // records, and each start time is converted the same way as the Start Time column.
                var source = this.virtualTreeProcesses.SelectedItems.OfType<Pelreza.RuntimeAnalyzer.Forms.ProcessInfo>().ToList();

                var realStarts = source.Select(this.GetStartDateTime).ToList();

                // This list becomes the new highlightedTimes and is also passed to HighlightTimes,
                // so the chart and this page refer to the same list object.
                var processStartTimesCopy = realStarts;
                Action action = delegate
                {
                    var chartSyncObject = this.host.ChartSyncObject;
                    var lockTaken = false;
                    try
                    {
                        // Under the chart lock, the previous marks are handed back to
                        // HighlightRanges before the new list is stored and marked, so the chart
                        // is never updated with half of the swap.
                        Monitor.Enter(chartSyncObject, ref lockTaken);
                        this.host.HighlightRanges(this.highlightedTimes, SelectionColor);
                        this.highlightedTimes = processStartTimesCopy;
                        this.host.HighlightTimes(processStartTimesCopy, SelectionColor);
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(chartSyncObject);
                        }
                    }
                    // The stack view is opened outside the lock, so the chart lock is not held
                    // while it runs.
                    this.ShowSelectedStack();
                };
                // Runs the chart update and stack display on the UI thread and waits for them; any
                // exception is swallowed, leaving the previous highlights in place.
                UiHelper.InvokeSynchronously(this, action);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same host conversion as the Start Time column, so the chart marks line up with
        /// the times shown in the grid.
        /// </summary>
        private DateTime GetStartDateTime(Pelreza.RuntimeAnalyzer.Forms.ProcessInfo processInfo)
        {
            return this.host.ToDateTime(processInfo.StartTime);
        }

        #region Fields

        /// <summary>
        /// Null until the first filter change; each change disposes it and replaces it with a new
        /// timer.
        /// </summary>
        private System.Windows.Forms.Timer filterTimer;

        private ToolStripContainer toolStripContainer;

        private ToolStrip toolStrip;

        private ToolStripLabel filterLabel;

        private ToolStripTextBox filterTextBox;

        private ToolStripButton instantSearchButton;

        private ToolStripLabel refreshRateLabel;

        private ToolStripComboBox refreshRateComboBox;

        private ToolStripSeparator toolStripSeparator;

        private ToolStripButton showResolvedOnlyButton;

        private Column columnStartTime;

        private Column columnPID;

        private Column columnName;

        private Column columnCommandLine;

        private Column columnInheritHandles;

        private Column columnCreationFlags;

        private Column columnEnvironment;

        private Column columnCurrentDirectory;

        private Column columnUserName;

        private Column columnDomain;

        private Column columnDesktop;

        private Column columnTitle;

        private Column columnWindowX;

        private Column columnWindowY;

        private Column columnWindowWidth;

        private Column columnWindowHeight;

        private Column columnStack;

        /// <summary>
        /// Null before InitializeProcessVirtualTree runs and after Dispose;
        /// InitializeProcessVirtualTree and ClearFilters use null to decide whether to build it.
        /// </summary>
        private VirtualTreeEx virtualTreeProcesses;

        #endregion
    }
}
