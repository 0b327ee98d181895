// Stop-gap: a verbatim copy of 021 C_.cs's ISearchCaller, built only until runtime's 021.props (which
// builds C_.cs) is on main; build/parts/zz-021-until-runtime.props drops it then, and this file goes.
using Pelreza.SpeedTrace.TraceProcessing.Common;

namespace Pelreza.RuntimeAnalyzer.Search
{
    public interface ISearchCaller
    {
        bool MarkAll(SearchEventArgs e);

        bool FindAll(SearchEventArgs e);

        bool MarkFirst(SearchEventArgs e);

        bool MarkNext(SearchEventArgs e);

        bool MarkPrevious(SearchEventArgs e);

        void StoreRecentSettings(System.Collections.ArrayList recentSettings);
    }
}
