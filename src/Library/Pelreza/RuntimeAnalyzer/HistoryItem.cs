/*
 * Holds one launch-history entry: when it was last used, the target path, command-line arguments,
 * working directory, a target process name and its arguments, a process count and a 32-bit flag.
 */
using System;

namespace Pelreza.RuntimeAnalyzer
{
	public class HistoryItem
	{
		public DateTime LastUsed;

		public string FilePath;

		private string args;

		private string targetProcessName;

		private string targetProcessArgs;

		private string workingDirectory;

		private bool is32BitTargetProcess;

		/// <summary>
		/// Starts at 1, which an entry keeps when its saved line has no valid count field.
		/// </summary>
		private int numberOfProcesses = 1;

		public HistoryItem()
		{
		}

		public string Args
		{
			get
			{
				return args;
			}
			set
			{
				args = value;
			}
		}

		public string TargetProcessName
		{
			get
			{
				return targetProcessName;
			}
			set
			{
				targetProcessName = value;
			}
		}

		public string TargetProcessArgs
		{
			get
			{
				return targetProcessArgs;
			}
			set
			{
				targetProcessArgs = value;
			}
		}

		public string WorkingDirectory
		{
			get
			{
				return workingDirectory;
			}
			set
			{
				workingDirectory = value;
			}
		}

		public int NumberOfProcesses
		{
			get
			{
				return numberOfProcesses;
			}
			internal set
			{
				numberOfProcesses = value;
			}
		}

		public bool Is32BitTargetProcess
		{
			get
			{
				return is32BitTargetProcess;
			}
			internal set
			{
				is32BitTargetProcess = value;
			}
		}
	}
}
