using Pelreza.SpeedTrace.Recording;
using ProcessMonitoring;

namespace Pelreza.SpeedTrace.TraceAgent
{
    /// <summary>
    /// The agent's end of the datagram protocol: it receives the clients' requests on the agent
    /// port of this machine.
    /// </summary>
    public class ClientLink : AgentCommunicator
    {
        public ClientLink(int port) : base(null, port, true)
        {
        }

        /// <summary>
        /// One request of a client, and the way back to that client.
        /// </summary>
        public class Channel : ChannelDefinitions.MessageChannel
        {
            public readonly ReceivedInfo client;

            public Channel(ReceivedInfo client)
            {
                this.client = client;
            }

            public object Request
            {
                get { return client._objectReceived; }
            }

            public void SendDatagram(object answer)
            {
                client._beginInvoke_delegate(answer);
            }

            public override void SignalOperationComplete(object reply)
            {
                SendDatagram(reply);
            }
        }
    }
}
