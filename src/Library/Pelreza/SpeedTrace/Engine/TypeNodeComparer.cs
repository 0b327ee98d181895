using System.Collections;
using System.Collections.Generic;

namespace Pelreza.SpeedTrace.Engine
{
    /// <summary>Orders sibling nodes by their display text.</summary>
    public class TypeNodeComparer : IComparer<ITypeNode>, IComparer
    {
        public int Compare(ITypeNode x, ITypeNode y)
        {
            return string.Compare(x.DisplayText, y.DisplayText, System.StringComparison.OrdinalIgnoreCase);
        }

        int IComparer.Compare(object x, object y)
        {
            return Compare((ITypeNode)x, (ITypeNode)y);
        }
    }
}
