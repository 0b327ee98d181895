/*
 * A fixed permission view that reports neither read-only nor hidden, and reads Identity from the
 * wrapped handler each time.
 */
namespace Metadata
{
	internal struct StubPermissionView : AttributeRequest, TypeContext
	{
		#region Fields
		private readonly ErrorHandler _handler;
		#endregion

		#region Constructor
		public StubPermissionView(ErrorHandler handler)
		{
			_handler = handler;
		}
		#endregion

		#region Structure
		/// <summary>
		/// Always false, whatever the handler holds.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				bool result = false;
				return result;
			}
		}

		public bool IsHidden
		{
			get
			{
				bool result = false;
				return result;
			}
		}

		public AppState Identity
		{
			get
			{
				AppState result = _handler.Identity;
				return result;
			}
		}
		#endregion
	}
}
