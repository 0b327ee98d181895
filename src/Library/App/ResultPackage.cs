namespace App
{
    /// <summary>The file extensions of a packed trace archive and of its unpacked form.</summary>
    public static class ResultPackage
    {
        public const string DefaultExtensionForArchivePackage = ".pj";
        public const string DefaultExtensionForUnzipPackage = ".sci";
    }
}
