/*
 * Holds static shared state and lookups for the report tree, plus argument and rights checks for
 * report storage operations. CreateInstance picks the storage-specific helper from the app's
 * configured storage kind. The loaded tree lives in the static ItemsSource, whose first element
 * serves as RootItem. The Get...Item lookups start from RootItem, or from a given item, and find
 * well-known folders by path, virtual path, ID or display name, with rules that differ between
 * report-server and SQL Server storage. GetDefaultsItem and GetUserOptionsItem search inside the
 * folder returned by GetMyReportsItem.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using TeltaTia;
using SilverlightBI.Library;

namespace SilverlightBI.Helpers
{
    /// <summary>
    /// Abstract, so it is never instantiated itself; all of its fields are static and therefore
    /// shared by every caller and every derived instance.
    /// </summary>
    public abstract class ReportsHelper
    {
        /// <summary>
        /// Raised through RaiseListChildrenInitializedEvent, and handlers receive the error, if
        /// any, and the tree item in CompletedEventArgs. Being static, a subscription stays
        /// attached until it is removed explicitly.
        /// </summary>
        public static event EventHandler<CompletedEventArgs<ReportTreeItem>> ListChildrenInitializedEvent;
        protected static void RaiseListChildrenInitializedEvent(object sender, Exception error, ReportTreeItem reportItem)
        {
            ListChildrenInitializedEvent.RaiseEvent(sender, error, reportItem);
        }

        /// <summary>
        /// A companion static event raised through RaiseListChildrenCompletedEvent with the same
        /// sender, error and item arguments.
        /// </summary>
        public static event EventHandler<CompletedEventArgs<ReportTreeItem>> ListChildrenCompletedEvent;
        protected static void RaiseListChildrenCompletedEvent(object sender, Exception error, ReportTreeItem reportItem)
        {
            ListChildrenCompletedEvent.RaiseEvent(sender, error, reportItem);
        }

        public static int RequestRetries = 1; //Retry once after a failure

        /// <summary>
        /// An ObservableCollection, so bound views see items being added and removed; its first
        /// element is treated as the tree root.
        /// </summary>
        protected static ObservableCollection<ReportTreeItem> _itemsSource = new ObservableCollection<ReportTreeItem>();
        protected static ReportTreeItem _lastLoadedItem = null;
        /// <summary>
        /// These static dictionaries are keyed by string and are not filled anywhere in this class;
        /// it only hands them out.
        /// </summary>
        public static Dictionary<string, string> ServerVersions = new Dictionary<string, string>();
        private static Dictionary<string, Dictionary<string, string>> _SystemProperties = new Dictionary<string, Dictionary<string, string>>();
        private static Dictionary<string, List<string>> _SystemPermissions = new Dictionary<string, List<string>>();
        /// <summary>
        /// Returns the same collection instance rather than a copy, so changes made through it
        /// change the shared tree.
        /// </summary>
        public static ObservableCollection<ReportTreeItem> ItemsSource { get { return _itemsSource; } }
        /// <summary>
        /// Null until at least one item has been added, which is why the lookups below check for a
        /// missing root first.
        /// </summary>
        public static ReportTreeItem RootItem { get { return ItemsSource.Count > 0 ? ItemsSource[0] : null; } }
        /// <summary>
        /// The setter is protected, so only this class and its subclasses can replace the event
        /// object.
        /// </summary>
        public static ManualResetEvent LoadingReports { get; protected set; }

        public static Dictionary<string, Dictionary<string, string>> SystemProperties
        {
            get
            {
                return _SystemProperties;
            }
        }

        public static Dictionary<string, List<string>> SystemPermissions
        {
            get
            {
                return _SystemPermissions;
            }
        }

        static ReportsHelper()
        {
            // Created in the signalled state, so code waiting on it does not block until something
            // resets it.
            LoadingReports = new ManualResetEvent(true);
        }

        public static IReportsHelper CreateInstance()
        {
            //Create the report storage helper
            IReportsHelper helper = null;
            // Returns null when the configured storage is neither SQL Server nor report server, so
            // callers must handle a null helper.
            if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.SQLServer)
                helper = new ReportsHelperSQL();
            else if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer)
                helper = new ReportsHelperSSRS();
            return helper;
        }

        public static ReportTreeItem GetPublicReportsItem(ReportTreeItem reportItem = null)
        {
            ReportTreeItem publicReportsTreeItem = null;
            // Falls back to the root item; if no tree is loaded yet, the lookup returns null.
            if (reportItem == null)
                reportItem = ReportsHelper.RootItem;
            if (reportItem == null)
                return null;

            var showPublicReportsFolder = App.TheApp.GetAppConfigValue("ShowPublicReportsFolder", true);
            // When the folder is hidden by configuration (it is shown by default), the lookup
            // returns null even if the folder exists.
            if (!showPublicReportsFolder)
                return null;
            // Example: the setting 'Clients/%CustomerName%/Public' for a customer named 'North'
            // becomes '/Clients/North/Public', and an empty setting gives '/Public Reports'.
            // Without a customer name the placeholder stays in the path literally.
            var folderScheme = App.TheApp.GetAppConfigValue("PublicReportsFolderScheme", string.Empty);
            if (string.IsNullOrEmpty(folderScheme)) folderScheme = "/Public Reports";
            if (!folderScheme.StartsWith("/")) //make sure we keep the leading "/" 
                folderScheme = "/" + folderScheme;
            if (App.TheApp.LoginHelper.User.Customer != null && !string.IsNullOrEmpty(App.TheApp.LoginHelper.User.Customer.Name))
            {
                folderScheme = folderScheme.Replace("%CustomerName%", App.TheApp.LoginHelper.User.Customer.Name);
            }
            // Only folders match, and the comparison ignores case, so a scheme of '/public
            // reports' finds '/Public Reports'.
            publicReportsTreeItem = reportItem.Find(x => x.IsFolder && string.Equals(x.Path, folderScheme, StringComparison.OrdinalIgnoreCase), true);
            return publicReportsTreeItem;
        }

        public static ReportTreeItem GetSharedReportsItem(ReportTreeItem reportItem = null)
        {
            ReportTreeItem sharedReportsTreeItem = null;
            if (reportItem == null)
                reportItem = ReportsHelper.RootItem;
            if (reportItem == null)
                return null;

            var showSharedReportsFolder = App.TheApp.GetAppConfigValue("ShowSharedReportsFolder", true);
            if (!showSharedReportsFolder)
                return null;

            string folderScheme = "/Shared Reports"; //default
            folderScheme = "/Shared Reports";//default
            // Administrators always get '/Shared Reports' whatever the scheme setting says; only
            // other users get the configured scheme with the slash and customer-name rules
            // applied.
            if (!App.TheApp.LoginHelper.User.IsAdmin)
            {
                folderScheme = App.TheApp.GetAppConfigValue("SharedReportsFolderScheme", "/Shared Reports");
                if (!folderScheme.StartsWith("/")) //make sure we keep the leading "/" 
                    folderScheme = "/" + folderScheme;
                if (App.TheApp.LoginHelper.User.Customer != null && !string.IsNullOrEmpty(App.TheApp.LoginHelper.User.Customer.Name))
                    folderScheme = folderScheme.Replace("%CustomerName%", App.TheApp.LoginHelper.User.Customer.Name);
            }
            sharedReportsTreeItem = reportItem.Find(x => x.IsFolder && string.Equals(x.Path, folderScheme, StringComparison.OrdinalIgnoreCase), true);
            return sharedReportsTreeItem;
        }

        public static ReportTreeItem GetUsersFoldersItem()
        {
            if (ReportsHelper.RootItem == null)
                return null;
            ReportTreeItem usersFoldersItem = null;
            string rootFolder = "";
            // The customer name becomes the top folder for report-server storage: customer 'North'
            // gives '/North/Users Folders', and no customer gives '/Users Folders'. The SQL Server
            // branch does not use this prefix.
            if (App.TheApp.LoginHelper.User.Customer != null && !string.IsNullOrEmpty(App.TheApp.LoginHelper.User.Customer.Name))
            {
                rootFolder = "/" + App.TheApp.LoginHelper.User.Customer.Name;
            }

            if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer)
            {
                usersFoldersItem = ReportsHelper.RootItem.Find(x => x.IsFolder && string.Equals(x.Path, rootFolder + UsersFoldersFolderName, StringComparison.OrdinalIgnoreCase), true);

            }
            else if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.SQLServer)
            {
                // SQL Server storage finds this folder by ID 4 rather than by path and then steps
                // down to its first child; a folder with no children yields null.
                usersFoldersItem = ReportsHelper.RootItem.Find(x => x.IsFolder && x.ID == 4, true);
                if (usersFoldersItem != null)
                {
                    usersFoldersItem = usersFoldersItem.Children.Count > 0 ? usersFoldersItem.Children[0] : null;//We might have a customer named "Users Folders". If this occures, then it would have been retrieved first, and then we need to choose the [0] which would be the root folder
                }
            }
            return usersFoldersItem;

        }

        /// <summary>
        /// Both names keep the leading slash so they can be joined directly into paths; the folder
        /// validations strip the slash to compare bare names.
        /// </summary>
        internal static string MyReportsFolderName { get { return "/My Reports"; } }
        internal static string UsersFoldersFolderName { get { return "/Users Folders"; } }

        public static ReportTreeItem GetMyReportsItem()
        {
            ReportTreeItem myReportsTreeItem = null;
            if (ReportsHelper.RootItem == null)
                return null;

            if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer)
            {
                // For report-server storage, the fixed folder name is matched against VirtualPath,
                // not Path.
                string myReportsPath = ReportsHelper.MyReportsFolderName; //local path definition for lambda usage.

                myReportsTreeItem = ReportsHelper.RootItem.Find(x => x.IsFolder && string.Equals(x.VirtualPath, myReportsPath, StringComparison.OrdinalIgnoreCase), true);
                if (myReportsTreeItem == null)
                {
                    // Any failure while parsing the configured endpoint is swallowed, which leaves
                    // the result null.
                    try
                    {
                        System.Uri sourceUri = new System.Uri(App.TheApp._SSRSEndpoint);
                        if (sourceUri.Host.EndsWith("teltatia.com"))
                            myReportsTreeItem = ReportsHelper.RootItem.Find(x => x.IsFolder && string.Equals(x.VirtualPath, MyReportsFolderName, StringComparison.OrdinalIgnoreCase), true);
                    }
                    catch
                    { }
                }
            }
            else if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.SQLServer)
            {
                // Example: the user 'jdoe' gives '/Users Folders/jdoe/My Reports', matched against
                // Path while ignoring case.
                string myReportsFullPath = string.Format(ReportsHelper.UsersFoldersFolderName + "/{0}" + ReportsHelper.MyReportsFolderName, App.TheApp.LoginHelper.User.UserName);
                myReportsTreeItem = ReportsHelper.RootItem.Find(x => x.IsFolder && string.Equals(x.Path, myReportsFullPath, StringComparison.OrdinalIgnoreCase), true);
            }
            return myReportsTreeItem;
        }


        public static ReportTreeItem GetDefaultsItem()
        {
            if (ReportsHelper.RootItem == null)
                return null;
            ReportTreeItem defaultsTreeItem = null;
            // Defaults are searched only inside My Reports, so if that folder is missing, no
            // defaults item is found.
            ReportTreeItem myReportsTreeItem = GetMyReportsItem();
            if (myReportsTreeItem != null)
            {
                if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer)
                {
                    // Here the child is matched on its full Path '/My Reports/Defaults.xml', even
                    // though the folder itself was found by VirtualPath.
                    defaultsTreeItem = myReportsTreeItem.FindChild(x => string.Equals(x.Path, ReportsHelper.MyReportsFolderName + "/Defaults.xml", StringComparison.OrdinalIgnoreCase), true);

                }
                else if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.SQLServer)
                {
                    // SQL Server storage instead keeps the defaults as a hidden child whose
                    // display name is 'Defaults'.
                    defaultsTreeItem = myReportsTreeItem.FindChild(x => x.IsHidden && string.Equals(x.DisplayName, "Defaults", StringComparison.OrdinalIgnoreCase), true);

                }
            }
            return defaultsTreeItem;
        }

        public static ReportTreeItem GetUserOptionsItem()
        {
            if (ReportsHelper.RootItem == null)
                return null;
            ReportTreeItem defaultsTreeItem = null;
            ReportTreeItem myReportsTreeItem = GetMyReportsItem();
            if (myReportsTreeItem != null)
            {
                if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer)
                {
                    // A match on either Path or VirtualPath is accepted, whereas the defaults
                    // lookup checks Path only.
                    defaultsTreeItem = myReportsTreeItem.FindChild(x => x.Path.EqualsX(ReportsHelper.MyReportsFolderName + "/BIPortalOptions.xml", StringComparison.OrdinalIgnoreCase) || x.VirtualPath.EqualsX(ReportsHelper.MyReportsFolderName + "/BIPortalOptions.xml", StringComparison.OrdinalIgnoreCase), true);
                }
                else if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.SQLServer)
                {
                    // SQL Server storage keeps the options as a hidden child with the display name
                    // 'BIPortalOptions', matched while ignoring case.
                    defaultsTreeItem = myReportsTreeItem.FindChild(x => x.IsHidden && string.Equals(x.DisplayName, "BIPortalOptions", StringComparison.OrdinalIgnoreCase), true);
                }
            }
            return defaultsTreeItem;
        }

        public static string GetMyReportsFolderPath()
        {
            ReportTreeItem myReportsItem = GetMyReportsItem();
            // When the folder exists, its Path is returned as is, whatever its value; string.Empty
            // comes back only when no My Reports folder is found.
            if (myReportsItem != null)
                if (!string.IsNullOrEmpty(myReportsItem.Path))
                {
                    return myReportsItem.Path;
                }
                else
                {
                    return myReportsItem.Path;
                }
            return string.Empty;
        }

        public static bool IsBIPortalEmailService
        {
            get
            {
                // Read from configuration on every access, with false passed as the fallback
                // value.
                return App.TheApp.GetAppConfigValue("BIPortalUseEmailService", false);
            }
        }

        public static bool IsReportServerStorage
        {
            get
            {
                // These storage flags forward to the application each time, so they follow its
                // current configuration.
                return App.TheApp.IsReportServerStorage;
            }
        }

        public static bool IsSQLServerStorage
        {
            get
            {
                return App.TheApp.IsSQLServerStorage;
            }
        }
        #region Validations
        /// <summary>
        /// Accepts any parent, null included.
        /// </summary>
        protected void ListChildrenValidation(ReportTreeItem parentFolderItem)
        {//Nothing to check here
        }

        /// <summary>
        /// Each validation throws a plain Exception on its first failing check and otherwise
        /// returns normally, so the order of the checks decides which message the caller sees; a
        /// missing item is reported before missing rights.
        /// </summary>
        protected void DeleteItemValidation(ReportTreeItem reportItem)
        {
            //Check the report item
            if (reportItem == null)
                throw new Exception("Missing report item");
            if (!reportItem.CanDelete)
                throw new Exception("Insufficient security rights to perform this operation");
            //everything OK
        }

        protected void DeleteItemsValidation(IEnumerable<ReportTreeItem> reportItems)
        {
            //Check the report items
            if (reportItems == null || reportItems.Count() == 0)
                throw new Exception("Missing items to delete");
            // If any single item lacks delete rights, the whole batch is rejected. The sequence is
            // enumerated more than once, so a lazily built query runs again on each pass.
            var wrongs = reportItems.Where(item => !item.CanDelete);
            if (wrongs.Count() > 0)
                throw new Exception("Insufficient security rights to perform this operation");
            //everything OK
        }

        /// <summary>
        /// Only the parent folder and its create right are checked; the remaining arguments are not
        /// inspected.
        /// </summary>
        protected void CreateItemValidation(ReportTreeItem folderItem, int configurationId, string reportName, string reportDescription, byte[] reportDefinition, ReportTreeItemType type, bool hidden, bool isDefault, bool isCompressed, string extension)
        {
            //Check the report item
            if (folderItem == null)
                throw new Exception("Missing parent folder item");
            if (!folderItem.CanCreateReport)
                throw new Exception("Insufficient security rights to perform this operation");
            //everything OK
        }

        /// <summary>
        /// Covers both updating an existing report (reportItem set) and saving a new one into a
        /// folder (reportItem null, parentFolderItem set); at least one of the two must be given.
        /// </summary>
        protected void SaveReportValidation(ReportTreeItem reportItem, ReportTreeItem parentFolderItem, int configurationId, string reportName, string reportDescription, byte[] reportDefinition, ReportTreeItemType type, bool isHidden, bool isDefault, bool isCompressed, string extension)
        {
            //Check arguments
            if (reportItem == null && parentFolderItem == null)
                throw new Exception("Missing report and folder item");
            if (reportItem != null && reportItem.IsFolder)
                throw new Exception("Cannot save a folder as a report");
            if (parentFolderItem != null && !parentFolderItem.IsFolder)
                throw new Exception("Parent item is not a folder");
            // Update rights are checked only when an existing report is passed.
            if (reportItem != null && !reportItem.CanUpdate)
                throw new Exception("Insufficient security rights to perform this operation");
            //everything OK
        }

        protected void CopyReportValidation(ReportTreeItem reportItem, ReportTreeItem destinationFolderItem, bool updateDestinationFolder = true)
        {
            //Check the report and destination folder items
            if (reportItem == null)
                throw new Exception("Missing report item");
            if (destinationFolderItem == null)
                throw new Exception("Missing destination folder item");
            // Requires create rights on the destination and read rights on the source report.
            if (!destinationFolderItem.CanCreateReport || !reportItem.CanRead)
                throw new Exception("Insufficient security rights to perform this operation");
            //everything OK
        }

        /// <summary>
        /// Checks only that the batch is non-empty and that the destination accepts new reports;
        /// the individual items are not inspected.
        /// </summary>
        protected void CopyReportsValidation(IEnumerable<ReportTreeItem> reportItems, ReportTreeItem destinationFolderItem)
        {
            //Check the report items and destination folder item
            if (reportItems == null || reportItems.Count() == 0)
                throw new Exception("Missing report item(s)");
            if (destinationFolderItem == null)
                throw new Exception("Missing destination folder item");
            if (!destinationFolderItem.CanCreateReport)
                throw new Exception("Insufficient security rights to perform this operation");
            //everything OK
        }

        /// <summary>
        /// A move requires create rights on the destination; the source item only has to be
        /// present.
        /// </summary>
        protected void MoveReportValidation(ReportTreeItem reportItem, ReportTreeItem destinationFolderItem, bool updateDestinationFolder = true)
        {
            //Check the report and destination folder items
            if (reportItem == null)
                throw new Exception("Missing report item");
            if (destinationFolderItem == null)
                throw new Exception("Missing destination folder item");
            if (!destinationFolderItem.CanCreateReport)
                throw new Exception("Insufficient security rights to perform this operation");
            //everything OK
        }

        protected void MoveReportsValidation(IEnumerable<ReportTreeItem> reportItems, ReportTreeItem destinationFolderItem)
        {
            //Check the report items and destination folder item
            if (reportItems == null || reportItems.Count() == 0)
                throw new Exception("Missing report items");
            if (destinationFolderItem == null)
                throw new Exception("Missing destination folder item");
            if (!destinationFolderItem.CanCreateReport)
                throw new Exception("Insufficient security rights to perform this operation");
            //everything OK
        }

        protected void GetReportDefinitionValidation(ReportTreeItem reportItem)
        {
            //Check the report, report definition configuration and destination folder items
            if (reportItem == null)
                throw new Exception("Missing report item");
            if (!reportItem.CanRead)
                throw new Exception("Insufficient security rights to perform this operation");
            //everything OK
        }

        protected void CreateFolderValidation(ReportTreeItem parentItem, int customerId, string folderName, string folderDescription)
        {
            //Check the parent item
            if (parentItem == null)
                throw new Exception("Missing parent folder item");
            if (!parentItem.CanCreateFolder)
                throw new Exception("Insufficient security rights to perform this operation");
            // Compares the name against 'My Reports' without the slash and ignoring case: 'my
            // reports' is rejected, while 'My Reports 2' or a blank name passes this check.
            if (!string.IsNullOrWhiteSpace(folderName) && string.Equals(folderName, MyReportsFolderName.Replace("/", ""), StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("Folder with name 'My Reports' cannot be created because it is a preserved word in the storage system.");
            }
            //everything OK
        }

        protected void SaveFolderValidation(ReportTreeItem folderItem, ReportTreeItem parentFolderItem, int customerId, string folderName, string folderDescription)
        {
            //Check the folder and parent folder items
            if (folderItem == null && parentFolderItem == null)
                throw new Exception("Missing folder or parent folder item");
            // Update rights are required only when an existing folder is passed.
            if (folderItem != null && !folderItem.CanUpdate)
                throw new Exception("Insufficient security rights to perform this operation");
            // Applies the same reserved-name rule as folder creation to the name given on save.
            if (!string.IsNullOrWhiteSpace(folderName) && string.Equals(folderName, MyReportsFolderName.Replace("/", ""), StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("You cannot create a folder named 'My Reports'. It is a key word in the storage system.");
            }
            //everything OK
        }

        protected void GetItemAttributesValidation(object reportId)
        {//Nothing to check here
        }

        /// <summary>
        /// Only the item's presence is checked; no rights are required here.
        /// </summary>
        protected void GetItemPermissionsValidation(ReportTreeItem reportItem)
        {
            //Check the report item
            if (reportItem == null)
                throw new Exception("Missing report item");
            //everything OK
        }

        /// <summary>
        /// Rejects a null or empty sequence; Count() walks the whole sequence to decide.
        /// </summary>
        protected void GetItemsPermissionsValidation(IEnumerable<ReportTreeItem> reportItems)
        {
            //Check the report items
            if (reportItems == null || reportItems.Count() == 0)
                throw new Exception("Missing report items");
            //everything OK

        }
        #endregion
    }

}
