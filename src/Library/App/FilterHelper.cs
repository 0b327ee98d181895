using System.IO;
using System.Text;
using System.Xml.Serialization;
using Pelreza.SpeedTrace.Migration.ProfileFilterV1_3;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;

namespace App
{
    /// <summary>
    /// Puts an optimised recording filter, a profile-filter file that the Trace Analyzer or the
    /// Runtime Analyzer writes, into a project's target process.
    /// </summary>
    public static class FilterHelper
    {
        /// <summary>The filter file's entries become the process filter's list.</summary>
        public static void UpdateFilter(ProjectTargetComputerTargetProcessFilter filter, string filterFilePath)
        {
            ApplyList(filter, Load(filterFilePath));
        }

        /// <summary>
        /// The filter file's entries become both the process filter's list and the runtime
        /// analyzer's selective instrumentation (included and excluded patterns, one a line).
        /// </summary>
        public static void UpdateFilter2(ProjectTargetComputerTargetProcessFilter filter, ProjectTargetComputerTargetProcessPerformance performance,
            string snapshotFilePath, string filterFilePath)
        {
            ProfileFilter profileFilter = Load(filterFilePath);
            ApplyList(filter, profileFilter);
            StringBuilder include = new StringBuilder();
            StringBuilder exclude = new StringBuilder();
            foreach (ProfileFilterProfileFilterEntry entry in profileFilter.ProfileFilterEntry ?? new ProfileFilterProfileFilterEntry[0])
            {
                if (entry.Included)
                    include.AppendLine(entry.FunctionPattern);
                if (entry.Excluded)
                    exclude.AppendLine(entry.FunctionPattern);
            }
            performance.PerformanceInstrumentationEnableSelectiveInstrumentation = true;
            performance.PerformanceInstrumentationIncludeEntries = include.ToString();
            performance.PerformanceInstrumentationExcludeEntries = exclude.ToString();
        }

        private static ProfileFilter Load(string filterFilePath)
        {
            using (FileStream stream = File.OpenRead(filterFilePath))
                return (ProfileFilter)new XmlSerializer(typeof(ProfileFilter)).Deserialize(stream);
        }

        private static void ApplyList(ProjectTargetComputerTargetProcessFilter filter, ProfileFilter profileFilter)
        {
            ProfileFilterProfileFilterEntry[] entries = profileFilter.ProfileFilterEntry ?? new ProfileFilterProfileFilterEntry[0];
            ProjectTargetComputerTargetProcessFilterList list = new ProjectTargetComputerTargetProcessFilterList();
            list.Enabled = true;
            list.ListEntry = new ListEntry[entries.Length];
            for (int i = 0; i < entries.Length; i++)
            {
                list.ListEntry[i] = new ListEntry
                {
                    Group = (int)entries[i].Group,
                    GroupSpecified = entries[i].GroupSpecified,
                    Active = entries[i].Included || entries[i].Excluded,
                    Included = entries[i].Included,
                    Excluded = entries[i].Excluded,
                    Value = entries[i].FunctionPattern
                };
            }
            filter.List = list;
        }
    }
}
