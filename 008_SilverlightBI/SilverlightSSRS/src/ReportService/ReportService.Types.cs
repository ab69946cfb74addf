// Data types of ReportService2005.asmx as its WSDL defines them (namespace
// http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices), serialized by XmlSerializer.
// An optional value type travels with its XxxSpecified flag; a choice element takes the type of its element name.
namespace SilverlightSSRS.ReportService {
    using System;
    using System.Xml.Serialization;

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class CatalogItem {
        /// <summary>
        /// XmlSerializer maps each public property to a child element of the same name, in
        /// declaration order. Reordering the properties therefore changes the element order that is
        /// written.
        /// </summary>
        public string ID { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public string VirtualPath { get; set; }
        public ItemTypeEnum Type { get; set; }
        /// <summary>
        /// Because Size is a value type, an absent &lt;Size&gt; leaves it at 0. SizeSpecified is
        /// what tells an absent size apart from a real 0.
        /// </summary>
        public int Size { get; set; }
        /// <summary>
        /// XmlSerializer pairs a bool XxxSpecified with Xxx even when it is XmlIgnore'd. On
        /// reading, it sets the flag to true when the element is present. On writing, it emits the
        /// element only when the flag is true, so setting Size alone sends nothing.
        /// </summary>
        [XmlIgnore] public bool SizeSpecified { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Like Size, an absent &lt;Hidden&gt; and an explicit false both leave Hidden false. Only
        /// HiddenSpecified separates the two cases.
        /// </summary>
        public bool Hidden { get; set; }
        [XmlIgnore] public bool HiddenSpecified { get; set; }
        /// <summary>
        /// An absent date stays DateTime.MinValue with its flag false. Read CreationDateSpecified
        /// before trusting the value.
        /// </summary>
        public DateTime CreationDate { get; set; }
        [XmlIgnore] public bool CreationDateSpecified { get; set; }
        public DateTime ModifiedDate { get; set; }
        [XmlIgnore] public bool ModifiedDateSpecified { get; set; }
        public string CreatedBy { get; set; }
        public string ModifiedBy { get; set; }
        public string MimeType { get; set; }
        public DateTime ExecutionDate { get; set; }
        [XmlIgnore] public bool ExecutionDateSpecified { get; set; }
    }

    /// <summary>
    /// Enums are written and read as their member names. An incoming name that no member matches
    /// makes deserialization throw an InvalidOperationException.
    /// </summary>
    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public enum ItemTypeEnum { Unknown, Folder, Report, Resource, LinkedReport, DataSource, Model }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class Property {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class Warning {
        public string Code { get; set; }
        public string Severity { get; set; }
        public string ObjectName { get; set; }
        public string ObjectType { get; set; }
        public string Message { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class ReportParameter {
        public string Name { get; set; }
        /// <summary>
        /// When the parameter comes back without a &lt;Type&gt;, TypeSpecified is false and Type
        /// defaults to Boolean, the first member (0).
        /// </summary>
        public ParameterTypeEnum Type { get; set; }
        [XmlIgnore] public bool TypeSpecified { get; set; }
        public bool Nullable { get; set; }
        [XmlIgnore] public bool NullableSpecified { get; set; }
        public bool AllowBlank { get; set; }
        [XmlIgnore] public bool AllowBlankSpecified { get; set; }
        public bool MultiValue { get; set; }
        [XmlIgnore] public bool MultiValueSpecified { get; set; }
        public bool QueryParameter { get; set; }
        [XmlIgnore] public bool QueryParameterSpecified { get; set; }
        public string Prompt { get; set; }
        public bool PromptUser { get; set; }
        [XmlIgnore] public bool PromptUserSpecified { get; set; }
        /// <summary>
        /// This property is written as &lt;Dependencies&gt; wrapping one &lt;Dependency&gt; per
        /// string. IsNullable = false means a null entry gets no nil marker.
        /// </summary>
        [XmlArrayItem("Dependency", IsNullable = false)]
        public string[] Dependencies { get; set; }
        public bool ValidValuesQueryBased { get; set; }
        [XmlIgnore] public bool ValidValuesQueryBasedSpecified { get; set; }
        /// <summary>
        /// Each item element takes its type name, ValidValue, inside a &lt;ValidValues&gt; wrapper.
        /// </summary>
        [XmlArrayItem(IsNullable = false)]
        public ValidValue[] ValidValues { get; set; }
        public bool DefaultValuesQueryBased { get; set; }
        [XmlIgnore] public bool DefaultValuesQueryBasedSpecified { get; set; }
        /// <summary>
        /// Each default value travels as a &lt;Value&gt; element inside &lt;DefaultValues&gt;.
        /// </summary>
        [XmlArrayItem("Value")]
        public string[] DefaultValues { get; set; }
        /// <summary>
        /// State carries no implied default. An absent state reads as HasValidValue (0) with
        /// StateSpecified false.
        /// </summary>
        public ParameterStateEnum State { get; set; }
        [XmlIgnore] public bool StateSpecified { get; set; }
        public string ErrorMessage { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public enum ParameterTypeEnum { Boolean, DateTime, Integer, Float, String }

    /// <summary>
    /// The members' order fixes their numbers, from HasValidValue = 0 to DynamicValuesUnavailable =
    /// 3. Code that stores these numbers depends on that order.
    /// </summary>
    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public enum ParameterStateEnum { HasValidValue, MissingValidValue, HasOutstandingDependencies, DynamicValuesUnavailable }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class ValidValue {
        public string Label { get; set; }
        public string Value { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    [XmlInclude(typeof(ParameterValue))]
    [XmlInclude(typeof(ParameterFieldReference))]
    public partial class ParameterValueOrFieldReference {
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class ParameterValue : ParameterValueOrFieldReference {
        /// <summary>
        /// ParameterValue has only string properties and so needs no Specified flags. A null string
        /// is simply left out of the XML.
        /// </summary>
        public string Name { get; set; }
        public string Value { get; set; }
        public string Label { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class ParameterFieldReference : ParameterValueOrFieldReference {
        /// <summary>
        /// This is the other concrete form of ParameterValueOrFieldReference, and it names a field
        /// alias in place of a literal value.
        /// </summary>
        public string ParameterName { get; set; }
        public string FieldAlias { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class DataSourceCredentials {
        /// <summary>
        /// All three strings are optional. A null one is omitted rather than sent empty.
        /// </summary>
        public string DataSourceName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    [XmlInclude(typeof(DataSourceDefinition))]
    [XmlInclude(typeof(DataSourceReference))]
    [XmlInclude(typeof(InvalidDataSourceReference))]
    public partial class DataSourceDefinitionOrReference {
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class DataSourceDefinition : DataSourceDefinitionOrReference {
        /// <summary>
        /// The bools without a Specified partner, such as UseOriginalConnectString and
        /// WindowsCredentials, are always written, false included.
        /// </summary>
        public string Extension { get; set; }
        public string ConnectString { get; set; }
        public bool UseOriginalConnectString { get; set; }
        public bool OriginalConnectStringExpressionBased { get; set; }
        /// <summary>
        /// CredentialRetrieval has no Specified flag, so it is always sent. If it is never
        /// assigned, it goes out as Prompt, the member with value 0.
        /// </summary>
        public CredentialRetrievalEnum CredentialRetrieval { get; set; }
        public bool WindowsCredentials { get; set; }
        public bool ImpersonateUser { get; set; }
        /// <summary>
        /// ImpersonateUser and Enabled are sent only when their flags are set. Without the flags
        /// they are left to the server.
        /// </summary>
        [XmlIgnore] public bool ImpersonateUserSpecified { get; set; }
        public string Prompt { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool Enabled { get; set; }
        [XmlIgnore] public bool EnabledSpecified { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class DataSourceReference : DataSourceDefinitionOrReference {
        /// <summary>
        /// The reference is sent as a string only, with no definition beside it.
        /// </summary>
        public string Reference { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class InvalidDataSourceReference : DataSourceDefinitionOrReference {
    }

    /// <summary>
    /// The member order fixes the numbers: Prompt 0, Store 1, Integrated 2, None 3. The 0 is what
    /// an unset CredentialRetrieval sends.
    /// </summary>
    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public enum CredentialRetrievalEnum { Prompt, Store, Integrated, None }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class DataSource {
        public string Name { get; set; }
        /// <summary>
        /// The element name picks the runtime type. Reading &lt;DataSourceReference&gt; puts a
        /// DataSourceReference into Item. Writing picks the element name from Item's runtime type.
        /// An instance of the bare base class matches no element, and writing it throws.
        /// </summary>
        [XmlElement("DataSourceDefinition", typeof(DataSourceDefinition))]
        [XmlElement("DataSourceReference", typeof(DataSourceReference))]
        [XmlElement("InvalidDataSourceReference", typeof(InvalidDataSourceReference))]
        public DataSourceDefinitionOrReference Item { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class DataSetDefinition {
        /// <summary>
        /// Each field travels as a &lt;Field&gt; element inside &lt;Fields&gt;.
        /// </summary>
        [XmlArrayItem(IsNullable = false)]
        public Field[] Fields { get; set; }
        public QueryDefinition Query { get; set; }
        /// <summary>
        /// The four sensitivity settings are optional and go out only with their Specified flag. An
        /// unflagged one reads as True (0), so check the flag before using the value.
        /// </summary>
        public SensitivityEnum CaseSensitivity { get; set; }
        [XmlIgnore] public bool CaseSensitivitySpecified { get; set; }
        public string Collation { get; set; }
        public SensitivityEnum AccentSensitivity { get; set; }
        [XmlIgnore] public bool AccentSensitivitySpecified { get; set; }
        public SensitivityEnum KanatypeSensitivity { get; set; }
        [XmlIgnore] public bool KanatypeSensitivitySpecified { get; set; }
        public SensitivityEnum WidthSensitivity { get; set; }
        [XmlIgnore] public bool WidthSensitivitySpecified { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The members are names, not bools. They serialize as the texts True, False and Auto, and True
    /// is the default 0 value.
    /// </summary>
    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public enum SensitivityEnum { True, False, Auto }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class Field {
        public string Alias { get; set; }
        public string Name { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class QueryDefinition {
        /// <summary>
        /// CommandType and CommandText are strings and are omitted when null. Timeout is sent only
        /// when TimeoutSpecified is true.
        /// </summary>
        public string CommandType { get; set; }
        public string CommandText { get; set; }
        public int Timeout { get; set; }
        [XmlIgnore] public bool TimeoutSpecified { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class Policy {
        public string GroupUserName { get; set; }
        /// <summary>
        /// Each role is written as a &lt;Role&gt; element inside &lt;Roles&gt;.
        /// </summary>
        [XmlArrayItem(IsNullable = false)]
        public Role[] Roles { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class Role {
        public string Name { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class Task {
        public string TaskID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    /// <summary>The report server's scopes; Item is the client's name for Catalog (an item's roles), sent as Catalog.</summary>
    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public enum SecurityScopeEnum {
        /// <summary>
        /// The numbers run System 0, Catalog 1, Model 2 and All 3.
        /// </summary>
        System,
        Catalog,
        Model,
        All,
        /// <summary>
        /// Item equals Catalog (1), so the two cannot be told apart at run time. XmlIgnore keeps
        /// Item out of the XML mapping, so the value 1 is always written and read as Catalog.
        /// </summary>
        [XmlIgnore] Item = Catalog,
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class Schedule {
        /// <summary>
        /// NextRunTime and LastRunTime are optional. ReferencesPresent and State have no flags and
        /// are always written.
        /// </summary>
        public string ScheduleID { get; set; }
        public string Name { get; set; }
        public ScheduleDefinition Definition { get; set; }
        public string Description { get; set; }
        public string Creator { get; set; }
        public DateTime NextRunTime { get; set; }
        [XmlIgnore] public bool NextRunTimeSpecified { get; set; }
        public DateTime LastRunTime { get; set; }
        [XmlIgnore] public bool LastRunTimeSpecified { get; set; }
        public bool ReferencesPresent { get; set; }
        /// <summary>
        /// An unset State is sent as Ready (0).
        /// </summary>
        public ScheduleStateEnum State { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public enum ScheduleStateEnum { Ready, Running, Paused, Expired, Failing }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    [XmlInclude(typeof(NoSchedule))]
    [XmlInclude(typeof(ScheduleDefinition))]
    [XmlInclude(typeof(ScheduleReference))]
    public partial class ScheduleDefinitionOrReference {
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class NoSchedule : ScheduleDefinitionOrReference {
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class ScheduleDefinition : ScheduleDefinitionOrReference {
        /// <summary>
        /// StartDateTime is always sent. If it is unassigned, that means DateTime.MinValue.
        /// </summary>
        public DateTime StartDateTime { get; set; }
        public DateTime EndDate { get; set; }
        [XmlIgnore] public bool EndDateSpecified { get; set; }
        /// <summary>
        /// As with the data-source choice, the element name decides which RecurrencePattern subtype
        /// fills Item. A null Item writes no recurrence element.
        /// </summary>
        [XmlElement("DailyRecurrence", typeof(DailyRecurrence))]
        [XmlElement("MinuteRecurrence", typeof(MinuteRecurrence))]
        [XmlElement("MonthlyDOWRecurrence", typeof(MonthlyDOWRecurrence))]
        [XmlElement("MonthlyRecurrence", typeof(MonthlyRecurrence))]
        [XmlElement("WeeklyRecurrence", typeof(WeeklyRecurrence))]
        public RecurrencePattern Item { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class ScheduleReference : ScheduleDefinitionOrReference {
        /// <summary>
        /// A reference carries the schedule's id and may carry its definition as well. Both are
        /// omitted when null.
        /// </summary>
        public string ScheduleID { get; set; }
        public ScheduleDefinition Definition { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    [XmlInclude(typeof(MinuteRecurrence))]
    [XmlInclude(typeof(DailyRecurrence))]
    [XmlInclude(typeof(WeeklyRecurrence))]
    [XmlInclude(typeof(MonthlyRecurrence))]
    [XmlInclude(typeof(MonthlyDOWRecurrence))]
    public partial class RecurrencePattern {
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class MinuteRecurrence : RecurrencePattern {
        /// <summary>
        /// MinutesInterval has no Specified flag, so it is always sent, and 0 when unset.
        /// </summary>
        public int MinutesInterval { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class DailyRecurrence : RecurrencePattern {
        public int DaysInterval { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class WeeklyRecurrence : RecurrencePattern {
        /// <summary>
        /// WeeksInterval is sent only when WeeksIntervalSpecified is true. DaysOfWeek is omitted
        /// when null.
        /// </summary>
        public int WeeksInterval { get; set; }
        [XmlIgnore] public bool WeeksIntervalSpecified { get; set; }
        public DaysOfWeekSelector DaysOfWeek { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class MonthlyRecurrence : RecurrencePattern {
        /// <summary>
        /// Days is free text and is not parsed here, so it reaches the server exactly as assigned.
        /// </summary>
        public string Days { get; set; }
        public MonthsOfYearSelector MonthsOfYear { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class MonthlyDOWRecurrence : RecurrencePattern {
        /// <summary>
        /// WhichWeek is optional. Unflagged, it reads as FirstWeek (0).
        /// </summary>
        public WeekNumberEnum WhichWeek { get; set; }
        [XmlIgnore] public bool WhichWeekSpecified { get; set; }
        public DaysOfWeekSelector DaysOfWeek { get; set; }
        public MonthsOfYearSelector MonthsOfYear { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class DaysOfWeekSelector {
        /// <summary>
        /// Each day is a plain bool that is always written. A selector marking only Monday sends
        /// six false elements and one true.
        /// </summary>
        public bool Sunday { get; set; }
        public bool Monday { get; set; }
        public bool Tuesday { get; set; }
        public bool Wednesday { get; set; }
        public bool Thursday { get; set; }
        public bool Friday { get; set; }
        public bool Saturday { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class MonthsOfYearSelector {
        /// <summary>
        /// Every month is always written, like the days, and false means the month is not selected.
        /// </summary>
        public bool January { get; set; }
        public bool February { get; set; }
        public bool March { get; set; }
        public bool April { get; set; }
        public bool May { get; set; }
        public bool June { get; set; }
        public bool July { get; set; }
        public bool August { get; set; }
        public bool September { get; set; }
        public bool October { get; set; }
        public bool November { get; set; }
        public bool December { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public enum WeekNumberEnum { FirstWeek, SecondWeek, ThirdWeek, FourthWeek, LastWeek }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class Subscription {
        /// <summary>
        /// LastExecuted is optional with its flag. ModifiedDate has none and is always sent, as
        /// DateTime.MinValue when unassigned.
        /// </summary>
        public string SubscriptionID { get; set; }
        public string Owner { get; set; }
        public string Path { get; set; }
        public string VirtualPath { get; set; }
        public string Report { get; set; }
        public ExtensionSettings DeliverySettings { get; set; }
        public string Description { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Active is a nested object. It is omitted entirely when null.
        /// </summary>
        public ActiveState Active { get; set; }
        public DateTime LastExecuted { get; set; }
        [XmlIgnore] public bool LastExecutedSpecified { get; set; }
        public string ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
        public string EventType { get; set; }
        public bool IsDataDriven { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class ActiveState {
        /// <summary>
        /// Each condition flag is sent only when its Specified partner is true. Reading an absent
        /// one leaves false with the flag false.
        /// </summary>
        public bool DeliveryExtensionRemoved { get; set; }
        [XmlIgnore] public bool DeliveryExtensionRemovedSpecified { get; set; }
        public bool SharedDataSourceRemoved { get; set; }
        [XmlIgnore] public bool SharedDataSourceRemovedSpecified { get; set; }
        public bool MissingParameterValue { get; set; }
        [XmlIgnore] public bool MissingParameterValueSpecified { get; set; }
        public bool InvalidParameterValue { get; set; }
        [XmlIgnore] public bool InvalidParameterValueSpecified { get; set; }
        public bool UnknownReportParameter { get; set; }
        [XmlIgnore] public bool UnknownReportParameterSpecified { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class ExtensionSettings {
        public string Extension { get; set; }
        /// <summary>
        /// Items are written as &lt;ParameterValue&gt; or &lt;ParameterFieldReference&gt; according
        /// to their runtime type. An instance of the bare base class matches neither name, and
        /// writing it throws.
        /// </summary>
        [XmlArrayItem("ParameterValue", typeof(ParameterValue), IsNullable = false)]
        [XmlArrayItem("ParameterFieldReference", typeof(ParameterFieldReference), IsNullable = false)]
        public ParameterValueOrFieldReference[] ParameterValues { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class DataRetrievalPlan {
        /// <summary>
        /// This uses the same three-way element choice as DataSource.Item. DataSet follows it as
        /// its own element.
        /// </summary>
        [XmlElement("DataSourceDefinition", typeof(DataSourceDefinition))]
        [XmlElement("DataSourceReference", typeof(DataSourceReference))]
        [XmlElement("InvalidDataSourceReference", typeof(InvalidDataSourceReference))]
        public DataSourceDefinitionOrReference Item { get; set; }
        public DataSetDefinition DataSet { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class Extension {
        /// <summary>
        /// Every property here is always written, because none of them is optional.
        /// </summary>
        public ExtensionTypeEnum ExtensionType { get; set; }
        public string Name { get; set; }
        public string LocalizedName { get; set; }
        public bool Visible { get; set; }
        public bool IsModelGenerationSupported { get; set; }
    }

    /// <summary>
    /// All (3) comes after the three concrete kinds.
    /// </summary>
    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public enum ExtensionTypeEnum { Delivery, Render, Data, All }

    /// <summary>
    /// Live and Snapshot are the report server's values; RealTime and LiveData are the client's names for Live,
    /// SnapshotOnSchedule its name for Snapshot, and they travel as those two.
    /// </summary>
    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public enum ExecutionSettingEnum {
        /// <summary>
        /// The numbers here are Live 0 and Snapshot 1.
        /// </summary>
        Live,
        Snapshot,
        /// <summary>
        /// RealTime and LiveData equal Live (0), so they are the same value at run time. XmlIgnore
        /// keeps them out of the mapping, so they are written as Live.
        /// </summary>
        [XmlIgnore] RealTime = Live,
        [XmlIgnore] LiveData = Live,
        /// <summary>
        /// SnapshotOnSchedule equals Snapshot (1) and is therefore written and read as Snapshot.
        /// </summary>
        [XmlIgnore] SnapshotOnSchedule = Snapshot,
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    [XmlInclude(typeof(TimeExpiration))]
    [XmlInclude(typeof(ScheduleExpiration))]
    public partial class ExpirationDefinition {
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class TimeExpiration : ExpirationDefinition {
        /// <summary>
        /// Minutes is always sent, as 0 when unset.
        /// </summary>
        public int Minutes { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class ScheduleExpiration : ExpirationDefinition {
        /// <summary>
        /// Only the two schedule subtypes are allowed here. Assigning NoSchedule matches no
        /// element, and writing it throws.
        /// </summary>
        [XmlElement("ScheduleDefinition", typeof(ScheduleDefinition))]
        [XmlElement("ScheduleReference", typeof(ScheduleReference))]
        public ScheduleDefinitionOrReference Item { get; set; }
    }

    [XmlType(Namespace = ReportServiceNamespace.Value)]
    public partial class ReportHistorySnapshot {
        /// <summary>
        /// CreationDate and Size have no Specified flags, so both are always written.
        /// </summary>
        public string HistoryID { get; set; }
        public DateTime CreationDate { get; set; }
        public int Size { get; set; }
    }

    /// <summary>
    /// The namespace is a const because attribute arguments must be compile-time constants. Every
    /// XmlType above takes its value from here, so one edit moves all of the types.
    /// </summary>
    internal static class ReportServiceNamespace {
        public const string Value = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";
    }
}
