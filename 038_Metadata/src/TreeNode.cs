/*
 * A tree node with Left and Right Node links plus child nodes and style attributes, whose lists
 * are created only on first access.
 */
namespace Metadata
{
    public sealed class TreeNode : NodeBase
    {
        private Node m_left;
        private Node m_right;
        private ChildList<TreeNode> m_children;
        private ChildList<Style> m_attributes;

        public TreeNode()
        {
        }

        /// <summary>
        /// Left and Right are separate from Children; setting them does not add to that list.
        /// </summary>
        public Node Left
        {
            get { return m_left; }

            set { m_left = value; }
        }

        public Node Right
        {
            get { return m_right; }

            set { m_right = value; }
        }

        public bool HasChildren
        {
            // Tests the field, so checking does not allocate the list that Children would create.
            get { return !CompatibilityChecks.IsNullOrEmpty<TreeNode>(m_children); }
        }

        public ChildList<TreeNode> Children
        {
            get
            {
                // Never returns null, so callers can add children straight away.
                if (m_children == null)
                {
                    m_children = new ChildList<TreeNode>();
                }
                return m_children;
            }
        }

        public bool HasAttributes
        {
            get { return !CompatibilityChecks.IsNullOrEmpty<Style>(m_attributes); }
        }

        public ChildList<Style> Attributes
        {
            get
            {
                if (m_attributes == null)
                {
                    m_attributes = new ChildList<Style>();
                }
                return m_attributes;
            }
        }
    }
}
