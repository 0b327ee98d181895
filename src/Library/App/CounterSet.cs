namespace App
{
    /// <summary>The session counts of a project: attached (ready to record), recording, and stopping.</summary>
    public class CounterSet
    {
        public int FirstValue;
        public int SecondValue;
        public int ThirdValue;
    }
}
