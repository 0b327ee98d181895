/*
 * Declares a single parameterless Clear method for resettable types.
 */
namespace TraceViewer
{
   public interface IClearable
   {
      void Clear();
   }
}
