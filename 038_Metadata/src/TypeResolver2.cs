/*
 * Resolves a term's type from the request's owner definition, recording it as resultType and
 * setting the slot state to Quad on each call.
 */
using Pelreza.SpeedTrace.MDUtilities;

namespace Metadata
{
    internal class TypeResolver2 : TermBase
    {
        public TypeResolver2(
          Context diagnosticLocation)
        {
            // The location is only stored here, and ResolveType does not read it.
            this.diagnosticLocation = diagnosticLocation;
        }

        public override ClrType ResolveType(
          AttributeRequest request)
        {
            this.slotState = SlotState.Quad;
            this.resultType = request.Source.Owner.Definition.Type;
            ClrType global = this.resultType;
            return global;
        }
    }
}
