using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using SilverlightBI.Helpers;

namespace SilverlightBI
{
    /// <summary>
    /// What the shell (MainPage, its panels and header's windows) reads of the application: the authentication
    /// mode, the portal's root address (the folder above ClientBin that the xap comes from) and the settings of
    /// the panels (SilverlightBI.xap.xml, or the user's own from GetUserAppSettings).
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Puts MainPage in the root Grid once the settings and the authentication mode are known (its
        /// log-in starts when it loads); settings read again later (after a log-out) keep the page there.
        /// </summary>
        private void ShowMainPage()
        {
            var root = RootVisual as Grid;
            if (root == null || root.Children.OfType<MainPage>().Any())
                return;
            // The themes the options offer (Themes/AvailableThemes.txt, shipped in the xap).
            ThemesHelper.LoadAllAvailableThemes();
            root.Children.Add(new MainPage());
        }

        /// <summary>The panel maximized after log-in (a panel's Name, e.g. "ReportsBrowser"); the last one when none.</summary>
        public string DefaultPanel
        {
            get { return GetAppConfigValue<string>("DefaultPanel", ""); }
        }

        /// <summary>The analysis server's XMLA address of the cube designer (and of data mining when DMEndpoint is not set).</summary>
        public string CDEndpoint
        {
            get { return GetAppConfigValue<string>("CDEndpoint", ""); }
        }

        /// <summary>The analysis server's XMLA address of the data-mining panel.</summary>
        public string DMEndpoint
        {
            get { return GetAppConfigValue<string>("DMEndpoint", ""); }
        }

        /// <summary>The analysis view asks for the perspective through the host (MainPage.BIControl_Connect).</summary>
        public bool UseCustomConnectDialog
        {
            get { return GetAppConfigValue<bool>("UseCustomConnectDialog", false); }
        }

        /// <summary>The host's perspective picker lists the configurations (else the XMLA connection dialog).</summary>
        public bool UseSimpleConnectDialog
        {
            get { return GetAppConfigValue<bool>("UseSimpleConnectDialog", false); }
        }

        public bool UseContextFilter
        {
            get { return GetAppConfigValue<bool>("UseContextFilter", false); }
        }

        /// <summary>A loaded analysis takes the settings' values over the report's (OverwriteValuesFromXapXml).</summary>
        public bool OverwriteValues
        {
            get { return GetAppConfigValue<bool>("OverwriteValuesFromXapXml", false); }
        }

        /// <summary>The user interface's culture (e.g. "en-US"), which the settings' or the user's Language chose.</summary>
        public string Language
        {
            get { return Thread.CurrentThread.CurrentUICulture.Name; }
        }

        /// <summary>The user interface's language as two letters, e.g. "en".</summary>
        public string LanguageID
        {
            get { return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName; }
        }

        /// <summary>Sets a setting in the active configuration and, with inAllConfigs, in every configuration.</summary>
        public void SetAppConfigValue(string key, string value, bool inAllConfigs)
        {
            AppConfig[key] = value;
            if (!inAllConfigs)
                return;
            foreach (var config in AppConfigs.Values.Where(c => c != null))
                config[key] = value;
        }

        /// <summary>The report server's address the report designers work against (SSRSEndpoint without its page).</summary>
        public string SSRSUri
        {
            get { return SilverlightSSRS.ReportSession.ServerUrl(SSRSEndpoint); }
        }

        /// <summary>Size (pixels) and JPEG quality of the thumbnails saved with a report (settings ThumbnailWidth, ThumbnailHeight, ThumbnailCompressionRatio).</summary>
        public static double ThumbnailWidth
        {
            get { return TheApp.GetAppConfigValue<double>("ThumbnailWidth", 160); }
        }

        public static double ThumbnailHeight
        {
            get { return TheApp.GetAppConfigValue<double>("ThumbnailHeight", 120); }
        }

        public static int ThumbnailCompressionRatio
        {
            get { return TheApp.GetAppConfigValue<int>("ThumbnailCompressionRatio", 75); }
        }

        public bool IsWindowsAuthenticationMode
        {
            get { return AuthenticationMode == AuthenticationModeEnum.Windows; }
        }

        /// <summary>The portal's root without the closing slash, e.g. "http://host/BIPortal" for http://host/BIPortal/ClientBin/SilverlightBI.xap.</summary>
        public string WebRootUrl
        {
            get { return new Uri(Current.Host.Source, "../").AbsoluteUri.TrimEnd('/'); }
        }
    }
}
