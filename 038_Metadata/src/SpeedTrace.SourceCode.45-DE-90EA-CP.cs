/*
 * Listing item that exposes its scope as a variable.
 */
namespace Metadata
{
    public interface IScopeOwner : ListingItem
    {
        IVariable Scope
        {
            get;
        }
    }
}
