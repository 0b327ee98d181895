/*
 * Computes the 32-bit FNV-1a hash of a string by XORing each UTF-16 char into the hash and then
 * multiplying by the prime.
 */
namespace App.Options
{
    internal sealed class Fnv1aHash
    {
        internal static uint ComputeHash(string text)
        {
            uint hash = 0;
            // A null string hashes to 0, while an empty string returns the initial offset value
            // unchanged.
            if (text != null)
            {
                hash = (uint)2166136261; //FNV1_32_INIT;
                for (int i = 0; i < text.Length; i++)
                {
                    hash = ((uint)text[i] ^ hash) * (uint)16777619; //FNV_32_PRIME
                }
            }
            return hash;
        }
    }
}
