/*
 * Holds one optimization rule: a factor, a call-stack pattern with an optional precompiled form,
 * an OptimizationType, and an ID that also seeds Priority. The parameterized constructor numbers
 * rules from a static counter shared by all instances, while the parameterless one leaves ID and
 * Priority at 0.
 */
using System;
using Pelreza.Controls.TreeListEditor; // OptimizationType
using System.Collections.Generic;
using System.Windows.Forms;

namespace Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Forms
{
    public class OptimizationRule
    {
        /// <summary>
        /// Incremented once per parameterized construction, so the first such rule gets ID 1 and
        /// the second gets ID 2.
        /// </summary>
        static int sID = 0;
        int mID = 0;
        int mPriority = 0;
        double mFactor = 0;
        string mCallStackPattern = "";
        List<UInt32> precompiledPattern;
        private OptimizationType mType;
        public OptimizationRule()
        {

        }
        public OptimizationRule(double qFactor, string qCallStackPattern, OptimizationType qType)
        {
            sID++;
            ID = sID;
            Factor = qFactor;
            CallStackPattern = qCallStackPattern;
            OptimizationType = qType;
        }

        public int ID 
        {
            get { return mID; }
            set 
            {
                // Setting ID also resets Priority to the same value, so any priority change must
                // be made after ID is assigned.
                Priority = value;
                mID = value;
            }
        }
        public int Priority
        {
            get { return mPriority; }
            set { mPriority = value; }
        }
        public double Factor
        {
            get { return mFactor; }
            set { mFactor = value; }
        }
        public double RoundedFactor
        {
            // Rounds to four decimals, so 0.123456 becomes 0.1235.
            get { return Math.Round(Factor, 4); }
        }

        public string CallStackPattern
        {
            get { return mCallStackPattern; }
            set { mCallStackPattern = value; }
        }

        public List<UInt32> PrecompiledPattern
        {
            // Stays null until set from outside; nothing here derives it from CallStackPattern.
            get { return precompiledPattern; }
            set { precompiledPattern = value; }
        }

        public OptimizationType OptimizationType
        {
            get { return mType; }
            set { mType = value; }
        }
    }
}
