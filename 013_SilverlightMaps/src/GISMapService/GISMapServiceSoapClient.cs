namespace SilverlightMaps.GISMapService {
    using System;
    using System.ServiceModel;
    using System.Collections.Generic;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GISMapServiceSoapClient : System.ServiceModel.ClientBase<GISMapServiceSoap>, GISMapServiceSoap {
        
        private BeginOperationDelegate onBeginGetMapByIdDelegate;
        
        private EndOperationDelegate onEndGetMapByIdDelegate;
        
        private System.Threading.SendOrPostCallback onGetMapByIdCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetMapByKeyDelegate;
        
        private EndOperationDelegate onEndGetMapByKeyDelegate;
        
        private System.Threading.SendOrPostCallback onGetMapByKeyCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetGISListDelegate;
        
        private EndOperationDelegate onEndGetGISListDelegate;
        
        private System.Threading.SendOrPostCallback onGetGISListCompletedDelegate;
        
        private BeginOperationDelegate onBeginOpenDelegate;
        
        private EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private BeginOperationDelegate onBeginCloseDelegate;
        
        private EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public GISMapServiceSoapClient() {
        }
        
        public GISMapServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public GISMapServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public GISMapServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public GISMapServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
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
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpC" +
                            "ookieContainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<GetMapByIdCompletedEventArgs> GetMapByIdCompleted;
        
        public event System.EventHandler<GetMapByKeyCompletedEventArgs> GetMapByKeyCompleted;
        
        public event System.EventHandler<GetGISListCompletedEventArgs> GetGISListCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightMaps.GISMapService.GISMapServiceSoap.BeginGetMapById(GetMapByIdRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMapById(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetMapById(int level, int id, string data, System.AsyncCallback callback, object asyncState) {
            GetMapByIdRequest inValue = new GetMapByIdRequest();
            inValue.Body = new GetMapByIdRequestBody();
            inValue.Body.level = level;
            inValue.Body.id = id;
            inValue.Body.data = data;
            return ((GISMapServiceSoap)(this)).BeginGetMapById(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightMaps.GISMapService.GetMapByIdResponse SilverlightMaps.GISMapService.GISMapServiceSoap.EndGetMapById(System.IAsyncResult result) {
            return base.Channel.EndGetMapById(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Collections.Generic.List<GISPath> EndGetMapById(System.IAsyncResult result) {
            SilverlightMaps.GISMapService.GetMapByIdResponse retVal = ((GISMapServiceSoap)(this)).EndGetMapById(result);
            return retVal.Body.GetMapByIdResult;
        }
        
        private System.IAsyncResult OnBeginGetMapById(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int level = ((int)(inValues[0]));
            int id = ((int)(inValues[1]));
            string data = ((string)(inValues[2]));
            return this.BeginGetMapById(level, id, data, callback, asyncState);
        }
        
        private object[] OnEndGetMapById(System.IAsyncResult result) {
            System.Collections.Generic.List<GISPath> retVal = this.EndGetMapById(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetMapByIdCompleted(object state) {
            if ((this.GetMapByIdCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetMapByIdCompleted(this, new GetMapByIdCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMapByIdAsync(int level, int id, string data) {
            this.GetMapByIdAsync(level, id, data, null);
        }
        
        public void GetMapByIdAsync(int level, int id, string data, object userState) {
            if ((this.onBeginGetMapByIdDelegate == null)) {
                this.onBeginGetMapByIdDelegate = new BeginOperationDelegate(this.OnBeginGetMapById);
            }
            if ((this.onEndGetMapByIdDelegate == null)) {
                this.onEndGetMapByIdDelegate = new EndOperationDelegate(this.OnEndGetMapById);
            }
            if ((this.onGetMapByIdCompletedDelegate == null)) {
                this.onGetMapByIdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMapByIdCompleted);
            }
            base.InvokeAsync(this.onBeginGetMapByIdDelegate, new object[] {
                        level,
                        id,
                        data}, this.onEndGetMapByIdDelegate, this.onGetMapByIdCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightMaps.GISMapService.GISMapServiceSoap.BeginGetMapByKey(GetMapByKeyRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMapByKey(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetMapByKey(string key, System.AsyncCallback callback, object asyncState) {
            GetMapByKeyRequest inValue = new GetMapByKeyRequest();
            inValue.Body = new GetMapByKeyRequestBody();
            inValue.Body.key = key;
            return ((GISMapServiceSoap)(this)).BeginGetMapByKey(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightMaps.GISMapService.GetMapByKeyResponse SilverlightMaps.GISMapService.GISMapServiceSoap.EndGetMapByKey(System.IAsyncResult result) {
            return base.Channel.EndGetMapByKey(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Collections.Generic.List<GISPath> EndGetMapByKey(System.IAsyncResult result) {
            SilverlightMaps.GISMapService.GetMapByKeyResponse retVal = ((GISMapServiceSoap)(this)).EndGetMapByKey(result);
            return retVal.Body.GetMapByKeyResult;
        }
        
        private System.IAsyncResult OnBeginGetMapByKey(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string key = ((string)(inValues[0]));
            return this.BeginGetMapByKey(key, callback, asyncState);
        }
        
        private object[] OnEndGetMapByKey(System.IAsyncResult result) {
            System.Collections.Generic.List<GISPath> retVal = this.EndGetMapByKey(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetMapByKeyCompleted(object state) {
            if ((this.GetMapByKeyCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetMapByKeyCompleted(this, new GetMapByKeyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMapByKeyAsync(string key) {
            this.GetMapByKeyAsync(key, null);
        }
        
        public void GetMapByKeyAsync(string key, object userState) {
            if ((this.onBeginGetMapByKeyDelegate == null)) {
                this.onBeginGetMapByKeyDelegate = new BeginOperationDelegate(this.OnBeginGetMapByKey);
            }
            if ((this.onEndGetMapByKeyDelegate == null)) {
                this.onEndGetMapByKeyDelegate = new EndOperationDelegate(this.OnEndGetMapByKey);
            }
            if ((this.onGetMapByKeyCompletedDelegate == null)) {
                this.onGetMapByKeyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMapByKeyCompleted);
            }
            base.InvokeAsync(this.onBeginGetMapByKeyDelegate, new object[] {
                        key}, this.onEndGetMapByKeyDelegate, this.onGetMapByKeyCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightMaps.GISMapService.GISMapServiceSoap.BeginGetGISList(GetGISListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetGISList(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetGISList(double longitude, double latitude, string data, System.AsyncCallback callback, object asyncState) {
            GetGISListRequest inValue = new GetGISListRequest();
            inValue.Body = new GetGISListRequestBody();
            inValue.Body.longitude = longitude;
            inValue.Body.latitude = latitude;
            inValue.Body.data = data;
            return ((GISMapServiceSoap)(this)).BeginGetGISList(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightMaps.GISMapService.GetGISListResponse SilverlightMaps.GISMapService.GISMapServiceSoap.EndGetGISList(System.IAsyncResult result) {
            return base.Channel.EndGetGISList(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Collections.Generic.List<GISMap> EndGetGISList(System.IAsyncResult result) {
            SilverlightMaps.GISMapService.GetGISListResponse retVal = ((GISMapServiceSoap)(this)).EndGetGISList(result);
            return retVal.Body.GetGISListResult;
        }
        
        private System.IAsyncResult OnBeginGetGISList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            double longitude = ((double)(inValues[0]));
            double latitude = ((double)(inValues[1]));
            string data = ((string)(inValues[2]));
            return this.BeginGetGISList(longitude, latitude, data, callback, asyncState);
        }
        
        private object[] OnEndGetGISList(System.IAsyncResult result) {
            System.Collections.Generic.List<GISMap> retVal = this.EndGetGISList(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetGISListCompleted(object state) {
            if ((this.GetGISListCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetGISListCompleted(this, new GetGISListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetGISListAsync(double longitude, double latitude, string data) {
            this.GetGISListAsync(longitude, latitude, data, null);
        }
        
        public void GetGISListAsync(double longitude, double latitude, string data, object userState) {
            if ((this.onBeginGetGISListDelegate == null)) {
                this.onBeginGetGISListDelegate = new BeginOperationDelegate(this.OnBeginGetGISList);
            }
            if ((this.onEndGetGISListDelegate == null)) {
                this.onEndGetGISListDelegate = new EndOperationDelegate(this.OnEndGetGISList);
            }
            if ((this.onGetGISListCompletedDelegate == null)) {
                this.onGetGISListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetGISListCompleted);
            }
            base.InvokeAsync(this.onBeginGetGISListDelegate, new object[] {
                        longitude,
                        latitude,
                        data}, this.onEndGetGISListDelegate, this.onGetGISListCompletedDelegate, userState);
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
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new EndOperationDelegate(this.OnEndOpen);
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
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override GISMapServiceSoap CreateChannel() {
            return new GISMapServiceSoapClientChannel(this);
        }
        
        private class GISMapServiceSoapClientChannel : ChannelBase<GISMapServiceSoap>, GISMapServiceSoap {
            
            public GISMapServiceSoapClientChannel(System.ServiceModel.ClientBase<GISMapServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetMapById(GetMapByIdRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetMapById", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightMaps.GISMapService.GetMapByIdResponse EndGetMapById(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightMaps.GISMapService.GetMapByIdResponse _result = ((SilverlightMaps.GISMapService.GetMapByIdResponse)(base.EndInvoke("GetMapById", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetMapByKey(GetMapByKeyRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetMapByKey", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightMaps.GISMapService.GetMapByKeyResponse EndGetMapByKey(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightMaps.GISMapService.GetMapByKeyResponse _result = ((SilverlightMaps.GISMapService.GetMapByKeyResponse)(base.EndInvoke("GetMapByKey", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetGISList(GetGISListRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetGISList", _args, callback, asyncState);
                return _result;
            }
            
            public SilverlightMaps.GISMapService.GetGISListResponse EndGetGISList(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightMaps.GISMapService.GetGISListResponse _result = ((SilverlightMaps.GISMapService.GetGISListResponse)(base.EndInvoke("GetGISList", _args, result)));
                return _result;
            }
        }
    }
}
