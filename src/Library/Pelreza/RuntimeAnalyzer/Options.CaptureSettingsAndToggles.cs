/*
 * Exposes the options dialog's string settings dictionary as typed properties and keeps the
 * dialog's controls enabled or disabled to match the checked state of the controls they depend on.
 * Most capture properties read a string from settings and parse it, falling back to a per-key
 * default when the key is absent. Many are also gated by RadioCaptureSystemEvents,
 * RadioCapturePerformance or RadioCaptureMemory, so those flags only read true for the matching
 * capture mode. Setters write values back with ToString, so stored values round-trip through
 * parsing. Logging is switched by creating or deleting a marker file at LogIndicatorPath, and
 * LoggingCheckedChanged reverts its checkbox when that file operation fails.
 */
using System;
using System.Windows.Forms;
using Infralution.Controls;
using System.IO;
using Pelreza.Shared;

namespace Pelreza.RuntimeAnalyzer
{
	public partial class Options : Form
	{
		/// <summary>
		/// An absent key counts as true here, while the window and debug variants below need an
		/// explicit "True". A stored value that bool.Parse rejects makes the getter throw instead
		/// of falling back.
		/// </summary>
		public bool CaptureRegistry => RadioCaptureSystemEvents && (!settings.ContainsKey("GetRegistryAPIs") || bool.Parse(settings["GetRegistryAPIs"]));
		public bool CaptureWindowApIs => RadioCaptureSystemEvents && (settings.ContainsKey("GetWindowAPIs") && bool.Parse(settings["GetWindowAPIs"]));
		public bool CaptureDebugOutput => RadioCaptureSystemEvents && (settings.ContainsKey("GetDebugAPIs") && bool.Parse(settings["GetDebugAPIs"]));
		/// <summary>
		/// Unlike the expression-bodied flags, a value bool.Parse rejects is caught and treated as
		/// true, the same as an absent key.
		/// </summary>
		public bool CapturePerformanceJIT
		{
			get
			{
				if (!RadioCapturePerformance)
					return false;
				try
				{
					return !settings.ContainsKey("PerformanceGetJITEvents") || bool.Parse(settings["PerformanceGetJITEvents"]);
				}
				catch
				{
					return true;
				}
			}
		}
		/// <summary>
		/// The value is stored as a number rather than a boolean. An absent key gives true, "0"
		/// gives false and "3" gives true. Text int.Parse rejects, such as "True", lands in the
		/// catch and gives false, the opposite of the absent-key default.
		/// </summary>
		public bool CaptureAsyncOperations
		{
			get
			{
				if (!RadioCapturePerformance)
					return false;
				try
				{
					return !settings.ContainsKey("TrackAsyncOperations") || int.Parse(settings["TrackAsyncOperations"]) > 0;
				}
				catch
				{
					return false;
				}
			}
		}
		public bool CapturePerformanceIo => RadioCapturePerformance && (!settings.ContainsKey("PerformanceGetIOAPIs") || bool.Parse(settings["PerformanceGetIOAPIs"]));
		public bool CapturePerformanceSockets => RadioCapturePerformance && (!settings.ContainsKey("PerformanceGetSocketAPIs") || bool.Parse(settings["PerformanceGetSocketAPIs"]));
		public bool CapturePerformanceDebugOutput => RadioCapturePerformance && (settings.ContainsKey("PerformanceGetDebugAPIs") && bool.Parse(settings["PerformanceGetDebugAPIs"]));
		public bool CaptureMemoryIo => RadioCaptureMemory && (!settings.ContainsKey("MemoryGetIOAPIs") || bool.Parse(settings["MemoryGetIOAPIs"]));
		public bool CaptureMemorySockets => RadioCaptureMemory && (!settings.ContainsKey("MemoryGetSocketAPIs") || bool.Parse(settings["MemoryGetSocketAPIs"]));
		public bool CaptureMemoryDebugOutput => RadioCaptureMemory && (settings.ContainsKey("MemoryGetDebugAPIs") && bool.Parse(settings["MemoryGetDebugAPIs"]));
		/// <summary>
		/// No capture-mode property gates this flag, unlike the ones above. An absent key means
		/// false.
		/// </summary>
		public bool CaptureModules => settings.ContainsKey("GetModuleLoadAPIs") && bool.Parse(settings["GetModuleLoadAPIs"]);
		/// <summary>
		/// Falls back to 100 when the key is absent. A present but non-numeric value makes
		/// int.Parse throw.
		/// </summary>
		public int PerformanceProfilerInternalSnapshotRate => settings.ContainsKey("PerformanceInternalSnapshotRate") ? int.Parse(settings["PerformanceInternalSnapshotRate"]) : 100;
		public bool PerformanceProfilerIsTimelineEnabled => settings.ContainsKey("EnablePerformanceTimeline") && bool.Parse(settings["EnablePerformanceTimeline"]);
		public int PerformanceProfilerFileFormat => settings.ContainsKey("PerformanceProfilerFileFormat") ? int.Parse(settings["PerformanceProfilerFileFormat"]) : 1;
		public bool CaptureExceptionInfo => true;

		/// <summary>
		/// Reads the value as a number first, then as a boolean. An absent key short-circuits to
		/// false without an exception. "1" gives true and "0" gives false. "True" fails int.Parse
		/// and is then read by bool.Parse as true. Text neither parser accepts, such as "abc",
		/// gives false.
		/// </summary>
		public bool CaptureNativeFunctions
		{
			get
			{
				try
				{
					return settings.ContainsKey("ProfilerIncludeNativeFunctions") && int.Parse(settings["ProfilerIncludeNativeFunctions"]) >= 1;
				}
				catch
				{
					try
					{
						return bool.Parse(settings["ProfilerIncludeNativeFunctions"]);
					}
					catch
					{
						return false;
					}
				}
			}
		}

		public bool CaptureHeapDetailsFlag => !settings.ContainsKey("GetHeapDetails") || bool.Parse(settings["GetHeapDetails"]);

		public bool CaptureManagedObjectInstances
		{
			// An absent key reads as true. The setter stores "True" or "False" from bool.ToString,
			// which bool.Parse reads back.
			get => !settings.ContainsKey("GetManagedObjectInstances") || bool.Parse(settings["GetManagedObjectInstances"]);
			set => settings["GetManagedObjectInstances"] = value.ToString();
		}
		public bool CaptureGdi32APIs
		{
			get => !settings.ContainsKey("GetGdi32APIs") || bool.Parse(settings["GetGdi32APIs"]);
			set => settings["GetGdi32APIs"] = value.ToString();
		}
		public bool CaptureDispose
		{
			get => !settings.ContainsKey("EnableDisposeTracking") || bool.Parse(settings["EnableDisposeTracking"]);
			set => settings["EnableDisposeTracking"] = value.ToString();
		}

		/// <summary>
		/// The gate is CaptureMemory rather than RadioCaptureMemory; after it passes, an absent
		/// GetGCRoots key means true.
		/// </summary>
		public bool CaptureGcRoots => CaptureMemory && (!settings.ContainsKey("GetGCRoots") || bool.Parse(settings["GetGCRoots"]));
		public bool CaptureManagedAllocationStacks => !settings.ContainsKey("GetManagedAllocationStacks") || bool.Parse(settings["GetManagedAllocationStacks"]);
		/// <summary>
		/// The limit applies only when EnableMaxRootPathDepthLimit is present and not exactly
		/// "False". The comparison is case-sensitive, so "false" counts as enabled. When the limit
		/// applies, MaxRootPathDepthLimit is returned as stored, or "0" if absent. Example: enable
		/// "True" and limit "12" gives "12"; enable "False" gives "0".
		/// </summary>
		public string CaptureGcRootsLimit => settings.ContainsKey("EnableMaxRootPathDepthLimit") && settings["EnableMaxRootPathDepthLimit"] != "False"
				? settings.ContainsKey("MaxRootPathDepthLimit") ? settings["MaxRootPathDepthLimit"] : "0"
				: "0";

		public bool CaptureMemoryTriggerStacks => !settings.ContainsKey("GetNativeMemoryTriggerStacks")
				? false
				: bool.Parse(settings["GetNativeMemoryTriggerStacks"]);

		/// <summary>
		/// These static properties, along with IsLoggingEnabled, wrap static fields, so their
		/// values are shared by every Options instance rather than held per dialog.
		/// </summary>
		public static bool HasPerformance
		{
			get => skipChangeEvents;
			set => skipChangeEvents = value;
		}

		public static bool HasMemory
		{
			get => updatingUi;
			set => updatingUi = value;
		}

		public static bool HasSystemEvents
		{
			get => isDirty;
			set => isDirty = value;
		}

		public static bool HasExceptions
		{
			get => isBusy;
			set => isBusy = value;
		}
		private void OpenLogFolder(object sender, EventArgs e)
		{
			// The path passed to Explorer is the debug folder, not the marker file. Explorer
			// therefore opens its parent folder with the debug folder selected.
			string dirPath = Path.GetDirectoryName(LogIndicatorPath);
			string param = "/select, \"" + dirPath + "\"";
			System.Diagnostics.Process.Start("explorer.exe", param);
		}

		/// <summary>
		/// The marker file's location is LocalApplicationData, then the folder named by
		/// PathUtils.GetProductAndVersion, then temp, debug and rta.dbg. EnableLogging and
		/// DisableLogging create and delete this file, and OpenLogFolder shows its folder.
		/// </summary>
		public static string LogIndicatorPath => Path.Combine(Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), PathUtils.GetProductAndVersion()), "temp"), "debug"), "rta.dbg");

		private void LoggingCheckedChanged(object sender, EventArgs e)
		{
			// Detaching the handler before flipping Checked back keeps that reverting assignment
			// from re-entering this method and retrying the file operation. Reattaching it right
			// after means later clicks are handled again.
			if (showNamesCheck.Checked)
			{
				if (!EnableLogging())
				{
					// Cancel the turning on of the checkbox since something happened we can't turn it on.
					showNamesCheck.CheckedChanged -= new System.EventHandler(LoggingCheckedChanged);
					showNamesCheck.Checked = !showNamesCheck.Checked;
					showNamesCheck.CheckedChanged += new System.EventHandler(LoggingCheckedChanged);
					return;
				}
			}
			else if (!DisableLogging())
			{
				// Cancel the turning off of the checkbox since something happened we can't turn it off.
				showNamesCheck.CheckedChanged -= new System.EventHandler(LoggingCheckedChanged);
				showNamesCheck.Checked = !showNamesCheck.Checked;
				showNamesCheck.CheckedChanged += new System.EventHandler(LoggingCheckedChanged);
				return;
			}

		}

		/// <summary>
		/// A marker file that is already absent counts as success. IsLoggingEnabled is set to false
		/// only on success; when the delete fails, the user is warned and false is returned so the
		/// caller can restore the checkbox.
		/// </summary>
		private bool DisableLogging()
		{
			String _filePath = LogIndicatorPath;
			if (!File.Exists(_filePath))
			{
				IsLoggingEnabled = false;
				return(true);
			}
			try
			{
				File.Delete(_filePath);
			}
			catch
			{
				string sMsg = "Disable logging failed.";
				DialogResult result1 = MessageBox.Show(this, sMsg, "LogFile config change failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return (false);
			}
			IsLoggingEnabled = false;
			return (true);
		}

		public static Boolean IsLoggingEnabled
		{
			get => isRefreshing;
			set => isRefreshing = value;
		}

		/// <summary>
		/// Setting this enables or disables all five mode and type radio buttons together. Each one
		/// is checked for null, so the setter can run while any of them has not been created.
		/// </summary>
		public bool CanSwitchType
		{
			get
			{
				return isLoading;
			}
			set
			{
				isLoading = value;
				if (performanceInstrumentationRadioButton != null)
				{
					performanceInstrumentationRadioButton.Enabled = value;
				}
				if (memoryRadio != null)
				{
					memoryRadio.Enabled = value;
				}
				if (systemEventsRadioButton != null)
				{
					systemEventsRadioButton.Enabled = value;
				}
				if (modeQuickRadio != null)
				{
					modeQuickRadio.Enabled = value;
				}
				if (modeFullRadio != null)
				{
					modeFullRadio.Enabled = value;
				}
			}
		}

		public int PerformanceType
		{
			get
			{
				string strParameterName = "PerformanceType";
				if (settings.ContainsKey(strParameterName))
				{
					// Convert.ToInt32 parses the stored text, so "02" reads as 2. An absent key
					// gives type 1.
					return Convert.ToInt32(settings[strParameterName]);
				}
				return 1;
			}
			set
			{
				string strParameterName = "PerformanceType";
				settings[strParameterName] = value.ToString();
			}
		}

		/// <summary>
		/// The setting is stored ten hundred times larger than the property value, under a key
		/// ending in Ns. For example, a stored "2500" reads as 2.5, and setting 2.5 stores "2500".
		/// An absent key reads as 1.
		/// </summary>
		public double PerformanceThresholdCycles4AvgExecTime
		{
			get
			{
				string strParameterName = "PerformanceThresholdCycles4AvgExecTimeNs";
				if (settings.ContainsKey(strParameterName))
				{
					return Convert.ToDouble(settings[strParameterName]) / 1000.0;
				}
				return 1;
			}
			set
			{
				string strParameterName = "PerformanceThresholdCycles4AvgExecTimeNs";
				settings[strParameterName] = (value * 1000.0).ToString();
			}
		}

		public double PerformanceThresholdOptimizationWarningPercent
		{
			get
			{
				string strParameterName = "PerformanceThresholdOptimizationWarningPercent";
				if (settings.ContainsKey(strParameterName))
				{
					return Convert.ToDouble(settings[strParameterName]);
				}
				return 10;
			}
			set
			{
				string strParameterName = "PerformanceThresholdOptimizationWarningPercent";
				settings[strParameterName] = value.ToString();
			}
		}

		public bool PerformanceHideTinyMethods
		{
			get
			{
				string strParameterName = "PerformanceHideTinyMethods";
				if (settings.ContainsKey(strParameterName))
				{
					// Convert.ToBoolean on a string accepts only "True" or "False", ignoring case,
					// and throws on other text. An absent key gives true.
					return Convert.ToBoolean(settings[strParameterName]);
				}
				return true;
			}
			set
			{
				string strParameterName = "PerformanceHideTinyMethods";
				settings[strParameterName] = value.ToString();
			}
		}

		public bool PerformanceShowRecordingOptimizationWarning
		{
			get
			{
				string strParameterName = "PerformanceShowRecordingOptimizationWarning";
				if (settings.ContainsKey(strParameterName))
				{
					return Convert.ToBoolean(settings[strParameterName]);
				}
				return true;
			}
			set
			{
				string strParameterName = "PerformanceShowRecordingOptimizationWarning";
				settings[strParameterName] = value.ToString();
			}
		}

		public bool UseInstrumentationProfiler
		{
			get
			{
				// This compares the raw string, unlike PerformanceType's numeric conversion, so
				// only exactly "2" selects instrumentation; "02" does not.
				if ((CaptureMask & 4) > 0)
				{
					// Bit 4 of CaptureMask is checked first. A missing PerformanceType key
					// means the default type 1, which is not instrumentation.
					return settings.ContainsKey("PerformanceType") && settings["PerformanceType"].Equals("2");
				}
				return false;
			}
		}

		public bool PerformanceShowAllTimeLineSamples
		{
			get
			{
				// Only the exact text "2" reads as true. An absent key or any other value gives
				// false.
				string strParameterName = "PerformanceHotspotTimelineType";
				if (!settings.ContainsKey(strParameterName))
					return false;
				return settings[strParameterName].Equals("2");
			}
		}


		protected override void Dispose(bool disposing)
		{
			// fontEditBox is disposed on every Dispose call, while components are disposed only
			// when disposing is true. Base disposal runs last.
			fontEditBox?.Dispose();
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		public bool IsDirty
		{
			get => isChanged;
			// The internal setter lets code in the same assembly mark the dialog changed or
			// unchanged, while other callers can only read it.
			internal set => isChanged = value;
		}
		/// <summary>
		/// A marker file that already exists counts as success. Otherwise the directory is created
		/// if missing, then the file. Either failure shows a warning and returns false, leaving
		/// IsLoggingEnabled unchanged.
		/// </summary>
		private bool EnableLogging()
		{
			String _filePath = LogIndicatorPath;
			if (File.Exists(_filePath))
			{
				IsLoggingEnabled = true;
				return(true);
			}
			String folder = Path.GetDirectoryName(_filePath);
			if (!Directory.Exists(folder))
			{
				try
				{
					Directory.CreateDirectory(folder);
				}
				catch
				{
					string sMsg = "Cannot create log directory " + folder;
					MessageBox.Show(this, sMsg, "Enable logging failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return (false);
				}
			}
			try
			{
				// File.Create returns an open stream. Closing it at once leaves just an empty
				// marker file and releases the handle, so DisableLogging can delete it later.
				File.Create(_filePath).Close();
				IsLoggingEnabled = true;
				return (true);
			}
			catch
			{
				string sMsg = "Enable logging failed.";
				DialogResult result1 = MessageBox.Show(this, sMsg, "LogFile config change failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return (false);
			}
		}

		private void OnNoActionChanged(object sender, EventArgs e)
		{
		}

		private void OnOptionToggled(object sender, EventArgs e)
		{
			exportRowsUpDown.Enabled = enableMaxRootPathDepthLimitCheckBox.Checked;
		}

		private void OnParentToggled(object sender, EventArgs e)
		{
			// Unchecking exportEscapeCheck also unchecks exportDelimCheck, not just disabling it.
			// Checking it again checks exportDelimCheck too.
			exportDelimCheck.Enabled = exportEscapeCheck.Checked;
			exportDelimCheck.Checked = exportEscapeCheck.Checked;
			enableDisposeTrackingCheckBox.Enabled = exportEscapeCheck.Checked;
		}

		private void RestoreDefaultsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The editable values are reset from their saved counterparts before the dialog is
			// shown, so it opens with the saved state rather than earlier unsaved edits.
			AllocationOptions.IncludeFrameworkMethods = AllocationOptions.SavedIncludeFrameworkMethods;
			AllocationOptions.EnableFocus = AllocationOptions.SavedEnableFocus;
			AllocationOptions.FocusText = AllocationOptions.SavedFocusText;
			DialogResult d = AllocationOptions.ShowDialog();
		}

		private void OnSimpleToggled(object sender, EventArgs e)
		{
			performanceInternalSnapshotRateNumeric.Enabled = compressCheck.Checked;
		}

		private void OnNestedToggled(object sender, EventArgs e)
		{
			notifyByMailCheck.Enabled = notifyBySoundCheck.Checked;
			// maxRunsUpDown needs both checks. For example, with sound checked and mail unchecked,
			// maxRunsUpDown is disabled while notifyByMailCheck stays enabled.
			maxRunsUpDown.Enabled = notifyBySoundCheck.Checked && notifyByMailCheck.Checked;
		}

		private void OnDependentToggled(object sender, EventArgs e)
		{
			// This takes the state from notifyByMailCheck alone and also sets maxRunsLabel.
			// OnNestedToggled is where notifyBySoundCheck is also taken into account.
			maxRunsUpDown.Enabled = maxRunsLabel.Enabled = notifyByMailCheck.Checked;
		}

		private void OnThresholdToggled(object sender, EventArgs e)
		{
			performanceGetSocketsIncludeDataCheckBox.Enabled = performanceGetSocketApisCheckBox.Checked;
			NumericUpDown limitNumeric = performanceGetSocketsDataLimitNumeric;
			// The ternary yields performanceGetSocketApisCheckBox.Checked only in the branch where
			// it is already true, so the limit is enabled exactly when both boxes are checked. For
			// example, APIs checked with include-data unchecked gives false.
			bool enable = performanceGetSocketApisCheckBox.Checked && performanceGetSocketsIncludeDataCheckBox.Checked ? performanceGetSocketApisCheckBox.Checked : false;
			limitNumeric.Enabled = enable;
		}

		/// <summary>
		/// This gives the same result as OnThresholdToggled, written with an if instead of a
		/// ternary.
		/// </summary>
		private void OnThresholdToggledStrict(object sender, EventArgs e)
		{
			performanceGetSocketsIncludeDataCheckBox.Enabled = performanceGetSocketApisCheckBox.Checked;
			NumericUpDown limitNumeric = performanceGetSocketsDataLimitNumeric;
			bool enable = false;
			if (performanceGetSocketApisCheckBox.Checked && performanceGetSocketsIncludeDataCheckBox.Checked)
			{
				enable = performanceGetSocketApisCheckBox.Checked;
			}
			limitNumeric.Enabled = enable;
		}

		private void OnPairToggled(object sender, EventArgs e)
		{
			performanceGetSocketsDataLimitNumeric.Enabled = startHourLabel.Enabled = performanceGetSocketsIncludeDataCheckBox.Checked;
		}

		private void OnNoActionClicked(object sender, EventArgs e)
		{
		}

		private void OnNumericPairToggled(object sender, EventArgs e)
		{
			// Only the Enabled state of the include-data box changes; its checked state is kept.
			// The limit spinner needs both memory I/O boxes checked.
			memoryGetIoIncludeDataCheckBox.Enabled = memoryGetIoApisCheckBox.Checked;
			NumericUpDown limitNumeric = memoryGetIoDataLimitNumeric;
			bool enable;
			if (memoryGetIoApisCheckBox.Checked)
			{
				enable = memoryGetIoIncludeDataCheckBox.Checked;
			}
			else
			{
				enable = false;
			}
			limitNumeric.Enabled = enable;
		}

		private void OnNumericTargetToggled(object sender, EventArgs e)
		{
			// Enables the spinner and opacityLabel from the include-data box alone, without
			// consulting memoryGetIoApisCheckBox.
			memoryGetIoDataLimitNumeric.Enabled = opacityLabel.Enabled = memoryGetIoIncludeDataCheckBox.Checked;
		}

		/// <summary>
		/// This follows the same two-box rule as OnNumericPairToggled. fontAntiAliasCheck is the
		/// parent box and fontSizeUpDown is the gated spinner.
		/// </summary>
		private void OnNumericPairEnabled(object sender, EventArgs e)
		{
			memoryGetSocketsIncludeDataCheckBox.Enabled = fontAntiAliasCheck.Checked;
			NumericUpDown sizeNumeric = fontSizeUpDown;
			bool enable;
			if (fontAntiAliasCheck.Checked && memoryGetSocketsIncludeDataCheckBox.Checked)
			{
				enable = fontAntiAliasCheck.Checked;
			}
			else
			{
				enable = false;
			}
			sizeNumeric.Enabled = enable;
		}

		private void OnNumericTargetEnabled(object sender, EventArgs e)
		{
			fontSizeUpDown.Enabled = fontSizeLabel.Enabled = memoryGetSocketsIncludeDataCheckBox.Checked;
		}

		private void OnNoActionToggled(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Quick mode enables advancedGroup and bufferGroup and clears modeFullRadio. When
		/// modeQuickRadio is unchecked, both groups are disabled.
		/// </summary>
		private void OnExclusiveCheckChanged(object sender, EventArgs e)
		{
			if (modeQuickRadio == null)
				return;
			if (modeQuickRadio.Checked)
			{
				modeFullRadio.Checked = false;
				advancedGroup.Enabled = true;
				bufferGroup.Enabled = true;
			}
			else
			{
				advancedGroup.Enabled = false;
				bufferGroup.Enabled = false;
			}
		}

		/// <summary>
		/// Full mode shows legendTab, enables modeGroup, disables bufferGroup and clears
		/// modeQuickRadio. Leaving full mode hides the tab and reverses the two groups' states.
		/// </summary>
		private void OnTabToggleChanged(object sender, EventArgs e)
		{
			if (modeFullRadio == null)
				return;
			if (modeFullRadio.Checked)
			{
				innerTabs.ShowTab(legendTab);
				modeQuickRadio.Checked = false;
				modeGroup.Enabled = true;
				bufferGroup.Enabled = false;
			}
			else
			{
				innerTabs.HideTab(legendTab);
				modeGroup.Enabled = false;
				bufferGroup.Enabled = true;
			}
		}

		/// <summary>
		/// Turning focus on enables both text boxes regardless of which radio is selected.
		/// OnRadioTextBoxChanged and OnRadioTextBoxAltChanged then narrow each box to its own
		/// radio.
		/// </summary>
		private void OnTextBoxPairToggled(object sender, EventArgs e)
		{
			bool enabled = performanceInstrumentationMyFocusEnabledCheckBox.Checked;
			myFocusTextBox.Enabled = enabled;
			mySimplifyTextBox.Enabled = enabled;
			scopeAllRadio.Enabled = enabled;
			performanceMyFocusTypeRadioButton.Enabled = enabled;
		}

		private void OnTextBoxTargetToggled(object sender, EventArgs e)
		{
			includeEntriesControl.Enabled = excludeEntriesControl.Enabled = selectiveInstrumentationCheckBox.Checked;
		}

		/// <summary>
		/// Checking alignRightRadio clears alignLeftRadio. Unchecking it leaves alignLeftRadio as
		/// it is, so both can end up unchecked.
		/// </summary>
		private void OnMutualFirstChanged(object sender, EventArgs e)
		{
			if (alignRightRadio == null)
				return;
			if (alignRightRadio.Checked)
				alignLeftRadio.Checked = false;
		}

		private void OnMutualSecondChanged(object sender, EventArgs e)
		{
			if (alignLeftRadio == null)
				return;
			if (alignLeftRadio.Checked)
				alignRightRadio.Checked = false;
		}

		private void OnGroupToggled(object sender, EventArgs e)
		{
			speedLabel.Enabled = performanceThresholdCyclesNumeric.Enabled = lockSizeCheck.Checked;
		}

		private void OnGroupTargetToggled(object sender, EventArgs e)
		{
			sampleLabel.Enabled = performanceThresholdOptimizationWarningNumeric.Enabled = autoResizeCheck.Checked;
		}

		private void OnNoActionEntered(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The text box needs its radio to be both checked and enabled. A checked but disabled
		/// radio leaves myFocusTextBox disabled.
		/// </summary>
		private void OnRadioTextBoxChanged(object sender, EventArgs e)
		{
			TextBox textBox = myFocusTextBox;
			bool enable;
			if (performanceMyFocusTypeRadioButton.Checked)
			{
				enable = performanceMyFocusTypeRadioButton.Enabled;
			}
			else
			{
				enable = false;
			}
			textBox.Enabled = enable;
		}

		/// <summary>
		/// The same rule as OnRadioTextBoxChanged applies here, with scopeAllRadio gating
		/// mySimplifyTextBox.
		/// </summary>
		private void OnRadioTextBoxAltChanged(object sender, EventArgs e)
		{
			TextBox textBox = mySimplifyTextBox;
			bool enable;
			if (scopeAllRadio.Checked)
			{
				enable = scopeAllRadio.Enabled;
			}
			else
			{
				enable = false;
			}
			textBox.Enabled = enable;
		}

		private void OnNoActionLoaded(object sender, EventArgs e)
		{
		}
	}
}
