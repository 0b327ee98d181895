/*
 * Builds new ProjectNode objects from project templates kept in a template directory under the
 * application directory. Each factory method picks a template file and a project type name and
 * hands them to CreateProject. CreateProject derives a project name from the target path and calls
 * LoadProject, which reads the template and stamps it with a fresh GUID and the current product
 * version. The result is wrapped in an unmodified, unopened ProjectNode. TemplateDirectory is
 * evaluated on every read and can set the shared agent's EnvironmentInstalled flag, so the folder
 * chosen depends on the command line and on agent state.
 */
using System;
using System.IO;
using System.Linq;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAgent.Configuration;

namespace App
{
    public partial class ProjectFactory
    {
        /// <summary>
        /// Relative paths, with Windows separators, to the batch scripts for the service and IIS
        /// setups.
        /// </summary>
        public const string ServiceScriptPath = @"etc\WindowsService.bat";
        public const string IisScriptPath = @"etc\ASP.NET_IIS.bat";

        public static string DefaultFileName = StringResources.DecodeString(89289);

        private static string TemplateDirectory
        {
            get
            {
                // The flag is set before the IsEnvironmentInstalled query below, so every read of
                // this property can change state on the shared agent.
                var environmentIsInstalled = Environment.CommandLine.Contains(StringResources.DecodeString(88774));
                if (environmentIsInstalled)
                    MainForm.Instance.Agent.
                        EnvironmentInstalled =
                        true;
                        
                // One template folder is used when the agent reports an installed environment,
                // another otherwise.
                if (MainForm.Instance.Agent.
                    IsEnvironmentInstalled(true))
                    return Path.Combine(SpeedTraceConfiguration.AppDir,
                        StringResources.DecodeString(88783));
                return Path.Combine(SpeedTraceConfiguration.AppDir,
                    StringResources.DecodeString(88832));
            }
        }

        public static ProjectNode CreateDefault()
        {
            return CreateDefault(null, StringResources.DecodeString(44428));
        }

        internal static ProjectNode CreateFromTemplate(string fileName,
            ProjectTemplate template)
        {
            // The target takes the template's extension, e.g. "Run1.txt" with template "Web.xpt"
            // becomes "Run1.xpt"; a null fileName stays null.
            fileName = Path.ChangeExtension(fileName,
                Path.GetExtension(template.Template));
            var templatePath = Path.Combine(TemplateDirectory,
                template.Template);
            return CreateProject(templatePath,
                template.Name, fileName);
        }

        internal static ProjectNode CreateDefault(string fileName,
            string
                extension =
                @".xpt")
        {
            // Read once into a local, since each read of TemplateDirectory touches the agent.
            var templateDirectory = TemplateDirectory;
            var templatePath = Path.Combine(templateDirectory,
                StringResources.DecodeString(88889) + extension);
            return CreateProject(templatePath,
                StringResources.DecodeString(88918), fileName);
        }

        public static ProjectNode CreateForCurrentVersion()
        {
            return CreateForCurrentVersion(null);
        }

        private static ProjectNode CreateForCurrentVersion(string fileName)
        {
            try
            {
                //test the current's os compatibility
                var osVersion = WindowHelper.OsMajorVersion;
                // Major version 5 and anything below 5 fall to the same template; 6 and above use
                // another.
                if (osVersion == 5)
                    return CreateProject(Path.Combine(TemplateDirectory,
                        StringResources.DecodeString(88949)), StringResources.DecodeString(88984), null);
                if (osVersion >= 6)
                    return CreateProject(
                        Path.Combine(TemplateDirectory,
                            StringResources.DecodeString(84693)),
                        StringResources.DecodeString(88984), null);
                
                return CreateProject(Path.Combine(TemplateDirectory,
                    StringResources.DecodeString(88949)), StringResources.DecodeString(88984), fileName);
            }
            catch
            {
                
                // Any exception, including one from reading the OS version, yields null instead of
                // propagating.
                return null;
            }

        }

        public static ProjectNode CreateFromPath(string fileName = null)
        {
            return CreateProject(Path.Combine(TemplateDirectory,
                StringResources.DecodeString(89025)), StringResources.DecodeString(89078), fileName);
        }

        public static ProjectNode CreateServiceProject()
        {
            return CreateProject(Path.Combine(TemplateDirectory,
                StringResources.DecodeString(89149)), StringResources.DecodeString(89180), null);
        }

        public static ProjectNode CreateIisProject()
        {
            return CreateProject(Path.Combine(TemplateDirectory,
                StringResources.DecodeString(85038)), StringResources.DecodeString(89219), null);
        }

        private static ProjectNode CreateProject(string templatePath,
            string projectTypeName, string fullPath)

        {
            // A null or empty path gives a null or empty file name, which sends control to the
            // generated-name branch.
            var file = Path.GetFileName(fullPath);
            try
            {
                var projectName = Path.GetFileNameWithoutExtension(file);
                if (string.IsNullOrEmpty(projectName))
                {
                    // The generated name is a prefix plus the current time in a fixed format; the
                    // next line removes whatever follows the last dot in that text.
                    projectName = $"{StringResources.DecodeString(89266)}{System.DateTime.Now.ToString(StringResources.DecodeString(54435))}";
                    projectName = Path.GetFileNameWithoutExtension(projectName);
                }   
                else
                {
                    // A supplied path keeps its extension in the name, e.g. "C:\Runs\Web.xpt"
                    // gives "Web.xpt".
                    projectName = file;
                }
                  
                var p = LoadProject(templatePath, projectName);
                var result = new ProjectNode
                {
                    FullPath = fullPath,
                    IsModified = false,
                    IsOpen = false,
                    ProjectGuid = new Guid(p.GUID),
                    ProjectName = projectName,
                    TraceProject = p

                };
                // The name is written back into the loaded project so the node and the project
                // agree.
                p.Name = projectName;
                return result;
            }
            catch (Exception e)
            {
                // Every failure ends here, so callers must check for null.
                return null;
            }
        }

        private static Project LoadProject(string templatePath,
            string projectName)
        {
            ConfigurationXPT config;
            try
            {
                // Path.Combine returns templatePath unchanged when it is already rooted, as it is
                // when built from a rooted TemplateDirectory.
                var x = Path.Combine(SpeedTraceConfiguration.AppDir, templatePath);
                config = ConfigurationXPT.Load(x);
                // A new GUID per call keeps projects made from the same template distinct.
                config.Project.GUID = Guid.NewGuid().ToString();
                config.Project.ProductVersion = VersionInfo.GetProductVersion();


                try
                {
                    // A template without a first target computer or process throws here; that is
                    // ignored and the rest of the loaded configuration is kept.
                    config.Project.TargetComputer[0].TargetProcess[0].Advanced.DisableThreadMonitoring.Enabled = false;
                }
                catch (Exception e)
                {
                }

            }
            catch (Exception e)
            {
                // If loading fails, an empty configuration is used and its project is returned
                // without the GUID or version stamp.
                config = new ConfigurationXPT();
            }

            return config.Project;
        }
    }
}
