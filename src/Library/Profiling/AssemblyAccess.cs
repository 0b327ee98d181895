// The OverheadCalibrator start (programs/OverheadCalibrator) reads 010's string table, which the
// library holds.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("OverheadCalibrator")]
// Trace Studio's own code (programs/TraceStudio) reads its string table through 010's decoder.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Pelreza.SpeedTrace.SpeedTrace")]
