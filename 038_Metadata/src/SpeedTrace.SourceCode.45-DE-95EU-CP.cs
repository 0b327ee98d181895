namespace Metadata
{
    /// <summary>
    /// Major, minor and build parts of a version, as integers.
    /// </summary>
    public interface IVersionInfo
    {
        int Major
        {
            get;
        }

        int Minor
        {
            get;
        }

        int Build
        {
            get;
        }
    }
}
