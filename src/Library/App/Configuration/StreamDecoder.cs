using System.IO;

namespace App.Configuration
{
    /// <summary>
    /// The editor's name for the decoder of the product's protected resources, which the first
    /// commit holds as Profiling.ResourceDecoder (same layout, same seed).
    /// </summary>
    internal static class StreamDecoder
    {
        internal static byte[] Decode(long seed, Stream stream)
        {
            return Profiling.ResourceDecoder.DecodeWithFallback(seed, stream);
        }
    }
}
