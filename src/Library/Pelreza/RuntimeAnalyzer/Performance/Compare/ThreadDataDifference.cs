using System.Collections.Generic;

namespace Pelreza.RuntimeAnalyzer.Performance.Compare
{
    /// <summary>
    /// Represents a difference between two threads.
    /// </summary>
    public class ThreadDataDifference
    {
        /// <summary>
        /// Difference based on thread names
        /// </summary>
        public double ThreadName;
        /// <summary>
        /// Diff based on number of different methods.
        /// </summary>
        public double NumberOfDifferentMethods;
        /// <summary>
        /// Diff based on number of unique methods.
        /// </summary>
        public double NumberOfMethods;
        /// <summary>
        /// Diff based on number of calls.
        /// </summary>
        public double NumberOfCalls;
        /// <summary>
        /// Diff based on start time of unique methods.
        /// </summary>
        public double StartTime;
        /// <summary>
        /// Keeps nodes with differences.
        /// </summary>
        public Dictionary<string, bool> Methods = new Dictionary<string, bool>();

        /// <summary>
        /// Computes a difference weight that can be used for sorting.
        /// </summary>
        public double EvaluatedWeight
        {
            get
            {
                // Factors rank name mismatch first, then method difference, then calls, then start
                // time. NumberOfMethods is not included. Components from 0 to 1 keep the tiers
                // apart, but a large name-compare value or start time can outweigh them.
                return 1000000 * ThreadName + 1000 * NumberOfDifferentMethods
                                        + 10 * NumberOfCalls
                                            + StartTime;
            }
        }
    }
}
