/*
 * Pairs a ParameterKey with an optional tag object, null if omitted; neither can change after
 * construction.
 */
namespace Metadata
{
    public class TaggedValue
    {
        public readonly ParameterKey Value;
        public readonly object Tag;

        public TaggedValue(ParameterKey value, object tag = null)
        {
            Value = value;
            Tag = tag;
        }
    }
}
