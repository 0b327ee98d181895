/*
 * Keeps the trace configuration form's inputs consistent by enabling and disabling controls from
 * checkbox and radio states, enforcing non-empty fields, and validating route settings. Checkbox
 * handlers change enable states, then call UpdateSamplesControlsEnabled or
 * UpdateTraceControlsEnabled, which re-run the Validate* handlers so error icons match the new
 * state. ValidateAllInputs checks the application path first and then runs up to six pattern
 * checks in a fixed chain; the first failure shows its message and skips the rest.
 * UpdateTabTextDirty adds or strips a suffix on the tab caption and reports the result to
 * callbackSinkHandle when one is attached.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace App
{
    internal sealed partial class TraceConfigurationForm : DockContent, IProjectDocument, IShutdownPolicy
    {
        /// <summary>
        /// Empty text sets an error on the box; any other text clears it and makes sure the text
        /// ends with the suffix from resource 1446. A value of only spaces counts as non-empty.
        /// </summary>
        private void ValidateFirstPathBox(object sender, EventArgs e)
        {
            if (serviceUrlTextBox.Text == String.Empty)
            {
                validationErrorProvider.SetError(serviceUrlTextBox, StringResources.DecodeString(24417));
            }
            else
            {
                // Passing an empty string to SetError removes the error icon for this control.
                validationErrorProvider.SetError(serviceUrlTextBox, "");

                // Trailing '*' characters are trimmed before the suffix is appended, so "abc**"
                // becomes "abc" plus the suffix. Text that already ends with the suffix is left
                // unchanged.
                if ((serviceUrlTextBox.Text.EndsWith(StringResources.DecodeString(1446))) == false)
                    serviceUrlTextBox.Text = serviceUrlTextBox.Text.TrimEnd('*') + StringResources.DecodeString(1446);
            }
        }

        /// <summary>
        /// Applies the same empty check and suffix rule as ValidateFirstPathBox, to
        /// serviceNameTextBox.
        /// </summary>
        private void ValidateSecondPathBox(object sender, EventArgs e)
        {
            if (serviceNameTextBox.Text == String.Empty)
            {
                validationErrorProvider.SetError(serviceNameTextBox, StringResources.DecodeString(24417));
            }
            else
            {
                validationErrorProvider.SetError(serviceNameTextBox, "");

                if ((serviceNameTextBox.Text.EndsWith(StringResources.DecodeString(1446))) == false)
                    serviceNameTextBox.Text = serviceNameTextBox.Text.TrimEnd('*') + StringResources.DecodeString(1446);
            }
        }

        /// <summary>
        /// Applies the same empty check and suffix rule, to iisPhysicalPathTextBox.
        /// </summary>
        private void ValidateThirdPathBox(object sender, EventArgs e)
        {
            if (iisPhysicalPathTextBox.Text == String.Empty)
            {
                validationErrorProvider.SetError(iisPhysicalPathTextBox, StringResources.DecodeString(24417));
            }
            else
            {
                validationErrorProvider.SetError(iisPhysicalPathTextBox, "");

                if ((iisPhysicalPathTextBox.Text.EndsWith(StringResources.DecodeString(1446))) == false)
                    iisPhysicalPathTextBox.Text = iisPhysicalPathTextBox.Text.TrimEnd('*') + StringResources.DecodeString(1446);
            }
        }

        /// <summary>
        /// Applies the same empty check and suffix rule, to iisAppPoolTextBox.
        /// </summary>
        private void ValidateFourthPathBox(object sender, EventArgs e)
        {
            if (iisAppPoolTextBox.Text == String.Empty)
            {
                validationErrorProvider.SetError(iisAppPoolTextBox, StringResources.DecodeString(24417));
            }
            else
            {
                validationErrorProvider.SetError(iisAppPoolTextBox, "");

                if ((iisAppPoolTextBox.Text.EndsWith(StringResources.DecodeString(1446))) == false)
                    iisAppPoolTextBox.Text = iisAppPoolTextBox.Text.TrimEnd('*') + StringResources.DecodeString(1446);
            }
        }

        private void OnSamplesToggled(object sender, EventArgs e)
        {
            // If hintOptionEnabledCheckBox is cleared while hintShowCheckBox is still checked, a
            // warning is logged and the box is checked again. Setting Checked from code can raise
            // this handler again, and on that pass the outer condition is false.
            if (hintOptionEnabledCheckBox.Checked == false)
            {
                if (hintShowCheckBox.Checked)
                {
                    LogWarning(StringResources.DecodeString(24808), Array.Empty<object>());
                    hintOptionEnabledCheckBox.Checked = true;    // reset to checked
                }
            }

            // Both groups are refreshed because the trace group's secure option also depends on
            // hintShowCheckBox.
            UpdateSamplesControlsEnabled();
            UpdateTraceControlsEnabled();
        }

        /// <summary>
        /// Every service control except the group box and hintShowCheckBox follows
        /// hintShowCheckBox. The validators then re-run so errors on fields that just changed state
        /// are updated.
        /// </summary>
        private void UpdateSamplesControlsEnabled()
        {
            serviceDetailsGroupBox.Enabled = true;

            serviceNameLabel.Enabled = hintShowCheckBox.Checked;
            serviceUrlLabel.Enabled = hintShowCheckBox.Checked;
            serviceOwnerLabel.Enabled = hintShowCheckBox.Checked;
            serviceTimeoutLabel.Enabled = hintShowCheckBox.Checked;
            disconnectButton.Enabled = hintShowCheckBox.Checked;
            connectButton.Enabled = hintShowCheckBox.Checked;
            serviceEnabledCheckBox.Enabled = hintShowCheckBox.Checked;
            serviceUrlTextBox.Enabled = hintShowCheckBox.Checked;
            serviceIntervalNumeric.Enabled = hintShowCheckBox.Checked;
            serviceTimeoutNumeric.Enabled = hintShowCheckBox.Checked;
            serviceTypeComboBox.Enabled = hintShowCheckBox.Checked;
            serviceNameTextBox.Enabled = hintShowCheckBox.Checked;
            hintShowCheckBox.Enabled = true;  // allways set!

            // fire validating events of most "checks"
            ValidateTargetPathBox(this, new System.ComponentModel.CancelEventArgs());
            ValidateTargetNameBox(this, new System.ComponentModel.CancelEventArgs());
        }

        private void UpdateTraceControlsEnabled()
        {
            // Every IIS control below follows hintDelayCheckBox, except the app pool box, which
            // needs auto-start as well.
            bool OOO = hintDelayCheckBox.Checked;

            iisGroupBox.Enabled = true;
            iisAppPoolLabel.Enabled = OOO;
            iisBindingLabel.Enabled = OOO;
            iisPhysicalPathTextBox.Enabled = OOO;
            iisPortNumeric.Enabled = OOO;
            iisAutoStartCheckBox.Enabled = OOO;
            iisAppPoolTextBox.Enabled = OOO;

            // The app pool box ends up enabled only when hintDelayCheckBox and
            // iisAutoStartCheckBox are both checked. This overrides the plain assignment above.
            if (OOO && iisAutoStartCheckBox.Checked)
            {
                iisAppPoolTextBox.Enabled = true;
            }
            else
            {
                iisAppPoolTextBox.Enabled = false;
            }

            iisBrowseButton.Enabled = OOO;
            iisRefreshButton.Enabled = OOO;
            iisPhysicalPathLabel.Enabled = OOO;
            hintDelayCheckBox.Enabled = true;

            // The secure option needs hintShowCheckBox and at least one of hintDelayCheckBox or
            // iisEnabledCheckBox. For example, show = true, delay = false, enabled = true enables
            // it; show = false always disables it and clears its check.
            if (hintShowCheckBox.Checked && (hintDelayCheckBox.Checked || iisEnabledCheckBox.Checked))
            {
                iisSecureCheckBox.Enabled = true;
            }
            else
            {
                iisSecureCheckBox.Enabled = false;
                iisSecureCheckBox.Checked = false;
            }

            ValidateSecondaryPathBox(this, new System.ComponentModel.CancelEventArgs());
            ValidateSecondaryNameBox(this, new System.ComponentModel.CancelEventArgs());
        }

        /// <summary>
        /// Enables the threshold, timeout and binding controls from iisEnabledCheckBox. It then
        /// refreshes the trace group, because iisEnabledCheckBox also controls the secure option.
        /// </summary>
        private void OnSecondOptionChanged(object sender, EventArgs e)
        {
            bool OOO = iisEnabledCheckBox.Checked;

            thresholdNumeric.Enabled = OOO;
            iisTimeoutNumeric.Enabled = OOO;
            iisBindingComboBox.Enabled = OOO;

            UpdateTraceControlsEnabled();
        }

        /// <summary>
        /// Copies routeEnabledCheckBox into MaxStacksEnabled and enables the daily rotation option
        /// only while the flag is on.
        /// </summary>
        private void SyncFlagFromCheckBox(object sender, EventArgs e)
        {
            ((TraceOptions)primaryColorSpinner).MaxStacksEnabled = routeEnabledCheckBox.Checked;
            dailyRotationCheckBox.Enabled = routeEnabledCheckBox.Checked;
        }

        private void OnTraceCheckChanged(object sender, EventArgs e)
        {
            // This sets the app pool box from auto-start alone; a later UpdateTraceControlsEnabled
            // call also takes hintDelayCheckBox into account.
            iisAppPoolTextBox.Enabled = iisAutoStartCheckBox.Checked;
            ValidateSecondaryNameBox(this, new System.ComponentModel.CancelEventArgs());
        }

        private void OnConfirmOverwriteChanged(object sender, EventArgs e)
        {
            // When hintOptionEnabledCheckBox is cleared while hintDelayCheckBox is checked, the
            // user is asked; answering Yes checks it again. Any other answer leaves it cleared.
            if (!hintOptionEnabledCheckBox.Checked)
            {
                if (hintDelayCheckBox.Checked && MessageBox.Show(this, StringResources.DecodeString(24968), StringResources.DecodeString(24295), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    hintOptionEnabledCheckBox.Checked = true;
                }
            }

            UpdateTraceControlsEnabled();
            ValidateSecondaryPathBox(this, new System.ComponentModel.CancelEventArgs());
            ValidateSecondaryNameBox(this, new System.ComponentModel.CancelEventArgs());
        }

        private void OnLinkedFieldChanged(object sender, EventArgs e)
        {
            // Enables the name box only while its linked checkbox is checked, then re-validates it
            // so the error state follows.
            serviceNameTextBox.Enabled = serviceEnabledCheckBox.Checked;
            ValidateTargetNameBox(this, new System.ComponentModel.CancelEventArgs());
        }

        /// <summary>
        /// Fills the first route path with a stored default and checks its match box. That check in
        /// turn enables the path box through SyncFirstPathEnabled.
        /// </summary>
        private void SetDefaultFirstPath(object sender, EventArgs e)
        {
            routePathTextBox.Text = StringResources.DecodeString(25384);
            routeMatchCheckBox.Checked = true;
        }

        /// <summary>
        /// Fills the route name with a stored default and checks its active box, which enables the
        /// name box through SyncSecondPathEnabled.
        /// </summary>
        private void SetDefaultSecondPath(object sender, EventArgs e)
        {
            routeNameTextBox.Text = StringResources.DecodeString(25429);
            routeActiveCheckBox.Checked = true;
        }

        private void BrowseForSamplesFile(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog fd = new OpenFileDialog();

                fd.RestoreDirectory = true;
                fd.Filter = StringResources.DecodeString(4260);
                fd.FileName = "";
                fd.CheckFileExists = true;
                fd.CheckPathExists = true;

                // SamplesDir is the fallback start folder when filePath cannot be resolved or does
                // not exist.
                string samplesDir = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.SamplesDir;
                string sDir;
                try
                {
                    // If GetFullPath succeeds but the folder is missing, InitialDirectory stays
                    // empty, and the check after this block falls back to samplesDir.
                    sDir = PathHelper.GetFullPath(filePath);
                    if (Directory.Exists(sDir))
                    {
                        fd.InitialDirectory = sDir;
                    }
                }
                catch
                {
                    sDir = samplesDir;
                    try
                    {
                        if (Directory.Exists(sDir))
                        {
                            fd.InitialDirectory = sDir;
                        }
                    }
                    catch
                    {
                    }
                }

                if (string.IsNullOrEmpty(fd.InitialDirectory))
                    fd.InitialDirectory = samplesDir;

                // Cancelling leaves pathTextBox and the radio buttons unchanged.
                if (fd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // After a file is chosen, the tab state is refreshed and the IIS radio button is
                // selected, which can raise UpdateBrowseControlsState.
                pathTextBox.Text = fd.FileName;
                OnPageSelected(sender, e);
                iisRadioButton.Checked = true;
            }
            catch (Exception ex)
            {
                // Any failure is logged in full and also reported to the user; no exception leaves
                // this handler.
                LogMessage3(ex.ToString());
                LogError(StringResources.DecodeString(4404), Array.Empty<object>());
            }
        }

        private void UpdateBrowseControlsState(object sender, EventArgs e)
        {
            // The three path boxes are enabled only in IIS mode. Selecting IIS mode also clears
            // the attach option and checks defaultCheckBox.
            if (!iisRadioButton.Checked)
            {
                pathTextBox.Enabled = false;
                storagePathTextBox.Enabled = false;
                directoryTextBox.Enabled = false;
                attachRadioButton.Checked = true;
            }
            else
            {
                pathTextBox.Enabled = true;
                storagePathTextBox.Enabled = true;
                directoryTextBox.Enabled = true;
                attachRadioButton.Checked = false;
                defaultCheckBox.Checked = true;
            }

            // OnFileSelected is called with null sender and args, so it must not rely on either.
            OnFileSelected(null, null);
        }

        private void UpdateSubmitButtonEnabled(object sender, EventArgs e)
        {
            nameTextBox.Enabled = defaultCheckBox.Checked;
        }

        private void SyncFirstPathEnabled(object sender, EventArgs e)
        {
            routePathTextBox.Enabled = routeMatchCheckBox.Checked;
        }

        private void SyncSecondPathEnabled(object sender, EventArgs e)
        {
            routeNameTextBox.Enabled = routeActiveCheckBox.Checked;
        }

        /// <summary>
        /// Validation started by the user shows every message, including the success notice.
        /// </summary>
        private void OnValidateAllClicked(object sender, EventArgs e)
        {
            ValidateAllInputs(true);
        }

        /// <summary>
        /// Returns true only when every check passes. It also returns true without validating
        /// anything when showMessages is false and the application box is empty. Apply is called
        /// only after all checks pass on the normal path.
        /// </summary>
        private bool ValidateAllInputs(bool showMessages)
        {
            bool valid = false;
            bool noApplication = false;
            PathValidator validator = new PathValidator();

            if (routeHeaderValueTextBox.Text.Trim() != "")
            {
                string envValue = Environment.GetEnvironmentVariable(StringResources.DecodeString(25472));
                // When the environment variable named by resource 25472 is set to a non-blank
                // value and the process is 32-bit, the only check is whether the file exists; the
                // pattern checks and Apply are skipped.
                if (envValue != null && envValue.Trim().Length > 0 && IntPtr.Size == 4)
                {
                    valid = File.Exists(routeHeaderValueTextBox.Text);
                    return valid;
                }

                try
                {
                    valid = validator.CheckApplication(routeHeaderValueTextBox.Text);
                }
                catch (NotImplementedException)
                {
                    routeHeaderValueTextBox.Text = "";
                    DiagnosticLog.Show(StringResources.DecodeString(25517), StringResources.DecodeString(16227));
                    valid = false;
                }

                // This error is shown even when showMessages is false.
                if (!valid)
                {
                    ErrorDisplay.Show(this, StringResources.DecodeString(25769), StringResources.DecodeString(4225), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                // A 64-bit process returns right after the application check, skipping the pattern
                // checks and Apply.
                if (IntPtr.Size == 8)
                {
                    return true;
                }
            }
            else
            {
                // With no application, valid stays false, so every pattern check and Apply are
                // skipped. The result then depends on showMessages, as handled near the end.
                noApplication = true;
                if (showMessages)
                {
                    ErrorDisplay.Show(this, StringResources.DecodeString(25838), StringResources.DecodeString(4236), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }

            // Each step runs only if the previous one passed. An unchecked option leaves valid at
            // true, so only enabled patterns are tested, and only the first failure shows a
            // message.
            if (valid)
            {
                if (routeMatchCheckBox.Checked)
                    valid = validator.CheckPattern(routePathTextBox.Text);
                if (!valid)
                    ErrorDisplay.Show(this, StringResources.DecodeString(25915), StringResources.DecodeString(4225), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (valid)
            {
                if (routeActiveCheckBox.Checked)
                    valid = validator.CheckPattern(routeNameTextBox.Text);
                if (!valid)
                    ErrorDisplay.Show(this, StringResources.DecodeString(26077), StringResources.DecodeString(4225), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (valid)
            {
                if (routeTargetSecureCheckBox.Checked)
                    valid = validator.CheckPattern(routeTargetHostTextBox.Text);
                if (!valid)
                    ErrorDisplay.Show(this, StringResources.DecodeString(26237), StringResources.DecodeString(4225), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (valid)
            {
                if (routeTargetEnabledCheckBox.Checked)
                    valid = validator.CheckPattern(routeTargetTextBox.Text);
                if (!valid)
                    ErrorDisplay.Show(this, StringResources.DecodeString(26401), StringResources.DecodeString(4225), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (valid)
            {
                if (routeQueryRequiredCheckBox.Checked)
                    valid = validator.CheckPattern(routeQueryNameTextBox.Text);
                if (!valid)
                    ErrorDisplay.Show(this, StringResources.DecodeString(26565), StringResources.DecodeString(4225), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (valid)
            {
                if (routeQueryEnabledCheckBox.Checked)
                    valid = validator.CheckPattern(routeQueryValueTextBox.Text);
                if (!valid)
                    ErrorDisplay.Show(this, StringResources.DecodeString(26731), StringResources.DecodeString(4225), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (valid)
            {
                if (showMessages)
                    ErrorDisplay.Show(this, StringResources.DecodeString(26895), StringResources.DecodeString(27039), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                validator.Apply();
            }

            // With showMessages false and an empty application box, the result is forced to true
            // so silent callers are not blocked. With showMessages true, the result stays false.
            if (!showMessages & noApplication)
            {
                valid = true;
            }

            return valid;
        }

        /// <summary>
        /// The output estimate is recalculated only when the event comes from userNameTextBox;
        /// other senders only update the tab caption.
        /// </summary>
        private void OnPageSelected(object sender, EventArgs e)
        {
            UpdateTabTextDirty();
            if (sender == (object)userNameTextBox)
            {
                RefreshOutputEstimate();
            }
        }

        private void UpdateTabTextDirty()
        {
            // The suffix is shown whenever CanClose returns true and removed otherwise; the same
            // flag is passed to the callback.
            bool dirty = CanClose();
            if (dirty)
            {
                if (!TabText.EndsWith(StringResources.DecodeString(1446)))
                    TabText = string.Concat(TabText, StringResources.DecodeString(1446));
            }
            else
            {
                // This strips trailing '*' characters, so it removes the suffix only if that
                // suffix is made of such characters.
                TabText = TabText.TrimEnd('*');
            }

            // The callback is optional; with none attached, only the caption changes.
            callbackSinkHandle?.Invoke(this, dirty);
        }
    }
}
