/*
 * Models one object found on a ClrMD heap: its address, the offset of the field through which its
 * parent refers to it, its ClrType and its size, most of them held in base-class properties. The
 * type name is turned into an integer id through TypeNameTable. Equality goes by address plus
 * either the type or, when there is none, that id.
 */
using Microsoft.Diagnostics.Runtime;

namespace HeapAnalysis
{
	internal sealed class HeapObject : HeapObjectBase
	{
		private readonly ClrType type;

		public ClrType Type => type;

		public HeapObject(ulong objectAddress, int parentReferenceObjectOffset, ClrType objectType, uint objectSize)
		{
			base.ObjectAddress = objectAddress;
			base.ParentReferenceObjectOffset = parentReferenceObjectOffset;
			type = objectType;
			base.Size = objectSize;
			if (Type != null)
			{
				base.TypeNameId = TypeNameTable.GetNameId(Type.Name);
			}
		}

		public override bool Equals(object obj)
		{
			HeapObject other = obj as HeapObject;
			if (Type == null)
			{
				int typeNameId = base.TypeNameId;
				int? num = other?.TypeNameId;
				// num is null when obj is not a HeapObject, so the HasValue test makes the
				// comparison fail rather than match an id of 0.
				if (typeNameId == num.GetValueOrDefault() && num.HasValue)
				{
					return base.ObjectAddress == other.ObjectAddress;
				}
				return false;
			}
			ulong objectAddress = base.ObjectAddress;
			ulong? num2 = other?.ObjectAddress;
			if (objectAddress == num2.GetValueOrDefault() && num2.HasValue)
			{
				return Type == other?.Type;
			}
			return false;
		}

		private bool IsParentReferenceField(ClrInstanceField field)
		{
			return field.Offset == base.ParentReferenceObjectOffset;
		}
	}
}
