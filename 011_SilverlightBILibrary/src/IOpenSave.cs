namespace SilverlightBI.Library
{
    /// <summary>
    /// A view whose report the open/save dialogs of the client read and write: the report as bytes
    /// (compressed or not) and the user's choice of compression.
    /// </summary>
    public interface IOpenSave
    {
        byte[] SaveReportToBytes(bool isCompressed, object state = null);
        void LoadReportFromBytes(byte[] bytes, bool isCompressed, string reportName, string reportDescription, object state);
        bool CompressReportBeforeSaving { get; set; }
    }
}
