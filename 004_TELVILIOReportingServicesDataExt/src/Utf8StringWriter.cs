using System.Text;

namespace TELVILIO.ReportingServices.DataExtension
{
    using System.Text;
    using System.IO;
    using System.Globalization;

    /// <summary>
    /// This string writer writes using the UTF8 encoding. This is useful for generating the XML file.
    /// </summary>
    public class Utf8StringWriter : StringWriter
    {
        private Encoding m_encoding;
        /// <summary>
        /// Constructor
        /// </summary>
        public Utf8StringWriter()
            : base(CultureInfo.InvariantCulture)
        {
            // UTF-8 without a byte order mark, so the XML declaration and content carry no leading
            // BOM.
            m_encoding = new UTF8Encoding(false);
            // An empty newline sequence makes WriteLine add nothing, so the output stays on one
            // line.
            this.CoreNewLine = new char[0];
        }

        /// <summary>
        /// Returns the UTF8 Encoding object
        /// </summary>
        public override Encoding Encoding
        {
            get { return m_encoding; }
        }
    }
}
