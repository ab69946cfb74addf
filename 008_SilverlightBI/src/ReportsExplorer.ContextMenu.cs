/*
 * Declares, in its own part of the ReportsExplorer partial class, the set of commands that its
 * context menu can name. These cover item handling, creating new items, parameter conversion, data
 * sources, subscriptions, security, snapshots and cache settings.
 */
using System.Windows;
using System.Windows.Controls;
using SilverlightSSRS.ReportService;
using Telerik.Windows;
using Telerik.Windows.Controls;
using SilverlightBI.Library;
using SilverlightBI.Helpers;



namespace SilverlightBI
{
    public partial class ReportsExplorer
    {
        #region Enumerations


        /// <summary>
        /// The members have no explicit values, so each one takes its position counted from zero.
        /// Inserting or reordering members changes the numbers of all later members, which matters
        /// anywhere these values are stored or compared as integers.
        /// </summary>
        public enum ContextMenuOperations
        {
            OpenItem,
            OpenItemInNewTab,
            ViewInReportsPreviewer,
            Rename,
            ChangeDescription,
            NewFolder, NewSSRSReport, NewSSRSReportBuilder, NewOLAPReport, NewBICReport, NewDashboard, NewDataMining, NewDatasource,
            ConvertToReportWithQueryBasedParameterValues, ConvertToReportWithDynamicParameterValues, ConvertToReportWithStaticParameterValues,
            Refresh,
            ImportItem,
            ExportItem,
            ChangeDatasource,
            DeleteItem,
            CopyItem,
            MoveItem,
            ShowHiddenItems,
            ShowItemInListView,
            HideItemInListView,
            Expand,
            Collapse,
            CopyLink,
            SetAsDefaultReport,
            ClearDefaultReport,
            AddWebLink, EnableDataSource, DisableDataSource, EditDataSource, RefreshDataSource, DataSources,
            SharedSchedules, MySubscriptions, Subscriptions, CreateSubscription, CreateDataDrivenSubscription, ReportSubscriptions,
            ItemRoles, SystemRoles, ItemSecurity, SystemSecurity,
            AddToFavorites,
            CreateLinkedReport,
            ListDependentItems,
            ListSubscriptionsUsingThisDatasource,
            CreateBackup,
            Properties,
            EditReport, EditInReportBuilder, EditReportDefintion, ReplaceTextInRDL,
            SystemSettings,
            /// <summary>
            /// The members from here on share the SnapshotsManagement prefix and cover creating
            /// snapshots, their history and parameters, and switching between snapshot and
            /// real-time execution.
            /// </summary>
            SnapshotsManagementCreateNewSnapshot, SnapshotsManagementUpdateExecutionSnapshot,
            SnapshotsManagementListSnapshotsHistory, SnapshotsManagementShowSnapshotParameters, SnapshotsManagementShowSnapshot,
            SnapshotsManagementDeleteSnapshot, SnapshotsManagementGetExecutionOptions, SnapshotsManagementSetExecutionToSnapshot,
            SnapshotsManagementSetExecutionToRealTime, SnapshotsManagementGetReportHistoryLimit, SnapshotsManagementSetReportHistoryLimit, SnapshotsManagementGetReportHistoryOptions, SnapshotsManagementEnableManualSnapshots, SnapshotsManagementDisableManualSnapshots,
            /// <summary>
            /// The CacheOptions members pair turning caching on and off with the execution mode.
            /// Both this group and the snapshot group have their own SetExecutionToRealTime and
            /// SetExecutionToSnapshot entries.
            /// </summary>
            CacheOptionsClearReportCache, CacheOptionsGetCacheOptions, CacheOptionsGetExecutionOptions, CacheOptionsSetCachingOn, CacheOptionsSetCachingOff, CacheOptionsSetExecutionToRealTime, CacheOptionsSetExecutionToSnapshot
        }

        #endregion
    }
}
