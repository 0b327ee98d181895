namespace PelrezaInc
{
    /// <summary>Start of the RLM licence host: its entry is the private StartMain.</summary>
    partial class RLMHost
    {
        private static void Main(string[] args)
        {
            StartMain(args);
        }
    }
}
