/*
 * Holds one registry trace record and parses it from binary input. ReadRecord reads a fixed
 * header, skips one 32-bit word, then reads a UTF-16 path and data string whose byte lengths come
 * from the header. It returns null when the stream cannot be read or any step throws.
 * OperationName turns the numeric code into text through GetOperationName, which looks the names
 * up in StringPool. ThreadId, RelativeTime and ProcessName are never filled by ReadRecord.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
namespace Localization
{
	internal sealed class RegistryTraceEvent
	{
		private int threadId;
		private long time;
		private long operation;
		private long operationResult;
		private long duration;
		private long regPathLength;
		private long regDataLength;
		/// <summary>
		/// Read as-is from the record and not interpreted here.
		/// </summary>
		public uint Flags;
		/// <summary>The process that made the call; the record does not hold it, so it stays empty.</summary>
		public string ProcessName = "";
		private string regPath;
		private string regData;
		/// <summary>
		/// ReadRecord leaves this at zero.
		/// </summary>
		private long relativeTime;

		public RegistryTraceEvent()
		{
		}

		public int ThreadId
		{
			get{ return this.threadId; }
			set{ this.threadId = value; }
		}

		public long Time
		{
			get{ return this.time; }
			set{ this.time = value; }
		}

		public long Operation
		{
			get{ return this.operation; }
			set{ this.operation = value; }
		}

		public long OperationResult
		{
			get{ return this.operationResult; }
			set{ this.operationResult = value; }
		}

		public long Duration
		{
			get{ return this.duration; }
			set{ this.duration = value; }
		}

		public long RegPathLength
		{
			get{ return this.regPathLength; }
			set{ this.regPathLength = value; }
		}

		public long RegDataLength
		{
			get{ return this.regDataLength; }
			set{ this.regDataLength = value; }
		}

		public string RegPath
		{
			get{ return this.regPath; }
			set{ this.regPath = value; }
		}

		public string RegData
		{
			get{ return this.regData; }
			set{ this.regData = value; }
		}

        public string OperationName
		{
			// A negative code read by ReadInt32 becomes a large uint here, so it falls to the
			// default name.
			get{ return GetOperationName((uint)this.Operation); }
		}

		/// <summary>
		/// Each call consumes one record from the reader's current position. A null result does not
		/// restore the position.
		/// </summary>
		public static RegistryTraceEvent ReadRecord(BinaryReader reader)
		{
			RegistryTraceEvent result;
			if (!reader.BaseStream.CanRead)
			{
				result = null;
			}
			else
			{
				try
				{
					RegistryTraceEvent record = new RegistryTraceEvent();
					// Header layout: Time and Duration take 8 bytes each, then five 4-byte fields,
					// then the skipped word: 40 bytes before the strings.
					record.Time = reader.ReadInt64();
					record.Duration = reader.ReadInt64();
					record.Operation = (long)reader.ReadInt32();
					record.RegPathLength = (long)reader.ReadInt32();
					record.RegDataLength = (long)reader.ReadInt32();
					record.Flags = reader.ReadUInt32();
					// Going through ulong keeps the unsigned value non-negative, so 0xFFFFFFFF is
					// stored as 4294967295, not -1.
					record.OperationResult = (long)((ulong)reader.ReadUInt32());
					// A code whose name equals the default one, such as any code outside 1–20,
					// ends reading. The catch below turns this into null.
					if (record.OperationName == StringPool.GetString(6031))
					{
						throw new System.IO.EndOfStreamException();
					}

					// A 32-bit word that sits between the header and the strings, read only to
					// move past it.
					reader.ReadUInt32();
					string path;
					if (record.RegPathLength > 0L)
					{
						// Lengths are byte counts. Encoding.Unicode uses two bytes per character,
						// so a length of 10 gives 5 characters.
						int pathLength = (int)Math.Min(record.RegPathLength, 2147483647L);
						byte[] pathBytes = new byte[record.RegPathLength];
						int pathBytesRead = reader.Read(pathBytes, 0, (int)record.RegPathLength);
						path = Encoding.Unicode.GetString(pathBytes, 0, pathLength);
					}
					else
					{
						// A zero or negative length gives an empty string, not null.
						path = "";
					}

					record.RegPath = path;
					string data;
					if (record.RegDataLength > 0L)
					{
						int dataLength = (int)Math.Min(record.RegDataLength, 2147483647L);
						byte[] dataBytes = new byte[record.RegDataLength];
						int dataBytesRead = reader.Read(dataBytes, 0, (int)record.RegDataLength);
						data = Encoding.Unicode.GetString(dataBytes, 0, dataLength);
					}
					else
					{
						data = "";
					}

					record.RegData = data;
					result = record;
				}
				catch
				{
					// Every exception, including end of stream, yields null instead of
					// propagating.
					result = null;
				}
			}

			return result;
		}

		/// <summary>
		/// Codes 1 to 20 each have their own pool offset. Any other code gets offset 6031, the
		/// string ReadRecord rejects.
		/// </summary>
		internal static string GetOperationName(uint operation)
		{
			string result;
			switch (operation)
			{
				case 1u:
					result = StringPool.GetString(6046);
					break;
				case 2u:
					result = StringPool.GetString(6073);
					break;
				case 3u:
					result = StringPool.GetString(6102);
					break;
				case 4u:
					result = StringPool.GetString(6127);
					break;
				case 5u:
					result = StringPool.GetString(6148);
					break;
				case 6u:
					result = StringPool.GetString(6175);
					break;
				case 7u:
					result = StringPool.GetString(6202);
					break;
				case 8u:
					result = StringPool.GetString(6233);
					break;
				case 9u:
					result = StringPool.GetString(6258);
					break;
				case 10u:
					result = StringPool.GetString(6295);
					break;
				case 11u:
					result = StringPool.GetString(6318);
					break;
				case 12u:
					result = StringPool.GetString(6343);
					break;
				case 13u:
					result = StringPool.GetString(6368);
					break;
				case 14u:
					result = StringPool.GetString(6397);
					break;
				case 15u:
					result = StringPool.GetString(6424);
					break;
				case 16u:
					result = StringPool.GetString(6459);
					break;
				case 17u:
					result = StringPool.GetString(6488);
					break;
				case 18u:
					result = StringPool.GetString(6513);
					break;
				case 19u:
					result = StringPool.GetString(6542);
					break;
				case 20u:
					result = StringPool.GetString(6565);
					break;
				default:
					result = StringPool.GetString(6031);
					break;
			}

			return result;
		}

		public long RelativeTime
		{
			get{ return this.relativeTime; }
			set{ this.relativeTime = value; }
		}
	}
}
