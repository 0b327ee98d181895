/*
 * Holds a duration with invocation and sample counts; the constructor copies its three arguments
 * into public, writable fields.
 */
namespace Analysis
{
    internal sealed class TimingSample
    {
        public double Duration;
        public long Invocations;
        public long Samples;

        public TimingSample(double duration, long invocations, long samples)
        {
            Duration = duration;
            Invocations = invocations;
            Samples = samples;
        }
    }
}
