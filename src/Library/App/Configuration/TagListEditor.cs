/*
 * A filter editor built on NodeKind.Compact, with no added behaviour.
 */
using System.Windows.Forms;
namespace App.Configuration {
    public class TagListEditor : FilterEditorControl {
        public TagListEditor() : base(NodeKind.Compact) {}
    }
}
