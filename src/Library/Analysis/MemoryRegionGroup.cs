/*
 * Combines several MemoryRegion2 entries into one summary row. Each Merge call records the region,
 * adds its sizes and share count, and ORs its protection, state and type masks, so the formatted
 * strings list every flag seen. Heap, ClrHeap, ThreadInfo and AllocationBase take the last
 * non-null or nonzero value merged, while Category keeps the first non-empty one.
 */
using System;
using System.Collections.Generic;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis

{

    internal sealed class MemoryRegionGroup : IMemoryRegionInfo
	{
		/// <summary>
		/// A group has no single start address, so this is always 0. AllocationBase holds the last
		/// nonzero base merged instead.
		/// </summary>
		public ulong BaseAddress { get { return 0; } }

		public ulong AllocationBase { get; private set; }

		public string AllocationBase_string { get { return AllocationBase.ToString("X8"); } }

		public Int64 RegionSize { get; private set; }

		public Int64 PrivateSize { get; private set; }

		public Int32 Protect { get; private set; }
		public string Protect_string { get { return MemoryRegion2.FormatProtect(Protect); } }

		public Int32 AllocationProtect { get; private set; }
		public string AllocationProtect_string { get { return MemoryRegion2.FormatProtect(AllocationProtect); } }

		public Int32 State { get; private set; }
		public string State_string { get { return MemoryRegion2.FormatState(State); } }

		public Int32 Type { get; private set; }
		public string Type_string { get { return MemoryRegion2.FormatType(Type); } }

		public bool IsImageType { get; private set; }
		public bool IsMappedFileType { get; private set; }

		public Int32 IsShared { get; private set; }
		public Int32 ShareCount { get; private set; }

		public string FullPath { get; private set; }

		internal HeapSegment Heap { get; private set; }

		internal ThreadInfo ThreadInfo { get; private set; }

		public readonly List<MemoryRegion2> regions = new List<MemoryRegion2>();

		internal string Category { get; private set; }

		public void Merge(MemoryRegion2 region)
		{
			regions.Add(region);
		   
			if (region.AllocationBase != 0)
			{
				AllocationBase = region.AllocationBase;
			}
			if (region.Heap != null) { Heap = region.Heap; }

			if (region.ClrHeap != null) { ClrHeap = region.ClrHeap; }
			if (region.ThreadInfo != null) { ThreadInfo = region.ThreadInfo; }
			if (region.Category != null)
			{
				if (string.IsNullOrEmpty(Category))
				{
					Category = region.Category;
				}
			}
			RegionSize += region.RegionSize;
			// OR keeps the union of the flags: merging 0x02 and 0x04 gives 0x06, which formats as
			// "ReadOnly ReadWrite".
			Protect |= region.Protect;
			State |= region.State;
			Type |= region.Type;
			AllocationProtect |= region.AllocationProtect;

			IsShared |= region.IsShared;
			ShareCount += region.ShareCount;

			IsImageType |= region.IsImageType;
			IsMappedFileType |= region.IsMappedFileType;

			PrivateSize += region.PrivateSize;
			// Paths are joined with a space, and a path is skipped when it is already a substring
			// of the current text, so merging "a.dll" twice keeps one copy.
			if (string.IsNullOrEmpty(FullPath))
			{
				FullPath = region.FullPath;
			}
			else
			{
				if(region.FullPath != null)
				{
					if(FullPath.Contains(region.FullPath)==false)
					{
						FullPath += " " + region.FullPath;
					}
				}
			}

		}
		internal ModuleRange ClrHeap { get; private set; }
	}
}
