/*
 * Holds one file-trace event: its thread, error code, timing, file name, payload and display text.
 * GetOperationName maps operation codes to names stored in StringTable. Unlisted codes get the
 * same fallback entry RegistryTraceEvent uses. IsFileOperation classifies codes by numeric range
 * only, without consulting the name table.
 */
using System.Runtime.CompilerServices;

namespace TraceViewer
{
	internal class TraceEvent
	{
		private int threadId;
		private int errorCode;
		private long operation;
		private long duration;
		private long length;
		private string fileName;
		private long time;
		private long relativeTime;
		private string dataString;
		private byte[] data;

		public TraceEvent()
		{}

		public int ThreadId
		{
			get{ return threadId; }
			set{ threadId = value; }
		}

		public int ErrorCode
		{
			get{ return errorCode; }
			set{ errorCode = value; }
		}

		public long Operation
		{
			get{ return operation; }
			set{ operation = value; }
		}

		public long Duration
		{
			get{ return duration; }
			set{ duration = value; }
		}

		public long Length
		{
			get{ return length; }
			set{ length = value; }
		}

		public string FileName
		{
			get{ return fileName; }
			set{ fileName = value; }
		}

		public long Time
		{
			get{ return time; }
			set{ time = value; }
		}

		public string OperationName
		{
			get{ return GetOperationName( Operation ); }
		}

		public static string GetOperationName( long operation )
		{
			// Codes 9 and 18 to 20 are not listed, so they get the fallback name like any other
			// unlisted value.
			switch ( operation )
			{
				case 1:
					return StringTable.ReadString( 5538 );
				case 2:
					return StringTable.ReadString( 5559 );
				case 3:
					return StringTable.ReadString( 5580 );
				case 4:
					return StringTable.ReadString( 5597 );
				case 5:
					return StringTable.ReadString( 5620 );
				case 6:
					return StringTable.ReadString( 5639 );
				case 7:
					return StringTable.ReadString( 5662 );
				case 8:
					return StringTable.ReadString( 5683 );
				case 10:
					return StringTable.ReadString( 5700 );
				case 11:
					return StringTable.ReadString( 5727 );
				case 12:
					return StringTable.ReadString( 5758 );
				case 13:
					return StringTable.ReadString( 5797 );
				case 14:
					return StringTable.ReadString( 5828 );
				case 15:
					return StringTable.ReadString( 5845 );
				case 16:
					return StringTable.ReadString( 5866 );
				case 17:
					return StringTable.ReadString( 5889 );
				case 21:
					return StringTable.ReadString( 5912 );
				case 22:
					return StringTable.ReadString( 5947 );
				case 23:
					return StringTable.ReadString( 5978 );
				case 24:
					return StringTable.ReadString( 6009 );
				case 25:
					return StringTable.ReadString( 6040 );
			}

			return StringTable.ReadString( 6079 );
		}

		public bool IsFileOperation
		{
			get
			{
				// This is true for 2, 3, 4 and 5 (6 is excluded) and for 10, 11 and 12; for
				// example, 6 and 9 both return false.
				if ( 2 <= Operation && Operation < 6 )
					return true;
				else if ( 10 <= Operation && Operation <= 12 )
					return true;

				return false;
			}
		}

		public long RelativeTime
		{
			get{ return relativeTime; }
			set{ relativeTime = value; }
		}

		public string DataString
		{
			get{ return dataString; }
			set{ dataString = value; }
		}

		public byte[] Data
		{
			get{ return data; }
			// Only code in this assembly can assign Data; the array reference is stored and
			// returned as it is, so changes made through the getter show up in the event.
			internal set{ data = value; }
		}
	}
}
