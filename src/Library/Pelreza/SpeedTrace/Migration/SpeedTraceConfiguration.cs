using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SpeedTrace.Migration.Configuration;

namespace Pelreza.SpeedTrace.Migration
{   

    /// <summary>
    /// Static accessors for per-user settings under HKEY_CURRENT_USER and machine-wide settings
    /// under HKEY_LOCAL_MACHINE. Both live in the subkey formed from Constants.RegistryStart and
    /// the product name and version. Getters return a built-in default when a value is absent.
    /// Several folder getters also create the folder and write the chosen path back.
    /// </summary>
    public class SpeedTraceConfiguration
    {
        public SpeedTraceConfiguration()
        {
        }

        static Form form;
        /// <summary>
        /// Owner window for the modal dialog shown by createDirectory. It is only stored here and
        /// is passed to ShowDialog as set.
        /// </summary>
        public static Form ParentForm
        {
            set
            {
                form = value;
            }
        }

        /// <summary>
        /// Registry path in \HKEY_CURRENT_USER\SOFTWARE
        /// </summary>
        public static string RegistryPath
        {
            get
            {
                // Built on each read, so each product name and version keeps its own settings
                // subkey.
                string productNameAndVersion = VersionInfo.ProductNameAndVersion;
                return Constants.RegistryStart + productNameAndVersion;
            }
        }

        /// <summary>
        /// Return the directory where SpeedTrace App is installed
        /// </summary>
        public static string AppDir
        {
            get
            {
                string valueInRegistry;
                // The machine value is used only if it is non-blank and IsValidInstalledDirectory
                // accepts it. Otherwise the entry assembly's folder is used.
                if (string.IsNullOrEmpty(valueInRegistry = GetRegistryObjectOfLocalMachine(Constants.INSTALL_PATH) as String) || !IsValidInstalledDirectory(valueInRegistry))
                {
                    string entryLoc = Assembly.GetEntryAssembly().Location;
                    string ret = Path.GetDirectoryName(entryLoc);
                    Trace.WriteLine(string.Format("AppDir = '{0}'", ret));
                    // This fallback has no trailing separator, unlike the registry branch below.
                    return ret;
                }

                string ret2 = valueInRegistry.ToString();
                if (ret2.EndsWith("\\") == false)
                    ret2 += "\\";
                return ret2;
            }
        }

        public static string RTAConfigDir
        {
            get
            {
                // Fixed per-user folder under local application data, independent of the product
                // version. It is not created here.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Elbebex\\RTAProfiler");
            }

        }

        public static string RTAProfilerOverheads
        {
            get
            {
                // Returns an empty string, not null, when the folder or file is missing. Read
                // errors propagate.
                if (Directory.Exists(RTAConfigDir) == false)
                    return String.Empty;
                string path = Path.Combine(RTAConfigDir, "ProfilerOverheads.xml");
                if (File.Exists(path) == false)
                    return String.Empty;

                return File.ReadAllText(path);
            }
        }

        public static string RTAAppDir
        {
            get
            {
                var dir = "ElbebexRTAProfiler";
                // Reads the install path from the profiler's own subkey, not the product subkey,
                // and applies no folder validation.
                string valueInRegistry = GetRegistryObjectOfLocalMachine(Constants.INSTALL_PATH, dir) as String;
                Trace.WriteLine(valueInRegistry);
                if (string.IsNullOrEmpty(valueInRegistry))
                {
                    string entryLoc = Assembly.GetEntryAssembly().Location;
                    string ret = Path.GetDirectoryName(entryLoc);
                    // Sibling of the entry assembly's folder. For example, an exe in
                    // C:\Tools\SpeedTrace gives C:\Tools\ElbebexRTAProfiler.
                    string ret2 = Path.Combine(Path.GetDirectoryName(ret), dir);
                    Trace.WriteLine(string.Format("RTAAppDir = '{0}'", ret2));
                    return ret2;
                }

                string ret1 = valueInRegistry.ToString();
                if (ret1.EndsWith("\\") == false)
                    ret1 += "\\";
                return ret1;
            }
        }

        /// <summary>
        /// Check whether SpeedTrace is really running from an install directory
        /// </summary>
        public static bool IsInstalledVersion
        {
            get
            {
                string valueInRegistry;
                // Uses the same test as AppDir, so this is true exactly when AppDir comes from the
                // registry.
                if (string.IsNullOrEmpty(valueInRegistry = GetRegistryObjectOfLocalMachine(Constants.INSTALL_PATH) as String) || !IsValidInstalledDirectory(valueInRegistry))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// True when dir exists and holds either the configuration exe or one of the two license
        /// marker files.
        /// </summary>
        static bool IsValidInstalledDirectory(string dir)
        {
            if (Directory.Exists(dir) == false)
            {
                return false;
            }

            bool hasImprovisePath = File.Exists(Path.Combine(dir, "SpeedTrace.Migration.Configuration.exe"));
            bool hasNoBusiness = File.Exists(Path.Combine(dir, "SpeedTrace.license")) ||
                File.Exists(Path.Combine(dir, "SpeedTrace.no_license"));

            // All three File.Exists calls have already run, so the non-short-circuit | gives the
            // same result as ||.
            return hasImprovisePath | hasNoBusiness;
        }

        /// <summary>Markers of a target program's kind, looked for in its (lower-case) path.</summary>
        public const string ProgramIdentifier_Java = "java";
        public const string ProgramIdentifier_CSharp = "csc";
        public const string ProgramIdentifier_Exe = ".exe";

        /// <summary>The file name (lower case) of the default workspace that WorkspaceFiles falls back to.</summary>
        public static string DefaultWorkspaceName
        {
            get { return "imworkspace.workspace"; }
        }

        /// <summary>
        /// Returns the first existing fileName found in this order: the entry assembly's folder,
        /// its parent when that folder ends in \bin, the current directory, then AppDir. Returns
        /// null if none matches. Each step swallows its exceptions, so a failure moves on to the
        /// next location.
        /// </summary>
        public static string GetBestPath(string fileName)
        {
            string filePath = null;
            try
            {
                filePath = Assembly.GetEntryAssembly().Location;
                string dir = Path.GetDirectoryName(filePath);
                string path = Path.Combine(dir, fileName);
                if (File.Exists(path))
                    return path;

                // ToLower lets "\Bin" match too. For example, C:\proj\Bin becomes C:\proj. Without
                // a match, path1 equals path and is checked again.
                if (dir.ToLower().EndsWith("\\bin"))
                {
                    dir = Directory.GetParent(dir).FullName;
                }
                string path1 = Path.Combine(dir, fileName);
                if (File.Exists(path1))
                    return path1;
            }
            catch (Exception)
            {
            }

            try
            {
                string path = Path.Combine(Environment.CurrentDirectory, fileName);
                if (File.Exists(path))
                    return path;
            }
            catch (Exception)
            {
            }

            try
            {
                string path = Path.Combine(Environment.CurrentDirectory, fileName);
                if (File.Exists(path))
                    return path;
            }
            catch (Exception)
            {
            }


            try
            {
                string path =  Path.Combine(AppDir, fileName);
                if (File.Exists(path))
                    return path;
            }
            catch(Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the directory where the build-in examples are installed
        /// </summary>
        public static string SamplesDir
        {
            get
            {
                // Path.Combine works whether or not AppDir ends with a separator. The result
                // always ends with one.
                string r = Path.Combine(AppDir, "Samples");
                if (r.EndsWith("\\") == false)
                    r += "\\";
                return r;
            }
        }

        /// <summary>
        /// Returns the user application data directory for SpeedTrace. The value of this property 
        /// is usually "userprofile\Local Settings\Application Data\SpeedTrace App Name
        /// </summary>
        public static string DataRoot
        {
            // Reading has side effects: it can create the folder, show a dialog and write the
            // registry.
            get { return DataRootOf(false); }
            set { SetDataRoot(value, false); }
        }

        /// <summary>
        /// value must not be null, since EndsWith on null throws NullReferenceException.
        /// </summary>
        static void SetDataRoot(string value, bool all_users)
        {
            string valueName = Constants.DATA_ROOT_;
            // Only the key name differs. Both names are written under the current user's subkey,
            // because SetRegistryString writes only to HKEY_CURRENT_USER.
            if (all_users)
            {
                valueName = Constants.DATA_ROOT_ALLUSERS_;
            }
            string _value = value;
            if (_value.EndsWith("\\") == false)
                _value += "\\";
            SetRegistryString(valueName, _value);
        }

        static string DataRootOf(bool all_users)
        {
            string valueName = Constants.DATA_ROOT_;
            if (all_users)
            {
                valueName = Constants.DATA_ROOT_ALLUSERS_;
            }
            string result;
            // A missing or blank value falls back to local application data, or to common
            // application data for all users, plus the product name and version. This fallback is
            // not created until createDirectory runs.
            if ((result = GetString(valueName)) == "" || result == null)
            {
                string p = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (all_users)
                {
                    p = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                }
                string productNameAndVersion = VersionInfo.ProductNameAndVersion;
                result = Path.Combine(p, productNameAndVersion);
            }
            // May replace result with a folder the user picks in the dialog. The same path serves
            // as the proposed default, so the dialog offers it again on failure.
            result = createDirectory(result, result, "Data");
            // Writes the possibly changed path back on every read so that later reads go straight
            // to it. The stored form always ends with a separator.
            SetDataRoot(result, all_users);
            if (result.EndsWith("\\") == false)
                result += "\\";
            return result;
        }

        /// <summary>
        /// Returns true if SpeedTrace is running on a 64-bit operating system
        /// </summary>
        public static bool Is64Bit
        {
            get
            {
                string PROCESSOR_ARCHITEW6432_ = System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");
                if (PROCESSOR_ARCHITEW6432_ != null)
                {
                    try
                    {
                        // Only a value that parses as zero gives false. Non-numeric text throws,
                        // and the catch returns true.
                        if (long.Parse(PROCESSOR_ARCHITEW6432_) == 0L)
                        {
                            return false;
                        }
                        return true;
                    }
                    catch
                    {
                        return true;
                    }
                }
                // The variable is absent, so the result follows the pointer size of this process.
                return IntPtr.Size == 8;
            }
        }

        /// <summary>
        /// Returns (or sets) the default output directory for SpeedTrace where all input datadatabases, handbooks,
        /// resource files, logs etc are stored.
        /// </summary>
		public static string OutputDir
		{
			get
			{
				string _value;
				// A missing or blank stored value is replaced by DataRoot\data and persisted
				// before createDirectory runs.
				if ((_value = GetString(Constants.OutputDir_)) == null)
				{
					_value = Path.Combine(DataRoot, "data");
					SetRegistryString(Constants.OutputDir_, _value);
					OutputDir = _value;
				}
				// Create directory if it doesn't already exist
                _value = createDirectory(_value, Path.Combine(DataRoot, "data"), "Output Directory");
				// Writes back through the setter so the registry holds the separator-ended form
				// even if the user chose a new folder.
				OutputDir = _value;
				if (_value.EndsWith("\\") == false)
					_value += "\\";
				return _value;
			}
			set
			{
				string _value = value;
				if (_value.EndsWith("\\") == false)
					_value += "\\";
				SetRegistryString(Constants.OutputDir_, _value);
			}
		}

		/// <summary>
        /// Returns or sets the formatting used to generate the output trace file for an analysis
        /// </summary>
		public static string TraceFileFormat
		{
			get
			{
				string _value;
				// A blank or missing value falls back to the FTRACE format constant, which is not
				// written back.
				if (string.IsNullOrEmpty(_value = GetString(Constants.TRACE_FILE_FORMAT)))
				{
					return Constants.TRACE_FILE_FORMAT_FTRACE;
				}
				return _value;
			}
			set
			{
				SetRegistryString(Constants.TRACE_FILE_FORMAT, value);
			}
		}

		/// <summary>
        /// Returns the directory where all configuration files are stored.
        /// </summary>
		public static string ConfigDir
		{
			get
			{
				string _value;
				// A stored path is returned with a trailing separator and is neither checked nor
				// created.
				if ((_value = GetString(Constants.ConfigDir_)) != null)
				{
					if (_value.EndsWith("\\") == false)
						_value += "\\";
					return _value;
				}
				// The default has no trailing separator and is not stored. Creation errors here
				// propagate without a dialog.
				string configDir = Path.Combine(DataRoot, "config");
				if (!Directory.Exists(configDir))
				{
					DirectoryInfo dirInfo = Directory.CreateDirectory(configDir);
				}
				return configDir;
			}
			set
			{
				string _value = value;
				if (_value.EndsWith("\\") == false)
					_value += "\\";
				SetRegistryString(Constants.ConfigDir_, _value);
			}
		}

        /// <summary>
        /// Returns whether SpeedTrace is installed (as opposed to just running from the build area)
        /// </summary>
        public static bool IsSpeedTraceInstalled
        {
            get
            {
                // Checks a different file name than IsValidInstalledDirectory does, so this can
                // disagree with IsInstalledVersion. AppDir is evaluated twice, and each evaluation
                // reads the registry.
                string path = AppDir;
                if (!Directory.Exists(AppDir))
                {
                    return false;
                }
                string exeName = "Pelreza.SpeedTrace.Migration.Configuration.exe";
                string exePath = Path.Combine(path, exeName);
                if (!File.Exists(exePath))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Returns the configuration directory used by all users.
        /// </summary>
		public static string AllUsersConfigDir
		{
			get
			{
				string _value;
				if ((_value = GetString(Constants.ConfigDir_ALLUSERS_)) != null)
				{
					if (_value.EndsWith("\\") == false)
						_value += "\\";
					return _value;
				}
				// DataRootOf(true) reads its key from the current user's subkey and defaults to
				// common application data.
				string path = Path.Combine(DataRootOf(true), "config");
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
				return path;
			}
			set
			{
				string _value = value;
				if (_value.EndsWith("\\") == false)
					_value += "\\";
				SetRegistryString(Constants.ConfigDir_ALLUSERS_, _value);
			}
		}

		/// <summary>
        /// Retruns (or sets) the path to the SpeedTrace.workspace file which holds the selected items in the most 
        /// recent project.
        /// </summary>
		public static string WorkspaceFiles
		{
			get
			{
				string _value;
				// If nothing is stored, SpeedTrace.workspace is used when it exists in ProjectDir.
				// Otherwise imWorkspace.workspace is used whether or not it exists. The choice is
				// stored, so later reads return it even after the other file appears. Reading
				// ProjectDir can create folders or show a dialog.
				if ((_value = GetString(Constants.SAVE_WORKSPACE_)) == null)
				{
					_value = Path.Combine(ProjectDir, "SpeedTrace.workspace");
					if (!File.Exists(_value))
					{
						_value = Path.Combine(ProjectDir, "imWorkspace.workspace");
					}
					SetRegistryString(Constants.SAVE_WORKSPACE_, _value);
				}
				return _value;
			}
			set
			{
				SetRegistryString(Constants.SAVE_WORKSPACE_, value);
			}
		}

		/// <summary>
        /// Returns (or sets) the license file used by SpeedTrace.
        /// </summary>
        public static string LicenseFile
        {
            get
            {
                // The user value takes precedence, and the machine value is read only when the
                // user value is missing or blank.
                string retValue = GetString(Constants.LICENSE_);
                if (!string.IsNullOrEmpty(retValue))
                {
                    return retValue;
                }

                try
                {
                    var OBJ = GetRegistryObjectOfLocalMachine(Constants.LICENSE_);
                    if (OBJ == null)
                    {
                        // A missing machine key or value gives an empty string, not null.
                        return "";
                    }
                    return OBJ.ToString();
                }
                catch (Exception)
                {
                    // retValue is null or empty at this point.
                    return retValue;
                }
            }

            set
            {
                // RegistryKey.SetValue throws on null, so null is stored as an empty string.
                if (value == null) value = "";
                SetRegistryString(Constants.LICENSE_, value);
                try
                {
                    // The machine copy needs write access to HKEY_LOCAL_MACHINE. When that fails,
                    // the user value is the only copy.
                    SetRegistryObjectOfLocalMachine(Constants.LICENSE_, value);
                }
                catch (Exception)
                {
                    // just fail if we are not an administrator
                }
            }

        }

		/// <summary>
        /// Returns/sets whether the call chart tab shows call graph by thread.
        /// </summary>
		public static bool ShowByThread
		{
			get
			{
				// Bools written by the setter are stored as the strings "True" or "False", which
				// Convert.ToBoolean parses. A REG_DWORD value arrives as an int, and any non-zero
				// value is true. Other text, such as "1", throws FormatException. The same rule
				// holds for every bool getter below.
				object registryObject = GetRegistryObject(Constants.SHOW_BY_THREAD_CALL_HISTORY_CHART);
				if (registryObject == null)
				{
					return true;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.SHOW_BY_THREAD_CALL_HISTORY_CHART, value);
			}
		}

		/// <summary>
        /// Returns whether to suggest a filter optimization when you add a filter into a recording filter
        /// </summary>
		public static bool DisplayRecordingFilterOptimizationHint
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.SHOW_RECORDING_FILTER_OPTIMIZATION_HINT);
				if (registryObject == null)
				{
					return true;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.SHOW_RECORDING_FILTER_OPTIMIZATION_HINT, value);
			}
		}

		/// <summary>
        /// Returns the threshold used when displaying the filter optimization hint
        /// </summary>
		public static decimal DisplayRecordingFilterOptimizationHintThreshold
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.OPTIMIZATION_HINT_THRESHOLD);
				if (registryObject == null)
				{
					return new decimal(50);
				}
				// The decimal was stored as text through ToString and is parsed back here. Both
				// steps use the current culture, so the value round-trips only while that culture
				// stays the same. The double and long getters below behave the same way.
				return Convert.ToDecimal(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.OPTIMIZATION_HINT_THRESHOLD, value);
			}
		}

		/// <summary>
        /// Returns/sets whether the call history tab shows call graph by thread.
        /// </summary>
		public static bool ShowCallHistoryChartByThread
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.CALL_CHART_BY_THREAD);
				if (registryObject == null)
				{
					return false;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.CALL_CHART_BY_THREAD, value);
			}
		}

		/// <summary>
        /// Returns the regular expresion filter used in the Simple Mode filter UI.
        /// </summary>
		public static string SimplifyFilter
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.SIMPLIFY_FILTER_);
				if (registryObject == null)
				{
					return null;
				}
				return Convert.ToString(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.SIMPLIFY_FILTER_, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether SpeedTrace automatically
        /// applies the filter to the data when loading a database.
        /// </summary>
		public static bool ApplyFiltersOnLoad
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.APPLY_FILTERS_ON_LOAD);
				if (registryObject == null)
				{
					return false;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.APPLY_FILTERS_ON_LOAD, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether SpeedTrace shows namespaces
        /// (in C++ applications) for function nodes.
        /// </summary>
		public static bool ShowNamespaces
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.SHOW_FUNCTION_NAMESPACE);
				if (registryObject == null)
				{
					return true;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.SHOW_FUNCTION_NAMESPACE, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether SpeedTrace shows the text of statistics 
        /// nodes in a rich text preferance when adding hotspot leaf and detail nodes to the statistics tree.
        /// </summary>
		public static bool UseRichTextFormat
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.USE_RICHTEXT);
				if (registryObject == null)
				{
					return true;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.USE_RICHTEXT, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether SpeedTrace call/call back/call history tree controls uses full row selection
        /// </summary>
		public static bool UseFullRowSelection
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.FULL_ROW_SELECTION);
				if (registryObject == null)
				{
					return true;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.FULL_ROW_SELECTION, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether SpeedTrace shows function signatures.
        /// </summary>
        public static bool ShowFunctionSignatures
        {
            get
            {
                object registryObject = GetRegistryObject(Constants.SHOW_FUNCTION_SIGNATURE);
                if (registryObject == null)
                {
                    return true;
                }
                return Convert.ToBoolean(registryObject);
            }
            set
            {
                SetRegistryObject(Constants.SHOW_FUNCTION_SIGNATURE, value);
            }
        }

		/// <summary>
        /// Returns or sets the configuration value indicating whether "module;" should be prepended 
        /// the complete path to the module that a function was instrumnted in.
        /// </summary>
		public static bool ShowFullModulePaths
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.SHOW_FULL_MODULE_PATH);
				if (registryObject == null)
				{
					return false;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.SHOW_FULL_MODULE_PATH, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether SpeedTrace marks all the direct children
        /// (as ! in the immediate tag) of any selected node.
        /// </summary>
		public static bool MarkDirectChildrenOnSelect
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.IMMEDIATE_EXPAND_ON_SELECT);
				if (registryObject == null)
				{
					return true;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.IMMEDIATE_EXPAND_ON_SELECT, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether to automatically apply an
        /// hotspot filter to profile data.
        /// </summary>
		public static bool ProfileActivateHotspotFilter
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.PROF_HOTSPOT_FILTER);
				if (registryObject == null)
				{
					return false;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.PROF_HOTSPOT_FILTER, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether ancestor of found node should be shown.
        /// </summary>
		public static bool ProfileShowFilteredAncestors
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.PROF_SHOW_FILTERED_ANCESTORS);
				if (registryObject == null)
				{
					return true;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.PROF_SHOW_FILTERED_ANCESTORS, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether to use auto sorting code that tries
        /// to sort on total and average but if a descendant's value is larger than the parent's values
        /// then sorts instead on self and average.
        /// </summary>
		public static bool ProfileFixDataSortDirection
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.PROFILE_AUTO_CHOOSE_SORT_DIRECTTION);
				if (registryObject == null)
				{
					return true;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.PROFILE_AUTO_CHOOSE_SORT_DIRECTTION, value);
			}
		}

		/// <summary>
		/// Returns or sets the configuration value indicating whether manually starting a trace/profile by clicking "Start Recording"
		/// or "Start profiling" will automatically start the TraceAgent.exe when the trace/profile begins. This doesn't have any effect
		/// when a data analysis is being run against a trace on disk.
		/// </summary>
		public static bool AutoStartTraceAgent
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.AUTO_START_TRACE_AGENT);
				// The user value is read first but is replaced by the machine value whenever the
				// machine read returns a value. The user value counts when that value is absent or the read throws.
				try
				{
					object machineObject = GetRegistryObjectOfLocalMachine(Constants.AUTO_START_TRACE_AGENT);
					if (machineObject != null)
						registryObject = machineObject;
				}
				catch {
					
				}
				if (registryObject == null)
				{
					return false;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				try
				{
					// If the user write throws, the machine write is skipped. If only the machine
					// write fails, the user value alone is updated. Both failures are swallowed.
					SetRegistryObject(Constants.AUTO_START_TRACE_AGENT, value);
					SetRegistryObjectOfLocalMachine(Constants.AUTO_START_TRACE_AGENT, value);
				}
				catch { ;  }
			}
		}

		/// <summary>
        /// Returns or sets
        /// </summary>
		public static bool ProfileEnableAutoFSLShift
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.PROFILE_AUTO_FILTERED_SELF_LEAVE_SHIIFT);
				if (registryObject == null)
				{
					return false;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.PROFILE_AUTO_FILTERED_SELF_LEAVE_SHIIFT, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating when analyze results and whether to use the call
        /// graph of hotspot to adjust istogram view display, useful for Demo.
        /// </summary>
		public static int ProfileShowGraphics
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.PROFILE_SHOW_GRAPHICS);
				if (registryObject == null)
				{
					return 0;
				}
				return Convert.ToInt32(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.PROFILE_SHOW_GRAPHICS, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating when analyze results and whether to use the call
        /// analyzer window which is running by default, useful for Demo.
        /// </summary>
		public static int TraceAnalyzerType
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.TRACE_ANALYZER_TYPE);
				if (registryObject == null)
				{
					return 1;
				}
				return Convert.ToInt32(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.TRACE_ANALYZER_TYPE, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether trace mode displays caller/callee tree by thread
        /// </summary>
		public static bool TraceGroupTraceItems
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.GROUP_TRACE_ITEMS);
				if (registryObject == null)
				{
					return true;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.GROUP_TRACE_ITEMS, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether the function arguments and return values 
        /// should be displayed in the call history tree (trace mode only)
        /// </summary>
		public static bool TraceShowFunctionArgumentsReturnValues
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.SHOW_FUNCTION_ARGUMENTS);
				if (registryObject == null)
				{
					return true;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.SHOW_FUNCTION_ARGUMENTS, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether data sorting is allowed in call history tree (profile mode only).
        /// </summary>
		public static bool TraceAllowDataSorting
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.ALLOW_DATA_SORT);
				if (registryObject == null)
				{
					return false;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.ALLOW_DATA_SORT, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether to automatically adjust column
        /// to trace's hotspot function in call history tab.
        /// </summary>
		public static bool TraceEnableAutoFSLShift
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.FSL_ENABLE_AUTO_SHIFT_H_);
				if (registryObject == null)
				{
					return false;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.FSL_ENABLE_AUTO_SHIFT_H_, value);
			}
		}

		public static double TraceProcessingCallHistoryThreshold
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.TRACE_KEEP_FUNCTION_CALL_AS_THRESHOLD);
				if (registryObject == null)
				{
					return 1;
				}
				return Convert.ToDouble(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.TRACE_KEEP_FUNCTION_CALL_AS_THRESHOLD, value);
			}
		}

		public static double TraceProcessingTSCDriftThreshold
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.TRACE_TSC_DRIFT_SMOOTH_THRESHOLD);
				if (registryObject == null)
				{
					return 0;
				}
				return Convert.ToDouble(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.TRACE_TSC_DRIFT_SMOOTH_THRESHOLD, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value for trace mode overhead drift smooth threshold.
        /// </summary>
		public static long TraceProcessingOverheadDriftThreshold
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.TRACE_OVERHEAD_DRIFT_SMOOTH_THRESHOLD);
				if (registryObject == null)
				{
					return 50L;
				}
				return Convert.ToInt64(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.TRACE_OVERHEAD_DRIFT_SMOOTH_THRESHOLD, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether to show all children as flat in
        /// caller/callee (call back) tree.
        /// </summary>
		public static bool TraceProcessingCallerCalleeDisplayChildrenFlat
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.CALLER_CALLEE_SHOW_CALLEE_FLAT);
				if (registryObject == null)
				{
					return false;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.CALLER_CALLEE_SHOW_CALLEE_FLAT, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating whether to show all children as flat in
        /// recursive caller/callee (call back) tree.
        /// </summary>
		public static bool TraceProcessingCallerCalleeDisplayChildrenOfRecursiveCallsFlat
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.CALLER_CALLEE_SHOW_CALLEE_OF_RECURSIVE_FLAT);
				if (registryObject == null)
				{
					return true;
				}
				return Convert.ToBoolean(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.CALLER_CALLEE_SHOW_CALLEE_OF_RECURSIVE_FLAT, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating the default duration unit.
        /// </summary>
		public static string DefaultDurationUnit
		{
			get
			{
				// Convert.ToString(null) returns an empty string, so a missing or blank value both
				// give "Full seconds".
				string _value = Convert.ToString(GetRegistryObject(Constants.DEAFULTDURATIONUNIT_));
				if (_value == null || _value == "")
				{
					return "Full seconds";
				}
				return _value;
			}
			set
			{
				SetRegistryObject(Constants.DEAFULTDURATIONUNIT_, value);
			}
		}

		/// <summary>
        /// Return the full path to the ElbebexRTAProfiler.exe file.
        /// </summary>
			public static string RTAPath
			{
				get
				{
					// Tries the stored path, then AppDir, then RTAAppDir. A stored path to a file
					// that no longer exists is skipped but kept. Returns an empty string when no
					// file is found.
					string _value = Convert.ToString(GetRegistryObject(Constants.RTA_PATH));
					if (!string.IsNullOrEmpty(_value) && File.Exists(_value))
					{
						return _value;
					}
					_value = Path.Combine(AppDir, "ElbebexRTAProfiler.exe");
					if (!string.IsNullOrEmpty(_value) && File.Exists(_value))
					{
						return _value;
					}
					_value = Path.Combine(RTAAppDir, "ElbebexRTAProfiler.exe");
					if (!string.IsNullOrEmpty(_value) && File.Exists(_value))
					{
						return _value;
					}
					return string.Empty;
				}
				set
				{
					SetRegistryObject(Constants.RTA_PATH, value);
				}
			}

		/// <summary>
        /// Returns the default threshold to use for determining hotspot functions.
        /// </summary>
		public static double HotspotDefaultThreshold
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.HOTSPOT_DEFAULT_THRESHOLD);
				if (registryObject == null)
				{
					return 0.009999999776482582;
				}
				return Convert.ToDouble(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.HOTSPOT_DEFAULT_THRESHOLD, value);
			}
		}

		/// <summary>
        /// Returns the default recording filter time divided by run time threshold. Filters that
        /// exceed this threshold will be inactive by default
        /// </summary>
		public static double RecordingFilterTimeDivRuntimeThreshold
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.MAXIMUM_TIME_DIV_TOTAL_TIME_THRESHOLD);
				if (registryObject == null)
				{
					return 0.1;
				}
				return Convert.ToDouble(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.MAXIMUM_TIME_DIV_TOTAL_TIME_THRESHOLD, value);
			}
		}

		/// <summary>
        /// Returns the default recording filter time threshold, filters that exceed this threshold
        /// will be inactive by default
        /// </summary>
		public static double RecordingFilterTimeThresholdSeconds
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.MAXIMUM_TIME_DIV_SELF_TIME_THRESHOLD);
				if (registryObject == null)
				{
					return 1E-06;
				}
				return Convert.ToDouble(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.MAXIMUM_TIME_DIV_SELF_TIME_THRESHOLD, value);
			}
		}

		/// <summary>
        /// This is used as a restart threshold. If SpeedTrace is using more than this threshold, it will restart itself when the currently loading project is complete.
        /// </summary>
		public static long InternalAdministationBufferSize
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.INTERNAL_ADMIN_BUFFER_SIZE);
				if (registryObject == null)
				{
					return 31457280L;
				}
				return Convert.ToInt64(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.INTERNAL_ADMIN_BUFFER_SIZE, value);
			}
		}

		/// <summary>
        /// If the free space on the drive where the storage manager directory is going to reside has less free space than this threshold,
        /// or the user has requested less than this amount, then force the storge manager directories to reside on the configuration directory,
        /// because we are not sure whether we will be able to create anything in the storage manager directoryu.
        /// </summary>
		public static long StorageDriveFreeSpaceLimit
		{
			get
			{
				object registryObject = GetRegistryObject(Constants.TRACE_URI_PROCESSING_STORAGE_DRIVE_FREE_SPACE);
				if (registryObject == null)
				{
					return 1073741824L;
				}
				return Convert.ToInt64(registryObject);
			}
			set
			{
				SetRegistryObject(Constants.TRACE_URI_PROCESSING_STORAGE_DRIVE_FREE_SPACE, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value indicating the mechanism to use to generate the recording filter entries
        /// (file name, function etc)
        /// </summary>
        public static int RecordingFilterGenerationType
        {
            get
            {
                object registryObject = GetRegistryObject(Constants.GENERATION_TYPE);
                if (registryObject == null)
                {
                    // Enum values are written as int, so they are stored as REG_DWORD and read
                    // back as int without string parsing.
                    return (int)RecordingFilterCreationProperties.GenerationType.FTRACE_INCLUDE_EXCLUDE;
                }
                return Convert.ToInt32(registryObject);
            }
            set
            {
                SetRegistryObject(Constants.GENERATION_TYPE, value);
            }
        }

		/// <summary>
        /// Returns or sets the configuration value indicating the mechanism used to construct the recording filter tree.
        /// Either inclusive or exclusive.
        /// </summary>
        public static int RecordingFilterInclusionExclusionType
        {
            get
            {
                object registryObject = GetRegistryObject(Constants.INCLUSION_EXCLUSION_TYPE);
                if (registryObject == null)
                {
                    return (int)RecordingFilterCreationProperties.InclusionExclusionType.FTRACE_EXCLUSIVE;
                }
                return Convert.ToInt32(registryObject);
            }
            set
            {
                SetRegistryObject(Constants.INCLUSION_EXCLUSION_TYPE, value);
            }
        }

		/// <summary>
        /// Returns or sets the configuration value indicating whether or not functions that are not reported in the raw
        /// trace should be added to the trace
        /// </summary>
        public static int AggregationLevel
        {
            get
            {
                object registryObject = GetRegistryObject(Constants.AGGREGATION_LEVEL);
                if (registryObject == null)
                {
                    return (int)RecordingFilterCreationProperties.AggregationLevelType.STACK_DERIVED;
                }
                return Convert.ToInt32(registryObject);
            }
            set
            {
                SetRegistryObject(Constants.AGGREGATION_LEVEL, value);
            }
        }

		/// <summary>
        /// Maximum number of entries to generate for the recording filter (each method counts as an entry)
        /// </summary>
        public static int RecordingFilterMaxNumberOfEntries
        {
            get
            {
                object registryObject = GetRegistryObject(Constants.MAXIMUM_RECORDING_ENTRIES);
                if (registryObject == null)
                {
                    return 9999;
                }
                return Convert.ToInt32(registryObject);
            }
            set
            {
                SetRegistryObject(Constants.MAXIMUM_RECORDING_ENTRIES, value);
            }
        }

		/// <summary>
        /// Returns or sets the configuration value indicating where SpeedTrace save data.
        /// </summary>
        public static string ProjectDir
        {
            get
            {
                string _value;
                // A stored value gets a trailing separator. The default ConfigDir\TestProject does
                // not, and it is returned without one.
                if ((_value = GetString(Constants.ProjectDir_)) != null)
                {
                    if (_value.EndsWith("\\") == false)
                        _value += "\\";
                }
                else
                {
                    _value = Path.Combine(ConfigDir, "TestProject");
                }
                // The dialog always proposes ConfigDir\TestProject, whatever was stored.
                string directory = Path.Combine(ConfigDir, "TestProject");
                _value = createDirectory(_value, directory, "Data Analysis");
                // Persists the folder that finally worked, with a trailing separator, on every
                // read.
                ProjectDir = _value;
                return _value;
            }
            set
            {
                string _value = value;
                if (_value.EndsWith("\\") == false)
                    _value += "\\";
                SetRegistryString(Constants.ProjectDir_, _value);
            }
        }

        /// <summary>
        /// GetRegistryObject already turns empty and whitespace-only strings into null, so a null
        /// here means missing, blank or not a string. String getters that test only for null
        /// therefore also send blank values to their default.
        /// </summary>
        static string GetString(string key)
        {
            return GetRegistryObject(key) as string;
        }


        public static object GetRegistryObjectOfLocalMachine(string key)
        {
            string productNameAndVersion = VersionInfo.ProductNameAndVersion;
            return GetRegistryObjectOfLocalMachine(key, productNameAndVersion);
        }

        /// <summary>
        /// Reads only string values. Any other kind, or a missing subkey or value, yields null, as
        /// does a blank string. The key is opened read-only, so this works without administrator
        /// rights.
        /// </summary>
        static object GetRegistryObjectOfLocalMachine(string key, string subKey)
        {
            Microsoft.Win32.RegistryKey RegistryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Constants.RegistryStart + subKey, false);
            if (RegistryKey == null)
            {
                return null;
            }

            string text = RegistryKey.GetValue(key) as string;

            if (text != null)
            {
                // The subKey name, not always the product name and version, replaces the
                // placeholder. For RTAAppDir that is the profiler subkey name.
                text = ManageRegistryString(subKey, text);
                if (text == null || text.Trim().Length == 0)
                {
                    RegistryKey.Close();
                    return null;
                }
            }
            RegistryKey.Close();
            return text;
        }
        /// <summary>
        /// Reads a value from the current user's product subkey. Strings come back after
        /// placeholder replacement and environment expansion, and an empty or whitespace-only
        /// string comes back as null. Other value kinds come back as the raw object, such as an int
        /// for REG_DWORD. A missing subkey or value also gives null.
        /// </summary>
        public static object GetRegistryObject(string key)
        {
            string productNameAndVersion = VersionInfo.ProductNameAndVersion;
            object registryValue = null;
            var RegistryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Constants.RegistryStart + productNameAndVersion, false);
            if(RegistryKey == null)
            {
                return null;
            }


            registryValue = RegistryKey.GetValue(key);

            // The value is fetched a second time only to test whether it is a string. Non-string
            // values keep the object read above.
            string text = RegistryKey.GetValue(key) as string;
            if (text != null)
            {
                text = ManageRegistryString(productNameAndVersion, text);
                if (text == null || text.Trim().Length == 0)
                {
                    RegistryKey.Close();
                    return null;
                }
                registryValue = text;
            }
            RegistryKey.Close();
            return registryValue;
        }


        static void SetRegistryString(string key, string value)
        {
            SetRegistryObject(key, value);
        }

        /// <summary>
        /// Opens the product subkey for writing and creates it on first use. RegistryKey.SetValue
        /// picks the kind from the .NET type: an int becomes REG_DWORD and a string becomes REG_SZ.
        /// A bool, long, double or decimal is stored as REG_SZ through ToString, so it reads back
        /// as a string. A null value throws ArgumentNullException.
        /// </summary>
        public static void SetRegistryObject(string key, object value)
        {
            string productNameAndVersion = VersionInfo.ProductNameAndVersion;
            var RegistryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Constants.RegistryStart + productNameAndVersion, true);
            if (RegistryKey == null)
                RegistryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Constants.RegistryStart + productNameAndVersion);
            RegistryKey.SetValue(key, value);
            RegistryKey.Close();
        }

        /// <summary>
        /// Same as SetRegistryObject but under HKEY_LOCAL_MACHINE. It needs write access there and
        /// throws without it, so every caller in this class wraps it in a catch.
        /// </summary>
        public static void SetRegistryObjectOfLocalMachine(string key, object value)
        {
            string productNameAndVersion = VersionInfo.ProductNameAndVersion;
            var RegistryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Constants.RegistryStart + productNameAndVersion, true);
            if (RegistryKey == null)
                RegistryKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Constants.RegistryStart + productNameAndVersion);
            RegistryKey.SetValue(key, value);
            RegistryKey.Close();
        }

        /// <summary>
        /// Replaces Constants.PRODUCT_NAME_AND_VERSION with s first and expands environment
        /// variables second. As a result, a placeholder that appears only inside an environment
        /// variable's value is left as is. For example, a stored "%TEMP%\placeholder" becomes the
        /// temp folder followed by s.
        /// </summary>
        static string ManageRegistryString(string s, string text)
        {
            if (text != null)
            {
                text = text.Replace(Constants.PRODUCT_NAME_AND_VERSION, s);
            }
            if (text != null)
            {
                text = Environment.ExpandEnvironmentVariables(text);
            }
            return text;
        }

        /// <summary>
        /// Loops until dirName exists and DirectoryPermissionInfo.IsDirectoryWritable reports it
        /// writable. Any exception, including the one thrown for an unwritable folder, opens a
        /// modal FormCreateDirectory showing defaultName as the proposal, the label in directory,
        /// the failing path and the error text. The loop then retries with whatever folder the form
        /// returns. The dialog result is not consulted, so the loop ends only once a folder passes
        /// both checks. Callers must therefore be on a thread that can show Windows Forms UI.
        /// </summary>
        public static string createDirectory(string dirName, string defaultName, string directory)
        {
            while (true)
            {
                try
                {
                    if (!Directory.Exists(dirName))
                    {
                        DirectoryInfo dirInfo = Directory.CreateDirectory(dirName);
                    }
                    if (!DirectoryPermissionInfo.IsDirectoryWritable(dirName))
                    {
                        throw new Exception("Directory is not writable");
                    }
                    break;
                }
                catch (Exception ex)
                {
                    FormCreateDirectory form = new FormCreateDirectory();
                    form.Directory = defaultName;
                    form.setDirectory(directory);
                    form.setFalseDirectory(dirName);
                    form.setErrorMessage(ex.Message);
                    DialogResult result = form.ShowDialog(SpeedTraceConfiguration.form);
                    dirName = form.Directory;
                    continue;
                }
            }
            return dirName;
        }

        /// <summary>
        /// Returns or sets the configuration value indicating the clock time shown in the call history tree
        /// </summary>
		public static string DefaultClockWallTime
		{
			get
			{
				string _value;
				// Missing or blank falls back to the constant, which is not stored.
				if (string.IsNullOrEmpty(_value = Convert.ToString(GetRegistryObject(Constants.DEAFULTCLOCK_WALLTIME_))))
				{
					return Constants.DEAFULTCLOCK_WALLTIME_V_;
				}
				return _value;
			}
			set
			{
				SetRegistryObject(Constants.DEAFULTCLOCK_WALLTIME_, value);
			}
		}

		/// <summary>
		/// Returns or sets the configuration value whether to validate profiler overhead error against threshold proivided by user,
		/// and automatically highlight the nodes that has profiler overhead error over the threshold
		/// </summary>
		public static bool TraceProcessionEnableProfilerOverheadValidation
		{
			get
			{
				object storedValue = GetRegistryObject(Constants.ENBALE_PROFILERERROR_VALIDATION_);
				if (storedValue == null)
				{
					return false;
				}
				return Convert.ToBoolean(storedValue);
			}
			set
			{
				SetRegistryObject(Constants.ENBALE_PROFILERERROR_VALIDATION_, value);
			}
		}

		/// <summary>
		/// Returns or sets the configuration value whether events are enabled by default when adding new items to 
		/// the recording filter.
		/// </summary>
		public static bool NewProjectEnableSystemEvents
		{
			get
			{
				object storedValue = GetRegistryObject(Constants.NEWPROJECTENABLESYSTEMEVENTS);
				if (storedValue == null)
				{
					return true;
				}
				return Convert.ToBoolean(storedValue);
			}
			set
			{
				SetRegistryObject(Constants.NEWPROJECTENABLESYSTEMEVENTS, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value to the clock time event CIV threshold used in the call history tree
        /// </summary>
		public static int TraceProcessionClockTimeEventCIV
		{
			get
			{
				object storedValue = GetRegistryObject(Constants.CLOCK_TIME_EVENT_CIV);
				if (storedValue == null)
				{
					return 10;
				}
				return Convert.ToInt32(storedValue);
			}
			set
			{
				SetRegistryObject(Constants.CLOCK_TIME_EVENT_CIV, value);
			}
		}

		/// <summary>
        /// Returns or sets the configuration value to the clock time noise filter threshold applied
        /// </summary>
        public static int TraceProcessingClockTimeNoiseFilterThreshold
        {
            get
            {
                object storedValue = GetRegistryObject(Constants.CLOCK_TIME_NOISE_FILTER_THRESHOLD);
                if (storedValue == null)
                {
                    return 0;
                }
                return Convert.ToInt32(storedValue);
            }
            set
            {
                SetRegistryObject(Constants.CLOCK_TIME_NOISE_FILTER_THRESHOLD, value);
            }
        }

		/// <summary>
        /// Returns or sets the configuration value of the clock template that should be applied
        /// </summary>
        public static string TraceProcessionClockTimeType
        {
            get
            {
                object storedValue = GetRegistryObject(Constants.DEFAULT_CLOCK_TEMPLATE);
                // A blank stored string already arrives as null, so it also gets this default.
                if (storedValue == null)
                {
                    return "Processor-Cpu Time - Exclusive - Processor Cycle";
                }
                return Convert.ToString(storedValue);
            }
            set
            {
                SetRegistryObject(Constants.DEFAULT_CLOCK_TEMPLATE, value);
            }
        }

		/// <summary>
        /// Returns or sets the configuration value indicating the default CPU CIV
        /// </summary>
        public static double TraceProcessingCPUCIV
        {
            get
            {
                object storedValue = GetRegistryObject(Constants.TRACE_PROCESSING_CHART_CPU_DESC);
                if (storedValue == null)
                {
                    return 1;
                }
                return Convert.ToDouble(storedValue);
            }
            set
            {
                SetRegistryObject(Constants.TRACE_PROCESSING_CHART_CPU_DESC, value);
            }
        }

		/// <summary>
        /// Returns or sets the configuration a string that provides the colors used in pie chart
        /// </summary>
        public static string PieChartColors
        {
            get
            {
                // Returns null when unset, so callers must supply their own colors.
                object storedValue = GetRegistryObject(Constants.PIE_CHART_COLORS);
                if (storedValue == null)
                {
                    return null;
                }
                return Convert.ToString(storedValue);
            }
            set
            {
                SetRegistryObject(Constants.PIE_CHART_COLORS, value);
            }
        }
    }
}
