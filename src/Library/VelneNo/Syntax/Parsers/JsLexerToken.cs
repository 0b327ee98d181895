/*
 * Gives fixed integer codes, from 164 to 181, to Java keywords, the unsigned right-shift
 * operators, annotations and long literals.
 */
namespace VelneNo.Syntax.Parsers {

    /// <summary>
    /// Java token kinds
    /// </summary>
    public enum JsLexerToken
    {
        Assert = 165,
        Boolean = 164,
        Extends = 166,
        Final = 167,
        Implements = 168,
        Import = 169,
        Instanceof = 170,
        Native = 171,
        Package = 172,
        Super = 173,
        Synchronized = 174,
        Throws = 175,
        Strictfp = 176,
        Transient = 177,
        Annotation = 180,
        /// <summary>
        /// Codes are explicit, so declaration order does not set them: this operator is 179, its
        /// assigning form 178.
        /// </summary>
        Op_unsigned_shift_right = 179,
        Op_unsigned_shift_right_assign = 178,
        Long_Literal = 181,
    }

}
