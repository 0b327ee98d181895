/*
 * An abstract base for named items tied to an owner. The constructor rejects a null owner and
 * stores a null name as an empty string. After that, the name, owner and category can all be
 * reassigned. ToString returns only the name.
 */
using System;
using System.Text;
namespace Metadata;
public abstract class NamedItem : IAnnotated
{
    private string name;
    protected NamedValue2 owner;
    internal Annotation2 category;
    public abstract Hint Resolve();
    /// <summary>
    /// This starts at -1 until code in this assembly assigns it. Index exposes no setter, so
    /// outside callers can read the position but not change it.
    /// </summary>
    internal int index = -1;
    internal NamedItem(string name, NamedValue2 owner)
    {
        bool hasOwner = !(owner == null);
        if (!hasOwner)
        {
            throw new ArgumentNullException(Messages.GetString(203996));
        }

        this.name = name ?? string.Empty;
        this.owner = owner;
    }

    public string Name
    {
        get
        {
            string result = this.name;
            return result;
        }

        // Unlike the constructor, this setter does not replace null with an empty string.
        set
        {
            this.name = value;
        }
    }

    public int Index
    {
        get
        {
            int result = this.index;
            return result;
        }
    }

    public NamedValue2 Owner
    {
        get
        {
            NamedValue2 result = this.owner;
            return result;
        }

        set
        {
            this.owner = value;
        }
    }

    public Annotation2 Category
    {
        get
        {
            Annotation2 result = this.category;
            return result;
        }

        set
        {
            this.category = value;
        }
    }

    public override string ToString()
    {
        string result = this.name;
        return result;
    }
}
