/*
 * Defines an 8-byte value type, marked as a native C++ class, that holds a single long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NativeSupport
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct LanguageSupport
	{
		private long _storage;
	}
}
