/*
 * Provides List-derived collections that carry their own movable cursor, so callers can step
 * forward and backward through the items. The first class exposes the current item as object and
 * the second as the element type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;

namespace Pelreza.SpeedTrace.TraceProcessing.Common
{
    public class Enumerator<T> : System.Collections.Generic.List<T>
    {
		public Enumerator()
		{ }

		public Enumerator(System.Collections.Generic.List<T> list)
			: base(list)
		{ }

		public object Current
		{
			get { return (current); }
		}

		/// <summary>
		/// From the starting position of -1, the first successful call loads index 0; on the last
		/// index it returns false and leaves Current unchanged.
		/// </summary>
		public bool MoveNext()
		{
			if (Count == 0)
				return false;

			if (currentPos + 1 > Count - 1)
				return false;

			currentPos++;

			this.current = this[currentPos];

			return true;
		}

		public bool MovePrev()
		{
			if (Count == 0)
				return false;

			if (currentPos - 1 < 0)
				return false;

			currentPos--;

			this.current = this[currentPos];

			return true;
		}

		/// <summary>
		/// Unlike a standard enumerator, this puts the cursor on index 0 and loads that item, so
		/// the next MoveNext yields index 1; on an empty list the position is left as it was.
		/// </summary>
		public void Reset()
		{
			if (Count == 0)
				return;

			currentPos = 0;

			current = this[currentPos];
		}

		int currentPos = -1;
		object current;
	}

	public class GenericEnumerator<Type> : System.Collections.Generic.List<Type>
	{
		public GenericEnumerator()
		{ }

		public GenericEnumerator(System.Collections.Generic.List<Type> list)
			: base(list)
		{ }

		public Type Current
		{
			get { return (current); }
		}

		public bool MoveNext()
		{
			if (Count == 0)
				return false;

			if (currentPos + 1 > Count - 1)
				return false;

			currentPos++;

			this.current = this[currentPos];

			return true;
		}

		public bool MovePrev()
		{
			if (Count == 0)
				return false;

			if (currentPos - 1 < 0)
				return false;

			currentPos--;

			this.current = this[currentPos];

			return true;
		}

		public void Reset()
		{
			if (Count == 0)
				return;

			currentPos = 0;

			current = this[currentPos];
		}

		int currentPos = -1;
		Type current;
	}
}
