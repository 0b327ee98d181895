using System.IO;

namespace App
{
    /// <summary>
    /// The studio's name for the decoder of the product's protected resources, which the first
    /// commit holds as Profiling.ResourceDecoder (same layout, same seed).
    /// </summary>
    internal static class Decompressor
    {
        internal static byte[] Decompress(long seed, Stream stream)
        {
            return Profiling.ResourceDecoder.DecodeWithFallback(seed, stream);
        }
    }
}
