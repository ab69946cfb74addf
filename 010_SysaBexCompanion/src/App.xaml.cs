/*
 * Boots the Silverlight application: it reads a configuration XML, applies its settings, and then
 * shows the main page inside a root Grid. The XML comes from a resource embedded in the package if
 * there is one; otherwise it is downloaded from the package's own URL with ".xml" appended. Both
 * paths go through ProcessAppConfig. It picks one section of the parsed dictionary into AppConfig,
 * then sets the culture, the services endpoint, the flags, the HTTP stack registration and the
 * theme. Only the download path, and the error path, raise OptionsLoaded; the embedded path
 * instead adds a perspective once the page's BI control has loaded. Unhandled exceptions are
 * passed to the hosting page as a JavaScript error.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Collections.Generic;
using SilverlightBI.Library;
using System.Xml.Linq;
using System.Threading;
using System.Globalization;
using System.Diagnostics;
using SilverlightOlap;
using System.Net.Browser;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Resources;

namespace SysaBexCompanion
{
    public partial class App : Application
    {
        internal static CookieContainer sharedContainer = new CookieContainer(); 
        /// <summary>
        /// Casts the running application to this class, so callers reach the instance settings
        /// without holding a reference.
        /// </summary>
        public static App TheApp
        {
            get
            {
                return (App)Application.Current;
            }
        }
        private EventHandler<EventArgs> optionsLoaded;
        /// <summary>
        /// Custom accessors add and remove handlers without a lock by retrying a compare-and-swap
        /// on the backing field.
        /// </summary>
        public event EventHandler<EventArgs> OptionsLoaded
        {
            add
            {
                EventHandler<EventArgs> handler = this.optionsLoaded;
                EventHandler<EventArgs> previous;
                do
                {
                    previous = handler;
                    EventHandler<EventArgs> combined = (EventHandler<EventArgs>)Delegate.Combine(previous, value);
                    // CompareExchange returns the field's value before the swap. If that differs
                    // from what the combined delegate was built from, another thread changed the
                    // field meanwhile, so the loop rebuilds from the newer value.
                    handler = Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this.optionsLoaded, combined, handler);
                }
                while (handler != previous);
            }
            remove
            {
                EventHandler<EventArgs> handler = this.optionsLoaded;
                EventHandler<EventArgs> previous;
                do
                {
                    previous = handler;
                    EventHandler<EventArgs> remaining = (EventHandler<EventArgs>)Delegate.Remove(previous, value);
                    handler = global::System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this.optionsLoaded, remaining, handler);
                }
                while (handler != previous);
            }
        }

        /// <summary>
        /// The setter ignores null, so the previous dictionary stays. It then picks the active
        /// section and applies three settings from it. ShowSSRS is applied only here, not in
        /// ProcessAppConfig.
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
                    return; 
                _AppConfigs = value;

                // Section 1 wins when present. Otherwise the first key the dictionary enumerates
                // is used; with keys {3, 7} that is whichever comes out first, and an empty
                // dictionary leaves AppConfig unchanged.
                if (_AppConfigs.ContainsKey(1))
                    AppConfig = _AppConfigs[1];
                else
                    foreach (int key in _AppConfigs.Keys)
                    {
                        AppConfig = _AppConfigs[key];
                        break;
                    }
                // A section stored with a null value would leave AppConfig null, so it is replaced
                // with an empty dictionary before any key lookups.
                if (AppConfig == null)
                    AppConfig = new Dictionary<string,string>(); 
                if (AppConfig.ContainsKey("ServicesEndpoint"))
                {
                    ServicesEndpoint = AppConfig["ServicesEndpoint"];
                }
                if (AppConfig.ContainsKey("CompressReportBeforeSaving"))
                {
                    bool value2 = false;
                    if (bool.TryParse(AppConfig["CompressReportBeforeSaving"], out value2))
                        CompressReportBeforeSaving = value2;
                }
                if (AppConfig.ContainsKey("UseCustomConnectDialog"))
                {
                    bool value3 = false;
                    if (bool.TryParse(AppConfig["UseCustomConnectDialog"], out value3))
                        UseCustomConnectDialog = value3;
                }
                // An unparsable value resets ShowSSRS to false, while a missing key keeps the
                // current value.
                if (AppConfig.ContainsKey("ShowSSRS"))
                {
                    bool valuex = false;
                    if (bool.TryParse(AppConfig["ShowSSRS"], out valuex))
                        ShowSSRS = valuex;
                    else
                        ShowSSRS = false;
                }
            }
        }

        /// <summary>
        /// Set to true once configuration processing finishes, whether it succeeded or failed.
        /// </summary>
        public static bool OptionsDownloaded = false;


        public bool CompressReportBeforeSaving = true;
        public bool UseCustomConnectDialog = false;
        public bool ShowSSRS = false;
        public bool OverwriteValues = false;
        public string _SSRSEndpoint = "";
        private string _ServicesEndpoint = "";
        public bool UseBrowserHttpStack = true;

        public static IDictionary<string, string> QueryStringParameters = new Dictionary<string, string>() ;
        public System.Net.CookieContainer SharedCookieContainer = new System.Net.CookieContainer();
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
        public Dictionary<string, string> AppConfig = new Dictionary<string, string>();

        public  Activity ProgressBarControl = null;
        
        private Dictionary<int, Dictionary<string, string>> _AppConfigs = new Dictionary<int,Dictionary<string,string>>() ;
        private MainPage mainPage = null;
        /// <summary>
        /// Lifecycle handlers are attached before InitializeComponent loads the XAML resources.
        /// </summary>
        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;
            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Clears the XMLA custom data before any configuration is read.
            SilverlightOlap.Xmla.CustomData = "";
            
            // The root visual is set right away to an empty Grid. MainPage is added to it later as
            // a child, including after the asynchronous download completes.
            this.RootVisual = new Grid();
          
            try
            {

                // The browser query string exists only when hosted in a page; out of browser, the
                // empty dictionary is kept.
                if (!Application.Current.IsRunningOutOfBrowser)
                    QueryStringParameters = HtmlPage.Document.QueryString;

                if (this.IsRunningOutOfBrowser)
                    Application.Current.MainWindow.WindowState = WindowState.Maximized;

                // GetResourceStream returns null when the package holds no such file, which
                // selects the download path below.
                StreamResourceInfo sr = Application.GetResourceStream(new Uri("SysaBexCompanion.xap.xml", UriKind.Relative));
                if (sr != null)
                {
                    // The buffer is sized to the whole stream and decoded as UTF-8 before parsing.
                    Byte[] buffer = new Byte[sr.Stream.Length];
                    sr.Stream.Read(buffer, 0, buffer.Length);

                    // Passes false, so OptionsLoaded is not raised on the embedded-configuration
                    // path unless processing throws.
                    ProcessAppConfig(System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length), false);

                    sr.Stream.Close();
                    
                    // MainPage is created only after the configuration has been applied, so it
                    // starts with those settings.
                    mainPage = new MainPage();
                    ((Grid)RootVisual).Children.Add(mainPage);
                    // The perspective can be added only once the BI control has loaded; the
                    // handler detaches itself after the first call.
                    mainPage.BIControl.Loaded += BIControl_Loaded;

                }
                else
                {
                    WebClient client = new WebClient();
                    client.DownloadStringCompleted += Configuration_DownloadStringCompleted;
                    // Builds the config address from the package URL, for example
                    // ".../SysaBexCompanion.xap" becomes ".../SysaBexCompanion.xap.xml".
                    client.DownloadStringAsync(new Uri(Application.Current.Host.Source.AbsoluteUri + ".xml", UriKind.Absolute));
                }
            }
            catch (Exception ex)
            {
                // Any startup failure is shown in a notification, and the root Grid stays empty.
                SilverlightBI.Library.TalteVo.NotifyBox(ex.Message);
            }
        }

        private void BIControl_Loaded(object sender, RoutedEventArgs e)
        {
            mainPage.BIControl.Loaded -= BIControl_Loaded;
            // Reads four keys directly, so a section missing Database, Perspective, MeasureGroup
            // or Description throws KeyNotFoundException here.
            if (mainPage.bReportNotLoaded)
                mainPage.BIControl.AddPerspective(AppConfig["Database"], AppConfig["Perspective"], AppConfig["MeasureGroup"], AppConfig["Description"]);
        }
        void Configuration_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // A failed download is reported, but MainPage is still added below and runs with the
            // default field values.
            if (e.Error == null)
            {
                ProcessAppConfig(e.Result, true);

            }
            else
            {
                SilverlightBI.Library.TalteVo.NotifyBox(e.Error.Message);
            }
            UIElement ui = new MainPage();
            ((Grid)RootVisual).Children.Add(ui);
        }
        private void ProcessAppConfig(string xml, bool fireLoadEvent)
        {
            try
            {
                // The AppConfigs setter already selects a section and applies some flags. The
                // lines after it repeat the selection and apply the remaining settings.
                this.AppConfigs = SilverlightOlap.TalteVo.CreateObjectFromXml<Dictionary<int, Dictionary<string, string>>>(xml);

                if (AppConfigs.ContainsKey(1))
                    AppConfig = AppConfigs[1];
                else
                    foreach (int key in AppConfigs.Keys)
                    {
                        AppConfig = AppConfigs[key];
                        break;
                    }
                if (AppConfig == null)
                    AppConfig = new Dictionary<string, string>();

                #region Set UI Language
                // Sets both the UI and the formatting culture of the current thread. An unknown
                // culture name throws and is swallowed, so the previous culture stays.
                if (TheApp.AppConfig.ContainsKey("UserLanguage") && !string.IsNullOrWhiteSpace(TheApp.AppConfig["UserLanguage"]))
                {
                    try
                    {
                        var cultureInfo = new CultureInfo(TheApp.AppConfig["UserLanguage"]);
                        Thread.CurrentThread.CurrentUICulture = cultureInfo;
                        Thread.CurrentThread.CurrentCulture = cultureInfo;
                    }
                    catch
                    {
                        // do nothing, keep the current culture
                    }
                }
                #endregion

                #region Set Services EndPoint
                if (AppConfig.ContainsKey("ServicesEndpoint"))
                {
                    ServicesEndpoint = AppConfig["ServicesEndpoint"];
                }
                #endregion
                #region Set CompressReportBeforeSaving
                if (AppConfig.ContainsKey("CompressReportBeforeSaving"))
                {
                    bool   value2 = true;
                    if (bool.TryParse(AppConfig["CompressReportBeforeSaving"], out value2))
                        CompressReportBeforeSaving = value2;
                }
                #endregion
                #region Set UseCustomConnectDialog
                if (AppConfig.ContainsKey("UseCustomConnectDialog"))
                {
                    bool value3 = false;
                    if (bool.TryParse(AppConfig["UseCustomConnectDialog"], out value3))
                        UseCustomConnectDialog = value3;
                }
                #endregion
                #region  Set UseBrowserHttpStack
                // The key is inverted: "true" selects the client HTTP stack, "false" selects the
                // browser stack, and an unparsable value changes nothing.
                if (AppConfig.ContainsKey("UseClientHttp"))
                {
                   bool v3 = true;
                    if (bool.TryParse(AppConfig["UseClientHttp"], out v3))
                        UseBrowserHttpStack = !v3 ;
                }
                #endregion

                #region   Set OverwriteValuesFromXapXml
                if (AppConfig.ContainsKey("OverwriteValuesFromXapXml"))
                {
                    bool value3 = false;
                    if (bool.TryParse(AppConfig["OverwriteValuesFromXapXml"], out value3))
                        OverwriteValues = value3;
                    else
                        OverwriteValues = false;
                }
                #endregion

                // Only "blue" and "greenolive" are accepted, compared case-insensitively. The
                // original casing is kept in the path, so "GreenOlive" loads
                // "/Themes/GreenOlive.xaml", while anything else falls back to Blue.
                string strTheme = "Blue";
                if (AppConfig.ContainsKey("Theme"))
                {
                    strTheme = AppConfig["Theme"];
                    if (strTheme.ToLower() != "blue" && strTheme.ToLower() != "greenolive")
                        strTheme = "Blue";
                }

                OptionsDownloaded = true;
                // RegisterPrefix returns false when the prefix is already registered, so only the
                // first registration in the process takes effect.
                bool HttpRegistered = WebRequest.RegisterPrefix("http://", UseBrowserHttpStack ? WebRequestCreator.BrowserHttp : WebRequestCreator.ClientHttp);
                bool HttpsRegistered = WebRequest.RegisterPrefix("https://", UseBrowserHttpStack ? WebRequestCreator.BrowserHttp : WebRequestCreator.ClientHttp);
                // Hands the chosen stack and this instance's cookie container to MainControl's
                // static settings.
                MainControl.UseBrowserHttpStack = UseBrowserHttpStack;
                MainControl.CookieContainer = SharedCookieContainer;

                #region   Set Theme
                // The common style file is loaded as XML, and the Source of the first nested
                // ResourceDictionary under MergedDictionaries is rewritten to the chosen theme.
                // The edited document is then parsed as XAML and merged. If that element lacks a
                // Source attribute, this throws and ends in the catch below.
                Application.Current.Resources.MergedDictionaries.Clear();
                XDocument themeDoc = System.Xml.Linq.XDocument.Load("/SysaBexCompanion;component/Themes/CommonStyle.xaml");
                XNamespace xaml = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
                var resDictionariesListElement = themeDoc.Descendants(xaml + "ResourceDictionary.MergedDictionaries").Select(elem => elem).FirstOrDefault();
                if (resDictionariesListElement != null)
                {
                    var resDictionaryElement = resDictionariesListElement.Descendants(xaml + "ResourceDictionary").Select(elem => elem).FirstOrDefault();
                    if (resDictionaryElement != null)
                        resDictionaryElement.Attribute("Source").Value = "/Themes/" + strTheme + ".xaml";
                }
                var resDictionary = XamlReader.Load(themeDoc.ToString()) as ResourceDictionary;
                if (resDictionary != null)
                    Application.Current.Resources.MergedDictionaries.Add(resDictionary);
                #endregion


                #region  Fire OptionsLoaded Event
                // The active section is passed as the sender, with null event arguments.
                if (this.optionsLoaded != null && fireLoadEvent)
                    optionsLoaded(AppConfig, null);
                #endregion

            }
            catch (Exception ex)
            {
                // On any failure, the work is queued on the UI dispatcher. It marks the options as
                // downloaded and raises OptionsLoaded regardless of fireLoadEvent, so subscribers
                // still run with whatever section was selected.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                                           {
                                               OptionsDownloaded = true;
                                               if (optionsLoaded != null) optionsLoaded(AppConfig, null);
                                               SilverlightBI.Library.TalteVo.NotifyBox("Invalid Config file: " + ex.Message);
                                               if (AppConfig == null)
                                                   AppConfig = new Dictionary<string, string>();
                                               if (AppConfigs == null)
                                                   AppConfigs = new Dictionary<int, Dictionary<string, string>>();
                                           }
                    );
            }

        }
       
        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // With a debugger attached, the exception is left unhandled; otherwise it is marked
            // handled and reported asynchronously.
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
                // Double quotes become single quotes and CRLF becomes a literal "\n", so the text
                // fits in the JavaScript string literal. For example, Bad "x"<CRLF>at becomes Bad
                // 'x'\nat.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", "\\n");
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
