/*
 * Resolves members from content or by name, each with an overload that takes options.
 */
namespace Metadata
{
    public interface IMemberResolver
    {
        ResolvedMember Resolve(Content content);

        ResolvedMember Resolve(Content content, ResolveOptions options);

        ResolvedMember ResolveName(string name);

        ResolvedMember ResolveName(string name, ResolveOptions options);
    }
}
