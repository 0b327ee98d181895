/*
 * Builds ProjectNode objects from trace-configuration templates stored under the application
 * directory. Each public entry point picks a template file and a dialog title, then hands them to
 * BuildProject. BuildProject settles on a project name, asking the user when no file name is
 * given, loads the template through LoadTraceProject and wraps the result in a new, unmodified
 * ProjectNode. TemplateDirectory decides which template folder is used, based on the license
 * check. Failures while loading or building come back as null instead of an exception.
 */
using System;
using System.ServiceProcess;
using System.Windows.Forms;

namespace App.Options
{
	public class ProjectFactory 
	{
		#region Constants
		public const string WindowsServiceScriptPath =
			 "etc\\WindowsService.bat";

		public const string AspNetIisScriptPath =
			"etc\\ASP.NET_IIS.bat";
		#endregion

		public ProjectFactory()
		{			
		}

		public static string StoredPathName =
			StringTable.GetString(81681);

		/// <summary>
		/// Resolves to one of two subfolders of the application directory, chosen by whether the
		/// main form's license manager reports a license.
		/// </summary>
		private static string TemplateDirectory
		{
			get
			{
				if (MainForm.Instance.Lm.
					IsLicensed())
				{
					return System.IO.Path.Combine(Pelreza.SpeedTrace.Migration.
						SpeedTraceConfiguration.AppDir,
						StringTable.GetString(81235));
				}

				return System.IO.Path.Combine(Pelreza.SpeedTrace.Migration.
					SpeedTraceConfiguration.AppDir,
					StringTable.GetString(81284));
			}
		}

		public static ProjectNode CreateProject()
		{
			return CreateProject(null);
		}

		internal static ProjectNode
			CreateProjectFromTemplate(string fileName,
			ArchiveDescriptor template)
		{
			// The project extension is forced before building, so a name ending in another
			// extension is replaced; template.Template is a path relative to TemplateDirectory.
			fileName = System.IO.Path.ChangeExtension
				(fileName,
				StringTable.GetString(39064));
			return BuildProject(System.IO.Path.Combine(TemplateDirectory,
				template.Template),
				template.Name, fileName);
		}
		
		
		internal static ProjectNode 
			CreateProject(string fileName)
		{
			return BuildProject(System.IO.Path.Combine(TemplateDirectory,
				StringTable.GetString(77229)), StringTable.GetString(81341), fileName);
		}

		public static ProjectNode OpenProject()
		{
			return OpenProject(null);
		}

		private static ProjectNode 
			OpenProject(string fileName)
		{
			
			try
			{
				const int xpMajorVersion = 5;
				const int vistaMajorVersion = 6;
				// Major version 5 uses one template, 6 or higher uses another, and anything below
				// 5 falls through to the version-5 template. Only that last branch passes fileName
				// on; the other two always prompt for a name.
				int major = OperatingSystem.MajorVersion;
				if (major == xpMajorVersion)
				{
					// xp - w2k3
					return BuildProject(System.IO.Path.Combine(
						TemplateDirectory,
						StringTable.GetString(81372)),
						StringTable.GetString(81407), null);
				}
				if (major >= vistaMajorVersion)
				{
					// w2k8 - w7 - w8 - w10
					return BuildProject(System.IO.Path.Combine(TemplateDirectory,
						StringTable.GetString(77375)),
						StringTable.GetString(81407), null);
				}
				return BuildProject(System.IO.Path.Combine(
					TemplateDirectory,
					StringTable.GetString(81372)),
					StringTable.GetString(81407), fileName);
			}
			catch
			{
				// Any exception here, including one from reading the version, yields null like the
				// other factory methods.
				return null;
			}

		}

		public static ProjectNode 
			CreateServiceProject(string fileName = null)
		{
			return BuildProject(
				System.IO.Path.Combine(TemplateDirectory,
				StringTable.GetString(81448)),
				StringTable.GetString(81501), fileName);
		}		
		
		public static ProjectNode CreateEmptyProject()
		{
			return BuildProject(System.IO.Path.Combine(TemplateDirectory,
				StringTable.GetString(77730)), StringTable.GetString(81572), null);
		}
		
		public static ProjectNode CreateSampleProject()
		{
			return BuildProject(System.IO.Path.Combine(TemplateDirectory,
				StringTable.GetString(77892)), StringTable.GetString(81611), null);
		}
		
		private static ProjectNode BuildProject(string templatePath,
			string title, string fileName)
		{
			// Only the file name part is kept, so C:\work\a.prj gives a.prj, extension included,
			// as the project and display name; null or a path ending in a separator gives an empty
			// name and triggers the prompt.
			string e = System.IO.Path.GetFileName(fileName);
			
			try
			{					
				string o = null;

				Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project p;
				if (string.IsNullOrEmpty(e)) {
                    string @as = 
						StringTable.GetString(81658);
                    FileNameDialog s;

					// The suggested name is a fixed prefix plus the current time in a string-table
					// format, with anything after the last dot then stripped.
					o = @as + System.DateTime.Now.ToString(
						StringTable.GetString(50652));

					o = System.IO.Path.GetFileNameWithoutExtension(o);
					s = new FileNameDialog(o, title, null);
					// Cancelling abandons creation before the template is loaded.
					if (s.ShowDialog() != DialogResult.OK)
					{
						return null;
					}
					o = s.FileName;
				}else{
					o = e;
				}
			
				p = LoadTraceProject(templatePath, o);

				// FullPath keeps the caller's path, which stays null when the name came from the
				// dialog.
				ProjectNode bd = new ProjectNode
				{
					FullPath = fileName,
					IsBackup = false,
                    IsModified = false
                };

				// ProjectId comes from the GUID that LoadTraceProject has just assigned, giving
				// each built project a new identity.
				bd.ProjectId =
					 new System.Guid(p.GUID);
				bd.DisplayName = o;
				bd.TraceProject = p;
				p.Name = o;
				return bd;
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project LoadTraceProject
			(string templatePath, string projectName)
		{
			Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT e;
			try
			{
				e = Pelreza.SpeedTrace.TraceAgent.Configuration.ConfigurationXPT.Load(System.IO.Path.Combine(Pelreza.SpeedTrace.Migration.SpeedTraceConfiguration.AppDir, templatePath));
				e.Project.GUID = Guid.NewGuid().ToString();
				e.Project.ProductVersion = Pelreza.SpeedTrace.Migration
					.VersionInfo.GetProductVersion();
				try
				{
					// Thread monitoring is turned off for the first target process if the template
					// has one; when it has none, the step is skipped.
					e.Project.TargetComputer[0].TargetProcess[0]
						.Advanced.DisableThreadMonitoring.Enabled = false;
				}
				catch (Exception)
				{ }
			}
			catch (Exception)
			{
				// If the template can't be loaded, a default configuration's project is returned
				// without the new GUID or version set above.
				e = new Pelreza.SpeedTrace.TraceAgent.Configuration.
					ConfigurationXPT();
			}
			return e.Project;
		}

	}
}
