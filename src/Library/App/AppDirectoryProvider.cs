using System;

namespace App
{
    /// <summary>
    /// Hands the application folder to the views that look files up in it; its event tells the
    /// studio to shut down with the trace agent.
    /// </summary>
    public class AppDirectoryProvider
    {
        public AppDirectoryProvider(string appDirectory)
        {
            AppDirectory = appDirectory;
        }

        public string AppDirectory { get; private set; }

        public static event EventHandler ShutdownRequested;
    }
}
