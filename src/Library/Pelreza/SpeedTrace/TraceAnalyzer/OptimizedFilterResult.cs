/*
 * Holds call counts and summed times measured with and without an optimized profiling filter,
 * together with the filter entries and function names, and derives the savings from those fields.
 */
using System.Collections.Generic;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public class OptimizedFilterResult
    {
        /// <summary>
        /// With 1000 calls without the filter and 400 with it, this gives 600.
        /// </summary>
        public long ReducedCalls
        {
            get
            {
                return CallsWithoutFilter - CallsWithFilter;
            }
        }
        public long ReducedOverhead
        {
            get
            {
                // For example, 600 calls at 20 overhead cycles each is 12000.
                return ReducedCalls * OverheadCycles;
            }
        }
        public long LostTimeCoverage
        {
            get
            {
                return SumTimeWithoutFilter - SumTimeWithFilter;
            }
        }
        public double OptimizationRatio
        {
            get
            {
                // For example, 600 / 1000 = 0.6; when CallsWithoutFilter is 0, the double division
                // gives NaN or infinity.
                return (double)ReducedCalls / (double)CallsWithoutFilter;
            }
        }
        public long CallsWithFilter;
        public long CallsWithoutFilter;
        public long SumTimeWithFilter;
        public long SumTimeWithoutFilter;
        public long OverheadCycles;
        public long CpuFrequency;

        public List<ProfileFilterEntry> OptimizedFilter;
        private List<string> mFunctionsToTrace = null;
        public List<string> FunctionsToTrace
        {
            get
            {
                return mFunctionsToTrace;
            }
            set
            {
                mFunctionsToTrace = value;
            }
        }
    }
}
