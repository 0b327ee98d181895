namespace Metadata
{
    /// <summary>
    /// Extends IAnnotated with a ChildList of AttributeEntry items and an IsSealed flag.
    /// </summary>
    public interface IGenericOwner : IAnnotated
    {
        ChildList<AttributeEntry> Items { get; }
        bool IsSealed { get; }
    }
}
