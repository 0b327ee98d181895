using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Collections;
using System.Security.Principal;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting.Lifetime;
using NET.Remoting.Channels;

namespace NET.Remoting
{
    /// <summary>
    /// Provides a pipe remoting client class.
    /// </summary>
    /// <typeparam name="ObjectType">The remoting object.</typeparam>
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class PipeRemotingClient<ObjectType>
    {
        /// <summary>
        /// The pipe channel.
        /// </summary>
        private PipeClientChannel channel = null;
        /// <summary>
        /// The channel properties.
        /// </summary>
        private IDictionary channelProperties = null;
        /// <summary>
        /// The remoting object.
        /// </summary>
        private ObjectType remotingObject = default(ObjectType);
        /// <summary>
        /// The port
        /// </summary>
        private int port = 0;

        /// <summary>
        /// The client channel sink
        /// </summary>
        private IClientChannelSinkProvider clientChannelSink = null;
        /// <summary>
        /// The client formatter
        /// </summary>
        private BinaryClientFormatterSinkProvider clientFormatter = null;
        /// <summary>
        /// The security params
        /// </summary>
        private IDictionary securityParams = null;

        /// <summary>
        /// The _service URI
        /// </summary>
        private string _serviceUri = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="PipeRemotingClient{ObjectType}" /> class.
        /// </summary>
        /// <param name="channelName">Name of the channel.</param>
        /// <param name="serviceUri">The service URI.</param>
        /// <param name="port">The port.</param>
        /// <param name="customerID">The customer identifier.</param>
        /// <param name="extensionNumber">The extension number.</param>
        /// <param name="password">The password.</param>
        public PipeRemotingClient(string channelName, string serviceUri, int port, int customerID, int extensionNumber, string password)
        {
            _serviceUri = serviceUri;

            this.port = (int)port;
            // These credentials are kept for the lifetime of the client, because both a rebuilt
            // sink chain and every new proxy are filled from them.
            securityParams = new Hashtable();
            securityParams["customerid"] = customerID;
            securityParams["extension"] = extensionNumber;
            securityParams["password"] = password;

            clientChannelSink = new SecureClientChannelSinkProvider(securityParams, null);
            clientFormatter = new BinaryClientFormatterSinkProvider();
            // The formatter runs first on outgoing calls and hands serialized messages to the
            // secure sink. This is the reverse of the server, where the secure sink comes before
            // the formatter.
            clientFormatter.Next = clientChannelSink;

            channelProperties = new Hashtable();
            // This must equal the serviceUri the PipeRemotingServer was created with.
            channelProperties["portName"] = serviceUri;
            channel = new PipeClientChannel(channelProperties, clientFormatter);
        }

        /// <summary>
        /// Connects to the remoting method.
        /// </summary>
        public void Connect()
        {
           
            // After Disconnect the channel is null. It is rebuilt here from the credentials and
            // properties the constructor kept, so Connect can follow Disconnect.
            if (channel == null)
            {
                clientChannelSink = new SecureClientChannelSinkProvider(securityParams, null);
                clientFormatter = new BinaryClientFormatterSinkProvider();
                clientFormatter.Next = clientChannelSink;
                channel = new PipeClientChannel(channelProperties, clientFormatter);
            }
            // RegisterChannel throws if a channel with the same name is already registered. This
            // check lets Connect be called again without unregistering first.
            if (ChannelServices.GetChannel(channel.ChannelName) == null)
            {
                ChannelServices.RegisterChannel(channel, false);
            }
            CreateRemotingObject();
        }

        /// <summary>
        /// Disconnects from the remoting method.
        /// </summary>
        public void Disconnect()
        {
            // The proxy is dropped before its channel is unregistered.
            NullifyRemotingObject();
            if (channel != null)
            {
                ChannelServices.UnregisterChannel(channel);
                channel = null;
            }
            clientFormatter = null;
            clientChannelSink = null;
            GC.Collect();
        }


        /// <summary>
        /// Gets the remoting object.
        /// </summary>
        /// <value>
        /// The remoting object.
        /// </value>
        public ObjectType RemotingObject
        {
            get
            {
                return remotingObject;
            }
        }


        /// <summary>
        /// Creates the remoting object.
        /// </summary>
        private void CreateRemotingObject()
        {
            // Each Connect replaces the previous proxy, so references obtained earlier from
            // RemotingObject are no longer the current one.
            NullifyRemotingObject();
            remotingObject = (ObjectType)Activator.GetObject(typeof(ObjectType), "pipe://" + _serviceUri);
            IDictionary sinkProperties = ChannelServices.GetChannelSinkProperties(remotingObject);
            // These keys must match the names SecureServerSinkProvider tells the server sink to
            // read ("customerid", "extension", "password"). They are set on this proxy's own sink
            // chain, so a new proxy from each Connect needs them again.
            sinkProperties["customerid"] = securityParams["customerid"];
            sinkProperties["extension"] = securityParams["extension"];
            sinkProperties["password"] = securityParams["password"];
        }

        /// <summary>
        /// Nullifies the remoting object.
        /// </summary>
        private void NullifyRemotingObject()
        {
            remotingObject = default(ObjectType);
            GC.Collect();
        }
    }

    /// <summary>
    /// Provides a pipe remoting server class.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class PipeRemotingServer
    {
        /// <summary>
        /// The remoting object.
        /// </summary>
        private object remotingObject;
        /// <summary>
        /// The pipe channel.
        /// </summary>
        private PipeServerChannel channel;

        /// <summary>
        /// The on authentication
        /// </summary>
        public event EventHandler<AuthenticationEventArgs> OnAuthentication;
        /// <summary>
        /// The on management allowed
        /// </summary>
        public event EventHandler<ManagementAllowedEventArgs> OnManagementAllowed;

        /// <summary>
        /// Initializes a new instance of the <see cref="PipeRemotingServer" /> class.
        /// </summary>
        /// <param name="channelName">The name of the channel.</param>
        /// <param name="serviceUri">The service URI.</param>
        /// <param name="port">The port.</param>
        /// <param name="remotingObject">The remoting object.</param>
        public PipeRemotingServer(string channelName, string serviceUri, int port, object remotingObject)
        {
            IDictionary channelProp = new Hashtable();
            var instance = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
            string name = instance.Translate(typeof(NTAccount)).ToString();

            // The client constructor uses serviceUri as its portName too, so both sides must
            // receive the same serviceUri to meet on one pipe.
            channelProp["portName"] = serviceUri;
            this.remotingObject = remotingObject;
            SecureServerChannelSinkProvider securityHook = SecureServerSinkProvider();
            channel = new PipeServerChannel(channelProp, securityHook);

            // CustomErrorsMode is shared by every channel in the AppDomain, not just this one, and
            // Off lets clients see full server exception details.
            RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;
            // A MarshalByRefObject is served as this exact instance. Any other object only
            // supplies its type, and remoting creates and serves its own singleton instance of it.
            if (remotingObject is MarshalByRefObject)
                RemotingServices.Marshal((MarshalByRefObject)remotingObject, serviceUri);
            else
                RemotingConfiguration.RegisterWellKnownServiceType(remotingObject.GetType(), serviceUri, WellKnownObjectMode.Singleton);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PipeRemotingServer" /> class.
        /// </summary>
        /// <param name="channelName">The name of the channel.</param>
        /// <param name="serviceUri">The service URI.</param>
        /// <param name="port">The port.</param>
        /// <param name="remotingObject">The remoting object.</param>
        public PipeRemotingServer(string channelName, string serviceUri, int port, MarshalByRefObject remotingObject)
        {
            IDictionary channelProp = new Hashtable();
            var instance = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
            string name = instance.Translate(typeof(NTAccount)).ToString();

            channelProp["portName"] = serviceUri;
            this.remotingObject = remotingObject;
            SecureServerChannelSinkProvider securityHook = SecureServerSinkProvider();
            channel = new PipeServerChannel(channelProp, securityHook);
            
            // Only assigned when the current mode differs, because the setting is global to the
            // AppDomain.
            if(RemotingConfiguration.CustomErrorsMode != CustomErrorsModes.Off)
                RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;
            // The object is published under serviceUri as this exact instance. Clients reach it
            // only after StartServer registers the channel.
            ObjRef objectReference = RemotingServices.Marshal(remotingObject, serviceUri);
        }

        /// <summary>
        /// Creates the security sink.
        /// </summary>
        /// <returns></returns>
        private SecureServerChannelSinkProvider SecureServerSinkProvider()
        {
            IDictionary channelProps = new Hashtable();
            // These tell the server sink which message keys carry the credentials. They must stay
            // in step with the keys the client writes in CreateRemotingObject.
            channelProps["customerIdPropertyName"] = "customerid";
            channelProps["extensionPropertyName"] = "extension";
            channelProps["passwordPropertyName"] = "password";
            channelProps["placeholderPropertyName"] = "placeholder";
            SecureServerChannelSinkProvider securityHook = new SecureServerChannelSinkProvider(channelProps, null);


            // The sink's events are forwarded through this server's own events. Those events are
            // read when the sink raises, so handlers added after construction still receive them.
            securityHook.OnAuthentication += new EventHandler<AuthenticationEventArgs>(IPC_OnAuthentication);
            securityHook.OnManagementAllowed += new EventHandler<ManagementAllowedEventArgs>(IPC_OnManagementAllowed);
            BinaryServerFormatterSinkProvider formatter = new BinaryServerFormatterSinkProvider();
            // Low restricts deserialization to the types basic remoting calls need. Raising it
            // widens what a caller may send.
            formatter.TypeFilterLevel = TypeFilterLevel.Low;
            // Incoming requests pass the secure sink before the binary formatter sees them, so
            // authentication happens ahead of deserialization.
            securityHook.Next = formatter;
            return securityHook;
        }

        /// <summary>
        /// Handles the OnManagementAllowed event of the IPC control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ManagementAllowedEventArgs"/> instance containing the event data.</param>
        void IPC_OnManagementAllowed(object sender, ManagementAllowedEventArgs e)
        {
            // With no subscriber the event args are returned untouched, and the sink's own
            // defaults decide the outcome.
            if (OnManagementAllowed != null) OnManagementAllowed(sender, e);
        }

        /// <summary>
        /// Handles the OnAuthentication event of the IPC control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="AuthenticationEventArgs"/> instance containing the event data.</param>
        void IPC_OnAuthentication(object sender, AuthenticationEventArgs e)
        {
            if (OnAuthentication != null) OnAuthentication(sender, e);
        }

        /// <summary>
        /// Starts the server by registering its channel.
        /// </summary>
        public void StartServer()
        {
            // The channel is created in the constructor but carries no traffic until registered
            // here. Registering the same channel twice throws.
            ChannelServices.RegisterChannel(channel, false);
        }
        /// <summary>
        /// Stops the server by unregistering its channel.
        /// </summary>
        public void StopServer()
        {
            // All exceptions are swallowed, so stopping twice or before StartServer returns
            // silently.
            try
            {
                ChannelServices.UnregisterChannel(channel);
            }
            catch { }
        }
    }

    /// <summary>
    /// Provides an IPC remoting server class.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class IpcRemotingServer
    {
        /// <summary>
        /// The remoting object.
        /// </summary>
        private object remotingObject;
        /// <summary>
        /// The IPC channel.
        /// </summary>
        private IpcServerChannel channel;

        /// <summary>
        /// The on authentication
        /// </summary>
        public event EventHandler<AuthenticationEventArgs> OnAuthentication;
        /// <summary>
        /// The on management allowed
        /// </summary>
        public event EventHandler<ManagementAllowedEventArgs> OnManagementAllowed;

        /// <summary>
        /// Initializes a new instance of the <see cref="IpcRemotingServer" /> class.
        /// </summary>
        /// <param name="channelName">The name of the channel.</param>
        /// <param name="serviceUri">The service URI.</param>
        /// <param name="port">The port.</param>
        /// <param name="remotingObject">The remoting object.</param>
        public IpcRemotingServer(string channelName, string serviceUri, int port, object remotingObject)
        {
            IDictionary channelProp = new Hashtable();
            var instance = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
            string name = instance.Translate(typeof(NTAccount)).ToString();

            // For IPC the pipe name is the port as text, so port 9000 gives pipe name "9000". The
            // serviceUri only names the published object.
            channelProp["portName"] = port.ToString();
            // The group name comes from translating the BUILTIN\Users SID at run time because the
            // account name differs by system language. Translate throws if the SID cannot be
            // mapped.
            channelProp["authorizedGroup"] = name;
            // With false, the channel does not demand exclusive use of the pipe name.
            channelProp["exclusiveAddressUse"] = false;
            this.remotingObject = remotingObject;
            SecureServerChannelSinkProvider securityHook = SecureServerSinkProvider();
            channel = new IpcServerChannel(channelProp, securityHook);

            RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;
            if (remotingObject is MarshalByRefObject)
                RemotingServices.Marshal((MarshalByRefObject)remotingObject, serviceUri);
            else
                RemotingConfiguration.RegisterWellKnownServiceType(remotingObject.GetType(), serviceUri, WellKnownObjectMode.Singleton);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IpcRemotingServer" /> class.
        /// </summary>
        /// <param name="channelName">The name of the channel.</param>
        /// <param name="serviceUri">The service URI.</param>
        /// <param name="port">The port.</param>
        /// <param name="remotingObject">The remoting object.</param>
        public IpcRemotingServer(string channelName, string serviceUri, int port, MarshalByRefObject remotingObject)
        {
            IDictionary channelProp = new Hashtable();
            var instance = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
            string name = instance.Translate(typeof(NTAccount)).ToString();

            channelProp["portName"] = port.ToString();
            channelProp["authorizedGroup"] = name;
            channelProp["exclusiveAddressUse"] = false;
            this.remotingObject = remotingObject;
            SecureServerChannelSinkProvider securityHook = SecureServerSinkProvider();
            channel = new IpcServerChannel(channelProp, securityHook);

            if(RemotingConfiguration.CustomErrorsMode != CustomErrorsModes.Off)
                RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;
            // The returned ObjRef is not kept, and the published object stays reachable under
            // serviceUri until it is disconnected elsewhere.
            ObjRef objectReference = RemotingServices.Marshal(remotingObject, serviceUri);
        }

        /// <summary>
        /// Creates the security sink.
        /// </summary>
        /// <returns></returns>
        private SecureServerChannelSinkProvider SecureServerSinkProvider()
        {
            IDictionary channelProps = new Hashtable();
            channelProps["customerIdPropertyName"] = "customerid";
            channelProps["extensionPropertyName"] = "extension";
            channelProps["passwordPropertyName"] = "password";
            channelProps["placeholderPropertyName"] = "placeholder";
            SecureServerChannelSinkProvider securityHook = new SecureServerChannelSinkProvider(channelProps, null);


            securityHook.OnAuthentication += new EventHandler<AuthenticationEventArgs>(IPC_OnAuthentication);
            securityHook.OnManagementAllowed += new EventHandler<ManagementAllowedEventArgs>(IPC_OnManagementAllowed);
            BinaryServerFormatterSinkProvider formatter = new BinaryServerFormatterSinkProvider();
            formatter.TypeFilterLevel = TypeFilterLevel.Low;
            securityHook.Next = formatter;
            return securityHook;
        }

        /// <summary>
        /// Handles the OnManagementAllowed event of the IPC control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ManagementAllowedEventArgs"/> instance containing the event data.</param>
        void IPC_OnManagementAllowed(object sender, ManagementAllowedEventArgs e)
        {
            if (OnManagementAllowed != null) OnManagementAllowed(sender, e);
        }

        /// <summary>
        /// Handles the OnAuthentication event of the IPC control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="AuthenticationEventArgs"/> instance containing the event data.</param>
        void IPC_OnAuthentication(object sender, AuthenticationEventArgs e)
        {
            if (OnAuthentication != null) OnAuthentication(sender, e);
        }

        /// <summary>
        /// Starts the server by registering its channel.
        /// </summary>
        public void StartServer()
        {
            ChannelServices.RegisterChannel(channel, false);
        }
        /// <summary>
        /// Stops the server by unregistering its channel.
        /// </summary>
        public void StopServer()
        {
            try
            {
                ChannelServices.UnregisterChannel(channel);
            }
            catch { }
        }
    }
}
