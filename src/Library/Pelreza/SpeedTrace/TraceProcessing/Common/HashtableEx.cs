/*
 * Wraps Dictionary with a one-entry cache of the most recently stored or found key and value, so
 * repeated lookups of the same key skip the hash lookup.
 */
using System;
using System.Collections.Generic;

namespace Pelreza.SpeedTrace.TraceProcessing.Common
{
	public class HashtableEx<KeyType, ValueType> : Dictionary<KeyType, ValueType> where KeyType : IEquatable<KeyType>
	{
		public KeyType lastKey;
		public ValueType lastObject;

		/// <summary>
		/// Reading a missing key returns the default value instead of throwing. Because these
		/// members hide rather than override, calls made through a Dictionary reference bypass the
		/// cache.
		/// </summary>
		new public ValueType this[KeyType key]
		{
			get
			{
				ValueType val;
				if (!TryGetValue(key, out val))
					return default(ValueType);

				return val;
			}
			set
			{
				base[key] = value;

				lastKey = key;
				lastObject = value;
			}
		}

		new public bool TryGetValue(KeyType key, out ValueType foundResult)
		{
			if (key.Equals(lastKey))
			{
				foundResult = lastObject;
				return true;
			}
			else
			{
				if (base.TryGetValue(key, out foundResult))
				{
					lastKey = key;
					lastObject = foundResult;

					return true;
				}

				return false;
			}
		}

		new public void Clear()
		{
			base.Clear();

			lastObject = default(ValueType);
			lastKey = default(KeyType);
		}

		/// <summary>
		/// The cache is reset whether or not the key was present, so the removed value is no longer
		/// served from it.
		/// </summary>
		new public void Remove(KeyType o)
		{
			bool b = base.Remove(o);

			lastObject = default(ValueType);
			lastKey = default(KeyType);
		}
	}
}
