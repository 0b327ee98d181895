/*
 * Connects to a .NET Remoting service over an IPC channel, and starts the application with the
 * "/IDE" argument when the service does not answer. The connection is held in a static field, so
 * all instances share it. Both the constructor and OptimizeRecordingFilter reconnect before use.
 * The channel name includes a port number read from the registry value "IDEPort", and it falls
 * back to 8085 when the value is missing or cannot be converted.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Pelreza.SpeedTrace.Migration;
using System.Threading;

namespace Analysis
{
	internal sealed class RemotingConnector
	{
		private static Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom2 room;
		public RemotingConnector()
		{
		    bool serverStarted = false;
		    room = this.Connect(ref serverStarted);
		}
		private static readonly string serviceName = "STP_IDERemotingServer";
		public bool IsConnected { get { return room != null; } }
		/// <summary>
		/// Returns false when no connection can be made. The client is detached and reattached with
		/// null before the project filter call is forwarded.
		/// </summary>
		public bool OptimizeRecordingFilter(System.Guid projectId, string first, string second)
		{
		    bool serverStarted = false;
		    room = this.Connect(ref serverStarted);
		    if (room == null)
		        return false;
		    if (room != null)
		    {
		        room.DetachClient(null);
		        room.AttachClient(null);
		    }
		    return room.OptimizeTraceProjectsRecordingFilter2(projectId, first, second);
		}
		/// <summary>
		/// Activator.GetObject only builds a proxy, so the Test call is what actually probes the
		/// server. serverStarted is set to true whenever a launch is attempted, even if it fails.
		/// After a successful launch, the proxy created before the launch is returned.
		/// </summary>
		private Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom2 Connect(ref bool serverStarted)
		{
		    serverStarted = false;
		    var proxy = (Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom2)Activator.GetObject(typeof(Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom2), ServerUrl);
		    try
		    {
		        proxy.Test();
		        return proxy;
		    }
		    catch { }
		    serverStarted = true;
		    if (!StartServer())
		        return null;
		    return proxy;
		}
		private bool StartServer()
		{
		    var appDirectory = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AppDir;
		    var startInfo = new ProcessStartInfo()
		    {
		        WorkingDirectory = appDirectory,
		        FileName = "Pelreza.SpeedTrace.SpeedTrace.exe",
		        Arguments = "/IDE",
		    };
		    try
		    {
		        Process.Start(startInfo);
		    }
		    catch
		    {
		        return false;
		    }
		    // There are 10000 / 100 = 100 probes with 100 ms sleeps, so the wait is about ten
		    // seconds plus call time.
		    var timeout = 10000;
		    var interval = 100;
		    var attempts = timeout / interval;
		    for (int attempt = 0; attempt < attempts; attempt++)
		    {
		        try
		        {
		            var proxy = (Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom2)Activator.GetObject(typeof(Pelreza.SpeedTrace.Communication.Remoting.ISTPRoom2), ServerUrl);
		            proxy.Test();
		            return true;
		        }
		        catch (Exception)
		        {
		            Thread.Sleep(100);
		        }
		    }
		    return false;
		}
		private static string ServerUrl { get { return string.Format("ipc://StpIdeChannel{0}/{1}", Port, ServiceName); } }
		private static string ServiceName { get { return serviceName; } }
		private static int Port
		{
		    get
		    {
		        int port = 8085;
		        try
		        {
		            object value = Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.GetRegistryObject("IDEPort");
		            if (value != null)
		                port = System.Convert.ToInt32(value);
		        }
		        catch { }
		        return port;
		    }
		}
	}
}
