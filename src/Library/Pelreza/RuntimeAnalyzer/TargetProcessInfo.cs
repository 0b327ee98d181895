/*
 * Runs a background named-pipe server that receives binary messages from a traced process and
 * raises them as events, and checks that the target's user can write to the output directory.
 * StartObject queues the listener on the thread pool and then runs the permission check. The
 * listener reads 4096-byte messages and passes them to ReadAndCheckMsgID, which sends them to
 * ReadOnlineInfos or ReadSimpleTextMessage. Dispose sets the shared Disposed flag and closes the
 * pipe, which ends the listener loop.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Text;
using System.IO.Pipes;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Threading;



using Analysis;

using SecurityException = System.Security.SecurityException;

namespace Pelreza.RuntimeAnalyzer
{
  public class TargetProcessInfo
  {
    private bool Disposed = false;
    #region public fileds
    public Process Process;
    public NamedPipeClientStream Pipe2TargetProcess;
    public DateTime ActivationTime;
    #endregion

    public event OnlineInfoDelegate OnlineInfosReceived;
    public event DebugMessageDelegate DebugMessageReceived;

    public NamedPipeServerStream NotificationPipe2MyTraceSession { get; set; }

    public IntPtr ProcessAffinity { get; set; }

    /// <summary>
    /// Process and ActivationTime must be set first: the listener serves Process, and the checked
    /// directory is derived from ActivationTime.
    /// </summary>
    public void StartObject()
    {
      Log("#RTAM-NotificationThread started...");
      bool ok = ThreadPool.QueueUserWorkItem(new WaitCallback(RunListener), Process);
      string outputDirectory = PathUtils.GetOutputDirectory(false, ActivationTime);
      this.CheckPermission(outputDirectory);
    }

    void Log(string s)
    {
      AdminChecker.Log(Process, s);
    }

    /// <summary>
    /// Impersonates the target's user and tries to write a file in the directory. On
    /// UnauthorizedAccessException or SecurityException it logs, sets permissionSet and returns
    /// false, and the finally block then grants that user FullControl on the directory. Any other
    /// failure, including one from impersonation, returns true.
    /// </summary>
    private bool CheckPermission(string newLoggingDirectory)
    {
      var process = this.Process;
      bool permissionSet = false;
      WindowsIdentity self = WindowsIdentity.GetCurrent();
      WindowsIdentity targetIdentity = AdminChecker.GetWindowsIdentity(process);
      try
      {
        WindowsImpersonationContext targetContext = targetIdentity.Impersonate();
        try
        {
          CheckWritable(newLoggingDirectory);
        }
        catch (UnauthorizedAccessException e)
        {
          LogWarningAndSetPermissions("RTA: the user account " + targetIdentity.Name + " running the target process has no write permission to folder:" + newLoggingDirectory + ", Details:" + e.Message, "RTA Error");
          permissionSet = true;
          return false;
        }
        catch (SecurityException)
        {
          LogWarningAndSetPermissions("RTA: the user account " + targetIdentity.Name + " running the target process has no write permission to folder:" + newLoggingDirectory, "RTA Error");
          permissionSet = true;
          return false;
        }
      }
      catch
      {
        return true;
      }
      finally
      {
        try
        {
          // Switches back to this process's identity before the ACL change below; errors in this
          // block are swallowed.
          if (self != null)
          {
            WindowsImpersonationContext selfContext = self.Impersonate();
          }
          if (permissionSet)
          {
            DirectorySecurity ds = Directory.GetAccessControl(newLoggingDirectory);
            ds.AddAccessRule(new FileSystemAccessRule(targetIdentity.Name, FileSystemRights.FullControl, AccessControlType.Allow));
            Directory.SetAccessControl(newLoggingDirectory, ds);
          }
        }
        catch
        {
        }
      }
      return true;
    }

    private static void LogWarningAndSetPermissions(string s, string title)
    {
      AdminChecker.Log(null, "#RTA-" + title + ":" + s);
    }

    private static void CheckWritable(string newLoggingDirectory)
    {
      // A tick-count file name is created and then deleted; either step throws if the active
      // identity cannot write there.
      string testFile = Path.Combine(newLoggingDirectory, DateTime.Now.Ticks.ToString());
      File.CreateText(testFile).Close();
      File.Delete(testFile);
    }

    /// <summary>
    /// Ignores state and uses the Process field; any exception escaping the listener ends the work
    /// item silently.
    /// </summary>
    private void RunListener(object state)
    {
      try
      {
        StartListenerInThreadPool(Process);
      }
      catch
      {
      }
    }

    private void StartListenerInThreadPool(object state)
    {
      Process process = state as Process;
      if (process == null)
      {
        return;
      }

      // The pipe name ties the channel to the target: process id 1234 gives RTA_1234. The ACL
      // gives the current user full control and, if the target runs as another user, read/write to
      // that user.
      string sName = string.Format("RTA_{0}", process.Id);
      PipeSecurity ps = new PipeSecurity();
      SecurityIdentifier ownSid = WindowsIdentity.GetCurrent().User;
      ps.AddAccessRule(new PipeAccessRule(ownSid, PipeAccessRights.FullControl, AccessControlType.Allow));
      SecurityIdentifier targetSid = GetProcessUserSid(process);
      if (targetSid != null && !targetSid.Equals(ownSid))
      {
        ps.AddAccessRule(new PipeAccessRule(targetSid, PipeAccessRights.ReadWrite, AccessControlType.Allow));
      }
      // A -1 instance count is the unlimited value of NamedPipeServerStream; if construction fails
      // the property keeps its old value, and while it is null the loop only sleeps.
      try { NotificationPipe2MyTraceSession = new NamedPipeServerStream(sName, PipeDirection.InOut, -1, PipeTransmissionMode.Byte, PipeOptions.None, 8096 + 98, 4096, ps); }
      catch { }
      byte[] data = new byte[16384];
      // The loop ends when Disposed is seen, when waiting for a client fails with a broken pipe,
      // or when an exception occurs while the pipe is null; most other errors cause a 100 ms pause
      // and another pass.
      while (true)
      {
        if (this.Disposed) return;
        try
        {
          if (NotificationPipe2MyTraceSession == null)
          {
            Thread.Sleep(100);
            continue;
          }

          if (NotificationPipe2MyTraceSession.IsConnected == false)
          {
            try
            {
              NotificationPipe2MyTraceSession.WaitForConnection();
            }
            catch (IOException ex)
            {
              if (this.Disposed) break;
              Log("#RTANT-" + ex);
              if (ex.Message.StartsWith("Pipe is broken") || ex.TargetSite.Name.Contains("CheckConnectOperationsServer"))
              {
                break;
              }
              else
              { Thread.Sleep(100); }
            }
            catch (System.Exception e)
            {
              if (Disposed) return;
              Log("#RTANT-" + e);
            }
          }//if (NotificationPipe2MyTraceSession.IsConnected == false)

          // Only the first 4096 bytes of the buffer are used; a read returning fewer bytes is
          // logged and dropped, so a message is handled only when one Read returns exactly 4096
          // bytes.
          int pArrLength = NotificationPipe2MyTraceSession.Read(data, 0, 4096);
          Log(string.Format("#RTANT- {0} bytes", pArrLength));
          if (pArrLength == 4096)       // Have we read the whole msg?
          {
            try
            { ReadAndCheckMsgID(data); }
            catch { }
          }

          continue;
        }
        catch (IOException)
        {
          if (Disposed) break;
          if (NotificationPipe2MyTraceSession == null) break;
          Thread.Sleep(100);
          continue;
        }
        catch (System.Exception e)
        {
          if (Disposed) return;
          Log("#RTANL-" + e);
          if (NotificationPipe2MyTraceSession == null) break;
          Thread.Sleep(100);
          continue;
        }
        finally
        {
          // Resetting a server pipe whose client has gone lets the next pass call
          // WaitForConnection for a new client.
          if (NotificationPipe2MyTraceSession != null && NotificationPipe2MyTraceSession.IsConnected==false)
          {
            try { NotificationPipe2MyTraceSession.Disconnect(); }
            catch { }
          }
        }
      }
    }

    private static SecurityIdentifier GetProcessUserSid(Process process)
    {
      try
      {
        WindowsIdentity identity = AdminChecker.GetWindowsIdentity(process);
        return identity != null ? identity.User : null;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// A message is a 4-byte id and a 4-byte payload length, in the machine's byte order, followed
    /// by the payload at offset 8. Id 255 and length 0 return false; id 32 is decoded as counters
    /// and any other id as text. Length 10 copies bytes 8 to 17; a length reaching past the buffer
    /// makes GetRange throw, which the caller swallows.
    /// </summary>
    private bool ReadAndCheckMsgID(byte[] data)
    {
      int MsgID = BitConverter.ToInt32(data, 0);
      if (MsgID == 255)    // Client wants to diconnect.
      {
        Log("->Rx: T1234");
        return false;
      }
      long dataLength = BitConverter.ToInt32(data, 4);
      if (dataLength == 0)        // No data send. Start all over.
      {
        Log("->Rx: T1240");
        return false;
      }
      List<byte> receivedPayload = new List<byte>(data);
      var dataNew = receivedPayload.GetRange(8, (int)dataLength).ToArray();

      if (MsgID == 32)
      {
        ReadOnlineInfos(dataNew, (int)dataLength);
      }
      else
      {
        ReadSimpleTextMessage(dataNew, (int)dataLength);
      }
      return true;
    }

    /// <summary>
    /// The payload layout is eight Int32 counters at offsets 0 to 28, an Int64 CPU time at 32,
    /// Int32 GC and lock counts at 40 and 44, and a UInt32 stack thread id at 48, 52 bytes in all.
    /// </summary>
    private void ReadOnlineInfos(byte[] dataNew, int length)
    {

      int Allocs, Exceptions, JIT, IO, Socket, Registry, Debug, Stacks, Locks; ;
      long CpuTime;

      Allocs = BitConverter.ToInt32(dataNew, 0);
      Exceptions = BitConverter.ToInt32(dataNew, 4);
      JIT = BitConverter.ToInt32(dataNew, 8);
      IO = BitConverter.ToInt32(dataNew, 12);
      Socket = BitConverter.ToInt32(dataNew, 16);
      Registry = BitConverter.ToInt32(dataNew, 20);
      Debug = BitConverter.ToInt32(dataNew, 24);
      Stacks = BitConverter.ToInt32(dataNew, 28);
      CpuTime = BitConverter.ToInt64(dataNew, 32);
      int gcs = BitConverter.ToInt32(dataNew, 40);
      Locks = BitConverter.ToInt32(dataNew, 44);
      uint StackID = BitConverter.ToUInt32(dataNew, 48);
      var info = new OnlineInfos() { allocs = Allocs, gCs = gcs, exceptions = Exceptions, jit = JIT, io = IO, socket = Socket, registry = Registry, debug = Debug, stacks = Stacks, cpuTime = CpuTime, locks = Locks, StackThreadId = StackID };
      // Reading the event into a local before the null check avoids a null call if a handler is
      // removed on another thread.
      OnlineInfoDelegate hnd = OnlineInfosReceived;
      if (hnd == null)
        return;
      hnd(this, info);
    }

    /// <summary>
    /// The whole message is dropped if any character is 1 to 8, 14 to 31, or 0x7F and above, so
    /// NUL, tab, line feed and carriage return pass; "Done\r\n" is logged and raised.
    /// </summary>
    private void ReadSimpleTextMessage(byte[] payload, int length)
    {
      string strMsg = System.Text.Encoding.ASCII.GetString(payload, 0, length);
      for (int i =0; i< strMsg.Length; i++ )
      {
        if (strMsg[i] >= 1 && strMsg[i] <= 8 ||
          strMsg[i] >= 14 && strMsg[i] <= 31 ||
          strMsg[i] >= 0x7f
          )
        { return; }
      }  
      Log("#RTANT-" + strMsg);

      strMsg = strMsg.Replace("\b", ""); //(char)8
      var hnd = DebugMessageReceived;
      if (hnd == null) return;
        hnd(this, strMsg);
    
    }

    /// <summary>
    /// Connect has no timeout, so this blocks until a local server named pName exists; the returned
    /// pipe belongs to the caller.
    /// </summary>
    public NamedPipeClientStream CreatePipe2Tracee(string pName)
    {
      PipeOptions po = PipeOptions.None;
      NamedPipeClientStream pipe = new NamedPipeClientStream(".", pName, PipeDirection.InOut, po);
      Log("#RTA-Connecting to target process...");
      if (!pipe.IsConnected) pipe.Connect();
      Log("#RTA-Connected to target process.");
      return pipe;
    }

    /// <summary>
    /// Disposed is set before the pipe closes, so a listener blocked in WaitForConnection or Read
    /// stops instead of retrying when that call fails.
    /// </summary>
    public void Dispose()
    {
      Disposed = true;
      if (NotificationPipe2MyTraceSession != null)
      {
        if (NotificationPipe2MyTraceSession.IsConnected)
        {
          NotificationPipe2MyTraceSession.Disconnect();
        }
        NotificationPipe2MyTraceSession.Dispose();
      }
    }

    /// <summary>
    /// HasExited is checked before and after Refresh so the sample comes only from a running
    /// process; StartTime marks when CpuTime was taken, and any failure leaves both unchanged.
    /// </summary>
    public void StoreProcessTimes()
    {
      try
      {
        if (Process == null) return;
        if (Process.HasExited)
        { return; }
        Process.Refresh();
        if (Process.HasExited) return;

        CpuTime = Process.TotalProcessorTime;
        StartTime = DateTime.Now;
      }
      catch { }
    }

    public TimeSpan CpuTime { get; set; }
    DateTime StartTime { get; set; } = DateTime.Now;
    public Forms.TraceJob TraceJob { get; set; }
    internal IProgressContext Context { get; set; }
    public bool WaitForResults { get; internal set; } = true;
  }
}
