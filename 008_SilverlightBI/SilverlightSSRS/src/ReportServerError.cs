// The detail of the report server's SOAP faults: the first element of <detail> is
// <ErrorCode xmlns="http://www.microsoft.com/sql/reportingservices">rsItemNotFound</ErrorCode> (then HttpStatus,
// Message, ...). Declared as the fault contract of every operation, so a fault reaches the client as
// FaultException<ReportServerError> with the server's message and its error code.
namespace SilverlightSSRS {
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [XmlRoot("ErrorCode", Namespace = ReportServerError.Namespace)]
    public class ReportServerError : IXmlSerializable {

        public const string Namespace = "http://www.microsoft.com/sql/reportingservices";

        /// <summary>The report server's error code, e.g. rsItemNotFound or rsAccessDenied.</summary>
        public string ErrorCode { get; set; }

        XmlSchema IXmlSerializable.GetSchema() {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader) {
            this.ErrorCode = reader.ReadElementContentAsString();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer) {
            writer.WriteString(this.ErrorCode);
        }

        public override string ToString() {
            return this.ErrorCode;
        }
    }
}
