/*
 * Holds cached facts about one file and turns them into one tab-separated line and back. asText
 * writes nine fields in a fixed order, and FromString reads them back by position, so both must
 * change together. AppConfig and Info are not written.
 */
namespace Pelreza.SpeedTrace.Instrument
{
	#region Using Directives

	using System;
	using System.Diagnostics;

	#endregion

	public class CacheItem
	{
		public string FullPath;

		public DateTime LastAssemblyWriteTime;
		public DateTime InstrumentationTime;
		public FileVersionInfo Info;
		public string FileVersion;
		string _AppConfig;
		string _Platform;

		private long _FileLength;

		private bool _IsInstrumented;

		public LoadStatus LoadStatus = LoadStatus.NotFound;


		/// <summary>
		/// InstrumentationTime starts as the time of construction, and FromString then overwrites
		/// it with the parsed value.
		/// </summary>
		public CacheItem() {
			InstrumentationTime = DateTime.Now;
		}

		public string AppConfig {
			get {
				return _AppConfig;
			}
			set {
				_AppConfig = value;
			}
		}

		public string Platform {
			get {
				return _Platform;
			}
			set {
				_Platform = value;
			}
		}

		public string asText {
			get {
				string info = FileVersion;

				FileVersionInfo objInfo = Info;
				// With no stored version string, it uses Info, and if Info is null it reads the
				// version from the file at FullPath.
				if (string.IsNullOrEmpty(info)) {
					if (objInfo == null) {
						objInfo = FileVersionInfo.GetVersionInfo(FullPath);
					}
					info = objInfo.FileVersion;
				}

				string s = string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}",
					FullPath,
					LastAssemblyWriteTime,
					info,
					FileLength,
					(int)this.LoadStatus,
					IsInstrumented,
					InstrumentationTime,
					TargetCLR,
					Platform
				);
				return s;
			}
		}

		/// <summary>
		/// A line with fewer than seven fields throws when an index is out of range, and a bad
		/// number, date or bool field throws a parse exception.
		/// </summary>
		public static CacheItem FromString(string s) {
			string[] items = s.Split('\t');
			CacheItem item = new CacheItem() {
				FullPath = items[0],
				LastAssemblyWriteTime = DateTime.Parse(items[1]),
				FileVersion = items[2],
				FileLength = long.Parse(items[3]),
				LoadStatus = (LoadStatus)int.Parse(items[4]),
				IsInstrumented = bool.Parse(items[5]),
				InstrumentationTime = DateTime.Parse(items[6]),
			};
			// The trailing fields are optional. A seven-field line leaves TargetCLR null and sets
			// Platform to an empty string.
			if (items.Length > 7) {
				item.TargetCLR = items[7];
			}
			if (items.Length > 8) {
				item.Platform = items[8];
			} else {
				item.Platform = "";
			}
			return item;
		}

		public long FileLength {
			get {
				return _FileLength;
			}
			set {
				_FileLength = value;
			}
		}

		public bool IsInstrumented {
			get {
				return _IsInstrumented;
			}
			set {
				_IsInstrumented = value;
			}
		}

		string _TargetCLR;

		public string TargetCLR {
			get {
				return _TargetCLR;
			}
			internal set {
				_TargetCLR = value;
			}
		}

	}
}
