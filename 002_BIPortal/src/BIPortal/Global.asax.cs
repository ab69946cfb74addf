/*
 * Hosts the web application's lifecycle hooks and a static cache of portal settings read from the
 * SilverlightBI.xap.xml file in the ClientBin folder. Application_Start starts the device library,
 * watches that file, reads the session timeout and authentication mode, hooks the authentication
 * service's cookie event, and then loads the settings. Later file changes, and requests that
 * arrive while a report server domain check is still pending, reload them. LoadBIPortalSettings
 * and the BIPortalSettings getter share a manual-reset event, so readers wait while a load runs.
 * The load also decides whether the report server host is the same host, a sub-domain or another
 * domain. Other static properties derive URL and disk paths from requests and cache them, and read
 * the Admin authorization rules from web.config to enumerate administrators through the directory.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using System.Text.RegularExpressions;
using System.Text;
using System.Web;
using System.Web.Configuration;
using System.Web.SessionState;
using System.Web.Security;

namespace BIPortal
{
    /// <summary>
    /// Instance fields belong to whichever HttpApplication object runs the event, while static
    /// fields are shared by the whole process. The cookie handler is bound in Application_Start, so
    /// it reads the SessionTimeout of the instance that ran startup.
    /// </summary>
    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// Value is in minutes. The default of 60 stays when the sessionState section cannot be
        /// read; otherwise Application_Start copies the configured timeout here, and the cookie
        /// expiration is built from it.
        /// </summary>
        int SessionTimeout = 60;
        /// <summary>
        /// Last write time of the settings file that loaded successfully. MinValue makes the first
        /// change event always reload.
        /// </summary>
        private DateTime _BIPortalAppSettingsLastChangeTime = DateTime.MinValue;

        /// <summary>
        /// Opened once for the application root in Application_Start, then reused by the null check
        /// there.
        /// </summary>
        System.Configuration.Configuration configuration;
        SessionStateSection section;

        /// <summary>
        /// True when the EnableGZipEncoding app setting is "true" or "1", in any letter case.
        /// </summary>
        private static bool EnableGZipEncoding = false;
        /// <summary>
        /// An empty string marks these cached paths as not yet computed. The first caller that
        /// computes one fixes it for the life of the process.
        /// </summary>
        private static string _AppVirtualPath = string.Empty;
        private static string _AppSettingUrlPath = string.Empty;
        private static string _ClientBinFolderPath = string.Empty;
        private static string _AppSettingFolderPath = string.Empty;
        /// <summary>
        /// Starts signalled, meaning no load is running. LoadBIPortalSettings resets it for the
        /// duration of a load and sets it again in its finally block. BIPortalSettings waits on it,
        /// so a reader never sees a load in progress.
        /// </summary>
        private static System.Threading.ManualResetEvent _BIPortalSettingsIsLoaded = new System.Threading.ManualResetEvent(true);
        /// <summary>
        /// Each load replaces this reference with a whole new dictionary; callers of
        /// BIPortalSettings receive the instance current at that moment.
        /// </summary>
        private static Dictionary<string, string> _BIPortalSettings;
        private static string _AuthenticationMode = string.Empty;
        /// <summary>
        /// TimeSpan.Zero means the forms timeout has not been read yet.
        /// </summary>
        private static TimeSpan _FormsAuthenticationTimeout = TimeSpan.Zero;
        private static System.Web.Configuration.AuthorizationSection _AdminAuthorizationSection;
        /// <summary>
        /// Volatile so that BeginRequest on any worker thread sees the flag that a load set while
        /// no request host was available.
        /// </summary>
        private static volatile bool _SSRSDomainPending = false;

        /// <summary>
        /// The steps run in this order: the watcher is set up, configuration is read,
        /// authentication events are hooked and the mode is cached, and the settings are loaded
        /// last. That order lets the load's forms-authentication check find the mode already
        /// cached.
        /// </summary>
        protected void Application_Start(object sender, EventArgs e)
        {
            // Initialize Wurfl business delegates.
            Wurfl.AspNet.DeviceBrowser.Helpers.WurflLoader.Start();

            //Create a file watcher from the BIPortalSettings file
            FileSystemWatcher watcher = new FileSystemWatcher();
            // AppVirtualPath comes from HttpRuntime rather than from a request, so the mapping
            // works before any request exists.
            watcher.Path = Server.MapPath(AppVirtualPath + "/ClientBin");
            // Only this exact file name raises events; other files in ClientBin are ignored.
            watcher.Filter = "SilverlightBI.xap.xml";
            // Only last-write changes raise Changed here. One save can raise it several times, and
            // OnBIPortalAppSettingsChanged filters those repeats by timestamp.
            watcher.NotifyFilter = NotifyFilters.LastWrite;
            watcher.Changed += new FileSystemEventHandler(OnBIPortalAppSettingsChanged);
            watcher.EnableRaisingEvents = true;

            // Get the configuration file of this web application.
            if (configuration == null)
            {
                configuration = WebConfigurationManager.OpenWebConfiguration("~");
            }

            // Get the section related Session State.
            if (configuration != null)
            {
                // GetSection gives null when the section is absent, and the cast passes that null
                // through to the check below.
                section = (SessionStateSection)configuration.GetSection("system.web/sessionState");

                if (section != null)
                {
                    // Return the Timeout value.
                    SessionTimeout = (int)section.Timeout.TotalMinutes;
                }
            }

            // String.Compare treats a missing (null) setting as unequal to both values, so an
            // absent key leaves compression off.
            EnableGZipEncoding = String.Compare(WebConfigurationManager.AppSettings["EnableGZipEncoding"], "true", true) == 0 || String.Compare(WebConfigurationManager.AppSettings["EnableGZipEncoding"], "1", true) == 0;

            // These are static events, so the handlers stay attached to this application instance
            // for every later authentication call.
            BIPortal.Services.AuthenticationService.Authenticating += new EventHandler<BIPortal.Services.AuthenticatingEventArgs>(AuthenticationService_Authenticating);
            BIPortal.Services.AuthenticationService.CreatingCookie += new EventHandler<BIPortal.Services.CreatingCookieEventArgs>(AuthenticationService_CreatingCookie);

            // Reading the property fills the cached _AuthenticationMode before
            // LoadBIPortalSettings asks for IsFormsAuthentication.
            bool ftoo = IsWindowsAuthentication;

            // No file path is passed, so the load maps the default path through
            // HttpContext.Current.Server. If the request host is unavailable at startup, the
            // domain check sets _SSRSDomainPending and BeginRequest repeats the load.
            LoadBIPortalSettings();
        }
        void AuthenticationService_Authenticating(object sender, BIPortal.Services.AuthenticatingEventArgs e)
        {
        }
        void AuthenticationService_CreatingCookie(object sender, BIPortal.Services.CreatingCookieEventArgs e)
        {
            CreateSilverlightCompatibleHttpCookie(sender, e);
        }
        /// <summary>
        /// Issues a version-1 forms ticket whose lifetime follows the session timeout rather than
        /// the forms timeout. For example, a login at 10:00 with SessionTimeout 60 gives a ticket
        /// and a cookie that both expire at 11:00.
        /// </summary>
        void CreateSilverlightCompatibleHttpCookie(object sender, BIPortal.Services.CreatingCookieEventArgs e)
        {
            int version = 1;
            DateTime issueDate = DateTime.Now;
            DateTime expiration = DateTime.Now.AddMinutes((double)SessionTimeout);
            // The custom credential becomes the ticket's UserData, with an empty string when it is
            // null.
            FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(version, e.UserName, issueDate, expiration, e.IsPersistent, e.CustomCredential == null ? "" : e.CustomCredential, FormsAuthentication.FormsCookiePath);
            string hash = FormsAuthentication.Encrypt(ticket);
            HttpCookie cookie = new HttpCookie(FormsAuthentication.FormsCookieName, hash);
            cookie.HttpOnly = false;
            // Setting Expires makes the browser keep the cookie until that time whatever
            // IsPersistent says; the flag only travels inside the encrypted ticket.
            cookie.Expires = expiration;
            HttpContext.Current.Response.Cookies.Add(cookie);
            // Tells the authentication service that the cookie has already been written to this
            // response.
            e.CookieIsSet = true;
        }

        protected void Session_Start(object sender, EventArgs e) { }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            // Every request reloads the whole settings file while the flag is set. A load that
            // reaches the host comparison clears it, and later requests then skip the reload.
            if (_SSRSDomainPending)
            {
                //The report server domain needs the request host, reload the settings now that a request exists.
                LoadBIPortalSettings();
            }
        }

        /// <summary>
        /// Answers a cross-origin preflight and ends the response. Requests other than OPTIONS, and
        /// OPTIONS requests with no Origin header, pass through without any change.
        /// </summary>
        private static void EnableCrossDomain()
        {
            try
            {
                if (HttpContext.Current.Request == null) return;
                if (HttpContext.Current.Request.HttpMethod == "OPTIONS")
                {
                    var origin = HttpContext.Current.Request.Headers["Origin"];
                    if (String.IsNullOrEmpty(origin))
                        return;
                    HttpContext.Current.Response.AddHeader("Access-Control-Allow-Origin", "*");

                    // Allowed methods and headers echo exactly what the preflight requested, and
                    // nothing is added when the request did not ask.
                    var accMethod = HttpContext.Current.Request.Headers["Access-Control-Request-Method"];
                    if (!String.IsNullOrEmpty(accMethod))
                        HttpContext.Current.Response.AddHeader("Access-Control-Allow-Methods", accMethod);

                    var accHeaders = HttpContext.Current.Request.Headers["Access-Control-Request-Headers"];
                    if (!String.IsNullOrEmpty(accHeaders))
                        HttpContext.Current.Response.AddHeader("Access-Control-Allow-Headers", accHeaders);

                    HttpContext.Current.Response.AddHeader("Access-Control-Max-Age", "1728000");
                    HttpContext.Current.Response.AddHeader("Vary", "Accept-Encoding");
                    HttpContext.Current.Response.AddHeader("Content-Type", "text/plain");
                    HttpContext.Current.Response.AddHeader("Connection", "Keep-Alive");
                    HttpContext.Current.Response.AddHeader("Keep-Alive", "timeout=2, max=100");
                    HttpContext.Current.Response.StatusCode = 200;
                    // Ending the response stops the pipeline, so no page or handler runs after the
                    // preflight answer is sent.
                    HttpContext.Current.Response.End();
                }
            }
            catch
            {
            }
        }

        protected void Application_EndRequest(object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
        }

        protected void Application_Error(object sender, EventArgs e)
        {
        }

        protected void Session_End(object sender, EventArgs e)
        {
        }

        protected void Application_End(object sender, EventArgs e)
        {
            if (XmlaWebService.TelvilioXmlaWebService.lc != null)
            {
                XmlaWebService.TelvilioXmlaWebService.lc.CloseFile();
                XmlaWebService.TelvilioXmlaWebService.lc.Dispose();
                XmlaWebService.TelvilioXmlaWebService.lc = null;
            }
        }

        /// <summary>
        /// Runs on a watcher thread that has no HttpContext. That is why the event's full path is
        /// passed on, because LoadBIPortalSettings only uses HttpContext.Current.Server when no
        /// file is given.
        /// </summary>
        void OnBIPortalAppSettingsChanged(object source, FileSystemEventArgs e)
        {
            //Get this FileSystemWatcher object.
            FileSystemWatcher fileSystemWatcher = source as FileSystemWatcher;

            //Get the LastWriteTime of the watched file
            DateTime currentLastWrite = System.IO.File.GetLastWriteTime(System.IO.Path.Combine(fileSystemWatcher.Path, fileSystemWatcher.Filter));
            //The watcher changed event may be raised multiple times;
            //The watcher event handler should be activated only on different LastWriteTime (activated once)
            if (_BIPortalAppSettingsLastChangeTime != currentLastWrite)
            {
                try
                {
                    //Refresh the BIPortal settings
                    LoadBIPortalSettings(e.FullPath);

                    // Recorded only after a successful load. A read that failed with IOException
                    // leaves the old time in place, so the next change event for the same write
                    // retries.
                    _BIPortalAppSettingsLastChangeTime = currentLastWrite;
                }
                catch (IOException)
                {
                    //The file is still in use by its writer; a later change event reloads it.
                }
            }
        }

        #region properties
        public static string AppUrlRoot
        {
            get
            {
                Uri uri = HttpContext.Current.Request.Url;
                string url = string.Format("{0}{1}{2}", uri.Scheme, Uri.SchemeDelimiter, uri.Authority);
                if (url.EndsWith("/"))
                {
                    url = url.Substring(0, url.Length - 1);
                }
                return url;
            }
        }

        public static string AppUrlPath
        {
            get
            {
                string appUrlPath = AppUrlRoot + AppVirtualPath;
                if (appUrlPath.EndsWith("/"))
                {
                    appUrlPath = appUrlPath.Substring(0, appUrlPath.Length - 1);
                }
                return appUrlPath;
            }
        }

        public static string AppVirtualPath
        {
            get
            {
                // A site-root application caches an empty string, which is also the
                // not-yet-computed marker, so that case is recomputed on every call from
                // HttpRuntime.
                if (!string.IsNullOrEmpty(_AppVirtualPath)) return _AppVirtualPath;
                //e.g. localhost/AnalyticDesktopV2_Web/Default.aspx
                //AppDomainAppVirtualPath will be /AnalyticDesktopV2_Web
                string appVirtualPath = HttpRuntime.AppDomainAppVirtualPath; // "/" when deployed to the default web site
                if (appVirtualPath == @"/")
                {
                    appVirtualPath = string.Empty;
                }
                else
                {
                    // Normalises to one leading slash and no trailing slash, so "Portal/" becomes
                    // "/Portal" and callers can append "/ClientBin" directly.
                    if (!appVirtualPath.StartsWith("/")) appVirtualPath = "/" + appVirtualPath;
                    if (appVirtualPath.EndsWith("/")) appVirtualPath = appVirtualPath.Substring(0, appVirtualPath.Length - 1);
                }
                _AppVirtualPath = appVirtualPath;
                return _AppVirtualPath;
            }
        }

        /// <summary>
        /// Built from AppUrlPath of the first request that reads it. Later requests that arrive
        /// through another host name still get that first URL.
        /// </summary>
        public static string AppSettingUrlPath
        {
            get
            {
                string appSettingPath;
                if (string.IsNullOrEmpty(_AppSettingUrlPath))
                {
                    appSettingPath = AppUrlPath + "/ClientBin/AppSettings";
                    _AppSettingUrlPath = appSettingPath;
                }
                else
                {
                    appSettingPath = _AppSettingUrlPath;
                }
                return appSettingPath;
            }
        }

        /// <summary>
        /// Returns the folder part of the request path below the application. For example,
        /// "/Portal/Mobile/Page.aspx" has segments "/", "Portal/", "Mobile/" and "Page.aspx". The
        /// loop drops the last segment, which gives "/Portal/Mobile/", and removing "/Portal"
        /// leaves "/Mobile/". At the site root AppVirtualPath is empty, so the path stays
        /// unchanged.
        /// </summary>
        public static string AppChildFolder
        {
            get
            {
                //e.g. localhost/AnalyticDesktopV2_Web/
                string[] pathSegments = HttpContext.Current.Request.Url.Segments;
                //the last segment is the file name.
                string result = "";
                for (int i = 0; i < pathSegments.Length - 1; i++)
                {
                    result += pathSegments[i];
                }
                string appVirtualPath = AppVirtualPath;
                //remove the appVirtualPath in the result
                if (result.StartsWith(appVirtualPath))
                {
                    result = result.Substring(appVirtualPath.Length);
                }
                return result;
            }
        }

        public static string ClientBinFolderPath
        {
            get
            {
                if (string.IsNullOrEmpty(_ClientBinFolderPath))
                {
                    // Mapped on first use through the current request's Server object, then
                    // returned from the cache.
                    _ClientBinFolderPath = HttpContext.Current.Server.MapPath(AppVirtualPath + "/ClientBin");
                }
                return _ClientBinFolderPath;
            }
        }

        public static string AppSettingFolderPath
        {
            get
            {
                string appSettingFolderPath;
                if (string.IsNullOrEmpty(_AppSettingFolderPath))
                {
                    // Same mapping as ClientBinFolderPath, one folder deeper, and cached the same
                    // way.
                    appSettingFolderPath = HttpContext.Current.Server.MapPath(AppVirtualPath + "/ClientBin/AppSettings");
                    _AppSettingFolderPath = appSettingFolderPath;
                }
                else
                {
                    appSettingFolderPath = _AppSettingFolderPath;
                }
                return appSettingFolderPath;
            }
        }

        /// <summary>
        /// Checks if the aspect URL is the mobile area and if the device is a touch one.
        /// </summary>
        /// <returns></returns>
        public static bool IsTouchDevice()
        {
            // Only URLs under the application's Mobile path query the device library. The answer
            // is kept in session, so each session performs at most one lookup.
            var request = HttpContext.Current.Request;

            // The prefix includes the scheme and host from AppUrlPath, compared
            // case-insensitively. A request reaching the Mobile area through a different host or
            // scheme therefore returns false.
            if (request.Url.AbsoluteUri.StartsWith(AppUrlPath + "/Mobile", StringComparison.OrdinalIgnoreCase))
            {
                var session = HttpContext.Current.Session;
                // With no session state, for example in a handler without session, the device
                // lookup runs on every call and nothing is stored.
                if (session == null || session["IsTouchDevice"] == null)
                {
                    var device = Wurfl.AspNet.DeviceBrowser.Helpers.WurflLoader.GetManager().GetDeviceForRequest(request);
                    // A device counts as touch only when its pointing_method capability equals
                    // "touchscreen", ignoring letter case.
                    bool isTouchDevice = String.Equals(device.GetCapability("pointing_method"), "touchscreen", StringComparison.OrdinalIgnoreCase);
                    if (session != null) session["IsTouchDevice"] = isTouchDevice;
                    return isTouchDevice;
                }
                else
                    return (bool)HttpContext.Current.Session["IsTouchDevice"];
            }
            return false;
        }

        /// <summary>
        /// The returned dictionary is the settings of BIPortal from the config file named "SilverlightBI.xap.xml".
        /// Load this dictionary from the config file when the Application Starts.
        /// If SilverlightBI.xap.xml is changed, this dictionary is refreshed.
        /// Use this Dictionary to avoid reading the BIPortalSettings file to get the latest settings each HTTP requests.
        /// 
        /// Properties of the returned BIPortalSettings:
        ///  - string ReportsStorage
        ///  - string SSRSEndpoint
        ///  - string SSRSReportManagerEndpoint
        ///  - string CompressReportBeforeSaving
        ///  - string DemoMode
        ///  - string DemoAccount
        ///  - string DemoAccountUser
        /// </summary>
        public static Dictionary<string, string> BIPortalSettings
        {
            get
            {
                // Blocks while LoadBIPortalSettings has the event reset, so a caller never reads
                // the reference halfway through a reload.
                _BIPortalSettingsIsLoaded.WaitOne();
                if (_BIPortalSettings == null)
                {
                    //.NET might be using the monitoring thread. The _BIPortalSettings might be set to null when the app is running.
                    //LoadBIPortalSettings must be called here.
                    LoadBIPortalSettings();
                }
                return _BIPortalSettings;
            }
        }

        /// <summary>
        /// Reads the file as text, strips namespace declarations, then fills a fresh dictionary
        /// with one entry per known key and publishes it in finally. An IOException keeps the
        /// previous dictionary and is rethrown. Any other exception also propagates, after finally
        /// has published the entries read so far.
        /// </summary>
        private static void LoadBIPortalSettings(string file = null)
        {
            var result = new Dictionary<string, string>();
            try
            {
                //Wait until _BIPortalSettings is loaded;
                _BIPortalSettingsIsLoaded.WaitOne();
                _BIPortalSettingsIsLoaded.Reset();

                // An empty or null file means the caller has an HttpContext to map the default
                // path with; the watcher thread always passes a path.
                if (string.IsNullOrEmpty(file))
                {
                    //File not specified, find SilverlightBI.xap.xml!
                    file = HttpContext.Current.Server.MapPath(AppVirtualPath + "/ClientBin/SilverlightBI.xap.xml");
                }

                string text = System.IO.File.ReadAllText(file);
                // Removes every xmlns declaration, both the default one and prefixed ones such as
                // ' xmlns:i="..."'. The XPath below can then match unqualified element names
                // without a namespace manager.
                Regex r = new Regex(@" xmlns(?:.*?)?=""(.*?)""", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                text = r.Replace(text, "");

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(text);

                // Every key is read the same way: the Value text of the first
                // KeyValueOfstringstring whose Key child equals the name. A missing entry stores
                // an empty string, so each listed key exists in the result once the document
                // parses.
                XmlNode node = doc.SelectSingleNode("//KeyValueOfstringstring[Key='ReportsStorage']/Value");
                result["ReportsStorage"] = node != null ? node.InnerText : string.Empty;

                node = doc.SelectSingleNode("//KeyValueOfstringstring[Key='SSRSEndpoint']/Value");
                result["SSRSEndpoint"] = node != null ? node.InnerText : string.Empty;

                node = doc.SelectSingleNode("//KeyValueOfstringstring[Key='SSRSReportManagerEndpoint']/Value");
                result["SSRSReportManagerEndpoint"] = node != null ? node.InnerText : string.Empty;

                node = doc.SelectSingleNode("//KeyValueOfstringstring[Key='CompressReportBeforeSaving']/Value");
                result["CompressReportBeforeSaving"] = node != null ? node.InnerText : string.Empty;

                node = doc.SelectSingleNode("//KeyValueOfstringstring[Key='DemoMode']/Value");
                result["DemoMode"] = node != null ? node.InnerText : string.Empty;

                node = doc.SelectSingleNode("//KeyValueOfstringstring[Key='DemoAccount']/Value");
                result["DemoAccount"] = node != null ? node.InnerText : string.Empty;

                node = doc.SelectSingleNode("//KeyValueOfstringstring[Key='DemoAllowedFolders']/Value");
                result["DemoAllowedFolders"] = node != null ? node.InnerText : string.Empty;

                node = doc.SelectSingleNode("//KeyValueOfstringstring[Key='XmlaServer']/Value");
                result["XmlaServer"] = node != null ? node.InnerText : string.Empty;

                node = doc.SelectSingleNode("//KeyValueOfstringstring[Key='Datasource']/Value");
                result["Datasource"] = node != null ? node.InnerText : string.Empty;

                node = doc.SelectSingleNode("//KeyValueOfstringstring[Key='Database']/Value");
                result["Database"] = node != null ? node.InnerText : string.Empty;

                node = doc.SelectSingleNode("//KeyValueOfstringstring[Key='Cube']/Value");
                result["Cube"] = node != null ? node.InnerText : string.Empty;

                node = doc.SelectSingleNode("//KeyValueOfstringstring[Key='Perspective']/Value");
                result["Perspective"] = node != null ? node.InnerText : string.Empty;

                node = doc.SelectSingleNode("//KeyValueOfstringstring[Key='GeoHierarchies']/Value");
                result["GeoHierarchies"] = node != null ? node.InnerText : string.Empty;

                try
                {
                    // DemoAccountUser is the text before the first semicolon, so "demo;xyz" gives
                    // "demo". Without a semicolon IndexOf returns -1 and Substring throws. The
                    // empty catch then leaves the key absent, and IsDemoAccount compares against
                    // its placeholder instead.
                    if (!string.IsNullOrEmpty(result["DemoAccount"]))
                        result["DemoAccountUser"] = result["DemoAccount"].Substring(0, result["DemoAccount"].IndexOf(";"));
                }
                catch
                {
                }

                try
                {
                    //Check the domain of SSRSEndpoint, if it's a subdomain of the app host, we can use cookie, if it's a cross domain request, then we need to setup a proxy.
                    bool ssrsIsReportServer = result.ContainsKey("ReportsStorage") && string.Equals(result["ReportsStorage"], "ReportServer", StringComparison.InvariantCultureIgnoreCase);

                    if (IsFormsAuthentication)
                    {
                        if (ssrsIsReportServer)
                        {
                            string current;
                            try
                            {
                                // Outside a request this line throws. The pending flag is then set
                                // and the exception rethrown to the empty outer catch, so the
                                // other settings still load and are published.
                                current = new Uri(HttpContext.Current.Request.Url.AbsoluteUri).Host.ToLower();
                            }
                            catch (Exception)
                            {
                                //No request is available here; the check runs again on the next request.
                                _SSRSDomainPending = true;
                                throw;
                            }
                            // The request host is known, so the reload in BeginRequest is no
                            // longer needed.
                            _SSRSDomainPending = false;
                            // An empty or malformed SSRSEndpoint makes the Uri constructor throw,
                            // and the outer catch skips the classification.
                            string ssrs = new Uri(result["SSRSEndpoint"]).Host.ToLower();

                            // When the host names are identical, neither flag is set and no proxy
                            // is used.
                            if (current != ssrs)
                            {
                                // Both host names are brought to at least three labels so that
                                // labels 1 and 2 can be compared. "localhost" becomes "localhost",
                                // "", "". "example.com" becomes "", "example", "com". Longer names
                                // keep every label.
                                string[] x = current.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                                if (x.Length == 1)
                                {
                                    Array.Resize<string>(ref x, 3);
                                    x[1] = x[2] = string.Empty;
                                }
                                if (x.Length == 2)
                                {
                                    Array.Resize<string>(ref x, 3);
                                    // Array.Copy handles the overlapping shift within one array:
                                    // "example","com",null becomes "example","example","com", and
                                    // the first slot is then cleared.
                                    Array.Copy(x, 0, x, 1, 2);
                                    x[0] = string.Empty;
                                }

                                string[] y = ssrs.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                                if (y.Length == 1)
                                {
                                    Array.Resize<string>(ref y, 3);
                                    y[1] = y[2] = string.Empty;
                                }
                                if (y.Length == 2)
                                {
                                    Array.Resize<string>(ref y, 3);
                                    Array.Copy(y, 0, y, 1, 2);
                                    y[0] = string.Empty;
                                }

                                // Compares the second and third labels. "portal.example.com" and
                                // "reports.example.com" both give "example.com", so the report
                                // server counts as a sub-domain. "reports.other.com" gives
                                // "other.com", which counts as cross-domain. A four-label name
                                // such as "a.b.c.d" compares "b.c".
                                if (string.Join(".", x, 1, 2) == string.Join(".", y, 1, 2))
                                {
                                    //sub-domain
                                    Global.IsSubDomainSSRS = true;
                                }
                                else
                                {
                                    Global.IsCrossDomainSSRS = true;
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            catch (IOException)
            {
                //Keep the settings in use while the file cannot be read.
                if (_BIPortalSettings != null) result = _BIPortalSettings;
                throw;
            }
            finally
            {
                // Runs on success and on every failure, so the event is always set again and
                // waiting readers cannot block forever.
                _BIPortalSettings = result;
                _BIPortalSettingsIsLoaded.Set();
            }
        }

        public static string AuthenticationMode
        {
            get
            {
                if (string.IsNullOrEmpty(_AuthenticationMode))
                {
                    // The Mode enum's name, such as "Forms", "Windows" or "None", is cached. The
                    // properties below compare it without regard to letter case.
                    AuthenticationSection section = (AuthenticationSection)WebConfigurationManager.GetSection("system.web/authentication");
                    _AuthenticationMode = section.Mode.ToString();
                }
                if (string.IsNullOrEmpty(_AuthenticationMode))
                {
                    _AuthenticationMode = string.Empty;
                }
                return _AuthenticationMode;
            }
        }

        public static bool IsFormsAuthentication
        {
            get { return string.Equals(AuthenticationMode, "forms", StringComparison.OrdinalIgnoreCase); }
        }

        public static bool IsWindowsAuthentication
        {
            get { return string.Equals(AuthenticationMode, "windows", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Set by the domain check in LoadBIPortalSettings when the report server shares the
        /// application's last two host labels.
        /// </summary>
        public static bool IsSubDomainSSRS
        {
            get;
            set;
        }

        /// <summary>
        /// Set by the same check when those labels differ.
        /// </summary>
        public static bool IsCrossDomainSSRS
        {
            get;
            set;
        }

        public static bool UseReportServerProxyService
        {
            // True when the report server is on a different host, whether a sub-domain or another
            // domain.
            get { return IsSubDomainSSRS || IsCrossDomainSSRS; }
        }

        public static bool IsDemoAccount
        {
            // Compares the signed-in name with DemoAccountUser, ignoring case. When that key is
            // absent a fixed placeholder is used, so only a user with exactly that name would
            // match.
            get { return string.Equals(HttpContext.Current.User.Identity.Name, BIPortalSettings.ContainsKey("DemoAccountUser") ? BIPortalSettings["DemoAccountUser"] : "notsetinfconfig", StringComparison.InvariantCultureIgnoreCase); }
        }

        public static TimeSpan FormsAuthenticationTimeout
        {
            get
            {
                // A configured timeout of zero is never cached, so it would be re-read from
                // configuration on each call.
                if (_FormsAuthenticationTimeout != TimeSpan.Zero)
                {
                    return _FormsAuthenticationTimeout;
                }
                AuthenticationSection section = (AuthenticationSection)WebConfigurationManager.GetSection("system.web/authentication");
                if (section != null)
                {
                    _FormsAuthenticationTimeout = section.Forms.Timeout;
                }
                else
                {
                    // Without an authentication section the timeout falls back to 30 minutes.
                    _FormsAuthenticationTimeout = new TimeSpan(0, 30, 0);
                }
                return _FormsAuthenticationTimeout;
            }
        }

        public static bool IsSQLServerStorage
        {
            // Each access goes through BIPortalSettings and may therefore wait for a reload in
            // progress. The storage name is compared without regard to case.
            get { return BIPortalSettings.ContainsKey("ReportsStorage") && string.Equals(BIPortalSettings["ReportsStorage"], "SQLServer", StringComparison.InvariantCultureIgnoreCase); }
        }

        public static bool IsReportServerStorage
        {
            get { return BIPortalSettings.ContainsKey("ReportsStorage") && string.Equals(BIPortalSettings["ReportsStorage"], "ReportServer", StringComparison.InvariantCultureIgnoreCase); }
        }

        internal static System.Web.Configuration.AuthorizationSection AdminAuthorizationSection
        {
            get
            {
                // Parsed once per process. If the first call comes without a request, the empty
                // section returned by the parser is the one cached.
                if (_AdminAuthorizationSection == null)
                {
                    _AdminAuthorizationSection = parseAdminLocationSection();
                }
                return _AdminAuthorizationSection;
            }
        }

        /// <summary>
        /// Reads web.config as raw XML and finds the authorization element of the location whose
        /// path is exactly "Admin". Each child element becomes one rule: "allow" gives Allow, and
        /// any other element name gives Deny. The users, roles and verbs attributes are split on
        /// commas, trimmed and lower-cased. For example, roles="Admins, BUILTIN\Administrators"
        /// gives "admins" and "builtin\administrators". Any exception returns the rules added so
        /// far.
        /// </summary>
        private static System.Web.Configuration.AuthorizationSection parseAdminLocationSection()
        {
            System.Web.Configuration.AuthorizationSection authorizationSection = new System.Web.Configuration.AuthorizationSection();
            try
            {
                if (HttpContext.Current == null || HttpContext.Current.Request == null)
                {
                    return authorizationSection;
                }
                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                xmlDocument.Load(HttpContext.Current.Request.PhysicalApplicationPath + "web.config");
                System.Xml.XmlNode xmlNode = xmlDocument.SelectSingleNode("//location[@path='Admin']/system.web/authorization");
                if (xmlNode != null && xmlNode.ChildNodes.Count > 0)
                {
                    for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
                    {
                        System.Xml.XmlNode xmlNode2 = xmlNode.ChildNodes[i];
                        if (xmlNode2.NodeType == System.Xml.XmlNodeType.Element)
                        {
                            System.Web.Configuration.AuthorizationRule authorizationRule = new System.Web.Configuration.AuthorizationRule((string.Equals(xmlNode2.Name, "allow", StringComparison.OrdinalIgnoreCase) ? System.Web.Configuration.AuthorizationRuleAction.Allow : System.Web.Configuration.AuthorizationRuleAction.Deny));
                            foreach (System.Xml.XmlAttribute xmlAttribute in xmlNode2.Attributes)
                            {
                                xmlAttribute.Name.ToLower();
                                string[] userNameArray = xmlAttribute.Value.Split(',');
                                foreach (string userName in userNameArray)
                                {
                                    switch (xmlAttribute.Name.ToLower())
                                    {
                                        case "users":
                                            authorizationRule.Users.Add(userName.Trim().ToLower());
                                            break;
                                        case "roles":
                                            authorizationRule.Roles.Add(userName.Trim().ToLower());
                                            break;
                                        case "verbs":
                                            authorizationRule.Verbs.Add(userName.Trim().ToLower());
                                            break;
                                    }
                                }
                            }
                            authorizationSection.Rules.Add(authorizationRule);
                        }
                    }
                }
            }
            catch { }
            return authorizationSection;
        }

        /// <summary>
        /// Gathers the users of all allow rules, then resolves allow-rule roles into their member
        /// accounts across every domain of the forest; deny rules are ignored. The rule users come
        /// first in the result, and accounts from groups follow, with exact duplicates skipped.
        /// </summary>
        internal List<string> EnumerateBIPortalAdministrators()
        {
            List<string> allowedRuleUsers = new List<string>();

            List<string> allowedRuleRoles = new List<string>();
            Dictionary<string, List<string>> roleDomainGroups = new Dictionary<string, List<string>>();
            // Used to qualify roles written without a domain, and to tell the current domain apart
            // from the others in the forest.
            string domainName = System.DirectoryServices.ActiveDirectory.Domain.GetCurrentDomain().Name;
            foreach (System.Web.Configuration.AuthorizationRule rule in AdminAuthorizationSection.Rules)
            {
                if (rule.Action == System.Web.Configuration.AuthorizationRuleAction.Allow)
                {
                    foreach (string user in rule.Users)
                    {
                        if (!allowedRuleUsers.Contains(user))
                        {
                            allowedRuleUsers.Add(user);
                        }
                    }
                    foreach (string role in rule.Roles)
                    {
                        if (!allowedRuleRoles.Contains(role))
                        {
                            string role2 = role;
                            allowedRuleRoles.Add(role2);
                            // A bare role is qualified with the current domain, so "admins"
                            // becomes "corp.example.com\admins". A role with more than one
                            // backslash splits into more than two parts and is skipped by the
                            // length check below.
                            if (role2.IndexOf('\\') < 0)
                            {
                                role2 = string.Format("{0}\\{1}", domainName, role);
                            }
                            string[] array = role2.Split(new char[]
							{
								'\\'
							}, StringSplitOptions.RemoveEmptyEntries);
                            if (array.Length == 2)
                            {
                                string domain = array[0];
                                string name = array[1];
                                if (!roleDomainGroups.ContainsKey(domain))
                                {
                                    roleDomainGroups[domain] = new List<string>();
                                }
                                if (!roleDomainGroups[domain].Contains(name))
                                {
                                    roleDomainGroups[domain].Add(name);
                                }
                            }
                        }
                    }
                }
            }
            {
                List<Global.DomainItem> domainList = this.EnumerateDomains();
                foreach (Global.DomainItem domainItem in domainList)
                {
                    // One LDAP entry is bound per forest domain, addressed by its DNS name.
                    System.DirectoryServices.DirectoryEntry domain = new System.DirectoryServices.DirectoryEntry(string.Format("LDAP://{0}", domainItem.Name));
                    try
                    {
                        // The entry's Name has the form "DC=corp", and the part after "=" becomes
                        // the domain prefix of each returned account name.
                        string domainName2 = domain.Name.Split(new char[]
						{
							'='
						})[1];
                        System.DirectoryServices.DirectorySearcher searcher = new System.DirectoryServices.DirectorySearcher(domain);
                        foreach (string roleDomainName in roleDomainGroups.Keys)
                        {
                            bool isCurrentDomain = string.Equals(domainItem.Name, domainName, StringComparison.OrdinalIgnoreCase);
                            bool isBuiltinLocalGroup = isCurrentDomain && roleDomainName.ToLower() == "builtin";
                            // A role domain matches a forest domain when that domain's DNS name
                            // starts with it, ignoring case; "corp" matches "corp.example.com".
                            // BUILTIN roles are resolved only in the current domain.
                            if (domainItem.Name.ToLower().StartsWith(roleDomainName.ToLower()) || isBuiltinLocalGroup)
                            {
                                foreach (string roleName in roleDomainGroups[roleDomainName])
                                {
                                    // Finds the first group anywhere in the domain's subtree whose
                                    // name equals the role name.
                                    searcher.Filter = string.Format("(&(objectClass=group)(name={0}))", roleName);
                                    searcher.SearchScope = System.DirectoryServices.SearchScope.Subtree;
                                    System.DirectoryServices.SearchResult result = searcher.FindOne();
                                    if (result != null)
                                    {
                                        string roleDN = result.Properties["distinguishedname"][0] as string;
                                        // A memberOf filter matches direct members only, so users
                                        // who belong through nested groups are not returned.
                                        searcher.Filter = string.Format("(&(objectCategory=person)(objectClass=user)(memberOf={0}))", roleDN);
                                        searcher.SearchScope = System.DirectoryServices.SearchScope.Subtree;
                                        System.DirectoryServices.SearchResultCollection users = searcher.FindAll();
                                        foreach (System.DirectoryServices.SearchResult userResult in users)
                                        {
                                            // Accounts are listed as the domain prefix, a
                                            // backslash and the sAMAccountName, for example
                                            // "corp\jdoe".
                                            string userName = string.Format("{0}\\{1}", domainName2, userResult.Properties["samaccountname"][0]);
                                            if (!allowedRuleUsers.Contains(userName))
                                            {
                                                allowedRuleUsers.Add(userName);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // The directory entry is released even when a search throws partway
                        // through a domain.
                        if (domain != null)
                        {
                            ((IDisposable)domain).Dispose();
                        }
                    }
                }
                return allowedRuleUsers;
            }
        }
        /// <summary>
        /// Describes one forest domain by its DNS name, its distinguished name and its LDAP path,
        /// as filled in by EnumerateDomains.
        /// </summary>
        internal class DomainItem
        {
            public string Name { get; set; }
            public string DistinguishedName { get; set; }
            public string Path { get; set; }
        }

        /// <summary>
        /// Returns one item for each domain in the current forest, in the order the forest reports
        /// them.
        /// </summary>
        private List<Global.DomainItem> EnumerateDomains()
        {
            List<Global.DomainItem> domains = new List<Global.DomainItem>();
            System.DirectoryServices.ActiveDirectory.Forest currentForest = System.DirectoryServices.ActiveDirectory.Forest.GetCurrentForest();
            System.DirectoryServices.ActiveDirectory.DomainCollection forestDomains = currentForest.Domains;
            foreach (System.DirectoryServices.ActiveDirectory.Domain forestDomain in forestDomains)
            {
                string name = forestDomain.Name;
                System.DirectoryServices.DirectoryEntry domainDirectoryEntry = forestDomain.GetDirectoryEntry();
                string path = domainDirectoryEntry.Path;
                string distinguishedName = domainDirectoryEntry.Properties["distinguishedname"][0] as string;
                domains.Add(new Global.DomainItem
                {
                    Name = name,
                    DistinguishedName = distinguishedName,
                    Path = path
                });
            }
            return domains;
        }

        /// <summary>
        /// Must run after the forms cookie has been added to the current response, because it
        /// searches the response cookies. It re-issues that ticket with the given user name and
        /// with the password as UserData, then redirects the browser to the report manager's
        /// UILogon page with the return URL and the encrypted data. If either endpoint setting is
        /// empty it returns without redirecting.
        /// </summary>
        public static void CrossDomainSSRSUserLoggedIn(string username, string password)
        {
            HttpRequest req = HttpContext.Current.Request;
            HttpResponse res = HttpContext.Current.Response;
            string ssrsEndpoint = Global.BIPortalSettings["SSRSEndpoint"];
            if (string.IsNullOrEmpty(ssrsEndpoint))
            {
                return;
            }
            if (!ssrsEndpoint.EndsWith("/"))
            {
                ssrsEndpoint += '/';
            }
            string ssrsReportManagerEndpoint = Global.BIPortalSettings["SSRSReportManagerEndpoint"];
            if (string.IsNullOrEmpty(ssrsReportManagerEndpoint))
            {
                return;
            }
            if (!ssrsReportManagerEndpoint.EndsWith("/"))
            {
                ssrsReportManagerEndpoint += '/';
            }
            System.Web.HttpCookie biportalAspxAuthTokenCookie = null;
            // These are the cookies written during this request, not the ones the browser sent.
            string[] cookieKeys = res.Cookies.AllKeys;
            foreach (string cookieKey in cookieKeys)
            {
                if (string.Equals(cookieKey, FormsAuthentication.FormsCookieName, StringComparison.InvariantCultureIgnoreCase))
                {
                    biportalAspxAuthTokenCookie = res.Cookies[".SilverlightBI_ASPXAUTH"];
                    if (!string.IsNullOrEmpty(biportalAspxAuthTokenCookie.Value))
                    {
                        break;
                    }
                }
            }
            if (biportalAspxAuthTokenCookie == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(biportalAspxAuthTokenCookie.Value))
            {
                return;
            }
            FormsAuthenticationTicket ticket = FormsAuthentication.Decrypt(biportalAspxAuthTokenCookie.Value);
            // The original version, dates and persistence are kept, so the new ticket expires when
            // the portal's own ticket does.
            FormsAuthenticationTicket newTicket = new FormsAuthenticationTicket(ticket.Version, username, ticket.IssueDate, ticket.Expiration, ticket.IsPersistent, password);
            string data = FormsAuthentication.Encrypt(newTicket);
            string returnUrl = req.QueryString["ReturnUrl"];
            if (returnUrl == null)
            {
                returnUrl = string.Empty;
            }
            returnUrl = HttpUtility.UrlEncode(Global.AppUrlRoot + returnUrl);
            string loginUrl = string.Format("{0}Pages/UILogon.aspx?RedirectUrl={1}&data={2}", ssrsReportManagerEndpoint, returnUrl, data);
            // Redirect ends the current response, so nothing after this call runs for the request.
            res.Redirect(loginUrl);
        }

        /// <summary>
        /// Applies the same endpoint checks and trailing-slash normalisation as the login method.
        /// It builds a sign-out address with the return URL encoded and the signout parameter left
        /// empty.
        /// </summary>
        public static void CrossDomainSSRSUserLoggedOut(string returnUrl)
        {
            string ssrsEndpoint = Global.BIPortalSettings["SSRSEndpoint"];
            if (string.IsNullOrEmpty(ssrsEndpoint))
            {
                return;
            }
            if (!ssrsEndpoint.EndsWith("/"))
            {
                ssrsEndpoint += '/';
            }
            string ssrsReportManagerEndpoint = Global.BIPortalSettings["SSRSReportManagerEndpoint"];
            if (string.IsNullOrEmpty(ssrsReportManagerEndpoint))
            {
                return;
            }
            if (!ssrsReportManagerEndpoint.EndsWith("/"))
            {
                ssrsReportManagerEndpoint += '/';
            }
            string signOutUrl = string.Format("{0}Pages/UILogon.aspx?ReturnUrl={1}&signout=", ssrsReportManagerEndpoint, HttpUtility.UrlEncode(returnUrl));
            //We should not redirect here, the SSRSProxy service will post back a POST request for us which will invoke a redirect!
        }
        #endregion
    }
}
