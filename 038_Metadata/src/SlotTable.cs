/*
 * Holds sixteen memory regions indexed by slot and laid out back to back from base 8192. Set
 * starts a slot at the end of the slot before it, so slots must be set in ascending order for the
 * layout to hold.
 */
namespace Metadata
{
	internal sealed class SlotTable
	{
		private readonly MemoryRegion[] slots = new MemoryRegion[16];

		public SlotTable()
		{
		}

		public void Set(SlotIndex slot, int size)
		{
			ref MemoryRegion region = ref slots[(int)slot];
			region = new MemoryRegion(GetDefaultBase(slot), (uint)size);
		}

		public void SetRange(SlotIndex slot, int size, int alignment)
		{
			// The mask rounds up only for power-of-two alignments: size 10, alignment 8 gives
			// (10+7)&~7 = 16.
			alignment--;
			Set(slot, size + alignment & ~alignment);
		}

		public void Assign(SlotIndex slot, MemoryRegion region)
		{
			slots[(int)slot] = region;
		}

		public MemoryRegion Get(SlotIndex slot)
		{
			MemoryRegion region = slots[(int)slot];
			return region;
		}

		public AddressRange GetRange(SlotIndex slot)
		{
			MemoryRegion region = slots[(int)slot];
			// A zero-size region reports offset 0, whatever offset it holds.
			AddressRange range = new AddressRange((region.Size == 0u) ? 0u : region.Offset, region.Size);
			return range;
		}

		public uint GetBase(SlotIndex slot)
		{
			uint offset = slots[(int)slot].Offset;
			return offset;
		}

		public uint GetEnd(SlotIndex slot)
		{
			int index = (int)slot;
			uint end = slots[index].Offset + slots[index].Size;
			return end;
		}

		public int GetSize(SlotIndex slot)
		{
			int size = (int)slots[(int)slot].Size;
			return size;
		}

		private uint GetDefaultBase(SlotIndex slot)
		{
			int index = (int)slot;
			// Slot 0 starts at 8192; every later slot starts where the previous one ends.
			uint start = (index == 0) ? 8192u : GetPreviousEnd(index);
			return start;
		}

		private uint GetPreviousEnd(int index)
		{
			index--;
			uint end = slots[index].Offset + slots[index].Size;
			return end;
		}

		public uint GetHighWaterMark()
		{
			MemoryRegion region = slots[15];
			// Total span used above the base: slot 15 at offset 12288 with size 4096 gives 8192.
			uint end = region.Offset - 8192u + region.Size;
			return end;
		}
	}
}
