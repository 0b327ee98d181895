// The OverheadCalibrator start (programs/OverheadCalibrator) reads 010's string table, which the
// library holds.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("OverheadCalibrator")]
