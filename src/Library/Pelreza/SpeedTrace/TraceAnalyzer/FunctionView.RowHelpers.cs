/*
 * Serves the function view's call tree in three ways. It exports the tree's name and prefix
 * columns to the clipboard or an HTML file, and runs a per-row check that reports throttled
 * progress and polls for cancellation. It also rebuilds the call tree, caller/callee list and
 * function list focused on one function, storing them in the view's shared analyzedData.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using WeifenLuo.WinFormsUI.Docking;
using Application = System.Windows.Forms.Application;
using Pelreza.RuntimeAnalyzer.Search;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public partial class FunctionView : DockContent, IAnalysisView, ISearchCaller
    {
        #region Traversion

        /// <summary>
        /// Only the name and prefix columns are copied, with OnGetCellData supplying cell text and
        /// the progress and cancel callbacks passed through.
        /// </summary>
        private void CopyTreeToClipboard(object sender, System.EventArgs e)
        {
            VirtualTree tree = treeView;
            List<Column> columns = new List<Column>() { nameColumn, prefixColumn };
            TraceView.CopyRowsAsText<CallTreeNode>(tree, columns, progressHandler, cancelCheck, OnGetCellData);
        }

        /// <summary>
        /// Uses the same columns and callbacks as the clipboard copy, but writes HTML.
        /// </summary>
        private void SaveTreeToFile(object sender, System.EventArgs e)
        {
            VirtualTree tree = treeView;
            List<Column> columns = new List<Column>() { nameColumn, prefixColumn };
            TraceView.ExportRowsToHtml<CallTreeNode>(tree, columns, progressHandler, cancelCheck, OnGetCellData);
        }

        /// <summary>
        /// Ignores the data argument and checks rootNode at an index offset by expandedCount, so
        /// progress is measured over the root's whole branch.
        /// </summary>
        private bool ShouldShowRow(Row row, object data, int index)
        {
            return ShouldShowRowAt(row, rootNode, expandedCount + index);
        }

        private bool ShouldShowRowAt(Row row, object data, int index)
        {
            return CheckRowWithProgress(row, data, index);
        }

        private bool IsTraceNodeRow(Row row, object data)
        {
            if (!(data is TraceNode))
                return false;

            return true;
        }

        /// <summary>
        /// Returns false for rows of other trees or for data that is not a CallTreeNode; otherwise
        /// it returns only the cancelCheck result, and only on progress steps.
        /// </summary>
        private bool CheckRowWithProgress(Row row, object data, int index)
        {
            if (row.Tree != treeView)
                return false;
            CallTreeNode node = data as CallTreeNode;
            if (node == null)
                return false;

            // every hundreds calculation step
            uint calculationsPerProgress = System.Math.Max(1, node.NodeEntriesInBranch / 100);
            if ((index % calculationsPerProgress) == 0)
            {
                // set progress control
                if (progressHandler != null)
                {
                    ProgressInfo progressInfo = new ProgressInfo();
                    progressInfo.Progress = (double)index / node.NodeEntriesInBranch;
                    progressInfo.Text = Localization.StringPool.GetString(104319);
                    progressHandler(this, progressInfo);
                }

                // allow user input
                if (cancelCheck != null)
                    return cancelCheck(row);
            }
            return false;
        }

        #endregion

        #region function data analysis

        private sealed class CallerCalleeLoadContext
        {
            public FunctionView Owner;
            public string FunctionName;

            internal object LoadCallerCallee()
            {
                int a = 0;
                // ShowProgress is a static flag, so it is forced on for both rebuilds and restored
                // afterwards.
                bool origShowProgress = CallTreeNode.ShowProgress;
                CallTreeNode.ShowProgress = true;
                CallTreeNode callTree = Owner.analyzedData.CallTreeWithoutFocus.CloneWithFocus(FunctionName);
                CallerCalleeList callerCallee = callTree.CalculateCallerCalleeList(ref a, false);
                FunctionList functions = callerCallee.GetFunctionList();
                Owner.analyzedData.CallTree = callTree;
                Owner.analyzedData.CallerCallee = callerCallee;
                Owner.analyzedData.Functions = functions;

                // The shared ref counter is reset, and the steps are repeated on the all-threads
                // tree with true as the second argument.
                a = 0;
                CallTreeNode callTreeAllThreads = Owner.analyzedData.CallTreeAllThreadsWithoutFocus.CloneWithFocus(FunctionName);
                CallerCalleeList callerCalleeAllThreads = callTreeAllThreads.CalculateCallerCalleeList(ref a, true);
                FunctionList functionsAllThreads = callerCalleeAllThreads.GetFunctionList();
                Owner.analyzedData.CallTreeAllThreads = callTreeAllThreads;
                Owner.analyzedData.CallerCalleeAllThreads = callerCalleeAllThreads;
                Owner.analyzedData.FunctionsAllThreads = functionsAllThreads;
                CallTreeNode.ShowProgress = origShowProgress;

                return Owner.analyzedData;
            }
        }

        #endregion function data analysis
    }
}
