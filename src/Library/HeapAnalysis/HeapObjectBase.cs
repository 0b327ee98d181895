namespace HeapAnalysis
{
	/// <summary>
	/// What every object found on the heap carries: its address, the offset of the field of its
	/// parent that refers to it, its size and the id of its type name (TypeNameTable).
	/// </summary>
	internal abstract class HeapObjectBase
	{
		/// <summary>
		/// When false, call stacks are told apart without their last frame, the object itself.
		/// </summary>
		public static bool UseInstances { get; set; }

		public ulong ObjectAddress { get; set; }

		public int ParentReferenceObjectOffset { get; set; }

		public uint Size { get; set; }

		public int TypeNameId { get; set; }
	}
}
