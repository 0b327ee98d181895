using System;
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// The CPU and waiting times of a profile under the names the analyzer's views read, and the
    /// callers of a caller (the levels of the callers tree).
    /// </summary>
    public partial class MethodProfile : IEquatable<MethodProfile>
    {
        /// <summary>The profiles of the methods that called this caller, by thread and method; null while none.</summary>
        public HashtableEx<ThreadMethod, MethodProfile> Parents;

        public long TotalCPUTime
        {
            get { return CPUTotalTime; }
            set { CPUTotalTime = value; }
        }

        public long OwnCPUTime
        {
            get { return CPUTime; }
            set { CPUTime = value; }
        }

        public long OwnWaitingTime
        {
            get { return OwnTime_Value - CPUTime; }
        }

        public long TotalWaitingTime
        {
            get { return MethodTime_Value - CPUTotalTime; }
        }

        public void Add(MethodProfile other)
        {
            Add(other, true);
        }

        public bool Equals(MethodProfile other)
        {
            return ReferenceEquals(this, other);
        }
    }
}
