/*
 * Declares a disposable service that can be tested, run with a provider type and a config string,
 * started and stopped recording, detached or terminated.
 */
using System.Runtime.InteropServices;

namespace Pelreza.Common.DataProvider
{
    [ComVisible(true)]
    public interface IDataProviderService : System.IDisposable
    {
        bool Test();

        bool Run(string providerType, string config);

        void StartRecording();

        void StopRecording();

        void Detach();

        void Terminate();
    }
}
