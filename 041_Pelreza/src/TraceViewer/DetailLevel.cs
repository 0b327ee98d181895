/*
 * Defines three ordered detail levels, from None (0) to High (2).
 */
namespace TraceViewer
{
   public enum DetailLevel
   {
      None = 0,
      Low = 1,
      High = 2,
   }
}
