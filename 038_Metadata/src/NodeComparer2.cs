/*
 * Orders FunctionInfo entries by a key chosen from a column title. Assigning SortOrder runs the
 * title through GetColumnType to pick a private SortKey, and the typed Compare switches on that
 * key. The untyped Compare only handles nulls and casts before handing off to the typed one. Most
 * keys compare one primary value, then a secondary value, and finally the difference of the two
 * objects' hash codes, so that distinct entries seldom tie. Most results are multiplied by
 * SortDirection. A few keys store new CallCounters on entries that lack them and then compare
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Metadata
{
    /// <summary>
    /// Implements both the non-generic and generic comparer interfaces, so one instance can serve
    /// either kind of sort call.
    /// </summary>
    public class NodeComparer2 : IComparer, IComparer<FunctionInfo>
    {
        /// <summary>
        /// Starts on the ThreadId key. The title is written straight into columnTitle instead of
        /// through SortOrder, so GetColumnType is not run here and columnType has to be set by hand
        /// to match.
        /// </summary>
        public NodeComparer2()
        {
            columnTitle = Messages.GetCode(1239);
            SortDirection = 1;
            columnType = SortKey.ThreadId;
        }

        /// <summary>
        /// Multiplied into most results, so 1 keeps ascending order and -1 reverses it. The
        /// hash-code tie-breaks, the zero-call rules and the FullName and Hash fallbacks do not use
        /// it.
        /// </summary>
        public int SortDirection = 1;
        string columnTitle;
        /// <summary>
        /// Setting this re-derives columnType from the new title. A title that matches nothing
        /// gives SortKey.Unsorted, and every later typed Compare then throws NotSupportedException
        /// carrying that title. A null value throws inside GetColumnType when Replace is called on
        /// it.
        /// </summary>
        public string SortOrder
        {
            get { return columnTitle; }
            set { columnTitle = value;
                columnType = GetColumnType(value);
            }
        }
        SortKey columnType = SortKey.ThreadId;

        /// <summary>
        /// A null sorts before any non-null entry whatever SortDirection is, and two nulls are
        /// equal. Passing an object of any other type fails the cast with InvalidCastException.
        /// </summary>
        public int Compare(object x, object y)
        {
            FunctionInfo xx = (FunctionInfo)x;
            FunctionInfo yy = (FunctionInfo)y;

            if (xx == null && yy == null) return 0;
            if (xx == null)
                return -1;
            if (yy == null)
                return 1;
            return Compare(xx, yy);
        }

        /// <summary>
        /// Every occurrence of the text for code 6407 is removed first, and then the title is
        /// tested with ordinal, case-sensitive equality. The checks run in order and the first
        /// match wins. Several titles share a key; for example, codes 6604, 6826 and 6912 all give
        /// TotalCalls.
        /// </summary>
        private SortKey GetColumnType(string title)
        {
            title = title.Replace(Messages.GetCode(6407), "");

            if (title == Messages.GetCode(6422)) return SortKey.Label;
            if (title == Messages.GetCode(6445)) return SortKey.ThreadId;
            if (title == Messages.GetCode(6462)) return SortKey.Description;
            if (title == Messages.GetCode(1054)) return SortKey.ClassName;
            if (title == Messages.GetCode(6542)) return SortKey.FullName;
            if (title == Messages.GetCode(6573)) return SortKey.Hash;
            if (title == Messages.GetCode(6604)) return SortKey.TotalCalls;
            if (title == Messages.GetCode(6641)) return SortKey.MethodName;
            if (title == Messages.GetCode(6678)) return SortKey.ParameterCount;
            if (title == Messages.GetCode(6715)) return SortKey.IlSize;
            if (title == Messages.GetCode(6752)) return SortKey.CallsPerSecond;
            if (title == Messages.GetCode(6789)) return SortKey.Identifier;
            if (title == Messages.GetCode(6826)) return SortKey.TotalCalls;
            if (title == Messages.GetCode(6869)) return SortKey.Category;
            if (title == Messages.GetCode(6912)) return SortKey.TotalCalls;
            if (title == Messages.GetCode(6957)) return SortKey.AverageTime;
            if (title == Messages.GetCode(7004)) return SortKey.OwnTime;
            if (title == Messages.GetCode(7051)) return SortKey.Priority;
            if (title == Messages.GetCode(7098)) return SortKey.Weight;
            if (title == Messages.GetCode(7145)) return SortKey.Tag;
            if (title == Messages.GetCode(7192)) return SortKey.Hierarchy;
            if (title == Messages.GetCode(7239)) return SortKey.AverageTime;
            if (title == Messages.GetCode(7280)) return SortKey.AverageOwnTime;
            if (title == Messages.GetCode(7321)) return SortKey.Index;
            if (title == Messages.GetCode(7362)) return SortKey.OwnTime;
            if (title == Messages.GetCode(7397)) return SortKey.TotalTime;
            if (title == Messages.GetCode(7446)) return SortKey.AverageOwnTime;
            if (title == Messages.GetCode(7479)) return SortKey.Signature;
            if (title == Messages.GetCode(7512)) return SortKey.Depth;
            if (title == Messages.GetCode(7545)) return SortKey.Namespace;
            if (title == Messages.GetCode(7578)) return SortKey.SelfTimePerCall;
            if (title == Messages.GetCode(7611)) return SortKey.Location;
            if (title == Messages.GetCode(7644)) return SortKey.Priority;
            if (title == Messages.GetCode(908)) return SortKey.MethodCalls;
            if (title == Messages.GetCode(7683)) return SortKey.Rank;
            if (title == Messages.GetCode(7734)) return SortKey.Category;
            if (title == Messages.GetCode(6487)) return SortKey.Occurrences;
            if (title == Messages.GetCode(7785)) return SortKey.Percentage;
            if (title == Messages.GetCode(7842)) return SortKey.Hierarchy;
            if (title == Messages.GetCode(6059)) return SortKey.Parent;
            if (title == Messages.GetCode(7905)) return SortKey.OwnTime;
            // Unsorted has no case in Compare, so it reaches the default branch and throws.
            return SortKey.Unsorted;
        }

        /// <summary>
        /// Neither argument is checked for null here; only the object overload guards against it.
        /// Most cases use one pattern: return -1 * SortDirection when x's key is smaller,
        /// SortDirection when it is larger, and break ties with a secondary key or the hash
        /// difference.
        /// </summary>
        public int Compare(FunctionInfo x, FunctionInfo y)
        {
            switch (columnType)
            {
                // Example: x.ThreadId 3, y.ThreadId 5, SortDirection -1 returns 1, so x sorts
                // after y. Equal thread ids fall to Name and then to the hash codes.
                case SortKey.ThreadId:
                    if (x.ThreadId < y.ThreadId)
                        return -1 * SortDirection;
                    if (x.ThreadId == y.ThreadId)
                    {
                        int k = string.Compare(x.Name, y.Name) * SortDirection;
                        if (k != 0)
                            return k;
                        // This hash difference is not scaled by SortDirection, so entries tied on
                        // every key keep the same relative order in both directions.
                        return x.GetHashCode() - y.GetHashCode();
                    }
                    return SortDirection;

                // string.Compare(string, string) uses the current culture, and a null name sorts
                // before any non-null name.
                case SortKey.MethodName:
                    int f = string.Compare(x.Name, y.Name) * SortDirection;
                    if (f == 0)
                        return (x.GetHashCode() - y.GetHashCode());
                    return f;

                // Orders by Stats.Sequence and breaks ties on Name, then on the hash codes.
                case SortKey.ClassName:
                    if (x.Stats.Sequence < y.Stats.Sequence)
                        return -1 * SortDirection;
                    if (x.Stats.Sequence == y.Stats.Sequence)
                    {
                        int c = string.Compare(x.Name, y.Name) * SortDirection;
                        if (c == 0)
                            return x.GetHashCode() - y.GetHashCode();
                        return c;
                    }
                    return SortDirection;

                // Both keys share CompareTotalTime: Stats.TotalTime first, then Stats.OwnTime.
                case SortKey.TotalCalls:
                case SortKey.Hierarchy:
                    return CompareTotalTime(x, y);

                // Orders by MeanTime. Equal means fall to Stats.OwnTime, whose difference is only
                // used for its sign.
                case SortKey.AverageTime:
                    if (x.MeanTime < y.MeanTime)
                        return -1 * SortDirection;
                    if (x.MeanTime == y.MeanTime)
                    {
                        int s = Math.Sign((x.Stats.OwnTime - y.Stats.OwnTime) * SortDirection);
                        if (s == 0)
                            return x.GetHashCode() - y.GetHashCode();
                        return s;
                    }
                    return SortDirection;

                // Orders by Stats.ElapsedTime, then by Stats.TotalTime.
                case SortKey.TotalTime:
                    if (x.Stats.ElapsedTime < y.Stats.ElapsedTime)
                        return -1 * SortDirection;
                    if (x.Stats.ElapsedTime == y.Stats.ElapsedTime)
                    {
                        int s = Math.Sign((x.Stats.TotalTime - y.Stats.TotalTime) * SortDirection);
                        if (s == 0)
                            return x.GetHashCode() - y.GetHashCode();
                        return s;
                    }
                    return SortDirection;

                // Orders by Stats.CpuTime, then by Stats.TotalTime.
                case SortKey.OwnTime:
                    if (x.Stats.CpuTime < y.Stats.CpuTime)
                        return -1 * SortDirection;
                    if (x.Stats.CpuTime == y.Stats.CpuTime)
                    {
                        int s = Math.Sign((x.Stats.TotalTime - y.Stats.TotalTime) * SortDirection);
                        if (s == 0)
                            return x.GetHashCode() - y.GetHashCode();
                        return s;
                    }
                    return SortDirection;

                case SortKey.AverageOwnTime:
                    return CompareOwnTime(x, y);

                case SortKey.CallsPerSecond:
                    {
                        // An entry with zero calls always sorts after the other, in both
                        // directions, because a per-call time cannot be computed for it. When both
                        // entries have zero calls the hash code breaks the tie.
                        if (x.Stats.Calls == 0u)
                            return y.Stats.Calls == 0u ? x.GetHashCode() - y.GetHashCode() : 1;
                        // This unscaled -1 pairs with the unscaled 1 above, so both directions
                        // keep zero-call entries at the end.
                        if (y.Stats.Calls == 0u)
                            return -1;
                        // The casts make both divisions long integer divisions, which truncate.
                        // Example: TotalTime 1003 over 4 calls and 1000 over 4 calls both give
                        // 250, so those two entries go on to per-call own time.
                        long ta = x.Stats.TotalTime / (long)x.Stats.Calls;
                        long tb = y.Stats.TotalTime / (long)y.Stats.Calls;
                        if (ta < tb)
                            return -1 * SortDirection;
                        if (ta == tb)
                        {
                            long oa = x.Stats.OwnTime / (long)x.Stats.Calls;
                            long ob = y.Stats.OwnTime / (long)y.Stats.Calls;
                            int s = Math.Sign((oa - ob) * SortDirection);
                            if (s == 0)
                                return x.GetHashCode() - y.GetHashCode();
                            return s;
                        }
                        return SortDirection;
                    }

                // Mirrors the CallsPerSecond case with the two quotients swapped: per-call own
                // time first, then per-call total time. The zero-call handling is the same.
                case SortKey.SelfTimePerCall:
                    {
                        if (x.Stats.Calls == 0u)
                            return y.Stats.Calls == 0u ? x.GetHashCode() - y.GetHashCode() : 1;
                        if (y.Stats.Calls == 0u)
                            return -1;
                        long oa = x.Stats.OwnTime / (long)x.Stats.Calls;
                        long ob = y.Stats.OwnTime / (long)y.Stats.Calls;
                        if (oa < ob)
                            return -1 * SortDirection;
                        if (oa == ob)
                        {
                            long ta = x.Stats.TotalTime / (long)x.Stats.Calls;
                            long tb = y.Stats.TotalTime / (long)y.Stats.Calls;
                            int s = Math.Sign((ta - tb) * SortDirection);
                            if (s == 0)
                                return x.GetHashCode() - y.GetHashCode();
                            return s;
                        }
                        return SortDirection;
                    }

                // Orders by Stats.MinTime alone. Equal values go straight to the hash codes, with
                // no secondary key.
                case SortKey.ParameterCount:
                    if (x.Stats.MinTime < y.Stats.MinTime)
                        return -1 * SortDirection;
                    if (x.Stats.MinTime == y.Stats.MinTime)
                        return x.GetHashCode() - y.GetHashCode();
                    return SortDirection;

                // Same single-key form as above, on Stats.MaxTime.
                case SortKey.IlSize:
                    if (x.Stats.MaxTime < y.Stats.MaxTime)
                        return -1 * SortDirection;
                    if (x.Stats.MaxTime == y.Stats.MaxTime)
                        return x.GetHashCode() - y.GetHashCode();
                    return SortDirection;

                // Same single-key form, on Stats.FirstTime.
                case SortKey.Depth:
                    if (x.Stats.FirstTime < y.Stats.FirstTime)
                        return -1 * SortDirection;
                    if (x.Stats.FirstTime == y.Stats.FirstTime)
                        return x.GetHashCode() - y.GetHashCode();
                    return SortDirection;

                // Same single-key form, on Stats.LastTime.
                case SortKey.Namespace:
                    if (x.Stats.LastTime < y.Stats.LastTime)
                        return -1 * SortDirection;
                    if (x.Stats.LastTime == y.Stats.LastTime)
                        return x.GetHashCode() - y.GetHashCode();
                    return SortDirection;

                // Compares the names of the entries' Parent objects, so both entries need a
                // non-null Parent or this line throws.
                case SortKey.Parent:
                    int p = string.Compare(x.Parent.Name, y.Parent.Name) * SortDirection;
                    if (p == 0)
                        return x.GetHashCode() - y.GetHashCode();
                    return p;

                // CompareCalls orders by Stats.Calls, with only the hash codes as tie-break.
                case SortKey.MethodCalls:
                    return CompareCalls(x, y);

                // Single-key form on Stats.ChildCalls.
                case SortKey.Percentage:
                    if (x.Stats.ChildCalls < y.Stats.ChildCalls)
                        return -1 * SortDirection;
                    if (x.Stats.ChildCalls == y.Stats.ChildCalls)
                        return x.GetHashCode() - y.GetHashCode();
                    return SortDirection;

                case SortKey.Tag:
                    {
                        // This is a floating-point division, so a TotalTime of 0 gives Infinity or
                        // NaN instead of throwing. CompareTo orders NaN below every other value
                        // and treats two NaN values as equal.
                        double ra = (double)x.Stats.OwnTime / x.Stats.TotalTime;
                        double rb = (double)y.Stats.OwnTime / y.Stats.TotalTime;
                        // Example: OwnTime 30 over TotalTime 120 gives 0.25, which sorts before
                        // 0.5. Equal ratios fall to TotalTime.
                        if (ra.CompareTo(rb) < 0)
                            return -1 * SortDirection;
                        if (ra.CompareTo(rb) == 0)
                        {
                            int s = Math.Sign((x.Stats.TotalTime - y.Stats.TotalTime) * SortDirection);
                            if (s == 0)
                                return x.GetHashCode() - y.GetHashCode();
                            return s;
                        }
                        return SortDirection;
                    }

                // Orders by Details.TypeName, then by Name, then by the hash codes.
                case SortKey.Signature:
                    int g = string.Compare(x.Details.TypeName, y.Details.TypeName) * SortDirection;
                    if (g == 0)
                    {
                        g = string.Compare(x.Name, y.Name) * SortDirection;
                        if (g != 0)
                            return g;
                        return x.GetHashCode() - y.GetHashCode();
                    }
                    return g;

                // Orders by the long difference Stats.Calls minus Counters.Calls. This branch only
                // runs when both entries already have counters.
                case SortKey.Location:
                    if (x.Stats.Counters != null && y.Stats.Counters != null)
                    {
                        long ea = (long)x.Stats.Calls - x.Stats.Counters.Calls;
                        long eb = (long)y.Stats.Calls - y.Stats.Counters.Calls;
                        if (ea < eb)
                            return -1 * SortDirection;
                        if (ea == eb)
                            return x.GetHashCode() - y.GetHashCode();
                        return SortDirection;
                    }
                    // Missing counters are created and stored on the entries themselves, so
                    // sorting changes the data being sorted. The recursive call keeps the same
                    // columnType, finds both counters set and takes the branch above.
                    if (x.Stats.Counters == null)
                        x.Stats.Counters = new CallCounters();
                    if (y.Stats.Counters == null)
                        y.Stats.Counters = new CallCounters();
                    return Compare(x, y);

                case SortKey.Index:
                    // When either entry has a positive Kind, both are compared by
                    // Stats.ElapsedTime. The counter-based key applies only when neither Kind is
                    // above zero.
                    if (x.Kind > 0 || y.Kind > 0)
                    {
                        if (x.Stats.ElapsedTime < y.Stats.ElapsedTime)
                            return -1 * SortDirection;
                        if (x.Stats.ElapsedTime == y.Stats.ElapsedTime)
                            return x.GetHashCode() - y.GetHashCode();
                        return SortDirection;
                    }
                    if (x.Stats.Counters != null && y.Stats.Counters != null)
                    {
                        // Orders by TotalTime minus Counters.MethodTime. A missing counter is
                        // filled in below and the comparison is run again, as in the Location
                        // case.
                        long ma = x.Stats.TotalTime - x.Stats.Counters.MethodTime;
                        long mb = y.Stats.TotalTime - y.Stats.Counters.MethodTime;
                        if (ma < mb)
                            return -1 * SortDirection;
                        if (ma == mb)
                            return x.GetHashCode() - y.GetHashCode();
                        return SortDirection;
                    }
                    if (x.Stats.Counters == null)
                        x.Stats.Counters = new CallCounters();
                    if (y.Stats.Counters == null)
                        y.Stats.Counters = new CallCounters();
                    return Compare(x, y);

                // Orders by OwnTime minus Counters.OwnTime, with the same fill-in-and-retry step
                // when counters are missing.
                case SortKey.Identifier:
                    if (x.Stats.Counters != null && y.Stats.Counters != null)
                    {
                        long sa = x.Stats.OwnTime - x.Stats.Counters.OwnTime;
                        long sb = y.Stats.OwnTime - y.Stats.Counters.OwnTime;
                        if (sa < sb)
                            return -1 * SortDirection;
                        if (sa == sb)
                            return x.GetHashCode() - y.GetHashCode();
                        return SortDirection;
                    }
                    if (x.Stats.Counters == null)
                        x.Stats.Counters = new CallCounters();
                    if (y.Stats.Counters == null)
                        y.Stats.Counters = new CallCounters();
                    return Compare(x, y);

                case SortKey.Occurrences:
                    return CompareCount(x, y);

                // Equal full names fall to the sign of the OwnTime difference, which is not scaled
                // by SortDirection and has no hash fallback. Two entries with the same name and
                // the same OwnTime therefore compare as 0.
                case SortKey.FullName:
                    int n = string.Compare(x.Details.FullName, y.Details.FullName) * SortDirection;
                    if (n == 0)
                    {
                        long aa = x.Stats.OwnTime - y.Stats.OwnTime;
                        if (aa > 0)
                            return 1;
                        if (aa < 0)
                            return -1;
                        return 0;
                    }
                    return n;

                // Same form as FullName, but the first key is Details.ClassName.
                case SortKey.Hash:
                    int h = string.Compare(x.Details.ClassName, y.Details.ClassName) * SortDirection;
                    if (h == 0)
                    {
                        long aa = x.Stats.OwnTime - y.Stats.OwnTime;
                        if (aa > 0)
                            return 1;
                        if (aa < 0)
                            return -1;
                        return 0;
                    }
                    return h;

                // CompareOrder orders by Order, then by total time and own time.
                case SortKey.Category:
                    return CompareOrder(x, y);

                // CompareLevel orders by Level, then by Order.
                case SortKey.Priority:
                    return CompareLevel(x, y);

                // Single-key form on Size.
                case SortKey.Weight:
                    if (x.Size < y.Size)
                        return -1 * SortDirection;
                    if (x.Size == y.Size)
                        return x.GetHashCode() - y.GetHashCode();
                    return SortDirection;

                // Single-key form on Position.
                case SortKey.Rank:
                    if (x.Position < y.Position)
                        return -1 * SortDirection;
                    if (x.Position == y.Position)
                        return x.GetHashCode() - y.GetHashCode();
                    return SortDirection;

                // Equal labels fall to CompareOwnTime, so ties use Stats.OwnTime and then
                // Stats.TotalTime.
                case SortKey.Label:
                    int i = string.Compare(x.Label, y.Label) * SortDirection;
                    if (i == 0)
                        return CompareOwnTime(x, y);
                    return i;

                // Uses explicit < and > tests, so the equal case falls through to the hash-code
                // return.
                case SortKey.Description:
                    if (x.Details.IlSize < y.Details.IlSize)
                        return -1 * SortDirection;
                    if (x.Details.IlSize > y.Details.IlSize)
                        return SortDirection;
                    return x.GetHashCode() - y.GetHashCode();

                // Reached by Unsorted, the result for any title GetColumnType does not recognise.
                default:
                    throw new NotSupportedException(SortOrder);
            }
        }

        /// <summary>
        /// Serves the MethodCalls key: Stats.Calls first, and only the hash codes on a tie.
        /// </summary>
        private int CompareCalls(FunctionInfo x, FunctionInfo y)
        {
            if (x.Stats.Calls < y.Stats.Calls)
                return -1 * SortDirection;
            if (x.Stats.Calls == y.Stats.Calls)
                return x.GetHashCode() - y.GetHashCode();
            return SortDirection;
        }

        /// <summary>
        /// Serves the Occurrences key: Count first, and only the hash codes on a tie.
        /// </summary>
        private int CompareCount(FunctionInfo x, FunctionInfo y)
        {
            if (x.Count < y.Count)
                return -1 * SortDirection;
            if (x.Count == y.Count)
                return x.GetHashCode() - y.GetHashCode();
            return SortDirection;
        }

        /// <summary>
        /// Used by the TotalCalls and Hierarchy keys and by the tie in CompareOrder. Equal
        /// TotalTime values fall to the sign of the OwnTime difference, then to the hash codes.
        /// </summary>
        private int CompareTotalTime(FunctionInfo x, FunctionInfo y)
        {
            long ta = x.Stats.TotalTime;
            long tb = y.Stats.TotalTime;
            if (ta < tb)
                return -1 * SortDirection;
            if (ta == tb)
            {
                int s = Math.Sign((x.Stats.OwnTime - y.Stats.OwnTime) * SortDirection);
                if (s == 0)
                    return x.GetHashCode() - y.GetHashCode();
                return s;
            }
            return SortDirection;
        }

        /// <summary>
        /// Used by the AverageOwnTime key and by ties between equal labels. Equal OwnTime values
        /// fall to the sign of the TotalTime difference.
        /// </summary>
        private int CompareOwnTime(FunctionInfo x, FunctionInfo y)
        {
            long oa = x.Stats.OwnTime;
            long ob = y.Stats.OwnTime;
            if (oa < ob)
                return -1 * SortDirection;
            if (oa == ob)
            {
                int s = Math.Sign((x.Stats.TotalTime - y.Stats.TotalTime) * SortDirection);
                if (s == 0)
                    return x.GetHashCode() - y.GetHashCode();
                return s;
            }
            return SortDirection;
        }

        /// <summary>
        /// Level and Order are read into long locals before comparing. Example: levels 2 and 2 with
        /// orders 5 and 7 and SortDirection 1 give Math.Sign(-2), which is -1.
        /// </summary>
        private int CompareLevel(FunctionInfo x, FunctionInfo y)
        {
            long la = x.Level;
            long lb = y.Level;
            if (la < lb)
                return -1 * SortDirection;
            if (la == lb)
            {
                int s = Math.Sign((x.Order - y.Order) * SortDirection);
                if (s == 0)
                    return x.GetHashCode() - y.GetHashCode();
                return s;
            }
            return SortDirection;
        }

        /// <summary>
        /// Equal Order values go to CompareTotalTime, so the full chain is Order, then TotalTime,
        /// then OwnTime, then the hash codes.
        /// </summary>
        private int CompareOrder(FunctionInfo x, FunctionInfo y)
        {
            long oa = x.Order;
            long ob = y.Order;
            if (oa < ob)
                return -1 * SortDirection;
            if (oa == ob)
                return CompareTotalTime(x, y);
            return SortDirection;
        }

        /// <summary>
        /// Private key set chosen by GetColumnType. Unsorted is the only member with no case in
        /// Compare.
        /// </summary>
        private enum SortKey : int
        {
            Unsorted = 0,
            ThreadId = 1,
            MethodName = 2,
            ClassName = 3,
            TotalCalls = 4,
            AverageTime = 5,
            TotalTime = 6,
            OwnTime = 7,
            AverageOwnTime = 8,
            CallsPerSecond = 9,
            SelfTimePerCall = 10,
            ParameterCount = 11,
            IlSize = 12,
            Depth = 13,
            Namespace = 14,
            Parent = 15,
            MethodCalls = 16,
            Percentage = 17,
            Tag = 18,
            Hierarchy = 19,
            Signature = 20,
            Location = 21,
            Index = 22,
            Identifier = 23,
            Occurrences = 24,
            FullName = 25,
            Hash = 26,
            Category = 27,
            Priority = 28,
            Weight = 29,
            Rank = 30,
            Label = 31,
            Description = 32,
        }
    }
}
