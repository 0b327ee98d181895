/*
 * Holds a session initializer and a result type. When rebuilt, it resolves the session against the
 * binder, stores the result back and moves its slot state to Unit.
 */
using Pelreza.SpeedTrace.MDUtilities;
using System.Linq.Expressions;

namespace Metadata
{
    public class ExpressionNodeChain : ExpressionNodeBase
    {
        public ExpressionNodeChain(
          ClrType resultType,
          ComponentInitializer session)
          : base(session)
        {
            this.resultType = resultType;
        }

        protected override ComponentInitializer Rebuild(
          IQueryBinder binder)
        {
            // Session is overwritten with the resolved value, so later steps see the resolved
            // session.
            this.Session = this.Session.Resolve(binder);
            this.slotState = SlotState.Unit;
            ComponentInitializer global = this;
            return global;
        }
    }
}
