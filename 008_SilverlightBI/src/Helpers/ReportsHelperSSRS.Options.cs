/*
 * Wraps the report server's management operations as methods that each start one asynchronous
 * request on _client through Invoke and answer with one completion event of the helper. Those
 * operations cover a report's execution, cache and history settings, linked reports and
 * dependents, data sources, system properties, extensions, schedules and query preparation. Invoke
 * attaches a one-shot handler under a fresh token before the request starts, so each completion
 * lambda runs once, for its own call only, with the error already turned into a readable
 * exception. Getters hand on the result, or null when there is an error, while setters hand on
 * what they changed (a path, a definition or properties). GetChildren instead goes through the
 * helper's own ListChildren and its event.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;

namespace SilverlightBI.Helpers
{
    /// <summary>
    /// The report server's operations that the explorer and the editors call on this helper besides IReportsHelper's:
    /// a report's execution, cache and history options and snapshots, linked reports and dependent items, data
    /// sources, the server's properties and extensions, and query preparation. Each raises the event .3/.4 declare.
    /// </summary>
    public partial class ReportsHelperSSRS
    {
        #region Execution, cache and history
        /// <summary>Live (the schedule null), or snapshots on the shared schedule of the schedule item (or its own definition).</summary>
        public void SetExecutionOptions(string report, ExecutionSettingEnum executionSetting, ScheduleItem schedule = null, object userState = null)
        {
            // Stays null when no schedule is given, so the fallback at the call below decides
            // between no schedule and NoSchedule.
            ScheduleDefinitionOrReference item = null;
            if (schedule != null)
            {
                // Instance is only used when it really is a Schedule; any other object gives no
                // definition.
                var instance = schedule.Instance as Schedule;
                // A schedule with an ID is sent as a reference to that shared schedule; otherwise
                // its own definition is sent, or null when it has neither.
                item = schedule.ScheduleID != null ? (ScheduleDefinitionOrReference)new ScheduleReference { ScheduleID = schedule.ScheduleID }
                    : instance != null ? instance.Definition : null;
            }
            // An absent schedule becomes null for Live and NoSchedule for any other setting; for
            // example, Snapshot without a schedule goes out as NoSchedule. The event carries the
            // report path, not a server result.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.SetExecutionOptionsCompleted += h, h => _client.SetExecutionOptionsCompleted -= h,
                t => _client.SetExecutionOptionsAsync(report, executionSetting, item ?? (executionSetting == ExecutionSettingEnum.Live ? null : new NoSchedule()), t),
                (e, error) => this.SetExecutionOptionsCompleted.RaiseEvent(this, error, report, userState));
        }

        public void GetExecutionOptions(string report, object userState = null)
        {
            // The whole completion args go to the listener, since they hold the setting and the
            // schedule. Passing null on error matters because e is null when the request failed to
            // start.
            this.Invoke<GetExecutionOptionsCompletedEventArgs>(h => _client.GetExecutionOptionsCompleted += h, h => _client.GetExecutionOptionsCompleted -= h,
                t => _client.GetExecutionOptionsAsync(report, t),
                (e, error) => this.GetExecutionOptionsCompleted.RaiseEvent(this, error, error == null ? e : null, userState));
        }

        public void GetCacheOptions(string report, object userState = null)
        {
            // The args hold both the cache flag and its expiration, so they are passed whole
            // instead of just Result.
            this.Invoke<GetCacheOptionsCompletedEventArgs>(h => _client.GetCacheOptionsCompleted += h, h => _client.GetCacheOptionsCompleted -= h,
                t => _client.GetCacheOptionsAsync(report, t),
                (e, error) => this.GetCacheOptionsCompleted.RaiseEvent(this, error, error == null ? e : null, userState));
        }

        /// <summary>Caching on (with its expiration) or off.</summary>
        public void SetCacheOptions(string report, bool cacheReport, ExpirationDefinition expiration, object userState = null)
        {
            // The expiration is sent as given; Invoke does not check whether it matches
            // cacheReport.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.SetCacheOptionsCompleted += h, h => _client.SetCacheOptionsCompleted -= h,
                t => _client.SetCacheOptionsAsync(report, cacheReport, expiration, t),
                (e, error) => this.SetCacheOptionsCompleted.RaiseEvent(this, error, report, userState));
        }

        public void FlushCache(string report, object userState = null)
        {
            // The cached copies of the report are dropped on the server; the event carries the
            // report path only.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.FlushCacheCompleted += h, h => _client.FlushCacheCompleted -= h,
                t => _client.FlushCacheAsync(report, t),
                (e, error) => this.FlushCacheCompleted.RaiseEvent(this, error, report, userState));
        }

        public void ListReportHistory(string report, object userState = null)
        {
            // Only Result is passed on, and only when there is no error, because e may be null
            // when the request failed before it was sent.
            this.Invoke<ListReportHistoryCompletedEventArgs>(h => _client.ListReportHistoryCompleted += h, h => _client.ListReportHistoryCompleted -= h,
                t => _client.ListReportHistoryAsync(report, t),
                (e, error) => this.ListReportHistoryCompleted.RaiseEvent(this, error, error == null ? e.Result : null, userState));
        }

        public void CreateReportHistorySnapshot(string report, object userState = null)
        {
            // The args are passed whole, since the listener needs the new snapshot's ID and any
            // warnings.
            this.Invoke<CreateReportHistorySnapshotCompletedEventArgs>(h => _client.CreateReportHistorySnapshotCompleted += h, h => _client.CreateReportHistorySnapshotCompleted -= h,
                t => _client.CreateReportHistorySnapshotAsync(report, t),
                (e, error) => this.CreateReportHistorySnapshotCompleted.RaiseEvent(this, error, error == null ? e : null, userState));
        }

        public void DeleteReportHistorySnapshot(string report, string historyId, object userState = null)
        {
            // The event carries the history ID rather than the report, so a listener can tell
            // which snapshot went.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.DeleteReportHistorySnapshotCompleted += h, h => _client.DeleteReportHistorySnapshotCompleted -= h,
                t => _client.DeleteReportHistorySnapshotAsync(report, historyId, t),
                (e, error) => this.DeleteReportHistorySnapshotCompleted.RaiseEvent(this, error, historyId, userState));
        }

        public void UpdateReportExecutionSnapshot(string report, object userState = null)
        {
            // Refreshes the report's execution snapshot; the event carries the report path.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.UpdateReportExecutionSnapshotCompleted += h, h => _client.UpdateReportExecutionSnapshotCompleted -= h,
                t => _client.UpdateReportExecutionSnapshotAsync(report, t),
                (e, error) => this.UpdateReportExecutionSnapshotCompleted.RaiseEvent(this, error, report, userState));
        }

        public void GetReportHistoryOptions(string report, object userState = null)
        {
            // The args hold the manual-snapshot flag, the keep flag and the schedule, so they are
            // passed whole.
            this.Invoke<GetReportHistoryOptionsCompletedEventArgs>(h => _client.GetReportHistoryOptionsCompleted += h, h => _client.GetReportHistoryOptionsCompleted -= h,
                t => _client.GetReportHistoryOptionsAsync(report, t),
                (e, error) => this.GetReportHistoryOptionsCompleted.RaiseEvent(this, error, error == null ? e : null, userState));
        }

        /// <summary>Manual snapshots and the keeping of execution snapshots on or off (no schedule of its own).</summary>
        public void SetReportHistoryOptions(string report, bool enableManualSnapshotCreation, bool keepExecutionSnapshots, object userState = null)
        {
            // NoSchedule is always sent as the history schedule, so any history schedule the
            // report had is replaced by none.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.SetReportHistoryOptionsCompleted += h, h => _client.SetReportHistoryOptionsCompleted -= h,
                t => _client.SetReportHistoryOptionsAsync(report, enableManualSnapshotCreation, keepExecutionSnapshots, new NoSchedule(), t),
                (e, error) => this.SetReportHistoryOptionsCompleted.RaiseEvent(this, error, report, userState));
        }

        public void GetReportHistoryLimit(string report, object userState = null)
        {
            // The args hold both the limit and whether the server's default is in use.
            this.Invoke<GetReportHistoryLimitCompletedEventArgs>(h => _client.GetReportHistoryLimitCompleted += h, h => _client.GetReportHistoryLimitCompleted -= h,
                t => _client.GetReportHistoryLimitAsync(report, t),
                (e, error) => this.GetReportHistoryLimitCompleted.RaiseEvent(this, error, error == null ? e : null, userState));
        }

        public void SetReportHistoryLimit(string report, bool useSystem, int historyLimit, object userState = null)
        {
            // With useSystem true, the server's default limit applies instead of historyLimit.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.SetReportHistoryLimitCompleted += h, h => _client.SetReportHistoryLimitCompleted -= h,
                t => _client.SetReportHistoryLimitAsync(report, useSystem, historyLimit, t),
                (e, error) => this.SetReportHistoryLimitCompleted.RaiseEvent(this, error, report, userState));
        }
        #endregion

        #region Linked reports, dependents, resources
        /// <summary>A linked report of the given name in the parent folder, on the report at link.</summary>
        public void CreateLinkedReport(string name, string parent, string link, Property[] properties, object userState = null)
        {
            // The new report's path is built for the event: parent "/" and name "Sales" give
            // "/Sales", while parent "/Finance" gives "/Finance/Sales", with no doubled slash.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.CreateLinkedReportCompleted += h, h => _client.CreateLinkedReportCompleted -= h,
                t => _client.CreateLinkedReportAsync(name, parent, link, properties, t),
                (e, error) => this.CreateLinkedReportCompleted.RaiseEvent(this, error, (parent == "/" ? "" : parent) + "/" + name, userState));
        }

        public void GetReportLink(string report, object userState = null)
        {
            // Result is the path of the report this linked report points to.
            this.Invoke<GetReportLinkCompletedEventArgs>(h => _client.GetReportLinkCompleted += h, h => _client.GetReportLinkCompleted -= h,
                t => _client.GetReportLinkAsync(report, t),
                (e, error) => this.GetReportLinkCompleted.RaiseEvent(this, error, error == null ? e.Result : null, userState));
        }

        public void ListDependentItems(string item, object userState = null)
        {
            // The items are copied into a new ObservableCollection so a list can bind to them
            // directly.
            this.Invoke<ListDependentItemsCompletedEventArgs>(h => _client.ListDependentItemsCompleted += h, h => _client.ListDependentItemsCompleted -= h,
                t => _client.ListDependentItemsAsync(item, t),
                (e, error) => this.ListDependentItemsCompleted.RaiseEvent(this, error, error == null ? new ObservableCollection<CatalogItem>(e.Result) : null, userState));
        }
        #endregion

        #region Data sources
        public void GetDataSourceContents(string dataSource, object userState = null)
        {
            // Result is the data source's definition: its extension, connection string and
            // credential settings.
            this.Invoke<GetDataSourceContentsCompletedEventArgs>(h => _client.GetDataSourceContentsCompleted += h, h => _client.GetDataSourceContentsCompleted -= h,
                t => _client.GetDataSourceContentsAsync(dataSource, t),
                (e, error) => this.GetDataSourceContentsCompleted.RaiseEvent(this, error, error == null ? e.Result : null, userState));
        }

        public void SetDataSourceContents(string dataSource, DataSourceDefinition definition, object userState = null)
        {
            // The event hands back the definition that was sent, not one read again from the
            // server.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.SetDataSourceContentsCompleted += h, h => _client.SetDataSourceContentsCompleted -= h,
                t => _client.SetDataSourceContentsAsync(dataSource, definition, t),
                (e, error) => this.SetDataSourceContentsCompleted.RaiseEvent(this, error, definition, userState));
        }

        /// <summary>The data sources of a report: each by its name, a shared one's reference or the report's own definition.</summary>
        public void GetItemDataSources(string item, object userState = null)
        {
            // The args are passed whole; their Result holds one entry per data source of the
            // report.
            this.Invoke<GetItemDataSourcesCompletedEventArgs>(h => _client.GetItemDataSourcesCompleted += h, h => _client.GetItemDataSourcesCompleted -= h,
                t => _client.GetItemDataSourcesAsync(item, t),
                (e, error) => this.GetItemDataSourcesCompleted.RaiseEvent(this, error, error == null ? e : null, userState));
        }

        /// <summary>The report's data sources replaced by those given (by their names).</summary>
        public void SetItemDataSources(string item, DataSource[] dataSources, object userState = null)
        {
            // This goes to the client's SetReportDataSources call, but this helper's completion
            // event is SetItemDataSourcesCompleted.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.SetReportDataSourcesCompleted += h, h => _client.SetReportDataSourcesCompleted -= h,
                t => _client.SetReportDataSourcesAsync(item, dataSources, t),
                (e, error) => this.SetItemDataSourcesCompleted.RaiseEvent(this, error, dataSources, userState));
        }

        /// <summary>A shared data source of the given name in the parent folder (over one of that name).</summary>
        public void CreateDataSource(string name, string parent, DataSourceDefinition definition, object userState = null)
        {
            // The true argument is the overwrite flag, so an existing data source of that name is
            // replaced; null means no extra properties are set.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.CreateDataSourceCompleted += h, h => _client.CreateDataSourceCompleted -= h,
                t => _client.CreateDataSourceAsync(name, parent, true, definition, null, t),
                (e, error) => this.CreateDataSourceCompleted.RaiseEvent(this, error, definition, userState));
        }

        public void EnableDataSource(string dataSource, object userState = null)
        {
            // The event carries the data source path that was enabled.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.EnableDataSourceCompleted += h, h => _client.EnableDataSourceCompleted -= h,
                t => _client.EnableDataSourceAsync(dataSource, t),
                (e, error) => this.EnableDataSourceCompleted.RaiseEvent(this, error, dataSource, userState));
        }

        public void DisableDataSource(string dataSource, object userState = null)
        {
            // The event carries the data source path that was disabled.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.DisableDataSourceCompleted += h, h => _client.DisableDataSourceCompleted -= h,
                t => _client.DisableDataSourceAsync(dataSource, t),
                (e, error) => this.DisableDataSourceCompleted.RaiseEvent(this, error, dataSource, userState));
        }

        /// <summary>The fields and parameters of a data set's query on the data source.</summary>
        public void PrepareQuery(DataSource dataSource, DataSetDefinition dataSet, object userState = null)
        {
            // The args are passed whole, since they carry the prepared data set and whether it
            // changed.
            this.Invoke<PrepareQueryCompletedEventArgs>(h => _client.PrepareQueryCompleted += h, h => _client.PrepareQueryCompleted -= h,
                t => _client.PrepareQueryAsync(dataSource, dataSet, t),
                (e, error) => this.PrepareQueryCompleted.RaiseEvent(this, error, error == null ? e : null, userState));
        }
        #endregion

        #region The server
        /// <summary>The server's system properties (all of them).</summary>
        public void GetSystemProperties(object userState = null)
        {
            this.Invoke<GetSystemPropertiesCompletedEventArgs>(h => _client.GetSystemPropertiesCompleted += h, h => _client.GetSystemPropertiesCompleted -= h,
                t => _client.GetSystemPropertiesAsync(null, t),
                (e, error) =>
                {
                    // The properties are stored by name under the endpoint's absolute URI before
                    // the event is raised, so listeners already find them there.
                    if (error == null)
                        ReportsHelper.SystemProperties[_client.Endpoint.Address.Uri.AbsoluteUri] = e.Result.ToDictionary(p => p.Name, p => p.Value);
                    // Stores nothing and passes null on error, because e may be null.
                    this.GetSystemPropertiesCompleted.RaiseEvent(this, error, error == null ? e.Result : null, userState);
                });
        }

        public void SetSystemProperties(Property[] properties, object userState = null)
        {
            // The event hands back the properties that were sent.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.SetSystemPropertiesCompleted += h, h => _client.SetSystemPropertiesCompleted -= h,
                t => _client.SetSystemPropertiesAsync(properties, t),
                (e, error) => this.SetSystemPropertiesCompleted.RaiseEvent(this, error, properties, userState));
        }

        public void ListExtensions(ExtensionTypeEnum extensionType, object userState = null)
        {
            // Result lists the server's extensions of the requested type, for example its render
            // or data formats.
            this.Invoke<ListExtensionsCompletedEventArgs>(h => _client.ListExtensionsCompleted += h, h => _client.ListExtensionsCompleted -= h,
                t => _client.ListExtensionsAsync(extensionType, t),
                (e, error) => this.ListExtensionsCompleted.RaiseEvent(this, error, error == null ? e.Result : null, userState));
        }
        #endregion

        #region The explorer's calls
        /// <summary>Occurs when GetChildren has listed a folder's items again.</summary>
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> GetChildrenCompleted;
        /// <summary>Occurs when GetScheduleList has listed the shared schedules a report can run on.</summary>
        public event EventHandler<CompletedEventArgs<ObservableCollection<ScheduleItem>>> GetScheduleListCompleted;
        /// <summary>Occurs when SetCachingSchedules has put a report on snapshots of a shared schedule.</summary>
        public event EventHandler<CompletedEventArgs> SetCachingSchedulesCompleted;
        /// <summary>Occurs when ListSubscriptionsUsingDataSource has listed the subscriptions on a shared data source.</summary>
        public event EventHandler<CompletedEventArgs<ListSubscriptionsUsingDataSourceCompletedEventArgs>> ListSubscriptionsUsingDataSourceCompleted;

        /// <summary>The folder's items listed again from the server (ListChildren under the explorer's refresh).</summary>
        public void GetChildren(ReportTreeItem folderItem, object userState = null)
        {
            // Declared before being assigned so the lambda can refer to itself and unsubscribe.
            EventHandler<CompletedEventArgs<ReportTreeItem>> listed = null;
            // A fresh marker per call keeps concurrent listings, and listings started by other
            // callers, apart.
            var marker = new object();
            listed = (s, e) =>
            {
                // Completions of other ListChildren calls carry a different state and are ignored
                // here.
                if (e.UserState != marker) return;
                // Detaching first makes the handler one-shot, so a later listing does not raise
                // GetChildrenCompleted again.
                this.ListChildrenCompleted -= listed;
                // The caller's own userState replaces the marker, so listeners see the state they
                // passed in.
                this.GetChildrenCompleted.RaiseEvent(this, e.Error, e.Result, userState);
            };
            // Subscribing before the call means a completion raised at once is not missed.
            this.ListChildrenCompleted += listed;
            this.ListChildren(folderItem, marker);
        }

        /// <summary>The shared schedules the report's snapshots can be put on (the report's path kept as the state).</summary>
        public void GetScheduleList(string report, object userState = null)
        {
            // The server lists every shared schedule; the report is only used as the state when
            // the caller gave none. Each schedule is wrapped through ScheduleItem.CreateInstance.
            this.Invoke<ListSchedulesCompletedEventArgs>(h => _client.ListSchedulesCompleted += h, h => _client.ListSchedulesCompleted -= h,
                t => _client.ListSchedulesAsync(t),
                (e, error) => this.GetScheduleListCompleted.RaiseEvent(this, error,
                    error == null ? new ObservableCollection<ScheduleItem>(e.Result.Select(s => ScheduleItem.CreateInstance(s))) : null, userState ?? report));
        }

        /// <summary>The report's execution as snapshots on the first of the schedules (a report runs on one).</summary>
        public void SetCachingSchedules(string report, ObservableCollection<ScheduleItem> schedules, object userState = null)
        {
            // Only the first non-null schedule counts; the rest are ignored, and a null or empty
            // list gives null.
            var schedule = schedules == null ? null : schedules.FirstOrDefault(x => x != null);
            // The schedule is chosen in order: a shared schedule's ID as a reference, then the
            // item's own definition, and finally NoSchedule.
            ScheduleDefinitionOrReference item = schedule == null ? (ScheduleDefinitionOrReference)new NoSchedule()
                : schedule.ScheduleID != null ? new ScheduleReference { ScheduleID = schedule.ScheduleID }
                : (schedule.Instance as Schedule) != null ? ((Schedule)schedule.Instance).Definition : new NoSchedule();
            // The setting is always Snapshot here, unlike SetExecutionOptions, so no-schedule
            // cases are sent as NoSchedule, never null.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.SetExecutionOptionsCompleted += h, h => _client.SetExecutionOptionsCompleted -= h,
                t => _client.SetExecutionOptionsAsync(report, ExecutionSettingEnum.Snapshot, item, t),
                (e, error) => this.SetCachingSchedulesCompleted.RaiseEvent(this, error, report, userState));
        }

        /// <summary>The execution setting with the schedule as the caller built it (its Item, or none when empty).</summary>
        public void SetExecutionOptions(string report, ExecutionSettingEnum executionSetting, ScheduleDefinitionOrReference schedule, object userState)
        {
            // An inner Item wins. A derived object such as a ScheduleReference is sent as it is,
            // while a bare ScheduleDefinitionOrReference with no Item counts as no schedule.
            var item = schedule == null ? null : schedule.Item ?? (schedule.GetType() == typeof(ScheduleDefinitionOrReference) ? null : schedule);
            // The fallback is the same as in the ScheduleItem overload: null for Live and
            // NoSchedule otherwise.
            this.Invoke<AsyncCompletedEventArgs>(h => _client.SetExecutionOptionsCompleted += h, h => _client.SetExecutionOptionsCompleted -= h,
                t => _client.SetExecutionOptionsAsync(report, executionSetting, item ?? (executionSetting == ExecutionSettingEnum.Live ? null : new NoSchedule()), t),
                (e, error) => this.SetExecutionOptionsCompleted.RaiseEvent(this, error, report, userState));
        }

        /// <summary>SetReportHistoryLimit with the limit before the system flag.</summary>
        public void SetReportHistoryLimit(string report, int historyLimit, bool useSystem, object userState = null)
        {
            // Only the order of the two values changes; everything else is the same call.
            this.SetReportHistoryLimit(report, useSystem, historyLimit, userState);
        }

        public void ListSubscriptionsUsingDataSource(string dataSource, object userState = null)
        {
            // The args are passed whole to the listener; it is null when there is an error.
            this.Invoke<ListSubscriptionsUsingDataSourceCompletedEventArgs>(h => _client.ListSubscriptionsUsingDataSourceCompleted += h, h => _client.ListSubscriptionsUsingDataSourceCompleted -= h,
                t => _client.ListSubscriptionsUsingDataSourceAsync(dataSource, t),
                (e, error) => this.ListSubscriptionsUsingDataSourceCompleted.RaiseEvent(this, error, error == null ? e : null, userState));
        }
        #endregion
    }
}
