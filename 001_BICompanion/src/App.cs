/*
 * Starts the application and loads its XML configuration: first from a resource inside the
 * package, otherwise by downloading a file named after the package URL. ProcessAppConfig turns
 * that XML into numbered settings dictionaries and picks one as AppConfig. It then sets the
 * culture, the HTTP stack, the services endpoint and several feature flags, and raises
 * OptionsLoaded. MainPage is created only after the configuration has been read, so settings are
 * in place before the UI uses them. Unhandled exceptions are marked handled and, when no debugger
 * is attached, rethrown as script errors in the hosting page.
 */
using System;
using System.Net;
using System.Windows;
using SilverlightBI.Library;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Windows.Resources;

namespace BICompanion
{
    public partial class App : Application
    {
        /// <summary>
        /// Relative page name of the report service, kept as a constant so callers can combine it
        /// with an endpoint.
        /// </summary>
        public const string SSRSPage = "ReportService2005.asmx";
        public bool CompressReportBeforeSaving = false;
        public bool UseCustomConnectDialog = false;
        public bool ShowSSRS = false;
        public bool OverwriteValues = false;
        /// <summary>
        /// LocaleID and LanguageID are filled by ProcessAppConfig from the configuration or the
        /// current culture.
        /// </summary>
        public string LocaleID = "";
        public string LanguageID = "";
        public string _SSRSEndpoint = "";
        string _ServicesEndpoint = "";
        public bool UseClientLocale = false;

        private List<ReportTreeItem> _reportTreeSource;
        public List<ReportTreeItem> ReportTreeSource
        {
            get
            {
                return _reportTreeSource;
            }
            set
            {
                _reportTreeSource = value;
            }
        }

        public static App TheApp
        {
            get
            {
                return (App)Current;
            }
        }

        /// <summary>
        /// Set to true once ProcessAppConfig finishes, whether it succeeded or failed, so code can
        /// tell that settings are final.
        /// </summary>
        public static bool OptionsDownloaded = false;
        public event EventHandler<EventArgs> OptionsLoaded;
        /// <summary>
        /// Keeps the page's query string when running in the browser; out of browser it stays an
        /// empty dictionary.
        /// </summary>
        public static IDictionary<string, string> QueryStringParameters = new Dictionary<string, string>();
        public Dictionary<string, string> AppConfig = new Dictionary<string, string>();
        /// <summary>
        /// This same instance is handed to SilverlightOlap.MainControl so the host and the
        /// framework send the same cookies.
        /// </summary>
        public CookieContainer SharedCookieContainer = new CookieContainer();
        /// <summary>
        /// True selects the browser HTTP stack; the UseClientHttp setting can turn it off.
        /// </summary>
        public bool UseBrowserHttpStack = true;
        public string SSRSOptionsFileName = "Silverlight Olap Default Options.slo";
        /// <summary>
        /// Settings sets keyed by number, with key 1 preferred as the active AppConfig.
        /// </summary>
        private Dictionary<int, Dictionary<string, string>> _AppConfigs = new Dictionary<int, Dictionary<string, string>>();
        /// <summary>
        /// Assigning a dictionary also selects the active AppConfig and applies several flags; null
        /// is ignored and leaves everything unchanged.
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
                // If key 1 is absent, the first key the dictionary enumerates is used; an empty
                // dictionary leaves the previous AppConfig in place.
                if (_AppConfigs.ContainsKey(1))
                {
                    AppConfig = _AppConfigs[1];
                }
                else
                {
                    foreach (int k in _AppConfigs.Keys)
                    {
                        AppConfig = _AppConfigs[k];
                        break;
                    }
                }
                if(AppConfig == null)
                {
                    AppConfig = new Dictionary<string, string>();
                }
                if (AppConfig.ContainsKey("ServicesEndpoint"))
                {
                    ServicesEndpoint = AppConfig["ServicesEndpoint"];
                }
                if (AppConfig.ContainsKey("CompressReportBeforeSaving"))
                {
                    bool cr = false;
                    // If a value does not parse as a boolean, the current flag is kept, except for
                    // ShowSSRS, which falls back to false.
                    if (bool.TryParse(AppConfig["CompressReportBeforeSaving"], out cr))
                    {
                        CompressReportBeforeSaving = cr;
                    }
                }
                if (AppConfig.ContainsKey("UseCustomConnectDialog"))
                {
                    bool cr = false;
                    if (bool.TryParse(AppConfig["UseCustomConnectDialog"], out cr))
                    {
                        UseCustomConnectDialog = cr;
                    }
                }
                if (AppConfig.ContainsKey("ShowSSRS"))
                {
                    bool cr = false;
                    if (bool.TryParse(AppConfig["ShowSSRS"], out cr))
                    {
                        ShowSSRS = cr;
                    }
                    else
                    {
                        ShowSSRS = false;
                    }
                }
            }
        }
        /// <summary>
        /// The stored endpoint always ends in a slash unless it is empty, so relative page names
        /// can be appended directly.
        /// </summary>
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

        public static Dictionary<string, string> imagesFolders = new Dictionary<string, string>();
        public static Dictionary<string, string> imagesExtensions = new Dictionary<string, string>();

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RegisterOnBeforeUnload();
            
            // Clears the XMLA custom data before any configuration is applied.
            SilverlightOlap.Xmla.CustomData = "";
            
            // The Grid acts as a fixed root, because Silverlight lets RootVisual be set only once;
            // MainPage is added to it as a child when the configuration is ready.
            RootVisual = new Grid();// temporarily keeping the host clean 

            try
            {
                if (!Current.IsRunningOutOfBrowser)
                {
                    QueryStringParameters = HtmlPage.Document.QueryString;
                }

                if (IsRunningOutOfBrowser)
                {
                    TheApp.MainWindow.WindowState = System.Windows.WindowState.Maximized;
                }

                byte[] inpbytes;
                // A configuration embedded in the package takes priority. Default.xap.xml is tried
                // only when the app is opened from a file URI and the first resource is missing.
                StreamResourceInfo sri = GetResourceStream(new Uri("BICompanion.xap.xml", UriKind.Relative)); 
                if(Current.Host.Source.Scheme.ToLower() == "file" && sri == null)
                {
                    sri = GetResourceStream(new Uri("Default.xap.xml", UriKind.Relative));    
                }
                if (sri != null)
                {
                    // The whole stream is read with one Read call into a buffer sized to the
                    // stream length, then decoded as UTF-8.
                    inpbytes = new byte[sri.Stream.Length];
                    sri.Stream.Read(inpbytes, 0, inpbytes.Length);
                    // On this synchronous path fireLoadEvent is false, so OptionsLoaded is not
                    // raised; MainPage is built right after and can read AppConfig directly.
                    ProcessAppConfig(Encoding.UTF8.GetString(inpbytes, 0, inpbytes.Length), false);
                    sri.Stream.Close();
                    mainPage = new MainPage();
                    ((Grid)RootVisual).Children.Add(mainPage);
                    // The perspective is added only once BIControl has loaded, because that call
                    // needs the live control.
                    mainPage.BIControl.Loaded += new RoutedEventHandler(BIControl_Loaded);
                }
                else // default to using "http:<currentAppFile>.xml"
                {
                    WebClient configLoader = new WebClient();
                    configLoader.DownloadStringCompleted += this.Configuration_DownloadStringCompleted;
                    configLoader.DownloadStringAsync(new Uri(Current.Host.Source.AbsoluteUri + ".xml", UriKind.Absolute));
                }

                // The update check runs only for an installed out-of-browser app; its result is
                // reported in Application_OnCheckAndDownloadUpdateCompleted.
                if (Current.InstallState == InstallState.Installed)
                {
                    Current.CheckAndDownloadUpdateCompleted += new CheckAndDownloadUpdateCompletedEventHandler(Application_OnCheckAndDownloadUpdateCompleted);
                    Current.CheckAndDownloadUpdateAsync();
                }
            }
            catch (Exception ex)
            {
                // Any failure during startup goes to TalteVo.NotifyBox instead of stopping the
                // app.
                TalteVo.NotifyBox(ex.Message);
            }

        }

        public void RegisterOnBeforeUnload()
        {
        }
        private MainPage mainPage;
        private void BIControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means the perspective is added at most once, even if the control
            // loads again.
            mainPage.BIControl.Loaded -= new RoutedEventHandler(BIControl_Loaded);
            if (mainPage.bReportNotLoaded)
            {
                // Needs the Database, Perspective, MeasureGroup and Description keys in AppConfig;
                // the dictionary indexer throws KeyNotFoundException if any of them is missing.
                mainPage.BIControl.AddPerspective(AppConfig["Database"], AppConfig["Perspective"], AppConfig["MeasureGroup"], AppConfig["Description"]);
            }
        }
        /// <summary>
        /// Handles the downloaded configuration. MainPage is added whether the download succeeded
        /// or failed, so the UI appears in both cases; after an error, AppConfig keeps its earlier
        /// values.
        /// </summary>
        void Configuration_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                ProcessAppConfig(e.Result, true);
            }
            else
            {
                TalteVo.NotifyBox(e.Error.Message);
            }

            // Load the main control.
            var mainPage = new MainPage();
            ((Grid)RootVisual).Children.Add(mainPage);
        }
        /// <summary>
        /// Parses the XML into AppConfigs, sets locale and culture, reads the flags, registers the
        /// HTTP stack for both schemes and shares the cookie container. fireLoadEvent decides
        /// whether OptionsLoaded is raised on success.
        /// </summary>
        void ProcessAppConfig(string xml, bool fireLoadEvent)
        {
            try
            {
                    // Assigning through the property setter also runs its own flag handling before
                    // the steps below.
                    AppConfigs = SilverlightOlap.TalteVo.CreateObjectFromXml<Dictionary<int, Dictionary<string, string>>>(xml);
                    if (AppConfigs.ContainsKey(1))
                    {
                        AppConfig = AppConfigs[1];
                    }
                    else
                    {
                        foreach (int k in AppConfigs.Keys)
                        {
                            AppConfig = AppConfigs[k];
                            break;
                        }
                    }

                if (AppConfig == null)
                {
                    AppConfig = new Dictionary<string, string>();
                }

                // An empty UseClientLocale value is skipped and leaves the current setting as it
                // is.
                if (AppConfig.ContainsKey("UseClientLocale") && AppConfig["UseClientLocale"] != "")
                {
                    bool cr = false;
                    if (bool.TryParse(AppConfig["UseClientLocale"], out cr))
                    {
                        UseClientLocale = cr;
                    }
                    else
                    {
                        UseClientLocale = false;
                    }
                }

                LanguageID = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToLower();

                // A configured UserLanguage applies only when UseClientLocale is false. Otherwise
                // UseClientLocale is forced to true and the locale id comes from the culture's
                // two-letter language, with unknown languages falling back to the same id as "en".
                if (!UseClientLocale && AppConfig.ContainsKey("UserLanguage") && !string.IsNullOrWhiteSpace(AppConfig["UserLanguage"]))
                {
                    LanguageID = AppConfig["UserLanguage"];
                }
                else
                {
                    UseClientLocale = true;
                    switch (LanguageID)
                    {
                        case "en":
                            SilverlightOlap.Xmla.LocaleID = LocaleID = "1033";
                            break;
                        case "es":
                            SilverlightOlap.Xmla.LocaleID = LocaleID = "1034";
                            break;
                        case "bg":
                            SilverlightOlap.Xmla.LocaleID = LocaleID = "1026";
                            break;
                        case "pt":
                            SilverlightOlap.Xmla.LocaleID = LocaleID = "1046";
                            break;
                        case "fr":
                            SilverlightOlap.Xmla.LocaleID = LocaleID = "1036";
                            break;
                        case "de":
                            SilverlightOlap.Xmla.LocaleID = LocaleID = "1031";
                            break;
                        default:
                            SilverlightOlap.Xmla.LocaleID = LocaleID = "1033";
                            break;
                    }
                }


                // Example: UserLanguage "fr" on an "en" machine switches both thread cultures to
                // fr. A name that CultureInfo rejects is ignored and the current culture stays.
                if (!UseClientLocale && !string.Equals(Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName, LanguageID, StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        var newCulture = new CultureInfo(LanguageID);
                        Thread.CurrentThread.CurrentCulture = newCulture;
                        Thread.CurrentThread.CurrentUICulture = newCulture;
                    }
                    catch
                    {
                    }
                }

                // Assigned after any culture switch so that both resource sets look up strings in
                // the chosen language.
                SilverlightOlap.Resources.LocStrings.Culture = Thread.CurrentThread.CurrentUICulture;
                SilverlightBI.Library.Resources.LocStrings.Culture = Thread.CurrentThread.CurrentUICulture;
                if (AppConfig.ContainsKey("ServicesEndpoint"))
                {
                    ServicesEndpoint = AppConfig["ServicesEndpoint"];
                }
                if (AppConfig.ContainsKey("CompressReportBeforeSaving"))
                {
                    bool cr = true;
                    if (bool.TryParse(AppConfig["CompressReportBeforeSaving"], out cr))
                    {
                        CompressReportBeforeSaving = cr;
                    }
                }
                if (AppConfig.ContainsKey("UseCustomConnectDialog"))
                {
                    bool cr = false;
                    if (bool.TryParse(AppConfig["UseCustomConnectDialog"], out cr))
                    {
                        UseCustomConnectDialog = cr;
                    }
                }
                if (AppConfig.ContainsKey("UseClientHttp"))
                {
                    bool cr = true;
                    if (bool.TryParse(AppConfig["UseClientHttp"], out cr))
                    {
                        // The setting is inverted: UseClientHttp=true selects the client stack, so
                        // UseBrowserHttpStack becomes false.
                        UseBrowserHttpStack = !cr;
                    }
                }
                if (AppConfig.ContainsKey("OverwriteValuesFromXapXml"))
                {
                    bool cr = false;
                    if (bool.TryParse(AppConfig["OverwriteValuesFromXapXml"], out cr))
                    {
                        OverwriteValues = cr;
                    }
                    else
                    {
                        OverwriteValues = false;
                    }
                }
                OptionsDownloaded = true;
                WebRequest.RegisterPrefix("http://", UseBrowserHttpStack ? System.Net.Browser.WebRequestCreator.BrowserHttp : System.Net.Browser.WebRequestCreator.ClientHttp);
                WebRequest.RegisterPrefix("https://", UseBrowserHttpStack ? System.Net.Browser.WebRequestCreator.BrowserHttp : System.Net.Browser.WebRequestCreator.ClientHttp);
                SilverlightOlap.MainControl.UseBrowserHttpStack = UseBrowserHttpStack;

                // Set the shared cookie container between the host and the framework.
                SilverlightOlap.MainControl.CookieContainer = SharedCookieContainer;

                // The event is raised with AppConfig as the sender and null arguments.
                if (OptionsLoaded != null)
                {
                    if (fireLoadEvent)
                    {
                    OptionsLoaded(AppConfig, null);
                }
                }
            }
            catch (Exception ex)
            {
                // On a parse or config error, work is posted to the UI dispatcher. OptionsLoaded
                // is raised there regardless of fireLoadEvent, so listeners are not left waiting,
                // and empty dictionaries replace any missing ones.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    OptionsDownloaded = true;
                    if (OptionsLoaded != null)
                    {
                        OptionsLoaded(AppConfig, null);
                    }
                    TalteVo.NotifyBox("Invalid Config file: " + ex.Message);
                    if (AppConfig == null)
                    {
                        AppConfig = new Dictionary<string, string>();
                    }
                    if (AppConfigs == null)
                    {
                        // Through the setter, an empty dictionary leaves the current AppConfig
                        // unchanged.
                        AppConfigs = new Dictionary<int, Dictionary<string, string>>();
                    }
                });
            }
        }

        private void Application_Exit(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Reports a downloaded update, which takes effect on the next start, or an error from the
        /// check; exceptions thrown while reporting are caught and shown as a message as well.
        /// </summary>
        void Application_OnCheckAndDownloadUpdateCompleted(object sender, CheckAndDownloadUpdateCompletedEventArgs e)
        {
            try
            {
                if (e.UpdateAvailable)
                {
                    TalteVo.NotifyBox("An application update has been downloaded and will be available the next time you start the application.");
                }
                else if (e.Error != null)
                {
                    TalteVo.NotifyBox("An error occurred while checking for an application update.\nFor more information see details bellow.");
                }
            }
            catch (Exception )
            {
                TalteVo.NotifyBox("An exception occurred while checking for an application update.\nFor more information see details bellow.");
            }
        }

        /// <summary>
        /// Handled is set to true whether or not a debugger is attached, so the app keeps running.
        /// Only without a debugger is the error passed on to the page.
        /// </summary>
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!e.Handled)
            {
                e.Handled = true;
                if (!Debugger.IsAttached)
                {
                    // NOTE: This will allow the application to continue running after an exception has been thrown
                    // but not handled. 
                    e.Handled = true;
                    // Posted through the dispatcher so the page script call happens on the UI
                    // thread after the handler returns.
                    Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
                }
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become apostrophes and CRLF becomes a literal \n so that the text
                // fits inside the double-quoted JavaScript string built below.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");
                // Evaluating a throw statement raises a script error in the host page; any failure
                // of this call is swallowed, so reporting never throws.
                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            { }
        }
    }
}
