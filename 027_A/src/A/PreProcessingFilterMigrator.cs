/*
 * Loads a preprocessing-filter XML file and creates new empty filters stamped with the schema
 * version constant and the product version. Load gets the file's schema namespace from
 * SchemaVersionReader and chooses a branch by exact string match. Both branches deserialize into
 * the v1.1 PreProcessingFilter class. The first branch passes the result through Migrate, which
 * returns its argument unchanged; the second returns it directly.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.IO;
using Pelreza.SpeedTrace.Migration.FilterUpdate;

namespace A
{
    [ComVisible(true)]
    public class PreProcessingFilterMigrator
    {

        public static Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilter Load(string fileName)
        {
            SchemaVersionReader schemaReader = new SchemaVersionReader(fileName);

            // Both recognized namespaces are deserialized into the same v1.1 class. Any other
            // namespace falls through to the NotImplementedException.
            if (schemaReader.SchemaNamespace == "http://schemas.speedtrace.example/TraceOutput/v1.1")
            {
                Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilter filter;
                XmlSerializer xs = new XmlSerializer(typeof(Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilter));
                StreamReader sr = new StreamReader(fileName);
                // The serializer reads the raw stream beneath the StreamReader, so the XML
                // declaration and any byte order mark decide how the text is decoded, not the
                // reader.
                filter = (Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilter)xs.Deserialize(sr.BaseStream);
                sr.Close();

                return Migrate(filter);
            }
            else if (schemaReader.SchemaNamespace == SchemaVersionReader.PreProcessingFilterSchemaNamespace)
            {
                Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilter ppf;
                XmlSerializer xs =
                    new XmlSerializer(typeof(Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilter));
                StreamReader sr = new StreamReader(fileName);
                ppf = (Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilter)xs.Deserialize(sr.BaseStream);
                sr.Close();
                return ppf;
            }

            throw new NotImplementedException(
                "Migration of TraceOutputFile TraceOutput from origin version \"{x} to target TraceOutput State version \"{x} is not implemented.");
        }

        public static Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilter CreatePreProcessingFilter()
        {
            Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilter filter = new Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilter();
            // A new filter carries the schema version constant and the product version reported by
            // SchemaVersionReader, whereas Load returns a filter exactly as its file held it.
            filter.SchemaVersion = SchemaVersionReader.PreProcessingFilterSchemaVersion;

            string productVersion = SchemaVersionReader.GetProductVersion();

            filter.ProductVersion = productVersion;
            return filter;
        }

        private static Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilter Migrate(Pelreza.SpeedTrace.Migration.PreprocessingFilterV1_1.PreProcessingFilter source)
        {
            return source;
        }



    }
}
