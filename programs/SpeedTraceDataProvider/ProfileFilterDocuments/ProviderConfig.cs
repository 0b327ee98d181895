/*
 * Holds process-wide command-line settings and builds a tracing data provider from a file
 * extension and base64 configuration. ParseArguments fills the static ProcessId and Port, which
 * the remoting server reads when registering. Each instance's CreateProvider then uses ProcessId
 * when it looks up, initializes and starts a provider.
 */
using System;
using System.Diagnostics;
using Pelreza.Common.DataProvider;

using Pelreza.SpeedTrace.Agent.Tracing.DataProvider;
using System.IO;

namespace ProfileFilterDocuments
{
    internal class ProviderConfig
    {
        static int mPort;
        public static int Port { get { return mPort; } set { mPort = value; } }

        public static int ProcessId;

        public string FileExtension;
        public string ProviderData;

        IDataProvider mProvider;

        public ProviderConfig()
        {
        }

        public static void ParseArguments(string[] args)
        {
            // The agent passes "-pid <id> -port <port> -objectsIdle <n>".
            for (int i = 0; i + 1 < args.Length; i++)
            {
                // The loop stops one short of the end, so a trailing flag with no value is
                // ignored, and unknown flags such as objectsIdle are skipped. Example:
                // {"-pid","42","-port","9000"} sets ProcessId 42 and Port 9000.
                if (args[i].StartsWith("-"))
                {
                    string param = args[i].Substring(1);
                    string argValue = args[i + 1];

                    // Matching ignores case; int.Parse throws on a non-numeric value, and that
                    // exception leaves the server's constructor.
                    if (param.ToLower() == "pid")
                        ProcessId = int.Parse(argValue);
                    else if (param.ToLower() == "port")
                        Port = int.Parse(argValue);
                }
            }
        }

        public IDataProvider CreateProvider()
        {
            Trace.WriteLine(StringResolver.GetString(188));

            DataProviderManager loader = new DataProviderManager(null);
            IDataProvider provider = loader.FindDataProviderByExtension(FileExtension);

            Trace.WriteLine(StringResolver.GetString(227) + FileExtension);

            if (provider != null)
            {
                // Convert.FromBase64String throws if ProviderData is null or not valid base64, so
                // a bad config fails the whole call.
                MemoryStream config_ms = new System.IO.MemoryStream(Convert.FromBase64String(ProviderData));

                Trace.WriteLine(StringResolver.GetString(256));
                // Receives the process id parsed from the command line, not a value passed by the
                // remote caller.
                provider.Initialize(ProcessId, config_ms);
                Trace.WriteLine(StringResolver.GetString(299));
                provider.StartTracing();

                this.mProvider = provider;
            }
            else
                Trace.WriteLine(StringResolver.GetString(344));

            // mProvider is set only on success, so a fresh instance returns null when no provider
            // matches.
            return mProvider;
        }
    }
}
