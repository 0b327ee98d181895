/*
 * Holds one filter's criteria for picking functions out of a trace: a function pattern, arguments,
 * result, module, thread, include or exclude flags, display colours and four range bounds. Each
 * nested range class parses text of the form "min;max", where either side may be empty, into
 * numeric or date bounds. A sentinel value in a bound means that side is open. The range's
 * ToString writes the same "min;max" form back. Time ranges are scaled by a view unit, or read
 * from a unit suffix when that unit is zero.
 */
using System;
namespace Pelreza.SpeedTrace.TraceProcessing
{
	public class FilterEntry : IFilterEntry
	{
		/// <summary>
		/// Colours are kept as HTML colour strings made by ColorTranslator, with black text on a
		/// transparent background by default.
		/// </summary>
		public FilterEntry()
		{
			ColorDisplay = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Black);
			BackgroundColorDisplay = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Transparent);
		}
		#region IFilterEntry Members
		public bool myExpandAncestors = false;

		public bool ExpandAncestors 
		{
			get{ return myExpandAncestors; }
			set{ myExpandAncestors = value; }
		}
		#endregion

		#region Data definitions
		/// <summary>
		/// Tri-state cache for IsComplexType: -1 means not yet computed, 1 means true and 0 means
		/// false. It is filled on first read and never reset, so a later change to FunctionPattern
		/// is not reflected.
		/// </summary>
		private int mIsComplexType = -1;
		public bool IsComplexType
		{
			get
			{
				if( mIsComplexType >= 0 ) return mIsComplexType == 1;
				// The pattern counts as complex when it contains the two-character sequence "?$"
				// anywhere.
				mIsComplexType = FunctionPattern.IndexOf("?$") >= 0 ? 1 : 0;
				return mIsComplexType == 1;
			}
		}

		public int Priority;
		public ProfileFilterEntry.FunctionType IsPublicFunction;
		public bool Excluded; 
		public bool Included;
		/// <summary>
		/// An entry takes part in filtering only when it is marked as included or excluded; with
		/// both flags false it is inactive.
		/// </summary>
		public bool IsActive { get{ return Included || Excluded; } }

		public string ColorDisplay = "";
		public string BackgroundColorDisplay = "";
		/// <summary>
		/// Function pattern, describes one or multiple functions
		/// </summary>
		public string FunctionPattern = "";
		public string FunctionArguments = "";
		public string FunctionResult = "";
		public string ModulePath = "";

		public int Thread = -1;

		public RangeAbsoluteTime AbsoluteTime = new RangeAbsoluteTime();
		public RangeTotalTime TotalTime = new RangeTotalTime();
		public RangeTotalTime CPUTime = new RangeTotalTime();
		public RangeCallNumber CallNumber = new RangeCallNumber();

		/// <summary>
		/// Parses a time value with a unit suffix (ns, μs, ms, s) into seconds.
		/// </summary>
		public static double ParseAutoUnitString(string v)
		{
			// A value with no recognised suffix keeps factor 1, so a plain number is taken as
			// seconds.
			double factor = 1;
			// The suffix is taken from the end after trimming trailing spaces, so "5 ms " and
			// "5ms" parse the same.
			v = v.TrimEnd();
			// The order matters. "ns", "μs" and "ms" all end in "s", so they must be tested before
			// the bare "s" branch, or "5ms" would be read as seconds with "m" left in the number.
			if( v.EndsWith("ns") )
			{
				v = v.Replace("ns", "").TrimEnd();
				factor = (double)10e-10;
			}
			else if(v.EndsWith("μs"))
			{
				v = v.Replace("μs", "").TrimEnd();
				factor = (double)10e-7;
			}
			else if(v.EndsWith("ms"))
			{
				v = v.Replace("ms", "").TrimEnd();
				factor = (double)10e-4;
			}
			else if(v.EndsWith("s"))
			{
				v = v.Replace("s", "").TrimEnd();
				factor = 10e-1;
			}
			// Example: "250 ms" leaves "250" with factor 10e-4, which is 0.001, giving 0.25
			// seconds. Text with no suffix keeps factor 1, and a non-numeric remainder makes
			// double.Parse throw.
			return double.Parse(v)*factor;
		}
		/// <summary>
		/// Bounds on wall-clock time. DateTime.MinValue and DateTime.MaxValue act as the open-bound
		/// sentinels.
		/// </summary>
		public class RangeAbsoluteTime
		{
			public DateTime Minimum = System.DateTime.MinValue;
			public DateTime Maximum = System.DateTime.MaxValue;

			public RangeAbsoluteTime(){}

			public bool HasMinimum{ get{ return Minimum != System.DateTime.MinValue; } }
			public bool HasMaximum{ get{ return Maximum != System.DateTime.MaxValue; } }

			/// <summary>
			/// Corrects the minimum and maximum date to show relative to the 
			/// trace's start time and end time
			/// </summary>
			public static RangeAbsoluteTime Parse(string v, DateTime startTime, DateTime endTime)
			{
				// Blank input yields an unbounded range. Otherwise the text must split on ';' into
				// exactly two parts, or an ArgumentException is thrown.
				RangeAbsoluteTime ret = null;
				if( v.Trim() == "" || v.Trim() == "" )
				{
					ret = new RangeAbsoluteTime();
				}
				else
				{
					string[] strs = v.Trim().Split(';');
					if( strs.Length != 2 )
					{
						throw new System.ArgumentException("Invalid RangeProfileFilterEntryTotalTime data format.");
					}
					ret = new RangeAbsoluteTime();
					string min = strs[0].Trim();
					string max = strs[1].Trim();
					if( min.Length > 0 )
					{
						ret.Minimum = DateTime.Parse(min);
						// DateTime.Parse gives a time-only string today's date. When that happens
						// and the trace started on another day, the time of day is moved onto the
						// trace's start date. Example: "10:15:00;" becomes 10:15 on the start
						// date, and Maximum stays open.
						if( ret.Minimum.Date != startTime.Date && ret.Minimum.Date == DateTime.Today )
						{
							ret.Minimum = new DateTime(startTime.Year, startTime.Month, startTime.Day,
								ret.Minimum.Hour, ret.Minimum.Minute, ret.Minimum.Second, ret.Minimum.Millisecond);
						}
					}
					if( max.Length > 0 )
					{
						ret.Maximum = DateTime.Parse(max);
						if( ret.Maximum.Date != endTime.Date && ret.Maximum.Date == DateTime.Today )
						{
							ret.Maximum = new DateTime(endTime.Year, endTime.Month, endTime.Day,
								ret.Maximum.Hour, ret.Maximum.Minute, ret.Maximum.Second, ret.Maximum.Millisecond);
						}
					}
				}
				return ret;
			}
			/// <summary>
			/// Writes "min;max" with an open side left empty, so Parse can read it back. It returns
			/// an empty string when both sides are open.
			/// </summary>
			public override string ToString()
			{
				if( !HasMinimum && !HasMaximum ) return "";
				string ret = "";
				if( HasMinimum )
				{
					ret += Minimum.ToString("");
				}
				ret += ";";
				if( HasMaximum )
				{
					ret += Maximum.ToString("");
				}
				return ret;
			}
		}
		/// <summary>
		/// Every field is copied, but the four range objects are class instances assigned by
		/// reference. The clone and the original therefore share them, and changing a bound on one
		/// shows on the other.
		/// </summary>
		public object Clone()
		{
			FilterEntry clone = new FilterEntry();
			clone.AbsoluteTime = this.AbsoluteTime;
			clone.BackgroundColorDisplay = this.BackgroundColorDisplay;
			clone.CallNumber = this.CallNumber;
			clone.ColorDisplay = this.ColorDisplay;
			clone.Excluded = this.Excluded;
			clone.ExpandAncestors = this.ExpandAncestors;
			clone.FunctionArguments = this.FunctionArguments;
			clone.FunctionPattern = this.FunctionPattern;
			clone.FunctionResult = this.FunctionResult;
			clone.Included = this.Included;
			clone.IsPublicFunction = this.IsPublicFunction;
			clone.ModulePath = this.ModulePath;
			clone.Priority = this.Priority;
			clone.Thread = this.Thread;
			clone.TotalTime = this.TotalTime;
			clone.CPUTime = this.CPUTime;
			return clone;
		}

		#endregion Data definitions

		#region Range Property definitions
		/// <summary>
		/// Numeric bounds where -1 marks an open side. Parse multiplies each given bound by
		/// viewUnit before storing it.
		/// </summary>
		public class RangeOwnDivTotal
		{
			public RangeOwnDivTotal(){}

			public double Minimum = -1;
			public double Maximum = -1;

			public bool HasMinimum{ get{ return Minimum != -1; } }
			public bool HasMaximum{ get{ return Maximum != -1; } }

			/// <summary>
			/// Parses a rangeowndivtotal string
			/// </summary>
			public static RangeOwnDivTotal Parse(string v, double viewUnit)
			{
				RangeOwnDivTotal ret = null;
				if( v.Trim() == "" || v.Trim() == "" )
				{
					ret = new RangeOwnDivTotal();
				}
				else
				{
					ret = new RangeOwnDivTotal();
					string[] strs = v.Trim().Split(';');
					if( strs.Length != 2 )
					{
						throw new System.ArgumentException("Invalid RangeProfileFilterEntryTotalTime data format.");					
					}
					string min = strs[0].Trim();
					string max = strs[1].Trim();
					// An empty side keeps -1. For example, ";3" with viewUnit 2 gives no minimum
					// and a maximum of 6.
					if( min.Length > 0 )
					{
						ret.Minimum = double.Parse(min) * viewUnit;
					}
					if( max.Length > 0 )
					{
						ret.Maximum = double.Parse(max) * viewUnit;
					}
				}
				return ret;
			}
			public override string ToString()
			{
				if( !HasMinimum && !HasMaximum ) return "";
				string ret = "";
				if( HasMinimum )
				{
					ret += Minimum.ToString();
				}
				ret += ";";
				if( HasMaximum )
				{
					ret += Maximum.ToString();
				}
				return ret;
			}
		}
		/// <summary>
		/// Bounds on a call count, with -1 marking an open side.
		/// </summary>
		public class RangeCallNumber
		{
			public RangeCallNumber(){}

			public long Minimum = -1;
			public long Maximum = -1;

			public bool HasMinimum{ get{ return Minimum != -1; } }
			public bool HasMaximum{ get{ return Maximum != -1; } }

			public static RangeCallNumber Parse(string v)
			{
				RangeCallNumber ret = null;
				if( v.Trim() == "" || v.Trim() == "" )
				{
					ret = new RangeCallNumber();
				}
				else
				{
					ret = new RangeCallNumber();
					string[] strs = v.Trim().Split(';');
					if( strs.Length != 2 )
					{
						throw new System.ArgumentException("Invalid RangeProfileFilterEntryTotalTime data format.");					
					}
					string min = strs[0].Trim();
					string max = strs[1].Trim();
					if( min.Length > 0 )
					{
						// The values are read with int.Parse, so text outside the int range throws
						// even though the fields are long.
						ret.Minimum = int.Parse(min);
					}
					if( max.Length > 0 )
					{
						ret.Maximum = int.Parse(max);
					}
				}
				return ret;
			}
			/// <summary>
			/// Produces the same "min;max" text that Parse accepts. It returns an empty string when
			/// neither side is set.
			/// </summary>
			public override string ToString()
			{
				if( !HasMinimum && !HasMaximum ) return "";
				string ret = "";
				if( HasMinimum )
				{
					ret += Minimum.ToString();
				}
				ret += ";";
				if( HasMaximum )
				{
					ret += Maximum.ToString();
				}
				return ret;
			}
		}
		/// <summary>
		/// range pattern definition of total time and cpu time.
		/// </summary>
		public class RangeTotalTime
		{
			public RangeTotalTime(){}
			/// <summary>
			/// minimum. If no minimum limit, set to -1.
			/// </summary>
			public double Minimum = -1;
			/// <summary>
			/// max. If no max limit, set to -1.
			/// </summary>
			public double Maximum = -1;

			public bool HasMinimum{ get{ return Minimum != -1; } }
			public bool HasMaximum{ get{ return Maximum != -1; } }

			/// <summary>
			/// Parses a minimum;maximum time range in the given view unit,
			/// or in auto unit if the view unit is zero
			/// </summary>
			public static RangeTotalTime Parse(string v, double viewUnit)
			{
				// Stored bounds are in seconds. A nonzero viewUnit gives seconds per entered unit,
				// and a zero viewUnit lets each side carry its own suffix through
				// ParseAutoUnitString.
				RangeTotalTime ret = null;
				if( v.Trim() == "" || v.Trim() == "" )
				{
					ret = new RangeTotalTime();
				}
				else
				{
					ret = new RangeTotalTime();
					string[] strs = v.Trim().Split(';');
					if( strs.Length != 2 )
					{
						throw new System.ArgumentException("Invalid RangeProfileFilterEntryTotalTime data format.");					
					}
					string min = strs[0].Trim();
					string max = strs[1].Trim();
					if( min.Length > 0 )
					{
						// Example: with viewUnit 0.001, "250" is stored as 0.25 seconds. With
						// viewUnit 0, "250 ms" gives the same 0.25.
						if( viewUnit != 0 ) ret.Minimum = double.Parse(min) * viewUnit;
						else ret.Minimum = ParseAutoUnitString(min);
					}
					if( max.Length > 0 )
					{
						if( viewUnit != 0 ) ret.Maximum = double.Parse(max) * viewUnit;
						else ret.Maximum = ParseAutoUnitString(max);
					}
				}
				return ret;
			}
			public override string ToString()
			{
				return ToString(1);
			}
			/// <summary>
			/// This is the inverse of Parse for the same viewUnit. The no-argument overload passes
			/// 1, so its output is in seconds.
			/// </summary>
			public string ToString(double viewUnit)
			{
				if( !HasMinimum && !HasMaximum ) return "";
				string ret = "";
				if( HasMinimum )
				{
					ret += GetTimeSpanValueBySeconds(Minimum, viewUnit);
				}
				ret += ";";
				if( HasMaximum )
				{
					ret += GetTimeSpanValueBySeconds(Maximum, viewUnit);
				}
				return ret;
			}
			/// <summary>
			/// Returns the seconds value in the given target unit. If the target unit is zero, returns in auto unit
			/// </summary>
			public static string GetTimeSpanValueBySeconds(double seconds, double targetUnit)
			{
				double unitBySecond = targetUnit;
				if( unitBySecond == 0 ) 
				{
					// Zero selects the automatic unit. The seconds are scaled to counts of 1e-10 s
					// and truncated to long before being handed over with that count per second.
					return TraceData.GetTimeSpanString((long)(seconds*1e10), 10000000000L);
				}
				else
				{
					// The value is divided by the unit and shown with three decimals. For example,
					// 0.25 seconds with unit 0.001 gives "250.000".
					return ((double)(seconds / unitBySecond)).ToString("F3");
				}
			}
		}
		#endregion Data definitions
	}
}
