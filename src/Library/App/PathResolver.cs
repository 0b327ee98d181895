using System.IO;

namespace App
{
    /// <summary>Paths of the files a document asks for.</summary>
    public static class PathResolver
    {
        public static string GetDirectoryPathFromFilePath(string filePath)
        {
            return Path.GetDirectoryName(filePath);
        }
    }

    /// <summary>Checks the application and the pattern of a route before they are taken over.</summary>
    public class PathValidator
    {
        /// <summary>Set once the checked values were taken over.</summary>
        public bool IsApplied { get; private set; }

        public void Apply()
        {
            IsApplied = true;
        }

        /// <summary>The application file exists.</summary>
        public bool CheckApplication(string path)
        {
            return File.Exists(PathHelper.ResolvePath(path.Trim().Trim('"')));
        }

        /// <summary>The pattern is a valid regular expression.</summary>
        public bool CheckPattern(string pattern)
        {
            try
            {
                new System.Text.RegularExpressions.Regex(pattern);
                return true;
            }
            catch (System.ArgumentException)
            {
                return false;
            }
        }
    }
}
