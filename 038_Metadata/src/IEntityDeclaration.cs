using ICSharpCode.NRefactory.TypeSystem;

namespace Metadata
{
    /// <summary>
    /// Region is an NRefactory DomRegion, so it carries the begin and end line and column of the
    /// member.
    /// </summary>
    public interface IEntityDeclaration : EventEntry, INamedItem, IAttributeHolder, IMetadataNode, IVisitable, IVariable
    {
        /// <summary>
        /// Gets member Name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets Region of the member.
        /// </summary>
        DomRegion Region { get; }

        bool IsAbstract { get; }

        bool IsStatic { get; }
    }
}
