using System.Collections.Generic;

namespace Pelreza.SpeedTrace.Engine
{
    /// <summary>
    /// A node of the tree AssemblyTypeResolver builds from an assembly: module, namespace, class and
    /// member function.
    /// </summary>
    public interface ITypeNode
    {
        ITypeNode Parent { get; set; }

        List<ITypeNode> Children { get; }

        string DisplayText { get; }

        /// <summary>The text a recording trigger names this node by, with and without parameters.</summary>
        string TriggerText { get; }

        string ShortTriggerText { get; }

        /// <summary>The text a filter is matched against.</summary>
        string FilterDisplayText { get; }

        string FilterText { get; set; }

        bool IsPublic { get; }

        /// <summary>The child whose DisplayText is the given text, or null.</summary>
        ITypeNode SearchChild(string toSearch);
    }
}
