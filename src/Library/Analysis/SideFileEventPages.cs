using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Analysis
{
    /// <summary>
    /// A result page listing the events of one side file of the session (StatusText is its extension): read when the
    /// page loads its data (SetSiteFilter), one event a line, tab-separated fields (numbers hex), as the session's other
    /// text side files. The collector that writes these files isn't in the repository; each page's layout is the
    /// plainest one carrying what its event holds. A row's stack (if its site is known) opens on double click.
    /// </summary>
    internal abstract class SideFileEventPage<TEvent> : TreeResultControl, ITimelineView where TEvent : class
    {
        private readonly VirtualTreeEx eventTree;
        private readonly List<ColumnSpec> specs = new List<ColumnSpec>();
        private List<TEvent> events = new List<TEvent>();
        private TimeRangeEventArgs timeRange;
        private string lastPath;

        private sealed class ColumnSpec
        {
            public string Name;
            public Func<TEvent, string> Text;
            public Func<TEvent, IComparable> Key;
        }

        protected SideFileEventPage(IAnalysisContext context, string treeName)
            : base(context)
        {
            eventTree = new VirtualTreeEx { Dock = DockStyle.Fill, Name = treeName, ShowRootRow = false };
            eventTree.GetChildren += OnGetChildren;
            eventTree.CellDataHandler = OnGetCellData;
            eventTree.SortColumnChanged += (s, e) => eventTree.UpdateRows();
            eventTree.DoubleClick += (s, e) => ShowSelectedStack();
            Controls.Add(eventTree);
        }

        public override List<VirtualTreeEx> InnerTreeControls => new List<VirtualTreeEx> { eventTree };

        /// <summary>One event of a line's fields; null for a line that isn't one.</summary>
        protected abstract TEvent Parse(string[] fields);

        protected abstract long TimeOf(TEvent item);

        protected abstract uint StackSiteOf(TEvent item);

        /// <summary>Whether the events carry a time the time range narrows.</summary>
        protected virtual bool HasTime => true;

        protected void AddColumn(string name, string caption, int width, Func<TEvent, string> text, Func<TEvent, IComparable> key)
        {
            eventTree.Columns.Add(new Column { Name = name, Caption = caption, Width = width });
            specs.Add(new ColumnSpec { Name = name, Text = text, Key = key });
        }

        protected static long Hex(string text)
        {
            return (long)ulong.Parse(text.Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        protected string FunctionName(long functionId)
        {
            FunctionInfo function = null;
            host?.FunctionInfoMap?.TryGetValue(functionId, out function);
            return function?.MethodNameWithArgs ?? functionId.ToString("X");
        }

        protected string TimeText(long ticks)
        {
            double clock = host == null || host.ClockSpeed <= 0 ? 1d : host.ClockSpeed / 1000d;
            return (ticks / clock).ToString("N2");
        }

        public override void OnTimeRangeChanged(TimeRangeEventArgs e)
        {
            base.OnTimeRangeChanged(e);
            timeRange = e;
            eventTree.UpdateRows();
        }

        void ITimelineView.SetSiteFilter(string fileName, int[] pending)
        {
            string path = Path.ChangeExtension(fileName, StatusText);
            lastPath = path;
            Interlocked.Increment(ref pending[0]);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    List<TEvent> read = Read(path);
                    if (read != null)
                    {
                        UiHelper.InvokeSynchronously(this, () => SetEvents(read));
                        host?.ShowStatusMessage(path, true);
                    }
                }
                catch (Exception)
                {
                    // an unreadable file leaves the page as it was
                }
                Interlocked.Decrement(ref pending[0]);
            });
        }

        void ITimelineView.ClearFilters()
        {
            timeRange = null;
            eventTree.UpdateRows();
        }

        void ITimelineView.ExportData()
        {
        }

        void ITimelineView.RefreshChart()
        {
            SetEvents(new List<TEvent>());
        }

        /// <summary>Reads the page's file again (a live session goes on writing it).</summary>
        protected void Reload()
        {
            List<TEvent> read = lastPath == null ? null : Read(lastPath);
            if (read != null)
            {
                SetEvents(read);
            }
        }

        /// <summary>The events shown (all of the file, before the time range).</summary>
        protected List<TEvent> Events => events;

        internal List<TEvent> Read(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            var read = new List<TEvent>();
            foreach (string raw in File.ReadAllLines(path))
            {
                string[] fields = raw.TrimEnd('\r', '\0').Split('\t');
                try
                {
                    TEvent item = Parse(fields);
                    if (item != null)
                    {
                        read.Add(item);
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
                catch (IndexOutOfRangeException)
                {
                }
            }
            return read;
        }

        private void SetEvents(List<TEvent> read)
        {
            events = read;
            eventTree.DataSource = events;
            eventTree.UpdateRows();
        }

        private bool InRange(TEvent item)
        {
            if (!HasTime || timeRange == null || host == null || (timeRange.StartTime == default(DateTime) && timeRange.EndTime == default(DateTime)))
            {
                return true;
            }
            DateTime time = host.ToDateTime(TimeOf(item));
            return time >= timeRange.StartTime && time <= timeRange.EndTime;
        }

        private void OnGetChildren(object sender, GetChildrenEventArgs e)
        {
            if (e.Row.Level != 0)
            {
                return;
            }
            List<TEvent> rows = events.Where(InRange).ToList();
            Column sort = eventTree.SortColumn;
            ColumnSpec spec = sort == null ? null : specs.FirstOrDefault(s => s.Name == sort.Name);
            if (spec != null)
            {
                int direction = sort.SortDirection == ListSortDirection.Ascending ? 1 : -1;
                rows.Sort((a, b) => Comparer<IComparable>.Default.Compare(spec.Key(a), spec.Key(b)) * direction);
            }
            e.Children = rows;
        }

        private void OnGetCellData(object sender, GetCellDataEventArgs e)
        {
            var item = e.Row.Item as TEvent;
            ColumnSpec spec = specs.FirstOrDefault(s => s.Name == e.Column.Name);
            if (item != null && spec != null)
            {
                e.CellData.Value = spec.Text(item);
            }
        }

        private void ShowSelectedStack()
        {
            var item = eventTree.SelectedItem as TEvent;
            SiteInfo site = null;
            if (item == null || host?.StackSiteId2SiteInfo == null || !host.StackSiteId2SiteInfo.TryGetValue(StackSiteOf(item), out site))
            {
                return;
            }
            host.JobDispatcher?.ShowStackAndSource(site, string.Empty, host.Options, Text + " - Trigger Stack", null);
        }
    }

    /// <summary>A JIT compilation of a method (the JIT page's rows).</summary>
    internal sealed class JitEvent
    {
        public long RelativeTime { get; set; }
        public long ThreadId { get; set; }
        public long FunctionId { get; set; }
        public long Duration { get; set; }
        public uint StackSiteId { get; set; }
    }

    /// <summary>
    /// The JIT Compilation page (".drtjit"): relative time, thread id, function id, duration (ticks), stack site id.
    /// </summary>
    internal sealed class JitView : SideFileEventPage<JitEvent>
    {
        public JitView(IAnalysisContext context)
            : base(context, "virtualTreeExJit")
        {
            Text = "JIT Compilation";
            AddColumn("columnJitTime", "Time [ms]", 100, e => TimeText(e.RelativeTime), e => e.RelativeTime);
            AddColumn("columnJitThread", "Thread", 80, e => e.ThreadId.ToString(), e => e.ThreadId);
            AddColumn("columnJitMethod", "Method", 480, e => FunctionName(e.FunctionId), e => FunctionName(e.FunctionId));
            AddColumn("columnJitDuration", "Duration [ms]", 100, e => TimeText(e.Duration), e => e.Duration);
        }

        public override string StatusText => ".drtjit";

        protected override JitEvent Parse(string[] fields)
        {
            return fields.Length < 5 ? null : new JitEvent
            {
                RelativeTime = Hex(fields[0]),
                ThreadId = Hex(fields[1]),
                FunctionId = Hex(fields[2]),
                Duration = Hex(fields[3]),
                StackSiteId = (uint)Hex(fields[4])
            };
        }

        protected override long TimeOf(JitEvent item) => item.RelativeTime;

        protected override uint StackSiteOf(JitEvent item) => item.StackSiteId;
    }

    /// <summary>
    /// The Windows Events page (".drtwe"): relative time, thread id, operation, window handle, parent handle, duration,
    /// stack site id (hex), then class name and window text.
    /// </summary>
    internal sealed class WindowEventsPage : SideFileEventPage<WindowEvent>
    {
        private readonly Dictionary<WindowEvent, uint> sites = new Dictionary<WindowEvent, uint>();

        public WindowEventsPage(IAnalysisContext context)
            : base(context, "virtualTreeExWindowEvents")
        {
            Text = "Windows Events";
            AddColumn("columnWindowEventsTime", "Time [ms]", 100, e => TimeText(e.RelativeTime), e => e.RelativeTime);
            AddColumn("columnWindowEventsThread", "Thread", 80, e => e.ThreadId.ToString(), e => e.ThreadId);
            AddColumn("columnWindowEventsOperation", "Operation", 120, e => e.OperationName, e => e.OperationName);
            AddColumn("columnWindowEventsHandle", "Handle", 90, e => e.Handle.ToString("X8"), e => e.Handle);
            AddColumn("columnWindowEventsClass", "Class", 200, e => e.ClasseName, e => e.ClasseName ?? string.Empty);
            AddColumn("columnWindowEventsText", "Text", 260, e => e.WindowText, e => e.WindowText ?? string.Empty);
            AddColumn("columnWindowEventsDuration", "Duration [ms]", 100, e => TimeText(e.Duration), e => e.Duration);
        }

        public override string StatusText => ".drtwe";

        protected override WindowEvent Parse(string[] fields)
        {
            if (fields.Length < 9)
            {
                return null;
            }
            var item = new WindowEvent
            {
                RelativeTime = Hex(fields[0]),
                ThreadId = (uint)Hex(fields[1]),
                Operation = (uint)Hex(fields[2]),
                Handle = (uint)Hex(fields[3]),
                Parent = (uint)Hex(fields[4]),
                Duration = Hex(fields[5]),
                ClasseName = fields[7],
                WindowText = fields[8]
            };
            lock (sites)
            {
                sites[item] = (uint)Hex(fields[6]);
            }
            return item;
        }

        protected override long TimeOf(WindowEvent item) => item.RelativeTime;

        protected override uint StackSiteOf(WindowEvent item)
        {
            lock (sites)
            {
                return sites.TryGetValue(item, out uint site) ? site : 0u;
            }
        }
    }

    /// <summary>One region of the traced process's address space (as VirtualQuery reports it).</summary>
    internal sealed class AddressSpaceRegion : IMemoryRegionInfo
    {
        public ulong AllocationBase { get; set; }
        public ulong BaseAddress { get; set; }
        public long RegionSize { get; set; }
        public long PrivateSize { get; set; }
        public int Protect { get; set; }
        public int State { get; set; }
        public int Type { get; set; }
        public int AllocationProtect { get; set; }
        public int IsShared { get; set; }
        public int ShareCount { get; set; }

        /// <summary>MEM_IMAGE.</summary>
        public bool IsImageType => Type == 0x1000000;

        /// <summary>MEM_MAPPED.</summary>
        public bool IsMappedFileType => Type == 0x40000;

        public string StateName => State == 0x1000 ? "Commit" : State == 0x2000 ? "Reserve" : State == 0x10000 ? "Free" : State.ToString("X");

        public string TypeName => IsImageType ? "Image" : IsMappedFileType ? "Mapped" : Type == 0x20000 ? "Private" : string.Empty;
    }

    /// <summary>
    /// The Memory Overview page (".drtmr"): the traced process's address space, one region a line - allocation base,
    /// base address, region size, private size, protection, state, type, allocation protection, shared flag, share
    /// count (hex). Compared with another session's overview it shows each region's size change (same base address).
    /// </summary>
    internal sealed class MemoryOverviewPanel : SideFileEventPage<AddressSpaceRegion>
    {
        private MemoryOverviewPanel compared;

        public MemoryOverviewPanel(IAnalysisContext context)
            : base(context, "virtualTreeExMemoryOverview")
        {
            Text = "Memory Overview";
            AddColumn("columnMemoryOverviewBaseAddress", "Base Address", 130, r => r.BaseAddress.ToString("X16"), r => r.BaseAddress);
            AddColumn("columnMemoryOverviewAllocationBase", "Allocation Base", 130, r => r.AllocationBase.ToString("X16"), r => r.AllocationBase);
            AddColumn("columnMemoryOverviewSize", "Size", 100, r => r.RegionSize.ToString("N0"), r => r.RegionSize);
            AddColumn("columnMemoryOverviewPrivate", "Private", 100, r => r.PrivateSize.ToString("N0"), r => r.PrivateSize);
            AddColumn("columnMemoryOverviewState", "State", 80, r => r.StateName, r => r.StateName);
            AddColumn("columnMemoryOverviewType", "Type", 80, r => r.TypeName, r => r.TypeName);
            AddColumn("columnMemoryOverviewProtect", "Protection", 90, r => r.Protect.ToString("X"), r => r.Protect);
            AddColumn("columnMemoryOverviewDeltaSize", "Delta Size", 100, r => DeltaSize(r)?.ToString("N0") ?? string.Empty, r => DeltaSize(r) ?? 0L);
        }

        public override string StatusText => ".drtmr";

        /// <summary>In a live session the overview is read again when live mode starts (the tool goes on writing it).</summary>
        public bool IsLive { get; private set; }

        public void SetLiveMode(bool live)
        {
            IsLive = live;
            if (live)
            {
                Reload();
            }
        }

        /// <summary>Compares with another session's overview.</summary>
        public void Synchronize(MemoryOverviewPanel other)
        {
            compared = other;
            InnerTreeControls.ForEach(t => t?.UpdateRows());
        }

        private long? DeltaSize(AddressSpaceRegion region)
        {
            AddressSpaceRegion before = compared?.Events.FirstOrDefault(r => r.BaseAddress == region.BaseAddress);
            return before == null ? (long?)null : region.RegionSize - before.RegionSize;
        }

        protected override AddressSpaceRegion Parse(string[] fields)
        {
            return fields.Length < 10 ? null : new AddressSpaceRegion
            {
                AllocationBase = (ulong)Hex(fields[0]),
                BaseAddress = (ulong)Hex(fields[1]),
                RegionSize = Hex(fields[2]),
                PrivateSize = Hex(fields[3]),
                Protect = (int)Hex(fields[4]),
                State = (int)Hex(fields[5]),
                Type = (int)Hex(fields[6]),
                AllocationProtect = (int)Hex(fields[7]),
                IsShared = (int)Hex(fields[8]),
                ShareCount = (int)Hex(fields[9])
            };
        }

        /// <summary>Regions have no time: every one shows whatever the time range.</summary>
        protected override long TimeOf(AddressSpaceRegion item) => 0;

        protected override bool HasTime => false;

        protected override uint StackSiteOf(AddressSpaceRegion item) => 0;
    }
}
