/*
 * Kind of document content, such as text, media or office formats.
 */
namespace Metadata
{
    public enum DocumentKind : int
    {
        Text = 0,
        Binary = 1,
        Markup = 2,
        Script = 3,
        Config = 4,
        Image = 5,
        Audio = 6,
        Video = 7,
        Archive = 8,
        Database = 9,
        Spreadsheet = 10,
        Presentation = 11
    }
}
