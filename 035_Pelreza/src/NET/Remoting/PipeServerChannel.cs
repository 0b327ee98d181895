/*
 * Implements a .NET Remoting server channel over named pipes. Each constructor applies defaults
 * and optional properties, builds the channel URI data and the server sink chain, and starts a
 * background listener thread. If no sink chain is given, it uses a binary formatter. The listener
 * creates a PipeConnection, waits for a client, and hands the pipe to a new background thread
 * through the shared m_pipe field. It then blocks on m_imReady until that thread has taken the
 * pipe. Each connection thread reads requests in a loop, passes them through the sink chain and
 * writes the replies; on any exception it sends the error text and disposes the pipe.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Collections;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;
using NET;
using ProfileFilterDocuments;
namespace NET.Remoting
{
    [ComVisible (true)]
    public class PipeServerChannel : IChannelReceiver
    {
        /// <summary>
        /// Impersonation token given to every PipeConnection the listener creates. It is zero
        /// unless the impersonationToken property supplies one.
        /// </summary>
        IntPtr m_hToken = IntPtr.Zero;
        private const int PRIORITY = 1;
        private const string NAME = "Pipe";
        private const string SCHEME = "pipe";
        private int m_maxConnections;
        /// <summary>
        /// Returned as ChannelName. It defaults to the current process name, and the name property
        /// overrides it.
        /// </summary>
        private string m_processName;
        private string m_pipeName;
        private Thread m_listenerThread;
        private AutoResetEvent m_imReady;
        private IServerChannelSinkProvider m_sinkChainProvider;
        private ServerSinkHolder m_sinkChain;
        private ChannelDataStore m_channelData;
        /// <summary>
        /// Hand-off slot between ListenerLoop and NewConnection. It holds a pipe only from a
        /// successful Connect until the connection thread takes it.
        /// </summary>
        private PipeConnection m_pipe;

        public PipeServerChannel(string name)
        {
            m_pipeName = name;

            InitializeDefaults();
            ApplyProperties(null);
            InitializeChannel(null);
        }

        /// <summary>
        /// With this constructor, m_pipeName is set only by a portName property.
        /// </summary>
        public PipeServerChannel(IDictionary properties,
                                  IServerChannelSinkProvider serverProviderChain)
        {
            InitializeDefaults();
            ApplyProperties(properties);
            InitializeChannel(serverProviderChain);
        }

        internal string PipeName
        {
            get 
            {
                return m_pipeName;
            }
        }

        internal void InitializeDefaults()
        {
            m_maxConnections = 1;
            m_processName = Process.GetCurrentProcess().ProcessName;
        }

        internal void ApplyProperties(IDictionary properties)
        {
            if (properties == null)
                return;

            IDictionaryEnumerator myEnum = properties.GetEnumerator();
            
            while (myEnum.MoveNext())
            {
                DictionaryEntry entry = (DictionaryEntry)myEnum.Current;

                // Unrecognized keys fall through the switch and are ignored.
                switch ((string)entry.Key)
                {
                    case "name":
                        m_processName = (string)entry.Value;
                        break;
                    case "maxConnections":
                        m_maxConnections = Convert.ToInt32(entry.Value);
                        break;
                    case "portName":
                        m_pipeName = (string)entry.Value;
                        // A portName of localhost, in any letter case, is replaced by a new GUID
                        // string, so each construction gets a different pipe name.
                        if (String.Compare(m_pipeName, "localhost", true) == 0)
                            m_pipeName = Guid.NewGuid().ToString();
                        break;
                    case "impersonationToken":
                        m_hToken = (IntPtr)entry.Value;
                        break;
                }
            }
        }

        internal void InitializeChannel(IServerChannelSinkProvider sinkChainProvider)
        {
            m_listenerThread = null;
            m_imReady = new AutoResetEvent(false);

            // setup ChannelData, it will be visible to sinks
            m_channelData = new ChannelDataStore(null);
            m_channelData.ChannelUris = new string[1];
            m_channelData.ChannelUris[0] = String.Format(@"{0}://{1}.{2}", SCHEME, Environment.MachineName, m_pipeName);

            m_sinkChainProvider = sinkChainProvider;

            if (m_sinkChainProvider == null)
                m_sinkChainProvider = CreateDefaultServerProviderChain();

            // Every provider in the chain receives the same ChannelDataStore before the sink chain
            // is created.
            for (IServerChannelSinkProvider provider = m_sinkChainProvider;
                 provider != null;
                 provider = provider.Next)
                provider.GetChannelData(m_channelData);

            m_sinkChain = new ServerSinkHolder(ChannelServices.CreateServerChannelSinkChain(m_sinkChainProvider, this));

            StartListening(null);
        }

        private IServerChannelSinkProvider CreateDefaultServerProviderChain()
        {
            return new BinaryServerFormatterSinkProvider();
        }

        #region IChannel Members

        public string ChannelName
        {
            get
            {
                return m_processName;
            }
        }

        public int ChannelPriority
        {
            get
            {
                return PRIORITY;
            }
        }

        public string Parse(string url, out string uri)
        {
            return PipeConnection.ParseURL(url, out uri);
        }

        #endregion

        #region IChannelReciever Members

        public string[] GetUrlsForUri(string objuri)
        {
            string[] retVal = new String[1];

            if (! objuri.StartsWith("/"))
                objuri = "/" + objuri;

            retVal[0] = String.Format(@"{0}://{1}.{2}{3}", SCHEME, Environment.MachineName, m_pipeName, objuri);
            
            return retVal;
        }

        public void StartListening(Object data)
        {    
            // start the listener loop in it's own thread
            m_listenerThread = new Thread(new ThreadStart(ListenerLoop));
            m_listenerThread.IsBackground = true;
            m_listenerThread.Start();
        }
        
        public void StopListening(Object data)
        {
            if (m_listenerThread != null)
            {
                // Abort ends only the listener loop; connection threads already serving pipes keep
                // running.
                m_listenerThread.Abort();
                m_listenerThread = null;
            }
        }

        #endregion

        #region ISink Members

        public object ChannelData
        {
            get {return m_channelData; }
        }

        #endregion

        #region implementation
        private void ListenerLoop()
        {
            ThreadStart tsNewConn = new ThreadStart(NewConnection);

            Thread.CurrentThread.IsBackground = true;

            while (true)
            {
                try
                {
                    m_pipe = new PipeConnection(m_pipeName, true, m_hToken);

                    // A false result throws, the catch below discards the exception, and the loop
                    // starts over with a new PipeConnection.
                    bool connected_ok = m_pipe.Connect();

                    if (! connected_ok)
                    {
                        throw new PipeIOException( "Error while listening for data: " +
                                          Marshal.GetLastWin32Error());
                    }

                    // serve the connection in its own thread and wait
                    // until that thread has taken over the pipe
                    Thread newSinkThread = new Thread(tsNewConn);
                    newSinkThread.IsBackground = true;
                    newSinkThread.Start();

                    // Waiting here keeps the next iteration from overwriting m_pipe before
                    // NewConnection has copied it.
                    m_imReady.WaitOne();
                }
                catch (Exception)
                {
                }
            }
        }

        private void NewConnection()
        {
            // The pipe is copied and the field cleared before signalling. This lets the listener
            // reuse m_pipe, and Dispose will not touch a pipe this thread owns.
            PipeConnection pipe = m_pipe;
            m_pipe = null;
            m_imReady.Set();

            try
            {
                // keep serving requests on this connection until it fails
                while (true)
                {
                    // Each request is read in a fixed order: framing, transport headers, body
                    // stream, then a 16-bit value that is read and discarded.
                    pipe.ReadFraming();
                    ITransportHeaders headers = pipe.ReadHeaders();
                    headers["__CustomErrorsEnabled"] = false;
                    Stream inputStream = pipe.ReadStream();
                    pipe.ReadUInt16();
                        
                    ServerChannelSinkStack sinkStack = new ServerChannelSinkStack();
                    // Pushing this channel's sink holder lets asynchronous processing route its
                    // response back through the stack.
                    sinkStack.Push(this.m_sinkChain,null);

                    IMessage returnMessage;
                    ITransportHeaders outTransportHeaders;
                    Stream outStream;
                    ServerProcessing spres = m_sinkChain.NextChannelSink.ProcessMessage(
                      sinkStack,null,headers,inputStream,
                      out returnMessage,out outTransportHeaders,
                      out outStream);
    
                    // Complete writes the reply now, OneWay sends nothing, and Async stores the
                    // stack for the sink to finish later. In every case the loop goes on to read
                    // the next request.
                    switch (spres)
                    {
                        case ServerProcessing.Complete:
                            // Pop ourselves -- we don't want to AsyncProcessResponse
                            sinkStack.Pop(this.m_sinkChain);
                            SendResponse(pipe,outTransportHeaders,outStream);
                            break;
                        case ServerProcessing.OneWay:
                            break;
                        case ServerProcessing.Async:
                            // Do nothing..  the sink will figure out how to get back to the
                            // Response because it handed the sinkStack to the Message to 
                            // use later....
                            sinkStack.StoreAndDispatch(this.m_sinkChain,null);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from reading or processing ends this connection. Its text is
                // written back as an error reply, then the finally block disposes the pipe.
                SendErrorResponse(pipe,e.ToString());
            }
            finally
            {
                if (pipe != null)
                {
                    pipe.Dispose();
                }
            }
        }

        private void SendErrorResponse(PipeConnection ipcSocket,String message)
        {
            try
            {
                MemoryStream errorMessageStream;
                // The text is encoded as ASCII, so any character outside that range becomes a
                // question mark.
                errorMessageStream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(message));

                // we send framing s.t. the client understands it is receiving
                // an exception...
                ipcSocket.WriteFraming();
                ipcSocket.WriteStream(errorMessageStream);
                ipcSocket.Flush();
            }
            catch
            {
                // it is very possible that the other side
                // of the pipe doesnt exist
            }
        }

        private void SendResponse(PipeConnection ipcSocket,ITransportHeaders headers,Stream responseStream)
        {
            // A missing __HttpStatusCode header gives an empty status string, which is written
            // together with the headers.
            Object sc = headers["__HttpStatusCode"];
            String statusCode = (sc != null ? sc.ToString() : "");
            
            // send the response back to the client...

            ipcSocket.WriteFraming();
            ipcSocket.WriteRSyncReqFraming(statusCode,headers);
            ipcSocket.WriteStream(responseStream);
            ipcSocket.Flush();
        }

        #endregion

        public void Dispose()
        {
            // Stops the listener and disposes any pipe still waiting in the hand-off slot;
            // connection threads dispose their own pipes.
            StopListening(null);
            if (m_pipe != null)
            {
                m_pipe.Dispose();
                m_pipe = null;
            }
        }
    }
}
