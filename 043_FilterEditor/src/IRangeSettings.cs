using System;

namespace FilterEditor
{
	/// <summary>
	///   Range filter interface.
	/// </summary>
	public interface IRangeSettings
	{
		/// <summary>
		///   Set the minimum range value.
		/// </summary>
		object MinimumValue
		{
			// The dialog returns -1 here for an unlimited minimum.
			get;
			set;
		}

		/// <summary>
		///   Set the maximum range value.
		/// </summary>
		object MaximumValue
		{
			// The dialog returns -1 here for an unlimited maximum.
			get;
			set;
		}

		/// <summary>
		///   Absolute minimum.
		/// </summary>
		object MinimumLimit
		{
			// The dialog requires a boxed long for this value.
			get;
			set;
		}

		/// <summary>
		///   Absolute maximum.
		/// </summary>
		object MaximumLimit
		{
			get;
			set;
		}
	}
}
