using System.IO;

namespace AssemblyCacheTools
{
    /// <summary>
    /// CleanGAC's name for the decoder of the product's protected resources, which the first
    /// commit holds as Profiling.ResourceDecoder (same layout, same seed).
    /// </summary>
    internal static class ResourceInflater
    {
        internal static byte[] Inflate(long seed, Stream stream)
        {
            return Profiling.ResourceDecoder.DecodeWithFallback(seed, stream);
        }
    }
}
