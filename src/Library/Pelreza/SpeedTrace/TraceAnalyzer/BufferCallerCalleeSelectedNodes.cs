/*
 * Keeps a capped back-and-forward history of selected nodes, in two classes with the same logic:
 * one for caller/callee entries and a generic one for call stack items. Writing a node drops every
 * entry after the current read position, trims the oldest entries to stay within 100, appends the
 * node, and moves both the read and written markers to it. Navigating backward or forward moves
 * the read index within 0 to the last written index and reports through ref flags whether an end
 * was reached. A tree control here also draws an up-arrow cell in the column named "Parent".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Pelreza.SpeedTrace.TraceProcessing;
using Infralution.Controls.VirtualTree;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	/// <summary>
	/// A class which internally holds its items in a list and returns them as they are navigated.
	/// </summary>
	public class BufferCallerCalleeSelectedNodes
	{
		private const int SELECTED_NODES_BUFFER_SIZE = 100;

		private readonly List<CallerCalleeEntry> mySelectedNodes;
		/// <summary>
		/// -1 marks an empty history; it is reset to -1 with the read index on Clear.
		/// </summary>
		private int myIndexLastWritten = -1;
		private int myIndexLastRead = -1;

		public BufferCallerCalleeSelectedNodes()
		{
			mySelectedNodes = new List<CallerCalleeEntry>();
			myIndexLastWritten = myIndexLastRead = -1;
		}

		public int IndexLastRead
		{
			get { return myIndexLastRead; }
			set { myIndexLastRead = value; }
		}

		public void Clear()
		{
            mySelectedNodes.Clear();
            myIndexLastWritten = myIndexLastRead = -1;
		}

		public void WriteToBuffer(CallerCalleeEntry node)
		{
			// Remove all newer entries.
			while (mySelectedNodes.Count > IndexLastRead + 1)
			{
				// After navigating back, a new write discards the forward entries. Example: 5
				// entries, read index 2: indices 4 and 3 are removed, the node is added at 3, and
				// both markers become 3.
				mySelectedNodes.RemoveAt(mySelectedNodes.Count - 1);
			}
			// Remove previous entries.
			while (mySelectedNodes.Count >= SELECTED_NODES_BUFFER_SIZE)
			{
				// At 100 entries the oldest is removed before adding, so the count stays at 100
				// and every kept entry shifts down one index.
				mySelectedNodes.RemoveAt(0);
			}
			mySelectedNodes.Add(node);
			IndexLastRead = mySelectedNodes.Count - 1;
            myIndexLastWritten = IndexLastRead;
		}

		public CallerCalleeEntry NavigateBackward(ref bool isStartReached)
		{
			// The index stops at 0, so going back from the first entry returns it again with
			// isStartReached true; an empty history keeps -1 and returns null.
			if (IndexLastRead > 0)
				--IndexLastRead;
			isStartReached = IndexLastRead <= 0;
			if (IndexLastRead < 0)
				return null;
			if (IndexLastRead >= mySelectedNodes.Count)
				return null;
            return mySelectedNodes[IndexLastRead];
		}

		public CallerCalleeEntry NavigateForward(ref bool isEndReached)
		{
            // Example: written index 3, read index 3: the increment gives 4, which is clamped back
            // to 3, so the last entry is returned with isEndReached true. On an empty history -1
            // becomes 0, is clamped to -1, and null is returned.
            ++IndexLastRead;
            if (IndexLastRead == myIndexLastWritten)
            {
                isEndReached = true;
            }
            else if (IndexLastRead > myIndexLastWritten)
            {
                isEndReached = true;
                IndexLastRead = myIndexLastWritten;
            }
            else
            {
                isEndReached = false;
            }
            return IndexLastRead < 0 ? null : mySelectedNodes[IndexLastRead];
		}

        public void SetIndexLastRead(int index, ref bool isStartReached, ref bool isEndReached)
		{
			// An index outside the stored entries leaves the read index and both flags unchanged.
			if (0 > index)
				return;
			if (mySelectedNodes.Count <= index)
			    return;
            IndexLastRead = index;
			isStartReached = (IndexLastRead == 0);
            isEndReached = (IndexLastRead == myIndexLastWritten);
		}
	}

    /// <summary>
    /// The class constraint lets the navigation methods return null for an empty history.
    /// </summary>
    public class BufferCallStackSelectedNodes<T> where T : class
	{
		private const int SELECTED_NODES_BUFFER_SIZE = 100;

        private List<T> myBuffer;
		private int myIndexLastRead;
        private int myIndexLastWritten;

		/// <summary>
		/// Initializes a new instance of the <see cref="BufferCallStackSelectedNodes{T}"/> class.
		/// </summary>
		public BufferCallStackSelectedNodes()
		{
            myBuffer = new List<T>();
            myIndexLastRead = myIndexLastWritten = -1;
		}

		/// <summary>
		/// Gets or sets the index last one was read.
		/// </summary>
		/// <value>The index last read.</value>
		public int IndexLastRead
		{
			get { return myIndexLastRead; }
			// The private setter means outside code can move the read position only through
			// SetIndexLastRead, which checks the range.
			private set { myIndexLastRead = value; }
		}

		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear()
		{
            myBuffer.Clear();
            myIndexLastRead = myIndexLastWritten = -1;
		}

		public void WriteToBuffer(T node)
		{
			// Remove all newer entries.
			while (myBuffer.Count > IndexLastRead + 1)
			{
                myBuffer.RemoveAt(myBuffer.Count - 1);
			}
			// Remove previous entries.
			while (myBuffer.Count >= SELECTED_NODES_BUFFER_SIZE)
			{
                myBuffer.RemoveAt(0);
			}
            myBuffer.Add(node);
            IndexLastRead = myBuffer.Count - 1;
            myIndexLastWritten = IndexLastRead;
		}

		public T NavigateBackward(ref bool isStartReached)
		{
			if (IndexLastRead > 0)
				--IndexLastRead;
			isStartReached = IndexLastRead <= 0;
			if (0 > IndexLastRead)
				return null;
			if (IndexLastRead >= myBuffer.Count)
		        return null;
			return myBuffer[IndexLastRead];
		}

		public T NavigateForward(ref bool isEndReached)
		{
			++IndexLastRead;
			if (IndexLastRead == myIndexLastWritten)
			{
				isEndReached = true;
			}
			else if (IndexLastRead > myIndexLastWritten)
			{
				isEndReached = true;
				IndexLastRead = myIndexLastWritten;
			}
			else
			{
				isEndReached = false;
			}
			return IndexLastRead < 0 ? null : myBuffer[IndexLastRead];
		}

        public void SetIndexLastRead(int index, ref bool isStartReached, ref bool isEndReached)
		{
			if (0 > index)
				return;
			if (myBuffer.Count <= index)
				return;
			IndexLastRead = index;
			isStartReached = (IndexLastRead == 0);
            isEndReached = (IndexLastRead == myIndexLastWritten);
		}
	}


	/// <summary>
	/// A VirtualTreeEx which draws an up arrow in the parent column.
	/// </summary>
	public class CallerCalleeParentVirtualTree : VirtualTreeEx
	{
        private const string PARENT_COLUMN_NAME = "Parent";
        /// <summary>
        /// Any column name stored as a key marks that column as an arrow column.
        /// </summary>
        private readonly Hashtable myArrowColumnHashtable = new Hashtable();

		public CallerCalleeParentVirtualTree()
		{
            // Parent column
			myArrowColumnHashtable[PARENT_COLUMN_NAME] = true;
		}

        #region VirtualTreeEx members

		protected override CellWidget CreateCellWidget(RowWidget rowWidget, Column column)
		{
            if (IsArrowColumn(column))
			{
				// Arrow columns get an UpArrowCellWidget; all other columns keep the base widget.
				return new UpArrowCellWidget(rowWidget, column);
			}
			return base.CreateCellWidget(rowWidget, column);
		}

        #endregion VirtualTreeEx members

		private bool IsArrowColumn(Column columnAdapter)
		{
			// Hashtable's indexer returns null for a missing key, so unknown column names give
			// false instead of throwing.
			return (null != myArrowColumnHashtable[columnAdapter.Name]);
		}
		
	}
}
