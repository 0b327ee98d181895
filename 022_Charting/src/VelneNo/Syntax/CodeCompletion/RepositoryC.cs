/*
 * Extends a shared .NET code-completion repository with lookup rules for C-style syntax trees.
 * Member filling and declaration searches walk the tree depth-first, but they only visit children
 * that start before the caret. Typedef links are followed until they reach a non-typedef node or a
 * name repeats. Pointer depth is counted from runs of '*' in type text and passed along through
 * ref parameters, so GetMemberAccessType can reject access kinds that don't match the depth.
 * Description building adds class/struct and typedef qualifiers and array suffixes, and it
 * HTML-escapes extra text when the member list asks for HTML. Three small list classes choose
 * which list-member type their CreateListMember builds.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Resources;
using Charting;
using VelneNo.Common;
using VelneNo.Syntax.Parsers;
using VelneNo.Generics;

namespace VelneNo.Syntax.CodeCompletion
{	
	/// <summary>
	/// Summary description for CRepository.
	/// </summary>
	public class CRepository : NETRepository
    {
        const string amp = "&amp;";
        const string lt = "&lt;";
        const string nonBreakingSpace = "&nbsp;";
        const string gt = "&gt;";
        const string quote = "&quot;";

		/// <summary>
		/// Hands case sensitivity and the tree to the base; the class keeps no state of its own.
		/// </summary>
		public CRepository(bool caseSensitive, ISyntaxTree syntaxTree) 
            : base(caseSensitive, syntaxTree)
		{
        }

        /// <summary>
        /// Adds node itself unless its name starts with the table string at key 91452. It then
        /// descends only when recursive is set, or when node is a namespace, or when node is a
        /// class/struct carrying the attribute named by that same key. Example: with the caret at
        /// (5,10), a child at (5,3) is visited, but children at (5,10) or (6,0) are not.
        /// </summary>
        protected override void FillMembers(IListMembers members, ISyntaxNode node, Point position, 
            string filter, CodeCompletionScope scope, bool recursive, ISyntaxNode currentNode)
        {
            if (!IsUnnamedStruct(node))
                FillMember(members, node, filter, scope);

            // Accepts either the C lexer's namespace code or the shared .NET one.
            bool isNamespace = node.NodeType == (int)CLexerToken.Namespace || node.NodeType == (int)NetNodeType.Namespace;
            bool isClass = (node.NodeType == (int)CLexerToken.Class || node.NodeType == (int)CLexerToken.Struct) &&
                node.FindAttribute(StringTable.GetMessage(91452)) != null;

            if (recursive || isNamespace || isClass)
            {
                if (node.HasChildren)
                {
                    // Skips currentNode and any child that carries a block-scope attribute, so
                    // names local to other blocks are not offered.
                    foreach (ISyntaxNode child in node.ChildList)
                        if (child != currentNode && child.FindAttribute(SyntaxConsts.BlockScope) == null)
                        {
                            Point p = child.Position;

                            // Strictly-before test: an earlier line always passes, and on the
                            // caret's line the column must be smaller.
                            if (p.Y < position.Y || ((child.Position.Y == position.Y) && (child.Position.X < position.X)))
                                FillMembers(members, child, position, filter, scope, recursive, currentNode);
                        }
                }
            }
        }

        protected override void FillMembers(IListMembers members, IList<ISyntaxNode> types, ISyntaxNode node, Point position, string filter, 
            CodeCompletionScope scope, ref int selIndex)
        {
            // Catch nodes produce no members at all; the base is not called for them.
            if (node.NodeType != (int)Parsers.CSharp.CsLexerToken.Catch)
            {
                object obj = FindDeclaration(string.Empty, node, node.Position);

                if (obj is ISyntaxNode)
                {
                    ISyntaxNode refNode = (ISyntaxNode)obj;
                    
                    // For an enum value that has children, a non-empty filter is replaced by the
                    // first child's name before the base fills members; an empty filter stays
                    // empty.
                    if (refNode.NodeType == (int)LogicalTypes.EnumValue)
                        if (refNode.HasChildren && filter != string.Empty)
                            filter = refNode.ChildList[0].Name;
                }

                base.FillMembers(members, types, node, position, filter, scope, ref selIndex);
            }
        }

		/// <summary>
		/// Returns the first node, in depth-first child order, whose name passes CanFilter and
		/// whose scope is valid. An empty name never matches, so the walk then ends in null.
		/// Descent follows the same namespace/class/recursive rule as FillMembers, but currentNode
		/// is not excluded here.
		/// </summary>
		protected override object FindDeclaration(ISyntaxNode node, Point position, string name, CodeCompletionScope scope, bool recursive)
		{
			if (name != string.Empty)
                if (CanFilter(null, node, name))
                    if (IsScopeValid(scope, node))
                        return node;

            bool isNamespace = node.NodeType == (int)CLexerToken.Namespace || node.NodeType == (int)NetNodeType.Namespace;
            bool isClass = (node.NodeType == (int)CLexerToken.Class || node.NodeType == (int)CLexerToken.Struct) &&
                node.FindAttribute(StringTable.GetMessage(91452)) != null;

            if (recursive || isNamespace || isClass)
            {
                if (node.HasChildren)
                {
                    foreach (ISyntaxNode child in node.ChildList)
                        if (child.FindAttribute(SyntaxConsts.BlockScope) == null)
                        {
                            Point p = child.Position;

                            if (p.Y < position.Y || ((child.Position.Y == position.Y) && (child.Position.X < position.X)))
                            {
                                // The first non-null hit ends the search, and later siblings are
                                // not examined.
                                object obj = FindDeclaration(child, position, name, scope, recursive);

                                if (obj != null)
                                    return obj;
                            }
                        }
                }
            }

			return null;
		}

        /// <summary>
        /// Looks only at direct children, and only when position lies inside the node's rectangle
        /// (Position plus Range.Size).
        /// </summary>
        protected static ISyntaxNode FindDeclarationNear(ISyntaxNode node, Point position)
        {
            if (node.HasChildren)
            {
                if (Range.InsideRange(position, new Rectangle(node.Position, node.Range.Size)))
                {
                    ISyntaxNode nodePrev = null;

                    foreach (ISyntaxNode child in node.ChildList)
                    {
                        // Finds the first child that starts strictly after the caret. Only that
                        // child is tested, because the loop breaks after it.
                        if (child.Position.Y > position.Y || (child.Position.Y == position.Y && child.Position.X > position.X))
                        {
                            // Rejects the child when the node just before it is an XML comment
                            // node, so a declaration that already has a comment yields null.
                            if ((nodePrev == null || !IsXmlCommentNode(nodePrev)) && IsDeclarationReference(child, false))
                                return child;

                            break;
                        }

                        nodePrev = child;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Follows typedef links: while the current node is a typedef reference or a recursive
        /// typedef, its target name is resolved with GetDeclaration and the loop continues on the
        /// result. It stops when the result is null or not a typedef, or when a name repeats (A to
        /// B to A), and returns the last node reached. If the final lookup gave a non-node, it
        /// returns null.
        /// </summary>
        public virtual ISyntaxNode FindTypeDef(ISyntaxNode node, ISyntaxNode refNode, Point position, ref int pointerType)
        {
            object obj = node;
            string name = string.Empty;
            IList<string> nameList = null;

            while (obj is ISyntaxNode && (IsTypeDefReference((ISyntaxNode)obj, ref name, ref pointerType) ||
                IsRecursiveTypeDefReference((ISyntaxNode)obj, ref name)))
            {
                string nameTmp = name;

                // When the name ends with the table string at key 42048, every trailing '*' is
                // stripped and counted; two stripped characters add 2 to pointerType, and the bare
                // name is what gets looked up.
                if (name.EndsWith(StringTable.GetMessage(42048)))
                {
                    nameTmp = name.TrimEnd('*');
                    pointerType += name.Length - nameTmp.Length;
                }

                // Cycle guard: a stripped name seen earlier ends the loop with obj still at the
                // current typedef node.
                if (nameList != null)
                    if (nameList.IndexOf(nameTmp) >= 0)
                        break;

                if (nameList == null)
                    nameList = new List<string>();

                nameList.Add(nameTmp);

                CodeCompletionScope scope;

                obj = GetDeclaration((ISyntaxNode)obj, refNode, position, nameTmp, out scope);
            }

            if (obj is ISyntaxNode)
                return (ISyntaxNode)obj;

            return null;
        }

        /// <summary>
        /// Whenever the base finds anything, the scope is replaced by the full flag set, whatever
        /// the base returned in it.
        /// </summary>
        protected override object GetBlockNodeType(ISyntaxNode node, ref Point position, bool checkBlock, bool updatePos, out CodeCompletionScope scope)
        {
            object obj = base.GetBlockNodeType(node, ref position, checkBlock, updatePos, out scope);

            if (obj != null)
                scope = CodeCompletionScope.Global | CodeCompletionScope.Instance | CodeCompletionScope.Private | CodeCompletionScope.Protected | CodeCompletionScope.Snippets | CodeCompletionScope.Static;

            if (!(obj is ISyntaxNode))
                return obj;

            node = (ISyntaxNode)obj;

            // Climbs past class/struct ancestors to the first enclosing node of another kind; it
            // returns null if the chain ends without one.
            while (node != null && 
                (node.NodeType == (int)CLexerToken.Class || node.NodeType == (int)CLexerToken.Struct))
                node = node.Parent;

            return node;
        }

        /// <summary>
        /// Class nodes always search recursively. If nothing is found and the node has a
        /// TypeDeclaration attribute plus a Name attribute equal to name, the search is repeated
        /// for the declared type text using the caller's original recursive flag.
        /// </summary>
        protected override ISyntaxNode GetChildByName(ISyntaxNode node, string name, Point position, bool declarations, bool recursive)
        {
            ISyntaxNode child = base.GetChildByName(node, name, position, declarations, recursive || node.NodeType == (int)Parsers.CSharp.CsLexerToken.Class);
            
            if (child == null)
            {
                ISyntaxAttribute attrib = node.FindAttribute(((object)NetNodeType.TypeDeclaration).ToString());

                if (attrib != null)
                {
                    string typedefType = attrib.Value.ToString();

                    attrib = node.FindAttribute(((object)NetNodeType.Name).ToString());

                    if (attrib != null)
                        if (attrib.Value.ToString() == name)
                            child = base.GetChildByName(node, typedefType, position, declarations, recursive);
                }
            }

            return child;
        }

        public override string GetDescription(IListMembers members, ISyntaxNode node, object member, 
            string name, bool fullDescription)
        {
            // Extern and unsafe member nodes always get the full description, except when the list
            // is a parameter-info list.
            if (member is ISyntaxNode)
                if (!(members is IParameterInfo))
                {
                    ISyntaxNode memberNode = (ISyntaxNode)member;

                    if ((memberNode.NodeType == (int)Parsers.CSharp.CsLexerToken.Extern || memberNode.NodeType == (int)Parsers.CSharp.CsLexerToken.Unsafe))
                        fullDescription = true;
                }

            return base.GetDescription(members, node, member, name, fullDescription);
        }

        /// <summary>
        /// Handles the two member-access kinds itself and sends every other node kind to the base.
        /// </summary>
        protected override object GetExpressionType(Point position, ISyntaxNode node, ISyntaxNode refNode, out CodeCompletionScope scope, out object arrayType, out object genericType, out int pointerType)
        {
            object obj = null;

            switch (node.NodeType)
            {
                case (int)CLexerToken.ExprMemberAccess:
                case (int)CLexerToken.ExprMemberDeref:
                    // Outputs are reset first, so a node with no children returns null with zero
                    // pointer depth.
                    scope = CodeCompletionScope.None;
                    arrayType = null;
                    genericType = null;
                    pointerType = 0;

                    if (node.HasChildren)
                    {
                        // Resolves the left operand (the first child) recursively, then unwraps
                        // typedefs before the member named by node.Name is resolved against it.
                        obj = GetExpressionType(node.ChildList[0].Position, node.ChildList[0], refNode, out scope, out arrayType, out genericType, out pointerType);

                        if (obj == null)
                            return obj;

                        if (obj is ISyntaxNode)
                            obj = FindTypeDef((ISyntaxNode)obj, refNode, position, ref pointerType);

                        obj = GetExpressionType((IList<string>)null, node, refNode, position, obj, node.Name, out scope, out arrayType, out genericType, out pointerType);

                        // Discards a result whose scope is not allowed for this access kind.
                        if (obj != null)
                            if (!IsValidMemberAccessType(node, scope))
                                obj = null;
                    }

                    return obj;
            }

            return base.GetExpressionType(position, node, refNode, out scope, out arrayType, out genericType, out pointerType);
        }

        /// <summary>
        /// Fills a list member from the node and lets its Description property do the formatting.
        /// The data type is the qualifier followed by the resolved type. Function-pointer names are
        /// formatted with table key 91471, and typedef-reference names get one '*' per pointer
        /// level. Array suffixes are appended afterwards, and for unsafe/extern nodes so are nested
        /// class names and one extra attribute value.
        /// </summary>
        protected override string GetFullDescription(IListMembers members, ISyntaxNode node)
        {
            string memberDescription;
            Point pos = node.Position;
            bool isArray = false;
            int pointerType = 0;
            // Uses the list's own member type when a list is given, so the text matches that list;
            // otherwise it uses a plain ListMember.
            IListMember member = members != null ? members.CreateListMember() : new ListMember();

            member.DataType = (
                GetNodeTypeQualifier(node) + 
                GetNodeDataType(node, null, true, true, ref pos, ref isArray, ref pointerType)
                ).Trim();

            member.Name = node.Name;
            
            MemberAttribute attributes;
            
            member.MemberType = GetMemberIndex(node, out attributes);

            if (member.Name != string.Empty && node.FindAttribute(((object)NetNodeType.FunctionPointer).ToString()) != null)
                member.Name = string.Format(StringTable.GetMessage(91471), member.Name);
            else
            {
                string typeName = node.Name;

                // Resets pointerType because GetNodeDataType already counted into it. A typedef
                // whose declaration starts with two '*' then gives a name prefixed with exactly
                // "**".
                pointerType = 0;

                if (IsTypeDefReference(node, ref typeName, ref pointerType) && pointerType > 0)
                    member.Name = new string('*', pointerType) + member.Name;
            }

            member.Parameters = GetNodeParameters(node, null);
            memberDescription = member.Description;

            // isArray was set by GetNodeDataType, either from an ArraySpecifier attribute or from
            // an array marker found in the type text.
            if (isArray)
            {
                ISyntaxAttribute attrib = node.FindAttribute(((object)NetNodeType.ArraySpecifier).ToString());

                if (attrib != null)
                    memberDescription += attrib.Value.ToString();
                else
                {
                    attrib = node.FindAttribute(((object)NetNodeType.Type).ToString());

                    // Appends the Type attribute text from the last occurrence of the table string
                    // at key 29898 to the end.
                    int index = attrib.Value.ToString().LastIndexOf(StringTable.GetMessage(29898));

                    if (index >= 0)
                        memberDescription += attrib.Value.ToString().Substring(index);
                }
            }

            // Entries are joined with the separator at table key 17476, and the whole text gets
            // the prefix at key 91505 whenever it is non-empty.
            if (node.NodeType == (int)Parsers.CSharp.CsLexerToken.Unsafe || node.NodeType == (int)Parsers.CSharp.CsLexerToken.Extern)
            {
                foreach (ISyntaxNode childNode in node.Childs)
                    if (childNode.NodeType == (int)Parsers.CSharp.CsLexerToken.Class)
                        memberDescription += StringTable.GetMessage(17476) + childNode.Name;

                ISyntaxAttribute attrib = node.FindAttribute(StringTable.GetMessage(91484));

                // Escapes only when the list asks for HTML formatting; otherwise the raw value is
                // appended.
                if (attrib != null)
                    if (members != null && members.UseHtmlFormatting)
                        memberDescription += StringTable.GetMessage(17476) + EscapeString(attrib.Value.ToString());
                    else
                        memberDescription += StringTable.GetMessage(17476) + attrib.Value.ToString();

                if (memberDescription != string.Empty)
                    memberDescription = StringTable.GetMessage(91505) + memberDescription;
            }

            return memberDescription;
        }

        /// <summary>
        /// After the typedef is unwrapped, the pointer depth decides the outcome. Plain member
        /// access needs depth 0 or less, pointer member access accepts any depth, and deref needs
        /// exactly 1. Example: depth 1 with plain member access returns null.
        /// </summary>
        protected override object GetMemberAccessType(ISyntaxNode node, ISyntaxNode refNode, ref string name, ref Point position, out CodeCompletionScope scope, out int pointerType)
        {
            object obj = base.GetMemberAccessType(node, refNode, ref name, ref position, out scope, out pointerType);

            if (obj is ISyntaxNode)
                obj = FindTypeDef((ISyntaxNode)obj, refNode, position, ref pointerType);

            if (obj != null)
                return node.NodeType switch
                {
                    (int)CLexerToken.ExprMemberAccess => pointerType <= 0 ? obj : null,
                    (int)CLexerToken.ExprPtrMemberAccess => obj,
                    (int)CLexerToken.ExprMemberDeref => pointerType == 1 ? obj : null,
                    _ => obj,
                };

            return obj;
        }

        protected override int GetMemberIndex(ISyntaxNode node, out MemberAttribute attributes)
        {
            int index = base.GetMemberIndex(node, out attributes);

            // Structs nested directly in a class or struct get the embedded-field icon instead of
            // the base icon.
            return IsEmbeddedStruct(node) ? (int)CsListMemberIcon.EmbeddedField : index;
        }

        protected override MemberAttribute GetNodeAttributes(ISyntaxNode node, MemberAttribute attributes)
        {
            // Extern and unsafe nodes are flagged NoDescription; a null node passes the attributes
            // through unchanged.
            if (node == null || (node.NodeType != (int)Parsers.CSharp.CsLexerToken.Extern && node.NodeType != (int)Parsers.CSharp.CsLexerToken.Unsafe))
                return attributes;

            return attributes | MemberAttribute.NoDescription;
        }

        protected override string GetNodeDataType(ISyntaxNode node, ISyntaxNode refNode, bool keepPointer)
        {
            // Convenience overload: it always resolves the type and throws away the position,
            // array and pointer outputs.
            Point pos = node.Position;
            bool isArray = false;
            int pointerType = 0;

            return GetNodeDataType(node, refNode, keepPointer, true, ref pos, ref isArray, ref pointerType);
        }

        /// <summary>
        /// Post-processes the base text. isArray comes from the ArraySpecifier attribute, and if
        /// the text contains the string at key 29898, everything from its last occurrence onward is
        /// cut and isArray is forced true. A trailing run of '*' then sets pointerType, replacing
        /// the earlier value, and is removed unless keepPointer is set.
        /// </summary>
        protected override string GetNodeDataType(ISyntaxNode node, ISyntaxNode refNode, bool keepPointer, bool resolveType, ref Point position, ref bool isArray, ref int pointerType)
        {
            string text = base.GetNodeDataType(node, refNode, keepPointer, resolveType, ref position, ref isArray, ref pointerType);

            if (text != string.Empty)
            {
                isArray = node.FindAttribute(((object)NetNodeType.ArraySpecifier).ToString()) != null;

                int index = text.LastIndexOf(StringTable.GetMessage(29898));

                if (index >= 0)
                {
                    // TrimEnd with an empty array trims whitespace, so any space before the cut
                    // marker is also removed.
                    text = text.Substring(0, index).TrimEnd(new char[0]);
                    isArray = true;
                }
            }

            if (text.EndsWith(StringTable.GetMessage(42048)))
            {
                string typeName = text.TrimEnd('*');

                // Counts the stripped characters: a text with two trailing '*' gives pointerType
                // 2.
                pointerType = text.Length - typeName.Length;

                if (!keepPointer)
                    text = typeName;
            }

            return text;
        }

        protected override IParameterMembers GetNodeParameters(ISyntaxNode node, ISyntaxNode refNode)
        {
            IParameterMembers paramMembers = null;

            // A function pointer with a Parameters node never reaches the base. It returns null
            // when no Parameter child has children.
            if (node.NodeType == (int)LogicalTypes.FunctionPointer)
            {
                ISyntaxNode fnParamNode = node.FindNode((int)LogicalTypes.Parameters);

                if (fnParamNode != null)
                {
                    if (fnParamNode.HasChildren)
                    {
                        foreach (ISyntaxNode child in fnParamNode.ChildList)
                            if (child.NodeType == (int)LogicalTypes.Parameter && child.HasChildren)
                            {
                                if (paramMembers == null)
                                    paramMembers = new ParameterMembers();

                                // Only the name of each parameter's first child is recorded; no
                                // data type is set.
                                paramMembers.AddParameterMember().Name = child.ChildList[0].Name;
                            }
                    }

                    return paramMembers;
                }
            }

            paramMembers = base.GetNodeParameters(node, refNode);

            // When the base finds no parameters but the node has a TypeBase child, a single
            // parameter is reported whose data type is the table string at key 83858.
            if (paramMembers == null)
            {
                if (node.FindNode((int)LogicalTypes.TypeBase) != null)
                {
                    paramMembers = new ParameterMembers();

                    paramMembers.AddParameterMember().DataType = StringTable.GetMessage(83858);
                }
            }

            return paramMembers;
        }

        protected override string GetNodeTypeQualifier(ISyntaxNode node)
        {
            string qualifier = string.Empty;

            // Class and struct nodes get their node-type name in lower case followed by the
            // separator at key 17476.
            switch (node.NodeType)
            {
                case (int)CLexerToken.Class:
                case (int)CLexerToken.Struct:
                    qualifier = ((NetNodeType)node.NodeType).ToString().ToLower() + StringTable.GetMessage(17476);
                    break;
            }

            // The typedef keyword goes in front, so a typedef struct yields typedef, separator,
            // struct, separator.
            if (IsTypeDefNode(node))
                qualifier = CLexerToken.Typedef.ToString().ToLower() + StringTable.GetMessage(17476) + qualifier;

            return qualifier;
        }

        protected override object GetTypeOfNode(ISyntaxNode node, string typeName, Point typePos, ref string name, ref Point position, bool localVar, bool checkBlock, out CodeCompletionScope scope, bool isArray)
        {
            object obj = base.GetTypeOfNode(node, typeName, typePos, ref name, ref position, localVar, checkBlock, out scope, isArray);

            if (obj != null)
                return obj;

            // Fallback for a local variable whose parent is a class: the class's block type is
            // resolved from the variable's own position. That position is written back to the
            // caller.
            if (localVar)
                if (node.Parent != null)
                    if (node.Parent.NodeType == (int)CLexerToken.Class)
                    {
                        position = node.Position;
                        return GetBlockNodeType(node.Parent, ref position, checkBlock, false, out scope);
                    }

            return null;
        }

        public static string GetXmlCommentTemplate(Point position, ISyntaxNode node, string comment)
        {
            // Nodes without a key get the generic template; otherwise the template targets the
            // declaration just after the caret, or an empty string if there is none.
            if (node.NodeType == (int)CLexerToken.NOKEY)
                return GetCommentTemplate(position, node, comment);

            ISyntaxNode decNode = FindDeclarationNear(node, position);

            if (decNode != null)
                return GetCommentTemplateForNode(decNode, comment);

            return string.Empty;
        }

        public static bool IsAnonymusStruct(ISyntaxNode node)
        {
            // Anonymous means embedded and carrying the attribute named by table key 91452.
            return IsEmbeddedStruct(node) && node.FindAttribute(StringTable.GetMessage(91452)) != null;
        }

        public static bool IsEmbeddedStruct(ISyntaxNode node)
        {
            // True only for a class/struct whose direct parent is also a class/struct; deeper
            // nesting is judged by the parent alone.
            if (node.NodeType == (int)CLexerToken.Class || node.NodeType == (int)CLexerToken.Struct)
                if (node.Parent != null)
                    if (node.Parent.NodeType == (int)CLexerToken.Class || 
                        node.Parent.NodeType == (int)CLexerToken.Struct)
                        return true;

            return false;
        }

        /// <summary>
        /// Matches a leaf identifier marked typedef whose Type attribute names something other than
        /// itself. The name is then set to that type; a Type equal to the node's own name returns
        /// false, which prevents a self-loop.
        /// </summary>
        protected virtual bool IsRecursiveTypeDefReference(ISyntaxNode node, ref string name)
        {
            if (node.NodeType == (int)NetNodeType.Identifier) 
                if (!node.HasChildren)
                    if (IsTypeDefNode(node))
                    {
                        ISyntaxAttribute attrib = node.FindAttribute(((object)NetNodeType.Type).ToString());

                        if (attrib != null)
                            if (attrib.Value.ToString() != node.Name)
                            {
                                name = attrib.Value.ToString();
                                return true;
                            }
                    }

            return false;
        }

        bool IsTypeDefNode(ISyntaxNode node)
        {
            // True when any Modifier attribute's value equals the Typedef token name in lower
            // case.
            if (node.HasAttributes)
                foreach (ISyntaxAttribute attrib in node.AttributeList)
                    if (attrib.Name == ((object)NetNodeType.Modifier).ToString())
                    {
                        if ((string)attrib.Value == CLexerToken.Typedef.ToString().ToLower())
                            return true;
                    }

            return false;
        }

        protected virtual bool IsTypeDefReference(ISyntaxNode node, ref string name, ref int pointerType)
        {
            // Only childless class nodes marked typedef count as references, and their target name
            // comes from the Type attribute.
            bool result = node.NodeType == (int)CLexerToken.Class && IsTypeDefNode(node);

            if (result)
            {
                result &= !node.HasChildren;

                if (result)
                {
                    ISyntaxAttribute attrib = node.FindAttribute(((object)NetNodeType.Type).ToString());

                    if (attrib != null)
                        name = attrib.Value.ToString();
                }

                // Leading '*' in TypeDeclaration add to pointerType even when children make the
                // result false; "**p" adds 2.
                ISyntaxAttribute attribDecl = node.FindAttribute(((object)NetNodeType.TypeDeclaration).ToString());

                if (attribDecl != null)
                {
                    string guessName = attribDecl.Value.ToString();

                    if (guessName.StartsWith(StringTable.GetMessage(42048)))
                        pointerType += guessName.Length - guessName.TrimStart('*').Length;
                }
            }

            return result;
        }

        public static bool IsUnnamedStruct(ISyntaxNode node)
        {
            return IsUnnamedStruct(node.Name);
        }

        public static bool IsUnnamedStruct(string type)
        {
            // Uses the same table key, 91452, as the attribute test in FillMembers and
            // IsAnonymusStruct.
            return type.StartsWith(StringTable.GetMessage(91452));
        }

        protected override bool IsValidScope(ISyntaxNode node, Point position)
        {
            bool result = true;
            
            // Nodes with no attributes are always in scope.
            if (!node.HasAttributes)
                return result;

            switch ((NetNodeType)node.NodeType)
            {
                case NetNodeType.Field:
                case NetNodeType.LocalVariable:
                case NetNodeType.FixedVariable:
                case NetNodeType.Indexer:
                case NetNodeType.Parameter:
                case NetNodeType.Attribute:
                case NetNodeType.LocalConst:                
                case NetNodeType.ImplicitVariable:
                    // For variable-like nodes, the caret is out of scope when it sits on the same
                    // line as the end of a Modifier or Type attribute, at or before that end
                    // column. Example: with the type ending at (3,8), a caret at (3,8) gives
                    // false, while (3,9) and (4,0) give true.
                    foreach (ISyntaxAttribute attrib in node.AttributeList)
                        if (attrib.Name == ((object)NetNodeType.Modifier).ToString() ||
                            attrib.Name == ((object)NetNodeType.Type).ToString())
                        {
                            Point pointRange = attrib.Range.EndPoint;

                            if (pointRange.Y == position.Y)
                                if (attrib.Range.EndPoint.X >= position.X)
                                    return false;
                        }
                    break;
            }

            return result;
        }

        string EscapeString(string value)
		{
			// Null and empty input are returned unchanged.
			if (value == null || value == string.Empty)
				return value;

            StringBuilder sb = new StringBuilder();

            sb.Length = 0;

            // Replaces each of the four special characters with its table string and copies every
            // other character as is.
            foreach (char cc in value)
                switch (cc)
                { 
                    case '<': sb.Append(StringTable.GetMessage(54703)); break;
                    case '>': sb.Append(StringTable.GetMessage(54712)); break;
                    case '&': sb.Append(StringTable.GetMessage(41062)); break;
                    case '\"': sb.Append(StringTable.GetMessage(54721)); break;
                    default: sb.Append(cc); break;
                };
            
            return sb.ToString();
		}

        protected override bool SuppressDeclarationReferences(ISyntaxNode node)
        {
            // Declaration nodes themselves are suppressed as references.
            return IsDeclarationNode(node);
        }
	}

	/// <summary>
	/// Summary description for CListMembers.
	/// </summary>
	public class CListMembers : ListMembers
	{
		public CListMembers() : base()
		{
		}

		public override IListMember CreateListMember()
		{
			// Builds CListMember with the flag true, so this list's members differ from the
			// parameter-info lists below.
			return new CListMember(this, true);
		}
	}

	/// <summary>
	/// Summary description for VbParameterInfo.
	/// </summary>
	public class VbParameterInfo : ParameterInfo
	{
		public VbParameterInfo() : base()
		{
		}

		public override IListMember CreateListMember()
		{
			// Builds VbListMember with the flag false.
			return new VbListMember(this, false);
		}
	}

	/// <summary>
	/// Summary description for CsParameterInfo.
	/// </summary>
	public class CsParameterInfo : ParameterInfo
	{
		public CsParameterInfo() : base()
		{
		}

		public override IListMember CreateListMember()
		{
			// Builds CsListMember with the flag false.
			return new CsListMember(this, false);
		}
	}
}
