using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Pelreza.SpeedTrace.Analysis.BasicTraceProcessing;
using Pelreza.SpeedTrace.Analysis.ProfileInfo.Data;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using Shared;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using System.Xml.Serialization;

namespace Pelreza.SpeedTrace.Analysis
{
	public class TraceResult
	{
		/// <summary>
		/// Open trace records.
		/// </summary>
		/// <param name="traceFileName">Trace file name. It should be a file which can be read by notepad.</param>
		/// <returns></returns>
		public static Trace OpenTrace(string traceFileName)
		{
			// These flags are process-wide static state read by the loader, so they must be set
			// before every load; concurrent opens can interfere.
			MainClass.GetTrace = true;
			MainClass.GetCache = false;
			MainClass.CompareToReference = null;
			return OpenTraceCore(traceFileName);
		}

		public static Trace OpenTrace(string traceFileName, long start, long end)
		{
			// The time window is reset in finally so a later open, even after a failed load, is
			// not limited to this range.
			try
			{
				MainClass.GetTrace = true;
				MainClass.GetCache = false;
				MainClass.From = start;
				MainClass.Till = end;
				return OpenTraceCore(traceFileName);
			}
			finally
			{
				MainClass.From = -1;
				MainClass.Till = -1;
			}
		}

		/// <summary>
		/// Open profile build on all specified profiles
		/// </summary>
		/// <param name="inputDir">The directory containing all profiles</param>
		/// <param name="mergeResultFileName">The file name of merged profile</param>
		/// <returns></returns>
		/// <exception cref="ArgumentException">The directory contains no profile file.</exception>
		public static Profile OpenProfileFromDirectory(string inputDir, string mergeResultFileName = null)
		{
			var files = Directory.GetFiles(inputDir, ResourceStrings.ReadString(1136));
			if (files.Length == 0)
				throw new ArgumentException(ResourceStrings.ReadString(1147) + inputDir + ResourceStrings.ReadString(1198));

			return OpenProfile(files,mergeResultFileName);
		}

		/// <summary>
		/// Open profile build on all specified profiles
		/// </summary>
		/// <param name="traceFileNames"></param>
		/// <param name="mergeResultFileName"></param>
		/// <returns></returns>
		public static Profile OpenProfile(IEnumerable<string> traceFileNames, string mergeResultFileName = null)
		{
			// Merging disables internal tracing and enables extended export before any file is
			// loaded, because each load reads these flags.
			MainClass.GetTrace = false;
			MainClass.GetCache = true;
			MainClass.CompareToReference = null;

			Profile mainP = null;
			AnalyzedData mainData = null;
			List<TraceOutput> loadedOutputs = new List<TraceOutput>();
			foreach (string traceFileName in traceFileNames)
			{
				var tFileName = traceFileName;
				// Missing files are logged and skipped; if none of the files exist, mainP stays
				// null and the merge steps below fail.
				if (!File.Exists(tFileName))
				{
					System.Diagnostics.Trace.WriteLine(ResourceStrings.ReadString(1247) + tFileName);
					continue;
				}

				Profile curP = OpenTraceCore(tFileName).GetProfile();
				curP.AnalyzedData.TraceOutput.Path = tFileName;
				loadedOutputs.Add(curP.AnalyzedData.TraceOutput);

				// The first loaded profile becomes the target; every later one is folded into its
				// data.
				if (mainP == null)
				{
					mainP = curP;
				}
				else
				{
					mainData = mainP.AnalyzedData;
					AnalyzedData curData = curP.AnalyzedData;

					// The sorted list only deduplicates the thread IDs of the current file's
					// top-level method nodes.
					SortedList<uint, uint> slThisThreadIDs = new SortedList<uint, uint>();
					foreach (CallTreeNode t in ((CallTreeNode)curData.Functions).Children)
					{
						var tid = t.RawData.ThreadID;
						slThisThreadIDs[tid] = tid;
					}

					foreach (uint key in slThisThreadIDs.Keys)
					{
						// A thread keeps the source file where it was first seen; later files with
						// the same ID do not replace it.
						if (!mainData.ThreadId2TraceFileFullPath.ContainsKey(key))
						{
							mainData.ThreadId2TraceFileFullPath[key] = tFileName;
						}
					}

					mainData.CallTree.Merge(curData.CallTree);
				}
			}

			// Rebuilding happens once after all files are added; the tree, GC tree and method
			// nodes all depend on the merged item set.
			mainData = mainP.AnalyzedData;
			mainData.CallTree.UpdateBranchInfo(false);
			mainData.CallTree.TraceProfilerInfo.TotalItems = mainData.CallTree.NodeEntriesInBranch;
			mainData.CallTreeAllThreads = mainData.CallTree.CalculateMergedThreadData();

			// The same counter runs through both trees, so GC nodes are numbered after the normal
			// nodes and the numbers do not collide.
			int rn = 0;
			mainData.CallerCallee = mainData.CallTree.CalculateCallerCalleeList(ref rn, false);
			mainData.CallerCalleeAllThreads = mainData.CallTreeAllThreads.CalculateCallerCalleeList(ref rn, true);

			mainData.Functions = mainData.CallerCallee.GetFunctionList();
			mainData.FunctionsAllThreads = mainData.CallerCalleeAllThreads.GetFunctionList();

			if (mergeResultFileName != null)
			{
				#region EXT_ZIP

				// The extension is completed in one of two ways: a name ending with one suffix
				// gets another appended, anything else gets the full extension.
				if (!mergeResultFileName.EndsWith(ResourceStrings.ReadString(1280)))
				{
					if (mergeResultFileName.EndsWith(ResourceStrings.ReadString(1305)))
					{
						mergeResultFileName = mergeResultFileName + ResourceStrings.ReadString(1314);
					}
					else
					{
						mergeResultFileName = mergeResultFileName + ResourceStrings.ReadString(1280);
					}
				}

				SaveMergedProfile(mainP.AnalyzedData, loadedOutputs, mergeResultFileName);

				#endregion
			}

			return mainP;
		}

		/// <summary>
		/// Get Profile object from trace output.
		/// </summary>
		/// <param name="traceFileName">Trace result file name</param>
		/// <returns></returns>
		public static Profile OpenProfile(string traceFileName)
		{
			MainClass.GetTrace = false;
			MainClass.GetCache = true;
			MainClass.CompareToReference = null;
			return OpenTraceCore(traceFileName).GetProfile();
		}

		/// <summary>
		/// Compare two merged profiles
		/// </summary>
		/// <param name="mainProfileDirectory">Main profile directory</param>
		/// <param name="referenceProfileDirectory">Reference profile directory</param>
		/// <param name="mainDirMergeFileName">Merging result file name of main profile directory</param>
		/// <param name="referenceDirMergeFileName">Merging result file name of reference profile directory</param>
		/// <returns></returns>
		public static Profile CompareProfileDirectoryMerges(string mainProfileDirectory, string referenceProfileDirectory,
			string mainDirMergeFileName,
			string referenceDirMergeFileName)
		{
			// Both merge names are forced to the same suffix so the later compare opens exactly
			// the files the merges wrote.
			if (!mainDirMergeFileName.EndsWith(ResourceStrings.ReadString(1305)))
				mainDirMergeFileName = mainDirMergeFileName + ResourceStrings.ReadString(1305);
			if (!referenceDirMergeFileName.EndsWith(ResourceStrings.ReadString(1305)))
				referenceDirMergeFileName = referenceDirMergeFileName + ResourceStrings.ReadString(1305);

			Profile mainPro = OpenProfileFromDirectory(mainProfileDirectory, mainDirMergeFileName);
			Profile referencePro = OpenProfileFromDirectory(referenceProfileDirectory, referenceDirMergeFileName);

			// The comparison reads the saved merge files, not the profiles opened above; the main
			// file is loaded with the reference as the export template.
			return CompareProfiles(mainDirMergeFileName, referenceDirMergeFileName);
		}


		/// <summary>
		/// Compare two profiles
		/// </summary>
		/// <param name="traceFileName">Main profile name</param>
		/// <param name="referenceFileName">Reference profile name</param>
		/// <returns></returns>
		public static Profile CompareProfiles(string traceFileName, string referenceFileName)
		{
			MainClass.GetTrace = false;
			MainClass.GetCache = true;
			// The reference stays set after this call, as the returned profile's CSV export reads
			// it; the plain opens clear it so that later loads are not compared.
			MainClass.CompareToReference = referenceFileName;
			return OpenTraceCore(traceFileName).GetProfile();
		}

		/// <summary>
		/// Open profile based on specified time slice
		/// </summary>
		/// <param name="traceFileName">Trace result file name</param>
		/// <param name="start">Start time</param>
		/// <param name="end">End time</param>
		/// <returns></returns>
		public static Profile OpenProfile(string traceFileName, long start, long end)
		{
			// As in OpenTrace with a time window, the window is reset in finally so a later open,
			// even after a failed load, is not limited to this range.
			try
			{
				MainClass.GetTrace = false;
				MainClass.GetCache = false;
				MainClass.CompareToReference = null;
				MainClass.From = start;
				MainClass.Till = end;

				var data = OpenTraceCore(traceFileName);
				var profile = data.GetProfile();
				profile.TheTraceProcessor = data.TheTraceProcessor;
				profile.TraceFileName = data.TraceFileName;
				return profile;
			}
			finally
			{
				MainClass.From = -1;
				MainClass.Till = -1;
			}
		}

		private static Trace OpenTraceCore(string traceFileName)
		{
			WaitForOutputComplete(traceFileName);
			var traceProcessor = new TraceProcessorX();

			//Accessing outputs while logging may cause "The process cannot access the file" Exception.
			//Waiting till the stream buffer is flushed out.							
			Exception accessingException = null;
			// Up to 50 tries 100 ms apart, about 5 seconds, because the file may still be locked
			// while the writer flushes. Every exception is retried, not only IO errors, and the
			// last one is rethrown.
			for (int i = 0; i < 50; i++)
			{
				try
				{
					var t = new Trace(traceProcessor.LoadOutputData(traceFileName));
					t.TheTraceProcessor = traceProcessor;
					t.TraceFileName = traceFileName;
					// The converter is disposed only after a load succeeds; the trace keeps a
					// reference to it anyway.
					traceProcessor.Dispose();
					return t;
				}
				catch (IOException ex)
				{
					accessingException = ex;
					System.Threading.Thread.Sleep(100);
					continue;
				}
				catch (Exception ex)
				{
					accessingException = ex;
					System.Threading.Thread.Sleep(100);
					continue;
				}
			}

			throw accessingException;
		}

		private static void WaitForOutputComplete(string traceFileName)
		{
			// If a companion file with the extra suffix exists but the trace does not yet, waits
			// up to about 5 seconds for the trace to appear; otherwise returns at once.
			if (File.Exists(traceFileName))
				return;
			if (!File.Exists(traceFileName + ResourceStrings.ReadString(1331)))
				return;
			//wait...
			for (var i = 0; i < 50; i++)
			{
				if (File.Exists(traceFileName))
					return;
				System.Threading.Thread.Sleep(100);
			}
		}

		/// <param name="data"></param>
		/// <param name="traceOutputs">Original outputs need to be merged, in which there are source paths</param>		
		/// <param name="targetMergeProfileName">Savinging merged profile name</param>
		private static void SaveMergedProfile(AnalyzedData data,
			List<TraceOutput> traceOutputs,
			string targetMergeProfileName)
		{
			//clone output
			var resultOutput = CloneOutput(MainClass.TraceOutput);

			//link sources
			resultOutput.MergedOutputs = traceOutputs.ToArray();

			//assign save path
			string rootPath = Path.GetDirectoryName(resultOutput.Path);
			// A directory in the target name wins and is created if needed; a bare file name is
			// saved next to the current trace's path.
			string targetDir = Path.GetDirectoryName(targetMergeProfileName);

			if (!string.IsNullOrEmpty(targetDir))
			{
				if (!Directory.Exists(targetDir))
				{
					Directory.CreateDirectory(targetDir);
				}
				rootPath = targetDir;
			}

			SaveProfile(
				Path.Combine(rootPath, Path.GetFileName(targetMergeProfileName)),
				data, resultOutput);
		}


		private static TraceOutput CloneOutput(TraceOutput source)
		{
			// An XML round trip gives a deep copy, so the merged output does not change the loaded
			// trace; it then gets a new GUID to keep it distinct.
			XmlSerializer mySerializer = new XmlSerializer(source.GetType());
			MemoryStream ms = new MemoryStream();
			mySerializer.Serialize(ms, source);
			var pos = ms.Seek(0, SeekOrigin.Begin);
			var output = mySerializer.Deserialize(ms) as TraceOutput;
			ms.Close();
			output.GUID = Guid.NewGuid().ToString();

			return output;
		}


		private static void SaveProfile(string profileCacheFullPath, AnalyzedData data, TraceOutput output)
		{
			var basePath = Path.GetDirectoryName(profileCacheFullPath) ?? string.Empty;
			var baseName = Path.GetFileName(profileCacheFullPath);
			// The folder name is the lowercased file name with the suffix removed, so the saved
			// context sits beside the profile file.
			baseName = baseName?.ToLower().Replace(ResourceStrings.ReadString(1314), "");
			if (baseName == null)
				return;

			string rootPath = Path.Combine(basePath, baseName);

			if (data == null)
				return;
			var profileInfo = TraceProcessorX.GetTpi(rootPath, output);
			output.TraceItems.TraceStartTimeSpecified = true;
			output.TraceItems.TraceStartTime = profileInfo.AbsoluteStartTime;

			// Existing threads are keyed by ID so creation times can be added to them and missing
			// threads added without duplicates.
			var threads = new Dictionary<long, TraceOutputThread>();
			foreach (TraceOutputThread t in output.Threads)
			{
				threads[t.ID] = t;
			}

			if (data.Thread2Info != null)
				foreach (var thread in data.Thread2Info.Keys)
				{
					TraceOutputThread toth = null;
					if (threads.ContainsKey(thread))
					{
						toth = threads[thread];
					}
					else
					{
						toth = new TraceOutputThread()
						{
							ID = thread
						};
						threads[thread] = toth;
					}
					toth.StartTime = data.Thread2Info[thread].CreationTime;
					toth.StartTimeSpecified = true;
				}

			output.Threads = new TraceOutputThread[threads.Count];

			int tc = 0;
			foreach(TraceOutputThread oth in threads.Values)
			{
				output.Threads[tc] = oth;
				tc++;
			}

			UpdateOutputInfo(rootPath, data, output);

			// Only the first target computer and process are read for the CPU-time setting; it
			// stays false unless it is present and explicitly specified.
			var targetProcess = output.Project.TargetComputer[0].TargetProcess[0];
			var advanceInfo = targetProcess.Advanced;
			bool recordCPUTime = false;
			if (advanceInfo.RecordCPUTimes != null)
			{
				if (advanceInfo.RecordCPUTimes.EnabledSpecified)
				{
					recordCPUTime = advanceInfo.RecordCPUTimes.Enabled;
				}
			}

			data.CallTree.SaveTree(profileCacheFullPath, recordCPUTime);
		}

		private static void UpdateOutputInfo(string fileName, AnalyzedData data, TraceOutput output)
		{
			data.CallTree.TraceProfilerInfo.MethodTable.UpdateOutputInfo(fileName, output);
		}
	}
}
