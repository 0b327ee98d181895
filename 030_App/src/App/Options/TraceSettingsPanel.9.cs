/*
 * Event handlers for an options panel that keep control enabled states, error hints and a tab
 * marker in step with its checkboxes, radio buttons and text boxes. Checkbox handlers enable or
 * disable groups of related controls and then re-run the matching validators, so error hints
 * follow the new state. UpdateSectionControlStates and UpdateDependentControlStates are shared
 * refresh steps that several handlers call. ValidatePaths checks an executable path and then up to
 * six optional directories in turn, and commits through a PathChecker only when every check
 * passes. RefreshTabText ties the tab's marker to CanClose and passes that result on through
 * projectRenamed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace App.Options
{
	internal sealed partial class TraceSettingsPanel : DockContent, IProjectDockContent, IDockContent, IContextMenuStripHost, System.ComponentModel.ISupportInitialize, IShutdownGuard
	{
		private void OnFirstTitleTextChanged(object sender, EventArgs e)
		{
			// An empty title gets the error hint and returns before the suffix step, so the box
			// stays empty rather than holding only the suffix.
			if (this.textBox08.Text == string.Empty)
			{
				this.errorHints.SetError(this.textBox08, StringTable.GetString(21171));
				return;
			}
			this.errorHints.SetError(this.textBox08, "");
			// Trailing '*' characters are trimmed before StringTable entry 1443 is appended. Once
			// the text ends with that entry, this branch is skipped, so repeated calls append it
			// only once.
			if (!this.textBox08.Text.EndsWith(StringTable.GetString(1443)))
			{
				this.textBox08.Text = this.textBox08.Text.TrimEnd(new char[]
				{
					'*'
				}) + StringTable.GetString(1443);
			}
		}

		private void OnSecondTitleTextChanged(object sender, EventArgs e)
		{
			// Same rule as OnFirstTitleTextChanged, applied to textBox11.
			if (this.textBox11.Text == string.Empty)
			{
				this.errorHints.SetError(this.textBox11, StringTable.GetString(21171));
				return;
			}
			this.errorHints.SetError(this.textBox11, "");
			if (!this.textBox11.Text.EndsWith(StringTable.GetString(1443)))
			{
				this.textBox11.Text = this.textBox11.Text.TrimEnd(new char[]
				{
					'*'
				}) + StringTable.GetString(1443);
			}
		}

		private void OnThirdTitleTextChanged(object sender, EventArgs e)
		{
			// Same rule as OnFirstTitleTextChanged, applied to textBox10.
			if (this.textBox10.Text == string.Empty)
			{
				this.errorHints.SetError(this.textBox10, StringTable.GetString(21171));
				return;
			}
			this.errorHints.SetError(this.textBox10, "");
			if (!this.textBox10.Text.EndsWith(StringTable.GetString(1443)))
			{
				this.textBox10.Text = this.textBox10.Text.TrimEnd(new char[]
				{
					'*'
				}) + StringTable.GetString(1443);
			}
		}

		private void OnEnableCheckChanged(object sender, EventArgs e)
		{
			// checkBox56 cannot be cleared while confirmCheck is checked: the user is warned and
			// the box is checked again before the control states are refreshed.
			if (!this.checkBox56.Checked && this.confirmCheck.Checked)
			{
				this.ReportWarning(StringTable.GetString(21562), new object[0]);
				this.checkBox56.Checked = true;
			}
			this.UpdateSectionControlStates();
			this.UpdateDependentControlStates();
		}

		/// <summary>
		/// Enables the confirm-dependent controls to match confirmCheck, while the group box and
		/// confirmCheck itself stay enabled so the user can always turn the section back on.
		/// </summary>
		private void UpdateSectionControlStates()
		{
			this.groupBox15.Enabled = true;
			this.label28.Enabled = this.confirmCheck.Checked;
			this.label29.Enabled = this.confirmCheck.Checked;
			this.label30.Enabled = this.confirmCheck.Checked;
			this.label31.Enabled = this.confirmCheck.Checked;
			this.button09.Enabled = this.confirmCheck.Checked;
			this.button08.Enabled = this.confirmCheck.Checked;
			this.checkBox37.Enabled = this.confirmCheck.Checked;
			this.textBox09.Enabled = this.confirmCheck.Checked;
			this.numericUpDown14.Enabled = this.confirmCheck.Checked;
			this.numericUpDown15.Enabled = this.confirmCheck.Checked;
			this.comboBox01.Enabled = this.confirmCheck.Checked;
			this.textBox08.Enabled = this.confirmCheck.Checked;
			this.confirmCheck.Enabled = true;
			// Re-validating after the enable change lets the error hints for the first and second
			// targets reflect the new state.
			this.ValidateSecondTarget(this, new System.ComponentModel.CancelEventArgs());
			this.ValidateFirstTarget(this, new System.ComponentModel.CancelEventArgs());
		}

		private void UpdateDependentControlStates()
		{
			// Most controls in groupBox16 follow checkBox54. checkBox54 and groupBox16 themselves
			// stay enabled so the section can be switched back on.
			bool enabled = this.checkBox54.Checked;
			this.groupBox16.Enabled = true;
			this.label33.Enabled = enabled;
			this.label35.Enabled = enabled;
			this.textBox11.Enabled = enabled;
			this.numericUpDown17.Enabled = enabled;
			this.checkBox40.Enabled = enabled;
			this.textBox10.Enabled = enabled;
			// textBox10 needs both checkBox54 and checkBox40. For example, checkBox54 checked with
			// checkBox40 clear leaves it disabled, even though the line above enabled it.
			if (enabled && this.checkBox40.Checked)
			{
				this.textBox10.Enabled = true;
			}
			else
			{
				this.textBox10.Enabled = false;
			}
			this.button11.Enabled = enabled;
			this.button10.Enabled = enabled;
			this.label34.Enabled = enabled;
			this.checkBox54.Enabled = true;
			// checkBox39 is usable only when confirmCheck is checked and at least one of
			// checkBox54 or checkBox38 is checked. Otherwise it is also unchecked, so no checked
			// value remains on a disabled box.
			if (this.confirmCheck.Checked && (this.checkBox54.Checked || this.checkBox38.Checked))
			{
				this.checkBox39.Enabled = true;
			}
			else
			{
				this.checkBox39.Enabled = false;
				this.checkBox39.Checked = false;
			}
			this.ValidateFourthTarget(this, new System.ComponentModel.CancelEventArgs());
			this.ValidateThirdTarget(this, new System.ComponentModel.CancelEventArgs());
		}

		/// <summary>
		/// checkBox38 drives its own three controls and also feeds the checkBox39 rule, which is
		/// why the dependent refresh runs afterwards.
		/// </summary>
		private void OnSubOptionCheckedChanged(object sender, EventArgs e)
		{
			bool enabled = this.checkBox38.Checked;
			this.cacheLimitNumeric.Enabled = enabled;
			this.numericUpDown18.Enabled = enabled;
			this.comboBox03.Enabled = enabled;
			this.UpdateDependentControlStates();
		}

		/// <summary>
		/// The same checkbox turns filtering on the trace panel on or off and gates checkBox11.
		/// </summary>
		private void OnSettingCheckedChanged(object sender, EventArgs e)
		{
			((IFilterListControl)this.tracePanel).FilterEnabled = this.checkBox41.Checked;
			this.checkBox11.Enabled = this.checkBox41.Checked;
		}

		private void OnLinkedCheckedChanged(object sender, EventArgs e)
		{
			// Unlike UpdateDependentControlStates, this follows checkBox40 alone.
			this.textBox10.Enabled = this.checkBox40.Checked;
			this.ValidateThirdTarget(this, new System.ComponentModel.CancelEventArgs());
		}

		private void OnSaveOptionChanged(object sender, EventArgs e)
		{
			// When checkBox54 is on but checkBox56 is off, the user is asked whether to turn
			// checkBox56 on. Answering No leaves checkBox56 as it is.
			if (!this.checkBox56.Checked && this.checkBox54.Checked && System.Windows.Forms.MessageBox.Show(this, StringTable.GetString(21722), StringTable.GetString(21049), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Yes)
			{
				this.checkBox56.Checked = true;
			}
			this.UpdateDependentControlStates();
			this.ValidateFourthTarget(this, new System.ComponentModel.CancelEventArgs());
			this.ValidateThirdTarget(this, new System.ComponentModel.CancelEventArgs());
		}

		private void OnCheckboxEnabledChanged(object sender, EventArgs e)
		{
			this.textBox08.Enabled = this.checkBox37.Checked;
			this.ValidateFirstTarget(this, new System.ComponentModel.CancelEventArgs());
		}

		/// <summary>
		/// Restores the default path text and checks its checkbox, so the path box is included in
		/// ValidatePaths.
		/// </summary>
		private void SetDefaultFirstPath(object sender, EventArgs e)
		{
			this.textBox13.Text = StringTable.GetString(22138);
			this.checkBox45.Checked = true;
		}

		private void SetDefaultSecondPath(object sender, EventArgs e)
		{
			this.textBox12.Text = StringTable.GetString(22183);
			this.checkBox44.Checked = true;
		}

		/// <summary>
		/// Any exception inside, including a dialog failure, is logged in full and reported to the
		/// user with a generic error message.
		/// </summary>
		private void BrowseForSamplesFile(object sender, EventArgs e)
		{
			try
			{
				System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog
				{
					RestoreDirectory = true,
					Filter = StringTable.GetString(4208),
					FileName = "",
					CheckFileExists = true,
					CheckPathExists = true
				};
				string text = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.SamplesDir;
				string tracePathBuffer = this.CurrentServiceName;
				// The directory of CurrentServiceName is tried first. If getting it throws, the
				// samples directory is tried instead, and any error from that attempt is ignored.
				try
				{
					string directoryName = ControlHelper.GetDirectory(tracePathBuffer);
					if (Directory.Exists(directoryName))
					{
						openFileDialog.InitialDirectory = directoryName;
					}
				}
				catch
				{
					try
					{
						if (Directory.Exists(text))
						{
							openFileDialog.InitialDirectory = text;
						}
					}
					catch
					{
					}
				}
				openFileDialog.InitialDirectory = text;
				if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				{
					return;
				}
				// After a file is chosen, the tab state is refreshed with the caller's sender, and
				// remote mode is selected.
				this.outputFileTextBox.Text = openFileDialog.FileName;
				this.OnTabStateRequested(sender, e);
				this.RemoteRadioButton.Checked = true;
			}
			catch (System.Exception ex)
			{
				this.LogMessage(ex.ToString());
				this.ReportError(StringTable.GetString(4352), new object[0]);
			}
		}

		private void UpdateSourceModeState(object sender, EventArgs e)
		{
			// File mode disables the three remote boxes and checks useFileRadioButton. Remote mode
			// enables them and also checks serviceCheckBox.
			if (!this.RemoteRadioButton.Checked)
			{
				this.outputFileTextBox.Enabled = false;
				this.serviceNameTextBox.Enabled = false;
				this.pathTextBox.Enabled = false;
				this.useFileRadioButton.Checked = true;
			}
			else
			{
				this.outputFileTextBox.Enabled = true;
				this.serviceNameTextBox.Enabled = true;
				this.pathTextBox.Enabled = true;
				this.useFileRadioButton.Checked = false;
				this.serviceCheckBox.Checked = true;
			}
			// Null arguments are passed, so OnSourcePathChanged cannot rely on sender or e here.
			this.OnSourcePathChanged(null, null);
		}

		private void OnOptionOneChanged(object sender, EventArgs e)
		{
			this.serviceFilterTextBox.Enabled = this.serviceCheckBox.Checked;
		}

		private void OnPathTwoCheckChanged(object sender, EventArgs e)
		{
			this.textBox13.Enabled = this.checkBox45.Checked;
		}

		private void OnPathThreeCheckChanged(object sender, EventArgs e)
		{
			this.textBox12.Enabled = this.checkBox44.Checked;
		}

		private void OnValidateClicked(object sender, EventArgs e)
		{
			bool valid = this.ValidatePaths(true);
		}

		/// <summary>
		/// showMessages controls the blank-path warning and the success message; failure messages
		/// are shown in either case. Each directory check runs only while result is still true, so
		/// the first failing directory ends the chain with a single message.
		/// </summary>
		private bool ValidatePaths(bool showMessages)
		{
			bool result = false;
			bool flag = false;
			PathChecker pathChecker = new PathChecker();
			DialogResult dialogResult;
			if (this.textBox16.Text.Trim() != "")
			{
				// When the StringTable 22226 environment variable is set and non-blank, a 32-bit
				// process only checks that the file exists and returns at once, without directory
				// checks or Commit.
				string environmentVariable = System.Environment.GetEnvironmentVariable(StringTable.GetString(22226));
				if (environmentVariable != null && environmentVariable.Trim().Length > 0)
				{
					if (System.IntPtr.Size == 4)
					{
						result = File.Exists(this.textBox16.Text);
						return result;
					}
				}
				try
				{
					result = pathChecker.IsValidExecutable(this.textBox16.Text);
				}
				catch (System.NotImplementedException)
				{
					this.textBox16.Text = "";
					dialogResult = MessageBoxHelper.Show(StringTable.GetString(22271), StringTable.GetString(15528));
					result = false;
				}
				if (!result)
				{
					dialogResult = MessageDialogs.Show(this, StringTable.GetString(22523), StringTable.GetString(4173), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					return false;
				}
				// In a 64-bit process, a valid executable returns true here, so the directory
				// checks and Commit below are not reached.
				if (System.IntPtr.Size == 8)
				{
					return true;
				}
			}
			else
			{
				// flag records that the executable path was blank. result stays false, so every
				// directory check is skipped.
				flag = true;
				if (showMessages)
				{
					dialogResult = MessageDialogs.Show(this, StringTable.GetString(22592), StringTable.GetString(4184), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
				}
			}
			if (result && this.checkBox45.Checked)
			{
				result = pathChecker.IsValidDirectory(this.textBox13.Text);
				if (!result)
				{
					dialogResult = MessageDialogs.Show(this, StringTable.GetString(22669), StringTable.GetString(4173), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
			}
			if (result && this.checkBox44.Checked)
			{
				result = pathChecker.IsValidDirectory(this.textBox12.Text);
				if (!result)
				{
					dialogResult = MessageDialogs.Show(this, StringTable.GetString(22831), StringTable.GetString(4173), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
			}
			if (result && this.checkBox47.Checked)
			{
				result = pathChecker.IsValidDirectory(this.textBox15.Text);
				if (!result)
				{
					dialogResult = MessageDialogs.Show(this, StringTable.GetString(22991), StringTable.GetString(4173), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
			}
			if (result && this.checkBox46.Checked)
			{
				result = pathChecker.IsValidDirectory(this.textBox14.Text);
				if (!result)
				{
					dialogResult = MessageDialogs.Show(this, StringTable.GetString(23155), StringTable.GetString(4173), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
			}
			if (result && this.checkBox49.Checked)
			{
				result = pathChecker.IsValidDirectory(this.textBox18.Text);
				if (!result)
				{
					dialogResult = MessageDialogs.Show(this, StringTable.GetString(23319), StringTable.GetString(4173), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
			}
			if (result && this.checkBox48.Checked)
			{
				result = pathChecker.IsValidDirectory(this.textBox17.Text);
				if (!result)
				{
					dialogResult = MessageDialogs.Show(this, StringTable.GetString(23485), StringTable.GetString(4173), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
			}
			// Commit runs only after all enabled checks have passed.
			if (result)
			{
				if (showMessages)
				{
					dialogResult = MessageDialogs.Show(this, StringTable.GetString(23649), StringTable.GetString(23793), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
				}
				pathChecker.Commit();
			}
			// A blank executable path counts as valid only in silent mode. For example, a blank
			// path with showMessages false returns true, while showMessages true shows the warning
			// and returns false.
			if (!showMessages && flag)
			{
				result = true;
			}
			return result;
		}

		private void OnTabStateRequested(object sender, EventArgs e)
		{
			this.RefreshTabText();
			// The output estimate is recomputed only when the call comes from outputDirBox; other
			// senders only refresh the tab text.
			if (sender == this.outputDirBox)
			{
				bool estimated = this.UpdateOutputEstimate();
			}
		}

		private void RefreshTabText()
		{
			bool canClose = this.CanClose();
			// When CanClose is true, StringTable entry 1443 is appended to the tab text once.
			// Otherwise trailing '*' characters are trimmed off.
			if (canClose)
			{
				if (!base.TabText.EndsWith(StringTable.GetString(1443)))
				{
					base.TabText += StringTable.GetString(1443);
				}
			}
			else
			{
				base.TabText = base.TabText.TrimEnd(new char[]
				{
					'*'
				});
			}
			// Subscribers receive the same CanClose result that decided the tab text.
			this.projectRenamed?.Invoke(this, canClose);
		}
	}
}
