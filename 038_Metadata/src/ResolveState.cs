/*
 * Three resolution stages numbered 0 to 2; default(ResolveState) is Unresolved.
 */
namespace Metadata
{
    public enum ResolveState : int { Unresolved = 0, Partial = 1, Resolved = 2 };
}
