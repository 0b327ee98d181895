using App.Resources;
using Pelreza.SpeedTrace.Engine;

namespace TAControlLibrary
{
    /// <summary>A function row of the memory function browser, with the recorded function it stands for.</summary>
    public class FunctionLeafNode : CellItem
    {
        public FunctionLeafNode(string name, string functionName, CellKind kind, MemberFunctionInfo info)
            : base(name, functionName, kind, info.IsPublic)
        {
            Info = info;
        }

        public MemberFunctionInfo Info { get; }
    }
}
