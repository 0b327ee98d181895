/*
 * A property-grid editor that opens modally and takes its new value from whoever subscribes to
 * ValueRequested, rather than showing a dialog of its own. Handlers are combined into one delegate
 * field with lock-free compare-exchange loops. EditValue calls that delegate once per edit,
 * passing an empty string and a flag the handler sets to accept its pick. IsPaintSupported
 * controls whether a value preview is painted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Security.Policy;
using System.Security;
using System.Security.Permissions;
using System.Resources;

namespace App.Configuration {
    public class LayerPickerEditor : UITypeEditor {
        private ResolveMethodHandler valueRequested = null;
        private bool isPaintSupported = false;

        public LayerPickerEditor() : base() {
        }

        public event ResolveMethodHandler ValueRequested
        {
            // Retries until no other thread replaced the field between the read and the exchange,
            // so concurrent subscriptions are not lost; remove below works the same way.
            add {
                ResolveMethodHandler current;
                ResolveMethodHandler previous;
                current = valueRequested;
                do {
                    previous = current;
                    ResolveMethodHandler combined = (ResolveMethodHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref valueRequested, combined, previous);
                } while ((object)current != (object)previous);
            }
            remove {
                ResolveMethodHandler current;
                ResolveMethodHandler previous;
                current = valueRequested;
                do {
                    previous = current;
                    ResolveMethodHandler combined = (ResolveMethodHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref valueRequested, combined, previous);
                } while ((object)current != (object)previous);
            }
        }

        public bool IsPaintSupported {
            get {
                return isPaintSupported;
            }
            set {
                isPaintSupported = value;
            }
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context) {
            return IsPaintSupported;
        }

        public override void PaintValue(PaintValueEventArgs e) {
            base.PaintValue(e);
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider,object value) {
            // With several handlers, the call returns the last handler's result, and each handler
            // sees the flag as the one before it left it. A declined pick keeps the current value;
            // with no subscriber the result is null.
            if (null != valueRequested) {
                bool accepted = false;
                object pickedValue = valueRequested(string.Empty, ref accepted);
                if (!accepted) {
                    return value;
                }
                return pickedValue;
            }
            return null;
        }
    }
}
