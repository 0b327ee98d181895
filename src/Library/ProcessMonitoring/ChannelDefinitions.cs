using System.IO;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;

namespace ProcessMonitoring
{
    /// <summary>
    /// Commands and answers as serialized objects over a connected socket.
    /// </summary>
    public class ChannelDefinitions
    {
        /// <summary>
        /// A request's channel: the socket it came on, the transport of that socket, and the way
        /// to answer it.
        /// </summary>
        public class MessageChannel
        {
            public Socket ClientSocket;
            public ChannelDefinitions Transport;

            public virtual void SignalOperationComplete(object reply)
            {
                Transport.Send(ClientSocket, reply);
            }
        }

        public void Send(Socket socket, object message)
        {
            new BinaryFormatter().Serialize(new NetworkStream(socket), message);
        }

        /// <summary>
        /// False when no answer came within the wait time.
        /// </summary>
        public bool SendCommand(Socket socket, object command, out object answer, int waitTimeInMS)
        {
            answer = null;
            Send(socket, command);
            if (!socket.Poll(waitTimeInMS * 1000, SelectMode.SelectRead))
                return false;
            answer = new BinaryFormatter().Deserialize(new NetworkStream(socket));
            return true;
        }
    }
}
