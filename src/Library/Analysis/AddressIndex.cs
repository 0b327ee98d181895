/*
 * Loads a file of 16-byte records, each a UInt64 position followed by a UInt64 address, sorts them
 * by address, and looks up the entry at or just above a given address. The constructor reads to
 * end of file and then sorts. FindEntry relies on that order for its binary search with
 * AddressComparer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Analysis
{
    internal sealed class AddressIndex
    {
        private readonly string path;

        private readonly List<AddressIndex.AddressEntry> entries = new List<AddressIndex.AddressEntry>();

        public AddressIndex(string path)
        {
            this.path = path;
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 1048576))
            {
                using (BinaryReader binaryReader = new BinaryReader(fileStream))
                {
                    try
                    {
                        // The loop ends only when a read hits end of file, so a trailing record
                        // shorter than 16 bytes is dropped.
                        while (true)
                        {
                            ulong position = binaryReader.ReadUInt64();
                            ulong address = binaryReader.ReadUInt64();
                            // Addresses at or above long.MaxValue are clamped to long.MaxValue so
                            // the unsigned value fits the signed field.
                            this.entries.Add(new AddressIndex.AddressEntry
                            {
                                Address = ((address < 9223372036854775807ul) ? ((long)address) : long.MaxValue),
                                Position = (long)position
                            });
                        }
                    }
                    catch (EndOfStreamException)
                    {
                    }
                }
            }
            this.entries = this.entries.OrderBy((AddressIndex.AddressEntry a) => a.Address).ToList<AddressIndex.AddressEntry>();
        }

        public AddressIndex.AddressEntry FindEntry(long address)
        {
            AddressIndex.AddressEntry key = new AddressIndex.AddressEntry { Address = address };
            int index = this.entries.BinarySearch(key, new AddressComparer());
            if (index >= 0)
            {
                return this.entries[index];
            }
            // With no exact match, the complement gives the first entry above the key: for
            // addresses 100, 200, 300, key 250 gives index 2, the entry at 300. A key of 350 gives
            // index 3, equal to Count, so the last entry is returned. The list must hold at least
            // one entry.
            index = ~index;
            if (index == this.entries.Count)
            {
                return this.entries[index - 1];
            }
            return this.entries[index];
        }

        internal sealed class AddressEntry
        {
            private long address;

            private long position;

            public long Address
            {
                get
                {
                    return this.address;
                }
                set
                {
                    this.address = value;
                }
            }

            public long Position
            {
                get
                {
                    return this.position;
                }
                set
                {
                    this.position = value;
                }
            }
        }
    }
}
