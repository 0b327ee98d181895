using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Pelreza.SpeedTrace.TraceAnalyzer;

namespace Analysis
{
    /// <summary>
    /// The callees of the function selected in a hot-spot view: the calls it makes, down to the leaves,
    /// one branch per callee (the roots are given as DataSource).
    /// </summary>
    internal sealed class CalleeTreeControl : CallTreeControlBase
    {
        public CalleeTreeControl(IAnalysisContext context)
            : base(context)
        {
            CreateColumns();
            InitializeTreeColumns();
            Controls.Add(callTree);
        }

        /// <summary>The node selected in the view above.</summary>
        public object FocusNode { get; set; }

        /// <summary>The function (node or locator) whose callees are shown.</summary>
        public object FocusFunction { get; set; }

        public new IList DataSource
        {
            get { return RootNodes; }
            set
            {
                RootNodes = value;
                callTree?.UpdateRows();
            }
        }

        public override List<VirtualTreeEx> InnerTreeControls => new List<VirtualTreeEx> { callTree };
    }
}
