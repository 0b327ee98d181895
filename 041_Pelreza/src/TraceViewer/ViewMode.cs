/*
 * Defines two view modes, Summary (0, the default) and Detailed.
 */
namespace TraceViewer
{
   public enum ViewMode
   {
      Summary = 0,
      Detailed = 1,
   }
}
