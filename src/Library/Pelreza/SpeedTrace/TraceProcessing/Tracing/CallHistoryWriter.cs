/*
 * Counts how often each method id is seen and, for each block, writes a binary record. The record
 * holds the block's byte offset, the number of distinct ids, and those ids mapped through the
 * profiling method table. Write fills the dictionary, UpdateBlockInfo flushes and empties it,
 * Close flushes a last block and closes the file, and Discard closes and deletes it. If the target
 * file already exists, the writer stays inactive, no stream is opened and every call does nothing.
 */
using Pelreza.SpeedTrace.TraceProcessing.Common;
using System;
using System.Collections.Generic;
using System.IO;

namespace Pelreza.SpeedTrace.TraceProcessing.Tracing
{
	public class CallHistoryWriter
	{
        private readonly BinaryWriter _writer;

        private bool isActive;
		private readonly string fullPath = "";
		private uint blockSize = 1024 * 1024 * 1;
		private readonly Dictionary<uint, IntObject> methods = new Dictionary<uint, IntObject>();
		public uint BlockSize { get => blockSize; set => blockSize = value; }
		public bool IsActive { get => isActive;private set => isActive = value; }

		public CallHistoryWriter(string fullPath)
		{
			if (File.Exists(fullPath))
			{
				IsActive = false;
				return;
			}
			else
			{
				IsActive = true;
			}
			this.fullPath = fullPath;
			FileStream f = new FileStream(this.fullPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, 1048576);
			_writer = new BinaryWriter(f);
		}

		public void Write(uint methodId)
		{
			if (IsActive)
			{
				if (methods.TryGetValue(methodId, out IntObject item))
				{
					// The first sighting stores a counter that already holds 1.
					item.Value++;
				}
				else
				{
					methods[methodId] = new IntObject();
				}
			}
		}

		public void UpdateBlockInfo(long offset)
		{
			if (!IsActive)
			{
				return;
			}

			if (Common.TraceProfilersInfo.InfoMain == null)
			{
				throw new ArgumentException("Profiling Info is Not set");
			}

			// The offset is multiplied by 4 to get bytes, so an offset of 250 is written as 1000.
			this._writer.Write((long)(4 * offset));
			this._writer.Write(methods.Keys.Count);
			foreach (uint a in methods.Keys)
			{
				uint b = a;
				var c = Pelreza.SpeedTrace.TraceProcessing.Common.TraceProfilersInfo.InfoMain.MethodTable.GetInfo(a);
				if (c != null)
					b = c.MethodId;

				this._writer.Write(b);
			}
			methods.Clear();
		}

		public void Close(long position)
		{
			if (IsActive)
			{
				this.UpdateBlockInfo(position);
				_writer.Close();
				IsActive = false;
			}

		}
		internal void Discard()
		{
			if (IsActive)
			{
				try
				{
					IsActive = false;
					_writer.Close();
					File.Delete(fullPath);
				}
				catch { }

			}

		}
	}
}
