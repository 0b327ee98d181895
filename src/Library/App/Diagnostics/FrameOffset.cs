/*
 * Plain mutable record pairing a 64-bit position with an int length.
 */
namespace App.Diagnostics
{
    sealed class FrameOffset
    {
        public ulong Position;
        public int Length;
        
        public FrameOffset() { }
    }
}
