/*
 * Orders a TraceNode against a tick count passed as a boxed long, in either argument position, by
 * the sign of their tick difference.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace TraceViewer
{   
    internal class TickComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            TraceNode node = x as TraceNode;
            if (node == null)
            {
                node = y as TraceNode;
                if (node == null)
                {
                    // Neither argument is a TraceNode, so there is no timestamp to compare and -1
                    // is returned.
                    return -1;
                }
                else
                {
                    // For example, x = 100 ticks against a node at 40 ticks gives 60, so the
                    // result is 1.
                    long c = (long) x - node.Timestamp.Ticks;
                    return Math.Sign(c);
                }
            }
            else
            {
                long difference = node.Timestamp.Ticks - (long) y;
                return Math.Sign(difference);
            }
        }
    }
}
