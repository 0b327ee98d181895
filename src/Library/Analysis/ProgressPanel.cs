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
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Analysis
{
    /// <summary>
    /// The Modules page (CompositeResultControl's module view): the modules the traced process loaded (and
    /// unloaded), read from the session's module list (StatusText: ".drtml") when the page loads its data
    /// (SetSiteFilter). The file is text like the session's other side files: one module a line, tab-separated -
    /// base address, image size, load time, unload time (0 = still loaded), IL size (0 = no managed code), all hex,
    /// then the module's path. The collector that writes it isn't in the repository; this is the plainest layout
    /// carrying what ModuleInfo holds. GetResults says whether the page reads the file at all.
    /// </summary>
    internal sealed class ProgressPanel : TreeResultControl, IModuleResults, ITimelineView
    {
        private readonly VirtualTreeEx moduleTree;
        private readonly Dictionary<string, ModuleInfo> modulesByName = new Dictionary<string, ModuleInfo>(StringComparer.OrdinalIgnoreCase);
        private readonly List<ModuleInfo> loadedModules = new List<ModuleInfo>();
        private readonly List<ModuleInfo> unloadedModules = new List<ModuleInfo>();
        private readonly HashSet<ModuleInfo> unloaded = new HashSet<ModuleInfo>();

        internal ProgressPanel(IAnalysisContext context, bool getResults)
            : base(context)
        {
            GetResults = getResults;
            moduleTree = new VirtualTreeEx { Dock = DockStyle.Fill, Name = "virtualTreeExModules", ShowRootRow = false };
            AddColumn("columnModulesPath", "Module", 420);
            AddColumn("columnModulesBaseAddress", "Base Address", 130);
            AddColumn("columnModulesImageSize", "Image Size", 100);
            AddColumn("columnModulesLoadTime", "Loaded at [ms]", 110);
            AddColumn("columnModulesKind", "Kind", 110);
            AddColumn("columnModulesState", "State", 80);
            moduleTree.GetChildren += OnGetChildren;
            moduleTree.CellDataHandler = OnGetCellData;
            moduleTree.SortColumnChanged += (s, e) => moduleTree.UpdateRows();
            Controls.Add(moduleTree);
        }

        public override string StatusText => ".drtml";

        public bool GetResults { get; set; }

        public Dictionary<string, ModuleInfo> ModulesByName => modulesByName;

        public List<ModuleInfo> LoadedModules => loadedModules;

        public List<ModuleInfo> UnloadedModules => unloadedModules;

        public override List<VirtualTreeEx> InnerTreeControls => new List<VirtualTreeEx> { moduleTree };

        void ITimelineView.SetSiteFilter(string fileName, int[] pending)
        {
            if (!GetResults)
            {
                return;
            }
            string path = Path.ChangeExtension(fileName, StatusText);
            Interlocked.Increment(ref pending[0]);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    List<ModuleInfo> modules = ReadModuleList(path);
                    if (modules != null)
                    {
                        UiHelper.InvokeSynchronously(this, () => SetModules(modules));
                        host?.ShowStatusMessage(path, true);
                    }
                }
                catch (Exception)
                {
                    // an unreadable list leaves the page as it was
                }
                Interlocked.Decrement(ref pending[0]);
            });
        }

        void ITimelineView.ClearFilters()
        {
            moduleTree.UpdateRows();
        }

        void ITimelineView.ExportData()
        {
        }

        void ITimelineView.RefreshChart()
        {
            SetModules(new List<ModuleInfo>());
        }

        /// <summary>The modules of a module list file; null when there is none.</summary>
        internal List<ModuleInfo> ReadModuleList(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            var modules = new List<ModuleInfo>();
            foreach (string raw in File.ReadAllLines(path))
            {
                string[] fields = raw.TrimEnd('\r', '\0').Split('\t');
                if (fields.Length < 6)
                {
                    continue;
                }
                try
                {
                    var module = new ModuleInfo
                    {
                        ModuleBaseAddress = Hex(fields[0]),
                        ModuleImageSize = Hex(fields[1]),
                        LoadTime = Hex(fields[2]),
                        SumIlSize = Hex(fields[4]),
                        ModulePath = fields[5]
                    };
                    if (Hex(fields[3]) != 0)
                    {
                        unloaded.Add(module);
                    }
                    modules.Add(module);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            return modules;
        }

        private void SetModules(List<ModuleInfo> modules)
        {
            modulesByName.Clear();
            loadedModules.Clear();
            unloadedModules.Clear();
            foreach (ModuleInfo module in modules)
            {
                if (unloaded.Contains(module))
                {
                    unloadedModules.Add(module);
                }
                else
                {
                    loadedModules.Add(module);
                }
                modulesByName[Path.GetFileName(module.ModulePath ?? string.Empty)] = module;
            }
            moduleTree.DataSource = modules;
            moduleTree.UpdateRows();
        }

        private void AddColumn(string name, string caption, int width)
        {
            moduleTree.Columns.Add(new Column { Name = name, Caption = caption, Width = width });
        }

        private void OnGetChildren(object sender, GetChildrenEventArgs e)
        {
            if (e.Row.Level != 0)
            {
                return;
            }
            var modules = (moduleTree.DataSource as List<ModuleInfo>)?.ToList();
            if (modules == null)
            {
                return;
            }
            Column sort = moduleTree.SortColumn;
            if (sort != null)
            {
                int direction = sort.SortDirection == ListSortDirection.Ascending ? 1 : -1;
                Comparison<ModuleInfo> compare;
                switch (sort.Name)
                {
                    case "columnModulesBaseAddress":
                        compare = (a, b) => a.ModuleBaseAddress.CompareTo(b.ModuleBaseAddress);
                        break;
                    case "columnModulesImageSize":
                        compare = (a, b) => a.ModuleImageSize.CompareTo(b.ModuleImageSize);
                        break;
                    case "columnModulesLoadTime":
                        compare = (a, b) => a.LoadTime.CompareTo(b.LoadTime);
                        break;
                    default:
                        compare = (a, b) => string.Compare(a.ModulePath, b.ModulePath, StringComparison.OrdinalIgnoreCase);
                        break;
                }
                modules.Sort((a, b) => compare(a, b) * direction);
            }
            e.Children = modules;
        }

        private void OnGetCellData(object sender, GetCellDataEventArgs e)
        {
            var module = e.Row.Item as ModuleInfo;
            if (module == null)
            {
                return;
            }
            switch (e.Column.Name)
            {
                case "columnModulesPath":
                    e.CellData.Value = module.ModulePath;
                    break;
                case "columnModulesBaseAddress":
                    e.CellData.Value = module.ModuleBaseAddress.ToString("X8");
                    break;
                case "columnModulesImageSize":
                    e.CellData.Value = module.ModuleImageSize.ToString("N0");
                    break;
                case "columnModulesLoadTime":
                    double clock = host == null || host.ClockSpeed <= 0 ? 1d : host.ClockSpeed / 1000d;
                    e.CellData.Value = (module.LoadTime / clock).ToString("N2");
                    break;
                case "columnModulesKind":
                    e.CellData.Value = module.IsWin32 ? "Win32" : module.IsNativeImage ? "Native Image" : "Managed";
                    break;
                case "columnModulesState":
                    e.CellData.Value = unloaded.Contains(module) ? "Unloaded" : "Loaded";
                    break;
            }
        }

        private static long Hex(string text)
        {
            return (long)ulong.Parse(text.Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }
    }
}
