/*
 * Three find-result views share the FindResultsProfileView base, and each passes its own pair of
 * view and config names to the base constructor. The two nested views then switch most columns
 * off, leaving thread, function name, call count and summed own time visible. Each view overrides
 * the tree double-click: it reads the selected row as a CallTreeNode and hands it, or its method
 * id, to a different MainClass.FormMain method. ScaleTree in each view narrows the zoom percentage
 * to float and forwards it to the tree.
 */
using System;
using System.Windows.Forms;
using Pelreza.SpeedTrace;
using Pelreza.SpeedTrace.TraceAnalyzer;
using Pelreza.SpeedTrace.TraceProcessing;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using Infralution.Controls.VirtualTree;
using TraceViewer;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Common
{
	//! \class FindResultsFunctionView
	//! \brief Displays tabular view of found Function.
	public class FindResultsFunctionView : FindResultsProfileView
	{
		//! \brief Constructor.
		public FindResultsFunctionView()
			: base("ViewFoundFunctions", "FunctionProfileViewConfig")
		{
		}

        /// <summary>
        /// Any selection that is not a CallTreeNode, including no selection at all, yields null
        /// from the cast and makes the click do nothing.
        /// </summary>
        protected override void myCallTree_doppelclick(object sender, EventArgs e)
        {
            var selectedRow = Tree.SelectedItem as CallTreeNode;
            if (selectedRow != null)
            {
                // Only the row's method id is handed over, whereas the two nested views pass the
                // whole node.
                MainClass.FormMain.ShowFunctionView(selectedRow.RawData.MethodId);
            }
        }

        //! \brief zooms the tree-control in a given percentage level.
        //! \param[in]  percentageZoom  zoom factor in percent.
        internal void ScaleTree(double percentageZoom)
        {
            // The cast narrows the value, so 125.0 reaches the tree as 125f.
            Tree.ScaleTree((float)percentageZoom);
        }

        /// <summary>
        /// Because this class is nested, outside code names it
        /// FindResultsFunctionView.FindResultsCallstackView.
        /// </summary>
        public class FindResultsCallstackView : FindResultsProfileView
        {
            public FindResultsCallstackView()
                   : base("ViewFoundCallstacks", "CallstackProfileViewConfig")
            {

                // These settings run after the base constructor, so they override its column setup
                // for this view.
                columnBookmark.Active = false;
                columnThread.Active = true;
                // The function-name column is 600 wide here and 400 in the caller/callee view.
                columnFunctionName.Width = 600;
                columnFunctionName.Active = true;
                columnNumberOfCalls.Active = true;
                columnSumOwnTime.Active = true;
                columnSumTotalTime.Active = false;
                columnTotalTimeNetto.Active = false;
                columnMinTotalTime.Active = false;
                columnMaxTotalTime.Active = false;
                columnAvgTotalTime.Active = false;
                columnMinOwnTime.Active = false;
                columnMaxOwnTime.Active = false;
                columnAvgOwnTime.Active = false;
                columnModulePath.Active = false;
                columnIsRecursiveCall.Active = false;
            }

            protected override void myCallTree_doppelclick(object sender, EventArgs e)
            {
                var selectedRow = Tree.SelectedItem as CallTreeNode;
                if (selectedRow != null)
                {
                    // The whole node is passed rather than a method id.
                    MainClass.FormMain.ShowNodeInTree(selectedRow);
                }
            }

            //! \brief zooms the tree-control in a given percentage level.
            //! \param[in]  percentageZoom  zoom factor in percent.
            internal void ScaleTree(double percentageZoom)
            {
                Tree.ScaleTree((float)percentageZoom);
            }
        }

        public class FindResultsCallerCalleeView : FindResultsProfileView
        {
            public FindResultsCallerCalleeView()
                   : base("ViewFoundCallGraph", "CallerCalleeProfileViewConfig")
            {
                // The active columns match the callstack view; only the function-name width
                // differs.
                columnBookmark.Active = false;
                columnThread.Active = true;
                columnFunctionName.Width = 400;
                columnFunctionName.Active = true;
                columnNumberOfCalls.Active = true;
                columnSumOwnTime.Active = true;
                columnTotalTimeNetto.Active = false;
                columnSumTotalTime.Active = false;
                columnMinTotalTime.Active = false;
                columnMaxTotalTime.Active = false;
                columnAvgTotalTime.Active = false;
                columnMinOwnTime.Active = false;
                columnMaxOwnTime.Active = false;
                columnAvgOwnTime.Active = false;
                columnModulePath.Active = false;
                columnIsRecursiveCall.Active = false;

                // Of the three views, only this one sets a sort column, here the summed own time.
                Tree.SortColumn = columnSumOwnTime;
            }

            protected override void myCallTree_doppelclick(object sender, EventArgs e)
            {
                var selectedRow = Tree.SelectedItem as CallTreeNode;
                if (selectedRow != null)
                {
                    // The selected node goes to the caller/callee display rather than the tree or
                    // function view.
                    MainClass.FormMain.ShowCallerCallee(selectedRow);
                }
            }

            //! \brief zooms the tree-control in a given percentage level.
            //! \param[in]  percentageZoom  zoom factor in percent.
            internal void ScaleTree(double percentageZoom)
            {
                // The zoom is narrowed to float the same way as in the other two views.
                Tree.ScaleTree((float)percentageZoom);
            }
        }
    }
}
