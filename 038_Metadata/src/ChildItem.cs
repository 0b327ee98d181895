/*
 * An abstract child node that must be built with a non-null parent and forms its path from the
 * parent's, so a chain of children resolves its full path by walking up through each parent in
 * turn.
 */
using System;
using System.Text;
namespace Metadata;
public abstract class ChildItem : BaseChild
{
    private NamedValue2 parent;
    public abstract IntersectionType Resolve();
    protected ChildItem(string name, NamedValue2 parent) : base(name)
    {
        bool hasParent = !(parent == null);
        if (!hasParent)
        {
            throw new ArgumentNullException(Messages.GetString(204023));
        }

        this.parent = parent;
    }

    public NamedValue2 Parent
    {
        get
        {
            NamedValue2 result = this.parent;
            return result;
        }

        set
        {
            this.parent = value;
        }
    }

    public override string Path
    {
        get
        {
            // The parent's Path is evaluated first and this child's segment is appended after a
            // separator read from Messages, giving one separator per level.
            string result = this.parent.Path + Messages.GetString(4104) +
                                                                                  this.GetSegment();
            return result;
        }
    }
}
