/*
 * Shows one or more captured call stacks as rows in a virtual tree, one stack at a time, and feeds
 * the source of the selected frame to a shared SourceView. The constructors that take a SourceView
 * run InitStackViewer and then an Initialize overload, which patches frames from unknown modules,
 * binds the list of stacks as the tree root and calls PostInit to load the first frame's source.
 * Each time the tree asks for children, GetChildren picks the stack at the 1-based _counter and
 * passes it through GetEffectiveStack (focus compaction), the item's skip settings and
 * MatchesFilter. Cell data then resolves method source lazily per frame, caching it on the
 * LocatorInfo. _modulePathTranslator is shared state: ResolveSourceForLocatorInfo records
 * relocated module paths there, and selection handling reads them through TranslateModulePath.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Analysis;
using Infralution.Controls.VirtualTree;
using Pelreza.Common;
using Pelreza.RuntimeAnalyzer.Controls;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing.SourceManagement;
using WeifenLuo.WinFormsUI.Docking;
using Column = Infralution.Controls.VirtualTree.Column;
using MessageBox = System.Windows.Forms.MessageBox;
using ProgressIndicatorSupport = Analysis.ProgressIndicatorSupport;

#endregion

namespace Pelreza.RuntimeAnalyzer.Forms
{
    internal sealed class StackViewerContent : DockContent
    {
        #region Private Fields
        /// <summary>
        /// Wait indicator. BeginWait is called in InitStackViewer, and EndWait is called once the
        /// tree has fetched the root's children, or in PostInit when there is nothing to show.
        /// </summary>
        private ProgressIndicatorSupport _progressIndicator = new ProgressIndicatorSupport();

        /// <summary>
        /// The stacks the user can step through, bound as the tree's root item; null until an
        /// Initialize call with data.
        /// </summary>
        private List<IStackInfo> _rootItem;
        /// <summary>
        /// 1-based position of the shown stack in _rootItem; GetChildren and
        /// copyStackToolStripMenuItem_Click read index _counter - 1.
        /// </summary>
        private int _counter = 1;
        /// <summary>
        /// Debounce timer for the filter and focus boxes; it is replaced on every keystroke, so
        /// only the last one refreshes the rows.
        /// </summary>
        private Timer _stackFilterUpdateTimer;

        /// <summary>
        /// Maps a module path as recorded in the trace to the path where the file was actually
        /// found, filled by ResolveSourceForLocatorInfo.
        /// </summary>
        private readonly Dictionary<string, string> _modulePathTranslator = new Dictionary<string, string>();
#endregion

        #region Constructors and Destructors

        //Constructors
        public StackViewerContent()
        {
            // Builds the controls only: SourceView stays null and no tree data handlers are
            // attached, so this instance shows no stacks.
            InitializeComponent();
            HideOnClose = true;
        }

        /// <summary>
        /// Order matters: InitStackViewer creates the controls and wires the tree handlers that
        /// Initialize then relies on through UpdateRows and PostInit.
        /// </summary>
        internal StackViewerContent(IStackInfo item, SourceView sourceView, Options options)
        {
            InitStackViewer(sourceView);
            Initialize(item, sourceView, options);
            this.HideOnClose = true;
        }

        internal StackViewerContent(List<IStackInfo> itemList, SourceView sourceView, Options options)
        {
            InitStackViewer(sourceView);
            Initialize(itemList, sourceView, options);

            this.HideOnClose = true;
        }
#endregion
        /// <summary>
        /// Supplies the presentation font and the colouring settings used for parameter cells; each
        /// Initialize call replaces it.
        /// </summary>
        public Options Options { get; set; }

        /// <summary>
        /// Shows a single stack. The optional info is the frame to show in the source view first;
        /// without it PostInit uses the first frame of the effective stack. With a null item the
        /// previous _rootItem is kept and simply re-bound.
        /// </summary>
        public void Initialize(IStackInfo item, SourceView sourceView, Options options, LocatorInfo info = null)
        {
            Options = options;
            if (item != null)
            {
                // IPStack and Stack are read as parallel lists: index j in one must describe the
                // same frame as index j in the other.
                List<LocatorInfo> ipStack = item.IPStack;
                List<FunctionInfo> stack = item.Stack;

                // Some functions are coming from modules that we don't know about (they are unloaded/deleted etc..)
                // In those cases Speedtrace tells us which module they belonged to (e.g. unknown*<module>)
                // so we need to fix this up here.
                for (int j = 0; j < ipStack.Count; j++)
                {
                    FunctionInfo i = ipStack[j].FunctionInfo;
                    if (i != null && i.HideInStackViewer == false && i.IsUnknownModule)
                    {
                        // The unknown-module locator is replaced by a new LocatorInfo with the
                        // same function id and IL offset but with the FunctionInfo from Stack;
                        // frames flagged HideInStackViewer keep their original locator.
                        ipStack[j] = new LocatorInfo(ipStack[j].FunctionID, ipStack[j].ILOffset.ToString())
                        {
                            FunctionInfo = stack[j]
                        };
                    }
                }

                // A one-element list keeps the same root shape as the multi-stack overload, so
                // GetChildren, the counter and the navigation buttons work unchanged;
                // EnableControlButtons hides navigation for a count of 1.
                this._rootItem = new List<IStackInfo>
                {
                    item
                };
                toolStripLabelTotalCount.Text = this._rootItem.Count.ToString();
                this._counter = 1;
                toolStripLabelCurrentCounter.Text = "1";
            }
            virtualTree1.Font = Options.PresentationFont;
            virtualTree1.DataSource = this._rootItem;
            virtualTree1.UpdateRows();
            virtualTree1.SelectedItem = null;
            PostInit(info);
            EnableControlButtons();
        }

        /// <summary>
        /// Shows several stacks; the user steps through them with the toolbar buttons or the key
        /// handler, starting at the first.
        /// </summary>
        public void Initialize(List<IStackInfo> itemList, SourceView sourceView, Options options)
        {
            this.Options = options;
            // Some functions are coming from modules that we don't know about (they are unloaded/deleted etc..)
            // In those cases Speedtrace tells us which module they belonged to (e.g. unknown*<module>)
            // so we need to fix this up here.
            foreach (IStackInfo k in itemList)
            {
                List<LocatorInfo> ipStack = k.IPStack;
                List<FunctionInfo> stack = k.Stack;

                for (int j = 0; j < ipStack.Count; j++)
                {
                    // Here the existing locator's FunctionInfo is overwritten in place. Frames
                    // without a FunctionInfo are left as they are.
                    if (ipStack[j].FunctionInfo != null && ipStack[j].FunctionInfo.IsUnknownModule)
                    {
                        ipStack[j].FunctionInfo = stack[j];
                    }
                }
            }
            // _rootItem is a new list holding the same stacks; the counter and navigation buttons
            // use it.
            this._rootItem = new List<IStackInfo>();
            this._rootItem.AddRange(itemList);
            toolStripLabelTotalCount.Text = this._rootItem.Count.ToString();
            this._counter = 1;
            toolStripLabelCurrentCounter.Text = "1";
            virtualTree1.Font = Options.PresentationFont;
            virtualTree1.DataSource = itemList;
            virtualTree1.UpdateRows();
            virtualTree1.SelectedItem = null;
            PostInit();
            EnableControlButtons();
        }

        private SourceView SourceView { get; set; }

        /// <summary>
        /// Exposes the filter box text; setting it raises TextChanged, which updates highlighting
        /// and schedules a row refresh.
        /// </summary>
        public string HighlightText
        {
            get { return toolStripInstantFilter.Text; }
            set { toolStripInstantFilter.Text = value; }
        }

        /// <summary>
        /// Builds the focus pattern from the focus box: trailing asterisks are removed, the text is
        /// lowered and wrapped in asterisks. For example, "MyApp.*" becomes "*myapp.*", and an
        /// empty box gives "**".
        /// </summary>
        public string PerformanceFocus
        {
            get
            {
                var s = "*";
                ToolStripTextBox toolStripTextBox = toolStripTextBoxFocus;
                string focusText =
                    toolStripTextBox?.Text.TrimEnd('*').ToLower();
                return s + focusText + "*";
            }
        }

        /// <summary>
        /// Shared setup for the data constructors. BeginWait runs before anything else so that the
        /// wait lasts until GetChildren or PostInit ends it.
        /// </summary>
        private void InitStackViewer(SourceView sourceView)
        {
            _progressIndicator.BeginWait(this);
            this.SourceView = sourceView;
            // Lets the source view trigger the same source resolution as the context menu, applied
            // to the currently selected rows.
            this.SourceView.ResolveClick += ResolveClick;
            this.InitializeComponent();

            this.toolStripContainer1.ContentPanel.Controls.Add(this.virtualTree1);

            // Overrides the designer widths; the module path column keeps its designer width of
            // 400.
            columnFunction.Width = 650;
            columnSourceLocation.Width = 80;

            virtualTree1.Dock = DockStyle.Fill;
            virtualTree1.GetChildren += this.virtualTree1_GetChildren;
            // Replaces the null handler set by the designer, so every cell's value comes from
            // virtualTree1_GetCellData.
            virtualTree1.CellDataHandler = virtualTree1_GetCellData;
            virtualTree1.ShowRootRow = false;
            virtualTree1.ContextMenuStrip = contextMenuStrip1;
            virtualTree1.SelectionChanged += virtualTree1_SelectionChanged;
            virtualTree1.IndentOffset = -20;
            virtualTree1.Visible = true;

            virtualTree1.StyleTemplate = StyleTemplate.GridView;
            virtualTree1.RowSelectedUnfocusedStyle.BackColor = Color.DimGray;
            virtualTree1.RowSelectedUnfocusedStyle.ForeColor = SystemColors.ControlLightLight;
            this.columnFunction.Sortable = false;
            this.columnSourceLocation.Sortable = false;

            Load += StackViewer_Load;
            KeyUp += StackViewer_KeyUp;
            virtualTree1.KeyUp += virtualTree1_KeyUp;
        }

        private void virtualTree1_KeyUp(object sender, KeyEventArgs e)
        {
            StackViewer_KeyUp(sender, e);
        }

        /// <summary>
        /// Two specific key values step to the previous and the next stack; this handler is reached
        /// from both the form and the tree.
        /// </summary>
        private void StackViewer_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == 37)
            {
                toolStripButtonDecreaseCounter_Click(sender, e);
            }

            if (e.KeyValue == 39)
            {
                toolStripButtonIncreaseCounter_Click(sender, e);
            }
        }

        /// <summary>
        /// Returns the relocated path when one was recorded for s; otherwise, including for null or
        /// empty input, s is returned as it is.
        /// </summary>
        private string TranslateModulePath(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            if (!_modulePathTranslator.ContainsKey(s))
            {
                return s;
            }

            return _modulePathTranslator[s];
        }

        /// <summary>
        /// Only frame rows (LocatorInfo) update the source view; the root row and any other item
        /// are ignored.
        /// </summary>
        private void virtualTree1_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (!(virtualTree1.SelectedItem is LocatorInfo info))
                {
                    return;
                }
                ProcessSelectionChanged(info);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the selected frame's source into SourceView. A frame without a module path is
        /// skipped. Source is looked up only once per frame, because the result stays on
        /// info.MethodSource.
        /// </summary>
        private void ProcessSelectionChanged(LocatorInfo info)
        {
            try
            {
                var modulePath = TranslateModulePath(info.FunctionInfo.FullModulePath);

                if (string.IsNullOrEmpty(modulePath))
                {
                    return;
                }

                // First the module and its debug info are located without forcing, then the method
                // source is fetched by metadata token; the placeholder MethodSource is replaced by
                // that fetch result.
                if (info.MethodSource == null)
                {
                    // 1. Lets see if we can resolve the source for this method..
                    info.MethodSource = new MethodSource();
                    bool sourceResolved = ResolveSourceForLocatorInfo(info,
                        new Dictionary<string, bool>(), false);

                    // 2. Retrieve the source for display..
                    info.MethodSource = MethodSourceManager3.GetMethodSource(modulePath,
                        (uint)info.FunctionInfo.MetaDataToken);
                }

                // The IL offset is passed along so that SourceView can point at the frame's
                // position within the method.
                SourceView.SetMethodSource(info.MethodSource, info.FunctionInfo, info.ILOffset);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only the hidden root row (level 0) has children: the frames of the current stack. Frame
        /// rows get no children, so the tree stays one level deep.
        /// </summary>
        private void virtualTree1_GetChildren(object sender, GetChildrenEventArgs e)
        {
            if (e.Row.Level == 0)
            {
                var itemList = e.Row.Item as List<IStackInfo>;
                if (itemList == null || itemList.Count == 0)
                {
                    _progressIndicator.EndWait(this);
                    return;
                }
                // _counter is 1-based; with 3 stacks and _counter 2, index 1 is shown.
                IStackInfo item = itemList[_counter - 1];
                List<LocatorInfo> stack = GetEffectiveStack(item.IPStack);
                // Without skip settings, the effective stack is only run through the text filter.
                // If either skip setting is present, the frames are first cut and then filtered.
                if (item.SkipLevel == 0 && !item.SkipWaitForSingleObject)
                {
                    e.Children = stack.FindAll(MatchesFilter);
                }
                else if (stack.Count > item.SkipLevel)
                {
                    // Drops the first SkipLevel frames; for example, 10 frames with SkipLevel 3
                    // give GetRange(3, 7), frames 3 to 9. If SkipLevel is not below the frame
                    // count, the whole stack is used through the final else branch.
                    List<LocatorInfo> locatorInfoList = stack.GetRange(item.SkipLevel,
                        stack.Count - item.SkipLevel);
                    var filteredInfo = new List<LocatorInfo>();
                    if (item.SkipWaitForSingleObject)
                    {
                        // Removes unknown-module and hidden frames, then leading async kernel
                        // frames up to the first frame that is kept; after that, such frames are
                        // kept like any other.
                        var isFirst = true;
                        for (var j = 0; j < locatorInfoList.Count; j++)
                        {
                            FunctionInfo functionInfo = locatorInfoList[j].FunctionInfo;

                            // Spare us all the special cases.. unknow module
                            if (functionInfo.IsUnknownModule)
                            {
                                continue;
                            }

                            if (functionInfo.HideInStackViewer)
                            {
                                continue;
                            }

                            string funcName = functionInfo.FunctionName;

                            if (isFirst && (CommonTools.IsAsyncKernelModuleMethod(funcName)))
                            {
                                continue;
                            }

                            isFirst = false;
                            filteredInfo.Add(locatorInfoList[j]);
                        }
                    }
                    else
                    {
                        filteredInfo = locatorInfoList;
                    }
                    e.Children = filteredInfo.FindAll(MatchesFilter);
                }
                else
                {
                    e.Children = stack.FindAll(MatchesFilter);
                }
            }
            // The wait begun in InitStackViewer or in the filter refresh ends once the children
            // are produced.
            _progressIndicator.EndWait(this);
        }

        /// <summary>
        /// Compacts a stack to the frames near the focus. Frame i, except the last, is kept when
        /// its own name or the next frame's name matches PerformanceFocus and its name is not
        /// blank; the last frame is always kept. With focus matching only A and C in A,B,C,D,E, the
        /// result is A,B,C,E: B is kept because C follows it, D is dropped.
        /// </summary>
        private List<LocatorInfo> GetEffectiveStack(List<LocatorInfo> stack)
        {
            var res = new List<LocatorInfo>();
            // The loop stops one short of the end because each step looks at frame i + 1; an empty
            // stack returns an empty list.
            for (int i = 0; i < stack.Count - 1; i++)
            {
                bool nextEntryIsFiltered = false;
                bool currentEntryIsFiltered = false;
                FunctionInfo fiNext = stack[i + 1].FunctionInfo;
                if (fiNext != null)
                {
                    nextEntryIsFiltered = Utility.IsMatch(PerformanceFocus?.ToLower(), fiNext.MethodNameWithoutArgs?.ToLower()) == false;
                }
                FunctionInfo fi = stack[i].FunctionInfo;
                if (fi != null)
                {
                    currentEntryIsFiltered = Utility.IsMatch(PerformanceFocus?.ToLower(), fi.MethodNameWithoutArgs?.ToLower()) == false;
                }
                
                // A frame with a null FunctionInfo has no name, so it is dropped like a blank one.
                if (!(nextEntryIsFiltered && currentEntryIsFiltered) &&
                    !string.IsNullOrWhiteSpace(fi?.MethodNameWithoutArgs))
                {
                    res.Add(stack[i]);
                }
            }

            // The outermost frame is appended unconditionally, so a non-empty stack never compacts
            // to nothing.
            if (stack.Count > 0)
            {
                res.Add(stack[stack.Count - 1]);
            }
            return res;
        }

        /// <summary>
        /// Decides whether a frame passes the filter box. While the instant-filter button is
        /// checked (its initial state), every frame passes and the text only highlights. When it is
        /// unchecked, the text is lowered and wrapped in asterisks; "Foo" becomes "*foo*" and is
        /// matched against the method name and the module path.
        /// </summary>
        private bool MatchesFilter(LocatorInfo info)
        {
            // Every frame passes while the button is checked, so the box text only drives
            // highlighting.
            if (toolStripButtonInstantFilter.Checked)
            {
                return true;
            }

            if (string.IsNullOrEmpty(toolStripInstantFilter.Text))
            {
                return true;
            }

            var txt = toolStripInstantFilter.Text;
            if (txt.Trim(new[]
            {
                '*'
            }).Length == 0)
            {
                return true;
            }

            if (info.FunctionInfo == null)
            {
                return false;
            }
            txt = txt.ToLower();
            txt = $"*{txt}*";
            if (Utility.IsMatch(txt, info.FunctionInfo.MethodNameWithoutArgs?.ToLower()) ||
                Utility.IsMatch(txt, info.FunctionInfo.FullModulePath?.ToLower()))
            {
                return true;
            }

            return false;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        /// <summary>
        /// Supplies each cell of a frame row. Before choosing the value by column, it tries to
        /// attach source lines to the frame: a known line number gives a one-line source, otherwise
        /// debug info is looked up through MethodSourceManager3. The same handler produces the text
        /// for the copy commands.
        /// </summary>
        private void virtualTree1_GetCellData(object sender, GetCellDataEventArgs e)
        {
            try
            {
                if (!(e.Row.Item is LocatorInfo info))
                {
                    return;
                }

                // If reading the token throws, it stays 0 and the lookups below use token 0.
                uint metaDataToken = 0;
                try
                {
                    metaDataToken = (uint)info.FunctionInfo.MetaDataToken;
                }
                catch
                {
                }

                string modulePath = info.FunctionInfo.FullModulePath;
                long iLOffset = info.ILOffset;

                // A recorded line number wins over any source already found: a fresh one-line
                // MethodSource is built on every call.
                if (info.LineNumber != 0)
                {
                    info.MethodSource = new MethodSource
                    {
                        AllLines = new ArrayList { (int)info.LineNumber },
                        SourceFileName = info.FunctionInfo.SourceFileName
                    };
                }

                // For an invalid locator the lookup uses offset 0, which also makes the cell show
                // IL_0000.
                if (info.MethodSource == null)
                {
                    if (!info.IsValid)
                    {
                        iLOffset = 0;
                    }

                    MethodSource source = null;

                    // sourceNotFound may show dialogs while this runs, so painting a cell can
                    // prompt the user.
                    var methodSourceHandle = MethodSourceManager3.Create(modulePath, false, sourceNotFound);
                    if (methodSourceHandle != null)
                    {
                        source = MethodSourceManager3.GetMethodSource(modulePath, metaDataToken, (int)iLOffset);

                        // When the lookup at the offset gives no lines, it is retried at offset 0
                        // to get at least the method's lines.
                        if (source?.AllLines != null)
                        {
                            if (source.AllLines.Count == 0)
                            {
                                source = MethodSourceManager3.GetMethodSource(modulePath, metaDataToken, 0);
                            }
                        }
                    }

                    // Only a source with at least one line is cached on info, so frames without a
                    // result are looked up again the next time the cell is painted.
                    if (source != null)
                    {
                        ArrayList allLines = source.AllLines;
                        int? cnt = allLines?.Count;
                        if (cnt > 0)
                        {
                            info.MethodSource = source;
                        }
                    }
                }

                switch (e.Column.Name)
                {
                    case "columnModulePath":
                    {
                        e.CellData.Value = info.FunctionInfo.FullModulePath;
                        break;
                    }

                    case "columnFunction":
                    {
                        e.CellData.Value = info.FunctionInfo.MethodNameWithoutArgs;
                        if (info.FunctionInfo != null)
                        {
                            CommonTools.SetParameterCellColor(e, info.FunctionInfo, this.Options);
                        }
                        break;
                    }

                    case "columnSourceLocation":
                    {
                        // Source location formats: one line gives "file@line", several lines give
                        // "file@first..last", and an IL suffix is appended unless the offset is
                        // int.MaxValue or more.
                        if (info.MethodSource != null && info.MethodSource.AllLines.Count > 0)
                        {
                            var existsIL = iLOffset < 2147483647L;
                            if (info.MethodSource.AllLines.Count == 1)
                            {
                                if (existsIL)
                                {
                                    if (info.FunctionInfo.MetaDataToken > 0)
                                    {
                                        string loc = string.Format("{0}@{1} (IL_{2})",
                                            info.MethodSource.SourceFileName,
                                            info.MethodSource.AllLines[0], iLOffset.ToString("x4"));
                                        e.CellData.Value = loc;
                                    }
                                    else
                                    {
                                        // Without a metadata token the address is shown as id plus
                                        // offset: FunctionID 0x1000 and ILOffset 0x20 give
                                        // "a.cs@42  (00001020 : 00001000 + 0020)".
                                        string rel = info.ILOffset.ToString("x4");
                                        long id = info.FunctionID;
                                        string text = string.Format("{0}@{1}  ({2} : {3} + {4})",
                                            info.MethodSource.SourceFileName,
                                            info.MethodSource.AllLines[0], (id + info.ILOffset).ToString("X8"),
                                            (id).ToString("X8"), rel);
                                        e.CellData.Value = text;
                                    }
                                }
                                else
                                {
                                    string loc = string.Format("{0}@{1}",
                                        info.MethodSource.SourceFileName,
                                        info.MethodSource.AllLines[0]);
                                    e.CellData.Value = loc;
                                }
                            }
                            else
                            {
                                if (existsIL)
                                {
                                    string loc = string.Format("{0}@{1}..{2} (IL_{3})",
                                        info.MethodSource.SourceFileName, info.MethodSource.AllLines[0],
                                        info.MethodSource.AllLines[info.MethodSource.AllLines.Count - 1],
                                        iLOffset.ToString("x4"));
                                    e.CellData.Value = loc;
                                }
                                else
                                {
                                    string loc = string.Format("{0}@{1}..{2}",
                                        info.MethodSource.SourceFileName, info.MethodSource.AllLines[0],
                                        info.MethodSource.AllLines[info.MethodSource.AllLines.Count - 1]);
                                    e.CellData.Value = loc;
                                }
                            }
                        }
                        else if (info.FunctionInfo.MetaDataToken > 0)
                        {
                            string ILText = info.ILOffset.ToString("x4");
                            // The offset values -1, -2 and -3 are shown by name; any other value
                            // is shown as lowercase hex, for example "IL_001a".
                            switch ((int)info.ILOffset)
                            {
                                case -1:
                                    ILText = "no mapping";
                                    break;

                                case -2:
                                    ILText = "prolog";
                                    break;

                                case -3:
                                    ILText = "epilog";
                                    break;
                            }
                            e.CellData.Value = "IL_" + ILText;
                        }
                        else
                        {
                            // Without source lines or a token, the address is shown in the form
                            // "00001020 : (00001000 + 0020)".
                            string hex = iLOffset.ToString("x4");
                            long functionId = info.FunctionID;
                            e.CellData.Value = (functionId + iLOffset).ToString("X8") + " : (" + functionId.ToString("X8") + " + " +
                                               hex + ")";
                        }
                        break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Callback for MethodSourceManager3.Create when debug info for a module is missing. It
        /// returns the directory to search next, or null to go on without one. The user can pick
        /// the module in a form, choose a pdb file, skip the module, or cancel.
        /// </summary>
        private string sourceNotFound(object sender, string modulePath, string moduleDir)
        {
            string file = modulePath;
            var sourceLinkageDebugInfoResolveForm = new SourceLinkageDebugInfoResolveForm(file)
            {
                StartPosition = FormStartPosition.CenterScreen,
                TopMost = true
            };
            DialogResult dialogResult = sourceLinkageDebugInfoResolveForm.ShowDialog();

            switch (dialogResult)
            {
                // Cancel aborts by throwing; the catch blocks in ResolveClick and in the cell
                // handler end the current work there.
                case DialogResult.Cancel:
                    throw new Exception("SOURCE_LINKAGE_ABORTED");

                case DialogResult.Ignore:
                    return null;

                // The module chosen in the resolve form is turned into its parent directory.
                case DialogResult.Retry:
                    return UiHelper.GetParentDirectory(sourceLinkageDebugInfoResolveForm.ModuleName);

                default:
                    // Any other result opens a file dialog for a .pdb file named after the module
                    // and starting in the module's directory; its folder is returned.
                    var openFileDialog = new OpenFileDialog()
                    {
                        InitialDirectory = moduleDir,
                        FileName = Path.ChangeExtension(file, ".pdb"),
                        Title = "DebugInfo for:" + file,
                        Filter = @"Debug filter (*.pdb)| *.pdb"
                    };

                    if (openFileDialog.ShowDialog() != DialogResult.OK)
                    {
                        return null;
                    }
                    return UiHelper.GetParentDirectory(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Entry point for both the context menu and SourceView.ResolveClick; exceptions, including
        /// the one thrown when the user cancels, end the resolution silently.
        /// </summary>
        private void ResolveClick(object sender, EventArgs e)
        {
            try
            {
                toolStripMenuItemResolveSource_Click(sender, e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resolves the selected frames in order. The dictionary is shared across the loop, so each
        /// module is handled once per click, and the first module that cannot be found stops the
        /// loop. UpdateRowData then repaints the rows so that the new source shows.
        /// </summary>
        private void toolStripMenuItemResolveSource_Click(object sender, EventArgs e)
        {
            var resolvedModuleName = new Dictionary<string, bool>();
            foreach (LocatorInfo info in virtualTree1.SelectedItems)
            {
                if (!ResolveSourceForLocatorInfo(info, resolvedModuleName))
                {
                    break;
                }
            }
            virtualTree1.UpdateRowData();
        }

        /// <summary>
        /// Locates the frame's module file, asking SourceView when the recorded path does not
        /// exist, and records any new location in _modulePathTranslator. It returns false only when
        /// no existing file was found. force is passed to both resolveModuleName and Create; the
        /// menu path uses true, selection handling uses false.
        /// </summary>
        private bool ResolveSourceForLocatorInfo(LocatorInfo info, Dictionary<string, bool> resolvedModuleName,
            bool force = true)
        {
            string fullModulePath = info.FunctionInfo.FullModulePath;
            string s = fullModulePath;
            // s keeps the path as recorded in the trace, because the translator is keyed by that
            // original path.
            if (_modulePathTranslator.ContainsKey(fullModulePath))
            {
                fullModulePath = _modulePathTranslator[fullModulePath];
            }
            if (resolvedModuleName.ContainsKey(fullModulePath))
            {
                return true;
            }
            // A module already present at its recorded or translated path needs no lookup and adds
            // no translation entry.
            if (!File.Exists(fullModulePath))
            {
                fullModulePath = SourceView.resolveModuleName(fullModulePath, force);
                if (!File.Exists(fullModulePath))
                {
                    return false;
                }
                _modulePathTranslator[s] = fullModulePath;
            }
            // A module counts as resolved for this batch only when Create returns a handle; even
            // without one the method returns true, so the loop goes on.
            if (MethodSourceManager3.Create(fullModulePath, force, sourceNotFound) != null)
            {
                resolvedModuleName[fullModulePath] = true;
            }
            return true;
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
        }

        private void StackViewer_Load(object sender, EventArgs e)
        {
            PostInit();
        }

        /// <summary>
        /// Shows the source of the given frame, or of the first effective frame of the first stack,
        /// in the SourceView. It runs from Initialize and again when the form loads.
        /// </summary>
        private void PostInit(LocatorInfo info = null)
        {
            EnableControlButtons();
            List<IStackInfo> rootItem = _rootItem;
            if (rootItem != null && rootItem.Count > 0)
            {
                IStackInfo stackInfo = rootItem[0];
                if (stackInfo.IPStack.Count > 0)
                {
                    List<LocatorInfo> effectiveStack = GetEffectiveStack(stackInfo.IPStack);
                    if (effectiveStack.Count > 0)
                    {
                        if (info == null)
                        {
                            info = effectiveStack[0];
                        }
                        ProcessSelectionChanged(info);
                    }
                }
            }
            // With no data, GetChildren never ends the wait, so it is ended here.
            if (rootItem == null)
            {
                _progressIndicator.EndWait(this);
            }
        }

        private void toolStripMenuItemSelectAll_Click(object sender, EventArgs e)
        {
            virtualTree1.SelectAllRows();
        }

        private void toolStripMenuItemCopyInfo_Click(object sender, EventArgs e)
        {
            CopySelectedData(virtualTree1);
        }

        /// <summary>
        /// One selected row is copied to the clipboard with CopySelectedItemsToClipboard; several
        /// rows are exported with ExportCompleteInfoToAscii. Both take their cell text from
        /// virtualTree1_GetCellData.
        /// </summary>
        private void CopySelectedData(VirtualTree tree)
        {
            if (tree.SelectedItems != null && tree.SelectedItems.Count != 0)
            {
                var handler = new GetCellDataHandler(virtualTree1_GetCellData);
                if (tree.SelectedItems.Count != 1)
                {
                    CommonTools.ExportCompleteInfoToAscii<LocatorInfo>(tree, new List<Column>(), handler);
                }
                else
                {
                    CommonTools.CopySelectedItemsToClipboard<LocatorInfo>(tree.SelectedRow, new List<Column>(),
                        handler);
                }
            }
        }

        /// <summary>
        /// Stops at the first stack; UpdateRows makes the tree ask for children again, so
        /// GetChildren reads the new counter.
        /// </summary>
        private void toolStripButtonDecreaseCounter_Click(object sender, EventArgs e)
        {
            if (this._counter <= 1)
            {
                return;
            }
            this._counter--;
            EnableControlButtons();
            virtualTree1.UpdateRows();
        }

        private void toolStripButtonIncreaseCounter_Click(object sender, EventArgs e)
        {
            // Stops at the last stack, where _counter equals the number of stacks.
            if (this._counter == this._rootItem.Count)
            {
                return;
            }
            this._counter++;
            EnableControlButtons();
            virtualTree1.UpdateRows();
        }

        /// <summary>
        /// Syncs the counter label and the navigation controls with _counter and _rootItem.
        /// </summary>
        private void EnableControlButtons()
        {
            List<IStackInfo> rootItem = this._rootItem;
            this.toolStripLabelCurrentCounter.Text = this._counter.ToString();
            // The navigation controls are shown only when there is more than one stack; with none
            // or one they are hidden.
            bool valid = !(rootItem == null || rootItem.Count == 1);
            this.toolStripLabelStackSelector.Visible = valid;
            this.toolStripButtonDecreaseCounter.Visible = valid;
            this.toolStripLabelCurrentCounter.Visible = valid;
            this.toolStripLabelTotalCount.Visible = valid;
            this.toolStripLabel3.Visible = valid;
            this.toolStripButtonIncreaseCounter.Visible = valid;
            this.toolStripSeparator1.Visible = valid;
            if (rootItem == null)
            {
                return;
            }
            // At the first stack the back button is disabled, and at the last the forward button
            // is.
            this.toolStripButtonDecreaseCounter.Enabled = !(this._counter == 1);
            this.toolStripButtonIncreaseCounter.Enabled = !(this._counter == rootItem.Count);
        }

        /// <summary>
        /// Highlighting updates right away on the function and module columns. The row refresh is
        /// debounced: each keystroke discards the pending timer and starts a new 100 ms one, so
        /// typing "abc" quickly gives one refresh.
        /// </summary>
        private void toolStripTextBoxInstantFilter_TextChanged(object sender, EventArgs e)
        {
            virtualTree1.HighlightColumns.Clear();
            virtualTree1.HighlightColumns.Add(columnFunction.Name);
            virtualTree1.HighlightColumns.Add(columnModulePath.Name);
            virtualTree1.HighlightText = toolStripInstantFilter.Text;

            if (_stackFilterUpdateTimer != null)
            {
                _stackFilterUpdateTimer.Stop();
                _stackFilterUpdateTimer.Dispose();
            }
            _stackFilterUpdateTimer = new Timer
            {
                Interval = 100
            };
            _stackFilterUpdateTimer.Tick += StackFilterUpdateTimerTick;
            _stackFilterUpdateTimer.Start();
        }

        /// <summary>
        /// The timer fires once: it is stopped before the refresh so that the tick does not repeat.
        /// </summary>
        private void StackFilterUpdateTimerTick(object sender, EventArgs e)
        {
            _stackFilterUpdateTimer.Stop();
            toolStripButtonInstantFilter_Click(null, null);
        }

        /// <summary>
        /// Re-queries the rows so that filter, focus and skip settings are applied again; the
        /// finally block ends the wait even if the refresh throws.
        /// </summary>
        private void toolStripButtonInstantFilter_Click(object sender, EventArgs e)
        {
            try
            {
                _progressIndicator.BeginWait(this);
                virtualTree1.UpdateRows();
            }
            finally
            {
                _progressIndicator.EndWait(this);
            }
        }

        private void toolStripTextBoxFocus_TextChanged(object sender, EventArgs e)
        {
            toolStripTextBoxInstantFilter_TextChanged(sender, e);
        }

        private void toolStripInstantFilter_TextChanged(object sender, EventArgs e)
        {
            toolStripTextBoxInstantFilter_TextChanged(sender, e);
        }

        /// <summary>
        /// Copies the method names of the current stack, one per line, after focus compaction but
        /// without skip settings or the text filter; a frame with no name gives an empty line.
        /// </summary>
        private void copyStackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!(virtualTree1.DataSource is List<IStackInfo> itemList) || itemList.Count == 0)
            {
                _progressIndicator.EndWait(this);
                return;
            }
            IStackInfo item = itemList[_counter - 1];
            List<LocatorInfo> stack = GetEffectiveStack(item.IPStack);
            var sb = new StringBuilder();
            foreach (LocatorInfo locatorInfo in stack)
            {
                sb.AppendLine(locatorInfo.FunctionInfo.MethodNameWithoutArgs ?? "");
            }
            Clipboard.SetText(sb.ToString());
        }
        /// <summary>
        /// Disposes the designer components and drops the reference to the wait indicator.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            _progressIndicator = null;
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Creates the tree with its function, source location and module path columns, the context
        /// menu and the toolbar holding stack navigation, the filter box with its toggle button and
        /// the focus box, and wires their click and text events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(StackViewerContent));
            this.virtualTree1 = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
            this.columnFunction = new Infralution.Controls.VirtualTree.Column();
            this.columnSourceLocation = new Infralution.Controls.VirtualTree.Column();
            this.columnModulePath = new Infralution.Controls.VirtualTree.Column();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCopyInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemResolveSource = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.previousStackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextStackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelStackSelector = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonDecreaseCounter = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelCurrentCounter = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelTotalCount = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonIncreaseCounter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripInstantFilter = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonInstantFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBoxFocus = new System.Windows.Forms.ToolStripTextBox();
            this.copyStackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            ((System.ComponentModel.ISupportInitialize)(this.virtualTree1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // virtualTree1
            // 
            this.virtualTree1.AllowAutoScrollMainColumn = false;
            this.virtualTree1.CellDataHandler = null;
            this.virtualTree1.ColumnCustomizeFormTitle = "Customize Columns";
            this.virtualTree1.Columns.Add(this.columnFunction);
            this.virtualTree1.Columns.Add(this.columnSourceLocation);
            this.virtualTree1.Columns.Add(this.columnModulePath);
            this.virtualTree1.ContextMenuResetToDefaultsEnabled = true;
            this.virtualTree1.ContextMenuStrip = this.contextMenuStrip1;
            this.virtualTree1.DefaultRowStyle = null;
            this.virtualTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.virtualTree1.EnableIndentIndication = true;
            this.virtualTree1.ExpandOnDoubleClick = false;
            this.virtualTree1.HighlightText = null;
            this.virtualTree1.IsHighlightingActive = true;
            this.virtualTree1.KeepSelection = true;
            this.virtualTree1.Location = new System.Drawing.Point(0, 0);
            this.virtualTree1.MinLevel = 0;
            this.virtualTree1.Name = "virtualTree1";
            this.virtualTree1.RowEvenStyleBackup = null;
            this.virtualTree1.RowOddStyleBackup = null;
            this.virtualTree1.ShowIndentIndication = false;
            this.virtualTree1.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.GridView;
            this.virtualTree1.TabIndex = 0;
            this.virtualTree1.TurnOffIndentationIndication = false;
            this.virtualTree1.UseHierachicSelection = false;
            // 
            // columnFunction
            // 
            this.columnFunction.Caption = "Function (Top: Callee->Bottom: Caller)";
            this.columnFunction.Name = "columnFunction";
            this.columnFunction.Width = 400;
            // 
            // columnSourceLocation
            // 
            this.columnSourceLocation.Caption = "Source Location";
            this.columnSourceLocation.Name = "columnSourceLocation";
            // 
            // columnModulePath
            // 
            this.columnModulePath.Caption = "Module Path";
            this.columnModulePath.Name = "columnModulePath";
            this.columnModulePath.Width = 400;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.toolStripMenuItemSelectAll,
                this.toolStripMenuItemCopyInfo,
                this.copyStackToolStripMenuItem,
                this.toolStripMenuItem1,
                this.toolStripMenuItemResolveSource,
                this.toolStripMenuItem2,
                this.previousStackToolStripMenuItem,
                this.nextStackToolStripMenuItem
            });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(195, 170);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // toolStripMenuItemSelectAll
            // 
            this.toolStripMenuItemSelectAll.Name = "toolStripMenuItemSelectAll";
            this.toolStripMenuItemSelectAll.ShortcutKeys =
                ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.toolStripMenuItemSelectAll.Size = new System.Drawing.Size(194, 22);
            this.toolStripMenuItemSelectAll.Text = "Select All";
            this.toolStripMenuItemSelectAll.Click += new System.EventHandler(this.toolStripMenuItemSelectAll_Click);
            // 
            // toolStripMenuItemCopyInfo
            // 
            this.toolStripMenuItemCopyInfo.Name = "toolStripMenuItemCopyInfo";
            this.toolStripMenuItemCopyInfo.ShortcutKeys =
                ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.toolStripMenuItemCopyInfo.Size = new System.Drawing.Size(194, 22);
            this.toolStripMenuItemCopyInfo.Text = "Copy Info";
            this.toolStripMenuItemCopyInfo.Click += new System.EventHandler(this.toolStripMenuItemCopyInfo_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(191, 6);
            // 
            // toolStripMenuItemResolveSource
            // 
            this.toolStripMenuItemResolveSource.Name = "toolStripMenuItemResolveSource";
            this.toolStripMenuItemResolveSource.ShortcutKeys =
                ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.toolStripMenuItemResolveSource.Size = new System.Drawing.Size(194, 22);
            this.toolStripMenuItemResolveSource.Text = "Resolve Source";
            this.toolStripMenuItemResolveSource.Click += new System.EventHandler(this.ResolveClick);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(191, 6);
            this.toolStripMenuItem2.Visible = false;
            // 
            // previousStackToolStripMenuItem
            // 
            this.previousStackToolStripMenuItem.Name = "previousStackToolStripMenuItem";
            this.previousStackToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.previousStackToolStripMenuItem.Text = "Previous Stack";
            this.previousStackToolStripMenuItem.Visible = false;
            // 
            // nextStackToolStripMenuItem
            // 
            this.nextStackToolStripMenuItem.Name = "nextStackToolStripMenuItem";
            this.nextStackToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.nextStackToolStripMenuItem.Text = "Next Stack";
            this.nextStackToolStripMenuItem.Visible = false;
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1016, 371);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(1016, 398);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.toolStripLabelStackSelector,
                this.toolStripButtonDecreaseCounter,
                this.toolStripLabelCurrentCounter,
                this.toolStripLabel3,
                this.toolStripLabelTotalCount,
                this.toolStripButtonIncreaseCounter,
                this.toolStripSeparator1,
                this.toolStripLabel2,
                this.toolStripInstantFilter,
                this.toolStripButtonInstantFilter,
                this.toolStripSeparator2,
                this.toolStripLabel1,
                this.toolStripTextBoxFocus
            });
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(675, 27);
            this.toolStrip1.TabIndex = 0;
            // 
            // toolStripLabelStackSelector
            // 
            this.toolStripLabelStackSelector.Name = "toolStripLabelStackSelector";
            this.toolStripLabelStackSelector.Size = new System.Drawing.Size(38, 24);
            this.toolStripLabelStackSelector.Text = "Stack:";
            // 
            // toolStripButtonDecreaseCounter
            // 
            this.toolStripButtonDecreaseCounter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDecreaseCounter.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDecreaseCounter.Image")));
            this.toolStripButtonDecreaseCounter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDecreaseCounter.Name = "toolStripButtonDecreaseCounter";
            this.toolStripButtonDecreaseCounter.Size = new System.Drawing.Size(24, 24);
            this.toolStripButtonDecreaseCounter.Text = "toolStripButton1";
            this.toolStripButtonDecreaseCounter.Click += new System.EventHandler(this.toolStripButtonDecreaseCounter_Click);
            // 
            // toolStripLabelCurrentCounter
            // 
            this.toolStripLabelCurrentCounter.Name = "toolStripLabelCurrentCounter";
            this.toolStripLabelCurrentCounter.Size = new System.Drawing.Size(13, 24);
            this.toolStripLabelCurrentCounter.Text = "1";
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(18, 24);
            this.toolStripLabel3.Text = "of";
            // 
            // toolStripLabelTotalCount
            // 
            this.toolStripLabelTotalCount.Name = "toolStripLabelTotalCount";
            this.toolStripLabelTotalCount.Size = new System.Drawing.Size(19, 24);
            this.toolStripLabelTotalCount.Text = "10";
            // 
            // toolStripButtonIncreaseCounter
            // 
            this.toolStripButtonIncreaseCounter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonIncreaseCounter.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonIncreaseCounter.Image")));
            this.toolStripButtonIncreaseCounter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonIncreaseCounter.Name = "toolStripButtonIncreaseCounter";
            this.toolStripButtonIncreaseCounter.Size = new System.Drawing.Size(24, 24);
            this.toolStripButtonIncreaseCounter.Text = "toolStripButton2";
            this.toolStripButtonIncreaseCounter.Click += new System.EventHandler(this.toolStripButtonIncreaseCounter_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(36, 24);
            this.toolStripLabel2.Text = "Filter:";
            // 
            // toolStripInstantFilter
            // 
            this.toolStripInstantFilter.Name = "toolStripInstantFilter";
            this.toolStripInstantFilter.Size = new System.Drawing.Size(200, 27);
            this.toolStripInstantFilter.TextChanged += new System.EventHandler(this.toolStripInstantFilter_TextChanged);
            // 
            // toolStripButtonInstantFilter
            // 
            this.toolStripButtonInstantFilter.Checked = true;
            this.toolStripButtonInstantFilter.CheckOnClick = true;
            this.toolStripButtonInstantFilter.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonInstantFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonInstantFilter.Image =
                ((System.Drawing.Image)(ImageResources.Search));
            this.toolStripButtonInstantFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonInstantFilter.Name = "toolStripButtonInstantFilter";
            this.toolStripButtonInstantFilter.Size = new System.Drawing.Size(24, 24);
            this.toolStripButtonInstantFilter.Text = "Instant Filter";
            this.toolStripButtonInstantFilter.Click += new System.EventHandler(this.toolStripButtonInstantFilter_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(41, 24);
            this.toolStripLabel1.Text = "Focus:";
            this.toolStripLabel1.ToolTipText = "Set focus to compact callstacks, e.g. focus on your application namespace";
            // 
            // toolStripTextBoxFocus
            // 
            this.toolStripTextBoxFocus.Name = "toolStripTextBoxFocus";
            this.toolStripTextBoxFocus.Size = new System.Drawing.Size(200, 27);
            this.toolStripTextBoxFocus.ToolTipText = "Set focus to compact callstacks, e.g. focus on your application namespace";
            this.toolStripTextBoxFocus.TextChanged += new System.EventHandler(this.toolStripTextBoxFocus_TextChanged);
            // 
            // copyStackToolStripMenuItem
            // 
            this.copyStackToolStripMenuItem.Name = "copyStackToolStripMenuItem";
            this.copyStackToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            this.copyStackToolStripMenuItem.Text = "Copy Stack";
            this.copyStackToolStripMenuItem.Click += new System.EventHandler(this.copyStackToolStripMenuItem_Click);
            // 
            // StackViewerContent
            // 
            this.ClientSize = new System.Drawing.Size(1016, 398);
            this.Controls.Add(this.toolStripContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "StackViewerContent";
            this.TabText = "Stack Viewer";
            this.Text = "Stack Viewer";
            this.Load += new System.EventHandler(this.StackViewer_Load);
            ((System.ComponentModel.ISupportInitialize)(this.virtualTree1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx virtualTree1;
        private Infralution.Controls.VirtualTree.Column columnFunction;
        private Infralution.Controls.VirtualTree.Column columnSourceLocation;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectAll;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopyInfo;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemResolveSource;
        private Infralution.Controls.VirtualTree.Column columnModulePath;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabelStackSelector;
        private System.Windows.Forms.ToolStripButton toolStripButtonDecreaseCounter;
        private System.Windows.Forms.ToolStripLabel toolStripLabelCurrentCounter;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripLabel toolStripLabelTotalCount;
        private System.Windows.Forms.ToolStripButton toolStripButtonIncreaseCounter;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem previousStackToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextStackToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxFocus;
        private System.Windows.Forms.ToolStripButton toolStripButtonInstantFilter;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripTextBox toolStripInstantFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem copyStackToolStripMenuItem;
#endregion
    }
}
