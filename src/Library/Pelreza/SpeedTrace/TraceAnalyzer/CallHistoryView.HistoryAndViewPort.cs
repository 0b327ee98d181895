/*
 * Handles the call history view: it saves and loads the column layout, fills a profile drop-down,
 * gathers the calls of the selected methods and shows them with statistics and a time-axis chart
 * that supports comment ranges. ShowHistoryOf and ShowMappedFileHistory collect TraceNode lists
 * from one or all open traces, and ShowHistory filters them by MainClass.From/Till, sorts them by
 * IDStart and sets them as myTree.DataSource. Later steps read that shared list: LoadData bins it
 * into per-thread chart series, and the hot-spot click handler binary-searches it. Viewport
 * positions are fractions of the full range, and _dateRange or DateRangeMs turns them into time
 * values. Comment ranges are stored on the TraceProfileInfo of the profile selected in the
 * drop-down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTrace.TraceProcessing.Tracing;
using System.Drawing;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.Engine;
using ChartDirector;
using Pelreza.SpeedTrace.Migration;
using Pelreza.Common;
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents;
using Localization;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallHistoryView: WeifenLuo.WinFormsUI.Docking.DockContent, IAnalysisView
	{
		public void LoadUiUpdate(object sender, EventArgs e)
		{
			// Copies the configured threshold into the toolbar box, so what the user sees matches
			// the value the history queries use.
			toolStripTextBoxThreshold.Text = SpeedTraceConfiguration.TraceProcessingCallHistoryThreshold.ToString();
		}

		public bool LoadUiSettings(string appDir)
		{
			try 
			{
				string fileName = Path.Combine(appDir, "CallHistory.xml");
				// A missing file is not an error: it returns false without reading anything, and
				// the current layout stays as it is.
				if (File.Exists(fileName) == false)
				{
					return false;
				}
				XmlTextReader reader = new XmlTextReader(fileName);
				// With a null resolver, the reader does not fetch external entities or DTDs named
				// in the settings file.
				reader.XmlResolver = null;
				myTree.ReadXml(reader);			
				reader.Close();			
				return true;
			}
			catch (Exception exc)
			{
				FormMain.HandleException(exc);
				// After a failed load from a custom folder, it tries the default folder once. That
				// retry cannot recurse further because appDir then equals DefaultConfigDir. The
				// result is still false even if the fallback succeeds.
				if (appDir != FormMain.DefaultConfigDir)
				{
					LoadUiSettings(FormMain.DefaultConfigDir);
				}
				return false;
			}
		}

		public void SaveUiSettings(string appDir)
		{
			try
			{
				// The tree scale is set back to 1.0 before writing, so the saved layout is stored
				// at that scale and not at any current zoom.
				myTree.ScaleTree(1.0f);
				string fileName = Path.Combine(appDir, "CallHistory.xml");
				XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.Default);				
				myTree.WriteXml(writer, "CallHistory");
				writer.Close();
			}
			catch(Exception exc)
			{
				FormMain.HandleException(exc);
			}
		}

		public void ProcessUnitChange(double multiplicator, string unitName)
		{			
			string unitString = null;
			// An empty unit name clears myViewUnit to 0, and unitString stays null, so the
			// captions below are left with no unit suffix at all.
			if (String.IsNullOrEmpty(unitName) == false)
			{
				unitString = " (" + unitName + ")";
				myViewUnit = multiplicator;
			}
			else
			{
				myViewUnit = 0;
			}

			//
			// update functions arguments and function result visibility
			//
			if (MainClass.TraceOutput != null)
			{
				// Only the first target computer and the first target process are checked to
				// decide whether the argument and result columns are shown.
				ProjectTargetComputerTargetProcessCallbackAPI callback = MainClass.TraceOutput.Project.TargetComputer[0].TargetProcess[0].CallbackAPI;
				if (callback != null)
				{
					ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters par = callback.CallbackAPIParameters;
					if ((par?.AccessArguments != null) && (par.AccessArguments.Enabled))
					{
						FunctionArguments.Active = true;
					}
					else
					{
						FunctionArguments.Active = false;
					}
					if ((par?.AccessReturnValue != null) && (par.AccessReturnValue.Enabled))
					{
						FunctionResult.Active = true;
					}
					else
					{
						FunctionResult.Active = false;
					}
				}
				else
				{
					FunctionArguments.Active = false;
					FunctionResult.Active = false;
				}
			}

			// The old unit suffix is stripped before the new one is added, so repeated unit
			// changes do not stack suffixes such as " (ms) (us)".
			Total.Caption = RemoveUnitFromColumnName(Total.Caption) + unitString;
			myTree.UpdateRowData();
			labelTextAvgOwnTime.Text = RemoveUnitFromColumnName(labelTextAvgOwnTime.Text) + unitString;
			labelTextAvgTotalTime.Text = RemoveUnitFromColumnName(labelTextAvgTotalTime.Text) + unitString;

			labelTextSigmaTotalTime.Text = RemoveUnitFromColumnName(labelTextSigmaTotalTime.Text) + unitString;
			labelTextSigmaOwnTime.Text = RemoveUnitFromColumnName(labelTextSigmaOwnTime.Text) + unitString;

			ShowStatistics();
			FillDropDownList();
		}

		string RemoveUnitFromColumnName(string name)
		{
			//** remove unit from column name
			int unitIndex = name.IndexOf(" (", StringComparison.Ordinal);
			if (unitIndex > 0)
			{
				name = name.Substring(0, unitIndex);
			}
			return name.TrimEnd();
		}

		void FillDropDownList()
		{
			//** fill drop down with different profiles(#TraceOutputs)
			toolStripComboBoxSelectedProfile.Items.Clear();
			// Adds one TraceOutputEx entry per open trace and then selects the first one. That
			// selection changes CurrentTraceOutput and with it the comment ranges and the manager
			// used for history.
			foreach (TraceOutput to in MainClass.TraceOutput2TracePath.Keys)
			{
				string fullPath = MainClass.TraceOutput2TracePath[to];
				TraceOutputEx toex = new TraceOutputEx(to, fullPath);
				int index = toolStripComboBoxSelectedProfile.Items.Add(toex);
			}
			if (toolStripComboBoxSelectedProfile.Items.Count > 0)
			{
				toolStripComboBoxSelectedProfile.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Get the current TraceOutput(displayed as Profile) selected in the dropdown ToolStrip
		/// </summary>
		TraceOutput CurrentTraceOutput
		{
			get
			{
				// Returns null when the list is empty or when the selected item is not a
				// TraceOutputEx.
				if (toolStripComboBoxSelectedProfile.Items.Count > 0)
				{
					TraceOutputEx currentTo = toolStripComboBoxSelectedProfile.SelectedItem as TraceOutputEx;
					if (currentTo != null)
					{
						return currentTo.TraceOutput;
					}
					return null;
				}
				else
				{
					return null;
				}
			}
		}


		/// <summary>
		/// Get path to the current tracefile selected in profile dropdown ToolStrip
		/// </summary>
		string CurrentTraceOutputFullPath
		{
			get
			{
				if (CurrentTraceOutput == null)
				{
					return null;
				}
				return MainClass.TraceOutput2TracePath[CurrentTraceOutput];
			}
		}

		/// <summary>
		/// Get the current TraceProfileInfo for the current TraceOutput selected in the dropdown ToolStrip
		/// </summary>
		TraceProfileInfo CurrentTpi
		{
			get
			{
				// Looks up the selected TraceOutput directly in the TPI map, with no null check of
				// its own.
				return MainClass.TraceOutput2TPI[CurrentTraceOutput];
			}
		}

		#region IAnalysisView Members

		public bool IsCallHistoryAvailable
		{
			get
			{
				if (_callHistoryBlockManager == null)
				{
					// _lastMainFile is set before the manager is created. If creation fails, it is
					// not tried again until MainClass.FileName changes, and the property keeps
					// returning false.
					if (_lastMainFile != MainClass.FileName)
					{
						try
						{
							_lastMainFile = MainClass.FileName;
							_callHistoryBlockManager = CreateHistoryManager(MainClass.FileName, MemberFunctionInfo.SimplifyFilter);
						}
						catch
						{
						}
					}
				}

				return _callHistoryBlockManager != null;
			}
		}

		public void ShowHistoryOf(List<MemberFunctionInfo> mids)
		{
			myTree.SortColumn = AbsoluteTime;
			ShowTitle(mids);									

			ArrayList fullList = new ArrayList();
			foreach (MemberFunctionInfo mid in mids)
			{
				// Uses the in-memory data source for each method and adds only the non-empty
				// lists, in the order the methods were given.
				ArrayList temp = myDataSource[mid];
				if (temp.Count > 0)
				{
					fullList.AddRange(temp);
				}
			}

			ShowHistory(fullList);
		}

		internal void ShowMappedFileHistory(List<MemberFunctionInfo> mids, List<string> parentPathList)
		{
			MethodIds = mids;
			ShowTitle(mids);

			// The cached manager for the main file is rebuilt when none exists or when the
			// simplify rules changed since it was built, so the results follow the current filter.
			if ((_callHistoryBlockManager == null) ||
				(MemberFunctionInfo.SimplifyFilter != _callHistoryBlockManager.SimplifyRules))
			{
				_callHistoryBlockManager = CreateHistoryManager(MainClass.FileName, MemberFunctionInfo.SimplifyFilter);
			}

			ArrayList fullList = new ArrayList();
			string profileString = toolStripComboBoxSelectedProfile.SelectedItem?.ToString() ?? "";
			// The selected item's text is checked for the all-profiles marker; a null selection
			// becomes "" and falls through to the single-profile branch.
			if (profileString.Contains(FormMain.Str_AllProfilesText))
			{
				fullList = GetHistoryListAllTraces(mids, parentPathList);
			}
			else
			{
				try
				{
					CallHistoryBlockManager chbm = _callHistoryBlockManager;
					// A profile other than the main file gets a new manager built on each call and
					// not cached. If that build or the query fails, the list stays empty.
					if (CurrentTraceOutputFullPath != MainClass.FileName)
					{
						chbm = CreateHistoryManager(CurrentTraceOutputFullPath, MemberFunctionInfo.SimplifyFilter);
					}
					ArrayList list = chbm.GetHistory(mids, ThresholdMilliseconds, parentPathList);
					fullList.AddRange(list);
				}
				catch { }
			}
			ShowHistory(fullList);
		}

		/// <summary>
		/// get history from all currently open trace files
		/// </summary>
		private ArrayList GetHistoryListAllTraces(List<MemberFunctionInfo> mids, List<string> parentPathList)
		{
			// Starts with the main file's history and appends every other open trace, skipping the
			// main path so its calls are not counted twice. A trace that fails to load is skipped
			// silently.
			ArrayList fullList = _callHistoryBlockManager.GetHistory(mids, ThresholdMilliseconds, parentPathList);
			foreach (TraceOutput to in MainClass.TraceOutput2TracePath.Keys)
			{
				string path = MainClass.TraceOutput2TracePath[to];
				if (path == MainClass.FileName)
				{
					continue;
				}
				try
				{
					CallHistoryBlockManager chm = CreateHistoryManager(path, MemberFunctionInfo.SimplifyFilter);
					ArrayList list = chm.GetHistory(mids, ThresholdMilliseconds, parentPathList);
					fullList.AddRange(list);
				}
				catch { }
			}

			return fullList;
		}


		protected void ShowHistory(ArrayList list)
		{
			myTree.SortColumn = AbsoluteTime;
			tabControlConfiguration.SelectedTab = tabPageDataTable;

			// With no calls, it warns, redraws the chart preview and returns, and the tree keeps
			// its previous data source.
			if (list.Count == 0)
			{
				string msg = string.Format("None of the calls exceed the specified threshold of {0}ms.", ThresholdMilliseconds);
				DialogResult dr = MessageBox.Show(this, msg, "No calls exceed threshold", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				BringToFront();
				DrawFullChartPreview(winViewPortControl1, winChartViewer1);
				return;
			}
			TraceNode tn = list[0] as TraceNode;

			// Filter entries to meet start and end time filter if set to a specific value in previous options.
			// This takes care of curr time and correctly sets the resulting list.
			if ((MainClass.From != -1) || (MainClass.Till != -1))
			{
				ArrayList rList = new ArrayList();
				foreach (TraceNode pNode in list) // Copy current list into a new arraylist
				{
					// A node is kept if its span overlaps [From, Till], where -1 means no bound.
					// For example, with From=100 and Till=200, a node from 50 to 120 is kept, and
					// one from 210 to 300 is dropped. Nodes with IDEnd <= 0 always pass the From
					// test.
					if ((MainClass.From == -1) || (pNode.IDEnd <= 0) || (pNode.IDEnd >= MainClass.From))
					{
						if ((MainClass.Till == -1) || (pNode.IDStart <= MainClass.Till))
						{
							rList.Add(pNode);
						}
					}
				}
				list = rList;
			}
				
			// now sort the items
			MainClass.FormMain.SetViewUnitsBeforeAction();

			myTraceNodeComparer.SortColumn = "IDStart";
			myTraceNodeComparer.SortDirection = 1;
			// Sorts ascending by IDStart. winChartViewer1_ClickHotSpot binary-searches this same
			// list, so the list must stay in start order.
			list.Sort(myTraceNodeComparer);
			myTree.DataSource = list;
			myTree.UpdateRows();

			this.Invalidate();

			// _minDate becomes the earliest AbsoluteStartTime in the list; the viewport handler
			// measures its offsets from it.
			_minDate = DateTime.MaxValue;

			bool bIsRecursive = false;
			long total = 0;
			long own = 0;
			foreach (TraceNode node in list)
			{
				if (node.AbsoluteStartTime < _minDate)
				{
					_minDate = node.AbsoluteStartTime;
				}

				total += node.GetTotal(ref bIsRecursive);
				// Own time is total minus time spent in children, summed over every node.
				own += node.GetTotal(ref bIsRecursive) - node.GetChildrenTime(ref bIsRecursive);
			}

			if (tabControlConfiguration.SelectedTab.Name == tabPageChartTimeAxis.Name)
			{
				CallHistoryView_SizeChanged(null, null);
				RefreshChart(null, null);
			}
			else
			{
				CallHistoryView_SizeChanged(null, null);
			}				

			if (list.Count == 1)
			{
				// A single call gets sigma 0, which avoids dividing by n-1 = 0.
				_avgTotal = (double)total;
				_avgOwn = (double)own;
				_sigmaTotal = 0.0;
				_sigmaOwn = 0.0;
			}
			else
			{
				_avgTotal = (double)total / (double)list.Count;
				_avgOwn = (double)own / (double)list.Count;

				double totalSum = 0.0;
				double ownSum = 0.0;
				foreach (TraceNode node in list)
				{
					totalSum += Math.Pow(node.GetTotal(ref bIsRecursive) - _avgTotal, 2.0);
					ownSum += Math.Pow(node.GetTotal(ref bIsRecursive) - node.GetChildrenTime(ref bIsRecursive) - _avgOwn, 2.0);
				}
				// Uses the sample standard deviation (n-1): totals 10 and 20 give an average of 15
				// and a sigma of sqrt((25+25)/1) ≈ 7.07.
				_sigmaTotal = Math.Sqrt(totalSum / (double) (list.Count - 1));
				_sigmaOwn = Math.Sqrt(ownSum / (double) (list.Count - 1));
			}
			ShowStatistics();
			DrawFullChartPreview(winViewPortControl1, winChartViewer1);
		}

		private void ShowTitle(List<MemberFunctionInfo> mids)
		{
			MethodIds = mids;
			_name = (mids.Count == 1) ? MethodInfo.GetMethodText(mids[0], FormMain.ShowNamespaces, false) : String.Format("Multiple selection");
			// One method shows its text, and any other count shows "Multiple selection".
			this.Text = TitleText + "History of method \"" + _name + "\"";
			this.TabText = Text;
		}			

		#endregion

			#region Context menu contributions

		private void Data_ContextMenuResetToDefaults_Click(object sender, EventArgs e)
		{
			try
			{
				// Reloads only the header layout from the default CallHistory.xml, without
				// touching the user's own file.
				FormMain.LoadHeaderSettings(myTree, Path.Combine(FormMain.DefaultConfigDir, "CallHistory.xml"));
			}
			catch (Exception exc)
			{
				FormMain.HandleException(exc);
			}
		}		

		private void menuItem_ToolsOptions_CallHistory_CustomizeDataColumns_Click(object sender, EventArgs e)
        {
            myTree.ShowColumnCustomizeForm();
        }		
        #endregion Context menu contributions

        private void menuItem_ToolsOptions_CallHistory_ResetToDefault_Click(object sender, EventArgs e)
        {
            // Loads the default layout into the tree; the result is ignored, and the user's saved
            // file is not overwritten here.
            bool bOk = LoadUiSettings(FormMain.DefaultConfigDir);
        }        

		private void RefreshChart(object sender, EventArgs e)
		{
			try
			{
				Utility.BeginWait(this);

				// LoadData rebuilds the series from the tree's current list. With no timestamps it
				// returns early and leaves the viewport unchanged.
				LoadData();				
				BaseChart c = winChartViewer1.Chart;
				if (_timeStamps == null)
				{
					Utility.EndWait(this);
					return;
				}
				else if (_timeStamps.Length < 1)
				{
					Utility.EndWait(this);
					return;
				}

				_dateRange = DateRangeMs;
				
				// A zero range is replaced by 10 so the divisions below do not divide by zero.
				if (_dateRange == 0)
				{
					_dateRange = 10;
				}
				
				double leftTmp = Math.Round(winChartViewer1.ViewPortLeft * _dateRange);
				_currentDuration = Math.Round(winChartViewer1.ViewPortWidth * _dateRange);

				// put for higher Zoom
				winChartViewer1.ZoomInWidthLimit = _minDuration / _dateRange;
				winChartViewer1.ViewPortWidth = _currentDuration / _dateRange;
				// Keeps the current width but pins the window to the right edge. With a range of
				// 1000 and a width of 0.2503, the duration becomes 250, the width 0.25 and the
				// left 0.75.
				winChartViewer1.ViewPortLeft = 1d - winChartViewer1.ViewPortWidth;

				_hasFinishedInitialization = true;

				winChartViewer1.updateViewPort(true, true);
				DrawFullChartPreview(winViewPortControl1, winChartViewer1);
			}
			catch(Exception)
			{
				// Any failure resumes the viewport control's layout and returns, and finally still
				// ends the wait cursor.
				winViewPortControl1.ResumeLayout();
				return;
			}
			finally 
			{
				Utility.EndWait(this);		
			}		
		}		
				
		private void LoadData()
		{			
			DateTime beg=DateTime.Now.Date;
			DateTime end=beg.AddYears(1000);
			_currentDuration = end.Subtract(DateTime.Now.Date.AddYears(-1)).Ticks;
			ArrayList list = myTree.DataSource as ArrayList;
			if (list == null)
			{
				return;
			}
						
			_timeStamps = new double[list.Count];			
			
			// init
			int index = 0;

			// Series are rebuilt from scratch for each load, keyed by thread and method.
			_thread2SeriesTotalTime.Clear();
			_thread2SeriesOwnTime.Clear();

			bool showCallHistoryChartByThread = SpeedTraceConfiguration.ShowCallHistoryChartByThread;
			_threadMethod2ProfilingInfo.Clear();

			double tickDiv = DateRangeSeconds;
			// The bucket count is DateRangeMs divided by DateRangeMs/1000, so each series has 1000
			// buckets whenever the range is not zero.
			int len = (int) Math.Ceiling(DateRangeMs / tickDiv);

			TraceProfileInfo tpi = CurrentTpi;
				
			foreach (TraceNode node in list)
			{					
				uint threadId = node.RawData.ThreadID;
				if (!showCallHistoryChartByThread)
				{
					// When charting by thread is off, every node is grouped under thread 0, giving
					// one series per method.
					threadId = 0;
				}

				ThreadMethod tm = new ThreadMethod(threadId, node.RawData.MethodID);
				if (!_threadMethod2ProfilingInfo.ContainsKey(tm))
				{
					_threadMethod2ProfilingInfo[tm] = node.TraceProfilerInfo;
				}

				double[] totalArray;
				double[] ownArray = null;
				if (!_thread2SeriesTotalTime.ContainsKey(tm))
				{						
					totalArray = new double[len];
					_thread2SeriesTotalTime[tm] = totalArray;

					// Own-time arrays exist only when HasOwnTime holds; otherwise ownArray stays
					// null and is skipped below.
					if (HasOwnTime())
					{
						ownArray = new double[len];
						_thread2SeriesOwnTime[tm] = ownArray;
					}
				}
				else
				{
					totalArray = _thread2SeriesTotalTime[tm];
					if (HasOwnTime())
					{
						ownArray = _thread2SeriesOwnTime[tm];
					}
				}

				bool isRecursive = false;					
				// The raw total is divided by ClockSpeed/1000. For example, 3,000,000 with a
				// ClockSpeed of 1,000,000,000 gives 3.
				double y = (double) node.GetTotal(ref isRecursive) / ((double) ClockSpeed / 1000D);

				// calculate time-span between traceschedule start and current trace start
				int ndx = (int) ((((node.AbsoluteStartTime - tpi.AbsoluteStartTime).TotalMilliseconds - 0) / tickDiv));
				totalArray[ndx] = y;

				if (HasOwnTime())
				{
					double own = y - (double) node.GetChildrenTime(ref isRecursive) / (double) ((double) ClockSpeed / 1000D);
					if (ownArray != null)
					{
						ownArray[ndx] = own;
					}
				}

				// increase				
				index++;
			}
		}
				
		private double DateRangeSeconds
		{
			get
			{
				return DateRangeMs / 1000d;
			}
		}
		
		private double UpdateTimeStamps(double msFactor)
		{
			double start = double.MaxValue;
			double end = double.MinValue;
			ArrayList list = myTree.DataSource as ArrayList;

			if (list == null)
			{
				return 0;
			}

			start = 0.0;
			end = DateRangeMs;
						
			if (DateRangeSeconds == 0 || Double.IsNaN(DateRangeSeconds))
			{
				return 0;
			}
			// Uses the same 1000-bucket layout as LoadData, so each timestamp lines up with a
			// series bucket.
			int len = (int) Math.Ceiling((end - start) / DateRangeSeconds);
			if (len < 0)
			{
				return 0;
			}

			_timeStamps = new double[len];
			for(int i = 0; i < _timeStamps.Length; i++)
			{
				// Each timestamp sits at the middle of its bucket. With DateRangeMs 5000 the step
				// is 5, giving -offset+2.5, -offset+7.5, and so on.
				_timeStamps[i] = (start - StartTimeOffsetMs) + i*DateRangeSeconds + DateRangeSeconds/2d;
			}
			if (_timeStamps.Length > 0)
			{
				// The chart's full x range runs from the first to the last bucket centre, and
				// zooming and panning are limited to it.
				winChartViewer1.setFullRange("x", _timeStamps[0], _timeStamps[_timeStamps.Length-1] );
			}

			return start;
		}

		private bool HasOwnTime()
		{
			// Own time is charted only for a single method and only when MainClass.GetTrace is
			// set.
			return ((MethodIds.Count == 1) && (MainClass.GetTrace));
		}
        
		private static long ClockSpeed
		{
			get
			{
				// Falls back to 1 when no main profiler info is loaded, so the conversion never
				// divides by zero.
				if (TraceProfilersInfo.InfoMain == null) return 1;
				return TraceProfilersInfo.InfoMain.ourClockSpeedLong;
			}
		}

		private void winChartViewer1_MouseEnter(object sender, EventArgs e)
		{
			try
			{
				UpdateImageMap(winChartViewer1);
			}
			catch { }
		}

		private void winChartViewer1_ClickHotSpot(object sender, WinHotSpotEventArgs e)
		{
			try
			{
				// In zoom modes a click only zooms, so it does not open the trace view.
				if (winChartViewer1.MouseUsage == WinChartMouseUsage.ZoomIn ||
					winChartViewer1.MouseUsage == WinChartMouseUsage.ZoomOut)
				{
					return;
				}

				ArrayList list = myTree.DataSource as ArrayList;
				if (list == null)
				{
					return;
				}
				long beg = long.Parse(e.AttrValues["x"].ToString());

				TraceNodeStartComparer tnc = new TraceNodeStartComparer();
				// Needs an exact start match. The x attribute of the hot spot is parsed as a long
				// and searched in the IDStart-sorted list; if nothing matches, nothing happens.
				int index = list.BinarySearch(beg, tnc);
				if (index >= 0)
				{
					FormMain.Instance.ShowTraceView(list[index]);
				}
			}
			catch { }
		}

		private void winChartViewer1_ViewPortChanged(object sender, WinViewPortEventArgs e)
		{		
			try
			{
				DateTime time1 = _minDate.AddTicks((long )Math.Round(winChartViewer1.ViewPortLeft * _dateRange));
				_currentDuration = Math.Round(winChartViewer1.ViewPortWidth * _dateRange);
				// Passes isIntern as true, so a drag in comment mode goes down the branch that
				// creates a comment.
				OnUpdateViewPort(e.NeedUpdateChart, e.NeedUpdateImageMap, true, _toolStripButtonComment.Checked);
			}
			catch { }
		}

		private void OnUpdateViewPort(bool needUpdateChart, bool needUpdateImageMap, bool isIntern, bool doComment)
		{
			//
			// Analyze TimeRange Button
			//
			toolStripButtonAnalyzeTimeRange.Enabled = winChartViewer1.ViewPortWidth < 1;
			_analyzeTimeRangeToolStripMenuItem.Enabled = winChartViewer1.ViewPortWidth < 1;
			try
			{
				// make sure we can only enter once
				_isUpdatingViewPort = false;
                if (_isUpdatingViewPort)
                {
                    return;
                }
				_isUpdatingViewPort = true;

				// Start and duration are computed in the same units as DateRangeMs and stored on
				// any new comment.
				double rangeTicks = DateRangeMs;
				double durationWidthTicks = winChartViewer1.ViewPortWidth * rangeTicks;
				double startTimeTicks = winChartViewer1.ViewPortLeft * rangeTicks;

				//
				// convert from the chart coordinate to data coordinate
				//
				double startTime = winChartViewer1.ViewPortLeft * rangeTicks;
				double duration = durationWidthTicks;

				if (doComment)
				{
					//
					// Make sure a comment range must no be too small
					//
					if (!isIntern)
					{
						// Outside the chart's own viewport event, comment mode only redraws and
						// does not create a comment.
						if (needUpdateChart)
						{
							AsyncDrawChart();
						}
						if (needUpdateImageMap)
						{
							AsyncUpdateImageMap();
						}
						return;
					}
					else
					{		
						//
						// restore view port
						//
						double prevWidth = winChartViewer1.ViewPortWidth;
						// The chart's viewport is put back to its earlier position, so making a
						// comment does not also zoom the chart.
						winChartViewer1.ViewPortLeft = _oldViewPortLeft;
						winChartViewer1.ViewPortWidth = _oldViewPortWidth;

						double viewPortWidthPx = 2.0 * prevWidth;
						// Both checks end without a comment when the dragged fraction rounds to 1,
						// either doubled or as is. For example, 0.4 doubled is 0.8, which rounds
						// to 1.
						if (Math.Round(viewPortWidthPx) == 1)
						{
							return;
						}
						
						viewPortWidthPx = prevWidth;
						if (Math.Round(viewPortWidthPx) == 1)
						{
							return;
						}

						//
						// create user mark #comment
						//
						CommentRange cr = new CommentRange();
						cr.StartTime = startTimeTicks;
						cr.Duration = durationWidthTicks;
						// The range is added before the dialog opens, and it is removed again if
						// the user cancels.
						CurrentCommentRanges.Add(cr);

						//
						// Show texteditor
						//
						if (EditComment(cr) == DialogResult.Cancel)
						{
							bool bRet = CurrentCommentRanges.Remove(cr);
							return;
						}
						else
						{
							//
							// set viewport to user marks usermarks
							//
							UpdateTimelineViewPorts(doComment);
							
							//
							// draw chart
							//
							try
							{
								DrawChart(winChartViewer1);
							}
							catch { }
							return;
						}
					}
				}

				if (isIntern)
				{
					UpdateTimelineViewPorts(doComment);
				}

				if (needUpdateChart)
				{
					AsyncDrawChart();
				}
				if (needUpdateImageMap)
				{
					AsyncUpdateImageMap();
				}
			}
			catch { }
			finally
			{
				// The flag is cleared even after an early return or a swallowed exception.
				_isUpdatingViewPort = false;
			}
		}

		private void commentsEditToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool edit = false;
			// Edits each comment under the mouse in turn and stops at the first dialog that does
			// not return OK.
			foreach (CommentRange item in CommentsInRange())
			{
				if (EditComment(item) != DialogResult.OK)
				{
					break;
				}
				edit = true;
			}

			//
			// only update if we realy edited something
			//
			if (edit)
			{
				DrawChart(winChartViewer1);
				UpdateTimelineViewPorts(true);
			}
		}

		private DialogResult EditComment(CommentRange cr)
		{
			TimeLineCommentDialog dlg = new TimeLineCommentDialog();		
			
			//apply mark properties
			dlg.StartTime = cr.StartTime;
			dlg.Duration = cr.Duration;
			dlg.Comment = cr.Comment;
							
			//set start position at the place where the user selected the right_mouse_click_menu
			dlg.StartPosition = FormStartPosition.Manual;
			// The dialog opens at the last chart mouse position instead of a default screen
			// position.
			dlg.Location = new Point(winChartViewer1.ChartMouseX, winChartViewer1.ChartMouseY);

			//apply colors...
			dlg.BackColor = cr.BackColor;
			dlg.ForeColor = cr.ForeColor;
			
			//open dialog
			DialogResult dr = dlg.ShowDialog();
			// Changes are copied back only on OK, so on cancel the comment range is left
			// unchanged.
			if (dr == DialogResult.OK)
			{
				//write mark properties
				cr.StartTime = dlg.StartTime;
				cr.Duration  = dlg.Duration;			
				cr.Comment = dlg.Comment;

				//write back colors
				cr.BackColor = dlg.BackColor;
				cr.ForeColor = dlg.ForeColor;
			}

			return dr;
		}

		private void removeMarkToolStripMenuItem_Click(object sender, EventArgs e)
		{
			//
			// remove all marks at the given position
			//
			foreach (CommentRange cr in CommentsInRange())
			{
				bool bRet = CurrentCommentRanges.Remove(cr);
			}

			//redraw chart
			DrawChart(winChartViewer1);
			UpdateTimelineViewPorts(true);
		}

		private List<CommentRange> CommentsInRange()
		{
			List<CommentRange> p = new List<CommentRange>();
			// The mouse x is measured from the plot area's left edge; a negative value is left of
			// the plot and finds no comments.
			int mx = winChartViewer1.PlotAreaMouseX - _plotArea.Left;
			if (mx < 0)
			{
				// outside the chart
				return p;
			}

			XYChart xy = winChartViewer1.Chart as XYChart;

			// convert the x-coordinate to a time value
			double msStamp = xy.xAxis().getMinValue() + ((double) mx / (double) _plotArea.Width) * (xy.xAxis().getMaxValue() - xy.xAxis().getMinValue());

			// loop throug all comments, to see if the user clicked inside this range
			foreach (CommentRange cr in CurrentCommentRanges)
			{
				// checkk if we are in chart range
				if (cr.StartTime <= msStamp)
				{
					// check if we are in range of the comment range start and end time
					if (msStamp <= cr.StartTime + cr.Duration)
					{
						p.Add(cr);
					}
				}
			}
			return p;
		}
		private void clearAllMarksToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// remove all marks
			CurrentCommentRanges.Clear();

			//redraw chart
			DrawChart(winChartViewer1);
			UpdateTimelineViewPorts(true);
		}


		private void UpdateTimelineViewPorts(bool doComment)
		{
			// Converts viewport fractions back to range units: a left of 0.5 with _dateRange 2000
			// gives 1000.
			double leftPos = winChartViewer1.ViewPortLeft * _dateRange;
			double width = winChartViewer1.ViewPortWidth * _dateRange;
			FormMain.Instance.UpdateTimelineViewPorts(this, CurrentTraceOutputFullPath, leftPos, width, doComment);
		}



		private List<CommentRange> CurrentCommentRanges
		{
			get
			{
				if (CurrentTpi == null)
				{
					// With no profile info, a new empty list is returned on each call, so anything
					// added to it is not kept.
					return new List<CommentRange>();
				}
				else
				{

					return CurrentTpi.CommentRanges;
				}
			}
		}

		private void AsyncDrawChart()
		{
			try
			{
				// Draws on the calling thread and discards any exception, so a failed draw leaves
				// the previous image.
				DrawChart(winChartViewer1);
			}
			catch { }
		}
	}
}
