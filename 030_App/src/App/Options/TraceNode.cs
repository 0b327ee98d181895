/*
 * Builds a tree of trace nodes and counts it by event type. Each node holds a start time, a cost
 * center and an event type. AddNode places a node under this one and groups it by a path key: an
 * item whose path matches an existing child's path goes under that child. For one fixed path
 * string, a grouping node is created first. CountNodes then walks the finished tree and adds every
 * node to one of three counters. A node's parent and path are set only through AddNode.
 */
using System;
using System.Collections.Generic;

namespace App.Options
{
	public class TraceNode
	{
		private System.DateTime m_start;
		private string m_costCenter;
		private string m_eventType;
		private string m_path;
		private TraceNode m_parent;

		/// <summary>
		/// Kept in insertion order; AddNode puts a node at index 0 or appends it, depending on
		/// bInsert.
		/// </summary>
		public readonly List<TraceNode> Children = new List<TraceNode>();

		public TraceNode(DateTime start, string costCenter, string eventType)
		{
			this.m_start = start;
			this.m_costCenter = costCenter;
			this.m_eventType = eventType;
		}

		private string NodePath
		{
			get { return this.m_path; }
			set { this.m_path = value; }
		}

		private TraceNode Parent
		{
			get { return this.m_parent; }
			set { this.m_parent = value;}
		}

		/// <summary>
		/// With path null, the item is attached directly here; the recursive call at the first
		/// branch relies on this.
		/// </summary>
		public void AddNode(string path, TraceNode cFitEventPathItem, bool bInsert)
		{
			if (path != null)
			{
				TraceNode child;
				if ((child =
					this.FindChildByPath(path)) != null)
				{
					// The matching child takes the item as a direct child, so every item with the
					// same path ends up under one node.
					child.AddNode(null, cFitEventPathItem, bInsert);
					return;
				}
				else if (path == StringTable.GetString(69932))
				{
					TraceNode cPathItem = new TraceNode(
						cFitEventPathItem.m_start,
						StringTable.GetString(72328),
					StringTable.GetString(4199));
					if (bInsert)
					{
						this.Children.Insert(0, cPathItem);
					}
					else
					{
						this.Children.Add(cPathItem);
					}

					cPathItem.Parent = this;
					cPathItem.NodePath = path;

					// The new grouping child now carries this path, so this call takes the first
					// branch and places the item inside it.
					AddNode(path, cFitEventPathItem, bInsert);
					return;
				}
				else
				{
					// With no matching child, the item itself becomes the node for this path, and
					// later items with the same path nest under it.
					cFitEventPathItem.NodePath = path;
				}
			}

			if (bInsert)
			{
				this.Children.Insert(0, cFitEventPathItem);
			}
			else
			{
				this.Children.Add(cFitEventPathItem);
			}

			cFitEventPathItem.Parent = this;
		}

		/// <summary>
		/// Searches only direct children and returns the first match, or null when none matches.
		/// </summary>
		private TraceNode FindChildByPath(string path)
		{
			foreach (TraceNode cPathItem in this.Children)
			{
				if (cPathItem.NodePath == path)
					return cPathItem;
			}

			return null;
		}

		private bool IsTypeC
		{
			get { return this.m_eventType == StringTable.GetString(4173); }
		}

		private bool IsTypeM
		{
			get { return this.m_eventType == StringTable.GetString(4184); }
		}

		public bool IsUnclassified
		{
			get
			{
				return !this.IsTypeC && !this.IsTypeM;
			}
		}

		/// <summary>
		/// Walks the subtree in pre-order and counts this node as well as its descendants. The
		/// counters are incremented and never reset, so the caller must start them at zero.
		/// Example: a type-C root with two unclassified children adds 1 to cC and 2 to cP.
		/// </summary>
		public void CountNodes(ref int cC, ref int cM, ref int cP)
		{
			if (this.IsTypeC)
				cC++;
			else if (this.IsTypeM)
				cM++;
			else
				cP++;

			foreach (TraceNode cChildNode in this.Children)
			{
				cChildNode.CountNodes(ref cC, ref cM, ref cP);
			}
		}
	}
}
