using System;
using System.ServiceModel;
using System.Windows;
using SilverlightBI.Helpers;

namespace SilverlightBI
{
    /// <summary>What the viewers' own report-server clients take from the application.</summary>
    public partial class App
    {
        /// <summary>How often a failed report-server call is sent again (the reports helpers' setting).</summary>
        public static int RequestRetries
        {
            get { return ReportsHelper.RequestRetries; }
        }

        /// <summary>The report designers' skin (ReportOptions.Themes), the setting SsrsTheme.</summary>
        public string SsrsTheme
        {
            get { return GetAppConfigValue<string>("SsrsTheme", "Default"); }
        }

        /// <summary>Transport security when the application or the portal's services are reached over https.</summary>
        public BasicHttpSecurityMode SecurityMode
        {
            get
            {
                return Current.Host.Source.Scheme == Uri.UriSchemeHttps || ServicesEndpoint.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
                    ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None;
            }
        }
    }
}
