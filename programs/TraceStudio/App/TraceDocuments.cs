/*
 * Keeps one document window per node GUID in a static dictionary and builds these windows when
 * they are first needed, loading the project or archived output from disk when no project is
 * attached. A project opens as an OptionsForm when any memory or performance capture setting is
 * on, and otherwise as a TraceConfigurationForm. Documents created for project nodes get this
 * class's static events attached to their own events. Window creation and display run on
 * MainForm's thread through Invoke. Status and statistics updates go to the cached window of a
 * node, and a rename moves the cached entry to the new GUID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace App
{
	/// <summary>
	/// Keeps track of the opened project documents and forwards their events
	/// </summary>
	internal static class TraceDocuments
	{
		#region Static Member Definition
		/// <summary>
		/// Keyed by node GUID, so each opened node maps to one document and later lookups return
		/// that same instance until RenameDocument moves it.
		/// </summary>
		static readonly Dictionary<Guid, IProjectDocument> sobjDocumentList = new Dictionary<Guid, IProjectDocument>();  // holds the opened documents
		#endregion

		#region Events
		/// <summary>
		/// A new document receives the invocation list these events hold at the moment it is
		/// created, so a handler added later reaches only documents created after it.
		/// </summary>
		internal static event ProjectEventHandler DocumentActivated;
		internal static event ProjectEventHandler DocumentDeactivated;
		internal static event ProjectEventHandler DocumentSaved;
		internal static event ProjectEventHandler DocumentRenamed;
		internal static event LogEventHandler DocumentStatusChanged;
		internal static event ModifiedEventHandler DocumentNotified;
		/// <summary>
		/// Raised once per open document by RefreshStatistics(); the handler fills the three
		/// counters through ref.
		/// </summary>
		internal static event SessionCountHandler StatisticsRequested;
		#endregion

		#region "DocWindow Management"
		/// <summary>
		/// Shows the document window of the project node in the dock panel.
		/// </summary>
		/// <param name="pobjProjectNode"></param>
		/// <param name="pobjDockPanel"></param>
		/// <returns></returns>
		internal static IProjectDocument ShowDocument(ProjectNode pobjProjectNode, DockPanel pobjDockPanel)
		{
			IProjectDocument objDocument = GetDocument(pobjProjectNode);
			// Sets the node again even on a cache hit, so the document points at the node instance
			// passed in.
			objDocument.ProjectNode = pobjProjectNode;
			if (pobjProjectNode.TraceProject == null)
			{
				// The project is loaded only when the node has none and is then stored on the
				// node, so later calls skip the disk read.
				Project objProject = ProjectConverter.LoadProject(pobjProjectNode.FullPath);
				pobjProjectNode.TraceProject = objProject;
			}
			RefreshStatistics(pobjProjectNode);
			// Saving and showing touch the form, so they run on the main form's thread; Invoke
			// blocks until they finish.
			MainForm.Instance.Invoke((MethodInvoker)delegate
			{
				objDocument.SaveProject(false);
				objDocument.ShowInPanel(pobjDockPanel, DockState.Document);
			});
			return objDocument;
		}

		/// <summary>
		/// Shows the document window of the archived output in the dock panel.
		/// </summary>
		/// <param name="pobjArchiveNode"></param>
		/// <param name="pobjDockPanel"></param>
		/// <returns></returns>
		internal static IProjectDocument ShowDocument(ArchiveNode pobjArchiveNode, DockPanel pobjDockPanel)
		{
			IProjectDocument objDocument = GetDocument(pobjArchiveNode);
			// Null means the node was null or its path has the excluded ending checked in
			// GetDocument.
			if (objDocument == null)
				return (null);
			objDocument.Refresh();
			objDocument.SaveProject(false);
			((DockContent)objDocument).Show(pobjDockPanel, DockState.Document);
			return objDocument;
		}

		private static IProjectDocument GetDocument(ArchiveNode pobjArchiveNode)
		{
			if (pobjArchiveNode == null)
				return (null);
			// A path with this resource-defined ending is never opened as a document, and the
			// caller gets null.
			if (pobjArchiveNode.FullPath.EndsWith(StringResources.DecodeString(52862)))
				return (null);

			//Determines whether the document is already opened
			if (sobjDocumentList.ContainsKey(pobjArchiveNode.GUID))
			{
				return sobjDocumentList[pobjArchiveNode.GUID];
			}

			String sPath = pobjArchiveNode.FullPath;
			if (!File.Exists(sPath))
			{
				throw new System.IO.FileNotFoundException(StringResources.DecodeString(89328) + sPath, sPath);
			}
			// The archived output carries its own project, and that project picks the form type
			// the same way a project node's does.
			TraceOutput objOutput = OutputConverter.LoadOutput(sPath);
			IProjectDocument objDocument = null;
			if (IsExtendedProject(objOutput.Project))
			{
				objDocument = new OptionsForm(objOutput.Project);
			}
			else
			{
				objDocument = new TraceConfigurationForm(objOutput.Project);
			}
			// Cached under the archive's GUID, so a second ShowDocument on the same archive reuses
			// this window.
			sobjDocumentList[pobjArchiveNode.GUID] = objDocument;
			return objDocument;
		}

		/// <summary>
		/// Determines whether the document of the project node is already opened
		/// </summary>
		/// <param name="pobjSource"></param>
		/// <returns></returns>
		internal static bool IsDocumentOpen(ProjectNode pobjSource)
		{
			if (pobjSource != null)
			{
				return sobjDocumentList.ContainsKey(pobjSource.GUID);
			}
			return (false);
		}

		/// <summary>
		/// Returns the opened document of the project node or creates it.
		/// </summary>
		/// <param name="pobjSource"></param>
		/// <returns></returns>
		internal static IProjectDocument GetDocument(ProjectNode pobjSource)
		{
			if (pobjSource == null)
				return (null);

			//Determines whether the document is already opened
			IProjectDocument objCached;
			// The lookup is done under the lock before building and again after, so when two
			// threads race for one GUID both return the first stored instance.
			lock (sobjDocumentList)
			{
				if (sobjDocumentList.TryGetValue(pobjSource.GUID, out objCached))
					return objCached;
			}

			// Prefers the project already attached to the node; a project loaded here is not
			// stored back on the node.
			Project objProject = pobjSource.TraceProject;
			if (objProject == null)
			{
				if (!File.Exists(pobjSource.FullPath))
				{
					throw new System.IO.FileNotFoundException(StringResources.DecodeString(89363) + pobjSource.FullPath, pobjSource.FullPath);
				}
				objProject = ProjectConverter.LoadProject(pobjSource.FullPath);
			}

			IProjectDocument objDocument = null;
			// The form is constructed on the UI thread, and the events are wired and the node is
			// set there before the document is cached.
			MainForm.Instance.Invoke((MethodInvoker)delegate
			{
				if (IsExtendedProject(objProject))
				{
					objDocument = new OptionsForm(objProject);
				}
				else
				{
					objDocument = new TraceConfigurationForm(objProject);
				}
				objDocument.ProjectOpened += DocumentActivated;
				objDocument.ProjectClosed += DocumentDeactivated;
				objDocument.ProjectSaved += DocumentSaved;
				objDocument.ProjectRenamed += DocumentRenamed;
				objDocument.LogMessage += DocumentStatusChanged;
				objDocument.ModifiedChanged += DocumentNotified;
				objDocument.ProjectNode = pobjSource;
			});
			lock (sobjDocumentList)
			{
				// Another thread stored a document while this one was built; that stored instance
				// wins and this one is not cached.
				if (sobjDocumentList.TryGetValue(pobjSource.GUID, out objCached))
					return objCached;
				sobjDocumentList[pobjSource.GUID] = objDocument;
			}
			return objDocument;
		}
		#endregion

		#region Project Settings
		/// <summary>
		/// Example: Memory is null but ProfilerSamplingRateMs is 5, so HasPerformanceCapture is
		/// true and the project counts as extended.
		/// </summary>
		private static bool IsExtendedProject(Project pobjProject)
		{
			if (HasMemoryCapture(pobjProject) || HasPerformanceCapture(pobjProject))
			{
				return (true);
			}
			return (false);
		}

		private static bool HasMemoryCapture(Project pobjProject)
		{
			// Reads only the first process of the first target computer; settings on any other
			// entries do not affect the form choice.
			ProjectTargetComputerTargetProcessMemory objMemory = pobjProject.TargetComputer[0].TargetProcess[0].Memory;
			if (objMemory != null)
			{
				return objMemory.CaptureMemoryOverview
					|| objMemory.CaptureMemoryHeapDetails
					|| objMemory.EnableGCRootTracking
					|| objMemory.EnableGDIResourceTracking
					|| objMemory.RecordManagedAllocStacks;
			}
			return (false);
		}

		private static bool HasPerformanceCapture(Project pobjProject)
		{
			ProjectTargetComputerTargetProcessPerformance objPerformance = pobjProject.TargetComputer[0].TargetProcess[0].Performance;
			if (objPerformance != null)
			{
				return objPerformance.EnableDebugEvents
					|| objPerformance.EnableFileIoEvents
					|| objPerformance.EnableNetworkEvents
					|| objPerformance.EnablePerformanceTimeline
					|| objPerformance.ProfilerSamplingRateMs > 0d;
			}
			return (false);
		}
		#endregion

		#region Statistics and Status
		/// <summary>
		/// Refreshes the statistics of all opened documents
		/// </summary>
		public static void RefreshStatistics()
		{
			foreach (Guid objGuid in sobjDocumentList.Keys)
			{
				// Counters restart at zero for each document; with no subscriber the document
				// receives 0, 0, 0. With several subscribers they share the same ref variables, so
				// each one sees the values the previous one left.
				int nStopped = 0;
				int nStarted = 0;
				int nStopping = 0;
				SessionCountHandler objHandler = StatisticsRequested;
				if (objHandler != null)
				{
					objHandler(objGuid, ref nStopped, ref nStarted, ref nStopping);
				}
				IProjectDocument objDocument = sobjDocumentList[objGuid];
				objDocument.UpdateStatistics(nStopped, nStarted, nStopping);
			}
		}

		/// <summary>
		/// Refreshes the statistics of the opened document of the project node
		/// </summary>
		/// <param name="pobjProjectNode"></param>
		public static void RefreshStatistics(ProjectNode pobjProjectNode)
		{
			// Does nothing for a node without an open document, and it takes the counts from the
			// node's Statistics rather than raising the event.
			if (!sobjDocumentList.ContainsKey(pobjProjectNode.GUID))
				return;
			IProjectDocument objDocument = sobjDocumentList[pobjProjectNode.GUID];
			objDocument.UpdateStatistics(pobjProjectNode.Statistics);
		}

		/// <summary>
		/// Shows the status text in the recording document of the project node
		/// </summary>
		/// <param name="pobjProjectNode"></param>
		/// <param name="psStatus"></param>
		internal static void UpdateStatus(ProjectNode pobjProjectNode, string psStatus)
		{
			// GetDocument builds the document when none is open yet, so a status update can create
			// the window.
			IProjectDocument objDocument = GetDocument(pobjProjectNode);
			// Only documents that are recording show status text.
			if (objDocument == null || !objDocument.IsRecording)
				return;
			// When the handle exists, the call is marshalled to the form's thread; re-entering
			// there takes the direct SetStatus branch.
			if (PathHelper.IsControlCreated((Form)objDocument))
			{
				if (((Form)objDocument).InvokeRequired)
					((Form)objDocument).Invoke(new UpdateStatusDelegate(UpdateStatus), new object[] { pobjProjectNode, psStatus });
				else
					objDocument.SetStatus(psStatus);
				return;
			}
			// The window has not been created yet, so it is shown in the main docking area before
			// the status is set.
			objDocument = ShowDocument(pobjProjectNode, MainForm.Instance.DockingArea);
			objDocument.SetStatus(psStatus);
		}

		/// <summary>
		/// Moves the opened document from the old project node to the new one
		/// </summary>
		/// <param name="pobjOldNode"></param>
		/// <param name="pobjNewNode"></param>
		internal static void RenameDocument(ProjectNode pobjOldNode, ProjectNode pobjNewNode)
		{
			// Only a document that is already open is moved; nothing is created for a closed one.
			if (!IsDocumentOpen(pobjOldNode))
				return;
			IProjectDocument objDocument = GetDocument(pobjOldNode);
			objDocument.ProjectNode = pobjNewNode;
			// Both project objects take the new GUID as a string, so they match the new dictionary
			// key.
			objDocument.ParentProject.GUID = pobjNewNode.GUID.ToString();
			objDocument.CurrentProject.GUID = pobjNewNode.GUID.ToString();
			((DockContent)objDocument).Text = ((DockContent)objDocument).TabText = pobjNewNode.Name;
			// After the move, the new node finds the document and the old GUID finds nothing.
			sobjDocumentList.Remove(pobjOldNode.GUID);
			sobjDocumentList[pobjNewNode.GUID] = objDocument;
		}
		#endregion

		/// <summary>
		/// Matches UpdateStatus's signature, so Invoke can call it again with the same two
		/// arguments.
		/// </summary>
		private delegate void UpdateStatusDelegate(ProjectNode guid, string errorMsg);
	}
}
