/*
 * Reads a profile-filter XML file and returns it as the current ProfileFilter type, upgrading
 * files written in either of two older layouts. The entry method builds a
 * ceb97dc3a624ebbf9882f9e09a3a19ec4 object from the same path and checks its version field against
 * three values in turn. It then deserializes with the XmlSerializer type that matches. Results in
 * an older layout go through a ConvertFilter overload, which starts from a fresh filter stamped
 * with the current versions and copies every entry field by field. All three reads share one
 * reader setup that refuses DTDs and external resolution.
 */
using Pelreza.SpeedTrace.Migration.ProfileFilterV1_3;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
namespace A
{
    /// <summary>
    /// Exposes the class to COM clients in addition to .NET callers.
    /// </summary>
    [ComVisible(true)]
    public class c44c90a1a467b5b72598622908891d954
    {
        /// <summary>
        /// Empty public parameterless constructor; COM clients can only create the class through a
        /// constructor like this one.
        /// </summary>
        public c44c90a1a467b5b72598622908891d954()
        {
        }
        /// <summary>
        /// Reads the file at filePath and returns a current-format ProfileFilter. The version is
        /// decided first and the file is then read again by one of three branches. A version
        /// matching none of them throws NotImplementedException, and deserialization errors such as
        /// malformed XML propagate to the caller.
        /// </summary>
        public static ProfileFilter c8a795f5d3d67003b3dabed755a2580c8(string filePath)
        {
            ceb97dc3a624ebbf9882f9e09a3a19ec4 versionInfo = new ceb97dc3a624ebbf9882f9e09a3a19ec4(filePath);
            // First older layout: read as c4207acadb4cb285788c2583ddeaf451b, then mapped by the
            // matching ConvertFilter overload.
            if (versionInfo.c6ed3727f8af342e3d5dbcb4880584d5f == c6f79375aeaa0ec6877af480ffa55070e.c78198e957fa7ad5a8f011979fd33b7ac(1036))
            {
                c4207acadb4cb285788c2583ddeaf451b olderFilter = null;
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(c4207acadb4cb285788c2583ddeaf451b));
                StreamReader streamReader = new StreamReader(filePath);
                // XmlReader reads the raw BaseStream, so the encoding is detected from the bytes
                // and the XML declaration rather than from the StreamReader.
                olderFilter = (c4207acadb4cb285788c2583ddeaf451b)xmlSerializer.Deserialize(XmlReader.Create(streamReader.BaseStream, CreateReaderSettings()));
                // Closing the StreamReader also closes its underlying file stream.
                streamReader.Close();
                return ConvertFilter(olderFilter);
            }
            else
            {
                // Second older layout: a different source type whose members have other names, so
                // it needs its own ConvertFilter overload.
                if (versionInfo.c6ed3727f8af342e3d5dbcb4880584d5f == c6f79375aeaa0ec6877af480ffa55070e.c78198e957fa7ad5a8f011979fd33b7ac(1043))
                {
                    c00919b1af4de90a84f461333e683289d legacyFilter = null;
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(c00919b1af4de90a84f461333e683289d));
                    StreamReader streamReader = new StreamReader(filePath);
                    legacyFilter = (c00919b1af4de90a84f461333e683289d)xmlSerializer.Deserialize(XmlReader.Create(streamReader.BaseStream, CreateReaderSettings()));
                    streamReader.Close();
                    return ConvertFilter(legacyFilter);
                }
                else
                {
                    // The current schema version is deserialized straight into ProfileFilter and
                    // returned unchanged. Its SchemaVersion and ProductVersion are whatever the
                    // file contains, not restamped.
                    if (versionInfo.c6ed3727f8af342e3d5dbcb4880584d5f == ceb97dc3a624ebbf9882f9e09a3a19ec4.c0b725892ad3a7827b6d92d5a46ba7900)
                    {
                        ProfileFilter profileFilter = null;
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProfileFilter));
                        StreamReader streamReader = new StreamReader(filePath);
                        profileFilter = (ProfileFilter)xmlSerializer.Deserialize(XmlReader.Create(streamReader.BaseStream, CreateReaderSettings()));
                        streamReader.Close();
                        return profileFilter;
                    }
                    else
                    {
                        // Any other version value, including one that cannot be read, ends here
                        // with an exception instead of a partial result.
                        throw new NotImplementedException(c6f79375aeaa0ec6877af480ffa55070e.c78198e957fa7ad5a8f011979fd33b7ac(1057));
                    }
                }
            }
        }

        /// <summary>
        /// Creates an empty filter stamped with the current schema version and the product version
        /// taken from ceb97dc3a624ebbf9882f9e09a3a19ec4. Both converters start from it, so upgraded
        /// filters carry the same versions as newly created ones.
        /// </summary>
        public static ProfileFilter c86f41f6442cbf4a2f8810a8e992bc2c9()
        {
            ProfileFilter profileFilter = new ProfileFilter();
            profileFilter.SchemaVersion = ceb97dc3a624ebbf9882f9e09a3a19ec4.c0b725892ad3a7827b6d92d5a46ba7900;
            string productVersion = ceb97dc3a624ebbf9882f9e09a3a19ec4.cfd7563925f64c7f780699e382bdb80a3();
            profileFilter.ProductVersion = productVersion;
            return profileFilter;
        }

        /// <summary>
        /// Builds fresh reader settings for each read. With DtdProcessing.Prohibit, a DOCTYPE in
        /// the file raises XmlException, and the null XmlResolver stops any external resources from
        /// being fetched.
        /// </summary>
        private static XmlReaderSettings CreateReaderSettings()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return settings;
        }

        /// <summary>
        /// Maps the first older layout onto the current one. The target array has the same length
        /// and order as the source entries, so three source entries give three target entries and
        /// zero give an empty array. A null entry array, or a null range object in any entry,
        /// throws NullReferenceException.
        /// </summary>
        private static ProfileFilter ConvertFilter(c4207acadb4cb285788c2583ddeaf451b source)
        {
            ProfileFilter profileFilter = c86f41f6442cbf4a2f8810a8e992bc2c9();
            profileFilter.ProfileFilterEntry = new ProfileFilterProfileFilterEntry[source.caa55c665a5c6e855fd269ef8d9860a91.Length];
            int num = 0;
            while (num < source.caa55c665a5c6e855fd269ef8d9860a91.Length)
            {
                profileFilter.ProfileFilterEntry[num] = new ProfileFilterProfileFilterEntry();
                profileFilter.ProfileFilterEntry[num].Included = source.caa55c665a5c6e855fd269ef8d9860a91[num].Included;
                profileFilter.ProfileFilterEntry[num].Excluded = source.caa55c665a5c6e855fd269ef8d9860a91[num].Excluded;
                profileFilter.ProfileFilterEntry[num].FunctionPattern = source.caa55c665a5c6e855fd269ef8d9860a91[num].FunctionPattern;
                profileFilter.ProfileFilterEntry[num].ModulePath = source.caa55c665a5c6e855fd269ef8d9860a91[num].ModulePath;
                // Each entry gets its own new range objects, and only the numeric bounds are
                // copied, so the result shares no range instances with the source.
                profileFilter.ProfileFilterEntry[num].RangeNumberOfCalls = new ProfileFilterProfileFilterEntryRangeNumberOfCalls();
                profileFilter.ProfileFilterEntry[num].RangeNumberOfCalls.Maximum = source.caa55c665a5c6e855fd269ef8d9860a91[num].RangeNumberOfCalls.Maximum;
                profileFilter.ProfileFilterEntry[num].RangeNumberOfCalls.Minimum = source.caa55c665a5c6e855fd269ef8d9860a91[num].RangeNumberOfCalls.Minimum;
                profileFilter.ProfileFilterEntry[num].RangeSUMOwnTime = new ProfileFilterProfileFilterEntryRangeSUMOwnTime();
                profileFilter.ProfileFilterEntry[num].RangeSUMOwnTime.Maximum = source.caa55c665a5c6e855fd269ef8d9860a91[num].RangeSUMOwnTime.Maximum;
                profileFilter.ProfileFilterEntry[num].RangeSUMOwnTime.Minimum = source.caa55c665a5c6e855fd269ef8d9860a91[num].RangeSUMOwnTime.Minimum;
                profileFilter.ProfileFilterEntry[num].RangeSUMTotalTime = new ProfileFilterProfileFilterEntryRangeSUMTotalTime();
                profileFilter.ProfileFilterEntry[num].RangeSUMTotalTime.Maximum = source.caa55c665a5c6e855fd269ef8d9860a91[num].RangeSUMTotalTime.Maximum;
                profileFilter.ProfileFilterEntry[num].RangeSUMTotalTime.Minimum = source.caa55c665a5c6e855fd269ef8d9860a91[num].RangeSUMTotalTime.Minimum;
                profileFilter.ProfileFilterEntry[num].Thread = source.caa55c665a5c6e855fd269ef8d9860a91[num].Thread;
                // No source field feeds this flag, so every converted entry starts with ancestor
                // expansion turned off.
                profileFilter.ProfileFilterEntry[num].ExpandAnchestors = false;
                num++;
            }
            return profileFilter;
        }

        /// <summary>
        /// Maps the second older layout with the same shape as the overload above, but the source
        /// member names differ. Included, Excluded, FunctionPattern, ModulePath and Thread come
        /// from the five scalar members. The three range members feed RangeNumberOfCalls,
        /// RangeSUMOwnTime and RangeSUMTotalTime in that order.
        /// </summary>
        private static ProfileFilter ConvertFilter(c00919b1af4de90a84f461333e683289d source)
        {
            ProfileFilter profileFilter = c86f41f6442cbf4a2f8810a8e992bc2c9();
            profileFilter.ProfileFilterEntry = new ProfileFilterProfileFilterEntry[source.caa55c665a5c6e855fd269ef8d9860a91.Length];
            for (int num = 0; num < source.caa55c665a5c6e855fd269ef8d9860a91.Length; num++)
            {
                profileFilter.ProfileFilterEntry[num] = new ProfileFilterProfileFilterEntry();
                profileFilter.ProfileFilterEntry[num].Included = source.caa55c665a5c6e855fd269ef8d9860a91[num].c085987e55a5c97da12e27744f0ddb5ad;
                profileFilter.ProfileFilterEntry[num].Excluded = source.caa55c665a5c6e855fd269ef8d9860a91[num].c9ed1f16f51fa74399856ab8f136f9cd6;
                profileFilter.ProfileFilterEntry[num].FunctionPattern = source.caa55c665a5c6e855fd269ef8d9860a91[num].c5793d37fa08c64366592fe1dc4105334;
                profileFilter.ProfileFilterEntry[num].ModulePath = source.caa55c665a5c6e855fd269ef8d9860a91[num].c35638027a6c4332c8f633325b12c3447;
                profileFilter.ProfileFilterEntry[num].RangeNumberOfCalls = new ProfileFilterProfileFilterEntryRangeNumberOfCalls();
                // In every range, c2f4e20a5002b006a45e14fc775e1e080 supplies Maximum and
                // c9f414281217c2afff56ac7a217b17f0b supplies Minimum. Keep the two paired this way
                // if the mapping is changed.
                profileFilter.ProfileFilterEntry[num].RangeNumberOfCalls.Maximum = source.caa55c665a5c6e855fd269ef8d9860a91[num].cb98bbc5b078ee53fb753e87b7ef7f05e.c2f4e20a5002b006a45e14fc775e1e080;
                profileFilter.ProfileFilterEntry[num].RangeNumberOfCalls.Minimum = source.caa55c665a5c6e855fd269ef8d9860a91[num].cb98bbc5b078ee53fb753e87b7ef7f05e.c9f414281217c2afff56ac7a217b17f0b;
                profileFilter.ProfileFilterEntry[num].RangeSUMOwnTime = new ProfileFilterProfileFilterEntryRangeSUMOwnTime();
                profileFilter.ProfileFilterEntry[num].RangeSUMOwnTime.Maximum = source.caa55c665a5c6e855fd269ef8d9860a91[num].ce2d8519320c73fc080f4f6eb76d43a9e.c2f4e20a5002b006a45e14fc775e1e080;
                profileFilter.ProfileFilterEntry[num].RangeSUMOwnTime.Minimum = source.caa55c665a5c6e855fd269ef8d9860a91[num].ce2d8519320c73fc080f4f6eb76d43a9e.c9f414281217c2afff56ac7a217b17f0b;
                profileFilter.ProfileFilterEntry[num].RangeSUMTotalTime = new ProfileFilterProfileFilterEntryRangeSUMTotalTime();
                profileFilter.ProfileFilterEntry[num].RangeSUMTotalTime.Maximum = source.caa55c665a5c6e855fd269ef8d9860a91[num].c8e087676e65a7140506e1661ddbe0e49.c2f4e20a5002b006a45e14fc775e1e080;
                profileFilter.ProfileFilterEntry[num].RangeSUMTotalTime.Minimum = source.caa55c665a5c6e855fd269ef8d9860a91[num].c8e087676e65a7140506e1661ddbe0e49.c9f414281217c2afff56ac7a217b17f0b;
                profileFilter.ProfileFilterEntry[num].Thread = source.caa55c665a5c6e855fd269ef8d9860a91[num].c5f8d68fd2e947ea5cf3fd76df985cfab;
                // Set to false explicitly, matching the other overload, since this layout supplies
                // no value for it.
                profileFilter.ProfileFilterEntry[num].ExpandAnchestors = false;
            }
            return profileFilter;
        }
    }
}
