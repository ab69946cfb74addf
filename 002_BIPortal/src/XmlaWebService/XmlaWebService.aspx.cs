/*
 * Acts as an XMLA endpoint page. Each request's SOAP body is read as text, checked against
 * configured maintenance windows and the caller's login state, and rewritten to carry the caller's
 * identity as CustomData, Roles or EffectiveUserName, plus optional MDX filters. It is then
 * forwarded to Analysis Services through the AMO Server, XmlaClient, ADOMD or OLE DB, and the
 * server's reply is written back. Settings are read from appSettings once per process into static
 * fields under a lock, and every later request reads those statics. Empty bodies from
 * authenticated form users return an encrypted forms ticket that later bodies carry in CustomData,
 * where it is decrypted and swapped for the user name. "create global cube" statements build a
 * cube file that is returned base64-encoded and then deleted, and every failure is returned as a
 * SOAP fault with HTTP status 200.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using System.Data.SqlClient;

using System.Web.Security;

using System.Runtime.InteropServices;

namespace XmlaWebService
{
    /// <summary>
    /// All request handling runs in Page_Load. Configuration and caches live in static fields
    /// shared by every request in the application domain, while _customData is the only per-request
    /// instance state.
    /// </summary>
    public class XmlaWebService : System.Web.UI.Page
    {
        #region Fields

        /// <summary>
        /// Event log source name used by LogEntry when writing the configuration summary and any
        /// other entries.
        /// </summary>
        internal static string SourceApp = "TELVILIO Xmla";

        /// <summary>
        /// SOAP fault envelope filled through string.Format, so {0} is the only placeholder and the
        /// message lands inside faultstring. Exception texts are passed through EncodeXml before
        /// insertion, but the fixed messages in this file are inserted as written.
        /// </summary>
        private static string sFaultTemplate = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault xmlns=\"http://schemas.xmlsoap.org/soap/envelope/\"><faultcode>XMLAnalysisError.0xc10a0023</faultcode><faultstring>{0}</faultstring><detail><Error ErrorCode=\"3238658083\" Description=\"\" Source=\"Microsoft SQL Server 2008 Analysis Services\" HelpFile=\"\" /></detail></soap:Fault></soap:Body></soap:Envelope>";
        /// <summary>
        /// SOAP success envelope whose {0} receives the base64 text of an exported cube file. It is
        /// used only on the local cube export path.
        /// </summary>
        private static string sSuccessTemplate =
            "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Result xmlns=\"http://schemas.xmlsoap.org/soap/envelope/\">{0}</soap:Result></soap:Body></soap:Envelope>";

        private static string Users = "";
        /// <summary>
        /// Holds -1 until the first request loads configuration, then the configured value or 60.
        /// It sets the lifetime in minutes of the forms ticket issued on the empty-body handshake.
        /// </summary>
        private static int ExcelSessionTimeoutInMinutes = -1;

        /// <summary>
        /// Static, so it stays false for the rest of the application domain once the first full
        /// configuration pass finishes. It is read and written only inside InitLock.
        /// </summary>
        private static bool IsNotInited = true;
        private static bool UseRoles = false;
        private static bool UseEffectiveUserName = false;
        /// <summary>
        /// Chooses what goes into CustomData: when true the membership user name, otherwise the
        /// email, falling back to the user name when the email is empty.
        /// </summary>
        private static bool UseUserNameInCustomData = true; // The user's name is stored in Membership
        /// <summary>
        /// Despite the name, after loading this holds bytes (MB × 1024 × 1024) and is compared with
        /// the character length of the XMLA result. Any value of 0 or below disables the size
        /// limit.
        /// </summary>
        private static double MaxXmlaResponseSizeInMB = -1;
        /// <summary>
        /// When set, this always ends with a backslash so a file name can be appended directly.
        /// Empty means cube files are created under the system temp folder instead.
        /// </summary>
        private static string LocalCubeFolder = "";
        private static bool UseOledDB = false;
        private static bool UseXmla = false;
        private static int OlapVersion = 10;
        private static bool UseFormAuth = true;
        private static bool UseAnonymous = false;
        private static bool UseManualFiltering = false;
        private static bool UseManualFilterCaching = true;
        /// <summary>
        /// Cube names from the pipe-separated setting, stored with their configured case and
        /// without duplicates. They are matched against the lower-cased request body, so matching
        /// ignores case.
        /// </summary>
        private static List<string> CubeNames = new List<string>();
        /// <summary>
        /// Maps a dimension label used in the error message to the XML-encoded, lower-cased text
        /// that must occur in the lower-cased request body. Entries are added only when the label
        /// is not already present.
        /// </summary>
        private static Dictionary<string, string> RequiredDimensions = new Dictionary<string, string>();
        /// <summary>
        /// Composite format string run against SQL storage, where {0} receives the user identity
        /// and {1} the catalog name, each with single quotes doubled. A null value disables manual
        /// filtering.
        /// </summary>
        private static string FilterSqlStatement = null;
        /// <summary>
        /// Maps a zero-padded "HH:mm" start time to its "HH:mm" end time. Padding lets plain string
        /// comparison order the times.
        /// </summary>
        private static Dictionary<string, string> MaintenanceWindow = new Dictionary<string, string>();
        /// <summary>
        /// Cache of filter text keyed by "identity|catalog" in lower case, where "*" records an
        /// unrestricted user. Writes take a lock on the dictionary itself, and entries are only
        /// ever added in this file.
        /// </summary>
        private static Dictionary<string, string> ManualUsersFilters = new Dictionary<string, string>();
        /// <summary>
        /// Serialises the one-time configuration load so two first requests cannot fill the static
        /// collections at the same time.
        /// </summary>
        private static readonly object InitLock = new object();

        #endregion

        /// <summary>
        /// Win32 call that ends impersonation on the current thread. It is used after the
        /// impersonated Windows name has been captured, so later server connections run under the
        /// process identity.
        /// </summary>
        [DllImport("advapi32.DLL", EntryPoint = "RevertToSelf")]
        public static extern bool RevertToSelf();

        /// <summary>
        /// Identity text for the current request. Depending on the stage it holds a Windows account
        /// name, a query-string user, an encrypted forms ticket taken from the body, or the
        /// resolved user name or email that is finally sent as CustomData.
        /// </summary>
        private string _customData;

        /// <summary>
        /// Runs once per request in a fixed order: load configuration, set response headers,
        /// maintenance check, empty-body handshake, identity resolution, ticket decoding, Discover
        /// pass-through, then identity injection, filtering and dispatch. Each stage returns early
        /// with a SOAP fault or result, and later stages rely on s1, s2 and _customData as earlier
        /// stages left them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any exception not caught by an inner handler ends in the catch at the bottom, which
            // returns its message as a fault.
            try
            {
                string sTemp = "";
                // Every request takes this lock briefly. The IsNotInited check inside it makes
                // sure the settings are parsed by exactly one thread.
                lock (InitLock)
                {
                if (IsNotInited)
                {

                    // Missing, empty or "-1" values leave the limit at -1.
                    sTemp = System.Configuration.ConfigurationManager.AppSettings["MaxXmlaResponseSizeInMB"];
                    if (!string.IsNullOrEmpty(sTemp) && sTemp != "-1")
                    {
                        double d;
                        if (double.TryParse(sTemp, out d))
                        {
                            // For example, a setting of "2" gives 2 × 1024 × 1024 = 2097152. A
                            // non-numeric value leaves the field at -1.
                            MaxXmlaResponseSizeInMB = d * 1024 * 1024;
                        }
                        // A negative configured size such as "-5" is clamped back to -1, which
                        // means no limit.
                        if (MaxXmlaResponseSizeInMB < 0)
                        {
                            MaxXmlaResponseSizeInMB = -1;
                        }
                    }

                    // For each boolean setting, a missing or unparsable value keeps the field's
                    // declared default instead of failing.
                    sTemp = System.Configuration.ConfigurationManager.AppSettings["UseSsasRoles"];
                    bool b;
                    if (!string.IsNullOrEmpty(sTemp) && bool.TryParse(sTemp, out b))
                    {
                        UseRoles = b;
                    }

                    sTemp = System.Configuration.ConfigurationManager.AppSettings["UseEffectiveUserName"];
                    if (!string.IsNullOrEmpty(sTemp) && bool.TryParse(sTemp, out b))
                    {
                        UseEffectiveUserName = b;
                    }

                    sTemp = System.Configuration.ConfigurationManager.AppSettings["LocalCubeFolder"];
                    // Directory.Exists is checked on the untrimmed value, and the stored path is
                    // trimmed and given a trailing separator. For example, "D:\Cubes" becomes
                    // "D:\Cubes\".
                    if (!string.IsNullOrEmpty(sTemp) && Directory.Exists(sTemp))
                    {
                        LocalCubeFolder = sTemp.Trim() + (sTemp.Trim().EndsWith("\\") ? "" : "\\");
                    }

                    sTemp = System.Configuration.ConfigurationManager.AppSettings["ExcelSessionTimeoutInMinutes"];
                    int i;
                    // Negative or zero integers are accepted as written. Only a missing or
                    // non-integer value falls back to 60.
                    if (!string.IsNullOrEmpty(sTemp) && int.TryParse(sTemp, out i))
                    {
                        ExcelSessionTimeoutInMinutes = i;
                    }
                    else
                    {
                        // Default to 60 mins
                        ExcelSessionTimeoutInMinutes = 60;
                    }

                    sTemp = System.Configuration.ConfigurationManager.AppSettings["OlapVersion"];
                    // OlapVersion falls back to 10 when the setting is absent or not an integer.
                    if (!string.IsNullOrEmpty(sTemp) && int.TryParse(sTemp, out i))
                    {
                        OlapVersion = i;
                    }
                    else
                    {
                        // Default to Version 10
                        OlapVersion = 10;
                    }

                    sTemp = System.Configuration.ConfigurationManager.AppSettings["UseUserNameInCustomData"];
                    if (!string.IsNullOrEmpty(sTemp) && bool.TryParse(sTemp, out b))
                    {
                        UseUserNameInCustomData = b;
                    }

                    sTemp = System.Configuration.ConfigurationManager.AppSettings["UseOledDB"];
                    if (!string.IsNullOrEmpty(sTemp) && bool.TryParse(sTemp, out b))
                    {
                        UseOledDB = b;
                    }

                    sTemp = System.Configuration.ConfigurationManager.AppSettings["UseXmla"];
                    if (!string.IsNullOrEmpty(sTemp) && bool.TryParse(sTemp, out b))
                    {
                        UseXmla = b;
                    }

                    sTemp = System.Configuration.ConfigurationManager.AppSettings["UseFormAuth"];
                    if (!string.IsNullOrEmpty(sTemp) && bool.TryParse(sTemp, out b))
                    {
                        UseFormAuth = b;
                    }

                    sTemp = System.Configuration.ConfigurationManager.AppSettings["UseAnonymous"];
                    if (!string.IsNullOrEmpty(sTemp) && bool.TryParse(sTemp, out b))
                    {
                        UseAnonymous = b;
                    }

                    sTemp = System.Configuration.ConfigurationManager.AppSettings["UseManualFiltering"];
                    if (!string.IsNullOrEmpty(sTemp) && bool.TryParse(sTemp, out b))
                    {
                        UseManualFiltering = b;
                    }

                    sTemp = System.Configuration.ConfigurationManager.AppSettings["CubeNames"];
                    // The raw text is kept for the configuration log entry, since CubeNames itself
                    // is a list.
                    string sCubeNames = sTemp;
                    if (!string.IsNullOrEmpty(sTemp))
                    {
                        // Segments are added as written, including empty ones produced by adjacent
                        // separators. Names already in the list are skipped.
                        string[] sTemps = sTemp.Split('|');
                        for (int j = 0; j < sTemps.Length; j++)
                        {
                            if (!CubeNames.Contains(sTemps[j]))
                            {
                                CubeNames.Add(sTemps[j]);
                            }
                        }
                    }

                    // Format is "label=text|label=text". Only the first two parts of each '='
                    // split are used, so extra '=' characters in a pair discard the rest.
                    sTemp = System.Configuration.ConfigurationManager.AppSettings["RequiredDimensions"];
                    if (!string.IsNullOrEmpty(sTemp))
                    {
                        foreach (string sT in sTemp.Split('|'))
                        {
                            string[] sTemps = sT.Split('=');
                            if (sTemps.Length >= 2)
                            {
                                if (!string.IsNullOrEmpty(sTemps[0]) && !string.IsNullOrEmpty(sTemps[1]))
                                {
                                    if (!RequiredDimensions.ContainsKey(sTemps[0]))
                                    {
                                        // The value is XML-encoded and lower-cased because it is
                                        // later searched for in the lower-cased raw SOAP text,
                                        // where special characters appear as entities. For
                                        // example, "Period=[Date].[Year]" stores "[date].[year]"
                                        // under the label "Period".
                                        RequiredDimensions.Add(sTemps[0], EncodeXml(sTemps[1]).ToLower());
                                    }
                                }
                            }
                        }
                    }

                    sTemp = System.Configuration.ConfigurationManager.AppSettings["UseManualFilterCaching"];
                    if (!string.IsNullOrEmpty(sTemp) && bool.TryParse(sTemp, out b))
                    {
                        UseManualFilterCaching = b;
                    }

                    // Stored as read, possibly null. Manual filtering later requires it to be
                    // non-empty.
                    FilterSqlStatement = System.Configuration.ConfigurationManager.AppSettings["FilterSqlStatement"];

                    // Format is "start=end|start=end" with hours and minutes separated by ':'.
                    // Pairs missing a colon on either side or having an empty side are skipped.
                    sTemp = System.Configuration.ConfigurationManager.AppSettings["MaintenanceWindow"];
                    if (!string.IsNullOrEmpty(sTemp))
                    {
                        foreach (string st in sTemp.Split('|'))
                        {
                            string[] sTemps = st.Split('=');
                            if (sTemps.Length >= 2
                                && sTemps[0].Length >= 1 && sTemps[1].Length >= 1
                                && sTemps[0].Contains(":") && sTemps[1].Contains(":")
                                )
                            {
                                // Values shorter than five characters are padded to two digits per
                                // part, so "2:5" becomes "02:05". That keeps the later
                                // ordinal-style string comparisons correct.
                                if (sTemps[0].Length < 5)
                                {
                                    string[] ss = sTemps[0].Split(':');
                                    // A left side like ":" alone splits into two empty parts and
                                    // becomes "00:00". Only text without a second part is skipped
                                    // here.
                                    if (ss.Length < 2)
                                    {
                                        continue;
                                    }
                                    
                                    if (ss[0].Length < 2) ss[0] = "0" + ss[0];
                                    if (ss[1].Length < 2) ss[1] = "0" + ss[1];
                                    sTemps[0] = ss[0] + ":" + ss[1];
                                }
                                if (sTemps[1].Length < 5)
                                {
                                    string[] ss = sTemps[1].Split(':');
                                    if (ss.Length < 2)
                                    {
                                        continue;
                                    }
                                    if (ss[0].Length < 2) ss[0] = "0" + ss[0];
                                    if (ss[1].Length < 2) ss[1] = "0" + ss[1];
                                    sTemps[1] = ss[0] + ":" + ss[1];
                                }
                                // When the same start time appears twice, the first pair wins.
                                if (!MaintenanceWindow.ContainsKey(sTemps[0]))
                                {
                                    MaintenanceWindow.Add(sTemps[0], sTemps[1]);
                                }
                            }
                        }
                    }

                    // Logs the effective settings once to the event log, falling back to a text
                    // file when the event log write fails.
                    LogEntry(string.Format("Configuration: UseSsasRoles={0}, UseEffectiveUserName={1}, UseUserNameInCustomData={2}, ExcelSessionTimeoutInMinutes = {3}, MaxXmlaResponseSizeInMB={4}, LocalCubeFolder={5}, UseXmla={6}, UseFormAuth={7}, UseAnonymous={8}, UseManualFiltering = {9}, CubeNames = {10}, FilterSqlStatement = {11}, UseManualFilterCaching = {12}",
                        UseRoles, UseEffectiveUserName, UseUserNameInCustomData, ExcelSessionTimeoutInMinutes, MaxXmlaResponseSizeInMB, LocalCubeFolder, UseXmla, UseFormAuth,
                        UseAnonymous, UseManualFiltering, sCubeNames, FilterSqlStatement, UseManualFilterCaching),
                        System.Diagnostics.EventLogEntryType.Information);

                    // Set only after every setting is parsed. If an exception escapes earlier, the
                    // next request retries the whole load, and the Contains/ContainsKey guards
                    // stop the collections gaining duplicates.
                    IsNotInited = false;
                }
                }

                // Marks multidimensional client libraries by their User-Agent. These clients take
                // the ticket-decoding path when they are not authenticated.
                bool IsOlapClient = (Request.UserAgent.ToUpper().StartsWith("MSOLAP") || Request.UserAgent.ToLower() == "light dcube");
                Response.ContentType = "text/xml";
                // The UTF-8 preamble is written before anything else, so every reply body starts
                // with it unless the buffer is cleared later.
                Response.BinaryWrite(System.Text.Encoding.UTF8.GetPreamble());
                // Compression is set up only for requests that have a body. The empty-body
                // handshake reply is sent uncompressed.
                if (Request.InputStream.Length > 0)
                {
                    EnableCompression();
                }


                HttpResponse currentResponse = HttpContext.Current.Response;
                // An expiry date in the past, together with no-cache and no server caching, stops
                // proxies and the output cache from reusing a per-user XMLA reply.
                currentResponse.ExpiresAbsolute = DateTime.Now.AddDays(-1d);
                HttpContext.Current.Response.Cache.SetCacheability(HttpCacheability.NoCache);
                HttpContext.Current.Response.Cache.SetNoServerCaching();
                Response.StatusCode = 200;

                // sRoles holds a comma-separated role list, sTemp2 a connection-string fragment
                // for roles or effective user name, and sCustomData the membership-derived
                // identity.
                string sRoles = "", sTemp2 = "", sCustomData = "";
                sTemp = "";
                // A request is rejected when the start time is at or before the current "HH:mm"
                // and the current time is at or before the end. For example, with "01:00=02:30" a
                // request at "01:45" gets the maintenance fault. A window such as "23:00=01:00"
                // never matches, because no time is both at or after "23:00" and at or before
                // "01:00".
                if (MaintenanceWindow.Count > 0)
                {
                    string sTime = DateTime.Now.ToString("HH:mm");
                    foreach (string s in MaintenanceWindow.Keys)
                    {
                        if (string.Compare(s, sTime) == -1 || string.Compare(s, sTime) == 0)
                        {
                            if (string.Compare(sTime, MaintenanceWindow[s]) == -1 || string.Compare(sTime, MaintenanceWindow[s]) == 0)
                            {
                                Response.Write(string.Format(sFaultTemplate, "The server is unavailable for maintenance. Please try after " + MaintenanceWindow[s]));
                                return;
                            }
                        }
                    }
                }

                // Without anonymous access, an unauthenticated request with no body has nothing to
                // forward and no ticket to decode, so it is told to log in.
                if (!UseAnonymous && !Request.IsAuthenticated && Request.InputStream.Length == 0)
                {
                    Response.Write(string.Format(sFaultTemplate, "Please, login first."));
                    return;
                }

                if (UseAnonymous || Request.IsAuthenticated)
                {
                    // Empty-body requests from an allowed caller are a handshake. They either
                    // return a ticket or record an identity, and they always return before any
                    // XMLA is sent.
                    if (Request.InputStream.Length == 0)
                    {
                        if (!UseEffectiveUserName)
                        {
                            if (UseFormAuth)
                            {
                                MembershipUser objCurrentUser = Membership.GetUser();
                                if (objCurrentUser != null)
                                {
                                    // Unapproved membership accounts are treated like users who
                                    // have not logged in.
                                    if (!objCurrentUser.IsApproved)
                                    {
                                        Response.Write(string.Format(sFaultTemplate, "Please, login first."));
                                        return;
                                    }
                                    if (string.IsNullOrEmpty(objCurrentUser.UserName))
                                    {
                                        Response.Write(string.Format(sFaultTemplate, "Invalid CustomData.  Please, restart the session"));
                                        return;
                                    }
                                    if (UseRoles)
                                    {
                                        // Roles are embedded in the ticket's UserData so a later
                                        // decode can fall back to them when the role provider
                                        // returns none.
                                        sRoles = string.Join(",", Roles.GetRolesForUser());
                                    }

                                    if (Request.IsAuthenticated)
                                    {
                                        // Issues a version-1 persistent ticket for the user, valid
                                        // for ExcelSessionTimeoutInMinutes from now, and writes
                                        // its encrypted text as the whole reply after the
                                        // preamble. The client is expected to send this text back
                                        // inside CustomData.
                                        FormsAuthenticationTicket oForms = new FormsAuthenticationTicket(1, objCurrentUser.UserName, DateTime.Now, DateTime.Now.AddMinutes(ExcelSessionTimeoutInMinutes), true, sRoles);
                                        Response.Write(FormsAuthentication.Encrypt(oForms));
                                    }

                                    return;
                                }
                                else
                                {
                                    // With no membership user, the process's Windows identity is
                                    // recorded and the reply contains only the preamble.
                                    _customData = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                                    return;
                                }
                            }
                            else
                            {
                                _customData = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                                return;
                            }
                        }
                        else if (UseAnonymous)
                        {
                            _customData = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                            return;
                        }
                        else
                        {
                            Response.Write(string.Format(sFaultTemplate, "The Xmla Request is empty."));
                            return;
                        }

                    }
                }
                // From here the body is non-empty. This block decides the identity for allowed
                // callers, and the else branch sets a provisional identity for everyone else.
                if (UseAnonymous || Request.IsAuthenticated)
                {
                    if (!UseEffectiveUserName)
                    {
                        if (UseFormAuth)
                        {
                            // Get Current User info
                            MembershipUser objCurrentUser = Membership.GetUser();
                            if (objCurrentUser != null)
                            {
                                if (!objCurrentUser.IsApproved)
                                {
                                    Response.Write(string.Format(sFaultTemplate, "Please, login first."));
                                    return;
                                }
                                if (string.IsNullOrEmpty(objCurrentUser.UserName))
                                {
                                    Response.Write(string.Format(sFaultTemplate, "Invalid CustomData.  Please, restart the session"));
                                    return;
                                }
                                if (UseRoles)
                                {
                                    sRoles = string.Join(",", Roles.GetRolesForUser());
                                    // When SSAS roles are required, a user with no roles is
                                    // refused before any XMLA is sent.
                                    if (string.IsNullOrEmpty(sRoles))
                                    {
                                        Response.Write(string.Format(sFaultTemplate, "Invalid Roles.  Please, contact the administrator to add you to the appropriate roles."));
                                        return;
                                    }
                                }

                                // sCustomData keeps this value separately because _customData may
                                // later be cleared or replaced. It then serves as the fallback at
                                // the CustomData rewrite step.
                                sCustomData = _customData = UseUserNameInCustomData ? objCurrentUser.UserName : (!string.IsNullOrEmpty(objCurrentUser.Email) ? objCurrentUser.Email : objCurrentUser.UserName);
                            }
                            else
                            {
                                Response.Write(string.Format(sFaultTemplate, "Invalid User.  Please, contact the administrator to add you as a user."));
                                return;
                            }
                        }
                        else
                        {
                            _customData = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                        }
                    }
                    else
                    {   // Use Effective User Name
                        // The "et" query value up to the first '/' becomes the identity. For
                        // example, "user1/x" yields "user1".
                        if (Request.QueryString.Count > 0 && Request.QueryString["et"] != null)
                        {
                            _customData = Request.QueryString["et"].Split('/')[0]; // Just in case there is domain added
                        }
                        else
                        {
                            _customData = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                        }
                    }

                }
                else
                {
                    // For unauthenticated callers this value is provisional. It may be replaced by
                    // a decoded ticket below or by the CustomData text found in the body.
                    if (Request.QueryString.Count > 0 && Request.QueryString["et"] != null)
                    {
                        _customData = Request.QueryString["et"].Split('/')[0]; // Just in case there is domain added
                    }
                    else
                    {
                        _customData = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                    }
                }

                // b1 stays true until a ticket has been decoded. It stops the second decode block
                // from decoding again and lets the later steps know whether the identity is still
                // raw.
                bool b1 = true;
                string sUserData = "";
                string sResult = "";
                byte[] body = new byte[Request.InputStream.Length];
                Request.InputStream.Read(body, 0, body.Length);
                string s2 = System.Text.Encoding.UTF8.GetString(body);
                // s1 is a lower-cased copy used only for case-insensitive searching, while
                // positions found in it are used to cut s2. After every edit to s2, s1 is
                // recomputed so the two stay aligned.
                string s1 = s2.ToLower();
                // These flags are computed once from the original body and are not refreshed after
                // later rewrites.
                bool isExcelAddin = s1.Contains("<sspropinitappname>dm companion</sspropinitappname>");
                bool isXmlaExecute = s1.Contains("<command");
                bool isXmlaStatementRefresh = s1.Contains("<statement xmlns=\"urn:schemas-microsoft-com:xml-analysis\"/>") || s1.Contains("refresh cube");
                // A fresh, unconnected AMO server object per request. Each branch that uses it
                // connects with its own connection string.
                Microsoft.AnalysisServices.Server svr = new Microsoft.AnalysisServices.Server();

                // For unauthenticated multidimensional clients, _customData here is the
                // provisional identity. It is decrypted as a forms ticket, and any exception,
                // including a null ticket, ends in the Invalid Ticket fault.
                if (!UseAnonymous && UseFormAuth && !Request.IsAuthenticated)
                {
                    if (IsOlapClient && !string.IsNullOrEmpty(_customData))
                    {
                        try
                        {
                            if (!Request.IsAuthenticated)
                            {
                                FormsAuthenticationTicket oTicket = FormsAuthentication.Decrypt(_customData);
                                // Sets the forms cookie from the raw ticket and issues a
                                // persistent auth cookie for the ticket's user, so later requests
                                // from this client arrive authenticated.
                                Response.SetCookie(new HttpCookie(FormsAuthentication.FormsCookieName, _customData));
                                Boolean persistCookie = true;
                                FormsAuthentication.SetAuthCookie(oTicket.Name, persistCookie);

                                MembershipUser oUser = Membership.GetUser(oTicket.Name);
                                if (UseRoles)
                                {
                                    sRoles = string.Join(",", Roles.GetRolesForUser(oTicket.Name));
                                    if (string.IsNullOrEmpty(sRoles))
                                    {
                                        // When the role provider returns nothing, the roles
                                        // captured in the ticket at handshake time are used
                                        // instead.
                                        sRoles = oTicket.UserData;
                                    }
                                }
                                sUserData = UseUserNameInCustomData ? oUser.UserName : (!string.IsNullOrEmpty(oUser.Email) ? oUser.Email : oUser.UserName);

                            }
                            else
                            {
                                if (string.IsNullOrEmpty(sUserData))
                                {
                                    Response.Write(string.Format(sFaultTemplate, "Unknown User. The request has been cancelled."));
                                    return;
                                }
                            }
                            // Every occurrence of the ticket text in the body is replaced by the
                            // resolved name. This swaps the encrypted CustomData for a readable
                            // identity before anything is forwarded.
                            s2 = s2.Replace(_customData, sUserData);
                            s1 = s2.ToLower();
                            _customData = sUserData;
                            b1 = false;

                        }
                        catch
                        {
                            Response.Write(string.Format(sFaultTemplate, "Invalid Ticket. Please, restart the session"));
                            return;
                        }
                    }
                }
                // An unauthenticated multidimensional client whose ticket was never decoded cannot
                // be identified, so it is refused here.
                if (b1 && !UseAnonymous && UseFormAuth && !Request.IsAuthenticated)
                {
                    if (IsOlapClient)
                    {
                        Response.Write(string.Format(sFaultTemplate, "Invalid Ticket. Please, restart the session"));
                        return;
                    }
                }

                // Refresh statements, and non-Execute requests from callers that are not anonymous
                // and either unauthenticated or multidimensional clients, are passed straight to
                // the server as Discover requests using only the base connection string.
                if (isXmlaStatementRefresh || (!s1.Contains("<execute") && !UseAnonymous && (!Request.IsAuthenticated || IsOlapClient)))
                {
                    if (isXmlaStatementRefresh || !isXmlaExecute)
                    {
                        // Process Xmla Discover and Xmla Workbook Export requests
                        if (!svr.Connected)
                        {
                            // The server object is new and so unconnected here. Disconnect before
                            // Connect leaves it in a known state.
                            svr.Disconnect();
                            svr.Connect(System.Configuration.ConfigurationManager.ConnectionStrings["SSASConnectionString"].ToString());
                        }
                        System.Xml.XmlReader r = svr.SendXmlaRequest(Microsoft.AnalysisServices.XmlaRequestType.Discover, new MemoryStream(body));
                        // The fault text is the default reply and is replaced only if the reader
                        // yields a node.
                        s2 = string.Format(sFaultTemplate, "Invalid Input. Please, restart the session.");
                        if (r.Read())
                        {
                            s2 = r.ReadOuterXml();
                        }
                        r.Close();
                        Response.BinaryWrite(System.Text.Encoding.UTF8.GetBytes(s2));
                        return;
                    }
                }

                // sTemp becomes a PropertyList element and sTemp2 the matching connection-string
                // fragment. For example, roles "R1,R2" give "<Roles>R1,R2</Roles>" and
                // ";Roles=R1,R2;".
                if (UseRoles)
                {
                    if (!string.IsNullOrEmpty(sRoles))
                    {
                        sTemp = "<Roles>" + EncodeXml(sRoles) + "</Roles>";
                        sTemp2 = ";Roles=" + sRoles + ";";
                    }
                }
                else if (UseEffectiveUserName)
                {
                    // The effective user name is the thread's Windows identity, so Windows
                    // authentication must be in effect. Impersonation is dropped only after the
                    // name is captured.
                    if (!System.Security.Principal.WindowsIdentity.GetCurrent().IsAuthenticated)
                    {
                        Response.Write(string.Format(sFaultTemplate, "Please, login as Windows User first."));
                        return;
                    }
                    string sUserName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                    sTemp = "<EffectiveUserName>" + EncodeXml(sUserName) + "</EffectiveUserName>";
                    sTemp2 = ";EffectiveUserName=" + sUserName + ";";
                    RevertToSelf();
                }
                else
                {
                    sTemp = "";
                }

                bool IsCreateCubeCmd = s1.Contains("create global cube");
                string sQueryFilter = "";
                string sCubeName = "";
                // Manual filtering applies only to Execute bodies, excluding refresh statements
                // and a specific addin and call marker. It also needs an identity, configured cube
                // names and a filter statement.
                if (!isExcelAddin && !isXmlaStatementRefresh && s1.Contains("<execute") && !s1.Contains("call taltevo") && UseManualFiltering && !string.IsNullOrEmpty(_customData) && CubeNames != null && CubeNames.Count > 0 && !string.IsNullOrEmpty(FilterSqlStatement))
                {
                    bool bIsCubeFound = false;
                    string sDB = "";
                    // The catalog name is cut from the lower-cased body, where 9 is the length of
                    // "<catalog>". For example, "<Catalog>Sales</Catalog>" yields "sales".
                    int i1 = s1.IndexOf("<catalog>");
                    if (i1 > -1)
                    {
                        int i2 = s1.IndexOf("</catalog>", i1);
                        if (i2 > -1)
                        {
                            sDB = s1.Substring(i1 + 9, i2 - i1 - 9);
                        }
                    }
                    if (string.IsNullOrEmpty(sDB))
                    {
                        Response.Write(string.Format(sFaultTemplate, "DB Name cannot be found for Manual Filtering."));
                        return;
                    }
                    // The first configured cube name found in the body is wrapped in a subselect
                    // that restricts it to the user's filter set. For example, cube "[Sales]" with
                    // filter "[Geo].[Country].&[FR]" becomes "(select {[Geo].[Country].&amp;[FR]}
                    // on 0 from [Sales])".
                    foreach (string str in CubeNames)
                    {
                        string s01 = str.ToLower();
                        int i0 = s1.IndexOf(s01);
                        if (i0 > -1)
                        {
                            // The cache key pairs identity and catalog, so the same user gets
                            // separate filters per catalog.
                            string sDataBase = _customData + "|" + sDB.ToLower();
                            bIsCubeFound = true;
                            if (UseManualFilterCaching && ManualUsersFilters.ContainsKey(sDataBase))
                            {
                                // A cached empty or "*" filter means unrestricted access. Breaking
                                // here leaves the query unchanged and sQueryFilter empty.
                                if (string.IsNullOrEmpty(ManualUsersFilters[sDataBase]) || ManualUsersFilters[sDataBase] == "*")
                                {
                                    break;
                                }
                                sQueryFilter = ManualUsersFilters[sDataBase];
                                sCubeName = str;
                                // For create global cube requests the body is not rewritten. The
                                // filter is kept in sQueryFilter and sCubeName and applied to the
                                // cube DDL later.
                                if (IsCreateCubeCmd)
                                {
                                    break;
                                }

                                // The filter is XML-encoded because it is spliced into raw SOAP
                                // text. The cube name is inserted with its configured case in
                                // place of the text found.
                                s2 = s2.Substring(0, i0) + "(select {" + EncodeXml(sQueryFilter) + "} on 0 from " + str + ")" + s2.Substring(i0 + s01.Length);
                                s1 = s2.ToLower();
                                break;
                            }
                            // On a cache miss the filter is looked up in SQL storage. The using
                            // block closes the connection even on the early return below.
                            using (SqlConnection SqlConn = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["SqlStorageConnectionString"].ToString()))
                            {
                                SqlConn.Open();
                                // Identity and catalog are placed in the configured format string
                                // with single quotes doubled, so a value like O'Neil becomes
                                // O''Neil inside a SQL literal.
                                SqlCommand SqlComm = new SqlCommand(string.Format(FilterSqlStatement, _customData.Replace("'", "''"), sDB.Replace("'", "''")), SqlConn);
                                // A null or non-string scalar counts as no permission and ends
                                // with the permissions fault.
                                string s3 = SqlComm.ExecuteScalar() as string;
                                if (!string.IsNullOrEmpty(s3))
                                {
                                    // A result of "*", after trimming, grants unrestricted access
                                    // and is cached as "*". Any other text is used as the filter
                                    // set.
                                    if (s3.Trim() != "*")
                                    {
                                        sQueryFilter = s3;
                                        sCubeName = str;
                                        string sT = "(select {" + EncodeXml(s3) + "} on 0 from " + str + ")";
                                        if (!IsCreateCubeCmd)
                                        {
                                            s2 = s2.Substring(0, i0) + sT + s2.Substring(i0 + s01.Length);
                                            s1 = s2.ToLower();
                                        }

                                        if (UseManualFilterCaching)
                                        {
                                            // Two requests can miss the cache at the same time, so
                                            // the insert repeats the key check under the lock.
                                            lock (ManualUsersFilters)
                                            {
                                                if (!ManualUsersFilters.ContainsKey(sDataBase))
                                                {
                                                    ManualUsersFilters.Add(sDataBase, s3);
                                                }
                                            }
                                        }
                                    }
                                    else if (UseManualFilterCaching)
                                    {
                                        lock (ManualUsersFilters)
                                        {
                                            if (!ManualUsersFilters.ContainsKey(sDataBase))
                                            {
                                                ManualUsersFilters.Add(sDataBase, "*");
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    Response.Write(string.Format(sFaultTemplate, "You don't have permissions to access the data. Please, contact your administrator. Note: Cube Names are case sensitive"));
                                    return;
                                }
                                SqlConn.Close();

                                break;
                            }
                        }
                    }
                    // Manual filtering requires one of the configured cube names to appear in the
                    // body. Otherwise the request is refused.
                    if (!bIsCubeFound)
                    {
                        Response.Write(string.Format(sFaultTemplate, "Cube Name cannot be found for Manual Filtering."));
                        return;
                    }
                }

                // Required dimensions are enforced on Execute bodies except refresh statements,
                // the addin and call marker, and queries defining the leaf, minimum or level-count
                // helper members.
                if (RequiredDimensions.Count > 0 && !isExcelAddin && !isXmlaStatementRefresh && s1.Contains("<execute") && !s1.Contains("call taltevo") && !s1.Contains("member [leaf]") && !s1.Contains("member [measures].[min]") && !s1.Contains("member [level count]"))
                {
                    foreach (string str in RequiredDimensions.Keys)
                    {
                        // Every configured value must occur somewhere in the lower-cased body, and
                        // the first missing one names its label in the fault.
                        if (s1.IndexOf(RequiredDimensions[str]) <= -1)
                        {
                            Response.Write(string.Format(sFaultTemplate, string.Format("The Required Filter for Dimension '{0}' is missing.", str)));
                            return;
                        }
                    }
                }

                string sSetupStatement = "", sCleanupStatement = "", sBeginTran = "", sDB2 = "";

                // When the body carries "--||--" markers and is not a create global cube request,
                // the base64 text between the first and last marker decodes to
                // "setup--||--cleanup". The text after the last marker, up to </Statement>,
                // becomes sBeginTran.
                int i11 = s1.IndexOf("--||--");
                if (i11 > -1 & s1.IndexOf("create global cube") == -1)
                {
                    int i22 = s1.LastIndexOf("--||--");
                    if (i22 > -1)
                    {
                        try
                        {
                            // Bad base64 or UTF-8 is ignored and leaves the setup and cleanup
                            // statements empty, while sBeginTran is still extracted below.
                            string sX = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(s2.Substring(i11 + 6, i22 - i11 - 6)));
                            string[] sXs = sX.Split(new string[] { "--||--" }, StringSplitOptions.None);
                            sSetupStatement = sXs[0];
                            sCleanupStatement = sXs.Length > 1 ? sXs[1] : "";
                        }
                        catch { }
                        // Moves past the six-character marker so sBeginTran starts right after it.
                        i22 += 6;
                        i11 = s1.ToLower().IndexOf("</statement>", i22);
                        if (i11 > -1)
                        {
                            sBeginTran = s2.Substring(i22, i11 - i22);
                        }
                    }
                }
                // sDB2 keeps the whole Catalog element including its tags, where 10 is the length
                // of "</catalog>". For example, it is "<Catalog>Sales</Catalog>", and it is passed
                // as the restriction text to XmlaClient.Execute.
                i11 = s1.ToLower().IndexOf("<catalog>", 0);
                int i33 = s1.ToLower().IndexOf("</catalog>", i11 < 0 ? 0 : i11);
                if (i11 > -1 && i33 > -1)
                {
                    sDB2 = s2.Substring(i11, (i33 - i11 + 10));
                }

                // The first Session or BeginSession element, with or without the "xa" prefix, is
                // removed up to its "/>". i44 then marks the spot where it was, and later
                // CustomData searches start there.
                i11 = s1.IndexOf("<xa:session");
                if (i11 == -1)
                {
                    i11 = s1.IndexOf("<session");
                }
                if (i11 == -1)
                {
                    i11 = s1.IndexOf("<xa:beginsession");
                }
                if (i11 == -1)
                {
                    i11 = s1.IndexOf("<beginsession");
                }
                int i44 = i11 == -1 ? -1 : s1.IndexOf("/>", i11 + 5);
                if (i11 > -1 && i44 > i11)
                {
                    s2 = s2.Substring(0, i11) + s2.Substring(i44 + 2);
                    s1 = s2.ToLower();
                    i44 = i11;
                }

                int iCustomData = s1.IndexOf("<customdata>", i44 > -1 ? i44 : 0);
                int iCustomDataEnd = iCustomData == -1 ? -1 : s1.IndexOf("</customdata>", iCustomData + 5);
                i11 = s1.IndexOf("</propertylist>");
                // With no complete CustomData element, one is inserted before </PropertyList>
                // holding the XML-encoded identity, followed by the roles or effective-user
                // element. Without a PropertyList nothing is inserted.
                if (iCustomData == -1 || iCustomDataEnd == -1)
                {
                    // Insert CustomData
                    if (i11 > -1)
                    {
                        s2 = s2.Substring(0, i11) + "<CustomData>" + EncodeXml(_customData) + "</CustomData>" + sTemp + s2.Substring(i11);
                        s1 = s2.ToLower();
                    }
                }
                else if (UseRoles && i11 > -1)
                {
                    s2 = s2.Substring(0, i11) + sTemp + s2.Substring(i11);
                    s1 = s2.ToLower();
                }
                else if (UseAnonymous || Request.IsAuthenticated)
                {
                    if (UseRoles)
                    {
                        // Bad Request
                        Response.Write(string.Format(sFaultTemplate, "Request format is invalid. Missing ProperityList element."));
                        return;
                    }
                }

                // Positions are recomputed because the insertions above shift the text.
                iCustomData = s1.IndexOf("<customdata>", i44 > -1 ? i44 : 0);
                iCustomDataEnd = iCustomData == -1 ? -1 : s1.IndexOf("</customdata>", iCustomData + 5);
                // Without filtering or roles and still without CustomData, only Discover requests
                // and empty refresh statements are forwarded, with the identity moved into the
                // connection string. Anything else ends with a fault.
                if (!UseManualFiltering && !UseRoles && (iCustomData == -1 || iCustomDataEnd == -1))
                {
                    if (s1.Contains("<discover") || s1.Contains("<statement xmlns=\"urn:schemas-microsoft-com:xml-analysis\"/>"))
                    {
                        if (!svr.Connected)
                        {
                            svr.Disconnect();
                            string sConnStr = System.Configuration.ConfigurationManager.ConnectionStrings["SSASConnectionString"].ToString() + sTemp2;
                            if (!string.IsNullOrEmpty(_customData))
                            {
                                // CustomData is appended as a quoted connection-string value, so
                                // semicolons or quotes in the identity cannot break the string.
                                sConnStr = sConnStr.TrimEnd(';') + ";CustomData=" + QuoteConnValue(_customData) + ";";
                            }
                            svr.Connect(sConnStr);
                        }
                        body = System.Text.Encoding.UTF8.GetBytes(s2);
                        if (!string.IsNullOrEmpty(sSetupStatement))
                        {
                            // The decoded setup statement runs on the same connection before the
                            // Discover, and the cleanup statement after it.
                            svr.Execute(sSetupStatement);
                        }
                        System.Xml.XmlReader r = svr.SendXmlaRequest(Microsoft.AnalysisServices.XmlaRequestType.Discover, new MemoryStream(body));
                        s2 = string.Format(sFaultTemplate, "Invalid Input. Please, restart the session.");
                        if (r.Read())
                        {
                            s2 = r.ReadOuterXml();
                        }
                        r.Close();
                        if (!string.IsNullOrEmpty(sCleanupStatement))
                        {
                            svr.Execute(sCleanupStatement);
                        }
                        Response.BinaryWrite(System.Text.Encoding.UTF8.GetBytes(s2));
                        return;

                    }

                    Response.Write(string.Format(sFaultTemplate, (UseAnonymous || Request.IsAuthenticated) ? "Missing required input" : "The session has timed out. Please, logout and login."));
                    return;
                }
                // For callers that are not authenticated and have not been decoded, the text
                // inside the body's CustomData element becomes the identity, where 12 is the
                // length of "<customdata>". This is usually the encrypted ticket from the
                // handshake.
                if (b1 && !UseAnonymous && !Request.IsAuthenticated)
                {
                    if (iCustomData > -1 && iCustomDataEnd > iCustomData + 12)
                    {
                        _customData = s2.Substring(iCustomData + 12, iCustomDataEnd - iCustomData - 12);
                    }
                }

                Response.Clear();
                // Proceeds for allowed callers, or for others whose body carried an identity.
                if (UseAnonymous || Request.IsAuthenticated || ((_customData != null && _customData.Length > 0) && Request.InputStream.Length > 0))
                {

                    if (!string.IsNullOrEmpty(_customData))
                    {
                        if (UseRoles || UseEffectiveUserName)
                        {
                            // Second ticket decode, for callers not handled by the
                            // multidimensional-client block. It runs only when roles or effective
                            // user names need the real user, and mirrors that block but also
                            // refreshes the element positions after the replacement.
                            if (b1 && !UseAnonymous && !Request.IsAuthenticated)
                            {
                                try
                                {

                                    FormsAuthenticationTicket oTicket = FormsAuthentication.Decrypt(_customData);
                                    Response.SetCookie(new HttpCookie(FormsAuthentication.FormsCookieName, _customData));
                                    Boolean persistCookie = true;
                                    FormsAuthentication.SetAuthCookie(oTicket.Name, persistCookie);

                                    MembershipUser oUser = Membership.GetUser(oTicket.Name);
                                    if (UseRoles)
                                    {
                                        sRoles = string.Join(",", Roles.GetRolesForUser(oTicket.Name));
                                        if (string.IsNullOrEmpty(sRoles))
                                        {
                                            sRoles = oTicket.UserData;
                                        }
                                    }
                                    sUserData = UseUserNameInCustomData ? oUser.UserName : (!string.IsNullOrEmpty(oUser.Email) ? oUser.Email : oUser.UserName);
                                    s2 = s2.Replace(_customData, sUserData);
                                    s1 = s2.ToLower();
                                    _customData = sUserData;

                                    iCustomData = s1.IndexOf("<customdata>", i44 > -1 ? i44 : 0);
                                    iCustomDataEnd = iCustomData == -1 ? -1 : s1.IndexOf("</customdata>", iCustomData + 5);
                                    i11 = s1.IndexOf("</propertylist>");

                                    b1 = false;
                                }
                                catch
                                {
                                    Response.Write(string.Format(sFaultTemplate, "Invalid Ticket. Please, restart the session"));
                                    return;
                                }
                            }
                        }
                    }
                    // For allowed callers whose body has a session id attribute, the CustomData
                    // element is removed, 13 being the length of "</customdata>", and the roles or
                    // effective-user element takes its place. The identity is cleared so it is not
                    // added to connection strings later.
                    if ((UseAnonymous || Request.IsAuthenticated) && s1.IndexOf(" sessionid") > -1 && iCustomDataEnd > iCustomData + 12)
                    {
                        s2 = s2.Substring(0, iCustomData) + sTemp + s2.Substring(iCustomDataEnd + 13);
                        s1 = s2.ToLower();
                        _customData = "";
                    }
                    else
                    {
                        // An empty identity falls back to the membership value, then to the
                        // ticket-derived user.
                        if (string.IsNullOrEmpty(_customData))
                        {
                            _customData = string.IsNullOrEmpty(sCustomData) ? sUserData : sCustomData;
                        }

                        if (i11 > -1 && (UseAnonymous || Request.IsAuthenticated))
                        {
                            // When the removed session spot lies after </PropertyList>, the text
                            // is rebuilt up to the CustomData opening tag with the identity as its
                            // content. The roles element is appended only if it is not already in
                            // the body.
                            if (i44 > i11 && iCustomData > i44 + 2 && iCustomDataEnd >= iCustomData + 12)
                            {
                                s2 = s2.Substring(0, i11) + s2.Substring(i44 + 2, iCustomData + 12 - i44 - 2) + _customData + s2.Substring(iCustomDataEnd, 13) + ((s2.IndexOf(sTemp) == -1) ? sTemp : "") + s2.Substring(iCustomDataEnd + 13);
                            }
                        }
                        else if (iCustomData > -1 && iCustomDataEnd > -1)
                        {
                            // Otherwise only the content of the existing CustomData element is
                            // replaced, and the roles element is appended if absent.
                            s2 = s2.Substring(0, iCustomData + 12) + _customData + s2.Substring(iCustomDataEnd, 13) + ((s2.IndexOf(sTemp) == -1) ? sTemp : "") + s2.Substring(iCustomDataEnd + 13);
                        }
                        s1 = s2.ToLower();
                    }

                    // With roles on, every request other than an empty refresh statement must
                    // contain the roles element by now.
                    if (s1.IndexOf("<statement xmlns=\"urn:schemas-microsoft-com:xml-analysis\"/>") == -1 && UseRoles && s2.IndexOf(sTemp) == -1)
                    {
                        // Roles are mandatory
                        Response.Write(string.Format(sFaultTemplate, "Roles are not specified. Invalid request."));
                        return;

                    }
                    // Local cube requests carry their CustomData escaped inside the payload, so
                    // the escaped tags are searched. 16 skips past "createlocalcube" and 18 is the
                    // length of "&lt;customdata&gt;".
                    if (s1.IndexOf("createlocalcube") > -1)
                    {
                        s1 = s2.ToLower();
                        i11 = s1.IndexOf("createlocalcube");
                        i11 = s1.IndexOf("&lt;customdata&gt;", i11 + 16);
                        if (i11 > -1)
                        {
                            int i22 = s1.IndexOf("&lt;/customdata&gt;");
                            if (i22 > i11)
                            {
                                s2 = s2.Substring(0, i11 + 18) + _customData + (s2.IndexOf(sTemp) == -1 ? sTemp : "") + s2.Substring(i22);
                                s1 = s2.ToLower();
                            }
                        }
                    }
                    else if (s1.IndexOf("create global cube") > -1)
                    {
                        #region Create Local Cube
                        // The resolver is set to null so loading the body never fetches external
                        // entities or DTDs.
                        System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                        xml.XmlResolver = null;
                        xml.LoadXml(s2);
                        System.Xml.XmlNamespaceManager xmlns = new System.Xml.XmlNamespaceManager(xml.NameTable);
                        xmlns.AddNamespace("ns", "urn:schemas-microsoft-com:xml-analysis");

                        System.Xml.XmlNode node = xml.SelectSingleNode("//ns:Statement", xmlns);
                        if (node != null && !string.IsNullOrEmpty(node.InnerText))
                        {
                            //Use File Storage
                            string sFileName = "";
                            // Cube file names use the session id, a GUID, or a temp file name
                            // renamed to ".cub". GetTempFileName creates an empty file, which is
                            // deleted before the extension is changed.
                            if (!string.IsNullOrEmpty(LocalCubeFolder) && Directory.Exists(LocalCubeFolder))
                            {
                                if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Session != null && !string.IsNullOrEmpty(System.Web.HttpContext.Current.Session.SessionID))
                                {
                                    sFileName = LocalCubeFolder + System.Web.HttpContext.Current.Session.SessionID + ".cub";
                                }
                                else
                                {
                                    sFileName = LocalCubeFolder + Guid.NewGuid().ToString().Replace("-", "") + ".cub";
                                }
                            }
                            else
                            {
                                sFileName = Path.GetTempFileName();
                                if (File.Exists(sFileName))
                                {
                                    File.Delete(sFileName);
                                }

                                sFileName = sFileName.Substring(0, sFileName.LastIndexOf('.')) + ".cub";
                            }
                            // Any existing file at the chosen path is removed so the cube is built
                            // fresh. A reused session id would otherwise point at an old export.
                            if (File.Exists(sFileName))
                            {
                                File.Delete(sFileName);
                            }


                            string sQuery = node.InnerText;


                            // The statement is split around the STORAGE clause and the following
                            // FROM, where 8 is the length of "STORAGE ". Both must be present,
                            // with FROM after STORAGE.
                            int i1 = sQuery.IndexOf("STORAGE ", StringComparison.InvariantCultureIgnoreCase);
                            int i2 = sQuery.IndexOf("FROM ", i1 + 8, StringComparison.InvariantCultureIgnoreCase);


                            if (i1 > -1 && i2 > i1)
                            {
                                string sDataEncryptionPassword = "",sOrgDB="";
                                string sQueryPart1 = sQuery.Substring(0, i1);
                                string sPart2 = sQuery.Substring(i1, i2 - i1);
                                // The quoted STORAGE value is read as
                                // "password--||--catalog--||--base64 pre-queries", and only the
                                // password part is required. For example, 'pw--||--Sales' sets the
                                // encryption password "pw" and the initial catalog "Sales".
                                string[] s222s = sPart2.Split('\'');
                                string[] sPreQueries = null;
                                if (s222s.Length > 1)
                                {
                                    string[] sPreQueryTemps = s222s[1].Split(new string[] { "--||--" }, StringSplitOptions.None);
                                    sDataEncryptionPassword = sPreQueryTemps[0].Trim();
                                    if (sPreQueryTemps.Length > 1)
                                    {
                                        sOrgDB = sPreQueryTemps[1].Trim();
                                    }
                                    if (sPreQueryTemps.Length > 2 && !string.IsNullOrEmpty(sPreQueryTemps[2]))
                                    {
                                        // Pre-queries decode from base64 into statements separated
                                        // by "--||--", with empty entries dropped.
                                        sPreQueryTemps = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(sPreQueryTemps[2])).Split(new string[] { "--||--" }, StringSplitOptions.RemoveEmptyEntries);
                                        sPreQueries = sPreQueryTemps;
                                    }
                                }
                                else
                                {
                                    Response.Write(string.Format(sFaultTemplate, "Statement Parts are not found"));
                                    return;

                                }
                                // The client's storage value is replaced by the server-side file
                                // name chosen above.
                                string sProp = "STORAGE '" + sFileName + "'";
                                string sQueryPart2 = sQuery.Substring(i2);

                                #region Manual Filter START
                                // Turns the user's filter set into MEMBER restrictions in the cube
                                // DDL. Groups are split on '*', braces removed, and members split
                                // on ','. Each member with at least three dot parts is keyed by
                                // its first two parts. For example, "[Geo].[Country].&[FR]" gives
                                // key "[Geo].[Country]" and suffix ".&[FR]".
                                if (UseManualFiltering && !string.IsNullOrEmpty(sQueryFilter) && sQueryFilter != "*" && !string.IsNullOrEmpty(sCubeName))
                                {
                                    Dictionary<string, List<string>> dFilters = new Dictionary<string, List<string>>();

                                    string[] Xs = sQueryFilter.Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries);
                                    for (int j = 0; j < Xs.Length; j++)
                                    {
                                        if (!string.IsNullOrEmpty(Xs[j]) && !string.IsNullOrEmpty(Xs[j].Replace("{", "").Replace("}", "")))
                                        {
                                            string[] Ys = Xs[j].Replace("{", "").Replace("}", "").Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                                            for (int k = 0; k < Ys.Length; k++)
                                            {
                                                if (!string.IsNullOrEmpty(Ys[k]))
                                                {
                                                    string[] Zs = Ys[k].Split('.');
                                                    if (Zs.Length >= 3)
                                                    {
                                                        string s2222 = Zs[0] + "." + Zs[1];
                                                        string s3222 = Ys[k].Replace(s2222, "");
                                                        if (!string.IsNullOrEmpty(s3222))
                                                        {
                                                            if (!dFilters.ContainsKey(s2222))
                                                            {
                                                                dFilters.Add(s2222, new List<string>());
                                                            }
                                                            if (!dFilters[s2222].Contains(s3222))
                                                            {
                                                                dFilters[s2222].Add(s3222);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (dFilters.Count > 0)
                                    {

                                        // The closing parenthesis of the FROM part is removed so
                                        // dimension text can be appended, and it is added back at
                                        // the end of the rejoin.
                                        int i4 = sQueryPart2.LastIndexOf(')');
                                        sQueryPart2 = sQueryPart2.Substring(0, i4);
                                        string[] sSubQueries = sQueryPart2.Split(new string[] { "DIMENSION" }, StringSplitOptions.RemoveEmptyEntries);
                                        if (sSubQueries.Length > 1)
                                        {
                                            List<string> ss = new List<string>();
                                            sQueryPart2 = sSubQueries[0];
                                            for (int k = 1; k < sSubQueries.Length; k++)
                                            {
                                                string[] sTemps = sSubQueries[k].Split('(');
                                                if (sTemps.Length < 2)
                                                {
                                                    Response.Write(string.Format(sFaultTemplate, "Invalid Dimension definition."));
                                                    return;
                                                }
                                                // For each DIMENSION block whose header names a
                                                // filtered key, the missing MEMBER lines are
                                                // inserted before the block's last ')'. Keys handled
                                                // this way are noted in ss.
                                                foreach (string sD in dFilters.Keys)
                                                {
                                                    if (sTemps[0].Contains(sD))
                                                    {
                                                        if (!ss.Contains(sD))
                                                        {
                                                            ss.Add(sD);
                                                        }
                                                        int i3 = sSubQueries[k].LastIndexOf(')');
                                                        if (i3 == -1)
                                                        {
                                                            Response.Write(string.Format(sFaultTemplate, "Invalid Level definition."));
                                                            return;
                                                        }
                                                        string sText = "";
                                                        foreach (string sCols in dFilters[sD])
                                                        {
                                                            if (!sSubQueries[k].Contains(sD + sCols))
                                                            {
                                                                sText += ",\n\t\tMEMBER " + sD + sCols;
                                                            }
                                                        }
                                                        sSubQueries[k] = sSubQueries[k].Substring(0, i3) + sText + sSubQueries[k].Substring(i3);
                                                    }
                                                }
                                            }
                                            // Filtered dimensions absent from the statement get a
                                            // new DIMENSION block. Its LEVEL is taken from the
                                            // key's last part for ".&" members, otherwise from the
                                            // member's second dot part. For example,
                                            // ".[City].&[Paris]" gives "[City]".
                                            foreach (string sD in dFilters.Keys)
                                            {
                                                if (!ss.Contains(sD))
                                                {
                                                    sQueryPart2 += "\n\tDIMENSION " + sD + "(\nLEVEL ";
                                                    bool bIsFirstCol = false;
                                                    foreach (string scols in dFilters[sD])
                                                    {
                                                        if (!bIsFirstCol)
                                                        {
                                                            if (scols.StartsWith(".&"))
                                                            {
                                                                string[] s7 = sD.Split('.');
                                                                sQueryPart2 += s7[s7.Length - 1];
                                                            }
                                                            else
                                                            {
                                                                string[] s8 = scols.Split('.');
                                                                sQueryPart2 += s8[1];
                                                            }
                                                            bIsFirstCol = true;
                                                        }
                                                        sQueryPart2 += ",\n\t\tMEMBER " + sD + scols;
                                                    }
                                                    //Closed the dimension
                                                    sQueryPart2 += "),";
                                                }
                                            }

                                            // The original DIMENSION blocks are rejoined after any
                                            // added ones, and the removed final ')' is restored.
                                            sQueryPart2 += "\n\tDIMENSION " + string.Join("DIMENSION ", sSubQueries, 1, sSubQueries.Length - 1) + ")";
                                        }
                                        else if (UseManualFiltering && sQueryFilter != "*")
                                        {
                                            Response.Write(string.Format(sFaultTemplate, "Dimensions cannot be found."));
                                            return;
                                        }

                                    }

                                }
                                else if (UseManualFiltering && sQueryFilter != "*")
                                {
                                    Response.Write(string.Format(sFaultTemplate, "Filter and Cube cannot be found."));
                                    return;
                                }
                                #endregion Manual Filter END

                                // The rebuilt statement keeps the text before STORAGE, then the
                                // server file path, then the possibly filtered FROM part.
                                sQuery = sQueryPart1 +
                                    (sQueryPart1.EndsWith("\n") ? "" : "\n") +
                                    sProp + "\n" + sQueryPart2;

                                // The connection string is built in order: base string with roles
                                // or effective user, initial catalog, UseExistingFile=false unless
                                // already given, quoted CustomData, quoted encryption password,
                                // and MSOLAP as provider when OLE DB is on and none is named.
                                string sConnStr2 = System.Configuration.ConfigurationManager.ConnectionStrings["SSASConnectionString"].ToString() + sTemp2;
                                if (!string.IsNullOrEmpty(sOrgDB))
                                {
                                    sConnStr2 = sConnStr2.TrimEnd(';') + ";INITIAL CATALOG=" + QuoteConnValue(sOrgDB) + ";";
                                }
                                if (sConnStr2.IndexOf("UseExistingFile", StringComparison.InvariantCultureIgnoreCase) == -1)
                                {
                                    sConnStr2 = sConnStr2.TrimEnd(';') + ";UseExistingFile = false;";
                                }

                                if (!string.IsNullOrEmpty(_customData))
                                {
                                    sConnStr2 = sConnStr2.TrimEnd(';') + ";CustomData=" + QuoteConnValue(_customData) + ";";
                                }
                                if (!string.IsNullOrEmpty(sDataEncryptionPassword))
                                {
                                    sConnStr2 = sConnStr2.TrimEnd(';') + ";Encryption Password=" + QuoteConnValue(sDataEncryptionPassword) + ";";
                                }
                                if (UseOledDB && !sConnStr2.ToLower().Replace(" ", "").Contains("provider="))
                                {
                                    sConnStr2 = "Provider=MSOLAP;" + sConnStr2;
                                }
                                // In XMLA mode the original body, with only the storage path
                                // swapped, is sent as Execute. A faultstring containing "|DDL|" is
                                // treated as carrying DDL to build the file locally. When no
                                // faultstring comes back, nothing more is written.
                                if (UseXmla)
                                {
                                    if (!svr.Connected)
                                    {
                                        svr.Disconnect();
                                    }
                                    svr.Connect(sConnStr2);
                                    body = System.Text.Encoding.UTF8.GetBytes(s2.Substring(0, s2.IndexOf("STORAGE ") + 8) + "'" + sFileName + "' " + s2.Substring(s2.IndexOf("FROM ")));
                                    System.Xml.XmlReader r = svr.SendXmlaRequest(Microsoft.AnalysisServices.XmlaRequestType.Execute, new MemoryStream(body));
                                    if (r.Read())
                                    {
                                        sResult = r.ReadOuterXml();
                                    }
                                    else
                                    {
                                        // An empty reader is turned into an exception that the
                                        // outer handler reports as a fault.
                                        throw new ArgumentException("Invalid Xmla Response");
                                    }
                                    r.Close();
                                    svr.Disconnect();

                                    // The server connection string, with a provider forced, is
                                    // kept for embedding in the DDL's ConnectionString element.
                                    string sServerConnStr = sConnStr2;
                                    if (!sServerConnStr.ToLower().Replace(" ", "").Contains("provider="))
                                    {
                                        sServerConnStr = "Provider=MSOLAP;" + sServerConnStr;
                                    }

                                    // From here the connection string targets the local cube file,
                                    // with the same roles, CustomData, password and provider
                                    // additions.
                                    sConnStr2 = "Data Source=" + sFileName + ";Impersonation Level=Impersonate;Integrated Security=SSPI;Application Name=TELVILIO Cube Creator;" + sTemp2;
                                    if (sConnStr2.IndexOf("UseExistingFile", StringComparison.InvariantCultureIgnoreCase) == -1)
                                    {
                                        sConnStr2 = sConnStr2.TrimEnd(';') + ";UseExistingFile = false;";
                                    }

                                    if (!string.IsNullOrEmpty(_customData))
                                    {
                                        sConnStr2 = sConnStr2.TrimEnd(';') + ";CustomData=" + QuoteConnValue(_customData) + ";";
                                    }
                                    if (!string.IsNullOrEmpty(sDataEncryptionPassword))
                                    {
                                        sConnStr2 = sConnStr2.TrimEnd(';') + ";Encryption Password=" + QuoteConnValue(sDataEncryptionPassword) + ";";
                                    }
                                    if (UseOledDB && !sConnStr2.ToLower().Replace(" ", "").Contains("provider="))
                                    {
                                        sConnStr2 = "Provider=MSOLAP;" + sConnStr2;
                                    }


                                    System.Xml.XmlDocument xml2 = new System.Xml.XmlDocument();
                                    xml2.LoadXml(sResult);
                                    xmlns = new System.Xml.XmlNamespaceManager(xml2.NameTable);
                                    xmlns.AddNamespace("ns", "urn:schemas-microsoft-com:xml-analysis");
                                    xmlns.AddNamespace("env", "http://schemas.xmlsoap.org/soap/envelope/");

                                    System.Xml.XmlNode errorNode = xml2.SelectSingleNode("//env:faultstring", xmlns);

                                    if (errorNode != null && !string.IsNullOrEmpty(errorNode.InnerText))
                                    {
                                        int i2222 = errorNode.InnerText.IndexOf("|DDL|", StringComparison.InvariantCultureIgnoreCase);
                                        if (i2222 > -1)
                                        {
                                            // The DDL after the marker has its ConnectionString
                                            // content replaced by the server connection string, 18
                                            // being the length of "<ConnectionString>".
                                            // Pre-queries are added as one extra Command joined
                                            // with ";".
                                            sQuery = errorNode.InnerText.Substring(i2222 + 5);
                                            i2222 = sQuery.IndexOf("<ConnectionString>");
                                            int i3222 = sQuery.IndexOf("</ConnectionString>", i2222 + 18);
                                            if (i2222 > -1 && i3222 > 1)
                                            {
                                                sQuery = sQuery.Substring(0, i2222 + 18) + sServerConnStr + sQuery.Substring(i3222);
                                            }
                                            if (sPreQueries != null && sPreQueries.Length > 0)
                                            {
                                                sQuery = sQuery.Replace("</Commands>", "<Command><Text>" + string.Join(";\n", sPreQueries) + ";</Text></Command></Commands>");
                                            }
                                            try
                                            {
                                                if (UseOledDB)
                                                {

                                                    System.Data.OleDb.OleDbConnection oConn = new System.Data.OleDb.OleDbConnection(sConnStr2);
                                                    oConn.Open();
                                                    System.Data.OleDb.OleDbCommand oCom = new System.Data.OleDb.OleDbCommand(sQuery, oConn);
                                                    oCom.ExecuteNonQuery();
                                                    oConn.Close();
                                                    oConn.Dispose();
                                                    oConn = null;
                                                }
                                                else
                                                {
                                                    // For the LocalCube helper the original envelope is
                                                    // reused. Its header and statement text are cleared,
                                                    // its Catalog element removed, and the empty
                                                    // Statement then filled with the DDL.
                                                    xml.SelectSingleNode("//env:Header", xmlns).RemoveAll();
                                                    node.RemoveAll();
                                                    s2 = xml.OuterXml;
                                                    i2222 = s2.IndexOf("<Catalog>");
                                                    i3222 = s2.IndexOf("</Catalog>", i2222 + 9);
                                                    if (i2222 > -1 && i3222 > 1)
                                                    {
                                                        s2 = s2.Substring(0, i2222) + s2.Substring(i3222 + 10);
                                                    }
                                                    s1 = s2.ToLower();


                                                    // The password is passed as null when empty. A
                                                    // faultstring in the helper's reply is returned to
                                                    // the client as the error.
                                                    BIPortal.Helpers.LocalCube LC = new BIPortal.Helpers.LocalCube(sFileName, string.IsNullOrEmpty(sDataEncryptionPassword) ? null : sDataEncryptionPassword);
                                                    s2 = LC.GetXmlaResponse(System.Text.Encoding.UTF8.GetBytes(s2.Replace("<Statement></Statement>", sQuery)));
                                                    LC.Dispose();
                                                    LC = null;

                                                    xml2.LoadXml(s2);
                                                    xmlns.AddNamespace("ns", "urn:schemas-microsoft-com:xml-analysis");
                                                    xmlns.AddNamespace("env", "http://schemas.xmlsoap.org/soap/envelope/");

                                                    errorNode = xml2.SelectSingleNode("//env:faultstring", xmlns);
                                                    if (errorNode != null && !string.IsNullOrEmpty(errorNode.InnerText))
                                                    {
                                                        Response.Write(string.Format(sFaultTemplate, EncodeXml(errorNode.InnerText)));
                                                        return;
                                                    }
                                                }

                                            }
                                            catch (Exception ex)
                                            {
                                                // A failed build deletes any partial file, ignoring
                                                // errors, before reporting the exception message and
                                                // its inner message.
                                                if (File.Exists(sFileName))
                                                {
                                                    try
                                                    {
                                                        File.Delete(sFileName);
                                                    }
                                                    catch { }
                                                }
                                                Response.Write(string.Format(sFaultTemplate, EncodeXml(ex.Message) + (ex.InnerException != null ? "\n" + ex.InnerException.Message : "")));
                                                return;
                                            }

                                            // On success the whole file is read into memory, sent
                                            // base64-encoded in the success envelope, and deleted.
                                            // A failed delete is ignored.
                                            if (File.Exists(sFileName))
                                            {
                                                Response.BinaryWrite(System.Text.Encoding.UTF8.GetBytes(string.Format(sSuccessTemplate,Convert.ToBase64String(File.ReadAllBytes(sFileName)))));
                                                try
                                                {
                                                    File.Delete(sFileName);
                                                }
                                                catch { }
                                            }
                                            else
                                            {
                                                Response.Write(string.Format(sFaultTemplate, "Exported File is invalid"));
                                            }

                                            return;
                                        }
                                        else
                                        {
                                            // A faultstring without the DDL marker is reported
                                            // with only the first line of the original statement.
                                            Response.Write(string.Format(sFaultTemplate, "Local Cube Export Error: " + EncodeXml(node.InnerText.Split('\n')[0])));
                                            return;
                                        }

                                    }
                                }
                                else
                                {
                                    // Without XMLA mode the rebuilt statement runs directly
                                    // through OLE DB or ADOMD with the connection string built
                                    // above, and the server writes the cube file.
                                    try
                                    {
                                        if (UseOledDB)
                                        {
                                            System.Data.OleDb.OleDbConnection oConn = new System.Data.OleDb.OleDbConnection(sConnStr2);
                                            oConn.Open();
                                            System.Data.OleDb.OleDbCommand oCom = new System.Data.OleDb.OleDbCommand(sQuery, oConn);
                                            oCom.ExecuteNonQuery();
                                            oConn.Close();
                                            oConn.Dispose();
                                            oConn = null;
                                        }
                                        else
                                        {
                                            Microsoft.AnalysisServices.AdomdClient.AdomdConnection conn = new Microsoft.AnalysisServices.AdomdClient.AdomdConnection(sConnStr2);
                                            conn.Open();
                                            Microsoft.AnalysisServices.AdomdClient.AdomdCommand comm = new Microsoft.AnalysisServices.AdomdClient.AdomdCommand(sQuery, conn);
                                            comm.Execute();
                                            conn.Close();
                                            conn.Dispose();
                                            conn = null;
                                        }
                                        // Pre-queries are applied afterwards to the first MDX
                                        // script of the first cube in the file's first database.
                                        if (sPreQueries != null && sPreQueries.Length > 0)
                                        {
                                            Microsoft.AnalysisServices.Server s = new Microsoft.AnalysisServices.Server();
                                            try
                                            {
                                                s.Connect("Data Source=" + sFileName);
                                                Microsoft.AnalysisServices.Cube c = s.Databases[0].Cubes[0];
                                                for (int m = 0; m < sPreQueries.Length; m++)
                                                {
                                                    try
                                                    {
                                                        // Each command is added and saved on its own, so one
                                                        // failing command does not stop the rest. Failures
                                                        // are ignored.
                                                        c.MdxScripts[0].Commands.Add(new Microsoft.AnalysisServices.Command(sPreQueries[m]));
                                                        c.MdxScripts[0].Update();
                                                    }
                                                    catch { }
                                                }
                                            }
                                            catch { }
                                            if (s.Connected)
                                            {
                                                s.Disconnect();
                                            }
                                            s.Dispose();
                                            s = null;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        if (File.Exists(sFileName))
                                        {
                                            try
                                            {
                                                File.Delete(sFileName);
                                            }
                                            catch { }
                                        }
                                        Response.Write(string.Format(sFaultTemplate, EncodeXml(ex.Message + (ex.InnerException != null ? "\n" + ex.InnerException.Message : ""))));
                                        return;
                                    }
                                    if (File.Exists(sFileName))
                                    {
                                        Response.BinaryWrite(System.Text.Encoding.UTF8.GetBytes(string.Format(sSuccessTemplate, Convert.ToBase64String(File.ReadAllBytes(sFileName)))));
                                        try
                                        {
                                            File.Delete(sFileName);
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        Response.Write(string.Format(sFaultTemplate, "Exported File is invalid"));
                                    }
                                    return;
                                }
                            }
                            else
                            {
                                Response.Write(string.Format(sFaultTemplate, "MDX Parts are not found"));
                            }

                            return;
                        }
                        else
                        {
                            Response.Write(string.Format(sFaultTemplate, "Statement Node cannot be found"));
                            return;
                        }
                        #endregion
                    }
                    else
                    {
                        //Proceed with other requests like excel
                        int i1 = s2.IndexOf("TELVILIO.GetCounts(&quot;");
                        // Same roles requirement as above, applied to the ordinary request path.
                        if (s1.IndexOf("<statement xmlns=\"urn:schemas-microsoft-com:xml-analysis\"/>") == -1 && UseRoles && s2.IndexOf(sTemp) == -1)
                        {
                            // Roles are mandatory
                            Response.Write(string.Format(sFaultTemplate, "Roles are not specified. Invalid request."));
                            return;

                        }

                        body = System.Text.Encoding.UTF8.GetBytes(s2);
                        // With a statement after the markers, XmlaClient runs setup, statement and
                        // cleanup as separate Statement calls against sDB2. The statement's result
                        // becomes the reply.
                        if (!string.IsNullOrEmpty(sBeginTran))
                        {
                            Microsoft.AnalysisServices.Xmla.XmlaClient xmla = new Microsoft.AnalysisServices.Xmla.XmlaClient();
                            string sConnStr = System.Configuration.ConfigurationManager.ConnectionStrings["SSASConnectionString"].ToString() + sTemp2;
                            if (!string.IsNullOrEmpty(_customData))
                            {
                                sConnStr = sConnStr.TrimEnd(';') + ";CustomData=" + QuoteConnValue(_customData) + ";";
                            }
                            xmla.Connect(sConnStr);

                            string sRes;
                            // The setup call sits outside the inner try, so its failure reaches
                            // the outer handler rather than the rollback logic.
                            xmla.Execute("<Statement>" + EncodeXml(sSetupStatement) + "</Statement>", sDB2, out sRes, false, false);
                            try
                            {
                                xmla.Execute("<Statement>" + sBeginTran + "</Statement>", sDB2, out sResult, false, false);
                                xmla.Execute("<Statement>" + EncodeXml(sCleanupStatement) + "</Statement>", sDB2, out sRes, false, false);
                            }
                            catch (Exception ex)
                            {
                                // A failed statement becomes a fault reply. When it contained
                                // "update cube", a ROLLBACK TRANSACTION is also sent.
                                sResult = string.Format(sFaultTemplate, EncodeXml(ex.Message));
                                if (sBeginTran.ToLower().Contains("update cube"))
                                {
                                    xmla.Execute("<Statement>ROLLBACK TRANSACTION</Statement>", sDB2, out sRes, false, false);
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the AMO server connects with the roles fragment and quoted
                            // CustomData. The setup statement runs before the request and the
                            // cleanup statement after it.
                            svr.Disconnect();
                            string sConnStr = System.Configuration.ConfigurationManager.ConnectionStrings["SSASConnectionString"].ToString();
                            sConnStr = sConnStr.TrimEnd(';') + sTemp2;


                            if (!string.IsNullOrEmpty(_customData))
                            {
                                sConnStr = sConnStr.TrimEnd(';') + ";CustomData=" + QuoteConnValue(_customData) + ";";
                            }
                            i1 = s2.IndexOf("TELVILIO.GetCounts(&quot;");
                            if (i1 > 0)
                            {
                                // When the escaped GetCounts call appears in the body, BeginRange
                                // and EndRange are set to 0 on the connection.
                                sConnStr = sConnStr.TrimEnd(';') + ";BeginRange=0;EndRange=0;";
                            }
                            svr.Connect(sConnStr);
                            if (!string.IsNullOrEmpty(sSetupStatement))
                            {
                                svr.Execute(sSetupStatement);
                            }
                            // Bodies containing a "<command" element are sent as Execute,
                            // everything else as Discover.
                            System.Xml.XmlReader r = svr.SendXmlaRequest(isXmlaExecute ? Microsoft.AnalysisServices.XmlaRequestType.Execute : Microsoft.AnalysisServices.XmlaRequestType.Discover, new MemoryStream(body));
                            if (r.Read())
                            {
                                sResult = r.ReadOuterXml();
                            }
                            r.Close();
                            if (!string.IsNullOrEmpty(sCleanupStatement))
                            {
                                svr.Execute(sCleanupStatement);
                            }
                        }

                        svr.Disconnect(true);

                        // Discover replies are never size-checked.
                        if (!isXmlaExecute)
                        {
                            Response.BinaryWrite(System.Text.Encoding.UTF8.GetBytes(sResult));
                        }
                        else
                        {
                            // The limit is in bytes but compared with the result's character
                            // count. For example, with a 2 MB limit (2097152), a
                            // 3,000,000-character result is refused as "2.86MB".
                            if (MaxXmlaResponseSizeInMB > 0 && MaxXmlaResponseSizeInMB < sResult.Length)
                            {
                                Response.Write(string.Format(sFaultTemplate, string.Format("The Response size {0}MB is too big. The request has been cancelled.", (sResult.Length / (1024d * 1024d)).ToString("N2"))));
                                return;
                            }
                            else
                            {
                                Response.BinaryWrite(System.Text.Encoding.UTF8.GetBytes(sResult));
                            }
                        }
                    }


                }
                else
                {
                    // Reached when the caller is neither allowed nor carrying an identity.
                    Response.Write(string.Format(sFaultTemplate, (UseAnonymous || Request.IsAuthenticated) ? "Missing required input" : "The session has timed out. Please, logout and login."));
                    return;
                }
            }
            catch (Exception ex)
            {
                // The message is XML-encoded so it cannot break the fault envelope.
                Response.Write(string.Format(sFaultTemplate, EncodeXml(ex.Message)));
            }
        }

        /// <summary>
        /// Escapes the five XML special characters. "&amp;" is replaced first so the entities added
        /// afterwards are not escaped again. For example, a&lt;b&amp;"c" becomes
        /// a&amp;lt;b&amp;amp;&amp;quot;c&amp;quot;. Null and empty input are returned unchanged.
        /// </summary>
        public static string EncodeXml(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "&apos;").Replace("\"", "&quot;");
        }

        /// <summary>
        /// Reverses the five entities, starting with "&amp;amp;". Null and empty input are returned
        /// unchanged.
        /// </summary>
        public static string DecodeXml(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            return s.Replace("&amp;", "&").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&apos;", "'").Replace("&quot;", "\"");
        }

        /// <summary>
        /// Wraps a connection-string value in double quotes and doubles any inner quote. For
        /// example, ab"c becomes "ab""c". Callers here pass only non-empty values.
        /// </summary>
        private static string QuoteConnValue(string s)
        {
            return "\"" + s.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// The response is compressed with gzip if the Accept-Encoding header contains "gzip",
        /// otherwise with deflate, otherwise not at all. The substring checks are case-sensitive.
        /// The filter wraps the existing one and leaves it open.
        /// </summary>
        private void EnableCompression()
        {
            HttpRequest request = HttpContext.Current.Request;
            HttpResponse response = HttpContext.Current.Response;

            // Determine which compression type should be used
            if (request.Headers["Accept-encoding"] != null)
            {
                if (request.Headers["Accept-encoding"].Contains("gzip"))
                {
                    response.Filter = new System.IO.Compression.GZipStream(response.Filter, System.IO.Compression.CompressionMode.Compress, true);
                    response.AppendHeader("Content-encoding", "gzip");
                }
                else if (request.Headers["Accept-encoding"].Contains("deflate"))
                {
                    response.Filter = new System.IO.Compression.DeflateStream(
                                          response.Filter, System.IO.Compression.CompressionMode.Compress, true);
                    response.AppendHeader("Content-encoding", "deflate");
                }

            }
        }


        /// <summary>
        /// Writes to the event log under SourceApp. If that throws, for example because the source
        /// is not registered, the message and exception text are appended to a local text file, and
        /// any failure there is ignored.
        /// </summary>
        internal static void LogEntry(string message, System.Diagnostics.EventLogEntryType type)
        {
            try
            {
                System.Diagnostics.EventLog.WriteEntry(SourceApp, message, type);
            }
            catch(Exception e)
            {
                try
                {
                    StreamWriter sw = File.AppendText(@"c:\TelvilioXmla.txt");
                    sw.Write(message + "\n" + e.Message);
                    sw.Close();
                }
                catch{}
            }

        }
    }
}
