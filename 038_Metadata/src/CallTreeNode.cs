/*
 * Holds per-node state for a call tree and has no logic of its own: counters summed over the
 * node's branch, links to neighbouring FunctionInfo nodes, lists of children picked for display, a
 * last-update time and the child lookup keyed by CallerKey. Each member is a field behind a plain
 * get/set property, so callers must keep the members consistent with each other, for example
 * keeping the branch counters in step with Children.
 */
using System;
using System.Collections;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Metadata
{
    /// <summary>
    /// Every reference member starts null and stays null until a caller assigns it, so code reading
    /// Children, VisibleChildren, NextNode or PrevNode has to check for null first.
    /// </summary>
    public class CallTreeNode
    {
        UInt32 nodeEntriesInBranch = 0;
        UInt32 bookMarkEntriesInBranch = 0;
        UInt32 sumCallsInBranch = 0;
        Int64 totalBlackBoxCount = 0; // Count of Black Boxes in the Tree

        FunctionInfo nextNode = null;
        FunctionInfo prevNode = null;

        ArrayList visibleChildren = null; //children and these are the items which need to be displayed;
        ArrayList ownVisibleChildren = null;

        /// <summary>
        /// The constructor sets this to DateTime.MinValue, so a node that was never updated
        /// compares earlier than any real timestamp.
        /// </summary>
        DateTime lastUpdate;
        CachedDictionary<CallerKey, FunctionInfo> children = null;
        public CallTreeNode()
        {
            lastUpdate = DateTime.MinValue;
        }
        
        public UInt32 NodeEntriesInBranch
        {
            set
            {
                nodeEntriesInBranch = value;
            }
            get
            {
                return nodeEntriesInBranch;
            }
        }
        public UInt32 BookMarksInBranch
        {
            set
            {
                bookMarkEntriesInBranch = value;
            }
            get
            {
                return bookMarkEntriesInBranch;
            }
        }
        public UInt32 SUMCallsInBranch
        {
            set
            {
                sumCallsInBranch = value;
            }
            get
            {
                return sumCallsInBranch;
            }
        }
        public Int64 TotalBlackBoxCount
        {
            set
            {
                totalBlackBoxCount = value;
            }
            get
            {
                return totalBlackBoxCount;
            }
        }
        public FunctionInfo NextNode
        {
            set
            {
                nextNode = value;
            }
            get
            {
                return nextNode;
            }
        }
        public FunctionInfo PrevNode
        {
            set
            {
                prevNode = value;
            }
            get
            {
                return prevNode;
            }
        }
        public ArrayList VisibleChildren
        {
            set
            {
                visibleChildren = value;
            }
            get
            {
                return visibleChildren;
            }
        }
        /// <summary>
        /// This property is backed by ownVisibleChildren, a list kept separate from
        /// VisibleChildren; this class never links the two.
        /// </summary>
        public ArrayList myVisibleChildren
        {
            set
            {
                ownVisibleChildren = value;
            }
            get
            {
                return ownVisibleChildren;
            }
        }
        public DateTime LastUpdate
        {
            set
            {
                lastUpdate = value;
            }
            get
            {
                return lastUpdate;
            }
        }
        public CachedDictionary<CallerKey, FunctionInfo> Children
        {
            set
            {
                children = value;
            }
            get
            {
                return children;
            }
        }
    }    
}
