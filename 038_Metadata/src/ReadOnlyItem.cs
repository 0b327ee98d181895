/*
 * Wraps an item so that its label and description both carry the same appended message text. It
 * also marks the item as terminal and refuses writes to IsReadOnly.
 */
using System;

namespace Metadata
{
    public sealed class ReadOnlyItem : ItemWrapper
    {
        public ReadOnlyItem(NamedValue2 item) : base(item)
        {
            // The item is checked before the wrapper sets its kind, so if this check throws, the
            // object is never finished.
            CompatibilityChecks.ValidateFlags(item);

            elementKind = global::ElementType.ByRef;
        }

        /// <summary>
        /// Only the getter is overridden, so writing Label still reaches the ItemWrapper setter and
        /// throws NotSupportedException.
        /// </summary>
        public override string Label
        {
            get { return base.Label + Messages.GetCode(115947); }
        }

        public override string Description
        {
            get { return base.Description + Messages.GetCode(115947); }
        }

        public override bool IsReadOnly
        {
            get 
            { 
                return false; 
            }
            set
            {
                throw new InvalidOperationException();
            }
        }

        public override bool IsTerminal
        {
            get 
            {
                return true;
            }
        }
    }
}
