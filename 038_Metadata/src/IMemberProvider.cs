namespace Metadata
{
    /// <summary>
    /// Extends IMemberDescriptor with a read-only MatchState Source property.
    /// </summary>
    public interface IMemberProvider : IMemberDescriptor
    {
        MatchState Source
        {
            get;
        }
    }
}
