using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using SilverlightSSRS.ReportService;
using System.Collections.ObjectModel;
using System.ServiceModel;
using SilverlightBI.Library;

namespace SilverlightBI.Helpers
{
    public partial class ReportsHelperSSRS : ReportsHelper, IReportsHelper
    {       
        //DataDrivenSubscription - CreateDataDrivenSubscription
        public event EventHandler<CompletedEventArgs<String>> CreateDataDrivenSubscriptionCompleted;

        //Subscription - SetSubscriptionProperties
        public event EventHandler<CompletedEventArgs> SetSubscriptionPropertiesCompleted;

        //DataDrivenSubscription - SetDataDrivenSubscriptionProperties
        public event EventHandler<CompletedEventArgs> SetDataDrivenSubscriptionPropertiesCompleted;

        //Subscription - DeleteSubscription
        public event EventHandler<CompletedEventArgs> DeleteSubscriptionCompleted;

        //Subscription - ListTasks
        public event EventHandler<CompletedEventArgs<Task[]>> ListTasksCompleted;

        //Role - ListRoles
        public event EventHandler<CompletedEventArgs<ObservableCollection<RoleItem>>> ListRolesCompleted;

        //Role - GetRole
        public event EventHandler<CompletedEventArgs<RoleItem>> GetRoleCompleted;

        //Role - CreateRole
        public event EventHandler<CompletedEventArgs> CreateRoleCompleted;

        //Role - UpdateRole
        public event EventHandler<CompletedEventArgs> UpdateRoleCompleted;

        //Role - DeleteRole
        public event EventHandler<CompletedEventArgs> DeleteRoleCompleted;

        //Policy - GetSystemPolicies
        public event EventHandler<CompletedEventArgs<Policy[]>> GetSystemPoliciesCompleted;

        //Policy - UpdateSystemPolicies
        public event EventHandler<CompletedEventArgs> UpdateSystemPoliciesCompleted;

        //Policy - GetItemPolicies
        public event EventHandler<CompletedEventArgs<ItemPolicies>> GetItemPoliciesCompleted;

        //Policy - UpdateItemPolicies
        public event EventHandler<CompletedEventArgs> UpdateItemPoliciesCompleted;

        //Policy - InheritParentSecurity
        public event EventHandler<CompletedEventArgs> InheritParentSecurityCompleted;

        //ItemReferenceCatalogItem - SynchronizeChildren
        public event EventHandler<CompletedEventArgs<ReportTreeItem>> SynchronizeChildrenCompleted;

        //ItemReferenceCatalogItem - GetResourceContents
        public event EventHandler<CompletedEventArgs> GetResourceContentsCompleted;

        //Report LinkedReport - CreateLinkedReport
        public event EventHandler<CompletedEventArgs> CreateLinkedReportCompleted;

        //LinkedReport - GetReportLink
        public event EventHandler<CompletedEventArgs<String>> GetReportLinkCompleted;

        //DependentItem - ListDependentItems
        public event EventHandler<CompletedEventArgs<ObservableCollection<CatalogItem>>> ListDependentItemsCompleted;

        //SystemProperties - GetSystemProperties
        public event EventHandler<CompletedEventArgs<Property[]>> GetSystemPropertiesCompleted;

        //SystemProperties - SetSystemProperties
        public event EventHandler<CompletedEventArgs> SetSystemPropertiesCompleted;

        //Extensions - ListExtensions
        public event EventHandler<CompletedEventArgs<Extension[]>> ListExtensionsCompleted;

        //DataSource - CreateDataSource
        public event EventHandler<CompletedEventArgs> CreateDataSourceCompleted;
    }
}
