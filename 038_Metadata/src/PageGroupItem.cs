/*
 * Models a named child bound to a required page group, with an optional second group. Its full
 * path and its detached state both come from that page group. Accept passes the item to the
 * visitor when one exists and fails otherwise.
 */
using System;

namespace Metadata
{
    public class PageGroupItem : BaseChild
    {
        private NamedValue2 pageGroup;

        /// <summary>
        /// This constructor leaves pageGroup null, so PageGroup must be set before FullPath or
        /// IsDetached is read, since both dereference it.
        /// </summary>
        internal PageGroupItem() 
        {
            Annotation = new Annotation2(TokenKind2.Loaded);
        }

        public PageGroupItem(string name, NamedValue2 pageGroup)
            : base(name)
        {
            bool num = pageGroup != null;
            if (!num)
            {
                throw new ArgumentNullException(Messages.GetCode(204276));
            }
            this.pageGroup = pageGroup;
            Annotation = new Annotation2(TokenKind2.Loaded);
        }

        /// <summary>
        /// Chaining runs the two-argument constructor first, so a null pageGroup is rejected before
        /// group is checked.
        /// </summary>
        public PageGroupItem(string name, NamedValue2 pageGroup, NamedValue2 group)
            : this(name, pageGroup)
        {
            bool num = group != null;
            if (!num)
            {
                throw new ArgumentNullException(Messages.GetCode(20643));
            }
            Group = group;
        }

        public NamedValue2 PageGroup
        {
            get
            {
                NamedValue2 num = pageGroup;
                return num;
            }
            set
            {
                pageGroup = value;
            }
        }

        public override string FullPath
        {
            get
            {
                // The path is the page group's path, then a separator text from Messages, then
                // this item's debug string.
                string num = pageGroup.FullPath + Messages.GetCode(4104) + ToDebugString();
                return num;
            }
        }

        internal override bool IsDetached
        {
            get
            {
                bool num = pageGroup.IsDetached;
                // The item counts as detached when either its page group or the item itself is
                // detached.
                bool result = num || base.IsDetached;
                return result;
            }
        }

        public virtual AttributeRef Accept()
        {
            NodeOwner num = Visitor;
            bool flag = num == null;
            // Without a visitor there is nothing to dispatch to, so this throws rather than
            // returning null.
            if (flag)
            {
                throw new NotSupportedException();
            }
            AttributeRef result = num.Accept(this);
            return result;
        }
    }
}
