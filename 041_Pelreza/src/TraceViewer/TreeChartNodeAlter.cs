/*
 * Defines a delegate that returns an InclusionFilter, plus inclusion-state and on/off enums.
 */
namespace TraceViewer
{
   public delegate InclusionFilter InclusionFilterDelegate(LicenseMode type, InclusionExclusionType inclusionExlusionType);
   public enum InclusionExclusionType
   {
      Included = 1,
      Excluded = 2,
      Inherited = 3
   }

   public enum SwitchState
   {
      Off = 0,
      On = 1
   }
}
