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
            DisplayText = location;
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

    /// <summary>A namespace of a module; its children are the classes, made like the namespaces.</summary>
    public class NamespaceNode : ITypeNode
    {
        private readonly Dictionary<string, ClassNode> _classes = new Dictionary<string, ClassNode>();

        public NamespaceNode(string name)
        {
            DisplayText = name;
        }

        public void AddInfo(MemberFunctionInfo info)
        {
            ClassNode node;
            if (!_classes.TryGetValue(info.ClassName, out node))
            {
                string triggerText = MemberFunctionInfo.TokenSeparator + info.Namespace + MemberFunctionInfo.TokenSeparator + info.ClassName;
                _classes[info.ClassName] = node = new ClassNode(info.ClassName, triggerText) { Parent = this };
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

    /// <summary>A method or constructor of a class: a leaf of the tree.</summary>
    public class MemberFunctionNode : ITypeNode
    {
        private readonly MemberFunctionInfo _info;

        public MemberFunctionNode(MemberFunctionInfo info)
        {
            _info = info;
        }

        public ITypeNode Parent { get; set; }
        public List<ITypeNode> Children { get; } = new List<ITypeNode>();
        public string DisplayText => _info.FunctionName + _info.ParameterAsLongString;
        public string TriggerText => _info.AsTriggerText;
        public string ShortTriggerText => _info.AsShortTriggerText;
        public string FilterDisplayText => _info.AsShortDisplayText;
        public string FilterText { get; set; }
        public bool IsPublic => _info.IsPublic;

        public ITypeNode SearchChild(string toSearch)
        {
            return null;
        }
    }
}
