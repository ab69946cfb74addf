namespace SilverlightBI.SqlStorageDataService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ReportItemEntity", Namespace="http://tempuri.org/")]
    public partial class ReportItemEntity : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> CustomerIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> FolderIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FolderNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> ParentIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ReportIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ConfigurationIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReportNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReportDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> CreationTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ChangeTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ModificationTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal RowNumberField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=0)]
        public System.Nullable<int> CustomerId {
            get {
                return this.CustomerIdField;
            }
            set {
                if ((this.CustomerIdField.Equals(value) != true)) {
                    this.CustomerIdField = value;
                    this.RaisePropertyChanged("CustomerId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public System.Nullable<int> FolderId {
            get {
                return this.FolderIdField;
            }
            set {
                if ((this.FolderIdField.Equals(value) != true)) {
                    this.FolderIdField = value;
                    this.RaisePropertyChanged("FolderId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public string FolderName {
            get {
                return this.FolderNameField;
            }
            set {
                if ((object.ReferenceEquals(this.FolderNameField, value) != true)) {
                    this.FolderNameField = value;
                    this.RaisePropertyChanged("FolderName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public System.Nullable<int> ParentId {
            get {
                return this.ParentIdField;
            }
            set {
                if ((this.ParentIdField.Equals(value) != true)) {
                    this.ParentIdField = value;
                    this.RaisePropertyChanged("ParentId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public int ReportId {
            get {
                return this.ReportIdField;
            }
            set {
                if ((this.ReportIdField.Equals(value) != true)) {
                    this.ReportIdField = value;
                    this.RaisePropertyChanged("ReportId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int ConfigurationId {
            get {
                return this.ConfigurationIdField;
            }
            set {
                if ((this.ConfigurationIdField.Equals(value) != true)) {
                    this.ConfigurationIdField = value;
                    this.RaisePropertyChanged("ConfigurationId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public string ReportName {
            get {
                return this.ReportNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ReportNameField, value) != true)) {
                    this.ReportNameField = value;
                    this.RaisePropertyChanged("ReportName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=7)]
        public string ReportDescription {
            get {
                return this.ReportDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.ReportDescriptionField, value) != true)) {
                    this.ReportDescriptionField = value;
                    this.RaisePropertyChanged("ReportDescription");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=8)]
        public System.Nullable<System.DateTime> CreationTime {
            get {
                return this.CreationTimeField;
            }
            set {
                if ((this.CreationTimeField.Equals(value) != true)) {
                    this.CreationTimeField = value;
                    this.RaisePropertyChanged("CreationTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=9)]
        public System.Nullable<System.DateTime> ChangeTime {
            get {
                return this.ChangeTimeField;
            }
            set {
                if ((this.ChangeTimeField.Equals(value) != true)) {
                    this.ChangeTimeField = value;
                    this.RaisePropertyChanged("ChangeTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=10)]
        public System.Nullable<System.DateTime> ModificationTime {
            get {
                return this.ModificationTimeField;
            }
            set {
                if ((this.ModificationTimeField.Equals(value) != true)) {
                    this.ModificationTimeField = value;
                    this.RaisePropertyChanged("ModificationTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=11)]
        public string UserName {
            get {
                return this.UserNameField;
            }
            set {
                if ((object.ReferenceEquals(this.UserNameField, value) != true)) {
                    this.UserNameField = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public decimal RowNumber {
            get {
                return this.RowNumberField;
            }
            set {
                if ((this.RowNumberField.Equals(value) != true)) {
                    this.RowNumberField = value;
                    this.RaisePropertyChanged("RowNumber");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("SilverlightServiceReference", "2.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SqlStorageDataService.SqlStorageDataServiceSoap")]
    public interface SqlStorageDataServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetReports", ReplyAction="*")]
        System.IAsyncResult BeginGetReports(GetReportsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetReportsResponse EndGetReports(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetReportAttributes", ReplyAction="*")]
        System.IAsyncResult BeginGetReportAttributes(GetReportAttributesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetReportAttributesResponse EndGetReportAttributes(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetReportDefinition", ReplyAction="*")]
        System.IAsyncResult BeginGetReportDefinition(GetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetReportDefinitionResponse EndGetReportDefinition(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetReportDefinitionAsXml", ReplyAction="*")]
        System.IAsyncResult BeginGetReportDefinitionAsXml(GetReportDefinitionAsXmlRequest request, System.AsyncCallback callback, object asyncState);
        
        GetReportDefinitionAsXmlResponse EndGetReportDefinitionAsXml(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SaveFolder", ReplyAction="*")]
        System.IAsyncResult BeginSaveFolder(SaveFolderRequest request, System.AsyncCallback callback, object asyncState);
        
        SaveFolderResponse EndSaveFolder(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DeleteFolder", ReplyAction="*")]
        System.IAsyncResult BeginDeleteFolder(DeleteFolderRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteFolderResponse EndDeleteFolder(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SaveReport", ReplyAction="*")]
        System.IAsyncResult BeginSaveReport(SaveReportRequest request, System.AsyncCallback callback, object asyncState);
        
        SaveReportResponse EndSaveReport(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SaveOptions", ReplyAction="*")]
        System.IAsyncResult BeginSaveOptions(SaveOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        SaveOptionsResponse EndSaveOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SelectOptions", ReplyAction="*")]
        System.IAsyncResult BeginSelectOptions(SelectOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        SelectOptionsResponse EndSelectOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DeleteReport", ReplyAction="*")]
        System.IAsyncResult BeginDeleteReport(DeleteReportRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteReportResponse EndDeleteReport(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DeleteReports", ReplyAction="*")]
        System.IAsyncResult BeginDeleteReports(DeleteReportsRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteReportsResponse EndDeleteReports(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/CopyReport", ReplyAction="*")]
        System.IAsyncResult BeginCopyReport(CopyReportRequest request, System.AsyncCallback callback, object asyncState);
        
        CopyReportResponse EndCopyReport(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/CopyReports", ReplyAction="*")]
        System.IAsyncResult BeginCopyReports(CopyReportsRequest request, System.AsyncCallback callback, object asyncState);
        
        CopyReportsResponse EndCopyReports(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MoveReport", ReplyAction="*")]
        System.IAsyncResult BeginMoveReport(MoveReportRequest request, System.AsyncCallback callback, object asyncState);
        
        MoveReportResponse EndMoveReport(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MoveReports", ReplyAction="*")]
        System.IAsyncResult BeginMoveReports(MoveReportsRequest request, System.AsyncCallback callback, object asyncState);
        
        MoveReportsResponse EndMoveReports(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetAllUsers", ReplyAction="*")]
        System.IAsyncResult BeginGetAllUsers(GetAllUsersRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAllUsersResponse EndGetAllUsers(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/PrepareUserFolders", ReplyAction="*")]
        System.IAsyncResult BeginPrepareUserFolders(PrepareUserFoldersRequest request, System.AsyncCallback callback, object asyncState);
        
        PrepareUserFoldersResponse EndPrepareUserFolders(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetEnabledConfigArrayKeys", ReplyAction="*")]
        System.IAsyncResult BeginGetEnabledConfigArrayKeys(GetEnabledConfigArrayKeysRequest request, System.AsyncCallback callback, object asyncState);
        
        GetEnabledConfigArrayKeysResponse EndGetEnabledConfigArrayKeys(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetDisabledConfigArrayKeys", ReplyAction="*")]
        System.IAsyncResult BeginGetDisabledConfigArrayKeys(GetDisabledConfigArrayKeysRequest request, System.AsyncCallback callback, object asyncState);
        
        GetDisabledConfigArrayKeysResponse EndGetDisabledConfigArrayKeys(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetAllCustomers", ReplyAction="*")]
        System.IAsyncResult BeginGetAllCustomers(GetAllCustomersRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAllCustomersResponse EndGetAllCustomers(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/CreateCustomer", ReplyAction="*")]
        System.IAsyncResult BeginCreateCustomer(CreateCustomerRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateCustomerResponse EndCreateCustomer(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SaveCustomer", ReplyAction="*")]
        System.IAsyncResult BeginSaveCustomer(SaveCustomerRequest request, System.AsyncCallback callback, object asyncState);
        
        SaveCustomerResponse EndSaveCustomer(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DeleteCustomer", ReplyAction="*")]
        System.IAsyncResult BeginDeleteCustomer(DeleteCustomerRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteCustomerResponse EndDeleteCustomer(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetUserCustomer", ReplyAction="*")]
        System.IAsyncResult BeginGetUserCustomer(GetUserCustomerRequest request, System.AsyncCallback callback, object asyncState);
        
        GetUserCustomerResponse EndGetUserCustomer(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SetUserCustomer", ReplyAction="*")]
        System.IAsyncResult BeginSetUserCustomer(SetUserCustomerRequest request, System.AsyncCallback callback, object asyncState);
        
        SetUserCustomerResponse EndSetUserCustomer(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/SetUserDefaultCustomer", ReplyAction="*")]
        System.IAsyncResult BeginSetUserDefaultCustomer(SetUserDefaultCustomerRequest request, System.AsyncCallback callback, object asyncState);
        
        SetUserDefaultCustomerResponse EndSetUserDefaultCustomer(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetCustomerUsersNames", ReplyAction="*")]
        System.IAsyncResult BeginGetCustomerUsersNames(GetCustomerUsersNamesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCustomerUsersNamesResponse EndGetCustomerUsersNames(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DecompressReportDefinition", ReplyAction="*")]
        System.IAsyncResult BeginDecompressReportDefinition(DecompressReportDefinitionRequest request, System.AsyncCallback callback, object asyncState);
        
        DecompressReportDefinitionResponse EndDecompressReportDefinition(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetMapDefinition", ReplyAction="*")]
        System.IAsyncResult BeginGetMapDefinition(GetMapDefinitionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetMapDefinitionResponse EndGetMapDefinition(System.IAsyncResult result);
    }
}
