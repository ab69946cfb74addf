using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Resources;
using SilverlightBI.Library;
using SilverlightBI.Login;
using TeltaTia;

namespace SilverlightBI
{
    /// <summary>
    /// The client application: it reads its settings from "&lt;xap&gt;.xml" beside the xap on its host
    /// (the portal's ClientBin/SilverlightBI.xap.xml) into AppConfigs, asks the portal's
    /// MembershipService how it authenticates, and makes the clients of the portal's services on
    /// the portal's addresses (Services/*.asmx beside ClientBin, or ServicesEndpoint when the settings
    /// name one).
    /// </summary>
    public partial class App : Application
    {
        public enum ReportsStorageEnum
        {
            SQLServer,
            ReportServer
        }

        public enum AuthenticationModeEnum
        {
            Forms,
            Windows
        }

        public static App TheApp
        {
            get
            {
                return (App)Current;
            }
        }

        public static bool OptionsDownloaded = false;
        public static IDictionary<string, string> QueryStringParameters = new Dictionary<string, string>();
        public Dictionary<string, string> AppConfig = new Dictionary<string, string>();
        public CookieContainer SharedCookieContainer = new CookieContainer();
        public bool UseBrowserHttpStack = true;
        public Activity ProgressBarControl = null;
        public string UserName = "";
        public string Password = "";
        public AuthenticationModeEnum AuthenticationMode = AuthenticationModeEnum.Forms;

        private string _ServicesEndpoint = "";
        private LoginHelper _LoginHelper;
        private UserOptions _UserOptions = new UserOptions();
        private Dictionary<int, Dictionary<string, string>> _AppConfigs = new Dictionary<int, Dictionary<string, string>>();

        /// <summary>
        /// Assigning AppConfigs chooses the active AppConfig (key 1, else the first) and applies
        /// ServicesEndpoint. A null assignment is ignored and the previous dictionaries are kept.
        /// </summary>
        public Dictionary<int, Dictionary<string, string>> AppConfigs
        {
            get
            {
                return _AppConfigs;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                _AppConfigs = value;
                if (_AppConfigs.ContainsKey(1))
                {
                    AppConfig = _AppConfigs[1];
                }
                else
                {
                    AppConfig = _AppConfigs.Values.FirstOrDefault();
                }
                if (AppConfig == null)
                {
                    AppConfig = new Dictionary<string, string>();
                }
                var servicesEndpoint = GetAppConfigValue<string>("ServicesEndpoint", "");
                if (servicesEndpoint != "")
                {
                    ServicesEndpoint = servicesEndpoint;
                }
            }
        }

        public string ServicesEndpoint
        {
            get
            {
                return _ServicesEndpoint;
            }
            set
            {
                _ServicesEndpoint = value == "" ? "" : value.Trim().EndsWith("/") ? value.Trim() : value.Trim() + "/";
            }
        }

        public LoginHelper LoginHelper
        {
            get
            {
                if (_LoginHelper == null)
                {
                    _LoginHelper = new LoginHelper();
                }
                return _LoginHelper;
            }
        }

        public UserOptions UserOptions
        {
            get { return _UserOptions; }
            set { _UserOptions = value ?? new UserOptions(); }
        }

        /// <summary>Where the reports are kept: the setting ReportsStorage ("ReportServer", else the portal's SQL Server).</summary>
        public ReportsStorageEnum ReportsStorage
        {
            get
            {
                return string.Equals(GetAppConfigValue<string>("ReportsStorage", ""), "ReportServer", StringComparison.OrdinalIgnoreCase)
                    ? ReportsStorageEnum.ReportServer : ReportsStorageEnum.SQLServer;
            }
        }

        public bool IsSQLServerStorage
        {
            get { return ReportsStorage == ReportsStorageEnum.SQLServer; }
        }

        public bool IsReportServerStorage
        {
            get { return ReportsStorage == ReportsStorageEnum.ReportServer; }
        }

        public bool IsFormsAuthenticationMode
        {
            get { return AuthenticationMode == AuthenticationModeEnum.Forms; }
        }

        /// <summary>The report server's ReportService2005 service (the setting SSRSEndpoint, ".../ReportService2005.asmx").</summary>
        public string SSRSEndpoint
        {
            get { return GetAppConfigValue<string>("SSRSEndpoint", ""); }
        }

        /// <summary>The report server's ReportExecution2005 service: its page after SSRSUri (which ends with "/"), as AvailableValues adds it.</summary>
        public string SSRSExEndpoint
        {
            get { return SSRSUri + AvailableValues.SSRSExPage; }
        }

        // The panels of the main page; each is shown unless its setting turns it off.
        public bool ShowReportsBrowser
        {
            get { return GetAppConfigValue<bool>("ShowReportsBrowser", true); }
        }

        public bool ShowActiveReports
        {
            get { return GetAppConfigValue<bool>("ShowActiveReports", true); }
        }

        public bool ShowBICompanion
        {
            get { return GetAppConfigValue<bool>("ShowBICompanion", true); }
        }

        public bool ShowRSCompanion
        {
            get { return GetAppConfigValue<bool>("ShowRSCompanion", true); }
        }

        public bool ShowDashboardDesigner
        {
            get { return GetAppConfigValue<bool>("ShowDashboardDesigner", true); }
        }

        public bool ShowDMCompanion
        {
            get { return GetAppConfigValue<bool>("ShowDMCompanion", true); }
        }

        public bool ShowCubeDesigner
        {
            get { return GetAppConfigValue<bool>("ShowCubeDesigner", true); }
        }

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        /// <summary>
        /// A setting as T: from the active AppConfig, else from the other configurations in key order;
        /// defaultValue when no configuration holds the key or its text does not convert to T.
        /// </summary>
        public T GetAppConfigValue<T>(string key, T defaultValue)
        {
            var configs = new[] { AppConfig }.Concat(AppConfigs.OrderBy(x => x.Key).Select(x => x.Value));
            foreach (var config in configs)
            {
                string text;
                if (config == null || !config.TryGetValue(key, out text))
                {
                    continue;
                }
                try
                {
                    return (T)Convert.ChangeType(text.Trim(), typeof(T), CultureInfo.InvariantCulture);
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                {
                    return defaultValue;
                }
            }
            return defaultValue;
        }

        /// <summary>A parameter of the page's query string, or defaultValue when the page has none of that name.</summary>
        public static string GetQueryStringValue(string key, string defaultValue = null)
        {
            string value;
            return QueryStringParameters != null && QueryStringParameters.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static MembershipService.MembershipServiceSoapClient CreateMembershipServiceSoapClient()
        {
            var client = new MembershipService.MembershipServiceSoapClient(CreateServicesBinding(), CreateServicesAddress("MembershipService.asmx"));
            if (!TheApp.UseBrowserHttpStack)
            {
                client.CookieContainer = TheApp.SharedCookieContainer;
            }
            return client;
        }

        public static SqlStorageDataService.SqlStorageDataServiceSoapClient CreateSqlStorageDataServiceSoapClient()
        {
            var client = new SqlStorageDataService.SqlStorageDataServiceSoapClient(CreateServicesBinding(), CreateServicesAddress("SqlStorageDataService.asmx"));
            if (!TheApp.UseBrowserHttpStack)
            {
                client.CookieContainer = TheApp.SharedCookieContainer;
            }
            return client;
        }

        public static AuthenticationService.AuthenticationServiceSoapClient CreateAuthenticationServiceSoapClient()
        {
            var client = new AuthenticationService.AuthenticationServiceSoapClient(CreateServicesBinding(), CreateServicesAddress("AuthenticationService.asmx"));
            if (!TheApp.UseBrowserHttpStack)
            {
                client.CookieContainer = TheApp.SharedCookieContainer;
            }
            return client;
        }

        public static OfficeService.OfficeServiceSoapClient CreateOfficeServiceSoapClient()
        {
            var client = new OfficeService.OfficeServiceSoapClient(CreateServicesBinding(), CreateServicesAddress("OfficeService.asmx"));
            if (!TheApp.UseBrowserHttpStack)
            {
                client.CookieContainer = TheApp.SharedCookieContainer;
            }
            return client;
        }

        private static BasicHttpMessageInspectorBinding CreateServicesBinding()
        {
            var binding = new BasicHttpMessageInspectorBinding
            {
                ReceiveTimeout = new TimeSpan(0, 60, 0),
                SendTimeout = new TimeSpan(0, 60, 0),
                OpenTimeout = new TimeSpan(0, 10, 0),
                CloseTimeout = new TimeSpan(0, 10, 0),
                MaxReceivedMessageSize = System.Int32.MaxValue,
                TextEncoding = System.Text.Encoding.UTF8,
                EnableHttpCookieContainer = !TheApp.UseBrowserHttpStack,
            };
            if (Current.Host.Source.Scheme == Uri.UriSchemeHttps || TheApp.ServicesEndpoint.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
            }
            return binding;
        }

        /// <summary>The portal's service: Services/&lt;service&gt; beside ClientBin, or under ServicesEndpoint.</summary>
        private static EndpointAddress CreateServicesAddress(string service)
        {
            return new EndpointAddress(new Uri(Current.Host.Source, "../Services/" + service)).Adjust();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            SilverlightOlap.Xmla.CustomData = "";

            // A Grid is used so the main page can be added as a child later.
            RootVisual = new Grid();

            try
            {
                if (!Current.IsRunningOutOfBrowser)
                {
                    // The query string is only read in the browser. Out of browser the dictionary
                    // stays empty.
                    QueryStringParameters = HtmlPage.Document.QueryString;
                }
                DownloadAppConfigs();
            }
            catch (Exception ex)
            {
                TalteVo.NotifyBox(ex.Message);
            }
        }

        /// <summary>
        /// Reads the settings again: the "SilverlightBI.xap.xml" packed in the xap, else
        /// "&lt;xap address&gt;.xml" downloaded from beside the xap, e.g. ".../ClientBin/SilverlightBI.xap.xml".
        /// </summary>
        public void DownloadAppConfigs()
        {
            StreamResourceInfo sri = GetResourceStream(new Uri("SilverlightBI.xap.xml", UriKind.Relative));
            if (sri != null)
            {
                var inpbytes = new byte[sri.Stream.Length];
                sri.Stream.Read(inpbytes, 0, inpbytes.Length);
                sri.Stream.Close();
                ProcessAppConfig(Encoding.UTF8.GetString(inpbytes, 0, inpbytes.Length));
            }
            else
            {
                WebClient configLoader = new WebClient();
                configLoader.DownloadStringCompleted += this.Configuration_DownloadStringCompleted;
                configLoader.DownloadStringAsync(new Uri(Current.Host.Source.AbsoluteUri + ".xml", UriKind.Absolute));
            }
        }

        private void Configuration_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                ProcessAppConfig(e.Result);
            }
            else
            {
                TalteVo.NotifyBox(e.Error.Message);
                ShowMainPage();
            }
        }

        private void ProcessAppConfig(string xml)
        {
            try
            {
                AppConfigs = TalteVo.CreateObjectFromXml<Dictionary<int, Dictionary<string, string>>>(xml);

                // The user's language, when the settings name one (e.g. "en-US"); an unknown culture
                // name leaves the current culture in place.
                var language = GetAppConfigValue<string>("Language", "");
                if (!string.IsNullOrWhiteSpace(language))
                {
                    try
                    {
                        var culture = new CultureInfo(language);
                        Thread.CurrentThread.CurrentCulture = culture;
                        Thread.CurrentThread.CurrentUICulture = culture;
                    }
                    catch (CultureNotFoundException)
                    {
                    }
                }
                SilverlightBI.Resources.LocStrings.Culture = Thread.CurrentThread.CurrentUICulture;
                SilverlightBI.Library.Resources.LocStrings.Culture = Thread.CurrentThread.CurrentUICulture;

                bool useClientHttp;
                if (bool.TryParse(GetAppConfigValue<string>("UseClientHttp", ""), out useClientHttp))
                {
                    // The flag is inverted: UseClientHttp=true selects the plug-in's own stack.
                    UseBrowserHttpStack = !useClientHttp;
                }
                // Registration decides which stack WebRequest.Create uses for every http and https
                // request that follows.
                WebRequest.RegisterPrefix("http://", UseBrowserHttpStack ? System.Net.Browser.WebRequestCreator.BrowserHttp : System.Net.Browser.WebRequestCreator.ClientHttp);
                WebRequest.RegisterPrefix("https://", UseBrowserHttpStack ? System.Net.Browser.WebRequestCreator.BrowserHttp : System.Net.Browser.WebRequestCreator.ClientHttp);
                SilverlightOlap.MainControl.UseBrowserHttpStack = UseBrowserHttpStack;
                SilverlightOlap.MainControl.CookieContainer = SharedCookieContainer;

                OptionsDownloaded = true;
            }
            catch (Exception ex)
            {
                // The page comes without the settings, as when they cannot be downloaded.
                TalteVo.NotifyBox("Invalid Config file: " + ex.Message);
                ShowMainPage();
                return;
            }
            LoadAuthenticationMode();
        }

        /// <summary>The portal's authentication mode (its web.config's), as MembershipService answers it.</summary>
        private void LoadAuthenticationMode()
        {
            var client = CreateMembershipServiceSoapClient();
            client.GetAuthenticationModeCompleted += (s, e) =>
            {
                if (e.Error != null || e.Message.IsNotNullNorEmpty())
                {
                    MessageWindow.ShowWarning(e.Error ?? new Exception(e.Message), "Authentication Mode");
                }
                else
                {
                    AuthenticationMode = string.Equals(e.Result, "Windows", StringComparison.OrdinalIgnoreCase)
                        ? AuthenticationModeEnum.Windows : AuthenticationModeEnum.Forms;
                }
                ShowMainPage();
            };
            client.GetAuthenticationModeAsync();
        }

        private void Application_Exit(object sender, EventArgs e)
        {
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism.
            if (!Debugger.IsAttached)
            {
                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled.
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(() => ReportErrorToDOM(e));
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");
                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
