using System;
using System.IO;

namespace App
{
    /// <summary>The free space of the drive that holds a folder.</summary>
    public static class DiskspaceChecker
    {
        /// <summary>Free bytes on the folder's drive; 0 when the drive can't be read.</summary>
        public static decimal GetFreeDiskSpace(string path)
        {
            try
            {
                string root = Path.GetPathRoot(Path.GetFullPath(path));
                return new DriveInfo(root).AvailableFreeSpace;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>An error about the free space of an output folder.</summary>
        public class StringErrorArgs : EventArgs
        {
            public StringErrorArgs(string message)
            {
                Message = message;
            }

            public string Message { get; private set; }
        }
    }

    public delegate void StatusMessageHandler(object sender, string message);
}
