//------------------------------------------------------------------------------
// SOAP proxy of the report server's ReportExecution2005 web service
// (the members the e-mail delivery extension calls).
//------------------------------------------------------------------------------
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace TELVILIO.ReportingServices.Security.ReportExecutionService
{
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "ReportExecutionServiceSoap", Namespace = ReportExecutionService.Namespace)]
    public partial class ReportExecutionService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Used for the binding, the element namespaces and each SOAP action ("…/LoadReport"). It
        /// has to match the server's ReportExecution2005 schema exactly.
        /// </summary>
        internal const string Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";

        /// <summary>
        /// LoadReport and LoadReportDefinition fill this header from the response (Direction Out).
        /// Render sends it back, so Render works on whichever execution was loaded last. Load must
        /// therefore be called before Render.
        /// </summary>
        public ExecutionHeader ExecutionHeaderValue;

        public ReportExecutionService()
        {
            // The default local endpoint. Callers set Url before calling to reach another report
            // server.
            Url = "http://localhost/ReportServer/ReportExecution2005.asmx";
        }

        [SoapHeader("ExecutionHeaderValue", Direction = SoapHeaderDirection.Out)]
        [SoapDocumentMethod(Namespace + "/LoadReport", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("executionInfo")]
        public ExecutionInfo LoadReport(string Report, string HistoryID)
        {
            // Invoke returns the return value at index 0, followed by any out parameters in their
            // declared order.
            object[] results = Invoke("LoadReport", new object[] { Report, HistoryID });
            return (ExecutionInfo)results[0];
        }

        [SoapHeader("ExecutionHeaderValue", Direction = SoapHeaderDirection.Out)]
        [SoapDocumentMethod(Namespace + "/LoadReportDefinition", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("executionInfo")]
        public ExecutionInfo LoadReportDefinition([XmlElement(DataType = "base64Binary")] byte[] Definition, out Warning[] warnings)
        {
            // The warnings out parameter comes back at index 1, after the returned ExecutionInfo.
            object[] results = Invoke("LoadReportDefinition", new object[] { Definition });
            warnings = (Warning[])results[1];
            return (ExecutionInfo)results[0];
        }

        [SoapHeader("ExecutionHeaderValue")]
        [SoapDocumentMethod(Namespace + "/Render", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("Result", DataType = "base64Binary")]
        public byte[] Render(string Format, string DeviceInfo, out string Extension, out string MimeType, out string Encoding, out Warning[] Warnings, out string[] StreamIds)
        {
            // Only Format and DeviceInfo are sent. The rendered bytes are at index 0, and
            // Extension through StreamIds follow at indexes 1 to 5 in signature order.
            object[] results = Invoke("Render", new object[] { Format, DeviceInfo });
            Extension = (string)results[1];
            MimeType = (string)results[2];
            Encoding = (string)results[3];
            Warnings = (Warning[])results[4];
            StreamIds = (string[])results[5];
            return (byte[])results[0];
        }
    }

    [XmlType(Namespace = ReportExecutionService.Namespace)]
    [XmlRoot(Namespace = ReportExecutionService.Namespace, IsNullable = false)]
    public partial class ExecutionHeader : SoapHeader
    {
        /// <summary>
        /// Identifies the server-side execution session that later calls carrying this header act
        /// on.
        /// </summary>
        public string ExecutionID;
    }

    [XmlType(Namespace = ReportExecutionService.Namespace)]
    public partial class ExecutionInfo
    {
        /// <summary>
        /// The same execution identifier that the response header carries back to the client.
        /// </summary>
        public string ExecutionID;
        public string HistoryID;
        public string ReportPath;
        public int NumPages;
    }

    [XmlType(Namespace = ReportExecutionService.Namespace)]
    public partial class Warning
    {
        public string Code;
        public string Severity;
        public string ObjectName;
        public string ObjectType;
        public string Message;
    }
}
