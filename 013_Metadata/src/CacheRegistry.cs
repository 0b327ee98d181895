/*
 * Keeps a list of NodeView entries tied to one Locker, plus a dictionary that finds an entry by
 * namespace and name. The list's add, set, insert, remove and clear hooks call Attach or Detach.
 * These set or clear the entry's owner and anchor and update the dictionary, so GetEntry lookups
 * follow the list contents.
 */
using System;
using System.Collections.Generic;

namespace Metadata {

	sealed class CacheRegistry : ItemList<NodeView> {
		readonly Locker locker;
		readonly Dictionary<Pair<string, string>, NodeView> nameCache;

		internal CacheRegistry (Locker locker)
		{
			this.locker = locker;
			this.nameCache = new Dictionary<Pair<string, string>, NodeView> (new TupleEqualityComparer ());
		}

		internal CacheRegistry (Locker locker, int capacity)
		: base(capacity)
		{
			this.locker = locker;
			this.nameCache = new Dictionary<Pair<string, string>, NodeView> (capacity, new TupleEqualityComparer ());
		}

		protected override void OnAdd(NodeView item, int index)
		{
			this.Attach(item);
		}

		protected override void OnSet(NodeView item, int index)
		{
			this.Attach(item);
		}

		protected override void OnInsert(NodeView item, int index)
		{
			this.Attach(item);
		}

		protected override void OnRemove(NodeView item, int index)
		{
			this.Detach(item);
		}

		protected override void OnClear()
		{
			using (var e = this.GetEnumerator()) {
				while (e.MoveNext())
					this.Detach(e.Current);
			}
		}

		void Attach(NodeView entry)
		{
			// An entry with no owner, or already owned by this same locker, passes; one owned by a
			// different locker is rejected before any state changes.
			if (entry.OwnerLocker != null && entry.OwnerLocker != this.locker)
				throw new ArgumentException (Literals.GetString(1765));

			entry.ownerLocker = this.locker;
			entry.anchor = this.locker;
			// Indexer assignment replaces an earlier entry with the same namespace and name, so
			// the dictionary keeps the one attached last.
			this.nameCache[new Pair<string, string> (entry.Namespace, entry.Name)] = entry;
		}

		void Detach(NodeView entry)
		{
			entry.ownerLocker = null;
			entry.anchor = null;
			// The key is rebuilt from the entry's current namespace and name, which must match the
			// pair used when it was attached.
			this.nameCache.Remove (new Pair<string, string> (entry.Namespace, entry.Name));
		}

		public NodeView GetEntry(string fullName)
		{
			string namespaceName, name;
			// Splits the full name into namespace and name and defers to the two-part lookup.
			KeyParser.ParseKey(fullName, out namespaceName, out name);
			return this.GetEntry (namespaceName, name);
		}

		public NodeView GetEntry(string namespaceName, string name)
		{
			NodeView entry;
			if (this.nameCache.TryGetValue (new Pair<string, string> (namespaceName, name), out entry))
				return entry;

			// An unknown name yields null rather than an exception.
			return null;
		}
	}
}
