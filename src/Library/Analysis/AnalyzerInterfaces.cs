/*
 * Declares, across several namespaces, the contracts an analyzer UI and its backend code against:
 * view, window and tree-node interfaces, progress and dispatch callbacks, stack and heap-root
 * descriptions, search operations, and a few enums and delegates. Nothing here holds code or
 * state; implementers supply all behavior. Several view interfaces share ITimelineView and
 * IDisposable as a common base, so one object can be handled as a timeline view and released
 * through Dispose. IMainWindow joins the command surface and the tool-strip host into one type, so
 * a single window object provides both.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Pelreza.SpeedTrace.TraceProcessing.Common;


namespace Analysis
{
    internal interface IToolStripHost
    {
        ToolStripButton RecordButton { get; }
        ToolStripButton StopButton { get; }
        ToolStripButton SaveButton { get; }
        ToolStripButton OpenButton { get; }
        ToolStripButton ZoomInButton { get; }
        ToolStripButton ZoomOutButton { get; }
        ToolStripButton ExportButton { get; }
        ToolStripSplitButton AttachSplitButton { get; }
        string StatusText { get; }
    }

    /// <summary>
    /// Synchronize takes another IAnalyzerView2, so two views can be paired directly; Context
    /// returns a plain ITimelineView rather than another analyzer view.
    /// </summary>
    interface IAnalyzerView2 : ITimelineView, IDisposable
    {
        IThreadListView ThreadView { get; }
        IModuleResults ModuleView { get; }
        ITimelineView Context { get; }
        ITimelineControl TimelineControl { get; }
        int ZoomLevel { get; set; }
        void ApplyOptions(Pelreza.RuntimeAnalyzer.Options options);
        void SelectThread(long threadId);
        void RemoveThread(long threadId);
        void OpenFile(string fileName);
        /// <summary>
        /// name is optional and defaults to null, so callers may start a trace with just a path and
        /// arguments.
        /// </summary>
        void StartTrace(string path, string arguments, string name = null);
        void SetLiveMode(bool enabled);
        /// <summary>
        /// Formats a uint value relative to a DateTime base, so the same raw value can print
        /// differently for different base times.
        /// </summary>
        string FormatTime(uint value, System.DateTime baseTime);
        void Synchronize(IAnalyzerView2 other);
    }

    /// <summary>
    /// Not derived from ILocatorSource even though it has a LocatorInfo of the same type, so code
    /// taking an ILocatorSource cannot accept an ILocatorNode directly.
    /// </summary>
    interface ILocatorNode
    {
        System.Collections.Generic.IList<ILocatorNode> Children2 { get; }
        Pelreza.RuntimeAnalyzer.LocatorInfo LocatorInfo { get; }
        long ThreadId { get; }
    }


    /// <summary>
    /// Listing ILocatorSource again is redundant because ITreeNode already derives from it; the
    /// interface inherits only one LocatorInfo getter.
    /// </summary>
    interface IFunctionTreeNode : ITreeNode, ILocatorSource
    {
        void LoadFunctions(System.Collections.Generic.Dictionary<long, Pelreza.RuntimeAnalyzer.FunctionInfo> functions);
    }

    interface ITreeNode : ILocatorSource
    {
        /// <summary>
        /// Children are reachable two ways, through a keyed dictionary and through the Children2
        /// list; nothing in the contract forces the two to hold the same nodes.
        /// </summary>
        System.Collections.Generic.Dictionary<object, ITreeNode> LocatorInfo2ChildNodes { get; }
        System.Collections.Generic.List<ITreeNode> Children2 { get; }
        bool HasChildren { get; }
        ITreeNode Parent { get; set; }
        void AddChild(ITreeNode child);
        void AddValue(object value);
    }

    interface IModuleResults : ITimelineView, IDisposable
    {
        bool GetResults { get; set; }
        System.Collections.Generic.Dictionary<string, Pelreza.RuntimeAnalyzer.ModuleInfo> ModulesByName { get; }
        System.Collections.Generic.List<Pelreza.RuntimeAnalyzer.ModuleInfo> LoadedModules { get; }
        System.Collections.Generic.List<Pelreza.RuntimeAnalyzer.ModuleInfo> UnloadedModules { get; }
    }

    interface IMemoryRegionInfo
    {
        bool IsImageType { get; }
        bool IsMappedFileType { get; }
        ulong AllocationBase { get; }
        ulong BaseAddress { get; }
        long RegionSize { get; }
        long PrivateSize { get; }
        int Protect { get; }
        int State { get; }
        int Type { get; }
        int AllocationProtect { get; }
        int IsShared { get; }
        int ShareCount { get; }
    }

    interface IParentTreeNode
    {
        System.Collections.Generic.Dictionary<object, IParentTreeNode> LocatorInfo2ChildNodes { get; }
        System.Collections.Generic.List<IParentTreeNode> Children { get; }
        /// <summary>
        /// Unlike ILocatorSource, LocatorInfo here has a setter, so holders of this interface may
        /// replace a node's locator.
        /// </summary>
        Pelreza.RuntimeAnalyzer.LocatorInfo LocatorInfo { get; set; }
        bool HasChildren { get; }
        IParentTreeNode Parent { get; set; }
        void AddChild(IParentTreeNode child);
        void Accept(CallTreeReference reference);
    }

    interface IThreadListView : ITimelineView, IDisposable
    {
        System.Collections.Generic.List<Pelreza.RuntimeAnalyzer.Forms.ThreadInfo> ThreadItems { get; }
        System.Collections.Generic.List<Pelreza.RuntimeAnalyzer.Forms.ThreadInfo> ReferenceThreadList { get; }
        void SelectThread(long threadId);
        void RemoveThread(long threadId);
        void ClearThreads();
    }

    interface IAnalyzerCommands
    {
        void StartAnalysis(string processPath, string arguments, string workingDirectory, string outputDirectory, string sessionName, bool isAttach, int processId);
        void AddFilter(string name, string pattern, int kind);
        void ExportReport(string fileName);
        void ClearResults();
        Pelreza.RuntimeAnalyzer.Options Options { get; }
        void OpenSession(string fileName);
    }

    interface ILocatorSource
    {
        Pelreza.RuntimeAnalyzer.LocatorInfo LocatorInfo { get; }
    }

    interface IMainWindow : IAnalyzerCommands, IToolStripHost
    {
        void ResetLayout();
        void SetFullScreen(bool fullScreen = true);
        ITimelineControl Timeline { get; set; }
    }
}

namespace Pelreza.RuntimeAnalyzer
{
    public delegate void DebugMessageDelegate(TargetProcessInfo sender, string msg);
    /// <summary>
    /// The RtaProgressInfo that UpdateProgressStart returns is the handle the other two methods
    /// take, so a caller starts, passes that handle to any number of updates, then ends with it.
    /// </summary>
    public interface IProgressContext
    {
        RtaProgressInfo UpdateProgressStart(string text);
        void UpdateProgress(RtaProgressInfo info, double v);
        void UpdateProgressEnd(RtaProgressInfo progressInfo);
    }

    /// <summary>
    /// Extends the base with options, the assembly directory and job dispatch, so code needing only
    /// the attach and live-button calls can depend on IRtaConnectorClientBase alone.
    /// </summary>
    public interface IRtaConnectorClient : IRtaConnectorClientBase
    {
        System.String AssemblyDir { get; }


        Pelreza.RuntimeAnalyzer.Options Options { get; set; }

        bool IsShuttingDown { get; }

        void DispatchJob(Pelreza.RuntimeAnalyzer.Forms.ExtendedTraceJob traceJobAdd);

        UserEventMarksProvider UserEventMarksProvider { get; }
    }


    public interface IRtaConnectorClientBase
    {
        void EnableAllAttachOperations();
        void OnAfterAttach(System.Diagnostics.Process process, bool isExternActivation);
        void EnableLiveButtons(bool isEnabled);
    }

    /// <summary>
    /// Stack and IPStack are separate lists of different element types, FunctionInfo and
    /// LocatorInfo; the contract does not require them to have equal lengths.
    /// </summary>
    public interface IStackInfo
    {
        System.Collections.Generic.List<Pelreza.RuntimeAnalyzer.FunctionInfo> Stack { get; }
        System.Collections.Generic.List<Pelreza.RuntimeAnalyzer.LocatorInfo> IPStack { get; }
        int SkipLevel { get; set; }
        bool SkipWaitForSingleObject { get; set; }
        uint SiteId { get; }
    }

    /// <summary>
    /// Values are implicit, so Full is 0 and is what an unassigned field of this type holds;
    /// LastPartOnly is 1, None 2, InitialsOnly 3.
    /// </summary>
    public enum NamespaceDisplayStyles
    {
        Full,
        LastPartOnly,
        None,
        InitialsOnly,
    }

    public delegate void OnlineInfoDelegate(TargetProcessInfo sender, OnlineInfos info);
}

namespace Pelreza.RuntimeAnalyzer.AttachHelper
{
    public interface IRootSiteStat
    {
        System.Int32 Count { get; set; }
        System.Int32 DisposedObjectsCount { get; set; }
        System.Int32 DisposeCount  { get; set; }
        System.Int32 EventHandlerRootedCount { get; set; }
        System.Int32 PerformanceWarningCount { get; set; }

        System.UInt32 Size { get; set; }
        System.Int32  MinAge { get; set; }
        System.Int32  MaxAge { get; set; }
        /// <summary>
        /// SumAge is 64-bit while each single age is 32-bit, so a running total has more room:
        /// three ages of 2,000,000,000 sum to 6,000,000,000, which fits here but exceeds
        /// Int32.MaxValue.
        /// </summary>
        System.Int64  SumAge { get; set; }

        System.Int32 SiteId { get; }

        /// <summary>
        /// The site's root path as the instrumentation tool reports it (RtaConnector.GetSitePath), filled on
        /// demand when the root list is sorted by path.
        /// </summary>
        System.String RootPath { get; set; }
    }

    /// <summary>
    /// Deriving from IEquatable requires implementers to provide Equals(ISimpleNode), which typed
    /// comparisons and generic collections use.
    /// </summary>
    public interface ISimpleNode : System.IEquatable<Pelreza.RuntimeAnalyzer.AttachHelper.ISimpleNode>
    {
        Pelreza.RuntimeAnalyzer.AttachHelper.ISimpleNode Parent { get; }

        System.Collections.Generic.List<Pelreza.RuntimeAnalyzer.AttachHelper.ISimpleNode> GetRootPath(System.Boolean includeInstances, System.Int32 gcRootMaxDepth);

        /// <summary>
        /// Both this and GetRootPath take gcRootMaxDepth, so a path built with one depth and
        /// compared with another may not line up.
        /// </summary>
        System.Boolean HasEqualPath(System.Collections.Generic.List<Pelreza.RuntimeAnalyzer.AttachHelper.ISimpleNode> sitePath, System.Int32 gcRootMaxDepth);

        System.Boolean IsRoot { get; }

        System.Boolean IsArray { get; set; }
        System.Boolean IsParentArray { get; set; }
        System.UInt64 ObjectAddress  { get; set; }
        System.UInt64 ParentObjectAddress { get; set; }
        void ResolveLinks();
        System.Int32 ParentReferenceObjectOffset { get; }
        System.Int32 TypeNameId { get; }
        System.String TypeName { get; }
        System.UInt32 Size { get; }

        System.Byte Generation { get; set; }

        System.Int32 ParentReferenceFieldNameId { get; }
        System.String ParentReferenceFieldName { get; }

        System.Boolean UseObjectAddress { get; set; }
    }
}

namespace Pelreza.RuntimeAnalyzer.Backend
{
    /// <summary>
    /// Unknown is explicitly 0, the default of an unassigned value; X86DotNet and X64DotNet follow
    /// implicitly as 1 and 2.
    /// </summary>
    public enum PlatformType
    {
        Unknown = 0  ,
        X86DotNet ,
        X64DotNet ,
    }
}

namespace Pelreza.RuntimeAnalyzer.Forms
{
    /// <summary>
    /// Each member is a distinct power of two, so values combine by bitwise OR: Performance |
    /// Memory gives 5, and (value &amp; Memory) != 0 tests for one kind. None (0) has no bits set,
    /// so testing against it with &amp; is always false.
    /// </summary>
    [Flags]
    public enum ApplicationTypes
    {
        None = 0,
        Performance = 1,
        System = 2,
        Memory = 4,
        CrashDump = 8,
        Exceptions = 16,
        NativePerformance = 32
    }

    public interface IJobDispatcher
    {
        void AttachProcesses(System.Collections.Generic.IList<System.String> processesWithPids);
        /// <summary>
        /// Two overloads differ only by whether the first argument is one IStackInfo or a list;
        /// title and locatorInfo default to null in both.
        /// </summary>
        void ShowStackAndSource(Pelreza.RuntimeAnalyzer.IStackInfo item, System.String v, Pelreza.RuntimeAnalyzer.Options options,System.String title=null, Pelreza.RuntimeAnalyzer.LocatorInfo locatorInfo=null);
        void ShowStackAndSource(System.Collections.Generic.List<Pelreza.RuntimeAnalyzer.IStackInfo> item, System.String v, Pelreza.RuntimeAnalyzer.Options options, System.String title = null, Pelreza.RuntimeAnalyzer.LocatorInfo locatorInfo = null);
        void DispatchJob(Pelreza.RuntimeAnalyzer.Options options, Pelreza.RuntimeAnalyzer.Forms.ExtendedTraceJob traceJobAdd);
        void ShowHexView(System.String title, System.Byte[] data, System.Boolean forceShow);
        void ShowOptimizationHint(Pelreza.SpeedTrace.TraceAnalyzer.OptimizedFilterResult optimizationFilterResult,System.Action optimizeAction, System.Action postUIAction);
    }

    public static class ModuleConstants
    {
        public static System.Int32 ImageDllcharacteristicsDynamicBase  ; 
        public static System.Int32 ImageDllcharacteristicsForceIntegrity ; 
        public static System.Int32 ImageDllcharacteristicsNxCompat ; 
        public static System.Int32 ImageDllcharacteristicsNoIsolation; 
        public static System.Int32 ImageDllcharacteristicsNoSeh; 
        public static System.Int32 ImageDllcharacteristicsNoBind ;
        public static System.Int32 ImageDllcharacteristicsWdmDriver ;
        public static System.Int32 ImageDllcharacteristicsTerminalServerAware   ; 
      
    }
}
namespace Pelreza.RuntimeAnalyzer.Search
{
    /// <summary>
    /// Each Mark/Find method returns a bool result to the caller, and all take the same
    /// SearchEventArgs, so one set of search arguments can drive marking all, first, next or
    /// previous.
    /// </summary>
    public interface ISearchCaller
    {
        bool MarkAll(SearchEventArgs e);

        bool FindAll(SearchEventArgs e);

        bool MarkFirst(SearchEventArgs e);

        bool MarkNext(SearchEventArgs e);

        bool MarkPrevious(SearchEventArgs e);

        void StoreRecentSettings(System.Collections.ArrayList recentSettings);
    }
}
