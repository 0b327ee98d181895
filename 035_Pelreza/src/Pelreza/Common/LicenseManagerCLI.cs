/*
 * Declares a license manager contract with rights checks at enterprise, professional and standard
 * levels, registry and evaluation checks, license file and host details, and exit events. Two
 * further interfaces describe a single license entry and a license file that holds a list of
 * entries. Most of the structs pin each field to a fixed byte offset, leave gaps where the offsets
 * skip ahead, and begin with an isValid flag at offset 0. A disk-space import and two sequential
 * process and security records complete the set.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;

namespace Pelreza.Common
{
    [ComVisible(true)]
    public delegate void AppExitDelegate(object sender, bool allowCancel);

    /// <summary>
    /// Default marshaling turns each bool into a 4-byte value, so the fields after isValid start at
    /// offset 4 or later.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    [ComVisible(true)]
    public struct CollectorStateResult
    {
        [FieldOffset(0)] public bool isValid;

        [FieldOffset(4)] public int traceState;

        /// <summary>
        /// Offset 12 leaves bytes 8 to 11 unused between traceState and traceCount.
        /// </summary>
        [FieldOffset(12)] public int traceCount;
    }

    [StructLayout(LayoutKind.Explicit)]
    [ComVisible(true)]
    public struct DebugTextResult
    {
        [FieldOffset(0)] public bool isValid;

        [FieldOffset(4)] public bool first;

        /// <summary>
        /// This is a raw native pointer of 4 or 8 bytes, depending on process bitness; marshaling
        /// does not turn it into a string.
        /// </summary>
        [FieldOffset(8)] public IntPtr textLine;
    }

    [ComVisible(true)]
    public interface ILicenseManager : IDisposable
    {
        event AppExitDelegate ApplicationExit;
        event ApplicationExitHandler Application_Exit;
        event WaitCallback ShowCustomerCallback;

        string EditionTitle { get; }

        int LicenseExpDays { get; }

        bool HasEnterpriseRights();

        bool HasProfessionalRights();

        bool HasProfessionalRights(bool silent);

        bool HasStandardRights();

        bool HasStandardRights(bool silent);

        bool CheckRegistry(bool silent);

        void EnsureEvaluatioIsNotExpired();

        bool IsRegistered { get; }

        bool IsAdvancedInstallerTrial { get; set; }

        void CheckinLicense();

        string RlmErrorMessage { get; }

        string Produkt { get; }

        string LicenseFile { get; set; }

        string Version { get; }

        string HostId { get; }

        IRlmLicenseFileInfo LicenseFileInfo { get; set; }

        void UiMessage(string message, string[] args);

        void ModifyLicenseConnection();

        void async_ShowCustomer();
    }

    [ComVisible(true)]
    public interface IRlmLicenceInfo
    {
        string Count { get; set; }

        string Customer { get; set; }

        string Disable { get; set; }

        string Expiration { get; }

        string HostId { get; set; }

        string Product { get; set; }

        string Signature { get; set; }

        string Vendor { get; set; }

        string Version { get; set; }
    }

    [ComVisible(true)]
    public interface IRlmLicenseFileInfo
    {
        /// <summary>
        /// This is an untyped ArrayList, so each element must be cast when it is read.
        /// </summary>
        ArrayList Licenses { get; }

        string RlmHost { get; set; }

        string RlmHostMachine { get; set; }

        string RlmHostPort { get; set; }

        string RlmIsvIsv1 { get; set; }

        string RlmIsvIsv2 { get; set; }

        void AddLicense(IRlmLicenceInfo license);
    }

    [StructLayout(LayoutKind.Explicit)]
    [ComVisible(true)]
    public struct MemoryInfoResult
    {
        [FieldOffset(0)] public bool isValid;

        [FieldOffset(4)] public bool memoryFull;

        [FieldOffset(8)] public UInt32 usedMemory;
    }

    [StructLayout(LayoutKind.Explicit)]
    [ComVisible(true)]
    public struct MethodInfoCountResult
    {
        [FieldOffset(0)] public bool isValid;

        [FieldOffset(4)] public UInt32 numberOfMethods;
    }

    [StructLayout(LayoutKind.Explicit)]
    [ComVisible(true)]
    public struct MethodInfoResult
    {
        [FieldOffset(0)] public bool isValid;

        [FieldOffset(4)] public bool first;

        [FieldOffset(8)] public UInt32 id;

        /// <summary>
        /// Bytes 12 to 15 are skipped so the pointer gets an aligned 8-byte slot at offset 16.
        /// numberOfCalls at offset 24 then never overlaps it, even in a 64-bit process.
        /// </summary>
        [FieldOffset(16)] public IntPtr methodName;

        [FieldOffset(24)] public UInt32 numberOfCalls;

        /// <summary>
        /// Offset 32 leaves bytes 28 to 31 unused after numberOfCalls.
        /// </summary>
        [FieldOffset(32)] public UInt32 dataTraceLen;
    }

    [ComVisible(true)]
    public delegate void BroadCastDelegate(object sender, string content);

    [StructLayout(LayoutKind.Explicit)]
    [ComVisible(true)]
    public struct StartThreadHighTimeResult
    {
        [FieldOffset(0)] public bool isValid;

        [FieldOffset(4)] public UInt32 threadID;

        /// <summary>
        /// Offset 12 leaves bytes 8 to 11 unused after threadID.
        /// </summary>
        [FieldOffset(12)] public UInt32 highTime;
    }

    [StructLayout(LayoutKind.Explicit)]
    [ComVisible(true)]
    public struct TraceCounterResult
    {
        [FieldOffset(0)] public bool isValid;

        [FieldOffset(4)] public UInt32 traceLength;

        [FieldOffset(8)] public UInt32 traceEndIndex;

        /// <summary>
        /// The three Int64 positions sit back to back at bytes 12–19, 20–27 and 28–35 with no
        /// 8-byte alignment, so the struct spans 36 bytes.
        /// </summary>
        [FieldOffset(12)] public Int64 ringBufferStartPosition;

        [FieldOffset(20)] public Int64 ringBufferEndPosition;

        [FieldOffset(28)] public Int64 ringBufferStopPosition;
    }

    [StructLayout(LayoutKind.Explicit)]
    [ComVisible(true)]
    public struct TraceValueResult
    {
        [FieldOffset(0)] public bool isValid;

        [FieldOffset(4)] public bool first;

        [FieldOffset(8)] public UInt32 traceValue;
    }

    [ComVisible(true)]
    public static class Win32
    {
        /// <summary>
        /// Returns false on failure; SetLastError lets callers read the cause through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern bool GetDiskFreeSpaceEx(string lpDirectoryName,
            out Int64 lpFreeBytesAvailable,
            out Int64 lpTotalNumberOfBytes,
            out Int64 lpTotalNumberOfFreeBytes);
    }

    /// <summary>
    /// Mirrors the Win32 PROCESS_INFORMATION record: the process and thread handles, followed by
    /// their numeric IDs.
    /// </summary>
    [ComVisible(true)]
    public struct _PROCESS_INFORMATION
    {
        public IntPtr hProcess;
        public IntPtr hThread;
        public UInt32 dwProcessId;
        public UInt32 dwThreadId;
    }

    [ComVisible(true)]
    public struct _SECURITY_ATTRIBUTES
    {
        /// <summary>
        /// Win32 expects this field to hold the structure's own marshaled size, such as
        /// Marshal.SizeOf of this type.
        /// </summary>
        public int length;
        public IntPtr lpSecurityDescriptor;
        public bool bInheritHandle;
    }
}
