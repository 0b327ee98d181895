using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Analysis
{
    /// <summary>
    /// The environment that loads the profiler into the processes the analyzer starts or waits for:
    /// the runtime's profiling variables (COR_/CORECLR_ENABLE_PROFILING, _PROFILER, _PROFILER_PATH) for
    /// the analyzer's own child processes, and, for services and IIS, machine-wide (restored again when
    /// the analyzer starts next). The profiler module (the runtime collector, PathUtils.GetProfilerFullPath32/64)
    /// sits beside the analyzer; it is not part of this repository.
    /// </summary>
    internal static class ProfilerSetup
    {
        /// <summary>The class id the profiler module registers its profiler under.</summary>
        public const string ProfilerGuid = "{F6101CE8-A5B0-4076-8272-DEBBD877BBAE}";

        public static string ProfilerModuleName => Path.GetFileName(ProfilerPath(Environment.Is64BitProcess));

        private static string ProfilerPath(bool x64)
        {
            return x64 ? Pelreza.RuntimeAnalyzer.PathUtils.GetProfilerFullPath64() : Pelreza.RuntimeAnalyzer.PathUtils.GetProfilerFullPath32();
        }

        public static bool IsProfilerInstalled => File.Exists(ProfilerPath(Environment.Is64BitProcess));

        /// <summary>The profiler is not registered with the system (the analyzer was copied, not installed).</summary>
        public static bool IsXCopyVersion
        {
            get
            {
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    return true;
                }
                try
                {
                    using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"CLSID\" + ProfilerGuid + @"\InprocServer32"))
                    {
                        return key == null;
                    }
                }
                catch
                {
                    return true;
                }
            }
        }

        private static void SetProfilerVariables(EnvironmentVariableTarget target, bool set)
        {
            string path = set ? ProfilerPath(Environment.Is64BitOperatingSystem) : null;
            foreach (string prefix in new[] { "COR_", "CORECLR_" })
            {
                Environment.SetEnvironmentVariable(prefix + "ENABLE_PROFILING", set ? "1" : null, target);
                Environment.SetEnvironmentVariable(prefix + "PROFILER", set ? ProfilerGuid : null, target);
                Environment.SetEnvironmentVariable(prefix + "PROFILER_PATH", path, target);
            }
            if (set)
            {
                Environment.SetEnvironmentVariable("COR_PROFILER_PATH_32", ProfilerPath(false), target);
                Environment.SetEnvironmentVariable("COR_PROFILER_PATH_64", ProfilerPath(true), target);
            }
        }

        /// <summary>The processes the analyzer starts find the profiler module (its path in the analyzer's environment).</summary>
        public static void SetupEnvironment()
        {
            Environment.SetEnvironmentVariable("COR_PROFILER_PATH_32", ProfilerPath(false));
            Environment.SetEnvironmentVariable("COR_PROFILER_PATH_64", ProfilerPath(true));
        }

        /// <summary>Services and IIS worker processes load the profiler from their next start on (needs administrator rights).</summary>
        public static void InstallProfilerEnvironment()
        {
            SetProfilerVariables(EnvironmentVariableTarget.Machine, true);
        }

        /// <summary>Takes a machine-wide profiling environment away again.</summary>
        public static void RestoreProfilerEnvironmentVariables()
        {
            try
            {
                if (Environment.GetEnvironmentVariable("COR_PROFILER", EnvironmentVariableTarget.Machine) == ProfilerGuid)
                {
                    SetProfilerVariables(EnvironmentVariableTarget.Machine, false);
                }
            }
            catch (System.Security.SecurityException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        public static void PerformIISReset()
        {
            try
            {
                using (Process reset = Process.Start(new ProcessStartInfo("iisreset.exe") { UseShellExecute = false, CreateNoWindow = true }))
                {
                    reset?.WaitForExit();
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
        }

        /// <summary>The .NET Framework directory that matches the process's bitness (the exe module's).</summary>
        public static string GetFrameworkDir(Process process, string exeModulePath)
        {
            string runtime = RuntimeEnvironment.GetRuntimeDirectory();
            bool x64 = ProcessPlatformHelper.IsExe64Bit(exeModulePath);
            if (x64 && runtime.IndexOf(@"\Framework\", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return runtime.Replace(@"\Framework\", @"\Framework64\");
            }
            if (!x64 && runtime.IndexOf(@"\Framework64\", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return runtime.Replace(@"\Framework64\", @"\Framework\");
            }
            return runtime;
        }
    }

    /// <summary>The bitness of programs to start.</summary>
    internal static class ProcessPlatformHelper
    {
        /// <summary>The machine runs 64-bit, so a program can be started as 32- or 64-bit.</summary>
        public static bool IsPre64Needed => Environment.Is64BitOperatingSystem;

        /// <summary>The program's PE header names a 64-bit machine (AMD64 or ARM64).</summary>
        public static bool IsExe64Bit(string path)
        {
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
                {
                    reader.BaseStream.Seek(0x3C, SeekOrigin.Begin);
                    int peOffset = reader.ReadInt32();
                    reader.BaseStream.Seek(peOffset + 4, SeekOrigin.Begin);
                    ushort machine = reader.ReadUInt16();
                    return machine == 0x8664 || machine == 0xAA64;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
