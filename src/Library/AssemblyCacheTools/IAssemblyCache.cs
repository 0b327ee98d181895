using System;
using System.Runtime.InteropServices;

namespace AssemblyCacheTools
{
    /// <summary>
    /// The global assembly cache of Fusion.dll, as CreateAssemblyCache hands it out. The methods
    /// stand in the interface's slot order; CleanGAC calls UninstallAssembly and InstallAssembly.
    /// </summary>
    [ComImport, Guid("e707dcde-d1cd-11d2-bab9-00c04f8eceae"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IAssemblyCache
    {
        [PreserveSig]
        int UninstallAssembly(int flags, [MarshalAs(UnmanagedType.LPWStr)] string assemblyName, IntPtr refData, out AssemblyCacheUninstall disposition);

        [PreserveSig]
        int QueryAssemblyInfo(int flags, [MarshalAs(UnmanagedType.LPWStr)] string assemblyName, IntPtr assemblyInfo);

        [PreserveSig]
        int CreateAssemblyCacheItem(int flags, IntPtr reserved, out IntPtr item, [MarshalAs(UnmanagedType.LPWStr)] string assemblyName);

        [PreserveSig]
        int CreateAssemblyScavenger(out IntPtr scavenger);

        [PreserveSig]
        int InstallAssembly(int flags, [MarshalAs(UnmanagedType.LPWStr)] string manifestFilePath, IntPtr refData);
    }

    /// <summary>How InstallAssembly treats an assembly that is already in the cache.</summary>
    public enum AssemblyCommitFlags
    {
        Default = 1,
        Force = 2,
    }

    /// <summary>What UninstallAssembly did; CleanGAC prints it beside each assembly name.</summary>
    public enum AssemblyCacheUninstall
    {
        Unknown = 0,
        Uninstalled = 1,
        StillInUse = 2,
        AlreadyUninstalled = 3,
        DeletePending = 4,
        HasInstallReferences = 5,
        ReferenceNotFound = 6,
    }
}
