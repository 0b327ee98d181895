/*
 * Shares one zero-length array per element type, so no empty arrays need to be allocated.
 */
namespace Metadata
{
	internal static class EmptyArray<T>
	{
		public static readonly T[] Empty = new T[0];
	}
}
