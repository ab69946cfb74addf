// The OfficeService client (GetXamlFromFile), in the form of the other generated proxies; its
// messages and completed-event arguments are OfficeService.cs, its interface OfficeServiceSoap.cs.
namespace SilverlightBI.OfficeService {

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class OfficeServiceSoapClient : System.ServiceModel.ClientBase<OfficeServiceSoap>, OfficeServiceSoap {

        private System.ServiceModel.ClientBase<OfficeServiceSoap>.BeginOperationDelegate onBeginGetXamlFromFileDelegate;

        private System.ServiceModel.ClientBase<OfficeServiceSoap>.EndOperationDelegate onEndGetXamlFromFileDelegate;

        private System.Threading.SendOrPostCallback onGetXamlFromFileCompletedDelegate;

        private System.ServiceModel.ClientBase<OfficeServiceSoap>.BeginOperationDelegate onBeginOpenDelegate;

        private System.ServiceModel.ClientBase<OfficeServiceSoap>.EndOperationDelegate onEndOpenDelegate;

        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;

        private System.ServiceModel.ClientBase<OfficeServiceSoap>.BeginOperationDelegate onBeginCloseDelegate;

        private System.ServiceModel.ClientBase<OfficeServiceSoap>.EndOperationDelegate onEndCloseDelegate;

        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;

        public OfficeServiceSoapClient() {
        }

        public OfficeServiceSoapClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public OfficeServiceSoapClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public OfficeServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public OfficeServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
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

        public event System.EventHandler<GetXamlFromFileCompletedEventArgs> GetXamlFromFileCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult OfficeServiceSoap.BeginGetXamlFromFile(GetXamlFromFileRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetXamlFromFile(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetXamlFromFile(byte[] FileBytes, string Extension, string ExpandedMember, bool RefreshData, bool IsSlicer, string XmlaEndpoint, System.AsyncCallback callback, object asyncState) {
            GetXamlFromFileRequest inValue = new GetXamlFromFileRequest();
            inValue.Body = new GetXamlFromFileRequestBody();
            inValue.Body.FileBytes = FileBytes;
            inValue.Body.Extension = Extension;
            inValue.Body.ExpandedMember = ExpandedMember;
            inValue.Body.RefreshData = RefreshData;
            inValue.Body.IsSlicer = IsSlicer;
            inValue.Body.XmlaEndpoint = XmlaEndpoint;
            return ((OfficeServiceSoap)(this)).BeginGetXamlFromFile(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetXamlFromFileResponse OfficeServiceSoap.EndGetXamlFromFile(System.IAsyncResult result) {
            return base.Channel.EndGetXamlFromFile(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string EndGetXamlFromFile(System.IAsyncResult result, out byte[] FileBytes) {
            GetXamlFromFileResponse retVal = ((OfficeServiceSoap)(this)).EndGetXamlFromFile(result);
            FileBytes = retVal.Body.FileBytes;
            return retVal.Body.GetXamlFromFileResult;
        }

        private System.IAsyncResult OnBeginGetXamlFromFile(object[] inValues, System.AsyncCallback callback, object asyncState) {
            byte[] FileBytes = ((byte[])(inValues[0]));
            string Extension = ((string)(inValues[1]));
            string ExpandedMember = ((string)(inValues[2]));
            bool RefreshData = ((bool)(inValues[3]));
            bool IsSlicer = ((bool)(inValues[4]));
            string XmlaEndpoint = ((string)(inValues[5]));
            return this.BeginGetXamlFromFile(FileBytes, Extension, ExpandedMember, RefreshData, IsSlicer, XmlaEndpoint, callback, asyncState);
        }

        private object[] OnEndGetXamlFromFile(System.IAsyncResult result) {
            byte[] FileBytes = base.GetDefaultValueForInitialization<byte[]>();
            string retVal = this.EndGetXamlFromFile(result, out FileBytes);
            return new object[] {
                    FileBytes,
                    retVal};
        }

        private void OnGetXamlFromFileCompleted(object state) {
            if ((this.GetXamlFromFileCompleted != null)) {
                System.ServiceModel.ClientBase<OfficeServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OfficeServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetXamlFromFileCompleted(this, new GetXamlFromFileCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetXamlFromFileAsync(byte[] FileBytes, string Extension, string ExpandedMember, bool RefreshData, bool IsSlicer, string XmlaEndpoint) {
            this.GetXamlFromFileAsync(FileBytes, Extension, ExpandedMember, RefreshData, IsSlicer, XmlaEndpoint, null);
        }

        public void GetXamlFromFileAsync(byte[] FileBytes, string Extension, string ExpandedMember, bool RefreshData, bool IsSlicer, string XmlaEndpoint, object userState) {
            if ((this.onBeginGetXamlFromFileDelegate == null)) {
                this.onBeginGetXamlFromFileDelegate = new System.ServiceModel.ClientBase<OfficeServiceSoap>.BeginOperationDelegate(this.OnBeginGetXamlFromFile);
            }
            if ((this.onEndGetXamlFromFileDelegate == null)) {
                this.onEndGetXamlFromFileDelegate = new System.ServiceModel.ClientBase<OfficeServiceSoap>.EndOperationDelegate(this.OnEndGetXamlFromFile);
            }
            if ((this.onGetXamlFromFileCompletedDelegate == null)) {
                this.onGetXamlFromFileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetXamlFromFileCompleted);
            }
            base.InvokeAsync(this.onBeginGetXamlFromFileDelegate, new object[] {
                        FileBytes,
                        Extension,
                        ExpandedMember,
                        RefreshData,
                        IsSlicer,
                        XmlaEndpoint}, this.onEndGetXamlFromFileDelegate, this.onGetXamlFromFileCompletedDelegate, userState);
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
                System.ServiceModel.ClientBase<OfficeServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OfficeServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void OpenAsync() {
            this.OpenAsync(null);
        }

        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<OfficeServiceSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<OfficeServiceSoap>.EndOperationDelegate(this.OnEndOpen);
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
                System.ServiceModel.ClientBase<OfficeServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<OfficeServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CloseAsync() {
            this.CloseAsync(null);
        }

        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<OfficeServiceSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<OfficeServiceSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }

        protected override OfficeServiceSoap CreateChannel() {
            return new OfficeServiceSoapClientChannel(this);
        }

        private class OfficeServiceSoapClientChannel : System.ServiceModel.ClientBase<OfficeServiceSoap>.ChannelBase<OfficeServiceSoap>, OfficeServiceSoap {

            public OfficeServiceSoapClientChannel(System.ServiceModel.ClientBase<OfficeServiceSoap> client) :
                    base(client) {
            }

            public System.IAsyncResult BeginGetXamlFromFile(GetXamlFromFileRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetXamlFromFile", _args, callback, asyncState);
                return _result;
            }

            public GetXamlFromFileResponse EndGetXamlFromFile(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetXamlFromFileResponse _result = ((GetXamlFromFileResponse)(base.EndInvoke("GetXamlFromFile", _args, result)));
                return _result;
            }
        }
    }
}
