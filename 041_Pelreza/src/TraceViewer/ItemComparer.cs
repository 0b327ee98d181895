/*
 * Orders TraceHeader items by the field chosen through SortKey, and SortDirection multiplies each
 * result to set ascending or descending order.
 */
namespace TraceViewer {
	using System;
	using System.Collections;
	
	internal class ItemComparer : IComparer {
		
		public String SortKey;
		/// <summary>
		/// The default of -1 negates every result. For example, ORD with StartTicks 5 against 3
		/// gives Sign(2) = 1, then -1, so the later start sorts first.
		/// </summary>
		public Int32 SortDirection = -1;
		
		public Int32 Compare(Object x, Object y) {
			
			return CompareItems(x as TraceHeader, y as TraceHeader);
		}
		
		public Int32 CompareItems(TraceHeader first, TraceHeader second) {
			
			switch (SortKey) {
				
				case @"ORD":
					
					return (Math.Sign(first.StartTicks - second.StartTicks) * SortDirection);
				
				case @"VALUE":
					
					if (String.IsNullOrEmpty(first.Title) && String.IsNullOrEmpty(second.Title)) {
						return 0;
					}
					// An empty title ranks below any non-empty one before the direction is
					// applied.
					if (String.IsNullOrEmpty(first.Title)) {
						return (-1 * SortDirection);
					}
					if (String.IsNullOrEmpty(second.Title)) {
						return (1 * SortDirection);
					}
					return (String.Compare(first.Title, second.Title) * SortDirection);
				
				case @"TIME":
					
					return (Math.Sign(first.RecordCount - second.RecordCount) * SortDirection);
				
				default:
					
					return (Math.Sign((first.EndTicks - second.EndTicks) * SortDirection));
			}
		}
	}
}
