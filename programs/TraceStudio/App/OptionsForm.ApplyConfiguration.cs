/*
 * Copies the options form's control values into the first target computer and first target process
 * of a project configuration, creating missing nested configuration nodes before writing into
 * them. Event handlers keep related controls in step: the target radio button switches which text
 * boxes are editable, text edits update the asterisk on the tab, and the start-arguments text is
 * rebuilt from the description box. On closing, a thread-pool work item reads the computer name
 * and hands the output-directory check back to the UI thread through BeginInvoke. The logging
 * helpers format a message and pass it, with a category string, to the viewState delegate when one
 * is attached.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using WeifenLuo.WinFormsUI.Docking;
using ConfigurationXPT = Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT;

namespace App
{
    internal sealed partial class OptionsForm : DockContent, IProjectDocument, IDockContent, IContextMenuStripHost, ISupportInitialize, IShutdownPolicy
    {
        /// <summary>
        /// A null Project returns without changes. Only TargetComputer[0] and its TargetProcess[0]
        /// are written; if either array is empty, the resulting exception reaches the outer catch.
        /// Any exception is reported and logged, and assignments made before the failure stay in
        /// the configuration.
        /// </summary>
        private void ApplyFormToConfiguration(ConfigurationXPT configuration)
        {
            try
            {
                if (configuration.Project == null)
                    return;
                configuration.Project.TargetComputer[0].Name = computerNameTextBox.Text;
                configuration.Project.TargetComputer[0].Password = customHostTextBox.Text;
                configuration.Project.TargetComputer[0].PasswordEnabled = customHostCheck.Checked;
                // The Specified flag is set unconditionally, so PasswordEnabled is marked as
                // present even when the check box is unchecked.
                configuration.Project.TargetComputer[0].PasswordEnabledSpecified = true;

                ProjectTargetComputerTargetProcess p = configuration.Project.TargetComputer[0].TargetProcess[0];
                p.Name = pathTextBox.Text;
                p.Enabled = cpuCheckBox.Checked;
                p.StartArgumentsEnabled = autoStartCheckBox.Checked;

                // Trigger, Start and Arming are created only when null, so other arming settings
                // already present are kept and only Immediate is overwritten.
                if (p.Trigger == null)
                {
                    p.Trigger = new ProjectTargetComputerTargetProcessTrigger();
                }
                ProjectTargetComputerTargetProcessTrigger triggerConfiguration = p.Trigger;
                if (triggerConfiguration.Start == null)
                {
                    triggerConfiguration.Start = new ProjectTargetComputerTargetProcessTriggerStart();
                }
                if (triggerConfiguration.Start.Arming == null)
                {
                    triggerConfiguration.Start.Arming = new ProjectTargetComputerTargetProcessTriggerStartArming();
                }
                triggerConfiguration.Start.Arming.Immediate = ioCheckBox.Checked;
                // Memory is replaced with a new object, so any Memory field not listed here falls
                // back to its default. The allocation-stack focus values come from sessionManager
                // rather than from controls on this form.
                p.Memory = new ProjectTargetComputerTargetProcessMemory()
                {
                    CaptureMemoryOverview = verboseCheckBox.Checked,
                    CaptureMemoryHeapDetails = showStatsCheckBox.Checked,
                    RecordManagedAllocStacks = alertEmailCheckBox.Checked,

                    EnableGCRootTracking = alertLogCheckBox.Checked,
                    EnableGDIResourceTracking = alertSoundCheckBox.Checked,
                    EnableDisposeTracking = attachOnStartCheckBox.Checked,
                    EnableDebugEvents = syncStackCheckBox.Checked,
                    EnableFileIoEvents = syncGcCheckBox.Checked,
                    IncludeFileIoEventsData = syncFlushCheckBox.Checked,
                    EnableNetworkEvents = syncAutoCheckBox.Checked,
                    IncludeNetworkEventsData = syncEnabledCheckBox.Checked,
                    FileIoEventsDataLimit = (long)syncCountUpDown.Value,
                    NetworkEventsDataLimit = (long)syncIntervalUpDown.Value,
                    EnableGCEvents = alertEnabledCheckBox.Checked,
                    AllocationStacksIncludeFrameworkMethods = sessionManager.IncludeFrameworkMethods,
                    AllocationStacksEnableFocus = sessionManager.EnableFocus,
                    AllocationStacksFocus = sessionManager.FocusText
                };

                // The performance type depends on which tab page is currently in the tab control.
                // syncTabPage is tested first, so it wins when both pages are present; when
                // neither is present, the initial value is kept.
                string performanceType = StringResources.DecodeString(746);
                if (mainTabControl.TabPages.Contains(syncTabPage))
                {
                    performanceType = StringResources.DecodeString(3843);
                }
                else if (mainTabControl.TabPages.Contains(filterTabPage))
                {
                    performanceType = StringResources.DecodeString(3858);
                }

                // Performance is also rebuilt from scratch. The sampling rate is cast to long
                // before double, which drops the fraction (2.7 becomes 2, then 2.0).
                // IncludeAsyncOperations is stored as 1 or 0, and the include and exclude entry
                // texts have one separator string replaced by another before they are stored.
                p.Performance = new ProjectTargetComputerTargetProcessPerformance()
                {
                    EnablePerformanceTimeline = thresholdEnabledCheckBox.Checked,
                    PerformanceTimelineSnapshotRate = (long)thresholdUpDown.Value,
                    ProfilerSamplingRateMs = (double)(long)durationUpDown.Value,
                    IncludeAsyncOperations = pauseOnStartCheckBox.Checked ? 1 : 0,
                    IncludeAsyncOperationsSpecified = true,
                    EnableDebugEvents = filterWholeCheckBox.Checked,
                    EnableFileIoEvents = filterRegexCheckBox.Checked,
                    IncludeFileIoEventsData = filterCaseCheckBox.Checked,
                    EnableNetworkEvents = filterTypeCheckBox.Checked,
                    IncludeNetworkEventsData = filterNameCheckBox.Checked,
                    FileIoEventsDataLimit = (long)filterMaxUpDown.Value,
                    NetworkEventsDataLimit = (long)filterCountUpDown.Value,
                    EnableJITEvents = filterInvertCheckBox.Checked,
                    EnableGCEvents = filterExcludeCheckBox.Checked,
                    EnableExceptionStacks = filterIncludeCheckBox.Checked,
                    PerformanceType = performanceType,
                    PerformanceEnableJITInlining = filterEnabledCheckBox.Checked,
                    PerformanceInstrumentationMyFocusEnabled = notesEnabledCheckBox.Checked,
                    PerformanceInstrumentationMyFocus = notesTextBox.Text,
                    PerformanceInstrumentationMyFocusTypeSpecified = true,
                    PerformanceInstrumentationMyFocusType = helpPrimaryRadioButton.Checked ? 1 : 0,
                    PerformanceInstrumentationMySimplify = helpTextBox.Text,
                    PerformanceInstrumentationEnableSelectiveInstrumentation = helpEnabledCheckBox.Checked,
                    PerformanceInstrumentationIncludeEntries = aboutPanel.Text.Replace(StringResources.DecodeString(3855), StringResources.DecodeString(3846)),
                    PerformanceInstrumentationExcludeEntries = helpPanel.Text.Replace(StringResources.DecodeString(3855), StringResources.DecodeString(3846))
                };
                filterEnabledCheckBox.Checked = p.Performance.PerformanceEnableJITInlining;
                notesEnabledCheckBox.Checked = p.Performance.PerformanceInstrumentationMyFocusEnabled;
                helpEnabledCheckBox.Checked = p.Performance.PerformanceInstrumentationEnableSelectiveInstrumentation;

                // Only the Specified flags of the auto-save values are set here, so existing
                // auto-save values in the TraceBuffer are kept and marked as present.
                if (p.TraceBuffer == null)
                {
                    p.TraceBuffer = new ProjectTargetComputerTargetProcessTraceBuffer();
                }
                ProjectTargetComputerTargetProcessTraceBuffer tb = p.TraceBuffer;
                tb.AutoSaveToDiskSpecified = true;
                tb.AutoSaveMaxSizeSpecified = true;
                tb.AutoSaveCacheSizeSpecified = true;
                tb.OutputStorageDirectoryEnabled = customOutputDirCheck.Checked;
                tb.OutputStorageDirectory = outputDirTextBox.Text;
                tb.OutputStorageDirectoryEnabledSpecified = true;
                tb.AutoSaveMaxNumberOfFilesSpecified = true;

                if (p.UserMarksDataProvider == null)
                {
                    p.UserMarksDataProvider = new ProjectTargetComputerTargetProcessUserMarksDataProvider();
                }
                ProjectTargetComputerTargetProcessUserMarksDataProvider dataProvider = p.UserMarksDataProvider;
                // The list is first built with an empty entry array and the check box state. Its
                // entries are then replaced by those of a ProjectCloner.Clone of the timeline
                // view's list, not by the view's own list object.
                dataProvider.List = new ProjectTargetComputerTargetProcessUserMarksDataProviderList()
                {
                    UserMarksDataProviderEntry = new UserMarksDataProviderEntry[0],
                    Enabled = showTimelineCheckBox.Checked
                };
                dataProvider.List.UserMarksDataProviderEntry = ProjectCloner.Clone<ProjectTargetComputerTargetProcessUserMarksDataProviderList>(timelineView.DataProviderList).UserMarksDataProviderEntry;

                // ExtraLines is only made to exist; no values are written into it.
                if (p.ExtraLines == null)
                {
                    p.ExtraLines = new ProjectTargetComputerTargetProcessExtraLines();
                }

                if (p.StartCommand == null)
                {
                    p.StartCommand = new ProjectTargetComputerTargetProcessStartCommand();
                }
                ProjectTargetComputerTargetProcessStartCommand sc = p.StartCommand;
                // The start location is the project file path. Working directory and arguments
                // come from two text boxes, and Count is formatted with the invariant culture, so
                // the decimal separator is always '.'.
                sc.Location = ProjectFilePath;
                sc.WorkingDirectory = fileNameTextBox.Text;
                sc.Arguments = descriptionTextBox.Text;
                p.StartArguments = filterTextBox.Text;
                p.ApplicationPoolFilter = projectNameTextBox.Text;
                p.Count = bufferSizeUpDown.Value.ToString(CultureInfo.InvariantCulture);
                sc.StartFromDesktopSpecified = true;
                sc.StartFromDesktop = fileSourceRadio.Checked;
                // The sync-point interval is carried over from the current project when one is
                // loaded. Any exception, such as a missing Advanced node, is swallowed so that the
                // remaining steps still run.
                try
                {
                    if (CurrentProject != null)
                    {
                        p.Advanced.WriteSyncPoints.SyncPointIntervalInBytes = CurrentProject.TargetComputer[0].TargetProcess[0].Advanced.WriteSyncPoints.SyncPointIntervalInBytes;
                    }
                }
                catch { }
                // Spaces, then quotes, then spaces again are trimmed before wrapping. For example,
                // '  "C:\a b"  ' becomes 'C:\a b', which is then enclosed by the two decoded
                // strings.
                if (enforceArgumentQuoting)
                {
                    sc.Arguments = sc.Arguments.Trim(' ');
                    sc.Arguments = sc.Arguments.Trim('\"');
                    sc.Arguments = sc.Arguments.Trim(' ');
                    sc.Arguments = StringResources.DecodeString(2801) + sc.Arguments + StringResources.DecodeString(2804);
                }
            }
            catch (Exception ex)
            {
                MainForm.ReportError(ex);
                LogError(StringResources.DecodeString(3861));
            }
        }
        /// <summary>
        /// Comparisons are exact and case-sensitive. A string matching none of the four values,
        /// null included, falls back to minutes, the same result as the first match.
        /// </summary>
        private ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit ParseStartDelayUnit(string s)
        {
            if (s == StringResources.DecodeString(3884))
                return ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.minutes;
            else
                if (s == StringResources.DecodeString(3893))
                    return ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.seconds;
                else if (s == StringResources.DecodeString(3904))
                    return ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.hours;
                else if (s == StringResources.DecodeString(3681))
                    return ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.milliseconds;
                else
                    return ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.minutes;
        }
        private void OnSourceArgumentsTextChanged(object sender, EventArgs e)
        {
            // The ?? guards against a null Text value, so the description box always receives a
            // string.
            descriptionTextBox.Text = commandTextBox.Text ?? "";
        }
        private void UpdateStartArgumentsText(object sender, EventArgs e)
        {
            // This check is case-insensitive and uses the current culture. An empty pathTextBox is
            // contained in any path, so in that case the method always continues.
            if (!ProjectFilePath.ToLower().Contains(pathTextBox.Text.ToLower()))
                return;
            // Asterisks are trimmed first and quotes second, so '"*x*"' keeps its inner stars and
            // becomes '*x*'. The result is enclosed on both sides by the same decoded string, and
            // it is cleared when it equals the decoded comparison value.
            string argsText = StringResources.DecodeString(1446) + descriptionTextBox.Text.Trim('*').Trim('\"') + StringResources.DecodeString(1446);
            if (argsText == StringResources.DecodeString(1449))
                argsText = "";
            filterTextBox.Text = argsText;
        }
        private void OnDisplayChangedNoOp(object sender, EventArgs e)
        {
        }
        private void OnLayoutChangedNoOp(object sender, EventArgs e)
        {
        }
        private void OnFormClosing(object sender, CancelEventArgs e)
        {
            // The directory check is only queued, so the close is never cancelled here and the
            // check runs after this handler returns.
            QueueOutputDirectoryCheck();
        }
        private bool QueueOutputDirectoryCheck()
        {
            // Returns true whatever QueueUserWorkItem reports; the check itself runs later on a
            // pool thread.
            bool refreshStarted = ThreadPool.QueueUserWorkItem(new WaitCallback(this.ValidateOutputDirectoryWorker));
            return true;
        }
        /// <summary>
        /// Runs on a thread-pool thread. Its result reaches the UI thread only through BeginInvoke,
        /// which needs a window handle, so the method quits when the form is not yet created. Any
        /// exception is swallowed.
        /// </summary>
        private void ValidateOutputDirectoryWorker(object obj)
        {
            try
            {
                if (isReadOnly)
                    return;
                string targetComputerName = computerNameTextBox.Text;
                // The IsValidComputerName result is passed on as the isLocal flag for the
                // directory check.
                bool isLocal = IsValidComputerName(targetComputerName);
                if (!Created)
                {
                    // Must wait until after OnHandleCreated has been invoked
                    return;
                }

                // The flag travels as the sender argument and the EventArgs is null;
                // ApplyValidationResult unboxes the sender back to bool.
                IAsyncResult brokenResult = BeginInvoke(new EventHandler(ApplyValidationResult), new object[] { isLocal, null });
            }
            catch { }
        }
        private void ApplyValidationResult(object sender, EventArgs e)
        {
            // Runs on the UI thread because it was dispatched with BeginInvoke.
            bool result = ValidateOutputDirectory((bool)sender);
        }
        /// <summary>
        /// The configured output directory is used unless the custom check box is ticked and the
        /// text box is non-empty. The path then has to pass four checks in order: the required
        /// ending is appended if it is missing, the prefix is checked for remote targets, the
        /// parameterless overload runs, and the directory must exist. Only ArgumentException is
        /// caught and turned into false.
        /// </summary>
        private bool ValidateOutputDirectory(bool isLocal)
        {
            try
            {
                string outputDir = SpeedTraceConfiguration.OutputDir;
                if (!String.IsNullOrEmpty(outputDirTextBox.Text))
                {
                    if (customOutputDirCheck.Checked)
                    {
                        outputDir = outputDirTextBox.Text;
                    }
                }
                if (!outputDir.EndsWith(StringResources.DecodeString(3913)))
                {
                    outputDir += StringResources.DecodeString(3913);
                }


                if (!isLocal)
                {
                    if (!outputDir.StartsWith(StringResources.DecodeString(3916)))
                    {
                        string message = StringResources.DecodeString(3921);
                        // Each failure selects the tab that holds the directory box, shows the
                        // message on that box and logs it before returning false.
                        mainTabControl.SelectedTab = gcRootTabPage;
                        errorProvider.SetError(outputDirTextBox, message);
                        LogError(message);
                        return false;
                    }
                }

                if (!ValidateOutputDirectory())
                    return false;

                if (!Directory.Exists(outputDir))
                {
                    string message = StringResources.DecodeString(4103);
                    mainTabControl.SelectedTab = gcRootTabPage;
                    errorProvider.SetError(outputDirTextBox, message);
                    LogError(message);
                    return false;
                }

                string newoutdir = SpeedTraceConfiguration.createDirectory(outputDir, SpeedTraceConfiguration.OutputDir, StringResources.DecodeString(4176));
                // The comparison ignores case and trailing backslashes, so 'C:\Out\' and 'c:\out'
                // count as equal and the text box is left unchanged.
                if (newoutdir.ToLower().TrimEnd('\\') != outputDirTextBox.Text.ToLower().TrimEnd('\\'))
                {
                    outputDirTextBox.Text = newoutdir;
                }
                
                bool refreshed = RefreshOutputDirectory();
                return true;
            }
            catch (ArgumentException ae)
            {
                LogError(ae.Message);
                return false;
            }
        }
        /// <summary>
        /// Does nothing when no viewState handler is attached. The message is used as a format
        /// string, so any literal braces in it must be doubled or String.Format throws
        /// FormatException.
        /// </summary>
        private void LogError(string message, params object[] values)
        {
            if (viewState == null)
                return;
            viewState(this, ProjectNode, StringResources.DecodeString(4225), String.Format(message, values));
        }
        /// <summary>
        /// Same pattern as LogError, with a different category string.
        /// </summary>
        private void LogWarning(string message, params object[] values)
        {
            if (viewState == null)
                return;
            viewState(this, ProjectNode, StringResources.DecodeString(4236), String.Format(message, values));
        }
        private void LogMessage4(string caption, params object[] values)
        {
            // The null-conditional Invoke skips the call when no handler is attached, as the
            // explicit null checks above do.
            viewState?.Invoke(this, ProjectNode, StringResources.DecodeString(4251), String.Format(caption, values));
        }
        private void BrowseSampleFile(object sender, System.EventArgs e)
        {
            try
            {
                OpenFileDialog exeFileDialog = new OpenFileDialog();
                exeFileDialog.RestoreDirectory = true;
                exeFileDialog.Filter = StringResources.DecodeString(4260);
                exeFileDialog.FileName = "";
                exeFileDialog.CheckFileExists = true;
                exeFileDialog.CheckPathExists = true;

                // The samples directory is the starting default. It is replaced by the project
                // file's directory when that directory exists, and if reading that directory
                // throws, the samples directory is checked again instead.
                string defaultInitialDir = SpeedTraceConfiguration.SamplesDir;
                exeFileDialog.InitialDirectory = defaultInitialDir;

                string projectFilePath = ProjectFilePath;
                string startingDirLocation;
                try
                {
                    startingDirLocation = PathHelper.GetDirectoryName(projectFilePath);
                    if (Directory.Exists(startingDirLocation))
                        exeFileDialog.InitialDirectory = startingDirLocation;
                }
                catch
                {
                    startingDirLocation = defaultInitialDir;
                    try
                    {
                        if (Directory.Exists(startingDirLocation))
                            exeFileDialog.InitialDirectory = startingDirLocation;
                    }
                    catch { } // just resort to default
                }
                // Cancelling the dialog leaves every control unchanged.
                if (exeFileDialog.ShowDialog() != DialogResult.OK)
                    return;
                configPathTextBox.Text = exeFileDialog.FileName;
                // Updates the tab mark as a manual edit would, then selects the default target
                // radio button.
                OnSettingsTextChanged(sender, e);
                defaultRadioButton.Checked = true;
            }
            catch (Exception ex)
            {
                // The full exception text goes to catchedException, and a fixed decoded message
                // goes to the log.
                catchedException(ex.ToString());
                LogError(StringResources.DecodeString(4404));
            }

        }
        /// <summary>
        /// With the default target off, the path and description boxes are disabled and the file
        /// source radio is checked. With it on, they are enabled, the file source radio is cleared
        /// and cpuCheckBox is forced on. Either way the project file fields are refreshed
        /// afterwards.
        /// </summary>
        private void UpdateTargetControlsState(object sender, EventArgs e)
        {
            if (defaultRadioButton.Checked == false)
            {
                configPathTextBox.Enabled = false;
                descriptionTextBox.Enabled = false;
                fileSourceRadio.Checked = true;
            }
            else
            {
                configPathTextBox.Enabled = true;
                descriptionTextBox.Enabled = true;
                fileSourceRadio.Checked = false;
                cpuCheckBox.Checked = true;

            }
            UpdateProjectFileFields(null, null);
        }
        private void UpdateFocusEnabled(object sender, EventArgs e)
        {
            // The path box is editable only while cpuCheckBox is checked; that box's state is
            // stored as the process's Enabled flag.
            pathTextBox.Enabled = cpuCheckBox.Checked;
        }
        private void OnSettingsTextChanged(object sender, EventArgs e)
        {
            UpdateTabDirtyMark();
            // Every settings change updates the tab mark, but only an edit of the output directory
            // box also refreshes the output directory.
            if (sender == outputDirTextBox)
            {
                bool treeUpdated = RefreshOutputDirectory();
            }
        }
        private void UpdateTabDirtyMark()
        {
            // A single asterisk is appended while CanClose returns true. Otherwise all trailing
            // asterisks are removed, and statusSource is then told the same CanClose result.
            if (CanClose())
            {
                if (!TabText.EndsWith("*"))
                    TabText += "*";
            }
            else
            {
                TabText = TabText.TrimEnd('*');
            }
            if (statusSource != null)
                statusSource(this, CanClose());
        }
    }
}
