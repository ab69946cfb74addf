using System;
using System.ServiceModel;
using SilverlightSSRS.ReportService;
using Telerik.Windows.Controls;

namespace SilverlightBI.Helpers
{
    public partial class ReportsHelperSSRS:ReportsHelper,IReportsHelper
    {
        /// <summary>Occurs when the GetDataSourceContents operation has completed.</summary>
        public event EventHandler<CompletedEventArgs<DataSourceDefinition>> GetDataSourceContentsCompleted;
        
        /// <summary>Occurs when the SetDataSourceContents operation has completed.</summary>
        public event EventHandler<CompletedEventArgs> SetDataSourceContentsCompleted;

        /// <summary>Occurs when the ListReportHistory operation has completed.</summary>
        public event EventHandler<CompletedEventArgs<ReportHistorySnapshot[]>> ListReportHistoryCompleted;
        
        /// <summary>Occurs when the EnableDataSource operation has completed.</summary>
        public event EventHandler<CompletedEventArgs> EnableDataSourceCompleted;

        /// <summary>Occurs when the DisableDataSource operation has completed.</summary>
        public event EventHandler<CompletedEventArgs> DisableDataSourceCompleted;

        /// <summary>Occurs when the FlushCache operation has completed.</summary>
        public event EventHandler<CompletedEventArgs> FlushCacheCompleted;

        /// <summary>Occurs when the GetCacheOptions operation has completed.</summary>
        public event EventHandler<CompletedEventArgs<GetCacheOptionsCompletedEventArgs>> GetCacheOptionsCompleted;

        /// <summary>Occurs when the GetExecutionOptions operation has completed.</summary>
        public event EventHandler<CompletedEventArgs<GetExecutionOptionsCompletedEventArgs>> GetExecutionOptionsCompleted;

        /// <summary>Occurs when the SetCacheOptions operation has completed.</summary>
        public event EventHandler<CompletedEventArgs> SetCacheOptionsCompleted;

        /// <summary>Occurs when the SetExecutionOptions operation has completed.</summary>
        public event EventHandler<CompletedEventArgs> SetExecutionOptionsCompleted;
        
        /// <summary>Occurs when the CreateReportHistorySnapshot operation has completed.</summary>
        public event EventHandler<CompletedEventArgs<CreateReportHistorySnapshotCompletedEventArgs>> CreateReportHistorySnapshotCompleted;
        
        /// <summary>Occurs when the UpdateReportExecutionSnapshot operation has completed.</summary>
        public event EventHandler<CompletedEventArgs> UpdateReportExecutionSnapshotCompleted;
        
        /// <summary>Occurs when the DeleteReportHistorySnapshot operation has completed.</summary>
        public event EventHandler<CompletedEventArgs> DeleteReportHistorySnapshotCompleted;
        
        /// <summary>Occurs when the SetReportHistoryOptions operation has completed.</summary>
        public event EventHandler<CompletedEventArgs> SetReportHistoryOptionsCompleted;

        /// <summary>Occurs when the GetReportHistoryOptions operation has completed.</summary>
        public event EventHandler<CompletedEventArgs<GetReportHistoryOptionsCompletedEventArgs>> GetReportHistoryOptionsCompleted;

        /// <summary>Occurs when the GetReportHistoryLimit operation has completed.</summary>
        public event EventHandler<CompletedEventArgs<GetReportHistoryLimitCompletedEventArgs>> GetReportHistoryLimitCompleted;

        /// <summary>Occurs when the SetReportHistoryLimit operation has completed.</summary>
        public event EventHandler<CompletedEventArgs> SetReportHistoryLimitCompleted;

        /// <summary>Occurs when the GetItemDataSources operation has completed.</summary>
        public event EventHandler<CompletedEventArgs<GetItemDataSourcesCompletedEventArgs>> GetItemDataSourcesCompleted;

        /// <summary>Occurs when the SetItemDataSources operation has completed.</summary>
        public event EventHandler<CompletedEventArgs> SetItemDataSourcesCompleted;

        /// <summary>Occurs when the PrepareQuery operation has completed.</summary>
        public event EventHandler<CompletedEventArgs<PrepareQueryCompletedEventArgs>> PrepareQueryCompleted;
    }
}
