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
        public TraceNode Start;
        public TraceNode Stop;

        public StartStopTraceNode()
        {
        }

        /// <summary>
        /// Given a start-stop trace node, calculate the gap between start and stop if they are both located. 
        /// </summary>
        public long GetGap(ref bool isComplete)
        {
            // Set first so that every early return below only has to clear it.
            isComplete = true;

            if (Start == null)
            {
                isComplete = false;
                return 0;
            }

            if (Stop == null)
            {
                isComplete = false;
                return 0;
            }

            // Both timestamps must be strictly positive before the subtraction is trusted as a
            // gap.
            if (Start.RawData.RelativeStartTimeStamp > 0 && Stop.RawData.RelativeStartTimeStamp > 0)
            {
                return Stop.RawData.RelativeStartTimeStamp - Start.RawData.RelativeStartTimeStamp;
            }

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
        /// Must match one of the case labels in Compare exactly, because the switch is ordinal and
        /// case-sensitive. Any other value makes every pair compare equal.
        /// </summary>
        public string SortColumn = "Execution ID";
        public int SortDirection = 1;

        public StartStopTraceNodeComparer()
        {
        }

        /// <summary>
        /// Both arguments must be StartStopTraceNode, or the casts throw InvalidCastException. Each
        /// pair is expected to hold at least one of Start or Stop.
        /// </summary>
        public int Compare(object x, object y)
        {
            StartStopTraceNode c1 = (StartStopTraceNode)x;
            StartStopTraceNode c2 = (StartStopTraceNode)y;
            switch (SortColumn)
            {
                case "Execution ID":
                    {
                        // A pair without a Start is keyed by its Stop node. This lets half pairs
                        // sit among full pairs by execution id instead of being grouped apart.
                        if (c1.Start == null)
                        {
                            if (c2.Start == null)
                            {
                                if (c1.Stop.IDStart < c2.Stop.IDStart)
                                    return -SortDirection;
                                else if (c1.Stop.IDStart == c2.Stop.IDStart)
                                {
                                    // Same IDStart: the start timestamp decides, and it flips with
                                    // SortDirection like the id.
                                    if (c1.Stop.RawData.RelativeStartTimeStamp < c2.Stop.RawData.RelativeStartTimeStamp)
                                        return -SortDirection;
                                    if (c1.Stop.RawData.RelativeStartTimeStamp == c2.Stop.RawData.RelativeStartTimeStamp)
                                        return 0;
                                    return SortDirection;
                                }
                                else
                                    return SortDirection;
                            }

                            // Mixed case: c1 is keyed by its Stop and c2 by its Start, so the two
                            // halves are compared on the same fields.
                            if (c1.Stop.IDStart < c2.Start.IDStart)
                                return -SortDirection;
                            else if (c1.Stop.IDStart == c2.Start.IDStart)
                            {
                                if (c1.Stop.RawData.RelativeStartTimeStamp < c2.Start.RawData.RelativeStartTimeStamp)
                                    return -SortDirection;
                                if (c1.Stop.RawData.RelativeStartTimeStamp == c2.Start.RawData.RelativeStartTimeStamp)
                                    return 0;
                                return SortDirection;
                            }
                            else
                                return SortDirection;
                        }

                        if (c2.Start == null)
                        {
                            if (c1.Start.IDStart < c2.Stop.IDStart)
                                return -SortDirection;
                            else if (c1.Start.IDStart == c2.Stop.IDStart)
                            {
                                if (c1.Start.RawData.RelativeStartTimeStamp < c2.Stop.RawData.RelativeStartTimeStamp)
                                    return -SortDirection;
                                if (c1.Start.RawData.RelativeStartTimeStamp == c2.Stop.RawData.RelativeStartTimeStamp)
                                    return 0;
                                return SortDirection;
                            }
                            else
                                return SortDirection;
                        }

                        if (c1.Start.IDStart < c2.Start.IDStart)
                            return -SortDirection;
                        else if (c1.Start.IDStart == c2.Start.IDStart)
                        {
                            if (c1.Start.RawData.RelativeStartTimeStamp < c2.Start.RawData.RelativeStartTimeStamp)
                                return -SortDirection;
                            if (c1.Start.RawData.RelativeStartTimeStamp == c2.Start.RawData.RelativeStartTimeStamp)
                                return 0;
                            return SortDirection;
                        }
                        else
                            return SortDirection;
                    }

                // The key is RelativeEndTimeStamp of the Start half, or of the Stop half when
                // Start is null. Ties use IDStart in ascending order regardless of SortDirection.
                case "RelativeEndTimestamp":
                    {
                        long leftTime = 0;
                        long rightTime = 0;

                        long leftIDStart = 0;
                        long rightIDStart = 0;

                        if (c1.Start == null)
                        {
                            leftTime = c1.Stop.RawData.RelativeEndTimeStamp;
                            leftIDStart = c1.Stop.IDStart;
                        }
                        else
                        {
                            leftTime = c1.Start.RawData.RelativeEndTimeStamp;
                            leftIDStart = c1.Start.IDStart;
                        }

                        if (c2.Start == null)
                        {
                            rightTime = c2.Stop.RawData.RelativeEndTimeStamp;
                            rightIDStart = c2.Stop.IDStart;
                        }
                        else
                        {
                            rightTime = c2.Start.RawData.RelativeEndTimeStamp;
                            rightIDStart = c2.Start.IDStart;
                        }

                        if (leftTime < rightTime)
                            return -SortDirection;
                        else if (leftTime == rightTime)
                        {
                            // This tie-break is not multiplied by SortDirection, so equal end
                            // times stay in ascending id order when the list is reversed.
                            if (leftIDStart < rightIDStart)
                                return -1;
                            if (leftIDStart == rightIDStart)
                                return 0;
                            return 1;
                        }
                        else
                            return SortDirection;
                    }

                // Reads Start on both pairs with no null check, so every pair sorted by this
                // column needs a Start. A null Name is ordered before any non-null name by
                // string.Compare.
                case "Name":
                    {
                        string left = c1.Start.Name;
                        string right = c2.Start.Name;
                        // string.Compare here is culture-sensitive and case-aware under the
                        // current culture.
                        int res = string.Compare(left, right) * SortDirection;
                        if (res == 0)
                        {
                            if (c1.Start.IDStart < c2.Start.IDStart)
                                return -1;
                            else if (c1.Start.IDStart == c2.Start.IDStart)
                                return 0;
                            return 1;
                        }
                        return res;
                    }

                // A pair with no Start compares as an empty string, so with SortDirection 1 those
                // pairs group at the top. Their id still comes from the Stop half so the tie-break
                // stays stable.
                case "FunctionArgumentsAsText":
                    {
                        string leftString = "";
                        string rightString = "";

                        long leftId = 0;
                        long rightId = 0;

                        if (c1.Start != null)
                        {
                            leftString = c1.Start.FunctionArgumentsAsText;
                            leftId = c1.Start.IDStart;
                        }
                        else
                        {
                            leftId = c1.Stop.IDStart;
                        }

                        if (c2.Start != null)
                        {
                            rightString = c2.Start.FunctionArgumentsAsText;
                            rightId = c2.Start.IDStart;
                        }
                        else
                        {
                            rightId = c2.Stop.IDStart;
                        }

                        // Multiplying the string.Compare result by SortDirection reverses text
                        // order. Equal texts, including two empty ones, fall through to the id
                        // tie-break.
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

                case "FunctionResultAsText":
                    {
                        string leftString = "";
                        string rightString = "";

                        long leftId = 0;
                        long rightId = 0;

                        // Same scheme as the arguments column: a missing Start means empty text,
                        // with the id taken from Stop.
                        if (c1.Start != null)
                        {
                            leftString = c1.Start.FunctionResultAsText;
                            leftId = c1.Start.IDStart;
                        }
                        else
                        {
                            leftId = c1.Stop.IDStart;
                        }

                        if (c2.Start != null)
                        {
                            rightString = c2.Start.FunctionResultAsText;
                            rightId = c2.Start.IDStart;
                        }
                        else
                        {
                            rightId = c2.Stop.IDStart;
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

                // Reads Start on both pairs, so every pair sorted by this column needs a Start.
                // Equal thread ids are ordered by IDStart ascending.
                case "ThreadID":
                    {
                        if (c1.Start.RawData.ThreadID < c2.Start.RawData.ThreadID)
                            return -SortDirection;
                        else if (c1.Start.RawData.ThreadID == c2.Start.RawData.ThreadID)
                        {
                            if (c1.Start.IDStart < c2.Start.IDStart)
                                return -1;
                            if (c1.Start.IDStart == c2.Start.IDStart)
                                return 0;
                            return 1;
                        }
                        else
                            return SortDirection;
                    }

                // Mirror of "Execution ID" with the roles of the halves swapped. The Stop half is
                // preferred, and a pair without a Stop is keyed by its Start.
                case "StopExecutionId":
                    {
                        if (c1.Stop == null)
                        {
                            if (c2.Stop == null)
                            {
                                if (c1.Start.IDStart < c2.Start.IDStart)
                                    return -SortDirection;
                                else if (c1.Start.IDStart == c2.Start.IDStart)
                                {
                                    if (c1.Start.RawData.RelativeStartTimeStamp < c2.Start.RawData.RelativeStartTimeStamp)
                                        return -SortDirection;
                                    if (c1.Start.RawData.RelativeStartTimeStamp == c2.Start.RawData.RelativeStartTimeStamp)
                                        return 0;
                                    return SortDirection;
                                }
                                else
                                    return SortDirection;
                            }

                            // c1 has only a Start and c2 has a Stop, so c1's Start is compared
                            // against c2's Stop.
                            if (c1.Start.IDStart < c2.Stop.IDStart)
                                return -SortDirection;
                            else if (c1.Start.IDStart == c2.Stop.IDStart)
                            {
                                if (c1.Start.RawData.RelativeStartTimeStamp < c2.Stop.RawData.RelativeStartTimeStamp)
                                    return -SortDirection;
                                if (c1.Start.RawData.RelativeStartTimeStamp == c2.Stop.RawData.RelativeStartTimeStamp)
                                    return 0;
                                return SortDirection;
                            }
                            else
                                return SortDirection;
                        }

                        if (c2.Stop == null)
                        {
                            if (c1.Stop.IDStart < c2.Start.IDStart)
                                return -SortDirection;
                            else if (c1.Stop.IDStart == c2.Start.IDStart)
                            {
                                if (c1.Stop.RawData.RelativeStartTimeStamp < c2.Start.RawData.RelativeStartTimeStamp)
                                    return -SortDirection;
                                if (c1.Stop.RawData.RelativeStartTimeStamp == c2.Start.RawData.RelativeStartTimeStamp)
                                    return 0;
                                return SortDirection;
                            }
                            else
                                return SortDirection;
                        }

                        if (c1.Stop.IDStart < c2.Stop.IDStart)
                            return -SortDirection;
                        else if (c1.Stop.IDStart == c2.Stop.IDStart)
                        {
                            if (c1.Stop.RawData.RelativeStartTimeStamp < c2.Stop.RawData.RelativeStartTimeStamp)
                                return -SortDirection;
                            if (c1.Stop.RawData.RelativeStartTimeStamp == c2.Stop.RawData.RelativeStartTimeStamp)
                                return 0;
                            return SortDirection;
                        }
                        else
                            return SortDirection;
                    }
                // Stop-side variant of "RelativeEndTimestamp". The Stop half is used when present,
                // otherwise the Start half.
                case "RelativeEndTimestamp2":
                    {
                        long leftTime = 0;
                        long rightTime = 0;

                        long leftIDStart = 0;
                        long rightIDStart = 0;

                        if (c1.Stop == null)
                        {
                            leftTime = c1.Start.RawData.RelativeEndTimeStamp;
                            leftIDStart = c1.Start.IDStart;
                        }
                        else
                        {
                            leftTime = c1.Stop.RawData.RelativeEndTimeStamp;
                            leftIDStart = c1.Stop.IDStart;
                        }

                        if (c2.Stop == null)
                        {
                            rightTime = c2.Start.RawData.RelativeEndTimeStamp;
                            rightIDStart = c2.Start.IDStart;
                        }
                        else
                        {
                            rightTime = c2.Stop.RawData.RelativeEndTimeStamp;
                            rightIDStart = c2.Stop.IDStart;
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
                // Reads Stop on both pairs, so every pair sorted by this column needs a Stop.
                case "Name2":
                    {
                        string left = c1.Stop.Name;
                        string right = c2.Stop.Name;
                        int res = string.Compare(left, right) * SortDirection;
                        if (res == 0)
                        {
                            if (c1.Stop.IDStart < c2.Stop.IDStart)
                                return -1;
                            else if (c1.Stop.IDStart == c2.Stop.IDStart)
                                return 0;
                            return 1;
                        }

                        return res;
                    }

                // A pair with no Stop compares as an empty string, with its id taken from the
                // Start half.
                case "FunctionArgumentsAsText2":
                    {
                        string leftString = "";
                        string rightString = "";

                        long leftId = 0;
                        long rightId = 0;

                        if (c1.Stop != null)
                        {
                            leftString = c1.Stop.FunctionArgumentsAsText;
                            leftId = c1.Stop.IDStart;
                        }
                        else
                        {
                            leftId = c1.Start.IDStart;
                        }

                        if (c2.Stop != null)
                        {
                            rightString = c2.Stop.FunctionArgumentsAsText;
                            rightId = c2.Stop.IDStart;
                        }
                        else
                        {
                            rightId = c2.Start.IDStart;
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

                // Stop-side result text. A missing Stop means empty text, with the id taken from
                // Start.
                case "FunctionResultAsText2":
                    {
                        string leftString = "";
                        string rightString = "";

                        long leftId = 0;
                        long rightId = 0;

                        if (c1.Stop != null)
                        {
                            leftString = c1.Stop.FunctionResultAsText;
                            leftId = c1.Stop.IDStart;
                        }
                        else
                        {
                            leftId = c1.Start.IDStart;
                        }

                        if (c2.Stop != null)
                        {
                            rightString = c2.Stop.FunctionResultAsText;
                            rightId = c2.Stop.IDStart;
                        }
                        else
                        {
                            rightId = c2.Start.IDStart;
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

                // Reads Stop on both pairs, so every pair sorted by this column needs a Stop.
                // Thread ties use the Stop IDStart in ascending order.
                case "ThreadID2":
                    {
                        if (c1.Stop.RawData.ThreadID < c2.Stop.RawData.ThreadID)
                            return -SortDirection;
                        else if (c1.Stop.RawData.ThreadID == c2.Stop.RawData.ThreadID)
                        {
                            if (c1.Stop.IDStart < c2.Stop.IDStart)
                                return -1;
                            if (c1.Stop.IDStart == c2.Stop.IDStart)
                                return 0;
                            return 1;
                        }
                        else
                            return SortDirection;
                    }
                case "Gap":
                    {
                        bool leftComplete = false;
                        bool rightComplete = false;

                        long leftGap = c1.GetGap(ref leftComplete);
                        long rightGap = c2.GetGap(ref rightComplete);

                        // Complete pairs are ordered by gap. A pair counts as complete only when
                        // both halves exist and both start timestamps are above zero. Equal gaps
                        // fall back to the Start node's IDStart, which always ascends whatever
                        // SortDirection is.
                        if (leftComplete & rightComplete)
                        {
                            if (leftGap < rightGap)
                                return -SortDirection;
                            else if (leftGap == rightGap)
                            {
                                if (c1.Start.IDStart < c2.Start.IDStart)
                                    return -1;
                                else if (c1.Start.IDStart == c2.Start.IDStart)
                                    return 0;
                                return 1;
                            }
                            else
                                return SortDirection;
                        }
                        else
                        {
                            // One side complete and the other not: with SortDirection 1 the
                            // incomplete pair sorts first, with -1 it sorts last. A complete pair
                            // always has a Start, so line 533 never reads a null Start.
                            if (leftComplete)
                                return SortDirection;
                            else if (rightComplete)
                                return -SortDirection;
                        }

                        // Both pairs are incomplete here, so they fall back to the same ordering
                        // as "Execution ID": the Start half when present, otherwise the Stop half.
                        if (c1.Start == null)
                        {
                            if (c2.Start == null)
                            {
                                if (c1.Stop.IDStart < c2.Stop.IDStart)
                                    return -SortDirection;
                                else if (c1.Stop.IDStart == c2.Stop.IDStart)
                                {
                                    if (c1.Stop.RawData.RelativeStartTimeStamp < c2.Stop.RawData.RelativeStartTimeStamp)
                                        return -SortDirection;
                                    if (c1.Stop.RawData.RelativeStartTimeStamp == c2.Stop.RawData.RelativeStartTimeStamp)
                                        return 0;
                                    return SortDirection;
                                }
                                else
                                    return SortDirection;
                            }

                            if (c1.Stop.IDStart < c2.Start.IDStart)
                                return -SortDirection;
                            else if (c1.Stop.IDStart == c2.Start.IDStart)
                            {
                                if (c1.Stop.RawData.RelativeStartTimeStamp < c2.Start.RawData.RelativeStartTimeStamp)
                                    return -SortDirection;
                                if (c1.Stop.RawData.RelativeStartTimeStamp == c2.Start.RawData.RelativeStartTimeStamp)
                                    return 0;
                                return SortDirection;
                            }
                            else
                                return SortDirection;
                        }

                        if (c2.Start == null)
                        {
                            if (c1.Start.IDStart < c2.Stop.IDStart)
                                return -SortDirection;
                            else if (c1.Start.IDStart == c2.Stop.IDStart)
                            {
                                if (c1.Start.RawData.RelativeStartTimeStamp < c2.Stop.RawData.RelativeStartTimeStamp)
                                    return -SortDirection;
                                if (c1.Start.RawData.RelativeStartTimeStamp == c2.Stop.RawData.RelativeStartTimeStamp)
                                    return 0;
                                return SortDirection;
                            }
                            else
                                return SortDirection;
                        }

                        if (c1.Start.IDStart < c2.Start.IDStart)
                            return -SortDirection;
                        else if (c1.Start.IDStart == c2.Start.IDStart)
                        {
                            if (c1.Start.RawData.RelativeStartTimeStamp < c2.Start.RawData.RelativeStartTimeStamp)
                                return -SortDirection;
                            if (c1.Start.RawData.RelativeStartTimeStamp == c2.Start.RawData.RelativeStartTimeStamp)
                                return 0;
                            return SortDirection;
                        }
                        else
                            return SortDirection;
                    }
                // An unrecognised SortColumn makes all pairs equal, so the sort gives no
                // meaningful order.
                default:
                    return 0;
            }
        }
    }
}
