/*
 * A filter editor built on NodeKind.Custom, with no added behaviour.
 */
using System.Windows.Forms;
namespace App.Configuration {
    public class ValueListEditor : FilterEditorControl {
        public ValueListEditor() : base(NodeKind.Custom) {}
    }
}
