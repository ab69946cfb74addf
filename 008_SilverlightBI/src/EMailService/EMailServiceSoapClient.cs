namespace SilverlightBI.EMailService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class EMailServiceSoapClient : System.ServiceModel.ClientBase<EMailServiceSoap>, EMailServiceSoap {
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginListSchedulesDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndListSchedulesDelegate;
        
        private System.Threading.SendOrPostCallback onListSchedulesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginCreateScheduleDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndCreateScheduleDelegate;
        
        private System.Threading.SendOrPostCallback onCreateScheduleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginUpdateScheduleDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndUpdateScheduleDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateScheduleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginGetScheduleDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndGetScheduleDelegate;
        
        private System.Threading.SendOrPostCallback onGetScheduleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginDeleteScheduleDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndDeleteScheduleDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteScheduleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginAddEventDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndAddEventDelegate;
        
        private System.Threading.SendOrPostCallback onAddEventCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginListSubscriptionsDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndListSubscriptionsDelegate;
        
        private System.Threading.SendOrPostCallback onListSubscriptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginCreateSubscriptionDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndCreateSubscriptionDelegate;
        
        private System.Threading.SendOrPostCallback onCreateSubscriptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginUpdateSubscriptionDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndUpdateSubscriptionDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateSubscriptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginGetSubscriptionDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndGetSubscriptionDelegate;
        
        private System.Threading.SendOrPostCallback onGetSubscriptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginDeleteSubscriptionDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndDeleteSubscriptionDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteSubscriptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginListScheduledReportsDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndListScheduledReportsDelegate;
        
        private System.Threading.SendOrPostCallback onListScheduledReportsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginGetEmailDeliveryReportTemplateDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndGetEmailDeliveryReportTemplateDelegate;
        
        private System.Threading.SendOrPostCallback onGetEmailDeliveryReportTemplateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginGetBIPortalAppSettingsDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndGetBIPortalAppSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onGetBIPortalAppSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public EMailServiceSoapClient() {
        }

        public EMailServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public EMailServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public EMailServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public EMailServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an" +
                            " HttpCookieContainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<ListSchedulesCompletedEventArgs> ListSchedulesCompleted;
        
        public event System.EventHandler<CreateScheduleCompletedEventArgs> CreateScheduleCompleted;
        
        public event System.EventHandler<UpdateScheduleCompletedEventArgs> UpdateScheduleCompleted;
        
        public event System.EventHandler<GetScheduleCompletedEventArgs> GetScheduleCompleted;
        
        public event System.EventHandler<DeleteScheduleCompletedEventArgs> DeleteScheduleCompleted;
        
        public event System.EventHandler<AddEventCompletedEventArgs> AddEventCompleted;
        
        public event System.EventHandler<ListSubscriptionsCompletedEventArgs> ListSubscriptionsCompleted;
        
        public event System.EventHandler<CreateSubscriptionCompletedEventArgs> CreateSubscriptionCompleted;
        
        public event System.EventHandler<UpdateSubscriptionCompletedEventArgs> UpdateSubscriptionCompleted;
        
        public event System.EventHandler<GetSubscriptionCompletedEventArgs> GetSubscriptionCompleted;
        
        public event System.EventHandler<DeleteSubscriptionCompletedEventArgs> DeleteSubscriptionCompleted;
        
        public event System.EventHandler<ListScheduledReportsCompletedEventArgs> ListScheduledReportsCompleted;
        
        public event System.EventHandler<GetEmailDeliveryReportTemplateCompletedEventArgs> GetEmailDeliveryReportTemplateCompleted;
        
        public event System.EventHandler<GetBIPortalAppSettingsCompletedEventArgs> GetBIPortalAppSettingsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult EMailServiceSoap.BeginListSchedules(SilverlightBI.EMailService.ListSchedulesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSchedules(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginListSchedules(System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.ListSchedulesRequest inValue = new SilverlightBI.EMailService.ListSchedulesRequest();
            inValue.Body = new SilverlightBI.EMailService.ListSchedulesRequestBody();
            return ((EMailServiceSoap)(this)).BeginListSchedules(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.EMailService.ListSchedulesResponse EMailServiceSoap.EndListSchedules(System.IAsyncResult result) {
            return base.Channel.EndListSchedules(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Collections.ObjectModel.ObservableCollection<SilverlightBI.EMailService.ScheduleEntity> EndListSchedules(System.IAsyncResult result, out string Message) {
            SilverlightBI.EMailService.ListSchedulesResponse retVal = ((EMailServiceSoap)(this)).EndListSchedules(result);
            Message = retVal.Body.Message;
            return retVal.Body.ListSchedulesResult;
        }
        
        private System.IAsyncResult OnBeginListSchedules(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginListSchedules(callback, asyncState);
        }
        
        private object[] OnEndListSchedules(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            System.Collections.ObjectModel.ObservableCollection<SilverlightBI.EMailService.ScheduleEntity> retVal = this.EndListSchedules(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnListSchedulesCompleted(object state) {
            if ((this.ListSchedulesCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListSchedulesCompleted(this, new ListSchedulesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListSchedulesAsync() {
            this.ListSchedulesAsync(null);
        }
        
        public void ListSchedulesAsync(object userState) {
            if ((this.onBeginListSchedulesDelegate == null)) {
                this.onBeginListSchedulesDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginListSchedules);
            }
            if ((this.onEndListSchedulesDelegate == null)) {
                this.onEndListSchedulesDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndListSchedules);
            }
            if ((this.onListSchedulesCompletedDelegate == null)) {
                this.onListSchedulesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSchedulesCompleted);
            }
            base.InvokeAsync(this.onBeginListSchedulesDelegate, null, this.onEndListSchedulesDelegate, this.onListSchedulesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult EMailServiceSoap.BeginCreateSchedule(SilverlightBI.EMailService.CreateScheduleRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateSchedule(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCreateSchedule(SilverlightBI.EMailService.ScheduleEntity schedule, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.CreateScheduleRequest inValue = new SilverlightBI.EMailService.CreateScheduleRequest();
            inValue.Body = new SilverlightBI.EMailService.CreateScheduleRequestBody();
            inValue.Body.schedule = schedule;
            return ((EMailServiceSoap)(this)).BeginCreateSchedule(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.EMailService.CreateScheduleResponse EMailServiceSoap.EndCreateSchedule(System.IAsyncResult result) {
            return base.Channel.EndCreateSchedule(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string EndCreateSchedule(System.IAsyncResult result, out string Message) {
            SilverlightBI.EMailService.CreateScheduleResponse retVal = ((EMailServiceSoap)(this)).EndCreateSchedule(result);
            Message = retVal.Body.Message;
            return retVal.Body.CreateScheduleResult;
        }
        
        private System.IAsyncResult OnBeginCreateSchedule(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.ScheduleEntity schedule = ((SilverlightBI.EMailService.ScheduleEntity)(inValues[0]));
            return this.BeginCreateSchedule(schedule, callback, asyncState);
        }
        
        private object[] OnEndCreateSchedule(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            string retVal = this.EndCreateSchedule(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnCreateScheduleCompleted(object state) {
            if ((this.CreateScheduleCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateScheduleCompleted(this, new CreateScheduleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateScheduleAsync(SilverlightBI.EMailService.ScheduleEntity schedule) {
            this.CreateScheduleAsync(schedule, null);
        }
        
        public void CreateScheduleAsync(SilverlightBI.EMailService.ScheduleEntity schedule, object userState) {
            if ((this.onBeginCreateScheduleDelegate == null)) {
                this.onBeginCreateScheduleDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginCreateSchedule);
            }
            if ((this.onEndCreateScheduleDelegate == null)) {
                this.onEndCreateScheduleDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndCreateSchedule);
            }
            if ((this.onCreateScheduleCompletedDelegate == null)) {
                this.onCreateScheduleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateScheduleCompleted);
            }
            base.InvokeAsync(this.onBeginCreateScheduleDelegate, new object[] {
                        schedule}, this.onEndCreateScheduleDelegate, this.onCreateScheduleCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult EMailServiceSoap.BeginUpdateSchedule(SilverlightBI.EMailService.UpdateScheduleRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateSchedule(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginUpdateSchedule(SilverlightBI.EMailService.ScheduleEntity schedule, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.UpdateScheduleRequest inValue = new SilverlightBI.EMailService.UpdateScheduleRequest();
            inValue.Body = new SilverlightBI.EMailService.UpdateScheduleRequestBody();
            inValue.Body.schedule = schedule;
            return ((EMailServiceSoap)(this)).BeginUpdateSchedule(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.EMailService.UpdateScheduleResponse EMailServiceSoap.EndUpdateSchedule(System.IAsyncResult result) {
            return base.Channel.EndUpdateSchedule(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndUpdateSchedule(System.IAsyncResult result, out string Message) {
            SilverlightBI.EMailService.UpdateScheduleResponse retVal = ((EMailServiceSoap)(this)).EndUpdateSchedule(result);
            Message = retVal.Body.Message;
            return retVal.Body.UpdateScheduleResult;
        }
        
        private System.IAsyncResult OnBeginUpdateSchedule(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.ScheduleEntity schedule = ((SilverlightBI.EMailService.ScheduleEntity)(inValues[0]));
            return this.BeginUpdateSchedule(schedule, callback, asyncState);
        }
        
        private object[] OnEndUpdateSchedule(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndUpdateSchedule(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnUpdateScheduleCompleted(object state) {
            if ((this.UpdateScheduleCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateScheduleCompleted(this, new UpdateScheduleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateScheduleAsync(SilverlightBI.EMailService.ScheduleEntity schedule) {
            this.UpdateScheduleAsync(schedule, null);
        }
        
        public void UpdateScheduleAsync(SilverlightBI.EMailService.ScheduleEntity schedule, object userState) {
            if ((this.onBeginUpdateScheduleDelegate == null)) {
                this.onBeginUpdateScheduleDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginUpdateSchedule);
            }
            if ((this.onEndUpdateScheduleDelegate == null)) {
                this.onEndUpdateScheduleDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndUpdateSchedule);
            }
            if ((this.onUpdateScheduleCompletedDelegate == null)) {
                this.onUpdateScheduleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateScheduleCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateScheduleDelegate, new object[] {
                        schedule}, this.onEndUpdateScheduleDelegate, this.onUpdateScheduleCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult EMailServiceSoap.BeginGetSchedule(SilverlightBI.EMailService.GetScheduleRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSchedule(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetSchedule(string scheduleId, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.GetScheduleRequest inValue = new SilverlightBI.EMailService.GetScheduleRequest();
            inValue.Body = new SilverlightBI.EMailService.GetScheduleRequestBody();
            inValue.Body.scheduleId = scheduleId;
            return ((EMailServiceSoap)(this)).BeginGetSchedule(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.EMailService.GetScheduleResponse EMailServiceSoap.EndGetSchedule(System.IAsyncResult result) {
            return base.Channel.EndGetSchedule(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.EMailService.ScheduleEntity EndGetSchedule(System.IAsyncResult result, out string Message) {
            SilverlightBI.EMailService.GetScheduleResponse retVal = ((EMailServiceSoap)(this)).EndGetSchedule(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetScheduleResult;
        }
        
        private System.IAsyncResult OnBeginGetSchedule(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string scheduleId = ((string)(inValues[0]));
            return this.BeginGetSchedule(scheduleId, callback, asyncState);
        }
        
        private object[] OnEndGetSchedule(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            SilverlightBI.EMailService.ScheduleEntity retVal = this.EndGetSchedule(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnGetScheduleCompleted(object state) {
            if ((this.GetScheduleCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetScheduleCompleted(this, new GetScheduleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetScheduleAsync(string scheduleId) {
            this.GetScheduleAsync(scheduleId, null);
        }
        
        public void GetScheduleAsync(string scheduleId, object userState) {
            if ((this.onBeginGetScheduleDelegate == null)) {
                this.onBeginGetScheduleDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginGetSchedule);
            }
            if ((this.onEndGetScheduleDelegate == null)) {
                this.onEndGetScheduleDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndGetSchedule);
            }
            if ((this.onGetScheduleCompletedDelegate == null)) {
                this.onGetScheduleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetScheduleCompleted);
            }
            base.InvokeAsync(this.onBeginGetScheduleDelegate, new object[] {
                        scheduleId}, this.onEndGetScheduleDelegate, this.onGetScheduleCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult EMailServiceSoap.BeginDeleteSchedule(SilverlightBI.EMailService.DeleteScheduleRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteSchedule(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginDeleteSchedule(string scheduleId, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.DeleteScheduleRequest inValue = new SilverlightBI.EMailService.DeleteScheduleRequest();
            inValue.Body = new SilverlightBI.EMailService.DeleteScheduleRequestBody();
            inValue.Body.scheduleId = scheduleId;
            return ((EMailServiceSoap)(this)).BeginDeleteSchedule(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.EMailService.DeleteScheduleResponse EMailServiceSoap.EndDeleteSchedule(System.IAsyncResult result) {
            return base.Channel.EndDeleteSchedule(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndDeleteSchedule(System.IAsyncResult result, out string Message) {
            SilverlightBI.EMailService.DeleteScheduleResponse retVal = ((EMailServiceSoap)(this)).EndDeleteSchedule(result);
            Message = retVal.Body.Message;
            return retVal.Body.DeleteScheduleResult;
        }
        
        private System.IAsyncResult OnBeginDeleteSchedule(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string scheduleId = ((string)(inValues[0]));
            return this.BeginDeleteSchedule(scheduleId, callback, asyncState);
        }
        
        private object[] OnEndDeleteSchedule(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndDeleteSchedule(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnDeleteScheduleCompleted(object state) {
            if ((this.DeleteScheduleCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteScheduleCompleted(this, new DeleteScheduleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteScheduleAsync(string scheduleId) {
            this.DeleteScheduleAsync(scheduleId, null);
        }
        
        public void DeleteScheduleAsync(string scheduleId, object userState) {
            if ((this.onBeginDeleteScheduleDelegate == null)) {
                this.onBeginDeleteScheduleDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginDeleteSchedule);
            }
            if ((this.onEndDeleteScheduleDelegate == null)) {
                this.onEndDeleteScheduleDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndDeleteSchedule);
            }
            if ((this.onDeleteScheduleCompletedDelegate == null)) {
                this.onDeleteScheduleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteScheduleCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteScheduleDelegate, new object[] {
                        scheduleId}, this.onEndDeleteScheduleDelegate, this.onDeleteScheduleCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult EMailServiceSoap.BeginAddEvent(SilverlightBI.EMailService.AddEventRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddEvent(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginAddEvent(string eventType, string eventData, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.AddEventRequest inValue = new SilverlightBI.EMailService.AddEventRequest();
            inValue.Body = new SilverlightBI.EMailService.AddEventRequestBody();
            inValue.Body.eventType = eventType;
            inValue.Body.eventData = eventData;
            return ((EMailServiceSoap)(this)).BeginAddEvent(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.EMailService.AddEventResponse EMailServiceSoap.EndAddEvent(System.IAsyncResult result) {
            return base.Channel.EndAddEvent(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndAddEvent(System.IAsyncResult result, out string Message) {
            SilverlightBI.EMailService.AddEventResponse retVal = ((EMailServiceSoap)(this)).EndAddEvent(result);
            Message = retVal.Body.Message;
            return retVal.Body.AddEventResult;
        }
        
        private System.IAsyncResult OnBeginAddEvent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string eventType = ((string)(inValues[0]));
            string eventData = ((string)(inValues[1]));
            return this.BeginAddEvent(eventType, eventData, callback, asyncState);
        }
        
        private object[] OnEndAddEvent(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndAddEvent(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnAddEventCompleted(object state) {
            if ((this.AddEventCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.AddEventCompleted(this, new AddEventCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AddEventAsync(string eventType, string eventData) {
            this.AddEventAsync(eventType, eventData, null);
        }
        
        public void AddEventAsync(string eventType, string eventData, object userState) {
            if ((this.onBeginAddEventDelegate == null)) {
                this.onBeginAddEventDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginAddEvent);
            }
            if ((this.onEndAddEventDelegate == null)) {
                this.onEndAddEventDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndAddEvent);
            }
            if ((this.onAddEventCompletedDelegate == null)) {
                this.onAddEventCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddEventCompleted);
            }
            base.InvokeAsync(this.onBeginAddEventDelegate, new object[] {
                        eventType,
                        eventData}, this.onEndAddEventDelegate, this.onAddEventCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult EMailServiceSoap.BeginListSubscriptions(SilverlightBI.EMailService.ListSubscriptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSubscriptions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginListSubscriptions(string reportPath, string userName, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.ListSubscriptionsRequest inValue = new SilverlightBI.EMailService.ListSubscriptionsRequest();
            inValue.Body = new SilverlightBI.EMailService.ListSubscriptionsRequestBody();
            inValue.Body.reportPath = reportPath;
            inValue.Body.userName = userName;
            return ((EMailServiceSoap)(this)).BeginListSubscriptions(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.EMailService.ListSubscriptionsResponse EMailServiceSoap.EndListSubscriptions(System.IAsyncResult result) {
            return base.Channel.EndListSubscriptions(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Collections.ObjectModel.ObservableCollection<SilverlightBI.EMailService.SubscriptionEntity> EndListSubscriptions(System.IAsyncResult result, out string Message) {
            SilverlightBI.EMailService.ListSubscriptionsResponse retVal = ((EMailServiceSoap)(this)).EndListSubscriptions(result);
            Message = retVal.Body.Message;
            return retVal.Body.ListSubscriptionsResult;
        }
        
        private System.IAsyncResult OnBeginListSubscriptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string reportPath = ((string)(inValues[0]));
            string userName = ((string)(inValues[1]));
            return this.BeginListSubscriptions(reportPath, userName, callback, asyncState);
        }
        
        private object[] OnEndListSubscriptions(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            System.Collections.ObjectModel.ObservableCollection<SilverlightBI.EMailService.SubscriptionEntity> retVal = this.EndListSubscriptions(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnListSubscriptionsCompleted(object state) {
            if ((this.ListSubscriptionsCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListSubscriptionsCompleted(this, new ListSubscriptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListSubscriptionsAsync(string reportPath, string userName) {
            this.ListSubscriptionsAsync(reportPath, userName, null);
        }
        
        public void ListSubscriptionsAsync(string reportPath, string userName, object userState) {
            if ((this.onBeginListSubscriptionsDelegate == null)) {
                this.onBeginListSubscriptionsDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginListSubscriptions);
            }
            if ((this.onEndListSubscriptionsDelegate == null)) {
                this.onEndListSubscriptionsDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndListSubscriptions);
            }
            if ((this.onListSubscriptionsCompletedDelegate == null)) {
                this.onListSubscriptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSubscriptionsCompleted);
            }
            base.InvokeAsync(this.onBeginListSubscriptionsDelegate, new object[] {
                        reportPath,
                        userName}, this.onEndListSubscriptionsDelegate, this.onListSubscriptionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult EMailServiceSoap.BeginCreateSubscription(SilverlightBI.EMailService.CreateSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateSubscription(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCreateSubscription(SilverlightBI.EMailService.SubscriptionEntity subscription, SilverlightBI.EMailService.ScheduleEntity customSchedule, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.CreateSubscriptionRequest inValue = new SilverlightBI.EMailService.CreateSubscriptionRequest();
            inValue.Body = new SilverlightBI.EMailService.CreateSubscriptionRequestBody();
            inValue.Body.subscription = subscription;
            inValue.Body.customSchedule = customSchedule;
            return ((EMailServiceSoap)(this)).BeginCreateSubscription(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.EMailService.CreateSubscriptionResponse EMailServiceSoap.EndCreateSubscription(System.IAsyncResult result) {
            return base.Channel.EndCreateSubscription(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string EndCreateSubscription(System.IAsyncResult result, out string Message) {
            SilverlightBI.EMailService.CreateSubscriptionResponse retVal = ((EMailServiceSoap)(this)).EndCreateSubscription(result);
            Message = retVal.Body.Message;
            return retVal.Body.CreateSubscriptionResult;
        }
        
        private System.IAsyncResult OnBeginCreateSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.SubscriptionEntity subscription = ((SilverlightBI.EMailService.SubscriptionEntity)(inValues[0]));
            SilverlightBI.EMailService.ScheduleEntity customSchedule = ((SilverlightBI.EMailService.ScheduleEntity)(inValues[1]));
            return this.BeginCreateSubscription(subscription, customSchedule, callback, asyncState);
        }
        
        private object[] OnEndCreateSubscription(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            string retVal = this.EndCreateSubscription(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnCreateSubscriptionCompleted(object state) {
            if ((this.CreateSubscriptionCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateSubscriptionCompleted(this, new CreateSubscriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateSubscriptionAsync(SilverlightBI.EMailService.SubscriptionEntity subscription, SilverlightBI.EMailService.ScheduleEntity customSchedule) {
            this.CreateSubscriptionAsync(subscription, customSchedule, null);
        }
        
        public void CreateSubscriptionAsync(SilverlightBI.EMailService.SubscriptionEntity subscription, SilverlightBI.EMailService.ScheduleEntity customSchedule, object userState) {
            if ((this.onBeginCreateSubscriptionDelegate == null)) {
                this.onBeginCreateSubscriptionDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginCreateSubscription);
            }
            if ((this.onEndCreateSubscriptionDelegate == null)) {
                this.onEndCreateSubscriptionDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndCreateSubscription);
            }
            if ((this.onCreateSubscriptionCompletedDelegate == null)) {
                this.onCreateSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateSubscriptionCompleted);
            }
            base.InvokeAsync(this.onBeginCreateSubscriptionDelegate, new object[] {
                        subscription,
                        customSchedule}, this.onEndCreateSubscriptionDelegate, this.onCreateSubscriptionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult EMailServiceSoap.BeginUpdateSubscription(SilverlightBI.EMailService.UpdateSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateSubscription(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginUpdateSubscription(SilverlightBI.EMailService.SubscriptionEntity subscription, SilverlightBI.EMailService.ScheduleEntity customSchedule, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.UpdateSubscriptionRequest inValue = new SilverlightBI.EMailService.UpdateSubscriptionRequest();
            inValue.Body = new SilverlightBI.EMailService.UpdateSubscriptionRequestBody();
            inValue.Body.subscription = subscription;
            inValue.Body.customSchedule = customSchedule;
            return ((EMailServiceSoap)(this)).BeginUpdateSubscription(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.EMailService.UpdateSubscriptionResponse EMailServiceSoap.EndUpdateSubscription(System.IAsyncResult result) {
            return base.Channel.EndUpdateSubscription(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndUpdateSubscription(System.IAsyncResult result, out string Message) {
            SilverlightBI.EMailService.UpdateSubscriptionResponse retVal = ((EMailServiceSoap)(this)).EndUpdateSubscription(result);
            Message = retVal.Body.Message;
            return retVal.Body.UpdateSubscriptionResult;
        }
        
        private System.IAsyncResult OnBeginUpdateSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.SubscriptionEntity subscription = ((SilverlightBI.EMailService.SubscriptionEntity)(inValues[0]));
            SilverlightBI.EMailService.ScheduleEntity customSchedule = ((SilverlightBI.EMailService.ScheduleEntity)(inValues[1]));
            return this.BeginUpdateSubscription(subscription, customSchedule, callback, asyncState);
        }
        
        private object[] OnEndUpdateSubscription(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndUpdateSubscription(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnUpdateSubscriptionCompleted(object state) {
            if ((this.UpdateSubscriptionCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateSubscriptionCompleted(this, new UpdateSubscriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateSubscriptionAsync(SilverlightBI.EMailService.SubscriptionEntity subscription, SilverlightBI.EMailService.ScheduleEntity customSchedule) {
            this.UpdateSubscriptionAsync(subscription, customSchedule, null);
        }
        
        public void UpdateSubscriptionAsync(SilverlightBI.EMailService.SubscriptionEntity subscription, SilverlightBI.EMailService.ScheduleEntity customSchedule, object userState) {
            if ((this.onBeginUpdateSubscriptionDelegate == null)) {
                this.onBeginUpdateSubscriptionDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginUpdateSubscription);
            }
            if ((this.onEndUpdateSubscriptionDelegate == null)) {
                this.onEndUpdateSubscriptionDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndUpdateSubscription);
            }
            if ((this.onUpdateSubscriptionCompletedDelegate == null)) {
                this.onUpdateSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateSubscriptionCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateSubscriptionDelegate, new object[] {
                        subscription,
                        customSchedule}, this.onEndUpdateSubscriptionDelegate, this.onUpdateSubscriptionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult EMailServiceSoap.BeginGetSubscription(SilverlightBI.EMailService.GetSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSubscription(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetSubscription(string subscriptionId, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.GetSubscriptionRequest inValue = new SilverlightBI.EMailService.GetSubscriptionRequest();
            inValue.Body = new SilverlightBI.EMailService.GetSubscriptionRequestBody();
            inValue.Body.subscriptionId = subscriptionId;
            return ((EMailServiceSoap)(this)).BeginGetSubscription(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.EMailService.GetSubscriptionResponse EMailServiceSoap.EndGetSubscription(System.IAsyncResult result) {
            return base.Channel.EndGetSubscription(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.EMailService.SubscriptionEntity EndGetSubscription(System.IAsyncResult result, out string Message) {
            SilverlightBI.EMailService.GetSubscriptionResponse retVal = ((EMailServiceSoap)(this)).EndGetSubscription(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetSubscriptionResult;
        }
        
        private System.IAsyncResult OnBeginGetSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string subscriptionId = ((string)(inValues[0]));
            return this.BeginGetSubscription(subscriptionId, callback, asyncState);
        }
        
        private object[] OnEndGetSubscription(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            SilverlightBI.EMailService.SubscriptionEntity retVal = this.EndGetSubscription(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnGetSubscriptionCompleted(object state) {
            if ((this.GetSubscriptionCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSubscriptionCompleted(this, new GetSubscriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSubscriptionAsync(string subscriptionId) {
            this.GetSubscriptionAsync(subscriptionId, null);
        }
        
        public void GetSubscriptionAsync(string subscriptionId, object userState) {
            if ((this.onBeginGetSubscriptionDelegate == null)) {
                this.onBeginGetSubscriptionDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginGetSubscription);
            }
            if ((this.onEndGetSubscriptionDelegate == null)) {
                this.onEndGetSubscriptionDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndGetSubscription);
            }
            if ((this.onGetSubscriptionCompletedDelegate == null)) {
                this.onGetSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSubscriptionCompleted);
            }
            base.InvokeAsync(this.onBeginGetSubscriptionDelegate, new object[] {
                        subscriptionId}, this.onEndGetSubscriptionDelegate, this.onGetSubscriptionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult EMailServiceSoap.BeginDeleteSubscription(SilverlightBI.EMailService.DeleteSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteSubscription(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginDeleteSubscription(string subscriptionId, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.DeleteSubscriptionRequest inValue = new SilverlightBI.EMailService.DeleteSubscriptionRequest();
            inValue.Body = new SilverlightBI.EMailService.DeleteSubscriptionRequestBody();
            inValue.Body.subscriptionId = subscriptionId;
            return ((EMailServiceSoap)(this)).BeginDeleteSubscription(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.EMailService.DeleteSubscriptionResponse EMailServiceSoap.EndDeleteSubscription(System.IAsyncResult result) {
            return base.Channel.EndDeleteSubscription(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndDeleteSubscription(System.IAsyncResult result, out string Message) {
            SilverlightBI.EMailService.DeleteSubscriptionResponse retVal = ((EMailServiceSoap)(this)).EndDeleteSubscription(result);
            Message = retVal.Body.Message;
            return retVal.Body.DeleteSubscriptionResult;
        }
        
        private System.IAsyncResult OnBeginDeleteSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string subscriptionId = ((string)(inValues[0]));
            return this.BeginDeleteSubscription(subscriptionId, callback, asyncState);
        }
        
        private object[] OnEndDeleteSubscription(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndDeleteSubscription(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnDeleteSubscriptionCompleted(object state) {
            if ((this.DeleteSubscriptionCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteSubscriptionCompleted(this, new DeleteSubscriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteSubscriptionAsync(string subscriptionId) {
            this.DeleteSubscriptionAsync(subscriptionId, null);
        }
        
        public void DeleteSubscriptionAsync(string subscriptionId, object userState) {
            if ((this.onBeginDeleteSubscriptionDelegate == null)) {
                this.onBeginDeleteSubscriptionDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginDeleteSubscription);
            }
            if ((this.onEndDeleteSubscriptionDelegate == null)) {
                this.onEndDeleteSubscriptionDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndDeleteSubscription);
            }
            if ((this.onDeleteSubscriptionCompletedDelegate == null)) {
                this.onDeleteSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteSubscriptionCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteSubscriptionDelegate, new object[] {
                        subscriptionId}, this.onEndDeleteSubscriptionDelegate, this.onDeleteSubscriptionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult EMailServiceSoap.BeginListScheduledReports(SilverlightBI.EMailService.ListScheduledReportsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListScheduledReports(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginListScheduledReports(string scheduleId, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.ListScheduledReportsRequest inValue = new SilverlightBI.EMailService.ListScheduledReportsRequest();
            inValue.Body = new SilverlightBI.EMailService.ListScheduledReportsRequestBody();
            inValue.Body.scheduleId = scheduleId;
            return ((EMailServiceSoap)(this)).BeginListScheduledReports(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.EMailService.ListScheduledReportsResponse EMailServiceSoap.EndListScheduledReports(System.IAsyncResult result) {
            return base.Channel.EndListScheduledReports(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Collections.ObjectModel.ObservableCollection<SilverlightBI.EMailService.ScheduledReportEntity> EndListScheduledReports(System.IAsyncResult result, out string Message) {
            SilverlightBI.EMailService.ListScheduledReportsResponse retVal = ((EMailServiceSoap)(this)).EndListScheduledReports(result);
            Message = retVal.Body.Message;
            return retVal.Body.ListScheduledReportsResult;
        }
        
        private System.IAsyncResult OnBeginListScheduledReports(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string scheduleId = ((string)(inValues[0]));
            return this.BeginListScheduledReports(scheduleId, callback, asyncState);
        }
        
        private object[] OnEndListScheduledReports(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            System.Collections.ObjectModel.ObservableCollection<SilverlightBI.EMailService.ScheduledReportEntity> retVal = this.EndListScheduledReports(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnListScheduledReportsCompleted(object state) {
            if ((this.ListScheduledReportsCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListScheduledReportsCompleted(this, new ListScheduledReportsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListScheduledReportsAsync(string scheduleId) {
            this.ListScheduledReportsAsync(scheduleId, null);
        }
        
        public void ListScheduledReportsAsync(string scheduleId, object userState) {
            if ((this.onBeginListScheduledReportsDelegate == null)) {
                this.onBeginListScheduledReportsDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginListScheduledReports);
            }
            if ((this.onEndListScheduledReportsDelegate == null)) {
                this.onEndListScheduledReportsDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndListScheduledReports);
            }
            if ((this.onListScheduledReportsCompletedDelegate == null)) {
                this.onListScheduledReportsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListScheduledReportsCompleted);
            }
            base.InvokeAsync(this.onBeginListScheduledReportsDelegate, new object[] {
                        scheduleId}, this.onEndListScheduledReportsDelegate, this.onListScheduledReportsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult EMailServiceSoap.BeginGetEmailDeliveryReportTemplate(SilverlightBI.EMailService.GetEmailDeliveryReportTemplateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEmailDeliveryReportTemplate(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetEmailDeliveryReportTemplate(System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.GetEmailDeliveryReportTemplateRequest inValue = new SilverlightBI.EMailService.GetEmailDeliveryReportTemplateRequest();
            inValue.Body = new SilverlightBI.EMailService.GetEmailDeliveryReportTemplateRequestBody();
            return ((EMailServiceSoap)(this)).BeginGetEmailDeliveryReportTemplate(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.EMailService.GetEmailDeliveryReportTemplateResponse EMailServiceSoap.EndGetEmailDeliveryReportTemplate(System.IAsyncResult result) {
            return base.Channel.EndGetEmailDeliveryReportTemplate(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string EndGetEmailDeliveryReportTemplate(System.IAsyncResult result) {
            SilverlightBI.EMailService.GetEmailDeliveryReportTemplateResponse retVal = ((EMailServiceSoap)(this)).EndGetEmailDeliveryReportTemplate(result);
            return retVal.Body.GetEmailDeliveryReportTemplateResult;
        }
        
        private System.IAsyncResult OnBeginGetEmailDeliveryReportTemplate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetEmailDeliveryReportTemplate(callback, asyncState);
        }
        
        private object[] OnEndGetEmailDeliveryReportTemplate(System.IAsyncResult result) {
            string retVal = this.EndGetEmailDeliveryReportTemplate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetEmailDeliveryReportTemplateCompleted(object state) {
            if ((this.GetEmailDeliveryReportTemplateCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetEmailDeliveryReportTemplateCompleted(this, new GetEmailDeliveryReportTemplateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetEmailDeliveryReportTemplateAsync() {
            this.GetEmailDeliveryReportTemplateAsync(null);
        }
        
        public void GetEmailDeliveryReportTemplateAsync(object userState) {
            if ((this.onBeginGetEmailDeliveryReportTemplateDelegate == null)) {
                this.onBeginGetEmailDeliveryReportTemplateDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginGetEmailDeliveryReportTemplate);
            }
            if ((this.onEndGetEmailDeliveryReportTemplateDelegate == null)) {
                this.onEndGetEmailDeliveryReportTemplateDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndGetEmailDeliveryReportTemplate);
            }
            if ((this.onGetEmailDeliveryReportTemplateCompletedDelegate == null)) {
                this.onGetEmailDeliveryReportTemplateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetEmailDeliveryReportTemplateCompleted);
            }
            base.InvokeAsync(this.onBeginGetEmailDeliveryReportTemplateDelegate, null, this.onEndGetEmailDeliveryReportTemplateDelegate, this.onGetEmailDeliveryReportTemplateCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult EMailServiceSoap.BeginGetBIPortalAppSettings(SilverlightBI.EMailService.GetBIPortalAppSettingsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetBIPortalAppSettings(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetBIPortalAppSettings(System.AsyncCallback callback, object asyncState) {
            SilverlightBI.EMailService.GetBIPortalAppSettingsRequest inValue = new SilverlightBI.EMailService.GetBIPortalAppSettingsRequest();
            inValue.Body = new SilverlightBI.EMailService.GetBIPortalAppSettingsRequestBody();
            return ((EMailServiceSoap)(this)).BeginGetBIPortalAppSettings(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.EMailService.GetBIPortalAppSettingsResponse EMailServiceSoap.EndGetBIPortalAppSettings(System.IAsyncResult result) {
            return base.Channel.EndGetBIPortalAppSettings(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetBIPortalAppSettings(System.IAsyncResult result, out string Message) {
            SilverlightBI.EMailService.GetBIPortalAppSettingsResponse retVal = ((EMailServiceSoap)(this)).EndGetBIPortalAppSettings(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetBIPortalAppSettingsResult;
        }
        
        private System.IAsyncResult OnBeginGetBIPortalAppSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetBIPortalAppSettings(callback, asyncState);
        }
        
        private object[] OnEndGetBIPortalAppSettings(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            System.Xml.Linq.XElement retVal = this.EndGetBIPortalAppSettings(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnGetBIPortalAppSettingsCompleted(object state) {
            if ((this.GetBIPortalAppSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetBIPortalAppSettingsCompleted(this, new GetBIPortalAppSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetBIPortalAppSettingsAsync() {
            this.GetBIPortalAppSettingsAsync(null);
        }
        
        public void GetBIPortalAppSettingsAsync(object userState) {
            if ((this.onBeginGetBIPortalAppSettingsDelegate == null)) {
                this.onBeginGetBIPortalAppSettingsDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginGetBIPortalAppSettings);
            }
            if ((this.onEndGetBIPortalAppSettingsDelegate == null)) {
                this.onEndGetBIPortalAppSettingsDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndGetBIPortalAppSettings);
            }
            if ((this.onGetBIPortalAppSettingsCompletedDelegate == null)) {
                this.onGetBIPortalAppSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetBIPortalAppSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginGetBIPortalAppSettingsDelegate, null, this.onEndGetBIPortalAppSettingsDelegate, this.onGetBIPortalAppSettingsCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<EMailServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<EMailServiceSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override EMailServiceSoap CreateChannel() {
            return new EMailServiceSoapClientChannel(this);
        }
        
        private class EMailServiceSoapClientChannel : System.ServiceModel.ClientBase<EMailServiceSoap>.ChannelBase<EMailServiceSoap>, EMailServiceSoap {
            
            public EMailServiceSoapClientChannel(System.ServiceModel.ClientBase<EMailServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginListSchedules(SilverlightBI.EMailService.ListSchedulesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ListSchedules", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightBI.EMailService.ListSchedulesResponse EndListSchedules(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.EMailService.ListSchedulesResponse _result = ((SilverlightBI.EMailService.ListSchedulesResponse)(base.EndInvoke("ListSchedules", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCreateSchedule(SilverlightBI.EMailService.CreateScheduleRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateSchedule", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightBI.EMailService.CreateScheduleResponse EndCreateSchedule(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.EMailService.CreateScheduleResponse _result = ((SilverlightBI.EMailService.CreateScheduleResponse)(base.EndInvoke("CreateSchedule", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateSchedule(SilverlightBI.EMailService.UpdateScheduleRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateSchedule", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightBI.EMailService.UpdateScheduleResponse EndUpdateSchedule(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.EMailService.UpdateScheduleResponse _result = ((SilverlightBI.EMailService.UpdateScheduleResponse)(base.EndInvoke("UpdateSchedule", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetSchedule(SilverlightBI.EMailService.GetScheduleRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetSchedule", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightBI.EMailService.GetScheduleResponse EndGetSchedule(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.EMailService.GetScheduleResponse _result = ((SilverlightBI.EMailService.GetScheduleResponse)(base.EndInvoke("GetSchedule", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDeleteSchedule(SilverlightBI.EMailService.DeleteScheduleRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteSchedule", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightBI.EMailService.DeleteScheduleResponse EndDeleteSchedule(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.EMailService.DeleteScheduleResponse _result = ((SilverlightBI.EMailService.DeleteScheduleResponse)(base.EndInvoke("DeleteSchedule", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginAddEvent(SilverlightBI.EMailService.AddEventRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("AddEvent", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightBI.EMailService.AddEventResponse EndAddEvent(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.EMailService.AddEventResponse _result = ((SilverlightBI.EMailService.AddEventResponse)(base.EndInvoke("AddEvent", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginListSubscriptions(SilverlightBI.EMailService.ListSubscriptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ListSubscriptions", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightBI.EMailService.ListSubscriptionsResponse EndListSubscriptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.EMailService.ListSubscriptionsResponse _result = ((SilverlightBI.EMailService.ListSubscriptionsResponse)(base.EndInvoke("ListSubscriptions", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCreateSubscription(SilverlightBI.EMailService.CreateSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateSubscription", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightBI.EMailService.CreateSubscriptionResponse EndCreateSubscription(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.EMailService.CreateSubscriptionResponse _result = ((SilverlightBI.EMailService.CreateSubscriptionResponse)(base.EndInvoke("CreateSubscription", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateSubscription(SilverlightBI.EMailService.UpdateSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateSubscription", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightBI.EMailService.UpdateSubscriptionResponse EndUpdateSubscription(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.EMailService.UpdateSubscriptionResponse _result = ((SilverlightBI.EMailService.UpdateSubscriptionResponse)(base.EndInvoke("UpdateSubscription", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetSubscription(SilverlightBI.EMailService.GetSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetSubscription", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightBI.EMailService.GetSubscriptionResponse EndGetSubscription(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.EMailService.GetSubscriptionResponse _result = ((SilverlightBI.EMailService.GetSubscriptionResponse)(base.EndInvoke("GetSubscription", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDeleteSubscription(SilverlightBI.EMailService.DeleteSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteSubscription", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightBI.EMailService.DeleteSubscriptionResponse EndDeleteSubscription(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.EMailService.DeleteSubscriptionResponse _result = ((SilverlightBI.EMailService.DeleteSubscriptionResponse)(base.EndInvoke("DeleteSubscription", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginListScheduledReports(SilverlightBI.EMailService.ListScheduledReportsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ListScheduledReports", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightBI.EMailService.ListScheduledReportsResponse EndListScheduledReports(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.EMailService.ListScheduledReportsResponse _result = ((SilverlightBI.EMailService.ListScheduledReportsResponse)(base.EndInvoke("ListScheduledReports", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetEmailDeliveryReportTemplate(SilverlightBI.EMailService.GetEmailDeliveryReportTemplateRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetEmailDeliveryReportTemplate", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightBI.EMailService.GetEmailDeliveryReportTemplateResponse EndGetEmailDeliveryReportTemplate(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.EMailService.GetEmailDeliveryReportTemplateResponse _result = ((SilverlightBI.EMailService.GetEmailDeliveryReportTemplateResponse)(base.EndInvoke("GetEmailDeliveryReportTemplate", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetBIPortalAppSettings(SilverlightBI.EMailService.GetBIPortalAppSettingsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetBIPortalAppSettings", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightBI.EMailService.GetBIPortalAppSettingsResponse EndGetBIPortalAppSettings(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.EMailService.GetBIPortalAppSettingsResponse _result = ((SilverlightBI.EMailService.GetBIPortalAppSettingsResponse)(base.EndInvoke("GetBIPortalAppSettings", _args, result)));
                return _result;
            }
        }
    }
}
