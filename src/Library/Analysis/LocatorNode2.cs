/*
 * Tree node pairing a LocatorInfo with a parent link, an object-keyed map of child nodes, and
 * public start, end and elapsed tick counters.
 */
using System.Collections.Generic;
using Pelreza.RuntimeAnalyzer;

namespace Analysis
{
	internal sealed partial class LocatorNode2 : IParentTreeNode
	{
		public LocatorNode2()
		{
			// Created once; the field is readonly, so callers fill the map through the getter
			// instead of replacing it.
			this.mLocatorInfo2ChildNodes = new Dictionary<object, IParentTreeNode>();
		}

		public Dictionary<object, IParentTreeNode> LocatorInfo2ChildNodes
		{
			get
			{
				return this.mLocatorInfo2ChildNodes;
			}
		}

		public LocatorInfo LocatorInfo
		{
			get
			{
				return this.mLocatorInfo;
			}
			set
			{
				this.mLocatorInfo = value;
			}
		}

		public bool HasChildren
		{
			get
			{
				return false;
			}
		}

		public IParentTreeNode Parent
		{
			get
			{
				return this.mParent;
			}
			set
			{
				this.mParent = value;
			}
		}

		public long StartTicks;

		public long EndTicks;

		/// <summary>
		/// Stored separately; nothing here derives it from StartTicks and EndTicks.
		/// </summary>
		public long ElapsedTicks;

		private readonly Dictionary<object, IParentTreeNode> mLocatorInfo2ChildNodes;

		private LocatorInfo mLocatorInfo;

		private IParentTreeNode mParent;
	}
}
