/*
 * A read-side contract in which the nullable IsEnabled allows a third, unknown state beside true
 * and false.
 */
namespace Metadata
{
    public interface AttributeReaderBase
    {
        bool? IsEnabled { get; }
        string Description { get; }
        bool IsDeprecated { get; }
        string[] GetTags();
        System.ObsoleteAttribute GetObsolete();
        void Reset();
        void Validate();
    }
}
