/*
 * Carries out the reports explorer's operations against the SQL Server reports storage by passing
 * each request to one repository object and turning its callback into the matching Completed
 * event. Most item methods first run the inherited validation, report a validation exception
 * through their Completed event and return without calling the repository, so listeners see bad
 * input and storage errors the same way. Each event carries the error, the result and the caller's
 * userState. Operations that only a report server keeps (schedules, subscriptions, roles,
 * policies, parameters, execution and history) raise their event at once, before the method
 * returns, with a NotSupportedException as the error. ListChildren with no folder also replaces
 * the shared static ItemsSource and last loaded item of ReportsHelper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;

namespace SilverlightBI.Helpers
{
    /// <summary>
    /// The reports helper of the SQL Server storage (ReportsStorage "SQLServer"): the portal's repository of
    /// folders and reports through ReportsRepositorySQL. The storage keeps no schedules, subscriptions, roles or
    /// policies of its own (the report server does): those operations end in NotSupportedException.
    /// </summary>
    public class ReportsHelperSQL : ReportsHelper, IReportsHelper
    {
        /// <summary>
        /// Built once in the constructor with the data service client and the login user's name,
        /// and used by every storage call afterwards, so one helper always works as the user who
        /// was logged in when it was made.
        /// </summary>
        readonly ReportsRepositorySQL _repository;

        /// <summary>
        /// Raised only by ListChildren, at 100 percent after the listing's other events; no other
        /// method here reports progress.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> ListChildrenCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> DeleteItemCompleted;
        public event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> DeleteItemsCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> CreateItemCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> SaveReportCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> CopyItemCompleted;
        public event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> CopyItemsCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> MoveReportCompleted;
        public event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> MoveReportsCompleted;
        public event EventHandler<CompletedEventArgs> GetReportDefinitionCompleted;
        public event EventHandler<CompletedEventArgs> SetReportDefinitionCompleted;
        public event EventHandler<CompletedEventArgs<ReportParameter[]>> GetReportParametersCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> CreateFolderCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> SaveFolderCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> GetItemAttributesCompleted;
        public event EventHandler<CompletedEventArgs<Property[]>> GetItemPropertiesCompleted;
        public event EventHandler<CompletedEventArgs> SetItemPropertiesCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> GetItemPermissionsCompleted;
        public event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> GetItemsPermissionsCompleted;
        public event EventHandler<CompletedEventArgs<List<string>>> GetSystemPermissionsCompleted;
        public event EventHandler<CompletedEventArgs<ObservableCollection<ScheduleItem>>> ListSchedulesCompleted;
        public event EventHandler<CompletedEventArgs<ObservableCollection<object>>> ListScheduledReportsCompleted;
        public event EventHandler<CompletedEventArgs> FireEventCompleted;
        public event EventHandler<CompletedEventArgs<ScheduleItem>> GetScheduleCompleted;
        public event EventHandler<CompletedEventArgs> CreateScheduleCompleted;
        public event EventHandler<CompletedEventArgs> UpdateScheduleCompleted;
        public event EventHandler<CompletedEventArgs> DeleteScheduleCompleted;
        public event EventHandler<CompletedEventArgs<ObservableCollection<SubscriptionItem>>> ListSubscriptionsCompleted;
        public event EventHandler<CompletedEventArgs<SubscriptionItem>> GetSubscriptionPropertiesCompleted;
        public event EventHandler<CompletedEventArgs<SubscriptionItem>> GetDataDrivenSubscriptionPropertiesCompleted;
        public event EventHandler<CompletedEventArgs<string>> CreateSubscriptionCompleted;
        public event EventHandler<CompletedEventArgs<string>> CreateDataDrivenSubscriptionCompleted;
        public event EventHandler<CompletedEventArgs> SetSubscriptionPropertiesCompleted;
        public event EventHandler<CompletedEventArgs> SetDataDrivenSubscriptionPropertiesCompleted;
        public event EventHandler<CompletedEventArgs> DeleteSubscriptionCompleted;
        public event EventHandler<CompletedEventArgs<Task[]>> ListTasksCompleted;
        public event EventHandler<CompletedEventArgs<ObservableCollection<RoleItem>>> ListRolesCompleted;
        public event EventHandler<CompletedEventArgs<RoleItem>> GetRoleCompleted;
        public event EventHandler<CompletedEventArgs> CreateRoleCompleted;
        public event EventHandler<CompletedEventArgs> UpdateRoleCompleted;
        public event EventHandler<CompletedEventArgs> DeleteRoleCompleted;
        public event EventHandler<CompletedEventArgs<Policy[]>> GetSystemPoliciesCompleted;
        public event EventHandler<CompletedEventArgs> UpdateSystemPoliciesCompleted;
        public event EventHandler<CompletedEventArgs<ItemPolicies>> GetItemPoliciesCompleted;
        public event EventHandler<CompletedEventArgs> UpdateItemPoliciesCompleted;
        public event EventHandler<CompletedEventArgs> InheritParentSecurityCompleted;

        public ReportsHelperSQL()
        {
            // App.TheApp.LoginHelper.User is dereferenced here, so a user must be logged in before
            // the helper is created; with no user this constructor throws.
            _repository = new ReportsRepositorySQL(App.CreateSqlStorageDataServiceSoapClient(), App.TheApp.LoginHelper.User.UserName);
        }

        public App.ReportsStorageEnum ReportsStorageType
        {
            // Fixed value for this helper, so callers can tell the storage kinds apart without a
            // type check.
            get { return App.ReportsStorageEnum.SQLServer; }
        }

        /// <summary>The storage sends no e-mail of its own.</summary>
        public bool HasEmailService
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the exception but does not throw it: callers hand it to a Completed event as the
        /// error, so listeners handle an unsupported call like a failed one.
        /// </summary>
        static Exception NotSupported(string operation)
        {
            return new NotSupportedException(operation + " is kept by the report server; the SQL Server reports storage has none.");
        }

        void Progress(int percent, object userState)
        {
            // The handler is copied to a local first, so a listener that unsubscribes between the
            // null check and the call cannot leave a null delegate to invoke.
            var handler = this.ProgressChanged;
            if (handler != null) handler(this, new ProgressChangedEventArgs(percent, userState));
        }

        #region Tree and items
        /// <summary>
        /// The user's tree below the folder; with no folder, the whole tree as the new root of ItemsSource (the
        /// listeners of ListChildrenInitializedEvent get the new root).
        /// </summary>
        public void ListChildren(ReportTreeItem parentFolderItem, object userState = null)
        {
            // Unlike most methods below, this validation is not wrapped: a validation exception
            // reaches the caller directly and no Completed event is raised.
            this.ListChildrenValidation(parentFolderItem);
            _repository.ListChildren(parentFolderItem, (error, folder) =>
            {
                // Only a successful load of the whole tree (no parent folder) resets the shared
                // ItemsSource, leaving the listed root as its single item; loading a subfolder or
                // a failed load leaves ItemsSource as it was.
                if (error == null && parentFolderItem == null)
                {
                    ReportsHelper._itemsSource.Clear();
                    ReportsHelper._itemsSource.Add(folder);
                    ReportsHelper.RaiseListChildrenInitializedEvent(this, null, folder);
                }
                // Set even when the callback carries an error. The static ListChildrenCompleted
                // event is raised before this instance's event, and progress 100 comes last.
                ReportsHelper._lastLoadedItem = folder;
                ReportsHelper.RaiseListChildrenCompletedEvent(this, error, folder);
                this.ListChildrenCompleted.RaiseEvent(this, error, folder, userState);
                this.Progress(100, userState);
            });
        }

        public void DeleteItem(ReportTreeItem reportItem, bool updateChildrenCollection = true, object userState = null)
        {
            try
            {
                // A validation exception is passed to DeleteItemCompleted with the item it was
                // given, and the method returns without touching the storage.
                this.DeleteItemValidation(reportItem);
            }
            catch (Exception ex)
            {
                this.DeleteItemCompleted.RaiseEvent(this, ex, reportItem, userState);
                return;
            }
            // The parent is read before the call. After a successful delete with
            // updateChildrenCollection false, the item is put back into the parent's Children if
            // it is no longer among them, so the caller's list keeps showing it; with true nothing
            // is done here.
            var parent = reportItem.Parent;
            _repository.DeleteItem(reportItem, error =>
            {
                if (error == null && !updateChildrenCollection && parent != null && !parent.Children.Contains(reportItem))
                    parent.Children.Add(reportItem);
                this.DeleteItemCompleted.RaiseEvent(this, error, reportItem, userState);
            });
        }

        public void DeleteItems(IEnumerable<ReportTreeItem> reportItems, object userState = null)
        {
            try
            {
                this.DeleteItemsValidation(reportItems);
            }
            catch (Exception ex)
            {
                this.DeleteItemsCompleted.RaiseEvent(this, ex, reportItems, userState);
                return;
            }
            // Taken once as a list, so the repository and the event both get the same items even
            // when the caller passed a lazy or later-changed sequence.
            var items = reportItems.ToList();
            _repository.DeleteItems(items, error => this.DeleteItemsCompleted.RaiseEvent(this, error, items, userState));
        }

        public void CreateItem(ReportTreeItem folderItem, int configurationId, string reportName, string reportDescription, byte[] reportDefinition, ReportTreeItemType type,
            bool hidden, bool isDefault, bool isCompressed, string extension, bool updateDestinationFolder = true, object userState = null)
        {
            try
            {
                this.CreateItemValidation(folderItem, configurationId, reportName, reportDescription, reportDefinition, type, hidden, isDefault, isCompressed, extension);
            }
            catch (Exception ex)
            {
                // No item exists yet, so a validation failure reports a null result.
                this.CreateItemCompleted.RaiseEvent(this, ex, null, userState);
                return;
            }
            // A null first argument makes SaveReport create a new report. With
            // updateDestinationFolder false the created item is removed from its folder again
            // after success, so the tree does not show it, yet the event still carries it as the
            // result.
            _repository.SaveReport(null, folderItem, configurationId, reportName, reportDescription, reportDefinition, type, hidden, isDefault, isCompressed, extension, (error, item) =>
            {
                if (error == null && !updateDestinationFolder) item.Remove();
                this.CreateItemCompleted.RaiseEvent(this, error, item, userState);
            });
        }

        public void SaveReport(ReportTreeItem reportItem, ReportTreeItem parentFolderItem, int configurationId, string reportName, string reportDescription, byte[] reportDefinition,
            ReportTreeItemType type, bool isHidden, bool isDefault, bool isCompressed, string extension, object userState = null)
        {
            try
            {
                // Same parameters as CreateItem, but with the existing item, which a validation
                // failure returns as the event's result.
                this.SaveReportValidation(reportItem, parentFolderItem, configurationId, reportName, reportDescription, reportDefinition, type, isHidden, isDefault, isCompressed, extension);
            }
            catch (Exception ex)
            {
                this.SaveReportCompleted.RaiseEvent(this, ex, reportItem, userState);
                return;
            }
            // The result is the item the repository hands back, not necessarily the reportItem
            // instance that was passed in.
            _repository.SaveReport(reportItem, parentFolderItem, configurationId, reportName, reportDescription, reportDefinition, type, isHidden, isDefault, isCompressed, extension,
                (error, item) => this.SaveReportCompleted.RaiseEvent(this, error, item, userState));
        }

        public void CopyItem(ReportTreeItem reportItem, ReportTreeItem destinationFolderItem, string reportName = null, bool updateDestinationFolder = true, object userState = null)
        {
            try
            {
                // The single copy goes through the list form with a one-element array; the
                // reportName argument is not passed on to the repository.
                this.CopyReportValidation(reportItem, destinationFolderItem, updateDestinationFolder);
            }
            catch (Exception ex)
            {
                this.CopyItemCompleted.RaiseEvent(this, ex, reportItem, userState);
                return;
            }
            // On success the result is the first copy (null if the repository returned none); on
            // error it is the original item, so listeners always get an item to point at.
            _repository.CopyItems(new[] { reportItem }, destinationFolderItem,
                (error, copies) => this.CopyItemCompleted.RaiseEvent(this, error, error == null ? copies.FirstOrDefault() : reportItem, userState));
        }

        public void CopyItems(IEnumerable<ReportTreeItem> reportItems, ReportTreeItem destinationFolderItem, object userState = null)
        {
            try
            {
                this.CopyReportsValidation(reportItems, destinationFolderItem);
            }
            catch (Exception ex)
            {
                this.CopyItemsCompleted.RaiseEvent(this, ex, reportItems, userState);
                return;
            }
            // The result is the repository's list of copies; on a validation failure it is the
            // original items instead.
            _repository.CopyItems(reportItems, destinationFolderItem, (error, copies) => this.CopyItemsCompleted.RaiseEvent(this, error, copies, userState));
        }

        public void MoveReport(ReportTreeItem reportItem, ReportTreeItem destinationFolderItem, bool updateDestinationFolder = true, object userState = null)
        {
            try
            {
                this.MoveReportValidation(reportItem, destinationFolderItem, updateDestinationFolder);
            }
            catch (Exception ex)
            {
                this.MoveReportCompleted.RaiseEvent(this, ex, reportItem, userState);
                return;
            }
            // Same shape as CopyItem: one-element array, first moved item on success, the original
            // on error.
            _repository.MoveItems(new[] { reportItem }, destinationFolderItem,
                (error, moved) => this.MoveReportCompleted.RaiseEvent(this, error, error == null ? moved.FirstOrDefault() : reportItem, userState));
        }

        public void MoveReports(IEnumerable<ReportTreeItem> reportItems, ReportTreeItem destinationFolderItem, object userState = null)
        {
            try
            {
                this.MoveReportsValidation(reportItems, destinationFolderItem);
            }
            catch (Exception ex)
            {
                this.MoveReportsCompleted.RaiseEvent(this, ex, reportItems, userState);
                return;
            }
            // Result is the moved items from the repository, or the items passed in when
            // validation failed.
            _repository.MoveItems(reportItems, destinationFolderItem, (error, moved) => this.MoveReportsCompleted.RaiseEvent(this, error, moved, userState));
        }

        /// <summary>The stored bytes of a report (the event's Result).</summary>
        public void GetReportDefinition(ReportTreeItem reportItem, object userState = null)
        {
            try
            {
                this.GetReportDefinitionValidation(reportItem);
            }
            catch (Exception ex)
            {
                // With no definition read, a validation failure reports a null result.
                this.GetReportDefinitionCompleted.RaiseEvent(this, ex, null, userState);
                return;
            }
            _repository.GetReportDefinition(reportItem, (error, bytes) => this.GetReportDefinitionCompleted.RaiseEvent(this, error, bytes, userState));
        }

        public void GetReportParameters(string reportPath, string HistoryID, bool ForRendering, ParameterValue[] Values, DataSourceCredentials[] Credentials, object userState = null)
        {
            // Raised synchronously with a NotSupportedException, so a listener attached after this
            // call returns never sees it.
            this.GetReportParametersCompleted.RaiseEvent(this, NotSupported("A report's parameters"), null, userState);
        }

        public void CreateFolder(ReportTreeItem parentItem, int customerId, string folderName, string folderDescription, object userState = null)
        {
            try
            {
                this.CreateFolderValidation(parentItem, customerId, folderName, folderDescription);
            }
            catch (Exception ex)
            {
                this.CreateFolderCompleted.RaiseEvent(this, ex, null, userState);
                return;
            }
            // A null folder item makes SaveFolder create a new folder under parentItem; SaveFolder
            // below passes the existing item to update it.
            _repository.SaveFolder(null, parentItem, customerId, folderName, folderDescription, (error, folder) => this.CreateFolderCompleted.RaiseEvent(this, error, folder, userState));
        }

        public void SaveFolder(ReportTreeItem folderItem, ReportTreeItem parentItem, int customerId, string folderName, string folderDescription, object userState = null)
        {
            try
            {
                this.SaveFolderValidation(folderItem, parentItem, customerId, folderName, folderDescription);
            }
            catch (Exception ex)
            {
                this.SaveFolderCompleted.RaiseEvent(this, ex, folderItem, userState);
                return;
            }
            _repository.SaveFolder(folderItem, parentItem, customerId, folderName, folderDescription, (error, folder) => this.SaveFolderCompleted.RaiseEvent(this, error, folder, userState));
        }

        /// <summary>The report of the given id as the storage has it now.</summary>
        public void GetItemAttributes(object reportId, object userState = null)
        {
            // This validation is not wrapped either, so its exception goes straight to the caller.
            this.GetItemAttributesValidation(reportId);
            // An ObjectID is first cast to int through its conversion; any other value goes to
            // Convert.ToInt32, so a string "42" or a long 42 both give 42, while a non-numeric
            // string throws FormatException here, before any storage call.
            _repository.GetItemAttributes(Convert.ToInt32(reportId is ObjectID ? (object)(int)(ObjectID)reportId : reportId),
                (error, item) => this.GetItemAttributesCompleted.RaiseEvent(this, error, item, userState));
        }

        /// <summary>The properties the storage keeps of the item (its name, description, hidden flag, who made and changed it and when).</summary>
        public void GetItemProperties(ReportTreeItem reportItem, Property[] Properties, object userState = null)
        {
            // No validation runs; the result is the array the repository returns for the requested
            // properties.
            _repository.GetProperties(reportItem, Properties, (error, values) => this.GetItemPropertiesCompleted.RaiseEvent(this, error, values, userState));
        }

        /// <summary>The item's description (a report's hidden flag too) saved in the storage.</summary>
        public void SetItemProperties(ReportTreeItem reportItem, Property[] Properties, object userState = null)
        {
            // The event's result is the reportItem that was passed in, not the item in the
            // repository's callback.
            _repository.SetProperties(reportItem, Properties, (error, item) => this.SetItemPropertiesCompleted.RaiseEvent(this, error, reportItem, userState));
        }

        /// <summary>The storage gives an item's rights with the item: the tree item is read again.</summary>
        public void GetItemPermissions(ReportTreeItem reportItem, object userState = null)
        {
            try
            {
                this.GetItemPermissionsValidation(reportItem);
            }
            catch (Exception ex)
            {
                this.GetItemPermissionsCompleted.RaiseEvent(this, ex, reportItem, userState);
                return;
            }
            // Rights already on the item need no storage call: the event is raised at once with no
            // error.
            if (reportItem.ItemPermissions != null)
            {
                this.GetItemPermissionsCompleted.RaiseEvent(this, null, reportItem, userState);
                return;
            }
            // A report's rights come from listing the folder that holds it, a folder's from
            // listing itself. The event then carries reportItem itself, not the folder that was
            // listed.
            var folder = reportItem.IsFolder ? reportItem : reportItem.Parent;
            _repository.ListChildren(folder, (error, listed) => this.GetItemPermissionsCompleted.RaiseEvent(this, error, reportItem, userState));
        }

        public void GetItemsPermissions(IEnumerable<ReportTreeItem> reportItems, object userState = null)
        {
            try
            {
                this.GetItemsPermissionsValidation(reportItems);
            }
            catch (Exception ex)
            {
                this.GetItemsPermissionsCompleted.RaiseEvent(this, ex, reportItems, userState);
                return;
            }
            // Only items without rights count. Each gives itself if it is a folder or its parent
            // if not, nulls are dropped and Distinct keeps one entry per folder. Example: folder
            // A, report r1 in A, and report r2 with rights already set give just [A].
            var pending = reportItems.Where(i => i.ItemPermissions == null).Select(i => i.IsFolder ? i : i.Parent).Where(f => f != null).Distinct().ToList();
            // Declared as null first so that the lambda assigned next can call itself from the
            // repository callback.
            Action next = null;
            Exception failure = null;
            // Lists the pending folders one at a time, never in parallel: each callback stores its
            // error and calls next, which stops at the first error or when none remain and then
            // raises the event once with the original items.
            next = () =>
            {
                if (pending.Count == 0 || failure != null)
                {
                    this.GetItemsPermissionsCompleted.RaiseEvent(this, failure, reportItems, userState);
                    return;
                }
                var folder = pending[0];
                pending.RemoveAt(0);
                // failure is overwritten on every callback, but next stops as soon as it is
                // non-null, so the reported error is the first one.
                _repository.ListChildren(folder, (error, listed) => { failure = error; next(); });
            };
            next();
        }

        /// <summary>The storage's system rights: an administrator's are every one.</summary>
        public void GetSystemPermissions(object userState = null)
        {
            // Rights come from the login user alone, with no storage call: an administrator gets
            // these four names, anyone else (or no user) an empty list, raised synchronously.
            var user = App.TheApp.LoginHelper.User;
            var permissions = new List<string>();
            if (user != null && user.IsAdmin)
                permissions.AddRange(new[] { "Read System Properties", "Update System Properties", "Read System Security Policies", "Update System Security Policies" });
            this.GetSystemPermissionsCompleted.RaiseEvent(this, null, permissions, userState);
        }
        #endregion

        #region Operations of the report server
        /// <summary>
        /// Each method of this region raises its Completed event before returning, with a
        /// NotSupportedException as the error; the result is null or the argument that was passed
        /// in.
        /// </summary>
        public void ListSchedules(object userState = null) { this.ListSchedulesCompleted.RaiseEvent(this, NotSupported("Shared schedules"), null, userState); }
        public void ListScheduledReports(string scheduleId, object userState = null) { this.ListScheduledReportsCompleted.RaiseEvent(this, NotSupported("Shared schedules"), null, userState); }
        public void FireEvent(string eventType, string eventData, object userState = null) { this.FireEventCompleted.RaiseEvent(this, NotSupported("Firing events"), null, userState); }
        public void GetSchedule(string scheduleId, object userState = null) { this.GetScheduleCompleted.RaiseEvent(this, NotSupported("Shared schedules"), null, userState); }
        public void CreateSchedule(ScheduleItem scheduleItem, object userState = null) { this.CreateScheduleCompleted.RaiseEvent(this, NotSupported("Shared schedules"), scheduleItem, userState); }
        public void UpdateSchedule(ScheduleItem scheduleItem, object userState = null) { this.UpdateScheduleCompleted.RaiseEvent(this, NotSupported("Shared schedules"), scheduleItem, userState); }
        public void DeleteSchedule(string scheduleId, object userState = null) { this.DeleteScheduleCompleted.RaiseEvent(this, NotSupported("Shared schedules"), scheduleId, userState); }
        public void ListSubscriptions(string report = null, string owner = null, object userState = null) { this.ListSubscriptionsCompleted.RaiseEvent(this, NotSupported("Subscriptions"), null, userState); }
        public void GetSubscriptionProperties(string subscriptionId, object userState = null) { this.GetSubscriptionPropertiesCompleted.RaiseEvent(this, NotSupported("Subscriptions"), null, userState); }
        public void GetDataDrivenSubscriptionProperties(string subscriptionId, object userState = null) { this.GetDataDrivenSubscriptionPropertiesCompleted.RaiseEvent(this, NotSupported("Subscriptions"), null, userState); }
        public void CreateSubscription(SubscriptionItem subscriptionItem, object userState = null) { this.CreateSubscriptionCompleted.RaiseEvent(this, NotSupported("Subscriptions"), null, userState); }
        public void CreateDataDrivenSubscription(SubscriptionItem subscriptionItem, object userState = null) { this.CreateDataDrivenSubscriptionCompleted.RaiseEvent(this, NotSupported("Subscriptions"), null, userState); }
        public void SetSubscriptionProperties(SubscriptionItem subscriptionItem, object userState = null) { this.SetSubscriptionPropertiesCompleted.RaiseEvent(this, NotSupported("Subscriptions"), subscriptionItem, userState); }
        public void SetDataDrivenSubscriptionProperties(SubscriptionItem subscriptionItem, object userState = null) { this.SetDataDrivenSubscriptionPropertiesCompleted.RaiseEvent(this, NotSupported("Subscriptions"), subscriptionItem, userState); }
        public void DeleteSubscription(string subscriptionId, object userState = null) { this.DeleteSubscriptionCompleted.RaiseEvent(this, NotSupported("Subscriptions"), subscriptionId, userState); }
        public void ListTasks(SecurityScopeEnum securityScope, object userState = null) { this.ListTasksCompleted.RaiseEvent(this, NotSupported("Roles and tasks"), null, userState); }
        public void ListRoles(SecurityScopeEnum securityScope, object userState = null) { this.ListRolesCompleted.RaiseEvent(this, NotSupported("Roles and tasks"), null, userState); }
        public void GetRole(string name, object userState = null) { this.GetRoleCompleted.RaiseEvent(this, NotSupported("Roles and tasks"), null, userState); }
        public void CreateRole(RoleItem roleItem, object userState = null) { this.CreateRoleCompleted.RaiseEvent(this, NotSupported("Roles and tasks"), roleItem, userState); }
        public void UpdateRole(RoleItem roleItem, object userState = null) { this.UpdateRoleCompleted.RaiseEvent(this, NotSupported("Roles and tasks"), roleItem, userState); }
        public void DeleteRole(string roleName, object userState = null) { this.DeleteRoleCompleted.RaiseEvent(this, NotSupported("Roles and tasks"), roleName, userState); }
        public void GetSystemPolicies(object userState = null) { this.GetSystemPoliciesCompleted.RaiseEvent(this, NotSupported("Security policies"), null, userState); }
        public void UpdateSystemPolicies(Policy[] policies, object userState = null) { this.UpdateSystemPoliciesCompleted.RaiseEvent(this, NotSupported("Security policies"), policies, userState); }
        public void GetItemPolicies(string item, object userState = null) { this.GetItemPoliciesCompleted.RaiseEvent(this, NotSupported("Security policies"), null, userState); }
        public void UpdateItemPolicies(string item, Policy[] policies, object userState = null) { this.UpdateItemPoliciesCompleted.RaiseEvent(this, NotSupported("Security policies"), item, userState); }
        public void InheritParentSecurity(string item, object userState = null) { this.InheritParentSecurityCompleted.RaiseEvent(this, NotSupported("Security policies"), item, userState); }
        #endregion

        #region The explorer's calls
        /// <summary>
        /// Events of the explorer's own calls, declared beside the methods that raise them.
        /// </summary>
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> GetChildrenCompleted;
        public event EventHandler<CompletedEventArgs> SetExecutionOptionsCompleted;
        public event EventHandler<CompletedEventArgs<GetReportHistoryLimitCompletedEventArgs>> GetReportHistoryLimitCompleted;

        /// <summary>The folder's items listed again from the repository.</summary>
        public void GetChildren(ReportTreeItem folderItem, object userState = null)
        {
            // Unlike ListChildren, this runs no validation and leaves the shared ItemsSource, the
            // last loaded item and progress untouched; the result is the folder the repository
            // returns.
            _repository.ListChildren(folderItem, (error, folder) => this.GetChildrenCompleted.RaiseEvent(this, error, folder, userState));
        }

        /// <summary>
        /// Both raise their event at once with a NotSupportedException and a null result.
        /// </summary>
        public void SetExecutionOptions(string report, ExecutionSettingEnum executionSetting, ScheduleItem schedule = null, object userState = null) { this.SetExecutionOptionsCompleted.RaiseEvent(this, NotSupported("A report's execution setting"), null, userState); }
        public void GetReportHistoryLimit(string report, object userState = null) { this.GetReportHistoryLimitCompleted.RaiseEvent(this, NotSupported("A report's history"), null, userState); }
        #endregion
    }
}
