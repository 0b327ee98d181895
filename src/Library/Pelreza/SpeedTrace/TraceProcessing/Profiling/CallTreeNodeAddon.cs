/*
 * Holds the extra per-node data of a profiling call tree and a fixed-size queue. CallTreeNodeAddon
 * carries branch counters, links to two other nodes, two visible-child lists and a child map keyed
 * by ThreadMethod. CallTreeNodeAddonTemp carries last-seen timing and counter values used while
 * raw data is processed. Both add-on classes are plain property bags: apart from construction
 * defaults, the only logic is the temporary class's equality on two fields. MyQueue keeps its
 * items in a preallocated array moved through by head and tail cursors, so enqueueing and
 * dequeuing never resize the array or shift elements.
 */
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceProcessing.Profiling
{
    /// <summary>
    /// Memory efficient extension of call tree node, which contains less used fields.
    /// </summary>
    public class CallTreeNodeAddon
    {
        /// <summary>
        /// Total entries in the subtree. Top node of the branch accumulates all values from its subbranches.
        /// </summary>
        uint _NodeEntriesInBranch;
        public uint NodeEntriesInBranch
        {
            get { return _NodeEntriesInBranch; }
            set { _NodeEntriesInBranch = value; }
        }

        uint _BookMarksInBranch;
        public uint BookMarksInBranch
        {
            get { return _BookMarksInBranch; }
            set { _BookMarksInBranch = value; }
        }

        uint _SUMCallsInBranch;
        public uint SUMCallsInBranch
        {
            get { return _SUMCallsInBranch; }
            set { _SUMCallsInBranch = value; }
        }

        /// <summary>
        /// The only 64-bit counter in this class; the explicit zero is the same value the field
        /// would get by default.
        /// </summary>
        long _TotalBlackBoxCount = 0;
        public long TotalBlackBoxCount
        {
            get { return _TotalBlackBoxCount; }
            set { _TotalBlackBoxCount = value; }
        }

        /// <summary>
        /// NextNode and PrevNode both start null, and nothing in this class keeps the two links
        /// consistent with each other.
        /// </summary>
        CallTreeNode _NextNode;
        public CallTreeNode NextNode
        {
            get { return _NextNode; }
            set { _NextNode = value; }
        }

        CallTreeNode _PrevNode;
        public CallTreeNode PrevNode
        {
            get { return _PrevNode; }
            set { _PrevNode = value; }
        }

        /// <summary>
        /// Both child lists start null and are non-generic ArrayList, so their elements come back
        /// as object and must be cast by the reader.
        /// </summary>
        ArrayList _VisibleChildren;
        public ArrayList VisibleChildren
        {
            get { return _VisibleChildren; }
            set { _VisibleChildren = value; }
        }

        ArrayList _myVisibleChildren;
        public ArrayList myVisibleChildren
        {
            get { return _myVisibleChildren; }
            set { _myVisibleChildren = value; }
        }

        DateTime _LastUpdate;
        public DateTime LastUpdate
        {
            get { return _LastUpdate; }
            set { _LastUpdate = value; }
        }

        /// <summary>
        /// The child map starts null, so a lookup must check that it has been assigned first.
        /// </summary>
        HashtableEx<ThreadMethod, CallTreeNode> _Children;
        public HashtableEx<ThreadMethod, CallTreeNode> Children
        {
            get { return _Children; }
            set { _Children = value; }
        }

        public CallTreeNodeAddon()
        {
            // DateTime.MinValue is the earliest representable time, so any timestamp assigned
            // later compares as newer.
            LastUpdate = DateTime.MinValue;
        }
    }

    /// <summary>
    /// Auxillary storage for temporary data and raw profiling data calculations, which could be stored in memory-efficient merged table.
    /// </summary>
    public class CallTreeNodeAddonTemp : IEquatable<CallTreeNodeAddonTemp>
    {
        uint _LastNumberOfProfilerOverheadMinCalls;
        public uint LastNumberOfProfilerOverheadMinCalls
        {
            get { return _LastNumberOfProfilerOverheadMinCalls; }
            set { _LastNumberOfProfilerOverheadMinCalls = value; }
        }

        uint _LastTotalBlackBoxCount;
        public uint LastTotalBlackBoxCount
        {
            get { return _LastTotalBlackBoxCount; }
            set { _LastTotalBlackBoxCount = value; }
        }

        uint _LastCallNumberOfChildren;
        public uint LastCallNumberOfChildren
        {
            get { return _LastCallNumberOfChildren; }
            set { _LastCallNumberOfChildren = value; }
        }

        int _LastOwnBlackBoxCount;
        public int LastOwnBlackBoxCount
        {
            get { return _LastOwnBlackBoxCount; }
            set { _LastOwnBlackBoxCount = value; }
        }

        long _LastChildEndTime;
        public long LastChildEndTime
        {
            get { return _LastChildEndTime; }
            set { _LastChildEndTime = value; }
        }

        long _ClockTempOwnTime;
        public long ClockTempOwnTime
        {
            get { return _ClockTempOwnTime; }
            set { _ClockTempOwnTime = value; }
        }

        long _LastOwnAutoSaveTime;
        public long LastOwnAutoSaveTime
        {
            get { return _LastOwnAutoSaveTime; }
            set { _LastOwnAutoSaveTime = value; }
        }

        long _LastAutoSaveTime;
        public long LastAutoSaveTime
        {
            get { return _LastAutoSaveTime; }
            set { _LastAutoSaveTime = value; }
        }

        long _RawData_LastEndTime;
        public long RawData_LastEndTime
        {
            get { return _RawData_LastEndTime; }
            set { _RawData_LastEndTime = value; }
        }

        long _RawData_LastStartTime;
        public long RawData_LastStartTime
        {
            get { return _RawData_LastStartTime; }
            set { _RawData_LastStartTime = value; }
        }

        long _LastCPUTime;
        public long LastCPUTime
        {
            get { return _LastCPUTime; }
            set { _LastCPUTime = value; }
        }

        long _LastCPUChildEndTime;
        public long LastCPUChildEndTime
        {
            get { return _LastCPUChildEndTime; }
            set { _LastCPUChildEndTime = value; }
        }

        long _LastEnterPosition;
        public long LastEnterPosition
        {
            get { return _LastEnterPosition; }
            set { _LastEnterPosition = value; }
        }

        uint _LastNumberOfFilteredProfilerOverheadMinCalls;
        public uint LastNumberOfFilteredProfilerOverheadMinCalls
        {
            get { return _LastNumberOfFilteredProfilerOverheadMinCalls; }
            set { _LastNumberOfFilteredProfilerOverheadMinCalls = value; }
        }

        uint _LastNumberOfCPUProfilerOverheadMinCalls;
        public uint LastNumberOfCPUProfilerOverheadMinCalls
        {
            get { return _LastNumberOfCPUProfilerOverheadMinCalls; }
            set { _LastNumberOfCPUProfilerOverheadMinCalls = value; }
        }

        /// <summary>
        /// All counters and times start at zero from default field initialization; the constructor
        /// adds nothing.
        /// </summary>
        public CallTreeNodeAddonTemp()
        {

        }

        public override int GetHashCode()
        {
            // Hashes only one of the two fields that Equals compares, which keeps equal objects on
            // equal hashes; a value above int.MaxValue, such as 3000000000, casts to a negative
            // int in the default unchecked context.
            return (int)LastNumberOfProfilerOverheadMinCalls;
        }

        /// <summary>
        /// Two temporaries are equal when both the overhead call count and the raw start time
        /// match; every other field is ignored.
        /// </summary>
        public bool Equals(CallTreeNodeAddonTemp other)
        {
            if (LastNumberOfProfilerOverheadMinCalls != other.LastNumberOfProfilerOverheadMinCalls)
                return false;
            if (RawData_LastStartTime != other.RawData_LastStartTime)
                return false;
            return true;
        }
    } // class




    /// <summary>
    /// FIFO over a fixed array. _head is the slot of the newest item and _tail the slot just before
    /// the oldest; both start at -1. The queue is empty when head equals tail and full when
    /// advancing head would land on tail, so it holds at most queueSize - 1 items.
    /// </summary>
    public class MyQueue<T> where T : new()
    {
        /// <summary>
        /// circular buffer!
        /// </summary>
        T[] _myData;
        int _head = -1;
        int _tail = -1;
        int _queueSize;

        /// <summary>
        /// Passing queue size!
        /// Using a cicrular buffer to avoid ArrayList operations which slow down as number of elements increase.
        /// </summary>
        /// <param name="queueSize"></param>
        public MyQueue(int queueSize)
        {
            // queueSize must be positive: zero makes every % throw DivideByZeroException, and a
            // negative size fails when the array is allocated. With size 3, only 2 items fit.
            _queueSize = queueSize;
            _myData = new T[queueSize];
            Clear();
        }

        public bool Enqueue(T item)
        {
            int newTail = (_head + 1) % _queueSize;
            // Adding _queueSize keeps tail -1 from yielding a negative remainder. With size 3
            // after Clear and two items (head 1, tail -1), newTail is 2 and (-1+3)%3 is 2, so a
            // third item is refused.
            if (newTail == (_tail + _queueSize) % _queueSize)
                return false;// "Full queue";
            _head = (_head + 1) % _queueSize;
            _myData[_head] = item;
            return true;
        }

        /// <summary>
        /// Copies the items oldest first by dequeuing them, so the queue is empty afterwards.
        /// </summary>
        public T[] ToArray()
        {
            int count = Count;
            T[] tempArr = new T[count];
            int index = 0;
            for (int i = 0; i < count; i++)
            {
                tempArr[index++] = Dequeue();
            }
            return tempArr;
        }

        internal void PushBack(List<T> refunds)
        {
            /// refund all elements
            for (int i = 0; i < refunds.Count; i++)
            {
                // Appends the items in list order at the newest end, as Enqueue does. When the
                // queue fills it stops silently, drops the remaining items and does not report how
                // many were taken.
                int newHead = (_head + 1) % _queueSize;
                if (newHead == (_tail + _queueSize) % _queueSize)
                    break;// "Full queue";
                _myData[newHead] = refunds[i];
                _head = newHead;
            }
        }

        public T Dequeue()
        {
            int newTail = (_tail + 1) % _queueSize;
            // An empty queue returns default(T); for a value type this cannot be told apart from a
            // stored default value.
            if (_tail == _head)
                return default(T); //"Empty queue"
            _tail = newTail;
            T temp = _myData[_tail];
            // Clearing the slot drops the queue's reference to the item so it does not outlive its
            // removal.
            _myData[_tail] = default(T);
            return temp;
        }

        public int Count
        {
            get
            {
                // The difference of the cursors is the item count modulo the size. With size 4,
                // head 0 and tail 2, res is -2 and 4 is added, giving 2 items in slots 3 and 0.
                int res = (_head - _tail);
                if (res > 0)
                {
                    return res;
                }
                else if (res < 0)
                {
                    res = res + _queueSize;
                    return res;
                }
                return res;
            }
        }

        public void Clear()
        {
            // Only the cursors are reset; the array slots keep their old items until they are
            // overwritten.
            _head = -1;
            _tail = -1;
        }
    }



}
