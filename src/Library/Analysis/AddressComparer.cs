/*
 * Orders address entries by Address alone, ascending, so Position never affects the order;
 * AddressIndex.FindEntry passes it to its binary search.
 */
using System.Collections.Generic;

namespace Analysis
{
    internal sealed class AddressComparer : IComparer<AddressIndex.AddressEntry>
    {
        public int Compare(AddressIndex.AddressEntry x, AddressIndex.AddressEntry y)
        {
            if (x.Address < y.Address)
            {
                return -1;
            }
            if (x.Address > y.Address)
            {
                return 1;
            }
            return 0;
        }
    }
}
