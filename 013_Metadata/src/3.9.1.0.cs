/*
 * Provides two abstract bases for items that carry a name and a required owning Context, each with
 * an abstract Resolve for subclasses.
 */
using System;

namespace Metadata
{
	public abstract class NamedItem : IScoped
	{
		private string name;
		protected Context owner;
		internal RequestContext context;

		public abstract FlaggedEntry2 Resolve();

		internal int index = -1;

		internal NamedItem(string name, Context declaringOwner)
		{
			// The owner is checked before anything is stored, so a null owner aborts construction.
			// A null name becomes the empty string.
			if (declaringOwner == null)
				throw new ArgumentNullException(Literals.Get(896));

			this.name = name ?? string.Empty;

			owner = declaringOwner;
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public int Index
		{
			get { return index; }
		}

		public Context Owner
		{
			get { return owner; }
			set { owner = value; }
		}

		public RequestContext Scope
		{
			get { return context; }
			set { context = value; }
		}

		public override string ToString()
		{
			return name;
		}
	}


	public abstract class OwnedItem : ItemBase
	{
		private Context owner2;

		public abstract PageCache Resolve();

		protected OwnedItem(string name, Context owner)
			: base(name)
		{
			if (owner == null)
				throw new ArgumentNullException(Literals.Get(923));

			owner2 = owner;
		}

		public Context Owner2
		{
			get { return owner2; }
			set { owner2 = value; }
		}

		public override string Description
		{
			// Joins the owner's description, a literal and the member name. This throws if Owner2
			// was later set to null.
			get { return owner2.Description + Literals.Get(648) + GetMemberName(); }
		}
	}
}
