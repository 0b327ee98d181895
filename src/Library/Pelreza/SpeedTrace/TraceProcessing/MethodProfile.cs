using System;
using System.IO;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// The measured values of a call tree node (its RawData): calls, total ("method") and own time with
    /// their minimum and maximum per call, suspension and CPU time, all in trace ticks.
    /// </summary>
    public partial class MethodProfile
    {
        public uint MethodId;
        public uint ThreadID;
        public uint Calls;
        public uint RecursiveCalls;
        public long OwnTime_Value;
        public long OwnTime_MinValue;
        public long OwnTime_MaxValue;
        public long MethodTime_Value;
        public long MethodTime_MinValue;
        public long MethodTime_MaxValue;
        public long SuspensionTime;
        public long EliminationTime;
        public long CPUTotalTime;
        public long CPUTime;
        /// <summary>
        /// The values of the same node in a reference trace, set when two traces are compared.
        /// </summary>
        public MethodProfileShort RawDataReference;

        private bool ownTimeSet;
        private bool methodTimeSet;

        /// <summary>
        /// Adds the own time of one call and keeps the per-call minimum and maximum.
        /// </summary>
        public void OwnTime_Set(long time)
        {
            OwnTime_Value += time;
            if (!ownTimeSet || time < OwnTime_MinValue)
                OwnTime_MinValue = time;
            if (!ownTimeSet || time > OwnTime_MaxValue)
                OwnTime_MaxValue = time;
            ownTimeSet = true;
        }

        /// <summary>
        /// Adds the total time of one call and keeps the per-call minimum and maximum.
        /// </summary>
        public void MethodTime_Set(long time)
        {
            MethodTime_Value += time;
            if (!methodTimeSet || time < MethodTime_MinValue)
                MethodTime_MinValue = time;
            if (!methodTimeSet || time > MethodTime_MaxValue)
                MethodTime_MaxValue = time;
            methodTimeSet = true;
        }

        /// <summary>
        /// Adds the values of another node of the same method; recursive calls add their count only,
        /// since their time is already in the outer call.
        /// </summary>
        public void Add(MethodProfile other, bool addTimes)
        {
            Calls += other.Calls;
            RecursiveCalls += other.RecursiveCalls;
            SuspensionTime += other.SuspensionTime;
            EliminationTime += other.EliminationTime;
            OwnTime_Value += other.OwnTime_Value;
            CPUTime += other.CPUTime;
            if (addTimes)
            {
                MethodTime_Value += other.MethodTime_Value;
                CPUTotalTime += other.CPUTotalTime;
            }
            if (other.ownTimeSet)
            {
                OwnTime_MinValue = ownTimeSet ? Math.Min(OwnTime_MinValue, other.OwnTime_MinValue) : other.OwnTime_MinValue;
                OwnTime_MaxValue = ownTimeSet ? Math.Max(OwnTime_MaxValue, other.OwnTime_MaxValue) : other.OwnTime_MaxValue;
                ownTimeSet = true;
            }
            if (other.methodTimeSet)
            {
                MethodTime_MinValue = methodTimeSet ? Math.Min(MethodTime_MinValue, other.MethodTime_MinValue) : other.MethodTime_MinValue;
                MethodTime_MaxValue = methodTimeSet ? Math.Max(MethodTime_MaxValue, other.MethodTime_MaxValue) : other.MethodTime_MaxValue;
                methodTimeSet = true;
            }
            if (other.RawDataReference != null)
            {
                if (RawDataReference == null)
                    RawDataReference = new MethodProfileShort();
                RawDataReference.Add(other.RawDataReference, addTimes);
            }
        }

        public MethodProfile Clone()
        {
            MethodProfile copy = (MethodProfile)MemberwiseClone();
            if (RawDataReference != null)
                copy.RawDataReference = RawDataReference.Clone();
            return copy;
        }

        /// <summary>
        /// The short form of these values, as a reference for another trace.
        /// </summary>
        public MethodProfileShort ToShort()
        {
            return new MethodProfileShort
            {
                Calls = Calls,
                MethodTime = MethodTime_Value,
                OwnTime = OwnTime_Value,
                CPUTotalTime = CPUTotalTime,
                CPUTime = CPUTime
            };
        }

        internal void Write(BinaryWriter writer, bool withCpuTimes)
        {
            writer.Write(MethodId);
            writer.Write(ThreadID);
            writer.Write(Calls);
            writer.Write(RecursiveCalls);
            writer.Write(OwnTime_Value);
            writer.Write(OwnTime_MinValue);
            writer.Write(OwnTime_MaxValue);
            writer.Write(MethodTime_Value);
            writer.Write(MethodTime_MinValue);
            writer.Write(MethodTime_MaxValue);
            writer.Write(SuspensionTime);
            writer.Write(EliminationTime);
            if (withCpuTimes)
            {
                writer.Write(CPUTotalTime);
                writer.Write(CPUTime);
            }
        }

        internal static MethodProfile Read(BinaryReader reader, bool withCpuTimes)
        {
            MethodProfile data = new MethodProfile
            {
                MethodId = reader.ReadUInt32(),
                ThreadID = reader.ReadUInt32(),
                Calls = reader.ReadUInt32(),
                RecursiveCalls = reader.ReadUInt32(),
                OwnTime_Value = reader.ReadInt64(),
                OwnTime_MinValue = reader.ReadInt64(),
                OwnTime_MaxValue = reader.ReadInt64(),
                MethodTime_Value = reader.ReadInt64(),
                MethodTime_MinValue = reader.ReadInt64(),
                MethodTime_MaxValue = reader.ReadInt64(),
                SuspensionTime = reader.ReadInt64(),
                EliminationTime = reader.ReadInt64()
            };
            if (withCpuTimes)
            {
                data.CPUTotalTime = reader.ReadInt64();
                data.CPUTime = reader.ReadInt64();
            }
            data.ownTimeSet = data.methodTimeSet = data.Calls > 0;
            return data;
        }
    }

    /// <summary>
    /// The values of a node in a reference trace, kept beside the node's own values when comparing.
    /// </summary>
    public class MethodProfileShort
    {
        public uint Calls;
        public long MethodTime;
        public long OwnTime;
        public long CPUTotalTime;
        public long CPUTime;

        public void Add(MethodProfileShort other, bool addTimes)
        {
            Calls += other.Calls;
            OwnTime += other.OwnTime;
            CPUTime += other.CPUTime;
            if (addTimes)
            {
                MethodTime += other.MethodTime;
                CPUTotalTime += other.CPUTotalTime;
            }
        }

        public MethodProfileShort Clone()
        {
            return (MethodProfileShort)MemberwiseClone();
        }
    }
}
