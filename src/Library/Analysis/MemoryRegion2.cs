/*
 * Describes one memory region of an analyzed process by its raw address, size, protection, state
 * and type values, and turns those values into hex text or readable names for display. The
 * formatters scan each bit of a mask and name every set bit, and the group class reuses them as
 * static helpers. PrivateSize and ShareCount are computed from State, Type and IsShared.
 */
using System;
using System.Collections.Generic;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis
{
    internal sealed class MemoryRegion2 : IMemoryRegionInfo
    {
        public override string ToString()
        {
            // Pads to at least eight uppercase hex digits, so 0x1A prints as 0000001A.
            return BaseAddress.ToString("X8");
        }

		public ulong BaseAddress { get; set; }

		public string BaseAddress_string { get { return BaseAddress.ToString("X8"); } }

		public ulong AllocationBase { get; set; }

		public string AllocationBase_string { get { return AllocationBase.ToString("X8"); } }

		public Int64 RegionSize { get; set; }

		/// <summary>
		/// Reserved regions count as zero, and image or mapped regions count as zero while IsShared
		/// is nonzero. Every other case returns the whole RegionSize.
		/// </summary>
		public Int64 PrivateSize
		{
			get {
				if (IsReserved) return 0;

				if (IsImageType || IsMappedFileType) {

					if (IsShared != 0) return 0;

					return RegionSize;
				}

				return RegionSize;
				
			}
		}

		public Int32 Protect { get; set; }
		public string Protect_string { get { return FormatProtect(Protect); } }

		public Int32 AllocationProtect { get; set; }
		public string AllocationProtect_string { get { return FormatProtect(AllocationProtect); } }

		public Int32 State { get; set; }

		public string State_string { get { return FormatState(State); } }

		public Int32 Type { get; set; }
		public string Type_string { get { return FormatType(Type); } }


		
		public bool IsImageType { get { return ((Type & 0x01000000) > 0); } } // MEM_IMAGE
		public bool IsMappedFileType { get { return (Type & 262144) > 0; } } // MEM_MAPPED

		/// <summary>
		/// Checks only bits 0 to 14 and adds one name per set bit, lowest bit first, joined by
		/// spaces. For example, 0x104 gives "ReadWrite Guard" and 0 gives an empty string.
		/// </summary>
		public static string FormatProtect(int mask)
		{
			List<string> names = new List<string>();

			for (int i = 0; i < 15; i++)
			{
				int bit = 1 << i;
				if ((mask & bit) != 0)
				{
					names.Add(GetProtectName(bit));
				}
			}

			return string.Join(" ",names.ToArray());
		}
		static string GetProtectName(int bit)
		{
			switch (bit)
			{
				case 0x01: return "NoAccess";
				case 0x02: return "ReadOnly";
				case 0x04: return "ReadWrite";
				case 0x08: return "WriteCopy";
				case 0x10: return "Execute";
				case 0x20: return "ExecuteRead";
				case 0x40: return "ExecuteReadWrite";
				case 0x80: return "ExecuteWriteCopy";
				case 0x100: return "Guard";
				case 0x200: return "NoCache";
				case 0x400: return "WriteCombine";
				// A set bit with no known name shows as a question mark and its decimal value, so
				// 0x800 gives "? (2048)".
				default: return string.Format("? ({0})", bit);
			}
		}

		public static string FormatState(int mask)
		{
			List<string> names = new List<string>();

			// At i = 31 the shift gives a negative int, which still tests the top bit of the mask.
			for (int i = 0; i < 32; i++)
			{
				int bit = 1 << i;
				if ((mask & bit) != 0)
				{
					names.Add(GetStateName(bit));
				}
			}
			return string.Join(" ", names.ToArray());
		}
		static string GetStateName(int bit)
		{
			switch (bit)
			{
				case 0x1000: return "Commit";
				case 0x2000: return "Reserve";
				case 0x10000: return "Free";
				default: return string.Format("? ({0})", bit);
			}
		}

		public static string FormatType(int mask)
		{
			List<string> names = new List<string>();

			for (int i = 0; i < 32; i++)
			{
				int bit = 1 << i;
				if ((mask & bit) != 0)
				{
					names.Add(GetTypeName(bit));
				}
			}

			return string.Join(" ", names.ToArray());
		}
		static string GetTypeName(int bit)
		{
			switch (bit)
			{
				case 0x20000: return "Private";
				case 0x40000: return "Mapped";
				case 0x1000000: return "Image";
				default: return string.Format("? ({0})", bit);
			}
		}

		private int shareCount;
		/// <summary>
		/// Reports 0 while IsShared is 0, so a group that sums ShareCount adds nothing for unshared
		/// regions.
		/// </summary>
		public int ShareCount { get { return (IsShared == 0) ? 0 : shareCount; } }
		/// <summary>
		/// This write-only setter stores the raw count that ShareCount returns.
		/// </summary>
		public int _ShareCount { set { shareCount = value; } }

		public int IsShared { get; set; }

		public bool IsReserved { get { return (State & 0x2000) == 0x2000; } }
		public bool IsFree { get { return (State & 0x10000) == 0x10000; } }

		public string FullPath { get; set; }

		internal HeapSegment Heap { get; set; }

		internal ThreadInfo ThreadInfo { get; set; }

		#region  Category
		public string Category { get; set; }
		#endregion

		public ModuleRange ClrHeap { get; set; }
	}
}
