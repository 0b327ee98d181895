/*
 * Holds process-wide trace settings and running trace values in static fields exposed through
 * static properties, so every caller reads and writes one shared copy, and creating an instance
 * adds nothing. Every property reads or writes its field directly, with no checks or side effects.
 * The one exception is AnyTraceMessagesEnabled, which has no field and is computed from this class
 * and MethodRegistry.
 */
namespace Shared
{
    internal class TraceState
    {
        private static string traceFilePath = null;
        private static string traceTitle = null;
        /// <summary>
        /// Internal trace messages and auto flush start on, while extended export and paused
        /// profiling start off.
        /// </summary>
        private static bool internalTraceEnabled = true;
        private static bool extendedExportEnabled = false;
        private static bool profilingPaused = false;
        private static bool autoFlushEnabled = true;
        /// <summary>
        /// Stays null until a caller assigns a trace through CurrentTrace.
        /// </summary>
        private static Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput currentTrace = null;
        /// <summary>
        /// Both timestamps start at -1 and MinimumTime starts at long.MaxValue, and only their
        /// setters below change them.
        /// </summary>
        private static long firstTimestamp = -1;
        private static long lastTimestamp = -1;
        private static long minimumTime = long.MaxValue;
        private static string exportTemplate = null;
        public TraceState()
        {
        }
        public static Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput CurrentTrace {
            get { return TraceState.currentTrace; }
            set { TraceState.currentTrace = value; }
        }
        public static string TraceFilePath
        {
            get { return TraceState.traceFilePath; }
            set { TraceState.traceFilePath = value; }
        }
        public static string TraceTitle
        {
            get { return TraceState.traceTitle; }
            set { TraceState.traceTitle = value; }
        }
        public static long FirstTimestamp {
            get { return TraceState.firstTimestamp; }
            set { TraceState.firstTimestamp = value; }
        }
        public static long LastTimestamp
        {
            get { return TraceState.lastTimestamp; }
            set { TraceState.lastTimestamp = value; }
        }
        public static long MinimumTime
        {
            get { return TraceState.minimumTime; }
            set { TraceState.minimumTime = value; }
        }
        public static bool InternalTraceEnabled
        {
            get { return TraceState.internalTraceEnabled; }
            set { TraceState.internalTraceEnabled = value; }
        }
        /// <summary>
        /// True when either MethodRegistry reports user trace messages enabled or internal trace
        /// messages are enabled. It has no setter and is worked out again on every read.
        /// </summary>
        public static bool AnyTraceMessagesEnabled {
            get { return MethodRegistry.UserTraceMessagesEnabled || TraceState.InternalTraceEnabled; }
        }
        public static bool ExtendedExportEnabled
        {
            get { return TraceState.extendedExportEnabled; }
            set { TraceState.extendedExportEnabled = value; }
        }
        public static string ExportTemplate
        {
            get { return TraceState.exportTemplate; }
            set { TraceState.exportTemplate = value; }
        }
        public static bool ProfilingPaused
        {
            get { return TraceState.profilingPaused; }
            set { TraceState.profilingPaused = value; }
        }
        public static bool AutoFlushEnabled
        {
            get { return TraceState.autoFlushEnabled; }
            set { TraceState.autoFlushEnabled = value; }
        }
    }
}
