/*
 * Reads the options form's controls and writes each value as a string into the shared settings
 * dictionary under a fixed key, then hands the whole dictionary to SaveSettings for the given
 * location. Capture mode is packed into a small bit mask: the low three bits come from radio
 * buttons gated by the Has* availability flags, and higher bits are carried over from the stored
 * configuration. Multi-line text is flattened by replacing newlines with a "<cr>" marker. Flags
 * mostly use bool.ToString ("True"/"False"), while some choices are stored as numeric codes such
 * as "0", "1" or "2".
 */
using System;
using System.Drawing;
using Pelreza.RuntimeAnalyzer.Controls.InstrumentationFilter;
using System.Windows.Forms;

namespace Pelreza.RuntimeAnalyzer
{
	public partial class Options : System.Windows.Forms.Form
	{
		/// <summary>
		/// Every key is assigned through the indexer, so an existing entry is overwritten. All
		/// assignments finish before SaveSettings runs, so the saved data reflects the form at this
		/// moment.
		/// </summary>
		private void WriteSettings(string location)
		{
			// Each flag is 1 only when its radio button is checked and the matching feature is
			// available, so an unavailable mode never sets its bit.
			int systemEvents = systemEventsRadioButton.Checked && HasSystemEvents ? 1 : 0;
			int memory = memoryRadio.Checked && HasMemory ? 1 : 0;
			int performance = performanceInstrumentationRadioButton.Checked && HasPerformance ? 1 : 0;
			// Bit 0 is system events, bit 1 memory, bit 2 performance; for example, memory alone
			// gives 0 | (1 << 1) | (0 << 2) = 2.
			int captureMask = systemEvents | (memory << 1) | (performance << 2);
			// Bits above bit 2 (such as exceptions and native performance) keep their stored values.
			int previousMask;
			// If the stored value is missing or not an integer, TryParse fails and the upper bits
			// stay zero. Example: previous 13 (binary 1101) masked with ~7 keeps 8, and combined
			// with a new 2 gives 10.
			if (int.TryParse(GetConfigParamValue("CaptureMask"), out previousMask))
				captureMask |= previousMask & ~7;
			settings["CaptureMask"] = captureMask.ToString();

			settings["PerformanceInstrumentationMyFocusEnabled"] = performanceInstrumentationMyFocusEnabledCheckBox.Checked.ToString();
			settings["PerformanceInstrumentationEnableSelectiveInstrumentation"] = selectiveInstrumentationCheckBox.Checked.ToString();
			// The null-conditional operator stores null when Text is null; otherwise newlines
			// become "<cr>" so the value stays on one line, and a reader must reverse that to
			// restore the list.
			settings["PerformanceInstrumentationIncludeEntries"] = includeEntriesControl.Text?.Replace(Environment.NewLine, "<cr>");
			settings["PerformanceInstrumentationExcludeEntries"] = excludeEntriesControl.Text?.Replace(Environment.NewLine, "<cr>");
			settings["PerformanceInstrumentationMyFocus"] = myFocusTextBox.Text?.Replace(Environment.NewLine, "<cr>");
			settings["PerformanceInstrumentationMySimplify"] = mySimplifyTextBox.Text?.Replace(Environment.NewLine, "<cr>");
			// "0" means the my-focus-type radio button is selected, "1" means any other choice.
			settings["PerformanceInstrumentationMyFocusType"] = performanceMyFocusTypeRadioButton.Checked ? "0" : "1";
			// The memory focus values come from AllocationOptions' saved state rather than from a
			// control on this form.
			settings["MemoryInstrumentationMyFocusEnabled"] = AllocationOptions.SavedEnableFocus.ToString();
			settings["MemoryInstrumentationMyFocus"] = AllocationOptions.SavedFocusText?.ToString()?.Replace(Environment.NewLine, "<cr>");

			settings["HasWsaAsyncSupport"] = hasWsaAsyncSupportCheckBox.Checked.ToString();
			settings["HasIOAsyncSupport"] = hasIoAsyncSupportCheckBox.Checked.ToString();
			settings["OutputDir"] = filterTextBox.Text.ToString();
			settings["RestrictToOneCore"] = restrictToOneCoreCheckBox.Checked.ToString();
			settings["ShowTreeIndentIndication"] = showTreeIndentCheckBox.Checked.ToString();
			// SelectedIndex is -1 when nothing is selected, so "-1" can be stored.
			settings["PresentationNamespaceDisplay"] = namespaceDisplayComboBox.SelectedIndex.ToString();
			try
			{
				// The cast to object makes a null Value throw NullReferenceException from
				// ToString; that exception, or any thrown by Value itself, is swallowed and the
				// Font key keeps whatever it held before.
				settings["Font"] = ((object)fontEditBox.Value).ToString();
			}
			catch
			{
			}

			// Stored as a code: "1" when the quick mode radio is checked, "2" otherwise; the
			// timeline type below uses the same scheme.
			settings["PerformanceType"] = modeQuickRadio.Checked ? "1" : "2";
			settings["PerformanceHotspotTimelineType"] = alignRightRadio.Checked ? "1" : "2";
			settings["PerformanceEnableJITInlining"] = modeSafeCheck.Checked.ToString();
			settings["PerformanceHideTinyMethods"] = lockSizeCheck.Checked.ToString();
			settings["PerformanceShowRecordingOptimizationWarning"] = autoResizeCheck.Checked.ToString();
			// The control value is multiplied by 1000 in decimal before conversion to double, so
			// 2.5 is written as "2500".
			settings["PerformanceThresholdCycles4AvgExecTimeNs"] = Convert.ToDouble(performanceThresholdCyclesNumeric.Value * 1000m).ToString();
			settings["PerformanceThresholdOptimizationWarningPercent"] = Convert.ToDouble(performanceThresholdOptimizationWarningNumeric.Value).ToString();
			settings["PerformanceGetGCEvents"] = performanceGetGcEventsCheckBox.Checked.ToString();
			settings["PerformanceGetJITEvents"] = performanceGetJitEventsCheckBox.Checked.ToString();
			settings["PerformanceGetExceptionStacks"] = autoSaveCheck.Checked.ToString();
			// Unlike the neighbouring flags, this one is stored as "1"/"0" instead of
			// "True"/"False".
			settings["TrackAsyncOperations"] = showLegendCheck.Checked ? "1" : "0";
			settings["PerformanceGetIOAPIs"] = notifyBySoundCheck.Checked.ToString();
			settings["PerformanceGetIOIncludeData"] = notifyByMailCheck.Checked.ToString();
			settings["PerformanceGetIODataLimit"] = maxRunsUpDown.Value.ToString();
			// The performance trigger-stack keys for IO, debug and socket APIs are written as a
			// constant "False" regardless of the form.
			settings["PerformanceGetIOTriggerStacks"] = "False";
			settings["PerformanceGetDebugAPIs"] = notifyOnFailCheck.Checked.ToString();
			settings["PerformanceGetDebugTriggerStacks"] = "False";
			settings["PerformanceGetSocketAPIs"] = performanceGetSocketApisCheckBox.Checked.ToString();
			settings["PerformanceGetSocketsIncludeData"] = performanceGetSocketsIncludeDataCheckBox.Checked.ToString();
			settings["PerformanceGetSocketsDataLimit"] = performanceGetSocketsDataLimitNumeric.Value.ToString();
			settings["PerformanceGetSocketTriggerStacks"] = "False";
			settings["ProfilerInternalSamplingRate"] = bufferUpDown.Value.ToString();
			settings["EnablePerformanceTimeline"] = compressCheck.Checked.ToString();
			settings["PerformanceInternalSnapshotRate"] = performanceInternalSnapshotRateNumeric.Value.ToString();
			settings["PerformanceShowLineLevel"] = flushOnExitCheck.Checked.ToString();
			// Always written as "True"; no control feeds this key.
			settings["PerformanceAutoShowCallContributors"] = true.ToString();

			settings["MemoryGetGCEvents"] = hideTitleCheck.Checked.ToString();
			settings["GetGCRoots"] = exportEscapeCheck.Checked.ToString();
			settings["GetManagedAllocationStacks"] = exportDelimCheck.Checked.ToString();
			settings["GetNativeMemoryTriggerStacks"] = getNativeMemoryTriggerStacksCheckBox.Checked.ToString();
			settings["GetNativeMemoryTriggerStacksLowerLimit"] = getNativeMemoryTriggerStacksLowerLimitNumeric.Value.ToString();
			// Mirrors the memory radio button directly, without the HasMemory check used for the
			// mask bit, so it can be "True" while mask bit 1 is 0.
			settings["GetNativeMemoryAPIs"] = memoryRadio.Checked.ToString();
			settings["GetHeapDetails"] = getHeapDetailsCheckBox.Checked.ToString();
			settings["GetMappedImageDetails"] = getMappedImageDetailsCheckBox.Checked.ToString();
			settings["IncludeFrameworkMethods"] = AllocationOptions.SavedIncludeFrameworkMethods.ToString();
			settings["MemoryInstrumentationMyFocusEnabled"] = AllocationOptions.SavedEnableFocus.ToString();
			settings["MemoryInstrumentationMyFocus"] = AllocationOptions.SavedFocusText?.ToString();
			settings["GetManagedObjectInstances"] = getManagedObjectInstancesCheckBox.Checked.ToString();
			settings["GetGdi32APIs"] = exportFooterCheck.Checked.ToString();
			settings["EnableDisposeTracking"] = enableDisposeTrackingCheckBox.Checked.ToString();
			settings["MemoryGetIOAPIs"] = memoryGetIoApisCheckBox.Checked.ToString();
			settings["MemoryGetSocketAPIs"] = fontAntiAliasCheck.Checked.ToString();
			settings["MemoryGetDebugAPIs"] = memoryGetDebugApisCheckBox.Checked.ToString();
			settings["MemoryGetDebugTriggerStacks"] = boldCheck.Checked.ToString();
			settings["MemoryGetIOIncludeData"] = memoryGetIoIncludeDataCheckBox.Checked.ToString();
			settings["MemoryGetIODataLimit"] = memoryGetIoDataLimitNumeric.Value.ToString();
			settings["MemoryGetIOTriggerStacks"] = memoryGetIoTriggerStacksCheckBox.Checked.ToString();
			settings["MemoryGetSocketsIncludeData"] = memoryGetSocketsIncludeDataCheckBox.Checked.ToString();
			settings["MemoryGetSocketsDataLimit"] = fontSizeUpDown.Value.ToString();
			settings["MemoryGetSocketTriggerStacks"] = italicCheck.Checked.ToString();
			settings["EnableMaxRootPathDepthLimit"] = enableMaxRootPathDepthLimitCheckBox.Checked.ToString();
			// Stored even when the depth limit checkbox is off; the enable flag and the number are
			// separate keys.
			settings["MaxRootPathDepthLimit"] = exportRowsUpDown.Value.ToString();

			// Capture keys without a Performance or Memory prefix start here; each API group has
			// an enable flag, optional data inclusion with a numeric limit, and a trigger-stack
			// flag.
			settings["GetGCEvents"] = captureSqlCheck.Checked.ToString();
			settings["GetGCDetails"] = getGcDetailsCheckBox.Checked.ToString();
			settings["GetGCEventsTriggerStacks"] = getGcEventsTriggerStacksCheckBox.Checked.ToString();
			settings["GetThreadEvents"] = captureFileCheck.Checked.ToString();
			settings["GetThreadEventsTriggerStacks"] = captureHttpCheck.Checked.ToString();
			settings["GetModuleLoadAPIs"] = getModuleLoadApisCheckBox.Checked.ToString();
			settings["LoadSymbolsOnModuleLoad"] = loadSymbolsOnModuleLoadCheckBox.Checked.ToString();
			settings["GetModuleLoadTriggerStacks"] = getModuleLoadTriggerStacksCheckBox.Checked.ToString();
			settings["GetIOAPIs"] = exportXmlCheck.Checked.ToString();
			settings["GetIOIncludeData"] = getIoIncludeDataCheckBox.Checked.ToString();
			settings["GetIODataLimit"] = getIoDataLimitNumeric.Value.ToString();
			settings["GetIOTriggerStacks"] = exportCsvCheck.Checked.ToString();
			settings["GetSocketAPIs"] = getSocketApisCheckBox.Checked.ToString();
			settings["GetSocketsIncludeData"] = alertOnSlowCheck.Checked.ToString();
			settings["GetSocketsDataLimit"] = getSocketsDataLimitNumeric.Value.ToString();
			settings["GetSocketTriggerStacks"] = colorRowsCheck.Checked.ToString();
			settings["GetRegistryAPIs"] = alertOnLeakCheck.Checked.ToString();
			settings["GetRegistryIncludeData"] = getRegistryIncludeDataCheckBox.Checked.ToString();
			settings["GetRegistryDataLimit"] = getRegistryDataLimitNumeric.Value.ToString();
			settings["GetRegistryTriggerStacks"] = alertOnErrorCheck.Checked.ToString();
			settings["GetDebugAPIs"] = exportJsonCheck.Checked.ToString();
			settings["GetDebugTriggerStacks"] = getDebugTriggerStacksCheckBox.Checked.ToString();
			settings["GetWindowAPIs"] = getWindowApisCheckBox.Checked.ToString();
			settings["GetWindowTriggerStacks"] = getWindowTriggerStacksCheckBox.Checked.ToString();
			settings["GetNativeExceptionEvents"] = compactViewCheck.Checked.ToString();
			settings["GetNativeExceptionTriggerStacks"] = autoScrollCheck.Checked.ToString();
			settings["GetLockAPIs"] = getLockApisCheckBox.Checked.ToString();
			settings["GetLockTriggerStacks"] = getLockTriggerStacksCheckBox.Checked.ToString();
			// The lower limit is the NumericUpDown value as a decimal string, so fractional values
			// keep their decimals.
			settings["GetLockDurationLowerLimit"] = getLockDurationLowerLimitNumeric.Value.ToString();
			settings["GetJITEvents"] = getJitEventsCheckBox.Checked.ToString();
			settings["GetJITEventsTriggerStacks"] = getJitEventsTriggerStacksCheckBox.Checked.ToString();

			settings["UseProxyServer"] = topmostCheck.Checked.ToString();
			// Proxy and symbol text values are stored as-is, with no "<cr>" replacement.
			settings["ProxyServer"] = intervalTextBox.Text;
			settings["SymbolsAdditionalLocations"] = pathTextBox.Text;
			settings["SymbolsCachePath"] = nameTextBox.Text;
			settings["SymbolsUseMSServer"] = enableLoggingCheck.Checked.ToString();
			settings["DebugHelpDllPath"] = debugHelpDllPathTextBox.Text;
			settings["UsePureDebugHelp"] = autoStartCheck.Checked.ToString();
			// The combo box's selected index is stored as the value, so the meaning depends on the
			// order of its items; "-1" is stored when nothing is selected.
			settings["ProfilerIncludeNativeFunctions"] = languageCombo.SelectedIndex.ToString();

			// Persisting happens only here, so any key assigned after this call would not reach
			// the saved location.
			SaveSettings(location);
		}
	}
}
