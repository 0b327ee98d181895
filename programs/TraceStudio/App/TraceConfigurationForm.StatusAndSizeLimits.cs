/*
 * Reconfigures the trace configuration form's tabs and controls in response to a status string,
 * form activation and user edits, and keeps entry limits in step with available memory and disk
 * space. SetStatus and OnActivated pick the visible tab and hide, disable or remove controls
 * according to the given string and to what MainForm reports. Whole tabs are disabled and
 * re-enabled through SetChildrenEnabled, which records each child's prior Enabled value in
 * controlEnabledStates so that re-enabling restores it. Size recalculation starts with
 * StartAsyncUpdate, which runs ComputeSizeAsync through a delegate's BeginInvoke; that method
 * marshals its result back with the form's BeginInvoke to ApplySizeLimits. RefreshOutputEstimate
 * skips repeated calls using lastSavedAt and getMemoryReqFolder, and checks free space through
 * CheckDiskSpace.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace App
{
    using SpeedTrace = Pelreza.SpeedTrace;
    using SpeedTraceConfiguration = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration;
	internal sealed partial class TraceConfigurationForm : DockContent, IProjectDocument, IShutdownPolicy, ISupportInitialize
	{
        #region Overrides

        /// <summary>
        /// aProfiler must be non-null because it is lowercased first. Contains is case-sensitive,
        /// so the lowercased text only matches identifiers that are themselves lowercase. The first
        /// matching branch returns, so the order of the checks decides which tab wins.
        /// </summary>
        public void SetStatus(string aProfiler)
        {
            aProfiler = aProfiler.ToLower();
            // A match flags pathTextBox, switches to the connection tab and logs filePath together
            // with the export path.
            if (aProfiler.Contains(SpeedTraceConfiguration.ProgramIdentifier_Java))
            {
                string lErrorMessage = SpeedTrace.Resources.GetString("NoWPF._609");
                validationErrorProvider.SetError(pathTextBox, lErrorMessage);
                mainTabControl.SelectedTab = connectionTab;
                LogError(SpeedTrace.Resources.GetString("PageConfigurationSetup.8681"), new object[] { filePath, exportPathTextBox.Text });
                return;
            }
            // This branch and the next one behave the same way for different identifiers. The
            // error icon is placed on maxEntriesNumeric only in full mode, but the tab switch and
            // the log entry happen either way.
            if (aProfiler.Contains(SpeedTraceConfiguration.ProgramIdentifier_CSharp))
            {
                string lErrorMessage = SpeedTrace.Resources.GetString("NoWPF._2");
                if (fullModeRadioButton.Checked)
                {
                    validationErrorProvider.SetError(maxEntriesNumeric, lErrorMessage);
                }
                mainTabControl.SelectedTab = routeAuthTab;
                LogError(SpeedTrace.Resources.GetString("PageConfigurationSetup.9012"), new object[] { exportPathTextBox.Text });
                return;
            }
            if (aProfiler.Contains("aoni6kqxxn5uwhzfsc7b"))
            {
                string lErrorMessage = SpeedTrace.Resources.GetString("NoWPF._2");
                if (fullModeRadioButton.Checked)
                {
                    validationErrorProvider.SetError(maxEntriesNumeric, lErrorMessage);
                }
                mainTabControl.SelectedTab = routeAuthTab;
                LogError(SpeedTrace.Resources.GetString("PageConfigurationSetup.9012"), new object[] { exportPathTextBox.Text });
                return;
            }
            // The last three branches only switch the tab and set no error.
            if (aProfiler.Contains("new_tricked_screen"))
            {
                this.mainTabControl.SelectedTab = this.routeAuthTab;
                return;
            }
            if (aProfiler.Contains("new_attach_speedtrace"))
            {
                this.mainTabControl.SelectedTab = this.connectionTab;
                return;
            }
            if (aProfiler.Contains("new_analyze_speedtrace"))
            {
                this.mainTabControl.SelectedTab = this.routeEditorTab;
            }
        }

        /// <summary>
        /// Because this method hides Control.Refresh with new, only calls made through a
        /// TraceConfigurationForm reference reach it. It hides the tool strip and does not repaint.
        /// </summary>
        public new void Refresh()
        {
            toolStrip.Visible = false;
        }

		/// <summary>
		/// Fires when the form is activated.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnActivated(EventArgs e)
		{
            // This runs on every activation. ControlCollection.Remove does nothing for a tab that
            // is already gone, so repeated activations are harmless, and removed tabs are never
            // added back here.
            if (!MainForm.Instance.IsApplicationProgrammingInterface())
			{
                filterGroupBox.Enabled = false;
                samplingGroupBox.Visible = false;
                hintGroupBox.Visible = false;
                networkGroupBox.Visible = false;
                loggingGroupBox.Visible = false;
                compactOptionRadioButton.Enabled = false;
                portNumeric.Enabled = false;

                mainTabControl.Controls.Remove(reportTab);
                mainTabControl.Controls.Remove(fontTab);
                mainTabControl.Controls.Remove(routeRewriteTab);
                mainTabControl.Controls.Remove(generalTab);
                mainTabControl.Controls.Remove(routeListTab);
                
                // The count is fixed at 1 because ApplySizeLimits divides the entry maximum by
                // this value.
                toolStripCountNumeric.Value = 1;
                toolStripCountNumeric.Enabled = false;
            }
            // Both branches set the same controls to opposite states, so the form follows
            // MainForm's answer each time it is activated. routeListTab is removed by either
            // condition.
            if (!MainForm.Instance.IsPerfmonDataProvider())
            {
                mainTabControl.Controls.Remove(samplingTab);
                mainTabControl.Controls.Remove(routeListTab);
                showTooltipsCheckBox.Enabled = false;
                iisSecureCheckBox.Visible = false;
                ((Control)secondaryColorSpinner).Visible = false;
                detailedOptionRadioButton.Visible = false;
                reportLabel.Visible = false;
                samplingPanel.Visible = false;
                timeoutLabel.Visible = false;
                portLabel.Visible = false;
                flushIntervalNumeric.Visible = false;
                userNameLabel.Visible = false;
                bufferSizeLabel.Visible = false;
                retentionLabel.Visible = false;
                passwordLabel.Visible = false;
                exportLabel.Visible = false;
                portNumeric.Visible = false;
                timeoutNumeric.Enabled = false;
                UpdatePerformanceOptions(false);
            }
            else
            {
                iisSecureCheckBox.Visible = true;
                showTooltipsCheckBox.Enabled = true;
                reportLabel.Visible = true;
                detailedOptionRadioButton.Visible = true;
                ((Control)secondaryColorSpinner).Visible = true;
                samplingPanel.Visible = true;
                timeoutLabel.Visible = true;
                portLabel.Visible = true;
                flushIntervalNumeric.Visible = true;
                userNameLabel.Visible = true;
                bufferSizeLabel.Visible = true;
                retentionLabel.Visible = true;
                passwordLabel.Visible = true;
                exportLabel.Visible = true;
                portNumeric.Visible = true;
                timeoutNumeric.Enabled = true;
                UpdatePerformanceOptions(true);
            }

            base.OnActivated (e);
		}

        private static void LogMessage3(string settings)
        {
            MainForm.AppTracer.LogMessage(settings);
        }

        #endregion
         
		 
		 #region helper methods

		/// <summary>
		/// Invoke blocks until ApplyControlsEnabled has run on the UI thread. The negated flag is
		/// passed as the sender, so changing=true disables the tabs and changing=false restores
		/// them.
		/// </summary>
		private void SetControlsEnabledAsync( bool changing )
		{
			object o = this.Invoke( new EventHandler( ApplyControlsEnabled ), new object[] { !changing, null } );
		}

		private void ApplyControlsEnabled( object stateInfo, EventArgs e)
		{
			bool changing = Convert.ToBoolean( stateInfo );
			try
			{
				// An exception from any tab is reported, and the tabs after it in this sequence
				// are left untouched.
				this.SetChildrenEnabled( connectionTab, changing );
				this.SetChildrenEnabled( serviceTab, changing );
				this.SetChildrenEnabled( iisTab, changing );
				this.SetChildrenEnabled( fontTab, changing );
				this.SetChildrenEnabled( routeEditorTab, changing );
				this.SetChildrenEnabled( routeRewriteTab, changing );
				this.SetChildrenEnabled( routeListTab, changing );
				this.SetChildrenEnabled( routeAuthTab, changing );
				this.SetChildrenEnabled( generalTab, changing );
				this.SetChildrenEnabled( advancedTab, changing );
				this.SetChildrenEnabled( columnsTab, changing );
                SetChildrenEnabled(mappingTab, changing);
            }
			catch(Exception exp)
			{
				MainForm.ReportError(exp);
			}
		}

		/// <summary>
		/// Only direct children are visited. Disabling records each child's current state before
		/// clearing it. Enabling restores the recorded state, or enables a child that was never
		/// recorded. Each disable overwrites the record, so it holds the state from just before the
		/// latest disable.
		/// </summary>
		private void SetChildrenEnabled( Control aControl, bool enable )
		{
			foreach( Control ctrl in aControl.Controls )
			{
				if( enable == false )
				{
					this.controlEnabledStates[ ctrl ] = ctrl.Enabled;
					ctrl.Enabled = false;
				}
				else
				{
					ctrl.Enabled = !this.controlEnabledStates.ContainsKey( ctrl ) || this.controlEnabledStates[ ctrl ];
				}
			}
		}

		private void ValidateInputPath(object sender, CancelEventArgs e)
		{
			// This assumes the project has at least one target computer with at least one target
			// process.
			string tip = project.TargetComputer[0].TargetProcess[0].StartCommand.ArgumentToolTip;
			// The tooltip becomes an error only when one exists and the storage path is blank.
			// e.Cancel is only ever set to false, so this validation never holds focus.
			if (tip != null && storagePathTextBox.Text.Trim().Length == 0)
			{
				validationErrorProvider.SetError(storagePathTextBox, tip);
			}
			else
			{
				validationErrorProvider.SetError(storagePathTextBox, "");
				if (e != null)
					e.Cancel = false;
			}

			// The steps below run only when a name is entered and it appears in filePath, ignoring
			// case.
			if (nameTextBox.Text == null)
				return;
			if (nameTextBox.Text.Length == 0)
				return;
			
			if (!filePath.ToLower().Contains(nameTextBox.Text.ToLower()))
				return;


			// With the default box unchecked, the font name is cleared and both fields are locked.
			// With it checked, the name handler is re-run.
			if (defaultCheckBox.Checked == false)
			{
				fontNameTextBox.Text = "";
				nameTextBox.Enabled = false;
				fontNameTextBox.Enabled = false;
			}
			else
			{
				OnNameTextChanged(null, null);
			}
		}

		/// <summary>
		/// The path, storage, directory, browse and apply controls are enabled only when attach
		/// mode is off, and iisRadioButton always takes the opposite state of attachRadioButton.
		/// </summary>
		private void ToggleOptionsEnabled(object sender, System.EventArgs e)
		{
			nameTextBox.Enabled = true;
			defaultCheckBox.Checked = true;
			iisRadioButton.Checked = !attachRadioButton.Checked;
			pathTextBox.Enabled = !attachRadioButton.Checked;
			storagePathTextBox.Enabled = !attachRadioButton.Checked;
			directoryTextBox.Enabled = !attachRadioButton.Checked;
			browseButton.Enabled = !attachRadioButton.Checked;
			profileApplyButton.Enabled = !attachRadioButton.Checked;
		}

		private void UpdateSamplingControls(object sender, System.EventArgs e)
		{
			// Compact mode is the inverse of full mode, export settings follow full mode and
			// report settings take the opposite state.
			compactOptionRadioButton.Checked = !fullModeRadioButton.Checked;
			exportGroupBox.Enabled = fullModeRadioButton.Checked;
			reportGroupBox.Enabled = !exportGroupBox.Enabled;
			// While the sample rate is editable, it is refreshed from available memory and the
			// asynchronous size update is skipped.
			if (sampleRateNumeric.Enabled)
			{
				// Clamped into [1, Maximum] before assignment, because NumericUpDown rejects a
				// Value outside its range.
				sampleRateNumeric.Value = Math.Min(Math.Max(1, MemoryLimits.GetAvailableMemory()), sampleRateNumeric.Maximum);
				sampleRateNumeric.Value = Math.Min(sampleRateNumeric.Value, sampleRateNumeric.Maximum);
				return;
			}
			StartAsyncUpdate();
		}

		private void StartAsyncUpdate()
		{
		    try
		    {
		        // The export path travels as the sender argument. The call is not awaited, and any
		        // exception from starting it is swallowed.
		        EventHandler e = ComputeSizeAsync;
		        var outAsyncResult = e.BeginInvoke(exportPathTextBox.Text, null, null, null);
		    }
		    catch
		    {
		    }

        }

	    private void ComputeSizeAsync(object stateObj, EventArgs e)
		{
			try
			{
				// This runs off the UI thread. Read-only forms skip both the directory mapping and
				// the follow-up UI update.
				if( isReadOnly == true )
					return;
				
				string dir = stateObj as string;
				bool validDirectory = this.MapDirectoryPath( dir );
                // The result goes back to the UI thread only if the window handle exists;
                // otherwise it is dropped.
                if (base.Created)
                {
                    BeginInvoke(new EventHandler(ApplySizeLimits), new object[] {validDirectory, null});
                }
			}
			catch
			{
				//ignore any exceptions while calculating the file length.
			}
		}

		private void ApplySizeLimits(object stateInfo, EventArgs e)
		{
			
			try
			{
				if( isReadOnly == true )
					return;
				
				// Depth and entry limits are editable only in full mode.
				maxDepthNumeric.Enabled = fullModeRadioButton.Checked;
                maxEntriesNumeric.Enabled = fullModeRadioButton.Checked;
                
				bool dirOk = (bool)stateInfo;
				if( dirOk )
				{
					// Worked example: Maximum is first reset to 2147483647. With a count of 4,
					// perItem is 536870911.75 in decimal division. With depth 100 the maximum
					// drops to 100, and a value of 80 gives limit 80, so no warning is logged. A
					// count of 0 throws DivideByZeroException, which the catch swallows, leaving
					// Maximum at int.MaxValue.
					long availableMemory = (long)MemoryLimits.GetAvailableMemory();
					maxEntriesNumeric.Maximum = int.MaxValue;
					long count = (long)toolStripCountNumeric.Value;
					decimal perItem = maxEntriesNumeric.Maximum / count;
					if( perItem < 1 )
						perItem = 1;
					// Lowering Maximum below Value makes NumericUpDown pull Value down to the new
					// Maximum.
					maxEntriesNumeric.Maximum = Math.Min( maxEntriesNumeric.Maximum, maxDepthNumeric.Value );
					int limit = (int)Math.Min( perItem, maxEntriesNumeric.Value );
					limit = (int)Math.Min( maxEntriesNumeric.Maximum, limit );
					if( maxEntriesNumeric.Value > limit )
					{
						// The warning reports available memory and the value multiplied by the
						// count.
						LogWarning( string.Format( StringResources.DecodeString(20491), availableMemory, maxEntriesNumeric.Value * count ) );
					}
				}
				else
				{
					// Without a usable directory, the entry maximum is simply tied to the depth.
					maxEntriesNumeric.Maximum = maxDepthNumeric.Value;
				}
			}
			catch
			{
				//ignore any exceptions.
			}
		}

		private bool BrowseForFile(ref string startPath)
		{
			// An existing path that already ends with the executable identifier returns true
			// without a dialog and leaves startPath unchanged.
			if (startPath != "")
			{
				if (startPath.EndsWith(SpeedTraceConfiguration.ProgramIdentifier_Exe))
				{
					if (File.Exists(startPath))
						return true;
				}
			}

			OpenFileDialog fd = new OpenFileDialog();
			fd.RestoreDirectory = true;
			fd.InitialDirectory = selectedServiceName;
			fd.Filter = SpeedTrace.Resources.GetString("PageConfigurationSetup.8072");
			fd.FileName = "";
			fd.CheckFileExists = true;
			fd.Title = SpeedTrace.Resources.GetString("PageConfigurationSetup.8183");
			if (fd.ShowDialog() != DialogResult.OK)
				return false;

			startPath = fd.FileName;
			// Remembering the chosen file's folder makes the next dialog open there.
			selectedServiceName = PathResolver.GetDirectoryPathFromFilePath(fd.FileName);
			return true;
		}


		private bool PromptForFile(ref string startPath)
		{
			return BrowseForFile(ref startPath);
		}

		private void OnSizeChanged(object sender, EventArgs e)
		{
			// The warning appears only when depth times port is under 1024. The estimate is still
			// refreshed in every case.
			decimal size = maxDepthNumeric.Value * portNumeric.Value;
			if (size < 1024)
			{
                string warning = SpeedTrace.Resources.GetString("NOT_ENOUGH_SPACE");
                // This is int arithmetic evaluated left to right: the product is formed before the
                // truncating division by 20.
                int maxTestsPossible = MegabyteInBytes * (int)size / 20;
				warning += string.Format( SPACE_NEEDED_FIRST+ "{0}" + SPACE_NEEDED_SECOND, size, maxTestsPossible.ToString( "#,##0.#" ) );
				LogWarning(warning);
			}
			RefreshOutputEstimate();
		}

		private void OnFileSelected(object sender, EventArgs e)
		{
			// A null sender skips the updates that come from filePath but still clears the error
			// and re-validates. Any exception is swallowed.
			try
			{
				if (sender != null)
				{
					// Quotes are stripped from the displayed path and for the checks below.
					// filePath itself keeps them.
					pathTextBox.Text = filePath.Trim('"');
					string lowerPath = filePath.Trim('"').ToLower();
					string fileName = Path.GetFileName(lowerPath);
					// The name is filled in and the default box checked only when the path ends
					// with the executable identifier.
					if (lowerPath.EndsWith(SpeedTraceConfiguration.ProgramIdentifier_Exe))
					{
						nameTextBox.Text = fileName;
						defaultCheckBox.Checked = true;
					}
					else
					{
						defaultCheckBox.Checked = false;
					}
					try
					{
						// The directory is taken from the raw filePath, quotes included. If
						// Path.GetDirectoryName throws, the field is cleared.
						directoryTextBox.Text = Path.GetDirectoryName(filePath);
					}
					catch
					{
						directoryTextBox.Text = string.Empty;
					}
				}
				validationErrorProvider.SetError(pathTextBox, "");
				ValidateStartSettings(true);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The link runs one way: checking bold checks italic, while unchecking bold leaves italic
		/// as it was.
		/// </summary>
		private void SyncDependentOption(object sender, EventArgs e)
		{
			if (boldCheckBox.Checked)
			{
				italicCheckBox.Checked = true;
			}
		}

		private void OnOutputOptionChanged(object sender, EventArgs e)
		{
			userNameTextBox.Enabled = includeStackTracesCheckBox.Checked;
			RefreshOutputEstimate();
		}

		private bool RefreshOutputEstimate()
		{
			// Returns false when there is no configuration state or the call is throttled, and
			// true after a full refresh.
			if (currentState == ConfigurationState.None)
				return false;
			string folder = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
			TimeSpan currTicks = DateTime.Now - lastSavedAt;
			// Throttle: the key joins OutputDir with the checkbox state. A second call with the
			// same key within 1000 ms, for example 300 ms later, returns false without doing any
			// work.
			if (currTicks.TotalMilliseconds < 1000)
			{
				if (folder + "-" + includeStackTracesCheckBox.Checked.ToString() == getMemoryReqFolder)
				{
					return false;
				}
			}
			getMemoryReqFolder = folder + "-" + includeStackTracesCheckBox.Checked.ToString();
			lastSavedAt = DateTime.Now;

			//Check Output Directory
			if (includeStackTracesCheckBox.Checked)
				folder = userNameTextBox.Text;
			else
				this.userNameTextBox.Text = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
							
			// If the disk query throws, CheckDiskSpace returns this starting value of 1.
			decimal GBfree = 1;
		    GBfree = CheckDiskSpace(folder, GBfree);
            // The casts to long keep the product out of decimal for the label's format string.
            long requiredValue = (long)maxDepthNumeric.Value * (long)portNumeric.Value;
            userNameLabel.Text = string.Format(SpeedTrace.Resources.GetString("PageConfigurationSetup.6684"), requiredValue);
            StartAsyncUpdate();
            return true;
		}

        private decimal CheckDiskSpace(string srInputPath,decimal aAvailableSpace)
	    {
	        try
	        {
	            // When this call throws, the catch returns the incoming value unchanged.
	            decimal availableSpace = Pelreza.SpeedTrace.Migration.DiskspaceChecker.GetAvailableSpace(srInputPath);
	            aAvailableSpace = availableSpace;

	            // The raw figure is divided by 1024 twice before it is compared with depth times
	            // port; for example, 2147483648 becomes 2048.
	            aAvailableSpace = aAvailableSpace / 1024;
	            aAvailableSpace = aAvailableSpace / 1024;
                
                decimal reqValue = maxDepthNumeric.Value * portNumeric.Value;//userGB

	            if (aAvailableSpace < maxDepthNumeric.Value * portNumeric.Value)//file=userGB*MB/1024
                {
               // Convert.ToInt64 rounds the decimal to the nearest integer and sends ties to the
               // even neighbour.
               long l = Convert.ToInt64(reqValue);
               string toolTipMsg = SPACE_NOT_AVAILABLE + srInputPath + REQUIRED_STRING + l.ToString("#,##0.#") + AVAILABLE_STRING + aAvailableSpace.ToString("#,##0.#") + FORMAT_BOXES;
               LogWarning(toolTipMsg);
               string toolTipMsgtxt = SPACE_NOT_AVAILABLE + srInputPath + StringResources.DecodeString(21797) + l.ToString("#,##0.#") + AVAILABLE_STRING + aAvailableSpace.ToString("#,##0.#") + StringResources.DecodeString(21836);
               validationErrorProvider.SetError(userNameTextBox, toolTipMsgtxt);
               // On a shortfall the error is attached to the path box, which is then focused and
               // scrolled into view together with its group.
               bool isFocused = userNameTextBox.Focus();
               userNameTextBox.Show();
               ScrollControlIntoView(storageGroupBox);
               ScrollControlIntoView(userNameTextBox);
                }
	            else
	            {
                    validationErrorProvider.SetError(userNameTextBox, "");
	            }
                
            }
	        catch
	        {
	        }
	        return aAvailableSpace;
	    }

        #endregion
    }
}
