/*
 * Chooses between two elements by a root node built from template text. Attaching binds that root
 * and types the node with the binder's template type, and resolving delegates to the root. Accept
 * binds a ternary over the root with a fresh binder, while Render emits through a ternary emitter
 * inside an acquired object slot. The nested root node builds a call taking itself, a text node
 * and the context type.
 */
namespace Metadata {
    using Pelreza.SpeedTrace.MDUtilities.Classes;
    using System;
    using System.Linq.Expressions;

    internal class TemplateNode : Element2 {
        private ComponentInitializer root;
        private Element2 firstElement;  // field
        private Element2 secondElement;  // field
        /// <summary>
        /// The constructor takes secondElement before firstElement, but both TernaryNode and
        /// TernaryEmitter receive firstElement first.
        /// </summary>
        public TemplateNode(String text, ParameterList parameters, Element2 secondElement, Element2 firstElement, Context diagnosticLocation)
            : base() {
            root = new TemplateRootNode(text, parameters, diagnosticLocation);
            this.firstElement = firstElement;
            this.secondElement = secondElement;
            this.diagnosticLocation = diagnosticLocation;
        }
        public override ComponentInitializer Resolve(IQueryBinder binder) {
            ComponentInitializer retVal;
            retVal = root.Resolve(binder);
            return retVal;
        }
        protected override ComponentInitializer Attach(IQueryBinder binder) {
            resultType = binder.Types.TemplateType;
            slotState = SlotState.Unit;
            // The root is replaced by its bound form, so Resolve, Accept and Render use the bound
            // root once Attach has run.
            root = root.Bind(binder);
            return this;
        }
        public override void Accept(ILGeneratorContext generator) {
            // A new binder built from the generator's options binds the ternary at emit time.
            IQueryBinder binder = new IQueryBinder(generator.Options);
            ComponentInitializer bound = new TernaryNode(
              new TestNode(root), 
              firstElement, secondElement, 
              diagnosticLocation
              ).Bind(binder);
            bound.Accept(generator);
        }
        public override void Render(ILGeneratorContext generator) {
            TernaryEmitter emitter = new TernaryEmitter(
              root,
              new ElementWrapper(firstElement),
              new ElementWrapper(secondElement),
              diagnosticLocation);
            // The slot is held only while the emitter runs and is disposed when the block exits,
            // including on an exception.
            using (IExpressionSource.LocalSlot slot =
              generator.AcquireSlot(IExpressionSource
              .OpCodeSet.Object, true)) {
                emitter.Accept(generator);
            }
        }
    private class TemplateRootNode : NodeBase2, IExpressionNode {
      private String text;

      public TemplateRootNode(String text, ParameterList parameters, Context diagnosticLocation)
        : base(null, parameters, diagnosticLocation) {
        this.text = text;
        owner = this;
      }

      public ComponentInitializer BuildTree(IQueryBinder binder, ParameterList parameters) {

        // The result type is set on every build from the binder's types, before the call is
        // assembled.
        resultType = binder.Types.RootType;

        ParameterList arguments = new ParameterList(3);
        arguments.Add(new ArgumentSlot(new NodeBase2.SelfNode(
          NodeFlags.Default, this)));
        arguments.Add(new ArgumentSlot(new TextNode(binder.Types, text, diagnosticLocation)));
        arguments.Add(new ArgumentSlot(new TypeNode(binder.ContextType, diagnosticLocation)));

        ComponentInitializer result = new BoundExpression(
        LookupMethod(Messages.GetCode(208085), diagnosticLocation), arguments);

        return result;
      }
    }
    }
}
