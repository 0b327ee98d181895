/*
 * Identifier and member-access expressions that resolve a name through a chain of scope frames.
 * BaseIdentifierExpression holds the target name and an optional type argument; when that type is
 * set, the session expression is wrapped in a generic invocation before resolution.
 * SimpleName.FindInScope walks frames outward from the current one and stops at the frame held in
 * its Table. ReferenceNode resolves directly through its Resolver. BindingNode2 and
 * MemberAccessNode instead add an annotation whose scope container is rewritten to return the
 * resolved expression.
 */
using System;
using System.Collections.Generic;
namespace Metadata
{
	public abstract class BaseIdentifierExpression : ExpressionBase
	{
		protected SimpleName target;
		/// <summary>
		/// Optional type argument; when it is non-null, ReferenceNode and BindingNode2 route
		/// Session through BuildCall before resolving.
		/// </summary>
		private ITermVisitor identifierType;
		public SimpleName Referent => target;
		public SimpleName OriginalReferent => target;
		public ITermVisitor IdentifierType { get => identifierType; set => identifierType = value; }
		protected BaseIdentifierExpression(ScopeContainer container, SimpleName target, Expression2 session, BindingContext location) : base(container, session, location)
		{
			this.target = target;
		}
		/// <summary>
		/// Wraps the expression in an invocation whose single type argument is IdentifierType,
		/// reported at diagnosticLocation; callers check IdentifierType for null first.
		/// </summary>
		protected BoundExpression BuildCall(Expression2 expression)
		{
			return new ExpressionBase.Call2(new ExpressionBase.Invocation(expression, StringTable.GetCode(16392), new TypeArguments(new ITermVisitor[] { IdentifierType }), diagnosticLocation), null);
		}
		/// <summary>
		/// The new entry wraps a clone of the incoming scope rather than the scope itself, paired
		/// with whatever GetReferent returns, so overrides of GetReferent change the child's name.
		/// </summary>
		protected override global::Scope CreateChildScope(global::Scope scope)
		{
			return new ScopeContainer.ScopeEntry(scope.Clone(), GetReferent());
		}
		/// <summary>
		/// Builds a composite of two candidates in list order: first a lookup of the scope in the
		/// current frame, then a fallback that reports a diagnostic naming the identifier. The
		/// composite sits at the name's location, parented to the module global scope's parent.
		/// </summary>
		protected static Expression2 ResolveNode(global::Context context, global::Scope scope, SimpleName name, Expression2 fallback)
		{
			List<NamedNode> list = new List<NamedNode>(2);
			list.Add(new NamedNode(new ScopedResolver(scope), scope.Identifier, scope.SourceLocation));
			list.Add(new MissingMemberNode(fallback, name));
			return new CompositeNode(list, context.Module.GlobalScope.Parent, name.Location);
		}
		protected virtual SimpleName GetReferent()
		{
			return target;
		}
		private sealed class ScopedResolver : WrapperNode
		{
			private readonly global::Scope scope;
			public ScopedResolver(global::Scope source) : base(null, source.SourceLocation)
			{
				scope = source;
			}
			/// <summary>
			/// Wrapped must be assigned before delegating, because the frame that holds the scope
			/// is only known at resolution time; the constructor passes null for it.
			/// </summary>
			protected override Expression2 ResolveInner(global::Context context)
			{
				Wrapped = context.State.CurrentFrame.Lookup(scope);
				Expression2 result = base.ResolveInner(context);
				return result;
			}
		}
		private sealed class MissingMemberNode : NamedNode
		{
			public MissingMemberNode(Expression2 fallback, SimpleName name) : base(fallback, name.Name, name.Location)
			{
			}
			/// <summary>
			/// Reports diagnostic 1932 at this node's location with the identifier and the detail
			/// text supplied by the caller.
			/// </summary>
			protected override void ReportError(global::Context context, string detail)
			{
				context.Diagnostics.Report(1932, diagnosticLocation, StringTable.GetCode(216354), Identifier, detail);
			}
		}
	}
	public sealed class SimpleName : Declaration
	{
		/// <summary>
		/// The frame at which FindInScope stops searching outward; when it is null, the walk
		/// continues through every parent frame.
		/// </summary>
		private Table table;
		private BindingContext location;
		private string name;
		public SimpleName(string name, BindingContext location)
		{
			Name = name;
			Location = location;
		}
		public Table Table
		{
			get
			{
				return table;
			}
			set
			{
				table = value;
			}
		}
		/// <summary>
		/// Constant; a SimpleName never reports itself as unresolved or deferred.
		/// </summary>
		public bool IsResolved
		{
			get
			{
				return true;
			}
		}
		public bool IsDeferred
		{
			get
			{
				return false;
			}
		}
		public BindingContext Location
		{
			get
			{
				return location;
			}
			private set
			{
				location = value;
			}
		}
		public string Name
		{
			get
			{
				return name;
			}
			private set
			{
				name = value;
			}
		}
		/// <summary>
		/// Searches each ScopeContainer frame from the newest entry backwards and returns a
		/// reference on the first match, or null once the Table frame has been searched. For
		/// example, with entries [x, y] and Name "x", y is checked first, then x matches at index 0
		/// and GetEntryReference(0, location) is returned.
		/// </summary>
		public Expression2 FindInScope(global::Context context, BindingContext location)
		{
			Frame frame = context.State.CurrentFrame;
			while (true)
			{
				if (frame is ScopeContainer)
				{
					ScopeContainer container = (ScopeContainer)frame;
					for (int i = container.Entries.Count - 1; i >= 0; i--)
					{
						global::Scope entry = container.Entries[i];
						if (entry.Identifier == Name)
						{
							return container.GetEntryReference(i, location);
						}
						// When an entry does not match directly, its chain of ScopeEntry parents
						// is walked. The path starts as a reference to the entry, gains one
						// PathBuilder step per further link, and gets a final step named Name once
						// a link's original name or its parent's identifier matches.
						Expression2 path = null;
						for (ScopeContainer.ScopeEntry link = entry as ScopeContainer.ScopeEntry; link != null; link = link.Parent as ScopeContainer.ScopeEntry)
						{
							if (path == null)
							{
								path = container.GetEntryReference(i, location);
							}
							else
							{
								path = new PathBuilder(path, link.Identifier);
							}
							if (link.OriginalName == Name)
							{
								return new PathBuilder(path, Name);
							}
							if (link.Parent.Identifier == Name)
							{
								return new PathBuilder(path, Name);
							}
						}
					}
				}
				// The Table frame is searched before the check, so entries of the stopping frame
				// itself are still found.
				if ((object)frame == (object)table)
				{
					return null;
				}
				frame = frame.Parent.CurrentFrame;
			}
		}
	}
	public class ReferenceNode : BaseIdentifierExpression
	{
		public ReferenceNode(ScopeContainer container, Expression2 session, SimpleName target, BindingContext location) : base(container, target, session, location)
		{
			// Registers the target with the owning container as soon as the node is built.
			container.Register(target);
		}
		public override Expression2 ResolveInScope(global::Context context, Expression2 receiver, global::Scope scope)
		{
			if (IdentifierType != null)
			{
				Session = BuildCall(Session);
			}
			// With no scope, the session expression (possibly wrapped by BuildCall above) becomes
			// the receiver, replacing any receiver passed in.
			if (scope == null)
			{
				receiver = Session;
			}
			return Resolver.ResolveInScope(context, receiver, new NameSpan(target.Name, target.Location));
		}
		protected override Expression2 ResolveInner(global::Context context)
		{
			// Resolution with no receiver and no scope, so the lookup runs against Session; the
			// result is then resolved again.
			Expression2 resolved = ResolveInScope(context, null, null);
			Expression2 result = resolved.Resolve(context);
			return result;
		}
		protected override string Description
		{
			get
			{
				throw new NotSupportedException();
			}
		}
		public override object Accept(IDispatchVisitor visitor)
		{
			return visitor.Visit(this);
		}
	}
	public class MemberAccessNode : ExpressionBase
	{
		private Expression2 first;
		private ScopeContainer container;
		public Expression2 First => first;
		public MemberAccessNode(ScopeContainer owner, Expression2 target, ScopeContainer targetContainer, Expression2 session, BindingContext location) : base(owner, session, location)
		{
			// first and container are kept only when the target differs from the session.
			// Otherwise both stay null, and BindArguments and CloneWith skip their extra work.
			if (!target.Equals(session))
			{
				first = target;
				container = targetContainer;
			}
		}
		public Expression2 Current => first;
		protected override void BindArguments(global::Context context, global::Scope scope, ref NodeList arguments)
		{
			base.BindArguments(context, scope, ref arguments);
			if (first != null)
			{
				BindingHolder holder = new BindingHolder(first.SourceLocation);
				// The container is reparented onto a clone of the binding scope before being
				// rewritten to return first, then carried to the arguments in an annotation.
				container.SetParent(scope.Clone());
				holder.Table = container;
				holder.Table.Rewrite(new ReturnRewriter(first));
				arguments.Add(new Annotation(holder));
			}
		}
		protected override void CloneWith(Binder binder, Expression2 clone)
		{
			MemberAccessNode copy = (MemberAccessNode)clone;
			if (first != null)
			{
				// first and the container are cloned through the same binder before base cloning
				// runs, so the copy does not share them with this node.
				copy.first = first.Clone(binder);
				copy.container = (ScopeContainer)container.Clone(binder);
			}
			base.CloneWith(binder, copy);
		}
		protected override string Description
		{
			get
			{
				return StringTable.GetCode(23577);
			}
		}
		public override object Accept(IDispatchVisitor visitor)
		{
			return visitor.Visit(this);
		}
	}
	public class BindingNode2 : BaseIdentifierExpression
	{
		public BindingNode2(ScopeContainer container, SimpleName target, Expression2 session, BindingContext location) : base(container, target, session, location)
		{
		}
		protected override void BindArguments(global::Context context, global::Scope scope, ref NodeList arguments)
		{
			// Only when no argument list was supplied is the session wrapped and the base binding
			// run, here on a clone of the scope.
			if (arguments == null)
			{
				if (IdentifierType != null)
				{
					Session = BuildCall(Session);
				}
				base.BindArguments(context, scope.Clone(), ref arguments);
			}
			SimpleName referent = GetReferent();
			NameSpan nameSpan = new NameSpan(referent.Name, referent.Location);
			Expression2 resolved;
			ScopeContainer scopeContainer;
			// A ResolvedScope resolver supplies a ready expression and container. After binding,
			// Resolver is replaced by the resolver it wraps, so one layer is consumed per call.
			if (Resolver is ResolvedScope)
			{
				resolved = Resolver.Expression;
				scopeContainer = Resolver.Container;
				scopeContainer.Bind(scope, nameSpan);
				Resolver = Resolver.Resolver;
			}
			else
			{
				// Otherwise a composite lookup is built with a located-name fallback, and a fresh
				// container is created with the same parent and kind as this node's container.
				resolved = BaseIdentifierExpression.ResolveNode(context, scope, referent, new LocatedName(referent.Name, referent.Location));
				scopeContainer = new ScopeContainer(Container.Parent, Container.Kind);
				scopeContainer.Bind(scope, nameSpan);
			}
			BindingHolder holder = new BindingHolder(SourceLocation);
			holder.Table = scopeContainer;
			holder.Table.Rewrite(new ReturnRewriter(resolved));
			arguments.Add(new Annotation(holder));
		}
		protected override string Description
		{
			get
			{
				return StringTable.GetCode(23592);
			}
		}
		public override object Accept(IDispatchVisitor visitor)
		{
			return visitor.Visit(this);
		}
	}
}
