/*
 * Holds the settings for one traced process: target name and start command, buffer and memory
 * sizes, thread model, trace type, include and exclude filter lists, start and stop trigger
 * conditions, debug level and transfer settings. Callers fill it through plain get/set properties.
 * Setting CPUFrequency turns the three delay values, each in its chosen time unit, into tick
 * counts through GetSeconds, so the delays and their units have to be set before the frequency.
 * Identic compares two instances and names the first field that differs. Clone builds an
 * independent copy with fresh filter lists, and ConfigToText renders a readable summary with
 * delays shown in seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Pelreza.SpeedTrace.TraceAgent.Configuration
{
	/// <summary>
	/// Marked for runtime serialization, so every private field below is part of the serialized
	/// form, including both ArrayLists and their entries.
	/// </summary>
	[Serializable] 
	public class ConfigProcess
	{
        /// <summary>
        /// Identic compares enum fields by their ToString text, and ConfigToText prints member
        /// names. Renaming a member therefore changes both the comparison and the output.
        /// </summary>
        public enum EnumDebugMode
        {
            Off,
            Error,
            Info,
            Debug
            , Normal
        };
        public enum EnumTermination
        {
            Manual,
            BufferFull,
        };
        public enum EnumActivation
        {
            Manual,
            ProcessStart,
            Immediate, onCommand, Inactive,
        };

        public enum EnumMemoryUnits
        {
            kB,
            MB
        };

        public enum EnumRelAbs
        {
            Absolute,
            Relative,
        };
        public enum EnumFilterMode
        {
            Off,
            Include,
            Exclude
        };

        public enum EnumThreadModel
        {
            Single,
            Multi,
            HighConcurrency
        };

        public enum EnumTimeUnits
        {
            msec,
            sec,
            min
            , mysec
            , Milliseconds, Seconds, Minutes, Hours
        };

        public enum EnumTraceType
        {
            Trace,
            TraceBack,
            Profile
            , Limited, Unlimited
        };
       
        public enum EnumStopMode
        {
            Once,
            Cyclic,
        };
        public enum EnumTraceTransferSpeed
        {
            Fast,
            Slow
        };
		/// <summary>
		/// Every field keeps the initial value given in its declaration below; Clone starts from
		/// this state before copying.
		/// </summary>
		public ConfigProcess()
		{
		}
        /// <summary>
        /// Compared as a string, ordinally, both by the first check in Identic and again in its
        /// reflection loop.
        /// </summary>
        private string m_ProcessName = "";
        /// <summary>
        /// Decides whether ConfigToText prints the process name; Identic and Clone handle it like
        /// any other bool.
        /// </summary>
        private bool m_CareForProcessName = false;
        private bool m_StartCommandEnabled = false;
        /// <summary>
        /// Of the start-command settings, only m_Arguments appears in ConfigToText; all of them are
        /// compared and copied by reflection.
        /// </summary>
        private string m_RemoteCall = "";
        private string m_Arguments = "";
        private bool m_AutoRun = true;
        private uint m_BufferLen = 60000;
        /// <summary>
        /// 100 * 1024 * 1024 = 104,857,600, well inside the uint range.
        /// </summary>
        private uint m_GlobalMemorySize = 100 * 1024 * 1024;
        private EnumMemoryUnits m_MemoryUnits = EnumMemoryUnits.kB;
        private EnumThreadModel m_ThreadModel = EnumThreadModel.Multi;
        private bool m_TriggerStartEnabled = false;
        private EnumActivation m_TriggerStartActivation = EnumActivation.ProcessStart;
        private string m_TriggerStartParentMethod = "";
        private bool m_TriggerStartParentMethodEnabled = false;
        /// <summary>
        /// Delay as entered, read in m_TriggerStartStartDelayUnit; its tick value below is
        /// recomputed only when CPUFrequency is set.
        /// </summary>
        private double m_TriggerStartStartDelay = 0;
        /// <summary>
        /// Seconds of the start delay times m_CPUFrequency, e.g. 2 sec at 3,000,000 per second
        /// gives 6,000,000.
        /// </summary>
        private long m_TriggerStartStartDelayTicks = 0;
        private EnumTimeUnits m_TriggerStartStartDelayUnit = EnumTimeUnits.sec;
        private EnumRelAbs m_TriggerStartStartDelayRelAbs = EnumRelAbs.Relative;
        private string m_TriggerStartMethodCall = "";
        private int m_TriggerStartCountMethodCalls = 1;
        /// <summary>
        /// TimeSpan(days, hours, minutes, seconds, milliseconds), so 500 ms; copied by hand in
        /// Clone because its reflection branch skips TimeSpan.
        /// </summary>
        private TimeSpan m_TriggerStartTime = new TimeSpan(0, 0, 0, 0, 500);
        /// <summary>
        /// Post delay, converted to m_TriggerStartDelayPostTicks in the same way as the start
        /// delay.
        /// </summary>
        private double m_TriggerStartDelayPost = 0;
        private long m_TriggerStartDelayPostTicks = 0;
        private EnumTimeUnits m_TriggerStartDelayPostUnit = EnumTimeUnits.sec;
        private bool m_TriggerStartCombined = false;
        private bool m_TriggerStopEnabled = false;
        private double m_TriggerStopStopDelay = 0;
        private EnumTimeUnits m_TriggerStopStopDelayUnit = EnumTimeUnits.sec;
        private bool m_RecordingStopDelayEnabled = false;
        /// <summary>
        /// Derived from m_TriggerStopStopDelay and its unit in the CPUFrequency setter, whether or
        /// not m_RecordingStopDelayEnabled is set.
        /// </summary>
        private long m_TriggerStopStopDelayTicks = 0;
        private EnumRelAbs m_TriggerStopStopDelayRelAbs = EnumRelAbs.Relative;
        private EnumTermination m_TriggerStopActivation = EnumTermination.BufferFull;
        private string m_TriggerStopParentMethod = "";
        private bool m_TriggerStopParentMethodEnabled = false;
        private string m_TriggerStopMethodReturn = "";
        /// <summary>
        /// Exposed through the TriggerStopCountMethodCalls property and printed under that name by
        /// ConfigToText.
        /// </summary>
        private int m_TriggerStopCountReturns = 1;
        /// <summary>
        /// Unlike the delays, the min and max durations have no tick counterpart; they are
        /// converted to seconds only for ConfigToText.
        /// </summary>
        private double m_TriggerStopMinDuration = 0;
        private EnumTimeUnits m_TriggerStopMinDurationUnit = EnumTimeUnits.sec;
        private double m_TriggerStopMaxDuration = 0;
        private EnumTimeUnits m_TriggerStopMaxDurationUnit = EnumTimeUnits.sec;
        private TimeSpan m_TriggerStopTime = new TimeSpan(0, 0, 0, 0, 500);
        private EnumStopMode m_TriggerStopMode = EnumStopMode.Once;
        private bool m_TriggerStopCombined = false;
        /// <summary>
        /// Not printed by ConfigToText; Clone copies it by hand and Identic compares it in the
        /// reflection loop through the IsEnum test.
        /// </summary>
        private EnumFilterMode m_FilterMode = EnumFilterMode.Off;
        private EnumTraceType m_TraceType = EnumTraceType.Trace;
        private bool m_FilterIncludeListEnabled = false;
        /// <summary>
        /// Identic, Clone and ConfigToText read the entries as strings, so any other element type
        /// throws InvalidCastException there.
        /// </summary>
        private ArrayList m_FilterIncludeList = new ArrayList();
        private bool m_FilterExcludeListEnabled = false;
        private ArrayList m_FilterExcludeList = new ArrayList();
        private bool m_FilterExcludeDotNetRunTime = false;
        private EnumDebugMode m_DebugMode = EnumDebugMode.Error;
        private EnumTraceTransferSpeed m_TraceTransferSpeed = EnumTraceTransferSpeed.Fast;
        /// <summary>
        /// Neither the transfer speed nor the block size appears in ConfigToText; both are still
        /// compared and copied.
        /// </summary>
        private uint m_TransferBlockSize = 200;
        /// <summary>
        /// Stays 0 until set, which keeps all three tick fields at 0.
        /// </summary>
        private long m_CPUFrequency = 0;
        /// <summary>
        /// Appended verbatim at the end of ConfigToText's output.
        /// </summary>
        private string m_ExtraLines = "";

        public string ProcessName
        {
            get { return m_ProcessName; }
            set { m_ProcessName = value; }
        }
        public bool CareForProcessName
        {
            get { return m_CareForProcessName; }
            set { m_CareForProcessName = value; }
        }
        public bool FilterIncludeListEnabled
        {
            get { return m_FilterIncludeListEnabled; }
            set { m_FilterIncludeListEnabled = value; }
        }
        /// <summary>
        /// Returns the live list, not a copy, so caller edits show in this object. Setting null
        /// makes Identic skip the list and makes Clone and ConfigToText throw when they enumerate
        /// it.
        /// </summary>
        public ArrayList FilterIncludeList
        {
            get { return m_FilterIncludeList; }
            set { m_FilterIncludeList = value; }
        }
        public bool FilterExcludeListEnabled
        {
            get { return m_FilterExcludeListEnabled; }
            set { m_FilterExcludeListEnabled = value; }
        }
        public ArrayList FilterExcludeList
        {
            get { return m_FilterExcludeList; }
            set { m_FilterExcludeList = value; }
        }
        public bool FilterExcludeDotNetRunTime
        {
            get { return m_FilterExcludeDotNetRunTime; }
            set { m_FilterExcludeDotNetRunTime = value; }
        }
        public EnumTraceType TraceType
        {
            get { return m_TraceType; }
            set { m_TraceType = value; }
        }
        public uint BufferLen
        {
            get { return m_BufferLen; }
            set { m_BufferLen = value; }
        }
        public uint GlobalMemorySize
        {
            get { return m_GlobalMemorySize; }
            set { m_GlobalMemorySize = value; }
        }

        public EnumThreadModel ThreadModel
        {
            get { return m_ThreadModel; }
            set { m_ThreadModel = value; }
        }
        public bool TriggerStartEnabled
        {
            get { return m_TriggerStartEnabled; }
            set { m_TriggerStartEnabled = value; }
        }
        public EnumActivation TriggerStartActivation
        {
            get { return m_TriggerStartActivation; }
            set { m_TriggerStartActivation = value; }
        }

        public string TriggerStopParentMethod
        {
            get { return m_TriggerStopParentMethod; }
            set { m_TriggerStopParentMethod = value; }
        }
        public bool TriggerStopParentMethodEnabled
        {
            get { return m_TriggerStopParentMethodEnabled; }
            set { m_TriggerStopParentMethodEnabled = value; }
        }
    
        /// <summary>
        /// Changing the delay or its unit after CPUFrequency has been set leaves the tick value
        /// stale until CPUFrequency is set again.
        /// </summary>
        public double TriggerStartStartDelay
        {
            get { return m_TriggerStartStartDelay; }
            set { m_TriggerStartStartDelay = value; }
        }
        /// <summary>
        /// A value written here directly is replaced the next time CPUFrequency is set.
        /// </summary>
        public long TriggerStartStartDelayTicks
        {
            get { return m_TriggerStartStartDelayTicks; }
            set { m_TriggerStartStartDelayTicks = value; }
        }
        public EnumTimeUnits TriggerStartStartDelayUnit
        {
            get { return m_TriggerStartStartDelayUnit; }
            set { m_TriggerStartStartDelayUnit = value; }
        }
        public EnumRelAbs TriggerStartStartDelayRelAbs
        {
            get { return m_TriggerStartStartDelayRelAbs; }
            set { m_TriggerStartStartDelayRelAbs = value; }
        }
        public string TriggerStartMethodCall
        {
            get { return m_TriggerStartMethodCall; }
            set { m_TriggerStartMethodCall = value; }
        }
        public string TriggerStartParentMethod
        {
            get { return m_TriggerStartParentMethod; }
            set { m_TriggerStartParentMethod = value; }
        }
        public bool TriggerStartParentMethodEnabled
        {
            get { return m_TriggerStartParentMethodEnabled; }
            set { m_TriggerStartParentMethodEnabled = value; }
        }
        public int TriggerStartCountMethodCalls
        {
            get { return m_TriggerStartCountMethodCalls; }
            set { m_TriggerStartCountMethodCalls = value; }
        }
        public TimeSpan TriggerStartTime
        {
            get { return m_TriggerStartTime; }
            set { m_TriggerStartTime = value; }
        }
        public bool TriggerStartCombined
        {
            get { return m_TriggerStartCombined; }
            set { m_TriggerStartCombined = value; }
        }
        public double TriggerStartDelayPost
        {
            get { return m_TriggerStartDelayPost; }
            set { m_TriggerStartDelayPost = value; }
        }
        public EnumTimeUnits TriggerStartDelayPostUnit
        {
            get { return m_TriggerStartDelayPostUnit; }
            set { m_TriggerStartDelayPostUnit = value; }
        }
        public long TriggerStartDelayPostTicks
        {
            get { return m_TriggerStartDelayPostTicks; }
            set { m_TriggerStartDelayPostTicks = value; }
        }
        public bool TriggerStopEnabled
        {
            get { return m_TriggerStopEnabled; }
            set { m_TriggerStopEnabled = value; }
        }
        public bool RecordingStopDelayEnabled
        {
            get { return m_RecordingStopDelayEnabled; }
            set { m_RecordingStopDelayEnabled = value; }
        }
        public double TriggerStopStopDelay
        {
            get { return m_TriggerStopStopDelay; }
            set { m_TriggerStopStopDelay = value; }
        }
        public EnumTimeUnits TriggerStopStopDelayUnit
        {
            get { return m_TriggerStopStopDelayUnit; }
            set { m_TriggerStopStopDelayUnit = value; }
        }
        public long TriggerStopStopDelayTicks
        {
            get { return m_TriggerStopStopDelayTicks; }
            set { m_TriggerStopStopDelayTicks = value; }
        }
        public EnumRelAbs TriggerStopStopDelayRelAbs
        {
            get { return m_TriggerStopStopDelayRelAbs; }
            set { m_TriggerStopStopDelayRelAbs = value; }
        }
        public EnumTermination TriggerStopActivation
        {
            get { return m_TriggerStopActivation; }
            set { m_TriggerStopActivation = value; }
        }
        public string TriggerStopMethodReturn
        {
            get { return m_TriggerStopMethodReturn; }
            set { m_TriggerStopMethodReturn = value; }
        }
        /// <summary>
        /// Backed by m_TriggerStopCountReturns.
        /// </summary>
        public int TriggerStopCountMethodCalls
        {
            get { return m_TriggerStopCountReturns; }
            set { m_TriggerStopCountReturns = value; }
        }
        public double TriggerStopMinDuration
        {
            get { return m_TriggerStopMinDuration; }
            set { m_TriggerStopMinDuration = value; }
        }
        public EnumTimeUnits TriggerStopMinDurationUnit
        {
            get { return m_TriggerStopMinDurationUnit; }
            set { m_TriggerStopMinDurationUnit = value; }
        }
        public double TriggerStopMaxDuration
        {
            get { return m_TriggerStopMaxDuration; }
            set { m_TriggerStopMaxDuration = value; }
        }
        public EnumTimeUnits TriggerStopMaxDurationUnit
        {
            get { return m_TriggerStopMaxDurationUnit; }
            set { m_TriggerStopMaxDurationUnit = value; }
        }
        public TimeSpan TriggerStopTime
        {
            get { return m_TriggerStopTime; }
            set { m_TriggerStopTime = value; }
        }
        public bool TriggerStopCombined
        {
            get { return m_TriggerStopCombined; }
            set { m_TriggerStopCombined = value; }
        }
        public EnumStopMode TriggerStopMode
        {
            get { return m_TriggerStopMode; }
            set { m_TriggerStopMode = value; }
        }
        public EnumDebugMode DebugMode
        {
            get { return m_DebugMode; }
            set { m_DebugMode = value; }
        }
        public EnumTraceTransferSpeed TraceTransferSpeed
        {
            get { return m_TraceTransferSpeed; }
            set { m_TraceTransferSpeed = value; }
        }
        public uint TransferBlockSize
        {
            get { return m_TransferBlockSize; }
            set { m_TransferBlockSize = value; }
        }
        public EnumMemoryUnits MemoryUnits
        {
            get { return m_MemoryUnits; }
            set { m_MemoryUnits = value; }
        }

        public string ExtraLines
        {
            get { return m_ExtraLines; }
            set { m_ExtraLines = value; }

        }
        public bool StartCommandEnabled
        {
            get { return m_StartCommandEnabled; }
            set { m_StartCommandEnabled = value; }
        }
        public string RemoteCall
        {
            get { return m_RemoteCall; }
            set { m_RemoteCall = value; }
        }
        public string Arguments
        {
            get { return m_Arguments; }
            set { m_Arguments = value; }
        }
        public bool AutoRun
        {
            get { return m_AutoRun; }
            set { m_AutoRun = value; }
        }

        /// <summary>
        /// Stores the rate and recomputes the start delay, post delay and stop delay ticks as
        /// seconds × rate. The long cast truncates toward zero: 250 msec at 2,000,000 gives 0.25 ×
        /// 2,000,000 = 500,000 ticks, and 0.3 µs at 1,000,000 gives 0.3, truncated to 0.
        /// </summary>
        public long CPUFrequency
        {
            get { return m_CPUFrequency; }
            set
            {
                m_CPUFrequency = value;
                // m_CPUFrequency is assigned first because the three products read the field, not
                // the incoming value.
                m_TriggerStartStartDelayTicks = (long)(GetSeconds(m_TriggerStartStartDelay, m_TriggerStartStartDelayUnit) * m_CPUFrequency);
                m_TriggerStartDelayPostTicks = (long)(GetSeconds(m_TriggerStartDelayPost, m_TriggerStartDelayPostUnit) * m_CPUFrequency);
                m_TriggerStopStopDelayTicks = (long)(GetSeconds(m_TriggerStopStopDelay, m_TriggerStopStopDelayUnit) * m_CPUFrequency);
            }
        }
        /// <summary>
        /// Returns true only when cp matches this object. On the first difference it returns false
        /// and writes a name into whereNot; on success whereNot is left untouched. The process name
        /// and eight enum fields are checked first and report property-style names. The two filter
        /// lists come next, then every non-public instance field by reflection, where whereNot gets
        /// the raw field name, such as m_Arguments. A null cp throws NullReferenceException at the
        /// first access.
        /// </summary>
        public virtual bool Identic(ConfigProcess cp, ref string whereNot)
        {
            bool identic = true;

            if (m_ProcessName != cp.m_ProcessName)
            {
                whereNot = "ProcessName";
                return false;
            }
            if (m_DebugMode != cp.m_DebugMode)
            {
                whereNot = "DebugMode";
                return false;
            }
            if (m_ThreadModel != cp.m_ThreadModel)
            {
                whereNot = "ThreadModel";
                return false;
            }
            if (m_TraceType != cp.m_TraceType)
            {
                whereNot = "TraceType";
                return false;
            }
            if (m_TriggerStartActivation != cp.m_TriggerStartActivation)
            {
                whereNot = "TriggerStartActivation";
                return false;
            }
            if (m_TriggerStopActivation != cp.m_TriggerStopActivation)
            {
                whereNot = "TriggerStopActivation";
                return false;
            }
            if (m_TriggerStartStartDelayRelAbs != cp.m_TriggerStartStartDelayRelAbs)
            {
                whereNot = "TriggerStartStartDelayRelAbs";
                return false;
            }
            if (m_TriggerStopStopDelayRelAbs != cp.m_TriggerStopStopDelayRelAbs)
            {
                whereNot = "TriggerStopStopDelayRelAbs";
                return false;
            }
            if (m_TriggerStopMode != cp.m_TriggerStopMode)
            {
                whereNot = "TriggerStopMode";
                return false;
            }

            // If either list is null, the comparison of this list is skipped entirely. Otherwise a
            // length difference or any entry pair that differs ordinally fails: [a,b] against
            // [a,b,c] passes the loop and fails on the trailing MoveNext.
            if ((m_FilterIncludeList != null) && (cp.m_FilterIncludeList != null))
            {
                IEnumerator enum1 = m_FilterIncludeList.GetEnumerator();
                IEnumerator enum2 = cp.m_FilterIncludeList.GetEnumerator();
                // When this list runs out, any extra trailing entries in cp's list are reported
                // after the loop. Each entry is cast to string, so a non-string entry
                // throws InvalidCastException.
                while (enum1.MoveNext())
                {
                    if (enum2.MoveNext() == false)
                    {
                        whereNot = "FilterIncludeList";
                        return false;
                    }
                    string j0 = (string)enum1.Current;
                    string j1 = (string)enum2.Current;
                    if (j0 != j1)
                    {
                        whereNot = "FilterIncludeList";
                        return false;
                    }
                }
                if (enum2.MoveNext())
                {
                    whereNot = "FilterIncludeList";
                    return false;
                }
            }

            // Same element-by-element rule as the include list.
            if ((m_FilterExcludeList != null) && (cp.m_FilterExcludeList != null))
            {
                IEnumerator enum1 = m_FilterExcludeList.GetEnumerator();
                IEnumerator enum2 = cp.m_FilterExcludeList.GetEnumerator();
                while (enum1.MoveNext())
                {
                    if (enum2.MoveNext() == false)
                    {
                        whereNot = "FilterExcludeList";
                        return false;
                    }
                    string j0 = (string)enum1.Current;
                    string j1 = (string)enum2.Current;
                    if (j0 != j1)
                    {
                        whereNot = "FilterExcludeList";
                        return false;
                    }
                }
                if (enum2.MoveNext())
                {
                    whereNot = "FilterExcludeList";
                    return false;
                }
            }

            // Fields are paired by their position in the two arrays, and the loop runs over cp's
            // count, so the pairs line up when both objects share one runtime type.
            System.Reflection.FieldInfo[] infos0 = cp.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            System.Reflection.FieldInfo[] infos1 = this.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            int length = infos0.Length;
            for (int i = 0; i < length; i++)
            {
                // Strings are compared ordinally, so a null and an empty string count as
                // different.
                if (infos0[i].FieldType == typeof(string))
                {
                    string j0 = (string)infos0[i].GetValue(cp);
                    string j1 = (string)infos1[i].GetValue(this);
                    if (j0 != j1)
                    {
                        whereNot = infos1[i].Name;
                        identic = false;
                        break;
                    }
                    continue;
                }
                // Only int, uint, bool, double, long, TimeSpan and enum fields are compared here.
                // ArrayList fields fall through to the continue below; the filter lists are
                // compared above.
                if ((infos0[i].FieldType == typeof(int)) ||
                    (infos0[i].FieldType == typeof(uint)) ||
                    (infos0[i].FieldType == typeof(bool)) ||
                    (infos0[i].FieldType == typeof(double)) ||
                    (infos0[i].FieldType == typeof(bool)) ||
                    (infos0[i].FieldType == typeof(long)) ||
                    (infos0[i].FieldType == typeof(TimeSpan)) ||
                    infos0[i].FieldType.IsEnum ||
                    (infos0[i].FieldType == typeof(EnumTimeUnits)))
                {
                    // Value fields are boxed and compared by their ToString text, so enums compare
                    // by member name and doubles by their default formatting.
                    object j0 = infos0[i].GetValue(cp);
                    string jname0 = infos0[i].Name;
                    object j1 = infos1[i].GetValue(this);
                    string jname1 = infos1[i].Name;
                    if (j0.ToString() != j1.ToString())
                    {
                        whereNot = infos1[i].Name;
                        identic = false;
                        break;
                    }
                    continue;
                }
                continue;
            }

            // Still true here only if no reflected field differed.
            return identic;
        }

        /// <summary>
        /// Builds a plain ConfigProcess from defaults and copies every field of this class into it.
        /// The filter lists become fresh ArrayLists with the same string entries, so later edits to
        /// one list do not reach the other. The enum and TimeSpan fields are then set by hand, and
        /// strings and simple value fields are copied by reflection. Tick values and m_CPUFrequency
        /// are copied as they stand, not recomputed.
        /// </summary>
        public virtual ConfigProcess Clone()
        {
            ConfigProcess clone = new ConfigProcess();

            // These are arrays, create new
            clone.m_FilterIncludeList = new ArrayList();
            // The foreach casts each entry to string, so a non-string entry throws
            // InvalidCastException and no clone is returned.
            foreach (string entry in this.m_FilterIncludeList)
            {
                clone.m_FilterIncludeList.Add(entry);
            }
            clone.m_FilterExcludeList = new ArrayList();
            foreach (string entry in this.m_FilterExcludeList)
            {
                int x = clone.m_FilterExcludeList.Add(entry);
            }

            // These members might also be protected or private, set them manually
            clone.m_FilterMode = this.m_FilterMode;
            // These assignments are needed because the reflection branch below copies only
            // EnumTimeUnits among enum types and no TimeSpan; without them those fields would keep
            // their defaults in the clone.
            clone.m_ProcessName = this.m_ProcessName;
            clone.m_ThreadModel = this.m_ThreadModel;
            clone.m_TraceType = this.m_TraceType;
            clone.m_TriggerStartActivation = this.m_TriggerStartActivation;
            clone.m_TriggerStartTime = m_TriggerStartTime;
            clone.m_TriggerStartStartDelayRelAbs = this.m_TriggerStartStartDelayRelAbs;
            clone.m_TriggerStopActivation = this.m_TriggerStopActivation;
            clone.m_TriggerStopStopDelayRelAbs = this.m_TriggerStopStopDelayRelAbs;
            clone.m_TriggerStopTime = this.m_TriggerStopTime;
            clone.m_TriggerStopMode = this.m_TriggerStopMode;
            clone.m_DebugMode = this.m_DebugMode;
            clone.m_TraceTransferSpeed = this.m_TraceTransferSpeed;
            clone.m_MemoryUnits = this.m_MemoryUnits;


            // Copy the non-public instance fields of simple types by reflection
            System.Reflection.FieldInfo[] infos0 = clone.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            System.Reflection.FieldInfo[] infos1 = this.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            int length = infos0.Length;

            // Fields are paired by index, as in Identic. Strings and the listed value types are
            // overwritten from this object; ArrayList, TimeSpan and the other enum fields keep
            // what was set above.
            for (int i = 0; i < length; i++)
            {
                // The string reference itself is copied; strings cannot change in place, so the
                // two objects cannot affect each other through it.
                if (infos0[i].FieldType == typeof(string))
                {
                    string j1 = (string)infos1[i].GetValue(this);
                    infos0[i].SetValue(clone, j1);
                }
                // long fields are in this list, so the tick values and m_CPUFrequency are copied
                // as they are.
                if ((infos0[i].FieldType == typeof(int)) ||
                    (infos0[i].FieldType == typeof(uint)) ||
                    (infos0[i].FieldType == typeof(bool)) ||
                    (infos0[i].FieldType == typeof(double)) ||
                    (infos0[i].FieldType == typeof(bool)) ||
                    (infos0[i].FieldType == typeof(long)) ||
                    (infos0[i].FieldType == typeof(EnumTimeUnits)))
                {
                    object j1 = infos1[i].GetValue(this);
                    infos0[i].SetValue(clone, j1);
                }
                continue;
            }
            return clone;
        }


        // ConfigToText:
        // This is not about being persistent, this is about giving overview.
        // Readable.
        public string ConfigToText()
        {
            // Builds one "Name=value" line per setting, with blank lines between groups. The
            // 10000-character capacity is only a starting size, and the builder grows past it.
            // Numbers use the current culture's default ToString formatting, so the decimal
            // separator can vary.
            StringBuilder sb = new StringBuilder(10000);

            sb.Append("CareForProcessName=");
            sb.Append(m_CareForProcessName); sb.Append(m_ProcessName); sb.Append(Environment.NewLine);
            sb.Append("ProcessName=");
            // The process name appears only when CareForProcessName is true; otherwise the line
            // ends right after the equals sign.
            if (m_CareForProcessName)
            { sb.Append(m_ProcessName); }
            sb.Append(Environment.NewLine);
            sb.Append("Arguments=");
            sb.Append(m_Arguments);
            sb.Append(Environment.NewLine);
            sb.Append("TraceType=");
            sb.Append(m_TraceType);
            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);
            sb.Append("AutoRun=");
            sb.Append(m_AutoRun.ToString());
            sb.Append(Environment.NewLine);
            long l = 0;
            sb.Append("BufferLen=");
            // BufferLen is widened to long before printing; the resulting text is the same as the
            // uint value's.
            l = m_BufferLen;
            sb.Append(l.ToString());
            sb.Append(Environment.NewLine);
            sb.Append("GlobalMemory=");
            sb.Append(m_GlobalMemorySize);
            sb.Append(Environment.NewLine);
            sb.Append("//MemoryUnits");
            sb.Append(m_FilterIncludeListEnabled);
            sb.Append(Environment.NewLine);
            // Writes one FilterIncludeList= line per entry and none for an empty list; a null list
            // throws here.
            foreach (string incl in m_FilterIncludeList)
            {
                sb.Append("FilterIncludeList=");
                sb.Append(incl);
                sb.Append(Environment.NewLine);
            }

            sb.Append("FilterExcludeList enabled=");
            sb.Append(m_FilterExcludeListEnabled);
            sb.Append(Environment.NewLine);
            foreach (string excl in m_FilterExcludeList)
            {
                sb.Append("FilterExcludeList=");
                sb.Append(excl);
                sb.Append(Environment.NewLine);
            }
            sb.Append("FilterExcludeDotNetRunTime=");
            sb.Append(m_FilterExcludeDotNetRunTime.ToString());
            sb.Append(Environment.NewLine);

            sb.Append("ThreadModel=");
            sb.Append(m_ThreadModel);
            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);
            sb.Append("TriggerStartEnabled=");
            sb.Append(m_TriggerStartEnabled); sb.Append(Environment.NewLine);
            sb.Append("TriggerStartActivation=");
            sb.Append(m_TriggerStartActivation); sb.Append(Environment.NewLine);
            sb.Append("TriggerStartStartDelay=");
            // Printed in seconds via GetSeconds, e.g. 1.5 min becomes 90; units without a
            // GetSeconds case print 0.
            sb.Append(GetSeconds(m_TriggerStartStartDelay, m_TriggerStartStartDelayUnit).ToString());
            sb.Append(Environment.NewLine);
            sb.Append("TriggerStartStartDelayTicks=");
            // Printed as stored, that is, as last computed by the CPUFrequency setter or written
            // directly through the property.
            sb.Append(m_TriggerStartStartDelayTicks.ToString());
            sb.Append(Environment.NewLine);
            sb.Append("TriggerStartMethodCall=");
            // The start method name is shown only when the start trigger is enabled, and the
            // parent method only when its own flag is set.
            if (m_TriggerStartEnabled)
            {
                sb.Append(m_TriggerStartMethodCall);
            }
            sb.Append(Environment.NewLine);
            sb.Append("TriggerStartParentMethod=");
            if (m_TriggerStartParentMethodEnabled)
                sb.Append(m_TriggerStartParentMethod);
            sb.Append(Environment.NewLine);
            sb.Append("TriggerStartMethodCountCalls=");
            sb.Append(m_TriggerStartCountMethodCalls);
            sb.Append(Environment.NewLine);
            sb.Append("TriggerStartDelayPost=");
            sb.Append(GetSeconds(m_TriggerStartDelayPost, m_TriggerStartDelayPostUnit).ToString());
            sb.Append(Environment.NewLine);
            sb.Append("TriggerStartDelayPostTicks=");
            sb.Append(m_TriggerStartDelayPostTicks.ToString());
            sb.Append(Environment.NewLine);

            sb.Append(Environment.NewLine);
            sb.Append("TriggerStopEnabled="); sb.Append(this.m_TriggerStopEnabled.ToString()); sb.Append(Environment.NewLine);
            sb.Append("TriggerStopActivation="); sb.Append(m_TriggerStopActivation.ToString()); sb.Append(Environment.NewLine);
            sb.Append("TriggerStopStopDelay=");
            // The stop delay prints in seconds only when RecordingStopDelayEnabled is set and
            // otherwise as the literal 0. The tick line below shows the stored value either way.
            if (m_RecordingStopDelayEnabled)
            {
                sb.Append(GetSeconds(m_TriggerStopStopDelay, m_TriggerStopStopDelayUnit).ToString());
            }
            else
            {
                sb.Append("0");
            }
            sb.Append(Environment.NewLine);
            sb.Append("TriggerStopStopDelayTicks="); sb.Append(m_TriggerStopStopDelayTicks.ToString()); sb.Append(Environment.NewLine);
            // Unlike the other string fields, these two are appended through ToString, so a null
            // value set through the property throws NullReferenceException here.
            sb.Append("TriggerStopParentMethod=");
            if (m_TriggerStopParentMethodEnabled)
                sb.Append(m_TriggerStopParentMethod.ToString());
            sb.Append(Environment.NewLine);
            // The method-return name is printed under the label TriggerStopMethodCall.
            sb.Append("TriggerStopMethodCall=");
            sb.Append(m_TriggerStopMethodReturn.ToString());
            sb.Append(Environment.NewLine);
            sb.Append("TriggerStopCountMethodCalls=");
            sb.Append(m_TriggerStopCountReturns.ToString());
            sb.Append(Environment.NewLine);
            sb.Append("TriggerStopMinDuration=");
            // Min and max durations go through the same GetSeconds conversion, so 500 msec prints
            // as 0.5.
            sb.Append(GetSeconds(m_TriggerStopMinDuration, m_TriggerStopMinDurationUnit).ToString());
            sb.Append(Environment.NewLine);
            sb.Append("TriggerStopMaxDuration=");
            sb.Append(GetSeconds(m_TriggerStopMaxDuration, m_TriggerStopMaxDurationUnit).ToString());
            sb.Append(Environment.NewLine);
            sb.Append("TriggerStopMode=");
            sb.Append(m_TriggerStopMode.ToString());
            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);

            sb.Append("DebugMode=");
            sb.Append(m_DebugMode.ToString());
            sb.Append(Environment.NewLine);
            // ExtraLines goes in unchanged and may itself span several lines.
            sb.Append(m_ExtraLines);
            sb.Append(Environment.NewLine);

            return sb.ToString();
        }
        /// <summary>
        /// Converts a value in unit u to seconds: msec divides by 1000, mysec by 1e6, min
        /// multiplies by 60, and sec passes through unchanged. For example, 250 msec gives 0.25 and
        /// 2 min gives 120.
        /// </summary>
        public double GetSeconds(double displayTime, EnumTimeUnits u)
        {
            switch (u)
            {
                case EnumTimeUnits.msec:
                    return displayTime / 1000;
                case EnumTimeUnits.sec:
                    return displayTime;
                case EnumTimeUnits.min:
                    return displayTime * 60;
                case EnumTimeUnits.mysec:
                    return displayTime / 1e6;
                // Milliseconds, Seconds, Minutes, Hours and any undefined value land here. A delay
                // in those units therefore yields 0 ticks and prints as 0.
                default:
                    return 0;
            }
        }
    }
}
