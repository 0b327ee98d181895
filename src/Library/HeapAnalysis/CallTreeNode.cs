/*
 * Gives each distinct call stack a single child node under a root. Children are found by a 64-bit
 * hash of a few sampled frames and then confirmed frame by frame. Ids come from the root's counter
 * and start at 1. When HeapObjectBase.UseInstances is false, the last frame is left out of both
 * the hash and the match, so stacks that differ only there share a node.
 */
using System.Collections.Generic;
using System.Threading;
using Microsoft.Diagnostics.Runtime;
using CallFrame = App.Diagnostics.MethodFrame;

namespace HeapAnalysis
{
	internal sealed class CallTreeNode
	{
		/// <summary>
		/// The counter belongs to the parent, so ids are unique among one node's children, not
		/// across nodes.
		/// </summary>
		private int nodeCounter;

		public readonly List<CallFrame> frames;

		public readonly int id;

		private readonly Dictionary<long, List<CallTreeNode>> nodesByHash = new Dictionary<long, List<CallTreeNode>>();

		public CallTreeNode()
		{
		}

		private CallTreeNode(int nodeId, List<CallFrame> nodeFrames)
		{
			id = nodeId;
			frames = nodeFrames;
		}

		public void ClearChildren()
		{
			nodesByHash.Clear();
		}

		public CallTreeNode GetOrAddNode(List<CallFrame> callFrames)
		{
			long key = ComputeFramesHash(callFrames);
			List<CallTreeNode> sameHashNodes = null;
			CallTreeNode result;
			// The whole lookup-or-insert runs under this lock, so two threads with the same stack
			// get the same node.
			lock (nodesByHash)
			{
				nodesByHash.TryGetValue(key, out sameHashNodes);
				if (sameHashNodes == null)
				{
					CallTreeNode newNode = new CallTreeNode(Interlocked.Increment(ref nodeCounter), callFrames);
					nodesByHash[key] = new List<CallTreeNode>
					{
						newNode
					};
					result = newNode;
				}
				else
				{
					CallTreeNode existingNode = FindMatchingNode(callFrames, sameHashNodes);
					if (existingNode != null)
					{
						result = existingNode;
					}
					else
					{
						CallTreeNode newNode = new CallTreeNode(Interlocked.Increment(ref nodeCounter), callFrames);
						lock (sameHashNodes)
						{
							sameHashNodes.Add(newNode);
						}
						result = newNode;
					}
				}
			}
			return result;
		}

		private static CallTreeNode FindMatchingNode(List<CallFrame> callFrames, List<CallTreeNode> candidates)
		{
			lock (candidates)
			{
				foreach (CallTreeNode item in candidates)
				{
					if (item.FramesMatch(callFrames))
					{
						return item;
					}
				}
				return null;
			}
		}

		private bool FramesMatch(IList<CallFrame> other)
		{
			// Lengths must be equal even when the last frame is ignored, so a stack of 4 frames
			// never matches one of 5.
			if (frames.Count != other.Count)
			{
				return false;
			}
			int comparedCount = frames.Count;
			if (!HeapObjectBase.UseInstances)
			{
				comparedCount--;
			}
			for (int i = 0; i < comparedCount; i++)
			{
				CallFrame frame = frames[i];
				CallFrame otherFrame = other[i];
				if (!frame.Equals(otherFrame))
				{
					return false;
				}
			}
			return true;
		}

		private static long ComputeFramesHash(IList<CallFrame> callFrames)
		{
			if (callFrames.Count == 0)
			{
				return 0L;
			}
			long framesHash = 0L;
			// Frame 0 is never hashed, and one or two compared frames give 0 or frame 1 alone.
			// Three frames put frame 1 in the high half and frame 2 in the low half.
			int count = HeapObjectBase.UseInstances ? callFrames.Count : callFrames.Count - 1;
			if (count <= 1)
			{
				return framesHash;
			}
			framesHash |= (uint)callFrames[1].GetHashCode();
			if (count == 2)
			{
				return framesHash;
			}
			framesHash <<= 32;
			framesHash |= (uint)callFrames[2].GetHashCode();
			if (count == 3)
			{
				return framesHash;
			}
			framesHash <<= 32;
			// Each later shift pushes the earlier values out, so longer stacks keep two sampled
			// frames: 10 compared frames keep frames 4 and 8, and 20 keep frames 8 and 16.
			if (count > 128)
			{
				framesHash |= (uint)callFrames[32].GetHashCode();
				framesHash <<= 32;
				framesHash |= (uint)callFrames[128].GetHashCode();
				return framesHash;
			}
			if (count > 64)
			{
				framesHash |= (uint)callFrames[32].GetHashCode();
				framesHash = (long)(uint)framesHash;
				framesHash |= (uint)callFrames[64].GetHashCode();
				return framesHash;
			}
			if (count > 32)
			{
				framesHash |= (uint)callFrames[16].GetHashCode();
				framesHash <<= 32;
				framesHash |= (uint)callFrames[32].GetHashCode();
				return framesHash;
			}
			if (count > 16)
			{
				framesHash |= (uint)callFrames[8].GetHashCode();
				framesHash <<= 32;
				framesHash |= (uint)callFrames[16].GetHashCode();
				return framesHash;
			}
			if (count > 8)
			{
				framesHash |= (uint)callFrames[4].GetHashCode();
				framesHash <<= 32;
				framesHash |= (uint)callFrames[8].GetHashCode();
				return framesHash;
			}
			// Four frames leave frame 2 in the high half, five add frame 4 below it, and six to
			// eight keep frames 4 and 5.
			if (count == 4)
			{
				return framesHash;
			}
			framesHash |= (uint)callFrames[4].GetHashCode();
			if (count == 5)
			{
				return framesHash;
			}
			framesHash <<= 32;
			framesHash |= (uint)callFrames[5].GetHashCode();
			return framesHash;
		}
	}
}
