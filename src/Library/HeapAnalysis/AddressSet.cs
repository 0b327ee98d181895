/*
 * A set of 64-bit addresses; HashSet drops any duplicates.
 */
using System.Collections.Generic;
using Microsoft.Diagnostics.Runtime;

namespace HeapAnalysis
{
	internal sealed class AddressSet : HashSet<ulong>
	{
		public AddressSet(ClrHeap heap, int size)
		{
		}
	}
}
