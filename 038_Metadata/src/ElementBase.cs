/*
 * Abstract base for expression nodes that are built once on their own and rebuilt as a group when
 * merged with another initializer. That grouped build and its parameters are cached by Merge.
 * Accept and Render emit the cached expression directly only for a node without a Parent. Apply
 * emits it with the group parameters.
 */
namespace Metadata {
    using Pelreza.SpeedTrace.MDUtilities.Classes;
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;

    internal abstract class ElementBase : NodeBase2, IExpressionNode, IMutableNode {
        private ComponentInitializer builtExpression;
        private ParameterList groupParameters;

        /// <summary>
        /// The grouped flag tells whether parameters is the merged group from CreateGroup or the
        /// caller's own list.
        /// </summary>
        protected abstract ComponentInitializer BuildCore(IQueryBinder binder, ParameterList parameters, Boolean grouped);

        protected ElementBase(ParameterList parameters, Context diagnosticLocation) : base(null, parameters, diagnosticLocation) {
            owner = this;
        }
        public ComponentInitializer BuildTree(IQueryBinder binder, ParameterList parameters) {
          ComponentInitializer result = BuildCore(binder, parameters, false);
          return result;
        }
        /// <summary>
        /// Copies this node's parameters and appends the merged expression as the last slot. Two
        /// parameters give a group of three, and the capacity is preset to that size.
        /// </summary>
        protected virtual ParameterList CreateGroup(IQueryBinder binder, ComponentInitializer expression) {
            var group = new ParameterList(Parameters.Count + 1);
            group.AddRange(Parameters);
            group.Add(new ArgumentSlot(expression));
            return group;
        }
        public override ComponentInitializer Merge(IQueryBinder binder, ComponentInitializer other) {
            // Merging with the empty constant hands the merge to that constant, with this node as
            // argument. It returns null before slotState changes.
            if (other == ConstantNode.Empty) {
                other.Merge(binder, this);
                return null;
            } else if (CanBuild(binder)) {
                    this.groupParameters = CreateGroup(binder,
                      other);
                    this.builtExpression = this.BuildCore(binder,
                      this.groupParameters, true);
            }
            slotState = SlotState.Pair;
            return this;
        }
        public override void Accept(ILGeneratorContext generator) {
            // A root node emits the cached grouped expression with its own Parameters. The final
            // argument is false here and true in Render, and that is the only difference.
            if (Parent == null) {
                this.Emit(generator,
                  this.builtExpression, Parameters, false);
                return;
            }
            base.Accept(generator);
        }
        public override void Render(ILGeneratorContext generator) {
            if (Parent == null) {
                this.Emit(generator,
                  this.builtExpression, Parameters, true);
                return;
            }
            base.Render(generator);
        }
        /// <summary>
        /// The accepting flag is inverted, so an accepting call passes false as Accept does and a
        /// rendering call passes true as Render does, but with groupParameters.
        /// </summary>
        public void Apply(ILGeneratorContext generator, ComponentInitializer initializer, Boolean accepting, Boolean nested) {
            Emit(generator, 
              this.builtExpression,
              this.groupParameters,
              !accepting);
        }
    }
}
