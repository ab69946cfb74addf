// The report's parameters in ReportExecution2005's ExecutionInfo (with the ReportService2005 parameter type: the
// two services describe a parameter with the same XML type), which the report viewer builds its panel from.
namespace SilverlightSSRS.ReportExecutionService {
    using System.Xml.Serialization;

    public partial class ExecutionInfo {
        [XmlArrayItem(IsNullable = false)]
        public SilverlightSSRS.ReportService.ReportParameter[] Parameters { get; set; }
    }
}
