using System;
using System.IO;
using System.Collections.Generic;
using Pelreza.SpeedTrace.Core;
using System.Management;
using Pelreza.SpeedTrace.View;
using System.DirectoryServices;
using SpeedTrace.Migration.Configuration;


namespace Pelreza.SpeedTrace.Migration
{
	/// <summary>
	/// Provide access to SpeedTrace's application settings like output directory, trace file format etc.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	public class SpeedTraceConfiguration
	{

		/// <summary>
		/// This is the owner window for the directory dialog shown by createDirectory. When it is
		/// null, the dialog has no owner.
		/// </summary>
		private static System.Windows.Forms.Form parent;

		private const string BASE_REGISTRY_PATH = @"SOFTWARE\Classes\Pelreza GmbH\";

		private const string BASE_REGISTRY_PATH_LOCALMACHINE = @"SOFTWARE\Classes\Pelreza GmbH\";

		public SpeedTraceConfiguration()
		{

		}

		/// <summary>
		/// Parent Window 
		/// </summary>
		public static System.Windows.Forms.Form ParentForm
		{
			set
			{
				parent = value;
			}
		}

		/// <summary>
		/// Returns the registry path of the current product name and version in a string.
		/// </summary>
		public static string RegistryPath
		{
			get
			{
				string versionString = VersionInfo.ProductNameAndVersion;
				// Settings are kept per product name and version. A different VersionInfo value
				// reads and writes a separate registry key, so settings do not carry over between
				// versions.
				return BASE_REGISTRY_PATH + versionString;
			}
		}

		/// <summary>
		/// Returns the path where SpeedTrace is installed
		/// 
		/// Registry path: HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\Pelreza GmbH
		/// 			   Name: InstallationPath
		/// </summary>
		public static string AppDir
		{
			get
			{
				string appDir = GetRegistryObjectOfLocalMachine("InstallationPath") as string;


				// Falls back to the entry assembly's folder when the machine-wide entry is missing
				// or does not hold the program files. That fallback has no trailing backslash,
				// unlike the registry path.
				if (string.IsNullOrEmpty(appDir) || !CheckAppDir(appDir))
				{
					string exe = System.Reflection.Assembly.GetEntryAssembly().Location;
					string dir = Path.GetDirectoryName(exe);
					System.Diagnostics.Trace.WriteLine("Error loading registry installation path, defaulting to '" + dir + "'");
					return dir;
				}

				if (!appDir.EndsWith(@"\"))
				{
					appDir += @"\";
				}

				return appDir;
			}
		}

		/// <summary>
		/// Detects wether SpeedTrace is installed properly or not
		/// </summary>
		public static bool IsInstalledVersion
		{
			get
			{
				string appDir = GetRegistryObjectOfLocalMachine("InstallationPath") as string;


				if (string.IsNullOrEmpty(appDir) || !CheckAppDir(appDir))
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Check if the given application directory contains the program files
		/// </summary>
		/// <param name="appDirCheck"></param>
		/// <returns>TRUE if the directory exists and one of the program files is present, FALSE if not</returns>
		private static bool CheckAppDir(string appDirCheck)
		{
			if (!Directory.Exists(appDirCheck))
			{
				return false;
			}

			// Either the main program or one of the runtime executables is enough for the folder
			// to count as an install directory.
			bool hasSt = File.Exists(Path.Combine(appDirCheck, @"SpeedTrace.exe"));

			bool hasStRt = File.Exists(Path.Combine(appDirCheck, @"SpeedTrace.Runtime.exe")) ||
				   File.Exists(Path.Combine(appDirCheck, @"SpeedTrace.Runtime32.exe"));


			return hasSt || hasStRt;
		}


		/// <summary>
		/// Get the file within the best available directory
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns>The best path or NULL if the file does not exist</returns>
		public static String GetBestPath(String fileName)
		{
			try
			{
				String exe = System.Reflection.Assembly.GetEntryAssembly().Location;
				String dir = Path.GetDirectoryName(exe);

				// try to find file in the assembly folder
				String fileInAssemblyDir = Path.Combine(dir, fileName);
				if (File.Exists(fileInAssemblyDir))
				{
					return fileInAssemblyDir;
				}

				// is the assembly located in a subfolder?
				if (dir.ToLower().EndsWith(@"\bin"))
				{
					dir = Directory.GetParent(dir).FullName;
				}

				// try to find file in the "assembly folder under bin"
				String fileInProductRoot = Path.Combine(dir, fileName);
				if (File.Exists(fileInProductRoot))
				{
					return fileInProductRoot;
				}

			}
			catch (Exception)
			{
				// couldn't determine EXE directory
			}
			// Each lookup sits in its own try so that a failure in one location still lets the
			// later locations be checked.
			try
			{
				// try to find file in the current directory
				string fileInProductRoot = Path.Combine(Environment.CurrentDirectory, fileName);
				if (File.Exists(fileInProductRoot))
				{
					return fileInProductRoot;
				}

			}
			catch (Exception)
			{
				// couldn't determine current directory
			}


			try
			{
				// try to find file in the current directory
				string fileInProductRoot = Path.Combine(Environment.CurrentDirectory, fileName);
				if (File.Exists(fileInProductRoot))
				{
					return fileInProductRoot;
				}

			}
			catch (Exception)
			{
				// couldn't determine current directory
			}



			// just try the default install path
			try
			{
				// AppDir never returns null here. It falls back to the entry assembly folder,
				// which was already checked above unless GetEntryAssembly failed.
				String fileInRegDir = Path.Combine(SpeedTraceConfiguration.AppDir, fileName);
				if (File.Exists(fileInRegDir))
				{
					return fileInRegDir;
				}
			}
			catch (Exception)
			{
				// couldn't determine install directory
			}
			// Null means the file was not found in any of the locations checked.
			return null;

		}

		/// <summary>
		/// Returns the sample directory.
		/// </summary>
		public static string SamplesDir
		{
			get
			{
				string samples = Path.Combine(SpeedTraceConfiguration.AppDir, @"Samples");
				if (!samples.EndsWith(@"\"))
				{
					samples += @"\";
				}
				return samples;
			}
		}

		/// <summary>
		/// Gets or sets the current SpeedTrace application data's root directory.
		/// </summary>
		public static string DataRoot
		{
			get
			{
				return GetDataRoot(false);
			}
			set
			{
				SetDataRoot(value, false);
			}
		}

		private static void SetDataRoot(string value, bool allUsers)
		{
			string pname = @"DataRoot";
			if (allUsers)
			{
				pname = @"AllUsersDataRoot";
			}

			string dataRoot = value;
			if (!dataRoot.EndsWith(@"\"))
			{
				dataRoot += @"\";
			}
			SetRegistryString(pname, dataRoot);
		}

		private static string GetDataRoot(bool allUsers)
		{
			string pname = @"DataRoot";
			if (allUsers)
			{
				pname = @"AllUsersDataRoot";
			}

			// An empty or missing entry falls back to the product-and-version folder under
			// LocalApplicationData, or under CommonApplicationData for all users. For example, it
			// might resolve to LocalApplicationData\<ProductNameAndVersion>.
			string dataRoot = GetRegistryString(pname);
			if (dataRoot == String.Empty || dataRoot == null)
			{
				string parent = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				if (allUsers)
				{
					parent = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				}
				string name = VersionInfo.ProductNameAndVersion;
				dataRoot = Path.Combine(parent, name);
			}

			//check if directory really exists
			dataRoot = createDirectory(dataRoot, dataRoot, "data root");
			// This writes the value back on every read, so the registry always holds the last
			// validated path with a trailing backslash.
			SetDataRoot(dataRoot, allUsers);

			if (!dataRoot.EndsWith(@"\"))
			{
				dataRoot += @"\";
			}
			return dataRoot;
		}

		/// <summary>
		/// Indicates if SpeedTrace runs as a 64-bit application.
		/// </summary>
		public static bool Is64Bit
		{
			get
			{
				// ProgramFiles(x86) exists only on 64-bit Windows, so its presence tells us
				// whether the OS is 64-bit, not this process.
				System.String value = System.Environment.GetEnvironmentVariable("ProgramFiles(x86)");

				if (value == null)
				{
					return false;
				}

				try
				{
					long a;

					// A value that parses to 0 counts as 32-bit. A normal path does not parse, so
					// the catch falls through to true.
					a = System.Int64.Parse(value);
					if (a == 0) { return false; }

				}
				catch
				{
					//string could not be parsed to int, but there is an environmentvariable 64 -> x64 win
				}
				return true;
			}
		}

		/// <summary>
		/// Gets or sets the current SpeedTrace output directory. Each time SpeedTrace.com or SpeedTrace.exe record a trace file
		/// the file is written into the output directory.
		/// </summary>
		public static string OutputDir
		{
			get
			{
				// A null result means the value is missing or not a string. An empty string is not
				// null, so it goes straight to createDirectory.
				string outputDir = GetRegistryString("OutputDir");

				if (outputDir == null)
				{
					outputDir = Path.Combine(DataRoot, @"Output");
					SetRegistryString("OutputDir", outputDir);
					OutputDir = outputDir;
				}
				// Data-root\Output is offered in the dialog as the suggested folder when the
				// stored directory cannot be created or written.
				String alternativeOutputDir = Path.Combine(DataRoot, @"Output");
				//check if directory really exists
				outputDir = createDirectory(outputDir, alternativeOutputDir, "output");

				// This persists any folder the user chose in the dialog, with the trailing
				// backslash added by the setter.
				OutputDir = outputDir;

				if (!outputDir.EndsWith(@"\"))
				{
					outputDir += @"\";
				}
				return outputDir;
			}
			set
			{
				string outputDir = value;
				if (!outputDir.EndsWith(@"\"))
				{
					outputDir += @"\";
				}
				SetRegistryString("OutputDir", outputDir);
			}
		}

		/// <summary>
		/// Gets or sets the file format of the SpeedTrace output files. This value is used to generate the 
		/// SpeedTrace output file names. The considered format entries are listed in the following table:
		/// 
		/// Format		Meaning
		/// #p			Process identifier
		/// #n			Index counter (starts with 0)
		/// #d			Current date as CTime#d
		/// #i			Unique process id (Random string)
		/// 
		/// Example: @"SpeedTrace_#p_#d.#n.dal"
		/// 
		/// </summary>
		public static string TraceFileFormat
		{
			get
			{
				string traceFormat = GetRegistryString("TraceFileFormat");

				if (string.IsNullOrEmpty(traceFormat))
				{
					return @"SpeedTrace_#p_#d.dal";
				}

				return traceFormat;
			}
			set
			{
				SetRegistryString("TraceFileFormat", value);
			}
		}

		/// <summary>
		/// Gets or sets the configuration dir.
		/// </summary>
		public static string ConfigDir
		{
			get
			{
				string configDir = GetRegistryString("ConfigDir");

				if (configDir != null)
				{
					if (!configDir.EndsWith(@"\"))
					{
						configDir += @"\";
					}

					return configDir;
				}

				// Unlike OutputDir, the default config folder is created without a write check or
				// dialog. It is returned without a trailing backslash, while a stored value gets
				// one.
				string dir = Path.Combine(DataRoot, @"Config");
				if (!Directory.Exists(dir))
				{
					DirectoryInfo di = Directory.CreateDirectory(dir);
				}

				return dir;
			}
			set
			{
				string confDir = value;
				if (!confDir.EndsWith(@"\"))
				{
					confDir += @"\";
				}
				SetRegistryString("ConfigDir", confDir);
			}
		}
		/// <summary>
		/// Gets wether SpeedTrace is installed or not
		/// </summary>
		public static bool IsSpeedTraceInstalled
		{
			get
			{
				string appDir = AppDir;
				// This reads AppDir a second time. The value is taken from registry or file checks
				// again rather than from the local copy.
				if (!Directory.Exists(AppDir))
				{
					return false;
				}

				string exeSpeedTrace = @"SpeedTrace.exe";

				string pathSpeedTrace = Path.Combine(appDir, exeSpeedTrace);
				if (!File.Exists(pathSpeedTrace))
				{
					return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Gets or sets the configuration dir for all users.
		/// </summary>
		public static string AllUsersConfigDir
		{
			get
			{
				string configDir = GetRegistryString("AllUsersConfigDir");

				if (configDir != null)
				{
					if (!configDir.EndsWith(@"\"))
					{
						configDir += @"\";
					}

					return configDir;
				}

				// Uses the all-users data root under CommonApplicationData. Resolving it may
				// itself show the directory dialog.
				string dir = Path.Combine(GetDataRoot(true), @"Config");
				if (!Directory.Exists(dir))
				{
					DirectoryInfo di = Directory.CreateDirectory(dir);
				}

				return dir;
			}
			set
			{
				string confDir = value;
				if (!confDir.EndsWith(@"\"))
				{
					confDir += @"\";
				}
				SetRegistryString("AllUsersConfigDir", confDir);
			}
		}

		/// <summary>
		/// Gets  the complete file name and path to the project workspace's XML file. The default location
		/// of the workspace is the SpeedTrace.stw file in the project directory.
		/// 
		/// To change the workspace file you might change the value of @see ProjectDir property.
		/// </summary>
		public static string WorkspaceFiles
		{
			get
			{
				string workspaceFile = GetRegistryString("WorkspaceFiles");

				if (workspaceFile == null)
				{
					// This depends on ProjectDir, which may create folders or prompt the user. If
					// SpeedTrace.stw is absent, the .srw name is used whether or not that file
					// exists. The result is stored so later reads skip this lookup.
					workspaceFile = Path.Combine(ProjectDir, @"SpeedTrace.stw");
					if (!File.Exists(workspaceFile))
					{
						workspaceFile = Path.Combine(ProjectDir, @"SpeedTrace.srw");
					}

					SetRegistryString("WorkspaceFiles", workspaceFile);
				}

				return workspaceFile;
			}

			set
			{
				SetRegistryString("WorkspaceFiles", value);
			}
		}

		/// <summary>
		/// Returns the full path of the license file.
		/// </summary>
		public static string LicenseFile
		{
			get
			{
				// Null or empty in the current user's hive falls through to the machine-wide
				// value. A missing machine value becomes "" rather than null.
				string licFile = GetRegistryString("LicenseFile");
				// if LicenseFile entry wasnt found on HKEY_CURRENT_USER search HKEY_LOCAL_MACHINE
				if (!String.IsNullOrEmpty(licFile))
				{
					return licFile;
				}
				try
				{
					object rtn = GetRegistryObjectOfLocalMachine("LicenseFile");
					return rtn == null ? "" : rtn.ToString();
				}
				catch
				{
					// On a machine-registry failure this returns the user value, which is null or
					// empty at this point.
					return licFile;
				}
			}

			set
			{
				if (value == null)
				{
					value = "";
				}
				// The value is written for the current user first. The machine-wide write may
				// fail, for example without administrator rights, and that failure is ignored so
				// the user value is kept.
				SetRegistryString("LicenseFile", value);
				try
				{
					SetRegistryObjectOfLocalMachine("LicenseFile", value);
				}
				catch { }
			}
		}


		/// <summary>
		/// Returns true thread oriented hermione style should be used.
		/// </summary>
		public static bool ShowByThread
		{
			get
			{
				string entry = "ShowByThread";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return true;
				}

				// Convert.ToBoolean on a registry string accepts only "True" or "False", ignoring
				// case. Other strings throw a FormatException, and a DWORD is true whenever it is
				// non-zero.
				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				SpeedTraceConfiguration.SetRegistryObject("ShowByThread", value);
			}
		}


		/// <summary>
		/// Shows if the message box with the recording filter optimization hint should be displayed
		/// </summary>
		public static bool DisplayRecordingFilterOptimizationHint
		{
			get
			{
				string entry = "DisplayRecordingFilterOptimizationHint";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return true;
				}

				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				SpeedTraceConfiguration.SetRegistryObject("DisplayRecordingFilterOptimizationHint", value);
			}
		}
		/// <summary>
		/// Optimization Hint Threshold
		/// Default: 50
		/// </summary>		
		public static decimal DisplayRecordingFilterOptimizationHintThreshold
		{
			get
			{
				string entry = "DisplayRecordingFilterOptimizationHintThreshold";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return 50;
				}

				decimal bRtn = Convert.ToDecimal(rtn);
				return bRtn;
			}
			set
			{
				SpeedTraceConfiguration.SetRegistryObject("DisplayRecordingFilterOptimizationHintThreshold", value);
			}
		}


		/// <summary>
		/// Returns true thread oriented hermione style should be used.
		/// </summary>
		public static bool ShowCallHistoryChartByThread
		{
			get
			{
				string entry = "ShowCallHistoryChartByThread";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return false;
				}

				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				SpeedTraceConfiguration.SetRegistryObject("ShowCallHistoryChartByThread", value);
			}
		}

		/// <summary>
		/// Returns the current simplify filter
		/// </summary>
		public static string SimplifyFilter
		{
			get
			{
				string entry = "SimplifyFilter";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return null;
				}

				string bRtn = Convert.ToString(rtn);
				return bRtn;
			}
			set
			{
				string entry = "SimplifyFilter";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);

			}
		}

		/// <summary>
		/// Returns true if new filters should be applied to loaded trace files.
		/// </summary>
		public static bool ApplyFiltersOnLoad
		{
			get
			{
				String key = "ApplyFiltersOnLoad";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(key);
				if (rtn == null)
				{
					return false;
				}

				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				String key = "ApplyFiltersOnLoad";
				SpeedTraceConfiguration.SetRegistryObject(key, value);
			}
		}

		/// <summary>
		/// Returns true if namespaces should be shown
		/// </summary>
		public static bool ShowNamespaces
		{
			get
			{
				string entry = "ShowNamespaces";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return true;
				}

				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string entry = "ShowNamespaces";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}

		/// <summary>
		/// Returns true if rich text format should be used for function calls.
		/// </summary>
		public static bool UseRichTextFormat
		{
			get
			{
				string entry = "UseRichTextFormat";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return true;
				}

				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string entry = "UseRichTextFormat";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}

		/// <summary>
		/// UseFullRowSelection
		/// </summary>
		public static bool UseFullRowSelection
		{
			get
			{
				string entry = "UseFullRowSelection";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return true;
				}

				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string entry = "UseFullRowSelection";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}

		/// <summary>
		/// Returns true if function signatures should be shown
		/// </summary>
		public static bool ShowFunctionSignatures
		{
			get
			{
				string entry = "ShowFunctionSignatures";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return true;
				}

				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				String key = "ShowFunctionSignatures";
				SpeedTraceConfiguration.SetRegistryObject(key, value);
			}
		}

		/// <summary>
		/// Returns true if module names should be show with full path.
		/// </summary>
		public static bool ShowFullModulePaths
		{
			get
			{
				string entry = "ShowFullModulePaths";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return false;
				}

				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string entry = "ShowFullModulePaths";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}

		/// <summary>
		/// Returns if direct child methods should be marked when analyzing profiles.
		/// </summary>
		public static bool MarkDirectChildrenOnSelect
		{
			get
			{
				string entry = "MarkDirectChildrenOnSelect";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return true;
				}

				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string entry = "MarkDirectChildrenOnSelect";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}

		/// <summary>
		/// Should Profiling hotspot filter be activated by default.
		/// </summary>
		public static bool ProfileActivateHotspotFilter
		{
			get
			{
				string key = "ProfileActivateHotspotFilter";
				object rtn = SpeedTraceConfiguration.GetRegistryObject(key);

				if (rtn == null)
				{
					return false;
				}
				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string key = "ProfileActivateHotspotFilter";
				SpeedTraceConfiguration.SetRegistryObject(key, value);
			}
		}

		/// <summary>
		/// Show filtered ancestors in profile view.
		/// </summary>
		public static bool ProfileShowFilteredAncestors
		{
			get
			{
				string key = "ProfileShowFilteredAncestors";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(key);
				if (rtn == null)
				{
					return true;
				}
				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string key = "ProfileShowFilteredAncestors";
				SpeedTraceConfiguration.SetRegistryObject(key, value);
			}
		}

		/// <summary>
		/// Fix data sorting in profile view tabs.
		/// </summary>
		public static bool ProfileFixDataSortDirection
		{
			get
			{
				string key = "ProfileFixDataSortDirection";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(key);
				if (rtn == null)
				{
					return true;
				}
				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string key = "ProfileFixDataSortDirection";
				SpeedTraceConfiguration.SetRegistryObject(key, value);
			}
		}

		/// <summary>
		/// Should trace agent auto start on SpeedTrace GUI Start
		/// </summary>
		public static bool AutoStartTraceAgent
		{
			get
			{
				string key = "AutoStartTraceAgent";

				// The machine-wide value replaces the user value when it is present. The user value
				// counts when the machine value is missing or its read throws.
				object rtn = SpeedTraceConfiguration.GetRegistryObject(key);

				try
				{
					rtn = GetRegistryObjectOfLocalMachine(key) ?? rtn;
				}
				catch
				{
				}

				if (rtn == null)
				{
					return false;
				}
				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}

			set
			{
				string key = "AutoStartTraceAgent";

				try
				{
					// If the user write throws, the machine write is skipped. Both failures are
					// silently ignored.
					SpeedTraceConfiguration.SetRegistryObject(key, value);
					SpeedTraceConfiguration.SetRegistryObjectOfLocalMachine(key, value);
				}
				catch
				{ }
			}
		}
		/// <summary>
		/// Should Pinvoke For Profiling could shifts.
		/// </summary>
		public static bool ProfileEnableAutoFSLShift
		{
			get
			{
				string key = "ProfileEnableAutoFSLShift";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(key);
				if (rtn == null)
				{
					return false;
				}
				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string key = "ProfileEnableAutoFSLShift";
				SpeedTraceConfiguration.SetRegistryObject(key, value);
			}
		}
		/// <summary>
		///Select the way hermes should be displaayed in profile view.
		///0=Generate Hermes View
		///1=Generate Linear View with all Threads
		///2=Generate Linear Call History Chart 
		///</summary>
		public static int ProfileShowGraphics
		{
			get
			{
				string key = "ProfileShowGraphics";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(key);
				if (rtn == null)
				{
					return 0;
				}
				// The value is not range-checked, so callers get whatever integer is stored.
				int bRtn = Convert.ToInt32(rtn);
				return bRtn;
			}
			set
			{
				string key = "ProfileShowGraphics";
				SpeedTraceConfiguration.SetRegistryObject(key, value);
			}
		}

		/// <summary>
		/// Trace viewer analyzer type. Valid entries are 0 for the "File Content" analyzer view and 1 for the "Process" analyzer view.
		/// </summary>
		public static int TraceAnalyzerType
		{
			get
			{
				string key = "TraceAnalyzerType";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(key);
				if (rtn == null)
				{
					return 0;
				}
				int bRtn = Convert.ToInt32(rtn);
				return bRtn;
			}
			set
			{
				string key = "TraceAnalyzerType";
				SpeedTraceConfiguration.SetRegistryObject(key, value);
			}
		}

		/// <summary>
		/// Should trace entries be grouped
		/// </summary>
		public static bool TraceGroupTraceItems
		{
			get
			{
				string key = "TraceGroupTraceItems";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(key);
				if (rtn == null)
				{
					return true;
				}
				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string key = "TraceGroupTraceItems";
				SpeedTraceConfiguration.SetRegistryObject(key, value);
			}
		}
		/// <summary>
		/// Should trace entries show entry arguments.
		/// </summary>
		public static bool TraceShowFunctionArgumentsReturnValues
		{
			get
			{
				string key = "TraceShowFunctionArgumentsReturnValues";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(key);
				if (rtn == null)
				{
					return true;
				}
				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string key = "TraceShowFunctionArgumentsReturnValues";
				SpeedTraceConfiguration.SetRegistryObject(key, value);
			}
		}
		/// <summary>
		/// Sort filtered entries.
		/// </summary>
		public static bool TraceAllowDataSorting
		{
			get
			{
				string key = "TraceAllowDataSorting";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(key);
				if (rtn == null)
				{
					return false;
				}
				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string key = "TraceAllowDataSorting";
				SpeedTraceConfiguration.SetRegistryObject(key, value);
			}
		}
		/// <summary>
		/// Activate Pinvoke correction in Trace View
		/// </summary>
		public static bool TraceEnableAutoFSLShift
		{
			get
			{
				string key = "TraceEnableAutoFSLShift";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(key);
				if (rtn == null)
				{
					return false;
				}
				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string key = "TraceEnableAutoFSLShift";
				SpeedTraceConfiguration.SetRegistryObject(key, value);
			}
		}
		/// <summary>
		/// Gets the call history interval from the registry.
		/// </summary>
		public static double TraceProcessingCallHistoryThreshold
		{
			get
			{
				string entry = "TraceProcessingCallHistoryThreshold";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return 1;
				}
				double bRtn = Convert.ToDouble(rtn);
				return bRtn;
			}
			set
			{
				string entry = "TraceProcessingCallHistoryThreshold";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}
		/// <summary>
		/// Gets the TSC result filtering threshold from the registry.
		/// </summary>
		public static double TraceProcessingTSCDriftThreshold
		{
			get
			{
				object rtn = SpeedTraceConfiguration.GetRegistryObject("TraceProcessingTSCDriftThreshold");
				if (rtn == null)
				{
					return 0;
				}
				double bRtn = Convert.ToDouble(rtn);
				return bRtn;
			}
			set
			{
				SpeedTraceConfiguration.SetRegistryObject("TraceProcessingTSCDriftThreshold", value);
			}
		}
		/// <summary>
		/// Gets the drift threshold used for the OV review.
		/// </summary>
		/// <value>The drift threshold used for the OV review.</value>
		public static long TraceProcessingOverheadDriftThreshold
		{
			get
			{
				object rtn = SpeedTraceConfiguration.GetRegistryObject("TraceProcessingOverheadDriftThreshold");
				if (rtn == null)
				{
					return 50;
				}
				long bRtn = Convert.ToInt64(rtn);
				return bRtn;
			}
			set
			{
				SpeedTraceConfiguration.SetRegistryObject("TraceProcessingOverheadDriftThreshold", value);
			}
		}
		/// <summary>
		/// Gets a value indicating whether [trace processing caller callee display children flat].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [trace processing caller callee display children flat]; otherwise, <c>false</c>.
		/// </value>
		public static bool TraceProcessingCallerCalleeDisplayChildrenFlat
		{
			get
			{
				string entry = "TraceProcessingCallerCalleeDisplayChildrenFlat";
				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return false;
				}
				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string entry = "TraceProcessingCallerCalleeDisplayChildrenFlat";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}

		public static bool TraceProcessingCallerCalleeDisplayChildrenOfRecursiveCallsFlat
		{
			get
			{
				string entry = "TraceProcessingCallerCalleeDisplayChildrenOfRecursiveCallsFlat";
				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return true;
				}
				bool bRtn = Convert.ToBoolean(rtn);
				return bRtn;
			}
			set
			{
				string entry = "TraceProcessingCallerCalleeDisplayChildrenOfRecursiveCallsFlat";
				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}

		/// <summary>
		/// Default metric used to display duration
		/// </summary>
		public static string DefaultDurationUnit
		{
			get
			{
				string entry = "DefaultDurationUnit";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);

				String result = Convert.ToString(rtn);

				// Convert.ToString(null) gives "", so a missing value falls back to
				// Duration.TICKS.
				if (result == null || result == "")
				{
					return Duration.TICKS;
				}
				return result;
			}
			set
			{
				string entry = "DefaultDurationUnit";
				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}
		/// <summary>
		/// Gets the minimum recording hotspot threshold used by profile and trace processing filters. This value is in the
		/// range from 0.0 to 1.0 and represents a factor of total TSC.
		/// </summary>
		/// <value></value>
		public static double HotspotDefaultThreshold
		{
			get
			{
				string entry = "HotspotDefaultThreshold";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);

				if (rtn == null)
				{
					// This is a float literal widened to double, so the default is not exactly
					// 0.01.
					return 0.01f;
				}


				double bRtn = Convert.ToDouble(rtn);
				return bRtn;
			}

			set
			{
				string entry = "HotspotDefaultThreshold";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}

		/// <summary>
		/// Gets or sets the time divided by thread runtime default threshold.
		/// all functions which do not fall beyond this threshold will be removed from the final trace data
		/// </summary>
		public static double RecordingFilterTimeDivRuntimeThreshold
		{
			get
			{
				string entry = "RecordingFilterTimeDivRuntimeThreshold";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);

				if (rtn == null)
				{
					return 0.1;
				}


				double bRtn = Convert.ToDouble(rtn);
				return bRtn;
			}

			set
			{
				string entry = "RecordingFilterTimeDivRuntimeThreshold";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}
		/// <summary>
		/// Gets or Sets the Recording Filter General PurposeThreshold
		/// all functions which do not fall beyond this threshold in seconds will be removed from the final trace data
		/// </summary>		
		public static double RecordingFilterTimeThresholdSeconds
		{
			get
			{
				string entry = "RecordingFilterTimeThresholdSeconds";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);

				if (rtn == null)
				{
					return 0.000001;
				}


				double bRtn = Convert.ToDouble(rtn);
				return bRtn;
			}

			set
			{
				string entry = "RecordingFilterTimeThresholdSeconds";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}
		/// <summary>
		/// Gets or sets the internal administration buffer size
		/// </summary>
		public static long InternalAdministationBufferSize
		{
			get
			{
				string entry = "InternalAdministationBufferSize";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);

				if (rtn == null)
				{
					// The default is 30 MiB, which is 31,457,280 bytes.
					return 30 * 1024 * 1024;
				}


				long bRtn = Convert.ToInt64(rtn);
				return bRtn;
			}

			set
			{
				string entry = "InternalAdministationBufferSize";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}

		/// <summary>
		/// Gets or Sets the SpeedTrace  Storage Drive Free Space Limit
		/// </summary>
		public static long StorageDriveFreeSpaceLimit
		{
			get
			{
				string entry = "StorageDriveFreeSpaceLimit";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					// This is computed in int: 1 GiB is 1,073,741,824, which still fits below
					// int.MaxValue. A factor of 2 would overflow before the widening to long.
					return 1 * 1024 * 1024 * 1024;
				}


				long bRtn = Convert.ToInt64(rtn);
				return bRtn;
			}

			set
			{
				string entry = "StorageDriveFreeSpaceLimit";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}
		/// <summary>
		/// Gets or sets the recording filter type.
		/// 0	Drop in Multi Agent
		/// 1	Drop In Single Agent
		/// 2	Custom Filter
		/// 3   Fully Automated
		/// Default Setting is 3 (Fully Automated)
		/// </summary>
		public static int RecordingFilterGenerationType
		{
			get
			{
				string entry = "RecordingFilterGenerationType";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return 3;
				}

				return Convert.ToInt32(rtn);
			}

			set
			{
				string entry = "RecordingFilterGenerationType";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}
		/// <summary>
		/// Gets or sets the recording filter type.
		/// 1	Exclusion Filter (Helpful is new functions come into the List)
		/// 0	Inclusion Filter (Helpful when system can be covered with a few rules)
		/// </summary>
		public static int RecordingFilterInclusionExclusionType
		{
			get
			{
				string entry = "RecordingFilterInclusionExclusionType";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return 1;
				}

				return Convert.ToInt32(rtn);
			}

			set
			{
				string entry = "RecordingFilterInclusionExclusionType";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}
		/// <summary>
		/// Gets or sets the recording filter aggregation Level Filter
		/// 0 None
		/// 1 Low
		/// 2 Medium
		/// 3 High
		/// </summary>
		public static int AggregationLevel
		{
			get
			{
				string entry = "AggregationLevel";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return 1;
				}

				return Convert.ToInt32(rtn);
			}

			set
			{
				string entry = "AggregationLevel";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}
		/// <summary>
		/// Gets or Sets the Recording Filter Maximum Number Of Entries
		/// Default 9999
		/// </summary>
		public static int RecordingFilterMaxNumberOfEntries
		{
			get
			{
				string entry = "RecordingFilterMaxNumberOfEntries";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return 9999;
				}
				int bRtn = Convert.ToInt32(rtn);
				return bRtn;
			}

			set
			{
				string entry = "RecordingFilterMaxNumberOfEntries";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}

		/// <summary>
		/// Gets or sets the current SpeedTrace project directory.
		/// </summary>
		public static string ProjectDir
		{
			get
			{
				string projectDir = GetRegistryString("ProjectDir");

				if (projectDir != null)
				{
					if (!projectDir.EndsWith(@"\"))
					{
						projectDir += @"\";
					}
				}
				else
				{
					// The default is <ConfigDir>\Projects. ConfigDir itself may create
					// DataRoot\Config and trigger the data-root dialog first.
					projectDir = Path.Combine(ConfigDir, @"Projects");
				}

				string dir = Path.Combine(ConfigDir, @"Projects");

				//check if directory really exists
				projectDir = createDirectory(projectDir, dir, "project auto detected");
				// Stores the validated path back, adding a trailing backslash.
				ProjectDir = projectDir;

				return projectDir;
			}
			set
			{
				string projectDir = value;
				if (!projectDir.EndsWith(@"\"))
				{
					projectDir += @"\";
				}
				SetRegistryString("ProjectDir", projectDir);
			}
		}

		/// <summary>
		/// Returns the string value of the specified value name in the current user's settings key.
		/// </summary>
		/// <param name="key"></param>
		/// <returns>The string value or NULL if it is missing or no string</returns>
		private static string GetRegistryString(string key)
		{
			return GetRegistryObject(key) as string;
		}

		/// <summary>
		/// Get the value of the specified value name of the "SOFTWARE\Classes\Pelreza GmbH\SpeedTrace\<version>" key in the local machine
		/// </summary>
		/// <param name="key"></param>
		public static object GetRegistryObjectOfLocalMachine(string key)
		{

			string versionString = VersionInfo.ProductNameAndVersion;

			object result = null;

			// Opened read-only. A missing key yields null rather than an exception.
			Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(BASE_REGISTRY_PATH_LOCALMACHINE + versionString, false);

			if (registryKey == null)
			{
				return null;
			}



			// Only string values are returned, and non-string data types yield null here. After
			// expansion, an empty or whitespace-only string is also reported as null.
			string expandableValue = registryKey.GetValue(key) as string;
			if (expandableValue != null)
			{
				expandableValue = ConvertValue(versionString, expandableValue);
				if (expandableValue == null || expandableValue.Trim().Length == 0)
				{
					registryKey.Close();
					return null;
				}
				result = expandableValue;
			}

			registryKey.Close();
			return result;


		}
		/// <summary>
		/// Get the value of the specified value name of the "SOFTWARE\Classes\Pelreza GmbH\SpeedTrace\<version>" key in the current user.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public static object GetRegistryObject(string key)
		{
			string versionString = VersionInfo.ProductNameAndVersion;

			object result = null;

			Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(BASE_REGISTRY_PATH + versionString, false);

			if (registryKey == null)
			{
				return null;
			}

			// Non-string values such as DWORDs are returned as stored. Strings are replaced below
			// by their expanded form.
			result = registryKey.GetValue(key);

			string expandableValue = registryKey.GetValue(key) as string;
			if (expandableValue != null)
			{
				expandableValue = ConvertValue(versionString, expandableValue);
				// A string that is empty or only whitespace after expansion is treated as missing,
				// so callers fall back to their defaults.
				if (expandableValue == null || expandableValue.Trim().Length == 0)
				{
					registryKey.Close();
					return null;
				}
				result = expandableValue;
			}

			registryKey.Close();

			return result;
		}

		/// <summary>
		/// Sets the string value of the specified value name in the current user's settings key.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		private static void SetRegistryString(string key, string value)
		{
			SetRegistryObject(key, value);
		}


		/// <summary>
		/// Set the value of the specified value name of the "SOFTWARE\Classes\Pelreza GmbH\SpeedTrace\<version>" key in the current user.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public static void SetRegistryObject(string key, object value)
		{
			string faversion = VersionInfo.ProductNameAndVersion;
			Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(BASE_REGISTRY_PATH + faversion, true);

			if (registryKey == null)
			{
				// CreateSubKey also creates any missing parent keys, so the first write sets up
				// the whole per-version path.
				registryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(BASE_REGISTRY_PATH + faversion);
			}

			registryKey.SetValue(key, value);
			registryKey.Close();
		}

		/// <summary>
		/// Set the value of the specified value name of the  "SOFTWARE\Classes\Pelreza GmbH\SpeedTrace\<version>" key in the local machine.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public static void SetRegistryObjectOfLocalMachine(string key, object value)
		{
			string faversion = VersionInfo.ProductNameAndVersion;
			Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(BASE_REGISTRY_PATH_LOCALMACHINE + faversion, true);

			if (registryKey == null)
			{
				// Writing under LocalMachine usually needs administrator rights. Callers wrap this
				// method in try/catch.
				registryKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(BASE_REGISTRY_PATH_LOCALMACHINE + faversion);
			}

			registryKey.SetValue(key, value);
			registryKey.Close();
		}

		/// <summary>
		/// Converts an expandable registry value.
		/// </summary>
		/// <param name="appName"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		private static string ConvertValue(string appName, string value)
		{
			if (value != null)
			{
				// The placeholder is replaced before environment expansion. For example,
				// "%ApplicationHandlingsNamen%\Out" becomes "<ProductNameAndVersion>\Out".
				value = value.Replace("%ApplicationHandlingsNamen%", appName);
			}
			if (value != null)
			{
				// Expands %VAR% references such as %APPDATA%. Unknown variables are left as they
				// are.
				value = Environment.ExpandEnvironmentVariables(value);
			}

			return value;
		}

		/// <summary>
		/// Loops until the directory exists and passes the write check. On any failure it shows a
		/// dialog seeded with defaultName and retries with whatever directory the user picks. There
		/// is no exit other than success, so the call blocks until a usable directory is chosen.
		/// </summary>
		public static string createDirectory(String dirName, String defaultName, String directory)
		{

			while (true)
			{
				try
				{
					if (!Directory.Exists(dirName))
					{
						DirectoryInfo di = Directory.CreateDirectory(dirName);
					}

					// Existence alone is not enough. A folder that cannot be written is treated
					// the same as one that could not be created and leads to the dialog.
					if (!DirectoryPermissionInfo.IsDirectoryWritable(dirName))
					{
						throw
							new Exception(@"The User is not able to write to the directory!");
					}

					break;
				}
				catch (Exception e)
				{
					// The dialog gets the failed path and the exception message so the user can
					// see why the directory was rejected. directory is only a label such as
					// "output" or "data root".
					FormCreateDirectory c = new FormCreateDirectory();
					c.Directory = defaultName;
					c.setDirectory(directory);
					c.setFalseDirectory(dirName);
					c.setErrorMessage(e.Message);
					System.Windows.Forms.DialogResult dr = c.ShowDialog(parent);

					// The chosen directory is taken whatever the dialog result was. A cancelled
					// dialog leads to another attempt with the dialog's current Directory value.
					dirName = c.Directory;
					continue;
				}
			}
			return dirName;
		}
		/// <summary>
		/// Default metric used to display durations
		/// </summary>
		public static String DefaultClockWallTime
		{
			get
			{
				string entry = "DefaultClockWallTime";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);

				String result = Convert.ToString(rtn);

				if (result == null || result == "")
				{
					return ClockWallTimeType.MILLI_SECOND;
				}
				return result;
			}
			set
			{
				string entry = "DefaultClockWallTime";
				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}

		/// <summary>
		/// Does the current trace processing/analyszing sketch isDisplayProcessorOverhead
		/// </summary>
		public static bool TraceProcessionEnableProfilerOverheadValidation
		{
			get
			{
				string entry = "TraceProcessionEnableProfilerOverheadValidation";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return false;
				}
				return Convert.ToBoolean(rtn);
			}

			set
			{
				string entry = "TraceProcessionEnableProfilerOverheadValidation";
				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}
		/// <summary>
		/// defines the timerprecision to calculate with last analyis was 10
		/// </summary>

		public static int TraceProcessionClockTimeEventCIV
		{
			get
			{
				string entry = "TraceProcessionClockTimeEventCIV";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return 10;
				}
				return Convert.ToInt32(rtn);
			}

			set
			{
				string entry = "TraceProcessionClockTimeEventCIV";
				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}
		/// <summary>
		/// Gets or sets the trace processing clock time noise filter threshold.
		/// </summary>
		/// <value>The trace processing clock time noise filter threshold.</value>
		public static int TraceProcessingClockTimeNoiseFilterThreshold
		{
			get
			{
				string entry = "TraceProcessingClockTimeNoiseFilterThreshold";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return 0;
				}
				return Convert.ToInt32(rtn);
			}

			set
			{
				string entry = "TraceProcessingClockTimeNoiseFilterThreshold";
				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}
		/// <summary>
		/// Gets or sets the trace processing clock time type.
		/// </summary>
		/// <value>The trace processing clock time type.</value>
		public static string TraceProcessionClockTimeType
		{
			get
			{
				string entry = "TraceProcessionClockTimeType";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return ClockWallTimeType.CLOCKWALLTIMETYPE_SEC;
				}
				return Convert.ToString(rtn);
			}

			set
			{
				string entry = "TraceProcessionClockTimeType";
				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}
		/// <summary>
		/// Gets or sets the TraceProcessionCPUCIV
		/// </summary>
		/// <value>The trace processing TraceProcessingCPUCIV.</value>
		public static double TraceProcessingCPUCIV
		{
			get
			{
				string entry = "TraceProcessingCPUCIV";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return 1;
				}
				double drtn = Convert.ToDouble(rtn);
				return drtn;
			}

			set
			{
				string entry = "TraceProcessingCPUCIV";
				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}

		/// <summary>
		/// Colors of SpeedTrace pie charts.
		/// </summary>
		/// <value>List of colors comma seperated. Colors are in network byte order, ARGB. E.g Red = 0xFFFF0000, Green = 0xFF00FF00</value>
		public static string PieChartColors
		{
			get
			{
				string entry = "PieChartColors";

				object rtn = SpeedTraceConfiguration.GetRegistryObject(entry);
				if (rtn == null)
				{
					return null;
				}

				string bRtn = Convert.ToString(rtn);
				return bRtn;
			}
			set
			{
				string entry = "PieChartColors";

				SpeedTraceConfiguration.SetRegistryObject(entry, value);
			}
		}
	}
}
