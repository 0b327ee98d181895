/*
 * Builds a tree of timestamped trace items, each tagged with a kind, where items are attached by a
 * group key rather than by a direct parent reference. AddByPath places an item at this level,
 * under the first child carrying the same group key, or under a group folder it creates for one
 * reserved key. CountKinds then walks the finished tree and tallies post-call, event-info and
 * other nodes.
 */
using System;
using System.Collections.Generic;

namespace App
{
    public class TreeItem
    {
        private DateTime m_timestamp;
        private string m_text;
        private string m_kind;
        private string m_parentGuid;
        private TreeItem m_parent;
        
        public readonly List<TreeItem> Children = new List<TreeItem>();

        public TreeItem(DateTime timestamp, string text, string kind)
        {
            m_timestamp = timestamp;
            m_text = text;
            m_kind = kind;
        }

        /// <summary>
        /// The lookup runs only over this node's direct children, never deeper. Example: adding A
        /// with key "g" when no child has it puts A here, tagged "g"; adding B with "g" next finds
        /// A and makes B a child of A.
        /// </summary>
        public void AddByPath(string parentGuid, TreeItem item, bool insertFirst)
        {
            if (parentGuid == null)
            {
                if (insertFirst)
                {
                    Children.Insert(0, item);
                }
                else
                {
                    Children.Add(item);
                }
                item.Parent = this;

            }
            else 
            {
                TreeItem one = FindByParentGuid(parentGuid);

                if (one != null)
                {
                    one.AddByPath(null, item, insertFirst);

                }
                else
                {
                    // For the one reserved key, a folder item is made to hold the group. It takes
                    // the key, so the recursive call below now finds it and nests the item inside.
                    if (parentGuid == StringResources.DecodeString(75336))
                    {
                        var folder = new TreeItem(item.m_timestamp, StringResources.DecodeString(77703), StringResources.DecodeString(4251));
                        
                        if (insertFirst)
                        {
                            Children.Insert(0, folder);
                        }
                        else
                        {
                            Children.Add(folder);
                        }
                        folder.Parent = this;
                        folder.ParentGuid = parentGuid;
                        AddByPath(parentGuid, item, insertFirst);
                    }
                    else
                    {
                        // Otherwise the item itself becomes the head of its group, so later items
                        // with this key nest under it.
                        item.ParentGuid = parentGuid;

                        if (insertFirst)
                        {
                            Children.Insert(0, item);
                        }
                        else
                        {
                            Children.Add(item);
                        }
                        item.Parent = this;
                    }
                }
            } 
        }

        private string ParentGuid
        {
            get { return m_parentGuid; } 
            set { m_parentGuid = value; }
        }

        private TreeItem Parent
        {
            get { return m_parent; } 
            set { m_parent = value; }
        }
        
        /// <summary>
        /// Looks for the group in this tree level
        /// </summary>
        /// <param name="parentGuid">The parentguid to match the children</param>
        /// <returns>The matching child, or null if none was found</returns>
        private TreeItem FindByParentGuid(string parentGuid)
        {
            // Returns the first match in list order; children with a null key never match the
            // non-null keys passed in by AddByPath.
            foreach (var child in Children)
            {
                if (child.ParentGuid == parentGuid)
                {
                    return child;
                }
            }
            return null;
        }

        private bool IsPostCall
        {
            get { return m_kind == StringResources.DecodeString(4225); }
        }

        private bool IsEventInfo
        {
            get { return m_kind == StringResources.DecodeString(4236); }
        }
        
        public bool IsOtherKind
        {
            get { return !IsPostCall && !IsEventInfo; }
        }

        /// <summary>
        /// A pre-order walk that adds to the caller's counters without resetting them, so they must
        /// start at zero. Example: an other-kind root with two post-call children gives other 1,
        /// post-call 2, event-info 0.
        /// </summary>
        public void CountKinds(ref int postCallCount, ref int eventInfoCount, ref int otherCount)
        {
            if (IsPostCall)
            {
                postCallCount++;
            }
            else if (IsEventInfo)
            {
                eventInfoCount++;
            }
            else
            {
                otherCount++;
            }

            foreach (var child in Children)
            {
                child.CountKinds(ref postCallCount, ref eventInfoCount, ref otherCount);
            }
        }
    }
}
