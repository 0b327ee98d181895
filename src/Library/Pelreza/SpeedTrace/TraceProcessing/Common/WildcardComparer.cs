namespace Pelreza.SpeedTrace.TraceProcessing.Common
{
    /// <summary>
    /// The wildcards of a precompiled call stack search (TraceProfileInfo.IsPrecompilable): ids no
    /// method can have.
    /// </summary>
    public static class WildcardComparer
    {
        public const uint STAR = 0xFFFFFFFD;
        public const uint QUESTIONMARK = 0xFFFFFFFC;
    }
}
