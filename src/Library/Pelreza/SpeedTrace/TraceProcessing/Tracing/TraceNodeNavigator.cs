/*
 * Steps through a TraceNode tree one node at a time. MoveNext walks it in depth-first pre-order
 * and MovePrevious walks it in reverse, taking VisibleChildren in the comparer's order when a sort
 * column is set. Each direction keeps a stack of enumerators over sibling lists not yet finished,
 * so a step resumes where the last one stopped. When a stack is empty, MoveNextSibling or
 * MovePreviousSibling find the current node in its parent's list and push a new enumerator.
 * Backward steps sort with a second comparer whose direction is reversed.
 */
#region Using Directives

using System;

using System.Collections;
using System.Collections.Generic;

#endregion
namespace Pelreza.SpeedTrace.TraceProcessing.Tracing
{
	
	public class TraceNodeNavigator
    {   
        /// <summary>
        /// The node last returned; once a walk runs past its end it becomes null and every later
        /// call returns null.
        /// </summary>
        TraceNode myNode;

        TraceNodeComparer myComparer = null;
        TraceNodeComparer myDescendingComparer = null;

        /// <summary>
        /// Each entry sits on the node last visited at one depth, and the deepest level is on top.
        /// </summary>
        Stack<IEnumerator> stkForMoveNext = new Stack<IEnumerator>();
        Stack<IEnumerator> stkForMovePrevious = new Stack<IEnumerator>();

        /// <summary>
        /// comparer must not be null. Its sort column and direction are copied once, so the
        /// descending comparer does not follow later changes; a direction of 1 becomes -1.
        /// </summary>
        public TraceNodeNavigator(TraceNode t, TraceNodeComparer comparer)
		{
			myNode = t;
			myComparer = comparer;

            //as Previous will look reversly to the tree we need to change
            //the same comparer,s SortDirection variable 
            myComparer = comparer;
            myDescendingComparer = new TraceNodeComparer();
            myDescendingComparer.SortColumn = myComparer.SortColumn;
            myDescendingComparer.SortDirection = -1 * myComparer.SortDirection;
		}
		
		/// <summary>
		/// Setting this leaves both stacks untouched, so the next step still uses the stacks built
		/// for the earlier position.
		/// </summary>
		public TraceNode CurrentObject 
		{
			get
			{
				return myNode;
			}
			set
			{
				myNode = value;
			}
		}


        /// <summary>
        /// Pre-order step: first visible child if any, otherwise the next sibling found through the
        /// stack, otherwise the next sibling of the nearest ancestor via MoveNextSibling. Returns null at
        /// the end and stays null after that.
        /// </summary>
        public TraceNode MoveNext()
        {
            if (myNode == null)
                return null;

            // For root R with children A (children A1, A2) and B, starting at R: MoveNext returns
            // A, A1, A2, B and then null.
            ArrayList list = myNode.VisibleChildren;

            if (myComparer.SortColumn != null)
                list.Sort(myComparer);

            if (list.Count > 0)
            {
                IEnumerator ie = list.GetEnumerator();

                // The enumerator is advanced once so its Current is the first child, and its next
                // MoveNext yields the second.
                stkForMoveNext.Push(ie);
                bool b = ie.MoveNext();
                myNode = list[0] as TraceNode;

                return myNode;
            }

            else if (stkForMoveNext.Count >= 1)
            {
                IEnumerator e = stkForMoveNext.Peek();

                if (e.MoveNext())
                {
                    myNode = e.Current as TraceNode;

                    return myNode;
                }
                else
                {
                    e = null;
                    bool check;
                    do
                    {
                        if (stkForMoveNext.Count == 0)
                        {
                            return MoveNextSibling();   //entering to parent level node navigation
                        }
                        // Finished levels are popped until an ancestor's list still has a later
                        // sibling, and that enumerator goes back on top. In the example, after A2
                        // the A level is dropped and R's enumerator moves on to B.
                        e = stkForMoveNext.Pop();
                        check = e.MoveNext();
                    } while (check == false);

                    if (check == true)
                        stkForMoveNext.Push(e);

                    myNode = e.Current as TraceNode;

                    return myNode;
                }

            }
            else
            {
                return MoveNextSibling();   //entering to parent level node navigation
            }
        }


        /// <summary>
        /// Used when the stack holds no pending siblings. The current node itself is found in its
        /// parent's list, sorted by the comparer when it has a sort column.
        /// </summary>
        private TraceNode MoveNextSibling()
        {          
            if (myNode.Parent == null)
                return null;
          
            ArrayList list = myNode.Parent.VisibleChildren;

            if (myComparer.SortColumn != null)
                list.Sort(myComparer);

            int ind = -1;

            do
            {
                ind = list.IndexOf(myNode);

                // A node that is not found gives -1, so the range enumerator then starts at the
                // first sibling.
                if ((list.Count > ind + 1))
                {

                    // The enumerator covers the siblings after the current node and is advanced
                    // once so its Current matches the node chosen here.
                    IEnumerator ie = list.GetEnumerator(ind + 1, list.Count - (ind + 1));
                    stkForMoveNext.Push(ie);
                    myNode = list[ind + 1] as TraceNode;
                    ie.MoveNext(); //skipping the first row 
                    break;

                }
                else
                {
                    ind = -1;
                    // With no later sibling the walk climbs one level and looks for the parent's
                    // next sibling; reaching the root ends it with null.
                    myNode = myNode.Parent;

                    if ((myNode == null) || (myNode.Parent == null))
                    {
                        myNode = null;
                        return null;
                    }
                    else
                    {
                        list = myNode.Parent.VisibleChildren;

                        if (myComparer.SortColumn != null)
                            list.Sort(myComparer);
                    }
                }
            } while (ind == -1);


            return myNode;
        }

        public TraceNode MovePrevious()
        {
            // The root is never returned when walking backwards: a node without a parent, or a
            // step that would reach the root, gives null.
            if (myNode == null || myNode.Parent == null)
                return null;

            if (stkForMovePrevious.Count >= 1)
            {
                IEnumerator e = stkForMovePrevious.Peek();
                IEnumerator tempEnum = e;

                // The previous sibling at this depth is followed by GotoLast down to its deepest
                // last descendant, which is the node just before the current one in pre-order.
                if (tempEnum.MoveNext())
                {
                    myNode = e.Current as TraceNode;
                   
                    //Clearing Stack if row is changed
                    if (myNode.Children != null && myNode.Children.Count > 0)
                    {
                        stkForMovePrevious.Clear();
                    }

                    myNode = GotoLast(myNode);
                    return myNode;
                }
                else
                {
                    e = null;
                    bool check;
                    do
                    {
                        if (stkForMovePrevious.Count == 0)
                        {
                            myNode = MovePreviousSibling();
                            return myNode;
                        }
                        // The first enumerator that still advances was left unadvanced by
                        // GotoLast, so its Current is the ancestor it descended through, reached
                        // once all of that ancestor's children have been visited.
                        e = stkForMovePrevious.Pop();
                        check = e.MoveNext();
                    } while (check == false);

                    stkForMovePrevious.Push(e);
                  
                    myNode = e.Current as TraceNode;

                    return myNode;
                }

            }
            else
            {
                return MovePreviousSibling();
            }
        }

        /// <summary>
        /// Descends through the first entry of each child list, sorted with the descending comparer
        /// when a sort column is set, and pushes one enumerator per level. Only the deepest one is
        /// advanced. For tn with children X and Y, where Y is first after sorting and has no
        /// children, it returns Y; with no visible children it returns tn and pushes nothing.
        /// </summary>
        public TraceNode GotoLast(TraceNode tn)
        {
            ArrayList list = tn.VisibleChildren;
          
            if (myComparer.SortColumn != null)
                list.Sort(myDescendingComparer);

            TraceNode tempNode = tn;

            while (list.Count > 0)
            {
                IEnumerator ie = list.GetEnumerator();

                stkForMovePrevious.Push(ie);
                tempNode = list[0] as TraceNode;
                list = tempNode.VisibleChildren;
                
                if (myComparer.SortColumn != null)
                    list.Sort(myDescendingComparer);

                if (list.Count == 0)
                    ie.MoveNext(); //skip the very first row
            }

            return tempNode;
        }

        /// <summary>
        /// Like MoveNextSibling but with the descending comparer, so the element after the current node
        /// in the list is its previous sibling.
        /// </summary>
        private TraceNode MovePreviousSibling()
        {
            if (myNode.Parent == null)
                return null;
            
            ArrayList list = myNode.Parent.VisibleChildren;
            
            if (myComparer.SortColumn != null)
                list.Sort(myDescendingComparer);

            int ind = -1;
            ind = list.IndexOf(myNode);
            
            if ((list.Count > ind + 1))
            {

                IEnumerator e = list.GetEnumerator(ind + 1, list.Count - (ind + 1));
                stkForMovePrevious.Push(e);
                myNode = list[ind + 1] as TraceNode;
      
                TraceNode tempLast = GotoLast(myNode);
                // A sibling without visible children comes back unchanged, and the enumerator is
                // advanced to match it; otherwise this level stays unadvanced and later yields the
                // sibling itself.
                if (tempLast == myNode)
                    e.MoveNext();
                else
                    myNode = tempLast;

                return myNode;
            }
            else
            {
                ind = -1;
                // With no previous sibling the parent comes next, unless the parent is the root,
                // in which case the walk ends with null.
                myNode = myNode.Parent;
               
                if ((myNode == null) || (myNode.Parent == null))
                {
                    myNode = null;
                    return null;
                }
                else
                {
                    return myNode;
                }
            }
        }
    }
}
