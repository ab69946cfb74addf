using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Telerik.Windows.Controls;
using System.Windows;
using System.Collections.ObjectModel;
using SilverlightSSRS.ReportService;
using SilverlightBI.Library;

#if SILVERLIGHT
using System.Windows.Browser;
#endif

namespace SilverlightBI.Helpers
{
    /// <summary>
    /// An abstraction layer over a reports storage service (It can be a Sql Server Reporting Services or a local file)
    /// </summary>
    public interface IReportsHelper
    {
        /// <summary>
        /// Occurs when progess of the process is changed.
        /// </summary>
        event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Occurs when child folders and reports have been retrieved for a parent reports folder
        /// </summary>
        event EventHandler<CompletedEventArgs<ReportTreeItem>> ListChildrenCompleted;

        /// <summary>
        /// Occurs when the item have been deleted
        /// </summary>
        event EventHandler<CompletedEventArgs<ReportTreeItem>> DeleteItemCompleted;

        /// <summary>
        /// Occurs when the items have been deleted
        /// </summary>
        event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> DeleteItemsCompleted;

        /// <summary>
        /// Occurs when the item has been created
        /// </summary>
        event EventHandler<CompletedEventArgs<ReportTreeItem>> CreateItemCompleted;

        /// <summary>
        /// Occurs when a report has been saved
        /// </summary>
        event EventHandler<CompletedEventArgs<ReportTreeItem>> SaveReportCompleted;

        /// <summary>
        /// Occurs when the item has been copied
        /// </summary>
        event EventHandler<CompletedEventArgs<ReportTreeItem>> CopyItemCompleted;

        /// <summary>
        /// Occurs when the items have been copied
        /// </summary>
        event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> CopyItemsCompleted;

        /// <summary>
        /// Occurs when the report has been moved
        /// </summary>
        event EventHandler<CompletedEventArgs<ReportTreeItem>> MoveReportCompleted;

        /// <summary>
        /// Occurs when the reports have been moved
        /// </summary>
        event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> MoveReportsCompleted;

        /// <summary>
        /// Occurs when report definition of the item has been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs> GetReportDefinitionCompleted;

        /// <summary>
        /// Occurs when the report definition of the item has been updated
        /// </summary>
        event EventHandler<CompletedEventArgs> SetReportDefinitionCompleted;

        /// <summary>
        /// Occurs when report parameters have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<ReportParameter[]>> GetReportParametersCompleted;

        /// <summary>
        /// Occurs when the reports folder has been created
        /// </summary>
        event EventHandler<CompletedEventArgs<ReportTreeItem>> CreateFolderCompleted;

        /// <summary>
        /// Occurs when the reports folder has been saved
        /// </summary>
        event EventHandler<CompletedEventArgs<ReportTreeItem>> SaveFolderCompleted;

        /// <summary>
        /// Occurs when the attributes of the item have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<ReportTreeItem>> GetItemAttributesCompleted;

        /// <summary>
        /// Occurs when the properties of the item have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<Property[]>> GetItemPropertiesCompleted;

        /// <summary>
        /// Occurs when the properties of the item have been updated
        /// </summary>
        event EventHandler<CompletedEventArgs> SetItemPropertiesCompleted;

        /// <summary>
        /// Occurs when user permissions over the item have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<ReportTreeItem>> GetItemPermissionsCompleted;

        /// <summary>
        /// Occurs when user permissions over the items have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> GetItemsPermissionsCompleted;

        /// <summary>
        /// Occurs when system permissions have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<List<string>>> GetSystemPermissionsCompleted;

        /// <summary>
        /// Occurs when schedules have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<ObservableCollection<ScheduleItem>>> ListSchedulesCompleted;

        /// <summary>
        /// Occurs when the scheduled reports have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<ObservableCollection<object>>> ListScheduledReportsCompleted;

        /// <summary>
        /// Occurs when the event has been fired
        /// </summary>
        event EventHandler<CompletedEventArgs> FireEventCompleted;

        /// <summary>
        /// Occurs when the schedule details have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<ScheduleItem>> GetScheduleCompleted;

        /// <summary>
        /// Occurs when the schedule has been created
        /// </summary>
        event EventHandler<CompletedEventArgs> CreateScheduleCompleted;

        /// <summary>
        /// Occurs when the schedule has been updated
        /// </summary>
        event EventHandler<CompletedEventArgs> UpdateScheduleCompleted;

        /// <summary>
        /// Occurs when the schedule has been deleted
        /// </summary>
        event EventHandler<CompletedEventArgs> DeleteScheduleCompleted;

        /// <summary>
        /// Occurs when the subscriptions have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<ObservableCollection<SubscriptionItem>>> ListSubscriptionsCompleted;

        /// <summary>
        /// Occurs when the properties of the subscription have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<SubscriptionItem>> GetSubscriptionPropertiesCompleted;

        /// <summary>
        /// Occurs when the properties of the data driven subscription have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<SubscriptionItem>> GetDataDrivenSubscriptionPropertiesCompleted;

        /// <summary>
        /// Occurs when the subscription has been created
        /// </summary>
        event EventHandler<CompletedEventArgs<string>> CreateSubscriptionCompleted;

        /// <summary>
        /// Occurs when the data driven subscription has been created
        /// </summary>
        event EventHandler<CompletedEventArgs<string>> CreateDataDrivenSubscriptionCompleted;

        /// <summary>
        /// Occurs when the properties of the subscription have been updated
        /// </summary>
        event EventHandler<CompletedEventArgs> SetSubscriptionPropertiesCompleted;

        /// <summary>
        /// Occurs when the properties of the data driven have been updated
        /// </summary>
        event EventHandler<CompletedEventArgs> SetDataDrivenSubscriptionPropertiesCompleted;

        /// <summary>
        /// Occurs when the subscription have been deleted
        /// </summary>
        event EventHandler<CompletedEventArgs> DeleteSubscriptionCompleted;

        /// <summary>
        /// Occurs when tasks have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<Task[]>> ListTasksCompleted;

        /// <summary>
        /// Occurs when roles have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<ObservableCollection<RoleItem>>> ListRolesCompleted;

        /// <summary>
        /// Occurs when the role has been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<RoleItem>> GetRoleCompleted;

        /// <summary>
        /// Occurs when the role has been created
        /// </summary>
        event EventHandler<CompletedEventArgs> CreateRoleCompleted;

        /// <summary>
        /// Occurs when the role has been updated
        /// </summary>
        event EventHandler<CompletedEventArgs> UpdateRoleCompleted;

        /// <summary>
        /// Occurs when the role has been deleted
        /// </summary>
        event EventHandler<CompletedEventArgs> DeleteRoleCompleted;

        /// <summary>
        /// Occurs when system policies have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<Policy[]>> GetSystemPoliciesCompleted;

        /// <summary>
        /// Occurs when system policies have been updated
        /// </summary>
        event EventHandler<CompletedEventArgs> UpdateSystemPoliciesCompleted;

        /// <summary>
        /// Occurs when item policies have been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<ItemPolicies>> GetItemPoliciesCompleted;

        /// <summary>
        /// Occurs when item policies have been updated
        /// </summary>
        event EventHandler<CompletedEventArgs> UpdateItemPoliciesCompleted;

        /// <summary>
        /// Occurs when item security has been inherited from parents
        /// </summary>
        event EventHandler<CompletedEventArgs> InheritParentSecurityCompleted;


        /// <summary>
        /// Gets the type of service which stores the reports
        /// </summary>
        App.ReportsStorageEnum ReportsStorageType
        { get; }

        /// <summary>
        /// Retrieve all reports and folders in a specified parent folder
        /// </summary>
        /// <param name="parentFolderItem">The parent folder</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void ListChildren(ReportTreeItem parentFolderItem, object userState = null);


        /// <summary>
        /// Delete a report item from he storage
        /// </summary>
        /// <param name="reportItem">The report item to be deleted</param>
        /// <param name="updateChildrenCollection">Indicate whether to remove report item from parent folder's Children collection when the operation is completed</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void DeleteItem(ReportTreeItem reportItem, bool updateChildrenCollection = true, object userState = null);

        /// <summary>
        /// Delete a collection of report items from he storage
        /// </summary>
        /// <param name="reportItems">A collection of report items to be deleted</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void DeleteItems(IEnumerable<ReportTreeItem> reportItems, object userState = null);

        /// <summary>
        /// Create a new report item on the storage
        /// </summary>
        /// <param name="folderItem">The parent folder</param>
        /// <param name="configurationId">Created Report Item ID</param>
        /// <param name="reportName">The name of the new report</param>
        /// <param name="reportDescription">The description of the new report</param>
        /// <param name="reportDefinition">The report definition</param>
        /// <param name="type">The type of the report</param>
        /// <param name="hidden">Whether the report is be hidden from the user or not</param>
        /// <param name="isDefault">Whether the report is Default</param>
        /// <param name="isCompressed">Whether the report definition is compressed</param>
        /// <param name="extension">The external extension type of a Report Item</param>
        /// <param name="updateDestinationFolder">Indicate whether to add report item to destination folder's Children collection when the operation is completed</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void CreateItem(ReportTreeItem folderItem, int configurationId, string reportName, string reportDescription, byte[] reportDefinition, ReportTreeItemType type, bool hidden, bool isDefault, bool isCompressed, string extension, bool updateDestinationFolder = true, object userState = null);

        /// <summary>
        /// Save a report item to the storage  
        /// </summary>
        /// <param name="reportItem">The report item to save</param>
        /// <param name="parentFolderItem">The parent folder</param>
        /// <param name="configurationId">Created Report Item ID</param>
        /// <param name="reportName">The name of the new report</param>
        /// <param name="reportDescription">The description of the new report</param>
        /// <param name="reportDefinition">The report definition</param>
        /// <param name="type">The type of the report</param>
        /// <param name="isHidden">Whether the report is be hidden from the user or not</param>
        /// <param name="isDefault">Whether the report is Default</param>
        /// <param name="isCompressed">Whether the report definition is compressed</param>
        /// <param name="extension">The external extension type of a Report Item</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void SaveReport(ReportTreeItem reportItem, ReportTreeItem parentFolderItem, int configurationId, string reportName, string reportDescription, byte[] reportDefinition, ReportTreeItemType type, bool isHidden, bool isDefault, bool isCompressed, string extension, object userState = null);

        /// <summary>
        /// Copies a report item to specified destination folder
        /// </summary>
        /// <param name="reportItem">The report item to be copied</param>        
        /// <param name="destinationFolderItem">The folder to copy the report item into</param>
        /// <param name="reportName">The copied item name</param>
        /// <param name="updateDestinationFolder">Indicate whether to add report item to destination folder's Children collection when the operation is completed</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void CopyItem(ReportTreeItem reportItem, ReportTreeItem destinationFolderItem, string reportName = null, bool updateDestinationFolder = true, object userState = null);

        /// <summary>
        /// Copies a collection of report items to specified destination folder
        /// </summary>
        /// <param name="reportItems">A collection of report items to be copied</param>        
        /// <param name="destinationFolderItem">The folder to copy the report items into</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void CopyItems(IEnumerable<ReportTreeItem> reportItems, ReportTreeItem destinationFolderItem, object userState = null);

        /// <summary>
        /// Moves a report to specified destination folder
        /// </summary>
        /// <param name="reportItem">The report item to be moved</param> 
        /// <param name="destinationFolderItem">The folder to move the report item into</param>
        /// <param name="updateDestinationFolder">Indicate whether to update destination folder's Children collection when the operation is completed</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void MoveReport(ReportTreeItem reportItem, ReportTreeItem destinationFolderItem, bool updateDestinationFolder = true, object userState = null);

        /// <summary>
        /// Moves a collection of reports to specified destination folder
        /// </summary>
        /// <param name="reportItems">A collection report items to be moved</param>        
        /// <param name="destinationFolderItem">The folder to move the report items into</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void MoveReports(IEnumerable<ReportTreeItem> reportItems, ReportTreeItem destinationFolderItem, object userState = null);

        /// <summary>
        /// Retrieve the report definition of a report from the storage
        /// </summary>
        /// <param name="reportItem">The report item for which the report definition is requested</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void GetReportDefinition(ReportTreeItem reportItem, object userState = null);

        /// <summary>
        /// Retrieve the report parameters
        /// </summary>
        /// <param name="reportPath">The path of the report for which the report parameters are requested</param>
        /// <param name="HistoryID">The history ID of a specific version of a snapshot</param>
        /// <param name="ForRendering">A Boolean value that indicates whether report definition should be retrieved for rendering or for editing</param>
        /// <param name="Values">An array of name/value pairs</param>
        /// <param name="Credentials">An array of data credentials</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void GetReportParameters(string reportPath, string HistoryID, bool ForRendering, SilverlightSSRS.ReportService.ParameterValue[] Values, SilverlightSSRS.ReportService.DataSourceCredentials[] Credentials, object userState = null);

        /// <summary>
        /// Creates a report item of Folder type
        /// </summary>
        /// <param name="parentItem">The parent folder</param>
        /// <param name="customerId">The ID of the current customer</param>
        /// <param name="folderName">The name of the new folder</param>
        /// <param name="folderDescription">The folder description</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void CreateFolder(ReportTreeItem parentItem, int customerId, string folderName, string folderDescription, object userState = null);

        /// <summary>
        /// Modifies properties of an existing Folder report item in the storage 
        /// </summary>
        /// <param name="folderItem">The folder report item to modify</param>
        /// <param name="parentItem">The parent folder</param>
        /// <param name="customerId">The ID of the current customer</param>
        /// <param name="folderName">The name of the new folder</param>
        /// <param name="folderDescription">The folder description</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void SaveFolder(ReportTreeItem folderItem, ReportTreeItem parentItem, int customerId, string folderName, string folderDescription, object userState = null);

        /// <summary>
        /// Retrieve the attributes of the item
        /// </summary>
        /// <param name="reportId">The ID of the report to retrieve attributes for</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void GetItemAttributes(object reportId, object userState = null);

        /// <summary>
        /// Retrieve the properties of the item
        /// </summary>
        /// <param name="reportItem">The report item to retrieve properties for</param>
        /// <param name="Properties">An array of properties for which to retrieve values</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void GetItemProperties(ReportTreeItem reportItem, Property[] Properties, object userState = null);

        /// <summary>
        /// Update the properties of the item
        /// </summary>
        /// <param name="reportItem">The report item to retrieve properties for</param>
        /// <param name="Properties">An array of properties for which to set new values</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void SetItemProperties(ReportTreeItem reportItem, Property[] Properties, object userState = null);

        /// <summary>
        /// Retrieve the permissions of the reporting item for the current user
        /// </summary>
        /// <param name="reportItem">The reporting item to retrieve user's permissions for</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void GetItemPermissions(ReportTreeItem reportItem, object userState = null);

        /// <summary>
        /// Retrieve the permissions of the current user for the specified items
        /// </summary>
        /// <param name="reportItems">A collection of reporting item to retrieve user's permissions for</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void GetItemsPermissions(IEnumerable<ReportTreeItem> reportItems, object userState = null);

        /// <summary>
        /// Retrieve the permissions of the current user at the system level
        /// </summary>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void GetSystemPermissions(object userState = null);

        /// <summary>
        /// Retrieve the definitions of schedules that are available in the system
        /// </summary>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void ListSchedules(object userState = null);

        /// <summary>
        /// Retrieve the names of all the reports to which the specified schedule has been assigned
        /// </summary>
        /// <param name="scheduleId">The GUID for the schedule defining when the event is fired</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void ListScheduledReports(string scheduleId, object userState = null);

        /// <summary>
        /// Fire an event inside the reporting server
        /// </summary>
        /// <param name="eventType">The type of event:
        /// - TimedModelRefresh
        /// - SnapshotUpdated
        /// - DataModelChanged
        /// - RunSchedule
        /// </param>
        /// <param name="eventData">A string value that specifies the data needed to process the event.
        /// With TimedModelRefresh event, EventData is the ID of the schedule that causes the event to fire.
        /// With the DataModelChanged event, EventData is the data model ID.
        /// For the SnapshotUpdated event, EventData is the report ID.
        /// For the RunSchedule event, EventData is an XML-serialized BatchRunReportsSettings structure.
        /// </param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void FireEvent(string eventType, string eventData, object userState = null);

        /// <summary>
        /// Retrieve details of a schedule
        /// </summary>
        /// <param name="scheduleId">The GUID for the schedule defining when the event is fired</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void GetSchedule(string scheduleId, object userState = null);

        /// <summary>
        /// Create a new schedule definition and assign it to the reports
        /// </summary>
        /// <param name="scheduleItem">The schedule to create</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void CreateSchedule(ScheduleItem scheduleItem, object userState = null);

        /// <summary>
        /// Update the definition of an existing schedule
        /// </summary>
        /// <param name="scheduleItem">The schedule to update</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void UpdateSchedule(ScheduleItem scheduleItem, object userState = null);

        /// <summary>
        /// Delete an existing schedule from the system
        /// </summary>
        /// <param name="scheduleId">The GUID for the schedule defining when the event is fired</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void DeleteSchedule(string scheduleId, object userState = null);

        /// <summary>
        /// Retrieves all subscriptions that are available on the server
        /// </summary>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void ListSubscriptions(string report = null, string owner = null, object userState = null);

        /// <summary>
        /// Retrieves details of the specified report subscription
        /// </summary>
        /// <param name="subscriptionId">The subscription ID</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void GetSubscriptionProperties(string subscriptionId, object userState = null);

        /// <summary>
        /// Retrieves details of the specified data driven subscription
        /// </summary>
        /// <param name="subscriptionId">The subscription ID</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void GetDataDrivenSubscriptionProperties(string subscriptionId, object userState = null);

        /// <summary>
        /// Creates a subscription object that sends a report by e-mail
        /// </summary>
        /// <param name="subscriptionItem">The subscription to create</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void CreateSubscription(SubscriptionItem subscriptionItem, object userState = null);

        /// <summary>
        /// Creates a data driven subscription object
        /// </summary>
        /// <param name="subscriptionItem">The subscription to create</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void CreateDataDrivenSubscription(SubscriptionItem subscriptionItem, object userState = null);

        /// <summary>
        /// Updates details of the specified subscription
        /// </summary>
        /// <param name="subscriptionItem">The subscription to update</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void SetSubscriptionProperties(SubscriptionItem subscriptionItem, object userState = null);

        void SetDataDrivenSubscriptionProperties(SubscriptionItem subscriptionItem, object userState = null);

        /// <summary>
        /// Deletes the specified report subscription
        /// </summary>
        /// <param name="subscriptionId">The subscription ID</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void DeleteSubscription(string subscriptionId, object userState = null);

        /// <summary>
        /// Retrieves a list of available tasks
        /// </summary>
        /// <param name="securityScope">Security scope : Catalogitem Tasks, System Tasks</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void ListTasks(SecurityScopeEnum securityScope, object userState = null);

        /// <summary>
        /// Retrieves all available roles for a specified scopr
        /// </summary>
        /// <param name="securityScope">Security scope : CatalogItem, System</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void ListRoles(SecurityScopeEnum securityScope, object userState = null);

        /// <summary>
        /// Retrieves the definition of the specified role
        /// </summary>
        /// <param name="name">The role name</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void GetRole(string name, object userState = null);

        /// <summary>
        /// Creates a role definition in the report server
        /// </summary>
        /// <param name="roleItem">The role to create</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void CreateRole(RoleItem roleItem, object userState = null);

        /// <summary>
        /// Updates the description or tasks of an existing role
        /// </summary>
        /// <param name="roleItem">The role to update</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void UpdateRole(RoleItem roleItem, object userState = null);

        /// <summary>
        /// Deletes the definition of the specified role
        /// </summary>
        /// <param name="roleName">The role name</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void DeleteRole(string roleName, object userState = null);

        /// <summary>
        /// Retrieves the system role assignments in the SharePoint integrated report server
        /// </summary>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void GetSystemPolicies(object userState = null);

        /// <summary>
        /// Updates the system role assignments in the SharePoint integrated report server
        /// </summary>
        /// <param name="policies">A collection of policies which describe the role assignments in the SharePoint integrated report server</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void UpdateSystemPolicies(SilverlightSSRS.ReportService.Policy[] policies, object userState = null);

        /// <summary>
        /// Retrieves the assigned roles to a reporting item
        /// </summary>
        /// <param name="item">A catalog item whose assigned roles will be retrieved</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void GetItemPolicies(string item, object userState = null);

        /// <summary>
        /// Updates the roles assigned to a catalog item
        /// </summary>
        /// <param name="item">A catalog item whose roles will be updated</param>
        /// <param name="policies">A collection of policies which describe the role assignments in the SharePoint integrated report server</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void UpdateItemPolicies(string item, SilverlightSSRS.ReportService.Policy[] policies, object userState = null);

        /// <summary>
        /// Resets security to be inherited from a parent
        /// </summary>
        /// <param name="item">A catalog item that will inherit security from the parent</param>
        /// <param name="userState">The object that will be passed back when the callback method is invoked</param>
        void InheritParentSecurity(string item, object userState = null);


        /// <summary>
        /// Gets the value indicating whether reports storage service supports email delivery
        /// </summary>
        bool HasEmailService
        { get; }


        /// <summary>
        /// Occurs when a folder's items have been listed again
        /// </summary>
        event EventHandler<CompletedEventArgs<ReportTreeItem>> GetChildrenCompleted;

        /// <summary>
        /// Lists a folder's items again (the explorer's refresh)
        /// </summary>
        void GetChildren(ReportTreeItem folderItem, object userState = null);

        /// <summary>
        /// Occurs when a report's execution setting has been changed
        /// </summary>
        event EventHandler<CompletedEventArgs> SetExecutionOptionsCompleted;

        /// <summary>
        /// Sets how a report runs: live, or as snapshots on a schedule
        /// </summary>
        void SetExecutionOptions(string report, ExecutionSettingEnum executionSetting, ScheduleItem schedule = null, object userState = null);

        /// <summary>
        /// Occurs when a report's history limit has been retrieved
        /// </summary>
        event EventHandler<CompletedEventArgs<GetReportHistoryLimitCompletedEventArgs>> GetReportHistoryLimitCompleted;

        /// <summary>
        /// Retrieves how many snapshots a report's history keeps
        /// </summary>
        void GetReportHistoryLimit(string report, object userState = null);
    }
}
