using System.Collections.Generic;

namespace Pelreza.SpeedTrace.Engine
{
    /// <summary>
    /// The root of an assembly's tree, named by the module's path. Its children are the namespaces,
    /// each made when its first member is added.
    /// </summary>
    public class ModuleNode : ITypeNode
    {
        private readonly Dictionary<string, NamespaceNode> _namespaces = new Dictionary<string, NamespaceNode>();

        public ModuleNode(string location)
        {
            DisplayText = FilterText = location;
        }

        public void AddInfo(MemberFunctionInfo info)
        {
            NamespaceNode node;
            if (!_namespaces.TryGetValue(info.Namespace, out node))
            {
                _namespaces[info.Namespace] = node = new NamespaceNode(info.Namespace) { Parent = this };
                Children.Add(node);
            }
            node.AddInfo(info);
        }

        public ITypeNode Parent { get; set; }
        public List<ITypeNode> Children { get; } = new List<ITypeNode>();
        public string DisplayText { get; }
        public string TriggerText => string.Empty;
        public string ShortTriggerText => string.Empty;
        public string FilterDisplayText => DisplayText;
        public string FilterText { get; set; }
        public bool IsPublic => true;

        public ITypeNode SearchChild(string toSearch)
        {
            return Children.Find(node => node.DisplayText == toSearch);
        }
    }
}
