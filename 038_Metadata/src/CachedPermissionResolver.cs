/*
 * Snapshots a parent's permission statuses for one subtree at construction and answers GetStatus
 * from that snapshot. SetStatus and Evaluate pass straight to the parent, so later changes there
 * don't reach the snapshot.
 */
using System.Collections.Generic;

namespace Metadata
{
	public sealed class CachedPermissionResolver : Node
	{
		#region Fields
		private readonly Node _parent;
		private readonly Dictionary<PermissionNode, AccessResult> _cache = new Dictionary<PermissionNode, AccessResult>();
		#endregion

		#region Constructor
		public CachedPermissionResolver(Node parent, PermissionNode method)
		{
			_parent = parent;
			Method(method);
		}
		#endregion

		#region Implementation
		/// <summary>
		/// Walks the tree depth-first. An Unknown node is skipped along with its children. Any
		/// other node is cached if its own status isn't Neutral or if any descendant was cached, so
		/// Neutral ancestors of a decision stay visible.
		/// </summary>
		private bool Method(PermissionNode method)
		{
			AccessResult kind = _parent.GetStatus(method);
			bool result = kind == AccessResult.Unknown;
			if (result)
			{
				return false;
			}
			bool flag = kind != AccessResult.Neutral;
			PermissionNode next = method.FirstChild;
			while (next != null)
			{
				flag |= Method(next);
				next = next.NextSibling;
			}
			if (flag)
			{
				_cache.Add(method, kind);
			}
			return flag;
		}

		public AccessResult GetStatus(PermissionNode method)
		{
			AccessResult result;
			bool flag = !_cache.TryGetValue(method, out result);
			AccessResult result2;
			if (flag)
			{
				result2 = AccessResult.Unknown;
			}
			else
			{
				result2 = result;
			}
			return result2;
		}

		public void SetStatus(PermissionNode method, ServiceBase service)
		{
			_parent.SetStatus(method, service);
		}

		public void Evaluate(Target target, ServiceBase service, Options options, Context2 context)
		{
			_parent.Evaluate(target, service, options, context);
		}
		#endregion
	}
}
