/*
 * Keeps a tracing project's settings in step with a dockable panel's controls and checks the
 * output directory. ApplyToConfiguration copies the controls into the first target computer and
 * first target process of a configuration. It replaces the memory, performance and user-mark
 * settings outright but keeps any existing trace buffer, extra-lines and start-command objects.
 * OnFormClosing queues a background reachability check of the named computer. Its result is
 * marshalled back to the UI thread and fed into ValidateOutputDirectory, which flags problems on
 * the output-directory box and may rewrite it. Change handlers keep dependent controls, the tab's
 * trailing asterisk and a dirty-state callback in step.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAgent.Configuration;
using WeifenLuo.WinFormsUI.Docking;

namespace App.Options
{
	internal sealed partial class TraceSettingsPanel2 : DockContent, IProjectDockContent, IDockContent, IContextMenuStripHost, ISupportInitialize, IShutdownGuard
	{
		/// <summary>
		/// Does nothing when configuration has no Project. It expects TargetComputer and
		/// TargetProcess to hold at least one element each. If either is empty, the outer catch
		/// logs the exception and every field written before that point stays written.
		/// </summary>
		private void ApplyToConfiguration(ConfigurationXPT configuration)
		{
			try
			{
				if (configuration.Project == null)
				{
					return;
				}
				configuration.Project.TargetComputer[0].Name = ComputerNameBox.Text;
				configuration.Project.TargetComputer[0].Password = PasswordBox.Text;
				configuration.Project.TargetComputer[0].PasswordEnabled = PasswordEnabledCheckBox.Checked;
				// Each flag ending in Specified is set so its companion value counts as present.
				configuration.Project.TargetComputer[0].PasswordEnabledSpecified = true;
				ProjectTargetComputerTargetProcess projectTargetComputerTargetProcess = configuration.Project.TargetComputer[0].TargetProcess[0];
				projectTargetComputerTargetProcess.Name = StartCommandBox.Text;
				projectTargetComputerTargetProcess.Enabled = ProcessEnabledCheckBox.Checked;
				projectTargetComputerTargetProcess.StartArgumentsEnabled = StartArgumentsCheckBox.Checked;
				// Memory and Performance are replaced by new objects, so any of their properties
				// not set from a control here go back to their defaults.
				projectTargetComputerTargetProcess.Memory = new ProjectTargetComputerTargetProcessMemory
				{
					CaptureMemoryOverview = CaptureMemoryOverviewCheckBox.Checked,
					CaptureMemoryHeapDetails = CaptureHeapDetailsCheckBox.Checked,
					RecordManagedAllocStacks = RecordManagedAllocStacksCheckBox.Checked,
					EnableGCRootTracking = EnableGcRootTrackingCheckBox.Checked,
					EnableGDIResourceTracking = EnableGdiTrackingCheckBox.Checked,
					EnableDebugEvents = MemoryEnableDebugCheckBox.Checked,
					EnableFileIoEvents = MemoryEnableFileIoCheckBox.Checked,
					IncludeFileIoEventsData = MemoryIncludeFileIoCheckBox.Checked,
					EnableNetworkEvents = MemoryEnableNetworkCheckBox.Checked,
					IncludeNetworkEventsData = MemoryIncludeNetworkCheckBox.Checked,
					FileIoEventsDataLimit = (long)MemoryFileIoLimitUpDown.Value,
					NetworkEventsDataLimit = (long)MemoryNetworkLimitUpDown.Value
				};
				projectTargetComputerTargetProcess.Performance = new ProjectTargetComputerTargetProcessPerformance
				{
					EnablePerformanceTimeline = PerformanceTimelineCheckBox.Checked,
					PerformanceTimelineSnapshotRate = (long)PerformanceTimelineRateUpDown.Value,
					ProfilerSamplingRateMs = (double)((long)ProfilerSamplingRateUpDown.Value),
					EnableDebugEvents = PerformanceEnableDebugCheckBox.Checked,
					EnableFileIoEvents = PerformanceEnableFileIoCheckBox.Checked,
					IncludeFileIoEventsData = PerformanceIncludeFileIoCheckBox.Checked,
					EnableNetworkEvents = PerformanceEnableNetworkCheckBox.Checked,
					IncludeNetworkEventsData = PerformanceIncludeNetworkCheckBox.Checked,
					FileIoEventsDataLimit = (long)PerformanceFileIoLimitUpDown.Value,
					NetworkEventsDataLimit = (long)PerformanceNetworkLimitUpDown.Value
				};
				// Unlike Memory and Performance, an existing trace buffer is kept and only the
				// fields below are overwritten.
				if (projectTargetComputerTargetProcess.TraceBuffer == null)
				{
					projectTargetComputerTargetProcess.TraceBuffer = new ProjectTargetComputerTargetProcessTraceBuffer();
				}
				ProjectTargetComputerTargetProcessTraceBuffer traceBuffer = projectTargetComputerTargetProcess.TraceBuffer;
				traceBuffer.AutoSaveToDiskSpecified = true;
				traceBuffer.AutoSaveMaxSizeSpecified = true;
				traceBuffer.AutoSaveCacheSizeSpecified = true;
				traceBuffer.OutputStorageDirectoryEnabled = OutputDirEnabledCheckBox.Checked;
				traceBuffer.OutputStorageDirectory = OutputDirBox.Text;
				traceBuffer.OutputStorageDirectoryEnabledSpecified = true;
				traceBuffer.AutoSaveMaxNumberOfFilesSpecified = true;
				if (projectTargetComputerTargetProcess.UserMarksDataProvider == null)
				{
					projectTargetComputerTargetProcess.UserMarksDataProvider = new ProjectTargetComputerTargetProcessUserMarksDataProvider();
				}
				ProjectTargetComputerTargetProcessUserMarksDataProvider userMarksDataProvider = projectTargetComputerTargetProcess.UserMarksDataProvider;
				// The list is rebuilt with Enabled taken from its check box. Its entries then come
				// from the clone of UserMarksProviderEditor's edited value.
				userMarksDataProvider.List = new ProjectTargetComputerTargetProcessUserMarksDataProviderList
				{
					UserMarksDataProviderEntry = new UserMarksDataProviderEntry[0],
					Enabled = UserMarksEnabledCheckBox.Checked
				};
				userMarksDataProvider.List.UserMarksDataProviderEntry = ProjectCloner.Clone<ProjectTargetComputerTargetProcessUserMarksDataProviderList>(UserMarksProviderEditor.EditedValue).UserMarksDataProviderEntry;
				if (projectTargetComputerTargetProcess.ExtraLines == null)
				{
					projectTargetComputerTargetProcess.ExtraLines = new ProjectTargetComputerTargetProcessExtraLines();
				}
				if (projectTargetComputerTargetProcess.StartCommand == null)
				{
					projectTargetComputerTargetProcess.StartCommand = new ProjectTargetComputerTargetProcessStartCommand();
				}
				ProjectTargetComputerTargetProcessStartCommand startCommand = projectTargetComputerTargetProcess.StartCommand;
				startCommand.Location = CurrentFilePath;
				startCommand.WorkingDirectory = WorkingDirectoryBox.Text;
				startCommand.Arguments = ArgumentsBox.Text;
				projectTargetComputerTargetProcess.StartArguments = StartArgumentsBox.Text;
				projectTargetComputerTargetProcess.ApplicationPoolFilter = ApplicationPoolFilterBox.Text;
				// Invariant culture keeps the stored count free of the user's locale formatting.
				projectTargetComputerTargetProcess.Count = ProcessCountUpDown.Value.ToString(CultureInfo.InvariantCulture);
				startCommand.StartFromDesktopSpecified = true;
				startCommand.StartFromDesktop = StartFromDesktopRadio.Checked;
				// The sync-point interval is copied from TargetProject's first process. Any
				// exception on that path is ignored, and the interval keeps its current value.
				try
				{
					if (TargetProject != null)
					{
						projectTargetComputerTargetProcess.Advanced.WriteSyncPoints.SyncPointIntervalInBytes = TargetProject.TargetComputer[0].TargetProcess[0].Advanced.WriteSyncPoints.SyncPointIntervalInBytes;
					}
				}
				catch
				{
				}
				// With a read-only path, the arguments are stripped of spaces, then double quotes,
				// then spaces again, and wrapped between two table strings. For example, ` "a b" `
				// becomes `a b` before wrapping.
				if (IsPathReadOnly)
				{
					startCommand.Arguments = startCommand.Arguments.Trim(new char[1]
					{
						' '
					});
					startCommand.Arguments = startCommand.Arguments.Trim(new char[1]
					{
						'"'
					});
					startCommand.Arguments = startCommand.Arguments.Trim(new char[1]
					{
						' '
					});
					startCommand.Arguments = StringTable.GetString(2748) + startCommand.Arguments + StringTable.GetString(2751);
				}
			}
			catch (Exception ex)
			{
				// A failure is reported twice: the full exception goes through MainForm and a
				// table message goes through the panel's log handler.
				MainForm.LogException(ex);
				LogMessage(StringTable.GetString(3809));
			}
		}

		/// <summary>
		/// Compares format with four table strings in turn, case-sensitively. Anything that matches
		/// none of them, including null, falls back to Ms, the same result as the first case.
		/// </summary>
		private ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit ParseStartDelayUnit(string format)
		{
			if (format == StringTable.GetString(3832))
			{
				return ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.Ms;
			}
			if (format == StringTable.GetString(3841))
			{
				return ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.S;
			}
			if (format == StringTable.GetString(3852))
			{
				return ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.Hr;
			}
			if (format == StringTable.GetString(3628))
			{
				return ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.M;
			}
			return ProjectTargetComputerTargetProcessTriggerStartArmingMethodBasedCallstackStartEventRecordingStartDelayUnit.Ms;
		}

		private void OnCommandTextChanged(object sender, EventArgs e)
		{
			// A null Text is turned into an empty string.
			ArgumentsBox.Text = CleanedArgumentsBox.Text ?? "";
		}

		/// <summary>
		/// StartArgumentsBox is rebuilt only when the current file path contains the start command
		/// text, ignoring case. An empty command box always matches.
		/// </summary>
		private void UpdateStartArguments(object sender, EventArgs e)
		{
			if (!CurrentFilePath.ToLower().Contains(StartCommandBox.Text.ToLower()))
			{
				return;
			}
			// Asterisks are trimmed from both ends first, then quotes, and the result is wrapped
			// in the same table string on both sides. For example, `*"x"*` becomes `x` before
			// wrapping.
			string text = StringTable.GetString(1443) + ArgumentsBox.Text.Trim('*').Trim('"') + StringTable.GetString(1443);
			// A wrapped result equal to this table string clears the box instead.
			if (text == StringTable.GetString(1446))
			{
				text = "";
			}
			StartArgumentsBox.Text = text;
		}

		private void HandleFirstNoOp(object sender, EventArgs e)
		{
		}

		private void HandleSecondNoOp(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Only starts the background check; e.Cancel is never set here, so closing is not stopped.
		/// </summary>
		private void OnFormClosing(object sender, CancelEventArgs e)
		{
			bool flag = QueueValidation();
		}

		private bool QueueValidation()
		{
			// The check runs on a thread-pool thread, and true is returned at once, before it
			// finishes.
			ThreadPool.QueueUserWorkItem(CheckComputerInBackground);
			return true;
		}

		/// <summary>
		/// Runs off the UI thread. It returns early once isClosing is set and posts the result
		/// through BeginInvoke only while the window has been created. Any exception is ignored.
		/// </summary>
		private void CheckComputerInBackground(object state)
		{
			try
			{
				if (isClosing)
				{
					return;
				}
				bool value = CanConnectToComputer(ComputerNameBox.Text);
				if (base.Created)
				{
					// The reachability result travels boxed in the sender argument with null
					// EventArgs, and OnComputerCheckCompleted unboxes it.
					BeginInvoke(new EventHandler(OnComputerCheckCompleted), value, null);
				}
			}
			catch
			{
			}
		}

		private void OnComputerCheckCompleted(object sender, EventArgs e)
		{
			ValidateOutputDirectory((bool)sender);
		}

		/// <summary>
		/// Returns false after reporting the first problem found on OutputDirBox and in the log. It
		/// returns true after createDirectory and RefreshOutputDir have run. Only ArgumentException
		/// is caught here.
		/// </summary>
		private bool ValidateOutputDirectory(bool computerReachable)
		{
			try
			{
				string text = SpeedTraceConfiguration.OutputDir;
				// The box overrides the configured default only when it is non-empty and its
				// enable box is checked.
				if (!string.IsNullOrEmpty(OutputDirBox.Text) && OutputDirEnabledCheckBox.Checked)
				{
					text = OutputDirBox.Text;
				}
				// The table suffix is appended at most once, so the path ends with it for all the
				// checks below.
				if (!text.EndsWith(StringTable.GetString(3861)))
				{
					text += StringTable.GetString(3861);
				}
				// An unreachable computer is accepted only when the path starts with this table
				// prefix. Otherwise the General tab is selected and an error is set on the box.
				if (!computerReachable && !text.StartsWith(StringTable.GetString(3864)))
				{
					string text2 = StringTable.GetString(3869);
					mainTabControl.SelectedTab = generalTabPage;
					errorProvider.SetError(OutputDirBox, text2);
					LogMessage(text2);
					return false;
				}
				// A failed ValidateTraceOutput ends validation before the directory's existence is
				// tested.
				if (!ValidateTraceOutput())
				{
					return false;
				}
				if (!Directory.Exists(text))
				{
					string text3 = StringTable.GetString(4051);
					mainTabControl.SelectedTab = generalTabPage;
					errorProvider.SetError(OutputDirBox, text3);
					LogMessage(text3);
					return false;
				}
				string fixedOutputDirectory = SpeedTraceConfiguration.createDirectory(text, SpeedTraceConfiguration.OutputDir, StringTable.GetString(4124));
				// The box is overwritten only if the paths differ after ignoring case and trailing
				// backslashes. For example, `C:\Out\` and `c:\out` count as equal and leave the
				// box untouched.
				if (fixedOutputDirectory.ToLower().TrimEnd('\\') != OutputDirBox.Text.ToLower().TrimEnd('\\'))
				{
					OutputDirBox.Text = fixedOutputDirectory;
				}
				bool flag = RefreshOutputDir();
				return true;
			}
			catch (ArgumentException ex)
			{
				LogMessage(ex.Message);
				return false;
			}
		}

		/// <summary>
		/// The three log helpers differ only in the category string they pass. The handler is read
		/// into a local once, so it is checked and called as the same value. Format always goes
		/// through string.Format, so a message containing unmatched braces throws FormatException.
		/// </summary>
		private void LogMessage(string format, params object[] args)
		{
			ProjectMessageHandler projectMessageHandler = logHandler;
			if (projectMessageHandler != null)
			{
				projectMessageHandler(this, SelectedNode, StringTable.GetString(4173), string.Format(format, args));
			}
		}

		private void LogStatusMessage(string format, params object[] args)
		{
			ProjectMessageHandler projectMessageHandler = logHandler;
			if (projectMessageHandler != null)
			{
				projectMessageHandler(this, SelectedNode, StringTable.GetString(4184), string.Format(format, args));
			}
		}

		private void LogDetailMessage(string format, params object[] args)
		{
			ProjectMessageHandler projectMessageHandler = logHandler;
			if (projectMessageHandler != null)
			{
				projectMessageHandler(this, SelectedNode, StringTable.GetString(4199), string.Format(format, args));
			}
		}

		private void BrowseSampleFile(object sender, EventArgs e)
		{
			try
			{
				OpenFileDialog openFileDialog = new OpenFileDialog
				{
					RestoreDirectory = true,
					Filter = StringTable.GetString(4208),
					FileName = "",
					CheckFileExists = true,
					CheckPathExists = true
				};
				// The dialog starts in the folder of CurrentFilePath if that folder exists,
				// otherwise in the samples folder.
				string initialDirectory = SpeedTraceConfiguration.SamplesDir;
				string text = CurrentFilePath;
				string directoryName;
				try
				{
					directoryName = ControlHelper.GetDirectoryName(text);
					if (Directory.Exists(directoryName))
					{
						initialDirectory = directoryName;
					}
				}
				catch
				{
					directoryName = initialDirectory;
					try
					{
						if (Directory.Exists(directoryName))
						{
							openFileDialog.InitialDirectory = directoryName;
						}
					}
					catch
					{
					}
				}
				openFileDialog.InitialDirectory = initialDirectory;
				// On OK, the chosen file goes into LocationBox, the output-dir handler runs with
				// this call's sender, and AttachRadio is checked.
				if (openFileDialog.ShowDialog() == DialogResult.OK)
				{
					LocationBox.Text = openFileDialog.FileName;
					OnOutputDirChanged(sender, e);
					AttachRadio.Checked = true;
				}
			}
			catch (Exception ex)
			{
				LogError(ex.ToString());
				LogMessage(StringTable.GetString(4352));
			}
		}

		private void OnSaveToFileCheckedChanged(object sender, EventArgs e)
		{
			// Unchecked disables location and arguments and selects desktop start. Checked enables
			// them, clears desktop start and enables the process.
			if (!AttachRadio.Checked)
			{
				LocationBox.Enabled = false;
				ArgumentsBox.Enabled = false;
				StartFromDesktopRadio.Checked = true;
			}
			else
			{
				LocationBox.Enabled = true;
				ArgumentsBox.Enabled = true;
				StartFromDesktopRadio.Checked = false;
				ProcessEnabledCheckBox.Checked = true;
			}
			OnPathChanged(null, null);
		}

		private void OnProcessNameCheckedChanged(object sender, EventArgs e)
		{
			StartCommandBox.Enabled = ProcessEnabledCheckBox.Checked;
		}

		private void OnOutputDirChanged(object sender, EventArgs e)
		{
			UpdateDirtyState();
			// Every change refreshes the dirty marker, but only changes from OutputDirBox refresh
			// the output directory.
			if (sender == OutputDirBox)
			{
				bool flag = RefreshOutputDir();
			}
		}

		private void UpdateDirtyState()
		{
			// CanClose serves as the modified test. True adds one trailing asterisk to the tab
			// text; false strips every trailing asterisk. The result is then passed to
			// dirtyStateHandler when it is set.
			bool modified = CanClose();
			if (modified)
			{
				if (!base.TabText.EndsWith("*"))
				{
					base.TabText += "*";
				}
			}
			else
			{
				base.TabText = base.TabText.TrimEnd('*');
			}
			dirtyStateHandler?.Invoke(this, modified);
		}
	}
}
