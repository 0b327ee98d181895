/*
 * Creates a CompositeResultControl; the public constructor passes no analysis context.
 */
namespace Analysis;

internal class DefaultResultControl : CompositeResultControl
{
    public DefaultResultControl()
        : base()
    {
    }

    protected DefaultResultControl(IAnalysisContext context)
        : base(context)
    {
    }
}
