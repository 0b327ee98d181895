using System.IO;
using System.Xml.Serialization;

namespace App
{
    /// <summary>Deep copies of project settings, made through their XML form.</summary>
    public class ProjectCloner
    {
        public object Clone(object value)
        {
            if (value == null)
                return null;
            XmlSerializer serializer = new XmlSerializer(value.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.Serialize(stream, value);
                stream.Position = 0;
                return serializer.Deserialize(stream);
            }
        }

        public static T Clone<T>(T value) where T : class
        {
            return (T)new ProjectCloner().Clone(value);
        }
    }
}
