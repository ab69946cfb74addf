// Client of ReportService2005.asmx: for each operation the Silverlight proxy pattern (XxxAsync starts the call through
// ClientBase.InvokeAsync, XxxCompleted reports it), the Begin/End pair of the contract and a channel that
// invokes the operation by name.
namespace SilverlightSSRS.ReportService {

    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {

        /// <summary>
        /// Every operation keeps three delegates: the begin adapter, the end adapter and the
        /// completion callback passed to InvokeAsync. Each stays null until the first XxxAsync call
        /// for that operation and is then reused by every later call on this client.
        /// </summary>
        private BeginOperationDelegate onBeginListChildrenDelegate;

        private EndOperationDelegate onEndListChildrenDelegate;

        private System.Threading.SendOrPostCallback onListChildrenCompletedDelegate;

        private BeginOperationDelegate onBeginListDependentItemsDelegate;

        private EndOperationDelegate onEndListDependentItemsDelegate;

        private System.Threading.SendOrPostCallback onListDependentItemsCompletedDelegate;

        private BeginOperationDelegate onBeginGetItemTypeDelegate;

        private EndOperationDelegate onEndGetItemTypeDelegate;

        private System.Threading.SendOrPostCallback onGetItemTypeCompletedDelegate;

        private BeginOperationDelegate onBeginCreateFolderDelegate;

        private EndOperationDelegate onEndCreateFolderDelegate;

        private System.Threading.SendOrPostCallback onCreateFolderCompletedDelegate;

        private BeginOperationDelegate onBeginCreateReportDelegate;

        private EndOperationDelegate onEndCreateReportDelegate;

        private System.Threading.SendOrPostCallback onCreateReportCompletedDelegate;

        private BeginOperationDelegate onBeginSetReportDefinitionDelegate;

        private EndOperationDelegate onEndSetReportDefinitionDelegate;

        private System.Threading.SendOrPostCallback onSetReportDefinitionCompletedDelegate;

        private BeginOperationDelegate onBeginGetReportDefinitionDelegate;

        private EndOperationDelegate onEndGetReportDefinitionDelegate;

        private System.Threading.SendOrPostCallback onGetReportDefinitionCompletedDelegate;

        private BeginOperationDelegate onBeginDeleteItemDelegate;

        private EndOperationDelegate onEndDeleteItemDelegate;

        private System.Threading.SendOrPostCallback onDeleteItemCompletedDelegate;

        private BeginOperationDelegate onBeginMoveItemDelegate;

        private EndOperationDelegate onEndMoveItemDelegate;

        private System.Threading.SendOrPostCallback onMoveItemCompletedDelegate;

        private BeginOperationDelegate onBeginGetPropertiesDelegate;

        private EndOperationDelegate onEndGetPropertiesDelegate;

        private System.Threading.SendOrPostCallback onGetPropertiesCompletedDelegate;

        private BeginOperationDelegate onBeginSetPropertiesDelegate;

        private EndOperationDelegate onEndSetPropertiesDelegate;

        private System.Threading.SendOrPostCallback onSetPropertiesCompletedDelegate;

        private BeginOperationDelegate onBeginGetReportParametersDelegate;

        private EndOperationDelegate onEndGetReportParametersDelegate;

        private System.Threading.SendOrPostCallback onGetReportParametersCompletedDelegate;

        private BeginOperationDelegate onBeginCreateResourceDelegate;

        private EndOperationDelegate onEndCreateResourceDelegate;

        private System.Threading.SendOrPostCallback onCreateResourceCompletedDelegate;

        private BeginOperationDelegate onBeginSetResourceContentsDelegate;

        private EndOperationDelegate onEndSetResourceContentsDelegate;

        private System.Threading.SendOrPostCallback onSetResourceContentsCompletedDelegate;

        private BeginOperationDelegate onBeginGetResourceContentsDelegate;

        private EndOperationDelegate onEndGetResourceContentsDelegate;

        private System.Threading.SendOrPostCallback onGetResourceContentsCompletedDelegate;

        private BeginOperationDelegate onBeginCreateDataSourceDelegate;

        private EndOperationDelegate onEndCreateDataSourceDelegate;

        private System.Threading.SendOrPostCallback onCreateDataSourceCompletedDelegate;

        private BeginOperationDelegate onBeginGetDataSourceContentsDelegate;

        private EndOperationDelegate onEndGetDataSourceContentsDelegate;

        private System.Threading.SendOrPostCallback onGetDataSourceContentsCompletedDelegate;

        private BeginOperationDelegate onBeginSetDataSourceContentsDelegate;

        private EndOperationDelegate onEndSetDataSourceContentsDelegate;

        private System.Threading.SendOrPostCallback onSetDataSourceContentsCompletedDelegate;

        private BeginOperationDelegate onBeginEnableDataSourceDelegate;

        private EndOperationDelegate onEndEnableDataSourceDelegate;

        private System.Threading.SendOrPostCallback onEnableDataSourceCompletedDelegate;

        private BeginOperationDelegate onBeginDisableDataSourceDelegate;

        private EndOperationDelegate onEndDisableDataSourceDelegate;

        private System.Threading.SendOrPostCallback onDisableDataSourceCompletedDelegate;

        private BeginOperationDelegate onBeginGetItemDataSourcesDelegate;

        private EndOperationDelegate onEndGetItemDataSourcesDelegate;

        private System.Threading.SendOrPostCallback onGetItemDataSourcesCompletedDelegate;

        private BeginOperationDelegate onBeginSetReportDataSourcesDelegate;

        private EndOperationDelegate onEndSetReportDataSourcesDelegate;

        private System.Threading.SendOrPostCallback onSetReportDataSourcesCompletedDelegate;

        private BeginOperationDelegate onBeginGetSystemPermissionsDelegate;

        private EndOperationDelegate onEndGetSystemPermissionsDelegate;

        private System.Threading.SendOrPostCallback onGetSystemPermissionsCompletedDelegate;

        private BeginOperationDelegate onBeginGetPermissionsDelegate;

        private EndOperationDelegate onEndGetPermissionsDelegate;

        private System.Threading.SendOrPostCallback onGetPermissionsCompletedDelegate;

        private BeginOperationDelegate onBeginGetPoliciesDelegate;

        private EndOperationDelegate onEndGetPoliciesDelegate;

        private System.Threading.SendOrPostCallback onGetPoliciesCompletedDelegate;

        private BeginOperationDelegate onBeginSetPoliciesDelegate;

        private EndOperationDelegate onEndSetPoliciesDelegate;

        private System.Threading.SendOrPostCallback onSetPoliciesCompletedDelegate;

        private BeginOperationDelegate onBeginInheritParentSecurityDelegate;

        private EndOperationDelegate onEndInheritParentSecurityDelegate;

        private System.Threading.SendOrPostCallback onInheritParentSecurityCompletedDelegate;

        private BeginOperationDelegate onBeginGetSystemPoliciesDelegate;

        private EndOperationDelegate onEndGetSystemPoliciesDelegate;

        private System.Threading.SendOrPostCallback onGetSystemPoliciesCompletedDelegate;

        private BeginOperationDelegate onBeginSetSystemPoliciesDelegate;

        private EndOperationDelegate onEndSetSystemPoliciesDelegate;

        private System.Threading.SendOrPostCallback onSetSystemPoliciesCompletedDelegate;

        private BeginOperationDelegate onBeginListRolesDelegate;

        private EndOperationDelegate onEndListRolesDelegate;

        private System.Threading.SendOrPostCallback onListRolesCompletedDelegate;

        private BeginOperationDelegate onBeginListTasksDelegate;

        private EndOperationDelegate onEndListTasksDelegate;

        private System.Threading.SendOrPostCallback onListTasksCompletedDelegate;

        private BeginOperationDelegate onBeginCreateRoleDelegate;

        private EndOperationDelegate onEndCreateRoleDelegate;

        private System.Threading.SendOrPostCallback onCreateRoleCompletedDelegate;

        private BeginOperationDelegate onBeginGetRolePropertiesDelegate;

        private EndOperationDelegate onEndGetRolePropertiesDelegate;

        private System.Threading.SendOrPostCallback onGetRolePropertiesCompletedDelegate;

        private BeginOperationDelegate onBeginSetRolePropertiesDelegate;

        private EndOperationDelegate onEndSetRolePropertiesDelegate;

        private System.Threading.SendOrPostCallback onSetRolePropertiesCompletedDelegate;

        private BeginOperationDelegate onBeginDeleteRoleDelegate;

        private EndOperationDelegate onEndDeleteRoleDelegate;

        private System.Threading.SendOrPostCallback onDeleteRoleCompletedDelegate;

        private BeginOperationDelegate onBeginListSchedulesDelegate;

        private EndOperationDelegate onEndListSchedulesDelegate;

        private System.Threading.SendOrPostCallback onListSchedulesCompletedDelegate;

        private BeginOperationDelegate onBeginGetSchedulePropertiesDelegate;

        private EndOperationDelegate onEndGetSchedulePropertiesDelegate;

        private System.Threading.SendOrPostCallback onGetSchedulePropertiesCompletedDelegate;

        private BeginOperationDelegate onBeginCreateScheduleDelegate;

        private EndOperationDelegate onEndCreateScheduleDelegate;

        private System.Threading.SendOrPostCallback onCreateScheduleCompletedDelegate;

        private BeginOperationDelegate onBeginSetSchedulePropertiesDelegate;

        private EndOperationDelegate onEndSetSchedulePropertiesDelegate;

        private System.Threading.SendOrPostCallback onSetSchedulePropertiesCompletedDelegate;

        private BeginOperationDelegate onBeginDeleteScheduleDelegate;

        private EndOperationDelegate onEndDeleteScheduleDelegate;

        private System.Threading.SendOrPostCallback onDeleteScheduleCompletedDelegate;

        private BeginOperationDelegate onBeginListScheduledReportsDelegate;

        private EndOperationDelegate onEndListScheduledReportsDelegate;

        private System.Threading.SendOrPostCallback onListScheduledReportsCompletedDelegate;

        private BeginOperationDelegate onBeginFireEventDelegate;

        private EndOperationDelegate onEndFireEventDelegate;

        private System.Threading.SendOrPostCallback onFireEventCompletedDelegate;

        private BeginOperationDelegate onBeginListSubscriptionsDelegate;

        private EndOperationDelegate onEndListSubscriptionsDelegate;

        private System.Threading.SendOrPostCallback onListSubscriptionsCompletedDelegate;

        private BeginOperationDelegate onBeginListSubscriptionsUsingDataSourceDelegate;

        private EndOperationDelegate onEndListSubscriptionsUsingDataSourceDelegate;

        private System.Threading.SendOrPostCallback onListSubscriptionsUsingDataSourceCompletedDelegate;

        private BeginOperationDelegate onBeginCreateSubscriptionDelegate;

        private EndOperationDelegate onEndCreateSubscriptionDelegate;

        private System.Threading.SendOrPostCallback onCreateSubscriptionCompletedDelegate;

        private BeginOperationDelegate onBeginGetSubscriptionPropertiesDelegate;

        private EndOperationDelegate onEndGetSubscriptionPropertiesDelegate;

        private System.Threading.SendOrPostCallback onGetSubscriptionPropertiesCompletedDelegate;

        private BeginOperationDelegate onBeginSetSubscriptionPropertiesDelegate;

        private EndOperationDelegate onEndSetSubscriptionPropertiesDelegate;

        private System.Threading.SendOrPostCallback onSetSubscriptionPropertiesCompletedDelegate;

        private BeginOperationDelegate onBeginCreateDataDrivenSubscriptionDelegate;

        private EndOperationDelegate onEndCreateDataDrivenSubscriptionDelegate;

        private System.Threading.SendOrPostCallback onCreateDataDrivenSubscriptionCompletedDelegate;

        private BeginOperationDelegate onBeginGetDataDrivenSubscriptionPropertiesDelegate;

        private EndOperationDelegate onEndGetDataDrivenSubscriptionPropertiesDelegate;

        private System.Threading.SendOrPostCallback onGetDataDrivenSubscriptionPropertiesCompletedDelegate;

        private BeginOperationDelegate onBeginSetDataDrivenSubscriptionPropertiesDelegate;

        private EndOperationDelegate onEndSetDataDrivenSubscriptionPropertiesDelegate;

        private System.Threading.SendOrPostCallback onSetDataDrivenSubscriptionPropertiesCompletedDelegate;

        private BeginOperationDelegate onBeginDeleteSubscriptionDelegate;

        private EndOperationDelegate onEndDeleteSubscriptionDelegate;

        private System.Threading.SendOrPostCallback onDeleteSubscriptionCompletedDelegate;

        private BeginOperationDelegate onBeginListExtensionsDelegate;

        private EndOperationDelegate onEndListExtensionsDelegate;

        private System.Threading.SendOrPostCallback onListExtensionsCompletedDelegate;

        private BeginOperationDelegate onBeginGetSystemPropertiesDelegate;

        private EndOperationDelegate onEndGetSystemPropertiesDelegate;

        private System.Threading.SendOrPostCallback onGetSystemPropertiesCompletedDelegate;

        private BeginOperationDelegate onBeginSetSystemPropertiesDelegate;

        private EndOperationDelegate onEndSetSystemPropertiesDelegate;

        private System.Threading.SendOrPostCallback onSetSystemPropertiesCompletedDelegate;

        private BeginOperationDelegate onBeginGetExecutionOptionsDelegate;

        private EndOperationDelegate onEndGetExecutionOptionsDelegate;

        private System.Threading.SendOrPostCallback onGetExecutionOptionsCompletedDelegate;

        private BeginOperationDelegate onBeginSetExecutionOptionsDelegate;

        private EndOperationDelegate onEndSetExecutionOptionsDelegate;

        private System.Threading.SendOrPostCallback onSetExecutionOptionsCompletedDelegate;

        private BeginOperationDelegate onBeginGetCacheOptionsDelegate;

        private EndOperationDelegate onEndGetCacheOptionsDelegate;

        private System.Threading.SendOrPostCallback onGetCacheOptionsCompletedDelegate;

        private BeginOperationDelegate onBeginSetCacheOptionsDelegate;

        private EndOperationDelegate onEndSetCacheOptionsDelegate;

        private System.Threading.SendOrPostCallback onSetCacheOptionsCompletedDelegate;

        private BeginOperationDelegate onBeginFlushCacheDelegate;

        private EndOperationDelegate onEndFlushCacheDelegate;

        private System.Threading.SendOrPostCallback onFlushCacheCompletedDelegate;

        private BeginOperationDelegate onBeginUpdateReportExecutionSnapshotDelegate;

        private EndOperationDelegate onEndUpdateReportExecutionSnapshotDelegate;

        private System.Threading.SendOrPostCallback onUpdateReportExecutionSnapshotCompletedDelegate;

        private BeginOperationDelegate onBeginListReportHistoryDelegate;

        private EndOperationDelegate onEndListReportHistoryDelegate;

        private System.Threading.SendOrPostCallback onListReportHistoryCompletedDelegate;

        private BeginOperationDelegate onBeginCreateReportHistorySnapshotDelegate;

        private EndOperationDelegate onEndCreateReportHistorySnapshotDelegate;

        private System.Threading.SendOrPostCallback onCreateReportHistorySnapshotCompletedDelegate;

        private BeginOperationDelegate onBeginDeleteReportHistorySnapshotDelegate;

        private EndOperationDelegate onEndDeleteReportHistorySnapshotDelegate;

        private System.Threading.SendOrPostCallback onDeleteReportHistorySnapshotCompletedDelegate;

        private BeginOperationDelegate onBeginGetReportHistoryOptionsDelegate;

        private EndOperationDelegate onEndGetReportHistoryOptionsDelegate;

        private System.Threading.SendOrPostCallback onGetReportHistoryOptionsCompletedDelegate;

        private BeginOperationDelegate onBeginSetReportHistoryOptionsDelegate;

        private EndOperationDelegate onEndSetReportHistoryOptionsDelegate;

        private System.Threading.SendOrPostCallback onSetReportHistoryOptionsCompletedDelegate;

        private BeginOperationDelegate onBeginGetReportHistoryLimitDelegate;

        private EndOperationDelegate onEndGetReportHistoryLimitDelegate;

        private System.Threading.SendOrPostCallback onGetReportHistoryLimitCompletedDelegate;

        private BeginOperationDelegate onBeginSetReportHistoryLimitDelegate;

        private EndOperationDelegate onEndSetReportHistoryLimitDelegate;

        private System.Threading.SendOrPostCallback onSetReportHistoryLimitCompletedDelegate;

        private BeginOperationDelegate onBeginCreateLinkedReportDelegate;

        private EndOperationDelegate onEndCreateLinkedReportDelegate;

        private System.Threading.SendOrPostCallback onCreateLinkedReportCompletedDelegate;

        private BeginOperationDelegate onBeginGetReportLinkDelegate;

        private EndOperationDelegate onEndGetReportLinkDelegate;

        private System.Threading.SendOrPostCallback onGetReportLinkCompletedDelegate;

        private BeginOperationDelegate onBeginListSecureMethodsDelegate;

        private EndOperationDelegate onEndListSecureMethodsDelegate;

        private System.Threading.SendOrPostCallback onListSecureMethodsCompletedDelegate;

        private BeginOperationDelegate onBeginLogonUserDelegate;

        private EndOperationDelegate onEndLogonUserDelegate;

        private System.Threading.SendOrPostCallback onLogonUserCompletedDelegate;

        private BeginOperationDelegate onBeginLogoffDelegate;

        private EndOperationDelegate onEndLogoffDelegate;

        private System.Threading.SendOrPostCallback onLogoffCompletedDelegate;

        private BeginOperationDelegate onBeginPrepareQueryDelegate;

        private EndOperationDelegate onEndPrepareQueryDelegate;

        private System.Threading.SendOrPostCallback onPrepareQueryCompletedDelegate;

        /// <summary>
        /// No name, binding or address is given, so ClientBase resolves the endpoint for this
        /// contract from client configuration.
        /// </summary>
        public ReportingService2005SoapClient() {
        }

        /// <summary>
        /// endpointConfigurationName selects one named endpoint for this contract from the client
        /// configuration.
        /// </summary>
        public ReportingService2005SoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        /// <summary>
        /// The binding and address are used as given. CookieContainer only works if this binding
        /// includes an HTTP cookie container element.
        /// </summary>
        public ReportingService2005SoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        /// <summary>
        /// The cookies of the binding's HTTP channel (the report server's session cookie after LogonUser); null when
        /// the binding keeps no cookie container.
        /// </summary>
        public System.Net.CookieContainer CookieContainer {
            get {
                // The cookie manager is fetched from the inner channel on every access rather than
                // cached in a field.
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            // Unlike the getter, which returns null, the setter throws when the binding has no
            // cookie manager. A container assigned to such a binding is therefore never dropped
            // silently.
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    // The container object itself is handed to the cookie manager. Cookies the
                    // channel receives later land in this same instance, and the caller can read
                    // them there.
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    // This is reached only when the binding exposes no
                    // IHttpCookieContainerManager. Nothing is stored in that case.
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpCookieContainerBindingElement.");
                }
            }
        }

        /// <summary>
        /// Each event is raised once per XxxAsync call, and only if a handler is attached when the
        /// call finishes; with no handler, the result and any error are dropped. Operations without
        /// a result use plain AsyncCompletedEventArgs, so they report only Error, Cancelled and
        /// UserState.
        /// </summary>
        public event System.EventHandler<ListChildrenCompletedEventArgs> ListChildrenCompleted;

        public event System.EventHandler<ListDependentItemsCompletedEventArgs> ListDependentItemsCompleted;

        public event System.EventHandler<GetItemTypeCompletedEventArgs> GetItemTypeCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateFolderCompleted;

        public event System.EventHandler<CreateReportCompletedEventArgs> CreateReportCompleted;

        public event System.EventHandler<SetReportDefinitionCompletedEventArgs> SetReportDefinitionCompleted;

        public event System.EventHandler<GetReportDefinitionCompletedEventArgs> GetReportDefinitionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteItemCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> MoveItemCompleted;

        public event System.EventHandler<GetPropertiesCompletedEventArgs> GetPropertiesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetPropertiesCompleted;

        public event System.EventHandler<GetReportParametersCompletedEventArgs> GetReportParametersCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateResourceCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetResourceContentsCompleted;

        public event System.EventHandler<GetResourceContentsCompletedEventArgs> GetResourceContentsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateDataSourceCompleted;

        public event System.EventHandler<GetDataSourceContentsCompletedEventArgs> GetDataSourceContentsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDataSourceContentsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnableDataSourceCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DisableDataSourceCompleted;

        public event System.EventHandler<GetItemDataSourcesCompletedEventArgs> GetItemDataSourcesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetReportDataSourcesCompleted;

        public event System.EventHandler<GetSystemPermissionsCompletedEventArgs> GetSystemPermissionsCompleted;

        public event System.EventHandler<GetPermissionsCompletedEventArgs> GetPermissionsCompleted;

        public event System.EventHandler<GetPoliciesCompletedEventArgs> GetPoliciesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetPoliciesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> InheritParentSecurityCompleted;

        public event System.EventHandler<GetSystemPoliciesCompletedEventArgs> GetSystemPoliciesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemPoliciesCompleted;

        public event System.EventHandler<ListRolesCompletedEventArgs> ListRolesCompleted;

        public event System.EventHandler<ListTasksCompletedEventArgs> ListTasksCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateRoleCompleted;

        public event System.EventHandler<GetRolePropertiesCompletedEventArgs> GetRolePropertiesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetRolePropertiesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteRoleCompleted;

        public event System.EventHandler<ListSchedulesCompletedEventArgs> ListSchedulesCompleted;

        public event System.EventHandler<GetSchedulePropertiesCompletedEventArgs> GetSchedulePropertiesCompleted;

        public event System.EventHandler<CreateScheduleCompletedEventArgs> CreateScheduleCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSchedulePropertiesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteScheduleCompleted;

        public event System.EventHandler<ListScheduledReportsCompletedEventArgs> ListScheduledReportsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> FireEventCompleted;

        public event System.EventHandler<ListSubscriptionsCompletedEventArgs> ListSubscriptionsCompleted;

        public event System.EventHandler<ListSubscriptionsUsingDataSourceCompletedEventArgs> ListSubscriptionsUsingDataSourceCompleted;

        public event System.EventHandler<CreateSubscriptionCompletedEventArgs> CreateSubscriptionCompleted;

        public event System.EventHandler<GetSubscriptionPropertiesCompletedEventArgs> GetSubscriptionPropertiesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSubscriptionPropertiesCompleted;

        public event System.EventHandler<CreateDataDrivenSubscriptionCompletedEventArgs> CreateDataDrivenSubscriptionCompleted;

        public event System.EventHandler<GetDataDrivenSubscriptionPropertiesCompletedEventArgs> GetDataDrivenSubscriptionPropertiesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDataDrivenSubscriptionPropertiesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteSubscriptionCompleted;

        public event System.EventHandler<ListExtensionsCompletedEventArgs> ListExtensionsCompleted;

        public event System.EventHandler<GetSystemPropertiesCompletedEventArgs> GetSystemPropertiesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemPropertiesCompleted;

        public event System.EventHandler<GetExecutionOptionsCompletedEventArgs> GetExecutionOptionsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetExecutionOptionsCompleted;

        public event System.EventHandler<GetCacheOptionsCompletedEventArgs> GetCacheOptionsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetCacheOptionsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> FlushCacheCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateReportExecutionSnapshotCompleted;

        public event System.EventHandler<ListReportHistoryCompletedEventArgs> ListReportHistoryCompleted;

        public event System.EventHandler<CreateReportHistorySnapshotCompletedEventArgs> CreateReportHistorySnapshotCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteReportHistorySnapshotCompleted;

        public event System.EventHandler<GetReportHistoryOptionsCompletedEventArgs> GetReportHistoryOptionsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetReportHistoryOptionsCompleted;

        public event System.EventHandler<GetReportHistoryLimitCompletedEventArgs> GetReportHistoryLimitCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetReportHistoryLimitCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateLinkedReportCompleted;

        public event System.EventHandler<GetReportLinkCompletedEventArgs> GetReportLinkCompleted;

        public event System.EventHandler<ListSecureMethodsCompletedEventArgs> ListSecureMethodsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LogonUserCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LogoffCompleted;

        public event System.EventHandler<PrepareQueryCompletedEventArgs> PrepareQueryCompleted;

        /// <summary>
        /// This explicit contract method forwards to the channel built by CreateChannel. The
        /// private overload of the same name reaches it by casting this to the contract interface.
        /// </summary>
        System.IAsyncResult ReportingService2005Soap.BeginListChildren(ListChildrenRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListChildren(request, callback, asyncState);
        }

        /// <summary>
        /// Packs the loose arguments into the request wrapper. The cast to ReportingService2005Soap
        /// is what selects the explicit implementation instead of this overload.
        /// </summary>
        private System.IAsyncResult BeginListChildren(string Item, bool Recursive, System.AsyncCallback callback, object asyncState) {
            ListChildrenRequest inValue = new ListChildrenRequest();
            inValue.Item = Item;
            inValue.Recursive = Recursive;
            return ((ReportingService2005Soap)(this)).BeginListChildren(inValue, callback, asyncState);
        }

        /// <summary>
        /// This explicit End method returns the whole response wrapper; the private EndListChildren
        /// below picks the one field the event exposes.
        /// </summary>
        ListChildrenResponse ReportingService2005Soap.EndListChildren(System.IAsyncResult result) {
            return base.Channel.EndListChildren(result);
        }

        /// <summary>
        /// A failed call throws out of the End call here. InvokeAsync catches that exception and
        /// delivers it as the event's Error, and Results is then left unset.
        /// </summary>
        private CatalogItem[] EndListChildren(System.IAsyncResult result) {
            ListChildrenResponse retVal = ((ReportingService2005Soap)(this)).EndListChildren(result);
            return retVal.CatalogItems;
        }

        private System.IAsyncResult OnBeginListChildren(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            // The unboxing cast needs a boxed bool at index 1, which holds only while
            // ListChildrenAsync builds the array from its typed parameters in this order.
            bool Recursive = ((bool)(inValues[1]));
            return this.BeginListChildren(Item, Recursive, callback, asyncState);
        }

        /// <summary>
        /// Wraps the CatalogItem array as a one-element Results array, which
        /// ListChildrenCompletedEventArgs receives at index 0.
        /// </summary>
        private object[] OnEndListChildren(System.IAsyncResult result) {
            CatalogItem[] retVal = this.EndListChildren(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// This runs as the SendOrPostCallback that InvokeAsync posts, so it runs on the
        /// synchronization context that was current when ListChildrenAsync was called. state is the
        /// InvokeAsyncCompletedEventArgs that InvokeAsync built.
        /// </summary>
        private void OnListChildrenCompleted(object state) {
            if ((this.ListChildrenCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListChildrenCompleted(this, new ListChildrenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// This overload passes a null userState, so a handler cannot tell concurrent ListChildren
        /// calls apart. Use the overload that takes userState for that.
        /// </summary>
        public void ListChildrenAsync(string Item, bool Recursive) {
            this.ListChildrenAsync(Item, Recursive, null);
        }

        /// <summary>
        /// Returns at once, and the CatalogItem array arrives through ListChildrenCompleted. Item
        /// and Recursive travel as an object[] in the order OnBeginListChildren unpacks them.
        /// </summary>
        public void ListChildrenAsync(string Item, bool Recursive, object userState) {
            if ((this.onBeginListChildrenDelegate == null)) {
                this.onBeginListChildrenDelegate = new BeginOperationDelegate(this.OnBeginListChildren);
            }
            if ((this.onEndListChildrenDelegate == null)) {
                this.onEndListChildrenDelegate = new EndOperationDelegate(this.OnEndListChildren);
            }
            if ((this.onListChildrenCompletedDelegate == null)) {
                this.onListChildrenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListChildrenCompleted);
            }
            // userState is handed back unchanged as e.UserState, which is how a handler matches a
            // completion to the call that started it.
            base.InvokeAsync(this.onBeginListChildrenDelegate, new object[] {
                        Item,
                        Recursive}, this.onEndListChildrenDelegate, this.onListChildrenCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginListDependentItems(ListDependentItemsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListDependentItems(request, callback, asyncState);
        }

        private System.IAsyncResult BeginListDependentItems(string Item, System.AsyncCallback callback, object asyncState) {
            ListDependentItemsRequest inValue = new ListDependentItemsRequest();
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginListDependentItems(inValue, callback, asyncState);
        }

        ListDependentItemsResponse ReportingService2005Soap.EndListDependentItems(System.IAsyncResult result) {
            return base.Channel.EndListDependentItems(result);
        }

        /// <summary>
        /// Returns only the CatalogItems field of the response.
        /// </summary>
        private CatalogItem[] EndListDependentItems(System.IAsyncResult result) {
            ListDependentItemsResponse retVal = ((ReportingService2005Soap)(this)).EndListDependentItems(result);
            return retVal.CatalogItems;
        }

        private System.IAsyncResult OnBeginListDependentItems(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return this.BeginListDependentItems(Item, callback, asyncState);
        }

        private object[] OnEndListDependentItems(System.IAsyncResult result) {
            CatalogItem[] retVal = this.EndListDependentItems(result);
            return new object[] {
                    retVal};
        }

        private void OnListDependentItemsCompleted(object state) {
            if ((this.ListDependentItemsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListDependentItemsCompleted(this, new ListDependentItemsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ListDependentItemsAsync(string Item) {
            this.ListDependentItemsAsync(Item, null);
        }

        /// <summary>
        /// Reports through ListDependentItemsCompleted with a CatalogItem array at Results index 0.
        /// </summary>
        public void ListDependentItemsAsync(string Item, object userState) {
            if ((this.onBeginListDependentItemsDelegate == null)) {
                this.onBeginListDependentItemsDelegate = new BeginOperationDelegate(this.OnBeginListDependentItems);
            }
            if ((this.onEndListDependentItemsDelegate == null)) {
                this.onEndListDependentItemsDelegate = new EndOperationDelegate(this.OnEndListDependentItems);
            }
            if ((this.onListDependentItemsCompletedDelegate == null)) {
                this.onListDependentItemsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListDependentItemsCompleted);
            }
            base.InvokeAsync(this.onBeginListDependentItemsDelegate, new object[] {
                        Item}, this.onEndListDependentItemsDelegate, this.onListDependentItemsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetItemType(GetItemTypeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetItemType(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetItemType(string Item, System.AsyncCallback callback, object asyncState) {
            GetItemTypeRequest inValue = new GetItemTypeRequest();
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginGetItemType(inValue, callback, asyncState);
        }

        GetItemTypeResponse ReportingService2005Soap.EndGetItemType(System.IAsyncResult result) {
            return base.Channel.EndGetItemType(result);
        }

        /// <summary>
        /// Returns the Type field of the response, an ItemTypeEnum.
        /// </summary>
        private ItemTypeEnum EndGetItemType(System.IAsyncResult result) {
            GetItemTypeResponse retVal = ((ReportingService2005Soap)(this)).EndGetItemType(result);
            return retVal.Type;
        }

        private System.IAsyncResult OnBeginGetItemType(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return this.BeginGetItemType(Item, callback, asyncState);
        }

        /// <summary>
        /// The enum result is boxed into Results index 0.
        /// </summary>
        private object[] OnEndGetItemType(System.IAsyncResult result) {
            ItemTypeEnum retVal = this.EndGetItemType(result);
            return new object[] {
                    retVal};
        }

        private void OnGetItemTypeCompleted(object state) {
            if ((this.GetItemTypeCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetItemTypeCompleted(this, new GetItemTypeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetItemTypeAsync(string Item) {
            this.GetItemTypeAsync(Item, null);
        }

        /// <summary>
        /// Reports through GetItemTypeCompleted with an ItemTypeEnum at Results index 0.
        /// </summary>
        public void GetItemTypeAsync(string Item, object userState) {
            if ((this.onBeginGetItemTypeDelegate == null)) {
                this.onBeginGetItemTypeDelegate = new BeginOperationDelegate(this.OnBeginGetItemType);
            }
            if ((this.onEndGetItemTypeDelegate == null)) {
                this.onEndGetItemTypeDelegate = new EndOperationDelegate(this.OnEndGetItemType);
            }
            if ((this.onGetItemTypeCompletedDelegate == null)) {
                this.onGetItemTypeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetItemTypeCompleted);
            }
            base.InvokeAsync(this.onBeginGetItemTypeDelegate, new object[] {
                        Item}, this.onEndGetItemTypeDelegate, this.onGetItemTypeCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginCreateFolder(CreateFolderRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateFolder(request, callback, asyncState);
        }

        private System.IAsyncResult BeginCreateFolder(string Folder, string Parent, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            CreateFolderRequest inValue = new CreateFolderRequest();
            inValue.Folder = Folder;
            inValue.Parent = Parent;
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginCreateFolder(inValue, callback, asyncState);
        }

        CreateFolderResponse ReportingService2005Soap.EndCreateFolder(System.IAsyncResult result) {
            return base.Channel.EndCreateFolder(result);
        }

        /// <summary>
        /// CreateFolder returns no value, so the response is read only to complete the call and
        /// surface any fault.
        /// </summary>
        private void EndCreateFolder(System.IAsyncResult result) {
            CreateFolderResponse retVal = ((ReportingService2005Soap)(this)).EndCreateFolder(result);
        }

        /// <summary>
        /// Index map: 0 Folder, 1 Parent, 2 Properties, matching the array built in
        /// CreateFolderAsync.
        /// </summary>
        private System.IAsyncResult OnBeginCreateFolder(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Folder = ((string)(inValues[0]));
            string Parent = ((string)(inValues[1]));
            Property[] Properties = ((Property[])(inValues[2]));
            return this.BeginCreateFolder(Folder, Parent, Properties, callback, asyncState);
        }

        private object[] OnEndCreateFolder(System.IAsyncResult result) {
            this.EndCreateFolder(result);
            // Returns null because CreateFolderCompleted uses plain AsyncCompletedEventArgs and
            // never reads Results. Every void operation below does the same.
            return null;
        }

        /// <summary>
        /// e.Results is null for this operation and is not passed on; only Error, Cancelled and
        /// UserState reach the handler.
        /// </summary>
        private void OnCreateFolderCompleted(object state) {
            if ((this.CreateFolderCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateFolderCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CreateFolderAsync(string Folder, string Parent, Property[] Properties) {
            this.CreateFolderAsync(Folder, Parent, Properties, null);
        }

        /// <summary>
        /// Success or failure is reported only through CreateFolderCompleted's Error; there is no
        /// result value.
        /// </summary>
        public void CreateFolderAsync(string Folder, string Parent, Property[] Properties, object userState) {
            if ((this.onBeginCreateFolderDelegate == null)) {
                this.onBeginCreateFolderDelegate = new BeginOperationDelegate(this.OnBeginCreateFolder);
            }
            if ((this.onEndCreateFolderDelegate == null)) {
                this.onEndCreateFolderDelegate = new EndOperationDelegate(this.OnEndCreateFolder);
            }
            if ((this.onCreateFolderCompletedDelegate == null)) {
                this.onCreateFolderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateFolderCompleted);
            }
            base.InvokeAsync(this.onBeginCreateFolderDelegate, new object[] {
                        Folder,
                        Parent,
                        Properties}, this.onEndCreateFolderDelegate, this.onCreateFolderCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginCreateReport(CreateReportRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateReport(request, callback, asyncState);
        }

        private System.IAsyncResult BeginCreateReport(string Report, string Parent, bool Overwrite, byte[] Definition, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            CreateReportRequest inValue = new CreateReportRequest();
            inValue.Report = Report;
            inValue.Parent = Parent;
            inValue.Overwrite = Overwrite;
            inValue.Definition = Definition;
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginCreateReport(inValue, callback, asyncState);
        }

        CreateReportResponse ReportingService2005Soap.EndCreateReport(System.IAsyncResult result) {
            return base.Channel.EndCreateReport(result);
        }

        /// <summary>
        /// Returns only the Warnings field of the response.
        /// </summary>
        private Warning[] EndCreateReport(System.IAsyncResult result) {
            CreateReportResponse retVal = ((ReportingService2005Soap)(this)).EndCreateReport(result);
            return retVal.Warnings;
        }

        /// <summary>
        /// Index map: 0 Report, 1 Parent, 2 Overwrite as a boxed bool, 3 Definition, 4 Properties.
        /// This must match the array built in CreateReportAsync.
        /// </summary>
        private System.IAsyncResult OnBeginCreateReport(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string Parent = ((string)(inValues[1]));
            bool Overwrite = ((bool)(inValues[2]));
            byte[] Definition = ((byte[])(inValues[3]));
            Property[] Properties = ((Property[])(inValues[4]));
            return this.BeginCreateReport(Report, Parent, Overwrite, Definition, Properties, callback, asyncState);
        }

        private object[] OnEndCreateReport(System.IAsyncResult result) {
            Warning[] retVal = this.EndCreateReport(result);
            return new object[] {
                    retVal};
        }

        private void OnCreateReportCompleted(object state) {
            if ((this.CreateReportCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateReportCompleted(this, new CreateReportCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CreateReportAsync(string Report, string Parent, bool Overwrite, byte[] Definition, Property[] Properties) {
            this.CreateReportAsync(Report, Parent, Overwrite, Definition, Properties, null);
        }

        /// <summary>
        /// Reports through CreateReportCompleted with the Warning array at Results index 0. The
        /// five arguments are packed in the order OnBeginCreateReport reads them.
        /// </summary>
        public void CreateReportAsync(string Report, string Parent, bool Overwrite, byte[] Definition, Property[] Properties, object userState) {
            if ((this.onBeginCreateReportDelegate == null)) {
                this.onBeginCreateReportDelegate = new BeginOperationDelegate(this.OnBeginCreateReport);
            }
            if ((this.onEndCreateReportDelegate == null)) {
                this.onEndCreateReportDelegate = new EndOperationDelegate(this.OnEndCreateReport);
            }
            if ((this.onCreateReportCompletedDelegate == null)) {
                this.onCreateReportCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateReportCompleted);
            }
            base.InvokeAsync(this.onBeginCreateReportDelegate, new object[] {
                        Report,
                        Parent,
                        Overwrite,
                        Definition,
                        Properties}, this.onEndCreateReportDelegate, this.onCreateReportCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetReportDefinition(SetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetReportDefinition(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetReportDefinition(string Report, byte[] Definition, System.AsyncCallback callback, object asyncState) {
            SetReportDefinitionRequest inValue = new SetReportDefinitionRequest();
            inValue.Report = Report;
            inValue.Definition = Definition;
            return ((ReportingService2005Soap)(this)).BeginSetReportDefinition(inValue, callback, asyncState);
        }

        SetReportDefinitionResponse ReportingService2005Soap.EndSetReportDefinition(System.IAsyncResult result) {
            return base.Channel.EndSetReportDefinition(result);
        }

        /// <summary>
        /// Returns only the Warnings field of the response.
        /// </summary>
        private Warning[] EndSetReportDefinition(System.IAsyncResult result) {
            SetReportDefinitionResponse retVal = ((ReportingService2005Soap)(this)).EndSetReportDefinition(result);
            return retVal.Warnings;
        }

        /// <summary>
        /// Index map: 0 Report, 1 Definition.
        /// </summary>
        private System.IAsyncResult OnBeginSetReportDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            byte[] Definition = ((byte[])(inValues[1]));
            return this.BeginSetReportDefinition(Report, Definition, callback, asyncState);
        }

        private object[] OnEndSetReportDefinition(System.IAsyncResult result) {
            Warning[] retVal = this.EndSetReportDefinition(result);
            return new object[] {
                    retVal};
        }

        private void OnSetReportDefinitionCompleted(object state) {
            if ((this.SetReportDefinitionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetReportDefinitionCompleted(this, new SetReportDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetReportDefinitionAsync(string Report, byte[] Definition) {
            this.SetReportDefinitionAsync(Report, Definition, null);
        }

        /// <summary>
        /// Reports through SetReportDefinitionCompleted with the Warning array at Results index 0.
        /// </summary>
        public void SetReportDefinitionAsync(string Report, byte[] Definition, object userState) {
            if ((this.onBeginSetReportDefinitionDelegate == null)) {
                this.onBeginSetReportDefinitionDelegate = new BeginOperationDelegate(this.OnBeginSetReportDefinition);
            }
            if ((this.onEndSetReportDefinitionDelegate == null)) {
                this.onEndSetReportDefinitionDelegate = new EndOperationDelegate(this.OnEndSetReportDefinition);
            }
            if ((this.onSetReportDefinitionCompletedDelegate == null)) {
                this.onSetReportDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetReportDefinitionCompleted);
            }
            base.InvokeAsync(this.onBeginSetReportDefinitionDelegate, new object[] {
                        Report,
                        Definition}, this.onEndSetReportDefinitionDelegate, this.onSetReportDefinitionCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetReportDefinition(GetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportDefinition(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetReportDefinition(string Report, System.AsyncCallback callback, object asyncState) {
            GetReportDefinitionRequest inValue = new GetReportDefinitionRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginGetReportDefinition(inValue, callback, asyncState);
        }

        GetReportDefinitionResponse ReportingService2005Soap.EndGetReportDefinition(System.IAsyncResult result) {
            return base.Channel.EndGetReportDefinition(result);
        }

        /// <summary>
        /// Returns the Definition bytes from the response.
        /// </summary>
        private byte[] EndGetReportDefinition(System.IAsyncResult result) {
            GetReportDefinitionResponse retVal = ((ReportingService2005Soap)(this)).EndGetReportDefinition(result);
            return retVal.Definition;
        }

        private System.IAsyncResult OnBeginGetReportDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginGetReportDefinition(Report, callback, asyncState);
        }

        private object[] OnEndGetReportDefinition(System.IAsyncResult result) {
            byte[] retVal = this.EndGetReportDefinition(result);
            return new object[] {
                    retVal};
        }

        private void OnGetReportDefinitionCompleted(object state) {
            if ((this.GetReportDefinitionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportDefinitionCompleted(this, new GetReportDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetReportDefinitionAsync(string Report) {
            this.GetReportDefinitionAsync(Report, null);
        }

        /// <summary>
        /// Reports through GetReportDefinitionCompleted with the byte array at Results index 0.
        /// </summary>
        public void GetReportDefinitionAsync(string Report, object userState) {
            if ((this.onBeginGetReportDefinitionDelegate == null)) {
                this.onBeginGetReportDefinitionDelegate = new BeginOperationDelegate(this.OnBeginGetReportDefinition);
            }
            if ((this.onEndGetReportDefinitionDelegate == null)) {
                this.onEndGetReportDefinitionDelegate = new EndOperationDelegate(this.OnEndGetReportDefinition);
            }
            if ((this.onGetReportDefinitionCompletedDelegate == null)) {
                this.onGetReportDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportDefinitionCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportDefinitionDelegate, new object[] {
                        Report}, this.onEndGetReportDefinitionDelegate, this.onGetReportDefinitionCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginDeleteItem(DeleteItemRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteItem(request, callback, asyncState);
        }

        private System.IAsyncResult BeginDeleteItem(string Item, System.AsyncCallback callback, object asyncState) {
            DeleteItemRequest inValue = new DeleteItemRequest();
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginDeleteItem(inValue, callback, asyncState);
        }

        DeleteItemResponse ReportingService2005Soap.EndDeleteItem(System.IAsyncResult result) {
            return base.Channel.EndDeleteItem(result);
        }

        private void EndDeleteItem(System.IAsyncResult result) {
            DeleteItemResponse retVal = ((ReportingService2005Soap)(this)).EndDeleteItem(result);
        }

        private System.IAsyncResult OnBeginDeleteItem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return this.BeginDeleteItem(Item, callback, asyncState);
        }

        private object[] OnEndDeleteItem(System.IAsyncResult result) {
            this.EndDeleteItem(result);
            return null;
        }

        private void OnDeleteItemCompleted(object state) {
            if ((this.DeleteItemCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteItemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void DeleteItemAsync(string Item) {
            this.DeleteItemAsync(Item, null);
        }

        /// <summary>
        /// Reports only through DeleteItemCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void DeleteItemAsync(string Item, object userState) {
            if ((this.onBeginDeleteItemDelegate == null)) {
                this.onBeginDeleteItemDelegate = new BeginOperationDelegate(this.OnBeginDeleteItem);
            }
            if ((this.onEndDeleteItemDelegate == null)) {
                this.onEndDeleteItemDelegate = new EndOperationDelegate(this.OnEndDeleteItem);
            }
            if ((this.onDeleteItemCompletedDelegate == null)) {
                this.onDeleteItemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteItemCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteItemDelegate, new object[] {
                        Item}, this.onEndDeleteItemDelegate, this.onDeleteItemCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginMoveItem(MoveItemRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMoveItem(request, callback, asyncState);
        }

        private System.IAsyncResult BeginMoveItem(string Item, string Target, System.AsyncCallback callback, object asyncState) {
            MoveItemRequest inValue = new MoveItemRequest();
            inValue.Item = Item;
            inValue.Target = Target;
            return ((ReportingService2005Soap)(this)).BeginMoveItem(inValue, callback, asyncState);
        }

        MoveItemResponse ReportingService2005Soap.EndMoveItem(System.IAsyncResult result) {
            return base.Channel.EndMoveItem(result);
        }

        private void EndMoveItem(System.IAsyncResult result) {
            MoveItemResponse retVal = ((ReportingService2005Soap)(this)).EndMoveItem(result);
        }

        /// <summary>
        /// Index map: 0 Item, 1 Target.
        /// </summary>
        private System.IAsyncResult OnBeginMoveItem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            string Target = ((string)(inValues[1]));
            return this.BeginMoveItem(Item, Target, callback, asyncState);
        }

        private object[] OnEndMoveItem(System.IAsyncResult result) {
            this.EndMoveItem(result);
            return null;
        }

        private void OnMoveItemCompleted(object state) {
            if ((this.MoveItemCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.MoveItemCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void MoveItemAsync(string Item, string Target) {
            this.MoveItemAsync(Item, Target, null);
        }

        /// <summary>
        /// Reports only through MoveItemCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void MoveItemAsync(string Item, string Target, object userState) {
            if ((this.onBeginMoveItemDelegate == null)) {
                this.onBeginMoveItemDelegate = new BeginOperationDelegate(this.OnBeginMoveItem);
            }
            if ((this.onEndMoveItemDelegate == null)) {
                this.onEndMoveItemDelegate = new EndOperationDelegate(this.OnEndMoveItem);
            }
            if ((this.onMoveItemCompletedDelegate == null)) {
                this.onMoveItemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMoveItemCompleted);
            }
            base.InvokeAsync(this.onBeginMoveItemDelegate, new object[] {
                        Item,
                        Target}, this.onEndMoveItemDelegate, this.onMoveItemCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetProperties(GetPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProperties(request, callback, asyncState);
        }

        /// <summary>
        /// Properties goes into the request as is; the response returns its own array in Values.
        /// </summary>
        private System.IAsyncResult BeginGetProperties(string Item, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            GetPropertiesRequest inValue = new GetPropertiesRequest();
            inValue.Item = Item;
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginGetProperties(inValue, callback, asyncState);
        }

        GetPropertiesResponse ReportingService2005Soap.EndGetProperties(System.IAsyncResult result) {
            return base.Channel.EndGetProperties(result);
        }

        /// <summary>
        /// Returns the Values field, not the Properties array that was sent.
        /// </summary>
        private Property[] EndGetProperties(System.IAsyncResult result) {
            GetPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndGetProperties(result);
            return retVal.Values;
        }

        private System.IAsyncResult OnBeginGetProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            Property[] Properties = ((Property[])(inValues[1]));
            return this.BeginGetProperties(Item, Properties, callback, asyncState);
        }

        private object[] OnEndGetProperties(System.IAsyncResult result) {
            Property[] retVal = this.EndGetProperties(result);
            return new object[] {
                    retVal};
        }

        private void OnGetPropertiesCompleted(object state) {
            if ((this.GetPropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetPropertiesCompleted(this, new GetPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetPropertiesAsync(string Item, Property[] Properties) {
            this.GetPropertiesAsync(Item, Properties, null);
        }

        /// <summary>
        /// Reports through GetPropertiesCompleted with the returned Property array at Results index
        /// 0.
        /// </summary>
        public void GetPropertiesAsync(string Item, Property[] Properties, object userState) {
            if ((this.onBeginGetPropertiesDelegate == null)) {
                this.onBeginGetPropertiesDelegate = new BeginOperationDelegate(this.OnBeginGetProperties);
            }
            if ((this.onEndGetPropertiesDelegate == null)) {
                this.onEndGetPropertiesDelegate = new EndOperationDelegate(this.OnEndGetProperties);
            }
            if ((this.onGetPropertiesCompletedDelegate == null)) {
                this.onGetPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetPropertiesDelegate, new object[] {
                        Item,
                        Properties}, this.onEndGetPropertiesDelegate, this.onGetPropertiesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetProperties(SetPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetProperties(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetProperties(string Item, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            SetPropertiesRequest inValue = new SetPropertiesRequest();
            inValue.Item = Item;
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginSetProperties(inValue, callback, asyncState);
        }

        SetPropertiesResponse ReportingService2005Soap.EndSetProperties(System.IAsyncResult result) {
            return base.Channel.EndSetProperties(result);
        }

        private void EndSetProperties(System.IAsyncResult result) {
            SetPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndSetProperties(result);
        }

        /// <summary>
        /// Index map: 0 Item, 1 Properties.
        /// </summary>
        private System.IAsyncResult OnBeginSetProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            Property[] Properties = ((Property[])(inValues[1]));
            return this.BeginSetProperties(Item, Properties, callback, asyncState);
        }

        private object[] OnEndSetProperties(System.IAsyncResult result) {
            this.EndSetProperties(result);
            return null;
        }

        private void OnSetPropertiesCompleted(object state) {
            if ((this.SetPropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetPropertiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetPropertiesAsync(string Item, Property[] Properties) {
            this.SetPropertiesAsync(Item, Properties, null);
        }

        /// <summary>
        /// Reports only through SetPropertiesCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void SetPropertiesAsync(string Item, Property[] Properties, object userState) {
            if ((this.onBeginSetPropertiesDelegate == null)) {
                this.onBeginSetPropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetProperties);
            }
            if ((this.onEndSetPropertiesDelegate == null)) {
                this.onEndSetPropertiesDelegate = new EndOperationDelegate(this.OnEndSetProperties);
            }
            if ((this.onSetPropertiesCompletedDelegate == null)) {
                this.onSetPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginSetPropertiesDelegate, new object[] {
                        Item,
                        Properties}, this.onEndSetPropertiesDelegate, this.onSetPropertiesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetReportParameters(GetReportParametersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportParameters(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetReportParameters(string Report, string HistoryID, bool ForRendering, ParameterValue[] Values, DataSourceCredentials[] Credentials, System.AsyncCallback callback, object asyncState) {
            GetReportParametersRequest inValue = new GetReportParametersRequest();
            inValue.Report = Report;
            inValue.HistoryID = HistoryID;
            inValue.ForRendering = ForRendering;
            inValue.Values = Values;
            inValue.Credentials = Credentials;
            return ((ReportingService2005Soap)(this)).BeginGetReportParameters(inValue, callback, asyncState);
        }

        GetReportParametersResponse ReportingService2005Soap.EndGetReportParameters(System.IAsyncResult result) {
            return base.Channel.EndGetReportParameters(result);
        }

        /// <summary>
        /// Returns only the Parameters field of the response.
        /// </summary>
        private ReportParameter[] EndGetReportParameters(System.IAsyncResult result) {
            GetReportParametersResponse retVal = ((ReportingService2005Soap)(this)).EndGetReportParameters(result);
            return retVal.Parameters;
        }

        /// <summary>
        /// Index map: 0 Report, 1 HistoryID, 2 ForRendering as a boxed bool, 3 Values, 4
        /// Credentials.
        /// </summary>
        private System.IAsyncResult OnBeginGetReportParameters(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string HistoryID = ((string)(inValues[1]));
            bool ForRendering = ((bool)(inValues[2]));
            ParameterValue[] Values = ((ParameterValue[])(inValues[3]));
            DataSourceCredentials[] Credentials = ((DataSourceCredentials[])(inValues[4]));
            return this.BeginGetReportParameters(Report, HistoryID, ForRendering, Values, Credentials, callback, asyncState);
        }

        private object[] OnEndGetReportParameters(System.IAsyncResult result) {
            ReportParameter[] retVal = this.EndGetReportParameters(result);
            return new object[] {
                    retVal};
        }

        private void OnGetReportParametersCompleted(object state) {
            if ((this.GetReportParametersCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportParametersCompleted(this, new GetReportParametersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetReportParametersAsync(string Report, string HistoryID, bool ForRendering, ParameterValue[] Values, DataSourceCredentials[] Credentials) {
            this.GetReportParametersAsync(Report, HistoryID, ForRendering, Values, Credentials, null);
        }

        /// <summary>
        /// Reports through GetReportParametersCompleted with the ReportParameter array at Results
        /// index 0. The five arguments are packed in the order OnBeginGetReportParameters reads
        /// them.
        /// </summary>
        public void GetReportParametersAsync(string Report, string HistoryID, bool ForRendering, ParameterValue[] Values, DataSourceCredentials[] Credentials, object userState) {
            if ((this.onBeginGetReportParametersDelegate == null)) {
                this.onBeginGetReportParametersDelegate = new BeginOperationDelegate(this.OnBeginGetReportParameters);
            }
            if ((this.onEndGetReportParametersDelegate == null)) {
                this.onEndGetReportParametersDelegate = new EndOperationDelegate(this.OnEndGetReportParameters);
            }
            if ((this.onGetReportParametersCompletedDelegate == null)) {
                this.onGetReportParametersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportParametersCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportParametersDelegate, new object[] {
                        Report,
                        HistoryID,
                        ForRendering,
                        Values,
                        Credentials}, this.onEndGetReportParametersDelegate, this.onGetReportParametersCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginCreateResource(CreateResourceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateResource(request, callback, asyncState);
        }

        private System.IAsyncResult BeginCreateResource(string Resource, string Parent, bool Overwrite, byte[] Contents, string MimeType, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            CreateResourceRequest inValue = new CreateResourceRequest();
            inValue.Resource = Resource;
            inValue.Parent = Parent;
            inValue.Overwrite = Overwrite;
            inValue.Contents = Contents;
            inValue.MimeType = MimeType;
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginCreateResource(inValue, callback, asyncState);
        }

        CreateResourceResponse ReportingService2005Soap.EndCreateResource(System.IAsyncResult result) {
            return base.Channel.EndCreateResource(result);
        }

        private void EndCreateResource(System.IAsyncResult result) {
            CreateResourceResponse retVal = ((ReportingService2005Soap)(this)).EndCreateResource(result);
        }

        /// <summary>
        /// Index map: 0 Resource, 1 Parent, 2 Overwrite as a boxed bool, 3 Contents, 4 MimeType, 5
        /// Properties.
        /// </summary>
        private System.IAsyncResult OnBeginCreateResource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Resource = ((string)(inValues[0]));
            string Parent = ((string)(inValues[1]));
            bool Overwrite = ((bool)(inValues[2]));
            byte[] Contents = ((byte[])(inValues[3]));
            string MimeType = ((string)(inValues[4]));
            Property[] Properties = ((Property[])(inValues[5]));
            return this.BeginCreateResource(Resource, Parent, Overwrite, Contents, MimeType, Properties, callback, asyncState);
        }

        private object[] OnEndCreateResource(System.IAsyncResult result) {
            this.EndCreateResource(result);
            return null;
        }

        private void OnCreateResourceCompleted(object state) {
            if ((this.CreateResourceCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateResourceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CreateResourceAsync(string Resource, string Parent, bool Overwrite, byte[] Contents, string MimeType, Property[] Properties) {
            this.CreateResourceAsync(Resource, Parent, Overwrite, Contents, MimeType, Properties, null);
        }

        /// <summary>
        /// Reports only through CreateResourceCompleted's Error, Cancelled and UserState. The six
        /// arguments are packed in the order OnBeginCreateResource reads them.
        /// </summary>
        public void CreateResourceAsync(string Resource, string Parent, bool Overwrite, byte[] Contents, string MimeType, Property[] Properties, object userState) {
            if ((this.onBeginCreateResourceDelegate == null)) {
                this.onBeginCreateResourceDelegate = new BeginOperationDelegate(this.OnBeginCreateResource);
            }
            if ((this.onEndCreateResourceDelegate == null)) {
                this.onEndCreateResourceDelegate = new EndOperationDelegate(this.OnEndCreateResource);
            }
            if ((this.onCreateResourceCompletedDelegate == null)) {
                this.onCreateResourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateResourceCompleted);
            }
            base.InvokeAsync(this.onBeginCreateResourceDelegate, new object[] {
                        Resource,
                        Parent,
                        Overwrite,
                        Contents,
                        MimeType,
                        Properties}, this.onEndCreateResourceDelegate, this.onCreateResourceCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetResourceContents(SetResourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetResourceContents(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetResourceContents(string Resource, byte[] Contents, string MimeType, System.AsyncCallback callback, object asyncState) {
            SetResourceContentsRequest inValue = new SetResourceContentsRequest();
            inValue.Resource = Resource;
            inValue.Contents = Contents;
            inValue.MimeType = MimeType;
            return ((ReportingService2005Soap)(this)).BeginSetResourceContents(inValue, callback, asyncState);
        }

        SetResourceContentsResponse ReportingService2005Soap.EndSetResourceContents(System.IAsyncResult result) {
            return base.Channel.EndSetResourceContents(result);
        }

        private void EndSetResourceContents(System.IAsyncResult result) {
            SetResourceContentsResponse retVal = ((ReportingService2005Soap)(this)).EndSetResourceContents(result);
        }

        /// <summary>
        /// Index map: 0 Resource, 1 Contents, 2 MimeType.
        /// </summary>
        private System.IAsyncResult OnBeginSetResourceContents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Resource = ((string)(inValues[0]));
            byte[] Contents = ((byte[])(inValues[1]));
            string MimeType = ((string)(inValues[2]));
            return this.BeginSetResourceContents(Resource, Contents, MimeType, callback, asyncState);
        }

        private object[] OnEndSetResourceContents(System.IAsyncResult result) {
            this.EndSetResourceContents(result);
            return null;
        }

        private void OnSetResourceContentsCompleted(object state) {
            if ((this.SetResourceContentsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetResourceContentsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetResourceContentsAsync(string Resource, byte[] Contents, string MimeType) {
            this.SetResourceContentsAsync(Resource, Contents, MimeType, null);
        }

        /// <summary>
        /// Reports only through SetResourceContentsCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void SetResourceContentsAsync(string Resource, byte[] Contents, string MimeType, object userState) {
            if ((this.onBeginSetResourceContentsDelegate == null)) {
                this.onBeginSetResourceContentsDelegate = new BeginOperationDelegate(this.OnBeginSetResourceContents);
            }
            if ((this.onEndSetResourceContentsDelegate == null)) {
                this.onEndSetResourceContentsDelegate = new EndOperationDelegate(this.OnEndSetResourceContents);
            }
            if ((this.onSetResourceContentsCompletedDelegate == null)) {
                this.onSetResourceContentsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetResourceContentsCompleted);
            }
            base.InvokeAsync(this.onBeginSetResourceContentsDelegate, new object[] {
                        Resource,
                        Contents,
                        MimeType}, this.onEndSetResourceContentsDelegate, this.onSetResourceContentsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetResourceContents(GetResourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetResourceContents(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetResourceContents(string Resource, System.AsyncCallback callback, object asyncState) {
            GetResourceContentsRequest inValue = new GetResourceContentsRequest();
            inValue.Resource = Resource;
            return ((ReportingService2005Soap)(this)).BeginGetResourceContents(inValue, callback, asyncState);
        }

        GetResourceContentsResponse ReportingService2005Soap.EndGetResourceContents(System.IAsyncResult result) {
            return base.Channel.EndGetResourceContents(result);
        }

        /// <summary>
        /// The response has two values. Contents is the return value and MimeType leaves through
        /// the out parameter.
        /// </summary>
        private byte[] EndGetResourceContents(System.IAsyncResult result, out string MimeType) {
            GetResourceContentsResponse retVal = ((ReportingService2005Soap)(this)).EndGetResourceContents(result);
            MimeType = retVal.MimeType;
            return retVal.Contents;
        }

        private System.IAsyncResult OnBeginGetResourceContents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Resource = ((string)(inValues[0]));
            return this.BeginGetResourceContents(Resource, callback, asyncState);
        }

        /// <summary>
        /// Results holds Contents at index 0 and MimeType at index 1.
        /// GetResourceContentsCompletedEventArgs is built directly from this array, so the order
        /// must stay.
        /// </summary>
        private object[] OnEndGetResourceContents(System.IAsyncResult result) {
            string MimeType = default(string);
            byte[] retVal = this.EndGetResourceContents(result, out MimeType);
            return new object[] {
                    retVal,
                    MimeType};
        }

        private void OnGetResourceContentsCompleted(object state) {
            if ((this.GetResourceContentsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetResourceContentsCompleted(this, new GetResourceContentsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetResourceContentsAsync(string Resource) {
            this.GetResourceContentsAsync(Resource, null);
        }

        /// <summary>
        /// Reports through GetResourceContentsCompleted with the two-slot Results array built in
        /// OnEndGetResourceContents.
        /// </summary>
        public void GetResourceContentsAsync(string Resource, object userState) {
            if ((this.onBeginGetResourceContentsDelegate == null)) {
                this.onBeginGetResourceContentsDelegate = new BeginOperationDelegate(this.OnBeginGetResourceContents);
            }
            if ((this.onEndGetResourceContentsDelegate == null)) {
                this.onEndGetResourceContentsDelegate = new EndOperationDelegate(this.OnEndGetResourceContents);
            }
            if ((this.onGetResourceContentsCompletedDelegate == null)) {
                this.onGetResourceContentsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetResourceContentsCompleted);
            }
            base.InvokeAsync(this.onBeginGetResourceContentsDelegate, new object[] {
                        Resource}, this.onEndGetResourceContentsDelegate, this.onGetResourceContentsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginCreateDataSource(CreateDataSourceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateDataSource(request, callback, asyncState);
        }

        private System.IAsyncResult BeginCreateDataSource(string DataSource, string Parent, bool Overwrite, DataSourceDefinition Definition, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            CreateDataSourceRequest inValue = new CreateDataSourceRequest();
            inValue.DataSource = DataSource;
            inValue.Parent = Parent;
            inValue.Overwrite = Overwrite;
            inValue.Definition = Definition;
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginCreateDataSource(inValue, callback, asyncState);
        }

        CreateDataSourceResponse ReportingService2005Soap.EndCreateDataSource(System.IAsyncResult result) {
            return base.Channel.EndCreateDataSource(result);
        }

        private void EndCreateDataSource(System.IAsyncResult result) {
            CreateDataSourceResponse retVal = ((ReportingService2005Soap)(this)).EndCreateDataSource(result);
        }

        /// <summary>
        /// Index map: 0 DataSource, 1 Parent, 2 Overwrite as a boxed bool, 3 Definition, 4
        /// Properties.
        /// </summary>
        private System.IAsyncResult OnBeginCreateDataSource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataSource = ((string)(inValues[0]));
            string Parent = ((string)(inValues[1]));
            bool Overwrite = ((bool)(inValues[2]));
            DataSourceDefinition Definition = ((DataSourceDefinition)(inValues[3]));
            Property[] Properties = ((Property[])(inValues[4]));
            return this.BeginCreateDataSource(DataSource, Parent, Overwrite, Definition, Properties, callback, asyncState);
        }

        private object[] OnEndCreateDataSource(System.IAsyncResult result) {
            this.EndCreateDataSource(result);
            return null;
        }

        private void OnCreateDataSourceCompleted(object state) {
            if ((this.CreateDataSourceCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateDataSourceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CreateDataSourceAsync(string DataSource, string Parent, bool Overwrite, DataSourceDefinition Definition, Property[] Properties) {
            this.CreateDataSourceAsync(DataSource, Parent, Overwrite, Definition, Properties, null);
        }

        /// <summary>
        /// Reports only through CreateDataSourceCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void CreateDataSourceAsync(string DataSource, string Parent, bool Overwrite, DataSourceDefinition Definition, Property[] Properties, object userState) {
            if ((this.onBeginCreateDataSourceDelegate == null)) {
                this.onBeginCreateDataSourceDelegate = new BeginOperationDelegate(this.OnBeginCreateDataSource);
            }
            if ((this.onEndCreateDataSourceDelegate == null)) {
                this.onEndCreateDataSourceDelegate = new EndOperationDelegate(this.OnEndCreateDataSource);
            }
            if ((this.onCreateDataSourceCompletedDelegate == null)) {
                this.onCreateDataSourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateDataSourceCompleted);
            }
            base.InvokeAsync(this.onBeginCreateDataSourceDelegate, new object[] {
                        DataSource,
                        Parent,
                        Overwrite,
                        Definition,
                        Properties}, this.onEndCreateDataSourceDelegate, this.onCreateDataSourceCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetDataSourceContents(GetDataSourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDataSourceContents(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetDataSourceContents(string DataSource, System.AsyncCallback callback, object asyncState) {
            GetDataSourceContentsRequest inValue = new GetDataSourceContentsRequest();
            inValue.DataSource = DataSource;
            return ((ReportingService2005Soap)(this)).BeginGetDataSourceContents(inValue, callback, asyncState);
        }

        GetDataSourceContentsResponse ReportingService2005Soap.EndGetDataSourceContents(System.IAsyncResult result) {
            return base.Channel.EndGetDataSourceContents(result);
        }

        /// <summary>
        /// Returns the response's Definition, a DataSourceDefinition.
        /// </summary>
        private DataSourceDefinition EndGetDataSourceContents(System.IAsyncResult result) {
            GetDataSourceContentsResponse retVal = ((ReportingService2005Soap)(this)).EndGetDataSourceContents(result);
            return retVal.Definition;
        }

        private System.IAsyncResult OnBeginGetDataSourceContents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataSource = ((string)(inValues[0]));
            return this.BeginGetDataSourceContents(DataSource, callback, asyncState);
        }

        private object[] OnEndGetDataSourceContents(System.IAsyncResult result) {
            DataSourceDefinition retVal = this.EndGetDataSourceContents(result);
            return new object[] {
                    retVal};
        }

        private void OnGetDataSourceContentsCompleted(object state) {
            if ((this.GetDataSourceContentsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetDataSourceContentsCompleted(this, new GetDataSourceContentsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetDataSourceContentsAsync(string DataSource) {
            this.GetDataSourceContentsAsync(DataSource, null);
        }

        /// <summary>
        /// Reports through GetDataSourceContentsCompleted with the DataSourceDefinition at Results
        /// index 0.
        /// </summary>
        public void GetDataSourceContentsAsync(string DataSource, object userState) {
            if ((this.onBeginGetDataSourceContentsDelegate == null)) {
                this.onBeginGetDataSourceContentsDelegate = new BeginOperationDelegate(this.OnBeginGetDataSourceContents);
            }
            if ((this.onEndGetDataSourceContentsDelegate == null)) {
                this.onEndGetDataSourceContentsDelegate = new EndOperationDelegate(this.OnEndGetDataSourceContents);
            }
            if ((this.onGetDataSourceContentsCompletedDelegate == null)) {
                this.onGetDataSourceContentsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDataSourceContentsCompleted);
            }
            base.InvokeAsync(this.onBeginGetDataSourceContentsDelegate, new object[] {
                        DataSource}, this.onEndGetDataSourceContentsDelegate, this.onGetDataSourceContentsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetDataSourceContents(SetDataSourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDataSourceContents(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetDataSourceContents(string DataSource, DataSourceDefinition Definition, System.AsyncCallback callback, object asyncState) {
            SetDataSourceContentsRequest inValue = new SetDataSourceContentsRequest();
            inValue.DataSource = DataSource;
            inValue.Definition = Definition;
            return ((ReportingService2005Soap)(this)).BeginSetDataSourceContents(inValue, callback, asyncState);
        }

        SetDataSourceContentsResponse ReportingService2005Soap.EndSetDataSourceContents(System.IAsyncResult result) {
            return base.Channel.EndSetDataSourceContents(result);
        }

        private void EndSetDataSourceContents(System.IAsyncResult result) {
            SetDataSourceContentsResponse retVal = ((ReportingService2005Soap)(this)).EndSetDataSourceContents(result);
        }

        /// <summary>
        /// Index map: 0 DataSource, 1 Definition.
        /// </summary>
        private System.IAsyncResult OnBeginSetDataSourceContents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataSource = ((string)(inValues[0]));
            DataSourceDefinition Definition = ((DataSourceDefinition)(inValues[1]));
            return this.BeginSetDataSourceContents(DataSource, Definition, callback, asyncState);
        }

        private object[] OnEndSetDataSourceContents(System.IAsyncResult result) {
            this.EndSetDataSourceContents(result);
            return null;
        }

        private void OnSetDataSourceContentsCompleted(object state) {
            if ((this.SetDataSourceContentsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetDataSourceContentsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetDataSourceContentsAsync(string DataSource, DataSourceDefinition Definition) {
            this.SetDataSourceContentsAsync(DataSource, Definition, null);
        }

        /// <summary>
        /// Reports only through SetDataSourceContentsCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void SetDataSourceContentsAsync(string DataSource, DataSourceDefinition Definition, object userState) {
            if ((this.onBeginSetDataSourceContentsDelegate == null)) {
                this.onBeginSetDataSourceContentsDelegate = new BeginOperationDelegate(this.OnBeginSetDataSourceContents);
            }
            if ((this.onEndSetDataSourceContentsDelegate == null)) {
                this.onEndSetDataSourceContentsDelegate = new EndOperationDelegate(this.OnEndSetDataSourceContents);
            }
            if ((this.onSetDataSourceContentsCompletedDelegate == null)) {
                this.onSetDataSourceContentsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDataSourceContentsCompleted);
            }
            base.InvokeAsync(this.onBeginSetDataSourceContentsDelegate, new object[] {
                        DataSource,
                        Definition}, this.onEndSetDataSourceContentsDelegate, this.onSetDataSourceContentsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginEnableDataSource(EnableDataSourceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnableDataSource(request, callback, asyncState);
        }

        private System.IAsyncResult BeginEnableDataSource(string DataSource, System.AsyncCallback callback, object asyncState) {
            EnableDataSourceRequest inValue = new EnableDataSourceRequest();
            inValue.DataSource = DataSource;
            return ((ReportingService2005Soap)(this)).BeginEnableDataSource(inValue, callback, asyncState);
        }

        EnableDataSourceResponse ReportingService2005Soap.EndEnableDataSource(System.IAsyncResult result) {
            return base.Channel.EndEnableDataSource(result);
        }

        private void EndEnableDataSource(System.IAsyncResult result) {
            EnableDataSourceResponse retVal = ((ReportingService2005Soap)(this)).EndEnableDataSource(result);
        }

        private System.IAsyncResult OnBeginEnableDataSource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataSource = ((string)(inValues[0]));
            return this.BeginEnableDataSource(DataSource, callback, asyncState);
        }

        private object[] OnEndEnableDataSource(System.IAsyncResult result) {
            this.EndEnableDataSource(result);
            return null;
        }

        private void OnEnableDataSourceCompleted(object state) {
            if ((this.EnableDataSourceCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.EnableDataSourceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void EnableDataSourceAsync(string DataSource) {
            this.EnableDataSourceAsync(DataSource, null);
        }

        /// <summary>
        /// Reports only through EnableDataSourceCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void EnableDataSourceAsync(string DataSource, object userState) {
            if ((this.onBeginEnableDataSourceDelegate == null)) {
                this.onBeginEnableDataSourceDelegate = new BeginOperationDelegate(this.OnBeginEnableDataSource);
            }
            if ((this.onEndEnableDataSourceDelegate == null)) {
                this.onEndEnableDataSourceDelegate = new EndOperationDelegate(this.OnEndEnableDataSource);
            }
            if ((this.onEnableDataSourceCompletedDelegate == null)) {
                this.onEnableDataSourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnableDataSourceCompleted);
            }
            base.InvokeAsync(this.onBeginEnableDataSourceDelegate, new object[] {
                        DataSource}, this.onEndEnableDataSourceDelegate, this.onEnableDataSourceCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginDisableDataSource(DisableDataSourceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDisableDataSource(request, callback, asyncState);
        }

        private System.IAsyncResult BeginDisableDataSource(string DataSource, System.AsyncCallback callback, object asyncState) {
            DisableDataSourceRequest inValue = new DisableDataSourceRequest();
            inValue.DataSource = DataSource;
            return ((ReportingService2005Soap)(this)).BeginDisableDataSource(inValue, callback, asyncState);
        }

        DisableDataSourceResponse ReportingService2005Soap.EndDisableDataSource(System.IAsyncResult result) {
            return base.Channel.EndDisableDataSource(result);
        }

        private void EndDisableDataSource(System.IAsyncResult result) {
            DisableDataSourceResponse retVal = ((ReportingService2005Soap)(this)).EndDisableDataSource(result);
        }

        private System.IAsyncResult OnBeginDisableDataSource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataSource = ((string)(inValues[0]));
            return this.BeginDisableDataSource(DataSource, callback, asyncState);
        }

        private object[] OnEndDisableDataSource(System.IAsyncResult result) {
            this.EndDisableDataSource(result);
            return null;
        }

        private void OnDisableDataSourceCompleted(object state) {
            if ((this.DisableDataSourceCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DisableDataSourceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void DisableDataSourceAsync(string DataSource) {
            this.DisableDataSourceAsync(DataSource, null);
        }

        /// <summary>
        /// Reports only through DisableDataSourceCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void DisableDataSourceAsync(string DataSource, object userState) {
            if ((this.onBeginDisableDataSourceDelegate == null)) {
                this.onBeginDisableDataSourceDelegate = new BeginOperationDelegate(this.OnBeginDisableDataSource);
            }
            if ((this.onEndDisableDataSourceDelegate == null)) {
                this.onEndDisableDataSourceDelegate = new EndOperationDelegate(this.OnEndDisableDataSource);
            }
            if ((this.onDisableDataSourceCompletedDelegate == null)) {
                this.onDisableDataSourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDisableDataSourceCompleted);
            }
            base.InvokeAsync(this.onBeginDisableDataSourceDelegate, new object[] {
                        DataSource}, this.onEndDisableDataSourceDelegate, this.onDisableDataSourceCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetItemDataSources(GetItemDataSourcesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetItemDataSources(request, callback, asyncState);
        }

        /// <summary>
        /// The method is GetItemDataSources only on the client side; the channel sends it as the
        /// GetReportDataSources operation. The path goes in the request's Report field, so the
        /// parameter is named Report and not Item.
        /// </summary>
        private System.IAsyncResult BeginGetItemDataSources(string Report, System.AsyncCallback callback, object asyncState) {
            GetItemDataSourcesRequest inValue = new GetItemDataSourcesRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginGetItemDataSources(inValue, callback, asyncState);
        }

        GetItemDataSourcesResponse ReportingService2005Soap.EndGetItemDataSources(System.IAsyncResult result) {
            return base.Channel.EndGetItemDataSources(result);
        }

        /// <summary>
        /// Returns the DataSources field of the response.
        /// </summary>
        private DataSource[] EndGetItemDataSources(System.IAsyncResult result) {
            GetItemDataSourcesResponse retVal = ((ReportingService2005Soap)(this)).EndGetItemDataSources(result);
            return retVal.DataSources;
        }

        private System.IAsyncResult OnBeginGetItemDataSources(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginGetItemDataSources(Report, callback, asyncState);
        }

        private object[] OnEndGetItemDataSources(System.IAsyncResult result) {
            DataSource[] retVal = this.EndGetItemDataSources(result);
            return new object[] {
                    retVal};
        }

        private void OnGetItemDataSourcesCompleted(object state) {
            if ((this.GetItemDataSourcesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetItemDataSourcesCompleted(this, new GetItemDataSourcesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetItemDataSourcesAsync(string Report) {
            this.GetItemDataSourcesAsync(Report, null);
        }

        /// <summary>
        /// Reports through GetItemDataSourcesCompleted with the DataSource array at Results index
        /// 0, although the channel calls the operation GetReportDataSources.
        /// </summary>
        public void GetItemDataSourcesAsync(string Report, object userState) {
            if ((this.onBeginGetItemDataSourcesDelegate == null)) {
                this.onBeginGetItemDataSourcesDelegate = new BeginOperationDelegate(this.OnBeginGetItemDataSources);
            }
            if ((this.onEndGetItemDataSourcesDelegate == null)) {
                this.onEndGetItemDataSourcesDelegate = new EndOperationDelegate(this.OnEndGetItemDataSources);
            }
            if ((this.onGetItemDataSourcesCompletedDelegate == null)) {
                this.onGetItemDataSourcesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetItemDataSourcesCompleted);
            }
            base.InvokeAsync(this.onBeginGetItemDataSourcesDelegate, new object[] {
                        Report}, this.onEndGetItemDataSourcesDelegate, this.onGetItemDataSourcesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetReportDataSources(SetReportDataSourcesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetReportDataSources(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetReportDataSources(string Report, DataSource[] DataSources, System.AsyncCallback callback, object asyncState) {
            SetReportDataSourcesRequest inValue = new SetReportDataSourcesRequest();
            inValue.Report = Report;
            inValue.DataSources = DataSources;
            return ((ReportingService2005Soap)(this)).BeginSetReportDataSources(inValue, callback, asyncState);
        }

        SetReportDataSourcesResponse ReportingService2005Soap.EndSetReportDataSources(System.IAsyncResult result) {
            return base.Channel.EndSetReportDataSources(result);
        }

        private void EndSetReportDataSources(System.IAsyncResult result) {
            SetReportDataSourcesResponse retVal = ((ReportingService2005Soap)(this)).EndSetReportDataSources(result);
        }

        /// <summary>
        /// Index map: 0 Report, 1 DataSources.
        /// </summary>
        private System.IAsyncResult OnBeginSetReportDataSources(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            DataSource[] DataSources = ((DataSource[])(inValues[1]));
            return this.BeginSetReportDataSources(Report, DataSources, callback, asyncState);
        }

        private object[] OnEndSetReportDataSources(System.IAsyncResult result) {
            this.EndSetReportDataSources(result);
            return null;
        }

        private void OnSetReportDataSourcesCompleted(object state) {
            if ((this.SetReportDataSourcesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetReportDataSourcesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetReportDataSourcesAsync(string Report, DataSource[] DataSources) {
            this.SetReportDataSourcesAsync(Report, DataSources, null);
        }

        /// <summary>
        /// Reports only through SetReportDataSourcesCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void SetReportDataSourcesAsync(string Report, DataSource[] DataSources, object userState) {
            if ((this.onBeginSetReportDataSourcesDelegate == null)) {
                this.onBeginSetReportDataSourcesDelegate = new BeginOperationDelegate(this.OnBeginSetReportDataSources);
            }
            if ((this.onEndSetReportDataSourcesDelegate == null)) {
                this.onEndSetReportDataSourcesDelegate = new EndOperationDelegate(this.OnEndSetReportDataSources);
            }
            if ((this.onSetReportDataSourcesCompletedDelegate == null)) {
                this.onSetReportDataSourcesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetReportDataSourcesCompleted);
            }
            base.InvokeAsync(this.onBeginSetReportDataSourcesDelegate, new object[] {
                        Report,
                        DataSources}, this.onEndSetReportDataSourcesDelegate, this.onSetReportDataSourcesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetSystemPermissions(GetSystemPermissionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemPermissions(request, callback, asyncState);
        }

        /// <summary>
        /// The request wrapper has no fields. It is still sent, because the contract's Begin method
        /// takes exactly one request argument.
        /// </summary>
        private System.IAsyncResult BeginGetSystemPermissions(System.AsyncCallback callback, object asyncState) {
            GetSystemPermissionsRequest inValue = new GetSystemPermissionsRequest();
            return ((ReportingService2005Soap)(this)).BeginGetSystemPermissions(inValue, callback, asyncState);
        }

        GetSystemPermissionsResponse ReportingService2005Soap.EndGetSystemPermissions(System.IAsyncResult result) {
            return base.Channel.EndGetSystemPermissions(result);
        }

        /// <summary>
        /// Returns the Permissions field of the response.
        /// </summary>
        private string[] EndGetSystemPermissions(System.IAsyncResult result) {
            GetSystemPermissionsResponse retVal = ((ReportingService2005Soap)(this)).EndGetSystemPermissions(result);
            return retVal.Permissions;
        }

        /// <summary>
        /// inValues is null here, because GetSystemPermissionsAsync passes null to InvokeAsync. It
        /// is never read.
        /// </summary>
        private System.IAsyncResult OnBeginGetSystemPermissions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetSystemPermissions(callback, asyncState);
        }

        private object[] OnEndGetSystemPermissions(System.IAsyncResult result) {
            string[] retVal = this.EndGetSystemPermissions(result);
            return new object[] {
                    retVal};
        }

        private void OnGetSystemPermissionsCompleted(object state) {
            if ((this.GetSystemPermissionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetSystemPermissionsCompleted(this, new GetSystemPermissionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetSystemPermissionsAsync() {
            this.GetSystemPermissionsAsync(null);
        }

        /// <summary>
        /// Reports through GetSystemPermissionsCompleted with a string array at Results index 0.
        /// </summary>
        public void GetSystemPermissionsAsync(object userState) {
            if ((this.onBeginGetSystemPermissionsDelegate == null)) {
                this.onBeginGetSystemPermissionsDelegate = new BeginOperationDelegate(this.OnBeginGetSystemPermissions);
            }
            if ((this.onEndGetSystemPermissionsDelegate == null)) {
                this.onEndGetSystemPermissionsDelegate = new EndOperationDelegate(this.OnEndGetSystemPermissions);
            }
            if ((this.onGetSystemPermissionsCompletedDelegate == null)) {
                this.onGetSystemPermissionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemPermissionsCompleted);
            }
            // There are no arguments, so null is passed instead of an empty array.
            // OnBeginGetSystemPermissions therefore must never index inValues.
            base.InvokeAsync(this.onBeginGetSystemPermissionsDelegate, null, this.onEndGetSystemPermissionsDelegate, this.onGetSystemPermissionsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetPermissions(GetPermissionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPermissions(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetPermissions(string Item, System.AsyncCallback callback, object asyncState) {
            GetPermissionsRequest inValue = new GetPermissionsRequest();
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginGetPermissions(inValue, callback, asyncState);
        }

        GetPermissionsResponse ReportingService2005Soap.EndGetPermissions(System.IAsyncResult result) {
            return base.Channel.EndGetPermissions(result);
        }

        /// <summary>
        /// Returns the Permissions field of the response.
        /// </summary>
        private string[] EndGetPermissions(System.IAsyncResult result) {
            GetPermissionsResponse retVal = ((ReportingService2005Soap)(this)).EndGetPermissions(result);
            return retVal.Permissions;
        }

        private System.IAsyncResult OnBeginGetPermissions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return this.BeginGetPermissions(Item, callback, asyncState);
        }

        private object[] OnEndGetPermissions(System.IAsyncResult result) {
            string[] retVal = this.EndGetPermissions(result);
            return new object[] {
                    retVal};
        }

        private void OnGetPermissionsCompleted(object state) {
            if ((this.GetPermissionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetPermissionsCompleted(this, new GetPermissionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetPermissionsAsync(string Item) {
            this.GetPermissionsAsync(Item, null);
        }

        /// <summary>
        /// Reports through GetPermissionsCompleted with a string array at Results index 0.
        /// </summary>
        public void GetPermissionsAsync(string Item, object userState) {
            if ((this.onBeginGetPermissionsDelegate == null)) {
                this.onBeginGetPermissionsDelegate = new BeginOperationDelegate(this.OnBeginGetPermissions);
            }
            if ((this.onEndGetPermissionsDelegate == null)) {
                this.onEndGetPermissionsDelegate = new EndOperationDelegate(this.OnEndGetPermissions);
            }
            if ((this.onGetPermissionsCompletedDelegate == null)) {
                this.onGetPermissionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPermissionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetPermissionsDelegate, new object[] {
                        Item}, this.onEndGetPermissionsDelegate, this.onGetPermissionsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetPolicies(GetPoliciesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPolicies(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetPolicies(string Item, System.AsyncCallback callback, object asyncState) {
            GetPoliciesRequest inValue = new GetPoliciesRequest();
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginGetPolicies(inValue, callback, asyncState);
        }

        GetPoliciesResponse ReportingService2005Soap.EndGetPolicies(System.IAsyncResult result) {
            return base.Channel.EndGetPolicies(result);
        }

        /// <summary>
        /// Policies is the return value and InheritParent is the out value, following the order
        /// OnEndGetPolicies uses for Results.
        /// </summary>
        private Policy[] EndGetPolicies(System.IAsyncResult result, out bool InheritParent) {
            GetPoliciesResponse retVal = ((ReportingService2005Soap)(this)).EndGetPolicies(result);
            InheritParent = retVal.InheritParent;
            return retVal.Policies;
        }

        private System.IAsyncResult OnBeginGetPolicies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return this.BeginGetPolicies(Item, callback, asyncState);
        }

        /// <summary>
        /// Results holds the Policy array at index 0 and InheritParent, boxed as a bool, at index
        /// 1.
        /// </summary>
        private object[] OnEndGetPolicies(System.IAsyncResult result) {
            bool InheritParent = default(bool);
            Policy[] retVal = this.EndGetPolicies(result, out InheritParent);
            return new object[] {
                    retVal,
                    InheritParent};
        }

        private void OnGetPoliciesCompleted(object state) {
            if ((this.GetPoliciesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetPoliciesCompleted(this, new GetPoliciesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetPoliciesAsync(string Item) {
            this.GetPoliciesAsync(Item, null);
        }

        /// <summary>
        /// Reports through GetPoliciesCompleted with the two-slot Results array built in
        /// OnEndGetPolicies.
        /// </summary>
        public void GetPoliciesAsync(string Item, object userState) {
            if ((this.onBeginGetPoliciesDelegate == null)) {
                this.onBeginGetPoliciesDelegate = new BeginOperationDelegate(this.OnBeginGetPolicies);
            }
            if ((this.onEndGetPoliciesDelegate == null)) {
                this.onEndGetPoliciesDelegate = new EndOperationDelegate(this.OnEndGetPolicies);
            }
            if ((this.onGetPoliciesCompletedDelegate == null)) {
                this.onGetPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPoliciesCompleted);
            }
            base.InvokeAsync(this.onBeginGetPoliciesDelegate, new object[] {
                        Item}, this.onEndGetPoliciesDelegate, this.onGetPoliciesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetPolicies(SetPoliciesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetPolicies(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetPolicies(string Item, Policy[] Policies, System.AsyncCallback callback, object asyncState) {
            SetPoliciesRequest inValue = new SetPoliciesRequest();
            inValue.Item = Item;
            inValue.Policies = Policies;
            return ((ReportingService2005Soap)(this)).BeginSetPolicies(inValue, callback, asyncState);
        }

        SetPoliciesResponse ReportingService2005Soap.EndSetPolicies(System.IAsyncResult result) {
            return base.Channel.EndSetPolicies(result);
        }

        private void EndSetPolicies(System.IAsyncResult result) {
            SetPoliciesResponse retVal = ((ReportingService2005Soap)(this)).EndSetPolicies(result);
        }

        /// <summary>
        /// Index map: 0 Item, 1 Policies.
        /// </summary>
        private System.IAsyncResult OnBeginSetPolicies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            Policy[] Policies = ((Policy[])(inValues[1]));
            return this.BeginSetPolicies(Item, Policies, callback, asyncState);
        }

        private object[] OnEndSetPolicies(System.IAsyncResult result) {
            this.EndSetPolicies(result);
            return null;
        }

        private void OnSetPoliciesCompleted(object state) {
            if ((this.SetPoliciesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetPoliciesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetPoliciesAsync(string Item, Policy[] Policies) {
            this.SetPoliciesAsync(Item, Policies, null);
        }

        /// <summary>
        /// Reports only through SetPoliciesCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void SetPoliciesAsync(string Item, Policy[] Policies, object userState) {
            if ((this.onBeginSetPoliciesDelegate == null)) {
                this.onBeginSetPoliciesDelegate = new BeginOperationDelegate(this.OnBeginSetPolicies);
            }
            if ((this.onEndSetPoliciesDelegate == null)) {
                this.onEndSetPoliciesDelegate = new EndOperationDelegate(this.OnEndSetPolicies);
            }
            if ((this.onSetPoliciesCompletedDelegate == null)) {
                this.onSetPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetPoliciesCompleted);
            }
            base.InvokeAsync(this.onBeginSetPoliciesDelegate, new object[] {
                        Item,
                        Policies}, this.onEndSetPoliciesDelegate, this.onSetPoliciesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginInheritParentSecurity(InheritParentSecurityRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInheritParentSecurity(request, callback, asyncState);
        }

        private System.IAsyncResult BeginInheritParentSecurity(string Item, System.AsyncCallback callback, object asyncState) {
            InheritParentSecurityRequest inValue = new InheritParentSecurityRequest();
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginInheritParentSecurity(inValue, callback, asyncState);
        }

        InheritParentSecurityResponse ReportingService2005Soap.EndInheritParentSecurity(System.IAsyncResult result) {
            return base.Channel.EndInheritParentSecurity(result);
        }

        private void EndInheritParentSecurity(System.IAsyncResult result) {
            InheritParentSecurityResponse retVal = ((ReportingService2005Soap)(this)).EndInheritParentSecurity(result);
        }

        private System.IAsyncResult OnBeginInheritParentSecurity(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return this.BeginInheritParentSecurity(Item, callback, asyncState);
        }

        private object[] OnEndInheritParentSecurity(System.IAsyncResult result) {
            this.EndInheritParentSecurity(result);
            return null;
        }

        private void OnInheritParentSecurityCompleted(object state) {
            if ((this.InheritParentSecurityCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.InheritParentSecurityCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void InheritParentSecurityAsync(string Item) {
            this.InheritParentSecurityAsync(Item, null);
        }

        /// <summary>
        /// Reports only through InheritParentSecurityCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void InheritParentSecurityAsync(string Item, object userState) {
            if ((this.onBeginInheritParentSecurityDelegate == null)) {
                this.onBeginInheritParentSecurityDelegate = new BeginOperationDelegate(this.OnBeginInheritParentSecurity);
            }
            if ((this.onEndInheritParentSecurityDelegate == null)) {
                this.onEndInheritParentSecurityDelegate = new EndOperationDelegate(this.OnEndInheritParentSecurity);
            }
            if ((this.onInheritParentSecurityCompletedDelegate == null)) {
                this.onInheritParentSecurityCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInheritParentSecurityCompleted);
            }
            base.InvokeAsync(this.onBeginInheritParentSecurityDelegate, new object[] {
                        Item}, this.onEndInheritParentSecurityDelegate, this.onInheritParentSecurityCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetSystemPolicies(GetSystemPoliciesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemPolicies(request, callback, asyncState);
        }

        /// <summary>
        /// The request wrapper has no fields, but it is still sent as the single argument.
        /// </summary>
        private System.IAsyncResult BeginGetSystemPolicies(System.AsyncCallback callback, object asyncState) {
            GetSystemPoliciesRequest inValue = new GetSystemPoliciesRequest();
            return ((ReportingService2005Soap)(this)).BeginGetSystemPolicies(inValue, callback, asyncState);
        }

        GetSystemPoliciesResponse ReportingService2005Soap.EndGetSystemPolicies(System.IAsyncResult result) {
            return base.Channel.EndGetSystemPolicies(result);
        }

        private Policy[] EndGetSystemPolicies(System.IAsyncResult result) {
            GetSystemPoliciesResponse retVal = ((ReportingService2005Soap)(this)).EndGetSystemPolicies(result);
            return retVal.Policies;
        }

        /// <summary>
        /// inValues is null here, because GetSystemPoliciesAsync passes null to InvokeAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetSystemPolicies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetSystemPolicies(callback, asyncState);
        }

        private object[] OnEndGetSystemPolicies(System.IAsyncResult result) {
            Policy[] retVal = this.EndGetSystemPolicies(result);
            return new object[] {
                    retVal};
        }

        private void OnGetSystemPoliciesCompleted(object state) {
            if ((this.GetSystemPoliciesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetSystemPoliciesCompleted(this, new GetSystemPoliciesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetSystemPoliciesAsync() {
            this.GetSystemPoliciesAsync(null);
        }

        /// <summary>
        /// Reports through GetSystemPoliciesCompleted with the Policy array at Results index 0.
        /// </summary>
        public void GetSystemPoliciesAsync(object userState) {
            if ((this.onBeginGetSystemPoliciesDelegate == null)) {
                this.onBeginGetSystemPoliciesDelegate = new BeginOperationDelegate(this.OnBeginGetSystemPolicies);
            }
            if ((this.onEndGetSystemPoliciesDelegate == null)) {
                this.onEndGetSystemPoliciesDelegate = new EndOperationDelegate(this.OnEndGetSystemPolicies);
            }
            if ((this.onGetSystemPoliciesCompletedDelegate == null)) {
                this.onGetSystemPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemPoliciesCompleted);
            }
            // No arguments, so null is passed instead of an empty array.
            base.InvokeAsync(this.onBeginGetSystemPoliciesDelegate, null, this.onEndGetSystemPoliciesDelegate, this.onGetSystemPoliciesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetSystemPolicies(SetSystemPoliciesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSystemPolicies(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetSystemPolicies(Policy[] Policies, System.AsyncCallback callback, object asyncState) {
            SetSystemPoliciesRequest inValue = new SetSystemPoliciesRequest();
            inValue.Policies = Policies;
            return ((ReportingService2005Soap)(this)).BeginSetSystemPolicies(inValue, callback, asyncState);
        }

        SetSystemPoliciesResponse ReportingService2005Soap.EndSetSystemPolicies(System.IAsyncResult result) {
            return base.Channel.EndSetSystemPolicies(result);
        }

        private void EndSetSystemPolicies(System.IAsyncResult result) {
            SetSystemPoliciesResponse retVal = ((ReportingService2005Soap)(this)).EndSetSystemPolicies(result);
        }

        /// <summary>
        /// Index map: 0 Policies, the only argument.
        /// </summary>
        private System.IAsyncResult OnBeginSetSystemPolicies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Policy[] Policies = ((Policy[])(inValues[0]));
            return this.BeginSetSystemPolicies(Policies, callback, asyncState);
        }

        private object[] OnEndSetSystemPolicies(System.IAsyncResult result) {
            this.EndSetSystemPolicies(result);
            return null;
        }

        private void OnSetSystemPoliciesCompleted(object state) {
            if ((this.SetSystemPoliciesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetSystemPoliciesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetSystemPoliciesAsync(Policy[] Policies) {
            this.SetSystemPoliciesAsync(Policies, null);
        }

        /// <summary>
        /// Reports only through SetSystemPoliciesCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void SetSystemPoliciesAsync(Policy[] Policies, object userState) {
            if ((this.onBeginSetSystemPoliciesDelegate == null)) {
                this.onBeginSetSystemPoliciesDelegate = new BeginOperationDelegate(this.OnBeginSetSystemPolicies);
            }
            if ((this.onEndSetSystemPoliciesDelegate == null)) {
                this.onEndSetSystemPoliciesDelegate = new EndOperationDelegate(this.OnEndSetSystemPolicies);
            }
            if ((this.onSetSystemPoliciesCompletedDelegate == null)) {
                this.onSetSystemPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSystemPoliciesCompleted);
            }
            base.InvokeAsync(this.onBeginSetSystemPoliciesDelegate, new object[] {
                        Policies}, this.onEndSetSystemPoliciesDelegate, this.onSetSystemPoliciesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginListRoles(ListRolesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListRoles(request, callback, asyncState);
        }

        private System.IAsyncResult BeginListRoles(SecurityScopeEnum SecurityScope, System.AsyncCallback callback, object asyncState) {
            ListRolesRequest inValue = new ListRolesRequest();
            inValue.SecurityScope = SecurityScope;
            return ((ReportingService2005Soap)(this)).BeginListRoles(inValue, callback, asyncState);
        }

        ListRolesResponse ReportingService2005Soap.EndListRoles(System.IAsyncResult result) {
            return base.Channel.EndListRoles(result);
        }

        private Role[] EndListRoles(System.IAsyncResult result) {
            ListRolesResponse retVal = ((ReportingService2005Soap)(this)).EndListRoles(result);
            return retVal.Roles;
        }

        private System.IAsyncResult OnBeginListRoles(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The enum was boxed as SecurityScopeEnum in ListRolesAsync. Unboxing needs that exact
            // type, so a boxed int in this slot would throw InvalidCastException.
            SecurityScopeEnum SecurityScope = ((SecurityScopeEnum)(inValues[0]));
            return this.BeginListRoles(SecurityScope, callback, asyncState);
        }

        private object[] OnEndListRoles(System.IAsyncResult result) {
            Role[] retVal = this.EndListRoles(result);
            return new object[] {
                    retVal};
        }

        private void OnListRolesCompleted(object state) {
            if ((this.ListRolesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListRolesCompleted(this, new ListRolesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ListRolesAsync(SecurityScopeEnum SecurityScope) {
            this.ListRolesAsync(SecurityScope, null);
        }

        /// <summary>
        /// Reports through ListRolesCompleted with the Role array at Results index 0.
        /// </summary>
        public void ListRolesAsync(SecurityScopeEnum SecurityScope, object userState) {
            if ((this.onBeginListRolesDelegate == null)) {
                this.onBeginListRolesDelegate = new BeginOperationDelegate(this.OnBeginListRoles);
            }
            if ((this.onEndListRolesDelegate == null)) {
                this.onEndListRolesDelegate = new EndOperationDelegate(this.OnEndListRoles);
            }
            if ((this.onListRolesCompletedDelegate == null)) {
                this.onListRolesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListRolesCompleted);
            }
            base.InvokeAsync(this.onBeginListRolesDelegate, new object[] {
                        SecurityScope}, this.onEndListRolesDelegate, this.onListRolesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginListTasks(ListTasksRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListTasks(request, callback, asyncState);
        }

        private System.IAsyncResult BeginListTasks(SecurityScopeEnum SecurityScope, System.AsyncCallback callback, object asyncState) {
            ListTasksRequest inValue = new ListTasksRequest();
            inValue.SecurityScope = SecurityScope;
            return ((ReportingService2005Soap)(this)).BeginListTasks(inValue, callback, asyncState);
        }

        ListTasksResponse ReportingService2005Soap.EndListTasks(System.IAsyncResult result) {
            return base.Channel.EndListTasks(result);
        }

        private Task[] EndListTasks(System.IAsyncResult result) {
            ListTasksResponse retVal = ((ReportingService2005Soap)(this)).EndListTasks(result);
            return retVal.Tasks;
        }

        private System.IAsyncResult OnBeginListTasks(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxing needs a SecurityScopeEnum here, as in OnBeginListRoles.
            SecurityScopeEnum SecurityScope = ((SecurityScopeEnum)(inValues[0]));
            return this.BeginListTasks(SecurityScope, callback, asyncState);
        }

        private object[] OnEndListTasks(System.IAsyncResult result) {
            Task[] retVal = this.EndListTasks(result);
            return new object[] {
                    retVal};
        }

        private void OnListTasksCompleted(object state) {
            if ((this.ListTasksCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListTasksCompleted(this, new ListTasksCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ListTasksAsync(SecurityScopeEnum SecurityScope) {
            this.ListTasksAsync(SecurityScope, null);
        }

        /// <summary>
        /// Reports through ListTasksCompleted with the Task array at Results index 0.
        /// </summary>
        public void ListTasksAsync(SecurityScopeEnum SecurityScope, object userState) {
            if ((this.onBeginListTasksDelegate == null)) {
                this.onBeginListTasksDelegate = new BeginOperationDelegate(this.OnBeginListTasks);
            }
            if ((this.onEndListTasksDelegate == null)) {
                this.onEndListTasksDelegate = new EndOperationDelegate(this.OnEndListTasks);
            }
            if ((this.onListTasksCompletedDelegate == null)) {
                this.onListTasksCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListTasksCompleted);
            }
            base.InvokeAsync(this.onBeginListTasksDelegate, new object[] {
                        SecurityScope}, this.onEndListTasksDelegate, this.onListTasksCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginCreateRole(CreateRoleRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateRole(request, callback, asyncState);
        }

        private System.IAsyncResult BeginCreateRole(string Name, string Description, string[] TaskIDs, System.AsyncCallback callback, object asyncState) {
            CreateRoleRequest inValue = new CreateRoleRequest();
            inValue.Name = Name;
            inValue.Description = Description;
            inValue.TaskIDs = TaskIDs;
            return ((ReportingService2005Soap)(this)).BeginCreateRole(inValue, callback, asyncState);
        }

        CreateRoleResponse ReportingService2005Soap.EndCreateRole(System.IAsyncResult result) {
            return base.Channel.EndCreateRole(result);
        }

        private void EndCreateRole(System.IAsyncResult result) {
            CreateRoleResponse retVal = ((ReportingService2005Soap)(this)).EndCreateRole(result);
        }

        /// <summary>
        /// Index map: 0 Name, 1 Description, 2 TaskIDs.
        /// </summary>
        private System.IAsyncResult OnBeginCreateRole(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Name = ((string)(inValues[0]));
            string Description = ((string)(inValues[1]));
            string[] TaskIDs = ((string[])(inValues[2]));
            return this.BeginCreateRole(Name, Description, TaskIDs, callback, asyncState);
        }

        private object[] OnEndCreateRole(System.IAsyncResult result) {
            this.EndCreateRole(result);
            return null;
        }

        private void OnCreateRoleCompleted(object state) {
            if ((this.CreateRoleCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateRoleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CreateRoleAsync(string Name, string Description, string[] TaskIDs) {
            this.CreateRoleAsync(Name, Description, TaskIDs, null);
        }

        /// <summary>
        /// Reports only through CreateRoleCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void CreateRoleAsync(string Name, string Description, string[] TaskIDs, object userState) {
            if ((this.onBeginCreateRoleDelegate == null)) {
                this.onBeginCreateRoleDelegate = new BeginOperationDelegate(this.OnBeginCreateRole);
            }
            if ((this.onEndCreateRoleDelegate == null)) {
                this.onEndCreateRoleDelegate = new EndOperationDelegate(this.OnEndCreateRole);
            }
            if ((this.onCreateRoleCompletedDelegate == null)) {
                this.onCreateRoleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateRoleCompleted);
            }
            base.InvokeAsync(this.onBeginCreateRoleDelegate, new object[] {
                        Name,
                        Description,
                        TaskIDs}, this.onEndCreateRoleDelegate, this.onCreateRoleCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetRoleProperties(GetRolePropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRoleProperties(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetRoleProperties(string Name, System.AsyncCallback callback, object asyncState) {
            GetRolePropertiesRequest inValue = new GetRolePropertiesRequest();
            inValue.Name = Name;
            return ((ReportingService2005Soap)(this)).BeginGetRoleProperties(inValue, callback, asyncState);
        }

        GetRolePropertiesResponse ReportingService2005Soap.EndGetRoleProperties(System.IAsyncResult result) {
            return base.Channel.EndGetRoleProperties(result);
        }

        /// <summary>
        /// TaskIDs is the return value and Description is the out value.
        /// </summary>
        private string[] EndGetRoleProperties(System.IAsyncResult result, out string Description) {
            GetRolePropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndGetRoleProperties(result);
            Description = retVal.Description;
            return retVal.TaskIDs;
        }

        private System.IAsyncResult OnBeginGetRoleProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Name = ((string)(inValues[0]));
            return this.BeginGetRoleProperties(Name, callback, asyncState);
        }

        /// <summary>
        /// Results holds the TaskIDs array at index 0 and Description at index 1. The return value
        /// comes first even though Description is the smaller field.
        /// </summary>
        private object[] OnEndGetRoleProperties(System.IAsyncResult result) {
            string Description = default(string);
            string[] retVal = this.EndGetRoleProperties(result, out Description);
            return new object[] {
                    retVal,
                    Description};
        }

        private void OnGetRolePropertiesCompleted(object state) {
            if ((this.GetRolePropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetRolePropertiesCompleted(this, new GetRolePropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetRolePropertiesAsync(string Name) {
            this.GetRolePropertiesAsync(Name, null);
        }

        /// <summary>
        /// Reports through GetRolePropertiesCompleted with the two-slot Results array built in
        /// OnEndGetRoleProperties.
        /// </summary>
        public void GetRolePropertiesAsync(string Name, object userState) {
            if ((this.onBeginGetRolePropertiesDelegate == null)) {
                this.onBeginGetRolePropertiesDelegate = new BeginOperationDelegate(this.OnBeginGetRoleProperties);
            }
            if ((this.onEndGetRolePropertiesDelegate == null)) {
                this.onEndGetRolePropertiesDelegate = new EndOperationDelegate(this.OnEndGetRoleProperties);
            }
            if ((this.onGetRolePropertiesCompletedDelegate == null)) {
                this.onGetRolePropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRolePropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetRolePropertiesDelegate, new object[] {
                        Name}, this.onEndGetRolePropertiesDelegate, this.onGetRolePropertiesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetRoleProperties(SetRolePropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetRoleProperties(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetRoleProperties(string Name, string Description, string[] TaskIDs, System.AsyncCallback callback, object asyncState) {
            SetRolePropertiesRequest inValue = new SetRolePropertiesRequest();
            inValue.Name = Name;
            inValue.Description = Description;
            inValue.TaskIDs = TaskIDs;
            return ((ReportingService2005Soap)(this)).BeginSetRoleProperties(inValue, callback, asyncState);
        }

        SetRolePropertiesResponse ReportingService2005Soap.EndSetRoleProperties(System.IAsyncResult result) {
            return base.Channel.EndSetRoleProperties(result);
        }

        private void EndSetRoleProperties(System.IAsyncResult result) {
            SetRolePropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndSetRoleProperties(result);
        }

        /// <summary>
        /// Index map: 0 Name, 1 Description, 2 TaskIDs, the same layout as CreateRole.
        /// </summary>
        private System.IAsyncResult OnBeginSetRoleProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Name = ((string)(inValues[0]));
            string Description = ((string)(inValues[1]));
            string[] TaskIDs = ((string[])(inValues[2]));
            return this.BeginSetRoleProperties(Name, Description, TaskIDs, callback, asyncState);
        }

        private object[] OnEndSetRoleProperties(System.IAsyncResult result) {
            this.EndSetRoleProperties(result);
            return null;
        }

        private void OnSetRolePropertiesCompleted(object state) {
            if ((this.SetRolePropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetRolePropertiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetRolePropertiesAsync(string Name, string Description, string[] TaskIDs) {
            this.SetRolePropertiesAsync(Name, Description, TaskIDs, null);
        }

        /// <summary>
        /// Reports only through SetRolePropertiesCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void SetRolePropertiesAsync(string Name, string Description, string[] TaskIDs, object userState) {
            if ((this.onBeginSetRolePropertiesDelegate == null)) {
                this.onBeginSetRolePropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetRoleProperties);
            }
            if ((this.onEndSetRolePropertiesDelegate == null)) {
                this.onEndSetRolePropertiesDelegate = new EndOperationDelegate(this.OnEndSetRoleProperties);
            }
            if ((this.onSetRolePropertiesCompletedDelegate == null)) {
                this.onSetRolePropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetRolePropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginSetRolePropertiesDelegate, new object[] {
                        Name,
                        Description,
                        TaskIDs}, this.onEndSetRolePropertiesDelegate, this.onSetRolePropertiesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginDeleteRole(DeleteRoleRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteRole(request, callback, asyncState);
        }

        private System.IAsyncResult BeginDeleteRole(string Name, System.AsyncCallback callback, object asyncState) {
            DeleteRoleRequest inValue = new DeleteRoleRequest();
            inValue.Name = Name;
            return ((ReportingService2005Soap)(this)).BeginDeleteRole(inValue, callback, asyncState);
        }

        DeleteRoleResponse ReportingService2005Soap.EndDeleteRole(System.IAsyncResult result) {
            return base.Channel.EndDeleteRole(result);
        }

        private void EndDeleteRole(System.IAsyncResult result) {
            DeleteRoleResponse retVal = ((ReportingService2005Soap)(this)).EndDeleteRole(result);
        }

        private System.IAsyncResult OnBeginDeleteRole(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Name = ((string)(inValues[0]));
            return this.BeginDeleteRole(Name, callback, asyncState);
        }

        private object[] OnEndDeleteRole(System.IAsyncResult result) {
            this.EndDeleteRole(result);
            return null;
        }

        private void OnDeleteRoleCompleted(object state) {
            if ((this.DeleteRoleCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteRoleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void DeleteRoleAsync(string Name) {
            this.DeleteRoleAsync(Name, null);
        }

        /// <summary>
        /// Reports only through DeleteRoleCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void DeleteRoleAsync(string Name, object userState) {
            if ((this.onBeginDeleteRoleDelegate == null)) {
                this.onBeginDeleteRoleDelegate = new BeginOperationDelegate(this.OnBeginDeleteRole);
            }
            if ((this.onEndDeleteRoleDelegate == null)) {
                this.onEndDeleteRoleDelegate = new EndOperationDelegate(this.OnEndDeleteRole);
            }
            if ((this.onDeleteRoleCompletedDelegate == null)) {
                this.onDeleteRoleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteRoleCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteRoleDelegate, new object[] {
                        Name}, this.onEndDeleteRoleDelegate, this.onDeleteRoleCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginListSchedules(ListSchedulesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSchedules(request, callback, asyncState);
        }

        /// <summary>
        /// The request wrapper has no fields, but it is still sent as the single argument.
        /// </summary>
        private System.IAsyncResult BeginListSchedules(System.AsyncCallback callback, object asyncState) {
            ListSchedulesRequest inValue = new ListSchedulesRequest();
            return ((ReportingService2005Soap)(this)).BeginListSchedules(inValue, callback, asyncState);
        }

        ListSchedulesResponse ReportingService2005Soap.EndListSchedules(System.IAsyncResult result) {
            return base.Channel.EndListSchedules(result);
        }

        private Schedule[] EndListSchedules(System.IAsyncResult result) {
            ListSchedulesResponse retVal = ((ReportingService2005Soap)(this)).EndListSchedules(result);
            return retVal.Schedules;
        }

        /// <summary>
        /// inValues is null here, because ListSchedulesAsync passes null to InvokeAsync.
        /// </summary>
        private System.IAsyncResult OnBeginListSchedules(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginListSchedules(callback, asyncState);
        }

        private object[] OnEndListSchedules(System.IAsyncResult result) {
            Schedule[] retVal = this.EndListSchedules(result);
            return new object[] {
                    retVal};
        }

        private void OnListSchedulesCompleted(object state) {
            if ((this.ListSchedulesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListSchedulesCompleted(this, new ListSchedulesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ListSchedulesAsync() {
            this.ListSchedulesAsync(null);
        }

        /// <summary>
        /// Reports through ListSchedulesCompleted with the Schedule array at Results index 0.
        /// </summary>
        public void ListSchedulesAsync(object userState) {
            if ((this.onBeginListSchedulesDelegate == null)) {
                this.onBeginListSchedulesDelegate = new BeginOperationDelegate(this.OnBeginListSchedules);
            }
            if ((this.onEndListSchedulesDelegate == null)) {
                this.onEndListSchedulesDelegate = new EndOperationDelegate(this.OnEndListSchedules);
            }
            if ((this.onListSchedulesCompletedDelegate == null)) {
                this.onListSchedulesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSchedulesCompleted);
            }
            // No arguments, so null is passed instead of an empty array.
            base.InvokeAsync(this.onBeginListSchedulesDelegate, null, this.onEndListSchedulesDelegate, this.onListSchedulesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetScheduleProperties(GetSchedulePropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetScheduleProperties(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetScheduleProperties(string ScheduleID, System.AsyncCallback callback, object asyncState) {
            GetSchedulePropertiesRequest inValue = new GetSchedulePropertiesRequest();
            inValue.ScheduleID = ScheduleID;
            return ((ReportingService2005Soap)(this)).BeginGetScheduleProperties(inValue, callback, asyncState);
        }

        GetSchedulePropertiesResponse ReportingService2005Soap.EndGetScheduleProperties(System.IAsyncResult result) {
            return base.Channel.EndGetScheduleProperties(result);
        }

        /// <summary>
        /// Returns a single Schedule, not an array.
        /// </summary>
        private Schedule EndGetScheduleProperties(System.IAsyncResult result) {
            GetSchedulePropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndGetScheduleProperties(result);
            return retVal.Schedule;
        }

        private System.IAsyncResult OnBeginGetScheduleProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ScheduleID = ((string)(inValues[0]));
            return this.BeginGetScheduleProperties(ScheduleID, callback, asyncState);
        }

        private object[] OnEndGetScheduleProperties(System.IAsyncResult result) {
            Schedule retVal = this.EndGetScheduleProperties(result);
            return new object[] {
                    retVal};
        }

        private void OnGetSchedulePropertiesCompleted(object state) {
            if ((this.GetSchedulePropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetSchedulePropertiesCompleted(this, new GetSchedulePropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetSchedulePropertiesAsync(string ScheduleID) {
            this.GetSchedulePropertiesAsync(ScheduleID, null);
        }

        /// <summary>
        /// Reports through GetSchedulePropertiesCompleted with one Schedule at Results index 0.
        /// </summary>
        public void GetSchedulePropertiesAsync(string ScheduleID, object userState) {
            if ((this.onBeginGetSchedulePropertiesDelegate == null)) {
                this.onBeginGetSchedulePropertiesDelegate = new BeginOperationDelegate(this.OnBeginGetScheduleProperties);
            }
            if ((this.onEndGetSchedulePropertiesDelegate == null)) {
                this.onEndGetSchedulePropertiesDelegate = new EndOperationDelegate(this.OnEndGetScheduleProperties);
            }
            if ((this.onGetSchedulePropertiesCompletedDelegate == null)) {
                this.onGetSchedulePropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSchedulePropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetSchedulePropertiesDelegate, new object[] {
                        ScheduleID}, this.onEndGetSchedulePropertiesDelegate, this.onGetSchedulePropertiesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginCreateSchedule(CreateScheduleRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateSchedule(request, callback, asyncState);
        }

        private System.IAsyncResult BeginCreateSchedule(string Name, ScheduleDefinition ScheduleDefinition, System.AsyncCallback callback, object asyncState) {
            CreateScheduleRequest inValue = new CreateScheduleRequest();
            inValue.Name = Name;
            inValue.ScheduleDefinition = ScheduleDefinition;
            return ((ReportingService2005Soap)(this)).BeginCreateSchedule(inValue, callback, asyncState);
        }

        CreateScheduleResponse ReportingService2005Soap.EndCreateSchedule(System.IAsyncResult result) {
            return base.Channel.EndCreateSchedule(result);
        }

        /// <summary>
        /// Returns the ScheduleID the response carries for the new schedule.
        /// </summary>
        private string EndCreateSchedule(System.IAsyncResult result) {
            CreateScheduleResponse retVal = ((ReportingService2005Soap)(this)).EndCreateSchedule(result);
            return retVal.ScheduleID;
        }

        /// <summary>
        /// Index map: 0 Name, 1 ScheduleDefinition.
        /// </summary>
        private System.IAsyncResult OnBeginCreateSchedule(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Name = ((string)(inValues[0]));
            ScheduleDefinition ScheduleDefinition = ((ScheduleDefinition)(inValues[1]));
            return this.BeginCreateSchedule(Name, ScheduleDefinition, callback, asyncState);
        }

        private object[] OnEndCreateSchedule(System.IAsyncResult result) {
            string retVal = this.EndCreateSchedule(result);
            return new object[] {
                    retVal};
        }

        private void OnCreateScheduleCompleted(object state) {
            if ((this.CreateScheduleCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateScheduleCompleted(this, new CreateScheduleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CreateScheduleAsync(string Name, ScheduleDefinition ScheduleDefinition) {
            this.CreateScheduleAsync(Name, ScheduleDefinition, null);
        }

        /// <summary>
        /// Reports through CreateScheduleCompleted with the ScheduleID string at Results index 0.
        /// </summary>
        public void CreateScheduleAsync(string Name, ScheduleDefinition ScheduleDefinition, object userState) {
            if ((this.onBeginCreateScheduleDelegate == null)) {
                this.onBeginCreateScheduleDelegate = new BeginOperationDelegate(this.OnBeginCreateSchedule);
            }
            if ((this.onEndCreateScheduleDelegate == null)) {
                this.onEndCreateScheduleDelegate = new EndOperationDelegate(this.OnEndCreateSchedule);
            }
            if ((this.onCreateScheduleCompletedDelegate == null)) {
                this.onCreateScheduleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateScheduleCompleted);
            }
            base.InvokeAsync(this.onBeginCreateScheduleDelegate, new object[] {
                        Name,
                        ScheduleDefinition}, this.onEndCreateScheduleDelegate, this.onCreateScheduleCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetScheduleProperties(SetSchedulePropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetScheduleProperties(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetScheduleProperties(string Name, string ScheduleID, ScheduleDefinition ScheduleDefinition, System.AsyncCallback callback, object asyncState) {
            SetSchedulePropertiesRequest inValue = new SetSchedulePropertiesRequest();
            inValue.Name = Name;
            inValue.ScheduleID = ScheduleID;
            inValue.ScheduleDefinition = ScheduleDefinition;
            return ((ReportingService2005Soap)(this)).BeginSetScheduleProperties(inValue, callback, asyncState);
        }

        SetSchedulePropertiesResponse ReportingService2005Soap.EndSetScheduleProperties(System.IAsyncResult result) {
            return base.Channel.EndSetScheduleProperties(result);
        }

        private void EndSetScheduleProperties(System.IAsyncResult result) {
            SetSchedulePropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndSetScheduleProperties(result);
        }

        /// <summary>
        /// Index map: 0 Name, 1 ScheduleID, 2 ScheduleDefinition. Name and ScheduleID are both
        /// strings, so a swap would not fail the cast.
        /// </summary>
        private System.IAsyncResult OnBeginSetScheduleProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Name = ((string)(inValues[0]));
            string ScheduleID = ((string)(inValues[1]));
            ScheduleDefinition ScheduleDefinition = ((ScheduleDefinition)(inValues[2]));
            return this.BeginSetScheduleProperties(Name, ScheduleID, ScheduleDefinition, callback, asyncState);
        }

        private object[] OnEndSetScheduleProperties(System.IAsyncResult result) {
            this.EndSetScheduleProperties(result);
            return null;
        }

        private void OnSetSchedulePropertiesCompleted(object state) {
            if ((this.SetSchedulePropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetSchedulePropertiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetSchedulePropertiesAsync(string Name, string ScheduleID, ScheduleDefinition ScheduleDefinition) {
            this.SetSchedulePropertiesAsync(Name, ScheduleID, ScheduleDefinition, null);
        }

        /// <summary>
        /// Reports only through SetSchedulePropertiesCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void SetSchedulePropertiesAsync(string Name, string ScheduleID, ScheduleDefinition ScheduleDefinition, object userState) {
            if ((this.onBeginSetSchedulePropertiesDelegate == null)) {
                this.onBeginSetSchedulePropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetScheduleProperties);
            }
            if ((this.onEndSetSchedulePropertiesDelegate == null)) {
                this.onEndSetSchedulePropertiesDelegate = new EndOperationDelegate(this.OnEndSetScheduleProperties);
            }
            if ((this.onSetSchedulePropertiesCompletedDelegate == null)) {
                this.onSetSchedulePropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSchedulePropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginSetSchedulePropertiesDelegate, new object[] {
                        Name,
                        ScheduleID,
                        ScheduleDefinition}, this.onEndSetSchedulePropertiesDelegate, this.onSetSchedulePropertiesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginDeleteSchedule(DeleteScheduleRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteSchedule(request, callback, asyncState);
        }

        private System.IAsyncResult BeginDeleteSchedule(string ScheduleID, System.AsyncCallback callback, object asyncState) {
            DeleteScheduleRequest inValue = new DeleteScheduleRequest();
            inValue.ScheduleID = ScheduleID;
            return ((ReportingService2005Soap)(this)).BeginDeleteSchedule(inValue, callback, asyncState);
        }

        DeleteScheduleResponse ReportingService2005Soap.EndDeleteSchedule(System.IAsyncResult result) {
            return base.Channel.EndDeleteSchedule(result);
        }

        private void EndDeleteSchedule(System.IAsyncResult result) {
            DeleteScheduleResponse retVal = ((ReportingService2005Soap)(this)).EndDeleteSchedule(result);
        }

        private System.IAsyncResult OnBeginDeleteSchedule(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ScheduleID = ((string)(inValues[0]));
            return this.BeginDeleteSchedule(ScheduleID, callback, asyncState);
        }

        private object[] OnEndDeleteSchedule(System.IAsyncResult result) {
            this.EndDeleteSchedule(result);
            return null;
        }

        private void OnDeleteScheduleCompleted(object state) {
            if ((this.DeleteScheduleCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteScheduleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void DeleteScheduleAsync(string ScheduleID) {
            this.DeleteScheduleAsync(ScheduleID, null);
        }

        /// <summary>
        /// Reports only through DeleteScheduleCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void DeleteScheduleAsync(string ScheduleID, object userState) {
            if ((this.onBeginDeleteScheduleDelegate == null)) {
                this.onBeginDeleteScheduleDelegate = new BeginOperationDelegate(this.OnBeginDeleteSchedule);
            }
            if ((this.onEndDeleteScheduleDelegate == null)) {
                this.onEndDeleteScheduleDelegate = new EndOperationDelegate(this.OnEndDeleteSchedule);
            }
            if ((this.onDeleteScheduleCompletedDelegate == null)) {
                this.onDeleteScheduleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteScheduleCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteScheduleDelegate, new object[] {
                        ScheduleID}, this.onEndDeleteScheduleDelegate, this.onDeleteScheduleCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginListScheduledReports(ListScheduledReportsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListScheduledReports(request, callback, asyncState);
        }

        private System.IAsyncResult BeginListScheduledReports(string ScheduleID, System.AsyncCallback callback, object asyncState) {
            ListScheduledReportsRequest inValue = new ListScheduledReportsRequest();
            inValue.ScheduleID = ScheduleID;
            return ((ReportingService2005Soap)(this)).BeginListScheduledReports(inValue, callback, asyncState);
        }

        ListScheduledReportsResponse ReportingService2005Soap.EndListScheduledReports(System.IAsyncResult result) {
            return base.Channel.EndListScheduledReports(result);
        }

        /// <summary>
        /// Returns the Reports field of the response as a CatalogItem array.
        /// </summary>
        private CatalogItem[] EndListScheduledReports(System.IAsyncResult result) {
            ListScheduledReportsResponse retVal = ((ReportingService2005Soap)(this)).EndListScheduledReports(result);
            return retVal.Reports;
        }

        private System.IAsyncResult OnBeginListScheduledReports(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ScheduleID = ((string)(inValues[0]));
            return this.BeginListScheduledReports(ScheduleID, callback, asyncState);
        }

        private object[] OnEndListScheduledReports(System.IAsyncResult result) {
            CatalogItem[] retVal = this.EndListScheduledReports(result);
            return new object[] {
                    retVal};
        }

        private void OnListScheduledReportsCompleted(object state) {
            if ((this.ListScheduledReportsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListScheduledReportsCompleted(this, new ListScheduledReportsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ListScheduledReportsAsync(string ScheduleID) {
            this.ListScheduledReportsAsync(ScheduleID, null);
        }

        /// <summary>
        /// Reports through ListScheduledReportsCompleted with the CatalogItem array at Results
        /// index 0.
        /// </summary>
        public void ListScheduledReportsAsync(string ScheduleID, object userState) {
            if ((this.onBeginListScheduledReportsDelegate == null)) {
                this.onBeginListScheduledReportsDelegate = new BeginOperationDelegate(this.OnBeginListScheduledReports);
            }
            if ((this.onEndListScheduledReportsDelegate == null)) {
                this.onEndListScheduledReportsDelegate = new EndOperationDelegate(this.OnEndListScheduledReports);
            }
            if ((this.onListScheduledReportsCompletedDelegate == null)) {
                this.onListScheduledReportsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListScheduledReportsCompleted);
            }
            base.InvokeAsync(this.onBeginListScheduledReportsDelegate, new object[] {
                        ScheduleID}, this.onEndListScheduledReportsDelegate, this.onListScheduledReportsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginFireEvent(FireEventRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFireEvent(request, callback, asyncState);
        }

        private System.IAsyncResult BeginFireEvent(string EventType, string EventData, System.AsyncCallback callback, object asyncState) {
            FireEventRequest inValue = new FireEventRequest();
            inValue.EventType = EventType;
            inValue.EventData = EventData;
            return ((ReportingService2005Soap)(this)).BeginFireEvent(inValue, callback, asyncState);
        }

        FireEventResponse ReportingService2005Soap.EndFireEvent(System.IAsyncResult result) {
            return base.Channel.EndFireEvent(result);
        }

        private void EndFireEvent(System.IAsyncResult result) {
            FireEventResponse retVal = ((ReportingService2005Soap)(this)).EndFireEvent(result);
        }

        /// <summary>
        /// Index map: 0 EventType, 1 EventData, both strings, so a swap would not fail the cast.
        /// </summary>
        private System.IAsyncResult OnBeginFireEvent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string EventType = ((string)(inValues[0]));
            string EventData = ((string)(inValues[1]));
            return this.BeginFireEvent(EventType, EventData, callback, asyncState);
        }

        private object[] OnEndFireEvent(System.IAsyncResult result) {
            this.EndFireEvent(result);
            return null;
        }

        private void OnFireEventCompleted(object state) {
            if ((this.FireEventCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.FireEventCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void FireEventAsync(string EventType, string EventData) {
            this.FireEventAsync(EventType, EventData, null);
        }

        /// <summary>
        /// Reports only through FireEventCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void FireEventAsync(string EventType, string EventData, object userState) {
            if ((this.onBeginFireEventDelegate == null)) {
                this.onBeginFireEventDelegate = new BeginOperationDelegate(this.OnBeginFireEvent);
            }
            if ((this.onEndFireEventDelegate == null)) {
                this.onEndFireEventDelegate = new EndOperationDelegate(this.OnEndFireEvent);
            }
            if ((this.onFireEventCompletedDelegate == null)) {
                this.onFireEventCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFireEventCompleted);
            }
            base.InvokeAsync(this.onBeginFireEventDelegate, new object[] {
                        EventType,
                        EventData}, this.onEndFireEventDelegate, this.onFireEventCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginListSubscriptions(ListSubscriptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSubscriptions(request, callback, asyncState);
        }

        private System.IAsyncResult BeginListSubscriptions(string Report, string Owner, System.AsyncCallback callback, object asyncState) {
            ListSubscriptionsRequest inValue = new ListSubscriptionsRequest();
            inValue.Report = Report;
            inValue.Owner = Owner;
            return ((ReportingService2005Soap)(this)).BeginListSubscriptions(inValue, callback, asyncState);
        }

        ListSubscriptionsResponse ReportingService2005Soap.EndListSubscriptions(System.IAsyncResult result) {
            return base.Channel.EndListSubscriptions(result);
        }

        /// <summary>
        /// Returns the SubscriptionItems field of the response.
        /// </summary>
        private Subscription[] EndListSubscriptions(System.IAsyncResult result) {
            ListSubscriptionsResponse retVal = ((ReportingService2005Soap)(this)).EndListSubscriptions(result);
            return retVal.SubscriptionItems;
        }

        /// <summary>
        /// Index map: 0 Report, 1 Owner, both strings.
        /// </summary>
        private System.IAsyncResult OnBeginListSubscriptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string Owner = ((string)(inValues[1]));
            return this.BeginListSubscriptions(Report, Owner, callback, asyncState);
        }

        private object[] OnEndListSubscriptions(System.IAsyncResult result) {
            Subscription[] retVal = this.EndListSubscriptions(result);
            return new object[] {
                    retVal};
        }

        private void OnListSubscriptionsCompleted(object state) {
            if ((this.ListSubscriptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListSubscriptionsCompleted(this, new ListSubscriptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ListSubscriptionsAsync(string Report, string Owner) {
            this.ListSubscriptionsAsync(Report, Owner, null);
        }

        /// <summary>
        /// Reports through ListSubscriptionsCompleted with the Subscription array at Results index
        /// 0.
        /// </summary>
        public void ListSubscriptionsAsync(string Report, string Owner, object userState) {
            if ((this.onBeginListSubscriptionsDelegate == null)) {
                this.onBeginListSubscriptionsDelegate = new BeginOperationDelegate(this.OnBeginListSubscriptions);
            }
            if ((this.onEndListSubscriptionsDelegate == null)) {
                this.onEndListSubscriptionsDelegate = new EndOperationDelegate(this.OnEndListSubscriptions);
            }
            if ((this.onListSubscriptionsCompletedDelegate == null)) {
                this.onListSubscriptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSubscriptionsCompleted);
            }
            base.InvokeAsync(this.onBeginListSubscriptionsDelegate, new object[] {
                        Report,
                        Owner}, this.onEndListSubscriptionsDelegate, this.onListSubscriptionsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginListSubscriptionsUsingDataSource(ListSubscriptionsUsingDataSourceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSubscriptionsUsingDataSource(request, callback, asyncState);
        }

        private System.IAsyncResult BeginListSubscriptionsUsingDataSource(string DataSource, System.AsyncCallback callback, object asyncState) {
            ListSubscriptionsUsingDataSourceRequest inValue = new ListSubscriptionsUsingDataSourceRequest();
            inValue.DataSource = DataSource;
            return ((ReportingService2005Soap)(this)).BeginListSubscriptionsUsingDataSource(inValue, callback, asyncState);
        }

        ListSubscriptionsUsingDataSourceResponse ReportingService2005Soap.EndListSubscriptionsUsingDataSource(System.IAsyncResult result) {
            return base.Channel.EndListSubscriptionsUsingDataSource(result);
        }

        /// <summary>
        /// Returns the SubscriptionItems field, the same shape as ListSubscriptions.
        /// </summary>
        private Subscription[] EndListSubscriptionsUsingDataSource(System.IAsyncResult result) {
            ListSubscriptionsUsingDataSourceResponse retVal = ((ReportingService2005Soap)(this)).EndListSubscriptionsUsingDataSource(result);
            return retVal.SubscriptionItems;
        }

        private System.IAsyncResult OnBeginListSubscriptionsUsingDataSource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataSource = ((string)(inValues[0]));
            return this.BeginListSubscriptionsUsingDataSource(DataSource, callback, asyncState);
        }

        private object[] OnEndListSubscriptionsUsingDataSource(System.IAsyncResult result) {
            Subscription[] retVal = this.EndListSubscriptionsUsingDataSource(result);
            return new object[] {
                    retVal};
        }

        private void OnListSubscriptionsUsingDataSourceCompleted(object state) {
            if ((this.ListSubscriptionsUsingDataSourceCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListSubscriptionsUsingDataSourceCompleted(this, new ListSubscriptionsUsingDataSourceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ListSubscriptionsUsingDataSourceAsync(string DataSource) {
            this.ListSubscriptionsUsingDataSourceAsync(DataSource, null);
        }

        /// <summary>
        /// Reports through ListSubscriptionsUsingDataSourceCompleted with the Subscription array at
        /// Results index 0.
        /// </summary>
        public void ListSubscriptionsUsingDataSourceAsync(string DataSource, object userState) {
            if ((this.onBeginListSubscriptionsUsingDataSourceDelegate == null)) {
                this.onBeginListSubscriptionsUsingDataSourceDelegate = new BeginOperationDelegate(this.OnBeginListSubscriptionsUsingDataSource);
            }
            if ((this.onEndListSubscriptionsUsingDataSourceDelegate == null)) {
                this.onEndListSubscriptionsUsingDataSourceDelegate = new EndOperationDelegate(this.OnEndListSubscriptionsUsingDataSource);
            }
            if ((this.onListSubscriptionsUsingDataSourceCompletedDelegate == null)) {
                this.onListSubscriptionsUsingDataSourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSubscriptionsUsingDataSourceCompleted);
            }
            base.InvokeAsync(this.onBeginListSubscriptionsUsingDataSourceDelegate, new object[] {
                        DataSource}, this.onEndListSubscriptionsUsingDataSourceDelegate, this.onListSubscriptionsUsingDataSourceCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginCreateSubscription(CreateSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateSubscription(request, callback, asyncState);
        }

        private System.IAsyncResult BeginCreateSubscription(string Report, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters, System.AsyncCallback callback, object asyncState) {
            CreateSubscriptionRequest inValue = new CreateSubscriptionRequest();
            inValue.Report = Report;
            inValue.ExtensionSettings = ExtensionSettings;
            inValue.Description = Description;
            inValue.EventType = EventType;
            inValue.MatchData = MatchData;
            inValue.Parameters = Parameters;
            return ((ReportingService2005Soap)(this)).BeginCreateSubscription(inValue, callback, asyncState);
        }

        CreateSubscriptionResponse ReportingService2005Soap.EndCreateSubscription(System.IAsyncResult result) {
            return base.Channel.EndCreateSubscription(result);
        }

        /// <summary>
        /// Returns the SubscriptionID the response carries.
        /// </summary>
        private string EndCreateSubscription(System.IAsyncResult result) {
            CreateSubscriptionResponse retVal = ((ReportingService2005Soap)(this)).EndCreateSubscription(result);
            return retVal.SubscriptionID;
        }

        /// <summary>
        /// Index map: 0 Report, 1 ExtensionSettings, 2 Description, 3 EventType, 4 MatchData, 5
        /// Parameters. Slots 2, 3 and 4 are all strings, so the cast does not catch a swap among
        /// them.
        /// </summary>
        private System.IAsyncResult OnBeginCreateSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            ExtensionSettings ExtensionSettings = ((ExtensionSettings)(inValues[1]));
            string Description = ((string)(inValues[2]));
            string EventType = ((string)(inValues[3]));
            string MatchData = ((string)(inValues[4]));
            ParameterValue[] Parameters = ((ParameterValue[])(inValues[5]));
            return this.BeginCreateSubscription(Report, ExtensionSettings, Description, EventType, MatchData, Parameters, callback, asyncState);
        }

        private object[] OnEndCreateSubscription(System.IAsyncResult result) {
            string retVal = this.EndCreateSubscription(result);
            return new object[] {
                    retVal};
        }

        private void OnCreateSubscriptionCompleted(object state) {
            if ((this.CreateSubscriptionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateSubscriptionCompleted(this, new CreateSubscriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CreateSubscriptionAsync(string Report, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters) {
            this.CreateSubscriptionAsync(Report, ExtensionSettings, Description, EventType, MatchData, Parameters, null);
        }

        /// <summary>
        /// Reports through CreateSubscriptionCompleted with the SubscriptionID string at Results
        /// index 0.
        /// </summary>
        public void CreateSubscriptionAsync(string Report, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters, object userState) {
            if ((this.onBeginCreateSubscriptionDelegate == null)) {
                this.onBeginCreateSubscriptionDelegate = new BeginOperationDelegate(this.OnBeginCreateSubscription);
            }
            if ((this.onEndCreateSubscriptionDelegate == null)) {
                this.onEndCreateSubscriptionDelegate = new EndOperationDelegate(this.OnEndCreateSubscription);
            }
            if ((this.onCreateSubscriptionCompletedDelegate == null)) {
                this.onCreateSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateSubscriptionCompleted);
            }
            base.InvokeAsync(this.onBeginCreateSubscriptionDelegate, new object[] {
                        Report,
                        ExtensionSettings,
                        Description,
                        EventType,
                        MatchData,
                        Parameters}, this.onEndCreateSubscriptionDelegate, this.onCreateSubscriptionCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetSubscriptionProperties(GetSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSubscriptionProperties(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetSubscriptionProperties(string SubscriptionID, System.AsyncCallback callback, object asyncState) {
            GetSubscriptionPropertiesRequest inValue = new GetSubscriptionPropertiesRequest();
            inValue.SubscriptionID = SubscriptionID;
            return ((ReportingService2005Soap)(this)).BeginGetSubscriptionProperties(inValue, callback, asyncState);
        }

        GetSubscriptionPropertiesResponse ReportingService2005Soap.EndGetSubscriptionProperties(System.IAsyncResult result) {
            return base.Channel.EndGetSubscriptionProperties(result);
        }

        /// <summary>
        /// Owner comes back as the return value and the seven other response fields come back as
        /// out parameters, in the order OnEndGetSubscriptionProperties places them in Results.
        /// </summary>
        private string EndGetSubscriptionProperties(System.IAsyncResult result, out ExtensionSettings ExtensionSettings, out string Description, out ActiveState Active, out string Status, out string EventType, out string MatchData, out ParameterValue[] Parameters) {
            GetSubscriptionPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndGetSubscriptionProperties(result);
            ExtensionSettings = retVal.ExtensionSettings;
            Description = retVal.Description;
            Active = retVal.Active;
            Status = retVal.Status;
            EventType = retVal.EventType;
            MatchData = retVal.MatchData;
            Parameters = retVal.Parameters;
            return retVal.Owner;
        }

        private System.IAsyncResult OnBeginGetSubscriptionProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string SubscriptionID = ((string)(inValues[0]));
            return this.BeginGetSubscriptionProperties(SubscriptionID, callback, asyncState);
        }

        /// <summary>
        /// The Results layout is the return value first, then the out values in declaration order:
        /// 0 Owner, 1 ExtensionSettings, 2 Description, 3 Active, 4 Status, 5 EventType, 6
        /// MatchData, 7 Parameters. GetSubscriptionPropertiesCompletedEventArgs receives this array
        /// as it is, so reordering it changes what each of its values returns.
        /// </summary>
        private object[] OnEndGetSubscriptionProperties(System.IAsyncResult result) {
            ExtensionSettings ExtensionSettings = default(ExtensionSettings);
            string Description = default(string);
            ActiveState Active = default(ActiveState);
            string Status = default(string);
            string EventType = default(string);
            string MatchData = default(string);
            ParameterValue[] Parameters = default(ParameterValue[]);
            string retVal = this.EndGetSubscriptionProperties(result, out ExtensionSettings, out Description, out Active, out Status, out EventType, out MatchData, out Parameters);
            return new object[] {
                    retVal,
                    ExtensionSettings,
                    Description,
                    Active,
                    Status,
                    EventType,
                    MatchData,
                    Parameters};
        }

        private void OnGetSubscriptionPropertiesCompleted(object state) {
            if ((this.GetSubscriptionPropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetSubscriptionPropertiesCompleted(this, new GetSubscriptionPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetSubscriptionPropertiesAsync(string SubscriptionID) {
            this.GetSubscriptionPropertiesAsync(SubscriptionID, null);
        }

        /// <summary>
        /// Reports through GetSubscriptionPropertiesCompleted with the eight-slot Results array
        /// built in OnEndGetSubscriptionProperties.
        /// </summary>
        public void GetSubscriptionPropertiesAsync(string SubscriptionID, object userState) {
            if ((this.onBeginGetSubscriptionPropertiesDelegate == null)) {
                this.onBeginGetSubscriptionPropertiesDelegate = new BeginOperationDelegate(this.OnBeginGetSubscriptionProperties);
            }
            if ((this.onEndGetSubscriptionPropertiesDelegate == null)) {
                this.onEndGetSubscriptionPropertiesDelegate = new EndOperationDelegate(this.OnEndGetSubscriptionProperties);
            }
            if ((this.onGetSubscriptionPropertiesCompletedDelegate == null)) {
                this.onGetSubscriptionPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSubscriptionPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetSubscriptionPropertiesDelegate, new object[] {
                        SubscriptionID}, this.onEndGetSubscriptionPropertiesDelegate, this.onGetSubscriptionPropertiesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetSubscriptionProperties(SetSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSubscriptionProperties(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetSubscriptionProperties(string SubscriptionID, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters, System.AsyncCallback callback, object asyncState) {
            SetSubscriptionPropertiesRequest inValue = new SetSubscriptionPropertiesRequest();
            inValue.SubscriptionID = SubscriptionID;
            inValue.ExtensionSettings = ExtensionSettings;
            inValue.Description = Description;
            inValue.EventType = EventType;
            inValue.MatchData = MatchData;
            inValue.Parameters = Parameters;
            return ((ReportingService2005Soap)(this)).BeginSetSubscriptionProperties(inValue, callback, asyncState);
        }

        SetSubscriptionPropertiesResponse ReportingService2005Soap.EndSetSubscriptionProperties(System.IAsyncResult result) {
            return base.Channel.EndSetSubscriptionProperties(result);
        }

        private void EndSetSubscriptionProperties(System.IAsyncResult result) {
            SetSubscriptionPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndSetSubscriptionProperties(result);
        }

        /// <summary>
        /// Index map: 0 SubscriptionID, 1 ExtensionSettings, 2 Description, 3 EventType, 4
        /// MatchData, 5 Parameters. This is the CreateSubscription layout with SubscriptionID in
        /// place of Report.
        /// </summary>
        private System.IAsyncResult OnBeginSetSubscriptionProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string SubscriptionID = ((string)(inValues[0]));
            ExtensionSettings ExtensionSettings = ((ExtensionSettings)(inValues[1]));
            string Description = ((string)(inValues[2]));
            string EventType = ((string)(inValues[3]));
            string MatchData = ((string)(inValues[4]));
            ParameterValue[] Parameters = ((ParameterValue[])(inValues[5]));
            return this.BeginSetSubscriptionProperties(SubscriptionID, ExtensionSettings, Description, EventType, MatchData, Parameters, callback, asyncState);
        }

        private object[] OnEndSetSubscriptionProperties(System.IAsyncResult result) {
            this.EndSetSubscriptionProperties(result);
            return null;
        }

        private void OnSetSubscriptionPropertiesCompleted(object state) {
            if ((this.SetSubscriptionPropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetSubscriptionPropertiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetSubscriptionPropertiesAsync(string SubscriptionID, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters) {
            this.SetSubscriptionPropertiesAsync(SubscriptionID, ExtensionSettings, Description, EventType, MatchData, Parameters, null);
        }

        /// <summary>
        /// Reports only through SetSubscriptionPropertiesCompleted's Error, Cancelled and
        /// UserState.
        /// </summary>
        public void SetSubscriptionPropertiesAsync(string SubscriptionID, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters, object userState) {
            if ((this.onBeginSetSubscriptionPropertiesDelegate == null)) {
                this.onBeginSetSubscriptionPropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetSubscriptionProperties);
            }
            if ((this.onEndSetSubscriptionPropertiesDelegate == null)) {
                this.onEndSetSubscriptionPropertiesDelegate = new EndOperationDelegate(this.OnEndSetSubscriptionProperties);
            }
            if ((this.onSetSubscriptionPropertiesCompletedDelegate == null)) {
                this.onSetSubscriptionPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSubscriptionPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginSetSubscriptionPropertiesDelegate, new object[] {
                        SubscriptionID,
                        ExtensionSettings,
                        Description,
                        EventType,
                        MatchData,
                        Parameters}, this.onEndSetSubscriptionPropertiesDelegate, this.onSetSubscriptionPropertiesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginCreateDataDrivenSubscription(CreateDataDrivenSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateDataDrivenSubscription(request, callback, asyncState);
        }

        private System.IAsyncResult BeginCreateDataDrivenSubscription(string Report, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters, System.AsyncCallback callback, object asyncState) {
            CreateDataDrivenSubscriptionRequest inValue = new CreateDataDrivenSubscriptionRequest();
            inValue.Report = Report;
            inValue.ExtensionSettings = ExtensionSettings;
            inValue.DataRetrievalPlan = DataRetrievalPlan;
            inValue.Description = Description;
            inValue.EventType = EventType;
            inValue.MatchData = MatchData;
            inValue.Parameters = Parameters;
            return ((ReportingService2005Soap)(this)).BeginCreateDataDrivenSubscription(inValue, callback, asyncState);
        }

        CreateDataDrivenSubscriptionResponse ReportingService2005Soap.EndCreateDataDrivenSubscription(System.IAsyncResult result) {
            return base.Channel.EndCreateDataDrivenSubscription(result);
        }

        /// <summary>
        /// Returns the SubscriptionID the response carries.
        /// </summary>
        private string EndCreateDataDrivenSubscription(System.IAsyncResult result) {
            CreateDataDrivenSubscriptionResponse retVal = ((ReportingService2005Soap)(this)).EndCreateDataDrivenSubscription(result);
            return retVal.SubscriptionID;
        }

        /// <summary>
        /// Index map: 0 Report, 1 ExtensionSettings, 2 DataRetrievalPlan, 3 Description, 4
        /// EventType, 5 MatchData, 6 Parameters.
        /// </summary>
        private System.IAsyncResult OnBeginCreateDataDrivenSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            ExtensionSettings ExtensionSettings = ((ExtensionSettings)(inValues[1]));
            DataRetrievalPlan DataRetrievalPlan = ((DataRetrievalPlan)(inValues[2]));
            string Description = ((string)(inValues[3]));
            string EventType = ((string)(inValues[4]));
            string MatchData = ((string)(inValues[5]));
            ParameterValueOrFieldReference[] Parameters = ((ParameterValueOrFieldReference[])(inValues[6]));
            return this.BeginCreateDataDrivenSubscription(Report, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters, callback, asyncState);
        }

        private object[] OnEndCreateDataDrivenSubscription(System.IAsyncResult result) {
            string retVal = this.EndCreateDataDrivenSubscription(result);
            return new object[] {
                    retVal};
        }

        private void OnCreateDataDrivenSubscriptionCompleted(object state) {
            if ((this.CreateDataDrivenSubscriptionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateDataDrivenSubscriptionCompleted(this, new CreateDataDrivenSubscriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CreateDataDrivenSubscriptionAsync(string Report, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters) {
            this.CreateDataDrivenSubscriptionAsync(Report, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters, null);
        }

        /// <summary>
        /// Reports through CreateDataDrivenSubscriptionCompleted with the SubscriptionID string at
        /// Results index 0.
        /// </summary>
        public void CreateDataDrivenSubscriptionAsync(string Report, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters, object userState) {
            if ((this.onBeginCreateDataDrivenSubscriptionDelegate == null)) {
                this.onBeginCreateDataDrivenSubscriptionDelegate = new BeginOperationDelegate(this.OnBeginCreateDataDrivenSubscription);
            }
            if ((this.onEndCreateDataDrivenSubscriptionDelegate == null)) {
                this.onEndCreateDataDrivenSubscriptionDelegate = new EndOperationDelegate(this.OnEndCreateDataDrivenSubscription);
            }
            if ((this.onCreateDataDrivenSubscriptionCompletedDelegate == null)) {
                this.onCreateDataDrivenSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateDataDrivenSubscriptionCompleted);
            }
            base.InvokeAsync(this.onBeginCreateDataDrivenSubscriptionDelegate, new object[] {
                        Report,
                        ExtensionSettings,
                        DataRetrievalPlan,
                        Description,
                        EventType,
                        MatchData,
                        Parameters}, this.onEndCreateDataDrivenSubscriptionDelegate, this.onCreateDataDrivenSubscriptionCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetDataDrivenSubscriptionProperties(GetDataDrivenSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDataDrivenSubscriptionProperties(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetDataDrivenSubscriptionProperties(string DataDrivenSubscriptionID, System.AsyncCallback callback, object asyncState) {
            GetDataDrivenSubscriptionPropertiesRequest inValue = new GetDataDrivenSubscriptionPropertiesRequest();
            inValue.DataDrivenSubscriptionID = DataDrivenSubscriptionID;
            return ((ReportingService2005Soap)(this)).BeginGetDataDrivenSubscriptionProperties(inValue, callback, asyncState);
        }

        GetDataDrivenSubscriptionPropertiesResponse ReportingService2005Soap.EndGetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
            return base.Channel.EndGetDataDrivenSubscriptionProperties(result);
        }

        /// <summary>
        /// Owner is the return value. The other eight response fields leave through out parameters
        /// in the order OnEndGetDataDrivenSubscriptionProperties packs them.
        /// </summary>
        private string EndGetDataDrivenSubscriptionProperties(System.IAsyncResult result, out ExtensionSettings ExtensionSettings, out DataRetrievalPlan DataRetrievalPlan, out string Description, out ActiveState Active, out string Status, out string EventType, out string MatchData, out ParameterValueOrFieldReference[] Parameters) {
            GetDataDrivenSubscriptionPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndGetDataDrivenSubscriptionProperties(result);
            ExtensionSettings = retVal.ExtensionSettings;
            DataRetrievalPlan = retVal.DataRetrievalPlan;
            Description = retVal.Description;
            Active = retVal.Active;
            Status = retVal.Status;
            EventType = retVal.EventType;
            MatchData = retVal.MatchData;
            Parameters = retVal.Parameters;
            return retVal.Owner;
        }

        private System.IAsyncResult OnBeginGetDataDrivenSubscriptionProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataDrivenSubscriptionID = ((string)(inValues[0]));
            return this.BeginGetDataDrivenSubscriptionProperties(DataDrivenSubscriptionID, callback, asyncState);
        }

        /// <summary>
        /// The Results layout is 0 Owner, 1 ExtensionSettings, 2 DataRetrievalPlan, 3 Description,
        /// 4 Active, 5 Status, 6 EventType, 7 MatchData, 8 Parameters. This is one slot more than
        /// GetSubscriptionProperties, because DataRetrievalPlan sits at index 2 and moves every
        /// later field up by one.
        /// </summary>
        private object[] OnEndGetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
            ExtensionSettings ExtensionSettings = default(ExtensionSettings);
            DataRetrievalPlan DataRetrievalPlan = default(DataRetrievalPlan);
            string Description = default(string);
            ActiveState Active = default(ActiveState);
            string Status = default(string);
            string EventType = default(string);
            string MatchData = default(string);
            ParameterValueOrFieldReference[] Parameters = default(ParameterValueOrFieldReference[]);
            string retVal = this.EndGetDataDrivenSubscriptionProperties(result, out ExtensionSettings, out DataRetrievalPlan, out Description, out Active, out Status, out EventType, out MatchData, out Parameters);
            return new object[] {
                    retVal,
                    ExtensionSettings,
                    DataRetrievalPlan,
                    Description,
                    Active,
                    Status,
                    EventType,
                    MatchData,
                    Parameters};
        }

        private void OnGetDataDrivenSubscriptionPropertiesCompleted(object state) {
            if ((this.GetDataDrivenSubscriptionPropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetDataDrivenSubscriptionPropertiesCompleted(this, new GetDataDrivenSubscriptionPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetDataDrivenSubscriptionPropertiesAsync(string DataDrivenSubscriptionID) {
            this.GetDataDrivenSubscriptionPropertiesAsync(DataDrivenSubscriptionID, null);
        }

        /// <summary>
        /// Reports through GetDataDrivenSubscriptionPropertiesCompleted with the nine-slot Results
        /// array built in OnEndGetDataDrivenSubscriptionProperties.
        /// </summary>
        public void GetDataDrivenSubscriptionPropertiesAsync(string DataDrivenSubscriptionID, object userState) {
            if ((this.onBeginGetDataDrivenSubscriptionPropertiesDelegate == null)) {
                this.onBeginGetDataDrivenSubscriptionPropertiesDelegate = new BeginOperationDelegate(this.OnBeginGetDataDrivenSubscriptionProperties);
            }
            if ((this.onEndGetDataDrivenSubscriptionPropertiesDelegate == null)) {
                this.onEndGetDataDrivenSubscriptionPropertiesDelegate = new EndOperationDelegate(this.OnEndGetDataDrivenSubscriptionProperties);
            }
            if ((this.onGetDataDrivenSubscriptionPropertiesCompletedDelegate == null)) {
                this.onGetDataDrivenSubscriptionPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDataDrivenSubscriptionPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetDataDrivenSubscriptionPropertiesDelegate, new object[] {
                        DataDrivenSubscriptionID}, this.onEndGetDataDrivenSubscriptionPropertiesDelegate, this.onGetDataDrivenSubscriptionPropertiesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetDataDrivenSubscriptionProperties(SetDataDrivenSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDataDrivenSubscriptionProperties(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetDataDrivenSubscriptionProperties(string DataDrivenSubscriptionID, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters, System.AsyncCallback callback, object asyncState) {
            SetDataDrivenSubscriptionPropertiesRequest inValue = new SetDataDrivenSubscriptionPropertiesRequest();
            inValue.DataDrivenSubscriptionID = DataDrivenSubscriptionID;
            inValue.ExtensionSettings = ExtensionSettings;
            inValue.DataRetrievalPlan = DataRetrievalPlan;
            inValue.Description = Description;
            inValue.EventType = EventType;
            inValue.MatchData = MatchData;
            inValue.Parameters = Parameters;
            return ((ReportingService2005Soap)(this)).BeginSetDataDrivenSubscriptionProperties(inValue, callback, asyncState);
        }

        SetDataDrivenSubscriptionPropertiesResponse ReportingService2005Soap.EndSetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
            return base.Channel.EndSetDataDrivenSubscriptionProperties(result);
        }

        private void EndSetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
            SetDataDrivenSubscriptionPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndSetDataDrivenSubscriptionProperties(result);
        }

        /// <summary>
        /// Index map: 0 DataDrivenSubscriptionID, 1 ExtensionSettings, 2 DataRetrievalPlan, 3
        /// Description, 4 EventType, 5 MatchData, 6 Parameters.
        /// </summary>
        private System.IAsyncResult OnBeginSetDataDrivenSubscriptionProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataDrivenSubscriptionID = ((string)(inValues[0]));
            ExtensionSettings ExtensionSettings = ((ExtensionSettings)(inValues[1]));
            DataRetrievalPlan DataRetrievalPlan = ((DataRetrievalPlan)(inValues[2]));
            string Description = ((string)(inValues[3]));
            string EventType = ((string)(inValues[4]));
            string MatchData = ((string)(inValues[5]));
            ParameterValueOrFieldReference[] Parameters = ((ParameterValueOrFieldReference[])(inValues[6]));
            return this.BeginSetDataDrivenSubscriptionProperties(DataDrivenSubscriptionID, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters, callback, asyncState);
        }

        private object[] OnEndSetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
            this.EndSetDataDrivenSubscriptionProperties(result);
            return null;
        }

        private void OnSetDataDrivenSubscriptionPropertiesCompleted(object state) {
            if ((this.SetDataDrivenSubscriptionPropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetDataDrivenSubscriptionPropertiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetDataDrivenSubscriptionPropertiesAsync(string DataDrivenSubscriptionID, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters) {
            this.SetDataDrivenSubscriptionPropertiesAsync(DataDrivenSubscriptionID, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters, null);
        }

        /// <summary>
        /// Reports only through SetDataDrivenSubscriptionPropertiesCompleted's Error, Cancelled and
        /// UserState.
        /// </summary>
        public void SetDataDrivenSubscriptionPropertiesAsync(string DataDrivenSubscriptionID, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters, object userState) {
            if ((this.onBeginSetDataDrivenSubscriptionPropertiesDelegate == null)) {
                this.onBeginSetDataDrivenSubscriptionPropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetDataDrivenSubscriptionProperties);
            }
            if ((this.onEndSetDataDrivenSubscriptionPropertiesDelegate == null)) {
                this.onEndSetDataDrivenSubscriptionPropertiesDelegate = new EndOperationDelegate(this.OnEndSetDataDrivenSubscriptionProperties);
            }
            if ((this.onSetDataDrivenSubscriptionPropertiesCompletedDelegate == null)) {
                this.onSetDataDrivenSubscriptionPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDataDrivenSubscriptionPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginSetDataDrivenSubscriptionPropertiesDelegate, new object[] {
                        DataDrivenSubscriptionID,
                        ExtensionSettings,
                        DataRetrievalPlan,
                        Description,
                        EventType,
                        MatchData,
                        Parameters}, this.onEndSetDataDrivenSubscriptionPropertiesDelegate, this.onSetDataDrivenSubscriptionPropertiesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginDeleteSubscription(DeleteSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteSubscription(request, callback, asyncState);
        }

        private System.IAsyncResult BeginDeleteSubscription(string SubscriptionID, System.AsyncCallback callback, object asyncState) {
            DeleteSubscriptionRequest inValue = new DeleteSubscriptionRequest();
            inValue.SubscriptionID = SubscriptionID;
            return ((ReportingService2005Soap)(this)).BeginDeleteSubscription(inValue, callback, asyncState);
        }

        DeleteSubscriptionResponse ReportingService2005Soap.EndDeleteSubscription(System.IAsyncResult result) {
            return base.Channel.EndDeleteSubscription(result);
        }

        private void EndDeleteSubscription(System.IAsyncResult result) {
            DeleteSubscriptionResponse retVal = ((ReportingService2005Soap)(this)).EndDeleteSubscription(result);
        }

        private System.IAsyncResult OnBeginDeleteSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string SubscriptionID = ((string)(inValues[0]));
            return this.BeginDeleteSubscription(SubscriptionID, callback, asyncState);
        }

        private object[] OnEndDeleteSubscription(System.IAsyncResult result) {
            this.EndDeleteSubscription(result);
            return null;
        }

        private void OnDeleteSubscriptionCompleted(object state) {
            if ((this.DeleteSubscriptionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteSubscriptionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void DeleteSubscriptionAsync(string SubscriptionID) {
            this.DeleteSubscriptionAsync(SubscriptionID, null);
        }

        /// <summary>
        /// Reports only through DeleteSubscriptionCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void DeleteSubscriptionAsync(string SubscriptionID, object userState) {
            if ((this.onBeginDeleteSubscriptionDelegate == null)) {
                this.onBeginDeleteSubscriptionDelegate = new BeginOperationDelegate(this.OnBeginDeleteSubscription);
            }
            if ((this.onEndDeleteSubscriptionDelegate == null)) {
                this.onEndDeleteSubscriptionDelegate = new EndOperationDelegate(this.OnEndDeleteSubscription);
            }
            if ((this.onDeleteSubscriptionCompletedDelegate == null)) {
                this.onDeleteSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteSubscriptionCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteSubscriptionDelegate, new object[] {
                        SubscriptionID}, this.onEndDeleteSubscriptionDelegate, this.onDeleteSubscriptionCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginListExtensions(ListExtensionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListExtensions(request, callback, asyncState);
        }

        private System.IAsyncResult BeginListExtensions(ExtensionTypeEnum ExtensionType, System.AsyncCallback callback, object asyncState) {
            ListExtensionsRequest inValue = new ListExtensionsRequest();
            inValue.ExtensionType = ExtensionType;
            return ((ReportingService2005Soap)(this)).BeginListExtensions(inValue, callback, asyncState);
        }

        ListExtensionsResponse ReportingService2005Soap.EndListExtensions(System.IAsyncResult result) {
            return base.Channel.EndListExtensions(result);
        }

        private Extension[] EndListExtensions(System.IAsyncResult result) {
            ListExtensionsResponse retVal = ((ReportingService2005Soap)(this)).EndListExtensions(result);
            return retVal.Extensions;
        }

        private System.IAsyncResult OnBeginListExtensions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxing needs an ExtensionTypeEnum here, not its underlying integer.
            ExtensionTypeEnum ExtensionType = ((ExtensionTypeEnum)(inValues[0]));
            return this.BeginListExtensions(ExtensionType, callback, asyncState);
        }

        private object[] OnEndListExtensions(System.IAsyncResult result) {
            Extension[] retVal = this.EndListExtensions(result);
            return new object[] {
                    retVal};
        }

        private void OnListExtensionsCompleted(object state) {
            if ((this.ListExtensionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListExtensionsCompleted(this, new ListExtensionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ListExtensionsAsync(ExtensionTypeEnum ExtensionType) {
            this.ListExtensionsAsync(ExtensionType, null);
        }

        /// <summary>
        /// Reports through ListExtensionsCompleted with the Extension array at Results index 0.
        /// </summary>
        public void ListExtensionsAsync(ExtensionTypeEnum ExtensionType, object userState) {
            if ((this.onBeginListExtensionsDelegate == null)) {
                this.onBeginListExtensionsDelegate = new BeginOperationDelegate(this.OnBeginListExtensions);
            }
            if ((this.onEndListExtensionsDelegate == null)) {
                this.onEndListExtensionsDelegate = new EndOperationDelegate(this.OnEndListExtensions);
            }
            if ((this.onListExtensionsCompletedDelegate == null)) {
                this.onListExtensionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListExtensionsCompleted);
            }
            base.InvokeAsync(this.onBeginListExtensionsDelegate, new object[] {
                        ExtensionType}, this.onEndListExtensionsDelegate, this.onListExtensionsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetSystemProperties(GetSystemPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemProperties(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetSystemProperties(Property[] Properties, System.AsyncCallback callback, object asyncState) {
            GetSystemPropertiesRequest inValue = new GetSystemPropertiesRequest();
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginGetSystemProperties(inValue, callback, asyncState);
        }

        GetSystemPropertiesResponse ReportingService2005Soap.EndGetSystemProperties(System.IAsyncResult result) {
            return base.Channel.EndGetSystemProperties(result);
        }

        /// <summary>
        /// Returns the Values field, not the Properties array that was sent.
        /// </summary>
        private Property[] EndGetSystemProperties(System.IAsyncResult result) {
            GetSystemPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndGetSystemProperties(result);
            return retVal.Values;
        }

        private System.IAsyncResult OnBeginGetSystemProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Property[] Properties = ((Property[])(inValues[0]));
            return this.BeginGetSystemProperties(Properties, callback, asyncState);
        }

        private object[] OnEndGetSystemProperties(System.IAsyncResult result) {
            Property[] retVal = this.EndGetSystemProperties(result);
            return new object[] {
                    retVal};
        }

        private void OnGetSystemPropertiesCompleted(object state) {
            if ((this.GetSystemPropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetSystemPropertiesCompleted(this, new GetSystemPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetSystemPropertiesAsync(Property[] Properties) {
            this.GetSystemPropertiesAsync(Properties, null);
        }

        /// <summary>
        /// Reports through GetSystemPropertiesCompleted with the returned Property array at Results
        /// index 0.
        /// </summary>
        public void GetSystemPropertiesAsync(Property[] Properties, object userState) {
            if ((this.onBeginGetSystemPropertiesDelegate == null)) {
                this.onBeginGetSystemPropertiesDelegate = new BeginOperationDelegate(this.OnBeginGetSystemProperties);
            }
            if ((this.onEndGetSystemPropertiesDelegate == null)) {
                this.onEndGetSystemPropertiesDelegate = new EndOperationDelegate(this.OnEndGetSystemProperties);
            }
            if ((this.onGetSystemPropertiesCompletedDelegate == null)) {
                this.onGetSystemPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetSystemPropertiesDelegate, new object[] {
                        Properties}, this.onEndGetSystemPropertiesDelegate, this.onGetSystemPropertiesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetSystemProperties(SetSystemPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSystemProperties(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetSystemProperties(Property[] Properties, System.AsyncCallback callback, object asyncState) {
            SetSystemPropertiesRequest inValue = new SetSystemPropertiesRequest();
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginSetSystemProperties(inValue, callback, asyncState);
        }

        SetSystemPropertiesResponse ReportingService2005Soap.EndSetSystemProperties(System.IAsyncResult result) {
            return base.Channel.EndSetSystemProperties(result);
        }

        private void EndSetSystemProperties(System.IAsyncResult result) {
            SetSystemPropertiesResponse retVal = ((ReportingService2005Soap)(this)).EndSetSystemProperties(result);
        }

        private System.IAsyncResult OnBeginSetSystemProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Property[] Properties = ((Property[])(inValues[0]));
            return this.BeginSetSystemProperties(Properties, callback, asyncState);
        }

        private object[] OnEndSetSystemProperties(System.IAsyncResult result) {
            this.EndSetSystemProperties(result);
            return null;
        }

        private void OnSetSystemPropertiesCompleted(object state) {
            if ((this.SetSystemPropertiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetSystemPropertiesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetSystemPropertiesAsync(Property[] Properties) {
            this.SetSystemPropertiesAsync(Properties, null);
        }

        /// <summary>
        /// Reports only through SetSystemPropertiesCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void SetSystemPropertiesAsync(Property[] Properties, object userState) {
            if ((this.onBeginSetSystemPropertiesDelegate == null)) {
                this.onBeginSetSystemPropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetSystemProperties);
            }
            if ((this.onEndSetSystemPropertiesDelegate == null)) {
                this.onEndSetSystemPropertiesDelegate = new EndOperationDelegate(this.OnEndSetSystemProperties);
            }
            if ((this.onSetSystemPropertiesCompletedDelegate == null)) {
                this.onSetSystemPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSystemPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginSetSystemPropertiesDelegate, new object[] {
                        Properties}, this.onEndSetSystemPropertiesDelegate, this.onSetSystemPropertiesCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetExecutionOptions(GetExecutionOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetExecutionOptions(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetExecutionOptions(string Report, System.AsyncCallback callback, object asyncState) {
            GetExecutionOptionsRequest inValue = new GetExecutionOptionsRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginGetExecutionOptions(inValue, callback, asyncState);
        }

        GetExecutionOptionsResponse ReportingService2005Soap.EndGetExecutionOptions(System.IAsyncResult result) {
            return base.Channel.EndGetExecutionOptions(result);
        }

        /// <summary>
        /// ExecutionSetting is the return value and the response's Item is the out value.
        /// </summary>
        private ExecutionSettingEnum EndGetExecutionOptions(System.IAsyncResult result, out ScheduleDefinitionOrReference Item) {
            GetExecutionOptionsResponse retVal = ((ReportingService2005Soap)(this)).EndGetExecutionOptions(result);
            Item = retVal.Item;
            return retVal.ExecutionSetting;
        }

        private System.IAsyncResult OnBeginGetExecutionOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginGetExecutionOptions(Report, callback, asyncState);
        }

        /// <summary>
        /// Results holds the ExecutionSettingEnum at index 0 and the ScheduleDefinitionOrReference
        /// at index 1.
        /// </summary>
        private object[] OnEndGetExecutionOptions(System.IAsyncResult result) {
            ScheduleDefinitionOrReference Item = default(ScheduleDefinitionOrReference);
            ExecutionSettingEnum retVal = this.EndGetExecutionOptions(result, out Item);
            return new object[] {
                    retVal,
                    Item};
        }

        private void OnGetExecutionOptionsCompleted(object state) {
            if ((this.GetExecutionOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetExecutionOptionsCompleted(this, new GetExecutionOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetExecutionOptionsAsync(string Report) {
            this.GetExecutionOptionsAsync(Report, null);
        }

        /// <summary>
        /// Reports through GetExecutionOptionsCompleted with the two-slot Results array built in
        /// OnEndGetExecutionOptions.
        /// </summary>
        public void GetExecutionOptionsAsync(string Report, object userState) {
            if ((this.onBeginGetExecutionOptionsDelegate == null)) {
                this.onBeginGetExecutionOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetExecutionOptions);
            }
            if ((this.onEndGetExecutionOptionsDelegate == null)) {
                this.onEndGetExecutionOptionsDelegate = new EndOperationDelegate(this.OnEndGetExecutionOptions);
            }
            if ((this.onGetExecutionOptionsCompletedDelegate == null)) {
                this.onGetExecutionOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetExecutionOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetExecutionOptionsDelegate, new object[] {
                        Report}, this.onEndGetExecutionOptionsDelegate, this.onGetExecutionOptionsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetExecutionOptions(SetExecutionOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetExecutionOptions(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetExecutionOptions(string Report, ExecutionSettingEnum ExecutionSetting, ScheduleDefinitionOrReference Item, System.AsyncCallback callback, object asyncState) {
            SetExecutionOptionsRequest inValue = new SetExecutionOptionsRequest();
            inValue.Report = Report;
            inValue.ExecutionSetting = ExecutionSetting;
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginSetExecutionOptions(inValue, callback, asyncState);
        }

        SetExecutionOptionsResponse ReportingService2005Soap.EndSetExecutionOptions(System.IAsyncResult result) {
            return base.Channel.EndSetExecutionOptions(result);
        }

        private void EndSetExecutionOptions(System.IAsyncResult result) {
            SetExecutionOptionsResponse retVal = ((ReportingService2005Soap)(this)).EndSetExecutionOptions(result);
        }

        private System.IAsyncResult OnBeginSetExecutionOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            // Unboxing needs an ExecutionSettingEnum at index 1. The index map is 0 Report, 1
            // ExecutionSetting, 2 Item.
            ExecutionSettingEnum ExecutionSetting = ((ExecutionSettingEnum)(inValues[1]));
            ScheduleDefinitionOrReference Item = ((ScheduleDefinitionOrReference)(inValues[2]));
            return this.BeginSetExecutionOptions(Report, ExecutionSetting, Item, callback, asyncState);
        }

        private object[] OnEndSetExecutionOptions(System.IAsyncResult result) {
            this.EndSetExecutionOptions(result);
            return null;
        }

        private void OnSetExecutionOptionsCompleted(object state) {
            if ((this.SetExecutionOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetExecutionOptionsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetExecutionOptionsAsync(string Report, ExecutionSettingEnum ExecutionSetting, ScheduleDefinitionOrReference Item) {
            this.SetExecutionOptionsAsync(Report, ExecutionSetting, Item, null);
        }

        /// <summary>
        /// Reports only through SetExecutionOptionsCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void SetExecutionOptionsAsync(string Report, ExecutionSettingEnum ExecutionSetting, ScheduleDefinitionOrReference Item, object userState) {
            if ((this.onBeginSetExecutionOptionsDelegate == null)) {
                this.onBeginSetExecutionOptionsDelegate = new BeginOperationDelegate(this.OnBeginSetExecutionOptions);
            }
            if ((this.onEndSetExecutionOptionsDelegate == null)) {
                this.onEndSetExecutionOptionsDelegate = new EndOperationDelegate(this.OnEndSetExecutionOptions);
            }
            if ((this.onSetExecutionOptionsCompletedDelegate == null)) {
                this.onSetExecutionOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetExecutionOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginSetExecutionOptionsDelegate, new object[] {
                        Report,
                        ExecutionSetting,
                        Item}, this.onEndSetExecutionOptionsDelegate, this.onSetExecutionOptionsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetCacheOptions(GetCacheOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCacheOptions(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetCacheOptions(string Report, System.AsyncCallback callback, object asyncState) {
            GetCacheOptionsRequest inValue = new GetCacheOptionsRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginGetCacheOptions(inValue, callback, asyncState);
        }

        GetCacheOptionsResponse ReportingService2005Soap.EndGetCacheOptions(System.IAsyncResult result) {
            return base.Channel.EndGetCacheOptions(result);
        }

        /// <summary>
        /// CacheReport is the return value and the response's Item is the out value.
        /// </summary>
        private bool EndGetCacheOptions(System.IAsyncResult result, out ExpirationDefinition Item) {
            GetCacheOptionsResponse retVal = ((ReportingService2005Soap)(this)).EndGetCacheOptions(result);
            Item = retVal.Item;
            return retVal.CacheReport;
        }

        private System.IAsyncResult OnBeginGetCacheOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginGetCacheOptions(Report, callback, asyncState);
        }

        /// <summary>
        /// Results holds CacheReport, boxed as a bool, at index 0 and the ExpirationDefinition at
        /// index 1.
        /// </summary>
        private object[] OnEndGetCacheOptions(System.IAsyncResult result) {
            ExpirationDefinition Item = default(ExpirationDefinition);
            bool retVal = this.EndGetCacheOptions(result, out Item);
            return new object[] {
                    retVal,
                    Item};
        }

        private void OnGetCacheOptionsCompleted(object state) {
            if ((this.GetCacheOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetCacheOptionsCompleted(this, new GetCacheOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetCacheOptionsAsync(string Report) {
            this.GetCacheOptionsAsync(Report, null);
        }

        /// <summary>
        /// Reports through GetCacheOptionsCompleted with the two-slot Results array built in
        /// OnEndGetCacheOptions.
        /// </summary>
        public void GetCacheOptionsAsync(string Report, object userState) {
            if ((this.onBeginGetCacheOptionsDelegate == null)) {
                this.onBeginGetCacheOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetCacheOptions);
            }
            if ((this.onEndGetCacheOptionsDelegate == null)) {
                this.onEndGetCacheOptionsDelegate = new EndOperationDelegate(this.OnEndGetCacheOptions);
            }
            if ((this.onGetCacheOptionsCompletedDelegate == null)) {
                this.onGetCacheOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCacheOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetCacheOptionsDelegate, new object[] {
                        Report}, this.onEndGetCacheOptionsDelegate, this.onGetCacheOptionsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetCacheOptions(SetCacheOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetCacheOptions(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetCacheOptions(string Report, bool CacheReport, ExpirationDefinition Item, System.AsyncCallback callback, object asyncState) {
            SetCacheOptionsRequest inValue = new SetCacheOptionsRequest();
            inValue.Report = Report;
            inValue.CacheReport = CacheReport;
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginSetCacheOptions(inValue, callback, asyncState);
        }

        SetCacheOptionsResponse ReportingService2005Soap.EndSetCacheOptions(System.IAsyncResult result) {
            return base.Channel.EndSetCacheOptions(result);
        }

        private void EndSetCacheOptions(System.IAsyncResult result) {
            SetCacheOptionsResponse retVal = ((ReportingService2005Soap)(this)).EndSetCacheOptions(result);
        }

        /// <summary>
        /// Index map: 0 Report, 1 CacheReport as a boxed bool, 2 Item.
        /// </summary>
        private System.IAsyncResult OnBeginSetCacheOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            bool CacheReport = ((bool)(inValues[1]));
            ExpirationDefinition Item = ((ExpirationDefinition)(inValues[2]));
            return this.BeginSetCacheOptions(Report, CacheReport, Item, callback, asyncState);
        }

        private object[] OnEndSetCacheOptions(System.IAsyncResult result) {
            this.EndSetCacheOptions(result);
            return null;
        }

        private void OnSetCacheOptionsCompleted(object state) {
            if ((this.SetCacheOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetCacheOptionsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetCacheOptionsAsync(string Report, bool CacheReport, ExpirationDefinition Item) {
            this.SetCacheOptionsAsync(Report, CacheReport, Item, null);
        }

        /// <summary>
        /// Reports only through SetCacheOptionsCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void SetCacheOptionsAsync(string Report, bool CacheReport, ExpirationDefinition Item, object userState) {
            if ((this.onBeginSetCacheOptionsDelegate == null)) {
                this.onBeginSetCacheOptionsDelegate = new BeginOperationDelegate(this.OnBeginSetCacheOptions);
            }
            if ((this.onEndSetCacheOptionsDelegate == null)) {
                this.onEndSetCacheOptionsDelegate = new EndOperationDelegate(this.OnEndSetCacheOptions);
            }
            if ((this.onSetCacheOptionsCompletedDelegate == null)) {
                this.onSetCacheOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetCacheOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginSetCacheOptionsDelegate, new object[] {
                        Report,
                        CacheReport,
                        Item}, this.onEndSetCacheOptionsDelegate, this.onSetCacheOptionsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginFlushCache(FlushCacheRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFlushCache(request, callback, asyncState);
        }

        private System.IAsyncResult BeginFlushCache(string Report, System.AsyncCallback callback, object asyncState) {
            FlushCacheRequest inValue = new FlushCacheRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginFlushCache(inValue, callback, asyncState);
        }

        FlushCacheResponse ReportingService2005Soap.EndFlushCache(System.IAsyncResult result) {
            return base.Channel.EndFlushCache(result);
        }

        private void EndFlushCache(System.IAsyncResult result) {
            FlushCacheResponse retVal = ((ReportingService2005Soap)(this)).EndFlushCache(result);
        }

        private System.IAsyncResult OnBeginFlushCache(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginFlushCache(Report, callback, asyncState);
        }

        private object[] OnEndFlushCache(System.IAsyncResult result) {
            this.EndFlushCache(result);
            return null;
        }

        private void OnFlushCacheCompleted(object state) {
            if ((this.FlushCacheCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.FlushCacheCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void FlushCacheAsync(string Report) {
            this.FlushCacheAsync(Report, null);
        }

        /// <summary>
        /// Reports only through FlushCacheCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void FlushCacheAsync(string Report, object userState) {
            if ((this.onBeginFlushCacheDelegate == null)) {
                this.onBeginFlushCacheDelegate = new BeginOperationDelegate(this.OnBeginFlushCache);
            }
            if ((this.onEndFlushCacheDelegate == null)) {
                this.onEndFlushCacheDelegate = new EndOperationDelegate(this.OnEndFlushCache);
            }
            if ((this.onFlushCacheCompletedDelegate == null)) {
                this.onFlushCacheCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFlushCacheCompleted);
            }
            base.InvokeAsync(this.onBeginFlushCacheDelegate, new object[] {
                        Report}, this.onEndFlushCacheDelegate, this.onFlushCacheCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginUpdateReportExecutionSnapshot(UpdateReportExecutionSnapshotRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateReportExecutionSnapshot(request, callback, asyncState);
        }

        private System.IAsyncResult BeginUpdateReportExecutionSnapshot(string Report, System.AsyncCallback callback, object asyncState) {
            UpdateReportExecutionSnapshotRequest inValue = new UpdateReportExecutionSnapshotRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginUpdateReportExecutionSnapshot(inValue, callback, asyncState);
        }

        UpdateReportExecutionSnapshotResponse ReportingService2005Soap.EndUpdateReportExecutionSnapshot(System.IAsyncResult result) {
            return base.Channel.EndUpdateReportExecutionSnapshot(result);
        }

        private void EndUpdateReportExecutionSnapshot(System.IAsyncResult result) {
            UpdateReportExecutionSnapshotResponse retVal = ((ReportingService2005Soap)(this)).EndUpdateReportExecutionSnapshot(result);
        }

        private System.IAsyncResult OnBeginUpdateReportExecutionSnapshot(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginUpdateReportExecutionSnapshot(Report, callback, asyncState);
        }

        private object[] OnEndUpdateReportExecutionSnapshot(System.IAsyncResult result) {
            this.EndUpdateReportExecutionSnapshot(result);
            return null;
        }

        private void OnUpdateReportExecutionSnapshotCompleted(object state) {
            if ((this.UpdateReportExecutionSnapshotCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UpdateReportExecutionSnapshotCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void UpdateReportExecutionSnapshotAsync(string Report) {
            this.UpdateReportExecutionSnapshotAsync(Report, null);
        }

        /// <summary>
        /// Reports only through UpdateReportExecutionSnapshotCompleted's Error, Cancelled and
        /// UserState.
        /// </summary>
        public void UpdateReportExecutionSnapshotAsync(string Report, object userState) {
            if ((this.onBeginUpdateReportExecutionSnapshotDelegate == null)) {
                this.onBeginUpdateReportExecutionSnapshotDelegate = new BeginOperationDelegate(this.OnBeginUpdateReportExecutionSnapshot);
            }
            if ((this.onEndUpdateReportExecutionSnapshotDelegate == null)) {
                this.onEndUpdateReportExecutionSnapshotDelegate = new EndOperationDelegate(this.OnEndUpdateReportExecutionSnapshot);
            }
            if ((this.onUpdateReportExecutionSnapshotCompletedDelegate == null)) {
                this.onUpdateReportExecutionSnapshotCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateReportExecutionSnapshotCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateReportExecutionSnapshotDelegate, new object[] {
                        Report}, this.onEndUpdateReportExecutionSnapshotDelegate, this.onUpdateReportExecutionSnapshotCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginListReportHistory(ListReportHistoryRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListReportHistory(request, callback, asyncState);
        }

        private System.IAsyncResult BeginListReportHistory(string Report, System.AsyncCallback callback, object asyncState) {
            ListReportHistoryRequest inValue = new ListReportHistoryRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginListReportHistory(inValue, callback, asyncState);
        }

        ListReportHistoryResponse ReportingService2005Soap.EndListReportHistory(System.IAsyncResult result) {
            return base.Channel.EndListReportHistory(result);
        }

        /// <summary>
        /// Returns the ReportHistory field of the response.
        /// </summary>
        private ReportHistorySnapshot[] EndListReportHistory(System.IAsyncResult result) {
            ListReportHistoryResponse retVal = ((ReportingService2005Soap)(this)).EndListReportHistory(result);
            return retVal.ReportHistory;
        }

        private System.IAsyncResult OnBeginListReportHistory(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginListReportHistory(Report, callback, asyncState);
        }

        private object[] OnEndListReportHistory(System.IAsyncResult result) {
            ReportHistorySnapshot[] retVal = this.EndListReportHistory(result);
            return new object[] {
                    retVal};
        }

        private void OnListReportHistoryCompleted(object state) {
            if ((this.ListReportHistoryCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListReportHistoryCompleted(this, new ListReportHistoryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ListReportHistoryAsync(string Report) {
            this.ListReportHistoryAsync(Report, null);
        }

        /// <summary>
        /// Reports through ListReportHistoryCompleted with the ReportHistorySnapshot array at
        /// Results index 0.
        /// </summary>
        public void ListReportHistoryAsync(string Report, object userState) {
            if ((this.onBeginListReportHistoryDelegate == null)) {
                this.onBeginListReportHistoryDelegate = new BeginOperationDelegate(this.OnBeginListReportHistory);
            }
            if ((this.onEndListReportHistoryDelegate == null)) {
                this.onEndListReportHistoryDelegate = new EndOperationDelegate(this.OnEndListReportHistory);
            }
            if ((this.onListReportHistoryCompletedDelegate == null)) {
                this.onListReportHistoryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListReportHistoryCompleted);
            }
            base.InvokeAsync(this.onBeginListReportHistoryDelegate, new object[] {
                        Report}, this.onEndListReportHistoryDelegate, this.onListReportHistoryCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginCreateReportHistorySnapshot(CreateReportHistorySnapshotRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateReportHistorySnapshot(request, callback, asyncState);
        }

        private System.IAsyncResult BeginCreateReportHistorySnapshot(string Report, System.AsyncCallback callback, object asyncState) {
            CreateReportHistorySnapshotRequest inValue = new CreateReportHistorySnapshotRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginCreateReportHistorySnapshot(inValue, callback, asyncState);
        }

        CreateReportHistorySnapshotResponse ReportingService2005Soap.EndCreateReportHistorySnapshot(System.IAsyncResult result) {
            return base.Channel.EndCreateReportHistorySnapshot(result);
        }

        /// <summary>
        /// HistoryID is the return value and Warnings is the out value.
        /// </summary>
        private string EndCreateReportHistorySnapshot(System.IAsyncResult result, out Warning[] Warnings) {
            CreateReportHistorySnapshotResponse retVal = ((ReportingService2005Soap)(this)).EndCreateReportHistorySnapshot(result);
            Warnings = retVal.Warnings;
            return retVal.HistoryID;
        }

        private System.IAsyncResult OnBeginCreateReportHistorySnapshot(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginCreateReportHistorySnapshot(Report, callback, asyncState);
        }

        /// <summary>
        /// Results holds HistoryID at index 0 and the Warning array at index 1.
        /// </summary>
        private object[] OnEndCreateReportHistorySnapshot(System.IAsyncResult result) {
            Warning[] Warnings = default(Warning[]);
            string retVal = this.EndCreateReportHistorySnapshot(result, out Warnings);
            return new object[] {
                    retVal,
                    Warnings};
        }

        private void OnCreateReportHistorySnapshotCompleted(object state) {
            if ((this.CreateReportHistorySnapshotCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateReportHistorySnapshotCompleted(this, new CreateReportHistorySnapshotCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CreateReportHistorySnapshotAsync(string Report) {
            this.CreateReportHistorySnapshotAsync(Report, null);
        }

        /// <summary>
        /// Reports through CreateReportHistorySnapshotCompleted with the two-slot Results array
        /// built in OnEndCreateReportHistorySnapshot.
        /// </summary>
        public void CreateReportHistorySnapshotAsync(string Report, object userState) {
            if ((this.onBeginCreateReportHistorySnapshotDelegate == null)) {
                this.onBeginCreateReportHistorySnapshotDelegate = new BeginOperationDelegate(this.OnBeginCreateReportHistorySnapshot);
            }
            if ((this.onEndCreateReportHistorySnapshotDelegate == null)) {
                this.onEndCreateReportHistorySnapshotDelegate = new EndOperationDelegate(this.OnEndCreateReportHistorySnapshot);
            }
            if ((this.onCreateReportHistorySnapshotCompletedDelegate == null)) {
                this.onCreateReportHistorySnapshotCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateReportHistorySnapshotCompleted);
            }
            base.InvokeAsync(this.onBeginCreateReportHistorySnapshotDelegate, new object[] {
                        Report}, this.onEndCreateReportHistorySnapshotDelegate, this.onCreateReportHistorySnapshotCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginDeleteReportHistorySnapshot(DeleteReportHistorySnapshotRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteReportHistorySnapshot(request, callback, asyncState);
        }

        private System.IAsyncResult BeginDeleteReportHistorySnapshot(string Report, string HistoryID, System.AsyncCallback callback, object asyncState) {
            DeleteReportHistorySnapshotRequest inValue = new DeleteReportHistorySnapshotRequest();
            inValue.Report = Report;
            inValue.HistoryID = HistoryID;
            return ((ReportingService2005Soap)(this)).BeginDeleteReportHistorySnapshot(inValue, callback, asyncState);
        }

        DeleteReportHistorySnapshotResponse ReportingService2005Soap.EndDeleteReportHistorySnapshot(System.IAsyncResult result) {
            return base.Channel.EndDeleteReportHistorySnapshot(result);
        }

        private void EndDeleteReportHistorySnapshot(System.IAsyncResult result) {
            DeleteReportHistorySnapshotResponse retVal = ((ReportingService2005Soap)(this)).EndDeleteReportHistorySnapshot(result);
        }

        /// <summary>
        /// Index map: 0 Report, 1 HistoryID, both strings.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteReportHistorySnapshot(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string HistoryID = ((string)(inValues[1]));
            return this.BeginDeleteReportHistorySnapshot(Report, HistoryID, callback, asyncState);
        }

        private object[] OnEndDeleteReportHistorySnapshot(System.IAsyncResult result) {
            this.EndDeleteReportHistorySnapshot(result);
            return null;
        }

        private void OnDeleteReportHistorySnapshotCompleted(object state) {
            if ((this.DeleteReportHistorySnapshotCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteReportHistorySnapshotCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void DeleteReportHistorySnapshotAsync(string Report, string HistoryID) {
            this.DeleteReportHistorySnapshotAsync(Report, HistoryID, null);
        }

        /// <summary>
        /// Reports only through DeleteReportHistorySnapshotCompleted's Error, Cancelled and
        /// UserState.
        /// </summary>
        public void DeleteReportHistorySnapshotAsync(string Report, string HistoryID, object userState) {
            if ((this.onBeginDeleteReportHistorySnapshotDelegate == null)) {
                this.onBeginDeleteReportHistorySnapshotDelegate = new BeginOperationDelegate(this.OnBeginDeleteReportHistorySnapshot);
            }
            if ((this.onEndDeleteReportHistorySnapshotDelegate == null)) {
                this.onEndDeleteReportHistorySnapshotDelegate = new EndOperationDelegate(this.OnEndDeleteReportHistorySnapshot);
            }
            if ((this.onDeleteReportHistorySnapshotCompletedDelegate == null)) {
                this.onDeleteReportHistorySnapshotCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteReportHistorySnapshotCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteReportHistorySnapshotDelegate, new object[] {
                        Report,
                        HistoryID}, this.onEndDeleteReportHistorySnapshotDelegate, this.onDeleteReportHistorySnapshotCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetReportHistoryOptions(GetReportHistoryOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportHistoryOptions(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetReportHistoryOptions(string Report, System.AsyncCallback callback, object asyncState) {
            GetReportHistoryOptionsRequest inValue = new GetReportHistoryOptionsRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginGetReportHistoryOptions(inValue, callback, asyncState);
        }

        GetReportHistoryOptionsResponse ReportingService2005Soap.EndGetReportHistoryOptions(System.IAsyncResult result) {
            return base.Channel.EndGetReportHistoryOptions(result);
        }

        /// <summary>
        /// EnableManualSnapshotCreation is the return value; KeepExecutionSnapshots and Item are
        /// out values, in that order.
        /// </summary>
        private bool EndGetReportHistoryOptions(System.IAsyncResult result, out bool KeepExecutionSnapshots, out ScheduleDefinitionOrReference Item) {
            GetReportHistoryOptionsResponse retVal = ((ReportingService2005Soap)(this)).EndGetReportHistoryOptions(result);
            KeepExecutionSnapshots = retVal.KeepExecutionSnapshots;
            Item = retVal.Item;
            return retVal.EnableManualSnapshotCreation;
        }

        private System.IAsyncResult OnBeginGetReportHistoryOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginGetReportHistoryOptions(Report, callback, asyncState);
        }

        /// <summary>
        /// Results holds EnableManualSnapshotCreation at index 0, KeepExecutionSnapshots at index 1
        /// and the ScheduleDefinitionOrReference at index 2. Indexes 0 and 1 are both bools, so
        /// swapping them still compiles and casts without error while returning the wrong flag.
        /// </summary>
        private object[] OnEndGetReportHistoryOptions(System.IAsyncResult result) {
            bool KeepExecutionSnapshots = default(bool);
            ScheduleDefinitionOrReference Item = default(ScheduleDefinitionOrReference);
            bool retVal = this.EndGetReportHistoryOptions(result, out KeepExecutionSnapshots, out Item);
            return new object[] {
                    retVal,
                    KeepExecutionSnapshots,
                    Item};
        }

        private void OnGetReportHistoryOptionsCompleted(object state) {
            if ((this.GetReportHistoryOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportHistoryOptionsCompleted(this, new GetReportHistoryOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetReportHistoryOptionsAsync(string Report) {
            this.GetReportHistoryOptionsAsync(Report, null);
        }

        /// <summary>
        /// Reports through GetReportHistoryOptionsCompleted with the three-slot Results array built
        /// in OnEndGetReportHistoryOptions.
        /// </summary>
        public void GetReportHistoryOptionsAsync(string Report, object userState) {
            if ((this.onBeginGetReportHistoryOptionsDelegate == null)) {
                this.onBeginGetReportHistoryOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetReportHistoryOptions);
            }
            if ((this.onEndGetReportHistoryOptionsDelegate == null)) {
                this.onEndGetReportHistoryOptionsDelegate = new EndOperationDelegate(this.OnEndGetReportHistoryOptions);
            }
            if ((this.onGetReportHistoryOptionsCompletedDelegate == null)) {
                this.onGetReportHistoryOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportHistoryOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportHistoryOptionsDelegate, new object[] {
                        Report}, this.onEndGetReportHistoryOptionsDelegate, this.onGetReportHistoryOptionsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetReportHistoryOptions(SetReportHistoryOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetReportHistoryOptions(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetReportHistoryOptions(string Report, bool EnableManualSnapshotCreation, bool KeepExecutionSnapshots, ScheduleDefinitionOrReference Item, System.AsyncCallback callback, object asyncState) {
            SetReportHistoryOptionsRequest inValue = new SetReportHistoryOptionsRequest();
            inValue.Report = Report;
            inValue.EnableManualSnapshotCreation = EnableManualSnapshotCreation;
            inValue.KeepExecutionSnapshots = KeepExecutionSnapshots;
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginSetReportHistoryOptions(inValue, callback, asyncState);
        }

        SetReportHistoryOptionsResponse ReportingService2005Soap.EndSetReportHistoryOptions(System.IAsyncResult result) {
            return base.Channel.EndSetReportHistoryOptions(result);
        }

        private void EndSetReportHistoryOptions(System.IAsyncResult result) {
            SetReportHistoryOptionsResponse retVal = ((ReportingService2005Soap)(this)).EndSetReportHistoryOptions(result);
        }

        /// <summary>
        /// Index map: 0 Report, 1 EnableManualSnapshotCreation, 2 KeepExecutionSnapshots, 3 Item.
        /// Slots 1 and 2 are both bools, so the cast does not catch a swap.
        /// </summary>
        private System.IAsyncResult OnBeginSetReportHistoryOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            bool EnableManualSnapshotCreation = ((bool)(inValues[1]));
            bool KeepExecutionSnapshots = ((bool)(inValues[2]));
            ScheduleDefinitionOrReference Item = ((ScheduleDefinitionOrReference)(inValues[3]));
            return this.BeginSetReportHistoryOptions(Report, EnableManualSnapshotCreation, KeepExecutionSnapshots, Item, callback, asyncState);
        }

        private object[] OnEndSetReportHistoryOptions(System.IAsyncResult result) {
            this.EndSetReportHistoryOptions(result);
            return null;
        }

        private void OnSetReportHistoryOptionsCompleted(object state) {
            if ((this.SetReportHistoryOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetReportHistoryOptionsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetReportHistoryOptionsAsync(string Report, bool EnableManualSnapshotCreation, bool KeepExecutionSnapshots, ScheduleDefinitionOrReference Item) {
            this.SetReportHistoryOptionsAsync(Report, EnableManualSnapshotCreation, KeepExecutionSnapshots, Item, null);
        }

        /// <summary>
        /// Reports only through SetReportHistoryOptionsCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void SetReportHistoryOptionsAsync(string Report, bool EnableManualSnapshotCreation, bool KeepExecutionSnapshots, ScheduleDefinitionOrReference Item, object userState) {
            if ((this.onBeginSetReportHistoryOptionsDelegate == null)) {
                this.onBeginSetReportHistoryOptionsDelegate = new BeginOperationDelegate(this.OnBeginSetReportHistoryOptions);
            }
            if ((this.onEndSetReportHistoryOptionsDelegate == null)) {
                this.onEndSetReportHistoryOptionsDelegate = new EndOperationDelegate(this.OnEndSetReportHistoryOptions);
            }
            if ((this.onSetReportHistoryOptionsCompletedDelegate == null)) {
                this.onSetReportHistoryOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetReportHistoryOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginSetReportHistoryOptionsDelegate, new object[] {
                        Report,
                        EnableManualSnapshotCreation,
                        KeepExecutionSnapshots,
                        Item}, this.onEndSetReportHistoryOptionsDelegate, this.onSetReportHistoryOptionsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetReportHistoryLimit(GetReportHistoryLimitRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportHistoryLimit(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetReportHistoryLimit(string Report, System.AsyncCallback callback, object asyncState) {
            GetReportHistoryLimitRequest inValue = new GetReportHistoryLimitRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginGetReportHistoryLimit(inValue, callback, asyncState);
        }

        GetReportHistoryLimitResponse ReportingService2005Soap.EndGetReportHistoryLimit(System.IAsyncResult result) {
            return base.Channel.EndGetReportHistoryLimit(result);
        }

        /// <summary>
        /// The response's Value is the return value; IsSystem and SystemLimit are out values.
        /// </summary>
        private int EndGetReportHistoryLimit(System.IAsyncResult result, out bool IsSystem, out int SystemLimit) {
            GetReportHistoryLimitResponse retVal = ((ReportingService2005Soap)(this)).EndGetReportHistoryLimit(result);
            IsSystem = retVal.IsSystem;
            SystemLimit = retVal.SystemLimit;
            return retVal.Value;
        }

        private System.IAsyncResult OnBeginGetReportHistoryLimit(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginGetReportHistoryLimit(Report, callback, asyncState);
        }

        /// <summary>
        /// Results holds Value at index 0, IsSystem at index 1 and SystemLimit at index 2. Indexes
        /// 0 and 2 are both boxed ints, so a swap would go unnoticed at run time.
        /// </summary>
        private object[] OnEndGetReportHistoryLimit(System.IAsyncResult result) {
            bool IsSystem = default(bool);
            int SystemLimit = default(int);
            int retVal = this.EndGetReportHistoryLimit(result, out IsSystem, out SystemLimit);
            return new object[] {
                    retVal,
                    IsSystem,
                    SystemLimit};
        }

        private void OnGetReportHistoryLimitCompleted(object state) {
            if ((this.GetReportHistoryLimitCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportHistoryLimitCompleted(this, new GetReportHistoryLimitCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetReportHistoryLimitAsync(string Report) {
            this.GetReportHistoryLimitAsync(Report, null);
        }

        /// <summary>
        /// Reports through GetReportHistoryLimitCompleted with the three-slot Results array built
        /// in OnEndGetReportHistoryLimit.
        /// </summary>
        public void GetReportHistoryLimitAsync(string Report, object userState) {
            if ((this.onBeginGetReportHistoryLimitDelegate == null)) {
                this.onBeginGetReportHistoryLimitDelegate = new BeginOperationDelegate(this.OnBeginGetReportHistoryLimit);
            }
            if ((this.onEndGetReportHistoryLimitDelegate == null)) {
                this.onEndGetReportHistoryLimitDelegate = new EndOperationDelegate(this.OnEndGetReportHistoryLimit);
            }
            if ((this.onGetReportHistoryLimitCompletedDelegate == null)) {
                this.onGetReportHistoryLimitCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportHistoryLimitCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportHistoryLimitDelegate, new object[] {
                        Report}, this.onEndGetReportHistoryLimitDelegate, this.onGetReportHistoryLimitCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginSetReportHistoryLimit(SetReportHistoryLimitRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetReportHistoryLimit(request, callback, asyncState);
        }

        private System.IAsyncResult BeginSetReportHistoryLimit(string Report, bool UseSystem, int HistoryLimit, System.AsyncCallback callback, object asyncState) {
            SetReportHistoryLimitRequest inValue = new SetReportHistoryLimitRequest();
            inValue.Report = Report;
            inValue.UseSystem = UseSystem;
            inValue.HistoryLimit = HistoryLimit;
            return ((ReportingService2005Soap)(this)).BeginSetReportHistoryLimit(inValue, callback, asyncState);
        }

        SetReportHistoryLimitResponse ReportingService2005Soap.EndSetReportHistoryLimit(System.IAsyncResult result) {
            return base.Channel.EndSetReportHistoryLimit(result);
        }

        private void EndSetReportHistoryLimit(System.IAsyncResult result) {
            SetReportHistoryLimitResponse retVal = ((ReportingService2005Soap)(this)).EndSetReportHistoryLimit(result);
        }

        private System.IAsyncResult OnBeginSetReportHistoryLimit(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            bool UseSystem = ((bool)(inValues[1]));
            // The value at index 2 must have been boxed as an int. That holds because
            // SetReportHistoryLimitAsync takes an int HistoryLimit and places it third.
            int HistoryLimit = ((int)(inValues[2]));
            return this.BeginSetReportHistoryLimit(Report, UseSystem, HistoryLimit, callback, asyncState);
        }

        private object[] OnEndSetReportHistoryLimit(System.IAsyncResult result) {
            this.EndSetReportHistoryLimit(result);
            return null;
        }

        private void OnSetReportHistoryLimitCompleted(object state) {
            if ((this.SetReportHistoryLimitCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetReportHistoryLimitCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetReportHistoryLimitAsync(string Report, bool UseSystem, int HistoryLimit) {
            this.SetReportHistoryLimitAsync(Report, UseSystem, HistoryLimit, null);
        }

        /// <summary>
        /// Reports only through SetReportHistoryLimitCompleted's Error, Cancelled and UserState.
        /// UseSystem and HistoryLimit are packed as a boxed bool and a boxed int.
        /// </summary>
        public void SetReportHistoryLimitAsync(string Report, bool UseSystem, int HistoryLimit, object userState) {
            if ((this.onBeginSetReportHistoryLimitDelegate == null)) {
                this.onBeginSetReportHistoryLimitDelegate = new BeginOperationDelegate(this.OnBeginSetReportHistoryLimit);
            }
            if ((this.onEndSetReportHistoryLimitDelegate == null)) {
                this.onEndSetReportHistoryLimitDelegate = new EndOperationDelegate(this.OnEndSetReportHistoryLimit);
            }
            if ((this.onSetReportHistoryLimitCompletedDelegate == null)) {
                this.onSetReportHistoryLimitCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetReportHistoryLimitCompleted);
            }
            base.InvokeAsync(this.onBeginSetReportHistoryLimitDelegate, new object[] {
                        Report,
                        UseSystem,
                        HistoryLimit}, this.onEndSetReportHistoryLimitDelegate, this.onSetReportHistoryLimitCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginCreateLinkedReport(CreateLinkedReportRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateLinkedReport(request, callback, asyncState);
        }

        private System.IAsyncResult BeginCreateLinkedReport(string Report, string Parent, string Link, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            CreateLinkedReportRequest inValue = new CreateLinkedReportRequest();
            inValue.Report = Report;
            inValue.Parent = Parent;
            inValue.Link = Link;
            inValue.Properties = Properties;
            return ((ReportingService2005Soap)(this)).BeginCreateLinkedReport(inValue, callback, asyncState);
        }

        CreateLinkedReportResponse ReportingService2005Soap.EndCreateLinkedReport(System.IAsyncResult result) {
            return base.Channel.EndCreateLinkedReport(result);
        }

        private void EndCreateLinkedReport(System.IAsyncResult result) {
            CreateLinkedReportResponse retVal = ((ReportingService2005Soap)(this)).EndCreateLinkedReport(result);
        }

        /// <summary>
        /// Index map: 0 Report, 1 Parent, 2 Link, 3 Properties. The first three are strings, so the
        /// cast does not catch a swap among them.
        /// </summary>
        private System.IAsyncResult OnBeginCreateLinkedReport(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string Parent = ((string)(inValues[1]));
            string Link = ((string)(inValues[2]));
            Property[] Properties = ((Property[])(inValues[3]));
            return this.BeginCreateLinkedReport(Report, Parent, Link, Properties, callback, asyncState);
        }

        private object[] OnEndCreateLinkedReport(System.IAsyncResult result) {
            this.EndCreateLinkedReport(result);
            return null;
        }

        private void OnCreateLinkedReportCompleted(object state) {
            if ((this.CreateLinkedReportCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateLinkedReportCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CreateLinkedReportAsync(string Report, string Parent, string Link, Property[] Properties) {
            this.CreateLinkedReportAsync(Report, Parent, Link, Properties, null);
        }

        /// <summary>
        /// Reports only through CreateLinkedReportCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void CreateLinkedReportAsync(string Report, string Parent, string Link, Property[] Properties, object userState) {
            if ((this.onBeginCreateLinkedReportDelegate == null)) {
                this.onBeginCreateLinkedReportDelegate = new BeginOperationDelegate(this.OnBeginCreateLinkedReport);
            }
            if ((this.onEndCreateLinkedReportDelegate == null)) {
                this.onEndCreateLinkedReportDelegate = new EndOperationDelegate(this.OnEndCreateLinkedReport);
            }
            if ((this.onCreateLinkedReportCompletedDelegate == null)) {
                this.onCreateLinkedReportCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateLinkedReportCompleted);
            }
            base.InvokeAsync(this.onBeginCreateLinkedReportDelegate, new object[] {
                        Report,
                        Parent,
                        Link,
                        Properties}, this.onEndCreateLinkedReportDelegate, this.onCreateLinkedReportCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginGetReportLink(GetReportLinkRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportLink(request, callback, asyncState);
        }

        private System.IAsyncResult BeginGetReportLink(string Report, System.AsyncCallback callback, object asyncState) {
            GetReportLinkRequest inValue = new GetReportLinkRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginGetReportLink(inValue, callback, asyncState);
        }

        GetReportLinkResponse ReportingService2005Soap.EndGetReportLink(System.IAsyncResult result) {
            return base.Channel.EndGetReportLink(result);
        }

        /// <summary>
        /// Returns the Link field of the response.
        /// </summary>
        private string EndGetReportLink(System.IAsyncResult result) {
            GetReportLinkResponse retVal = ((ReportingService2005Soap)(this)).EndGetReportLink(result);
            return retVal.Link;
        }

        private System.IAsyncResult OnBeginGetReportLink(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginGetReportLink(Report, callback, asyncState);
        }

        private object[] OnEndGetReportLink(System.IAsyncResult result) {
            string retVal = this.EndGetReportLink(result);
            return new object[] {
                    retVal};
        }

        private void OnGetReportLinkCompleted(object state) {
            if ((this.GetReportLinkCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportLinkCompleted(this, new GetReportLinkCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetReportLinkAsync(string Report) {
            this.GetReportLinkAsync(Report, null);
        }

        /// <summary>
        /// Reports through GetReportLinkCompleted with the Link string at Results index 0.
        /// </summary>
        public void GetReportLinkAsync(string Report, object userState) {
            if ((this.onBeginGetReportLinkDelegate == null)) {
                this.onBeginGetReportLinkDelegate = new BeginOperationDelegate(this.OnBeginGetReportLink);
            }
            if ((this.onEndGetReportLinkDelegate == null)) {
                this.onEndGetReportLinkDelegate = new EndOperationDelegate(this.OnEndGetReportLink);
            }
            if ((this.onGetReportLinkCompletedDelegate == null)) {
                this.onGetReportLinkCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportLinkCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportLinkDelegate, new object[] {
                        Report}, this.onEndGetReportLinkDelegate, this.onGetReportLinkCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginListSecureMethods(ListSecureMethodsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSecureMethods(request, callback, asyncState);
        }

        /// <summary>
        /// The request wrapper has no fields, but it is still sent as the single argument.
        /// </summary>
        private System.IAsyncResult BeginListSecureMethods(System.AsyncCallback callback, object asyncState) {
            ListSecureMethodsRequest inValue = new ListSecureMethodsRequest();
            return ((ReportingService2005Soap)(this)).BeginListSecureMethods(inValue, callback, asyncState);
        }

        ListSecureMethodsResponse ReportingService2005Soap.EndListSecureMethods(System.IAsyncResult result) {
            return base.Channel.EndListSecureMethods(result);
        }

        /// <summary>
        /// Returns the ListSecureMethodsResult field of the response.
        /// </summary>
        private string[] EndListSecureMethods(System.IAsyncResult result) {
            ListSecureMethodsResponse retVal = ((ReportingService2005Soap)(this)).EndListSecureMethods(result);
            return retVal.ListSecureMethodsResult;
        }

        /// <summary>
        /// inValues is null here, because ListSecureMethodsAsync passes null to InvokeAsync.
        /// </summary>
        private System.IAsyncResult OnBeginListSecureMethods(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginListSecureMethods(callback, asyncState);
        }

        private object[] OnEndListSecureMethods(System.IAsyncResult result) {
            string[] retVal = this.EndListSecureMethods(result);
            return new object[] {
                    retVal};
        }

        private void OnListSecureMethodsCompleted(object state) {
            if ((this.ListSecureMethodsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListSecureMethodsCompleted(this, new ListSecureMethodsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ListSecureMethodsAsync() {
            this.ListSecureMethodsAsync(null);
        }

        public void ListSecureMethodsAsync(object userState) {
            if ((this.onBeginListSecureMethodsDelegate == null)) {
                this.onBeginListSecureMethodsDelegate = new BeginOperationDelegate(this.OnBeginListSecureMethods);
            }
            if ((this.onEndListSecureMethodsDelegate == null)) {
                this.onEndListSecureMethodsDelegate = new EndOperationDelegate(this.OnEndListSecureMethods);
            }
            if ((this.onListSecureMethodsCompletedDelegate == null)) {
                this.onListSecureMethodsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSecureMethodsCompleted);
            }
            // No arguments, so null is passed instead of an empty array.
            base.InvokeAsync(this.onBeginListSecureMethodsDelegate, null, this.onEndListSecureMethodsDelegate, this.onListSecureMethodsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginLogonUser(LogonUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogonUser(request, callback, asyncState);
        }

        private System.IAsyncResult BeginLogonUser(string userName, string password, string authority, System.AsyncCallback callback, object asyncState) {
            LogonUserRequest inValue = new LogonUserRequest();
            inValue.userName = userName;
            inValue.password = password;
            inValue.authority = authority;
            return ((ReportingService2005Soap)(this)).BeginLogonUser(inValue, callback, asyncState);
        }

        LogonUserResponse ReportingService2005Soap.EndLogonUser(System.IAsyncResult result) {
            return base.Channel.EndLogonUser(result);
        }

        private void EndLogonUser(System.IAsyncResult result) {
            LogonUserResponse retVal = ((ReportingService2005Soap)(this)).EndLogonUser(result);
        }

        /// <summary>
        /// Index map: 0 userName, 1 password, 2 authority, all strings.
        /// </summary>
        private System.IAsyncResult OnBeginLogonUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userName = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            string authority = ((string)(inValues[2]));
            return this.BeginLogonUser(userName, password, authority, callback, asyncState);
        }

        private object[] OnEndLogonUser(System.IAsyncResult result) {
            this.EndLogonUser(result);
            return null;
        }

        private void OnLogonUserCompleted(object state) {
            if ((this.LogonUserCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LogonUserCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LogonUserAsync(string userName, string password, string authority) {
            this.LogonUserAsync(userName, password, authority, null);
        }

        /// <summary>
        /// Gives no result value; success or failure shows only in LogonUserCompleted's Error. Any
        /// session the server sets is reachable only through the channel's cookies, as
        /// CookieContainer describes.
        /// </summary>
        public void LogonUserAsync(string userName, string password, string authority, object userState) {
            if ((this.onBeginLogonUserDelegate == null)) {
                this.onBeginLogonUserDelegate = new BeginOperationDelegate(this.OnBeginLogonUser);
            }
            if ((this.onEndLogonUserDelegate == null)) {
                this.onEndLogonUserDelegate = new EndOperationDelegate(this.OnEndLogonUser);
            }
            if ((this.onLogonUserCompletedDelegate == null)) {
                this.onLogonUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogonUserCompleted);
            }
            base.InvokeAsync(this.onBeginLogonUserDelegate, new object[] {
                        userName,
                        password,
                        authority}, this.onEndLogonUserDelegate, this.onLogonUserCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginLogoff(LogoffRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogoff(request, callback, asyncState);
        }

        /// <summary>
        /// The request wrapper has no fields, but it is still sent as the single argument.
        /// </summary>
        private System.IAsyncResult BeginLogoff(System.AsyncCallback callback, object asyncState) {
            LogoffRequest inValue = new LogoffRequest();
            return ((ReportingService2005Soap)(this)).BeginLogoff(inValue, callback, asyncState);
        }

        LogoffResponse ReportingService2005Soap.EndLogoff(System.IAsyncResult result) {
            return base.Channel.EndLogoff(result);
        }

        private void EndLogoff(System.IAsyncResult result) {
            LogoffResponse retVal = ((ReportingService2005Soap)(this)).EndLogoff(result);
        }

        /// <summary>
        /// inValues is null here, because LogoffAsync passes null to InvokeAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLogoff(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginLogoff(callback, asyncState);
        }

        private object[] OnEndLogoff(System.IAsyncResult result) {
            this.EndLogoff(result);
            return null;
        }

        private void OnLogoffCompleted(object state) {
            if ((this.LogoffCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LogoffCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LogoffAsync() {
            this.LogoffAsync(null);
        }

        /// <summary>
        /// Reports only through LogoffCompleted's Error, Cancelled and UserState.
        /// </summary>
        public void LogoffAsync(object userState) {
            if ((this.onBeginLogoffDelegate == null)) {
                this.onBeginLogoffDelegate = new BeginOperationDelegate(this.OnBeginLogoff);
            }
            if ((this.onEndLogoffDelegate == null)) {
                this.onEndLogoffDelegate = new EndOperationDelegate(this.OnEndLogoff);
            }
            if ((this.onLogoffCompletedDelegate == null)) {
                this.onLogoffCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogoffCompleted);
            }
            // No arguments, so null is passed instead of an empty array.
            base.InvokeAsync(this.onBeginLogoffDelegate, null, this.onEndLogoffDelegate, this.onLogoffCompletedDelegate, userState);
        }

        System.IAsyncResult ReportingService2005Soap.BeginPrepareQuery(PrepareQueryRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPrepareQuery(request, callback, asyncState);
        }

        private System.IAsyncResult BeginPrepareQuery(DataSource DataSource, DataSetDefinition DataSet, System.AsyncCallback callback, object asyncState) {
            PrepareQueryRequest inValue = new PrepareQueryRequest();
            inValue.DataSource = DataSource;
            inValue.DataSet = DataSet;
            return ((ReportingService2005Soap)(this)).BeginPrepareQuery(inValue, callback, asyncState);
        }

        PrepareQueryResponse ReportingService2005Soap.EndPrepareQuery(System.IAsyncResult result) {
            return base.Channel.EndPrepareQuery(result);
        }

        /// <summary>
        /// DataSettings is the return value; Changed and ParameterNames are out values, in that
        /// order.
        /// </summary>
        private DataSetDefinition EndPrepareQuery(System.IAsyncResult result, out bool Changed, out string[] ParameterNames) {
            PrepareQueryResponse retVal = ((ReportingService2005Soap)(this)).EndPrepareQuery(result);
            Changed = retVal.Changed;
            ParameterNames = retVal.ParameterNames;
            return retVal.DataSettings;
        }

        /// <summary>
        /// Index map: 0 DataSource, 1 DataSet.
        /// </summary>
        private System.IAsyncResult OnBeginPrepareQuery(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DataSource DataSource = ((DataSource)(inValues[0]));
            DataSetDefinition DataSet = ((DataSetDefinition)(inValues[1]));
            return this.BeginPrepareQuery(DataSource, DataSet, callback, asyncState);
        }

        /// <summary>
        /// Results holds DataSettings at index 0, Changed at index 1 and ParameterNames at index 2.
        /// </summary>
        private object[] OnEndPrepareQuery(System.IAsyncResult result) {
            bool Changed = default(bool);
            string[] ParameterNames = default(string[]);
            DataSetDefinition retVal = this.EndPrepareQuery(result, out Changed, out ParameterNames);
            return new object[] {
                    retVal,
                    Changed,
                    ParameterNames};
        }

        private void OnPrepareQueryCompleted(object state) {
            if ((this.PrepareQueryCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.PrepareQueryCompleted(this, new PrepareQueryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void PrepareQueryAsync(DataSource DataSource, DataSetDefinition DataSet) {
            this.PrepareQueryAsync(DataSource, DataSet, null);
        }

        /// <summary>
        /// Reports through PrepareQueryCompleted with the three-slot Results array built in
        /// OnEndPrepareQuery.
        /// </summary>
        public void PrepareQueryAsync(DataSource DataSource, DataSetDefinition DataSet, object userState) {
            if ((this.onBeginPrepareQueryDelegate == null)) {
                this.onBeginPrepareQueryDelegate = new BeginOperationDelegate(this.OnBeginPrepareQuery);
            }
            if ((this.onEndPrepareQueryDelegate == null)) {
                this.onEndPrepareQueryDelegate = new EndOperationDelegate(this.OnEndPrepareQuery);
            }
            if ((this.onPrepareQueryCompletedDelegate == null)) {
                this.onPrepareQueryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPrepareQueryCompleted);
            }
            base.InvokeAsync(this.onBeginPrepareQueryDelegate, new object[] {
                        DataSource,
                        DataSet}, this.onEndPrepareQueryDelegate, this.onPrepareQueryCompletedDelegate, userState);
        }

        /// <summary>
        /// ClientBase calls this to build the object behind base.Channel. Returning the nested
        /// class routes every contract method through BeginInvoke and EndInvoke by operation name.
        /// </summary>
        protected override ReportingService2005Soap CreateChannel() {
            return new ReportingService2005SoapClientChannel(this);
        }

        /// <summary>
        /// Channel over ReportingService2005Soap. Each Begin method sends the request wrapper as
        /// its only argument, and each End method passes an empty array because the whole result
        /// comes back inside the response wrapper.
        /// </summary>
        private class ReportingService2005SoapClientChannel : ChannelBase<ReportingService2005Soap>, ReportingService2005Soap {

            /// <summary>
            /// ChannelBase takes the owning client so that invocations go through that client's
            /// inner channel and binding.
            /// </summary>
            public ReportingService2005SoapClientChannel(System.ServiceModel.ClientBase<ReportingService2005Soap> client) : 
                    base(client) {
            }

            public System.IAsyncResult BeginListChildren(ListChildrenRequest request, System.AsyncCallback callback, object asyncState) {
                // The argument count must equal the operation's parameter count, which is one: the
                // request wrapper.
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ListChildren", _args, callback, asyncState);
                return _result;
            }

            public ListChildrenResponse EndListChildren(System.IAsyncResult result) {
                // Empty because the operation has no out or ref parameters. Everything the server
                // returned is in the EndInvoke return value.
                object[] _args = new object[0];
                // The cast fails with InvalidCastException if the named operation yields a
                // different response type, so the name and the cast type must stay paired.
                ListChildrenResponse _result = ((ListChildrenResponse)(base.EndInvoke("ListChildren", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginListDependentItems(ListDependentItemsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ListDependentItems", _args, callback, asyncState);
                return _result;
            }

            public ListDependentItemsResponse EndListDependentItems(System.IAsyncResult result) {
                object[] _args = new object[0];
                ListDependentItemsResponse _result = ((ListDependentItemsResponse)(base.EndInvoke("ListDependentItems", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetItemType(GetItemTypeRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetItemType", _args, callback, asyncState);
                return _result;
            }

            public GetItemTypeResponse EndGetItemType(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetItemTypeResponse _result = ((GetItemTypeResponse)(base.EndInvoke("GetItemType", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginCreateFolder(CreateFolderRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateFolder", _args, callback, asyncState);
                return _result;
            }

            public CreateFolderResponse EndCreateFolder(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateFolderResponse _result = ((CreateFolderResponse)(base.EndInvoke("CreateFolder", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginCreateReport(CreateReportRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateReport", _args, callback, asyncState);
                return _result;
            }

            public CreateReportResponse EndCreateReport(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateReportResponse _result = ((CreateReportResponse)(base.EndInvoke("CreateReport", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetReportDefinition(SetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetReportDefinition", _args, callback, asyncState);
                return _result;
            }

            public SetReportDefinitionResponse EndSetReportDefinition(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetReportDefinitionResponse _result = ((SetReportDefinitionResponse)(base.EndInvoke("SetReportDefinition", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetReportDefinition(GetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetReportDefinition", _args, callback, asyncState);
                return _result;
            }

            public GetReportDefinitionResponse EndGetReportDefinition(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetReportDefinitionResponse _result = ((GetReportDefinitionResponse)(base.EndInvoke("GetReportDefinition", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginDeleteItem(DeleteItemRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteItem", _args, callback, asyncState);
                return _result;
            }

            public DeleteItemResponse EndDeleteItem(System.IAsyncResult result) {
                object[] _args = new object[0];
                DeleteItemResponse _result = ((DeleteItemResponse)(base.EndInvoke("DeleteItem", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginMoveItem(MoveItemRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("MoveItem", _args, callback, asyncState);
                return _result;
            }

            public MoveItemResponse EndMoveItem(System.IAsyncResult result) {
                object[] _args = new object[0];
                MoveItemResponse _result = ((MoveItemResponse)(base.EndInvoke("MoveItem", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetProperties(GetPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetProperties", _args, callback, asyncState);
                return _result;
            }

            public GetPropertiesResponse EndGetProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetPropertiesResponse _result = ((GetPropertiesResponse)(base.EndInvoke("GetProperties", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetProperties(SetPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetProperties", _args, callback, asyncState);
                return _result;
            }

            public SetPropertiesResponse EndSetProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetPropertiesResponse _result = ((SetPropertiesResponse)(base.EndInvoke("SetProperties", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetReportParameters(GetReportParametersRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetReportParameters", _args, callback, asyncState);
                return _result;
            }

            public GetReportParametersResponse EndGetReportParameters(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetReportParametersResponse _result = ((GetReportParametersResponse)(base.EndInvoke("GetReportParameters", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginCreateResource(CreateResourceRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateResource", _args, callback, asyncState);
                return _result;
            }

            public CreateResourceResponse EndCreateResource(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateResourceResponse _result = ((CreateResourceResponse)(base.EndInvoke("CreateResource", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetResourceContents(SetResourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetResourceContents", _args, callback, asyncState);
                return _result;
            }

            public SetResourceContentsResponse EndSetResourceContents(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetResourceContentsResponse _result = ((SetResourceContentsResponse)(base.EndInvoke("SetResourceContents", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetResourceContents(GetResourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetResourceContents", _args, callback, asyncState);
                return _result;
            }

            public GetResourceContentsResponse EndGetResourceContents(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetResourceContentsResponse _result = ((GetResourceContentsResponse)(base.EndInvoke("GetResourceContents", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginCreateDataSource(CreateDataSourceRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateDataSource", _args, callback, asyncState);
                return _result;
            }

            public CreateDataSourceResponse EndCreateDataSource(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateDataSourceResponse _result = ((CreateDataSourceResponse)(base.EndInvoke("CreateDataSource", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetDataSourceContents(GetDataSourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetDataSourceContents", _args, callback, asyncState);
                return _result;
            }

            public GetDataSourceContentsResponse EndGetDataSourceContents(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetDataSourceContentsResponse _result = ((GetDataSourceContentsResponse)(base.EndInvoke("GetDataSourceContents", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetDataSourceContents(SetDataSourceContentsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetDataSourceContents", _args, callback, asyncState);
                return _result;
            }

            public SetDataSourceContentsResponse EndSetDataSourceContents(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetDataSourceContentsResponse _result = ((SetDataSourceContentsResponse)(base.EndInvoke("SetDataSourceContents", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginEnableDataSource(EnableDataSourceRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("EnableDataSource", _args, callback, asyncState);
                return _result;
            }

            public EnableDataSourceResponse EndEnableDataSource(System.IAsyncResult result) {
                object[] _args = new object[0];
                EnableDataSourceResponse _result = ((EnableDataSourceResponse)(base.EndInvoke("EnableDataSource", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginDisableDataSource(DisableDataSourceRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DisableDataSource", _args, callback, asyncState);
                return _result;
            }

            public DisableDataSourceResponse EndDisableDataSource(System.IAsyncResult result) {
                object[] _args = new object[0];
                DisableDataSourceResponse _result = ((DisableDataSourceResponse)(base.EndInvoke("DisableDataSource", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetItemDataSources(GetItemDataSourcesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                // The operation name sent here is GetReportDataSources, not the method's name
                // GetItemDataSources. BeginInvoke and EndInvoke look up the operation by this
                // string, so it must name an operation of the contract.
                System.IAsyncResult _result = base.BeginInvoke("GetReportDataSources", _args, callback, asyncState);
                return _result;
            }

            public GetItemDataSourcesResponse EndGetItemDataSources(System.IAsyncResult result) {
                object[] _args = new object[0];
                // This must be the same string that BeginGetItemDataSources passed to BeginInvoke,
                // or the end call will not match the call that was started.
                GetItemDataSourcesResponse _result = ((GetItemDataSourcesResponse)(base.EndInvoke("GetReportDataSources", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetReportDataSources(SetReportDataSourcesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetReportDataSources", _args, callback, asyncState);
                return _result;
            }

            public SetReportDataSourcesResponse EndSetReportDataSources(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetReportDataSourcesResponse _result = ((SetReportDataSourcesResponse)(base.EndInvoke("SetReportDataSources", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetSystemPermissions(GetSystemPermissionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetSystemPermissions", _args, callback, asyncState);
                return _result;
            }

            public GetSystemPermissionsResponse EndGetSystemPermissions(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetSystemPermissionsResponse _result = ((GetSystemPermissionsResponse)(base.EndInvoke("GetSystemPermissions", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetPermissions(GetPermissionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetPermissions", _args, callback, asyncState);
                return _result;
            }

            public GetPermissionsResponse EndGetPermissions(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetPermissionsResponse _result = ((GetPermissionsResponse)(base.EndInvoke("GetPermissions", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetPolicies(GetPoliciesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetPolicies", _args, callback, asyncState);
                return _result;
            }

            public GetPoliciesResponse EndGetPolicies(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetPoliciesResponse _result = ((GetPoliciesResponse)(base.EndInvoke("GetPolicies", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetPolicies(SetPoliciesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetPolicies", _args, callback, asyncState);
                return _result;
            }

            public SetPoliciesResponse EndSetPolicies(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetPoliciesResponse _result = ((SetPoliciesResponse)(base.EndInvoke("SetPolicies", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginInheritParentSecurity(InheritParentSecurityRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("InheritParentSecurity", _args, callback, asyncState);
                return _result;
            }

            public InheritParentSecurityResponse EndInheritParentSecurity(System.IAsyncResult result) {
                object[] _args = new object[0];
                InheritParentSecurityResponse _result = ((InheritParentSecurityResponse)(base.EndInvoke("InheritParentSecurity", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetSystemPolicies(GetSystemPoliciesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetSystemPolicies", _args, callback, asyncState);
                return _result;
            }

            public GetSystemPoliciesResponse EndGetSystemPolicies(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetSystemPoliciesResponse _result = ((GetSystemPoliciesResponse)(base.EndInvoke("GetSystemPolicies", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetSystemPolicies(SetSystemPoliciesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetSystemPolicies", _args, callback, asyncState);
                return _result;
            }

            public SetSystemPoliciesResponse EndSetSystemPolicies(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetSystemPoliciesResponse _result = ((SetSystemPoliciesResponse)(base.EndInvoke("SetSystemPolicies", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginListRoles(ListRolesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ListRoles", _args, callback, asyncState);
                return _result;
            }

            public ListRolesResponse EndListRoles(System.IAsyncResult result) {
                object[] _args = new object[0];
                ListRolesResponse _result = ((ListRolesResponse)(base.EndInvoke("ListRoles", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginListTasks(ListTasksRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ListTasks", _args, callback, asyncState);
                return _result;
            }

            public ListTasksResponse EndListTasks(System.IAsyncResult result) {
                object[] _args = new object[0];
                ListTasksResponse _result = ((ListTasksResponse)(base.EndInvoke("ListTasks", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginCreateRole(CreateRoleRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateRole", _args, callback, asyncState);
                return _result;
            }

            public CreateRoleResponse EndCreateRole(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateRoleResponse _result = ((CreateRoleResponse)(base.EndInvoke("CreateRole", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetRoleProperties(GetRolePropertiesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetRoleProperties", _args, callback, asyncState);
                return _result;
            }

            public GetRolePropertiesResponse EndGetRoleProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetRolePropertiesResponse _result = ((GetRolePropertiesResponse)(base.EndInvoke("GetRoleProperties", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetRoleProperties(SetRolePropertiesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetRoleProperties", _args, callback, asyncState);
                return _result;
            }

            public SetRolePropertiesResponse EndSetRoleProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetRolePropertiesResponse _result = ((SetRolePropertiesResponse)(base.EndInvoke("SetRoleProperties", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginDeleteRole(DeleteRoleRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteRole", _args, callback, asyncState);
                return _result;
            }

            public DeleteRoleResponse EndDeleteRole(System.IAsyncResult result) {
                object[] _args = new object[0];
                DeleteRoleResponse _result = ((DeleteRoleResponse)(base.EndInvoke("DeleteRole", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginListSchedules(ListSchedulesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ListSchedules", _args, callback, asyncState);
                return _result;
            }

            public ListSchedulesResponse EndListSchedules(System.IAsyncResult result) {
                object[] _args = new object[0];
                ListSchedulesResponse _result = ((ListSchedulesResponse)(base.EndInvoke("ListSchedules", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetScheduleProperties(GetSchedulePropertiesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetScheduleProperties", _args, callback, asyncState);
                return _result;
            }

            public GetSchedulePropertiesResponse EndGetScheduleProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetSchedulePropertiesResponse _result = ((GetSchedulePropertiesResponse)(base.EndInvoke("GetScheduleProperties", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginCreateSchedule(CreateScheduleRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateSchedule", _args, callback, asyncState);
                return _result;
            }

            public CreateScheduleResponse EndCreateSchedule(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateScheduleResponse _result = ((CreateScheduleResponse)(base.EndInvoke("CreateSchedule", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetScheduleProperties(SetSchedulePropertiesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetScheduleProperties", _args, callback, asyncState);
                return _result;
            }

            public SetSchedulePropertiesResponse EndSetScheduleProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetSchedulePropertiesResponse _result = ((SetSchedulePropertiesResponse)(base.EndInvoke("SetScheduleProperties", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginDeleteSchedule(DeleteScheduleRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteSchedule", _args, callback, asyncState);
                return _result;
            }

            public DeleteScheduleResponse EndDeleteSchedule(System.IAsyncResult result) {
                object[] _args = new object[0];
                DeleteScheduleResponse _result = ((DeleteScheduleResponse)(base.EndInvoke("DeleteSchedule", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginListScheduledReports(ListScheduledReportsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ListScheduledReports", _args, callback, asyncState);
                return _result;
            }

            public ListScheduledReportsResponse EndListScheduledReports(System.IAsyncResult result) {
                object[] _args = new object[0];
                ListScheduledReportsResponse _result = ((ListScheduledReportsResponse)(base.EndInvoke("ListScheduledReports", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginFireEvent(FireEventRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("FireEvent", _args, callback, asyncState);
                return _result;
            }

            public FireEventResponse EndFireEvent(System.IAsyncResult result) {
                object[] _args = new object[0];
                FireEventResponse _result = ((FireEventResponse)(base.EndInvoke("FireEvent", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginListSubscriptions(ListSubscriptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ListSubscriptions", _args, callback, asyncState);
                return _result;
            }

            public ListSubscriptionsResponse EndListSubscriptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                ListSubscriptionsResponse _result = ((ListSubscriptionsResponse)(base.EndInvoke("ListSubscriptions", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginListSubscriptionsUsingDataSource(ListSubscriptionsUsingDataSourceRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ListSubscriptionsUsingDataSource", _args, callback, asyncState);
                return _result;
            }

            public ListSubscriptionsUsingDataSourceResponse EndListSubscriptionsUsingDataSource(System.IAsyncResult result) {
                object[] _args = new object[0];
                ListSubscriptionsUsingDataSourceResponse _result = ((ListSubscriptionsUsingDataSourceResponse)(base.EndInvoke("ListSubscriptionsUsingDataSource", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginCreateSubscription(CreateSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateSubscription", _args, callback, asyncState);
                return _result;
            }

            public CreateSubscriptionResponse EndCreateSubscription(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateSubscriptionResponse _result = ((CreateSubscriptionResponse)(base.EndInvoke("CreateSubscription", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetSubscriptionProperties(GetSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetSubscriptionProperties", _args, callback, asyncState);
                return _result;
            }

            public GetSubscriptionPropertiesResponse EndGetSubscriptionProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetSubscriptionPropertiesResponse _result = ((GetSubscriptionPropertiesResponse)(base.EndInvoke("GetSubscriptionProperties", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetSubscriptionProperties(SetSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetSubscriptionProperties", _args, callback, asyncState);
                return _result;
            }

            public SetSubscriptionPropertiesResponse EndSetSubscriptionProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetSubscriptionPropertiesResponse _result = ((SetSubscriptionPropertiesResponse)(base.EndInvoke("SetSubscriptionProperties", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginCreateDataDrivenSubscription(CreateDataDrivenSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateDataDrivenSubscription", _args, callback, asyncState);
                return _result;
            }

            public CreateDataDrivenSubscriptionResponse EndCreateDataDrivenSubscription(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateDataDrivenSubscriptionResponse _result = ((CreateDataDrivenSubscriptionResponse)(base.EndInvoke("CreateDataDrivenSubscription", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetDataDrivenSubscriptionProperties(GetDataDrivenSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetDataDrivenSubscriptionProperties", _args, callback, asyncState);
                return _result;
            }

            public GetDataDrivenSubscriptionPropertiesResponse EndGetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetDataDrivenSubscriptionPropertiesResponse _result = ((GetDataDrivenSubscriptionPropertiesResponse)(base.EndInvoke("GetDataDrivenSubscriptionProperties", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetDataDrivenSubscriptionProperties(SetDataDrivenSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetDataDrivenSubscriptionProperties", _args, callback, asyncState);
                return _result;
            }

            public SetDataDrivenSubscriptionPropertiesResponse EndSetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetDataDrivenSubscriptionPropertiesResponse _result = ((SetDataDrivenSubscriptionPropertiesResponse)(base.EndInvoke("SetDataDrivenSubscriptionProperties", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginDeleteSubscription(DeleteSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteSubscription", _args, callback, asyncState);
                return _result;
            }

            public DeleteSubscriptionResponse EndDeleteSubscription(System.IAsyncResult result) {
                object[] _args = new object[0];
                DeleteSubscriptionResponse _result = ((DeleteSubscriptionResponse)(base.EndInvoke("DeleteSubscription", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginListExtensions(ListExtensionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ListExtensions", _args, callback, asyncState);
                return _result;
            }

            public ListExtensionsResponse EndListExtensions(System.IAsyncResult result) {
                object[] _args = new object[0];
                ListExtensionsResponse _result = ((ListExtensionsResponse)(base.EndInvoke("ListExtensions", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetSystemProperties(GetSystemPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetSystemProperties", _args, callback, asyncState);
                return _result;
            }

            public GetSystemPropertiesResponse EndGetSystemProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetSystemPropertiesResponse _result = ((GetSystemPropertiesResponse)(base.EndInvoke("GetSystemProperties", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetSystemProperties(SetSystemPropertiesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetSystemProperties", _args, callback, asyncState);
                return _result;
            }

            public SetSystemPropertiesResponse EndSetSystemProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetSystemPropertiesResponse _result = ((SetSystemPropertiesResponse)(base.EndInvoke("SetSystemProperties", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetExecutionOptions(GetExecutionOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetExecutionOptions", _args, callback, asyncState);
                return _result;
            }

            public GetExecutionOptionsResponse EndGetExecutionOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetExecutionOptionsResponse _result = ((GetExecutionOptionsResponse)(base.EndInvoke("GetExecutionOptions", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetExecutionOptions(SetExecutionOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetExecutionOptions", _args, callback, asyncState);
                return _result;
            }

            public SetExecutionOptionsResponse EndSetExecutionOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetExecutionOptionsResponse _result = ((SetExecutionOptionsResponse)(base.EndInvoke("SetExecutionOptions", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetCacheOptions(GetCacheOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetCacheOptions", _args, callback, asyncState);
                return _result;
            }

            public GetCacheOptionsResponse EndGetCacheOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetCacheOptionsResponse _result = ((GetCacheOptionsResponse)(base.EndInvoke("GetCacheOptions", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetCacheOptions(SetCacheOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetCacheOptions", _args, callback, asyncState);
                return _result;
            }

            public SetCacheOptionsResponse EndSetCacheOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetCacheOptionsResponse _result = ((SetCacheOptionsResponse)(base.EndInvoke("SetCacheOptions", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginFlushCache(FlushCacheRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("FlushCache", _args, callback, asyncState);
                return _result;
            }

            public FlushCacheResponse EndFlushCache(System.IAsyncResult result) {
                object[] _args = new object[0];
                FlushCacheResponse _result = ((FlushCacheResponse)(base.EndInvoke("FlushCache", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginUpdateReportExecutionSnapshot(UpdateReportExecutionSnapshotRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateReportExecutionSnapshot", _args, callback, asyncState);
                return _result;
            }

            public UpdateReportExecutionSnapshotResponse EndUpdateReportExecutionSnapshot(System.IAsyncResult result) {
                object[] _args = new object[0];
                UpdateReportExecutionSnapshotResponse _result = ((UpdateReportExecutionSnapshotResponse)(base.EndInvoke("UpdateReportExecutionSnapshot", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginListReportHistory(ListReportHistoryRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ListReportHistory", _args, callback, asyncState);
                return _result;
            }

            public ListReportHistoryResponse EndListReportHistory(System.IAsyncResult result) {
                object[] _args = new object[0];
                ListReportHistoryResponse _result = ((ListReportHistoryResponse)(base.EndInvoke("ListReportHistory", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginCreateReportHistorySnapshot(CreateReportHistorySnapshotRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateReportHistorySnapshot", _args, callback, asyncState);
                return _result;
            }

            public CreateReportHistorySnapshotResponse EndCreateReportHistorySnapshot(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateReportHistorySnapshotResponse _result = ((CreateReportHistorySnapshotResponse)(base.EndInvoke("CreateReportHistorySnapshot", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginDeleteReportHistorySnapshot(DeleteReportHistorySnapshotRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteReportHistorySnapshot", _args, callback, asyncState);
                return _result;
            }

            public DeleteReportHistorySnapshotResponse EndDeleteReportHistorySnapshot(System.IAsyncResult result) {
                object[] _args = new object[0];
                DeleteReportHistorySnapshotResponse _result = ((DeleteReportHistorySnapshotResponse)(base.EndInvoke("DeleteReportHistorySnapshot", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetReportHistoryOptions(GetReportHistoryOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetReportHistoryOptions", _args, callback, asyncState);
                return _result;
            }

            public GetReportHistoryOptionsResponse EndGetReportHistoryOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetReportHistoryOptionsResponse _result = ((GetReportHistoryOptionsResponse)(base.EndInvoke("GetReportHistoryOptions", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetReportHistoryOptions(SetReportHistoryOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetReportHistoryOptions", _args, callback, asyncState);
                return _result;
            }

            public SetReportHistoryOptionsResponse EndSetReportHistoryOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetReportHistoryOptionsResponse _result = ((SetReportHistoryOptionsResponse)(base.EndInvoke("SetReportHistoryOptions", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetReportHistoryLimit(GetReportHistoryLimitRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetReportHistoryLimit", _args, callback, asyncState);
                return _result;
            }

            public GetReportHistoryLimitResponse EndGetReportHistoryLimit(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetReportHistoryLimitResponse _result = ((GetReportHistoryLimitResponse)(base.EndInvoke("GetReportHistoryLimit", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetReportHistoryLimit(SetReportHistoryLimitRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetReportHistoryLimit", _args, callback, asyncState);
                return _result;
            }

            public SetReportHistoryLimitResponse EndSetReportHistoryLimit(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetReportHistoryLimitResponse _result = ((SetReportHistoryLimitResponse)(base.EndInvoke("SetReportHistoryLimit", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginCreateLinkedReport(CreateLinkedReportRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateLinkedReport", _args, callback, asyncState);
                return _result;
            }

            public CreateLinkedReportResponse EndCreateLinkedReport(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateLinkedReportResponse _result = ((CreateLinkedReportResponse)(base.EndInvoke("CreateLinkedReport", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginGetReportLink(GetReportLinkRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetReportLink", _args, callback, asyncState);
                return _result;
            }

            public GetReportLinkResponse EndGetReportLink(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetReportLinkResponse _result = ((GetReportLinkResponse)(base.EndInvoke("GetReportLink", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginListSecureMethods(ListSecureMethodsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ListSecureMethods", _args, callback, asyncState);
                return _result;
            }

            public ListSecureMethodsResponse EndListSecureMethods(System.IAsyncResult result) {
                object[] _args = new object[0];
                ListSecureMethodsResponse _result = ((ListSecureMethodsResponse)(base.EndInvoke("ListSecureMethods", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginLogonUser(LogonUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("LogonUser", _args, callback, asyncState);
                return _result;
            }

            public LogonUserResponse EndLogonUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                LogonUserResponse _result = ((LogonUserResponse)(base.EndInvoke("LogonUser", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginLogoff(LogoffRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("Logoff", _args, callback, asyncState);
                return _result;
            }

            public LogoffResponse EndLogoff(System.IAsyncResult result) {
                object[] _args = new object[0];
                LogoffResponse _result = ((LogoffResponse)(base.EndInvoke("Logoff", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginPrepareQuery(PrepareQueryRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("PrepareQuery", _args, callback, asyncState);
                return _result;
            }

            public PrepareQueryResponse EndPrepareQuery(System.IAsyncResult result) {
                object[] _args = new object[0];
                PrepareQueryResponse _result = ((PrepareQueryResponse)(base.EndInvoke("PrepareQuery", _args, result)));
                return _result;
            }
        }
    }
}
