/*
 * Fixes the thread and locator mapper to CallTreeNode2 trees and hands both contexts and both
 * roots to its base.
 */
namespace Analysis
{
    internal sealed class ReferenceNodeMapper : ThreadMapper<CallTreeNode2>
    {
        public ReferenceNodeMapper(IAnalysisContext referenceContext, IAnalysisContext compareContext, CallTreeNode2 referenceRoot, CallTreeNode2 compareRoot)
            : base(referenceContext, compareContext, referenceRoot, compareRoot)
        {
        }
    }
}
