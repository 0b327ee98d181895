/*
 * Rebinds the tree to Entries whenever they change, marshalling the assignment onto the tree's UI
 * thread with Invoke; nothing is bound before the tree has been created.
 */
using System;
using System.Windows.Forms;

namespace App.Configuration {
    public class ThreadSafeBinder : FilterEditorControl {
        public ThreadSafeBinder() : base(NodeKind.Tall) {}
        protected override void OnEntriesChanged() {
            if (null != VisualTree) {
                if( true == VisualTree.Created) {
                    try {
                        VisualTree.Invoke(new EventHandler(BindDataSource));
                    } catch(Exception ex) {
                    }
                }
            }
        }
        private void BindDataSource(object sender,EventArgs e) {
            VisualTree.DataSource = Entries;
        }
    }
}
