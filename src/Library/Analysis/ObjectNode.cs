using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Analysis
{
	/// <summary>
	/// NameReference object
	/// </summary>
	internal sealed class ObjectNode: IEquatable<ObjectNode>
	{
		/// <summary>
		/// Is parent nodes
		/// </summary>
		public ConcurrentDictionary<ParentKey, ObjectNode> Parents => parents;
		/// <summary>
		/// Is count
		/// </summary>
		public int Count { get; set; }
		/// <summary>
		/// Is size
		/// </summary>
		public long Size { get; set; }
		/// <summary>
		/// Is type name
		/// </summary>
		public int TypeNameId { get; set; }
		/// <summary>
		/// Is incoming ref name 
		/// </summary>
		public int IncomingRefId { get; set; }
		/// <summary>
		/// is real name 
		/// </summary>
		public string Name
		{
			get
			{
				// Id 0 stands for no type, so no lookup is made.
				if (TypeNameId == 0)
					return null;
				// The name is looked up once and cached; a miss caches the "Id=" text instead, so
				// later additions to the name dictionary are not seen.
				if (!loadedtype_info_name)
				{
					loadedtype_info_name = (dcname_info.TryGetValue(TypeNameId, out name));
					if (!loadedtype_info_name)
						name = $"Id={TypeNameId}";
				}
				return name;
			}
		}
		/// <summary>
		/// Is the name of the incoming reference
		/// </summary>
		public string IncomingRefName
		{
			get
			{
				// Id 0 stands for no incoming reference.
				if (IncomingRefId == 0)
					return null;
				if (!loadedref_info)
				{
					loadedref_info = (dcname_info.TryGetValue(IncomingRefId, out refType_name));
					// A missing reference name falls back to the bare number, not the "Id=" form
					// used for types.
					if (!loadedref_info)
						refType_name = IncomingRefId.ToString();
				}
				return refType_name;
			}
		}
		/// <summary>
		/// Hash uses the same fields as Equals; changing Count, Size or Parents while the node is a
		/// dictionary key loses it.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 17;
			unchecked
			{
				hash = hash * 31 + TypeNameId.GetHashCode();
				hash = hash * 31 + IncomingRefId.GetHashCode();
				hash = hash * 31 + Count.GetHashCode();
				hash = hash * 31 + Size.GetHashCode();
				// Only the parent count is hashed, since hashing parents themselves would recurse
				// through the graph.
				hash = hash * 31 + Parents.Count;
			}
			return hash;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (object.ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != this.GetType())
				return false;
			return Equals((ObjectNode)obj);
		}


		public bool Equals(ObjectNode other)
		{
			if (other == null)
				return false;
			if (object.ReferenceEquals(this, other))
				return true;
			return this.TypeNameId == other.TypeNameId &&
					this.IncomingRefId == other.IncomingRefId &&
					this.Count == other.Count &&
					this.Size == other.Size &&
					DictionaryEqual(this.parents, other.parents);
		}
		/// <summary>
		/// Parents are compared by key and then by node equality, which recurses up the parent
		/// chain.
		/// </summary>
		private static bool DictionaryEqual(ConcurrentDictionary<ParentKey, ObjectNode> first, ConcurrentDictionary<ParentKey, ObjectNode> second)
		{
			if (first.Count != second.Count)
				return false;
			foreach (var item in first)
			{
				if (!second.TryGetValue(item.Key, out ObjectNode anotherValue) || !object.Equals(item.Value, anotherValue))
					return false;
			}
			return true;
		}
		/// <summary>
		/// Is the dictionary about names
		/// </summary>
		private Dictionary<int, string> dcname_info { get; set; }
		/// <summary>
		/// Is parent nodes
		/// </summary>
		private ConcurrentDictionary<ParentKey, ObjectNode> parents = new ConcurrentDictionary<ParentKey, ObjectNode>();
		/// <summary>
		/// Is name
		/// </summary>
		private string name;
		/// <summary>
		/// Is reftypename
		/// </summary>
		private string refType_name;
		/// <summary>
		/// Is flag, does namename loaded 
		/// </summary>
		private bool loadedtype_info_name = false;
		private bool loadedref_info = false;
		/// <summary>
		/// Creates the node with the dictionary of names
		/// </summary>
		public ObjectNode(Dictionary<int, string> _dcName_references)
		{
			// The name dictionary is shared, not copied, and is read lazily by Name and
			// IncomingRefName.
			dcname_info = _dcName_references;
		}
	}
}
