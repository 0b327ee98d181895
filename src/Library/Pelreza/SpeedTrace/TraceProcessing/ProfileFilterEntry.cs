namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// An entry of a profile filter: the functions it matches (FunctionPattern), whether they are
    /// included or excluded, and the CPU time ranges a call tree node must fall into.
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
        public int Thread = -1;
        public string ColorDisplay = "";
        public string BackgroundColorDisplay = "";
        public bool Included;
        public bool Excluded;
        public FunctionType IsPublicFunction = FunctionType.NoMatter;
        public RangeTotalTime TotalCPUTime = new RangeTotalTime();
        public RangeTotalTime OwnCPUTime = new RangeTotalTime();

        private bool _expandAncestors;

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

        public object Clone()
        {
            ProfileFilterEntry clone = (ProfileFilterEntry)MemberwiseClone();
            clone.TotalCPUTime = TotalCPUTime.Clone();
            clone.OwnCPUTime = OwnCPUTime.Clone();
            return clone;
        }

        /// <summary>
        /// A time range in seconds; -1 leaves a bound open.
        /// </summary>
        public class RangeTotalTime
        {
            public double Minimum = -1;
            public double Maximum = -1;

            public bool HasMinimum
            {
                get { return Minimum != -1; }
            }

            public bool HasMaximum
            {
                get { return Maximum != -1; }
            }

            public RangeTotalTime Clone()
            {
                return (RangeTotalTime)MemberwiseClone();
            }
        }
    }
}
