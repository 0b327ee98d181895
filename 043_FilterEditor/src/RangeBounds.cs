namespace FilterEditor
{
    /// <summary>
    /// This class is just a support class to hold on to a couple of values for use in the time support classes
    /// </summary>
    public class RangeBounds
    {
        /// <summary>
        /// Both bounds are untyped objects. Each editor casts them to the type it needs, such as
        /// DateTime for absolute time, so a caller must store values of the matching type.
        /// </summary>
        private object pminimum;
        private object pmaximum;

        public RangeBounds(object inminimum, object inmaximum)
        {
            this.pminimum = inminimum;
            this.pmaximum = inmaximum;
        }

        public object Minimum
        {
            get { return this.pminimum; }
            set { this.pminimum = value; }
        }
        public object Maximum
        {
            get { return this.pmaximum; }
            set { this.pmaximum = value; }
        }



    }
}
