/*
 * Builds the options form and the string-keyed settings store behind it. The static constructor
 * fills a per-key count table and deletes a marker file. One instance constructor seeds defaults,
 * overlays options.ini and, unless told to skip the UI, wires and synchronizes the form controls.
 * The other adopts a given settings dictionary and derives its application types from capture-mask
 * bits. ReadSettings writes hard-coded defaults into the shared settings dictionary, overlays the
 * file, then normalizes CaptureMask and Font. Equality and lookups go through that dictionary, and
 * cloning copies it along with ApplicationTypes and AllocationOptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Pelreza.Common;
using Pelreza.RuntimeAnalyzer.Forms;

using R = Analysis.ImageResources;

namespace Pelreza.RuntimeAnalyzer
{
    public partial class Options : Form
    {
        /// <summary>
        /// Held per instance; Clone gives the copy its own cloned instance rather than sharing this
        /// one.
        /// </summary>
        private MemoryAllocationOptions AllocationOptions = new MemoryAllocationOptions();

        /// <summary>
        /// Runs once before the type is first used, so the count table and font default exist
        /// before any constructor calls ReadSettings.
        /// </summary>
        static Options()
        {
            // ReadSettings only zeroes the native-memory keys while this flag is false, and it is
            // set here before any instance can exist.
            isInitialized = true;
            DefaultFontText = "[Font: Name=Tomaha, Size=8, Units=3, GdiCharSet=0, GdiVerticalFont=False]";
            countsByName = new Dictionary<string, int>();
            // Each key in a group gets the same count; later assignments overwrite earlier ones
            // for a repeated key.
            foreach (string key in new[]
            {
                "ProfilerIncludeNativeFunctions", "SymbolsUseMSServer", "ProxyServer", "UseProxyServer",
                "RestrictToOneCore", "LoadSymbolsOnModuleLoad", "UsePureDebugHelp", "HasWsaAsyncSupport",
                "HasFileIOAsyncSupport", "OutputDir", "ProfilerDebugPath", "DebugHelpDllPath"
            })
            {
                countsByName[key] = 7;
            }
            foreach (string key in new[]
            {
                "GetJITEvents", "GetNativeExceptionEvents", "GetGCEventsTriggerStacks", "GetLockDurationLowerLimit",
                "GetLockAPIs", "GetWindowTriggerStacks", "GetWindowAPIs", "GetDebugAPIs", "GetRegistryAPIs",
                "GetSocketAPIs", "GetIOAPIs", "GetThreadEventsTriggerStacks", "GetThreadEvents",
                "GetModuleLoadTriggerStacks", "GetJITEventsTriggerStack", "GetIOTriggerStacks",
                "GetSocketTriggerStacks", "GetRegistryTriggerStacks", "GetDebugTriggerStacks",
                "GetNativeExceptionTriggerStacks", "GetSocketsDataLimit", "GetSocketsIncludeData",
                "GetRegistryDataLimit", "GetRegistryIncludeData", "GetIODataLimit", "GetIOIncludeData",
                "GetGCDetails", "GetGCEvents"
            })
            {
                countsByName[key] = 1;
            }
            foreach (string key in new[]
            {
                "ProfilerInternalSamplingRate", "EnablePerformanceTimeline", "ProfilerInternalSnapshotRate"
            })
            {
                countsByName[key] = 5;
            }
            foreach (string key in new[]
            {
                "PerformanceType", "PerformanceInternalSnapshotRate", "PerformanceGetIOAPIs",
                "PerformanceGetSocketAPIs", "PerformanceGetDebugAPIs", "PerformanceGetIOTriggerStacks",
                "PerformanceGetIODataLimit", "PerformanceGetIOIncludeData", "PerformanceGetSocketTriggerStacks",
                "PerformanceGetSocketsDataLimit", "PerformanceGetSocketsIncludeData", "PerformanceGetJITEvents",
                "PerformanceGetExceptionStacks", "PerformanceGetGCEvents", "PerformanceEnableJITInlining",
                "PerformanceHideTinyMethods", "PerformanceInstrumentationMyFocusEnabled",
                "PerformanceInstrumentationEnableSelectiveInstrumentation", "PerformanceInstrumentationIncludeEntries",
                "PerformanceInstrumentationExcludeEntries", "PerformanceInstrumentationMyFocus", "TrackAsyncOperations"
            })
            {
                countsByName[key] = 4;
            }
            foreach (string key in new[]
            {
                "GetHeapDetails", "GetNativeMemoryAPIs", "GetNativeMemoryTriggerStacks",
                "GetNativeMemoryTriggerStacksLowerLimit", "GetGCRoots", "GetManagedObjectInstances",
                "EnableDisposeTracking", "GetGdi32APIs", "GetLockTriggerStacks", "GetManagedAllocationStacks",
                "GetMappedImageDetails", "IncludeFrameworkMethods", "MemoryInstrumentationMyFocusEnabled",
                "MemoryInstrumentationMyFocus", "MemoryGetIOAPIs", "MemoryGetSocketAPIs", "MemoryGetDebugAPIs",
                "MemoryGetIOTriggerStacks", "MemoryGetIODataLimit", "MemoryGetIOIncludeData",
                "MemoryGetSocketTriggerStacks", "MemoryGetSocketsDataLimit", "MemoryGetSocketsIncludeData",
                "MemoryEnableJITInlining", "MemoryGetGCEvents", "MemoryGetDebugTriggerStacks"
            })
            {
                countsByName[key] = 2;
            }
            // These single assignments come after the groups and win. GetGCEvents is first set to
            // 1 by the second group and ends up as 3 here.
            countsByName["GetModuleLoadAPIs"] = 5;
            countsByName["GetGCEvents"] = 3;

            // The marker is removed at type initialization, so the instance constructor's
            // File.Exists check only sees a file created after that. Any deletion error is
            // swallowed.
            string logIndicatorPath = LogIndicatorPath;
            try
            {
                File.Delete(logIndicatorPath);
            }
            catch
            {
            }
        }

        public Options(ApplicationTypes applicationTypes = ApplicationTypes.None, bool withoutUi = false)
        {
            // ReadSettings writes into the settings field itself rather than into a fresh
            // dictionary, so the field must be non-null before that call.
            settings = new Dictionary<string, string>();
            // All four flags are set true before ReadSettings so that ApplyCaptureMask clears no
            // bits from a stored CaptureMask during the initial load.
            HasSystemEvents = true;
            HasExceptions = true;
            HasMemory = true;
            HasPerformance = true;
            settings = ReadSettings(OptionsFile);
            // In the UI-less mode InitializeComponent is skipped, so no control member may be
            // touched; the early return after ApplyApplicationTypes guarantees that.
            if (!withoutUi)
            {
                InitializeComponent();
                showNamesCheck.CheckedChanged += LoggingCheckedChanged;
                refreshButton.Click += OpenLogFolder;
                excludeEntriesControl.SearchImage = includeEntriesControl.SearchImage = R.Search;
                excludeEntriesControl.DeleteImage = includeEntriesControl.DeleteImage = R.DeleteIcon1;
            }

            ApplyApplicationTypes(applicationTypes, true);
            if (withoutUi)
            {
                return;
            }
            // HandleFormLoad runs when the form is first shown, after OnLoad has refreshed the
            // views and path.
            Load += HandleFormLoad;
            fontEditBox.TypeEditor = new FontEditor();
            fontEditBox.Value = DefaultFontText;
            string pathToDbgHelp = "dbghelp.dll";
            // The check is made against the process working directory, so the text box is filled
            // only when the DLL sits there.
            if (File.Exists(pathToDbgHelp))
            {
                debugHelpDllPathTextBox.Text = pathToDbgHelp;
            }
            RefreshPath();
            // Each handler is called once with null arguments to bring control enabled states in
            // line with the freshly loaded values before the user interacts.
            OnGroupToggled(null, null);
            OnGroupTargetToggled(null, null);
            OnParentToggled(null, null);
            UpdateCaptureControlsEnabled(null, null);
            SyncNativeFunctionsEnabled(null, null);
            UpdateStackOptionsEnabled(null, null);
            UpdateNumericEnabledIfBothChecked(null, null);
            UpdateSecondaryNumericEnabled(null, null);
            SyncMemoryOptionEnabled(null, null);
            UpdateTreeLabelState(null, null);
            UpdateSocketOptionsEnabled(null, null);
            OnNoActionChanged(null, null);
            // The choice follows the ApplicationTypes property as it stands after
            // ApplyApplicationTypes. Any value other than the four listed cases, such as a
            // combination, leaves every radio button unchanged.
            switch (ApplicationTypes)
            {
                case ApplicationTypes.Performance:
                    modeQuickRadio.Checked = true;
                    break;
                case ApplicationTypes.Memory:
                    memoryRadio.Checked = true;
                    break;
                case ApplicationTypes.System:
                    systemEventsRadioButton.Checked = true;
                    break;
                case ApplicationTypes.Exceptions:
                    sortDescRadio.Checked = true;
                    break;
            }
            RefreshViews();
            OnSimpleToggled(null, null);
            OnNestedToggled(null, null);
            OnThresholdToggled(null, null);
            OnNoActionClicked(null, null);
            // Checking this box raises LoggingCheckedChanged, which was wired above, so the
            // handler runs as part of construction.
            if (File.Exists(LogIndicatorPath))
            {
                showNamesCheck.Checked = true;
            }
            if (ApplicationTypes == ApplicationTypes.Memory)
            {
                captureSqlCheck.Enabled = true;
            }
        }

        /// <summary>
        /// Adopts the caller's dictionary without copying it and without loading defaults, so later
        /// changes made by either side are seen by both. Each CaptureMask bit is ORed into
        /// applicationType: 16 adds Exceptions, 8 CrashDump, 4 Performance, 1 System and 2 Memory.
        /// For example, a mask of 5 yields System plus Performance.
        /// </summary>
        public Options(Dictionary<string, string> configSettings)
        {
            settings = configSettings;
            if ((CaptureMask & 16) > 0)
            {
                applicationType |= ApplicationTypes.Exceptions;
            }
            if ((CaptureMask & 8) > 0)
            {
                applicationType |= ApplicationTypes.CrashDump;
            }
            if ((CaptureMask & 4) > 0)
            {
                applicationType |= ApplicationTypes.Performance;
            }
            if ((CaptureMask & 1) > 0)
            {
                applicationType |= ApplicationTypes.System;
            }
            if ((CaptureMask & 2) > 0)
            {
                applicationType |= ApplicationTypes.Memory;
            }
        }

        /// <summary>
        /// Resolved on every access as options.ini directly under PathUtils.BaseDir.
        /// </summary>
        private static string OptionsFile
        {
            get { return Path.Combine(PathUtils.BaseDir, "options.ini"); }
        }

        /// <summary>
        /// The refresh happens before base.OnLoad raises the Load event, so Load handlers see the
        /// updated views and path.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            RefreshViews();
            RefreshPath();
            base.OnLoad(e);
        }

        /// <summary>
        /// Equality depends only on the settings entries. ApplicationTypes and AllocationOptions
        /// are ignored, so two instances with identical settings compare equal even if those
        /// differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Options options))
            {
                return false;
            }
            return DictionariesEqual(settings, options.settings);
        }

        /// <summary>
        /// Reference equality short-circuits, and a null on only one side is unequal. With equal
        /// counts, finding every key of the first dictionary in the second proves the key sets
        /// match, so one pass suffices. String values use the default comparer, which compares
        /// ordinally and case-sensitively.
        /// </summary>
        private static bool DictionariesEqual<TKey, TValue>(
            IDictionary<TKey, TValue> first,
            IDictionary<TKey, TValue> second,
            IEqualityComparer<TValue> valueComparer = null)
        {
            if (first == second)
                return true;
            if (first == null || second == null)
                return false;
            if (first.Count != second.Count)
                return false;

            valueComparer = valueComparer ?? EqualityComparer<TValue>.Default;

            foreach (var kvp in first)
            {
                TValue secondValue;
                if (!second.TryGetValue(kvp.Key, out secondValue))
                    return false;
                if (!valueComparer.Equals(kvp.Value, secondValue))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the stored string boxed as object, or null for an unknown key, so callers cannot
        /// tell a missing key from a stored null.
        /// </summary>
        public object GetValue(string key)
        {
            string result = null;
            if (!settings.TryGetValue(key, out result))
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Defaults are written straight into the settings field, which is also the dictionary
        /// returned, so the caller and this instance share one object. Any key present in the
        /// options file overwrites its default. A failure while reading the file is swallowed and
        /// leaves the defaults in place.
        /// </summary>
        public Dictionary<string, string> ReadSettings(string optionsPath, bool updateFont = true)
        {
            // OutputDir is assigned here from the property and again further down from
            // PathUtils.BaseDir. The later assignment is the one that remains before the file
            // overlay.
            Dictionary<string, string> dictionary = settings;
            dictionary["OutputDir"] = OutputDir;
            string trueText = "True";
            dictionary["RestrictToOneCore"] = "False";
            dictionary["SymbolsUseMSServer"] = "False";
            dictionary["ShowTreeIndentIndication"] = "False";
            dictionary["ProfilerIncludeNativeFunctions"] = "0";
            dictionary["GetLockAPIs"] = "False";
            dictionary["EnableMaxRootPathDepthLimit"] = "False";
            dictionary["MaxRootPathDepthLimit"] = "100";
            dictionary["GetModuleLoadTriggerStacks"] = "False";
            dictionary["GetJITEventsTriggerStacks"] = trueText;
            dictionary["GetIOTriggerStacks"] = trueText;
            dictionary["GetSocketTriggerStacks"] = trueText;
            dictionary["GetRegistryTriggerStacks"] = "False";
            dictionary["GetDebugTriggerStacks"] = trueText;
            dictionary["GetWindowTriggerStacks"] = trueText;
            dictionary["GetNativeMemoryTriggerStacks"] = "False";
            dictionary["GetNativeExceptionTriggerStacks"] = trueText;
            dictionary["GetSocketsDataLimit"] = "4096";
            dictionary["GetSocketsIncludeData"] = trueText;
            dictionary["GetRegistryDataLimit"] = "256";
            dictionary["GetRegistryIncludeData"] = trueText;
            dictionary["GetIODataLimit"] = "256";
            dictionary["GetIOIncludeData"] = trueText;
            dictionary["PerformanceType"] = "1";
            dictionary["PerformanceHotspotTimelineType"] = "1";
            dictionary["PerformanceThresholdCycles4AvgExecTimeNs"] = "10000";
            dictionary["PerformanceThresholdOptimizationWarningPercent"] = "35";
            dictionary["PerformanceHideTinyMethods"] = trueText;
            dictionary["PerformanceShowRecordingOptimizationWarning"] = trueText;
            dictionary["PerformanceEnableJITInlining"] = trueText;
            dictionary["PerformanceGetGCEvents"] = trueText;
            dictionary["PerformanceGetJITEvents"] = trueText;
            dictionary["PerformanceGetExceptionStacks"] = trueText;
            dictionary["PerformanceGetIOAPIs"] = "False";
            dictionary["PerformanceGetSocketAPIs"] = trueText;
            dictionary["PerformanceGetDebugAPIs"] = trueText;
            dictionary["PerformanceGetIOTriggerStacks"] = "False";
            dictionary["PerformanceGetIODataLimit"] = "256";
            dictionary["PerformanceGetIOIncludeData"] = trueText;
            dictionary["PerformanceGetSocketTriggerStacks"] = "False";
            dictionary["PerformanceGetSocketsDataLimit"] = "4096";
            dictionary["PerformanceGetSocketsIncludeData"] = trueText;
            dictionary["PerformanceInstrumentationMyFocusEnabled"] = trueText;
            dictionary["TrackAsyncOperations"] = "False";
            // Called before the file overlay, so instrumentation values stored in the file
            // override the ones written by this call.
            ApplyInstrumentationDefaults();
            dictionary["MemoryInstrumentationMyFocusEnabled"] = "False";
            dictionary["MemoryInstrumentationMyFocus"] = string.Empty;
            dictionary["MemoryEnableJITInlining"] = trueText;
            dictionary["MemoryGetGCEvents"] = trueText;
            dictionary["MemoryGetIOAPIs"] = "False";
            dictionary["MemoryGetSocketAPIs"] = trueText;
            dictionary["MemoryGetDebugAPIs"] = trueText;
            dictionary["MemoryGetIOTriggerStacks"] = "False";
            dictionary["MemoryGetSocketTriggerStacks"] = "False";
            dictionary["MemoryGetDebugTriggerStacks"] = "False";
            dictionary["MemoryGetIODataLimit"] = "256";
            dictionary["MemoryGetIOIncludeData"] = trueText;
            dictionary["MemoryGetSocketsDataLimit"] = "4096";
            dictionary["MemoryGetSocketsIncludeData"] = trueText;
            dictionary["GetModuleLoadAPIs"] = trueText;
            dictionary["GetJITEvents"] = trueText;
            dictionary["GetIOAPIs"] = trueText;
            dictionary["GetSocketAPIs"] = trueText;
            dictionary["GetRegistryAPIs"] = trueText;
            dictionary["GetDebugAPIs"] = trueText;
            dictionary["GetWindowAPIs"] = trueText;
            dictionary["GetNativeMemoryAPIs"] = "False";
            dictionary["GetNativeExceptionEvents"] = "False";
            dictionary["GetGCEvents"] = trueText;
            dictionary["GetGCEventsTriggerStacks"] = trueText;
            dictionary["GetGCDetails"] = "False";
            dictionary["GetHeapDetails"] = trueText;
            dictionary["GetGCRoots"] = trueText;
            dictionary["GetManagedObjectInstances"] = "False";
            dictionary["GetGdi32APIs"] = "False";
            dictionary["EnableDisposeTracking"] = trueText;
            dictionary["SymbolsAdditionalLocations"] = "";
            dictionary["SymbolsCachePath"] = Path.Combine(PathUtils.BaseDir, "symbols");
            dictionary["DebugHelpDllPath"] = "";
            dictionary["OutputDir"] = PathUtils.BaseDir;
            dictionary["ProfilerInternalSamplingRate"] = "10";
            dictionary["EnablePerformanceTimeline"] = trueText;
            dictionary["PerformanceInternalSnapshotRate"] = "100";
            dictionary["PerformanceProfilerFileFormat"] = "2";
            dictionary["GetNativeMemoryTriggerStacksLowerLimit"] = "512";
            dictionary["UsePureDebugHelp"] = trueText;
            dictionary["LoadSymbolsOnModuleLoad"] = trueText;
            dictionary["GetThreadEvents"] = trueText;
            dictionary["GetThreadEventsTriggerStacks"] = trueText;
            dictionary["UseProxyServer"] = "False";
            dictionary["ProxyServer"] = "";
            dictionary["GetLockDurationLowerLimit"] = "10";
            dictionary["PerformanceAutoShowCallContributors"] = trueText;
            if (updateFont)
            {
                dictionary["Font"] = DefaultFontText;
            }
            dictionary["GetLockTriggerStacks"] = "False";
            dictionary["GetManagedAllocationStacks"] = trueText;
            dictionary["GetMappedImageDetails"] = trueText;
            dictionary["IncludeFrameworkMethods"] = "False";
            try
            {
                Dictionary<string, string> optionsDictionary = ReadOptionsDictionaryStatic(optionsPath);
                foreach (string key in optionsDictionary.Keys)
                {
                    bool copyFromFile;
                    // With updateFont false, a Font entry from the file is ignored and any
                    // existing Font entry is left as it was.
                    if (key == "Font")
                    {
                        copyFromFile = updateFont;
                    }
                    else
                    {
                        copyFromFile = true;
                    }
                    if (copyFromFile)
                    {
                        string fileValue = optionsDictionary[key];
                        dictionary[key] = fileValue;
                    }
                }
            }
            catch
            {
            }
            if (!isInitialized)
            {
                dictionary["GetNativeMemoryAPIs"] = "False";
                dictionary["GetNativeMemoryTriggerStacks"] = "False";
                dictionary["GetNativeMemoryTriggerStacksLowerLimit"] = "0";
            }
            try
            {
                // Runs after the file overlay so a stored CaptureMask is normalized. A non-numeric
                // value makes int.Parse throw, which is swallowed here, leaving the raw text in
                // the dictionary.
                ApplyCaptureMask(dictionary);
            }
            catch
            {
            }
            if (updateFont)
            {
                try
                {
                    // An empty m_strFont resets Font to the default. A value that ParseFont
                    // accepts then replaces it. Any exception during this falls back to the
                    // default font text.
                    if (m_strFont == string.Empty)
                    {
                        dictionary["Font"] = DefaultFontText;
                    }
                    if (ParseFont(m_strFont) != null)
                    {
                        dictionary["Font"] = m_strFont;
                    }
                }
                catch
                {
                    try
                    {
                        dictionary["Font"] = DefaultFontText;
                    }
                    catch
                    {
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Writes into the settings field rather than a passed dictionary. true.ToString() yields
        /// "True", matching the literal used for other boolean defaults.
        /// </summary>
        internal void ApplyInstrumentationDefaults()
        {
            settings["PerformanceInstrumentationMySimplify"] = "System.*;Microsoft.*;Infragistics.*;DevExpress.*;Oracle.*";
            settings["PerformanceInstrumentationMyFocus"] = string.Empty;
            settings["PerformanceInstrumentationMyFocusEnabled"] = true.ToString();
            settings["PerformanceInstrumentationEnableSelectiveInstrumentation"] = false.ToString();
            settings["PerformanceInstrumentationIncludeEntries"] = string.Empty;
            settings["PerformanceInstrumentationExcludeEntries"] = string.Empty;
        }

        /// <summary>
        /// The new instance first loads defaults and the options file in its own constructor. Every
        /// key of this instance then overwrites the copy's value, so only keys missing here keep
        /// the copy's file-derived values. ApplicationTypes is assigned after construction, and
        /// AllocationOptions is cloned so the two instances do not share it.
        /// </summary>
        internal Options Clone(bool withUi = true)
        {
            Options options = new Options(applicationType, !withUi);
            foreach (string key in settings.Keys)
            {
                options.settings[key] = settings[key];
            }
            options.ApplicationTypes = ApplicationTypes;
            options.AllocationOptions = AllocationOptions.Clone();
            return options;
        }

        /// <summary>
        /// Hides the form and does not call the base method, so Closing handlers are not raised;
        /// e.Cancel is left as it is.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Only the Performance (4), System (1) and Memory (2) bits are masked by the Has flags;
        /// bits 8 and 16 pass through untouched. Example: a stored "6" with HasMemory false becomes
        /// 4. A stored "2" with HasMemory false drops to 0, and the zero fallback then sets 4 and 1
        /// when HasPerformance and HasSystemEvents are true, writing "5".
        /// </summary>
        private void ApplyCaptureMask(Dictionary<string, string> dictionary)
        {
            if (!dictionary.ContainsKey("CaptureMask"))
            {
                return;
            }
            int captureMask = int.Parse(dictionary["CaptureMask"]);
            if (!HasPerformance)
            {
                captureMask &= ~4;
            }
            if (!HasSystemEvents)
            {
                captureMask &= ~1;
            }
            if (!HasMemory)
            {
                captureMask &= ~2;
            }
            // The fallback only runs when the result is exactly zero, so a mask holding just bit 8
            // or 16 is kept as is.
            if (captureMask == 0)
            {
                if (HasPerformance)
                {
                    captureMask |= 4;
                }
                if (HasSystemEvents)
                {
                    captureMask |= 1;
                }
                if (HasMemory)
                {
                    captureMask |= 2;
                }
            }
            dictionary["CaptureMask"] = captureMask.ToString();
        }
    }
}
