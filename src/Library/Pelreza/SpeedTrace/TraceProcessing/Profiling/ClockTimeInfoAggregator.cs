using System.Collections.Generic;
using Pelreza.SpeedTrace.Engine;

namespace Pelreza.SpeedTrace.TraceProcessing.Profiling
{
    /// <summary>
    /// Groups the clock time entries of a trace (own time per method and thread) by up to three
    /// columns for the layer breakdown: each level's groups sum the own time of what they hold.
    /// </summary>
    public static class ClockTimeInfoAggregator
    {
        public enum ColumnType
        {
            NONE,
            TIME,
            THREAD,
            CLASS,
            NAMESPACE,
            MODULE,
            LAYER,
        }

        public static List<AggregationValue> Aggregate(IEnumerable<BlockInfoClockInfoEntry> entries, IList<ColumnType> grouping)
        {
            List<ColumnType> levels = new List<ColumnType>();
            foreach (ColumnType column in grouping)
                if (column != ColumnType.NONE)
                    levels.Add(column);
            return Group(new List<BlockInfoClockInfoEntry>(entries), levels, 0);
        }

        private static List<AggregationValue> Group(List<BlockInfoClockInfoEntry> entries, List<ColumnType> levels, int level)
        {
            Dictionary<string, AggregationValue> groups = new Dictionary<string, AggregationValue>();
            List<AggregationValue> result = new List<AggregationValue>();
            ColumnType column = level < levels.Count ? levels[level] : ColumnType.NONE;
            foreach (BlockInfoClockInfoEntry entry in entries)
            {
                string key = KeyOf(entry, column);
                AggregationValue group;
                if (!groups.TryGetValue(key, out group))
                {
                    group = new AggregationValue { GroupBy = column, ThreadID = entry.ThreadID, MethodID = entry.MethodID, FunctionInfo = entry.FunctionInfo };
                    groups[key] = group;
                    result.Add(group);
                }
                group._events.Add(entry);
                group.OwnTime += entry.OwnTime;
                group.NumberOfCalls += entry.NumberOfCalls;
            }
            if (level + 1 < levels.Count)
                foreach (AggregationValue group in result)
                    group.Children = Group(group._events, levels, level + 1);
            return result;
        }

        private static string KeyOf(BlockInfoClockInfoEntry entry, ColumnType column)
        {
            MemberFunctionInfo info = entry.FunctionInfo;
            switch (column)
            {
                case ColumnType.THREAD:
                    return entry.ThreadID.ToString();
                case ColumnType.CLASS:
                    return info == null ? "" : info.Namespace + "::" + info.ClassName;
                case ColumnType.NAMESPACE:
                    return info == null ? "" : info.Namespace;
                case ColumnType.MODULE:
                    return info == null ? "" : info.Module;
                case ColumnType.LAYER:
                    return entry.Layer;
                case ColumnType.TIME:
                    return entry.BlockInfo == null ? "" : entry.BlockInfo.EndTimeStampForBlockStart.ToString();
                default:
                    return "";
            }
        }
    }
}
