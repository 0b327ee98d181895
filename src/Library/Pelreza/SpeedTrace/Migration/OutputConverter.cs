/*
 * Loads a trace output XML file of any recognized schema version and returns it in the current
 * TraceOutputV1_3 model. LoadOutput gets the file's schema version from VersionInfo and
 * deserializes with the XmlSerializer type for that version. For the V1_1, V1_2 and V1_3 schemas
 * it then passes the result to the matching ConvertFrom overload, which starts from
 * CreateDefaultOutput and copies fields across one by one. When the first parse throws, each
 * branch parses a rewritten copy produced by ConvertToANSI instead. CompareProductVersions decides
 * whether version-dependent overhead data is carried over.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace Pelreza.SpeedTrace.Migration
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class OutputConverter
    {
        /// <summary>
        /// Empty public constructor; all conversion work is done by static members.
        /// </summary>
        public OutputConverter()
        {
        }

        /// <summary>
        /// Holds the V1_3 schema version string, the model that LoadOutput's results are expressed
        /// in.
        /// </summary>
        public static string LatestVersion = VersionInfo.SchemaVersionOutput_V1_3;

        /// <summary>
        /// Chooses a branch by exact string equality of the file's schema version, tested in the
        /// order V1_1, V1_2, V1_3, then the latest output version; an unmatched version ends in
        /// NotImplementedException. Each branch makes up to two parse attempts: first the file
        /// itself, then the copy written by ConvertToANSI.
        /// </summary>
        public static TraceOutput LoadOutput(string fileName)
        {
            VersionInfo vi = new VersionInfo(fileName);

            if (vi.SchemaVersion == VersionInfo.SchemaVersionOutput_V1_1)
            {
                TraceOutputV1_1.TraceOutput tempOutput = null;
                // The serializer is built for the V1_1 generated type, so the document has to
                // match that schema's element layout.
                XmlSerializer serializer = new XmlSerializer(typeof(TraceOutputV1_1.TraceOutput));
                try
                {
                    StreamReader reader = new StreamReader(fileName, System.Text.Encoding.Default);
                    // Deserialize reads BaseStream, the raw bytes, so the XML declaration and any
                    // byte order mark decide the text encoding, not the Encoding.Default given to
                    // the reader.
                    tempOutput = (TraceOutputV1_1.TraceOutput)serializer.Deserialize(reader.BaseStream);
                    reader.Close();
                }
                catch
                {
                    // Any exception from the first attempt, including a missing or locked file,
                    // leads to this retry. The rewritten copy is left on disk beside the original
                    // as the file name plus ".converted".
                    try
                    {
                        string anotherFileName = ConvertToANSI(fileName);
                        StreamReader reader = new StreamReader(anotherFileName, System.Text.Encoding.Default);
                        tempOutput = (TraceOutputV1_1.TraceOutput)serializer.Deserialize(reader.BaseStream);
                        reader.Close();
                    }
                    catch (Exception exception)
                    {
                        // The error is shown to the user and rethrown to the caller.
                        DialogResult dr = MessageBox.Show(exception.Message);
                        // A bare throw passes the original exception and stack trace to the caller
                        // once the message box is closed.
                        throw;
                    }                    
                }
                // Reached only after one of the two attempts succeeded; the V1_1 object is rebuilt
                // as a current-version TraceOutput.
                return ConvertFrom(tempOutput);
            }
            if (vi.SchemaVersion == VersionInfo.SchemaVersionOutput_V1_2)
            {
                TraceOutputV1_2.TraceOutput tempOutput = null;
                // Same two-attempt pattern as the V1_1 branch, using the V1_2 generated type.
                XmlSerializer serializer = new XmlSerializer(typeof(TraceOutputV1_2.TraceOutput));
                try
                {
                    StreamReader reader = new StreamReader(fileName, System.Text.Encoding.Default);
                    tempOutput = (TraceOutputV1_2.TraceOutput)serializer.Deserialize(reader.BaseStream);
                    reader.Close();
                }
                catch
                {
                    try
                    {
                        string anotherFileName = ConvertToANSI(fileName);
                        StreamReader reader = new StreamReader(anotherFileName, System.Text.Encoding.Default);
                        tempOutput = (TraceOutputV1_2.TraceOutput)serializer.Deserialize(reader.BaseStream);
                        reader.Close();
                    }
                    catch (Exception exception)
                    {
                        // Same handling as the V1_1 branch: a message box, then the error
                        // rethrown to the caller.
                        DialogResult dr = MessageBox.Show(exception.Message);
                        throw;
                    }
                }
                // The V1_2 object is rebuilt by the V1_2 overload of ConvertFrom.
                return ConvertFrom(tempOutput);
            }
            if (vi.SchemaVersion == VersionInfo.SchemaVersionOutput_V1_3)
            {
                TraceOutput output = null;
                // Here the serializer's type is the current TraceOutput itself, so no schema
                // mapping is needed, yet the result still passes through ConvertFrom below.
                XmlSerializer serializer = new XmlSerializer(typeof(TraceOutputV1_3.TraceOutput));
                try
                {
                    StreamReader reader = new StreamReader(fileName, System.Text.Encoding.Default);
                    output = (TraceOutput)serializer.Deserialize(reader.BaseStream);
                    reader.Close();
                }
                catch
                {
                    try
                    {
                        string anotherFileName = ConvertToANSI(fileName);
                        StreamReader reader = new StreamReader(anotherFileName, System.Text.Encoding.Default);
                        output = (TraceOutput)serializer.Deserialize(reader.BaseStream);
                        reader.Close();
                    }
                    catch (Exception exception)
                    {
                        // Unlike the older branches, a V1_3 failure is logged to the trace
                        // listeners instead of being shown, and rethrown to the caller.
                        System.Diagnostics.Trace.WriteLine(exception.Message);
                        throw exception;
                    }
                }
                // ConvertFrom builds a new object whose SchemaVersion comes from
                // CreateDefaultOutput while ProductVersion keeps the file's value.
                return ConvertFrom(output);
            }
            // This branch returns the deserialized object as it is, without ConvertFrom, so
            // CreateDefaultOutput's version stamp is not applied.
            if (vi.SchemaVersion == VersionInfo.LatestVersionOfOutput)
            {
                TraceOutput output = null;
                XmlSerializer serializer = new XmlSerializer(typeof(TraceOutputV1_3.TraceOutput));
                try
                {
                    StreamReader reader = new StreamReader(fileName, System.Text.Encoding.Default);
                    output = (TraceOutput)serializer.Deserialize(reader.BaseStream);
                    reader.Close();
                }
                catch
                {
                    try
                    {
                        string anotherFileName = ConvertToANSI(fileName);
                        StreamReader reader = new StreamReader(anotherFileName, System.Text.Encoding.Default);
                        output = (TraceOutput)serializer.Deserialize(reader.BaseStream);
                        reader.Close();
                    }
                    catch (XmlException exption)
                    {
                        MessageBox.Show(exption.Message);
                    }
                }
                return output;
            }
            // Any version string not matched above, including an empty or absent one, ends here.
            throw new NotImplementedException("Cannot convert (unkwon version).");
        }

        /// <summary>
        /// Writes a copy of the file whose XML declaration names ansi instead of utf-8, and returns
        /// the copy's path; for example "run.xml" gives "run.xml.converted". Both reading and
        /// writing use Encoding.Default.
        /// </summary>
        private static string ConvertToANSI(string file)
        {
            StreamReader srReader = new StreamReader(file, System.Text.Encoding.Default);
            string content = srReader.ReadToEnd();

           

            // String.Replace is ordinal and case-sensitive, so only the exact lowercase,
            // double-quoted form is rewritten; encoding='utf-8' or "UTF-8" pass through unchanged.
            content = content.Replace(@"encoding=""utf-8""", @"encoding=""ansi""");


            srReader.Close();

            string outfile = file +".converted"; 

            // Opened with append set to false, so a .converted file left by an earlier load is
            // overwritten.
            StreamWriter swWriter = new StreamWriter(outfile, false, System.Text.Encoding.Default);
            swWriter.Write(content);
            swWriter.Close();

            return outfile;
        }

        /// <summary>
        /// Returns negative, zero or positive in the manner of CompareTo. Each string is split at "
        /// Beta "; the part before is parsed as System.Version and the part after as a beta number.
        /// Example: "1.2.0 Beta 3" against "1.2.0" gives equal versions, then 3 against
        /// int.MaxValue, so a negative result.
        /// </summary>
        private static int CompareProductVersions(string left, string right)
        {
            try
            {
                string[] l = left.Split(new string[] { " Beta " }, StringSplitOptions.None);
                string[] r = right.Split(new string[] { " Beta " }, StringSplitOptions.None);
                // System.Version needs two to four numeric parts, so "1" or "1.0 RC" throws and
                // drops to the text fallback below.
                int result = new Version(l[0]).CompareTo(new Version(r[0]));
                if (result != 0)
                {
                    return result;
                }
                // A release ranks above any beta of the same version.
                int lBeta = l.Length > 1 ? int.Parse(l[1]) : int.MaxValue;
                // A beta suffix that is not an integer also throws here and takes the text
                // fallback.
                int rBeta = r.Length > 1 ? int.Parse(r[1]) : int.MaxValue;
                return lBeta.CompareTo(rBeta);
            }
            catch (Exception)
            {
                // Any failure, including a null argument, falls back to culture-sensitive text
                // comparison, in which null sorts before any string; a missing ProductVersion
                // therefore compares below "1.0.0 Beta 2".
                return string.Compare(left, right);
            }
        }

        /// <summary>
        /// Creates an output of the latest version
        /// </summary>
        public static TraceOutput CreateDefaultOutput()
        {
            // SchemaVersion is the latest output version and ProductVersion the running product's;
            // the ConvertFrom overloads start from this object and then overwrite ProductVersion
            // with the file's value.
            TraceOutput result = new TraceOutput();
            result.SchemaVersion = VersionInfo.LatestVersionOfOutput;
            string productVersion = VersionInfo.GetProductVersion();
            result.ProductVersion = productVersion;
            return result;
        }

        /// <summary>
        /// Copies a V1_1 output into a new current-version object field by field. Fields V1_1
        /// lacks, such as PID, threads and empty methods, keep a new TraceOutput's defaults.
        /// SynchroTime.Ticks, SynchroTime.Time, TraceItems, ProfilerOverhead, Methods and Project
        /// are read without null checks, so the file must contain them.
        /// </summary>
        private static TraceOutput ConvertFrom(TraceOutputV1_1.TraceOutput oldOutput)
        {
            TraceOutput output = CreateDefaultOutput();
            output.ProductVersion = oldOutput.ProductVersion;
            output.GUID = oldOutput.GUID;
            output.Infos = oldOutput.Infos;

            output.SynchroTime = new TraceOutputSynchroTime();
            // Frequency is always created; when the old file has none, its value keeps the type's
            // default.
            output.SynchroTime.Frequency = new TraceOutputSynchroTimeFrequency();
            if (oldOutput.SynchroTime.Frequency != null)
            {
                output.SynchroTime.Frequency.value = oldOutput.SynchroTime.Frequency.value;
            }
            output.SynchroTime.Ticks = new TraceOutputSynchroTimeTicks();
            output.SynchroTime.Ticks.count = oldOutput.SynchroTime.Ticks.count;
            output.SynchroTime.Time = new TraceOutputSynchroTimeTime();
            output.SynchroTime.Time.value = oldOutput.SynchroTime.Time.value;

            output.TraceItems = new TraceOutputTraceItems();
            output.TraceItems.ClockSpeed = oldOutput.TraceItems.ClockSpeed;
            output.TraceItems.LastTraceIndex = oldOutput.TraceItems.LastTraceIndex;
            // Each Specified flag is copied with its value; XmlSerializer uses these flags to
            // decide whether the optional value is written.
            output.TraceItems.LastTraceIndexSpecified = oldOutput.TraceItems.LastTraceIndexSpecified;
            output.TraceItems.StartHighTime = oldOutput.TraceItems.StartHighTime;
            output.TraceItems.StartThreadID = oldOutput.TraceItems.StartThreadID;
            output.TraceItems.TraceEndIndex = oldOutput.TraceItems.TraceEndIndex;
            output.TraceItems.TraceEndIndexSpecified = oldOutput.TraceItems.TraceEndIndexSpecified;
            output.ProfilerOverhead = new TraceOutputProfilerOverhead();
            output.ProfilerOverhead.TimeWithChildren = oldOutput.ProfilerOverhead.TimeWithChildren;
            output.ProfilerOverhead.TimeWithoutChildren = oldOutput.ProfilerOverhead.TimeWithoutChildren;

            // V1_1 methods carry only ID and Name; LengthOfDataTrace, NumberOfCalls and ILSize of
            // the new entries keep their defaults.
            output.Methods = new TraceOutputMethod[oldOutput.Methods.Length];
            for (int i = 0; i < output.Methods.Length; i++)
            {
                output.Methods[i] = new TraceOutputMethod();
                output.Methods[i].ID = oldOutput.Methods[i].ID;
                output.Methods[i].Name = oldOutput.Methods[i].Name;
            }

            // The project goes through ProjectConverter's V1_1 overload, and the old project's
            // GUID is also stored as GenerationProjectGUID.
            output.Project = ProjectConverter.ConvertFrom(oldOutput.Project);
            output.GenerationProjectGUID = oldOutput.Project.GUID;

            return output;
        }

        /// <summary>
        /// Same mapping as the V1_1 overload, taking the V1_2 generated types; no fields beyond
        /// those copied for V1_1 are carried over.
        /// </summary>
        private static TraceOutput ConvertFrom(TraceOutputV1_2.TraceOutput oldOutput)
        {
            TraceOutput output = CreateDefaultOutput();
            output.ProductVersion = oldOutput.ProductVersion;
            output.GUID = oldOutput.GUID;
            output.Infos = oldOutput.Infos;

            output.SynchroTime = new TraceOutputSynchroTime();
            output.SynchroTime.Frequency = new TraceOutputSynchroTimeFrequency();
            if (oldOutput.SynchroTime.Frequency != null)
            {
                output.SynchroTime.Frequency.value = oldOutput.SynchroTime.Frequency.value;
            }
            output.SynchroTime.Ticks = new TraceOutputSynchroTimeTicks();
            output.SynchroTime.Ticks.count = oldOutput.SynchroTime.Ticks.count;
            output.SynchroTime.Time = new TraceOutputSynchroTimeTime();
            output.SynchroTime.Time.value = oldOutput.SynchroTime.Time.value;

            output.TraceItems = new TraceOutputTraceItems();
            output.TraceItems.ClockSpeed = oldOutput.TraceItems.ClockSpeed;
            output.TraceItems.LastTraceIndex = oldOutput.TraceItems.LastTraceIndex;
            output.TraceItems.LastTraceIndexSpecified = oldOutput.TraceItems.LastTraceIndexSpecified;
            output.TraceItems.StartHighTime = oldOutput.TraceItems.StartHighTime;
            output.TraceItems.StartThreadID = oldOutput.TraceItems.StartThreadID;
            output.TraceItems.TraceEndIndex = oldOutput.TraceItems.TraceEndIndex;
            output.TraceItems.TraceEndIndexSpecified = oldOutput.TraceItems.TraceEndIndexSpecified;

            output.ProfilerOverhead = new TraceOutputProfilerOverhead();
            output.ProfilerOverhead.TimeWithChildren = oldOutput.ProfilerOverhead.TimeWithChildren;
            output.ProfilerOverhead.TimeWithoutChildren = oldOutput.ProfilerOverhead.TimeWithoutChildren;

            output.Methods = new TraceOutputMethod[oldOutput.Methods.Length];
            for (int i = 0; i < output.Methods.Length; i++)
            {
                output.Methods[i] = new TraceOutputMethod();
                output.Methods[i].ID = oldOutput.Methods[i].ID;
                output.Methods[i].Name = oldOutput.Methods[i].Name;
            }

            // Resolves to the ProjectConverter overload for the V1_2 project type.
            output.Project = ProjectConverter.ConvertFrom(oldOutput.Project);
            output.GenerationProjectGUID = oldOutput.Project.GUID;

            return output;
        }

        /// <summary>
        /// Rebuilds a V1_3 output as a fresh object, including the fields the older schemas lack.
        /// Methods, threads and empty methods are null-checked here, so a file without them still
        /// loads, with those arrays left null.
        /// </summary>
        private static TraceOutput ConvertFrom(TraceOutputV1_3.TraceOutput oldOutput)
        {
            TraceOutput output = CreateDefaultOutput();
            output.ProductVersion = oldOutput.ProductVersion;
            output.GUID = oldOutput.GUID;
            output.Infos = oldOutput.Infos;

            output.SynchroTime = new TraceOutputSynchroTime();
            output.SynchroTime.Frequency = new TraceOutputSynchroTimeFrequency();
            if (oldOutput.SynchroTime.Frequency != null)
            {
                output.SynchroTime.Frequency.value = oldOutput.SynchroTime.Frequency.value;
            }
            output.SynchroTime.Ticks = new TraceOutputSynchroTimeTicks();
            output.SynchroTime.Ticks.count = oldOutput.SynchroTime.Ticks.count;
            output.SynchroTime.Time = new TraceOutputSynchroTimeTime();
            output.SynchroTime.Time.value = oldOutput.SynchroTime.Time.value;

            output.TraceItems = new TraceOutputTraceItems();
            output.TraceItems.PID = oldOutput.TraceItems.PID;
            output.TraceItems.ClockSpeed = oldOutput.TraceItems.ClockSpeed;
            output.TraceItems.LastTraceIndex = oldOutput.TraceItems.LastTraceIndex;
            output.TraceItems.LastTraceIndexSpecified = oldOutput.TraceItems.LastTraceIndexSpecified;
            // Ring buffer positions are copied together with their Specified flags, so absent
            // positions stay absent when written.
            output.TraceItems.RingBufferEndPositionSpecified = oldOutput.TraceItems.RingBufferEndPositionSpecified;
            output.TraceItems.RingBufferEndPosition = oldOutput.TraceItems.RingBufferEndPosition;
            output.TraceItems.RingBufferStopPositionSpecified = oldOutput.TraceItems.RingBufferStopPositionSpecified;
            output.TraceItems.RingBufferStopPosition = oldOutput.TraceItems.RingBufferStopPosition;

            output.TraceItems.StartHighTime = oldOutput.TraceItems.StartHighTime;
            output.TraceItems.StartThreadID = oldOutput.TraceItems.StartThreadID;
            output.TraceItems.TraceEndIndex = oldOutput.TraceItems.TraceEndIndex;
            output.TraceItems.TraceEndIndexSpecified = oldOutput.TraceItems.TraceEndIndexSpecified;

            output.TraceItems.CurrentUserName = oldOutput.TraceItems.CurrentUserName;
            output.TraceItems.OperatingSystem = oldOutput.TraceItems.OperatingSystem;
            output.TraceItems.ProcessorCount = oldOutput.TraceItems.ProcessorCount;
            output.TraceItems.ProcessorCountSpecified = oldOutput.TraceItems.ProcessorCountSpecified;
            output.TraceItems.ProductVersionOfProcess = oldOutput.TraceItems.ProductVersionOfProcess;
            output.TraceItems.TargetProcessRunningAs = oldOutput.TraceItems.TargetProcessRunningAs;
            output.TraceItems.UserDomain = oldOutput.TraceItems.UserDomain;
            output.TraceItems.TraceStartTimeSpecified = oldOutput.TraceItems.TraceStartTimeSpecified;
            output.TraceItems.TraceStartTime = oldOutput.TraceItems.TraceStartTime;

            // RDP values are assigned only when present, so a missing one keeps the new
            // TraceItems' initial value.
            if (oldOutput.TraceItems.RDP_ClientIPAddress != null)
            {
                output.TraceItems.RDP_ClientIPAddress = oldOutput.TraceItems.RDP_ClientIPAddress;
            }
            if (oldOutput.TraceItems.RDP_UserName != null)
            {
                output.TraceItems.RDP_UserName = oldOutput.TraceItems.RDP_UserName;
            }

            output.ProfilerOverhead = new TraceOutputProfilerOverhead();
            output.ProfilerOverhead.TimeWithChildren = oldOutput.ProfilerOverhead.TimeWithChildren;
            output.ProfilerOverhead.TimeWithoutChildren = oldOutput.ProfilerOverhead.TimeWithoutChildren;
            // GetCPUTime and its flag move together only when the old flag is set; otherwise both
            // keep their defaults.
            if (oldOutput.ProfilerOverhead.GetCPUTimeSpecified)
            {
                output.ProfilerOverhead.GetCPUTime = oldOutput.ProfilerOverhead.GetCPUTime;
                output.ProfilerOverhead.GetCPUTimeSpecified = true;
            }
            // Compared as versions, so "1.0.0 Beta 10" and a release sort after "1.0.0 Beta 2"
            // and keep TimeBlackBoxed.
            if (CompareProductVersions(oldOutput.ProductVersion, "1.0.0 Beta 2") >= 0)
            {
                // The Specified flag is set to true rather than copied, so TimeBlackBoxed is
                // written out for every qualifying product version.
                output.ProfilerOverhead.TimeBlackBoxed = oldOutput.ProfilerOverhead.TimeBlackBoxed;
                output.ProfilerOverhead.TimeBlackBoxedSpecified = true;
            }


            if (oldOutput.Methods != null)
            {
                output.Methods = new TraceOutputMethod[oldOutput.Methods.Length];
                for (int i = 0; i < output.Methods.Length; i++)
                {
                    output.Methods[i] = new TraceOutputMethod();
                    output.Methods[i].ID = oldOutput.Methods[i].ID;
                    output.Methods[i].Name = oldOutput.Methods[i].Name;
                    // Unlike the older overloads, the per-method call count, trace data length and
                    // IL size are carried over.
                    output.Methods[i].LengthOfDataTrace = oldOutput.Methods[i].LengthOfDataTrace;
                    output.Methods[i].NumberOfCalls = oldOutput.Methods[i].NumberOfCalls;
                    output.Methods[i].ILSize = oldOutput.Methods[i].ILSize;
                    output.Methods[i].ILSizeSpecified = oldOutput.Methods[i].ILSizeSpecified;
                }
            }

            if (oldOutput.Threads != null)
            {
                output.Threads = new TraceOutputThread[oldOutput.Threads.Length];
                for (int i = 0; i < output.Threads.Length; i++)
                {
                    output.Threads[i] = new TraceOutputThread();
                    output.Threads[i].ID = oldOutput.Threads[i].ID;
                    output.Threads[i].Name = oldOutput.Threads[i].Name;
                    // A thread's StartTime is copied only when flagged, following the same pattern
                    // as GetCPUTime.
                    if (oldOutput.Threads[i].StartTimeSpecified)
                    {
                        output.Threads[i].StartTime = oldOutput.Threads[i].StartTime;
                        output.Threads[i].StartTimeSpecified = true;
                    }
                }
            }


            if (oldOutput.EmptyMethods != null)
            {
                // Empty methods use the separate generated type TraceOutputMethod1, filled with
                // the same six fields as the method entries above.
                output.EmptyMethods = new TraceOutputMethod1[oldOutput.EmptyMethods.Length];
                for (int i = 0; i < output.EmptyMethods.Length; i++)
                {
                    output.EmptyMethods[i] = new TraceOutputMethod1();
                    output.EmptyMethods[i].ID = oldOutput.EmptyMethods[i].ID;
                    output.EmptyMethods[i].Name = oldOutput.EmptyMethods[i].Name;
                    output.EmptyMethods[i].LengthOfDataTrace = oldOutput.EmptyMethods[i].LengthOfDataTrace;
                    output.EmptyMethods[i].NumberOfCalls = oldOutput.EmptyMethods[i].NumberOfCalls;
                    output.EmptyMethods[i].ILSize = oldOutput.EmptyMethods[i].ILSize;
                    output.EmptyMethods[i].ILSizeSpecified = oldOutput.EmptyMethods[i].ILSizeSpecified;


                }
            }

            // V1_3 projects go through ProjectConverter.ToCurrentVersion, not the ConvertFrom
            // overloads used for older outputs.
            output.Project = ProjectConverter.ToCurrentVersion(oldOutput.Project);
            output.GenerationProjectGUID = oldOutput.Project.GUID;
            // MergedOutputs is assigned directly, not rebuilt element by element.
            output.MergedOutputs = oldOutput.MergedOutputs;

            return output;
        }

    }
}
