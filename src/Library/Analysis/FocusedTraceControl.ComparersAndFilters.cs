/*
 * Holds small helpers nested in the focused trace view. One comparer orders call tree nodes by
 * clock time or by function name. A filter matches threads against two chosen thread nodes, and
 * another keeps performance records whose average time per call exceeds a threshold. Two holder
 * classes carry state for callbacks: one clears a busy counter, and the other refreshes the owner
 * or activates a docked content. The fields of each holder must be set before its methods run.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Management;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.Common;
using System.Timers;
using Pelreza.SpeedTrace;
using Pelreza.SpeedTrace.Communication.Remoting;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Analysis
{
	internal sealed partial class FocusedTraceControl : ProfileTreeBase, ITimelineView, IDisposable, System.ComponentModel.INotifyPropertyChanged
	{
		private sealed partial class RecordComparer
		{
			/// <summary>
			/// Orders by total clock time and falls back to own time when the totals are equal.
			/// Direction scales the sign, so it can reverse the order.
			/// </summary>
			internal int CompareByClockTime(CallTreeNode left, CallTreeNode right)
			{
			    long difference = left.ClockTimeTotal - right.ClockTimeTotal;
			    if (difference == 0l)
			        return Math.Sign(left.ClockTimeOwn - right.ClockTimeOwn) * Direction;
			    else
			        return Math.Sign(difference * Direction);
			}
			/// <summary>
			/// A missing locator, function info or name is compared as an empty string, so such
			/// nodes come first in ascending order.
			/// </summary>
			internal int CompareByFunctionName(CallTreeNode left, CallTreeNode right)
			{
			    var leftLocator = left.LocatorInfo;
			    var leftName = (leftLocator == null) ? null : leftLocator.FunctionInfo?.FullQualifiedMethodName;
			    var leftText = leftName == null ? string.Empty : leftName;
			    var rightText = right.LocatorInfo?.FunctionInfo?.FullQualifiedMethodName ?? string.Empty;
			    return string.Compare(leftText, rightText) * Direction;
			}
		}
		private sealed class ThreadMatchFilter
		{
			public CallTreeNode FirstThread;
			public CallTreeNode SecondThread;
			public ThreadMatchFilter()
			{
			}
			/// <summary>
			/// FirstThread must be set before this predicate runs; the match compares thread ids
			/// only.
			/// </summary>
			internal bool MatchesFirstThread(Pelreza.RuntimeAnalyzer.Forms.ThreadInfo thread)
			{
			    return thread.ThreadId == this.FirstThread.ThreadId;
			}
			internal bool MatchesSecondThread(Pelreza.RuntimeAnalyzer.Forms.ThreadInfo thread)
			{
			    return thread.ThreadId == this.SecondThread.ThreadId;
			}
		}
		private sealed class BusyResetScope
		{
			public int Busy;
			public BusyResetScope()
			{
			}
			/// <summary>
			/// The parameter matches the WaitCallback and TimerCallback shape; Busy ends at zero
			/// even if the call is interrupted.
			/// </summary>
			internal void ResetBusy(object state)
			{
			    try
			    {
			    }
			    finally { this.Busy = 0; }
			}
		}
		private sealed class ContentActions
		{
			public FocusedTraceControl Owner;
			public DockContent Content;
			public ContentActions()
			{
			}
			internal void RefreshOwner()
			{
			    this.Owner.ExportRecordingFilter(false);
			}
			internal void ActivateContent()
			{
			    this.Content.Activate();
			}
		}
		private sealed class AverageTimeFilter
		{
			public double Threshold;
			public AverageTimeFilter()
			{
			}
			/// <summary>
			/// Records with zero calls are excluded, which avoids dividing by zero. The division is
			/// integer division, so 10 total over 4 calls gives 2, which does not exceed a
			/// threshold of 2.4.
			/// </summary>
			internal bool IsAboveThreshold(Pelreza.RuntimeAnalyzer.Performance.Instrumentation.PerformanceData data)
			{
			    return (data.NumberOfCalls > 0) && (data.ClockTotalTime / data.NumberOfCalls) > this.Threshold;
			}
		}
	}
}
