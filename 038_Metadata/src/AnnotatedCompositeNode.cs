/*
 * Models an IN-style node whose operand comes from the base node and whose right side is a
 * CompositeNode3 group. While the group is bound, the binder's current target is swapped to a
 * nested proxy that stands for this node. During emission, this node first decides what the proxy
 * represents by setting boundTarget, and only then emits the group. The proxy forwards emission
 * calls to that value.
 */
namespace Metadata
{
	public class AnnotatedCompositeNode : SimpleNode
	{
		private CompositeNode3 group;
		/// <summary>
		/// Holds the value the group's proxy stands for during emission. Accept or BindTarget set
		/// it before the group is emitted, and ProxyNode reads it.
		/// </summary>
		private INodeCopyable boundTarget;

		public AnnotatedCompositeNode(Target2 target, ParameterList parameters, CompositeNode3 group, Context location) : base(target, parameters, location)
		{
			this.group = group;
		}

		public CompositeNode3 Group => group;

		protected override void CloneInto(Binder cloneBinder, ComponentInitializer target)
		{
			base.CloneInto(cloneBinder, target);
			var result = (AnnotatedCompositeNode)target;
			// Deep-copies the group through the same cloneBinder rather than sharing it with the
			// source node.
			result.group = (CompositeNode3)group.Clone(cloneBinder);
		}

		public override bool AnyChildFails()
		{
			var result = base.AnyChildFails() || group.AnyChildFails();
			return result;
		}

		public override ComponentInitializer Rewrite(IQueryBinder binder)
		{
			// Capacity two holds the base operand and, for a non-empty group, the rewritten group.
			var arguments = new ParameterList(2);
			arguments.Add(new ArgumentSlot(base.Rewrite(binder)));
			if (!group.IsEmpty)
			{
				arguments.Add(new ArgumentSlot(group.Rewrite(binder, group.IsPartial)));
			}
			// A partial group selects the " in-value" call and is rewritten as a return body;
			// otherwise " in" is used, with the group rewritten as a loop over the query source.
			var result = this.BuildCall(binder, group.IsPartial ? " in-value" : " in", arguments);
			return result;
		}

		protected override ComponentInitializer RewriteChildren(IQueryBinder binder)
		{
			var rewritten = base.RewriteChildren(binder);
			// When base binding left no target type, the group is not bound and null is returned.
			if (TargetType == null)
			{
				return null;
			}
			var previousTarget = binder.CurrentTarget;
			// The group is bound with a proxy for this node as current target, because group
			// binding reads CurrentTarget.ResultType; the previous target is put back afterwards.
			binder.CurrentTarget = new ProxyNode(this);
			var boundGroup = group.Bind(binder);
			group = (CompositeNode3)boundGroup;
			binder.CurrentTarget = previousTarget;
			return rewritten;
		}

		public override bool Accept(ILGeneratorContext generator, INodeCopyable target)
		{
			var result = base.Accept(generator, target);
			if (!group.IsEmpty)
			{
				CollectionTarget collection = null;
				// A collection target passed in becomes the bound target as is; collection then
				// stays null, so nothing is begun or ended here.
				boundTarget = target as CollectionTarget;
				if (boundTarget == null)
				{
					// When the base emitted nothing, the target itself is emitted first, attached
					// with ShareMode.Two if it is a shared stored target, and the result then
					// counts as emitted.
					if (!result)
					{
						var stored = target as StoredTarget;
						if (stored != null && stored.IsShared)
						{
							target.Attach(generator, ShareMode.Two);
						}
						((ComponentInitializer)target).Accept(generator);
						result = true;
					}
					// With the extended opcode set and a group child that can fail, the proxy
					// stands for a resolved default of ResultType instead of a fresh collection.
					if (generator.Supports(ExpressionContext.OpCodeSet.Extended) && group.AnyChildFails())
					{
						boundTarget = new DefaultValueNode(ResultType).Resolve(generator) as INodeCopyable;
					}
					else
					{
						collection = new CollectionTarget(TargetType);
						boundTarget = collection;
					}
				}
				// Begin runs only once something was emitted; the group is emitted between Begin
				// and End, so children that reach boundTarget through the proxy fall inside that
				// pair.
				if (result && collection != null)
				{
					collection.Begin(generator);
				}
				group.Accept(generator);
				if (result)
				{
					if (collection != null)
					{
						collection.Accept(generator);
						collection.End(generator);
					}
					else
					{
						((ComponentInitializer)boundTarget).Accept(generator);
					}
				}
			}
			return result;
		}

		protected override INodeCopyable BindTarget(ILGeneratorContext generator, ShareMode mode)
		{
			// boundTarget is set before the group is emitted, so proxy calls made while emitting
			// the group resolve to the base's bound target.
			boundTarget = base.BindTarget(generator, mode);
			if (!group.IsEmpty)
			{
				group.Accept(generator);
			}
			return boundTarget;
		}

		public override object Dispatch(IDispatchVisitor visitor)
		{
			var result = visitor.Visit(this);
			return result;
		}

		/// <summary>
		/// Stands in for the owning node as binder.CurrentTarget during group binding. It copies
		/// the owner's type, location and state, and defers emission to owner.boundTarget, so it
		/// must be emitted only after that field is set.
		/// </summary>
		private sealed class ProxyNode : ComponentInitializer, INodeCopyable
		{
			private AnnotatedCompositeNode owner;
			public ProxyNode(AnnotatedCompositeNode owner)
			{
				TargetType = owner.TargetType;
				diagnosticLocation = owner.diagnosticLocation;
				State = owner.State;
				this.owner = owner;
			}

			public override bool AnyChildFails()
			{
				bool result = false;
				return result;
			}

			public override ComponentInitializer Rewrite(IQueryBinder binder)
			{
				throw new System.NotSupportedException(Messages.GetString(47143));
			}

			/// <summary>
			/// Binding and replacement return the proxy unchanged, keeping it linked to its owner.
			/// </summary>
			protected override ComponentInitializer RewriteChildren(IQueryBinder binder)
			{
				ComponentInitializer result = this;
				return result;
			}

			public override ComponentInitializer Replace(IQueryBinder binder, ComponentInitializer replacement)
			{
				ComponentInitializer result = this;
				return result;
			}

			public override void Accept(ILGeneratorContext generator)
			{
				var target = (ComponentInitializer)owner.boundTarget;
				target.Accept(generator);
			}

			public override ComponentInitializer Resolve(ILGeneratorContext generator)
			{
				var target = (ComponentInitializer)owner.boundTarget;
				return target;
			}

			public void Attach(ILGeneratorContext generator, ShareMode mode)
			{
				owner.boundTarget.Attach(generator, mode);
			}
		}
	}
}
