using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using SilverlightBI.Library;
using SilverlightSSRS.ReportExecutionService;
using ReportParameter = SilverlightSSRS.ReportService.ReportParameter;
using ParameterValue = SilverlightSSRS.ReportService.ParameterValue;

namespace SilverlightSSRS
{
    /// <summary>
    /// Shows a report of the report server through its ReportExecution2005 service (ReportSession): loads the
    /// report (or a snapshot of its history), asks for the data sources' credentials when the server needs them,
    /// builds a panel of the report's parameters (a list, a multi-select list, a check box or a text box each),
    /// sets their values, renders the report with the server's XAML rendering extension and pages through the
    /// pages it answers (the Grids of its StackPanel "Pages"), zooms, and exports the report in another of the
    /// server's formats to a file. InBIPMode: the portal's session (CookieContainer) signs the calls; otherwise
    /// UserName and Password log on first.
    /// </summary>
    public partial class ReportViewer : UserControl, IViewer
    {
        /// <summary>
        /// Static: every viewer shares it. The portal's session signs the calls; otherwise
        /// LoadReport logs on with UserName and Password first.
        /// </summary>
        public static bool InBIPMode;
        /// <summary>
        /// Static and shared by every viewer. ActiveReports sets it again before each viewer it
        /// creates.
        /// </summary>
        public static CookieContainer CookieContainer;

        /// <summary>
        /// The keys are the Tags of cbExportFormat's items. A Tag missing here throws
        /// KeyNotFoundException in btnExport_Click.
        /// </summary>
        static readonly Dictionary<string, string> ExportExtensions = new Dictionary<string, string>
        {
            { "XML", "xml" }, { "CSV", "csv" }, { "PDF", "pdf" }, { "EXCEL", "xls" }, { "WORD", "doc" }, { "IMAGE", "tif" }, { "MHTML", "mhtml" }
        };

        /// <summary>
        /// The current execution. Every callback compares the session it started with against this
        /// field and drops its answer when they differ, after a new load or CancelRequest.
        /// </summary>
        ReportSession session;
        readonly List<FrameworkElement> pages = new List<FrameworkElement>();
        readonly Dictionary<ReportParameter, FrameworkElement> editors = new Dictionary<ReportParameter, FrameworkElement>();
        /// <summary>
        /// The values of the last load or View Report. LoadReport keeps them for the same report
        /// unless IsFirstTimeRun is set.
        /// </summary>
        ParameterValue[] parameterValues;
        string historyID;
        int currentPage;
        double zoomFactor = 1;
        bool isBusy, isLoaded, inDashboardMode;

        public event MessageEventHandler OnError;
        public event MessageEventHandler OnMessage;
        public event MessageEventHandler OnBusy;
        public event MessageEventHandler OnIdle;
        public event EventHandler OnOpenReport;
        public event EventHandler OnSaveReport;
        public event EventHandler OnSaveAsReport;
        public event EventHandler OnSaveSnapshot;
        public event EventHandler OnLoadOptions;
        public event EventHandler OnSaveOptions;

        public ReportViewer(string ssrsEndpoint, bool inDashboardMode)
        {
            InitializeComponent();
            SSRSEndpoint = ssrsEndpoint;
            InDashboardMode = inDashboardMode;
            ShowMessages = true;
            IsFirstTimeRun = true;
            // Selecting the item runs cbZoom_SelectionChanged, so zoomFactor follows that item's
            // Tag.
            cbZoom.SelectedIndex = 3;
            // GetThumbnail draws nothing before the control is loaded.
            Loaded += (s, e) => isLoaded = true;
        }

        /// <summary>The report server (its address, or the address of one of its services).</summary>
        public string SSRSEndpoint { get; set; }
        /// <summary>The report's path on the report server.</summary>
        public string ReportURL { get; private set; }
        /// <summary>The credentials for the report server (outside the portal) and the report's data sources.</summary>
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>Set before a load: the report starts from its own defaults, not from the values of the last one.</summary>
        public bool IsFirstTimeRun { get; set; }
        public ReportTreeItem ReportItem { get; set; }
        public bool NeedsReportDefinition { get; set; }
        public bool ShowMessages { get; set; }
        public ViewerOpenMode OpenMode { get; set; }

        public double ZoomFactor
        {
            get { return zoomFactor; }
        }

        /// <summary>The page shown (from 0); set before the report has rendered, the page to show when it has.</summary>
        public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                // Negative values become 0. The upper bound is applied by ShowPage and ShowPages
                // against the page count.
                currentPage = Math.Max(0, value);
                if (pages.Count > 0)
                    ShowPage(currentPage);
            }
        }

        /// <summary>In a dashboard: no toolbar and no parameter panel.</summary>
        public bool InDashboardMode
        {
            get { return inDashboardMode; }
            set
            {
                inDashboardMode = value;
                Toolbar.Height = value ? new GridLength(0) : GridLength.Auto;
                Parameters.Height = value ? new GridLength(0) : GridLength.Auto;
            }
        }

        public Visibility SaveButtonVisibility
        {
            get { return btnSave.Visibility; }
            set { btnSave.Visibility = value; }
        }

        #region Load, parameters, render

        public void LoadReport(string reportPath)
        {
            LoadReport(reportPath, null, null);
        }

        public void LoadReport(string reportPath, string historyID)
        {
            LoadReport(reportPath, null, historyID);
        }

        public void LoadReport(string reportPath, ParameterValue[] parameters)
        {
            LoadReport(reportPath, parameters, null);
        }

        public void LoadReport(ReportTreeItem ReportItem, byte[] ReportDefinition)
        {
            if (ReportItem == null)
                return;
            this.ReportItem = ReportItem;
            LoadReport(ReportItem.Path, null, null);
        }

        /// <summary>Loads the report, with the given parameter values (null: the report's own, or those of the
        /// last load unless IsFirstTimeRun), from its history snapshot historyID (null: the live report).</summary>
        public void LoadReport(string reportPath, ParameterValue[] parameters, string historyID)
        {
            if (string.IsNullOrWhiteSpace(reportPath))
                return;
            // The old execution's requests stop. Any answer that still arrives fails the current
            // != session check.
            if (session != null)
                session.Abort();
            // For example, reloading the same path with null parameters and IsFirstTimeRun off
            // keeps the last values, while another path drops them.
            if (parameters != null)
                parameterValues = parameters;
            else if (IsFirstTimeRun || reportPath != ReportURL)
                parameterValues = null;
            IsFirstTimeRun = false;
            ReportURL = reportPath;
            this.historyID = historyID;
            pages.Clear();
            pnlReport.Content = null;
            UpdateNavigation();

            var current = session = new ReportSession(SSRSEndpoint, CookieContainer);
            RaiseBusyEvent("LoadReport");
            // Deferred so that, when a logon is needed, Load runs only after it succeeds.
            Action load = () => current.Load(reportPath, historyID, error =>
            {
                if (current != session)
                    return;
                if (error != null)
                    Fail(error);
                else
                    ExecutionLoaded();
            });
            // Outside the portal, and only with a user name. With no name, the calls go out
            // unsigned by a logon.
            if (!InBIPMode && !string.IsNullOrEmpty(UserName))
                current.Logon(UserName, Password, error =>
                {
                    if (current != session)
                        return;
                    if (error != null)
                        Fail(error);
                    else
                        load();
                });
            else
                load();
        }

        /// <summary>The same report again with the values now in the panel (an expired execution, Refresh).</summary>
        public void ReloadReport()
        {
            // LoadReport leaves currentPage alone, so ShowPages shows this page again, clamped to
            // the new page count.
            int page = currentPage;
            LoadReport(ReportURL, GetParameters(), historyID);
            currentPage = page;
        }

        void ExecutionLoaded()
        {
            var info = session.Info;
            // Credentials come before parameters. Once SetCredentials succeeds, this method runs
            // again and reads session.Info anew.
            if (info.CredentialsRequired && info.DataSourcePrompts != null && info.DataSourcePrompts.Length > 0)
            {
                AskCredentials(info.DataSourcePrompts, new List<DataSourceCredentials>());
                return;
            }
            BuildParameterPanel(info.Parameters);
            // Values that were given or kept go to the server first. A report that requires
            // parameters and has none waits for View Report.
            if (parameterValues != null && parameterValues.Length > 0)
                SetParameters(parameterValues);
            else if (info.ParametersRequired)
                RaiseIdleEvent("Parameters");
            else
                Render();
        }

        /// <summary>The data sources' credentials, one prompt after the other (the viewer's own credentials when set).</summary>
        void AskCredentials(DataSourcePrompt[] prompts, List<DataSourceCredentials> credentials)
        {
            if (credentials.Count == prompts.Length)
            {
                RaiseBusyEvent("SetExecutionCredentials");
                var current = session;
                current.SetCredentials(credentials.ToArray(), error =>
                {
                    if (current != session)
                        return;
                    if (error != null)
                        Fail(error);
                    else
                        ExecutionLoaded();
                });
                return;
            }
            var prompt = prompts[credentials.Count];
            // With the viewer's own user name, every data source gets it without a dialog.
            if (!string.IsNullOrEmpty(UserName))
            {
                credentials.Add(new DataSourceCredentials { DataSourceName = prompt.Name, UserName = UserName, Password = Password });
                AskCredentials(prompts, credentials);
                return;
            }
            RaiseIdleEvent("Credentials");
            var login = new LoginWindow { DataSourceName = prompt.Name, Title = (prompt.Prompt ?? "") + "\n" + prompt.Name };
            login.Closed += (s, e) =>
            {
                // Cancel or a blank user name ends the chain. No credentials are sent and the
                // viewer stays idle.
                if (login.DialogResult != true || string.IsNullOrWhiteSpace(login.Username.Text))
                    return;
                // The remaining prompts then skip the dialog, and later loads log on with these
                // credentials outside the portal.
                if (login.RememberMe)
                {
                    UserName = login.Username.Text;
                    Password = login.UserPassword.Password;
                }
                credentials.Add(new DataSourceCredentials { DataSourceName = login.DataSourceName, UserName = login.Username.Text, Password = login.UserPassword.Password });
                AskCredentials(prompts, credentials);
            };
            login.Show();
        }

        void SetParameters(ParameterValue[] values)
        {
            RaiseBusyEvent("SetExecutionParameters");
            var current = session;
            // The server answers with the parameters as they now stand. The panel is rebuilt from
            // that answer.
            current.SetParameters(values, error =>
            {
                if (current != session)
                    return;
                if (error != null)
                {
                    Fail(error);
                    return;
                }
                BuildParameterPanel(current.Info.Parameters);
                if (current.Info.ParametersRequired)
                {
                    RaiseIdleEvent("Parameters");
                    RaiseMessageEvent(TalteVo.Translate("rsEnterParameters", "Please, enter a value for each parameter of the report."));
                }
                else
                    Render();
            });
        }

        void Render()
        {
            RaiseBusyEvent("Render");
            var current = session;
            current.Render("XAML", null, (bytes, mimeType, error) =>
            {
                if (current != session)
                    return;
                if (error != null)
                {
                    Fail(error);
                    return;
                }
                // A XAML that fails to parse is reported like a server error.
                try
                {
                    // GetString keeps a byte order mark as U+FEFF. Trimming it makes the text
                    // start at the XAML's first element.
                    ShowPages(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'));
                    RaiseIdleEvent("Render");
                }
                catch (Exception ex)
                {
                    Fail(ex);
                }
            });
        }

        /// <summary>The rendered report: the pages of its StackPanel "Pages", or the whole of it as one page.</summary>
        void ShowPages(string xaml)
        {
            var root = (FrameworkElement)XamlReader.Load(xaml);
            var panel = root.FindName("Pages") as Panel;
            pages.Clear();
            if (panel != null)
            {
                var children = panel.Children.OfType<FrameworkElement>().ToList();
                // An element can have only one parent. The pages leave the StackPanel so that
                // pnlReport.Content can take them one at a time.
                panel.Children.Clear();
                pages.AddRange(children);
            }
            else
                pages.Add(root);
            // Pages without a background of their own get white instead of showing what lies
            // behind them.
            foreach (var page in pages.OfType<Panel>().Where(p => p.Background == null))
                page.Background = new SolidColorBrush(Colors.White);
            // A page set before the render is clamped to the last page. With no pages the index is
            // -1 and ShowPage does nothing.
            ShowPage(Math.Min(currentPage, pages.Count - 1));
        }

        void ShowPage(int index)
        {
            // Negative indexes are ignored, so Previous on the first page does nothing. Indexes
            // past the end show the last page.
            if (pages.Count == 0 || index < 0)
                return;
            currentPage = Math.Min(index, pages.Count - 1);
            pnlReport.Content = pages[currentPage];
            svReport.ScrollToTop();
            UpdateNavigation();
        }

        void UpdateNavigation()
        {
            bool any = pages.Count > 0;
            tbCurrentPage.Text = any ? (currentPage + 1).ToString() : "";
            lblTotalPage.Text = "of " + pages.Count;
            btnFirstPage.IsEnabled = btnPreviousPage.IsEnabled = any && currentPage > 0;
            btnNextPage.IsEnabled = btnLastPage.IsEnabled = any && currentPage < pages.Count - 1;
            tbCurrentPage.IsEnabled = pages.Count > 1;
            btnExport.IsEnabled = btnRefresh.IsEnabled = btnSave.IsEnabled = any;
        }

        #endregion

        #region Parameter panel

        void BuildParameterPanel(ReportParameter[] parameters)
        {
            pnlParameterEditors.Children.Clear();
            editors.Clear();
            // Parameters with PromptUser explicitly false get no editor, and so GetParameters
            // never sends them. When the flag is not specified, the parameter counts as prompted.
            foreach (var p in (parameters ?? new ReportParameter[0]).Where(p => p.PromptUser || !p.PromptUserSpecified))
            {
                var current = p.DefaultValues ?? new string[0];
                FrameworkElement editor;
                if (p.ValidValues != null && p.ValidValues.Length > 0 && p.MultiValue)
                {
                    var box = new MultiSelectComboBox();
                    // Item 0, "(Select All)", has the value "*", which GetParameters drops. It
                    // starts selected only when every valid value is among the defaults.
                    box.Items.Add(new MultiSelectItem { ParentBox = box, Name = "mcbiAllItems", Label = "(Select All)", Value = "*", IsSelected = p.ValidValues.All(v => current.Contains(v.Value)), IsLoaded = true });
                    foreach (var v in p.ValidValues)
                        box.Items.Add(new MultiSelectItem { ParentBox = box, Name = "mcbi" + v.Label, Label = v.Label, Value = v.Value, Tag = p.Type, IsSelected = current.Contains(v.Value), IsLoaded = true });
                    // "(Select All)" selects or clears every item; an item keeps it in step.
                    box.Items[0].PropertyChanged += (s, e) =>
                    {
                        // IsModified is set while an item updates "(Select All)". Without the
                        // check, clearing one of three selected items would set "(Select All)" to
                        // false, and this handler would then clear the other two.
                        if (box.Items[0].IsModified)
                            return;
                        foreach (var item in box.Items.Skip(1))
                            item.IsSelected = box.Items[0].IsSelected;
                    };
                    foreach (var item in box.Items.Skip(1))
                        item.PropertyChanged += (s, e) =>
                        {
                            box.Items[0].IsModified = true;
                            box.Items[0].IsSelected = box.Items.Skip(1).All(i => i.IsSelected);
                            box.Items[0].IsModified = false;
                        };
                    box.ProcessSelection();
                    editor = box;
                }
                else if (p.ValidValues != null && p.ValidValues.Length > 0)
                {
                    var combo = new ComboBox { MinWidth = 120 };
                    foreach (var v in p.ValidValues)
                        combo.Items.Add(new ComboBoxItem { Content = v.Label, Tag = v.Value, IsSelected = current.Contains(v.Value) });
                    editor = combo;
                }
                else if (p.Type == SilverlightSSRS.ReportService.ParameterTypeEnum.Boolean)
                    editor = new CheckBox { IsChecked = current.Length > 0 ? (bool?)string.Equals(current[0], "true", StringComparison.OrdinalIgnoreCase) : null, IsThreeState = p.Nullable, VerticalAlignment = VerticalAlignment.Center };
                else
                    // A multi-value parameter without a list: one value a line.
                    editor = new TextBox { MinWidth = 120, Text = string.Join(p.MultiValue ? "\n" : "", current.Take(p.MultiValue ? current.Length : 1)), AcceptsReturn = p.MultiValue };
                editor.Margin = new Thickness(4, 2, 12, 2);
                editors.Add(p, editor);
                var field = new StackPanel { Orientation = Orientation.Horizontal };
                field.Children.Add(new TextBlock { Text = p.Prompt ?? p.Name, Margin = new Thickness(4, 2, 2, 2), VerticalAlignment = VerticalAlignment.Center });
                field.Children.Add(editor);
                pnlParameterEditors.Children.Add(field);
            }
            // The panel is collapsed when the report has no prompted parameters.
            pnlParameters.Visibility = editors.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>The values of the report's parameters as the panel holds them (a multi-value parameter once per
        /// value), or those of the last load when no panel is built.</summary>
        public ParameterValue[] GetParameters()
        {
            // With no panel, this returns the last values, which may be null.
            if (editors.Count == 0)
                return parameterValues;
            var values = new List<ParameterValue>();
            foreach (var pair in editors)
            {
                string name = pair.Key.Name;
                var editor = pair.Value;
                if (editor is MultiSelectComboBox)
                    values.AddRange(((MultiSelectComboBox)editor).Items.Where(i => i.IsSelected && i.Value != "*").Select(i => new ParameterValue { Name = name, Value = i.Value, Label = i.Label }));
                else if (editor is ComboBox)
                {
                    var item = ((ComboBox)editor).SelectedItem as ComboBoxItem;
                    if (item != null)
                        values.Add(new ParameterValue { Name = name, Value = (string)item.Tag, Label = item.Content as string });
                }
                else if (editor is CheckBox)
                {
                    var check = ((CheckBox)editor).IsChecked;
                    // An indeterminate check box sends null.
                    values.Add(new ParameterValue { Name = name, Value = check.HasValue ? (check.Value ? "True" : "False") : null });
                }
                else
                {
                    var text = ((TextBox)editor).Text;
                    if (pair.Key.MultiValue)
                        values.AddRange(text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(v => new ParameterValue { Name = name, Value = v.Trim() }));
                    else if (text.Length > 0 || pair.Key.AllowBlank)
                        values.Add(new ParameterValue { Name = name, Value = text });
                    else if (pair.Key.Nullable)
                        values.Add(new ParameterValue { Name = name, Value = null });
                }
            }
            return values.ToArray();
        }

        void btnViewReport_Click(object sender, RoutedEventArgs e)
        {
            // Before a load, or after CancelRequest, there is no execution to send values to.
            if (session == null || session.ExecutionID == null)
                return;
            parameterValues = GetParameters();
            currentPage = 0;
            SetParameters(parameterValues);
        }

        #endregion

        #region Toolbar

        void btnFirstPage_Click(object sender, RoutedEventArgs e)
        {
            ShowPage(0);
        }

        void btnPreviousPage_Click(object sender, RoutedEventArgs e)
        {
            ShowPage(currentPage - 1);
        }

        void btnNextPage_Click(object sender, RoutedEventArgs e)
        {
            ShowPage(currentPage + 1);
        }

        void btnLastPage_Click(object sender, RoutedEventArgs e)
        {
            ShowPage(pages.Count - 1);
        }

        void tbCurrentPage_KeyDown(object sender, KeyEventArgs e)
        {
            int page;
            if (e.Key == Key.Enter && int.TryParse(tbCurrentPage.Text, out page))
                ShowPage(Math.Max(1, page) - 1);
        }

        void cbZoom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = cbZoom.SelectedItem as ComboBoxItem;
            if (item != null)
                SetZoomLevel(double.Parse((string)item.Tag, System.Globalization.CultureInfo.InvariantCulture));
        }

        public void SetZoomLevel(double ZoomFactor)
        {
            // Zero or negative factors are ignored.
            if (ZoomFactor <= 0)
                return;
            zoomFactor = ZoomFactor;
            scaleTransform.ScaleX = scaleTransform.ScaleY = ZoomFactor;
            // The combo box follows only when an item's Tag equals the factor exactly. Setting
            // SelectedItem re-enters this method once, and the check then stops the loop.
            var item = cbZoom.Items.OfType<ComboBoxItem>().FirstOrDefault(i => double.Parse((string)i.Tag, System.Globalization.CultureInfo.InvariantCulture) == ZoomFactor);
            if (item != null && cbZoom.SelectedItem != item)
                cbZoom.SelectedItem = item;
            pnlReport_SizeChanged(null, null);
        }

        /// <summary>The scroll area follows the zoomed page (a render transform takes no room of its own).</summary>
        void pnlReport_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The transform takes no room of its own. For example, an 800-wide page at 1.5 gives a
            // 1200-wide canvas.
            canvasZoom.Width = pnlReport.ActualWidth * zoomFactor;
            canvasZoom.Height = pnlReport.ActualHeight * zoomFactor;
        }

        /// <summary>The report in the chosen format (the server's rendering extension) to a file the user picks.</summary>
        void btnExport_Click(object sender, RoutedEventArgs e)
        {
            var item = cbExportFormat.SelectedItem as ComboBoxItem;
            if (item == null || session == null || session.ExecutionID == null)
                return;
            string format = (string)item.Tag, extension = ExportExtensions[format];
            // The default name is the last segment of the report path, so "/Sales/Monthly"
            // exported as PDF gives "Monthly.pdf".
            var dialog = new SaveFileDialog { DefaultExt = extension, Filter = item.Content + " (*." + extension + ")|*." + extension, DefaultFileName = Path.GetFileName(ReportURL) + "." + extension };
            if (dialog.ShowDialog() != true)
                return;
            var stream = dialog.OpenFile();
            RaiseBusyEvent("Export");
            session.Render(format, null, (bytes, mimeType, error) =>
            {
                // The file is closed in every case. On an error, nothing is written to it.
                using (stream)
                    if (error == null)
                        stream.Write(bytes, 0, bytes.Length);
                if (error != null)
                    Fail(error);
                else
                    RaiseIdleEvent("Export");
            });
        }

        void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            ReloadReport();
        }

        void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (OnSaveReport != null)
                OnSaveReport(this, e);
        }

        /// <summary>Drops the request on its way; the next load starts a new execution.</summary>
        public void CancelRequest()
        {
            if (session != null)
                session.Abort();
            // With no session, View Report and Export do nothing until the next load.
            session = null;
            RaiseIdleEvent("Cancel");
        }

        #endregion

        #region IViewer

        /// <summary>The report's definition stays on the report server: the viewer holds none.</summary>
        public byte[] GetReportDefinition(bool bCompressDefinition = false)
        {
            return null;
        }

        public bool HasReportChanged()
        {
            return false;
        }

        /// <summary>The page shown as a JPEG of at most width by height (its aspect kept); null while busy or empty.</summary>
        public byte[] GetThumbnail(double width, double height, int compressionRation)
        {
            // Before the control is loaded, while a request runs, or with no page, there is
            // nothing to draw.
            if (isBusy || !isLoaded || pages.Count == 0)
                return null;
            return Thumbnail.Jpeg(pages[currentPage], width, height, compressionRation);
        }

        void Fail(Exception error)
        {
            // A report server fault adds the server's error code to its message.
            var fault = error as FaultException<ReportServerError>;
            RaiseErrorEvent(fault != null ? fault.Message + " (" + fault.Detail.ErrorCode + ")" : error.Message);
        }

        public void RaiseErrorEvent(string message)
        {
            // OnIdle goes first, so progress stops before the error shows. A MessageBox appears
            // only when there is no OnError handler and ShowMessages is on.
            isBusy = false;
            if (OnIdle != null)
                OnIdle(this, message);
            if (OnError != null)
                OnError(this, message);
            else if (ShowMessages)
                MessageBox.Show(message);
        }

        public void RaiseMessageEvent(string message)
        {
            if (OnMessage != null)
                OnMessage(this, message);
            else if (ShowMessages)
                MessageBox.Show(message);
        }

        public void RaiseBusyEvent(string message)
        {
            isBusy = true;
            if (OnBusy != null)
                OnBusy(this, message);
        }

        public void RaiseIdleEvent(string message)
        {
            isBusy = false;
            if (OnIdle != null)
                OnIdle(this, message);
        }

        #endregion
    }
}
