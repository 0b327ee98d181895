using System.Collections.Generic;

namespace App.Configuration
{
    /// <summary>The values that the optimization-rule layout offers for a rule's pattern.</summary>
    public class FilterSettings
    {
        public FilterSettings()
        {
            Values = new List<string>();
        }

        public List<string> Values { get; }
    }
}
