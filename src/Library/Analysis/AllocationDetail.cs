/*
 * Holds the address and size of one allocation, filled in by TypeStatistics when a record lists
 * per-allocation details.
 */
namespace Analysis
{
    internal sealed class AllocationDetail
    {
        ulong address;
        int size;

        public AllocationDetail() { }

        public ulong Address { get { return address; } set { address = value; } }
        public int Size { get { return size; } set { size = value; } }
    }
}
