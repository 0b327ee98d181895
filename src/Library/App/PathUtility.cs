using System;
using System.IO;

namespace App
{
    /// <summary>Relative paths of the workspace's files, and copying a trace with its side files.</summary>
    public static class PathUtility
    {
        /// <summary>The path relative to the root folder; a path on another drive stays absolute.</summary>
        public static string GetRelativePath(string rootPath, string path)
        {
            if (string.IsNullOrEmpty(rootPath) || string.IsNullOrEmpty(path) || !Path.IsPathRooted(path))
                return path;
            string root = Path.GetFullPath(rootPath);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            Uri rootUri = new Uri(root);
            Uri pathUri = new Uri(Path.GetFullPath(path));
            if (rootUri.Scheme != pathUri.Scheme || !string.Equals(Path.GetPathRoot(root), Path.GetPathRoot(pathUri.LocalPath), StringComparison.OrdinalIgnoreCase))
                return path;
            string relative = Uri.UnescapeDataString(rootUri.MakeRelativeUri(pathUri).ToString());
            return relative.Replace('/', Path.DirectorySeparatorChar);
        }

        public static string ToRelative(string rootPath, string path)
        {
            return GetRelativePath(rootPath, path);
        }

        /// <summary>
        /// Copies a trace file to the target path; with the option set, the files beside it that
        /// share its name (its side files) go along.
        /// </summary>
        public static void Export(string tracePath, string targetPath, bool withSideFiles)
        {
            string targetDirectory = Path.GetDirectoryName(Path.GetFullPath(targetPath));
            Directory.CreateDirectory(targetDirectory);
            File.Copy(tracePath, targetPath, true);
            if (!withSideFiles)
                return;
            string name = Path.GetFileName(tracePath);
            string targetName = Path.GetFileName(targetPath);
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(tracePath)), name + ".*"))
                File.Copy(file, Path.Combine(targetDirectory, targetName + file.Substring(file.Length - (Path.GetFileName(file).Length - name.Length))), true);
        }
    }
}
