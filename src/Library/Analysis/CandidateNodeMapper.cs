/*
 * Fixes the thread and locator mapper to CallTreeNode trees and hands both contexts and both roots
 * to its base.
 */
namespace Analysis
{
    internal sealed class CandidateNodeMapper : ThreadMapper<CallTreeNode>
    {
        public CandidateNodeMapper(IAnalysisContext referenceContext, IAnalysisContext compareContext, CallTreeNode referenceRoot, CallTreeNode compareRoot)
            : base(referenceContext, compareContext, referenceRoot, compareRoot)
        {
        }
    }
}
