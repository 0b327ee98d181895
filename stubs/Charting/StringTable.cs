// Stand-in for the bundled components' hidden string table (Charting.StringTable): the first commit
// holds neither this reader nor its table, so every offset reads as the blank placeholder does,
// as an empty string. No text is decoded or put in place of the hidden ones.
namespace Charting
{
    internal static class StringTable
    {
        internal static string GetMessage(int offset)
        {
            return string.Empty;
        }
    }
}
