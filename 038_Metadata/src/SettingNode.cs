/*
 * Holds one named setting as a node in a parent chain, together with a packed bit-flag word, an
 * index and an annotation. Root and FullPath are both found by walking up the Parent links. Every
 * flag property reads or writes the same single flags field, and so does Mode. Build turns the
 * node and its ancestors into a chain of NamedValue2 copies and hands the chain to the owner to
 * produce a TypeSymbol.
 */
using System;

namespace Metadata
{
	public class SettingNode : IAnnotated
	{
		public string Name
		{
			get
			{
				string result = name;
				return result;
			}
			set
			{
				name = value;
			}
		}

		public string Value
		{
			get
			{
				string result = this.value;
				return result;
			}
			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// Exposes the whole flags word as MemberFlags, so setting Mode replaces every bit that the
		/// individual flag properties below have set.
		/// </summary>
		public MemberFlags Mode
		{
			get
			{
				MemberFlags result = (MemberFlags)flags;
				return result;
			}
			set
			{
				flags = (uint)value;
			}
		}

		/// <summary>
		/// Walks up the Parent chain and returns the root field of the topmost node. A node's own
		/// root field is used only when it has no parent.
		/// </summary>
		public RootContainer Root
		{
			get
			{
				bool hasNoParent = parent == null;
				RootContainer result;
				if (!hasNoParent)
				{
					result = parent.Root;
				}
				else
				{
					result = root;
				}
				return result;
			}
		}

		public SettingNode Parent
		{
			get
			{
				SettingNode result = parent;
				return result;
			}
			set
			{
				parent = value;
			}
		}

		public Annotation2 Source
		{
			get
			{
				Annotation2 result = source;
				return result;
			}
			set
			{
				source = value;
			}
		}

		public int Index
		{
			get
			{
				int result = index;
				return result;
			}
			set
			{
				index = value;
			}
		}

		/// <summary>
		/// The FlagGroup properties pass FlagHelpers a mask and a value inside it. Mask 7 spans
		/// bits 0–2, so the values 0 to 7 are listed here. Mask 24 spans bits 3–4, but only 0, 8
		/// and 16 get properties. Mask 32 is a single bit, and mask 196608 spans bits 16–17.
		/// </summary>
		public bool FlagGroup7Value0
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 7u, 0u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 7u, 0u, value);
			}
		}

		public bool FlagGroup7Value1
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 7u, 1u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 7u, 1u, value);
			}
		}

		public bool FlagGroup7Value2
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 7u, 2u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 7u, 2u, value);
			}
		}

		public bool FlagGroup7Value3
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 7u, 3u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 7u, 3u, value);
			}
		}

		public bool FlagGroup7Value4
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 7u, 4u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 7u, 4u, value);
			}
		}

		public bool FlagGroup7Value5
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 7u, 5u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 7u, 5u, value);
			}
		}

		public bool FlagGroup7Value6
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 7u, 6u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 7u, 6u, value);
			}
		}

		public bool FlagGroup7Value7
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 7u, 7u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 7u, 7u, value);
			}
		}

		public bool FlagGroup24Value0
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 24u, 0u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 24u, 0u, value);
			}
		}

		public bool FlagGroup24Value8
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 24u, 8u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 24u, 8u, value);
			}
		}

		public bool FlagGroup24Value16
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 24u, 16u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 24u, 16u, value);
			}
		}

		public bool FlagGroup32Value0
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 32u, 0u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 32u, 0u, value);
			}
		}

		public bool FlagGroup32Value32
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 32u, 32u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 32u, 32u, value);
			}
		}

		/// <summary>
		/// Each single-bit property tests or sets one bit of flags and leaves the other bits as
		/// they are.
		/// </summary>
		public bool Flag128
		{
			get
			{
				bool result = FlagHelpers.HasFlag(flags, 128u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetFlag(flags, 128u, value);
			}
		}

		public bool Flag256
		{
			get
			{
				bool result = FlagHelpers.HasFlag(flags, 256u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetFlag(flags, 256u, value);
			}
		}

		public bool Flag1024
		{
			get
			{
				bool result = FlagHelpers.HasFlag(flags, 1024u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetFlag(flags, 1024u, value);
			}
		}

		public bool Flag4096
		{
			get
			{
				bool result = FlagHelpers.HasFlag(flags, 4096u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetFlag(flags, 4096u, value);
			}
		}

		public bool Flag8192
		{
			get
			{
				bool result = FlagHelpers.HasFlag(flags, 8192u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetFlag(flags, 8192u, value);
			}
		}

		public bool FlagGroup196608Value0
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 196608u, 0u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 196608u, 0u, value);
			}
		}

		public bool FlagGroup196608Value65536
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 196608u, 65536u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 196608u, 65536u, value);
			}
		}

		public bool FlagGroup196608Value131072
		{
			get
			{
				bool result = FlagHelpers.IsGroupValue(flags, 196608u, 131072u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetGroupValue(flags, 196608u, 131072u, value);
			}
		}

		public bool Flag1048576
		{
			get
			{
				bool result = FlagHelpers.HasFlag(flags, 1048576u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetFlag(flags, 1048576u, value);
			}
		}

		public bool Flag2048
		{
			get
			{
				bool result = FlagHelpers.HasFlag(flags, 2048u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetFlag(flags, 2048u, value);
			}
		}

		public bool Flag262144
		{
			get
			{
				bool result = FlagHelpers.HasFlag(flags, 262144u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetFlag(flags, 262144u, value);
			}
		}

		public bool Flag2097152
		{
			get
			{
				bool result = FlagHelpers.HasFlag(flags, 2097152u);
				return result;
			}
			set
			{
				flags = FlagHelpers.SetFlag(flags, 2097152u, value);
			}
		}

		/// <summary>
		/// Builds the path by recursing through the parents. Each ancestor adds the separator from
		/// code 3384 before the child's value, and only the topmost node may put its name in front,
		/// joined by code 270. For example, a top node with name "n" and value "x", plus a child
		/// with value "y", gives "n" + sep270 + "x" + sep3384 + "y". A child's own name never
		/// appears in the path.
		/// </summary>
		public string FullPath
		{
			get
			{
				bool condition = parent == null;
				string result;
				if (!condition)
				{
					result = parent.FullPath + Messages.GetCode(3384) + value;
				}
				else
				{
					condition = string.IsNullOrEmpty(name);
					if (!condition)
					{
						result = name + Messages.GetCode(270) + value;
					}
					else
					{
						// A top node with a null or empty name contributes its value alone, which
						// may itself be null.
						result = value;
					}
				}
				return result;
			}
		}

		public override string ToString()
		{
			string result = FullPath;
			return result;
		}

		/// <summary>
		/// The owner given to the constructor does the building. If that owner is null, this throws
		/// a NullReferenceException.
		/// </summary>
		public TypeSymbol Build()
		{
			TypeSymbol result = owner.Build(CloneWithParents());
			return result;
		}

		/// <summary>
		/// Copies only name, value, owner and root into the new object. Flags, index and source are
		/// not carried over. Each ancestor is copied by a recursive call, so the recursion is as
		/// deep as the parent chain.
		/// </summary>
		internal NamedValue2 CloneWithParents()
		{
			NamedValue2 result = new NamedValue2(name, value, owner, root);
			result.Parent = ((parent != null) ? parent.CloneWithParents() : null);
			return result;
		}

		/// <summary>
		/// Parent starts out null and flags and index start at zero, so a new node counts as a root
		/// until Parent is assigned.
		/// </summary>
		public SettingNode(string name, string value, NodeOwner owner, RootContainer root)
		{
			this.name = name;
			this.value = value;
			this.root = root;
			this.owner = owner;
		}

		private string name;

		private string value;

		/// <summary>
		/// Holds the bits behind Mode and every Flag and FlagGroup property.
		/// </summary>
		private uint flags;

		/// <summary>
		/// Read by Root only while this node has no parent.
		/// </summary>
		private RootContainer root;

		private NodeOwner owner;

		private int index;

		private SettingNode parent;

		/// <summary>
		/// Internal, so code in the same assembly can set it directly as well as through Source.
		/// </summary>
		internal Annotation2 source;
	}
}
