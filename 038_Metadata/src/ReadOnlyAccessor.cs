/*
 * Wrapper that marks an inner value as a pointer element, appends the same suffix to its label and
 * description, and reports itself fixed and never writable.
 */
using global::Metadata;

namespace Metadata
{
	public sealed class ReadOnlyAccessor : ItemWrapper
	{
		public ReadOnlyAccessor(NamedValue2 inner)
			: base(inner)
		{
			CompatibilityChecks.Validate(inner);
			ElementKind = ElementType.Ptr;
		}

		public override string Label => base.Label + Messages.GetString(1927);

		public override string Description => base.Description + Messages.GetString(1927);

		public override bool IsWritable
		{
			get
			{
				bool flag = false;
				return flag;
			}
			set
			{
				// Assigning writability throws instead of being ignored.
				throw new global::System.InvalidOperationException();
			}
		}

		public override bool IsFixed
		{
			get
			{
				bool flag = true;
				return flag;
			}
		}
	}
}
