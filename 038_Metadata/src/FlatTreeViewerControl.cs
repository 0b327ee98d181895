/*
 * Builds a multi-level aggregation tree from a flat list of call records. GroupRecords buckets
 * records by a text key for the first requested column, sums each bucket into a CallGroup, then
 * recurses on that bucket's records with the remaining columns and stores the result as Children.
 * Groups that get children have Records cleared, so raw records remain only at the deepest level,
 * where FunctionInfo finds them by following first children down.
 */
using System.Collections.Generic;
using System.Text;

namespace Metadata
{
    /// <summary>
    /// Derives from DetailedCallRecord so NumberOfCalls is stored rather than fixed at zero,
    /// letting groups total call counts.
    /// </summary>
    public class CallGroup : DetailedCallRecord
    {
        public List<CallRecord> Records = new List<CallRecord>();
        #region Properties
        public object Text
        {
            get { return _Text; }
            set { _Text = value; }
        }
        /// <summary>
        ///  The kind of operation which takes place from this point on in the recursive group
        /// </summary>
        public CallTreeGrouper.ColumnType GroupBy
        {
            get { return _NextOperation; }
            set { _NextOperation = value; }
        }
        /// <summary>
        /// The expanded data associated with this item
        /// </summary>
        public List<CallGroup> Children
        {
            get
            {
                return _Children;
            }
            // The value must not be null, since the loop over it would throw.
            set
            {
                _Children = value;
                foreach (CallGroup item in _Children)
                {
                    item.Parent = this;
                }
            }
        }
        #endregion
        #region  Private Variables
        object _Text;
        CallTreeGrouper.ColumnType _NextOperation;
        List<CallGroup> _Children;
        #endregion
        #region Flat Performance Data Methods
        /// <summary>
        /// Add additional information to this CallGroup
        /// </summary>
        internal override void Accumulate(CallRecord item)
        {
            base.Accumulate(item);
            Records.Add(item);
        }
        /// <summary>
        /// Sum up values over the hierarchy
        /// </summary>
        internal void Accumulate(CallGroup item)
        {
            base.Accumulate(item);
        }
        public override FunctionDetails FunctionInfo
        {
            // Follows the first child at each level down to a group with null Children and reports
            // the FunctionInfo of its first record; returns null when that list is empty. The
            // setter's stored value is never read here.
            get
            {
                List<CallRecord> list = Records;
                List<CallGroup> items = Children;
                while (items != null && items.Count > 0)
                {
                    List<CallGroup> next = items[0].Children;
                    if (next == null)
                        break;
                    items = next;
                }
                if (items != null)
                    list = items[0].Records;
                if (list.Count == 0)
                    return null;
                return list[0].FunctionInfo;
            }
            set
            {
                base.FunctionInfo = value;
            }
        }
        #endregion
    }
    public class CallTreeGrouper
    {
        List<CallRecord> _Items;
        public CallTreeGrouper(List<CallRecord> items)
        {
            _Items = items;
        }
        public List<CallGroup> GroupRecords(List<ColumnType> groupChoices, TidPredicate filter)
        {
            // groupChoices must hold at least one column. With [Thread, Layer] and records on
            // threads 1, 1, 2, this level makes groups "1" and "2", each then split by layer.
            ColumnType choice = groupChoices[0];
            Dictionary<string, CallGroup> dict = new Dictionary<string, CallGroup>();

            foreach (CallRecord item in _Items)
            {
                CallGroup newitem;
                 string text = CalcText(choice, item);
                // A true result from the filter excludes the record.
                if (filter(item.ThreadId))
                    continue;
                if (!dict.TryGetValue(text, out newitem))
                {
                    // Identity fields come from the first record with this key; later records only
                    // add to its totals.
                    newitem = new CallGroup();
                    newitem.GroupBy = choice;
                    newitem.BlockInfo = item.BlockInfo;
                    newitem.ThreadId = item.ThreadId;
                    newitem.FunctionId = item.FunctionId;
                    dict[text] = newitem;
                }
                newitem.Accumulate(item);
            }
            foreach (CallGroup item in dict.Values)
            {
                List<ColumnType> nextGroup = groupChoices.GetRange(1, groupChoices.Count - 1);
                if( nextGroup.Count > 0 )
                {
                    // Totals stay on this group after Records is cleared; the raw records live on
                    // in the leaves.
                    item.Children = new CallTreeGrouper(item.Records).GroupRecords(nextGroup, filter);
                    item.Records.Clear();
                }
            }
            return new List<CallGroup>(dict.Values);
        }
        /// <summary>
        /// Joins each column's key with "###", e.g. thread 7 under [Thread, Layer] gives "7###"
        /// then the layer name.
        /// </summary>
        string Text(List<ColumnType> groupChoices, CallRecord item)
        {
            StringBuilder builder = new StringBuilder();

            for( int i=0;i < groupChoices.Count; ++i )
            {
                builder.Append(CalcText(groupChoices[i], item));
                if (i < groupChoices.Count - 1)
                {
                    builder.Append("###");
                }
            }
            return builder.ToString();
        }
        string CalcText(ColumnType choice, CallRecord item)
        {
            string result = null;

            // Time needs a non-null BlockInfo. A null result or a choice without a case, such as
            // None, becomes "()", so those records share one group.
            switch (choice)
            {
                case ColumnType.Layer:
                    result = item.LayerName;
                    break;
                case ColumnType.Thread:
                    result = item.ThreadId.ToString();
                    break;
                case ColumnType.Time:
                    result = item.BlockInfo.StartKey.ToString();
                    break;
                case ColumnType.Namespace:
                    result = item.FunctionInfo == null ? null : item.FunctionInfo.Namespace;
                    break;
                case ColumnType.ModulePath:
                    result = item.FunctionInfo == null ? null : item.FunctionInfo.FilePath;
                    break;
                case ColumnType.ClassName:
                    result = item.FunctionInfo == null ? null : item.FunctionInfo.ClassName;
                    break;
            }
            if (result == null)
                result = "()";
            return result;
        }
        public enum ColumnType
        {
            Layer = 1,
            Thread = 2,
            Time = 3,
            Namespace = 5,
            ModulePath = 6,
            ClassName = 7,
            None = 4,
        }
    }
}
