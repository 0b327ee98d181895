/*
 * A mutable counter starting at 1, so dictionary values can be incremented in place.
 */
namespace Pelreza.SpeedTrace.TraceProcessing.Tracing
{
	public class IntObject
	{
		private int v = 1;
		public IntObject()
		{
		}

		public int Value { get => v; set => v = value; }
	}
}
