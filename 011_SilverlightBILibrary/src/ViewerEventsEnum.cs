namespace SilverlightBI.Library
{
    /// <summary>The notices a host raises through a viewer's RaiseEvent (ObjectViewer's loaders).</summary>
    public enum ViewerEventsEnum
    {
        StartBusy,
        EndBusy,
        ErrorOccurred
    }
}
