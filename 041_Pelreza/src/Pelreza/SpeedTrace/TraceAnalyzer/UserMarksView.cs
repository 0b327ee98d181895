/*
 * Shows user marks as a time chart inside a dockable pane, with a zoomable main chart, an overview
 * viewport and an owner-drawn tooltip. The constructor hooks the chart's mouse, viewport and
 * hotspot events, wires the menus and the interval combo box, and then sets up the tooltip. Each
 * mouse move restarts a 250 ms timer; the tooltip's popup and draw handlers both turn the cursor
 * position into the text of the marks that span it. Text typed in the interval combo box, divided
 * by the time-unit scale, becomes TickIntervalSeconds. Committing it builds tick times across the
 * visible window, refills the sample list and refreshes the layout, while RefreshViewport reloads
 * the visible data and sets the zoom limits as fractions of the full range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ChartDirector;
using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class UserMarksView : WeifenLuo.WinFormsUI.Docking.DockContent, ITraceView, IClearable
	{
		/// <summary>
		/// Backing field for TickIntervalSeconds, where zero means no interval has been chosen yet;
		/// OnActivated and BuildTickValues both test for it.
		/// </summary>
		private double tickInterval;
		private ToolStripMenuItem saveMenuItem;
		private Column nameColumn;
		private Column startColumn;
		private Column endColumn;
		private Column durationColumn;
		private ToolStripMenuItem copyMenuItem;
		private ToolStripMenuItem pasteMenuItem;
		private ContextMenuStrip chartContextMenu;
		private double dataMin;
		private double dataMax;
		private double lastRefreshTime;
		private double savedViewPortLeft;
		private double savedViewPortWidth;
		private Rectangle plotArea;
		private ToolStripMenuItem zoomInMenuItem;
		private ToolStripMenuItem zoomOutMenuItem;
		private bool hasLegend;
		private ToolStripSeparator firstSeparator;
		private ToolStripSeparator secondSeparator;
		private WinViewPortControl overviewViewer;
		private ToolStripContainer toolStripContainer;
		private ToolStrip mainToolStrip;
		private ToolStripButton autoFitButton;
		private ToolStripButton zoomModeButton;
		private ToolStripButton panButton;
		private ToolStripButton autoRefreshButton;
		private ToolStripSeparator thirdSeparator;
		private ToolStripButton markButton;
		private ToolStripSeparator fourthSeparator;
		private ToolStripButton trackButton;
		private Panel chartPanel;
		private ToolStripSeparator fifthSeparator;
		private ToolStripLabel intervalLabel;
		private ToolStripComboBox rangeComboBox;
		private ToolStripMenuItem exportAllMenuItem;
		private ToolStripMenuItem listViewMenuItem;
		private ToolStripMenuItem allMarksMenuItem;
		private ToolStripMenuItem treeViewMenuItem;
		private ToolStripSeparator sixthSeparator;
		private ToolStripSeparator seventhSeparator;
		private ToolStripLabel comboLabel;
		private ToolStripComboBox intervalComboBox;
		private ToolStripButton refreshButton;
		private ToolStripMenuItem markersMenuItem;
		private ToolStripSeparator eighthSeparator;
		private ToolStripMenuItem helpMenuItem;
		private ToolTip markToolTip;
		private Point lastCursorPosition;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private LoadProgressHandler loadProgressHandler;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WasCanceledHandler viewModel;
		/// <summary>
		/// Tick midpoints from BuildTickValues, stored relative to rangeOffset; RefreshViewport
		/// stops early while this is null or empty.
		/// </summary>
		private double[] originalTimes;
		/// <summary>
		/// Full range length in seconds, used to turn absolute seconds into viewport fractions from
		/// 0 to 1; RefreshViewport falls back to 10 when fullRangeLength is zero.
		/// </summary>
		private double currentRangeLength;
		private double unitFactor;
		private double offsetValue;
		private bool isMarkSetLoading;
		private ContextMenuStrip contextMenu;
		private ToolStripMenuItem deleteMenuItem;
		private ToolStripSeparator ninthSeparator;
		private ErrorProvider inputErrorProvider;
		private Column valueColumn;
		private WinChartViewer chartViewer;
		private Column typeColumn;
		private Column commentColumn;
		private ToolStripMenuItem cutMenuItem;
		private ToolStripMenuItem renameMenuItem;
		private ToolStripSeparator tenthSeparator;
		private Column markColumn;
		private ToolStripSeparator eleventhSeparator;
		private ToolStripMenuItem moveMenuItem;
		private ToolStripMenuItem sortMenuItem;
		private IContainer components;
		private Layer chartLayer;
		private TraceProcessInfo marksModel;
		private TraceData viewSettings;

		private readonly double initialOffset = 0;
		System.Windows.Forms.Timer tooltipTimer = null;
		private List<SampleRecord> markList = new List<SampleRecord>();

		private readonly Dictionary<string, double[]> columnCache = new Dictionary<string, double[]>();

		private readonly double timeOrigin = 0;
		/// <summary>
		/// Cap for TickIntervalSeconds; BuildTickValues overwrites it with the visible width in
		/// seconds.
		/// </summary>
		private double maxViewWidth = 3.1104e+07;
		private double viewLeft = 0;
		/// <summary>
		/// Holds the interval value from before the latest change; RefreshViewport divides it by
		/// currentRangeLength to get ZoomInWidthLimit.
		/// </summary>
		private double minZoomWidth = 1;

		System.Windows.Forms.Timer clockTimer = new System.Windows.Forms.Timer();
		private bool isInitialized = false;
		private int chartWidth = 520;
		private int chartHeight = 192;
		private readonly int aggregationFactor = 2;
		double[] cachedTicks = null;
		private Dictionary<string, double[]> seriesCache = new Dictionary<string, double[]>();


		public UserMarksView()
		{
			// Runs first because every handler below attaches to controls that the designer code
			// creates.
			InitializeComponent();

			ControlStyler.Style(this);
			ControlStyler.Style(chartViewer);
			ControlStyler.Style(overviewViewer);

			ChartSetup chartSetup = new ChartSetup();

			this.chartViewer.ContextMenuStrip = chartContextMenu;
			this.chartViewer.MouseClick += new MouseEventHandler(HandlePlotAreaMouseDown);

			this.chartViewer.ViewPortChanged += new ChartDirector.WinViewPortEventHandler(HandleViewPortChanged);
			this.chartViewer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnChartMouseMove);
			this.chartViewer.ClickHotSpot += HandleHotSpotClick;
			this.chartViewer.MouseEnter += HandleChartRedraw;
			WireUpEvents();
			chartPanel.SizeChanged += StartResizeTimer;
			UpdateTitle();

			// Registers the ChartDirector license code read from the string table before
			// InitializeToolTip creates the tooltip.
			string license = ChartDirector.Chart.setLicenseCode(StringTable.ReadString(4529));

			InitializeToolTip();
		}
		static bool isFirstLoad = true;
		void OnSettingsChanged(object sender, EventArgs e)
		{
			RefreshLayoutAndViewport();
		}
		/// <summary>
		/// Zero delays make the tooltip appear at once, and OwnerDraw hands sizing to
		/// OnToolTipPopup and painting to OnToolTipDraw.
		/// </summary>
		private void InitializeToolTip()
		{
			this.chartViewer.MouseMove += new MouseEventHandler(OnChartMouseMove);
			markToolTip = new ToolTip();
			markToolTip.AutoPopDelay = 0;
			markToolTip.InitialDelay = 0;
			markToolTip.ReshowDelay = 0;
			markToolTip.OwnerDraw = true;

			markToolTip.ShowAlways = true;
			markToolTip.Popup += new PopupEventHandler(OnToolTipPopup);
			markToolTip.Draw += new DrawToolTipEventHandler(OnToolTipDraw);
		}


		private void OnChartMouseMove(object sender, EventArgs e)
		{
			// Repeated move events at the same screen position return here, so they do not restart
			// the tooltip timer.
			if (Cursor.Position == lastCursorPosition) return;
			lastCursorPosition = Cursor.Position;

			// Debounces the tooltip: the pending timer is stopped and disposed, and a fresh 250 ms
			// timer is started, so ShowToolTip fires only once the cursor rests that long.
			if (tooltipTimer != null)
			{
				tooltipTimer.Stop();
				tooltipTimer.Dispose();
			}
			tooltipTimer = new System.Windows.Forms.Timer();
			tooltipTimer.Interval = 250;
			tooltipTimer.Enabled = true;
			tooltipTimer.Tick += new EventHandler(ShowToolTip);
			tooltipTimer.Start();
		}

		private void OnToolTipDraw(object sender, DrawToolTipEventArgs e)
		{
			e.Graphics.FillRectangle(SystemBrushes.Info, e.Bounds);
			e.DrawBorder();

			using (StringFormat sf = new StringFormat())
			{
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
				sf.FormatFlags = StringFormatFlags.NoWrap;

				// The text is computed again from the current cursor position, and the font
				// matches OnToolTipPopup so the drawn text fits the measured size; NoWrap keeps
				// long mark lines from wrapping inside that size.
				string toolTipText = GetMarkTextAtCursor(chartViewer.PointToClient(Cursor.Position));
				using (Font f = new System.Drawing.Font(StringTable.ReadString(4903), 9))
				{
					e.Graphics.DrawString(toolTipText,
						f, SystemBrushes.InfoText, e.Bounds, sf);
				}

			}
		}
		/// <summary>
		/// The onPopup event is triggered once upon entering a Tool Tip region. We take this 
		/// opportunity to resize the Tool Tip.
		/// </summary>
		private void OnToolTipPopup(object sender, PopupEventArgs e)
		{
			string toolTipText = GetMarkTextAtCursor(chartViewer.PointToClient(Cursor.Position));
			// Set the size of the ToolTip to bound the text
			using (Font f = new System.Drawing.Font(StringTable.ReadString(4903), 9))
			{
				e.ToolTipSize = TextRenderer.MeasureText(toolTipText, f);
			}
		}
		/// <summary>
		/// Maps the mouse x in the plot area to an axis value by linear interpolation. With
		/// plotArea.Left 50, PlotAreaMouseX 250, width 400 and an axis from 10 to 30, x is 200 and
		/// the value is 10 + 0.5 * 20 = 20. A mark with StartOffset 15 and Duration 10 covers 15 to
		/// 25, so its text is included.
		/// </summary>
		private string GetMarkTextAtCursor(Point cursorPoint)
		{
			try
			{
				int x = chartViewer.PlotAreaMouseX - plotArea.Left;
				// Cursor left of the plot area gives an empty string.
				if (x < 0)
				{
					return string.Empty;
				}

				// Date corresponding to x
				XYChart ctChart = chartViewer.Chart as XYChart;
				var dateAtCursor = ctChart.xAxis().getMinValue()
					+ (double)((double)x / (double)plotArea.Width)
					* (ctChart.xAxis().getMaxValue() - ctChart.xAxis().getMinValue());

				double dt = dateAtCursor;

				var tool_tip = new StringBuilder();

				foreach (var mark in MarkEntries)
				{
					// Both ends are inclusive, and each overlapping mark adds its own line.
					if (mark.StartOffset <= dt && dt <= mark.StartOffset + mark.Duration)
					{
						tool_tip.AppendLine(mark.MarkText);
					}
				}

				return tool_tip.ToString();

			}
			catch (Exception)
			{
				// Any failure, such as a chart that is not an XYChart, yields null instead of
				// text.
				return null;
			}

		}

		private double TickIntervalSeconds
		{
			get
			{
				return tickInterval;
			}

			set
			{
				// Clamps the value to maxViewWidth before storing it.
				if (value > maxViewWidth) value = maxViewWidth;
				// Reads the old interval, because tickInterval has not yet been assigned.
				minZoomWidth = TickIntervalSeconds;
				tickInterval = value;
				if (tickInterval == 0)
					return;

				// The combo box shows display units while value is in seconds. With a scale of
				// 1000, a value of 0.5 is written back as 500, using the format from the string
				// table.
				if (intervalComboBox.Text != value.ToString())
				{
					double step = TickIntervalSeconds * GetTimeUnitScale();
					intervalComboBox.Text = step.ToString(StringTable.ReadString(6921));
				}
			}
		}

		private DetailLevel ViewMode
		{
			get
			{
				// The tree item maps to None, the list item to High, and anything else (the
				// all-marks item) to Low.
				if (treeViewMenuItem.Checked)
				{
					return DetailLevel.None;
				}
				else if (listViewMenuItem.Checked)
				{
					return DetailLevel.High;
				}
				else return DetailLevel.Low;
			}
		}

		private double SelectedOffset
		{
			get { return activeMarks.SelectedOffset; }
			set { activeMarks.SelectedOffset = value; }
		}

		private List<double> SelectedOffsets
		{
			get { return activeMarks.SelectedStackViewerOffsets; }
			set { activeMarks.SelectedStackViewerOffsets = value; }
		}

		private List<ChartPoint> MarkEntries
		{
			get
			{
				// Returns an empty list when there is no active mark set, so GetMarkTextAtCursor
				// can loop without a null check.
				if (activeMarks == null)
					return new List<ChartPoint>();
				else return activeMarks.ChartPoints;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the track button is checked.
		/// </summary>
		private bool IsTrackButtonChecked
		{
			get
			{
				// Yields false if reading the button state throws.
				try
				{
					return trackButton.Checked;
				}
				catch
				{
					return false;
				}
			}
		}

		private void WireUpEvents()
		{
			this.Activated += new EventHandler(OnActivated);
			intervalComboBox.Validating += new CancelEventHandler(OnIntervalValidating);
			intervalComboBox.Leave += new EventHandler(OnMarkInputLeave);
			allMarksMenuItem.Click += new EventHandler(OnViewModeMenuClick);
			listViewMenuItem.Click += new EventHandler(OnViewModeMenuClick);
			treeViewMenuItem.Click += new EventHandler(OnViewModeMenuClick);
			// The pane can dock on any side or as a document; HideOnClose hides it instead of
			// disposing it, so the same instance can be shown again.
			this.DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Document;
			this.ShowHint = DockState.Document;
			this.HideOnClose = true;
		}

		private void OnViewModeMenuClick(object sender, EventArgs e)
		{
			// Makes the three menu items act as radio buttons by clearing them all and then
			// checking the one that was clicked.
			allMarksMenuItem.Checked = listViewMenuItem.Checked = treeViewMenuItem.Checked = false;
			((ToolStripMenuItem)sender).Checked = true;
			RefreshViewport(sender, e);
			if (chartViewer.Chart != null)
			{
				XYChart ctChart = chartViewer.Chart as XYChart;
				if (ctChart != null)
				{
					LoadVisibleData(chartViewer);
				}
			}
		}

		void OnActivated(object sender, EventArgs e)
		{
			// Refreshes the plot data line only while no interval has been set.
			if (TickIntervalSeconds == 0)
			{
				UpdateChartPlotDataLine(true);
			}
			MainForm.Instance.ActivateUserMarksIfDifferentPane();
		}

		private void OnMarkInputLeave(object sender, EventArgs e)
		{
			CommitIntervalInput(sender, e);
		}

		private void OnIntervalValidating(object sender, CancelEventArgs e)
		{
			// double.Parse uses the current culture. If parsing fails, one special text from the
			// string table sets the interval to maxViewWidth; any other text cancels validation,
			// which keeps focus in the combo box.
			try
			{
				TickIntervalSeconds = double.Parse(intervalComboBox.Text) / GetTimeUnitScale();
			}
			catch
			{
				if (intervalComboBox.Text == StringTable.ReadString(53850))
					TickIntervalSeconds = maxViewWidth;
				else
					e.Cancel = true;
			}
		}

		/// <summary>
		/// Sets the interval, builds the tick times for the current viewport, refills markList and
		/// refreshes the layout, in that order. lastRefreshTime receives the absolute start of the
		/// window. If parsing fails, only the special text is handled; other text is ignored.
		/// </summary>
		private void CommitIntervalInput(object sender, EventArgs e)
		{
			try
			{
				TickIntervalSeconds = double.Parse(intervalComboBox.Text) / GetTimeUnitScale();
				double clockSeconds = TraceClockSpeed / 1000.0;
				lastRefreshTime = BuildTickValues(clockSeconds);
				FillSampleList(markList, false);
				RefreshLayoutAndViewport();
			}
			catch
			{
				if (intervalComboBox.Text == StringTable.ReadString(53850))
					TickIntervalSeconds = maxViewWidth;
			}
		}

		private double BuildTickValues(double clockSeconds)
		{
			// Viewport values are fractions of the full range. With ViewPortLeft 0.25,
			// ViewPortWidth 0.5, currentRangeLength 100 and rangeOffset 10, maxViewWidth is 50,
			// start is 35 and end is 85.
			maxViewWidth = chartViewer.ViewPortWidth * currentRangeLength;
			viewLeft = chartViewer.ViewPortLeft * currentRangeLength + rangeOffset;
			double start = viewLeft;
			double end = viewLeft + maxViewWidth;

			if (TickIntervalSeconds == 0 || double.IsNaN(TickIntervalSeconds))
				return 0;

			// Ceiling keeps a partial last bucket. An interval of 10 gives a count of 5 and ticks
			// at 30, 40, 50, 60 and 70, each in the middle of its bucket and relative to
			// rangeOffset.
			int count = (int)Math.Ceiling((end - start) / TickIntervalSeconds);
			if (count < 0)
				return 0;

			originalTimes = new double[count];
			for (int index = 0; index < originalTimes.Length; index++)
			{
				originalTimes[index] = start - rangeOffset + index * TickIntervalSeconds + TickIntervalSeconds / 2;
			}

			// A count of zero leaves the array empty and skips setting the full range.
			if (originalTimes.Length != 0)
			{
				chartViewer.setFullRange(StringTable.ReadString(4646), originalTimes[0], originalTimes[originalTimes.Length - 1]);
			}
			return start;
		}

		private void RefreshViewport(object sender, EventArgs e)
		{
			try
			{
				// With no trace output loaded, nothing is refreshed.
				if (traceOutput == null)
					return;

				// Shows the busy cursor; the finally block restores it on every exit path,
				// including the early returns.
				TextMatcher.Setbuzy(this);
				currentRangeLength = fullRangeLength;
				if (currentRangeLength == 0)
				{
					currentRangeLength = 10;
				}
				if (chartViewer.Chart != null)
				{
					XYChart ctChart = chartViewer.Chart as XYChart;
					if (ctChart != null)
					{
						LoadVisibleData(chartViewer);
					}
				}
				if (originalTimes == null)
				{
					TextMatcher.Restorecursor(this);
					return;
				}
				if (originalTimes.Length < 1)
				{
					TextMatcher.Restorecursor(this);
					return;
				}

				// Converts seconds into viewport fractions. A minZoomWidth of 2 over a range of
				// 100 gives a zoom limit of 0.02.
				chartViewer.ZoomInWidthLimit = minZoomWidth / currentRangeLength;
				chartViewer.ViewPortWidth = maxViewWidth / currentRangeLength;
				if (!autoFitButton.Checked) autoFitButton.Checked = true;
				// Set before updateViewPort, which raises ViewPortChanged and so runs
				// HandleViewPortChanged, hooked up in the constructor.
				isMarkSetLoading = true;
				chartViewer.updateViewPort(true, true);
				RenderChart(overviewViewer, false);
			}
			catch
			{ }
			finally
			{
				TextMatcher.Restorecursor(this);
			}
		}
	}

}
