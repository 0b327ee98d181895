/*
 * Identifies a traced thread by its numeric ID and display name.
 */
namespace Pelreza.SpeedTrace.Analysis.ProfileInfo.Data
{
    public class Thread
    {
        public long ID;
        public string Name;
    }
}
