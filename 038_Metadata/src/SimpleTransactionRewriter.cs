/*
 * Variable terms hold a parameter and a context, Resolve returns the stored resolvedType, and
 * Dispatch calls VisitVariable; the fresh subclass differs only in its slot state.
 */
namespace Metadata {
	public class VariableTerm : TermBase {
		public VariableTerm(ClrType parameter, Context context) {
			Parameter = parameter;
			sort = SlotState.Quad;
			kind = context;
		}

		public sealed override ClrType Resolve(AttributeRequest request) {
			return resolvedType;
		}

		public override object Dispatch(IDispatchVisitor visitor) {
			return visitor.VisitVariable(this);
		}
	}

	public class FreshVariableTerm : VariableTerm {
		public FreshVariableTerm(INodeRecorder recorder, Context kind)
		    : base(recorder.Parameter, kind) {
			sort = SlotState.Quint;
		}
	}
}
