/*
 * Defines two component initializer nodes. LazyProxy stands for a call to the method in Context
 * with the argument list Target. It evaluates through a supplied factory when there is one, or
 * else through a combined parameter list. It emits IL or builds an expression tree for the call
 * directly. ResolvingWrapper hands resolution and transformation to its wrapped Session.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Annotations;

namespace Metadata
{
    public class LazyProxy : ComponentInitializer
    {
        protected readonly ParameterList Target;
        protected readonly MethodMember Context;
        private readonly Func<IQueryBinder, ComponentInitializer, ComponentInitializer> valueFactory;

        public LazyProxy([NotNull] MethodMember context, [NotNull] ParameterList target, [CanBeNull] Func<IQueryBinder, ComponentInitializer, ComponentInitializer> valueFactory, [NotNull] Context diagnosticLocation)
        {
            Context = context;
            Target = target;
            this.valueFactory = valueFactory;
            // Type is taken from the method's declaring type, not from its return type.
            Type = context.DeclaringType;
            AggregationMethod = SlotState.Unit;
            this.diagnosticLocation = diagnosticLocation;
        }

        public override bool IsEvaluated()
        {
            // Only the argument list decides whether this node counts as evaluated.
            return Target.IsEvaluated();
        }

        [NotNull]
        public override ComponentInitializer Evaluate([CanBeNull] IQueryBinder context)
        {
            // When a factory is given, its result replaces the default path entirely; it receives
            // the binder and the method wrapped as a ContextValue.
            if (valueFactory != null)
                return valueFactory(context, new ContextValue(Context, diagnosticLocation));

            // Slot order is fixed: the null value comes first and the method context second.
            var children = new ComponentInitializer[] { new NullValue(diagnosticLocation), new ContextValue(Context, diagnosticLocation) };
            var parameters = ParameterList.Create(context, Target, children);
            return Combine(context, Messages.GetCode(19538), parameters);
        }

        protected override void Bind(Binder binder, ComponentInitializer parent)
        {
        }

        [NotNull]
        protected override ComponentInitializer ResolveTarget([CanBeNull] IQueryBinder context)
        {
            return this;
        }

        public override void Rewrite(ILGeneratorContext context)
        {
            var helper = default(AssignmentHelper);
            helper.EmitCall(context, Context, Target);
        }

        public override Expression ToExpression(IExpressionSource source)
        {
            // ResolveMethod's result must be a MethodInfo, because any other member type makes
            // this cast throw.
            return Expression.Call((System.Reflection.MethodInfo)Context.ResolveMethod(), ParameterList.ToExpression(Target, source));
        }
    }

    public class ResolvingWrapper : ExpressionNodeBase
    {
        public ResolvingWrapper([NotNull] ComponentInitializer session) : base(session)
        {
            diagnosticLocation = session.Location;
        }

        [CanBeNull]
        protected override ComponentInitializer ResolveTarget([CanBeNull] IQueryBinder context)
        {
            var result = Session.Resolve(context);
            var composite = result as CompositeExpression;
            // A result is rebuilt only when it is a flattenable composite, and then it takes
            // Session's location rather than the result's own.
            if (composite != null && composite.CanFlatten)
                return CompositeExpression.Create(result.Quad, composite.GetInner(), Session.Location);
            return result;
        }

        public override ComponentInitializer Transform([CanBeNull] IQueryBinder context, ComponentInitializer other)
        {
            // Transformation is forwarded to Session without resolving it first.
            return Session.Transform(context, other);
        }

        public override object AcceptVisitor(IDispatchVisitor visitor)
        {
            return visitor.Visit(this);
        }
    }
}
