/*
 * Hosts the application's main page, which wires report viewers, designers and the docking layout
 * to login, theme, saving and option-loading services. The constructor picks the view mode from
 * the query string: with a "ReportID" or "DashboardID" value it removes the docking layout, and
 * otherwise it hooks docking and report-tree events. The Loaded and Unloaded handlers subscribe
 * and unsubscribe the same login and theme handlers. The viewer handlers route busy, idle, error
 * and message events to per-viewer progress indicators and message windows. The save handlers send
 * report definitions and thumbnails to storage and raise SaveReportCompleted with the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using Telerik.Windows;
using Telerik.Windows.Controls;
using SilverlightBI.Library;
using SilverlightBI.Helpers;
using System.Windows.Threading;
using System.Windows.Browser;
using System.IO;
using System.IO.IsolatedStorage;
using System.ComponentModel;
using System.Windows.Resources;
using System.ServiceModel;
using System.ServiceModel.Channels;
using TeltaTia;
using MainControl = SilverlightOlap.MainControl;
using AppOptions = SilverlightOlap.AppOptions;
using ReportDesigner = SilverlightRSC.ReportDesigner;
using ReportsPreviewer = SilverlightBI.Views.ReportsPreviewer;

namespace SilverlightBI
{
    public partial class HomePage : UserControl, IOpenSave
    {
        /// <summary>
        /// Page-wide progress indicator over LayoutRoot; it is shown in the constructor and
        /// replaced, keeping its visibility, whenever the initial items are localized again.
        /// </summary>
        private ProgressIndicator ProgressWindow;
        private RadPaneGroup LastSelectedDocumentPaneGroup = null;
        private RadPane PropertiesPane = null;
        private DispatcherTimer timerMaintainSession;
        private MenuItem[] MainMenuItems;
        private List<SilverlightMaps.Map> processedMaps = new List<SilverlightMaps.Map>();
        /// <summary>
        /// Default logo image and link, kept as fields so the previous logo values are available
        /// when a custom logo is loaded.
        /// </summary>
        private ImageSource _prevAppLogoImageSource = new BitmapImage(new Uri("/SilverlightBI;component/Images/esslogo.png", UriKind.RelativeOrAbsolute));
        private Uri _prevAppLogoNavigationUri = new Uri("http://www.vendor.example");
        public static Boolean UseAdvancedFeatures
        {
            get;
            set;
        }

        /// <summary>
        /// True when the page shows one report or dashboard, without the docking layout; it is set
        /// once in the constructor and never changed afterwards.
        /// </summary>
        private Boolean IsSingleItemViewMode = false;
        public ReportsPreviewer ReportsPreviewer
        {
            get
            {
                // Looks up the pane that hosts a ReportsPreviewer; returns null when no such pane
                // exists or its content is of another type.
                RadPane pane = FindPane<ReportsPreviewer>();
                return (pane == null) ? null : pane.Content as ReportsPreviewer;
            }
        }
        private RadPropertyGrid PropertyGrid
        {
            // Null until PropertiesPane is assigned or when that pane holds something other than a
            // property grid.
            get { return (PropertiesPane == null) ? null : PropertiesPane.Content as RadPropertyGrid; }
        }
        private Boolean IsStandardViewMode
        {
            get { return !IsSingleItemViewMode; }
        }

        /// <summary>
        /// Raised after a save attempt, with true on success and false when saving failed or the
        /// item's folder was not found.
        /// </summary>
        private event EventHandler<GenericEventArgs<Boolean>> SaveReportCompleted;

        public HomePage()
        {
            // These static mode flags are set before InitializeComponent, so they are already in
            // place when the markup creates any of those controls.
            SilverlightSSRS.ReportViewer.InBIPMode = true;
            SilverlightRSC.RSCompanion.InBIPMode = true;
            SilverlightOlap.MainControl.InBIPMode = true;
            SilverlightDM.MainControl.InBIPMode = true;
            SilverlightRSC.RSCompanion.UseContextFilter = App.TheApp.UseContextFilter;

            InitializeComponent();

            // Either query-string value, if not blank, switches the page to single-item mode; the
            // default of null means an absent key counts as standard mode.
            IsSingleItemViewMode = App.GetQueryStringValue("ReportID", null).IsNotNullNorWhiteSpace() || App.GetQueryStringValue("DashboardID", null).IsNotNullNorWhiteSpace();

            ProgressWindow = new ProgressIndicator(LayoutRoot);
            // The indicator stays visible from construction until the login check and the first
            // load hide it.
            ProgressWindow.Show();

            Loaded += new RoutedEventHandler(HomePage_Loaded);
            Unloaded += new RoutedEventHandler(HomePage_Unloaded);
            KeyDown += new KeyEventHandler(HomePage_KeyDown);
            KeyUp += new KeyEventHandler(HomePage_KeyUp);


            btnLogout.Visibility = (App.TheApp.IsFormsAuthenticationMode) ? Visibility.Visible : Visibility.Collapsed; //hide logout button if windows authentication is used
            loadAppLogo("AppSettings/Logo.png", "AppSettings/LogoUrl.txt");

            // Menus, docking events and report-tree events are wired only in standard mode,
            // because the docking control is removed in single-item mode.
            if (IsStandardViewMode)
            {
                InitializeMainMenuItems();

                DockingControl.PreviewShowCompass += new EventHandler<Telerik.Windows.Controls.Docking.PreviewShowCompassEventArgs>(DockingControl_PreviewShowCompass);
                DockingControl.PreviewClose += new EventHandler<Telerik.Windows.Controls.Docking.StateChangeEventArgs>(DockingControl_PreviewClose);
                DockingControl.Close += new EventHandler<Telerik.Windows.Controls.Docking.StateChangeEventArgs>(DockingControl_Close);
                DockingControl.PaneStateChange += new EventHandler<RadRoutedEventArgs>(DockingControl_PaneStateChange);
                DockingControl.ActivePaneChanged += new EventHandler<Telerik.Windows.Controls.Docking.ActivePangeChangedEventArgs>(DockingControl_ActivePaneChanged);

                SilverlightBI.Helpers.ReportsHelper.ListChildrenInitializedEvent += new EventHandler<CompletedEventArgs<ReportTreeItem>>(ReportsHelper_ListChildrenInitializedEvent);
                SilverlightBI.Helpers.ReportsHelper.ListChildrenCompletedEvent += new EventHandler<CompletedEventArgs<ReportTreeItem>>(ReportsHelper_ListChildrenCompletedEvent);
            }
            else
            {
                // Removes the docking control from its parent grid so nothing of the multi-pane
                // layout is shown in single-item mode.
                if (DockingControl.Parent != null && DockingControl.Parent is Grid)
                {
                    ((Grid)DockingControl.Parent).Children.Remove(DockingControl);
                }
            }
        }

        private void HomePage_Loaded(object sender, RoutedEventArgs e)
        {
            // A non-blank "hash" query value opens the change-password window instead; in that
            // case no login or theme handlers are subscribed and no login check starts.
            String hash = App.GetQueryStringValue("hash", null);
            if (!String.IsNullOrWhiteSpace(hash))
            {
                App.TheApp.LoginHelper.ShowChangePasswordWindow(false);
            }
            else
            {
                App.TheApp.LoginHelper.PropertyChanged += new PropertyChangedEventHandler(LoginHelper_PropertyChanged);
                App.TheApp.LoginHelper.LoginCompleted += new Login.LoginHelper.MembershipActionEventHandler(LoginHelper_LoginCompleted);
                App.TheApp.LoginHelper.IsLoggedInCompleted += new EventHandler(LoginHelper_IsLoggedInCompleted);
                App.TheApp.LoginHelper.LogoutCompleted += new EventHandler(LoginHelper_LogoutCompleted);

                // Starts the asynchronous login check; the outcome arrives through the
                // IsLoggedInCompleted and LoginCompleted handlers subscribed just above.
                App.TheApp.LoginHelper.IsLoggedIn(true);

                ThemesHelper.ThemeChanging += new EventHandler(ThemesHelper_ThemeChanging);
                ThemesHelper.ThemeChanged += new EventHandler(ThemesHelper_ThemeChanged);
            }
        }

        private void HomePage_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing a newly created delegate works because delegate equality compares method
            // and target, so each of these lines detaches the handler added in HomePage_Loaded.
            App.TheApp.LoginHelper.PropertyChanged -= new PropertyChangedEventHandler(LoginHelper_PropertyChanged);
            App.TheApp.LoginHelper.LoginCompleted -= new Login.LoginHelper.MembershipActionEventHandler(LoginHelper_LoginCompleted);
            App.TheApp.LoginHelper.IsLoggedInCompleted -= new EventHandler(LoginHelper_IsLoggedInCompleted);
            App.TheApp.LoginHelper.LogoutCompleted -= new EventHandler(LoginHelper_LogoutCompleted);
            ThemesHelper.ThemeChanging -= new EventHandler(ThemesHelper_ThemeChanging);
            ThemesHelper.ThemeChanged -= new EventHandler(ThemesHelper_ThemeChanged);
        }

        public static Boolean IsAdminFeaturesEnabled
        {
            // True for real admins, or when the key sequence handled in HomePage_KeyDown has
            // toggled the static flag; the flag is shared by every page instance.
            get { return App.TheApp.LoginHelper.User.IsAdmin || _IsAdminFeaturesEnabled; }
        }

        private Boolean _ctrlIsDown = false;
        private Boolean _shiftIsDown = false;
        private static Boolean _IsAdminFeaturesEnabled = false;
        private String _hiddenAdmin = String.Empty;
        /// <summary>
        /// Collects key names typed while Shift is held, for admin users only, and toggles the
        /// extra admin features when the collected text matches a fixed sequence.
        /// </summary>
        private void HomePage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Ctrl)
            {
                _ctrlIsDown = true;
            }
            else if (e.Key == Key.Shift)
            {
                _shiftIsDown = true;
            }
            else if (_shiftIsDown && App.TheApp.LoginHelper.User.IsAdmin)
            {
                // Key.ToString yields names such as "A" for letters and "D4" for the 4 key, so a
                // digit adds two characters to the buffer.
                _hiddenAdmin += e.Key.ToString();
                // The buffer is checked for overflow before equality; with a nine-character
                // target, a tenth character clears it, so a wrong sequence never grows without
                // bound.
                if (_hiddenAdmin.Length > "debugd4me".Length)
                {
                    _hiddenAdmin = String.Empty;
                }
                else if (_hiddenAdmin.Equals("debugd4me", StringComparison.OrdinalIgnoreCase))
                {
                    // Each full match flips the flag, so typing the sequence again turns the extra
                    // features off.
                    _IsAdminFeaturesEnabled = !_IsAdminFeaturesEnabled;
                    // The two icon images are found by name in the button's visual tree; either
                    // may be missing, so each one is swapped only if found.
                    List<Image> images = btnUserInfo.GetVisualChildren<Image>(true);
                    Image normalImage = images.FirstOrDefault(x => x.Name == "normalImage");
                    Image mouseOverImage = images.FirstOrDefault(x => x.Name == "mouseOverImage");
                    if (_IsAdminFeaturesEnabled)
                    {
                        if (normalImage != null)
                        {
                            normalImage.Source = new BitmapImage(new Uri("/SilverlightBI;component/Images/icon_userInfoPlus_off.png", UriKind.RelativeOrAbsolute));
                        }
                        if (mouseOverImage != null)
                        {
                            mouseOverImage.Source = new BitmapImage(new Uri("/SilverlightBI;component/Images/icon_userInfoPlus_on.png", UriKind.RelativeOrAbsolute));
                        }
                    }
                    else
                    {
                        if (normalImage != null)
                        {
                            normalImage.Source = new BitmapImage(new Uri("/SilverlightBI;component/Images/icon_userInfo_off.png", UriKind.RelativeOrAbsolute));
                        }
                        if (mouseOverImage != null)
                        {
                            mouseOverImage.Source = new BitmapImage(new Uri("/SilverlightBI;component/Images/icon_userInfo_on.png", UriKind.RelativeOrAbsolute));
                        }
                    }
                }
            }
            else
            {
                // Any other key pressed without Shift, or by a non-admin, discards the partial
                // sequence.
                _hiddenAdmin = String.Empty;
            }
        }

        private void HomePage_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing Ctrl or Shift also clears the buffer, so the sequence has to be typed
            // during one continuous Shift press.
            if (e.Key == Key.Ctrl)
            {
                _ctrlIsDown = false;
                _hiddenAdmin = String.Empty;
            }
            else if (e.Key == Key.Shift)
            {
                _shiftIsDown = false;
                _hiddenAdmin = String.Empty;
            }
        }

        /// <summary>
        /// Rebuilds menu items and tooltips with current translations, and recreates the progress
        /// indicator so it is built again; it is shown again only if the old one was visible.
        /// </summary>
        private void LocalizeInitialItems()
        {
            InitializeMainMenuItems();
            Boolean progressIndicatorVisible = false;
            if (ProgressWindow != null && ProgressWindow.Visibility == Visibility.Visible)
            {
                progressIndicatorVisible = true;
                ProgressWindow.Hide();
            }
            ProgressWindow = new ProgressIndicator(LayoutRoot);
            if (progressIndicatorVisible)
            {
                ProgressWindow.Show();
            }

            ToolTipService.SetToolTip(btnSettings, TalteVo.Translate("rsSettings", "Settings"));
            ToolTipService.SetToolTip(btnAbout, TalteVo.Translate("rsAbout", "About"));
            ToolTipService.SetToolTip(btnLogout, TalteVo.Translate("rsLogout", "Logout"));
        }

        #region IViewer Event Handlers

        /// <summary>
        /// Each viewer has its own progress indicator, found through GetViewerProgressIndicator;
        /// events from senders that are not viewers, or viewers without an indicator, are ignored.
        /// </summary>
        private void viewer_OnBusy(object sender, string message)
        {
            IViewer viewer = sender as IViewer;
            if (viewer == null)
            {
                return;
            }
            ProgressIndicator currentProgressIndicator = GetViewerProgressIndicator(viewer);
            if (currentProgressIndicator == null)
            {
                return;
            }
            currentProgressIndicator.Show();
        }

        private void viewer_OnIdle(object sender, string message)
        {
            IViewer viewer = sender as IViewer;
            if (viewer == null)
            {
                return;
            }
            ProgressIndicator currentProgressIndicator = GetViewerProgressIndicator(viewer);
            if (currentProgressIndicator == null)
            {
                return;
            }
            currentProgressIndicator.Hide();
        }

        /// <summary>
        /// Hides the viewer's indicator, selects its pane to bring it into view, and shows the
        /// error with a title built from the pane title or the report name.
        /// </summary>
        private void viewer_OnError(object sender, string message)
        {
            IViewer viewer = sender as IViewer;
            if (viewer == null)
            {
                return;
            }
            ProgressIndicator currentProgressIndicator = GetViewerProgressIndicator(viewer);
            if (currentProgressIndicator != null)
            {
                currentProgressIndicator.Hide();
            }
            RadPane viewerPane = GetPane(viewer);
            if (viewerPane != null)
            {
                viewerPane.IsSelected = true;
            }
            // Title fallback order is pane title, then the report's display name, then empty; for
            // example a pane titled "Sales" gives "Error on Sales", and no pane and no item gives
            // just "Error".
            String strReportName = (viewerPane != null) ? viewerPane.Title.ToString() : (viewer.ReportItem != null ? viewer.ReportItem.DisplayName : String.Empty);
            strReportName = strReportName.IsNullOrEmpty() ? "Error" : "Error on " + strReportName;
            MessageWindow.ShowError(message, strReportName);
        }

        /// <summary>
        /// Works like viewer_OnError but shows an information window titled "Message" or "Message
        /// on" plus the name.
        /// </summary>
        private void viewer_OnMessage(object sender, string message)
        {
            IViewer viewer = sender as IViewer;
            if (viewer == null)
            {
                return;
            }
            ProgressIndicator currentProgressIndicator = GetViewerProgressIndicator(viewer);
            if (currentProgressIndicator != null)
            {
                currentProgressIndicator.Hide();
            }
            RadPane viewerPane = GetPane(viewer);
            if (viewerPane != null)
            {
                viewerPane.IsSelected = true;
            }
            String strReportName = (viewerPane != null) ? viewerPane.Title.ToString() : (viewer.ReportItem != null ? viewer.ReportItem.DisplayName : String.Empty);
            strReportName = strReportName.IsNullOrEmpty() ? "Message" : "Message on " + strReportName;
            MessageWindow.ShowInformation(message, strReportName);
        }

        private void viewer_OnOpenReport(object sender, EventArgs e)
        {
            // Opens the reports explorer as an open dialog listing every item type, starting from
            // no particular folder.
            ReportsExplorer reportsExplorer = new ReportsExplorer(this);
            reportsExplorer.ShowOpenDialog(ReportTreeItemType.All, String.Empty);
        }

        /// <summary>
        /// Saves the viewer's current definition over its existing report item; without an item the
        /// request is ignored, and an empty definition only refreshes the thumbnail.
        /// </summary>
        private void viewer_OnSaveReport(object sender, EventArgs e)
        {
            IViewer viewer = sender as IViewer;
            ReportTreeItem reportItem = viewer.ReportItem;
            if (reportItem == null)
            {
                return;
            }

            IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
            Byte[] reportValues = viewer.GetReportDefinition(false);
            if (reportValues != null && reportValues.Length > 0)
            {
                ProgressIndicator currentProgressIndicator = GetViewerProgressIndicator(viewer);
                if (currentProgressIndicator != null)
                {
                    currentProgressIndicator.Show();
                }
                // The completion handler is attached before SaveReport is called, so the result is
                // caught even if the helper reports back quickly; it hides the indicator, reports
                // the outcome and raises SaveReportCompleted.
                reportsHelper.SaveReportCompleted += (s1, e1) =>
                {
                    try
                    {
                        if (currentProgressIndicator != null)
                        {
                            currentProgressIndicator.Hide();
                        }
                        if (e1.Error != null)
                        {
                            MessageWindow.ShowError(e1.Error, "Save Report");
                        }
                        else
                        {
                            MessageWindow.ShowCompletion(TalteVo.Translate("rsItemSaved", "The Item has been saved."), null, 1500);

                            // The thumbnail is refreshed only after the definition has been stored
                            // without error.
                            SaveThumbnail(viewer, true);
                        }
                        if (SaveReportCompleted != null)
                        {
                            SaveReportCompleted(sender, SaveReportCompleted.CreateEventArgs(e1.Error == null));
                        }
                    }
                    catch (Exception exception)
                    {
                        MessageWindow.ShowError(exception, "Save Report");
                    }
                };
                // The save call needs the parent folder, so the item's ParentID is looked up in
                // the report tree loaded in the application.
                ReportTreeItem folderOfItem = App.TheApp.ReportTreeRootItem.Find(x => x.ID == reportItem.ParentID, true);
                if (folderOfItem != null)
                {
                    reportsHelper.SaveReport(reportItem, folderOfItem, reportItem.ConfigurationID, reportItem.DisplayName, reportItem.Description, reportValues, reportItem.Type, reportItem.IsHidden, reportItem.IsDefault, reportItem.IsCompressed, reportItem.Extension, null);
                }
                else
                {
                    // With no folder found nothing is sent, so the indicator is hidden here and
                    // subscribers are told the save failed.
                    if (currentProgressIndicator != null)
                    {
                        currentProgressIndicator.Hide();
                    }
                    MessageWindow.ShowError(TalteVo.Translate("rsFolderNotFound", "The folder of the item was not found."), "Save Report");
                    if (SaveReportCompleted != null)
                    {
                        SaveReportCompleted(sender, SaveReportCompleted.CreateEventArgs(false));
                    }
                }
            }
            else
            {
                SaveThumbnail(viewer, true);
            }
        }

        /// <summary>
        /// Callback run when the map has switched to snapshot mode: it stops the viewer's progress
        /// display, reports any image error, continues the save-as flow with the same viewer, and
        /// then switches the map back.
        /// </summary>
        private void OnSetSnapshotMode(object sender, Exception imgEx, object userState)
        {
            try
            {
                MainControl viewer = userState as MainControl;
                if (viewer != null)
                {
                    viewer.SetProgress(false);
                    if (imgEx != null)
                    {
                        viewer.RaiseErrorEvent(imgEx.ToFormattedString());
                    }
                }
            
                viewer_OnSaveAsReport(userState, null);
                viewer.Map.SetBingmapMode();
            }
            catch (Exception ex)
            { RaiseErrorEvent(ex.ToFormattedString()); }
        }

        private void viewer_OnSaveAsReport(object sender, EventArgs e)
        {
            IViewer viewer = sender as IViewer;
            if (viewer == null)
            {
                return;
            }

            // An OLAP viewer with an active map first switches the map to snapshot mode and
            // returns; the save continues in OnSetSnapshotMode when that switch calls back.
            MainControl olapControl = viewer as MainControl;
            if (olapControl != null)
            {
                if (olapControl.IsBingMapActive)
                {
                    olapControl.SetProgress(true);
                    TalteVo.SetSnapshotModeDelegate setSnapshotModeCallback = OnSetSnapshotMode;                   
                    olapControl.Map.SetSnapshotMode(setSnapshotModeCallback, sender);
                    return;
                }
            }

            // Chooses the item type and extension the save dialog proposes: OLAP views use "asr",
            // dashboards "dbr", both SQL and OLAP report designers use the Sql type with no
            // extension, and others keep their item's extension as a Resource.
            ReportTreeItemType defaultType = ReportTreeItemType.Resource;
            String defaultExtension = String.Empty;
            String perspective = String.Empty;
            if (viewer is MainControl)
            {
                defaultType = ReportTreeItemType.Olap;
                defaultExtension = "asr";
                perspective = ((MainControl)viewer).AppOptions.Perspective;
            }
            else if (viewer is DashboardCanvasDesigner)
            {
                defaultType = ReportTreeItemType.Dashboard;
                defaultExtension = "dbr";
            }
            else if (viewer is SqlReportDesigner)
            {
                defaultType = ReportTreeItemType.Sql;
                defaultExtension = "";
            }
            else if (viewer is OlapReportDesigner)
            {
                defaultType = ReportTreeItemType.Sql;
                defaultExtension = "";
            }
            else
            {
                defaultExtension = (viewer.ReportItem != null) ? viewer.ReportItem.Extension : String.Empty;
            }
            // The type is chosen before this check, but nothing is saved for a viewer without a
            // report item.
            if (viewer.ReportItem == null)
            {
                return;
            }

            // The thumbnail is captured before the dialog opens, so it shows the view as it was
            // when Save As was chosen.
            Byte[] thumbnailValues = viewer.GetThumbnail(App.ThumbnailWidth, App.ThumbnailHeight, App.ThumbnailCompressionRatio);
            
            ReportsExplorer reportsExplorer = new ReportsExplorer(this);
            reportsExplorer.Viewer = viewer;
            // The explorer starts with the viewer's current item as its state; the item read back
            // from ObjectState after the dialog closes is the one that gets saved.
            reportsExplorer.ObjectState = viewer.ReportItem;
            if (viewer.ReportItem.Parent != null)
            {
                // && binds tighter than ||, so the parent folder becomes the starting folder only
                // when it allows creating reports for Sql items or resources for Olap items.
                if (defaultType == ReportTreeItemType.Sql && viewer.ReportItem.Parent.CanCreateReport ||
                    defaultType == ReportTreeItemType.Olap && viewer.ReportItem.Parent.CanCreateResource)
                {
                    reportsExplorer.InitialFolder = viewer.ReportItem.Parent.Path;
                }
            }
            RadWindow wnd = reportsExplorer.ShowSaveDialog(defaultType, defaultExtension, perspective, null);
            // The dialog is not modal in code flow, so all follow-up work runs in its Closed
            // handler; a DialogResult of false or null means the user cancelled.
            wnd.Closed += (s1, e1) =>
            {
                if (wnd.DialogResult != true)
                {
                    return;
                }
                ReportTreeItem reportItem = reportsExplorer.ObjectState as ReportTreeItem;
                if (reportItem == null)
                {
                    return;
                }
                // Points the viewer at the newly saved item before the per-type updates below read
                // or copy its values.
                SetReportTreeItem(viewer, reportItem);

                if (viewer is MainControl)
                {
                    // Refreshes the OLAP view's stored hash and shows its Save button, since the
                    // view is now linked to a saved item and later saves can overwrite it.
                    MainControl savedOlapControl = viewer as MainControl;
                    savedOlapControl.UpdateReportHash();
                    savedOlapControl.Tag = reportItem;
                    savedOlapControl.Toolbar.SetSaveVisibility(Visibility.Visible);
                }
                else if (viewer is ReportDesigner)
                {
                    // Moves the saved item's name, description and folder into the designer; an
                    // empty description becomes "", and IsTempReport is cleared because the report
                    // now exists in storage.
                    ReportDesigner designer = viewer as ReportDesigner;
                    designer.ReportName = reportItem.DisplayName;
                    designer.ReportDescription = String.IsNullOrEmpty(reportItem.Description) ? "" : reportItem.Description;
                    designer.FolderPath = reportItem.FolderPath;
                    designer.IsTempReport = false;
                    designer.ShowHideDesignerHeader(true);
                    designer.Tag = reportItem;
                }
                else if (viewer is SqlReportDesigner)
                {
                    SqlReportDesigner designer = viewer as SqlReportDesigner;
                    designer.ShowHideHeader(true);
                }
                else if (viewer is OlapReportDesigner)
                {
                    OlapReportDesigner designer = viewer as OlapReportDesigner;
                    designer.ShowHideHeader(true);
                }

                if (SaveReportCompleted != null)
                {
                    SaveReportCompleted(sender, SaveReportCompleted.CreateEventArgs(true));
                }

                // The thumbnail taken before the dialog is stored for the item chosen in the
                // dialog.
                SaveThumbnail(reportItem, thumbnailValues, true);
            };
        }

        /// <summary>
        /// The sender carries the snapshot as PNG bytes; any other sender is ignored, and otherwise
        /// a save dialog for an Image item with the "png" extension opens.
        /// </summary>
        private void viewer_OnSaveSnapshot(object sender, EventArgs e)
        {
            Byte[] imageValues = sender as Byte[];
            if (imageValues == null)
            {
                return;
            }
            ReportsExplorer reportsExplorer = new ReportsExplorer(this);
            reportsExplorer.ShowSaveDialog(ReportTreeItemType.Image, "png", imageValues);
        }
        #endregion

        #region Viewer DataService Event Handlers

        /// <summary>
        /// Only OLAP views load options: the stored options are fetched from the SQL storage
        /// service and applied to that view.
        /// </summary>
        private void viewer_OnLoadOptions(object sender, EventArgs e)
        {
            IViewer viewer = sender as IViewer;
            if (viewer == null)
            {
                return;
            }
            try
            {
                if (viewer is MainControl)
                {
                    MainControl olapControl = viewer as MainControl;
                    olapControl.SetProgress(true);
                    // A new service client is made for each request, and its completion handler is
                    // attached before SelectOptionsAsync starts the call.
                    var sqlStorageDataServiceSoapClient = App.CreateSqlStorageDataServiceSoapClient();
                    sqlStorageDataServiceSoapClient.SelectOptionsCompleted += (s1, e1) =>
                    {
                        olapControl.SetProgress(false);
                        // A non-empty Message counts as a failure as well as an Error; either one
                        // is shown as a warning and nothing is loaded.
                        if (e1.Error != null || e1.Message.IsNotNullNorEmpty())
                        {
                            MessageWindow.ShowWarning(e1.Error ?? new Exception(e1.Message), "Load Options");
                            return;
                        }
                        Byte[] optionsBytes = e1.Result;
                        // Empty or missing option bytes leave the current options unchanged, yet
                        // the completion notice is still shown.
                        if (optionsBytes != null && optionsBytes.Length > 0)
                        {
                            AppOptions appOptions = AppOptions.CreateObjectFromBytes(optionsBytes, false);
                            olapControl.LoadOptions(appOptions, false);
                        }
                        MessageWindow.ShowCompletion(TalteVo.Translate("rsOptionsLoaded", "Options loaded"), null, 1500);

                    };
                    sqlStorageDataServiceSoapClient.SelectOptionsAsync();
                }
            }
            catch (Exception exception)
            {
                MessageWindow.ShowError(exception, "Load Options");
            }
        }

        private void viewer_OnSaveOptions(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
