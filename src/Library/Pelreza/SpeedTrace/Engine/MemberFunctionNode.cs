using System.Collections.Generic;

namespace Pelreza.SpeedTrace.Engine
{
    /// <summary>A method or constructor of a class: a leaf of the tree.</summary>
    public class MemberFunctionNode : ITypeNode
    {
        private readonly MemberFunctionInfo _info;

        public MemberFunctionNode(MemberFunctionInfo info)
        {
            _info = info;
            FilterText = info.AsShortDisplayText;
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
