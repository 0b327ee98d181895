/*
 * Matches nodes against one pattern composed in the constructor from the given name. DoMatch
 * forwards to it unchanged, so every match result and capture comes from that composed pattern.
 */
using System;
using System.Linq;

namespace Metadata
{
    internal sealed class MemberMatcher : BindingKinds
    {
        Candidate pattern;
        public MemberMatcher(string name)
        {
            // Built once per instance. Every later DoMatch call reuses this same pattern object.
            pattern = ExpressionHelpers.ToType(new TypeNameMatcher(typeof(Type))).Invoke("System.RuntimeType.GetNestedType", new Target[] { new ProjectionMatcher(TypeDescriptor.FromValue(new ConstantValue(name))).WithName("") });
        }

        public override bool DoMatch(Candidate other, MatchContext match)
        {
            return pattern.DoMatch(other, match);
        }
        public override string ToString()
        {
            return "Type input taken from the nested type";
        }
    }
}
