/*
 * Supplies a base for result views that show data in virtual trees. It builds two context menus: a
 * tree menu with select all, copy, search, save, stream and locate items, and a module menu with
 * native image and pre-instrumentation actions. The tree a menu was last used on is kept in
 * _mouseVirtualTree, and the search methods fall back to it when no sender is given. Search walks
 * rows in tree order, joins each row's cell text and matches it against the pattern. Native image
 * work runs on a thread-pool thread while the UI thread pumps messages until a done flag is set.
 * Subclasses override the virtual Can* and On* members to turn on saving, stream selection,
 * locating and function-name copying.
 */
#nullable disable warnings
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.RuntimeAnalyzer.Search;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Analysis
{
    internal partial class TreeResultControl : ResultControlBase, ISearchCaller
    {
        /// <summary>
        /// Module menu built by InitializeComponent and exposed through ModuleMenu. Its four
        /// install and remove items get their visibility from
        /// ResultActivityControlContextMenuStrip_Opening, which runs when the tree menu opens, not
        /// when this menu opens.
        /// </summary>
        private ContextMenuStrip contextMenuStripModules;

        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem installNativeAssemblyToolStripMenuItem;
        private ToolStripMenuItem uninstallNativeToolStripMenuItem;
        private ToolStripMenuItem preInstrumentAssemblyToolStripMenuItem;
        private ToolStripMenuItem uninstallPreInstrumentAssemblyToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;

        /// <summary>
        /// Belongs to the module menu. Its Click calls the virtual OnLocateInExplorer, which does
        /// nothing unless a subclass overrides it.
        /// </summary>
        protected ToolStripMenuItem locateInExplorerMenuItem;
        /// <summary>
        /// Holds the last range passed to OnTimeRangeChanged. It is null until the first call.
        /// </summary>
        protected TimeRangeEventArgs timeRange;

        /// <summary>
        /// Holds the last search arguments. SearchResultActivityControl, MarkNext and MarkPrevious
        /// set it, and the F3 and Shift+F3 handlers reuse it. It can be null, and the mark methods
        /// then return false.
        /// </summary>
        private SearchEventArgs _latestSearchEventArgs;

        private ContextMenuStrip contextMenuStripTree;
        private ToolStripMenuItem toolStripMenuItemTreeSelectAll;
        private ToolStripMenuItem toolStripMenuItemTreeCopyInfo;
        private ToolStripMenuItem copyFunctionNameToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem saveGzipStreamToolStripMenuItem;

        private ToolStripMenuItem markStreamToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItemSearch;
        private ToolStripMenuItem toolStripMenuSearchNext;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem toolStripMenuSearchPrev;
        /// <summary>
        /// This and locateInRegistryMenuItem get no Click handler in this class and share the
        /// Ctrl+L shortcut. The three menu-strip getters decide which one is visible, and at most
        /// one is shown at a time.
        /// </summary>
        protected ToolStripMenuItem locateInFileExplorerMenuItem;
        protected ToolStripMenuItem locateInRegistryMenuItem;
        /// <summary>
        /// Created on the first Search click and reused afterwards, so its VisibleChanged handler
        /// is attached only once.
        /// </summary>
        private Localization.SearchWindow _searchGui;
        /// <summary>
        /// The tree last used through Select All or Search. GetVirtualTree returns it when the
        /// sender does not resolve to a tree. MarkNext, MarkPrevious and MarkFirst pass null, so
        /// they rely on this field having been set.
        /// </summary>
        private VirtualTreeEx _mouseVirtualTree;

        /// <summary>
        /// Passes a null context and builds neither menu. Every menu field stays null on an
        /// instance made this way.
        /// </summary>
        public TreeResultControl()
            : base(null)
        {
        }

        protected TreeResultControl(IAnalysisContext context)
            : base(context)
        {
            InitializeComponent2();
            InitializeComponent();

            installNativeAssemblyToolStripMenuItem.Image = (Image)ImageResources.JIT;
            preInstrumentAssemblyToolStripMenuItem.Image = (Image)ImageResources.JIT;
            ResultActivityControlContextMenuStrip.Opening += ResultActivityControlContextMenuStrip_Opening;
        }

        public override void OnTimeRangeChanged(TimeRangeEventArgs e)
        {
            base.OnTimeRangeChanged(e);
            // Stored after the base class has handled the change, so subclasses can read the
            // current range later.
            timeRange = e;
        }

        /// <summary>
        /// Alpha 0 makes this gray fully transparent, so the default selection adds no visible
        /// tint. Subclasses can override it.
        /// </summary>
        protected virtual System.Drawing.Color SelectionColor
        {
            get { return System.Drawing.Color.FromArgb(0, System.Drawing.Color.Gray); }
        }

        protected System.Windows.Forms.ContextMenuStrip ModuleMenu
        {
            get { return contextMenuStripModules; }
            set { contextMenuStripModules = value; }
        }

        /// <summary>
        /// Reading this property has side effects. Each read hides both locate items and the second
        /// separator. It shows the save item when CanSaveData or CanSaveGzip is true, and shows the
        /// stream item when CanSelectStream is true. It never hides those items again, so a false
        /// flag keeps the state set in InitializeComponent2.
        /// </summary>
        public System.Windows.Forms.ContextMenuStrip ResultActivityControlContextMenuStrip
        {
            get
            {
                if (locateInFileExplorerMenuItem != null) locateInFileExplorerMenuItem.Visible = false;
                if (locateInRegistryMenuItem != null) locateInRegistryMenuItem.Visible = false;
                if (toolStripSeparator2 != null) toolStripSeparator2.Visible = false;

                if (CanSaveData)
                    saveToolStripMenuItem.Visible = true;

                if (CanSaveGzip)
                    saveToolStripMenuItem.Visible = true;

                if (CanSelectStream)
                    markStreamToolStripMenuItem.Visible = true;

                return contextMenuStripTree;
            }
            set { contextMenuStripTree = value; }
        }

        /// <summary>
        /// Returns the same tree menu as the public getter, configured to show only Locate in
        /// Registry. The separator before the locate items stays hidden in all three getters.
        /// </summary>
        protected System.Windows.Forms.ContextMenuStrip ModuleResultActivityControlContextMenuStrip
        {
            get
            {
                if (locateInFileExplorerMenuItem != null) locateInFileExplorerMenuItem.Visible = false;
                if (locateInRegistryMenuItem != null) locateInRegistryMenuItem.Visible = true;
                if (toolStripSeparator2 != null) toolStripSeparator2.Visible = false;
                return contextMenuStripTree;
            }
        }

        /// <summary>
        /// Returns the same tree menu, configured to show only Locate in File Explorer and to hide
        /// Locate in Registry.
        /// </summary>
        protected System.Windows.Forms.ContextMenuStrip ThreadResultActivityControlContextMenuStrip
        {
            get
            {
                if (locateInRegistryMenuItem != null) locateInRegistryMenuItem.Visible = false;
                if (locateInFileExplorerMenuItem != null) locateInFileExplorerMenuItem.Visible = true;
                if (toolStripSeparator2 != null) toolStripSeparator2.Visible = false;
                return contextMenuStripTree;
            }
        }

        /// <summary>
        /// Defaults to false. It is read inside InitializeComponent2, which the base constructor
        /// calls. An override therefore runs before the derived constructor body, and must not
        /// depend on state that body sets.
        /// </summary>
        public virtual bool CanSaveData
        {
            get { return false; }
        }

        /// <summary>
        /// Defaults to false. Like CanSaveData, it is read during construction to set the first
        /// visibility of the GZIP save item.
        /// </summary>
        public virtual bool CanSaveGzip
        {
            get { return false; }
        }

        /// <summary>
        /// Defaults to false. It decides the first visibility of Select Stream, and each read of
        /// the public menu getter can switch that item on.
        /// </summary>
        public virtual bool CanSelectStream
        {
            get { return false; }
        }

        /// <summary>
        /// Read on every tree-menu opening to set Enabled, not Visible, on the GZIP save item.
        /// </summary>
        public virtual bool IsGzipSaveEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// First walks up from treeNode, inserting each non-null LocatorInfo at the front, so the
        /// stack runs from the root down to treeNode. It then follows single-child chains downward
        /// and appends them. Example: A, then selected B, then C as B's only child, then D as C's
        /// only child with two children, gives [A,B,C,D]. Nodes without a locator are skipped but
        /// still traversed.
        /// </summary>
        protected List<SiteInfo> CollectSiteStack<T>(T treeNode)
            where T : IParentTreeNode
        {
            var info = new SiteInfo();

            var itr = treeNode;
            while (itr != null)
            {
                var ip = itr.LocatorInfo;
                if (ip == null)
                {
                    // Parent is cast back to T through object. A parent of another runtime type
                    // would throw InvalidCastException.
                    itr = (T)(object)itr.Parent;
                    continue;
                }

                info.IPStack.Insert(0, ip);
                info.Stack.Insert(0, ip.FunctionInfo);

                itr = (T)(object)itr.Parent;
            }

            var child = treeNode;
            // The loop stops at the first node with zero or several children. Because child is
            // advanced before the null-locator continue, the walk still moves down.
            while (child != null && child.LocatorInfo2ChildNodes.Count == 1)
            {
                // OfType<T>().First() throws InvalidOperationException if the single child is not
                // a T.
                child = child.LocatorInfo2ChildNodes.Values.OfType<T>().First();
                var childLocator = child.LocatorInfo;
                if (childLocator == null)
                    continue;
                info.IPStack.Add(childLocator);
                info.Stack.Add(childLocator.FunctionInfo);
            }

            return GetStacksByLocatorInfo(info);
        }

        /// <summary>
        /// Copies host.StackSiteId2SiteInfo to a list, then keeps every site whose StartsWith
        /// accepts the built prefix. The result is an empty list when none match. The site id key
        /// is read but not used for the match.
        /// </summary>
        private List<SiteInfo> GetStacksByLocatorInfo(SiteInfo siteInfo)
        {
            var collectedSites = new List<SiteInfo>();
            host.StackSiteId2SiteInfo.ToList().ForEach(
                kvp =>
                    {
                        var siteId = kvp.Key;
                        var site = kvp.Value;
                        if (site.StartsWith(siteInfo))
                        {
                            collectedSites.Add(site);
                        }
                    });

            return collectedSites;
        }


        /// <summary>
        /// For subclasses whose rows have no function name. Nothing in this class makes the item
        /// visible again.
        /// </summary>
        protected void HideCopyFunctionName()
        {
            copyFunctionNameToolStripMenuItem.Visible = false;
        }

        /// <summary>
        /// Builds the module menu in display order: separator, install native, uninstall native,
        /// pre-instrument, remove pre-instrumented, separator, locate. The lambdas route clicks to
        /// the private handlers. ResumeLayout(false) ends the layout suspension without forcing an
        /// immediate relayout.
        /// </summary>
        private void InitializeComponent()
        {
            contextMenuStripModules = new System.Windows.Forms.ContextMenuStrip();
            toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            installNativeAssemblyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            uninstallNativeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            preInstrumentAssemblyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            uninstallPreInstrumentAssemblyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            locateInExplorerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            contextMenuStripModules.SuspendLayout();
            SuspendLayout();
            //
            // contextMenuStripModules
            //
            contextMenuStripModules.Items.AddRange(new ToolStripItem[] {
            toolStripMenuItem2, installNativeAssemblyToolStripMenuItem, uninstallNativeToolStripMenuItem, preInstrumentAssemblyToolStripMenuItem, uninstallPreInstrumentAssemblyToolStripMenuItem, toolStripMenuItem1,
            locateInExplorerMenuItem});
            contextMenuStripModules.Name = "contextMenuStripModules";
            contextMenuStripModules.Size = new Size(268, 148);
            //
            // toolStripMenuItem2
            //
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.Size = new Size(208, 6);
            //
            // installNativeAssemblyToolStripMenuItem
            //
            installNativeAssemblyToolStripMenuItem.Name = "installNativeAssemblyToolStripMenuItem";
            installNativeAssemblyToolStripMenuItem.Size = new Size(270, 22);
            installNativeAssemblyToolStripMenuItem.Text = "Install Native Assembly";
            installNativeAssemblyToolStripMenuItem.Click += (sender, args) => OnInstallNativeAssemblyClicked(sender, args);
            //
            // uninstallNativeToolStripMenuItem
            //
            uninstallNativeToolStripMenuItem.Name = "uninstallNativeToolStripMenuItem";
            uninstallNativeToolStripMenuItem.Size = new Size(270, 22);
            uninstallNativeToolStripMenuItem.Text = "Uninstall Native Assembly";
            uninstallNativeToolStripMenuItem.Click += (sender, args) => OnUninstallNativeAssemblyClicked(sender, args);
            //
            // preInstrumentAssemblyToolStripMenuItem
            //
            preInstrumentAssemblyToolStripMenuItem.Name = "preInstrumentAssemblyToolStripMenuItem";
            preInstrumentAssemblyToolStripMenuItem.Size = new Size(270, 22);
            preInstrumentAssemblyToolStripMenuItem.Text = "Pre-Instrument Assembly";
            preInstrumentAssemblyToolStripMenuItem.Click += (sender, args) => OnPreInstrumentAssembltClicked(sender, args);
            //
            // uninstallPreInstrumentAssemblyToolStripMenuItem
            //
            uninstallPreInstrumentAssemblyToolStripMenuItem.Name = "uninstallPreInstrumentAssemblyToolStripMenuItem";
            uninstallPreInstrumentAssemblyToolStripMenuItem.Size = new Size(267, 22);
            uninstallPreInstrumentAssemblyToolStripMenuItem.Text = "Remove Pre-Instrumented Assembly";
            uninstallPreInstrumentAssemblyToolStripMenuItem.Click += new EventHandler(UninstallNativeAssembly_Instrumentation);
            //
            // toolStripMenuItem1
            //
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new Size(267, 6);
            //
            // locateInExplorerMenuItem
            //
            locateInExplorerMenuItem.Name = "locateInExplorerToolStripMenuItem";
            locateInExplorerMenuItem.Size = new Size(267, 22);
            locateInExplorerMenuItem.Text = "Locate in Explorer";
            locateInExplorerMenuItem.Click += (sender, arg) => OnLocateInExplorer(sender, arg);
            //
            // ResultControlBase
            //
            Name = "ResultControlBase";
            contextMenuStripModules.ResumeLayout(false);
            ResumeLayout(false);
        }
         
        /// <summary>
        /// Builds the 13-item tree menu. Visibility of the save, GZIP and stream items comes from
        /// the virtual Can* flags at construction, and the public getter and the Opening handler
        /// adjust it later.
        /// </summary>
        private void InitializeComponent2()
        {
            contextMenuStripTree = new System.Windows.Forms.ContextMenuStrip();
            toolStripMenuItemTreeSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItemTreeCopyInfo = new System.Windows.Forms.ToolStripMenuItem();
            copyFunctionNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            saveGzipStreamToolStripMenuItem = new ToolStripMenuItem();
            saveToolStripMenuItem = new ToolStripMenuItem();
            markStreamToolStripMenuItem = new ToolStripMenuItem();

            toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            toolStripMenuItemSearch = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuSearchNext = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuSearchPrev = new System.Windows.Forms.ToolStripMenuItem();
            locateInFileExplorerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            locateInRegistryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            //
            // contextMenuStripTree
            //
            this.contextMenuStripTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripMenuItemTreeSelectAll,
            markStreamToolStripMenuItem,
            saveToolStripMenuItem,
            saveGzipStreamToolStripMenuItem,
            toolStripMenuItemTreeCopyInfo,
            copyFunctionNameToolStripMenuItem,
            toolStripSeparator,
            toolStripMenuItemSearch,
            toolStripMenuSearchNext,
            toolStripMenuSearchPrev,
            toolStripSeparator2,
            locateInFileExplorerMenuItem,
            locateInRegistryMenuItem});
            this.contextMenuStripTree.Name = "contextMenuStripTree";
            this.contextMenuStripTree.Size = new System.Drawing.Size(262, 192);
            //
            // toolStripMenuItemTreeSelectAll
            //
            toolStripMenuItemTreeSelectAll.Name = "toolStripMenuItemTreeSelectAll";
            toolStripMenuItemTreeSelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            toolStripMenuItemTreeSelectAll.Size = new System.Drawing.Size(261, 22);
            toolStripMenuItemTreeSelectAll.Text = "Select All";
            toolStripMenuItemTreeSelectAll.Click += new EventHandler(ToolStripMenuItemTreeSelectAll_Click);
            //
            // toolStripMenuItemTreeCopyInfo
            //
            toolStripMenuItemTreeCopyInfo.Name = "toolStripMenuItemTreeCopyInfo";
            toolStripMenuItemTreeCopyInfo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            toolStripMenuItemTreeCopyInfo.Size = new System.Drawing.Size(261, 22);
            toolStripMenuItemTreeCopyInfo.Text = "Copy Info";
            toolStripMenuItemTreeCopyInfo.Click += new EventHandler(ToolStripMenuItemTreeCopyInfo_Click);
            //
            // copyFunctionNameToolStripMenuItem
            //
            copyFunctionNameToolStripMenuItem.Name = "copyFunctionNameToolStripMenuItem";
            copyFunctionNameToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
            | System.Windows.Forms.Keys.C)));
            copyFunctionNameToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            copyFunctionNameToolStripMenuItem.Text = "Copy Function Name";
            copyFunctionNameToolStripMenuItem.Click += new EventHandler(CopyFunctionNameToolStripMenuItem_Click);
            //
            // saveToolStripMenuItem
            //
            saveToolStripMenuItem.Name = "saveDataToolStripMenuItem";
            saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
            | System.Windows.Forms.Keys.S)));
            saveToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            saveToolStripMenuItem.Text = "Save Data";
            saveToolStripMenuItem.Click += (sender, args) => OnSaveData(sender, args);
            // A virtual call made during base construction; see CanSaveData.
            saveToolStripMenuItem.Visible = CanSaveData;
            //
            // saveGzipStreamToolStripMenuItem
            //
            saveGzipStreamToolStripMenuItem.Name = "saveGzipStreamToolStripMenuItem";
            saveGzipStreamToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
            | System.Windows.Forms.Keys.S)));
            saveGzipStreamToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            saveGzipStreamToolStripMenuItem.Text = "Save GZIP Stream";
            saveGzipStreamToolStripMenuItem.Click += (sender, args) => OnSaveGzip(sender, args);
            saveGzipStreamToolStripMenuItem.Visible = CanSaveGzip;
            //
            // markStreamToolStripMenuItem
            //
            markStreamToolStripMenuItem.Name = "markStreamToolStripMenuItem";
            markStreamToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
            | System.Windows.Forms.Keys.M)));
            markStreamToolStripMenuItem.Size = new System.Drawing.Size(261, 22);
            markStreamToolStripMenuItem.Text = "Select Stream";
            markStreamToolStripMenuItem.Click += (sender, args) => OnSelectStream(sender, args);
            // Select Stream starts hidden unless a subclass returns true from CanSelectStream.
            markStreamToolStripMenuItem.Visible = CanSelectStream;
            //
            // toolStripSeparator
            //
            toolStripSeparator.Name = "toolStripSeparator";
            toolStripSeparator.Size = new System.Drawing.Size(258, 6);
            //
            // toolStripSeparator2
            //
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(258, 6);
            //
            // toolStripMenuItemSearch
            //
            toolStripMenuItemSearch.Name = "toolStripMenuItemSearch";
            toolStripMenuItemSearch.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            toolStripMenuItemSearch.Size = new System.Drawing.Size(261, 22);
            toolStripMenuItemSearch.Text = "Search";
            // Opens, or reopens, the shared search window for the tree the menu was invoked on.
            toolStripMenuItemSearch.Click += new System.EventHandler(this.toolStripMenuItemSearch_Click);
            //
            // toolStripMenuSearchNext
            //
            toolStripMenuSearchNext.Name = "toolStripMenuSearchNext";
            toolStripMenuSearchNext.ShortcutKeys = System.Windows.Forms.Keys.F3;
            toolStripMenuSearchNext.Size = new System.Drawing.Size(261, 22);
            toolStripMenuSearchNext.Text = "Search Next";
            // F3 repeats the last search forward using _latestSearchEventArgs.
            toolStripMenuSearchNext.Click += new EventHandler(ToolStripMenuSearchNext_Click);
            //
            // toolStripMenuSearchPrev
            //
            toolStripMenuSearchPrev.Name = "toolStripMenuSearchPrev";
            toolStripMenuSearchPrev.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F3)));
            toolStripMenuSearchPrev.Size = new System.Drawing.Size(261, 22);
            toolStripMenuSearchPrev.Text = "Search Previous";
            // Shift+F3 repeats the last search backward using the same stored arguments.
            toolStripMenuSearchPrev.Click += new EventHandler(ToolStripMenuSearchPrev_Click);
            //
            // locateInFileExplorerMenuItem
            //
            locateInFileExplorerMenuItem.Name = "toolStripMenuLocateInExplorer";
            locateInFileExplorerMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            locateInFileExplorerMenuItem.Size = new System.Drawing.Size(261, 22);
            locateInFileExplorerMenuItem.Text = "Locate in File Explorer";
            //
            // locateInRegistryMenuItem
            //
            locateInRegistryMenuItem.Name = "toolStripMenuLocateInRegistry";
            locateInRegistryMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            locateInRegistryMenuItem.Size = new System.Drawing.Size(261, 22);
            locateInRegistryMenuItem.Text = "Locate in Registry";
        }

        /// <summary>
        /// Hook for the Save Data item. The base does nothing, so the item has no effect unless a
        /// subclass overrides this.
        /// </summary>
        protected virtual void OnSaveData(object sender, EventArgs e)
        {
            // intentionally left empty ;
        }

        /// <summary>
        /// Hook for the Save GZIP Stream item. Whether that item is enabled comes from
        /// IsGzipSaveEnabled.
        /// </summary>
        protected virtual void OnSaveGzip(object sender, EventArgs args)
        {
            // intentionally left empty, must be overridden to be usable!
        }

        /// <summary>
        /// Hook for Select Stream. It is reached only when the item is visible, which requires
        /// CanSelectStream.
        /// </summary>
        protected virtual void OnSelectStream(object sender, EventArgs args)
        {
            // intentionally left empty, must be overridden to be usable!
        }

        /// <summary>
        /// Uses the same selection filters and progress reporting as a plain uninstall. Only the
        /// second ngen command differs.
        /// </summary>
        private void UninstallNativeAssembly_Instrumentation(object sender, EventArgs e)
        {
            UninstallNativeAssembly(sender, "/profile");
        }

        /// <summary>
        /// Hook for the module menu's Locate in Explorer item. The base leaves it empty.
        /// </summary>
        protected virtual void OnLocateInExplorer(object sender, EventArgs m)
        {
            // intentionally left blank
        }

        /// <summary>
        /// Installing native images goes through the framework-directory lookup first, then
        /// VirtualNgen.
        /// </summary>
        private void OnInstallNativeAssemblyClicked(object sender, EventArgs m)
        {
            LocateNativeAssemblyInstaller(sender, m);
        }

        /// <summary>
        /// Finds the framework directory from the first module, in load-time order, whose path
        /// contains ".exe" in any case. It returns silently when no tree resolves or no such module
        /// exists.
        /// </summary>
        private void LocateNativeAssemblyInstaller(object sender, EventArgs m)
        {
            var virtualTree = GetVirtualTree(sender);

            if (virtualTree == null)
                return;

            var frameworkMod = host.ModuleListSortedByLoadTime.FirstOrDefault(mod => mod.ModulePath.ToLower().Contains(".exe"));
            if (frameworkMod == null)
                return;

            var frameworkDir = ProfilerSetup.GetFrameworkDir(host.Process, frameworkMod.ModulePath);

            VirtualNgen(virtualTree, frameworkDir);
        }

        /// <summary>
        /// Requires elevation, totals the sizes of the selected modules to process, then runs ngen
        /// on a pool thread while this thread waits. All exceptions are swallowed, and the outer
        /// finally always ends the wait indicator.
        /// </summary>
        private void VirtualNgen(VirtualTree virtualTree, string ngenRoot)
        {
            try
            {
                if (!AdminChecker.IsElevated())
                {
                    DialogResult ret = MessageBox.Show(this, "You must be administrator to generate native images.", "dotNET Runtime Analyzer - Missing Admin Rights",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                long totalSizeToNgen = 0;
                // Each selected item is cast to ModuleInfo. A selected item of another type throws
                // InvalidCastException, which the outer catch swallows.
                foreach (ModuleInfo info in virtualTree.SelectedItems)
                {
                    if (!info.IsNativeImage)
                    {
                        if (File.Exists(info.ModulePath))
                        {
                            totalSizeToNgen = totalSizeToNgen + info.ModuleImageSize;
                        }
                    }
                }

                // A zero total means every selected module is already a native image or its file
                // is missing. Returning here also keeps the percentage division below from running
                // with a zero divisor.
                if (totalSizeToNgen == 0)
                    return;

                long alreadyPreParedSize = 0;
                // Progress starts before BeginWait. The inner finally ends progress, and the outer
                // finally ends the wait.
                RtaProgressInfo progress = host.UpdateProgressStart("Installing Native Images...");

                try
                {
                    host?.ProgressIndicator?.BeginWait(this);

                    Action workAction = () =>
                    {
                        // Run ngen on a worker thread.
                        foreach (ModuleInfo info in virtualTree.SelectedItems)
                        {
                            if (!info.IsNativeImage)
                            {
                                if (File.Exists(info.ModulePath))
                                {
                                    // A module with IL becomes its own ManagedModule, so it passes
                                    // the next check. Other modules pass only if ManagedModule was
                                    // already set.
                                    if (info.SumIlSize > 0)
                                    {
                                        info.ManagedModule = info;
                                    }
                                    if (info.ManagedModule != null)
                                    {
                                        if (File.Exists(info.ManagedModule.ModulePath))
                                        {
                                            string ngenPath = ngenRoot + "\\ngen.exe";
                                            // Example: a module at dir\a.dll gives the arguments
                                            // install "dir\a.dll" /NoDependencies, passed to
                                            // ngen.exe in the framework directory.
                                            string ngenParams = "install \"" + info.ModulePath + "\" /NoDependencies";

                                            AdminChecker.LaunchProcess(ngenPath, ngenParams, null);

                                            // The second run adds /execonfig with the main module
                                            // path only when a .config file exists next to it. It
                                            // is launched in both cases, so without a config the
                                            // same command runs twice.
                                            if (host.MainModule != null)
                                            {
                                                var mainModule = host.MainModule;
                                                if (File.Exists(mainModule + ".config"))
                                                {
                                                    ngenParams += " /execonfig:\"" + mainModule + "\"";
                                                }
                                                AdminChecker.LaunchProcess(ngenPath, ngenParams, null);
                                            }

                                            // Only modules that reached ngen advance progress. A
                                            // module counted in the total but lacking a managed
                                            // module leaves the bar short of 1.
                                            alreadyPreParedSize += info.ModuleImageSize;
                                            try
                                            {
                                                // Example: with a total of 300 and 100 done, the bar
                                                // is at 0.333. The clamp caps it at 1, and errors
                                                // from SetPercentage are ignored.
                                                var newPercent = ((double)alreadyPreParedSize / totalSizeToNgen);
                                                if (newPercent > 1) newPercent = 1;
                                                progress.SetPercentage(newPercent);
                                            }
                                            catch
                                            {
                                            }                                               
                                        }
                                    }
                                }
                            }
                        }
                    };

                    // Set by the worker after workAction returns or throws, so the wait loop ends
                    // either way.
                    bool done = false;

                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        try
                        {
                            workAction();
                        }
                        catch
                        {
                        }
                        done = true;
                    });

                    // InvokeRequired is read once. DoEvents pumps messages only when this code
                    // runs on the control's thread. The loop also exits on shutdown or host
                    // disposal, possibly before the worker finishes.
                    bool invokeRequired = InvokeRequired;
                    while (!done && !RtaConnector.IsShuttingDown && !host.WasDisposed)
                    {
                        if (!invokeRequired)
                            Application.DoEvents();
                        Thread.Sleep(UiHelper.UISleepCheckRate);
                    }
                }
                finally
                {
                    progress.EndProgress();
                }
            }
            catch
            {
            }
            finally
            {
                host?.ProgressIndicator?.EndWait(this);
            }
        }

        /// <summary>
        /// A plain uninstall passes no extra ngen parameters.
        /// </summary>
        private void OnUninstallNativeAssemblyClicked(object sender, EventArgs m)
        {
            UninstallNativeAssembly(sender, null);
        }

        /// <summary>
        /// Removes native images for the selected modules. moreNgenParams is appended only on the
        /// second ngen run, whether or not the main module has a .config file. The "/profile"
        /// variant comes from the remove pre-instrumented menu item.
        /// </summary>
        private void UninstallNativeAssembly(object sender, string moreNgenParams = null)
        {
            try
            {
                if (!AdminChecker.IsElevated())
                {
                    MessageBox.Show(this, "You must be administrator to remove instrumented images.", ".NET Runtime Analyzer - Missing Admin Rights",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                var virtualTree = GetVirtualTree(sender);

                // Totals the sizes of selected modules whose own file and managed-module file both
                // exist. Unlike install, native-image state is not checked. Errors on single items
                // are ignored.
                long totalSizeToNgen = 0;
                foreach (ModuleInfo info in virtualTree.SelectedItems)
                {
                    try
                    {
                        if (!File.Exists(info.ModulePath))
                            continue;
                        
                        if (info.ManagedModule == null) 
                            continue;
                        
                        if (!File.Exists(info.ManagedModule.ModulePath))
                            continue;

                        totalSizeToNgen = totalSizeToNgen + info.ModuleImageSize;
                    }
                    catch
                    {
                    }
                }

                long alreadyRemovedNgAssists = 0;
                RtaProgressInfo progress = host.UpdateProgressStart("Removing instrumented assemblies");

                // BeginWait runs before the framework lookup. The outer finally's EndWait balances
                // it on every exit, including the return when no .exe module is found.
                host?.ProgressIndicator?.BeginWait(this);

                // Same framework-directory lookup as LocateNativeAssemblyInstaller.
                var frameworkMod = host.ModuleListSortedByLoadTime.FirstOrDefault(mod => mod.ModulePath.ToLower().Contains(".exe"));
                if (frameworkMod == null)
                {
                    return;
                }
                var frameworkDir = ProfilerSetup.GetFrameworkDir(host.Process, frameworkMod.ModulePath);

                Action workAction = () =>
                {
                    // Run ngen on a worker thread.
                    foreach (ModuleInfo info in virtualTree.SelectedItems)
                    {
                        try
                        {
                            if (!File.Exists(info.ModulePath))
                                continue;

                            if (info.ManagedModule == null)
                                continue;

                            if (!File.Exists(info.ManagedModule.ModulePath))
                                continue;

                            var modulePath = info.ManagedModule.ModulePath;
                            var ngenPath = frameworkDir + "\\ngen.exe";
                            // Uninstall passes the managed module's path, whereas install passes
                            // the module's own path.
                            var ngenParams = "uninstall \"" + modulePath + "\"";

                            AdminChecker.LaunchProcess(ngenPath, ngenParams, null);

                            if (host.MainModule != null)
                            {
                                var mainModule = host.MainModule;
                                if (File.Exists(mainModule + ".config"))
                                {
                                    ngenParams += " /execonfig:\"" + mainModule + "\"";
                                }
                                // Example: with a config and "/profile", the arguments are
                                // uninstall "m.dll" /execonfig:"main" /profile, with m.dll and
                                // main standing for the managed module path and the main module
                                // path.
                                if (moreNgenParams != null)
                                    ngenParams += " " + moreNgenParams;

                                AdminChecker.LaunchProcess(ngenPath, ngenParams, null);
                            }

                            alreadyRemovedNgAssists += info.ModuleImageSize;

                            try
                            {
                                var newPercent = ((double)alreadyRemovedNgAssists / totalSizeToNgen);
                                if (newPercent > 1) newPercent = 1;
                                progress.SetPercentage(newPercent);
                            }
                            catch
                            {
                            }
                        }
                        catch
                        {
                        }
                    }
                };

                bool done = false;

                ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        workAction();
                    }
                    catch
                    {
                    }
                    done = true;
                });

                // Same UI wait loop as VirtualNgen: pump when on the control's thread, sleep, and
                // stop early on shutdown or disposal.
                bool invokeRequired = InvokeRequired;
                while (!done && !RtaConnector.IsShuttingDown && !host.WasDisposed)
                {
                    if (!invokeRequired)
                        Application.DoEvents();
                    Thread.Sleep(UiHelper.UISleepCheckRate);
                }

                progress.EndProgress();
            }
            catch
            {
            }
            finally
            {
                host?.ProgressIndicator?.EndWait(this);
            }
        }

        /// <summary>
        /// Runs the instrumenter in this process on the calling thread, one module at a time, with
        /// no worker thread. Progress starts before the elevation check, so the finally ends it
        /// even when a non-admin user is turned away.
        /// </summary>
        private void OnPreInstrumentAssembltClicked(object sender, EventArgs m)
        {
            RtaProgressInfo progress = host.UpdateProgressStart("Pre-Instrumenting assemblies...");

            try
            {
                if (!AdminChecker.IsElevated())
                {
                    DialogResult ret = MessageBox.Show(this, "You must be administrator to instrument assemblies.", ".NET Runtime Analyzer - Missing Admin Rights",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                var tree = GetVirtualTree(sender);

                long totalSizeToRuntimeJit = 0;
                // The total counts only non-Win32 ModuleInfo items whose own file and
                // managed-module file both exist. The loop below uses the same filters.
                foreach (ModuleInfo info in tree.SelectedItems.OfType<ModuleInfo>())
                {
                    if (!info.IsWin32)
                    {
                        if (File.Exists(info.ModulePath))
                        {
                            if (info.ManagedModule != null)
                            {
                                if (File.Exists(info.ManagedModule.ModulePath))
                                {
                                    totalSizeToRuntimeJit = totalSizeToRuntimeJit + info.ModuleImageSize;
                                }
                            }
                        }
                    }
                }
                long alreadyPreParedSize = 0;

                host?.ProgressIndicator?.BeginWait(this);

                // Looks for the instrumenter under an etc folder in the application directory.
                // Otherwise it uses the folder of the executing assembly.
                var instrumentRootPath = Path.Combine(SpeedTraceConfiguration.AppDir, "etc");
                if (!Directory.Exists(instrumentRootPath))
                {
                    instrumentRootPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                }

                foreach (ModuleInfo info in tree.SelectedItems)
                {
                    try
                    {
                        if (info.IsWin32)
                            continue;
                        if (!File.Exists(info.ModulePath))
                            continue;
                        if (info.ManagedModule == null)
                            continue;
                        if (!File.Exists(info.ManagedModule.ModulePath))
                            continue;

                        // this is the instrumentPath!
                        string exePath = instrumentRootPath + @"\Pelreza.SpeedTrace.instrument.exe";
                        var appendParams = new List<string>();
                        // The first argument is the quoted managed-module path. InstrumentInternal
                        // removes those quotes because the argument starts with a quote.
                        appendParams.Add("\"" + info.ManagedModule.ModulePath + "\"");

                        string modulePath = host.MainModule;
                        if (File.Exists(modulePath + ".config"))
                        {
                            // Options carry a leading space and inner quotes. They do not start
                            // with a quote, so InstrumentInternal passes them unchanged.
                            appendParams.Add(" /appconfig=\"" + modulePath + ".config\"");
                        }

                        // When the configuration's installed flag is false, instrumenter output is
                        // logged to a file in local application data.
                        if (!SpeedTraceConfiguration.IsSpeedTraceInstalled)
                        {
                            string logFilePath = GetInstrumentationLogPath();
                            appendParams.Add(" /logfile=\"" + logFilePath + "\"");
                        }

                        InstrumentInternal(exePath, appendParams, instrumentRootPath);

                        alreadyPreParedSize += info.ModuleImageSize;

                        // Example: with a total of 400 and 200 done, the bar is at 0.5. A module
                        // that throws is skipped without advancing progress.
                        double percentage = ((double)alreadyPreParedSize / totalSizeToRuntimeJit);
                        if (percentage > 1)
                            percentage = 1;
                        progress.SetPercentage(percentage);
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                progress.EndProgress();
                host?.ProgressIndicator?.EndWait(this);
            }
        }

        /// <summary>
        /// Trims quote characters from both ends of each argument that starts with a quote.
        /// Example: "dir\m.dll" in quotes becomes dir\m.dll. It then sets the instrumenter's static
        /// InProc flag and calls its Main directly, in this process and on this thread.
        /// </summary>
        private void InstrumentInternal(string instrumentPath, IList<string> args, string instrumentRootPath)
        {
            var fullArgs = args.Select(a => a.StartsWith("\"") ? a.Trim('\"') : a).ToArray();

            Pelreza.SpeedTrace.Instrument.Instrument.InProc = true;
            Pelreza.SpeedTrace.Instrument.Instrument.Main(fullArgs);
        }

        private static string GetInstrumentationLogPath()
        {
            // The log path is fixed, so each run writes to the same file under local application
            // data.
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\rta_instrument.txt";
        }

        /// <summary>
        /// Remembers the tree so later search and copy calls without a sender use it. Selection
        /// runs inside the wait indicator, and any exception is swallowed.
        /// </summary>
        private void ToolStripMenuItemTreeSelectAll_Click(object sender, EventArgs m)
        {
            var virtualTree = CommonTools.GetSourceVirtualTree(sender) as VirtualTreeEx;
            if (virtualTree == null)
            {
                return;
            }

            _mouseVirtualTree = virtualTree;

            host?.ProgressIndicator?.BeginWait(virtualTree);
            try
            {
                virtualTree.SelectAllRows();
            }
            catch (Exception)
            {
                // Swallow the exception
            }
            finally
            {
                host?.ProgressIndicator?.EndWait(virtualTree);
            }
        }

        private void toolStripMenuItemSearch_Click(object sender, EventArgs m)
        {
            var virtualTree = CommonTools.GetSourceVirtualTree(sender) as VirtualTreeEx;
            if (virtualTree == null)
            {
                return;
            }

            _mouseVirtualTree = virtualTree;

            // The VisibleChanged handler is attached only once and captures the tree from this
            // first call. Hiding the window clears highlighting on that tree.
            if (_searchGui == null)
            {
                _searchGui = new Localization.SearchWindow(this, null, null);
                _searchGui.Owner = Form.ActiveForm;
                _searchGui.VisibleChanged += (o, args) =>
                {
                    // release highlighting when the dialog is closed
                    if (!_searchGui.Visible)
                    {
                        virtualTree.HighlightText = String.Empty;
                        virtualTree.UpdateRowData();
                    }
                };
            }

            // Shows the window with the current tree as owner. The window calls back through
            // ISearchCaller, starting with MarkFirst.
            _searchGui.Show(virtualTree);
        }

        private void ToolStripMenuSearchNext_Click(object sender, System.EventArgs m)
        {
            SearchEventArgs args = _latestSearchEventArgs;
            // Null stored arguments make MarkNext return false without touching highlighting.
            MarkNext(args);
        }

        private void ToolStripMenuSearchPrev_Click(object sender, EventArgs m)
        {
            SearchEventArgs args = _latestSearchEventArgs;
            // The result is not used. A failed search simply leaves the selection where it was.
            bool result = MarkPrevious(args);
        }

        /// <summary>
        /// Stores the arguments and turns MarkNext's bool into a match count of 0 or 1.
        /// </summary>
        private int SearchResultActivityControl(SearchEventArgs e)
        {
            _latestSearchEventArgs = e;

            if (!MarkNext(e)) return 0;
            return 1;
        }

        /// <summary>
        /// Updates highlighting first, so the text is highlighted even if no row matches. It then
        /// searches forward from the row after the selection, or after the first top-level row when
        /// nothing is selected. The tree comes from GetVirtualTree(null), which is the remembered
        /// tree.
        /// </summary>
        public bool MarkNext(SearchEventArgs e)
        {
            if (_mouseVirtualTree != null && e != null)
            {
                // An empty or null search string switches highlighting off.
                _mouseVirtualTree.IsHighlightingActive = !string.IsNullOrEmpty(e._searchstring);
                _mouseVirtualTree.HighlightText = e._searchstring;
                _mouseVirtualTree.UpdateRowData();
            }

            _latestSearchEventArgs = e;
            if (e == null)
                return false;

            string searchtext = e._searchstring;
            bool caseSensitive = e._caseSensitive;
            bool matchWholeWord = e._matchWholeWorldSearch;

            // Without whole-word matching, the pattern is wrapped in asterisks by
            // AdjustSearchExpression.
            if (!e._matchWholeWorldSearch)
                searchtext = AdjustSearchExpression(searchtext);

            VirtualTreeEx virtualTree = GetVirtualTree(null);
            if (virtualTree == null)
                return false;

            Row previousRow = virtualTree.SelectedRow;
            if (previousRow == null)
            {
                if (virtualTree.RootRow == null || virtualTree.RootRow.NumChildren == 0)
                    return false;
                previousRow = virtualTree.RootRow.ChildRowByIndex(0);
            }

            // The cell data handler is read here and passed in, so MarkInternal builds row text
            // through the same handler the tree uses.
            GetCellDataHandler cellDataDelegate = virtualTree.CellDataHandler;

            bool? retVal = null;
            // The search is started from a pool thread and runs on the tree's UI thread. searchtext
            // and previousRow are captured and passed by ref, so the row the search stops on is
            // written back into these locals.
            var ok = ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    host?.ProgressIndicator?.BeginWait(virtualTree);
                    // Invoke blocks the pool thread until MarkInternal finishes on the tree's
                    // thread. The DoEvents loop below is what processes that marshalled call.
                    retVal = (bool)virtualTree.Invoke((Func<bool>)(() => MarkInternal(ref searchtext, caseSensitive, virtualTree, ref previousRow, cellDataDelegate)));
                }
                catch
                {
                    retVal = false;
                }
                finally
                {
                    host?.ProgressIndicator?.EndWait(virtualTree);
                }
            });

            // Pumps messages on the UI thread until the worker sets retVal, which also lets the
            // marshalled search run. The loop has no timeout and no shutdown check,
            // unlike the ngen loops.
            while (retVal == null || !retVal.HasValue)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }

            // Returns the value set by the worker: true when a row was selected, false on no match
            // or an exception.
            return retVal.GetValueOrDefault();
        }

        /// <summary>
        /// Walks forward in depth-first order from previousRow. It builds each row's tab-joined
        /// text and compares it with Utility.IsMatch. The first match is selected and the method
        /// returns true. Reaching the last row returns false, with no wrap to the top. When
        /// matching ignores case, both strings are lowercased, and the lowered pattern is written
        /// back through ref.
        /// </summary>
        private bool MarkInternal(ref string searchstring, bool casesensitive, VirtualTreeEx virtualTree, ref Row previousRow, GetCellDataHandler getCellDataDelegate)
        {
            while (previousRow != null)
            {
                previousRow = GetNextRow(previousRow);
                if (previousRow == null)
                    return false;
                // A fresh, empty exclusion list means every active column contributes to the row
                // text.
                var columns = new List<Column>();
                var sb = GetRowText(previousRow, columns, getCellDataDelegate);
                string compareString = sb.ToString();
                if (casesensitive == false)
                {
                    compareString = compareString.ToLower();
                    searchstring = searchstring.ToLower();
                }

                if (Pelreza.Common.Utility.IsMatch(searchstring, compareString))
                {
                    virtualTree.SelectedRow = previousRow;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same matching as MarkNext, but run directly on the calling thread and walking backward
        /// with GetPreviousRow. It does not change highlighting. The search starts at the row
        /// before the selection and stops at the top, with no wrap to the end.
        /// </summary>
        public bool MarkPrevious(SearchEventArgs e)
        {
            _latestSearchEventArgs = e;

            if (e == null)
                return false;

            string searchtext = e._searchstring;
            bool caseSensitive = e._caseSensitive;
            bool matchWholeWord = e._matchWholeWorldSearch;

            if (!e._matchWholeWorldSearch)
                searchtext = AdjustSearchExpression(searchtext);

            VirtualTreeEx virtualTree = GetVirtualTree(null);
            Row currentRow = virtualTree.SelectedRow;
            if (currentRow == null && currentRow == null)
            {
                if (virtualTree.RootRow == null || virtualTree.RootRow.NumChildren == 0)
                    return false;

                currentRow = virtualTree.RootRow.ChildRowByIndex(0);
            }

            GetCellDataHandler del = virtualTree.CellDataHandler;
            // Each step moves before testing, so the starting row itself is never compared.
            while (currentRow != null)
            {
                currentRow = GetPreviousRow(currentRow);
                if (currentRow == null)
                    return false;
                List<Column> columns = new List<Column>();
                StringBuilder sb = GetRowText(currentRow, columns, del);
                string compareString = sb.ToString();
                if (caseSensitive == false)
                {
                    compareString = compareString.ToLower();
                    searchtext = searchtext.ToLower();
                }

                if (Pelreza.Common.Utility.IsMatch(searchtext, compareString))
                {
                    virtualTree.SelectedRow = currentRow;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Steps to the row just above in sibling order: the first child goes up to its parent, any
        /// later child goes to the last descendant of the sibling before it, so the order is the
        /// reverse of GetNextRow.
        /// </summary>
        Row GetPreviousRow(Row row)
        {
            if (row.ChildIndex == 0)
                return row.ParentRow;
            int newRow = row.ChildIndex - 1;
            Row realparant = row.ParentRow;
            // ChildIndex 0 has already returned, so this branch runs for every positive index, and
            // the else is reached only for a negative ChildIndex.
            if (newRow >= 0)
            {
                Row prev = realparant.ChildRowByIndex(newRow);
                while (prev.NumChildren > 0)
                    prev = prev.ChildRowByIndex(prev.NumChildren - 1);
                return prev;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns the next row in depth-first order: the first child if there is one, otherwise
        /// the next sibling of the nearest ancestor that has one. Example: if A has leaf children
        /// A1 and A2, and B follows A, then A1 goes to A2 and A2 goes to B. The last row returns
        /// null.
        /// </summary>
        Row GetNextRow(Row row)
        {
            if (row.NumChildren > 0)
            {
                return row.ChildRowByIndex(0);
            }

            while (row.ParentRow != null)
            {
                int newRow = row.ChildIndex + 1;
                row = row.ParentRow;
                if (row.NumChildren > newRow)
                {
                    return row.ChildRowByIndex(newRow);
                }
            }
            return null;
        }

        /// <summary>
        /// Asks the tree's cell data handler for the value of each active column not in
        /// exportedColumns, with Error preset to "Export". Each value is formatted with the cell's
        /// Format. A tab follows every column except the tree's last, even when the value is null,
        /// so positions stay aligned. Example: a row at level 2 with Function Main and Calls 3
        /// gives two spaces, Main, a tab, then 3.
        /// </summary>
        private static StringBuilder GetRowText(Row row, List<Column> exportedColumns, GetCellDataHandler getCellDataDelegate)
        {
            var virtualTree = row.Tree;
            StringBuilder exportRow = new StringBuilder();
            int i = 0;
            while (i < virtualTree.Columns.Count)
            {
                Column column = virtualTree.Columns[i];
                if (column.Active)
                {
                    if (!exportedColumns.Contains(column))
                    {
                        CellData cellData = new CellData(column);
                        cellData.Error = "Export";
                        getCellDataDelegate(virtualTree, new GetCellDataEventArgs(row, column, cellData));
                        object columnValue = cellData.Value;
                        if (columnValue != null)
                        {
                            if (column.Caption == "Function")
                            {
                                // The Function column is indented by one space per tree level, so
                                // the text shows nesting depth.
                                columnValue = new string(' ', row.Level) + columnValue;
                            }
                            exportRow.Append(String.Format(cellData.Format, columnValue));
                        }
                        if (i < virtualTree.Columns.Count - 1)
                        {
                            exportRow.Append("\t");
                        }
                    }
                }
                ++i;
            }
            return exportRow;
        }

        /// <summary>
        /// Adds a leading and a trailing asterisk only where missing. Example: foo becomes *foo*,
        /// *foo becomes *foo*, and an empty string becomes **.
        /// </summary>
        private static string AdjustSearchExpression(string expression)
        {
            if (!expression.StartsWith("*"))
                expression = "*" + expression;

            if (!expression.EndsWith("*"))
                expression += "*";

            return expression;
        }

        /// <summary>
        /// Prefers the tree the sender resolves to through CommonTools, otherwise the remembered
        /// tree. It returns null if neither is available.
        /// </summary>
        private VirtualTreeEx GetVirtualTree(object sender)
        {
            VirtualTreeEx virtualTree = CommonTools.GetSourceVirtualTree(sender) as VirtualTreeEx;
            if (virtualTree != null)
            {
                return virtualTree;
            }

            return _mouseVirtualTree;
        }

        /// <summary>
        /// Passes the resolved tree to the virtual CopyFunctionName, which does nothing in the base
        /// class.
        /// </summary>
        private void CopyFunctionNameToolStripMenuItem_Click(object sender, EventArgs m)
        {
            VirtualTreeEx virtualTree = GetVirtualTree(sender);
            CopyFunctionName(virtualTree);
        }

        private void ToolStripMenuItemTreeCopyInfo_Click(object sender, EventArgs m)
        {
            VirtualTreeEx virtualTree = GetVirtualTree(sender);
            if (virtualTree != null)
            {
                CopyTreeRowDataToClipBoard(virtualTree);
            }
        }

        /// <summary>
        /// Does nothing when there is no selection. Otherwise it picks single-row or multi-row
        /// copying by selection count, with an empty exclusion list and the tree's own cell data
        /// handler.
        /// </summary>
        private void CopyTreeRowDataToClipBoard(VirtualTreeEx virtualTree)
        {
            if (virtualTree.SelectedItems == null || virtualTree.SelectedItems.Count == 0)
                return;

            if (virtualTree.SelectedItems.Count == 1)
            {
                CopySingleRow(virtualTree, new List<Column>(), virtualTree.CellDataHandler);
            }
            else
            {
                CopyMultipleRows(virtualTree, new List<Column>(), virtualTree.CellDataHandler);
            }
        }

        /// <summary>
        /// Override to copy the selected function names. The base leaves the clipboard unchanged.
        /// </summary>
        protected virtual void CopyFunctionName(VirtualTreeEx virtualTree)
        {
            // Intentionally left empty
        }

        /// <summary>
        /// Returns true without marking anything.
        /// </summary>
        public bool MarkAll(SearchEventArgs e)
        {
            return true;
        }

        /// <summary>
        /// Returns true without searching.
        /// </summary>
        public bool FindAll(SearchEventArgs e)
        {
            return true;
        }

        /// <summary>
        /// Runs the first forward search through SearchResultActivityControl, which stores the
        /// arguments for F3. It then refreshes and focuses the tree so the new selection is
        /// visible.
        /// </summary>
        public bool MarkFirst(SearchEventArgs e)
        {
            VirtualTreeEx tree = GetVirtualTree(null);
            string searchtext = e._searchstring;
            if (!e._matchWholeWorldSearch)
                searchtext = AdjustSearchExpression(searchtext);
            bool succeeded = SearchResultActivityControl(e) > 0;

            tree.Refresh();
            tree.Focus();
            return succeeded;
        }

        /// <summary>
        /// Recent search settings are not stored by this control.
        /// </summary>
        public void StoreRecentSettings(System.Collections.ArrayList recentSettings)
        {
        }

        /// <summary>
        /// Runs on every tree-menu opening and decides which module-menu actions are visible. In
        /// instrumentation profiling all four are shown. In sampling mode the two pre-instrument
        /// items follow the configuration's installed flag, while the native image items stay
        /// visible.
        /// </summary>
        private void ResultActivityControlContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (host.Options.UseInstrumentationProfiler)
            {
                // we are in instrumentation profiling
                preInstrumentAssemblyToolStripMenuItem.Visible = true;
                uninstallPreInstrumentAssemblyToolStripMenuItem.Visible = true;
                installNativeAssemblyToolStripMenuItem.Visible = true;
                uninstallNativeToolStripMenuItem.Visible = true;
            }
            else
            {
                // we are in sampling mode
                preInstrumentAssemblyToolStripMenuItem.Visible = SpeedTraceConfiguration.IsSpeedTraceInstalled;
                uninstallPreInstrumentAssemblyToolStripMenuItem.Visible = SpeedTraceConfiguration.IsSpeedTraceInstalled;
                installNativeAssemblyToolStripMenuItem.Visible = true;
                uninstallNativeToolStripMenuItem.Visible = true;
            }

            // Re-evaluated on every opening, so a subclass can change IsGzipSaveEnabled at run
            // time.
            saveGzipStreamToolStripMenuItem.Enabled = IsGzipSaveEnabled;
        }
    }
}
