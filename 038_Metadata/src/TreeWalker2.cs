/*
 * Steps through a CallTree one node at a time in either direction, keeping the current node in a
 * field both walks share. NextNode walks depth-first, parents before children, with stackB holding
 * enumerators over sorted child lists, and climbs through getRightAdjacent when those run out.
 * PreviousNode walks with stackA and the reversed comparer, reaching leaves through DescendToLeaf
 * and climbing through getRightSibling1. Neither walk returns the root, and each sorts the
 * ChildNodes lists it reads when a sort key is set.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Metadata
{
    public class TreeWalker2
    {
        private CallTree _cur;
        private NodeComparer _cmp;
        private NodeComparer _SortCtrl;


        private Stack<IEnumerator> stackB = new Stack<IEnumerator>();

        
        private Stack<IEnumerator> stackA= new Stack<IEnumerator>();

        public TreeWalker2(CallTree root, NodeComparer sort)
        {
            this._cur = root;
            this._cmp = sort;
            this._cmp = sort;
            // The reverse comparer keeps the key and negates Sort, so a Sort of 1 becomes -1.
            this._SortCtrl = new NodeComparer();
            this._SortCtrl.By = this._cmp.By;
            this._SortCtrl.Sort = -1 * this._cmp.Sort;
        }

        public CallTree Current
        {
            get
            {
                return this._cur;
            }
            set
            {
                this._cur = value;
            }
        }

        public CallTree NextNode()
        {
            if (this._cur == null)
                return null;
            ArrayList _sortedList = this._cur.ChildNodes;
            if (this._cmp.By != null)
                _sortedList.Sort(this._cmp);
            // Example with root holding A (child A1) and B: from root it pushes an enumerator over
            // [A,B] and gives A, then pushes [A1] and gives A1; next [A1] is exhausted and popped,
            // [A,B] advances to B; from B the stack empties and getRightAdjacent climbs to root
            // and returns null.
            if (_sortedList.Count > 0)
            {
                IEnumerator next = _sortedList.GetEnumerator();
                stackB.Push(next);
                // The enumerator is advanced once so it sits on the node returned; its next
                // MoveNext yields the following sibling.
                next.MoveNext();
                this._cur = (_sortedList[0] as CallTree);
                return this._cur;
            }
            else if (stackB.Count >= 1)
            {
                IEnumerator e = (IEnumerator)stackB.Peek();
                if (e.MoveNext())
                {
                    this._cur = (e.Current as CallTree);
                    return this._cur;
                }
                else
                {
                    e = null;
                    do
                    {
                        if (stackB.Count == 0)
                            return this.getRightAdjacent();
                        e = (IEnumerator)stackB.Pop();
                    } while (!e.MoveNext());
                    // The enumerator that still had a node is pushed back, since later calls
                    // continue from it.
                    stackB.Push(e);

                    this._cur = (e.Current as CallTree);
                    return this._cur;
                }
            }
            else return getRightAdjacent();
        }

        private CallTree getRightAdjacent()
        {
            if (this._cur.Parent == null)
                return null;
            ArrayList _sortedList = this._cur.Parent.ChildNodes;
            if (this._cmp.By != null)
                _sortedList.Sort(this._cmp);

            int pos = -1;
            do
            {
                // IndexOf finds the current node itself in the list just sorted with _cmp; with
                // no key set the list order is used as it stands.
                pos = _sortedList.IndexOf(this._cur);
                // A later sibling exists: the pushed enumerator covers only the siblings from pos
                // + 1 on and is advanced to sit on the one returned.
                if (_sortedList.Count > pos + 1)
                {
                    IEnumerator next = _sortedList.GetEnumerator(pos + 1, _sortedList.Count - (pos + 1));
                    stackB.Push(next);

                    this._cur = (_sortedList[pos + 1] as CallTree);

                    next.MoveNext();

                    break;
                }
                else
                {
                    // here current is the last node from the sort 
                    // and we have to go up to get adjacent nodes
                    pos = -1;
                    // No later sibling: climb one level and look for the parent's later sibling in
                    // the grandparent's list; reaching the root ends the walk with null.
                    this._cur = this._cur.Parent;
                    
                    if (this._cur == null || this._cur.Parent == null)
                    {
                        this._cur = null;
                        return null;
                    }
                    _sortedList = this._cur.Parent.ChildNodes;
                    if (this._cmp.By != null)
                        _sortedList.Sort(this._cmp);
                }
            } while (pos == -1);
            return this._cur;
        }





        /// <summary>
        /// With a sort key set, children are ordered by _SortCtrl, whose Sort is the negation of
        /// NextNode's, and each node is returned after its descendants.
        /// </summary>
        public CallTree PreviousNode()
        {
            //Проверить не остались ли в стеке еще какие то элемента
            if (this._cur == null || this._cur.Parent == null)
                return null;
            if (stackA.Count >= 1)
            {
                IEnumerator top = (IEnumerator)stackA.Peek();
                IEnumerator top2 = (IEnumerator)top;
                if (top.MoveNext())
                {
                    this._cur = (top.Current as CallTree);

                    // Reaching a node with non-empty Methods discards every saved enumerator
                    // before descending, so only the ones DescendToLeaf pushes remain.
                    if(_cur.Methods != null)
                    if (_cur.Methods.Count > 0)
                    {
                        stackA.Clear();
                    }
                    this._cur = DescendToLeaf(_cur);

                    return this._cur;
                }
                else
                {
                    top = null;
                    do
                    {
                        if (stackA.Count == 0)
                        {
                            this._cur = getRightSibling1();
                            return this._cur;
                        }
                        top = (IEnumerator)stackA.Pop();
                    } while (!top.MoveNext());
                    stackA.Push(top);

                    // The node reached this way is returned without descending into its children.
                    this._cur = (top.Current as CallTree);

                    return this._cur;
                }
            }
            else return getRightSibling1();
        }

        public CallTree DescendToLeaf(CallTree node)
        {
            
            // Each level pushes an enumerator over its child list and moves to the first child;
            // only the enumerator whose first child is a leaf is advanced, so those above it still
            // yield their first child, the ancestor on the path, when advanced later.
            ArrayList childs = node.ChildNodes;
            if (this._cmp.By != null)
                childs.Sort(this._SortCtrl);
            while (childs.Count > 0)
            {

                IEnumerator next = childs.GetEnumerator();
                stackA.Push(next);

                node = childs[0] as CallTree;
                childs = node.ChildNodes;

                if (this._cmp.By != null)
                    childs.Sort(this._SortCtrl);
                if (childs.Count == 0)
                    next.MoveNext();
                // here we are when there are no more local childs childs
                // we expect the first enumerator popped out to point on this node
            }
            return node;
        }

        private CallTree getRightSibling1()
        {
            
            // Проверить не является ли текущий узел узлом-Фантомом
            if (this._cur.Parent == null)
                return null;
            


            ArrayList _sortedList = this._cur.Parent.ChildNodes;
            if (this._cmp.By != null)
                _sortedList.Sort(this._SortCtrl);

            // IndexOf finds the current node itself in the list just sorted with _SortCtrl; with
            // no key set the list order is used as it stands.
            int pos = _sortedList.IndexOf(this._cur);
            if (_sortedList.Count > pos + 1)
            {
                IEnumerator next = _sortedList.GetEnumerator(pos + 1, _sortedList.Count - (pos + 1));
                stackA.Push(next);

                this._cur = (_sortedList[pos + 1] as CallTree);
                CallTree tmp = this.DescendToLeaf(this._cur);
                // If the sibling is a leaf, its enumerator is advanced to sit on it; otherwise
                // DescendToLeaf's enumerators lead back up and this one yields the sibling after
                // its subtree.
                if (tmp == this._cur)
                    next.MoveNext();
                else this._cur = tmp;
                
                return this._cur;
            }
            else        // here current is the last node from the sort
            {            // and we have to go up to get adjacent nodes
                pos = -1;
                // Every later sibling is done, so the parent comes next, unless the parent is the
                // root, which ends the walk with null.
                this._cur = this._cur.Parent;
                if (this._cur == null || this._cur.Parent == null)
                {
                    this._cur = null;
                    return null;
                }
                return this._cur;
            }

        }

    }
}
