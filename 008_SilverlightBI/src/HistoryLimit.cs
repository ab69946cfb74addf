using SilverlightSSRS.ReportService;

namespace SilverlightBI
{
    /// <summary>How many snapshots a report's history keeps: the server's limit (UseSystem) or its own Number.</summary>
    public class HistoryLimit
    {
        public bool UseSystem { get; set; }
        public int? Number { get; set; }

        /// <summary>The limit GetReportHistoryLimit answered (the report's own one, none when it takes the server's).</summary>
        public static explicit operator HistoryLimit(GetReportHistoryLimitCompletedEventArgs e)
        {
            return new HistoryLimit { UseSystem = e.IsSystem, Number = e.IsSystem ? (int?)null : e.Result };
        }
    }
}
