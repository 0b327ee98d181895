using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Metadata
{
    public partial class QueryRewriter
    {
        private NamedType source;
        private TranslationState state;
        private ExpressionNode expression;
        private static readonly PermissionNode boolType;
        private static readonly PermissionNode defaultType;
        private static readonly ConcurrentDictionary<ParameterKey, int> cacheDebugger = new ConcurrentDictionary<ParameterKey, int>();
        private HashSet<TextRun> dependencies = new HashSet<TextRun>();

        static QueryRewriter()
        {
            boolType = new AssignmentExpression(ExpressionHelpers.Member(new MemberInitBuilder { Instance = new InitializedObjectExpression(), MemberName = BindingKinds.Default }, StringTable.GetCode(16084)), Target.From(new ConstantValue(StringTable.GetCode(16093))));
            defaultType = new InvocationExpression
            {
                Instance = new MemberInitBuilder { Instance = new InitializedObjectExpression(), MemberName = StringTable.GetCode(9157) },
                Arguments = { Target.From(new ExpressionWrapper(new ConstantValue(StringTable.GetCode(16601)))) }
            };
        }

        public static ListNode Generate(NamedType source, TranslationState state, IEnumerable<ParameterModel> variables = null)
        {
            var oldGlobalParameters = state.CurrentType;
            Debug.Assert(oldGlobalParameters == null || (object)oldGlobalParameters == (object)source);
            state.CurrentType = source;
            state.IsComplete = false;
            try
            {
                var parameters = new QueryRewriter();
                parameters.source = source;
                parameters.state = state;
                parameters.expression = source.Declaration.Expression;
#if(DEBUG)
                if (Debugger.IsAttached)
                {
                    return parameters.Generate(variables);
                }
                else
#endif
                try{
                    return parameters.Generate(variables);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new RewriteException(source, e);
                }
            }
            finally
            {
                state.CurrentType = oldGlobalParameters;
            }
        }

        public ListNode Generate(IEnumerable<ParameterModel> variables) 
        {
            if (source.Items == null)
            {
                return null;
            }

            state.CancellationToken.ThrowIfCancellationRequested();

            var tempResult = new CompositeNode(new Node3[0]);
            var visitor = new ScopeAnalyzer();
            tempResult.Items = visitor.Analyze(source, true, state);

            state.CancellationToken.ThrowIfCancellationRequested();

            var functionReplacer = new RequestValidator();
            functionReplacer.Validate(state, tempResult, ValidationOptions.None);

            state.CancellationToken.ThrowIfCancellationRequested();

            IEnumerable<HeadNode> newTypes = tempResult.Descendants<HeadNode>(null);
            var newTypeDeclarations0 = newTypes.Select(node => ToTextRun(node));
            var newTypeDeclarations1 = newTypeDeclarations0.Where(run => IsRelevant(run)).Distinct();

            Debug.Assert((object)state.CurrentType == (object)source);

            ScopeWriter.Write(state, visitor.Parameters, newTypeDeclarations1, tempResult);

            if (variables != null)
            {
                var namedParameters = variables.Join(visitor.Parameters, input => GetInputKey(input), run => GetRunKey(run), (input, run) => CreatePair(input, run));
                foreach (var pair in namedParameters)
                {
                    pair.p.Text = pair.Name;
                }
            }

            state.CancellationToken.ThrowIfCancellationRequested();

            var result = addExpressionTableDeclaration(tempResult);

            Optimizer.Optimize(result);
            var main = result.Statements.FirstOrDefault();

            foreach (TextRun dependency in dependencies)
            {
                var file = TypeFactory.IsEmpty(dependency.Label) ? new ErrorExpression(StringTable.GetCode(16422)) : ParameterEmitter.Emit(dependency.Label, (MemberDescriptor)null, ImportFlags.None);
                var source = new MarkerNode(file, dependency.Text, (Target)null);
                source.Handlers.Single().AddAnnotation(dependency);
                result.Statements.InsertBefore(main, source);
            }

            var methodResult = result;
            {
                var parametersDeclaration = new LocalScope(this.source);
                parametersDeclaration.LocalVariables = newTypeDeclarations1;
                methodResult.AddAnnotation(parametersDeclaration);

                return result;
            }
        }

        private ListNode addExpressionTableDeclaration(CompositeNode tempResult)
        {
            var result = new ListNode();

            if (tempResult != null)
            {
                foreach (var member in tempResult.Children())
                {
                    result.Statements.AddRange(GetStatements(member));
                }
            }

            return result;
        }

        private IEnumerable<ChildNode> GetStatements(Node3 node)
        {
            if (node.Declarations != null)
            {
                foreach (var statement in node.Declarations)
                {
                    yield return statement;
                }
            }

            if (node.Statements != null)
            {
                foreach (var statement in node.Statements)
                {
                    yield return statement;
                }
            }

            yield return new ReturnStatement(0, Returned(node.Result));
        }

        private PermissionNode resolveExpressionType(HeadNode node)
        {
            var statementType = resolveExpressionTypeCore(node);
            var statement = (object)statementType as Target;
            var memberAccessors = node.Descendants<HeadNode>(null);
            var additionalTypes = Interval.Merge(memberAccessors.SelectMany(accessor => GetIntervals(accessor)));

            if (statement != null)
            {
                statementType = resolveTargetType(statement, node.InferredType, node.ExpectedType);
            }

            if (statementType != null)
            {
                statementType = ExpressionHelpers.WithAnnotation<PermissionNode>(statementType, new TypeAnnotation(node.InferredType));
            }

            if (statementType != null)
            {
                statementType = ExpressionHelpers.WithAnnotation<PermissionNode>(statementType, additionalTypes);
            }

            return statementType;
        }
    }
}
