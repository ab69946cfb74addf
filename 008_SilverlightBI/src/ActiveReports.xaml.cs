using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using TeltaTia;
using TalteVo = SilverlightBI.Library.TalteVo;

namespace SilverlightBI
{
    /// <summary>
    /// The "Active Reports" panel: the reports the user opened, one tab each (tabReports), each in the viewer
    /// its kind takes: a report of the report server in the report viewer, an analysis (.asr) in the OLAP
    /// view, a dashboard (.dbr) in the dashboard viewer, a data-mining report (.dmr) read-only, an Office
    /// document, a TIFF or another picture. Its last tab, "+", opens a new analysis while CanAddEmptyReport:
    /// the perspective is picked first (MainPage.BIControl_Connect; cancelling it removes the tab). In
    /// single-item mode (the page's ReportID) it shows that report alone: found in the reports tree by path
    /// on the report server, by ID in the SQL Server storage.
    /// </summary>
    public partial class ActiveReports : UserControl, IOpenSave
    {
        private readonly DragDockPanel panel;
        private bool? compressReportBeforeSaving;
        private readonly bool viewItemOnly;
        private readonly TabItem addTab;

        public ActiveReports(ObservableCollection<DragDockPanel> panels, DragDockPanel panel, bool viewItemOnly)
        {
            InitializeComponent();
            this.panel = panel;
            this.viewItemOnly = viewItemOnly;
            CanAddEmptyReport = true;

            if (viewItemOnly)
            {
                Loaded += ActiveReports_Loaded;
            }
            else
            {
                addTab = new TabItem { Header = "+" };
                ToolTipService.SetToolTip(addTab, TalteVo.Translate("rsNewReport", "New Report"));
                tabReports.Items.Add(addTab);
            }
        }

        /// <summary>Whether selecting the "+" tab opens a new analysis (off while a report is being shown).</summary>
        public bool CanAddEmptyReport { get; set; }

        private void ActiveReports_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= ActiveReports_Loaded;
            var reportId = App.GetQueryStringValue("ReportID");
            ReportTreeItem reportItem = null;
            int id;
            if (ReportsHelper.RootItem != null && !string.IsNullOrWhiteSpace(reportId))
            {
                if (App.TheApp.IsSQLServerStorage)
                {
                    if (int.TryParse(reportId, out id))
                        reportItem = ReportsHelper.RootItem.FindChild(x => x.ID == id, true);
                }
                else
                {
                    reportItem = ReportsHelper.RootItem.FindChild(x => string.Equals(x.Path, reportId, StringComparison.OrdinalIgnoreCase), true);
                }
            }
            if (reportItem == null)
            {
                MessageWindow.ShowWarning("Requested item cannot be found. Either it does not exist or it cannot be accessed.");
                return;
            }
            ShowItem(reportItem);
        }

        /// <summary>Shows the report in a tab of its own, or selects its tab when it is open already.</summary>
        public void ShowItem(ReportTreeItem item)
        {
            if (item == null || item.IsFolder)
                return;

            var open = tabReports.Items.OfType<TabItem>().FirstOrDefault(t => t.Tag is ReportTreeItem && IsSameItem((ReportTreeItem)t.Tag, item));
            if (open != null)
            {
                tabReports.SelectedItem = open;
                return;
            }

            var extension = (item.Extension ?? string.Empty).ToLower();
            if (item.Type == ReportTreeItemType.AnalysisReport || extension == "asr")
            {
                var analysis = NewAnalysis();
                AddTab(item.DisplayName, analysis, item);
                LoadDefinition(item, bytes => analysis.LoadReportFromBytes(bytes, item.IsCompressed, item.DisplayName, item.Description));
                return;
            }

            var viewer = CreateViewer(item, extension);
            if (viewer == null)
            {
                MessageWindow.ShowWarning("Unrecognized type. Requested item cannot be viewed because there is no assigned viewer for its type.");
                return;
            }
            viewer.ReportItem = item;
            viewer.OpenMode = ViewerOpenMode.View;
            viewer.ShowMessages = false;
            viewer.OnBusy += (s, message) => SetProgress(true);
            viewer.OnIdle += (s, message) => SetProgress(false);
            viewer.OnError += (s, message) => { if (!string.IsNullOrWhiteSpace(message)) MessageWindow.ShowError(message); };
            viewer.OnMessage += (s, message) => { if (!string.IsNullOrWhiteSpace(message)) MessageWindow.ShowInformation(message); };
            AddTab(item.DisplayName, (UIElement)viewer, item);
            if (viewer.NeedsReportDefinition)
                LoadDefinition(item, bytes => viewer.LoadReport(item, bytes));
            else
                viewer.LoadReport(item, null);
        }

        private static bool IsSameItem(ReportTreeItem a, ReportTreeItem b)
        {
            return a == b || (a.ID == b.ID && string.Equals(a.FullPath, b.FullPath, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The viewer of a report's kind (View mode), as the reports' pages pick it; null for a kind none shows.</summary>
        private IViewer CreateViewer(ReportTreeItem item, string extension)
        {
            var ext3 = extension.Length > 3 ? extension.Substring(0, 3) : extension;
            if (App.TheApp.IsReportServerStorage && item.Type.IsIn(ReportTreeItemType.Report, ReportTreeItemType.LinkedReport, ReportTreeItemType.ReportModel))
                return new SilverlightSSRS.ReportViewer(App.TheApp.SSRSEndpoint, false) { NeedsReportDefinition = false };
            if (item.Type == ReportTreeItemType.Dashboard || ext3 == "dbr")
                return new DashboardViewer { NeedsReportDefinition = true };
            if (item.Type == ReportTreeItemType.DataMiningReport || ext3 == "dmr")
                return new ObjectViewer(LoadDataMiningReport, null) { NeedsReportDefinition = true };
            if (ext3.IsIn("xls", "doc", "ppt", "pub", "vsd", "xps", "csv"))
                return new OfficeViewer { NeedsReportDefinition = true };
            if (ext3 == "tif")
                return new TiffViewer { NeedsReportDefinition = true };
            if (item.Type == ReportTreeItemType.Image || extension.IsIn("png", "gif", "bmp", "jpg", "jpeg"))
                return new ObjectViewer(LoadImageReport, null) { NeedsReportDefinition = true };
            return null;
        }

        private static void LoadDataMiningReport(ObjectViewer viewer, ReportTreeItem item, byte[] definition)
        {
            viewer.Content = SilverlightDM.MainControl.OpenReport(null, SilverlightDM.AppOptions.CreateObjectFromBytes(definition, item.IsCompressed));
        }

        private static void LoadImageReport(ObjectViewer viewer, ReportTreeItem item, byte[] definition)
        {
            var bitmap = new BitmapImage();
            bitmap.SetSource(new MemoryStream(definition));
            viewer.Content = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = new Image { Source = bitmap, Stretch = System.Windows.Media.Stretch.None }
            };
        }

        /// <summary>Reads the item's definition from the reports storage and hands it on.</summary>
        private void LoadDefinition(ReportTreeItem item, Action<byte[]> load)
        {
            SetProgress(true);
            var reportsHelper = ReportsHelper.CreateInstance();
            reportsHelper.GetReportDefinitionCompleted += (s, e) =>
            {
                SetProgress(false);
                if (e.Error != null || !(e.Result is byte[]))
                {
                    MessageWindow.ShowWarning(e.Error ?? new Exception("The report has no definition."), "Get Report Definition");
                    return;
                }
                try
                {
                    load((byte[])e.Result);
                }
                catch (Exception ex)
                {
                    MessageWindow.ShowError(ex, "Open Report");
                }
            };
            reportsHelper.GetReportDefinition(item, null);
        }

        /// <summary>A new analysis (the OLAP view on the application's configuration) whose Connect picks the perspective.</summary>
        private SilverlightOlap.MainControl NewAnalysis()
        {
            var analysis = new SilverlightOlap.MainControl(App.TheApp.LanguageID);
            analysis.AppConfig = App.TheApp.AppConfig;
            analysis.ConfigurationID = 1;
            analysis.UseCustomConnect = App.TheApp.UseCustomConnectDialog;
            analysis.Connect += MainPage.BIControl_Connect;
            analysis.OnSaveReport += (s, e) => new ReportsExplorer(this).ShowSaveDialog(ReportTreeItemType.Report, "asr", null);
            analysis.OnOpenReport += (s, e) => new ReportsExplorer(this).ShowOpenDialog(ReportTreeItemType.Report, "asr");
            return analysis;
        }

        /// <summary>Opens a new analysis in a tab of its own and asks which perspective it shows.</summary>
        public void OnCreateNewReportTabItem()
        {
            var analysis = NewAnalysis();
            AddTab(TalteVo.Translate("rsNewReport", "New Report"), analysis, null);
            MainPage.BIControl_Connect(analysis, EventArgs.Empty);
        }

        private void AddTab(string header, UIElement content, ReportTreeItem item)
        {
            var title = new StackPanel { Orientation = Orientation.Horizontal };
            title.Children.Add(new TextBlock { Text = header ?? "", VerticalAlignment = VerticalAlignment.Center });
            var tab = new TabItem { Header = title, Content = content, Tag = item };
            if (!viewItemOnly)
            {
                var close = new Button { Content = "x", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0) };
                ToolTipService.SetToolTip(close, TalteVo.Translate("rsClose", "Close"));
                close.Click += (s, e) => CloseTab(tab);
                title.Children.Add(close);
            }
            bool canAdd = CanAddEmptyReport;
            CanAddEmptyReport = false;
            tabReports.Items.Insert(addTab == null ? tabReports.Items.Count : tabReports.Items.IndexOf(addTab), tab);
            tabReports.SelectedItem = tab;
            CanAddEmptyReport = canAdd;
            // The panel comes forward with the report it shows.
            if (panel != null && !panel.IsMaximized)
                panel.Maximize();
        }

        private void CloseTab(TabItem tab)
        {
            bool canAdd = CanAddEmptyReport;
            CanAddEmptyReport = false;
            int index = tabReports.Items.IndexOf(tab);
            tabReports.Items.Remove(tab);
            if (tab.Content is IDisposable)
                ((IDisposable)tab.Content).Dispose();
            var reports = tabReports.Items.OfType<TabItem>().Where(t => t != addTab).ToList();
            tabReports.SelectedItem = reports.Count == 0 ? null : reports[Math.Min(Math.Max(index - 1, 0), reports.Count - 1)];
            CanAddEmptyReport = canAdd;
        }

        private void tabReports_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CanAddEmptyReport && addTab != null && tabReports.SelectedItem == addTab)
                OnCreateNewReportTabItem();
        }

        private SilverlightOlap.MainControl SelectedAnalysis
        {
            get
            {
                var tab = tabReports.SelectedItem as TabItem;
                return tab == null ? null : tab.Content as SilverlightOlap.MainControl;
            }
        }

        public void SetProgress(bool bShow)
        {
            if (App.TheApp.ProgressBarControl != null)
                App.TheApp.ProgressBarControl.IsActive = bShow;
        }

        #region IOpenSave: the selected analysis, for the reports explorer's open and save dialogs

        public void LoadReportFromBytes(byte[] bytes, bool isCompressed, string reportName, string reportDescription, object state)
        {
            var analysis = SelectedAnalysis;
            if (analysis != null)
                analysis.LoadReportFromBytes(bytes, isCompressed, reportName, reportDescription);
        }

        public byte[] SaveReportToBytes(bool isCompressed, object state = null)
        {
            var analysis = SelectedAnalysis;
            return analysis == null ? null : analysis.SaveReportToBytes(isCompressed);
        }

        public bool CompressReportBeforeSaving
        {
            get { return compressReportBeforeSaving ?? App.TheApp.CompressReportBeforeSaving; }
            set { compressReportBeforeSaving = value; }
        }

        #endregion
    }
}
