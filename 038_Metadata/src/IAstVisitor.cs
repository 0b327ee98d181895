/*
 * Declares a visitor over syntax nodes with one void callback per node kind, 116 in all. Each
 * callback is named Visit plus the kind and takes the node as its only argument, except
 * VisitBinding, which also takes a BindingKinds value. Because nothing is returned, an
 * implementation keeps any result, such as collected names or built text, in its own fields
 * between calls. The interface fixes no traversal order and no rule for descending into children;
 * whoever calls these methods decides both.
 */
namespace Metadata
{
    /// <summary>
    /// Every implementer must define all callbacks, even for node kinds it ignores, usually with an
    /// empty body; adding a method here stops each existing implementation compiling until it
    /// supplies one.
    /// </summary>
    public interface IAstVisitor
    {
        /// <summary>
        /// The callbacks have distinct names rather than being overloads of one Visit, so a caller
        /// must choose the method explicitly; a node typed as a base class selects nothing by
        /// itself.
        /// </summary>
        void VisitAnonymousMethodExpression(AnonymousMethodExpression anonymousMethodExpression);
        void VisitArrayCreation(ArrayCreationNode arrayCreation);
        void VisitAssignment(AssignmentNode assignment);
        void VisitBinaryOperator(BinaryOperatorNode binaryOperator);
        void VisitCastExpression(CastNode cast);
        void VisitConditional(AssignmentExpression conditional);
        void VisitIndexer(BaseReferenceExpression indexer);
        void VisitInvocation(BinaryOperatorExpression invocation);
        void VisitLambda(CastExpression lambda);
        void VisitMemberReference(CheckedExpression memberReference);
        void VisitObjectCreation(ConditionalExpression objectCreation);
        /// <summary>
        /// VisitParameter, VisitParameterDeclaration and VisitTypeParameter each have their own
        /// callback.
        /// </summary>
        void VisitParameter(ParameterNode parameter);
        /// <summary>
        /// VisitQueryExpression and VisitQuery further down are separate entry points for queries.
        /// </summary>
        void VisitQueryExpression(DirectionExpression queryExpression);
        /// <summary>
        /// This is the only parameter written with a fully qualified NRefactory type; the file has
        /// no using directives, so the namespace is spelled out here.
        /// </summary>
        void VisitIdentifier(ICSharpCode.NRefactory.CSharp.IdentifierExpression identifier);
        void VisitTypeReference(IndexerExpression typeReference);
        void VisitUnaryOperator(InvocationExpression unaryOperator);
        void VisitVariableDeclaration(VariableDeclarationNode variableDeclaration);
        void VisitBlockStatement(BlockStatementNode blockStatement);
        void VisitIfElse(MemberInitBuilder ifElse);
        void VisitReturn(ReturnNode returnStatement);
        void VisitThrow(ThrowNode throwStatement);
        void VisitTry(TryNode tryStatement);
        void VisitForeach(ForeachNode foreachStatement);
        void VisitWhile(WhileNode whileStatement);
        void VisitDoWhile(DoWhileNode doWhileStatement);
        void VisitSwitch(SwitchNode switchStatement);
        void VisitCase(CaseNode caseLabel);
        void VisitLabel(LabelNode label);
        void VisitGoto(GotoNode gotoStatement);
        void VisitUsing(UsingNode usingStatement);
        void VisitLock(LockNode lockStatement);
        /// <summary>
        /// VisitCheckedBlock, VisitCheckedExpression and VisitCheckedStatement are three separate
        /// callbacks with different parameter types; an implementation that treats checked code
        /// must handle each.
        /// </summary>
        void VisitCheckedBlock(BindingResult checkedBlock);
        void VisitTypeDeclaration(TypeDeclarationNode typeDeclaration);
        void VisitMethodDeclaration(MethodDeclarationNode methodDeclaration);
        void VisitPropertyDeclaration(PropertyDeclarationNode propertyDeclaration);
        /// <summary>
        /// Events arrive through VisitEventDeclaration, VisitEvent and VisitEventAccessor, each a
        /// distinct callback.
        /// </summary>
        void VisitEventDeclaration(EventDeclarationNode eventDeclaration);
        void VisitFieldDeclaration(FieldDeclarationNode fieldDeclaration);
        void VisitConstructorDeclaration(ConstructorDeclarationNode constructorDeclaration);
        void VisitDelegateDeclaration(DelegateDeclarationNode delegateDeclaration);
        void VisitNamespaceDeclaration(NamespaceDeclarationNode namespaceDeclaration);
        /// <summary>
        /// Using constructs are split across VisitUsing, VisitUsingDeclaration and VisitUsingAlias;
        /// handling one does not cover the others.
        /// </summary>
        void VisitUsingDeclaration(UsingDeclarationNode usingDeclaration);
        void VisitAttributeSection(AttributeSectionNode attributeSection);
        void VisitEnumMember(EnumMemberNode enumMember);
        void VisitParameterDeclaration(ParameterDeclarationNode parameterDeclaration);
        void VisitTypeParameter(TypeParameterNode typeParameter);
        void VisitConstraint(AttributeInstance constraint);
        void VisitComment(AttributeItem comment);
        void VisitPreprocessorDirective(PreprocessorDirectiveNode directive);
        void VisitSimpleType(SimpleTypeNode simpleType);
        void VisitMemberType(MemberTypeNode memberType);
        void VisitComposedType(ComposedTypeNode composedType);
        void VisitPrimitiveType(PrimitiveTypeNode primitiveType);
        void VisitNullable(NullableTypeNode nullableType);
        void VisitPointer(ListNode pointer);
        void VisitArraySpecifier(ArraySpecifierNode arraySpecifier);
        void VisitSwitchSection(SwitchSectionNode switchSection);
        void VisitCatchClause(CatchClauseNode catchClause);
        void VisitFixedStatement(FixedStatementNode fixedStatement);
        void VisitYield(YieldNode yieldStatement);
        /// <summary>
        /// VisitAwait and VisitAwaitExpression are distinct callbacks taking different parameter
        /// types, so await handling may need both.
        /// </summary>
        void VisitAwait(Callback awaitNode);
        void VisitQuery(ItemCache query);
        void VisitObjectInitializer(ObjectInitializerNode objectInitializer);
        void VisitArrayInitializer(ArrayInitializerNode arrayInitializer);
        void VisitCollectionInitializer(CollectionInitializerNode collectionInitializer);
        void VisitAccessor(AccessorNode accessor);
        void VisitOperatorDeclaration(OperatorDeclarationNode operatorDeclaration);
        void VisitConversionOperator(ValueComparer2 conversionOperator);
        void VisitIndexerDeclaration(SelectorOptions indexerDeclaration);
        void VisitEnumDeclaration(EnumDeclarationNode enumDeclaration);
        void VisitExternAlias(ExternAliasNode externAlias);
        void VisitUsingAlias(Resolver2 usingAlias);
        void VisitAttribute(ContainerNode2 attribute);
        void VisitTypeBody(ProjectedItem typeBody);
        void VisitDestructor(DestructorNode destructor);
        void VisitEvent(ItemValidator eventItem);
        void VisitSizeOf(SizeOfNode sizeOf);
        void VisitTypeOf(TypeOfNode typeOf);
        void VisitCheckedExpression(CheckedExpressionNode checkedExpression);
        void VisitDefaultValue(DefaultValueNode defaultValue);
        void VisitAsExpression(MarkerNode asExpression);
        void VisitIsExpression(Bound isExpression);
        void VisitPattern(PatternNode pattern);
        void VisitBlockExpression(BlockExpressionNode blockExpression);
        void VisitInterpolated(InterpolatedNode interpolated);
        void VisitTupleExpression(TupleExpressionNode tupleExpression);
        void VisitLocalFunction(LocalFunctionNode localFunction);
        void VisitRange(RangeNode range);
        void VisitNamedArgument(NamedArgumentNode namedArgument);
        void VisitStackAlloc(StackAllocNode stackAlloc);
        void VisitAwaitExpression(AwaitExpressionNode awaitExpression);
        void VisitDeclarationExpression(DeclarationExpressionNode declarationExpression);
        void VisitNewLine(NewLineNode newLine);
        void VisitEmptyStatement(EmptyStatementNode emptyStatement);
        void VisitExpressionStatement(ExpressionStatementNode expressionStatement);
        void VisitCheckedStatement(ParameterModel checkedStatement);
        void VisitUnsafeStatement(UnsafeStatementNode unsafeStatement);
        void VisitArgList(Handler argList);
        /// <summary>
        /// VisitInvalidNode, VisitErrorNode and VisitEmpty are also separate, so an implementation
        /// that skips bad input needs each of them to be a no-op.
        /// </summary>
        void VisitInvalidNode(InvalidNode invalidNode);
        void VisitAnonymousType(AnonymousTypeNode anonymousType);
        void VisitIdentifierList(IdentifierListNode identifierList);
        void VisitDocumentation(ErrorExpression documentation);
        void VisitEmpty(EmptyNode empty);
        void VisitErrorNode(ArrayDescriptor errorNode);
        void VisitTupleType(TupleTypeNode tupleType);
        void VisitTypeName(TypeNameNode typeName);
        void VisitEnumType(EnumTypeNode enumType);
        void VisitParenthesized(ParenthesizedNode parenthesized);
        void VisitEventAccessor(EventAccessorNode eventAccessor);
        void VisitGenericName(GenericNameNode genericName);
        void VisitMemberAccess(MemberAccessNode memberAccess);
        void VisitDelegateType(DelegateTypeNode delegateType);
        void VisitTypeArguments(TypeArgumentsNode typeArguments);
        void VisitAttributeTarget(AttributeTargetNode attributeTarget);
        void VisitModifiers(ModifiersNode modifiers);
        void VisitMemberHeader(MemberHeaderNode memberHeader);
        /// <summary>
        /// This is the one two-argument callback: the node comes with a BindingKinds value, so a
        /// single method serves every binding kind and the implementation branches on kinds.
        /// </summary>
        void VisitBinding(PermissionNode node, BindingKinds kinds);
    }
}
