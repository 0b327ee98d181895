/*
 * Copies the settings of a Project into the options form's controls, using only the first target
 * computer and that computer's first target process. LoadProject reads each settings section in
 * turn: start command, memory, output directory, filters, performance counters, user marks,
 * callback and advanced options, and performance settings. Each stored filter list becomes a new
 * ArrayList of FilterEntry objects for its FilterEditor panel. Missing Memory, CallbackAPI and
 * Advanced sections are created on the passed project itself, so the caller's object can change.
 * At the end the option-changed handlers and Update methods run so that dependent controls match
 * the loaded values.
 */
using System;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.Controls.TreeListEditor;
using ConfigProcess = Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigProcess;

namespace App;

internal sealed partial class OptionsForm : IProjectDocument, IShutdownPolicy
{
    /// <summary>
    /// Builds display text for a delay unit. Milliseconds maps to a single resource string. Seconds
    /// and Minutes use the ConfigProcess.EnumTimeUnits name plus one shared resource suffix.
    /// </summary>
    private static string GetDelayUnitText(ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit unit)
    {
        // The discard arm also catches Hours and any undefined enum value, so an out-of-range unit
        // is shown as hours.
        return unit switch
        {
            ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.Milliseconds => StringResources.DecodeString(3681), 
            ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.Seconds => ConfigProcess.EnumTimeUnits.Seconds.ToString() + StringResources.DecodeString(796), 
            ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.Minutes => ConfigProcess.EnumTimeUnits.Minutes.ToString() + StringResources.DecodeString(796), 
            _ => ConfigProcess.EnumTimeUnits.Hours.ToString() + StringResources.DecodeString(796), 
        };
    }

    private void LoadProject(Project project)
    {
        // Any exception thrown below is caught and ignored at the end of the method. Loading stops
        // at that point, and controls already set keep their new values while the rest keep their
        // old ones.
        try
        {
            // A null project returns at once and leaves every control untouched.
            if (project == null)
            {
                return;
            }
            // The attach box is filled only when IsAttachedToProcess says so; otherwise it keeps
            // its previous text.
            if (IsAttachedToProcess(project))
            {
                attachProcessTextBox.Text = project.TargetComputer[0].TargetProcess[0].Name;
            }
            // Only element 0 is read. An empty TargetComputer or TargetProcess array throws here,
            // and the outer catch ends loading.
            computerNameTextBox.Text = project.TargetComputer[0].Name;
            // PasswordEnabledSpecified follows the XmlSerializer "Specified" pattern and tells
            // whether PasswordEnabled was present in the stored data.
            if (project.TargetComputer[0].PasswordEnabledSpecified)
            {
                customHostCheck.Checked = project.TargetComputer[0].PasswordEnabled;
                customHostTextBox.Enabled = project.TargetComputer[0].PasswordEnabled;
                customHostTextBox.Text = project.TargetComputer[0].Password;
            }
            else
            {
                // When the flag is absent, the check box is cleared and the text box disabled, but
                // the text box keeps whatever text it already had.
                customHostCheck.Checked = false;
                customHostTextBox.Enabled = false;
            }
            ProjectTargetComputerTargetProcess[] targetProcess = project.TargetComputer[0].TargetProcess;
            ProjectTargetComputerTargetProcess process = targetProcess[0];
            ProjectTargetComputerTargetProcessTraceBuffer traceBuffer = process.TraceBuffer;
            // Creating an empty Memory section here keeps the reads below, and the second group of
            // Memory reads further down, from hitting null. The new object stays attached to the
            // caller's project.
            if (process.Memory == null)
            {
                process.Memory = new ProjectTargetComputerTargetProcessMemory();
            }
            verboseCheckBox.Checked = process.Memory.CaptureMemoryOverview;
            showStatsCheckBox.Checked = process.Memory.CaptureMemoryHeapDetails;
            alertEmailCheckBox.Checked = process.Memory.RecordManagedAllocStacks;
            alertLogCheckBox.Checked = process.Memory.EnableGCRootTracking;
            alertSoundCheckBox.Checked = process.Memory.EnableGDIResourceTracking;
            attachOnStartCheckBox.Checked = process.Memory.EnableDisposeTracking;
            // The allocation-stack focus settings go to sessionManager, not to a control on the
            // form.
            sessionManager.IncludeFrameworkMethods = process.Memory.AllocationStacksIncludeFrameworkMethods;
            sessionManager.EnableFocus = process.Memory.AllocationStacksEnableFocus;
            sessionManager.FocusText = process.Memory.AllocationStacksFocus;
            customOutputDirCheck.Checked = traceBuffer.OutputStorageDirectoryEnabled;
            // The text box is editable only when a custom output directory is enabled. Otherwise
            // it shows the configured default output directory.
            if (!traceBuffer.OutputStorageDirectoryEnabled)
            {
                outputDirTextBox.Enabled = false;
                outputDirTextBox.Text = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
            }
            else
            {
                outputDirTextBox.Enabled = true;
                outputDirTextBox.Text = traceBuffer.OutputStorageDirectory;
            }
            outputDirTextBox.Text = project.TargetComputer[0].TargetProcess[0].TraceBuffer.OutputStorageDirectory;
            // Compares the enum member's name, as text, with a resource string, so the radio
            // button is checked only for that exact name.
            memoryOnRadioButton.Checked = traceBuffer.Kind.ToString() == StringResources.DecodeString(3692);
            fileSourceRadio.Checked = process.StartCommand.StartFromDesktop;
            cpuCheckBox.Checked = process.Enabled;
            pathTextBox.Enabled = true;
            ProjectTargetComputerTargetProcessStartCommand startCommand = process.StartCommand;
            // Both radio buttons come from the same StartFromDesktop flag with opposite values, so
            // exactly one of the pair is checked.
            defaultRadioButton.Checked = !startCommand.StartFromDesktop;
            configPathTextBox.Text = startCommand.Location;
            fileNameTextBox.Text = startCommand.WorkingDirectory;
            descriptionTextBox.Text = startCommand.Arguments;
            filterTextBox.Text = process.StartArguments;
            projectNameTextBox.Text = process.ApplicationPoolFilter;
            // If the arguments contain the resource marker, every occurrence is removed. Trailing
            // whitespace is then cut and double quotes are stripped from both ends.
            if (descriptionTextBox.Text.Contains(StringResources.DecodeString(2782)))
            {
                descriptionTextBox.Text = descriptionTextBox.Text.Replace(StringResources.DecodeString(2782), "").TrimEnd().Trim('"');
            }
            // The command box gets the arguments after that cleanup, not the raw stored value.
            commandTextBox.Text = descriptionTextBox.Text;
            filterTextBox.Enabled = process.StartArgumentsEnabled;
            autoStartCheckBox.Checked = process.StartArgumentsEnabled;
            // Count is stored as text. A null or non-numeric value makes int.Parse throw, and the
            // outer catch then skips everything after this line.
            bufferSizeUpDown.Value = int.Parse(process.Count);
            ProjectTargetComputerTargetProcessTrigger trigger = process.Trigger;
            // Convert.ToBoolean on the enum member yields true for any non-zero underlying value.
            // The box is checked when Immediate differs from that boolean.
            ioCheckBox.Checked = !(trigger.Start.Arming.Immediate == Convert.ToBoolean(ConfigProcess.EnumActivation.Inactive));
            ProjectTargetComputerTargetProcessFilter filter = process.Filter;
            // SetEntries takes an ArrayList, so each editor gets a freshly built list. Each stored
            // ListEntry maps to a FilterEntry with its pattern and include and exclude flags.
            System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
            if (filter.List.ListEntry != null)
            {
                ListEntry[] listEntry = filter.List.ListEntry;
                foreach (ListEntry entry in listEntry)
                {
                    FilterEntry filterEntry = new FilterEntry(FilterEntryKind.Standard)
                    {
                        Pattern = entry.Value,
                        IsIncluded = entry.Included,
                        IsExcluded = entry.Excluded
                    };
                    arrayList.Add(filterEntry);
                }
            }
            ((FilterEditor)memoryPanel).FilterChanged += new FilterChangedHandler(BrowseForValue);
            ((FilterEditor)memoryPanel).SetEntries(arrayList);
            // Four default blackbox entries are built first. Entries 1 and 2 include patterns in
            // group 1, entries 3 and 4 exclude patterns in group 0, and Order runs from 1 to 4.
            arrayList = new System.Collections.ArrayList();
            FilterEntry entry1 = new FilterEntry(FilterEntryKind.Blackbox)
            {
                IsIncluded = true,
                Pattern = StringResources.DecodeString(3707),
                Order = 1,
                Group = 1
            };
            FilterEntry entry2 = new FilterEntry(FilterEntryKind.Blackbox)
            {
                IsIncluded = true,
                Pattern = StringResources.DecodeString(3724),
                Order = 2,
                Group = 1
            };
            FilterEntry entry3 = new FilterEntry(FilterEntryKind.Blackbox)
            {
                IsExcluded = true,
                Group = 0,
                Pattern = StringResources.DecodeString(3747),
                Order = 3
            };
            FilterEntry entry4 = new FilterEntry(FilterEntryKind.Blackbox)
            {
                IsExcluded = true,
                Pattern = StringResources.DecodeString(3792),
                Order = 4,
                Group = 0
            };
            arrayList.Add(entry1);
            arrayList.Add(entry2);
            arrayList.Add(entry3);
            arrayList.Add(entry4);
            // If the project stores any blackbox list, the defaults are dropped entirely. Even an
            // empty stored array leaves the editor with no entries.
            if (process.BlackboxFilter?.List.ListEntry != null)
            {
                arrayList = new System.Collections.ArrayList();
                ListEntry[] listEntry = process.BlackboxFilter.List.ListEntry;
                foreach (ListEntry blackboxEntry in listEntry)
                {
                    FilterEntry filterEntry = new FilterEntry(FilterEntryKind.Blackbox)
                    {
                        Pattern = blackboxEntry.Value,
                        IsIncluded = blackboxEntry.Included,
                        IsExcluded = blackboxEntry.Excluded,
                        Group = Convert.ToByte(blackboxEntry.Group % 256)
                    };
                    arrayList.Add(filterEntry);
                }
            }
            ((FilterEditor)timelinePanel).FilterChanged += new FilterChangedHandler(BrowseForValue);
            ((FilterEditor)timelinePanel).SetEntries(arrayList);
            // A missing data-trace filter gives the gdi panel an empty list instead of keeping its
            // old entries.
            arrayList = new System.Collections.ArrayList();
            if (process.DataTraceFilter?.List.ListEntry != null)
            {
                ListEntry[] listEntry = process.DataTraceFilter.List.ListEntry;
                foreach (ListEntry entry in listEntry)
                {
                    FilterEntry filterEntry = new FilterEntry(FilterEntryKind.Standard)
                    {
                        Pattern = entry.Value,
                        IsIncluded = entry.Included,
                        IsExcluded = entry.Excluded
                    };
                    arrayList.Add(filterEntry);
                }
            }
            ((FilterEditor)gdiPanel).FilterChanged += new FilterChangedHandler(BrowseForValue);
            ((FilterEditor)gdiPanel).SetEntries(arrayList);
            // Nothing here runs when no performance counter list exists, and the tree then keeps
            // its previous counters.
            ProjectTargetComputerTargetProcessPerformanceCounterList list = process.PerformanceCounter?.List;
            if (list != null)
            {
                // Reading a stored list also sets its Enabled flag to true on the project itself.
                list.Enabled = true;
                PerformanceCounterEntry[] performanceCounterEntry = list.PerformanceCounterEntry;
                // The tree gets new PerformanceCounterEntry objects with only IsEnabled and Path
                // copied, so edits made in the tree do not touch the project's own entries.
                PerformanceCounterEntry[] counterCopies = new PerformanceCounterEntry[performanceCounterEntry.Length];
                int index = 0;
                foreach (PerformanceCounterEntry counterEntry in performanceCounterEntry)
                {
                    PerformanceCounterEntry copy = new PerformanceCounterEntry();
                    counterCopies[index] = copy;
                    copy.IsEnabled = counterEntry.IsEnabled;
                    copy.Path = counterEntry.Path;
                    index++;
                }
                virtualTree.Counters = new System.Collections.Generic.List<PerformanceCounterEntry>(counterCopies);
            }
            if (process.UserMarksDataProvider != null)
            {
                // BeginInit and EndInit bracket the assignments to timelineView, so the view
                // handles them as one batch.
                timelineView.BeginInit();
                // The provider entries come from a clone made by ProjectCloner. If the clone is
                // not a Project, the as-cast gives null and the provider steps are skipped.
                Project clonedProject = new ProjectCloner().Clone(project) as Project;
                ProjectTargetComputerTargetProcessUserMarksDataProviderList userMarksList = clonedProject?.TargetComputer[0].TargetProcess[0].UserMarksDataProvider.List;
                if (userMarksList != null)
                {
                    ProjectTargetComputerTargetProcessUserMarksDataProviderList providerList = new ProjectTargetComputerTargetProcessUserMarksDataProviderList
                    {
                        UserMarksDataProviderEntry = userMarksList.UserMarksDataProviderEntry
                    };
                    UserMarksDataProviderEntry[] providerEntries = userMarksList.UserMarksDataProviderEntry;
                    // The provider list is assigned only when it has at least one entry. A null or
                    // empty array leaves the view's existing list in place.
                    if (providerEntries != null && providerEntries.Length != 0)
                    {
                        timelineView.ProviderList = providerList;
                    }
                    // The check state is read from the original project, not from the clone.
                    showTimelineCheckBox.Checked = process.UserMarksDataProvider.List.Enabled;
                }
                // The directory provider is set whenever a user marks provider exists, whether or
                // not a list was found.
                timelineView.DirectoryProvider = new AppDirectoryProvider(Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AppDir);
                timelineView.EndInit();
            }
            // CPU and thread filters follow the same pattern as the others: a missing list yields
            // an empty editor.
            arrayList = new System.Collections.ArrayList();
            if (process.CPUTraceFilter?.List.ListEntry != null)
            {
                ListEntry[] listEntry = process.CPUTraceFilter.List.ListEntry;
                foreach (ListEntry cpuEntry in listEntry)
                {
                    FilterEntry filterEntry = new FilterEntry(FilterEntryKind.Standard)
                    {
                        Pattern = cpuEntry.Value,
                        IsIncluded = cpuEntry.Included,
                        IsExcluded = cpuEntry.Excluded
                    };
                    arrayList.Add(filterEntry);
                }
            }
            ((FilterEditor)handlePanel).FilterChanged += new FilterChangedHandler(BrowseForValue);
            ((FilterEditor)handlePanel).SetEntries(arrayList);
            arrayList = new System.Collections.ArrayList();
            if (process.ThreadFilter?.List.ListEntry != null)
            {
                ListEntry[] listEntry = process.ThreadFilter.List.ListEntry;
                foreach (ListEntry threadEntry in listEntry)
                {
                    FilterEntry filterEntry = new FilterEntry(FilterEntryKind.Standard)
                    {
                        Pattern = threadEntry.Value,
                        IsIncluded = threadEntry.Included,
                        IsExcluded = threadEntry.Excluded
                    };
                    arrayList.Add(filterEntry);
                }
            }
            ((FilterEditor)overviewPanel).SetEntries(arrayList);
            ProjectTargetComputerTargetProcessCallbackAPI callbackAPI = process.CallbackAPI;
            // A missing CallbackAPI is replaced by one whose nested callback and parameter objects
            // are all created empty. Later code can then read any of them without null checks, and
            // the project keeps this new object.
            if (callbackAPI == null)
            {
                process.CallbackAPI = new ProjectTargetComputerTargetProcessCallbackAPI
                {
                    DllToBeCalled = new ProjectTargetComputerTargetProcessCallbackAPIDllToBeCalled(),
                    TriggerFunctionCallbacks = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacks
                    {
                        StartTriggerCallback = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallback(),
                        StopTriggerCallback = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallback()
                    },
                    EnterLeaveCallbacks = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacks
                    {
                        MethodEnterCallback = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallback(),
                        MethodLeaveCallback = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallback()
                    },
                    TraceFunctionCallbacks = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacks
                    {
                        StartTraceCallback = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallback(),
                        StopTraceCallback = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallback()
                    },
                    CallbackAPIParameters = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters
                    {
                        AccessArguments = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessArguments(),
                        AccessReturnValue = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessReturnValue(),
                        MaxTraceStringLength = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersMaxTraceStringLength()
                    }
                };
            }
            // A missing Advanced section is built the same way, with each sub-option as a new
            // default object.
            if (process.Advanced == null)
            {
                process.Advanced = new ProjectTargetComputerTargetProcessAdvanced
                {
                    AccessSnapshots = new ProjectTargetComputerTargetProcessAdvancedAccessSnapshots(),
                    EnableJITCompilation = new ProjectTargetComputerTargetProcessAdvancedEnableJITCompilation(),
                    FilterPermanent = new ProjectTargetComputerTargetProcessAdvancedFilterPermanent(),
                    TraceUnmanagedCode = new ProjectTargetComputerTargetProcessAdvancedTraceUnmanagedCode(),
                    DisableInlining = new ProjectTargetComputerTargetProcessAdvancedDisableInlining(),
                    DisableThreadMonitoring = new ProjectTargetComputerTargetProcessAdvancedDisableThreadMonitoring(),
                    UseCallbackReturnValue = new ProjectTargetComputerTargetProcessAdvancedUseCallbackReturnValue(),
                    ThreadSuspendMonitoring = new ProjectTargetComputerTargetProcessAdvancedThreadSuspendMonitoring
                    {
                        EnabledSpecified = true
                    }
                };
            }
            // This second group of Memory reads fills the event options. Memory is known to be
            // non-null here because of the earlier check.
            verboseCheckBox.Checked = process.Memory.CaptureMemoryOverview;
            syncStackCheckBox.Checked = process.Memory.EnableDebugEvents;
            syncGcCheckBox.Checked = process.Memory.EnableFileIoEvents;
            syncFlushCheckBox.Checked = process.Memory.IncludeFileIoEventsData;
            syncAutoCheckBox.Checked = process.Memory.EnableNetworkEvents;
            syncEnabledCheckBox.Checked = process.Memory.IncludeNetworkEventsData;
            alertEnabledCheckBox.Checked = process.Memory.EnableGCEvents;
            // The two data limits are converted to decimal inside their own try. If the first
            // assignment throws, the second is skipped too, but loading goes on with the
            // Performance section.
            try
            {
                syncCountUpDown.Value = (decimal)process.Memory.FileIoEventsDataLimit;
                syncIntervalUpDown.Value = (decimal)process.Memory.NetworkEventsDataLimit;
            }
            catch
            {
            }
            if (process.Performance != null)
            {
                // The snapshot and sampling controls are loaded only when PerformanceType equals
                // that resource string. For any other type they keep their previous values.
                if (process.Performance.PerformanceType == StringResources.DecodeString(3843))
                {
                    thresholdEnabledCheckBox.Checked = process.Performance.EnablePerformanceTimeline;
                    thresholdUpDown.Value = (decimal)process.Performance.PerformanceTimelineSnapshotRate;
                    durationUpDown.Value = (decimal)process.Performance.ProfilerSamplingRateMs;
                }
            }
            if (process.Performance != null)
            {
                filterWholeCheckBox.Checked = process.Performance.EnableDebugEvents;
                filterRegexCheckBox.Checked = process.Performance.EnableFileIoEvents;
                filterCaseCheckBox.Checked = process.Performance.IncludeFileIoEventsData;
                filterTypeCheckBox.Checked = process.Performance.EnableNetworkEvents;
                filterNameCheckBox.Checked = process.Performance.IncludeNetworkEventsData;
                // These conversions have no inner try, so a value the control rejects throws to
                // the outer catch. All remaining Performance settings and the final update calls
                // are then skipped.
                filterMaxUpDown.Value = (decimal)process.Performance.FileIoEventsDataLimit;
                filterCountUpDown.Value = (decimal)process.Performance.NetworkEventsDataLimit;
                filterInvertCheckBox.Checked = process.Performance.EnableJITEvents;
                filterExcludeCheckBox.Checked = process.Performance.EnableGCEvents;
                filterIncludeCheckBox.Checked = process.Performance.EnableExceptionStacks;
                // IncludeAsyncOperations is numeric, and only values above zero check the box. For
                // example, 0 or -1 leave it unchecked.
                pauseOnStartCheckBox.Checked = process.Performance.IncludeAsyncOperations > 0;
                filterEnabledCheckBox.Checked = process.Performance.PerformanceEnableJITInlining;
                notesEnabledCheckBox.Checked = process.Performance.PerformanceInstrumentationMyFocusEnabled;
                helpEnabledCheckBox.Checked = process.Performance.PerformanceInstrumentationEnableSelectiveInstrumentation;
                // Each include and exclude list has every occurrence of one resource separator
                // replaced by another before display. A null list stays null because of the ?.
                // operator.
                string includeEntries = process.Performance.PerformanceInstrumentationIncludeEntries?.Replace(StringResources.DecodeString(3846), StringResources.DecodeString(3855));
                string excludeEntries = process.Performance.PerformanceInstrumentationExcludeEntries?.Replace(StringResources.DecodeString(3846), StringResources.DecodeString(3855));
                aboutPanel.Text = includeEntries;
                helpPanel.Text = excludeEntries;
                notesTextBox.Text = process.Performance.PerformanceInstrumentationMyFocus;
                // A focus type of 0 selects the secondary radio button. Every other value,
                // including negatives, selects the primary one.
                int focusType = process.Performance.PerformanceInstrumentationMyFocusType;
                if (focusType == 0)
                {
                    helpSecondaryRadioButton.Checked = true;
                }
                else
                {
                    helpPrimaryRadioButton.Checked = true;
                }
                helpTextBox.Text = process.Performance.PerformanceInstrumentationMySimplify;
            }
            // These handlers are called with null sender and args only after every value is in
            // place, so the enabled states they compute reflect the loaded settings. Calling them
            // earlier would base those states on stale control values.
            OnProfilingOptionChanged(null, null);
            OnInstrumentationOptionChanged(null, null);
            UpdateMemoryControls();
            UpdatePerformanceControls();
        }
        catch (Exception)
        {
        }
    }
}
