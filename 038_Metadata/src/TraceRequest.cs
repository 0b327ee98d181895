/*
 * Carries the inputs of one trace-processing run: TraceTimingReport.PrepareContext copies them
 * into a TraceContext, and ProcessTrace passes them on to TraceContext.Process.
 */
using System;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Metadata
{
    public class TraceRequest
    {
        /// <summary>
        /// Prepended by plain string concatenation to the event file names, so it must end with any
        /// path separator it needs.
        /// </summary>
        public string OutputPrefix;

        public bool AllowRecording;

        public bool UseMemoryFilter;

        public long TraceFrom;

        /// <summary>
        /// Used as the upper bound only when VirtualEntries is set and this value is below its
        /// Count; otherwise the bound becomes Int64.MaxValue.
        /// </summary>
        public long TraceTill;

        public VirtualTraceEntryList VirtualEntries;

        public LoadProgressHandler Options;

        public CancelCheck Progress;

        public EventHandler<ProgressEventArgs> ProgressChanged;

        public EventHandler<StatusEventArgs> StatusChanged;

        private ProfileTrace traceProfileInfo;

        /// <summary>
        /// Each ring buffer position is copied into the context only when greater than zero.
        /// </summary>
        private long ringBufferStartPosition;

        private long ringBufferEndPosition;

        private long ringBufferStopPosition;

        public ProfileTrace TraceProfileInfo
        {
            get
            {
                return traceProfileInfo;
            }
            set
            {
                traceProfileInfo = value;
            }
        }

        public long RingBufferStartPosition
        {
            get
            {
                return ringBufferStartPosition;
            }
            set
            {
                ringBufferStartPosition = value;
            }
        }

        public long RingBufferEndPosition
        {
            get
            {
                return ringBufferEndPosition;
            }
            set
            {
                ringBufferEndPosition = value;
            }
        }

        public long RingBufferStopPosition
        {
            get
            {
                return ringBufferStopPosition;
            }
            set
            {
                ringBufferStopPosition = value;
            }
        }
    }
}
