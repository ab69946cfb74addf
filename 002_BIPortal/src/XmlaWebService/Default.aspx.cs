/*
 * An ASP.NET page that answers XMLA requests from a shared local cube file. On the first request
 * it reads app settings once into static fields under a double-checked lock, then lazily opens one
 * LocalCube shared by all requests. Each response is uncached text/xml with a UTF-8 byte order
 * mark and optional gzip or deflate. An authenticated request with an empty body gets an encrypted
 * forms ticket back. Any other request has its body optionally extended with a Roles or
 * EffectiveUserName element before being passed to the cube, and any exception becomes a SOAP
 * fault envelope.
 */
using System;
using System.Security.Principal;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Diagnostics.Eventing;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Text;
using BIPortal;
using System.Web.Services;
using System.Xml.Serialization;
using System.IO.Compression;
using BIPortal.Helpers;

namespace XmlaWebService
{
    /// <summary>
    /// Static fields are shared by every request in the application domain; only _customData is per
    /// request.
    /// </summary>
    public class TelvilioXmlaWebService : System.Web.UI.Page
    {
        #region Classs Level Variables
        
        /// <summary>
        /// Set per request from the membership user name or email, or from the Windows identity
        /// when there is no membership user; it becomes the forms ticket's name.
        /// </summary>
        private string _customData;
        internal static string SourceApp = "TELVILIO Xmla";
        /// <summary>
        /// The {0} slot lands inside an XML element, so callers passing exception text run it
        /// through EncodeXml first.
        /// </summary>
        static string sFaultTemplate = @"<soap:Envelope xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/""><soap:Body><soap:Fault xmlns=""http://schemas.xmlsoap.org/soap/envelope/""><faultcode>XMLAnalysisError.0xc10a0023</faultcode><faultstring>{0}</faultstring><detail><Error ErrorCode=""3238658083"" Description="""" Source=""Microsoft SQL Server 2008 Analysis Services"" HelpFile="""" /></detail></soap:Fault></soap:Body></soap:Envelope>";
        static string sSuccessTemplate = @"<soap:Envelope xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/""><soap:Body><soap:Result xmlns=""http://schemas.xmlsoap.org/soap/envelope/"">{0}</soap:Result></soap:Body></soap:Envelope>";
        static string Users = "";
        /// <summary>
        /// Relative default, replaced by the LocalCubePath setting when that setting is non-empty.
        /// </summary>
        static string LocalCubePath = "TelvilioCube.cub";
        /// <summary>
        /// Stays -1 only until initialization, which always sets it: to the parsed setting, or to
        /// 60 when the setting is missing or not an integer.
        /// </summary>
        private static int ExcelSessionTimeoutInMinutes = -1;
        /// <summary>
        /// Volatile so the unlocked first check in Page_Load sees the write made at the end of
        /// initialization by another thread.
        /// </summary>
        private static volatile bool IsNotInited = true;
        private static bool UseRoles = false;
        private static bool UseEffectiveUserName = false;
        private static bool UseUserNameInCustomData = true;
        /// <summary>
        /// Despite the name, after initialization this holds bytes: a setting of 0.5 becomes 0.5 *
        /// 1024 * 1024 = 524288; -1 means no limit was configured.
        /// </summary>
        private static double MaxXmlaResponseSizeInMB = -1;

        /// <summary>
        /// Created lazily in Page_Load and then reused by every later request.
        /// </summary>
        internal static LocalCube lc = null;
        /// <summary>
        /// Copied into LocalCube.OlapVersion during initialization, before the cube instance is
        /// created.
        /// </summary>
        private static int OlapVersion = 10;
        private static object syncObj = new object();
        #endregion

        /// <summary>
        /// Ends impersonation on the current thread, so later work runs under the process identity.
        /// </summary>
        [DllImport("advapi32.DLL", EntryPoint = "RevertToSelf")]
        public static extern bool RevertToSelf();

        /// <summary>
        /// Runs once per HTTP request: initialize statics if needed, ensure the cube exists,
        /// prepare the response, then either issue a ticket or forward the XMLA body to the cube.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                #region If Not Inited

                // Double-checked lock: the outer test skips locking once initialized, the inner
                // one stops a waiting thread from repeating the work. The flag is cleared only at
                // the very end, so an exception mid-way leaves it set and the next request tries
                // again.
                if (IsNotInited)
                lock (syncObj)
                if (IsNotInited)
                {

                    string strMaxXmlaResponseSizeInMB = System.Configuration.ConfigurationManager.AppSettings["MaxXmlaResponseSizeInMB"];

                    // An unparseable value leaves the previous value; a negative one such as "-3"
                    // gives a negative byte count and is reset to -1.
                    if (!string.IsNullOrEmpty(strMaxXmlaResponseSizeInMB) && strMaxXmlaResponseSizeInMB != "-1")
                    {
                        double d;
                        if (double.TryParse(strMaxXmlaResponseSizeInMB, out d))
                        {
                            MaxXmlaResponseSizeInMB = d * 1024 * 1024;
                        }
                        if (MaxXmlaResponseSizeInMB < 0)
                        {
                            MaxXmlaResponseSizeInMB = -1;
                        }
                    }

                    string strLocalCubePath = System.Configuration.ConfigurationManager.AppSettings["LocalCubePath"];

                    if (!string.IsNullOrEmpty(strLocalCubePath))
                    {
                        LocalCubePath = strLocalCubePath;
                    }

                    string strUseRoles = System.Configuration.ConfigurationManager.AppSettings["UseSsasRoles"];
                    bool b;
                    // Missing or unparseable booleans keep the field's declared default (false
                    // here, true for UseUserNameInCustomData).
                    if (!string.IsNullOrEmpty(strUseRoles))
                    {
                        if (bool.TryParse(strUseRoles, out b))
                        {
                            UseRoles = b;
                        }
                    }

                    string strUseEffectiveUserName = System.Configuration.ConfigurationManager.AppSettings["UseEffectiveUserName"];
                    if (!string.IsNullOrEmpty(strUseEffectiveUserName))
                    {
                        if (bool.TryParse(strUseEffectiveUserName, out b))
                        {
                            UseEffectiveUserName = b;
                        }
                    }
                    string strExcelSessionTimeoutInMinutes = System.Configuration.ConfigurationManager.AppSettings["ExcelSessionTimeoutInMinutes"];
                    int i;
                    if (!string.IsNullOrEmpty(strExcelSessionTimeoutInMinutes) && int.TryParse(strExcelSessionTimeoutInMinutes, out i))
                    {
                        ExcelSessionTimeoutInMinutes = i;
                    }
                    else
                    {
                        ExcelSessionTimeoutInMinutes = 60;
                    }

                    string olapVersion = System.Configuration.ConfigurationManager.AppSettings["OlapVersion"];
                    if (!string.IsNullOrEmpty(olapVersion) && int.TryParse(olapVersion, out i))
                    {
                        OlapVersion = i;
                    }
                    else
                    {
                        OlapVersion = 10;
                    }
                    // Must run before the cube below is constructed, since LocalCube reads this
                    // static value.
                    BIPortal.Helpers.LocalCube.OlapVersion = OlapVersion;

                    string strUseUserNameInCustomData = System.Configuration.ConfigurationManager.AppSettings["UseUserNameInCustomData"];
                    if (!string.IsNullOrEmpty(strUseUserNameInCustomData))
                    {
                        if (bool.TryParse(strUseUserNameInCustomData, out b))
                        {
                            UseUserNameInCustomData = b;
                        }
                    }

                    LogEntry(string.Format("Configuration: UseSsasRoles={0}, UseEffectiveUserName={1}, UseUserNameInCustomData={2}, ExcelSessionTimeoutInMinutes = {3}, MaxXmlaResponseSizeInMB={4}, LocalCubePath={5}", UseRoles, UseEffectiveUserName, UseUserNameInCustomData, ExcelSessionTimeoutInMinutes, MaxXmlaResponseSizeInMB, LocalCubePath), EventLogEntryType.Information);
                    IsNotInited = false;
                }

                #endregion

                if (lc == null)
                {
                    //if the file size is too small, the cube is corrupt, delete it.
                    if (System.IO.File.Exists(LocalCubePath) && new FileInfo(LocalCubePath).Length < 65536)
                    {
                        System.IO.File.Delete(LocalCubePath);
                    }
                    lc = new LocalCube(LocalCubePath, null);
                }

                #region Init Response
                Response.ContentType = "text/xml";
                // The byte order mark is the first output of every response, including faults and
                // ticket strings.
                Response.BinaryWrite(System.Text.Encoding.UTF8.GetPreamble());
                EnableCompression();
                // A past expiry plus no-cache and no server caching stop browsers, proxies and
                // ASP.NET from reusing any answer.
                System.Web.HttpContext.Current.Response.ExpiresAbsolute = System.DateTime.Now.AddDays(-1d);
                System.Web.HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
                System.Web.HttpContext.Current.Response.Cache.SetNoServerCaching();
                Response.StatusCode = 200;
                #endregion

                string strRoles = "";
                string strUserRoleEnvelope = "";

                // An authenticated request with no body is a ticket request; every other request,
                // including an unauthenticated one, takes the XMLA branch below.
                if (this.Request.IsAuthenticated && Request.InputStream.Length == 0)
                {
                    #region Form Callback
                    MembershipUser mUser = Membership.GetUser();

                    if (mUser != null)
                    {
                        if (!mUser.IsApproved)
                        {
                            Response.Write(string.Format(sFaultTemplate, "Please, login first."));
                            return;
                        }

                        if (string.IsNullOrEmpty(mUser.UserName))
                        {
                            Response.Write(string.Format(sFaultTemplate, "Invalid CustomData.  Please, restart the session"));
                            return;
                        }

                        if (UseRoles)
                        {
                            // This lists every role the role provider defines, whereas the XMLA
                            // branch uses only the current user's roles.
                            strRoles = string.Join(",", Roles.GetAllRoles());
                        }

                        // Example: with UseUserNameInCustomData false and an empty Email, the user
                        // name is still used.
                        _customData = UseUserNameInCustomData ? mUser.UserName : (!string.IsNullOrEmpty(mUser.Email) ? mUser.Email : mUser.UserName);
                    }
                    else
                    {
                        _customData = WindowsIdentity.GetCurrent().Name;
                    }

                    // The ticket's lifetime comes from ExcelSessionTimeoutInMinutes, 60 by
                    // default, and its user data holds the comma-joined roles, empty when UseRoles
                    // is false.
                    FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(
                   1,                                   // says it's a new ticket
                   _customData,                        // the username assigned to this ticket
                   System.DateTime.Now,              // the ISSUE date of this ticket
                   System.DateTime.Now.AddMinutes(ExcelSessionTimeoutInMinutes),    // the ticket expires after the configured session timeout
                   true,                           // makes a persistent cookie
                   strRoles                        // comma delimited roles stored as user data
                   );

                    // The encrypted ticket string is the whole response body, not wrapped in a
                    // SOAP envelope.
                    Response.Write(FormsAuthentication.Encrypt(ticket));
                    #endregion
                }
                else
                {
                    if (this.Request.IsAuthenticated)
                    {
                        MembershipUser mUser = Membership.GetUser();
                        if (mUser != null)
                        {
                            if (!mUser.IsApproved)
                            {
                                Response.Write(string.Format(sFaultTemplate, "Please, login first."));
                                return;
                            }

                            if (string.IsNullOrEmpty(mUser.UserName))
                            {
                                Response.Write(string.Format(sFaultTemplate, "Invalid CustomData.  Please, restart the session"));
                                return;
                            }

                            if (UseRoles)
                            {
                                // With roles enforced, a user in no role is refused here rather
                                // than reaching the cube.
                                strRoles = string.Join(",", Roles.GetRolesForUser());

                                if (string.IsNullOrEmpty(strRoles))
                                {
                                    Response.Write(string.Format(sFaultTemplate, "Invalid Roles.  Please, contact the administrator to add you to the appropriate roles."));
                                    return;
                                }
                            }

                            _customData = UseUserNameInCustomData ? mUser.UserName : (!string.IsNullOrEmpty(mUser.Email) ? mUser.Email : mUser.UserName);
                        }
                        else
                        {
                            _customData = WindowsIdentity.GetCurrent().Name;
                        }
                    }

                    // UseRoles takes precedence: the effective user name is considered only when
                    // role passing is off.
                    if (UseRoles)
                    {
                        if (!string.IsNullOrEmpty(strRoles))
                            strUserRoleEnvelope = "<Roles>" + EncodeXml(strRoles) + "</Roles>";
                    }
                    else if (UseEffectiveUserName)
                    {
                        if (!WindowsIdentity.GetCurrent().IsAuthenticated)
                        {
                            Response.Write(string.Format(sFaultTemplate, "Please, login first."));
                            return;
                        }

                        string strWindowsUsers = WindowsIdentity.GetCurrent().Name;

                        strUserRoleEnvelope = "<EffectiveUserName>" + EncodeXml(strWindowsUsers) + "</EffectiveUserName>";

                        // Called only after the Windows user name has been captured, so the cube
                        // work that follows runs without impersonation.
                        RevertToSelf();//protect SSAS
                    }
                    else
                    {
                        strUserRoleEnvelope = "";
                    }

                    string s = "";

                    #region Process
                    // The whole body is read with a single Read call into a buffer sized to the
                    // stream length.
                    byte[] inputStreamBuffer = new byte[Request.InputStream.Length];
                    Request.InputStream.Read(inputStreamBuffer, 0, inputStreamBuffer.Length);
                    string msg = Encoding.UTF8.GetString(inputStreamBuffer);
                    //Insert Roles to the PropertyList Envelope.
                    int ipropertyList = msg.ToLower().IndexOf("</propertylist>");
                    if (ipropertyList > -1 && !string.IsNullOrEmpty(strUserRoleEnvelope))
                    {
                        msg = msg.Substring(0, ipropertyList) + strUserRoleEnvelope + msg.Substring(ipropertyList);
                        inputStreamBuffer = Encoding.UTF8.GetBytes(msg);
                    }

                    // A case-sensitive match on the request type; these answers come back as a
                    // string and are rewritten, while all other requests are written straight into
                    // the Response by the cube.
                    if (msg.IndexOf("DISCOVER_XML_METADATA") > -1 || msg.IndexOf("DISCOVER_PROPERTIES") > -1)
                    {
                        s = lc.GetXmlaResponse(inputStreamBuffer);
                        // Encoding.UTF8.GetBytes(s) will allow Chinese to show up.
                        Response.BinaryWrite(System.Text.Encoding.UTF8.GetBytes(s.Replace(@"\LocalCube", @"\TelvilioAnalysisService").Replace("<Edition>LocalCube</Edition>", "<Edition>Standard</Edition>").Replace("<EditionID>0</EditionID>", "<EditionID>2176971986</EditionID>").Replace("<ProductLevel>CTP</ProductLevel>", "")));
                    }
                    else
                    {
                        lc.GetXmlaResponseBytes(inputStreamBuffer, Response);
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Encoded because the message becomes XML text inside faultstring; any output
                // already written in this request stays before the fault.
                Response.Write(string.Format(sFaultTemplate, EncodeXml(ex.Message)));
            }
        }
        
        /// <summary>
        /// The ampersand is replaced first so entities made by the later replacements are not
        /// escaped again: "a&lt;b&amp;c" becomes "a&amp;lt;b&amp;amp;c". Null or empty input is
        /// returned unchanged.
        /// </summary>
        public static string EncodeXml(string s){
            if(string.IsNullOrEmpty(s))
                return s;

            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "&apos;").Replace("\"", "&quot;");
        }
        /// <summary>
        /// Reverses the five entities EncodeXml produces; null or empty input is returned
        /// unchanged.
        /// </summary>
        public static string DecodeXml(string s)
        {
            if (string.IsNullOrEmpty(s))
                return s;

            return s.Replace("&amp;", "&").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&apos;", "'").Replace("&quot;", "\"");
        }

        /// <summary>
        /// Wraps the response output in a compressing stream when the client advertises support,
        /// preferring gzip over deflate; with no Accept-Encoding header the output stays
        /// uncompressed.
        /// </summary>
        private void EnableCompression()
        {
            HttpRequest request = HttpContext.Current.Request;
            HttpResponse response = HttpContext.Current.Response;

            if (request.Headers["Accept-encoding"] != null)
            {
                // A plain substring test, so any header value containing "gzip" selects it.
                if (request.Headers["Accept-encoding"].Contains("gzip"))
                {
                    // The true argument leaves the underlying filter stream open when the
                    // compressing stream is closed.
                    response.Filter = new GZipStream(response.Filter, CompressionMode.Compress, true);
                    response.AppendHeader("Content-encoding", "gzip");
                }
                else if (request.Headers["Accept-encoding"].Contains("deflate"))
                {
                    response.Filter = new DeflateStream(response.Filter, CompressionMode.Compress, true);
                    response.AppendHeader("Content-encoding", "deflate");
                }
            }
        }

        /// <summary>
        /// Writes to the event log under SourceApp; if that throws, it appends the message and the
        /// failure reason to a fixed text file, and ignores any error from that fallback too.
        /// </summary>
        internal static void LogEntry(string message, EventLogEntryType type)
        {
            try
            {
                EventLog.WriteEntry(TelvilioXmlaWebService.SourceApp, message, type);
            }
            catch (Exception ex)
            {
                try
                {
                    System.IO.StreamWriter sw = System.IO.File.AppendText("c:\\TelvilioXmla.txt");
                    sw.Write(message + "\n" + ex.Message);
                    sw.Close();
                }
                catch
                {
                }
            }
            
        }
    }
}
