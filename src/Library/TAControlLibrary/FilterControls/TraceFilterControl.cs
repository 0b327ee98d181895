/*
 * Provides a WinForms panel for editing an ordered list of trace filter entries in a virtual tree,
 * with load and save to XML filter files. The tree asks for its rows and cells on demand:
 * OnGetChildren returns the entries sorted by priority, plus one read-only root row that is always
 * last. OnGetCellData and OnSetCellValue then map each cell to an entry field by matching the
 * column's Name string. Every structural change goes through RefreshTree or UpdateTree, which
 * first recomputes the root row's include state and then sorts filterEntries, rebuilds the rows
 * and updates the buttons. The time unit and the analyzed trace data are static, so all instances
 * share them and the host raises its own actions through the public events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using Infralution.Controls;
using Infralution.Controls.VirtualTree;

using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.Migration.TraceFilterV1_3;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;

using CustomToolStripRendererControls;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.Migration;
using Pelreza.Common;
using App.Resources;
using System.Linq;
using TraceFilter = Pelreza.SpeedTrace.Migration.TraceFilterV1_3.TraceFilter;


namespace TAControlLibrary.FilterControls
{
	/// <summary>
	/// One instance owns one filterEntries list. The three static fields are shared by every
	/// instance in the process.
	/// </summary>
	public class TraceFilterControl : UserControl
	{
		#region Fields

		/// <summary>
		/// Multiplier that converts seconds to the displayed time unit in the total and CPU time
		/// columns, and the unit handed to the range parsers.
		/// </summary>
		private static double unitValue;
		private static UnitPair unitPair;
		/// <summary>
		/// When null, the function-pattern and call-number cells get no type editor and show no
		/// value.
		/// </summary>
		private static AnalyzedData analyzedData;

		/// <summary>
		/// Vertical DPI divided by 96. It is recomputed in Initialize and ScaleTree to size the
		/// check boxes.
		/// </summary>
		private float dpiScale;
		private IContainer components;
		private GroupBox filterGroupBox;
		private Button expandCollapseButton;
		private VirtualTreeEx filterTree;
		private Column orderColumn;
		private Column includeColumn;
		private CellEditor checkBoxEditor;
		private CellEditor disabledCheckBoxEditor;
		private CheckBox editorCheckBox;
		private CheckBox disabledCheckBox;
		private Column excludeColumn;
		private Column functionColumn;
		private CellEditor textEditor;
		private UniversalEditBox textEditBox;
		private CellEditor rangeEditor;
		private UniversalEditBox rangeEditBox;
		private Column threadColumn;
		private CellEditor lookupEditor;
		private UniversalEditBox lookupEditBox;
		private Column totalTimeColumn;
		private Column absoluteTimeColumn;
		private Column moduleColumn;
		private Column colorColumn;
		private CellEditor colorEditor;
		private UniversalEditBox colorEditBox;
		private Column backgroundColorColumn;
		private ContextMenuStrip treeContextMenu;
		private ToolStripMenuItem clearAllMenuItem;
		private ToolStripContainer toolStripContainer;
		private ToolStrip filterToolStrip;
		private ToolStripButton addButton;
		private ToolStripButton removeButton;
		private ToolStripButton moveDownButton;
		private ToolStripButton moveUpButton;
		private ToolStripButton helpButton;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton loadButton;
		private ToolStripButton saveButton;
		private Label titleLabel;
		private Column expandAncestorsColumn;
		private Column callNumberColumn;
		private Column argumentsColumn;
		private Column resultColumn;
		private Column publicFunctionColumn;
		private Column cpuTimeColumn;
		private ToolStrip applyToolStrip;
		private ToolStripButton applyButton;

		/// <summary>
		/// Sorts both the tree's child list and filterEntries itself. Row index and list index line
		/// up only after such a sort.
		/// </summary>
		private FilterEntryPriorityComparer priorityComparer = new FilterEntryPriorityComparer();
		/// <summary>
		/// Bound as the tree's DataSource and mutated in place by every button handler, so its
		/// order and its Priority values drive what the tree shows.
		/// </summary>
		private List<FilterEntry> filterEntries = new List<FilterEntry>();
		/// <summary>
		/// Never stored in filterEntries. It is appended as the last child row, and UpdateRootItem
		/// derives its include and exclude flags.
		/// </summary>
		private TraceReadOnlyItem rootItem = new TraceReadOnlyItem();
		/// <summary>
		/// Number of trailing rows that are not in filterEntries. OnAddClick subtracts it so its
		/// loop stops before the root row.
		/// </summary>
		private int placeholderRowCount = 1;

		#endregion

		#region Properties

		/// <summary>
		/// These statics are shared by every instance. The time unit starts at 0.001 until UnitPair
		/// is set.
		/// </summary>
		static TraceFilterControl()
		{
			unitValue = 0.001;
			unitPair = new UnitPair();
			// The pair starts with Value 0 while unitValue starts at 0.001. Only the UnitPair
			// setter brings the two together.
			unitPair.Value = 0;
		}

		/// <summary>
		/// Raised by the Apply button and again after a load from the toolbar.
		/// </summary>
		public event EventHandler ApplyClick;
		public event EventHandler ShowHelpClick;
		public event EventHandler CollapseExpand;
		/// <summary>
		/// Raised after a function pattern edit, with the new pattern string as the sender instead
		/// of this control.
		/// </summary>
		public event EventHandler FunctionChanged;

		public static UnitPair UnitPair
		{
			get
			{
				return unitPair;
			}
			set
			{
				// unitValue follows the pair, so the time columns parse and show values in the new
				// unit.
				unitPair = value;
				unitValue = unitPair.Value;
			}
		}
		/// <summary>
		/// Static, so setting it on one instance changes the editors offered by every instance.
		/// </summary>
		public static AnalyzedData AnalyzedData
		{
			get
			{
				return analyzedData;
			}
			set
			{
				analyzedData = value;
			}
		}
		
		public List<FilterEntry> ItemList
		{
			// Hands out a copy of the entries with the read-only root row added as the last item,
			// so callers see the same rows as the tree.
			get
			{
				// the read-only root row is handed out as the last item
				List<FilterEntry> list = new List<FilterEntry>(filterEntries);
				list.Add(rootItem);
				return list;
			}
			set
			{
				// Keeps the caller's list itself, not a copy. The setter assumes its last item is
				// the root row, as the getter returns it, and drops it. A list without that
				// trailing row loses its real last entry.
				filterEntries = value;
				// remove the last item, the read-only root row
				if (filterEntries.Count > 0)
				{
					filterEntries.RemoveAt(filterEntries.Count - 1);
				}
				
				RefreshTree();
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Both constructors build the same control with the expand-ancestors column kept.
		/// </summary>
		public TraceFilterControl()
		{

			Initialize(true);
		}

		public TraceFilterControl(bool hasHierachy)
		{
			Initialize(true);
		}

		public void AddNewFilter(string functionName, bool include)
		{
			// A new entry is either included or excluded, never both and never neither.
			FilterEntry filterEntry = new FilterEntry();
			filterEntry.FunctionPattern = functionName;
			filterEntry.Included = include;
			filterEntry.Excluded = !include;

			// With no selected row the new filter goes to the top. Otherwise it is inserted at the
			// selected row's index, and all priorities are then renumbered.
			int index = 0;
			if (filterTree.SelectedRow != null)
			{
				index = filterTree.SelectedRow.ChildIndex;
			}

			// Example: with row 2 selected, the new entry takes list index 2 and the old entry
			// moves to 3. Priorities are then rewritten to 0, 1, 2, and so on, so the sort keeps
			// this order.
			filterEntries.Insert(index, filterEntry);

			RenumberPriorities();
			UpdateTree(filterEntry);
		}

		private void RenumberPriorities()
		{
			// Priorities become 0-based and contiguous in list order.
			int i = 0;
			while (i < filterEntries.Count)
			{
				filterEntries[i].Priority = i;
				i++;
			}
		}

		public void Expand()
		{
			// The Tag names the button being shown: "ExpandButton" means the panel is currently
			// collapsed, so Expand acts only in that state.
			if (expandCollapseButton.Tag.ToString() == "ExpandButton")
			{
				OnExpandCollapseClick(null, null);
			}
		}

		public void Collapse()
		{
			// Acts only while the panel is expanded, so repeated calls do not toggle it back.
			if (expandCollapseButton.Tag.ToString() == "CollapseButton")
			{
				OnExpandCollapseClick(null, null);
			}
		}

		public void ShowColumnCustomizeForm()
		{
			// The form's title comes from the StringTable text set in Initialize.
			filterTree.ShowColumnCustomizeForm();
		}

		#endregion
		#region Overriden methods
		/// <summary>
		/// <see cref="Control.Refresh"/>
		/// </summary>
		public override void Refresh()
		{
			// Each of these columns gets a fresh editor and edit box, replacing the ones shared
			// with other columns from the designer.
			RefreshTree();

			moduleColumn.CellEditor = new CellEditor();
			moduleColumn.CellEditor.Control = new UniversalEditBox();
			absoluteTimeColumn.CellEditor = new CellEditor();
			absoluteTimeColumn.CellEditor.Control = new UniversalEditBox();
			totalTimeColumn.CellEditor = new CellEditor();
			totalTimeColumn.CellEditor.Control = new UniversalEditBox();
			cpuTimeColumn.CellEditor = new CellEditor();
			cpuTimeColumn.CellEditor.Control = new UniversalEditBox();

			// Repaints after the module and time columns have their own editors, so their edit
			// boxes are no longer shared with callNumberColumn.
			base.Refresh();

		}

		protected override void Dispose(bool disposing)
		{
			// Only the designer's container is disposed here. Child controls are disposed through
			// the base class.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Initialization

		private void Initialize(bool showExpandAncestors)
		{
			// Must run first, because every field used below is created there.
			InitializeComponent();

			using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
			{
				// DPI scale relative to 96. Example: 144 DPI gives 1.5, so the 13 px check box
				// becomes 19 px after truncation.
				dpiScale = graphics.DpiY / 96f;
			}

			// Only editorCheckBox is resized here. disabledCheckBox keeps its designer size until
			// ScaleTree runs.
			int checkBoxSize = (int)(dpiScale * 13f);
			editorCheckBox.Size = new Size(checkBoxSize, checkBoxSize);

			// The designer starts the panel open with the up arrow, so the state string must start
			// as "CollapseButton" to match it.
			expandCollapseButton.Tag = "CollapseButton";

			if (!showExpandAncestors)
			{
				filterTree.Columns.Remove(expandAncestorsColumn);
			}

			// The tree gets its rows through OnGetChildren, which builds a sorted copy. Binding
			// the list itself gives the tree a reference to the same data the handlers change.
			filterTree.DataSource = filterEntries;
			// The tree's root row is hidden, so only its children appear: the entries plus the
			// trailing read-only root row.
			filterTree.ShowRootRow = false;

			expandCollapseButton.Click += new EventHandler(OnExpandCollapseClick);
			// The tree pulls its children and cell values through these handlers instead of
			// reading FilterEntry members directly.
			filterTree.GetChildren += new GetChildrenHandler(OnGetChildren);
			filterTree.GetCellData += new GetCellDataHandler(OnGetCellData);
			filterTree.SetCellValue += new SetCellValueHandler(OnSetCellValue);
			filterTree.SelectionChanged += new EventHandler(OnSelectionChanged);
			// SelectionChanging runs before the change, so it can veto selecting the read-only
			// root row.
			filterTree.SelectionChanging += new SelectionChangingHandler(OnSelectionChanging);
			filterTree.ContextMenuStrip = treeContextMenu;
			filterTree.ColumnCustomizeFormTitle = StringTable.GetString(9812);

			MySR renderer = new MySR();
			filterToolStrip.Renderer = renderer;
		}

		#endregion

		#region VirtualTree Events

		/// <summary>
		/// An exception here is swallowed and leaves e.Children unset for that request.
		/// </summary>
		private void OnGetChildren(object sender, GetChildrenEventArgs e)
		{
			try
			{
				// Only the root has children. The entries are sorted by priority into a copy and
				// the read-only root row is always put last. placeholderRowCount counts that one
				// extra row.
				if (e.Row == filterTree.RootRow)
				{
					// Sorting a copy leaves filterEntries untouched, so the root row is only ever
					// in the child list.
					List<FilterEntry> result = new List<FilterEntry>(filterEntries);
					result.Sort(priorityComparer);
					result.Add(rootItem);
					e.Children = result;
				}
			}
			catch (System.Exception)
			{
			}
		}


		/// <summary>
		/// Called for each visible cell. Each branch sets the value and may replace the column's
		/// default editor for that one cell.
		/// </summary>
		private void OnGetCellData(object sender, GetCellDataEventArgs e)
		{
			try
			{
				// A local copy, so substituting 0.001 for a zero unit below never changes the
				// shared unitValue.
				double cv = unitValue;

				FilterEntry fe = e.Row.Item as FilterEntry;
				if (null == fe)
				{
					// ignore invalid fe..
					return;
				}


				// The root row only shows its include and exclude state and a fixed function text.
				// Every editor is removed, so none of its cells can be edited.
				if (fe is TraceReadOnlyItem)
				{
					e.CellData.ToolTip = "First default layer";
					
					// root item is to remain read-only..
					// - but include-/exclude can be toggled..
					if ((e.Column == includeColumn) || (e.Column == excludeColumn))
					{
						if (e.Column == includeColumn)
						{
							e.CellData.Value = fe.Included;
						}
						else if (e.Column == excludeColumn)
						{
							e.CellData.Value = fe.Excluded;
						}
						e.CellData.Editor = null;
						return;
					}
					if (e.Column == functionColumn)
					{
						e.CellData.Value = StringTable.GetString(1043);
					}
					e.CellData.Editor = null;
					e.CellData.TypeEditor = null;
					return;
				}

				// The designer sets each column's Name from the same StringTable numbers, so each
				// branch matches exactly one column.
				string currentColumn = e.Column.Name;
				if (currentColumn == StringTable.GetString(5971))
				{
					// Order
					e.CellData.Value = e.Row.RowIndex;
				}
				else if (currentColumn == StringTable.GetString(6012))
				{
					// Include
					e.CellData.Value = fe.Included;
				}
				else if (currentColumn == StringTable.GetString(6053))
				{
					// Exclude
					e.CellData.Value = fe.Excluded;
					// Reading the cell also changes the entry: an excluded entry always loses
					// ExpandAncestors.
					if (fe.Excluded)
					{
						fe.ExpandAncestors = false;
					}
				}
				else if (currentColumn == StringTable.GetString(6178))
				{
					// ExpandAncestors
					if (fe.Included)
					{
						e.CellData.Value = fe.ExpandAncestors;
						e.CellData.Editor = checkBoxEditor;
					}
					else
					{
						e.CellData.Editor = null;
					}
				}
				else if (currentColumn == StringTable.GetString(6398))
				{
					// Color
					e.CellData.ShowPreview = true;
					e.CellData.PreviewSize = new System.Drawing.Size(22, 14);
					if (fe.Included)
					{
						// Colors are stored as HTML color strings and turned back into Color only
						// for the preview and the editor.
						e.CellData.Value = System.Drawing.ColorTranslator.FromHtml(fe.ColorDisplay);
						e.CellData.Editor = colorEditor;
					}
					else
					{
						e.CellData.Editor = null;
					}
				}
				else if (currentColumn == StringTable.GetString(6233))
				{
					// BackgroundColor
					e.CellData.ShowPreview = true;
					e.CellData.PreviewSize = new System.Drawing.Size(22, 14);
					if (fe.Included)
					{
						e.CellData.Value = System.Drawing.ColorTranslator.FromHtml(fe.BackgroundColorDisplay);
						e.CellData.Editor = colorEditor;
					}
					else
					{
						e.CellData.Editor = null;
					}
				}
				else if (currentColumn == StringTable.GetString(6094))
				{
					// Function pattern
					if (null != analyzedData)
					{
						// Need to work with collections here since the Function dataset
						// might be empty or very large..
						e.CellData.TypeEditor 
							= new FunctionCallstackTypeEditor(analyzedData.FunctionsAllThreads);

						// set initial value
						e.CellData.Value = fe.FunctionPattern;
					}
				}
				else if (currentColumn == StringTable.GetString(6433))
				{
					// Is Public Function
					e.CellData.Value = fe.IsPublicFunction;
				}
				else if (currentColumn == StringTable.GetString(6490))
				{
					// Source module
					if (AnalyzedData.Modules != null)
					{
						// The stored ModulePath is always the full string. Example: with full
						// paths off, "bin\core.dll" is shown as "core.dll".
						if (MemberFunctionInfo.DisplayAttributes.ShowFullPaths)
						{
							e.CellData.TypeEditor = new DataLookupEditorEx(AnalyzedData.Modules.Columns[StringTable.GetString(7021)], true);
							e.CellData.Value = fe.ModulePath;
						}
						else
						{
							e.CellData.TypeEditor = new DataLookupEditorEx(AnalyzedData.Modules.Columns[StringTable.GetString(7026)], true);
							e.CellData.Value = Path.GetFileName(fe.ModulePath);
						}
					}
					else
					{
						e.CellData.Value = fe.ModulePath;
					}
				}
				else if (currentColumn == StringTable.GetString(9920))
				{
					// Absolute time
					DateTime absoluteEndTime = TraceProfilersInfo.InfoMain.AbsoluteEndTime;
					DateTime absoluteStartTime = TraceProfilersInfo.InfoMain.AbsoluteStartTime;

					// The editor limits the range to the trace's absolute start and end times.
					e.CellData.TypeEditor = new TimeRangeTypeEditor(new Range(absoluteStartTime, absoluteEndTime));
					e.CellData.Value = fe.AbsoluteTime.ToString();
				}
				else if (currentColumn == StringTable.GetString(9963))
				{
					// TotalTime
					long relativeEndTime = TraceProfilersInfo.InfoMain.RelativeTraceEndTime;
					long relativeStartTime = TraceProfilersInfo.InfoMain.RelativeTraceStartTime;

					// A zero unit would divide by zero below, so 0.001 is used in its place.
					if (cv == 0)
					{
						cv = 0.001;
					}

					// Trace length in seconds is the tick span divided by the clock speed.
					// Example: 3,000,000 ticks at 1,000,000 per second is 3 s. With unit 0.001 the
					// editor maximum is 3000.
					double lSeconds = ((double)relativeEndTime - (double)relativeStartTime) / TraceProfilersInfo.InfoMain.ourClockSpeedLong;
					FilterEntry.RangeTotalTime totalTime = new FilterEntry.RangeTotalTime();
					totalTime.Minimum = 0;
					totalTime.Maximum = lSeconds / cv;

					// The same unit goes to the editor and to ToString, so typed and shown values
					// agree.
					e.CellData.TypeEditor = new DurationTypeEditor(totalTime, cv);
					e.CellData.Value = fe.TotalTime.ToString(cv);
				}
				else if (currentColumn == StringTable.GetString(10006))
				{
					// CPUTime
					long relativeEndTime = TraceProfilersInfo.InfoMain.RelativeTraceEndTime;
					long relativeStartTime = TraceProfilersInfo.InfoMain.RelativeTraceStartTime;

					if (cv == 0)
					{
						cv = 0.001;
					}

					// Same trace length as for total time, so the CPU range has the same upper
					// bound.
					double lSeconds = ((double)relativeEndTime - (double)relativeStartTime) / TraceProfilersInfo.InfoMain.ourClockSpeedLong;

					FilterEntry.RangeTotalTime cpuTime = new FilterEntry.RangeTotalTime();
					cpuTime.Minimum = 0;
					cpuTime.Maximum = lSeconds / cv;

					e.CellData.TypeEditor = new DurationTypeEditor(cpuTime, cv);
					e.CellData.Value = fe.CPUTime.ToString(cv);
				}
				else if (currentColumn == StringTable.GetString(9875))
				{
					// Callnumber
					if (null != analyzedData)
					{
						FilterEntry.RangeCallNumber callnumber = new FilterEntry.RangeCallNumber();
						callnumber.Minimum = 0;
						// The call number range runs from 0 to the call count of the trace root.
						callnumber.Maximum = TraceProfilersInfo.InfoMain.ourTraceRoot.CallsInBranch;

						e.CellData.TypeEditor = new LongRangeTypeEditor(callnumber);
						e.CellData.Value = fe.CallNumber.ToString();
					}
				}
				else if (currentColumn == StringTable.GetString(6984))
				{
					// Thread
					if (fe.Thread == -1)
					{
						// Thread -1 means no thread filter and is shown as an empty cell.
						e.CellData.Value = "";
					}
					else
					{
						e.CellData.Value = fe.Thread;
					}

					if (AnalyzedData.Threads != null)
					{
						// Null values are allowed, so the thread filter can be cleared back to
						// empty.
						e.CellData.TypeEditor = new DataLookupEditor(AnalyzedData.Threads.Columns[StringTable.GetString(7035)], true);
						// The per-cell Editor here is the column's lookupEditor, whose control is
						// lookupEditBox.
						UniversalEditBox ueb = e.CellData.Editor.Control as UniversalEditBox;
						if (null != ueb)
						{
							ueb.AllowNullValues = true;
						}
					}

				}
				else if (currentColumn == StringTable.GetString(10045))
				{
					// Arguments
					e.CellData.Value = fe.FunctionArguments;
				}
				else if (currentColumn == StringTable.GetString(10104))
				{
					// Result
					e.CellData.Value = fe.FunctionResult;
				}

			}
			catch (System.Exception ex)
			{
				// HandleException does nothing, so an error here only leaves the cell partly
				// filled.
				HandleException(ex);
			}
		}
		
		/// <summary>
		/// Writes one edited cell back into its entry, then re-runs row rebuilding through
		/// UpdateTree so the edited row stays focused.
		/// </summary>
		private void OnSetCellValue(object sender, SetCellValueEventArgs e)
		{
			try
			{
				FilterEntry fe = e.Row.Item as FilterEntry;
				if (null == fe)
				{
					// ignore invalid fe..
					return;
				}

				string columnName = e.Column.Name;
				if (columnName == StringTable.GetString(6012))
				{
					// Include
					if ((bool)e.NewValue)
					{
						fe.Included = true;
						fe.Excluded = false;
					}
					else
					{
						fe.Included = false;
					}
					// The root row's state depends on the last active entry, so any change to
					// include or exclude must recompute it.
					RefreshTree();
				}
				else if (columnName == StringTable.GetString(6053))
				{
					// Exclude
					if ((bool)e.NewValue)
					{
						fe.Excluded = true;
						fe.Included = false;
					}
					else
					{
						fe.Excluded = false;
					}
					RefreshTree();
				}
				else if (columnName == StringTable.GetString(6398))
				{
					// Color Display
					if (fe.Included)
					{
						Color cv = (Color)e.NewValue;
						fe.ColorDisplay = System.Drawing.ColorTranslator.ToHtml(cv);
					}
					else
					{
						// Cancelling rejects the edit, which matches OnGetCellData giving
						// non-included entries no color editor.
						e.Cancel = true;
					}
				}
				else if (columnName == StringTable.GetString(6233))
				{
					// BackgroundColorDisplay
					if (fe.Included)
					{
						Color cv = (Color)e.NewValue;
						fe.BackgroundColorDisplay = System.Drawing.ColorTranslator.ToHtml(cv);
					}
					else
					{
						e.Cancel = true;
					}
				}
				else if (columnName == StringTable.GetString(6178))
				{
					// ExpandAncestors
					if (fe.Included)
					{
						fe.ExpandAncestors = (bool)e.NewValue;
					}
					else
					{
						e.Cancel = true;
					}
				}
				else if (columnName == StringTable.GetString(6433))
				{
					// Is Public Function
					fe.IsPublicFunction = (ProfileFilterEntry.FunctionType)e.NewValue;
				}
				else if (columnName == StringTable.GetString(6094))
				{
					// Function Pattern
					string s = (string)e.NewValue;
					// An empty pattern is replaced by the StringTable 1043 string, the same text
					// the root row shows in its function cell.
					if (s == null || s.Length == 0)
					{
						s = StringTable.GetString(1043);
					}
					fe.FunctionPattern = s;

					if (FunctionChanged != null)
					{
						FunctionChanged(s, e);
					}
				}
				else if (columnName == StringTable.GetString(6490))
				{
					// Source module
					string s = (string)e.NewValue;
					// The value is stored as given, so choosing a file name in the short-name view
					// stores only that name.
					fe.ModulePath = s;
				}
				else if (columnName == StringTable.GetString(6984))
				{
					// Thread
					object tmp = e.NewValue;
					// A null or empty value, or the string from StringTable 1043, is stored as -1,
					// which this control shows as an empty thread cell. Non-numeric text makes
					// int.Parse throw, and the edit is cancelled in the general catch.
					if (e.NewValue == null)
					{
						tmp = "";
					}
					if (tmp is string)
					{
						string x = (string)tmp;
						if (x.Trim() == StringTable.GetString(1043) || x.Trim() == "")
						{
							fe.Thread = -1;
						}
						else
						{
							fe.Thread = int.Parse(x);
						}
					}
					else
					{
						fe.Thread = (Int32)tmp;

					}
				}
				else if (columnName == StringTable.GetString(9920))
				{
					// absolute time
					if (e.NewValue is FilterEntry.RangeAbsoluteTime)
					{
						fe.AbsoluteTime = (FilterEntry.RangeAbsoluteTime)e.NewValue;
					}
					else
					{
						string str = (string)e.NewValue;
						fe.AbsoluteTime = 
							FilterEntry.RangeAbsoluteTime.Parse(str, TraceProfilersInfo.InfoMain.AbsoluteStartTime, TraceProfilersInfo.InfoMain.AbsoluteEndTime);
					}
				}
				else if (columnName == StringTable.GetString(9963))
				{
					// total
					string str = (string)e.NewValue;
					// Parsing uses the shared unitValue directly, without the 0.001 substitute
					// that the display uses.
					fe.TotalTime = FilterEntry.RangeTotalTime.Parse(str, unitValue);
				}
				else if (columnName == StringTable.GetString(10006))
				{
					// cpu
					string str = (string)e.NewValue;
					// CPU time is parsed with the same unit and the same range type as total time.
					fe.CPUTime = FilterEntry.RangeTotalTime.Parse(str, unitValue);
				}
				else if (columnName == StringTable.GetString(9875))
				{
					// Callnumber
					string str = (string)e.NewValue;
					fe.CallNumber = FilterEntry.RangeCallNumber.Parse(str);
				}
				else if (columnName == StringTable.GetString(10045))
				{
					// arguments
					string str = (string)e.NewValue;
					fe.FunctionArguments = str;
				}
				else if (columnName == StringTable.GetString(10104))
				{
					// Result
					string str = (string)e.NewValue;
					fe.FunctionResult = str;
				}

				// Update row to save the post-formatted value
				if (null != filterTree.EditRow)
				{
					// Ends the edit so the cell redraws with the entry's formatted value instead
					// of the raw typed text.
					bool completed = filterTree.CompleteEdit();
				}

				// The tree update is posted to the tree's thread with BeginInvoke, so it runs
				// once this handler returns.
				filterTree.BeginInvoke(new DelegateNewRowUpdateTrace(UpdateTree), new object[] { fe });

			}
			catch (System.ArgumentException arge)
			{
				// ArgumentException messages are shown to the user as they are. Other exceptions
				// get a generic text with the range edit box's error caption.
				DialogResult dr = MessageBox.Show(this, arge.Message, StringTable.GetString(2353), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				e.Cancel = true;
			}
			catch (System.Exception ex)
			{
				DialogResult dr = MessageBox.Show(this, StringTable.GetString(2353), rangeEditBox.TextErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				HandleException(ex);
				e.Cancel = true;
			}

		}

		#endregion

		#region Button Events

		private void OnApplyClick(object sender, EventArgs e)
		{
			// Commits any open cell edit first, so the handlers see the latest values.
			bool tmp = filterTree.CompleteEdit();

			if (ApplyClick != null)
			{
				ApplyClick(sender, e);
			}
		}

		private void OnHelpClick(object sender, EventArgs e)
		{
			if (ShowHelpClick != null)
			{
				ShowHelpClick(sender, e);
			}
		}

		private void OnExpandCollapseClick(object sender, EventArgs e)
		{
			// The button's Tag string holds the state, and Expand and Collapse compare against the
			// same strings. The CollapseExpand sender is null when expanding and this control when
			// collapsing, which lets handlers tell the two apart.
			if(expandCollapseButton.Tag.ToString() == "ExpandButton")
			{
				// Change to Collapse
				expandCollapseButton.Tag = "CollapseButton";
				expandCollapseButton.Image = ImageResources.arrowup;
				filterGroupBox.Visible = true;
				applyToolStrip.Visible = true;

				if (CollapseExpand != null)
				{
					CollapseExpand(null, e);
				}
			}
			else if (expandCollapseButton.Tag.ToString() == "CollapseButton")
			{
				expandCollapseButton.Tag = "ExpandButton";
				expandCollapseButton.Image = ImageResources.arrowdown;
				
				filterGroupBox.Visible = false;
				applyToolStrip.Visible = false;

				if (CollapseExpand != null)
				{
					CollapseExpand(this, e);
				}

			}
		}

		#endregion
		#region ToolStrip Events

		/// <summary>
		/// Adds an empty entry and opens the editor on its first cell. Its place depends on whether
		/// a row is selected.
		/// </summary>
		private void OnAddClick(object sender, EventArgs e)
		{
			try
			{
				FilterEntry fe = new FilterEntry();
				if (null == filterTree.SelectedRow)
				{
					// Example: with 3 entries the new one gets priority 4, above every existing
					// priority.
					fe.Priority = filterEntries.Count + 1;	// Make it last in this branch
					filterEntries.Add(fe);

					// The selection is cleared and the rows rebuilt first, so ChildRow can find
					// the new entry before it is focused.
					filterTree.SelectedItem = null;
					filterTree.UpdateRows();
					filterTree.FocusRow = filterTree.RootRow.ChildRow(fe); 
					filterTree.EditFirstCellInFocusRow();
				}
				else
				{
					// The new entry gets the selected index + 1, and every row from the selected
					// one down gets its index + 2. With an ascending priority order the new entry
					// sorts just ahead of the selected row. Example: selecting index 1 gives the
					// new entry 2, the old row 1 gets 3 and row 2 gets 4.
					fe.Priority = filterTree.SelectedRow.ChildIndex + 1;
					filterEntries.Add(fe);
					int end = filterTree.SelectedRow.ChildIndex;
					// Stops before the trailing root row, which is not in filterEntries and must
					// keep its place.
					while (end < filterTree.RootRow.NumChildren - placeholderRowCount)
					{
						Row rRow = filterTree.RootRow.ChildRowByIndex(end);
						if (null != rRow)
						{
							if (null != rRow.Item)
							{
								(rRow.Item as FilterEntry).Priority = end + 2;
							}
						}
						end++;
					}

					// Sorting here puts filterEntries in the new order before the tree rebuilds
					// its rows.
					filterEntries.Sort(priorityComparer);

					filterTree.SelectedItem = null;
					filterTree.UpdateRows();
					filterTree.FocusRow = filterTree.RootRow.ChildRow(fe); 
					filterTree.EditFirstCellInFocusRow();
				}
				// RefreshTree sorts and rebuilds again and recomputes the root row, but it passes
				// no focus item, so the focus set above is what remains.
				RefreshTree();
			}
			catch (System.Exception)
			{
			}
		}
		

		/// <summary>
		/// Each selected item is removed by reference. Priorities are not renumbered, so gaps
		/// remain, but the relative order is kept.
		/// </summary>
		private void OnRemoveClick(object sender, EventArgs e)
		{
			try
			{
				foreach (object o in filterTree.SelectedItems)
				{
					bool tmp = filterEntries.Remove(o as FilterEntry);
				}

				RefreshTree();
			}
			catch (System.Exception)
			{
				// to little to fix to be worth notifying the user..
			}
		}
		

		/// <summary>
		/// Each selected row gets its index + 2, and the row just below the block gets lo + 1, so
		/// that row jumps above the block. Example: selecting rows 2 and 3 gives them 4 and 5, and
		/// row 4 gets 3. Moving past the end is kept from happening by the button state, and any
		/// exception is swallowed.
		/// </summary>
		private void OnMoveDownClick(object sender, EventArgs e)
		{
			try
			{
				int lo = int.MaxValue;
				int hi = 0;
				foreach (Row r in filterTree.SelectedRows)
				{
					if (r.ChildIndex < lo)
					{
						lo = r.ChildIndex;
					}
					if (r.ChildIndex > hi)
					{
						hi = r.ChildIndex;
					}
					(r.Item as FilterEntry).Priority = r.ChildIndex + 2;
				}

				(filterTree.RootRow.ChildRowByIndex(hi + 1).Item as FilterEntry).Priority = lo + 1;

				// After sorting by the new priorities, the refresh rebuilds the rows in that
				// order.
				filterEntries.Sort(priorityComparer);
				RefreshTree();

			}
			catch (System.Exception)
			{
				// to little to notify the user for something that cannot be fixed..
			}
		}

		/// <summary>
		/// Each selected row keeps its index as priority, and the row just above the block gets hi
		/// + 1, so it drops below the block. Example: selecting rows 2 and 3 keeps 2 and 3, and row
		/// 1 gets 4.
		/// </summary>
		private void OnMoveUpClick(object sender, EventArgs e)
		{
			try
			{
				int lo = int.MaxValue;
				int hi = 0;
				foreach (Row r in filterTree.SelectedRows)
				{
					if (r.ChildIndex < lo)
					{
						lo = r.ChildIndex;
					}
					if (r.ChildIndex > hi)
					{
						hi = r.ChildIndex;
					}
					(r.Item as FilterEntry).Priority = r.ChildIndex;
				}

				(filterTree.RootRow.ChildRowByIndex(lo - 1).Item as FilterEntry).Priority = hi + 1;

				filterEntries.Sort(priorityComparer);
				RefreshTree();
			}
			catch (System.Exception)
			{
				// to little to notify the user for something that cannot be fixed..
			}
		}

		private void OnLoadClick(object sender, EventArgs e)
		{
			try
			{
				// The same StringTable filter text is used by the save dialog, so both dialogs
				// offer the same file types.
				OpenFileDialog o = new OpenFileDialog();
				o.Filter = StringTable.GetString(10151);
				o.FileName = "";
				o.CheckFileExists = true;
				o.CheckPathExists = true;

				DialogResult dr = o.ShowDialog();
				if (dr != DialogResult.OK)
				{
					return;
				}

				// LoadFilter reports its own errors and restores the old entries, so the catch
				// below only sees errors from the dialog or the handlers.
				LoadFilter(o.FileName);

				// A successful load is applied at once, as if Apply had been clicked.
				if (ApplyClick != null)
				{
					ApplyClick(this, new EventArgs());
				}
			}
			catch (System.Exception ex)
			{
				HandleException(ex);
				// inform the user
				DialogResult dr2 = SimpleApiOriginal.ErrorMessageBox(StringTable.GetString(7147), StringTable.GetString(7220));

			}
		}


		/// <summary>
		/// Replaces filterEntries with the entries from a filter file. A missing file leaves the
		/// list unchanged.
		/// </summary>
		public void LoadFilter(string fileName)
		{
			if (!File.Exists(fileName))
			{
				return;
			}

			// The old entries are cleared before the file is read. A file that fails to parse
			// restores the previous entries.
			List<FilterEntry> previousEntries = new List<FilterEntry>(filterEntries);
			try
			{
				// Remove the old items..
				filterEntries.Clear();

				// - throws when user selects .txt file instead of .tff..
				foreach (TraceFilterTraceFilterEntry tfe in FilterConverter.LoadOutput(fileName).TraceFilterEntry)
				{
					FilterEntry fe = new FilterEntry();
					fe.Included = tfe.Included;
					fe.Excluded = tfe.Excluded;
					fe.FunctionPattern = tfe.FunctionPattern;
					fe.ModulePath = tfe.ModulePath;
					// Only the call number, absolute time and total time ranges are copied. CPU
					// time ranges are neither read here nor written by saveFilter.
					fe.CallNumber.Minimum = tfe.RangeCallNumber.Minimum;
					fe.CallNumber.Maximum = tfe.RangeCallNumber.Maximum;
					fe.AbsoluteTime.Minimum = tfe.RangeAbsoluteTime.Minimum;
					fe.AbsoluteTime.Maximum = tfe.RangeAbsoluteTime.Maximum;
					fe.TotalTime.Minimum = tfe.RangeTotalTime.Minimum;
					fe.TotalTime.Maximum = tfe.RangeTotalTime.Maximum;
					fe.ColorDisplay = tfe.ColorDisplay;
					fe.BackgroundColorDisplay = tfe.BackgroundColorDisplay;
					fe.ExpandAncestors = tfe.ExpandAncestores;
					// Save writes the thread as uint, so -1 is stored as uint.MaxValue. In the
					// default unchecked context this cast turns it back into -1.
					fe.Thread = (int)tfe.Thread;
					fe.FunctionArguments = tfe.FunctionArguments;
					fe.FunctionResult = tfe.FunctionResult;

					filterEntries.Add(fe);
					// Priorities follow file order and start at 1.
					fe.Priority = filterEntries.Count;
						
					// Cast from data within enum type to enum type requested..
					fe.IsPublicFunction = (ProfileFilterEntry.FunctionType)Enum.Parse(typeof(ProfileFilterEntry.FunctionType), tfe.IsPublicFunction);

				}
				RefreshTree();
			}
			catch (System.Exception e)
			{
				// The previous entries are put back into the same list object, so the tree's
				// DataSource still points at it.
				filterEntries.Clear();
				filterEntries.AddRange(previousEntries);
				RefreshTree();
				HandleException(e);
				// inform the user
				DialogResult dr2 = SimpleApiOriginal.ErrorMessageBox(StringTable.GetString(7147), StringTable.GetString(7220));

			}

			
		}
	

		private void OnSaveClick(object sender, EventArgs e)
		{
			try
			{
				// Errors inside saveFilter are caught there, so this catch handles only failures
				// of the dialog itself.
				SaveFileDialog o = new SaveFileDialog();
				o.Filter = StringTable.GetString(10151);
				o.CheckPathExists = true;

				DialogResult dr = o.ShowDialog();
				if (dr != DialogResult.OK)
				{
					return;
				}

				saveFilter(o.FileName);
			}
			catch (System.Exception ex)
			{
				HandleException(ex);
				// inform the user
				SimpleApiOriginal.ErrorMessageBox(StringTable.GetString(7247), StringTable.GetString(7220));
			}

		}

		/// <summary>
		/// Writes filterEntries in their current list order. The read-only root row is not saved.
		/// </summary>
		public void saveFilter(string fileName)
		{
			try
			{
				TraceFilter tf = FilterConverter.CreateDefaultTraceFilter();
					
				// The array has one slot per entry and index fills it in list order.
				tf.TraceFilterEntry = new TraceFilterTraceFilterEntry[filterEntries.Count];
				int index = 0;
				foreach (FilterEntry fe in filterEntries)
				{
					TraceFilterTraceFilterEntry tfe = new TraceFilterTraceFilterEntry();
					tf.TraceFilterEntry[index] = tfe;
					tfe.Included = fe.Included;
					tfe.Excluded = fe.Excluded;
					// In the default unchecked context, thread -1 becomes uint.MaxValue here, and
					// LoadFilter's int cast turns it back into -1.
					tfe.Thread = (uint)fe.Thread;
					tfe.FunctionPattern = fe.FunctionPattern;
					tfe.ModulePath = fe.ModulePath;
					tfe.RangeCallNumber = new TraceFilterTraceFilterEntryRangeCallNumber();
					tfe.RangeCallNumber.Minimum = fe.CallNumber.Minimum;
					tfe.RangeCallNumber.Maximum = fe.CallNumber.Maximum;
					tfe.RangeAbsoluteTime = new TraceFilterTraceFilterEntryRangeAbsoluteTime();
					tfe.RangeAbsoluteTime.Minimum = fe.AbsoluteTime.Minimum;
					tfe.RangeAbsoluteTime.Maximum = fe.AbsoluteTime.Maximum;
					tfe.RangeTotalTime = new TraceFilterTraceFilterEntryRangeTotalTime();
					tfe.RangeTotalTime.Minimum = fe.TotalTime.Minimum;
					tfe.RangeTotalTime.Maximum = fe.TotalTime.Maximum;
					tfe.BackgroundColorDisplay = fe.BackgroundColorDisplay;
					tfe.ColorDisplay = fe.ColorDisplay;
					tfe.ExpandAncestores = fe.ExpandAncestors;
					tfe.FunctionArguments = fe.FunctionArguments;
					tfe.FunctionResult = fe.FunctionResult;
					tfe.IsPublicFunction = fe.IsPublicFunction.ToString();

					index++;
				}

				// An empty filter list is not written. An existing file of that name is deleted
				// instead.
				if (0 < filterEntries.Count)
				{
					XmlSerializer serializer = new XmlSerializer(tf.GetType());
					// The writer is used only for its underlying stream. Closing the writer also
					// closes that stream and flushes the XML to disk.
					StreamWriter sw = new StreamWriter(fileName);
					serializer.Serialize(sw.BaseStream, tf);
					sw.Close();
				}
				else
				{
					// Delete file..
					if (File.Exists(fileName))
					{
						File.Delete(fileName);
					}
				}
			}
			catch (System.Exception e)
			{
				HandleException(e);
				// inform the user
				DialogResult dr2 = SimpleApiOriginal.ErrorMessageBox(StringTable.GetString(7247), StringTable.GetString(7220));
			}
		}

		#endregion
		#region Other events

		/// <summary>
		/// Keeps the move and remove buttons in step with the current selection.
		/// </summary>
		private void OnSelectionChanged(object sender, EventArgs e)
		{
			UpdateButtonStates();
		}


		/// <summary>
		/// A selection is cancelled if it starts or ends on the read-only root row, so that row is
		/// never selected and so never edited, moved or removed.
		/// </summary>
		private void OnSelectionChanging(object sender,  SelectionChangingEventArgs e)
		{
			// check if virtual item selected, virtual items must not be possible to
			// select, this will probably cause exceptions later because they will be
			// edited..
			if (null != e.StartRow)
			{
				if (e.StartRow.Item is TraceReadOnlyItem)
				{
					e.Cancel = true;
				}
			}

			if (null != e.EndRow)
			{
				if (e.EndRow.Item is TraceReadOnlyItem)
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Delete removes the selected entries by reference. Unlike OnRemoveClick it calls
		/// UpdateRows directly, so the root row's state is not recomputed here.
		/// </summary>
		private void OnTreeKeyDown(object sender, KeyEventArgs e)
		{
			try
			{

				if (e.KeyCode == Keys.Delete)
				{
					foreach (object o in filterTree.SelectedItems)
					{
						FilterEntry fe = (FilterEntry)o;
						bool tmp = filterEntries.Remove(fe);
					}

					filterTree.UpdateRows();
				}
			}
			catch (System.Exception)
			{
			}

		}
		
		#endregion 
		#region Private methods

		/// <summary>
		/// Has an empty body, so exceptions passed here are dropped. The user messages come from
		/// the callers.
		/// </summary>
		private void HandleException(System.Exception e)
		{
		}

		/// <summary>
		/// Only updates the button states. Callers must refresh the tree before the new entry
		/// appears.
		/// </summary>
		private void InsertEmptyEntry(string name, int index)
		{
			FilterEntry newEntry = new FilterEntry();
			
			// An index of 0 appends rather than inserting at the top. Priority is then set to the
			// new count.
			if (0 != index)
			{
				filterEntries.Insert(index, newEntry);
			}
			else
			{
				filterEntries.Add(newEntry);
			}
			// Example: inserting into a list of 3 gives the new entry priority 4, so it sorts last
			// wherever it was inserted.
			newEntry.Priority = filterEntries.Count;

			UpdateButtonStates();
		}

		private void RemoveSelectedEntry()
		{
			if (filterTree.SelectedRow != null)
			{
				// Assumes the row index matches the entry's place in filterEntries, which holds
				// once the list has been sorted by priority.
				filterEntries.RemoveAt(filterTree.SelectedRow.ChildIndex);
				filterTree.UpdateRows();
			}
		}

		/// <summary>
		/// Matches both UpdateTree and RebuildRows, so either can be marshalled onto the tree's
		/// thread.
		/// </summary>
		private delegate void DelegateNewRowUpdateTrace(object filter);

		/// <summary>
		/// Invoke is synchronous, so the rows are rebuilt and the focus item selected before this
		/// returns. Invoke needs the tree's handle to exist.
		/// </summary>
		private void UpdateTree(object focusItem)
		{
			UpdateRootItem();
			object objTmp = filterTree.Invoke(new DelegateNewRowUpdateTrace(RebuildRows), new object[] { focusItem });
		}

		private void RefreshTree()
		{
			UpdateRootItem();
			object objTmp = filterTree.Invoke(new DelegateNewRowUpdateTrace(RebuildRows), new object[] { null });
		}

		/// <summary>
		/// Sets the read-only root row to the opposite of the last including or excluding entry.
		/// </summary>
		private void UpdateRootItem()
		{
			if (filterEntries.Count > 0)
			{
				FilterEntry lastActive = null;
				for (int tmp = filterEntries.Count - 1; tmp >= 0; tmp--)
				{
					FilterEntry fe = filterEntries[tmp];
					if (fe.Included || fe.Excluded)
					{
						lastActive = fe;
						break;
					}
				}
				if (lastActive != null)
				{
					rootItem.Included = !lastActive.Included;
					rootItem.Excluded = !rootItem.Included;
				}
				else
				{
					rootItem.Included = true;
					rootItem.Excluded = false;
				}
			}
			else
			{
				rootItem.Included = true;
				rootItem.Excluded = false;
			}

		}

		/// <summary>
		/// Runs on the tree's thread through Invoke. Any exception is swallowed, which can leave
		/// the rows or the button states stale.
		/// </summary>
		private void RebuildRows(object focusItem)
		{
			try
			{
				// The list is sorted first, so indexes in filterEntries match the tree rows before
				// the rows are rebuilt.
				filterEntries.Sort(priorityComparer);
				// UpdateRows makes the tree call OnGetChildren and OnGetCellData again for the
				// rebuilt rows.
				filterTree.UpdateRows();
				
				UpdateButtonStates();

				// The focused item is located by reference. If it is no longer in the list,
				// nothing is focused.
				if (null != focusItem)
				{
					Row row = filterTree.RootRow.ChildRow(focusItem);
					if (null != row)
					{
						filterTree.FocusRow = row;
						row.EnsureVisible();
						filterTree.SelectedRow = row;
					}
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Example: 4 entries with rows 1 and 2 selected give first 1 and last 2. Down is enabled
		/// because 3 &lt; 4, and up is enabled because 1 &gt; 0.
		/// </summary>
		private void UpdateButtonStates()
		{
			if ((filterEntries.Count == 0) ||
				(filterTree.SelectedItems.Count == 0))
			{
				moveUpButton.Enabled = false;
				moveDownButton.Enabled = false;
				removeButton.Enabled = false;
				return;
			}

			removeButton.Enabled = true;

			int first = 0;
			int last = 0;
			GetSelectedRange(ref first, ref last);

			// Only entries count here, not the trailing root row, so the last real entry cannot
			// move down onto it.
			if (last + 1 < filterEntries.Count)
			{
				moveDownButton.Enabled = true;
			}
			else
			{
				moveDownButton.Enabled = false;
			}

			// Move up needs a row above the selection. The first row, index 0, cannot move.
			if (first > 0 && first + 1 <= filterEntries.Count)
			{
				moveUpButton.Enabled = true;
			}
			else
			{
				moveUpButton.Enabled = false;
			}
		}

		/// <summary>
		/// With nothing selected, first stays int.MaxValue and last stays int.MinValue.
		/// UpdateButtonStates returns early before calling it in that case.
		/// </summary>
		private void GetSelectedRange(ref int first, ref int last)
		{
			first = int.MaxValue;
			last = int.MinValue;

			foreach (Row r in filterTree.SelectedRows)
			{
				if (r.ChildIndex < first)
				{
					first = r.ChildIndex;
				}
				if (r.ChildIndex > last)
				{
					last = r.ChildIndex;
				}
			}
		}

		#endregion

		private void OnControlSizeChanged(object sender, EventArgs e)
		{
			// Centers the Apply strip horizontally. Example: width 800 and strip 99 give a Left of
			// 351.
			int center = this.Width / 2;
			int width = applyToolStrip.Width;
			applyToolStrip.Left = center - (width / 2);
		}


		/// <summary>
		/// Clears the bound list in place, so the tree and the root row update through RefreshTree.
		/// The root row returns to included.
		/// </summary>
		private void OnClearAllClick(object sender, EventArgs e)
		{
			filterEntries.Clear();
			RefreshTree();
		}


		/// <summary>
		/// Called from the main control. Will resize/scale icons and more in this control.
		/// </summary>
		/// <param name="percentageZoom"></param>
		public void ScaleTree(float percentageZoom)
		{
			using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
			{
				// DpiY is a float, so this division is not truncated to an integer.
				dpiScale = graphics.DpiY / 96;
			}

			int checkBoxSize = (int)(13.0f * dpiScale);
			// Example: at 120 DPI the scale is 1.25, and 13 × 1.25 = 16.25 truncates to a 16 px
			// check box.
			disabledCheckBox.Size = new System.Drawing.Size(checkBoxSize, checkBoxSize);
			// A new check box replaces the field here, but checkBoxEditor keeps the control it was
			// given in InitializeComponent.
			editorCheckBox = new CheckBox();
			editorCheckBox.Size = new System.Drawing.Size(checkBoxSize, checkBoxSize);

			filterTree.ScaleTree(percentageZoom);
		}

		#region Component Designer generated code

		/// <summary>
		/// Column Names are set from StringTable numbers that OnGetCellData and OnSetCellValue
		/// compare against, so a renamed column stops matching its branch. Several columns share
		/// one editor here until Refresh replaces some of them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraceFilterControl));
			this.filterGroupBox = new System.Windows.Forms.GroupBox();
			this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this.applyToolStrip = new System.Windows.Forms.ToolStrip();
			this.applyButton = new System.Windows.Forms.ToolStripButton();
			this.filterTree = new Pelreza.SpeedTrace.TraceAnalyzer.VirtualTreeEx();
			this.orderColumn = new Infralution.Controls.VirtualTree.Column();
			this.includeColumn = new Infralution.Controls.VirtualTree.Column();
			this.checkBoxEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.editorCheckBox = new System.Windows.Forms.CheckBox();
			this.excludeColumn = new Infralution.Controls.VirtualTree.Column();
			this.backgroundColorColumn = new Infralution.Controls.VirtualTree.Column();
			this.colorEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.colorEditBox = new Infralution.Controls.UniversalEditBox();
			this.colorColumn = new Infralution.Controls.VirtualTree.Column();
			this.expandAncestorsColumn = new Infralution.Controls.VirtualTree.Column();
			this.functionColumn = new Infralution.Controls.VirtualTree.Column();
			this.textEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.textEditBox = new Infralution.Controls.UniversalEditBox();
			this.argumentsColumn = new Infralution.Controls.VirtualTree.Column();
			this.callNumberColumn = new Infralution.Controls.VirtualTree.Column();
			this.rangeEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.rangeEditBox = new Infralution.Controls.UniversalEditBox();
			this.absoluteTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.threadColumn = new Infralution.Controls.VirtualTree.Column();
			this.lookupEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.lookupEditBox = new Infralution.Controls.UniversalEditBox();
			this.totalTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.cpuTimeColumn = new Infralution.Controls.VirtualTree.Column();
			this.moduleColumn = new Infralution.Controls.VirtualTree.Column();
			this.resultColumn = new Infralution.Controls.VirtualTree.Column();
			this.publicFunctionColumn = new Infralution.Controls.VirtualTree.Column();
			this.filterToolStrip = new System.Windows.Forms.ToolStrip();
			this.addButton = new System.Windows.Forms.ToolStripButton();
			this.removeButton = new System.Windows.Forms.ToolStripButton();
			this.moveDownButton = new System.Windows.Forms.ToolStripButton();
			this.moveUpButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.helpButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.loadButton = new System.Windows.Forms.ToolStripButton();
			this.saveButton = new System.Windows.Forms.ToolStripButton();
			this.disabledCheckBox = new System.Windows.Forms.CheckBox();
			this.expandCollapseButton = new System.Windows.Forms.Button();
			this.treeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.clearAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.titleLabel = new System.Windows.Forms.Label();
			this.disabledCheckBoxEditor = new Infralution.Controls.VirtualTree.CellEditor();
			this.filterGroupBox.SuspendLayout();
			this.toolStripContainer.ContentPanel.SuspendLayout();
			this.toolStripContainer.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer.SuspendLayout();
			this.applyToolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.filterTree)).BeginInit();
			this.filterToolStrip.SuspendLayout();
			this.treeContextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// filterGroupBox
			// 
			this.filterGroupBox.Controls.Add(this.toolStripContainer);
			this.filterGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filterGroupBox.Location = new System.Drawing.Point(0, 0);
			this.filterGroupBox.Margin = new System.Windows.Forms.Padding(0);
			this.filterGroupBox.Name = StringTable.GetString(7403);
			this.filterGroupBox.Padding = new System.Windows.Forms.Padding(0);
			this.filterGroupBox.Size = new System.Drawing.Size(800, 224);
			this.filterGroupBox.TabIndex = 26;
			this.filterGroupBox.TabStop = false;
			this.filterGroupBox.Text = StringTable.GetString(7432);
			// 
			// toolStripContainer
			// 
			this.toolStripContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.toolStripContainer.ContentPanel.Controls.Add(this.applyToolStrip);
			this.toolStripContainer.ContentPanel.Controls.Add(this.filterTree);
			this.toolStripContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.toolStripContainer.ContentPanel.Padding = new System.Windows.Forms.Padding(6);
			this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(793, 173);
			this.toolStripContainer.Location = new System.Drawing.Point(3, 23);
			this.toolStripContainer.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.toolStripContainer.Name = StringTable.GetString(2380);
			this.toolStripContainer.Size = new System.Drawing.Size(793, 198);
			this.toolStripContainer.TabIndex = 22;
			this.toolStripContainer.Text = StringTable.GetString(2380);
			this.toolStripContainer.TopToolStripPanel.Controls.Add(this.filterToolStrip);
			this.toolStripContainer.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// applyToolStrip
			// 
			this.applyToolStrip.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.applyToolStrip.Dock = System.Windows.Forms.DockStyle.None;
			this.applyToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.applyToolStrip.ImageScalingSize = new System.Drawing.Size(16, 16);
			this.applyToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.applyButton});
			this.applyToolStrip.Location = new System.Drawing.Point(334, 139);
			this.applyToolStrip.Name = StringTable.GetString(7527);
			this.applyToolStrip.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
			this.applyToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.applyToolStrip.Size = new System.Drawing.Size(99, 31);
			this.applyToolStrip.TabIndex = 26;
			this.applyToolStrip.Text = StringTable.GetString(3885);
			// 
			// applyButton
			// 
			this.applyButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString(7725))));
			this.applyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.applyButton.Name = StringTable.GetString(7790);
			this.applyButton.Size = new System.Drawing.Size(95, 28);
			this.applyButton.Text = StringTable.GetString(3885);
			this.applyButton.Click += new System.EventHandler(this.OnApplyClick);
			// 
			// filterTree
			// 
			this.filterTree.AllowAutoScrollMainColumn = false;
			this.filterTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.filterTree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.filterTree.CellDataHandler = null;
			this.filterTree.ColumnCustomizeFormTitle = "";
			this.filterTree.Columns.Add(this.orderColumn);
			this.filterTree.Columns.Add(this.includeColumn);
			this.filterTree.Columns.Add(this.excludeColumn);
			this.filterTree.Columns.Add(this.backgroundColorColumn);
			this.filterTree.Columns.Add(this.colorColumn);
			this.filterTree.Columns.Add(this.expandAncestorsColumn);
			this.filterTree.Columns.Add(this.functionColumn);
			this.filterTree.Columns.Add(this.argumentsColumn);
			this.filterTree.Columns.Add(this.callNumberColumn);
			this.filterTree.Columns.Add(this.absoluteTimeColumn);
			this.filterTree.Columns.Add(this.threadColumn);
			this.filterTree.Columns.Add(this.totalTimeColumn);
			this.filterTree.Columns.Add(this.cpuTimeColumn);
			this.filterTree.Columns.Add(this.moduleColumn);
			this.filterTree.Columns.Add(this.resultColumn);
			this.filterTree.Columns.Add(this.publicFunctionColumn);
			this.filterTree.ContextMenuResetToDefaultsEnabled = true;
			this.filterTree.DefaultRowStyle = null;
			this.filterTree.EnableIndentIndication = true;
			this.filterTree.ExpandOnDoubleClick = false;
			this.filterTree.HeaderHeight = 17;
			this.filterTree.HighlightText = null;
			this.filterTree.IsHighlightingActive = true;
			this.filterTree.KeepSelection = true;
			this.filterTree.Location = new System.Drawing.Point(2, 2);
			this.filterTree.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.filterTree.MaxRowHeight = 119;
			this.filterTree.MinLevel = 0;
			this.filterTree.MinRowHeight = 13;
			this.filterTree.Name = StringTable.GetString(3204);
			this.filterTree.RowEvenStyleBackup = null;
			this.filterTree.RowHeight = 17;
			this.filterTree.RowOddStyleBackup = null;
			this.filterTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.filterTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.filterTree.RowStyle.BackColor = System.Drawing.Color.White;
			this.filterTree.ScalingFactor = 0.975F;
			this.filterTree.ShowIndentIndication = false;
			this.filterTree.ShowRowHeaders = true;
			this.filterTree.Size = new System.Drawing.Size(788, 136);
			this.filterTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.Office2003;
			this.filterTree.TabIndex = 11;
			this.filterTree.TurnOffIndentationIndication = false;
			this.filterTree.UseHierachicSelection = false;
			// 
			// orderColumn
			// 
			this.orderColumn.Caption = StringTable.GetString(7843);
			this.orderColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
			this.orderColumn.Name = StringTable.GetString(5971);
			this.orderColumn.Sortable = false;
			this.orderColumn.Width = 60;
			// 
			// includeColumn
			// 
			this.includeColumn.Caption = StringTable.GetString(7860);
			this.includeColumn.CellEditor = this.checkBoxEditor;
			this.includeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
			this.includeColumn.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
			this.includeColumn.HeaderStyle.Font = new System.Drawing.Font(StringTable.GetString(3107), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.includeColumn.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.includeColumn.Name = StringTable.GetString(6012);
			this.includeColumn.Sortable = false;
			this.includeColumn.Width = 70;
			// 
			// checkBoxEditor
			// 
			this.checkBoxEditor.Control = this.editorCheckBox;
			this.checkBoxEditor.DisplayMode = Infralution.Controls.VirtualTree.CellEditorDisplayMode.Always;
			this.checkBoxEditor.UseCellHeight = false;
			this.checkBoxEditor.UseCellWidth = false;
			this.checkBoxEditor.UsesLeftRightKeys = false;
			this.checkBoxEditor.UsesUpDownKeys = false;
			// 
			// editorCheckBox
			// 
			this.editorCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.editorCheckBox.Location = new System.Drawing.Point(0, 28);
			this.editorCheckBox.Name = StringTable.GetString(2804);
			this.editorCheckBox.Size = new System.Drawing.Size(13, 13);
			this.editorCheckBox.TabIndex = 24;
			this.editorCheckBox.Visible = false;
			// 
			// excludeColumn
			// 
			this.excludeColumn.Caption = StringTable.GetString(7875);
			this.excludeColumn.CellEditor = this.checkBoxEditor;
			this.excludeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.excludeColumn.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
			this.excludeColumn.HeaderStyle.Font = new System.Drawing.Font(StringTable.GetString(3107), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.excludeColumn.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.excludeColumn.Name = StringTable.GetString(6053);
			this.excludeColumn.Sortable = false;
			this.excludeColumn.Width = 70;
			// 
			// backgroundColorColumn
			// 
			this.backgroundColorColumn.Caption = StringTable.GetString(7890);
			this.backgroundColorColumn.CellEditor = this.colorEditor;
			this.backgroundColorColumn.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
			this.backgroundColorColumn.HeaderStyle.Font = new System.Drawing.Font(StringTable.GetString(3107), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.backgroundColorColumn.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.backgroundColorColumn.Name = StringTable.GetString(6233);
			this.backgroundColorColumn.Width = 60;
			// 
			// colorEditor
			// 
			this.colorEditor.Control = this.colorEditBox;
			// 
			// colorEditBox
			// 
			this.colorEditBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.colorEditBox.Location = new System.Drawing.Point(0, 28);
			this.colorEditBox.Name = StringTable.GetString(2862);
			this.colorEditBox.Size = new System.Drawing.Size(195, 19);
			this.colorEditBox.TabIndex = 23;
			this.colorEditBox.Visible = false;
			// 
			// colorColumn
			// 
			this.colorColumn.Caption = StringTable.GetString(7923);
			this.colorColumn.CellEditor = this.colorEditor;
			this.colorColumn.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
			this.colorColumn.HeaderStyle.Font = new System.Drawing.Font(StringTable.GetString(3107), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.colorColumn.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.colorColumn.Name = StringTable.GetString(6398);
			this.colorColumn.Width = 60;
			// 
			// expandAncestorsColumn
			// 
			this.expandAncestorsColumn.Caption = StringTable.GetString(7934);
			this.expandAncestorsColumn.HeaderStyle.BackColor = System.Drawing.Color.Transparent;
			this.expandAncestorsColumn.HeaderStyle.Font = new System.Drawing.Font(StringTable.GetString(3107), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.expandAncestorsColumn.HeaderStyle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.expandAncestorsColumn.Name = StringTable.GetString(6178);
			this.expandAncestorsColumn.Sortable = false;
			this.expandAncestorsColumn.Width = 70;
			// 
			// functionColumn
			// 
			this.functionColumn.Caption = StringTable.GetString(7967);
			this.functionColumn.CellEditor = this.textEditor;
			this.functionColumn.Name = StringTable.GetString(6094);
			this.functionColumn.Sortable = false;
			this.functionColumn.Width = 420;
			// 
			// textEditor
			// 
			this.textEditor.Control = this.textEditBox;
			// 
			// textEditBox
			// 
			this.textEditBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textEditBox.Location = new System.Drawing.Point(0, 28);
			this.textEditBox.Name = StringTable.GetString(2897);
			this.textEditBox.Size = new System.Drawing.Size(195, 19);
			this.textEditBox.TabIndex = 22;
			this.textEditBox.Visible = false;
			// 
			// argumentsColumn
			// 
			this.argumentsColumn.Caption = StringTable.GetString(10244);
			this.argumentsColumn.CellEditor = this.textEditor;
			this.argumentsColumn.Name = StringTable.GetString(10045);
			this.argumentsColumn.Width = 120;
			// 
			// callNumberColumn
			// 
			this.callNumberColumn.Caption = StringTable.GetString(7021);
			this.callNumberColumn.CellEditor = this.rangeEditor;
			this.callNumberColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.callNumberColumn.Name = StringTable.GetString(9875);
			this.callNumberColumn.Width = 80;
			// 
			// rangeEditor
			// 
			this.rangeEditor.Control = this.rangeEditBox;
			// 
			// rangeEditBox
			// 
			this.rangeEditBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rangeEditBox.Location = new System.Drawing.Point(0, 28);
			this.rangeEditBox.Name = StringTable.GetString(1601);
			this.rangeEditBox.ShowPreview = false;
			this.rangeEditBox.Size = new System.Drawing.Size(195, 17);
			this.rangeEditBox.TabIndex = 25;
			this.rangeEditBox.Visible = false;
			// 
			// absoluteTimeColumn
			// 
			this.absoluteTimeColumn.Caption = StringTable.GetString(10281);
			this.absoluteTimeColumn.CellEditor = this.rangeEditor;
			this.absoluteTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.absoluteTimeColumn.Name = StringTable.GetString(9920);
			this.absoluteTimeColumn.Sortable = false;
			this.absoluteTimeColumn.Width = 160;
			// 
			// threadColumn
			// 
			this.threadColumn.Caption = StringTable.GetString(8007);
			this.threadColumn.CellEditor = this.lookupEditor;
			this.threadColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.threadColumn.Name = StringTable.GetString(6984);
			this.threadColumn.Sortable = false;
			this.threadColumn.Width = 80;
			// 
			// lookupEditor
			// 
			this.lookupEditor.Control = this.lookupEditBox;
			// 
			// lookupEditBox
			// 
			this.lookupEditBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lookupEditBox.Location = new System.Drawing.Point(0, 28);
			this.lookupEditBox.Name = StringTable.GetString(2948);
			this.lookupEditBox.Size = new System.Drawing.Size(195, 19);
			this.lookupEditBox.TabIndex = 21;
			this.lookupEditBox.Visible = false;
			// 
			// totalTimeColumn
			// 
			this.totalTimeColumn.Caption = StringTable.GetString(10302);
			this.totalTimeColumn.CellEditor = this.rangeEditor;
			this.totalTimeColumn.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.totalTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString(10335))));
			this.totalTimeColumn.Name = StringTable.GetString(9963);
			this.totalTimeColumn.Sortable = false;
			this.totalTimeColumn.Width = 160;
			// 
			// cpuTimeColumn
			// 
			this.cpuTimeColumn.Caption = StringTable.GetString(10390);
			this.cpuTimeColumn.CellEditor = this.rangeEditor;
			this.cpuTimeColumn.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString(10419))));
			this.cpuTimeColumn.Name = StringTable.GetString(10006);
			this.cpuTimeColumn.Sortable = false;
			this.cpuTimeColumn.Width = 160;
			// 
			// moduleColumn
			// 
			this.moduleColumn.Active = false;
			this.moduleColumn.Caption = StringTable.GetString(9028);
			this.moduleColumn.CellEditor = this.rangeEditor;
			this.moduleColumn.Name = StringTable.GetString(6490);
			this.moduleColumn.Sortable = false;
			this.moduleColumn.Width = 220;
			// 
			// resultColumn
			// 
			this.resultColumn.Caption = StringTable.GetString(10470);
			this.resultColumn.CellEditor = this.textEditor;
			this.resultColumn.Name = StringTable.GetString(10104);
			this.resultColumn.Width = 120;
			// 
			// publicFunctionColumn
			// 
			this.publicFunctionColumn.Caption = StringTable.GetString(8991);
			this.publicFunctionColumn.CellEditor = this.lookupEditor;
			this.publicFunctionColumn.Name = StringTable.GetString(6433);
			this.publicFunctionColumn.Sortable = false;
			this.publicFunctionColumn.Width = 120;
			// 
			// filterToolStrip
			// 
			this.filterToolStrip.Dock = System.Windows.Forms.DockStyle.None;
			this.filterToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.filterToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.addButton,
			this.removeButton,
			this.moveDownButton,
			this.moveUpButton,
			this.toolStripSeparator1,
			this.helpButton,
			this.toolStripSeparator2,
			this.loadButton,
			this.saveButton});
			this.filterToolStrip.Location = new System.Drawing.Point(3, 0);
			this.filterToolStrip.Name = StringTable.GetString(1678);
			this.filterToolStrip.Size = new System.Drawing.Size(176, 25);
			this.filterToolStrip.TabIndex = 0;
			// 
			// addButton
			// 
			this.addButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.addButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString(9060))));
			this.addButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addButton.Name = StringTable.GetString(2419);
			this.addButton.Size = new System.Drawing.Size(23, 22);
			this.addButton.Text = StringTable.GetString(9127);
			this.addButton.Click += new System.EventHandler(this.OnAddClick);
			// 
			// removeButton
			// 
			this.removeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.removeButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString(9156))));
			this.removeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.removeButton.Name = StringTable.GetString(2474);
			this.removeButton.Size = new System.Drawing.Size(23, 22);
			this.removeButton.Text = StringTable.GetString(1942);
			this.removeButton.Click += new System.EventHandler(this.OnRemoveClick);
			// 
			// moveDownButton
			// 
			this.moveDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.moveDownButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString(1963))));
			this.moveDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.moveDownButton.Name = StringTable.GetString(2020);
			this.moveDownButton.Size = new System.Drawing.Size(23, 22);
			this.moveDownButton.Text = StringTable.GetString(2065);
			this.moveDownButton.Click += new System.EventHandler(this.OnMoveDownClick);
			// 
			// moveUpButton
			// 
			this.moveUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.moveUpButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString(2082))));
			this.moveUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.moveUpButton.Name = StringTable.GetString(2135);
			this.moveUpButton.Size = new System.Drawing.Size(23, 22);
			this.moveUpButton.Text = StringTable.GetString(2176);
			this.moveUpButton.Click += new System.EventHandler(this.OnMoveUpClick);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = StringTable.GetString(3910);
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// helpButton
			// 
			this.helpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.helpButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString(9217))));
			this.helpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.helpButton.Name = StringTable.GetString(9268);
			this.helpButton.Size = new System.Drawing.Size(23, 22);
			this.helpButton.Text = StringTable.GetString(9307);
			this.helpButton.Click += new System.EventHandler(this.OnHelpClick);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = StringTable.GetString(9316);
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// loadButton
			// 
			this.loadButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.loadButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString(9355))));
			this.loadButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.loadButton.Name = StringTable.GetString(9418);
			this.loadButton.Size = new System.Drawing.Size(23, 22);
			this.loadButton.Text = StringTable.GetString(10513);
			this.loadButton.ToolTipText = StringTable.GetString(9469);
			this.loadButton.Click += new System.EventHandler(this.OnLoadClick);
			// 
			// saveButton
			// 
			this.saveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.saveButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString(9512))));
			this.saveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.saveButton.Name = StringTable.GetString(9577);
			this.saveButton.Size = new System.Drawing.Size(23, 22);
			this.saveButton.Text = StringTable.GetString(9630);
			this.saveButton.ToolTipText = StringTable.GetString(9630);
			this.saveButton.Click += new System.EventHandler(this.OnSaveClick);
			// 
			// disabledCheckBox
			// 
			this.disabledCheckBox.Enabled = false;
			this.disabledCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.disabledCheckBox.Location = new System.Drawing.Point(0, 28);
			this.disabledCheckBox.Name = StringTable.GetString(2983);
			this.disabledCheckBox.Size = new System.Drawing.Size(13, 13);
			this.disabledCheckBox.TabIndex = 24;
			this.disabledCheckBox.Visible = false;
			// 
			// expandCollapseButton
			// 
			this.expandCollapseButton.FlatAppearance.BorderSize = 0;
			this.expandCollapseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.expandCollapseButton.Font = new System.Drawing.Font(StringTable.GetString(9725), 6F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.expandCollapseButton.Image = ImageResources.arrowup;
			this.expandCollapseButton.Location = new System.Drawing.Point(8, 0);
			this.expandCollapseButton.Margin = new System.Windows.Forms.Padding(0);
			this.expandCollapseButton.Name = StringTable.GetString(9740);
			this.expandCollapseButton.Size = new System.Drawing.Size(16, 16);
			this.expandCollapseButton.TabIndex = 21;
			this.expandCollapseButton.UseVisualStyleBackColor = true;
			// 
			// treeContextMenu
			// 
			this.treeContextMenu.ImageScalingSize = new System.Drawing.Size(16, 16);
			this.treeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.clearAllMenuItem});
			this.treeContextMenu.Name = StringTable.GetString(3016);
			this.treeContextMenu.Size = new System.Drawing.Size(127, 34);
			// 
			// clearAllMenuItem
			// 
			this.clearAllMenuItem.Image = ImageResources.DeleteIcon;
			this.clearAllMenuItem.Name = StringTable.GetString(1400);
			this.clearAllMenuItem.Size = new System.Drawing.Size(126, 30);
			this.clearAllMenuItem.Text = StringTable.GetString(3069);
			this.clearAllMenuItem.Click += new System.EventHandler(this.OnClearAllClick);
			// 
			// titleLabel
			// 
			this.titleLabel.AutoSize = true;
			this.titleLabel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.titleLabel.Location = new System.Drawing.Point(24, 3);
			this.titleLabel.Name = StringTable.GetString(5590);
			this.titleLabel.Size = new System.Drawing.Size(117, 13);
			this.titleLabel.TabIndex = 23;
			this.titleLabel.Text = StringTable.GetString(9672);
			// 
			// disabledCheckBoxEditor
			// 
			this.disabledCheckBoxEditor.Control = this.disabledCheckBox;
			this.disabledCheckBoxEditor.UseCellHeight = false;
			this.disabledCheckBoxEditor.UseCellWidth = false;
			this.disabledCheckBoxEditor.UsesLeftRightKeys = false;
			this.disabledCheckBoxEditor.UsesUpDownKeys = false;
			// 
			// TraceFilterControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.expandCollapseButton);
			this.Controls.Add(this.editorCheckBox);
			this.Controls.Add(this.rangeEditBox);
			this.Controls.Add(this.lookupEditBox);
			this.Controls.Add(this.textEditBox);
			this.Controls.Add(this.colorEditBox);
			this.Controls.Add(this.filterGroupBox);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = StringTable.GetString(10536);
			this.Size = new System.Drawing.Size(800, 224);
			this.SizeChanged += new System.EventHandler(this.OnControlSizeChanged);
			this.filterGroupBox.ResumeLayout(false);
			this.toolStripContainer.ContentPanel.ResumeLayout(false);
			this.toolStripContainer.ContentPanel.PerformLayout();
			this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer.TopToolStripPanel.PerformLayout();
			this.toolStripContainer.ResumeLayout(false);
			this.toolStripContainer.PerformLayout();
			this.applyToolStrip.ResumeLayout(false);
			this.applyToolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.filterTree)).EndInit();
			this.filterToolStrip.ResumeLayout(false);
			this.filterToolStrip.PerformLayout();
			this.treeContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

	}
}
