/*
 * Copies a loaded trace project into the controls of the trace configuration form, reading only
 * the first target computer and its first target process. The method walks the process section by
 * section: computer name and password, trace buffer sizes, start command, start and stop triggers,
 * the filter lists handed to the filter editors, performance counters, user marks data providers,
 * callback API and the advanced options. Values are converted on the way, such as bytes to
 * megabytes, enum names to check states and project list entries to FilterEntry objects. The
 * project is also written to: missing CallbackAPI and Advanced sections are created, the auto-save
 * cache size is clamped, and some flags are forced. Any exception ends the fill and is passed to
 * MainForm.ReportError.
 */
namespace App
{
    using System;
    using System.ComponentModel;
    using Pelreza.SpeedTrace.Migration;
    using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
    using Pelreza.Controls.TreeListEditor;
    using Pelreza.SpeedTrace.TraceAgent.Configuration;
    using WeifenLuo.WinFormsUI.Docking;

    internal sealed partial class TraceConfigurationForm : DockContent, IProjectDocument, ISupportInitialize, IShutdownPolicy
    {
        /// <summary>
        /// Fills every control from the first target computer and its first target process only.
        /// The first exception of any kind ends the fill and is reported, and the controls set after
        /// that point keep their previous values.
        /// </summary>
        private void PopulateFromProject(Project project)
        {
            // Everything below runs inside one try. An exception from any step skips all remaining
            // steps and reaches the handler at the end. Examples are the IndexOutOfRangeException
            // from an empty TargetComputer or TargetProcess array, or a NullReferenceException
            // from a missing nested section.
            try
            {
                // A null project returns at once without reporting anything and leaves every
                // control as it was.
                if (project == null)
                {
                    return;
                }
                
                //set computer name
                exportPathTextBox.Text = project.TargetComputer[0].Name;
            
                //set password settings
                if (project.TargetComputer[0].PasswordEnabledSpecified)
                {
                    // Only when PasswordEnabledSpecified is true does the stored flag decide both
                    // the box and whether the password field is editable; the password text is
                    // loaded only in this branch.
                    autoStartCheckBox.Checked = project.TargetComputer[0].PasswordEnabled;
                    reportPathTextBox.Enabled = project.TargetComputer[0].PasswordEnabled;
                    reportPathTextBox.Text = project.TargetComputer[0].Password;
                }
                else
                {
                    // Without the flag the password field is disabled but its text is not cleared,
                    // so it keeps whatever an earlier fill or the user put there.
                    autoStartCheckBox.Checked = false;
                    reportPathTextBox.Enabled = false;
                 }
                
                //load process
                ProjectTargetComputerTargetProcess[] targetProcesses = project.TargetComputer[0].TargetProcess;

                // Only the first process of the first computer is read; further processes in the
                // array are not shown by this form.
                ProjectTargetComputerTargetProcess process = targetProcesses[0];
                ProjectTargetComputerTargetProcessTraceBuffer traceBuffer = process.TraceBuffer;
                
                //load directory settings
                includeStackTracesCheckBox.Checked = traceBuffer.OutputStorageDirectoryEnabled;
                // When the output directory is switched off, the field is disabled and shows
                // SpeedTraceConfiguration.OutputDir; otherwise it is editable. The Text set in
                // either branch is then replaced by the stored OutputStorageDirectory, so after
                // this block only Enabled depends on the switch.
                if (!traceBuffer.OutputStorageDirectoryEnabled)
                {
                    userNameTextBox.Enabled = false;
                    userNameTextBox.Text = SpeedTraceConfiguration.OutputDir;
                }
                else
                {
                    userNameTextBox.Enabled = true;
                    userNameTextBox.Text = traceBuffer.OutputStorageDirectory;
                }

                //read Output Setting
                userNameTextBox.Text = project.TargetComputer[0].TargetProcess[0].TraceBuffer.OutputStorageDirectory;

                // The buffer kind is matched by its enum name as text. GlobalRingBuffer checks
                // lightModeRadioButton, and AutoSave sets both alertPopupCheckBox and
                // darkModeRadioButton. Any other kind assigns false to all three.
                lightModeRadioButton.Checked = traceBuffer.Kind.ToString() == "GlobalRingBuffer";
                alertPopupCheckBox.Checked = darkModeRadioButton.Checked = traceBuffer.Kind.ToString() == "AutoSave";
                // fullModeRadioButton is set checked for every project, so the assignment to
                // compactOptionRadioButton below evaluates to false.
                fullModeRadioButton.Checked = true;

                // The project object itself is changed here, not only the control: a cache size
                // below MegabyteInBytes is raised to MegabyteInBytes.
                if (traceBuffer.AutoSaveCacheSize < MegabyteInBytes)
                {
                    traceBuffer.AutoSaveCacheSize = MegabyteInBytes;
                }
                // The file count falls back to 1 when AutoSaveMaxNumberOfFiles is not specified.
                portNumeric.Value = traceBuffer.AutoSaveMaxNumberOfFilesSpecified ? (decimal) traceBuffer.AutoSaveMaxNumberOfFiles : 1;
                // Decimal division keeps fractional megabytes instead of truncating them.
                maxDepthNumeric.Value = (decimal) traceBuffer.AutoSaveMaxSize/new decimal(MegabyteInBytes);
                // Maximum is set from the max size before Value, because a NumericUpDown rejects a
                // Value above Maximum with ArgumentOutOfRangeException. A cache size larger than
                // the max size still throws at the next line and ends the fill.
                maxEntriesNumeric.Maximum = (decimal) traceBuffer.AutoSaveMaxSize/new decimal(MegabyteInBytes);
                maxEntriesNumeric.Value = (decimal) traceBuffer.AutoSaveCacheSize/new decimal(MegabyteInBytes);
                compactOptionRadioButton.Checked = !fullModeRadioButton.Checked;

                // Select the maximal possible value for the trace buffer:
                // Find nice value for RAM size < maximum from client function
                try
                {
                    // Integer division turns the byte limit into whole megabytes and drops the
                    // remainder, so a Limit of 3,500,000 gives 3. The variable holds megabytes,
                    // not bytes.
                    long traceBufferSizeInBytes = traceBuffer.Limit/(1024*1024);

                    // Maximum is raised first so that the Value assignments below are not rejected
                    // for exceeding the control's previous Maximum.
                    sampleRateNumeric.Maximum = int.MaxValue;
                    sampleRateNumeric.Value = Convert.ToDecimal(traceBufferSizeInBytes);
                    // The value is capped by the available memory that MemoryLimits reports, with
                    // a floor of 1. With a Limit of 8192 MB and 4000 MB available, the control
                    // shows 4000. If the call reports 0 or less, the cap is 1.
                    sampleRateNumeric.Value = Math.Min(sampleRateNumeric.Value, Math.Max(1, MemoryLimits.GetAvailableMemoryInMegabytes()));
                }
                catch (Exception)
                {
                    //ignored
                }
                // This second pass repeats the conversion with a floor of 1 MB before capping, so
                // a Limit under 1,048,576 bytes, such as 500,000, shows 1 rather than 0. The pass
                // above ignores every exception. This one handles ArgumentException itself and
                // lets any other exception reach the outer handler.
                long value = traceBuffer.Limit;
                try
                {
                    long traceBufferSizeInBytes = value/(1024*1024);
                    if (traceBufferSizeInBytes < 1)
                    {
                        traceBufferSizeInBytes = 1;
                    }

                    sampleRateNumeric.Maximum = int.MaxValue;
                    sampleRateNumeric.Value = Convert.ToDecimal(traceBufferSizeInBytes);
                    sampleRateNumeric.Value = Math.Min(sampleRateNumeric.Value,
                                                                 Math.Max(1, MemoryLimits.GetAvailableMemoryInMegabytes()));
                }
                catch (ArgumentException argumentException)
                {
                    // The error is both logged through MainForm and shown to the user. The message
                    // quotes sampleRateNumeric.Maximum, which the try raised to int.MaxValue
                    // before any Value assignment could fail.
                    MainForm.ReportError(argumentException);
                    ErrorDisplay.ShowError(this,
                                                                 string.Format("Fail to retrieve trace buffer size settings. {0}{1}Set value to available RAM {2} MB",
                                                                 argumentException.Message, Environment.NewLine, sampleRateNumeric.Maximum));
                    // The control falls back to its Maximum so that it holds a defined value after
                    // the failure.
                    sampleRateNumeric.Value = sampleRateNumeric.Maximum;
                }

                //start process
                attachRadioButton.Checked = process.StartCommand.StartFromDesktop;
                // attachRadioButton and iisRadioButton receive opposite values of
                // StartFromDesktop.
                defaultCheckBox.Checked = process.Enabled;
                nameTextBox.Enabled = true;

                
                ProjectTargetComputerTargetProcessStartCommand startCommand = process.StartCommand;
                // UpdateBrowseControlsState is detached while iisRadioButton is set, so it does
                // not run for this assignment, and is then attached again. Removing an absent
                // handler does nothing, so the radio button ends with one subscription whether it
                // had none or one before.
                iisRadioButton.CheckedChanged -= UpdateBrowseControlsState;
                iisRadioButton.Checked = !startCommand.StartFromDesktop;
                iisRadioButton.CheckedChanged += UpdateBrowseControlsState;
                // Location, WorkingDirectory and Arguments of the start command fill the three
                // path fields; StartArguments and ApplicationPoolFilter come from the process
                // itself.
                pathTextBox.Text = startCommand.Location;
                directoryTextBox.Text = startCommand.WorkingDirectory;
                storagePathTextBox.Text = startCommand.Arguments;
                fontNameTextBox.Text = process.StartArguments;
                hostTextBox.Text = process.ApplicationPoolFilter;

                //Remove culture language from start arguments: Start
                if (storagePathTextBox.Text.Contains("language=\""))
                {
                    // Every occurrence of language=" is removed, then trailing blanks and quotes
                    // at both ends are trimmed. For example, -x language="de" becomes -x de" and
                    // then -x de. Arguments without that marker are left as they are.
                    storagePathTextBox.Text = storagePathTextBox.Text.Replace("language=\"", "").TrimEnd().Trim('"');
                }

                // filterExpressionTextBox gets the cleaned arguments, not the stored ones.
                filterExpressionTextBox.Text = storagePathTextBox.Text;
                //Remove culture language from start arguments: End
                fontNameTextBox.Enabled = process.StartArgumentsEnabled;
                // The same StartArgumentsEnabled flag makes fontNameTextBox editable and checks
                // enableSamplingCheckBox.
                enableSamplingCheckBox.Checked = process.StartArgumentsEnabled;

                // Count is stored as text. int.Parse throws on null or non-numeric text, and a
                // number outside the control's range throws on assignment; either ends the fill.
                toolStripCountNumeric.Value = int.Parse(process.Count);

                ProjectTargetComputerTargetProcessThreadTracing threadTracing = process.ThreadTracing;
                // The thread tracing kind is compared by name. Central checks both boxes,
                // Concurrent leaves both unchecked, and any other kind checks only
                // showTimestampsCheckBox.
                verboseLoggingCheckBox.Checked = threadTracing.Kind.ToString() == "Central";
                showTimestampsCheckBox.Checked = threadTracing.Kind.ToString() != "Concurrent";

                ProjectTargetComputerTargetProcessTrigger trigger = process.Trigger;
                // The default of the enum is its zero value, which Convert.ToBoolean turns into
                // false, so the box ends up equal to Arming.Immediate.
                hintOptionEnabledCheckBox.Checked =
                    !(trigger.Start.Arming.Immediate ==
                      Convert.ToBoolean(default(ConfigProcess.EnumActivation)));
                // The method-based arming flag enables the whole service details group and is
                // mirrored in hintShowCheckBox.
                if (!trigger.Start.Arming.MethodBased.Enabled)
                {
                    serviceDetailsGroupBox.Enabled = false;
                    hintShowCheckBox.Checked = false;
                }
                else
                {
                    serviceDetailsGroupBox.Enabled = true;
                    hintShowCheckBox.Checked = true;
                }
                serviceRetriesNumeric.Value = Convert.ToDecimal(trigger.Start.WakeupTime.Value);
                serviceProtocolComboBox.Text = FormatStartDelayUnit(trigger.Start.WakeupTime.Unit);
                // Without a specified CPU threshold, limitNumeric keeps its previous value;
                // thresholdNumeric behaves the same way for the stop delay below.
                if (trigger.Start.WakeupTime.CPUThresholdSpecified)
                {
                    limitNumeric.Value = Convert.ToDecimal(trigger.Start.WakeupTime.CPUThreshold);
                }
                // The parent-method flag both checks the box and decides whether its name field is
                // editable. The stop trigger below uses the same pattern for iisAutoStartCheckBox
                // and iisAppPoolTextBox.
                serviceEnabledCheckBox.Checked = trigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.ParentMethod.Enabled;
                serviceNameTextBox.Text = trigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.ParentMethod.Name;
                serviceNameTextBox.Enabled = trigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.ParentMethod.Enabled;
                serviceUrlTextBox.Text = trigger.Start.Arming.MethodBased.CallstackStartEvent.Callstack.Method.Name;
                // NumberOfCalls goes in as text through the Text property rather than Value.
                serviceIntervalNumeric.Text = trigger.Start.Arming.MethodBased.CallstackStartEvent.NumberOfCalls.ToString();
                serviceTimeoutNumeric.Value =
                    Convert.ToDecimal(trigger.Start.Arming.MethodBased.CallstackStartEvent.RecordingStartDelay.Value);
                serviceTypeComboBox.Text =
                    FormatStartDelayUnit(trigger.Start.Arming.MethodBased.CallstackStartEvent.RecordingStartDelay.Unit);
                hintDelayCheckBox.Checked = trigger.Stop.Disarming.Enabled;
                // Called at this point, once hintDelayCheckBox and the start trigger controls hold
                // this project's values.
                UpdateTraceControlsEnabled();
                iisTimeoutNumeric.Value = Convert.ToDecimal(trigger.Stop.RecordingStopDelay.Value);
                iisBindingComboBox.Text = FormatStartDelayUnit(trigger.Stop.RecordingStopDelay.Unit);
                iisEnabledCheckBox.Checked = trigger.Stop.RecordingStopDelay.Enabled;
                // The stop delay value and unit are editable only while iisEnabledCheckBox is
                // checked.
                if (iisEnabledCheckBox.Checked)
                {
                    iisTimeoutNumeric.Enabled = true;
                    iisBindingComboBox.Enabled = true;
                }
                else
                {
                    iisTimeoutNumeric.Enabled = false;
                    iisBindingComboBox.Enabled = false;
                }
                if (trigger.Stop.RecordingStopDelay.CPUThresholdSpecified)
                {
                    thresholdNumeric.Value = Convert.ToDecimal(trigger.Stop.RecordingStopDelay.CPUThreshold);
                }
                iisAutoStartCheckBox.Checked = trigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod.Enabled;
                iisAppPoolTextBox.Text = trigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod.Name;
                iisAppPoolTextBox.Enabled = trigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.ParentMethod.Enabled;
                iisPhysicalPathTextBox.Text = trigger.Stop.Disarming.MethodBased.CallstackStopEvent.Callstack.Method.Name;
                iisPortNumeric.Value = Convert.ToDecimal(trigger.Stop.Disarming.MethodBased.CallstackStopEvent.NumberOfReturns);
                // IsCyclic of the ReactivateStartTrigger step, which runs after a recording stop,
                // checks iisSecureCheckBox.
                iisSecureCheckBox.Checked = trigger.Stop.Disarming.MethodBased.CallstackStopEvent.PostRecordingStopOperation.ReactivateStartTrigger.IsCyclic;

                ProjectTargetComputerTargetProcessFilter filter = process.Filter;
                routeEnabledCheckBox.Checked = filter.List.Enabled;
                dailyRotationCheckBox.Checked = filter.List.IncludeExceptions;
                // strikeoutCheckBox is the inverse of TraceSystemInternals and is assigned only
                // when that flag is specified; the blackbox exception flag is read in the same
                // branch.
                if (filter.TraceSystemInternalsSpecified)
                {
                    strikeoutCheckBox.Checked = !filter.TraceSystemInternals;
                    // Blackbox filter exceptions
                    captureArgumentsCheckBox.Checked = process.BlackboxFilter.List.IncludeExceptions;
                }
                // The standard and blackbox filter editors are enabled from the two boxes just
                // set. When TraceSystemInternals is not specified, strikeoutCheckBox keeps its
                // earlier state, and so does the blackbox editor's enabled state.
                primaryColorSpinner.FilterEnabled = routeEnabledCheckBox.Checked;
                fontSetting.FilterEnabled = strikeoutCheckBox.Checked;
                // FocusMyCode settings are read only when BlackboxFilter exists and its flag is
                // specified; otherwise the radio button and text keep their values.
                if (process.BlackboxFilter != null && process.BlackboxFilter.FocusMyCodeEnabledSpecified)
                {
                    profileCustomRadioButton.Checked = process.BlackboxFilter.FocusMyCodeEnabled;
                    profileDescriptionTextBox.Text = process.BlackboxFilter.FocusMyCode;
                }
                // Each project list entry becomes a standard FilterEntry carrying its pattern and
                // its include and exclude flags; a null entry array gives an empty list.
                var filterEntries = new System.Collections.ArrayList();
                if (filter.List.ListEntry != null)
                {
                    foreach (ListEntry listEntry in filter.List.ListEntry)
                    {
                        var entry = new FilterEntry(FilterEntryKind.Standard)
                        {
                            Pattern = listEntry.Value,
                            IsIncluded = listEntry.Included,
                            IsExcluded = listEntry.Excluded
                        };
                        filterEntries.Add(entry);
                    }
                }
                // EditConfiguration is attached to the editor before its entries are set.
                primaryColorSpinner.FilterChanged += EditConfiguration;
                primaryColorSpinner.SetEntries(filterEntries);
                var entries = new System.Collections.ArrayList();
                // These four entries are the blackbox defaults. All Types and All Methods are
                // included in group 0x01 with Ids 1 and 2, and the two exclusion entries sit in
                // group 0 with Ids 3 and 4.
                var allTypesEntry = new FilterEntry(FilterEntryKind.Blackbox)
                {
                    IsIncluded = true,
                    Pattern = "All Types",
                    Id = 1,
                    Group = 0x01
                };
                var allMethodsEntry = new FilterEntry(FilterEntryKind.Blackbox)
                {
                    IsIncluded = true,
                    Pattern = "All Methods",
                    Id = 2,
                    Group = 0x01
                };
                var nativeImageEntry = new FilterEntry(FilterEntryKind.Blackbox)
                {
                    IsExcluded = true,
                    Group = 0,
                    Pattern = "Exclude NativeImage Recompilation",
                    Id = 3
                };
                var configFilesEntry = new FilterEntry(FilterEntryKind.Blackbox)
                {
                    IsExcluded = true,
                    Pattern = "Exclude Computer Configuration Files",
                    Id = 4,
                    Group = 0
                };
                entries.Add(allTypesEntry);
                entries.Add(allMethodsEntry);
                entries.Add(nativeImageEntry);
                entries.Add(configFilesEntry);
                // When the project has a blackbox entry array, it replaces the defaults wholesale
                // rather than merging with them, and its entries get no Id. A missing
                // BlackboxFilter keeps the defaults.
                if (process.BlackboxFilter?.List.ListEntry != null)
                {
                    entries = new System.Collections.ArrayList();
                    foreach (ListEntry listEntry in process.BlackboxFilter.List.ListEntry)
                    {
                        // Group is reduced modulo 256 to fit a byte, so 257 becomes 1. A negative
                        // Group gives a negative remainder, which Convert.ToByte rejects with
                        // OverflowException, ending the fill.
                        var entry = new FilterEntry(FilterEntryKind.Blackbox)
                        {
                            Pattern = listEntry.Value,
                            IsIncluded = listEntry.Included,
                            IsExcluded = listEntry.Excluded,
                            Group = Convert.ToByte(listEntry.Group%256)
                        };
                        entries.Add(entry);
                    }
                }
                fontSetting.FilterChanged += EditConfiguration;
                fontSetting.SetEntries(entries);
                // The list is recreated so that the data trace editor gets its own entries; it is
                // empty when DataTraceFilter or its entries are absent.
                entries = new System.Collections.ArrayList();
                if (process.DataTraceFilter?.List.ListEntry != null)
                {
                    foreach (ListEntry listEntry in process.DataTraceFilter.List.ListEntry)
                    {
                        var entry = new FilterEntry(FilterEntryKind.Standard)
                        {
                            Pattern = listEntry.Value,
                            IsIncluded = listEntry.Included,
                            IsExcluded = listEntry.Excluded
                        };
                        entries.Add(entry);
                    }
                }
                secondaryColorSpinner.FilterChanged += EditConfiguration;
                secondaryColorSpinner.SetEntries(entries);

                // The performance counter section is optional. When its List exists, it is marked
                // Enabled in the project itself before being shown.
                ProjectTargetComputerTargetProcessPerformanceCounterList counterList = process.PerformanceCounter?.List;
                if (counterList != null)
                {
                    counterList.Enabled = true;
                    mappingPriorityNumeric.Value = Convert.ToDecimal(counterList.RefreshRate);
                    // The view model gets a new list with one new PerformanceCounterEntry per
                    // project entry, in the same order, with only IsEnabled and Path assigned. A
                    // null entry array throws at Length and ends the fill.
                    PerformanceCounterEntry[] counterEntries = new PerformanceCounterEntry[counterList.PerformanceCounterEntry.Length];
                    int index = 0;
                    foreach (PerformanceCounterEntry counter in counterList.PerformanceCounterEntry)
                    {
                        var copy = new PerformanceCounterEntry();
                        counterEntries[index] = copy;
                        copy.IsEnabled = counter.IsEnabled;
                        copy.Path = counter.Path;
                        index++;
                    }
                    columnsViewModel.PerformanceCounters = new System.Collections.Generic.List<PerformanceCounterEntry>(counterEntries);
                }

                // Updates to ProviderSource are bracketed by BeginInit and EndInit. The directory
                // provider is set even when the project yields no provider list.
                if (process.UserMarksDataProvider != null)
                {
                    //Begin update
                    ProviderSource.BeginInit();

                    // The provider list is taken from a clone of the project, so ProviderSource
                    // receives objects from the clone rather than from the project being edited.
                    // If Clone returns something other than a Project, the as cast gives null and
                    // the list is skipped.
                    var clonedProject = new ProjectCloner().Clone(project) as Project;
                    ProjectTargetComputerTargetProcessUserMarksDataProviderList providerList = clonedProject?.TargetComputer[0].TargetProcess[0].UserMarksDataProvider.List;

                    if (providerList != null)
                    {
                        // A fresh list object carries only the cloned entry array, and its other
                        // members, including Enabled, stay at their defaults. For that reason
                        // Enabled is shown from the original project instead.
                        var newProviderList = new ProjectTargetComputerTargetProcessUserMarksDataProviderList
                        {UserMarksDataProviderEntry = providerList.UserMarksDataProviderEntry};

                        ProjectTargetComputerTargetProcessUserMarksDataProviderList list = newProviderList;
                        UserMarksDataProviderEntry[] providerEntries = list.UserMarksDataProviderEntry;
                        bool hasEntries;
                        if (providerEntries == null)
                        {
                            hasEntries = false;
                        }
                        else
                        {
                            hasEntries = providerEntries.Length != 0;
                        }
                        // A null or empty entry array leaves ProviderSource.DataProviderList
                        // unchanged rather than clearing it.
                        if (hasEntries)
                        {
                            ProviderSource.DataProviderList = newProviderList;
                        }

                        mappingEnabledCheckBox.Checked = process.UserMarksDataProvider.List.Enabled;
                    }

                    ProviderSource.DirectoryProvider = new AppDirectoryProvider(SpeedTraceConfiguration.AppDir);

                    //End update
                    ProviderSource.EndInit();
                }

                //Set CPU trace
                entries = new System.Collections.ArrayList();
                // CPU trace filter entries are converted the same way as the other standard
                // filters; an absent filter gives an empty list.
                if (process.CPUTraceFilter?.List.ListEntry != null)
                {
                    foreach (ListEntry listEntry in process.CPUTraceFilter.List.ListEntry)
                    {
                        var entry = new FilterEntry(FilterEntryKind.Standard)
                        {
                            Pattern = listEntry.Value,
                            IsIncluded = listEntry.Included,
                            IsExcluded = listEntry.Excluded
                        };
                        entries.Add(entry);
                    }
                }
                accentColorSpinner.FilterChanged += EditConfiguration;
                accentColorSpinner.SetEntries(entries);

                // Set thread filter
                entries = new System.Collections.ArrayList();
                if (process.ThreadFilter?.List.ListEntry != null)
                {
                    // minimizeToTrayCheckBox is assigned only when the thread filter has an entry
                    // array; otherwise it keeps its state while the table still receives an empty
                    // list.
                    minimizeToTrayCheckBox.Checked = process.ThreadFilter.List.Enabled;
                    foreach (ListEntry listEntry in process.ThreadFilter.List.ListEntry)
                    {
                        var entry = new FilterEntry(FilterEntryKind.Standard)
                        {
                            Pattern = listEntry.Value,
                            IsIncluded = listEntry.Included,
                            IsExcluded = listEntry.Excluded
                        };
                        entries.Add(entry);
                    }
                }
                // No FilterChanged handler is attached for this table, unlike the filter editors.
                severityTable.SetEntries(entries);

                // Set callback filter
                ProjectTargetComputerTargetProcessCallbackAPI callbackApi = process.CallbackAPI;
                // A missing CallbackAPI is built with every section and callback object and stored
                // in the process, so the reads below can reach each callback's Enabled without a
                // null test.
                if (callbackApi == null)
                {
                    callbackApi = process.CallbackAPI = new ProjectTargetComputerTargetProcessCallbackAPI
                    {
                        DllToBeCalled = new ProjectTargetComputerTargetProcessCallbackAPIDllToBeCalled(),
                        TriggerFunctionCallbacks = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacks
                        {
                            StartTriggerCallback = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStartTriggerCallback()
                            , StopTriggerCallback = new ProjectTargetComputerTargetProcessCallbackAPITriggerFunctionCallbacksStopTriggerCallback()
                        },
                        EnterLeaveCallbacks = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacks
                        {
                            MethodEnterCallback = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodEnterCallback()
                            , MethodLeaveCallback = new ProjectTargetComputerTargetProcessCallbackAPIEnterLeaveCallbacksMethodLeaveCallback()
                        },
                        TraceFunctionCallbacks = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacks
                        {
                            StartTraceCallback = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStartTraceCallback()
                            , StopTraceCallback = new ProjectTargetComputerTargetProcessCallbackAPITraceFunctionCallbacksStopTraceCallback()
                        },
                        CallbackAPIParameters = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParameters
                        {
                            AccessArguments = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessArguments()
                            , AccessReturnValue = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersAccessReturnValue()
                            , MaxTraceStringLength = new ProjectTargetComputerTargetProcessCallbackAPICallbackAPIParametersMaxTraceStringLength()
                        }
                    };
                }
                // Each callback follows one pattern: its Enabled value checks a box, the box
                // decides whether the matching name field is editable, and the field shows the
                // function name.
                routeHeaderValueTextBox.Text = callbackApi.DllToBeCalled.DllName;
                routeQueryRequiredCheckBox.Checked = Convert.ToBoolean(callbackApi.TriggerFunctionCallbacks.StartTriggerCallback.Enabled);
                routeQueryNameTextBox.Enabled = routeQueryRequiredCheckBox.Checked;
                routeQueryNameTextBox.Text = callbackApi.TriggerFunctionCallbacks.StartTriggerCallback.Function.Name;
                routeQueryEnabledCheckBox.Checked = Convert.ToBoolean(callbackApi.TriggerFunctionCallbacks.StopTriggerCallback.Enabled);
                routeQueryValueTextBox.Enabled = routeQueryEnabledCheckBox.Checked;
                routeQueryValueTextBox.Text = callbackApi.TriggerFunctionCallbacks.StopTriggerCallback.Function.Name;
                routeTargetSecureCheckBox.Checked = Convert.ToBoolean(callbackApi.EnterLeaveCallbacks.MethodEnterCallback.Enabled);
                routeTargetHostTextBox.Enabled = routeTargetSecureCheckBox.Checked;
                routeTargetHostTextBox.Text = callbackApi.EnterLeaveCallbacks.MethodEnterCallback.Function.Name;
                routeTargetEnabledCheckBox.Checked = Convert.ToBoolean(callbackApi.EnterLeaveCallbacks.MethodLeaveCallback.Enabled);
                routeTargetTextBox.Enabled = routeTargetEnabledCheckBox.Checked;
                routeTargetTextBox.Text = callbackApi.EnterLeaveCallbacks.MethodLeaveCallback.Function.Name;
                routeMatchCheckBox.Checked = Convert.ToBoolean(callbackApi.TraceFunctionCallbacks.StartTraceCallback.Enabled);
                routePathTextBox.Enabled = routeMatchCheckBox.Checked;
                routePathTextBox.Text = callbackApi.TraceFunctionCallbacks.StartTraceCallback.Function.Name;
                routeActiveCheckBox.Checked = Convert.ToBoolean(callbackApi.TraceFunctionCallbacks.StopTraceCallback.Enabled);
                routeNameTextBox.Enabled = routeActiveCheckBox.Checked;
                routeNameTextBox.Text = callbackApi.TraceFunctionCallbacks.StopTraceCallback.Function.Name;

                routeRewriteAnchoredCheckBox.Checked = Convert.ToBoolean(callbackApi.CallbackAPIParameters.AccessArguments.Enabled);
                // A project without DataTraceFilter leaves this box unchecked.
                logRequestsCheckBox.Checked = process.DataTraceFilter != null && Convert.ToBoolean(process.DataTraceFilter.List.IncludeExceptions);

                routeRewriteEnabledCheckBox.Checked = Convert.ToBoolean(callbackApi.CallbackAPIParameters.AccessReturnValue.Enabled);

                // The data trace filter editor is enabled by the AccessArguments box, not by a
                // flag of DataTraceFilter.
                secondaryColorSpinner.FilterEnabled = routeRewriteAnchoredCheckBox.Checked;
                // MaxTraceStringLength may be null; then timeoutNumeric keeps its text.
                if (callbackApi.CallbackAPIParameters.MaxTraceStringLength != null)
                {
                    timeoutNumeric.Text = Convert.ToString(callbackApi.CallbackAPIParameters.MaxTraceStringLength.Value);
                }

                if (process.Advanced == null)
                {
                    // A missing Advanced section is created and stored in the project.
                    // SystemEvents, UsePreInstrumentedAssemblies, RestrictToOneCpu and
                    // TraceGCDetails are not created, so the reads of them below treat an absent
                    // section as off.
                    process.Advanced = new ProjectTargetComputerTargetProcessAdvanced
                    {
                        AccessSnapshots = new ProjectTargetComputerTargetProcessAdvancedAccessSnapshots(),
                        EnableJITCompilation = new ProjectTargetComputerTargetProcessAdvancedEnableJITCompilation(),
                        FilterPermanent = new ProjectTargetComputerTargetProcessAdvancedFilterPermanent(),
                        TraceUnmanagedCode = new ProjectTargetComputerTargetProcessAdvancedTraceUnmanagedCode(),
                        DisableInlining = new ProjectTargetComputerTargetProcessAdvancedDisableInlining(),
                        DisableThreadMonitoring = new ProjectTargetComputerTargetProcessAdvancedDisableThreadMonitoring(),
                        UseCallbackReturnValue = new ProjectTargetComputerTargetProcessAdvancedUseCallbackReturnValue(),
                        ThreadSuspendMonitoring = new ProjectTargetComputerTargetProcessAdvancedThreadSuspendMonitoring {EnabledSpecified = true}
                    };
                }
                // When the box is hidden, it is forced checked. Control.Visible reads false while
                // any parent is hidden, so a fill done before the form is shown checks it whatever
                // FilterPermanent says.
                compressOutputCheckBox.Checked = !compressOutputCheckBox.Visible || process.Advanced.FilterPermanent.Enabled;
                // The chained assignment writes IncludeTinyMethods into
                // IncludeTinyMethodsSpecified on the project, and the box shows that same value.
                confirmDeleteCheckBox.Checked = process.Advanced.FilterPermanent.IncludeTinyMethodsSpecified = process.Advanced.FilterPermanent.IncludeTinyMethods;
                alertOnWarningCheckBox.Checked = process.Advanced.AccessSnapshots.Enabled;
                confirmCheckBox.Checked = process.Advanced.EnableJITCompilation.Enabled;
                // HandleCheckChanged is attached after the first assignment so that it does not
                // run for it. The later assignment of the same value raises no CheckedChanged,
                // since a CheckBox raises it only when its state changes.
                confirmCheckBox.CheckedChanged += HandleCheckChanged;
                captureReturnValuesCheckBox.Checked = process.Advanced.TraceUnmanagedCode.Enabled;
                routeAuthEnabledCheckBox.Checked = process.Advanced.DisableInlining.Enabled;
                // Boxes for optional Advanced sections are unchecked when the section is null.
                profileAutoSaveCheckBox.Checked = process.Advanced.SystemEvents != null && process.Advanced.SystemEvents.RecordAsyncOperations > 0;
                alertSoundCheckBox.Checked = process.Advanced.UsePreInstrumentedAssemblies != null && process.Advanced.UsePreInstrumentedAssemblies.Enabled;
                alertEmailCheckBox.Checked = process.Advanced.GeneratePreInstrumentedAssemblies != null && process.Advanced.GeneratePreInstrumentedAssemblies.Enabled;
                showProcessNamesCheckBox.Checked = process.Advanced.RestrictToOneCpu != null && process.Advanced.RestrictToOneCpu.Enabled;
                // Both handlers are called directly, with null sender and arguments, after the
                // boxes they follow have been set.
                SetTargetControlsEnabled(null, null);
                OnSecondOptionChanged(null, null);
                // A missing RestrictToOneCpu section counts as affinity 0.
                int affinity = process.Advanced.RestrictToOneCpu != null ? process.Advanced.RestrictToOneCpu.Affinity : 0;
                if (affinity > 0)
                {
                    // The affinity mask is accepted only if it is a power of two, and its exponent
                    // is the CPU index. An affinity of 8 gives 3, shown in retryDelayNumeric. An
                    // affinity of 6 gives about 2.585 and leaves the control unchanged. The cast
                    // truncates, so an exponent just under a whole number, such as 2.999, is also
                    // rejected.
                    double exponent = Math.Log(affinity)/Math.Log(2);
                    if (Math.Abs(exponent - (int) exponent) < 0.01)
                    {
                        retryDelayNumeric.Value = Convert.ToDecimal(exponent);
                    }
                }
                else
                {
                    // An affinity of 0 or less checks groupByServiceCheckBox; the other branch
                    // does not uncheck it.
                    groupByServiceCheckBox.Checked = true;
                }
                // These two sections are created in the project when missing,
                // ThreadSuspendMonitoring with EnabledSpecified set, so the reads below need no
                // null tests.
                if (process.Advanced.DisableThreadMonitoring == null)
                {
                    process.Advanced.DisableThreadMonitoring = new ProjectTargetComputerTargetProcessAdvancedDisableThreadMonitoring();
                }
                if (process.Advanced.ThreadSuspendMonitoring == null)
                {
                    process.Advanced.ThreadSuspendMonitoring = new ProjectTargetComputerTargetProcessAdvancedThreadSuspendMonitoring {EnabledSpecified = true};
                }
                autoRefreshCheckBox.Checked = process.Advanced.TraceGCDetails != null && process.Advanced.TraceGCDetails.Enabled;
                enableTracingCheckBox.Checked = process.Advanced.ThreadSuspendMonitoring.Enabled;
                // DisableThreadMonitoring.Enabled is written as false in the project whatever was
                // stored, and logResponsesCheckBox is unchecked on every fill that reaches this
                // point.
                process.Advanced.DisableThreadMonitoring.Enabled = false;
                logResponsesCheckBox.Checked = process.Advanced.DisableThreadMonitoring.Enabled = false;
                captureExceptionsCheckBox.Checked = process.Advanced.UseCallbackReturnValue.Enabled;
                alertOnWarningCheckBox.Checked = process.Advanced.AccessSnapshots.Enabled;
                confirmCheckBox.Checked = process.Advanced.EnableJITCompilation.Enabled;
                // GlobalMemorySize is shown in megabytes by dividing it by MegabyteInBytes.
                flushIntervalNumeric.Value = new decimal(process.Advanced.GlobalMemorySize/MegabyteInBytes);
                // A missing WriteSyncPoints section leaves captureSqlCheckBox as it was.
                if (process.Advanced.WriteSyncPoints != null)
                {
                    captureSqlCheckBox.Checked = process.Advanced.WriteSyncPoints.Enabled;
                }
                // CPU time settings apply only when the section exists and Enabled is specified;
                // otherwise the whole alerts group is disabled. The first branch does not set the
                // group back to enabled.
                if (process.Advanced.RecordCPUTimes != null && process.Advanced.RecordCPUTimes.EnabledSpecified)
                {
                    showThreadIdsCheckBox.Checked = process.Advanced.RecordCPUTimes.Enabled;
                    if (process.Advanced.RecordCPUTimes.ThresholdSpecified)
                    {
                        bufferCountNumeric.Value = Convert.ToDecimal(process.Advanced.RecordCPUTimes.Threshold);
                    }
                    // Type 1 selects the summary option; every other value selects the detailed
                    // one.
                    summaryOptionRadioButton.Checked = process.Advanced.RecordCPUTimes.Type == 1;
                    detailedOptionRadioButton.Checked = !summaryOptionRadioButton.Checked;
                }
                else
                {
                    alertsGroupBox.Enabled = false;
                }
                if (process.Advanced.SystemEvents != null)
                {
                    // Each Record and Capture flag counts only when its Specified companion is
                    // true, so an unspecified flag shows unchecked.
                    showHiddenCheckBox.Checked = (process.Advanced.SystemEvents.RecordFileIOSpecified && process.Advanced.SystemEvents.RecordFileIO);
                    compactRowsCheckBox.Checked = (process.Advanced.SystemEvents.RecordNetworkSpecified && process.Advanced.SystemEvents.RecordNetwork);
                    useDarkThemeCheckBox.Checked = (process.Advanced.SystemEvents.RecordRegistrySpecified && process.Advanced.SystemEvents.RecordRegistry);
                    expandAllCheckBox.Checked = (process.Advanced.SystemEvents.RecordDebugOutputSpecified && process.Advanced.SystemEvents.RecordDebugOutput);
                    profileAutoSaveCheckBox.Checked = process.Advanced.SystemEvents.RecordAsyncOperations > 0;
                    mappingCaseSensitiveCheckBox.Checked = (process.Advanced.SystemEvents.CaptureFileIOWithDataSpecified && process.Advanced.SystemEvents.CaptureFileIOWithData);
                    mappingInvertCheckBox.Checked = (process.Advanced.SystemEvents.CaptureNetworkWithDataSpecified && process.Advanced.SystemEvents.CaptureNetworkWithData);
                    mappingRegexCheckBox.Checked = (process.Advanced.SystemEvents.CaptureRegistryWithDataSpecified && process.Advanced.SystemEvents.CaptureRegistryWithData);
                    mappingHeightNumeric.Value = Convert.ToDecimal(process.Advanced.SystemEvents.FileIODataLimit);
                    mappingWidthNumeric.Value = Convert.ToDecimal(process.Advanced.SystemEvents.NetworkDataLimit);
                    mappingOffsetNumeric.Value = Convert.ToDecimal(process.Advanced.SystemEvents.RegistryDataLimit);
                    // Enabling cascades: a capture box is editable only if its record box is
                    // checked, and a data limit only if its capture box is both editable and
                    // checked. For example, RecordFileIO true with CaptureFileIOWithData false
                    // leaves mappingCaseSensitiveCheckBox editable but unchecked and
                    // mappingHeightNumeric disabled.
                    mappingCaseSensitiveCheckBox.Enabled = showHiddenCheckBox.Checked;
                    mappingInvertCheckBox.Enabled = compactRowsCheckBox.Checked;
                    mappingRegexCheckBox.Enabled = useDarkThemeCheckBox.Checked;
                    mappingHeightNumeric.Enabled = mappingCaseSensitiveCheckBox.Enabled && mappingCaseSensitiveCheckBox.Checked;
                    mappingWidthNumeric.Enabled = mappingInvertCheckBox.Enabled && mappingInvertCheckBox.Checked;
                    mappingOffsetNumeric.Enabled = mappingRegexCheckBox.Enabled && mappingRegexCheckBox.Checked;
                }
                // GetCrashedProcesses and UserTrace are optional; when either is null, its box
                // keeps its earlier value.
                if (process.Advanced.GetCrashedProcesses != null)
                {
                    alertOnErrorCheckBox.Checked = process.Advanced.GetCrashedProcesses.Enabled;
                }
                if (process.Advanced.UserTrace != null)
                {
                    showTooltipsCheckBox.Checked = process.Advanced.UserTrace.Enabled;
                }
            }
            catch (Exception ex)
            {
                // The exception is only reported here. Nothing is rethrown and no control is
                // reset, so the caller cannot tell from the return that the fill stopped early.
                MainForm.ReportError(ex);
            }
        }
    }
}
