/*
 * Describes one traced method, built either by parsing a separator-delimited text record or by
 * reading a reflected MethodBase. Both paths fill the same members, and the text properties
 * rebuild records from them, some by re-parsing AsText into a temporary instance. State shared by
 * all instances includes the namespace and module ID tables, one ID counter, the parsed simplify
 * groups, the function filter and the display attributes. Parse reads SimplifyFilter and
 * FunctionFilter while the object is constructed, so set both before creating instances from text;
 * changing them later does not update existing objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Pelreza.Common;
using Pelreza.SpeedTrace.Migration;
using Convert = System.Convert;

namespace Pelreza.SpeedTrace.Engine
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MemberFunctionInfo : IEquatable<MemberFunctionInfo>
    {
        #region Fields

        /// <summary>
        /// Shared by every instance; ShowFullPaths decides whether Module returns the full path or
        /// only the file name.
        /// </summary>
        public static readonly DisplayAttributesType DisplayAttributes = new DisplayAttributesType();
        /// <summary>
        /// Separates entries inside Parameter, for example "System.Int32 a~ System.String b";
        /// ParameterArray splits on it.
        /// </summary>
        private const char Separator = '~';
        /// <summary>
        /// Separates the fields of a text record. It is public and mutable, and both AsText and
        /// Parse read it, so changing it affects writing and reading alike.
        /// </summary>
        public static char TokenSeparator = '/';

        /// <summary>
        /// Maps each namespace string to the ID it first received, so equal namespaces share one
        /// NamespaceId.
        /// </summary>
        private static readonly Hashtable NamespaceList = new Hashtable();
        /// <summary>
        /// One counter feeds both NamespaceId and ModuleId, starting at 0x800000, so a namespace ID
        /// never equals a module ID.
        /// </summary>
        private static uint _nextId = 0x800000;
        /// <summary>
        /// Maps each full module path to the ModuleId it first received.
        /// </summary>
        private static readonly Hashtable ModulesList = new Hashtable();

        #region Member variables

        private string _namespace;
        private string[] _namespaceParts;
        private string _className;
        private string _functionName;

        public string Parameter;
        public string ReturnValueType;
        public long NumberOfHits;
        private int _ilSize;
        private long _dataTraceLen;

        private string _moduleFileName;
        private int _metadataToken;
        private string _moduleParsed;

        private bool _isGroupNode;
        private int _simplifyGroup;
        private bool _isExceptionFunction;
        private bool _isPublic;
        private bool _isSuspendFunction;
        private bool _isClassPublic;

        private static string _simplifyFilter;
        private bool _isFreakyFake;
        // typenode section

        public uint NamespaceId;
        private uint _moduleId;

        /// <summary>
        /// Holds the unparsed input given to Parse, before any C#-to-.NET conversion.
        /// </summary>
        private string _rawValue;

        private bool _isInternalTraceStartMethod;
        private bool _isInternalTraceEndMethod;
        private bool _isSpeedTraceInternalTraceMethod;
        private int _internalPrimaryKeyCount;

        private static Migration.TraceOutputV1_3.ListEntry[] _functionFilter;

        private bool _isMatchingFocusFilter;


        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the MemberFunctionInfo class.
        /// </summary>
        public MemberFunctionInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the MemberFunctionInfo class.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="isDotNet"></param>
        /// <param name="numberOfHits"></param>
        /// <param name="dataTraceLen"></param>
        /// <param name="ilSize"></param>
        public MemberFunctionInfo(string s, bool isDotNet, long numberOfHits, long dataTraceLen, int ilSize)
        {
            try {
                // s is passed by ref, and Parse may replace it with its .NET form. If parsing
                // throws, for example on a bad hex token, the whole possibly converted string
                // becomes FunctionName, and fields assigned before the failure keep their values.
                Parse(ref s, isDotNet, numberOfHits, dataTraceLen, ilSize);
            } catch { FunctionName = s; }
        }

        #region Internal constructor

        /// <summary>
        /// Class constructor. For internal usage only.
        /// </summary>
        /// <param name="method"></param>
        internal MemberFunctionInfo(MethodBase method)
        {
            // Reflection path. Fields are taken from the method itself rather than from a text
            // record, so Parse and the function filter are not applied here.
            IsPublic = method.IsPublic;

            if (method.DeclaringType != null) {
                IsClassPublic = method.DeclaringType.IsPublic;
                ModulePath = method.Module.FullyQualifiedName;
                MetadataToken = method.MetadataToken;
                if (method.DeclaringType != null) {
                    Namespace = method.DeclaringType.Namespace;
                    ClassName = method.DeclaringType.Name;
                    var currType = method.DeclaringType;
                    // Walks outward through enclosing types. For Inner nested in Outer, ClassName
                    // becomes "Outer.Inner".
                    while (currType.IsNested) {
                        ClassName = currType.DeclaringType.Name + "." + ClassName;
                        currType = currType.DeclaringType;
                    }
                    ClassName = SyntaxConvert.ReplaceTypes(ClassName, true);
                } else {
                    Namespace = "NULL";
                    ClassName = "NULL";
                }
            }

            FunctionName = SyntaxConvert.Net2CSharp(method.Name);

            string sParameter = null;

            ParameterInfo[] pi;

            // If parameter metadata cannot be read, construction stops here, and Parameter and
            // ReturnValueType stay null.
            try {
                pi = method.GetParameters();
            } catch (Exception) {
                return;
            }
            var j = 0;
            foreach (ParameterInfo i in pi) {
                // Open generic parameters are written as "_b=" plus the parameter name instead of
                // a type name.
                if (i.ParameterType.IsGenericParameter) {
                    sParameter = sParameter + "_b=" + i.Name;
                } else {
                    sParameter = sParameter + SyntaxConvert.ReplaceTypes(i.ParameterType.ToString(), true) + " " + i.Name;
                }

                // The separator is added between entries only, so a single parameter gives no
                // trailing "~ ".
                if (j < pi.Length - 1) {
                    sParameter += Separator.ToString() + " ";
                }
                j++;
            }

            // Constructors are ConstructorInfo rather than MethodInfo, so they get no
            // ReturnValueType.
            if (method is MethodInfo mi) {
                ReturnValueType = SyntaxConvert.ReplaceTypes(mi.ReturnType.ToString(), true);
            }

            Parameter = sParameter;
        }

        #endregion

        #endregion

        #region Properties (public)

        public string ClassName
        {
            get { return _className; }
            set { _className = value; }
        }

        public long DataTraceLen
        {
            get
            { return _dataTraceLen; }
            private set { _dataTraceLen = value; }
        }

        public string FunctionName
        {
            get
            { return _functionName; }
            set { _functionName = value; }
        }

        public int IlSize
        {
            get
            { return _ilSize; }
            set { _ilSize = value; }
        }

        public bool IsFreakyFake
        {
            get
            { return _isFreakyFake; }
            set { _isFreakyFake = value; }
        }

        public bool IsLoaded { get; set; } = true;

        public int MetadataToken
        {
            get
            { return _metadataToken; }
            set { _metadataToken = value; }
        }

        public uint MethodId { get; set; }

        public uint ModuleId
        {
            get
            { return _moduleId; }
            private set { _moduleId = value; }
        }

        public bool IsGroupNode
        {
            get
            { return _isGroupNode; }
            set { _isGroupNode = value; }
        }

        /// <summary>
        /// Builds cumulative prefixes on each read. "A.B.C" gives ["A", "A.B", "A.B.C"], and an
        /// empty namespace gives ["-"].
        /// </summary>
        public string[] NamespaceParts
        {
            get
            {
                var npTmp = string.IsNullOrEmpty(_namespace) ? new[] {"-"} : _namespace.Split('.');

                _namespaceParts = new string[npTmp.Length];
                for (var i = 0; i < _namespaceParts.Length; i++) _namespaceParts[i] = string.Join(".", npTmp, 0, i + 1);

                return _namespaceParts;
            }
        }

        public string Namespace
        {
            get
            { return _namespace; }
            set
            {
                // A null namespace is stored as "", so null and empty share one NamespaceId.
                var tmpns = value;
                if (string.IsNullOrEmpty(tmpns)) tmpns = "";
                _namespace = tmpns;
                if (NamespaceList.ContainsKey(tmpns)) NamespaceId = (uint) NamespaceList[tmpns];
                else {
                    NamespaceId = _nextId++;
                    NamespaceList[tmpns] = NamespaceId;
                }
            }
        }

        /// <summary>
        /// A token of 0 marks an entry that did not come from a resolved method. Such entries
        /// display only FunctionName.
        /// </summary>
        public bool IsSpecial => MetadataToken == 0;

        public int SimplifyGroup
        {
            get
            { return _simplifyGroup; }
            private set { _simplifyGroup = value; }
        }

        private bool IsExceptionFunction
        {
            get
            { return _isExceptionFunction; }
            set { _isExceptionFunction = value; }
        }

        public bool IsPublic
        {
            get
            { return _isPublic; }
            private set { _isPublic = value; }
        }

        public bool IsSuspendFunction
        {
            get
            { return _isSuspendFunction; }
            private set { _isSuspendFunction = value; }
        }

        public bool IsClassPublic
        {
            get
            { return _isClassPublic; }
            private set { _isClassPublic = value; }
        }


        public string ModulePath
        {
            get
            { return _moduleParsed; }
            set
            {
                _moduleParsed = value;

                // GetFileName keeps only the last path segment, which Module returns unless
                // ShowFullPaths is set.
                _moduleFileName = System.IO.Path.GetFileName(value);

                if (ModulesList.ContainsKey(value)) ModuleId = (uint) ModulesList[value];
                else {
                    ModuleId = _nextId++;
                    ModulesList[value] = ModuleId;
                }
            }
        }

        public string Module
        {
            get
            {
                if (DisplayAttributes.ShowFullPaths) return _moduleParsed;
                return _moduleFileName;
            }
        }

        public static string SimplifyFilter
        {
            get { return _simplifyFilter; }
            set
            {
                // Rebuilds the shared group list at once. Instances already created keep their
                // SimplifyGroup until they are matched again.
                _simplifyFilter = value;
                InitSimplifyGroups();
            }
        }

        private string RawValue
        {
            get { return _rawValue; }
            set { _rawValue = value; }
        }

        /// <summary>
        /// Text record form: namespace, class, function, parameters, return type, hexadecimal
        /// metadata token, module path and a 1/0 public flag, all joined by
        /// TokenSeparator. Parse reads this layout back, so the field order must stay in step with
        /// it.
        /// </summary>
        public string AsText => string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6:x}{0}{7}{0}{8}", TokenSeparator,
            Namespace, ClassName, FunctionName, Parameter, ReturnValueType, MetadataToken, ModulePath,
            IsPublic ? 1 : 0);

        public string AsCSharpText
        {
            get
            {
                // Round-trips through AsText with isDotNet true, so the copy is filled by Parse's
                // full branch. This also applies the function filter and simplify groups to the
                // copy.
                var cscmf = new MemberFunctionInfo(AsText, true, 0, 0, 0);
                // Order matters: "~" becomes "." first, and only then does "__tlemx." become "~".
                // For example, "__tlemx~Foo" becomes "__tlemx.Foo" and then "~Foo".
                cscmf.FunctionName = cscmf.FunctionName.Replace("~", ".");
                cscmf.FunctionName = cscmf.FunctionName.Replace("__tlemx.", "~");
                return SyntaxConvert.Net2CSharp(cscmf.AsText);
            }
        }

        public string AsTriggerText
        {
            get
            {
                var cscmf = new MemberFunctionInfo(AsText, true, 0, 0, 0);
                cscmf.FunctionName = cscmf.FunctionName.Replace("~", ".");
                cscmf.FunctionName = cscmf.FunctionName.Replace("__tlemx.", "~");
                // The result starts with the separator, for example "/Ns/Cls/Func/params", and
                // carries no token, module or return type.
                return string.Format("{0}{1}{0}{2}{0}{3}{0}{4}", TokenSeparator, cscmf.Namespace, cscmf.ClassName,
                    cscmf.FunctionName, cscmf.Parameter);
            }
        }

        public string AsShortTriggerText
        {
            get
            {
                // Same conversion as AsTriggerText, but without the parameter field.
                var cscmf = new MemberFunctionInfo(AsText, true, 0, 0, 0);
                cscmf.FunctionName = cscmf.FunctionName.Replace("~", ".");
                cscmf.FunctionName = cscmf.FunctionName.Replace("__tlemx.", "~");
                return string.Format("{0}{1}{0}{2}{0}{3}", TokenSeparator, cscmf.Namespace, cscmf.ClassName,
                    cscmf.FunctionName);
            }
        }

        public string AsDisplayText
        {
            get
            {
                if (!IsSpecial) {
                    var temp = string.Format("{0}{1}{0}{2}{0}{3}({4})", ".", Namespace, ClassName,
                        FunctionName, ParameterAsLongString);
                    // Non-special entries are joined with dots, and the long parameter text is
                    // appended inside parentheses.
                    return SyntaxConvert.ReplaceGenerics(SyntaxConvert.ReplaceTypes(temp, true));
                }
                return FunctionName;
            }
        }

        public string AsShortDisplayText
        {
            get
            {
                if (!IsSpecial) {
                    var temp = string.Format("{0}{1}{0}{2}{0}{3}", ".", Namespace, ClassName, FunctionName);
                    return SyntaxConvert.ReplaceGenerics(SyntaxConvert.ReplaceTypes(temp, true));
                }
                return FunctionName;
            }
        }

        public string ParameterAsLongString => GetParameterAsText(true);

        public string ParameterAsShortString => GetParameterAsText(false);

        public bool IsInternalTraceStartMethod
        {
            get { return _isInternalTraceStartMethod; }
            set { _isInternalTraceStartMethod = value; }
        }

        public bool IsInternalTraceEndMethod
        {
            get { return _isInternalTraceEndMethod; }
            set { _isInternalTraceEndMethod = value; }
        }

        public bool IsSpeedTraceInternalTraceMethod
        {
            get { return _isSpeedTraceInternalTraceMethod; }
            set { _isSpeedTraceInternalTraceMethod = value; }
        }

        public int InternalPrimaryKeyCount
        {
            get { return _internalPrimaryKeyCount; }
            set { _internalPrimaryKeyCount = value; }
        }

        public bool IsResolvedUserTrace
        {
            get { return MetadataToken == 1; }
            // Assigning either true or false stores token 1.
            set { MetadataToken = 1; }
        }

        public static Migration.TraceOutputV1_3.ListEntry[] FunctionFilter
        {
            get { return _functionFilter; }
            set
            {
                // A null assignment becomes an empty array, so Parse's loop can run without
                // entries.
                _functionFilter = value ?? new Migration.TraceOutputV1_3.ListEntry[0];
                // Normalizes each pattern to end in exactly one "*". Trailing "*" are trimmed
                // first, then trailing "!". So "Foo" gives "Foo*", and "Foo!*" also gives "Foo*".
                foreach (var i in _functionFilter) i.Value = i.Value.TrimEnd('*').TrimEnd('!') + "*";
            }
        }

        public bool IsMatchingFocusFilter
        {
            get { return _isMatchingFocusFilter; }
            set
            {
                _isMatchingFocusFilter = value;
                // Recomputes SimplifyGroup from the shared group list after every assignment.
                InitSingleSimplifyGroup();
            }
        }

        public bool IsAsyncTaskStart { get; set; }

        public bool IsAsyncTaskEnd { get; set; }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Parses "pattern=group;pattern=group" into an ordered list. An entry without "=", or with
        /// a non-integer group, is skipped silently. For example, "Sys*=2;Foo=x;" keeps only
        /// ("Sys*", 2). An empty filter leaves the list empty.
        /// </summary>
        private static void InitSimplifyGroups()
        {
            _simplifyGroupsNew = new List<KeyValuePair<string, int>>();
            var simplifyFilterText = SimplifyFilter;
            if (string.IsNullOrEmpty(simplifyFilterText)) return;
            var filters = simplifyFilterText.Split(';');
            foreach (var f in filters)
                try {
                    if (string.IsNullOrEmpty(f)) continue;
                    var temp = f.Split('=');
                    var key = temp[0];
                    var group = temp[1];
                    var kvp = new KeyValuePair<string, int>(key, int.Parse(group));
                    _simplifyGroupsNew.Add(kvp);
                } catch { }
        }

        /// <summary>
        /// Precondition: called only from the constructor, so MetadataToken is still 0 when
        /// IsSpecial is checked below.
        /// </summary>
        private void Parse(ref string aName, bool isDotNet, long numberOfHits, long dataTraceLen, int ilSize)
        {
            RawValue = aName;
            NumberOfHits = numberOfHits;
            DataTraceLen = dataTraceLen;
            // Text records start as public. Only an eighth field can clear IsPublic.
            IsPublic = true;
            IsClassPublic = true;
            IlSize = ilSize;

            if (aName == null) return;

            // Because the token is still 0 here, any input containing these phrases marks a
            // suspend function.
            if (IsSpecial)
                if (aName.Contains("Async begin"))
                    IsSuspendFunction = true;
                else if (aName.Contains("Async resume"))
                    IsSuspendFunction = true;

            // Filters always match against the C# form, while aName continues in .NET form. When
            // the input was C#, aName is converted; otherwise only the match text is converted.
            var displayFilter = aName;
            if (!isDotNet) aName = SyntaxConvert.CSharp2Net(aName);
            else displayFilter = SyntaxConvert.Net2CSharp(aName);

            if (FunctionFilter != null)
                foreach (var i in FunctionFilter) {
                    // Entries that are neither included nor excluded are ignored. The first
                    // matching entry decides IsLoaded, so an excluded match sets it to false.
                    if (!i.Excluded && !i.Included) continue;

                    var filter = i.Value;
                    if (Utility.IsMatch(filter, displayFilter)) {
                        IsLoaded = i.Included;
                        break;
                    }
                }

            var ss = aName.Split(TokenSeparator);

            // A record without separators is treated as a bare name.
            if (ss.Length == 1) {
                FunctionName = ss[0];
                return;
            }

            // Records with two to five fields assign nothing beyond the counters set above.
            if (ss.Length > 5) {
                // When the namespace field contains "<" or "+", the segment after the last dot
                // before that character moves to the class name. For example, "Ns.Outer+Inner"
                // leaves "Ns" as the namespace and prepends "Outer+Inner" to the class field.
                var pos = ss[0].IndexOfAny(new[] {'<', '+'});
                if (pos > 0) {
                    pos = ss[0].LastIndexOf('.', pos);
                    if (pos > 0) {
                        var temp = ss[0].Substring(pos + 1);
                        ss[1] = temp + ss[1];
                        ss[0] = ss[0].Substring(0, pos);
                    }
                }

                Namespace = ss[0];
                ClassName = ss[1];
                ClassName = SyntaxConvert.ReplaceTypes(ClassName, true);
                FunctionName = ss[2];

                if (ClassName.Contains("AspNetGlobalizationHandler"))
                    if (FunctionName.Contains("ApplyGlobalizationCultures"))
                        IsExceptionFunction = true;

                Parameter = ss[3];
                ReturnValueType = ss[4];

                if (ss.Length > 5) {
                    // The token is hexadecimal, so "6000001" becomes 0x6000001. Invalid hex
                    // throws, and the constructor catches it.
                    MetadataToken = Convert.ToInt32(ss[5], 16);
                    if (ss.Length > 6) ModulePath = ss[6];
                    if (ss.Length > 7) {
                        var isPublic = ss[7];
                        // The flag counts as public only if the field text contains "Public".
                        IsPublic = isPublic.Contains("Public");
                        IsClassPublic = true;
                    }
                }

                // Simplify groups are applied only when a filter has been set, since the group
                // list is built by the SimplifyFilter setter.
                if (SimplifyFilter != null) InitSingleSimplifyGroup();
            }
        }

        /// <summary>
        /// The first pattern that matches the short display text wins. With no match, SimplifyGroup
        /// keeps its previous value.
        /// </summary>
        private void InitSingleSimplifyGroup()
        {
            foreach (var pair in _simplifyGroupsNew)
                if (Utility.IsMatch(pair.Key, AsShortDisplayText)) {
                    SimplifyGroup = pair.Value;
                    return;
                }
        }

        public string GetParameterAsText(bool showNamespace)
        {
            string s = null;
            // ParameterArray returns a fresh array on each read, so trimming and shortening here
            // never change Parameter.
            var arre = ParameterArray;

            // Entries after the first keep a leading space from the "~ " separator, which this
            // trimming removes.
            for (var i = 0; i < arre.Length; i++) {
                var temp = arre[i].Trim();
                arre[i] = temp;
            }

            // The short form keeps only the last dotted part of the type plus the name.
            // "System.Int32 count" becomes "Int32 count", and an entry without a dot is left
            // unchanged.
            if (!showNamespace) {
                for (var i = 0; i < arre.Length; i++) {
                    var tmp = arre[i].Trim();
                    var tmpp = tmp.Split(' ');
                    var val = tmp;
                    if (tmpp.Length >= 2) val = tmpp[0];
                    var strarr = val.Split('.');
                    if (strarr.Length >= 2) {
                        arre[i] = strarr[strarr.Length - 1];
                        if (tmpp.Length >= 2) arre[i] = arre[i] + " " + tmpp[1];
                    }
                }
            }
            // With no parameters, the array is empty and the result is "()".
            s += "(";
            s += string.Join(", ", arre);
            s += ")";
            return SyntaxConvert.ReplaceTypes(s, true);
        }

        /// <summary>
        /// Returns the raw entry, type and name, untrimmed. An index out of range, including a
        /// negative one or no parameters at all, gives "".
        /// </summary>
        public string GetParameterName(int index)
        {
            try {
                var param = ParameterArray;
                return param[index];
            } catch {
                return "";
            }
        }

        private string[] ParameterArray
        {
            get
            {
                // A null Parameter gives an empty array instead of a single empty entry.
                if (Parameter != null) return Parameter.Split(Separator);
                return new string[0];
            }
        }
        #endregion

        #region Public methods

        public ITypeNode SearchChild(string toSearch) => null;
        #endregion

        #region static members

        private static List<KeyValuePair<string, int>> _simplifyGroupsNew;

        public class DisplayAttributesType
        {
            public bool ShowFullPaths;
            public bool ShowNamespace;
            public bool ShowSignature;

            /// <summary>
            /// Initializes a new instance of the DisplayAttributesType class.
            /// </summary>
            public DisplayAttributesType()
            {
            }
        }

        #endregion

        //============ IEquatable
        public bool Equals(MemberFunctionInfo other) => this == other;

        //============ Focus conversion utilities
        public static string GetSimplifyFilterFromFocus(string focusText)
        {
            // Turns each focus pattern into a group-0 entry. "A*;B*" gives "A*=0;B*=0;;", where
            // InitSimplifyGroups skips the extra empty entry, and null gives "".
            var sb = new StringBuilder();
            if (focusText != null) {
                var filters = focusText.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
                foreach (var f in filters) sb.Append(f + "=0;");
                sb.Append(";");
                return sb.ToString();
            }
            return sb.ToString();
        }
    }
}
