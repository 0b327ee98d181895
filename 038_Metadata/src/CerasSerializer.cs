/*
 * Builds a tree of nodes that can be searched for descendants of a given type and rendered through
 * an HtmlWriter. Descendants walks depth-first, visiting each node before its Children, which leaf
 * nodes leave empty. CompositeNode yields its optional Head before its Items. Both containers
 * write a line break after each child.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Metadata
{
	public abstract class Node3
	{
		public abstract void Accept(HtmlWriter writer);

		public IEnumerable<T> Descendants<T>(Func<T, bool> predicate = null) where T : Node3
		{
			List<T> result = new List<T>(16);
			CollectDescendants<T>(result, predicate);
			IEnumerable<T> descendants = result;
			return descendants;
		}

		void CollectDescendants<T>(List<T> result, Func<T, bool> predicate) where T : Node3
		{
			T node = this as T;
			// A node that is not a T or fails the predicate is left out, but its children are
			// still visited. A null predicate accepts every T.
			bool skip = node == null || predicate != null && !predicate(node);
			if (!skip)
			{
				result.Add(node);
			}

			foreach (Node3 child in Children())
			{
				// Null entries in Items are skipped rather than dereferenced.
				skip = child == null;
				if (!skip)
				{
					child.CollectDescendants<T>(result, predicate);
				}
			}
		}

		public virtual IEnumerable<Node3> Children()
		{
			yield break;
		}

		public override string ToString()
		{
			StringWriter writer = new StringWriter();
			Accept(new NodeTextWriter(writer));
			string text = writer.ToString().Replace(StringTable.GetCode(13433), StringTable.GetCode(13438));
			return text;
		}
	}

	public class CompositeNode : Node3
	{
		public HeadNode Head;
		public List<Node3> Items;

		public CompositeNode(params Node3[] items)
		{
			Items = new List<Node3>(items);
		}

		/// <summary>
		/// Keeps the caller's list, so later changes to it show here, unlike the params
		/// constructor, which copies.
		/// </summary>
		public CompositeNode(List<Node3> items)
		{
			Items = items;
		}

		public override IEnumerable<Node3> Children()
		{
			bool noHead = Head == null;
			if (!noHead)
			{
				yield return Head;
			}

			foreach (Node3 child in Items)
			{
				yield return child;
			}
		}

		public override void Accept(HtmlWriter writer)
		{
			foreach (Node3 child in Children())
			{
				child.Accept(writer);
				writer.WriteLine();
			}
		}
	}

	public class ListNode2 : Node3
	{
		public List<Node3> Items = new List<Node3>();

		public override IEnumerable<Node3> Children()
		{
			IEnumerable<Node3> children = Items;
			return children;
		}

		public override void Accept(HtmlWriter writer)
		{
			foreach (Node3 child in Children())
			{
				child.Accept(writer);
				writer.WriteLine();
			}
		}
	}

	public class TextNode : Node3
	{
		public string Text;

		public override void Accept(HtmlWriter writer)
		{
			writer.Write(Text + StringTable.GetCode(13443), this, true);
		}
	}
}
