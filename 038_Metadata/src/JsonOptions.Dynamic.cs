/*
 * Holds the setup for a text token reader. State constants and combinable number flags are
 * declared, along with fixed-size character buffers, a per-length string cache, and static lookup
 * tables. The constructor takes its parse tables and sink from the supplied logger and captures
 * option values once. It also attaches the static Context to that sink.
 */
using System.Collections.Generic;
using System.Text;

namespace Metadata
{
    public partial class TextTokenReader : IPrimitiveValue
    {
        public const int StateStart = 1048576;
        public const int StateValue = 1048577;
        public const int StateObjectEnd = 1048578;
        public const int StateFinished = 1048579;

        /// <summary>
        /// Each flag is a distinct bit, so several can share one int; for example FlagNegative |
        /// FlagExponent gives 1 | 8 = 9, which keeps both set.
        /// </summary>
        private const int FlagNegative = 1;
        private const int FlagFraction = 4;
        private const int FlagExponent = 8;
        private const int FlagHex = 16;
        /// <summary>
        /// 0x200 is 512 characters, the same as BufferSize.
        /// </summary>
        private const int MaxCachedStringLength = 0x200;
        private const int BufferSize = 0x200;

        private readonly IParserHost host;
        private readonly Logger logger;
        private readonly ParseTables parseTables;
        private TextSink sink;
        private Context context;

        private int tokenStart;
        private int tokenLength;
        private readonly int limit;
        private bool hasPendingToken;
        private List<Context> contextStack;
        private int depth;
        private readonly bool hasCallback;

        public int TokenCount;
        internal bool IsInsideString;
        public int Column;
        public bool AllowComments;
        public bool IsFinished;
        public int MaxNesting;
        public bool AllowSingleQuotes = false;
        public bool SkipWhitespace = false;

        private StringBuilder textBuilder;
        private bool isEscaped;
        private bool isNegative;
        private static readonly TransitionEntry<int>[][] stateTransitions;
        private static readonly TransitionEntry<TokenKind>[][] tokenTransitions;
        private static readonly HashSet<string> keywords;
        private static readonly System.Globalization.NumberStyles numberStyles;
        private static readonly System.Globalization.NumberFormatInfo numberFormat;
        private static readonly char[] whitespaceChars;
        private static readonly char[] delimiterChars;
        private static readonly char[] digitChars;
        private static readonly char[] hexDigitChars;
        private static readonly char[] escapeChars;
        private static readonly char[] quoteChars;
        private static readonly char[] operatorChars;
        internal LineInfo lineInfo;
        public bool AllowLeadingZeros = false;
        internal int currentIndex;

        private object currentValue;
        private Stack<int> stateStack;
        private int state;

        /// <summary>
        /// Line numbering starts at 1, while Column and previousColumn start at 0.
        /// </summary>
        private int line = 1;
        private int previousLine = 1;
        private int previousColumn = 0;
        private bool inComment = false;
        private bool inLineComment = false;
        private bool afterSeparator = false;
        private bool expectValue = false;
        private ReadMode readMode = ReadMode.None;
        private bool isPeeked = false;
        private bool isFirstToken = true;
        private readonly char[] tokenBuffer = new char[0x200];
        /// <summary>
        /// With 0x201 = 513 slots the valid indexes run from 0 to 512, so 512
        /// (MaxCachedStringLength) is itself a usable index; every slot starts out null.
        /// </summary>
        private Dictionary<char[], string>[] stringCache = new Dictionary<char[], string>[0x201];
        private char[] charBuffer = new char[0x200];
        private char[] escapeBuffer = new char[256];
        private Stack<ParserFrame> frameStack = new Stack<ParserFrame>(2);

        /// <summary>
        /// Logger, logger.Tables and its Options are dereferenced here, so none of them may be
        /// null.
        /// </summary>
        public TextTokenReader(IParserHost host, Logger logger)
        {
            this.logger = logger;
            // parseTables must be assigned before the Options reads below, because they go through
            // it.
            parseTables = logger.Tables;
            sink = logger.Sink;
            this.host = host;
            // -1 sits one position before the first index, 0.
            currentIndex = -1;
            textBuilder = new StringBuilder();
            // Both values are read once; later changes to Options do not reach hasCallback or the
            // readonly limit.
            hasCallback = !(parseTables.Options.Callback == null);
            limit = parseTables.Options.Limit;
            Context.Attach(sink);
        }
    }
}
