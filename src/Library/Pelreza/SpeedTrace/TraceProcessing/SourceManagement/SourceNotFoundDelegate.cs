namespace Pelreza.SpeedTrace.TraceProcessing.SourceManagement
{
    /// <summary>
    /// Asks where to look for a module's missing PDB; returns the folder to search, or null to give up.
    /// </summary>
    public delegate string SourceNotFoundDelegate(object sender, string moduleName, string pdbPath);
}
