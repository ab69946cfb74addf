/*
 * Forwards each authenticated request body as XMLA to Analysis Services, using the
 * SSASConnectionString setting, and writes back the first node of the reply. The SOAPAction header
 * picks an Execute, Discover or Generic request. Replies that are not Discover replies have their
 * slicer axis elements cut out. Output is UTF-8, never cached, and gzip or deflate compressed when
 * the client accepts it. An empty body, an expired session or any exception becomes a SOAP fault
 * built from sFaultTemplate.
 */
using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml;
using Microsoft.AnalysisServices;
using System.Net;

namespace SsasWebService
{
  public class SsasWebService : Page
  {
    /// <summary>
    /// The fault string goes into {0}, so any text placed there must already be XML-safe.
    /// </summary>
    private static string sFaultTemplate =
      @"<soap:Envelope xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/""><soap:Body><soap:Fault xmlns=""http://schemas.xmlsoap.org/soap/envelope/""><faultcode>XMLAnalysisError.0xc10a0023</faultcode><faultstring>{0}</faultstring><detail><Error ErrorCode=""3238658083"" Description="""" Source=""Microsoft SQL Server 2008 Analysis Services"" HelpFile="""" /></detail></soap:Fault></soap:Body></soap:Envelope>";

    /// <summary>
    /// -1 means the setting has not been read yet; because the field is static, the setting is
    /// parsed once and shared by all requests.
    /// </summary>
    private static int ExcelSessionTimeoutInMinutes = -1;

    protected void Page_Load(object sender, EventArgs e)
    {

      try
      {
        if (ExcelSessionTimeoutInMinutes == -1)
        {
          string sExcelSessionTimeout =
            ConfigurationManager.AppSettings["ExcelSessionTimeoutInMinutes"];
          int minutes;
          // A missing or non-numeric value, such as "abc", falls back to 60 minutes.
          if (!string.IsNullOrEmpty(sExcelSessionTimeout) &&
              int.TryParse(sExcelSessionTimeout, out minutes))
          {
            ExcelSessionTimeoutInMinutes = minutes;
          }
          else
          {
            ExcelSessionTimeoutInMinutes = 60;
          }
        }
        Response.BinaryWrite(Encoding.UTF8.GetPreamble()); // add BOM at start of file
        EnableCompression();
        HttpContext.Current.Response.ExpiresAbsolute = DateTime.Now.AddDays(-1d);
        HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
        HttpContext.Current.Response.Cache.SetNoServerCaching();
        Response.StatusCode = (int)HttpStatusCode.OK;
        XmlReader reader;
        // The buffer is sized from the stream length and filled by a single Read; an empty body
        // leads to the fault branch below.
        byte[] buffer = new byte[Request.InputStream.Length];
        Request.InputStream.Read(buffer, 0, buffer.Length);

        Server oServer = new Server();
        Response.Clear();
        string sResponse;
        if (Request.IsAuthenticated && buffer.Length > 0)
        {
          // Each request uses a new Server object, which connects here and is disconnected once
          // the reply has been read.
          if (!oServer.Connected)
          {
            oServer.Disconnect();
            oServer.Connect(ConfigurationManager.ConnectionStrings["SSASConnectionString"].ToString());
          }

          if (Request.Headers["SOAPAction"] != null)
          {
            // A SOAPAction ending in "execute", in any letter case, sends Execute; any other value
            // sends Discover.
            reader = oServer.SendXmlaRequest(
              Request.Headers["SOAPAction"].ToLower().EndsWith("execute")
                ? XmlaRequestType.Execute
                : XmlaRequestType.Discover, new MemoryStream(buffer));
          }
          else
          {
            reader = oServer.SendXmlaRequest(XmlaRequestType.Generic, new MemoryStream(buffer));
          }

          sResponse = "";
          // Only the first node's outer XML is kept; a reader with no nodes gives an empty string.
          if (reader.Read())
          {
            sResponse = reader.ReadOuterXml();
          }
          reader.Close();

          oServer.Disconnect();

          if (Request.Headers["SOAPAction"] != null && Request.Headers["SOAPAction"].ToLower().EndsWith("discover"))
          {
            Response.BinaryWrite(Encoding.UTF8.GetBytes(sResponse));
          }
          else
          {
            // Each index is searched only if the one before it was found, so the cut happens only
            // when the slicer AxisInfo comes before the slicer Axis.
            int iSlicerAxisInfoStart = sResponse.IndexOf("<AxisInfo name=\"SlicerAxis\">");
            int iSlicerAxisInfoEnd = iSlicerAxisInfoStart > -1
              ? sResponse.IndexOf("</AxisInfo>", iSlicerAxisInfoStart + 1)
              : -1;
            int iSlicerAxisStart = iSlicerAxisInfoEnd > -1
              ? sResponse.IndexOf("<Axis name=\"SlicerAxis\">", iSlicerAxisInfoEnd + 1)
              : -1;
            int iSlicerAxisEnd = iSlicerAxisStart > -1
              ? sResponse.IndexOf("</Axis>", iSlicerAxisStart + 1)
              : -1;

            if (iSlicerAxisInfoStart > -1 && iSlicerAxisInfoEnd > -1 && iSlicerAxisStart > -1 &&
                iSlicerAxisEnd > -1)
            {
              // 11 and 7 are the lengths of "</AxisInfo>" and "</Axis>". With AxisInfo closing at
              // 150, the kept middle starts at 161, and the tail resumes just after "</Axis>".
              Response.BinaryWrite(Encoding.UTF8.GetBytes(
                sResponse.Substring(0, iSlicerAxisInfoStart) +
                sResponse.Substring(iSlicerAxisInfoEnd + 11, iSlicerAxisStart - iSlicerAxisInfoEnd - 11) +
                sResponse.Substring(iSlicerAxisEnd + 7)));
            }
            else
            {
              Response.BinaryWrite(Encoding.UTF8.GetBytes(sResponse));
            }
          }
        }
        else
        {
          // An authenticated request with an empty body gets "Missing input"; an unauthenticated
          // request gets the timeout message.
          Response.Write(string.Format(sFaultTemplate,
            Request.IsAuthenticated ? "Missing input" : "The session has timed out. Please, logout and login."));
        }
      }
      catch (Exception ex)
      {
        // The message and stack trace are escaped, because markup in them would break the fault
        // envelope.
        Response.Write(string.Format(sFaultTemplate, EncodeXml(ex.Message + (ex == null || ex.StackTrace == null ? "" : "\n" + ex.StackTrace))));
      }
    }

    public static string EncodeXml(string s)
    {
      if (string.IsNullOrEmpty(s))
      {
        return s;
      }
      // "&" is replaced first, so the entities added by the later replacements are not escaped a
      // second time.
      return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "&apos;")
              .Replace("\"", "&quot;");
    }

    private void EnableCompression()
    {
      HttpRequest request = HttpContext.Current.Request;
      HttpResponse response = HttpContext.Current.Response;
      // Gzip wins when both are listed; the check is a case-sensitive substring match.
      if (request.Headers["Accept-encoding"] != null)
      {
        // Check if browser accepts GZip encoding
        if (request.Headers["Accept-encoding"].Contains("gzip"))
        {
          // The new stream wraps the existing filter, so everything written afterwards is
          // compressed.
          response.Filter = new GZipStream(response.Filter, CompressionMode.Compress, true);
          response.AppendHeader("Content-encoding", "gzip");
        }
        // Check if browser accepts Deflate encoding
        else if (request.Headers["Accept-encoding"].Contains("deflate"))
        {
          response.Filter = new DeflateStream(response.Filter, CompressionMode.Compress, true);
          response.AppendHeader("Content-encoding", "deflate");
        }
      }
    }
  }
}
