/*
 * Holds cache state for one TypeDefinition owner: a version, size, frozen flag, comparer context,
 * three lists and an anchor node. The Nodes, Entries and Items lists are created on first access.
 * HasEntries and HasItems check the backing fields instead, so asking does not create a list. View
 * builds a FlaggedEntry2 around the owner once and publishes it with Interlocked.CompareExchange,
 * so concurrent first calls return the same instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Metadata {

	public sealed class NodeCache : ComponentBase {
		internal readonly TypeDefinition owner;

		internal FlaggedEntry2 cachedView;

		internal int versionNumber;

		internal int sizeCount;

		internal bool frozenFlag;

		internal RequestContext comparerRef;

		internal ItemList<ListNode> nodesList;

		internal ItemList<Bucket> entriesList;

		internal ItemList<IndexedNode> itemsList;

		private SentinelNode anchor;

		public NodeCache(TypeDefinition owner)
		{
			this.owner = owner;
		}

		public TypeDefinition Owner {
			get {
				return this.owner;
			}
		}

		public int Version {
			get {
				return this.versionNumber;
			}
			set {
				this.versionNumber = value;
			}
		}

		public int Size {
			get {
				return this.sizeCount;
			}
		}

		public bool IsFrozen {
			get {
				return this.frozenFlag;
			}
			set {
				this.frozenFlag = value;
			}
		}

		public RequestContext Comparer {
			get {
				return this.comparerRef;
			}
			set {
				this.comparerRef = value;
			}
		}

		public ItemList<ListNode> Nodes {
			get {
				return this.nodesList ?? (this.nodesList = new ListNodeCollection());
			}
		}

		public bool HasEntries {
			get {
				return !CacheUtil.IsNullOrEmpty(this.entriesList);
			}
		}

		public ItemList<Bucket> Entries {
			get {
				return this.entriesList ?? (this.entriesList = new ItemList<Bucket>());
			}
		}

		public bool HasItems {
			get {
				return !CacheUtil.IsNullOrEmpty(this.itemsList);
			}
		}

		public ItemList<IndexedNode> Items {
			get {
				return this.itemsList ?? (this.itemsList = new IndexedNodeCollection());
			}
		}

		public SentinelNode Anchor {
			get {
				return this.anchor;
			}
			set {
				this.anchor = value;
			}
		}

		public FlaggedEntry2 View {
			get {
				// Throws when there is no owner or the owner has no declaring view; returns null
				// when the owner reports no instance.
				if (this.owner == null || this.owner.Owner == null)
					throw new NotSupportedException();

				if (!this.owner.HasInstance)
					return null;

				if (this.cachedView == null)
					Interlocked.CompareExchange (ref this.cachedView, CreateView(this.owner), null);

				return this.cachedView;
			}
		}

		static FlaggedEntry2 CreateView(TypeDefinition owner)
		{
			NodeView ownerView = owner.Owner;
			// Value and primitive owner views are wrapped in an ItemSourceWrapper; other views
			// serve directly as the context.
			var context = !ownerView.IsValue && !ownerView.IsPrimitive ? (Context) ownerView : new ItemSourceWrapper (ownerView);
			return new FlaggedEntry2(context, (INamedNode)owner);
		}

		public NodeEnumerator CreateEnumerator()
		{
			return new NodeEnumerator(this);
		}
	}
}
