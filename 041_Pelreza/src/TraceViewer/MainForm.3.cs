/*
 * Turns a parsed trace output into the viewer's session data and then runs the analysis that loads
 * and shows it. CreateTraceInfo builds a TraceProcessInfo with start time, sync time, profiler
 * overhead, method metadata, thread names and CPU-time settings. RunAnalysis opens the filtered
 * trace file, checks and repairs it, asks for an entry range, loads trace data through one of two
 * loaders, writes a sibling output file and refreshes the views. Static state such as the
 * CpuTimeSupport writers and flags, FunctionDescriptor.FocusString and Program.AnalyzedMainData is
 * set along the way. Progress and closed handlers are raised in finally blocks, so the caller is
 * told the work ended even when it fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceProcessing;
using WeifenLuo.WinFormsUI.Docking;
using TraceOutputV1_3 = Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace TraceViewer
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Static factory that copies timing, overhead, method and thread data out of traceOutput
		/// into a new TraceProcessInfo. It also sets the static CpuTimeSupport.HasCpuTime and, with
		/// no compare file, FunctionDescriptor.FocusString.
		/// </summary>
		private static TraceProcessInfo CreateTraceInfo(string TraceFileName, TraceOutputV1_3.TraceOutput traceOutput)
		{
			TraceProcessInfo mainForm = new TraceProcessInfo(TraceFileName);

			// Fallback start time taken from StartHighTime: for example 0x50 >> 4 is 0x5, and 0x5
			// << 32 is 0x5_0000_0000. When TraceStartTimeSpecified is set, the next line
			// overwrites it.
			mainForm.TraceStartTimeFiletime = traceOutput.TraceItems.StartHighTime >> 4 << 32;

			if (traceOutput.TraceItems.TraceStartTimeSpecified)
				mainForm.TraceStartTimeFiletime = traceOutput.TraceItems.TraceStartTime;
			mainForm.SyncTime = new TimePair { Time = traceOutput.SynchroTime.Time.value, CPUTicks = traceOutput.SynchroTime.Ticks.count };
			mainForm.ProfilerOverhead = new ProfilerOverhead(traceOutput.ProfilerOverhead.TimeBlackBoxed, traceOutput.ProfilerOverhead.TimeWithoutChildren)
																			{
																				GetCPUTimeOverhead = traceOutput.ProfilerOverhead.GetCPUTime
																			};

			mainForm.ClockResolution = traceOutput.TraceItems.ClockSpeed;
			// Only the first space-separated token of ProductVersion is compared, so "2.1.0 beta"
			// is read as 2.1.0. A token that is not a valid version makes the Version constructor
			// throw.
			mainForm.HasNewBlackBoxFormat = (new Version(traceOutput.ProductVersion.Split(' ')[0]) >= new Version(StringTable.ReadString(100844)));

			mainForm.SpeedTraceMirror = new TraceMessageSettings();

			// The global focus string is set only when no compare file is given, so a comparison
			// run keeps its existing focus.
			if (Program.CompareFile == null)
			{
				FunctionDescriptor.FocusString = BuildFocusFilter();
			}
			if (traceOutput.Methods != null)
			{
				for (int methodIndex = 0; methodIndex < traceOutput.Methods.Length; methodIndex++)
				{
					// A failing AddMetaData is swallowed per method, so one bad entry does not
					// stop the rest from being registered.
					try
					{
						mainForm.SpeedTraceMirror.AddMetaData((uint)traceOutput.Methods[methodIndex].ID, traceOutput.Methods[methodIndex].Name, true, traceOutput.Methods[methodIndex].NumberOfCalls, traceOutput.Methods[methodIndex].LengthOfDataTrace, traceOutput.Methods[methodIndex].ILSize);
					}
					catch
					{
						// this shouldn't happen at all  
					}
				}
			}

			// The two highest uint IDs, uint.MaxValue and uint.MaxValue - 1, get fixed names after
			// the real methods are registered.
			var mainFormMarker = uint.MaxValue;
			mainFormMarker--;

			mainForm.SpeedTraceMirror.AddMetaData(uint.MaxValue, StringTable.ReadString(74743), true, 0, 0, 0);
			mainForm.SpeedTraceMirror.AddMetaData(mainFormMarker, StringTable.ReadString(100857), true, 0, 0, 0);

			if (traceOutput.Threads != null)
			{
				for (int threadIndex = 0; threadIndex < traceOutput.Threads.Length; threadIndex++)
				{
					long lThreadID = traceOutput.Threads[threadIndex].ID;
					string sThreadName = traceOutput.Threads[threadIndex].Name;

					// Duplicate thread IDs do not throw: the last name in the array wins. Start
					// times below follow the same rule.
					if (!mainForm.ThreadsDictionary.ContainsKey(lThreadID))
						mainForm.ThreadsDictionary.Add(lThreadID, sThreadName);
					else
						mainForm.ThreadsDictionary[lThreadID] = sThreadName;

					// Threads without a specified start time get no entry in
					// StartTimeOfThreadsDictionary.
					if (traceOutput.Threads[threadIndex].StartTimeSpecified)
					{
						long threadStartTimeFileTime = traceOutput.Threads[threadIndex].StartTime;
						DateTime threadStartTime = mainForm.ConvertFileTimeToTimestamp(threadStartTimeFileTime);
						
						if (!mainForm.StartTimeOfThreadsDictionary.ContainsKey(lThreadID))
							mainForm.StartTimeOfThreadsDictionary.Add(lThreadID, threadStartTime);
						else
							mainForm.StartTimeOfThreadsDictionary[lThreadID] = threadStartTime;
					}
				}
			}

			if (traceOutput.EmptyMethods != null)
			{
				// Empty methods are registered after the reserved IDs. Conflicts are ignored, as
				// the catch comment explains.
				for (int methodIndex = 0; methodIndex < traceOutput.EmptyMethods.Length; methodIndex++)
				{
					try
					{
						mainForm.SpeedTraceMirror.AddMetaData((uint)traceOutput.EmptyMethods[methodIndex].ID, traceOutput.EmptyMethods[methodIndex].Name, true, traceOutput.EmptyMethods[methodIndex].NumberOfCalls, traceOutput.EmptyMethods[methodIndex].LengthOfDataTrace, traceOutput.EmptyMethods[methodIndex].ILSize);
					}
					catch
					{
						// possible name conflicts due to extention of profiler API, newly added names could conflict with method names -> ignore, cause everything's perfectly fine, and only potentially some method names might be ambigous
					}
				}
			}

			// Only the first target computer and its first process are read. Empty arrays throw
			// here.
			var curTargetProcess = traceOutput.Project.TargetComputer[0].TargetProcess[0];
			if (curTargetProcess.Advanced.RecordCPUTimes != null)
			{
				// CpuTraceType keeps its default when RecordCPUTimes is null.
				mainForm.CpuTraceType = (TraceProcessInfo.EnuCpuTraceType)curTargetProcess.Advanced.RecordCPUTimes.Type;
			}
			var recordCPUTimes = curTargetProcess.Advanced.RecordCPUTimes;
			// CPU time counts as present only when RecordCPUTimes exists, Enabled is specified and
			// Enabled is true.
			if (recordCPUTimes != null && recordCPUTimes.EnabledSpecified && recordCPUTimes.Enabled)
				CpuTimeSupport.HasCpuTime = true;
			else
				CpuTimeSupport.HasCpuTime = false;

			return mainForm;
		}

		/// <summary>
		/// Loads knowledge data from the "&lt;trace&gt;.call.ui" file next to the trace and stores
		/// it under the lower-cased trace name, so lookups do not depend on case. Every exception
		/// is swallowed. closedHandler runs in all cases, including the early return when the file
		/// is absent.
		/// </summary>
		public void LoadTraceFile(TraceProcessInfo mainForm, TraceData traceData, string TraceFileName)
		{
			try
			{
				var progressAttribute = $"{TraceFileName}.call.ui";
				if (!File.Exists(progressAttribute))
				{
					return;
				}
				var progressArgs = new ProgressEventArgs()
				{
					ProfilingProgress = 0d,
					ProgressAttribute = StringTable.ReadString(100923)
				};

				progressHandler?.Invoke(this, progressArgs);
				var knowledgeConstructs = TraceLoader.CreateKnowledgeConstructsFromSpeedTraceOutput(mainForm, progressAttribute, progressArgs, progressHandler);
				traceData.KnowledgeFactory.AddKnowledgeForTrace(TraceFileName.ToLower(), knowledgeConstructs);
			}
			catch (Exception) { }
			finally
			{
				closedHandler?.Invoke(this, null);
			}
		}

		/// <summary>
		/// Picks the focus text in this order: the explicit argument, then Program.FocusWith, then
		/// entries from the report filter file, else an empty string.
		/// </summary>
		private static string BuildFocusFilter(string focusString = null)
		{
			if (focusString == null)
			{
				focusString = Program.FocusWith;
			}
			if (focusString != null)
			{
				return FunctionDescriptor.PrepareFocusListForDisplayStringInView(focusString);
			}

			var displayString = new StringBuilder();
			if (Program.ReportName == null)
				return displayString.ToString();

			var profileFilter = ProfileFilterConverter.LoadOutput(Program.ReportName);
			// Included entries are written with their group and excluded entries with a different
			// suffix. Entries that are neither are skipped.
			for (int i = 0; i < profileFilter.ProfileFilterEntry.Length; i++)
			{
				var currentEntry = profileFilter.ProfileFilterEntry[i];
				if (currentEntry.Included)
				{
					displayString.Append(currentEntry.FunctionPattern + StringTable.ReadString(100968) + currentEntry.Group.ToString() + StringTable.ReadString(100971));
				}
				else if (currentEntry.Excluded)
				{
					displayString.Append(currentEntry.FunctionPattern + StringTable.ReadString(100974));
				}
			}
			return displayString.ToString();
		}

		/// <summary>
		/// When FocusMyCode is enabled it takes precedence: whitespace-only text gives an empty
		/// filter, and other text goes through BuildFocusFilter. Otherwise the list entries are
		/// formatted the same way as report filter entries.
		/// </summary>
		private string BuildBlackboxFilter(TraceOutputV1_3.ProjectTargetComputerTargetProcessBlackboxFilter blackboxFilter)
		{
			if (blackboxFilter.FocusMyCodeEnabledSpecified && blackboxFilter.FocusMyCodeEnabled)
			{
				if (string.IsNullOrEmpty(blackboxFilter.FocusMyCode.Trim()))
					return string.Empty;
				else
					return BuildFocusFilter(blackboxFilter.FocusMyCode.Trim());
			}
			var displayString = new StringBuilder();
			for (int i = 0; i < blackboxFilter.List.ListEntry.Length; i++)
			{
				var currentEntry = blackboxFilter.List.ListEntry[i];
				if (currentEntry.Included)
				{
					displayString.Append(currentEntry.Value + StringTable.ReadString(100968) + currentEntry.Group.ToString() + StringTable.ReadString(100971));
				}
				else if (currentEntry.Excluded)
				{
					displayString.Append(currentEntry.Value + StringTable.ReadString(100974));
				}
			}
			return displayString.ToString();
		}

		/// <summary>
		/// Always returns traceFileName + ".highdetails.xml", whether or not that file exists; the
		/// checks only validate. For example "run1" returns "run1.highdetails.xml". The trace file
		/// itself must exist. Unless dialogs are off, ForceRun is off and the high-details file
		/// exists, "run1.xml" must also exist and be non-empty, otherwise an ArgumentException is
		/// thrown.
		/// </summary>
		private static string ResolveSpeedTraceFile(string traceFileName)
		{
			string traceFilePath = traceFileName + ".highdetails.xml"; // the default high details case
			// A null name skips all checks and yields just ".highdetails.xml", because
			// concatenating null gives an empty string.
			if (traceFileName == null)
				return traceFilePath;

			if (!File.Exists(traceFileName))
			{
				throw new ArgumentException("Trace-file '" + traceFileName + "' does not exist.");
			}

			if (!Program.ShowDialogs && File.Exists(traceFilePath) && !Program.ForceRun)
			{ // If the "{TraceFileName}.highdetails.xml" exists, USE IT
			}
			else
			{
				string normalFileName = traceFileName + ".xml";
				if (!File.Exists(normalFileName))
				{
					throw new ArgumentException("Trace-file '" + normalFileName + "' does not exist.");
				}
				if (new FileInfo(normalFileName).Length == 0)
				{
					throw new ArgumentException("Trace-file '" + normalFileName + "' is empty.");
				}
			}
			return traceFilePath;
		}

		/// <summary>
		/// Wraps the arguments in an Entry and runs the analysis synchronously on the calling
		/// thread.
		/// </summary>
		private void StartAnalysis(string traceFileName, TraceOutputV1_3.TraceOutput traceOutput, TraceProcessInfo traceProfileInfo)
		{
			Entry entry = new Entry
			{
				Key = traceFileName,
				Output = traceOutput,
				TraceProfileInfo = traceProfileInfo
			};
			RunAnalysis(entry);
		}

		private void RunAnalysis(object state)
		{
			Entry entry = state as Entry;
			// State that is not an Entry ends the method silently, with no progress or closed
			// events raised.
			if (entry == null)
				return;

			string selectedTraceFile = entry.Key;
			TraceOutputV1_3.TraceOutput traceOutput = entry.Output;
			long startHighTime = traceOutput.TraceItems.StartHighTime;
			uint startThreadID = traceOutput.TraceItems.StartThreadID;
			ProgressEventArgs progressArgs = new ProgressEventArgs();

			try
			{
				progressArgs.ProfilingProgress = 0d;
				progressArgs.ProgressAttribute = StringTable.ReadString(101086);
				progressHandler?.Invoke(this, progressArgs);

				string mFilteredTraceOutputPathName = selectedTraceFile + ".xml";

				// Defaults to 256 unless the callback API sets MaxTraceStringLength. The value is
				// passed to both VirtualTraceEntryList and CreateOutput.
				long viewPos = 256;

				var curTargetProcess = traceOutput.Project.TargetComputer[0].TargetProcess[0];
				if (curTargetProcess.CallbackAPI?.CallbackAPIParameters.MaxTraceStringLength != null)
				{
					viewPos = curTargetProcess.CallbackAPI.CallbackAPIParameters.MaxTraceStringLength.Value;
				}

				// The call-history, sync-point and GC-event writers are created before the entry
				// list, and their file names are derived from the filtered path plus suffixes.
				SetUpCallHistoryWritersAndReaders(mFilteredTraceOutputPathName);
				CpuTimeSupport.CallHistoryWriter = new CallHistoryWriter(mFilteredTraceOutputPathName + StringTable.ReadString(101179));
				CpuTimeSupport.SyncPointWriter = new SyncPointWriter(mFilteredTraceOutputPathName + StringTable.ReadString(101196));
				CpuTimeSupport.GcEventWriter = new GcEventWriter(mFilteredTraceOutputPathName + StringTable.ReadString(101207));

				VirtualTraceEntryList virtualTraceEntryList = new VirtualTraceEntryList(mFilteredTraceOutputPathName, Program.ShowMessages, startHighTime, startThreadID, viewPos);
				int repairMode = CheckVersionCompatibility(TraceSession2.Clock, virtualTraceEntryList);
				long actualNrTraceItems = 0;
				long logicalNrTraceItems = 0;
				// repairMode from the version check feeds CheckAutoSave. A result above 0 means
				// entries were corrected: 1 shows a plain warning, and any other value reports the
				// missing count. For example, 1000 logical and 950 actual items gives 50 of 1000.
				// Analysis continues after the message.
				int errorCorrectionProgressType = CheckAutoSave(virtualTraceEntryList, repairMode, ref logicalNrTraceItems, ref actualNrTraceItems);

				if (errorCorrectionProgressType > 0)
				{
					closedHandler?.Invoke(this, null);
					if (errorCorrectionProgressType == 1)
					{
						MessageBox.Show(this, StringTable.ReadString(101214), StringTable.ReadString(101592), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					else
					{
						string message = string.Format(StringTable.ReadString(101665), logicalNrTraceItems - actualNrTraceItems, logicalNrTraceItems);
						MessageBox.Show(this, message, StringTable.ReadString(101592), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
				}

				// Restrict trace length due to position splitattribute properties
				long mStart = 0,
					 mEnd = virtualTraceEntryList.Count;

				// By default the whole list is used. A positive SampleRate sets the first entry
				// and a positive ThreadLimit sets the end entry.
				if (Program.SampleRate > 0)
				{
					mStart = Program.SampleRate;
				}

				if (Program.ThreadLimit > 0)
				{
					mEnd = Program.ThreadLimit;
				}

				// Limit in memory recrod count?
				bool limitInMemoryRecordCount = false;
				try
				{
					// The range dialog may change mStart, mEnd and the memory-limit flag. On
					// failure progress is set to 1, the exception is logged and then rethrown.
					ShowRangeDialog(new FileInfo(mFilteredTraceOutputPathName).Length, ref mStart, ref mEnd, ref limitInMemoryRecordCount);
				}
				catch (Exception ex) 
				{
					ProgressEventArgs args = new ProgressEventArgs { ProfilingProgress = 1d };

					if (progressHandler != null)
					{
						progressHandler(this, args); // will close progress window
					}

					LogException(ex);

					throw ex;
				}

				// isBusy is true whenever the memory limit or either range override is in effect.
				isBusy = limitInMemoryRecordCount;
				if (!isBusy)
				{
					if (Program.SampleRate > 0)
					{
						isBusy = true;
					}

					if (Program.ThreadLimit > 0)
					{
						isBusy = true;
					}
				}

				TraceData mainForm = null;
				var newMainFormData = new AnalysisOptions
																		 {
																			 FilteredTraceOutputPath = mFilteredTraceOutputPathName,
																			 UseCpuTime = Program.ShowDialogs,
																			 UseMemoryFilter = limitInMemoryRecordCount,
																			 StartEntry = mStart,
																			 EndEntry = mEnd,
																			 TraceEntries = virtualTraceEntryList,
																			 FrameReceived = new EventHandler<FrameEventArgs>(OnFrameReceived),
																			 StatusChanged = new EventHandler<StatusEventArgs>(OnStatusChanged),
																			 ProfileProgress = progressHandler,
																			 WasCanceled = new WasCanceledHandler(IsCancelRequested),
																			 TraceProfileInfo = entry.TraceProfileInfo
																		 };

				if (curTargetProcess.TraceBuffer.Kind == TraceOutputV1_3.ProjectTargetComputerTargetProcessTraceBufferKind.RingBuffer)
				{
					if (traceOutput.TraceItems.TraceEndIndexSpecified)
					{
						// Ring-buffer positions are divided by 4; for example a TraceEndIndex of
						// 4096 becomes 1024. They are set only when TraceEndIndexSpecified is
						// true.
						newMainFormData.RingBufferStartPosition = traceOutput.TraceItems.TraceEndIndex / 4;
						newMainFormData.RingBufferEndPosition = traceOutput.TraceItems.RingBufferEndPosition / 4;
						newMainFormData.RingBufferStopPosition = traceOutput.TraceItems.RingBufferStopPosition / 4;
					}
				}

				try
				{
					CpuTimeSupport.AggregationLevel = (CpuTimeSupport.AggregationType)SpeedTraceConfiguration.AggregationLevel;

					// TimeFormatter is used when dialogs are shown, only one processor exists, the
					// memory limit is on, or the range is not the full list. Otherwise
					// CreateOutput is tried first and TimeFormatter is the fallback on any
					// exception. For example, with 8 cores, no dialogs, no limit, mStart 0 and
					// mEnd equal to Count, CreateOutput is used.
					if (!(!(Program.ShowDialogs || Environment.ProcessorCount == 1 || limitInMemoryRecordCount) && mStart == 0 && mEnd == virtualTraceEntryList.Count))
					{
						mainForm = TimeFormatter.LoadMainFormDataFromTraceFile(newMainFormData);
						mainForm.KnowledgeFactory.SetTraceFileName(selectedTraceFile);
						mainForm.UserMarkFactory.SetTraceFileName(selectedTraceFile);
					}
					else
					{
						try
						{
							mainForm = CreateOutput(mFilteredTraceOutputPathName, startHighTime, startThreadID, viewPos);
						}
						catch
						{
							mainForm = TimeFormatter.LoadMainFormDataFromTraceFile(newMainFormData);
							mainForm.KnowledgeFactory.SetTraceFileName(selectedTraceFile);
							mainForm.UserMarkFactory.SetTraceFileName(selectedTraceFile);
						}

						// Only on this path is the start thread ID copied, and it is taken from
						// Program.MainOutput, not from traceOutput.
						mainForm.StartThreadIDFromTraceOutput = Program.MainOutput.TraceItems.StartThreadID;
					}

					virtualTraceEntryList.KeepFileMappings(true);
					Program.AnalyzedMainData = mainForm;
				}
				catch (System.ArgumentException ex)
				{
					// Only a "capacity" ArgumentException ends the application; any other
					// ArgumentException is passed on to the caller.
					if (ex.ParamName == "capacity")
					{
						MessageService.ShowMessage(StringTable.ReadString(102096), StringTable.ReadString(102125));
						Application.Exit();
					}
					else
					{
						throw;
					}
				}
				finally
				{
					// The file mappings are released whether loading succeeded or threw.
					virtualTraceEntryList.KeepFileMappings(false);
				}

				// The sibling path is where WriteTraceOutput writes the loaded data alongside the
				// filtered trace file.
				var traceFilterFormStateCaption = GetSiblingPath(mFilteredTraceOutputPathName);
				WriteTraceOutput(traceFilterFormStateCaption, mainForm, traceOutput);

				ProcessTraceOutputs(mainForm, true, false, false);
				// Filtering can be toggled only when the data names a trace output file. Otherwise
				// the button is forced on, disabled, and that state is applied.
				if (mainForm.TraceOutputTraceFileName != null)
					filterToolButton.Enabled = true;
				else
				{
					filterToolButton.Checked = true;
					filterToolButton.Enabled = false;
					ApplyFilterToolState(filterToolButton.Checked);
				}
				// These handlers are added on every run and never removed in this method.
				TraceNode.TraceFilterChanged += new WasCanceledHandler(IsCancelRequested);
				CallNode2.TraceFilterFocusChanged += new WasCanceledHandler(IsCancelRequested);
				CallNode2.ProfileProgress += progressHandler;
				CallNode2.TraceFilterFocusChanged += new WasCanceledHandler(IsCancelRequested);

				// Reports 0.99 before the final view refresh. The finally block then sends
				// Completed and closes, even after an exception.
				progressArgs.ProfilingProgress = 0.99;
				progressArgs.ProgressAttribute = StringTable.ReadString(102174);
				progressHandler?.Invoke(this, progressArgs);

				RefreshAllViews();
			}
			finally
			{
				progressHandler?.Invoke(this, ProgressEventArgs.Completed);
				closedHandler?.Invoke(this, null);
			}
		}

		/// <summary>
		/// Loads the buffer and caption into the hex view. If the view is hidden, it is shown in
		/// dockPanel, and when simplyBringToFront is false the pane's previously active content is
		/// reactivated, so the view appears without taking focus. When simplyBringToFront is true
		/// the hex view is activated.
		/// </summary>
		internal void ShowHexView(string highLightTraceDataText, byte[] highLightTraceDataBuffer, bool simplyBringToFront)
		{
			hexView.HighLightTraceDataBuffer = highLightTraceDataBuffer;
			hexView.TabText = highLightTraceDataText;

			if (hexView.IsHidden == true)
			{
				DockPane panePanel = hexView.PanelPane;
				if (panePanel == null)
				{
					// A view that is not in a pane falls back to its dock panel's active pane.
					// With neither, the view is simply shown.
					panePanel = (hexView.DockPanel != null) ? hexView.DockPanel.ActivePane : null;
				}
				if (panePanel != null)
				{
					var contentPanel = panePanel.ActiveContent;
					hexView.Show(dockPanel);
					if (simplyBringToFront == false)
					{
						contentPanel.DockHandler.Activate();
					}
				}
				else
				{
					hexView.Show(dockPanel);
				}
			}
			if (simplyBringToFront == true)
			{
				hexView.Activate();
			}
		}

		/// <summary>
		/// Keeps the directory and replaces every ".xml" in the file name with a string-table
		/// suffix. A path with no directory part yields just the new file name.
		/// </summary>
		private static string GetSiblingPath(string traceFile)
		{
			string path = Path.GetDirectoryName(traceFile) ?? string.Empty;
			string fileName = Path.GetFileName(traceFile);
			fileName = fileName?.Replace(".xml", StringTable.ReadString(102213)) ?? string.Empty;

			return Path.Combine(path, fileName);
		}
	}
}
