/*
 * Presents an existing Folder as read-only. Each property overridden here reads its value from the
 * wrapped folder at the time of the call, so changes made to that folder directly show through the
 * wrapper. Each setter overridden here throws InvalidOperationException. The wrapped folder is
 * required when the wrapper is built and can't be replaced afterwards.
 */
using System;

namespace Metadata
{

    abstract public class ReadOnlyWrapper : Folder
    {
        /// <summary>
        /// Being readonly, the wrapper stays bound to one folder for its whole lifetime.
        /// </summary>
        private readonly Folder inner;

        internal ReadOnlyWrapper(Folder inner)
        {
            // A null inner folder is rejected here, so every later getter can dereference inner
            // without a check.
            bool num = inner != null;
            if (!num)
            {
                throw new ArgumentNullException(Messages.GetCode(11447));
            }
            this.inner = inner;
            // The wrapper gets its own Empty annotation and doesn't take the one on the inner
            // folder.
            Annotation = new Annotation2(TokenKind2.Empty);
        }

        public Folder Inner
        {
            get
            {
                Folder num = inner;
                return num;
            }
        }

        public override string Label
        {
            get
            {
                string num = inner.Label;
                return num;
            }
            set
            {
                // Writes through the wrapper are refused, so changes have to be made on Inner.
                throw new InvalidOperationException();
            }
        }

        public override StackMode Kind3
        {
            get
            {
                StackMode num = inner.Kind3;
                return num;
            }
            set
            {
                throw new InvalidOperationException();
            }
        }

        public override bool IsLoaded
        {
            get
            {
                bool num = inner.IsLoaded;
                return num;
            }
            set
            {
                throw new InvalidOperationException();
            }
        }

        public override bool IsHidden
        {
            get
            {
                bool num = inner.IsHidden;
                return num;
            }
            set
            {
                throw new InvalidOperationException();
            }
        }

        public override PageTemplate Proxy
        {
            get
            {
                PageTemplate num = inner.Proxy;
                return num;
            }
            set
            {
                throw new InvalidOperationException();
            }
        }

        public override NamedValue2 Group
        {
            get
            {
                NamedValue2 num = inner.Group;
                return num;
            }
            set
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Visitor, IsEmpty, Items and IsAnyLocked are get-only here and simply defer to the
        /// wrapped folder.
        /// </summary>
        public override NodeOwner Visitor
        {
            get
            {
                NodeOwner num = inner.Visitor;
                return num;
            }
        }

        public override bool IsEmpty
        {
            get
            {
                bool num = inner.IsEmpty;
                return num;
            }
        }

        public override ChildList<Hint> Items
        {
            get
            {
                ChildList<Hint> num = inner.Items;
                return num;
            }
        }

        internal override bool IsAnyLocked
        {
            get
            {
                bool num = inner.IsAnyLocked;
                return num;
            }
        }

        /// <summary>
        /// Sealed, so subclasses can't change it; it returns whatever the inner folder reports as
        /// itself, not this wrapper.
        /// </summary>
        public sealed override Folder Self()
        {
            Folder num = inner.Self();
            return num;
        }
    }
}
