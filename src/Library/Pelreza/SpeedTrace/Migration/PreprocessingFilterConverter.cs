/*
 * Loads a preprocessing filter XML file for two recognized schema versions, both deserialized into
 * the V1_1 PreProcessingFilter type. The older branch passes its result through ConvertFrom, which
 * returns it unchanged, and the latest branch returns it directly.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1;

namespace Pelreza.SpeedTrace.Migration
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class PreprocessingFilterConverter
    {
        public PreprocessingFilterConverter()
        {
        }

        /// <summary>
        /// There is no retry or message here: a parse or file error propagates straight to the
        /// caller. Any other version throws NotImplementedException.
        /// </summary>
        public static PreProcessingFilter LoadOutput(string fileName)
        {
            VersionInfo vi = new VersionInfo(fileName);

            if (vi.SchemaVersion == VersionInfo.SchemaVersionOutput_V1_1)
            {
                PreProcessingFilter tempOutput = null;
                XmlSerializer serializer = new XmlSerializer(typeof(PreProcessingFilter));
                StreamReader reader = new StreamReader(fileName);
                tempOutput = (PreProcessingFilter)serializer.Deserialize(reader.BaseStream);
                reader.Close();
                return ConvertFrom(tempOutput);
            }
            if (vi.SchemaVersion == VersionInfo.LatestVersionOfPreprocessingFilter)
            {
                PreProcessingFilter filter = null;
                XmlSerializer serializer = new XmlSerializer(typeof(PreprocessingFilterV1_1.PreProcessingFilter));
                StreamReader reader = new StreamReader(fileName);
                filter = (PreProcessingFilter)serializer.Deserialize(reader.BaseStream);
                reader.Close();
                return filter;
            }
            throw new NotImplementedException("Cannot convert (unkwon version).");
        }

        /// <summary>
        /// Returns a new filter with only SchemaVersion and ProductVersion set.
        /// </summary>
        public static PreProcessingFilter CreateDefault()
        {
            PreProcessingFilter result = new PreProcessingFilter();
            result.SchemaVersion = VersionInfo.LatestVersionOfTraceFilter;
            string productVersion = VersionInfo.GetProductVersion();
            result.ProductVersion = productVersion;
            return result;
        }



        /// <summary>
        /// Identity mapping: the same instance comes back.
        /// </summary>
        private static PreProcessingFilter ConvertFrom(PreProcessingFilter filter)
        {
            return filter;
        }

    }
}
