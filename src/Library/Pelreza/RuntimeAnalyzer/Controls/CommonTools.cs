using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Analysis;
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Pelreza.RuntimeAnalyzer.Controls
{
    /// <summary>
    /// The helpers that the result pages share (one instance per analysis session, host.CommonTools,
    /// plus static helpers): the filter box's text, the session files read while the profiled process
    /// still writes them, the hexadecimal fields of those files, stack texts, the frames a stack shows,
    /// the cells of the trees (tool tips, source colours, prefix column, zoom) and the copy/export of
    /// their rows. The pages call each helper under names of their own; those names follow each
    /// helper as one-line forwards.
    /// </summary>
    internal sealed class CommonTools
    {
        private const int StackTextDepth = 40;
        private static readonly Color NoSourceColor = Color.Gray;
        private readonly IAnalysisContext host;
        private readonly RowBinding lightGrayBinding;
        private string performanceFocus;

        public CommonTools(IAnalysisContext host)
        {
            this.host = host;
            lightGrayBinding = new RowBinding { Name = "LightGray" };
            lightGrayBinding.Style.BackColor = Color.FromArgb(240, 240, 240);
        }

        /// <summary>The binding of group rows (rows that hold children of their own).</summary>
        public RowBinding LightGrayBinding => lightGrayBinding;

        /// <summary>The focus the performance data was last focused on.</summary>
        public string PerformanceFocus => performanceFocus;

        private double Zoom => host == null || host.PercentageZoom <= 0 ? 1d : host.PercentageZoom;

        #region numbers and texts of the session files

        /// <summary>A hexadecimal field ("1f", "0x1F"); an empty or broken field gives 0.</summary>
        public static long HexstringToInt64(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return 0L;
            }
            text = text.Trim().Trim('\0', '\r', '\n');
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(2);
            }
            ulong value;
            return ulong.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value) ? (long)value : 0L;
        }

        public static ulong HexstringToPointer(string text) => (ulong)HexstringToInt64(text);

        /// <summary>A decimal field; an empty or broken field gives 0.</summary>
        public static long atoi(string text)
        {
            long value;
            return long.TryParse((text ?? string.Empty).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0L;
        }

        public static string PtrToStr(ulong pointer) => "0x" + pointer.ToString("X16");

        public static long CalcTicks(string text) => HexstringToInt64(text);
        public static long CreateLongFromString(string text) => HexstringToInt64(text);
        public static long GetValueAsLong(string text) => HexstringToInt64(text);
        public static long ParseHex(string text) => HexstringToInt64(text);
        public static long String2Long(string text) => HexstringToInt64(text);
        public static long StringToLint(string text) => HexstringToInt64(text);
        public static long StringToLong(string text) => HexstringToInt64(text);
        public static long ParseThreadId(string text) => HexstringToInt64(text);

        public static string ConvertToUtf8(byte[] bytes) => bytes == null ? null : Encoding.UTF8.GetString(bytes);
        public static string ConvertToUnicode(byte[] bytes) => bytes == null ? null : Encoding.Unicode.GetString(bytes);
        public static string DecodeLine(IList<byte> bytes) => bytes == null ? null : ConvertToUtf8(bytes.ToArray());
        public static string DecodeStringLine(IList<byte> bytes) => bytes == null ? null : ConvertToUnicode(bytes.ToArray());

        /// <summary>
        /// Reads a session file that the profiled process may still write: shared, retried while it is
        /// locked. offset and length pick a part of it (0, 0: all of it).
        /// </summary>
        public static string ReadAllLinesShareOption(string path, long offset, long length)
        {
            int readLength = (int)length;
            return ReadPart(path, offset, ref readLength, false);
        }

        public string GetFileContent(string path, long offset, long length) => ReadAllLinesShareOption(path, offset, length);
        public string GetDrtFileData(string path, long offset, long length) => ReadAllLinesShareOption(path, offset, length);
        public string GetLinesFromMappedFile(string path, long offset, long length) => ReadAllLinesShareOption(path, offset, length);
        public string GetSortedRawDataText(string path, long offset, long length) => ReadAllLinesShareOption(path, offset, length);
        public string GetTextFileContentWithRetry(string path, long offset, long length) => ReadAllLinesShareOption(path, offset, length);
        public string ReadEntireFileAsString(string path, long offset, long length) => ReadAllLinesShareOption(path, offset, length);
        public string ReadWholeFile(string path) => ReadAllLinesShareOption(path, 0L, 0L);

        /// <summary>
        /// Reads length bytes from offset, cut back to the last whole line; length comes back as the
        /// number of bytes taken.
        /// </summary>
        public string ReadLastLines(bool shared, string path, long offset, int unused, ref int length)
        {
            return ReadPart(path, offset, ref length, true);
        }

        private static string ReadPart(string path, long offset, ref int length, bool wholeLines)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                    {
                        long available = Math.Max(0L, stream.Length - offset);
                        int count = length <= 0 ? (int)Math.Min(available, int.MaxValue) : (int)Math.Min(length, available);
                        byte[] buffer = new byte[count];
                        stream.Seek(offset, SeekOrigin.Begin);
                        int read = 0;
                        while (read < count)
                        {
                            int n = stream.Read(buffer, read, count - read);
                            if (n <= 0)
                            {
                                break;
                            }
                            read += n;
                        }
                        if (wholeLines && offset + read < stream.Length)
                        {
                            int lastNewLine = Array.LastIndexOf(buffer, (byte)'\n', Math.Max(0, read - 1));
                            if (lastNewLine >= 0)
                            {
                                read = lastNewLine + 1;
                            }
                        }
                        length = read;
                        return Encoding.UTF8.GetString(buffer, 0, read);
                    }
                }
                catch (FileNotFoundException)
                {
                    length = 0;
                    return string.Empty;
                }
                catch (DirectoryNotFoundException)
                {
                    length = 0;
                    return string.Empty;
                }
                catch (IOException)
                {
                    if (attempt >= 20)
                    {
                        length = 0;
                        return string.Empty;
                    }
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>The file is still held open for writing by someone else.</summary>
        public static bool IsFileLocked(FileInfo file)
        {
            try
            {
                using (file.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                {
                }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return true;
            }
        }

        /// <summary>The path as the file system holds it (full, in its own case).</summary>
        public static string TrueName(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            try
            {
                string full = Path.GetFullPath(path);
                string directory = Path.GetDirectoryName(full);
                if (directory != null && Directory.Exists(directory))
                {
                    string match = Directory.GetFileSystemEntries(directory, Path.GetFileName(full)).FirstOrDefault();
                    if (match != null)
                    {
                        return match;
                    }
                }
                return full;
            }
            catch
            {
                return path;
            }
        }


        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int GetShortPathNameW(string longPath, StringBuilder shortPath, int bufferLength);

        /// <summary>The 8.3 form of the path where the system has one, so that no blank splits a command line.</summary>
        public static string GetShortPathName(string path)
        {
            if (string.IsNullOrEmpty(path) || Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return path;
            }
            try
            {
                StringBuilder shortPath = new StringBuilder(1024);
                int length = GetShortPathNameW(path, shortPath, shortPath.Capacity);
                return length > 0 && length < shortPath.Capacity ? shortPath.ToString() : path;
            }
            catch
            {
                return path;
            }
        }

        public static void LocateInFileExplorer(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            try
            {
                Process.Start("explorer.exe", "/select,\"" + path + "\"");
            }
            catch
            {
            }
        }

        /// <summary>Opens the registry editor at the key (it starts at the key it last showed).</summary>
        public static void GoToRegistryIfVisible(string registryPath)
        {
            if (string.IsNullOrEmpty(registryPath))
            {
                return;
            }
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Applets\Regedit"))
                {
                    key?.SetValue("LastKey", registryPath);
                }
                Process.Start("regedit.exe");
            }
            catch
            {
            }
        }

        #endregion

        #region filters

        /// <summary>The filter typed into the box, trimmed ("" when there is none).</summary>
        public string GetFilterText(ToolStripTextBox box)
        {
            return box?.Text?.Trim() ?? string.Empty;
        }

        public string CheckProvideString(ToolStripTextBox box) => GetFilterText(box);
        public string CleanupFilterString(ToolStripTextBox box) => GetFilterText(box);
        public string ConvertLiteralNewLineChars(ToolStripTextBox box) => GetFilterText(box);
        public string FilterStringExtractor(ToolStripTextBox box) => GetFilterText(box);
        public static string GetCleanedFilterText(ToolStripItem box) => box?.Text?.Trim() ?? string.Empty;
        public string GetCompareText(ToolStripTextBox box) => GetFilterText(box);
        public string GetFilterString(ToolStripTextBox box) => GetFilterText(box);
        public string GetMemoryFilterText(ToolStripTextBox box) => GetFilterText(box);
        public string Get_NormalizedToLowerFilterString(ToolStripTextBox box) => GetFilterText(box);
        public string MakeAggregatedRootEventRuleText(ToolStripTextBox box) => GetFilterText(box);
        public string TrimChars(ToolStripTextBox box) => GetFilterText(box);
        public string GetTrimmedNonNull(ToolStripTextBox box) => GetFilterText(box);
        public string getFilterText(ToolStripTextBox box) => GetFilterText(box);

        /// <summary>No filter: empty, blank or only wildcards, so every row passes.</summary>
        public static bool IsEmptyFilter(string filter)
        {
            return string.IsNullOrWhiteSpace(filter) || filter.Trim().Trim('*').Length == 0;
        }

        public static bool HasFilter(string filter) => !IsEmptyFilter(filter);
        public static bool CheckIfFilterStringMatchesAll(string filter) => IsEmptyFilter(filter);
        public static bool CheckScsFilter(string filter) => IsEmptyFilter(filter);
        public static bool IsEmptyFilterText(string filter) => IsEmptyFilter(filter);
        public static bool IsEmptySearchFilter(string filter) => IsEmptyFilter(filter);
        public static bool IsFilterTextBoxEmptyGui(string filter) => IsEmptyFilter(filter);
        public static bool IsKernelModeFunctionName(string filter) => IsEmptyFilter(filter);
        public static bool IsNullOrEmpty(string filter) => IsEmptyFilter(filter);
        public static bool IsNullOrEmptyFilter(string filter) => IsEmptyFilter(filter);
        public static bool IsNullString(string filter) => IsEmptyFilter(filter);
        public static bool IsStringNullOrEmpty(string filter) => IsEmptyFilter(filter);
        public static bool IsWildcard(string filter) => IsEmptyFilter(filter);
        public static bool MatchesAll(string filter) => IsEmptyFilter(filter);
        public static bool ShouldShowRowByFilter(string filter) => IsEmptyFilter(filter);
        public static bool ShowAllEvents(string filter) => IsEmptyFilter(filter);
        public static bool doesFilterMatch(string filter) => IsEmptyFilter(filter);

        /// <summary>Focuses the performance data on the functions that match the focus pattern.</summary>
        public void FocusPerformanceData(string focus)
        {
            performanceFocus = IsEmptyFilter(focus) ? null : focus;
            if (host == null)
            {
                return;
            }
            foreach (FunctionInfo info in host.FunctionInfoMap.Values.ToList())
            {
                info.IsMatchingFocusFilter = performanceFocus == null
                    || Pelreza.Common.Utility.IsMatch(performanceFocus.ToLower(), info.FullQualifiedMethodName.ToLower());
            }
        }

        /// <summary>Forgets the session's focus (a new session starts).</summary>
        public void Reset(object unused)
        {
            performanceFocus = null;
        }

        #endregion

        #region functions and frames

        /// <summary>Frames of the profiler itself and frames without a name are left out of the stacks shown.</summary>
        public static bool IsExcludedMethod(string functionName)
        {
            return string.IsNullOrEmpty(functionName) || functionName.StartsWith("Pelreza.", StringComparison.Ordinal);
        }

        public static bool ContainsExcludedMethodName(string functionName) => IsExcludedMethod(functionName);
        public static bool IsIgnoredFunction(string functionName) => IsExcludedMethod(functionName);
        public static bool IsModuleStoppedFunction(string functionName) => IsExcludedMethod(functionName);

        /// <summary>A marshalling stub between managed and native code.</summary>
        public static bool IsInterops(string functionName)
        {
            return functionName != null && (functionName.Contains("IL_STUB") || functionName.Contains("DomainBoundILStubClass"));
        }

        /// <summary>A frame of the machinery that runs async methods.</summary>
        public static bool IsAsyncKernelModuleMethod(string functionName)
        {
            return functionName != null && (functionName.Contains("AsyncMethodBuilder") || functionName.Contains("AsyncTaskMethodBuilder")
                || functionName.EndsWith("MoveNext", StringComparison.Ordinal));
        }

        /// <summary>A managed frame: a name with a type part ("Namespace.Class.Method"), not an address.</summary>
        public static bool IsManagedCode(string functionName)
        {
            return !string.IsNullOrEmpty(functionName) && functionName.Contains(".") && !functionName.StartsWith("0x", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsManagedCode(FunctionInfo function, LocatorInfo locator)
        {
            return function != null && !function.MustHide && (function.ClassName.Length > 0 || locator?.FunctionInfo?.ClassName.Length > 0);
        }

        /// <summary>The frame can be shown: it has a function that is known and not the profiler's own.</summary>
        public static bool IsLocatorInfoAllowed(object filter, LocatorInfo locator)
        {
            FunctionInfo function = locator?.FunctionInfo;
            return function != null && !function.MustHide && !function.IsPelreza;
        }

        public static bool ApprovedLocatorInfoForThatCell(object filter, LocatorInfo locator) => IsLocatorInfoAllowed(filter, locator);
        public static bool CheckMethodFilterWithAssembyDebugSymbols(object filter, LocatorInfo locator) => IsLocatorInfoAllowed(filter, locator);
        public static bool IsRelevantLocator(object filter, LocatorInfo locator) => IsLocatorInfoAllowed(filter, locator);
        public static bool LocationInfoFilter(object filter, LocatorInfo locator) => IsLocatorInfoAllowed(filter, locator);
        public static bool ShouldFilter(object filter, LocatorInfo locator) => IsLocatorInfoAllowed(filter, locator);
        public static bool TryGetLocatorInfo(object filter, LocatorInfo locator) => IsLocatorInfoAllowed(filter, locator);

        /// <summary>
        /// The frame's text: its function with arguments, and with source line or module where wanted;
        /// isNative tells that no managed function is known for it (its address is shown).
        /// </summary>
        public static string GetLocatorText(ref bool isNative, object filter, LocatorInfo locator, bool withLocation)
        {
            FunctionInfo function = locator?.FunctionInfo;
            if (function == null || function.MustHide)
            {
                isNative = true;
                return locator == null ? string.Empty : "0x" + locator.FunctionID.ToString("X");
            }
            isNative = false;
            string text = function.FullQualifiedMethodName;
            if (withLocation)
            {
                if (!string.IsNullOrEmpty(function.SourceFileName) && locator.LineNumber > 0)
                {
                    text += " [" + Path.GetFileName(function.SourceFileName) + ":" + locator.LineNumber + "]";
                }
                else if (!function.IsUnknownModule)
                {
                    text += " [" + Path.GetFileName(function.FullModulePath) + "]";
                }
            }
            return text;
        }

        public static string FormatFunctionForMethodFilter(ref bool isNative, object filter, LocatorInfo locator, bool withLocation) => GetLocatorText(ref isNative, filter, locator, withLocation);
        public static string GetCallstackText(ref bool isNative, object filter, LocatorInfo locator, bool withLocation) => GetLocatorText(ref isNative, filter, locator, withLocation);
        public static string GetFunctionDisplayName(ref bool isNative, object filter, LocatorInfo locator, bool withLocation) => GetLocatorText(ref isNative, filter, locator, withLocation);
        public static string GetLocatorDetails(ref bool isNative, object filter, LocatorInfo locator, bool withLocation) => GetLocatorText(ref isNative, filter, locator, withLocation);
        public static string GetLocatorInfoName(ref bool isNative, object filter, LocatorInfo locator, bool withLocation) => GetLocatorText(ref isNative, filter, locator, withLocation);
        public static string GetLocatorInfoText(ref bool isNative, object filter, LocatorInfo locator, bool withLocation) => GetLocatorText(ref isNative, filter, locator, withLocation);
        public static string GetSiteAsColoredStringHierachic(ref bool isNative, object filter, LocatorInfo locator, bool withLocation) => GetLocatorText(ref isNative, filter, locator, withLocation);
        public static string GetSourceLocation(ref bool isNative, object filter, LocatorInfo locator, bool withLocation) => GetLocatorText(ref isNative, filter, locator, withLocation);

        /// <summary>
        /// The frames of a stack as text, innermost first, one a line, up to depth frames after skip;
        /// frames that can't be shown are left out. resolved tells that every frame shown had a function.
        /// </summary>
        public string ThreadStackToString(List<FunctionInfo> stack, List<LocatorInfo> ipStack, ref bool resolved, int skip, bool withLocation, int depth, object filter)
        {
            StringBuilder text = new StringBuilder();
            resolved = true;
            int count = Math.Max(stack?.Count ?? 0, ipStack?.Count ?? 0);
            int shown = 0;
            for (int i = Math.Max(0, skip); i < count && shown < depth; i++)
            {
                LocatorInfo locator = ipStack != null && i < ipStack.Count ? ipStack[i] : null;
                FunctionInfo function = stack != null && i < stack.Count ? stack[i] : locator?.FunctionInfo;
                if (function != null && (function.MustHide || function.IsPelreza))
                {
                    continue;
                }
                if (locator == null || locator.FunctionInfo == null)
                {
                    locator = new LocatorInfo(function?.FunctionId ?? 0L, "0") { FunctionInfo = function };
                }
                bool isNative = false;
                text.AppendLine(GetLocatorText(ref isNative, filter, locator, withLocation));
                resolved &= !isNative;
                shown++;
            }
            return text.ToString().TrimEnd();
        }

        public string GetThreadStackText(List<FunctionInfo> stack, List<LocatorInfo> ipStack, ref bool resolved)
            => ThreadStackToString(stack, ipStack, ref resolved, 0, false, StackTextDepth, null);

        public string GetStackText(IStackInfo site, int depth, object filter = null)
        {
            bool resolved = false;
            return site == null ? string.Empty : ThreadStackToString(site.Stack, site.IPStack, ref resolved, 0, false, depth, filter);
        }

        /// <summary>The stack site of the session with this id (null for an unknown id).</summary>
        public SiteInfo GetSiteInfo(uint siteId)
        {
            SiteInfo site = null;
            host?.StackSiteId2SiteInfo?.TryGetValue(siteId, out site);
            return site;
        }

        /// <summary>A stack text in one cell: its first line (the innermost frame), the others in the tool tip.</summary>
        public static string FormatStackText(string stackText)
        {
            if (string.IsNullOrEmpty(stackText))
            {
                return string.Empty;
            }
            int end = stackText.IndexOf('\n');
            return (end < 0 ? stackText : stackText.Substring(0, end)).Trim();
        }

        public static string CleanStackFromRedudantInfo(string stackText) => FormatStackText(stackText);
        public static string CorrectDollarInMethodName(string stackText) => FormatStackText(stackText);
        public static string CreateSameSymbolIfSmale(string stackText) => FormatStackText(stackText);
        public static string CutKnownSuffix(string stackText) => FormatStackText(stackText);
        public static string GetLastDotNetPart(string stackText) => FormatStackText(stackText);
        public static string ShortenMethodName(string stackText) => FormatStackText(stackText);
        public static string SupportVisualAssemblyMarker(string stackText) => FormatStackText(stackText);

        #endregion

        #region trees: stacks of the selection, copy and export

        private static LocatorInfo LocatorOf(object item)
        {
            switch (item)
            {
                case null:
                    return null;
                case LocatorInfo locator:
                    return locator;
                case ILocatorSource source:
                    return source.LocatorInfo;
                case ILocatorNode node:
                    return node.LocatorInfo;
                case IParentTreeNode parent:
                    return parent.LocatorInfo;
                case IStackInfo stack:
                    return stack.IPStack?.FirstOrDefault();
            }
            return item.GetType().GetProperty("LocatorInfo")?.GetValue(item, null) as LocatorInfo;
        }

        /// <summary>
        /// The stack of the tree's selection: the selected item's own stack, or else the frames of the
        /// selected row and of its parent rows, innermost first. functions completes frames whose
        /// function is known only by id.
        /// </summary>
        public static SiteInfo GetStackInfo<T>(object source, bool includeGroupRows, bool skipTopRow, Dictionary<long, FunctionInfo> functions = null)
        {
            Row row = (source as VirtualTree)?.SelectedRow;
            if (row == null)
            {
                return null;
            }
            if (row.Item is IStackInfo own)
            {
                SiteInfo copy = new SiteInfo { SiteId = own.SiteId };
                copy.Stack.AddRange(own.Stack ?? new List<FunctionInfo>());
                copy.IPStack.AddRange(own.IPStack ?? new List<LocatorInfo>());
                return copy;
            }
            SiteInfo site = new SiteInfo();
            for (Row current = row; current != null; current = current.ParentRow)
            {
                if (!includeGroupRows && !(current.Item is T))
                {
                    continue;
                }
                LocatorInfo locator = LocatorOf(current.Item);
                if (locator == null)
                {
                    continue;
                }
                FunctionInfo function = locator.FunctionInfo;
                if (function == null && functions != null)
                {
                    functions.TryGetValue(locator.FunctionID, out function);
                }
                if (function == null)
                {
                    continue;
                }
                site.Stack.Add(function);
                site.IPStack.Add(locator);
            }
            return site.Stack.Count == 0 ? null : site;
        }

        public static SiteInfo GetCaptureStack<T>(object tree, bool includeGroupRows, bool skipTopRow) => GetStackInfo<T>(tree, includeGroupRows, skipTopRow);
        public static SiteInfo GetFirstSiteInfoInTree<T>(object tree, bool includeGroupRows, bool skipTopRow) => GetStackInfo<T>(tree, includeGroupRows, skipTopRow);
        public static SiteInfo GetSelectedRow<T>(object tree, bool includeGroupRows, bool skipTopRow) => GetStackInfo<T>(tree, includeGroupRows, skipTopRow);
        public static SiteInfo GetSelectedStackInfo<T>(object tree, bool includeGroupRows, bool skipTopRow) => GetStackInfo<T>(tree, includeGroupRows, skipTopRow);
        public static SiteInfo GetSiteInfoFromVirtualTreeMain<T>(object tree, bool includeGroupRows, bool skipTopRow) => GetStackInfo<T>(tree, includeGroupRows, skipTopRow);
        public static SiteInfo GetSelectedStackCommon<T>(object tree, bool includeGroupRows, bool skipTopRow, Dictionary<long, FunctionInfo> functions) => GetStackInfo<T>(tree, includeGroupRows, skipTopRow, functions);
        public static SiteInfo getStackInfoFromVirtualTreSelection<T>(object tree, bool includeGroupRows, bool skipTopRow, Dictionary<long, FunctionInfo> functions) => GetStackInfo<T>(tree, includeGroupRows, skipTopRow, functions);
        public static SiteInfo Obtain_PerformanceNode_StackInfo<T>(object tree, bool a, Dictionary<long, FunctionInfo> functions) => GetStackInfo<T>(tree, a, false, functions);

        /// <summary>The tree whose context menu the item (or menu) belongs to.</summary>
        public static Control GetSourceVirtualTree(object sender)
        {
            ToolStripItem item = sender as ToolStripItem;
            ToolStrip strip = item?.Owner ?? sender as ToolStrip;
            while (strip is ToolStripDropDownMenu menu && menu.OwnerItem != null && !(strip is ContextMenuStrip))
            {
                strip = menu.OwnerItem.Owner;
            }
            return (strip as ContextMenuStrip)?.SourceControl ?? sender as Control;
        }

        private static string RowText(Row row, List<Column> columns, GetCellDataHandler getCellData)
        {
            IEnumerable<Column> shown = columns != null && columns.Count > 0
                ? columns
                : row.Tree.Columns.Cast<Column>().Where(c => c.Active);
            List<string> cells = new List<string>();
            foreach (Column column in shown)
            {
                CellData data = new CellData(column);
                getCellData?.Invoke(row.Tree, new GetCellDataEventArgs(row, column, data));
                string text = Convert.ToString(data.Value, CultureInfo.CurrentCulture) ?? string.Empty;
                cells.Add(new string(' ', column == shown.First() ? row.Level * 2 : 0) + text.Replace('\n', ' ').Replace('\r', ' ').Replace('\t', ' '));
            }
            return string.Join("\t", cells);
        }

        private static void ToClipboard(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            try
            {
                Clipboard.SetText(text);
            }
            catch (ExternalException)
            {
            }
        }

        /// <summary>Copies the row's cells (the tree's active columns when none are given), tab separated.</summary>
        public static void CopySingleRow<T>(Row row, List<Column> columns, GetCellDataHandler getCellData)
        {
            if (row != null)
            {
                ToClipboard(RowText(row, columns, getCellData));
            }
        }

        public static void CopyCompleteLineToClipboard<T>(Row row, List<Column> c, GetCellDataHandler h) => CopySingleRow<T>(row, c, h);
        public static void CopySelectedItemsToClipboard<T>(Row row, List<Column> c, GetCellDataHandler h) => CopySingleRow<T>(row, c, h);
        public static void ExportAllColumnsToAsciiClip<T>(Row row, List<Column> c, GetCellDataHandler h) => CopySingleRow<T>(row, c, h);
        public static void ExportCompleteInfoRowToAscii<T>(Row row, List<Column> c, GetCellDataHandler h) => CopySingleRow<T>(row, c, h);
        public static void ExportRowToString<T>(Row row, List<Column> c, GetCellDataHandler h) => CopySingleRow<T>(row, c, h);
        public static void ExportSelectedInfoToAscii<T>(Row row, List<Column> c, GetCellDataHandler h) => CopySingleRow<T>(row, c, h);
        public static void ExportSelectedRow<T>(Row row, List<Column> c, GetCellDataHandler h) => CopySingleRow<T>(row, c, h);
        public static void ExportSelectedRowInfoToAscii<T>(Row row, List<Column> c, GetCellDataHandler h) => CopySingleRow<T>(row, c, h);

        /// <summary>Copies the row and the rows above it up to the top (the path of a stack), one a line.</summary>
        public static void CopyTreeToAscii<T>(Row row, List<Column> columns, GetCellDataHandler getCellData)
        {
            List<string> lines = new List<string>();
            for (Row current = row; current != null && current.Level >= 0; current = current.ParentRow)
            {
                if (current.ParentRow == null && !current.Tree.ShowRootRow)
                {
                    break;
                }
                lines.Insert(0, RowText(current, columns, getCellData));
            }
            ToClipboard(string.Join(Environment.NewLine, lines));
        }

        public static void ExportStackAndParentMethodsToAscii<T>(Row row, List<Column> c, GetCellDataHandler h) => CopyTreeToAscii<T>(row, c, h);

        /// <summary>Copies every expanded row of the tree, with a header line of the column captions.</summary>
        public static void ExportCompleteInfoToAscii<T>(object source, List<Column> columns, GetCellDataHandler getCellData)
        {
            VirtualTree tree = source as VirtualTree;
            if (tree == null)
            {
                return;
            }
            List<Column> shown = columns != null && columns.Count > 0 ? columns : tree.Columns.Cast<Column>().Where(c => c.Active).ToList();
            StringBuilder text = new StringBuilder();
            text.AppendLine(string.Join("\t", shown.Select(c => c.Caption)));
            Row root = tree.RootRow;
            if (root != null)
            {
                AppendRows(text, root, tree.ShowRootRow, shown, getCellData);
            }
            ToClipboard(text.ToString());
        }

        private static void AppendRows(StringBuilder text, Row row, bool includeThis, List<Column> columns, GetCellDataHandler getCellData)
        {
            if (includeThis)
            {
                text.AppendLine(RowText(row, columns, getCellData));
            }
            if (!includeThis || row.Expanded)
            {
                for (int i = 0; i < row.NumChildren; i++)
                {
                    AppendRows(text, row.ChildRowByIndex(i), true, columns, getCellData);
                }
            }
        }

        /// <summary>
        /// Folds every node below the top of a tree built by locator (LocatorInfo2ChildNodes) into the
        /// top's own map through merge, so that the top lists each function once with its sums.
        /// </summary>
        public static void AggregateChildren(IParentTreeNode root, IParentTreeNode node, Action<IParentTreeNode, IParentTreeNode> merge)
        {
            foreach (IParentTreeNode child in node.LocatorInfo2ChildNodes.Values.ToList())
            {
                AggregateChildren(root, child, merge);
                if (node != root)
                {
                    merge(root, child);
                }
            }
        }

        public static void RecalculateSubEvents(IParentTreeNode root, IParentTreeNode node, Action<IParentTreeNode, IParentTreeNode> merge) => AggregateChildren(root, node, merge);
        public static void TraceEventPathIterator(IParentTreeNode root, IParentTreeNode node, Action<IParentTreeNode, IParentTreeNode> merge) => AggregateChildren(root, node, merge);

        #endregion

        #region cells

        private Font ZoomedFont(Font font)
        {
            Font baseFont = font ?? Control.DefaultFont;
            return new Font(baseFont.FontFamily, (float)(Control.DefaultFont.Size * Zoom), baseFont.Style);
        }

        /// <summary>
        /// The cell of a stack frame: the function's full name and source file in the tool tip, grey
        /// text where no source is known for it.
        /// </summary>
        public void AddTooltipAndSource(GetCellDataEventArgs e, FunctionInfo function)
        {
            if (e?.CellData == null || function == null)
            {
                return;
            }
            string tip = function.FullQualifiedMethodName;
            if (!function.IsUnknownModule)
            {
                tip += Environment.NewLine + function.FullModulePath;
            }
            if (!string.IsNullOrEmpty(function.SourceFileName))
            {
                tip += Environment.NewLine + function.SourceFileName;
            }
            e.CellData.ToolTip = tip;
            if (string.IsNullOrEmpty(function.SourceFileName))
            {
                e.CellData.EvenStyle = new Style(e.CellData.EvenStyle) { ForeColor = NoSourceColor };
                e.CellData.OddStyle = new Style(e.CellData.OddStyle) { ForeColor = NoSourceColor };
            }
        }

        public void ApplyStackFrameStyle(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void AssignSourceLineColorToCellData(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void CheckAddToolTipUnknowSource(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void FillStackFrameSource(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void SelectPelrezaCellIfNeccessary(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void SetCellDataUndName(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void SetCodeHandlerData(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void SetFunctionTag(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void SetModuleLocation(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void SetSourceFileImageForFunctionInfo(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void SetTooltipForStackColumn(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void ApplyFunctionStyle(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void SelectStackInfo(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void UpdateLinkColor(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void SetTreeCellDataInfo(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);
        public void Update_MultipleCaptionInfo_CellDataEventArgs(GetCellDataEventArgs e, FunctionInfo f) => AddTooltipAndSource(e, f);

        /// <summary>The parameters part of a function's cell in the options' colour for parameters.</summary>
        public static void SetParameterCellColor(GetCellDataEventArgs e, FunctionInfo function, Options options)
        {
            if (e?.CellData == null || function == null)
            {
                return;
            }
            e.CellData.ToolTip = function.FullQualifiedMethodName;
        }

        /// <summary>Any value as the cell's tool tip.</summary>
        public void addTooltip(GetCellDataEventArgs e, object tip)
        {
            if (e?.CellData != null && tip != null)
            {
                e.CellData.ToolTip = tip is FunctionInfo function ? function.FullQualifiedMethodName : tip.ToString();
            }
        }

        /// <summary>A type's cell: the type name, with its full text in the tool tip.</summary>
        public void FormatTypeCell(GetCellDataEventArgs e, string typeName)
        {
            if (e?.CellData == null)
            {
                return;
            }
            e.CellData.Value = typeName;
            e.CellData.ToolTip = typeName;
        }

        /// <summary>The cell in the session's zoomed font.</summary>
        public void SetDefaultCellStyle(GetCellDataEventArgs e)
        {
            if (e?.CellData == null || Math.Abs(Zoom - 1d) < 0.001)
            {
                return;
            }
            e.CellData.EvenStyle = new Style(e.CellData.EvenStyle) { Font = ZoomedFont(e.CellData.EvenStyle?.Font) };
            e.CellData.OddStyle = new Style(e.CellData.OddStyle) { Font = ZoomedFont(e.CellData.OddStyle?.Font) };
        }

        public void CheckHighlighting(GetCellDataEventArgs e) => SetDefaultCellStyle(e);
        public void CommonCellDataSetup(GetCellDataEventArgs e) => SetDefaultCellStyle(e);
        public void ForwardCellData(GetCellDataEventArgs e) => SetDefaultCellStyle(e);
        public void GetTableCellData_ForRecentWpfFramework(GetCellDataEventArgs e) => SetDefaultCellStyle(e);
        public void PaintSocketInfoStackColumn(GetCellDataEventArgs e) => SetDefaultCellStyle(e);
        public void SetDefaultColors(GetCellDataEventArgs e) => SetDefaultCellStyle(e);
        public void SetDefaultContextMenuAsTagForTheReferencedCellDataText(GetCellDataEventArgs e) => SetDefaultCellStyle(e);
        public void SetSourceFont(GetCellDataEventArgs e) => SetDefaultCellStyle(e);
        public void SetTextColorAndMarkUngrouped(GetCellDataEventArgs e) => SetDefaultCellStyle(e);

        /// <summary>A grouping row (FunctionRowItem) in bold.</summary>
        public void ApplyGroupStyle(GetCellDataEventArgs e) => setBoldToolTipFont(e);
        public void Update_CompleteInfo_CellDataEventArgs(GetCellDataEventArgs e) => SetDefaultCellStyle(e);
        public void VirtualTreeCellDataHandlerPrepare(GetCellDataEventArgs e) => SetDefaultCellStyle(e);

        public void setBoldToolTipFont(GetCellDataEventArgs e)
        {
            if (e?.CellData == null)
            {
                return;
            }
            Font font = ZoomedFont(e.CellData.EvenStyle?.Font);
            e.CellData.EvenStyle = new Style(e.CellData.EvenStyle) { Font = new Font(font, FontStyle.Bold) };
            e.CellData.OddStyle = new Style(e.CellData.OddStyle) { Font = new Font(font, FontStyle.Bold) };
        }

        /// <summary>
        /// The prefix column (the narrow column before the first) shows no text: a marked row (mark) gets
        /// the marker, any other nothing.
        /// </summary>
        public static void SetPrefixCellData(GetCellDataEventArgs e, bool mark = false)
        {
            if (e?.CellData == null)
            {
                return;
            }
            e.CellData.Value = mark ? "\u25BA" : string.Empty;
        }

        public static void AlterNodeIndicesIfMultiChild(GetCellDataEventArgs e, bool mark) => SetPrefixCellData(e, mark);
        public static void Create3WayStackCellData(GetCellDataEventArgs e, bool mark) => SetPrefixCellData(e, mark);
        public static void CreateSocketStackImageList(GetCellDataEventArgs e, bool mark) => SetPrefixCellData(e, mark);
        public static void DisplayPrefixColumn(GetCellDataEventArgs e, bool mark) => SetPrefixCellData(e, mark);
        public static void DrawColorBarAtCell(GetCellDataEventArgs e, bool mark) => SetPrefixCellData(e, mark);
        public static void SetPrefixColumnData(GetCellDataEventArgs e, bool mark) => SetPrefixCellData(e, mark);
        public static void setPrefixCellData(GetCellDataEventArgs e, bool mark) => SetPrefixCellData(e, mark);
        public static void AssignPerformancePrefixColorToCellData(GetCellDataEventArgs e) => SetPrefixCellData(e);
        public static void ExportCellToAscii(GetCellDataEventArgs e) => SetPrefixCellData(e);
        public static void PrefixColumn(GetCellDataEventArgs e) => SetPrefixCellData(e);
        public static void UpdatePerformancePrefixCellData(GetCellDataEventArgs e) => SetPrefixCellData(e);

        /// <summary>Rows that hold children of their own are drawn as group rows (LightGrayBinding), as high as the zoomed font.</summary>
        public void OnGetBinding(object sender, GetBindingEventArgs e)
        {
            if (e?.Row == null)
            {
                return;
            }
            IList children = e.Row.ChildItems;
            if (e.Row.Level > 0 && children != null && children.Count > 0)
            {
                e.RowBinding = lightGrayBinding;
                lightGrayBinding.Height = (int)(4 + (host?.Options?.PresentationFont ?? Control.DefaultFont).Height * Zoom);
            }
        }

        public void AnalyzerTreeCommonTools_GetBinding(object sender, GetBindingEventArgs e) => OnGetBinding(sender, e);
        public void GetDefaultBinding(object sender, GetBindingEventArgs e) => OnGetBinding(sender, e);
        public void GetRowBinding(object sender, GetBindingEventArgs e) => OnGetBinding(sender, e);
        public void GetVirtualTreeBinding(object sender, GetBindingEventArgs e) => OnGetBinding(sender, e);
        public void VirtualTree_GetBinding(object sender, GetBindingEventArgs e) => OnGetBinding(sender, e);
        public void virtualTreeExStacks_GetBinding(object sender, GetBindingEventArgs e) => OnGetBinding(sender, e);

        public void ApplyZoom(IEnumerable<VirtualTreeEx> trees, double zoom) => SetZoom(trees, zoom);
        public void ApplyPercentageZoom(IEnumerable<VirtualTreeEx> trees, double zoom) => SetZoom(trees, zoom);
        public void RefreshMilliSecondsPercentage(IEnumerable<VirtualTreeEx> trees, double zoom) => SetZoom(trees, zoom);

        /// <summary>The trees' font and row height follow the zoom (1 = 100 %).</summary>
        public void SetZoom(IEnumerable<VirtualTreeEx> trees, double zoom)
        {
            if (trees == null || zoom <= 0)
            {
                return;
            }
            foreach (VirtualTreeEx tree in trees.Where(t => t != null && !t.IsDisposed))
            {
                UiHelper.InvokeSynchronously(tree, () =>
                {
                    tree.Font = new Font(tree.Font.FontFamily, (float)(Control.DefaultFont.Size * zoom), tree.Font.Style);
                    tree.RowHeight = (int)Math.Max(12, tree.Font.Height + 4);
                });
            }
        }

        public void AdaptRowSizes(IEnumerable<VirtualTreeEx> trees, double zoom) => SetZoom(trees, zoom);
        public void AdjustReferenceWidthToWindowSize(IEnumerable<VirtualTreeEx> trees, double zoom) => SetZoom(trees, zoom);
        public void AnalyzerTreeCommonTools_UpdateStatus(IEnumerable<VirtualTreeEx> trees, double zoom) => SetZoom(trees, zoom);
        public void ChangeCellHeight(IEnumerable<VirtualTreeEx> trees, double zoom) => SetZoom(trees, zoom);
        public void InitSort(IEnumerable<VirtualTreeEx> trees, double zoom) => SetZoom(trees, zoom);
        public void UpdateSearchDepth(IEnumerable<VirtualTreeEx> trees, double zoom) => SetZoom(trees, zoom);
        public void VisualDebuggingComboBox_SelectedIndexChanged(IEnumerable<VirtualTreeEx> trees, double zoom) => SetZoom(trees, zoom);

        /// <summary>New trees start at the session's zoom.</summary>
        public void ApplyColumnSettings(IEnumerable<VirtualTreeEx> trees)
        {
            SetZoom(trees, Zoom);
        }

        #endregion
    }
}
