/*
 * Holds the form's start validation, its control event handlers, a background disk-space check,
 * properties that read the controls, and helpers for copying the project, retrying an open, layout
 * persistence and disposal. ValidateAndStart starts an upload-path check on a worker thread, runs
 * the synchronous checks while it works, then waits for its result before the output-directory and
 * target checks. Every failed check throws an ArgumentException, and its catch re-enables
 * newToolButton and calls PerformUpload(false) before rethrowing. Most handlers copy one
 * checkbox's state into another control's Enabled or Checked state and then call
 * UpdateTabTextDirty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.TraceAgent.Configuration;
using TraceOutputV1_3 = Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace App
{
#pragma warning disable 162, 219, 414, 618, 1591

    #region TraceConfigurationForm class
    internal sealed partial class TraceConfigurationForm : WeifenLuo.WinFormsUI.Docking.DockContent, IProjectDocument,
        System.ComponentModel.ISupportInitialize, IShutdownPolicy
    {
        #region Perform selfstart property changed

        /// <summary>
        /// validates the configuration, throws an ArgumentException at the first failing check
        /// </summary>
        /// <param name="simpleMode">passed on to the target check</param>
        private bool ValidateAndStart(bool simpleMode)
        {
            // Any exception thrown by the checks below reaches the catch at the end, which resets
            // the toolbar and upload state and then rethrows to the caller.
            try
            {
                // BeginInvoke runs PathHelper.CheckUploadPath on a thread-pool thread, so the path
                // check overlaps the checks that follow; EndInvoke further down collects its
                // result.
                StartProcessDelegate aDoCheckUploadPath = new StartProcessDelegate(PathHelper.CheckUploadPath);
                IAsyncResult aRes = aDoCheckUploadPath.BeginInvoke(this.exportPathTextBox.Text, null, null);

                TraceOutputV1_3.Project aPrj = this.ParentProject;
                // Only the first target computer and its first target process are consulted;
                // StartFromDesktop being true selects the branch that checks just the range.
                bool aNotStarted = aPrj.TargetComputer[0].TargetProcess[0].StartCommand.StartFromDesktop;
                if (aNotStarted)
                {
                    if (this.IsManualRangeEnabled)
                    {
                        // IsRangeValid is true when maxDepthNumeric is not below
                        // maxEntriesNumeric, e.g. 5 and 3 pass while 3 and 5 throw.
                        if (!this.IsRangeValid())
                        {
                            // The tab is switched before throwing so the page holding the
                            // offending values is visible when the error reaches the user.
                            this.mainTabControl.SelectedTab = this.routeAuthTab;
                            throw new System.ArgumentException(StringResources.DecodeString(22350));
                        }
                    }
                }
                else
                {
                    if (this.IsManualRangeEnabled)
                    {
                        if (!this.IsRangeValid())
                        {
                            this.mainTabControl.SelectedTab = this.routeAuthTab;
                            // Unlike the branch above, this one also puts an error marker on
                            // maxDepthNumeric, using the same text as the exception.
                            this.validationErrorProvider.SetError(this.maxDepthNumeric, StringResources.DecodeString(22554));
                            throw new System.ArgumentException(StringResources.DecodeString(22554));
                        }
                    }

                    string aCommand = aPrj.TargetComputer[0].TargetProcess[0].StartCommand.Location;
                    string aArgs = aPrj.TargetComputer[0].TargetProcess[0].StartCommand.Arguments;

                    // Each of the three command and argument combinations below requires
                    // attachRadioButton to be checked; any other command skips this check. The
                    // command is compared case-sensitively, while the arguments are lower-cased
                    // first.
                    if (aCommand == StringResources.DecodeString(2298) && (aArgs.Length == 0))
                    {
                        if (!this.IsPathRelative)
                        {
                            string aMessage = StringResources.DecodeString(2343);
                            this.mainTabControl.SelectedTab = this.connectionTab;
                            this.validationErrorProvider.SetError(this.storagePathTextBox, aMessage);
                            throw new System.ArgumentException(aMessage);
                        }
                    }
                    else if (aCommand == StringResources.DecodeString(2386) && (aArgs.ToLower() == StringResources.DecodeString(2425)))
                    {
                        if (!this.IsPathRelative)
                        {
                            string aMessage = StringResources.DecodeString(2440);
                            this.mainTabControl.SelectedTab = this.connectionTab;
                            this.validationErrorProvider.SetError(this.storagePathTextBox, aMessage);
                            throw new System.ArgumentException(aMessage);
                        }
                    }
                    else if (aCommand == ProjectFactory.DefaultFileName && (aArgs.ToLower() == StringResources.DecodeString(2425)))
                    {
                        if (!this.IsPathRelative)
                        {
                            string aMessage = StringResources.DecodeString(2608);
                            this.mainTabControl.SelectedTab = this.connectionTab;
                            this.validationErrorProvider.SetError(this.storagePathTextBox, aMessage);
                            throw new System.ArgumentException(aMessage);
                        }
                    }
                }

                // The input check runs in both start branches and leaves routeListTab selected
                // when it fails.
                if (!ValidateAllInputs(false))
                {
                    this.mainTabControl.SelectedTab = this.routeListTab;
                    throw new System.ArgumentException(StringResources.DecodeString(22752));
                }

                if (!IsProcessPropOK())
                {
                    // An empty message is thrown here and below; ValidateOnLoad and
                    // ValidateWithRetry add a message only when it is non-empty.
                    throw new System.ArgumentException("");
                }

                // The arguments are rewritten inside the project's own StartCommand, so each start
                // begins from the value the previous start left there.
                if (this.buttonboxStart)
                {
                    //preprocess the argument line
                    TraceOutputV1_3.ProjectTargetComputerTargetProcessStartCommand aSct = aPrj.TargetComputer[0].TargetProcess[0].StartCommand;
                    // Trimming spaces, then quotes, then spaces again turns  "a b"  into a b
                    // before the two decoded strings are added around it.
                    aSct.Arguments = aSct.Arguments.Trim(new char[]{' '}); //trim out space
                    aSct.Arguments = aSct.Arguments.Trim(new char[]{'"'}); //trim out quotes
                    aSct.Arguments = aSct.Arguments.Trim(new char[]{' '}); //trim out space
                    aSct.Arguments = StringResources.DecodeString(2801) + aSct.Arguments + StringResources.DecodeString(2804);
                }

                //wait for path check end
                bool lSuc = aDoCheckUploadPath.EndInvoke(aRes);

                // EndInvoke in the line above blocks until the path check finishes and rethrows
                // any exception it raised; its result then feeds both the output-directory check
                // and the target check.
                if (!ValidateOutputDirectory(lSuc))
                {
                    throw new System.ArgumentException("");
                }

                // IsReadyOK runs only after the target check has passed.
                if (!IsTargetCommPropOK(lSuc, simpleMode))
                {
                    throw new System.ArgumentException("");
                }
                else
                {
                    if (!IsReadyOK())
                    {
                        throw new System.ArgumentException("");
                    }
                }

                // Success is the only way to return; every failed check throws rather than
                // returning false.
                return true;
            }
            catch
            {
                // The catch resets the UI for any exception type, not only ArgumentException, and
                // rethrow keeps the original stack trace.
                this.newToolButton.Enabled = true;
                this.PerformUpload(false);
                throw;
            }

        }

        #endregion Perform selfstart property changed

        #region Events

        /// <summary>
        /// runs the process check and shows its error
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">parameter</param>
        private void RunValidationCheck(object sender, System.EventArgs e)
        {
            // The boolean result is discarded; only an ArgumentException's message is logged, and
            // any other exception type propagates to the caller.
            try
            {
                bool aResult = IsProcessPropOK();
            }
            catch (System.ArgumentException ae)
            {
                LogError(ae.Message);
            }
        }

        /// <summary>
        /// detailed option is the opposite of the summary option
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">parameter</param>
        private void ToggleDependentOptions(object sender, System.EventArgs e)
        {
            // Sets the sampling panel and the TraceOptions cast of accentColorSpinner to follow
            // the detailed option, and displayGroupBox to follow the summary option, so exactly
            // one of the two areas is enabled.
            this.detailedOptionRadioButton.Checked = !this.summaryOptionRadioButton.Checked;
            this.samplingPanel.Enabled = this.detailedOptionRadioButton.Checked;
            ((TraceOptions)this.accentColorSpinner).IsActive = this.samplingPanel.Enabled;
            this.displayGroupBox.Enabled = this.summaryOptionRadioButton.Checked;
        }

        /// <summary>
        /// summary option is the opposite of the detailed option
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">parameter</param>
        private void MirrorCheckboxState(object sender, System.EventArgs e)
        {
            // If both radio handlers are wired, the values this handler and ToggleDependentOptions
            // set agree with each other, so each set settles after one extra call.
            this.summaryOptionRadioButton.Checked = !this.detailedOptionRadioButton.Checked;
        }

        /// <summary>
        /// timestamps can only be set if verbose logging is off
        /// </summary>
        /// <param name="sender">snder</param>
        /// <param name="e">parameter</param>
        private void UpdateEnabledFromCheckbox(object sender, EventArgs e)
        {
            // Verbose logging and timestamps are tied: checking verbose logging disables the
            // timestamp checkbox without changing its value.
            this.showTimestampsCheckBox.Enabled = !this.verboseLoggingCheckBox.Checked;
        }

        /// <summary>
        /// select a target computer
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">parameter</param>
        private void ShowTargetComputerDialog(object sender, System.EventArgs e)
        {
            // A new picker is created for each click and kept in filterModelBinding; it is seeded
            // with the text of exportPathTextBox as the target computer.
            this.filterModelBinding = new AppPoolPickerForm();
            this.filterModelBinding.TargetComputer = this.exportPathTextBox.Text;

            System.Windows.Forms.DialogResult aDialogResult = this.filterModelBinding.ShowDialog(this);
            // Any result other than OK leaves both text boxes unchanged.
            if (aDialogResult != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            // fontNameTextBox gets the pool name wrapped on both sides by the same decoded string,
            // the form UpdateSummaryText also builds from hostTextBox, while hostTextBox gets the
            // bare name.
            this.fontNameTextBox.Text = StringResources.DecodeString(1446) + this.filterModelBinding.SelectedPoolName + StringResources.DecodeString(1446);
            this.hostTextBox.Text = this.filterModelBinding.SelectedPoolName;
        }

        /// <summary>
        /// enable the controls depending on the process names checkbox
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="mevent">event args</param>
        private void SetTargetControlsEnabled(object sender, EventArgs mevent)
        {
            // Both controls follow showProcessNamesCheckBox; their values are kept while they are
            // disabled.
            this.retryDelayNumeric.Enabled = this.showProcessNamesCheckBox.Checked;
            this.groupByServiceCheckBox.Enabled = this.showProcessNamesCheckBox.Checked;
        }

        /// <summary>
        /// disable value if alert on error is checked
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">parameter</param>
        private void UpdateNumericValue(object sender, System.EventArgs e)
        {
            // Checking zeroes and locks flushIntervalNumeric; 0 must lie within the control's
            // Minimum and Maximum or NumericUpDown throws ArgumentOutOfRangeException.
            if (this.alertOnErrorCheckBox.Checked)
            {
                this.flushIntervalNumeric.Value = 0;
                this.flushIntervalNumeric.Enabled = false;
                return;
            }
            // Unchecking re-enables the control and sets it to 1 rather than restoring the value
            // it had before.
            this.flushIntervalNumeric.Enabled = true;
            this.flushIntervalNumeric.Value = 1;
        }

        /// <summary>
        /// queue the background validation
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">parameter</param>
        private void CheckAvailability(object sender, EventArgs e)
        {
            // The actual work is done by QueueBackgroundValidation.
            QueueBackgroundValidation();
        }

        /// <summary>
        /// set the option of the severity table from the checkbox
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">parameter</param>
        private void SetOptionFromCheckbox(object sender, System.EventArgs e)
        {
            ((TraceOptions)this.severityTable).IsActive = this.minimizeToTrayCheckBox.Checked;
        }

        /// <summary>
        /// changed value of route authentication
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">parameter</param>
        private void ForwardToToolTipUpdate(object sender, EventArgs e)
        {
            // Both checkbox handlers share UpdateToolTipState, because the alert-sound state
            // depends on the two checkboxes together.
            this.UpdateToolTipState();
        }
        /// <summary>
        /// changed value of profile auto save
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">parameter</param>
        private void ForwardToToolTipUpdateAlt(object sender, EventArgs e)
        {
            // Same shared update as ForwardToToolTipUpdate, for the profile auto-save checkbox.
            this.UpdateToolTipState();
        }

		/// <summary>
		/// Either checkbox forces alertSoundCheckBox off and disables it; when both are checked the
		/// second SetToolTip replaces the first, so the auto-save text is the one shown.
		/// </summary>
		private void UpdateToolTipState()
		{
			if ((this.routeAuthEnabledCheckBox.Checked) || (this.profileAutoSaveCheckBox.Checked))
			{
				this.alertSoundCheckBox.Checked = false;
				this.alertSoundCheckBox.Enabled = false;
				if (this.routeAuthEnabledCheckBox.Checked)
				{
					this.hintToolTip.SetToolTip(this.alertSoundCheckBox, StringResources.DecodeString(22823));
				}
				if (this.profileAutoSaveCheckBox.Checked)
				{
					this.hintToolTip.SetToolTip(this.alertSoundCheckBox, StringResources.DecodeString(22971));
				}
			}
			else
			{
				// Clearing both checkboxes always sets alert sound back to checked, whatever it
				// was before, and removes the hint.
				this.alertSoundCheckBox.Checked = true;
				this.alertSoundCheckBox.Enabled = true;
				this.hintToolTip.SetToolTip(this.alertSoundCheckBox, string.Empty);
			}
		}

        /// <summary>
        /// change the enable mode of the port value
        /// </summary>
        /// <param name="sender">ojbject</param>
        /// <param name="e">parameters</param>
        private void UpdateDecimalEnabled(object sender, EventArgs e)
        {
            // Nothing changes while alertOnErrorCheckBox is checked, because UpdateNumericValue
            // owns the numeric state in that case.
            if (!alertOnErrorCheckBox.Checked)
            {
            this.portNumeric.Enabled =
                !this.alertPopupCheckBox.Checked;
            // A checked popup disables portNumeric and forces it to 1; an unchecked popup only
            // re-enables it and keeps its value.
            if (this.alertPopupCheckBox.Checked)
            {
                this.portNumeric.Value = 1;
            }
            }
        }

        /// <summary>
        /// Only refreshes the tab text through UpdateTabTextDirty.
        /// </summary>
        private void RefreshLayoutOnChange(object sender, EventArgs e)
        {
            this.UpdateTabTextDirty();
        }

        /// <summary>
        /// Three parallel handlers follow: an option checkbox enables its mapping checkbox, then
        /// the matching numeric is updated; UpdateTabTextDirty runs twice per call, once inside the
        /// numeric update and once here.
        /// </summary>
        private void ApplyFirstOptionState(object sender, System.EventArgs e)
        {
            this.mappingCaseSensitiveCheckBox.Enabled = this.showHiddenCheckBox.Checked;
            // The null arguments are accepted because the numeric update ignores sender and e.
            this.UpdateFirstNumericEnabled(null, null);
            this.UpdateTabTextDirty();
        }

        private void ApplySecondOptionState(object sender, System.EventArgs e)
        {
            this.mappingInvertCheckBox.Enabled = this.compactRowsCheckBox.Checked;
            this.UpdateSecondNumericEnabled(null, null);
            this.UpdateTabTextDirty();
        }

        private void ApplyThirdOptionState(object sender, System.EventArgs e)
        {
            this.mappingRegexCheckBox.Enabled = this.useDarkThemeCheckBox.Checked;
            this.UpdateThirdNumericEnabled(null, null);
            this.UpdateTabTextDirty();
        }

        /// <summary>
        /// mappingHeightNumeric is enabled only when both its mapping checkbox and
        /// showHiddenCheckBox are checked, so turning the outer option off disables it even if the
        /// inner box stays checked.
        /// </summary>
        private void UpdateFirstNumericEnabled(object sender, System.EventArgs e)
        {
            this.mappingHeightNumeric.Enabled =
                this.mappingCaseSensitiveCheckBox.Checked && this.showHiddenCheckBox.Checked;
            this.UpdateTabTextDirty();
        }

        /// <summary>
        /// Same two-checkbox rule as the first numeric, with mappingInvertCheckBox and
        /// compactRowsCheckBox.
        /// </summary>
        private void UpdateSecondNumericEnabled(object sender, System.EventArgs e)
        {
            this.mappingWidthNumeric.Enabled =
                this.mappingInvertCheckBox.Checked && this.compactRowsCheckBox.Checked;
            this.UpdateTabTextDirty();
        }

        /// <summary>
        /// Same two-checkbox rule, with mappingRegexCheckBox and useDarkThemeCheckBox.
        /// </summary>
        private void UpdateThirdNumericEnabled(object sender, System.EventArgs e)
        {
            this.mappingOffsetNumeric.Enabled =
                this.mappingRegexCheckBox.Checked && this.useDarkThemeCheckBox.Checked;
            this.UpdateTabTextDirty();
        }

        /// <summary>
        /// change the text of fontNameTextBox from the host name
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">parameter</param>
        private void UpdateSummaryText(object sender, System.EventArgs e)
        {
            // Builds the same wrapped text that ShowTargetComputerDialog writes, so the two stay
            // in step when the host name is typed by hand.
            this.fontNameTextBox.Text = StringResources.DecodeString(1446) + this.hostTextBox.Text
                + StringResources.DecodeString(1446);
        }

        /// <summary>
        /// scale the tab item sizes to the screen dpi
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">parameter</param>
        private void ScaleTabItemSizes(object sender, System.EventArgs e)
        {
            // 96 DPI is the baseline scale of 1.0; at 144 DPI both factors are 1.5 and the item
            // size becomes 150 by 27.
            double lDpiX = 1d, lDpiY = 1d;

            // The using block disposes the Graphics object once the two DPI values have been read.
            using (Graphics lMyGraph = this.CreateGraphics())
            {
                lDpiX = lMyGraph.DpiX / 96f;
                lDpiY = lMyGraph.DpiY / 96f;
            }

            // The casts truncate: at 120 DPI the factor 1.25 gives 125 by 22, not 23.
            Size lItemSize = new Size((int)(100d * lDpiX), (int)(18d * lDpiY));
            // All six tab controls get the same item size.
            this.reportTabControl.ItemSize = lItemSize;
            this.serviceTabControl.ItemSize = lItemSize;
            this.mainTabControl.ItemSize = lItemSize;
            this.profileTabControl.ItemSize = lItemSize;
            this.routingTabControl.ItemSize = lItemSize;
            this.mappingTabControl.ItemSize = lItemSize;
        }

        /// <summary>
        /// Refreshes the tab text when the form loads.
        /// </summary>
        private void RefreshLayoutOnLoad(object sender, EventArgs e)
        {
            this.UpdateTabTextDirty();
        }

        /// <summary>
        /// Refreshes the tab text when the form is shown.
        /// </summary>
        private void RefreshLayoutOnShow(object sender, EventArgs e)
        {
            this.UpdateTabTextDirty();
        }

        /// <summary>
        /// validate on load and show the error
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">parameter</param>
        private void ValidateOnLoad(object sender, System.EventArgs e)
        {
            // TryOpen(true) is called in the mode used at load; a false result and an exception
            // are handled alike, but an empty message is not logged.
            try
            {
                if (!TryOpen(true))
                {
                    throw new System.ArgumentException("");
                }
            }
            catch (System.ArgumentException ae)
            {
                if (!string.IsNullOrEmpty(ae.Message))
                {
                    LogError(ae.Message);
                }
            }
        }

        /// <summary>
        /// log the disk space error as warning
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">error args</param>
        private void OnDiskspaceError(object sender, DiskspaceChecker.StringErrorArgs e)
        {
            // The args' ToString text is logged as a warning; OnDiskspaceCheck raises this from
            // the worker thread, so the handler runs there too.
            LogWarning(e.ToString());
        }

        #endregion Events

        #region Disk space

        /// <summary>
        /// start the disk space check for the path in the background
        /// </summary>
        /// <param name="path">path to check</param>
        private void RaiseAsyncDiskCheck(string path)
        {
            // The path travels as the sender of an EventHandler whose EventArgs is null; the call
            // is not awaited, and any exception while queueing it is swallowed.
            try
            {
                EventHandler aDiskCheck = new EventHandler(OnDiskspaceCheck);
                IAsyncResult aRes = aDiskCheck.BeginInvoke(path, null, null, null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// check the disk space of the path given as sender
        /// </summary>
        /// <param name="sender">path</param>
        /// <param name="e">parameter</param>
        private static void OnDiskspaceCheck(object sender, System.EventArgs e)
        {
            // A sender that is not a string becomes null here and is passed on as is.
            string aPath = sender as string;
            try
            {
                // The returned space is ignored; only the ArgumentException path leads to an error
                // report, and every other exception is swallowed.
                DiskspaceChecker.GetAvailableSpace(aPath);
            }
            catch (System.ArgumentException)
            {
                string aMessage = StringResources.DecodeString(23117) + aPath + StringResources.DecodeString(23240);
                // The static Error event is null when it has no subscribers, and null is passed as
                // the sender because this method is static.
                if (DiskspaceChecker.Error != null)
                {
                    DiskspaceChecker.Error.Invoke(null, new DiskspaceChecker.StringErrorArgs(aMessage));
                }
            }
            catch (System.Exception)
            {
            }
        }

        #endregion Disk space

        #region Calculation

        /// <summary>
        /// value of maxDepthNumeric
        /// </summary>
        /// <remarks>Calculation</remarks>
        private double MinimumValue
        {
            get
            {
                // Converts the numeric's decimal Value to double for the range comparison.
                return System.Convert.ToDouble(this.maxDepthNumeric.Value);
            }
        }

        /// <summary>
        /// value of maxEntriesNumeric
        /// </summary>
        /// <remarks>Calculation</remarks>
        private double MaximumValue
        {
            get
            {
                return System.Convert.ToDouble(this.maxEntriesNumeric.Value);
            }
        }
        /// <summary>
        /// fullModeRadioButton Checked property
        /// </summary>
        private bool IsManualRangeEnabled
        {
            get
            {
                // fullModeRadioButton decides whether the range check runs in ValidateAndStart.
                return this.fullModeRadioButton.Checked;
            }
        }
        /// <summary>
        /// attachRadioButton Checked property
        /// </summary>
        private bool IsPathRelative
        {
            get
            {
                // attachRadioButton decides both the command checks in ValidateAndStart and
                // whether ResolvedLocation resolves the path at all.
                return this.attachRadioButton.Checked;
            }
        }

        /// <summary>
        /// true if the minimum value is not below the maximum value
        /// </summary>
        private bool IsRangeValid()
        {
            // Written as not less-than, so equal values pass: 4 and 4 are valid.
            return !(this.MinimumValue < this.MaximumValue);
        }

        /// <summary>
        /// the file path, resolved against the application directory if needed
        /// </summary>
        private string ResolvedLocation
        {
            get
            {
                // With attachRadioButton checked, filePath is returned unchanged without touching
                // the disk.
                string aPath = this.filePath;

                if (this.IsPathRelative)
                {
                    return aPath;
                }

                // A path that already exists, relative to the current directory or absolute, is
                // used as is.
                if (File.Exists(aPath))
                {
                    return aPath;
                }

                // Otherwise the path is tried under SpeedTraceConfiguration.AppDir, e.g. tool.exe
                // becomes AppDir\tool.exe; if that file does not exist either, the original text
                // is returned rather than the combined one.
                string aCombined = Path.Combine(SpeedTraceConfiguration.AppDir, aPath);
                if (!File.Exists(aCombined))
                {
                    return aPath;
                }
                return aCombined;
            }
        }

        /// <summary>
        /// cached tree host, created on first use
        /// </summary>
        private ReflectionTreeHost LazyConfigurationCache
        {
            get
            {
                // Created on first read and kept in sinkSettings; setting null through the setter
                // makes the next read create a fresh instance.
                if (this.sinkSettings == null)
                {
                    this.sinkSettings = new ReflectionTreeHost();
                }
                return this.sinkSettings;
            }
            set
            {
                this.sinkSettings = value;
            }
        }
        #endregion Calculation

        #region private Methods

        /// <summary>
        /// copy of the project with the applied configuration
        /// </summary>
        private TraceOutputV1_3.Project GetProjectConfiguration()
        {
            // When PathHelper.IsControlCreated returns true, the method re-enters itself through
            // Control.Invoke, which runs it on the thread owning the form's handle and blocks
            // until it returns; the object result is cast back to a Project.
            if (PathHelper.IsControlCreated(this))
            {
                return base.Invoke(new GetProjectDelegate(GetProjectConfiguration)) as TraceOutputV1_3.Project;
            }

            // ApplyConfiguration writes the form's values into the clone, not into the wrapper
            // holding this.project.
            ConfigurationXPT aConfiguration = new ConfigurationXPT();
            aConfiguration.Project = this.project;
            ConfigurationXPT aCopy = aConfiguration.Clone(true);
            this.ApplyConfiguration(aCopy);
            // Name and GUID are copied back from this.project after ApplyConfiguration, so the
            // copy always keeps the project's identity.
            aCopy.Project.Name = this.project.Name;
            aCopy.Project.GUID = this.project.GUID;
            return aCopy.Project;
        }

        /// <summary>
        /// A depth-first walk over every control below parent; a null parent starts from the form
        /// itself.
        /// </summary>
        private void VisitControls(Control parent)
        {
            if (parent == null)
            {
                parent = this;
            }
            foreach (Control lChild in parent.Controls)
            {
                this.VisitControls(lChild);
            }
        }

        /// <summary>
        /// Only descendants of the form's top-level controls are hooked, not those top-level
        /// controls themselves, and each call adds the Leave handler again.
        /// </summary>
        private void HookAllControls()
        {
            foreach (Control lControl in this.Controls)
            {
                this.HookControlLeave(lControl);
            }
        }

        /// <summary>
        /// Each child gets OnPageSelected on its Leave event before its own children are visited.
        /// </summary>
        private void HookControlLeave(Control parent)
        {
            foreach (Control lChild in parent.Controls)
            {
                lChild.Leave += new EventHandler(OnPageSelected);
                this.HookControlLeave(lChild);
            }
        }

        /// <summary>
        /// open the project, ask for abort, retry or ignore on error
        /// </summary>
        private bool ValidateWithRetry()
        {
            // Starting at Retry makes the loop run once; Retry repeats TryOpen(false), Abort
            // returns false, and Ignore or success returns true.
            DialogResult aResult = DialogResult.Retry;
            while (aResult == DialogResult.Retry)
            {
                try
                {
                    if (!TryOpen(false))
                    {
                        throw new System.ArgumentException("");
                    }
                    return true;
                }
                catch (System.ArgumentException ae)
                {
                    string aMessage = StringResources.DecodeString(2827);
                    if (!string.IsNullOrEmpty(ae.Message))
                    {
                        // A non-empty exception message is appended after the general message,
                        // joined by a decoded separator.
                        aMessage = aMessage + StringResources.DecodeString(3019) + ae.Message;
                    }
                    aResult = MessageBox.Show(this, aMessage, StringResources.DecodeString(3048),
                        MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand);
                    // The message is logged after the user has answered, whatever the answer.
                    LogError(aMessage);
                    if (aResult == DialogResult.Abort)
                    {
                        return false;
                    }
                    if (aResult == DialogResult.Ignore)
                    {
                        return true;
                    }
                }
            }
            // Reached only if the dialog returns a result other than Abort, Retry or Ignore.
            return false;
        }

        protected override string GetPersistString()
        {
            // The docking library stores this string when saving the layout; adding the GUID after
            // a separator gives each project's form its own entry.
            return GetType().ToString() + StringResources.DecodeString(3099) + this.project.GUID;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing the components happens under a lock on the form itself.
                lock (this)
                {
                    if (this.components != null)
                    {
                        this.components.Dispose();
                    }
                }
                // The callback runs only on an explicit dispose, after the components are gone;
                // the null-conditional call skips it when no handler is set.
                this.callbackHandler?.Invoke(this, StringResources.DecodeString(3102));
            }
            // The base docking class is always disposed, whether or not disposing is true.
            base.Dispose(disposing);
        }

        #endregion
    }
    #endregion TraceConfigurationForm class
}
#pragma warning restore 162, 219, 414, 618, 1591
