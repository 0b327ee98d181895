// Stand-in for the syntax side of the renamed syntax-editor component (VelneNo.*, commercial, not
// served): a C-family scanner that colours keywords, strings, numbers and comments, and a C#
// parser that finds the namespaces, types and member bodies of the text, reported as a syntax tree
// after each parse. Only what the source views use; own code, written from their calls.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace VelneNo.Common
{
    /// <summary>A stretch of text from StartPoint to EndPoint (X = column, Y = line, both from 0).</summary>
    public interface IRange
    {
        Point StartPoint { get; }
        Point EndPoint { get; }
    }

    public class Range : IRange
    {
        public Range(Point startPoint, Point endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Point StartPoint { get; }
        public Point EndPoint { get; }
    }
}

namespace VelneNo.Syntax
{
    using VelneNo.Common;

    [Flags]
    public enum SyntaxOptions
    {
        None = 0,
    }

    public interface ISyntaxNode
    {
        /// <summary>The kind of node; see CsParser's node kinds.</summary>
        int NodeType { get; }
        string Name { get; }
        IRange Range { get; }
        bool HasChildren { get; }
        int ChildCount { get; }
        IList<ISyntaxNode> ChildList { get; }
    }

    public interface ISyntaxTree
    {
        ISyntaxNode Root { get; }
    }

    /// <summary>A range of text that the editor can fold; Visible while it is unfolded.</summary>
    public interface IOutlineRange : IRange
    {
        bool Visible { get; }
    }

    public class SyntaxNode : ISyntaxNode
    {
        private readonly List<ISyntaxNode> children = new List<ISyntaxNode>();

        public SyntaxNode(int nodeType, string name, Point start)
        {
            NodeType = nodeType;
            Name = name;
            Start = start;
        }

        public int NodeType { get; }
        public string Name { get; }
        internal Point Start { get; }
        internal Point End { get; set; }
        public IRange Range { get { return new Range(Start, End); } }
        public bool HasChildren { get { return children.Count > 0; } }
        public int ChildCount { get { return children.Count; } }
        public IList<ISyntaxNode> ChildList { get { return children; } }

        internal void Add(ISyntaxNode node)
        {
            children.Add(node);
        }
    }

    public class SyntaxTree : ISyntaxTree
    {
        public SyntaxTree(ISyntaxNode root)
        {
            Root = root;
        }

        public ISyntaxNode Root { get; }
    }
}

namespace VelneNo.Syntax.Lexer
{
    public enum LexTokenKind { Identifier, Keyword, Number, String, Comment, Preprocessor, Symbol }

    /// <summary>One token of the text: where it starts (an offset), its length and kind.</summary>
    public struct LexToken
    {
        public LexToken(int position, int length, LexTokenKind kind)
        {
            Position = position;
            Length = length;
            Kind = kind;
        }

        public int Position { get; }
        public int Length { get; }
        public LexTokenKind Kind { get; }
    }

    /// <summary>What the editor needs of a lexer: the tokens of its text.</summary>
    public interface ILexer
    {
        int DefaultState { get; set; }

        IList<LexToken> Scan(string text);

        /// <summary>Parses the text again (a parser rebuilds its tree and raises TextReparsed).</summary>
        void Reparse(string text);
    }

    /// <summary>Splits C-family source (C#, VB comments aside) into tokens.</summary>
    public static class SourceScanner
    {
        private static readonly HashSet<string> CSharpKeywords = new HashSet<string>((
            "abstract as base bool break byte case catch char checked class const continue decimal default delegate do double " +
            "else enum event explicit extern false finally fixed float for foreach get goto if implicit in int interface internal " +
            "is lock long namespace new null object operator out override params partial private protected public readonly ref " +
            "return sbyte sealed set short sizeof stackalloc static string struct switch this throw true try typeof uint ulong " +
            "unchecked unsafe ushort using value var virtual void volatile where while yield async await").Split(' '));

        public static IList<LexToken> Scan(string text)
        {
            List<LexToken> tokens = new List<LexToken>();
            int i = 0;
            bool lineStart = true;
            while (i < text.Length)
            {
                char c = text[i];
                int start = i;
                if (c == '\n')
                {
                    lineStart = true;
                    i++;
                    continue;
                }
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                if (c == '#' && lineStart)
                {
                    while (i < text.Length && text[i] != '\n') i++;
                    tokens.Add(new LexToken(start, i - start, LexTokenKind.Preprocessor));
                    continue;
                }
                lineStart = false;
                if (c == '/' && i + 1 < text.Length && text[i + 1] == '/')
                {
                    while (i < text.Length && text[i] != '\n') i++;
                    tokens.Add(new LexToken(start, i - start, LexTokenKind.Comment));
                }
                else if (c == '/' && i + 1 < text.Length && text[i + 1] == '*')
                {
                    int end = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? text.Length : end + 2;
                    tokens.Add(new LexToken(start, i - start, LexTokenKind.Comment));
                }
                else if (c == '"' || c == '\'' || (c == '@' && i + 1 < text.Length && text[i + 1] == '"'))
                {
                    bool verbatim = c == '@';
                    if (verbatim) i++;
                    char quote = text[i++];
                    while (i < text.Length)
                    {
                        if (!verbatim && text[i] == '\\') { i += 2; continue; }
                        if (text[i] == quote)
                        {
                            if (verbatim && i + 1 < text.Length && text[i + 1] == quote) { i += 2; continue; }
                            i++;
                            break;
                        }
                        if (!verbatim && text[i] == '\n') break;
                        i++;
                    }
                    i = Math.Min(i, text.Length);
                    tokens.Add(new LexToken(start, i - start, LexTokenKind.String));
                }
                else if (char.IsDigit(c))
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '.')) i++;
                    tokens.Add(new LexToken(start, i - start, LexTokenKind.Number));
                }
                else if (char.IsLetter(c) || c == '_' || c == '@')
                {
                    i++;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_')) i++;
                    string word = text.Substring(start, i - start);
                    tokens.Add(new LexToken(start, i - start, CSharpKeywords.Contains(word) ? LexTokenKind.Keyword : LexTokenKind.Identifier));
                }
                else
                {
                    i++;
                    tokens.Add(new LexToken(start, 1, LexTokenKind.Symbol));
                }
            }
            return tokens;
        }
    }
}

namespace VelneNo.Syntax.Parsers
{
    using VelneNo.Syntax.Lexer;

    /// <summary>A C# parser: colours the text and finds its namespaces, types and member bodies.</summary>
    public class CsParser : ILexer
    {
        /// <summary>The node kinds of the tree (the source views look for member bodies by number).</summary>
        public const int UnitNode = 1, NamespaceNode = 2, TypeNode = 3, MemberNode = 18;

        public CsParser()
        {
            SyntaxTree = new SyntaxTree(new SyntaxNode(UnitNode, string.Empty, Point.Empty));
        }

        public int DefaultState { get; set; }
        public SyntaxOptions Options { get; set; }
        /// <summary>The colour scheme in XML; the stand-in colours by its own scheme.</summary>
        public string XmlScheme { get; set; }
        public ISyntaxTree SyntaxTree { get; private set; }

        /// <summary>Raised when the text has been parsed again.</summary>
        public event EventHandler TextReparsed;

        public IList<LexToken> Scan(string text)
        {
            return SourceScanner.Scan(text);
        }

        public void Reparse(string text)
        {
            SyntaxTree = new SyntaxTree(Parse(text ?? string.Empty));
            TextReparsed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Builds the tree: a body whose block opens right inside a type is a member's, its node
        /// starting where the member's declaration starts and ending after the closing brace.</summary>
        private static SyntaxNode Parse(string text)
        {
            IList<LexToken> tokens = SourceScanner.Scan(text);
            int[] lineStarts = LineStarts(text);
            SyntaxNode root = new SyntaxNode(UnitNode, string.Empty, Point.Empty);
            Stack<SyntaxNode> open = new Stack<SyntaxNode>();
            Stack<int> kinds = new Stack<int>();
            SyntaxNode container = root;
            int containerKind = UnitNode;
            int declarationStart = -1;
            string pendingKind = null, pendingName = null;
            bool assigned = false;
            int previous = -1;
            for (int t = 0; t < tokens.Count; t++)
            {
                LexToken token = tokens[t];
                if (token.Kind == LexTokenKind.Comment || token.Kind == LexTokenKind.Preprocessor)
                    continue;
                string word = text.Substring(token.Position, token.Length);
                if (declarationStart < 0 && word != "}")
                    declarationStart = token.Position;
                if (token.Kind == LexTokenKind.Keyword && (word == "namespace" || word == "class" || word == "struct" || word == "interface" || word == "enum"))
                    pendingKind = word;
                else if (pendingKind != null && pendingName == null && token.Kind == LexTokenKind.Identifier)
                    pendingName = word;
                else if (word == "=" && containerKind == TypeNode)
                    assigned = true;
                if (word == "{")
                {
                    int kind;
                    if (containerKind == MemberNode || containerKind == 0)
                        kind = 0;
                    else if (pendingKind != null && pendingName != null)
                        kind = pendingKind == "namespace" ? NamespaceNode : TypeNode;
                    else if (containerKind == TypeNode && !assigned && previous >= 0 && IsMemberHeaderEnd(text, tokens, previous))
                        kind = MemberNode;
                    else
                        kind = 0;
                    open.Push(container);
                    kinds.Push(containerKind);
                    if (kind != 0)
                    {
                        SyntaxNode node = new SyntaxNode(kind, pendingName ?? string.Empty, ToPoint(lineStarts, declarationStart));
                        container.Add(node);
                        container = node;
                    }
                    containerKind = kind;
                    pendingKind = pendingName = null;
                    assigned = false;
                    declarationStart = -1;
                }
                else if (word == "}")
                {
                    if (containerKind != 0 && open.Count > 0 && container != root)
                        container.End = ToPoint(lineStarts, token.Position + 1);
                    if (open.Count > 0)
                    {
                        container = open.Pop();
                        containerKind = kinds.Pop();
                    }
                    pendingKind = pendingName = null;
                    assigned = false;
                    declarationStart = -1;
                }
                else if (word == ";" || (word == "]" && containerKind != MemberNode && containerKind != 0))
                {
                    pendingKind = pendingName = null;
                    assigned = false;
                    declarationStart = -1;
                }
                previous = t;
            }
            root.End = ToPoint(lineStarts, text.Length);
            return root;
        }

        /// <summary>A member body follows its parameter list, a base call, a constraint, or get/set/add/remove.</summary>
        private static bool IsMemberHeaderEnd(string text, IList<LexToken> tokens, int index)
        {
            LexToken token = tokens[index];
            string word = text.Substring(token.Position, token.Length);
            if (word == ">" && index > 0 && text[tokens[index - 1].Position] == '=' && tokens[index - 1].Position == token.Position - 1)
                return false;
            return word == ")" || word == "get" || word == "set" || word == "add" || word == "remove"
                || token.Kind == LexTokenKind.Identifier || token.Kind == LexTokenKind.Keyword || word == ">";
        }

        private static int[] LineStarts(string text)
        {
            List<int> starts = new List<int> { 0 };
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\n')
                    starts.Add(i + 1);
            }
            return starts.ToArray();
        }

        private static Point ToPoint(int[] lineStarts, int offset)
        {
            int line = Array.BinarySearch(lineStarts, offset);
            if (line < 0)
                line = ~line - 1;
            return new Point(offset - lineStarts[line], line);
        }
    }
}

namespace VelneNo.Syntax.Schemes
{
    using VelneNo.Syntax.Lexer;

    public enum Languages
    {
    }

    /// <summary>A lexer driven by a language scheme: it colours the text but builds no tree.</summary>
    public class LanguageParser : ILexer
    {
        public Languages Language { get; set; }
        public int DefaultState { get; set; }

        public IList<LexToken> Scan(string text)
        {
            return SourceScanner.Scan(text);
        }

        public void Reparse(string text)
        {
        }
    }
}
