namespace App
{
    /// <summary>A status text from a dialog (the progress dialog's cancel request).</summary>
    public delegate void StatusMessageHandler(object sender, string message);
}
