/*
 * Declares a 24-byte value type marked as a native C++ class, plus four nested union types with
 * identical layouts. Each union nests a 24-byte Content, which nests a 16-byte explicit-layout
 * Value, which nests a 16-byte Record. A nested type declaration adds no bytes to the struct that
 * encloses it; only fields do. So at every level the size comes from that type's Size setting and
 * its one long field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct tagVARIANT
{
	/// <summary>
	/// UnsafeValueType marks this type as holding an unmanaged buffer, and the other three unions
	/// repeat this exact layout.
	/// </summary>
	[NativeCppClass]
	[UnsafeValueType]
	[StructLayout(LayoutKind.Explicit, Size = 24)]
	internal struct FirstUnion
	{
		[NativeCppClass]
		[StructLayout(LayoutKind.Sequential, Size = 24)]
		internal struct Content
		{
			[NativeCppClass]
			[StructLayout(LayoutKind.Explicit, Size = 16)]
			internal struct Value
			{
				[NativeCppClass]
				[StructLayout(LayoutKind.Sequential, Size = 16)]
				internal struct Record
				{
					private long _recordStorage;
				}

				[FieldOffset(0)]
				private long _valueStorage;
			}

			private long _contentStorage;
		}

		/// <summary>
		/// FieldOffset 0 puts the long at the start, and Size 24 makes the runtime reserve the
		/// other 16 bytes with no managed field over them.
		/// </summary>
		[FieldOffset(0)]
		private long _unionStorage;
	}

	[NativeCppClass]
	[UnsafeValueType]
	[StructLayout(LayoutKind.Explicit, Size = 24)]
	internal struct SecondUnion
	{
		[NativeCppClass]
		[StructLayout(LayoutKind.Sequential, Size = 24)]
		internal struct Content
		{
			[NativeCppClass]
			[StructLayout(LayoutKind.Explicit, Size = 16)]
			internal struct Value
			{
				[NativeCppClass]
				[StructLayout(LayoutKind.Sequential, Size = 16)]
				internal struct Record
				{
					private long _recordStorage;
				}

				[FieldOffset(0)]
				private long _valueStorage;
			}

			private long _contentStorage;
		}

		[FieldOffset(0)]
		private long _unionStorage;
	}

	[NativeCppClass]
	[UnsafeValueType]
	[StructLayout(LayoutKind.Explicit, Size = 24)]
	internal struct ThirdUnion
	{
		[NativeCppClass]
		[StructLayout(LayoutKind.Sequential, Size = 24)]
		internal struct Content
		{
			[NativeCppClass]
			[StructLayout(LayoutKind.Explicit, Size = 16)]
			internal struct Value
			{
				[NativeCppClass]
				[StructLayout(LayoutKind.Sequential, Size = 16)]
				internal struct Record
				{
					private long _recordStorage;
				}

				[FieldOffset(0)]
				private long _valueStorage;
			}

			private long _contentStorage;
		}

		[FieldOffset(0)]
		private long _unionStorage;
	}

	[NativeCppClass]
	[UnsafeValueType]
	[StructLayout(LayoutKind.Explicit, Size = 24)]
	internal struct FourthUnion
	{
		[NativeCppClass]
		[StructLayout(LayoutKind.Sequential, Size = 24)]
		internal struct Content
		{
			[NativeCppClass]
			[StructLayout(LayoutKind.Explicit, Size = 16)]
			internal struct Value
			{
				[NativeCppClass]
				[StructLayout(LayoutKind.Sequential, Size = 16)]
				internal struct Record
				{
					private long _recordStorage;
				}

				[FieldOffset(0)]
				private long _valueStorage;
			}

			private long _contentStorage;
		}

		[FieldOffset(0)]
		private long _unionStorage;
	}

	/// <summary>
	/// This is the struct's only instance field. Size 24 pads it from 8 to 24 bytes, so none of the
	/// nested unions is stored inline here.
	/// </summary>
	private long _storage;
}
