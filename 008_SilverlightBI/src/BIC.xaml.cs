/*
 * Hosts an OLAP analysis control inside a user control and connects its events to report opening,
 * saving, snapshots and web actions. The constructor builds the control, copies shared settings
 * from App.TheApp, and subscribes the handlers; the Loaded handler then gives it the app
 * configuration and a first perspective refresh. Web actions that point at a report server are
 * parsed into a server root, report path and parameters and shown in a popup ReportViewer; other
 * links are opened in the browser or out-of-browser. Busy and idle events from viewers drive the
 * shared progress bar through SetProgress.
 */
using SilverlightSSRS;
using SilverlightSSRS.ReportService;
using SilverlightBI.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SilverlightBI
{
    public partial class BIC : UserControl, IOpenSave
    {
        /// <summary>
        /// Built in the constructor and placed in row 1 of Layout; the Loaded handler and
        /// OpenReport use it afterwards.
        /// </summary>
        internal SilverlightOlap.MainControl BIControl;

        public BIC()
        {
            InitializeComponent();
            BIControl = null;
            SetProgress(false);

            // The setting is read only when the key exists and is non-empty; a value that
            // bool.TryParse rejects falls back to true.
            if (App.TheApp.AppConfig.ContainsKey("CompressReportBeforeSaving") && App.TheApp.AppConfig["CompressReportBeforeSaving"] != "")
            {
                bool bCompress = true;
                if (bool.TryParse(App.TheApp.AppConfig["CompressReportBeforeSaving"], out bCompress))
                {
                    CompressReportBeforeSaving = bCompress;
                }
                else
                {
                    CompressReportBeforeSaving = true;
                }
            }

            BIControl = new SilverlightOlap.MainControl(App.TheApp.Language);
            BIControl.Toolbar.SetSnapshotVisibility(Visibility.Visible);
            BIControl.ActionWebInvoked += new EventHandler(BIControl_ActionWebInvoked);
            Layout.Children.Add(BIControl);
            Grid.SetRow(BIControl, 1);

            // These static settings apply to the control type, so every instance shares the app's
            // cookie container and HTTP stack choice.
            SilverlightOlap.MainControl.CookieContainer = App.TheApp.SharedCookieContainer;
            SilverlightOlap.MainControl.UseBrowserHttpStack = App.TheApp.UseBrowserHttpStack;
            BIControl.UseCustomConnect = App.TheApp.UseCustomConnectDialog;

            BIControl.Connect += new EventHandler(MainPage.BIControl_Connect);
            BIControl.OnOpenReport += new EventHandler(BIControl_ReportOpened);
            BIControl.OnSaveReport += new EventHandler(BIControl_ReportSaved); 
            BIControl.OnSaveSnapshot += new EventHandler(BIControl_ReportSnapshot);

            Loaded += new RoutedEventHandler(Analysis_Loaded);
        }

        private void BIControl_ReportSnapshot(object sender, EventArgs e)
        {
            // The snapshot image arrives as the sender; anything other than a byte array is
            // ignored.
            byte[] bytes = sender as byte[];
            if (bytes == null)
            {
                return;
            }
            ReportsExplorer re = new ReportsExplorer(this);
            re.ShowSaveDialog(ReportTreeItemType.Snaphshot, "png", bytes);
        }

        private void BIControl_ActionWebInvoked(object sender, EventArgs e)
        {
            // The action arrives as a string array in the sender; the URL is at index 3 and the
            // description at index 4.
            string[] strArray = sender as string[];
            if (sender == null || strArray.Length < 5 || string.IsNullOrWhiteSpace(strArray[3]))
            {
                return;
            }

            if (strArray[3].ToLower().Contains("reportserver"))
            {
                string[] colFiles = strArray[3].Split('/');
                if (colFiles.Length > 5)
                {
                    // Segments from index 4 onward form the report path; when segment 4 contains
                    // ".asmx" the copy starts one segment earlier, at index 3.
                    string[] subString = new string[colFiles.Length - (4 + (colFiles[4].ToLower().Contains(".asmx") ? -1 : 0))];
                    Array.Copy(colFiles, 4 + (colFiles[4].ToLower().Contains(".asmx") ? -1 : 0), subString, 0, subString.Length);
                    string secondPart = "/" + string.Join("/", subString);
                    string[] aRequestParameters = secondPart.Split(new char[] { '&' });
                    Dictionary<string, ParameterValue> parameters = new Dictionary<string, ParameterValue>();
                    // Index 0 is the report path, so parameters start at 1; blank entries and
                    // entries with ':' (for example rs: or rc: commands) are skipped, and for a
                    // repeated name the first value is kept.
                    for (int i = 1; i < aRequestParameters.Length; i++)
                    {
                        if (string.IsNullOrWhiteSpace(aRequestParameters[i]) || aRequestParameters[i].Contains(":"))
                        {
                            continue;
                        }
                        subString = aRequestParameters[i].Split('=');
                        if (!parameters.ContainsKey(UrlUnescapeFragment(subString[0])))
                            parameters.Add(UrlUnescapeFragment(subString[0]), new ParameterValue { Label = UrlUnescapeFragment(subString[0]), Name = UrlUnescapeFragment(subString[0]), Value = UrlUnescapeFragment((subString.Length > 1) ? subString[1] : null) });
                    }
                    subString = aRequestParameters[0].Split('/');
                    OpenReport(colFiles[0] + "//" + colFiles[2] + "/" + colFiles[3].Replace("?", "") + "/", aRequestParameters[0], parameters.Values.ToArray(), subString[subString.Length - 1], strArray[4]);
                    return;
                }
            }

            // Links that are not report-server URLs, or that have too few segments, come here;
            // spaces are encoded as %20.
            if (!Application.Current.IsRunningOutOfBrowser)
            {
                // A URL without "http" opens in the parent frame, an absolute one in a new window.
                System.Windows.Browser.HtmlPage.Window.Navigate(new Uri(strArray[3].Replace(" ", "%20"), UriKind.RelativeOrAbsolute), strArray[3].ToLower().IndexOf("http") == -1 ? "_parent" : "_blank");
            }
            else
            {
                NavigationButton nav = new NavigationButton(strArray[3].Replace(" ","%20"));
                nav.Navigate();                
            }
        }

        internal string UrlUnescapeFragment(string input)
        {
            // Only the lowercase escapes for ']', '&' and '[' are decoded; blank or whitespace
            // input gives null.
            return string.IsNullOrWhiteSpace(input) ? null : input.Replace("%5d", "]").Replace("%26", "&").Replace("%5b", "[");
        }

        /// <summary>
        /// Shows the report in a closable 600 by 800 popup on the analysis control's canvas;
        /// returns without showing anything while BIControl is null, and shows any exception in a
        /// message window.
        /// </summary>
        internal void OpenReport(string ssrs, string fullPath, ParameterValue[] reportParameters, string displayName, string description)
        {
            ReportViewer reportViewer;

            try
            {
                if (BIControl == null)
                {
                    return;
                }

                PopupWindow pw = new PopupWindow(true);
                // Removes the popup from its Canvas parent when it is closed.
                pw.PopupClosed += delegate(object s2, EventArgs e2)
                {
                    pw = s2 as PopupWindow;
                    if (pw == null)
                    {
                        return;
                    }
                    if (pw.Parent is Canvas)
                    {
                        (pw.Parent as Canvas).Children.Remove(pw);
                    }
                };

                pw.CloseButtonVisibility = Visibility.Visible;
                pw.PinButtonVisibility = Visibility.Collapsed;
                pw.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                pw.VerticalContentAlignment = VerticalAlignment.Stretch;
                pw.IsEnabled = true;
                pw.IsHitTestVisible = true;
                pw.Width = 600;
                pw.Height = 800;
                // The popup is centred on the control's width and this control's height, and each
                // offset is clamped to 0 when the popup is larger than the space.
                pw.OffsetX = (this.BIControl.ActualWidth - pw.Width) / 2;
                pw.OffsetY = (this.ActualHeight - pw.Height) / 2;
                if (pw.OffsetX < 0)
                {
                    pw.OffsetX = 0;
                }
                if (pw.OffsetY < 0)
                {
                    pw.OffsetY = 0;
                }

                pw.Title = displayName;
                BIControl.MainCanvas.Children.Add(pw);
                pw.OriginalParent = BIControl.MainCanvas;

                if (!string.IsNullOrWhiteSpace(description))
                {
                    ToolTipService.SetToolTip(pw, description);
                }
                reportViewer = new ReportViewer(ssrs, false);
                reportViewer.Background = new SolidColorBrush(Colors.White);
                // Viewer busy and idle events switch the shared progress bar on and off.
                reportViewer.OnBusy += delegate(object s2, string e2)
                {
                    SetProgress(true);
                };
                reportViewer.OnIdle += delegate(object s2, string e2)
                {
                    SetProgress(false);
                };
                // Messages and errors are shown through MessageWindow by the handlers below
                // instead.
                reportViewer.ShowMessages = false;
                reportViewer.OnError += new MessageEventHandler(reportViewer_ErrorEvent);
                reportViewer.OnMessage += new MessageEventHandler(reportViewer_MessageEvent);
                reportViewer.SetZoomLevel(1.0);
                reportViewer.SaveButtonVisibility = Visibility.Collapsed;
                reportViewer.LoadReport(fullPath, reportParameters);
                pw.Content = reportViewer;
                pw.Show();
            }
            catch (Exception e)
            {
                MessageWindow.ShowError(e);
            }
        }
        private void reportViewer_MessageEvent(object sender, string message)
        {
            // Blank messages are dropped so no empty dialog appears.
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            MessageWindow.ShowInformation(message);

        }
        private void reportViewer_ErrorEvent(object sender, string message)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            MessageWindow.ShowError(message);
        }

        private void BIControl_ProgressReported(object sender, EventArgs e)
        {
            // Progress is passed as a boxed bool in the sender; other senders are ignored.
            if (!(sender is bool))
            {
                return;
            }
            SetProgress((bool)sender);
        }

        private void Analysis_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes this set-up run only on the first Loaded event.
            Loaded -= new RoutedEventHandler(Analysis_Loaded);

            if (BIControl != null)
                BIControl.AppConfig = App.TheApp.AppConfig;

            // Selects configuration 1 and refreshes with an empty perspective name.
            BIControl.ConfigurationID = 1;
            BIControl.RefreshPerspective("");
        }

        /// <summary>
        /// Opens the reports explorer's save dialog for reports with the "asr" extension; no bytes
        /// are passed in.
        /// </summary>
        private void BIControl_ReportSaved(object sender, EventArgs e)
        {
            ReportsExplorer re = new ReportsExplorer(this);
            re.ShowSaveDialog(ReportTreeItemType.Report,"asr",null);
        }

        private void BIControl_ReportOpened(object sender, EventArgs e)
        {
            // Opens the reports explorer's open dialog for "asr" reports.
            ReportsExplorer re = new ReportsExplorer(this);
            re.ShowOpenDialog(ReportTreeItemType.Report,"asr");
        }

        public void SetProgress(bool bShow)
        {
            // Does nothing when the app has no progress bar control.
            if (App.TheApp.ProgressBarControl == null)
            {
                return;
            }

            App.TheApp.ProgressBarControl.IsActive = bShow;
        }

        public void RaiseErrorEvent(string message)
        {
            TalteVo.NotifyBox(message);
        }

        public void RaiseMessageEvent(string message)
        {
            TalteVo.NotifyBox(message);
        }

        public void LoadReportFromBytes(byte[] bytes, bool isCompressed, string reportName, string reportDescription, object state)
        {
            // The map, heat map and decomposition tree options are turned off before loading,
            // whatever the saved report holds; name and description are replaced by the caller's
            // values.
            SilverlightOlap.Report rep = SilverlightOlap.Report.CreateObjectFromBytes(bytes, isCompressed);
            rep.Options.MapShowMap = false;
            rep.Options.ShowHeatMap = false;
            rep.Options.ShowDecompTree = false;
            rep.ReportName = reportName;
            rep.ReportDescription = reportDescription;

            BIControl.LoadReport(rep, App.TheApp.OverwriteValues);
        }

        public byte[] SaveReportToBytes(bool isCompressed, object state = null)
        {
            // Returns null when saving throws, after reporting the error under "Save Report".
            byte[] bytes = null;
            try
            {
                bytes = BIControl.SaveReportToBytes(isCompressed);
            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex, "Save Report");
            }

            return bytes;
        }

        private bool _CompressReportBeforeSaving = true;
        /// <summary>
        /// The getter reads App.TheApp.CompressReportBeforeSaving, while the setter writes only
        /// _CompressReportBeforeSaving.
        /// </summary>
        public bool CompressReportBeforeSaving
        {
            get
            {
                return App.TheApp.CompressReportBeforeSaving;
            }
            set
            {
                _CompressReportBeforeSaving = value;
            }
        }
    }
}
