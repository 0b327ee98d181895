/*
 * Plain data holder exposing all its values as public, mutable fields.
 */
using System;

namespace Metadata
{
	public class Record
	{
		public string Label;

		public long CreatedTicks;

		public long ModifiedTicks;

		public long ExpiresTicks;

		public uint Version;

		public long SizeBytes;

		public EntryMetadata Metadata;

		/// <summary>
		/// Fields start as null or zero.
		/// </summary>
		public Record()
		{
		}
	}
}
