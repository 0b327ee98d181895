using System;
using System.Collections;
using System.Collections.Generic;
using Infralution.Controls.VirtualTree;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	/// <summary>
	/// Class for buffering nodes of a certain TraceView for comfortable navigation.
	/// </summary>
	public class BufferTraceViewSelectedNodes
	{
		#region Constructors

		public BufferTraceViewSelectedNodes()
		{
			this.Buffer = new List<ArrayList>();
			// -1 on both indexes marks an empty history.
			this.IndexLastRead = this.indexLastWritten = -1;
		}

		#endregion

		#region Attributes

		/// <summary>
		/// Static, so the cap is shared by every buffer instance.
		/// </summary>
		public static int MaxBufferSize = 100;

		private List<ArrayList> buffer;

		private int indexLastRead;

		private int indexLastWritten;

		#endregion

		#region Properties - Accessors

		public List<ArrayList> Buffer
		{
			set { this.buffer = value; }
			get { return this.buffer; }
		}

		public int IndexLastRead
		{
			set { this.indexLastRead = value; }
			get { return this.indexLastRead; }
		}

		#endregion

		#region Public Methods

		public void Clear()
		{
			// Clear buffer
			this.Buffer.Clear();

			// Reset navigation indexes
			this.IndexLastRead = this.indexLastWritten = -1;
		}

		/// <summary>
		/// This method should be called when ever a new row was selected by the user.
		/// </summary>
		/// <param name="node"></param>
		public void WriteToBuffer(ArrayList node)
		{

			// Must cut off our history as a new record must overwrite the last entries.
			while (this.Buffer.Count > (this.IndexLastRead + 1))	// + 1 for the case that we were deeply navigated into history we must have space for one more exactly at indexLastRead + 1
				this.Buffer.RemoveAt(this.Buffer.Count - 1);


			// Drops the oldest entries once the cap is reached. With MaxBufferSize 100, the 101st
			// write removes entry 0, so every stored index shifts down by one.
			while (this.Buffer.Count >= BufferTraceViewSelectedNodes.MaxBufferSize)
			{
				
				this.Buffer.RemoveAt(0);
			}

			// Add the new path
			this.Buffer.Add(node);


			// The newly written entry becomes the current read position.
			this.IndexLastRead = this.Buffer.Count - 1;

			
			// Backup it's last index position also
			this.indexLastWritten = this.IndexLastRead;
		}

		public ArrayList NavigateBackward(ref bool isStartReached)
		{
			// We only decrement the read index.
			if(0 < this.IndexLastRead)
				--this.IndexLastRead;

			// At index 0 the index is not decremented, so going back from the start returns entry
			// 0 again with isStartReached true.
			isStartReached = 0 >= this.IndexLastRead;

            // If there is no further entry in buffer null is returned.
            if (this.IndexLastRead < 0) return null;

            if (this.IndexLastRead >= buffer.Count)
                return null;

			return this.Buffer[this.IndexLastRead];
		}

		public ArrayList NavigateForward(ref bool isEndReached)
		{
			// We only increment the read index.
			++this.IndexLastRead;

			// Reading past the last written entry is clamped back to it, so repeated forward calls
			// keep returning the newest entry.
			if (this.IndexLastRead == this.indexLastWritten) isEndReached = true;

			else if (this.IndexLastRead > this.indexLastWritten)
			{
				isEndReached = true;
				this.IndexLastRead = this.indexLastWritten;
			}
			
			else isEndReached = false;

			return this.IndexLastRead < 0 ? null : this.Buffer[this.IndexLastRead];
		}

		/// <summary>
		/// Returns the entry at the given buffer index and makes it the last read one. The method also sets the proper indexes true/false boolean if the start/end has been reached.
		/// </summary>
		public ArrayList GetRelPathIndex(int index, ref bool isStartReached, ref bool isEndReached)
		{
			// An index outside the buffer returns null and leaves the read index and both flags
			// unchanged.
			if (0 > index)
				return null;

			if(this.Buffer.Count <= index)
				return null;

            this.IndexLastRead = index;
			
			ArrayList res = this.Buffer[index];

			isStartReached = this.IndexLastRead == 0;
			isEndReached = this.IndexLastRead == this.indexLastWritten;

			return res;
		}
		#endregion
	}
}
