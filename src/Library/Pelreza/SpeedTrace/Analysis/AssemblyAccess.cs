// The tests reach the Analysis API's loader behind its licence check (TraceProcessorX and the
// classes it fills are internal).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SpeedTrace.Tests")]
