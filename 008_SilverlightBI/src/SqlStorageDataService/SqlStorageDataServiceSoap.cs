namespace SilverlightBI.SqlStorageDataService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://teltatia.com/", ConfigurationName="SqlStorageDataService.SqlStorageDataServiceSoap")]
    public interface SqlStorageDataServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetReports", ReplyAction="*")]
        System.IAsyncResult BeginGetReports(GetReportsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetReportsResponse EndGetReports(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetReportAttributes", ReplyAction="*")]
        System.IAsyncResult BeginGetReportAttributes(GetReportAttributesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetReportAttributesResponse EndGetReportAttributes(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetReportDefinition", ReplyAction="*")]
        System.IAsyncResult BeginGetReportDefinition(GetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetReportDefinitionResponse EndGetReportDefinition(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetReportDefinitionAsXml", ReplyAction="*")]
        System.IAsyncResult BeginGetReportDefinitionAsXml(GetReportDefinitionAsXmlRequest request, System.AsyncCallback callback, object asyncState);
        
        GetReportDefinitionAsXmlResponse EndGetReportDefinitionAsXml(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/SaveFolder", ReplyAction="*")]
        System.IAsyncResult BeginSaveFolder(SaveFolderRequest request, System.AsyncCallback callback, object asyncState);
        
        SaveFolderResponse EndSaveFolder(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/DeleteFolder", ReplyAction="*")]
        System.IAsyncResult BeginDeleteFolder(DeleteFolderRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteFolderResponse EndDeleteFolder(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/SaveReport", ReplyAction="*")]
        System.IAsyncResult BeginSaveReport(SaveReportRequest request, System.AsyncCallback callback, object asyncState);
        
        SaveReportResponse EndSaveReport(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/SaveOptions", ReplyAction="*")]
        System.IAsyncResult BeginSaveOptions(SaveOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        SaveOptionsResponse EndSaveOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/SelectOptions", ReplyAction="*")]
        System.IAsyncResult BeginSelectOptions(SelectOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        SelectOptionsResponse EndSelectOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/DeleteReport", ReplyAction="*")]
        System.IAsyncResult BeginDeleteReport(DeleteReportRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteReportResponse EndDeleteReport(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/DeleteReports", ReplyAction="*")]
        System.IAsyncResult BeginDeleteReports(DeleteReportsRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteReportsResponse EndDeleteReports(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/CopyReport", ReplyAction="*")]
        System.IAsyncResult BeginCopyReport(CopyReportRequest request, System.AsyncCallback callback, object asyncState);
        
        CopyReportResponse EndCopyReport(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/CopyReports", ReplyAction="*")]
        System.IAsyncResult BeginCopyReports(CopyReportsRequest request, System.AsyncCallback callback, object asyncState);
        
        CopyReportsResponse EndCopyReports(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/MoveReport", ReplyAction="*")]
        System.IAsyncResult BeginMoveReport(MoveReportRequest request, System.AsyncCallback callback, object asyncState);
        
        MoveReportResponse EndMoveReport(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/MoveReports", ReplyAction="*")]
        System.IAsyncResult BeginMoveReports(MoveReportsRequest request, System.AsyncCallback callback, object asyncState);
        
        MoveReportsResponse EndMoveReports(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetAllUsers", ReplyAction="*")]
        System.IAsyncResult BeginGetAllUsers(GetAllUsersRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAllUsersResponse EndGetAllUsers(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/PrepareUserFolders", ReplyAction="*")]
        System.IAsyncResult BeginPrepareUserFolders(PrepareUserFoldersRequest request, System.AsyncCallback callback, object asyncState);
        
        PrepareUserFoldersResponse EndPrepareUserFolders(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetEnabledConfigArrayKeys", ReplyAction="*")]
        System.IAsyncResult BeginGetEnabledConfigArrayKeys(GetEnabledConfigArrayKeysRequest request, System.AsyncCallback callback, object asyncState);
        
        GetEnabledConfigArrayKeysResponse EndGetEnabledConfigArrayKeys(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetDisabledConfigArrayKeys", ReplyAction="*")]
        System.IAsyncResult BeginGetDisabledConfigArrayKeys(GetDisabledConfigArrayKeysRequest request, System.AsyncCallback callback, object asyncState);
        
        GetDisabledConfigArrayKeysResponse EndGetDisabledConfigArrayKeys(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetAllCustomers", ReplyAction="*")]
        System.IAsyncResult BeginGetAllCustomers(GetAllCustomersRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAllCustomersResponse EndGetAllCustomers(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/CreateCustomer", ReplyAction="*")]
        System.IAsyncResult BeginCreateCustomer(CreateCustomerRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateCustomerResponse EndCreateCustomer(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/SaveCustomer", ReplyAction="*")]
        System.IAsyncResult BeginSaveCustomer(SaveCustomerRequest request, System.AsyncCallback callback, object asyncState);
        
        SaveCustomerResponse EndSaveCustomer(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/DeleteCustomer", ReplyAction="*")]
        System.IAsyncResult BeginDeleteCustomer(DeleteCustomerRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteCustomerResponse EndDeleteCustomer(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetUserCustomer", ReplyAction="*")]
        System.IAsyncResult BeginGetUserCustomer(GetUserCustomerRequest request, System.AsyncCallback callback, object asyncState);
        
        GetUserCustomerResponse EndGetUserCustomer(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/SetUserCustomer", ReplyAction="*")]
        System.IAsyncResult BeginSetUserCustomer(SetUserCustomerRequest request, System.AsyncCallback callback, object asyncState);
        
        SetUserCustomerResponse EndSetUserCustomer(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/SetUserDefaultCustomer", ReplyAction="*")]
        System.IAsyncResult BeginSetUserDefaultCustomer(SetUserDefaultCustomerRequest request, System.AsyncCallback callback, object asyncState);
        
        SetUserDefaultCustomerResponse EndSetUserDefaultCustomer(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetCustomerUsersNames", ReplyAction="*")]
        System.IAsyncResult BeginGetCustomerUsersNames(GetCustomerUsersNamesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCustomerUsersNamesResponse EndGetCustomerUsersNames(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/DecompressReportDefinition", ReplyAction="*")]
        System.IAsyncResult BeginDecompressReportDefinition(DecompressReportDefinitionRequest request, System.AsyncCallback callback, object asyncState);
        
        DecompressReportDefinitionResponse EndDecompressReportDefinition(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetMapDefinition", ReplyAction="*")]
        System.IAsyncResult BeginGetMapDefinition(GetMapDefinitionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetMapDefinitionResponse EndGetMapDefinition(System.IAsyncResult result);
    }
}
