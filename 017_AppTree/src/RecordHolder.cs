/*
 * Plain data holder: a revision starting at 1, an identifier, and two texts that share one
 * resource-string default.
 */
namespace App.Tree
{
    public class RecordHolder
    {
        public int Revision = 1;

        public long Identifier;

        public string PrimaryText = ResourceStrings.GetString(556);

        public string SecondaryText = ResourceStrings.GetString(556);
    }
}
