/*
 * Nested helper classes that carry state from the workspace explorer into methods run later, plus
 * delegate signatures. A caller fills an instance's public fields and then invokes its method or
 * passes it on as a callback. The methods call back into the owning view to find tree nodes, clone
 * projects, apply a filter read from an XML file and open or save documents. ProcessWaiter waits
 * for a started process before reactivating the view, ArchiveViewState and PpvRequest open
 * documents, and the two opener classes combine a project with a deserialized filter.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.Remoting;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

using Infralution.Controls.VirtualTree;
using WeifenLuo.WinFormsUI.Docking;

using App;
using Pelreza.Controls.TreeListEditor;
using Pelreza.SpeedTrace.Communication;
using Pelreza.SpeedTrace.Communication.Remoting;
using Pelreza.SpeedTrace.Migration.ProfileFilterV1_3;
using Pelreza.SpeedTrace.Client.Configuration.Views;

namespace Pelreza.SpeedTrace.Client.Configuration
{
	/// <summary>
	/// WorkspaceExplorerView contains the tree with existing settings for remote computer, processes and trace types as well as it knows how to
	/// load in data from a save location on disk.
	/// </summary>
	public partial class WorkspaceExplorerView : DockContent, ISTPRoom2
	{
		private sealed class ProcessWaiter
		{
			public System.Diagnostics.Process process;
			public WorkspaceExplorerView Owner;

			/// <summary>
			/// Polls at most 300 times with a 100 ms sleep, so roughly 30 seconds. It stops early
			/// when the process exits or reports a non-empty main window title. Any exception
			/// silently ends the loop. Owner is activated afterwards in every case, including a
			/// timeout. The state argument is not read.
			/// </summary>
			internal void WaitForMainWindow(object state)
			{
				try
				{
					for (int attempt = 0; attempt < 300; attempt++)
					{
						// Refresh discards cached process information, so HasExited and
						// MainWindowTitle are read fresh on each attempt.
						process.Refresh();
						if (process.HasExited)
						{
							break;
						}
						if (!string.IsNullOrEmpty(process.MainWindowTitle))
						{
							break;
						}
						System.Threading.Thread.Sleep(100);
					}
				}
				catch (Exception)
				{
				}
				PathHelper.ActivateForm(Owner);
			}
		}

		private sealed class ArchiveViewState
		{
			public WorkspaceExplorerView Owner;
			public ArchiveNode archiveNode;
			public IProjectDocument ResultView;

			internal void ShowTraceProject(object state)
			{
				Owner.ShowProjectOfTrace(archiveNode);
			}

			/// <summary>
			/// The opened document is stored in ResultView as well as returned, so it can also be
			/// read from the field after the call.
			/// </summary>
			internal object CreateResultView()
			{
				return ResultView = TraceDocuments.ShowDocument(archiveNode, MainForm.Instance.DockingArea);
			}
		}

		private sealed class FilteredProjectOpener
		{
			public WorkspaceExplorerView Owner;
			public Guid projectGuid;
			public string traceProjectFilterFilePath;

			/// <summary>
			/// Throws ArgumentException if no project with projectGuid is in the tree. Otherwise
			/// the source is loaded before it is cloned, and the clone is renamed. The clone then
			/// gets the filter from traceProjectFilterFilePath, is shown and saved, and is finally
			/// reloaded from what was saved.
			/// </summary>
			internal void OpenFilteredProject(string unused)
			{
				ProjectNode sourceProject = Owner.TreeRoot.FindNode(null, projectGuid) as ProjectNode;
				if (sourceProject == null)
				{
					throw new ArgumentException(StringResources.DecodeString(95606));
				}
				sourceProject.LoadProject();
				ProjectNode clonedProject = Owner.CloneProjectCore(sourceProject, true);
				clonedProject.DisplayName = clonedProject.DisplayName.Replace(StringResources.DecodeString(67641), StringResources.DecodeString(95641));
				ProfileFilter filter = null;
				IProjectDocument document;
				using (StreamReader reader = new StreamReader(traceProjectFilterFilePath))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(ProfileFilter));
					// DTD processing is prohibited and no resolver is set, so the filter XML is
					// parsed without DTDs or externally resolved content.
					using (XmlReader xmlReader = XmlReader.Create(reader.BaseStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
					{
						filter = serializer.Deserialize(xmlReader) as ProfileFilter;
					}
				}
				// Assumes the clone has at least one target computer with at least one target
				// process; otherwise the indexing throws.
				Owner.SetFilterData(clonedProject.TraceProject.TargetComputer[0].TargetProcess[0].Filter, filter);
				document = Owner.ShowPpvHelper(clonedProject);
				((DockContent)document).TabText = clonedProject.DisplayName;
				document.CurrentProject = clonedProject.TraceProject;
				document.SaveProject(true);
				clonedProject.LoadProject();
			}
		}

		private sealed class SnapshotFilterState
		{
			public WorkspaceExplorerView Owner;
			public string snapshotFilePath;
			public string filterFilePath;

			/// <summary>
			/// If the snapshot path is already in the tree, its owning project is cloned, so that
			/// project itself is not changed. If not, an existing file is added as a new archive,
			/// and an AddArchive failure is only logged. When no archive results, the method only
			/// refreshes the rows and returns.
			/// </summary>
			internal void OpenSnapshot(string unused)
			{
				ProjectNode existingProject = null;
				ArchiveNode archive = Owner.TreeRoot.FindNode(snapshotFilePath, Guid.NewGuid()) as ArchiveNode;
				ProjectNode project;
				ProfileFilter filter;
				IProjectDocument document;
				if (archive != null)
				{
					// The project node sits two levels above the archive node.
					existingProject = archive.Parent.Parent as ProjectNode;
				}
				else if (File.Exists(snapshotFilePath))
				{
					try
					{
						archive = Owner.AddArchive(snapshotFilePath, null);
					}
					catch (Exception ex)
					{
						MainForm.MessageView.AddEvent(StringResources.DecodeString(4225), EventType.E_UnknownError, null, null, ex.Message);
					}
				}
				if (archive != null)
				{
					Row row = Owner.myTree.FindRow((IList)archive.TreePath);
					if (row != null)
					{
						row.ExpandAncestors();
						Owner.myTree.SelectedRow = row;
						row.EnsureVisible();
					}
				}
				// Rows are refreshed even when no archive was found or added.
				Owner.myTree.UpdateRows();
				if (archive == null)
				{
					return;
				}
				if (existingProject == null)
				{
					project = archive.Parent.Parent as ProjectNode;
					project.LoadProject();
				}
				else
				{
					project = Owner.CloneProjectCore(archive.Parent.Parent as ProjectNode, true);
					project.LoadProject();
					project.DisplayName = project.DisplayName.Replace(StringResources.DecodeString(67641), StringResources.DecodeString(95641));
				}
				filter = null;
				using (StreamReader reader = new StreamReader(filterFilePath))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(ProfileFilter));
					using (XmlReader xmlReader = XmlReader.Create(reader.BaseStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
					{
						filter = serializer.Deserialize(xmlReader) as ProfileFilter;
					}
				}
				// Unlike FilteredProjectOpener, the filter goes to the Performance settings
				// through SetRtaInstrumentationFilterData instead of the Filter settings.
				Owner.SetRtaInstrumentationFilterData(project.TraceProject.TargetComputer[0].TargetProcess[0].Performance, filter);
				document = Owner.ShowPpvHelper(project);
				((DockContent)document).TabText = project.DisplayName;
				document.CurrentProject = project.TraceProject;
				document.SaveProject(true);
				project.LoadProject();
			}
		}

		private sealed class PpvRequest
		{
			public ProjectNode project;

			/// <summary>
			/// Returns the opened document typed as object, so callers must cast it to use it.
			/// </summary>
			internal object CreateProjectView()
			{
				return TraceDocuments.ShowDocument(project, MainForm.Instance.DockingArea);
			}
		}

		private delegate void ErrorDelegate(Guid guid, string errorMsg);
		private delegate void TraceAspDelegate(string startPage, int portNumber, string physicalPath, string virtualPath, string profilerType);
		private delegate void TraceExeDelegate(string startProgram, string startUrl, string startPage, string workingDirectory, string commandLineArguments, 
            string fullProjectPath, string outputFileName, string outputPath, string profilerType, string activeDebugProfile);
	}
}
