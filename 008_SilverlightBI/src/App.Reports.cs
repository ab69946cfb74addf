using System.Collections.ObjectModel;
using SilverlightBI.Helpers;
using SilverlightBI.Library;

namespace SilverlightBI
{
    /// <summary>The application's reports tree and the settings of its reports storage.</summary>
    public partial class App
    {
        /// <summary>The root item of the reports tree; null until the tree is loaded.</summary>
        public ReportTreeItem ReportTreeRootItem
        {
            get { return ReportsHelper.RootItem; }
        }

        /// <summary>The items at the top of the reports tree (its root).</summary>
        public ObservableCollection<ReportTreeItem> ReportTreeItemsSource
        {
            get { return ReportsHelper.ItemsSource; }
        }

        /// <summary>Whether reports are saved compressed (the setting CompressReportBeforeSaving).</summary>
        public bool CompressReportBeforeSaving
        {
            get { return GetAppConfigValue<bool>("CompressReportBeforeSaving", true); }
        }

        /// <summary>The culture report parameters' dates and numbers are written in: the user's (the options' language, set at log-in).</summary>
        public static System.Globalization.CultureInfo RegionalCulture
        {
            get { return System.Globalization.CultureInfo.CurrentCulture; }
        }

        /// <summary>The report server's address as the setting gives it.</summary>
        public string _SSRSEndpoint
        {
            get { return SSRSEndpoint; }
        }
    }
}
