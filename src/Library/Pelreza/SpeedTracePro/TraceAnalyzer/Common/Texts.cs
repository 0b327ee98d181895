namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
    /// <summary>
    /// Captions of the apply-filter dialog's origin box for the two views whose captions are not literal in
    /// DlgApplyFilter (written from its calls; worded like the literal ones beside them: "Summary", "Function",
    /// "Call Usage", "Callstacks").
    /// </summary>
    public static class Texts
    {
        public const string c_strApplyFilter_Callees = "Callees";
        public const string c_strApplyFilter_Trace = "Trace";
    }
}
