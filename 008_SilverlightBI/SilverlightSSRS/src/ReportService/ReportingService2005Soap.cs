// The ReportService2005.asmx contract (SOAP 2005, document/literal wrapped) with the request and response
// messages of the operations that the client calls.
namespace SilverlightSSRS.ReportService {

    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", ConfigurationName="ReportService.ReportingService2005Soap")]
    public interface ReportingService2005Soap {

        /// <summary>
        /// Starts ListChildren by sending a ListChildren wrapper that holds Item and Recursive. The
        /// Action string is the SOAPAction header the server dispatches on, so a single changed
        /// character makes the call fail. ReplyAction "*" accepts a reply whatever its action.
        /// SupportFaults=true lets the XmlSerializer read a SOAP fault's detail into
        /// ReportServerError. The callback runs when the reply or an error arrives, and it gets
        /// asyncState back through the IAsyncResult.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListChildren", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginListChildren(ListChildrenRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Pass it the IAsyncResult from BeginListChildren, usually inside the callback. It returns
        /// the deserialized response, or throws the transport error or a
        /// FaultException&lt;ReportServerError&gt; when the server sends a fault matching the
        /// ErrorCode contract.
        /// </summary>
        ListChildrenResponse EndListChildren(System.IAsyncResult result);

        /// <summary>
        /// Sends only the Item path. The response uses the same CatalogItem array shape as
        /// ListChildren, so one piece of display code can consume both results.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListDependentItems", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginListDependentItems(ListDependentItemsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// If the reply has no CatalogItems element, the array comes back null rather than empty,
        /// so callers should check for null before enumerating.
        /// </summary>
        ListDependentItemsResponse EndListDependentItems(System.IAsyncResult result);

        /// <summary>
        /// Asks for the type of one catalog item. The reply holds a single ItemTypeEnum, and the
        /// XmlSerializer throws while reading if the server sends enum text that ItemTypeEnum does
        /// not declare.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetItemType", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetItemType(GetItemTypeRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// The item type is in the Type field of the returned response. An empty response object
        /// never occurs, because a failed read throws here instead.
        /// </summary>
        GetItemTypeResponse EndGetItemType(System.IAsyncResult result);

        /// <summary>
        /// Creates a folder named Folder under the path in Parent, with optional Properties. Its
        /// response wrapper has no members, so the End call only reports success or raises the
        /// fault.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateFolder", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginCreateFolder(CreateFolderRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns an empty CreateFolderResponse on success; its only use is to confirm that no
        /// fault or transport error occurred.
        /// </summary>
        CreateFolderResponse EndCreateFolder(System.IAsyncResult result);

        /// <summary>
        /// Uploads a report definition as base64 inside the request body, so a 3,000-byte
        /// definition travels as 4,000 characters. Overwrite decides whether an existing report at
        /// that path is replaced. Problems the server reports without failing the call come back as
        /// Warnings.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateReport", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginCreateReport(CreateReportRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Warnings is null when the reply carries no Warnings element, which callers should treat
        /// as no warnings.
        /// </summary>
        CreateReportResponse EndCreateReport(System.IAsyncResult result);

        /// <summary>
        /// Replaces the definition of the report at the given path with new base64-encoded bytes.
        /// Like CreateReport, it returns warnings rather than failing on non-fatal issues.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetReportDefinition", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetReportDefinition(SetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns the SetReportDefinitionResponse; inspect Warnings for null before reading it.
        /// </summary>
        SetReportDefinitionResponse EndSetReportDefinition(System.IAsyncResult result);

        /// <summary>
        /// Downloads a report definition, decoded from base64 back into the Definition byte array
        /// of the response.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportDefinition", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetReportDefinition(GetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Definition holds the raw bytes after base64 decoding; a missing element leaves it null.
        /// </summary>
        GetReportDefinitionResponse EndGetReportDefinition(System.IAsyncResult result);

        /// <summary>
        /// Deletes the catalog item at the path in Item. The response wrapper is empty.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteItem", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginDeleteItem(DeleteItemRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes the delete; no data comes back, only a possible fault.
        /// </summary>
        DeleteItemResponse EndDeleteItem(System.IAsyncResult result);

        /// <summary>
        /// Moves or renames the catalog item at Item to the path in Target. The two paths go in
        /// that order inside the MoveItem wrapper.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/MoveItem", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginMoveItem(MoveItemRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns an empty response; a fault from the server, such as a missing target, surfaces
        /// here as an exception.
        /// </summary>
        MoveItemResponse EndMoveItem(System.IAsyncResult result);

        /// <summary>
        /// Sends a Property array under the element name Properties and gets a Property array back
        /// under the name Values. The two arrays use the same type but different element names on
        /// the wire.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetProperties", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetProperties(GetPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Property values are read from the response's Values field, which is null if the element
        /// is absent.
        /// </summary>
        GetPropertiesResponse EndGetProperties(System.IAsyncResult result);

        /// <summary>
        /// Writes the given Property array onto the catalog item at Item. The response is an empty
        /// wrapper.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetProperties", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetProperties(SetPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes SetProperties; success is shown only by the absence of an exception.
        /// </summary>
        SetPropertiesResponse EndSetProperties(System.IAsyncResult result);

        /// <summary>
        /// Fetches parameter metadata for a report. The request carries five members in a fixed
        /// order: Report, HistoryID, ForRendering, Values and Credentials. HistoryID and the arrays
        /// may be left null when they are not needed.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportParameters", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetReportParameters(GetReportParametersRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Parameter descriptions come back in ReportParameter array form in the Parameters field.
        /// </summary>
        GetReportParametersResponse EndGetReportParameters(System.IAsyncResult result);

        /// <summary>
        /// Uploads a resource's bytes as base64 together with a MimeType string. As with reports,
        /// Overwrite chooses whether an existing item at that path is replaced.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateResource", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginCreateResource(CreateResourceRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns an empty response; the created resource is not echoed back.
        /// </summary>
        CreateResourceResponse EndCreateResource(System.IAsyncResult result);

        /// <summary>
        /// Replaces the bytes and MimeType of an existing resource. The response wrapper is empty.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetResourceContents", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetResourceContents(SetResourceContentsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes the content replacement; no data is returned.
        /// </summary>
        SetResourceContentsResponse EndSetResourceContents(System.IAsyncResult result);

        /// <summary>
        /// Downloads a resource's content. The reply holds the decoded bytes in Contents and the
        /// MIME type string in MimeType.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetResourceContents", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetResourceContents(GetResourceContentsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Contents and MimeType come back together in one response object, so neither has to be
        /// fetched separately.
        /// </summary>
        GetResourceContentsResponse EndGetResourceContents(System.IAsyncResult result);

        /// <summary>
        /// Creates a shared data source. Unlike the byte payloads, DataSourceDefinition is sent as
        /// a nested structured element rather than as base64. Overwrite and Properties behave as
        /// for CreateReport.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateDataSource", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginCreateDataSource(CreateDataSourceRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns an empty response once the data source exists.
        /// </summary>
        CreateDataSourceResponse EndCreateDataSource(System.IAsyncResult result);

        /// <summary>
        /// Reads back the DataSourceDefinition of the shared data source at the given path.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetDataSourceContents", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetDataSourceContents(GetDataSourceContentsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Definition is the structured data source settings object, or null if the element is
        /// missing.
        /// </summary>
        GetDataSourceContentsResponse EndGetDataSourceContents(System.IAsyncResult result);

        /// <summary>
        /// Replaces the definition of an existing shared data source with the supplied
        /// DataSourceDefinition.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetDataSourceContents", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetDataSourceContents(SetDataSourceContentsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes the definition update; no data is returned.
        /// </summary>
        SetDataSourceContentsResponse EndSetDataSourceContents(System.IAsyncResult result);

        /// <summary>
        /// Enables the shared data source at the given path. Only the path is sent, and nothing
        /// comes back but success or a fault.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/EnableDataSource", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginEnableDataSource(EnableDataSourceRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes EnableDataSource; the response carries no members.
        /// </summary>
        EnableDataSourceResponse EndEnableDataSource(System.IAsyncResult result);

        /// <summary>
        /// The counterpart of EnableDataSource, with the same single-path request and empty
        /// response.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DisableDataSource", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginDisableDataSource(DisableDataSourceRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes DisableDataSource; the response carries no members.
        /// </summary>
        DisableDataSourceResponse EndDisableDataSource(System.IAsyncResult result);

        /// <summary>
        /// The C# name differs from the wire name here. Name, Action and both wrapper names all use
        /// GetReportDataSources, so the C# method can be renamed freely, but changing Name or the
        /// wrappers breaks the call.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Name="GetReportDataSources", AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportDataSources", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetItemDataSources(GetItemDataSourcesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns the report's data source entries in the DataSources array.
        /// </summary>
        GetItemDataSourcesResponse EndGetItemDataSources(System.IAsyncResult result);

        /// <summary>
        /// Assigns the given DataSource entries to the report named in Report. The response is
        /// empty.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetReportDataSources", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetReportDataSources(SetReportDataSourcesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes SetReportDataSources; success is indicated only by no exception.
        /// </summary>
        SetReportDataSourcesResponse EndSetReportDataSources(System.IAsyncResult result);

        /// <summary>
        /// Takes no arguments beyond the request object, whose wrapper has no body members. An
        /// empty GetSystemPermissions element is still sent, because the server needs it to
        /// identify the operation.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetSystemPermissions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetSystemPermissions(GetSystemPermissionsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// The returned Permissions array lists the operations granted at system level.
        /// </summary>
        GetSystemPermissionsResponse EndGetSystemPermissions(System.IAsyncResult result);

        /// <summary>
        /// Asks for the operations the caller may perform on the item at Item. The reply has the
        /// same Permissions shape as GetSystemPermissions.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetPermissions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetPermissions(GetPermissionsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Permissions is a string array whose entries are read from Operation elements.
        /// </summary>
        GetPermissionsResponse EndGetPermissions(System.IAsyncResult result);

        /// <summary>
        /// Reads an item's role assignments. Besides the Policies array, the reply holds
        /// InheritParent, a flag that is false when the element is absent because bool cannot be
        /// null.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetPolicies", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetPolicies(GetPoliciesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Both Policies and InheritParent are read from the one response object.
        /// </summary>
        GetPoliciesResponse EndGetPolicies(System.IAsyncResult result);

        /// <summary>
        /// Writes a Policy array onto the item at Item. The response is empty.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetPolicies", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetPolicies(SetPoliciesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes SetPolicies; the server's result is only success or a fault.
        /// </summary>
        SetPoliciesResponse EndSetPolicies(System.IAsyncResult result);

        /// <summary>
        /// Sends only the item path and returns an empty response. Per the operation name, it makes
        /// the item take its security from its parent.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/InheritParentSecurity", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginInheritParentSecurity(InheritParentSecurityRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes InheritParentSecurity; no data is returned.
        /// </summary>
        InheritParentSecurityResponse EndInheritParentSecurity(System.IAsyncResult result);

        /// <summary>
        /// The system-level counterpart of GetPolicies. The request has no body members, and the
        /// reply has no InheritParent flag.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetSystemPolicies", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetSystemPolicies(GetSystemPoliciesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns the system Policies array.
        /// </summary>
        GetSystemPoliciesResponse EndGetSystemPolicies(System.IAsyncResult result);

        /// <summary>
        /// Replaces the system-level policies with the given array; no item path is involved.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetSystemPolicies", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetSystemPolicies(SetSystemPoliciesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes SetSystemPolicies; the response is empty.
        /// </summary>
        SetSystemPoliciesResponse EndSetSystemPolicies(System.IAsyncResult result);

        /// <summary>
        /// Sends a SecurityScopeEnum that the XmlSerializer writes as its enum member text, so the
        /// server must know that text. The Roles it returns are filtered by that scope.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListRoles", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginListRoles(ListRolesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns the Roles array for the requested scope.
        /// </summary>
        ListRolesResponse EndListRoles(System.IAsyncResult result);

        /// <summary>
        /// Sends the same single SecurityScopeEnum member as ListRoles, but returns Task objects
        /// instead of roles.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListTasks", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginListTasks(ListTasksRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns the Tasks array, or null when the element is absent.
        /// </summary>
        ListTasksResponse EndListTasks(System.IAsyncResult result);

        /// <summary>
        /// Creates a role from a name, a description and a list of task identifiers. The
        /// identifiers go on the wire as repeated Task elements.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateRole", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginCreateRole(CreateRoleRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes CreateRole; the response is empty.
        /// </summary>
        CreateRoleResponse EndCreateRole(System.IAsyncResult result);

        /// <summary>
        /// Looks a role up by Name. The reply holds its task identifiers and description, with
        /// TaskIDs first.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetRoleProperties", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetRoleProperties(GetRolePropertiesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Both TaskIDs and Description are read from the returned response.
        /// </summary>
        GetRolePropertiesResponse EndGetRoleProperties(System.IAsyncResult result);

        /// <summary>
        /// Overwrites a role's description and task list. The request mirrors CreateRole's three
        /// members.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetRoleProperties", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetRoleProperties(SetRolePropertiesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes SetRoleProperties; the response is empty.
        /// </summary>
        SetRolePropertiesResponse EndSetRoleProperties(System.IAsyncResult result);

        /// <summary>
        /// Deletes the role identified by Name.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteRole", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginDeleteRole(DeleteRoleRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes DeleteRole; no data comes back.
        /// </summary>
        DeleteRoleResponse EndDeleteRole(System.IAsyncResult result);

        /// <summary>
        /// Lists shared schedules. The request wrapper has no members.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSchedules", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginListSchedules(ListSchedulesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns the Schedules array, which is null when the element is absent.
        /// </summary>
        ListSchedulesResponse EndListSchedules(System.IAsyncResult result);

        /// <summary>
        /// Looks up one schedule by its ScheduleID string.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetScheduleProperties", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetScheduleProperties(GetSchedulePropertiesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// The single Schedule object is in the Schedule field of the response.
        /// </summary>
        GetSchedulePropertiesResponse EndGetScheduleProperties(System.IAsyncResult result);

        /// <summary>
        /// Creates a shared schedule from a name and a ScheduleDefinition. The server assigns the
        /// identifier and returns it.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateSchedule", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginCreateSchedule(CreateScheduleRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Read ScheduleID from the response to refer to the new schedule in later calls such as
        /// SetScheduleProperties or DeleteSchedule.
        /// </summary>
        CreateScheduleResponse EndCreateSchedule(System.IAsyncResult result);

        /// <summary>
        /// Updates a schedule. It sends Name, ScheduleID and ScheduleDefinition in that order, with
        /// the ID choosing which schedule changes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetScheduleProperties", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetScheduleProperties(SetSchedulePropertiesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes SetScheduleProperties; the response is empty.
        /// </summary>
        SetSchedulePropertiesResponse EndSetScheduleProperties(System.IAsyncResult result);

        /// <summary>
        /// Deletes the schedule identified by ScheduleID.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteSchedule", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginDeleteSchedule(DeleteScheduleRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes DeleteSchedule; no data is returned.
        /// </summary>
        DeleteScheduleResponse EndDeleteSchedule(System.IAsyncResult result);

        /// <summary>
        /// Lists the reports tied to one schedule. They come back in the same CatalogItem shape
        /// used by ListChildren, but under the element name Reports.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListScheduledReports", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginListScheduledReports(ListScheduledReportsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Read the catalog items from Reports, not CatalogItems as in ListChildren.
        /// </summary>
        ListScheduledReportsResponse EndListScheduledReports(System.IAsyncResult result);

        /// <summary>
        /// Sends two free-form strings, EventType and EventData, to raise an event on the server.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/FireEvent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginFireEvent(FireEventRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes FireEvent; the response is empty.
        /// </summary>
        FireEventResponse EndFireEvent(System.IAsyncResult result);

        /// <summary>
        /// Lists subscriptions filtered by the Report path and the Owner name, both sent as plain
        /// strings.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSubscriptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginListSubscriptions(ListSubscriptionsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns the Subscription array in SubscriptionItems.
        /// </summary>
        ListSubscriptionsResponse EndListSubscriptions(System.IAsyncResult result);

        /// <summary>
        /// Lists subscriptions by shared data source path instead of by report. The reply uses the
        /// same SubscriptionItems shape as ListSubscriptions.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSubscriptionsUsingDataSource", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginListSubscriptionsUsingDataSource(ListSubscriptionsUsingDataSourceRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// SubscriptionItems holds the result; check it for null before use.
        /// </summary>
        ListSubscriptionsUsingDataSourceResponse EndListSubscriptionsUsingDataSource(System.IAsyncResult result);

        /// <summary>
        /// Creates a subscription. The six request members are Report, ExtensionSettings,
        /// Description, EventType, MatchData and Parameters, and the server returns the new
        /// SubscriptionID.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateSubscription", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginCreateSubscription(CreateSubscriptionRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// The new identifier is in SubscriptionID; keep it for GetSubscriptionProperties,
        /// SetSubscriptionProperties or DeleteSubscription.
        /// </summary>
        CreateSubscriptionResponse EndCreateSubscription(System.IAsyncResult result);

        /// <summary>
        /// Reads a subscription back by ID. The reply holds eight members, adding Owner, Active and
        /// Status to the fields that CreateSubscription sends.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetSubscriptionProperties", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetSubscriptionProperties(GetSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// All eight subscription fields are read from the one response object.
        /// </summary>
        GetSubscriptionPropertiesResponse EndGetSubscriptionProperties(System.IAsyncResult result);

        /// <summary>
        /// Rewrites a subscription's settings. The request uses CreateSubscription's member list
        /// with SubscriptionID in place of Report.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetSubscriptionProperties", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetSubscriptionProperties(SetSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes SetSubscriptionProperties; the response is empty.
        /// </summary>
        SetSubscriptionPropertiesResponse EndSetSubscriptionProperties(System.IAsyncResult result);

        /// <summary>
        /// Like CreateSubscription, but it adds a DataRetrievalPlan, and its Parameters array can
        /// mix plain values with field references. The element name of each entry depends on its
        /// runtime type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateDataDrivenSubscription", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginCreateDataDrivenSubscription(CreateDataDrivenSubscriptionRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns the server-assigned SubscriptionID of the data-driven subscription.
        /// </summary>
        CreateDataDrivenSubscriptionResponse EndCreateDataDrivenSubscription(System.IAsyncResult result);

        /// <summary>
        /// Reads a data-driven subscription by ID. The reply holds nine members, including the
        /// DataRetrievalPlan and the mixed Parameters array.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetDataDrivenSubscriptionProperties", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetDataDrivenSubscriptionProperties(GetDataDrivenSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// All nine members are read from the response, and each Parameters entry is deserialized
        /// as the type named by its element.
        /// </summary>
        GetDataDrivenSubscriptionPropertiesResponse EndGetDataDrivenSubscriptionProperties(System.IAsyncResult result);

        /// <summary>
        /// Rewrites a data-driven subscription. The member order matches
        /// CreateDataDrivenSubscription, with the subscription ID first.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetDataDrivenSubscriptionProperties", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetDataDrivenSubscriptionProperties(SetDataDrivenSubscriptionPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes SetDataDrivenSubscriptionProperties; the response is empty.
        /// </summary>
        SetDataDrivenSubscriptionPropertiesResponse EndSetDataDrivenSubscriptionProperties(System.IAsyncResult result);

        /// <summary>
        /// Deletes a subscription by its SubscriptionID string.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteSubscription", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginDeleteSubscription(DeleteSubscriptionRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes DeleteSubscription; no data comes back.
        /// </summary>
        DeleteSubscriptionResponse EndDeleteSubscription(System.IAsyncResult result);

        /// <summary>
        /// Lists server extensions of the kind named by ExtensionTypeEnum, which is sent as enum
        /// text.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListExtensions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginListExtensions(ListExtensionsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns the Extensions array, or null when the element is absent.
        /// </summary>
        ListExtensionsResponse EndListExtensions(System.IAsyncResult result);

        /// <summary>
        /// Works like GetProperties but at system level: it sends a Properties array and reads the
        /// answer from Values, with no item path.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetSystemProperties", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetSystemProperties(GetSystemPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Read the system property values from the Values field.
        /// </summary>
        GetSystemPropertiesResponse EndGetSystemProperties(System.IAsyncResult result);

        /// <summary>
        /// Writes system-level properties; the request carries only the Properties array.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetSystemProperties", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetSystemProperties(SetSystemPropertiesRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes SetSystemProperties; the response is empty.
        /// </summary>
        SetSystemPropertiesResponse EndSetSystemProperties(System.IAsyncResult result);

        /// <summary>
        /// Reads a report's execution setting and its schedule. The schedule comes back as one of
        /// three element kinds, deserialized into a matching subclass of
        /// ScheduleDefinitionOrReference.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetExecutionOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetExecutionOptions(GetExecutionOptionsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Check the runtime type of Item (NoSchedule, ScheduleDefinition or ScheduleReference) to
        /// know which schedule form the server returned.
        /// </summary>
        GetExecutionOptionsResponse EndGetExecutionOptions(System.IAsyncResult result);

        /// <summary>
        /// Sets a report's execution setting. The Item object's runtime type decides which schedule
        /// element is written.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetExecutionOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetExecutionOptions(SetExecutionOptionsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes SetExecutionOptions; the response is empty.
        /// </summary>
        SetExecutionOptionsResponse EndSetExecutionOptions(System.IAsyncResult result);

        /// <summary>
        /// Reads a report's caching flag and expiration. The expiration comes back as either a
        /// ScheduleExpiration or a TimeExpiration element.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetCacheOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetCacheOptions(GetCacheOptionsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// CacheReport is false if the element is missing. Item is null when the reply carries
        /// neither expiration element.
        /// </summary>
        GetCacheOptionsResponse EndGetCacheOptions(System.IAsyncResult result);

        /// <summary>
        /// Sends Report, CacheReport and an expiration object whose runtime type selects the
        /// element written.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetCacheOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetCacheOptions(SetCacheOptionsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes SetCacheOptions; the response is empty.
        /// </summary>
        SetCacheOptionsResponse EndSetCacheOptions(System.IAsyncResult result);

        /// <summary>
        /// Flushes the cache of one report, given by its path only.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/FlushCache", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginFlushCache(FlushCacheRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes FlushCache; no data is returned.
        /// </summary>
        FlushCacheResponse EndFlushCache(System.IAsyncResult result);

        /// <summary>
        /// Asks the server to refresh one report's execution snapshot; only the report path is
        /// sent.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/UpdateReportExecutionSnapshot", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginUpdateReportExecutionSnapshot(UpdateReportExecutionSnapshotRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes UpdateReportExecutionSnapshot; the response is empty.
        /// </summary>
        UpdateReportExecutionSnapshotResponse EndUpdateReportExecutionSnapshot(System.IAsyncResult result);

        /// <summary>
        /// Lists the stored history snapshots of one report.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListReportHistory", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginListReportHistory(ListReportHistoryRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns the ReportHistorySnapshot array in ReportHistory.
        /// </summary>
        ListReportHistoryResponse EndListReportHistory(System.IAsyncResult result);

        /// <summary>
        /// Creates a history snapshot of a report. The reply holds the new HistoryID and any
        /// Warnings.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateReportHistorySnapshot", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginCreateReportHistorySnapshot(CreateReportHistorySnapshotRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Keep HistoryID from the response to delete the snapshot later or to pass it to
        /// GetReportParameters.
        /// </summary>
        CreateReportHistorySnapshotResponse EndCreateReportHistorySnapshot(System.IAsyncResult result);

        /// <summary>
        /// Deletes one snapshot, identified by both the report path and its HistoryID.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/DeleteReportHistorySnapshot", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginDeleteReportHistorySnapshot(DeleteReportHistorySnapshotRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes DeleteReportHistorySnapshot; the response is empty.
        /// </summary>
        DeleteReportHistorySnapshotResponse EndDeleteReportHistorySnapshot(System.IAsyncResult result);

        /// <summary>
        /// Reads a report's history options: two flags plus a schedule sent in one of three element
        /// forms, as in GetExecutionOptions.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportHistoryOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetReportHistoryOptions(GetReportHistoryOptionsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Read both flags and the schedule-form Item from the response; a missing flag element
        /// reads as false.
        /// </summary>
        GetReportHistoryOptionsResponse EndGetReportHistoryOptions(System.IAsyncResult result);

        /// <summary>
        /// Writes the two history flags and the schedule choice for a report in a single request.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetReportHistoryOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetReportHistoryOptions(SetReportHistoryOptionsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes SetReportHistoryOptions; the response is empty.
        /// </summary>
        SetReportHistoryOptionsResponse EndSetReportHistoryOptions(System.IAsyncResult result);

        /// <summary>
        /// Reads a report's history limit. The reply holds the report's Value, an IsSystem flag and
        /// the server's SystemLimit.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportHistoryLimit", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetReportHistoryLimit(GetReportHistoryLimitRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// All three limit fields come back together; a missing int element reads as 0.
        /// </summary>
        GetReportHistoryLimitResponse EndGetReportHistoryLimit(System.IAsyncResult result);

        /// <summary>
        /// Sets a report's history limit. The UseSystem flag and the HistoryLimit number travel
        /// together, and the server decides how they combine.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetReportHistoryLimit", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetReportHistoryLimit(SetReportHistoryLimitRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes SetReportHistoryLimit; the response is empty.
        /// </summary>
        SetReportHistoryLimitResponse EndSetReportHistoryLimit(System.IAsyncResult result);

        /// <summary>
        /// Creates a linked report named Report in folder Parent that points at the report path in
        /// Link, with optional Properties.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/CreateLinkedReport", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginCreateLinkedReport(CreateLinkedReportRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes CreateLinkedReport; the response is empty.
        /// </summary>
        CreateLinkedReportResponse EndCreateLinkedReport(System.IAsyncResult result);

        /// <summary>
        /// Asks which report the report at the given path links to.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/GetReportLink", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginGetReportLink(GetReportLinkRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// The linked path is in the Link field of the response.
        /// </summary>
        GetReportLinkResponse EndGetReportLink(System.IAsyncResult result);

        /// <summary>
        /// Takes no input. The reply holds a string array under the element name
        /// ListSecureMethodsResult.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSecureMethods", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginListSecureMethods(ListSecureMethodsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Read the method names from ListSecureMethodsResult.
        /// </summary>
        ListSecureMethodsResponse EndListSecureMethods(System.IAsyncResult result);

        /// <summary>
        /// Sends userName, password and authority as three string elements named exactly as the
        /// lowercase fields.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LogonUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginLogonUser(LogonUserRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// The response has no members, so success is known only by no exception.
        /// </summary>
        LogonUserResponse EndLogonUser(System.IAsyncResult result);

        /// <summary>
        /// Sends an empty Logoff wrapper, with no arguments.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Logoff", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginLogoff(LogoffRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes Logoff; the response is empty.
        /// </summary>
        LogoffResponse EndLogoff(System.IAsyncResult result);

        /// <summary>
        /// Sends a DataSource and a DataSetDefinition to the server. The reply holds the resulting
        /// data set settings, a Changed flag and the parameter names.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/PrepareQuery", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginPrepareQuery(PrepareQueryRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Read DataSettings, Changed and ParameterNames from the response; Changed is false when
        /// its element is missing.
        /// </summary>
        PrepareQueryResponse EndPrepareQuery(System.IAsyncResult result);
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListChildren", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListChildrenRequest {

        /// <summary>
        /// Order=0 makes Item the first element inside the ListChildren wrapper. The server expects
        /// this sequence, so changing Order values changes the message layout.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Item;
        /// <summary>
        /// bool cannot be null, so Recursive is always written. After the parameterless constructor
        /// it is false.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public bool Recursive;

        /// <summary>
        /// The XmlSerializer needs this public parameterless constructor. Callers can also use it
        /// with object initializers.
        /// </summary>
        public ListChildrenRequest() {
        }

        /// <summary>
        /// Stores both arguments as they are passed, with no validation.
        /// </summary>
        public ListChildrenRequest(string Item, bool Recursive) {
            this.Item = Item;
            this.Recursive = Recursive;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListChildrenResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListChildrenResponse {

        /// <summary>
        /// XmlArrayItemAttribute(IsNullable=false) means entries are not written or expected with
        /// xsi:nil. CatalogItems stays null when the reply has no such element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public CatalogItem[] CatalogItems;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListDependentItems", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListDependentItemsRequest {

        /// <summary>
        /// The only body member; the wrapper element is named ListDependentItems.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Item;

        /// <summary>
        /// Parameterless constructor for the serializer; Item stays null until it is set.
        /// </summary>
        public ListDependentItemsRequest() {
        }

        /// <summary>
        /// Stores the item path unchanged.
        /// </summary>
        public ListDependentItemsRequest(string Item) {
            this.Item = Item;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListDependentItemsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListDependentItemsResponse {

        /// <summary>
        /// Same array shape and item rules as ListChildrenResponse.CatalogItems, under a different
        /// wrapper name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public CatalogItem[] CatalogItems;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetItemType", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetItemTypeRequest {

        /// <summary>
        /// The item path whose type is queried.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Item;

        /// <summary>
        /// Leaves Item null; set it before calling BeginGetItemType.
        /// </summary>
        public GetItemTypeRequest() {
        }

        /// <summary>
        /// Stores the path unchanged.
        /// </summary>
        public GetItemTypeRequest(string Item) {
            this.Item = Item;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetItemTypeResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetItemTypeResponse {

        /// <summary>
        /// A non-nullable enum, so if the element is absent it reads as ItemTypeEnum's default
        /// value.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public ItemTypeEnum Type;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateFolder", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateFolderRequest {

        /// <summary>
        /// Name of the folder to create, sent first, before Parent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Folder;
        /// <summary>
        /// Path of the folder that will hold the new one.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string Parent;
        /// <summary>
        /// Optional properties for the new folder; the array reference is stored as it is, not
        /// copied.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Property[] Properties;

        /// <summary>
        /// Leaves all three members null.
        /// </summary>
        public CreateFolderRequest() {
        }

        /// <summary>
        /// Stores the caller's Properties array by reference, so changing it before the call is
        /// sent changes what goes over the wire.
        /// </summary>
        public CreateFolderRequest(string Folder, string Parent, Property[] Properties) {
            this.Folder = Folder;
            this.Parent = Parent;
            this.Properties = Properties;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateFolderResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateFolderResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateReport", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateReportRequest {

        /// <summary>
        /// The report name, placed first in the CreateReport wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;
        /// <summary>
        /// Path of the folder that will hold the report.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string Parent;
        /// <summary>
        /// Written as true or false in every request; after the parameterless constructor it is
        /// false.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public bool Overwrite;
        /// <summary>
        /// The base64Binary data type makes the serializer write these bytes as base64 text, so 10
        /// bytes become 16 characters.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Definition;
        /// <summary>
        /// Optional properties, written fifth in the sequence.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=4)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Property[] Properties;

        /// <summary>
        /// Leaves references null and Overwrite false.
        /// </summary>
        public CreateReportRequest() {
        }

        /// <summary>
        /// Stores all five values; Definition and Properties keep the caller's array references.
        /// </summary>
        public CreateReportRequest(string Report, string Parent, bool Overwrite, byte[] Definition, Property[] Properties) {
            this.Report = Report;
            this.Parent = Parent;
            this.Overwrite = Overwrite;
            this.Definition = Definition;
            this.Properties = Properties;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateReportResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateReportResponse {

        /// <summary>
        /// Warnings the server reports for the created report; null when none are returned.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Warning[] Warnings;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetReportDefinition", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetReportDefinitionRequest {

        /// <summary>
        /// Path of the report whose definition is replaced.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;
        /// <summary>
        /// New definition bytes, written as base64 text.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Definition;

        /// <summary>
        /// Leaves both members null.
        /// </summary>
        public SetReportDefinitionRequest() {
        }

        /// <summary>
        /// Stores the path and the byte array reference.
        /// </summary>
        public SetReportDefinitionRequest(string Report, byte[] Definition) {
            this.Report = Report;
            this.Definition = Definition;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetReportDefinitionResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetReportDefinitionResponse {

        /// <summary>
        /// Non-fatal problems reported while the new definition was stored.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Warning[] Warnings;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportDefinition", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetReportDefinitionRequest {

        /// <summary>
        /// Path of the report whose definition is fetched.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;

        /// <summary>
        /// Leaves Report null.
        /// </summary>
        public GetReportDefinitionRequest() {
        }

        /// <summary>
        /// Stores the report path.
        /// </summary>
        public GetReportDefinitionRequest(string Report) {
            this.Report = Report;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportDefinitionResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetReportDefinitionResponse {

        /// <summary>
        /// The base64 text from the reply is decoded into these bytes.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Definition;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteItem", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class DeleteItemRequest {

        /// <summary>
        /// Path of the item to delete.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Item;

        /// <summary>
        /// Leaves Item null.
        /// </summary>
        public DeleteItemRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public DeleteItemRequest(string Item) {
            this.Item = Item;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteItemResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class DeleteItemResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="MoveItem", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class MoveItemRequest {

        /// <summary>
        /// Current path of the item.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Item;
        /// <summary>
        /// Destination path; it is written after Item because of Order=1.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string Target;

        /// <summary>
        /// Leaves both paths null.
        /// </summary>
        public MoveItemRequest() {
        }

        /// <summary>
        /// Stores the source path and the destination path in that order.
        /// </summary>
        public MoveItemRequest(string Item, string Target) {
            this.Item = Item;
            this.Target = Target;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="MoveItemResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class MoveItemResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProperties", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetPropertiesRequest {

        /// <summary>
        /// Path of the item whose properties are read.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Item;
        /// <summary>
        /// Properties to ask about, written after Item.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Property[] Properties;

        /// <summary>
        /// Leaves both members null.
        /// </summary>
        public GetPropertiesRequest() {
        }

        /// <summary>
        /// Stores the path and the array reference.
        /// </summary>
        public GetPropertiesRequest(string Item, Property[] Properties) {
            this.Item = Item;
            this.Properties = Properties;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPropertiesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetPropertiesResponse {

        /// <summary>
        /// The element name Values differs from the request's Properties, although both use the
        /// Property type.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Property[] Values;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetProperties", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetPropertiesRequest {

        /// <summary>
        /// Path of the item whose properties are written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Item;
        /// <summary>
        /// Property entries to write; null entries are not marked with xsi:nil.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Property[] Properties;

        /// <summary>
        /// Leaves both members null.
        /// </summary>
        public SetPropertiesRequest() {
        }

        /// <summary>
        /// Stores the path and the array reference.
        /// </summary>
        public SetPropertiesRequest(string Item, Property[] Properties) {
            this.Item = Item;
            this.Properties = Properties;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetPropertiesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetPropertiesResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportParameters", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetReportParametersRequest {

        /// <summary>
        /// Path of the report whose parameters are requested.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;
        /// <summary>
        /// Optional snapshot identifier; a null string leaves it unset.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string HistoryID;
        /// <summary>
        /// Always written as true or false.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public bool ForRendering;
        /// <summary>
        /// Parameter values supplied with the request; may be null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=3)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public ParameterValue[] Values;
        /// <summary>
        /// Data source credentials supplied with the request; may be null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=4)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public DataSourceCredentials[] Credentials;

        /// <summary>
        /// Leaves references null and ForRendering false.
        /// </summary>
        public GetReportParametersRequest() {
        }

        /// <summary>
        /// Stores all five arguments in the order the message sends them.
        /// </summary>
        public GetReportParametersRequest(string Report, string HistoryID, bool ForRendering, ParameterValue[] Values, DataSourceCredentials[] Credentials) {
            this.Report = Report;
            this.HistoryID = HistoryID;
            this.ForRendering = ForRendering;
            this.Values = Values;
            this.Credentials = Credentials;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportParametersResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetReportParametersResponse {

        /// <summary>
        /// The parameter descriptions returned by the server.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public ReportParameter[] Parameters;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateResource", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateResourceRequest {

        /// <summary>
        /// Name of the resource to create.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Resource;
        /// <summary>
        /// Folder path that will hold the resource.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string Parent;
        /// <summary>
        /// Replace flag, always written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public bool Overwrite;
        /// <summary>
        /// Resource bytes, sent as base64 text.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Contents;
        /// <summary>
        /// MIME type string sent with the bytes; it is written after Contents.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=4)]
        public string MimeType;
        /// <summary>
        /// Optional properties, written last.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=5)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Property[] Properties;

        /// <summary>
        /// Leaves references null and Overwrite false.
        /// </summary>
        public CreateResourceRequest() {
        }

        /// <summary>
        /// Stores all six values; the byte and Property arrays are kept by reference.
        /// </summary>
        public CreateResourceRequest(string Resource, string Parent, bool Overwrite, byte[] Contents, string MimeType, Property[] Properties) {
            this.Resource = Resource;
            this.Parent = Parent;
            this.Overwrite = Overwrite;
            this.Contents = Contents;
            this.MimeType = MimeType;
            this.Properties = Properties;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateResourceResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateResourceResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetResourceContents", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetResourceContentsRequest {

        /// <summary>
        /// Path of the existing resource.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Resource;
        /// <summary>
        /// Replacement bytes, written as base64 text.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Contents;
        /// <summary>
        /// MIME type that goes with the new bytes.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public string MimeType;

        /// <summary>
        /// Leaves all members null.
        /// </summary>
        public SetResourceContentsRequest() {
        }

        /// <summary>
        /// Stores the path, the byte array reference and the MIME type.
        /// </summary>
        public SetResourceContentsRequest(string Resource, byte[] Contents, string MimeType) {
            this.Resource = Resource;
            this.Contents = Contents;
            this.MimeType = MimeType;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetResourceContentsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetResourceContentsResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetResourceContents", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetResourceContentsRequest {

        /// <summary>
        /// Path of the resource to read.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Resource;

        /// <summary>
        /// Leaves Resource null.
        /// </summary>
        public GetResourceContentsRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public GetResourceContentsRequest(string Resource) {
            this.Resource = Resource;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetResourceContentsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetResourceContentsResponse {

        /// <summary>
        /// Decoded resource bytes from the reply.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Contents;
        /// <summary>
        /// MIME type string the server returns with the bytes.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string MimeType;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateDataSource", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateDataSourceRequest {

        /// <summary>
        /// Name of the new shared data source.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string DataSource;
        /// <summary>
        /// Folder path that will hold it.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string Parent;
        /// <summary>
        /// Replace flag, always written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public bool Overwrite;
        /// <summary>
        /// Structured settings, serialized as a nested element rather than as base64.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=3)]
        public DataSourceDefinition Definition;
        /// <summary>
        /// Optional properties for the new item.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=4)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Property[] Properties;

        /// <summary>
        /// Leaves references null and Overwrite false.
        /// </summary>
        public CreateDataSourceRequest() {
        }

        /// <summary>
        /// Stores all five values unchanged.
        /// </summary>
        public CreateDataSourceRequest(string DataSource, string Parent, bool Overwrite, DataSourceDefinition Definition, Property[] Properties) {
            this.DataSource = DataSource;
            this.Parent = Parent;
            this.Overwrite = Overwrite;
            this.Definition = Definition;
            this.Properties = Properties;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateDataSourceResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateDataSourceResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDataSourceContents", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetDataSourceContentsRequest {

        /// <summary>
        /// Path of the data source to read.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string DataSource;

        /// <summary>
        /// Leaves DataSource null.
        /// </summary>
        public GetDataSourceContentsRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public GetDataSourceContentsRequest(string DataSource) {
            this.DataSource = DataSource;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDataSourceContentsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetDataSourceContentsResponse {

        /// <summary>
        /// The data source settings read from the reply.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public DataSourceDefinition Definition;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetDataSourceContents", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetDataSourceContentsRequest {

        /// <summary>
        /// Path of the data source to update.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string DataSource;
        /// <summary>
        /// Replacement settings object.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public DataSourceDefinition Definition;

        /// <summary>
        /// Leaves both members null.
        /// </summary>
        public SetDataSourceContentsRequest() {
        }

        /// <summary>
        /// Stores the path and the definition reference.
        /// </summary>
        public SetDataSourceContentsRequest(string DataSource, DataSourceDefinition Definition) {
            this.DataSource = DataSource;
            this.Definition = Definition;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetDataSourceContentsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetDataSourceContentsResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="EnableDataSource", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class EnableDataSourceRequest {

        /// <summary>
        /// Path of the data source to enable.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string DataSource;

        /// <summary>
        /// Leaves DataSource null.
        /// </summary>
        public EnableDataSourceRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public EnableDataSourceRequest(string DataSource) {
            this.DataSource = DataSource;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="EnableDataSourceResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class EnableDataSourceResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DisableDataSource", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class DisableDataSourceRequest {

        /// <summary>
        /// Path of the data source to disable.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string DataSource;

        /// <summary>
        /// Leaves DataSource null.
        /// </summary>
        public DisableDataSourceRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public DisableDataSourceRequest(string DataSource) {
            this.DataSource = DataSource;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DisableDataSourceResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class DisableDataSourceResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportDataSources", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetItemDataSourcesRequest {

        /// <summary>
        /// Report path, sent inside a wrapper named GetReportDataSources to match the contract's
        /// Name override.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;

        /// <summary>
        /// Leaves Report null.
        /// </summary>
        public GetItemDataSourcesRequest() {
        }

        /// <summary>
        /// Stores the report path.
        /// </summary>
        public GetItemDataSourcesRequest(string Report) {
            this.Report = Report;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportDataSourcesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetItemDataSourcesResponse {

        /// <summary>
        /// Data source entries of the report, read from inside a GetReportDataSourcesResponse
        /// wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public DataSource[] DataSources;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetReportDataSources", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetReportDataSourcesRequest {

        /// <summary>
        /// Report path whose data sources are assigned.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;
        /// <summary>
        /// DataSource entries to assign, written after Report.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public DataSource[] DataSources;

        /// <summary>
        /// Leaves both members null.
        /// </summary>
        public SetReportDataSourcesRequest() {
        }

        /// <summary>
        /// Stores the report path and the array reference.
        /// </summary>
        public SetReportDataSourcesRequest(string Report, DataSource[] DataSources) {
            this.Report = Report;
            this.DataSources = DataSources;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetReportDataSourcesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetReportDataSourcesResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSystemPermissions", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetSystemPermissionsRequest {


        /// <summary>
        /// The request has no body members, so this constructor is its only content; it still
        /// produces an empty GetSystemPermissions element.
        /// </summary>
        public GetSystemPermissionsRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSystemPermissionsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetSystemPermissionsResponse {

        /// <summary>
        /// The "Operation" argument makes each string appear as an Operation element instead of the
        /// default string element name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Operation", IsNullable=false)]
        public string[] Permissions;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPermissions", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetPermissionsRequest {

        /// <summary>
        /// Path of the item whose permissions are queried.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Item;

        /// <summary>
        /// Leaves Item null.
        /// </summary>
        public GetPermissionsRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public GetPermissionsRequest(string Item) {
            this.Item = Item;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPermissionsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetPermissionsResponse {

        /// <summary>
        /// Same Operation item naming as in GetSystemPermissionsResponse.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Operation", IsNullable=false)]
        public string[] Permissions;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPolicies", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetPoliciesRequest {

        /// <summary>
        /// Path of the item whose policies are read.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Item;

        /// <summary>
        /// Leaves Item null.
        /// </summary>
        public GetPoliciesRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public GetPoliciesRequest(string Item) {
            this.Item = Item;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPoliciesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetPoliciesResponse {

        /// <summary>
        /// Role assignments on the item.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Policy[] Policies;
        /// <summary>
        /// Written second; it reads as false when its element is absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public bool InheritParent;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetPolicies", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetPoliciesRequest {

        /// <summary>
        /// Path of the item whose policies are written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Item;
        /// <summary>
        /// Policy entries to write.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Policy[] Policies;

        /// <summary>
        /// Leaves both members null.
        /// </summary>
        public SetPoliciesRequest() {
        }

        /// <summary>
        /// Stores the path and the array reference.
        /// </summary>
        public SetPoliciesRequest(string Item, Policy[] Policies) {
            this.Item = Item;
            this.Policies = Policies;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetPoliciesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetPoliciesResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="InheritParentSecurity", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class InheritParentSecurityRequest {

        /// <summary>
        /// Path of the item.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Item;

        /// <summary>
        /// Leaves Item null.
        /// </summary>
        public InheritParentSecurityRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public InheritParentSecurityRequest(string Item) {
            this.Item = Item;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="InheritParentSecurityResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class InheritParentSecurityResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSystemPolicies", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetSystemPoliciesRequest {


        /// <summary>
        /// No body members; this constructor only gives the serializer an instance that becomes an
        /// empty GetSystemPolicies element.
        /// </summary>
        public GetSystemPoliciesRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSystemPoliciesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetSystemPoliciesResponse {

        /// <summary>
        /// The system-level policies returned.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Policy[] Policies;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSystemPolicies", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetSystemPoliciesRequest {

        /// <summary>
        /// The only member; it replaces the system policy list.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Policy[] Policies;

        /// <summary>
        /// Leaves Policies null.
        /// </summary>
        public SetSystemPoliciesRequest() {
        }

        /// <summary>
        /// Stores the array reference.
        /// </summary>
        public SetSystemPoliciesRequest(Policy[] Policies) {
            this.Policies = Policies;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSystemPoliciesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetSystemPoliciesResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListRoles", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListRolesRequest {

        /// <summary>
        /// Scope sent as enum member text; with the parameterless constructor it holds the enum's
        /// default value.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public SecurityScopeEnum SecurityScope;

        /// <summary>
        /// Leaves SecurityScope at its default value.
        /// </summary>
        public ListRolesRequest() {
        }

        /// <summary>
        /// Stores the scope.
        /// </summary>
        public ListRolesRequest(SecurityScopeEnum SecurityScope) {
            this.SecurityScope = SecurityScope;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListRolesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListRolesResponse {

        /// <summary>
        /// Roles returned for the scope.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Role[] Roles;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListTasks", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListTasksRequest {

        /// <summary>
        /// Same scope member as ListRolesRequest.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public SecurityScopeEnum SecurityScope;

        /// <summary>
        /// Leaves SecurityScope at its default value.
        /// </summary>
        public ListTasksRequest() {
        }

        /// <summary>
        /// Stores the scope.
        /// </summary>
        public ListTasksRequest(SecurityScopeEnum SecurityScope) {
            this.SecurityScope = SecurityScope;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListTasksResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListTasksResponse {

        /// <summary>
        /// Tasks returned for the scope.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Task[] Tasks;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateRole", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateRoleRequest {

        /// <summary>
        /// Role name, written first.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Name;
        /// <summary>
        /// Free-text description, written second.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string Description;
        /// <summary>
        /// Task identifiers, each written as a Task element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Task", IsNullable=false)]
        public string[] TaskIDs;

        /// <summary>
        /// Leaves all three members null.
        /// </summary>
        public CreateRoleRequest() {
        }

        /// <summary>
        /// Stores the name, the description and the array reference.
        /// </summary>
        public CreateRoleRequest(string Name, string Description, string[] TaskIDs) {
            this.Name = Name;
            this.Description = Description;
            this.TaskIDs = TaskIDs;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateRoleResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateRoleResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRoleProperties", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetRolePropertiesRequest {

        /// <summary>
        /// Name of the role to read.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Name;

        /// <summary>
        /// Leaves Name null.
        /// </summary>
        public GetRolePropertiesRequest() {
        }

        /// <summary>
        /// Stores the role name.
        /// </summary>
        public GetRolePropertiesRequest(string Name) {
            this.Name = Name;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetRolePropertiesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetRolePropertiesResponse {

        /// <summary>
        /// Task identifiers read from Task elements; they come first in the reply.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Task", IsNullable=false)]
        public string[] TaskIDs;
        /// <summary>
        /// Role description, read second.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string Description;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetRoleProperties", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetRolePropertiesRequest {

        /// <summary>
        /// Name of the role to update; it selects the role rather than renaming it.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Name;
        /// <summary>
        /// New description text.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string Description;
        /// <summary>
        /// New task identifiers, each written as a Task element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Task", IsNullable=false)]
        public string[] TaskIDs;

        /// <summary>
        /// Leaves all three members null.
        /// </summary>
        public SetRolePropertiesRequest() {
        }

        /// <summary>
        /// Stores the name, the description and the array reference.
        /// </summary>
        public SetRolePropertiesRequest(string Name, string Description, string[] TaskIDs) {
            this.Name = Name;
            this.Description = Description;
            this.TaskIDs = TaskIDs;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetRolePropertiesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetRolePropertiesResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteRole", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class DeleteRoleRequest {

        /// <summary>
        /// Name of the role to delete.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Name;

        /// <summary>
        /// Leaves Name null.
        /// </summary>
        public DeleteRoleRequest() {
        }

        /// <summary>
        /// Stores the role name.
        /// </summary>
        public DeleteRoleRequest(string Name) {
            this.Name = Name;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteRoleResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class DeleteRoleResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListSchedules", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListSchedulesRequest {


        /// <summary>
        /// No body members; the instance serializes to an empty ListSchedules element.
        /// </summary>
        public ListSchedulesRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListSchedulesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListSchedulesResponse {

        /// <summary>
        /// Shared schedules returned by the server.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Schedule[] Schedules;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetScheduleProperties", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetSchedulePropertiesRequest {

        /// <summary>
        /// Identifier of the schedule to read.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string ScheduleID;

        /// <summary>
        /// Leaves ScheduleID null.
        /// </summary>
        public GetSchedulePropertiesRequest() {
        }

        /// <summary>
        /// Stores the identifier.
        /// </summary>
        public GetSchedulePropertiesRequest(string ScheduleID) {
            this.ScheduleID = ScheduleID;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSchedulePropertiesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetSchedulePropertiesResponse {

        /// <summary>
        /// A single Schedule object, not an array.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public Schedule Schedule;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateSchedule", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateScheduleRequest {

        /// <summary>
        /// Name for the new schedule.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Name;
        /// <summary>
        /// Recurrence settings, serialized as a nested element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public ScheduleDefinition ScheduleDefinition;

        /// <summary>
        /// Leaves both members null.
        /// </summary>
        public CreateScheduleRequest() {
        }

        /// <summary>
        /// Stores the name and the definition reference.
        /// </summary>
        public CreateScheduleRequest(string Name, ScheduleDefinition ScheduleDefinition) {
            this.Name = Name;
            this.ScheduleDefinition = ScheduleDefinition;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateScheduleResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateScheduleResponse {

        /// <summary>
        /// Server-assigned identifier of the created schedule.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string ScheduleID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetScheduleProperties", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetSchedulePropertiesRequest {

        /// <summary>
        /// Schedule name, written first although ScheduleID selects the schedule.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Name;
        /// <summary>
        /// Identifier of the schedule to update.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string ScheduleID;
        /// <summary>
        /// Replacement recurrence settings.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public ScheduleDefinition ScheduleDefinition;

        /// <summary>
        /// Leaves all members null.
        /// </summary>
        public SetSchedulePropertiesRequest() {
        }

        /// <summary>
        /// Stores name, identifier and definition in the order they are sent.
        /// </summary>
        public SetSchedulePropertiesRequest(string Name, string ScheduleID, ScheduleDefinition ScheduleDefinition) {
            this.Name = Name;
            this.ScheduleID = ScheduleID;
            this.ScheduleDefinition = ScheduleDefinition;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSchedulePropertiesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetSchedulePropertiesResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteSchedule", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class DeleteScheduleRequest {

        /// <summary>
        /// Identifier of the schedule to delete.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string ScheduleID;

        /// <summary>
        /// Leaves ScheduleID null.
        /// </summary>
        public DeleteScheduleRequest() {
        }

        /// <summary>
        /// Stores the identifier.
        /// </summary>
        public DeleteScheduleRequest(string ScheduleID) {
            this.ScheduleID = ScheduleID;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteScheduleResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class DeleteScheduleResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListScheduledReports", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListScheduledReportsRequest {

        /// <summary>
        /// Schedule whose reports are listed.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string ScheduleID;

        /// <summary>
        /// Leaves ScheduleID null.
        /// </summary>
        public ListScheduledReportsRequest() {
        }

        /// <summary>
        /// Stores the identifier.
        /// </summary>
        public ListScheduledReportsRequest(string ScheduleID) {
            this.ScheduleID = ScheduleID;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListScheduledReportsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListScheduledReportsResponse {

        /// <summary>
        /// Reports using the schedule, in CatalogItem form.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public CatalogItem[] Reports;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="FireEvent", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class FireEventRequest {

        /// <summary>
        /// Event type string, written first.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string EventType;
        /// <summary>
        /// Event payload string, written second.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string EventData;

        /// <summary>
        /// Leaves both strings null.
        /// </summary>
        public FireEventRequest() {
        }

        /// <summary>
        /// Stores the type and the data unchanged.
        /// </summary>
        public FireEventRequest(string EventType, string EventData) {
            this.EventType = EventType;
            this.EventData = EventData;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="FireEventResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class FireEventResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListSubscriptions", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListSubscriptionsRequest {

        /// <summary>
        /// Report path used as a filter.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;
        /// <summary>
        /// Owner name used as a filter.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string Owner;

        /// <summary>
        /// Leaves both filters null.
        /// </summary>
        public ListSubscriptionsRequest() {
        }

        /// <summary>
        /// Stores the report path and the owner.
        /// </summary>
        public ListSubscriptionsRequest(string Report, string Owner) {
            this.Report = Report;
            this.Owner = Owner;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListSubscriptionsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListSubscriptionsResponse {

        /// <summary>
        /// Matching subscriptions.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Subscription[] SubscriptionItems;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListSubscriptionsUsingDataSource", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListSubscriptionsUsingDataSourceRequest {

        /// <summary>
        /// Shared data source path used as the filter.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string DataSource;

        /// <summary>
        /// Leaves DataSource null.
        /// </summary>
        public ListSubscriptionsUsingDataSourceRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public ListSubscriptionsUsingDataSourceRequest(string DataSource) {
            this.DataSource = DataSource;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListSubscriptionsUsingDataSourceResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListSubscriptionsUsingDataSourceResponse {

        /// <summary>
        /// Matching subscriptions, in the same shape as ListSubscriptionsResponse.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Subscription[] SubscriptionItems;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateSubscription", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateSubscriptionRequest {

        /// <summary>
        /// Report the subscription belongs to.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;
        /// <summary>
        /// Delivery settings object, sent second.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public ExtensionSettings ExtensionSettings;
        /// <summary>
        /// Free-text description.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public string Description;
        /// <summary>
        /// Event type that triggers the subscription.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=3)]
        public string EventType;
        /// <summary>
        /// Match data string for the event.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=4)]
        public string MatchData;
        /// <summary>
        /// Report parameter values for the subscription, written last.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=5)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public ParameterValue[] Parameters;

        /// <summary>
        /// Leaves all six members null.
        /// </summary>
        public CreateSubscriptionRequest() {
        }

        /// <summary>
        /// Stores all six values in wire order; the object and array references are kept, not
        /// copied.
        /// </summary>
        public CreateSubscriptionRequest(string Report, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters) {
            this.Report = Report;
            this.ExtensionSettings = ExtensionSettings;
            this.Description = Description;
            this.EventType = EventType;
            this.MatchData = MatchData;
            this.Parameters = Parameters;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateSubscriptionResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateSubscriptionResponse {

        /// <summary>
        /// Identifier of the new subscription.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string SubscriptionID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSubscriptionProperties", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetSubscriptionPropertiesRequest {

        /// <summary>
        /// Identifier of the subscription to read.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string SubscriptionID;

        /// <summary>
        /// Leaves SubscriptionID null.
        /// </summary>
        public GetSubscriptionPropertiesRequest() {
        }

        /// <summary>
        /// Stores the identifier.
        /// </summary>
        public GetSubscriptionPropertiesRequest(string SubscriptionID) {
            this.SubscriptionID = SubscriptionID;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSubscriptionPropertiesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetSubscriptionPropertiesResponse {

        /// <summary>
        /// Owner of the subscription, read first.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Owner;
        /// <summary>
        /// Delivery settings as stored on the server.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public ExtensionSettings ExtensionSettings;
        /// <summary>
        /// Description text.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public string Description;
        /// <summary>
        /// Active state object; null if its element is missing.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=3)]
        public ActiveState Active;
        /// <summary>
        /// Status string as reported by the server.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=4)]
        public string Status;
        /// <summary>
        /// Event type of the subscription.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=5)]
        public string EventType;
        /// <summary>
        /// Match data string.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=6)]
        public string MatchData;
        /// <summary>
        /// Parameter values, read last.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=7)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public ParameterValue[] Parameters;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSubscriptionProperties", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetSubscriptionPropertiesRequest {

        /// <summary>
        /// Identifier of the subscription to change.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string SubscriptionID;
        /// <summary>
        /// Replacement delivery settings.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public ExtensionSettings ExtensionSettings;
        /// <summary>
        /// Replacement description.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public string Description;
        /// <summary>
        /// Replacement event type.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=3)]
        public string EventType;
        /// <summary>
        /// Replacement match data.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=4)]
        public string MatchData;
        /// <summary>
        /// Replacement parameter values.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=5)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public ParameterValue[] Parameters;

        /// <summary>
        /// Leaves all six members null.
        /// </summary>
        public SetSubscriptionPropertiesRequest() {
        }

        /// <summary>
        /// Stores all six values in wire order.
        /// </summary>
        public SetSubscriptionPropertiesRequest(string SubscriptionID, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters) {
            this.SubscriptionID = SubscriptionID;
            this.ExtensionSettings = ExtensionSettings;
            this.Description = Description;
            this.EventType = EventType;
            this.MatchData = MatchData;
            this.Parameters = Parameters;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSubscriptionPropertiesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetSubscriptionPropertiesResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateDataDrivenSubscription", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateDataDrivenSubscriptionRequest {

        /// <summary>
        /// Report the data-driven subscription belongs to.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;
        /// <summary>
        /// Delivery settings.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public ExtensionSettings ExtensionSettings;
        /// <summary>
        /// Plan object sent third, between the delivery settings and the description.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public DataRetrievalPlan DataRetrievalPlan;
        /// <summary>
        /// Description text.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=3)]
        public string Description;
        /// <summary>
        /// Event type.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=4)]
        public string EventType;
        /// <summary>
        /// Match data.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=5)]
        public string MatchData;
        /// <summary>
        /// Each entry is written as a ParameterValue or ParameterFieldReference element, chosen by
        /// its runtime type, so the array can mix both kinds.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=6)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ParameterValue", typeof(ParameterValue), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ParameterFieldReference", typeof(ParameterFieldReference), IsNullable=false)]
        public ParameterValueOrFieldReference[] Parameters;

        /// <summary>
        /// Leaves all seven members null.
        /// </summary>
        public CreateDataDrivenSubscriptionRequest() {
        }

        /// <summary>
        /// Stores all seven values in wire order.
        /// </summary>
        public CreateDataDrivenSubscriptionRequest(string Report, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters) {
            this.Report = Report;
            this.ExtensionSettings = ExtensionSettings;
            this.DataRetrievalPlan = DataRetrievalPlan;
            this.Description = Description;
            this.EventType = EventType;
            this.MatchData = MatchData;
            this.Parameters = Parameters;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateDataDrivenSubscriptionResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateDataDrivenSubscriptionResponse {

        /// <summary>
        /// Identifier of the new data-driven subscription.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string SubscriptionID;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDataDrivenSubscriptionProperties", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetDataDrivenSubscriptionPropertiesRequest {

        /// <summary>
        /// Identifier of the data-driven subscription to read.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string DataDrivenSubscriptionID;

        /// <summary>
        /// Leaves the identifier null.
        /// </summary>
        public GetDataDrivenSubscriptionPropertiesRequest() {
        }

        /// <summary>
        /// Stores the identifier.
        /// </summary>
        public GetDataDrivenSubscriptionPropertiesRequest(string DataDrivenSubscriptionID) {
            this.DataDrivenSubscriptionID = DataDrivenSubscriptionID;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDataDrivenSubscriptionPropertiesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetDataDrivenSubscriptionPropertiesResponse {

        /// <summary>
        /// Owner, read first of nine members.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Owner;
        /// <summary>
        /// Delivery settings.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public ExtensionSettings ExtensionSettings;
        /// <summary>
        /// Retrieval plan.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public DataRetrievalPlan DataRetrievalPlan;
        /// <summary>
        /// Description text.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=3)]
        public string Description;
        /// <summary>
        /// Active state object.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=4)]
        public ActiveState Active;
        /// <summary>
        /// Status string.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=5)]
        public string Status;
        /// <summary>
        /// Event type.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=6)]
        public string EventType;
        /// <summary>
        /// Match data.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=7)]
        public string MatchData;
        /// <summary>
        /// Entries are deserialized as ParameterValue or ParameterFieldReference according to each
        /// element's name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=8)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ParameterValue", typeof(ParameterValue), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ParameterFieldReference", typeof(ParameterFieldReference), IsNullable=false)]
        public ParameterValueOrFieldReference[] Parameters;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetDataDrivenSubscriptionProperties", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetDataDrivenSubscriptionPropertiesRequest {

        /// <summary>
        /// Identifier of the data-driven subscription to change.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string DataDrivenSubscriptionID;
        /// <summary>
        /// Replacement delivery settings.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public ExtensionSettings ExtensionSettings;
        /// <summary>
        /// Replacement retrieval plan.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public DataRetrievalPlan DataRetrievalPlan;
        /// <summary>
        /// Replacement description.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=3)]
        public string Description;
        /// <summary>
        /// Replacement event type.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=4)]
        public string EventType;
        /// <summary>
        /// Replacement match data.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=5)]
        public string MatchData;
        /// <summary>
        /// Mixed parameter entries, written with an element name per runtime type as in the create
        /// request.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=6)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ParameterValue", typeof(ParameterValue), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ParameterFieldReference", typeof(ParameterFieldReference), IsNullable=false)]
        public ParameterValueOrFieldReference[] Parameters;

        /// <summary>
        /// Leaves all seven members null.
        /// </summary>
        public SetDataDrivenSubscriptionPropertiesRequest() {
        }

        /// <summary>
        /// Stores all seven values in wire order.
        /// </summary>
        public SetDataDrivenSubscriptionPropertiesRequest(string DataDrivenSubscriptionID, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters) {
            this.DataDrivenSubscriptionID = DataDrivenSubscriptionID;
            this.ExtensionSettings = ExtensionSettings;
            this.DataRetrievalPlan = DataRetrievalPlan;
            this.Description = Description;
            this.EventType = EventType;
            this.MatchData = MatchData;
            this.Parameters = Parameters;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetDataDrivenSubscriptionPropertiesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetDataDrivenSubscriptionPropertiesResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteSubscription", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class DeleteSubscriptionRequest {

        /// <summary>
        /// Identifier of the subscription to delete.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string SubscriptionID;

        /// <summary>
        /// Leaves SubscriptionID null.
        /// </summary>
        public DeleteSubscriptionRequest() {
        }

        /// <summary>
        /// Stores the identifier.
        /// </summary>
        public DeleteSubscriptionRequest(string SubscriptionID) {
            this.SubscriptionID = SubscriptionID;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteSubscriptionResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class DeleteSubscriptionResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListExtensions", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListExtensionsRequest {

        /// <summary>
        /// Extension kind, sent as enum text.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public ExtensionTypeEnum ExtensionType;

        /// <summary>
        /// Leaves ExtensionType at its default value.
        /// </summary>
        public ListExtensionsRequest() {
        }

        /// <summary>
        /// Stores the extension kind.
        /// </summary>
        public ListExtensionsRequest(ExtensionTypeEnum ExtensionType) {
            this.ExtensionType = ExtensionType;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListExtensionsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListExtensionsResponse {

        /// <summary>
        /// Extensions returned for the kind.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Extension[] Extensions;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSystemProperties", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetSystemPropertiesRequest {

        /// <summary>
        /// System properties to ask about.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Property[] Properties;

        /// <summary>
        /// Leaves Properties null.
        /// </summary>
        public GetSystemPropertiesRequest() {
        }

        /// <summary>
        /// Stores the array reference.
        /// </summary>
        public GetSystemPropertiesRequest(Property[] Properties) {
            this.Properties = Properties;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSystemPropertiesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetSystemPropertiesResponse {

        /// <summary>
        /// System property values, read from Values rather than Properties.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Property[] Values;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSystemProperties", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetSystemPropertiesRequest {

        /// <summary>
        /// System properties to write.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Property[] Properties;

        /// <summary>
        /// Leaves Properties null.
        /// </summary>
        public SetSystemPropertiesRequest() {
        }

        /// <summary>
        /// Stores the array reference.
        /// </summary>
        public SetSystemPropertiesRequest(Property[] Properties) {
            this.Properties = Properties;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSystemPropertiesResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetSystemPropertiesResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetExecutionOptions", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetExecutionOptionsRequest {

        /// <summary>
        /// Report whose execution options are read.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;

        /// <summary>
        /// Leaves Report null.
        /// </summary>
        public GetExecutionOptionsRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public GetExecutionOptionsRequest(string Report) {
            this.Report = Report;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetExecutionOptionsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetExecutionOptionsResponse {

        /// <summary>
        /// Execution setting enum, read first.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public ExecutionSettingEnum ExecutionSetting;
        /// <summary>
        /// The element name in the reply (NoSchedule, ScheduleDefinition or ScheduleReference)
        /// decides which subclass is created here.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("NoSchedule", typeof(NoSchedule))]
        [System.Xml.Serialization.XmlElementAttribute("ScheduleDefinition", typeof(ScheduleDefinition))]
        [System.Xml.Serialization.XmlElementAttribute("ScheduleReference", typeof(ScheduleReference))]
        public ScheduleDefinitionOrReference Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetExecutionOptions", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetExecutionOptionsRequest {

        /// <summary>
        /// Report whose execution options are written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;
        /// <summary>
        /// Execution setting enum, always written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public ExecutionSettingEnum ExecutionSetting;
        /// <summary>
        /// The runtime type of Item picks which of the three element names is written; a null Item
        /// writes no schedule element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("NoSchedule", typeof(NoSchedule))]
        [System.Xml.Serialization.XmlElementAttribute("ScheduleDefinition", typeof(ScheduleDefinition))]
        [System.Xml.Serialization.XmlElementAttribute("ScheduleReference", typeof(ScheduleReference))]
        public ScheduleDefinitionOrReference Item;

        /// <summary>
        /// Leaves references null and ExecutionSetting at its default value.
        /// </summary>
        public SetExecutionOptionsRequest() {
        }

        /// <summary>
        /// Stores the report path, the setting and the schedule object.
        /// </summary>
        public SetExecutionOptionsRequest(string Report, ExecutionSettingEnum ExecutionSetting, ScheduleDefinitionOrReference Item) {
            this.Report = Report;
            this.ExecutionSetting = ExecutionSetting;
            this.Item = Item;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetExecutionOptionsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetExecutionOptionsResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCacheOptions", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetCacheOptionsRequest {

        /// <summary>
        /// Report whose cache options are read.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;

        /// <summary>
        /// Leaves Report null.
        /// </summary>
        public GetCacheOptionsRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public GetCacheOptionsRequest(string Report) {
            this.Report = Report;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCacheOptionsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetCacheOptionsResponse {

        /// <summary>
        /// Caching flag; false when its element is absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public bool CacheReport;
        /// <summary>
        /// Filled as a ScheduleExpiration or a TimeExpiration according to the element the server
        /// sends.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ScheduleExpiration", typeof(ScheduleExpiration))]
        [System.Xml.Serialization.XmlElementAttribute("TimeExpiration", typeof(TimeExpiration))]
        public ExpirationDefinition Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetCacheOptions", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetCacheOptionsRequest {

        /// <summary>
        /// Report whose cache options are written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;
        /// <summary>
        /// Caching flag, always written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public bool CacheReport;
        /// <summary>
        /// The runtime type of Item chooses between the ScheduleExpiration and TimeExpiration
        /// element names.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("ScheduleExpiration", typeof(ScheduleExpiration))]
        [System.Xml.Serialization.XmlElementAttribute("TimeExpiration", typeof(TimeExpiration))]
        public ExpirationDefinition Item;

        /// <summary>
        /// Leaves references null and CacheReport false.
        /// </summary>
        public SetCacheOptionsRequest() {
        }

        /// <summary>
        /// Stores the report path, the flag and the expiration object.
        /// </summary>
        public SetCacheOptionsRequest(string Report, bool CacheReport, ExpirationDefinition Item) {
            this.Report = Report;
            this.CacheReport = CacheReport;
            this.Item = Item;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetCacheOptionsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetCacheOptionsResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="FlushCache", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class FlushCacheRequest {

        /// <summary>
        /// Report whose cache is flushed.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;

        /// <summary>
        /// Leaves Report null.
        /// </summary>
        public FlushCacheRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public FlushCacheRequest(string Report) {
            this.Report = Report;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="FlushCacheResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class FlushCacheResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateReportExecutionSnapshot", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class UpdateReportExecutionSnapshotRequest {

        /// <summary>
        /// Report whose execution snapshot is refreshed.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;

        /// <summary>
        /// Leaves Report null.
        /// </summary>
        public UpdateReportExecutionSnapshotRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public UpdateReportExecutionSnapshotRequest(string Report) {
            this.Report = Report;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateReportExecutionSnapshotResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class UpdateReportExecutionSnapshotResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListReportHistory", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListReportHistoryRequest {

        /// <summary>
        /// Report whose history is listed.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;

        /// <summary>
        /// Leaves Report null.
        /// </summary>
        public ListReportHistoryRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public ListReportHistoryRequest(string Report) {
            this.Report = Report;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListReportHistoryResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListReportHistoryResponse {

        /// <summary>
        /// Snapshots returned for the report.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public ReportHistorySnapshot[] ReportHistory;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateReportHistorySnapshot", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateReportHistorySnapshotRequest {

        /// <summary>
        /// Report to take a snapshot of.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;

        /// <summary>
        /// Leaves Report null.
        /// </summary>
        public CreateReportHistorySnapshotRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public CreateReportHistorySnapshotRequest(string Report) {
            this.Report = Report;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateReportHistorySnapshotResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateReportHistorySnapshotResponse {

        /// <summary>
        /// Identifier of the new snapshot.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string HistoryID;
        /// <summary>
        /// Warnings raised while the snapshot was created.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Warning[] Warnings;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteReportHistorySnapshot", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class DeleteReportHistorySnapshotRequest {

        /// <summary>
        /// Report that owns the snapshot.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;
        /// <summary>
        /// Snapshot to delete; both Report and HistoryID are sent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string HistoryID;

        /// <summary>
        /// Leaves both strings null.
        /// </summary>
        public DeleteReportHistorySnapshotRequest() {
        }

        /// <summary>
        /// Stores the report path and the snapshot identifier.
        /// </summary>
        public DeleteReportHistorySnapshotRequest(string Report, string HistoryID) {
            this.Report = Report;
            this.HistoryID = HistoryID;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteReportHistorySnapshotResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class DeleteReportHistorySnapshotResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportHistoryOptions", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetReportHistoryOptionsRequest {

        /// <summary>
        /// Report whose history options are read.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;

        /// <summary>
        /// Leaves Report null.
        /// </summary>
        public GetReportHistoryOptionsRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public GetReportHistoryOptionsRequest(string Report) {
            this.Report = Report;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportHistoryOptionsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetReportHistoryOptionsResponse {

        /// <summary>
        /// First history flag; false when absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public bool EnableManualSnapshotCreation;
        /// <summary>
        /// Second history flag; false when absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public bool KeepExecutionSnapshots;
        /// <summary>
        /// The schedule form is chosen by element name, as in GetExecutionOptionsResponse.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute("NoSchedule", typeof(NoSchedule))]
        [System.Xml.Serialization.XmlElementAttribute("ScheduleDefinition", typeof(ScheduleDefinition))]
        [System.Xml.Serialization.XmlElementAttribute("ScheduleReference", typeof(ScheduleReference))]
        public ScheduleDefinitionOrReference Item;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetReportHistoryOptions", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetReportHistoryOptionsRequest {

        /// <summary>
        /// Report whose history options are written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;
        /// <summary>
        /// First flag, always written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public bool EnableManualSnapshotCreation;
        /// <summary>
        /// Second flag, always written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public bool KeepExecutionSnapshots;
        /// <summary>
        /// The runtime type of Item picks the schedule element name; null writes none.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute("NoSchedule", typeof(NoSchedule))]
        [System.Xml.Serialization.XmlElementAttribute("ScheduleDefinition", typeof(ScheduleDefinition))]
        [System.Xml.Serialization.XmlElementAttribute("ScheduleReference", typeof(ScheduleReference))]
        public ScheduleDefinitionOrReference Item;

        /// <summary>
        /// Leaves references null and both flags false.
        /// </summary>
        public SetReportHistoryOptionsRequest() {
        }

        /// <summary>
        /// Stores the report path, both flags and the schedule object.
        /// </summary>
        public SetReportHistoryOptionsRequest(string Report, bool EnableManualSnapshotCreation, bool KeepExecutionSnapshots, ScheduleDefinitionOrReference Item) {
            this.Report = Report;
            this.EnableManualSnapshotCreation = EnableManualSnapshotCreation;
            this.KeepExecutionSnapshots = KeepExecutionSnapshots;
            this.Item = Item;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetReportHistoryOptionsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetReportHistoryOptionsResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportHistoryLimit", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetReportHistoryLimitRequest {

        /// <summary>
        /// Report whose history limit is read.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;

        /// <summary>
        /// Leaves Report null.
        /// </summary>
        public GetReportHistoryLimitRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public GetReportHistoryLimitRequest(string Report) {
            this.Report = Report;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportHistoryLimitResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetReportHistoryLimitResponse {

        /// <summary>
        /// The report's own limit; 0 when the element is absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public int Value;
        /// <summary>
        /// Flag returned next to the limit values.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public bool IsSystem;
        /// <summary>
        /// Server-wide limit; 0 when the element is absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public int SystemLimit;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetReportHistoryLimit", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetReportHistoryLimitRequest {

        /// <summary>
        /// Report whose limit is written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;
        /// <summary>
        /// Flag sent before the number.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public bool UseSystem;
        /// <summary>
        /// Limit sent as a plain int; nothing on the client checks its range.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public int HistoryLimit;

        /// <summary>
        /// Leaves Report null, UseSystem false and HistoryLimit 0.
        /// </summary>
        public SetReportHistoryLimitRequest() {
        }

        /// <summary>
        /// Stores the report path, the flag and the limit.
        /// </summary>
        public SetReportHistoryLimitRequest(string Report, bool UseSystem, int HistoryLimit) {
            this.Report = Report;
            this.UseSystem = UseSystem;
            this.HistoryLimit = HistoryLimit;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetReportHistoryLimitResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetReportHistoryLimitResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateLinkedReport", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateLinkedReportRequest {

        /// <summary>
        /// Name of the new linked report.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;
        /// <summary>
        /// Folder path that will hold it.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string Parent;
        /// <summary>
        /// Path of the report it links to.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public string Link;
        /// <summary>
        /// Optional properties for the linked report.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=3)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Property[] Properties;

        /// <summary>
        /// Leaves all members null.
        /// </summary>
        public CreateLinkedReportRequest() {
        }

        /// <summary>
        /// Stores all four values in wire order.
        /// </summary>
        public CreateLinkedReportRequest(string Report, string Parent, string Link, Property[] Properties) {
            this.Report = Report;
            this.Parent = Parent;
            this.Link = Link;
            this.Properties = Properties;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CreateLinkedReportResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class CreateLinkedReportResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportLink", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetReportLinkRequest {

        /// <summary>
        /// Linked report whose target is requested.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;

        /// <summary>
        /// Leaves Report null.
        /// </summary>
        public GetReportLinkRequest() {
        }

        /// <summary>
        /// Stores the path.
        /// </summary>
        public GetReportLinkRequest(string Report) {
            this.Report = Report;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportLinkResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class GetReportLinkResponse {

        /// <summary>
        /// Path of the report being linked to.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Link;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListSecureMethods", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListSecureMethodsRequest {


        /// <summary>
        /// No body members; the instance serializes to an empty ListSecureMethods element.
        /// </summary>
        public ListSecureMethodsRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListSecureMethodsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListSecureMethodsResponse {

        /// <summary>
        /// Method names, read from a member whose element name ends in Result.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public string[] ListSecureMethodsResult;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="LogonUser", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class LogonUserRequest {

        /// <summary>
        /// Lowercase field names become lowercase element names, so renaming these fields changes
        /// the message.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string userName;
        /// <summary>
        /// Written as a plain string element in the request body.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string password;
        /// <summary>
        /// Authority string, written third.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public string authority;

        /// <summary>
        /// Leaves all three strings null.
        /// </summary>
        public LogonUserRequest() {
        }

        /// <summary>
        /// Stores the three strings unchanged.
        /// </summary>
        public LogonUserRequest(string userName, string password, string authority) {
            this.userName = userName;
            this.password = password;
            this.authority = authority;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="LogonUserResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class LogonUserResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="Logoff", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class LogoffRequest {


        /// <summary>
        /// No body members; the instance serializes to an empty Logoff element.
        /// </summary>
        public LogoffRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="LogoffResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class LogoffResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="PrepareQuery", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class PrepareQueryRequest {

        /// <summary>
        /// Data source description sent for query preparation.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public DataSource DataSource;
        /// <summary>
        /// Data set definition sent second.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public DataSetDefinition DataSet;

        /// <summary>
        /// Leaves both members null.
        /// </summary>
        public PrepareQueryRequest() {
        }

        /// <summary>
        /// Stores both references unchanged.
        /// </summary>
        public PrepareQueryRequest(DataSource DataSource, DataSetDefinition DataSet) {
            this.DataSource = DataSource;
            this.DataSet = DataSet;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="PrepareQueryResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class PrepareQueryResponse {

        /// <summary>
        /// The data set settings returned by the server.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public DataSetDefinition DataSettings;
        /// <summary>
        /// Flag reported with the settings; false when absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public bool Changed;
        /// <summary>
        /// Each name is read from an element called String, because XmlArrayItemAttribute sets that
        /// name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute("String", IsNullable=false)]
        public string[] ParameterNames;
    }
}
