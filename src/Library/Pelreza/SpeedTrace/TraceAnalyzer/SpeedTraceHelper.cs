namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// The texts that the code keeps encoded in place ("={hash}"). They are hidden texts: this gives
    /// the blank placeholder for each, as the blank string tables do, and decodes nothing.
    /// </summary>
    public static class SpeedTraceHelper
    {
        public static string BlinkBlink(string encoded)
        {
            return string.Empty;
        }
    }
}
