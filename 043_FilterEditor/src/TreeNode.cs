/*
 * Models one node of a Root, Namespace, Type and Member tree, with aggregate size and file count,
 * a three-way load state and path-like names built by walking up the Parent chain. Recalculate
 * sums sizes and counts bottom-up, and LoadState combines the children's states. Subclasses
 * override the virtual members to supply leaf values. CompareTo orders nodes by kind, then by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace FilterEditor
{
    class TreeNode : IComparable
    {
        /// <summary>
        /// Null only for the top of the tree; Root and the name properties stop there.
        /// </summary>
        public TreeNode Parent;

        private long size;
        private long fileCount;

        public string Description;
        public string Path;
        public string Name;
        public TreeNode.IconKind Kind;
        public List<TreeNode> Children = new List<TreeNode>();
        /// <summary>
        /// Defaults to true and is not changed in this class; subclasses override IsContainer
        /// instead.
        /// </summary>
        private bool isContainer = true;

        public TreeNode(string strName, string strClassName, TreeNode.IconKind kind, bool bRootParent)
        {
            Name = strName;
            Path = strClassName;
            Kind = kind;
        }

        /// <summary>
        /// Follows Parent links until one is null, so a node with no parent is its own root.
        /// </summary>
        public TreeNode Root
        {
            get
            {
                TreeNode parentNode = this;
                while (parentNode.Parent != null)
                {
                    parentNode = parentNode.Parent;
                }
                return parentNode;
            }
        }

        /// <summary>
        /// Combines the children's states: 1 when every child reports 1, 0 when no child reports 1
        /// or -1, and -1 for any mix. A node with no children gives 0 &gt;= 0 and so reports 1.
        /// </summary>
        public virtual int LoadState
        {
            get
            {
                int positives = 0;
                int negatives = 0;
                foreach (TreeNode node in this.Children)
                {
                    int state = node.LoadState;
                    if (state == 1)
                    {
                        positives++;
                    }
                    else if (state == -1)
                    {
                        negatives++;
                    }
                }
                if (positives >= this.Children.Count)
                {
                    return 1;
                }
                if ((positives == 0) && (negatives == 0))
                {
                    return 0;
                }
                return -1;
            }
            // Pushes the value down to every child; the node itself keeps no state, so leaf
            // overrides must store it.
            set
            {
                foreach (TreeNode node in this.Children)
                {
                    node.LoadState = value;
                }
            }
        }
        /// <summary>
        /// Post-order: each child recalculates first, so its Size and FileCount are current before
        /// being added to this node's totals.
        /// </summary>
        public virtual void Recalculate()
        {
            long totalSize = 0;
            long totalFileCount = 0;

            foreach (TreeNode node in this.Children)
            {
                node.Recalculate();
                totalSize += node.Size;
                totalFileCount += node.FileCount;
            }

            FileCount = totalFileCount;
            Size = totalSize;
        }
        public virtual long Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }

        public virtual long FileCount
        {
            get
            {
                return fileCount;
            }
            set
            {
                fileCount = value;
            }
        }
        /// <summary>
        /// Finds the nearest Namespace node at or above this one, then prepends each further
        /// Namespace ancestor that still has a parent. For Root &gt; A(ns) &gt; B(ns) &gt; T, from
        /// T it gives "B", then inserts "A\" for "A\B", and stops at Root. Returns null if no
        /// Namespace node lies above.
        /// </summary>
        public string NamespaceName
        {
            get
            {
                StringBuilder directoryName = new StringBuilder();
                TreeNode parentNode = this;

                while (parentNode.Kind != TreeNode.IconKind.Namespace)
                {
                    parentNode = parentNode.Parent;
                    if (parentNode == null)
                    {
                        return null;
                    }
                }
                if (parentNode.Kind == TreeNode.IconKind.Root)
                {
                    return null;
                }
                directoryName.Append(parentNode.Name);
                while ((parentNode.Kind == TreeNode.IconKind.Namespace) && (parentNode.Parent != null))
                {
                    parentNode = parentNode.Parent;
                    if ((parentNode.Kind != TreeNode.IconKind.Namespace) || (parentNode.Parent == null))
                    {
                        break;
                    }
                    directoryName.Insert(0, parentNode.Name + @"\");
                }
                return directoryName.ToString();
            }
        }

        /// <summary>
        /// Same walk as NamespaceName but over Type nodes, and parts are joined with a pooled
        /// separator string rather than a backslash.
        /// </summary>
        public string TypeName
        {
            get
            {
                StringBuilder name = new StringBuilder();
                TreeNode parentNode = this;

                while (parentNode.Kind != TreeNode.IconKind.Type)
                {
                    parentNode = parentNode.Parent;
                    if (parentNode == null)
                    {
                        return null;
                    }
                }
                if (parentNode.Kind == TreeNode.IconKind.Root)
                {
                    return null;
                }
                name.Append(parentNode.Name);
                while ((parentNode.Kind == TreeNode.IconKind.Type) && (parentNode.Parent != null))
                {
                    parentNode = parentNode.Parent;
                    if ((parentNode.Kind != TreeNode.IconKind.Type) || (parentNode.Parent == null))
                    {
                        break;
                    }
                    name.Insert(0, parentNode.Name + StringPool.ReadString(3898));
                }
                return name.ToString();
            }
        }

        /// <summary>
        /// Same walk as NamespaceName over Member nodes, joined with backslashes; null when no
        /// Member node lies at or above this node.
        /// </summary>
        public string MemberName
        {
            get
            {
                StringBuilder name = new StringBuilder();
                TreeNode parentNode = this;

                while (parentNode.Kind != TreeNode.IconKind.Member)
                {
                    parentNode = parentNode.Parent;
                    if (parentNode == null)
                    {
                        return null;
                    }
                }
                if (parentNode.Kind == TreeNode.IconKind.Root)
                {
                    return null;
                }
                name.Append(parentNode.Name);
                
                while ((parentNode.Kind == TreeNode.IconKind.Member) && (parentNode.Parent != null))
                {
                    parentNode = parentNode.Parent;
                    if ((parentNode.Kind != TreeNode.IconKind.Member) || (parentNode.Parent == null))
                    {
                        break;
                    }
                    name.Insert(0, parentNode.Name + @"\");
                }
                return name.ToString();
            }
        }

        /// <summary>
        /// Joins namespace, type and member with backslashes. "NGEN" stands in for a missing type,
        /// or, when a type exists, for a missing member, so it appears only once. For namespace
        /// "A\B", type "T" and no member the result is "A\B\T\NGEN".
        /// </summary>
        public string FullName
        {
            get
            {
                StringBuilder name = new StringBuilder();
                bool valid = false;

                string namespaceName = NamespaceName;
                if(namespaceName != null)
                {
                    name.Append(namespaceName + @"\");
                }
                string typeName = TypeName;
                if(typeName != null)
                {
                    name.Append(typeName + @"\");
                }
                else
                {
                    name.Append("NGEN");
                    valid = true;
                }
                string memberName = MemberName;
                if (memberName != null)
                    name.Append(memberName);
                else if (!valid)
                    name.Append("NGEN");

                return name.ToString();

            }
        }
        public virtual bool IsContainer
        {
            get
            {
                return isContainer;
            }
        }

        /// <summary>
        /// Returns the first child with a matching name, or null. Member-kind children are read as
        /// TypeNode and must also match the metadata token, so same-named overloads are told apart.
        /// </summary>
        public TreeNode FindChild(string name, long token)
        {
            foreach (TreeNode child in this.Children)
            {
                if (child.Kind == TreeNode.IconKind.Member)
                {
                    if ((child as TypeNode).Definition.MetadataToken != token)
                    {
                        continue;
                    }
                }
                if (child.Name == name)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns 0 for null or a non-TreeNode. Nodes of different kinds order by enum value
        /// (Root, Namespace, Type, Member); nodes of the same kind order by String.Compare on Name.
        /// </summary>
        public int CompareTo(object obj)
        {
            TreeNode other = obj as TreeNode;
            if (other == null)
            {
                return 0;
            }
            if (Kind == other.Kind)
            {
                return String.Compare(Name, other.Name);
            }
            return Kind - other.Kind;
        }

        /// <summary>
        /// The numeric values set the kind order used by CompareTo.
        /// </summary>
        public enum IconKind
        {
            Root = 0,
            Namespace = 1,
            Type = 2,
            Member = 3,
        }
    }
}
