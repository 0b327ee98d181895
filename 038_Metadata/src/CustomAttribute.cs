/*
 * Abstract base for attributes: subclasses supply Apply, aliases, valid targets and multiplicity,
 * while Attach gathers node selections into NextHandler and passes this attribute and the request
 * to each selection's ApplyToAll.
 */
using System;

namespace Metadata
{
    public abstract class CustomAttribute
    {
        protected NodeSelection NextHandler;

        public abstract void Apply(
            AttributeModule module,
            MethodMember method,
            byte[] data,
            ValidationRules rules);

        public void Attach(NodeSelection selection, AttributeRequest request)
        {
            // A null selection leaves NextHandler unchanged and applies nothing.
            if (selection == null) return;

            // The first selection itself is stored; later selections only add their nodes to it.
            if (NextHandler == null)
            {
                NextHandler = selection;
            }
            else
            {
                NextHandler.AddGroup(selection.Nodes);
            }
            selection.ApplyToAll(this, request);
        }

        public NodeSelection Next
        {
            get { return NextHandler; }
            set { NextHandler = value; }
        }
        public abstract bool AllowsMultiple();
        public abstract string[] Aliases { get; }
        public abstract System.AttributeTargets ValidOn { get; }
    }
}
