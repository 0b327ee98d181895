/*
 * Resolves and creates the folder tree the analyzer writes into, and locates the collector DLLs
 * beside the running assembly. BaseDir sits under the user's local application data folder, and
 * LocalDir uses it unless Options.OutputDir is set. HistoryDir and TempDir are subfolders of
 * LocalDir, and output folders sit inside TempDir, named by activation hour. Each property creates
 * its folder on demand, so reading it has side effects. New folders mostly get the same
 * full-control ACL from UpdateFolderSecurity.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Reflection;
using System.Collections.Generic;

namespace Pelreza.RuntimeAnalyzer
{
    public static class PathUtils
    {
        public static string LocalDir
        {
            get
            {
                // BaseDir is read even when OutputDir overrides it, so the base folder is still
                // created; a failure there is not caught and escapes this getter.
                string local_dir = BaseDir;
                if (!string.IsNullOrEmpty(Options.OutputDir))
                {
                    local_dir = Options.OutputDir;
                }

                if (!Directory.Exists(local_dir))
                {
                    // Creation and ACL errors are swallowed, so the returned path may not exist on
                    // disk.
                    try
                    {
                        DirectoryInfo di = Directory.CreateDirectory(local_dir);
                        UpdateFolderSecurity(local_dir);
                    }
                    catch
                    {
                    }
                }
                return local_dir;
            }
        }

        public static string BaseDir
        {
            get
            {
                // The subfolder name comes from GetProductAndVersion, so that string fixes where
                // all data lives.
                string localPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                           GetProductAndVersion());

                if (!Directory.Exists(localPath))
                {
                    DirectoryInfo di = Directory.CreateDirectory(localPath);
                    UpdateFolderSecurity(localPath);
                }

                return localPath;
            }
        }

        public static string HistoryDir
        {
            get
            {
                // Unlike its sibling folders, this one is created without UpdateFolderSecurity and
                // keeps whatever ACL it inherits.
                string historyDir = Path.Combine(LocalDir, "Config");

                if (!Directory.Exists(historyDir))
                {
                    try
                    {
                        DirectoryInfo di = Directory.CreateDirectory(historyDir);
                    }
                    catch
                    {
                    }
                }
                return historyDir;
            }
        }

        public static string TempDir
        {
            get
            {
                string tempPath = Path.Combine(LocalDir, "Temp");

                if (!Directory.Exists(tempPath))
                {
                    try
                    {
                        Directory.CreateDirectory(tempPath);
                        // By this point the folder exists, so reading TempDir again returns
                        // tempPath without entering this branch.
                        UpdateFolderSecurity(TempDir);
                    }
                    catch
                    {
                    }
                }
                return tempPath;
            }
        }

        public static string GetProfilerFullPath32()
        {
            // The path is built and returned whether or not the file is there; if the assembly
            // directory is null the result is just the relative path.
            string relativePath32 = System.IO.Path.Combine("x86", "Pelreza.dotNET.RuntimeCollector.dll");
            string execLoc = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (execLoc == null)
            {
                execLoc = string.Empty;
            }
            string path32 = System.IO.Path.Combine(execLoc, relativePath32);
            bool fileExists = File.Exists(path32);
            return path32;
        }

        public static string GetProfilerFullPath64()
        {
            // Same rules as the 32-bit lookup, using the x64 folder and file name.
            string relativePath64 = System.IO.Path.Combine("x64", "Pelreza.dotNET.RuntimeCollector64.dll");
            string execLoc = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (execLoc == null)
            {
                execLoc = string.Empty;
            }
            string path64 = System.IO.Path.Combine(execLoc, relativePath64);
            bool fileExists = File.Exists(path64);
            return path64;
        }

        // The directory is location under the common temp directory.  In the parent 
        // temp directory spin off subdirectories by the hour that they are generated.

        public static string GetOutputDirectory(bool doCreate, System.DateTime activationTime)
        {
            // DateTime.MinValue means there is no activation time yet, so the shared
            // "AttachUpcoming" folder is used.
            string activationDirName = (activationTime == DateTime.MinValue) ? "AttachUpcoming" : ActivationTimeToString(activationTime);

            return Internal_GetOutputDirectory(doCreate, activationDirName);
        }

        private static string Internal_GetOutputDirectory(bool doCreate, string activationDirName)
        {
            // TempDir is read outside the try, so a failure to resolve it escapes to the caller.
            string outputDir = Path.Combine(TempDir, activationDirName);

            if (doCreate)
            {
                try
                {
                    if (!Directory.Exists(outputDir))
                    {
                        try
                        {
                            DirectoryInfo di = Directory.CreateDirectory(outputDir);
                        }
                        catch
                        {
                        }
                    }
                    // UpdateFolderSecurity catches its own errors, so the fallback below mainly
                    // covers a failing Directory.Exists.
                    UpdateFolderSecurity(outputDir);
                }
                catch
                {
                    outputDir = TempDir;
                }
            }
            else
            {
                // Without doCreate, an existing hour folder is returned as is, but a missing one
                // is swapped for "AttachUpcoming", which is created here; if that fails, its path
                // is still returned.
                if (!Directory.Exists(outputDir))
                {
                    try
                    {
                        outputDir = Path.Combine(TempDir, "AttachUpcoming");
                        Directory.CreateDirectory(outputDir);
                        UpdateFolderSecurity(outputDir);
                    }
                    catch
                    {
                    }
                }
            }
            return outputDir;
        }

        public static void UpdateFolderSecurity(string folder)
        {
            try
            {
            List<SecurityIdentifier> securityIdentifiers = new List<SecurityIdentifier> {
            WindowsIdentity.GetCurrent().User, // Current user

            new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null), // SID_LOCAL_SERVICE
            new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null), // Local system account

            new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null), // SID_NETWORK_SERVICE

            new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null), // Built-in administrators

         };
                // A fresh DirectorySecurity holds only the rules added in the loop, and
                // SetAccessControl writes that set to the folder.
                DirectorySecurity dirSecurity = new DirectorySecurity(); // start with nothing – no right etc.
                foreach (SecurityIdentifier sid in securityIdentifiers)
                {
                    // Each SID is turned into an account name; if any translation throws, the
                    // catch is reached before SetAccessControl, so the folder's ACL stays as it
                    // was.
                    IdentityReference dirSid = sid.Translate(typeof(NTAccount));
                    dirSecurity.AddAccessRule(new FileSystemAccessRule(dirSid.Value,
                        FileSystemRights.FullControl, AccessControlType.Allow));
                }
                Directory.SetAccessControl(folder, dirSecurity);
            }
            catch (Exception e)
            {
                // Failures are only written to the console and never reach the caller.
                LogException(e.ToString(), "Insufficent permissions");
            }
        }

        /// <summary>
        /// Only the message is printed; context is accepted but not written anywhere.
        /// </summary>
        private static void LogException(string message, string context)
        {
            Console.WriteLine(message);
        }

        public static string GetProductAndVersion()
        {
            return "RTAnalyzer 9.0";
        }

        public static string ActivationTimeToString(System.DateTime time)
        {
            // Minutes are written as literal zeros, so a time of 14:37 ends in "_1400" and all
            // activations in the same hour share one folder.
            return time.ToString("yyyyMMdd_HH00");
        }
    }

}
