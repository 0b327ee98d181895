using System;

/// <summary>Start of the Trace Analyzer: hands the command line to 044's MainClass.Main.</summary>
internal static class TraceAnalyzerStart
{
    [STAThread]
    private static int Main(string[] args)
    {
        return Pelreza.SpeedTrace.TraceAnalyzer.MainClass.Main(args);
    }
}
