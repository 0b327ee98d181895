/*
 * Parses one record at a time of a binary trace stream into TraceRecord objects: ReadRecord reads
 * a type word, takes off two flag bits, then picks a per-type reader from the low byte. Key
 * definitions go into a static id-to-name table that every instance shares, so value records
 * resolve their names only if the matching definition was read earlier. Records that read no name
 * show "??". The StartObject and EndObject links are only set from outside this file.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Localization
{
    /// <summary>
    /// Trace record like a timer, an event or a value
    /// </summary>
	internal sealed class TraceRecord
	{
		private static readonly Dictionary<int, string> _keyValues = new Dictionary<int, string>();

		public int Type { get; set; }
		/// <summary>
		/// Takes the low byte and clears the ExtendObject bit, so EndTimer (81 = 17 + 64) reports
		/// the Trace base of 17 and BaseTypeMacro gives "Event".
		/// </summary>
		public int BaseType { get { return (Type & 0x000000ff) & ~((int)(TraceObjectType.ExtendObject)); } }
		public string BaseTypeMacro
		{
			get
			{
				switch (BaseType)
				{
					case (int)TraceObjectType.Trace: return "Event";
					case (int)TraceObjectType.EndTimerWithDuration: return "Timer End";
					case (int)TraceObjectType.KeyValue: return "Value";
					default: return "Unknown. Type = ";
				}
			}
		}
		public bool IsStartTimer { get { return BaseType == (int)TraceObjectType.StartTimer; } }
		public int MarkType { get { return Type; } }
		/// <summary>The series a value record belongs to (its key's name); empty for the other records.</summary>
		public string Category { get { return BaseType == (int)TraceObjectType.KeyValue ? KeyValueString : ""; } }
		/// <summary>
		/// Value records are named by their key; the others use ShortComment and fall back to
		/// Comment when it is null or empty.
		/// </summary>
		public string Name { get { return BaseType == (int)TraceObjectType.KeyValue ? KeyValueString : (string.IsNullOrEmpty(ShortComment) ? Comment : ShortComment); } }
		/// <summary>The source of the mark; user marks of this file format name none.</summary>
		public string ProviderName { get; set; }
		public int ColorIndex { get; set; }
		public bool IsHidden { get; set; }

		public int ThreadId { get; set; }
		public int Group { get; set; }
		public long Time { get; set; }
		public UInt32 TraceState { get; set; }
		public long RelativeTime { get; set; }
		public double Duration { get; set; }

		/// <summary>
		/// the index for value description
		/// </summary>
		public int KeyValueId { get; set; }
		/// <summary>
		/// Gives "??" when no key definition with this id has been read yet.
		/// </summary>
		public string KeyValueString { get { return BaseType == (int)TraceObjectType.KeyValue ? (_keyValues.ContainsKey(KeyValueId) ? _keyValues[KeyValueId] : "??") : ""; } }
		public double Value { get; set; }
		public string Comment { get; set; }
		public string ShortComment { get; set; }
		public long Position { get; set; }
		public long StartPosition { get; set; }
		public DateTime DateTime { get; set; }

		/// <summary>
		/// When this object is a timer, this is the matching start timer. If this is the startTimer, it points to itself.
		/// </summary>
		public TraceRecord StartObject { get; set; }

		/// <summary>
		/// When this object is a timer, this is the matching end timer. If there is no end time yet, it is null
		/// </summary>
		public TraceRecord EndObject { get; set; }

		/// <summary>
		/// Counts hops along StartObject until it reaches a record that points to itself, or null.
		/// If this.StartObject refers to itself the result is 0; for the chain this→B→A with A
		/// self-linked it is 1.
		/// </summary>
		public int Level { get { TraceRecord o = this.StartObject; int i = 0; while (o != null) { if (o == o.StartObject) break; o = o.StartObject; i++; }return i; } }

		#region Reading
		/// <summary>
		/// Returns null when the stream can't be read, when the type is unknown, or when any read
		/// throws, such as at the end of the stream.
		/// </summary>
		public static TraceRecord ReadRecord(BinaryReader reader)
		{
			if (!reader.BaseStream.CanRead)
				return null;

			try
			{
				TraceRecord io = new TraceRecord() { Type = reader.ReadInt32() };

				bool blnheaderdatatimeinformation = ((io.Type & (int)TraceObjectType.DataFileHasDateTime) == (int)TraceObjectType.DataFileHasDateTime);

				bool blnshortcommentexists = ((io.Type & (int)TraceObjectType.ShortComentExists) == (int)TraceObjectType.ShortComentExists);

				// The flags are cleared before the switch, so a raw type of 113 (81 + 32)
				// dispatches as EndTimer and still sets DateTime.
				io.Type &= ~((int)TraceObjectType.DataFileHasDateTime); // unset for the rest of the process

				io.Type &= ~((int)TraceObjectType.ShortComentExists); // unset for the rest of the process

				switch (io.Type & 0xff)
				{
					// Fills no fields of io; it only adds to the shared key table.
					case (int)TraceObjectType.StartTimer: ReadKeyValue(io, reader); break;
					case (int)TraceObjectType.KeyValue: ReadValue(io, reader); break;
					case (int)TraceObjectType.Trace: ReadTrace(io, reader, false, blnshortcommentexists); break;
					case (int)TraceObjectType.EndTimerWithDuration: ReadEndTimerWithDuration(io, reader); break;
					case (int)TraceObjectType.EndTimer: ReadTrace(io, reader, true, blnshortcommentexists); break;
					default: return null;
				}
				if (blnheaderdatatimeinformation)
					io.DateTime = new DateTime(io.Time);
				return io;
			}
			catch { return null; }
		}

		// ----------- to read from Binary

		private static void ReadKeyValue(TraceRecord io, BinaryReader reader)
		{
			int stateId = reader.ReadInt32();
			int keyValueId = reader.ReadInt32();
			// The length counts UTF-16 characters, so twice as many bytes are read and trailing
			// NULs are trimmed.
			int keyLength = reader.ReadInt32();

			// Get Key Value String
			byte[] keyBytes = reader.ReadBytes(2 * keyLength);
			string keyValueString = System.Text.Encoding.Unicode.GetString(keyBytes).TrimEnd('\0');
			// A later definition with the same id replaces the earlier name.
			_keyValues[keyValueId] = keyValueString;
		}

		private static void ReadValue(TraceRecord io, BinaryReader reader)
		{
			io.ThreadId = reader.ReadInt32();
			io.Group = reader.ReadInt32();
			io.Time = reader.ReadInt64();
			io.KeyValueId = reader.ReadInt32();
			io.Value = reader.ReadDouble();
		}

		/// <summary>
		/// With extend set, state, position and start position come between the time and the
		/// comment; when shortComment is set, a second length-prefixed UTF-16 string follows the
		/// comment.
		/// </summary>
		private static void ReadTrace(TraceRecord io, BinaryReader reader, bool extend = false, bool shortComment = false)
		{
			io.ThreadId = reader.ReadInt32();
			io.Group = reader.ReadInt32();
			io.Time = reader.ReadInt64();

			if (extend)
			{
				io.TraceState = reader.ReadUInt32();
				io.Position = reader.ReadInt64();
				io.StartPosition = reader.ReadInt64();
			}

			int stringLength = reader.ReadInt32();
			byte[] b = reader.ReadBytes(2 * stringLength);
			io.Comment = System.Text.Encoding.Unicode.GetString(b).TrimEnd('\0');

			if (shortComment)
			{
				int shortComentlength = reader.ReadInt32();
				byte[] shortComentbyte = reader.ReadBytes(2 * shortComentlength);
				io.ShortComment = System.Text.Encoding.Unicode.GetString(shortComentbyte).TrimEnd('\0');
			}
		}

		/// <summary>
		/// The layout is thread, group, time, a double duration, then a comment; no short comment
		/// is read here, even when the flag is set.
		/// </summary>
		private static void ReadEndTimerWithDuration(TraceRecord io, BinaryReader reader)
		{
			io.ThreadId = reader.ReadInt32();
			io.Group = reader.ReadInt32();
			io.Time = reader.ReadInt64();
			io.Duration = reader.ReadDouble();

			int stringLength = reader.ReadInt32();
			byte[] b = reader.ReadBytes(2 * stringLength);
			io.Comment = System.Text.Encoding.Unicode.GetString(b).TrimEnd('\0');
		}
		#endregion

		#region equality

		public override bool Equals(object obj)
		{
			TraceRecord other = obj as TraceRecord;
			// When other is null, the lifted comparison of Time with null is false, so
			// other.ThreadId is never reached.
			return Time == (other?.Time) && ThreadId == other.ThreadId;
		}

		public override int GetHashCode()
		{
			// Equal records share Time, so truncating it to int keeps the hash consistent with
			// Equals.
			return (int)Time;
		}
		#endregion equality
	}

	/// <summary>
	/// Low-byte record codes plus flag bits: 32 and 128 are cleared by ReadRecord, and 64 added to
	/// Trace gives EndTimer.
	/// </summary>
	public enum TraceObjectType
	{
		ExtendObject = 64,

		DataFileHasDateTime = 32,
		ShortComentExists = 128,

		StartTimer = 1,
		KeyValue = 2,
		Trace = 17,
		EndTimerWithDuration = 18,
		EndTimer = 81,
	};
}
