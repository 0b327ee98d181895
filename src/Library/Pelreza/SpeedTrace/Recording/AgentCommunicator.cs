using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Pelreza.SpeedTrace.TraceAgent.RemoteObject;

namespace Pelreza.SpeedTrace.Recording
{
    /// <summary>
    /// One end of the trace agent's datagram protocol. A client talks to the agent at host:port;
    /// the agent itself listens on its port. Each datagram holds one serialized
    /// { id, isReply, body }: a request waits for the reply with its id, and a request from the
    /// other side goes to the listener registered for its body's type, which answers through
    /// ReceivedInfo._beginInvoke_delegate.
    /// </summary>
    public class AgentCommunicator : IDisposable
    {
        public delegate void ReceiveCallback(AgentCommunicator com, ReceivedInfo receivedInfo);

        /// <summary>
        /// A request from the other side: its body, its sender and the way to answer it.
        /// </summary>
        public class ReceivedInfo
        {
            public object _objectReceived;
            public EndPoint RemoteEndPoint;
            public Action<object> _beginInvoke_delegate;
        }

        private static readonly object NoReply = new object();

        private readonly Socket _socket;
        private readonly Dictionary<Type, ReceiveCallback> _listeners = new Dictionary<Type, ReceiveCallback>();
        private readonly Dictionary<int, object> _replies = new Dictionary<int, object>();
        private int _lastId;
        private volatile bool _disposed;

        /// <summary>
        /// With listen set, the communicator receives on port of every address of this machine;
        /// otherwise it talks to host:port from a port of its own.
        /// </summary>
        public AgentCommunicator(string host, int port, bool listen)
        {
            _socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Dgram, ProtocolType.Udp) { DualMode = true };
            _socket.Bind(new IPEndPoint(IPAddress.IPv6Any, listen ? port : 0));
            Port = port;
            if (!listen)
                ServerAddress = Dns.GetHostAddresses(host)[0];
            new Thread(ReceiveLoop) { IsBackground = true, Name = "AgentCommunicator" }.Start();
        }

        public IPAddress ServerAddress { get; set; }

        public int Port { get; private set; }

        public string SessionId { get; set; }

        /// <summary>
        /// Makes this communicator known to the agent, which then sends its callbacks here. False
        /// when the agent does not answer.
        /// </summary>
        public bool SendRegistrationMessage()
        {
            object response;
            return SendMessageWaitResponse(null, CreateMsgTypeMessage(Msg.s_YouThere), out response, 5000);
        }

        /// <summary>
        /// A command for the agent: "type$sessionId", with "#pid" added for one process of the
        /// session (0 means all of them).
        /// </summary>
        public string CreateMsgTypeMessage(string msgType)
        {
            return msgType + "$" + SessionId;
        }

        public string CreateMsgTypeMessage(string msgType, int pid)
        {
            return CreateMsgTypeMessage(msgType) + "#" + pid;
        }

        public void AddMessageListener(Type type, ReceiveCallback callback)
        {
            lock (_listeners)
                _listeners[type] = callback;
        }

        /// <summary>
        /// Sends msg to target (null: the agent at ServerAddress and Port) and waits up to
        /// timeout ms for its reply. False when no reply came.
        /// </summary>
        public bool SendMessageWaitResponse(EndPoint target, object msg, out object response, int timeout)
        {
            int id = Interlocked.Increment(ref _lastId);
            DateTime deadline = DateTime.UtcNow.AddMilliseconds(timeout);
            lock (_replies)
            {
                _replies[id] = NoReply;
                Send(target ?? new IPEndPoint(ServerAddress, Port), id, false, msg);
                while (_replies[id] == NoReply && !_disposed)
                {
                    TimeSpan left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(_replies, left))
                        break;
                }
                response = _replies[id] == NoReply ? null : _replies[id];
                bool answered = _replies[id] != NoReply;
                _replies.Remove(id);
                return answered;
            }
        }

        private void Send(EndPoint to, int id, bool isReply, object body)
        {
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, new object[] { id, isReply, body });
            _socket.SendTo(stream.GetBuffer(), (int)stream.Length, SocketFlags.None, to);
        }

        private void ReceiveLoop()
        {
            var buffer = new byte[65536];
            while (!_disposed)
            {
                EndPoint from = new IPEndPoint(IPAddress.IPv6Any, 0);
                object[] packet;
                try
                {
                    int length = _socket.ReceiveFrom(buffer, ref from);
                    packet = (object[])new BinaryFormatter().Deserialize(new MemoryStream(buffer, 0, length));
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (Exception)
                {
                    // a datagram of another kind, or an error report of the network
                    continue;
                }

                int id = (int)packet[0];
                object body = packet[2];
                if ((bool)packet[1])
                {
                    lock (_replies)
                    {
                        if (_replies.ContainsKey(id) && _replies[id] == NoReply)
                        {
                            _replies[id] = body;
                            Monitor.PulseAll(_replies);
                        }
                    }
                    continue;
                }

                ReceiveCallback callback = null;
                lock (_listeners)
                {
                    if (body != null)
                        _listeners.TryGetValue(body.GetType(), out callback);
                }
                if (callback == null)
                    continue;
                EndPoint sender = from;
                var info = new ReceivedInfo { _objectReceived = body, RemoteEndPoint = sender };
                info._beginInvoke_delegate = reply => Send(sender, id, true, reply);
                ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        callback(this, info);
                    }
                    catch (Exception e)
                    {
                        // a request its listener could not handle goes unanswered
                        System.Diagnostics.Trace.WriteLine(e);
                    }
                });
            }
        }

        public void Dispose()
        {
            _disposed = true;
            _socket.Close();
            lock (_replies)
                Monitor.PulseAll(_replies);
        }
    }
}
