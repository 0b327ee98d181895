/*
 * Stores a value of type T as XML at one path and reads a SOAP-formatted copy from a second path.
 * Errors in these methods go to trace output and to a remote message call instead of being thrown;
 * the TRACE symbol defined here keeps the Trace.WriteLine calls compiled in. The file also holds
 * two Windows Forms dialogs: one shows two values read-only, and the other reports progress,
 * posting some of its updates to the UI thread through BeginInvoke. UI text comes from
 * StringResources, which decodes length-prefixed UTF-16 strings out of a decompressed embedded
 * resource. ProviderAdapter exposes one untyped provider object through several interface views.
 */
#define TRACE

namespace App {
	/// <summary>
	/// Each property casts with `as`, so a provider that lacks an interface yields null instead of
	/// throwing, and ViewControl passes that null on through ConfigurationView.
	/// </summary>
	internal class ProviderAdapter {
		private readonly object provider;

		public ProviderAdapter(object provider) {
			this.provider = provider;
		}

		public Pelreza.SpeedTrace.Agent.Tracing.DataProvider.IDataProvider DataProvider {
			get {
				return this.provider as Pelreza.SpeedTrace.Agent.Tracing.DataProvider.IDataProvider;
			}
		}

		public Pelreza.SpeedTrace.Agent.Tracing.DataProvider.UI.IDataProviderUI UiProvider {
			get {
				return this.provider as Pelreza.SpeedTrace.Agent.Tracing.DataProvider.UI.IDataProviderUI;
			}
		}

		/// <summary>
		/// Returns null when the provider has no UI interface; otherwise returns the UI's
		/// ConfigurationControl, which may itself be null.
		/// </summary>
		public Pelreza.SpeedTrace.Agent.Tracing.DataProvider.UI.IDataProviderUIUserControl ConfigurationView {
			get {
				Pelreza.SpeedTrace.Agent.Tracing.DataProvider.UI.IDataProviderUI ui = this.UiProvider;
				if(ui == null) {
					return null;
				} else return ui.ConfigurationControl;
			}
		}

		public System.Windows.Forms.UserControl ViewControl {
			get {
				Pelreza.SpeedTrace.Agent.Tracing.DataProvider.UI.IDataProviderUIUserControl view = this.ConfigurationView;
				if(view == null) {
					return null;
				} else return view.UserControl;
			}
		}
	}

	/// <summary>
	/// The value passed to the constructor is what both save methods write and what LoadOrCreate
	/// returns when it creates a new file; only LoadSoap reads soapPath.
	/// </summary>
	public class XmlFileStore<T> {
		private T value;

		private string xmlPath;

		private string soapPath;

		public XmlFileStore(T value, string xmlPath, string soapPath) {
			this.value = value;
			this.xmlPath = xmlPath;
			this.soapPath = soapPath;
		}

		/// <summary>
		/// An existing file is truncated before writing, so no bytes from a longer earlier version
		/// stay behind its end; a missing file is created with CreateNew.
		/// </summary>
		public void SaveXml() {
			try {
				System.IO.Stream stream;
				if(System.IO.File.Exists(this.xmlPath)) {
					stream = System.IO.File.Open(this.xmlPath, System.IO.FileMode.Truncate);
				} else {
					stream = System.IO.File.Open(this.xmlPath, System.IO.FileMode.CreateNew);
				}

				if(stream != null) {
					System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof (T));
					serializer.Serialize(stream, this.value);
					stream.Close();
				}
			} catch(System.Exception ex) {
				System.Diagnostics.Trace.WriteLine(ex.ToString());
				Pelreza.SpeedTrace.TraceAgent.RemoteObject.Msg.SaveClientException(ex.ToString());
			}
		}

		/// <summary>
		/// If the XML file exists, its contents are deserialized; if not, the stored value is
		/// written to a new file and returned. XmlException is caught first and returns default(T)
		/// without the fallback, and other failures return default(T) unless T is the workspace
		/// folder manager type.
		/// </summary>
		public T LoadOrCreate() {
			System.IO.Stream stream = null;
			T result;
			result = default(T);
			try {
				if(System.IO.File.Exists(this.xmlPath)) {
					System.IO.StreamReader reader = new System.IO.StreamReader(this.xmlPath);
					System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof (T));
					result = (T) serializer.Deserialize(reader);
					reader.Close();
				} else {
					stream = System.IO.File.Open(this.xmlPath, System.IO.FileMode.CreateNew);
					if(stream != null) {
						System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof (T));
						serializer.Serialize(stream, this.value);
						stream.Close();
						result = this.value;
					}
				}
			} catch(System.Xml.XmlException xmlEx) {
				System.Diagnostics.Trace.WriteLine(xmlEx.ToString());
				Pelreza.SpeedTrace.TraceAgent.RemoteObject.Msg.SaveClientException(xmlEx.ToString());
			} catch(System.Exception ex) {
				System.Diagnostics.Trace.WriteLine(ex.ToString());
				Pelreza.SpeedTrace.TraceAgent.RemoteObject.Msg.SaveClientException(ex.ToString());
				if(typeof (T) == typeof (Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolderMgr)) {
					System.Diagnostics.Trace.WriteLine(StringResources.DecodeString(19573));
					// The sibling path drops the last four characters of xmlPath and appends a
					// decoded suffix; a 20-character path keeps its first 16, and Math.Max stops
					// the length going negative for paths shorter than four characters.
					string fallbackPath = this.xmlPath.Substring(0, System.Math.Max(0, this.xmlPath.Length - 4)) + StringResources.DecodeString(19634);
					// The default file has to exist before LoadFallback runs, because LoadFallback
					// returns default(T) when the path is missing.
					this.CreateDefaultFolderFile(fallbackPath);
					result = this.LoadFallback(fallbackPath);
				}
			}

			return result;
		}

		/// <summary>
		/// Returns default(T) when the file is absent or cannot be deserialized, and reports the
		/// exception in the second case.
		/// </summary>
		private T LoadFallback(string path) {
			T result;
			result = default(T);
			try {
				if(System.IO.File.Exists(path)) {
					System.IO.StreamReader reader = new System.IO.StreamReader(path);
					System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof (T));
					result = (T) serializer.Deserialize(reader.BaseStream);
					reader.Close();
				}
			} catch(System.Exception ex) {
				System.Diagnostics.Trace.WriteLine(ex.ToString());
				Pelreza.SpeedTrace.TraceAgent.RemoteObject.Msg.SaveClientException(ex.ToString());
			}

			return result;
		}

		/// <summary>
		/// Writes nothing if the file already exists, so an earlier fallback file is kept.
		/// Otherwise it writes a manager holding one root folder with an empty parent GUID and an
		/// empty parent name.
		/// </summary>
		private void CreateDefaultFolderFile(string path) {
			try {
				if(!System.IO.File.Exists(path)) {
					Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolderMgr folderMgr = new Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolderMgr();
					Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolder folder = new Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolder();
					folder.Name = StringResources.DecodeString(19657);
					folder.ParentFolderGuid = System.Guid.Empty;
					folder.ParentFolderName = "";
					folderMgr.AddFolder(folder);
					System.IO.StreamWriter writer = new System.IO.StreamWriter(path);
					System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof (Pelreza.SpeedTrace.Client.Configuration.Views.WorkspaceFolderMgr));
					serializer.Serialize(writer.BaseStream, folderMgr);
					writer.Close();
				}
			} catch(System.Exception ex) {
				System.Diagnostics.Trace.WriteLine(ex.ToString());
				Pelreza.SpeedTrace.TraceAgent.RemoteObject.Msg.SaveClientException(ex.ToString());
			}
		}

		/// <summary>
		/// Starts from the stored value, reads the whole file as text, swaps one decoded substring
		/// for another, and deserializes the UTF-8 bytes of the result from memory. Only
		/// SerializationException is caught, and it yields default(T); other exceptions, such as a
		/// missing file, reach the caller.
		/// </summary>
		public T LoadSoap() {
			T result = this.value;
			try {
				System.IO.Stream stream;
				System.IO.StreamReader reader = new System.IO.StreamReader(this.soapPath);
				string content = reader.ReadToEnd();
				content = content.Replace(StringResources.DecodeString(19666), StringResources.DecodeString(19733));
				stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(content));
				System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Soap.SoapFormatter();
				result = (T) formatter.Deserialize(stream);
				stream.Close();
				reader.Close();
			} catch(System.Runtime.Serialization.SerializationException ex) {
				System.Diagnostics.Trace.WriteLine(ex.ToString());
				Pelreza.SpeedTrace.TraceAgent.RemoteObject.Msg.SaveClientException(ex.ToString());
				result = default(T);
			}

			return result;
		}

		/// <summary>
		/// File.Create creates the file or truncates it in one call, so the existence check that
		/// SaveXml makes is not needed here.
		/// </summary>
		public void SaveXmlOverwrite() {
			try {
				System.IO.Stream stream = System.IO.File.Create(this.xmlPath);
				if(stream != null) {
					System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof (T));
					serializer.Serialize(stream, this.value);
					stream.Close();
				}
			} catch(System.Exception ex) {
				System.Diagnostics.Trace.WriteLine(ex.ToString());
				Pelreza.SpeedTrace.TraceAgent.RemoteObject.Msg.SaveClientException(ex.ToString());
			}
		}
	}

	/// <summary>
	/// FirstValue and SecondValue have to be set before the form loads, because the Load handler
	/// copies them into the text boxes once; later changes to the properties are not shown.
	/// </summary>
	public class ReadOnlyValueDialog : System.Windows.Forms.Form {
		private System.Windows.Forms.Label firstLabel;

		private System.Windows.Forms.Label generalLabel;

		private System.Windows.Forms.TextBox firstTextBox;

		private System.Windows.Forms.TextBox secondTextBox;

		private System.ComponentModel.Container components = null;

		private string firstValue = "";

		private string secondValue = "";

		public ReadOnlyValueDialog() {
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(this.components != null) {
					this.components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		public string FirstValue {
			get {
				return this.firstValue;
			}
			set {
				this.firstValue = value;
			}
		}

		public string SecondValue {
			get {
				return this.secondValue;
			}
			set {
				this.secondValue = value;
			}
		}

		private void InitializeComponent() {
			this.firstLabel = new System.Windows.Forms.Label();
			this.generalLabel = new System.Windows.Forms.Label();
			this.firstTextBox = new System.Windows.Forms.TextBox();
			this.secondTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			this.firstLabel.Location = new System.Drawing.Point(32, 24);
			this.firstLabel.Name = StringResources.DecodeString(19776);
			this.firstLabel.Size = new System.Drawing.Size(48, 24);
			this.firstLabel.TabIndex = 0;
			this.firstLabel.Text = StringResources.DecodeString(19795);
			this.generalLabel.Location = new System.Drawing.Point(32, 56);
			this.generalLabel.Name = StringResources.DecodeString(6405);
			this.generalLabel.Size = new System.Drawing.Size(48, 24);
			this.generalLabel.TabIndex = 1;
			this.generalLabel.Text = StringResources.DecodeString(19806);
			this.firstTextBox.Location = new System.Drawing.Point(80, 24);
			this.firstTextBox.Name = StringResources.DecodeString(19817);
			this.firstTextBox.Size = new System.Drawing.Size(168, 20);
			this.firstTextBox.TabIndex = 2;
			this.firstTextBox.Text = "";
			this.secondTextBox.Location = new System.Drawing.Point(80, 56);
			this.secondTextBox.Name = StringResources.DecodeString(19840);
			this.secondTextBox.Size = new System.Drawing.Size(448, 20);
			this.secondTextBox.TabIndex = 3;
			this.secondTextBox.Text = "";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(592, 109);
			this.Controls.Add(this.secondTextBox);
			this.Controls.Add(this.firstTextBox);
			this.Controls.Add(this.generalLabel);
			this.Controls.Add(this.firstLabel);
			this.Name = StringResources.DecodeString(19863);
			this.Text = StringResources.DecodeString(19863);
			this.Load += new System.EventHandler(this.ReadOnlyValueDialog_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Makes both boxes read-only with a gray background, so the user can select and copy the
		/// text but cannot edit it.
		/// </summary>
		private void ReadOnlyValueDialog_Load(object sender, System.EventArgs e) {
			this.firstTextBox.Text = this.firstValue;
			this.firstTextBox.ReadOnly = true;
			this.firstTextBox.BackColor = System.Drawing.Color.LightGray;
			this.secondTextBox.Text = this.secondValue;
			this.secondTextBox.ReadOnly = true;
			this.secondTextBox.BackColor = System.Drawing.Color.LightGray;
		}
	}

	/// <summary>
	/// The static constructor takes a resource name stored as Base64 UTF-8 text, opens that
	/// manifest resource stream and decompresses it into data. Every DecodeString call indexes into
	/// this array.
	/// </summary>
	internal class StringResources {
		internal static readonly byte[] data;

		static StringResources() {
			if(data == null) {
				string resourceName = "UGVyZmluaXR5LlNwZWVkVHJhY2UuQ2xpZW50JA==";
				byte[] nameBytes = System.Convert.FromBase64String(resourceName);
				resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				StringResources.data = Decompressor.Decompress(97L, stream);
			}
		}

		/// <summary>
		/// The prefix at index gives the byte length. With the high bit clear it is one byte (0 to
		/// 127); with bits 10 it is 14 bits over two bytes; with bits 11 it is 30 bits over four
		/// bytes. A zero length returns the empty string, and results are interned so repeated
		/// lookups share one instance.
		/// </summary>
		internal static string DecodeString(int index) {
			int length = 0;
			if((StringResources.data[index] & 0x80) == 0) {
				length = StringResources.data[index];
				index++;
			} else if((StringResources.data[index] & 0x40) == 0) {
				// For example, the bytes 0x81 0x02 give (0x01 << 8) | 0x02 = 258.
				length = (StringResources.data[index] & ~0x80) << 8;
				length |= StringResources.data[index + 1];
				index += 2;
			} else {
				length = (StringResources.data[index] & ~0xC0) << 24;
				length |= StringResources.data[index + 1] << 16;
				length |= StringResources.data[index + 2] << 8;
				length |= StringResources.data[index + 3];
				index += 4;
			}

			if(length < 1) {
				return string.Empty;
			} else {
				// The length counts bytes of UTF-16 text, so a length of 10 yields 5 characters.
				string text = System.Text.Encoding.Unicode.GetString(StringResources.data, index, length);
				return string.Intern(text);
			}
		}
	}

	/// <summary>
	/// Message, AdvanceStep and RequestClose post their work with BeginInvoke, so worker threads
	/// can call them once the form's handle exists. Maximum, Step and Value set the progress bar
	/// directly and have to be called on the UI thread.
	/// </summary>
	internal class ProgressDialog : System.Windows.Forms.Form {
		private System.Windows.Forms.Button cancelButton;

		private System.Windows.Forms.Label generalLabel;

		private System.Windows.Forms.ProgressBar progressBar;

		private System.ComponentModel.IContainer components = null;

		public ProgressDialog() {
			this.InitializeComponent();
		}

		/// <summary>
		/// Raised with the same decoded text both when the cancel button is clicked and when the
		/// form closes, so subscribers treat any close, including one from RequestClose, as a
		/// cancellation.
		/// </summary>
		public event StatusMessageHandler CancelRequested;

		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(this.components != null) {
					this.components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.cancelButton = new System.Windows.Forms.Button();
			this.generalLabel = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			this.cancelButton.Location = new System.Drawing.Point(137, 101);
			this.cancelButton.Name = StringResources.DecodeString(19898);
			this.cancelButton.Size = new System.Drawing.Size(86, 25);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = StringResources.DecodeString(19921);
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			this.generalLabel.AutoSize = true;
			this.generalLabel.Font = new System.Drawing.Font(StringResources.DecodeString(19932), 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
			this.generalLabel.Location = new System.Drawing.Point(73, 13);
			this.generalLabel.Name = StringResources.DecodeString(6405);
			this.generalLabel.Size = new System.Drawing.Size(178, 18);
			this.generalLabel.TabIndex = 2;
			this.generalLabel.Text = StringResources.DecodeString(19943);
			this.progressBar.Location = new System.Drawing.Point(24, 64);
			this.progressBar.Name = StringResources.DecodeString(20004);
			this.progressBar.Size = new System.Drawing.Size(296, 24);
			this.progressBar.TabIndex = 4;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(340, 138);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.generalLabel);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = StringResources.DecodeString(20029);
			this.Text = StringResources.DecodeString(20060);
			this.Load += new System.EventHandler(this.ProgressDialog_Load);
			this.Closed += new System.EventHandler(this.ProgressDialog_Closed);
			this.ResumeLayout(false);
		}

		public int Maximum {
			get {
				return this.progressBar.Maximum;
			}
			set {
				this.progressBar.Maximum = value;
			}
		}

		public string Message {
			get {
				return this.generalLabel.Text;
			}
			set {
				this.BeginInvoke(new ProgressDialog.SetLabelTextCallback(this.SetLabelText), new object[]{
					this.generalLabel,
					value
				});
			}
		}

		private void SetLabelText(System.Windows.Forms.Label label, object text) {
			label.Text = text.ToString();
		}

		public int Step {
			get {
				return this.progressBar.Step;
			}
			set {
				this.progressBar.Step = value;
			}
		}

		public int Value {
			get {
				return this.progressBar.Value;
			}
			set {
				this.progressBar.Value = value;
			}
		}

		public void AdvanceStep() {
			// The two-element array supplies a null sender and null event args to match the
			// EventHandler signature of PerformProgressStep.
			this.BeginInvoke(new System.EventHandler(this.PerformProgressStep), new object[2]);
		}

		private void PerformProgressStep(object sender, System.EventArgs e) {
			this.progressBar.PerformStep();
		}

		public string Title {
			get {
				return "";
			}
			set {
			}
		}

		public void RequestClose() {
			this.BeginInvoke(new System.EventHandler(this.CloseDialog), new object[2]);
		}

		public void CloseDialog(object sender, System.EventArgs e) {
			this.Close();
		}

		private void ProgressDialog_Load(object sender, System.EventArgs e) { }

		private void cancelButton_Click(object sender, System.EventArgs e) {
			if(this.CancelRequested != null) {
				this.CancelRequested(this, StringResources.DecodeString(19921));
			}
		}

		private void ProgressDialog_Closed(object sender, System.EventArgs e) {
			if(this.CancelRequested != null) {
				this.CancelRequested(this, StringResources.DecodeString(19921));
			}
		}

		/// <summary>
		/// Its signature matches SetLabelText so that the Message setter can pass the label and the
		/// new text through BeginInvoke.
		/// </summary>
		private delegate void SetLabelTextCallback(System.Windows.Forms.Label control, object value);
	}
}
