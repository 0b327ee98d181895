/*
 * Named metadata entry that reaches its target value through a FolderProxy and keeps two lists
 * created on first access, one of hints and one of linked slot keys. IsEmpty and IsStatic read the
 * backing fields directly, so they report true before either list exists without creating it. Lock
 * state combines the target, the base entry and every child item, and Resolve hands the folder to
 * its owning node after widening the assembly search path.
 */
using global::Metadata;
using global::System;
using global::System.IO;
using global::System.Text;

namespace Metadata
{
	public class Folder : EventRow, IItemFlags, IScopeMembers, IAnnotated, IParentChildLinks
	{
		internal ChildCollection childCollection;

		private FolderProxy proxy;

		private bool isLoaded;

		private bool isHidden;

		private StackMode stackMode;

		internal ChildList<SlotKey> linkedChildren;

		/// <summary>
		/// This path skips the target check and never assigns proxy.Target.
		/// </summary>
		internal Folder()
		{
			proxy = new FolderProxy(this);
			Annotation = new Annotation2(TokenKind2.Default);
		}

		public Folder(string name, NamedValue2 target)
			: base(name)
		{
			if (target == null)
			{
				throw new ArgumentNullException(Messages.GetString(83526));
			}
			proxy = new FolderProxy(this);
			proxy.Target = target;
			Annotation = new Annotation2(TokenKind2.Default);
		}

		/// <summary>
		/// Chaining runs the target null check before the declaringItem check, so a null target is
		/// reported first.
		/// </summary>
		public Folder(string name, NamedValue2 target, NamedValue2 declaringItem)
			: this(name, target)
		{
			if (declaringItem == null)
			{
				throw new ArgumentNullException(Messages.GetString(20643));
			}
			DeclaringItem = declaringItem;
		}

		public virtual bool IsLoaded
		{
			get
			{
				bool result = isLoaded;
				return result;
			}
			set
			{
				isLoaded = value;
			}
		}

		public virtual bool IsHidden
		{
			get
			{
				bool result = isHidden;
				return result;
			}
			set
			{
				isHidden = value;
			}
		}

		public virtual StackMode Kind3
		{
			get
			{
				StackMode result = stackMode;
				return result;
			}
			set
			{
				stackMode = value;
			}
		}

		public virtual bool IsEmpty => !CompatibilityChecks.HasItems(childCollection);

		public virtual ChildList<Hint> Children
		{
			get
			{
				// Created on first read, so callers always get a list, possibly empty.
				if (childCollection == null)
				{
					childCollection = new ChildCollection(this);
				}
				ChildList<Hint> result = childCollection;
				return result;
			}
		}

		/// <summary>
		/// When the declaring item is a GenericSymbol its Inner is reported as parent; otherwise
		/// the declaring item itself, which may be null.
		/// </summary>
		IScopeMembers IParentChildLinks.Parent => (DeclaringItem as GenericSymbol)?.Inner ?? DeclaringItem;

		IScopeMembers IParentChildLinks.Child => this;

		SlotKind IScopeMembers.Signature => SlotKind.Child;

		public virtual bool IsStatic => !CompatibilityChecks.HasItems(linkedChildren);

		public virtual ChildList<SlotKey> Owner
		{
			get
			{
				ChildList<SlotKey> result = ((linkedChildren == null) ? (linkedChildren = new LinkedChildList(this)) : linkedChildren);
				return result;
			}
		}

		public NamedValue2 Target
		{
			get
			{
				// Returns null when no proxy is set, and the setter then silently drops the value.
				NamedValue2 result = Proxy?.Target;
				return result;
			}
			set
			{
				if (Proxy != null)
				{
					Proxy.Target = value;
				}
			}
		}

		public virtual FolderProxy Proxy
		{
			get
			{
				FolderProxy result = proxy;
				return result;
			}
			set
			{
				proxy = value;
			}
		}

		public override string Description
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				// Reads Target.Description, so a folder with a null Target throws here.
				stringBuilder.Append(Target.Description).Append(Messages.GetString(4104)).Append(GetSignatureText());
				CompatibilityChecks.AppendDetails(this, stringBuilder);
				string result = stringBuilder.ToString();
				return result;
			}
		}

		public virtual bool IsPlaceholder
		{
			get
			{
				bool result = false;
				return result;
			}
		}

		internal override bool IsAnyLocked
		{
			get
			{
				// True as soon as the target, the base entry or any child item is locked; the
				// children loop only runs when the first two are unlocked.
				if (!Target.IsAnyLocked && !base.IsAnyLocked)
				{
					ChildList<Hint> children = Children;
					for (int i = 0; i < children.Count; i++)
					{
						if (children[i].Item.IsAnyLocked)
						{
							return true;
						}
					}
					return false;
				}
				return true;
			}
		}

		public virtual Folder Self()
		{
			Folder result = this;
			return result;
		}

		public virtual NamedType Resolve()
		{
			// A null Kind means there is no owner to resolve through.
			NodeOwner owner = Kind;
			if (owner == null)
			{
				throw new NotSupportedException();
			}
			// Adds the directory of the owning module's file to the resolver's search path before
			// resolution, so lookups can also search beside that module.
			if (owner.Loader is AssemblyResolver resolver)
			{
				resolver.AddSearchDirectory(Path.GetDirectoryName(owner.Module.FileName));
			}
			NamedType result = owner.Resolve(this);
			return result;
		}
	}
}
