/*
 * Builds a call expression from the node flags, the binder's token and the resolved parameters,
 * and picks one of two message-coded names depending on whether an override is requested. Once
 * RewriteNode has run, grouping wraps each sequence value that is not a composite, parameter or
 * block node in a resolved wrapper, then appends the body as the last argument.
 */
namespace Metadata {
	internal class TemplateRewriter : ElementBase {
		/// <summary>
		/// Set when RewriteNode runs and never reset, so any later CreateGroup call also takes the
		/// wrapping path.
		/// </summary>
		private bool rewriting;
		public TemplateRewriter(ParameterList parameters, Context diagnosticLocation) : base(parameters, diagnosticLocation) { }
		public TemplateRewriter(NodeFlags flags, ParameterList parameters, Context diagnosticLocation) : this(parameters, diagnosticLocation) { this.flags = flags; }
		protected override ComponentInitializer RewriteNode(IQueryBinder binder) {
			// Set before delegating, so any CreateGroup call made during base.RewriteNode sees it.
			rewriting = true;
			ComponentInitializer result = base.RewriteNode(binder);
			return result;
		}
		protected override ComponentInitializer BuildCore(IQueryBinder binder, ParameterList parameters, bool useOverride) {
			ParameterList arguments = new ParameterList(3);
			arguments.Add(new ArgumentSlot((ComponentInitializer)new NodeBase2.FlagsNode(flags, this)));
			arguments.Add(new ArgumentSlot((ComponentInitializer)new TokenNode(binder.Token, diagnosticLocation)));
			arguments.Add(new ArgumentSlot((ComponentInitializer)new ReturnNode(parameters.Resolve(binder), diagnosticLocation)));
			// The Override flag forces the second name even when the caller passed false.
			useOverride |= !((flags & NodeFlags.Override) == 0);
			string name;
			if (!useOverride) {
				name = Messages.GetCode(98749);
			} else {
				name = Messages.GetCode(98766);
			}
			ComponentInitializer result = new BoundExpression(CreateName(name, diagnosticLocation), arguments);
			return result;
		}
		protected override ParameterList CreateGroup(IQueryBinder binder, ComponentInitializer body) {
			bool wrap = rewriting;
			ParameterList result;
			if (!wrap) {
				result = base.CreateGroup(binder, body);
			} else {
				// The capacity holds every sequence item plus one slot for the body.
				ParameterList group = new ParameterList(NodeSequence.Count + 1);
				for (int i = 0; i < NodeSequence.Count; i++) {
					ComponentInitializer value = NodeSequence[i].ContextResolver;
					wrap = !((object)value is CompositeExpression) && !((object)value is ParameterNode) && !((object)value is BlockNode);
					if (!wrap) {
						group.Add(NodeSequence[i]);
					} else {
						Resolver3 resolver = Resolver3.Create(value.Type, binder.Scope, diagnosticLocation);
						value = new ExpressionWrapper2(resolver.Resolve(binder, value.Kind), value).Bind(binder);
						// The item's resolver is replaced with one re-resolved against the wrapped
						// value's kind.
						NodeSequence[i].ContextResolver = resolver.Resolve(binder, value.Kind).Bind(binder);
						group.Add(NodeSequence[i].WithValue(value));
					}
				}
				// The body always goes last, after all sequence items.
				group.Add(new ArgumentSlot(body));
				result = group;
			}
			return result;
		}
	}
}
