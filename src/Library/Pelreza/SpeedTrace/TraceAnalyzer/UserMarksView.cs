/*
 * Plots one chosen category of trace sample values as a time-binned chart for the selected trace,
 * with an overview strip below it, shaded comment ranges and stack-viewer marks. The trace comes
 * from the Tag of the checked item in mnuTimeStepOptions, and InternalTraceProfileInfo loads its
 * timing lazily. CreateArrayOfXPosition then splits the visible window into StopX-wide bins
 * (ResetTime). Samples fetched from FormMain are binned and averaged per category into
 * monitorValueList. RefreshCpuChart(viewer) slices the visible bins for DrawChart, and
 * DrawViewPort draws a cached snapshot for the overview. Viewport changes go through
 * SetupLimitsForChartScrollbar, which either turns a drag into a new comment range or saves,
 * reloads and redraws.
 */
using System;
using System.Collections.Generic;
using Localization;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	/// <summary>
	/// Docked view implementing IAnalysisView and ITimelineView. Most state is shared through
	/// fields that several methods read and write in sequence. mLastTPIDuration is the trace length
	/// in ms, mMaximumRange the visible width in ms, StopX the bin width in ms, ResetTime the bin
	/// centres and monitorValueList the binned values, so the order in which methods update them
	/// matters.
	/// </summary>
	public class UserMarksView
		: WeifenLuo.WinFormsUI.Docking.DockContent, IAnalysisView, ITimelineView
	{
		/// <summary>
		/// Compared with StopX in DetailedConditionsCheck to decide whether the visible data must
		/// be reloaded.
		/// </summary>
		private readonly double mLastTimeStep;
		private System.Windows.Forms.ToolStripMenuItem removeAllCommentsToolStripMenuItem;
		private Infralution.Controls.VirtualTree.Column column7;
		private Infralution.Controls.VirtualTree.Column column3;
		private Infralution.Controls.VirtualTree.Column column1;
		private Infralution.Controls.VirtualTree.Column column8;
		private System.Windows.Forms.ToolStripMenuItem mnuEditComment;
		private System.Windows.Forms.ToolStripMenuItem mnuComments;
		private System.Windows.Forms.ContextMenuStrip ctxmSystemEventBar;
		/// <summary>
		/// Holds millisecond offsets, not clock ticks: UpdateTimeRange stores the window start plus
		/// the relative trace start, and GetSelectedPos multiplies by ClockSpeed/1000 to turn it
		/// into ticks.
		/// </summary>
		private double mChartViewStartOffsetInClockTimeUnit;
		private double mChartViewEndOffsetInClockTimeUnit;
		/// <summary>
		/// Absolute start (ms) of the visible window as returned by CreateArrayOfXPosition; the
		/// sample binning subtracts it before dividing by StopX to get a bin index.
		/// </summary>
		private double mXAxisStartOffset;
		/// <summary>
		/// Viewport left and width saved when range selection starts, so
		/// SetupLimitsForChartScrollbar can snap the view back after the drag instead of zooming.
		/// </summary>
		private double mScrollLeftLimit;
		private double mScrollWidthLimit;
		/// <summary>
		/// Plot rectangle of the last chart built by DrawChart, used to turn a mouse x position
		/// into an x-axis value and a duration into a pixel width.
		/// </summary>
		private System.Drawing.Rectangle mPlotAreaRectangle;
		private System.Windows.Forms.ToolStripMenuItem removeCommentToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuResetView;
		/// <summary>
		/// Set in ChangeNow when the plot is taller than 180 px; DrawChart then adds a legend and
		/// moves the plot area down to make room for it.
		/// </summary>
		private bool isBeGreen;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private ChartDirector.WinViewPortControl mScrollBar;
		private System.Windows.Forms.ToolStripContainer toolStripContainer;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton mnuPointer;
		private System.Windows.Forms.ToolStripButton mnuZoomIn;
		private System.Windows.Forms.ToolStripButton mnuZoomOut;
		private System.Windows.Forms.ToolStripButton mnuSelectRange;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton btnSave;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton chkDynamicSync;
		private System.Windows.Forms.Panel mPnlMain;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripLabel lblUserMarks;
		private System.Windows.Forms.ToolStripComboBox cbAddingUserMarks;
		private System.Windows.Forms.ToolStripMenuItem mnuChartType;
		private System.Windows.Forms.ToolStripMenuItem lineToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuArea;
		private System.Windows.Forms.ToolStripMenuItem mnuBar;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripLabel lblTimeStep;
		private System.Windows.Forms.ToolStripComboBox tbTimeStep;
		private System.Windows.Forms.ToolStripButton btnGoToTraceView;
		private System.Windows.Forms.ToolStripMenuItem mnuShowComments;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
		private System.Windows.Forms.ToolStripMenuItem mnuTimeStepOptions;
		private System.Windows.Forms.ToolTip m_toolTip;
		private System.Windows.Forms.Timer MouseCheckTimer;
		private System.Drawing.Point m_ToolTipPoint;
		/// <summary>
		/// Bin centres in ms relative to trace start, one per StopX step across the visible window;
		/// its length sizes every per-category array in monitorValueList.
		/// </summary>
		private double[] ResetTime;
		private readonly double mTraceStartOffset;
		/// <summary>
		/// Total trace duration in ms; viewport fractions are multiplied by it to get millisecond
		/// offsets and widths.
		/// </summary>
		private double mLastTPIDuration;
		/// <summary>
		/// Y-axis range captured from an auto-scaled layout, reused by DrawChart to map a vertical
		/// viewport zoom onto fixed values.
		/// </summary>
		private double mYAxisMax;
		private double mYAxisMin;
		private double mChartCurrentViewStartOffsetInClockTimeUnit;
		/// <summary>
		/// Gate for sample binning: AddToMonitorValuesItemsList does nothing beyond storing the
		/// list while this is false. It is set by CalculateDisplayRange and SetTraceAndRange and
		/// cleared by CleanUp.
		/// </summary>
		private bool ValueChanged;
		private System.Windows.Forms.ContextMenuStrip ctxmTree;
		private System.Windows.Forms.ToolStripMenuItem mnuCopy;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private Infralution.Controls.VirtualTree.Column column5;
		private ChartDirector.WinChartViewer mViewer;
		private Infralution.Controls.VirtualTree.Column column6;
		private Infralution.Controls.VirtualTree.Column column2;
		private System.Windows.Forms.ToolStripMenuItem mnuTreeOption;
		private System.Windows.Forms.ToolStripMenuItem mnuAddFilter;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private Infralution.Controls.VirtualTree.Column column4;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
		private System.Windows.Forms.ToolStripMenuItem mnuSaveImage;
		private System.Windows.Forms.ToolStripMenuItem mnuGoToTraceView;
		private System.ComponentModel.IContainer components;
		private bool mIsUpdating;
		/// <summary>
		/// Snapshot of ResetTime drawn by the overview strip. Null means the next DrawViewPort
		/// takes a fresh snapshot, and SetSamples only redraws when it is null.
		/// </summary>
		private double[] mStopXCompressedWithMaxResolutionCache;
		private ChartDirector.Layer mMainLayer;
		private Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfileInfo mTraceProfileInfo;
		private Pelreza.SpeedTrace.TraceProcessing.AnalyzedData mAnalyzedData;
		private List<TraceRecord> mMonitorValuesItems = new List<TraceRecord>();
		/// <summary>
		/// Category name to averaged value per bin, rebuilt from scratch each time
		/// RefreshCpuChart(list, clear) runs.
		/// </summary>
		private readonly Dictionary<string, double[]> monitorValueList = new Dictionary<string, double[]>();
		/// <summary>
		/// Width of the visible window in ms; the StopX setter clamps the bin width to it, so
		/// "Auto" yields a single bin.
		/// </summary>
		private double mMaximumRange = 3.1104e+07;
		/// <summary>
		/// Receives the previous StopX whenever StopX is set and becomes the numerator of
		/// mViewer.ZoomInWidthLimit in CalculateDisplayRange.
		/// </summary>
		private double zoomInTimeStep = 1.0;
		/// <summary>
		/// Debounce timer for panel resizes; replaced on every SizeChanged so the relayout runs
		/// once after resizing stops.
		/// </summary>
		private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Plot width and height in pixels, recomputed in ChangeNow from the panel size and used by
		/// both chart builders.
		/// </summary>
		private int barWidth = 520;
		private int barHding = 192;
		/// <summary>
		/// Axis line width. Also the divisor of barWidth that gives the target point count for
		/// downsampling: 520 / 2 keeps about 260 points.
		/// </summary>
		private readonly int mAxisWidth = 2;
		/// <summary>
		/// Copy of monitorValueList taken alongside mStopXCompressedWithMaxResolutionCache, so the
		/// overview keeps its data while the main chart re-bins for zoomed windows.
		/// </summary>
		private Dictionary<string, double[]> mMonitorValuesItemsCahced = new Dictionary<string, double[]>();

		/// <summary>
		/// InitializeComponent must run first because it creates every control the later lines
		/// subscribe to. The event wiring and texts follow, then the ChartDirector license and the
		/// tooltip setup.
		/// </summary>
		public UserMarksView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Pelreza.Common.ControlUtilities.SetDoubleBuffered(this);
			Pelreza.Common.ControlUtilities.SetDoubleBuffered(mViewer);
			Pelreza.Common.ControlUtilities.SetDoubleBuffered(mScrollBar);
			CustomToolStripRendererControls.MySR mySr = new CustomToolStripRendererControls.MySR();

			mViewer.ContextMenuStrip = ctxmSystemEventBar;
			mViewer.MouseClick += new System.Windows.Forms.MouseEventHandler(mViewer_MouseClick);
			mViewer.ViewPortChanged += new ChartDirector.WinViewPortEventHandler(mViewer_ViewPortChanged);
			mViewer.MouseMove += new System.Windows.Forms.MouseEventHandler(mViewer_MouseMove);
			mViewer.ClickHotSpot += new ChartDirector.WinHotSpotEventHandler(mViewer_ClickHotSpot);
			mViewer.MouseEnter += new System.EventHandler(mViewer_MouseEnter);
			WireEvents();
			mPnlMain.SizeChanged += new System.EventHandler(mPnlMain_SizeChanged);
			SetTexts();
			// Registers the ChartDirector license code from a pooled string before any chart is
			// built by later redraws.
			ChartDirector.Chart.setLicenseCode(StringPool.GetString(4481));
			InitToolTip();
		}
		private static bool OS64BIT = true;


		/// <summary>
		/// The selected entry decides, through IsSelectedItem, which category is drawn, so a change
		/// needs a full redraw of both charts.
		/// </summary>
		void cbAddingUserMarks_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ReDrawingCharts();
		}
		/// <summary>
		/// Builds an owner-drawn tooltip with no delays. Popup measures and Draw paints the same
		/// text from GetToolTip at the current cursor, so the box size matches its content.
		/// </summary>
		private void InitToolTip()
		{
 			mViewer.MouseMove += new System.Windows.Forms.MouseEventHandler(mViewer_MouseMove);
			m_toolTip = new System.Windows.Forms.ToolTip();
			m_toolTip.AutoPopDelay = 0;
			m_toolTip.InitialDelay = 0;
			m_toolTip.ReshowDelay = 0;
			m_toolTip.OwnerDraw = true;
			m_toolTip.ShowAlways = true;
			m_toolTip.Popup += new System.Windows.Forms.PopupEventHandler(toolTip_Popup);
			m_toolTip.Draw += new System.Windows.Forms.DrawToolTipEventHandler(toolTip1_Draw);
		}

		/// <summary>
		/// Debounces hovering: a move to the same screen position is ignored, and every real move
		/// replaces the pending 250 ms timer. The tooltip therefore appears only after the cursor
		/// has rested for that long.
		/// </summary>
		private void mViewer_MouseMove(object sender, System.EventArgs e)
		{
			if (System.Windows.Forms.Cursor.Position == m_ToolTipPoint)
				return;
			m_ToolTipPoint = System.Windows.Forms.Cursor.Position;
			if (MouseCheckTimer != null)
			{
				MouseCheckTimer.Stop();
				MouseCheckTimer.Dispose();
            }
            MouseCheckTimer = new System.Windows.Forms.Timer() { Interval = 250, Enabled = true };
            MouseCheckTimer.Tick += new System.EventHandler(MouseCheckTimer_Tick);
            MouseCheckTimer.Start();
		}

		/// <summary>
		/// Paints the info background and border, then recomputes the tooltip text at the cursor
		/// and draws it centred and unwrapped. It uses the same pooled font at size 9 that
		/// toolTip_Popup measured with.
		/// </summary>
		private void toolTip1_Draw(object sender, System.Windows.Forms.DrawToolTipEventArgs e)
		{
			e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Info, e.Bounds);
			e.DrawBorder();
			System.Drawing.StringFormat format = new System.Drawing.StringFormat();
			try
			{
				format.Alignment = System.Drawing.StringAlignment.Center;
				format.LineAlignment = System.Drawing.StringAlignment.Center;
				format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
				format.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
				string toolTip = GetToolTip(mViewer.PointToClient(System.Windows.Forms.Cursor.Position));
				using (System.Drawing.Font font = new System.Drawing.Font(StringPool.GetString(4855), 9))
					e.Graphics.DrawString(toolTip, font, System.Drawing.SystemBrushes.InfoText, e.Bounds, format);
			}
			finally
			{
				if (format != null)
				{
					format.Dispose();
				}
			}
		}

		/// <summary>
		/// Sizes the tooltip to the measured text; the font is disposed in finally even if
		/// measuring throws.
		/// </summary>
		private void toolTip_Popup(object sender, System.Windows.Forms.PopupEventArgs e)
		{
			string toolTip = GetToolTip(mViewer.PointToClient(System.Windows.Forms.Cursor.Position));
			System.Drawing.Font font = new System.Drawing.Font(StringPool.GetString(4855), 9);
			try
			{
				e.ToolTipSize = System.Windows.Forms.TextRenderer.MeasureText(toolTip, font);
			}
			finally
			{
				if (font != null)
				{
					font.Dispose();
				}
			}
		}

		/// <summary>
		/// The x position comes from mViewer.PlotAreaMouseX, not from the point argument. Example:
		/// plot left 60, width 520, axis 0..1000 and PlotAreaMouseX 190 give displayX 130 and
		/// 130/520*1000 = 250. Every comment whose StartTime..StartTime+Duration contains 250 adds
		/// one line. Left of the plot it returns empty, and any exception returns null.
		/// </summary>
		private string GetToolTip(System.Drawing.Point point)
		{
			// we'll determine the comments based on the point x position; if its in the comments rectangle, fine
			try
			{
				int displayX = mViewer.PlotAreaMouseX - mPlotAreaRectangle.Left;
				if (displayX < 0)
					return string.Empty;
				ChartDirector.XYChart chart = mViewer.Chart as ChartDirector.XYChart;
				double stopX = chart.xAxis().getMinValue() + displayX/(double)mPlotAreaRectangle.Width * (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue());
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				foreach (Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange range in CommentRanges)
				{
					if (range.StartTime <= stopX && stopX <= range.StartTime + range.Duration)
						sb.AppendLine(range.Comment);
                }
				return sb.ToString();
			}
			catch (Exception)
			{
				return null;
			}
		}
		/// <summary>
		/// Bin width in ms. The setter clamps to mMaximumRange and keeps the old value in
		/// zoomInTimeStep. For a nonzero value it writes it to tbTimeStep in display units: in a
		/// 2-minute trace the multiplier is 0.001, so 500 ms shows as "0.5". Zero is stored without
		/// touching the box.
		/// </summary>
		private double m_StopX;
		private double StopX
		{
			get
			{
				return m_StopX;
			}
			set
			{
				if (value > mMaximumRange)
					value = mMaximumRange;
				zoomInTimeStep = m_StopX;
				m_StopX = value;
				if (m_StopX == 0.0)
					return;
				if (tbTimeStep.Text != value.ToString())
				{
					double rawValue = this.StopX * Get_MultipicationOptions();
					tbTimeStep.Text = rawValue.ToString("0.##");
				}
			}
		}

		/// <summary>
		/// Bar wins over line, and anything else is area. The designer checks mnuArea, so area is
		/// the default.
		/// </summary>
		private ChartTypes ChartType
		{
			get
			{
				if (mnuBar.Checked)
					return ChartTypes.BarChart;
				else if (lineToolStripMenuItem.Checked)
					return ChartTypes.Line;
				else
					return ChartTypes.AreaChart;
			}
		}
		/// <summary>
		/// Stored on the profile info rather than in this view, so it needs
		/// InternalTraceProfileInfo to be non-null.
		/// </summary>
		private double m_StackViewerMarkPoint
		{
			get
			{
				return InternalTraceProfileInfo.StackViewerMarkPoint;
			}
			set
			{
				InternalTraceProfileInfo.StackViewerMarkPoint = value;
			}
		}
		private List<double> m_SelectedStackViewerOffsets
		{
			get
			{
				return InternalTraceProfileInfo.SelectedStackViewerOffsets;
			}
			set
			{
				InternalTraceProfileInfo.SelectedStackViewerOffsets = value;
			}
		}
		/// <summary>
		/// Returns a new empty list when no profile is loaded, so adding, removing or clearing
		/// through it then changes nothing that is kept.
		/// </summary>
		private List<Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange> CommentRanges
		{
			get
			{
				if (InternalTraceProfileInfo == null)
					return new List<Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange>();
				return InternalTraceProfileInfo.CommentRanges;
			}
		}
		/// <summary>
		/// Reads the toggle state; any exception while reading it counts as not synced.
		/// </summary>
		private bool IsStrictSync
		{
			get
			{
				try
				{
					return chkDynamicSync.Checked;
				}
				catch
				{
					return false;
				}
			}
		}
		/// <summary>
		/// Subscribes the time-step box and the three chart-type items, and allows docking on every
		/// side or as a document. HideOnClose makes closing hide the view rather than dispose it.
		/// </summary>
		private void WireEvents()
		{
			this.Activated += new System.EventHandler(UserMarksView_Activated);
			tbTimeStep.Validating += new System.ComponentModel.CancelEventHandler(tbTimeStep_Validating);
			tbTimeStep.Leave += new System.EventHandler(tbTimeStep_Leave);
			mnuArea.Click += new System.EventHandler(ChartType_Changed);
			lineToolStripMenuItem.Click += new System.EventHandler(ChartType_Changed);
			mnuBar.Click += new System.EventHandler(ChartType_Changed);

			this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom | WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document; this.HideOnClose = true;		
		}
		/// <summary>
		/// Makes the three chart-type items behave like radio buttons by clearing all of them and
		/// checking the sender, which must be a ToolStripMenuItem. It then recomputes the range and
		/// redraws if an XYChart is shown.
		/// </summary>
		private void ChartType_Changed(object sender, System.EventArgs e)
		{
			mnuArea.Checked = lineToolStripMenuItem.Checked = mnuBar.Checked = false;
			((System.Windows.Forms.ToolStripMenuItem)(sender)).Checked = true;
			CalculateDisplayRange(sender, e);

			if (mViewer.Chart != null)
			{
				if (mViewer.Chart as ChartDirector.XYChart != null)
					RefreshCpuChart(mViewer);
            }

		}
		/* Form eventhandlers go here */
		#region Form Eventhandlers
		private void UserMarksView_Activated(object sender, System.EventArgs e)
		{
			// StopX is zero after CleanUp or SelectTrace, which means the current trace has not
			// been laid out yet, so activation lays it out before notifying FormMain.
			if (StopX == 0)
				SelectTrace(true);

            FormMain.Instance.ActivateUseMmarksDetails();
        }
		/// <summary>
		/// Applies a typed step when focus leaves, as Validated would.
		/// </summary>
		private void tbTimeStep_Leave(object sender, System.EventArgs e)
		{
			tbTimeStep_Validated(sender, e);
		}
		/// <summary>
		/// Parses the box in display units with the current culture and divides by the unit
		/// multiplier to get ms. Example: in a 10-minute trace the multiplier is 0.001, so "2"
		/// gives StopX 2000. "Auto" selects the full range, and any other unparsable text cancels
		/// to keep focus in the box.
		/// </summary>
		private void tbTimeStep_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				StopX = double.Parse(tbTimeStep.Text) / Get_MultipicationOptions();
			}
			catch
			{
				if (tbTimeStep.Text == "Auto")
					StopX = mMaximumRange;
				else
					e.Cancel = true;
			}
		}
		/// <summary>
		/// Reapplies the step, rebuilds the bin centres and re-bins the stored samples with
		/// clear=false so the category list stays. ReDrawingCharts then redraws both charts. The
		/// catch only handles "Auto".
		/// </summary>
		private void tbTimeStep_Validated(object sender, System.EventArgs e)
		{
			try
			{
				StopX = double.Parse(tbTimeStep.Text) / Get_MultipicationOptions();
				double clockspeed = ClockSpeed / 1000.0;
				mXAxisStartOffset = CreateArrayOfXPosition(clockspeed);
				RefreshCpuChart(mMonitorValuesItems, false);
				ReDrawingCharts();
			}
			catch
			{
				if (tbTimeStep.Text == "Auto")
					StopX = mMaximumRange;
			}
		}
		/// <summary>
		/// Derives the visible window from the viewport and fills ResetTime with bin centres.
		/// Example: duration 10000, left 0.2, width 0.5, relative start 0 and StopX 1000 give range
		/// 5000, start 2000 and 5 centres 2500..6500. It returns the absolute window start, or 0
		/// when StopX is 0 or NaN, in which case ResetTime is left as it was.
		/// </summary>
		private double CreateArrayOfXPosition(double clockspped)
		{
			double startOffset = double.MaxValue;
			double endOffset = double.MinValue;
			mMaximumRange = mViewer.ViewPortWidth * mLastTPIDuration;


			mChartCurrentViewStartOffsetInClockTimeUnit = (mViewer.ViewPortLeft * mLastTPIDuration + GetRelativeTraceStartTime());
			startOffset = 	mChartCurrentViewStartOffsetInClockTimeUnit;
			endOffset = (mChartCurrentViewStartOffsetInClockTimeUnit + mMaximumRange);
			if (StopX == 0 || double.IsNaN(StopX))
				return 0.0;
			// Rounds up so a partial last bin still gets a slot: a 5500 ms window with 1000 ms
			// steps yields 6 bins.
			int total = (int) System.Math.Ceiling((endOffset - startOffset) / StopX);
			if (total < 0 )
				return 0;
			ResetTime = new double[total];
			for (int i = 0; i < ResetTime.Length; i++)
				ResetTime[i] = startOffset - GetRelativeTraceStartTime() + i * StopX + StopX / 2.0;
			if(ResetTime.Length != 0)
				mViewer.setFullRange("x", ResetTime[0], ResetTime[ResetTime.Length - 1]);
			return startOffset;
		}
		#endregion

		#region Tracing File ChangedEventArgs
		/// <summary>
		/// Recomputes the duration and viewport width from the current step and redraws. It needs a
		/// selected trace and returns early while no bins exist. Exceptions are swallowed and the
		/// wait cursor is ended in finally.
		/// </summary>
		private void CalculateDisplayRange(object sender, System.EventArgs e)
		{ 
			try
			{
				if (this.ThisTPI == null)
					return;
				Pelreza.Common.Utility.BeginWait(this);
				mLastTPIDuration = GetTotalTraceDurationInMilliSecond();
				// A zero-length trace is given 10 ms so the later divisions by mLastTPIDuration do
				// not divide by zero.
				if (mLastTPIDuration == 0.0)
				{
					double fakeDuration = 10;
					mLastTPIDuration = fakeDuration;
				}
				if (mViewer.Chart != null && mViewer.Chart is ChartDirector.XYChart)
				{
					RefreshCpuChart(mViewer);
				}
				if (ResetTime == null)
				{
					Pelreza.Common.Utility.EndWait(this);
					return;
				}
				if (ResetTime.Length < 1)
				{
					Pelreza.Common.Utility.EndWait(this);
					return;
				}

				// Example: previous step 100 ms in a 10000 ms trace allows zooming down to 0.01 of
				// the width.
				mViewer.ZoomInWidthLimit = zoomInTimeStep / mLastTPIDuration;
				mViewer.ViewPortWidth = mMaximumRange / mLastTPIDuration;
				if (!mnuPointer.Checked)
					mnuPointer.Checked = true;
				// Setting ValueChanged here lets later sample deliveries be binned; the pointer
				// mode is forced before updating the viewport.
				ValueChanged = true;
				mViewer.updateViewPort(true, true);
				DrawViewPort(mScrollBar, false);

			}
			catch
			{
				return;
			}
			finally
			{
				Pelreza.Common.Utility.EndWait(this);
			}
		}
		/// <summary>
		/// Returns the text before the first colon, when the colon is not at index 0, with trailing
		/// whitespace removed: "CPU : load" gives "CPU".
		/// </summary>
		private string GetCategory(string key)
		{
			int index = key.IndexOf(":");
			if (index > 0)
				key = key.Substring(0, index);
			return key.TrimEnd(System.Array.Empty<char>());
		}
		#endregion

		#region Resize 
		private void SetTexts()
		{
			this.Text = TitleText;
		}
		/// <summary>
		/// Converts the stored window to file positions and opens the stream viewer for them.
		/// </summary>
		private void btnMoreDetail_Click(object sender, System.EventArgs e)
		{
			long iStartPosition = long.MaxValue;
			long iEndPosition = long.MinValue;
			Pelreza.Common.Utility.BeginWait(this);
			if (GetSelectedPos(mChartViewStartOffsetInClockTimeUnit, mChartViewEndOffsetInClockTimeUnit, ref iStartPosition, ref iEndPosition))
			{
				Pelreza.Common.Utility.EndWait(this);
				FormMain.SwitchToStreamViewer(iStartPosition, iEndPosition, null, FilePath);
			}
		}

		/// <summary>
		/// Converts ms to ticks as ms * ClockSpeed / 1000: 2000 ms at 2,666,000,000 ticks per
		/// second is 5,332,000,000. It opens a reader on FilePath only long enough to look up the
		/// positions and always returns true.
		/// </summary>
		private bool GetSelectedPos(double iChartViewStartOffsetInClockTimeUnit, double iChartViewEndOffsetInClockTimeUnit, ref long iStartPosition, ref long iEndPosition)
		{

			long startOffsetUnit = (long)(iChartViewStartOffsetInClockTimeUnit * (ClockSpeed) / 1000.0);
			long endOffsetUnit = (long)(iChartViewEndOffsetInClockTimeUnit * (ClockSpeed) / 1000.0);
			Pelreza.SpeedTrace.TraceProcessing.Profiling.ClockTimeEventStreamReader reader = new Pelreza.SpeedTrace.TraceProcessing.Profiling.ClockTimeEventStreamReader(FilePath);
			Pelreza.SpeedTrace.TraceProcessing.Profiling.BlockInfo.GetPosRangeByTimeRange(reader, startOffsetUnit, endOffsetUnit, ref iStartPosition, ref iEndPosition);
			reader.Close();
			return true;
		}

		/// <summary>
		/// Relabels the secondary x-axis of the current chart with the absolute start and end of
		/// the whole trace, re-renders it and passes the new image to the Utility invoke helper for
		/// mViewer.
		/// </summary>
		private void goToStreamViewerToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			DateTime traceStartTime = GetAbsoluteTime(ThisTPI);
			DateTime traceEndTime = traceStartTime.AddMilliseconds(mLastTPIDuration);
			ChartDirector.XYChart chart = mViewer.Chart as ChartDirector.XYChart;
			DateTime xEndTime = Set_AxisLabelFormatForXYChart(traceStartTime, traceEndTime, chart);
			System.Drawing.Image image = chart.makeImage();
			Action<object> updateUI = (state) =>
			{
				mViewer.Image = image;
				mViewer.Chart = chart;
				mViewer.updateViewPort(true, false);
				mViewer.Refresh();
			};

			Pelreza.Common.Utility.SafeInvoke(mViewer, updateUI);
		}
		/// <summary>
		/// Same pixel-to-time mapping as GetToolTip, but returns the matching CommentRange objects
		/// so callers can edit or remove them.
		/// </summary>
		private List<Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange> DetermineComments()
		{
			List<Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange> result = new List<Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange>();

			// determine where the mouse is over the timeeline
			int displayX = mViewer.PlotAreaMouseX - mPlotAreaRectangle.Left;
			if (displayX < 0)
				return result;
			ChartDirector.XYChart chart = mViewer.Chart as ChartDirector.XYChart;
			double stopX = chart.xAxis().getMinValue() + displayX/(double)mPlotAreaRectangle.Width * (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue());
			foreach (Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange range in CommentRanges)
			{
				if (range.StartTime <= stopX && stopX <= range.StartTime + range.Duration)
					result.Add(range);
            }
			return result;
		}
		private void runningBarCheckBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			RefreshCpuChart(mViewer);
		}
		/// <summary>
		/// The ranges argument is not read; comments are always taken from CommentRanges when the
		/// chart is redrawn.
		/// </summary>
		internal void RefreshCommentsView(List<Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange> ranges)
		{
			RefreshCpuChart(mViewer);
		}
		/// <summary>
		/// Replaces the selected stack offsets on the profile info; redrawing is optional so
		/// callers can batch updates.
		/// </summary>
		internal void SetStackMarks(List<double> offsets, bool refresh)
		{
			m_SelectedStackViewerOffsets = offsets;
			if (refresh)
				RefreshCpuChart(mViewer);
		}
		/// <summary>
		/// Saves the viewport before selection so SetupLimitsForChartScrollbar can restore it after
		/// the drag. ZoomIn usage makes the drag draw a selection rectangle.
		/// </summary>
		private void StartRangeSelection(object sender, System.EventArgs e)
		{
			if (mnuSelectRange.Checked)
			{
				mScrollLeftLimit = mViewer.ViewPortLeft;
				mScrollWidthLimit = mViewer.ViewPortWidth;
				mViewer.MouseUsage = ChartDirector.WinChartMouseUsage.ZoomIn;
			}
		}
		/// <summary>
		/// Returns to pointer mode and shows the whole trace in both directions.
		/// </summary>
		private void mnuReset_Click(object sender, System.EventArgs e)
		{
			mnuPointer_Click(null, null);
			mViewer.ViewPortTop = 0.0;
			mViewer.ViewPortHeight = 1.0;
			mViewer.ViewPortLeft = 0.0;
			mViewer.ViewPortWidth = 1.0;
			mViewer.updateViewPort(true, true);
		}
		/// <summary>
		/// Opens the editor for each comment under the cursor in turn and stops at the first dialog
		/// not closed with OK. It redraws and saves only if at least one edit was accepted.
		/// </summary>
		private void commentToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			bool doUpdate = false;
			foreach (Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange range in DetermineComments())
			{
				if (ShowCommentDetails(range) != System.Windows.Forms.DialogResult.OK)
					break;
				doUpdate = true;
			}
			if (doUpdate)
			{
				RefreshCpuChart(mViewer);
				SaveComments(true);
			}
		}
		/// <summary>
		/// Opens the comment editor at the chart mouse position. Only on OK are the edited values
		/// copied back into the same range object, which is what CommentRanges holds, so the list
		/// sees the change.
		/// </summary>
		private System.Windows.Forms.DialogResult ShowCommentDetails(Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange range)
		{
			Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.TimeLineCommentDialog dlg
				 = new Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.TimeLineCommentDialog()
					{
						StartTime = range.StartTime,
						Duration = range.Duration,
						Comment = range.Comment,
						StartPosition = System.Windows.Forms.FormStartPosition.Manual,
						Location = new System.Drawing.Point(mViewer.ChartMouseX, mViewer.ChartMouseY),
						BackColor = range.BackColor,
						ForeColor = range.ForeColor,
					};
			System.Windows.Forms.DialogResult result = dlg.ShowDialog();
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				range.StartTime = dlg.StartTime;
				range.Duration = dlg.Duration;
				range.Comment = dlg.Comment;
				range.BackColor = dlg.BackColor;
				range.ForeColor = dlg.ForeColor;
			}
			return result;
		}
		private void removeSelectedComment_Click(object sender, System.EventArgs e)
		{
			// DetermineComments returns a separate list, so removing from CommentRanges inside
			// this loop does not modify the collection being enumerated.
			foreach (Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange range in DetermineComments())
				CommentRanges.Remove(range);
			RefreshCpuChart(mViewer);
			SaveComments(true);
		}
		private void removeAllCommentsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			CommentRanges.Clear();
			RefreshCpuChart(mViewer);
			SaveComments(true);
		}
		/// <summary>
		/// Passes the visible window start and width in ms along with the comments' file path.
		/// </summary>
		private void SaveComments(bool doSave)
		{
            FormMain.Instance.SaveComments(this, this.FilePath, mViewer.ViewPortLeft * mLastTPIDuration, mViewer.ViewPortWidth * mLastTPIDuration, doSave);
		}
		/// <summary>
		/// Edit and remove are enabled only when at least one comment lies under the cursor.
		/// </summary>
		private void mnuCtx_Opened(object sender, System.EventArgs e)
		{
			List<Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange> range = DetermineComments();
			mnuEditComment.Enabled = range.Count > 0;
			removeCommentToolStripMenuItem.Enabled = range.Count > 0;
		}

		#endregion
		/// <summary>
		/// Fills in a missing range from the viewport, then picks a default step of about
		/// range/1000 ms rounded down to a tidy multiple. Examples: 600000 ms gives 600 and then
		/// 500, 250000 gives 200, 30000 gives 30 and anything under 1000 gives 1. Finally it
		/// rebuilds the bin centres.
		/// </summary>
		private void CalculateTimeBased()
		{
			if (mMaximumRange == 0.0)
			{
				double duration;
				DisplayViewRange_MinDateToMaxTimeRange(out duration);
			}
			if (m_StopX == 0.0)
			{
				// An empty trace menu means no trace is selected yet, so the menu is built (which
				// also selects the first trace) before a step is chosen.
				if (mnuTimeStepOptions.DropDownItems.Count == 0)
					LoadTraceMenu();
				double range = mMaximumRange;
				double step = System.Math.Max(1.0, range / 1000.0);
				if (step > 500.0)
					step = (int)step / 500 * 500;
				else if (step > 100.0)
					step = (int)step / 100 * 100;
				else if (step > 10.0)
					step = (int)step / 10 * 10;
				StopX = step;
			}
			double clockspeed = ClockSpeed / 1000.0;
			mXAxisStartOffset = CreateArrayOfXPosition(clockspeed);
		}
		/// <summary>
		/// Stores and bins the new samples. The overview and main chart are redrawn here only when
		/// the overview snapshot is empty; otherwise later redraws pick up the new bins.
		/// </summary>
		internal void SetSamples(List<TraceRecord> samples)
		{
			AddToMonitorValuesItemsList(samples);
			if (mStopXCompressedWithMaxResolutionCache == null)
			{
				DrawViewPort(mScrollBar, false);
				RefreshCpuChart(mViewer);
			}
		}
		/// <summary>
		/// Always keeps the list, but bins it only after ValueChanged is set and a window end has
		/// been computed. The category list is refilled only when it is empty and the new list has
		/// samples.
		/// </summary>
		private void AddToMonitorValuesItemsList(List<TraceRecord> monitorProcessingItems)
		{
			mMonitorValuesItems = monitorProcessingItems;
			if (!ValueChanged || monitorProcessingItems == null || mChartViewEndOffsetInClockTimeUnit == 0.0)
				return;
			bool clear = this.cbAddingUserMarks.Items.Count == 0 && monitorProcessingItems.Count > 0;
			if (clear && monitorProcessingItems != null)
			{
				if (monitorProcessingItems.Count > 0)
					cbAddingUserMarks.Items.Clear();
			}
			CalculateTimeBased();
			RefreshCpuChart(monitorProcessingItems, clear);
		}
		/// <summary>
		/// Bins samples of the visible window into monitorValueList by category. The local
		/// chartViewEndOffset actually holds the window start. Samples outside the window, with an
		/// empty category, category "O" or an infinite value are skipped. Each kept sample adds its
		/// value and a count to its bin, and every bin is then divided by its count, leaving empty
		/// bins at 0.
		/// </summary>
		private void RefreshCpuChart(List<TraceRecord> monitorProcessingItems, bool clear)
		{
			int checkAccurate = 0;
			monitorValueList.Clear();
			double clockspeed = ClockSpeed / 1000.0;
			Dictionary<string, int[]> monitorcount = new Dictionary<string, int[]>();
			double tmpData = mViewer.ViewPortWidth * mLastTPIDuration;
			double chartViewEndOffset = (mViewer.ViewPortLeft * mLastTPIDuration + GetRelativeTraceStartTime());
            List<string> items;

            foreach (TraceRecord eventItem in monitorProcessingItems)
			{
				// RelativeTime is in ticks; dividing by ticks per ms gives ms. With 2,666,000
				// ticks per ms, 5,332,000,000 ticks is 2000 ms.
				double tempTimeValue = eventItem.RelativeTime / clockspeed;
				if (tempTimeValue > chartViewEndOffset + tmpData)
					continue;
				if (tempTimeValue < chartViewEndOffset)
					continue;
				if (eventItem.Category.Length == 0 || eventItem.Category == "O")
					continue;
				if (double.IsInfinity(System.Math.Abs(eventItem.Value)))
					continue;
				double[] values = null;
				int[] counts = null;
				if (monitorValueList.ContainsKey(eventItem.Category))
				{
					values = monitorValueList[eventItem.Category];
					counts = monitorcount[eventItem.Category];
				}
				else
				{
					// A new category gets arrays sized to the current bin count, so ResetTime must
					// be built before binning.
					counts = new int[ResetTime.Length];
					values = new double[ResetTime.Length];
					monitorValueList[eventItem.Category] = values;
					monitorcount[eventItem.Category] = counts;
                }
				// Example: window start 2000, StopX 1000 and a sample at 3600 ms fall into bin 1.
				int index = (int)((tempTimeValue - mXAxisStartOffset) / StopX);
				switch (checkAccurate)
				{
					case 0://	average
						{
							values[index] += eventItem.Value;
							counts[index]++;
							break;
						}
					case 1:
						{
							values[index]++;
							break;
						}
				}
			}
			if (checkAccurate == 0)
			{
				foreach (string staticsKey in monitorValueList.Keys)
				{
					double[] doubleValues = monitorValueList[staticsKey];
					int[] counts = monitorcount[staticsKey];
					for (int j = 0; j < ResetTime.Length; j++)
						doubleValues[j] = counts[j] == 0 ? 0 : doubleValues[j] / counts[j];
				}
			}
			// Category names are sorted before filling the list, so the order, and through
			// GetItemIndex the series colour, depend only on the names present.
			items = new List<string>(monitorValueList.Keys);
			items.Sort();
			int itemCount = 0;
			if (clear)
			{
				foreach (string itemName in items)
				{
					int indexer = cbAddingUserMarks.Items.Add(itemName);
					itemCount++;
				}
				// Selecting the first entry raises SelectedIndexChanged, which redraws both
				// charts.
				if (cbAddingUserMarks.Items.Count > 0)
					cbAddingUserMarks.SelectedIndex = 0;
			}
		}
		private void fastChartPane1_CheckedChanged(object sender, System.EventArgs e)
		{
			RefreshCpuChart(mViewer);
		}
		private void clrSelCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			RefreshCpuChart(mViewer);
		}
		private void scrollListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RefreshCpuChart(mViewer);
		}
		private void treeView1_AfterSelect(object sender, System.EventArgs e)
		{
			RefreshCpuChart(mViewer);
		}
		/// <summary>
		/// Applies the typed step, reloads samples for the current window and restores StopX
		/// afterwards, so the reload keeps the step the user chose.
		/// </summary>
		private void ResetZoom_Click(object sender, System.EventArgs e)
		{
			tbTimeStep_Validated(null, null);
			double stop = this.StopX;
			ReloadDataCallback(null);
			this.StopX = stop;
			RefreshCpuChart(mViewer);
		}
		private void UpdateXPositions()
		{
			double clockspeed = ClockSpeed / 1000.0;
			mXAxisStartOffset = CreateArrayOfXPosition(clockspeed);
		}
		private void CurrentCulture_CheckChanged(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Queues the redraw on the thread pool; the worker switches back to the UI thread with
		/// BeginInvoke.
		/// </summary>
		private void cbAddingUserMarks_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			bool toUpdate = System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(cbAddingUserMarks_ItemChecked));
		}
		/// <summary>
		/// Drops the overview snapshot so it is rebuilt from current data. While zoomed in it
		/// briefly shows the full trace with ViewPortChanged detached, so the overview covers
		/// everything. It then restores the zoom, recomputes the window and redraws the main chart.
		/// When not zoomed, the current bins are the full trace and are drawn directly.
		/// </summary>
		private void ReDrawingCharts()// like resizing
		{
			try
			{
				SuspendLayout();
				mScrollBar.SuspendLayout();
				mViewer.SuspendLayout();
				mStopXCompressedWithMaxResolutionCache = null;
				mMonitorValuesItemsCahced = null;

				double callBack = mViewer.ViewPortLeft;
				double callBack1 = mViewer.ViewPortWidth;

				if (callBack1 < 1.0)
				{
					mViewer.ViewPortChanged -= new ChartDirector.WinViewPortEventHandler(mViewer_ViewPortChanged);
					mViewer.ViewPortLeft = 0.0;
					mViewer.ViewPortWidth = 1.0;
					mViewer.updateViewPort(true, true);
					double startPosition;
					double EndStop = DisplayViewRange_MinDateToMaxTimeRange(out startPosition);
					FetchNCreateArrayOfXPosition();
					DrawViewPort(mScrollBar, true);
					mViewer.ViewPortLeft = callBack;
					mViewer.ViewPortWidth = callBack1;
					mViewer.updateViewPort(true, true);
					DisplayViewRange_MinDateToMaxTimeRange(out startPosition);
					FetchNCreateArrayOfXPosition();
					mViewer.ViewPortChanged += new ChartDirector.WinViewPortEventHandler(mViewer_ViewPortChanged);
					CalculateDisplayRange(null, null);
					RefreshCpuChart(mViewer);
				}
				else
				{
					DrawViewPort(mScrollBar, false);
					RefreshCpuChart(mViewer);
				}
				mScrollBar.ResumeLayout();
				mViewer.ResumeLayout();
				ResumeLayout();
			}
			catch (Exception)
			{
				// Removing and then adding the handler leaves exactly one subscription whether or
				// not the failure happened while it was detached.
				mViewer.ViewPortChanged -= new ChartDirector.WinViewPortEventHandler(mViewer_ViewPortChanged);
				mViewer.ViewPortChanged += new ChartDirector.WinViewPortEventHandler(mViewer_ViewPortChanged);
				mScrollBar.ResumeLayout();
				mViewer.ResumeLayout();
				ResumeLayout();
			}
		}

		/// <summary>
		/// Click handler for the trace items in mnuTimeStepOptions. It clears the step, makes the
		/// clicked trace current, lays it out, resets the view and tells FormMain to update its
		/// views.
		/// </summary>
		private void mnuResetTimeStep_Click(object sender, System.EventArgs e)
		{
			m_StopX = 0.0;
			System.Windows.Forms.ToolStripMenuItem item = sender as System.Windows.Forms.ToolStripMenuItem;
			Set_TimeStepMenuItem(item);
			SelectTrace(true);
			mnuReset_Click(null, null);

			FormMain.Instance.UpdateViews(this);
		}
		/// <summary>
		/// Radio-style check over the trace items. Copying the Tag to mnuTimeStepOptions.Tag is
		/// what ThisTPI reads, so this decides the current trace. A null item unchecks all items
		/// but leaves the old Tag.
		/// </summary>
		private void Set_TimeStepMenuItem(System.Windows.Forms.ToolStripMenuItem item)
		{
			foreach (System.Windows.Forms.ToolStripMenuItem tamp in mnuTimeStepOptions.DropDownItems)
				tamp.Checked = false;
			if (item != null)
			{
				item.Checked = true;
				mnuTimeStepOptions.Tag = item.Tag;
			}
		}
		/// <summary>
		/// Asks for a PNG path, named after the trace file, and writes the current main chart to
		/// it; nothing is written when the dialog is cancelled or no chart exists.
		/// </summary>
		private void saveTotheFileToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog();
			saveDialog.Filter = "REPORT(*.png)|*.png";
			saveDialog.Title = "Save Activity Monitor Screen Capture";
			saveDialog.FileName = "Screen" + System.IO.Path.GetFileNameWithoutExtension(FilePath);
			if (saveDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				return;
			if (mViewer.Chart != null)
			{
				bool bSaved = mViewer.Chart.makeChart(saveDialog.FileName);
			}
		}
		/// <summary>
		/// Converts the stored window to file positions and switches to the stream viewer for them,
		/// ending the wait cursor on both paths.
		/// </summary>
		private void goToTraceView_Click(object sender, System.EventArgs e)
		{
			long iStartPosition = long.MaxValue;
			long iEndPosition = long.MinValue;
			Pelreza.Common.Utility.BeginWait(this);
			if (!GetSelectedPos(mChartViewStartOffsetInClockTimeUnit, mChartViewEndOffsetInClockTimeUnit, ref iStartPosition, ref iEndPosition))
			{
				Pelreza.Common.Utility.EndWait(this);
				return;
			}
			Pelreza.Common.Utility.EndWait(this);
			FormMain.SwitchToStreamViewer(iStartPosition, iEndPosition, null, FilePath);
		}
		/// <summary>
		/// Falls back to a pooled title when no text has been set, so a docking tab never shows an
		/// empty caption.
		/// </summary>
		public override string Text
		{
			get
			{
				if (string.IsNullOrEmpty(base.Text))
					return StringPool.GetString(80522);
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
		protected virtual string TitleText
		{
			get
			{
				return StringPool.GetString(80522);
			}
		}
		protected virtual string ViewName
		{
			get
			{
				return StringPool.GetString(80565);
			}
		}
		public event Pelreza.SpeedTrace.TraceProcessing.ProgressDelegate LoadProgress;
		public event Pelreza.SpeedTrace.TraceProcessing.WasCanceledDelegate WasCanceled;

		/// <summary>
		/// Designer layout: a toolbar of modes, the category list and the step box above a panel
		/// holding the chart viewer and a 55 px overview strip, plus the chart context menu.
		/// mnuPointer, mnuArea and mnuShowComments start checked, which sets the initial mouse
		/// mode, chart type and comment display.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserMarksView));
			this.ctxmTree = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuAddFilter = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTreeOption = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this.mPnlMain = new System.Windows.Forms.Panel();
			this.mViewer = new ChartDirector.WinChartViewer();
			this.mScrollBar = new ChartDirector.WinViewPortControl(this.components);
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.mnuPointer = new System.Windows.Forms.ToolStripButton();
			this.mnuZoomIn = new System.Windows.Forms.ToolStripButton();
			this.btnGoToTraceView = new System.Windows.Forms.ToolStripButton();
			this.mnuZoomOut = new System.Windows.Forms.ToolStripButton();
			this.mnuSelectRange = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.btnSave = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.chkDynamicSync = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.lblUserMarks = new System.Windows.Forms.ToolStripLabel();
			this.cbAddingUserMarks = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.lblTimeStep = new System.Windows.Forms.ToolStripLabel();
			this.tbTimeStep = new System.Windows.Forms.ToolStripComboBox();
			this.column1 = new Infralution.Controls.VirtualTree.Column();
			this.column2 = new Infralution.Controls.VirtualTree.Column();
			this.column3 = new Infralution.Controls.VirtualTree.Column();
			this.column4 = new Infralution.Controls.VirtualTree.Column();
			this.column5 = new Infralution.Controls.VirtualTree.Column();
			this.column6 = new Infralution.Controls.VirtualTree.Column();
			this.column7 = new Infralution.Controls.VirtualTree.Column();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.column8 = new Infralution.Controls.VirtualTree.Column();
			this.ctxmSystemEventBar = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuTimeStepOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuChartType = new System.Windows.Forms.ToolStripMenuItem();
			this.lineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuArea = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuBar = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuGoToTraceView = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuResetView = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuComments = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEditComment = new System.Windows.Forms.ToolStripMenuItem();
			this.removeCommentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.removeAllCommentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuSaveImage = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuShowComments = new System.Windows.Forms.ToolStripMenuItem();
			this.ctxmTree.SuspendLayout();
			this.toolStripContainer.ContentPanel.SuspendLayout();
			this.toolStripContainer.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer.SuspendLayout();
			this.mPnlMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mViewer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mScrollBar)).BeginInit();
			this.toolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.ctxmSystemEventBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctxmTree
			// 
			this.ctxmTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mnuAddFilter,
				this.toolStripSeparator1,
				this.mnuCopy,
				this.mnuTreeOption,
				this.toolStripSeparator2});
			this.ctxmTree.Name = StringPool.GetString(32086);
			this.ctxmTree.Size = new System.Drawing.Size(241, 82);
			// 
			// mnuAddFilter
			// 
			this.mnuAddFilter.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.AddFilter;
			this.mnuAddFilter.Name = StringPool.GetString(32127);
			this.mnuAddFilter.Size = new System.Drawing.Size(240, 22);
			this.mnuAddFilter.Text = StringPool.GetString(32202);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = StringPool.GetString(32249);
			this.toolStripSeparator1.Size = new System.Drawing.Size(237, 6);
			// 
			// mnuCopy
			// 
			this.mnuCopy.Name = StringPool.GetString(32288);
			this.mnuCopy.ShortcutKeys = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control;
			this.mnuCopy.Size = new System.Drawing.Size(240, 22);
			this.mnuCopy.Text = StringPool.GetString(32371);
			// 
			// mnuTreeOption
			// 
			this.mnuTreeOption.Name = StringPool.GetString(32420);
			this.mnuTreeOption.Size = new System.Drawing.Size(240, 22);
			this.mnuTreeOption.Text = StringPool.GetString(32489);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = StringPool.GetString(34151);
			this.toolStripSeparator2.Size = new System.Drawing.Size(237, 6);
			// 
			// toolStripContainer
			// 
			this.toolStripContainer.ContentPanel.Controls.Add(this.mPnlMain);
			this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(973, 725);
			this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer.Name = StringPool.GetString(3340);
			this.toolStripContainer.Padding = new System.Windows.Forms.Padding(3, 3, 0, 0);
			this.toolStripContainer.Size = new System.Drawing.Size(976, 753);
			this.toolStripContainer.TabIndex = 42;
			this.toolStripContainer.Text = StringPool.GetString(3340);
			this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
			// 
			// mPnlMain
			// 
			this.mPnlMain.Controls.Add(this.mViewer);
			this.mPnlMain.Controls.Add(this.mScrollBar);
			this.mPnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mPnlMain.Location = new System.Drawing.Point(0, 0);
			this.mPnlMain.Name = StringPool.GetString(35034);
			this.mPnlMain.Padding = new System.Windows.Forms.Padding(3);
			this.mPnlMain.Size = new System.Drawing.Size(973, 725);
			this.mPnlMain.TabIndex = 42;
			// 
			// mViewer
			// 
			this.mViewer.HotSpotCursor = System.Windows.Forms.Cursors.Hand;
			this.mViewer.Location = new System.Drawing.Point(0, 0);
			this.mViewer.Name = StringPool.GetString(4922);
			this.mViewer.Size = new System.Drawing.Size(971, 663);
			this.mViewer.TabIndex = 23;
			this.mViewer.TabStop = false;
			// 
			// mScrollBar
			// 
			this.mScrollBar.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mScrollBar.Location = new System.Drawing.Point(5, 666);
			this.mScrollBar.Name = StringPool.GetString(4883);
			this.mScrollBar.Size = new System.Drawing.Size(971, 55);
			this.mScrollBar.TabIndex = 25;
			this.mScrollBar.TabStop = false;
			// 
			// toolStrip
			// 
			this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mnuPointer,
				this.mnuZoomIn,
				this.btnGoToTraceView,
				this.mnuZoomOut,
				this.mnuSelectRange,
				this.toolStripSeparator3,
				this.btnSave,
				this.toolStripSeparator4,
				this.chkDynamicSync,
				this.toolStripSeparator5,
				this.lblUserMarks,
				this.cbAddingUserMarks,
				this.toolStripSeparator6,
				this.lblTimeStep,
				this.tbTimeStep});
			this.toolStrip.Location = new System.Drawing.Point(3, 0);
			this.toolStrip.Name = StringPool.GetString(3379);
			this.toolStrip.Size = new System.Drawing.Size(853, 25);
			this.toolStrip.TabIndex = 0;
			// 
			// mnuPointer
			// 
			this.mnuPointer.Checked = true;
			this.mnuPointer.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mnuPointer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mnuPointer.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.pointer;
			this.mnuPointer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mnuPointer.Name = StringPool.GetString(3400);
			this.mnuPointer.Size = new System.Drawing.Size(23, 22);
			this.mnuPointer.Text = StringPool.GetString(3421);
			this.mnuPointer.Click += new System.EventHandler(this.mnuPointer_Click);
			// 
			// mnuZoomIn
			// 
			this.mnuZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mnuZoomIn.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.RTA_4_6_Zoomin;
			this.mnuZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mnuZoomIn.Name = StringPool.GetString(3436);
			this.mnuZoomIn.Size = new System.Drawing.Size(23, 22);
			this.mnuZoomIn.Text = StringPool.GetString(3455);
			this.mnuZoomIn.Click += new System.EventHandler(this.mnuZoomIn_Click);
			// 
			// btnGoToTraceView
			// 
			this.btnGoToTraceView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnGoToTraceView.Enabled = false;
			this.btnGoToTraceView.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(3470))));
			this.btnGoToTraceView.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnGoToTraceView.Name = StringPool.GetString(3545);
			this.btnGoToTraceView.Size = new System.Drawing.Size(23, 22);
			this.btnGoToTraceView.Text = StringPool.GetString(3608);
			this.btnGoToTraceView.Click += new System.EventHandler(this.goToTraceView_Click);
			// 
			// mnuZoomOut
			// 
			this.mnuZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mnuZoomOut.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.RTA_4_6_Zoomout;
			this.mnuZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mnuZoomOut.Name = StringPool.GetString(3657);
			this.mnuZoomOut.Size = new System.Drawing.Size(23, 22);
			this.mnuZoomOut.Text = StringPool.GetString(3678);
			this.mnuZoomOut.Click += new System.EventHandler(this.mnuZoomOut_Click);
			// 
			// mnuSelectRange
			// 
			this.mnuSelectRange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mnuSelectRange.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(3695))));
			this.mnuSelectRange.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mnuSelectRange.Name = StringPool.GetString(3754);
			this.mnuSelectRange.Size = new System.Drawing.Size(23, 22);
			this.mnuSelectRange.Text = StringPool.GetString(3801);
			this.mnuSelectRange.ToolTipText = StringPool.GetString(3816);
			this.mnuSelectRange.Click += new System.EventHandler(this.mnuSelectRange_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = StringPool.GetString(3865);
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// btnSave
			// 
			this.btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSave.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.SaveToDisk;
			this.btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSave.Name = StringPool.GetString(3904);
			this.btnSave.Size = new System.Drawing.Size(23, 22);
			this.btnSave.Text = StringPool.GetString(3931);
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = StringPool.GetString(3956);
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// chkDynamicSync
			// 
			this.chkDynamicSync.CheckOnClick = true;
			this.chkDynamicSync.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.chkDynamicSync.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(3995))));
			this.chkDynamicSync.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.chkDynamicSync.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
			this.chkDynamicSync.Name = StringPool.GetString(4062);
			this.chkDynamicSync.Size = new System.Drawing.Size(96, 22);
			this.chkDynamicSync.Text = StringPool.GetString(4117);
			this.chkDynamicSync.Click += new System.EventHandler(this.chkDynamicSync_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = StringPool.GetString(4146);
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// lblUserMarks
			// 
			this.lblUserMarks.Margin = new System.Windows.Forms.Padding(10, 1, 0, 2);
			this.lblUserMarks.Name = StringPool.GetString(20775);
			this.lblUserMarks.Size = new System.Drawing.Size(32, 22);
			this.lblUserMarks.Text = StringPool.GetString(80596);
			// 
			// cbAddingUserMarks
			// 
			this.cbAddingUserMarks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAddingUserMarks.DropDownWidth = 300;
			this.cbAddingUserMarks.Name = StringPool.GetString(80607);
			this.cbAddingUserMarks.Size = new System.Drawing.Size(400, 25);
			this.cbAddingUserMarks.SelectedIndexChanged += new System.EventHandler(this.cbAddingUserMarks_SelectedIndexChanged);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = StringPool.GetString(5279);
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
			// 
			// lblTimeStep
			// 
			this.lblTimeStep.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
			this.lblTimeStep.Name = StringPool.GetString(80094);
			this.lblTimeStep.Size = new System.Drawing.Size(55, 22);
			this.lblTimeStep.Text = StringPool.GetString(4218);
			// 
			// tbTimeStep
			// 
			this.tbTimeStep.Items.AddRange(new object[] {
				StringPool.GetString(4240),
				StringPool.GetString(4247),
				StringPool.GetString(72338),
				StringPool.GetString(4263),
				StringPool.GetString(78671),
				StringPool.GetString(78682),
				StringPool.GetString(80652)});
			this.tbTimeStep.Name = StringPool.GetString(78693);
			this.tbTimeStep.Size = new System.Drawing.Size(75, 25);
			// 
			// column1
			// 
			this.column1.Caption = null;
			this.column1.Name = StringPool.GetString(31722);
			// 
			// column2
			// 
			this.column2.Caption = null;
			this.column2.Name = StringPool.GetString(31751);
			// 
			// column3
			// 
			this.column3.Caption = null;
			this.column3.Name = StringPool.GetString(31803);
			// 
			// column4
			// 
			this.column4.Caption = null;
			this.column4.Name = StringPool.GetString(31844);
			// 
			// column5
			// 
			this.column5.Caption = null;
			this.column5.Name = StringPool.GetString(31904);
			// 
			// column6
			// 
			this.column6.Caption = null;
			this.column6.Name = StringPool.GetString(31943);
			// 
			// column7
			// 
			this.column7.Caption = null;
			this.column7.Name = StringPool.GetString(32005);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// column8
			// 
			this.column8.Active = false;
			this.column8.Caption = StringPool.GetString(32032);
			this.column8.Name = StringPool.GetString(32053);
			this.column8.Sortable = false;
			// 
			// ctxmSystemEventBar
			// 
			this.ctxmSystemEventBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mnuTimeStepOptions,
				this.mnuChartType,
				this.toolStripSeparator7,
				this.mnuShowComments,
				this.toolStripSeparator11,
				this.mnuGoToTraceView,
				this.mnuResetView,
				this.toolStripSeparator8,
				this.mnuComments,
				this.toolStripSeparator10,
				this.mnuSaveImage});
			this.ctxmSystemEventBar.Name = StringPool.GetString(32086);
			this.ctxmSystemEventBar.Size = new System.Drawing.Size(191, 204);
			// 
			// mnuTimeStepOptions
			// 
			this.mnuTimeStepOptions.Name = StringPool.GetString(1754);
			this.mnuTimeStepOptions.Size = new System.Drawing.Size(190, 22);
			this.mnuTimeStepOptions.Text = StringPool.GetString(1821);
			// 
			// mnuChartType
			// 
			this.mnuChartType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.lineToolStripMenuItem,
				this.mnuArea,
				this.mnuBar});
			this.mnuChartType.Name = StringPool.GetString(1832);
			this.mnuChartType.Size = new System.Drawing.Size(190, 22);
			this.mnuChartType.Text = StringPool.GetString(1885);
			// 
			// lineToolStripMenuItem
			// 
			this.lineToolStripMenuItem.Name = StringPool.GetString(69973);
			this.lineToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
			this.lineToolStripMenuItem.Text = StringPool.GetString(70016);
			// 
			// mnuArea
			// 
			this.mnuArea.Checked = true;
			this.mnuArea.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mnuArea.Name = StringPool.GetString(70025);
			this.mnuArea.Size = new System.Drawing.Size(98, 22);
			this.mnuArea.Text = StringPool.GetString(70068);
			// 
			// mnuBar
			// 
			this.mnuBar.Name = StringPool.GetString(70077);
			this.mnuBar.Size = new System.Drawing.Size(98, 22);
			this.mnuBar.Text = StringPool.GetString(70118);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = StringPool.GetString(2584);
			this.toolStripSeparator7.Size = new System.Drawing.Size(187, 6);
			// 
			// mnuGoToTraceView
			// 
			this.mnuGoToTraceView.Name = StringPool.GetString(2621);
			this.mnuGoToTraceView.Size = new System.Drawing.Size(190, 22);
			this.mnuGoToTraceView.Text = StringPool.GetString(2690);
			this.mnuGoToTraceView.Click += new System.EventHandler(this.goToTraceView_Click);
			// 
			// mnuResetView
			// 
			this.mnuResetView.Name = StringPool.GetString(2733);
			this.mnuResetView.Size = new System.Drawing.Size(190, 22);
			this.mnuResetView.Text = StringPool.GetString(2788);
			this.mnuResetView.Click += new System.EventHandler(this.mnuReset_Click);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = StringPool.GetString(2809);
			this.toolStripSeparator8.Size = new System.Drawing.Size(187, 6);
			// 
			// mnuComments
			// 
			this.mnuComments.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mnuEditComment,
				this.removeCommentToolStripMenuItem,
				this.toolStripSeparator9,
				this.removeAllCommentsToolStripMenuItem});
			this.mnuComments.Name = StringPool.GetString(2848);
			this.mnuComments.Size = new System.Drawing.Size(190, 22);
			this.mnuComments.Text = StringPool.GetString(2901);
			// 
			// mnuEditComment
			// 
			this.mnuEditComment.Name = StringPool.GetString(2930);
			this.mnuEditComment.Size = new System.Drawing.Size(153, 22);
			this.mnuEditComment.Text = StringPool.GetString(2991);
			this.mnuEditComment.Click += new System.EventHandler(this.commentToolStripMenuItem_Click);
			// 
			// removeCommentToolStripMenuItem
			// 
			this.removeCommentToolStripMenuItem.Name = StringPool.GetString(3010);
			this.removeCommentToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.removeCommentToolStripMenuItem.Text = StringPool.GetString(3067);
			this.removeCommentToolStripMenuItem.Click += new System.EventHandler(this.removeSelectedComment_Click);
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = StringPool.GetString(3090);
			this.toolStripSeparator9.Size = new System.Drawing.Size(150, 6);
			// 
			// removeAllCommentsToolStripMenuItem
			// 
			this.removeAllCommentsToolStripMenuItem.Name = StringPool.GetString(3129);
			this.removeAllCommentsToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.removeAllCommentsToolStripMenuItem.Text = StringPool.GetString(3192);
			this.removeAllCommentsToolStripMenuItem.Click += new System.EventHandler(this.removeAllCommentsToolStripMenuItem_Click);
			// 
			// toolStripSeparator10
			// 
			this.toolStripSeparator10.Name = StringPool.GetString(33132);
			this.toolStripSeparator10.Size = new System.Drawing.Size(187, 6);
			// 
			// mnuSaveImage
			// 
			this.mnuSaveImage.Image = Pelreza.SpeedTracePro.TraceAnalyzer.Properties.Resources.SaveTraceResult;
			this.mnuSaveImage.Name = StringPool.GetString(3264);
			this.mnuSaveImage.Size = new System.Drawing.Size(190, 22);
			this.mnuSaveImage.Text = StringPool.GetString(3319);
			this.mnuSaveImage.Click += new System.EventHandler(this.saveTotheFileToolStripMenuItem_Click);
			// 
			// toolStripSeparator11
			// 
			this.toolStripSeparator11.Name = StringPool.GetString(2034);
			this.toolStripSeparator11.Size = new System.Drawing.Size(187, 6);
			// 
			// mnuShowComments
			// 
			this.mnuShowComments.Checked = true;
			this.mnuShowComments.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mnuShowComments.Name = StringPool.GetString(4315);
			this.mnuShowComments.Size = new System.Drawing.Size(190, 22);
			this.mnuShowComments.Text = StringPool.GetString(4374);
			this.mnuShowComments.Click += new System.EventHandler(this.mnuShowComments_Click);
			// 
			// UserMarksView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(984, 753);
			this.Controls.Add(this.toolStripContainer);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(533))));
			this.Name = StringPool.GetString(80663);
			this.Padding = new System.Windows.Forms.Padding(0, 0, 8, 0);
			this.Text = StringPool.GetString(80522);
			this.ctxmTree.ResumeLayout(false);
			this.toolStripContainer.ContentPanel.ResumeLayout(false);
			this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer.TopToolStripPanel.PerformLayout();
			this.toolStripContainer.ResumeLayout(false);
			this.toolStripContainer.PerformLayout();
			this.mPnlMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mViewer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mScrollBar)).EndInit();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ctxmSystemEventBar.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		private void lnkDetails_Click(object sender, System.EventArgs e)
		{
			lnkDetails_LinkClicked(sender, null);
		}
		private void lnkDetails_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
		}
		#region MouseControl
		/// <summary>
		/// A left click in pointer mode turns the mouse x into an axis value with the same mapping
		/// as GetToolTip and stores it as the stack mark, clearing any selected offsets. The stack
		/// viewer gets the value truncated, so 2500.7 syncs to 2500. Errors from syncing or
		/// redrawing are swallowed.
		/// </summary>
		private void mViewer_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left && mnuPointer.Checked)
			{
				int displayX = mViewer.PlotAreaMouseX - mPlotAreaRectangle.Left;
				if (displayX < 0)
					return;
				ChartDirector.XYChart chart = mViewer.Chart as ChartDirector.XYChart;
				double markPoint = chart.xAxis().getMinValue() + displayX / (double)mPlotAreaRectangle.Width * (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue());
				m_StackViewerMarkPoint = markPoint;
				if (m_SelectedStackViewerOffsets.Count != 0)
					m_SelectedStackViewerOffsets.Clear();
				try
				{
					SyncStackViewer((long)markPoint);
					FormMain.Instance.SetStackViewerMarkPoint(markPoint);
					RefreshCpuChart(mViewer);
				}
				catch { }
			}
		}
		private void SyncStackViewer(long offset)
		{
			FormMain.Instance.SyncStackViewer(offset, InternalTraceProfileInfo);
		}
		/// <summary>
		/// Each resize disposes the pending timer and starts a new 500 ms one, so a burst of
		/// resizes leads to one relayout.
		/// </summary>
		private void mPnlMain_SizeChanged(object sender, System.EventArgs e)
		{
			if (timer != null)
			{
				timer.Dispose();
			}
			timer = new System.Windows.Forms.Timer();
			timer.Interval = 500;
			timer.Start();
			timer.Tick += new System.EventHandler(ChangeNow);
		}
		/// <summary>
		/// One-shot: unsubscribes and disposes its timer first. The overview strip is shown only
		/// above 220 px of panel height. Example: a 725 px panel with a 55 px strip puts the strip
		/// at 668 and makes the viewer 660 high, giving barHding 550 and so the legend layout.
		/// barWidth is the panel's right edge minus 90, at least 200.
		/// </summary>
		private void ChangeNow(object sender, System.EventArgs e)
		{
			timer.Tick -= new System.EventHandler(ChangeNow);
			timer.Stop();
			timer.Dispose();
            if (Size == MinimumSize)
				return;
			if (Size.Width == 0)
				return;
			mPnlMain.SuspendLayout();
			bool scroller = mPnlMain.Height > 220;
			mScrollBar.Visible = scroller;
			int tmpScroller = (scroller) ? mScrollBar.Height : 0;
			mScrollBar.Top = mPnlMain.Height - 2 - tmpScroller;
			mScrollBar.Left = mPnlMain.Left;
			mScrollBar.Width = mPnlMain.Width;
			if (mViewer.Width != mPnlMain.Width)
				mViewer.Width = mPnlMain.Width;
			int tmphight = mPnlMain.Height - tmpScroller - 10;
			if (mViewer.Height != tmphight)
				mViewer.Height = tmphight;
			barWidth = System.Math.Max(200, mPnlMain.Right - 80 - 10);
			barHding = mViewer.Height - 110;
			if (barHding > 180)
				isBeGreen = true;
			else
				isBeGreen = false;
			ReDrawingCharts();
			mPnlMain.ResumeLayout();
		}
		/// <summary>
		/// Shows the full trace, recomputes the window and bins on the UI thread and redraws. With
		/// drawViewPort it also schedules the debounced relayout.
		/// </summary>
		private void NavigateToTime(bool drawViewPort)
		{
			mViewer.ViewPortLeft = 0.0;
			mViewer.ViewPortWidth = 1.0;
			mViewer.updateViewPort(true, true);
			FetchNCreateArrayOfXPosition();
			try
			{
				RefreshCpuChart(mViewer);
			}
			catch { }
			if (drawViewPort)
				mPnlMain_SizeChanged(null, null);
			mViewer.ViewPortWidth = 1.0;
		}
		/// <summary>
		/// Ticks per second of the current trace, or a fixed fallback value when no trace is
		/// selected.
		/// </summary>
		public long ClockSpeed
		{
			get
			{
				if (ThisTPI != null)
					return ThisTPI.TraceItems.ClockSpeed;
				return 2666000000L;
			}
		}
		/// <summary>
		/// Each checked mode overwrites the usage set before it, and only zoom-in sets the zoom and
		/// scroll directions. In select-range mode none of the three is checked, so
		/// StartRangeSelection sets the usage afterwards.
		/// </summary>
		private void SetMouseUsage()
		{
			if (mnuPointer.Checked)
				mViewer.MouseUsage = ChartDirector.WinChartMouseUsage.ScrollOnDrag;
			if (mnuZoomIn.Checked)
			{
				mViewer.MouseUsage = ChartDirector.WinChartMouseUsage.ZoomIn;
				mViewer.ZoomDirection = ChartDirector.WinChartDirection.Horizontal;
				mViewer.ScrollDirection = ChartDirector.WinChartDirection.Horizontal;
			}
			if (mnuZoomOut.Checked)
				mViewer.MouseUsage = ChartDirector.WinChartMouseUsage.ZoomOut;
		}
		private void mnuCtxTs_Click(object sender, System.EventArgs e)
		{
			try
			{
				SetMouseUsage();
			}
			catch { }
		}
		private void cmnuSelect_Checkchanged(object sender, System.EventArgs e)
		{
			try
			{
				SetMouseUsage();
			}
			catch { }
		}
		private void mViewer_SizeChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (ValueChanged)
					mViewer.updateViewPort(true, false);
			}
			catch { }
		}
		/// <summary>
		/// Builds the hotspot map for the chart on a worker thread when the mouse enters the
		/// viewer.
		/// </summary>
		private void mViewer_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				UpdateImageMap(mViewer);
			}
			catch { }
		}

		private void mViewer_ClickHotSpot(object sender, ChartDirector.WinHotSpotEventArgs e)
		{
			try
			{
				if (mViewer.MouseUsage != ChartDirector.WinChartMouseUsage.ZoomIn)
				{
					ChartDirector.WinChartMouseUsage usage = mViewer.MouseUsage;
				}
			}
			catch { }
		}
		/// <summary>
		/// Takes a window in ms. Example: duration 10000, start 2000, end 7000 and
		/// mTraceStartOffset 0 give width 0.5 and left 0.2. Updating the viewport raises
		/// ViewPortChanged, and the display range is recomputed afterwards.
		/// </summary>
		internal void SetViewRange(double start, double end)
		{
			mMaximumRange = (end - start);
			mLastTPIDuration = GetTotalTraceDurationInMilliSecond();
			double viewPortWidth = mMaximumRange / mLastTPIDuration;
			double viewPortLeft = (start - mTraceStartOffset) / mLastTPIDuration;

			if (viewPortWidth < mViewer.ViewPortWidth)
			{
				mViewer.ViewPortWidth = viewPortWidth;
            }
			if (viewPortLeft < mViewer.ViewPortLeft)
			{
				mViewer.ViewPortLeft = viewPortLeft;
			}
			mViewer.ViewPortWidth = viewPortWidth;
			mViewer.ViewPortLeft = viewPortLeft;
			mViewer.updateViewPort(true, true);
			CalculateDisplayRange(null, null);
		}
		/// <summary>
		/// When the file changes, state is cleaned up but the trace menu is kept. The item whose
		/// path matches becomes current and its samples are loaded, or nothing happens when none
		/// matches. Offsets become viewport fractions: left is start/duration capped at 0.99, width
		/// is end/duration capped at 1. With duration 10000, 2500 and 5000 give 0.25 and 0.5. A new
		/// file always starts at the full view.
		/// </summary>
		internal void SetTraceAndRange(string fileName, double startOffset, double endOffset, bool isRefresh)
		{
			bool toUpdate = false;
			double oldStartOffset;
			double oldMaximumRange;
			if (FilePath != fileName)
			{
				toUpdate = true;
				CleanUp(false);
				TraceOutputEx thisTraceOutput = null;
				for (int i = 0; i < mnuTimeStepOptions.DropDownItems.Count; i++)
				{
					System.Windows.Forms.ToolStripItem item = mnuTimeStepOptions.DropDownItems[i];
					TraceOutputEx t = item == null ? null : item.Tag as TraceOutputEx;
					if (t.FullPath == fileName)
					{
						thisTraceOutput = t;
						Set_TimeStepMenuItem(item as System.Windows.Forms.ToolStripMenuItem);
						break;
					}
				}
				mnuTimeStepOptions.Tag = thisTraceOutput;
				if (thisTraceOutput == null)
					return;
				ValueChanged = true;
				cbDropDown_SelectedIndexChanged(null, null);
			}
			mLastTPIDuration = GetTotalTraceDurationInMilliSecond();
			oldStartOffset = startOffset/mLastTPIDuration;
			if (oldStartOffset > 1.0)
				oldStartOffset = 0.99;
			oldMaximumRange = endOffset/mLastTPIDuration;
			if (oldMaximumRange > 1.0)
				oldMaximumRange = 1.0;
			if (toUpdate)
			{
				oldStartOffset = 0.0;
				oldMaximumRange = 1.0;
			}
			// An unchanged viewport needs no work unless a refresh was requested.
			if (mViewer.ViewPortLeft == oldStartOffset && mViewer.ViewPortWidth == oldMaximumRange)
			{
				if (!isRefresh)
					return;
			}
			if (!isRefresh)
			{
				mViewer.ViewPortLeft = oldStartOffset;
				mViewer.ViewPortWidth = oldMaximumRange;
			}
			SetupLimitsForChartScrollbar(true, true, false, isRefresh);
			// The viewport is updated with the handler detached, so this update does not start the
			// comment or reload path a second time.
			mViewer.ViewPortChanged -= new ChartDirector.WinViewPortEventHandler(mViewer_ViewPortChanged);
			mViewer.updateViewPort(true, true);
			mViewer.ViewPortChanged += new ChartDirector.WinViewPortEventHandler(mViewer_ViewPortChanged);
		}
		/// <summary>
		/// Every viewport change from the viewer counts as a user change; select-range mode routes
		/// it to comment creation.
		/// </summary>
		private void mViewer_ViewPortChanged(object sender, ChartDirector.WinViewPortEventArgs e)
		{
			SetupLimitsForChartScrollbar(e.NeedUpdateChart, e.NeedUpdateImageMap, true, mnuSelectRange.Checked);
		}
		/// <summary>
		/// Enables the go-to-trace commands only while zoomed in, then recomputes the window from
		/// the viewport. In select-range mode a plain redraw request only redraws. Otherwise the
		/// dragged viewport is read as a new comment and the saved viewport is restored. Outside
		/// that mode the window is saved, samples are reloaded when the window or step changed, and
		/// the chart and image map are refreshed.
		/// </summary>
		private void SetupLimitsForChartScrollbar(bool updateChart, bool updateImageMap, bool needUpdate, bool isRefresh)
		{
			btnGoToTraceView.Enabled = mViewer.ViewPortWidth < 1.0;
			mnuGoToTraceView.Enabled = mViewer.ViewPortWidth < 1.0;
			try
			{
				mIsUpdating = false;
				if (mIsUpdating)
					return;
				mIsUpdating = true;
				double tmpStart;
				double tmpData = DisplayViewRange_MinDateToMaxTimeRange(out tmpStart);
				double startOffset = mChartCurrentViewStartOffsetInClockTimeUnit;
				double EndStop = mMaximumRange;
				double endOffset = startOffset + EndStop;
				if (isRefresh)
				{
					if (!needUpdate)
					{
						if (updateChart)
							RefreshChart();
						if (updateImageMap)
							OperationsOnViewChange();
						return;
					}
					double tmpRightLimit = mViewer.ViewPortWidth;
					mViewer.ViewPortLeft = mScrollLeftLimit;
					mViewer.ViewPortWidth = mScrollWidthLimit;
					// Together these two checks drop any selection wider than a quarter of the
					// trace: a width of 0.3 gives Round(0.6) = 1. Narrower drags, such as 0.1
					// giving Round(0.2) = 0 and Round(0.1) = 0, reach the dialog.
					if (System.Math.Round(2.0 * tmpRightLimit) == 1.0)
						return;
					if (System.Math.Round(tmpRightLimit) == 1.0)
						return;
					// tmpData holds the selection start and tmpStart its duration in ms, both
					// computed before the viewport was restored. The range is added first and
					// removed again if the dialog is cancelled.
					Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange currentRange = new  Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange() { StartTime = tmpData, Duration = tmpStart };
					CommentRanges.Add(currentRange);
					if (ShowCommentDetails(currentRange) == System.Windows.Forms.DialogResult.Cancel)
					{
						CommentRanges.Remove(currentRange);
						return;
					}
					SaveComments(isRefresh);
					try
					{
						RefreshCpuChart(mViewer);
					}
					catch { }
					return;
				}
				if (needUpdate)
					SaveComments(isRefresh);
				if (!DetailedConditionsCheck(startOffset, endOffset))
				{
					ReloadDataCallback(null);
				}
				if (updateChart)
					RefreshChart();
				if (updateImageMap)
					OperationsOnViewChange();
				return;
			}
			catch { return; }
			finally
			{
				mIsUpdating = false;
			}
		}
		/// <summary>
		/// Returns the window start in ms and outputs its width. It also updates mMaximumRange and
		/// the current start without the relative trace start, unlike CreateArrayOfXPosition.
		/// Example: left 0.2, width 0.5 and duration 10000 return 2000 with a width of 5000.
		/// </summary>
		private double DisplayViewRange_MinDateToMaxTimeRange(out double duration)
		{
			mLastTPIDuration = GetTotalTraceDurationInMilliSecond();
			double start = mViewer.ViewPortLeft * mLastTPIDuration;
			duration = mViewer.ViewPortWidth * mLastTPIDuration;
			mMaximumRange = mViewer.ViewPortWidth * mLastTPIDuration;
			mChartCurrentViewStartOffsetInClockTimeUnit = mViewer.ViewPortLeft * mLastTPIDuration;
			return start;
		}
		/// <summary>
		/// True only when the stored window start and end and the last step all match, meaning the
		/// data on screen is current.
		/// </summary>
		private bool DetailedConditionsCheck(double startOffset, double endOffset)
		{
			if (mChartViewEndOffsetInClockTimeUnit == endOffset)
			{
				if (mChartViewStartOffsetInClockTimeUnit == startOffset)
					return mLastTimeStep == StopX;
			}
			return false;
		}
		private void RefreshChart()
		{
			try
			{
				RefreshCpuChart(mViewer);
			}
			catch { }
		}
		private void OperationsOnViewChange()
		{
			UpdateImageMap(mViewer);
		}
		private void ReloadDataAsync()
		{
			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ReloadDataCallback));
		}
		/// <summary>
		/// Can run on a worker thread. It waits for the window handle, then runs the sample reload
		/// on the UI thread; errors are ignored.
		/// </summary>
		private void ReloadDataCallback(object state)
		{
			try
			{
				if (!WaitForHandle())
					return;
				if (InvokeRequired)
					Invoke(new System.EventHandler(cbDropDown_SelectedIndexChanged));
				else
					cbDropDown_SelectedIndexChanged(null, null);
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Returns true at once for a hidden view. Otherwise it pumps messages up to 10 times with
		/// 50 ms sleeps, about half a second, waiting for the handle to exist.
		/// </summary>
		private bool WaitForHandle()
		{
			if (!Visible)
				return true;
			for (int i = 0; i < 10; i++)
			{
				if (Created)
					return true;
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			return Created;
		}
		/// <summary>
		/// Recomputes the window and bins. Once ValueChanged is set it asks FormMain for the
		/// samples between the window's start and end ticks and feeds them to SetSamples.
		/// </summary>
		private void cbDropDown_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateTimeRange(null, null);
			if (ValueChanged)
			{
				double viewStart = mViewer.ViewPortLeft * mLastTPIDuration + GetRelativeTraceStartTime();
				double viewWidth = mViewer.ViewPortWidth * mLastTPIDuration;
				FormMain.SessionState state = FormMain.Instance.GetSessionState(FilePath, ToClockTicks(viewStart), ToClockTicks(viewStart + viewWidth));
				SetSamples(state.Samples);
			}
		}
		private long ToClockTicks(double milliseconds)
		{
			// The product is truncated to a whole number before the integer division by 1000, so
			// sub-tick precision is dropped: 2000 ms at 2,666,000,000 ticks per second gives
			// 5,332,000,000.
			return (long)(milliseconds * InternalTraceProfileInfo.ourClockSpeedLong) / 1000L;
		}

		/// <summary>
		/// Converts the relative trace start from ticks to ms, or 0 when no profile is loaded.
		/// </summary>
		private double GetRelativeTraceStartTime()
		{
			if (InternalTraceProfileInfo == null)
				return 0;
			return InternalTraceProfileInfo.RelativeTraceStartTime/(InternalTraceProfileInfo.ourClockSpeedLong/1000.0);
		}
		#endregion

		/// <summary>
		/// Rebuilds the bin centres, then uses binary search to find the first and last bins
		/// covering the visible window. Example: centres 2500..6500 and a window of 2000..7000
		/// clamp to indices 0 and 4, so 5 points are drawn. Only the selected category is copied.
		/// All errors are swallowed, leaving the previous image.
		/// </summary>
		private void RefreshCpuChart(ChartDirector.WinChartViewer viewer)
		{
			try
			{
				double duration = GetTotalTraceDurationInMilliSecond();
				double clockspeed = ClockSpeed / 1000.0;
				mXAxisStartOffset = CreateArrayOfXPosition(clockspeed);
				if (ResetTime == null)
					return;
				double viewStart = viewer.ViewPortLeft * duration;
				double viewEnd = viewStart + viewer.ViewPortWidth * duration;
				int startIndex = System.Array.BinarySearch(ResetTime, viewStart);
				// A missing start value gives the insertion point minus one, so the bin just
				// before the window is included.
				if (startIndex < 0)
					startIndex = ~startIndex - 1;
				int endIndex = System.Array.BinarySearch(ResetTime, viewEnd);
				if (endIndex < 0)
					endIndex = ~endIndex < ResetTime.Length ? ~endIndex : ResetTime.Length - 1;
				if (startIndex < 0)
					startIndex = 0;
				if (endIndex < 0)
					endIndex = 0;
				int count = endIndex - startIndex + 1;
				if (count <= 0)
					return;
				double[] xData = new double[count];
				Dictionary<string, double[]> values = new Dictionary<string, double[]>();
				if (ResetTime.Length != 0)
					System.Array.Copy(ResetTime, startIndex, xData, 0, count);
				foreach (string key in monitorValueList.Keys)
				{
					if (IsSelectedItem(key) && monitorValueList.ContainsKey(key))
					{
						double[] source = monitorValueList[key];
						double[] target = new double[count];
						System.Array.Copy(source, startIndex, target, 0, System.Math.Min(count, source.Length - startIndex));
						values[key] = target;
					}
				}
				// Too many points for the plot width are thinned. With barWidth 520 and mAxisWidth
				// 2 the target is 260 points, so 1000 points are grouped in threes. The x values
				// and each series are aggregated over the same groups so they stay aligned.
				if (xData.Length >= barWidth)
				{
					ChartDirector.ArrayMath math = new ChartDirector.ArrayMath(xData);
					math.selectRegularSpacing(xData.Length / (barWidth / mAxisWidth));
					xData = math.aggregate(xData, 7);
					foreach (string key in monitorValueList.Keys)
					{
						if (IsSelectedItem(key))
							values[key] = math.aggregate(values[key], 1);
					}
				}
				DrawChart(viewer, viewStart, viewEnd, xData, values);
			}
			catch { }
		}
		/// <summary>
		/// Draws the overview strip. With reloadSamples it first fetches samples for the current
		/// window. The bins are snapshotted once and reused until ReDrawingCharts or CleanUp clears
		/// the cache. Width and the 60 px left margin match the main chart so both line up
		/// horizontally.
		/// </summary>
		private void DrawViewPort(ChartDirector.WinViewPortControl viewPort, bool reloadSamples = false)
		{
			if (reloadSamples)
			{
				double viewStart = mViewer.ViewPortLeft * mLastTPIDuration + GetRelativeTraceStartTime();
				double viewWidth = mViewer.ViewPortWidth * mLastTPIDuration;
				FormMain.SessionState state = FormMain.Instance.GetSessionState(FilePath, ToClockTicks(viewStart), ToClockTicks(viewStart + viewWidth));
				AddToMonitorValuesItemsList(state.Samples);
			}
			if (monitorValueList != null && monitorValueList.Count == 0)
				return;
			if (mStopXCompressedWithMaxResolutionCache == null)
			{
				mStopXCompressedWithMaxResolutionCache = ResetTime;
				mMonitorValuesItemsCahced = new Dictionary<string, double[]>();
				foreach (KeyValuePair<string, double[]> pair in monitorValueList)
					mMonitorValuesItemsCahced[pair.Key] = pair.Value;
			}
			ChartDirector.XYChart chart = new ChartDirector.XYChart(barWidth + 80, viewPort.Height, 15790335, 0, 1);
			System.Drawing.Rectangle plotArea = new System.Drawing.Rectangle(60, 0, barWidth, viewPort.Height);
			chart.setRoundedFrame(ChartDirector.Chart.CColor(this.BackColor));
			chart.setBorder(ChartDirector.Chart.CColor(this.BackColor));
			int gridColor = System.Drawing.Color.White.ToArgb() & 0xFFFFFF;
			int edgeColor = System.Drawing.Color.White.ToArgb() & 0xFFFFFF;
			// The 4 px taken off the strip height and the offset of 1 keep the plot inside the
			// strip border.
			chart.setPlotArea(plotArea.X, plotArea.Y + 1, plotArea.Width, viewPort.Height - 4, 0xFFFFFF, -1, edgeColor, gridColor, gridColor);
			chart.setClipping();
			chart.xAxis().setColors(-16777216);
			chart.yAxis().setColors(-16777216, -16777216);
			ChartDirector.Layer layer = null;
			if (ChartType == ChartTypes.BarChart)
			{
				ChartDirector.BarLayer barLayer = chart.addBarLayer2(1);
				barLayer.setBarGap(-1.7e-100);
				if (mStopXCompressedWithMaxResolutionCache.Length == 1)
					barLayer.setBarWidth(barWidth);
				layer = barLayer;
			}
			else
			{
				layer = chart.addAreaLayer2(1);
			}
			double minValue = double.MaxValue;
			double maxValue = 0.0;
			double[] xData = mStopXCompressedWithMaxResolutionCache;
			ChartDirector.ArrayMath math = null;
			if (xData.Length >= barWidth)
			{
				math = new ChartDirector.ArrayMath(mStopXCompressedWithMaxResolutionCache);
				math.selectRegularSpacing(mStopXCompressedWithMaxResolutionCache.Length / (barWidth / mAxisWidth));
				xData = math.aggregate(mStopXCompressedWithMaxResolutionCache, 7);
				layer.setXData(xData);
			}
			layer.setXData(xData);
			foreach (string key in mMonitorValuesItemsCahced.Keys)
			{
				if (!IsSelectedItem(key))
					continue;
				int color = GetItemColor(key) & 0xFFFFFF;
				double[] values = mMonitorValuesItemsCahced[key];
				string name = string.Format(StringPool.GetString(1265), key);
				double[] dataSet = values;
				if (math != null)
					dataSet = math.aggregate(dataSet, 1);
				layer.addDataSet(dataSet, color, name).setDataSymbol(1, 7);
				for (int i = 0; i < values.Length; i++)
				{
					double value = values[i];
					if (value < minValue)
						minValue = value;
					if (value > maxValue)
						maxValue = value;
				}
			}
			// The x-axis spans the whole trace in ms, and the y-axis runs from 0 to the largest
			// unthinned value of the drawn categories.
			chart.xAxis().setDateScale(0.0, GetTotalTraceDurationInMilliSecond());
			chart.yAxis().setLinearScale(0.0, maxValue, 1.7e+308);
			chart.xAxis().setTickDensity(0);
			chart.yAxis().setRounding(false, false);
			System.Drawing.Image image = chart.makeImage();
			Action<object> updateUI = (state) =>
			{
				viewPort.Image = image;
				viewPort.Chart = chart;
				viewPort.Viewer = mViewer;
			};
			// Linking the strip to mViewer lets the strip show and move the main chart's viewport.
			Pelreza.Common.Utility.SafeInvoke(mViewer, updateUI);
		}
		/// <summary>
		/// Builds the main chart for a window in ms and does nothing when the end is 0 or NaN. The
		/// legend layout puts the plot at y 55 with height barHding+5; the other layout uses y 30
		/// and height barHding+30. Both use a chart height of barHding+108.
		/// </summary>
		private void DrawChart(ChartDirector.WinChartViewer viewer, double viewStart, double viewEnd, double[] xData, Dictionary<string, double[]> values)
		{
			if (viewEnd == 0.0 || double.IsNaN(viewEnd))
				return;
			ChartDirector.XYChart chart;
			if (isBeGreen)
			{
				chart = new ChartDirector.XYChart(barWidth + 80, barHding + 108, 15790335, 0, 1);
				chart.setRoundedFrame(ChartDirector.Chart.CColor(this.BackColor));
				chart.setBorder(ChartDirector.Chart.CColor(this.BackColor));
				int legendTop = 3;
				chart.addLegend(50, legendTop, false, StringPool.GetString(4624), 9.0).setBackground(-16777216, -16777216);
				mPlotAreaRectangle = new System.Drawing.Rectangle(60, 55, barWidth, barHding + 25 - 20);
				chart.setPlotArea(mPlotAreaRectangle.X, mPlotAreaRectangle.Y, mPlotAreaRectangle.Width, mPlotAreaRectangle.Height, 0xFFFFFF, -1, -1, 0xCCCCCC, 0xCCCCCC);
				chart.setClipping();
			}
			else
			{
				chart = new ChartDirector.XYChart(barWidth + 80, barHding + 108, 15790335, 0, 1);
				chart.setRoundedFrame(ChartDirector.Chart.CColor(this.BackColor));
				chart.setBorder(ChartDirector.Chart.CColor(this.BackColor));
				mPlotAreaRectangle = new System.Drawing.Rectangle(60, 30, barWidth, barHding - 20 + 50);
				chart.setPlotArea(mPlotAreaRectangle.X, mPlotAreaRectangle.Y, mPlotAreaRectangle.Width, mPlotAreaRectangle.Height, 0xFFFFFF, -1, -1, 0xCCCCCC, 0xCCCCCC);
				chart.setClipping();
			}
			chart.yAxis().setWidth(mAxisWidth);
			chart.xAxis().setWidth(mAxisWidth);
			chart.xAxis().setTitle(AppendUnit(StringPool.GetString(4645)));
			lblTimeStep.Text = AppendUnit(StringPool.GetString(72501)) + StringPool.GetString(31383);
			ChartDirector.Layer layer;
			DateTime startTime = GetAbsoluteTime(ThisTPI).AddMilliseconds(viewStart);
			DateTime endTime = GetAbsoluteTime(ThisTPI).AddMilliseconds(viewEnd);
			TimeSpan span = endTime - startTime;
			if (ChartType == ChartTypes.BarChart && span.TotalSeconds >= 0.0)
			{
				ChartDirector.BarLayer barLayer = chart.addBarLayer2(1);
				barLayer.setBarGap(-1.7e-100);
				if (ResetTime.Length == 1)
					barLayer.setBarWidth(barWidth);
				layer = barLayer;
			}
			else if (ChartType == ChartTypes.Line)
			{
				layer = chart.addLineLayer2();
			}
			else
			{
				layer = chart.addAreaLayer2(1);
			}
			// The layer is kept in mMainLayer after its type is chosen from ChartType.
			mMainLayer = layer;
			layer.setXData(xData);
			foreach (string key in values.Keys)
			{
				int color = GetItemColor(key) & 0xFFFFFF;
				layer.addDataSet(values[key], color, key ?? "").setDataSymbol(1, 7);
			}
			// The primary axis uses ms offsets and the secondary axis absolute times, computed for
			// the same start and end so the labels match.
			viewEnd = Set_AxisLabelFormatForXYChart(viewStart, viewEnd, chart);
			startTime = GetAbsoluteTime(ThisTPI).AddMilliseconds(viewStart);
			endTime = GetAbsoluteTime(ThisTPI).AddMilliseconds(viewEnd);
			Set_AxisLabelFormatForXYChart(startTime, endTime, chart);
			// A horizontal zoom, or no captured range yet, lets the y-axis auto-scale and records
			// the result. Otherwise the vertical viewport picks a slice of that range: captured
			// 0..100 with top 0.2 and height 0.5 gives 30..80.
			if (viewer.ZoomDirection == ChartDirector.WinChartDirection.Horizontal || mYAxisMin == mYAxisMax)
			{
				chart.layout();
				mYAxisMin = chart.yAxis().getMinValue();
				mYAxisMax = chart.yAxis().getMaxValue();
			}
			else
			{
				double axisLow = mYAxisMax - (mYAxisMax - mYAxisMin) * (viewer.ViewPortTop + viewer.ViewPortHeight);
				double axisHigh = mYAxisMax - (mYAxisMax - mYAxisMin) * viewer.ViewPortTop;
				chart.yAxis().setLinearScale(axisLow, axisHigh);
				chart.yAxis().setRounding(false, false);
			}
			// Overlays are added in a fixed order: trace marks, optional sync marks, comments,
			// then stack marks, so later ones are drawn over earlier ones.
			AddTraceMarks(chart);
			if (IsStrictSync)
				AddSyncMarks(chart);
			DrawComments(chart);
			DrawStackMarks(chart);
			viewer.syncDateAxisWithViewPort("x", chart.xAxis());
			System.Drawing.Image image = chart.makeImage();
			Action<object> updateUI = (state) =>
			{
				viewer.Image = image;
				viewer.Chart = chart;
			};
			Pelreza.Common.Utility.SafeInvoke(viewer, updateUI);
		}
		/// <summary>
		/// Colour follows the position in the category list: the first three get fixed colours, and
		/// all others, including names not in the list, are gray. Callers mask off the alpha byte.
		/// </summary>
		private int GetItemColor(string key)
		{
			switch (GetItemIndex(key))
			{
				case 0:
					return System.Drawing.Color.Yellow.ToArgb();
				case 1:
					return System.Drawing.Color.Green.ToArgb();
				case 2:
					return System.Drawing.Color.Brown.ToArgb();
				default:
					return System.Drawing.Color.Gray.ToArgb();
			}
		}
		/// <summary>
		/// Only the category selected in the list counts as selected, so each chart shows at most
		/// one series.
		/// </summary>
		private bool IsSelectedItem(string key)
		{
			int index = GetItemIndex(key);
			if (index == -1)
				return false;
			return cbAddingUserMarks.SelectedIndex == index;
		}
		private int GetItemIndex(string key)
		{
			for (int i = 0; i < cbAddingUserMarks.Items.Count; i++)
			{
				if (cbAddingUserMarks.Items[i].ToString() == key)
					return i;
			}
			return -1;
		}
		/// <summary>
		/// Selected offsets are drawn in red, and the current mark point is always drawn in blue
		/// afterwards.
		/// </summary>
		private void DrawStackMarks(ChartDirector.XYChart chart)
		{
			if (m_SelectedStackViewerOffsets != null && m_SelectedStackViewerOffsets.Count > 0)
			{
				System.Drawing.Color offsetColor = System.Drawing.Color.Red;
				foreach (double offset in m_SelectedStackViewerOffsets)
					DrawTimeMark(chart, offset, offsetColor);
			}
			System.Drawing.Color markColor = System.Drawing.Color.Blue;
			DrawTimeMark(chart, m_StackViewerMarkPoint, markColor);
		}
		/// <summary>
		/// Turns an offset into a 1-unit zone on the x-axis after subtracting the relative trace
		/// start in ms. Example: offset 2500.4 with a zero start becomes a zone from 2500 to 2501.
		/// </summary>
		private void DrawTimeMark(ChartDirector.XYChart chart, double offset, System.Drawing.Color color)
		{
			if (InternalTraceProfileInfo == null)
				return;
			long relativeStart = InternalTraceProfileInfo.RelativeTraceStartTime;
			int position = (int)System.Math.Round(offset - relativeStart / (InternalTraceProfileInfo.ourClockSpeedLong / 1000.0));
			chart.xAxis().addZone(position, position + 1, color.ToArgb() & 0xFFFFFF);
		}
		/// <summary>
		/// Ranges of zero duration are skipped. Text is dropped and the marks take the back colour
		/// when the comment is empty or narrower than 10 px: 100 ms on a 520 px plot spanning 10000
		/// ms is 5 px. A failure on one range does not stop the others.
		/// </summary>
		private void DrawComments(ChartDirector.XYChart chart)
		{
			if (!mnuShowComments.Checked)
				return;
			foreach (Pelreza.SpeedTrace.TraceProcessing.Common.CommentRange range in CommentRanges)
			{
				try
				{
					if (range.Duration != 0.0)
					{
						System.Drawing.Color foreColor = range.ForeColor;
						int width = GetPixelWidth(range.Duration);
						string text = range.Comment;
						if (string.IsNullOrEmpty(range.Comment) || width < 10)
						{
							foreColor = range.BackColor;
							text = null;
						}
						DrawCommentRange(chart, range.StartTime, range.StartTime + range.Duration, text, range.BackColor, foreColor);
					}
				}
				catch { }
			}
		}
		/// <summary>
		/// Shades the range and draws vertical marks at both ends; only the start mark carries
		/// text, rotated 90 degrees.
		/// </summary>
		private void DrawCommentRange(ChartDirector.XYChart chart, double start, double end, string text, System.Drawing.Color backColor, System.Drawing.Color foreColor)
		{
			chart.xAxis().addZone(start, end, backColor.ToArgb() & 0xFFFFFF);
			ChartDirector.Mark startMark = chart.xAxis().addMark(start, foreColor.ToArgb() & 0xFFFFFF, text);
			startMark.setLineWidth(1);
			startMark.setAlignment(6);
			startMark.setFontAngle(90.0);
			ChartDirector.Mark endMark = chart.xAxis().addMark(end, foreColor.ToArgb() & 0xFFFFFF, "");
			endMark.setLineWidth(1);
			endMark.setAlignment(4);
			endMark.setFontAngle(90.0);
		}
		/// <summary>
		/// Uses the chart currently on screen, not the one being built, to convert a duration to
		/// pixels, and returns 0 when no XYChart is shown.
		/// </summary>
		private int GetPixelWidth(double duration)
		{
			ChartDirector.XYChart chart = mViewer.Chart as ChartDirector.XYChart;
			if (chart == null)
				return 0;
			return (int)(mPlotAreaRectangle.Width * (duration / (chart.xAxis().getMaxValue() - chart.xAxis().getMinValue())));
		}
		private void AddSyncMarks(ChartDirector.XYChart chart)
		{
			CpuUsageView.AddSyncMarks(chart, InternalTraceProfileInfo);
		}
		private void AddTraceMarks(ChartDirector.XYChart chart)
		{
			CpuUsageView.AddTraceMarks(chart, InternalTraceProfileInfo);
		}
		/// <summary>
		/// Multiplier from ms to the display unit chosen by trace length: under 60 s it is 1, under
		/// an hour 0.001, otherwise 1/60000. Example: 120000 ms in a 2-hour trace shows as 2.
		/// AppendUnit uses the same thresholds to pick the unit suffix.
		/// </summary>
		private double Get_MultipicationOptions()
		{
			if (GetTotalTraceDurationInMilliSecond() < 60000.0)
				return 1.0;
			if (GetTotalTraceDurationInMilliSecond() < 3.6e+06)
				return 0.001;
			return 1.6666666666666667e-05;
		}
		private string AppendUnit(string text)
		{
			if (GetTotalTraceDurationInMilliSecond() < 60000.0)
				return text + StringPool.GetString(4731);
			if (GetTotalTraceDurationInMilliSecond() < 3.6e+06)
				return text + StringPool.GetString(4742);
			return text + StringPool.GetString(4751);
		}
		/// <summary>
		/// Sets the primary x-axis date scale on ms values and picks a pooled label format by total
		/// trace duration. It returns the end unchanged.
		/// </summary>
		private double Set_AxisLabelFormatForXYChart(double start, double end, ChartDirector.XYChart chart)
		{
			ChartDirector.Axis axis = chart.xAxis();
			axis.setDateScale(start, end);
			axis.setFormatCondition(StringPool.GetString(696));
			if (mLastTPIDuration < 500.0)
				axis.setLabelFormat(StringPool.GetString(705));
			else if (mLastTPIDuration < 5000.0)
				axis.setLabelFormat(StringPool.GetString(705));
			else if (mLastTPIDuration < 30000.0)
				axis.setLabelFormat(StringPool.GetString(705));
			else if (mLastTPIDuration < 60000.0)
				axis.setLabelFormat(StringPool.GetString(705));
			else if (mLastTPIDuration < 3.6e+06)
				axis.setLabelFormat(StringPool.GetString(736));
			else
				axis.setLabelFormat(StringPool.GetString(773));
			axis.setDateScale(start, end);
			return end;
		}
		/// <summary>
		/// Sets the secondary x-axis to absolute dates, widened to at least one second, with format
		/// conditions by span. After layout, ticks carrying one particular pooled label are
		/// relabelled. The first tick in each second shows the time, with milliseconds when
		/// fractional, and later ticks in the same second show only the milliseconds. Example: tick
		/// 12.25 has fraction 0.25, which is formatted as 250.
		/// </summary>
		private DateTime Set_AxisLabelFormatForXYChart(DateTime startTime, DateTime endTime, ChartDirector.XYChart chart)
		{
			ChartDirector.Axis axis = chart.xAxis2();
			axis.setIndent(false);
			if ((endTime - startTime).TotalSeconds < 1.0)
				endTime = endTime.AddSeconds(1.0);
			axis.setDateScale(startTime, endTime);
			axis.setFormatCondition(StringPool.GetString(812), 3.1104e+07);
			axis.setLabelFormat(StringPool.GetString(823));
			axis.setFormatCondition(StringPool.GetString(812), 2.592e+06);
			axis.setMultiFormat(ChartDirector.Chart.StartOfYearFilter(), StringPool.GetString(848), ChartDirector.Chart.AllPassFilter(), StringPool.GetString(907));
			axis.setFormatCondition(StringPool.GetString(812), 86400.0);
			axis.setMultiFormat(ChartDirector.Chart.StartOfYearFilter(), StringPool.GetString(930), ChartDirector.Chart.StartOfMonthFilter(), StringPool.GetString(1047));
			axis.setMultiFormat2(ChartDirector.Chart.AllPassFilter(), StringPool.GetString(1102));
			axis.setFormatCondition(StringPool.GetString(1123));
			axis.setMultiFormat2(ChartDirector.Chart.AllPassFilter(), StringPool.GetString(1132));
			chart.layout();
			double[] ticks = axis.getTicks();
			double lastSecond = 0.0;
			for (int i = 0; i < ticks.Length; i++)
			{
				string label = axis.getLabel(ticks[i]);
				if (string.IsNullOrEmpty(label))
					continue;
				if (label != StringPool.GetString(1132))
					continue;
				double seconds = System.Math.Floor(ticks[i]);
				double rounded = System.Math.Round(ticks[i], 3);
				double fraction = rounded - seconds;
				string millis = string.Format(StringPool.GetString(1135), fraction * 1000.0);
				// When the formatted milliseconds equal a particular pooled value, the tick is
				// treated as the start of the next second with no fraction.
				if (millis == StringPool.GetString(1152))
				{
					seconds++;
					fraction = 0.0;
				}
				string timeText = chart.formatValue(rounded - fraction, StringPool.GetString(1163));
				string text;
				if (seconds != lastSecond)
				{
					if (fraction > 0.0)
						text = string.Format(StringPool.GetString(1222), timeText, millis);
					else
						text = string.Format(StringPool.GetString(1265), timeText);
					lastSecond = seconds;
				}
				else
				{
					text = millis;
				}
				axis.addLabel(ticks[i], text);
			}
			return endTime;
		}
		internal void OnZoomChanged(double zoom)
		{
		}
		/// <summary>
		/// Builds the image map on a thread-pool thread in mode 0.
		/// </summary>
		private void UpdateImageMap(ChartDirector.WinChartViewer viewer)
		{
			int mode = 0;
			bool queued = System.Threading.ThreadPool.QueueUserWorkItem(state => BuildImageMap(mode));
		}
		/// <summary>
		/// Does nothing while an image map exists or no chart is shown. The hotspot tooltip
		/// template combines half the step, rounded, with the current culture's group and decimal
		/// separators. Errors are ignored.
		/// </summary>
		private void BuildImageMap(int mode)
		{
			if (mViewer.ImageMap != null || mViewer.Chart == null)
				return;
			try
			{
				string groupSeparator = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator;
				string decimalSeparator = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				double halfStep = System.Math.Round(StopX / 2.0, 0);
				string halfStepText = halfStep.ToString(System.Globalization.CultureInfo.CurrentCulture);
				string extraText = "";
				string numberFormat = "";
				switch (mode)
				{
					case 0:
						numberFormat = string.Concat(StringPool.GetString(5355), groupSeparator, decimalSeparator);
						break;
					case 1:
						numberFormat = string.Concat(StringPool.GetString(119492), groupSeparator, decimalSeparator);
						break;
				}
				string valueText = StringPool.GetString(119763);
				string toolTip = string.Concat(new string[] {
					StringPool.GetString(119774), halfStepText,
					StringPool.GetString(119604), valueText,
					StringPool.GetString(119615), numberFormat,
					StringPool.GetString(119632), extraText,
					StringPool.GetString(50475) });
				mViewer.ImageMap = mViewer.Chart.getHTMLImageMap(StringPool.GetString(5360), "", toolTip);
			}
			catch { }
		}
		/// <summary>
		/// Resets the step, samples, categories, bins and overview caches. The viewport is returned
		/// to full width with its handler detached, so no reload or comment logic runs. Dropping
		/// the profile makes the next access reload it. With all, the trace menu is cleared too,
		/// which makes ThisTPI null.
		/// </summary>
		public void CleanUp(bool all = true)
		{
			m_StopX = 0.0;
			ValueChanged = false;
			mMonitorValuesItems.Clear();
			cbAddingUserMarks.Items.Clear();
			ResetTime = null;
			mStopXCompressedWithMaxResolutionCache = null;
			mMonitorValuesItemsCahced = null;
			monitorValueList.Clear();
			mViewer.ViewPortChanged -= new ChartDirector.WinViewPortEventHandler(mViewer_ViewPortChanged);
			mViewer.ViewPortLeft = 0.0;
			mViewer.ViewPortWidth = 1.0;
			mViewer.ViewPortChanged += new ChartDirector.WinViewPortEventHandler(mViewer_ViewPortChanged);
			mTraceProfileInfo = null;
			if (all)
				mnuTimeStepOptions.DropDownItems.Clear();
		}
		/// <summary>
		/// Looks up the trace's profile info and converts its relative start into an absolute time,
		/// returning DateTime.MinValue when the trace or its info is missing.
		/// </summary>
		private DateTime GetAbsoluteTime(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput traceOutput)
		{
			if (traceOutput == null)
				return DateTime.MinValue;
			Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfileInfo info = MainClass.TraceOutput2TPI[traceOutput];
			if (info == null)
				return DateTime.MinValue;
			return info.GetAbsoluteTime(info.RelativeTraceStartTime);
		}
		private DateTime GetAbsoluteEndTime(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput traceOutput)
		{
			Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfileInfo info = MainClass.TraceOutput2TPI[traceOutput];
			return info.GetAbsoluteTime(info.RelativeTraceEndTime);
		}
		/// <summary>
		/// The current trace is the TraceOutputEx held in the menu's Tag, and only while the menu
		/// has items.
		/// </summary>
		private Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput ThisTPI
		{
			get
			{
				if (mnuTimeStepOptions.DropDownItems.Count > 0)
				{
					TraceOutputEx traceOutput = mnuTimeStepOptions.Tag as TraceOutputEx;
					if (traceOutput != null)
						return traceOutput.TraceOutput;
				}
				return null;
			}
		}
		private string FilePath
		{
			get
			{
				if (ThisTPI == null)
					return null;
				return MainClass.TraceOutput2TracePath[ThisTPI];
			}
		}
		/// <summary>
		/// Loads lazily on first access after a reset and resets the window to the whole trace. The
		/// field is assigned first, so the nested GetTotalTraceDurationInMilliSecond calls see it
		/// and do not recurse into the loading branch. The setter does the same resets for an
		/// explicit value.
		/// </summary>
		private Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfileInfo InternalTraceProfileInfo
		{
			get
			{
				if (mTraceProfileInfo == null && CurrentTraceProfileInfo != null)
				{
					mTraceProfileInfo = CurrentTraceProfileInfo;
					mChartViewStartOffsetInClockTimeUnit = 0.0;
					mChartViewEndOffsetInClockTimeUnit = GetTotalTraceDurationInMilliSecond();
					mLastTPIDuration = GetTotalTraceDurationInMilliSecond();
					mMaximumRange = GetTotalTraceDurationInMilliSecond();
					CreateArrayOfXPosition(ClockSpeed / 1000.0);
				}
				return mTraceProfileInfo;
			}
			set
			{
				mTraceProfileInfo = value;
				mChartViewStartOffsetInClockTimeUnit = 0.0;
				mChartViewEndOffsetInClockTimeUnit = GetTotalTraceDurationInMilliSecond();
				mLastTPIDuration = GetTotalTraceDurationInMilliSecond();
				mMaximumRange = GetTotalTraceDurationInMilliSecond();
				double startOffset = CreateArrayOfXPosition(ClockSpeed / 1000.0);
			}
		}
		private Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfileInfo CurrentTraceProfileInfo
		{
			get
			{
				if (ThisTPI == null)
					return null;
				return MainClass.TraceOutput2TPI[ThisTPI];
			}
		}
		/// <summary>
		/// Entry point for new analysis data: stores it, rebuilds the trace menu (which selects the
		/// first trace) and recomputes the display range; errors are swallowed.
		/// </summary>
		public void SetOutputData(Pelreza.SpeedTrace.TraceProcessing.AnalyzedData data, bool doEverything)
		{
			try
			{
				mAnalyzedData = data;
				LoadTraceMenu();
				CalculateDisplayRange(null, null);
			}
			catch { }
		}
		/// <summary>
		/// Resets the chart type to area and lists every known trace by its short path, with each
		/// item switching to its trace when clicked. The first trace is made current.
		/// </summary>
		private void LoadTraceMenu()
		{
			mnuArea.Checked = true;
			lineToolStripMenuItem.Checked = false;
			mnuBar.Checked = false;
			mnuTimeStepOptions.DropDownItems.Clear();
			foreach (Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput output in MainClass.TraceOutput2TracePath.Keys)
			{
				string path = MainClass.TraceOutput2TracePath[output];
				TraceOutputEx traceOutput = new TraceOutputEx(output, path);
				System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(traceOutput.ShortPath);
				item.Tag = traceOutput;
				mnuTimeStepOptions.DropDownItems.Add(item);
				item.Click += new System.EventHandler(mnuResetTimeStep_Click);
			}
			if (mnuTimeStepOptions.DropDownItems.Count > 0)
			{
				System.Windows.Forms.ToolStripMenuItem first = mnuTimeStepOptions.DropDownItems[0] as System.Windows.Forms.ToolStripMenuItem;
				Set_TimeStepMenuItem(first);
				SelectTrace(true);
			}
		}
		/// <summary>
		/// Clearing the step and the cached profile makes the next layout recompute both. keepItems
		/// both keeps the category list and asks NavigateToTime to relayout the panel.
		/// </summary>
		private void SelectTrace(bool keepItems)
		{
			m_StopX = 0.0;
			if (!keepItems)
				cbAddingUserMarks.Items.Clear();
			mTraceProfileInfo = null;
			if (ThisTPI == null)
				return;
			NavigateToTime(keepItems);
		}
		/// <summary>
		/// Duration in ms between the profile's absolute start and end, or 0 when no trace is
		/// loaded.
		/// </summary>
		private double GetTotalTraceDurationInMilliSecond()
		{
			Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfileInfo info = InternalTraceProfileInfo;
			if (info == null)
				return 0.0;
			return (info.AbsoluteEndTime - info.AbsoluteStartTime).TotalMilliseconds;
		}
		/// <summary>
		/// Runs UpdateTimeRange on the UI thread, waiting for the handle first; the two-element
		/// array provides the sender and event arguments as nulls.
		/// </summary>
		private void FetchNCreateArrayOfXPosition()
		{
			try
			{
				if (!WaitForHandle())
					return;
				if (InvokeRequired)
					Invoke(new System.EventHandler(UpdateTimeRange), new object[2]);
				else
					UpdateTimeRange(null, null);
			}
			catch { }
		}
		/// <summary>
		/// Fills in the step and bins, then stores the window shifted by the relative trace start.
		/// These are the absolute ms offsets that GetSelectedPos converts to ticks.
		/// </summary>
		private void UpdateTimeRange(object sender, System.EventArgs e)
		{
			Pelreza.Common.Utility.BeginWait(this);
			try
			{
				CalculateTimeBased();
				double startOffset = mChartViewStartOffsetInClockTimeUnit;
				double range = mMaximumRange;
				double endOffset = startOffset + range;
				startOffset += GetRelativeTraceStartTime();
				endOffset += GetRelativeTraceStartTime();
				mChartViewEndOffsetInClockTimeUnit = endOffset;
				mChartViewStartOffsetInClockTimeUnit = startOffset;
				UpdateXPositions();
			}
			finally
			{
				Pelreza.Common.Utility.EndWait(this);
			}
		}
		public void LoadUiUpdate(object sender, System.EventArgs e)
		{
		}
		public void ProcessUnitChange(double multiplicator, string unitName)
		{
		}
		public bool LoadUiSettings(string appDir)
		{
			return true;
		}
		public void ChangeColumnPolicy(Infralution.Controls.VirtualTree.ColumnAutoSizePolicy policy)
		{
			column2.AutoSizePolicy = policy;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		/// <summary>
		/// Each of the four mode handlers checks its own button and clears the other three before
		/// applying the mouse usage.
		/// </summary>
		private void mnuPointer_Click(object sender, System.EventArgs e)
		{
			mnuPointer.Checked = true;
			mnuZoomIn.Checked = false;
			mnuZoomOut.Checked = false;
			mnuSelectRange.Checked = false;
			SetMouseUsage();
		}
		private void mnuZoomIn_Click(object sender, System.EventArgs e)
		{
			mnuPointer.Checked = false;
			mnuZoomIn.Checked = true;
			mnuZoomOut.Checked = false;
			mnuSelectRange.Checked = false;
			SetMouseUsage();
		}
		private void mnuZoomOut_Click(object sender, System.EventArgs e)
		{
			mnuPointer.Checked = false;
			mnuZoomIn.Checked = false;
			mnuZoomOut.Checked = true;
			mnuSelectRange.Checked = false;
			SetMouseUsage();
		}
		private void mnuSelectRange_Click(object sender, System.EventArgs e)
		{
			mnuPointer.Checked = false;
			mnuZoomIn.Checked = false;
			mnuZoomOut.Checked = false;
			mnuSelectRange.Checked = true;
			SetMouseUsage();
			StartRangeSelection(sender, e);
		}
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			saveTotheFileToolStripMenuItem_Click(sender, e);
		}
		private void chkDynamicSync_Click(object sender, System.EventArgs e)
		{
			RefreshCpuChart(mViewer);
		}
		public void SaveUiSettings(string appDir)
		{
		}
		/// <summary>
		/// A full view update goes through ResetZoom_Click, which reapplies the step and reloads
		/// samples.
		/// </summary>
		public void UpdateView()
		{
			ResetZoom_Click(null, null);
		}
		/// <summary>
		/// Toggles the comment overlay and rebuilds the chart, because comments are drawn into the
		/// chart image.
		/// </summary>
		private void mnuShowComments_Click(object sender, System.EventArgs e)
		{
			mnuShowComments.Checked = !mnuShowComments.Checked;
			UpdateView();
		}
		/// <summary>
		/// Shows the tooltip for 2 s at the top of the viewer at the cursor's x position, then
		/// stops the timer so it fires only once per pause.
		/// </summary>
		private void MouseCheckTimer_Tick(object sender, System.EventArgs e)
		{
			try
			{
				m_toolTip.Hide(mViewer);
				System.Drawing.Point point = mViewer.PointToClient(System.Windows.Forms.Cursor.Position);
				m_toolTip.Show(GetToolTip(point), mViewer, new System.Drawing.Point(point.X, 0), 2000);
				MouseCheckTimer.Stop();
			}
			catch (System.Exception)
			{
			}
		}
		/// <summary>
		/// Runs on a thread-pool thread; after waiting for the handle it queues the redraw on the
		/// UI thread with BeginInvoke.
		/// </summary>
		private void cbAddingUserMarks_ItemChecked(object threadIndex)
		{
            try
            {
				bool isReady = WaitForHandle();
				base.BeginInvoke(new System.Windows.Forms.MethodInvoker(MethodInvoker_BeginInvoke));
			}
            catch { }					
		}

		private void MethodInvoker_BeginInvoke()
        {
			ReDrawingCharts();
		}
    }
}
