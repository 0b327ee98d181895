/*
 * Wires the trace settings panel's event handlers. Check boxes and numeric controls enable,
 * disable or mirror related controls, and most of these handlers end by calling
 * UpdateControlStates. Validation runs through Validate, ValidateBufferSettings and TryStartTrace,
 * which turn failures into ArgumentException. Callers catch it and report the message; in
 * ValidateWithRetry the user may also abort, retry or ignore. LoadConfiguration fills the controls
 * from a configuration and replays validators and handlers so dependent state matches the loaded
 * values, while LoadProject applies the panel's settings to a project. Disk space is checked on a
 * thread-pool delegate, and failures surface only through the checker's static Error event.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace App.Options {
	internal sealed partial class TraceSettingsPanel : DockContent, IProjectDockContent, IShutdownGuard {

		#region Eventhandlers

		/// <summary>
		/// Validates the buffer settings and reports a failure.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnValidateClick(object sender, EventArgs args) {
			// ValidateBufferSettings signals a bad value by throwing ArgumentException, and its
			// bool result is ignored here. Only that exception type is caught, so any other
			// exception propagates out of the handler.
			try {
				ValidateBufferSettings();
			} catch (ArgumentException ex) {
				ReportError(ex.Message, new object[0]);
			}
		}

		/// <summary>
		/// Derives the dependent check box and the enabled state of the related controls.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnDependentCheckChanged(object sender, EventArgs args) {
			// Setting Checked to the value it already has raises no CheckedChanged event in
			// WinForms. That is why pairing this with OnInverseCheckChanged, which does the
			// reverse, does not loop.
			primaryLogCheckBox.Checked = !alternateLogCheckBox.Checked;
			// The log host and its filter list follow the primary box, and the alternate panel
			// follows the alternate box. Since the two boxes are opposite, exactly one of the two
			// groups is enabled after this runs.
			logHost.Enabled = primaryLogCheckBox.Checked;
			((IFilterListControl)logPanel).ListEnabled = logHost.Enabled;
			alternateLogPanel.Enabled = alternateLogCheckBox.Checked;
		}

		/// <summary>
		/// Keeps the second check box opposite to the first one.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnInverseCheckChanged(Object sender, EventArgs args) {
			// Mirror of OnDependentCheckChanged, driven from the primary box instead of the
			// alternate one.
			alternateLogCheckBox.Checked = !primaryLogCheckBox.Checked;
		}

		/// <summary>
		/// Enables the list only while the 'all' option is not checked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnCheckedToggleEnabled(object sender, EventArgs args) {
			includeListPanel.Enabled = !includeAllCheckBox.Checked;
		}

		/// <summary>
		/// Eventhandler for selecting an entry on the target computer.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnBrowseTargetComputer(object sender, EventArgs args) {
			// A new selector form is created on every click and kept in the webSiteSelector field.
			// It is given the computer name currently typed in the panel.
			webSiteSelector = new IisWebSiteSelectorForm();
			webSiteSelector.TargetComputer = computerNameTextBox.Text;
			// Any result other than OK, including Cancel, leaves both text boxes unchanged.
			if (webSiteSelector.ShowDialog(this) != DialogResult.OK) {
				return;
			}
			// The selected entry name is wrapped between two copies of the same string-table text,
			// the same shape OnNameChanged builds from the name box.
			fileNameTextBox.Text = StringTable.GetString(1443) + webSiteSelector.SelectedEntryName + StringTable.GetString(1443);
			nameBox.Text = webSiteSelector.SelectedEntryName;
		}

		/// <summary>
		/// Eventhandler that toggles the feature controls.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnFeatureCheckChanged(object sender, EventArgs args) {
            // Both feature panels share one enabled state, taken from the feature check box.
            featureOptionsPanel.Enabled = featureCheckBox.Checked;
            featureDetailsPanel.Enabled = featureCheckBox.Checked;
		}

		/// <summary>
		/// Eventhandler that disables the limit controls if no limit is wanted.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnLimitCheckChanged(Object sender, EventArgs args) {
			// With no limit, the numeric is forced to 0 and locked. Unchecking restores 1 rather
			// than any earlier value. limitNumeric's range must include both 0 and 1, because
			// NumericUpDown throws ArgumentOutOfRangeException on a value outside Minimum and
			// Maximum.
			if (noLimitCheckBox.Checked) {
				limitNumeric.Value = 0;
				limitNumeric.Enabled = false;
			} 
            else {
                limitNumeric.Enabled = true; 
                limitNumeric.Value = 1;
			}
		}

		/// <summary>
		/// Starts a background validation.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnRefreshClick(object sender, EventArgs args) {
			QueueBackgroundValidation();
		}

		/// <summary>
		/// Eventhandler that passes the option to the summary list.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnOptionChecked(object sender, EventArgs args) {
            ((IFilterListControl)summaryPanel).ListEnabled = summaryCheckBox.Checked;
		}

		/// <summary>
		/// Eventhandler to disable the format option when the override is enabled.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnOverrideCheckChanged(Object sender, EventArgs args) {
			// The format box is cleared as well as disabled, so it cannot stay checked while
			// unavailable, and it gets a tooltip from the string table.
			if (overrideCheckBox.Checked) {
				formatCheckBox.Checked = false;
				formatCheckBox.Enabled = false;
				toolTip.SetToolTip(formatCheckBox, StringTable.GetString(19723));
			} 
            else {
                // Re-enabling leaves the box unchecked, so the user must check it again. The
                // tooltip text is set to empty.
                formatCheckBox.Enabled = true;
                toolTip.SetToolTip(formatCheckBox,string.Empty);
			}
		}

		/// <summary>
		/// Eventhandler to disable the multiplier when the timeout option is enabled.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnTimeoutCheckChanged(Object sender, EventArgs args) {
			// While the no-limit box is checked, this handler leaves the multiplier alone.
			// Otherwise a checked timeout disables the multiplier and sets it to 1, and unchecking
			// only re-enables it without restoring an earlier value.
			if (!noLimitCheckBox.Checked) {
				storageMultiplierNumeric.Enabled = !timeoutCheckBox.Checked;
				if (timeoutCheckBox.Checked) {
					storageMultiplierNumeric.Value = 1;
				}
			}
		}

		#endregion

		/// <summary>
		/// Eventhandler to update the control states.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnSettingChanged(Object sender, EventArgs args) {
			UpdateControlStates();                                                 
		}

		/// <summary>
		/// Toggling the first limit controls.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnPrimaryEnableChanged(object sender, EventArgs args) {
			// The three Enable handlers share one order: enable the limit check box, recompute the
			// limit value control from both boxes, then refresh. The helper is called with null
			// sender and args, which it ignores, and it calls UpdateControlStates itself, so the
			// refresh runs twice per change.
			primaryLimitCheckBox.Enabled = primaryEnableCheckBox.Checked;
			UpdateNumericState(null, null);
			UpdateControlStates();
		}

		/// <summary>
		/// Toggling the second limit controls.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnSecondaryEnableChanged(object sender, EventArgs args) {
			secondaryLimitCheckBox.Enabled = secondaryEnableCheckBox.Checked;
			UpdateComboState(null, null);
			UpdateControlStates();
		}

		/// <summary>
		/// Toggling the third limit controls.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnTertiaryEnableChanged(object sender, EventArgs args) {
			tertiaryLimitCheckBox.Enabled = tertiaryEnableCheckBox.Checked;
			UpdateSecondaryNumericState(null, null);
			UpdateControlStates();
		}

		/// <summary>
		/// The numeric is usable only when both the enable box and the limit box are checked. For
		/// example, enable checked and limit unchecked gives a disabled numeric.
		/// </summary>
		private void UpdateNumericState(object sender, EventArgs args) {
			primaryLimitNumeric.Enabled = primaryLimitCheckBox.Checked && primaryEnableCheckBox.Checked;
			UpdateControlStates();
		}

		/// <summary>
		/// Same rule as UpdateNumericState, applied to the second group's combo box.
		/// </summary>
		private void UpdateComboState(object sender, EventArgs args) {
			secondaryLimitComboBox.Enabled = secondaryLimitCheckBox.Checked && secondaryEnableCheckBox.Checked;
			UpdateControlStates();
		}

		/// <summary>
		/// Same rule as UpdateNumericState, applied to the third group's numeric.
		/// </summary>
		private void UpdateSecondaryNumericState(object sender, EventArgs args) {
			tertiaryLimitNumeric.Enabled = tertiaryLimitCheckBox.Checked && tertiaryEnableCheckBox.Checked;
			UpdateControlStates();
		}

		#region private properties
		/// <summary>
		/// The proxy is created on first read and recreated if the setter stored null, so the
		/// getter never returns null. The instance is held in the session field.
		/// </summary>
		private TraceViewerProxy Options {
			get {
				if (session == null) {
					session = new TraceViewerProxy();
				}
				return session;
			}
			set {
				session = value;
			}
		}

		/// <summary>
		/// Builds a copy of the project with the panel's settings applied.
		/// </summary>
		/// <returns>The project.</returns>
		private Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project LoadProject() {
			// A call from another thread is marshalled through a synchronous Invoke that re-enters
			// this method. As a result, the rest of the method always runs on the thread that owns
			// the panel.
			if (ControlHelper.IsInvokeRequired(this)) {
				return (Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project)Invoke(new ProjectFactory(LoadProject));
			}

			// The project field is wrapped in a configuration, and CreateCopy(true) is called on
			// it. ApplyToProject then writes the panel's settings into the returned configuration.
			Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT cfg = 
				new Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT() { Project = project }.CreateCopy(true);
				
			ApplyToProject(cfg);

			// Name and GUID are set from the project field after the settings are applied. The
			// returned project therefore carries the identity of the project this panel belongs
			// to, whatever the copy or ApplyToProject left there.
			cfg.Project.Name = project.Name;
			cfg.Project.GUID = project.GUID;
			
			return cfg.Project;
		}

		/// <summary>
		/// Eventhandler for the name text box; quotes the name into the file name.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnNameChanged(object sender, EventArgs args) {
            // Same wrapping as OnBrowseTargetComputer. An empty name still yields the two wrapping
            // texts side by side.
            fileNameTextBox.Text = StringTable.GetString(1443) + nameBox.Text + StringTable.GetString(1443);
		}

        private void OnPlaceholderClick(object sender, EventArgs args) {
        }

		private void OnStateChanged(Object sender, EventArgs args) {
			UpdateControlStates();                                                 
		}

		private void OnLayoutChanged(Object sender, EventArgs args) {
			UpdateControlStates();
		}

        /// <summary>
        /// Checks the available disk space for the given path in the background.
        /// </summary>
        /// <param name="path"></param>
        private void CheckDiskSpaceAsync(string path) {
            // Runs OnCheckDiskSpace on a thread-pool thread through the delegate's BeginInvoke,
            // with the path passed as sender. No callback is given, so the outcome is seen only
            // through the checker's Error event. An exception while starting the call is dropped.
            try {
                new EventHandler(OnCheckDiskSpace).BeginInvoke(path, null, null, null);
            } catch {
            }
        }

        /// <summary>
        /// Static and running off the UI thread, this method reads no controls. An
        /// ArgumentException from the space check becomes a message made of two string-table texts
        /// around the path; other exceptions are dropped.
        /// </summary>
        private static void OnCheckDiskSpace(object sender, EventArgs args) {
            string path = sender as string;
            try {
                Pelreza.SpeedTrace.Migration.DiskspaceChecker.GetAvailableSpace(path);
            } catch (ArgumentException) {
                string msg = StringTable.GetString(19871) + path + StringTable.GetString(19994);
                // The null test matters because raising an event that has no subscribers would
                // throw NullReferenceException.
                if (Pelreza.SpeedTrace.Migration.DiskspaceChecker.Error != null) {
                    Pelreza.SpeedTrace.Migration.DiskspaceChecker.Error(null, new Pelreza.SpeedTrace.Migration.DiskspaceChecker.StringErrorArgs(msg));
                }
            } catch (Exception) {
            }
        }

        private void ForEachControl(Control parent) {
            if (parent == null) {
                parent = this;
            }
            foreach (Control child in parent.Controls) {
                ForEachControl(child);
            }
        }

	    /// <summary>
	    /// Attaches the Leave handler to every control.
	    /// </summary>
	    private void HookAllControls() {
	        // The top-level controls are the parents passed in, and HookLeaveEvent attaches the
	        // handler to their descendants. Calling this twice subscribes each control twice, so
	        // OnControlLeave would then run twice per Leave.
	        foreach (Control control in Controls) {
	            HookLeaveEvent(control);
	        }
	    }

        /// <summary>
        /// Validates the panel; on failure the user may abort, retry or ignore.
        /// </summary>
        /// <returns>True if the panel is valid or the failure is ignored.</returns>
        private bool ValidateWithRetry() {
            // Starts as Retry so the loop body runs at least once.
            DialogResult result = DialogResult.Retry;
            while (result == DialogResult.Retry) {
                try {
                    // A plain false from Validate becomes an ArgumentException with an empty
                    // message, so it shares the catch path with validators that throw. The empty
                    // message makes the dialog show only the generic text.
                    if (!Validate()) {
                        throw new ArgumentException("");
                    }
                    return true;
                } catch (ArgumentException ex) {
                    // For example, with the message "X" the text becomes the generic failure text,
                    // then a separator text, then "X".
                    string msg = StringTable.GetString(2774);
                    if (!string.IsNullOrEmpty(ex.Message)) {
                        msg = msg + StringTable.GetString(2966) + ex.Message;
                    }
                    // The same text is shown in the dialog and then logged. Abort returns false,
                    // Ignore returns true, and Retry loops to validate again.
                    result = MessageBox.Show(this, msg, StringTable.GetString(2995), MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand);
                    ReportError(msg, new object[0]);
                    if (result == DialogResult.Abort) {
                        return false;
                    }
                    if (result == DialogResult.Ignore) {
                        return true;
                    }
                }
            }
            return false;
        }

        private void HookLeaveEvent(Control parent) {
            foreach (Control child in parent.Controls) {
                // Recurses depth-first so the handler reaches controls at any nesting depth. Each
                // run adds a new subscription with +=.
                child.Leave += new EventHandler(OnControlLeave);
                HookLeaveEvent(child);
            }
        }

        /// <summary>
        /// Forwards disk space errors as warnings, using args.ToString() as the text.
        /// </summary>
        private void OnDiskspaceError(object sender, Pelreza.SpeedTrace.Migration.DiskspaceChecker.StringErrorArgs args) {
            ReportWarning(args.ToString(), new object[0]);
        }

		#endregion

        #region private methods

        private bool TryStartTrace() {
            try {
                ComputerValidator bf = 
                    new ComputerValidator(ControlHelper.CanConnectToComputer);
                                  
                // The computer connection check starts asynchronously here so it overlaps the
                // local checks below. Its result is collected only after them.
                IAsyncResult isEventListeningAlive = 
                    bf.BeginInvoke( computerNameTextBox.Text,  null,  null);
                
                // Only the first target computer and its first target process are examined.
                Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project configXPT = ActiveProject;

                // A desktop start only checks the custom range. Other starts also check the range,
                // then test the start location against three known values.
                if (configXPT.TargetComputer[0].TargetProcess[0].StartCommand.StartFromDesktop == true ) {
                    if (UseCustomStart == true && IsRangeValid() == false) {
                        // The tab that holds the offending setting is selected before throwing.
                        // The same pattern repeats for each check below.
                        optionsTabControl.SelectedTab = outputTabPage;
                        throw new ArgumentException(StringTable.GetString(19250));
                    }
                } else {

                    if (UseCustomStart == true && IsRangeValid() == false) {
                        optionsTabControl.SelectedTab = outputTabPage;
                        // Unlike the desktop branch, this branch also marks minInput with an error
                        // hint.
                        errorHints.SetError(minInput,StringTable.GetString(19454));                        
                        throw new ArgumentException(StringTable.GetString(19454));
                    }
                
                    string executablepath = configXPT.TargetComputer[0].TargetProcess[0].StartCommand.Location;
                    string executablepathArg = configXPT.TargetComputer[0].TargetProcess[0].StartCommand.Arguments;
                    
                    // The location is compared with exact, case-sensitive equality. The arguments
                    // in the later checks are lowercased first, so the argument text in the string
                    // table must be lowercase to match.
                    if ( executablepath ==  StringTable.GetString(2264)) {
                        if ( executablepathArg.Length == 0 ) {
                            // An empty argument string with this location is rejected unless
                            // useFileRadioButton is checked.
                            if ( IsFilterDisabled != true) {
                                string msg = StringTable.GetString(2309);
                                optionsTabControl.SelectedTab = targetTabPage;
                                errorHints.SetError(serviceNameTextBox,msg);
                                throw new ArgumentException( msg);
                            }
                        }      
                    }

                    if ( executablepath == StringTable.GetString(2352)) {                         
                        if ( executablepathArg.ToLower() == StringTable.GetString(2391)) {
                            if ( IsFilterDisabled != true) {                         
                                string msg = StringTable.GetString(2406);
                                optionsTabControl.SelectedTab = targetTabPage;
                                errorHints.SetError(serviceNameTextBox,msg);
                                throw new ArgumentException( msg);
                            }
                        }  
                    }

                    // This location comes from ProjectFactory.StoredPathName rather than the
                    // string table. Its test matches the previous one but gives a different
                    // message.
                    if ( executablepath ==  global::App.Options.ProjectFactory.StoredPathName) {
                        if ( executablepathArg.ToLower() == StringTable.GetString(2391) && IsFilterDisabled != true) {
                            string msg = StringTable.GetString(2574);
                            optionsTabControl.SelectedTab = targetTabPage;
                            errorHints.SetError(serviceNameTextBox,msg);
                            throw new ArgumentException( msg);
                        }
                    }                                      
                }
                
                if ( ValidatePaths(false) == false) {
                    optionsTabControl.SelectedTab = pathsTabPage;
                    throw new ArgumentException(StringTable.GetString(19652));
                }

                // A buffer failure throws with an empty message, so callers that skip empty
                // messages report nothing further for it.
                if ( ValidateBufferSettings() == false) {
                    throw new ArgumentException("");
                }                

                // In read-only mode the first process's arguments are trimmed of spaces, then
                // double quotes, then spaces again, and the result is wrapped in two string-table
                // texts. For example, ' "a b" ' becomes 'a b' before wrapping.
                if ( IsReadOnly == true) {
                    configXPT.TargetComputer[0].TargetProcess[0].StartCommand.Arguments = configXPT.TargetComputer[0].TargetProcess[0].StartCommand.Arguments.Trim( new char[]{' '});
                    configXPT.TargetComputer[0].TargetProcess[0].StartCommand.Arguments = configXPT.TargetComputer[0].TargetProcess[0].StartCommand.Arguments.Trim( new char[]{'\"'});
                    configXPT.TargetComputer[0].TargetProcess[0].StartCommand.Arguments = configXPT.TargetComputer[0].TargetProcess[0].StartCommand.Arguments.Trim( new char[]{' '});
                    configXPT.TargetComputer[0].TargetProcess[0].StartCommand.Arguments = StringTable.GetString(2748) +
                        configXPT.TargetComputer[0].TargetProcess[0].StartCommand.Arguments + StringTable.GetString(2751);
                }
                
                // Blocks until the connection check finishes, then passes its boolean result to
                // both checks that follow.
                bool b = bf.EndInvoke( isEventListeningAlive);

                if ( ValidateOutputDirectory(b) == false) {
                    throw new ArgumentException(""); 
                }
                if ( ValidateProjectFile(b) == false) {
                    throw new ArgumentException(""); 
                }
                return true;
            }
            catch {
                saveButton.Enabled = true;
                SetActivation( false);
                throw;
            }
        }

        /// <summary>
        /// Validates the panel and reports a failure.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
		private void OnPreflightCheck(Object sender, EventArgs args) {
            // Works like ValidateWithRetry but without the dialog. Only non-empty messages are
            // reported, so a Validate that returns false without throwing is silent here.
            try {
                if (Validate() == false) {
                    throw new ArgumentException("");
                }
            } catch ( ArgumentException ex) {
                if (!string.IsNullOrEmpty(ex.Message)) {
			        ReportError(ex.Message, new object[0]);
			    }
            }
		}

        /// <summary>
        /// Sets the panel's controls from a configuration.
        /// </summary>
        /// <param name="configurationXPT"></param>
        private void LoadConfiguration(Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT configurationXPT) {
            try {
                // A null configuration only makes the panel visible; no control is touched.
                if ((object)configurationXPT == null) {
                    this.Visible = true;
                    return;
                }

                LoadProjectSettings(configurationXPT.Project);

                // Only the first target process's name seeds the service filter.
                serviceFilterTextBox.Text = configurationXPT.Project.TargetComputer[0].TargetProcess[0].Name;
                
                // An empty path box defaults to the directory of CurrentServiceName. If that
                // lookup throws, the box stays empty.
                if (string.IsNullOrEmpty(pathTextBox.Text)) {
                    try {
                        pathTextBox.Text = System.IO.Path.GetDirectoryName(CurrentServiceName);
                    } catch { }
                }

                // After the controls are filled, validators and handlers are replayed with
                // placeholder arguments so error hints and enabled states match the loaded values.
                // The CancelEventArgs results are discarded.
                InitializePages();
                ValidateSecondTarget(this, new System.ComponentModel.CancelEventArgs());
                ValidateFirstTarget(this, new System.ComponentModel.CancelEventArgs());
                ValidateFourthTarget(this, new System.ComponentModel.CancelEventArgs());
                ValidateThirdTarget(this, new System.ComponentModel.CancelEventArgs());
                ValidateOutputFile(null, null);
                ValidateServiceFilter(null, null);
                OnDependentCheckChanged(null, null);
                OnModeChanged(null, null);
                UpdateModeState();
                OnFormClosing(null, null);
    
                // currentMode is set to On only when every step above succeeded. An exception
                // skips it and is shown through MainForm.
                currentMode = ToggleMode.On;
            }
            catch ( Exception e) {
                MainForm.ShowException( e);
            }
        }

		#endregion

		protected override string GetPersistString() {
			// The persist string joins the runtime type name, a string-table separator and the
			// project GUID, so the docking layout can tell each project's panel apart.
			return GetType() + StringTable.GetString(3046) + project.GUID;
		}

		protected override void Dispose(bool disposing) {
			// Components are released only when disposing, under a lock on the panel. The callback
			// is then notified with a string-table text, and base.Dispose runs in both cases.
			if (disposing) {
				lock(this) {
					if (components != null) {
						components.Dispose();
					}
				}
				if (animatorCallback != null) {
					animatorCallback(this, StringTable.GetString(3049));
				}
			}
			base.Dispose(disposing);
		}
        #region UI private properties

        private double MinimumValue {
            get {
                // NumericUpDown values are decimals; both properties convert them to double for
                // the range comparison.
                return System.Convert.ToDouble(minInput.Value);
            }
        }
        private double MaximumValue {
            get {
                return System.Convert.ToDouble(cacheSizeNumeric.Value);
            }
        }

        private bool UseCustomStart {
            get {
                return customStartCheckBox.Checked;
            }
        }

        private bool IsFilterDisabled {
            get {
                return useFileRadioButton.Checked;
            }
        }
     
        #endregion

        #region UI private methods

        private bool IsRangeValid() {
            return !(MinimumValue < MaximumValue);
        }

	    private string OutputFilePath {
		    get {
			    // When useFileRadioButton is checked, the name is returned as is. Otherwise an
			    // existing file at that path wins, then the same name under the application
			    // directory. If neither file exists, the name is returned unchanged.
			    string f = CurrentServiceName;
				    if (IsFilterDisabled == true) {
					    return f;
				    }
				    if (System.IO.File.Exists(f) == true) {
					    return f;
				    }
				    string path = System.IO.Path.Combine(Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AppDir,f);
				    if (System.IO.File.Exists(path) == true) {
					    return path;
				    }
				    return f;
		    }
	    }
        #endregion
    }
}
