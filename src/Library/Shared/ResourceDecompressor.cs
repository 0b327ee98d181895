using System.IO;

namespace Shared
{
    /// <summary>
    /// The Analysis API's name for the decoder of the product's protected resources, which the first
    /// commit holds as Profiling.ResourceDecoder (same layout, same seed).
    /// </summary>
    internal static class ResourceDecompressor
    {
        internal static byte[] Decompress(long seed, Stream stream)
        {
            return Profiling.ResourceDecoder.DecodeWithFallback(seed, stream);
        }
    }
}
