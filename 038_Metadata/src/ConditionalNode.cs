/*
 * Builds a bound call for a conditional node, passing the node itself, its result type and the
 * binder's context type to a looked-up method. The flags can gain a phase bit while building.
 */
namespace Metadata {
    using Pelreza.SpeedTrace.MDUtilities.Classes;
    using System.Linq.Expressions;

    internal class ConditionalNode : NodeBase2, IExpressionNode {
        public ConditionalNode(ClrType type, NodeFlags flags, ParameterList parameters, Context diagnosticLocation)
            : base(null, parameters, diagnosticLocation) {
            resultType = type;
            this.flags = flags;
            owner = this;
        }
        public ComponentInitializer BuildTree(IQueryBinder binder, ParameterList parameters) {
            ParameterList arguments = 
              new ParameterList(3);
            // The lowest flag bit is set when the binder is in the conditional phase. This method
            // only ORs it in and never clears it, so flags 4 become 5 and stay 5 on later builds.
            this.flags = (NodeFlags)((int)flags
              | (binder.IsInPhase(
              IQueryBinder.BindingPhase.Conditional) ? 1 : 0));
            // This uses the flags just updated, so the self node carries the phase bit.
            arguments.Add(new ArgumentSlot(new NodeBase2.SelfNode(flags, this)));
            arguments.Add(new ArgumentSlot(new TypeNode(resultType, diagnosticLocation)));
            arguments.Add(new ArgumentSlot(new TypeNode(binder.ContextType, diagnosticLocation)));
            ComponentInitializer result = new BoundExpression(
              LookupMethod(Messages.GetCode(19600), diagnosticLocation), arguments);
            return result;
        }
    }
}
