/*
 * Handles the options form's browse buttons, value limits and validation. Pickers for project
 * files, folders, services, IIS sites and computers write their results into text boxes, and
 * checkbox handlers keep dependent controls checked or enabled together. UpdateProjectFileFields
 * queues a thread-pool check of the computer name; Invoke returns the result to the UI thread,
 * where ValidateOutputSettings sets or clears the error on configPathTextBox.
 * RefreshOutputDirectory throttles itself through the shared lastRefreshKey and lastModified
 * fields, and OnRefresh uses an interlocked counter to refuse reentrant calls before raising its
 * delegate.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.UserInterface.ServiceSelector;
using Pelreza.SpeedTrace.UserInterface.IISWebSiteSelector;
namespace App
{
	internal sealed partial class OptionsForm
	{
        #region  Setting UI support routines - browse and limit values
		/// <summary>
		/// Returns true at once when s already names an existing file ending in ".mmf"
		/// (case-sensitive). Otherwise it shows an open dialog; on OK the chosen path replaces s
		/// and its folder becomes lastBrowseDirectory for the next browse. Cancel returns false and
		/// leaves s unchanged.
		/// </summary>
		private bool BrowseProjectFile(ref string s)
		{
			if (s != "")
			{
				if( s.EndsWith(".mmf"))
				{
					if(File.Exists(s))
					{
						return true;
					}
				}
			}

			OpenFileDialog ofd = new OpenFileDialog();
			ofd.RestoreDirectory = true;
			ofd.InitialDirectory = lastBrowseDirectory;
			ofd.Filter = StringResources.DecodeString(1269);
			ofd.FileName = "";
			ofd.CheckFileExists = true;
			ofd.Title = "Select Trace Collection To Analyse Offline";
			if(ofd.ShowDialog() != DialogResult.OK)
				return false;
			s = ofd.FileName;
			lastBrowseDirectory = PathHelper.GetDirectory(ofd.FileName);
			return true;
		}
		private bool EnsureProjectFile(ref string sFileDialogItem)
		{
			return BrowseProjectFile(ref sFileDialogItem);
		}
		/// <summary>
		/// With a non-null sender, a path ending in ".mmf" puts the file name into pathTextBox and
		/// checks cpuCheckBox, and any other path unchecks it. The test uses the lowercased path,
		/// so "C:\Data\Run.MMF" matches and pathTextBox gets "run.mmf". OnReloadClick passes null
		/// to skip this part. Exceptions are swallowed so the UI event cannot fail.
		/// </summary>
		private void UpdateProjectFileFields (object sender, System.EventArgs e)
		{
			try
			{
				if (sender != null)
				{
					string curDir = ProjectFilePath.ToLower();
					string curFileName = Path.GetFileName(curDir);
					if (curDir.EndsWith(".mmf")) 
					{
						pathTextBox.Text = curFileName;
						cpuCheckBox.Checked = true;
					}
					else
						cpuCheckBox.Checked = false;
				}
				// A path that Path.GetDirectoryName rejects is ignored here, so the error clear
				// and the host check below still run.
				try 
				{
					fileNameTextBox.Text = Path.GetDirectoryName(ProjectFilePath);
				}
				catch 
				{
				}
				errorProvider.SetError(configPathTextBox, "");
				// The check finishes later on a worker thread and reports back through
				// NotifyHostCheckResult.
				QueueHostCheck();
			}
			catch
			{
			}
		}
		/// <summary>
		/// Turning auto-save on also turns disk auto-save on; turning it off leaves disk auto-save
		/// unchanged.
		/// </summary>
		private void OnAutoSaveChanged (object sender, System.EventArgs e)
		{
			if(autoSaveCheck.Checked)
				autoSaveDiskCheck.Checked = true;
		}
		private void OnCustomOutputDirChanged(object sender, System.EventArgs e)
		{
			outputDirTextBox.Enabled = customOutputDirCheck.Checked;
			RefreshOutputDirectory();
		}
		/// <summary>
		/// Returns false with no work when no page is set, or when the same output directory and
		/// checkbox state were seen less than a second ago. For example, two calls 300 ms apart
		/// with OutputDir "D:\out" and the box unchecked both build the key "D:\out\False", so the
		/// second returns false. Otherwise it records the key and time, then reads the custom path
		/// from the box or copies the configured directory into it.
		/// </summary>
		private bool RefreshOutputDirectory()
		{
			if (currentPage == default(ConfigMode)) return false;
			string curVal = SpeedTraceConfiguration.OutputDir;
			if ((DateTime.Now - lastModified).TotalMilliseconds < 1000.0)
				if ((curVal + @"\" + this.customOutputDirCheck.Checked.ToString()) == lastRefreshKey)
					return false;
			lastRefreshKey = curVal + @"\" + this.customOutputDirCheck.Checked.ToString();
			lastModified = DateTime.Now;
			if (this.customOutputDirCheck.Checked)
				curVal = outputDirTextBox.Text;
            else
                outputDirTextBox.Text = SpeedTraceConfiguration.OutputDir;
			decimal freeSpace = (decimal)1.0;
			freeSpace = this.GetFreeSpaceGigabytes(curVal, freeSpace);
			return true;
		}
		/// <summary>
		/// Divides the reported value by 1024 twice, so 2097152 becomes 2. If GetAvailableSpace
		/// throws, the passed-in default is returned unchanged.
		/// </summary>
		private decimal GetFreeSpaceGigabytes(string curVal, decimal freeSpace)
		{
			try
			{
				decimal gb = DiskspaceChecker.GetAvailableSpace(curVal);
				freeSpace = gb;
				freeSpace /= new decimal(1024);
				freeSpace /= new decimal(1024);
			}
			catch
			{
			}

			return freeSpace;
		}
		/// <summary>
		/// The dialog starts in the box's folder when the box is non-empty, otherwise in the
		/// configured output directory. Picking a folder marks the custom-directory checkbox and
		/// calls OnFormClosing with null arguments. Exceptions are passed to wordWrapUI instead of
		/// propagating.
		/// </summary>
		private void OnBrowseOutputDirClick (object sender, System.EventArgs e)
		{
			try
			{
				FolderBrowserDialog fb = new FolderBrowserDialog();
				fb.RootFolder = Environment.SpecialFolder.MyComputer;
				fb.SelectedPath = (outputDirTextBox.Text != null && outputDirTextBox.Text != "") ? outputDirTextBox.Text : SpeedTraceConfiguration.OutputDir;
				fb.ShowNewFolderButton = true;
				DialogResult result = fb.ShowDialog();

				if (result != DialogResult.OK)
					return;

				outputDirTextBox.Text = fb.SelectedPath;
				customOutputDirCheck.Checked = true;
                OnFormClosing(null, null);
			}
			catch(Exception ex)
			{
                wordWrapUI(ex.ToString());
			}
		}
		/// <summary>
		/// Capturing stacks forces both auto-save boxes on and locks them. Unchecking only unlocks
		/// them and keeps their values.
		/// </summary>
		private void OnForceAutoSaveChanged (object sender, System.EventArgs e)
		{
			if(captureStacksCheckBox.Checked)
			{
				autoSaveCheck.Enabled = false;
				autoSaveCheck.Checked = true;
				autoSaveDiskCheck.Enabled = false;
				autoSaveDiskCheck.Checked = true;
			}
			else
			{
				autoSaveCheck.Enabled = true;
				autoSaveDiskCheck.Enabled = true;
			}
		}
		/// <summary>
		/// The new selector is kept in the serviceSelector field. After OK, the service name is
		/// stored and trackSetting_ValueChanged runs with null arguments.
		/// </summary>
		private void OnBrowseServiceClick (object sender, System.EventArgs e)
		{
			serviceSelector = new ServiceSelector();
			DialogResult result = serviceSelector.ShowDialog(this);
			if(result != DialogResult.OK)
				return;
			descriptionTextBox.Text = serviceSelector.SelectedService.ServiceName;
			trackSetting_ValueChanged(null, null);
		}
		private void OnBrowseWebSiteClick (object sender, System.EventArgs e)
		{
			// Sites are listed for the machine currently named in computerNameTextBox.
			iisSiteSelector = new IISWebSiteSelector() {
				TargetComputerName = computerNameTextBox.Text
			};
			DialogResult result = iisSiteSelector.ShowDialog(this);
			if(result != DialogResult.OK)
				return;
			commandTextBox.Text = iisSiteSelector.SelectedSiteAsText;
			trackSetting_ValueChanged(null, null);
			return;
		}
		private void OnBrowseTargetFolderClick (object sender, System.EventArgs e)
		{
			FolderBrowserDialog fb = new FolderBrowserDialog();
			fb.RootFolder = Environment.SpecialFolder.MyComputer;
			fb.SelectedPath = descriptionTextBox.Text != null ? descriptionTextBox.Text : null;
			fb.ShowNewFolderButton = false;
			if(fb.ShowDialog() != DialogResult.OK)
				return;
			descriptionTextBox.Text = fb.SelectedPath;
			trackSetting_ValueChanged(null, null);
		}

        /// <summary>
        /// A filter with any non-whitespace character checks autoStartCheckBox; empty or "   "
        /// unchecks it.
        /// </summary>
        private void OnFilterTextChanged(object sender, EventArgs e)
        {
            string sTrimSize = filterTextBox.Text;
            bool gotValueOK = !string.IsNullOrEmpty(sTrimSize) && !string.IsNullOrEmpty(sTrimSize.Trim());
            if (!gotValueOK)
            {
                autoStartCheckBox.Checked = false;
                return;
            }
            autoStartCheckBox.Checked = true;
        }
        /// <summary>
        /// Runs in order. An empty filter unchecks auto-start and disables the filter box. The
        /// handler then exits unless pathTextBox text occurs, case-insensitively, within
        /// ProjectFilePath. If cpuCheckBox is clear, it empties the filter and disables
        /// pathTextBox. Otherwise, unless IsFixedTarget, it rebuilds the filter from
        /// descriptionTextBox.
        /// </summary>
        private void OnProjectFileValidating (object sender, System.ComponentModel.CancelEventArgs e)
		{
			string sTrimSize = filterTextBox.Text;
            bool gotValueOK = !string.IsNullOrEmpty(sTrimSize) && !string.IsNullOrEmpty(sTrimSize.Trim());
            if (!gotValueOK)
            {
                autoStartCheckBox.Checked = false;
                filterTextBox.Enabled = false;
            }

            if (pathTextBox.Text == null)
                return;

            if (pathTextBox.Text.Length == 0)
                return;

            if(!ProjectFilePath.ToLower().Contains(pathTextBox.Text.ToLower()))
                return;

            if (!cpuCheckBox.Checked)
            {
                filterTextBox.Text = "";
                pathTextBox.Enabled = false;
                return;
            }

            if (!IsFixedTarget)
			{
				string sValue = descriptionTextBox.Text.Trim();
				// Strips asterisks and then quotes, and wraps the result in "MB" markers: *app*
				// gives "MBappMB". Replacing "MBMB" collapses the doubled marker, so an empty
				// description gives "MBMB", then "MB", which the next check turns into "".
				string ct =  "MB" + sValue.Trim(new char[]{'*' }).Trim(new char[] {'"'}) + "MB";
				ct = ct.Replace("MBMB", "MB");
                if (ct == "MB")
                    ct = "";
                filterTextBox.Text = ct;
			}

		}
        /// <summary>
        /// An empty or whitespace-only project name unchecks cpuCheckBox.
        /// </summary>
        private void OnProjectNameValidating (object sender, System.ComponentModel.CancelEventArgs e)
		{
			string sTrimSize = pathTextBox.Text;
            bool gotValueOK = !string.IsNullOrEmpty(sTrimSize) && !string.IsNullOrEmpty(sTrimSize.Trim());
            if (!gotValueOK)
                cpuCheckBox.Checked = false;
        }
        #endregion
        #region Make trace collection safe
        private void OnRefresh(object sender, EventArgs e)
		{
            try
            {
                // lastSelectedIndex works as a reentrancy counter. A result above 1 means another
                // call is already inside, so this one returns. The finally block decrements on
                // both paths and so restores the count.
                if (System.Threading.Interlocked.Increment(ref lastSelectedIndex) > 1)
                {
                    Trace.WriteLine("Oopps");
                    return;
                }
                ProjectNode.RefreshRequested = true;
                autoSaveButton.Enabled = false;
                UpdateTabDirtyMark();
                hasChanges = false;
                // Copying the delegate to a local before the null test means a handler removed
                // between the test and the call cannot cause a null invocation.
                ProjectEventHandler e_0 = this.animationSourceA;
                if (e_0 == null)
                    return;
                e_0(this, ProjectNode);
            }
            finally
            {
                System.Threading.Interlocked.Decrement(ref lastSelectedIndex);
            }
        }

        #endregion
        #region Events Promoted to UI ...
        /// <summary>
        /// Each Raise method forwards ProjectNode to its own delegate field and does nothing when
        /// none is attached.
        /// </summary>
        private void RaiseValidate (object sender, EventArgs e)
		{
			ProjectEventHandler validateDelegate = this.animationSourceB;

			if (validateDelegate == null) 
			{
				return;
			}

			validateDelegate(this, ProjectNode);
		}
		private void RaiseApply (object sender, EventArgs e)
		{
			ProjectEventHandler applyDelegate = this.animationSourceC;

			if (applyDelegate == null)
			{
				return;
			}

			applyDelegate(this, ProjectNode);
		}
		private void RaiseReset (object sender, EventArgs e)
		{
			ProjectEventHandler resetDelegate = this.animationSourceD;

			if (resetDelegate == null)
			{
				return;
			}

			resetDelegate(this, ProjectNode);
		}
		#endregion

		/// <summary>
		/// Only reruns the throttled output-directory refresh.
		/// </summary>
		public void Stop()
		{
			RefreshOutputDirectory();
		}
		private void QueueHostCheck()
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback(CheckHostInBackground));
		}
		/// <summary>
		/// Runs on a thread-pool thread and reads computerNameTextBox.Text from there; read-only
		/// forms skip the check. Any exception, including one from Invoke, is swallowed.
		/// </summary>
		private void CheckHostInBackground(object state)
		{
			try
			{
				if (isReadOnly)
					return;
				string computerName = computerNameTextBox.Text;
				bool isValid = IsValidComputerName(computerName);
				NotifyHostCheckResult(isValid);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Invoke blocks the worker until OnHostCheckCompleted finishes on the UI thread. The bool
		/// is passed in the handler's sender slot, which OnHostCheckCompleted unboxes. Before the
		/// form's handle exists the call is skipped; the result is always true.
		/// </summary>
		private bool NotifyHostCheckResult(bool isValid)
		{
			EventHandler handler = new EventHandler(OnHostCheckCompleted);
			if (!Created)
				return true;
			Invoke(handler, new object[] { isValid });
			return true;
		}
		private void OnHostCheckCompleted(object sender, EventArgs e)
		{
			ValidateOutputSettings((bool)sender, true);
		}
		/// <summary>
		/// Returns true with no checks while attached to a process. A missing config file matters
		/// only when fileSourceRadio is unchecked. A named but missing file returns true untouched
		/// when the host check failed; otherwise it sets the error and returns false. When the file
		/// exists or isn't needed, the error is cleared.
		/// </summary>
		private bool ValidateOutputSettings(bool isValid, bool silent)
		{
			if (IsAttachedToProcess(ParentProject))
				return true;
			bool usesProjectFile = !fileSourceRadio.Checked;
			string configFile = PathHelper.ResolvePath(ConfigFileName);
			if (usesProjectFile)
			{
				if (!File.Exists(configFile))
				{
					string message, error;
					if (!string.IsNullOrEmpty(configFile.Trim()))
					{
						if (!isValid)
							return true;
						message = StringResources.DecodeString(1485) + ConfigFileName + StringResources.DecodeString(1498);
						message += StringResources.DecodeString(1670);
						error = StringResources.DecodeString(1005);
					}
					else
					{
						message = StringResources.DecodeString(1771);
						error = StringResources.DecodeString(2035);
					}
					// silent suppresses only logging; the error marker is still set.
					if (!silent)
						LogError(message, new object[0]);
					errorProvider.SetError(configPathTextBox, error);
					return false;
				}
			}
			errorProvider.SetError(configPathTextBox, "");
			return true;
		}
		private static bool IsValidComputerName(string computerName)
		{
			return PathHelper.IsValidComputerName(computerName);
		}
		private void OnFilterEnabledChanged(object sender, EventArgs e)
		{
			filterTextBox.Enabled = autoStartCheckBox.Checked;
		}
		/// <summary>
		/// OnSettingsTextChanged runs even when the dialog is cancelled.
		/// </summary>
		private void OnBrowseComputerClick(object sender, EventArgs e)
		{
			ComputerNameDialog dialog = new ComputerNameDialog();
			if (dialog.ShowDialog() == DialogResult.OK)
				computerNameTextBox.Text = dialog.SelectedComputer.Name;
			OnSettingsTextChanged(sender, e);
		}
		private void OnCustomHostChanged(object sender, EventArgs e)
		{
			customHostTextBox.Enabled = customHostCheck.Checked;
		}
		private void OnCheckSettingsClick(object sender, EventArgs e)
		{
			QueueOutputDirectoryCheck();
		}
		/// <summary>
		/// Returns true early when isDirty is set or the computer name is invalid. Otherwise it
		/// sets the trace buffer's auto-save limits to 100 × 1024 × 1024 and 50 × 1024 × 1024 and
		/// picks the custom storage directory if enabled. It throws ArgumentException when the
		/// directory can't be created or isn't writable. A failed free-space query only marks the
		/// error and does not throw.
		/// </summary>
		private bool ValidateOutputDirectory()
		{
			if (isDirty)
				return true;
			if (!IsValidComputerName(computerNameTextBox.Text))
				return true;
			Project project = ParentProject;
			// Requires at least one target computer with at least one target process.
			ProjectTargetComputerTargetProcessTraceBuffer traceBuffer = project.TargetComputer[0].TargetProcess[0].TraceBuffer;
			traceBuffer.AutoSaveMaxSize = 104857600L;
			traceBuffer.AutoSaveCacheSize = 52428800L;
			string outputDir = SpeedTraceConfiguration.OutputDir;
			if (traceBuffer.OutputStorageDirectoryEnabled)
				outputDir = traceBuffer.OutputStorageDirectory;
			if (!Directory.Exists(outputDir))
			{
				try
				{
					Directory.CreateDirectory(outputDir);
				}
				catch (Exception)
				{
					string message = StringResources.DecodeString(2054) + outputDir + StringResources.DecodeString(2121);
					mainTabControl.SelectedTab = gcRootTabPage;
					errorProvider.SetError(outputDirTextBox, message);
					throw new ArgumentException(message);
				}
			}
			if (traceBuffer.AutoSaveToDisk)
			{
				decimal freeSpace;
				try
				{
					freeSpace = DiskspaceChecker.GetFreeDiskSpace(outputDir);
				}
				catch
				{
					freeSpace = decimal.One;
					string message = StringResources.DecodeString(2138) + outputDir + StringResources.DecodeString(2121);
					mainTabControl.SelectedTab = gcRootTabPage;
					errorProvider.SetError(outputDirTextBox, message);
				}
			}
			if (!DirectoryPermissionInfo.IsDirectoryWritable(outputDir))
			{
				string message = StringResources.DecodeString(2201) + outputDir + StringResources.DecodeString(2121);
				mainTabControl.SelectedTab = gcRootTabPage;
				errorProvider.SetError(outputDirTextBox, message);
				throw new ArgumentException(message);
			}
			return true;
		}
		/// <summary>
		/// The null sender leaves pathTextBox and cpuCheckBox as they are.
		/// </summary>
		private void OnReloadClick(object sender, EventArgs e)
		{
			QueueOutputDirectoryCheck();
			UpdateProjectFileFields(null, null);
		}
		/// <summary>
		/// Gives an empty string for 0 and a fixed resource text for 1; other counts are formatted
		/// into a resource template.
		/// </summary>
		private static string FormatCountLabel(int count)
		{
			if (count == 0)
				return "";
			if (count == 1)
				return StringResources.DecodeString(2244);
			return string.Format(StringResources.DecodeString(2267), count);
		}
    }
}
