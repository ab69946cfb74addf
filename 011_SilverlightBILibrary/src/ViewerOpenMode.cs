namespace SilverlightBI.Library
{
    /// <summary>How the client opens a report in its viewer or designer (view, design, new, load, the
    /// conversions between SQL and metadata reports and of their parameter values, and where it comes from).</summary>
    public enum ViewerOpenMode
    {
        Default,
        View,
        Edit,
        Design,
        New,
        Load,
        OpenInViewMode,
        OpenInNewMode,
        ReportFromDashboard,
        ReportFromObjects,
        Area,
        BI,
        ConvertSql2Metadata,
        ConvertMetadata2Sql,
        ConvertSql2Sql,
        ConvertToReportWithQueryBasedParameterValues,
        ConvertToReportWithDynamicParameterValues,
        ConvertToReportWithStaticParameterValues,
        ConvertWithQueryParameters,
        ConvertWithoutParameterValues
    }
}
