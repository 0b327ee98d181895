using System;
using System.Diagnostics;
using System.Net;

namespace Metadata
{
    /// <summary>
    /// Host names of the recording API: "server[:port]" strings, whether a name is this machine,
    /// and how the local trace agent is started.
    /// </summary>
    internal static class MachineHelper
    {
        /// <summary>
        /// "server:34000" gives "server" and sets port to 34000; a name without a port leaves port
        /// as it is.
        /// </summary>
        internal static string SplitServerNameAndPort(string serverNameAndPort, ref int port)
        {
            string[] parts = serverNameAndPort.Split(':');
            if (parts.Length == 2)
            {
                port = int.Parse(parts[1]);
                return parts[0];
            }
            return serverNameAndPort;
        }

        /// <summary>
        /// True for this machine's name, "localhost", "." and any address or name that resolves to
        /// a loopback address or to one of this machine's addresses. A port after the name is
        /// ignored.
        /// </summary>
        internal static bool IsLocalMachine(string serverName)
        {
            int port = 0;
            string name = SplitServerNameAndPort(serverName, ref port);
            if (name == "." || string.Equals(name, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(name, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(name, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase))
                return true;
            try
            {
                var local = Dns.GetHostAddresses(Dns.GetHostName());
                foreach (IPAddress address in Dns.GetHostAddresses(name))
                {
                    if (IPAddress.IsLoopback(address) || Array.IndexOf(local, address) >= 0)
                        return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// The agent is started directly, without a console window of its own.
        /// </summary>
        internal static void PrepareStartInfo(ProcessStartInfo startInfo)
        {
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
        }
    }
}
