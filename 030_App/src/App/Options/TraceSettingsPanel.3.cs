/*
 * Part of a docked options panel that reacts to status text, edition checks and input changes by
 * selecting tabs, putting error hints on inputs and changing which controls are shown or enabled.
 * Bulk enabling during recording goes through SetControlsEnabledSafe, which runs on the UI thread,
 * and SetChildrenEnabled, which saves each child's Enabled value in enabledStates so a later
 * enable can restore it. Limit and output changes start a reachability check on a background
 * thread (RefreshDiskSpaceAsync, then ComputeDiskSpaceCallback), whose result comes back to the UI
 * thread in UpdateLimitControls, and skipBackgroundCheck stops both halves. UpdateOutputEstimate
 * throttles repeat calls using lastSaveTime and projectPath, then checks free disk space against
 * minInput times storageMultiplierNumeric.
 */
using System;

namespace App.Options
{
	internal sealed partial class TraceSettingsPanel : global::WeifenLuo.WinFormsUI.Docking.DockContent, IProjectDockContent, global::WeifenLuo.WinFormsUI.Docking.IDockContent, global::WeifenLuo.WinFormsUI.Docking.IContextMenuStripHost, global::System.ComponentModel.ISupportInitialize, IShutdownGuard
	{
		/// <summary>
		/// Lowercases the status and tests the lookup strings in order, so only the first match
		/// acts. Contains is case-sensitive, so a lookup string can match only if it is lowercase
		/// too.
		/// </summary>
		public void SetStatusText(string status)
		{
			status = status.ToLower();
			if (status.Contains(StringTable.GetString(957)))
			{
				string error = StringTable.GetString(1002);
				errorHints.SetError(outputFileTextBox, error);
				optionsTabControl.SelectedTab = tabPage08;
				ReportError(StringTable.GetString(1033), new object[]
				{
					CurrentServiceName,
					computerNameTextBox.Text
				});
				return;
			}
			if (status.Contains(StringTable.GetString(16991)))
			{
				string error = StringTable.GetString(17028);
				// The hint goes on cacheSizeNumeric only in full mode, but the output tab is
				// selected and the error reported in either mode.
				if (fullModeRadio.Checked)
				{
					errorHints.SetError(cacheSizeNumeric, error);
				}
				optionsTabControl.SelectedTab = outputTabPage;
				ReportError(StringTable.GetString(17123), new object[]
				{
					computerNameTextBox.Text
				});
				return;
			}
			if (status.Contains(StringTable.GetString(17331)))
			{
				string error = StringTable.GetString(17028);
				if (fullModeRadio.Checked)
				{
					errorHints.SetError(cacheSizeNumeric, error);
				}
				optionsTabControl.SelectedTab = outputTabPage;
				ReportError(StringTable.GetString(17123), new object[]
				{
					computerNameTextBox.Text
				});
				return;
			}
			if (status.Contains(StringTable.GetString(1213)))
			{
				optionsTabControl.SelectedTab = outputTabPage;
				return;
			}
			if (status.Contains(StringTable.GetString(1228)))
			{
				optionsTabControl.SelectedTab = tabPage08;
				return;
			}
			if (status.Contains(StringTable.GetString(17362)))
			{
				optionsTabControl.SelectedTab = tabPage14;
			}
		}
		public void ActivateProject()
		{
			toolStrip.Visible = false;
		}
		/// <summary>
		/// Runs on every activation. Tabs removed for the lower edition are not re-added anywhere
		/// here, so they stay removed, while the enterprise branch explicitly re-shows what the
		/// other branch hides. Removing tabPage15 in both branches is harmless because
		/// ControlCollection.Remove ignores a control it does not contain. base.OnActivated runs
		/// last so Activated subscribers see the adjusted controls.
		/// </summary>
		protected override void OnActivated(EventArgs e)
		{
			if (!MainForm.Instance.IsProfessionalEdition())
			{
				groupBox10.Enabled = false;
				groupBox02.Visible = false;
				groupBox21.Visible = false;
				groupBox08.Visible = false;
				groupBox03.Visible = false;
				tertiaryRadio.Enabled = false;
				storageMultiplierNumeric.Enabled = false;
				optionsTabControl.Controls.Remove(tabPage10);
				optionsTabControl.Controls.Remove(tabPage20);
				optionsTabControl.Controls.Remove(tabPage18);
				optionsTabControl.Controls.Remove(tabPage01);
				optionsTabControl.Controls.Remove(tabPage15);
				stepInput.Value = decimal.One;
				stepInput.Enabled = false;
			}
			if (!MainForm.Instance.IsEnterpriseEdition())
			{
				optionsTabControl.Controls.Remove(tabPage02);
				optionsTabControl.Controls.Remove(tabPage15);
				checkBox08.Enabled = false;
				checkBox39.Visible = false;
				statsPanel.Visible = false;
				SecondaryRadio.Visible = false;
				label11.Visible = false;
				logHost.Visible = false;
				label13.Visible = false;
				label14.Visible = false;
				numericUpDown04.Visible = false;
				label16.Visible = false;
				label18.Visible = false;
				label19.Visible = false;
				label17.Visible = false;
				label12.Visible = false;
				storageMultiplierNumeric.Visible = false;
				numericUpDown06.Enabled = false;
				this.SetControlsEnabled(false);
			}
			else
			{
				checkBox39.Visible = true;
				checkBox08.Enabled = true;
				label11.Visible = true;
				SecondaryRadio.Visible = true;
				statsPanel.Visible = true;
				logHost.Visible = true;
				label13.Visible = true;
				label14.Visible = true;
				numericUpDown04.Visible = true;
				label16.Visible = true;
				label18.Visible = true;
				label19.Visible = true;
				label17.Visible = true;
				label12.Visible = true;
				storageMultiplierNumeric.Visible = true;
				numericUpDown06.Enabled = true;
				this.SetControlsEnabled(true);
			}
			base.OnActivated(e);
		}
		private static void LogMessage(string message)
		{
			MainForm.Log2.Write(message);
		}
		/// <summary>
		/// Invoke blocks the caller until the UI thread has run ApplyEnabledState. The flag is
		/// negated and passed as the sender, so recording=true disables the pages.
		/// </summary>
		private void SetControlsEnabledSafe(bool recording)
		{
			this.Invoke(new EventHandler(this.ApplyEnabledState), new object[]
			{
				!recording,
				null
			});
		}
		private void ApplyEnabledState(object sender, EventArgs e)
		{
			// The sender carries the enable flag. An exception on one page goes to HandleException
			// and leaves the remaining pages unchanged.
			bool enable = Convert.ToBoolean(sender);
			try
			{
				this.SetChildrenEnabled(tabPage08, enable);
				this.SetChildrenEnabled(tabPage11, enable);
				this.SetChildrenEnabled(tabPage12, enable);
				this.SetChildrenEnabled(tabPage20, enable);
				this.SetChildrenEnabled(tabPage14, enable);
				this.SetChildrenEnabled(tabPage18, enable);
				this.SetChildrenEnabled(tabPage15, enable);
				this.SetChildrenEnabled(outputTabPage, enable);
				this.SetChildrenEnabled(tabPage01, enable);
				this.SetChildrenEnabled(tabPage04, enable);
				this.SetChildrenEnabled(tabPage05, enable);
				this.SetChildrenEnabled(tabPage06, enable);
			}
			catch (Exception ex)
			{
				MainForm.HandleException(ex);
			}
		}
		/// <summary>
		/// Only direct children are touched, and nested controls follow their parent's Enabled
		/// state. A disable saves each child's current state before clearing it, so two disables in
		/// a row save false for every child and the next enable leaves them off. A child with no
		/// saved state is enabled by default.
		/// </summary>
		private void SetChildrenEnabled(global::System.Windows.Forms.Control parent, bool enable)
		{
			foreach (global::System.Windows.Forms.Control child in parent.Controls)
			{
				if (!enable)
				{
					this.enabledStates[child] = child.Enabled;
					child.Enabled = false;
				}
				else
				{
					bool enabled;
					if (this.enabledStates.ContainsKey(child))
					{
						enabled = this.enabledStates[child];
					}
					else
					{
						enabled = true;
					}
					child.Enabled = enabled;
				}
			}
		}
		private void ValidateSourcePath(object sender, global::System.ComponentModel.CancelEventArgs e)
		{
			// The argument tooltip of the first target process is used as the error text, and only
			// while the service name is blank.
			string errorToolTip = project.TargetComputer[0].TargetProcess[0].StartCommand.ArgumentToolTip;
			if (errorToolTip != null && serviceNameTextBox.Text.Trim().Length == 0)
			{
				errorHints.SetError(serviceNameTextBox, errorToolTip);
			}
			else
			{
				errorHints.SetError(serviceNameTextBox, "");
				if (e != null)
				{
					e.Cancel = false;
				}
			}
			if (serviceFilterTextBox.Text == null)
			{
				return;
			}
			if (serviceFilterTextBox.Text.Length == 0)
			{
				return;
			}
			// The steps below run only when the filter is non-empty and appears in the current
			// service name, compared without regard to case.
			if (!CurrentServiceName.ToLower().Contains(serviceFilterTextBox.Text.ToLower()))
			{
				return;
			}
			if (!serviceCheckBox.Checked)
			{
				fileNameTextBox.Text = "";
				serviceFilterTextBox.Enabled = false;
				fileNameTextBox.Enabled = false;
				return;
			}
			this.ValidateOutputFile(null, null);
		}
		/// <summary>
		/// Makes the remote radio button and the remote inputs the opposite of useFileRadioButton,
		/// and it also forces the service filter on.
		/// </summary>
		private void OnEnableOptionsChanged(object sender, EventArgs e)
		{
			serviceFilterTextBox.Enabled = true;
			serviceCheckBox.Checked = true;
			RemoteRadioButton.Checked = !useFileRadioButton.Checked;
			outputFileTextBox.Enabled = !useFileRadioButton.Checked;
			serviceNameTextBox.Enabled = !useFileRadioButton.Checked;
			browseButton2.Enabled = !useFileRadioButton.Checked;
		}
		private void OnLimitCheckedChanged(object sender, EventArgs e)
		{
			tertiaryRadio.Checked = !fullModeRadio.Checked;
			groupBox12.Enabled = fullModeRadio.Checked;
			// groupBox12 follows full mode and formatGroup is always its opposite.
			formatGroup.Enabled = !groupBox12.Enabled;
			if (limitInput.Enabled)
			{
				// Keeps the value between 1 and the control's Maximum. For example, a reading of 0
				// becomes 1, and 8000 with Maximum 4096 becomes 4096.
				limitInput.Value = Math.Min(Math.Max(decimal.One, MemoryUsage.GetMegabytes()), limitInput.Maximum);
				limitInput.Value = Math.Min(limitInput.Value, limitInput.Maximum);
			}
			else
			{
				this.RefreshDiskSpaceAsync();
			}
		}
		private void RefreshDiskSpaceAsync()
		{
			try
			{
				// The delegate runs on a thread-pool thread with the computer name passed as
				// sender. Any failure to start it is swallowed.
				new EventHandler(this.ComputeDiskSpaceCallback).BeginInvoke(computerNameTextBox.Text, null, null, null);
			}
			catch
			{
			}
		}
		private void ComputeDiskSpaceCallback(object sender, EventArgs e)
		{
			try
			{
				if (this.skipBackgroundCheck)
				{
					return;
				}
				// Runs off the UI thread. The Created check keeps BeginInvoke from posting to a
				// form that has no handle, and the reachability bool returns as the sender.
				bool reachable = this.CanConnectToComputer(sender as string);
				if (base.Created)
				{
					base.BeginInvoke(new EventHandler(this.UpdateLimitControls), new object[]
					{
						reachable,
						null
					});
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Reachable computers get a cap of the lower of int.MaxValue and minInput, plus a warning
		/// when the value exceeds what fits per step. Unreachable ones are simply capped at
		/// minInput. A zero stepInput throws DivideByZeroException, which the empty catch swallows.
		/// </summary>
		private void UpdateLimitControls(object sender, EventArgs e)
		{
			try
			{
				if (this.skipBackgroundCheck)
				{
					return;
				}
				minInput.Enabled = fullModeRadio.Checked;
				cacheSizeNumeric.Enabled = fullModeRadio.Checked;
				if ((bool)sender)
				{
					long availableMegabytes = (long)MemoryUsage.GetMegabytes();
					cacheSizeNumeric.Maximum = new decimal(2147483647);
					long step = (long)stepInput.Value;
					// For example, step 2 gives 2147483647/2 = 1073741823.5. A value of
					// 1,500,000,000 then truncates to allowed 1073741823, so the warning shows
					// 3,000,000,000.
					decimal maxPerStep = cacheSizeNumeric.Maximum / step;
					if (maxPerStep < decimal.One)
					{
						maxPerStep = decimal.One;
					}
					cacheSizeNumeric.Maximum = Math.Min((decimal)((int)cacheSizeNumeric.Maximum), minInput.Value);
					int allowed = (int)Math.Min(maxPerStep, cacheSizeNumeric.Value);
					allowed = (int)Math.Min(cacheSizeNumeric.Maximum, (decimal)allowed);
					if (cacheSizeNumeric.Value > allowed)
					{
						ReportWarning(string.Format(StringTable.GetString(17391), availableMegabytes, cacheSizeNumeric.Value * step), new object[0]);
					}
				}
				else
				{
					cacheSizeNumeric.Maximum = minInput.Value;
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Skips the dialog when the path already ends with the table suffix and exists. On cancel
		/// it returns false and leaves path as it was. On OK it updates path and remembers the
		/// folder in samplesDir for the next dialog.
		/// </summary>
		private bool BrowseForFile(ref string path)
		{
			if (path != "")
			{
				if (path.EndsWith(StringTable.GetString(1257)))
				{
					if (global::System.IO.File.Exists(path))
					{
						return true;
					}
				}
			}
			bool result;
			global::System.Windows.Forms.OpenFileDialog openFileDialog = new global::System.Windows.Forms.OpenFileDialog
			{
				RestoreDirectory = true,
				InitialDirectory = samplesDir,
				Filter = StringTable.GetString(1266),
				FileName = "",
				CheckFileExists = true,
				Title = StringTable.GetString(1379)
			};
			if (openFileDialog.ShowDialog() != global::System.Windows.Forms.DialogResult.OK)
			{
				result = false;
			}
			else
			{
				path = openFileDialog.FileName;
				samplesDir = ControlHelper.GetDirectoryPath(openFileDialog.FileName);
				result = true;
			}
			return result;
		}
		private bool PromptForFile(ref string path)
		{
			return this.BrowseForFile(ref path);
		}
		private void OnCalculateRequired(object sender, EventArgs e)
		{
			// For example, minInput 100 times multiplier 5 gives 500, which is below 1024, so it
			// warns. The estimate multiplies first and then integer-divides by 20, which drops any
			// remainder.
			decimal total = minInput.Value * storageMultiplierNumeric.Value;
			if (total < new decimal(1024))
			{
				string message = StringTable.GetString(18071);
				int estimate = BytesPerMegabyte * (int)total / 20;
				message += string.Format(StringTable.GetString(18182), total, estimate.ToString(StringTable.GetString(18354)));
				ReportWarning(message, new object[0]);
			}
			this.UpdateOutputEstimate();
		}
		private void OnSourcePathChanged(object sender, EventArgs e)
		{
			try
			{
				// A null sender means the text fields are left alone, but the hint is still
				// cleared and a connection check queued.
				if (sender != null)
				{
					outputFileTextBox.Text = CurrentServiceName.Trim(new char[]
					{
						'"'
					});
					string text = CurrentServiceName.ToLower();
					string fileName = global::System.IO.Path.GetFileName(text);
					if (text.EndsWith(StringTable.GetString(1257)))
					{
						serviceFilterTextBox.Text = fileName;
						serviceCheckBox.Checked = true;
					}
					else
					{
						serviceCheckBox.Checked = false;
					}
					try
					{
						// GetDirectoryName throws on invalid path characters, and the box is then
						// emptied.
						pathTextBox.Text = global::System.IO.Path.GetDirectoryName(CurrentServiceName);
					}
					catch
					{
						pathTextBox.Text = string.Empty;
					}
				}
				errorHints.SetError(outputFileTextBox, "");
				this.QueueConnectionCheck();
			}
			catch
			{
			}
		}
		private void OnPrimaryCheckedChanged(object sender, EventArgs e)
		{
			// One-way link: unchecking full capture leaves verbose checked.
			if (fullCaptureCheckBox.Checked)
			{
				verboseCheckBox.Checked = true;
			}
		}
		private void OnOutputToggled(object sender, EventArgs e)
		{
			outputDirBox.Enabled = outputDirCheckBox.Checked;
			this.UpdateOutputEstimate();
		}
		private bool UpdateOutputEstimate()
		{
			if (this.optionsModel == 0)
			{
				return false;
			}
			string outputDir = global::Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
			TimeSpan timeSpan = DateTime.Now - this.lastSaveTime;
			// The throttle key is the configured OutputDir plus the checkbox state, not the typed
			// folder. For example, a second call 300 ms after the first with the same key returns
			// false, but after 1000 ms it runs again.
			if (timeSpan.TotalMilliseconds < 1000.0)
			{
				if (outputDir + StringTable.GetString(1440) + outputDirCheckBox.Checked.ToString() == this.projectPath)
				{
					return false;
				}
			}
			this.projectPath = outputDir + StringTable.GetString(1440) + outputDirCheckBox.Checked.ToString();
			this.lastSaveTime = DateTime.Now;
			// When checked, the typed folder is tested for space. Otherwise the box is reset to
			// the configured folder.
			if (outputDirCheckBox.Checked)
			{
				outputDir = outputDirBox.Text;
			}
			else
			{
				outputDirBox.Text = global::Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
			}
			decimal available = decimal.One;
			available = this.CheckAvailableDiskSpace(outputDir, available);
			// The casts truncate fractional values before multiplying, for the label only.
			long total = (long)minInput.Value * (long)storageMultiplierNumeric.Value;
			label16.Text = string.Format(StringTable.GetString(18359), total);
			this.RefreshDiskSpaceAsync();
			return true;
		}
		private decimal CheckAvailableDiskSpace(string directory, decimal available)
		{
			try
			{
				// The two divisions by 1024 turn bytes into megabytes, so 5,368,709,120 becomes
				// 5120. If this throws, available keeps the caller's value and the hint is left
				// unchanged.
				available = global::Pelreza.SpeedTrace.Migration.DiskspaceChecker.GetAvailableSpace(directory);
				available /= new decimal(1024);
				available /= new decimal(1024);
				decimal required = minInput.Value * storageMultiplierNumeric.Value;
				if (available < minInput.Value * storageMultiplierNumeric.Value)
				{
					long requiredMegabytes = Convert.ToInt64(required);
					ReportWarning(StringTable.GetString(18404) + directory + StringTable.GetString(18485) + requiredMegabytes.ToString(StringTable.GetString(18354)) + StringTable.GetString(18522) + available.ToString(StringTable.GetString(18354)) + StringTable.GetString(18567), new object[0]);
					string errorMessage = StringTable.GetString(18404) + directory + StringTable.GetString(18697) + requiredMegabytes.ToString(StringTable.GetString(18354)) + StringTable.GetString(18522) + available.ToString(StringTable.GetString(18354)) + StringTable.GetString(18736);
					errorHints.SetError(outputDirBox, errorMessage);
					// Focuses the box and scrolls its group and then the box itself into view so
					// the shortfall is visible.
					outputDirBox.Focus();
					outputDirBox.Show();
					base.ScrollControlIntoView(groupBox06);
					base.ScrollControlIntoView(outputDirBox);
				}
				else
				{
					errorHints.SetError(outputDirBox, "");
				}
			}
			catch
			{
			}
			return available;
		}
	}
}
