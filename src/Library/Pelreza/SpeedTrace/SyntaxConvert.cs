/*
 * Converts method signatures between a slash-separated form with backtick generic names such as
 * List`1 and a dotted C#-style form with names such as List<T>. Net2CSharp rebuilds a dotted
 * signature from the slash segments. CSharp2Net parses only the first slash segment of a dotted
 * signature back into slash form and keeps the rest as it is. Both directions rename generic types
 * through ReplaceTypes, which reads one shared term table and memoizes results in one dictionary
 * per direction. Parsing failures in either conversion leave the input string unchanged.
 */
namespace Pelreza.SpeedTrace {
    [System.Runtime.InteropServices.ComVisible(true)]
    public class SyntaxConvert {
        private const string TermSeparators = " ,<[(*)]>";
        /// <summary>
        /// Each row pairs a C# spelling (column 0) with its backtick form (column 1). ReplaceTypes
        /// reads one column and writes the other, so a new pair must fill both columns.
        /// </summary>
        private static string[,] _termMatrix = {
             {"List<T>", "List`1"},
            {"Dictionary<TKey,TValue>", "Dictionary`2"},
            {"IEnumerator<T>", "IEnumerator`1"},
            {"IEnumerable<T>", "IEnumerable`1"},
            {"ICollection<T>", "ICollection`1"},
            {"IList<T>", "IList`1"},
            {"KeyValuePair<TKey,TValue>", "KeyValuePair`2"},
            {"IEqualityComparer<T>", "IEqualityComparer`1"},
            {"IDictionary<TKey,TValue>", "IDictionary`2"},
            {"Tuple<T1,T2,T3,T4,T5,T6,T7,T8,T9,T10>", "Tuple`10"},
            {"Tuple<T1,T2,T3,T4,T5,T6,T7,T8,T9>", "Tuple`9"},
            {"Tuple<T1,T2,T3,T4,T5,T6,T7,T8>", "Tuple`8"},
            {"Tuple<T1,T2,T3,T4,T5,T6,T7>", "Tuple`7"},
            {"Tuple<T1,T2,T3,T4,T5,T6>", "Tuple`6"},
            {"Tuple<T1,T2,T3,T4,T5>", "Tuple`5"},
            {"Tuple<T1,T2,T3,T4>", "Tuple`4"}
        };
        /// <summary>
        /// Memo tables for ReplaceTypes, keyed by the exact input fragment: _sharp2Net holds the
        /// backtick direction and _net2Sharp the C# direction.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> _sharp2Net;
        public static System.Collections.Generic.Dictionary<string, string> _net2Sharp;
        static SyntaxConvert() {
            _sharp2Net = new System.Collections.Generic.Dictionary<string, string>();
            _net2Sharp = new System.Collections.Generic.Dictionary<string, string>();
        }
        /// <summary>
        /// Joins the segments as namespace.type.method(args)/return and appends any later segments
        /// after slashes. Example: "A.B/List`1/Add/T/Void" gives "A.B.List&lt;T&gt;.Add(T)/Void",
        /// with List`1 renamed by ReplaceTypes.
        /// </summary>
        public static string Net2CSharp(string method) {
            try {
                string[] terms = method.Split('/');
                if (terms.Length >= 2) {
                    int index = terms[0].IndexOfAny(new char[] {
                        '<',
                        '+'});
                    // When '<' or '+' follows a dot in the first segment, the text after the last
                    // dot before it moves to the front of the type segment: "A.Outer+Inner" leaves
                    // "A" and prefixes "Outer+Inner" to segment two.
                    if (index > 0) {
                        index = terms[0].LastIndexOf('.', index);
                        if (index > 0) {
                            string typeName = terms[0].Substring(index + 1);
                            terms[1] = typeName + terms[1];
                            terms[0] = terms[0].Substring(0, index);
                        }
                    }
                    terms[1] = ReplaceGenerics(terms[1]);
                }
                if (terms.Length >= 3) {
                    terms[2] = ReplaceGenerics(terms[2]);
                }
                string newMethod = terms[0];
                if (terms.Length > 1) {
                    newMethod = (newMethod + ("." + SyntaxConvert.ReplaceTypes(terms[1], true)));
                }
                if (terms.Length > 2) {
                    newMethod = (newMethod + ("." + terms[2]));
                }
                if (terms.Length > 3) {
                    newMethod = (newMethod + "(");
                    // Arguments in the fourth segment are separated by '~' and rejoined with
                    // commas inside the parentheses.
                    string[] terms3 = terms[3].Split('~');
                    bool first = true;
                    foreach (string f in terms3) {
                        string arg = ReplaceGenerics(SyntaxConvert.ReplaceTypes(f, true));
                        if ((!first)) {
                            newMethod = (newMethod + ",");
                        }
                        first = false;
                        newMethod = (newMethod + arg);
                    }
                    newMethod = (newMethod + ")");
                }
                if (terms.Length > 4) {
                    newMethod = (newMethod + "/" + SyntaxConvert.ReplaceTypes(terms[4], true));
                }
                for (int i = 5; (i < terms.Length); i++) {
                    newMethod = (newMethod + "/" + terms[i]);
                }
                return newMethod;
            }
            catch {
                return method;
            }
        }
        public static string ReplaceGenerics(string qName) {
            return qName;
        }
        public static string CSharp2Net(string method) {
            if (method.StartsWith("System.Runtime.Remoting.Channels.IpcClientChannel.............")) {
                if (method.EndsWith("Object Invoke(String,Object[])")) {
                    return ("System.Runtime.Remoting.Proxies.__TransparentProxy.System.Runtime.Remoting.Proxies.__TransparentProxy." +
                            method+" (LIB)/System.Runtime.Remoting.Proxies.RealProxy.Invoke");
                }
            }
            // Split always yields at least one element, so terms[0] exists; the later segments are
            // rejoined after the converted first one without change.
            string[] terms = method.Split('/');
            if (terms.Length <= 1) {
                return CSharp2Net_Single(terms[0]);
            }
            return (CSharp2Net_Single(terms[0]) + ("/" + string.Join("/", terms, 1, (terms.Length - 1))));
        }
        private static string CSharp2Net_Single(string method) {
            try {
                string typeQName;
                string[] argTypeNames;
                GetAssemblyQName(method, out typeQName, out argTypeNames);
                // If adding the argument list throws, this catch keeps the path/type/method/
                // string from GetAssemblyQName; a failure before that makes the outer catch return
                // the segment unchanged.
                try {
                    typeQName = CSharp2Net_Single_ExtractTypeArgs(typeQName, argTypeNames);
                } catch {
                }
                return typeQName;
            }
            catch {
                return method;
            }
        }
        /// <summary>
        /// Turns a dotted signature into path/type/method/ and returns in msplit the text after the
        /// first '(' split on ')'. Example: "Ns.Dictionary&lt;TKey,TValue&gt;.Add(TKey,TValue)"
        /// gives s = "Ns/Dictionary`2/Add/" and msplit = {"TKey,TValue", ""}.
        /// </summary>
        private static void GetAssemblyQName(string method, out string s, out string[] msplit) {
            msplit = new string[1];
            int parPosition = method.IndexOf('/');
            s = "";
            int absOpenPar = method.IndexOf('(');
            string[] fsplit = new string[2];
            if ((absOpenPar == -1)) {
                fsplit[0] = method;
                fsplit[1] = "";
            }
            else {
                fsplit[0] = method.Substring(0, absOpenPar);
                fsplit[1] = method.Substring((absOpenPar + 1));
            }
            if ((fsplit.Length > 1)) {
                msplit = fsplit[1].Split(')');
            }
            int lastDotPos = fsplit[0].LastIndexOf('.');
            string name = fsplit[0].Substring((lastDotPos + 1));
            string secondPart = "";
            if ((lastDotPos >= 0)) {
                secondPart = fsplit[0].Substring(0, lastDotPos);
            }
            int methodTypeParamsEnding = secondPart.LastIndexOf('>');
            // The '<' that opens the bracket closed by the last '>', so nested brackets count.
            int methodTypeParamsBeginning = methodTypeParamsEnding;
            for (int depth = 0; (methodTypeParamsBeginning >= 0); methodTypeParamsBeginning--) {
                if ((secondPart[methodTypeParamsBeginning] == '>')) {
                    depth++;
                }
                if (((secondPart[methodTypeParamsBeginning] == '<') && (--depth == 0))) {
                    break;
                }
            }
            // A dot after the last '>' means the brackets belong to an earlier part, as in
            // "Ns.Outer<T>.Inner", so they are ignored and the type is "Inner".
            if ((secondPart.LastIndexOf('.') > methodTypeParamsEnding)) {
                methodTypeParamsBeginning = (-1);
            }
            // Starting the type after the last dot before the matching '<' keeps dots inside the
            // type arguments, as in List<System.String>, out of the split.
            int typeBeginning = 0;
            if ((methodTypeParamsBeginning != (-1))) {
                string afterTypeParams = secondPart.Substring(0, methodTypeParamsBeginning);
                typeBeginning = (afterTypeParams.LastIndexOf('.') + 1);
            }
            else {
                typeBeginning = (secondPart.LastIndexOf('.') + 1);
            }
            string theType = secondPart.Substring(typeBeginning);
            theType = SyntaxConvert.ReplaceTypes(theType, false);
            string typePath = "";
            if ((typeBeginning > 0)) {
                typePath = secondPart.Substring(0, (typeBeginning - 1));
            }
            s = (((s + typePath) + ("/" + theType)) + ("/" + name) + "/");
        }
        /// <summary>
        /// Appends the argument types from msplit[0] to s, renamed and comma-joined: with msplit
        /// {"TKey,TValue", ""} and s "Ns/Dictionary`2/Add/", the result is
        /// "Ns/Dictionary`2/Add/TKey,TValue".
        /// </summary>
        private static string CSharp2Net_Single_ExtractTypeArgs(string s, string[] msplit) {
            System.Collections.ArrayList leftMostParentTypeArgList = CSharp2NetSingleSplitTypeArgs(msplit[0]);
            bool first = true;
            foreach (string item in leftMostParentTypeArgList) {
                string type = SyntaxConvert.ReplaceTypes(item, false).Trim();
                if ((!first)) {
                    s += ",";
                }
                s += type;
                first = false;
            }
            // Text after ')' is split on '/'. The piece after the first slash is renamed, later
            // pieces are appended as they are, and the piece before the first slash is not copied.
            // Without a slash, argSplit[1] throws and the caller's catch applies.
            if ((msplit.Length > 1)) {
                if ((msplit[1].Length > 0)) {
                    string[] argSplit = msplit[1].Split('/');
                    s = (s + ("/" + SyntaxConvert.ReplaceTypes(argSplit[1], false)));
                    for (int i = 2; (i < argSplit.Length); i++) {
                        s = (s + ("/" + argSplit[i]));
                    }
                }
            }
            return s;
        }
        /// <summary>
        /// Splits on commas at bracket depth zero only, so "List&lt;A,B&gt;,C" yields
        /// "List&lt;A,B&gt;" and "C"; an empty string yields one empty entry.
        /// </summary>
        private static System.Collections.ArrayList CSharp2NetSingleSplitTypeArgs(string typeArgsString) {
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            int lastPos = 0;
            int depth = 0;
            int i = 0;
            for (; (i < typeArgsString.Length); i++) {
                if (((depth == 0)
                            && (typeArgsString[i] == ','))) {
                    result.Add(typeArgsString.Substring(lastPos, (i - lastPos)));
                    lastPos = (i + 1);
                }
                if ((typeArgsString[i] == '<')) {
                    depth++;
                }
                if ((typeArgsString[i] == '>')) {
                    depth--;
                }
            }
            result.Add(typeArgsString.Substring(lastPos, (i - lastPos)));
            return result;
        }
        /// <summary>
        /// Returns the cached result for this direction when there is one. Otherwise it rewrites
        /// each separator-bounded occurrence of each table term and caches the outcome. Example
        /// with CSharpOutput false: "IList&lt;T&gt;" holds List&lt;T&gt; at index 1, but the 'I'
        /// before it is no separator, so only the IList&lt;T&gt; row matches and the result is
        /// "IList`1".
        /// </summary>
        public static string ReplaceTypes(string expression, bool CSharpOutput) {
            int input = (CSharpOutput
                        ? 1
                        : 0);
            int output = (CSharpOutput
                        ? 0
                        : 1);
            if ((!CSharpOutput)) {
                string cached;
                if (_sharp2Net.TryGetValue(expression, out cached)) {
                    return cached;
                }
            }
            else {
                string cached;
                if (_net2Sharp.TryGetValue(expression, out cached)) {
                    return cached;
                }
            }
            string result = expression;
            for (int i = 0; (i < _termMatrix.GetLength(0)); i++) {
                int startPos = 0;
                int term;
                while (((term = result.IndexOf(_termMatrix[i, input], startPos)) != -1)) {
                    int endTerm = (term + _termMatrix[i, input].Length);
                    bool match = true;
                    // A hit counts only when both neighbouring characters are separators or string
                    // ends, so "MyList<T>" keeps its spelling.
                    if ((term > 0)) {
                        string leftChar = result.Substring((term - 1), 1);
                        if ((" ,<[(*)]>".IndexOf(leftChar) == -1)) {
                            match = false;
                        }
                    }
                    if (match) {
                        if ((endTerm < result.Length)) {
                            string rightChar = result.Substring(endTerm, 1);
                            if ((" ,<[(*)]>".IndexOf(rightChar) == -1)) {
                                match = false;
                            }
                        }
                    }
                    if (match) {
                        // The search then resumes from the same startPos in the new string. No
                        // output form in the table contains its input form, so the replaced text
                        // is not found again.
                        result = (result.Substring(0, term)
                                    + (_termMatrix[i, output]
                                    + result.Substring(endTerm)));
                    }
                    else {
                        // A rejected hit moves startPos on by one; IndexOf returns the same hit
                        // until startPos passes it, then searches further right.
                        startPos++;
                    }
                }
            }
            if ((!CSharpOutput)) {
                _sharp2Net[expression] = result;
            }
            else {
                _net2Sharp[expression] = result;
            }
            return result;
        }
    }
}
