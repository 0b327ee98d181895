using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelreza.RuntimeAnalyzer.Performance.Compare
{
    /// <summary>
    /// Data container for thread that is being compared to another thread.
    /// </summary>
    public class ThreadData
    {
        /// <summary>
        /// Name of the thread.
        /// </summary>
        public string ThreadName = "";
        /// <summary>
        /// Number of methods executed on this thread.
        /// </summary>
        public double NumberOfMethods;
        /// <summary>
        /// Number of method calls on this thread.
        /// </summary>
        public double NumberOfCalls;
        /// <summary>
        /// Start time of the thread.
        /// </summary>
        public double StartTime;
        /// <summary>
        /// Data structure containing all methods executed on this thread.
        /// </summary>
        public HashSet<string> Methods = new HashSet<string>();

        /// <summary>
        /// Diff another thread with this thread.
        /// </summary>
        /// <remarks>
        /// Computes the difference between the two threads based on the thread names, the shared methods, the number of methods and the number of calls.
        /// Returns null if the threads have no method in common.
        /// </remarks>
        /// <param name="other"></param>
        /// <returns></returns>
        public ThreadDataDifference Diff(ThreadData other)
        {
            // MethodDiff returns exactly 1 only when no method of this thread appears in the
            // other, so threads with nothing in common yield null. Two threads with empty method
            // sets give 0/0, which is NaN, and so are not rejected here.
            if (MethodDiff(other) == 1)
                return null;
            
            double myNumberOfCalls = NumberOfCalls;
            double myNumberOfMethods = NumberOfMethods;
            string myThreadName = ThreadName;

            double otherNumberOfCalls = other.NumberOfCalls;
            double otherNumberOfMethods = other.NumberOfMethods;
            string otherThreadName = other.ThreadName;

            ThreadDataDifference nodeDiff = new ThreadDataDifference()
            {
                ThreadName = Math.Abs(string.Compare(myThreadName, otherThreadName)),
                NumberOfDifferentMethods = MethodDiff(other),
                NumberOfCalls = Math.Abs(myNumberOfCalls - otherNumberOfCalls),            
            };
            // Scales the call gap by the combined count, giving a value from 0 to 1 for
            // non-negative counts. Example: 30 and 10 calls give 20/40 = 0.5. Two zero counts give
            // NaN.
            nodeDiff.NumberOfCalls = nodeDiff.NumberOfCalls/ (otherNumberOfCalls + myNumberOfCalls);
            
            // Same scaling as calls, e.g. 6 and 2 methods give 4/8 = 0.5.
            nodeDiff.NumberOfMethods = Math.Abs(myNumberOfMethods - otherNumberOfMethods);
            nodeDiff.NumberOfMethods = nodeDiff.NumberOfMethods / (otherNumberOfMethods + myNumberOfMethods);
            return nodeDiff;
        }

        /// <summary>
        /// Calculates how different the methods of this thread and another thread are.
        /// </summary>
        /// <returns>One minus the share of common methods relative to the larger method set.</returns>
        private double MethodDiff(ThreadData other)
        {
            ThreadData myself = this;
            double diff = 0;
            foreach (var method in myself.Methods)
            {
                if (other.Methods.Contains(method))
                    diff++;
            }
            // Dividing by the larger set means a small set fully contained in a large one still
            // counts as different. Example: 3 shared of sets sized 3 and 6 gives 1 - 3/6 = 0.5.
            double maxMethods = Math.Max(myself.Methods.Count, other.Methods.Count);

            double diffResult = 1 - diff / maxMethods;
            
            return diffResult;
        }
    }
}
