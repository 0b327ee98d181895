using System.Collections.Generic;

namespace Pelreza.SpeedTrace.Engine
{
    /// <summary>What AssemblyTypeResolver gives of an assembly: its members as a list or a tree, and its references.</summary>
    public interface IAssemblyTypeResolver
    {
        List<MemberFunctionInfo> GetInfoList();

        ITypeNode GetInfoTree(string filter);

        Dictionary<string, string> GetReferences();
    }
}
