/*
 * A dockable window that shows the source text of a traced method in a read-only, syntax-colouring
 * editor and tints the lines that belong to that method. Text arrives on two paths.
 * ShowMethodSource runs synchronously on the UI thread with a MethodSource the caller already
 * located. PendingSourceInfo and LoadFunctionSource resolve the module path on the UI thread, find
 * the method on a background STA thread, and marshal the result back through ApplySource. Where no
 * source file is usable, both paths ask a COM assembly-loader backend for method text; that
 * backend is created lazily through ComInstance and cached in static fields. Both paths end in
 * DisplayMethodSource and CreateSourceFromMethodSource. Folders the user supplies in dialogs are
 * stored as mappings in _FolderSubstitution and reused for later lookups. After a reparse, node
 * lists collected from the syntax tree drive the custom drawing, and the shown file and line can
 * be handed to a running development environment through EnvDTE.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Threading;
using System.Reflection;

using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceProcessing.SourceManagement;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;

using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
  /// <summary>
  /// Hosted in a WeifenLuo DockPanel. HideOnClose is set, so closing the tab hides this instance
  /// and keeps its loaded state instead of destroying it.
  /// </summary>
  public class SourceView : WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView, IContextMenuHandler
  {
    /// <summary>
    /// True once ShowMethodSource received a non-null MethodSource. _ToStripButtonsEvent uses it to
    /// choose between reloading the function and redisplaying the current source.
    /// </summary>
    bool _HasSource = false;
    private ToolStripButton _SyncToggleButton;
    private ToolStripSeparator _ToolStripFirstSeparator;
    private ToolStripComboBox _SourceCodeLanguageParser;

    /// <summary>
    /// The method being shown. Its AllLines list holds 1-based line numbers that drive tinting,
    /// scrolling, the go-to-line action and the information report. It is written both on the UI
    /// thread and by the background loader.
    /// </summary>
    private MethodSource _CurrentMethodSource = null;
    private VelneNo.Editor.SyntaxEdit _SourceCode;
    private VelneNo.Syntax.Parsers.CsParser _CsParser;
    private VelneNo.Syntax.Schemes.LanguageParser _LanguageParser;
    private ToolStripSeparator _SyncToggleSeparator;
    private System.Windows.Forms.ToolStripButton InformationToolStripButton;
    /// <summary>
    /// Holds the mappings from original folders to local ones. ResolveSourcePath,
    /// DisplayMethodSource and the information report read it, AddFolderMapping extends it, and it
    /// is also shown as its own docked window from the context menu.
    /// </summary>
    FolderSubstitution _FolderSubstitution;

    /// <summary>
    /// Balloon tooltip used for two warnings: a changed method token and a source file newer than
    /// its module. Both are shown at the view's top-left corner for 1000 ms.
    /// </summary>
    System.Windows.Forms.ToolTip
     _ToolTip = new System.Windows.Forms.ToolTip();
    /// <summary>
    /// Holds the SourceFileName of the text now loaded in the editor. DisplayMethodSource compares
    /// against it to skip re-reading the same file, and "Copy Path To Clipboard" copies it. Setting
    /// it to null forces the next display to reload the text.
    /// </summary>
    string _TextClipBoardCache = null;

    /// <summary>
    /// The last function descriptor requested. A toolbar reload reuses it with path prompts
    /// enabled.
    /// </summary>
    FunctionDescriptor _FunctionInfo = null;
    private Infralution.Controls.VirtualTree.Column _Column1;
    private Infralution.Controls.VirtualTree.Column _Column2;
    private Infralution.Controls.VirtualTree.ObjectRowBinding _ObjectRowBinding1;
    private ContextMenuStrip _ContextMenuRightClick;
    private ToolStripMenuItem _GoToLineInVSButton;
    private ToolStripMenuItem _CopyTextToClipboardButton;
    private ToolStripSeparator _ContextMenuSeparator;
    private ToolStripMenuItem _FindInSourceCodeWindowButton;
    private IContainer components;
    private ToolStripMenuItem _FindNextInSourceCodeWindowButton;
    private ToolStripMenuItem _FindPreviousInSourceCodeWindowButton;
    private ToolStripMenuItem _SourceCodeEditorIcon;
    private ToolStripSeparator _ContextMenuCopySeparator;
    private ToolStripMenuItem _CopyContextMenuItem;
    private ToolStripSeparator _ContextMenuBottomSeparator;
    private ToolStripMenuItem _GoToWarningFolderMappingsButton;
    private ToolStrip _ToolStrip;
    private ToolStripButton _GoToWarningButton;
    private System.Windows.Forms.ToolStripButton _DecompileToolStripButton;
    private ToolStripButton _FindInSourceCodeButton;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripButton _CopyToolStripButton;
    private ToolStripSeparator _ToolStripSeparator1;
    /// <summary>
    /// Created in SetOutputData with auto update and selection sync switched off. The find-next and
    /// find-previous handlers read its Visible property to pick the owner of their message box, so
    /// SetOutputData has to have run before they are used.
    /// </summary>
    private AnalysisSession _Session;
    /// <summary>
    /// Set once the editor icon has been applied. DisplayMethodSource re-enables the two go-to
    /// buttons after reading a file only when this is true.
    /// </summary>
    bool _IconLoaded = false;
    /// <summary>
    /// Set in OnClosing so that WaitForFormAndUpdateIcon stops waiting and skips its Invoke.
    /// </summary>
    bool _IsReallyClosing = false;
    /// <summary>
    /// False while a new TextSource is being installed and scrolled. The reparse and custom-draw
    /// handlers do nothing until it becomes true again, in SourceView_Load or in the scroll timer's
    /// tick.
    /// </summary>
    bool currentDisplayedCodeIsValid = false;
    /// <summary>
    /// Compares a text point with a syntax range. Contains and NodeFromPoint treat a result of zero
    /// as a hit.
    /// </summary>
    private IComparer _LinePointComparer;
    /// <summary>
    /// Both lists are rebuilt by EnumSyntax after each reparse. This one keeps whole syntax nodes,
    /// which the custom-draw handler outlines; the next one keeps only the ranges of its nodes.
    /// </summary>
    private ArrayList _ReturnAboutNodes;
    private ArrayList _ExceptionThrowinNodes;
    /// <summary>
    /// The text last read for _TextClipBoardCache's file. It is handed back to the editor when the
    /// same file is displayed again, so the file is not read twice.
    /// </summary>
    private string _LastSourceText = null;
    /// <summary>
    /// The criteria most recently passed in by the search interface methods. A null SearchText
    /// disables find next and previous when the context menu opens.
    /// </summary>
    private SearchCriteria _SearchCriteria;
    private RowChildIndexComparer _RowComparer;
    /// <summary>
    /// Remembers the source, owner and offset of the last shown location. Toggling sync or changing
    /// the language mode replays ShowMethodSource from it.
    /// </summary>
    private SourceLocation _CurrentLocation;

    /// <summary>
    /// Raised by _ToStripButtonsEvent, with the clicked item as sender, before it reloads or
    /// redisplays.
    /// </summary>
    public event EventHandler StateChanged;
    public event LoadProgressHandler LoadProgress;
    public event WasCanceledHandler WasCanceled;

    [DllImport ("user32", EntryPoint = "SendMessage")]
    public static extern int SendMessage (
    int hWnd, // handle to destination window 
    int Msg, // message 
    int wParam, // first message parameter 
    int lParam // second message parameter 
    );

    /// <summary>
    /// Steps are ordered. Fields are reset first. InitializeComponent has to run before any control
    /// is touched. The editor setup and the initial button state come after the controls exist.
    /// </summary>
    public SourceView()
    {
      _HasSource = false;
      _CurrentMethodSource = null;
      _FolderSubstitution = new FolderSubstitution ();
      _ToolTip = new System.Windows.Forms.ToolTip ();
      _TextClipBoardCache = null;
      _FunctionInfo = null;
      _Session = null;
      _IconLoaded = false;
      _IsReallyClosing = false;
      currentDisplayedCodeIsValid = false;
      _LinePointComparer = new PointRangeComparer ();
      _ReturnAboutNodes = new ArrayList ();
      _ExceptionThrowinNodes = new ArrayList ();
      _LastSourceText = null;
      _SearchCriteria = new SearchCriteria ();
      _RowComparer = new RowChildIndexComparer ();

      // Subscribes a static handler for the whole AppDomain, so an unhandled exception on any
      // thread shows a message box and then exits the application.
      AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler (CurrentDomain_UnhandledException);
      InitializeComponent ();
      // _Icon is static and shared by every instance of the view.
      _Icon = GetVsIconFromToolingVS ();
      // Changes the menu image only when an EnvDTE instance is already cached. Otherwise the
      // designer image stays.
      UpdateEditorIcon (null, null);

      // Adds a second Opening handler. This one sets find next and previous from whether search
      // text exists; the one wired in InitializeComponent is empty.
      _ContextMenuRightClick.Opening += new CancelEventHandler (UpdateFindMenuItems);
      InitializeDocking ();
      // Runs after the designer code, so the editor properties assigned here replace the designer
      // values for font, location, size and tab index.
      CreateSourceCodeColoring ();
      // Starts in the no-source state: navigation, find and copy are off, and the two reload
      // triggers are on.
      UpdateButtonStates (true);

      base.TabText = Resources.constSource;
      base.HideOnClose = true;
      // Setting Text raises TextChanged. The handler does nothing here because the sync button
      // starts unchecked.
      _SourceCodeLanguageParser.Text = Resources.Auto;
    }

    #region Assembly Loading
    /// <summary>
    /// Static and shared across views: the backend COM type and its instance are cached once
    /// created. ComObjectType can replace the type without creating an instance.
    /// </summary>
    private static Type _AssemblyLoaderBackendType = null;
    private static object _AssemblyLoaderBackend = null;
    private static Icon _Icon = null;
    /// <summary>
    /// The cached EnvDTE automation object. GetDTEFromProgID fills it under _objectlock and drops
    /// it when _LastChecked is more than a second old.
    /// </summary>
    private static EnvDTE.DTE _SolutionsInstanceRoot = null;
    private static object _objectlock = new object ();
    private static DateTime _LastChecked = DateTime.MinValue;

    public static Type ComObjectType
    {
      get { return _AssemblyLoaderBackendType; }
      set { _AssemblyLoaderBackendType = value; }
    }

    static string ProductFolder
    {
      get
      {
        return Resources.CommonAppData;
      }
    }

    /// <summary>
    /// Expands environment variables in a resource path and appends the product folder by plain
    /// string concatenation. No separator is inserted between the two parts.
    /// </summary>
    static string AssemblyFile32
    {
      get
      {
        string _AssemblyFile32 = System.Environment.ExpandEnvironmentVariables (Resources.constSampleData);
        string folder = ProductFolder;
        _AssemblyFile32 += folder;
        return _AssemblyFile32;
      }
    }

    static string AssemblyFile64
    {
      get
      {
        string _AssemblyFile64 = System.Environment.ExpandEnvironmentVariables (Resources.constSampleData64);
        string folder = ProductFolder;
        _AssemblyFile64 += folder;
        return _AssemblyFile64;
      }
    }

    /// <summary>
    /// Full path of the loader executable in the 32-bit folder. InvokeRegisterTool runs it only if
    /// the file exists.
    /// </summary>
    static string FullAssemblyFile32
    {
      get
      {
        return System.IO.Path.Combine (AssemblyFile32, Resources.constCecilLoaderExe);
      }
    }

    static string FullAssemblyFile64
    {
      get
      {
        return System.IO.Path.Combine (AssemblyFile64, Resources.constCecilLoaderExe);
      }
    }

    /// <summary>
    /// Retrieves a COM object for looking up path of assemblies.
    /// If the object can not be created the helper is registered and the creation is retried.
    /// If that fails too we simply return null
    /// and the caller must respect that it can be null.
    /// </summary>
    public static object ComInstance
    {
      get
      {
        // Note that GetAssemblyLoaderBackendInternal returns null without throwing when the ProgID
        // is unknown. Registration and the retry therefore happen only when it throws, typically
        // from CreateInstance. A null instance is not cached, so every later access repeats the
        // lookup.
        try
        {
          return GetAssemblyLoaderBackendInternal();
        }
        catch (Exception x)
        {
          // A failure of the retry is swallowed. Only the first exception is traced before null is
          // returned.
          try
          {
            DoRegisterSpecial();
            return GetAssemblyLoaderBackendInternal();
          }
          catch
          {
          }
          Trace.WriteLine (x.ToString());
          return null;
        }
      }
    }

    /// <summary>
    /// Finds the folder of the main executable through the configuration and gives up silently when
    /// none is found.
    /// </summary>
    private static void DoRegisterSpecial()
    {
      string bestPath = SpeedTraceConfiguration.GetBestPath (Resources.constSpeedTraceMainExe);
      if (String.IsNullOrEmpty (bestPath)) return;
      InvokeRegisterTool(bestPath);
    }

    /// <summary>
    /// Runs the 32-bit loader executable in the current directory. Its arguments are a resource
    /// prefix, the local bin path and a folder suffix, concatenated with no separators added.
    /// RunExe waits at most five seconds for it.
    /// </summary>
    private static void InvokeRegisterTool(string pathToLocalSpeedTraceBin)
    {
      if (File.Exists (FullAssemblyFile32))
      {
        RunExe (FullAssemblyFile32, Resources.RegisterSessionChannel +
          pathToLocalSpeedTraceBin + Resources.CecilLoaderExeFolder, 
          Environment.CurrentDirectory
          );
      }
    }

    /// <summary>
    /// Returns the cached instance only when both the type and the instance are set. A ProgID that
    /// resolves to no type returns null and caches nothing. Activation exceptions propagate to
    /// ComInstance, which decides whether to register and retry.
    /// </summary>
    private static object GetAssemblyLoaderBackendInternal()
    {
      if (_AssemblyLoaderBackend != null && _AssemblyLoaderBackendType != null) return _AssemblyLoaderBackend;
      string name = Resources.constCecilLoaderName;
      Trace.WriteLine (Resources.constCreatingAssemblyLoaderInstance + name);

      Type t = Type.GetTypeFromProgID (Resources.constCecilLoaderType);
      if (t == null) return null;
      _AssemblyLoaderBackendType = t;
      Trace.WriteLine ("Type name: " + t + ", which is defined in: " + t.Assembly + " in file: " + t.Assembly.Location);

      // Passing true allows a non-public default constructor to be used.
      object backend = Activator.CreateInstance (t, true);
      _AssemblyLoaderBackend = backend;

      Trace.WriteLine (Resources.constInstanceCreatedSuccessfully);
      return backend;
    }

    /// <summary>
    /// Shows the source of a method, decompiling it through the assembly loader when no source file exists
    /// </summary>
    public void ShowMethodSource (MethodSource source, MethodLocationSource info, long offset)
    {
      // The descriptor copy is built before anything is loaded. If the method falls through to
      // LoadFunctionSource, that call works from this copy and not from the caller's
      // MethodLocationSource.
      _CurrentMethodSource = source;
      _FunctionInfo = new FunctionDescriptor ();
      _FunctionInfo.Namespace = info.Namespace;
      _FunctionInfo.ClassName = info.ClassName;
      _FunctionInfo.FunctionName = info.FunctionName;
      // The unsigned token is cast to int, the form FunctionDescriptor stores.
      _FunctionInfo.MetadataToken = (int)info.MetadataToken;
      _FunctionInfo.ModulePath = info.ModulePath;
      MethodSource inf = _CurrentMethodSource;

      // Recorded so that toggling sync or switching the language mode can replay this exact call.
      _CurrentLocation = new SourceLocation (source, info, offset);
      // With sync checked, a source whose file no longer exists on disk is dropped, so text is
      // produced from the module instead.
      if (inf != null && _SyncToggleButton.Checked)
      {
        if (!System.IO.File.Exists (inf.SourceFileName))
        {
          inf = null;
        }
      }

      bool showAssemblyChanged = false;

      // No usable file. Either hand over to the asynchronous loader (sync off) or generate method
      // text through the backend (sync on).
      if (inf == null || inf.SourceFileName == null)
      {
        #region // Load from assembly
        // With sync off, the background path takes over and this method returns at once.
        // _HasSource stays false, so a later toolbar click reloads with prompts.
        if (!_SyncToggleButton.Checked || info == null)
        {
          _HasSource = false;
          if (_FunctionInfo != null)
          {
            LoadFunctionSource (_FunctionInfo, false);
          }
          return;
        }

        // Every early return after this point goes through FailedToLoadInformation, which ends the
        // wait cursor.
        TextMatcher.BeginWaitCursor (this);

        string modulePath = info.ModulePath;
        uint metadataToken = info.MetadataToken;
        string typeName = info.TypeName;

        // The backend may map the traced token to a different one when the module has changed. A
        // different value only raises a warning; the corrected token is used.
        metadataToken = GetCorrectedMethodToken (modulePath, (int)metadataToken, typeName, info.FunctionName);
        if (metadataToken != info.MetadataToken)
        {
          showAssemblyChanged = true;
        }

        if (ComInstance == null)
        {
          FailedToLoadInformation ();
          return;
        }

        // Type name, function name and signature are passed empty. Only the module path, the
        // corrected token and the selected language mode identify the method here.
        string info64 = TryGetSourceCode (modulePath,
          (int)metadataToken, "", "", "", _SourceCodeLanguageParser.Text);
        
        if (info64 == null)
        {
          FailedToLoadInformation ();
          return;
        }

        // The display name plus a resource suffix becomes the pseudo file name. It serves as both
        // the tab label and the cache key in DisplayMethodSource.
        inf = new ModuleMethodSource (info64);
        inf.ModulePath = modulePath;
        inf.SourceFileName = info.DisplayName + Resources.constMethod;
        #endregion
      }

      // _HasSource reflects whether the caller supplied a source. It is not set back to false when
      // generated text replaces a missing file.
      if (source != null)
      {
        _HasSource = true;
      }

      if (inf != null)
      {
        DisplayMethodSource (inf, false);
      }
      else
      {
        _HasSource = false;
        this.TabText = Resources.constSource;
      }

      // In Asm mode, searches the shown text for the IL offset formatted with the resource format,
      // to place the caret near the traced instruction. The search result is not used.
      if (_SourceCodeLanguageParser.Text == Resources.Asm)
      {
        string bb = string.Format (Resources.IlOffsetText, offset.ToString (Resources.XFormat));
        bool ss = _SourceCode.Find (bb, (VelneNo.Editor.TextSource.SearchOptions)2048);
      }

      TextMatcher.EndWaitCursor (this);

      // Shown after DisplayMethodSource because that method hides the tooltip when it starts.
      // Shown earlier, the warning would vanish immediately.
      if (showAssemblyChanged)
      {
        ShowAssemblyChangedWarning();
      }
    }
    #endregion

    #region CreateObjects
    /// <summary>
    /// Builds the scheme parser used for Asm mode, finishes configuring the editor, and wires the
    /// repaint, selection and reparse handlers that the highlighting depends on.
    /// </summary>
    private void CreateSourceCodeColoring()
    {
      _LanguageParser = new VelneNo.Syntax.Schemes.LanguageParser ();
      _LanguageParser.Language = (VelneNo.Syntax.Schemes.Languages)9;
      _LanguageParser.DefaultState = 0;

      _SourceCode.ReadOnly = true;
      _SourceCode.BackColor = System.Drawing.SystemColors.Window;
      _SourceCode.Cursor = System.Windows.Forms.Cursors.IBeam;
      _SourceCode.Dock = System.Windows.Forms.DockStyle.Fill;
      _SourceCode.Font = new System.Drawing.Font ("Courier New", 10F);
      // The C# parser is the default lexer. CreateSourceFromMethodSource swaps in _LanguageParser
      // only for generated text in Asm mode.
      _SourceCode.Lexer = _CsParser;
      _SourceCode.Location = new System.Drawing.Point (0, 124);
      _SourceCode.Name = "_SourceCode";
      _SourceCode.Outlining.AllowOutlining = true;
      _SourceCode.Size = new System.Drawing.Size (627, 350);
      _SourceCode.TabIndex = 4;
      _SourceCode.HorizontalScroll += new EventHandler (_SourceCode_HorizontalScroll);
      _SourceCode.CustomDraw += new VelneNo.Editor.CustomDrawEvent (_SourceCode_CustomDraw);
      _SourceCode.Resize += new EventHandler (_SourceCode_Resize);
      _SourceCode.SelectionChanged += new EventHandler (_SourceCode_SelectionChanged);

      _CsParser.DefaultState = 0;
      _CsParser.Options = (VelneNo.Syntax.SyntaxOptions)7;
      // After each reparse, the node lists used by the custom drawing are rebuilt from the new
      // syntax tree.
      _CsParser.TextReparsed += new EventHandler (_CsParser_TextReparsed);
    }

    private void _SourceCode_SelectionChanged (object sender, EventArgs e)
    {
      // The copy button stays enabled only while some text is selected.
      this._CopyToolStripButton.Enabled = _SourceCode.Selection.SelectedCount () > 0;
    }

    private void _SourceCode_Resize (object sender, EventArgs e)
    {
      // The outline boxes are computed from screen coordinates, so any resize or horizontal scroll
      // needs a full repaint to move them.
      _SourceCode.Invalidate ();
    }

    private void _SourceCode_HorizontalScroll (object sender, EventArgs e)
    {
      _SourceCode.Invalidate ();
    }

    private void _CsParser_TextReparsed (object sender, EventArgs e)
    {
      // Ignored while a new source is being installed, because the tree may still describe the
      // previous text.
      if (!currentDisplayedCodeIsValid)
        return;
      _ReturnAboutNodes.Clear ();
      _ExceptionThrowinNodes.Clear ();
      EnumSyntax (_CsParser.SyntaxTree.Root);
      _SourceCode.Invalidate ();
    }

    /// <summary>
    /// Depth-first recursive walk of the syntax tree. The numeric node-type codes decide which list
    /// a node joins, and a node can only join by its own type. Recursion depth equals tree depth.
    /// </summary>
    private void EnumSyntax (VelneNo.Syntax.ISyntaxNode node)
    {
      if (node.NodeType == 18 || node.NodeType == 37)
      {
        int i = _ReturnAboutNodes.Add (node);
      }
      if (node.NodeType == 52 || node.NodeType == 58)
      {
        int i = _ExceptionThrowinNodes.Add (node.Range);
      }
      if (node.HasChildren)
      {
        for (int i = 0; i < node.ChildCount; i++)
          EnumSyntax (node.ChildList[i]);
      }
    }

    protected override void OnVisibleChanged (EventArgs e)
    {
      base.OnVisibleChanged (e);
      // Whenever the view becomes invisible, the backend or locator state is released.
      if (!Visible)
        ReleaseDebuggerState ();
    }

    private void _SourceCode_CustomDraw (object sender, VelneNo.Editor.CustomDrawEventArgs e)
    {
      if (!currentDisplayedCodeIsValid)
        return;
      // Nothing is drawn without a current method or editor lines. Nothing is drawn either when
      // the method's line list has exactly as many entries as the editor has lines.
      if (_CurrentMethodSource == null || _SourceCode.Lines == null)
        return;
      if (_CurrentMethodSource.AllLines.Count == _SourceCode.Lines.Count)
        return;

      if (e.DrawStage == (VelneNo.Editor.DrawStage)0 && (e.DrawState == (VelneNo.Editor.DrawState)2 || (int)e.DrawState == 256))
      {
        // Converts the top-left of the cell being drawn into a 0-based text position. pt.Y + 1 is
        // then comparable with the 1-based entries of AllLines.
        Point pt = _SourceCode.ScreenToText (e.Rect.Left, e.Rect.Top);

        if (_CurrentMethodSource != null && _CurrentMethodSource.AllLines.Count > 0)
        {
          int first = (int)_CurrentMethodSource.AllLines[0];
          int last = (int)_CurrentMethodSource.AllLines[_CurrentMethodSource.AllLines.Count - 1];
          int linenumber = pt.Y + 1;
          if (first <= linenumber && linenumber <= last)
          {
            foreach (int l in _CurrentMethodSource.AllLines)
            {
              if (linenumber == l)
              {
                e.Painter.BackColor = System.Drawing.Color.LightYellow;
                break;
              }
            }
          }
        }
      }

      // Outlines in red the first return node that lies in a visible outline region and overlaps
      // the method's lines, then stops. At most one box is drawn per call.
      if (e.DrawStage == (VelneNo.Editor.DrawStage)0 && e.DrawState == (VelneNo.Editor.DrawState)1)
      {
        foreach (VelneNo.Syntax.ISyntaxNode node in _ReturnAboutNodes)
        {
          VelneNo.Syntax.IOutlineRange outRange = _SourceCode.Outlining.GetOutlineRange (node.Range.StartPoint);
          if (outRange != null && outRange.Visible)
          {
            if (NodeIntersectsSource (node))
            {
              DrawRangebox (e.Painter, node.Range, System.Drawing.Color.Red);
              break;
            }
          }
        }
      }
    }

    private bool NodeIntersectsSource (VelneNo.Syntax.ISyntaxNode node)
    {
      if (_CurrentMethodSource != null && _CurrentMethodSource.AllLines.Count > 0)
      {
        int last = (int)_CurrentMethodSource.AllLines[_CurrentMethodSource.AllLines.Count - 1];
        int first = (int)_CurrentMethodSource.AllLines[0];
        int ll = 1 + node.Range.StartPoint.Y;
        int ll2 = 1 + node.Range.EndPoint.Y;
        if (ll > last) return false;
        if (ll2 < first) return false;
        foreach (int l in _CurrentMethodSource.AllLines)
        {
          if (ll <= l && l <= ll2)
            return true;
        }
      }
      return false;
    }

    private bool Contains (System.Drawing.Point point)
    {
      foreach (VelneNo.Syntax.ISyntaxNode node in _ReturnAboutNodes)
      {
        if (_LinePointComparer.Compare (point, node.Range) == 0)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Linear scan that returns the first return node whose range the comparer reports as
    /// containing the point, or null when none does.
    /// </summary>
    private VelneNo.Syntax.ISyntaxNode NodeFromPoint (System.Drawing.Point point)
    {
      foreach (VelneNo.Syntax.ISyntaxNode node in _ReturnAboutNodes)
      {
        if (_LinePointComparer.Compare (point, node.Range) == 0)
        {
          return node;
        }
      }
      return null;
    }

    /// <summary>
    /// Draws a closed outline around a text range in screen coordinates. It then removes each
    /// segment's bounding rectangle, at least 1 pixel wide and high, from the clip region, so later
    /// painting in this pass does not cover the outline.
    /// </summary>
    private void DrawRangebox (VelneNo.Common.IPainter g, VelneNo.Common.IRange range, System.Drawing.Color color)
    {
      g.ForeColor = color;

      // Find start point
      int right = _SourceCode.ClientRect.Right - 1;
      int leftx = _SourceCode.Gutter.Rect.Width + 1;
      // One text row's height, used to reach the bottom edge of the start and end rows.
      int ll = g.FontHeight;
      System.Drawing.Point start = _SourceCode.TextToScreen (range.StartPoint.X, range.StartPoint.Y);
      System.Drawing.Point end = _SourceCode.TextToScreen (range.EndPoint.X, range.EndPoint.Y);
      // X values are clamped so the outline never reaches into the gutter.
      start.X = Math.Max (start.X, leftx - 1);
      end.X = Math.Max (end.X, leftx - 1);
      // An end column of int.MaxValue marks a range that runs to the end of its line, so the box
      // is stretched to the right edge of the client area.
      if (range.EndPoint.X == int.MaxValue) end.X = _SourceCode.ClientRect.Right - 1;

      System.Drawing.Point[] pts = GetPathPoints (start, end, ll);

      // Each segment is drawn from its upper-left end so both coordinates increase. The last index
      // closes the shape back to the first point.
      for (int i = 0; i < pts.Length; i++)
      {
        if (i < pts.Length - 1)
        {
          if (pts[i].X <= pts[i + 1].X && pts[i].Y <= pts[i + 1].Y)
            g.DrawLine (pts[i].X, pts[i].Y, pts[i + 1].X, pts[i + 1].Y);
          else
            g.DrawLine (pts[i + 1].X, pts[i + 1].Y, pts[i].X, pts[i].Y);
        }
        else
          g.DrawLine (pts[0].X, pts[0].Y, pts[i].X, pts[i].Y);
      }
      System.Drawing.Rectangle rc;
      // Uses the same segment order as the drawing loop. Clamping width and height to at least 1
      // keeps horizontal and vertical segments from producing empty rectangles.
      for (int i = 0; i < pts.Length; i++)
      {
        if (i < pts.Length - 1)
        {
          if (pts[i].X <= pts[i + 1].X && pts[i].Y <= pts[i + 1].Y)
            rc = new System.Drawing.Rectangle (pts[i].X, pts[i].Y, Math.Max (1, pts[i + 1].X - pts[i].X), Math.Max (1, pts[i + 1].Y - pts[i].Y));
          else
            rc = new System.Drawing.Rectangle (pts[i + 1].X, pts[i + 1].Y, Math.Max (1, pts[i].X - pts[i + 1].X), Math.Max (1, pts[i].Y - pts[i + 1].Y));
        }
        else
          rc = new System.Drawing.Rectangle (pts[0].X, pts[0].Y, Math.Max (1, pts[i].X - pts[0].X), Math.Max (1, pts[i].Y - pts[0].Y));
        g.ExcludeClipRect (rc);
      }
    }

    /// <summary>
    /// Returns 4 corners for a range on one row, or an 8-point outline for a range spanning rows.
    /// The multi-row outline runs from the start to the right edge and down to the end row. From
    /// the end it drops one row height, runs left to the gutter, up to one row below the start, and
    /// back to the start column. For example, start (100,40), end (60,80), height 16, right 500 and
    /// gutter 30 give (100,40), (500,40), (500,80), (60,80), (60,96), (30,96), (30,56), (100,56).
    /// </summary>
    private System.Drawing.Point[] GetPathPoints (System.Drawing.Point start, System.Drawing.Point end, int height)
    {
      bool singleline = true;
      int right = _SourceCode.ClientRect.Right - 1;
      int leftx = _SourceCode.Gutter.Rect.Width;
      singleline = start.Y == end.Y;

      System.Drawing.Point[] list;
      // You need 8 points to make a solid outline
      if (singleline) list = new System.Drawing.Point[4];
      else list = new System.Drawing.Point[8];
      for (int i = 0; i < list.Length; i++)
      {
        switch (i)
        {
          case 0:
            list[i] = start;
            break;
          case (1):
            list[i] = singleline ? end : new System.Drawing.Point (right, start.Y);
            break;
          case (2):
            list[i] = singleline ? new System.Drawing.Point (end.X, end.Y + height) : new System.Drawing.Point (right, end.Y);
            break;
          case (3):
            list[i] = singleline ? new System.Drawing.Point (start.X, start.Y + height) : end;
            break;
          default:
            if (!singleline)
            {
              switch (i)
              {
                case (4):
                  list[i] = new System.Drawing.Point (end.X, end.Y + height);
                  break;
                case (5):
                  list[i] = new System.Drawing.Point (leftx, end.Y + height);
                  break;
                case (6):
                  list[i] = new System.Drawing.Point (leftx, start.Y + height);
                  break;
                case (7):
                  list[i] = new System.Drawing.Point (start.X, start.Y + height);
                  break;
              }
            }
            break;
        }
      }
      return list;
    }

    #endregion

    #region Event handling
    /// <summary>
    /// Shows the exception message and stack trace in a message box. The finally block exits the
    /// application even if building or showing the message throws.
    /// </summary>
    static void CurrentDomain_UnhandledException (object sender, UnhandledExceptionEventArgs e)
    {
      try
      {
        Exception x = (Exception)e.ExceptionObject;
        string sx = string.Format (Resources.constExceptionContact, x.Message + x.StackTrace);
        Trace.WriteLine (sx);
        MessageBox.Show (sx, Resources.constError, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      finally
      {
        Application.Exit ();
      }
    }

    protected override void OnClosing (CancelEventArgs e)
    {
      try
      {
        _IsReallyClosing = true;
      }
      catch { }
      base.OnClosing (e);
    }

    /// <summary>
    /// Must run off the UI thread, since it sleeps and then uses Invoke. It sleeps in 100 ms steps
    /// for at most 100 steps, about 10 seconds, and leaves early when the handle is not created or
    /// closing has begun. It then marshals UpdateEditorIcon to the UI thread and ignores any
    /// failure.
    /// </summary>
    private void WaitForFormAndUpdateIcon()
    {
      for (int i = 0; i < 100; i++)
      {
        if (!Created || _IsReallyClosing)
        {
          break;
        }
        Thread.Sleep (100);
      }
      if (_IsReallyClosing) return;
      try
      {
        object result = Invoke (new EventHandler (UpdateEditorIcon));
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Tries the generic ProgID first. Then it formats the numbers 11, 10, 9 and 8 into a second
    /// ProgID pattern and keeps the first one that yields an automation object.
    /// </summary>
    private static void CreateSolutionsInstanceRoot()
    {
      // Locate the running instance of Visual Studio
      // to ensure that the source file is opened in it.

      string progID = Resources.constVisualStudioDTEName;
      _SolutionsInstanceRoot = GetDTEFromProgID (progID);
      if (_SolutionsInstanceRoot == null)
      {
        for (int i = 11; i >= 8; i--)
        {
          progID = string.Format (Resources.constVisualStudioDTEName2, i);
          _SolutionsInstanceRoot = GetDTEFromProgID (progID);
          if (_SolutionsInstanceRoot != null)
          {
            break;
          }
        }
      }
    }

    /// <summary>
    /// Does nothing until an EnvDTE instance is cached. Otherwise it converts the icon handle into
    /// a bitmap for the menu item, makes black transparent, and records that the icon is loaded.
    /// </summary>
    private void UpdateEditorIcon (object sender, EventArgs e)
    {
      if (_SolutionsInstanceRoot != null)
      {
        System.Drawing.Icon VSIcon = GetVsIconFromToolingVS();
        _SourceCodeEditorIcon.Image = (System.Drawing.Image)(System.Drawing.Bitmap.FromHicon (VSIcon.Handle));
        _SourceCodeEditorIcon.ImageTransparentColor = System.Drawing.Color.Black;
        _IconLoaded = true;
      }
    }

    /// <summary>
    /// Find next and find previous are enabled exactly when earlier criteria carried search text.
    /// </summary>
    private void UpdateFindMenuItems (object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (_SearchCriteria.SearchText == null)
      {
        this._FindNextInSourceCodeWindowButton.Enabled = false;
        this._FindPreviousInSourceCodeWindowButton.Enabled = false;
      }
      else
      {
        this._FindNextInSourceCodeWindowButton.Enabled = true;
        this._FindPreviousInSourceCodeWindowButton.Enabled = true;
      }
    }

    /// <summary>
    /// Replaces the node lists rather than clearing them, then creates a session over the trace
    /// model with automatic update and selection sync both switched off.
    /// </summary>
    public void SetOutputData (TraceData data, bool doEverything)
    {
      _ReturnAboutNodes = new ArrayList ();
      _ExceptionThrowinNodes = new ArrayList ();
      _Session = new AnalysisSession (this, data.Model, StringTable.GetString2 (96772));
      _Session.SetAutoUpdate (false);
      _Session.SetSelectionSync (false);
    }

    /// <summary>
    /// Write-only entry point for the asynchronous load. A missing-file exception raised on the
    /// UI-thread part shows an error naming the file. Other exceptions are logged. Failures on the
    /// background thread never reach these handlers.
    /// </summary>
    public FunctionDescriptor PendingSourceInfo
    {
      set
      {
        try
        {
          LoadFunctionSource (value, false);
        }
        catch (FileNotFoundException fx)
        {
          string message = string.Format (StringTable.GetString2 (96791), fx.FileName, fx.ToString ());
          DialogResult result = MessageBox.Show (this, message, StringTable.GetString2 (96862), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (Exception x)
        {
          MainForm.LogException (x);
        }
      }
    }

    /// <summary>
    /// UI-thread half of the asynchronous load. It records the descriptor and tries to resolve a
    /// missing module path, prompting only when reloadPdb is true. It then starts the background
    /// thread. When resolution fails, the sync button is disabled and the failure state is shown,
    /// but the background load is still started afterwards.
    /// </summary>
    private void LoadFunctionSource (FunctionDescriptor info, bool reloadPdb)
    {
      _SyncToggleButton.Enabled = true;
      _FunctionInfo = info;
      // While the view is hidden, only the descriptor is stored and nothing is loaded.
      if (!IsHidden)
      {
        // Read on the UI thread so the worker receives the toggle's value as it was when the load
        // started.
        bool useDecompile = _SyncToggleButton.Checked;
        try
        {
          if (!string.IsNullOrEmpty (info.ModulePath))
          {
            string modulePath = info.ModulePath;
            if (!File.Exists (modulePath))
            {
              modulePath = ResolveSourcePath (modulePath, reloadPdb);
              if (!File.Exists (modulePath))
              {
                _SyncToggleButton.Enabled = false;
                FailedToLoadInformation ();
              }
              else
              {
                // Writes the resolved path back into the shared descriptor, so the worker and
                // later reloads use it.
                info.ModulePath = modulePath;
                _SyncToggleButton.Enabled = true;
              }
            }
          }
          // An STA apartment lets the worker make COM calls and show the path dialogs that
          // OnSourceNotFound opens. Exceptions before this point, including a cancel from
          // ResolveSourcePath, land in the empty catch, so no load starts.
          Thread thread = new Thread (delegate () { LoadSourceInBackground (info, reloadPdb, useDecompile); });
          thread.SetApartmentState (ApartmentState.STA);
          thread.Start ();
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Runs on the worker thread. It loads symbols through the backend or falls back to
    /// SourceLocator, corrects the token, and asks the backend for the method's source. If the
    /// backend yields nothing, it asks SourceLocator. The result goes to ApplySource, which moves
    /// to the UI thread. Any uncaught failure ends the load silently.
    /// </summary>
    private void LoadSourceInBackground (FunctionDescriptor info, bool reloadPdb, bool useDecompile)
    {
      try
      {
        MethodLocationSource location = new MethodLocationSource (info);
        _CurrentLocation = new SourceLocation (null, location, 0L);
        _CurrentMethodSource = null;
        MethodSource source = null;
        bool showAssemblyChanged = false;
        if (!string.IsNullOrEmpty (info.ModulePath))
        {
          string modulePath = info.ModulePath;
          if (ComInstance != null)
          {
            // The backend is asked first without reloading symbols. If it reports nothing loaded,
            // SourceLocator loads the module with the not-found callback.
            if (!LoadModuleSymbols (modulePath, false, null))
            {
              SourceLocator.LoadModule (modulePath, reloadPdb, new SourceNotFoundDelegate (OnSourceNotFound));
            }
          }
          else
          {
            SourceLocator locator = SourceLocator.LoadModule (modulePath, reloadPdb, new SourceNotFoundDelegate (OnSourceNotFound));
          }
          // Joins namespace and class name with a separator string from the string table.
          string typeName = info.Namespace + StringTable.GetString2 (15852) + info.ClassName;
          uint metadataToken = GetCorrectedMethodToken (modulePath, info.MetadataToken, typeName, info.FunctionName);
          if ((long)metadataToken != info.MetadataToken)
          {
            showAssemblyChanged = true;
          }
          if (ComInstance != null)
          {
            try
            {
              source = GetMethodSourceFromBackend (modulePath, metadataToken);
            }
            catch (OperationCanceledException)
            {
              // A cancel from OnSourceNotFound's dialog aborts the whole load without touching the
              // view.
              return;
            }
            catch
            {
              // Any other backend failure gets exactly one retry after reloading symbols. A
              // failure during that retry ends the load through the outer catch.
              if (LoadModuleSymbols (modulePath, true, null))
              {
                source = GetMethodSourceFromBackend (modulePath, metadataToken);
              }
            }
          }
          if (source == null)
          {
            // Fallback when the backend produced nothing. On failure, the module is reloaded with
            // reloadPdb forced true and no callback, and the lookup is retried once.
            SourceLocator.LoadModule (modulePath, reloadPdb, new SourceNotFoundDelegate (OnSourceNotFound));
            try
            {
              source = SourceLocator.GetMethodSource (modulePath, metadataToken);
            }
            catch
            {
              SourceLocator locator = SourceLocator.LoadModule (modulePath, true, (SourceNotFoundDelegate)null);
              source = SourceLocator.GetMethodSource (modulePath, metadataToken);
            }
          }
        }
        // With sync on, a located source whose file is missing is dropped, so ApplySource
        // generates method text instead.
        if (source != null & useDecompile)
        {
          if (!File.Exists (source.SourceFileName))
          {
            source = null;
          }
        }
        ApplySource (info, reloadPdb, useDecompile, source, showAssemblyChanged);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Re-enters itself on the UI thread through Invoke, which blocks the worker until it finishes.
    /// Without a located source, it fails unless sync is on and the backend exists. In that case it
    /// generates text using the full type name, function name and signature.
    /// </summary>
    private void ApplySource (FunctionDescriptor info, bool reloadPdb, bool useDecompile, MethodSource source, bool showAssemblyChanged)
    {
      if (InvokeRequired)
      {
        ApplySourceDelegate applySource = new ApplySourceDelegate (ApplySource);
        object result = Invoke (applySource, new object[] { info, reloadPdb, useDecompile, source, showAssemblyChanged });
        return;
      }
      try
      {
        if (source == null)
        {
          if (!useDecompile)
          {
            FailedToLoadInformation ();
            return;
          }
          if (ComInstance == null)
          {
            FailedToLoadInformation ();
            return;
          }
          string typeName = info.Namespace + StringTable.GetString2 (15852) + info.ClassName;
          uint metadataToken = GetCorrectedMethodToken (info.ModulePath, info.MetadataToken, typeName, info.FunctionName);
          if ((long)metadataToken != info.MetadataToken)
          {
            showAssemblyChanged = true;
          }
          string text = TryGetSourceCode (info.ModulePath, (int)metadataToken, typeName, info.FunctionName, info.Signature, _SourceCodeLanguageParser.Text);
          if (text == null)
          {
            FailedToLoadInformation ();
            return;
          }
          source = new ModuleMethodSource (text);
          source.SourceFileName = info.DisplayName + Resources.constMethod;
          // Generated text has no file to look for, so reloadPdb is cleared to keep
          // DisplayMethodSource from prompting.
          reloadPdb = false;
        }
        _CurrentMethodSource = source;
        DisplayMethodSource (_CurrentMethodSource, reloadPdb);
        if (showAssemblyChanged)
        {
          ShowAssemblyChangedWarning ();
        }
      }
      catch (Exception x)
      {
        Trace.WriteLine (x.ToString ());
      }
    }

    /// <summary>
    /// Balloon warning telling the user that the method token had to be corrected.
    /// </summary>
    private void ShowAssemblyChangedWarning()
    {
      _ToolTip.IsBalloon = true;
      _ToolTip.ToolTipTitle = StringTable.GetString2 (96931);
      _ToolTip.ToolTipIcon = ToolTipIcon.Warning;
      _ToolTip.Show (StringTable.GetString2 (96946), this, 0, 0, 1000);
    }

    /// <summary>
    /// Resolves a missing module path with prompting, then calls a backend method, named by a
    /// string-table entry, through late binding. A null result maps to null. Unlike the other
    /// backend wrappers it has no catch, so a failing call or a cancelled path prompt propagates to
    /// the caller.
    /// </summary>
    private string TryGetSourceCode (string modulePath, int metadataToken, string typeName, string functionName, string signature, string language)
    {
      if (ComInstance != null)
      {
        if (!File.Exists (modulePath))
        {
          modulePath = ResolveSourcePath (modulePath, true);
        }
        object[] args = new object[] { modulePath, metadataToken, typeName, functionName, signature, language };
        object result = _AssemblyLoaderBackendType.InvokeMember (StringTable.GetString2 (97029), BindingFlags.InvokeMethod, null, ComInstance, args);
        if (result == null) return null;
        return result.ToString ();
      }
      return null;
    }

    /// <summary>
    /// Starts the process without a shell or window and waits at most five seconds. The exit result
    /// is not used, and failures to start are only traced.
    /// </summary>
    private static void RunExe (string fileName, string arguments, string workingDirectory)
    {
      ProcessStartInfo startInfo = new ProcessStartInfo ();
      startInfo.Arguments = arguments;
      startInfo.WorkingDirectory = workingDirectory;
      startInfo.FileName = fileName;
      startInfo.UseShellExecute = false;
      startInfo.CreateNoWindow = true;
      TextMatcher.PrepareStartInfo (startInfo);
      try
      {
        Process process = Process.Start (startInfo);
        bool exited = process.WaitForExit (5000);
      }
      catch (Exception x)
      {
        Trace.WriteLine (x.ToString ());
      }
    }

    /// <summary>
    /// Returns the token the backend reports for this method, or the original token when there is
    /// no backend, the result is null, or the call fails. A negative input makes Convert.ToUInt32
    /// throw, and the catch then returns 0.
    /// </summary>
    private uint GetCorrectedMethodToken (string modulePath, int metadataToken, string typeName, string functionName)
    {
      uint token = 0u;
      try
      {
        token = Convert.ToUInt32 (metadataToken);
        if (ComInstance != null)
        {
          object[] args = new object[] { modulePath, metadataToken, typeName, functionName };
          object result = _AssemblyLoaderBackendType.InvokeMember (StringTable.GetString2 (97092), BindingFlags.InvokeMethod, null, ComInstance, args);
          if (result == null) return token;
          return Convert.ToUInt32 (result);
        }
        return token;
      }
      catch
      {
        return token;
      }
    }

    /// <summary>
    /// Returns the backend's own result. False covers no backend and any failure, including a null
    /// result that cannot be cast, so callers fall back to SourceLocator.
    /// </summary>
    private bool LoadModuleSymbols (string modulePath, bool reloadPdb, SourceNotFoundDelegate onSourceNotFound)
    {
      try
      {
        if (ComInstance != null)
        {
          object[] args = new object[] { modulePath, reloadPdb, onSourceNotFound };
          bool loaded = (bool)_AssemblyLoaderBackendType.InvokeMember (StringTable.GetString2 (97133), BindingFlags.InvokeMethod, null, ComInstance, args);
          return loaded;
        }
        return false;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Calls a parameterless backend method. Its result and any error are ignored.
    /// </summary>
    private void ReleaseBackendState()
    {
      try
      {
        if (ComInstance != null)
        {
          object[] args = new object[0];
          object result = _AssemblyLoaderBackendType.InvokeMember (StringTable.GetString2 (97186), BindingFlags.InvokeMethod, null, ComInstance, args);
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Returns null when there is no backend, the result is null, or the result is not a
    /// MethodSource. InvalidComObjectException is rethrown, whether raised directly or wrapped as
    /// the inner exception by InvokeMember. Every other error becomes null. In
    /// LoadSourceInBackground the rethrown exception triggers the reload-and-retry branch.
    /// </summary>
    private MethodSource GetMethodSourceFromBackend (string modulePath, uint metadataToken)
    {
      MethodSource source = null;
      try
      {
        if (ComInstance != null)
        {
          object[] args = new object[] { modulePath, metadataToken };
          object result = _AssemblyLoaderBackendType.InvokeMember (StringTable.GetString2 (97241), BindingFlags.InvokeMethod, null, ComInstance, args);
          if (result == null) return source;
          return result as MethodSource;
        }
        return source;
      }
      catch (InvalidComObjectException)
      {
        throw;
      }
      catch (Exception x)
      {
        if (x.InnerException is InvalidComObjectException)
        {
          throw x.InnerException;
        }
        return source;
      }
    }

    /// <summary>
    /// Resets the view to its empty state. Because _CurrentMethodSource is cleared first,
    /// CreateSourceFromMethodSource installs empty text without the scroll timer and resumes layout
    /// at once.
    /// </summary>
    private void FailedToLoadInformation()
    {
      base.TabText = Resources.constSource;
      _TextClipBoardCache = null;
      _CurrentMethodSource = null;
      TextMatcher.EndWaitCursor (this);
      CreateSourceFromMethodSource (null, null);
      UpdateButtonStates (true);
      _DecompileToolStripButton.Enabled = true;
      _HasSource = false;
    }

    /// <summary>
    /// Navigation, find and copy items follow the presence of source. The two reload triggers, both
    /// wired to _ToStripButtonsEvent, are enabled only when no source is shown.
    /// </summary>
    private void UpdateButtonStates (bool noSource)
    {
      _GoToWarningButton.Enabled = !noSource;
      _SourceCodeEditorIcon.Enabled = !noSource;
      _FindNextInSourceCodeWindowButton.Enabled = !noSource;
      _FindPreviousInSourceCodeWindowButton.Enabled = !noSource;
      _FindInSourceCodeWindowButton.Enabled = !noSource;
      _FindInSourceCodeButton.Enabled = !noSource;
      _CopyTextToClipboardButton.Enabled = !noSource;
      _CopyContextMenuItem.Enabled = !noSource;
      _DecompileToolStripButton.Enabled = noSource;
      _GoToLineInVSButton.Enabled = noSource;
    }

    /// <summary>
    /// Callback passed to the symbol loaders. It can run on the worker thread, which is STA, so its
    /// dialogs can open there. Cancel throws OperationCanceledException. Ignore returns null. Retry
    /// returns the directory of the typed text. Any other result opens a file dialog seeded with
    /// the suggested folder and the source name with a changed extension, and returns the chosen
    /// file's directory, or null if dismissed.
    /// </summary>
    private string OnSourceNotFound (object sender, string sourceFile, string suggestedPath)
    {
      _GoToWarningButton.Enabled = false;
      _SourceCodeEditorIcon.Enabled = false;
      PathExtensionDialog dialog = new PathExtensionDialog (sourceFile);
      dialog.StartPosition = FormStartPosition.CenterScreen;
      dialog.TopMost = true;
      DialogResult result = dialog.ShowDialog ();
      if (result == DialogResult.Cancel)
      {
        throw new OperationCanceledException (StringTable.GetString2 (97320));
      }
      if (result == DialogResult.Ignore)
      {
        return null;
      }
      if (result == DialogResult.Retry)
      {
        return TextMatcher.GetDirectory (dialog.EnteredText);
      }
      OpenFileDialog openDialog = new OpenFileDialog ();
      openDialog.InitialDirectory = suggestedPath;
      openDialog.FileName = Path.ChangeExtension (sourceFile, StringTable.GetString2 (49648));
      openDialog.Title = string.Format (StringTable.GetString2 (97365), sourceFile);
      openDialog.Filter = StringTable.GetString2 (97400);
      if (openDialog.ShowDialog () != DialogResult.OK)
      {
        return null;
      }
      return TextMatcher.GetDirectory (openDialog.FileName);
    }

    /// <summary>
    /// An empty path is returned unchanged. A path that exists after folder translation is returned
    /// translated. Without askUser, the original untranslated path comes back. Otherwise a dialog
    /// decides. Cancel throws a plain Exception and Ignore returns null. Retry records a mapping
    /// from the original directory and returns the typed text without checking that it exists. Any
    /// other result opens a file dialog; dismissing it resets the view and throws.
    /// </summary>
    public string ResolveSourcePath (string path, bool askUser)
    {
      if (string.IsNullOrEmpty (path)) return path;
      string fileName = Path.GetFileName (path);
      string translated = _FolderSubstitution.TranslatePath (path);
      if (File.Exists (translated))
      {
        path = translated;
        return path;
      }
      if (!askUser)
      {
        return path;
      }
      string directory = Path.GetDirectoryName (path);
      string searchName = fileName;
      TextEntryDialog dialog = new TextEntryDialog (path);
      dialog.StartPosition = FormStartPosition.CenterScreen;
      dialog.TopMost = true;
      DialogResult result = dialog.ShowDialog ();
      if (result == DialogResult.Cancel) throw new Exception (StringTable.GetString2 (97320));
      if (result == DialogResult.Ignore)
      {
        return null;
      }
      string newDirectory = directory;
      if (result == DialogResult.Retry)
      {
        newDirectory = TextMatcher.GetDirectory (dialog.EnteredText);
        AddFolderMapping (directory, newDirectory);
        return dialog.EnteredText;
      }
      OpenFileDialog openDialog = new OpenFileDialog ();
      openDialog.InitialDirectory = TextMatcher.GetDirectory (directory);
      openDialog.FileName = searchName;
      openDialog.Title = string.Format (StringTable.GetString2 (97455), fileName);
      openDialog.Filter = StringTable.GetString2 (97490);
      if (openDialog.ShowDialog () != DialogResult.OK)
      {
        FailedToLoadInformation ();
        throw new Exception (StringTable.GetString2 (97320));
      }
      newDirectory = TextMatcher.GetDirectory (openDialog.FileName);
      AddFolderMapping (directory, newDirectory);
      return openDialog.FileName;
    }

    /// <summary>
    /// Follows the same dialog pattern as ResolveSourcePath, except that Ignore returns directory
    /// combined with fileName. Path.Combine returns fileName unchanged when it is rooted.
    /// </summary>
    private string AskForSourceFile (string directory, string fileName)
    {
      WideTextEntryDialog dialog = new WideTextEntryDialog (fileName);
      dialog.StartPosition = FormStartPosition.CenterScreen;
      dialog.TopMost = true;
      DialogResult result = dialog.ShowDialog ();
      if (result == DialogResult.Cancel)
      {
        throw new Exception (StringTable.GetString2 (97320));
      }
      if (result == DialogResult.Ignore)
      {
        return Path.Combine (directory, fileName);
      }
      string newDirectory = directory;
      if (result == DialogResult.Retry)
      {
        newDirectory = TextMatcher.GetDirectory (dialog.EnteredText);
        AddFolderMapping (directory, newDirectory);
        return dialog.EnteredText;
      }
      OpenFileDialog openDialog = new OpenFileDialog ();
      openDialog.InitialDirectory = TextMatcher.GetDirectory (directory);
      openDialog.FileName = fileName;
      openDialog.Title = string.Format (StringTable.GetString2 (97611), fileName);
      openDialog.Filter = StringTable.GetString2 (97646);
      if (openDialog.ShowDialog () != DialogResult.OK)
      {
        FailedToLoadInformation ();
        throw new Exception (StringTable.GetString2 (97320));
      }
      newDirectory = TextMatcher.GetDirectory (openDialog.FileName);
      AddFolderMapping (directory, newDirectory);
      return openDialog.FileName;
    }

    /// <summary>
    /// Records a mapping between the differing leading parts of two folders. Both are normalized to
    /// the primary separator, trimmed and lowercased. They are then compared backwards while
    /// characters match, remembering the leftmost separator inside the matching tail, and both are
    /// cut there. For example, "C:\build\src\app" and "D:\work\src\app" share "\src\app", so the
    /// mapping is "c:\build\" to "d:\work\". Equal prefixes add nothing.
    /// </summary>
    private void AddFolderMapping (string originalFolder, string newFolder)
    {
      FolderMapping mapping = new FolderMapping ();
      originalFolder = originalFolder.Replace (Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
      newFolder = newFolder.Replace (Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
      originalFolder = originalFolder.TrimEnd ().Trim (new char[] { Path.DirectorySeparatorChar }).ToLower ();
      newFolder = newFolder.TrimEnd ().Trim (new char[] { Path.DirectorySeparatorChar }).ToLower ();
      int i = originalFolder.Length - 1;
      int j = newFolder.Length - 1;
      int originalEnd = i;
      int newEnd = j;
      while (originalFolder[i] == newFolder[j])
      {
        if (originalFolder[i] == Path.DirectorySeparatorChar)
        {
          originalEnd = i;
          newEnd = j;
        }
        i--;
        j--;
        if (i == 0)
        {
          break;
        }
        if (j == 0)
        {
          break;
        }
      }
      originalFolder = originalFolder.Substring (0, originalEnd);
      newFolder = newFolder.Substring (0, newEnd);
      if (originalFolder != newFolder)
      {
        string separator = Path.DirectorySeparatorChar.ToString ();
        if (!originalFolder.EndsWith (separator))
        {
          // A one-character remainder gets the volume separator before the trailing separator, so
          // "c" becomes "c:\".
          if (originalFolder.Length == 1)
          {
            originalFolder = originalFolder + Path.VolumeSeparatorChar.ToString ();
          }
          originalFolder = originalFolder + separator;
        }
        if (!newFolder.EndsWith (separator))
        {
          if (newFolder.Length == 1)
          {
            newFolder = newFolder + Path.VolumeSeparatorChar.ToString ();
          }
          newFolder = newFolder + separator;
        }
        mapping.SourcePath = originalFolder;
        mapping.TargetPath = newFolder;
        _FolderSubstitution.AddItem (mapping);
      }
    }

    /// <summary>
    /// Shows a MethodSource in the editor. Text is re-read only when the file name differs from the
    /// cached one or the editor is empty; otherwise the saved text is reused. The source's own
    /// Source property is tried first, then the file through the folder mappings. Only when
    /// reloadPdb is true is the user asked for the file; otherwise a read failure shows the empty
    /// state.
    /// </summary>
    private void DisplayMethodSource (MethodSource source, bool reloadPdb)
    {
      _ToolTip.Hide (this);
      base.TabText = StringTable.GetString2 (97832) + source.SourceFileName;
      string text = null;
      if (_TextClipBoardCache != source.SourceFileName || _SourceCode.Source == null)
      {
        try
        {
          text = source.Source;
        }
        catch
        {
        }
        if (text == null)
        {
          source.SourceFileName = _FolderSubstitution.TranslatePath (source.SourceFileName);
          string directory = TextMatcher.GetDirectory (source.SourceFileName);
          try
          {
            source.SourceFileName = _FolderSubstitution.TranslatePath (source.SourceFileName);
            // Read with the system default ANSI encoding, so files without a byte-order mark are
            // decoded with the machine's code page.
            StreamReader reader = new StreamReader (source.SourceFileName, Encoding.Default);
            text = reader.ReadToEnd ();
            reader.Close ();
          }
          catch (Exception)
          {
            if (!reloadPdb)
            {
              FailedToLoadInformation ();
              _HasSource = false;
              return;
            }
            try
            {
              source.SourceFileName = AskForSourceFile (directory, source.SourceFileName);
              StreamReader reader = File.OpenText (source.SourceFileName);
              text = reader.ReadToEnd ();
              reader.Close ();
            }
            catch
            {
              // A failed or cancelled prompt leaves the previous editor content and cache
              // untouched.
              return;
            }
          }
          if (_IconLoaded)
          {
            _GoToWarningButton.Enabled = true;
            _SourceCodeEditorIcon.Enabled = true;
          }
          // Warns when the source file was written after the module was, comparing UTC times,
          // since line numbers may then not match.
          DateTime sourceTime = new FileInfo (source.SourceFileName).LastWriteTimeUtc;
          DateTime moduleTime = new FileInfo (source.ModulePath).LastWriteTimeUtc;
          if (sourceTime > moduleTime)
          {
            _ToolTip.IsBalloon = true;
            _ToolTip.ToolTipTitle = StringTable.GetString2 (96931);
            _ToolTip.ToolTipIcon = ToolTipIcon.Warning;
            _ToolTip.Show (StringTable.GetString2 (97849), this, 0, 0, 1000);
          }
        }
        // Set after any prompt, so the cache holds the name the text was actually read from.
        _TextClipBoardCache = source.SourceFileName;
        _ReturnAboutNodes.Clear ();
        _ExceptionThrowinNodes.Clear ();
        // The editor source is cleared before a new TextSource is installed.
        _SourceCode.Source = null;
        CreateSourceFromMethodSource (source, text);
        _LastSourceText = text;
      }
      else
      {
        CreateSourceFromMethodSource (source, _LastSourceText);
      }
      UpdateButtonStates (false);
      // Sorts the shared line list in place. The custom drawing and NodeIntersectsSource read its
      // first and last entries as the method's bounds.
      ArrayList lines = source.AllLines;
      lines.Sort ();
    }

    /// <summary>
    /// Allows every dock area and the floating state, and suggests docking at the bottom.
    /// </summary>
    private void InitializeDocking()
    {
      base.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft
        | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop
        | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom | WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
      base.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottom;
    }

    protected override void Dispose (bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose ();
        }
        // The tooltip is not part of components, so it is disposed explicitly.
        _ToolTip.Dispose ();
      }
      base.Dispose (disposing);
    }

    /// <summary>
    /// Handler shared by the two reload triggers. It raises StateChanged first. Without a shown
    /// source, it reloads the last function with prompts enabled; otherwise it redisplays the
    /// current source, also allowing prompts.
    /// </summary>
    private void _ToStripButtonsEvent (object sender, EventArgs e)
    {
      try
      {
        if (StateChanged != null)
        {
          StateChanged (sender, e);
        }

        if (!_HasSource)
        {
          if (_FunctionInfo != null)
            LoadFunctionSource (_FunctionInfo, true);
        }
        else if (_CurrentMethodSource != null)
          DisplayMethodSource (_CurrentMethodSource, true);
      }
      catch (Exception ex)
      {
        MainForm.LogException (ex);
      }
    }

    /// <summary>
    /// Copies the cached source path, or an empty string when nothing is loaded. Errors are logged.
    /// </summary>
    private void _CopyTextToClipboardButton_Click(object sender, EventArgs e)
    {
      try
      {
        if (_TextClipBoardCache == null)
        {
          System.Windows.Forms.Clipboard.SetText("");
        }
        else
          System.Windows.Forms.Clipboard.SetText(_TextClipBoardCache);
      }
      catch (Exception ex)
      {
        MainForm.LogException(ex);
      }
    }

    private void SourceView_SizeChanged (object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Opens the editor's own search dialog. The dialog result is not used.
    /// </summary>
    private void _findToolStripButton_Click(object sender, System.EventArgs e)
    {
      try
      {
        System.Windows.Forms.DialogResult d2 = _SourceCode.DisplaySearchDialog();
      }
      catch (Exception X)
      {
        MainForm.LogException(X);
      }
    }

    /// <summary>
    /// Records the criteria for the find next and previous commands and reports false.
    /// </summary>
    public bool CanShow(SearchCriteria criteria)
    {
      _SearchCriteria = criteria;
      return false;
    }

    public bool CanCopy(SearchCriteria criteria)
    {
      _SearchCriteria = criteria;
      return false;
    }

    /// <summary>
    /// Records the criteria and runs CanPrint. Find next and previous are enabled in either
    /// outcome.
    /// </summary>
    public bool CanExport(SearchCriteria criteria)
    {
      _SearchCriteria = criteria;

      string textToSearchFor = criteria.SearchText;
      if (!criteria.WholeWord)
      {
        textToSearchFor = TraceView.WrapWithSeparator(textToSearchFor);
      }

      bool found = CanPrint (criteria);
      if (found)
      {
        _FindNextInSourceCodeWindowButton.Enabled = true;
        _FindPreviousInSourceCodeWindowButton.Enabled = true;
      }
      else
      {
        _FindNextInSourceCodeWindowButton.Enabled = true;
        _FindPreviousInSourceCodeWindowButton.Enabled = true;
      }
      return found;
    }

    public bool CanPrint(SearchCriteria criteria)
    {
      _SearchCriteria = criteria;
      string s = criteria.SearchText;
      bool matchCase = criteria.MatchCase;
      bool wholeWord = criteria.WholeWord;
      bool forward = criteria.SearchDown;

      s = TraceView.WrapWithSeparator(s);
      if (!matchCase)
      {
        s = s.ToLower();
      }

      return false;
    }

    public bool CanSelect(SearchCriteria criteria)
    {
      _SearchCriteria = criteria;
      string s = criteria.SearchText;
      bool matchCase = criteria.MatchCase;
      bool wholeWord = criteria.WholeWord;
      bool forward = criteria.SearchDown;

      s = TraceView.WrapWithSeparator(s);
      if (!matchCase)
      {
        s = s.ToLower();
      }

      return false;
    }

    public void BuildMenu (System.Collections.ArrayList items)
    {
    }

    public void BringViewToFront()
    {
      this.BringToFront();
    }

    /// <summary>
    /// Searches forward with the stored criteria. When nothing is found, an information box is
    /// owned by this view if the session is visible, otherwise by the parent control.
    /// </summary>
    private void _FindNextButton_Click(object sender, EventArgs e)
    {
      try
      {
        bool found = CanPrint(_SearchCriteria);
        if (!found)
        {
          if (_Session.Visible)
          {
            MessageBox.Show (this, string.Format (Resources.constFindCannotLocateControl, _SearchCriteria.SearchText),
              Resources.constSearch, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          }
          else
          {
            MessageBox.Show (Parent, string.Format (Resources.constFindCannotLocateControl, _SearchCriteria.SearchText),
              Resources.constSearch, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          }
        }
      }
      catch (Exception x)
      {
        MainForm.LogException(x);
      }
    }

    /// <summary>
    /// Counterpart of the find-next handler that searches backwards through CanSelect.
    /// </summary>
    private void _FindPreviousButton_Click(object sender, EventArgs e)
    {
      try
      {
        bool found = CanSelect(_SearchCriteria);
        if (!found)
        {
          if (_Session.Visible)
          {
            MessageBox.Show (this, string.Format (Resources.constFindCannotLocateControl, _SearchCriteria.SearchText),
              Resources.constSearch, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          }
          else
          {
            MessageBox.Show (Parent, string.Format (Resources.constFindCannotLocateControl, _SearchCriteria.SearchText),
              Resources.constSearch, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          }
        }
      }
      catch (Exception x)
      {
        MainForm.LogException(x);
      }
    }

    /// <summary>
    /// Opens the file at the method's first listed line, then releases the loader state. An empty
    /// line list throws inside the try, and the click is ignored.
    /// </summary>
    private void _gotoLineInVisualStudio1_Click(object sender, System.EventArgs e)
    {
      if (_CurrentMethodSource == null) return;
      try
      {
        string fileToOpen = _CurrentMethodSource.SourceFileName;
        int lineInFile = 1;
        lineInFile = (int)_CurrentMethodSource.AllLines[0];

        OpenSourceInMsdev(fileToOpen, lineInFile);

        ReleaseDebuggerState();
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// DoEvents lets the wait cursor appear before the blocking COM calls. Loader state is released
    /// before the file is handed over, and the finally block restores the cursor even if the call
    /// throws.
    /// </summary>
    private void OpenSourceInMsdev(string sourceFile, int line)
    {
      TextMatcher.BeginWaitCursor(this);
      Application.DoEvents();

      try
      {
        ReleaseDebuggerState();
        EnvDTE.DTE objDTE = InternalOpenSourceInMsdev(sourceFile, line);
      }
      finally
      {
        TextMatcher.EndWaitCursor(this);
      }
    }

    /// <summary>
    /// Loads the icon resource. Any failure yields null.
    /// </summary>
    private Icon GetVsIconFromToolingVS()
    {
      try
      {
        return Icons.VSIcon;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Locates an automation instance on first use and returns null when none can be obtained. It
    /// makes the main window visible, sets UserControl to true, opens the file as a text window,
    /// selects the given line and activates the window. COM errors are swallowed, and the cached
    /// instance is returned even when opening failed.
    /// </summary>
    private static EnvDTE.DTE InternalOpenSourceInMsdev(string sourceFile, int line)
    {
      if (_SolutionsInstanceRoot == null)
      {
        CreateSolutionsInstanceRoot();
      }
      if (_SolutionsInstanceRoot == null)
        return null;

      try
      {
        _SolutionsInstanceRoot.Application.MainWindow.Visible = true;
        _SolutionsInstanceRoot.UserControl = true;

        EnvDTE.Window win = _SolutionsInstanceRoot.Application.OpenFile (Resources.constOpenToolWindowKindTextWindow, sourceFile);
        EnvDTE.TextSelection dd = (EnvDTE.TextSelection)win.Selection;
        dd.GotoLine ((int)(line), true);
        win.Activate ();
      }
      catch
      {
      }
      return _SolutionsInstanceRoot;
    }

    /// <summary>
    /// Serialized by _objectlock. A cached instance whose check time is more than 1000 ms old is
    /// discarded. It first attaches to a running object through GetObject and only then creates a
    /// new instance. It returns null for an unregistered ProgID, or when the object is not an
    /// EnvDTE.DTE.
    /// </summary>
    private static EnvDTE.DTE GetDTEFromProgID(string progID)
    {
      lock (_objectlock)
      {
        if ((DateTime.Now - _LastChecked).TotalMilliseconds > 1000)
        {
          _SolutionsInstanceRoot = null;
        }
        if (_SolutionsInstanceRoot != null)
          return _SolutionsInstanceRoot;

        object objObject = null;

        try
        {
          objObject = Microsoft.VisualBasic.Interaction.GetObject (null, progID);
        }
        catch
        {
        }

        if (objObject == null)
        {
          Type t = Type.GetTypeFromProgID (progID);
          if (t == null) return null;

          objObject = Activator.CreateInstance (t, true);
        }

        _SolutionsInstanceRoot = objObject as EnvDTE.DTE;
      }
      return _SolutionsInstanceRoot;
    }

    private void _CopyProtocolStripMenuItem_Click (object sender, System.EventArgs e)
    {
      try
      {
        // Copies only a non-empty selection. Clipboard errors are ignored.
        string text = _SourceCode.Selection.SelectedText;
        if (text.Length != 0)
          System.Windows.Forms.Clipboard.SetText (text.ToString());
      }
      catch
      {
      }
    }

    /// <summary>
    /// Shows the folder-mapping window docked at the bottom of the same DockPanel if it is hidden,
    /// then activates it.
    /// </summary>
    private void _goToWarningFolderMappingsStripMenuItem_Click (object sender, EventArgs e)
    {
      try
      {
        if (_FolderSubstitution.IsHidden)
          _FolderSubstitution.Show (this.DockPanel, WeifenLuo.WinFormsUI.Docking.DockState.DockBottom);
        _FolderSubstitution.Activate ();
      }
      catch (Exception ex)
      {
        MainForm.LogException (ex);
      }
    }

    private void _SourceCodeDocument_SizeChanged(object sender, System.EventArgs e)
    {
    }

    #endregion

    #region Initialization

    /// <summary>
    /// Registers the view and editor for accessibility, turns on brace highlighting in yellow and
    /// line numbers starting at 1, then allows reparse handling and custom drawing.
    /// </summary>
    private void SourceView_Load (object sender, System.EventArgs e)
    {
      AccessibilityHelper.Register (this);
      AccessibilityHelper.RegisterEditor (_SourceCode);
      this._SourceCode.Braces.BracesOptions = this._SourceCode.Braces.BracesOptions | (VelneNo.Editor.TextSource.BracesOptions)1;
      this._SourceCode.Braces.BackColor = System.Drawing.Color.Yellow;

      // Line numbering control in source window
      this._SourceCode.Gutter.Options = this._SourceCode.Gutter.Options | (VelneNo.Editor.GutterOptions)1;
      this._SourceCode.Gutter.LineNumbersStart = 1;
      currentDisplayedCodeIsValid = true;
    }

    /// <summary>
    /// Installs text in the editor with the right lexer. Generated text (ModuleMethodSource)
    /// enables the language combo and, in Asm mode, uses the scheme parser; file-based sources
    /// disable the combo. Layout is suspended and drawing marked invalid before the TextSource is
    /// assigned. Both are restored only after the scroll timer fires.
    /// </summary>
    private void CreateSourceFromMethodSource(MethodSource inf, string text)
    {
      VelneNo.Syntax.Lexer.ILexer l = _CsParser;
      _SourceCode.Lexer = l;
      if (inf is ModuleMethodSource)
      {
        _SourceCodeLanguageParser.Enabled = true;
        if (_SourceCodeLanguageParser.Text == Resources.Asm)
        {
          l = _LanguageParser;
          _SourceCode.Lexer = _LanguageParser;
        }
      }
      else
      {
        _SourceCodeLanguageParser.Enabled = false;
      }
      VelneNo.Editor.TextSource.TextSource src = new VelneNo.Editor.TextSource.TextSource ();
      if (inf != null)
      {
        string fileToOpen = inf.SourceFileName;
        src.FileName = fileToOpen;
      }
      src.Text = text;
      src.Lexer = l;
      _SourceCode.SuspendLayout ();
      currentDisplayedCodeIsValid = false;
      _SourceCode.Source = src;
      if (_CurrentMethodSource != null && _CurrentMethodSource.AllLines.Count > 0)
      {
        int startLine = (int)_CurrentMethodSource.AllLines[0] - 1;
        int endLine = (int)_CurrentMethodSource.AllLines[_CurrentMethodSource.AllLines.Count - 1];
        System.Windows.Forms.Timer animationTimer = new System.Windows.Forms.Timer ();
        animationTimer.Interval = 10;
        animationTimer.Tick += delegate (object timerSender, EventArgs timerArgs)
        {
          animationTimer.Stop ();
          _SourceCode.MoveTo (1, endLine);
          _SourceCode.MoveTo (1, startLine);
          currentDisplayedCodeIsValid = true;
          _SourceCode.ResumeLayout ();
        };
        animationTimer.Start ();
      }
      else
      {
        _SourceCode.ResumeLayout ();
      }
    }
    #endregion

    #region util

    private void _toolStripSeparator3_Click(object sender, EventArgs e)
    {

    }

    private void _ContextMenuRightClick_Opening (object sender, System.ComponentModel.CancelEventArgs e)
    {
    }

    #endregion

    #region interfaces

    #region Feedback

    public void CleanUp(bool all) 
    {
    }

    public void LoadUiUpdate(object sender, System.EventArgs e)
    {
    }     

    public void ProcessUnitChange(double multiplicator, string unitName)
    {
    }

    public bool LoadUiSettings(string AppDir)
    {
      return false;
    }

    public void SaveUiSettings(string AppDir)
    {
    }

    public void ChangeColumnPolicy(Infralution.Controls.VirtualTree.ColumnAutoSizePolicy policy)
    {
    }
    #endregion

    /// <summary>
    /// Flips the check state by hand and enables the language combo together with it. Turning sync
    /// on clears the cache and replays the last location, so the text is fetched again. Turning it
    /// off reloads nothing.
    /// </summary>
    private void _SyncToggle_Click(object sender, EventArgs e)
    {
      try
      {
        _SyncToggleButton.Checked = !_SyncToggleButton.Checked;
        _SourceCodeLanguageParser.Enabled = _SyncToggleButton.Checked;
        if (_SyncToggleButton.Checked)
        {
          if (_CurrentLocation != null)
          {
            _TextClipBoardCache = null;
            ShowMethodSource(_CurrentLocation.Source, _CurrentLocation.Owner, _CurrentLocation.Offset);
          }
        }
      }
      catch
      {
      }
    }

    private void _SourceCodeLanguageParser_SelectedIndexChanged(object sender, EventArgs e)
    {
      _SourceCodeLanguageParser_TextChanged(sender, e);
    }

    /// <summary>
    /// With sync on, clears the cache and replays the last location. In Asm mode it then searches
    /// again for the formatted IL offset.
    /// </summary>
    private void _SourceCodeLanguageParser_TextChanged(object sender, EventArgs e)
    {
      if (_SyncToggleButton.Checked)
      {
        if (_CurrentLocation != null)
        {
          _TextClipBoardCache = null;
          ShowMethodSource(_CurrentLocation.Source, _CurrentLocation.Owner, _CurrentLocation.Offset);
        }

        if (_SourceCodeLanguageParser.Text == Resources.Asm && _CurrentLocation != null)
        {
          uint offset = _CurrentLocation.Offset;
          string bb = string.Format(Resources.IlOffsetText, offset.ToString(Resources.XFormat));
          _SourceCode.Find(bb, (VelneNo.Editor.TextSource.SearchOptions)2048);
        }
      }
    }

    /// <summary>
    /// Ctrl+C copies the selection and Ctrl+F opens the search dialog. Marking the key as handled
    /// stops the editor's own processing of those keys.
    /// </summary>
    private void _SourceCode_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.C && e.Control)
      {
        e.Handled = true;
        _CopyProtocolStripMenuItem_Click(sender, null);
      }
      else if (e.KeyCode == Keys.F && e.Control)
      {
        e.Handled = true;
        _findToolStripButton_Click(sender, null);
      }
    }

    /// <summary>
    /// Releases state in whichever component did the loading: the backend when it is available,
    /// otherwise the static SourceLocator.
    /// </summary>
    internal void ReleaseDebuggerState()
    {
      if (ComInstance != null)
      {
        ReleaseBackendState();
      }
      else
      {
        SourceLocator.ReleaseDebuggerState();
      }
    }

    /// <summary>
    /// Builds a multi-line report and copies it to the clipboard. The module path falls back to the
    /// current source's module when the descriptor has none. The translated path is added when it
    /// differs case-insensitively, followed by the source file name and the first method line.
    /// </summary>
    private void InformationToolStripButton_Click (object sender, EventArgs e)
    {
      StringBuilder sb = new StringBuilder();
      string module = "";
      if (_FunctionInfo != null)
      {
        module = _FunctionInfo.ModulePath;
        if (string.IsNullOrEmpty(module))
        {
          if (_CurrentMethodSource != null)
          {
            module = _CurrentMethodSource.ModulePath;
          }
        }
        sb.AppendLine(string.Format (Resources.CodeViewText, _FunctionInfo.DisplayName));
        sb.AppendLine(string.Format (Resources.SourceFileText, module));
      }
      else
      {
        sb.AppendLine(Resources.SourceFileMissing);
      }
      if (_CurrentMethodSource != null)
      {
        string s3 = _FolderSubstitution.TranslatePath(module);
        if (module.ToLower() != s3.ToLower())
        {
          sb.AppendLine(string.Format (Resources.CodeView2Text, s3));
        }
        if (!string.IsNullOrEmpty (_CurrentMethodSource.SourceFileName))
        {
          sb.AppendLine(string.Format (Resources.SourceText, _CurrentMethodSource.SourceFileName));
        }
        if (_CurrentMethodSource.AllLines.Count > 0)
        {
          sb.AppendLine(string.Format (Resources.openByte0, _CurrentMethodSource.AllLines[0]));
        }
      }

      System.Windows.Forms.Clipboard.SetText(sb.ToString());
    }
    #endregion

    #region Creation code
    /// <summary>
    /// Creates the toolbar, context menu and editor, and wires their handlers. Several items share
    /// one handler: two go-to items call _gotoLineInVisualStudio1_Click, two reload items call
    /// _ToStripButtonsEvent, two find items open the search dialog, and two copy items copy the
    /// selection.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (SourceView));
      Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding3 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      Infralution.Controls.VirtualTree.ObjectCellBinding cellBinding1 = new Infralution.Controls.VirtualTree.ObjectCellBinding();
      this._Column1 = new Infralution.Controls.VirtualTree.Column();
      this._Column2 = new Infralution.Controls.VirtualTree.Column();
      this._ContextMenuRightClick = new System.Windows.Forms.ContextMenuStrip (this.components);
      this._SourceCodeEditorIcon = new System.Windows.Forms.ToolStripMenuItem();
      this._ContextMenuBottomSeparator = new System.Windows.Forms.ToolStripSeparator();
      this._GoToLineInVSButton = new System.Windows.Forms.ToolStripMenuItem();
      this._GoToWarningFolderMappingsButton = new System.Windows.Forms.ToolStripMenuItem();
      this._ContextMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
      this._FindInSourceCodeWindowButton = new System.Windows.Forms.ToolStripMenuItem();
      this._FindNextInSourceCodeWindowButton = new System.Windows.Forms.ToolStripMenuItem();
      this._FindPreviousInSourceCodeWindowButton = new System.Windows.Forms.ToolStripMenuItem();
      this._ContextMenuCopySeparator = new System.Windows.Forms.ToolStripSeparator();
      this._CopyContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this._CopyTextToClipboardButton = new System.Windows.Forms.ToolStripMenuItem();
      this._ToolStrip = new System.Windows.Forms.ToolStrip();
      this._GoToWarningButton = new System.Windows.Forms.ToolStripButton();
      this._DecompileToolStripButton = new System.Windows.Forms.ToolStripButton();
      this._ToolStripFirstSeparator = new System.Windows.Forms.ToolStripSeparator();
      this._SyncToggleButton = new System.Windows.Forms.ToolStripButton();
      this._SourceCodeLanguageParser = new System.Windows.Forms.ToolStripComboBox();
      this._ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this._FindInSourceCodeButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this._CopyToolStripButton = new System.Windows.Forms.ToolStripButton();
      this._SyncToggleSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.InformationToolStripButton = new System.Windows.Forms.ToolStripButton();
      this._ObjectRowBinding1 = new Infralution.Controls.VirtualTree.ObjectRowBinding();
      this._SourceCode = new VelneNo.Editor.SyntaxEdit (this.components);
      this._CsParser = new VelneNo.Syntax.Parsers.CsParser();
      this._ContextMenuRightClick.SuspendLayout();
      this._ToolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // _Column1
      // 
      this._Column1.Caption = "";
      this._Column1.CellStyle.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
      this._Column1.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
      this._Column1.Name = "_Column1";
      this._Column1.Pinned = true;
      this._Column1.Sortable = false;
      this._Column1.Width = 60;
      // 
      // _Column2
      // 
      this._Column2.AutoSizePolicy = (Infralution.Controls.VirtualTree.ColumnAutoSizePolicy)1;
      this._Column2.Caption = null;
      this._Column2.CellStyle.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
      this._Column2.Name = "_Column2";
      this._Column2.Sortable = false;
      this._Column2.Width = 900;
      // 
      // _ContextMenuRightClick
      // 
      this._ContextMenuRightClick.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._SourceCodeEditorIcon,
            this._ContextMenuBottomSeparator,
            this._GoToLineInVSButton,
            this._GoToWarningFolderMappingsButton,
            this._ContextMenuSeparator,
            this._FindInSourceCodeWindowButton,
            this._FindNextInSourceCodeWindowButton,
            this._FindPreviousInSourceCodeWindowButton,
            this._ContextMenuCopySeparator,
            this._CopyContextMenuItem,
            this._CopyTextToClipboardButton});
      this._ContextMenuRightClick.Name = "_RightClickContextMenu";
      this._ContextMenuRightClick.Size = new System.Drawing.Size(265, 198);
      this._ContextMenuRightClick.Opening += new System.ComponentModel.CancelEventHandler (this._ContextMenuRightClick_Opening);
      // 
      // _SourceCodeEditorIcon
      // 
      this._SourceCodeEditorIcon.Image = ((System.Drawing.Image) (resources.GetObject ("_SourceCodeEditorIcon.Image")));
      this._SourceCodeEditorIcon.Name = "_SourceCodeEditorIcon";
      this._SourceCodeEditorIcon.ShortcutKeys = ((System.Windows.Forms.Keys) ((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
      this._SourceCodeEditorIcon.Size = new System.Drawing.Size (264, 22);
      this._SourceCodeEditorIcon.Text = "Go To Line in Source Code Editor";
      this._SourceCodeEditorIcon.Click += new System.EventHandler (this._gotoLineInVisualStudio1_Click);
      // 
      // _ContextMenuBottomSeparator
      // 
      this._ContextMenuBottomSeparator.Name = "toolStripSeparator1";
      this._ContextMenuBottomSeparator.Size = new System.Drawing.Size (261, 6);
      // 
      // _GoToLineInVSButton
      // 
      this._GoToLineInVSButton.Image = ((System.Drawing.Image) (resources.GetObject ("_GoToLineInVSButton.Image")));
      this._GoToLineInVSButton.ImageTransparentColor = System.Drawing.Color.White;
      this._GoToLineInVSButton.Name = "_GoToLineInVSButton";
      this._GoToLineInVSButton.Size = new System.Drawing.Size (264, 22);
      this._GoToLineInVSButton.Text = "Show File Containing Method in Source Code Editor";
      this._GoToLineInVSButton.Click += new System.EventHandler (this._ToStripButtonsEvent);
      // 
      // _GoToWarningFolderMappingsButton
      // 
      this._GoToWarningFolderMappingsButton.Image = ((System.Drawing.Image) (resources.GetObject ("_GoToWarningFolderMappingsButton.Image")));
      this._GoToWarningFolderMappingsButton.Name = "_GoToWarningFolderMappingsButton";
      this._GoToWarningFolderMappingsButton.ShortcutKeys = ((System.Windows.Forms.Keys) ((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
      this._GoToWarningFolderMappingsButton.Size = new System.Drawing.Size (264, 22);
      this._GoToWarningFolderMappingsButton.Text = "Go To Warning Folder Mapping";
      this._GoToWarningFolderMappingsButton.Click += new System.EventHandler (this._goToWarningFolderMappingsStripMenuItem_Click);
      // 
      // _ContextMenuSeparator
      // 
      this._ContextMenuSeparator.Name = "toolStripSeparator2";
      this._ContextMenuSeparator.Size = new System.Drawing.Size (261, 6);
      // 
      // _FindInSourceCodeWindowButton
      // 
      this._FindInSourceCodeWindowButton.Image = ((System.Drawing.Image) (resources.GetObject ("_FindInSourceCodeWindowButton.Image")));
      this._FindInSourceCodeWindowButton.Name = "_FindInSourceCodeWindowButton";
      this._FindInSourceCodeWindowButton.ShortcutKeys = ((System.Windows.Forms.Keys) ((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
      this._FindInSourceCodeWindowButton.Size = new System.Drawing.Size (264, 22);
      this._FindInSourceCodeWindowButton.Text = "&Find...";
      this._FindInSourceCodeWindowButton.Click += new System.EventHandler (this._findToolStripButton_Click);
      // 
      // _FindNextInSourceCodeWindowButton
      // 
      this._FindNextInSourceCodeWindowButton.Image = ((System.Drawing.Image) (Icons.FindNext));
      this._FindNextInSourceCodeWindowButton.Name = "_findNextInSourceCodeWindowButton";
      this._FindNextInSourceCodeWindowButton.ShortcutKeys = System.Windows.Forms.Keys.F3;
      this._FindNextInSourceCodeWindowButton.Size = new System.Drawing.Size (264, 22);
      this._FindNextInSourceCodeWindowButton.Text = "Find Next";
      this._FindNextInSourceCodeWindowButton.Click += new System.EventHandler (this._FindNextButton_Click);
      // 
      // _FindPreviousInSourceCodeWindowButton
      // 
      this._FindPreviousInSourceCodeWindowButton.Image = ((System.Drawing.Image) (Icons.FindPrevious));
      this._FindPreviousInSourceCodeWindowButton.Name = StringTable.GetString2 (60087);
      this._FindPreviousInSourceCodeWindowButton.ShortcutKeys = ((System.Windows.Forms.Keys) ((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F3)));
      this._FindPreviousInSourceCodeWindowButton.Size = new System.Drawing.Size (264, 22);
      this._FindPreviousInSourceCodeWindowButton.Text = StringTable.GetString2 (48359);
      this._FindPreviousInSourceCodeWindowButton.Click += new System.EventHandler (this._FindPreviousButton_Click);
      // 
      // _ContextMenuCopySeparator
      // 
      this._ContextMenuCopySeparator.Name = StringTable.GetString2 (4449);
      this._ContextMenuCopySeparator.Size = new System.Drawing.Size (261, 6);
      // 
      // _CopyContextMenuItem
      // 
      this._CopyContextMenuItem.Name = StringTable.GetString2 (98636);
      this._CopyContextMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys) ((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
      this._CopyContextMenuItem.Size = new System.Drawing.Size (264, 22);
      this._CopyContextMenuItem.Text = StringTable.GetString2 (98697);
      this._CopyContextMenuItem.Click += new System.EventHandler (this._CopyProtocolStripMenuItem_Click);
      // 
      // _CopyTextToClipboardButton
      // 
      this._CopyTextToClipboardButton.Name = "_CopyTextToClipboardButton";
      this._CopyTextToClipboardButton.Size = new System.Drawing.Size (264, 22);
      this._CopyTextToClipboardButton.Text = "Copy Path To Clipboard";
      this._CopyTextToClipboardButton.Click += new System.EventHandler (this._CopyTextToClipboardButton_Click);
      // 
      // _ToolStrip
      // 
      this._ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._GoToWarningButton,
            this._DecompileToolStripButton,
            this._ToolStripFirstSeparator,
            this._SyncToggleButton,
            this._SourceCodeLanguageParser,
            this._ToolStripSeparator1,
            this._FindInSourceCodeButton,
            this.toolStripSeparator2,
            this._CopyToolStripButton,
            this._SyncToggleSeparator,
            this.InformationToolStripButton});
      this._ToolStrip.Location = new System.Drawing.Point(0, 0);
      this._ToolStrip.Name = "toolStrip1";
      this._ToolStrip.Size = new System.Drawing.Size(784, 25);
      this._ToolStrip.TabIndex = 1;
      this._ToolStrip.Text = "toolStrip1";
      // 
      // GoToWarningButton
      // 
      this._GoToWarningButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this._GoToWarningButton.Enabled = false;
      this._GoToWarningButton.Image = ((System.Drawing.Image) (resources.GetObject ("_GoToWarningButton.Image")));
      this._GoToWarningButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this._GoToWarningButton.Name = "_goToWarningFolderMappingsToolStripButton";
      this._GoToWarningButton.Size = new System.Drawing.Size(23, 22);
      this._GoToWarningButton.Text = "Go To Warning Folder Mapping";
      this._GoToWarningButton.Click += new System.EventHandler(this._gotoLineInVisualStudio1_Click);
      // 
      // DecompileToolStripButton
      // 
      this._DecompileToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this._DecompileToolStripButton.Enabled = false;
      this._DecompileToolStripButton.Image = ((System.Drawing.Image) (resources.GetObject ("_DecompileToolStripButton.Image")));
      this._DecompileToolStripButton.ImageTransparentColor = System.Drawing.Color.White;
      this._DecompileToolStripButton.Name = "_decompileToolStripButton";
      this._DecompileToolStripButton.Size = new System.Drawing.Size(23, 22);
      this._DecompileToolStripButton.Text = "Decompile";
      this._DecompileToolStripButton.Click += new System.EventHandler(this._ToStripButtonsEvent);
      // 
      // _ToolStripFirstSeparator
      // 
      this._ToolStripFirstSeparator.Name = "_ToolStripFirstSeparator";
      this._ToolStripFirstSeparator.Size = new System.Drawing.Size(6, 25);
      // 
      // _SyncToggleButton
      // 
      this._SyncToggleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this._SyncToggleButton.Image = ((System.Drawing.Image) (resources.GetObject ("_SyncToggleButton.Image")));
      this._SyncToggleButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this._SyncToggleButton.Name = "_SyncToggleButton";
      this._SyncToggleButton.Size = new System.Drawing.Size(23, 22);
      this._SyncToggleButton.Text = "Synchronize source lines with selection in grids";
      this._SyncToggleButton.ToolTipText = "Synchronize source lines with selection in grids";
      this._SyncToggleButton.Click += new System.EventHandler(this._SyncToggle_Click);
      // 
      // _SourceCodeLanguageParser
      // 
      this._SourceCodeLanguageParser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._SourceCodeLanguageParser.Enabled = false;
      this._SourceCodeLanguageParser.Items.AddRange(new object[] {
            Resources.Auto,
            Resources.Asm});
      this._SourceCodeLanguageParser.Name = "_SourceCodeLanguageParser";
      this._SourceCodeLanguageParser.Size = new System.Drawing.Size(75, 25);
      this._SourceCodeLanguageParser.ToolTipText = "Source Code Language Mode";
      this._SourceCodeLanguageParser.SelectedIndexChanged += new System.EventHandler(this._SourceCodeLanguageParser_SelectedIndexChanged);
      this._SourceCodeLanguageParser.TextChanged += new System.EventHandler(this._SourceCodeLanguageParser_TextChanged);
      // 
      // toolStripSeparator1
      // 
      this._ToolStripSeparator1.Name = "toolStripSeparator1";
      this._ToolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // _FindInSourceCodeButton
      // 
      this._FindInSourceCodeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this._FindInSourceCodeButton.Enabled = false;
      this._FindInSourceCodeButton.Image = ((System.Drawing.Image) (resources.GetObject ("_FindInSourceCodeButton.Image")));
      this._FindInSourceCodeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this._FindInSourceCodeButton.Name = "_FindInSourceCodeButton";
      this._FindInSourceCodeButton.Size = new System.Drawing.Size(23, 22);
      this._FindInSourceCodeButton.Text = "Find";
      this._FindInSourceCodeButton.Click += new System.EventHandler(this._findToolStripButton_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      this.toolStripSeparator2.Click += new System.EventHandler(this._toolStripSeparator3_Click);
      // 
      // _CopyToolStripButton
      // 
      this._CopyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this._CopyToolStripButton.Enabled = false;
      this._CopyToolStripButton.Image = ((System.Drawing.Image) (resources.GetObject ("_CopyToolStripButton.Image")));
      this._CopyToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this._CopyToolStripButton.Name = "_CopyToolStripButton";
      this._CopyToolStripButton.Size = new System.Drawing.Size(23, 22);
      this._CopyToolStripButton.Text = "Copy";
      this._CopyToolStripButton.Click += new System.EventHandler(this._CopyProtocolStripMenuItem_Click);
      // 
      // toolStripSeparator3
      // 
      this._SyncToggleSeparator.Name = "toolStripSeparator3";
      this._SyncToggleSeparator.Size = new System.Drawing.Size(6, 25);
      // 
      // InformationToolStripButton
      // 
      this.InformationToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.InformationToolStripButton.Image = ((System.Drawing.Image) (Icons.info1));
      this.InformationToolStripButton.ImageTransparentColor = System.Drawing.Color.White;
      this.InformationToolStripButton.Name = "InformationToolStripButton";
      this.InformationToolStripButton.Size = new System.Drawing.Size(23, 22);
      this.InformationToolStripButton.Text = "ErrorReports";
      this.InformationToolStripButton.Click += new System.EventHandler (this.InformationToolStripButton_Click);
      // 
      // _ObjectRowBinding1
      // 
      cellBinding3.Column = this._Column1;
      cellBinding3.Style.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (255)))), ((int) (((byte) (255)))), ((int) (((byte) (192)))));
      cellBinding3.Style.BorderColor = System.Drawing.Color.Blue;
      cellBinding1.Column = this._Column2;
      cellBinding1.Style.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (255)))), ((int) (((byte) (255)))), ((int) (((byte) (192)))));
      cellBinding1.Style.ForeColor = System.Drawing.Color.Blue;
      this._ObjectRowBinding1.CellBindings.Add(cellBinding3);
      this._ObjectRowBinding1.CellBindings.Add(cellBinding1);
      this._ObjectRowBinding1.Name = "_ObjectRowBinding1";
      // 
      // _SourceCode
      // 
      this._SourceCode.BackColor = System.Drawing.SystemColors.Window;
      this._SourceCode.Cursor = System.Windows.Forms.Cursors.IBeam;
      this._SourceCode.Dock = System.Windows.Forms.DockStyle.Fill;
      this._SourceCode.Font = new System.Drawing.Font("Courier New", 10F);
      this._SourceCode.Location = new System.Drawing.Point(0, 25);
      this._SourceCode.Name = "_SourceCode";
      this._SourceCode.Size = new System.Drawing.Size(784, 343);
      this._SourceCode.TabIndex = 2;
      this._SourceCode.Text = "";
      this._SourceCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this._SourceCode_KeyDown);
      this._CsParser.DefaultState = 0;
      this._CsParser.Options = (VelneNo.Syntax.SyntaxOptions)3535;
      this._CsParser.XmlScheme = resources.GetString ("_Css.XmlScheme");
      // 
      // SourceView
      // 
      this.AutoHidePortion = 0.33;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(784, 368);
      this.Controls.Add(this._SourceCode);
      this.Controls.Add(this._ToolStrip);
      this.HideOnClose = true;
      this.Icon = ((System.Drawing.Icon) (resources.GetObject ("$this.Icon")));
      this.Name = "SourceView";
      this.TabText = "Source";
      this.Load += new System.EventHandler (this.SourceView_Load);
      this.SizeChanged += new System.EventHandler (this.SourceView_SizeChanged);
      this._ContextMenuRightClick.ResumeLayout (false);
      this._ToolStrip.ResumeLayout (false);
      this._ToolStrip.PerformLayout();
      this.ResumeLayout (false);
      this.PerformLayout();
    }

    #endregion

    /// <summary>
    /// Matches ApplySource's signature, so the worker thread can marshal the call onto the UI
    /// thread through Invoke.
    /// </summary>
    private delegate void ApplySourceDelegate (FunctionDescriptor info, bool reloadPDB, bool useDecompile, MethodSource src, bool showAssemblyChanged);
  }
}
