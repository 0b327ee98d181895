namespace Pelreza.SpeedTrace.TraceAgent.Configuration
{
	using System.IO;
	using System.Xml;
	using System.Xml.Serialization;

	/// <summary>
	/// The members of ConfigurationXPT that 031 lacks and its callers use: loading a project
	/// template, the project as XML text, and the configuration text handed to the collector.
	/// </summary>
	public partial class ConfigurationXPT
	{
		/// <summary>
		/// Loads a project file (such as a template); the same as LoadFromFile.
		/// </summary>
		public static ConfigurationXPT Load(string aFilePath)
		{
			return LoadFromFile(aFilePath);
		}

		/// <summary>
		/// The project as XML, written as SaveAs writes it, with or without indentation.
		/// </summary>
		public string ToXml(bool indent)
		{
			XmlSerializer ser = new XmlSerializer(typeof(Pelreza.SpeedTrace.Migration.TraceOutputV1_3.Project));
			StringWriter text = new StringWriter();
			using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = indent }))
			{
				ser.Serialize(writer, Project);
			}
			return text.ToString();
		}

		/// <summary>
		/// The configuration text that the collector of a traced process reads: the process
		/// section and the settings that follow it (see ToSummary).
		/// </summary>
		public string SerializeConfiguration()
		{
			return ToSummary();
		}
	}
}
