/*
 * A filter editor built on NodeKind.Default, with no added behaviour.
 */
using System.Windows.Forms;
namespace App.Configuration {
    public class NameListEditor : FilterEditorControl {
        public NameListEditor() : base(NodeKind.Default) {}
    }
}
