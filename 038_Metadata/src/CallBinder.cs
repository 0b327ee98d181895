/*
 * Builds a string-typed node that joins operands. Appending folds adjacent string literals
 * together and inlines nested nodes of this same type into one argument list. Create checks both
 * operands, sets the type and state, then appends left and right. Bind turns the list into a
 * left-to-right chain of resolved method calls, and Emit resolves one method over the whole list
 * and emits a call to it. Both look up candidates on the result type by one fixed name, which
 * ToExpression also looks up on String.
 */
using Metadata;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq.Expressions;
using System.Linq;

namespace Metadata{
    public class CallBinder: ComponentInitializer{
        /// <summary>
        /// Operand slots in order. Because Append inlines nested lists, the count can exceed two.
        /// </summary>
        private ParameterList arguments;

        /// <summary>
        /// Private, so instances come only from Create.
        /// </summary>
        CallBinder(Context diagnosticLocation){
            this.diagnosticLocation = diagnosticLocation;
            this.arguments = new ParameterList(2);
        }

        public override bool CanEvaluate(){
            // The node can be evaluated exactly when its argument list can.
            bool is_false_1 =  this.arguments.CanEvaluate();
            return is_false_1;
        }

        public static CallBinder Create(IQueryBinder binder, ComponentInitializer left, ComponentInitializer right, Context diagnosticLocation){
            // Left must have a state other than default(SlotState), and right a state other than
            // None. Otherwise an ArgumentException with no message is thrown.
            bool is_false_2 =  left.State != default(SlotState) && right.State != SlotState.None;
            if(!is_false_2){
                throw new ArgumentException();
            }
            CallBinder result = new CallBinder(diagnosticLocation);
            result.ResultType = binder.Types.StringType;
            result.State = SlotState.Unit;
            // Left goes first, so a trailing literal in left can merge with a leading literal in
            // right. For example, "a" then "b" leaves one slot holding "ab".
            result.Append(binder, left);
            result.Append(binder, right);
            CallBinder created =  result;
            return created;
        }

        public override ComponentInitializer Bind(IQueryBinder context){
            ArgumentSlot first = this.arguments[0];
            // With one slot no call is needed, so that slot's bound node is returned directly.
            if(this.arguments.Count == 1){
                return first.Bind(context);
            }
            ComponentInitializer bound =  this.BindChain(context, first, first.Bind(context), 1);
            return bound;
        }

        /// <summary>
        /// Binds one step per remaining slot. For slots [a,b,c], the first step resolves on (a,b)
        /// and calls with bound a, bound b and the method. The second step resolves on (type
        /// constant, c) and calls with the first call and bound c.
        /// </summary>
        ComponentInitializer BindChain(IQueryBinder context, ArgumentSlot previous, ComponentInitializer previousValue, int index){
            ParameterList lookupArguments = new ParameterList(2);
            ParameterList callArguments = new ParameterList(3);
            lookupArguments.Add(previous);
            callArguments.Add(new ArgumentSlot(previousValue));
            lookupArguments.Add(this.arguments[index]);
            callArguments.Add(new ArgumentSlot(this.arguments[index].Bind(context)));
            IList<MemberBase> candidates = this.GetCandidateMethods();
            bool is_false_3 =  candidates == null;
            ComponentInitializer result;
            if(is_false_3){
                // A null candidate list or an unresolved method at any step makes the whole chain
                // bind to null.
                result = null;
            }
            else{
                MemberResolver2 resolver = new MemberResolver2(candidates, MemberResolver2.MatchKind.Exact, diagnosticLocation);
                MethodMember method =  resolver.Resolve<MethodMember>(context, ref lookupArguments);
                is_false_3 =  method == null;
                if(is_false_3){
                    result = null;
                }
                else{
                    // The resolved method is passed as the third call argument, after the two
                    // bound operands.
                    callArguments.Add(new ArgumentSlot(new ContextValue(method, diagnosticLocation)));
                    ComponentInitializer call =  this.BindMethodCall(context, Messages.GetCode(9157), callArguments);
                    index =  index + 1;
                    is_false_3 =  index == this.arguments.Count;
                    if(is_false_3){
                        result =  call;
                    }
                    else{
                        // Later steps resolve against a constant of the previous method's
                        // declaring type rather than the previous slot. The call result becomes
                        // the left value.
                        previous = new ArgumentSlot(new ConstantNode(method.DeclaringType));
                        result =  BindChain(context, previous, call, index);
                    }
                }
            }
            return result;
        }

        protected override ComponentInitializer Reduce(IQueryBinder context){
            // Reduction leaves the node unchanged.
            ComponentInitializer self =  this;
            return self;
        }

        void Append(IQueryBinder binder, ComponentInitializer node){
            StringNode literal = node as StringNode;
            bool is_false_4 =  literal == null;
            if(!is_false_4){
                is_false_4 =  this.arguments.Count == 0;
                if(!is_false_4){
                    ArgumentSlot last = this.arguments[this.arguments.Count - 1];
                    StringNode lastLiteral = last.Node as StringNode;
                    is_false_4 =  lastLiteral == null;
                    if(!is_false_4){
                        // The merged literal takes the location of the incoming literal.
                        last.Node = new StringNode(binder.Types, lastLiteral.Value + literal.Value, literal.Location);
                        return;
                    }
                }
            }
            else{
                CallBinder nested = node as CallBinder;
                is_false_4 =  nested == null;
                if(!is_false_4){
                    // Nested slots are added without merging across the boundary. So when "b" is
                    // followed by a nested ("a" + x), "b" and "a" stay in separate slots.
                    this.arguments.AddRange(nested.arguments);
                    return;
                }
            }
            // Anything else gets its own slot, including a literal with no literal before it.
            this.arguments.Add(new ArgumentSlot(node));
        }

        IList<MemberBase> GetCandidateMethods(){
            // Candidates are found on the result type set in Create.
            IList<MemberBase> members =  GenericInstantiator.FindMembers(this.ResultType, Messages.GetCode(25842), true);
            return members;
        }

        public override void Emit(ILGeneratorContext generator){
            IList<MemberBase> candidates = this.GetCandidateMethods();
            MemberResolver2 resolver = new MemberResolver2(candidates, MemberResolver2.MatchKind.Exact, diagnosticLocation);
            // Resolves over every slot at once, passing the list by ref so the resolver can
            // replace it before the call is emitted. Nothing is emitted when no method matches.
            MethodMember method =  resolver.Resolve<MethodMember>(new IQueryBinder(generator.Compiler), ref this.arguments);
            bool is_false_5 =  method != null;
            if(is_false_5){
                AssignmentHelper helper = new AssignmentHelper();
                helper.EmitCall(generator, method, this.arguments);
            }
        }

        public override Expression ToExpression(IExpressionSource source){
            // Only the one- or two-slot form can become an expression tree, so any chain left longer by
            // flattening throws here.
            if(this.arguments.Count == 1){
                return this.arguments[0].Node.ToExpression(source);
            }
            bool is_false_6 =  this.arguments.Count != 2;
            if(is_false_6){
                throw new NotImplementedException(Messages.GetCode(125130));
            }
            // The (Object, Object) overload accepts operands of any type as the method that
            // implements Add.
            MethodInfo joinMethod =  typeof(String).GetMethod(Messages.GetCode(25842), new Type[]{typeof(Object), typeof(Object)});
            BinaryExpression joined =  Expression.Add(this.arguments[0].Node.ToExpression(source), this.arguments[1].Node.ToExpression(source), joinMethod);
            return joined;
        }
    }
}
