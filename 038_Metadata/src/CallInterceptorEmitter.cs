/*
 * Emits a compiler-generated method whose IL context is bound to an invocation target fixed at
 * construction; the constructor forces the COMPILER_GENERATED flag and sets a call site on the
 * same type builder, and EmitInvocation builds the context carrying that target.
 */
using System.Reflection.Emit;

namespace Metadata
{
    public class CallInterceptorEmitter : MethodEmitterBase
    {
        private readonly IInvocationTarget invocationTarget;

        public CallInterceptorEmitter(TypeBuilderInfo typeBuilderInfo, IInvocationTarget invocationTarget, Target2 termTarget, EntryKey flags, CallingConventionInfo callingConvention) : base((OutputWriter)typeBuilderInfo, termTarget, flags | EntryKey.COMPILER_GENERATED, callingConvention, CharMapper.Empty, (NodeSelection)null)
        {
            this.invocationTarget = invocationTarget;
            CallSite = new CallSiteInfo(typeBuilderInfo.TypeBuilder, CharMapper.Empty, Context.Default);
        }

        public override ILGeneratorContext EmitInvocation(ILGenerator ilGenerator, SymbolDocument symbolDocument)
        {
            ILGeneratorContext context = new ILGeneratorContext(this, ilGenerator, MemberType, symbolDocument);
            context.Target = invocationTarget;

            // For proxy targets, a reference-typed local is allocated on the context before the
            // context is returned to the caller.
            if (invocationTarget is IProxyTarget)
            {
                ExpressionContext.LocalSlot local = context.AllocateLocal(ExpressionContext.OpCodeSet.Reference, true);
            }
            return context;
        }
    }
}
