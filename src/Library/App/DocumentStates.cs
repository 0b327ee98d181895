namespace App
{
    /// <summary>How far a trace document has taken its project over (TraceConfigurationForm).</summary>
    public enum ConfigurationState
    {
        None,
        Loaded
    }

    /// <summary>The page a memory or performance document shows; the default means none yet (OptionsForm).</summary>
    public enum ConfigMode
    {
        None,
        Ready
    }
}
