/*
 * Orders MethodProfile objects for an IComparer-based sort, picking the compared quantity by the
 * SortColumn string and the order by SortDirection. A caller sets both fields and then passes the
 * comparer to a sort, which calls Compare for each pair. Compare casts both arguments to
 * MethodProfile and switches on SortColumn. Many columns compare one stored value. Others first
 * derive a value: net time, per-call averages, or the gap between a profile and its
 * RawDataReference. Sorting by Method reads names from the shared
 * TraceProfilersInfo.InfoMain.MethodTable.
 */
using System.Collections;

using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.SpeedTrace.TraceProcessing

{
    public class MethodProfileComparer : IComparer

    {

        /// <summary>
        /// Chooses the case in Compare. A string that matches no case gets the same ordering as
        /// "Duration".
        /// </summary>
        public string SortColumn = "Duration";

        /// <summary>
        /// Multiplies every non-tie result, so 1 gives ascending order and -1 reverses it. Ties in
        /// the single-value and derived columns return 0 regardless of this field.
        /// </summary>
        public int SortDirection = 1;



        #region IComparer Members



        /// <summary>
        /// Both arguments are cast with a direct cast, so each must be a MethodProfile. Apart from
        /// the Blocked columns, a result is always -SortDirection, 0 or SortDirection.
        /// </summary>
        public int Compare(object x, object y)

        {

            var first = (MethodProfile)x;

            var second = (MethodProfile)y;

            switch (SortColumn)
            {

                // Compares the method names that the shared method table returns for each
                // MethodId, using string.Compare, and scales that sign by SortDirection.
                case "Method":

                    return string.Compare(TraceProfilersInfo.InfoMain.MethodTable.GetName(first.MethodId), TraceProfilersInfo.InfoMain.MethodTable.GetName(second.MethodId)) * SortDirection;

                // Orders by EliminationTime alone. All the comparisons that follow this one use
                // the same three-way pattern.
                case "ResponseTime_Ext":

                    if (first.EliminationTime < second.EliminationTime)
                    {
                        return -1 * SortDirection;
                    }
                    else if (first.EliminationTime == second.EliminationTime)
                    {
                        return 0;
                    }
                    else
                    {
                        return SortDirection;
                    }

                // Net time is the total method time minus the time spent suspended. For example,
                // 500 - 200 = 300 against 400 - 50 = 350 gives 300 < 350, so the result is -1 *
                // SortDirection.
                case "ResponseTime_Net":

                    long netFirst = first.MethodTime_Value - first.SuspensionTime;

                    long netSecond = second.MethodTime_Value - second.SuspensionTime;

                    if (netFirst < netSecond)
                    {
                        return -1 * SortDirection;
                    }
                    else if (netFirst == netSecond)
                    {
                        return 0;
                    }
                    else
                    {
                        return SortDirection;
                    }
                // Compares MethodTime_Value, the same value that the default case uses.
                case "Duration":

                    if (first.MethodTime_Value < second.MethodTime_Value)
                    {
                        return -1 * SortDirection;
                    }
                    else if (first.MethodTime_Value == second.MethodTime_Value)
                    {
                        return 0;
                    }
                    else
                    {
                        return SortDirection;
                    }

                // Compares OwnTime_Value rather than MethodTime_Value.
                case "UserResponseTime":

                    if (first.OwnTime_Value < second.OwnTime_Value)
                    {
                        return -1 * SortDirection;
                    }
                    else if (first.OwnTime_Value == second.OwnTime_Value)
                    {
                        return 0;
                    }
                    else
                    {
                        return SortDirection;
                    }

                // Compares the smallest recorded method time of each profile.
                case "Duration_Min":

                    if (first.MethodTime_MinValue < second.MethodTime_MinValue)
                    {
                        return -1 * SortDirection;
                    }
                    else if (first.MethodTime_MinValue == second.MethodTime_MinValue)
                    {
                        return 0;
                    }
                    else
                    {
                        return SortDirection;
                    }

                // Compares the largest recorded method time of each profile.
                case "Duration_Max":

                    if (first.MethodTime_MaxValue < second.MethodTime_MaxValue)
                    {
                        return -1 * SortDirection;
                    }
                    else if (first.MethodTime_MaxValue == second.MethodTime_MaxValue)
                    {
                        return 0;
                    }
                    else
                    {
                        return SortDirection;
                    }

                // Compares the average time per call. For example, 900 / 3 = 300 against 1000 / 4
                // = 250 returns SortDirection. In double arithmetic a Calls of 0 gives infinity,
                // or NaN when the time is also 0. NaN fails both tests, so it falls through to
                // SortDirection.
                case "Duration_Avg":

                    var AvgInc = (double)first.MethodTime_Value / (double)first.Calls;
                    var AvgInc2 = (double)second.MethodTime_Value / (double)second.Calls;
                    if (AvgInc < AvgInc2)
                    {
                        return -1 * SortDirection;
                    }
                    else if (AvgInc == AvgInc2)
                    {
                        return 0;
                    }
                    else
                    {
                        return SortDirection;
                    }
                   
                // Compares the smallest recorded own time of each profile.
                case "UserResponseTime_Min":

                    if (first.OwnTime_MinValue < second.OwnTime_MinValue)
                    {
                        return -1 * SortDirection;
                    }
                    else if (first.OwnTime_MinValue == second.OwnTime_MinValue)
                    {
                        return 0;
                    }
                    else
                    {
                        return SortDirection;
                    }

                // Compares the largest recorded own time of each profile.
                case "UserResponseTime_Max":

                    if (first.OwnTime_MaxValue < second.OwnTime_MaxValue)
                    {
                        return -1 * SortDirection;
                    }
                    else if (first.OwnTime_MaxValue == second.OwnTime_MaxValue)
                    {
                        return 0;
                    }
                    else
                    {
                        return SortDirection;
                    }
                // This is the own-time counterpart of Duration_Avg, and it has the same
                // double-division behaviour when Calls is 0.
                case "UserResponseTime_Avg":

                    var AvgEx = ((double)first.OwnTime_Value / (double)first.Calls);
                    var AvgEx2 = ((double)second.OwnTime_Value / (double)second.Calls);
                    if (AvgEx < AvgEx2)
                    {
                        return -1 * SortDirection;
                    }
                    else if (AvgEx == AvgEx2)
                    {
                        return 0;
                    }
                    else
                    {
                        return SortDirection;
                    }

                // Compares the raw call counts directly.
                case "Calls":

                    if (first.Calls < second.Calls)
                    {
                        return -1 * SortDirection;
                    }
                    else if (first.Calls == second.Calls)
                    {
                        return 0;
                    }
                    else
                    {
                        return SortDirection;
                    }

                // Compares the suspension time on its own, which is the part that ResponseTime_Net
                // subtracts.
                case "SuspensionTime":

                    if (first.SuspensionTime < second.SuspensionTime)
                    {
                        return -1 * SortDirection;
                    }
                    else if (first.SuspensionTime == second.SuspensionTime)
                    {
                        return 0;
                    }
                    else
                    {
                        return SortDirection;
                    }

                // Orders by how many calls a profile has beyond its RawDataReference. For example,
                // 10 calls against a reference of 7 gives 3.
                case "Blocked_Calls":

                    if ((first.RawDataReference != null) && (second.RawDataReference != null))
                    {
                        // Both operands are cast to long before the subtraction, so the difference
                        // is computed in 64 bits.
                        var callDiff1 = ((long)first.Calls - (long)first.RawDataReference.Calls);
                        var callDiff2 = (((long)second.Calls) - ((long)second.RawDataReference.Calls));
                        if (callDiff1 < callDiff2)
                        {
                            return -1 * SortDirection;
                        }
                        else if (callDiff1 == callDiff2)
                        {
                            // Equal differences do not return 0. They return the difference of the
                            // two objects' hash codes, which is not scaled by SortDirection.
                            return first.GetHashCode() - second.GetHashCode();
                        }
                        else
                        {
                            return SortDirection;
                        }
                    }
                    else
                    {
                        // A missing reference is replaced by a new MethodProfileShort that is
                        // stored on the profile itself. Sorting therefore changes the compared
                        // objects.
                        if (first.RawDataReference == null)
                            first.RawDataReference = new MethodProfileShort();
                        if (second.RawDataReference == null)
                            second.RawDataReference = new MethodProfileShort();

                        // After both references are set, this recursive call takes the first
                        // branch of the same case.
                        return Compare(first, second);
                    }

                // Orders by MethodTime_Value minus the reference's MethodTime. It follows the same
                // tie and missing-reference handling as Blocked_Calls.
                case "Blocked_ResponseTime_Ext":

                    if ((first.RawDataReference != null) && (second.RawDataReference != null))
                    {
                        long sub1 = first.MethodTime_Value - first.RawDataReference.MethodTime;
                        long sub2 = second.MethodTime_Value - second.RawDataReference.MethodTime;
                        if (sub1 < sub2)
                        {
                            return -1 * SortDirection;
                        }
                        else if (sub1 == sub2)
                        {
                            // As in Blocked_Calls, a tie yields an unscaled hash-code difference
                            // instead of 0.
                            return first.GetHashCode() - second.GetHashCode();
                        }
                        else
                        {
                            return SortDirection;
                        }
                    }
                    else
                    {
                        // This attaches missing references and then retries, in the same way as
                        // the Blocked_Calls branch.
                        if (first.RawDataReference == null)
                            first.RawDataReference = new MethodProfileShort();
                        if (second.RawDataReference == null)
                            second.RawDataReference = new MethodProfileShort();

                        return Compare(first, second);
                    }
                // Orders by OwnTime_Value minus the reference's OwnTime, with the same tie and
                // missing-reference handling as the other Blocked columns.
                case "Blocked_UserResponseTime":

                    if ((first.RawDataReference != null) && (second.RawDataReference != null))
                    {
                        long subex1 = first.OwnTime_Value - first.RawDataReference.OwnTime;
                        long subex2 = second.OwnTime_Value - second.RawDataReference.OwnTime;
                        if (subex1 < subex2)
                        {
                            return -1 * SortDirection;
                        }
                        else if (subex1 == subex2)
                        {
                            return first.GetHashCode() - second.GetHashCode();
                        }
                        else
                        {
                            return SortDirection;
                        }
                    }
                    else
                    {
                        if (first.RawDataReference == null)
                            first.RawDataReference = new MethodProfileShort();
                        if (second.RawDataReference == null)
                            second.RawDataReference = new MethodProfileShort();

                        return Compare(first, second);
                    }
                // Any unrecognized SortColumn value, including a misspelled one, sorts by total
                // method time just as "Duration" does.
                default:

                    if (first.MethodTime_Value < second.MethodTime_Value)
                    {
                        return -1 * SortDirection;
                    }
                    else if (first.MethodTime_Value == second.MethodTime_Value)
                    {
                        return 0;
                    }
                    else
                    {
                        return SortDirection;
                    }                   

            }

        }

        #endregion

    }

}
