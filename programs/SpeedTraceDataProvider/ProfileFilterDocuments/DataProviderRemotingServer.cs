/*
 * Hosts a remoting service on a loopback TCP channel that creates and drives tracing data
 * providers for a target process. Initialize sets a one-year default lease and builds the single
 * instance. Its constructor parses the command-line arguments, then publishes the object, and
 * Initialize then blocks in a polling loop. Remote callers add providers through Run(providerType,
 * config), then start, stop or shut them all down through the shared provider list. The loop ends
 * once mServiceTerminate is set: by Terminate, by Detach when it shuts down a provider, or by a
 * failed registration.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;

using Pelreza.Common.DataProvider;

using Pelreza.SpeedTrace.Agent.Tracing.DataProvider;

namespace ProfileFilterDocuments
{
    internal partial class DataProviderRemotingServer : MarshalByRefObject, IDataProviderService
    {
        const string CHANNEL_NAME = "STP_DataProviderRemotingServer";

        /// <summary>
        /// Holds whatever the latest Run call produced, including null on failure; mDataProviders
        /// keeps every successful one.
        /// </summary>
        IDataProvider mTracingDataProvider;
        /// <summary>
        /// Polled by the Run loop every 100 ms and set from remote calls, so the loop exits on the
        /// next poll after it changes.
        /// </summary>
        bool mServiceTerminate = false;
        static DataProviderRemotingServer mInstance;
        /// <summary>
        /// Every non-null provider Run has created, in creation order; StartRecording,
        /// StopRecording and Detach act on this list.
        /// </summary>
        readonly System.Collections.Generic.List<IDataProvider> mDataProviders = new System.Collections.Generic.List<IDataProvider>();

        /// <summary>
        /// This is just a placeholder.  The real initialization is done by Initialize().
        /// </summary>
        internal DataProviderRemotingServer()
        {
        }

        /// <summary>
        /// Private constructor because this should never be initialized from outside of this code.
        /// </summary>
        DataProviderRemotingServer(string[] args)
        {
            var pid = Process.GetCurrentProcess();
            pid.EnableRaisingEvents = true;
            // When the process is exiting, it kills itself outright instead of waiting for further
            // shutdown work.
            AppDomain.CurrentDomain.ProcessExit += delegate(object sender, EventArgs e) { Process.GetCurrentProcess().Kill(); };

            // Arguments must be parsed before registering, because RegisterRemotingServer reads
            // Port and ProcessId from them.
            ProviderConfig.ParseArguments(args);

            RegisterRemotingServer();
        }

        /// <summary>
        /// Initialize the service.
        /// </summary>
        private static void Initialize(string[] args)
        {
            // Sets the default lease for remoted objects before the instance is marshaled;
            // InitializeLifetimeService below also returns null, so this object's own lease never
            // expires.
            LifetimeServices.LeaseTime = TimeSpan.FromDays(365);
            mInstance = new DataProviderRemotingServer(args);
            // Blocks this thread until mServiceTerminate is set; if registration failed in the
            // constructor, it returns at once.
            mInstance.Run();
            GC.KeepAlive(mInstance);
        }

        private void Run()
        {
            while (!mServiceTerminate)
            {
                Thread.Sleep(100);
            }
        }

        #region IDataProviderService Members

        public bool Test()
        {
            return true;
        }

        /// <summary>
        /// CreateProvider also initializes the provider and starts its tracing, so it traces before
        /// any StartRecording call. Returns false when no provider matches the extension, and then
        /// nothing is added to the list.
        /// </summary>
        public bool Run(string providerType, string config)
        {
            ProviderConfig providerConfig = new ProviderConfig() { FileExtension = providerType, ProviderData = config };
            Trace.WriteLine(string.Format(StringResolver.GetString(1), ProviderConfig.ProcessId, providerConfig.FileExtension));

            mTracingDataProvider = providerConfig.CreateProvider();
            if (mTracingDataProvider != null)
            {
                mDataProviders.Add(mTracingDataProvider);
            }

            return mTracingDataProvider != null;
        }

        /// <summary>
        /// Calls StartTracing on each listed provider in list order.
        /// </summary>
        public void StartRecording()
        {
            Console.WriteLine(StringResolver.GetString(36));

            using (List<IDataProvider>.Enumerator enumerator = mDataProviders.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IDataProvider i = enumerator.Current;
                    if (i != null)
                        i.StartTracing();
                }
            }
        }

        public void StopRecording()
        {
            Console.WriteLine(StringResolver.GetString(47));

            using (List<IDataProvider>.Enumerator enumerator = mDataProviders.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IDataProvider i = enumerator.Current;
                    if (i != null)
                        i.StopTracing();
                }
            }
        }

        /// <summary>
        /// The loop is told to stop only if at least one non-null provider was shut down, so with
        /// an empty list the process keeps running.
        /// </summary>
        public void Detach()
        {
            Console.WriteLine(StringResolver.GetString(56));

            using (List<IDataProvider>.Enumerator enumerator = mDataProviders.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IDataProvider i = enumerator.Current;
                    if (i != null)
                    {
                        i.Shutdown();
                        mServiceTerminate = true;
                    }
                }
            }
        }

        public void Terminate()
        {
            mServiceTerminate = true;
        }

        public void Dispose()
        {
            Detach();
        }

        #endregion IDataProviderService Members

        #region remoting methods

        private void RegisterRemotingServer()
        {
            int port = ProviderConfig.Port;

            try
            {
                CreateIpcServerChannel(port);

                // Publishes this instance under a URI built from two resolved strings and
                // ProcessId.
                ObjRef objRef = RemotingServices.Marshal(this, string.Format(StringResolver.GetString(69), StringResolver.GetString(82), ProviderConfig.ProcessId));
            }
            catch (Exception ex)
            {
                // Any failure is only traced; setting the flag makes Run return immediately after
                // construction.
                Trace.WriteLine(ex);
                mServiceTerminate = true;
            }
        }

        /// <summary>
        /// Create the TCP channel on the given port, on this machine only, where the agent's
        /// CollectorSession connects.
        /// </summary>
        private void CreateIpcServerChannel(int pId)
        {
            System.Collections.Hashtable properties = new System.Collections.Hashtable();
            properties["port"] = pId;
            properties["bindTo"] = "127.0.0.1";
            using (WindowsIdentity currentUser = WindowsIdentity.GetCurrent())
            {
                properties["authorizedGroup"] = currentUser.Name;
            }

            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            // The Low filter level limits which types the binary formatter will deserialize from
            // incoming calls.
            serverProvider.TypeFilterLevel = TypeFilterLevel.Low;

            TcpChannel ipcChannel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider);
            // The false argument registers the channel without ensureSecurity.
            ChannelServices.RegisterChannel(ipcChannel, false);
        }

        public override object InitializeLifetimeService()
        {
            // Returning null gives this object an infinite lease, so remoting never disconnects it
            // while the process runs.
            return null;
        }

        #endregion remoting methods

    }
}
