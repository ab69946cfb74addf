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

        /// <summary>The user's language (the setting Language, e.g. "en-US"), for the analysis views.</summary>
        public string Language
        {
            get { return GetAppConfigValue<string>("Language", ""); }
        }

        /// <summary>Whether an analysis report opened in the BI panel takes the values of the settings over its own
        /// (the setting OverwriteValues).</summary>
        public bool OverwriteValues
        {
            get { return GetAppConfigValue<bool>("OverwriteValues", false); }
        }

        /// <summary>Whether the analysis views connect through the host's own dialog (the setting UseCustomConnectDialog).</summary>
        public bool UseCustomConnectDialog
        {
            get { return GetAppConfigValue<bool>("UseCustomConnectDialog", true); }
        }

        /// <summary>The report designers' skin (ReportOptions.Themes), the setting SsrsTheme.</summary>
        public string SsrsTheme
        {
            get { return GetAppConfigValue<string>("SsrsTheme", "Default"); }
        }

        /// <summary>Whether the available values of a report's parameters are filtered by the user's context
        /// (the members with data for the user), the setting UseContextFilter.</summary>
        public bool UseContextFilter
        {
            get { return GetAppConfigValue<bool>("UseContextFilter", false); }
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
