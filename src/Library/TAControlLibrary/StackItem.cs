namespace TAControlLibrary
{
    /// <summary>
    /// One frame of a call-stack pattern in the call-stack builder: a function name, or "&lt;any&gt;"
    /// for any number of frames.
    /// </summary>
    public class StackItem
    {
        public string Value { get; set; }
    }
}
