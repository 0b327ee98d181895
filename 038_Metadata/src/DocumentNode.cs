/*
 * Presents a Folder as a named item that can be edited. It passes no inner item to ItemWrapper, so
 * it overrides every inherited member that would read that inner item and reads its own Folder
 * instead. Label and Title reject writes. Description joins the folder label, its target's
 * description and message texts, then hands the builder to CompatibilityChecks.
 */
using System;
using System.Text;

namespace Metadata
{
    public sealed class DocumentNode : ItemWrapper, IItemFlags, IAnnotated
    {
        private readonly Folder folder;

        /// <summary>
        /// The base receives null as its inner item, which is why the overrides below must never
        /// fall through to ItemWrapper members that read Inner.
        /// </summary>
        public DocumentNode() : base(null)
        {
            folder = new Folder();
            folder.Label = Messages.GetCode(11447);
            elementKind = global::ElementType.FnPtr;
        }

        public bool IsEnabled
        {
            get { return folder.IsLoaded; }
            set { folder.IsLoaded = value; }
        }

        public bool IsVisible
        {
            get { return folder.IsHidden; }
            set { folder.IsHidden = value; }
        }

        /// <summary>
        /// The alignment is kept on the folder, so this node holds no state of its own beyond the
        /// folder.
        /// </summary>
        public StackMode Alignment
        {
            get { return folder.Kind3; }
            set { folder.Kind3 = value; }
        }

        public bool IsLoaded
        {
            get { return folder.IsEmpty; }
        }

        public ChildList<Hint> Children
        {
            get { return folder.Children; }
        }

        public NamedValue2 Target
        {
            get { return folder.Proxy.Target; }
            set { folder.Proxy.Target = value; }
        }

        public NodeProxy Metadata
        {
            get { return folder.Proxy; }
        }

        /// <summary>
        /// The label comes from the folder, which the constructor fills with a fixed message text.
        /// Writing it throws rather than changing the folder.
        /// </summary>
        public override string Label
        {
            get { return folder.Label; }
            set
            {
                throw new InvalidOperationException();
            }
        }

        public override string Title
        {
            get { return string.Empty; }
            set
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// This is read through the proxy's Target. It is not read through folder.Target, which
        /// Category uses.
        /// </summary>
        public override NodeOwner Owner
        {
            get { return Target.Owner; }
        }

        public override Signature Category
        {
            get { return folder.Target.Category; }
        }

        public override bool IsEditable
        {
            get { return true; }
        }

        internal override bool IsHidden
        {
            get { return folder.IsAnyLocked; }
        }

        /// <summary>
        /// The order matters because the result is read as one string: folder label, message text,
        /// target description, another message text, and then whatever CompatibilityChecks appends
        /// to the same builder.
        /// </summary>
        public override string Description
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(folder.Label);
                sb.Append(Messages.GetCode(4104));
                sb.Append(folder.Target.Description);
                sb.Append(Messages.GetCode(115931));
                CompatibilityChecks.AppendDetails(this, sb);
                return sb.ToString();
            }
        }

        public override TypeSymbol CreateSnapshot()
        {
            return null;
        }

        /// <summary>
        /// ItemWrapper.Unwrap would call Unwrap on a null inner item, so this node returns itself
        /// as the innermost item.
        /// </summary>
        public override NamedValue2 Unwrap()
        {
            return this;
        }
    }
}
