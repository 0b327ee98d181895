/*
 * Pairs the start and stop trace records of one function call and orders such pairs by a
 * selectable column. StartStopTraceNode holds two TraceNode references, either of which may be
 * null, and GetGap derives the elapsed time between them from their RelativeStartTimeStamp values.
 * StartStopTraceNodeComparer is a non-generic IComparer whose public SortColumn field picks the
 * fields compared and whose SortDirection field sets the sign of the main comparison; both are
 * read on every Compare call. Most columns fall back to whichever half of a pair is present and
 * break ties on a second field, and the Gap column calls GetGap on both pairs, falling back to
 * Execution ID order when neither is complete.
 */
using System.Collections;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Collections.Generic;
using System.Resources;
using System.Drawing.Imaging;
using Pelreza.Common;
using Pelreza.SpeedTrace.TraceProcessing;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// This class pairs the start and stop trace nodes of a function call and calculates the gap between start and end (if they are both located)
    /// </summary>
    public class StartStopTraceNode
    {
        /// <summary>
        /// The trace node that opens the call; null when only the stop record of the pair was
        /// found. Most comparer columns then fall back to Stop.
        /// </summary>
        public TraceNode Start;
        /// <summary>
        /// The trace node that closes the call; null when only the start record was found. The
        /// "2"-suffixed comparer columns and StopExecutionId read this first and fall back to
        /// Start.
        /// </summary>
        public TraceNode Stop;

        public StartStopTraceNode()
        {
        }

        /// <summary>
        /// Given a start-stop trace node, calculate the gap between start and stop if they are both located. 
        /// </summary>
        public long GetGap(ref bool isComplete)
        {
            // Assume complete and clear the flag on each early exit, so callers can tell a real
            // zero gap from a missing one. For example, equal timestamps return 0 with isComplete
            // true.
            isComplete = true;

            // A pair with no Start cannot yield a gap; 0 is returned with isComplete false so
            // comparers can rank it apart from measured pairs.
            if (Start == null)
            {
                isComplete = false;
                return 0;
            }

            // Same rule for a missing Stop. Both checks must run before the timestamps below are
            // read, since those reads dereference Start and Stop.
            if (Stop == null)
            {
                isComplete = false;
                return 0;
            }

            // A timestamp of 0 or less is treated as not recorded, so the pair counts as
            // incomplete even though both nodes exist.
            if (Start.RawData.RelativeStartTimeStamp > 0 && Stop.RawData.RelativeStartTimeStamp > 0)
            {
                // The gap is the stop record's start time minus the start record's start time. For
                // example, Start at 100 and Stop at 250 give 150. The result can be negative if
                // Stop's timestamp is the smaller one.
                return Stop.RawData.RelativeStartTimeStamp - Start.RawData.RelativeStartTimeStamp;
            }

            // Reached when at least one timestamp is not positive; the pair is reported as
            // incomplete with a gap of 0.
            isComplete = false;
            return 0;
        }
    }

    /// <summary>
    /// Class with compare function used to sort start-stop nodes  
    /// </summary>
    public class StartStopTraceNodeComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Selects the switch case in Compare; it must match a case label exactly, including case
        /// and spacing. A value with no matching label makes every pair compare equal.
        /// </summary>
        public string SortColumn = "Execution ID";
        /// <summary>
        /// Sign applied to the main comparison: 1 orders ascending, -1 descending. Compare returns
        /// -SortDirection for "less" and SortDirection for "greater", so with -1 the larger key
        /// comes first.
        /// </summary>
        public int SortDirection = 1;

        public StartStopTraceNodeComparer()
        {
        }

        /// <summary>
        /// Both arguments are cast straight to StartStopTraceNode, so any other object type raises
        /// InvalidCastException. Each case returns a negative, zero or positive value, as IComparer
        /// requires.
        /// </summary>
        public int Compare(object x, object y)
        {
            StartStopTraceNode leftNode = (StartStopTraceNode)x;
            StartStopTraceNode rightNode = (StartStopTraceNode)y;
            // Each case picks one key per pair, usually from Start, or from Stop for the
            // "2"-suffixed columns. Many cases break ties with fixed -1/1 on IDStart, which keeps
            // the tie order ascending even when SortDirection is -1.
            switch (SortColumn)
            {
                // Keys each pair on Start when present, otherwise on Stop, comparing IDStart first
                // and then RelativeStartTimeStamp. Both steps are scaled by SortDirection. A pair
                // must have at least one non-null half.
                case "Execution ID":
                    {
                        // Left has no Start, so its Stop supplies the key; the inner branches
                        // choose which half of rightNode to compare against.
                        if (leftNode.Start == null)
                        {
                            if (rightNode.Start == null)
                            {
                                // Both pairs lack a Start, so both are keyed on Stop. For example,
                                // Stop IDStart 7 against 9 returns -SortDirection, placing left
                                // first when ascending.
                                if (leftNode.Stop.IDStart < rightNode.Stop.IDStart)
                                    return -SortDirection;
                                else if (leftNode.Stop.IDStart == rightNode.Stop.IDStart)
                                {
                                    // Equal IDStart values fall back to the start timestamp, and
                                    // only a match on both fields returns 0.
                                    if (leftNode.Stop.RawData.RelativeStartTimeStamp < rightNode.Stop.RawData.RelativeStartTimeStamp)
                                        return -SortDirection;
                                    if (leftNode.Stop.RawData.RelativeStartTimeStamp == rightNode.Stop.RawData.RelativeStartTimeStamp)
                                        return 0;
                                    return SortDirection;
                                }
                                else
                                    return SortDirection;
                            }

                            // Mixed case: leftNode is keyed by its Stop and rightNode by its Start, so the two
                            // halves are compared on the same fields.
                            if (leftNode.Stop.IDStart < rightNode.Start.IDStart)
                                return -SortDirection;
                            else if (leftNode.Stop.IDStart == rightNode.Start.IDStart)
                            {
                                if (leftNode.Stop.RawData.RelativeStartTimeStamp < rightNode.Start.RawData.RelativeStartTimeStamp)
                                    return -SortDirection;
                                if (leftNode.Stop.RawData.RelativeStartTimeStamp == rightNode.Start.RawData.RelativeStartTimeStamp)
                                    return 0;
                                return SortDirection;
                            }
                            else
                                return SortDirection;
                        }

                        // Left has a Start but right does not, so left's Start is compared with
                        // right's Stop on the same two fields.
                        if (rightNode.Start == null)
                        {
                            if (leftNode.Start.IDStart < rightNode.Stop.IDStart)
                                return -SortDirection;
                            else if (leftNode.Start.IDStart == rightNode.Stop.IDStart)
                            {
                                if (leftNode.Start.RawData.RelativeStartTimeStamp < rightNode.Stop.RawData.RelativeStartTimeStamp)
                                    return -SortDirection;
                                if (leftNode.Start.RawData.RelativeStartTimeStamp == rightNode.Stop.RawData.RelativeStartTimeStamp)
                                    return 0;
                                return SortDirection;
                            }
                            else
                                return SortDirection;
                        }

                        // Both pairs have a Start, which is the usual case: IDStart first, then
                        // RelativeStartTimeStamp.
                        if (leftNode.Start.IDStart < rightNode.Start.IDStart)
                            return -SortDirection;
                        else if (leftNode.Start.IDStart == rightNode.Start.IDStart)
                        {
                            if (leftNode.Start.RawData.RelativeStartTimeStamp < rightNode.Start.RawData.RelativeStartTimeStamp)
                                return -SortDirection;
                            if (leftNode.Start.RawData.RelativeStartTimeStamp == rightNode.Start.RawData.RelativeStartTimeStamp)
                                return 0;
                            return SortDirection;
                        }
                        else
                            return SortDirection;
                    }

                // Sorts by RelativeEndTimeStamp, read from Start when present and otherwise from
                // Stop. Equal times fall back to the chosen node's IDStart.
                case "RelativeEndTimestamp":
                    {
                        long leftTime = 0;
                        long rightTime = 0;

                        long leftIDStart = 0;
                        long rightIDStart = 0;

                        // The time and the tie-break ID are taken from the same node, so a pair's
                        // two keys always describe one record.
                        if (leftNode.Start == null)
                        {
                            leftTime = leftNode.Stop.RawData.RelativeEndTimeStamp;
                            leftIDStart = leftNode.Stop.IDStart;
                        }
                        else
                        {
                            leftTime = leftNode.Start.RawData.RelativeEndTimeStamp;
                            leftIDStart = leftNode.Start.IDStart;
                        }

                        if (rightNode.Start == null)
                        {
                            rightTime = rightNode.Stop.RawData.RelativeEndTimeStamp;
                            rightIDStart = rightNode.Stop.IDStart;
                        }
                        else
                        {
                            rightTime = rightNode.Start.RawData.RelativeEndTimeStamp;
                            rightIDStart = rightNode.Start.IDStart;
                        }

                        // Only the time comparison follows SortDirection. For example, equal times
                        // with IDStart 3 and 5 return -1 whatever the direction.
                        if (leftTime < rightTime)
                            return -SortDirection;
                        else if (leftTime == rightTime)
                        {
                            if (leftIDStart < rightIDStart)
                                return -1;
                            if (leftIDStart == rightIDStart)
                                return 0;
                            return 1;
                        }
                        else
                            return SortDirection;
                    }

                // Compares Start.Name with no null check on Start, so this column expects every
                // pair being sorted to have a Start.
                case "Name":
                    {
                        string left = leftNode.Start.Name;
                        string right = rightNode.Start.Name;
                        // string.Compare with two string arguments uses the current culture.
                        // Multiplying by SortDirection reverses only the name order, and any
                        // nonzero result is returned unchanged.
                        int res = string.Compare(left, right) * SortDirection;
                        // Names that compare equal are ordered by Start.IDStart ascending, so
                        // pairs with the same function name keep trace order.
                        if (res == 0)
                        {
                            if (leftNode.Start.IDStart < rightNode.Start.IDStart)
                                return -1;
                            else if (leftNode.Start.IDStart == rightNode.Start.IDStart)
                                return 0;
                            return 1;
                        }
                        return res;
                    }

                // Sorts by Start.FunctionArgumentsAsText. A pair with no Start compares as an
                // empty string and takes its tie-break ID from Stop, so it still sorts without a
                // null dereference.
                case "FunctionArgumentsAsText":
                    {
                        // The empty-string default is what a pair without Start is compared as;
                        // with SortDirection 1 it sorts before any non-empty text.
                        string leftString = "";
                        string rightString = "";

                        long leftId = 0;
                        long rightId = 0;

                        // The text and the tie-break ID come from Start when it exists; otherwise
                        // only the ID is taken, from Stop.
                        if (leftNode.Start != null)
                        {
                            leftString = leftNode.Start.FunctionArgumentsAsText;
                            leftId = leftNode.Start.IDStart;
                        }
                        else
                        {
                            leftId = leftNode.Stop.IDStart;
                        }

                        if (rightNode.Start != null)
                        {
                            rightString = rightNode.Start.FunctionArgumentsAsText;
                            rightId = rightNode.Start.IDStart;
                        }
                        else
                        {
                            rightId = rightNode.Stop.IDStart;
                        }

                        // Culture-sensitive comparison scaled by SortDirection; a zero result
                        // falls through to the ID tie-break.
                        int res = string.Compare(leftString, rightString) * SortDirection;
                        if (res == 0)
                        {
                            if (leftId < rightId)
                                return -1;
                            else if (leftId == rightId)
                                return 0;
                            return 1;
                        }
                        return res;
                    }

                // Same scheme as the arguments column, applied to Start.FunctionResultAsText: a
                // missing Start compares as empty text and takes its tie-break ID from Stop.
                case "FunctionResultAsText":
                    {
                        string leftString = "";
                        string rightString = "";

                        long leftId = 0;
                        long rightId = 0;

                        if (leftNode.Start != null)
                        {
                            leftString = leftNode.Start.FunctionResultAsText;
                            leftId = leftNode.Start.IDStart;
                        }
                        else
                        {
                            leftId = leftNode.Stop.IDStart;
                        }

                        if (rightNode.Start != null)
                        {
                            rightString = rightNode.Start.FunctionResultAsText;
                            rightId = rightNode.Start.IDStart;
                        }
                        else
                        {
                            rightId = rightNode.Stop.IDStart;
                        }

                        int res = string.Compare(leftString, rightString) * SortDirection;
                        if (res == 0)
                        {
                            if (leftId < rightId)
                                return -1;
                            else if (leftId == rightId)
                                return 0;
                            return 1;
                        }
                        return res;
                    }

                // Compares Start.RawData.ThreadID and reads Start directly, so both pairs need a
                // Start. Calls on the same thread are ordered by IDStart ascending.
                case "ThreadID":
                    {
                        if (leftNode.Start.RawData.ThreadID < rightNode.Start.RawData.ThreadID)
                            return -SortDirection;
                        else if (leftNode.Start.RawData.ThreadID == rightNode.Start.RawData.ThreadID)
                        {
                            if (leftNode.Start.IDStart < rightNode.Start.IDStart)
                                return -1;
                            if (leftNode.Start.IDStart == rightNode.Start.IDStart)
                                return 0;
                            return 1;
                        }
                        else
                            return SortDirection;
                    }

                // Mirrors the Execution ID case with the halves swapped: each pair is keyed on
                // Stop when present and otherwise on Start, comparing IDStart and then
                // RelativeStartTimeStamp.
                case "StopExecutionId":
                    {
                        // Left has no Stop, so its Start supplies the key; the nested check
                        // chooses between right's Start and Stop.
                        if (leftNode.Stop == null)
                        {
                            if (rightNode.Stop == null)
                            {
                                if (leftNode.Start.IDStart < rightNode.Start.IDStart)
                                    return -SortDirection;
                                else if (leftNode.Start.IDStart == rightNode.Start.IDStart)
                                {
                                    if (leftNode.Start.RawData.RelativeStartTimeStamp < rightNode.Start.RawData.RelativeStartTimeStamp)
                                        return -SortDirection;
                                    if (leftNode.Start.RawData.RelativeStartTimeStamp == rightNode.Start.RawData.RelativeStartTimeStamp)
                                        return 0;
                                    return SortDirection;
                                }
                                else
                                    return SortDirection;
                            }

                            // leftNode has only a Start and rightNode has a Stop, so leftNode's Start is compared
                            // against rightNode's Stop.
                            if (leftNode.Start.IDStart < rightNode.Stop.IDStart)
                                return -SortDirection;
                            else if (leftNode.Start.IDStart == rightNode.Stop.IDStart)
                            {
                                if (leftNode.Start.RawData.RelativeStartTimeStamp < rightNode.Stop.RawData.RelativeStartTimeStamp)
                                    return -SortDirection;
                                if (leftNode.Start.RawData.RelativeStartTimeStamp == rightNode.Stop.RawData.RelativeStartTimeStamp)
                                    return 0;
                                return SortDirection;
                            }
                            else
                                return SortDirection;
                        }

                        // Right has no Stop but left does, so left's Stop is compared with right's
                        // Start.
                        if (rightNode.Stop == null)
                        {
                            if (leftNode.Stop.IDStart < rightNode.Start.IDStart)
                                return -SortDirection;
                            else if (leftNode.Stop.IDStart == rightNode.Start.IDStart)
                            {
                                if (leftNode.Stop.RawData.RelativeStartTimeStamp < rightNode.Start.RawData.RelativeStartTimeStamp)
                                    return -SortDirection;
                                if (leftNode.Stop.RawData.RelativeStartTimeStamp == rightNode.Start.RawData.RelativeStartTimeStamp)
                                    return 0;
                                return SortDirection;
                            }
                            else
                                return SortDirection;
                        }

                        // Both pairs have a Stop, so both are keyed on their Stop records.
                        if (leftNode.Stop.IDStart < rightNode.Stop.IDStart)
                            return -SortDirection;
                        else if (leftNode.Stop.IDStart == rightNode.Stop.IDStart)
                        {
                            if (leftNode.Stop.RawData.RelativeStartTimeStamp < rightNode.Stop.RawData.RelativeStartTimeStamp)
                                return -SortDirection;
                            if (leftNode.Stop.RawData.RelativeStartTimeStamp == rightNode.Stop.RawData.RelativeStartTimeStamp)
                                return 0;
                            return SortDirection;
                        }
                        else
                            return SortDirection;
                    }
                // Like RelativeEndTimestamp but preferring Stop: the end time and tie-break ID
                // come from Stop, or from Start when Stop is null.
                case "RelativeEndTimestamp2":
                    {
                        long leftTime = 0;
                        long rightTime = 0;

                        long leftIDStart = 0;
                        long rightIDStart = 0;

                        // Taking both values from the same node keeps the time and the tie-break
                        // consistent for each pair.
                        if (leftNode.Stop == null)
                        {
                            leftTime = leftNode.Start.RawData.RelativeEndTimeStamp;
                            leftIDStart = leftNode.Start.IDStart;
                        }
                        else
                        {
                            leftTime = leftNode.Stop.RawData.RelativeEndTimeStamp;
                            leftIDStart = leftNode.Stop.IDStart;
                        }

                        if (rightNode.Stop == null)
                        {
                            rightTime = rightNode.Start.RawData.RelativeEndTimeStamp;
                            rightIDStart = rightNode.Start.IDStart;
                        }
                        else
                        {
                            rightTime = rightNode.Stop.RawData.RelativeEndTimeStamp;
                            rightIDStart = rightNode.Stop.IDStart;
                        }

                        if (leftTime < rightTime)
                            return -SortDirection;
                        else if (leftTime == rightTime)
                        {
                            if (leftIDStart < rightIDStart)
                                return -1;
                            if (leftIDStart == rightIDStart)
                                return 0;
                            return 1;
                        }
                        else
                            return SortDirection;
                    }
                // Compares Stop.Name and reads Stop directly, so every pair sorted on this column
                // needs a Stop. Equal names are ordered by Stop.IDStart ascending.
                case "Name2":
                    {
                        string left = leftNode.Stop.Name;
                        string right = rightNode.Stop.Name;
                        int res = string.Compare(left, right) * SortDirection;
                        if (res == 0)
                        {
                            if (leftNode.Stop.IDStart < rightNode.Stop.IDStart)
                                return -1;
                            else if (leftNode.Stop.IDStart == rightNode.Stop.IDStart)
                                return 0;
                            return 1;
                        }

                        return res;
                    }

                // Arguments text read from Stop. A pair without Stop compares as empty text and
                // takes its tie-break ID from Start.
                case "FunctionArgumentsAsText2":
                    {
                        string leftString = "";
                        string rightString = "";

                        long leftId = 0;
                        long rightId = 0;

                        // Choose the text and ID source per pair: Stop when present, otherwise the
                        // ID alone from Start.
                        if (leftNode.Stop != null)
                        {
                            leftString = leftNode.Stop.FunctionArgumentsAsText;
                            leftId = leftNode.Stop.IDStart;
                        }
                        else
                        {
                            leftId = leftNode.Start.IDStart;
                        }

                        if (rightNode.Stop != null)
                        {
                            rightString = rightNode.Stop.FunctionArgumentsAsText;
                            rightId = rightNode.Stop.IDStart;
                        }
                        else
                        {
                            rightId = rightNode.Start.IDStart;
                        }

                        int res = string.Compare(leftString, rightString) * SortDirection;
                        if (res == 0)
                        {
                            if (leftId < rightId)
                                return -1;
                            else if (leftId == rightId)
                                return 0;
                            return 1;
                        }

                        return res;
                    }

                // Result text read from Stop, with the same fallback: a pair without Stop compares
                // as empty text and uses Start.IDStart for ties.
                case "FunctionResultAsText2":
                    {
                        string leftString = "";
                        string rightString = "";

                        long leftId = 0;
                        long rightId = 0;

                        if (leftNode.Stop != null)
                        {
                            leftString = leftNode.Stop.FunctionResultAsText;
                            leftId = leftNode.Stop.IDStart;
                        }
                        else
                        {
                            leftId = leftNode.Start.IDStart;
                        }

                        if (rightNode.Stop != null)
                        {
                            rightString = rightNode.Stop.FunctionResultAsText;
                            rightId = rightNode.Stop.IDStart;
                        }
                        else
                        {
                            rightId = rightNode.Start.IDStart;
                        }

                        int res = string.Compare(leftString, rightString) * SortDirection;
                        if (res == 0)
                        {
                            if (leftId < rightId)
                                return -1;
                            else if (leftId == rightId)
                                return 0;
                            return 1;
                        }
                        return res;
                    }

                // Compares Stop.RawData.ThreadID and requires a Stop on both pairs. Ties fall back
                // to Stop.IDStart ascending, independent of SortDirection.
                case "ThreadID2":
                    {
                        if (leftNode.Stop.RawData.ThreadID < rightNode.Stop.RawData.ThreadID)
                            return -SortDirection;
                        else if (leftNode.Stop.RawData.ThreadID == rightNode.Stop.RawData.ThreadID)
                        {
                            if (leftNode.Stop.IDStart < rightNode.Stop.IDStart)
                                return -1;
                            if (leftNode.Stop.IDStart == rightNode.Stop.IDStart)
                                return 0;
                            return 1;
                        }
                        else
                            return SortDirection;
                    }
                // Sorts by the elapsed time from GetGap. Complete pairs are ranked by gap, and
                // incomplete pairs are ranked against complete ones by a fixed rule. When both
                // pairs are incomplete, the Execution ID ordering below is reused.
                case "Gap":
                    {
                        // The flags are passed by ref and overwritten by GetGap, so their initial
                        // false values are never read.
                        bool leftComplete = false;
                        bool rightComplete = false;

                        long leftGap = leftNode.GetGap(ref leftComplete);
                        long rightGap = rightNode.GetGap(ref rightComplete);

                        // Non-short-circuit & is used, but both operands are plain bools already
                        // computed, so the result matches &&. When both gaps are valid, equal gaps
                        // tie-break on Start.IDStart; GetGap only reports complete when Start
                        // exists, so that read is safe.
                        if (leftComplete & rightComplete)
                        {
                            if (leftGap < rightGap)
                                return -SortDirection;
                            else if (leftGap == rightGap)
                            {
                                if (leftNode.Start.IDStart < rightNode.Start.IDStart)
                                    return -1;
                                else if (leftNode.Start.IDStart == rightNode.Start.IDStart)
                                    return 0;
                                return 1;
                            }
                            else
                                return SortDirection;
                        }
                        else
                        {
                            // Exactly one pair is complete here. The complete one is placed after
                            // the incomplete one in SortDirection's order: with SortDirection 1,
                            // left complete returns 1 and right complete returns -1, so incomplete
                            // pairs come first when ascending.
                            if (leftComplete)
                                return SortDirection;
                            else if (rightComplete)
                                return -SortDirection;
                        }

                        // Neither pair is complete, so the gap carries no order. The same
                        // Start-or-Stop keying as the Execution ID case is repeated to rank these
                        // pairs.
                        if (leftNode.Start == null)
                        {
                            if (rightNode.Start == null)
                            {
                                if (leftNode.Stop.IDStart < rightNode.Stop.IDStart)
                                    return -SortDirection;
                                else if (leftNode.Stop.IDStart == rightNode.Stop.IDStart)
                                {
                                    if (leftNode.Stop.RawData.RelativeStartTimeStamp < rightNode.Stop.RawData.RelativeStartTimeStamp)
                                        return -SortDirection;
                                    if (leftNode.Stop.RawData.RelativeStartTimeStamp == rightNode.Stop.RawData.RelativeStartTimeStamp)
                                        return 0;
                                    return SortDirection;
                                }
                                else
                                    return SortDirection;
                            }

                            if (leftNode.Stop.IDStart < rightNode.Start.IDStart)
                                return -SortDirection;
                            else if (leftNode.Stop.IDStart == rightNode.Start.IDStart)
                            {
                                if (leftNode.Stop.RawData.RelativeStartTimeStamp < rightNode.Start.RawData.RelativeStartTimeStamp)
                                    return -SortDirection;
                                if (leftNode.Stop.RawData.RelativeStartTimeStamp == rightNode.Start.RawData.RelativeStartTimeStamp)
                                    return 0;
                                return SortDirection;
                            }
                            else
                                return SortDirection;
                        }

                        if (rightNode.Start == null)
                        {
                            if (leftNode.Start.IDStart < rightNode.Stop.IDStart)
                                return -SortDirection;
                            else if (leftNode.Start.IDStart == rightNode.Stop.IDStart)
                            {
                                if (leftNode.Start.RawData.RelativeStartTimeStamp < rightNode.Stop.RawData.RelativeStartTimeStamp)
                                    return -SortDirection;
                                if (leftNode.Start.RawData.RelativeStartTimeStamp == rightNode.Stop.RawData.RelativeStartTimeStamp)
                                    return 0;
                                return SortDirection;
                            }
                            else
                                return SortDirection;
                        }

                        if (leftNode.Start.IDStart < rightNode.Start.IDStart)
                            return -SortDirection;
                        else if (leftNode.Start.IDStart == rightNode.Start.IDStart)
                        {
                            if (leftNode.Start.RawData.RelativeStartTimeStamp < rightNode.Start.RawData.RelativeStartTimeStamp)
                                return -SortDirection;
                            if (leftNode.Start.RawData.RelativeStartTimeStamp == rightNode.Start.RawData.RelativeStartTimeStamp)
                                return 0;
                            return SortDirection;
                        }
                        else
                            return SortDirection;
                    }
                // Any SortColumn without a matching label makes all pairs compare equal, so the
                // comparer imposes no order.
                default:
                    return 0;
            }
        }
    }
}
