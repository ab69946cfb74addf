/*
 * Wraps the report server's catalog and execution SOAP clients in event-based asynchronous methods
 * for a Silverlight page. Each method follows the same pattern. It makes sure the needed client
 * exists, where it checks for one, and attaches a lambda to that client's completed event before
 * starting the call. When the reply arrives, the lambda may update the model object passed in,
 * raises ProgressChanged and then raises this class's own completed event. The two client fields
 * are the only state shared between methods, and every handler is attached to those shared
 * instances. Batch methods send one request at a time: a captured index lets each reply start the
 * next request. Copying reads a definition before creating the new item, and loading a definition
 * comes before loading the report.
 */
using SilverlightSSRS;
using SilverlightSSRS.ReportService;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using SilverlightBI.Library;

namespace SilverlightBI.Helpers
{
    public partial class ReportsHelperSSRS : ReportsHelper, IReportsHelper
    {
        /// <summary>
        /// The catalog client shared by the item, schedule, subscription, role, policy and history
        /// methods. The methods that check it for null create it on first use. Methods that skip
        /// the check, such as DeleteItemsAsync, CopyItemsAsync and every method from
        /// GetSchedulesAsync onward, use it as it stands, so one of the creating methods must have
        /// run first.
        /// </summary>
        private ReportingService2005SoapClient _client;
        /// <summary>
        /// The execution client, used only by RenderReportAsync and LoadReportDefinitionAsync. Both
        /// create it on first use at ReportExecution2005.asmx on the page's own server.
        /// </summary>
        private SilverlightSSRS.ReportExecutionService.ReportExecutionServiceSoapClient _clientEx;

        #region Events

        /// <summary>
        /// Raised when a reply arrives, before the matching completed event. Single operations
        /// report 25 with the caller's userState. The batch methods report 50 or 100 for each
        /// reply. SubscribeToSchedule and InheritsSecurityAsync raise no progress.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;
        /// <summary>
        /// Most completed events are built from the reply's own UserState, not the caller's
        /// userState, which reaches subscribers only through ProgressChanged. The three batch
        /// events carry the caller's userState. GetSecurityTreeCompleted, SetPropertiesCompleted
        /// and the SetItemPoliciesCompleted raised by SetPoliciesAsync carry no user state at all.
        /// </summary>
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> ListChildrenCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> DeleteItemCompleted;
        public event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> DeleteItemsCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> CreateItemCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> SaveReportCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> CopyItemCompleted;
        public event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> CopyItemsCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> MoveReportCompleted;
        public event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> MoveReportsCompleted;
        public event EventHandler<CompletedEventArgs<ListSubscriptionsUsingDataSourceCompletedEventArgs>> ListSubscriptionsUsingDataSourceCompleted;
        public event EventHandler<CompletedEventArgs> GetReportDefinitionCompleted;
        public event EventHandler<CompletedEventArgs<ReportParameter[]>> GetReportParametersCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> ListSchedulesCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> ListChildSchedulesCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> ListChildScheduleCSVsCompleted;
        public event EventHandler<CompletedEventArgs<Property[]>> GetPropertiesCompleted;
        public event EventHandler<CompletedEventArgs> SetPropertiesCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> GetSecurityTreeCompleted;
        public event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> GetInheritsSecurityCompleted;
        public event EventHandler<CompletedEventArgs<List<String>>> GetLinkedReportsCompleted;
        public event EventHandler<CompletedEventArgs<ObservableCollection<ScheduleItem>>> GetSchedulesCompleted;
        public event EventHandler<CompletedEventArgs<ObservableCollection<object>>> GetSchedulesAndSubscriptionsCompleted;
        public event EventHandler<CompletedEventArgs> SaveScheduleCompleted;
        public event EventHandler<CompletedEventArgs<ScheduleItem>> GetScheduleCompleted;
        public event EventHandler<CompletedEventArgs> DeleteScheduleCompleted;
        public event EventHandler<CompletedEventArgs> RemoveScheduleFromItemCompleted;
        public event EventHandler<CompletedEventArgs> RemoveScheduleFromItemsCompleted;
        public event EventHandler<CompletedEventArgs<ObservableCollection<SubscriptionItem>>> GetSubscriptionsCompleted;
        public event EventHandler<CompletedEventArgs<SubscriptionItem>> GetSubscriptionCompleted;
        public event EventHandler<CompletedEventArgs<SubscriptionItem>> SaveSubscriptionCompleted;
        public event EventHandler<CompletedEventArgs<String>> SaveShareScheduleSubscriptionCompleted;
        public event EventHandler<CompletedEventArgs<String>> SaveDataDrivenSubscriptionCompleted;
        public event EventHandler<CompletedEventArgs> DeleteSubscriptionCompleted;
        public event EventHandler<CompletedEventArgs> FireSubscriptionCompleted;
        public event EventHandler<CompletedEventArgs<Task[]>> GetTasksCompleted;
        public event EventHandler<CompletedEventArgs<ObservableCollection<RoleItem>>> GetRolesCompleted;
        public event EventHandler<CompletedEventArgs<RoleItem>> GetRoleCompleted;
        public event EventHandler<CompletedEventArgs> CreateRoleCompleted;
        public event EventHandler<CompletedEventArgs> UpdateRoleCompleted;
        public event EventHandler<CompletedEventArgs> DeleteRoleCompleted;
        public event EventHandler<CompletedEventArgs<Policy[]>> GetItemPoliciesCompleted;
        public event EventHandler<CompletedEventArgs> SetItemPoliciesCompleted;
        public event EventHandler<CompletedEventArgs<ItemPolicies>> GetSystemPoliciesCompleted;
        public event EventHandler<CompletedEventArgs> SetSystemPoliciesCompleted;
        public event EventHandler<CompletedEventArgs> InheritParentSecurityCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> GetItemCompleted;
        public event EventHandler<CompletedEventArgs> CopyReportItemsCompleted;
        public event EventHandler<CompletedEventArgs> MoveReportItemsCompleted;
        public event EventHandler<CompletedEventArgs<string>> ItemExistsCompleted;
        public event EventHandler<CompletedEventArgs<ObservableCollection<CatalogItem>>> ListReportHistoryCompleted;
        public event EventHandler<CompletedEventArgs<Property[]>> GetItemHistoryOptionsCompleted;
        public event EventHandler<CompletedEventArgs> SetItemHistoryOptionsCompleted;
        public event EventHandler<CompletedEventArgs<Extension[]>> GetReportHistoryExtensionsCompleted;
        public event EventHandler<CompletedEventArgs> GetCredentialsCompleted;
        public event EventHandler<CompletedEventArgs<DataSourceDefinition>> GetDataSourceContentsCompleted;
        public event EventHandler<CompletedEventArgs> SetItemDataSourcesCompleted;
        public event EventHandler<CompletedEventArgs<ReportHistorySnapshot[]>> ListReportHistoryCollectionCompleted;
        public event EventHandler<CompletedEventArgs> DeleteReportHistoryCompleted;
        public event EventHandler<CompletedEventArgs<GetCacheOptionsCompletedEventArgs>> GetCacheOptionsCompleted;
        public event EventHandler<CompletedEventArgs<GetExecutionOptionsCompletedEventArgs>> GetExecutionOptionsCompleted;
        public event EventHandler<CompletedEventArgs> SetCacheOptionsCompleted;
        public event EventHandler<CompletedEventArgs> SetExecutionOptionsCompleted;
        public event EventHandler<CompletedEventArgs<CreateReportHistorySnapshotCompletedEventArgs>> CreateReportHistorySnapshotCompleted;
        public event EventHandler<CompletedEventArgs> FlushCacheCompleted;
        public event EventHandler<CompletedEventArgs> SetItemReferencesCompleted;
        public event EventHandler<CompletedEventArgs> SetReportExecutionOptionsCompleted;
        public event EventHandler<CompletedEventArgs<GetReportHistoryOptionsCompletedEventArgs>> GetReportHistoryOptionsCompleted;
        public event EventHandler<CompletedEventArgs<GetReportHistoryLimitCompletedEventArgs>> GetReportHistoryLimitCompleted;
        public event EventHandler<CompletedEventArgs> SetReportHistoryOptionsCompleted;
        public event EventHandler<CompletedEventArgs<GetItemDataSourcesCompletedEventArgs>> GetDataSourcesCompleted;
        public event EventHandler<CompletedEventArgs> GetParameterBehaviorCompleted;
        public event EventHandler<CompletedEventArgs<PrepareQueryCompletedEventArgs>> PrepareQueryCompleted;
        public event EventHandler<CompletedEventArgs<SilverlightSSRS.ReportExecutionService.LoadReportDefinitionCompletedEventArgs>> LoadReportDefinitionCompleted;
        public event EventHandler<CompletedEventArgs<SilverlightSSRS.ReportExecutionService.RenderCompletedEventArgs>> RenderCompleted;
        public event EventHandler<CompletedEventArgs<SilverlightSSRS.ReportExecutionService.LoadReportCompletedEventArgs>> LoadReportCompleted;

        #endregion

        /// <summary>
        /// Lists everything under parent.Path and wraps each entry as a CatalogItem whose parent is
        /// parent. It stores the entries that pass predicate in parent.ReportTreeItems, then raises
        /// ListChildrenCompleted with parent itself as the result, so subscribers read the children
        /// from the object they passed in.
        /// </summary>
        public void ListChildrenAsync(ReportTreeItem parent, Func<ReportTreeItem, bool> predicate, object userState)
        {
            if (_client == null)
            {
                // Builds the service address from the host page's scheme, host and port, then
                // appends /ReportService2005.asmx. The page's own path and query are dropped, so
                // the service is always looked for at the root of the server that served the page.
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            // Captured by the handler and filled only when the reply arrives; it stays empty until
            // then.
            var items = new List<CatalogItem>();

            // Declared as null first so the lambda can name itself when it unsubscribes.
            EventHandler<ListChildrenCompletedEventArgs> handler = null;
            handler = (y, z) =>
                {
                    // The handler detaches itself on its first run, so it handles a single
                    // completion and does not stay attached to the shared client after this
                    // listing.
                    _client.ListChildrenCompleted -= handler;

                    if (ProgressChanged != null)
                        ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                    // Handed to each CatalogItem's constructor. For every entry it returns
                    // ReportTreeItemType.Unchanged, whatever the entry is.
                    Func<CatalogItem, ReportTreeItemType> algInactiveReportsToDelete =
                        x =>
                        {
                            ReportTreeItemType retType = ReportTreeItemType.Delete;

                            retType = ReportTreeItemType.Unchanged;

                            return retType;
                        };

                    // Each entry in the reply becomes one CatalogItem parented to parent, kept in
                    // the server's order.
                    items.AddRange(z.Result.Select(x => new CatalogItem(parent, x, algInactiveReportsToDelete)));

                    // A null predicate lets every item through. Otherwise only items for which
                    // predicate returns true are kept.
                    parent.ReportTreeItems = (
                            from n in items
                            where (predicate == null) || predicate(n)
                            select n
                        );

                    // Raised after ReportTreeItems has been replaced, so subscribers see the new
                    // listing.
                    if (ListChildrenCompleted != null)
                        ListChildrenCompleted(this, new CompletedEventArgs<ReportTreeItem>(parent, z.Error, z.Cancelled, z.UserState));
                };

            // Attached before the call starts so the reply cannot arrive with no handler in place.
            _client.ListChildrenCompleted += handler;

            // The true argument is ListChildren's recursive flag, so the whole subtree comes back
            // in one reply rather than only the direct children.
            _client.ListChildrenAsync(parent.Path, true);
        }

        /// <summary>
        /// Deletes the item at reportTreeItem.Path. When the reply arrives it marks the local item
        /// as ReportTreeItemType.Delete and raises DeleteItemCompleted with that item. The mark is
        /// set whether or not the reply carries an error, so subscribers should check Error before
        /// trusting it.
        /// </summary>
        public void DeleteItemAsync(ReportTreeItem reportTreeItem, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            _client.DeleteItemCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                reportTreeItem.ReportTreeItemType = ReportTreeItemType.Delete;

                if (DeleteItemCompleted != null)
                    DeleteItemCompleted(this, new CompletedEventArgs<ReportTreeItem>(reportTreeItem, z.Error, z.Cancelled, z.UserState));
            };

            // No user state is passed, so the reply's UserState is empty and the caller's
            // userState reaches only ProgressChanged.
            _client.DeleteItemAsync(reportTreeItem.Path);
        }

        /// <summary>
        /// Deletes the items one at a time: each reply sends the next delete, so only one request
        /// is outstanding at any moment. The batch event is raised after the last reply and carries
        /// the first error seen, or null. With three items, replies report progress 50, 100 and 50
        /// as index reaches 1, 2 and 3, and the third reply raises DeleteItemsCompleted. An empty
        /// sequence sends nothing and raises no event.
        /// </summary>
        public void DeleteItemsAsync(IEnumerable<ReportTreeItem> reportTreeItems, object userState)
        {
            // Position of the next item to send, shared by the starter and the handler. It is
            // incremented after each send, so inside the handler it is one past the item whose
            // reply has just arrived.
            int index = 0;

            // Makes a fresh object for each request's user state; the index argument is not read.
            Func<int, object> algCreateChildUserState = x => new object();
            // Initial value only; it is replaced before each request is sent.
            object childUserState = algCreateChildUserState(index);

            // The first server error in the batch, reported when the batch completes.
            Exception deleteError = null;

            // Declared as null first so the lambda can be called again from the completed handler.
            Action<int, bool> algDeleteRecursive = null;

            // The body reads the captured index, not x. withinCompletedEvent is false only for the
            // starting call, which sends the first item without reporting progress and cannot
            // raise the batch event.
            algDeleteRecursive = (x, withinCompletedEvent) =>
            {
                // Reports 100 when the next item to send is the last one (index + 1 equals the
                // count) and 50 otherwise. Count() and ElementAt are evaluated again on every run,
                // so the sequence must not change while the batch is running.
                if ((withinCompletedEvent) && (ProgressChanged != null))
                    ProgressChanged(this, new ProgressChangedEventArgs(((index + 1 == reportTreeItems.Count()) ? 100 : 50), userState));

                // Once index reaches the count, no more requests are made and the else branch
                // finishes the batch.
                if (index < reportTreeItems.Count())
                {
                    // The item is taken by position, which keeps the order in which requests are
                    // sent the same as the sequence order.
                    ReportTreeItem reportTreeItem = reportTreeItems.ElementAt(index);

                    // The local item is marked for deletion when its request is sent, before the
                    // server has answered.
                    reportTreeItem.ReportTreeItemType = ReportTreeItemType.Delete;

                    childUserState = algCreateChildUserState(index);

                    // This overload carries the per-request state through to the reply.
                    _client.DeleteItemAsync(reportTreeItem.Path, childUserState);

                    // Advanced after the send, so the next handler run starts from the following
                    // item.
                    index++;
                }
                else if (withinCompletedEvent && DeleteItemsCompleted != null)
                    DeleteItemsCompleted(this, new CompletedEventArgs<IEnumerable<ReportTreeItem>>(reportTreeItems, deleteError, false, userState));
            };

            // Attached once per batch. Each reply records its error only if no earlier error was
            // kept, then moves on whether or not this delete failed, so one failure does not stop
            // the rest.
            _client.DeleteItemCompleted += (y, z) =>
            {
                if (deleteError == null)
                    deleteError = z.Error;

                // Every reply, success or failure, advances the chain by exactly one item.
                algDeleteRecursive(index, true);
            };

            // Sends the first item; everything after that is driven by replies.
            algDeleteRecursive(index, false);
        }

        /// <summary>
        /// Creates a folder named reportTreeItem.Name under ParentPath and raises
        /// CreateItemCompleted with the same item. The final null is the properties argument, so
        /// the folder gets none.
        /// </summary>
        public void CreateItemAsync(ReportTreeItem reportTreeItem, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            _client.CreateFolderCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (CreateItemCompleted != null)
                    CreateItemCompleted(this, new CompletedEventArgs<ReportTreeItem>(reportTreeItem, z.Error, z.Cancelled, z.UserState));
            };

            _client.CreateFolderAsync(reportTreeItem.Name, reportTreeItem.ParentPath, null);
        }

        /// <summary>
        /// Uploads the item's definition bytes as a catalog item of ReportType, named Name, under
        /// ParentPath. When the reply arrives it sets TypeName to Report and raises
        /// SaveReportCompleted.
        /// </summary>
        public void SaveReportAsync(ReportTreeItem reportTreeItem, object userState)
        {
            // Read once when the call starts, so changing DefinitionByteArray afterwards does not
            // affect what is uploaded.
            byte[] definition = reportTreeItem.DefinitionByteArray;

            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            _client.CreateCatalogItemCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                // TypeName is set to Report whether or not the save succeeded.
                reportTreeItem.TypeName = ReportTreeItemType.Report.ToString();

                if (SaveReportCompleted != null)
                    SaveReportCompleted(this, new CompletedEventArgs<ReportTreeItem>(reportTreeItem, z.Error, z.Cancelled, z.UserState));
            };

            // The fourth argument is the overwrite flag. It is true here, so an item with the same
            // name in ParentPath is replaced; the copy methods pass false.
            _client.CreateCatalogItemAsync(reportTreeItem.ReportType, reportTreeItem.Name, reportTreeItem.ParentPath, true, definition, null);
        }

        /// <summary>
        /// Raises CopyItemCompleted once per copy. If the definition read fails, the event is
        /// raised straight away with that error and no progress. Otherwise it is raised after the
        /// create reply, with any error from the create.
        /// </summary>
        public void CopyItemAsync(ReportTreeItem reportTreeItem, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            // The server has no copy: the definition of the item at SourcePath is read, then
            // created under Name in DestinationPath, so "/Sales" and "Q1" give "/Sales/Q1".
            _client.GetItemDefinitionCompleted += (y, z) =>
            {
                // Only a read with no error goes on to the create step.
                if (z.Error == null)
                    _client.CreateCatalogItemAsync(reportTreeItem.ReportType, reportTreeItem.Name, reportTreeItem.DestinationPath, false, z.Result, null);
                else if (CopyItemCompleted != null)
                    CopyItemCompleted(this, new CompletedEventArgs<ReportTreeItem>(reportTreeItem, z.Error, z.Cancelled, z.UserState));
            };

            // Handles the second step: reports progress, sets TypeName to Report and raises the
            // copy event with the create's outcome.
            _client.CreateCatalogItemCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                reportTreeItem.TypeName = ReportTreeItemType.Report.ToString();

                if (CopyItemCompleted != null)
                    CopyItemCompleted(this, new CompletedEventArgs<ReportTreeItem>(reportTreeItem, z.Error, z.Cancelled, z.UserState));
            };

            // Starts the first step. The copy reads from SourcePath, not Path.
            _client.GetItemDefinitionAsync(reportTreeItem.SourcePath);
        }

        /// <summary>
        /// Copies the items one at a time. Each item needs two replies, a definition read and a
        /// create, and the next item is sent only after its create reply, or straight after a
        /// failed read. Errors are not collected: the batch event always carries a null error. An
        /// empty sequence sends nothing and raises no event.
        /// </summary>
        public void CopyItemsAsync(IEnumerable<ReportTreeItem> reportTreeItems, object userState)
        {
            int index = 0;

            Func<int, object> algCreateChildUserState = x => new object();
            object childUserState = algCreateChildUserState(index);

            Action<int, bool> algCopyRecursive = null;

            algCopyRecursive = (x, withinCompletedEvent) =>
            {
                // Progress follows the same rule as in DeleteItemsAsync: 100 when index + 1 equals
                // the count, otherwise 50.
                if ((withinCompletedEvent) && (ProgressChanged != null))
                    ProgressChanged(this, new ProgressChangedEventArgs(((index + 1 == reportTreeItems.Count()) ? 100 : 50), userState));

                if (index < reportTreeItems.Count())
                {
                    ReportTreeItem reportTreeItem = reportTreeItems.ElementAt(index);

                    // TypeName is set to Report when the item is sent, before the copy is known to
                    // have worked.
                    reportTreeItem.TypeName = ReportTreeItemType.Report.ToString();

                    childUserState = algCreateChildUserState(index);

                    // Copied as in CopyItemAsync: the definition read, then created in DestinationPath.
                    _client.GetItemDefinitionAsync(reportTreeItem.SourcePath, childUserState);

                    index++;
                }
                else if (withinCompletedEvent && CopyItemsCompleted != null)
                    CopyItemsCompleted(this, new CompletedEventArgs<IEnumerable<ReportTreeItem>>(reportTreeItems, null, false, userState));
            };

            // Runs for each definition read in the batch and starts the matching create.
            _client.GetItemDefinitionCompleted += (y, z) =>
            {
                // index has already moved past the item whose definition just arrived. For
                // example, after the first send index is 1, so this reply belongs to ElementAt(0).
                ReportTreeItem reportTreeItem = reportTreeItems.ElementAt(index - 1);
                // A failed read skips the create and goes straight on to the next item.
                if (z.Error == null)
                    _client.CreateCatalogItemAsync(reportTreeItem.ReportType, reportTreeItem.Name, reportTreeItem.DestinationPath, false, z.Result, null, z.UserState);
                else
                    algCopyRecursive(index, true);
            };

            // Every create reply, whether it succeeded or not, sends the next item or finishes the
            // batch.
            _client.CreateCatalogItemCompleted += (y, z) =>
            {
                algCopyRecursive(index, true);
            };

            // Sends the first read; from here on, replies drive the chain.
            algCopyRecursive(index, false);
        }

        /// <summary>
        /// Moves the item at SourcePath to a path made from DestinationPath and Name. When the
        /// reply arrives it sets TypeName to Report and raises MoveReportCompleted with the same
        /// item, including on failure.
        /// </summary>
        public void MoveReportAsync(ReportTreeItem reportTreeItem, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            // For example, DestinationPath "/Archive" and Name "Budget" give "/Archive/Budget". A
            // DestinationPath ending in a slash would give a double slash.
            String newPath = string.Concat(reportTreeItem.DestinationPath, "/", reportTreeItem.Name);

            _client.MoveItemCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                reportTreeItem.TypeName = ReportTreeItemType.Report.ToString();

                if (MoveReportCompleted != null)
                    MoveReportCompleted(this, new CompletedEventArgs<ReportTreeItem>(reportTreeItem, z.Error, z.Cancelled, z.UserState));
            };

            // The move request is sent without user state.
            _client.MoveItemAsync(reportTreeItem.SourcePath, newPath);
        }

        /// <summary>
        /// Moves the items one at a time, chained by replies and with the same progress rule as
        /// DeleteItemsAsync. Unlike the delete and copy batches, it creates the client if needed.
        /// The batch event always carries a null error, so failures of single moves are not
        /// reported.
        /// </summary>
        public void MoveReportsAsync(IEnumerable<ReportTreeItem> reportTreeItems, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            int index = 0;

            Func<int, object> algCreateChildUserState = x => new object();
            object childUserState = algCreateChildUserState(index);

            Action<int, bool> algCopyRecursive = null;

            algCopyRecursive = (x, withinCompletedEvent) =>
            {
                if ((withinCompletedEvent) && (ProgressChanged != null))
                    ProgressChanged(this, new ProgressChangedEventArgs(((index + 1 == reportTreeItems.Count()) ? 100 : 50), userState));

                if (index < reportTreeItems.Count())
                {
                    ReportTreeItem reportTreeItem = reportTreeItems.ElementAt(index);

                    // Each item's new path is built from its own DestinationPath and Name, so
                    // items in one batch can go to different folders.
                    String newPath = string.Concat(reportTreeItem.DestinationPath, "/", reportTreeItem.Name);

                    reportTreeItem.TypeName = ReportTreeItemType.Report.ToString();

                    childUserState = algCreateChildUserState(index);

                    // The per-item object travels with the request and comes back in the reply.
                    _client.MoveItemAsync(reportTreeItem.SourcePath, newPath, childUserState);

                    index++;
                }
                else if (withinCompletedEvent && MoveReportsCompleted != null)
                    MoveReportsCompleted(this, new CompletedEventArgs<IEnumerable<ReportTreeItem>>(reportTreeItems, null, false, userState));
            };

            // Every move reply, success or failure, advances to the next item.
            _client.MoveItemCompleted += (y, z) =>
            {
                algCopyRecursive(index, true);
            };

            algCopyRecursive(index, false);
        }

        /// <summary>
        /// Lists the subscriptions that use the data source at reportTreeItem.Path. The completed
        /// event passes the whole reply object as its result, so subscribers read the subscription
        /// list from it.
        /// </summary>
        public void ListSubscriptionsUsingDataSourceAsync(ReportTreeItem reportTreeItem, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            _client.ListSubscriptionsUsingDataSourceCompleted += (y, z) =>
                    {
                        if (ProgressChanged != null)
                            ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                        if (ListSubscriptionsUsingDataSourceCompleted != null)
                            ListSubscriptionsUsingDataSourceCompleted(this, new CompletedEventArgs<ListSubscriptionsUsingDataSourceCompletedEventArgs>(z, z.Error, z.Cancelled, z.UserState));
                    };

            _client.ListSubscriptionsUsingDataSourceAsync(reportTreeItem.Path);
        }

        /// <summary>
        /// Reads the definition bytes of the item at Path into reportTreeItem.DefinitionByteArray.
        /// The completed event carries no result, so subscribers read the bytes from the object
        /// they passed in.
        /// </summary>
        public void GetReportDefinitionAsync(ReportTreeItem reportTreeItem, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            _client.GetItemDefinitionCompleted += (y, z) =>
                    {
                        if (ProgressChanged != null)
                            ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                        // Stored before the event is raised, so handlers of
                        // GetReportDefinitionCompleted already see the new bytes.
                        reportTreeItem.DefinitionByteArray = z.Result;

                        if (GetReportDefinitionCompleted != null)
                            GetReportDefinitionCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled, z.UserState));
                    };

            _client.GetItemDefinitionAsync(reportTreeItem.Path);
        }

        /// <summary>
        /// Overload that asks for parameters for rendering.
        /// </summary>
        public void GetReportParametersAsync(ReportTreeItem reportTreeItem, object userState)
        {
            GetReportParametersAsync(reportTreeItem, true, userState);
        }

        /// <summary>
        /// Reads the parameters of the report at Path. forRendering is passed as
        /// GetReportParameters' ForRendering flag, and history ID, parameter values and credentials
        /// are all null. The parameter array itself is the event's result; nothing is stored on the
        /// item.
        /// </summary>
        public void GetReportParametersAsync(ReportTreeItem reportTreeItem, bool forRendering, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            _client.GetReportParametersCompleted += (y, z) =>
                    {
                        if (ProgressChanged != null)
                            ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                        if (GetReportParametersCompleted != null)
                            GetReportParametersCompleted(this, new CompletedEventArgs<ReportParameter[]>(z.Result, z.Error, z.Cancelled, z.UserState));
                    };

            _client.GetReportParametersAsync(reportTreeItem.Path, null, forRendering, null, null);
        }

        #region Schedules

        /// <summary>
        /// Overload with no predicate, so only the name rule filters the schedules.
        /// </summary>
        public void ListSchedulesAsync(ReportTreeItem reportTreeItem, object userState)
        {
            ListSchedulesAsync(reportTreeItem, null, userState);
        }

        /// <summary>
        /// Lists the schedules of the item at Path and keeps names with at most one underscore.
        /// "Daily" (one part) and "Daily_Sales" (two parts) are kept, while "Daily_Sales_CSV"
        /// (three parts) is dropped. ListChildSchedulesAsync keeps exactly the names dropped here.
        /// </summary>
        public void ListSchedulesAsync(ReportTreeItem reportTreeItem, Func<ScheduleItem, bool> predicate, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            // Self-removing handler, as in ListChildrenAsync, so it handles a single completion.
            EventHandler<ListSchedulesCompletedEventArgs> handler = null;
            handler = (y, z) =>
                    {
                        _client.ListSchedulesCompleted -= handler;
                        if (ProgressChanged != null)
                            ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                        // predicate is applied before the name rule, so it sees every schedule in
                        // the reply.
                        IEnumerable<ScheduleItem> schedules = z.Result.Select(x => new ScheduleItem(x));

                        if (predicate != null)
                            schedules = schedules.Where(x => predicate(x));

                        // Sorted by ID. The item's Schedules property is replaced with a new
                        // collection rather than updated in place.
                        reportTreeItem.Schedules = new ObservableCollection<ScheduleItem>(schedules
                                .Where(x => x.Name.Split('_').Count() < 3)
                                .OrderBy(x => x.ID));

                        if (ListSchedulesCompleted != null)
                            ListSchedulesCompleted(this, new CompletedEventArgs<ReportTreeItem>(reportTreeItem, z.Error, z.Cancelled, z.UserState));
                    };

            _client.ListSchedulesCompleted += handler;
            _client.ListSchedulesAsync(reportTreeItem.Path);
        }

        /// <summary>
        /// Counterpart of ListSchedulesAsync. It keeps names that split on '_' into more than two
        /// parts, so "Daily_Sales_CSV" is kept and "Daily_Sales" is not. It raises
        /// ListChildSchedulesCompleted with the item.
        /// </summary>
        public void ListChildSchedulesAsync(ReportTreeItem reportTreeItem, Func<ScheduleItem, bool> predicate, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            EventHandler<ListSchedulesCompletedEventArgs> handler = null;
            handler = (y, z) =>
                    {
                        _client.ListSchedulesCompleted -= handler;
                        if (ProgressChanged != null)
                            ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                        IEnumerable<ScheduleItem> schedules = z.Result.Select(x => new ScheduleItem(x));

                        if (predicate != null)
                            schedules = schedules.Where(x => predicate(x));

                        // More than two parts means at least two underscores in the name.
                        reportTreeItem.Schedules = new ObservableCollection<ScheduleItem>(schedules
                                .Where(x => x.Name.Split('_').Count() > 2)
                                .OrderBy(x => x.ID));

                        if (ListChildSchedulesCompleted != null)
                            ListChildSchedulesCompleted(this, new CompletedEventArgs<ReportTreeItem>(reportTreeItem, z.Error, z.Cancelled, z.UserState));
                    };

            _client.ListSchedulesCompleted += handler;
            _client.ListSchedulesAsync(reportTreeItem.Path);
        }

        /// <summary>
        /// Keeps the schedules whose names end in "_CSV", so "Daily_Sales_CSV" is kept. The match
        /// is case-sensitive, so a name ending in "_csv" is not kept. Results are ordered by ID
        /// into the item's Schedules, and ListChildScheduleCSVsCompleted is raised with the item.
        /// </summary>
        public void ListChildScheduleCSVsAsync(ReportTreeItem reportTreeItem, Func<ScheduleItem, bool> predicate, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            _client.ListSchedulesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                IEnumerable<ScheduleItem> schedules = z.Result.Select(x => new ScheduleItem(x));

                if (predicate != null)
                    schedules = schedules.Where(x => predicate(x));

                reportTreeItem.Schedules = new ObservableCollection<ScheduleItem>(schedules
                        .Where(x => x.Name.EndsWith("_CSV"))
                        .OrderBy(x => x.ID));

                if (ListChildScheduleCSVsCompleted != null)
                    ListChildScheduleCSVsCompleted(this, new CompletedEventArgs<ReportTreeItem>(reportTreeItem, z.Error, z.Cancelled, z.UserState));
            };

            _client.ListSchedulesAsync(reportTreeItem.Path);
        }

        #endregion

        #region Properties

        #region Get

        /// <summary>
        /// Reads the properties of the item at Path, stores the array in reportTreeItem.Properties
        /// and also passes it as the event's result.
        /// </summary>
        public void GetPropertiesAsync(ReportTreeItem reportTreeItem, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            _client.GetPropertiesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                // Stored before the event, so handlers can read it from either place.
                reportTreeItem.Properties = z.Result;

                if (GetPropertiesCompleted != null)
                    GetPropertiesCompleted(this, new CompletedEventArgs<Property[]>(z.Result, z.Error, z.Cancelled, z.UserState));
            };

            _client.GetPropertiesAsync(reportTreeItem.Path, null);
        }

        #endregion

        #region Set

        /// <summary>
        /// Writes reportTreeItem.Properties back to the item at Path. The completed event carries
        /// only the error and cancel flags, with no user state.
        /// </summary>
        public void SetPropertiesAsync(ReportTreeItem reportTreeItem, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            _client.SetPropertiesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (SetPropertiesCompleted != null)
                    SetPropertiesCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled));
            };

            _client.SetPropertiesAsync(reportTreeItem.Path, reportTreeItem.Properties, null);
        }

        #endregion

        #endregion

        #region Security

        #region Get

        /// <summary>
        /// Reads the policies of the item at Path but keeps only the inheritance flag, copying it
        /// into ItemPolicies.PoliciesInherited; the policy list itself is not stored. ItemPolicies
        /// must already be set on the item. The event is raised with the item and no user state.
        /// </summary>
        public void GetSecurityTreeAsync(ReportTreeItem reportTreeItem, bool blnIncludeParentPath, bool blnIncludeChildItems, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            _client.GetPoliciesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                reportTreeItem.ItemPolicies.PoliciesInherited = z.InheritParent;

                if (GetSecurityTreeCompleted != null)
                    GetSecurityTreeCompleted(this, new CompletedEventArgs<ReportTreeItem>(reportTreeItem, z.Error, z.Cancelled));
            };

            _client.GetPoliciesAsync(reportTreeItem.Path);
        }

        #endregion

        /// <summary>
        /// Makes no server call. It filters reportTreeItem.ParentTree down to the items whose
        /// PoliciesInherited is true, as set earlier by GetSecurityTreeAsync, and raises
        /// GetInheritsSecurityCompleted before returning. No progress is raised.
        /// </summary>
        public void InheritsSecurityAsync(ReportTreeItem reportTreeItem, object userState)
        {
            Func<ReportTreeItem, bool> algIsParentPolicyInherited = ReportTreeItem => ReportTreeItem.ItemPolicies.PoliciesInherited;

            IEnumerable<ReportTreeItem> inheritsSecurity =
                from x in reportTreeItem.ParentTree
                where algIsParentPolicyInherited(x)
                select x;

            if (GetInheritsSecurityCompleted != null)
                GetInheritsSecurityCompleted(this, new CompletedEventArgs<IEnumerable<ReportTreeItem>>(inheritsSecurity));
        }

        #region Set

        /// <summary>
        /// Writes reportTreeItem.Policies to the item at Path and reports through
        /// SetItemPoliciesCompleted, the same event SetItemPoliciesAsync raises, but without user
        /// state.
        /// </summary>
        public void SetPoliciesAsync(ReportTreeItem reportTreeItem, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            _client.SetPoliciesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (SetItemPoliciesCompleted != null)
                    SetItemPoliciesCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled));
            };

            _client.SetPoliciesAsync(reportTreeItem.Path, reportTreeItem.Policies);
        }

        #endregion

        #endregion

        #region Linked Reports

        /// <summary>
        /// Lists the subtree under parent.Path and keeps only the entries whose wrapped TypeName
        /// equals LinkedReport's name. It applies predicate, stores the result in
        /// parent.ReportTreeItems and then raises ListChildrenCompleted and
        /// GetLinkedReportsCompleted, in that order.
        /// </summary>
        public void GetLinkedReportsAsync(ReportTreeItem parent, Func<ReportTreeItem, bool> predicate, object userState)
        {
            if (_client == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportService2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _client = GetReportingService2005SoapClient(internalURL);
            }

            _client.ListChildrenCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                // Each entry is wrapped once to test its type and again to produce the kept item.
                var items =
                    (from n in z.Result
                     where (new CatalogItem(parent, n)).TypeName == ReportTreeItemType.LinkedReport.ToString()
                     select (new CatalogItem(parent, n)));

                parent.ReportTreeItems = (
                    from n in items
                    where (predicate == null) || predicate(n)
                    select n
                );

                if (ListChildrenCompleted != null)
                    ListChildrenCompleted(this, new CompletedEventArgs<ReportTreeItem>(parent, z.Error, z.Cancelled, z.UserState));

                // Passes the kept items' paths as a new list, or null when the reply carries an
                // error.
                if (GetLinkedReportsCompleted != null)
                    GetLinkedReportsCompleted(this, new CompletedEventArgs<List<String>>(z.Error == null ? parent.ReportTreeItems.Select(x => x.Path).ToList() : null, z.Error, z.Cancelled, z.UserState));
            };

            // Recursive listing, so linked reports at any depth under parent are found.
            _client.ListChildrenAsync(parent.Path, true);
        }

        #endregion
        #region Shared Schedules
        /// <summary>
        /// Lists the shared schedules and passes them as a new collection of ScheduleItem wrappers;
        /// nothing is stored on a model object.
        /// </summary>
        public void GetSchedulesAsync(object userState)
        {
            _client.ListSharedSchedulesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (GetSchedulesCompleted != null)
                    GetSchedulesCompleted(this, new CompletedEventArgs<ObservableCollection<ScheduleItem>>(z.Result.Select(x => new ScheduleItem(x)).ToObservableCollection(), z.Error, z.Cancelled, z.UserState));

            };
            _client.ListSharedSchedulesAsync(null);
        }

        /// <summary>
        /// Sends the same request as GetSchedulesAsync, but the ScheduleItems are cast to object.
        /// Only schedules are put into the collection here.
        /// </summary>
        public void GetSchedulesAndSubscriptionsAsync(object userState)
        {
            _client.ListSharedSchedulesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (GetSchedulesAndSubscriptionsCompleted != null)
                    GetSchedulesAndSubscriptionsCompleted(this, new CompletedEventArgs<ObservableCollection<object>>(z.Result.Select(sched => new ScheduleItem(sched)).Cast<object>().ToObservableCollection(), z.Error, z.Cancelled, z.UserState));

            };
            _client.ListSharedSchedulesAsync(null);

        }

        /// <summary>
        /// Creates a schedule through one of two calls, chosen by whether SchedMatchDatum is set. A
        /// null StartDateTime becomes default(DateTime), which is DateTime.MinValue. Both branches
        /// raise SaveScheduleCompleted with the reply's error and cancel flags.
        /// </summary>
        public void SaveScheduleAsync(ScheduleItem scheduleItem, object userState)
        {
            // With match data set, the monthly day-of-week call is used; otherwise the daily one
            // is used.
            if (scheduleItem.SchedMatchDatum != null)
            {
                _client.CreateMonthlyDOWRecurrenceScheduleCompleted += (x, y) =>
                {
                    if (ProgressChanged != null)
                        ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                    if (SaveScheduleCompleted != null)
                        SaveScheduleCompleted(this, new CompletedEventArgs(y.Error, y.Cancelled, y.UserState));
                };
                // Months are converted to int and weeks to sbyte one element at a time to fit the
                // array types of the call; days of the week are passed as they are.
                _client.CreateMonthlyDOWRecurrenceScheduleAsync(
                    scheduleItem.Name, null,
                    scheduleItem.StartDateTime ?? default(DateTime), null, null, true,
                    scheduleItem.SchedMatchDatum.MonthsOfYear.Select(x => (int)x).ToArray(),
                    scheduleItem.SchedMatchDatum.WeeksOfMonth.Select(x => (sbyte)x).ToArray(),
                    scheduleItem.SchedMatchDatum.DaysOfWeek.ToArray(),
                    null,
                    scheduleItem.ReportPath);
            }
            else
            {
                _client.CreateDailyRecurrenceScheduleCompleted += (x, y) =>
                {
                    if (ProgressChanged != null)
                        ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                    if (SaveScheduleCompleted != null)
                        SaveScheduleCompleted(this, new CompletedEventArgs(y.Error, y.Cancelled, y.UserState));
                };
                // The daily branch ignores any match data and passes the same name, start and
                // ReportPath.
                _client.CreateDailyRecurrenceScheduleAsync(
                    scheduleItem.Name, null,
                    scheduleItem.StartDateTime ?? default(DateTime), null, 1, true,
                    null,
                    scheduleItem.ReportPath);
            }

        }

        /// <summary>
        /// Reads one schedule by ID and passes it as a new ScheduleItem. The scheduleItem passed in
        /// is only used for its ID and is not updated.
        /// </summary>
        public void GetScheduleAsync(ScheduleItem scheduleItem, object userState)
        {
            _client.GetScheduleCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (GetScheduleCompleted != null)
                    GetScheduleCompleted(this, new CompletedEventArgs<ScheduleItem>(new ScheduleItem(z.Result), z.Error, z.Cancelled, z.UserState));
            };
            _client.GetScheduleAsync(scheduleItem.ID, null);
        }

        /// <summary>
        /// Deletes the schedule with scheduleItem.ID; the outcome arrives in
        /// DeleteScheduleCompleted.
        /// </summary>
        public void DeleteScheduleAsync(ScheduleItem scheduleItem, ReportTreeItem reportTreeItem, object userState)
        {
            _client.DeleteScheduleCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (DeleteScheduleCompleted != null)
                    DeleteScheduleCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled, z.UserState));
            };
            _client.DeleteScheduleAsync(scheduleItem.ID);
        }

        /// <summary>
        /// Detaches the schedule with scheduleItem.ID from the item at reportTreeItem.Path; the
        /// schedule itself is not deleted.
        /// </summary>
        public void RemoveScheduleFromItemAsync(ScheduleItem scheduleItem, ReportTreeItem reportTreeItem, object userState)
        {
            _client.RemoveScheduleFromItemCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (RemoveScheduleFromItemCompleted != null)
                    RemoveScheduleFromItemCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled, z.UserState));
            };

            _client.RemoveScheduleFromItemAsync(reportTreeItem.Path, scheduleItem.ID);
        }

        /// <summary>
        /// One handler is attached for all the items, and every request is sent at once without
        /// waiting. The handler raises progress 25 and RemoveScheduleFromItemsCompleted once per
        /// reply, so three items give three events and no separate batch event. An empty list sends
        /// nothing.
        /// </summary>
        public void RemoveScheduleFromItemsAsync(List<ReportTreeItem> reportTreeItems, ScheduleItem scheduleItem, object userState)
        {
            _client.RemoveScheduleFromItemCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (RemoveScheduleFromItemsCompleted != null)
                    RemoveScheduleFromItemsCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled, z.UserState));
            };
            foreach (ReportTreeItem reportTreeItem in reportTreeItems)
            {
                _client.RemoveScheduleFromItemAsync(reportTreeItem.Path, scheduleItem.ID);
            }
        }
        #endregion
        #region Subscriptions
        /// <summary>
        /// Lists the subscriptions of the item at Path and passes them as new SubscriptionItem
        /// wrappers.
        /// </summary>
        public void GetSubscriptionsAsync(ReportTreeItem reportTreeItem, object userState)
        {
            _client.ListSubscriptionsCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (GetSubscriptionsCompleted != null)
                    GetSubscriptionsCompleted(this, new CompletedEventArgs<ObservableCollection<SubscriptionItem>>(z.Result.Select(x => new SubscriptionItem(x)).ToObservableCollection(), z.Error, z.Cancelled, z.UserState));
            };
            _client.ListSubscriptionsAsync(reportTreeItem.Path, null);
        }

        /// <summary>
        /// Asks for the subscription's properties by SubscriptionID, but the event carries the same
        /// subscription object that was passed in; nothing from the reply is copied into it.
        /// </summary>
        public void GetSubscriptionAsync(SubscriptionItem subscription, object userState)
        {
            _client.GetSubscriptionPropertiesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (GetSubscriptionCompleted != null)
                    GetSubscriptionCompleted(this, new CompletedEventArgs<SubscriptionItem>(subscription, z.Error, z.Cancelled, z.UserState));
            };
            _client.GetSubscriptionPropertiesAsync(subscription.SubscriptionID);
        }

        /// <summary>
        /// Creates a subscription from the SubscriptionItem's own fields and passes the item itself
        /// as one argument. The event returns that same object, so no server-assigned ID is
        /// captured here.
        /// </summary>
        public void SaveSubscriptionAsync(SubscriptionItem subscription, object userState)
        {
            _client.CreateSubscriptionCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (SaveSubscriptionCompleted != null)
                    SaveSubscriptionCompleted(this, new CompletedEventArgs<SubscriptionItem>(subscription, z.Error, z.Cancelled, z.UserState));
            };
            _client.CreateSubscriptionAsync(subscription.Path, subscription.ReportPath, subscription, subscription.ExtensionParameters, ReportsHelperSSRS.REPORTINGSTATUS, subscription.Parameters);
        }

        /// <summary>
        /// Links the schedule ID to scheduleItem.ReportPath. It reports through
        /// SaveShareScheduleSubscriptionCompleted with the reply's string result and raises no
        /// progress.
        /// </summary>
        public void SubscribeToSchedule(ScheduleItem scheduleItem, object userState)
        {
            _client.SetScheduleLinkCompleted += (y, z) =>
            {
                if (SaveShareScheduleSubscriptionCompleted != null)
                    SaveShareScheduleSubscriptionCompleted(this, new CompletedEventArgs<string>(z.Result, z.Error, z.Cancelled, z.UserState));
            };
            _client.SetScheduleLinkAsync(scheduleItem.ID, scheduleItem.ReportPath);
        }
        /// <summary>
        /// Creates a subscription on a shared schedule (subscription.ScheduleID) and raises
        /// SaveShareScheduleSubscriptionCompleted.
        /// </summary>
        public void SaveShareScheduleSubscriptionAsync(SubscriptionItem subscription, ParameterValue[] parameterValues, object userState)
        {
            // Written into the caller's ExtensionSettings before the call, so the subscription
            // keeps these values after this method returns, whatever the outcome.
            subscription.ExtensionSettings.ParameterValues = parameterValues;
            _client.CreateShareScheduleSubscriptionCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                // The result is subscription.SubscriptionID as it stands when the reply arrives;
                // the reply's own result is not read.
                if (SaveShareScheduleSubscriptionCompleted != null)
                    SaveShareScheduleSubscriptionCompleted(this, new CompletedEventArgs<string>(subscription.SubscriptionID, z.Error, z.Cancelled, z.UserState));
            };
            _client.CreateShareScheduleSubscriptionAsync(subscription.ScheduleID, subscription, subscription.ExtensionSettings, ReportsHelperSSRS.REPORTINGSTATUS);
        }

        /// <summary>
        /// Creates a data-driven subscription for ReportPath using the given plan and settings. The
        /// event's result is the reply's string only when there is no error and no cancellation,
        /// and null otherwise.
        /// </summary>
        public void SaveDataDrivenSubscriptionAsync(SubscriptionItem subscription, DataRetrievalPlan dataRetrievalPlan, ExtensionSettings extensionSettings, object userState)
        {
            _client.CreateDataDrivenSubscriptionCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (SaveDataDrivenSubscriptionCompleted != null)
                    SaveDataDrivenSubscriptionCompleted(this, new CompletedEventArgs<String>((z.Error == null && !z.Cancelled) ? z.Result : null, z.Error, z.Cancelled, z.UserState));
            };
            _client.CreateDataDrivenSubscriptionAsync(subscription.ReportPath, subscription, dataRetrievalPlan, extensionSettings, ReportsHelperSSRS.REPORTINGSTATUS);
        }
        /// <summary>
        /// Removes the subscription with SubscriptionID through the Unsubscribe call.
        /// </summary>
        public void DeleteSubscriptionAsync(SubscriptionItem subscription, object userState)
        {
            _client.UnsubscribeCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (DeleteSubscriptionCompleted != null)
                    DeleteSubscriptionCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled, z.UserState));
            };
            _client.UnsubscribeAsync(subscription.SubscriptionID);
        }

        /// <summary>
        /// Triggers the subscription with SubscriptionID on the server; the event reports only
        /// whether that request succeeded.
        /// </summary>
        public void FireSubscriptionAsync(SubscriptionItem subscription, object userState)
        {
            _client.FireSubscriptionCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (FireSubscriptionCompleted != null)
                    FireSubscriptionCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled, z.UserState));
            };
            _client.FireSubscriptionAsync(subscription.SubscriptionID);
        }
        /// <summary>
        /// Lists scheduled tasks using a fresh, empty request object. Task here is the service's
        /// own type from the imported ReportService namespace.
        /// </summary>
        public void GetTasksAsync(object userState)
        {
            _client.ListScheduledTasksCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (GetTasksCompleted != null)
                    GetTasksCompleted(this, new CompletedEventArgs<Task[]>(z.Result, z.Error, z.Cancelled, z.UserState));
            };
            _client.ListScheduledTasksAsync(new ListScheduledTasksRequest());
        }
        #endregion
        #region Roles
        /// <summary>
        /// Lists roles and passes them as new RoleItem wrappers.
        /// </summary>
        public void GetRolesAsync(object userState)
        {
            _client.ListRolesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (GetRolesCompleted != null)
                    GetRolesCompleted(this, new CompletedEventArgs<ObservableCollection<RoleItem>>(z.Result.Select(x => new RoleItem(x)).ToObservableCollection(), z.Error, z.Cancelled, z.UserState));
            };
            _client.ListRolesAsync(REPORTINGSTATUS, null);
        }

        /// <summary>
        /// Reads the role's properties by Name, but the event passes back the roleItem given in;
        /// the reply's data is not copied into it.
        /// </summary>
        public void GetRoleAsync(RoleItem roleItem, object userState)
        {
            _client.GetRolePropertiesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (GetRoleCompleted != null)
                    GetRoleCompleted(this, new CompletedEventArgs<RoleItem>(roleItem, z.Error, z.Cancelled, z.UserState));
            };
            _client.GetRolePropertiesAsync(roleItem.Name, REPORTINGSTATUS, null);
        }

        /// <summary>
        /// Creates a role from the item's Name, Description and Tasks.
        /// </summary>
        public void CreateRoleAsync(RoleItem roleItem, object userState)
        {
            _client.CreateRoleCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (CreateRoleCompleted != null)
                    CreateRoleCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled, z.UserState));
            };
            _client.CreateRoleAsync(roleItem.Name, roleItem.Description, roleItem.Tasks, REPORTINGSTATUS);
        }

        /// <summary>
        /// Overwrites the existing role named roleItem.Name with the item's Description and Tasks.
        /// </summary>
        public void UpdateRoleAsync(RoleItem roleItem, object userState)
        {
            _client.SetRolePropertiesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (UpdateRoleCompleted != null)
                    UpdateRoleCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled, z.UserState));
            };
            _client.SetRolePropertiesAsync(roleItem.Name, roleItem.Description, roleItem.Tasks, REPORTINGSTATUS);
        }

        /// <summary>
        /// Deletes the role by name.
        /// </summary>
        public void DeleteRoleAsync(RoleItem roleItem, object userState)
        {
            _client.DeleteRoleCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (DeleteRoleCompleted != null)
                    DeleteRoleCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled, z.UserState));
            };
            _client.DeleteRoleAsync(roleItem.Name, REPORTINGSTATUS);
        }

        #endregion
        /// <summary>
        /// Reads the policies of the item at root.Path and passes the array as the result. Unlike
        /// GetSecurityTreeAsync, nothing is stored on root.
        /// </summary>
        public void GetItemPoliciesAsync(ReportTreeItem root, object userState)
        {
            _client.GetPoliciesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (GetItemPoliciesCompleted != null)
                    GetItemPoliciesCompleted(this, new CompletedEventArgs<Policy[]>(z.Result, z.Error, z.Cancelled, z.UserState));
            };
            _client.GetPoliciesAsync(root.Path, null);
        }

        /// <summary>
        /// Writes root.Policies to root.Path and reports with the reply's UserState.
        /// </summary>
        public void SetItemPoliciesAsync(ReportTreeItem root, object userState)
        {
            _client.SetPoliciesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (SetItemPoliciesCompleted != null)
                    SetItemPoliciesCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled, z.UserState));
            };
            _client.SetPoliciesAsync(root.Path, root.Policies);
        }

        /// <summary>
        /// Reads the system-wide policies and passes them wrapped in a new ItemPolicies.
        /// </summary>
        public void GetSystemPoliciesAsync(object userState)
        {
            _client.GetSystemPoliciesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (GetSystemPoliciesCompleted != null)
                {
                    // The wrapper is only built when someone is subscribed, since nothing else
                    // reads it.
                    ItemPolicies policies = new ItemPolicies();
                    policies.Policies = z.Result;
                    GetSystemPoliciesCompleted(this, new CompletedEventArgs<ItemPolicies>(policies, z.Error, z.Cancelled, z.UserState));
                }
            };
            _client.GetSystemPoliciesAsync(null);
        }

        /// <summary>
        /// Replaces the system policies with itemPolicies.Policies.
        /// </summary>
        public void SetSystemPoliciesAsync(ItemPolicies itemPolicies, object userState)
        {
            _client.SetSystemPoliciesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (SetSystemPoliciesCompleted != null)
                    SetSystemPoliciesCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled, z.UserState));
            };
            _client.SetSystemPoliciesAsync(itemPolicies.Policies);
        }

        /// <summary>
        /// Makes the item at targetItem.Path take its security from its parent.
        /// </summary>
        public void InheritParentSecurityAsync(ReportTreeItem targetItem, object userState)
        {
            _client.InheritParentSecurityCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (InheritParentSecurityCompleted != null)
                    InheritParentSecurityCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled, z.UserState));
            };
            _client.InheritParentSecurityAsync(targetItem.Path);
        }

        /// <summary>
        /// Reads the type of the item at root.Path and stores the reply's string form in
        /// root.TypeName. The event passes back root itself.
        /// </summary>
        public void GetItemAsync(ReportTreeItem root, object userState)
        {
            _client.GetItemTypeCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));
                root.TypeName = z.Result.ToString();
                if (GetItemCompleted != null)
                    GetItemCompleted(this, new CompletedEventArgs<ReportTreeItem>(root, z.Error, z.Cancelled, z.UserState));
            };
            _client.GetItemTypeAsync(root.Path);
        }

        /// <summary>
        /// Lists the history snapshots of the item at root.Path as CatalogItems. Their parent is
        /// root.Parent, not root, so they sit beside the report rather than under it.
        /// </summary>
        public void ReportPreviousVersionsAsync(ReportTreeItem root, object userState)
        {
            _client.ListReportHistoryCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (ListReportHistoryCompleted != null)
                    ListReportHistoryCompleted(this, new CompletedEventArgs<ObservableCollection<CatalogItem>>(z.Result.Select(x => new CatalogItem(root.Parent, x)).ToObservableCollection(), z.Error, z.Cancelled, z.UserState));
            };
            _client.ListReportHistoryAsync(root.Path, null);
        }

        #region History
        /// <summary>
        /// Sends the same GetProperties request as GetPropertiesAsync for root.Path, but the result
        /// is only passed through GetItemHistoryOptionsCompleted and is not stored on root.
        /// </summary>
        public void GetReportHistoryOptionsAsync(ReportTreeItem root, object userState)
        {
            _client.GetPropertiesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (GetItemHistoryOptionsCompleted != null)
                    GetItemHistoryOptionsCompleted(this, new CompletedEventArgs<Property[]>(z.Result, z.Error, z.Cancelled, z.UserState));
            };
            _client.GetPropertiesAsync(root.Path, null);
        }
        #region Set
        /// <summary>
        /// Writes root.Properties to root.Path and reports through SetItemHistoryOptionsCompleted,
        /// with the reply's UserState.
        /// </summary>
        public void SetReportHistoryOptionsAsync(ReportTreeItem root, object userState)
        {
            _client.SetPropertiesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (SetItemHistoryOptionsCompleted != null)
                    SetItemHistoryOptionsCompleted(this, new CompletedEventArgs(z.Error, z.Cancelled, z.UserState));
            };
            _client.SetPropertiesAsync(root.Path, root.Properties);
        }
        #endregion
        #endregion

        #region Dataset

        /// <summary>
        /// Reads the data sources of the item at root.Path. The whole reply object is the result,
        /// and the list is read from it.
        /// </summary>
        public void LoadDataSetAsync(ReportTreeItem root, object userState)
        {
            _client.GetItemDataSourcesCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (GetDataSourcesCompleted != null)
                    GetDataSourcesCompleted(this, new CompletedEventArgs<GetItemDataSourcesCompletedEventArgs>(z, z.Error, z.Cancelled, z.UserState));
            };
            _client.GetItemDataSourcesAsync(root.Path, null);
        }

        #endregion

        #region Report Viewer

        /// <summary>
        /// Renders the execution identified by catalogItem.ExecutionId, with an empty string as the
        /// second argument. RenderCompleted passes the whole reply object on, and the rendered
        /// output is read from it.
        /// </summary>
        public void RenderReportAsync(CatalogItem catalogItem, object userState)
        {
            if (_clientEx == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportExecution2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _clientEx = GetReportExecutionServiceSoapClient(internalURL);
            }

            _clientEx.RenderCompleted += (y, z) =>
            {
                if (ProgressChanged != null)
                    ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                if (RenderCompleted != null)
                    RenderCompleted(this, new CompletedEventArgs<SilverlightSSRS.ReportExecutionService.RenderCompletedEventArgs>(z, z.Error, z.Cancelled, z.UserState));
            };

            _clientEx.RenderAsync(catalogItem.ExecutionId, string.Empty);
        }

        /// <summary>
        /// Uploads reportTreeItem.DefinitionByteArray and then loads the report at Path. Every
        /// outcome arrives through LoadReportCompleted; when the definition step fails or is
        /// cancelled, the event has a null result and no progress is raised.
        /// </summary>
        public void LoadReportDefinitionAsync(ReportTreeItem reportTreeItem, object userState)
        {
            if (_clientEx == null)
            {
                Uri internalURL = new Uri(string.Format("{0}/ReportExecution2005.asmx", System.Windows.Browser.HtmlPage.Document.DocumentUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)));

                _clientEx = GetReportExecutionServiceSoapClient(internalURL);
            }

            // Two steps in order: LoadReport is sent only once the uploaded definition has
            // loaded, so the second call cannot start until the first completes.
            _clientEx.LoadReportDefinitionCompleted += (x, y) =>
            {
                // Stops here on failure or cancellation, so LoadReport is never sent.
                if (y.Error != null || y.Cancelled)
                {
                    if (LoadReportCompleted != null)
                        LoadReportCompleted(this, new CompletedEventArgs<SilverlightSSRS.ReportExecutionService.LoadReportCompletedEventArgs>(null, y.Error, y.Cancelled, y.UserState));
                    return;
                }
                // The LoadReport handler is attached only after the definition has loaded, just
                // before its request is sent.
                _clientEx.LoadReportCompleted += (w, z) =>
                    {
                        if (ProgressChanged != null)
                            ProgressChanged(this, new ProgressChangedEventArgs(25, userState));

                        if (LoadReportCompleted != null)
                            LoadReportCompleted(this, new CompletedEventArgs<SilverlightSSRS.ReportExecutionService.LoadReportCompletedEventArgs>(z, z.Error, z.Cancelled, z.UserState));
                    };

                // A failed definition load is reported above through LoadReportCompleted; no
                // history ID is passed, so the live report is loaded.
                _clientEx.LoadReportAsync(reportTreeItem.Path, null);
            };

            // Starts the chain; the bytes are read now, when the definition request is sent.
            _clientEx.LoadReportDefinitionAsync(reportTreeItem.DefinitionByteArray);
        }

        #endregion
    }
}
