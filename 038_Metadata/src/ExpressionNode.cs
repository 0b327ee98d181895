/*
 * Wraps a prebuilt LINQ expression held in a NodeState so it can stand in a ComponentInitializer
 * tree. ToExpression converts that body to the node's result type, while BuildExpression hands
 * back the body as is. Rebinding and replacement leave the node unchanged, and evaluation or
 * binding throw.
 */
using Pelreza.SpeedTrace.MDUtilities;
using System;
using System.Linq.Expressions;

namespace Metadata
{
    public class ExpressionNode : ComponentInitializer, IExpressionBuilder, IMutableNode, INodeCopyable
    {
        private readonly ExpressionNode.NodeState state;
        private bool isSuggestionOnly;

        public ExpressionNode(
          ExpressionNode.NodeState state,
          ClrType resultType)
        {
            this.state = state;
            this.resultType = resultType;
            this.slotState = SlotState.Pair;
        }

        public bool IsSuggestionOnly
        {
            get
            {
                return this.isSuggestionOnly;
            }
            set
            {
                this.isSuggestionOnly = value;
            }
        }

        public ExpressionNode.NodeState State
        {
            get
            {
                ExpressionNode.NodeState global = this.state;
                return global;
            }
        }

        public override bool CanEvaluate()
        {
            // Callers must not ask this node to evaluate or bind: both CanEvaluate and Bind throw
            // NotSupportedException instead of returning a result.
            throw new NotSupportedException();
        }

        public override ComponentInitializer Bind(
          IQueryBinder binder)
        {
            throw new NotSupportedException();
        }

        protected override ComponentInitializer Rebuild(
          IQueryBinder binder)
        {
            // Rebuild and Replace both return this same instance, so a binder pass keeps the node
            // and its state as they are.
            ComponentInitializer global = this;
            return global;
        }

        public override ComponentInitializer Replace(
          IQueryBinder binder,
          ComponentInitializer replacement)
        {
            ComponentInitializer global = this;
            return global;
        }

        public Expression BuildExpression(
          IExpressionSource source,
          ComponentInitializer initializer)
        {
            // Both arguments are ignored, and the body comes back without the conversion that
            // ToExpression adds.
            Expression global = this.state.Body;
            return global;
        }

        public override Expression ToExpression(
          IExpressionSource source)
        {
            // The body is wrapped in a conversion to resultType's runtime type; for example, an
            // int body with a long result type yields a Convert node of type long.
            Expression global = Expression.Convert(this.state.Body, this.resultType.ToType());
            return global;
        }

        /// <summary>
        /// SourceType and TargetType are carried alongside Body, but this node itself reads only
        /// Body.
        /// </summary>
        public class NodeState
        {
            public ClrType SourceType;
            public ClrType TargetType;
            public Expression Body;
        }
    }
}
