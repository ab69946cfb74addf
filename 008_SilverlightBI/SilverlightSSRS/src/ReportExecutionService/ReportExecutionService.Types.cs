// Data types of ReportExecution2005.asmx as its WSDL defines them (namespace
// http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices), serialized by XmlSerializer.
namespace SilverlightSSRS.ReportExecutionService {
    using System;
    using System.Xml.Serialization;

    [XmlType(Namespace = ReportExecutionNamespace.Value)]
    public partial class ExecutionInfo {
        public bool HasSnapshot { get; set; }
        public bool NeedsProcessing { get; set; }
        public bool AllowQueryExecution { get; set; }
        public bool CredentialsRequired { get; set; }
        public bool ParametersRequired { get; set; }
        /// <summary>
        /// DateTime is not nullable, so when the element is absent the property keeps
        /// default(DateTime), which is DateTime.MinValue, and never null.
        /// </summary>
        public DateTime ExpirationDateTime { get; set; }
        public DateTime ExecutionDateTime { get; set; }
        /// <summary>
        /// When the response has no element for this value, it stays 0.
        /// </summary>
        public int NumPages { get; set; }
        /// <summary>
        /// With IsNullable false, null entries are left out when serializing and are not written as
        /// nil elements. The array stays null when the element is absent and is empty when the
        /// element has no items.
        /// </summary>
        [XmlArrayItem(IsNullable = false)]
        public DataSourcePrompt[] DataSourcePrompts { get; set; }
        public bool HasDocumentMap { get; set; }
        public string ExecutionID { get; set; }
        public string ReportPath { get; set; }
        public string HistoryID { get; set; }
        /// <summary>
        /// An int like NumPages, so it also stays 0 when the element is absent.
        /// </summary>
        public int AutoRefreshInterval { get; set; }
    }

    [XmlType(Namespace = ReportExecutionNamespace.Value)]
    public partial class DataSourcePrompt {
        public string Name { get; set; }
        public string DataSourceID { get; set; }
        public string Prompt { get; set; }
    }

    [XmlType(Namespace = ReportExecutionNamespace.Value)]
    public partial class DataSourceCredentials {
        public string DataSourceName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    [XmlType(Namespace = ReportExecutionNamespace.Value)]
    public partial class ParameterValue {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Label { get; set; }
    }

    [XmlType(Namespace = ReportExecutionNamespace.Value)]
    public partial class Warning {
        public string Code { get; set; }
        public string Severity { get; set; }
        public string ObjectName { get; set; }
        public string ObjectType { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// The namespace is a const because the XmlType attributes above accept only compile-time
    /// constants.
    /// </summary>
    internal static class ReportExecutionNamespace {
        /// <summary>
        /// This value must equal the namespace in the service contract and message wrappers.
        /// Otherwise the child elements of these types no longer match their properties.
        /// </summary>
        public const string Value = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";
    }
}
