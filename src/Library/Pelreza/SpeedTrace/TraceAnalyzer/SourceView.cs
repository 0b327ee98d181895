using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Localization;
using Pelreza.RuntimeAnalyzer;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.TraceProcessing.SourceManagement;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{

	/// <summary>
	/// Shows the original or decompiled source of a profiled method.
	/// </summary>
	public partial class SourceView : DockContent, IAnalysisView, ISearchCaller
	{
		private bool showOriginalSource = false; // true if the original source of the method is shown
		private System.Windows.Forms.ToolStripButton toolStripButtonShowOriginalSource;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripComboBox languageComboBox;
		private MethodSource currentMethodSource = null; // the current method source that is displayed
		private VelneNo.Editor.SyntaxEdit workarea;
		private VelneNo.Syntax.Parsers.CsParser csParser;
		private VelneNo.Syntax.Schemes.LanguageParser languageParser;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
		private FolderSubstitution folderSubstitution1;
		private System.Windows.Forms.ToolTip toolTip;
		private string currentFileName = null; // file name of the currently shown source file
		/// <summary>
		/// Last method requested, saved even while the view is hidden; the resolve button and the
		/// help button read it later.
		/// </summary>
		private MemberFunctionInfo lastMFI = null;
		Infralution.Controls.VirtualTree.Column solidColumn;
		Infralution.Controls.VirtualTree.Column textColumn;
		private Infralution.Controls.VirtualTree.ObjectRowBinding solidLineBinding;
		private System.Windows.Forms.ContextMenuStrip mainMenu;
		private System.Windows.Forms.ToolStripMenuItem resolveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyFileNameToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
		private System.Windows.Forms.ToolStripMenuItem findToolStripMenuItem1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripMenuItem nextToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem previousToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gotoFileLineToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem folderSubstitutionToolStripMenuItem;
		private System.Windows.Forms.ToolStrip toolStripMain;
		private System.Windows.Forms.ToolStripButton toolStripButtonGotoStmt;
		private System.Windows.Forms.ToolStripButton toolStripButtonResolve;
		private System.Windows.Forms.ToolStripButton toolStripButtonSearch;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton toolStripButtonCopy;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private SearchWindow searchWindow;
		/// <summary>
		/// Set once a DTE instance is known; loadDocumentFromSource enables the goto items only
		/// when this is true.
		/// </summary>
		private bool visualStudioAvailable;
		/// <summary>
		/// Set in OnClosing so that waitAndUpdateVisualStudioButton stops polling and does not
		/// invoke onto a closing form.
		/// </summary>
		private bool isClosing;
		/// <summary>
		/// Gates the reparse and custom-draw handlers; SourceView_Load sets it, and displaySource
		/// clears it until its one-shot timer has moved the caret.
		/// </summary>
		private bool isLoaded;
		private System.Collections.IComparer rangeComparer;
		/// <summary>
		/// Syntax nodes of types 18 or 37, gathered after each reparse; the draw handler frames the
		/// first visible one that holds a profiled line.
		/// </summary>
		private ArrayList methodNodes;
		/// <summary>
		/// Ranges of nodes of types 52 or 58, refilled and cleared together with methodNodes.
		/// </summary>
		private ArrayList nodeRanges;
		/// <summary>
		/// Text of the file last read, shown again without rereading while currentFileName still
		/// matches.
		/// </summary>
		private string myDataContent;
		/// <summary>
		/// Last search arguments; the context menu enables Next and Previous only when these hold a
		/// search string.
		/// </summary>
		private SearchEventArgs searchEventArguments;
		private RowComparer rowComparer;
		private MethodSourceContext lastMethodSourceContext;

		[System.Runtime.InteropServices.DllImport("user32", EntryPoint = "SendMessage")]
		public static extern int SendMessage(int hwnd, int msg, int wparam, int lparam);

		/// <summary>
		/// Creates the helper objects before InitializeComponent, because the designer code and
		/// initializeEditor attach handlers that use them. updateVisualStudioButton only changes
		/// anything if a static DTE already exists from an earlier instance.
		/// unLockButtonInterface(true) starts the view with navigation, search and copy disabled
		/// and resolve enabled.
		/// </summary>
		public SourceView()
		{
			this.folderSubstitution1 = new FolderSubstitution();
			this.toolTip = new System.Windows.Forms.ToolTip();
			this.rangeComparer = new RangeComparer();
			this.methodNodes = new ArrayList();
			this.nodeRanges = new ArrayList();
			this.searchEventArguments = new SearchEventArgs();
			this.rowComparer = new RowComparer();

			// The handler is static and subscribes for the whole process; it shows the error and
			// then exits the application.
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(MyHandler);

			InitializeComponent();
			m_icon = getVisualStudioIcon();
			updateVisualStudioButton(null, null);
			mainMenu.Opening += new CancelEventHandler(mainMenu_Opening);

			initializeDocking();
			initializeEditor();
			unLockButtonInterface(true);

			base.TabText = StringPool.GetString(73140);
			base.HideOnClose = true;
			languageComboBox.Text = "Visual Basic";
		}


		static protected Type			_decompilerType		= null;
		static protected object			_decompilerObj		= null;
		static protected Icon			m_icon				= null;
		static protected EnvDTE.DTE		myDTE				= null;
		static private object _lockObject = new object();
		/// <summary>
		/// Reference time for the one-second age check in getDTEObject.
		/// </summary>
		static private DateTime			_timeStampDTE		= DateTime.MinValue;


		public static Type DecompilerType
		{
			get
			{
				return _decompilerType;
			}
			set
			{
				_decompilerType = value;
			}
		}

		/// <summary>
		/// Folder name appended to the shared program-files paths below.
		/// </summary>
		private static string			fileNameProgID							{ get { return @"criphton.SpeedTraceCPPDecompiler.3"; } }

		/// <summary>
		/// Expands %CommonProgramFiles(x86)% and appends the folder name; directoryPrograms
		/// combines the result with a pooled file name.
		/// </summary>
		static string					directoryCommonAppsDataProgramsRegistered	{
			get
			{
				string pathWithEnv = System.Environment.ExpandEnvironmentVariables(@"%CommonProgramFiles(x86)%\Pelreza\");
				string progID = fileNameProgID;
				return pathWithEnv+progID;
			}
		}
		/// <summary>
		/// Same as above but with %CommonProgramFiles%; directoryProgramsOld builds on it and is
		/// the path the registration step runs.
		/// </summary>
		static string					directoryProgramsArchitectureDependent	{
			get
			{
				string pathWithEnv = System.Environment.ExpandEnvironmentVariables(@"%CommonProgramFiles%\Pelreza\");
				string progID = fileNameProgID;
				return pathWithEnv+progID;
			}
		}
		static string					directoryPrograms						{
			get
			{
				return System.IO.Path.Combine(directoryCommonAppsDataProgramsRegistered, StringPool.GetString(72775));
			}
		}
		static string					directoryProgramsOld					{
			get
			{
				return System.IO.Path.Combine(directoryProgramsArchitectureDependent, StringPool.GetString(72775));
			}
		}

		/// <summary>
		/// Bare DLL name; SpeedTraceConfiguration.GetBestPath turns it into the full path passed to
		/// the registration tool.
		/// </summary>
		private static string fileNameDecompiler 
			=> @"CppDecompiler.dll";

		static public object DecompilerObject
		{
			get
			{
				try
				{
					return getDecompilerObject();   // this will throw if not registered (on purpose!)
				} // try
				catch(Exception exp)
				{

					// Failure of the second attempt is swallowed so that the exception logged is
					// the original one.
					try
					{
						registerObject();
						return getDecompilerObject();   // will throw if it fails (will be caught just below)
					}
					catch
					{
					}

					Trace.WriteLine(exp.ToString());
					return null;
				} // catch
			}
		}




		/// <summary>
		/// Registers the decompiler DLL so that it can be created through COM.
		/// </summary>
		static private void registerObject()
		{
			// An empty or null path means the DLL was not found, and nothing is registered.
			string path = SpeedTraceConfiguration.GetBestPath(fileNameDecompiler);
			if (string.IsNullOrEmpty(path))
			{
				return;
			}

			registerGivenDecompilerInPath(path);
		}




		/// <summary>
		/// Runs the executable at directoryProgramsOld only when that file exists, passing
		/// /codebase, the DLL path and a pooled suffix, with the current directory as working
		/// folder; otherwise nothing happens.
		/// </summary>
		static private void registerGivenDecompilerInPath(string path)
		{
			if (File.Exists(directoryProgramsOld))
			{
				registerPath(directoryProgramsOld, @" /codebase " + path + StringPool.GetString(24872), System.Environment.CurrentDirectory);
			}
		}




		static private object getDecompilerObject()
		{
			// check if there is a backing object, create one if necessary
			if (
				_decompilerObj != null &&
				_decompilerType != null
				)
			{
				return _decompilerObj;
			}

			// create the object
			string objectName = StringPool.GetString(72886);
			System.Diagnostics.Trace.WriteLine(@"ATTEMPTING TO CREATE NEW COM OBJECT " + objectName);

			// An unresolved ProgID returns null without caching anything, so each later access
			// repeats the lookup.
			Type o = Type.GetTypeFromProgID(StringPool.GetString(72976));
			if (o == null)
				return null;

			_decompilerType = o;
			System.Diagnostics.Trace.WriteLine(string.Format(
				@"New COM object.  Type{0}  Assembly{1}  Location{2}"
				, o
				, o.Assembly
				, o.Assembly.Location
				));

			object ute = Activator.CreateInstance(
				o
				, true      // Do not be confused, only nonpublic constructor can be -called- being true
				);
			_decompilerObj = ute;

			System.Diagnostics.Trace.WriteLine(@"New COM object OK");
			return ute;
		}




		public void SetMethodSource(MethodSource ms, FunctionInfo info, long ilOffset)
		{
			currentMethodSource = ms;
			lastMFI = new Pelreza.SpeedTrace.Engine.MemberFunctionInfo(); // allocate new MFI as so we do not overwrite the data
			lastMFI.Namespace = info.Namespace;
			lastMFI.ClassName = info.ClassName;
			lastMFI.FunctionName = info.FunctionName;
			lastMFI.MetadataToken = (int)info.MetaDataToken;
			lastMFI.ModulePath = info.FullModulePath;

			MethodSource evilSource = currentMethodSource;
			lastMethodSourceContext = new MethodSourceContext(ms, info, ilOffset);

			if (evilSource != null)
			{
				if (toolStripButtonShowOriginalSource.Checked)
				{
					// check if the file exists too
					if (!System.IO.File.Exists(evilSource.SourceFileName))
						evilSource = null;
				} // if
			} // if


			bool codeChanged = false;
			if ((evilSource == null) || (evilSource.SourceFileName == null))
			{
				if (!toolStripButtonShowOriginalSource.Checked || info == null)
				{
					showOriginalSource = false;
					if (lastMFI != null)
						loadSourcesOfMethod(lastMFI, false);
					return;
				}

				// The wait cursor is ended either at the end of this method or inside
				// loadSourceFailed on the early returns below.
				Pelreza.Common.Utility.BeginWait(this);

				string _modulePath = info.FullModulePath;
				uint _metaDataToken = (uint)info.MetaDataToken; // 021's FunctionInfo gives the token as int
				// Example: namespace "A.B" and class "C" give "A.B.C"; an empty namespace gives
				// "C".
				string _typeName = (info.Namespace.Length > 0 ? info.Namespace + "." : "") + info.ClassName; // TypeName: namespace and class (021's FunctionInfo has them apart)

				_metaDataToken = removeGenericPart(_modulePath, (int)_metaDataToken, _typeName, info.FunctionName);
				if (_metaDataToken != info.MetaDataToken)
					codeChanged = true;

				if (DecompilerObject == null)
				{
					loadSourceFailed();
					return;
				}
				// Class, function and parameter text are passed empty here, so only the module
				// path and token identify the method.
				string decompCode = decompileMethod(_modulePath, (int)_metaDataToken, "", "", "", languageComboBox.Text);  // decompile the function and show the result to the user

				if (decompCode == null)
				{
					loadSourceFailed();
					return;
				}

				evilSource = new DecompiledMethodSource(decompCode);
				evilSource.ModulePath = _modulePath;
				evilSource.SourceFileName = info.FullQualifiedMethodName + StringPool.GetString(73113);
			} // if

			if (ms != null) 
			{
				showOriginalSource = true;
			}

			if (evilSource != null)
			{
				loadDocumentFromSource(evilSource, false);
			} // if
			else
			{
				showOriginalSource = false;
				base.TabText = StringPool.GetString(73140);
			} // else

			// navigate to the IL offset in the decompiled source
			if (languageComboBox.Text == "C#")
			{
				// Builds the search text from a pooled template and the offset in a pooled format;
				// Find with option 2048 moves the editor to the first match, and the result is not
				// used.
				string searchString = string.Format(StringPool.GetString(73168), ilOffset.ToString(StringPool.GetString(73183)));
				bool found 
					= workarea.Find(
					searchString
					, (VelneNo.Editor.TextSource.SearchOptions)2048
					);
			}

			Pelreza.Common.Utility.EndWait(this);

			// The balloon comes after the load so that loadDocumentFromSource, which hides the
			// tooltip first, does not remove it.
			if (codeChanged)
				showAssemblyChanged();
		} // SetMethodSource




		private void initializeEditor()
		{
			languageParser = new VelneNo.Syntax.Schemes.LanguageParser();
			languageParser.Language = (VelneNo.Syntax.Schemes.Languages)9;
			languageParser.DefaultState = 0;
			workarea.ReadOnly = true;
			workarea.BackColor = System.Drawing.SystemColors.Window;
			workarea.Cursor = System.Windows.Forms.Cursors.IBeam;
			workarea.Dock = System.Windows.Forms.DockStyle.Fill;
			workarea.Font = new System.Drawing.Font("Verdana", 10F);
			workarea.Lexer = csParser;
			workarea.Location = new System.Drawing.Point(0, 124);
			workarea.Name = "workarea";
			workarea.Outlining.AllowOutlining = true;
			workarea.Size = new System.Drawing.Size(627, 350);
			workarea.TabIndex = 4;
			workarea.HorizontalScroll += new System.EventHandler(workarea_HorizontalScroll);
			workarea.CustomDraw += new VelneNo.Editor.CustomDrawEvent(workarea_CustomDraw);
			workarea.Resize += new System.EventHandler(workarea_Resize);
			workarea.SelectionChanged += new System.EventHandler(workarea_SelectionChanged);
			csParser.DefaultState = 0;
			csParser.Options = (VelneNo.Syntax.SyntaxOptions)7;
			csParser.TextReparsed += new System.EventHandler(csParser_TextReparsed);
		} // initializeEditor




		private void workarea_SelectionChanged(object sender, System.EventArgs e)
		{
			// Copy is enabled only while at least one character is selected.
			toolStripButtonCopy.Enabled = workarea.Selection.SelectedCount() > 0;
		}

		/// <summary>
		/// The method frame is drawn from screen positions computed on every paint, so resizing
		/// must repaint it.
		/// </summary>
		private void workarea_Resize(object sender, System.EventArgs e)
		{
			workarea.Invalidate();
		}

		/// <summary>
		/// Horizontal scrolling shifts the screen positions of the framed range, so the whole
		/// editor is repainted.
		/// </summary>
		private void workarea_HorizontalScroll(object sender, System.EventArgs e)
		{
			workarea.Invalidate();
		}

		/// <summary>
		/// Ignored while isLoaded is false, that is, until displaySource's timer has finished a
		/// load; then both node lists are rebuilt from the whole syntax tree and the view is
		/// repainted.
		/// </summary>
		private void csParser_TextReparsed(object sender, System.EventArgs e)
		{
			if (!isLoaded)
				return;

			methodNodes.Clear();
			nodeRanges.Clear();
			collectSyntaxNodes(csParser.SyntaxTree.Root);
			workarea.Invalidate();
		}




		/// <summary>
		/// Depth-first walk, so outer nodes enter methodNodes before the nodes nested in them; the
		/// recursion is as deep as the syntax tree.
		/// </summary>
		private void collectSyntaxNodes(VelneNo.Syntax.ISyntaxNode node)
		{
			if (node.NodeType == 18 || node.NodeType == 37)
			{
				methodNodes.Add(node);
			}

			if (node.NodeType == 52 || node.NodeType == 58)
			{
				nodeRanges.Add(node.Range);
			}

			if (node.HasChildren)
			{
				for (int i = 0; i < node.ChildCount; i++)
				{
					collectSyntaxNodes(((System.Collections.Generic.IList<VelneNo.Syntax.ISyntaxNode>)node.ChildList)[i]);
				}
			}
		} // collectSyntaxNodes




		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Hiding the view releases the stored sources or the source manager's resources.
			if (!base.Visible)
			{
				ReleaseResources();
			}
		}




		/// <summary>
		/// Paints per text row. The first block tints profiled rows light yellow, and the second
		/// frames one method in red. It relies on AllLines being sorted, which
		/// loadDocumentFromSource does, because the first and last entries serve as bounds. Nothing
		/// is drawn before loading finishes, without a source, or when the number of profiled lines
		/// equals the number of editor lines.
		/// </summary>
		private void workarea_CustomDraw(object sender, VelneNo.Editor.CustomDrawEventArgs e)
		{
			if (!isLoaded)
				return;

			if (currentMethodSource == null || workarea.Lines == null)
				return;

			if (currentMethodSource.AllLines.Count == ((System.Collections.Generic.ICollection<string>)workarea.Lines).Count)
				return;

			// highlight the profiled lines
			if (e.DrawStage == (VelneNo.Editor.DrawStage)0
				&& (e.DrawState == (VelneNo.Editor.DrawState)2 || e.DrawState == (VelneNo.Editor.DrawState)256))
			{
				// ScreenToText returns a zero-based row; adding 1 below matches the one-based
				// numbers in AllLines.
				System.Drawing.Point position = workarea.ScreenToText(e.Rect.Left, e.Rect.Top);
				if (currentMethodSource != null && currentMethodSource.AllLines.Count > 0)
				{
					int firstLine = (int)currentMethodSource.AllLines[0];
					int lastLine = (int)currentMethodSource.AllLines[currentMethodSource.AllLines.Count - 1];
					int line = position.Y + 1;
					if (firstLine <= line && line <= lastLine)
					{
						foreach (int profiledLine in currentMethodSource.AllLines)
						{
							if (profiledLine == line)
							{
								e.Painter.BackColor = System.Drawing.Color.LightYellow;
								break;
							}
						}
					}
				}
			}

			// frame the method that holds the profiled lines
			if (e.DrawStage == (VelneNo.Editor.DrawStage)0 && e.DrawState == (VelneNo.Editor.DrawState)1)
			{
				// The break keeps it to at most one frame: the first method in tree order whose
				// outline range is visible and that holds a profiled line.
				foreach (VelneNo.Syntax.ISyntaxNode node in methodNodes)
				{
					VelneNo.Syntax.IOutlineRange range = ((VelneNo.Editor.ICollapsable)workarea.Outlining).GetOutlineRange(node.Range.StartPoint);
					if (range != null && range.Visible && containsProfiledLine(node))
					{
						drawRangeFrame(e.Painter, node.Range, System.Drawing.Color.Red);
						break;
					}
				}
			}
		} // workarea_CustomDraw




		private bool containsProfiledLine(VelneNo.Syntax.ISyntaxNode node)
		{
			if (currentMethodSource != null && currentMethodSource.AllLines.Count > 0)
			{
				int lastLine = (int)currentMethodSource.AllLines[currentMethodSource.AllLines.Count - 1];
				int firstLine = (int)currentMethodSource.AllLines[0];
				int startLine = 1 + node.Range.StartPoint.Y;
				int endLine = 1 + node.Range.EndPoint.Y;
				if (startLine > lastLine)
					return false;
				if (endLine < firstLine)
					return false;

				foreach (int line in currentMethodSource.AllLines)
				{
					if (startLine <= line && line <= endLine)
						return true;
				}
			}
			return false;
		}




		/// <summary>
		/// Linear scan that treats a compare result of zero as a hit; nodes are in tree order, so
		/// an outer method matches before the nodes nested in it.
		/// </summary>
		private bool isInsideSyntaxNode(System.Drawing.Point position)
		{
			foreach (VelneNo.Syntax.ISyntaxNode node in methodNodes)
			{
				if (rangeComparer.Compare(position, node.Range) == 0)
					return true;
			}
			return false;
		}




		/// <summary>
		/// Same scan as isInsideSyntaxNode, but it returns the first matching node, or null if none
		/// matches.
		/// </summary>
		private VelneNo.Syntax.ISyntaxNode findSyntaxNode(System.Drawing.Point position)
		{
			foreach (VelneNo.Syntax.ISyntaxNode node in methodNodes)
			{
				if (rangeComparer.Compare(position, node.Range) == 0)
					return node;
			}
			return null;
		}




		/// <summary>
		/// Converts the range ends to screen points and clamps them so they never lie left of the
		/// gutter edge. An EndPoint.X of int.MaxValue means the end of the line and maps to the
		/// client area's right edge. It draws the outline segments and closes back to the first
		/// point, then removes each segment's rectangle from the clip so that later painting does
		/// not cover the frame.
		/// </summary>
		private void drawRangeFrame(VelneNo.Common.IPainter painter, VelneNo.Common.IRange range, System.Drawing.Color color)
		{
			painter.ForeColor = color;
			int left = workarea.Gutter.Rect.Width + 1;
			int height = painter.FontHeight;
			System.Drawing.Point start = workarea.TextToScreen(range.StartPoint.X, range.StartPoint.Y);
			System.Drawing.Point end = workarea.TextToScreen(range.EndPoint.X, range.EndPoint.Y);
			start.X = Math.Max(start.X, left - 1);
			end.X = Math.Max(end.X, left - 1);
			if (range.EndPoint.X == int.MaxValue)
			{
				end.X = workarea.ClientRect.Right - 1;
			}

			System.Drawing.Point[] points = getRangeOutline(start, end, height);
			for (int i = 0; i < points.Length; i++)
			{
				if (i < points.Length - 1)
				{
					// Each segment is drawn from its smaller to its larger coordinates, whichever
					// of the two points comes first.
					if (points[i].X <= points[i + 1].X && points[i].Y <= points[i + 1].Y)
						painter.DrawLine(points[i].X, points[i].Y, points[i + 1].X, points[i + 1].Y);
					else
						painter.DrawLine(points[i + 1].X, points[i + 1].Y, points[i].X, points[i].Y);
				}
				else
				{
					painter.DrawLine(points[0].X, points[0].Y, points[i].X, points[i].Y);
				}
			}

			for (int i = 0; i < points.Length; i++)
			{
				System.Drawing.Rectangle rect;
				if (i < points.Length - 1)
				{
					// Width and height are at least 1, so horizontal and vertical segments still
					// exclude a strip one pixel wide.
					if (points[i].X <= points[i + 1].X && points[i].Y <= points[i + 1].Y)
						rect = new System.Drawing.Rectangle(points[i].X, points[i].Y, Math.Max(1, points[i + 1].X - points[i].X), Math.Max(1, points[i + 1].Y - points[i].Y));
					else
						rect = new System.Drawing.Rectangle(points[i + 1].X, points[i + 1].Y, Math.Max(1, points[i].X - points[i + 1].X), Math.Max(1, points[i].Y - points[i + 1].Y));
				}
				else
				{
					rect = new System.Drawing.Rectangle(points[0].X, points[0].Y, Math.Max(1, points[i].X - points[0].X), Math.Max(1, points[i].Y - points[0].Y));
				}
				painter.ExcludeClipRect(rect);
			}
		} // drawRangeFrame




		/// <summary>
		/// One row gives a 4-point box: start, end, and both points moved down by one line height.
		/// Several rows give an 8-point outline that runs along the right edge and returns along
		/// the gutter. Example: start (100,40), end (60,80), height 16, gutter 30, right 500 give
		/// (100,40), (500,40), (500,80), (60,80), (60,96), (30,96), (30,56), (100,56).
		/// </summary>
		private System.Drawing.Point[] getRangeOutline(System.Drawing.Point start, System.Drawing.Point end, int height)
		{
			int right = workarea.ClientRect.Right - 1;
			int left = workarea.Gutter.Rect.Width;
			bool singleLine = start.Y == end.Y;
			System.Drawing.Point[] points = singleLine ? new System.Drawing.Point[4] : new System.Drawing.Point[8];
			for (int i = 0; i < points.Length; i++)
			{
				switch (i)
				{
					case 0:
						points[i] = start;
						break;
					case 1:
						points[i] = singleLine ? end : new System.Drawing.Point(right, start.Y);
						break;
					case 2:
						points[i] = singleLine ? new System.Drawing.Point(end.X, end.Y + height) : new System.Drawing.Point(right, end.Y);
						break;
					case 3:
						points[i] = singleLine ? new System.Drawing.Point(start.X, start.Y + height) : end;
						break;
					case 4:
						points[i] = new System.Drawing.Point(end.X, end.Y + height);
						break;
					case 5:
						points[i] = new System.Drawing.Point(left, end.Y + height);
						break;
					case 6:
						points[i] = new System.Drawing.Point(left, start.Y + height);
						break;
					case 7:
						points[i] = new System.Drawing.Point(start.X, start.Y + height);
						break;
				}
			}
			return points;
		} // getRangeOutline




		/// <summary>
		/// The message holds the exception text and stack trace and is traced before it is shown;
		/// the finally block exits the application even if showing the box throws.
		/// </summary>
		private static void MyHandler(object sender, UnhandledExceptionEventArgs args)
		{
			try
			{
				Exception exp = (Exception)args.ExceptionObject;
				string message = string.Format(StringPool.GetString(73234), exp.Message + exp.StackTrace);
				Trace.WriteLine(message);
				MessageBox.Show(message, StringPool.GetString(73482), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				Application.Exit();
			}
		}




		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				isClosing = true;
			}
			catch
			{
			}
			base.OnClosing(e);
		}




		/// <summary>
		/// Polls up to 100 times with a 100 ms sleep, about ten seconds at most, and stops early
		/// when the loop condition holds. It then runs updateVisualStudioButton on the UI thread
		/// through Invoke and ignores any failure there.
		/// </summary>
		private void waitAndUpdateVisualStudioButton()
		{
			for (int i = 0; i < 100; i++)
			{
				if (!base.Created || isClosing)
					break;
				System.Threading.Thread.Sleep(100);
			}

			if (isClosing)
				return;

			try
			{
				base.Invoke(new System.EventHandler(updateVisualStudioButton));
			}
			catch (Exception)
			{
			}
		}




		/// <summary>
		/// Tries the pooled ProgID first and then a formatted ProgID for versions 11 down to 8,
		/// keeping the first DTE found.
		/// </summary>
		private static void registerDTE()
		{
			myDTE = getDTEObject(StringPool.GetString(73545));
			if (myDTE == null)
			{
				for (int version = 11; version >= 8; version--)
				{
					myDTE = getDTEObject(string.Format(StringPool.GetString(73578), version));
					if (myDTE != null)
						break;
				}
			}
		} // registerDTE




		/// <summary>
		/// Does nothing until a DTE exists; afterwards the goto menu item shows the icon and
		/// visualStudioAvailable lets loaded sources enable the goto commands.
		/// </summary>
		private void updateVisualStudioButton(object sender, System.EventArgs e)
		{
			if (myDTE != null)
			{
				Icon icon = getVisualStudioIcon();
				gotoFileLineToolStripMenuItem.Image = System.Drawing.Bitmap.FromHicon(icon.Handle);
				gotoFileLineToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
				visualStudioAvailable = true;
			}
		}




		private void mainMenu_Opening(object sender, CancelEventArgs e)
		{
			// Without a stored search string, Next and Previous stay disabled for this opening of
			// the menu.
			if (searchEventArguments._searchstring == null)
			{
				nextToolStripMenuItem.Enabled = false;
				previousToolStripMenuItem.Enabled = false;
				return;
			}

			nextToolStripMenuItem.Enabled = true;
			previousToolStripMenuItem.Enabled = true;
		}




		/// <summary>
		/// Resets the node lists and builds a fresh search window over the functions of all
		/// threads, with Mark All and Find All turned off.
		/// </summary>
		public void SetOutputData(Pelreza.SpeedTrace.TraceProcessing.AnalyzedData data, bool doEverything)
		{
			methodNodes = new ArrayList();
			nodeRanges = new ArrayList();
			searchWindow = new SearchWindow(this, data.FunctionsAllThreads, StringPool.GetString(73623));
			searchWindow.SetMarkAllEnabled(false);
			searchWindow.SetFindAllEnabled(false);
		}




		/// <summary>
		/// Loads the given method without resolve dialogs; a missing file is reported with its
		/// name, and any other error goes to FormMain.HandleException.
		/// </summary>
		public MemberFunctionInfo Method
		{
			set
			{
				try
				{
					loadSourcesOfMethod(value, false);
				}
				catch (FileNotFoundException exp)
				{
					string message = string.Format(StringPool.GetString(73642), exp.FileName, exp.ToString());
					DialogResult result = MessageBox.Show(this, message, StringPool.GetString(73713), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				catch (Exception exp)
				{
					FormMain.HandleException(exp);
				}
			}
		}




		/// <summary>
		/// Loads the source of the given method in a background thread.
		/// </summary>
		private void loadSourcesOfMethod(MemberFunctionInfo info, bool reloadPDB)
		{
			// Enabled first and turned off again only if the module cannot be found below.
			toolStripButtonShowOriginalSource.Enabled = true;
			lastMFI = info;
			if (base.IsHidden)
				return;

			// The toggle state is read here on the UI thread and handed to the worker, so the
			// worker does not read the control itself.
			bool useDecompile = toolStripButtonShowOriginalSource.Checked;
			try
			{
				if (!string.IsNullOrEmpty(info.ModulePath))
				{
					string modulePath = info.ModulePath;
					if (!File.Exists(modulePath))
					{
						// With reloadPDB false only folder substitutions are tried; with true the
						// user may be asked for the module. On failure the view is cleared, but
						// the worker below is still started.
						modulePath = resolveModuleName(modulePath, reloadPDB);
						if (!File.Exists(modulePath))
						{
							toolStripButtonShowOriginalSource.Enabled = false;
							loadSourceFailed();
						}
						else
						{
							info.ModulePath = modulePath;
							toolStripButtonShowOriginalSource.Enabled = true;
						}
					}
				}

				// The worker runs in STA mode because resolveCallback can show forms and an
				// OpenFileDialog from it; any exception in this method is swallowed.
				System.Threading.Thread thread = new System.Threading.Thread(() => fetchSourcesOfMethod(info, reloadPDB, useDecompile));
				thread.SetApartmentState(System.Threading.ApartmentState.STA);
				thread.Start();
			}
			catch
			{
			}
		} // loadSourcesOfMethod




		/// <summary>
		/// Runs on the worker thread and gathers the MethodSource in the order described by the
		/// comments below. The result, null or not, goes to showMethodSource on the UI thread; any
		/// exception that escapes leaves the view as it was.
		/// </summary>
		private void fetchSourcesOfMethod(MemberFunctionInfo info, bool reloadPDB, bool useDecompile)
		{
			try
			{
				FunctionInfo myFunctionInfo
					= new FunctionInfo(info);

				this.lastMethodSourceContext = new MethodSourceContext(null, myFunctionInfo, 0L);
				this.currentMethodSource = null;
				MethodSource ms = null;

				// track whether the code changed
				bool codeChanged = false;

				string modulePath = info.ModulePath;

				bool ok = !string.IsNullOrEmpty(modulePath);
				if (ok)
				{
					string tmp = info.ModulePath;

					if (DecompilerObject != null)
					{
						if (!loadStoredSourceFile(tmp, false, null))
						{
							MethodSourceManager3.Create(
								tmp, reloadPDB, resolveCallback
							);
						} // if
					} // if
					else
					{
						MethodSourceManager3.Create(
							tmp, reloadPDB, resolveCallback
						);
					} // else

					// Namespace and class are joined with a pooled separator string.
					string _class = info.Namespace + StringPool.GetString(6856) + info.ClassName;

					string _c = tmp;
					int _m = info.MetadataToken;
					string _t = _class;
					string _f = info.FunctionName;
					// Any difference from the original token marks the assembly as changed for the
					// balloon shown later.
					uint newMetaDataToken = removeGenericPart(_c, _m, _t, _f);

					if (newMetaDataToken != info.MetadataToken)
						codeChanged = true;

					if (DecompilerObject != null)
					{
						try
						{
							ms = getStoredSource(tmp, newMetaDataToken);
						} // try
						catch (OperationCanceledException)
						{
							return;
						} // catch
						catch
						{
							if (loadStoredSourceFile(tmp, true, null))
							{
								ms = getStoredSource(tmp, newMetaDataToken);
							} // if
						} // catch
					} // if

					if (ms == null)
					{
						// Fallback when there is still no source: the manager is created with the
						// resolve callback, and on failure it is created again with reloadPDB true
						// and no callback; a second failure reaches the outer catch.
						MethodSourceManager3.Create(tmp, reloadPDB, resolveCallback);

						try
						{
							ms = MethodSourceManager3.GetMethodSource(tmp, newMetaDataToken);
						} // try
						catch
						{
							MethodSourceManager3.Create(tmp, true, null);
							ms = MethodSourceManager3.GetMethodSource(tmp, newMetaDataToken);
						} // catch
					} // if
				} // if

				if (ms != null && useDecompile)
				{
					string sourceFilename = ms.SourceFileName;
					if (!File.Exists(sourceFilename))
						ms = null;
				} // if

				showMethodSource(
					info,
					reloadPDB,
					useDecompile,
					ms,
					codeChanged
					);
			} // try
			catch
			{
			} // catch
		} // fetchSourcesOfMethod

		/// <summary>
		/// Matches showMethodSource's signature so the worker can marshal the call through Invoke.
		/// </summary>
		private delegate void LoadMethodSourceDelegate(MemberFunctionInfo info, bool reloadPDB, bool useDecompile, MethodSource src, bool showAssemblyChanged);
		private void showMethodSource(MemberFunctionInfo info, bool reloadPDB, bool useDecompile, MethodSource src, bool assemblyChanged)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(
					new LoadMethodSourceDelegate(showMethodSource),
					new object[] { info, reloadPDB, useDecompile, src, assemblyChanged }
				);
				return;
			}


			try
			{
				if (src == null)
				{
					if (!useDecompile)
					{
						loadSourceFailed();
						return;
					}

					if (DecompilerObject == null)
					{
						loadSourceFailed();
						return;
					}

					// decompile the function and show the result to the user
					string _class = info.Namespace + StringPool.GetString(6856) + info.ClassName;

					uint metaDataToken = removeGenericPart(info.ModulePath, info.MetadataToken, _class, info.FunctionName);
					if (metaDataToken != info.MetadataToken)
						assemblyChanged = true;

					string _c = info.ModulePath;
					int _m = (int)metaDataToken;
					string _t = _class;
					string _f = info.FunctionName;
					string _p = info.ParameterAsShortString;
					string _l = languageComboBox.Text;
					string decompCode = decompileMethod(_c, _m, _t, _f, _p, _l);

					if (decompCode == null)
					{
						loadSourceFailed();
						return;
					} // if

					src = new DecompiledMethodSource(decompCode);
					src.SourceFileName = info.AsDisplayText + StringPool.GetString(73113);
					reloadPDB = false;
				} // if

				currentMethodSource = src;
				loadDocumentFromSource(currentMethodSource, reloadPDB);

				if (assemblyChanged)
				{
					showAssemblyChanged();
				} // if
			} // try
			catch (Exception exp)
			{
				Trace.WriteLine(exp.ToString());
			} // catch
		} // showMethodSource




		/// <summary>
		/// Warning balloon at this control's top-left corner, shown for 1000 ms.
		/// </summary>
		private void showAssemblyChanged()
		{
			toolTip.IsBalloon = true;
			toolTip.ToolTipTitle = StringPool.GetString(73782);
			toolTip.ToolTipIcon = ToolTipIcon.Warning;
			toolTip.Show(
				StringPool.GetString(73797)
				, this
				, 0
				, 0
				, 1000
				);
		} // showAssemblyChanged




		private string decompileMethod(string modulePath, int metaDataToken, string _class, string common, string _function, string language)
		{
			if (DecompilerObject != null)
			{
				if (!File.Exists(modulePath))
				{
					modulePath = resolveModuleName(modulePath, true);
				}
				object[] parameters = new object[] {
												   modulePath,
												   metaDataToken,
												   _class, 
												   common,
												   _function,
												   language
											   };
				Object returnValue = _decompilerType.InvokeMember(
					@"DecompileMethod", 
					BindingFlags.InvokeMethod, 
					null, 
					DecompilerObject, 
					parameters
					);
				
				if (returnValue == null)
					return null;

				return returnValue.ToString();
			} // if

			return null;
		}




		static private void registerPath(string registration, string arguments, string workingDirectory)
		{
			ProcessStartInfo psi = new ProcessStartInfo();

			// Runs hidden, without the shell, and with profiling disabled for the child process.
			psi.Arguments = arguments;
			psi.WorkingDirectory = workingDirectory;
			psi.FileName = registration;
			psi.UseShellExecute = false;
			psi.CreateNoWindow = true;

			// do not profile ourselves
			Pelreza.Common.Utility.DisableProfiling(psi);

			try
			{
				// Waits at most 5000 ms; the exit result is not used, and failures to start are
				// only traced.
				bool exited = Process.Start(psi).WaitForExit(5000);
			}
			catch (Exception exp)
			{
				Trace.WriteLine(exp.ToString());
			}
		}




		private uint removeGenericPart(string modulePath, int metaDataToken, string _class, string _function)
		{
			uint newMetaDataToken = 0;
			try
			{
				newMetaDataToken = Convert.ToUInt32(metaDataToken);

				if (DecompilerObject != null)
				{
					object[] parameters = new object[] {
														   modulePath,
														   metaDataToken,
														   _class, 
														   _function
													   };
					Object returnValue = _decompilerType.InvokeMember(@"RemoveGenericPart"
						, BindingFlags.InvokeMethod, null, DecompilerObject, parameters);
					if (returnValue == null)
						return newMetaDataToken;

					return Convert.ToUInt32(returnValue);
				} // if
				else
					return newMetaDataToken;
			} // try
			catch
			{
				return newMetaDataToken;
			} // catch
		} // removeGenericPart




		private bool loadStoredSourceFile(string modulePath, bool useDecompile, SourceNotFoundDelegate sourceResolverCallback)
		{
			try
			{
				if (DecompilerObject != null)
				{
					object[] parameters = new object[3] {
														   modulePath,
														   useDecompile,
														   sourceResolverCallback}; 

					return (bool)_decompilerType.InvokeMember(
						@"LoadStoredSourceFileV4"
						, BindingFlags.InvokeMethod
						, null
						, DecompilerObject
						, parameters
						);
				} // if
				else
					return false;
			} // try
			catch
			{
				return false;
			} // catch
		} // loadStoredSourceFile




		private void releaseStoredSources()
		{
			try
			{
				if (DecompilerObject != null)
				{
					object[] parameters = new object[0];
					object returnValue = _decompilerType.InvokeMember(
						@"ReleaseStoredSources"
						, BindingFlags.InvokeMethod
						, null
						, DecompilerObject
						, parameters
						);
				} // if
			} // try
			catch
			{
				// nothing, but program continues
			} // catch
		} // releaseStoredSources




		/// <summary>
		/// Late-bound GetStoredSource; a result that is not a MethodSource becomes null through the
		/// as cast. InvalidComObjectException is rethrown, also when InvokeMember wraps it as the
		/// inner exception, so callers can react to a dead COM object; every other failure gives
		/// null.
		/// </summary>
		private MethodSource getStoredSource(string modulePath, uint metaDataToken)
		{
			MethodSource ministry_of_funny_walks = null;
			try
			{
				if (DecompilerObject != null)
				{
					object[] parameters
						= new object[]{ 
										  modulePath
										  , metaDataToken
									  }; 
					Object code = _decompilerType.InvokeMember(
						@"GetStoredSource"
						, BindingFlags.InvokeMethod
						, null
						, DecompilerObject
						, parameters
						);
					if (code == null)
						return ministry_of_funny_walks;

					return code as MethodSource;
				} // if
				else
					return ministry_of_funny_walks;
			} // try
			catch (System.Runtime.InteropServices.InvalidComObjectException)
			{
				throw;
			} // catch
			catch (Exception exp)
			{
				if (exp.InnerException is System.Runtime.InteropServices.InvalidComObjectException)
					throw exp.InnerException;

				return ministry_of_funny_walks;
			}
		} // getStoredSource




		/// <summary>
		/// Puts the view into the empty state: default tab title, no file or source, wait cursor
		/// ended, empty editor, navigation locked and resolve enabled.
		/// </summary>
		private void loadSourceFailed()
		{
			base.TabText = StringPool.GetString(73140);
			currentFileName = null;
			currentMethodSource = null;
			Pelreza.Common.Utility.EndWait(this);
			displaySource(null, null);

			unLockButtonInterface(true);
			toolStripButtonResolve
				.Enabled = true;

			showOriginalSource = false;
		} // loadSourceFailed




		/// <summary>
		/// True disables goto, search, next, previous and both copy items and enables both resolve
		/// items; false does the reverse.
		/// </summary>
		private void unLockButtonInterface(bool lockButtons)
		{
			toolStripButtonGotoStmt
				.Enabled = !lockButtons;

			gotoFileLineToolStripMenuItem
				.Enabled = !lockButtons;

			nextToolStripMenuItem
				.Enabled = !lockButtons;

			previousToolStripMenuItem
				.Enabled = !lockButtons;

			findToolStripMenuItem1
				.Enabled = !lockButtons;

			toolStripButtonSearch
				.Enabled = !lockButtons;

			copyFileNameToolStripMenuItem
				.Enabled = !lockButtons;

			copyToolStripMenuItem
				.Enabled = !lockButtons;

			toolStripButtonResolve
				.Enabled = lockButtons;

			resolveToolStripMenuItem
				.Enabled = lockButtons;
		} // unLockButtonInterface




		/// <summary>
		/// Callback for the source manager when debug information is missing. It returns the
		/// directory to search, or null to skip the module. Cancel throws
		/// OperationCanceledException, which ends fetchSourcesOfMethod without showing anything.
		/// Retry returns the folder of the module chosen in the form; otherwise a file dialog asks
		/// for the .pdb.
		/// </summary>
		private string resolveCallback(object sender, string moduleName, string reason)
		{
			toolStripButtonGotoStmt.Enabled = false;
			gotoFileLineToolStripMenuItem.Enabled = false;

			SourceLinkageDebugInfoResolveForm resolveForm = new SourceLinkageDebugInfoResolveForm(moduleName);
			resolveForm.StartPosition = FormStartPosition.CenterScreen;
			resolveForm.TopMost = true;
			DialogResult result = resolveForm.ShowDialog();
			if (result == DialogResult.Cancel)
				throw new OperationCanceledException("Load source");

			// Ignore this module
			if (result == DialogResult.Ignore)
				return null;

			if (result == DialogResult.Retry)
				return Pelreza.Common.Utility.GetDirectoryName(resolveForm.ModuleName);

			OpenFileDialog userResolveForm = new OpenFileDialog();
			userResolveForm.InitialDirectory = reason;
			// Example: a module "App.dll" proposes "App.pdb" as the file name.
			userResolveForm.FileName = Path.ChangeExtension(moduleName, @"pdb");
			userResolveForm.Title = string.Format(StringPool.GetString(74216), moduleName);
			userResolveForm.Filter = StringPool.GetString(74251);
			if (userResolveForm.ShowDialog() != DialogResult.OK)
				return null;

			return Pelreza.Common.Utility.GetDirectoryName(userResolveForm.FileName);
		} // resolveCallback




		/// <summary>
		/// Tries to find the module, first through the folder substitutions and then by asking the user.
		/// </summary>
		public string resolveModuleName(string moduleFullPath, bool force)
		{
			// Null or empty input is returned unchanged.
			if (string.IsNullOrEmpty(moduleFullPath))
				return moduleFullPath;

			string moduleName = Path.GetFileName(moduleFullPath);


			string innerPath = folderSubstitution1.TranslatePath(moduleFullPath);
			if (File.Exists(innerPath))
			{
				moduleFullPath = innerPath;
				return moduleFullPath;
			}

			// Without force only the folder substitution is tried, and the original path is
			// returned even if it does not exist.
			if (!force)
				return moduleFullPath;

			string originalDirectory = Path.GetDirectoryName(moduleFullPath);
			string fileName = moduleName;


			SourceLinkageModuleResolveForm resolveForm = new SourceLinkageModuleResolveForm(moduleFullPath);
			resolveForm.StartPosition = FormStartPosition.CenterScreen;
			resolveForm.TopMost = true;
			DialogResult result = resolveForm.ShowDialog();
			// Cancel in the form and declining the file dialog both throw, which ends the current
			// load; Ignore returns null.
			if (result == DialogResult.Cancel)
				throw new Exception("Load source");

			// Ignore this module
			if (result == DialogResult.Ignore)
				return null;

			string newDirectory = originalDirectory;
			if (result == DialogResult.Retry)
			{
				newDirectory = Pelreza.Common.Utility.GetDirectoryName(resolveForm.ModuleName);
				// Records a substitution from the old folder to the new one, so later paths under
				// the same root translate without asking.
				addNewSubstitution(originalDirectory, newDirectory);
				return resolveForm.ModuleName;
			} // resolved...


			OpenFileDialog userResolveForm = new OpenFileDialog();
			userResolveForm.InitialDirectory = Pelreza.Common.Utility.GetDirectoryName(originalDirectory);
			userResolveForm.FileName = fileName;
			userResolveForm.Title = string.Format(StringPool.GetString(74306), moduleName);
			userResolveForm.Filter = StringPool.GetString(74341);
			if (userResolveForm.ShowDialog() != DialogResult.OK)
			{
				loadSourceFailed();
				throw new Exception("Load source");
			}

			newDirectory = Pelreza.Common.Utility.GetDirectoryName(userResolveForm.FileName);
			addNewSubstitution(originalDirectory, newDirectory);
			return userResolveForm.FileName;
		} // resolveModuleName



		/// <summary>
		/// Asks the user for the location of a source file
		/// </summary>
		private string resolveSourceFileName(string reason, string moduleName)
		{
			// Same dialog sequence as resolveModuleName but for a source file; Cancel throws.
			SourceLinkageSourceCodeResolveForm resolveForm = new SourceLinkageSourceCodeResolveForm(moduleName);
			resolveForm.StartPosition = FormStartPosition.CenterScreen;
			resolveForm.TopMost = true;
			DialogResult result = resolveForm.ShowDialog();
			if (result == DialogResult.Cancel)
				throw new Exception("Load source");

			// Ignore this file
			if (result == DialogResult.Ignore)
				return System.IO.Path.Combine(reason, moduleName);

			string newDirectory = reason;
			if (result == DialogResult.Retry)
			{
				newDirectory = Pelreza.Common.Utility.GetDirectoryName(resolveForm.ModuleName);
				addNewSubstitution(reason, newDirectory);
				return resolveForm.ModuleName;
			} // resolved...


			OpenFileDialog userResolveForm = new OpenFileDialog();
			userResolveForm.InitialDirectory = Pelreza.Common.Utility.GetDirectoryName(reason);
			userResolveForm.FileName = moduleName;
			userResolveForm.Title = string.Format(StringPool.GetString(74462), moduleName);
			userResolveForm.Filter = StringPool.GetString(74497);
			if (userResolveForm.ShowDialog() != DialogResult.OK)
			{
				loadSourceFailed();
				throw new Exception("Load source");
			}

			newDirectory = Pelreza.Common.Utility.GetDirectoryName(userResolveForm.FileName);
			addNewSubstitution(reason, newDirectory);
			return userResolveForm.FileName;
		} // resolveSourceFileName

		/// <summary>
		/// Adds a folder substitution from the differing prefixes of the two paths, after dropping
		/// the trailing folders they share. Example: "D:\Build\src\app" and "C:\Work\src\app"
		/// become "d:\build\" and "c:\work\". Paths that differ only in case or trailing separators
		/// add nothing.
		/// </summary>
		private void addNewSubstitution(string reason, string newDirectory)
		{
			FolderSubstitutionEntry fse = new FolderSubstitutionEntry();

			//check variables
			reason = reason.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
			// Normalizes to the primary separator so that character comparison from the end sees
			// "/" and "\" as the same.
			newDirectory = newDirectory.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

			// remove any overflowing slashes
			reason = reason.TrimEnd().Trim(Path.DirectorySeparatorChar).ToLower();
			// Trim removes separators at both ends; lowercasing makes the comparison ignore case,
			// and the stored entry is lowercase as well.
			newDirectory = newDirectory.TrimEnd().Trim(Path.DirectorySeparatorChar).ToLower();

			// calculate difference
			int reasonEnd = reason.Length - 1;
			int newDirectoryEnd = newDirectory.Length - 1;
			int resolveDiff = reason.Length;
			int newDirectoryDiff = newDirectory.Length;
			// Walks both strings backwards while the characters match and remembers the last
			// separator reached, so the cut falls on a folder boundary. It stops at index 0 of
			// either string.
			while (reason[reasonEnd] == newDirectory[newDirectoryEnd])
			{
				if (reason[reasonEnd] == Path.DirectorySeparatorChar)
				{
					resolveDiff = reasonEnd;
					newDirectoryDiff = newDirectoryEnd;
				} // if

				--reasonEnd;
				--newDirectoryEnd;

				// start of path
				if (reasonEnd == 0 || newDirectoryEnd == 0)
					break;
			} // while

			// truncate common end
			reason = reason.Substring(0, resolveDiff);
			// Keeps everything before the last common separator; if no common separator was found,
			// the whole strings stay.
			newDirectory = newDirectory.Substring(0, newDirectoryDiff);

			// test if differences are left
			if (reason == newDirectory)
				return;

			// terminate with a slash
			if (!reason.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				// A one-character prefix such as "c" is treated as a drive letter and becomes
				// "c:\".
				if (reason.Length == 1)
					reason += Path.VolumeSeparatorChar.ToString();
				reason += Path.DirectorySeparatorChar.ToString();
			}

			if (!newDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				if (newDirectory.Length == 1)
					newDirectory += Path.VolumeSeparatorChar.ToString();
				newDirectory += Path.DirectorySeparatorChar.ToString();
			}

			// set results
			fse.Source = reason;
			fse.Destination = newDirectory;

			folderSubstitution1.AddItem(fse);
		}


		/// <summary>
		/// Reads the file only when it differs from the one shown or the editor is empty; otherwise
		/// the cached text is shown again. Sources that supply their own text skip the file read,
		/// the goto enabling and the timestamp check. With allowResolve false a read failure clears
		/// the view; with true the user is asked, and a second failure returns with the view
		/// unchanged.
		/// </summary>
		private void loadDocumentFromSource(MethodSource ms, bool allowResolve)
		{
			toolTip.Hide(this);
			base.TabText = StringPool.GetString(74683) + ms.SourceFileName;

			string evilContent = null;
			if (currentFileName != ms.SourceFileName || workarea.Source == null)
			{
				try
				{
					evilContent = ms.Source;
				} // try
				catch
				{
					// The source got lost - file deleted?
				} // catch

				if (evilContent == null)
				{
					// the file might already be resolved
					ms.SourceFileName = folderSubstitution1.TranslatePath(ms.SourceFileName);

					string rootDir = Pelreza.Common.Utility.GetDirectoryName(ms.SourceFileName);
					try
					{
						ms.SourceFileName = folderSubstitution1.TranslatePath(ms.SourceFileName);
						// Encoding.Default is the system's default code page on the .NET
						// Framework, so files are read without UTF-8 detection.
						StreamReader tr = new StreamReader(ms.SourceFileName, System.Text.Encoding.Default);
						evilContent = tr.ReadToEnd();
						tr.Close();
					}
					catch (Exception)
					{
						if (!allowResolve)
						{
							loadSourceFailed();
							showOriginalSource = false;
							return;
						} // if

						try
						{
							ms.SourceFileName = resolveSourceFileName(rootDir, ms.SourceFileName);
							StreamReader tr = File.OpenText(ms.SourceFileName);
							evilContent = tr.ReadToEnd();
							tr.Close();
						} // try
						catch
						{
							return;
						} // second catch
					} // catch

					if (visualStudioAvailable)
					{
						toolStripButtonGotoStmt.Enabled = true;
						gotoFileLineToolStripMenuItem.Enabled = true;
					} // if

					// warn if the source file is newer than the module
					System.DateTime time = new System.IO.FileInfo(ms.SourceFileName).LastWriteTimeUtc;
					// Compares the last write times of the source file and the module and warns
					// with a balloon when the source is newer.
					System.DateTime asTime = new System.IO.FileInfo(ms.ModulePath).LastWriteTimeUtc;

					if (time > asTime)
					{
						toolTip.IsBalloon = true;
						toolTip.ToolTipTitle = StringPool.GetString(73782);
						toolTip.ToolTipIcon = ToolTipIcon.Warning;
						toolTip.Show(
							StringPool.GetString(74700)
							, this
							, 0
							, 0
							, 1000
							);
					} // if
				} // evilContent == null
				// Recorded before display so that the next load of the same file takes the cached
				// branch.
				currentFileName = ms.SourceFileName;

				// update source window
				methodNodes.Clear();
				nodeRanges.Clear();
				// Cleared first so the node lists and the editor do not keep data from the
				// previous document during the reparse.
				workarea.Source = null;
				displaySource(ms, evilContent);

				myDataContent = evilContent;
			} // if
			else
			{
				displaySource(ms, myDataContent);
			}

			// update state of buttons
			unLockButtonInterface(false);
			// Sorted in place so the draw code can use the first and last entries as bounds.
			ms.AllLines.Sort();
		} // loadDocumentFromSource




		private void initializeDocking()
		{
			// Allows every dock area and floating; the view opens docked at the bottom.
			base.DockAreas = DockAreas.Float | DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
			base.ShowHint = DockState.DockBottom;
		} // initializeDocking




		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
				// The tooltip is created in the constructor outside components, so it is disposed
				// separately.
				toolTip.Dispose();
			}
			base.Dispose(disposing);
		}




		/// <summary>
		/// Builds the toolbar, the context menu, the editor and the parser; initializeEditor later
		/// replaces several editor and parser settings made here. The goto button and menu item
		/// share a handler, as do both resolve items, and the goto, resolve, search and copy
		/// buttons start disabled.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SourceView));
			Infralution.Controls.VirtualTree.ObjectCellBinding solidCellBinding = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			Infralution.Controls.VirtualTree.ObjectCellBinding textCellBinding = new Infralution.Controls.VirtualTree.ObjectCellBinding();
			this.solidColumn = new Infralution.Controls.VirtualTree.Column();
			this.textColumn = new Infralution.Controls.VirtualTree.Column();
			this.mainMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.gotoFileLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.resolveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.folderSubstitutionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.findToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.nextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.previousToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyFileNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMain = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonGotoStmt = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonResolve = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonShowOriginalSource = new System.Windows.Forms.ToolStripButton();
			this.languageComboBox = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonSearch = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonCopy = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.solidLineBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.workarea = new VelneNo.Editor.SyntaxEdit(this.components);
			this.csParser = new VelneNo.Syntax.Parsers.CsParser();
			this.mainMenu.SuspendLayout();
			this.toolStripMain.SuspendLayout();
			this.SuspendLayout();

			// solid
			this.solidColumn.Caption = StringPool.GetString(70016);
			this.solidColumn.CellStyle.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.solidColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.solidColumn.Name = "solidColumn";
			this.solidColumn.Pinned = true;
			this.solidColumn.Sortable = false;
			this.solidColumn.Width = 60;

			// text
			this.textColumn.AutoSizePolicy = (Infralution.Controls.VirtualTree.ColumnAutoSizePolicy)1;
			this.textColumn.Caption = null;
			this.textColumn.CellStyle.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textColumn.Name = "textColumn";
			this.textColumn.Sortable = false;
			this.textColumn.Width = 900;

			// mainMenu
			this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.gotoFileLineToolStripMenuItem,
				this.toolStripMenuItem2,
				this.resolveToolStripMenuItem,
				this.folderSubstitutionToolStripMenuItem,
				this.toolStripMenuItem6,
				this.findToolStripMenuItem1,
				this.nextToolStripMenuItem,
				this.previousToolStripMenuItem,
				this.toolStripSeparator12,
				this.copyToolStripMenuItem,
				this.copyFileNameToolStripMenuItem});
			this.mainMenu.Name = "mainMenu";
			this.mainMenu.Size = new System.Drawing.Size(265, 198);
			this.mainMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);

			// gotoFileLineToolStripMenuItem
			this.gotoFileLineToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(74842))));
			this.gotoFileLineToolStripMenuItem.Name = StringPool.GetString(74925);
			this.gotoFileLineToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
			this.gotoFileLineToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
			this.gotoFileLineToolStripMenuItem.Text = StringPool.GetString(74996);
			this.gotoFileLineToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonGoto_Click);

			// toolStripMenuItem2
			this.toolStripMenuItem2.Name = StringPool.GetString(2034);
			this.toolStripMenuItem2.Size = new System.Drawing.Size(261, 6);

			// resolveToolStripMenuItem
			this.resolveToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(75065))));
			this.resolveToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
			this.resolveToolStripMenuItem.Name = StringPool.GetString(75138);
			this.resolveToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
			this.resolveToolStripMenuItem.Text = StringPool.GetString(75199);
			this.resolveToolStripMenuItem.Click += new System.EventHandler(this.resolveButton_Click);

			// folderSubstitutionToolStripMenuItem
			this.folderSubstitutionToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(75230))));
			this.folderSubstitutionToolStripMenuItem.Name = StringPool.GetString(75311);
			this.folderSubstitutionToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.folderSubstitutionToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
			this.folderSubstitutionToolStripMenuItem.Text = StringPool.GetString(75380);
			this.folderSubstitutionToolStripMenuItem.Click += new System.EventHandler(this.folderSubstitutionToolStripMenuItem_Click);

			// toolStripMenuItem6
			this.toolStripMenuItem6.Name = StringPool.GetString(2584);
			this.toolStripMenuItem6.Size = new System.Drawing.Size(261, 6);

			// findToolStripMenuItem1
			this.findToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(75421))));
			this.findToolStripMenuItem1.Name = StringPool.GetString(66818);
			this.findToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
			this.findToolStripMenuItem1.Size = new System.Drawing.Size(264, 22);
			this.findToolStripMenuItem1.Text = StringPool.GetString(75476);
			this.findToolStripMenuItem1.Click += new System.EventHandler(this.toolStripButtonSearch_Click);

			// nextToolStripMenuItem
			this.nextToolStripMenuItem.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.FindNext;
			this.nextToolStripMenuItem.Name = StringPool.GetString(66861);
			this.nextToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
			this.nextToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
			this.nextToolStripMenuItem.Text = StringPool.GetString(48270);
			this.nextToolStripMenuItem.Click += new System.EventHandler(this.nextToolStripMenuItem_Click);

			// previousToolStripMenuItem
			this.previousToolStripMenuItem.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.FindPrevious;
			this.previousToolStripMenuItem.Name = StringPool.GetString(75487);
			this.previousToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F3)));
			this.previousToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
			this.previousToolStripMenuItem.Text = StringPool.GetString(48357);
			this.previousToolStripMenuItem.Click += new System.EventHandler(this.previousToolStripMenuItem_Click);

			// toolStripSeparator12
			this.toolStripSeparator12.Name = StringPool.GetString(4401);
			this.toolStripSeparator12.Size = new System.Drawing.Size(261, 6);

			// copyToolStripMenuItem
			this.copyToolStripMenuItem.Name = StringPool.GetString(75546);
			this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
			this.copyToolStripMenuItem.Text = StringPool.GetString(75607);
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonCopy_Click);

			// copyFileNameToolStripMenuItem
			this.copyFileNameToolStripMenuItem.Name = StringPool.GetString(75638);
			this.copyFileNameToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
			this.copyFileNameToolStripMenuItem.Text = StringPool.GetString(75697);
			this.copyFileNameToolStripMenuItem.Click += new System.EventHandler(this.copyFileNameToolStripMenuItem_Click);

			// toolStripMain
			this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripButtonGotoStmt,
				this.toolStripButtonResolve,
				this.toolStripSeparator1,
				this.toolStripButtonShowOriginalSource,
				this.languageComboBox,
				this.toolStripSeparator2,
				this.toolStripButtonSearch,
				this.toolStripSeparator3,
				this.toolStripButtonCopy,
				this.toolStripSeparator4,
				this.toolStripButtonHelp});
			this.toolStripMain.Location = new System.Drawing.Point(0, 0);
			this.toolStripMain.Name = "toolStripMain";
			this.toolStripMain.Size = new System.Drawing.Size(784, 25);
			this.toolStripMain.TabIndex = 1;
			this.toolStripMain.Text = "toolStripMain";

			// toolStripButtonGotoStmt
			this.toolStripButtonGotoStmt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonGotoStmt.Enabled = false;
			this.toolStripButtonGotoStmt.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(75742))));
			this.toolStripButtonGotoStmt.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonGotoStmt.Name = StringPool.GetString(75809);
			this.toolStripButtonGotoStmt.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonGotoStmt.Text = StringPool.GetString(75864);
			this.toolStripButtonGotoStmt.Click += new System.EventHandler(this.toolStripButtonGoto_Click);

			// toolStripButtonResolve
			this.toolStripButtonResolve.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonResolve.Enabled = false;
			this.toolStripButtonResolve.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(75907))));
			this.toolStripButtonResolve.ImageTransparentColor = System.Drawing.Color.White;
			this.toolStripButtonResolve.Name = StringPool.GetString(75972);
			this.toolStripButtonResolve.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonResolve.Text = StringPool.GetString(76025);
			this.toolStripButtonResolve.Click += new System.EventHandler(this.resolveButton_Click);

			// toolStripSeparator1
			this.toolStripSeparator1.Name = StringPool.GetString(3956);
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);

			// toolStripButtonShowOriginalSource
			this.toolStripButtonShowOriginalSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonShowOriginalSource.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(76054))));
			this.toolStripButtonShowOriginalSource.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonShowOriginalSource.Name = StringPool.GetString(76115);
			this.toolStripButtonShowOriginalSource.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonShowOriginalSource.Text = StringPool.GetString(76164);
			this.toolStripButtonShowOriginalSource.ToolTipText = StringPool.GetString(76183);
			this.toolStripButtonShowOriginalSource.Click += new System.EventHandler(this.toolStripButtonShowOriginalSource_Click);

			// languageComboBox
			this.languageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.languageComboBox.Enabled = false;
			this.languageComboBox.Items.AddRange(new object[] {
				"Visual Basic",
				"C#"});
			this.languageComboBox.Name = "languageComboBox";
			this.languageComboBox.Size = new System.Drawing.Size(75, 25);
			this.languageComboBox.ToolTipText = "The language for the Decompiler";
			this.languageComboBox.SelectedIndexChanged += new System.EventHandler(this.languageComboBox_SelectedIndexChanged);
			this.languageComboBox.TextChanged += new System.EventHandler(this.languageComboBox_TextChanged);

			// toolStripSeparator2
			this.toolStripSeparator2.Name = StringPool.GetString(3865);
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);

			// toolStripButtonSearch
			this.toolStripButtonSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSearch.Enabled = false;
			this.toolStripButtonSearch.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(76353))));
			this.toolStripButtonSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSearch.Name = StringPool.GetString(76416);
			this.toolStripButtonSearch.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonSearch.Text = StringPool.GetString(38296);
			this.toolStripButtonSearch.Click += new System.EventHandler(this.toolStripButtonSearch_Click);

			// toolStripSeparator3
			this.toolStripSeparator3.Name = StringPool.GetString(76467);
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			this.toolStripSeparator3.Click += new System.EventHandler(this.toolStripSeparator3_Click);

			// toolStripButtonCopy
			this.toolStripButtonCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonCopy.Enabled = false;
			this.toolStripButtonCopy.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(76504))));
			this.toolStripButtonCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonCopy.Name = StringPool.GetString(76555);
			this.toolStripButtonCopy.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonCopy.Text = StringPool.GetString(76594);
			this.toolStripButtonCopy.Click += new System.EventHandler(this.toolStripButtonCopy_Click);

			// toolStripSeparator4
			this.toolStripSeparator4.Name = StringPool.GetString(4146);
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);

			// toolStripButtonHelp
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonHelp.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.info1;
			this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.Color.White;
			this.toolStripButtonHelp.Name = StringPool.GetString(76605);
			this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonHelp.Text = StringPool.GetString(76664);
			this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);

			// set up binding between the columns and a Line object
			solidCellBinding.Column = this.solidColumn;
			solidCellBinding.Style.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			solidCellBinding.Style.BorderColor = System.Drawing.Color.Blue;
			textCellBinding.Column = this.textColumn;
			textCellBinding.Style.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			textCellBinding.Style.ForeColor = System.Drawing.Color.Blue;
			int num76 = this.solidLineBinding.CellBindings.Add(solidCellBinding);
			int num77 = this.solidLineBinding.CellBindings.Add(textCellBinding);
			this.solidLineBinding.Name = "solidLines";

			//
			// workarea
			//
			this.workarea.BackColor = System.Drawing.SystemColors.Window;
			this.workarea.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.workarea.Dock = System.Windows.Forms.DockStyle.Fill;
			this.workarea.Font = new System.Drawing.Font("Verdana", 10F);
			this.workarea.Location = new System.Drawing.Point(0, 25);
			this.workarea.Name = "workarea";
			this.workarea.Size = new System.Drawing.Size(784, 343);
			this.workarea.TabIndex = 2;
			this.workarea.Text = "";
			this.workarea.KeyDown += new System.Windows.Forms.KeyEventHandler(this.workarea_KeyDown);

			this.csParser.DefaultState = 0;
			this.csParser.Options = (VelneNo.Syntax.SyntaxOptions)3535;
			this.csParser.XmlScheme = resources.GetString(StringPool.GetString(76723));

			//
			// SourceView
			//
			this.AutoHidePortion = 0.33;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(784, 368);
			this.Controls.Add(this.workarea);
			this.Controls.Add(this.toolStripMain);
			this.HideOnClose = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(533))));
			this.Name = "SourceView";
			this.TabText = StringPool.GetString(47125);
			this.Load += new System.EventHandler(this.SourceView_Load);
			this.SizeChanged += new System.EventHandler(this.SourceView_SizeChanged);

			this.mainMenu.ResumeLayout(false);
			this.toolStripMain.ResumeLayout(false);
			this.toolStripMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Raised before the reload in resolveButton_Click.
		/// </summary>
		public event EventHandler ResolveClick;
		/// <summary>
		/// Reloads with resolve dialogs allowed: the method through the background loader when no
		/// original source is shown, otherwise the current document. When the file name still
		/// matches and the editor has text, the document path only shows the cached text again.
		/// </summary>
		private void resolveButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (ResolveClick != null)
					ResolveClick(sender, e);

				if (!showOriginalSource)
				{
					if (lastMFI != null)
						loadSourcesOfMethod(lastMFI, true);
				} // if
				else
				{
					if (currentMethodSource != null)
						loadDocumentFromSource(currentMethodSource, true);
				}
			}
			catch (Exception exp)
			{
				FormMain.HandleException(exp);
			}
		}


		/// <summary>
		/// Copies the file name of the source shown; errors go to FormMain.HandleException.
		/// </summary>
		private void copyFileNameToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (currentFileName == null)
				{
					Clipboard.SetText("");
				} // if
				else
				{
					Clipboard.SetText(currentFileName);
				} // else
			} // try
			catch (Exception exp)
			{
				FormMain.HandleException(exp);
			}
		}




		private void SourceView_SizeChanged(object sender, System.EventArgs e)
		{
		}




		/// <summary>
		/// Opens the editor's own search dialog; its result is not used.
		/// </summary>
		private void toolStripButtonSearch_Click(object sender, System.EventArgs e)
		{
			try
			{
				DialogResult found = workarea.DisplaySearchDialog();
			}
			catch (Exception exp)
			{
				FormMain.HandleException(exp);
			}
		}




		/// <summary>
		/// Stores the arguments so that F3 and Shift+F3 can repeat the search, then returns
		/// MarkNext's result; Next and Previous are enabled either way.
		/// </summary>
		public bool MarkFirst( SearchEventArgs e )
		{

			searchEventArguments = e;

			string searchStr = e._searchstring;
			if (! e._matchWholeWorldSearch)
			{
				searchStr = TraceView.WrapWithWildcards(searchStr);
			}


			bool res = this.MarkNext(e);
			if (res)
			{
				this.nextToolStripMenuItem.Enabled = true;
				this.previousToolStripMenuItem.Enabled = true;
				return res;
			}

			this.nextToolStripMenuItem.Enabled = true;
			this.previousToolStripMenuItem.Enabled = true;
			return res;
		}


		/// <summary>
		/// Stores the arguments for later Next presses.
		/// </summary>
		public bool MarkNext(SearchEventArgs e)
		{
			searchEventArguments = e;

			string searchStr = e._searchstring;
			bool do_match_case = e._caseSensitive;

			searchStr = TraceView.WrapWithWildcards(searchStr);

			if (! do_match_case)
				searchStr = searchStr.ToLower();

			return false;
		}




		public bool MarkPrevious(SearchEventArgs e)
		{
			searchEventArguments = e;

			string searchStr = e._searchstring;
			bool do_match_case = e._caseSensitive;

			searchStr = TraceView.WrapWithWildcards(searchStr);

			if (! do_match_case)
				searchStr = searchStr.ToLower();

			return false;
		}


		public void StoreRecentSettings(ArrayList recentSettings)
		{
		}

		/// <summary>
		/// Brings this view in front of sibling windows.
		/// </summary>
		public void BringTAToFront()
		{
			this.BringToFront();
		}




		/// <summary>
		/// When MarkNext reports no match, a not-found message is shown, owned by this view while
		/// the search window is visible and by the parent otherwise.
		/// </summary>
		private void nextToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (!MarkNext(searchEventArguments))
				{
					if (searchWindow.Visible)
					{
						DialogResult result = MessageBox.Show(this, string.Format(StringPool.GetString(48879), searchEventArguments._searchstring), StringPool.GetString(48974), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
					{
						DialogResult result = MessageBox.Show(base.Parent, string.Format(StringPool.GetString(48879), searchEventArguments._searchstring), StringPool.GetString(48974), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
			catch (Exception exp)
			{
				FormMain.HandleException(exp);
			}
		}




		/// <summary>
		/// Mirror of nextToolStripMenuItem_Click for the backward search.
		/// </summary>
		private void previousToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (!MarkPrevious(searchEventArguments))
				{
					if (searchWindow.Visible)
					{
						DialogResult result = MessageBox.Show(this, string.Format(StringPool.GetString(48879), searchEventArguments._searchstring), StringPool.GetString(48974), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
					{
						MessageBox.Show(base.Parent, string.Format(StringPool.GetString(48879), searchEventArguments._searchstring), StringPool.GetString(48974), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
			catch (Exception exp)
			{
				FormMain.HandleException(exp);
			}
		}




		/// <summary>
		/// Opens the current source file in Visual Studio at the first profiled line; an empty line
		/// list throws there, and that exception is swallowed.
		/// </summary>
		private void toolStripButtonGoto_Click(object sender, EventArgs e)
		{
			if (currentMethodSource == null)
			{
				return;
			}

			try
			{
				// open and select the current line in Visual Studio
				string fn = currentMethodSource.SourceFileName;
				int ln = 1;
				ln = (int)currentMethodSource.AllLines[0];
				openInVisualStudio(fn, ln);
				ReleaseResources();
			}
			catch (Exception)
			{
			}
		} // toolStripButtonGoto_Click




		/// <summary>
		/// DoEvents lets the wait cursor appear before the blocking COM calls; EndWait runs in
		/// finally, even if opening fails.
		/// </summary>
		private void openInVisualStudio(string fileName, int lineNumber)
		{
			Pelreza.Common.Utility.BeginWait(this);
			Application.DoEvents();
			try
			{
				ReleaseResources();
				gotoLineInVisualStudio(fileName, lineNumber);
			}
			finally
			{
				Pelreza.Common.Utility.EndWait(this);
			}
		} // openInVisualStudio




		/// <summary>
		/// Returns null if the resource cannot be loaded.
		/// </summary>
		private Icon getVisualStudioIcon()
		{
			try
			{
				return Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.VSIcon;
			}
			catch
			{
				return null;
			}
		}




		/// <summary>
		/// Gets a DTE if none is cached, then shows Visual Studio, gives the user control, opens
		/// the file with a pooled view kind and selects the target line. Errors while opening are
		/// ignored, and the DTE is returned even then.
		/// </summary>
		static private EnvDTE.DTE gotoLineInVisualStudio(string fileName, int lineNumber)
		{
			// register object if necessary
			if (myDTE == null)
				registerDTE();

			// give up?
			if (myDTE == null)
				return null;

			try
			{
				myDTE.Application.MainWindow.Visible = true;

				// give user control
				myDTE.UserControl = true;

				// open and select file
				EnvDTE.Window m;
				m = myDTE.Application.OpenFile(StringPool.GetString(76783), fileName);
				((EnvDTE.TextSelection)m.Selection).GotoLine(lineNumber, true);

				// and make this window active
				m.Activate();
			} // try
			catch
			{
				// ignore exceptions
			} // catch

			return myDTE;
		} // gotoLineInVisualStudio




		private static EnvDTE.DTE getDTEObject(string progID)
		{
			lock (_lockObject)
			{
				// The cached instance is dropped when the reference time is more than one second
				// old.
				if ((DateTime.Now - _timeStampDTE).TotalMilliseconds > 1000)
				{
					myDTE = null;
				} // if

				// might have been set as of now
				if (myDTE != null)
					return myDTE;

				object ddeObject = null;
				// Interaction.GetObject with no path attaches to an already running instance for
				// the ProgID; failure just means none is running.
				try
				{
					// try a running copy
					ddeObject = Microsoft.VisualBasic.Interaction.GetObject(null, progID);
				} // try
				catch
				{
					// do nothing, we have not got any instance running
				} // catch

				// Creating new instance
				if (ddeObject == null)
				{
					// An unknown ProgID returns null here, and myDTE stays null.
					Type comType = Type.GetTypeFromProgID(progID);
					if (comType == null)
						return null;

					ddeObject = Activator.CreateInstance(comType, true);
				} // if

				// The as cast yields null when the COM object is not a DTE.
				myDTE = ddeObject as EnvDTE.DTE;
			}// Lock

			return myDTE;
		} // getDTEObject




		/// <summary>
		/// Copies the selected text to the clipboard only when it is not empty; errors are ignored.
		/// </summary>
		private void toolStripButtonCopy_Click(object sender, System.EventArgs e)
		{
			try
			{
				string selectedText = workarea.Selection.SelectedText;
				if (selectedText.Length != 0)
				{
					Clipboard.SetText(selectedText.ToString());
				}
			} // try
			catch
			{
			}
		}




		/// <summary>
		/// Shows the folder substitution window docked at the bottom of the same dock panel if
		/// hidden, then activates it.
		/// </summary>
		private void folderSubstitutionToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (folderSubstitution1.IsHidden)
				{
					folderSubstitution1.Show(base.DockPanel, DockState.DockBottom);
				}
				folderSubstitution1.Activate();
			}
			catch (Exception exp)
			{
				FormMain.HandleException(exp);
			}
		}




		/// <summary>
		/// Applies fonts, brace highlighting, gutter options and one-based line numbers; setting
		/// isLoaded last turns on the reparse and draw handlers.
		/// </summary>
		private void SourceView_Load(object sender, System.EventArgs e)
		{
			VelneNo.Demo.Common.FontsHelper.SetModernFont(this);
			VelneNo.Demo.Common.FontsHelper.SetMonospaceFont(workarea);
			workarea.Braces.BracesOptions |= (VelneNo.Editor.TextSource.BracesOptions)1;
			workarea.Braces.BackColor = Color.Yellow;
			workarea.Gutter.Options |= (VelneNo.Editor.GutterOptions)1;
			workarea.Gutter.LineNumbersStart = 1;

			isLoaded = true;
		}




		private void displaySource(MethodSource ms, string content)
		{
			VelneNo.Syntax.Lexer.ILexer newLexer = csParser;
			workarea.Lexer = newLexer;
			if (ms is DecompiledMethodSource)
			{
				languageComboBox.Enabled = true;
				if (languageComboBox.Text == "C#")
				{
					newLexer = languageParser;
					workarea.Lexer = languageParser;
				} // if
			} // if
			else
			{
				languageComboBox.Enabled = false;
			} // else

			VelneNo.Editor.TextSource.TextSource myNewDataSource = new VelneNo.Editor.TextSource.TextSource();
			if (ms != null)
			{
				string stabam = ms.SourceFileName;
				myNewDataSource.FileName = stabam;
			}
			myNewDataSource.Text = content;
			myNewDataSource.Lexer = newLexer;

			workarea.SuspendLayout();
			this.isLoaded = false;
			workarea.Source = myNewDataSource;
			if (currentMethodSource != null)
			{
				if (currentMethodSource.AllLines.Count > 0)
				{
					int position = (int)currentMethodSource.AllLines[0] - 1;
					int sL = (int)currentMethodSource.AllLines[currentMethodSource.AllLines.Count - 1];

					System.Windows.Forms.Timer timer1 = new System.Windows.Forms.Timer();
					timer1.Interval = 10;
					// The timer stops itself on its first tick, so the block runs once per load.
					timer1.Tick += (s, a) =>
					{
						timer1.Stop();

						workarea.MoveTo(1, sL);
						workarea.MoveTo(1, position);
						this.isLoaded = true;

						workarea.ResumeLayout();
					};
					timer1.Start();
					return;
				}
			}

			workarea.ResumeLayout();
		}




		private void toolStripSeparator3_Click(object sender, EventArgs e)
		{
		}

		private void contextMenu_Opening(object sender, CancelEventArgs e)
		{
		}




		/// <summary>
		/// Checked is flipped by hand here. Turning the toggle on clears currentFileName so
		/// loadDocumentFromSource rereads instead of using the cached text, then replays the last
		/// load; turning it off does not reload.
		/// </summary>
		private void toolStripButtonShowOriginalSource_Click(object sender, System.EventArgs e)
		{
			try
			{
				toolStripButtonShowOriginalSource.Checked = !toolStripButtonShowOriginalSource.Checked;
				languageComboBox.Enabled = toolStripButtonShowOriginalSource.Checked;
				if (toolStripButtonShowOriginalSource.Checked)
				{
					// load decompiled code...
					if (lastMethodSourceContext != null)
					{
						currentFileName = null;
						SetMethodSource(lastMethodSourceContext.MethodSource, lastMethodSourceContext.FunctionInfo, lastMethodSourceContext.IlOffset);
					} // if
				} // if
			} // try
			catch
			{
			} // catch
		}

		private void languageComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A selection change is handled exactly like a text change.
			languageComboBox_TextChanged(sender, e);
		}




		private void languageComboBox_TextChanged(object sender, EventArgs e)
		{
			if (toolStripButtonShowOriginalSource.Checked)
			{
				// reopen the current function in the selected language
				if (lastMethodSourceContext != null)
				{
					currentFileName = null;
					SetMethodSource(lastMethodSourceContext.MethodSource, lastMethodSourceContext.FunctionInfo, lastMethodSourceContext.IlOffset);
				} // if

				if (languageComboBox.Text == "C#" && lastMethodSourceContext != null)
				{
					uint ilOffset = lastMethodSourceContext.IlOffset;
					string searchString = string.Format(StringPool.GetString(73168), ilOffset.ToString(StringPool.GetString(73183)));
					bool found = workarea.Find(
						searchString
						, (VelneNo.Editor.TextSource.SearchOptions)2048
						);
				}
			} // if
		}




		/// <summary>
		/// Ctrl+C and Ctrl+F are marked handled so that the editor does not also process them.
		/// </summary>
		private void workarea_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.C)
			{
				if (e.Control)
				{
					e.Handled = true;
					toolStripButtonCopy_Click(sender, null);
					return;
				}
			}

			if (e.KeyCode == System.Windows.Forms.Keys.F && e.Control)
			{
				e.Handled = true;
				this.toolStripButtonSearch_Click(sender, null);
			}
		}

		internal void ReleaseResources()
		{
			if (DecompilerObject != null)
			{
				releaseStoredSources();
				return;
			} // if

			MethodSourceManager3.ReleaseAllResources();
		} // ReleaseResources

		/// <summary>
		/// Copies diagnostic text to the clipboard: the method name, the module (falling back to
		/// the current source's module), the translated module path when a substitution changes it,
		/// the source file name, and the first profiled line.
		/// </summary>
		private void toolStripButtonHelp_Click(object sender, EventArgs e)
		{
			System.Text.StringBuilder res 
				= new System.Text.StringBuilder();

			string module = "";
			if (lastMFI != null)
			{
				module = lastMFI.ModulePath;
				if (string.IsNullOrEmpty(module) && currentMethodSource != null)
				{
					module = currentMethodSource.ModulePath;
				} // if

				res
					.AppendLine(string.Format(
					@"Fully qualified function name:   {0}"
					, lastMFI.AsDisplayText
					))
					.AppendLine(string.Format(
					@"Assembly   {0}"
					, module
					))
					;
			} // if
			else
			{
				res
					.AppendLine(@"Assembly not available")
					;
			} // else


			if (this.currentMethodSource != null)
			{
				// show the translated module path if a folder substitution applies
				string innerPath = this.folderSubstitution1.TranslatePath(module);
				if (!string.Equals(module.ToLower(), innerPath.ToLower()))
				{
					res
						.AppendLine(string.Format(
						@"Translation needed  {0}"
						, innerPath
						));
				} // if

				// source code filename
				if (!string.IsNullOrEmpty(this.currentMethodSource.SourceFileName))
					res
						.AppendLine(string.Format(
						@"Source code file   {0}"
						, this.currentMethodSource.SourceFileName
						));

				// first source line
				if (this.currentMethodSource.AllLines.Count > 0)
					res
						.AppendLine(string.Format(
						@"First source line   0x. {0}"
						, this.currentMethodSource.AllLines[0]
						));
			} // if

			Clipboard.SetText(res.ToString());
		}


		public event Pelreza.SpeedTrace.TraceProcessing.ProgressDelegate LoadProgress;

		public event Pelreza.SpeedTrace.TraceProcessing.WasCanceledDelegate WasCanceled;
	}
}
