/*
 * Checks whether a named value matches one fixed name and value pair fetched by id, and declares a
 * nested context type that holds one expression node with per-instance run, head and resolution
 * state, plus static handler slots and handler arrays shared by every instance.
 */
namespace Metadata {
    public partial class RequestValidator {
        /// <summary>
        /// Returns true only when both the name equals string 9164 and the value equals string
        /// 9187; a matching name alone gives false.
        /// </summary>
        static bool IsExpectedValue(NamedValue2 item) {
            bool a = item.Name == Messages.GetString(9164) && item.Value == Messages.GetString(9187);
            return a;
        }
        sealed private partial class RequestContext {
            readonly ExpressionNode expression;
            /// <summary>
            /// Static readonly, so these can be assigned only in a static initializer or static
            /// constructor and are shared by all contexts.
            /// </summary>
            static readonly RequestValidator.RequestContext.CachedHandler handler1;
            static readonly RequestValidator.RequestContext.CachedHandler handler2;
            static readonly RequestValidator.RequestContext.CachedHandler handler3;
            static readonly RequestValidator.RequestContext.CachedHandler handler4;
            static readonly RequestValidator.RequestContext.CachedHandler handler5;
            static readonly RequestValidator.RequestContext.CachedHandler handler6;
            static readonly RequestValidator.RequestContext.CachedHandler handler7;
            static readonly RequestValidator.RequestContext.CachedHandler handler8;
            static readonly RequestValidator.RequestContext.CachedHandler handler9;
            static readonly RequestValidator.RequestContext.CachedHandler handler10;
            static readonly RequestValidator.RequestContext.CachedHandler handler11;
            static readonly RequestValidator.RequestContext.CachedHandler handler12;
            static readonly RequestValidator.RequestContext.CachedHandler handler13;
            static readonly RequestValidator.RequestContext.CachedHandler handler14;
            /// <summary>
            /// Only the array references are fixed; their elements can still be replaced.
            /// </summary>
            static readonly RequestValidator.RequestContext.CachedHandler[] primaryHandlers;
            static readonly RequestValidator.RequestContext.CachedHandler[] secondaryHandlers;
            /// <summary>
            /// The constructor leaves these unset, so they start null or false.
            /// </summary>
            TextRun firstRun;
            TextRun secondRun;
            HeadNode firstHead;
            HeadNode secondHead;
            bool isResolved;
            /// <summary>
            /// Static and not readonly, so any reassignment affects every context.
            /// </summary>
            static System.Func<HeadNode, System.Collections.Generic.IEnumerable<Interval>> intervalSelector;
            public RequestContext(ExpressionNode expression) {
                this.expression = expression;
            }
        }
    }
}
