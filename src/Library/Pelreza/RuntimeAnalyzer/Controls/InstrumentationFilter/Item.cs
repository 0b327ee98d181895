namespace Pelreza.RuntimeAnalyzer.Controls.InstrumentationFilter
{
    /// <summary>One entry (a function pattern) of the instrumentation filter list.</summary>
    public class Item
    {
        public string Value { get; set; }

        public override string ToString()
        {
            return Value ?? string.Empty;
        }
    }
}
