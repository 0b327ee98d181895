/*
 * Handlers on the call tree that copy its rows through TraceView, plus a search that gathers a
 * thread's call nodes matching a function's name. Both copy handlers pass the same column list
 * (only minTimeColumn2), the loadCompleted and cancelCheck values and FillCellData as the cell
 * source; one copies to the clipboard, the other copies formatted rows. The search maps a function
 * name to an async node name, then scans every call under either the root or the merged root.
 */
using System;
using System.Drawing.Design;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class CallTreeView
    {
        /// <summary>
        /// Despite its name, this copies rows to the clipboard rather than changing columns.
        /// </summary>
        private void RefreshCallTreeColumns(object sender, EventArgs e)
        {
            TraceView.CopyRowsToClipboard<TraceViewer.CallNode2>(                                  
                callTree,
			    new System.Collections.Generic.List<Infralution.Controls.VirtualTree.Column>() { minTimeColumn2 },
			    loadCompleted,
			    cancelCheck,
			    new Infralution.Controls.VirtualTree.GetCellDataHandler(FillCellData)
		    );
        }


        private void OnRefreshRequested(object sender, EventArgs e)
        {
            // Restores the selection path first, then runs the formatted copy.
            RestoreSelectionPath(sender, e);
            RefreshCallTreeRows(sender, e);
        }

        private void RefreshCallTreeRows(object sender, EventArgs e)
        {
            TraceView.CopyRowsFormatted<TraceViewer.CallNode2>(
                    callTree,
                    new System.Collections.Generic.List<Infralution.Controls.VirtualTree.Column>() { minTimeColumn2 },
                    loadCompleted,
                    cancelCheck,
                    new Infralution.Controls.VirtualTree.GetCellDataHandler(FillCellData)
                );
        }

        System.Collections.Generic.List<TraceViewer.CallNode2> FindNodesByFunction(TraceViewer.FunctionDescriptor function, uint threadId)
        {
            string functionName = function.FunctionName;

            return FindNodesByName(threadId,functionName);
        }

        System.Collections.Generic.List<TraceViewer.CallNode2> FindNodesByName(uint threadId, string functionName)
        {
            string asyncName;
            // Only names beginning with '<' can produce matches; all other names yield an empty
            // list without scanning the tree.
            if (functionName.StartsWith("<"))
            {
                // All leading '<' and trailing '>' are trimmed before the suffix is added, so
                // "<Load>" becomes "Load [async]".
                asyncName = functionName.TrimStart('<').TrimEnd('>')
                    + " [async]";
            }
            else
            {
                return new System.Collections.Generic.List<TraceViewer.CallNode2>();
            }
           
            return FindNodesInTree(threadId,asyncName);
        
        }


       System.Collections.Generic.List<TraceViewer.CallNode2> FindNodesInTree(uint threadId, string name)        
        {
            var callsOfFunction = new System.Collections.Generic.List<TraceViewer.CallNode2>();
            // A threadId of 0 searches the merged tree without a thread filter; any other value
            // searches the per-thread tree and keeps only that thread's calls.
            if (threadId != 0)
            {
                foreach (var call in ((TraceViewer.CallNode2)traceData.RootCall).AllCalls)
                {
                    if(call.Thread.Id == threadId)
                    {                        
                        // TextMatcher.Matches decides whether a match counts, so the result can
                        // hold several nodes and is empty when none match.
                        if (TraceViewer.TextMatcher.Matches(name, call.Name))
                        {
                            callsOfFunction.Add(call);
                        }
                    }
                }
            }
            else
            {
                foreach (var call in ((TraceViewer.CallNode2)traceData.MergedRootCall).AllCalls)
                {
                    if (TraceViewer.TextMatcher.Matches(name, call.Name))
                    {
                        callsOfFunction.Add(call);
                    }
                }
            }

            return callsOfFunction;
        }
    }
}
