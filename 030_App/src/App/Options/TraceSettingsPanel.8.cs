/*
 * Event handlers for a trace settings panel. They mirror text and checkbox state between controls,
 * enable or disable dependent controls, and check four target fields and the output directory,
 * marking problems on the error provider. Each Browse handler resolves a service name, opens the
 * shared picker in `Options`, copies the chosen path and re-runs that field's validator.
 * Output-directory checking starts on a thread-pool thread, which tests the connection, then hops
 * back to the UI thread through `BeginInvoke`. All problems are raised through the `errorRaised`
 * event together with a severity label.
 */
using System;
using System.IO;
using System.Windows.Forms;
using RecordingStartDelayUnit = Pelreza.SpeedTrace.Migration.TraceOutputV1_3.ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit;

namespace App.Options
{
    internal sealed partial class TraceSettingsPanel : WeifenLuo.WinFormsUI.Docking.DockContent, IProjectDockContent, IShutdownGuard
    {
        /// <summary>
        /// Maps a localized display string back to a unit by exact, case-sensitive comparison
        /// against four string-table entries; any unmatched text, including an empty string, falls
        /// back to Callstack, the same value the first entry yields.
        /// </summary>
        private RecordingStartDelayUnit ParseRecordingStartDelayUnit(string text)
        {
            if (text == StringTable.GetString(3832)) return RecordingStartDelayUnit.Callstack;
            if (text == StringTable.GetString(3841)) return RecordingStartDelayUnit.Method;
            if (text == StringTable.GetString(3852)) return RecordingStartDelayUnit.Hardcoded;
            if (text == StringTable.GetString(3628)) return RecordingStartDelayUnit.PhysicalAddress;
            return RecordingStartDelayUnit.Callstack;
        }

        private void OnSourceTextChanged(object sender, System.EventArgs e)
        {
            // Assigning the text raises the service name box's own TextChanged event, so any
            // handler tied to that box runs next.
            serviceNameTextBox.Text = siteTextBox.Text ?? "";
        }

        /// <summary>
        /// Pushes the checkbox state to the stats panel through its filter interface, copies it to
        /// the mirror checkbox and enables or disables the filter options to match.
        /// </summary>
        private void OnOptionCheckedChanged(object sender, System.EventArgs e)
        {
            ((IFilterListControl)statsPanel).FilterEnabled = filterEnabledCheckBox.Checked;
            filterMirrorCheckBox.Checked = filterEnabledCheckBox.Checked;
            filterOptionsPanel.Enabled = filterEnabledCheckBox.Checked;
        }

        private void OnToggleEnabledChanged(object sender, System.EventArgs e)
        {
            toggleTargetPanel.Enabled = toggleCheckBox.Checked;
        }

        private void OnFilterExpressionChanged(object sender, System.EventArgs e)
        {
            // The file name is only rebuilt when the current service name contains the filter
            // text, ignoring case; an empty filter is contained in every string, so it never
            // blocks the update.
            if (!CurrentServiceName.ToLower().Contains(serviceFilterTextBox.Text.ToLower()))
            {
                return;
            }

            // Stars are trimmed before quotes: "*\"abc\"*" becomes "abc", but "\"*abc*\"" keeps
            // its inner stars and becomes "*abc*". The result is wrapped in entry 1443 on both
            // sides.
            var fileName = StringTable.GetString(1443) + serviceNameTextBox.Text.Trim('*').Trim('"') + StringTable.GetString(1443);
            // When the wrapped result equals entry 1446, the box is cleared instead.
            if (fileName == StringTable.GetString(1446))
            {
                fileName = "";
            }

            fileNameTextBox.Text = fileName;
        }

        private void OnRefreshClick2(object sender, System.EventArgs e)
        {
            RefreshView();
        }

        private void PromptForConfirmation(object sender, System.EventArgs e)
        {
            // The && chain short-circuits, so the warning box only appears while the panel is
            // unconfirmed and confirmCheck is ticked. Answering Yes ticks confirmedCheckBox and
            // stops later prompts; answering No leaves it unticked, so the next event asks again.
            if (!confirmedCheckBox.Checked && confirmCheck.Checked && System.Windows.Forms.MessageBox.Show(this, StringTable.GetString(
                            20659), StringTable.GetString(21049), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            {
                confirmedCheckBox.Checked = true;
            }
        }

        private void AdjustSizeForPath(object sender, System.EventArgs e)
        {
            try
            {
                // The path is trimmed and lower-cased before the suffix test. Only a matching
                // suffix with a size below 10 raises the size to 50; every other case, including a
                // matching suffix with a size already at 10 or more, sets it to 2.
                if (inputFileTextBox.Text.Trim().ToLower().EndsWith(StringTable.GetString(21162)) && sizeUpDown.Value < 10)
                    sizeUpDown.Value = 50;
                else
                    sizeUpDown.Value = 2;
            }
            catch { }
        }

        /// <summary>
        /// Closing is not cancelled here; validation only runs later, after the queued work item
        /// reaches a pool thread.
        /// </summary>
        private void OnFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var queued = QueueBackgroundValidation();
        }

        private bool QueueBackgroundValidation()
        {
            // The computer name is read here on the UI thread and passed as the work-item state,
            // so the pool thread never touches the control.
            System.Threading.ThreadPool.QueueUserWorkItem(ValidateInBackground, computerNameTextBox.Text);
            return true;
        }

        private void ValidateInBackground(object state)
        {
            try
            {
                if (skipBackgroundCheck)
                {
                    return;
                }

                // The connection test runs off the UI thread so the form stays responsive while it
                // waits.
                bool canConnect = CanConnectToComputer((string)state);

                // BeginInvoke needs a live window handle; without this check a form closed in the
                // meantime would make it throw.
                if (!Created) return;

                // The bool result is passed as the sender argument and unboxed in
                // OnBackgroundValidated; the second argument fills the EventArgs slot with null.
                var asyncResult = BeginInvoke(new System.EventHandler(OnBackgroundValidated), new object[] { canConnect, null });
            }
            catch { }
        }

        private void OnBackgroundValidated(object sender, System.EventArgs e)
        {
            var valid = ValidateOutputDirectory((bool)sender);
        }

        /// <summary>
        /// Builds the effective output directory, then checks connectivity, buffer settings and
        /// directory existence in that order. It stops at the first failure, which selects the
        /// output tab, flags the box and reports the message, and returns false. On success it may
        /// rewrite the box with the path returned by createDirectory.
        /// </summary>
        private bool ValidateOutputDirectory(bool canConnect)
        {
            try
            {
                var outputDir = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir;
                // The box only overrides the configured default when it is non-empty and its
                // checkbox is ticked.
                if (!System.String.IsNullOrEmpty(outputDirBox.Text) && outputDirCheckBox.Checked)
                {
                    outputDir = outputDirBox.Text;
                }
                // Ensures the path ends with entry 3861 exactly once, so later prefix and
                // existence checks see one consistent form.
                if (!outputDir.EndsWith(StringTable.GetString(3861)))
                {
                    outputDir += StringTable.GetString(3861);
                }

                // When the computer cannot be reached, only paths starting with entry 3864 are
                // still accepted.
                if (!canConnect && !outputDir.StartsWith(StringTable.GetString(3864)))
                {
                    var message = StringTable.GetString(3869);
                    optionsTabControl.SelectedTab = outputTabPage;
                    errorHints.SetError(outputDirBox, message);
                    ReportError(message);
                    return false;
                }

                if (!ValidateBufferSettings())
                {
                    return false;
                }

                if (!System.IO.Directory.Exists(outputDir))
                {
                    var message = StringTable.GetString(4051);
                    optionsTabControl.SelectedTab = outputTabPage;
                    errorHints.SetError(outputDirBox, message);
                    ReportError(message);
                    return false;
                }

                var createDirectory = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.createDirectory(outputDir, Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.OutputDir, StringTable.GetString(4124));
                // Compares ignoring case and trailing backslashes, so "D:\Traces\" and "d:\traces"
                // count as equal and the box is left untouched.
                if (createDirectory.ToLower().TrimEnd('\\') != outputDirBox.Text.ToLower().TrimEnd('\\'))
                {
                    outputDirBox.Text = createDirectory;
                }

                var updated = UpdateOutputSettings();
            }
            catch (System.ArgumentException ex)
            {
                ReportError(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only checks the field while confirmCheck and firstTargetCheckBox are both ticked;
        /// otherwise any earlier error mark is cleared. The Browse handler also calls this with
        /// null arguments.
        /// </summary>
        private void ValidateFirstTarget(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (confirmCheck.Checked)
            {
                if (firstTargetCheckBox.Checked)
                {
                    // Select on an empty box only places the caret there before the "required"
                    // error (entry 21171) is set.
                    if (firstTargetTextBox.Text.Length == 0)
                    {
                        firstTargetTextBox.Select(0, firstTargetTextBox.Text.Length);
                        errorHints.SetError(firstTargetTextBox, StringTable.GetString(
                            21171));
                        return;
                    }

                    // Non-empty text gets error 21195 if it contains entry 21192; otherwise the
                    // mark is cleared with an empty string.
                    errorHints.SetError(firstTargetTextBox, firstTargetTextBox.Text.Contains(StringTable.GetString(
                            21192)) ? StringTable.GetString(21195) : "");
                }
                else
                    errorHints.SetError(firstTargetTextBox, "");
            }
            else
                errorHints.SetError(firstTargetTextBox, "");
        }

        /// <summary>
        /// Follows the first-target rules, but only confirmCheck gates it: there is no per-field
        /// checkbox.
        /// </summary>
        private void ValidateSecondTarget(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (confirmCheck.Checked)
            {
                if (secondTargetTextBox.Text.Length == 0)
                {
                    secondTargetTextBox.Select(0, secondTargetTextBox.Text.Length);
                    errorHints.SetError(secondTargetTextBox, StringTable.GetString(21171));
                }
                else
                    errorHints.SetError(secondTargetTextBox, secondTargetTextBox.Text.Contains(
                        StringTable.GetString(21192)) ? StringTable.GetString(21195) : "");
            }
            else
                errorHints.SetError(secondTargetTextBox, "");
        }

        /// <summary>
        /// Follows the first-target rules, gated by secondGroupCheck and then thirdTargetCheckBox.
        /// </summary>
        private void ValidateThirdTarget(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (secondGroupCheck.Checked)
            {
                if (thirdTargetCheckBox.Checked)
                {
                    if (thirdTargetTextBox.Text.Length == 0)
                    {
                        thirdTargetTextBox.Select(0, thirdTargetTextBox.Text.Length);
                        errorHints.SetError(thirdTargetTextBox, StringTable.GetString(21171));
                    }
                    else
                        errorHints.SetError(thirdTargetTextBox, thirdTargetTextBox.Text.Contains(StringTable.GetString(
                            21192)) ? StringTable.GetString(21195) : System.String.Empty);
                }
                else
                    errorHints.SetError(thirdTargetTextBox, "");
            }
            else
                errorHints.SetError(thirdTargetTextBox, "");
        }

        /// <summary>
        /// Follows the same rules, gated only by secondGroupCheck.
        /// </summary>
        private void ValidateFourthTarget(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (secondGroupCheck.Checked)
            {
                if (fourthTargetTextBox.Text.Length == 0)
                {
                    fourthTargetTextBox.Select(0, fourthTargetTextBox.Text.Length);
                    errorHints.SetError(fourthTargetTextBox, StringTable.GetString(21171));
                }
                else
                    errorHints.SetError(fourthTargetTextBox, fourthTargetTextBox.Text.Contains(
                        StringTable.GetString(21192)) ? StringTable.GetString(21195) : System.String.Empty);
            }
            else
                errorHints.SetError(fourthTargetTextBox, "");
        }

        private void BrowseFirstTarget(object sender, System.EventArgs e)
        {
            var serviceName = CurrentServiceName;

            // TryResolveServiceName may replace the name through ref; a false result aborts before
            // the picker opens.
            if (!TryResolveServiceName(ref serviceName))
            {
                return;
            }

            Options.ServiceName = serviceName;

            var result = Options.ShowPicker();

            // Reads the outcome from Options.PickerResult rather than from the value ShowPicker
            // returned.
            if (Options.PickerResult == System.Windows.Forms.DialogResult.OK)
            {
                this.SetFirstTargetText(Options.SelectedPath);
                // Ticking the box makes ValidateFirstTarget check the new path instead of clearing
                // its error.
                firstTargetCheckBox.Checked = true;
            }

            ValidateFirstTarget(null, null);
        }

        private void BrowseSecondTarget(object sender, System.EventArgs e)
        {
            var serviceName = CurrentServiceName;

            if (!TryResolveServiceName(ref serviceName))
            {
                return;
            }

            try
            {
                Options.ServiceName = serviceName;

                var result = Options.ShowPicker();
            }
            catch
            {
                session = null;
                return;
            }

            if (Options.PickerResult == System.Windows.Forms.DialogResult.OK)
            {
                this.SetSecondTargetText(Options.SelectedPath);
            }
            ValidateSecondTarget(null, null);
        }

        private void SetFirstTargetText(string text) {
            firstTargetTextBox.Text = text;
        }
        private void SetSecondTargetText(string text) {
            secondTargetTextBox.Text = text;
        }

        private void BrowseThirdTarget(object sender, System.EventArgs e)
        {
            var serviceName = CurrentServiceName;

            if (!TryResolveServiceName(ref serviceName))
            {
                return;
            }

            Options.ServiceName = serviceName;

            var result = Options.ShowPicker();

            if (Options.PickerResult == System.Windows.Forms.DialogResult.OK)
            {
                // As with the first target, ticking the box brings the field into validation.
                this.SetThirdTargetText(Options.SelectedPath);
                thirdTargetCheckBox.Checked = true;
            }

            ValidateThirdTarget(null, null);
        }

        private void BrowseFourthTarget(object sender, System.EventArgs e)
        {
            var serviceName = CurrentServiceName;

            if (!TryResolveServiceName(ref serviceName))
            {
                return;
            }

            Options.ServiceName = serviceName;

            var result = Options.ShowPicker();

            if (Options.PickerResult == System.Windows.Forms.DialogResult.OK)
            {
                this.SetFourthTargetText(Options.SelectedPath);
            }

            ValidateFourthTarget(null, null);
        }

        private void SetThirdTargetText(string text)
        {
            thirdTargetTextBox.Text = text;
        }
        private void SetFourthTargetText(string text)
        {
            fourthTargetTextBox.Text = text;
        }

        private void BrowseForInputFile(object sender, System.EventArgs e)
        {
            try
            {
                var dialog = new System.Windows.Forms.OpenFileDialog();
                dialog.InitialDirectory = placeholder;
                // RestoreDirectory puts the process's current directory back after the dialog
                // closes.
                dialog.RestoreDirectory = true;
                dialog.Filter = StringTable.GetString(21252);
                dialog.FileName = "";
                // With both checks on, the dialog itself rejects paths that do not exist, so only
                // existing files reach the text box.
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;

                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                inputFileTextBox.Text = dialog.FileName;
            }
            catch (System.Exception ex)
            {
                // Any failure is logged in full and the user sees only the fixed entry 21373.
                MainForm.LogException(ex);
                ReportError(StringTable.GetString(21373));
            }
        }

        /// <summary>
        /// Copies the event delegate to a local before the null check, so a handler removed in
        /// between cannot cause a null call. Listeners receive the panel, the selected node, the
        /// severity label (entry 4173) and the formatted message.
        /// </summary>
        private void ReportError(string format, params object[] args)
        {
            var handler = errorRaised;

            if (handler == null)
            {
                return;
            }

            handler(this, SelectedNode, StringTable.GetString(4173), System.String.Format(
                format, args));
        }

        /// <summary>
        /// Same as ReportError but labels the message with entry 4184.
        /// </summary>
        private void ReportWarning(string format, params object[] args)
        {
            var handler = errorRaised;

            if (handler == null)
            {
                return;
            }

            handler(this, SelectedNode, StringTable.GetString(4184), System.String.Format(
                format, args));
        }

        /// <summary>
        /// Uses the null-conditional call, which also reads the delegate only once, and labels the
        /// message with entry 4199.
        /// </summary>
        private void ReportInfo(string format, params object[] args)
        {
            errorRaised?.Invoke(this, SelectedNode, StringTable.GetString(4199), System.String.Format(
                format, args));
        }

        private void EnableFirstTextBox(object sender, System.EventArgs e)
        {
            firstPathTextBox.Enabled = firstPathCheckBox.Checked;
        }

        private void EnableSecondTextBox(object sender, System.EventArgs e)
        {
            secondPathTextBox.Enabled = secondPathCheckBox.Checked;
        }

        private void EnableThirdTextBox(object sender, System.EventArgs e)
        {
            thirdPathTextBox.Enabled = thirdPathCheckBox.Checked;
        }

        private void EnableFourthTextBox(object sender, System.EventArgs e)
        {
            fourthPathTextBox.Enabled = fourthPathCheckBox.Checked;
        }

        /// <summary>
        /// Restores the default text and ticks the checkbox; ticking raises its CheckedChanged
        /// event.
        /// </summary>
        private void ResetFirstToDefault(object sender, System.EventArgs e)
        {
            firstPathTextBox.Text = StringTable.GetString(21396);
            firstPathCheckBox.Checked = true;
        }

        private void ResetSecondToDefault(object sender, System.EventArgs e)
        {
            secondPathTextBox.Text = StringTable.GetString(21445);
            secondPathCheckBox.Checked = true;
        }

        private void ResetThirdToDefault(object sender, System.EventArgs e)
        {
            thirdPathTextBox.Text = StringTable.GetString(21492);
            thirdPathCheckBox.Checked = true;
        }

        private void ResetFourthToDefault(object sender, System.EventArgs e)
        {
            fourthPathTextBox.Text = StringTable.GetString(21527);
            fourthPathCheckBox.Checked = true;
        }

        /// <summary>
        /// An empty box gets the required-field error and is left unchanged. Otherwise the error is
        /// cleared and, unless the text already ends with entry 1443, trailing stars are trimmed
        /// and 1443 is appended, so "abc*" becomes "abc" followed by that entry.
        /// </summary>
        private void NormalizeFirstTarget(object sender, System.EventArgs e)
        {
            if (secondTargetTextBox.Text == System.String.Empty)
            {
                errorHints.SetError(secondTargetTextBox, StringTable.GetString(21171));
                return;
            }

            errorHints.SetError(secondTargetTextBox, "");

            if (!secondTargetTextBox.Text.EndsWith(StringTable.GetString(1443)))
            {
                secondTargetTextBox.Text = secondTargetTextBox.Text.TrimEnd('*') + StringTable.GetString(1443);
            }
        }
    }
}
