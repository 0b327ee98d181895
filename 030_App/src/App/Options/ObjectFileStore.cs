/*
 * Persists one object of type T as XML at a single file path and reads it back, with a separate
 * reader for a SOAP-formatted file. The object given to the constructor is what every save writes.
 * It is also what LoadFromFile writes out and returns when the file is missing. The XML methods do
 * not throw to their callers: each failure is written to the trace and passed to
 * SaveClientException, and the load methods then return default(T). When T is the workspace folder
 * manager, a failed load falls back to a sibling default file that CreateDefaultWorkspaceFile
 * writes and LoadIfExists reads.
 */
namespace App.Options
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using System.IO;
    using System.Text;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using System.Runtime.Serialization.Formatters;
    using System.Runtime.Serialization.Formatters.Soap;

    public class ObjectFileStore<T>
    {
        T data;
        string filePath;
        string soapPath;

        /// <summary>
        /// Constructor used to construct serialization and assigning fields
        /// </summary>
        /// <param name="data">Data source used for serialization</param>
        /// <param name="path">Relative path</param>
        public ObjectFileStore(T data,string path,string soapPath)
        {
            this.data = data;
            filePath = path;
            this.soapPath = soapPath;
        }

        /// <summary>
        /// Throw XML for Preferences
        /// </summary>
        public void SaveToFile()
        {
            try
            {
                Stream stream;
                // An existing file is truncated so that a shorter document leaves no stale tail. A
                // missing file is created, and CreateNew throws into the catch if the file appears
                // in between.
                if (File.Exists(filePath))
                {
                    stream = File.Open(filePath, FileMode.Truncate);
                }
                else
                {
                    stream = File.Open(filePath, FileMode.CreateNew);
                }
                // File.Open either returns a stream or throws, so this check only guards the
                // serialize step.
                if (stream != null)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(stream, data);
                    stream.Close();
                }
            }
            catch (Exception ist)
            {
                System.Diagnostics.Trace.WriteLine(ist.ToString());
                Pelreza.SpeedTrace.TraceAgent.RemoteObject.Msg.SaveClientException(ist.ToString());
            }
        }

        /// <summary>
        /// Read XMl for proparites
        /// </summary>
        /// <returns>PRopertise class</returns>
        public T LoadFromFile()
        {
            Stream stream = null;
            T result;
            result = default(T);
            try
            {
                // A missing file is seeded with the constructor's object, and that same object is
                // returned, so a first run both creates the file and gets usable values.
                if (File.Exists(filePath))
                {
                    StreamReader reader = new StreamReader(filePath);
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    result = (T)serializer.Deserialize(reader);
                    reader.Close();
                }
                else
                {
                    stream = File.Open(filePath, FileMode.CreateNew);
                    if (stream != null)
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(T));
                        serializer.Serialize(stream, data);
                        stream.Close();
                        result = data;
                    }
                }
            }
            catch (System.Xml.XmlException XException)
            {
                // An XmlException leaves result at default(T) and does not take the workspace
                // fallback below.
                System.Diagnostics.Trace.WriteLine(XException.ToString());
                Pelreza.SpeedTrace.TraceAgent.RemoteObject.Msg.SaveClientException(XException.ToString());
            }
            catch (Exception ecept)
            {
                // XmlSerializer.Deserialize reports malformed documents as
                // InvalidOperationException, so unreadable content usually reaches this branch
                // rather than the one above.
                System.Diagnostics.Trace.WriteLine(ecept.ToString());
                Pelreza.SpeedTrace.TraceAgent.RemoteObject.Msg.SaveClientException(ecept.ToString());
                if (typeof(T).Equals(typeof(Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolderMgr)))
                {
                    System.Diagnostics.Trace.WriteLine(StringTable.GetString(0x40d3));
                    // Drops the last four characters, such as a ".xml" extension, and appends a
                    // table string. For "ws.xml" (length 6) the base is "ws". Math.Max stops a
                    // path shorter than four characters from making Substring throw, leaving only
                    // the appended string.
                    string path = filePath.Substring(0, Math.Max(0, filePath.Length - 4)) +
                    StringTable.GetString(0x4110);
                    CreateDefaultWorkspaceFile(path);
                    // Gives default(T) if the default file could neither be written nor read.
                    result = LoadIfExists(path);
                }
            }
            return result;
        }

        /// <summary>
        /// Read XML iff file exists
        /// </summary>
        /// <param name="path">Relative path</param>
        /// <returns>Read properties</returns>
        T LoadIfExists(string path)
        {
            T result;
            result = default(T);
            try
            {
                // A missing file is not treated as an error here; result simply stays default(T).
                if (File.Exists(path))
                {
                    StreamReader reader = new StreamReader(path);
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    result = (T)serializer.Deserialize(reader.BaseStream);
                    reader.Close();
                }
            }
            catch (Exception ecept)
            {
                System.Diagnostics.Trace.WriteLine(ecept.ToString());
                Pelreza.SpeedTrace.TraceAgent.RemoteObject.Msg.SaveClientException(ecept.ToString());
            }
            return result;
        }

        /// <summary>
        /// Initialize default workspace folder manager &amp; save
        /// </summary>
        /// <param name="path">Path to save the file in</param>
        void CreateDefaultWorkspaceFile(string path)
        {
            try
            {
                // An existing default file is left untouched, so repeated load failures do not
                // overwrite it.
                if (!File.Exists(path))
                {
                    Stream stream;
                    Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolderMgr folderMgr = new Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolderMgr();
                    // The one folder added has Guid.Empty as its parent GUID and an empty parent
                    // name; its own name comes from the string table.
                    Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolder WorkspaceFolder = new Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolder()
                    {
                        Name = StringTable.GetString(0x4127),
                        ParentFolderGuid = System.Guid.Empty,
                        ParentFolderName = "",
                    };
                    folderMgr.AddFolder(WorkspaceFolder);
                    // The StreamWriter is used only for its BaseStream, and closing that stream
                    // releases the file.
                    stream = new StreamWriter(path).BaseStream;
                    XmlSerializer serializer = new XmlSerializer(typeof(Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolderMgr));
                    serializer.Serialize(stream, folderMgr);
                    stream.Close();
                }
            }
            catch (Exception ecept)
            {
                System.Diagnostics.Trace.WriteLine(ecept.ToString());
                Pelreza.SpeedTrace.TraceAgent.RemoteObject.Msg.SaveClientException(ecept.ToString());
            }
        }

        /// <summary>
        /// Old LIZ read
        /// </summary>
        /// <returns></returns>
        public T LoadFromSoap()
        {
            // result starts as the constructor's object, but a SerializationException replaces it
            // with default(T). Other exceptions, such as a missing soapPath file, are not caught
            // here and reach the caller.
            T result = data;
            try
            {
                StreamReader reader = new StreamReader(soapPath);
                Stream memoryStream;
                string text = reader.ReadToEnd();
                // Before parsing, every occurrence of one table string is replaced with another.
                text = text.Replace(StringTable.GetString(0x4130), StringTable.GetString(0x4173));
                // Encoding.ASCII turns each non-ASCII character into '?', so only ASCII text
                // survives this step unchanged.
                memoryStream = new MemoryStream(Encoding.ASCII.GetBytes(text));
                IFormatter formatter = new SoapFormatter { FilterLevel = TypeFilterLevel.Low };
                result = (T)formatter.Deserialize(memoryStream);
                memoryStream.Close();
                reader.Close();
            }
            catch (System.Runtime.Serialization.SerializationException SException)
            {
                System.Diagnostics.Trace.WriteLine(SException.ToString());
                Pelreza.SpeedTrace.TraceAgent.RemoteObject.Msg.SaveClientException(SException.ToString());
                result = default(T);
            }
            return result;
        }

        /// <summary>
        /// Obsolete lizenstate writer
        /// </summary>
        public void OverwriteXmlFile()
        {
            try
            {
                // File.Create creates or truncates in one call, so the effect matches SaveToFile:
                // filePath is overwritten with the constructor's object.
                Stream stream = File.Create(filePath);
                if (stream != null)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(stream, data);
                    stream.Close();
                }
            }
            catch (Exception ecept)
            {
                System.Diagnostics.Trace.WriteLine(ecept.ToString());
                Pelreza.SpeedTrace.TraceAgent.RemoteObject.Msg.SaveClientException(ecept.ToString());
            }
        }
    }
}
