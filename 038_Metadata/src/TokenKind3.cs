/*
 * Token categories numbered 0 to 8; default(TokenKind3) is None.
 */
namespace Metadata
{
    public enum TokenKind3 : int { None = 0, Identifier = 1, Number = 2, String = 3, Operator = 4, Keyword = 5, Comment = 6, Whitespace = 7, EndOfFile = 8 };
}
