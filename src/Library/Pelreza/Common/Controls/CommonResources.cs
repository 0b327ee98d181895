namespace Pelreza.Common.Controls
{
    /// <summary>
    /// Column names that the control library's tree draws as progress bars: the two columns every
    /// tree registers, and the suffix that marks any other progress column.
    /// </summary>
    public static class CommonResources
    {
        public const string ProgressBarColumn = "ProgressBar";

        public const string ProgressBarColumn1 = "Progress1" + ProgressBarColumn;

        public const string ProgressBarColumn2 = "Progress2" + ProgressBarColumn;
    }
}
