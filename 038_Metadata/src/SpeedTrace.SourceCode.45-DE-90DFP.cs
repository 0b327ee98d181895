/*
 * Annotated member that reports static and linked state, kind, owner list and signature slot.
 */
namespace Metadata
{
    public interface IScopeMembers : IAnnotated
    {
        bool IsStatic
        {
            get;
        }

        bool IsLinked
        {
            get;
        }

        NodeOwner Kind
        {
            get;
        }

        ChildList<SlotKey> Owner
        {
            get;
        }

        SlotKind Signature
        {
            get;
        }
    }
}
