/*
 * Reads a profile filter XML file written in one of three schema versions and always hands back
 * the newest filter type. A VersionInfo built from the file supplies the schema version string,
 * and LoadOutput uses it to pick the XmlSerializer type for that version. The two older versions
 * are then passed to an upgrade method. Each upgrade method starts from CreateDefaultProfileFilter
 * and copies every entry field by field into the newest types. The file is opened once by
 * VersionInfo and again for deserialization.
 */
namespace Pelreza.SpeedTrace.Migration
{
    using System;
    using System.IO;
    using System.Xml.Serialization;
    using Pelreza.SpeedTrace.Migration.ProfileFilterV1_3;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Marks the public type as visible to COM clients.
    /// </summary>
    [ComVisible(true)]
    public class ProfileFilterConverter
    {
        /// <summary>
        /// Loads the version of the included profile filter into the properly versioned object
        /// </summary>
        /// <param name="fileName">The path to the file</param>
        public static ProfileFilter LoadOutput(string fileName)
        {
            // Only SchemaVersion from this object is used, to choose the branch below; the file
            // itself is reread by the serializer.
            VersionInfo v = new VersionInfo(fileName);

            // The versions are compared with ordinary string equality, so the text must match
            // exactly, and the first matching branch returns.
            if (v.SchemaVersion == StringTable.Get(169004))
            {
                ProfileFilterV1_1.ProfileFilter oldFilter = null;

                // The serializer is bound to the V1_1 type, so the file is read exactly as that
                // schema describes it.
                XmlSerializer serializer = new XmlSerializer(typeof(ProfileFilterV1_1.ProfileFilter));
                StreamReader reader = new StreamReader(fileName);
                // Deserialize is given the underlying stream rather than the StreamReader, so
                // XmlSerializer detects the encoding from the XML itself.
                oldFilter = (ProfileFilterV1_1.ProfileFilter)serializer.Deserialize(reader.BaseStream);
                // Closing the reader also closes the file stream it opened.
                reader.Close();

                // An old-format object is never returned as is; it is always converted to the
                // newest type first.
                return UpgradeFrom11(oldFilter);
            }

            if (v.SchemaVersion == StringTable.Get(169011))
            {
                ProfileFilterV1_2.ProfileFilter oldFilter = null;

                XmlSerializer serializer = new XmlSerializer(typeof(ProfileFilterV1_2.ProfileFilter));
                StreamReader reader = new StreamReader(fileName);
                oldFilter = (ProfileFilterV1_2.ProfileFilter)serializer.Deserialize(reader.BaseStream);
                reader.Close();

                return UpgradeFrom12(oldFilter);
            }

            // A file already in the latest schema needs no conversion, so its SchemaVersion and
            // ProductVersion stay as stored, unlike upgraded filters.
            if (v.SchemaVersion == VersionInfo.LatestVersionOfProfileFilter)
            {
                ProfileFilterV1_3.ProfileFilter newFilter = null;

                XmlSerializer serializer = new XmlSerializer(typeof(ProfileFilterV1_3.ProfileFilter));
                StreamReader reader = new StreamReader(fileName);
                newFilter = (ProfileFilterV1_3.ProfileFilter)serializer.Deserialize(reader.BaseStream);
                reader.Close();

                return newFilter;
            }

            // Reached for any version string that matched none of the branches above.
            throw new NotImplementedException(StringTable.Get(169025));
        }

        /// <summary>
        /// Returns an empty ProfileFilter object in the latest schema version
        /// </summary>
        public static ProfileFilterV1_3.ProfileFilter CreateDefaultProfileFilter()
        {
            ProfileFilterV1_3.ProfileFilter newProfile = new ProfileFilterV1_3.ProfileFilter();
            newProfile.SchemaVersion = VersionInfo.LatestVersionOfProfileFilter;
            string productVersion = VersionInfo.GetProductVersion();
            newProfile.ProductVersion = productVersion;

            return newProfile;
        }

        private static ProfileFilterV1_3.ProfileFilter UpgradeFrom11(ProfileFilterV1_1.ProfileFilter oldFilter)
        {
            // Starting from the default filter gives the result the latest schema version and the
            // current product version in place of the old values.
            ProfileFilterV1_3.ProfileFilter newFilter = CreateDefaultProfileFilter();

            // The new array has the same length and the same index order as the old one, so three
            // old entries become new entries 0, 1 and 2. If the old array is null, reading Length
            // throws NullReferenceException.
            newFilter.ProfileFilterEntry = new ProfileFilterV1_3.ProfileFilterProfileFilterEntry[oldFilter.ProfileFilterEntry.Length];
            for (int i = 0; i < oldFilter.ProfileFilterEntry.Length; i++)
            {
                newFilter.ProfileFilterEntry[i] = new ProfileFilterV1_3.ProfileFilterProfileFilterEntry();
                newFilter.ProfileFilterEntry[i].Included = oldFilter.ProfileFilterEntry[i].Included;
                newFilter.ProfileFilterEntry[i].Excluded = oldFilter.ProfileFilterEntry[i].Excluded;
                newFilter.ProfileFilterEntry[i].FunctionPattern = oldFilter.ProfileFilterEntry[i].FunctionPattern;
                newFilter.ProfileFilterEntry[i].ModulePath = oldFilter.ProfileFilterEntry[i].ModulePath;
                // Each range gets a new object of the V1_3 type, because the old range objects
                // belong to a different type; a null old range makes the Maximum read throw.
                newFilter.ProfileFilterEntry[i].RangeNumberOfCalls = new ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeNumberOfCalls();
                newFilter.ProfileFilterEntry[i].RangeNumberOfCalls.Maximum = oldFilter.ProfileFilterEntry[i].RangeNumberOfCalls.Maximum;
                newFilter.ProfileFilterEntry[i].RangeNumberOfCalls.Minimum = oldFilter.ProfileFilterEntry[i].RangeNumberOfCalls.Minimum;
                newFilter.ProfileFilterEntry[i].RangeSUMOwnTime = new ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeSUMOwnTime();
                newFilter.ProfileFilterEntry[i].RangeSUMOwnTime.Maximum = oldFilter.ProfileFilterEntry[i].RangeSUMOwnTime.Maximum;
                newFilter.ProfileFilterEntry[i].RangeSUMOwnTime.Minimum = oldFilter.ProfileFilterEntry[i].RangeSUMOwnTime.Minimum;
                newFilter.ProfileFilterEntry[i].RangeSUMTotalTime = new ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeSUMTotalTime();
                newFilter.ProfileFilterEntry[i].RangeSUMTotalTime.Maximum = oldFilter.ProfileFilterEntry[i].RangeSUMTotalTime.Maximum;
                newFilter.ProfileFilterEntry[i].RangeSUMTotalTime.Minimum = oldFilter.ProfileFilterEntry[i].RangeSUMTotalTime.Minimum;
                // Thread is copied unchanged, like the include, exclude, pattern and module fields
                // above.
                newFilter.ProfileFilterEntry[i].Thread = oldFilter.ProfileFilterEntry[i].Thread;

                // In the Filter view window, the ancestors are collapsed, hence the default value is false; In the call tree view, they're not
                // collapsed, and hence should be changed to true after migration.
                newFilter.ProfileFilterEntry[i].ExpandAnchestors = false;
            }

            return newFilter;
        }

        /// <summary>
        /// Applies the same field mapping as UpgradeFrom11 to V1_2 input. Only the fields assigned
        /// below are carried over, so anything else on a V1_2 entry is dropped.
        /// </summary>
        private static ProfileFilterV1_3.ProfileFilter UpgradeFrom12(ProfileFilterV1_2.ProfileFilter oldFilter)
        {
            ProfileFilterV1_3.ProfileFilter newFilter = CreateDefaultProfileFilter();

            // Sized to the old entry count so the index-for-index copy below keeps the original
            // order.
            newFilter.ProfileFilterEntry = new ProfileFilterV1_3.ProfileFilterProfileFilterEntry[oldFilter.ProfileFilterEntry.Length];

            for (int i = 0; i < oldFilter.ProfileFilterEntry.Length; i++)
            {
                newFilter.ProfileFilterEntry[i] = new ProfileFilterV1_3.ProfileFilterProfileFilterEntry();
                newFilter.ProfileFilterEntry[i].Included = oldFilter.ProfileFilterEntry[i].Included;
                newFilter.ProfileFilterEntry[i].Excluded = oldFilter.ProfileFilterEntry[i].Excluded;
                newFilter.ProfileFilterEntry[i].FunctionPattern = oldFilter.ProfileFilterEntry[i].FunctionPattern;
                newFilter.ProfileFilterEntry[i].ModulePath = oldFilter.ProfileFilterEntry[i].ModulePath;
                // As in UpgradeFrom11, every range is rebuilt as a V1_3 object, and its bounds are
                // copied from the old range, which must not be null.
                newFilter.ProfileFilterEntry[i].RangeNumberOfCalls = new ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeNumberOfCalls();
                newFilter.ProfileFilterEntry[i].RangeNumberOfCalls.Maximum = oldFilter.ProfileFilterEntry[i].RangeNumberOfCalls.Maximum;
                newFilter.ProfileFilterEntry[i].RangeNumberOfCalls.Minimum = oldFilter.ProfileFilterEntry[i].RangeNumberOfCalls.Minimum;
                newFilter.ProfileFilterEntry[i].RangeSUMOwnTime = new ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeSUMOwnTime();
                newFilter.ProfileFilterEntry[i].RangeSUMOwnTime.Maximum = oldFilter.ProfileFilterEntry[i].RangeSUMOwnTime.Maximum;
                newFilter.ProfileFilterEntry[i].RangeSUMOwnTime.Minimum = oldFilter.ProfileFilterEntry[i].RangeSUMOwnTime.Minimum;
                newFilter.ProfileFilterEntry[i].RangeSUMTotalTime = new ProfileFilterV1_3.ProfileFilterProfileFilterEntryRangeSUMTotalTime();
                newFilter.ProfileFilterEntry[i].RangeSUMTotalTime.Maximum = oldFilter.ProfileFilterEntry[i].RangeSUMTotalTime.Maximum;
                newFilter.ProfileFilterEntry[i].RangeSUMTotalTime.Minimum = oldFilter.ProfileFilterEntry[i].RangeSUMTotalTime.Minimum;
                newFilter.ProfileFilterEntry[i].Thread = oldFilter.ProfileFilterEntry[i].Thread;

                // In the Filter view window, the ancestors are collapsed, hence the default value is false; In the call tree view, they're not
                // collapsed, and hence should be changed to true after migration.
                newFilter.ProfileFilterEntry[i].ExpandAnchestors = false;
            }

            // The returned filter reports the latest schema version, not the 1.2 version it was
            // read from.
            return newFilter;
        }
    }
}
