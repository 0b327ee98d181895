using System;
namespace Analysis
{
	/// <summary>
	/// Is the key to represent the refs constrains
	/// </summary>
	internal sealed class ParentKey: IEquatable<ParentKey>
	{
		/// <summary>
		/// Is key part 1st
		/// </summary>
		public readonly int typeNameId;
		/// <summary>
		/// Is key part 2nd
		/// </summary>
		public readonly int incomingRefId;
		/// <summary>
		/// Creates the key from type and incoming reference name
		/// </summary>
		public ParentKey(int typeId, int IncomingReferenceNameId)
		{
			typeNameId = typeId;
			incomingRefId = IncomingReferenceNameId;
		}
		/// <summary>
		/// Combines both ids; for typeNameId 1 and incomingRefId 2 this gives (527+1)*31+2 = 16370.
		/// </summary>
		public override int GetHashCode()
		{
			return (17 *31 + typeNameId)*31 + incomingRefId;
		}
		public override bool Equals(object obj)
		{
			if (obj is ParentKey other)
				return this.Equals(other);
			return false;
		}
		/// <summary>
		/// Equal keys need both ids equal, which keeps equal keys on equal hash codes.
		/// </summary>
		public bool Equals(ParentKey other)
		{
			return this.typeNameId == other.typeNameId && incomingRefId == other.incomingRefId;
		}
	}
}
