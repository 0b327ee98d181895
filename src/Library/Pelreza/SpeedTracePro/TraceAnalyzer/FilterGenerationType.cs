namespace Pelreza.SpeedTracePro.TraceAnalyzer
{
    /// <summary>The value by which the options dialog ranks the methods of a generated recording filter.</summary>
    public enum FilterGenerationType
    {
        SumOwnTime,
        SumTotalTime,
        AvgOwnTime,
        AvgTotalTime,
    }

    /// <summary>Whether a generated recording filter lists the methods to record, those to leave out, or chooses itself.</summary>
    public enum FilterInclusionExclusionType
    {
        Inclusion,
        Exclusion,
        Auto,
    }
}
