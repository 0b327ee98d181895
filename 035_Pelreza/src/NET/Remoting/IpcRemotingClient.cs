/*
 * Wraps a .NET Remoting IPC client channel for a remote object of type ObjectType and attaches a
 * customer ID, extension number and password to its calls. The constructor builds the sink chain
 * and the channel. Connect registers that channel when no channel of the same name is registered,
 * then fetches a proxy and copies the three values into the proxy's sink properties. Disconnect
 * drops the proxy, unregisters the channel and nulls it, so the next Connect rebuilds the chain
 * from the stored properties and dictionary. RemotingObject returns the default value before
 * Connect and after Disconnect.
 */
using System;
using System.Collections;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters.Binary;
using System.Diagnostics.Eventing.Reader;
using NET;
using NET.Remoting.Channels;
namespace NET.Remoting
{
    [ComVisible (true)]
    public class IpcRemotingClient<ObjectType>
    {
        IpcClientChannel                ipcChannel;
        IDictionary                     dictionary;
        ObjectType                      remotingObject;
        int                             port;
        IClientChannelSinkProvider      channelSinkProvider;
        BinaryClientFormatterSinkProvider
                                        clientSinkProvider;
        /// <summary>
        /// Holds the three credentials. They are used both for the sink provider and in GetObject,
        /// and they outlive Disconnect so a reconnect can reuse them.
        /// </summary>
        IDictionary                     properties;
        string                          serviceUri = "";

        public IpcRemotingClient( string channelName, string serviceUri, int port, int customerID, int extensionNumber, string password )
        {
            this.serviceUri = serviceUri;
            this.port = port;

            properties = new Hashtable();
            properties["customerID"] = customerID;
            properties["extensionNumber"] = extensionNumber;
            properties["password"] = password;

            channelSinkProvider = new SecureClientChannelSinkProvider(properties, null);
            clientSinkProvider = new BinaryClientFormatterSinkProvider();
            // The binary formatter sink runs first and passes the formatted message to the
            // provider set as Next, which was built from properties.
            clientSinkProvider.Next = channelSinkProvider;

            dictionary = new Hashtable();
            dictionary["exclusiveAddressUse"] = false;
            dictionary["secure"] = false;
            ipcChannel = new IpcClientChannel(dictionary, clientSinkProvider);
        }

        public void Connect()
        {
            // ipcChannel is null only after Disconnect; the chain is then rebuilt with the same
            // properties and dictionary as in the constructor.
            if (ipcChannel == null)
            {
                channelSinkProvider = new SecureClientChannelSinkProvider(properties, null);
                clientSinkProvider = new BinaryClientFormatterSinkProvider();
                clientSinkProvider.Next = channelSinkProvider;
                ipcChannel = new IpcClientChannel(dictionary, clientSinkProvider);
            }
            // RegisterChannel throws if a channel with the same name is already registered, so the
            // call is skipped when one exists, such as one left by another client.
            if (ChannelServices.GetChannel(ipcChannel.ChannelName) == null)
            {
                ChannelServices.RegisterChannel(ipcChannel, false);
            }

            GetObject();
        }

        // leave IPC Channel registered, but make it available to 
        // be registered if necessary
        public void Disconnect()
        {
            // Free the channel here 
            // so that it can be registered next time client connects
            DisposeObject();
            if (ipcChannel != null)
            {
                ChannelServices.UnregisterChannel(ipcChannel);
                // make it available to be called again
                ipcChannel = null;
            }
            clientSinkProvider = null;
            channelSinkProvider = null;

            GC.Collect();
        }

        public ObjectType RemotingObject
        {
            get
            {
                return remotingObject;
            }
        }

        void GetObject()
        {
            // refresh it if it exists
            DisposeObject();
            remotingObject = (ObjectType)Activator.GetObject(
                                                             typeof(ObjectType), 
                                                             "ipc://" + port + "/" + serviceUri);
            // Writing the credentials into this proxy's sink properties sets them per proxy, in
            // addition to the properties given to the provider.
            IDictionary sinkProperties = ChannelServices.GetChannelSinkProperties(remotingObject);
            sinkProperties["customerID"] = properties["customerID"];
            sinkProperties["extensionNumber"] = properties["extensionNumber"];
            sinkProperties["password"] = properties["password"];
        }

        void DisposeObject()
        {
            remotingObject = default(ObjectType);
            GC.Collect();
        }
    }
}
