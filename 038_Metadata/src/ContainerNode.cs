/*
 * Abstract named node that must be built with a non-null owner; subclasses supply the child list
 * and the Resolve step.
 */
namespace Metadata
{
	public abstract class ContainerNode : EventRow
	{
		private NamedValue2 owner;

		public abstract ChildList<Hint> Children { get; }

		public abstract ParameterRef Resolve();

		internal ContainerNode(string name, NamedValue2 owner)
			: base(name)
		{
		    // Only construction rejects a null owner; the Owner setter accepts null.
		    if (owner == null)
		    {
		        throw new global::System.ArgumentNullException(global::Metadata.Messages.GetString(204251));
		    }
		    this.owner = owner;
		}

		public NamedValue2 Owner
		{
			get
			{
				NamedValue2 result = owner;
				return result;
			}
			set
			{
				owner = value;
			}
		}
	}
}
