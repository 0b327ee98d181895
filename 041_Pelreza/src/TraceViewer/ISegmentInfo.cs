/*
 * Describes a segment by sample count, position, chart model and source.
 */
namespace TraceViewer
{
   public interface ISegmentInfo
   {
      long SampleCount { get; }
      ChartModel Metadata { get; }
      double Position { get; }
      TraceProcessInfo Source { get; }
      void Activate();
      void Deactivate();
   }
}
