using System;
using System.Xml;

namespace App
{
    /// <summary>Reads the GUID attributes at the root of a project or trace file.</summary>
    public static class GuidResolver
    {
        /// <summary>The file's own GUID; empty when the file has none or can't be read.</summary>
        public static Guid GetGuid(string path)
        {
            return ReadRootGuid(path, "GUID");
        }

        /// <summary>The GUID of the project that recorded a trace file.</summary>
        public static Guid GetProjectGuid(string path)
        {
            return ReadRootGuid(path, "GenerationProjectGUID");
        }

        private static Guid ReadRootGuid(string path, string attribute)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(path, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
                {
                    if (reader.MoveToContent() == XmlNodeType.Element)
                    {
                        Guid guid;
                        if (Guid.TryParse(reader.GetAttribute(attribute), out guid))
                            return guid;
                    }
                }
            }
            catch (Exception)
            {
            }
            return Guid.Empty;
        }
    }
}
