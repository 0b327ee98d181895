/*
 * Tree node describing a project template: each node holds a name, icon, template and project
 * name, plus a list of child nodes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace App
{
    public class ProjectTemplate
    {
        public List<ProjectTemplate> Children { get; private set; }
        public string Name { get; set; }
        public string Template { get; private set; }
        public string Icon { get; private set; }
        public string ProjectName { get; private set; }

        public ProjectTemplate() {
            Children = new List<ProjectTemplate>();
        }

        /// <summary>
        /// Creates the child with all four values set and returns it, so callers can keep adding
        /// grandchildren. Template, Icon and ProjectName can be set only this way.
        /// </summary>
        public ProjectTemplate AddChild(String name, String icon, String template, String projName)
        {
            ProjectTemplate newNode = new ProjectTemplate() { Name = name, Icon = icon, Template = template, ProjectName = projName };

            Children.Add(newNode);
            return newNode;
        }
    }
}
