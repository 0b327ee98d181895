/*
 * Fills the trace settings panel's controls from a version 1.3 project configuration. It reads
 * only the first target computer and that computer's first target process. PopulateFromProject
 * loads, in order, the password and output settings, the start command and trigger, five filter
 * editors, the performance counters, the user marks provider and the memory and performance
 * options. Each filter editor receives an ArrayList of FilterEntry items through
 * IFilterListControl. Where the Memory, CallbackAPI or Advanced sections are missing, the method
 * writes new default objects into the passed configuration, so the caller's object can change. The
 * method ends by refreshing the enabled and group states of dependent controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace App.Options
{
	internal sealed partial class TraceSettingsPanel2 : DockContent, IProjectDockContent, IDockContent, IContextMenuStripHost, ISupportInitialize, IShutdownGuard
	{
		/// <summary>
		/// Only TargetComputer[0] and its TargetProcess[0] are read. An empty array or a missing
		/// required section throws, and the outer catch absorbs the exception.
		/// </summary>
		private void PopulateFromProject(global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project config)
		{
			// Any exception ends the load without reaching the caller. Controls set before the
			// failure keep their new values, later controls keep their old ones, and the two
			// refresh calls at the end are skipped.
			try
			{
	            // With a null configuration every control stays as it was, and no refresh runs.
	            if (config == null) return;

	            ComputerNameBox.Text = config.TargetComputer[0].Name;
	            // PasswordEnabledSpecified false means the flag was absent from the file, so the
	            // password is treated as disabled. In that case PasswordBox.Text keeps whatever it
	            // held before.
	            if (config.TargetComputer[0].PasswordEnabledSpecified)
	            {
	                PasswordEnabledCheckBox.Checked = config.TargetComputer[0].PasswordEnabled;
	                PasswordBox.Enabled = config.TargetComputer[0].PasswordEnabled;
	                PasswordBox.Text = config.TargetComputer[0].Password;
	            }
	            else
	            {
	                PasswordEnabledCheckBox.Checked = false;
	                PasswordBox.Enabled = false;
	            }
	            global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcess process = config.TargetComputer[0].TargetProcess[0];

	            global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTraceBuffer buffer = process.TraceBuffer;

				// A missing Memory section is replaced by a new default object attached to the
				// caller's process. This is why the memory reads near the end of the method need
				// no null check.
				if (process.Memory == null)
				{
					process.Memory = new global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessMemory();
				}
				CaptureMemoryOverviewCheckBox.Checked = process.Memory.CaptureMemoryOverview;
				CaptureHeapDetailsCheckBox.Checked = process.Memory.CaptureMemoryHeapDetails;
				RecordManagedAllocStacksCheckBox.Checked = process.Memory.RecordManagedAllocStacks;
				EnableGcRootTrackingCheckBox.Checked = process.Memory.EnableGCRootTracking;
				EnableGdiTrackingCheckBox.Checked = process.Memory.EnableGDIResourceTracking;

	            // The checkbox and the box's enabled state both follow
	            // OutputStorageDirectoryEnabled. When it is off, the box shows the
	            // application-wide OutputDir default.
	            OutputDirEnabledCheckBox.Checked = buffer.OutputStorageDirectoryEnabled;
	            if (!buffer.OutputStorageDirectoryEnabled)
	            {
	                OutputDirBox.Enabled = false;
	                OutputDirBox.Text = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
	            }
	            else
	            {
	                OutputDirBox.Enabled = true;
	                OutputDirBox.Text = buffer.OutputStorageDirectory;
	            }
	            OutputDirBox.Text = config.TargetComputer[0].TargetProcess[0].TraceBuffer.OutputStorageDirectory;

	            // The radio is checked only when the buffer kind's enum name equals the string
	            // table entry exactly. The comparison is ordinal and case-sensitive.
	            TraceBufferRadio.Checked = buffer.Kind.ToString() == StringTable.GetString(3639);
	            // StartFromDesktopRadio and AttachRadio take opposite values of the same
	            // StartFromDesktop flag, so exactly one of them ends up checked.
	            StartFromDesktopRadio.Checked = process.StartCommand.StartFromDesktop;
	            ProcessEnabledCheckBox.Checked = process.Enabled;

	            StartCommandBox.Enabled = true;
	            global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessStartCommand startCommand = process.StartCommand;
	            AttachRadio.Checked = !startCommand.StartFromDesktop;
	            LocationBox.Text = startCommand.Location;
	            WorkingDirectoryBox.Text = startCommand.WorkingDirectory;
	            ArgumentsBox.Text = startCommand.Arguments;
	            StartArgumentsBox.Text = process.StartArguments;
	            ApplicationPoolFilterBox.Text = process.ApplicationPoolFilter;

	            // The marker is removed first, then trailing whitespace, then surrounding double
	            // quotes. The order matters. For `"abc" M`, where M is the marker, Replace gives
	            // `"abc" `, TrimEnd gives `"abc"` and Trim('"') gives `abc`. If the quotes were
	            // trimmed first, the trailing space would block their removal.
	            if (ArgumentsBox.Text.Contains(StringTable.GetString(3654)))
	            {
	                ArgumentsBox.Text = ArgumentsBox.Text.Replace(StringTable.GetString(3654), "").TrimEnd().Trim('\"');
	            }
	            // CleanedArgumentsBox shows the text after that cleanup, not the raw stored
	            // arguments.
	            CleanedArgumentsBox.Text = ArgumentsBox.Text;
	            StartArgumentsBox.Enabled = process.StartArgumentsEnabled;
	            StartArgumentsCheckBox.Checked = process.StartArgumentsEnabled;
	            // Count is stored as text. Int32.Parse throws on empty or non-numeric input, and
	            // NumericUpDown throws ArgumentOutOfRangeException outside Minimum..Maximum.
	            // Either error ends the load through the outer catch.
	            ProcessCountUpDown.Value = Int32.Parse(process.Count);
	            global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTrigger trigger = process.Trigger;
	            // default(EnumActivation) is the zero value, and Convert.ToBoolean turns zero into
	            // false. The checkbox is therefore checked exactly when Arming.Immediate is true.
	            ImmediateStartCheckBox.Checked = !(trigger.Start.Arming.Immediate == Convert.ToBoolean(default(global::Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigProcess.EnumActivation)));

	            global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessFilter filter = process.Filter;
	            // Each stored entry keeps its Value, Included and Excluded flags. A null ListEntry
	            // array gives the editor an empty list.
	            ArrayList filterProcessesList = new ArrayList();
				if (filter.List.ListEntry != null)
				{
					foreach (global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ListEntry entry in filter.List.ListEntry)
					{
						FilterEntry item = new FilterEntry(FilterEntryKind.Plain)
	                    {
	                        Value = entry.Value,
	                        IsIncluded = entry.Included,
	                        IsExcluded = entry.Excluded
	                    };
	                    filterProcessesList.Add(item);
	                }
	            }

	            ((IFilterListControl)PrimaryFilterEditor).ItemsChanged += new FilterChangedHandler(SelectTraceFile);
	            ((IFilterListControl)PrimaryFilterEditor).SetProcessItems(filterProcessesList);

	            // Four default grouped entries are built here. Two are included in group 1
	            // (GroupId 1 and 2), and two are excluded in group 0 (GroupId 3 and 4). They reach
	            // the editor only when the process has no stored blackbox entries.
	            ArrayList multiProcessProcessesList = new ArrayList();
	            multiProcessProcessesList.Add(new FilterEntry(FilterEntryKind.Grouped)
	            {
	                IsIncluded = true,
	                Value = StringTable.GetString(3673),
	                GroupId = 1,
	                Group = 1
	            });
	            multiProcessProcessesList.Add(new FilterEntry(FilterEntryKind.Grouped)
	            {
	                IsIncluded = true,
	                Value = StringTable.GetString(3690),
	                GroupId = 2,
	                Group = 1
	            });
	            multiProcessProcessesList.Add(new FilterEntry(FilterEntryKind.Grouped)
	            {
	                IsExcluded = true,
	                Group = 0,
	                Value = StringTable.GetString(3713),
	                GroupId = 3
	            });
	            multiProcessProcessesList.Add(new FilterEntry(FilterEntryKind.Grouped)
	            {
	                IsExcluded = true,
	                Value = StringTable.GetString(3758),
	                GroupId = 4,
	                Group = 0
	            });
				// When stored entries exist, the defaults list is replaced rather than appended
				// to, so defaults and stored entries never mix. Loaded entries leave GroupId at
				// its initializer default.
				if (process.BlackboxFilter?.List.ListEntry != null)
				{
					multiProcessProcessesList = new ArrayList();
					foreach (var entry in process.BlackboxFilter.List.ListEntry)
					{
						// Group % 256 keeps positive groups in byte range, so 257 becomes 1. A
						// negative group leaves a negative remainder, for example -1 stays -1.
						// Convert.ToByte then throws OverflowException, which ends the load.
						FilterEntry item = new FilterEntry(FilterEntryKind.Grouped)
						{
							Value = entry.Value,
							IsIncluded = entry.Included,
							IsExcluded = entry.Excluded,
							Group = Convert.ToByte((entry.Group % 256)),
						};

						multiProcessProcessesList.Add(item);
					}
				}

				((IFilterListControl)BlackboxFilterEditor).ItemsChanged += new FilterChangedHandler(SelectTraceFile);
	            ((IFilterListControl)BlackboxFilterEditor).SetProcessItems(multiProcessProcessesList);

	            // Stored data trace entries are converted the same way as the primary filter's.
	            // With no entries, the editor receives an empty list and no defaults.
	            ArrayList dataTraceProcessesList = new ArrayList();
				if (process.DataTraceFilter?.List.ListEntry != null)
				{
					foreach (var entry in process.DataTraceFilter.List.ListEntry)
					{
						FilterEntry item = new FilterEntry(FilterEntryKind.Plain)
	                    {
	                        Value = entry.Value,
	                        IsIncluded = entry.Included,
	                        IsExcluded = entry.Excluded
	                    };
	                    dataTraceProcessesList.Add(item);
	                }
	            }
	            ((IFilterListControl)this.DataTraceFilterEditor).ItemsChanged += new FilterChangedHandler(this.SelectTraceFile);
	            ((IFilterListControl)this.DataTraceFilterEditor).SetProcessItems(dataTraceProcessesList);

	            global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessPerformanceCounterList performanceCounterList = process.PerformanceCounter?.List;
				// Counters load only when both the PerformanceCounter section and its List exist.
				// Otherwise PerformanceCounters keeps its earlier list.
				if (performanceCounterList != null)
				{
					// This marks the list enabled in the caller's configuration, whatever the
					// stored flag said.
					performanceCounterList.Enabled = true;
		            // Each stored entry is copied into a new PerformanceCounterEntry carrying only
		            // IsEnabled and Path. The control's list therefore holds new entry objects,
		            // and any other fields are not carried over.
		            global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.PerformanceCounterEntry[] perfCntArray = new global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.PerformanceCounterEntry[performanceCounterList.PerformanceCounterEntry.Length];
		            int i = 0;
		            foreach (var perfCounterEntry in performanceCounterList.PerformanceCounterEntry)
		            {
		                global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.PerformanceCounterEntry newEntry = new global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.PerformanceCounterEntry();
	                    perfCntArray[i] = newEntry;
		                newEntry.IsEnabled = perfCounterEntry.IsEnabled;
		                newEntry.Path = perfCounterEntry.Path;
		                i++;
		            }
		            PerformanceCounters.PerfCounters = new List<global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.PerformanceCounterEntry>(perfCntArray);
				}

	            // The user marks section is optional. Without it, the editor, its configuration
	            // path and the enabled checkbox are left untouched.
	            if (process.UserMarksDataProvider != null)
				{
					// BeginInit and EndInit bracket the editor updates. The lists come from a
					// clone of the whole project, not from the live configuration.
					UserMarksProviderEditor.BeginInit();
					global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project projectCopy = new ProjectCloner().Clone(config) as global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project;
					// If Clone returns something other than a Project, projectCopy is null. toSet
					// is then null too, and both the list and the checkbox are skipped.
					global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessUserMarksDataProviderList toSet = projectCopy?.TargetComputer[0].TargetProcess[0].UserMarksDataProvider.List;
					if (toSet != null)
					{
						// The new list object shares the clone's entry array, not the original
						// configuration's.
						global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessUserMarksDataProviderList newListCopy = new global::Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessUserMarksDataProviderList
						{
							UserMarksDataProviderEntry = toSet.UserMarksDataProviderEntry,
						};
						// The list is handed to the editor only if it has at least one entry. A
						// null or empty array leaves the editor's previous selection.
						if (toSet.UserMarksDataProviderEntry != null && toSet.UserMarksDataProviderEntry.Length > 0)
						{
							UserMarksProviderEditor.SelectedUserMarksList = newListCopy;
						}
						// The checkbox reads Enabled from the live process, not from the clone.
						UserMarksEnabledCheckBox.Checked = process.UserMarksDataProvider.List.Enabled;
					}
					// ConfigurationPath is set whether or not a list was found.
					UserMarksProviderEditor.ConfigurationPath = new AppDirectoryPath(Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AppDir);
					UserMarksProviderEditor.EndInit();
				}

                ArrayList filterThreadListByThreadId = new ArrayList();
                // CPU trace entries are converted like the other plain filters. A null filter, or
                // a null ListEntry array, yields an empty list.
                if (process.CPUTraceFilter?.List.ListEntry != null)
                {
                    foreach (var entry in process.CPUTraceFilter.List.ListEntry)
                    {
                        FilterEntry item = new FilterEntry(FilterEntryKind.Plain)
                        {
                            Value = entry.Value,
                            IsIncluded = entry.Included,
                            IsExcluded = entry.Excluded
                        };
                        filterThreadListByThreadId.Add(item);
                    }
                }

	            ((IFilterListControl)CPUTraceFilterEditor).ItemsChanged += new FilterChangedHandler(SelectTraceFile);
	            ((IFilterListControl)CPUTraceFilterEditor).SetProcessItems(filterThreadListByThreadId);

	            ArrayList eligibleThreadsList = new ArrayList();
				// Thread filter entries follow the same plain conversion and go to
				// ThreadFilterEditor.
				if (process.ThreadFilter?.List.ListEntry != null)
				{
					foreach (var entry in process.ThreadFilter.List.ListEntry)
					{
						FilterEntry item = new FilterEntry(FilterEntryKind.Plain)
	                    {
	                        Value = entry.Value,
	                        IsIncluded = entry.Included,
	                        IsExcluded = entry.Excluded
	                    };
	                    int index = eligibleThreadsList.Add(item);
	                }
	            }
	            ((IFilterListControl)ThreadFilterEditor).SetProcessItems(eligibleThreadsList);

				// A missing CallbackAPI is replaced in the caller's configuration by a full tree
				// of empty sub-objects. This method never reads them.
				if (process.CallbackAPI == null)
				{
					process.CallbackAPI = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPI();
					process.CallbackAPI.DllToBeCalled = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPIDllToBeCalled();
					process.CallbackAPI.TriggerFunctionCallbacks = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacks();
					process.CallbackAPI.TriggerFunctionCallbacks.StartTriggerCallback = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallback();
					process.CallbackAPI.TriggerFunctionCallbacks.StopTriggerCallback = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallback();
					process.CallbackAPI.EnterLeaveCallbacks = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacks();
					process.CallbackAPI.EnterLeaveCallbacks.MethodEnterCallback = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallback();
					process.CallbackAPI.EnterLeaveCallbacks.MethodLeaveCallback = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallback();
					process.CallbackAPI.TraceFunctionCallbacks = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacks();
					process.CallbackAPI.TraceFunctionCallbacks.StartTraceCallback = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallback();
					process.CallbackAPI.TraceFunctionCallbacks.StopTraceCallback = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallback();
					process.CallbackAPI.CallbackAPIParameters = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters();
					process.CallbackAPI.CallbackAPIParameters.AccessArguments = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessArguments();
					process.CallbackAPI.CallbackAPIParameters.AccessReturnValue = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessReturnValue();
					process.CallbackAPI.CallbackAPIParameters.MaxTraceStringLength = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersMaxTraceStringLength();
				}

				// A missing Advanced section is rebuilt the same way. ThreadSuspendMonitoring gets
				// EnabledSpecified set to true, which under the XmlSerializer Specified pattern
				// makes its Enabled value count as present.
				if (process.Advanced == null)
				{
					process.Advanced = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvanced();
					process.Advanced.AccessSnapshots = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvancedAccessSnapshots();
					process.Advanced.EnableJITCompilation = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvancedEnableJITCompilation();
					process.Advanced.FilterPermanent = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvancedFilterPermanent();
					process.Advanced.TraceUnmanagedCode = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvancedTraceUnmanagedCode();
					process.Advanced.DisableInlining = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvancedDisableInlining();
					process.Advanced.DisableThreadMonitoring = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvancedDisableThreadMonitoring();
					process.Advanced.UseCallbackReturnValue = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvancedUseCallbackReturnValue();
					process.Advanced.ThreadSuspendMonitoring = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessAdvancedThreadSuspendMonitoring { EnabledSpecified = true };
				}

	            // Memory is non-null here, because a default was substituted earlier when it was
	            // missing.
	            CaptureMemoryOverviewCheckBox.Checked = process.Memory.CaptureMemoryOverview;
	            MemoryEnableDebugCheckBox.Checked = process.Memory.EnableDebugEvents;
	            MemoryEnableFileIoCheckBox.Checked = process.Memory.EnableFileIoEvents;
	            MemoryIncludeFileIoCheckBox.Checked = process.Memory.IncludeFileIoEventsData;
	            MemoryEnableNetworkCheckBox.Checked = process.Memory.EnableNetworkEvents;
	            MemoryIncludeNetworkCheckBox.Checked = process.Memory.IncludeNetworkEventsData;
		        // Only the two limit assignments are guarded. An out-of-range value throws
		        // ArgumentOutOfRangeException, which is ignored so the performance settings still
		        // load. If the first assignment fails, the second is skipped.
		        try
		        {
                    MemoryFileIoLimitUpDown.Value = process.Memory.FileIoEventsDataLimit;
                    MemoryNetworkLimitUpDown.Value = process.Memory.NetworkEventsDataLimit;
                }
		        catch (Exception)
		        {
		            // ignored
		        }

				// Performance has no null fallback. A missing section throws
				// NullReferenceException into the outer catch, and the refresh calls are skipped.
				PerformanceTimelineCheckBox.Checked = process.Performance.EnablePerformanceTimeline;
	            PerformanceTimelineRateUpDown.Value = process.Performance.PerformanceTimelineSnapshotRate;
	            ProfilerSamplingRateUpDown.Value = process.Performance.ProfilerSamplingRateMs;

	            PerformanceEnableDebugCheckBox.Checked = process.Performance.EnableDebugEvents;
	            PerformanceEnableFileIoCheckBox.Checked = process.Performance.EnableFileIoEvents;
	            PerformanceIncludeFileIoCheckBox.Checked = process.Performance.IncludeFileIoEventsData;
	            PerformanceEnableNetworkCheckBox.Checked = process.Performance.EnableNetworkEvents;
	            PerformanceIncludeNetworkCheckBox.Checked = process.Performance.IncludeNetworkEventsData;
	            // These limits are not wrapped the way the memory limits are. An out-of-range
	            // value here ends the load before the refresh calls run.
	            PerformanceFileIoLimitUpDown.Value = process.Performance.FileIoEventsDataLimit;
	            PerformanceNetworkLimitUpDown.Value = process.Performance.NetworkEventsDataLimit;

	            // These run last so that enablement and grouping reflect every value loaded above.
	            // Enabled states are refreshed before group states.
	            RefreshEnabledStates();
	            RefreshGroupStates();
	        }
	        catch (Exception)
	        {

	        }
		}
	}
}
