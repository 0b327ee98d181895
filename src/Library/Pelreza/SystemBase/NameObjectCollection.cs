using System.Collections.Specialized;

namespace Pelreza.SystemBase
{
    /// <summary>
    /// Variable name/value pairs for Utility.SetVariablesInString; enumerating it yields the
    /// names.
    /// </summary>
    public class NameObjectCollection : NameObjectCollectionBase
    {
        public object this[string name]
        {
            get { return BaseGet(name); }
            set { BaseSet(name, value); }
        }
    }
}
