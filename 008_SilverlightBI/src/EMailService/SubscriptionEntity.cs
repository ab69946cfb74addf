namespace SilverlightBI.EMailService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SubscriptionEntity", Namespace="http://teltatia.com/")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<ScheduledReportEntity>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<ScheduleEntity>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<SubscriptionEntity>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ScheduledReportEntity))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ScheduleEntity))]
    public class SubscriptionEntity : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string SubscriptionIDField;
        
        private object ReportIDField;
        
        private int ReportZoneField;
        
        private string LocaleField;
        
        private int InactiveFlagsField;
        
        private string DeliveryExtensionField;
        
        private string ExtensionSettingsField;
        
        private string ModifiedByNameField;
        
        private int ModifiedByAuthTypeField;
        
        private System.DateTime ModifiedDateField;
        
        private string DescriptionField;
        
        private string LastStatusField;
        
        private string EventTypeField;
        
        private string MatchDataField;
        
        private string ParametersField;
        
        private string DataSettingsField;
        
        private System.Nullable<int> TotalNotificationsField;
        
        private System.Nullable<int> TotalSuccessesField;
        
        private System.Nullable<int> TotalFailuresField;
        
        private string OwnerNameField;
        
        private int OwnerAuthTypeField;
        
        private string PathField;
        
        private System.Nullable<System.DateTime> LastRunTimeField;
        
        private byte TypeIdField;
        
        private object NtSecDescPrimaryField;
        
        private int VersionField;

        public string ReportName {
            get {
                var path = Path;
                if (path == null) path = string.Empty;
                else {
                    int p = path.LastIndexOf("/");
                    if (p >= 0 && p+1 < Path.Length) {
                        path = path.Substring(p+1);
                    }
                }
                return path;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string SubscriptionID {
            get {
                return this.SubscriptionIDField;
            }
            set {
                if ((object.ReferenceEquals(this.SubscriptionIDField, value) != true)) {
                    this.SubscriptionIDField = value;
                    this.RaisePropertyChanged("SubscriptionID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public object ReportID {
            get {
                return this.ReportIDField;
            }
            set {
                if ((object.ReferenceEquals(this.ReportIDField, value) != true)) {
                    this.ReportIDField = value;
                    this.RaisePropertyChanged("ReportID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public int ReportZone {
            get {
                return this.ReportZoneField;
            }
            set {
                if ((this.ReportZoneField.Equals(value) != true)) {
                    this.ReportZoneField = value;
                    this.RaisePropertyChanged("ReportZone");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string Locale {
            get {
                return this.LocaleField;
            }
            set {
                if ((object.ReferenceEquals(this.LocaleField, value) != true)) {
                    this.LocaleField = value;
                    this.RaisePropertyChanged("Locale");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public int InactiveFlags {
            get {
                return this.InactiveFlagsField;
            }
            set {
                if ((this.InactiveFlagsField.Equals(value) != true)) {
                    this.InactiveFlagsField = value;
                    this.RaisePropertyChanged("InactiveFlags");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string DeliveryExtension {
            get {
                return this.DeliveryExtensionField;
            }
            set {
                if ((object.ReferenceEquals(this.DeliveryExtensionField, value) != true)) {
                    this.DeliveryExtensionField = value;
                    this.RaisePropertyChanged("DeliveryExtension");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public string ExtensionSettings {
            get {
                return this.ExtensionSettingsField;
            }
            set {
                if ((object.ReferenceEquals(this.ExtensionSettingsField, value) != true)) {
                    this.ExtensionSettingsField = value;
                    this.RaisePropertyChanged("ExtensionSettings");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string ModifiedByName {
            get {
                return this.ModifiedByNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ModifiedByNameField, value) != true)) {
                    this.ModifiedByNameField = value;
                    this.RaisePropertyChanged("ModifiedByName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=8)]
        public int ModifiedByAuthType {
            get {
                return this.ModifiedByAuthTypeField;
            }
            set {
                if ((this.ModifiedByAuthTypeField.Equals(value) != true)) {
                    this.ModifiedByAuthTypeField = value;
                    this.RaisePropertyChanged("ModifiedByAuthType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=9)]
        public System.DateTime ModifiedDate {
            get {
                return this.ModifiedDateField;
            }
            set {
                if ((this.ModifiedDateField.Equals(value) != true)) {
                    this.ModifiedDateField = value;
                    this.RaisePropertyChanged("ModifiedDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=10)]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=11)]
        public string LastStatus {
            get {
                return this.LastStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.LastStatusField, value) != true)) {
                    this.LastStatusField = value;
                    this.RaisePropertyChanged("LastStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=12)]
        public string EventType {
            get {
                return this.EventTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.EventTypeField, value) != true)) {
                    this.EventTypeField = value;
                    this.RaisePropertyChanged("EventType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=13)]
        public string MatchData {
            get {
                return this.MatchDataField;
            }
            set {
                if ((object.ReferenceEquals(this.MatchDataField, value) != true)) {
                    this.MatchDataField = value;
                    this.RaisePropertyChanged("MatchData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=14)]
        public string Parameters {
            get {
                return this.ParametersField;
            }
            set {
                if ((object.ReferenceEquals(this.ParametersField, value) != true)) {
                    this.ParametersField = value;
                    this.RaisePropertyChanged("Parameters");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=15)]
        public string DataSettings {
            get {
                return this.DataSettingsField;
            }
            set {
                if ((object.ReferenceEquals(this.DataSettingsField, value) != true)) {
                    this.DataSettingsField = value;
                    this.RaisePropertyChanged("DataSettings");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=16)]
        public System.Nullable<int> TotalNotifications {
            get {
                return this.TotalNotificationsField;
            }
            set {
                if ((this.TotalNotificationsField.Equals(value) != true)) {
                    this.TotalNotificationsField = value;
                    this.RaisePropertyChanged("TotalNotifications");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=17)]
        public System.Nullable<int> TotalSuccesses {
            get {
                return this.TotalSuccessesField;
            }
            set {
                if ((this.TotalSuccessesField.Equals(value) != true)) {
                    this.TotalSuccessesField = value;
                    this.RaisePropertyChanged("TotalSuccesses");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=18)]
        public System.Nullable<int> TotalFailures {
            get {
                return this.TotalFailuresField;
            }
            set {
                if ((this.TotalFailuresField.Equals(value) != true)) {
                    this.TotalFailuresField = value;
                    this.RaisePropertyChanged("TotalFailures");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=19)]
        public string OwnerName {
            get {
                return this.OwnerNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OwnerNameField, value) != true)) {
                    this.OwnerNameField = value;
                    this.RaisePropertyChanged("OwnerName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=20)]
        public int OwnerAuthType {
            get {
                return this.OwnerAuthTypeField;
            }
            set {
                if ((this.OwnerAuthTypeField.Equals(value) != true)) {
                    this.OwnerAuthTypeField = value;
                    this.RaisePropertyChanged("OwnerAuthType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=21)]
        public string Path {
            get {
                return this.PathField;
            }
            set {
                if ((object.ReferenceEquals(this.PathField, value) != true)) {
                    this.PathField = value;
                    this.RaisePropertyChanged("Path");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=22)]
        public System.Nullable<System.DateTime> LastRunTime {
            get {
                return this.LastRunTimeField;
            }
            set {
                if ((this.LastRunTimeField.Equals(value) != true)) {
                    this.LastRunTimeField = value;
                    this.RaisePropertyChanged("LastRunTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=23)]
        public byte TypeId {
            get {
                return this.TypeIdField;
            }
            set {
                if ((this.TypeIdField.Equals(value) != true)) {
                    this.TypeIdField = value;
                    this.RaisePropertyChanged("TypeId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=24)]
        public object NtSecDescPrimary {
            get {
                return this.NtSecDescPrimaryField;
            }
            set {
                if ((object.ReferenceEquals(this.NtSecDescPrimaryField, value) != true)) {
                    this.NtSecDescPrimaryField = value;
                    this.RaisePropertyChanged("NtSecDescPrimary");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=25)]
        public int Version {
            get {
                return this.VersionField;
            }
            set {
                if ((this.VersionField.Equals(value) != true)) {
                    this.VersionField = value;
                    this.RaisePropertyChanged("Version");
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
}
