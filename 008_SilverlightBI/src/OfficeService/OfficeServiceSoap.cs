namespace SilverlightBI.OfficeService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://teltatia.com/OfficeService", ConfigurationName="OfficeService.OfficeServiceSoap")]
    public interface OfficeServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/OfficeService/GetXamlFromFile", ReplyAction="*")]
        System.IAsyncResult BeginGetXamlFromFile(GetXamlFromFileRequest request, System.AsyncCallback callback, object asyncState);
        
        GetXamlFromFileResponse EndGetXamlFromFile(System.IAsyncResult result);
    }
}
