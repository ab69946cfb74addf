namespace SilverlightBI.OfficeService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetXamlFromFileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetXamlFromFile", Namespace="http://vendor.example/OfficeService", Order=0)]
        public SilverlightBI.OfficeService.GetXamlFromFileRequestBody Body;
        
        public GetXamlFromFileRequest() {
        }
        
        public GetXamlFromFileRequest(SilverlightBI.OfficeService.GetXamlFromFileRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://vendor.example/OfficeService")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class GetXamlFromFileRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] FileBytes;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string Extension;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string ExpandedMember;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public bool RefreshData;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public bool IsSlicer;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string XmlaEndpoint;
        
        public GetXamlFromFileRequestBody() {
        }
        
        public GetXamlFromFileRequestBody(byte[] FileBytes, string Extension, string ExpandedMember, bool RefreshData, bool IsSlicer, string XmlaEndpoint) {
            this.FileBytes = FileBytes;
            this.Extension = Extension;
            this.ExpandedMember = ExpandedMember;
            this.RefreshData = RefreshData;
            this.IsSlicer = IsSlicer;
            this.XmlaEndpoint = XmlaEndpoint;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetXamlFromFileResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetXamlFromFileResponse", Namespace="http://vendor.example/OfficeService", Order=0)]
        public SilverlightBI.OfficeService.GetXamlFromFileResponseBody Body;
        
        public GetXamlFromFileResponse() {
        }
        
        public GetXamlFromFileResponse(SilverlightBI.OfficeService.GetXamlFromFileResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://vendor.example/OfficeService")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class GetXamlFromFileResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetXamlFromFileResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public byte[] FileBytes;
        
        public GetXamlFromFileResponseBody() {
        }
        
        public GetXamlFromFileResponseBody(string GetXamlFromFileResult, byte[] FileBytes) {
            this.GetXamlFromFileResult = GetXamlFromFileResult;
            this.FileBytes = FileBytes;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GetXamlFromFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetXamlFromFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public byte[] FileBytes {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
}
