/*
 * Holds one filter rule for trace data. It carries name patterns for function, module, thread and
 * process, a process id, colours, a category and include/select/enable flags, plus ranges for
 * durations, lengths, counts and dates. The nested range classes share one text form: two values
 * separated by ';', with either side optional. They parse that form into Min/Max fields that use
 * sentinel values for unset bounds, and print it back with a separator from StringTable. Clone
 * builds a new entry field by field, and the copy shares the original's range objects.
 */
using System;
using System.Drawing;
using Pelreza.SpeedTrace.TraceProcessing;

namespace Metadata
{
    public class FilterEntry : IFilterEntry
    {
        #region Properties
        public int Index;

        /// <summary>
        /// Each range starts with both bounds at the -1 sentinel, so HasMin and HasMax are false
        /// until a Parse result or direct assignment replaces it.
        /// </summary>
        public DurationRange Durations = new DurationRange();
        public DurationRange Lengths = new DurationRange();
        public IntRange Counts = new IntRange();

        /// <summary>
        /// These initial values are overwritten by the constructor, which runs after field
        /// initializers.
        /// </summary>
        public string TextColor = StringTable.GetCode(2839);
        public string BackgroundColor = StringTable.GetCode(2854);

        public DateRange Dates = new DateRange();

        /// <summary>
        /// All four name fields start from the same table entry that the range parsers treat as an
        /// empty value.
        /// </summary>
        public string FunctionName = StringTable.GetCode(1927);
        public string ModuleName = StringTable.GetCode(1927);
        public string ThreadName = StringTable.GetCode(1927);
        public string ProcessName = StringTable.GetCode(1927);

        /// <summary>
        /// isComplexType is a three-state cache: -1 means not yet computed, 0 false, 1 true.
        /// </summary>
        public int ProcessId = -1;
        int isComplexType = -1;

        /// <summary>
        /// Computed on first read by searching FunctionName for a table substring, then cached in
        /// isComplexType. Later changes to FunctionName on the same instance are not reflected,
        /// because the cache is never reset.
        /// </summary>
        public bool IsComplexType { 
            get { 
                if (isComplexType >= 0)
                    return isComplexType == 1;

                isComplexType = this.FunctionName.IndexOf(StringTable.GetCode(1692)) >= 0 ? 1 : 0;

                return isComplexType == 1; 
            } 
        }

        /// <summary>
        /// True when the entry is selected or included or both; IsEnabled plays no part here.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return (IsSelected || IsIncluded);
            }
        }

        /// <summary>
        /// Category and the three flags are copied one to one by Clone; IsEnabled is also exposed
        /// through the Enabled property.
        /// </summary>
        public ProfileFilterEntry.FunctionType Category;
        public bool IsIncluded = false;
        public bool IsSelected = false;
        public bool IsEnabled = false;

        #endregion

        #region Public Functions

        /// <summary>
        /// Converts a duration string to seconds. The branches test the known unit suffixes in
        /// order, and the first match sets the factor. For example, 250 followed by the millisecond
        /// suffix gives 250 * 0.001 = 0.25.
        /// </summary>
        public static double ParseDuration(string Value)
        {
            double Factor = 1.0;

            // Trim End
            Value = Value.TrimEnd(new Char[] { });

            if (Value.EndsWith(StringTable.GetCode(4895)))
            {
                // Replace removes every occurrence of the suffix, not only the trailing one. The
                // second TrimEnd drops any space left between number and unit.
                Value = Value.Replace(StringTable.GetCode(4895), "").TrimEnd(new Char[] { });
                Factor = 0.000000001; // nanoseconds
            }
            else if (Value.EndsWith(StringTable.GetCode(4900)))
            {
                Value = Value.Replace(StringTable.GetCode(4900), "").TrimEnd(new Char[] { });
                Factor = 0.000001; // microseconds
            }
            else if (Value.EndsWith(StringTable.GetCode(4905)))
            {
                Value = Value.Replace(StringTable.GetCode(4905), "").TrimEnd(new Char[] { });
                Factor = 0.001; // milliseconds
            }
            else if (Value.EndsWith(StringTable.GetCode(4910)))
            {
                Value = Value.Replace(StringTable.GetCode(4910), "").TrimEnd(new Char[] { });
                Factor = 1; // seconds
            }

            // With no recognised suffix Factor stays 1.0, so a plain number is taken as seconds.
            // Double.Parse follows the current culture and throws FormatException on text that is
            // not a number.
            return Double.Parse(Value) * Factor;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Sets both colours to their HTML form through ColorTranslator, replacing the table values
        /// from the field initializers.
        /// </summary>
        public FilterEntry()
        {            
            TextColor = ColorTranslator.ToHtml(System.Drawing.Color.Black);
            BackgroundColor = ColorTranslator.ToHtml(System.Drawing.Color.Transparent);
        }

        #endregion

        #region Enabled
        /// <summary>
        /// Thin wrapper over the public IsEnabled field; both always read and write the same value.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.IsEnabled;
            }
            set
            {
                this.IsEnabled = value;
            }
        }
        #endregion
        #region Public Classes
        /// <summary>
        /// Range of doubles where -1 on either side means that side is unset.
        /// </summary>
        public class DoubleRange
        {
            public double Min = -1;
            public double Max = -1;

            public bool HasMin
            {
                get
                {
                    return (Min != -1);
                }
            }

            public bool HasMax
            {
                get
                {
                    return (Max != -1);
                }
            }

            /// <summary>
            /// Text of the form "min;max", with either side allowed to be empty. For example, "2;5"
            /// with UnitConversion 1000 gives Min 2000 and Max 5000, and ";5" sets only Max.
            /// </summary>
            public static DoubleRange Parse(string StrValue, double UnitConversion)
            {
                DoubleRange Instance = null;

                // Empty or null string
                if (StrValue.Trim() == StringTable.GetCode(1927) || StrValue.Trim() == "")
                {
                    Instance = new DoubleRange();
                }
                else
                {
                    Instance = new DoubleRange();

                    string[] Range = StrValue.Trim().Split(new char[] { ';' });

                    // Exactly one ';' is required: "5" or "1;2;3" throws ArgumentException.
                    if (Range.Length != 2)
                        throw (new System.ArgumentException(StringTable.GetCode(205721)));

                    string Begin = Range[0].Trim();
                    string End = Range[1].Trim();

                    // An empty side keeps its -1 sentinel instead of being parsed.
                    if (Begin.Length > 0)
                    {
                        Instance.Min = Double.Parse(Begin) * UnitConversion;
                    }

                    if (End.Length > 0)
                    {
                        Instance.Max = Double.Parse(End) * UnitConversion;
                    }
                }

                return Instance;
            }

            /// <summary>
            /// Returns an empty string when neither side is set; otherwise min, the table separator
            /// and max, leaving an unset side blank.
            /// </summary>
            public override string ToString()
            {
                if (this.HasMin == false && this.HasMax == false)
                    return "";

                string StringRep = "";
                if (this.HasMin)
                    StringRep += this.Min.ToString();
                StringRep += StringTable.GetCode(205758);
                if (this.HasMax)
                    StringRep += this.Max.ToString();

                return StringRep;
            }
        };

        /// <summary>
        /// Same shape as DoubleRange, but each bound may also carry a unit suffix, and it can be
        /// printed in a chosen unit.
        /// </summary>
        public class DurationRange
        {
            public double Min = -1;
            public double Max = -1;

            public bool HasMin
            {
                get
                {
                    return (Min != -1);
                }
            }

            public bool HasMax
            {
                get
                {
                    return (Max != -1);
                }
            }

            public static DurationRange Parse(string StrValue, double UnitConversion)
            {
                DurationRange Instance = null;

                // Empty or null string
                if (StrValue.Trim() == StringTable.GetCode(1927) || StrValue.Trim() == "")
                {
                    Instance = new DurationRange();
                }
                else
                {
                    Instance = new DurationRange();

                    string[] Range = StrValue.Trim().Split(new char[] { ';' });

                    if (Range.Length != 2)
                        throw (new System.ArgumentException(StringTable.GetCode(205721)));

                    string Begin = Range[0].Trim();
                    string End = Range[1].Trim();

                    if (Begin.Length > 0)
                    {
                        // A UnitConversion of 0.0 selects suffix parsing through ParseDuration, so
                        // "10;" with the millisecond suffix on 10 gives Min 0.01 seconds. A
                        // non-zero factor multiplies a plain number instead.
                        if (UnitConversion != 0.0)
                            Instance.Min = Double.Parse(Begin) * UnitConversion;
                        else
                            Instance.Min = ParseDuration(Begin);
                    }

                    if (End.Length > 0)
                    {
                        if (UnitConversion != 0.0)
                            Instance.Max = Double.Parse(End) * UnitConversion;
                        else
                            Instance.Max = ParseDuration(End);
                    }
                }

                return Instance;
            }

            /// <summary>
            /// A divider of 1 prints the stored values unchanged, through the fixed format string
            /// in FormatValue.
            /// </summary>
            public override string ToString()
            {
                return Format(1);
            }

            /// <summary>
            /// Builds the same min-separator-max text as ToString, dividing each set bound by
            /// UnitDivider; a divider of 0 switches to unit-labelled time output.
            /// </summary>
            public string Format(double UnitDivider)
            {
                if (this.HasMin == false && this.HasMax == false)
                    return "";

                string StringRep = "";
                if (this.HasMin)
                    StringRep += FormatValue(Min, UnitDivider);
                StringRep += StringTable.GetCode(205758);
                if (this.HasMax)
                    StringRep += FormatValue(Max, UnitDivider);

                return StringRep;
            }

            public static string FormatValue(double value, double unitDivider)
            {
                double UnitDivider = unitDivider;
                if (UnitDivider == 0)
                {
                    // The value is scaled to units of 1e-10 and truncated to long. For example,
                    // 0.5 becomes 5,000,000,000, and that tick rate is passed so the report can
                    // pick a unit.
                    return TraceTimingReport.FormatTimeWithUnit((long)(value * 10000000000.0), 10000000000L);
                }
                else
                {
                    // For example, 0.25 with a divider of 0.001 gives 250 before the table format
                    // string is applied.
                    double dValue = value / UnitDivider;
                    return dValue.ToString(StringTable.GetCode(205939));
                }
            }
        };

        /// <summary>
        /// Range of DateTime values where DateTime.MinValue and DateTime.MaxValue mark the unset
        /// sides.
        /// </summary>
        public class DateRange
        {
            public DateTime Min = DateTime.MinValue;
            public DateTime Max = DateTime.MaxValue;

            public bool HasMin
            {
                get
                {
                    return (Min != DateTime.MinValue);
                }
            }

            public bool HasMax
            {
                get
                {
                    return (Max != DateTime.MaxValue);
                }
            }

            /// <summary>
            /// OverrideBeginTime and OverrideEndTime only supply the day for bounds written as a
            /// time of day; their time parts are never used.
            /// </summary>
            public static DateRange Parse(string StrValue, DateTime OverrideBeginTime, DateTime OverrideEndTime)
            {
                DateRange Instance = null;

                // Empty or null string
                if (StrValue.Trim() == StringTable.GetCode(1927) || StrValue.Trim() == "")
                {
                    Instance = new DateRange();
                }
                else
                {
                    string[] Range = StrValue.Trim().Split(new char[] { ';' });

                    if (Range.Length != 2)
                        throw (new System.ArgumentException(StringTable.GetCode(205721)));

                    Instance = new DateRange();

                    string Begin = Range[0].Trim();
                    string End = Range[1].Trim();

                    if (Begin.Length > 0)
                    {
                        // DateTime.Parse gives a time-only string today's date, and that is what
                        // the following check detects.
                        Instance.Min = DateTime.Parse(Begin);

                        // A time parsed with today's date is moved to the day of the override time.
                        if (Instance.Min.Date != OverrideBeginTime.Date)
                        {
                            // Only do this if it was set up as a "from Today" timespan
                            if (Instance.Min.Date == DateTime.Today)
                                Instance.Min = new DateTime(OverrideBeginTime.Year, OverrideBeginTime.Month, OverrideBeginTime.Day, Instance.Min.Hour, Instance.Min.Minute, Instance.Min.Second, Instance.Min.Millisecond);
                        }
                    }

                    // The end bound follows the same steps as the begin bound, but takes its day
                    // from OverrideEndTime.
                    if (End.Length > 0)
                    {
                        Instance.Max = DateTime.Parse(End);

                        // A time parsed with today's date is moved to the day of the override time.
                        if (Instance.Max.Date != OverrideEndTime.Date)
                        {
                            // Only do this if it was set up as a "from Today" timespan
                            if (Instance.Max.Date == DateTime.Today)
                                Instance.Max = new DateTime(OverrideEndTime.Year, OverrideEndTime.Month, OverrideEndTime.Day, Instance.Max.Hour, Instance.Max.Minute, Instance.Max.Second, Instance.Max.Millisecond);
                        }
                    }
                }

                return Instance;
            }

            /// <summary>
            /// Both bounds are printed with the same table format string, with the shared separator
            /// between them.
            /// </summary>
            public override string ToString()
            {
                if (this.HasMin == false && this.HasMax == false)
                    return "";

                string StringRep = "";
                if (this.HasMin)
                    StringRep += Min.ToString(StringTable.GetCode(205886));
                StringRep += StringTable.GetCode(205758);
                if (this.HasMax)
                    StringRep += Max.ToString(StringTable.GetCode(205886));

                return StringRep;
            }
        };

        /// <summary>
        /// Count range stored as long, with -1 marking an unset side.
        /// </summary>
        public class IntRange
        {
            public long Min = -1;
            public long Max = -1;

            public bool HasMin
            {
                get
                {
                    return (Min != -1);
                }
            }

            public bool HasMax
            {
                get
                {
                    return (Max != -1);
                }
            }

            public static IntRange Parse(string StrValue)
            {
                IntRange Instance = null;

                // Empty or null string
                if (StrValue.Trim() == StringTable.GetCode(1927) || StrValue.Trim() == "")
                {
                    Instance = new IntRange();
                }
                else
                {
                    Instance = new IntRange();

                    string[] Range = StrValue.Trim().Split(new char[] { ';' });

                    if (Range.Length != 2)
                        throw (new System.ArgumentException(StringTable.GetCode(205721)));

                    string Begin = Range[0].Trim();
                    string End = Range[1].Trim();

                    if (Begin.Length > 0)
                    {
                        // Values are parsed as 32-bit, so a number outside the Int32 range throws
                        // OverflowException even though the fields are long.
                        Instance.Min = Int32.Parse(Begin);
                    }

                    if (End.Length > 0)
                    {
                        Instance.Max = Int32.Parse(End);
                    }
                }

                return Instance;
            }

            public override string ToString()
            {
                if (this.HasMin == false && this.HasMax == false)
                    return "";

                string StringRep = "";
                if (this.HasMin)
                    StringRep += Min.ToString();
                StringRep += StringTable.GetCode(205758);
                if (this.HasMax)
                    StringRep += Max.ToString();

                return StringRep;
            }
        };
        #endregion

        #region public object Clone() {
        /// <summary>
        /// The new entry starts from the constructor defaults and then takes every field from this
        /// one. Its isComplexType cache starts fresh and is recomputed on first read.
        /// </summary>
        public Object Clone()
        {
            FilterEntry Instance = new FilterEntry();
            Instance.FunctionName = this.FunctionName;
            Instance.TextColor = this.TextColor;
            Instance.ModuleName = this.ModuleName;
            Instance.ThreadName = this.ThreadName;
            Instance.IsIncluded = this.IsIncluded;
            Instance.IsSelected = this.IsSelected;
            Instance.ProcessName = this.ProcessName;
            Instance.BackgroundColor = this.BackgroundColor;
            Instance.Enabled = this.Enabled;
            Instance.Category = this.Category;
            Instance.Index = this.Index;
            Instance.ProcessId = this.ProcessId;
            // The four range objects are assigned by reference, so changing a bound on the copy
            // also changes it on the original.
            Instance.Dates = this.Dates;
            Instance.Durations = this.Durations;
            Instance.Lengths = this.Lengths;
            Instance.Counts = this.Counts;
            return Instance;
        }
        #endregion
    }
}
