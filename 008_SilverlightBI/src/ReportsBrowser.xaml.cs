/*
 * Shows the report folders in three navigation lists (public, shared and my reports), hiding the
 * public or shared list and the create and subscription buttons according to app config values. On
 * construction it hooks each list's events and calls LoadReports, which fetches the report tree
 * once if the app has none yet and then binds every list to its folder item. Double-clicking a
 * report raises ItemDoubleClicked and opens the item in the docked panel named "ActiveReports",
 * which it then maximizes. The search box pushes one filter string to all three lists, and the
 * buttons open report creation, report management or the subscriptions dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TeltaTia;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using SilverlightBI.Controls;

namespace SilverlightBI
{
    public partial class ReportsBrowser : UserControl
    {
        /// <summary>
        /// Docked panels supplied by the host; both the double-click handler and the create button
        /// search this collection for the panel named "ActiveReports".
        /// </summary>
        private ObservableCollection<DragDockPanel> _panels;
        /// <summary>
        /// Folder IDs are stored only when a list is first initialized in BindReportsToListBoxes;
        /// later rebinds leave them unchanged.
        /// </summary>
        object _publicReportsTreeItemID;
        object _sharedReportsTreeItemID;
        object _myReportsTreeItemID;
        public ReportTreeItem CurrentReport { get; set; }
        /// <summary>
        /// Raised before the item is opened in the ActiveReports panel, so it fires even when that
        /// panel cannot be found.
        /// </summary>
        public event GenericEventHandler<ReportTreeItem> ItemDoubleClicked;
        public event GenericEventHandler<IEnumerable<ReportTreeItem>> SelectionChanged;
        public ReportsBrowser(ObservableCollection<DragDockPanel> panels)
        {
            InitializeComponent();
            // Add labels to navigation controls array (after they are initialized)... 
            NavigationControls = new [] { lstPublicReports, lstSharedReports, lstMyReports };
            // Hide Public Reports?
            bool bShowPublicReportsFolder = App.TheApp.GetAppConfigValue<bool>("ShowPublicReportsFolder", true);
            // Collapsing the list alone would leave an empty column, so the column width is also
            // set to zero to give its space to the other lists.
            if (!bShowPublicReportsFolder)
            {
                lstPublicReports.Visibility = Visibility.Collapsed;
                ContentGrid.ColumnDefinitions[0].Width = new GridLength(0);
            }
            // Hide Shared Reports?
            bool bShowSharedReportsFolder = App.TheApp.GetAppConfigValue<bool>("ShowSharedReportsFolder", true);
            if (!bShowSharedReportsFolder)
            {
                lstSharedReports.Visibility = Visibility.Collapsed;
                ContentGrid.ColumnDefinitions[1].Width = new GridLength(0);
            }
            // Get labels from settings, use default values if not available...
            lstPublicReports.ScopeName = TalteVo.Translate("rsPublicReports", lstPublicReports.ScopeName);
            lstSharedReports.ScopeName = TalteVo.Translate("rsSharedReports", lstSharedReports.ScopeName);
            lstMyReports.ScopeName = TalteVo.Translate("rsMyReports", lstMyReports.ScopeName);
            // Initialize report operation buttons (also get labels from settings, use default values if not available)...
            btnCreateNewReport.Content = TalteVo.Translate("rsCreateNewReport", "Create New Report");
            btnManageReports.Content = TalteVo.Translate("rsManageReports", "Manage Reports");
            btnManageSubscriptions.Content = TalteVo.Translate("rsManageSubscriptions", "Manage Report Subscriptions");
            // Is current user allowed to create new reports?
            var strCanCreateReportMask = App.TheApp.GetAppConfigValue<string>("BIPortalCanCreateReportMask", "");
            // Create is shown when the mask contains at least one '1'; with the default empty
            // string it stays hidden.
            this.spnlCreateNewReport.Visibility = strCanCreateReportMask.IndexOf('1') >= 0 ? Visibility.Visible : Visibility.Collapsed;
            // Is email service is available?
            var bUseEmailService = App.TheApp.GetAppConfigValue<bool>("BIPortalUseEmailService", false);
            this.spnlManageSubscriptions.Visibility = bUseEmailService ? Visibility.Visible : Visibility.Collapsed;
            //  other...
            _panels = panels;
            // Handlers are attached before LoadReports runs, so errors raised while the lists bind
            // are already routed to lst_OnError.
            foreach (var lst in NavigationControls)
            {
                lst.OnError += lst_OnError;
                lst.OnItemDoubleClick += lst_OnItemDoubleClick;
                lst.OnSelectionChanged += lst_OnSelectionChanged;
            }
            // Only errors thrown synchronously while starting the load are caught here;
            // asynchronous failures are reported by the completion handler in LoadReports.
            try
            {
                LoadReports();
            }
            catch (Exception ex)
            {
                SetProgress(false);
                MessageWindow.ShowError(ex, "Init");
            }
        }
        private void lst_OnItemDoubleClick(object sender, CompletedEventArgs e)
        {
            // Results that are not ReportTreeItem instances are ignored without raising any event.
            var item = e.Result as ReportTreeItem;
            if (null == item) return;
            if (ItemDoubleClicked != null)
                ItemDoubleClicked(this, ItemDoubleClicked.CreateEventArgs(item));
            if (null == _panels) return;
            var panel = _panels.FirstOrDefault(x => (x.Name == "ActiveReports"));
            if (null == panel) return;
            // The panel content must be a ContentPresenter wrapping an ActiveReports control; any
            // other content makes this cast throw.
            var browser = (ActiveReports)((ContentPresenter)panel.Content).Content;
            // By design, disallow creating new tab on double clicking item...
            browser.CanAddEmptyReport = false;
            browser.ShowItem(item);
            panel.Maximize();
            browser.CanAddEmptyReport = true;
        }
        private void lst_OnSelectionChanged(object sender, GenericEventArgs<IEnumerable<ReportTreeItem>> e)
        {
            if (null != SelectionChanged)
                SelectionChanged(this, e);
        }
        private void ReportsGridSplitter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private double prevReportsGridSplitterBottomRowPos;

#region [[--- BI props ---]]
        private ReportsNavigationUserControl[] NavigationControls;
#endregion [[--- BI props ---]]

        #region Data

        /// <summary>
        /// Runs in two passes when the tree is missing: the first pass requests it, and the
        /// completion handler calls LoadReports again, which now takes the binding branch. If the
        /// request succeeds but the root item is still null, nothing is bound and no retry is made.
        /// </summary>
        private void LoadReports()
        {
            if (null == App.TheApp.ReportTreeRootItem)
            {
                var hlpr = ReportsHelper.CreateInstance();
                hlpr.ListChildrenCompleted += (s, e) =>
                {
                    try
                    {
                        if (null != e.Error)
                            MessageWindow.ShowError(e.Error, "Load Reports");
                        else if(App.TheApp.ReportTreeRootItem != null)
                            LoadReports();
                    }
                    finally { SetProgress(false); }
                };
                // Starts the asynchronous request; the handler registered above runs when it
                // completes.
                hlpr.ListChildren(null, null);
            }
            else
            {
                BindReportsToListBoxes(null);
            }
        }

        /// <summary>
        /// The filter is passed only to lists initialized during this call; lists that are already
        /// initialized just rebind, and later filtering goes through each list's Filter property. A
        /// null or empty items source returns before any list is touched.
        /// </summary>
        public void BindReportsToListBoxes(string filter)
        {
            if (null == App.TheApp.ReportTreeItemsSource
                || 0 == App.TheApp.ReportTreeItemsSource.Count)
                    return;
            ReportTreeItem treeItem;
         // Public reports
            if (false == lstPublicReports.IsControlInitialized)
            {
             // Public reports - find
                treeItem = ReportsHelper.GetPublicReportsItem(null);
                // If the folder is not found the list stays uninitialized, and the next call
                // searches for it again; BindReports is still called on it below.
                if (null != treeItem)
                {
                    _publicReportsTreeItemID = treeItem.ID;
                    lstPublicReports.InitializeControl(_publicReportsTreeItemID, filter);
                }
            }
            // Bind?
            lstPublicReports.BindReports();
         // Shared reports
            if (false == lstSharedReports.IsControlInitialized)
            {
             // Shared reports - find
                treeItem = ReportsHelper.GetSharedReportsItem(null);
                if (null != treeItem)
                {
                    _sharedReportsTreeItemID = treeItem.ID;
                    lstSharedReports.InitializeControl(_sharedReportsTreeItemID, filter);
                }
            }
            // Bind?
            lstSharedReports.BindReports();
         // My reports
            if (false == lstMyReports.IsControlInitialized)
            {
             // My reports - find...
                treeItem = ReportsHelper.GetMyReportsItem();
                if (null != treeItem)
                {
                    _myReportsTreeItemID = treeItem.ID;
                    lstMyReports.InitializeControl(_myReportsTreeItemID, filter);
                }
            }
            // Each list is bound in turn regardless of whether its folder item was found.
            lstMyReports.BindReports();
        }
        private void lst_OnError(object sender, CompletedEventArgs e)
        {
            // Events without an error object produce no message.
            if (null != e.Error) MessageWindow.ShowError(e.Error, null);
        }

        public void SetProgress(bool bShow)
        {
            // Does nothing when the app has no progress bar control.
            if (null != App.TheApp.ProgressBarControl) App.TheApp.ProgressBarControl.IsActive = bShow;
        }

        private void btnCreateNewReport_Click(object sender, RoutedEventArgs e)
        {
            if (null == _panels) return;
            var panel = _panels.FirstOrDefault(x => (x.Name == "ActiveReports"));
            if (null == panel) return;
            // Asks the ActiveReports control for a new report tab, then maximizes its panel;
            // nothing happens if the panel is missing.
            var browser = (ActiveReports)((ContentPresenter)panel.Content).Content;
            browser.OnCreateNewReportTabItem();
            panel.Maximize();
        }

        #endregion

        private void btnManageReports_Click(object sender, RoutedEventArgs e)
        {
            var reportsExplorer = new ReportsExplorer();
            reportsExplorer.ShowManageDialog();
        }

        private void btnManageSubscriptions_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new SubscriptionsEditor();
            // Opens the subscription editor as a 900 by 700 modal window with close, minimize and
            // restore buttons.
            RadWindowEx win = dlg.CreateWindow(TalteVo.Translate("rsMySubscriptions", "My Subscriptions")
                                            , "/SilverlightBI;component/Images/mysubscriptions.png"
                                            , 900
                                            , 700
                                            , RadWindowEx.SystemButtons.Close | RadWindowEx.SystemButtons.Minimize | RadWindowEx.SystemButtons.Restore);
            win.ShowDialog();
        }

        private void txtSearch_DoSearch(object sender, EventArgs e)
        {
            // An empty search box is turned into null, so clearing the text gives all three lists
            // a null filter.
            var searchString = string.IsNullOrEmpty(txtSearch.Text) ? null : txtSearch.Text;
            lstPublicReports.Filter = searchString;
            lstSharedReports.Filter = searchString;
            lstMyReports.Filter = searchString;
        }

    }
}
