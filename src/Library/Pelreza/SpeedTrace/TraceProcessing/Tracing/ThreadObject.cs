/*
 * Pairs one thread's stack of StackEntry items with an IgnoreNextReturn flag.
 */
using System.Collections.Generic;
namespace Pelreza.SpeedTrace.TraceProcessing.Tracing
{
	public class ThreadObject
	{
		public Stack<StackEntry> Stack = new Stack<StackEntry>();
		public bool IgnoreNextReturn;
	}
}
