namespace SilverlightBI.Library
{
    /// <summary>A viewer's busy, idle, error and message notices: the viewer and the text.</summary>
    public delegate void MessageEventHandler(object sender, string message);
}
