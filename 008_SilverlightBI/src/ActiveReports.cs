/*
 * Hosts a tab per opened report, each holding the viewer that matches the item's kind. ShowItem
 * first reuses any tab whose item has the same path. Otherwise report-server items load straight
 * into a report viewer by path, and other items have their bytes fetched asynchronously before
 * Open picks a viewer by type or extension. AddTab always places new tabs before the "+" tab and
 * suppresses the new-analysis handler while it moves the selection. The IOpenSave members forward
 * saving and loading to whichever tab is selected.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using SilverlightBI.Views;

namespace SilverlightBI
{
    /// <summary>
    /// The main page's "Active Reports" panel: a tab for each report opened from the reports browser or
    /// explorer, holding the viewer of its kind (the report server's reports in a report viewer; the
    /// repository's analysis views, dashboards, report viewer definitions, data-mining reports, Office files,
    /// TIFF files and images from their bytes), and a last "+" tab that opens a new ad-hoc analysis while
    /// CanAddEmptyReport. With viewItemOnly (the page's single-item mode) it shows the item of the address's
    /// ReportID and nothing else.
    /// </summary>
    public class ActiveReports : UserControl, IOpenSave
    {
        /// <summary>
        /// Holds the report tabs followed by addTab, which stays last while it exists.
        /// </summary>
        internal readonly TabControl tabReports = new TabControl();
        /// <summary>
        /// Null in single-item mode; otherwise AddTab maximizes it when a tab opens.
        /// </summary>
        readonly DragDockPanel panel;
        /// <summary>
        /// Sentinel tab: selecting it, rather than any content of its own, triggers a new analysis.
        /// </summary>
        readonly TabItem addTab = new TabItem { Header = "+" };

        /// <summary>Whether choosing the "+" tab opens a new analysis (off while a caller opens an item).</summary>
        public bool CanAddEmptyReport { get; set; }

        /// <summary>panels: the main page's panels, panel: the one holding this (both null in single-item mode).</summary>
        public ActiveReports(ObservableCollection<DragDockPanel> panels, DragDockPanel panel, bool viewItemOnly)
        {
            this.panel = panel;
            // Single-item mode gets no "+" tab, and the flag stays false so a new analysis can
            // never start.
            CanAddEmptyReport = !viewItemOnly;
            if (!viewItemOnly)
                tabReports.Items.Add(addTab);
            tabReports.SelectionChanged += (s, e) =>
            {
                // Both checks are needed because AddTab clears CanAddEmptyReport while it changes
                // the selection, so landing on "+" there opens nothing.
                if (tabReports.SelectedItem == addTab && CanAddEmptyReport)
                    OnCreateNewReportTabItem();
            };
            Content = tabReports;
            // The lookup waits for Loaded, so ShowAddressItem runs once the control is in the page
            // rather than during construction.
            if (viewItemOnly)
                Loaded += (s, e) => ShowAddressItem();
        }

        /// <summary>The item that the address's ReportID names (its ID or its path) in the reports tree.</summary>
        void ShowAddressItem()
        {
            string id = App.GetQueryStringValue("ReportID");
            var root = App.TheApp.ReportTreeRootItem;
            // A missing ReportID or an unloaded reports tree ends the lookup silently, without any
            // warning.
            if (string.IsNullOrWhiteSpace(id) || root == null)
                return;
            // A non-folder matches when either its ID as a string or its path equals the value,
            // ignoring case, so "/sales/q1" finds "/Sales/Q1".
            var item = root.FindChild(x => !x.IsFolder && (string.Equals(Convert.ToString(x.ID), id, StringComparison.OrdinalIgnoreCase)
                || string.Equals(x.Path, id, StringComparison.OrdinalIgnoreCase)), true);
            if (item != null)
                ShowItem(item);
            else
                MessageWindow.ShowWarning(TalteVo.Translate("rsReportNotFound", "The report is not found: ") + id, null);
        }

        /// <summary>A new ad-hoc analysis in a tab of its own; its Connect asks which data to analyse.</summary>
        public void OnCreateNewReportTabItem()
        {
            var analysis = new SilverlightOlap.MainControl(App.TheApp.Language);
            // These are static, so the cookie container and HTTP stack setting apply to every
            // analysis control, not only this one.
            SilverlightOlap.MainControl.CookieContainer = App.TheApp.SharedCookieContainer;
            SilverlightOlap.MainControl.UseBrowserHttpStack = App.TheApp.UseBrowserHttpStack;
            analysis.Connect += MainPage.BIControl_Connect;
            AddTab(TalteVo.Translate("rsNewReport", "New Report"), null, analysis);
            // Calls the Connect handler at once so the user chooses data immediately; the
            // subscription above covers later Connect events.
            MainPage.BIControl_Connect(analysis, EventArgs.Empty);
        }

        /// <summary>Shows the item in its tab: the open one, or a new one with the viewer of its kind.</summary>
        public void ShowItem(ReportTreeItem item)
        {
            if (item == null || item.IsFolder)
                return;
            // Tabs are matched by their Tag's path, ignoring case; "+" and new-analysis tabs carry
            // no item, so they never match and each new report gets its own tab.
            var open = tabReports.Items.OfType<TabItem>().FirstOrDefault(t => t.Tag is ReportTreeItem && string.Equals(((ReportTreeItem)t.Tag).Path, item.Path, StringComparison.OrdinalIgnoreCase));
            if (open != null)
            {
                tabReports.SelectedItem = open;
                return;
            }
            // A null extension becomes "", so the comparisons in Open never see null.
            string extension = (item.Extension ?? "").ToLowerInvariant();
            // On report-server storage these report types load by path in the viewer, with no
            // bytes fetched.
            if (App.TheApp.IsReportServerStorage && (item.Type == ReportTreeItemType.Report || item.Type == ReportTreeItemType.SSRSReport || item.Type == ReportTreeItemType.ReportModel))
            {
                var viewer = ReportViewer(App.TheApp.SSRSEndpoint);
                AddTab(item.DisplayName, item, viewer);
                // An empty HistoryID is passed as null, which loads the report without a history
                // ID.
                viewer.LoadReport(item.Path, null, string.IsNullOrEmpty(item.HistoryID) ? null : item.HistoryID);
                return;
            }
            var helper = ReportsHelper.CreateInstance();
            // Declared as null first so the lambda can refer to itself and unsubscribe, making it
            // a one-shot handler for this request.
            EventHandler<CompletedEventArgs> read = null;
            read = (s, e) =>
            {
                helper.GetReportDefinitionCompleted -= read;
                // Progress is cleared before either outcome, so an error does not leave the bar
                // running.
                SetProgress(false);
                if (e.Error != null)
                    MessageWindow.ShowError(e.Error);
                else
                    Open(item, extension, e.Result as byte[]);
            };
            helper.GetReportDefinitionCompleted += read;
            SetProgress(true);
            helper.GetReportDefinition(item, item);
        }

        /// <summary>A repository item's viewer from its bytes.</summary>
        void Open(ReportTreeItem item, string extension, byte[] bytes)
        {
            // Null or empty bytes are ignored without a message.
            if (bytes == null || bytes.Length == 0)
                return;
            // Failures while decoding bytes or building a viewer surface in the error window
            // instead of propagating.
            try
            {
                // Branches are tested in order, and each tests the type or the extension, so the
                // first hit wins: a Dashboard item with extension "asr" opens as an analysis.
                if (item.Type == ReportTreeItemType.AnalysisReport || extension == "asr")
                {
                    var analysis = new SilverlightOlap.MainControl(App.TheApp.Language);
                    analysis.Connect += MainPage.BIControl_Connect;
                    AddTab(item.DisplayName, item, analysis);
                    analysis.LoadReportFromBytes(bytes, item.IsCompressed, item.DisplayName, item.Description);
                }
                else if (item.Type == ReportTreeItemType.Dashboard || extension == "dbr")
                {
                    var dashboard = new DashboardViewer();
                    AddTab(item.DisplayName, item, dashboard);
                    dashboard.LoadReport(item, bytes);
                }
                else if (item.Type == ReportTreeItemType.Rsr || extension == "rsr")
                {
                    // The .rsr bytes carry the endpoint, URL, zoom, parameters and page, the same
                    // fields SaveReportToBytes writes below.
                    var definition = RSReportDefinition.CreateObjectFromBytes(bytes, item.IsCompressed);
                    var viewer = ReportViewer(definition.SSRSEndpoint);
                    AddTab(item.DisplayName, item, viewer);
                    viewer.SetZoomLevel(definition.ZoomFactor);
                    viewer.LoadReport(definition.ReportURL, definition.Parameters);
                    // The page is set after LoadReport has been given the report URL.
                    viewer.CurrentPage = definition.CurrentPage;
                }
                else if (item.Type == ReportTreeItemType.DataMiningReport || extension == "dmr")
                    AddTab(item.DisplayName, item, SilverlightDM.MainControl.OpenReport(null, SilverlightDM.AppOptions.CreateObjectFromBytes(bytes, item.IsCompressed)));
                else if (extension.StartsWith("xls") || extension.StartsWith("doc") || extension.StartsWith("ppt") || extension == "pub" || extension == "xps" || extension == "csv")
                {
                    var office = new OfficeViewer();
                    AddTab(item.DisplayName, item, office);
                    office.LoadReport(item, bytes);
                }
                else if (extension == "tif" || extension == "tiff")
                {
                    var tiff = new TiffViewer();
                    AddTab(item.DisplayName, item, tiff);
                    tiff.LoadReport(item, bytes);
                }
                else if (item.Type == ReportTreeItemType.Image || new[] { "png", "jpg", "jpeg", "gif", "bmp" }.Contains(extension))
                {
                    var bitmap = new BitmapImage();
                    bitmap.SetSource(new System.IO.MemoryStream(bytes));
                    AddTab(item.DisplayName, item, new ScrollViewer { HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, Content = new Image { Source = bitmap, Stretch = Stretch.None } });
                }
                else
                    MessageWindow.ShowWarning(TalteVo.Translate("rsCannotOpenItem", "This kind of item cannot be shown here: ") + item.DisplayName, null);
            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex);
            }
        }

        SilverlightSSRS.ReportViewer ReportViewer(string ssrsEndpoint)
        {
            // This is a static property, set before each viewer is built so every viewer shares
            // the app's cookies.
            SilverlightSSRS.ReportViewer.CookieContainer = App.TheApp.SharedCookieContainer;
            // ShowMessages is off because messages and errors are routed to the app's message
            // windows through the handlers below.
            var viewer = new SilverlightSSRS.ReportViewer(ssrsEndpoint, false) { Background = new SolidColorBrush(Colors.White), ShowMessages = false };
            viewer.OnBusy += (s, m) => SetProgress(true);
            viewer.OnIdle += (s, m) => SetProgress(false);
            // Blank error or message texts are dropped.
            viewer.OnError += (s, m) => { if (!string.IsNullOrWhiteSpace(m)) MessageWindow.ShowError(m); };
            viewer.OnMessage += (s, m) => { if (!string.IsNullOrWhiteSpace(m)) MessageWindow.ShowInformation(m); };
            // Passing this makes the explorer save through this control, so SaveReportToBytes
            // produces an .rsr definition of the selected viewer.
            viewer.OnSaveReport += (s, e) => new ReportsExplorer(this).ShowSaveDialog(ReportTreeItemType.Rsr, "rsr");
            return viewer;
        }

        /// <summary>A tab before "+", with the item's name and a close button, selected.</summary>
        TabItem AddTab(string title, ReportTreeItem item, FrameworkElement content)
        {
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(new TextBlock { Text = title, VerticalAlignment = VerticalAlignment.Center });
            var close = new Button { Content = "x", Margin = new Thickness(5, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0) };
            header.Children.Add(close);
            var tab = new TabItem { Header = header, Tag = item, Content = content, HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch };
            close.Click += (s, e) =>
            {
                // A report viewer's pending request is cancelled before its tab is removed.
                if (content is SilverlightSSRS.ReportViewer)
                    ((SilverlightSSRS.ReportViewer)content).CancelRequest();
                tabReports.Items.Remove(tab);
            };
            // Saving, clearing and restoring the flag keeps the selection change below from
            // opening a new analysis if "+" gets selected meanwhile.
            bool canAdd = CanAddEmptyReport;
            CanAddEmptyReport = false;
            int at = tabReports.Items.IndexOf(addTab);
            // Without a "+" tab (single-item mode) IndexOf gives -1, so the tab is appended at the
            // end.
            tabReports.Items.Insert(at < 0 ? tabReports.Items.Count : at, tab);
            tabReports.SelectedItem = tab;
            CanAddEmptyReport = canAdd;
            // The host panel is maximized only when present and not already maximized.
            if (panel != null && !panel.IsMaximized)
                panel.Maximize();
            return tab;
        }

        void SetProgress(bool busy)
        {
            // Without a progress bar the busy state is simply not shown.
            if (App.TheApp.ProgressBarControl != null)
                App.TheApp.ProgressBarControl.IsActive = busy;
        }

        #region IOpenSave: the selected tab's report

        /// <summary>
        /// Null when nothing is selected or the content does not implement IOpenSave, e.g. an
        /// image's ScrollViewer.
        /// </summary>
        IOpenSave Selected
        {
            get
            {
                var tab = tabReports.SelectedItem as TabItem;
                return tab != null ? tab.Content as IOpenSave : null;
            }
        }

        /// <summary>The selected report as bytes: a report viewer's definition (.rsr), or the selected view's own.</summary>
        public byte[] SaveReportToBytes(bool isCompressed, object state = null)
        {
            var tab = tabReports.SelectedItem as TabItem;
            var viewer = tab != null ? tab.Content as SilverlightSSRS.ReportViewer : null;
            // Report viewers are handled first, by building an RSReportDefinition from the
            // viewer's current state rather than asking the viewer for bytes.
            if (viewer != null)
                return new RSReportDefinition
                {
                    SSRSEndpoint = viewer.SSRSEndpoint,
                    ReportURL = viewer.ReportURL,
                    CurrentPage = viewer.CurrentPage,
                    ZoomFactor = viewer.ZoomFactor,
                    Parameters = viewer.GetParameters()
                }.SaveReportToBytes(isCompressed);
            // Returns null when there is no selected IOpenSave view.
            return Selected != null ? Selected.SaveReportToBytes(isCompressed, state) : null;
        }

        /// <summary>A report from the open dialog: shown in a tab (state: its item).</summary>
        public void LoadReportFromBytes(byte[] bytes, bool isCompressed, string reportName, string reportDescription, object state)
        {
            var item = state as ReportTreeItem;
            // Without bytes, or on report-server storage, the item goes through ShowItem, which
            // reuses an open tab or fetches the item; state that is not a ReportTreeItem is
            // ignored.
            if (item != null && (bytes == null || App.TheApp.IsReportServerStorage))
                ShowItem(item);
            else if (item != null)
                Open(item, (item.Extension ?? "").ToLowerInvariant(), bytes);
        }

        /// <summary>
        /// Initialized from the app's setting when the control is created; later changes to that
        /// setting are not picked up.
        /// </summary>
        bool compressReportBeforeSaving = App.TheApp.CompressReportBeforeSaving;

        public bool CompressReportBeforeSaving
        {
            get { return compressReportBeforeSaving; }
            set { compressReportBeforeSaving = value; }
        }

        #endregion
    }
}
