namespace Pelreza.Shared.Deobfuscation
{
    /// <summary>
    /// Turns an obfuscated name back into its original one through a loaded map file
    /// (Help > De-Obfuscation - Browse Map File). Each FunctionInfo of a session shows its names through it.
    /// </summary>
    public interface IDeobfuscation
    {
        /// <summary>The original name of an obfuscated "Namespace.Class.Method", or the name itself if the map lacks it.</summary>
        string Deobfuscate(string qualifiedName);
    }
}
