/*
 * Declares the server side of a two-way channel. A client connects by passing itself, a response
 * channel name and a session key, optionally with a username and password. It can then disconnect
 * or invoke server methods by name, passing itself as the caller.
 */
using System.Runtime.InteropServices;

namespace NET.Remoting.TwoWay
{
    [ComVisible(true)]
    public interface ITwoWayRemotingServer
    {
        bool Ping();

        void Connect(ITwoWayRemotingClient remotingClient, string responseChannelName, string sessionKey);

        void Connect(
            ITwoWayRemotingClient remotingClient,
            string responseChannelName,
            string sessionKey,
            string username,
            string password);

        void Disconnect(ITwoWayRemotingClient remotingClient, string sessionKey);

        object CallServerMethod(ITwoWayRemotingClient remotingClient, string methodName, params object[] methodArgs);
    }
}
