/*
 * Routes permission nodes to one of two callbacks according to the kind of service or link they
 * come with. Event entries go to the source callback and contexts go to the target callback. A
 * service host is unwrapped through its primary service, timer and formatter. The single-handler
 * constructor adapts one named-item handler to both callbacks.
 */
using System;

namespace Metadata
{
    public sealed class RewritingVisitor : Node
    {
        /// <summary>
        /// Receives entries from event services, from a host's timer and formatter, and from link
        /// options.
        /// </summary>
        readonly Action<PermissionNode, EventEntry> onSource;
        readonly Action<PermissionNode, Context2> onTarget;
        /// <summary>
        /// The target callback skips contexts whose GetMember returns null, and the source callback
        /// passes the entry's Item.
        /// </summary>
        public RewritingVisitor(System.Action<PermissionNode, INamedItem> handler) : this((node, context) => {
            var member = context.GetMember();
            bool condition = member == null;
            if (!condition) {
                handler(node, (INamedItem)member);
            }
        }, (node, entry) => handler(node, (INamedItem)entry.Item))
        {
            // This check runs after the chained constructor, which only stores the lambdas, so no
            // handler call happens before the throw.
            bool isNull = handler == null;
            if (isNull) {
                throw new ArgumentNullException(Messages.GetCode(137590));
            }
        }
        public RewritingVisitor(System.Action<PermissionNode, Context2> onTarget, System.Action<PermissionNode, EventEntry> onSource)
        {
            bool isNull = onTarget == null;
            if (isNull)
            {
                throw new System.ArgumentNullException(Messages.GetCode(137619));
            }
            isNull = onSource == null;
            if (isNull)
            {
                throw new System.ArgumentNullException(Messages.GetCode(137656));
            }
            this.onTarget = onTarget;
            this.onSource = onSource;
        }
        public AccessResult GetResult(PermissionNode node)
        {
            // Every node yields Continue.
            AccessResult result = AccessResult.Continue;
            return result;
        }
        public void VisitNode(PermissionNode node, ServiceBase service)
        {
            // Ignored nodes leave before any callback fires.
            bool condition = !NodeFilter.IsIgnored(node);
            if (!condition) {
                return;
            }
            // The type checks are not exclusive, so a service matching several types fires each
            // matching callback.
            var eventService = service as EventService;
            condition = eventService != null;
            if (condition) {
                onSource(node, eventService.Entry);
            }
            var contextService = service as ContextService;
            condition = contextService != null;
            if (condition) {
                onTarget(node, contextService.Context);
            }
            var host = service as ServiceHost;
            condition = host != null;
            if (condition) {
                // A nested host recurses again, and a null primary matches no type and fires
                // nothing.
                VisitNode(node, host.Primary);
                condition = host.Timer != null;
                if (condition) {
                    onSource(node, (EventEntry)host.Timer);
                }
                condition = host.Formatter != null;
                if (condition) {
                    onSource(node, (EventEntry)host.Formatter);
                }
            }
        }
        public void VisitLink(Target target, ServiceBase service, Options options, Context2 context)
        {
            // Only inherited or explicit links reach the source callback.
            bool condition = !options.IsInherited && !options.IsExplicit;
            if (condition) {
                return;
            }
            onSource((PermissionNode)target, (EventEntry)options.Entry);
        }
    }
}
