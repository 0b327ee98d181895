namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    using System;
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;
    using Infralution.Controls.VirtualTree;
    using TraceViewer;

    public partial class TraceView : DockContent, ITraceView, IContextMenuHandler
    {
        #region Search

        /// <summary>
        /// Searches the text forward from the selected row.
        /// </summary>
        /// <param name="pattern">The value.</param>
        /// <param name="isCaseSensitive">if set to <c>true</c> the search is case sensitive.</param>
        /// <param name="isBeginningOfCell">if set to <c>false</c> the pattern is wrapped with separators.</param>
        /// <param name="isExactMatch">exact match flag.</param>
        /// <returns><c>true</c> if value is found.</returns>
        public bool FindNext(string pattern, bool isCaseSensitive, bool isBeginningOfCell, bool isExactMatch)
        {
            // isExactMatch is not read in this method.
            traceTree.AllowAutoScrollMainColumn = true;

            // When not matching at the start of a cell, the pattern is wrapped with separators.
            // Wrapping happens before lowering, so the separator characters are lowered too when
            // the search ignores case.
            if (!isBeginningOfCell)
            {
                pattern = WrapWithSeparator(pattern);
            }

            if (!isCaseSensitive)
            {
                // Ignoring case works by lowering both the pattern and, below, each candidate
                // text. Both sides must go through the same ToLower call.
                pattern = pattern.ToLower();
            }

            Row selectedRow = traceTree.SelectedRow ?? traceTree.RootRow;

            // Pre-order walk that starts after the selected row, so the selected row itself is
            // never tested again. With no selection it starts below RootRow, and RootRow is never
            // a candidate.
            for (Row row = GetNextRow(selectedRow); null != row; row = GetNextRow(row))
            {
                string text = "";

                if (row.Item is TraceNode)
                {
                    TraceNode detailRow = (TraceNode)row.Item;
                    text = detailRow.Caption;
                }
                else if (row.Item is CategoryItem)
                {
                    text = StringTable.ReadString(92388);
                }
                else if (row.Item is ThreadItem)
                {
                    text = StringTable.ReadString(92423);
                }
                else if (row.ParentRow.Item is CategoryItem)
                {
                    TraceNode detailParentRow = row.ParentRow.ParentRow.Item as TraceNode;
                    // For a category child, the summary is taken from the grandparent node's data
                    // at this row's ChildIndex. The child rows are therefore expected to line up
                    // index for index with that data.
                    text = null != detailParentRow
                               ? String.Format(StringTable.ReadString(92491), GetSummary(detailParentRow.GetData(row.ChildIndex)), row.Item)
                               : String.Format(StringTable.ReadString(92464), row.Item);
                }
                else if (row.ParentRow.Item is ThreadItem)
                {
                    TraceNode detailParentRow = row.ParentRow.ParentRow.Item as TraceNode;
                    // If there is no parent node or process, text stays empty and is still passed
                    // to the matcher.
                    if (null != detailParentRow && null != detailParentRow.ActualProcess)
                    {
                        string genericName = detailParentRow.ActualProcess.GenericProcessName;
                        genericName = null != genericName
                                          ? GetSummary(genericName)
                                          : StringTable.ReadString(16030);

                        if (null != row.Item)
                            text = String.Format(StringTable.ReadString(92491), genericName, row.Item);
                        else
                            text = genericName + StringTable.ReadString(92506);
                    }
                }
                else if (row.Item is string)
                {
                    text = row.Item as string;
                }
                else
                {
                    text = row.Item.ToString();
                }

                if (!isCaseSensitive)
                    text = text.ToLower();

                bool result = TextMatcher.Like(pattern, text);
                if (result)
                {
                    expandMenuItem2.Enabled = true;
                    collapseMenuItem3.Enabled = true;

                    traceTree.SelectedRow = row;
                    traceTree.Refresh();
                    traceTree.Focus();
                    return true;
                }
            }

            // Only the expand item is enabled when a forward search finds nothing. The backward
            // search enables only the collapse item instead.
            expandMenuItem2.Enabled = true;

            traceTree.Refresh();
            traceTree.Focus();
            return false;
        }

        /// <summary>
        /// Pre-order successor. Descend to the first child if there is one, otherwise climb to the
        /// next sibling of the nearest ancestor that has one. Returns null after the last row of
        /// the tree.
        /// </summary>
        private static Row GetNextRow(Row list)
        {
            if (list.ChildItems.Count > 0)
            {
                return list.ChildRowByIndex(0);
            }
            else
            {
                Row returnValue = GetNextRowAfterSubtree(list);
                return returnValue;
            }
        }

        /// <summary>
        /// Gets the next row after the subtree of the given row.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns></returns>
        private static Row GetNextRowAfterSubtree(Row row)
        {
            int index = row.ChildIndex;
            Row parent = row.ParentRow;

            if (null == parent)
            {
                return null;
            }

            index++;

            if (parent.ChildItems.Count > index)
            {
                return parent.ChildRowByIndex(index);
            }
            else
            {
                Row returnValue = GetNextRowAfterSubtree(parent);
                return returnValue;
            }
        }

        /// <summary>
        /// Searches the text previous.
        /// </summary>
        /// <param name="pattern">The value.</param>
        /// <param name="isCaseSensitive">if set to <c>true</c> the search is case sensitive.</param>
        /// <param name="isBeginningOfCell">if set to <c>false</c> the pattern is wrapped with separators.</param>
        /// <param name="isExactMatch">exact match flag.</param>
        /// <returns><c>true</c> if value is found.</returns>
        public bool FindPrevious(string pattern, bool isCaseSensitive, bool isBeginningOfCell, bool isExactMatch)
        {
            traceTree.AllowAutoScrollMainColumn = true;

            if (!isBeginningOfCell)
            {
                pattern = WrapWithSeparator(pattern);
            }

            if (!isCaseSensitive)
            {
                pattern = pattern.ToLower();
            }

            // With no selection the backward search starts from the last leaf of the whole tree.
            // That leaf is skipped, because the loop begins at its predecessor.
            Row row = traceTree.SelectedRow ?? GetLastLeaf(traceTree.RootRow);

            for (Row row2 = GetPreviousRow(row); null != row2; row2 = GetPreviousRow(row2))
            {
                // A row with no item, other than a thread child, ends the backward search as not found. This test runs before
                // the type checks, so row2.Item.ToString() below is never reached with null.
                if (null == row2.Item && !(row2.ParentRow?.Item is ThreadItem))
                {
                    collapseMenuItem3.Enabled = true;
                    return false;
                }

                string text = string.Empty;

                if (row2.Item is TraceNode)
                {
                    TraceNode detailRow = (TraceNode)row2.Item;
                    text = detailRow.Caption;
                }
                else if (row2.Item is CategoryItem)
                {
                    text = StringTable.ReadString(92388);
                }
                else if (row2.Item is ThreadItem)
                {
                    text = StringTable.ReadString(92423);
                }
                else if (row2.ParentRow.Item is CategoryItem)
                {
                    TraceNode detailParentRow = row2.ParentRow.ParentRow.Item as TraceNode;
                    text = null != detailParentRow
                               ? String.Format(StringTable.ReadString(92491), GetSummary(detailParentRow.GetData(row2.ChildIndex)), row2.Item)
                               : String.Format(StringTable.ReadString(92464), row2.Item);
                }
                else if (row2.ParentRow.Item is ThreadItem)
                {
                    TraceNode detailParentRow = row2.ParentRow.ParentRow.Item as TraceNode;
                    if (null != detailParentRow?.ActualProcess)
                    {
                        string genericName = detailParentRow.ActualProcess.GenericProcessName;
                        genericName = null != genericName
                                          ? GetSummary(genericName)
                                          : StringTable.ReadString(16030);

                        if (null != row2.Item)
                            text = String.Format(StringTable.ReadString(92491), genericName, row2.Item);
                        else
                            text = genericName + StringTable.ReadString(92506);
                    }
                }
                else if (row2.Item is string)
                {
                    text = (string)row2.Item;
                }
                else
                {
                    text = row2.Item.ToString();
                }

                if (!isCaseSensitive)
                    text = text.ToLower();

                bool result = TextMatcher.Like(pattern, text);
                if (result)
                {
                    expandMenuItem2.Enabled = true;
                    collapseMenuItem3.Enabled = true;

                    traceTree.SelectedRow = row2;
                    traceTree.Refresh();
                    traceTree.Focus();
                    return true;
                }
            }

            collapseMenuItem3.Enabled = true;

            traceTree.Refresh();
            traceTree.Focus();
            return false;
        }

        /// <summary>
        /// Gets the last leaf.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns></returns>
        private static Row GetLastLeaf(Row row)
        {
            if (!(0 < row.ChildItems.Count))
                return row;

            Row child = row.ChildRowByIndex(row.ChildItems.Count - 1); // last child

            return GetLastLeaf(child);
        }

        /// <summary>
        /// Gets the previous row.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <returns></returns>
        private static Row GetPreviousRow(Row list)
        {
            int index = list.ChildIndex;
            Row parent = list.ParentRow;

            if (null == parent)
            {
                return null;
            }

            index--;

            if (0 > index)
            {
                return parent;
            }
            else
            {
                Row row = parent.ChildRowByIndex(index);
                Row returnValue = GetDeepestLastChild(row);
                return returnValue;
            }
        }

        /// <summary>
        /// Gets the deepest last child.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns></returns>
        private static Row GetDeepestLastChild(Row row)
        {
            if (!(row.ChildItems.Count > 0))
                return row;

            Row child = row.ChildRowByIndex(row.ChildItems.Count - 1); // last child
            Row returnValue = GetDeepestLastChild(child);
            return returnValue;
        }

        #endregion

        /// <summary>
        /// Defines the view mode.
        /// </summary>
        private enum ViewMode
        {
            /// <summary>
            /// Default2
            /// </summary>
            Default2,
            /// <summary>
            /// NonContiguous
            /// </summary>
            NonContiguous
        }
    }
}


namespace TraceViewer
{
    using System.Data;
    using Infralution.Controls.VirtualTree;

    /// <summary>
    /// Implements the data lookup editor.
    /// </summary>
    public class DataRowLookupEditor : DataLookupEditor
    {
        /// <summary>
        ///  The base column of a data table.
        /// </summary>
        private readonly DataColumn mBaseColumn;

        public DataRowLookupEditor(DataColumn column, bool useConstantDisplayMembers) : base(column, useConstantDisplayMembers)
        {
            // Takes the first primary key column of the table. The table must define a primary
            // key, otherwise indexing PrimaryKey[0] throws.
            mBaseColumn = column.Table.PrimaryKey[0];
        }

        /// <summary>
        /// Gets value of item column
        /// </summary>
        /// <param name="item">Data row object</param>
        protected override object GetValue(object item)
        {
            // Items that are not DataRowView yield DBNull rather than null.
            DataRowView dataRowView = item as DataRowView;
            if (null != dataRowView)
                return dataRowView[mBaseColumn.ColumnName];
            else
                return System.DBNull.Value;
        }
    }
}

namespace TraceViewer
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// Implements a bounded navigation history.
    /// </summary>
    public class NavigationHistory
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ArrayList> mBuffer;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mIndexLastRead;
        /// <summary>
        /// Index of the newest valid entry. It is kept in step with the buffer only by Record,
        /// Clear and the constructor.
        /// </summary>
        private int mLastIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationHistory"/> class.
        /// </summary>
        public NavigationHistory()
        {
            this.mBuffer = new List<ArrayList>();
            this.mIndexLastRead = this.mLastIndex = -1;
        }

        /// <summary>
        /// predefined size of <see cref="NavigationHistory"/>
        /// </summary>
        public static int MaxHistorySize = 100;

        /// <summary>
        /// Gets and sets the internal buffer
        /// </summary>
        public List<ArrayList> Buffer
        {
            get => this.mBuffer;
            set => this.mBuffer = value;
        }

        /// <summary>
        /// Gets and sets the index of the last item read from the buffer
        /// </summary>
        public int IndexLastRead
        {
            get => this.mIndexLastRead;
            set => this.mIndexLastRead = value;
        }

        /// <summary>
        /// Removes all Items from the buffer
        /// </summary>
        public void Clear()
        {
            this.mBuffer.Clear();
            this.mIndexLastRead = this.mLastIndex = -1;
        }

        /// <summary>
        /// Adds an item to the buffer
        /// </summary>
        /// <param name="item"></param>
        public void Record(ArrayList item)
        {
            //remove all items after the last index read
            while (this.mBuffer.Count > IndexLastRead + 1)
            {
                this.mBuffer.RemoveAt(this.mBuffer.Count - 1);
            }
            //remove first items if limit is reached
            while (this.mBuffer.Count >= MaxHistorySize)
            {
                this.mBuffer.RemoveAt(0);
            }
            //add it and increase the counter
            this.mBuffer.Add(item);
            // After a record, the read position and the last index both point at the new entry.
            IndexLastRead = this.mBuffer.Count - 1;
            this.mLastIndex = IndexLastRead;
        }

        /// <summary>
        /// returns the previous item from the buffer (if existent)
        /// </summary>
        /// <param name="firstItem">
        ///<c>true</c> if the contained item is the first one of the buffer
        /// and there is no chance to return a previous item</param>
        /// <returns>instance of <see cref="ArrayList"/></returns>
        public ArrayList GoBack(ref bool firstItem)
        {
            // return the previous item from the list if existing
            if (IndexLastRead > 0)
            {
                IndexLastRead--;
            }

            // firstItem is true once the position is 0, and also when the buffer is empty and the
            // position is -1.
            if (IndexLastRead > 0)
            {
                firstItem = false;
            }
            else
            {
                firstItem = true;
            }

            // Returns null on an empty buffer, where the position stays -1.
            return IndexLastRead >= 0 && IndexLastRead < this.mBuffer.Count ? this.mBuffer[IndexLastRead] : null;
        }

        /// <summary>
        /// returns the next item from the buffer
        /// </summary>
        /// <param name="lastItem">(
        /// <c>true</c> if the return item is equal to the last
        /// item of the buffer
        /// </param>
        /// <returns>instance of <see cref="ArrayList"/></returns>
        public ArrayList GoForward(ref bool lastItem)
        {
            // Moving past the newest entry is clamped back to it, and lastItem is set true.
            IndexLastRead += 1;

            if (this.mLastIndex == IndexLastRead)
            {
                lastItem = true;
            }
            else if (IndexLastRead > this.mLastIndex)
            {
                lastItem = true;
                IndexLastRead = this.mLastIndex;
            }
            else
            {
                lastItem = false;
            }

            // On an empty buffer mLastIndex is -1, so this indexes -1 and throws.
            return this.mBuffer[IndexLastRead];
        }

        /// <summary>
        /// Steps to the item at the given index.
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="firstItem"><c>true</c> if the contained item is the first one of the buffer</param>
        /// <param name="lastItem"><c>true</c> if the contained item is the last one of the buffer</param>
        /// <returns>item or null</returns>
        public ArrayList GoToIndex(int index, ref bool firstItem, ref bool lastItem)
        {
            // Out-of-range indices return null and leave the position and both flags unchanged.
            if (0 > index)
                return null;
            if (this.mBuffer.Count <= index)
                return null;
            IndexLastRead = index;

            var returnValue = this.mBuffer[index];

            firstItem = (0 == IndexLastRead);
            // lastItem compares against mLastIndex, not Count - 1. The two differ only if Buffer
            // is replaced through its setter.
            lastItem = (IndexLastRead == this.mLastIndex);

            return returnValue;
        }
    }
}

namespace TraceViewer
{
    using System.Diagnostics;

    /// <summary>
    /// Stores an item together with its parent and grandparent.
    /// </summary>
    public class TreeRowInfo
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TraceNode mGrandParent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object mItem;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object mParent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeRowInfo"/> class.
        /// </summary>
        public TreeRowInfo()
        {
        }

        /// <summary>
        /// Gets and sets the grandparent <see cref="TraceNode"/> of the item.
        /// </summary>
        public TraceNode GrandParent
        {
            get => this.mGrandParent;
            set => this.mGrandParent = value;
        }

        /// <summary>
        /// Gets and sets the item.
        /// </summary>
        public object Item
        {
            get => this.mItem;
            set => this.mItem = value;
        }

        /// <summary>
        /// Gets and sets the parent of the item.
        /// </summary>
        public object Parent
        {
            get => this.mParent;
            set => this.mParent = value;
        }

        /// <summary>
        /// Gets and sets the value of the item.
        /// </summary>
        public string Value
        {
            get => this.mValue;
            set => this.mValue = value;
        }
    }
}
