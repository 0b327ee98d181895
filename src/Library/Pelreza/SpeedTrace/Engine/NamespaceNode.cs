using System.Collections.Generic;

namespace Pelreza.SpeedTrace.Engine
{
    /// <summary>A namespace of a module; its children are the classes, made like the namespaces.</summary>
    public class NamespaceNode : ITypeNode
    {
        private readonly Dictionary<string, ClassNode> _classes = new Dictionary<string, ClassNode>();

        public NamespaceNode(string name)
        {
            DisplayText = FilterText = name;
        }

        public void AddInfo(MemberFunctionInfo info)
        {
            ClassNode node;
            if (!_classes.TryGetValue(info.ClassName, out node))
            {
                string triggerText = MemberFunctionInfo.TokenSeparator + info.Namespace + MemberFunctionInfo.TokenSeparator + info.ClassName;
                _classes[info.ClassName] = node = new ClassNode(info.ClassName, triggerText) { Parent = this, FilterText = info.ClassName };
                Children.Add(node);
            }
            node.AddInfo(info);
        }

        public ITypeNode Parent { get; set; }
        public List<ITypeNode> Children { get; } = new List<ITypeNode>();
        public string DisplayText { get; }
        public string TriggerText => MemberFunctionInfo.TokenSeparator + DisplayText;
        public string ShortTriggerText => TriggerText;
        public string FilterDisplayText => DisplayText;
        public string FilterText { get; set; }
        public bool IsPublic => true;

        public ITypeNode SearchChild(string toSearch)
        {
            return Children.Find(node => node.DisplayText == toSearch);
        }
    }
}
