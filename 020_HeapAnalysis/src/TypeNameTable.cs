/*
 * Maps type names to small integer ids and writes the whole table to a stream. Ids start at 1 and
 * follow first-seen order, and a null or empty name gets 0. The dictionary is static and has no
 * lock, so every caller shares the same numbering.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pelreza.Common;

namespace HeapAnalysis
{
	internal static class TypeNameTable
	{
		private static readonly Dictionary<string, int> nameIds = new Dictionary<string, int>();

		public static int GetNameId(string typeName)
		{
			if (string.IsNullOrEmpty(typeName))
			{
				return 0;
			}
			// TrimEnd with an empty array trims trailing white space, so "Foo " and "Foo" share an
			// id.
			typeName = typeName.TrimEnd(new char[0]);
			if (nameIds.TryGetValue(typeName, out var value))
			{
				return value;
			}
			value = nameIds.Count + 1;
			nameIds[typeName] = value;
			return value;
		}

		public static string GetNameById(int targetId)
		{
			// The reverse lookup scans every entry, and an unknown id comes back as its own number
			// in text.
			string key = nameIds.FirstOrDefault((KeyValuePair<string, int> pair) => pair.Value == targetId).Key;
			if (string.IsNullOrEmpty(key))
			{
				return targetId.ToString();
			}
			return key;
		}

		public static void WriteNameTable(FileStream stream)
		{
			byte[] bytes = Encryption.EncodeString2Bytes($"[Names={nameIds.Count}");
			stream.Write(bytes, 0, bytes.Length);
			bytes = Encryption.String2Bytes("\r\n");
			stream.Write(bytes, 0, bytes.Length);
			foreach (KeyValuePair<string, int> item in nameIds)
			{
				bytes = Encryption.EncodeString2Bytes(HexConverter.ToHexString(item.Value) + "\t" + item.Key);
				stream.Write(bytes, 0, bytes.Length);
				bytes = Encryption.String2Bytes("\r\n");
				stream.Write(bytes, 0, bytes.Length);
			}
		}
	}
}
