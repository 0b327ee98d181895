/*
 * Declares a timeline item with start, duration, end and position values, plus members for its
 * range, samples, geometry, expand and collapse, selection, hover, redraw and clearing.
 */
namespace TraceViewer
{
   public interface ITimelineItem
   {
      double StartTimeMs { get; set; }
      double DurationMs { get; set; }
      void SetRange(double traceStart, double traceTotalDuration, bool traceMillisecondIsCurrent);
      void SetSamples(double[] timesInMs);
      void Expand();
      void Collapse();
      void SetGeometry(double totalDuration, double tracerTime, double traceApplicationTime);
      int IndexAt(double durationMs);
      double Position { get; set; }
      double EndTimeMs { get; }
      double Progress { get; }
      bool IsSelected { get; set; }
      bool IsVisible { get; }
      void SetHovered(bool hovered);
      void Invalidate();
      /// <summary>
      /// Callers that omit force pass false, because C# compiles the default value into each call
      /// site.
      /// </summary>
      void Refresh(bool force = false);
      void Clear();
   }
}
