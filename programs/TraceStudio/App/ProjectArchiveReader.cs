/*
 * Reads settings out of a password-protected zip archive and turns them into a trace project.
 * ReadEntryText is the single read path: the identity helpers and BuildTraceProject all go through
 * it, and each call opens the archive anew. The two LoadOrCreate methods read a stored GUID. When
 * none is stored, they generate one and save it back with the matching Write method, so reading
 * can modify the archive. BuildTraceProject parses one entry as key=value lines, starts from the
 * default configuration and fills in the first target process according to the measurement type.
 */
namespace App
{
	using System;
	using System.Collections.Generic;
	using Ionic.Zip;
	using ZipSetting = Ionic.Zip.EncryptionAlgorithm;
	using CompressionMode = Ionic.Zlib.CompressionLevel;
	using System.IO;
	using System.Text;
	using Pelreza.SpeedTrace.Migration;
	using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
	using TraceOutputV1_3 = Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

	internal class ProjectArchiveReader
	{
		/// <summary>
		/// Path of the zip file; every method reopens it from here, so no archive handle is held
		/// between calls.
		/// </summary>
		private string archivePath;

		public ProjectArchiveReader(string archivePath)
		{
			this.archivePath = archivePath;
		}

		private static string DefaultPassword
		{
			get { return StringResources.DecodeString(77773); }
		}

		/// <summary>
		/// Every open of the archive, for reading or writing, uses this password together with
		/// WinZip AES-256 and fastest compression.
		/// </summary>
		private static string ArchivePassword
		{
			get { return DefaultPassword; }
		}

		/// <summary>
		/// Returns the whole text of the first entry whose name ends with entryName, or null when
		/// no entry matches. The match is a suffix test, so "id.txt" also matches "sub/id.txt", and
		/// the first hit in archive order wins.
		/// </summary>
		public string ReadEntryText(string entryName)
		{

			using (ZipFile zipFile = new ZipFile(archivePath)
			{
				Password = ArchivePassword,
				Encryption = ZipSetting.WinZipAes256,
				CompressionLevel = CompressionMode.BestSpeed
			})
			{
				ZipEntry entry = null;
				foreach (ZipEntry item in zipFile.Entries)
				{
					if (item.FileName.EndsWith(entryName))
					{
						entry = item;
						break;
					}
				}

				if (entry == null)
					return null;

				using (Stream stream = entry.OpenReader())
				{
					// Sizes the buffer from the stream length and reads until it is full or the
					// stream ends; the bytes read are decoded as UTF-8.
					byte[] bytes = new byte[stream.Length];
					int offset = 0;
					int read;
					// Read may return fewer bytes than asked for, so the loop advances offset
					// until the buffer is full or Read returns 0; offset then bounds the decode,
					// so a short stream yields only the bytes actually received.
					while (offset < bytes.Length && (read = stream.Read(bytes, offset, bytes.Length - offset)) > 0)
						offset += read;

					return System.Text.Encoding.UTF8.GetString(bytes, 0, offset);
				}
			}
		}

		/// <summary>
		/// Returns the project GUID stored in the archive, creating and saving one on first use.
		/// For an absent or empty entry a fresh GUID is written through WriteProjectGuid and
		/// returned; otherwise the text is parsed, and text that is not a GUID makes the Guid
		/// constructor throw FormatException.
		/// </summary>
		internal Guid LoadOrCreateProjectGuid()
		{
			Guid id;

			string strId = ReadEntryText(StringResources.DecodeString(77808));

			if (string.IsNullOrEmpty(strId))
			{
				id = Guid.NewGuid();
				strId = id.ToString();
				WriteProjectGuid(strId);
			}
			else
			{
				id = new Guid(strId);
			}

			return id;
		}

		/// <summary>
		/// Adds the GUID text as an entry under the same name LoadOrCreateProjectGuid reads, then
		/// saves the archive in place with the settings above.
		/// </summary>
		internal void WriteProjectGuid(string guid)
		{
			using (ZipFile zipFile = new ZipFile(archivePath)
			{
				Password = ArchivePassword,
				Encryption = ZipSetting.WinZipAes256,
				CompressionLevel = CompressionMode.BestSpeed
			})
			{
				var entry = zipFile.AddEntry(StringResources.DecodeString(77808), guid);
				zipFile.Save();
			}
		}

		/// <summary>
		/// Same flow as LoadOrCreateProjectGuid, but for the workspace GUID entry;
		/// BuildTraceProject uses this value as the project GUID, so building a project can also
		/// write to the archive.
		/// </summary>
		internal Guid LoadOrCreateWorkspaceGuid()
		{
			Guid id;

			string strId = ReadEntryText(StringResources.DecodeString(77835));

			if (string.IsNullOrEmpty(strId))
			{
				id = Guid.NewGuid();
				strId = id.ToString();
				WriteWorkspaceGuid(strId);
			}
			else
			{
				id = new Guid(strId);
			}

			return id;
		}

		internal void WriteWorkspaceGuid(string guid)
		{
			using (ZipFile zipFile = new ZipFile(archivePath)
			{
				Password = ArchivePassword,
				Encryption = ZipSetting.WinZipAes256,
				CompressionLevel = CompressionMode.BestSpeed
			})
			{
				var entry = zipFile.AddEntry(StringResources.DecodeString(77835), guid);
				zipFile.Save();
			}
		}

		/// <summary>
		/// Builds a trace project from the environment entry. Absent keys leave their variables
		/// null, but the measurement-type key is read with the indexer, so without it a
		/// KeyNotFoundException is thrown. The name starts as the archive file name without
		/// extension ("run.zip" gives "run") and gets a suffix chosen by measurement type and mode.
		/// </summary>
		internal Project BuildTraceProject()
		{
			string strEnvironment = ReadEntryText(StringResources.DecodeString(77860));

			Dictionary<string, string> dicValues = ParseKeyValues(strEnvironment);

			string strExecutable;
			dicValues.TryGetValue(StringResources.DecodeString(77873), out strExecutable);

			string strArgs;
			bool containsArguments = dicValues.TryGetValue(StringResources.DecodeString(77900), out strArgs);

			string strWorkingDirectory;
			dicValues.TryGetValue(StringResources.DecodeString(77937), out strWorkingDirectory);

			string strPath;
			bool containsPath = dicValues.TryGetValue(StringResources.DecodeString(77978), out strPath);

			string strStartArgs;
			bool containsStartArgs = dicValues.TryGetValue(StringResources.DecodeString(78021), out strStartArgs);

			string strCount;
			dicValues.TryGetValue(StringResources.DecodeString(78074), out strCount);

			int count = 1;
			int.TryParse(strCount, out count);

			Project project = ProjectFactory.CreateDefaultConfig().TraceProject;
			project.GUID = LoadOrCreateWorkspaceGuid().ToString();
			project.Name = System.IO.Path.GetFileNameWithoutExtension(archivePath);
			project.ProductVersion = VersionInfo.GetProductVersion();
			project.SchemaVersion = StringResources.DecodeString(78117);

			// Only the first target process of the first target computer is filled in; the default
			// configuration must supply at least one of each or the indexing throws.
			TraceOutputV1_3.ProjectTargetComputerTargetProcess targetProcess = project.TargetComputer[0].TargetProcess[0];
			targetProcess.Enabled = true;
			targetProcess.StartCommand = new ProjectTargetComputerTargetProcessStartCommand
			{
				Location = strExecutable,
				Arguments = strArgs,
				WorkingDirectory = strWorkingDirectory
			};

			targetProcess.Name = strPath;
			targetProcess.StartArguments = strStartArgs;
			targetProcess.Count = strCount;

			string strMeasurementType = dicValues[StringResources.DecodeString(78124)];

			// This measurement type skips all performance and memory settings and returns after
			// appending a name suffix only.
			if (strMeasurementType == StringResources.DecodeString(3843))
			{
				project.Name += StringResources.DecodeString(78147);
				return project;
			}

			// If neither flag is set, the final branch throws NotImplementedException with the
			// unknown type appended to its message.
			bool performanceType = strMeasurementType == StringResources.DecodeString(3858);
			bool exectionTimeType = strMeasurementType == StringResources.DecodeString(78156);

			string strMode = string.Empty;
			dicValues.TryGetValue(StringResources.DecodeString(78159), out strMode);

			// The mode picks between two name suffixes; a missing mode key leaves strMode null,
			// which takes the else suffix.
			if (exectionTimeType)
			{
				if (strMode == StringResources.DecodeString(3858))
				{
					project.Name += StringResources.DecodeString(53125);

				}
				else
				{
					project.Name += StringResources.DecodeString(53136);
				}

				string strEnableDebugEvents;
				bool containsDebugEvents = dicValues.TryGetValue(StringResources.DecodeString(78190), out strEnableDebugEvents);

				string strEnableFileIoEvents;
				bool containsFileIoEvents = dicValues.TryGetValue(StringResources.DecodeString(78237), out strEnableFileIoEvents);

				string strEnableNetworkEvents;
				bool containsNetworkEvents = dicValues.TryGetValue(StringResources.DecodeString(78278), out strEnableNetworkEvents);

				string strIncludeFileIoEventsData;
				bool containsFileIoEventsData = dicValues.TryGetValue(StringResources.DecodeString(78327), out strIncludeFileIoEventsData);

				string strIncludeNetworkEventsData;
				dicValues.TryGetValue(StringResources.DecodeString(78382), out strIncludeNetworkEventsData);

				string strFileIoEventsDataLimit;
				bool containsFileIoDataLimit = dicValues.TryGetValue(StringResources.DecodeString(78447), out strFileIoEventsDataLimit);

				string strNetworkEventsDataLimit;
				bool containNetworkDataLimit = dicValues.TryGetValue(StringResources.DecodeString(78498), out strNetworkEventsDataLimit);

				string strEnablePerformanceTimeline;
				bool containsTimeLine = dicValues.TryGetValue(StringResources.DecodeString(78559), out strEnablePerformanceTimeline);

				string strProfilerSamplingRateMs;
				bool containsProflilerRateSamplingData = dicValues.TryGetValue(StringResources.DecodeString(78610), out strProfilerSamplingRateMs);

				string strPerformanceTimelineSnapShotRate;
				bool containsTimeLineSnapShotRate = dicValues.TryGetValue(StringResources.DecodeString(78667), out strPerformanceTimelineSnapShotRate);

				string strMode2;
				bool containsMode = dicValues.TryGetValue(StringResources.DecodeString(78159), out strMode2);

				string strEnableGCEvents;
				bool containsGCEvents = dicValues.TryGetValue(StringResources.DecodeString(78730), out strEnableGCEvents);

				string strEnableJITEvents;
				bool containsJITEvents = dicValues.TryGetValue(StringResources.DecodeString(78775), out strEnableJITEvents);

				string strEnableExceptionStacks;
				bool containsExceptionStacks = dicValues.TryGetValue(StringResources.DecodeString(78822), out strEnableExceptionStacks);

				string strPerformanceEnableJITInlining;
				bool containsJITInlining = dicValues.TryGetValue(StringResources.DecodeString(78881), out strPerformanceEnableJITInlining);

				string strPerformanceInstrumentationMyFocusEnabled;
				bool containsMyFocus = dicValues.TryGetValue(StringResources.DecodeString(78938), out strPerformanceInstrumentationMyFocusEnabled);

				string strPerformanceInstrumentationEnableSelectiveInstrumentation;
				dicValues.TryGetValue(StringResources.DecodeString(79019), out strPerformanceInstrumentationEnableSelectiveInstrumentation);

				string strPerformanceInstrumentationIncludeEntries;
				dicValues.TryGetValue(StringResources.DecodeString(79132), out strPerformanceInstrumentationIncludeEntries);

				string strPerformanceInstrumentationExcludeEntries;
				bool containsExcludes = dicValues.TryGetValue(StringResources.DecodeString(79213), out strPerformanceInstrumentationExcludeEntries);

				string strPerformanceInstrumentationMyFocus;
				bool containsInstrumentationMyFocus = dicValues.TryGetValue(StringResources.DecodeString(79294), out strPerformanceInstrumentationMyFocus);

				// Flags become true only when their value equals true.ToString(), which is "True";
				// "true", "1" or a missing key all give false. The two data limits, the snapshot
				// rate and the sampling rate go through long.Parse and double.Parse, so each must
				// be present and numeric. Null throws ArgumentNullException and bad text throws
				// FormatException, and double.Parse follows the current culture's decimal
				// separator.
				targetProcess.Performance = new ProjectTargetComputerTargetProcessPerformance
				{
					EnableDebugEvents = strEnableDebugEvents == true.ToString(),
					EnableFileIoEvents = strEnableFileIoEvents == true.ToString(),
					EnableNetworkEvents = strEnableNetworkEvents == true.ToString(),
					IncludeFileIoEventsData = strIncludeFileIoEventsData == true.ToString(),
					IncludeNetworkEventsData = strIncludeNetworkEventsData == true.ToString(),
					FileIoEventsDataLimit = long.Parse(strFileIoEventsDataLimit),
					NetworkEventsDataLimit = long.Parse(strNetworkEventsDataLimit),
					EnablePerformanceTimeline = strEnablePerformanceTimeline == true.ToString(),
					ProfilerSamplingRateMs = double.Parse(strProfilerSamplingRateMs),
					PerformanceTimelineSnapshotRate = long.Parse(strPerformanceTimelineSnapShotRate),
					PerformanceType = strMode2,
					EnableGCEvents = strEnableGCEvents == true.ToString(),
					EnableJITEvents = strEnableJITEvents == true.ToString(),
					EnableExceptionStacks = strEnableExceptionStacks == true.ToString(),
					PerformanceEnableJITInlining = strPerformanceEnableJITInlining == true.ToString(),
					PerformanceInstrumentationMyFocusEnabled = strPerformanceInstrumentationMyFocusEnabled == true.ToString(),
					PerformanceInstrumentationEnableSelectiveInstrumentation = strPerformanceInstrumentationEnableSelectiveInstrumentation == true.ToString(),
					PerformanceInstrumentationIncludeEntries = strPerformanceInstrumentationIncludeEntries,
					PerformanceInstrumentationExcludeEntries = strPerformanceInstrumentationExcludeEntries,
					PerformanceInstrumentationMyFocus = strPerformanceInstrumentationMyFocus,
				};
			}
			else if (performanceType)
			{
				project.Name += StringResources.DecodeString(53116);
				// This branch attaches an empty memory section and leaves Performance unset.
				targetProcess.Memory = new ProjectTargetComputerTargetProcessMemory();
			}
			else
			{
				throw new System.NotImplementedException(StringResources.DecodeString(79361) + strMeasurementType);
			}

			return project;
		}

		/// <summary>
		/// Turns text into a dictionary of key=value lines; text must not be null. Each line has a
		/// resource string removed, then splits at the first '=' only, so "a=b=c" gives key "a" and
		/// value "b=c". Lines without '=' or with a blank key are skipped. Keys and values are not
		/// trimmed, and a repeated key keeps its last value.
		/// </summary>
		private Dictionary<string, string> ParseKeyValues(string text)
		{
			Dictionary<string, string> dicValues = new Dictionary<string, string>();

			string[] rows = text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

			foreach (var item in rows)
			{
				string line = item.Replace(StringResources.DecodeString(3855), string.Empty);
				string[] elements = line.Split(new char[] { '=' }, 2);

				if (elements.Length < 2)
				{
					continue;
				}

				if (elements[0].Trim().Length == 0)
					continue;

				dicValues[elements[0]] = elements[1];
			}

			return dicValues;
		}
	}
}
