/*
 * Holds one optimization rule: a factor, a call-stack pattern, an optional precompiled pattern and
 * a view mode, with a sequential id that also seeds its priority.
 */
using System;
using System.Collections.Generic;

namespace TraceViewer {
    public class OptimizationRule {
        /// <summary>
        /// Shared by all instances, and only the four-argument constructor advances it, so those
        /// rules get ids 1, 2, 3 in creation order.
        /// </summary>
        private static int counter;
        private int priority;
        private double factor;
        private string callStackPattern;
        private List<uint> precompiledPattern;
        private ViewMode optimizationType;
        private int internalPriority = 0;
        /// <summary>
        /// Leaves Id and Priority at 0 and does not advance the counter.
        /// </summary>
        public OptimizationRule() {
        }
        public OptimizationRule(double factor, string pattern, ViewMode optimizationType) {
            counter++;
            this.Id = counter;
            this.Factor = factor;
            this.CallStackPattern = pattern;
            this.OptimizationType = optimizationType;
        }
        public int Id { get {
            return internalPriority;
        } set {
            // Setting Id also overwrites Priority, so Priority starts equal to Id; a later
            // Priority set leaves Id unchanged.
            this.Priority = value;
            internalPriority = value;
        } }
        public int Priority { get => priority; set => priority = value; }
        public double Factor { get => factor; set => factor = value; }
        public double RoundedFactor { get {
            // Rounds to four decimals with the default midpoint rule, e.g. 0.123456 gives 0.1235.
            return Math.Round(this.Factor, 4);
        } }
        public string CallStackPattern { get => callStackPattern; set => callStackPattern = value; }
        public List<uint> PrecompiledPattern { get => precompiledPattern; set => precompiledPattern = value; }
        public ViewMode OptimizationType { get => optimizationType; set => optimizationType = value; }
    }
}
