/*
 * Declares two callback signatures, each passing one entry: ProfileFilterEntry or FilterEntry.
 */
using Pelreza.SpeedTrace.TraceProcessing;

namespace TAControlLibrary.FilterControls
{
    public delegate void DelegateNewRowUpdate(ProfileFilterEntry info);
    public delegate void DelegateNewRowUpdateTrace(FilterEntry info);
}
