/*
 * Pairs a type name id with an incoming reference id so the pair can serve as a hash key, and
 * turns each id into a name through an id-to-name map shared by reference.
 */
using System.Collections.Generic;

namespace Analysis
{
	internal sealed class TypeReferenceKey
	{
		private readonly Dictionary<int, string> names;
		private string typeName;
		private string incomingRefName;
		private bool typeNameResolved;
		private bool incomingRefNameResolved;
		private int typeNameId;
		private int incomingRefId;

		public int TypeNameId
		{
			get
			{
				return typeNameId;
			}
			set
			{
				typeNameId = value;
			}
		}

		public string GetTypeName()
		{
			// Id 0 stands for no type and returns null without touching the map.
			if (TypeNameId == 0)
			{
				return null;
			}
			// A found name is cached. A missing id falls back to its decimal text but stays
			// unresolved, so later calls look it up again.
			if (!typeNameResolved)
			{
				typeNameResolved = names.TryGetValue(TypeNameId, out typeName);
				if (!typeNameResolved)
				{
					typeName = TypeNameId.ToString();
				}
			}
			return typeName;
		}

		public int IncomingRefId
		{
			get
			{
				return incomingRefId;
			}
			set
			{
				incomingRefId = value;
			}
		}

		public string GetIncomingRefName()
		{
			// Same lazy lookup and fallback as GetTypeName, kept in separate fields.
			if (IncomingRefId == 0)
			{
				return null;
			}
			if (!incomingRefNameResolved)
			{
				incomingRefNameResolved = names.TryGetValue(IncomingRefId, out incomingRefName);
				if (!incomingRefNameResolved)
				{
					incomingRefName = IncomingRefId.ToString();
				}
			}
			return incomingRefName;
		}

		public TypeReferenceKey(Dictionary<int, string> names)
		{
			this.names = names;
		}

		public override int GetHashCode()
		{
			// Mixes both ids in order, so ids 5 and 7 give (391 + 5) * 23 + 7 = 9115.
			return (17 * 23 + TypeNameId) * 23 + IncomingRefId;
		}
		public override bool Equals(object obj)
		{
			TypeReferenceKey other = obj as TypeReferenceKey;
			if (other != null)
			{
				return Equals2(other);
			}
			return false;
		}

		/// <summary>
		/// Keys are equal only when both ids match. The name map and cached names play no part.
		/// </summary>
		public bool Equals2(TypeReferenceKey other)
		{
			if (other == null)
			{
				return false;
			}
			if (TypeNameId == other.TypeNameId)
			{
				return IncomingRefId == other.IncomingRefId;
			}
			return false;
		}
	}
}
