namespace SilverlightBI.Views
{
    /// <summary>
    /// The report-server companion panel of the main page: the report server's folders and reports (the
    /// SSRS view), each report opened in a viewer tab of its own, saved as a viewer definition (.rsr).
    /// </summary>
    public class RSC : SSRS
    {
    }
}
