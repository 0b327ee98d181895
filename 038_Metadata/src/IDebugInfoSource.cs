/*
 * Exposes whether symbols are present and a child list of named entries.
 */
namespace Metadata {
    public interface IDebugInfoSource : IAnnotated {
        bool HasSymbols {
            get;
        }
        ChildList<NamedValue2> Entries {
            get;
        }
    }
}
