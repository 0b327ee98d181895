/*
 * Forwards the naming and ownership members of a named value to an inner item it wraps, and
 * rejects writes to Label and Title. Kind is not forwarded: it reports the elementKind that each
 * subclass sets in its constructor.
 */
using System;

namespace Metadata
{
    public abstract class ItemWrapper : NamedValue2
    {
        private readonly NamedValue2 inner;

        /// <summary>
        /// Null label and title go to the base because every read of them is overridden to come
        /// from the inner item.
        /// </summary>
        internal ItemWrapper(NamedValue2 item) : base((string)null, (string)null)
        {
            inner = item;
            annotation = new Annotation2(TokenKind2.Default);
        }

        public NamedValue2 Inner
        {
            get { return inner; }
        }

        public override string Label
        {
            get { return inner.Label; }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override string Title
        {
            get { return inner.Title; }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override Signature Category
        {
            get { return inner.Category; }
        }

        public override NodeOwner Owner
        {
            get { return inner.Owner; }
        }

        public override string Description
        {
            get { return inner.Description; }
        }

        internal override bool IsHidden
        {
            get { return inner.IsHidden; }
        }

        /// <summary>
        /// This reports the wrapper's own kind, for example ByRef for ReadOnlyItem, and not the
        /// kind of the wrapped item.
        /// </summary>
        public override ElementType Kind
        {
            get { return (ElementType)elementKind; }
        }

        /// <summary>
        /// This delegates instead of returning inner, so nested wrappers peel away one layer per
        /// call until an item returns itself.
        /// </summary>
        public override NamedValue2 Unwrap()
        {
            return inner.Unwrap();
        }
    }
}
