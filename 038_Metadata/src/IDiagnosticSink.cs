namespace Metadata
{
    /// <summary>
    /// Reports warnings and errors against PermissionNode values, attaches notes, hints and fixes
    /// as strings, and records or discards DiagnosticEntry items. The interface itself enforces no
    /// order for Begin, End, Commit and Reset.
    /// </summary>
    public interface IDiagnosticSink
    {
        void ReportWarning(PermissionNode node);
        void ReportError(PermissionNode node);
        void AddNote(string note);
        void AddHint(string hint);
        void AddFix(string fix);
        void Reset();
        void Record(DiagnosticEntry entry);
        void Discard(DiagnosticEntry entry);
        void Commit();
        void Begin();
        void End();
        void ReportAt(DiagnosticLocation location, string message);
        void ReportDirective(PreprocessorDirective directive, string text);
    }
}
