/*
 * Declares a provider of double durations keyed by uint identifiers.
 */
using System.Collections.Generic;

namespace TraceViewer
{
   public interface IDurationProvider
   {
      Dictionary<uint, double> GetMethodDurations();
   }
}
