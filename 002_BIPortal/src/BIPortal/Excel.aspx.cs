/*
 * An ASP.NET page that returns posted report data as a downloadable .xls file when a data
 * parameter is present and the Excel query value is not an empty string; a missing Excel value
 * also passes, since null never compares equal to "". Page_Load first turns on gzip or deflate
 * output compression according to Accept-Encoding, then hands the data to ExportToExcel. That
 * method either unpacks URL-safe base64 gzip HTML and wraps it in a page Excel can open, or writes
 * the text unchanged as CSV.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.ComponentModel;
using System.Text;
using System.Xml.XPath;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace BIPortal
{
    public class Excel : System.Web.UI.Page
    {
        #region Class Variables
        private object state;
        public string sError;

        public Excel()
        {
            #region Initialize
            this.Init += new System.EventHandler(this.Page_Init);
            this.Load += new System.EventHandler(this.Page_Load);
            sError = "";
            #endregion

        }

        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            //------------------------------------------------------
            //Export to Excel must be the first thing, otherwise other
            //aspx Server Control(e.g., ExportData) will fill the Response's content.
            //------------------------------------------------------
            if (string.Compare(Request.QueryString["Excel"], "", false) != 0 && Request.Params["data"] != null)
            {
                // The filter must be in place before any body is written, so that every byte
                // below, the UTF-8 byte order mark included, passes through the compressor.
                EnableCompression();
                Response.Expires = 0;
                ExportToExcel(Request.Params["data"], Request.Params["reportname"], Request.Params["exportdata"]);
                
                
                
                // Ending the request here keeps the page's own markup and controls from being
                // appended after the exported content.
                Response.End();
            }
            
        }
        // The most that the posted data may unpack to (64 MB).
        const int MaxExportBytes = 64 * 1024 * 1024;

        private void ExportToExcel(string TextData, string strReportName, string strExportData)
        {
            Response.ContentType = "Application/vnd.excel";
            // A null or empty report name falls back to "Excel"; for example, "Sales" gives
            // Sales.xls.
            Response.AddHeader("Content-Disposition", "attachment; filename=" + (string.IsNullOrEmpty(strReportName) ? "Excel" : strReportName) + ".xls");
            Response.BinaryWrite(System.Text.Encoding.UTF8.GetPreamble());
            // A missing or empty exportdata value, or "1", selects the compressed HTML path; any
            // other value writes TextData as it was posted.
            if (string.IsNullOrEmpty(strExportData) || strExportData == "1")
            {
                // The URL-safe characters are mapped back before decoding: '-' becomes '+', '_'
                // becomes '/' and ',' becomes '='. For example, "ab-_" turns into "ab+/".
                byte[] input = System.Convert.FromBase64String(TextData.Replace('-', '+').Replace('_', '/').Replace(',', '='));

                GZipStream zipStream = new GZipStream(new MemoryStream(input), CompressionMode.Decompress);
                // The stream is read in 10 KB chunks into an output buffer that starts at 100 KB
                // and grows as needed.
                byte[] bytes = new byte[10240];

                MemoryStream output = new MemoryStream(102400);

                while (true)
                {
                    int read = zipStream.Read(bytes, 0, bytes.Length);

                    if (read == 0)
                        break;

                    // The size is checked before each write, so the output never passes 64 MB. A
                    // chunk that would go past it throws a 413 error after the headers have
                    // already been set.
                    if (output.Length + read > MaxExportBytes)
                        throw new HttpException(413, "The export is too large.");
                    output.Write(bytes, 0, read);
                }
                Response.Write("<html xmlns:v=\"urn:schemas-microsoft-com:vml\">");
                Response.Write("<head>");
                Response.Write("<meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\">");
                Response.Write("<STYLE>v\\:* {behavior:url(#default#VML);}</STYLE>");
                Response.Write("</head><BODY>");
                // The bytes are decoded as UTF-8, matching both the meta charset and the byte
                // order mark.
                Response.Write(System.Text.Encoding.UTF8.GetString(output.ToArray()));
                Response.Write("</BODY></HTML>");
            }
            else
            {
                Response.Write(TextData);//csv simple export.
            }
        }
        void EnableCompression()
        {
            HttpRequest request = HttpContext.Current.Request;
            HttpResponse response = HttpContext.Current.Response;

            // When both encodings are listed, gzip wins, because its branch is tested first.
            if (request.Headers["Accept-encoding"] != null)
            {
                if (request.Headers["Accept-encoding"].Contains("gzip"))
                {
                    // Passing true leaves the previous filter open when the compressor is closed.
                    response.Filter = new GZipStream(response.Filter,
                CompressionMode.Compress, true);
                    response.AppendHeader("Content-encoding", "gzip");
                }
                else if (request.Headers["Accept-encoding"].Contains("deflate"))
                {
                    response.Filter = new DeflateStream(response.Filter,
                         CompressionMode.Compress, true);
                    response.AppendHeader("Content-encoding", "deflate");
                }
            }
        }
        #region Web Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
        }
        private void Page_Init(object sender, System.EventArgs e)
        {
            InitializeComponent();
        }
        #endregion

    }
}
