/*
 * Copies the form's control values into the first target process of a project configuration
 * object, one settings section at a time. ApplyConfiguration walks the configuration tree in a
 * fixed order: target computer, trace buffer, thread tracing, filter lists, system events,
 * performance counters, user marks, start and stop triggers, start command, callback API and
 * advanced options. Sub-objects that are missing are created on the way so that every assignment
 * has a target, while some sections are replaced with new objects on each call. An exception stops
 * the walk where it happens and is reported through MainForm.ReportError, and the sections already
 * written stay as they are.
 */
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
        /// Writes the form's values into configuration in place and returns nothing. Most sections
        /// are reused if they already exist, so any field this method does not assign keeps its
        /// earlier value. Some lists and objects (BlackboxFilter, the performance counter and user
        /// marks lists, GetCrashedProcesses, UserTrace, WriteSyncPoints, RecordCPUTimes) are built
        /// anew on each call, so anything they held before is discarded.
        /// </summary>
        private void ApplyConfiguration(ConfigurationXPT configuration)
        {
            // This try covers the whole method, so a failure at any step skips every later section
            // but keeps the earlier assignments on configuration.
            try
            {

                // With no Project there is nothing to write into, so the method returns without
                // touching configuration and without reporting anything.
                if (configuration.Project == null)
                {
                    return;
                }
                // Only element 0 of TargetComputer is written. A null or empty array throws here,
                // and the outer catch reports it before any value has been changed.
                configuration.Project.TargetComputer[0].Name = exportPathTextBox.Text;
                configuration.Project.TargetComputer[0].Password = reportPathTextBox.Text;
                configuration.Project.TargetComputer[0].PasswordEnabled = autoStartCheckBox.Checked;
                // Each ...Specified flag in this method is set to true together with its value,
                // which marks the optional value as present, even when the value is false or zero.
                configuration.Project.TargetComputer[0].PasswordEnabledSpecified = true;


                // Only the first target process is configured. Any further entries in the array
                // are left exactly as they were.
                ProjectTargetComputerTargetProcess[] targetProcess = configuration.Project.TargetComputer[0].TargetProcess;
                ProjectTargetComputerTargetProcess process = targetProcess[0];

                process.Name = nameTextBox.Text;
                process.Enabled = defaultCheckBox.Checked;
                process.StartArgumentsEnabled = enableSamplingCheckBox.Checked;



                // This is the pattern used through the rest of the method: a missing section is
                // created, and an existing one is reused so that its unassigned fields survive.
                if (process.TraceBuffer == null)
                {
                    process.TraceBuffer = new ProjectTargetComputerTargetProcessTraceBuffer();
                }
                ProjectTargetComputerTargetProcessTraceBuffer traceBuffer = process.TraceBuffer;
                // The checkbox maps to the enum's underlying value 1 when checked and 0 when not.
                // Which named members those numbers stand for is fixed by the enum declaration.
                traceBuffer.Kind = (ProjectTargetComputerTargetProcessTraceBufferKind)(this.alertPopupCheckBox.Checked ? 1 : 0);
                traceBuffer.AutoSaveToDiskSpecified = true;
                traceBuffer.AutoSaveToDisk =fullModeRadioButton.Checked;
                traceBuffer.AutoSaveMaxSizeSpecified = true;
                // The numeric value is in megabytes and is stored in bytes. For example, 100 gives
                // 100 * 1024 * 1024 = 104,857,600. The explicit cast to long drops any fractional
                // part of the decimal before the multiplication.
                traceBuffer.AutoSaveMaxSize = (long)maxDepthNumeric.Value * 1024L * 1024L;
                traceBuffer.AutoSaveCacheSizeSpecified = true;
                // Converted from megabytes to bytes in the same way. This value can later become
                // the buffer Limit when alertOnErrorCheckBox is checked.
                traceBuffer.AutoSaveCacheSize = (long)maxEntriesNumeric.Value * 1024L * 1024L;
                traceBuffer.OutputStorageDirectoryEnabled = includeStackTracesCheckBox.Checked;
                traceBuffer.OutputStorageDirectory = userNameTextBox.Text;
                traceBuffer.OutputStorageDirectoryEnabledSpecified = true;
                traceBuffer.AutoSaveMaxNumberOfFilesSpecified = true;
                // The explicit decimal-to-long cast truncates toward zero, so 4.9 would be stored
                // as 4.
                traceBuffer.AutoSaveMaxNumberOfFiles = (long)portNumeric.Value;
                // Convert.ToInt64 on a decimal rounds to the nearest whole number, with ties going
                // to the even number, so 2.5 becomes 2 and 3.5 becomes 4. The result is read as
                // megabytes.
                long traceBufferSize = Convert.ToInt64(this.sampleRateNumeric.Value);
                // The value returned by MemoryLimits.AlignBufferSize is also taken as megabytes
                // and scaled to bytes. For example, if it returns 64, the limit becomes 67,108,864
                // bytes.
                long realTraceBufferSize = 1024L * 1024L * (long)MemoryLimits.AlignBufferSize((decimal)traceBufferSize);

                traceBuffer.Limit = realTraceBufferSize;




                // This override has to run after Limit and AutoSaveToDisk are first set, or it
                // would be overwritten. When checked, the buffer limit equals the auto-save cache
                // size and saving to disk is forced on, whatever fullModeRadioButton says. The
                // same checkbox also drives GetCrashedProcesses further down.
                if(alertOnErrorCheckBox.Checked)
                {
                    traceBuffer.Limit = traceBuffer.AutoSaveCacheSize;
                    traceBuffer.AutoSaveToDisk = true;
                }

                // The check compares the unconverted megabyte figure from the numeric against
                // 1,048,576. An input of 2,000,000 throws with the value 1024 in the message. The
                // trace buffer fields above are already written when this happens, and every later
                // section is skipped.
                long minBufferSize = 1024L * 1024L;
                if (traceBufferSize > minBufferSize)
                {
                    throw new Exception(String.Format("Invalid trace buffer size. The maximum trace buffer size must be less equal {0} GB", minBufferSize / 1024L));
                }


                if (process.ThreadTracing == null)
                {
                    process.ThreadTracing = new ProjectTargetComputerTargetProcessThreadTracing();
                }
                ProjectTargetComputerTargetProcessThreadTracing threadTracing = process.ThreadTracing;
                // The kind is chosen by precedence: verboseLoggingCheckBox gives inclusive,
                // otherwise showTimestampsCheckBox gives exclusive, and with neither checked the
                // kind is complete.
                if (verboseLoggingCheckBox.Checked)
                {
                    threadTracing.Kind = ProjectTargetComputerTargetProcessThreadTracingKind.inclusive;
                }
                else
                {
                    threadTracing.Kind = showTimestampsCheckBox.Checked ? ProjectTargetComputerTargetProcessThreadTracingKind.exclusive : ProjectTargetComputerTargetProcessThreadTracingKind.complete;
                }


                if (process.Filter == null)
                {
                    process.Filter = new ProjectTargetComputerTargetProcessFilter();
                }

                ProjectTargetComputerTargetProcessFilter filter = process.Filter
                ;
                if (filter.List == null)
                {
                    filter.List = new ProjectTargetComputerTargetProcessFilterList();
                }
                // The filter entries come from the FilterEditor controls further below. Here only
                // the list's switches are taken from checkboxes.
                filter.List.Enabled = routeEnabledCheckBox.Checked;
                filter.List.IncludeExceptions = dailyRotationCheckBox.Checked;
                filter.List.IncludeExceptionsSpecified = true;


                // The stored flag is the inverse of the checkbox: checked means system internals
                // are not traced. The blackbox list's Enabled value is later derived from this
                // field.
                filter.TraceSystemInternals = !strikeoutCheckBox.Checked;
                filter.TraceSystemInternalsSpecified = true;


                // Entries is copied into an ArrayList so it can be indexed. ArrayList.AddRange
                // throws ArgumentNullException if Entries is null, and the cast throws
                // InvalidCastException if the control is not a FilterEditor. Either exception ends
                // the method through the outer catch.
                ArrayList filterEntries = new ArrayList();
                filterEntries.AddRange(((FilterEditor)primaryColorSpinner).Entries);
                // A new array sized to the current entry count replaces the previous list, so
                // entries removed in the editor do not remain in the configuration.
                filter.List.ListEntry = new ListEntry[filterEntries.Count];


                for (int i = 0; i < filterEntries.Count; i++)
                {
                    // The as cast yields null for an element that is not a FilterEntry, and
                    // reading item.Value then throws NullReferenceException, which the outer catch
                    // handles. Entries keep their editor order because index i is used on both
                    // sides.
                    FilterEntry item = filterEntries[i] as FilterEntry;
                    ListEntry ce = new ListEntry()
                    {
                        Value = item.Value,
                        Included = item.IsIncluded,
                        Excluded = item.IsExcluded,
                    };
                    filter.List.ListEntry[i] = ce;

                }


                if (process.DataTraceFilter == null)
                {
                    process.DataTraceFilter = new ProjectTargetComputerTargetProcessDataTraceFilter();
                }

                ProjectTargetComputerTargetProcessDataTraceFilter dataTraceFilter = process.DataTraceFilter;
                if (dataTraceFilter.List == null)
                {
                    dataTraceFilter.List = new ProjectTargetComputerTargetProcessDataTraceFilterList();
                }
                // The same routeRewriteAnchoredCheckBox also sets
                // CallbackAPIParameters.AccessArguments.Enabled later in this method, so after a
                // call both settings always hold the same value.
                dataTraceFilter.List.Enabled = routeRewriteAnchoredCheckBox.Checked;
                dataTraceFilter.List.IncludeExceptionsSpecified = true;
                dataTraceFilter.List.IncludeExceptions = logRequestsCheckBox.Checked;


                // The filterEntries variable is reassigned to a new ArrayList rather than cleared,
                // so the entries of each filter editor stay separate.
                filterEntries = new ArrayList();
                filterEntries.AddRange(((FilterEditor)secondaryColorSpinner).Entries);
                dataTraceFilter.List.ListEntry = new ListEntry[filterEntries.Count];


                for (int i = 0; i < filterEntries.Count; i++)
                {
                    FilterEntry item = filterEntries[i] as FilterEntry;
                    ListEntry ce = new ListEntry()
                    {
                        Value = item.Value,
                        Included = item.IsIncluded,
                        Excluded = item.IsExcluded,
                    };
                    dataTraceFilter.List.ListEntry[i] = ce;
                }



                if (process.CPUTraceFilter == null)
                {
                    process.CPUTraceFilter = new ProjectTargetComputerTargetProcessCPUTraceFilter();
                }

                ProjectTargetComputerTargetProcessCPUTraceFilter cpuTraceFilter = process.CPUTraceFilter;
                if (cpuTraceFilter.List == null)
                {
                    cpuTraceFilter.List = new ProjectTargetComputerTargetProcessCPUTraceFilterList();
                }

                // Unlike the general and data filters, this list gets no IncludeExceptions value.
                // The same showThreadIdsCheckBox also sets RecordCPUTimes.Enabled in the advanced
                // section.
                cpuTraceFilter.List.Enabled = this.showThreadIdsCheckBox.Checked;

                filterEntries = new ArrayList();
                filterEntries.AddRange(((FilterEditor)accentColorSpinner).Entries);
                cpuTraceFilter.List.ListEntry = new ListEntry[filterEntries.Count];
                for (int i = 0; i < filterEntries.Count; i++)
                {
                    FilterEntry item = filterEntries[i] as FilterEntry;
                    ListEntry ce = new ListEntry()
                    {
                        Value = item.Value,
                        Included = item.IsIncluded,
                        Excluded = item.IsExcluded,
                    };
                    cpuTraceFilter.List.ListEntry[i] = ce;
                }




                // This creates the Advanced section early because the system event settings live
                // under it. The advanced block near the end then reuses the same object.
                if (process.Advanced == null)
                {
                    process.Advanced = new ProjectTargetComputerTargetProcessAdvanced();
                }
                if (process.Advanced.SystemEvents == null)
                {
                    process.Advanced.SystemEvents = new ProjectTargetComputerTargetProcessAdvancedSystemEvents();
                }
                // Checked maps to the all recording mode and unchecked to asyncWithDispatch. The
                // enum is stored as its int value because the target property is typed as int.
                process.Advanced.SystemEvents.RecordAsyncOperations = (int)(this.profileAutoSaveCheckBox.Checked == true ? ProjectTargetComputerTargetProcessAdvancedSystemEventsIORecordingMode.all : ProjectTargetComputerTargetProcessAdvancedSystemEventsIORecordingMode.asyncWithDispatch);
                process.Advanced.SystemEvents.RecordAsyncOperationsSpecified = true;

                {
                    process.Advanced.SystemEvents.RecordFileIOSpecified = true;
                    process.Advanced.SystemEvents.RecordFileIO = showHiddenCheckBox.Checked;
                }

                {
                    process.Advanced.SystemEvents.RecordNetworkSpecified = true;
                    process.Advanced.SystemEvents.RecordNetwork = compactRowsCheckBox.Checked;
                }

                {
                    process.Advanced.SystemEvents.RecordRegistrySpecified = true;
                    process.Advanced.SystemEvents.RecordRegistry = useDarkThemeCheckBox.Checked;
                }

                process.Advanced.SystemEvents.RecordDebugOutputSpecified = true;
                process.Advanced.SystemEvents.RecordDebugOutput = expandAllCheckBox.Checked;

                process.Advanced.SystemEvents.CaptureFileIOWithDataSpecified = true;
                process.Advanced.SystemEvents.CaptureNetworkWithDataSpecified = true;
                process.Advanced.SystemEvents.CaptureRegistryWithDataSpecified = true;

                // These three checkboxes choose whether payload data is captured for file, network
                // and registry events. The matching size limits follow.
                process.Advanced.SystemEvents.CaptureFileIOWithData = this.mappingCaseSensitiveCheckBox.Checked;
                process.Advanced.SystemEvents.CaptureNetworkWithData = mappingInvertCheckBox.Checked;
                process.Advanced.SystemEvents.CaptureRegistryWithData = mappingRegexCheckBox.Checked;
                // The explicit decimal-to-int cast truncates toward zero, so 2.9 becomes 2. This
                // differs from the Convert.ToInt32 calls in the trigger section, which round
                // instead.
                process.Advanced.SystemEvents.FileIODataLimit = (int)mappingHeightNumeric.Value;
                process.Advanced.SystemEvents.NetworkDataLimit = (int)mappingWidthNumeric.Value;
                process.Advanced.SystemEvents.RegistryDataLimit = (int)mappingOffsetNumeric.Value;
                process.Advanced.SystemEvents.FileIODataLimitSpecified = true;
                process.Advanced.SystemEvents.RegistryDataLimitSpecified = true;
                process.Advanced.SystemEvents.NetworkDataLimitSpecified = true;


                if (process.ThreadFilter == null)
                {
                    process.ThreadFilter = new ProjectTargetComputerTargetProcessThreadFilter();
                }

                ProjectTargetComputerTargetProcessThreadFilter threadFilter = process.ThreadFilter;
                if (threadFilter.List == null)
                {
                    threadFilter.List = new ProjectTargetComputerTargetProcessThreadFilterList();
                }
                threadFilter.List.Enabled = minimizeToTrayCheckBox.Checked;

                filterEntries = new ArrayList();
                // The thread filter reads its entries from the severityTable control, which must
                // be a FilterEditor, and otherwise follows the same copy pattern as the other
                // filter lists.
                filterEntries.AddRange(((FilterEditor)severityTable).Entries);

                threadFilter.List.ListEntry = new ListEntry[filterEntries.Count];


                for (int i = 0; i < filterEntries.Count; i++)
                {
                    FilterEntry item = filterEntries[i] as FilterEntry;
                    ListEntry ce = new ListEntry()
                    {
                        Value = item.Value,
                        Included = item.IsIncluded,
                        Excluded = item.IsExcluded,
                    };
                    threadFilter.List.ListEntry[i] = ce;
                }


                filterEntries = new ArrayList();
                filterEntries.AddRange(((FilterEditor)fontSetting).Entries);
                // Unlike the other filters, BlackboxFilter is replaced by a new object on each
                // call, with an entry array sized up front. Any blackbox settings not reassigned
                // below are therefore lost.
                process.BlackboxFilter = new ProjectTargetComputerTargetProcessBlackboxFilter() { List = new ProjectTargetComputerTargetProcessBlackboxFilterList { ListEntry = new Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ListEntry[filterEntries.Count] } };

                try
                {
                    // Because TraceSystemInternals was set to the inverse of strikeoutCheckBox,
                    // this makes the list enabled exactly when strikeoutCheckBox is checked.
                    // Process.Filter was created above if it was missing, so the property access
                    // has an object to read.
                    process.BlackboxFilter.List.Enabled = !process.Filter.TraceSystemInternals;

                    process.BlackboxFilter.List.IncludeExceptions = captureArgumentsCheckBox.Checked;
                    process.BlackboxFilter.List.IncludeExceptionsSpecified = true;
                }
                catch { }
                for (int i = 0; i < filterEntries.Count; i++)
                {
                    FilterEntry item = filterEntries[i] as FilterEntry;
                    // Blackbox entries also carry their Group, converted to int with
                    // GroupSpecified set. The other four filter lists copy only Value, Included
                    // and Excluded.
                    ListEntry ce = new ListEntry()
                    {
                        Value = item.Value,
                        Included = item.IsIncluded,
                        Excluded = item.IsExcluded,
                        Group = (int)item.Group,
                        GroupSpecified = true
                    };
                    process.BlackboxFilter.List.ListEntry[i] = ce;
                }

                process.BlackboxFilter.FocusMyCodeEnabledSpecified = true;
                // FocusMyCodeEnabled follows the custom profile radio button, and the focus text
                // comes from the description box even when that option is off.
                process.BlackboxFilter.FocusMyCodeEnabled = profileCustomRadioButton.Checked;
                process.BlackboxFilter.FocusMyCode = profileDescriptionTextBox.Text;


                if (process.PerformanceCounter == null)
                {
                    process.PerformanceCounter = new ProjectTargetComputerTargetProcessPerformanceCounter();
                }

                ProjectTargetComputerTargetProcessPerformanceCounter performanceCounter = process.PerformanceCounter;
                // The counter list is rebuilt from columnsViewModel.Counters on each call. The
                // array length equals the collection's Count, and cEntry fills it in enumeration
                // order.
                performanceCounter.List = new ProjectTargetComputerTargetProcessPerformanceCounterList { PerformanceCounterEntry = new PerformanceCounterEntry[columnsViewModel.Counters.Count] };


                int cEntry = 0;
                foreach (var e in columnsViewModel.Counters)
                {
                    var entry = new PerformanceCounterEntry();
                    performanceCounter.List.PerformanceCounterEntry[cEntry] = entry;
                    entry.IsEnabled = e.IsEnabled;
                    entry.Path = e.Path;

                    cEntry++;
                }

                // The counter list is always enabled here. Only the individual entries carry their
                // own IsEnabled flags.
                performanceCounter.List.Enabled = true;
                // The refresh rate is stored as a double taken directly from the decimal numeric,
                // with no unit conversion.
                performanceCounter.List.RefreshRate = (double)mappingPriorityNumeric.Value;


                if (process.UserMarksDataProvider == null)
                {
                    process.UserMarksDataProvider = new ProjectTargetComputerTargetProcessUserMarksDataProvider();
                }

                ProjectTargetComputerTargetProcessUserMarksDataProvider userMarksDataProvider = process.UserMarksDataProvider;
                // The list is first created with an empty entry array, which two lines below is
                // replaced by the entries of the list returned by ProjectCloner.Clone for
                // ProviderSource.UserMarks.
                userMarksDataProvider.List = new ProjectTargetComputerTargetProcessUserMarksDataProviderList { UserMarksDataProviderEntry = new UserMarksDataProviderEntry[0] };
                userMarksDataProvider.List.Enabled = mappingEnabledCheckBox.Checked;
                // The result of Clone is cast to the list type before its entries are taken. The
                // user marks therefore come from ProviderSource.UserMarks and not from any control
                // on this form.
                userMarksDataProvider.List.UserMarksDataProviderEntry = ((ProjectTargetComputerTargetProcessUserMarksDataProviderList)ProjectCloner.Clone<ProjectTargetComputerTargetProcessUserMarksDataProviderList>(ProviderSource.UserMarks)).UserMarksDataProviderEntry;






                if (process.Trigger == null)
                {
                    process.Trigger = new ProjectTargetComputerTargetProcessTrigger();
                }

                ProjectTargetComputerTargetProcessTrigger trigger = process.Trigger;
                if (trigger.Start == null)
                {
                    trigger.Start = new ProjectTargetComputerTargetProcessTriggerStart();
                }


                // The start trigger chain (Arming, MethodBased, CallstackStartEvent, Callstack,
                // Method, ParentMethod) is created level by level. Each step depends on the one
                // before it being non-null.
                if (trigger.Start.Arming == null)
                {
                    trigger.Start.Arming = new ProjectTargetComputerTargetProcessTriggerStartArming();
                }
                trigger.Start.Arming.Immediate = hintOptionEnabledCheckBox.Checked;


                if (trigger.Start.Arming.MethodBased == null)
                {
                    trigger.Start.Arming.MethodBased = new ProjectTargetComputerTargetProcessTriggerStartArmingMethodBased();
                }

                trigger.Start.Arming.MethodBased.Enabled = hintShowCheckBox.Checked;

                if (trigger.Start.Arming.MethodBased.CallstackStartEvent == null)
                {
                    trigger.Start.Arming.MethodBased.CallstackStartEvent = new ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEvent();
                }


                if (trigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack == null)
                {
                    trigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack = new Callstack();
                }

                if (trigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.Method == null)
                {
                    trigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.Method = new CallstackMethod();
                }
                trigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.Method.Name = serviceUrlTextBox.Text;

                if (trigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.ParentMethod == null)
                {
                    trigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.ParentMethod = new CallstackParentMethod();
                }
                trigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.ParentMethod.Name = serviceNameTextBox.Text;
                trigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.ParentMethod.Enabled = serviceEnabledCheckBox.Checked;

                if (trigger.Start.WakeupTime == null)
                {
                    trigger.Start.WakeupTime = new ProjectTargetComputerTargetProcessTriggerStartWakeupTime();
                }

                // The wakeup time value is numeric and its unit is a separate field.
                // ParseDelayUnit turns the combo box text into that unit.
                trigger.Start.WakeupTime.Value = Convert.ToDouble(serviceRetriesNumeric.Value);
                trigger.Start.WakeupTime.Unit = ParseDelayUnit(serviceProtocolComboBox.Text);

                trigger.Start.WakeupTime.CPUThresholdSpecified = true;
                trigger.Start.WakeupTime.CPUThreshold = Convert.ToDouble(limitNumeric.Value);


                if (trigger.Start.Arming.MethodBased.CallstackStartEvent.RecordingStartDelay == null)
                {
                    trigger.Start.Arming.MethodBased.CallstackStartEvent.RecordingStartDelay = new ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelay();
                }
                trigger.Start.Arming.MethodBased.CallstackStartEvent.RecordingStartDelay.Value = Convert.ToDouble(serviceTimeoutNumeric.Value);
                trigger.Start.Arming.MethodBased.CallstackStartEvent.RecordingStartDelay.Unit = ParseDelayUnit(serviceTypeComboBox.Text);
                // Convert.ToInt32 rounds to the nearest whole number, with ties going to the even
                // number, so 2.5 calls becomes 2 and 3.5 becomes 4.
                trigger.Start.Arming.MethodBased.CallstackStartEvent.NumberOfCalls = Convert.ToInt32(serviceIntervalNumeric.Value);




                if (trigger.Stop == null)
                {
                    trigger.Stop = new ProjectTargetComputerTargetProcessTriggerStop();
                }

                if (trigger.Stop.Disarming == null)
                {
                    trigger.Stop.Disarming = new ProjectTargetComputerTargetProcessTriggerStopDisarming();
                }
                // Disarming must exist before the stop delay block and the MethodBased chain
                // below. Both of those attach to trigger.Stop, and the MethodBased chain sits
                // under Disarming.
                trigger.Stop.Disarming.Enabled = this.hintDelayCheckBox.Checked;



                if (trigger.Stop.RecordingStopDelay == null)
                {
                    trigger.Stop.RecordingStopDelay = new ProjectTargetComputerTargetProcessTriggerStopRecordingStopDelay();
                }
                // The stop delay follows the same value-plus-unit scheme as the start delay, with
                // its own enabled flag and CPU threshold.
                trigger.Stop.RecordingStopDelay.Value = Convert.ToDouble(iisTimeoutNumeric.Value);
                trigger.Stop.RecordingStopDelay.Unit = ParseDelayUnit(iisBindingComboBox.Text);
                trigger.Stop.RecordingStopDelay.Enabled = iisEnabledCheckBox.Checked;


                trigger.Stop.RecordingStopDelay.CPUThresholdSpecified = true;
                trigger.Stop.RecordingStopDelay.CPUThreshold = Convert.ToDouble(thresholdNumeric.Value);


                if (trigger.Stop.Disarming.MethodBased == null)
                {
                    trigger.Stop.Disarming.MethodBased = new ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBased();
                }

                if (trigger.Stop.Disarming.MethodBased.CallstackStopEvent == null)
                {
                    trigger.Stop.Disarming.MethodBased.CallstackStopEvent = new ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEvent();
                }

                if (trigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack == null)
                {
                    trigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack = new Callstack();
                }

                if (trigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.Method == null)
                {
                    trigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.Method = new CallstackMethod();
                }
                trigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.Method.Name = iisPhysicalPathTextBox.Text;


                if (trigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod == null)
                {
                    trigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod = new CallstackParentMethod();
                }
                trigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod.Name = iisAppPoolTextBox.Text;
                trigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod.Enabled = iisAutoStartCheckBox.Checked;
                // The number of returns is rounded by Convert.ToInt32 in the same way as
                // NumberOfCalls in the start trigger.
                trigger.Stop.Disarming.MethodBased.CallstackStopEvent.NumberOfReturns = Convert.ToInt32(iisPortNumeric.Value);


                if (trigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation == null)
                {
                    trigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation = new ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEventPostRecordingStopOperation();
                }


                if (trigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation.ReactivateStartTrigger == null)
                {
                    trigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation.ReactivateStartTrigger = new ProjectTargetComputerTargetProcessTriggerStopDisarmingMethodBasedCallstackStopEventPostRecordingStopOperationReactivateStartTrigger();
                }
                // IsCyclic is the only field written under PostRecordingStopOperation. The two
                // objects above are created just so this assignment has a target.
                trigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation.ReactivateStartTrigger.IsCyclic = iisSecureCheckBox.Checked;



                // ExtraLines is only ensured to exist, and none of its fields are assigned here.
                if (process.ExtraLines == null)
                {
                    process.ExtraLines = new ProjectTargetComputerTargetProcessExtraLines();
                }


                if (process.StartCommand == null)
                {
                    process.StartCommand = new ProjectTargetComputerTargetProcessStartCommand();
                }
                ProjectTargetComputerTargetProcessStartCommand startCommand = process.StartCommand;
                // The start location comes from the filePath field, not from a text box. Arguments
                // may be rewritten again at the end of the method when quoteArguments is set.
                startCommand.Location = filePath;
                startCommand.WorkingDirectory = directoryTextBox.Text;
                startCommand.Arguments = storagePathTextBox.Text;


                process.StartArguments = fontNameTextBox.Text;
                process.ApplicationPoolFilter = hostTextBox.Text;


                // Formatting with the invariant culture writes the decimal with a period as
                // separator whatever the UI locale is, so 2.5 is stored as "2.5" and never as
                // "2,5".
                process.Count = toolStripCountNumeric.Value.ToString(CultureInfo.InvariantCulture);
                startCommand.StartFromDesktopSpecified = true;
                startCommand.StartFromDesktop = attachRadioButton.Checked;

                if (process.CallbackAPI == null)
                {
                    process.CallbackAPI = new ProjectTargetComputerTargetProcessCallbackAPI();
                }

                // Each callback below has an Enabled flag and a Function whose Name is taken from
                // a text box. Every level of that chain is created before it is written.
                ProjectTargetComputerTargetProcessCallbackAPI callbackApi = process.CallbackAPI;
                if (callbackApi.DllToBeCalled == null)
                {
                    callbackApi.DllToBeCalled = new ProjectTargetComputerTargetProcessCallbackAPIDllToBeCalled();
                }
                callbackApi.DllToBeCalled.DllName = routeHeaderValueTextBox.Text;

                if (callbackApi.TriggerFunctionCallbacks == null)
                {
                    callbackApi.TriggerFunctionCallbacks = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacks();
                }

                if (callbackApi.TriggerFunctionCallbacks.StartTriggerCallback == null)
                {
                    callbackApi.TriggerFunctionCallbacks.StartTriggerCallback = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallback();
                }
                callbackApi.TriggerFunctionCallbacks.StartTriggerCallback.Enabled = routeQueryRequiredCheckBox.Checked;


                if (callbackApi.TriggerFunctionCallbacks.StartTriggerCallback.Function == null)
                {
                    callbackApi.TriggerFunctionCallbacks.StartTriggerCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallbackFunction();
                }
                callbackApi.TriggerFunctionCallbacks.StartTriggerCallback.Function.Name = routeQueryNameTextBox.Text;


                if (callbackApi.TriggerFunctionCallbacks.StopTriggerCallback == null)
                {
                    callbackApi.TriggerFunctionCallbacks.StopTriggerCallback = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallback();
                }
                callbackApi.TriggerFunctionCallbacks.StopTriggerCallback.Enabled = routeQueryEnabledCheckBox.Checked;


                if (callbackApi.TriggerFunctionCallbacks.StopTriggerCallback.Function == null)
                {
                    callbackApi.TriggerFunctionCallbacks.StopTriggerCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallbackFunction();
                }
                callbackApi.TriggerFunctionCallbacks.StopTriggerCallback.Function.Name = routeQueryValueTextBox.Text;



                if (callbackApi.EnterLeaveCallbacks == null)
                {
                    callbackApi.EnterLeaveCallbacks = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacks();
                }

                if (callbackApi.EnterLeaveCallbacks.MethodEnterCallback == null)
                {
                    callbackApi.EnterLeaveCallbacks.MethodEnterCallback = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallback();
                }
                callbackApi.EnterLeaveCallbacks.MethodEnterCallback.Enabled = routeTargetSecureCheckBox.Checked;

                if (callbackApi.EnterLeaveCallbacks.MethodEnterCallback.Function == null)
                {
                    callbackApi.EnterLeaveCallbacks.MethodEnterCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallbackFunction();
                }

                callbackApi.EnterLeaveCallbacks.MethodEnterCallback.Function.Name = routeTargetHostTextBox.Text;


                if (callbackApi.EnterLeaveCallbacks.MethodLeaveCallback == null)
                {
                    callbackApi.EnterLeaveCallbacks.MethodLeaveCallback = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallback();
                }
                callbackApi.EnterLeaveCallbacks.MethodLeaveCallback.Enabled = routeTargetEnabledCheckBox.Checked;


                if (callbackApi.EnterLeaveCallbacks.MethodLeaveCallback.Function == null)
                {
                    callbackApi.EnterLeaveCallbacks.MethodLeaveCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallbackFunction();
                }

                callbackApi.EnterLeaveCallbacks.MethodLeaveCallback.Function.Name = routeTargetTextBox.Text;


                if (callbackApi.TraceFunctionCallbacks == null)
                {
                    callbackApi.TraceFunctionCallbacks = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacks();
                }

                if (callbackApi.TraceFunctionCallbacks.StartTraceCallback == null)
                {
                    callbackApi.TraceFunctionCallbacks.StartTraceCallback = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallback();
                }
                callbackApi.TraceFunctionCallbacks.StartTraceCallback.Enabled = routeMatchCheckBox.Checked;

                if (callbackApi.TraceFunctionCallbacks.StartTraceCallback.Function == null)
                {
                    callbackApi.TraceFunctionCallbacks.StartTraceCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallbackFunction();
                }

                callbackApi.TraceFunctionCallbacks.StartTraceCallback.Function.Name = routePathTextBox.Text;


                if (callbackApi.TraceFunctionCallbacks.StopTraceCallback == null)
                {
                    callbackApi.TraceFunctionCallbacks.StopTraceCallback = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallback();
                }
                callbackApi.TraceFunctionCallbacks.StopTraceCallback.Enabled = routeActiveCheckBox.Checked;


                if (callbackApi.TraceFunctionCallbacks.StopTraceCallback.Function == null)
                {
                    callbackApi.TraceFunctionCallbacks.StopTraceCallback.Function = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallbackFunction();
                }

                callbackApi.TraceFunctionCallbacks.StopTraceCallback.Function.Name = routeNameTextBox.Text;


                if (callbackApi.CallbackAPIParameters == null)
                {
                    callbackApi.CallbackAPIParameters = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters();
                }

                if (callbackApi.CallbackAPIParameters.AccessArguments == null)
                {
                    callbackApi.CallbackAPIParameters.AccessArguments = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessArguments();
                }
                // This is the same checkbox that set dataTraceFilter.List.Enabled earlier.
                callbackApi.CallbackAPIParameters.AccessArguments.Enabled = routeRewriteAnchoredCheckBox.Checked;



                if (callbackApi.CallbackAPIParameters.AccessReturnValue == null)
                {
                    callbackApi.CallbackAPIParameters.AccessReturnValue = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessReturnValue();
                }
                callbackApi.CallbackAPIParameters.AccessReturnValue.Enabled = routeRewriteEnabledCheckBox.Checked;

                if (callbackApi.CallbackAPIParameters.MaxTraceStringLength == null)
                {
                    callbackApi.CallbackAPIParameters.MaxTraceStringLength = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersMaxTraceStringLength();
                }
                {
                    // The text of the control is parsed rather than its numeric value.
                    // long.TryParse with default settings accepts only an optional sign and
                    // digits, with surrounding whitespace allowed. So "300" gives 300, while
                    // "1,000" or "12.5" fail and fall back to 256.
                    long maxLength;
                    bool success = long.TryParse(timeoutNumeric.Text, out maxLength);
                    if (!success)
                    {
                        maxLength = 256;
                    }
                    callbackApi.CallbackAPIParameters.MaxTraceStringLength.Value = maxLength;


                    if (process.Advanced == null)
                    {
                        process.Advanced = new ProjectTargetComputerTargetProcessAdvanced();
                    }

                    // The objects below are created before any of them is assigned, because the
                    // Enabled assignments further down touch several of them together.
                    if (process.Advanced.FilterPermanent == null)
                    {
                        process.Advanced.FilterPermanent = new ProjectTargetComputerTargetProcessAdvancedFilterPermanent();
                    }
                    process.Advanced.FilterPermanent.IncludeTinyMethodsSpecified = true;
                    process.Advanced.FilterPermanent.IncludeTinyMethods = confirmDeleteCheckBox.Checked;

                    if (process.Advanced.AccessSnapshots == null)
                    {
                        process.Advanced.AccessSnapshots = new ProjectTargetComputerTargetProcessAdvancedAccessSnapshots();
                    }

                    if (process.Advanced.EnableJITCompilation == null)
                    {
                        process.Advanced.EnableJITCompilation = new ProjectTargetComputerTargetProcessAdvancedEnableJITCompilation();
                    }

                    if (process.Advanced.TraceUnmanagedCode == null)
                    {
                        process.Advanced.TraceUnmanagedCode = new ProjectTargetComputerTargetProcessAdvancedTraceUnmanagedCode();
                    }

                    if (process.Advanced.DisableInlining == null)
                    {
                        process.Advanced.DisableInlining = new ProjectTargetComputerTargetProcessAdvancedDisableInlining();
                    }

                    if (process.Advanced.RestrictToOneCpu == null)
                    {
                        process.Advanced.RestrictToOneCpu = new ProjectTargetComputerTargetProcessAdvancedRestrictToOneCpu();
                    }

                    if (process.Advanced.DisableThreadMonitoring == null)
                    {
                        process.Advanced.DisableThreadMonitoring = new ProjectTargetComputerTargetProcessAdvancedDisableThreadMonitoring();
                    }
                    if (process.Advanced.ThreadSuspendMonitoring == null)
                    {
                        process.Advanced.ThreadSuspendMonitoring = new ProjectTargetComputerTargetProcessAdvancedThreadSuspendMonitoring();
                    }

                    // EnabledSpecified is set here, and the matching Enabled value is assigned
                    // further down from enableTracingCheckBox.
                    process.Advanced.ThreadSuspendMonitoring.EnabledSpecified = true;


                    if (process.Advanced.UseCallbackReturnValue == null)
                    {
                        process.Advanced.UseCallbackReturnValue = new ProjectTargetComputerTargetProcessAdvancedUseCallbackReturnValue();
                    }

                    if (process.Advanced.ShowInternalInformation == null)
                    {
                        process.Advanced.ShowInternalInformation = new ProjectTargetComputerTargetProcessAdvancedShowInternalInformation();
                    }
                    process.Advanced.ShowInternalInformation.ShowFunctionMapperOverheadSpecified = true;
                    process.Advanced.ShowInternalInformation.ShowFunctionMapperOverhead = encryptCredentialsCheckBox.Checked;

                    process.Advanced.FilterPermanent.Enabled = compressOutputCheckBox.Checked;
                    process.Advanced.AccessSnapshots.Enabled = alertOnWarningCheckBox.Checked;
                    process.Advanced.EnableJITCompilation.Enabled = confirmCheckBox.Checked;
                    process.Advanced.TraceUnmanagedCode.Enabled = captureReturnValuesCheckBox.Checked;
                    process.Advanced.DisableInlining.Enabled = routeAuthEnabledCheckBox.Checked;


                    if (process.Advanced.UsePreInstrumentedAssemblies == null)
                    {
                        process.Advanced.UsePreInstrumentedAssemblies = new ProjectTargetComputerTargetProcessAdvancedUsePreInstrumentedAssemblies();
                    }

                    if (process.Advanced.GeneratePreInstrumentedAssemblies == null)
                    {
                        process.Advanced.GeneratePreInstrumentedAssemblies = new ProjectTargetComputerTargetProcessAdvancedGeneratePreInstrumentedAssemblies();
                    }

                    process.Advanced.UsePreInstrumentedAssemblies.Enabled = alertSoundCheckBox.Checked;

                    process.Advanced.GeneratePreInstrumentedAssemblies.Enabled = alertEmailCheckBox.Checked;


                    process.Advanced.RestrictToOneCpu.Enabled = showProcessNamesCheckBox.Checked;
                    // Math.Pow(2, n) gives a value with only bit n set. For example, 3 gives 8 and
                    // 0 gives 1. The cast to int truncates the double result.
                    process.Advanced.RestrictToOneCpu.Affinity = (int)Math.Pow(2, (double)this.retryDelayNumeric.Value);
                    // When groupByServiceCheckBox is checked, the computed value is replaced with
                    // 0 after the power-of-two value has been computed, even if RestrictToOneCpu
                    // is enabled.
                    if (groupByServiceCheckBox.Checked) { process.Advanced.RestrictToOneCpu.Affinity = 0; }

                    process.Advanced.ThreadSuspendMonitoring.Enabled = enableTracingCheckBox.Checked;
                    if (process.Advanced.TraceGCDetails == null)
                    {
                        process.Advanced.TraceGCDetails = new ProjectTargetComputerTargetProcessAdvancedTraceGCDetails();
                    }
                    process.Advanced.TraceGCDetails.Enabled = autoRefreshCheckBox.Checked;
                    process.Advanced.DisableThreadMonitoring.Enabled = logResponsesCheckBox.Checked;
                    process.Advanced.UseCallbackReturnValue.Enabled = captureExceptionsCheckBox.Checked;

                    // The multiplication happens in decimal before conversion, so 64 gives
                    // 67,108,864 and 1.5 gives 1,572,864. Convert.ToInt64 rounds any fractional
                    // remainder.
                    process.Advanced.GlobalMemorySize = Convert.ToInt64(flushIntervalNumeric.Value * 1024 * 1024);

                    // This shares alertOnErrorCheckBox with the trace buffer override above, so
                    // checking it also changes the buffer Limit and AutoSaveToDisk.
                    process.Advanced.GetCrashedProcesses = new ProjectTargetComputerTargetProcessAdvancedGetCrashedProcesses { Enabled = alertOnErrorCheckBox.Checked, EnabledSpecified = true };


                    process.Advanced.UserTrace = new ProjectTargetComputerTargetProcessAdvancedUserTrace { Enabled = showTooltipsCheckBox.Checked, EnabledSpecified = true };

                    process.Advanced.WriteSyncPoints = new ProjectTargetComputerTargetProcessAdvancedWriteSyncPoints { Enabled = captureSqlCheckBox.Checked, EnabledSpecified = true };


                    // The type is class when summaryOptionRadioButton is checked and method
                    // otherwise, stored as an int. The threshold goes decimal to long to double,
                    // which drops the fraction, so 2.7 is stored as 2.0.
                    process.Advanced.RecordCPUTimes = new ProjectTargetComputerTargetProcessAdvancedRecordCPUTimes { Enabled = this.showThreadIdsCheckBox.Checked, TypeSpecified = true, Type = (int)(summaryOptionRadioButton.Checked ? ProjectTargetComputerTargetProcessAdvancedRecordCPUTimesType.@class : ProjectTargetComputerTargetProcessAdvancedRecordCPUTimesType.method), EnabledSpecified = true, Threshold = (double)(long)bufferCountNumeric.Value, ThresholdSpecified = true };

                    // WriteSyncPoints was just replaced by a new object, so the interval is copied
                    // from the first process of CurrentProject. If any link in that chain is null,
                    // the empty catch leaves the interval at the new object's default, while the
                    // Specified flag stays true.
                    process.Advanced.WriteSyncPoints.SyncPointIntervalInBytesSpecified = true;
                    try
                    {
                        if(this.CurrentProject != null)
                        process.Advanced.WriteSyncPoints.SyncPointIntervalInBytes = this.CurrentProject.TargetComputer[0].TargetProcess[0].Advanced.WriteSyncPoints.SyncPointIntervalInBytes;
                    }
                    catch {

                    }
                    // Surrounding spaces and quote characters are stripped before one pair of
                    // quotes is added, so running this again does not double the quotes. For
                    // example, '  "a b" ' becomes '"a b"'. An empty string becomes '""'. Trim('"')
                    // also removes quotes that belong to inner arguments: '"x" "y"' becomes 'x"
                    // "y' and then '"x" "y"'.
                    if (quoteArguments)
                    {
                        startCommand.Arguments = startCommand.Arguments.Trim(' ');
                        startCommand.Arguments = startCommand.Arguments.Trim('"');
                        startCommand.Arguments = startCommand.Arguments.Trim(' ');

                        startCommand.Arguments = "\"" + startCommand.Arguments + "\"";
                    }
                }



            }
            catch (Exception ex)
            {
                // The exception is reported and logged but not rethrown, so the caller gets no
                // signal that the configuration is only partly updated.
                MainForm.ReportError(ex);
                LogError("REVIEW IME!! CHECK ENCODING!!!", new object[] { });
            }
        }

    }






}
