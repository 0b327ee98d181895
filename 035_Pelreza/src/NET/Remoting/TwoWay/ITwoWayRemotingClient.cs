/*
 * Declares the callbacks a server can invoke on a connected client: a liveness ping, method calls
 * by name for a session key, and notices for accepted, denied and dropped connections.
 */
using System.Runtime.InteropServices;

namespace NET.Remoting.TwoWay
{
    [ComVisible(true)]
    public interface ITwoWayRemotingClient
    {
        bool Ping();

        object CallClientMethod(string sessionKey, string methodName, params object[] methodArgs);

        void OnConnectionAccepted(ConnectionRequestResultEventArgs e);

        void OnConnectionDenied(ConnectionRequestResultEventArgs e);

        void OnDisconnected(string reason);
    }
}
