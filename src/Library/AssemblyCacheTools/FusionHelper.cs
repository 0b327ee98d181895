/*
 * Installs and uninstalls assemblies through the Fusion assembly cache interface, and runs a batch
 * removal that reads assembly names from a file, one per line, and queues each name onto the
 * thread pool. A static counter guarded by a lock tracks outstanding removals. The reading thread
 * polls this counter every 100 ms and kills the process if the count stays unchanged for 20 polls
 * in a row. Console messages come from a table of length-prefixed UTF-16 strings, which the static
 * constructor loads once from a manifest resource.
 */
using System;
using AssemblyCacheTools;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;
using System.Diagnostics; 
using System.Reflection;

public class FusionHelper
{
    /// <summary>
    /// Returns false only when the cache object cannot be created. A negative HRESULT from the
    /// install call is thrown as an exception, so a normal return is always true.
    /// </summary>
    public static bool AddAssemblyToCache(string assembly, AssemblyCommitFlags commitType) {
        IAssemblyCache ppAsmCache = null;

        int hr = CreateAssemblyCache(out ppAsmCache, 0);

        if (hr != 0) {
            return(false);
        }

        hr = ppAsmCache.InstallAssembly((int) commitType, assembly, IntPtr.Zero);

        if (hr < 0) {
            Marshal.ThrowExceptionForHR(hr);
        }
        return true;
    }
    
    public static bool RemoveAssemblyFromCache(string assembly, out AssemblyCacheUninstall result) {
        IAssemblyCache ppAsmCache = null;

        int hr = CreateAssemblyCache(out ppAsmCache, 0); 
    
        // Assigned before the early return so the out parameter has a value on every path.
        result = AssemblyCacheUninstall.Unknown;

        if (hr != 0) {
            return(false);
        }

        // Flags are zero. Even on success, the uninstall outcome is reported through result.
        hr = ppAsmCache.UninstallAssembly(0, assembly, IntPtr.Zero, out result);

        if (hr < 0) {
            Marshal.ThrowExceptionForHR(hr);
        }

        return true;
    }

    private const int MAX_PATH = 260;
    
    [DllImport("Fusion.dll", EntryPoint = "CreateAssemblyCache", CharSet = CharSet.Auto)]
    static internal extern int CreateAssemblyCache(out IAssemblyCache ppAsmCache, uint
        dwReserved);
}

namespace AssemblyCacheTools
{

internal class CacheCleaner
{
    private static object queueLockObject = new object();
    private static int totalWorkItems = 0;

    private static void processAssemblyList(string[] args)
    {
        if (args.Length != 1)
        {
            PrintUsage();
            return;
        }

        StreamReader assemblyList = new StreamReader(args[0]);

        do
        {
            string assemblyName = assemblyList.ReadLine();
            // The counter is raised before the item is queued, so the wait loop cannot see zero
            // while a request is still pending.
            lock(queueLockObject)
            {
                totalWorkItems++;
            }
            bool result = ThreadPool.QueueUserWorkItem(new WaitCallback(processSingleRemovalRequest),
                                                       assemblyName);
        }
        while (!assemblyList.EndOfStream);
    
        int lastWorkItemCount = 0;
        int notMovingCount = 0;

        // Stall check, for example: if the counter holds at 3 for 20 consecutive 100 ms polls,
        // about two seconds, the process is killed.
        while (totalWorkItems > 0)
        {
	        Thread.Sleep(100);
        
            if (totalWorkItems == lastWorkItemCount)
            {
                notMovingCount++;
            }
            else
            {
                notMovingCount = 0;
            }

            if (notMovingCount == 20)
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
	            break;
            }

            lastWorkItemCount = totalWorkItems;            

        }

    }

    /// <summary>
    /// The finally block decrements the counter even when the removal throws, so the wait loop can
    /// reach zero.
    /// </summary>
    private static void processSingleRemovalRequest(object singleAssembly)
    {
        try 
        {
            string assembly = singleAssembly as string;
            AssemblyCacheUninstall result;
            bool retVal = FusionHelper.RemoveAssemblyFromCache(assembly, out result);
            Console.WriteLine(String.Format(CacheStrings.GetString(1), assembly, result.ToString()));
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex.Message);
        }    
        finally
        {
            lock(queueLockObject)
            {
                totalWorkItems--;
            }        
        }
    }


    public static void PrintUsage()
    {
        Console.WriteLine(CacheStrings.GetString(40));
        Console.WriteLine();
    }
}

internal class CacheStrings
{
    internal static readonly byte[] ResourceBytes;

    static CacheStrings() 
    {
        if (ResourceBytes == null) 
        {
            string name = "UGVyZmluaXR5LlNwZWVkVHJhY2UuQ2xlYW5HQUMk";

            byte[] temp = Convert.FromBase64String(name);
            name = System.Text.Encoding.UTF8.GetString(temp, 0, temp.Length);

            Stream manifest = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);			
            ResourceBytes = ResourceInflater.Inflate(97L, manifest);			
        }
    }
    
/// <summary>
/// Decodes a length prefix at a byte offset. A clear top bit means a one-byte length. Top bits 10
/// mean a two-byte length. Top bits 11 mean a four-byte length.
/// </summary>
internal static string GetString(int index)
{
int length = 0;
if ((ResourceBytes[index] & 0x80) == 0)
{
length = ResourceBytes[index];
index++;
}
else if ((ResourceBytes[index] & 0x40) == 0)
{
// Example: bytes 0x81 0x02 give (0x01 << 8) | 0x02 = 258.
length = (ResourceBytes[index] & ~0x80) << 8;
length |= ResourceBytes[index + 1];
index += 2;
}
else
{
length = (ResourceBytes[index] & ~0xC0) << 24;
length |= ResourceBytes[index + 1] << 16;
length |= ResourceBytes[index + 2] << 8;
length |= ResourceBytes[index + 3];
index += 4;
}

if (length < 1)
{
return string.Empty;
}
else
{
// The length counts bytes, not characters, so 258 bytes decode to 129 UTF-16 characters.
string value = System.Text.Encoding.Unicode.GetString(ResourceBytes, index, length);
return string.Intern(value);
}
}

}

}
