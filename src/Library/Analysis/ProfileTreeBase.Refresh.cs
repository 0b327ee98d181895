using System.Linq;

namespace Analysis
{
    // ProfileTreeBase's refresh steps after the focus view's filter changed (FocusedTraceControl.RefreshRows calls them on its inner views).
    internal partial class ProfileTreeBase
    {
        /// <summary>Instant filtering: the same rows, their highlighting and cells drawn again.</summary>
        public virtual void RefreshDataViewAfterFilteringDataSource()
        {
            InnerTreeControls.Where(t => t != null).ToList().ForEach(t => t.UpdateRowData());
        }

        /// <summary>The filter changed what the view holds: its rows are asked for again.</summary>
        public virtual void RefreshDataAfterFilteringDataSource()
        {
            InnerTreeControls.Where(t => t != null).ToList().ForEach(t => t.UpdateRows());
        }
    }
}
