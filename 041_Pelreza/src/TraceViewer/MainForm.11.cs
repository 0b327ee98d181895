/*
 * Switches the time unit that the trace views display, and keeps the form on top while it first
 * appears. Menu entries act as a one-of-many choice. GetSelectedUnit turns the checked entry into
 * a UnitSetting of name and factor. ApplyUnitToViews pushes that setting to the views, the search
 * combo box and the shared FilterState and FilterList2 units. SelectUnitFromString maps a unit
 * name back to a menu entry and a combo index. On load, work queued on pool threads marshals back
 * to the UI thread to hold the form topmost until the main window is visible, then releases it.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration;

namespace TraceViewer;

public partial class MainForm : Form
{
	private void SelectNanosecondsUnit(object sender, EventArgs e)
	{
		// All unit entries are cleared first because GetSelectedUnit takes the first checked entry
		// in its own order, so a stale check would win over menuEntry42.
		menuEntry43.Checked = false;
		menuEntry37.Checked = false;
		menuEntry39.Checked = false;
		menuEntry40.Checked = false;
		menuEntry41.Checked = false;
		menuEntry42.Checked = false;
		cyclesMenuItem.Checked = false;
		menuEntry42.Checked = true;
		ApplyUnitToViews();
	}

	private void TogglePercentScale(object sender, EventArgs e)
	{
		// Other unit entries keep their check state here, and GetSelectedUnit tests menuEntry43
		// last, so any later ApplyUnitToViews call picks whichever earlier entry is still checked.
		if (!menuEntry43.Checked)
		{
			menuEntry43.Checked = true;
			searchComboBox.SelectedIndex = 6;
			string unitName = StringTable.ReadString(8077);
			// The factor is derived from the root call rather than taken as a fixed constant: the
			// duration is converted to seconds by the clock frequency and then divided by 100. For
			// example, 2,000,000 ticks at a frequency of 1,000,000 gives 2.0, and the factor
			// becomes 0.02.
			CallNode2 rootNode = TraceSession2.Clock.Current.RootNode;
			long duration = rootNode.Duration;
			long start = 0L;
			if (start < duration)
			{
				duration -= start;
			}
			double factor = (double)duration / (double)TraceSession2.Clock.Frequency;
			factor /= 100.0;
			traceView.ProcessUnitChange(factor, unitName);
			callTreeView.ProcessUnitChange(factor, unitName);
			callerCalleeView.ProcessUnitChange(factor, unitName);
			functionView.ProcessUnitChange(factor, unitName);
			summaryView.ProcessUnitChange(factor, unitName);
			callHistoryView.ProcessUnitChange(factor, unitName);
			callstackHistoryView.ProcessUnitChange(factor, unitName);
			findResultsTraceView.ProcessUnitChange(factor, unitName);
			showMethodPairs.ProcessUnitChange(factor, unitName);
			showBookmarksTrace.ProcessUnitChange(factor, unitName);
			findResultsCallstackView.ProcessUnitChange(factor, unitName);
			findResultsFunctionView.ProcessUnitChange(factor, unitName);
			findResultsCallerCalleeView.ProcessUnitChange(factor, unitName);
			cpuUsageView.ProcessUnitChange(factor, unitName);
			// The second group of views is updated only when CanSave returns true. Both layer
			// breakdown views may be null, so they are reached through the null-conditional
			// operator.
			if (TraceSession.CanSave(throwException: false))
			{
				layerBreakDownView?.ProcessUnitChange(factor, unitName);
				histogramView.ProcessUnitChange(factor, unitName);
				ioEventsView.ProcessUnitChange(factor, unitName);
				asyncTasksView.ProcessUnitChange(factor, unitName);
				registryEventsView.ProcessUnitChange(factor, unitName);
				networkEventsView.ProcessUnitChange(factor, unitName);
				debugOutputEventsView.ProcessUnitChange(factor, unitName);
				userMarkEventsView.ProcessUnitChange(factor, unitName);
				systemEventsView.ProcessUnitChange(factor, unitName);
				userMarksView.ProcessUnitChange(factor, unitName);
				layerBreakDownDetailsView?.ProcessUnitChange(factor, unitName);
				cpuUsageDetailsView.ProcessUnitChange(factor, unitName);
			}
			UnitSetting unitSetting = new UnitSetting
			{
				UnitName = unitName,
				Factor = factor
			};
			FilterState.CurrentUnit = unitSetting;
			FilterList2.CurrentUnit = unitSetting;
		}
		else
		{
			// Unchecking falls back to whatever GetSelectedUnit reports. If no other entry is
			// checked, that is the default name with factor 0.0, which sets combo index 0.
			menuEntry43.Checked = false;
			ApplyUnitToViews();
		}
	}

	private void ApplyUnitToViews()
	{
		// isFirstRun is reset from the configuration on every unit change.
		isFirstRun = SpeedTraceConfiguration.UseRichTextFormat;
		UnitSetting unitSetting = GetSelectedUnit();
		// The factor is matched to a combo index by exact double equality. This works because
		// GetSelectedUnit assigns these same literals. The cycles factor and the percent factor
		// from TogglePercentScale match none of them, so the index stays unchanged.
		if (0.0 == unitSetting.Factor)
		{
			searchComboBox.SelectedIndex = 0;
		}
		else if (1.0 == unitSetting.Factor)
		{
			searchComboBox.SelectedIndex = 1;
		}
		else if (0.001 == unitSetting.Factor)
		{
			searchComboBox.SelectedIndex = 2;
		}
		else if (1E-06 == unitSetting.Factor)
		{
			searchComboBox.SelectedIndex = 3;
		}
		else if (1E-09 == unitSetting.Factor)
		{
			searchComboBox.SelectedIndex = 4;
		}
		else if (100.0 == unitSetting.Factor)
		{
			searchComboBox.SelectedIndex = 5;
		}
		// The shared filter units are set before the views are told, unlike in the percent path,
		// which sets them afterwards.
		FilterState.CurrentUnit = unitSetting;
		FilterList2.CurrentUnit = unitSetting;
		traceView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		callTreeView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		callerCalleeView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		functionView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		summaryView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		callHistoryView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		callstackHistoryView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		findResultsTraceView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		showMethodPairs.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		showBookmarksTrace.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		findResultsFunctionView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		findResultsCallstackView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		findResultsCallerCalleeView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		cpuUsageView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		if (TraceSession.CanSave(throwException: false))
		{
			layerBreakDownView?.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
			histogramView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
			ioEventsView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
			asyncTasksView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
			registryEventsView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
			networkEventsView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
			debugOutputEventsView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
			userMarkEventsView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
			systemEventsView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
			userMarksView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
			layerBreakDownDetailsView?.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
			cpuUsageDetailsView.ProcessUnitChange(unitSetting.Factor, unitSetting.UnitName);
		}
	}

	private void OnFormLoad(object sender, EventArgs e)
	{
		// Every later move of the form queues another bring-to-front attempt until ReleaseTopMost
		// unsubscribes.
		Move += OnFormMove;
		if (layoutStore != null && !layoutStore.HasSavedLayout())
		{
			// The attempt runs on a pool thread, so it needs no saved layout to wait for before
			// starting.
			ThreadPool.QueueUserWorkItem(BringToFrontAsync, sender);
		}
		if (!Program.AviPlus)
		{
			bool queued = ThreadPool.QueueUserWorkItem(OnHostRequest);
		}
	}

	private void OnFormMove(object sender, EventArgs e)
	{
		ThreadPool.QueueUserWorkItem(BringToFrontAsync, sender);
	}

	/// <summary>
	/// Runs on a pool thread and marshals to the UI thread with Invoke, only while the form is not
	/// yet created. Any exception from Invoke is swallowed.
	/// </summary>
	private void BringToFrontAsync(object state)
	{
		try
		{
			if (!Created)
			{
				Invoke(new EventHandler(KeepTopMostUntilReady));
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Runs on the UI thread and blocks it, polling every 10 ms until the process has a main window
	/// handle whose control is created and visible.
	/// </summary>
	private void KeepTopMostUntilReady(object sender, EventArgs e)
	{
		TopMost = true;
		IntPtr windowHandle = IntPtr.Zero;
		while (windowHandle == IntPtr.Zero)
		{
			Thread.Sleep(10);
			windowHandle = Process.GetCurrentProcess().MainWindowHandle;
			if (windowHandle == IntPtr.Zero)
			{
				continue;
			}
			Control control = Control.FromHandle(windowHandle);
			if (control.Created && control.Visible)
			{
				break;
			}
		}
		ReleaseTopMost();
	}

	/// <summary>
	/// Clears TopMost, then asks Win32 to make the main window the foreground window and to raise
	/// it. Removing the Move handler stops further queued attempts.
	/// </summary>
	private void ReleaseTopMost()
	{
		TopMost = false;
		IntPtr mainWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
		bool result = NativeMethods.SetForegroundWindow(mainWindowHandle);
		NativeMethods.BringWindowToTop(mainWindowHandle);
		Move -= OnFormMove;
	}

	/// <summary>
	/// With no entry checked, the result keeps the default empty name and factor 0.0, the same
	/// values as for menuEntry37.
	/// </summary>
	private UnitSetting GetSelectedUnit()
	{
		UnitSetting unitSetting = new UnitSetting
		{
			UnitName = "",
			Factor = 0.0
		};
		if (menuEntry37.Checked)
		{
			unitSetting.UnitName = "";
			unitSetting.Factor = 0.0;
		}
		else if (menuEntry39.Checked)
		{
			unitSetting.UnitName = StringTable.ReadString(8046);
			unitSetting.Factor = 1.0;
		}
		else if (menuEntry40.Checked)
		{
			unitSetting.UnitName = StringTable.ReadString(8049);
			unitSetting.Factor = 0.001;
		}
		else if (menuEntry41.Checked)
		{
			unitSetting.UnitName = StringTable.ReadString(8054);
			unitSetting.Factor = 1E-06;
		}
		else if (menuEntry42.Checked)
		{
			unitSetting.UnitName = StringTable.ReadString(8059);
			unitSetting.Factor = 1E-09;
		}
		else if (cyclesMenuItem.Checked)
		{
			unitSetting.UnitName = StringTable.ReadString(8064);
			// The factor is the reciprocal of the trace clock speed. For example, a ClockSpeed of
			// 2,000,000,000 gives 5E-10.
			unitSetting.Factor = 1.0 / Program.MainOutput.TraceItems.ClockSpeed;
		}
		else if (menuEntry43.Checked)
		{
			unitSetting.UnitName = StringTable.ReadString(8077);
			unitSetting.Factor = 100.0;
		}
		return unitSetting;
	}

	/// <summary>
	/// Maps a stored name back to its menu entry and combo index. A name that matches none of the
	/// tests changes nothing.
	/// </summary>
	private void SelectUnitFromString(string unitName)
	{
		if (unitName == "")
		{
			menuEntry37.Select();
			searchComboBox.SelectedIndex = 0;
		}
		else if (unitName == StringTable.ReadString(8046))
		{
			menuEntry39.Select();
			searchComboBox.SelectedIndex = 1;
		}
		else if (unitName == StringTable.ReadString(8049))
		{
			menuEntry40.Select();
			searchComboBox.SelectedIndex = 2;
		}
		else if (unitName == StringTable.ReadString(8054))
		{
			menuEntry41.Select();
			searchComboBox.SelectedIndex = 3;
		}
		else if (unitName == StringTable.ReadString(8059))
		{
			menuEntry42.Select();
			searchComboBox.SelectedIndex = 4;
		}
		else if (unitName == StringTable.ReadString(104790) || unitName == StringTable.ReadString(8064))
		{
			cyclesMenuItem.Select();
			searchComboBox.SelectedIndex = 5;
		}
		else if (unitName == StringTable.ReadString(8077))
		{
			menuEntry43.Select();
			searchComboBox.SelectedIndex = 6;
		}
	}
}
