/*
 * Matches a call node that has an AttributeType annotation and exactly one argument, and then
 * checks that argument against a constant pattern built from the given name. Any other node shape
 * fails at once, before the inner pattern runs.
 */
using System;
using System.Linq;

namespace Metadata
{
    internal sealed class GenericSingleArgMatcher : BindingKinds
    {
        ConstantValue argumentPattern;
        public GenericSingleArgMatcher(string name)
        {
            argumentPattern = new ConstantValue(name);
        }
        public override bool DoMatch(Candidate other, MatchContext match)
        {
            var invocation = other as InvocationExpression;
            bool argumentMismatch;
            if (invocation != null && invocation.Annotation<AttributeType>() != null)
            {
                // Exactly one argument is required. This guarantees that Single() below cannot
                // throw.
                argumentMismatch = invocation.Arguments.Count != 1;
            }
            else
            {
                argumentMismatch = true;
            }
            if (argumentMismatch)
            {
                return false;
            }
            // The MatchContext is passed through, so any state the inner pattern records stays in
            // the caller's context.
            return argumentPattern.DoMatch(invocation.Arguments.Single(), match);
        }
        public override string ToString()
        {
            return "Class with base";
        }
    }
}
