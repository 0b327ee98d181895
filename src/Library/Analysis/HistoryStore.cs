/*
 * Keeps a list of previously launched targets with their arguments, working directory, target
 * process details, process count and bitness, persisted as one tab-separated line per entry. Load
 * reads the file when it exists, parsing each line on its own; a line that throws while parsing is
 * dropped, and only the first line for a given path is kept. AddOrUpdate refreshes the entries
 * whose path matches exactly or appends a new one, and Save rewrites the whole file from memory.
 * RecentFilePaths sorts the list newest first in place, which also sets the order Save writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pelreza.RuntimeAnalyzer;

namespace Analysis
{
	internal sealed class HistoryStore
	{
		private string historyFilePath;
		private List<HistoryItem> items = new List<HistoryItem>();

		public HistoryStore()
		{
		}

		private List<HistoryItem> Items
		{
			get
			{
				return items;
			}
			set
			{
				items = value;
			}
		}

		public static HistoryStore Load(string path)
		{
			HistoryStore store = new HistoryStore
			{
				historyFilePath = path
			};
			// A missing file gives an empty store that still remembers the path, so a later Save
			// creates the file.
			if (!File.Exists(path))
			{
				return store;
			}
			store.Items = ReadItems(path);
			return store;
		}

		private static List<HistoryItem> ReadItems(string path)
		{
			Dictionary<string, DateTime> seenPaths = new Dictionary<string, DateTime>();
			List<HistoryItem> result = new List<HistoryItem>();
			StreamReader reader = new StreamReader(path);
			string content = reader.ReadToEnd();
			reader.Close();
			// Splitting on '\n' alone works for both line endings because ParseLine strips a
			// trailing '\r'.
			string[] lines = content.Split('\n');
			foreach (string line in lines)
			{
				try
				{
					// Any exception, such as an unparsable date or a line with fewer than two
					// fields, discards only that line.
					ParseLine(line, seenPaths, result);
				}
				catch
				{
				}
			}
			return result;
		}

		private static void ParseLine(string line, Dictionary<string, DateTime> seenPaths, List<HistoryItem> result)
		{
			// new char[1] holds a single '\0', so trailing NUL characters are removed after the
			// carriage return.
			string trimmed = line.TrimEnd(new char[]
			{
				'\r'
			}).TrimEnd(new char[1]);
			if (trimmed.Trim().Length == 0)
			{
				return;
			}
			// Field order is date, path, args, target process name, target process args, working
			// directory, process count, 32-bit flag, the same order Save writes. Fields beyond the
			// path are optional and keep their defaults when absent.
			string[] fields = trimmed.Split('\t');
			HistoryItem historyItem = new HistoryItem
			{
				LastUsed = DateTime.Parse(fields[0]),
				FilePath = fields[1]
			};
			if (fields.Length >= 3)
			{
				historyItem.Args = fields[2];
			}
			if (fields.Length >= 4)
			{
				historyItem.TargetProcessName = fields[3];
			}
			if (fields.Length >= 5)
			{
				historyItem.TargetProcessArgs = fields[4];
			}
			if (fields.Length >= 6)
			{
				historyItem.WorkingDirectory = fields[5];
			}
			if (fields.Length >= 7)
			{
				// A bad count or flag keeps its default (1 or false) instead of dropping the line.
				try
				{
					historyItem.NumberOfProcesses = int.Parse(fields[6]);
				}
				catch (Exception)
				{
				}
			}
			if (fields.Length >= 8)
			{
				try
				{
					historyItem.Is32BitTargetProcess = bool.Parse(fields[7]);
				}
				catch (Exception)
				{
				}
			}
			// Falls back to the folder of the path with surrounding quotes removed, e.g.
			// "\"C:\\apps\\tool.exe\"" gives "C:\\apps".
			if (string.IsNullOrEmpty(historyItem.WorkingDirectory))
			{
				historyItem.WorkingDirectory = Path.GetDirectoryName(historyItem.FilePath.Trim(new char[]
				{
					'"'
				}));
			}
			// When a path repeats, the first line read wins and later ones are ignored.
			if (!seenPaths.ContainsKey(historyItem.FilePath))
			{
				seenPaths[historyItem.FilePath] = historyItem.LastUsed;
				result.Add(historyItem);
			}
		}

		public void AddOrUpdate(string filePath, string args, string workingDirectory, string targetProcessName, string targetProcessArgs, int numberOfProcesses, bool is32BitTargetProcess)
		{
			FilePathFilter filter = new FilePathFilter();
			filter.TargetPath = filePath;
			// Matching is exact, case-sensitive string equality on the path.
			List<HistoryItem> list = Items.FindAll(filter.MatchesTarget);
			foreach (HistoryItem historyItem in list)
			{
				historyItem.LastUsed = DateTime.Now;
				historyItem.Args = args;
				historyItem.TargetProcessName = targetProcessName;
				historyItem.TargetProcessArgs = targetProcessArgs;
				if (string.IsNullOrEmpty(workingDirectory))
				{
					// The fallback replaces the parameter, so it is computed once and reused for
					// every match; unlike ParseLine, no quotes are stripped.
					workingDirectory = Path.GetDirectoryName(filter.TargetPath);
				}
				historyItem.WorkingDirectory = workingDirectory;
				historyItem.NumberOfProcesses = numberOfProcesses;
				historyItem.Is32BitTargetProcess = is32BitTargetProcess;
			}
			// A new entry takes the working directory as given, even when empty; the fallback
			// above runs only for existing matches.
			if (list.Count <= 0)
			{
				HistoryItem historyItem2 = new HistoryItem
				{
					LastUsed = DateTime.Now,
					FilePath = filter.TargetPath,
					Args = args,
					WorkingDirectory = workingDirectory,
					TargetProcessName = targetProcessName,
					TargetProcessArgs = targetProcessArgs,
					NumberOfProcesses = numberOfProcesses,
					Is32BitTargetProcess = is32BitTargetProcess
				};
				historyItem2.WorkingDirectory = workingDirectory;
				Items.Add(historyItem2);
			}
		}

		public void Save()
		{
			// Overwrites the file, writing entries in the list's current order with the field
			// layout ParseLine reads.
			StreamWriter streamWriter = new StreamWriter(historyFilePath);
			using (List<HistoryItem>.Enumerator enumerator = Items.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					HistoryItem current = enumerator.Current;
					streamWriter.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}", new object[]
					{
						current.LastUsed,
						current.FilePath,
						current.Args,
						current.TargetProcessName,
						current.TargetProcessArgs,
						current.WorkingDirectory,
						current.NumberOfProcesses,
						current.Is32BitTargetProcess
					});
				}
			}
			streamWriter.Close();
		}

		public IEnumerable<string> RecentFilePaths
		{
			get
			{
				if (Items == null)
				{
					return new List<string>();
				}
				// Sorts the stored list in place by LastUsed, newest first.
				Items.Sort((first, second) => -1 * DateTime.Compare(first.LastUsed, second.LastUsed));
				// The query is deferred, so it reflects the list as it stands when enumerated.
				return from item in Items
					select item.FilePath;
			}
		}

		public HistoryItem FindByPath(string path)
		{
			PathMatcher matcher = new PathMatcher();
			matcher.TargetPath = path;
			// Returns the first entry whose path is exactly equal, or null when there is none.
			return Items.Find(matcher.MatchesPath);
		}

		private sealed class PathMatcher
		{
			public string TargetPath;

			internal bool MatchesPath(HistoryItem item)
			{
				return item.FilePath == TargetPath;
			}
		}

		private sealed class FilePathFilter
		{
			public string TargetPath;

			internal bool MatchesTarget(HistoryItem item)
			{
				return item.FilePath == TargetPath;
			}
		}
	}
}
