/*
 * Process entry point that hands the command-line arguments to Program.Main.
 */
using System;

namespace Pelreza.RuntimeAnalyzer
{
	static class ProgramLauncher
	{
		/// <summary>
		/// Makes the main thread a single-threaded COM apartment.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Program.Main(args);
		}
	}
}
