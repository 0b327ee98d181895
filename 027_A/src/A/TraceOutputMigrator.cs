/*
 * Loads a SpeedTrace trace-output XML file written under one of several schema namespaces and
 * returns it as the TraceOutput class imported here; it also creates new outputs of that class.
 * Load gets the namespace from SchemaVersionReader and deserializes into the matching v1.1, v1.2
 * or v1.3 class. If that first attempt fails, it retries once from a copy made by
 * CreatePatchedCopy with the encoding declaration rewritten. The Migrate overloads copy each
 * loaded object field by field into a fresh object from CreateTraceOutput and pass the project to
 * ProjectMigrator, but a file in the namespace tested last is returned as deserialized. TRACE is
 * defined so that the Trace.WriteLine call in this file is compiled in.
 */
#define TRACE

using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Text;
using Pelreza.SpeedTrace.Migration.FilterUpdate;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace A
{
[ComVisible(true)]
public class TraceOutputMigrator
{
    /// <summary>
    /// Load compares against this by exact string match. A matching file is read into the imported
    /// TraceOutput class and then copied through the same-typed Migrate overload rather than
    /// returned as is.
    /// </summary>
    public static string TraceOutputV1_3Namespace = "http://schemas.speedtrace.example/SpeedTraceTraceOutput/v1.3";

    /// <summary>
    /// Unknown namespaces throw NotImplementedException. When the retry also fails, v1.1 and v1.2
    /// files show the message in a message box and rethrow it, current files only show it, while
    /// v1.3 writes it to trace output and rethrows it to the caller.
    /// </summary>
    public static TraceOutput Load(string fileName)
    {
        // The branches compare SchemaNamespace by exact, case-sensitive string equality in order;
        // the first match wins and no later branch is tried.
        SchemaVersionReader schemaReader = new SchemaVersionReader(fileName);

        if (schemaReader.SchemaNamespace == "http://schemas.speedtrace.example/TraceOutput/v1.1")
        {
            Pelreza.SpeedTrace.Migration.TraceOutputV1_1.TraceOutput traceOutputV1_1 = null;
            XmlSerializer serializer =
                new XmlSerializer(typeof (Pelreza.SpeedTrace.Migration.TraceOutputV1_1.TraceOutput));

            try
            {
                // Encoding.Default is passed, but the serializer reads reader.BaseStream, so the
                // XML declaration and any byte order mark decide how the text is decoded.
                StreamReader reader = new StreamReader(fileName,
                                                       Encoding.Default);
                traceOutputV1_1 =
                    (Pelreza.SpeedTrace.Migration.TraceOutputV1_1.TraceOutput)
                    serializer.Deserialize(reader.BaseStream);
                reader.Close();
            }
            catch(Exception)
            {
                // Any exception from the first attempt leads here, including a missing file, which
                // then fails again inside CreatePatchedCopy. The retry reads the patched copy;
                // only the local fileName changes, so the caller's path is untouched.
                try
                {
                    fileName = CreatePatchedCopy(fileName);
                    StreamReader reader = new StreamReader(fileName,
                                                           Encoding.Default);
                    traceOutputV1_1 =
                        (Pelreza.SpeedTrace.Migration.TraceOutputV1_1.TraceOutput)
                        serializer.Deserialize(reader.BaseStream);
                    reader.Close();
                }
                catch (Exception e)
                {
					// The bare throw rethrows the retry's exception with its stack trace once the
					// user closes the box. The exception from the first attempt is discarded.
					MessageBox.Show(e.Message);
					throw;
                }
            }
            // Reached only after one of the two attempts has succeeded, because the inner catch
            // always rethrows.
            return Migrate(traceOutputV1_1);
        }
        else if (schemaReader.SchemaNamespace == "http://schemas.speedtrace.example/TraceOutput/v1.2")
        {
            Pelreza.SpeedTrace.Migration.TraceOutputV1_2.TraceOutput traceOutputV1_2 = null;
            XmlSerializer serializer =
                new XmlSerializer(typeof (Pelreza.SpeedTrace.Migration.TraceOutputV1_2.TraceOutput));

            try
            {
                StreamReader reader = new StreamReader(fileName,
                                                       Encoding.Default);
                traceOutputV1_2 =
                    (Pelreza.SpeedTrace.Migration.TraceOutputV1_2.TraceOutput)
                    serializer.Deserialize(reader.BaseStream);
                reader.Close();
            }
            catch (Exception)
            {
                try
                {
                    fileName = CreatePatchedCopy(fileName);
                    StreamReader reader = new StreamReader(fileName,
                                                           Encoding.Default);
                    traceOutputV1_2 =
                        (Pelreza.SpeedTrace.Migration.TraceOutputV1_2.TraceOutput)
                        serializer.Deserialize(reader.BaseStream);
                    reader.Close();
                }
                catch (Exception e)
                {
                    // The returned DialogResult is not used; as in the v1.1 branch, the retry's
                    // exception is rethrown once the box is closed.
                    DialogResult d = MessageBox.Show(e.Message);
                    throw;
                }
            }

            // The v1.2 overload copies the same set of fields as the v1.1 overload.
            return Migrate(traceOutputV1_2);
        }
        else if (schemaReader.SchemaNamespace == TraceOutputV1_3Namespace)//3rd release
        {
            TraceOutput traceOutputV1_3 = null;
            XmlSerializer serializer =
                new XmlSerializer(typeof (TraceOutput));
            try
            {
                StreamReader reader = new StreamReader(fileName,
                                                       Encoding.Default);
                traceOutputV1_3 =
                    (TraceOutput)serializer.Deserialize(reader.BaseStream);
                reader.Close();
            }
            catch(Exception)
            {
                try
                {
                    fileName = CreatePatchedCopy(fileName);
                    StreamReader reader = new StreamReader(fileName,
                                                           Encoding.Default);
                    traceOutputV1_3 =
                        (TraceOutput)serializer.Deserialize(reader.BaseStream);
                    reader.Close();
                }
                catch (Exception e)
                {
					// This branch writes a load failure to trace output before it reaches the caller.
					Trace.WriteLine(e.Message);
					// throw e rethrows the same exception object, but its stack trace restarts at
					// this line, unlike the bare throw in the v1.1 and v1.2 branches.
					throw e;
				}
            }

            // The source is already of the imported class, yet it is copied into a fresh object.
            // SchemaVersion therefore comes from CreateTraceOutput while the listed fields are
            // carried over, and any field the overload does not copy is dropped.
            return Migrate(traceOutputV1_3);
        }
        else if (schemaReader.SchemaNamespace == SchemaVersionReader.TraceOutputSchemaVersion)
        {
            TraceOutput traceOutput = null;
            XmlSerializer serializer =
                new XmlSerializer(typeof (TraceOutput));

            try
            {
                StreamReader reader = new StreamReader(fileName,
                                                       Encoding.Default);
                traceOutput =
                    (TraceOutput)serializer.Deserialize(reader.BaseStream);
                reader.Close();
            }
            catch (Exception)
            {
                try
                {
                    fileName = CreatePatchedCopy(fileName);
                    StreamReader reader = new StreamReader(fileName,
                                                           Encoding.Default);
                    traceOutput =
                        (TraceOutput)serializer.Deserialize(reader.BaseStream);
                    reader.Close();
                }
                catch (XmlException e)
                {
                    DialogResult d = MessageBox.Show(e.Message);
                }
            }

            // After a caught XmlException, traceOutput is still null, so null is returned.
            // Otherwise the object is returned as deserialized, with no Migrate pass.
            return traceOutput;
        }


        // Reached for any namespace that none of the four branches matched.
        throw new NotImplementedException(
            "Migration of TraceOutputFile TraceOutput from origin version \"{x} to target TraceOutput State version \"{x} is not implemented.");
    }


    /// <summary>
    /// The encoding declaration utf-8 is changed to ansi, as 035's OutputConverter does; the data
    /// is left as it is. The text is read with the system ANSI code page unless a byte order mark
    /// says otherwise, and written back in that code page.
    /// </summary>
    private static string CreatePatchedCopy(string fileName)
    {
        StreamReader reader = new StreamReader(fileName, Encoding.Default);
        string content = reader.ReadToEnd();
        // Only the exact lowercase text encoding="utf-8" in double quotes is replaced. A
        // declaration in single quotes or other casing passes through, and the copy then has the
        // same declaration as the original.
        content = content.Replace(@"encoding=""utf-8""", @"encoding=""ansi""");
        reader.Close();

        // The copy sits beside the original: trace.xml becomes trace.xml followed by this fixed
        // suffix. Nothing here deletes it, and every later patch of the same file reuses that
        // name.
        string patchedFileName = fileName + ".a71f19a35825e34fb0228a9d864ea64d8.xml";

        // append is false, so an earlier copy with the same name is overwritten.
        StreamWriter writer = new StreamWriter(patchedFileName, false, Encoding.Default);
        writer.Write(content);
        writer.Close();

        return patchedFileName;
    }

	/// <summary>
	/// Returns a TraceOutput whose SchemaVersion is the constant and whose ProductVersion is the
	/// running product's version. The Migrate overloads start from this object and then overwrite
	/// ProductVersion with the source's value.
	/// </summary>
	public static TraceOutput CreateTraceOutput()
	{
		TraceOutput traceOutput = new TraceOutput();
		traceOutput.SchemaVersion = SchemaVersionReader.TraceOutputSchemaVersion;
		string productVersion = SchemaVersionReader.GetProductVersion();

		traceOutput.ProductVersion = productVersion;
		return traceOutput;
	}

	//V1.1--
	private static TraceOutput Migrate(
		Pelreza.SpeedTrace.Migration.TraceOutputV1_1.TraceOutput source)
	{
		// Builds a new TraceOutput from a v1.1 object. source.SynchroTime with its Ticks and Time,
		// TraceItems, ProfilerOverhead, Methods and Project must be non-null or a
		// NullReferenceException follows, while a missing Frequency only leaves the new one with
		// its default value.
		TraceOutput target = CreateTraceOutput();

		target.ProductVersion = source.ProductVersion;
		target.GUID = source.GUID;
		target.Infos = source.Infos;

		target.SynchroTime = new TraceOutputSynchroTime();

		target.SynchroTime.Frequency = new TraceOutputSynchroTimeFrequency();
		if (source.SynchroTime.Frequency != null)
		{
			target.SynchroTime.Frequency.value =
				source.SynchroTime.Frequency.value;
		}

		target.SynchroTime.Ticks = new TraceOutputSynchroTimeTicks();
		target.SynchroTime.Ticks.count =
			source.SynchroTime.Ticks.count;

		target.SynchroTime.Time = new TraceOutputSynchroTimeTime();
		target.SynchroTime.Time.value = source.SynchroTime.Time.value;

		target.TraceItems = new TraceOutputTraceItems();
		target.TraceItems.ClockSpeed = source.TraceItems.ClockSpeed;
		// Each Specified flag is copied along with its value, because XmlSerializer writes an
		// optional element only when its Specified flag is true.
		target.TraceItems.LastTraceIndex = source.TraceItems.LastTraceIndex;
		target.TraceItems.LastTraceIndexSpecified =
			source.TraceItems.LastTraceIndexSpecified;
		target.TraceItems.StartHighTime = source.TraceItems.StartHighTime;
		target.TraceItems.StartThreadID = source.TraceItems.StartThreadID;
		target.TraceItems.TraceEndIndex = source.TraceItems.TraceEndIndex;
		target.TraceItems.TraceEndIndexSpecified =
			source.TraceItems.TraceEndIndexSpecified;

		target.ProfilerOverhead = new TraceOutputProfilerOverhead();
		target.ProfilerOverhead.TimeWithChildren =
			source.ProfilerOverhead.TimeWithChildren;
		target.ProfilerOverhead.TimeWithoutChildren =
			source.ProfilerOverhead.TimeWithoutChildren;

		// Only ID and Name are carried over for each method; any other fields of the target method
		// class keep their defaults.
		target.Methods = new TraceOutputMethod[source.Methods.Length];

		for (int i = 0; i < target.Methods.Length; i++)
		{
			target.Methods[i] = new TraceOutputMethod();
			target.Methods[i].ID = source.Methods[i].ID;
			target.Methods[i].Name = source.Methods[i].Name;
		}

		// ProjectMigrator converts the project, while GenerationProjectGUID is read from the
		// unconverted source project.
		target.Project = ProjectMigrator.Migrate(source.Project);
		target.GenerationProjectGUID = source.Project.GUID;

		return target;
	}

	private static TraceOutput Migrate(Pelreza.SpeedTrace.Migration.TraceOutputV1_2.TraceOutput
		source)
	{
		// Same fields and the same non-null requirements as the v1.1 overload; no PID, thread,
		// empty-method or merged-output data is copied.
		TraceOutput target = CreateTraceOutput();

		target.ProductVersion = source.ProductVersion;
		target.GUID = source.GUID;
		target.Infos = source.Infos;

		target.SynchroTime = new TraceOutputSynchroTime();
		target.SynchroTime.Frequency = new TraceOutputSynchroTimeFrequency();
		if (source.SynchroTime.Frequency != null)
		{
			target.SynchroTime.Frequency.value =
				source.SynchroTime.Frequency.value;
		}
		target.SynchroTime.Ticks = new TraceOutputSynchroTimeTicks();
		target.SynchroTime.Ticks.count =
			source.SynchroTime.Ticks.count;
		target.SynchroTime.Time = new TraceOutputSynchroTimeTime();
		target.SynchroTime.Time.value = source.SynchroTime.Time.value;

		target.TraceItems = new TraceOutputTraceItems();
		target.TraceItems.ClockSpeed = source.TraceItems.ClockSpeed;
		target.TraceItems.LastTraceIndex = source.TraceItems.LastTraceIndex;
		target.TraceItems.LastTraceIndexSpecified =
			source.TraceItems.LastTraceIndexSpecified;
		target.TraceItems.StartHighTime = source.TraceItems.StartHighTime;
		target.TraceItems.StartThreadID = source.TraceItems.StartThreadID;
		target.TraceItems.TraceEndIndex = source.TraceItems.TraceEndIndex;
		target.TraceItems.TraceEndIndexSpecified =
			source.TraceItems.TraceEndIndexSpecified;

		target.ProfilerOverhead = new TraceOutputProfilerOverhead();
		target.ProfilerOverhead.TimeWithChildren =
			source.ProfilerOverhead.TimeWithChildren;
		target.ProfilerOverhead.TimeWithoutChildren =
			source.ProfilerOverhead.TimeWithoutChildren;

		target.Methods = new TraceOutputMethod[source.Methods.Length];

		for (int i = 0; i < target.Methods.Length; i++)
		{
			target.Methods[i] = new TraceOutputMethod();
			target.Methods[i].ID = source.Methods[i].ID;
			target.Methods[i].Name = source.Methods[i].Name;
		}

		target.Project = ProjectMigrator.Migrate(source.Project);
		target.GenerationProjectGUID = source.Project.GUID;

		return target;
	}

	private static TraceOutput Migrate(
        TraceOutput source)
    {
        // Copies an object of the imported class into a fresh one. Unlike the older overloads, it
        // accepts null Methods, Threads and EmptyMethods and leaves those arrays null, but
        // SynchroTime with its Ticks and Time, TraceItems, ProfilerOverhead and Project must be
        // present.
        TraceOutput target = CreateTraceOutput();

        target.ProductVersion = source.ProductVersion;
        target.GUID = source.GUID;
        target.Infos = source.Infos;

        target.SynchroTime = new TraceOutputSynchroTime();
        target.SynchroTime.Frequency = new TraceOutputSynchroTimeFrequency();
        if (source.SynchroTime.Frequency != null)
        {
            target.SynchroTime.Frequency.value =
                source.SynchroTime.Frequency.value;
        }
        target.SynchroTime.Ticks = new TraceOutputSynchroTimeTicks();
        target.SynchroTime.Ticks.count =
            source.SynchroTime.Ticks.count;
        target.SynchroTime.Time = new TraceOutputSynchroTimeTime();
        target.SynchroTime.Time.value = source.SynchroTime.Time.value;


        target.TraceItems = new TraceOutputTraceItems();
        target.TraceItems.PID = source.TraceItems.PID;
        target.TraceItems.ClockSpeed = source.TraceItems.ClockSpeed;
        target.TraceItems.LastTraceIndex = source.TraceItems.LastTraceIndex;
        target.TraceItems.LastTraceIndexSpecified =
            source.TraceItems.LastTraceIndexSpecified;
        target.TraceItems.RingBufferEndPositionSpecified =
            source.TraceItems.RingBufferEndPositionSpecified;
        target.TraceItems.RingBufferEndPosition =
            source.TraceItems.RingBufferEndPosition;
        target.TraceItems.RingBufferStopPositionSpecified =
            source.TraceItems.RingBufferStopPositionSpecified;
        target.TraceItems.RingBufferStopPosition =
            source.TraceItems.RingBufferStopPosition;
        target.TraceItems.StartHighTime = source.TraceItems.StartHighTime;
        target.TraceItems.StartThreadID = source.TraceItems.StartThreadID;
        target.TraceItems.TraceEndIndex = source.TraceItems.TraceEndIndex;
        target.TraceItems.TraceEndIndexSpecified =
            source.TraceItems.TraceEndIndexSpecified;
        target.TraceItems.CurrentUserName = source.TraceItems.CurrentUserName;
        target.TraceItems.OperatingSystem = source.TraceItems.OperatingSystem;
        target.TraceItems.ProcessorCount = source.TraceItems.ProcessorCount;
        target.TraceItems.ProcessorCountSpecified =
            source.TraceItems.ProcessorCountSpecified;
        target.TraceItems.ProductVersionOfProcess =
            source.TraceItems.ProductVersionOfProcess;
        target.TraceItems.TargetProcessRunningAs =
            source.TraceItems.TargetProcessRunningAs;
        target.TraceItems.UserDomain = source.TraceItems.UserDomain;
        target.TraceItems.TraceStartTimeSpecified =
            source.TraceItems.TraceStartTimeSpecified;
        target.TraceItems.TraceStartTime = source.TraceItems.TraceStartTime;
        // The RDP fields are assigned only when non-null, so a null in the source leaves whatever
        // the fresh TraceItems object holds.
        if (source.TraceItems.RDP_ClientIPAddress != null)
        {
            target.TraceItems.RDP_ClientIPAddress =
                source.TraceItems.RDP_ClientIPAddress;
        }
        if (source.TraceItems.RDP_UserName != null)
        {
            target.TraceItems.RDP_UserName =
                source.TraceItems.RDP_UserName;
        }
        
        target.ProfilerOverhead = new TraceOutputProfilerOverhead();
        target.ProfilerOverhead.TimeWithChildren =
            source.ProfilerOverhead.TimeWithChildren;
        target.ProfilerOverhead.TimeWithoutChildren =
            source.ProfilerOverhead.TimeWithoutChildren;
        // GetCPUTime and its flag are copied only when the source flag is true; otherwise the
        // target flag keeps its default.
        if (source.ProfilerOverhead.GetCPUTimeSpecified)
        {
            target.ProfilerOverhead.GetCPUTime =
                source.ProfilerOverhead.GetCPUTime;
            target.ProfilerOverhead.GetCPUTimeSpecified = true;
        }

        // This is a culture-sensitive text comparison, not a numeric one. A source ProductVersion
        // of 1.2012.900.0 compares at or above the threshold because 9 sorts after 8 in the third
        // part. A null ProductVersion compares below any string, so TimeBlackBoxed is then not
        // copied.
        if (
            String.Compare(source.ProductVersion, "1.2012.829.2153") >= 0
            )
        {
            // When the version passes, TimeBlackBoxedSpecified is set true whatever the source's
            // own flag says.
            target.ProfilerOverhead.TimeBlackBoxed =
                source.ProfilerOverhead.TimeBlackBoxed;
            target.ProfilerOverhead.TimeBlackBoxedSpecified = true;
        }



        if (source.Methods != null)
        {
            target.Methods = new TraceOutputMethod[source.Methods.Length];

            for (int i = 0; i < target.Methods.Length; i++)
            {
                target.Methods[i] = new TraceOutputMethod();
                target.Methods[i].ID = source.Methods[i].ID;
                target.Methods[i].Name = source.Methods[i].Name;
                target.Methods[i].LengthOfDataTrace =
                    source.Methods[i].LengthOfDataTrace;
                target.Methods[i].NumberOfCalls =
                    source.Methods[i].NumberOfCalls;
                target.Methods[i].ILSize = source.Methods[i].ILSize;
                target.Methods[i].ILSizeSpecified =
                    source.Methods[i].ILSizeSpecified;
            }
        }
        if (source.Threads != null)
        {
            target.Threads =
                new TraceOutputThread[source.Threads.Length];
            for (int i = 0; i < target.Threads.Length; i++)
            {
                target.Threads[i] = new TraceOutputThread();
                target.Threads[i].ID = source.Threads[i].ID;
                target.Threads[i].Name = source.Threads[i].Name;
                if (source.Threads[i].StartTimeSpecified)
                {
                    target.Threads[i].StartTime =
                        source.Threads[i].StartTime;
                    target.Threads[i].StartTimeSpecified = true;
                }
            }
        }
        if (source.EmptyMethods != null)
        {
            // Empty methods use the separate TraceOutputMethod1 class but copy the same six fields
            // as the methods above.
            target.EmptyMethods =
                new TraceOutputMethod1[source.EmptyMethods.Length];
            for (int i = 0; i < target.EmptyMethods.Length; i++)
            {
                target.EmptyMethods[i] = new TraceOutputMethod1();
                target.EmptyMethods[i].ID =
                    source.EmptyMethods[i].ID;
                target.EmptyMethods[i].Name =
                    source.EmptyMethods[i].Name;
                target.EmptyMethods[i].LengthOfDataTrace =
                    source.EmptyMethods[i].LengthOfDataTrace;
                target.EmptyMethods[i].NumberOfCalls =
                    source.EmptyMethods[i].NumberOfCalls;
                target.EmptyMethods[i].ILSize =
                    source.EmptyMethods[i].ILSize;
                target.EmptyMethods[i].ILSizeSpecified =
                    source.EmptyMethods[i].ILSizeSpecified;
            }
        }
        target.Project = ProjectMigrator.Migrate(source.Project);
        target.GenerationProjectGUID = source.Project.GUID;

        // MergedOutputs is assigned directly rather than rebuilt element by element.
        target.MergedOutputs = source.MergedOutputs;

        return target;
    }

}
}
