using System;
using System.ComponentModel;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.Globalization;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.Controls.TreeListEditor;
using Pelreza.SpeedTrace.TraceAgent.Configuration;
using System.Text.RegularExpressions;

namespace App
{
    sealed internal partial class TraceConfigurationForm : DockContent, IProjectDocument, System.ComponentModel.ISupportInitialize, IShutdownPolicy
    {

        /// <summary>
        /// Copies the form's controls into the first target computer and the first target process
        /// of the given configuration. It returns without changes when Project is null. Any
        /// exception is caught below and reported, but every assignment made before the throw stays
        /// in the configuration, so a failure can leave it partly updated.
        /// </summary>
        private void ApplyConfiguration(ConfigurationXPT configuration)
        {
            try
            {

                if (configuration.Project == null)
                {
                    return;
                }
                // Only the first target computer is written. An empty array throws an
                // IndexOutOfRangeException, which is reported by the catch at the end.
                configuration.Project.TargetComputer[0].Name = exportPathTextBox.Text;
                configuration.Project.TargetComputer[0].Password = reportPathTextBox.Text;
                configuration.Project.TargetComputer[0].PasswordEnabled = autoStartCheckBox.Checked;
                configuration.Project.TargetComputer[0].PasswordEnabledSpecified = true;


                ProjectTargetComputerTargetProcess[] targetProcess = configuration.Project.TargetComputer[0].TargetProcess;
                // Likewise, only the first target process is configured.
                ProjectTargetComputerTargetProcess ProjectTargetComputerTargetProcess = targetProcess[0];

                ProjectTargetComputerTargetProcess.Name = nameTextBox.Text;
                ProjectTargetComputerTargetProcess.Enabled = defaultCheckBox.Checked;
                ProjectTargetComputerTargetProcess.StartArgumentsEnabled = enableSamplingCheckBox.Checked;



                if (ProjectTargetComputerTargetProcess.TraceBuffer == null)
                {
                    ProjectTargetComputerTargetProcess.TraceBuffer = new ProjectTargetComputerTargetProcessTraceBuffer();
                }
                ProjectTargetComputerTargetProcessTraceBuffer ProjectTargetComputerTargetProcessTraceBuffer = ProjectTargetComputerTargetProcess.TraceBuffer;
                // The buffer kind is stored through its underlying value, 1 when checked and 0
                // otherwise.
                ProjectTargetComputerTargetProcessTraceBuffer.Kind = (ProjectTargetComputerTargetProcessTraceBufferKind)(this.alertPopupCheckBox.Checked ? 1 : 0);
                ProjectTargetComputerTargetProcessTraceBuffer.AutoSaveToDiskSpecified = true;
                ProjectTargetComputerTargetProcessTraceBuffer.AutoSaveToDisk =fullModeRadioButton.Checked;
                ProjectTargetComputerTargetProcessTraceBuffer.AutoSaveMaxSizeSpecified = true;
                // Converts the numeric from MB to bytes. Casting to long before multiplying keeps
                // the product in 64 bits, and the decimal cast truncates fractions. For example
                // 512 gives 536,870,912.
                ProjectTargetComputerTargetProcessTraceBuffer.AutoSaveMaxSize = (long)maxDepthNumeric.Value * 1024L * 1024L;
                ProjectTargetComputerTargetProcessTraceBuffer.AutoSaveCacheSizeSpecified = true;
                // Same MB-to-bytes conversion as the max size. This value also becomes the buffer
                // Limit when alertOnErrorCheckBox is checked.
                ProjectTargetComputerTargetProcessTraceBuffer.AutoSaveCacheSize = (long)maxEntriesNumeric.Value * 1024L * 1024L;
                ProjectTargetComputerTargetProcessTraceBuffer.OutputStorageDirectoryEnabled = includeStackTracesCheckBox.Checked;
                ProjectTargetComputerTargetProcessTraceBuffer.OutputStorageDirectory = userNameTextBox.Text;
                ProjectTargetComputerTargetProcessTraceBuffer.OutputStorageDirectoryEnabledSpecified = true;
                ProjectTargetComputerTargetProcessTraceBuffer.AutoSaveMaxNumberOfFilesSpecified = true;
                ProjectTargetComputerTargetProcessTraceBuffer.AutoSaveMaxNumberOfFiles = (long)portNumeric.Value;
                long traceBufferSize = Convert.ToInt64(this.sampleRateNumeric.Value);
                // The requested size is passed through MemoryLimits.AlignBufferSize in MB, then
                // scaled to bytes by 1,048,576. traceBufferSize itself stays unaligned.
                long realTraceBufferSize = 1024L * 1024L * (long)MemoryLimits.AlignBufferSize((decimal)traceBufferSize);

                ProjectTargetComputerTargetProcessTraceBuffer.Limit = realTraceBufferSize;




                // This has to come after Limit is first set at the aligned size so that it
                // replaces it. When checked, the buffer limit becomes the auto-save cache size in
                // bytes and disk auto-save is forced on, whatever fullModeRadioButton says. The
                // same checkbox also drives GetCrashedProcesses further down.
                if(alertOnErrorCheckBox.Checked)
                {
                    ProjectTargetComputerTargetProcessTraceBuffer.Limit = ProjectTargetComputerTargetProcessTraceBuffer.AutoSaveCacheSize;
                    ProjectTargetComputerTargetProcessTraceBuffer.AutoSaveToDisk = true;
                }

                long minBufferSize = 1024L * 1024L;
                if (traceBufferSize > minBufferSize)
                {
                    throw new Exception(String.Format("Invalid trace buffer size. The maximum trace buffer size must be less equal {0} GB", minBufferSize / 1024L));
                }


                if (ProjectTargetComputerTargetProcess.ThreadTracing == null)
                {
                    ProjectTargetComputerTargetProcess.ThreadTracing = new ProjectTargetComputerTargetProcessThreadTracing();
                }
                ProjectTargetComputerTargetProcessThreadTracing ProjectTargetComputerTargetProcessThreadTracing = ProjectTargetComputerTargetProcess.ThreadTracing;
                if (verboseLoggingCheckBox.Checked)
                {
                    ProjectTargetComputerTargetProcessThreadTracing.Kind = ProjectTargetComputerTargetProcessThreadTracingKind.inclusive;
                }
                else
                {
                    // Three-way mapping: verbose gives inclusive. Otherwise timestamps give
                    // exclusive, and neither gives complete.
                    ProjectTargetComputerTargetProcessThreadTracing.Kind = showTimestampsCheckBox.Checked ? ProjectTargetComputerTargetProcessThreadTracingKind.exclusive : ProjectTargetComputerTargetProcessThreadTracingKind.complete;
                }


                if (ProjectTargetComputerTargetProcess.Filter == null)
                {
                    ProjectTargetComputerTargetProcess.Filter = new ProjectTargetComputerTargetProcessFilter();
                }

                ProjectTargetComputerTargetProcessFilter ProjectTargetComputerTargetProcessFilter = ProjectTargetComputerTargetProcess.Filter
                ;
                if (ProjectTargetComputerTargetProcessFilter.List == null)
                {
                    ProjectTargetComputerTargetProcessFilter.List = new ProjectTargetComputerTargetProcessFilterList();
                }
                ProjectTargetComputerTargetProcessFilter.List.Enabled = routeEnabledCheckBox.Checked;
                ProjectTargetComputerTargetProcessFilter.List.IncludeExceptions = dailyRotationCheckBox.Checked;
                ProjectTargetComputerTargetProcessFilter.List.IncludeExceptionsSpecified = true;


                // The stored flag is the inverse of the checkbox.
                ProjectTargetComputerTargetProcessFilter.TraceSystemInternals = !strikeoutCheckBox.Checked;
                ProjectTargetComputerTargetProcessFilter.TraceSystemInternalsSpecified = true;


                // Each FilterEditor's entries are copied into a fresh ArrayList. An entry that is
                // not a FilterEntry becomes null through the `as` cast, and reading its Value then
                // throws, which the outer catch reports.
                ArrayList items0 = new ArrayList();
                items0.AddRange(((FilterEditor)primaryColorSpinner).Entries);
                // The ListEntry array is rebuilt on every apply, so earlier entries are discarded.
                // An empty editor yields a zero-length array, never null.
                ProjectTargetComputerTargetProcessFilter.List.ListEntry = new ListEntry[items0.Count];


                for (int i = 0; i < items0.Count; i++)
                {
                    FilterEntry item = items0[i] as FilterEntry;
                    ListEntry ce = new ListEntry()
                    {
                        Value = item.Value,
                        Included = item.IsIncluded,
                        Excluded = item.IsExcluded,
                    };
                    ProjectTargetComputerTargetProcessFilter.List.ListEntry[i] = ce;

                }


                if (ProjectTargetComputerTargetProcess.DataTraceFilter == null)
                {
                    ProjectTargetComputerTargetProcess.DataTraceFilter = new ProjectTargetComputerTargetProcessDataTraceFilter();
                }

                ProjectTargetComputerTargetProcessDataTraceFilter ProjectTargetComputerTargetProcessDataTraceFilter = ProjectTargetComputerTargetProcess.DataTraceFilter;
                if (ProjectTargetComputerTargetProcessDataTraceFilter.List == null)
                {
                    ProjectTargetComputerTargetProcessDataTraceFilter.List = new ProjectTargetComputerTargetProcessDataTraceFilterList();
                }
                ProjectTargetComputerTargetProcessDataTraceFilter.List.Enabled = routeRewriteAnchoredCheckBox.Checked;
                // routeRewriteAnchoredCheckBox drives both this list's Enabled flag and
                // CallbackAPIParameters.AccessArguments.Enabled, so changing the control affects
                // both.
                ProjectTargetComputerTargetProcessDataTraceFilter.List.IncludeExceptionsSpecified = true;
                ProjectTargetComputerTargetProcessDataTraceFilter.List.IncludeExceptions = logRequestsCheckBox.Checked;


                items0 = new ArrayList();
                items0.AddRange(((FilterEditor)secondaryColorSpinner).Entries);
                ProjectTargetComputerTargetProcessDataTraceFilter.List.ListEntry = new ListEntry[items0.Count];


                for (int i = 0; i < items0.Count; i++)
                {
                    FilterEntry item = items0[i] as FilterEntry;
                    ListEntry ce = new ListEntry()
                    {
                        Value = item.Value,
                        Included = item.IsIncluded,
                        Excluded = item.IsExcluded,
                    };
                    ProjectTargetComputerTargetProcessDataTraceFilter.List.ListEntry[i] = ce;
                }



                if (ProjectTargetComputerTargetProcess.CPUTraceFilter == null)
                {
                    ProjectTargetComputerTargetProcess.CPUTraceFilter = new ProjectTargetComputerTargetProcessCPUTraceFilter();
                }

                ProjectTargetComputerTargetProcessCPUTraceFilter ProjectTargetComputerTargetProcessCPUTraceFilter = ProjectTargetComputerTargetProcess.CPUTraceFilter;
                if (ProjectTargetComputerTargetProcessCPUTraceFilter.List == null)
                {
                    ProjectTargetComputerTargetProcessCPUTraceFilter.List = new ProjectTargetComputerTargetProcessCPUTraceFilterList();
                }

                // showThreadIdsCheckBox is shared with RecordCPUTimes.Enabled further down.
                ProjectTargetComputerTargetProcessCPUTraceFilter.List.Enabled = this.showThreadIdsCheckBox.Checked;

                items0 = new ArrayList();
                items0.AddRange(((FilterEditor)accentColorSpinner).Entries);
                ProjectTargetComputerTargetProcessCPUTraceFilter.List.ListEntry = new ListEntry[items0.Count];
                for (int i = 0; i < items0.Count; i++)
                {
                    FilterEntry item = items0[i] as FilterEntry;
                    ListEntry ce = new ListEntry()
                    {
                        Value = item.Value,
                        Included = item.IsIncluded,
                        Excluded = item.IsExcluded,
                    };
                    ProjectTargetComputerTargetProcessCPUTraceFilter.List.ListEntry[i] = ce;
                }




                if (ProjectTargetComputerTargetProcess.Advanced == null)
                {
                    ProjectTargetComputerTargetProcess.Advanced = new ProjectTargetComputerTargetProcessAdvanced();
                }
                if (ProjectTargetComputerTargetProcess.Advanced.SystemEvents == null)
                {
                    ProjectTargetComputerTargetProcess.Advanced.SystemEvents = new ProjectTargetComputerTargetProcessAdvancedSystemEvents();
                }
                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.RecordAsyncOperations = (int)(this.profileAutoSaveCheckBox.Checked == true ? ProjectTargetComputerTargetProcessAdvancedSystemEventsIORecordingMode.all : ProjectTargetComputerTargetProcessAdvancedSystemEventsIORecordingMode.asyncWithDispatch);
                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.RecordAsyncOperationsSpecified = true;

                {
                    ProjectTargetComputerTargetProcess.Advanced.SystemEvents.RecordFileIOSpecified = true;
                    ProjectTargetComputerTargetProcess.Advanced.SystemEvents.RecordFileIO = showHiddenCheckBox.Checked;
                }

                {
                    ProjectTargetComputerTargetProcess.Advanced.SystemEvents.RecordNetworkSpecified = true;
                    ProjectTargetComputerTargetProcess.Advanced.SystemEvents.RecordNetwork = compactRowsCheckBox.Checked;
                }

                {
                    ProjectTargetComputerTargetProcess.Advanced.SystemEvents.RecordRegistrySpecified = true;
                    ProjectTargetComputerTargetProcess.Advanced.SystemEvents.RecordRegistry = useDarkThemeCheckBox.Checked;
                }

                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.RecordDebugOutputSpecified = true;
                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.RecordDebugOutput = expandAllCheckBox.Checked;

                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.CaptureFileIOWithDataSpecified = true;
                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.CaptureNetworkWithDataSpecified = true;
                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.CaptureRegistryWithDataSpecified = true;

                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.CaptureFileIOWithData = this.mappingCaseSensitiveCheckBox.Checked;
                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.CaptureNetworkWithData = mappingInvertCheckBox.Checked;
                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.CaptureRegistryWithData = mappingRegexCheckBox.Checked;
                // The (int) casts truncate any fractional part of the numeric values.
                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.FileIODataLimit = (int)mappingHeightNumeric.Value;
                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.NetworkDataLimit = (int)mappingWidthNumeric.Value;
                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.RegistryDataLimit = (int)mappingOffsetNumeric.Value;
                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.FileIODataLimitSpecified = true;
                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.RegistryDataLimitSpecified = true;
                ProjectTargetComputerTargetProcess.Advanced.SystemEvents.NetworkDataLimitSpecified = true;


                if (ProjectTargetComputerTargetProcess.ThreadFilter == null)
                {
                    ProjectTargetComputerTargetProcess.ThreadFilter = new ProjectTargetComputerTargetProcessThreadFilter();
                }

                ProjectTargetComputerTargetProcessThreadFilter ProjectTargetComputerTargetProcessThreadFilter = ProjectTargetComputerTargetProcess.ThreadFilter;
                if (ProjectTargetComputerTargetProcessThreadFilter.List == null)
                {
                    ProjectTargetComputerTargetProcessThreadFilter.List = new ProjectTargetComputerTargetProcessThreadFilterList();
                }
                ProjectTargetComputerTargetProcessThreadFilter.List.Enabled = minimizeToTrayCheckBox.Checked;

                items0 = new ArrayList();
                items0.AddRange(((FilterEditor)severityTable).Entries);

                ProjectTargetComputerTargetProcessThreadFilter.List.ListEntry = new ListEntry[items0.Count];


                for (int i = 0; i < items0.Count; i++)
                {
                    FilterEntry item = items0[i] as FilterEntry;
                    ListEntry ce = new ListEntry()
                    {
                        Value = item.Value,
                        Included = item.IsIncluded,
                        Excluded = item.IsExcluded,
                    };
                    ProjectTargetComputerTargetProcessThreadFilter.List.ListEntry[i] = ce;
                }


                items0 = new ArrayList();
                items0.AddRange(((FilterEditor)fontSetting).Entries);
                // Unlike the other filters, BlackboxFilter is always replaced with a new object,
                // so FocusMyCode and any earlier list settings exist only if they are written
                // below. The entry array is sized to the editor's entry count.
                ProjectTargetComputerTargetProcess.BlackboxFilter = new ProjectTargetComputerTargetProcessBlackboxFilter() { List = new ProjectTargetComputerTargetProcessBlackboxFilterList { ListEntry = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ListEntry[items0.Count] } };

                try
                {
                    // Reads Filter.TraceSystemInternals, so it has to run after that flag is set
                    // above. The value equals strikeoutCheckBox.Checked, because the flag stores
                    // the inverted checkbox. The surrounding catch swallows any exception from
                    // these three assignments, and the loop continues.
                    ProjectTargetComputerTargetProcess.BlackboxFilter.List.Enabled = !ProjectTargetComputerTargetProcess.Filter.TraceSystemInternals;

                    ProjectTargetComputerTargetProcess.BlackboxFilter.List.IncludeExceptions = captureArgumentsCheckBox.Checked;
                    ProjectTargetComputerTargetProcess.BlackboxFilter.List.IncludeExceptionsSpecified = true;
                }
                catch { }
                for (int i = 0; i < items0.Count; i++)
                {
                    FilterEntry item = items0[i] as FilterEntry;
                    ListEntry ce = new ListEntry()
                    {
                        Value = item.Value,
                        Included = item.IsIncluded,
                        Excluded = item.IsExcluded,
                        Group = (int)item.Group,
                        GroupSpecified = true
                    };
                    ProjectTargetComputerTargetProcess.BlackboxFilter.List.ListEntry[i] = ce;
                }

                ProjectTargetComputerTargetProcess.BlackboxFilter.FocusMyCodeEnabledSpecified = true;
                ProjectTargetComputerTargetProcess.BlackboxFilter.FocusMyCodeEnabled = profileCustomRadioButton.Checked;
                ProjectTargetComputerTargetProcess.BlackboxFilter.FocusMyCode = profileDescriptionTextBox.Text;


                if (ProjectTargetComputerTargetProcess.PerformanceCounter == null)
                {
                    ProjectTargetComputerTargetProcess.PerformanceCounter = new ProjectTargetComputerTargetProcessPerformanceCounter();
                }

                ProjectTargetComputerTargetProcessPerformanceCounter ProjectTargetComputerTargetProcessPerformanceCounter = ProjectTargetComputerTargetProcess.PerformanceCounter;
                // The counter array is sized to the current Counters count, and cEntry fills it in
                // enumeration order.
                ProjectTargetComputerTargetProcessPerformanceCounter.List = new ProjectTargetComputerTargetProcessPerformanceCounterList { PerformanceCounterEntry = new PerformanceCounterEntry[columnsViewModel.Counters.Count] };


                int cEntry = 0;
                foreach (var e in columnsViewModel.Counters)
                {
                    var entry = new PerformanceCounterEntry();
                    ProjectTargetComputerTargetProcessPerformanceCounter.List.PerformanceCounterEntry[cEntry] = entry;
                    entry.IsEnabled = e.IsEnabled;
                    entry.Path = e.Path;

                    cEntry++;
                }

                ProjectTargetComputerTargetProcessPerformanceCounter.List.Enabled = true;
                ProjectTargetComputerTargetProcessPerformanceCounter.List.RefreshRate = (double)mappingPriorityNumeric.Value;


                if (ProjectTargetComputerTargetProcess.UserMarksDataProvider == null)
                {
                    ProjectTargetComputerTargetProcess.UserMarksDataProvider = new ProjectTargetComputerTargetProcessUserMarksDataProvider();
                }

                ProjectTargetComputerTargetProcessUserMarksDataProvider ProjectTargetComputerTargetProcessUserMarksDataProvider = ProjectTargetComputerTargetProcess.UserMarksDataProvider;
                // The list is replaced, so its entries come only from ProviderSource.UserMarks and
                // not from the form. Enabled is still taken from the form.
                ProjectTargetComputerTargetProcessUserMarksDataProvider.List = new ProjectTargetComputerTargetProcessUserMarksDataProviderList { UserMarksDataProviderEntry = new UserMarksDataProviderEntry[0] };
                ProjectTargetComputerTargetProcessUserMarksDataProvider.List.Enabled = mappingEnabledCheckBox.Checked;
                ProjectTargetComputerTargetProcessUserMarksDataProvider.List.UserMarksDataProviderEntry = ((ProjectTargetComputerTargetProcessUserMarksDataProviderList)ProjectCloner.Clone<ProjectTargetComputerTargetProcessUserMarksDataProviderList>(ProviderSource.UserMarks)).UserMarksDataProviderEntry;






                // Each level of the trigger tree is created when missing so the deep assignments
                // below never meet a null parent.
                if (ProjectTargetComputerTargetProcess.Trigger == null)
                {
                    ProjectTargetComputerTargetProcess.Trigger = new ProjectTargetComputerTargetProcessTrigger();
                }

                ProjectTargetComputerTargetProcessTrigger ProjectTargetComputerTargetProcessTrigger = ProjectTargetComputerTargetProcess.Trigger;
                if (ProjectTargetComputerTargetProcessTrigger.Start == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Start = new ProjectTargetComputerTargetProcessTriggerStart();
                }


                if (ProjectTargetComputerTargetProcessTrigger.Start.Arming == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Start.Arming = new ProjectTargetComputerTargetProcessTriggerStartArming();
                }
                ProjectTargetComputerTargetProcessTrigger.Start.Arming.Immediate = hintOptionEnabledCheckBox.Checked;


                if (ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased = new ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased();
                }

                ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.Enabled = hintShowCheckBox.Checked;

                if (ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent = new ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEvent();
                }


                if (ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack = new Callstack();
                }

                if (ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.Method == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.Method = new CallstackMethod();
                }
                ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.Method.Name = serviceUrlTextBox.Text;

                if (ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.ParentMethod == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.ParentMethod = new CallstackParentMethod();
                }
                ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.ParentMethod.Name = serviceNameTextBox.Text;
                ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.ParentMethod.Enabled = serviceEnabledCheckBox.Checked;

                if (ProjectTargetComputerTargetProcessTrigger.Start.WakeupTime == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Start.WakeupTime = new ProjectTargetComputerTargetProcessTriggerStartWakeupTime();
                }

                ProjectTargetComputerTargetProcessTrigger.Start.WakeupTime.Value = Convert.ToDouble(serviceRetriesNumeric.Value);
                // The unit is parsed from the combo box text by ParseDelayUnit. The same parser is
                // used for the start delay and the stop delay.
                ProjectTargetComputerTargetProcessTrigger.Start.WakeupTime.Unit = ParseDelayUnit(serviceProtocolComboBox.Text);

                ProjectTargetComputerTargetProcessTrigger.Start.WakeupTime.CPUThresholdSpecified = true;
                ProjectTargetComputerTargetProcessTrigger.Start.WakeupTime.CPUThreshold = Convert.ToDouble(limitNumeric.Value);


                if (ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.RecordingStartDelay == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.RecordingStartDelay = new ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelay();
                }
                ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.RecordingStartDelay.Value = Convert.ToDouble(serviceTimeoutNumeric.Value);
                ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.RecordingStartDelay.Unit = ParseDelayUnit(serviceTypeComboBox.Text);
                // Convert.ToInt32 on a decimal rounds to the nearest value, ties to even, while
                // the (int) casts used for the data limits truncate.
                ProjectTargetComputerTargetProcessTrigger.Start.Arming.MethodBased.CallstackStartEvent.NumberOfCalls = Convert.ToInt32(serviceIntervalNumeric.Value);




                if (ProjectTargetComputerTargetProcessTrigger.Stop == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Stop = new ProjectTargetComputerTargetProcessTriggerStop();
                }

                if (ProjectTargetComputerTargetProcessTrigger.Stop.Disarming == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Stop.Disarming = new ProjectTargetComputerTargetProcessTriggerStopDisarming();
                }
                // Stop disarming has its own enable flag, independent of the start arming flags.
                ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.Enabled = this.hintDelayCheckBox.Checked;



                if (ProjectTargetComputerTargetProcessTrigger.Stop.RecordingStopDelay == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Stop.RecordingStopDelay = new ProjectTargetComputerTargetProcessTriggerStopRecordingStopDelay();
                }
                ProjectTargetComputerTargetProcessTrigger.Stop.RecordingStopDelay.Value = Convert.ToDouble(iisTimeoutNumeric.Value);
                ProjectTargetComputerTargetProcessTrigger.Stop.RecordingStopDelay.Unit = ParseDelayUnit(iisBindingComboBox.Text);
                ProjectTargetComputerTargetProcessTrigger.Stop.RecordingStopDelay.Enabled = iisEnabledCheckBox.Checked;


                ProjectTargetComputerTargetProcessTrigger.Stop.RecordingStopDelay.CPUThresholdSpecified = true;
                ProjectTargetComputerTargetProcessTrigger.Stop.RecordingStopDelay.CPUThreshold = Convert.ToDouble(thresholdNumeric.Value);


                if (ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased = new ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBased();
                }

                if (ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent = new ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEvent();
                }

                if (ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack = new Callstack();
                }

                if (ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.Method == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.Method = new CallstackMethod();
                }
                ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.Method.Name = iisPhysicalPathTextBox.Text;


                if (ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod = new CallstackParentMethod();
                }
                ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod.Name = iisAppPoolTextBox.Text;
                ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod.Enabled = iisAutoStartCheckBox.Checked;
                ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.NumberOfReturns = Convert.ToInt32(iisPortNumeric.Value);


                if (ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation = new ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEventPostRecordingStopOperation();
                }


                if (ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation.ReactivateStartTrigger == null)
                {
                    ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation.ReactivateStartTrigger = new ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEventPostRecordingStopOperationReactivateStartTrigger();
                }
                ProjectTargetComputerTargetProcessTrigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation.ReactivateStartTrigger.IsCyclic = iisSecureCheckBox.Checked;



                // ExtraLines is only created when missing. No values are written to it here.
                if (ProjectTargetComputerTargetProcess.ExtraLines == null)
                {
                    ProjectTargetComputerTargetProcess.ExtraLines = new ProjectTargetComputerTargetProcessExtraLines();
                }


                if (ProjectTargetComputerTargetProcess.StartCommand == null)
                {
                    ProjectTargetComputerTargetProcess.StartCommand = new ProjectTargetComputerTargetProcessStartCommand();
                }
                ProjectTargetComputerTargetProcessStartCommand ProjectTargetComputerTargetProcessStartCommand = ProjectTargetComputerTargetProcess.StartCommand;
                // Location comes from the filePath field, not from a text box on the form.
                ProjectTargetComputerTargetProcessStartCommand.Location = filePath;
                ProjectTargetComputerTargetProcessStartCommand.WorkingDirectory = directoryTextBox.Text;
                ProjectTargetComputerTargetProcessStartCommand.Arguments = storagePathTextBox.Text;


                // StartArguments sits on the process and is separate from StartCommand.Arguments.
                // StartArgumentsEnabled above controls it.
                ProjectTargetComputerTargetProcess.StartArguments = fontNameTextBox.Text;
                ProjectTargetComputerTargetProcess.ApplicationPoolFilter = hostTextBox.Text;


                var x = ProjectTargetComputerTargetProcess;

                // The invariant culture keeps the decimal point fixed, so 1.5 is written as "1.5"
                // on every locale and never as "1,5".
                x.Count = toolStripCountNumeric.Value.ToString(CultureInfo.InvariantCulture);
                ProjectTargetComputerTargetProcessStartCommand.StartFromDesktopSpecified = true;
                ProjectTargetComputerTargetProcessStartCommand.StartFromDesktop = attachRadioButton.Checked;

                if (ProjectTargetComputerTargetProcess.CallbackAPI == null)
                {
                    ProjectTargetComputerTargetProcess.CallbackAPI = new ProjectTargetComputerTargetProcessCallbackAPI();
                }

                ProjectTargetComputerTargetProcessCallbackAPI ProjectTargetComputerTargetProcessCallbackAPI = ProjectTargetComputerTargetProcess.CallbackAPI;
                if (ProjectTargetComputerTargetProcessCallbackAPI.DllToBeCalled == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.DllToBeCalled = new ProjectTargetComputerTargetProcessCallbackAPIDllToBeCalled();
                }
                ProjectTargetComputerTargetProcessCallbackAPI.DllToBeCalled.DllName = routeHeaderValueTextBox.Text;

                if (ProjectTargetComputerTargetProcessCallbackAPI.TriggerFunctionCallbacks == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.TriggerFunctionCallbacks = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacks();
                }

                if (ProjectTargetComputerTargetProcessCallbackAPI.TriggerFunctionCallbacks.StartTriggerCallback == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.TriggerFunctionCallbacks.StartTriggerCallback = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallback();
                }
                ProjectTargetComputerTargetProcessCallbackAPI.TriggerFunctionCallbacks.StartTriggerCallback.Enabled = routeQueryRequiredCheckBox.Checked;


                if (ProjectTargetComputerTargetProcessCallbackAPI.TriggerFunctionCallbacks.StartTriggerCallback.Function == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.TriggerFunctionCallbacks.StartTriggerCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallbackFunction();
                }
                ProjectTargetComputerTargetProcessCallbackAPI.TriggerFunctionCallbacks.StartTriggerCallback.Function.Name = routeQueryNameTextBox.Text;


                if (ProjectTargetComputerTargetProcessCallbackAPI.TriggerFunctionCallbacks.StopTriggerCallback == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.TriggerFunctionCallbacks.StopTriggerCallback = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallback();
                }
                ProjectTargetComputerTargetProcessCallbackAPI.TriggerFunctionCallbacks.StopTriggerCallback.Enabled = routeQueryEnabledCheckBox.Checked;


                if (ProjectTargetComputerTargetProcessCallbackAPI.TriggerFunctionCallbacks.StopTriggerCallback.Function == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.TriggerFunctionCallbacks.StopTriggerCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallbackFunction();
                }
                ProjectTargetComputerTargetProcessCallbackAPI.TriggerFunctionCallbacks.StopTriggerCallback.Function.Name = routeQueryValueTextBox.Text;



                if (ProjectTargetComputerTargetProcessCallbackAPI.EnterLeaveCallbacks == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.EnterLeaveCallbacks = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacks();
                }

                if (ProjectTargetComputerTargetProcessCallbackAPI.EnterLeaveCallbacks.MethodEnterCallback == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.EnterLeaveCallbacks.MethodEnterCallback = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallback();
                }
                ProjectTargetComputerTargetProcessCallbackAPI.EnterLeaveCallbacks.MethodEnterCallback.Enabled = routeTargetSecureCheckBox.Checked;

                if (ProjectTargetComputerTargetProcessCallbackAPI.EnterLeaveCallbacks.MethodEnterCallback.Function == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.EnterLeaveCallbacks.MethodEnterCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallbackFunction();
                }

                ProjectTargetComputerTargetProcessCallbackAPI.EnterLeaveCallbacks.MethodEnterCallback.Function.Name = routeTargetHostTextBox.Text;


                if (ProjectTargetComputerTargetProcessCallbackAPI.EnterLeaveCallbacks.MethodLeaveCallback == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.EnterLeaveCallbacks.MethodLeaveCallback = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallback();
                }
                ProjectTargetComputerTargetProcessCallbackAPI.EnterLeaveCallbacks.MethodLeaveCallback.Enabled = routeTargetEnabledCheckBox.Checked;


                if (ProjectTargetComputerTargetProcessCallbackAPI.EnterLeaveCallbacks.MethodLeaveCallback.Function == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.EnterLeaveCallbacks.MethodLeaveCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallbackFunction();
                }

                ProjectTargetComputerTargetProcessCallbackAPI.EnterLeaveCallbacks.MethodLeaveCallback.Function.Name = routeTargetTextBox.Text;


                if (ProjectTargetComputerTargetProcessCallbackAPI.TraceFunctionCallbacks == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.TraceFunctionCallbacks = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacks();
                }

                if (ProjectTargetComputerTargetProcessCallbackAPI.TraceFunctionCallbacks.StartTraceCallback == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.TraceFunctionCallbacks.StartTraceCallback = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallback();
                }
                ProjectTargetComputerTargetProcessCallbackAPI.TraceFunctionCallbacks.StartTraceCallback.Enabled = routeMatchCheckBox.Checked;

                if (ProjectTargetComputerTargetProcessCallbackAPI.TraceFunctionCallbacks.StartTraceCallback.Function == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.TraceFunctionCallbacks.StartTraceCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallbackFunction();
                }

                ProjectTargetComputerTargetProcessCallbackAPI.TraceFunctionCallbacks.StartTraceCallback.Function.Name = routePathTextBox.Text;


                if (ProjectTargetComputerTargetProcessCallbackAPI.TraceFunctionCallbacks.StopTraceCallback == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.TraceFunctionCallbacks.StopTraceCallback = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallback();
                }
                ProjectTargetComputerTargetProcessCallbackAPI.TraceFunctionCallbacks.StopTraceCallback.Enabled = routeActiveCheckBox.Checked;


                if (ProjectTargetComputerTargetProcessCallbackAPI.TraceFunctionCallbacks.StopTraceCallback.Function == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.TraceFunctionCallbacks.StopTraceCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallbackFunction();
                }

                ProjectTargetComputerTargetProcessCallbackAPI.TraceFunctionCallbacks.StopTraceCallback.Function.Name = routeNameTextBox.Text;


                if (ProjectTargetComputerTargetProcessCallbackAPI.CallbackAPIParameters == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.CallbackAPIParameters = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters();
                }

                if (ProjectTargetComputerTargetProcessCallbackAPI.CallbackAPIParameters.AccessArguments == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.CallbackAPIParameters.AccessArguments = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessArguments();
                }
                // Same control as DataTraceFilter.List.Enabled above.
                ProjectTargetComputerTargetProcessCallbackAPI.CallbackAPIParameters.AccessArguments.Enabled = routeRewriteAnchoredCheckBox.Checked;



                if (ProjectTargetComputerTargetProcessCallbackAPI.CallbackAPIParameters.AccessReturnValue == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.CallbackAPIParameters.AccessReturnValue = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessReturnValue();
                }
                ProjectTargetComputerTargetProcessCallbackAPI.CallbackAPIParameters.AccessReturnValue.Enabled = routeRewriteEnabledCheckBox.Checked;

                if (ProjectTargetComputerTargetProcessCallbackAPI.CallbackAPIParameters.MaxTraceStringLength == null)
                {
                    ProjectTargetComputerTargetProcessCallbackAPI.CallbackAPIParameters.MaxTraceStringLength = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersMaxTraceStringLength();
                }
                {
                    long v;
                    // Parses the numeric control's Text rather than its Value, using long.TryParse
                    // with the current culture and integer style. Empty text, a fraction such as
                    // "12.5" or a group separator such as "1,000" fails to parse and falls back to
                    // 256.
                    bool success = long.TryParse(timeoutNumeric.Text, out v);
                    if (!success)
                    {
                        v = 256;
                    }
                    ProjectTargetComputerTargetProcessCallbackAPI.CallbackAPIParameters.MaxTraceStringLength.Value = v;


                    if (ProjectTargetComputerTargetProcess.Advanced == null)
                    {
                        ProjectTargetComputerTargetProcess.Advanced = new ProjectTargetComputerTargetProcessAdvanced();
                    }

                    if (ProjectTargetComputerTargetProcess.Advanced.FilterPermanent == null)
                    {
                        ProjectTargetComputerTargetProcess.Advanced.FilterPermanent = new ProjectTargetComputerTargetProcessAdvancedFilterPermanent();
                    }
                    ProjectTargetComputerTargetProcess.Advanced.FilterPermanent.IncludeTinyMethodsSpecified = true;
                    ProjectTargetComputerTargetProcess.Advanced.FilterPermanent.IncludeTinyMethods = confirmDeleteCheckBox.Checked;

                    if (ProjectTargetComputerTargetProcess.Advanced.AccessSnapshots == null)
                    {
                        ProjectTargetComputerTargetProcess.Advanced.AccessSnapshots = new ProjectTargetComputerTargetProcessAdvancedAccessSnapshots();
                    }

                    if (ProjectTargetComputerTargetProcess.Advanced.EnableJITCompilation == null)
                    {
                        ProjectTargetComputerTargetProcess.Advanced.EnableJITCompilation = new ProjectTargetComputerTargetProcessAdvancedEnableJITCompilation();
                    }

                    if (ProjectTargetComputerTargetProcess.Advanced.TraceUnmanagedCode == null)
                    {
                        ProjectTargetComputerTargetProcess.Advanced.TraceUnmanagedCode = new ProjectTargetComputerTargetProcessAdvancedTraceUnmanagedCode();
                    }

                    if (ProjectTargetComputerTargetProcess.Advanced.DisableInlining == null)
                    {
                        ProjectTargetComputerTargetProcess.Advanced.DisableInlining = new ProjectTargetComputerTargetProcessAdvancedDisableInlining();
                    }

                    if (ProjectTargetComputerTargetProcess.Advanced.RestrictToOneCpu == null)
                    {
                        ProjectTargetComputerTargetProcess.Advanced.RestrictToOneCpu = new ProjectTargetComputerTargetProcessAdvancedRestrictToOneCpu();
                    }

                    if (ProjectTargetComputerTargetProcess.Advanced.DisableThreadMonitoring == null)
                    {
                        ProjectTargetComputerTargetProcess.Advanced.DisableThreadMonitoring = new ProjectTargetComputerTargetProcessAdvancedDisableThreadMonitoring();
                    }
                    if (ProjectTargetComputerTargetProcess.Advanced.ThreadSuspendMonitoring == null)
                    {
                        ProjectTargetComputerTargetProcess.Advanced.ThreadSuspendMonitoring = new ProjectTargetComputerTargetProcessAdvancedThreadSuspendMonitoring();
                    }

                    // The Specified flag is set here, but Enabled is assigned later, after all the
                    // Advanced sub-objects exist.
                    ProjectTargetComputerTargetProcess.Advanced.ThreadSuspendMonitoring.EnabledSpecified = true;


                    if (ProjectTargetComputerTargetProcess.Advanced.UseCallbackReturnValue == null)
                    {
                        ProjectTargetComputerTargetProcess.Advanced.UseCallbackReturnValue = new ProjectTargetComputerTargetProcessAdvancedUseCallbackReturnValue();
                    }

                    if (ProjectTargetComputerTargetProcess.Advanced.ShowInternalInformation == null)
                    {
                        ProjectTargetComputerTargetProcess.Advanced.ShowInternalInformation = new ProjectTargetComputerTargetProcessAdvancedShowInternalInformation();
                    }
                    ProjectTargetComputerTargetProcess.Advanced.ShowInternalInformation.ShowFunctionMapperOverheadSpecified = true;
                    ProjectTargetComputerTargetProcess.Advanced.ShowInternalInformation.ShowFunctionMapperOverhead = encryptCredentialsCheckBox.Checked;

                    ProjectTargetComputerTargetProcess.Advanced.FilterPermanent.Enabled = compressOutputCheckBox.Checked;
                    ProjectTargetComputerTargetProcess.Advanced.AccessSnapshots.Enabled = alertOnWarningCheckBox.Checked;
                    ProjectTargetComputerTargetProcess.Advanced.EnableJITCompilation.Enabled = confirmCheckBox.Checked;
                    ProjectTargetComputerTargetProcess.Advanced.TraceUnmanagedCode.Enabled = captureReturnValuesCheckBox.Checked;
                    ProjectTargetComputerTargetProcess.Advanced.DisableInlining.Enabled = routeAuthEnabledCheckBox.Checked;


                    if (ProjectTargetComputerTargetProcess.Advanced.UsePreInstrumentedAssemblies == null)
                    {
                        ProjectTargetComputerTargetProcess.Advanced.UsePreInstrumentedAssemblies = new ProjectTargetComputerTargetProcessAdvancedUsePreInstrumentedAssemblies();
                    }

                    if (ProjectTargetComputerTargetProcess.Advanced.GeneratePreInstrumentedAssemblies == null)
                    {
                        ProjectTargetComputerTargetProcess.Advanced.GeneratePreInstrumentedAssemblies = new ProjectTargetComputerTargetProcessAdvancedGeneratePreInstrumentedAssemblies();
                    }

                    ProjectTargetComputerTargetProcess.Advanced.UsePreInstrumentedAssemblies.Enabled = alertSoundCheckBox.Checked;

                    ProjectTargetComputerTargetProcess.Advanced.GeneratePreInstrumentedAssemblies.Enabled = alertEmailCheckBox.Checked;


                    ProjectTargetComputerTargetProcess.Advanced.RestrictToOneCpu.Enabled = showProcessNamesCheckBox.Checked;
                    // The affinity is a bit mask with the single bit selected by the numeric. For
                    // example 3 gives 2^3 = 8, which is binary 1000. Math.Pow returns a double,
                    // and the cast to int truncates it.
                    ProjectTargetComputerTargetProcess.Advanced.RestrictToOneCpu.Affinity = (int)Math.Pow(2, (double)this.retryDelayNumeric.Value);
                    // The group-by checkbox overrides the computed mask with 0. This has to stay
                    // after the Math.Pow assignment, or the override would be overwritten.
                    if (groupByServiceCheckBox.Checked) { ProjectTargetComputerTargetProcess.Advanced.RestrictToOneCpu.Affinity = 0; }

                    ProjectTargetComputerTargetProcess.Advanced.ThreadSuspendMonitoring.Enabled = enableTracingCheckBox.Checked;
                    if (ProjectTargetComputerTargetProcess.Advanced.TraceGCDetails == null)
                    {
                        ProjectTargetComputerTargetProcess.Advanced.TraceGCDetails = new ProjectTargetComputerTargetProcessAdvancedTraceGCDetails();
                    }
                    ProjectTargetComputerTargetProcess.Advanced.TraceGCDetails.Enabled = autoRefreshCheckBox.Checked;
                    ProjectTargetComputerTargetProcess.Advanced.DisableThreadMonitoring.Enabled = logResponsesCheckBox.Checked;
                    ProjectTargetComputerTargetProcess.Advanced.UseCallbackReturnValue.Enabled = captureExceptionsCheckBox.Checked;

                    // The multiplication is done in decimal, and Convert.ToInt64 then rounds to
                    // the nearest whole number, ties to even. For example 1.5 MB gives 1,572,864
                    // bytes.
                    ProjectTargetComputerTargetProcess.Advanced.GlobalMemorySize = Convert.ToInt64(flushIntervalNumeric.Value * 1024 * 1024);

                    ProjectTargetComputerTargetProcess.Advanced.GetCrashedProcesses = new ProjectTargetComputerTargetProcessAdvancedGetCrashedProcesses { Enabled = alertOnErrorCheckBox.Checked, EnabledSpecified = true };


                    ProjectTargetComputerTargetProcess.Advanced.UserTrace = new ProjectTargetComputerTargetProcessAdvancedUserTrace { Enabled = showTooltipsCheckBox.Checked, EnabledSpecified = true };

                    // Replaces WriteSyncPoints with a new object. This is why the interval is
                    // copied back from CurrentProject below.
                    ProjectTargetComputerTargetProcess.Advanced.WriteSyncPoints = new ProjectTargetComputerTargetProcessAdvancedWriteSyncPoints { Enabled = captureSqlCheckBox.Checked, EnabledSpecified = true };


                    // The threshold goes through a cast to long first, so a fraction is dropped:
                    // 2.7 becomes 2.0. Enabled comes from showThreadIdsCheckBox, the same control
                    // that enables the CPU trace filter list.
                    ProjectTargetComputerTargetProcess.Advanced.RecordCPUTimes = new ProjectTargetComputerTargetProcessAdvancedRecordCPUTimes { Enabled = this.showThreadIdsCheckBox.Checked, TypeSpecified = true, Type = (int)(summaryOptionRadioButton.Checked ? ProjectTargetComputerTargetProcessAdvancedRecordCPUTimesType.@class : ProjectTargetComputerTargetProcessAdvancedRecordCPUTimesType.method), EnabledSpecified = true, Threshold = (double)(long)bufferCountNumeric.Value, ThresholdSpecified = true };

                    ProjectTargetComputerTargetProcess.Advanced.WriteSyncPoints.SyncPointIntervalInBytesSpecified = true;
                    // SyncPointIntervalInBytes is not taken from the form. It is carried over from
                    // CurrentProject's first target process. A null anywhere on that path, or an
                    // empty array, throws inside the try and is swallowed, which leaves the value
                    // already held by the new WriteSyncPoints object.
                    try
                    {
                        if(this.CurrentProject != null)
                        ProjectTargetComputerTargetProcess.Advanced.WriteSyncPoints.SyncPointIntervalInBytes = this.CurrentProject.TargetComputer[0].TargetProcess[0].Advanced.WriteSyncPoints.SyncPointIntervalInBytes;
                    }
                    catch {

                    }
                    // Runs after Arguments was set from storagePathTextBox, so it reworks the
                    // user's text. Spaces are trimmed, then every leading and trailing double
                    // quote, then spaces again, and the result is wrapped in one pair of quotes.
                    // For example `  "a b" ` becomes `"a b"` and `""x""` becomes `"x"`. Quotes
                    // inside the text are kept.
                    if (quoteArguments)
                    {
                        ProjectTargetComputerTargetProcessStartCommand.Arguments = ProjectTargetComputerTargetProcessStartCommand.Arguments.Trim(' ');
                        ProjectTargetComputerTargetProcessStartCommand.Arguments = ProjectTargetComputerTargetProcessStartCommand.Arguments.Trim('"');
                        ProjectTargetComputerTargetProcessStartCommand.Arguments = ProjectTargetComputerTargetProcessStartCommand.Arguments.Trim(' ');

                        ProjectTargetComputerTargetProcessStartCommand.Arguments = "\"" + ProjectTargetComputerTargetProcessStartCommand.Arguments + "\"";
                    }
                }



            }
            catch (Exception ex)
            {
                // The exception is shown to the user through MainForm. The method then returns
                // normally, so callers cannot tell that the apply failed.
                MainForm.ReportError(ex);
                LogError("REVIEW IME!! CHECK ENCODING!!!", new object[] { });
            }
        }

    }






}
