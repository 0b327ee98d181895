/*
 * Carries drift figures, in cycles and nanoseconds, to an event handler, which answers by setting
 * TscEventResult.
 */
using System;

namespace Pelreza.SpeedTrace.TraceProcessing
{
	public class TscEventArgs:EventArgs
	{
        public enum TscEventResultType
        {
            Ignore,
            IgnoreAll,
            Cancel
        }
        public long Position;
        public long NumberOfHits;
        public double TscDriftInCycles;
        public double TscDriftInNanoseconds;
        public double MaxDrift;

        /// <summary>
        /// Defaults to Ignore, the enum's first value, until a handler sets it.
        /// </summary>
        public TscEventResultType TscEventResult;
    }
}
