/*
 * Mutable record holding an address range, base address, checksum, kind, depth and offset, which
 * the second constructor sets in one call, plus a list of position-length entries and module and
 * class details that callers assign separately through properties.
 */
using Microsoft.Diagnostics.Runtime;
using System.Collections.Generic;

namespace App.Diagnostics
{
    sealed class MethodFrame
    {
        public int Kind;
        public ulong StartAddress;
        /// <summary>
        /// Starts empty rather than null, so callers can add entries without creating the list
        /// first.
        /// </summary>
        public List<FrameOffset> Offsets = new List<FrameOffset>();
        public ulong EndAddress;
        public ulong BaseAddress;
        public ulong Checksum;
        public int Depth;
        public long Offset;
        int classMetaDataToken;
        ulong moduleLoadAddress;
        string moduleFileName;

        public MethodFrame() { }
        public MethodFrame(int kind, ulong startAddress, ulong endAddress
                                                        , ulong baseAddress, ulong checksum
                                                        , int depth, int offset)
        {
            this.Kind = kind;
            this.StartAddress = startAddress;
            this.EndAddress = endAddress;
            this.BaseAddress = baseAddress;
            this.Checksum = checksum;
            this.Depth = depth;
            // The offset parameter is an int widened into this long field, so this constructor
            // only takes offsets within int range.
            this.Offset = offset;
        }
        public int ClassMetaDataToken { set => classMetaDataToken = value; get => classMetaDataToken; }
        public ulong ModuleLoadAddress { get => moduleLoadAddress; set => moduleLoadAddress = value; }
        public string ModuleFileName { get => moduleFileName; set => moduleFileName = value; }
    }
}
