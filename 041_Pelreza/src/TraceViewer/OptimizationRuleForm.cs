/*
 * Provides a dialog that creates or edits one optimization rule for a call node, plus static code
 * that keeps the rules in a shared dictionary and re-applies them to a trace. The form picks a
 * call stack pattern: the node's own stack, a preselected one, or a default built from the node
 * name. It sums the ticks of the nodes that match the pattern and links two spinners, a target
 * duration in thousandths of a clock unit and a factor, each derived from the other. On OK the
 * rule is created or updated and ApplyRules runs. ApplyRules clears the ticks and rule id of every
 * node in the main and sub thread trees, then walks both trees, matching the non-unity rules in
 * priority order. It writes each matched node's (1 - Factor) share of ticks and adds it up the
 * parent chain before handing the trace to MainForm.ApplyTraceResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace TraceViewer
{
    /// <summary>
    /// Callers set PreSelectedCallStack or OptimizationRule before showing the form. Form_Load
    /// reads both and replaces OptimizationRule whenever the node already carries a rule id.
    /// </summary>
    public class OptimizationRuleForm : Form
    {
        #region instance data

        /// <summary>
        /// Memo of the last FindMatchingNodes call: the pattern it searched and the nodes it found.
        /// It is keyed only on the pattern, so UpdateEffect with an unchanged pattern skips the
        /// tree search.
        /// </summary>
        private string _cachedPattern;
        private NodeList<CallNode2> _cachedNodes;

        /// <summary>
        /// Rule being edited; when null, OK creates a new rule and adds it to the shared
        /// repository.
        /// </summary>
        [
            DebuggerBrowsable(DebuggerBrowsableState.Never)
        ]
        private OptimizationRule _optimizationRule;

        /// <summary>
        /// Pattern used for a node with Id 0; InitiateCallStackPattern prefers it over
        /// DefaultCallStack.
        /// </summary>
        [
            DebuggerBrowsable(DebuggerBrowsableState.Never)
        ]
        private string _preSelectedCallStack;

        Label lblCaption;
        NumericUpDown numPercentageRelief;
        Label lblPercentageReliefUnity;
        GroupBox gbrCallStackPattern;
        Button btnEditCallStackPattern;
        RadioButton rbnSelectedCallStack;
        RadioButton rbnComputedCallStackPattern;
        GroupBox gbrEffect;
        Label lblOrigDuration;
        Label lblOrigDurationCaption;
        Label lblOrigDurationUnity;
        Label lblOptimizationType;
        ComboBox cmbOptimizationType;
        Button btnOk;
        Button button3;
        Label lblProcessCallRelief;
        NumericUpDown numFactor;
        Label label3;

        private TraceData _traceData = null;
        private CallNode2 _callNode = null;
        /// <summary>
        /// Stays 1.0 unless the node already carries a rule, in which case it holds that rule's
        /// RoundedFactor.
        /// </summary>
        private double _initialPercentage = 0;
        /// <summary>
        /// Null until the first read of CallStackPattern, which fills it lazily; the radio handlers
        /// overwrite it directly.
        /// </summary>
        private string _callStackPattern = null;
        /// <summary>
        /// Sum of matched ticks from UpdateEffect. It is set through TotalExecutionTicks so that
        /// the spinners are rescaled.
        /// </summary>
        private long _totalExecutionTicks = 0;
        private IContainer components = null;

        /// <summary>
        /// Shared by every form instance and by the static ApplyRules path. It is keyed by the rule
        /// Id cast to byte, and node OptimizationRuleId values are looked up here.
        /// </summary>
        private static Dictionary<byte, OptimizationRule> _optimizationRuleRepository = new Dictionary<byte, OptimizationRule>();

        #endregion

        /// <summary>
        /// The title placeholder is replaced only after InitializeComponent, because that is where
        /// Text is first assigned. numFactor's limit then drops from the designer's 1000000 to
        /// 10000, which is also the fallback value in numPercentageRelief_ValueChanged.
        /// </summary>
        public OptimizationRuleForm(CallNode2 callNode, TraceData traceData)
        {
            _callNode = callNode;
            FunctionDescriptor function = callNode.Function;

            _traceData = traceData;

            string optMessage = String.Format(StringTable.ReadString(35774), function.ClassName, function.FunctionName);

            InitializeComponent();

            this.Text = this.Text.Replace(StringTable.ReadString(35789), optMessage);

            numFactor.Maximum = new decimal(10000);
        }

        /// <summary>
        /// Runs once the controls exist. It picks the rule for the node and sets the radios, type
        /// combo and factor from it, or uses defaults when there is none, then computes the matched
        /// ticks and rescales the spinners.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            _initialPercentage = 1.0;
            if (_callNode.OptimizationRuleId != 0)
            {
                OptimizationRule = _optimizationRuleRepository.ContainsKey(_callNode.OptimizationRuleId)
                    ? _optimizationRuleRepository[_callNode.OptimizationRuleId]
                    : null;

                // This becomes the baseline that numPercentageRelief_ValueChanged compares the new
                // ratio against when enabling OK.
                _initialPercentage = OptimizationRule.RoundedFactor;
            }

            if (OptimizationRule == null)
            {
                // Index 1 maps to ViewMode.Detailed in OptimizationType. Changing it from -1 fires
                // cmbOptimizationType_SelectedIndexChanged, which already runs UpdateEffect.
                cmbOptimizationType.SelectedIndex = 1;

                // Checking the selected radio unchecks the computed one, whose handler then loads
                // the node's stack or the preselected pattern.
                if (_callNode.Id != 0 || (PreSelectedCallStack != null))
                {
                    rbnSelectedCallStack.Checked = true;
                }
            }
            else
            {
                // A stored pattern that lacks the string-table prefix counts as a selected stack.
                // So does a prefixed pattern that splits on '}' into more than two parts, e.g.
                // "x}y}z" gives three. A prefixed pattern with at most one '}' is treated as
                // computed.
                bool callStackIsProcessPattern = false;
                if (OptimizationRule.CallStackPattern.StartsWith(StringTable.ReadString(19328)))
                {
                    string[] callStackParts = OptimizationRule.CallStackPattern.Split('}');
                    if (callStackParts.Length > 2)
                    {
                        callStackIsProcessPattern = true;
                    }
                }
                else
                {
                    callStackIsProcessPattern = true;
                }

                if (callStackIsProcessPattern)
                {
                    rbnSelectedCallStack.Checked = true;
                }
                else
                {
                    rbnComputedCallStackPattern.Checked = true;
                }

                // Assigned after the radio is set, because checking a radio runs its handler,
                // which overwrites _callStackPattern with the default or the node's stack.
                CallStackPattern = OptimizationRule.CallStackPattern;

                try
                {
                    // Summary maps to index 0 and anything else to 1, mirroring the
                    // OptimizationType getter; exceptions are discarded.
                    cmbOptimizationType.SelectedIndex = OptimizationRule.OptimizationType == ViewMode.Summary ? 0 : 1;
                }
                catch
                {
                }

                try
                {
                    // The spinner shows the inverse of the stored ratio, so Factor 0.25 gives 4. A
                    // ratio of 0 makes Convert.ToDecimal throw, and an inverse outside 1..10000 is
                    // rejected by the spinner; in both cases the previous value stays.
                    numFactor.Value = Convert.ToDecimal(1 / OptimizationRule.Factor);
                }
                catch
                {
                }
            }

            // Both calls rescale numPercentageRelief from the current matched total and the factor
            // just loaded.
            UpdateEffect();
            UpdateDegreeOfAutomationMaximum();
        }

        /// <summary>
        /// Wraps the node's DisplayName between two string-table fragments. It is used by the
        /// computed radio and as the fallback for nodes with Id 0.
        /// </summary>
        public String DefaultCallStack
        {
            get
            {
                return StringTable.ReadString(34807) + _callNode.DisplayName + StringTable.ReadString(34812);
            }
        }

        /// <summary>
        /// Reading the pattern fills it on first use, so UpdateEffect always gets a non-null value
        /// when the node or preselection provides one.
        /// </summary>
        public string CallStackPattern
        {
            get
            {
                if (_callStackPattern == null)
                {
                    InitiateCallStackPattern();
                }
                return _callStackPattern;
            }
            set
            {
                _callStackPattern = value;
            }
        }

        /// <summary>
        /// A node with Id 0 uses the preselected stack, or else DefaultCallStack; any other node
        /// uses its CallStackString.
        /// </summary>
        private void InitiateCallStackPattern()
        {
            if (_callNode.Id == 0)
            {
                if (PreSelectedCallStack != null)
                {
                    _callStackPattern = PreSelectedCallStack;
                }
                else
                {
                    _callStackPattern = DefaultCallStack;
                }
            }
            else
            {
                _callStackPattern = _callNode.CallStackString;
            }
        }

        /// <summary>
        /// The editor starts from the current pattern, and only an OK result replaces it.
        /// UpdateEffect runs either way and, with an unchanged pattern, reuses the cached node
        /// list.
        /// </summary>
        private void btnEditCallStackRoot_Click(object sender, EventArgs e)
        {
            CallStackEditorDialog callTreeEditForm = new CallStackEditorDialog(_traceData);
            callTreeEditForm.CallStackPatternString = CallStackPattern;

            DialogResult dialogResult = callTreeEditForm.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                CallStackPattern = callTreeEditForm.CallStackPatternString;
            }
            UpdateEffect();
        }

        /// <summary>
        /// In Summary mode, adds GetExecutionTicks of each match not flagged IsInnerMatch. In
        /// Detailed mode, adds inline-scope ticks of every match. Example: Summary with outer
        /// matches of 300 and 200 ticks and a flagged inner match of 50 gives 500.
        /// </summary>
        private void UpdateEffect()
        {
            NodeList<CallNode2> matchingNodes = FindMatchingNodes(CallStackPattern, OptimizationType);
            NativeMethods.RefreshWindow(this.Handle);

            long totalTicks = 0;
            foreach (CallNode2 matchingNode in matchingNodes)
            {
                bool isMultipleExecutionTicks = false;
                if (OptimizationType == ViewMode.Summary)
                {
                    if (!matchingNode.IsInnerMatch)
                    {
                        totalTicks += matchingNode.GetExecutionTicks(ref isMultipleExecutionTicks);
                    }
                }
                else
                {
                    totalTicks += matchingNode.GetInlineScopeExecutionTicks(ref isMultipleExecutionTicks);
                }
            }

            TotalExecutionTicks = totalTicks;
        }

        /// <summary>
        /// Searches from the main-thread root only. The cache ignores the optimization type because
        /// the search does not take it.
        /// </summary>
        private NodeList<CallNode2> FindMatchingNodes(string callStackPattern, ViewMode optimizationType)
        {
            if (callStackPattern == _cachedPattern)
            {
                return _cachedNodes;
            }

            NodeList<CallNode2> matchingNodes = new NodeList<CallNode2>();
            _traceData.MainThreadCallNode.FindNodes(callStackPattern, true, -1, ref matchingNodes);
            _cachedPattern = callStackPattern;
            _cachedNodes = matchingNodes;
            return matchingNodes;
        }

        /// <summary>
        /// Depth-first collection of nodes whose CallStackKey equals pathKey. A matching node's
        /// children are not searched, so deeper nodes with the same key under it are left out.
        /// </summary>
        private void CreateLeafPathMap(CallNode2 callTreeNode, uint pathKey, ref List<CallNode2> backTraceReference)
        {
            if (callTreeNode.Info.CallStackKey == pathKey)
            {
                backTraceReference.Add(callTreeNode);
            }
            else if (callTreeNode.ChildList != null)
            {
                foreach (CallNode2 childCallTreeNode in callTreeNode.Children)
                {
                    CreateLeafPathMap(childCallTreeNode, pathKey, ref backTraceReference);
                }
            }
        }

        /// <summary>
        /// Index 0 is Summary; every other index, including -1 before any selection, is Detailed.
        /// </summary>
        private ViewMode OptimizationType
        {
            get
            {
                if (cmbOptimizationType.SelectedIndex == 0)
                {
                    return ViewMode.Summary;
                }
                else
                {
                    return ViewMode.Detailed;
                }
            }
        }

        /// <summary>
        /// Setting the total rescales the spinners at once, so any change to the matched ticks also
        /// updates the displayed limits.
        /// </summary>
        private long TotalExecutionTicks
        {
            get
            {
                return _totalExecutionTicks;
            }
            set
            {
                _totalExecutionTicks = value;
                UpdateDegreeOfAutomationMaximum();
            }
        }

        /// <summary>
        /// Converts ticks to thousandths of a clock unit as ticks / (frequency * 0.001). With a
        /// 1,000,000 Hz clock, 250,000 ticks give 250. With no matched ticks it is 0, the ratio in
        /// btnOk_Click becomes NaN or infinite, and OK does nothing.
        /// </summary>
        private double TotalProcessCallDurationThousendths
        {
            get
            {
                return TotalExecutionTicks / (TimerFrequency * 0.001);
            }
        }

        /// <summary>
        /// Caps numPercentageRelief at the matched duration and sets it to that duration divided by
        /// numFactor, e.g. 250 with factor 4 gives 62.5. Lowering Maximum clamps a larger current
        /// value, and a changed Value fires numPercentageRelief_ValueChanged, which writes
        /// numFactor back.
        /// </summary>
        private void UpdateDegreeOfAutomationMaximum()
        {
            long totalTicks = TotalExecutionTicks;

            numPercentageRelief.Maximum = Convert.ToDecimal(TotalProcessCallDurationThousendths);
            if (numFactor.Value > 1)
            {
                numPercentageRelief.Value = numPercentageRelief.Maximum / numFactor.Value;
            }
            else
            {
                numPercentageRelief.Value = numPercentageRelief.Maximum;
            }

            // The label shows the unreduced total, formatted by MainForm at the same 0.001 scale.
            string durationStr = MainForm.FormatTimeRatio(totalTicks, TimerFrequency, 0.001);
            lblOrigDuration.Text = durationStr;
        }

        public long TimerFrequency
        {
            get
            {
                return TraceSession2.Clock.Frequency;
            }
        }

        /// <summary>
        /// Keeps the radios opposite and enables the editor button only in selected-stack mode.
        /// Computed mode resets the pattern to DefaultCallStack, and the other mode rebuilds it
        /// from the node, so an edited pattern is replaced on every switch.
        /// </summary>
        private void rbnComputedCallStackPattern_CheckedChanged(object sender, EventArgs e)
        {
            rbnSelectedCallStack.Checked = !rbnComputedCallStackPattern.Checked;
            btnEditCallStackPattern.Enabled = rbnSelectedCallStack.Checked;
            if (rbnComputedCallStackPattern.Checked)
            {
                _callStackPattern = DefaultCallStack;
            }
            else
            {
                InitiateCallStackPattern();
            }
            UpdateEffect();
        }

        /// <summary>
        /// Only mirrors the state. The pattern work happens in the computed radio's handler, which
        /// fires whenever that radio flips.
        /// </summary>
        private void rbnSelectedCallStack_CheckedChanged(object sender, EventArgs e)
        {
            rbnComputedCallStackPattern.Checked = !rbnSelectedCallStack.Checked;
        }

        /// <summary>
        /// The type changes how matches are summed, so the total is recomputed; the pattern cache
        /// still applies.
        /// </summary>
        private void cmbOptimizationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEffect();
            UpdateDegreeOfAutomationMaximum();
        }

        public OptimizationRule OptimizationRule
        {
            get { return _optimizationRule; }
            set { _optimizationRule = value; }
        }

        /// <summary>
        /// The stored ratio is the chosen duration over the matched duration, so 62.5 of 250 gives
        /// 0.25. A zero matched duration makes it NaN or infinite, and the dialog stays open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            double percentageRelief = (double)numPercentageRelief.Value / this.TotalProcessCallDurationThousendths;
            if (double.IsNaN(percentageRelief) || double.IsInfinity(percentageRelief))
            {
                return;
            }
            if (OptimizationRule == null)
            {
                OptimizationRule = new OptimizationRule(percentageRelief, CallStackPattern, this.OptimizationType);

                // ApplyRules sees a new rule only after it is added to the shared repository.
                _optimizationRuleRepository[(byte)OptimizationRule.Id] = OptimizationRule;
            }
            else
            {
                OptimizationRule.CallStackPattern = CallStackPattern;
                OptimizationRule.Factor = percentageRelief;
                OptimizationRule.OptimizationType = this.OptimizationType;
            }

            // Re-applies all rules to the whole trace, so nodes hit by this rule and by the others
            // are recomputed together.
            SaveOptimizationRuleRepository();

            NativeMethods.RefreshWindow(this.Handle);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Brackets ApplyRules with TextMatcher.Begin and End on this form. Exceptions from
        /// applying are discarded, so End still runs.
        /// </summary>
        private void SaveOptimizationRuleRepository()
        {
            TextMatcher.Begin(this);
            try
            {
                ApplyRules(_traceData);
            }
            catch
            {
            }
            TextMatcher.End(this);
        }

        /// <summary>
        /// Both trees are reset first because ApplyOptimization adds into ancestor ticks, and old
        /// sums would otherwise pile up. The main-thread walk skips public subtrees; the sub-thread
        /// walk scans all nodes. backTrace is shared, and each walk pushes and pops in pairs, so
        /// the list is empty again between the walks.
        /// </summary>
        public static void ApplyRules(TraceData traceData)
        {
            List<OptimizationRule> optimizationRuleList = GetOptimizationRuleList();
            List<uint> backTrace = new List<uint>();
            InitializePath(traceData.MainThreadCallNode);
            InitializePath(traceData.SubThreadCallNode);
            ApplyOptimizationRules(traceData.MainThreadCallNode, backTrace, optimizationRuleList, false);
            ApplyOptimizationRules(traceData.SubThreadCallNode, backTrace, optimizationRuleList, true);

            MainForm.ApplyTraceResult(traceData);
        }

        /// <summary>
        /// Clears every node, including nodes that ApplyOptimizationRules never visits, such as
        /// public subtrees in the main thread.
        /// </summary>
        private static void InitializePath(CallNode2 callTreeNode)
        {
            callTreeNode.Info.ExecutionTicks = 0;
            callTreeNode.OptimizationRuleId = 0;
            if (callTreeNode.ChildList != null)
            {
                foreach (CallNode2 childCallTreeNode in callTreeNode.Children)
                {
                    InitializePath(childCallTreeNode);
                }
            }
        }

        /// <summary>
        /// Applies all optimization rules at the runtime call nodes
        /// </summary>
        private static void ApplyOptimizationRules(CallNode2 callTreeNode, List<uint> backTrace, List<OptimizationRule> optimizationRuleList, bool scanAllPartPaths)
        {
            // On the main thread, a public method node ends the walk for its whole subtree, which
            // keeps the zeros set by InitializePath.
            if (!scanAllPartPaths)
            {
                if (callTreeNode.MethodIsPublic)
                {
                    return;
                }
            }

            callTreeNode.Info.ExecutionTicks = 0;
            callTreeNode.OptimizationRuleId = 0;
            foreach (OptimizationRule optimizationRule in optimizationRuleList)
            {
                // A rule whose rounded factor is 1 changes nothing and is skipped.
                if (optimizationRule.RoundedFactor == 1)
                {
                    continue;
                }

                bool isMatch = false;
                bool canPrecompute = false;

                List<uint> precompileBackTrace = new List<uint>();
                string callStackPattern = optimizationRule.CallStackPattern;
                // The pattern is compiled once per rule, against the first node that reaches it,
                // and kept on the rule. An empty list marks a pattern that could not be compiled,
                // which is matched as a string from then on.
                if (optimizationRule.PrecompiledPattern == null)
                {
                    if (callTreeNode.EvalCallStackPathPattern(callStackPattern, ref precompileBackTrace))
                    {
                        optimizationRule.PrecompiledPattern = precompileBackTrace;
                    }
                    else
                    {
                        optimizationRule.PrecompiledPattern = new List<uint>();
                    }
                }

                if (optimizationRule.PrecompiledPattern.Count > 0)
                {
                    // Matching uses a copy of the ancestor keys plus this node's key, so the
                    // shared backTrace is not changed.
                    List<uint> newBackTrace = new List<uint>(backTrace);
                    newBackTrace.Add(callTreeNode.Info.CallStackKey);

                    isMatch = CallStackMatcher.MatchPattern(optimizationRule.PrecompiledPattern, newBackTrace, ref canPrecompute);
                }
                else
                {
                    isMatch = CallStackMatcher.MatchPattern(callStackPattern, callTreeNode.CallStackString, ref canPrecompute);
                }

                bool breakRules = false;
                // The first matching rule in priority order wins for this node. A Summary match
                // ends the walk here, so the subtree gets no rules of its own; a Detailed match
                // stops checking rules but still descends.
                if (isMatch)
                {
                    ApplyOptimization(callTreeNode, optimizationRule);
                    if (optimizationRule.OptimizationType == ViewMode.Summary)
                    {
                        return; // No further optimization should be applied
                    }
                    breakRules = true; // No further rules are evaluated for this node
                }
                if (breakRules)
                {
                    break;
                }
            }

            // Apply optimization rule on child nodes
            if (callTreeNode.ChildList != null)
            {
                // Nodes flagged IsInlineComputedNonPublic are left out of the key path that
                // descendants see, and the same flag decides the matching pop after the children.
                if (!callTreeNode.IsInlineComputedNonPublic)
                {
                    backTrace.Add(callTreeNode.Info.CallStackKey);
                }
                foreach (CallNode2 childCallTreeNode in callTreeNode.Children)
                {
                    ApplyOptimizationRules(childCallTreeNode, backTrace, optimizationRuleList, scanAllPartPaths);
                }

                if (!callTreeNode.IsInlineComputedNonPublic)
                {
                    backTrace.RemoveAt(backTrace.Count - 1);
                }
            }
        }

        /// <summary>
        /// Applies the rule to the call node and adds its effect to the parent nodes
        /// </summary>
        private static void ApplyOptimization(CallNode2 callTreeNode, OptimizationRule optimizationRule)
        {
            bool isMultipleExecutionTicks = false;

            // Detailed rules use the node's inline-scope ticks, and Summary rules replace those
            // with its full execution ticks.
            long currentExecutionTicks = callTreeNode.GetInlineScopeExecutionTicks(ref isMultipleExecutionTicks);
            if (optimizationRule.OptimizationType == ViewMode.Summary)
            {
                currentExecutionTicks = callTreeNode.GetExecutionTicks(ref isMultipleExecutionTicks);
            }

            // This is the (1 - Factor) share: Factor 0.25 on 200 ticks gives 150, and the cast
            // truncates toward zero.
            long effectExecutionTicks = (long)((1.0 - optimizationRule.Factor) * currentExecutionTicks);

            // Stored with the rule id; later ancestor walks read that id to decide whether to add
            // or stop.
            callTreeNode.Info.ExecutionTicks = effectExecutionTicks;
            callTreeNode.OptimizationRuleId = (byte)optimizationRule.Id;
            callTreeNode = callTreeNode.ParentCallNode;
            // Adds the same amount up the chain. Ancestors without a rule or with a Detailed rule
            // accumulate it, a Summary-ruled ancestor stops the walk, and an ancestor whose id is
            // missing from the repository is passed over unchanged.
            for (; callTreeNode != null; callTreeNode = callTreeNode.ParentCallNode)
            {
                if (callTreeNode.OptimizationRuleId == 0)
                {
                    callTreeNode.Info.ExecutionTicks += effectExecutionTicks;
                }
                else if (_optimizationRuleRepository.ContainsKey(callTreeNode.OptimizationRuleId))
                {
                    OptimizationRule optRule = _optimizationRuleRepository[callTreeNode.OptimizationRuleId];
                    if (optRule.OptimizationType == ViewMode.Detailed)
                    {
                        callTreeNode.Info.ExecutionTicks += effectExecutionTicks;
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Works on a found node list. It tags every node with a formatted strategy string,
        /// including public nodes it then skips when isPublic is false. It sets no
        /// OptimizationRuleId and stops each parent walk at a Summary-ruled ancestor.
        /// </summary>
        private static void ApplyOptimization(OptimizationRule optimizationRule, NodeList<CallNode2> findCallNodeList, bool isPublic)
        {
            bool isMultipleExecutionTicks = true;

            foreach (CallNode2 findCallNode in findCallNodeList)
            {
                findCallNode.OptimizationRuleStrategy =
                    string.Format(StringTable.ReadString(34815), optimizationRule.Id);
                if (!isPublic)
                {
                    if (findCallNode.MethodIsPublic)
                    {
                        continue;
                    }
                }

                long currentExecutionTicks = findCallNode.GetInlineScopeExecutionTicks(ref isMultipleExecutionTicks);
                if (optimizationRule.OptimizationType == ViewMode.Summary)
                {
                    currentExecutionTicks = findCallNode.GetExecutionTicks(ref isMultipleExecutionTicks);
                }
                long effectExecutionTicks = (long)((1.0 - optimizationRule.Factor) * currentExecutionTicks);

                findCallNode.Info.ExecutionTicks = effectExecutionTicks;
                for (CallNode2 parentCallTreeNode = findCallNode.ParentCallNode; parentCallTreeNode != null; parentCallTreeNode = parentCallTreeNode.ParentCallNode)
                {
                    if (parentCallTreeNode.OptimizationRuleId == 0)
                    {
                        parentCallTreeNode.Info.ExecutionTicks += effectExecutionTicks;
                    }
                    else if (_optimizationRuleRepository.ContainsKey(parentCallTreeNode.OptimizationRuleId))
                    {
                        OptimizationRule opPreRule = _optimizationRuleRepository[parentCallTreeNode.OptimizationRuleId];
                        if (opPreRule.OptimizationType == ViewMode.Detailed)
                        {
                            parentCallTreeNode.Info.ExecutionTicks += effectExecutionTicks;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// button3 also carries DialogResult.Cancel and is the form's CancelButton.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Derives the factor as the inverse of the chosen share of the matched duration: 62.5 of
        /// 250 is 0.25, giving factor 4. A factor below 1 is raised to 1, the spinner's minimum.
        /// </summary>
        private void numPercentageRelief_ValueChanged(object sender, EventArgs e)
        {
            double percentageRelief = (double)numPercentageRelief.Value / this.TotalProcessCallDurationThousendths;

            double factor = 1 / percentageRelief;

            if (factor < 1)
            {
                factor = 1;
            }
            // An infinite or NaN factor from a zero duration cannot be converted, and a factor
            // above 10000 is out of range; both fall back to the maximum.
            try
            {
                numFactor.Value = Convert.ToDecimal(factor);
            }
            catch
            {
                numFactor.Value = numFactor.Maximum;
            }

            // OK is enabled only when the ratio is a number and the rounded ratio differs from
            // the ratio loaded in Form_Load, which is 1.0 when there is no rule.
            btnOk.Enabled = !double.IsNaN(percentageRelief) && !double.IsInfinity(percentageRelief)
                && Math.Round(percentageRelief, 4) != _initialPercentage;
        }

        /// <summary>
        /// Works in the reverse direction: the duration becomes the matched duration divided by the
        /// factor, so 250 with factor 4 gives 62.5. NumericUpDown raises ValueChanged only when the
        /// value changes, so the two handlers settle after a round trip.
        /// </summary>
        private void numFactor_ValueChanged(object sender, EventArgs e)
        {
            double factor = 1.0 / (double)numFactor.Value;
            double percentageRelief = factor;
            numPercentageRelief.Value = (decimal)(TotalProcessCallDurationThousendths * percentageRelief);
        }

        #region Static Access

        /// <summary>
        /// Returns rules sorted by ascending Priority, which ApplyOptimizationRules uses as
        /// evaluation order. Rules whose RoundedFactor is 1 are removed from the shared repository
        /// as a side effect and left out of the result, so every caller also prunes them.
        /// </summary>
        private static List<OptimizationRule> GetOptimizationRuleList()
        {
            List<OptimizationRule> optimizationRuleList = new List<OptimizationRule>(_optimizationRuleRepository.Values);
            optimizationRuleList.Sort((c1, c2) => Math.Sign(c1.Priority - c2.Priority));
            List<OptimizationRule> unityOptimizationRuleList = optimizationRuleList.FindAll(
                (optimizationRule) =>
                {
                    return optimizationRule.RoundedFactor == 1;
                });

            foreach (OptimizationRule unityOptimizationRule in unityOptimizationRuleList)
            {
                byte key = (byte)unityOptimizationRule.Id;
                if (_optimizationRuleRepository.ContainsKey(key))
                {
                    _optimizationRuleRepository.Remove(key);
                }
            }
            return optimizationRuleList.FindAll((optRule) => optRule.RoundedFactor != 1);
        }

        /// <summary>
        /// Projects the pruned, sorted rules into tree-list items. Summary rules are shown as
        /// By_Factor and all others as PercentageRelief, with Factor copied into PercentageRelief.
        /// </summary>
        internal static ArrayList ToTreeListItems()
        {
            List<OptimizationRule> optimizationRuleList = GetOptimizationRuleList();
            ArrayList arrayList = new ArrayList();
            foreach (OptimizationRule rule in optimizationRuleList)
            {
                ITreeListItem callStackNode = new TreeListItem();
                callStackNode.Priority = rule.Priority;
                callStackNode.ID = rule.Id;
                callStackNode.CallStackPattern = rule.CallStackPattern;
                callStackNode.PercentageRelief = rule.Factor;
                if (rule.OptimizationType == ViewMode.Summary)
                {
                    callStackNode.OptimizationType = Pelreza.Controls.TreeListEditor.OptimizationType.By_Factor;
                }
                else
                {
                    callStackNode.OptimizationType = Pelreza.Controls.TreeListEditor.OptimizationType.PercentageRelief;
                }

                arrayList.Add(callStackNode);
            }

            return arrayList;
        }

        /// <summary>
        /// Counts the repository as it stands, so unity rules that GetOptimizationRuleList has not
        /// yet pruned still count.
        /// </summary>
        public static bool HasOptimizationRules()
        {
            List<OptimizationRule> optimizationRuleList = new List<OptimizationRule>(_optimizationRuleRepository.Values);

            return optimizationRuleList.Count > 0;
        }

        #endregion

        public string PreSelectedCallStack
        {
            get { return _preSelectedCallStack; }
            set { _preSelectedCallStack = value; }
        }

        /// <summary>
        /// Replaces the whole repository. Dictionary.Add throws on two rules with the same byte
        /// key, and that exception is outside the try, so it escapes before ApplyRules runs.
        /// Exceptions from ApplyRules are discarded.
        /// </summary>
        internal static void LoadRules(List<OptimizationRule> optimizationRuleList, TraceData traceData)
        {
            _optimizationRuleRepository.Clear();

            foreach (OptimizationRule rule in optimizationRuleList)
            {
                _optimizationRuleRepository.Add((byte)rule.Id, rule);
            }

            try
            {
                ApplyRules(traceData);
            }
            catch
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the starting state Form_Load relies on: the computed radio is checked, the edit
        /// button and OK are disabled, and numFactor starts at 1000 within 1..1000000 before the
        /// constructor lowers the top to 10000. Load is wired to Form_Load.
        /// </summary>
        private void InitializeComponent()
        {
            lblCaption = new Label();
            numPercentageRelief = new NumericUpDown();
            lblPercentageReliefUnity = new Label();
            gbrCallStackPattern = new GroupBox();
            btnEditCallStackPattern = new Button();
            rbnSelectedCallStack = new RadioButton();
            rbnComputedCallStackPattern = new RadioButton();
            gbrEffect = new GroupBox();
            lblOrigDuration = new Label();
            lblOrigDurationCaption = new Label();
            lblOrigDurationUnity = new Label();
            lblOptimizationType = new Label();
            cmbOptimizationType = new ComboBox();
            btnOk = new Button();
            button3 = new Button();
            label3 = new Label();
            numFactor = new NumericUpDown();
            lblProcessCallRelief = new Label();
            ((ISupportInitialize)numPercentageRelief).BeginInit();
            gbrCallStackPattern.SuspendLayout();
            gbrEffect.SuspendLayout();
            ((ISupportInitialize)numFactor).BeginInit();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            lblCaption.AutoSize = true;
            lblCaption.Location = new Point(8, 58);
            lblCaption.Name = StringTable.ReadString(189);
            lblCaption.Size = new Size(141, 13);
            lblCaption.TabIndex = 0;
            lblCaption.Text = StringTable.ReadString(34878);
            // 
            // numPercentageRelief
            // 
            numPercentageRelief.DecimalPlaces = 2;
            numPercentageRelief.Location = new Point(155, 54);
            numPercentageRelief.Maximum = new decimal(1000000);
            numPercentageRelief.Name = StringTable.ReadString(34931);
            numPercentageRelief.Size = new Size(81, 20);
            numPercentageRelief.TabIndex = 3;
            numPercentageRelief.ThousandsSeparator = true;
            numPercentageRelief.Value = new decimal(999999);
            numPercentageRelief.ValueChanged += new EventHandler(numPercentageRelief_ValueChanged);
            // 
            // lblPercentageReliefUnity
            // 
            lblPercentageReliefUnity.AutoSize = true;
            lblPercentageReliefUnity.Location = new Point(243, 58);
            lblPercentageReliefUnity.Name = StringTable.ReadString(14006);
            lblPercentageReliefUnity.Size = new Size(20, 13);
            lblPercentageReliefUnity.TabIndex = 4;
            lblPercentageReliefUnity.Text = StringTable.ReadString(8049);
            // 
            // gbrCallStackPattern
            // 
            gbrCallStackPattern.Controls.Add(btnEditCallStackPattern);
            gbrCallStackPattern.Controls.Add(rbnSelectedCallStack);
            gbrCallStackPattern.Controls.Add(rbnComputedCallStackPattern);
            gbrCallStackPattern.Location = new Point(16, 48);
            gbrCallStackPattern.Name = StringTable.ReadString(9649);
            gbrCallStackPattern.Size = new Size(274, 76);
            gbrCallStackPattern.TabIndex = 5;
            gbrCallStackPattern.TabStop = false;
            gbrCallStackPattern.Text = StringTable.ReadString(34968);
            // 
            // btnEditCallStackPattern
            // 
            btnEditCallStackPattern.Enabled = false;
            btnEditCallStackPattern.Location = new Point(148, 48);
            btnEditCallStackPattern.Name = StringTable.ReadString(35007);
            btnEditCallStackPattern.Size = new Size(99, 23);
            btnEditCallStackPattern.TabIndex = 2;
            btnEditCallStackPattern.Text = StringTable.ReadString(35046);
            btnEditCallStackPattern.UseVisualStyleBackColor = true;
            btnEditCallStackPattern.Click += new EventHandler(btnEditCallStackRoot_Click);
            // 
            // rbnSelectedCallStack
            // 
            rbnSelectedCallStack.AutoSize = true;
            rbnSelectedCallStack.Location = new Point(6, 51);
            rbnSelectedCallStack.Name = StringTable.ReadString(35083);
            rbnSelectedCallStack.Size = new Size(114, 17);
            rbnSelectedCallStack.TabIndex = 1;
            rbnSelectedCallStack.TabStop = true;
            rbnSelectedCallStack.Text = StringTable.ReadString(35132);
            rbnSelectedCallStack.UseVisualStyleBackColor = true;
            rbnSelectedCallStack.CheckedChanged += new EventHandler(rbnSelectedCallStack_CheckedChanged);
            // 
            // rbnComputedCallStackPattern
            // 
            rbnComputedCallStackPattern.AutoSize = true;
            rbnComputedCallStackPattern.Checked = true;
            rbnComputedCallStackPattern.Location = new Point(6, 28);
            rbnComputedCallStackPattern.Name = StringTable.ReadString(35171);
            rbnComputedCallStackPattern.Size = new Size(92, 17);
            rbnComputedCallStackPattern.TabIndex = 0;
            rbnComputedCallStackPattern.TabStop = true;
            rbnComputedCallStackPattern.Text = StringTable.ReadString(35210);
            rbnComputedCallStackPattern.UseVisualStyleBackColor = true;
            rbnComputedCallStackPattern.CheckedChanged += new EventHandler(rbnComputedCallStackPattern_CheckedChanged);
            // 
            // gbrEffect
            // 
            gbrEffect.Controls.Add(lblProcessCallRelief);
            gbrEffect.Controls.Add(numFactor);
            gbrEffect.Controls.Add(label3);
            gbrEffect.Controls.Add(lblOrigDuration);
            gbrEffect.Controls.Add(lblOrigDurationCaption);
            gbrEffect.Controls.Add(lblOrigDurationUnity);
            gbrEffect.Controls.Add(lblCaption);
            gbrEffect.Controls.Add(numPercentageRelief);
            gbrEffect.Controls.Add(lblPercentageReliefUnity);
            gbrEffect.Location = new Point(16, 147);
            gbrEffect.Name = StringTable.ReadString(12424);
            gbrEffect.Size = new Size(274, 114);
            gbrEffect.TabIndex = 6;
            gbrEffect.TabStop = false;
            gbrEffect.Text = StringTable.ReadString(35241);
            // 
            // lblOrigDuration
            // 
            lblOrigDuration.AutoSize = true;
            lblOrigDuration.Location = new Point(156, 29);
            lblOrigDuration.Name = StringTable.ReadString(35280);
            lblOrigDuration.Size = new Size(61, 13);
            lblOrigDuration.TabIndex = 8;
            lblOrigDuration.Text = StringTable.ReadString(35311);
            // 
            // lblOrigDurationCaption
            // 
            lblOrigDurationCaption.AutoSize = true;
            lblOrigDurationCaption.Location = new Point(8, 29);
            lblOrigDurationCaption.Name = StringTable.ReadString(231);
            lblOrigDurationCaption.Size = new Size(116, 13);
            lblOrigDurationCaption.TabIndex = 5;
            lblOrigDurationCaption.Text = StringTable.ReadString(35332);
            // 
            // lblOrigDurationUnity
            // 
            lblOrigDurationUnity.AutoSize = true;
            lblOrigDurationUnity.Location = new Point(243, 29);
            lblOrigDurationUnity.Name = StringTable.ReadString(409);
            lblOrigDurationUnity.Size = new Size(20, 13);
            lblOrigDurationUnity.TabIndex = 7;
            lblOrigDurationUnity.Text = StringTable.ReadString(8049);
            // 
            // lblOptimizationType
            // 
            lblOptimizationType.AutoSize = true;
            lblOptimizationType.Location = new Point(15, 14);
            lblOptimizationType.Name = StringTable.ReadString(15432);
            lblOptimizationType.Size = new Size(34, 13);
            lblOptimizationType.TabIndex = 7;
            lblOptimizationType.Text = StringTable.ReadString(35381);
            // 
            // cmbOptimizationType
            // 
            cmbOptimizationType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbOptimizationType.FormattingEnabled = true;
            cmbOptimizationType.Items.AddRange(new object[] { StringTable.ReadString(35392), StringTable.ReadString(35477) });
            cmbOptimizationType.Location = new Point(55, 11);
            cmbOptimizationType.Name = StringTable.ReadString(35522);
            cmbOptimizationType.Size = new Size(235, 21);
            cmbOptimizationType.TabIndex = 8;
            cmbOptimizationType.SelectedIndexChanged += new EventHandler(cmbOptimizationType_SelectedIndexChanged);
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOk.Enabled = false;
            btnOk.Location = new Point(134, 284);
            btnOk.Name = StringTable.ReadString(8520);
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 9;
            btnOk.Text = StringTable.ReadString(8537);
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new EventHandler(btnOk_Click);
            // 
            // button3
            // 
            button3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button3.DialogResult = DialogResult.Cancel;
            button3.Location = new Point(215, 284);
            button3.Name = StringTable.ReadString(7487);
            button3.Size = new Size(75, 23);
            button3.TabIndex = 10;
            button3.Text = StringTable.ReadString(7512);
            button3.UseVisualStyleBackColor = true;
            button3.Click += new EventHandler(btnCancel_Click);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(8, 86);
            label3.Name = StringTable.ReadString(333);
            label3.Size = new Size(86, 13);
            label3.TabIndex = 9;
            label3.Text = StringTable.ReadString(35541);
            // 
            // numFactor
            // 
            numFactor.DecimalPlaces = 2;
            numFactor.Location = new Point(155, 82);
            numFactor.Maximum = new decimal(1000000);
            numFactor.Minimum = new decimal(1);
            numFactor.Name = StringTable.ReadString(35574);
            numFactor.Size = new Size(67, 20);
            numFactor.TabIndex = 10;
            numFactor.ThousandsSeparator = true;
            numFactor.Value = new decimal(1000);
            numFactor.ValueChanged += new EventHandler(numFactor_ValueChanged);
            // 
            // lblProcessCallRelief
            // 
            lblProcessCallRelief.AutoSize = true;
            lblProcessCallRelief.Location = new Point(232, 86);
            lblProcessCallRelief.Name = StringTable.ReadString(9861);
            lblProcessCallRelief.Size = new Size(31, 13);
            lblProcessCallRelief.TabIndex = 11;
            lblProcessCallRelief.Text = StringTable.ReadString(35627);
            // 
            // OptimizationRuleForm
            // 
            AcceptButton = btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            CancelButton = button3;
            this.ClientSize = new Size(300, 313);
            this.Controls.Add(button3);
            this.Controls.Add(btnOk);
            this.Controls.Add(cmbOptimizationType);
            this.Controls.Add(lblOptimizationType);
            this.Controls.Add(gbrEffect);
            this.Controls.Add(gbrCallStackPattern);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = StringTable.ReadString(35638);
            this.StartPosition = FormStartPosition.CenterParent;
            Text = StringTable.ReadString(35691);
            Load += new EventHandler(Form_Load);
            ((ISupportInitialize)numPercentageRelief).EndInit();
            gbrCallStackPattern.ResumeLayout(false);
            gbrCallStackPattern.PerformLayout();
            gbrEffect.ResumeLayout(false);
            gbrEffect.PerformLayout();
            ((ISupportInitialize)numFactor).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
