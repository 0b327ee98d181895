using System;
using System.IO;

namespace Pelreza.SpeedTrace.Agent.Tracing.DataProvider
{
    /// <summary>
    /// A data-provider add-in: a class in an assembly of the Providers folder that records extra data
    /// (user marks) beside a traced process. DataProviderManager finds it by this interface's name,
    /// and the data-provider host runs it for the agent.
    /// </summary>
    public interface IDataProvider : IDisposable
    {
        /// <summary>The file extension of the data it records; the agent asks for a provider by it.</summary>
        string FileExtension { get; }

        /// <summary>Prepares recording for the traced process, from the provider's configuration.</summary>
        void Initialize(int processId, Stream configuration);

        void StartTracing();

        void StopTracing();

        void Shutdown();
    }
}
