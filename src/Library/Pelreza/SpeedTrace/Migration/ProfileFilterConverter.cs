/*
 * Loads a profile filter XML file written in any supported schema version and returns it as the
 * current ProfileFilter type. LoadOutput gets the file's schema version from VersionInfo,
 * deserializes the file with an XmlSerializer built for the matching type, and hands older
 * versions to a ConvertTo1_3 overload. That overload copies each entry into a new filter made by
 * CreateDefaultProfileFilter. A converted filter therefore carries the latest schema version and
 * the running product version instead of the values stored in the file.
 */
using System;
using System.IO;
using System.Xml.Serialization.Configuration;
using System.Xml.Serialization;

using SpeedTraceProfileFilterV1_1 = Pelreza.SpeedTrace.Migration.ProfileFilterV1_1.ProfileFilter;
using SpeedTraceProfileFilterV1_2 = Pelreza.SpeedTrace.Migration.ProfileFilterV1_2.ProfileFilter;
using Pelreza.SpeedTrace.Migration.ProfileFilterV1_3;

namespace Pelreza.SpeedTrace.Migration
{
    /// <summary>
    /// All members that do work are static and the class keeps no state, so an instance is not
    /// needed to load or convert a filter.
    /// </summary>
    public class ProfileFilterConverter
    {
        public ProfileFilterConverter()
        {
        }

        /// <summary>
        /// The version check must come first because each schema version needs a serializer built
        /// for its own type. For example, a file reporting "1.2" is read as the 1.2 type and then
        /// converted. A file already at the latest version is returned as read.
        /// </summary>
        public static ProfileFilter LoadOutput(String fileName)
        {
            VersionInfo info = new VersionInfo(fileName);
            // Versions are matched as exact strings, so a value such as "1.20" matches none of the
            // branches and ends in the exception below.
            if (info.SchemaVersion == "1.2")
            {
                SpeedTraceProfileFilterV1_2 version1_2 = null;

                XmlSerializer serializer = new XmlSerializer(typeof(SpeedTraceProfileFilterV1_2));

                System.IO.StreamReader sr = new System.IO.StreamReader(fileName);
                // The serializer reads the reader's underlying stream directly, and Close then
                // releases the file.
                version1_2 = (SpeedTraceProfileFilterV1_2)serializer.Deserialize(sr.BaseStream);
                sr.Close();

                return ConvertTo1_3(version1_2);
            }
            else if (info.SchemaVersion == "1.1")
            {
                SpeedTraceProfileFilterV1_1 version1_1 = null;

                XmlSerializer serializer = new XmlSerializer(typeof(SpeedTraceProfileFilterV1_1));

                System.IO.StreamReader sr = new System.IO.StreamReader(fileName);
                version1_1 = (SpeedTraceProfileFilterV1_1)serializer.Deserialize(sr.BaseStream);
                sr.Close();

                return ConvertTo1_3(version1_1);
            }
            else if (info.SchemaVersion == VersionInfo.LatestVersionOfProfileFilter)
            {
                ProfileFilter version1_3 = null;
                XmlSerializer serializer = new XmlSerializer(typeof(ProfileFilter));

                System.IO.StreamReader sr = new System.IO.StreamReader(fileName);
                version1_3 = (ProfileFilter)serializer.Deserialize(sr.BaseStream);
                sr.Close();

                return version1_3;
            }
            else
            {
                // Any other version, including an empty one, stops here instead of being read with
                // the wrong type.
                throw new NotImplementedException("Unsupported Profile Filter version");
            }
            
        }

        /// <summary>
        /// Stamps a new filter with the latest schema version and the product version reported by
        /// VersionInfo. No entries are assigned here; the converters set the entry array
        /// themselves.
        /// </summary>
        public static ProfileFilter CreateDefaultProfileFilter()
        {
            ProfileFilter filter = new ProfileFilter();
            filter.SchemaVersion = VersionInfo.LatestVersionOfProfileFilter;
            string sVersion = VersionInfo.GetProductVersion();
            filter.ProductVersion = sVersion;

            return filter;
        }

        private static ProfileFilter ConvertTo1_3(SpeedTraceProfileFilterV1_2 version1_2)
        {
            ProfileFilter output = CreateDefaultProfileFilter();
            // The output array has the same length as the source, so an empty source gives an
            // empty filter. A null source array throws when its Length is read.
            output.ProfileFilterEntry = new ProfileFilterProfileFilterEntry[version1_2.ProfileFilterEntry.Length];
            
            for (int i = 0; i < version1_2.ProfileFilterEntry.Length; i++)
            {
                output.ProfileFilterEntry[i] = new ProfileFilterProfileFilterEntry();
                output.ProfileFilterEntry[i].Included = version1_2.ProfileFilterEntry[i].Included;
                output.ProfileFilterEntry[i].Excluded = version1_2.ProfileFilterEntry[i].Excluded;
                output.ProfileFilterEntry[i].FunctionPattern = version1_2.ProfileFilterEntry[i].FunctionPattern;
                output.ProfileFilterEntry[i].ModulePath = version1_2.ProfileFilterEntry[i].ModulePath;

                // Each range gets a new object and only its Minimum and Maximum are copied, so the
                // result does not share range objects with the deserialized source. A missing
                // source range throws NullReferenceException.
                output.ProfileFilterEntry[i].RangeNumberOfCalls = new ProfileFilterProfileFilterEntryRangeNumberOfCalls();
                output.ProfileFilterEntry[i].RangeNumberOfCalls.Maximum = version1_2.ProfileFilterEntry[i].RangeNumberOfCalls.Maximum;
                output.ProfileFilterEntry[i].RangeNumberOfCalls.Minimum = version1_2.ProfileFilterEntry[i].RangeNumberOfCalls.Minimum;

                output.ProfileFilterEntry[i].RangeSUMOwnTime = new ProfileFilterProfileFilterEntryRangeSUMOwnTime();
                output.ProfileFilterEntry[i].RangeSUMOwnTime.Maximum = version1_2.ProfileFilterEntry[i].RangeSUMOwnTime.Maximum;
                output.ProfileFilterEntry[i].RangeSUMOwnTime.Minimum = version1_2.ProfileFilterEntry[i].RangeSUMOwnTime.Minimum;

                output.ProfileFilterEntry[i].RangeSUMTotalTime = new ProfileFilterProfileFilterEntryRangeSUMTotalTime();
                output.ProfileFilterEntry[i].RangeSUMTotalTime.Maximum = version1_2.ProfileFilterEntry[i].RangeSUMTotalTime.Maximum;
                output.ProfileFilterEntry[i].RangeSUMTotalTime.Minimum = version1_2.ProfileFilterEntry[i].RangeSUMTotalTime.Minimum;

                output.ProfileFilterEntry[i].Thread = version1_2.ProfileFilterEntry[i].Thread;
                // Not taken from the source: every converted entry gets false.
                output.ProfileFilterEntry[i].ExpandAnchestors = false;
            }

            return output;
        }

        /// <summary>
        /// Chosen over the 1.2 overload by the argument's compile-time type.
        /// </summary>
        private static ProfileFilter ConvertTo1_3(SpeedTraceProfileFilterV1_1 version1_1)
        {
            ProfileFilter output = CreateDefaultProfileFilter();
            output.ProfileFilterEntry = new ProfileFilterProfileFilterEntry[version1_1.ProfileFilterEntry.Length];

            for (int i = 0; i < version1_1.ProfileFilterEntry.Length; i++)
            {
                output.ProfileFilterEntry[i] = new ProfileFilterProfileFilterEntry();
                // Included and Excluded are cast to Boolean. Apart from these casts, the copy
                // matches the 1.2 overload field for field.
                output.ProfileFilterEntry[i].Included = (Boolean)version1_1.ProfileFilterEntry[i].Included;
                output.ProfileFilterEntry[i].Excluded = (Boolean)version1_1.ProfileFilterEntry[i].Excluded;
                output.ProfileFilterEntry[i].FunctionPattern = version1_1.ProfileFilterEntry[i].FunctionPattern;
                output.ProfileFilterEntry[i].ModulePath = version1_1.ProfileFilterEntry[i].ModulePath;

                output.ProfileFilterEntry[i].RangeNumberOfCalls = new ProfileFilterProfileFilterEntryRangeNumberOfCalls();
                output.ProfileFilterEntry[i].RangeNumberOfCalls.Maximum = version1_1.ProfileFilterEntry[i].RangeNumberOfCalls.Maximum;
                output.ProfileFilterEntry[i].RangeNumberOfCalls.Minimum = version1_1.ProfileFilterEntry[i].RangeNumberOfCalls.Minimum;

                output.ProfileFilterEntry[i].RangeSUMOwnTime = new ProfileFilterProfileFilterEntryRangeSUMOwnTime();
                output.ProfileFilterEntry[i].RangeSUMOwnTime.Maximum = version1_1.ProfileFilterEntry[i].RangeSUMOwnTime.Maximum;
                output.ProfileFilterEntry[i].RangeSUMOwnTime.Minimum = version1_1.ProfileFilterEntry[i].RangeSUMOwnTime.Minimum;

                output.ProfileFilterEntry[i].RangeSUMTotalTime = new ProfileFilterProfileFilterEntryRangeSUMTotalTime();
                output.ProfileFilterEntry[i].RangeSUMTotalTime.Maximum = version1_1.ProfileFilterEntry[i].RangeSUMTotalTime.Maximum;
                output.ProfileFilterEntry[i].RangeSUMTotalTime.Minimum = version1_1.ProfileFilterEntry[i].RangeSUMTotalTime.Minimum;

                output.ProfileFilterEntry[i].Thread = version1_1.ProfileFilterEntry[i].Thread;
                // As in the 1.2 conversion, this flag is always false after conversion.
                output.ProfileFilterEntry[i].ExpandAnchestors = false;
            }

            return output;
        }
    }
}
