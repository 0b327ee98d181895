/*
 * Loads and saves a trace's annotations as XML beside the input file, lets the user open another
 * trace, and builds the TraceData bundle the views show. OpenTraceFile saves the current
 * annotations and refreshes the views before Program.InputFile changes, then calls LoadTraceFile2.
 * ReadTraceData loads a CallNode2 tree, makes a filtered clone of it, collects events and trees
 * from both, and fills a thread table. SaveMergedOutput deep-copies the main TraceOutput, attaches
 * the other outputs, and hands it to WriteTraceOutput, which merges thread start times and writes
 * the trace and CPU time files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using Pelreza.SpeedTrace.Migration.AnnotationV1_0;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAnalyzer.ControlLibrary;

namespace TraceViewer
{
	public partial class MainForm : Form
	{
		#region private - *.dll ana

		/// <summary>
		/// Loads the annotations from the associated annotation file.
		/// </summary>
		/// <returns>The annotation.</returns>
		private static Usermarks LoadUsermarks() {
			// Any failure, including a malformed file, yields null rather than an exception, so
			// callers must treat null as "no annotations".
			try {
				string annotationPath = Program.InputFile + StringTable.ReadString(114373);
				// A missing annotation file is the normal case for a trace that was never
				// annotated.
				if (!File.Exists(annotationPath)) {
					return null;
				}
				StreamReader reader = new StreamReader(annotationPath);
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(Usermarks));
				// The `as` cast also gives null if the XML holds some other root type.
				Usermarks annot = xmlSerializer.Deserialize(reader.BaseStream) as Usermarks;
				reader.Close();
				return annot;
			} catch { return null;}
		}

		/// <summary>
		/// Each view adds its own marks into one shared Usermarks object, and the result goes to
		/// the same path LoadUsermarks reads.
		/// </summary>
		private void SaveAnnotations() {
			Usermarks usermarks = new Usermarks();
			traceView.ExportUsermarks(usermarks);
			callTreeView.ExportUsermarks(usermarks);
			functionView.ExportUsermarks(usermarks);
			cpuUsageView.SaveUsermarks(usermarks);
			XmlSerializer xmlSerializer = new XmlSerializer(usermarks.GetType());
			// With no input file there is no path to derive, so nothing is written; otherwise the
			// StreamWriter creates or overwrites the file.
			if (!string.IsNullOrEmpty(Program.InputFile)) {
				string annotationPath = Program.InputFile + StringTable.ReadString(114373);
				StreamWriter writer = new StreamWriter(annotationPath);
				xmlSerializer.Serialize(writer.BaseStream, usermarks);
				writer.Close();
			}
		}

		#endregion private

		#region private - *.dll acsum

		private void RefreshViews() {
			traceView.SaveTraceToDefault();
			summaryView.Clear();
			functionView.OpenDataFile();
			callerCalleeView.ShowStatusMessage();
			callTreeView.SaveAnnotations();
		}

		private void OpenTraceFile() {
			try {
				OpenFileDialog dialog = new OpenFileDialog();
				string file_filter = "";
				// ForceRun selects both the dialog filter here and the trimming of the chosen name
				// further down.
				if (Program.ForceRun) {
					file_filter = StringTable.ReadString(114402);
				} else {
					file_filter = StringTable.ReadString(103039);
				}
				dialog.Filter = file_filter;
				dialog.FileName = "";
				dialog.CheckPathExists = true;
				dialog.CheckFileExists = true;
				// A cancelled dialog returns before anything is saved or changed.
				if (dialog.ShowDialog() != DialogResult.OK) {
					return;
				}
				// Annotations must be saved first, because SaveAnnotations builds its path from
				// Program.InputFile, which is about to be replaced.
				SaveAnnotations();
				RefreshViews();
				if (Program.ForceRun) {
					string fileName = dialog.FileName;
					// The last 8 characters are cut off, so a 20-character path keeps its first
					// 12; a name shorter than 8 characters throws and ends in the catch below.
					fileName = fileName.Remove(fileName.Length - 8, 8);
					Program.InputFile = fileName;
				} else {
					Program.InputFile = dialog.FileName;
				}
				// Lets the form repaint after the dialog closes and before the long load starts.
				Application.DoEvents();
				Program.MergeFileNames = null;
				LoadTraceFile2(Program.InputFile);
			} catch (Exception x) {
				// This is for a one off message in a non typical path
				if (progressHandler != null) {
					// Reports the progress as completed so the status bar does not stay mid-way
					// before the application exits.
					progressHandler(this, ProgressEventArgs.Completed);
				}
				LogException(x);
				string message = StringTable.ReadString(114100) + x.Message;
				DialogResult result = MessageService.ShowError(message, StringTable.ReadString(48976));
				this.Close();
				Application.Exit();
			}
		}

		public void LoadTraceFile2(string fileName) {
			try {
				currentFilePath = fileName;
				LoadTraceFile(currentFilePath);
				UpdateTitle(null, null);
				// A positive sample rate activates the trace view, and only when dialogs are
				// enabled; otherwise the summary and source views are activated.
				if (Program.SampleRate > 0) {
					// Normal trace
					if (Program.ShowDialogs) {
						traceView.Activate();
					}	
				} else {
					c7fSummaryActivate();
				}
			} catch (ArgumentException e) {
				string message = e.Message;
				Trace.WriteLine(e.ToString());
				DialogResult result = MessageService.ShowError(message, StringTable.ReadString(113756));
			} catch (OutOfMemoryException) {
                // if we have an out of memory exception, we might not be able to show the MessageBox momentarily below
                // so we should ensure that the status bar progress value is correct
                if (progressHandler != null)
                {
                    // The finally block below also raises Completed, so on this path listeners
                    // receive it twice.
                    progressHandler(this, ProgressEventArgs.Completed);
                }
                string message = StringTable.ReadString(113817);
				DialogResult result = MessageService.ShowError(message, StringTable.ReadString(114035));
                // ensure that the form appears to be closed while we try to dispose of unmanaged memory
                this.Visible = false;
			} catch (Exception e) {
				// An exception whose message equals this table string closes the form without an
				// error dialog.
				if (e.Message == StringTable.ReadString(102554)) {
					Close();
					return;
				}
				ShowLoadError(e);
			} finally {
				// Runs on success and on every caught failure, so listeners always learn that
				// loading ended.
				if (progressHandler != null) {
					progressHandler(this, ProgressEventArgs.Completed);
				}
				if (closedHandler != null) {
					closedHandler(this, null);
				}
			}
		}

		private void c7fSummaryActivate() {
			summaryView.Activate();
			SourceView.Activate();
		}

		internal void UpdateTitle(string fileName = null, string focusWith = null) {
			if (string.IsNullOrEmpty(focusWith)) {
				focusWith = Program.FocusWith;
			}
			// With no name given, the current path is used, falling back to Program.InputFile and
			// storing it for later calls.
			if (string.IsNullOrEmpty(fileName)) {
				if (string.IsNullOrEmpty(currentFilePath)) {
					currentFilePath = Program.InputFile;
				}
				fileName = currentFilePath;
			}
			Text = StringTable.ReadString(114485) +
				System.IO.Path.GetFileName(fileName) + StringTable.ReadString(23992);
			if (!string.IsNullOrEmpty(Program.SourcePath)) {
				Text += StringTable.ReadString(114516) + Program.SourcePath + StringTable.ReadString(114545);
			}
			if (Program.SampleRate > 0) {
				Text += String.Format(StringTable.ReadString(114548), Program.SampleRate);
			}
			if (Program.ThreadLimit > 0) {
				Text += String.Format(StringTable.ReadString(114567), Program.ThreadLimit);
			}
			if (!string.IsNullOrEmpty(focusWith)) {
				// The focus text loses every occurrence of one table string and any trailing
				// asterisks, so "Abc**" shows as "Abc" when that string is absent.
				Text += StringTable.ReadString(114586) + focusWith.Replace(StringTable.ReadString(31588), string.Empty).TrimEnd(new Char[] { '*' }) + StringTable.ReadString(23992);
			}
			if (!string.IsNullOrEmpty(Program.ReportName)) {
				Text += StringTable.ReadString(114615);
			}
			if (Program.SkipChecks) {
				Text += StringTable.ReadString(114640);
			}
		}

		private TraceData ReadTraceData(CallNode2 TraceControl, string filePath) {
			string directory = System.IO.Path.GetDirectoryName(Program.InputFile);
			string mergedPath = System.IO.Path.Combine(directory, StringTable.ReadString(103962));
			DeleteMergedFiles(mergedPath);
            // Removing before adding keeps the handler attached only once while Load runs.
            CallNode2.ProgressChanged -= new LoadProgressHandler(OnMainProgressChanged);
            CallNode2.ProgressChanged += new LoadProgressHandler(OnMainProgressChanged);
			uint total_unique;
			try {
				TraceControl = TraceControl.Load(filePath, out total_unique);
			} finally {
				CallNode2.ProgressChanged -= new LoadProgressHandler(OnMainProgressChanged);
			}
            // After the finally block detaches it, the handler is attached again and stays
            // attached once ReadTraceData returns.
            CallNode2.ProgressChanged += new LoadProgressHandler(OnMainProgressChanged);
            ProgressEventArgs app_stat_update_info = new ProgressEventArgs { Progress = 0d, Message = StringTable.ReadString(114661) };
			if (progressHandler != null) {
				progressHandler(null, app_stat_update_info);
			}
			TraceData TraceControl_Data = new TraceData { Trace = TraceControl, FullTrace = TraceControl };
			CallNode2 systemTrace;
			try {
				// The clone becomes the system trace; if memory runs out it is dropped and a
				// collection is forced, and every later system step is skipped because systemTrace
				// is null.
				systemTrace = TraceControl.Clone();
			} catch (OutOfMemoryException) {
				systemTrace = null;
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}
			TraceControl_Data.SystemTrace = systemTrace;
			if (TraceControl_Data.SystemTrace != null) {
				TraceControl_Data.SystemTrace.ApplyFilter(true);
			}
			// Both trees are filtered and initialised before events are collected from them.
			TraceControl_Data.Trace.ApplyFilter(true);
			TraceControl_Data.FullSystemTrace = systemTrace;
			TraceControl_Data.Trace.Initialize();
			if (systemTrace != null) {
				systemTrace.Initialize();
			}
			int eventCount = 0;
			// The counter restarts at zero for each CollectEvents call, whose last argument is
			// false for the main trace and true for the system trace.
			TraceControl_Data.Events = TraceControl.CollectEvents(ref eventCount, false);
			TraceControl_Data.FilteredEvents = TraceControl_Data.Events;
			TraceControl_Data.EventTree = TraceControl_Data.Events.BuildTree();
			if (systemTrace != null) {
				eventCount = 0;
				TraceControl_Data.SystemEvents = systemTrace.CollectEvents(ref eventCount, true);
				TraceControl_Data.FilteredSystemEvents = TraceControl_Data.SystemEvents;
				TraceControl_Data.SystemEventTree = TraceControl_Data.SystemEvents.BuildTree();
			}
			BuildDataTables(TraceControl_Data);
			// The unique count reported by Load is stored only after the tables are built.
			TraceControl.Info.UniqueCount = total_unique;
			if (progressHandler != null) {
				progressHandler(null, ProgressEventArgs.Completed);
			}
			return TraceControl_Data;
		}

		private static void BuildDataTables(TraceData TraceControl_Data) {
			DataColumn idColumn = new DataColumn(StringTable.ReadString(15796), typeof(string));
			DataColumn valueColumn = new DataColumn(StringTable.ReadString(57766), typeof(string));
			TraceControl_Data.ThreadTable = new DataTable();
			TraceControl_Data.ThreadTable.Columns.Add(idColumn);
			TraceControl_Data.ThreadTable.Columns.Add(valueColumn);
			// Both columns form the key, so a repeated id and value pair cannot be added twice.
			TraceControl_Data.ThreadTable.PrimaryKey = new DataColumn[] { idColumn, valueColumn };
			TraceControl_Data.ThreadTable.Clear();
			// The sorted list removes duplicate thread ids and orders them, so children with ids
			// 7, 3, 7 give rows 3 and 7, each value equal to its id.
			SortedList<uint, object> threadIds = new SortedList<uint, object>();
			foreach (CallNode2 child in ((CallNode2)TraceControl_Data.EventTree).Children) {
				object value = child.Info.Id;
				threadIds[child.Info.Id] = value;
			}
			foreach (uint id in threadIds.Keys) {
				object value = threadIds[id];
				DataRow row = TraceControl_Data.ThreadTable.NewRow();
				row[StringTable.ReadString(15796)] = id;
				row[StringTable.ReadString(57766)] = value;
				TraceControl_Data.ThreadTable.Rows.Add(row);
			}
		}

		private void SaveMergedOutput(TraceData TraceControl_Data, string filePath) {
			TraceOutput mergedOutput = CloneTraceOutput(Program.MainOutput);
			// The array has one slot per known output, but only outputs with a recorded trace path
			// fill a slot; the rest stay null at the end.
			mergedOutput.MergedOutputs = new TraceOutput[Program.TraceOutput2TPI.Count];
			int index = 0;
			foreach (TraceOutput output in Program.TraceOutput2TPI.Keys) {
				string trace_file;
				if (Program.TraceOutput2TracePath.TryGetValue(output, out trace_file)) {
					output.Path = trace_file;
					mergedOutput.MergedOutputs[index] = output;
					index++;
				}
			}
			// The copy must share the main output's entry, because WriteTraceOutput looks it up by
			// the copy to read the sync time.
			Program.TraceOutput2TPI[mergedOutput] =
				Program.TraceOutput2TPI[Program.MainOutput];
			WriteTraceOutput(filePath, TraceControl_Data, mergedOutput);
		}

		/// <summary>
		/// Copies the output.
		/// </summary>
		/// <param name="Output">The output.</param>
		/// <returns></returns>
		private TraceOutput CloneTraceOutput(TraceOutput Output) {
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(Output.GetType());
			MemoryStream memory_stream = new MemoryStream();
			ser.Serialize(memory_stream, Output);
			// Rewinding to the start is needed or Deserialize would read from the end of the
			// stream.
			long seek_pos = memory_stream.Seek(0, System.IO.SeekOrigin.Begin);
			TraceOutput Out = ser.Deserialize(memory_stream) as TraceOutput;
			memory_stream.Close();
			// A fresh GUID makes the copy distinct from the output it came from.
			Out.GUID = System.Guid.NewGuid().ToString();
			return Out;
		}

		private void WriteTraceOutput(string filePath, TraceData TraceControl_Data, TraceOutput ProcessMergeOutput) {
			string directory = Path.GetDirectoryName(filePath) ?? String.Empty;
			string fileName = Path.GetFileName(filePath);
			// The name is lower-cased and has one table string removed; the result is the path the
			// trace file is written to.
			fileName = fileName?.ToLower().Replace(StringTable.ReadString(102213), "");
			if (fileName == null) return;
			string outputPath = Path.Combine(directory, fileName);
			if (TraceControl_Data == null) return;
			// Nothing is written while the form is busy or either filter has changed.
			if (isBusy || blackboxFilterChanged || filterChanged) return;
			ProcessMergeOutput.TraceItems.TraceStartTimeSpecified = true;
			ProcessMergeOutput.TraceItems.TraceStartTime = Program.TraceOutput2TPI[ProcessMergeOutput].ProcessSyncTime;
			// Add in creation times for the threads
			Dictionary<long, TraceOutputThread> ThreadMapping =
				new Dictionary<long, TraceOutputThread>();
			// Existing threads are keyed by ID so that threads known only from Thread2Info are
			// added and every thread gets its creation time as start time.
			foreach (TraceOutputThread Thread_xml in ProcessMergeOutput.Threads) {
				ThreadMapping[Thread_xml.ID] = Thread_xml;
			}
			if (TraceControl_Data.Thread2Info != null) {
				foreach (uint thread_id in TraceControl_Data.Thread2Info.Keys) {
					TraceOutputThread Thread_xml = null;
					if (ThreadMapping.ContainsKey(thread_id)) {
						Thread_xml = ThreadMapping[thread_id];
					} else {
						Thread_xml = new TraceOutputThread { ID = thread_id };
						ThreadMapping[thread_id] = Thread_xml;
					}
					Thread_xml.StartTime = TraceControl_Data.Thread2Info[thread_id].CreationTime;
					Thread_xml.StartTimeSpecified = true;
				}
			}
			// re-assign processmergeoutput now
			ProcessMergeOutput.Threads = new TraceOutputThread[ThreadMapping.Count];
			// The array is rebuilt from the map, so it holds the original threads plus any new
			// ones.
			int id = 0;
			foreach (TraceOutputThread Thread_xml in ThreadMapping.Values) {
				ProcessMergeOutput.Threads[id] = Thread_xml;
				id++;
			}
			try {
				WriteTraceFile(outputPath, TraceControl_Data, ProcessMergeOutput);
			} catch (UnauthorizedAccessException e) {
				// An access error is shown as a warning; other errors are only traced, and the CPU
				// times are still saved.
				MessageBox.Show(this, e.Message, StringTable.ReadString(114728), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			} catch (Exception e) {
				Trace.WriteLine(e.ToString());
			}
			ProjectTargetComputerTargetProcessAdvanced advanced;
			// Only the first target computer and its first process decide whether CPU times are
			// recorded.
			advanced = ProcessMergeOutput.Project.TargetComputer[0].TargetProcess[0].Advanced;
			bool record_cpu_times = false;
			if (advanced.RecordCPUTimes != null &&
				advanced.RecordCPUTimes.EnabledSpecified) {
				// Recording stays off unless RecordCPUTimes is present and its Enabled flag is
				// marked as specified.
				record_cpu_times = advanced.RecordCPUTimes.Enabled;
			}

			try {
				// CPU times go to the unmodified filePath, not to the outputPath built above.
				TraceControl_Data.Trace.SaveCpuTimes(filePath, record_cpu_times);
			} catch (UnauthorizedAccessException e) {
				DialogResult result = MessageBox.Show(this,
					e.Message,
					StringTable.ReadString(114817), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			} catch (Exception e) {
				Trace.WriteLine(e.ToString());
			}
		}

		private void WriteTraceFile(string filePath, TraceData TraceControl_Data, TraceOutput ProcessMergeOutput) {
			// Writing is delegated to the serializer of the trace's document.
			TraceControl_Data.Trace.Document.Serializer.Write(filePath, ProcessMergeOutput);
		}
		#endregion private
	}
}
