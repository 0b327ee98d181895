namespace Pelreza.SpeedTrace.Migration.AnnotationV1_0
{
    /// <summary>
    /// The user marks recorded with a trace (AnalyzedData.UserMarks). The analyzer reads and writes
    /// them as a file beside the trace; the trace processing only carries them.
    /// </summary>
    public class Usermarks
    {
    }
}
