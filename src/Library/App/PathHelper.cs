using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// The studio's helpers for paths, names, wildcards, processes and calls onto a control's thread.
    /// </summary>
    public static class PathHelper
    {
        public delegate object DialogArgs();

        private const int MaxFileNameLength = 100;

        /// <summary>True when the control exists and a call from this thread must be marshalled onto its thread.</summary>
        public static bool IsControlCreated(Control control)
        {
            return control != null && control.IsHandleCreated && control.InvokeRequired;
        }

        /// <summary>Runs the method on the control's thread (directly when already there).</summary>
        public static object InvokeOnControl(Control control, Delegate method, object[] args)
        {
            if (IsControlCreated(control))
                return control.Invoke(method, args);
            return method.DynamicInvoke(args);
        }

        /// <summary>Creates a view on the owner's thread and returns it.</summary>
        public static object ShowPopUpView(DialogArgs create, Control owner)
        {
            if (IsControlCreated(owner))
                return owner.Invoke(create);
            return create();
        }

        public static void ActivateForm(Form form)
        {
            if (form == null)
                return;
            InvokeOnControl(form, new MethodInvoker(form.Activate), null);
        }

        public static void DisableForm(Form form)
        {
            if (form != null)
                form.Enabled = false;
        }

        public static void EnableForm(Form form)
        {
            if (form != null)
                form.Enabled = true;
        }

        public static void SetLongOperationCursor(Control control)
        {
            control.Cursor = Cursors.WaitCursor;
        }

        public static void RemoveLongOperationCursor(Control control)
        {
            control.Cursor = Cursors.Default;
        }

        /// <summary>Readies a start of another program: no shell, and no profiler of this process handed on.</summary>
        public static void ConfigureStartInfo(ProcessStartInfo startInfo)
        {
            startInfo.UseShellExecute = false;
            foreach (string name in new[] { "COR_ENABLE_PROFILING", "COR_PROFILER", "COR_PROFILER_PATH", "CORECLR_ENABLE_PROFILING", "CORECLR_PROFILER", "CORECLR_PROFILER_PATH" })
                startInfo.EnvironmentVariables.Remove(name);
        }

        public static void PrepareStartInfoToRun(ProcessStartInfo startInfo)
        {
            ConfigureStartInfo(startInfo);
            if (string.IsNullOrEmpty(startInfo.WorkingDirectory) && Path.IsPathRooted(startInfo.FileName))
                startInfo.WorkingDirectory = Path.GetDirectoryName(startInfo.FileName);
        }

        /// <summary>True when the output folder exists or can be made.</summary>
        public static bool CheckUploadPath(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path))
                    return false;
                Directory.CreateDirectory(ResolvePath(path));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static string GetDirectory(string fileName)
        {
            return Path.GetDirectoryName(fileName);
        }

        public static string GetDirectoryFromFile(string fileName)
        {
            return Path.GetDirectoryName(fileName);
        }

        public static string GetDirectoryName(string path)
        {
            return Directory.Exists(path) ? path : Path.GetDirectoryName(path);
        }

        public static string GetFullPath(string path)
        {
            return Path.GetFullPath(ResolvePath(path));
        }

        /// <summary>Expands environment variables; a relative path is taken from the application folder.</summary>
        public static string ResolvePath(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            string expanded = Environment.ExpandEnvironmentVariables(path);
            if (!Path.IsPathRooted(expanded))
                expanded = Path.Combine(Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AppDir, expanded);
            return expanded;
        }

        /// <summary>Shortens a file name to the longest the studio writes, keeping its extension.</summary>
        public static string MakeMaxLengthFileName(string fileName)
        {
            if (fileName == null || fileName.Length <= MaxFileNameLength)
                return fileName;
            string extension = Path.GetExtension(fileName);
            return Path.GetFileNameWithoutExtension(fileName).Substring(0, MaxFileNameLength - extension.Length) + extension;
        }

        public static string MakeMaxLengthString(string text)
        {
            if (text == null || text.Length <= MaxFileNameLength)
                return text;
            return text.Substring(0, MaxFileNameLength);
        }

        /// <summary>Wildcard match ('*' any run, '?' one character), ignoring case.</summary>
        public static bool WildcardMatch(string pattern, string text)
        {
            if (string.IsNullOrEmpty(pattern))
                return true;
            if (text == null)
                return false;
            string regex = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return Regex.IsMatch(text, regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        public static bool MatchesWildcard(string pattern, string text)
        {
            return WildcardMatch(pattern, text);
        }

        public static bool IsMatch(string pattern, string text)
        {
            return WildcardMatch(pattern, text);
        }

        /// <summary>True when the text holds the filter, ignoring case; an empty filter holds every text.</summary>
        public static bool CompareStrings(string filter, string text)
        {
            if (string.IsNullOrEmpty(filter))
                return true;
            return text != null && text.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The filter is a list of words between '|' ("|foo|bar|"); the text passes when it holds one
        /// of them, ignoring case. A filter with no word passes every text.
        /// </summary>
        public static bool IsStringInFilter(string filter, string text)
        {
            string[] words = (filter ?? "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            foreach (string word in words)
            {
                if (CompareStrings(word, text))
                    return true;
            }
            return false;
        }

        public static bool IsLocalComputer(string computerName)
        {
            if (string.IsNullOrEmpty(computerName))
                return true;
            string name = computerName.Trim();
            return name == "." || name.Equals("localhost", StringComparison.OrdinalIgnoreCase)
                || name.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                || name == "127.0.0.1" || name == "::1";
        }

        public static bool IsValidComputerName(string computerName)
        {
            if (string.IsNullOrEmpty(computerName))
                return false;
            return Uri.CheckHostName(computerName.Trim()) != UriHostNameType.Unknown;
        }

        /// <summary>True when the computer answers a ping (this computer always does).</summary>
        public static bool IsComputerOn(string computerName)
        {
            if (IsLocalComputer(computerName))
                return true;
            try
            {
                using (Ping ping = new Ping())
                    return ping.Send(computerName, 1000).Status == IPStatus.Success;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
