/*
 * Shows bookmarked trace nodes as rows of a dockable virtual tree and keeps that list in step with
 * the rest of the analyzer. Rows come from an ArrayList given to LoadRows, and the tree then calls
 * GetCellData for each visible cell. GetCellData picks a value by column, reading the project's
 * callback settings and the clock from shared static state. Sorting replaces the data source with
 * a list ordered by TraceNodeComparer, and edits to column02 are written back to the node's
 * Description. Unit changes and saved column layouts reach the tree through the ITraceView
 * methods.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using Pelreza.SpeedTrace;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using TraceViewer;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
	public class ShowBookmarksTrace : WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView
	{
		#region Event interface

		public event LoadProgressHandler	LoadProgress;
		public event WasCanceledHandler		WasCanceled;

		#endregion Event interface

		#region Variables

		private TraceTree virtualTree;
		/// <summary>
		/// One comparer is reused for every sort; each change of sort column overwrites its
		/// parameter and direction.
		/// </summary>
		private readonly TraceNodeComparer		sortHelper = new TraceNodeComparer();

		private	Infralution.Controls.VirtualTree.Column column00;
		private Infralution.Controls.VirtualTree.Column column01;
		private Infralution.Controls.VirtualTree.Column column02;
		private Infralution.Controls.VirtualTree.Column column06;
		private Infralution.Controls.VirtualTree.Column column09;
		private Infralution.Controls.VirtualTree.Column column10;

		private Infralution.Controls.VirtualTree.Column column03;
		private Infralution.Controls.VirtualTree.Column column04;
		private Infralution.Controls.VirtualTree.Column column11;
		private Infralution.Controls.VirtualTree.ObjectRowBinding startTimeRowBinding;
		private Infralution.Controls.VirtualTree.ObjectRowBinding endTimeRowBinding;
		private Infralution.Controls.VirtualTree.ObjectRowBinding callbackReturnedCallRowBinding;
		private Infralution.Controls.VirtualTree.Column column05;
		private Infralution.Controls.VirtualTree.CellEditor cellEditor1;
		/// <summary>
		/// Unit multiplier passed to FormatTimeRatio for durations. ProcessUnitChange sets it, and
		/// sets it to 0 when no unit name is given.
		/// </summary>
		private double stampMultiplicator = 0.001;

		#endregion Variables

		#region Constructor

		public ShowBookmarksTrace()
		{
			InitializeComponent();

			// Closing the dock content hides it instead of disposing it, so the same instance and
			// its rows survive being reopened.
			HideOnClose = true;
			// The tree stores no cell values itself: every cell is filled on demand by
			// GetCellData, and edits come back through SetCellValue.
			virtualTree.GetCellData += new Infralution.Controls.VirtualTree.GetCellDataHandler(this.GetCellData);
			virtualTree.SetCellValue += new Infralution.Controls.VirtualTree.SetCellValueHandler(this.SetCellValue);

			virtualTree.SortColumnChanged +=new EventHandler(virtualTree_SortColumnChanged);
			// Must run after InitializeComponent, which leaves cellEditor1.Control set to null.
			cellEditor1.Control = new Infralution.Controls.UniversalEditBox();
		}

		#endregion Constructor

		#region Properties

		public long TraceLength
		{
			get
			{ return TraceSession2.Clock.ClockSpeed;}
		}

		#endregion Properties

		#region Functions

		private void SetCellValue(object sender, Infralution.Controls.VirtualTree.SetCellValueEventArgs e)
		{
			// The check compares column names, not instances. Edits in any other column are
			// ignored.
			if (e.Column.Name == column02.Name)
			{
				if(e.Row.Item is TraceNode view)
				{
					view.Description = e.NewValue.ToString();
				}
			}
		}

		/// <summary>
		/// Set the Treelist with the data
		/// </summary>
		/// <param name="data">the data as arraylist</param>
		public void LoadRows(ArrayList data)
		{
			virtualTree.DataSource = data;
			// The tree only re-queries its rows after UpdateRows, so new data appears only once
			// this runs.
			virtualTree.UpdateRows();
		}

		void GetCellData(object sender, Infralution.Controls.VirtualTree.GetCellDataEventArgs e)
		{
			try
			{
				// Rows whose item is not a TraceNode get no value, so their cells stay empty.
				if (!(e.Row.Item is TraceNode view)) return;

				// This test stands alone, outside the else-if chain. After it the chain still runs
				// but matches no other column, so the index is the only value set.
				if (e.Column == column03)
				{
					e.CellData.Value = view.Index;
					e.CellData.Format = Strings.Format15;
				}
				if (e.Column == column00)
				{
					e.CellData.Value = view.BookmarkId;
					e.CellData.Format = Strings.Format15;
				}
				else if (e.Column == column01)
				{
					DateTime d = view.EventDateTime;
					// DateTime.MaxValue marks a node without a time; such cells are left empty.
					if (d < DateTime.MaxValue)
					{
						e.CellData.Value = d;
						e.CellData.Format = Strings.Format15;
					}
				}
				else if (e.Column == column09) 
				{
					// The clock's null object shows StringNull instead of a thread id and skips
					// the shared cell formatting.
					if (view != TraceSession2.Clock.NullObject)
					{
						e.CellData.Value = view.ThreadId;
						MainForm.FormatCellData(e, view);
					}
					else e.CellData.Value = Strings.StringNull;
				}
				else if (e.Column == column02)
				{
					e.CellData.Value = view.Description;
					// Every request for this cell installs a fresh CellEditor wrapping a new
					// TextBox, replacing the designer's cellEditor1 on this column.
					column02.CellEditor = new Infralution.Controls.VirtualTree.CellEditor(new TextBox());
				}
				else if (e.Column == column11)
				{
					// Settings are read from the first target computer and process on every cell
					// request. When argument access is disabled the value stays unset and the cell
					// is blank.
					ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters apiC = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters;
					
					if (apiC.AccessArguments.Enabled)
						e.CellData.Value = view.Arguments;

				}
				else if (e.Column == column05)
				{
					ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters apiC = Program.MainOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI.CallbackAPIParameters;

					if (apiC.AccessReturnValue.Enabled)
						e.CellData.Value = view.ReturnValue;
				}
				else if (e.Column == column04)
				{
					e.CellData.Value = view.ModuleDescriptor.DisplayModuleName;
				}
				else if (e.Column.Name == column06.Name)
				{
					bool isInvalid = false;
					// GetDurationTime reports through the ref flag whether the duration is
					// invalid.
					long deltaTime = view.GetDurationTime(ref isInvalid);
					// The duration is formatted against TraceLength (the clock's ticks per second) with
					// the current unit multiplier; with the default 0.001 it is shown in milliseconds.
					string val = MainForm.FormatTimeRatio(deltaTime, TraceLength, stampMultiplicator);
					e.CellData.Value = val;
					// Only valid durations take the style bound for this column in
					// callbackReturnedCallRowBinding, on even and odd rows alike; invalid ones
					// keep the default look.
					if (!isInvalid)
					{
						Infralution.Controls.VirtualTree.CellBinding rowCellBinding = callbackReturnedCallRowBinding.CellBindings[e.Column];

						if (rowCellBinding != null)
						{
							e.CellData.EvenStyle = rowCellBinding.Style;
							e.CellData.OddStyle = rowCellBinding.Style;
						}
					}
				}

				
			}
			catch (Exception ex)
			{
				// Logging here keeps a failing cell from stopping the rest of the tree from being
				// drawn.
				MainForm.LogException(ex);
			}


		}

		/// <summary>
		/// One node was double clicked
		/// </summary>
		private void virtualTree_DoubleClick(object sender, EventArgs e)
		{
			TraceNode view = (TraceNode)virtualTree.SelectedItem;
			if (view != null)
			{
				// The node is handed to the host so the main trace view can move to the bookmarked
				// position.
				Program.Host.ShowTracePosition(view);
			}
		}

		private void virtualTree_SortColumnChanged(object sender, EventArgs e)
		{
			try
			{
				// A null sort column leaves the current order untouched.
				if (virtualTree.SortColumn == null)
				{
					return;
				}

				this.sortHelper.SortParameter = virtualTree.SortColumn.Name;
				// Descending maps to -1 and every other direction to 1, the sign the comparer
				// uses.
				this.sortHelper.SortDirection = virtualTree.SortColumn.SortDirection == ListSortDirection.Descending ? -1 : 1;
				// The sorted list replaces the data source. If the current source is not an
				// ArrayList, for example after CleanUp set it to null, null is passed on.
				virtualTree.DataSource = TraceView.SortItems(virtualTree.DataSource as ArrayList, this.sortHelper);
			}
			catch (Exception ex)
			{
				MainForm.LogException(ex);
			}
		}

		private void ShowBookmarksTrace_SizeChanged(object sender, EventArgs e)
		{
			// Columns are refreshed before the size check, so this also happens at minimum size.
			virtualTree.RefreshAllColumns();

			if (Size == MinimumSize)
				return;

			SuspendLayout();
			// Stretches the tree from its left edge to the form's right edge.
			virtualTree.Width = Width - virtualTree.Left;
			ResumeLayout();
		}

		/// <summary>
		/// Set the given output data.
		/// </summary>
		/// <param name="data">The new data</param>
		/// <param name="doEverything">Should all lists be regenerated</param>
		public void SetOutputData(TraceData data, bool doEverything)
		{
		}

		/// <summary>
		/// Update only the ui.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event parameters</param>
		public void LoadUiUpdate(object sender, EventArgs e)
		{
		}


		/// <summary>
		/// Clean the view up.
		/// </summary>
		/// <param name="all">Should all ui parts be clean</param>
		public void CleanUp(bool all)
		{
			// The argument is not consulted: the rows are always cleared and the tree re-queried.
			virtualTree.DataSource = null;
			virtualTree.UpdateRows();
		}

		/// <summary>
		/// Change the measure policy for the autoscaling of columns
		/// </summary>
		/// <param name="policy">The new policy</param>
		public void ChangeColumnPolicy(Infralution.Controls.VirtualTree.ColumnAutoSizePolicy policy)
		{
			// Only column09, the tree's main column, takes the new policy.
			column09.AutoSizePolicy = policy;
		}

		/// <summary>
		/// Load the ui config.
		/// </summary>
		/// <param name="appDir">Application data directory</param>
		/// <returns>Returns true if the configurations has been successfully loaded</returns>
		public bool LoadUiSettings(string appDir)
		{
			try
			{
				// The same file name is written by SaveUiSettings, so a saved layout is read back
				// here.
				string fileName = Path.Combine(appDir, Strings.TimeConfigFileName);
				if (!File.Exists(fileName)) return false;

				var xmlReader = new XmlTextReader(fileName);
				// With no resolver, external DTDs and entities referenced by the file are not
				// fetched.
				xmlReader.XmlResolver = null;
				virtualTree.ReadXml(xmlReader);
				xmlReader.Close();

				return true;
			}
			catch (Exception ex)
			{
				MainForm.LogException(ex);
				// On failure one retry is made from the default directory; the guard stops further
				// recursion. The retry's result is discarded and false is returned anyway.
				if (appDir != MainForm.DefaultConfigDir)
					LoadUiSettings(MainForm.DefaultConfigDir);
				return false;
			}
		}

		/// <summary>
		/// Save the ui config.
		/// </summary>
		/// <param name="appDir">Application data directory</param>
		public void SaveUiSettings(string appDir)
		{
			try
			{
				// Resets the live zoom to 1 before saving, so the stored layout is independent of
				// the current zoom.
				virtualTree.SetZoomFactor(1f);
				string fileName = Path.Combine(appDir, Strings.TimeConfigFileName);
				var xmlWriter = new XmlTextWriter(fileName, System.Text.Encoding.Default);
				virtualTree.WriteXml(xmlWriter, Strings.XmlOutputName);
				xmlWriter.Close();
			}
			catch (Exception ex)
			{
				MainForm.LogException(ex);
			}
		}

		/// <summary>
		/// Change the unit in all ui parts of this subform
		/// </summary>
		/// <param name="multiplicator">The float multiplicator</param>
		/// <param name="unitName">The unit name, null means clocks</param>
		public void ProcessUnitChange(double multiplicator, String unitName)
		{
			// Stays null when no unit is given; appending null adds nothing, so the captions lose
			// their unit suffix.
			String unitNameFull = null;
			if (!String.IsNullOrEmpty(unitName))
			{
				unitNameFull = Strings.OpenBracket + unitName + Strings.CloseBracket;
				stampMultiplicator = multiplicator;
			}
			else
			{
				// A multiplier of 0 stands for showing raw clock values.
				stampMultiplicator = 0;
			}
			// The caption is first stripped of any earlier unit suffix, so repeated unit changes
			// replace the suffix instead of stacking it.
			column06.Caption = StripTimeStampUnitName(column06.Caption) + unitNameFull;
			column10.Caption = StripTimeStampUnitName(column10.Caption) + unitNameFull;
			virtualTree.UpdateRows();
		}

		private String StripTimeStampUnitName(String input)
		{
			// A bracket at position 0 is not cut, because idx must be above 0. With a caption such
			// as "Arguments" followed by a bracketed unit, everything from the bracket on is
			// removed and the trailing space trimmed, leaving "Arguments".
			int idx = input.IndexOf(Strings.OpenBracket, StringComparison.Ordinal);
			if (idx > 0) {
				input = input.Substring(0, idx);
			}
			return input.TrimEnd();
		}

		#endregion Functions

		#region Designer
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowBookmarksTrace));
			this.virtualTree = new TraceTree();
			this.column00 = new Infralution.Controls.VirtualTree.Column();
			this.column01 = new Infralution.Controls.VirtualTree.Column();
			this.column04 = new Infralution.Controls.VirtualTree.Column();
			this.column05 = new Infralution.Controls.VirtualTree.Column();
			this.column09 = new Infralution.Controls.VirtualTree.Column();
			this.cellEditor1 = new Infralution.Controls.VirtualTree.CellEditor();
			this.column02 = new Infralution.Controls.VirtualTree.Column();
			this.column03 = new Infralution.Controls.VirtualTree.Column();
			this.column11 = new Infralution.Controls.VirtualTree.Column();
			this.column06 = new Infralution.Controls.VirtualTree.Column();
			this.column10 = new Infralution.Controls.VirtualTree.Column();
			this.endTimeRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.startTimeRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			this.callbackReturnedCallRowBinding = new Infralution.Controls.VirtualTree.ObjectRowBinding();
			((System.ComponentModel.ISupportInitialize)(this.virtualTree)).BeginInit();
			this.SuspendLayout();
			// 
			// virtualTree
			// 
			this.virtualTree.AllowAutoScrollMainColumn = false;
			this.virtualTree.AllowDrop = true;
			this.virtualTree.ColumnCustomizeFormTitle = "Select Bookmark Columns";
			this.virtualTree.Columns.Add(this.column00);
			this.virtualTree.Columns.Add(this.column01);
			this.virtualTree.Columns.Add(this.column04);
			this.virtualTree.Columns.Add(this.column05);
			this.virtualTree.Columns.Add(this.column09);
			this.virtualTree.Columns.Add(this.column02);
			this.virtualTree.Columns.Add(this.column03);
			this.virtualTree.Columns.Add(this.column11);
			this.virtualTree.Columns.Add(this.column06);
			this.virtualTree.Columns.Add(this.column10);
			this.virtualTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.virtualTree.Editors.Add(this.cellEditor1);
			this.virtualTree.EnableFinalPixelScrolling = true;
			this.virtualTree.EnableIndentIndication = false;
			this.virtualTree.Location = new System.Drawing.Point(0, 0);
			this.virtualTree.MainColumn = this.column09;
			this.virtualTree.MainColumnIndent = 0;
			this.virtualTree.Name = "virtualTree";
			this.virtualTree.RowBindings.Add(this.startTimeRowBinding);
			this.virtualTree.RowBindings.Add(this.endTimeRowBinding);
			this.virtualTree.RowBindings.Add(this.callbackReturnedCallRowBinding);
			this.virtualTree.RowEvenStyleBackup = null;
			this.virtualTree.RowOddStyleBackup = null;
			this.virtualTree.RowSelectedUnfocusedStyle.BackColor = System.Drawing.Color.DimGray;
			this.virtualTree.RowSelectedUnfocusedStyle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.virtualTree.RowStyle.BackColor = System.Drawing.Color.White;
			this.virtualTree.ShowRootRow = false;
			this.virtualTree.Size = new System.Drawing.Size(685, 178);
			this.virtualTree.StyleTemplate = Infralution.Controls.VirtualTree.StyleTemplate.WinXP;
			this.virtualTree.TabIndex = 3;
			this.virtualTree.DoubleClick += new System.EventHandler(this.virtualTree_DoubleClick);
			// 
			// column00
			// 
			this.column00.Caption = "Index";
			this.column00.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.column00.HeaderStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.column00.Name = "column0";
			this.column00.Width = 140;
			// 
			// column01
			// 
			this.column01.Active = false;
			this.column01.Caption = "Index No.";
			this.column01.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.column01.Name = "column1";
			this.column01.Width = 140;
			// 
			// column04
			// 
			this.column04.Caption = "TID";
			this.column04.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Center;
			this.column04.Name = "column2";
			this.column04.Width = 50;
			// 
			// column05
			// 
			this.column05.Caption = "Date-Time";
			this.column05.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.column05.Name = "column3";
			// 
			// column09
			// 
			this.column09.Caption = "Marked Trace Position";
			this.column09.Name = "column9";
			this.column09.Width = 300;
			// 
			// column02
			// 
			this.column02.Active = false;
			this.column02.Caption = "The Exitcall";
			this.column02.CellEditor = this.cellEditor1;
			this.column02.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Near;
			this.column02.Name = "column10";
			this.column02.Sortable = false;
			this.column02.Width = 400;
			// 
			// cellEditor1
			// 
			this.cellEditor1.Control = null;
			// 
			// column03
			// 
			this.column03.Active = false;
			this.column03.Caption = "Time";
			this.column03.CellStyle.BorderWidth = 0;
			this.column03.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.column03.Name = "column16";
			this.column03.Width = 70;
			// 
			// column11
			// 
			this.column11.Caption = "Module";
			this.column11.Name = "column11";
			this.column11.Width = 200;
			// 
			// column06
			// 
			this.column06.Caption = "Arguments";
			this.column06.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.column06.Icon = ((System.Drawing.Icon)(resources.GetObject("column06.Icon")));
			this.column06.Name = "column6";
			this.column06.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.column06.Width = 140;
			// 
			// column10
			// 
			this.column10.Active = false;
			this.column10.Caption = "Return Value";
			this.column10.CellStyle.HorzAlignment = System.Drawing.StringAlignment.Far;
			this.column10.Icon = ((System.Drawing.Icon)(resources.GetObject("column10.Icon")));
			this.column10.Name = "column12";
			this.column10.SortDirection = System.ComponentModel.ListSortDirection.Descending;
			this.column10.Width = 140;
			// 
			// startTimeRowBinding
			// 
			this.startTimeRowBinding.Name = "StartTimes";
			this.startTimeRowBinding.Style.BackColor = System.Drawing.Color.Yellow;
			this.startTimeRowBinding.Style.ForeColor = System.Drawing.Color.Blue;
			// 
			// endTimeRowBinding
			// 
			this.endTimeRowBinding.Name = "EndTimes";
			// 
			// callbackReturnedCallRowBinding
			// 
			this.callbackReturnedCallRowBinding.Name = "CallbackReturnedCallLevels";
			// 
			// ShowBookmarksTrace
			// 
			this.AutoHidePortion = 0.33D;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(685, 178);
			this.Controls.Add(this.virtualTree);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ShowBookmarksTrace";
			this.TabText = "Bookmarks";
			this.Text = "Bookmarks";
			this.SizeChanged += new System.EventHandler(this.ShowBookmarksTrace_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.virtualTree)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#endregion Designer
	}
}
