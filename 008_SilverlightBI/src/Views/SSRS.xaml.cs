/*
 * Shows a browsable tree of a Reporting Services catalog and opens the chosen reports in closable
 * tabs. Connecting builds a SOAP client for the ReportService2005 endpoint and lists the root
 * folder. Each folder node gets a placeholder child until it is first expanded; expanding it
 * fetches that folder's children into it. Every listing request passes its target tree node as
 * user state, so the single completion handler knows which node to fill. Clicking a report opens a
 * ReportViewer tab, or switches to an existing tab, and SaveReportToBytes stores the selected
 * tab's endpoint, URL, page, zoom and parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Browser;
using SilverlightBI.Views;
using System.ServiceModel;
using SilverlightSSRS;
using SilverlightSSRS.ReportService;
using System.Windows.Resources;
using SilverlightBI.Library;
using System.IO;
using SilverlightBI.Helpers;

namespace SilverlightBI.Views
{
    public partial class SSRS : UserControl, IOpenSave
    {
        public SSRS()
        {
            InitializeComponent();
            // The setting applies only when the key exists and is non-empty. "False" parses to
            // false, while an unparsable value such as "abc" falls back to true.
            if (App.TheApp.AppConfig.ContainsKey("CompressReportBeforeSaving") && App.TheApp.AppConfig["CompressReportBeforeSaving"] != "")
            {
                bool bit = true;
                if (bool.TryParse(App.TheApp.AppConfig["CompressReportBeforeSaving"], out bit))
                {
                    this.CompressReportBeforeSaving = bit;
                }
                else
                {
                    this.CompressReportBeforeSaving = true;
                }
            }
            this.Loaded += SSRS_Loaded;
        }
        /// <summary>
        /// Holds the full ReportService2005.asmx address accepted by btConnect_Click; the viewer's
        /// base URL is derived from it.
        /// </summary>
        private string SSRSEndpoint = "";
        private ReportingService2005SoapClient client;
        /// <summary>
        /// Starts at the server root and is switched for good to the My Reports folder the first
        /// time a listing fails while it is still "/".
        /// </summary>
        private string rootFolderSSRS = "/";
        /// <summary>
        /// Only ever incremented, so every placeholder child created during this control's life
        /// gets a distinct Name ("-1", "-2", ...).
        /// </summary>
        private int count;


        private void SSRS_Loaded(object sender, RoutedEventArgs e)
        {
            // Detached at once so that reloading the control does not reconnect; the first load
            // connects automatically with the app-wide endpoint.
            this.Loaded -= SSRS_Loaded;

            tbSSRSEndpoint.Text = App.TheApp.SSRSEndpoint;
            btConnect_Click(sender, e);
        }
        private void reportViewer_MessageEvent(object sender, string message)
        {
            // Blank messages from the viewer are dropped instead of showing an empty window.
            if (string.IsNullOrWhiteSpace(message))
                return;
            MessageWindow.ShowInformation(message);
        }
        private void reportViewer_ErrorEvent(object sender, string message)
        {
            if (string.IsNullOrWhiteSpace(message))
                return;
            MessageWindow.ShowError(message);
        }
        private void reportViewer_ControlIsIdleEvent(object sender, string message)
        {
            this.SetProgress(false);
        }
        private void reportViewer_ControlIsBusyEvent(object sender, string message)
        {
            this.SetProgress(true);
        }


        private void btConnect_Click(object sender, RoutedEventArgs e)
        {
            // The check ignores case and surrounding spaces, so "…/reportservice2005.ASMX "
            // passes. An empty or non-matching address returns silently and leaves the current
            // tree untouched.
            if (tbSSRSEndpoint.Text.Trim() == "" || !tbSSRSEndpoint.Text.Trim().ToLower().EndsWith("ReportService2005.asmx".ToLower()))
                return;

            SSRSEndpoint = tbSSRSEndpoint.Text;

            // Without the browser stack, requests to this prefix use the client HTTP stack, and
            // the binding and client below share the app's cookie container.
            if (!App.TheApp.UseBrowserHttpStack)
                WebRequest.RegisterPrefix(SSRSEndpoint, System.Net.Browser.WebRequestCreator.ClientHttp);

            // Long timeouts and an unlimited message size allow large catalog listings and slow
            // report servers.
            BasicHttpMessageInspectorBinding basicHttpBinding = new BasicHttpMessageInspectorBinding(App.TheApp.SecurityMode)
            {
                ReceiveTimeout = new TimeSpan(0, 60, 0),
                SendTimeout = new TimeSpan(0, 60, 0),
                OpenTimeout = new TimeSpan(0, 10, 0),
                CloseTimeout = new TimeSpan(0, 10, 0),
                MaxReceivedMessageSize = Int32.MaxValue,
                TextEncoding = System.Text.Encoding.UTF8,
                EnableHttpCookieContainer = !App.TheApp.UseBrowserHttpStack
            };
            EndpointAddress basicHttpEndpoint = new EndpointAddress(SSRSEndpoint);

            tree.Items.Clear();

            // The root node has no Tag and no Expanded handler; its string placeholder only makes
            // it show an expander until the root listing replaces it.
            TreeViewItem tvi = new TreeViewItem();
            tvi.Header = new TreeItem()
            {
                DisplayName = "Report Server",
                Description = "Expand the node and select a report",
                TypeID = ReportTreeItemType.Folder,
                DisplayImage = new BitmapImage(new Uri("/SilverlightBI;component/Images/folderclosed.png", UriKind.Relative))
            };
            tvi.Items.Add("-1)");
            tree.Items.Add(tvi);

            client = new ReportingService2005SoapClient(basicHttpBinding, basicHttpEndpoint);

            if (!App.TheApp.UseBrowserHttpStack)
                client.CookieContainer = App.TheApp.SharedCookieContainer;

            this.progressReport.IsActive = true;

            // The root node is passed as user state, so client_ListChildrenCompleted clears it and
            // fills it with the root folder's items.
            ClientBaseExtender.ExecuteAsyncRepeatedly<ReportingService2005Soap, ListChildrenCompletedEventArgs>(
                client,
                () => client.ListChildrenAsync(rootFolderSSRS, false, tvi),
                handler => client.ListChildrenCompleted += handler,
                client_ListChildrenCompleted,
                "ListChildrenCompleted", App.RequestRetries);
        }
        private void client_ListChildrenCompleted(object sender, ListChildrenCompletedEventArgs e)
        {
            // Each request passes a lambda that attaches this handler again, so it is detached
            // here to stop it from running more than once for a later completion.
            client.ListChildrenCompleted -= client_ListChildrenCompleted;
            this.progressReport.IsActive = false;
            if (e.Error != null)
            {
                // Only the first failure while listing "/" retries, using the My Reports folder
                // and the same target node. Because rootFolderSSRS has changed, any later failure
                // shows the error instead.
                if (rootFolderSSRS == "/")
                {
                    rootFolderSSRS = ReportsHelper.MyReportsFolderName;

                    ClientBaseExtender.ExecuteAsyncRepeatedly<ReportingService2005Soap, ListChildrenCompletedEventArgs>(
                        client,
                        () => client.ListChildrenAsync(rootFolderSSRS, false, e.UserState),
                        handler => client.ListChildrenCompleted += handler,
                        client_ListChildrenCompleted,
                        "ListChildrenCompleted", App.RequestRetries);
                }
                else
                {
                    MessageWindow.ShowError(e.Error);
                }
            }
            else
            {
                TreeViewItem parent = (TreeViewItem)e.UserState;
                // Clearing removes the placeholder child, so the node then holds only real items,
                // folders first and reports after them.
                parent.Items.Clear();
                parent.IsExpanded = true;
                CatalogItem[] items = e.Result;
                
                IEnumerable<CatalogItem> folders = (from f in items where f.Type == ItemTypeEnum.Folder && !f.Hidden select f);
                if (folders.Count() > 0)
                {
                    Array.ForEach(folders.ToArray(), f =>
                    {
                        // Items with these names are never added to the tree.
                        if (f.Hidden ||
                            f.Name == "TempTELVILIOReport" ||
                            f.Name == "Defaults.xml" ||
                            f.Name == "BIPortalOptions.xml")
                        {
                            return;
                        }
                        count++;
                        TreeViewItem tvi = new TreeViewItem();
                        tvi.Header = new TreeItem()
                        {
                            DisplayName = f.Name,
                            Description = f.Description,
                            TypeID = ReportTreeItemType.Folder,
                            DisplayImage = new BitmapImage(new Uri("/SilverlightBI;component/Images/folderclosed.png", UriKind.Relative))
                        };
                        // A folder's path goes on the TreeViewItem Tag, which Folder_Expanded uses
                        // for the listing call and to tell real children from the placeholder.
                        tvi.Tag = f.Path;
                        if (!string.IsNullOrEmpty(f.Description))
                        {
                            TextBlock tbToolTip = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                MaxWidth = 300,
                                Text = f.Description
                            };
                            ToolTipService.SetToolTip(tvi, tbToolTip);
                        }

                        // The placeholder has a null Tag, which marks the folder as not yet loaded
                        // and lets it show an expander.
                        TreeViewItem dummyChild = new TreeViewItem();
                        dummyChild.Name = "-" + count.ToString();
                        tvi.Items.Add(dummyChild);

                        tvi.Expanded += Folder_Expanded;

                        parent.Items.Add(tvi);
                    });
                }
                IEnumerable<CatalogItem> reports = (from r in items where r.Type == ItemTypeEnum.Report && !r.Hidden select r);
                if (reports.Count() > 0)
                {
                    Array.ForEach(reports.ToArray(), r =>
                    {
                        TreeViewItem tvi = new TreeViewItem();
                        // The path is stored on the header too, because Report_MouseLeftButtonUp
                        // reads the report path from the TreeItem header, not from the
                        // TreeViewItem.
                        tvi.Header = new TreeItem()
                        {
                            Tag = r.Path,
                            DisplayName = r.Name,
                            Description = r.Description,
                            TypeID = ReportTreeItemType.Report,
                            DisplayImage = new BitmapImage(new Uri("/SilverlightBI;component/Images/reportrs.png", UriKind.Relative))
                        };
                        tvi.Tag = r.Path;
                        if (!string.IsNullOrEmpty(r.Description))
                        {
                            TextBlock tbToolTip = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                MaxWidth = 300,
                                Text = r.Description
                            };
                            ToolTipService.SetToolTip(tvi, tbToolTip);
                        }
                        tvi.MouseLeftButtonUp += Report_MouseLeftButtonUp;

                        parent.Items.Add(tvi);
                    });
                }
            }
        }


        private void Report_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only report-type headers that carry a path go on; folders, datasets, data sources
            // and anything that is not a TreeItem header are ignored.
            if (sender == null
                || !(sender is TreeViewItem) ||
                ((TreeViewItem)sender).Header == null
                || !(((TreeViewItem)sender).Header is TreeItem) ||
                ((TreeItem)((TreeViewItem)sender).Header).Tag == null
                || ((TreeItem)((TreeViewItem)sender).Header).TypeID == ReportTreeItemType.TELVILIOFolder
                || ((TreeItem)((TreeViewItem)sender).Header).TypeID == ReportTreeItemType.Folder
                || ((TreeItem)((TreeViewItem)sender).Header).TypeID == ReportTreeItemType.Dataset
                || ((TreeItem)((TreeViewItem)sender).Header).TypeID == ReportTreeItemType.DataSource)
            {
                return;
            }
            TreeItem node = (TreeItem)((TreeViewItem)sender).Header;
            
            // Open tabs are matched by display name, so a second report with the same name in
            // another folder selects the existing tab instead of opening a new one.
            foreach (TabItem item in tabReports.Items)
            {
                if (item.Tag != null && node.DisplayName == ((TreeItem)item.Tag).DisplayName)
                {
                    tabReports.SelectedItem = item;
                    return;
                }
            }
            TabItem newTab = new TabItem();
            newTab.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
            newTab.VerticalContentAlignment = VerticalAlignment.Stretch;
            
            if (!string.IsNullOrEmpty(node.Description))
            {
                TextBlock tbToolTip = new TextBlock()
                {
                    Text = node.Description,
                    MaxWidth = 300,
                    TextWrapping = TextWrapping.Wrap
                };
                ToolTipService.SetToolTip(this, tbToolTip);
            }
            newTab.Tag = node;
            StackPanel panel = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };

            TextBlock tbContent = new TextBlock() { Text = node.DisplayName };
            tbContent.VerticalAlignment = VerticalAlignment.Center;
            panel.Children.Add(tbContent);

            Image imgSave = new Image() { Source = new BitmapImage(new Uri("/SilverlightBI;component/Images/save.png", UriKind.Relative)), Margin = new Thickness(5,0,0,0), VerticalAlignment=VerticalAlignment.Center};
            // Acts on the selected tab's content, not on this tab in particular; the explorer gets
            // this control, as the IOpenSave implementation, for saving with the "rsr" extension.
            imgSave.MouseLeftButtonDown += (s, e2) =>
            {
                if (!(tabReports.SelectedContent is SilverlightSSRS.ReportViewer))
                    return;
                ReportsExplorer reportExplorer = new ReportsExplorer(this);
                reportExplorer.ShowSaveDialog(ReportTreeItemType.Asset, "rsr");
            };
            panel.Children.Add(imgSave);


            Image imgClose = new Image() { Source = new BitmapImage(new Uri("/SilverlightBI;component/Images/close.png", UriKind.Relative)), Margin = new Thickness(5, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
            imgClose.MouseLeftButtonDown += (s, e2) =>
            {
                tabReports.Items.Remove(newTab);
            };
            panel.Children.Add(imgClose);

            newTab.Header = panel;


            // The viewer gets the server base URL: the whole endpoint is lowercased and
            // "reportservice2005.asmx" is removed, so ".../ReportServer/ReportService2005.asmx"
            // becomes ".../reportserver/".
            SilverlightSSRS.ReportViewer reportViewer = new SilverlightSSRS.ReportViewer(SSRSEndpoint.ToLower().Replace("ReportService2005.asmx".ToLower(), ""), false);
            reportViewer.Background = new SolidColorBrush(Colors.White);
            // Busy and idle events drive the app-wide progress bar, and errors and messages are
            // shown in message windows while the viewer's own messages stay off.
            reportViewer.OnBusy += reportViewer_ControlIsBusyEvent;
            reportViewer.OnIdle += reportViewer_ControlIsIdleEvent;
            reportViewer.ShowMessages = false;
            reportViewer.OnError += reportViewer_ErrorEvent;
            reportViewer.OnMessage += reportViewer_MessageEvent;

            reportViewer.SetZoomLevel(1);
            // The path comes from the header Tag set when the report node was built.
            reportViewer.LoadReport((string)node.Tag);
            newTab.Content = reportViewer;
            tabReports.Items.Add(newTab);
            tabReports.SelectedItem = newTab;
        }


        private void Folder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem sel = (TreeViewItem)sender;
            // Toggles expansion only for nodes that have children, placeholders included.
            if (sel.Items.Count > 0)
            {
                sel.IsExpanded = (sel.IsExpanded) ? false : true;
            }
        }
        private void Folder_Expanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem reportNode = (TreeViewItem)sender;

            // A single child with a null Tag is the placeholder, so only a folder that was never
            // loaded triggers a listing. After loading, real children carry their paths and
            // re-expanding sends no further request.
            if (reportNode.Items.Count == 1 && ((TreeViewItem)reportNode.Items[0]).Tag == null)
            {
                this.progressReport.IsActive = true;

                ClientBaseExtender.ExecuteAsyncRepeatedly<ReportingService2005Soap, ListChildrenCompletedEventArgs>(
                    client,
                    () => client.ListChildrenAsync((string)reportNode.Tag, false, reportNode),
                    handler => client.ListChildrenCompleted += handler,
                    client_ListChildrenCompleted,
                    "ListChildrenCompleted", App.RequestRetries);
            }
        }


        private void progressReport_CancelRequestEvent(object sender, EventArgs e)
        {
            // Cancellation is sent to every open report viewer, not only to the one in the
            // selected tab.
            foreach (TabItem tabItem in tabReports.Items)
            {
                if (tabItem.Content is SilverlightSSRS.ReportViewer)
                {
                    ((SilverlightSSRS.ReportViewer)tabItem.Content).CancelRequest();
                }
            }
            this.SetProgress(false);
        }
        public void SetProgress(bool bShow)
        {
            // Does nothing when the application has no progress bar control.
            if (App.TheApp.ProgressBarControl != null)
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
            return;
        }

        private bool _CompressReportBeforeSaving = true;
        public bool CompressReportBeforeSaving
        {
            get
            {
                // Reads always come from the application-wide setting; the value set in the
                // constructor is stored only in the backing field.
                return App.TheApp.CompressReportBeforeSaving;
            }
            set { _CompressReportBeforeSaving = value; }
        }

        public TabControl TabReports { get { return tabReports; } }

        public byte[] SaveReportToBytes(bool isCompressed, object state = null)
        {
            byte[] data = null;
            try
            {
                // If no tab is selected or the selected content is not a ReportViewer, the cast or
                // the property reads below throw. The catch then shows the error, and null is
                // returned.
                SilverlightSSRS.ReportViewer selectedReport = (SilverlightSSRS.ReportViewer)tabReports.SelectedContent;

                RSReportDefinition def = new RSReportDefinition() {
                    SSRSEndpoint = selectedReport.SSRSEndpoint,
                    ReportURL = selectedReport.ReportURL,
                    CurrentPage = selectedReport.CurrentPage,
                    ZoomFactor = selectedReport.ZoomFactor,
                    Parameters = selectedReport.GetParameters()
                };
                // The definition serializes itself, compressed or not as the caller asks.
                data = def.SaveReportToBytes(isCompressed, null);
            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex);
            }
            return data;
        }
    }
}
