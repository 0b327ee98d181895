/*
 * Describes a memory span by start address and byte size, with setters open only within the
 * assembly.
 */
namespace Analysis
{
    internal sealed class MemoryRegion
    {
        private ulong from;
        private ulong size;

        public MemoryRegion() { }

        public ulong From
        {
            get => from;
            internal set => from = value;
        }

        public ulong Size
        {
            get => size;
            internal set => size = value;
        }

        public override string ToString()
        {
            // Prints start and end as hex padded to at least eight digits, and the size in 64 KB
            // units, so a Size of 131072 prints as 2.00.
            return From.ToString("x8") + "-" + (From + Size).ToString("x8") + ", Size:" + (Size / 1024.0 / 64.0).ToString("N2") + " *64KB";
        }
    }
}
