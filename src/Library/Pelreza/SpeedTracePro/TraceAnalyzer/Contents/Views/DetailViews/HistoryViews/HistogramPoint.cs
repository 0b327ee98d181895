/*
 * Buckets trace nodes into histogram ranges and orders the buckets for display. A HistogramPoint
 * is keyed by the lower limit of its range and counts the nodes added to it.
 * HistogramPointComparer sorts points by range or by count, chosen through SortColumn, with
 * SortDirection giving the order.
 */
using System;
using System.Collections.Generic;
using Pelreza.SpeedTrace.TraceProcessing;

using System.Windows.Forms;
using System.Collections;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.HistoryViews
{
    public class HistogramPoint
    {
        public double RangeLowerLimitNanos { get; set; }
        public double Count;
        List<TraceNode >TraceNodes = new List<TraceNode>();


        public HistogramPoint(double rangeLowerLimit)
        {
            this.RangeLowerLimitNanos = rangeLowerLimit;
        }

        /// <summary>
        /// Each call adds one to Count for this bucket.
        /// </summary>
        public void Add(Pelreza.SpeedTrace.TraceProcessing.TraceNode tn)
        {
            Count++;
        }
    }


    public class HistogramPointComparer : IComparer, IComparer<HistogramPoint>
    {
        public HistogramPointComparer()
        {
        }

        /// <summary>
        /// The default of -1 inverts each comparison, so larger values sort first: a.Count 3
        /// against b.Count 5 returns -1 * -1 = 1, placing a after b. A value of 1 gives ascending
        /// order.
        /// </summary>
        public int SortDirection = -1;

        string sortColumn;

        enum SortMode
        {
            ByRange,
            ByCount,
        }
        SortMode sortEnum;

        public string SortColumn
        {
            get
            {
                return sortColumn;
            }
            // Setting the column also fixes the mode that Compare reads, so it has to be set
            // before sorting.
            set
            {
                sortColumn = value;
                sortEnum = SortColumnValueToEnum(value);
            }
        }


        /// <summary>
        /// Count and Percent both sort by count. Null or empty falls back to range order, and any
        /// other name throws NotImplementedException.
        /// </summary>
        SortMode SortColumnValueToEnum(string a)
        {
            switch (a)
            {
                case "LowerLimit":
                    return SortMode.ByRange;
                case "Count":
                case "Percent":
                    return SortMode.ByCount;
                case null:
                case "":
                    return SortMode.ByRange;
                default:
                    throw new NotImplementedException(a);
            }
        }

        public int Compare(object x, object y)
        {
            // An argument of any other type fails at this cast.
            HistogramPoint a = (HistogramPoint)x;
            HistogramPoint b = (HistogramPoint)y;

            return Compare(a, b);
        }


        public int Compare(HistogramPoint a, HistogramPoint b)
        {
            switch (sortEnum)
            {
                case SortMode.ByCount:
                    // A tie on the primary key falls to the other key, then to the difference of
                    // hash codes, so distinct equal points still get an order.
                    if (a.Count < b.Count) return -1 * SortDirection;
                    else if (a.Count == b.Count)
                    {
                        if (a.RangeLowerLimitNanos < b.RangeLowerLimitNanos) return -1 * SortDirection;
                        else if (a.RangeLowerLimitNanos == b.RangeLowerLimitNanos)
                        {
                            return a.GetHashCode() - b.GetHashCode();
                        }
                        else return +SortDirection;
                    }
                    else return SortDirection;

                case SortMode.ByRange:
                    if (a.RangeLowerLimitNanos < b.RangeLowerLimitNanos) return -1 * SortDirection;
                    else if (a.RangeLowerLimitNanos == b.RangeLowerLimitNanos)
                    {
                        if (a.Count < b.Count) return -1 * SortDirection;
                        else if (a.Count == b.Count)
                        {
                            return a.GetHashCode() - b.GetHashCode();
                        }
                        else return +SortDirection;
                    }
                    else return SortDirection;
                default:
                    break;
            }
            return 0;
        }
    }

}
