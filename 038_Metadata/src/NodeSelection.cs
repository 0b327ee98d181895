/*
 * Holds a mutable list of AttributeModule nodes and runs lookup, filtering, pruning, validation
 * and moving over it in place. Snapshots starts with the same list instance as Nodes, so AddNode
 * changes also show in its first entry. ValidateAll prunes first, so validation sees only nodes
 * that pass IsValid.
 */
using System.Collections.Generic;

namespace Metadata
{
	public class NodeSelection
	{
		public readonly List<AttributeModule> Nodes;

		public readonly List<List<AttributeModule>> Snapshots = new List<List<AttributeModule>>();

		public NodeSelection(AttributeModule node)
		{
			Nodes = new List<AttributeModule>();
			Nodes.Add(node);
			Snapshots.Add(Nodes);
		}

		public NodeSelection(List<AttributeModule> nodes)
		{
			Nodes = nodes;
			Snapshots.Add(nodes);
		}

		public void AddNode(AttributeModule node)
		{
			Nodes.Add(node);
		}

		public void AddGroup(List<AttributeModule> nodes)
		{
			// Only Snapshots grows; Nodes is unchanged, so find, apply and validate calls ignore
			// groups added here.
			Snapshots.Add(nodes);
		}

		public void ApplyToAll(CustomAttribute attribute, AttributeRequest request)
		{
			foreach (var node in Nodes)
			{
				node.ApplyToAll(attribute, request);
			}
		}

		public NodeSelection Clone()
		{
			// Each node is cloned through its own Clone; extra Snapshots entries are not carried
			// into the new selection.
			var copies = new List<AttributeModule>(Nodes.Count);
			foreach (var node in Nodes)
			{
				copies.Add(node.Clone());
			}
			var selection = new NodeSelection(copies);
			return selection;
		}

		public bool PruneInvalid()
		{
			for (int index = 0; index < Nodes.Count; index++)
			{
				bool valid = Nodes[index].IsValid();
				if (!valid)
				{
					// The post-decrement keeps index on the slot the next node shifts into, so
					// back-to-back invalid nodes are all removed. The method returns true whatever
					// it removes.
					Nodes.RemoveAt(index--);
				}
			}
			return true;
		}
		public void MoveMatching(ErrorHandler handler, Anchor anchor, bool move)
		{
			string[] aliases = handler.Aliases;
			for (int index = 0; index < Nodes.Count; index++)
			{
				AttributeModule node = Nodes[index];
				if (node.Name == null)
				{
					continue;
				}
				int position = 0;
				for (; position < aliases.Length; position++)
				{
					if (node.Name == aliases[position])
					{
						// -1 marks a name found among the aliases; a full pass leaves position at
						// aliases.Length, so only nodes whose name is absent from the aliases are
						// moved, and only when move is true.
						position = -1;
						break;
					}
				}
				if (position >= 0 && move)
				{
					handler.Target.AddNode(node, anchor);
					Nodes.RemoveAt(index);
					index--;
				}
			}
		}

		public AttributeModule FindFirst(NodeFilter filter)
		{
			var found = FindFirst(null, filter);
			return found;
		}

		public AttributeModule FindFirst(string name, NodeFilter filter)
		{
			foreach (var node in Nodes)
			{
				// A null name skips the name check, which is how the one-argument overload
				// searches by filter alone.
				if (name != null && node.Name != name)
				{
					continue;
				}
				bool mismatch = !NodeFilter.IsMatch(node.GetDescriptor(), filter);
				if (!mismatch)
				{
					return node;
				}
			}
			return null;
		}

		public AttributeModule[] FindAll(NodeFilter filter)
		{
			List<AttributeModule> matches = null;
			foreach (var node in Nodes)
			{
				bool mismatch = !NodeFilter.IsMatch(node.GetDescriptor(), filter);
				if (!mismatch)
				{
					if (matches == null)
					{
						matches = new List<AttributeModule>(Nodes.Count);
					}
					matches.Add(node);
				}
			}
			// Returns null rather than an empty array when nothing matches.
			var result = matches == null ? null : matches.ToArray();
			return result;
		}

		public void ValidateAll()
		{
			PruneInvalid();
			// With one node or none, null is passed, so no duplicate pairs are collected.
			var duplicates = Nodes.Count > 1 ? new Dictionary<AttributeModule, List<AttributeModule>>() : null;
			foreach (var node in Nodes)
			{
				node.ValidateAll(duplicates);
			}
			if (duplicates != null && duplicates.Count != 0)
			{
				foreach (var entry in duplicates)
				{
					if (entry.Value == null)
					{
						continue;
					}
					var original = entry.Key;
					foreach (var duplicate in entry.Value)
					{
						original.Reporter.SetMessage(duplicate.Id, "");
					}
					original.Reporter.ReportError(579, original.Id, Messages.GetCode(195426), original.GetLocation());
				}
			}
		}

		public bool Contains(NodeFilter filter)
		{
			bool found = FindFirst(filter) != null;
			return found;
		}
	}
}
