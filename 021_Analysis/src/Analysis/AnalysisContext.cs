/*
 * Holds a timeline control behind a read-only property and hands out a new CommonTools object on
 * each request.
 */
namespace Analysis
{
    internal sealed partial class AnalysisContext : IAnalysisContext, Pelreza.RuntimeAnalyzer.IProgressContext, System.ComponentModel.INotifyPropertyChanged
    {
        private readonly ITimelineControl timelineControl;

        /// <summary>
        /// Each read builds a fresh instance from a default argument, so two reads never return the
        /// same object.
        /// </summary>
        public Pelreza.RuntimeAnalyzer.Controls.CommonTools CommonTools => new Pelreza.RuntimeAnalyzer.Controls.CommonTools(
    default);

        public ITimelineControl TimelineControl
        {
            get
            {
                return timelineControl;
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
