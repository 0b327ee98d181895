/*
 * Builds a bound call for a binding node from three positional arguments: the node itself, the
 * binder's context type and a return node that wraps the supplied parameters as an expression.
 */
namespace Metadata {
    using Pelreza.SpeedTrace.MDUtilities.Classes;
    using System.Linq.Expressions;

    internal class BindingNode : NodeBase2, IExpressionNode {
        public BindingNode(ClrType resultType, ParameterList parameters, Context diagnosticLocation)
            : base(null, parameters, diagnosticLocation) {
            this.resultType = resultType;
            owner = this;
        }
        /// <summary>
        /// The slots are passed by position to the method LookupMethod resolves, so their order of
        /// self, context type and returned parameters decides which argument each becomes.
        /// </summary>
        public ComponentInitializer BuildTree(IQueryBinder binder, ParameterList parameters) {
            ParameterList arguments = 
              new ParameterList(3);
            arguments.Add(new ArgumentSlot(new NodeBase2.SelfNode(
              NodeFlags.Default, this)));
            arguments.Add(new ArgumentSlot(new TypeNode(binder.ContextType, diagnosticLocation)));
            arguments.Add(new ArgumentSlot(new ReturnNode(parameters.ToExpression(binder), diagnosticLocation)));

            ComponentInitializer result = new BoundExpression(
              LookupMethod(Messages.GetCode(98714), diagnosticLocation), arguments);
            return result;
        }
    }
}
