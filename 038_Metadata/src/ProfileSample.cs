/*
 * Holds one CPU-time slice produced by ProfileNode: thread, start ticks, duration, marker and
 * trace positions. Conversions to milliseconds, a wall-clock time and a marker name all read the
 * static TraceProfilerInfo, which every instance shares.
 */
namespace Metadata {
  using System;


  public class ProfileSample {
    public uint ThreadId;
    public long StartTicks;
    public double Duration;
    public uint MarkerId;
    public double StartMilliseconds {
      get {
        // Example: ClockFrequency 3,000,000 gives 3000 ticks per millisecond, so StartTicks 6000
        // is 2 ms.
        double tickCold = TraceProfilerInfo.ClockFrequency / 1000; // ticks per millisecond
        double value = StartTicks / tickCold;
        return value;
      }
    }

    public DateTime StartDateTime {
      get {
        // The offset is anchored at midnight of the current local date, not at the trace's own
        // start time.
        DateTime theClock = DateTime.Today;
        return theClock.AddTicks((long)(this.StartMilliseconds * TimeSpan.TicksPerMillisecond));
      }
    }

    public string MarkerName {
      get {
        ProfileTrace trace = TraceProfilerInfo;
        if (trace == null) {
          return null;
        }
        // Returns null when no trace is set or the trace has no symbol table.
        return trace.Symbols?.GetName(this.MarkerId);
      }
    }

    public static int RecordSize { get { return 44; } }

    private static ProfileTrace traceProfilerInfo;
    public static ProfileTrace TraceProfilerInfo { get { return traceProfilerInfo; } set { traceProfilerInfo = value; } }
    private byte rule;
    public byte Rule { get { return rule; } set { rule = value; } }

    /// <summary>
    /// Start begins at long.MaxValue and end at long.MinValue, so any real position is below the
    /// start and above the end.
    /// </summary>
    public long StartPosition = 9223372036854775807;
    public long EndPosition = -9223372036854775808;
    public uint Weight = 1;

    /// <summary>
    /// Copies every instance field. TraceProfilerInfo is static, so the clone shares it.
    /// </summary>
    public ProfileSample Clone() {
      ProfileSample retval = new ProfileSample();

      retval.ThreadId = this.ThreadId;
      retval.MarkerId = this.MarkerId;
      retval.Duration = this.Duration;
      retval.StartTicks = this.StartTicks;
      retval.StartPosition = this.StartPosition;
      retval.EndPosition = this.EndPosition;
      retval.Weight = this.Weight;
      retval.Rule = this.Rule;

      return retval;
    }
  }
}
