using Pelreza.SpeedTrace.Migration.ProfileFilterV1_2;
namespace Pelreza.SpeedTrace.Migration.ProfileFilterV1_1
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.26")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class ProfileFilter
    {
        private ProfileFilterProfileFilterEntry[] profileFilterEntryField;
        private string productVersionField;
        private string schemaVersionField;
        public ProfileFilter()
        {
        }
        [System.Xml.Serialization.XmlElementAttribute("ProfileFilterEntry")]
        public ProfileFilterProfileFilterEntry[] ProfileFilterEntry
        {
            get
            {
                return this.profileFilterEntryField;
            }
            set
            {
                this.profileFilterEntryField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProductVersion
        {
            get
            {
                return this.productVersionField;
            }
            set
            {
                this.productVersionField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SchemaVersion
        {
            get
            {
                return this.schemaVersionField;
            }
            set
            {
                this.schemaVersionField = value;
            }
        }
    }
}
