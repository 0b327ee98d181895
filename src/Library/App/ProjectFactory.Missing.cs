using System.IO;
using Pelreza.SpeedTrace.Migration;

namespace App
{
    /// <summary>The factory methods that the IDE requests and the archive reader call (029's ProjectFactory.cs lacks them).</summary>
    public partial class ProjectFactory
    {
        /// <summary>A project of the given template, saved at the given path.</summary>
        internal static ProjectNode CreateProject(string fullPath, ProjectTemplate template)
        {
            return CreateProject(Path.Combine(TemplateDirectory, template.Template ?? ""), template.Name, fullPath);
        }

        /// <summary>A project with the default settings, not yet saved anywhere.</summary>
        public static ProjectNode CreateDefaultConfig()
        {
            return CreateDefault();
        }

        /// <summary>A project that records a program (its project file path given), as an IDE add-in asks.</summary>
        public static ProjectNode FromExe(string projectFile, string runtimeVersion)
        {
            return CreateFromPath(projectFile);
        }

        /// <summary>A project that records a web application of IIS, named as given, in the projects folder.</summary>
        public static ProjectNode FromIISApp(string projectName)
        {
            ProjectNode node = CreateIisProject();
            if (node != null)
            {
                node.FullPath = Path.Combine(SpeedTraceConfiguration.ProjectDir, projectName);
                node.Name = projectName;
                node.TraceProject.Name = projectName;
            }
            return node;
        }
    }
}
