/*
 * Holds heap statistics for one type, parsed from a tab-separated line of hex fields, and can sum
 * several such records into one total. The constructor reads a fixed prefix (name, count, total,
 * max and min size) and then optional groups whose presence depends only on how many fields the
 * line has. Accumulate adds another record's sizes and counts into this one and widens its min/max
 * range, skipping records named "Free". Once Baseline is set to an earlier snapshot, the *Delta
 * properties report the change since that snapshot; with no Baseline they return the raw value.
 */
using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.Helper;
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Analysis
{
    internal sealed class TypeStatistics
    {
        public TypeStatistics Baseline;
        string typeName;

        int count;
        long totalSize;
        ulong maxSize;
        List<AllocationDetail> detailInfos = new List<AllocationDetail>();

        /// <summary>
        /// Starts at long.MaxValue, so the first UpdateMinMax with any real minimum replaces it; an
        /// instance built with the default constructor and never accumulated reports this starting
        /// value.
        /// </summary>
        ulong minSize = 0x7fffffffffffffff;
        long lohSize;
        int lohCount;

        long retainedSize;
        long retainedCount;

        string moduleFileName;

        long moduleLoadAddress;
        
        long classMetaDataToken;

        long gen0Count;
        long gen1Count;
        long gen2Count;
        long gen3Count;
        long gen4Count;

        long gen0Size;
        long gen1Size;
        long gen2Size;
        long gen3Size;
        long gen4Size;
        long disposeCounts;
        long disposesLeaks;

        int eventHandlerDirectedRootedCount;
        int numberOfPerformanceWarnings;

        public TypeStatistics() { }
        public TypeStatistics(string e)
        {
            // A line starting with '[' throws ArgumentException carrying the whole line, so a
            // caller that feeds mixed lines must catch it or filter those lines out first.
            if (e.StartsWith("[")) throw new ArgumentException(e);
            // At least five fields are required; a shorter line throws IndexOutOfRangeException at
            // m[4].
            string[] m = e.Split(new char[] { '\t' });
            TypeName = m[0];
            // Truncated to int; the same Count also sets how many address/size pairs the detail
            // loops below try to read.
            Count = (int)FromHex(m[1]);
            TotalSize = FromHex(m[2]);
            MaxSize = (ulong)FromHex(m[3]);
            MinSize = (ulong)FromHex(m[4]);
            // With five or six fields the LOH values stay 0, and field 5 on a six-field line is
            // ignored; both LOH values need at least seven fields.
            if (m.Length >= 7)
            {
                LohSize = FromHex(m[5]);
                LohCount = (int)FromHex(m[6]);
            }
            // Field 7 is a flag, and when it is 1, Count address/size pairs follow from field 8.
            // For example, Count 2 reads fields 8-9 and 10-11, and the line must hold every pair
            // or indexing throws IndexOutOfRangeException.
            if (m.Length >= 8)
            {
                // このクラスで追加情報を持っている場合(1)と持っていない場合(0)
                int ec = (int)FromHex(m[7]);
                if (ec == 1)
                {
                    // 追加情報を全て読む
                    for (int i = 0; i < Count; ++i)
                    {
                        AllocationDetail detail = new AllocationDetail();
                        detail.Address = (ulong)FromHex(m[8 + i * 2]);
                        detail.Size = (int)FromHex(m[9 + i * 2]);
                        DetailInfos.Add(detail);
                    }
                }
            }
            // On lines of ten or more fields, fields 7, 8 and 9 are read as metadata token, module
            // load address and module file name.
            if (m.Length >= 10)
            {
                // TypeOnlyで渡されていたClassMetaDataTokenの文字列を、 TypeNameで渡す。
                ClassMetaDataToken = FromHex(m[7]);
                ModuleLoadAddress = FromHex(m[8]);
                ModuleFileName = m[9];
            }
            // In the longest layout the detail flag sits in field 10 and pairs start at field 11;
            // unlike the earlier loop, this one stops early instead of throwing when the line runs
            // out.
            if (m.Length >= 11)
            {
                int ec = (int)FromHex(m[10]);
                if (ec == 1)
                {
                    // 追加情報を全て読む
                    for (int i = 0; i < Count; ++i)
                    {
                        // mn is the size index of pair i. With 14 fields and Count 3, pair 0 reads
                        // fields 11-12, then mn=14 is not below the length, so the loop stops with
                        // one pair.
                        int mn = 12 + i * 2;
                        if (m.Length <= mn) break;
                        AllocationDetail detail = new AllocationDetail();
                        detail.Address = (ulong)FromHex(m[11 + i * 2]);
                        detail.Size = (int)FromHex(m[12 + i * 2]);
                        DetailInfos.Add(detail);
                    }
                }
            }
        }

        public string TypeName { get { return typeName; } set { typeName = value; } }

        public int Count { get { return count; } set { count = value; } }
        /// <summary>
        /// A negative Count is clamped to 0 only when a Baseline exists; without one the raw value
        /// is returned, even if negative. For example, Count 5 with Baseline.Count 8 gives -3, and
        /// Count -1 with Baseline.Count 2 gives -2. The other *Delta properties follow the same
        /// pattern.
        /// </summary>
        public int CountDelta { get { int ec = Count >= 0 ? Count : 0; return Baseline != null ? ec - Baseline.Count : Count; } }

        public long TotalSize { get { return totalSize; } set { totalSize = value; } }
        public long TotalSizeDelta { get { long ec = TotalSize >= 0 ? TotalSize : 0; return Baseline != null ? ec - Baseline.TotalSize : TotalSize; } }

        public ulong MaxSize { get { return maxSize; } set { maxSize = value; } }
        public ulong MinSize { get { return minSize; } set { minSize = value; } }

        public long LohSize { get { return lohSize; } set { lohSize = value; } }
        public long LohSizeDelta { get { long ec = LohSize >= 0 ? LohSize : 0; return Baseline != null ? ec - Baseline.LohSize : LohSize; } }

        public int LohCount { get { return lohCount; } set { lohCount = value; } }
        public int LohCountDelta { get { int ec = LohCount >= 0 ? LohCount : 0; return Baseline != null ? ec - Baseline.LohCount : LohCount; } }

        public long RetainedSize { get { return retainedSize; } set { retainedSize = value; } }
        public long RetainedSizeDelta { get { long ec = RetainedSize >= 0 ? RetainedSize : 0; return Baseline != null ? ec - Baseline.RetainedSize : RetainedSize; } }
        public long RetainedCount { get { return retainedCount; } set { retainedCount = value; } }
        public long RetainedCountDelta { get { long ec = RetainedCount >= 0 ? RetainedCount : 0; return Baseline != null ? ec - Baseline.RetainedCount : RetainedCount; } }

        List<AllocationDetail> DetailInfos { get { return detailInfos; } set { detailInfos = value; } }

        public string ModuleFileName { get { return moduleFileName; } set { moduleFileName = value; } }

        public long ModuleLoadAddress { get { return moduleLoadAddress; } set { moduleLoadAddress = value; } }

        public long ClassMetaDataToken { get { return classMetaDataToken; } set { classMetaDataToken = value; } }

        public long Gen0Count { get { return gen0Count; } set { gen0Count = value; } }
        public long Gen1Count { get { return gen1Count; } set { gen1Count = value; } }
        public long Gen2Count { get { return gen2Count; } set { gen2Count = value; } }
        public long Gen3Count { get { return gen3Count; } set { gen3Count = value; } }
        public long Gen3CountDelta { get { long ec = Gen3Count >= 0 ? Gen3Count : 0; return Baseline != null ? ec - Baseline.Gen3Count : Gen3Count; } }
        public long Gen4Count { get { return gen4Count; } set { gen4Count = value; } }

        public long Gen0Size { get { return gen0Size; } set { gen0Size = value; } }
        public long Gen1Size { get { return gen1Size; } set { gen1Size = value; } }
        public long Gen2Size { get { return gen2Size; } set { gen2Size = value; } }
        public long Gen3Size { get { return gen3Size; } set { gen3Size = value; } }
        public long Gen3SizeDelta { get { long ec = Gen3Size >= 0 ? Gen3Size : 0; return Baseline != null ? ec - Baseline.Gen3Size : Gen3Size; } }
        public long Gen4Size { get { return gen4Size; } set { gen4Size = value; } }

        public long DisposeCounts { get { return disposeCounts; } set { disposeCounts = value; } }
        public long DisposesLeaks { get { return disposesLeaks; } set { disposesLeaks = value; } }

        public int EventHandlerDirectedRootedCount { get { return eventHandlerDirectedRootedCount; } set { eventHandlerDirectedRootedCount = value; } }

        public int NumberOfPerformanceWarnings { get { return numberOfPerformanceWarnings; } set { numberOfPerformanceWarnings = value; } }

        /// <summary>
        /// Adds other's values into this instance in place. A "Free" record changes nothing,
        /// min/max included, while Gen4, retained and module fields are left untouched.
        /// </summary>
        public void Accumulate(TypeStatistics other) {
            if (other.TypeName == "Free") return;

            TotalSize = TotalSize + other.TotalSize;
            Gen0Size = Gen0Size + other.Gen0Size;
            Gen1Size = Gen1Size + other.Gen1Size;
            Gen2Size = Gen2Size + other.Gen2Size;
            Gen3Size = Gen3Size + other.Gen3Size;
            Gen0Count = Gen0Count + other.Gen0Count;
            Gen1Count = Gen1Count + other.Gen1Count;
            Gen2Count = Gen2Count + other.Gen2Count;
            Gen3Count = Gen3Count + other.Gen3Count;

            DisposeCounts = DisposeCounts + other.DisposeCounts;
            DisposesLeaks = DisposesLeaks + other.DisposesLeaks;

            EventHandlerDirectedRootedCount = EventHandlerDirectedRootedCount + other.EventHandlerDirectedRootedCount;
            NumberOfPerformanceWarnings = NumberOfPerformanceWarnings + other.NumberOfPerformanceWarnings;

            Count = Count + other.Count;
            // A nonzero Gen3Count on other stands in for its LohCount. For example, Gen3Count 4
            // with LohCount 7 adds 4, while Gen3Count 0 adds 7; the long is truncated to int.
            if (other.Gen3Count != 0) // .Net 4.5
            {
                LohCount = LohCount + (int)other.Gen3Count;
            }
            else
            {
                LohCount = LohCount + other.LohCount;
            }
            // Same choice for size: a nonzero Gen3Size replaces other's LohSize as the amount
            // added.
            if (other.Gen3Size != 0) // .Net 4.5
            {
                LohSize = LohSize + other.Gen3Size;
            }
            else
            {
                LohSize = LohSize + other.LohSize;
            }
            UpdateMinMax(other);
        }

        /// <summary>
        /// A fresh accumulator has MinSize at its starting maximum and MaxSize 0, so the first
        /// merge takes both of other's values.
        /// </summary>
        void UpdateMinMax(TypeStatistics e)
        {
            if (e.MinSize < MinSize) MinSize = e.MinSize;
            if (e.MaxSize > MaxSize) MaxSize = e.MaxSize;
        }

        static long FromHex(string e)
        {
            return Utility.FromHexString(e);
        }

        public override string ToString()
        {
            // The token and load address appear as at least eight uppercase hex digits; a null
            // ModuleFileName adds nothing after the final space.
            return TypeName + "  " + ClassMetaDataToken.ToString("X8") + " " + ModuleLoadAddress.ToString("X8") + " " + ModuleFileName;
        }
    }
}
