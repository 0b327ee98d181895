/*
 * Resolves a member reference in three steps: bind the owner list, choose a scope, then look the
 * member up. Later, registering emits the found member together with its owner. Property binders,
 * including the null-owner subclass, search the enclosing scope and report a diagnostic when the
 * current scope is static. Field binders search the current scope and skip lookup in a static
 * scope that has no owner. Resolve and CreateSymbol throw, so resolution has to go through
 * ResolveCore.
 */
namespace Metadata
{
	using System;

	/// <summary>
	/// Binds a member reference to the member it names within its owner.
	/// </summary>
	public abstract class MemberBinder : Element2
	{
		private NodeList _owner;
		/// <summary>
		/// Remains null whenever ResolveCore returns early, and Register then emits nothing.
		/// </summary>
		private MethodMember _member;

		public MemberBinder(NodeList owner, BindingContext diagnosticLocation)
		{
			_owner = owner;
			this.diagnosticLocation = diagnosticLocation;
		}

		public NodeList Owner
		{
			get { return _owner; }
		}

		public override bool CreateSymbol()
		{
			throw new NotSupportedException();
		}

		public override Expression2 Resolve(global::Context context)
		{
			throw new NotSupportedException(StringTable.GetCode(47143));
		}

		protected override Expression2 ResolveCore(global::Context context)
		{
			state = SlotState.Unit;
			SpecType spec = (SpecType)context.CurrentSpec;

			using (context.EnterPhase(global::Context.BindingPhase.Members))
			{
				if (_owner != null)
				{
					bool hasErrors;
					_owner.Bind(context, out hasErrors);
					// Owner binding errors stop resolution here, leaving _member null.
					if (hasErrors)
					{
						context.Diagnostics.Report(1975, diagnosticLocation, StringTable.GetCode(116146));
						return null;
					}
				}

				lookupScope = context.CurrentScope;

				if (this is PropertyBinder)
				{
					// Without an outer scope there is nowhere to look, so no member is found.
					if (context.CurrentScope.Outer == null)
						return this;

					lookupScope = context.CurrentScope.Outer;

					if (context.CurrentScope.IsStatic)
					{
						context.Diagnostics.Report(522, diagnosticLocation, StringTable.GetCode(116316), spec.GetDescription());
						return this;
					}
				}
				else if (context.CurrentScope.IsStatic && _owner == null)
				{
					// A field binder in a static scope with no owner stops here without a member.
					return this;
				}

				// The owner is passed by ref, so the lookup may replace the owner that Register
				// later emits with.
				_member = Expression2.LookupMember(context, lookupScope, ref _owner, diagnosticLocation);
			}

			// Reports when the found member is the very object the current spec holds.
			if (ReferenceEquals(_member, spec.Spec))
			{
				context.Diagnostics.Report(516, diagnosticLocation, StringTable.GetCode(116429), spec.GetDescription());
			}

			return this;
		}

		public override void Register(NodeVisitor visitor)
		{
			if (_member != null)
			{
				AssignmentHelper helper = default(AssignmentHelper);
				helper.Diagnostic = new LookupDiagnostic(lookupScope, diagnosticLocation);
				helper.Emit(visitor, _member, _owner);
			}
		}

		public override void Visit(NodeVisitor visitor)
		{
			// Visiting does nothing beyond registering.
			Register(visitor);
		}
	}

	public class PropertyBinder : MemberBinder
	{
		public PropertyBinder(NodeList owner, BindingContext diagnosticLocation) : base(owner, diagnosticLocation)
		{
		}
	}

	internal class NullOwnerBinder : PropertyBinder
	{
		public NullOwnerBinder(BindingContext diagnosticLocation) : base(null, diagnosticLocation)
		{
		}
	}

	public class FieldBinder : MemberBinder
	{
		public FieldBinder(NodeList owner, BindingContext diagnosticLocation) : base(owner, diagnosticLocation)
		{
		}
	}
}
