/*
 * Target that takes an IL generation context through Accept.
 */
namespace Metadata
{
    public interface IBuilderTarget
    {
        void Accept(ILGeneratorContext context);
    }
}
