/*
 * A tree node backed by a FeatureFlags definition whose IsLoaded flag is the node's entire load
 * state, so it ignores any children. Recalculate copies DirectMemAlloc and DataTraceLen into Size
 * and FileCount when loaded and zeroes them otherwise. Parent nodes pick these values up through
 * the base Recalculate.
 */
namespace FilterEditor
{
    class TypeNode : TreeNode
    {
        FeatureFlags definition;

        /// <summary>
        /// The definition's IsPublic is passed as the base constructor's last argument.
        /// </summary>
        public TypeNode(string methodName, string className, TreeNode.IconKind type, FeatureFlags m) : base(methodName, className, type, m.IsPublic)
        {
            Name = methodName;
            Kind = type;
            Path = className;
            definition = m;
        }

        public FeatureFlags Definition
        {
            get
            {
                return definition;
            }
        }

        /// <summary>
        /// Whether the node counts as a container follows the definition's IsPublic flag.
        /// </summary>
        public override bool IsContainer
        {
            get
            {
                return definition.IsPublic;
            }
        }

        public override long Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        public override void Recalculate()
        {
            if (LoadState == 1)
            {
                Size = definition.DirectMemAlloc;
                FileCount = definition.DataTraceLen;
                Definition.IsLoaded = true;
            }
            else
            {
                Size = 0;
                FileCount = 0;
                Definition.IsLoaded = false;
            }
        }

        /// <summary>
        /// Always 0 or 1, never the mixed -1, since only IsLoaded is consulted.
        /// </summary>
        public override int LoadState
        {
            get
            {
                if (definition.IsLoaded == false)
                {
                    return 0;
                }
                return 1;
            }
            set
            {
                // Only 1 marks the definition loaded; 0, -1 or any other value clears it.
                definition.IsLoaded = (value == 1) ? true : false;
            }
        }
    }
}
