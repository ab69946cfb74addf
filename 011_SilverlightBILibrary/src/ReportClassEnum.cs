namespace SilverlightBI.Library
{
    /// <summary>
    /// The configuration (client class) an item of the reports storage is saved under: the storage's
    /// ConfigurationId, which the helpers take as an int. The client's items are kept under 1, as its open/save
    /// dialog and its analyses save them.
    /// </summary>
    public static class ReportClassEnum
    {
        public const int Wpf = 1;
    }
}
