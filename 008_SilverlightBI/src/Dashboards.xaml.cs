/*
 * Hosts the dashboard area in one of two modes chosen at construction. In full mode it waits for
 * the first layout pass with a real size and then loads the report tree into the explorer. Each
 * double-clicked dashboard opens in its own tab, whose header has save, save-as and close icons,
 * and toolbar handlers check, save or clear the selected designer tab. In view-only mode it hides
 * the normal layout, reads a DashboardID from the query string and replaces the whole layout with
 * that one dashboard. Loading and saving go through IReportsHelper instances, each used for at
 * most one asynchronous request, and the completion handler is attached before the request is
 * sent.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Browser;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

using System.IO;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using ContextMenu = SilverlightBI.Library.ContextMenu;
using SilverlightBI.Controls;

namespace SilverlightBI
{
    public partial class Dashboards : UserControl, IOpenSave
    {
        #region Declarations

        long LastTicks = 0;

        /// <summary>
        /// Width of the tree column just before the splitter double-click collapsed it; 0 means no
        /// width has been recorded yet, so expanding falls back to Auto.
        /// </summary>
        double TreeLastWidth = 0;
        /// <summary>
        /// Set by the Loaded event; the LayoutUpdated handler waits for this flag so reports are
        /// not requested before the control is in the visual tree.
        /// </summary>
        bool IsLoaded = false;

        ReportTreeItem lastSelectedTreeItem;
        /// <summary>
        /// Created only in full mode, attached to MainCanvas; in view-only mode it stays null.
        /// </summary>
        ContextMenu contextMenu;

        int typeID = -1;

        #endregion // Declarations

        #region Constructors and Init

        /// <summary>
        /// viewItemOnly selects the mode: false wires the splitter, load and layout events for the
        /// full explorer UI, true skips all of that and shows a single dashboard named in the
        /// page's query string.
        /// </summary>
        public Dashboards(bool viewItemOnly)
        {
            InitializeComponent();
            ctrlReportsExplorer.MainPage = this;

            if (!viewItemOnly)
            {
                grdVSplitter.DblClickEvent += grdVSplitter_DblClickEvent;
                this.Loaded += new RoutedEventHandler(Dashboards_Loaded);
                this.LayoutUpdated += new EventHandler(Dashboards_LayoutUpdated);
                this.contextMenu = new ContextMenu(this.MainCanvas);
            }
            else // ViewItemOnly
            {
                // The normal layout stays hidden until LoadDashboard has replaced its contents, so
                // the explorer UI never flashes in view-only mode; with no DashboardID value it
                // simply stays hidden.
                this.LayoutRoot.Visibility = System.Windows.Visibility.Collapsed;
                string dashboardPath = App.GetQueryStringValue("DashboardID", String.Empty);
                if (!String.IsNullOrWhiteSpace(dashboardPath))
                {
                    IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                    if (reportsHelper.ReportsStorageType == App.ReportsStorageEnum.ReportServer)
                    {
                        String extension = string.Empty;
                        // The extension is the text after the last dot, taken only when the dot is
                        // neither the first nor the last character: "Sales/Q1.dbr" gives "dbr",
                        // while ".dbr" (dot at index 0) and "Q1." (dot at the end) both leave it
                        // empty.
                        int lastDotIndex = dashboardPath.LastIndexOf('.');
                        if (lastDotIndex > 0 && lastDotIndex < dashboardPath.Length - 1)
                        {
                            extension = dashboardPath.Substring(lastDotIndex + 1); 
                        }
                        // With the report server the path and extension are enough to build the
                        // tree item directly, with no round trip for attributes.
                        ReportTreeItem treeItem = new ReportTreeItem{Path = dashboardPath, Extension = extension };
                        if (treeItem != null)
                        {
                            LoadDashboard(treeItem);
                            return;
                        }
                    }
                    else if (reportsHelper.ReportsStorageType == App.ReportsStorageEnum.SQLServer)
                    {
                        // With SQL Server storage the item's attributes must be fetched first; the
                        // dashboard is loaded only when the call returns a non-null item, and an
                        // error stops at the message window.
                        reportsHelper.GetItemAttributesCompleted += (s1, e1) =>
                        {
                            if (e1.Error != null)
                            {
                                MessageWindow.ShowError(e1.Error, "Get Attributes");
                                return;
                            }
                            ReportTreeItem reportItem = e1.Result;
                            if (reportItem != null)
                            {
                                LoadDashboard(reportItem);
                            }
                        };
                        reportsHelper.GetItemAttributes(dashboardPath);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the report definition asynchronously and, on success, makes the built dashboard
        /// the only content of LayoutRoot; the progress indicator is switched on here and off again
        /// when the completion handler runs.
        /// </summary>
        void LoadDashboard(ReportTreeItem reportItem)
        {
            SetProgress(true);
            IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
            reportsHelper.GetReportDefinitionCompleted += (s1, e1) =>
            {
                SetProgress(false);
                // A null result means there is nothing to show, so an information dialog with only
                // an OK button is shown and the current layout is left as it is.
                if (e1.Result == null)
                {
                    DialogWindow window = new DialogWindow();
                    window.btCancel.Visibility = System.Windows.Visibility.Collapsed;
                    window.Show(TalteVo.Translate("rsInformation", "Information"), new TextBlock {Text = TalteVo.Translate("rsReportIsEmpty", "The Report is empty")});
                    return;
                }
                try
                {
                    FrameworkElement dashboard = Utils.Dashboard.LoadDashboardFromBytes(null, reportItem, (byte[])e1.Result, reportItem.IsCompressed, true);
                    // Column definitions are cleared along with the children so the single
                    // dashboard element is not held in one column of the old split layout.
                    this.LayoutRoot.ColumnDefinitions.Clear();
                    this.LayoutRoot.Children.Clear();
                    this.LayoutRoot.Children.Add(dashboard);
                    this.LayoutRoot.Visibility = System.Windows.Visibility.Visible;
                }
                catch (Exception ex)
                {
                    // Errors while building the dashboard from the bytes are reported, and
                    // LayoutRoot stays as it was, hidden in view-only mode.
                    MessageWindow.ShowError(ex, "Load Dashboard");
                }
            };
            reportsHelper.GetReportDefinition(reportItem);
        }

        void Dashboards_Loaded(object sender, RoutedEventArgs e)
        {
            IsLoaded = true;
        }

        /// <summary>
        /// Runs on every layout pass until the control is loaded and has a non-zero size; it then
        /// unsubscribes itself so LoadReports runs only once.
        /// </summary>
        void Dashboards_LayoutUpdated(object sender, EventArgs e)
        {
            if (IsLoaded && this.ActualHeight > 0 && this.ActualWidth > 0)
            {
                // Reset the Event
                this.LayoutUpdated -= Dashboards_LayoutUpdated;
                this.LoadReports();
            }
        }

        #endregion // Constructors and Init

        #region Form Events

        /// <summary>
        /// Toggles the tree column. When collapsed it goes back to the recorded width, or Auto if
        /// none was recorded. When expanded it records the current width, truncated to a whole
        /// number (250.7 becomes 250), and collapses to 0. A call whose sender is this control can
        /// only expand, never collapse.
        /// </summary>
        private void grdVSplitter_DblClickEvent(object sender)
        {
            if (LeftColumn.Width.Value == 0)
            {
                LeftColumn.Width = TreeLastWidth == 0 ? new GridLength(1, GridUnitType.Auto) : new GridLength(TreeLastWidth);
            }
            else
            {
                if (sender != this)
                {
                    TreeLastWidth = (int)LeftColumn.ActualWidth;
                    LeftColumn.Width = new GridLength(0);
                }
            }
        }

        /// <summary>
        /// Binds the explorer to the shared report tree. If the root item does not exist yet, it
        /// asks for the top-level children and, when that listing completes with the root now set,
        /// calls itself again to take the binding branch.
        /// </summary>
        private void LoadReports()
        {
            if (App.TheApp.ReportTreeRootItem == null)
            {
                IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                reportsHelper.ListChildrenCompleted += (s, e) =>
                {
                    try
                    {
                        if (e.Error != null)
                        {
                            MessageWindow.ShowError(e.Error, "Load Reports");
                            return;
                        }
                        if (App.TheApp.ReportTreeRootItem != null)
                        {
                            LoadReports();
                            return;
                        }
                    }
                    finally
                    {
                        // The progress indicator is cleared on every outcome, including an error
                        // or a root that is still missing.
                        SetProgress(false);
                    }
                };
                reportsHelper.ListChildren(null);
            }
            else
            {
                ctrlReportsExplorer.ItemsSource = App.TheApp.ReportTreeItemsSource;
                // Removing before adding keeps a single subscription to the static event, however
                // many times this branch runs.
                ReportTreeItem.CollectionChanged -= ReportTreeItem_CollectionChanged;
                ReportTreeItem.CollectionChanged += ReportTreeItem_CollectionChanged;
            }
        }

        /// <summary>
        /// Reacts only to removals from the report tree: any open tab whose Tag is one of the
        /// removed items is closed, so no tab stays bound to a deleted report.
        /// </summary>
        private void ReportTreeItem_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var newItems = e.OldItems.Cast<ReportTreeItem>();
                // The matching tabs are collected into a list first and removed afterwards, so the
                // tab collection is not changed while it is being enumerated.
                List<TabItem> deletedTabs = tabReports.Items.Select(t => new { item = t, tab = t as TabItem })
                    .Where(a => a.tab.Tag != null && ((App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer && newItems.Contains((ReportTreeItem)a.tab.Tag)) || (App.TheApp.ReportsStorage == App.ReportsStorageEnum.SQLServer && newItems.Contains((ReportTreeItem)a.tab.Tag)))
                        )
                    .Select(a => a.tab)
                    .ToList();

                foreach (TabItem deletedTab in deletedTabs)
                {
                    tabReports.Items.Remove(deletedTab);
                }
            }
        }

        /// <summary>
        /// Save-as for the selected tab. It refuses to save an empty designer: a canvas designer
        /// with no children, or a grid designer in which no GridItem holds anything but the
        /// placeholder TextBlock. Otherwise it opens the explorer's save dialog for a dashboard
        /// with the "dbr" extension.
        /// </summary>
        private void DashboardSave_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (tabReports.SelectedContent is IOpenSave)
            {
                if (tabReports.SelectedContent is DashboardCanvasDesigner || tabReports.SelectedContent is DashboardGridDesigner)
                {
                    if (tabReports.SelectedContent is DashboardCanvasDesigner && ((DashboardCanvasDesigner)tabReports.SelectedContent).DashboardCanvas.Children.Count == 0)
                    {
                        MessageWindow.ShowWarning(TalteVo.Translate("rsAddItemsFirst", "Please, add some items first."), null);
                        return;
                    }
                    if (tabReports.SelectedContent is DashboardGridDesigner)
                    {
                        bool isEmpty = true;
                        foreach (UIElement item in ((DashboardGridDesigner)tabReports.SelectedContent).Children)
                        {
                            // A GridItem counts as filled only if its first child is something
                            // other than a TextBlock; the clear handler puts a TextBlock
                            // placeholder into every cell, so a cleared grid counts as empty.
                            if (item is GridItem && ((GridItem)item).Children.Count > 0 && !(((GridItem)item).Children[0] is TextBlock))
                            {
                                isEmpty = false;
                                break;
                            }
                        }
                        if (isEmpty)
                        {
                            MessageWindow.ShowWarning(TalteVo.Translate("rsAddItemsFirst", "Please, add some items first."), null);
                            return;
                        }
                    }
                    ReportsExplorer dialog = new ReportsExplorer((IOpenSave)tabReports.SelectedContent);
                    dialog.ShowSaveDialog(ReportTreeItemType.Dashboard, "dbr", null);
                }
            }
        }

        /// <summary>
        /// Empties the selected designer. A canvas loses all its children. Each grid cell instead
        /// gets the drag-and-drop hint TextBlock and an empty Tag, which is the state the save
        /// handler treats as empty.
        /// </summary>
        private void DashboardClear_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (tabReports.SelectedContent is IOpenSave)
            {
                if (tabReports.SelectedContent is DashboardCanvasDesigner || tabReports.SelectedContent is DashboardGridDesigner)
                {
                    if (tabReports.SelectedContent is DashboardCanvasDesigner)
                    {
                        ((DashboardCanvasDesigner)tabReports.SelectedContent).DashboardCanvas.Children.Clear();
                        return;
                    }
                    if (tabReports.SelectedContent is DashboardGridDesigner)
                    {
                        foreach (UIElement item in ((DashboardGridDesigner)tabReports.SelectedContent).Children)
                        {
                            if (item is GridItem)
                            {
                                ((GridItem)item).Children.Clear();
                                TextBlock text = new TextBlock { Text = "Drag and Drop an Item into this box. \nLocal disk file types: Audio(mp3,wma), Video(wmv), \nImages (jpg,jpeg,bmp,png) and XAML are also supported.", VerticalAlignment = System.Windows.VerticalAlignment.Stretch, HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch };
                                ((GridItem)item).Children.Add(text);
                                ((GridItem)item).Tag = "";
                            }
                        }
                    }
                }
            }
        }

        #endregion // Form Events

        #region IOpenSave Implementation

        /// <summary>
        /// Shared progress indicator; when the application has no progress control this does
        /// nothing.
        /// </summary>
        public void SetProgress(bool bShow)
        {
            if (App.TheApp.ProgressBarControl != null)
            {
                App.TheApp.ProgressBarControl.IsActive = bShow;
            }
        }

        /// <summary>
        /// Errors and plain messages both end up in the same notification box.
        /// </summary>
        public void RaiseErrorEvent(String message)
        {
            TalteVo.NotifyBox(message);
        }

        public void RaiseMessageEvent(String message)
        {
            TalteVo.NotifyBox(message);
        }

        /// <summary>
        /// This control does not load report bytes itself; it only hides the progress indicator.
        /// </summary>
        public void LoadReportFromBytes(byte[] bytes, bool isCompressed, string reportName, string reportDescription, object state)
        {
            this.SetProgress(false);
        }

        public byte[] SaveReportToBytes(bool isCompressed, object state = null)
        {
            byte[] bytes = null;
            return bytes;
        }

        bool _CompressReportBeforeSaving = true;
        /// <summary>
        /// Reads always return the application-wide setting.
        /// </summary>
        public bool CompressReportBeforeSaving
        {
            get { return App.TheApp.CompressReportBeforeSaving; }
            set { _CompressReportBeforeSaving = value; }
        }

        #endregion // IOpenSave Implementation

        #region Dashboard Events

        string ReportID = "";
        /// <summary>
        /// Opens a dashboard item in a tab. Nulls, folders and items that are neither of dashboard
        /// type nor "dbr" are ignored. If a tab for the same item ID is already open, that tab is
        /// selected instead of opening a second copy.
        /// </summary>
        private void ctrlReportsExplorer_ItemDoubleClicked(object sender, TeltaTia.GenericEventArgs<ReportTreeItem> e)
        {
            ReportTreeItem reportItem = e.Result;
            if (reportItem == null || reportItem.IsFolder) return;
            if (!(reportItem.Type == ReportTreeItemType.Dashboard || reportItem.Extension == "dbr")) return;
            ReportID = reportItem.ID.ToString();

            foreach (TabItem item in tabReports.Items)
            {
                if (item.Tag != null && reportItem.ID == ((ReportTreeItem)item.Tag).ID)
                {
                    tabReports.SelectedItem = item;
                    return;
                }
            }
            IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
            TabItem newTab = new TabItem();
            newTab.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
            newTab.VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch;
            if (!string.IsNullOrEmpty(reportItem.Description))
            {
                // The description becomes the tab's tooltip, wrapped to at most 300 pixels wide;
                // items without one get no tooltip.
                var textBlock = new TextBlock() { Text = reportItem.Description, MaxWidth = 300, TextWrapping = TextWrapping.Wrap };
                ToolTipService.SetToolTip(newTab, textBlock);
            }
            newTab.Tag = reportItem; //save the tree item the report is for
            { //Set the header template
                // The header is a horizontal panel whose first child is the title TextBlock,
                // followed by the save, save-as and close icons; the tab management dialog reads
                // the title from Children[0], so that order has to stay.
                StackPanel titlePanel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
                {
                    TextBlock title = new TextBlock { Text = reportItem.DisplayName };
                    title.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    titlePanel.Children.Add(title);
                    {
                        Image img = new Image
                        {
                            Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/SilverlightBI;component/Images/save.png", UriKind.Relative)),
                            Margin = new Thickness(5, 0, 0, 0),
                            VerticalAlignment = System.Windows.VerticalAlignment.Center
                        };
                        // Saves the tab back over its own item, in the folder found by searching
                        // the whole tree from the root for the item's ParentID. If that folder is
                        // not found, nothing is saved and no message is shown.
                        img.MouseLeftButtonDown += delegate(object s, MouseButtonEventArgs e2)
                        {
                            IReportsHelper helper = ReportsHelper.CreateInstance();
                            helper.SaveReportCompleted += (s1, e1) =>
                            {
                                SetProgress(false);
                                if (e1.Error != null)
                                {
                                    MessageWindow.ShowError(e1.Error, "Save Report");
                                    return;
                                }
                                // The completion message closes on its own after 1500
                                // milliseconds.
                                MessageWindow.ShowCompletion(TalteVo.Translate("rsReportSaved", "The Report has been saved."), null, 1500);

                            };
                            ReportTreeItem folder = App.TheApp.ReportTreeRootItem.Find(x => x.ID == reportItem.ParentID, true);
                            if (folder != null)
                            {
                                SetProgress(true);
                                // The bytes come from the content of the tab that owns the
                                // clicked icon.
                                helper.SaveReport(reportItem, folder, reportItem.ConfigurationID, reportItem.DisplayName, reportItem.Description, ((IOpenSave)newTab.Content).SaveReportToBytes(App.TheApp.CompressReportBeforeSaving), reportItem.Type, reportItem.IsHidden, reportItem.IsDefault, reportItem.IsCompressed, reportItem.Extension);
                            }
                        };

                        titlePanel.Children.Add(img);
                        img = new Image
                        {
                            Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/SilverlightBI;component/Images/saveasreport.png", UriKind.Relative)),
                            Margin = new Thickness(5, 0, 0, 0),
                            VerticalAlignment = System.Windows.VerticalAlignment.Center
                        };
                        // Selects this tab first because the save-as handler works on the selected
                        // content; the null sender and event arguments are not used by that
                        // handler.
                        img.MouseLeftButtonDown += (s, e2) => { tabReports.SelectedItem = newTab; DashboardSave_MouseLeftButtonDown(null, null); };

                        titlePanel.Children.Add(img);
                        img = new Image
                        {
                            Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/SilverlightBI;component/Images/close.png", UriKind.Relative)),
                            Margin = new Thickness(5, 0, 0, 0),
                            VerticalAlignment = System.Windows.VerticalAlignment.Center
                        };
                        // Closing only removes the tab from the tab control; nothing is saved.
                        img.MouseLeftButtonDown += (s, e2) => { tabReports.Items.Remove(newTab); };
                        titlePanel.Children.Add(img);
                        newTab.Header = titlePanel;
                        tabReports.Items.Add(newTab);
                        tabReports.SelectedItem = newTab;
                        // The tab is added and selected before its content arrives, so the user
                        // sees the tab with its header while the definition loads.
                        SetProgress(true);
                        reportsHelper.GetReportDefinitionCompleted += (s1, e1) =>
                        {
                            SetProgress(false);
                            // An empty definition leaves the tab open with no content and shows an
                            // information dialog.
                            if (e1.Result == null)
                            {
                                DialogWindow window = new DialogWindow();
                                window.btCancel.Visibility = System.Windows.Visibility.Collapsed;
                                window.Show(TalteVo.Translate("rsInformation", "Information"), new TextBlock {Text = TalteVo.Translate("rsReportIsEmpty", "The Report is empty")});
                                return;
                            }
                            try
                            {
                                // The final argument is false here and true in LoadDashboard, the
                                // only difference between loading into a tab and loading as the
                                // single view-only dashboard.
                                newTab.Content = Utils.Dashboard.LoadDashboardFromBytes(null, reportItem, (byte[])e1.Result, reportItem.IsCompressed, false);
                            }
                            catch (Exception ex)
                            {
                                MessageWindow.ShowError(ex, "Load Dashboard");
                            }
                        };
                        reportsHelper.GetReportDefinition(reportItem);
                    }
                }
            }
        }

        /// <summary>
        /// Marks the click handled, then opens the explorer for the tree item bound to the clicked
        /// element; a click whose source is not a FrameworkElement does nothing.
        /// </summary>
        private void menuManageReports_Click(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            var fwe = e.OriginalSource as FrameworkElement;
            if (fwe == null) return;
            ReportTreeItem reportItem = fwe.DataContext as ReportTreeItem;
            manageReport(reportItem);
        }

        /// <summary>
        /// Opens the explorer's open dialog for configuration items, filtered by the source item's
        /// extension, or with an empty extension when there is no source item.
        /// </summary>
        private void manageReport(ReportTreeItem source)
        {
            ReportsExplorer dialog = new ReportsExplorer(this);
            dialog.ShowOpenDialog(ReportTreeItemType.Configuration, source != null ? source.Extension : string.Empty);
        }

        /// <summary>
        /// Builds the visual that follows the pointer while a tree item is dragged: a bordered,
        /// shadowed card with the item's icon and display name, bound to the drag source's data
        /// context. It is placed on the application's root panel so it can move over the whole
        /// page.
        /// </summary>
        private void DragSource_DragStarting(object sender, DragStartingEventArgs args)
        {
            string xaml = @"
				<Border xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
						xmlns:helpers=""clr-namespace:SilverlightBI;assembly=SilverlightBI""
						BorderBrush=""Gray"" BorderThickness=""1"" CornerRadius=""3"" Background=""White"" Padding=""3 0 3 1"">
					<Border.Resources>
						<helpers:ReportTreeItemImageConverter x:Key=""ReportTreeItemImageConverter"" />
					</Border.Resources>
					<Border.Effect>
						<DropShadowEffect BlurRadius=""5"" Color=""Gray"" Direction=""-45"" Opacity=""0.7"" ShadowDepth=""10"" />
					</Border.Effect>
					<StackPanel Orientation=""Horizontal"" >
						<Image Stretch=""None"" Width=""16"" Height=""16"" VerticalAlignment=""Center"" Margin=""0 0 5 0""
							   Source=""{Binding Converter={StaticResource ReportTreeItemImageConverter}}"" ></Image>
						<TextBlock Text=""{Binding DisplayName, Mode=OneWay}"" TextWrapping=""NoWrap"" />
					</StackPanel>
				</Border>";
            DragSource itemSource = sender as DragSource;
            var widget = System.Windows.Markup.XamlReader.Load(xaml) as Border;
            widget.DataContext = itemSource.DataContext;
            args.ContainingLayoutPanel = App.TheApp.RootVisual as System.Windows.Controls.Panel;
            args.DraggingContentControl = widget;

            // What is carried is the tree's current selection, not the drag source's own data
            // context; when the source is not inside a TreeView, DraggingItems is left unset.
            TreeView tree = itemSource.GetAncestorOfType<TreeView>() as TreeView;
            if (tree != null)
            {
                itemSource.DraggingItems = new List<object>(new object[] { tree.SelectedItem });
            }
        }

        /// <summary>
        /// Shows a dialog for acting on open tabs in bulk, as long as more than one tab is open.
        /// The first tab is never listed: with four tabs, three rows are shown. Each row's Tag
        /// holds its TabItem, and the title comes from the header built in the double-click
        /// handler. Any exception, such as a tab whose header has a different shape, ends in an
        /// error window.
        /// </summary>
        private void menuManageTabs(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (tabReports.Items.Count > 1)
                {
                    DialogWindow window = new DialogWindow();

                    Grid grid = new Grid();
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                    ListBox cb = new ListBox();
                    cb.MaxHeight = 480;
                    cb.Width = 320;
                    cb.VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch;
                    cb.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
                    cb.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                    grid.Children.Add(cb);
                    Grid.SetRow(cb, 0);
                    ScrollViewer.SetVerticalScrollBarVisibility(cb, ScrollBarVisibility.Auto);
                    ScrollViewer.SetHorizontalScrollBarVisibility(cb, ScrollBarVisibility.Hidden);
                    for (var i = 1; i < tabReports.Items.Count; i++)
                    {
                        StackPanel item = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
                        cb.Items.Add(item);
                        item.Tag = this.Tag = tabReports.Items[i];
                        item.Children.Add(new CheckBox() { IsChecked = false, Margin = new Thickness(3) });
                        item.Children.Add(new TextBlock() { Text = ((TextBlock)((StackPanel)((TabItem)tabReports.Items[i]).Header).Children[0]).Text, Margin = new Thickness(3) });
                    }

                    CheckBox chk = new CheckBox() { IsChecked = false, Content = TalteVo.Translate("rsUncheckAll", "Un/check All"), Margin = new Thickness(3), HorizontalAlignment = System.Windows.HorizontalAlignment.Right };
                    Grid.SetRow(chk, 1);
                    grid.Children.Add(chk);
                    // The check-all box sets every row's checkbox to its own state, treating an
                    // indeterminate state as unchecked.
                    chk.Click += (s2, e2) =>
                    {
                        bool isChecked = chk.IsChecked ?? false;
                        foreach (StackPanel item in cb.Items)
                        {
                            if (item.Tag != null && item.Children.Count > 1 && item.Children[0] is CheckBox)
                            {
                                ((CheckBox)item.Children[0]).IsChecked = isChecked;
                            }
                        }
                    };

                    if (tabReports.Items.Count < 2)
                    {
                        window.btOk.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        window.btOption1.Visibility = System.Windows.Visibility.Visible;
                        window.btOption1.Content = TalteVo.Translate("rsActivateTab", "Activate Tab");
                        // Activate Tab selects the tab of the highlighted row; with no highlighted
                        // row nothing happens.
                        window.btOption1.Click += (s3, e3) =>
                        {
                            if (cb.SelectedItem != null && cb.SelectedItem is StackPanel && ((StackPanel)cb.SelectedItem).Tag != null && ((StackPanel)cb.SelectedItem).Tag is TabItem)
                            {
                                ((TabItem)((StackPanel)cb.SelectedItem).Tag).IsSelected = true;
                            }
                        };
                        window.btOk.Content = TalteVo.Translate("rsCloseSelectedTabs", "Close Selected Tabs");
                        // OK closes every tab whose row checkbox is checked; unchecked rows and
                        // the first tab are left open.
                        window.OkClick += (s2, e2) =>
                        {
                            foreach (StackPanel item in cb.Items)
                            {
                                if (item.Tag != null && item.Tag is TabItem)
                                {
                                    if (((CheckBox)item.Children[0]).IsChecked ?? false)
                                    {
                                        tabReports.Items.Remove((TabItem)item.Tag);
                                    }
                                }
                            }
                        };

                        // The most recently opened listed tab is highlighted, so Activate Tab
                        // works straight away.
                        cb.SelectedIndex = cb.Items.Count - 1;  // select the last one by default
                    }
                    window.Show(TalteVo.Translate("rsManageTabs", "Manage Tabs"), (FrameworkElement)grid);
                }
                else
                {
                    MessageWindow.ShowInformation(TalteVo.Translate("rsNoOpenedTabs", "There are no opened tabs to manage."));
                }
            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex);
            }
        }

        #endregion // Dashboard Events
    }
}
