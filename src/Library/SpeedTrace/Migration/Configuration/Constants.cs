namespace SpeedTrace.Migration.Configuration
{
    /// <summary>
    /// Registry key and value names of the settings that SpeedTraceConfiguration reads and writes.
    /// </summary>
    public static class Constants
    {
        public const string RegistryStart = @"SOFTWARE\Classes\Pelreza GmbH\";
        public const string PRODUCT_NAME_AND_VERSION = "%ApplicationHandlingsNamen%";

        public const string INSTALL_PATH = "InstallationPath";
        public const string DATA_ROOT_ = "DataRoot";
        public const string DATA_ROOT_ALLUSERS_ = "AllUsersDataRoot";
        public const string OutputDir_ = "OutputDir";
        public const string ConfigDir_ = "ConfigDir";
        public const string ConfigDir_ALLUSERS_ = "AllUsersConfigDir";
        public const string ProjectDir_ = "ProjectDir";
        public const string SAVE_WORKSPACE_ = "WorkspaceFiles";
        public const string LICENSE_ = "LicenseFile";
        public const string RTA_PATH = "RTAPath";

        public const string TRACE_FILE_FORMAT = "TraceFileFormat";
        public const string TRACE_FILE_FORMAT_FTRACE = "SpeedTrace_#p_#d.dal";

        public const string SHOW_BY_THREAD_CALL_HISTORY_CHART = "ShowByThread";
        public const string SHOW_RECORDING_FILTER_OPTIMIZATION_HINT = "DisplayRecordingFilterOptimizationHint";
        public const string OPTIMIZATION_HINT_THRESHOLD = "DisplayRecordingFilterOptimizationHintThreshold";
        public const string CALL_CHART_BY_THREAD = "ShowCallHistoryChartByThread";
        public const string SIMPLIFY_FILTER = "SimplifyFilter";
        public const string SIMPLIFY_FILTER_ = SIMPLIFY_FILTER;
        public const string APPLY_FILTERS_ON_LOAD = "ApplyFiltersOnLoad";
        public const string SHOW_FUNCTION_NAMESPACE = "ShowNamespaces";
        public const string USE_RICHTEXT = "UseRichTextFormat";
        public const string FULL_ROW_SELECTION = "UseFullRowSelection";
        public const string SHOW_FUNCTION_SIGNATURE = "ShowFunctionSignatures";
        public const string SHOW_FULL_MODULE_PATH = "ShowFullModulePaths";
        public const string IMMEDIATE_EXPAND_ON_SELECT = "MarkDirectChildrenOnSelect";
        public const string PROF_HOTSPOT_FILTER = "ProfileActivateHotspotFilter";
        public const string PROF_SHOW_FILTERED_ANCESTORS = "ProfileShowFilteredAncestors";
        public const string PROFILE_AUTO_CHOOSE_SORT_DIRECTTION = "ProfileFixDataSortDirection";
        public const string AUTO_START_TRACE_AGENT = "AutoStartTraceAgent";
        public const string PROFILE_AUTO_FILTERED_SELF_LEAVE_SHIIFT = "ProfileEnableAutoFSLShift";
        public const string PROFILE_SHOW_GRAPHICS = "ProfileShowGraphics";
        public const string TRACE_ANALYZER_TYPE = "TraceAnalyzerType";
        public const string GROUP_TRACE_ITEMS = "TraceGroupTraceItems";
        public const string SHOW_FUNCTION_ARGUMENTS = "TraceShowFunctionArgumentsReturnValues";
        public const string ALLOW_DATA_SORT = "TraceAllowDataSorting";
        public const string FSL_ENABLE_AUTO_SHIFT_H_ = "TraceEnableAutoFSLShift";
        public const string TRACE_KEEP_FUNCTION_CALL_AS_THRESHOLD = "TraceProcessingCallHistoryThreshold";
        public const string TRACE_TSC_DRIFT_SMOOTH_THRESHOLD = "TraceProcessingTSCDriftThreshold";
        public const string TRACE_OVERHEAD_DRIFT_SMOOTH_THRESHOLD = "TraceProcessingOverheadDriftThreshold";
        public const string CALLER_CALLEE_SHOW_CALLEE_FLAT = "TraceProcessingCallerCalleeDisplayChildrenFlat";
        public const string CALLER_CALLEE_SHOW_CALLEE_OF_RECURSIVE_FLAT = "TraceProcessingCallerCalleeDisplayChildrenOfRecursiveCallsFlat";
        public const string DEAFULTDURATIONUNIT_ = "DefaultDurationUnit";
        public const string HOTSPOT_DEFAULT_THRESHOLD = "HotspotDefaultThreshold";
        public const string MAXIMUM_TIME_DIV_TOTAL_TIME_THRESHOLD = "RecordingFilterTimeDivRuntimeThreshold";
        public const string MAXIMUM_TIME_DIV_SELF_TIME_THRESHOLD = "RecordingFilterTimeThresholdSeconds";
        public const string INTERNAL_ADMIN_BUFFER_SIZE = "InternalAdministationBufferSize";
        public const string TRACE_URI_PROCESSING_STORAGE_DRIVE_FREE_SPACE = "StorageDriveFreeSpaceLimit";
        public const string GENERATION_TYPE = "RecordingFilterGenerationType";
        public const string INCLUSION_EXCLUSION_TYPE = "RecordingFilterInclusionExclusionType";
        public const string AGGREGATION_LEVEL = "AggregationLevel";
        public const string MAXIMUM_RECORDING_ENTRIES = "RecordingFilterMaxNumberOfEntries";
        public const string DEAFULTCLOCK_WALLTIME_ = "DefaultClockWallTime";
        public const string DEAFULTCLOCK_WALLTIME_V_ = "Milliseconds";
        public const string ENBALE_PROFILERERROR_VALIDATION_ = "TraceProcessionEnableProfilerOverheadValidation";
        public const string NEWPROJECTENABLESYSTEMEVENTS = "NewProjectEnableSystemEvents";
        public const string CLOCK_TIME_EVENT_CIV = "TraceProcessionClockTimeEventCIV";
        public const string CLOCK_TIME_NOISE_FILTER_THRESHOLD = "TraceProcessingClockTimeNoiseFilterThreshold";
        public const string DEFAULT_CLOCK_TEMPLATE = "TraceProcessionClockTimeType";
        public const string TRACE_PROCESSING_CHART_CPU_DESC = "TraceProcessingCPUCIV";
        public const string PIE_CHART_COLORS = "PieChartColors";
    }
}
