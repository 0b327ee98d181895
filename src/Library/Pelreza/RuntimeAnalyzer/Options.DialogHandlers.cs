/*
 * Event handlers and read-only settings accessors for a profiler options dialog. Browse handlers
 * open folder or file pickers and copy the chosen path into a text box. Confirming writes the
 * settings file and closes the form with OK, but only if OutputDir exists or can be created. Many
 * small handlers set a dependent control's Enabled from a parent checkbox or radio, and
 * UpdateCaptureControlsEnabled reapplies several of these rules in one pass. Four mode handlers
 * each react to one radio by unchecking the others, switching groups and links and applying an
 * application type. The properties read values out of the shared settings dictionary and fall back
 * to fixed defaults.
 */
#region Using directives

using System;
using System.IO;
using System.Windows.Forms;
using Analysis;

#endregion

namespace Pelreza.RuntimeAnalyzer
{
    public partial class Options : System.Windows.Forms.Form
	{
        /// <summary>
        /// Link click handler that only moves the tab control to the display tab.
        /// </summary>
        private void SelectMainTab(object sender, LinkLabelLinkClickedEventArgs e)
		{
            mainTabs.SelectedTab = displayTab;
		}

        /// <summary>
        /// Builds a semicolon-separated folder list. The duplicate check is a case-insensitive
        /// substring test against the whole text. For example, with text "C:\Src\Lib", choosing
        /// "C:\src" matches and nothing is appended.
        /// </summary>
        private void AddFolderToPathList(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog()==DialogResult.OK)
            {
                // An empty box takes the path alone, so the list never starts with a separator.
                if (string.IsNullOrEmpty(pathTextBox.Text))
                {
                    pathTextBox.Text = dialog.SelectedPath;
                }
                else
                {
                    if (!pathTextBox.Text.ToLower().Contains(
                                                 dialog.SelectedPath.ToLower()))
                    {
                        pathTextBox.Text +=";"+dialog.SelectedPath;
                    }
                }
            }
		}

        private void BrowseForSourceFolder(object sender, System.EventArgs e)
        {
			FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                nameTextBox.Text =dialog.SelectedPath;            
            }
        }

        private void BrowseForDbgHelpFile(object sender, System.EventArgs e)
        {
			OpenFileDialog dialog = new OpenFileDialog();
            string s = debugHelpDllPathTextBox.Text;
            // The picker opens in the current file's folder only when the box names an existing
            // file; otherwise it keeps the dialog's own starting folder.
            if (File.Exists(s))
            {
                dialog.InitialDirectory = Path.GetDirectoryName(s);
            } 
            // The filter lists only files named dbgHelp.dll.
            dialog.Filter = "DbgHelp Dll|dbgHelp.dll";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                debugHelpDllPathTextBox.Text = dialog.FileName;
            }
        }

        private void ConfirmOptions(object sender, System.EventArgs e)
		{
            // Settings are written before the directory check. They stay saved even when creating
            // the directory fails and the dialog stays open.
            WriteSettings(SettingsFilePath);
			if (!string.IsNullOrEmpty(OutputDir) && !Directory.Exists(OutputDir))
			{
				try
				{
					Directory.CreateDirectory(OutputDir);
				}
				catch (Exception)
				{
					DialogResult dlg =MessageBox.Show(
                                         "Cannot create 'Output Directory'. Change the Path!",
                                         "Invalid settings",
						                  MessageBoxButtons.OK);
					// Returning here leaves DialogResult unset and skips Close, so the form stays
					// open for the user to change the path.
					return;
				}
			}
			DialogResult = DialogResult.OK;
			Close();
        }

        private void CancelOptions(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
            // On cancel, the current AllocationOptions values are copied into their Saved
            // counterparts before the form closes.
            AllocationOptions.SavedIncludeFrameworkMethods = AllocationOptions.IncludeFrameworkMethods;
            AllocationOptions.SavedEnableFocus =AllocationOptions.EnableFocus;
            AllocationOptions.SavedFocusText = AllocationOptions.FocusText;
			Close();

        }

        private void BrowseForDirectory(object sender, System.EventArgs e)
        {
			FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                filterTextBox.Text = dialog.SelectedPath;
            }

        }

	/// <summary>
	/// Reapplies the dependency rules of the single-pair handlers below in one call.
	/// SaveNativeFunctionSelection calls it with null arguments, which it never reads. Enabled
	/// changes only; no Checked state is altered.
	/// </summary>
	private void UpdateCaptureControlsEnabled(object sender, System.EventArgs e)
	{
		privacyLink.Enabled = CaptureNativeFunctions;
		getModuleLoadTriggerStacksCheckBox.Enabled = getModuleLoadApisCheckBox.Checked;
		exportCsvCheck.Enabled = exportXmlCheck.Checked;
		getDebugTriggerStacksCheckBox.Enabled = exportJsonCheck.Checked;
		getWindowTriggerStacksCheckBox.Enabled = getWindowApisCheckBox.Checked;
		// Trigger stacks for native memory are available only while the memory radio is selected.
		getNativeMemoryTriggerStacksCheckBox.Enabled = memoryRadio.Checked;
		autoScrollCheck.Enabled = compactViewCheck.Checked;
		getJitEventsTriggerStacksCheckBox.Enabled = getJitEventsCheckBox.Checked;
		colorRowsCheck.Enabled = getSocketApisCheckBox.Checked;
		alertOnErrorCheck.Enabled = alertOnLeakCheck.Checked;
		captureHttpCheck.Enabled = captureFileCheck.Checked;
		getGcEventsTriggerStacksCheckBox.Enabled = captureSqlCheck.Checked;       
		getGcDetailsCheckBox.Enabled = captureSqlCheck.Checked;
	}

        private void SyncNativeFunctionsEnabled(object sender, System.EventArgs e)
        {
            getModuleLoadTriggerStacksCheckBox.Enabled=getModuleLoadApisCheckBox.Checked;
        }

        private void SyncSecondaryCaptureEnabled(object sender, System.EventArgs e)
        {
            exportCsvCheck.Enabled=exportXmlCheck.Checked;
        }

        /// <summary>
        /// The data-limit numeric needs both the socket checkbox and alertOnSlowCheck to be
        /// checked. UpdateNumericEnabledIfBothChecked applies the same three rules.
        /// </summary>
        private void UpdateNumericStateFromCheckboxes(object sender, System.EventArgs e)
        {
            colorRowsCheck.Enabled = getSocketApisCheckBox.Checked;  
            alertOnSlowCheck.Enabled = getSocketApisCheckBox.Checked;
            getSocketsDataLimitNumeric.Enabled = getSocketApisCheckBox.Checked && 
                 alertOnSlowCheck.Checked;
        }

        private void SyncMemoryOptionEnabled(object sender, System.EventArgs e)
        {
            getDebugTriggerStacksCheckBox.Enabled=exportJsonCheck.Checked;
        }

        private void SyncSystemSubOptionEnabled(object sender, System.EventArgs e)
        {
            getWindowTriggerStacksCheckBox.Enabled=getWindowApisCheckBox.Checked; 
        }

        private void SyncPerformanceSubOptionEnabled(object sender, System.EventArgs e)
        {
            getJitEventsTriggerStacksCheckBox.Enabled=getJitEventsCheckBox.Checked;
        }

        private void SyncExceptionsSubOptionEnabled(object sender, System.EventArgs e)
        {
			autoScrollCheck.Enabled=compactViewCheck.Checked;
        }

        /// <summary>
        /// heightLabel is enabled only when the trigger-stack checkbox is both enabled (memory
        /// radio selected) and checked. The lower-limit numeric and widthLabel then copy it. For
        /// example, with the memory radio cleared, all three are disabled whatever the checkbox
        /// holds. Every mode handler ends by calling this.
        /// </summary>
        private void UpdateTreeLabelState(object sender, System.EventArgs e)
        {
            getNativeMemoryTriggerStacksCheckBox.Enabled=memoryRadio.Checked;  
            System.Windows.Forms.Label t1label=heightLabel;
            
            t1label.Enabled=getNativeMemoryTriggerStacksCheckBox.Enabled?
                            getNativeMemoryTriggerStacksCheckBox.Checked:false;
            getNativeMemoryTriggerStacksLowerLimitNumeric.Enabled=heightLabel.Enabled;
            widthLabel.Enabled=heightLabel.Enabled;

        }

        /// <summary>
        /// Unlike UpdateTreeLabelState, this ignores whether the checkbox itself is enabled and
        /// follows only its Checked value.
        /// </summary>
        private void SyncTreeLabelEnabled(object sender, System.EventArgs e)
        {
            heightLabel.Enabled=getNativeMemoryTriggerStacksCheckBox.Checked;
            getNativeMemoryTriggerStacksLowerLimitNumeric.Enabled=heightLabel.Enabled;

            widthLabel.Enabled=heightLabel.Enabled;

        }

        private void UpdateStackOptionsEnabled(object sender, System.EventArgs e)
        {
            exportCsvCheck.Enabled = exportXmlCheck.Checked;
            getIoIncludeDataCheckBox.Enabled = exportXmlCheck.Checked;

            // The IO data limit is editable only when both its parent checkbox and the
            // include-data checkbox are checked.
            getIoDataLimitNumeric.Enabled = (exportXmlCheck.Checked && getIoIncludeDataCheckBox.Checked);           
        }

        private void UpdateNumericEnabledIfBothChecked(object sender, System.EventArgs e)
        {
            colorRowsCheck.Enabled = getSocketApisCheckBox.Checked;
            alertOnSlowCheck.Enabled = getSocketApisCheckBox.Checked;
            getSocketsDataLimitNumeric.Enabled = (getSocketApisCheckBox.Checked && alertOnSlowCheck.Checked);          
        }

        private void UpdateSecondaryNumericEnabled(object sender, System.EventArgs e)
        {
            alertOnErrorCheck.Enabled = alertOnLeakCheck.Checked;
            getRegistryIncludeDataCheckBox.Enabled = alertOnLeakCheck.Checked;
            // The registry numeric follows the same two-level rule, keyed on alertOnLeakCheck.
            getRegistryDataLimitNumeric.Enabled = alertOnLeakCheck.Checked && 
                 getRegistryIncludeDataCheckBox.Checked;
        }

        private void SyncPrimaryNumericEnabled(object sender, System.EventArgs e)
        {
            // Chained assignment: the numeric and timeoutLabel both take alertOnSlowCheck.Checked.
            // The socket checkbox is not consulted here.
            getSocketsDataLimitNumeric.Enabled = timeoutLabel.Enabled = alertOnSlowCheck.Checked;
        }

        private void SyncStackOptionEnabled(object sender, System.EventArgs e)
        {
            // The numeric and threadLabel both take the include-data checkbox's state.
            getIoDataLimitNumeric.Enabled = threadLabel.Enabled = getIoIncludeDataCheckBox.Checked;
        }

        private void UpdateSecondaryLabelState(object sender, System.EventArgs e)
        {
            NumericUpDown limitNumeric = getRegistryDataLimitNumeric;
            Label itemsLabel = maxItemsLabel;          

            // One combined flag drives both the label and the numeric, so they cannot disagree.
            bool bEnabled = alertOnLeakCheck.Checked && getRegistryIncludeDataCheckBox.Checked;
            itemsLabel.Enabled=bEnabled;
            limitNumeric.Enabled = bEnabled;

        }

        private void SyncGcOptionEnabled(object sender, System.EventArgs e)
        {
            captureHttpCheck.Enabled=captureFileCheck.Checked;

        }

        private void SyncGcDetailsEnabled(object sender, System.EventArgs e)
        {
            getGcEventsTriggerStacksCheckBox.Enabled=captureSqlCheck.Checked;  
        }

        private void SyncTriggerStackEnabled(object sender, System.EventArgs e)
        {
            intervalTextBox.Enabled=topmostCheck.Checked;
        }

        private void SyncLocksAndJitEnabled(object sender, System.EventArgs e)
        {
            getGcEventsTriggerStacksCheckBox.Enabled=captureSqlCheck.Checked;
            getGcDetailsCheckBox.Enabled=captureSqlCheck.Checked;             
        }

        private void UpdateSocketOptionsEnabled(object sender, System.EventArgs e)
        {
            getLockTriggerStacksCheckBox.Enabled=getLockApisCheckBox.Checked;
            // The numeric and intervalLabel both take getLockApisCheckBox.Checked through a
            // chained assignment.
            getLockDurationLowerLimitNumeric.Enabled=intervalLabel.Enabled=getLockApisCheckBox.Checked;
            depthLabel.Enabled=getLockApisCheckBox.Checked;

        }

        private void SaveNativeFunctionSelection(object sender, System.EventArgs e)
        {

            // Stores the combo's selected index as a decimal string, then recomputes all enable
            // rules.
            settings["ProfilerIncludeNativeFunctions"] = languageCombo.SelectedIndex.ToString();
			UpdateCaptureControlsEnabled(null,null);

        }

        private void SwitchToPerformanceMode(object sender, System.EventArgs e)
        {
            // The body runs only for the radio that is now checked, so a handler fired for a radio
            // being cleared only refreshes the tree label state.
            if (performanceInstrumentationRadioButton.Checked)
            {   
                previewImage.Image = ImageResources.RTA_4_0_performance_green;

                memoryRadio.Checked = false;
                systemEventsRadioButton.Checked = false;
                sortDescRadio.Checked = false;
                samplingGroup.Enabled = false;

                columnsGroup.Enabled = exportGroup.Enabled =
                    getHeapDetailsCheckBox.Enabled = getMappedImageDetailsCheckBox.Enabled = false;

                advancedGroup.Enabled = fontGroup.Enabled =
                    bufferGroup.Enabled = scheduleGroup.Enabled = false;

                fontGroup.Enabled = false;
                // Net result after the two assignments: the advanced, buffer and schedule groups
                // are enabled, and the font group is disabled.
                advancedGroup.Enabled = bufferGroup.Enabled = scheduleGroup.Enabled = true;

                supportLink.Enabled = false;
                memoryLink.Enabled = false;
                docsLink.Enabled = true;
                loadSymbolsOnModuleLoadCheckBox.Checked = false;
                // The second argument is passed as true in every mode handler.
                ApplyApplicationTypes(Forms.ApplicationTypes.Performance,true);
            }
            UpdateTreeLabelState(null,null);
        }

        private void SwitchToSystemMode(object sender, System.EventArgs e)
        {
            if (systemEventsRadioButton.Checked)
            {
                previewImage.Image = ImageResources.RTA_4_0_systems_green;
             
                performanceInstrumentationRadioButton.Checked = false;
                memoryRadio.Checked = false;
                sortDescRadio.Checked = false;
                // System mode is the only mode here that enables the sampling group, and it turns
                // on only the support link.
                samplingGroup.Enabled = true;

                columnsGroup.Enabled = exportGroup.Enabled =
                    getHeapDetailsCheckBox.Enabled = getMappedImageDetailsCheckBox.Enabled = false;

                advancedGroup.Enabled = fontGroup.Enabled =
                    bufferGroup.Enabled = scheduleGroup.Enabled = false;

                fontGroup.Enabled = false;

                supportLink.Enabled = true;
                memoryLink.Enabled = false;
                docsLink.Enabled = false;
                loadSymbolsOnModuleLoadCheckBox.Checked = false;

                ApplyApplicationTypes(Forms.ApplicationTypes.System, true);
            }

            UpdateTreeLabelState(null, null);
        }

        private void SwitchToMemoryMode(object sender, System.EventArgs e)
        {
            if (memoryRadio.Checked)
            {
                previewImage.Image = ImageResources.RTA_4_0_memory_green;
                performanceInstrumentationRadioButton.Checked = false;
                systemEventsRadioButton.Checked = false;
                sortDescRadio.Checked = false;
                samplingGroup.Enabled = false;

                columnsGroup.Enabled = exportGroup.Enabled =
                getHeapDetailsCheckBox.Enabled = true;

                // Mapped image details follow the current heap details choice instead of being
                // simply enabled.
                getMappedImageDetailsCheckBox.Enabled = getHeapDetailsCheckBox.Checked;

                advancedGroup.Enabled =
                fontGroup.Enabled =
                bufferGroup.Enabled =
                scheduleGroup.Enabled = false;

                fontGroup.Enabled = true;
                supportLink.Enabled = false;
                memoryLink.Enabled = true;
                docsLink.Enabled = false;
                // Memory and exceptions modes check symbol loading on module load; performance and
                // system modes clear it.
                loadSymbolsOnModuleLoadCheckBox.Checked = true;
                ApplyApplicationTypes(Forms.ApplicationTypes.Memory, true);
            }
            UpdateTreeLabelState(null, null);
        }

        private void SwitchToExceptionsMode(object sender, System.EventArgs e)
        {
            if (sortDescRadio.Checked)
            {
                previewImage.Image = ImageResources._05_Exceptions;
                performanceInstrumentationRadioButton.Checked = false;
                memoryRadio.Checked = false;
                systemEventsRadioButton.Checked = false;
                columnsGroup.Enabled = exportGroup.Enabled =
                    getHeapDetailsCheckBox.Enabled = getMappedImageDetailsCheckBox.Enabled = false;
                advancedGroup.Enabled = fontGroup.Enabled =
                    bufferGroup.Enabled = scheduleGroup.Enabled = false;
                fontGroup.Enabled = false;
                docsLink.Enabled = false;
                memoryLink.Enabled = false;
                supportLink.Enabled = false;
                loadSymbolsOnModuleLoadCheckBox.Checked = true;
                ApplyApplicationTypes(Forms.ApplicationTypes.Exceptions, true);
            }

            UpdateTreeLabelState(null, null);
        }

        #region Other Event Handlers

        private void OpenPerformanceTab(object sss, LinkLabelLinkClickedEventArgs m)
        {
            // A page that is absent is inserted at index 1, right after the first tab, and then
            // selected. Repeat clicks do not insert it again.
            if (!mainTabs.TabPages.Contains(outputTab))
            {
                mainTabs.TabPages.Insert(1, outputTab);
            }
            mainTabs.SelectedTab = outputTab;
        }

        private void OpenMemoryTab(object sss, LinkLabelLinkClickedEventArgs m)
        {
            if (!mainTabs.TabPages.Contains(memoryTab))
            {
                mainTabs.TabPages.Insert(1, memoryTab);
            }
            mainTabs.SelectedTab = memoryTab;
        }

        private void OpenExceptionsTab(object sss, LinkLabelLinkClickedEventArgs m)
        {
            // This link brings up performanceTab.
            if (!mainTabs.TabPages.Contains(performanceTab))
            {
                mainTabs.TabPages.Insert(1, performanceTab);
            }
            mainTabs.SelectedTab = performanceTab;
        }

        #endregion

        private void LoadSettingsFromFile(object sender, EventArgs e)
        {
            OpenFileDialog m_dlg = new OpenFileDialog();
            m_dlg.Filter = "Configuration Files (*.ini)|*.ini";
            if (m_dlg.ShowDialog() == DialogResult.OK)
            {
                string selfile = m_dlg.FileName;
                // The chosen .ini is read with true as the second argument, then the profiler
                // defaults are set up again from the loaded values.
                ReadSettings(selfile, true);
                setupProfilerDefaults();
            }
        }

        private void SaveSettingsAs(object sender, System.EventArgs e)
        {
            SaveFileDialog m_dlg = new SaveFileDialog();
            // The dialog starts in PathUtils.LocalDir with the current settings path as the
            // proposed name. Cancelling writes nothing.
            m_dlg.InitialDirectory = PathUtils.LocalDir;
            m_dlg.RestoreDirectory = false;
            m_dlg.Filter = "Configuration Files (*.ini)| *.ini";
            m_dlg.Title = "Save File As";
            m_dlg.FileName = SettingsFilePath;
            m_dlg.CheckPathExists = true;
            if (m_dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            string value = m_dlg.FileName;
            WriteSettings(value);
        }

		#region Properties
		public bool RadioCaptureSystemEvents
		{
			get
			{
				// Any exception from the lookup or the parse is swallowed, and the default of 4 is
				// used. Bit 0x0001 must also be set alongside HasSystemEvents. With the default, 4
				// & 1 is 0, so this returns false; a stored mask of 5 gives true.
				int captureMask = 4;
				try
				{
                    captureMask = int.Parse(settings["CaptureMask"]);
				}
				catch
				{
				}
                return (HasSystemEvents && ((captureMask & 0x0001) != 0));
			}
		}


		public bool RadioCaptureMemory
		{
			get
			{
				int captureMask = 4;
				try
				{
					captureMask = int.Parse(settings["CaptureMask"]);
				}
				catch
				{
				}
                // Uses bit 0x0002. With the default of 4 this is false.
                return (HasMemory && ((captureMask & 0x0002) != 0));
			}
		}

		public bool RadioCapturePerformance
		{
			get
			{
				int captureMask = 4;
				try
				{
					captureMask = int.Parse(settings["CaptureMask"]);
				}
				catch
				{
				}
                // Uses bit 0x0004, so with no readable mask this equals HasPerformance.
                return (HasPerformance && ((captureMask & 0x0004) != 0));
			}
		}

		public bool CapturePerformance
		{
			get
			{
				// Same bit test as RadioCapturePerformance but with a default of 1. With no
				// readable mask, 1 & 4 is 0 and this returns false even when HasPerformance is
				// true.
				int captureMask = 1;
				try
				{
					captureMask = int.Parse(settings["CaptureMask"]);
				}
				catch
				{
				}
                return (HasPerformance && ((captureMask & 0x0004) != 0));
			}
		}

        public bool ShowTreeIndentIndication
        {
            get
            {
                bool showTreeIndentIndication = false;
                try
                {
                    // bool.Parse accepts "true" or "false" in any letter case. A missing key or
                    // any other text leaves the result false.
                    showTreeIndentIndication = bool.Parse(settings["ShowTreeIndentIndication"]);
                }
                catch
                {
                }
                return showTreeIndentIndication;
            }
        }

		public bool CaptureMemory
		{
			get
			{
				// The default of 1 has no 0x0002 bit, so with no readable mask this is false.
				int captureMask = 1;
				try
				{
					captureMask = int.Parse(settings["CaptureMask"]);
				}
				catch
				{
				}
                return (HasMemory && ((captureMask & 0x0002) != 0));
			}
		}

		public int CaptureMask
		{
			get
			{
				int captureMask = 4;
				try
				{
					captureMask = int.Parse(settings["CaptureMask"]);
				}
				catch
				{
				}
				// Returns the raw mask, or 4 when it cannot be read.
				return captureMask;
			}
		}

		public bool CaptureThreadEvents
		{
			get
			{
                // Gated on the system events bit first. When the key exists, bool.Parse runs
                // outside any try, so text other than true or false raises FormatException to the
                // caller.
                if (!RadioCaptureSystemEvents)
				{
					return false;
				}
				if (settings.ContainsKey("GetThreadEvents"))
				{
					return bool.Parse(settings["GetThreadEvents"]);
				}
				return false;
			}
		}

		public bool CaptureGc
		{
			get
			{
                if (!RadioCaptureSystemEvents)
				{
					return false;
				}
				if (settings.ContainsKey("GetGCEvents"))
				{
					return bool.Parse(settings["GetGCEvents"]);
				}
				return false;
			}
		}

		public bool CapturePerformanceGC
		{
			get
			{
				if (!RadioCapturePerformance)
				{
					return false;
				}
				if (settings.ContainsKey("PerformanceGetGCEvents"))
				{
					return bool.Parse(settings["PerformanceGetGCEvents"]);
				}
                // When the key is absent this defaults to true, but only once the performance bit
                // passes.
                return true;
			}
		}

		public bool CaptureMemoryGC
		{
			get
			{
				// Not gated on any capture mode; only the stored value decides.
				if (settings.ContainsKey("MemoryGetGCEvents"))
				{
					return bool.Parse(settings["MemoryGetGCEvents"]);
				}
				return false;
			}
		}

		/// <summary>
		/// Like CaptureGcDetails below, this reads its key with no mode check and defaults to
		/// false.
		/// </summary>
		public bool CaptureGcTriggerStacks
		{
			get
			{
				if (settings.ContainsKey("GetGCEventsWithTriggerStack"))
				{
					return bool.Parse(settings["GetGCEventsWithTriggerStack"]);
				}
				return false;
			}
		}

		public bool CaptureGcDetails
		{
			get
			{
				if (settings.ContainsKey("GetGCDetails"))
				{
					return bool.Parse(settings["GetGCDetails"]);
				}
				return false;
			}
		}

		public bool CaptureLocks
		{
			get
			{
                if (!RadioCaptureSystemEvents)
				{
					return false;
				}
				if (settings.ContainsKey("GetLockAPIs"))
				{
					return bool.Parse(settings["GetLockAPIs"]);
				}
				// Locks, IO and sockets default to true when their key is missing, while thread,
				// GC and JIT events default to false.
				return true;
			}
		}

		public bool CaptureJitInfo
		{
			get
			{
                if (!RadioCaptureSystemEvents)
				{
					return false;
				}
				if (settings.ContainsKey("GetJITEvents"))
				{
					return bool.Parse(settings["GetJITEvents"]);
				}
				return false;
			}
		}

		public bool CaptureIo
		{
			get
			{
                if (!RadioCaptureSystemEvents)
				{
					return false;
				}
				if (settings.ContainsKey("GetIOAPIs"))
				{
					return bool.Parse(settings["GetIOAPIs"]);
				}
				return true;
			}
		}

		public bool CaptureSockets
		{
			get
			{
                if (!RadioCaptureSystemEvents)
				{
					return false;
				}
				if (settings.ContainsKey("GetSocketAPIs"))
				{
					return bool.Parse(settings["GetSocketAPIs"]);
				}
				return true;
			}
		}

		#endregion
	}
}
