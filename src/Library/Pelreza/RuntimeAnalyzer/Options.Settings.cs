using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Pelreza.RuntimeAnalyzer
{
    /// <summary>
    /// The rest of Options: its settings store read and written as the options file (one "key=value"
    /// line each), the settings that other parts read by name, and the controls filled from the store
    /// again (the reverse of WriteSettings).
    /// </summary>
    public partial class Options
    {
        private static string m_strFont = string.Empty;
        private static string outputDir = string.Empty;

        /// <summary>Where the profiled processes write their data (the last options read or saved).</summary>
        public static string OutputDir
        {
            get { return outputDir; }
            private set { outputDir = value ?? string.Empty; }
        }

        private static string SettingsFilePath => OptionsFile;

        private string PresentationFontName => GetConfigParamValue("Font");

        public bool DoRestrictToOneCore => Flag("RestrictToOneCore", false);

        public bool PerformanceAutoShowCallContributors => Flag("PerformanceAutoShowCallContributors", true);

        public void AddOrReplaceConfigParam(string key, string value)
        {
            settings[key] = value;
        }

        public void SetValue(string key, string value)
        {
            settings[key] = value;
        }

        public string GetConfigParamValue(string key)
        {
            string value;
            return settings.TryGetValue(key, out value) && value != null ? value : string.Empty;
        }

        /// <summary>The functions the optimized recording filter keeps become the functions to instrument.</summary>
        public void AssertPerformanceInstrumentationFunctions(List<string> functions)
        {
            settings["PerformanceInstrumentationIncludeEntries"] = string.Join("<cr>", functions ?? new List<string>());
            settings["PerformanceInstrumentationEnableSelectiveInstrumentation"] = (functions != null && functions.Count > 0).ToString();
            IsDirty = true;
        }

        private bool Flag(string key, bool fallback)
        {
            bool value;
            return bool.TryParse(GetConfigParamValue(key), out value) ? value : fallback;
        }

        private string SettingText(string key, string fallback)
        {
            string value;
            return settings.TryGetValue(key, out value) && value != null ? value : fallback ?? string.Empty;
        }

        private decimal Number(string key, NumericUpDown box)
        {
            decimal value;
            if (!decimal.TryParse(GetConfigParamValue(key), NumberStyles.Number, CultureInfo.InvariantCulture, out value)
                && !decimal.TryParse(GetConfigParamValue(key), out value))
            {
                return box.Value;
            }
            return Math.Max(box.Minimum, Math.Min(box.Maximum, value));
        }

        private int Index(string key, ComboBox box)
        {
            int value;
            return int.TryParse(GetConfigParamValue(key), out value) && value < box.Items.Count ? value : box.SelectedIndex;
        }

        /// <summary>Reads an options file ("key=value" lines; a missing file gives none).</summary>
        private static Dictionary<string, string> ReadOptionsDictionaryStatic(string path)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            if (!File.Exists(path))
            {
                return values;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                {
                    values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1);
                }
            }
            string directory;
            if (values.TryGetValue("OutputDir", out directory) && !string.IsNullOrEmpty(directory))
            {
                OutputDir = directory;
            }
            return values;
        }

        /// <summary>Writes the settings to the options file.</summary>
        private void SaveSettings(string location)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(location)));
            File.WriteAllLines(location, settings.Where(s => s.Value != null).Select(s => s.Key + "=" + s.Value.Replace("\r", string.Empty).Replace("\n", "<cr>")));
            OutputDir = GetConfigParamValue("OutputDir");
            m_strFont = GetConfigParamValue("Font");
            IsDirty = false;
        }

        /// <summary>The output directory box shows the directory of the settings.</summary>
        private void RefreshPath()
        {
            if (filterTextBox != null)
            {
                filterTextBox.Text = string.IsNullOrEmpty(GetConfigParamValue("OutputDir")) ? PathUtils.BaseDir : GetConfigParamValue("OutputDir");
            }
        }

        /// <summary>The licensed capture modes can be chosen; the others are off.</summary>
        private void AdjustPanels()
        {
            systemEventsRadioButton.Enabled = HasSystemEvents;
            memoryRadio.Enabled = HasMemory;
            performanceInstrumentationRadioButton.Enabled = HasPerformance;
        }

        /// <summary>The capture options of the chosen mode are on, the others off.</summary>
        private void AdjustCaptureOptions()
        {
            UpdateCaptureControlsEnabled(null, null);
            SyncMemoryOptionEnabled(null, null);
        }

        /// <summary>Each mode's "edit" link shows where the mode can be used.</summary>
        private void adjustLinkLabel()
        {
            docsLink.Visible = HasPerformance;
            memoryLink.Visible = HasMemory;
            supportLink.Visible = HasSystemEvents;
            helpLink.Visible = HasMemory;
        }

        /// <summary>The controls show the settings (after they were read from a file).</summary>
        private void setupProfilerDefaults()
        {
            if (mainTabs == null)
            {
                return;
            }
            performanceInstrumentationMyFocusEnabledCheckBox.Checked = Flag("PerformanceInstrumentationMyFocusEnabled", performanceInstrumentationMyFocusEnabledCheckBox.Checked);
            selectiveInstrumentationCheckBox.Checked = Flag("PerformanceInstrumentationEnableSelectiveInstrumentation", selectiveInstrumentationCheckBox.Checked);
            includeEntriesControl.Text = SettingText("PerformanceInstrumentationIncludeEntries", includeEntriesControl.Text).Replace("<cr>", Environment.NewLine);
            excludeEntriesControl.Text = SettingText("PerformanceInstrumentationExcludeEntries", excludeEntriesControl.Text).Replace("<cr>", Environment.NewLine);
            myFocusTextBox.Text = SettingText("PerformanceInstrumentationMyFocus", myFocusTextBox.Text).Replace("<cr>", Environment.NewLine);
            mySimplifyTextBox.Text = SettingText("PerformanceInstrumentationMySimplify", mySimplifyTextBox.Text).Replace("<cr>", Environment.NewLine);
            performanceMyFocusTypeRadioButton.Checked = SettingText("PerformanceInstrumentationMyFocusType", performanceMyFocusTypeRadioButton.Checked ? "0" : "1") == "0";
            hasWsaAsyncSupportCheckBox.Checked = Flag("HasWsaAsyncSupport", hasWsaAsyncSupportCheckBox.Checked);
            hasIoAsyncSupportCheckBox.Checked = Flag("HasIOAsyncSupport", hasIoAsyncSupportCheckBox.Checked);
            filterTextBox.Text = SettingText("OutputDir", filterTextBox.Text);
            restrictToOneCoreCheckBox.Checked = Flag("RestrictToOneCore", restrictToOneCoreCheckBox.Checked);
            showTreeIndentCheckBox.Checked = Flag("ShowTreeIndentIndication", showTreeIndentCheckBox.Checked);
            namespaceDisplayComboBox.SelectedIndex = Index("PresentationNamespaceDisplay", namespaceDisplayComboBox);
            modeQuickRadio.Checked = SettingText("PerformanceType", modeQuickRadio.Checked ? "1" : "2") == "1";
            alignRightRadio.Checked = SettingText("PerformanceHotspotTimelineType", alignRightRadio.Checked ? "1" : "2") == "1";
            modeSafeCheck.Checked = Flag("PerformanceEnableJITInlining", modeSafeCheck.Checked);
            lockSizeCheck.Checked = Flag("PerformanceHideTinyMethods", lockSizeCheck.Checked);
            autoResizeCheck.Checked = Flag("PerformanceShowRecordingOptimizationWarning", autoResizeCheck.Checked);
            performanceGetGcEventsCheckBox.Checked = Flag("PerformanceGetGCEvents", performanceGetGcEventsCheckBox.Checked);
            performanceGetJitEventsCheckBox.Checked = Flag("PerformanceGetJITEvents", performanceGetJitEventsCheckBox.Checked);
            autoSaveCheck.Checked = Flag("PerformanceGetExceptionStacks", autoSaveCheck.Checked);
            showLegendCheck.Checked = SettingText("TrackAsyncOperations", showLegendCheck.Checked ? "1" : "0") == "1";
            notifyBySoundCheck.Checked = Flag("PerformanceGetIOAPIs", notifyBySoundCheck.Checked);
            notifyByMailCheck.Checked = Flag("PerformanceGetIOIncludeData", notifyByMailCheck.Checked);
            maxRunsUpDown.Value = Number("PerformanceGetIODataLimit", maxRunsUpDown);
            notifyOnFailCheck.Checked = Flag("PerformanceGetDebugAPIs", notifyOnFailCheck.Checked);
            performanceGetSocketApisCheckBox.Checked = Flag("PerformanceGetSocketAPIs", performanceGetSocketApisCheckBox.Checked);
            performanceGetSocketsIncludeDataCheckBox.Checked = Flag("PerformanceGetSocketsIncludeData", performanceGetSocketsIncludeDataCheckBox.Checked);
            performanceGetSocketsDataLimitNumeric.Value = Number("PerformanceGetSocketsDataLimit", performanceGetSocketsDataLimitNumeric);
            bufferUpDown.Value = Number("ProfilerInternalSamplingRate", bufferUpDown);
            compressCheck.Checked = Flag("EnablePerformanceTimeline", compressCheck.Checked);
            performanceInternalSnapshotRateNumeric.Value = Number("PerformanceInternalSnapshotRate", performanceInternalSnapshotRateNumeric);
            flushOnExitCheck.Checked = Flag("PerformanceShowLineLevel", flushOnExitCheck.Checked);
            hideTitleCheck.Checked = Flag("MemoryGetGCEvents", hideTitleCheck.Checked);
            exportEscapeCheck.Checked = Flag("GetGCRoots", exportEscapeCheck.Checked);
            exportDelimCheck.Checked = Flag("GetManagedAllocationStacks", exportDelimCheck.Checked);
            getNativeMemoryTriggerStacksCheckBox.Checked = Flag("GetNativeMemoryTriggerStacks", getNativeMemoryTriggerStacksCheckBox.Checked);
            getNativeMemoryTriggerStacksLowerLimitNumeric.Value = Number("GetNativeMemoryTriggerStacksLowerLimit", getNativeMemoryTriggerStacksLowerLimitNumeric);
            memoryRadio.Checked = Flag("GetNativeMemoryAPIs", memoryRadio.Checked);
            getHeapDetailsCheckBox.Checked = Flag("GetHeapDetails", getHeapDetailsCheckBox.Checked);
            getMappedImageDetailsCheckBox.Checked = Flag("GetMappedImageDetails", getMappedImageDetailsCheckBox.Checked);
            getManagedObjectInstancesCheckBox.Checked = Flag("GetManagedObjectInstances", getManagedObjectInstancesCheckBox.Checked);
            exportFooterCheck.Checked = Flag("GetGdi32APIs", exportFooterCheck.Checked);
            enableDisposeTrackingCheckBox.Checked = Flag("EnableDisposeTracking", enableDisposeTrackingCheckBox.Checked);
            memoryGetIoApisCheckBox.Checked = Flag("MemoryGetIOAPIs", memoryGetIoApisCheckBox.Checked);
            fontAntiAliasCheck.Checked = Flag("MemoryGetSocketAPIs", fontAntiAliasCheck.Checked);
            memoryGetDebugApisCheckBox.Checked = Flag("MemoryGetDebugAPIs", memoryGetDebugApisCheckBox.Checked);
            boldCheck.Checked = Flag("MemoryGetDebugTriggerStacks", boldCheck.Checked);
            memoryGetIoIncludeDataCheckBox.Checked = Flag("MemoryGetIOIncludeData", memoryGetIoIncludeDataCheckBox.Checked);
            memoryGetIoDataLimitNumeric.Value = Number("MemoryGetIODataLimit", memoryGetIoDataLimitNumeric);
            memoryGetIoTriggerStacksCheckBox.Checked = Flag("MemoryGetIOTriggerStacks", memoryGetIoTriggerStacksCheckBox.Checked);
            memoryGetSocketsIncludeDataCheckBox.Checked = Flag("MemoryGetSocketsIncludeData", memoryGetSocketsIncludeDataCheckBox.Checked);
            fontSizeUpDown.Value = Number("MemoryGetSocketsDataLimit", fontSizeUpDown);
            italicCheck.Checked = Flag("MemoryGetSocketTriggerStacks", italicCheck.Checked);
            enableMaxRootPathDepthLimitCheckBox.Checked = Flag("EnableMaxRootPathDepthLimit", enableMaxRootPathDepthLimitCheckBox.Checked);
            exportRowsUpDown.Value = Number("MaxRootPathDepthLimit", exportRowsUpDown);
            captureSqlCheck.Checked = Flag("GetGCEvents", captureSqlCheck.Checked);
            getGcDetailsCheckBox.Checked = Flag("GetGCDetails", getGcDetailsCheckBox.Checked);
            getGcEventsTriggerStacksCheckBox.Checked = Flag("GetGCEventsTriggerStacks", getGcEventsTriggerStacksCheckBox.Checked);
            captureFileCheck.Checked = Flag("GetThreadEvents", captureFileCheck.Checked);
            captureHttpCheck.Checked = Flag("GetThreadEventsTriggerStacks", captureHttpCheck.Checked);
            getModuleLoadApisCheckBox.Checked = Flag("GetModuleLoadAPIs", getModuleLoadApisCheckBox.Checked);
            loadSymbolsOnModuleLoadCheckBox.Checked = Flag("LoadSymbolsOnModuleLoad", loadSymbolsOnModuleLoadCheckBox.Checked);
            getModuleLoadTriggerStacksCheckBox.Checked = Flag("GetModuleLoadTriggerStacks", getModuleLoadTriggerStacksCheckBox.Checked);
            exportXmlCheck.Checked = Flag("GetIOAPIs", exportXmlCheck.Checked);
            getIoIncludeDataCheckBox.Checked = Flag("GetIOIncludeData", getIoIncludeDataCheckBox.Checked);
            getIoDataLimitNumeric.Value = Number("GetIODataLimit", getIoDataLimitNumeric);
            exportCsvCheck.Checked = Flag("GetIOTriggerStacks", exportCsvCheck.Checked);
            getSocketApisCheckBox.Checked = Flag("GetSocketAPIs", getSocketApisCheckBox.Checked);
            alertOnSlowCheck.Checked = Flag("GetSocketsIncludeData", alertOnSlowCheck.Checked);
            getSocketsDataLimitNumeric.Value = Number("GetSocketsDataLimit", getSocketsDataLimitNumeric);
            colorRowsCheck.Checked = Flag("GetSocketTriggerStacks", colorRowsCheck.Checked);
            alertOnLeakCheck.Checked = Flag("GetRegistryAPIs", alertOnLeakCheck.Checked);
            getRegistryIncludeDataCheckBox.Checked = Flag("GetRegistryIncludeData", getRegistryIncludeDataCheckBox.Checked);
            getRegistryDataLimitNumeric.Value = Number("GetRegistryDataLimit", getRegistryDataLimitNumeric);
            alertOnErrorCheck.Checked = Flag("GetRegistryTriggerStacks", alertOnErrorCheck.Checked);
            exportJsonCheck.Checked = Flag("GetDebugAPIs", exportJsonCheck.Checked);
            getDebugTriggerStacksCheckBox.Checked = Flag("GetDebugTriggerStacks", getDebugTriggerStacksCheckBox.Checked);
            getWindowApisCheckBox.Checked = Flag("GetWindowAPIs", getWindowApisCheckBox.Checked);
            getWindowTriggerStacksCheckBox.Checked = Flag("GetWindowTriggerStacks", getWindowTriggerStacksCheckBox.Checked);
            compactViewCheck.Checked = Flag("GetNativeExceptionEvents", compactViewCheck.Checked);
            autoScrollCheck.Checked = Flag("GetNativeExceptionTriggerStacks", autoScrollCheck.Checked);
            getLockApisCheckBox.Checked = Flag("GetLockAPIs", getLockApisCheckBox.Checked);
            getLockTriggerStacksCheckBox.Checked = Flag("GetLockTriggerStacks", getLockTriggerStacksCheckBox.Checked);
            getLockDurationLowerLimitNumeric.Value = Number("GetLockDurationLowerLimit", getLockDurationLowerLimitNumeric);
            getJitEventsCheckBox.Checked = Flag("GetJITEvents", getJitEventsCheckBox.Checked);
            getJitEventsTriggerStacksCheckBox.Checked = Flag("GetJITEventsTriggerStacks", getJitEventsTriggerStacksCheckBox.Checked);
            topmostCheck.Checked = Flag("UseProxyServer", topmostCheck.Checked);
            intervalTextBox.Text = SettingText("ProxyServer", intervalTextBox.Text);
            pathTextBox.Text = SettingText("SymbolsAdditionalLocations", pathTextBox.Text);
            nameTextBox.Text = SettingText("SymbolsCachePath", nameTextBox.Text);
            enableLoggingCheck.Checked = Flag("SymbolsUseMSServer", enableLoggingCheck.Checked);
            debugHelpDllPathTextBox.Text = SettingText("DebugHelpDllPath", debugHelpDllPathTextBox.Text);
            autoStartCheck.Checked = Flag("UsePureDebugHelp", autoStartCheck.Checked);
            languageCombo.SelectedIndex = Index("ProfilerIncludeNativeFunctions", languageCombo);
            fontEditBox.Value = SettingText("Font", DefaultFontText);
            decimal threshold;
            if (decimal.TryParse(GetConfigParamValue("PerformanceThresholdCycles4AvgExecTimeNs"), out threshold))
            {
                performanceThresholdCyclesNumeric.Value = Math.Max(performanceThresholdCyclesNumeric.Minimum, Math.Min(performanceThresholdCyclesNumeric.Maximum, threshold / 1000m));
            }
            performanceThresholdOptimizationWarningNumeric.Value = Number("PerformanceThresholdOptimizationWarningPercent", performanceThresholdOptimizationWarningNumeric);
            AllocationOptions.SavedIncludeFrameworkMethods = AllocationOptions.IncludeFrameworkMethods = Flag("IncludeFrameworkMethods", false);
            AllocationOptions.SavedEnableFocus = AllocationOptions.EnableFocus = Flag("MemoryInstrumentationMyFocusEnabled", false);
            AllocationOptions.SavedFocusText = AllocationOptions.FocusText = SettingText("MemoryInstrumentationMyFocus", string.Empty).Replace("<cr>", Environment.NewLine);
            RefreshPath();
            RefreshViews();
        }
    }
}
