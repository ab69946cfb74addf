namespace SilverlightBI.Library
{
    /// <summary>
    /// A designer or viewer whose report the open/save dialogs load and save: the report as the bytes kept in
    /// the reports storage, compressed or not.
    /// </summary>
    public interface IOpenSave
    {
        void LoadReportFromBytes(byte[] bytes, bool isCompressed, string reportName, string reportDescription, object state);

        byte[] SaveReportToBytes(bool isCompressed, object state = null);

        /// <summary>Whether the report is saved compressed.</summary>
        bool CompressReportBeforeSaving { get; set; }
    }
}
