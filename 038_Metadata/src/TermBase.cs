/*
 * Base for terms whose Accept methods resolve and return the term itself. Equality depends solely
 * on the Parameter reference, so terms sharing a parameter compare equal.
 */
namespace Metadata {
	public abstract class TermBase : Target2 {
		protected TermBase() { }

		public sealed override Target2 Accept(AttributeRequest request) {
			Resolve(request);
			return this;
		}

		protected sealed override ComponentInitializer AcceptType(IQueryBinder binder) {
			Resolve(binder);
			return this;
		}

		public override bool Equals(object obj) {
			TermBase other = obj as TermBase;
			if (other == null) {
				return false;
			}
			return (object)Parameter == (object)other.Parameter;
		}

		public override int GetHashCode() {
			return Parameter.GetHashCode();
		}
	}
}
