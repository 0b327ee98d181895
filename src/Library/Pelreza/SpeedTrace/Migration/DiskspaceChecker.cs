using System;
using System.IO;

namespace Pelreza.SpeedTrace.Migration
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

        /// <summary>Free bytes on the folder's drive, as a check of an output folder reads them.</summary>
        public static decimal GetAvailableSpace(string path)
        {
            return GetFreeDiskSpace(path);
        }

        /// <summary>Raised where an output folder is short of space.</summary>
        public static EventHandler<StringErrorArgs> Error;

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
}
