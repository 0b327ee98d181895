/*
 * Reduction actions that read operands from `stack`, counting back from `endOffset` as the top
 * item, and build argument slots, parameter lists, call nodes, and conditional, loop and return
 * nodes. Each action leaves its result in `lastValue`. Actions that create a node call
 * `currentToken.Attach` with the contexts of the surrounding stack items, and actions that grow a
 * list call `Extend`. Some actions call `UnwindTo(returnIndex)` first, so their stack reads see
 * the stack as it is after that call. Level checks on `currentLevel` only report an error; the
 * node is still built.
 */
using System.Collections.Generic;

namespace Metadata
{
    public partial class DataProcessor
    {
        /// <summary>
        /// Appends the top slot to the list two items below it, and extends the list with the
        /// context of the item in between. A trailing Symbol already in the list is reported
        /// whatever is being added: for example, [a, s] plus b reports s, and so does [a, s] plus
        /// t.
        /// </summary>
        private void EmitArraySet()
        {
            var list = (ParameterList)stack[endOffset - 2];
            if ((object)list[list.Count - 1] is Symbol trailing)
            {
                ReportMisplacedSymbol(trailing);
            }
            list.Add((ArgumentSlot)stack[endOffset]);
            currentToken.Extend(list, new Context[] { GetContext(stack[endOffset - 1]) });
            lastValue = list;
        }

        /// <summary>
        /// Every earlier Symbol in the list whose Name matches the new symbol's Name is reported at
        /// its own location. The new symbol is still appended, so a duplicate stays in the list.
        /// </summary>
        private void EmitDuplicateCheck()
        {
            var list = (ParameterList)stack[endOffset - 2];
            var symbol = (Symbol)stack[endOffset];
            for (int i = 0; i < list.Count; i++)
            {
                var existing = (object)list[i] as Symbol;
                if (existing != null && existing.Name == symbol.Name)
                {
                    errorReporter.Report(1740, existing.Location, Messages.GetCode(164999), existing.Name);
                }
            }
            list.Add(symbol);
            currentToken.Extend(list, new Context[] { GetContext(stack[endOffset - 1]) });
            lastValue = list;
        }

        private void RestoreResult()
        {
            // The result is the item two below the top, read after the unwind.
            UnwindTo(returnIndex);
            lastValue = stack[endOffset - 2];
        }

        private void ReportMissing()
        {
            errorReporter.Report(839, GetContext(stack[endOffset - 1]), Messages.GetCode(165090));
            // Leaves a null result after reporting, so later actions receive no value for this
            // item.
            lastValue = null;
        }

        private void BindTaggedOne()
        {
            // Differs from BindTaggedTwo only in the slot Kind, Ref here and Out there. The item
            // just below the top contributes the attached context.
            lastValue = new ArgumentSlot((ComponentInitializer)stack[endOffset], ArgumentSlot.Kind.Ref);
            currentToken.Attach(lastValue, new Context[] { GetContext(stack[endOffset - 1]) });
        }

        private void BindTaggedTwo()
        {
            lastValue = new ArgumentSlot((ComponentInitializer)stack[endOffset], ArgumentSlot.Kind.Out);
            currentToken.Attach(lastValue, new Context[] { GetContext(stack[endOffset - 1]) });
        }

        private void BindPairNodes()
        {
            // Reads four items: a context at -3 that goes into the Holder, the list at -1, and the
            // items at -2 and the top, whose contexts are attached.
            lastValue = new ArgumentSlot(new Holder((ParameterList)stack[endOffset - 1], GetContext(stack[endOffset - 3])));
            currentToken.Attach(lastValue, new Context[] { GetContext(stack[endOffset - 2]), GetContext(stack[endOffset]) });
        }

        private void BindSingleNode()
        {
            // Has the same shape as BindPairNodes but with no list, so only three items are read.
            lastValue = new ArgumentSlot(new Holder(GetContext(stack[endOffset - 2])));
            currentToken.Attach(lastValue, new Context[] { GetContext(stack[endOffset - 1]), GetContext(stack[endOffset]) });
        }

        private void BindCallNode()
        {
            // Reads the callee at -3, a context at -2, the argument list at -1, and attaches the
            // context of the top item.
            lastValue = new CallNode((ComponentInitializer)stack[endOffset - 3], (ParameterList)stack[endOffset - 1], GetContext(stack[endOffset - 2]));
            currentToken.Attach(lastValue, new Context[] { GetContext(stack[endOffset]) });
        }

        private void BindCallFromStack()
        {
            UnwindTo(returnIndex);
            // Uses the same layout as BindCallNode, but reads after unwinding and attaches no
            // contexts.
            lastValue = new CallNode((ComponentInitializer)stack[endOffset - 3], (ParameterList)stack[endOffset - 1], GetContext(stack[endOffset - 2]));
        }

        private void BindCallNullArg()
        {
            UnwindTo(returnIndex);
            // Builds a call with no argument list, so the callee and context sit one slot higher
            // than in BindCallFromStack.
            lastValue = new CallNode((ComponentInitializer)stack[endOffset - 2], null, GetContext(stack[endOffset - 1]));
        }

        private void CreateNodeList()
        {
            // The capacity of 4 is only an initial size; the list grows through AppendNodeList.
            var list = new List<ComponentInitializer>(4);
            list.Add((ComponentInitializer)stack[endOffset]);
            lastValue = list;
        }

        private void AppendNodeList()
        {
            var list = (List<ComponentInitializer>)stack[endOffset - 2];
            list.Add((ComponentInitializer)stack[endOffset]);
            currentToken.Extend(list, new Context[] { GetContext(stack[endOffset - 1]) });
            lastValue = list;
        }

        private void RestoreResultFromStack()
        {
            UnwindTo(returnIndex);
            // Unlike RestoreResult, this takes the item one below the top.
            lastValue = stack[endOffset - 1];
        }

        private void CreateSequence()
        {
            var list = new ParameterList(4);
            list.Add((ArgumentSlot)stack[endOffset]);
            lastValue = list;
        }

        private void EmitArraySetChecked()
        {
            var list = (ParameterList)stack[endOffset - 2];
            // Unlike EmitArraySet, this reports a trailing Symbol only when the new item is not a
            // Symbol. For example, [a, s] plus t passes, while [a, s] plus b reports s.
            if ((object)list[list.Count - 1] is Symbol trailing && !(stack[endOffset] is Symbol))
            {
                ReportMisplacedSymbol(trailing);
            }
            list.Add((ArgumentSlot)stack[endOffset]);
            currentToken.Extend(list, new Context[] { GetContext(stack[endOffset - 1]) });
            lastValue = list;
        }

        private void BindMarkerCall()
        {
            // Has the call layout of BindCallNode, but the callee is a new Marker built from the
            // context at -3.
            lastValue = new CallNode(new Marker(GetContext(stack[endOffset - 3])), (ParameterList)stack[endOffset - 1], GetContext(stack[endOffset - 2]));
            currentToken.Attach(lastValue, new Context[] { GetContext(stack[endOffset]) });
        }

        private void BindNullCall()
        {
            UnwindTo(returnIndex);
            // Builds a call with neither a callee nor arguments, keeping only the context one
            // below the top.
            lastValue = new CallNode(null, null, GetContext(stack[endOffset - 1]));
        }

        private void BindConditional()
        {
            // Six items are read, from -5 to the top. A non-null top selects the annotated node,
            // and only that branch is level-checked.
            if (stack[endOffset] != null)
            {
                if ((int)currentLevel <= 2)
                {
                    ReportUnsupportedFeature(GetContext(stack[endOffset - 5]), Messages.GetCode(165135));
                }
                lastValue = new AnnotatedCompositeNode((Target2)stack[endOffset - 4], (ParameterList)stack[endOffset - 2], (CompositeNode3)stack[endOffset], GetContext(stack[endOffset - 5]));
            }
            else
            {
                lastValue = new SimpleNode((Target2)stack[endOffset - 4], (ParameterList)stack[endOffset - 2], GetContext(stack[endOffset - 5]));
            }
            currentToken.Attach(lastValue, new Context[] { GetContext(stack[endOffset - 3]), GetContext(stack[endOffset - 1]) });
        }

        private void BindConditionalNoElse()
        {
            if ((int)currentLevel <= 2)
            {
                ReportUnsupportedFeature(GetContext(stack[endOffset - 2]), Messages.GetCode(165174));
            }
            // Always level-checked, and it passes a null list because no list sits on the stack
            // here.
            lastValue = new AnnotatedCompositeNode((Target2)stack[endOffset - 1], null, (CompositeNode3)stack[endOffset], GetContext(stack[endOffset - 2]));
        }

        private void BindLoop()
        {
            var target = (Target2)stack[endOffset - 5];
            var items = (List<ComponentInitializer>)stack[endOffset - 3];
            // The cursor holds the item count, for example 3 for three items, and is chained
            // through Next to the Cursor found at -1.
            var cursor = new Cursor(items.Count, GetContext(stack[endOffset - 4]));
            cursor.Next = (Cursor)stack[endOffset - 1];
            lastValue = new LoopNode(target, items, cursor, (Label)stack[endOffset], GetContext(stack[endOffset - 6]));
            currentToken.Attach(lastValue, new Context[] { GetContext(stack[endOffset - 4]), GetContext(stack[endOffset - 2]) });
        }

        private void BindLabelNode()
        {
            if (stack[endOffset] == null)
            {
                // A null label is reported, but the node is still built with that null label.
                errorReporter.Report(1586, GetContext(stack[endOffset - 3]), Messages.GetCode(165221));
            }
            lastValue = new LoopNode((Target2)stack[endOffset - 2], (Cursor)stack[endOffset - 1], (Label)stack[endOffset], GetContext(stack[endOffset - 3]));
        }

        private void BindReturn()
        {
            if ((int)currentLevel <= 2)
            {
                ReportUnsupportedFeature(GetContext(stack[endOffset - 2]), Messages.GetCode(165334));
            }
            // The report depends only on the level; the return node is built either way.
            lastValue = new ReturnNode((Cursor)stack[endOffset - 1], (Label)stack[endOffset], GetContext(stack[endOffset - 2]));
        }

        private void BindLabelBranch()
        {
            // Always reports and builds a LoopNode with a null label. The items between -4 and the
            // top are not used.
            errorReporter.Report(178, GetContext(stack[endOffset - 1]), Messages.GetCode(165381));
            lastValue = new LoopNode((Target2)stack[endOffset - 5], (Label)null, GetContext(stack[endOffset - 6]));
        }

        private void BindSimpleNode()
        {
            UnwindTo(returnIndex);
            // Builds the node after unwinding, with the target one below the top and no list.
            lastValue = new SimpleNode((Target2)stack[endOffset - 1], null, GetContext(stack[endOffset - 2]));
        }

        private void DecrementDepth()
        {
            // Lowers the executor's Column by one and passes the top item through unchanged as the
            // result.
            actionExecutor.Column--;
            lastValue = stack[endOffset];
        }
    }
}
