/*
 * Mutable settings record with defaults: a timestamp, two names and a level.
 */
namespace App.Configuration {
	public class ConfigRecord {
		public long Timestamp = 0;
		/// <summary>
		/// Both names start from the same string table entry.
		/// </summary>
		public string PrimaryName = StringTable.ReadString(385);
		public string SecondaryName = StringTable.ReadString(385);
		public int Level = 1;
	}
}
