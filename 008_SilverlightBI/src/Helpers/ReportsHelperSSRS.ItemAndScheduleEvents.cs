/*
 * Declares the completion events of the SSRS reports helper, one for each operation on report
 * definitions, parameters, folders, item attributes, properties and permissions, system
 * permissions, schedules, scheduled reports, event firing and subscriptions. Each event uses
 * CompletedEventArgs: the generic form carries that operation's result type, and the plain form
 * carries no typed result.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using SilverlightBI.Library;
using SilverlightSSRS;
using SilverlightSSRS.ReportService;

namespace SilverlightBI.Helpers
{
    public partial class ReportsHelperSSRS : ReportsHelper, IReportsHelper
    {
        /// <summary>
        /// Plain CompletedEventArgs gives handlers no result object. The same holds for the
        /// set-properties, fire-event, create-schedule, update-schedule and delete-schedule events.
        /// </summary>
        public event EventHandler<CompletedEventArgs> SetReportDefinitionCompleted;
        public event EventHandler<CompletedEventArgs<SilverlightSSRS.ReportService.ReportParameter[]>> GetReportParametersCompleted;

        /// <summary>
        /// Creating and saving a folder both report back a ReportTreeItem, the same node type that
        /// the attribute and single-item permission events deliver.
        /// </summary>
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> CreateFolderCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> SaveFolderCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> GetItemAttributesCompleted;
        public event EventHandler<CompletedEventArgs<SilverlightSSRS.ReportService.Property[]>> GetItemPropertiesCompleted;
        public event EventHandler<CompletedEventArgs> SetItemPropertiesCompleted;
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> GetItemPermissionsCompleted;
        /// <summary>
        /// Unlike the single-item permission event above, this one carries an IEnumerable, so one
        /// result can hold several tree items.
        /// </summary>
        public event EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> GetItemsPermissionsCompleted;
        public event EventHandler<CompletedEventArgs<List<string>>> GetSystemPermissionsCompleted;
        public event EventHandler<CompletedEventArgs<ObservableCollection<ScheduleItem>>> ListSchedulesCompleted;
        /// <summary>
        /// The elements are typed only as object, so handlers have to check or cast each entry
        /// before using it.
        /// </summary>
        public event EventHandler<CompletedEventArgs<ObservableCollection<object>>> ListScheduledReportsCompleted;
        public event EventHandler<CompletedEventArgs> FireEventCompleted;
        public event EventHandler<CompletedEventArgs<ScheduleItem>> GetScheduleCompleted;
        public event EventHandler<CompletedEventArgs> CreateScheduleCompleted;
        public event EventHandler<CompletedEventArgs> UpdateScheduleCompleted;
        public event EventHandler<CompletedEventArgs> DeleteScheduleCompleted;
        public event EventHandler<CompletedEventArgs<ObservableCollection<SubscriptionItem>>> ListSubscriptionsCompleted;
        public event EventHandler<CompletedEventArgs<SubscriptionItem>> GetSubscriptionPropertiesCompleted;
        public event EventHandler<CompletedEventArgs<SubscriptionItem>> GetDataDrivenSubscriptionPropertiesCompleted;
        /// <summary>
        /// Creating a subscription yields a string result rather than a SubscriptionItem.
        /// </summary>
        public event EventHandler<CompletedEventArgs<string>> CreateSubscriptionCompleted;
    }
}
