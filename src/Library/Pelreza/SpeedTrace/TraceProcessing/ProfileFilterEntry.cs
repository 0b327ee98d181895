namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// An entry of a profile filter: the functions it matches (FunctionPattern, ModulePath, Thread),
    /// whether they are included, excluded or eliminated, how they are shown, and the ranges of
    /// calls, times and shares of time a call tree node must fall into.
    /// </summary>
    public class ProfileFilterEntry : IFilterEntry
    {
        public enum FunctionType
        {
            NoMatter,
            Public,
            NonPublic,
        }

        public int Priority;
        public string FunctionPattern = "";
        public string ModulePath = "";
        public bool Included;
        public bool Excluded;
        /// <summary>
        /// An excluded entry whose functions are taken out of the data, not only hidden.
        /// </summary>
        public bool Eliminated;
        /// <summary>
        /// The thread the entry applies to; -1 for any thread.
        /// </summary>
        public int Thread = -1;
        public FunctionType IsPublicFunction = FunctionType.NoMatter;
        public FunctionType IsRecursiveFunction = FunctionType.NoMatter;
        public string ColorDisplay = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Black);
        public string BackgroundColorDisplay = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Transparent);
        public RangeNumberOfCalls NumberOfCalls = new RangeNumberOfCalls();
        public RangeTotalTime TotalTime = new RangeTotalTime();
        public RangeOwnTime OwnTime = new RangeOwnTime();
        public RangeTotalTime OwnWaitingTime = new RangeTotalTime();
        public RangeTotalTime TotalCPUTime = new RangeTotalTime();
        public RangeTotalTime OwnCPUTime = new RangeTotalTime();
        // Shares of a time: own / total time, own time / run time, total time / run time, own
        // CPU time / own time, each a fraction (0.01 is 1 %).
        public RangeOwnTime OwnTimeDivTotalTime = new RangePercentage();
        public RangeOwnTime OwnTimeDivRuntime = new RangePercentage();
        public RangeOwnTime TotalTimeDivRuntime = new RangePercentage();
        public RangeOwnTime OwnCPUTimeDivOwnTime = new RangePercentage();

        private bool _expandAncestors;

        public ProfileFilterEntry()
        {
        }

        /// <summary>
        /// A copy of every setting of pfe, with ranges of its own.
        /// </summary>
        public ProfileFilterEntry(ProfileFilterEntry pfe)
        {
            foreach (System.Reflection.FieldInfo field in typeof(ProfileFilterEntry).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                field.SetValue(this, field.GetValue(pfe));
            CopyRanges();
        }

        public bool ExpandAncestors
        {
            get { return _expandAncestors; }
            set { _expandAncestors = value; }
        }

        public bool IsActive
        {
            get { return Included || Excluded; }
        }

        /// <summary>
        /// A pattern with "?$" matches on a function's arguments, not only its name.
        /// </summary>
        public bool IsComplexType
        {
            get { return FunctionPattern.IndexOf("?$") >= 0; }
        }

        public virtual object Clone()
        {
            ProfileFilterEntry clone = (ProfileFilterEntry)MemberwiseClone();
            clone.CopyRanges();
            return clone;
        }

        private void CopyRanges()
        {
            NumberOfCalls = NumberOfCalls.Clone();
            TotalTime = TotalTime.Clone();
            OwnTime = (RangeOwnTime)OwnTime.Clone();
            OwnWaitingTime = OwnWaitingTime.Clone();
            TotalCPUTime = TotalCPUTime.Clone();
            OwnCPUTime = OwnCPUTime.Clone();
            OwnTimeDivTotalTime = (RangeOwnTime)OwnTimeDivTotalTime.Clone();
            OwnTimeDivRuntime = (RangeOwnTime)OwnTimeDivRuntime.Clone();
            TotalTimeDivRuntime = (RangeOwnTime)TotalTimeDivRuntime.Clone();
            OwnCPUTimeDivOwnTime = (RangeOwnTime)OwnCPUTimeDivOwnTime.Clone();
        }

        /// <summary>
        /// A range of call counts, "min;max" as text; -1 leaves a bound open.
        /// </summary>
        public class RangeNumberOfCalls : FilterEntry.RangeCallNumber
        {
            public static new RangeNumberOfCalls Parse(string v)
            {
                FilterEntry.RangeCallNumber parsed = FilterEntry.RangeCallNumber.Parse(v);
                return new RangeNumberOfCalls { Minimum = parsed.Minimum, Maximum = parsed.Maximum };
            }

            public RangeNumberOfCalls Clone()
            {
                return (RangeNumberOfCalls)MemberwiseClone();
            }
        }

        /// <summary>
        /// A time range in seconds; -1 leaves a bound open. As text it is "min;max" in a view unit
        /// (seconds per unit: 0.001 shows milliseconds).
        /// </summary>
        public class RangeTotalTime : FilterEntry.RangeTotalTime
        {
            public static new RangeTotalTime Parse(string v, double viewUnit)
            {
                return Parse(new RangeTotalTime(), v, viewUnit);
            }

            protected static T Parse<T>(T range, string v, double viewUnit) where T : RangeTotalTime
            {
                FilterEntry.RangeTotalTime parsed = FilterEntry.RangeTotalTime.Parse(v, viewUnit);
                range.Minimum = parsed.Minimum;
                range.Maximum = parsed.Maximum;
                return range;
            }

            public new virtual string ToString(double viewUnit)
            {
                return base.ToString(viewUnit);
            }

            public RangeTotalTime Clone()
            {
                return (RangeTotalTime)MemberwiseClone();
            }
        }

        public class RangeOwnTime : RangeTotalTime
        {
            public static new RangeOwnTime Parse(string v, double viewUnit)
            {
                return Parse(new RangeOwnTime(), v, viewUnit);
            }
        }

        /// <summary>
        /// A share kept as a fraction and shown multiplied by a factor: with 100, "1;50" is 0.01 to 0.5.
        /// </summary>
        public class RangePercentage : RangeOwnTime
        {
            public static new RangePercentage Parse(string v, double factor)
            {
                return Parse(new RangePercentage(), v, 1 / factor);
            }

            public override string ToString(double factor)
            {
                return base.ToString(1 / factor);
            }
        }
    }
}
