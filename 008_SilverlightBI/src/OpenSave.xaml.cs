/*
 * Provides a dialog body for browsing a server-side tree of report folders and items, used to open
 * a report, save the current report, or manage folders and items. Show places the control in a
 * DialogWindow, sets it up for open or save mode, and binds the tree to
 * App.TheApp.ReportTreeRootItem, loading it first when it is still null. Tree selection and clicks
 * fill the name fields, swap folder icons, toggle expansion and build a context menu. The menu,
 * the toolbar buttons and the Enter key all lead to private helpers that validate a name and
 * target folder, show the progress overlay, and start an asynchronous ReportsHelper call. Each
 * call's completion handler reports errors and always clears the overlay in a finally block.
 */
namespace SilverlightBI
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.Windows.Resources;
    using System.Windows.Shapes;
    using System.Xml.Linq;
    using TeltaTia;
    using SilverlightBI.Helpers;
    using SilverlightBI.Library;
    using SilverlightBI.Library.GZip;
    using SilverlightBI.Utils;
    using ContextMenu = SilverlightBI.Library.ContextMenu;
    using MenuItem = SilverlightBI.Library.MenuItem;

    #endregion

    public partial class OpenSave : UserControl
    {
        /// <summary>
        /// Raises DoubleClick for the report tree; the handler opens the item or offers to
        /// overwrite it, depending on the mode.
        /// </summary>
        private MouseClickManager _mouseClickManager;
        /// <summary>
        /// Preset content to store, set only by the four-argument constructor; whenever it is
        /// non-null, it is sent in place of mainPage.SaveReportToBytes output.
        /// </summary>
        private byte[] bytes;
        /// <summary>
        /// Created on the first Show call, which places this control inside it; later calls reuse
        /// it. Setting its DialogResult to true is how completed open and save operations finish.
        /// </summary>
        private DialogWindow d;
        /// <summary>
        /// Page that serializes the current report, loads an opened one and owns the report tabs
        /// that deleteReport may close.
        /// </summary>
        private IOpenSave mainPage;
        /// <summary>
        /// Rebuilt on every right-click over a tree item, drawn on ContextMenuCanvas.
        /// </summary>
        private ContextMenu contextMenu = null;
        /// <summary>
        /// Lower-case extension without the dot of the last file imported to the report server,
        /// written by importItem.
        /// </summary>
        private string lastDroppedItemExt;
        /// <summary>
        /// File name of the last report-server import, rebuilt from its base name plus the
        /// lower-cased extension.
        /// </summary>
        private string lastDroppedItemName;

        /// <summary>
        /// Shared by all instances; the expand and collapse handlers switch a folder's
        /// tvReportsItemImage between this image and the opened one.
        /// </summary>
        private static BitmapImage _imgFolderClosed = new BitmapImage(new Uri(@"/SilverlightBI;component/Images/folderclosed.png", UriKind.Relative));
        private static BitmapImage _imgFolderOpened = new BitmapImage(new Uri(@"/SilverlightBI;component/Images/folderopened.png", UriKind.Relative));

        /// <summary>
        /// Markup for the small name/description editor: two label and text-box rows plus Cancel
        /// and OK. showEditTemplateWindow finds the parts by their x:Name values, so renaming any
        /// of them breaks that lookup. It also hides GridRow2 by setting its height to zero.
        /// </summary>
        private static string editXamlTemplate = @"<Grid xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
					  x:Name=""LayoutRoot"">
					<Grid.RowDefinitions>
						<RowDefinition x:Name=""GridRow1"" Height=""Auto"" />
						<RowDefinition x:Name=""GridRow2"" Height=""Auto"" />
						<RowDefinition x:Name=""GridRow3"" Height=""Auto"" />
					</Grid.RowDefinitions>
					<Grid.ColumnDefinitions>
						<ColumnDefinition Width=""Auto""/>
						<ColumnDefinition Width=""300""/>
					</Grid.ColumnDefinitions>
					<!-- 1st row -->
					<TextBlock x:Name=""txtLabel1"" Grid.Row=""0"" Grid.Column=""0"" HorizontalAlignment=""Right"" VerticalAlignment=""Center""></TextBlock>
					<TextBox x:Name=""txtValue1"" Grid.Row=""0"" Grid.Column=""1"" Margin=""5 0 0 0""></TextBox>
					<!-- 2nd row -->
					<TextBlock x:Name=""txtLabel2"" Grid.Row=""1"" Grid.Column=""0"" HorizontalAlignment=""Right"" VerticalAlignment=""Center""></TextBlock>
					<TextBox x:Name=""txtValue2"" Grid.Row=""1"" Grid.Column=""1"" Margin=""5 5 0 0""></TextBox>
					<!-- Buttons -->
					<StackPanel Grid.Row=""2"" Grid.ColumnSpan=""2"" Orientation=""Horizontal"" HorizontalAlignment=""Right"" Margin=""0 5 0 0"">
						<Button x:Name=""btnCancel"" Content=""Cancel"" Width=""80""></Button>
						<Button x:Name=""btnOK"" Content=""OK"" Width=""80"" Margin=""10 0 0 0""></Button>
					</StackPanel>
				</Grid>";

        #region Properties

        /// <summary>
        /// Chooses which action Enter runs and which buttons Show reveals; completed saves close
        /// the host dialog only when this is false.
        /// </summary>
        public bool IsOpenDialog { get; set; }
        /// <summary>
        /// Full path of the folder selected once the first layout pass is done; Show fills it with
        /// the "My Reports" path when the caller passes nothing.
        /// </summary>
        public string InitialFolder { get; set; }

        #endregion

        /// <summary>
        /// Variant for storing ready-made content such as a file payload: the chained constructor
        /// does all setup, and only then is the byte array kept for later saves.
        /// </summary>
        public OpenSave(IOpenSave mainPage, ReportTreeItemType typeID, string extension, byte[] bytes)
            : this(mainPage, typeID, extension)
        {
            this.bytes = bytes;
        }

        /// <summary>
        /// Rejects names containing any of the listed separator and reserved characters; for
        /// example "Q1/Q2" or "a*b" fail the check in validatePathName.
        /// </summary>
        private Regex filenameRegex = new Regex(@"[;?:@&=+$,\\*<>|""/,]");
        /// <summary>
        /// Matches any character outside code points 0x20 to 0xFF, so tabs, line breaks and
        /// characters above that range all make a name invalid.
        /// </summary>
        private Regex filenameRegex2 = new Regex(@"[^\x20-\xFF]");
        private string strReportName = "";

        /// <summary>
        /// Sent as the item type when a report is created or saved from this dialog;
        /// ReportExplorerRoot also switches the window title to the management caption.
        /// </summary>
        private ReportTreeItemType TypeID = ReportTreeItemType.ReportsRoot;
        /// <summary>
        /// Extension sent with newly created or saved items; an XML dashboard import replaces it
        /// locally with "dbr".
        /// </summary>
        internal string Extension = "";

        /// <summary>
        /// Stores mode data before InitializeComponent, then translates captions and tooltips. The
        /// LayoutUpdated hook is attached so the initial selection runs only after the tree has
        /// containers to select.
        /// </summary>
        public OpenSave(IOpenSave mainPage, ReportTreeItemType typeID, string extension)
        {
            Extension = extension;
            TypeID = typeID;
            this.mainPage = mainPage;
            InitializeComponent();

            // Each Translate call passes the current or default text as the fallback used for the
            // resource key.
            tbCallbackText.Text = TalteVo.Translate("rsPleaseWait", tbCallbackText.Text);
            btnCancel.Content = TalteVo.Translate("rsCancel", btnCancel.Content.ToString());

            lbReportName.Text = TalteVo.Translate("rsReportName", lbReportName.Text);
            lbReportDescription.Text = TalteVo.Translate("rsDescription", lbReportDescription.Text);

            ToolTipService.SetToolTip(btnRenameItem, TalteVo.Translate("rsRename", "Rename"));
            ToolTipService.SetToolTip(btnNewFolder, TalteVo.Translate("rsNewFolder", "New Folder"));
            ToolTipService.SetToolTip(btnRefreshFolder, TalteVo.Translate("rsRefresh", "Refresh"));
            ToolTipService.SetToolTip(btnImportItem, TalteVo.Translate("rsImportItem", "Import Item"));
            ToolTipService.SetToolTip(btnExportItem, TalteVo.Translate("rsExportItem", "Export Item"));
            ToolTipService.SetToolTip(btnDeleteItem, TalteVo.Translate("rsDelete", "Delete"));

            this.LayoutUpdated += OpenSave_LayoutUpdated;
            this.KeyDown += OpenSave_KeyDown;

            // Double-click detection is wrapped around the tree control, not the tree's own
            // events.
            _mouseClickManager = new MouseClickManager(ctrlReportsTreeView);
            _mouseClickManager.DoubleClick += ctrlReportsTreeView_MouseDoubleClick;

            // Only one menu object exists; the right-button-up handler clears and refills its
            // items each time.
            contextMenu = new ContextMenu(ContextMenuCanvas);

            // Watch for TreeView container events
            ctrlReportsTreeView.ContainerExpanded += ctrlReportsTreeView_ContainerExpanded;
            ctrlReportsTreeView.ContainerCollapsed += ctrlReportsTreeView_ContainerCollapsed;
            ctrlReportsTreeView.ContainerMouseLeftButtonUp += ctrlReportsTreeView_ContainerMouseLeftButtonUp;
            ctrlReportsTreeView.ContainerMouseRightButtonDown += ctrlReportsTreeView_ContainerMouseRightButtonDown;
            ctrlReportsTreeView.ContainerMouseRightButtonUp += ctrlReportsTreeView_ContainerMouseRightButtonUp;
        }
        /// <summary>
        /// Runs once on the first layout pass and then selects a start folder and updates the
        /// toolbar state.
        /// </summary>
        private void OpenSave_LayoutUpdated(object sender, EventArgs e)
        {
            try
            {
                // Detached first, so the handler runs only once even if the rest of the body fails
                // or returns early.
                this.LayoutUpdated -= OpenSave_LayoutUpdated;
                if (ctrlReportsTreeView == null || App.TheApp.ReportTreeItemsSource == null || App.TheApp.ReportTreeItemsSource.Count == 0)
                    return;

                // Search order: "My Reports" when InitialFolder is empty, otherwise the item whose
                // FullPath equals InitialFolder exactly. If either search yields null, the first
                // top-level item is used.
                ReportTreeItem item = App.TheApp.ReportTreeItemsSource[0];
                if (string.IsNullOrEmpty(InitialFolder)) item = ReportsHelper.GetMyReportsItem();
                else item = App.TheApp.ReportTreeRootItem.Find(x => x.FullPath == InitialFolder);
                if (item == null) item = App.TheApp.ReportTreeItemsSource[0];
                // ContainerFromItem returns null for an item that has no generated container yet,
                // such as one under a collapsed parent; then nothing is selected, but the toolbar
                // still reflects the item.
                var tagItem = ctrlReportsTreeView.ContainerFromItem(item);
                if (tagItem != null) tagItem.IsSelected = true;
                checkEnableStatusForAllToolbarButtons(item);
            }
            catch { }
        }
        /// <summary>
        /// Enter runs the mode's primary action only if its button is shown and enabled. A null
        /// event argument is passed, which both click handlers ignore.
        /// </summary>
        private void OpenSave_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Button btn = IsOpenDialog ? btnOpenReport : btnSaveReport;
                RoutedEventHandler handler = IsOpenDialog ? new RoutedEventHandler(btnOpenReport_Click) : new RoutedEventHandler(btnSaveReport_Click);
                if (btn.Visibility == Visibility.Visible && btn.IsEnabled) handler(btn, null);
            }
        }
        /// <summary>
        /// Uses the tree selection; folders and empty selections are ignored.
        /// </summary>
        private void btnOpenReport_Click(object sender, RoutedEventArgs e)
        {
            var item = ctrlReportsTreeView.SelectedItem as ReportTreeItem;
            if (item == null || !item.IsReport) return;
            openReport(item);
        }
        /// <summary>
        /// The target folder is found by a case-insensitive match of the folder path text box
        /// against each item's FolderPath. A null result is rejected later by validateFolderItem
        /// inside createReport.
        /// </summary>
        private void btnSaveReport_Click(object sender, RoutedEventArgs e)
        {
            var reportName = tbReportName.Text.Trim();
            var reportDescription = tbReportDescription.Text.Trim();
            var folderPath = tbFolderPath.Text;
            var parentFolderItem = App.TheApp.ReportTreeRootItem.Find(x => string.Equals(x.FolderPath, folderPath, StringComparison.OrdinalIgnoreCase));
            createReport(parentFolderItem, reportName, reportDescription);
        }

        /// <summary>
        /// Can be called again on the same instance: the window and its button layout are built
        /// only on the first call. Later calls update IsOpenDialog and InitialFolder and reload the
        /// tree.
        /// </summary>
        public void Show(bool isOpenDialog = true, string initialFolder = null)
        {
            IsOpenDialog = isOpenDialog;
            if (string.IsNullOrWhiteSpace(initialFolder)) initialFolder = ReportsHelper.GetMyReportsFolderPath();
            InitialFolder = initialFolder;

            if (d == null)
            {
                d = new DialogWindow();
                // The management title is chosen by TypeID, independent of isOpenDialog, which
                // still picks the Open or Save button.
                if (TypeID == ReportTreeItemType.ReportExplorerRoot) d.ShowAll(TalteVo.Translate("rsManageReportsandFolders", "Manage Reports and Folders"), this);
                else d.ShowAll(TalteVo.Translate(isOpenDialog ? "rsOpenReport" : "rsSaveReport", isOpenDialog ? "Open Report" : "Save Report"), this);

                if (isOpenDialog)
                {
                    // Open mode hides the compression checkbox and the description row, since only
                    // a name is needed to pick a report.
                    chkIsCompressed.Visibility = Visibility.Collapsed;
                    btnOpenReport.Visibility = Visibility.Visible;
                    btnSaveReport.Visibility = Visibility.Collapsed;

                    lbReportDescription.Visibility = Visibility.Collapsed;
                    tbReportDescription.Visibility = Visibility.Collapsed;
                }
                else
                {
                    btnOpenReport.Visibility = Visibility.Collapsed;
                    btnSaveReport.Visibility = Visibility.Visible;
                }
                lbReportName.Text = TalteVo.Translate("rsReportName", "Report Name") + ":";
                lbReportDescription.Text = TalteVo.Translate("rsDescription", "Description") + ":";

                btnOpenReport.Content = TalteVo.Translate("rsOpen", "Open");
                btnSaveReport.Content = TalteVo.Translate("rsSave", "Save");

                // Every stock DialogWindow button except Cancel is hidden; the control's own Open
                // or Save button takes the OK role.
                d.btOption4.Visibility = Visibility.Collapsed;
                d.btOption3.Visibility = Visibility.Collapsed;
                d.btOption2.Visibility = Visibility.Collapsed;
                d.btOption1.Visibility = Visibility.Collapsed;
                d.btOk.Visibility = Visibility.Collapsed;
                d.btCancel.Visibility = Visibility.Visible;
                d.btCancel.Content = isOpenDialog ? TalteVo.Translate("rsClose", "Close") : TalteVo.Translate("rsCancel", "Cancel");
            }

            LoadReports();
        }

        /// <summary>
        /// If the shared tree is not loaded yet, it requests it and returns; the completion handler
        /// calls back in once the root exists, and that second pass binds the tree.
        /// </summary>
        private void LoadReports()
        {
            if (App.TheApp.ReportTreeRootItem == null)
            {
                var serviceHelper = ReportsHelper.CreateInstance();
                // If loading succeeds but the root is still null, nothing is rebound, which stops
                // the method from calling itself repeatedly; the overlay is cleared in either
                // case.
                serviceHelper.LoadReportsCompleted += (s, e) => { try { if (e.Error != null) TalteVo.NotifyBox("Load Reports:\n" + e.Error.ToFormattedString()); else if (App.TheApp.ReportTreeRootItem != null) LoadReports(); } finally { SetProgress(false); } };
                serviceHelper.LoadReports(null);
                return;
            }

            var reportTreeItem = App.TheApp.ReportTreeRootItem;
            if (reportTreeItem != null)
            {
                var item = ReportsHelper.GetMyReportsItem();
                if (item != null) // make "My Reports" expanded for the first time
                {
                    // Expands "My Reports" and then each ancestor, stopping at the first one
                    // already expanded. For Root > Shared > My Reports, all three are expanded on
                    // the first load, and later loads stop at once.
                    for (var pass = item; pass != null && !pass.IsExpanded; pass = pass.Parent) pass.IsExpanded = true;
                }
                // The root item itself is not shown; its children become the top level of the
                // tree.
                this.ctrlReportsTreeView.ItemsSource = reportTreeItem.Children;
            }
            // Called with no argument, so the buttons follow the LayoutRoot data context item, if
            // any.
            checkEnableStatusForAllToolbarButtons();
        }

        // TreeView Container Events ---------------------------------

        void ctrlReportsTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue != null)
            {
                // Selecting a report or image copies its name and description into the edit boxes;
                // selecting a folder keeps whatever name is already typed.
                var treeItem = (ReportTreeItem)e.NewValue;

                txtItemParentID.Text = treeItem.ParentID.ToString();
                if (treeItem.IsReport || treeItem.TypeID == ReportTreeItemType.Image)
                {
                    tbReportName.Text = treeItem.DisplayName;
                    tbReportDescription.Text = treeItem.Description == null ? "" : treeItem.Description;
                }

                checkEnableStatusForAllToolbarButtons(treeItem);
            }
            else
            {
                checkEnableStatusForAllToolbarButtons();
            }
        }
        private void ctrlReportsTreeView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Ignores items that cannot be viewed. In open mode it opens the item; in save mode it
        /// asks before saving the current report over the clicked item.
        /// </summary>
        void ctrlReportsTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var selectedItem = ctrlReportsTreeView.SelectedItem as ReportTreeItem;
            if (selectedItem == null || !selectedItem.CanViewReport) return;

            if (IsOpenDialog) openReport(selectedItem);
            else
            {
                var dialogWindow = new DialogWindow();
                // After confirmation, the current content replaces the clicked item in its parent,
                // keeping that item's name, description and configuration id. The preset byte
                // array is used if one was given, otherwise a fresh serialization.
                dialogWindow.OkClick += (s3, e3) => saveReport(selectedItem, selectedItem.Parent, (int)selectedItem.ConfigurationID, selectedItem.DisplayName, selectedItem.Description, bytes == null ? mainPage.SaveReportToBytes(App.TheApp.CompressReportBeforeSaving) : bytes, (int)TypeID, false, false, chkIsCompressed.IsChecked.Value, Extension);
                TextBlock txt = new TextBlock { Text = TalteVo.Translate("rsConfirmItemReplacement", "An item with the same name already exists.\nDo you want to replace it?") };
                dialogWindow.ShowWarning(txt);
            }
        }
        /// <summary>
        /// Expands the container of the first top-level item, then detaches itself so it runs only
        /// once.
        /// </summary>
        private void ctrlReportsTreeView_LayoutUpdatedOnStartup(object sender, EventArgs e)
        {
            var root = ctrlReportsTreeView.ContainerFromItem(ctrlReportsTreeView.Items[0]);
            if (root != null) root.IsExpanded = true;
            ctrlReportsTreeView.LayoutUpdated -= ctrlReportsTreeView_LayoutUpdatedOnStartup;
        }
        /// <summary>
        /// Works only on folder containers. It finds the item image showing the opened icon,
        /// compared by URI text, and switches it to the closed one.
        /// </summary>
        private void ctrlReportsTreeView_ContainerCollapsed(object sender, RoutedEventArgs e)
        {
            TreeViewItem tvItem = (TreeViewItem)sender;

            // Get the item bound to the tree view container
            ReportTreeItem reportItem = ctrlReportsTreeView.ItemFromContainer(tvItem) as ReportTreeItem;

            if (reportItem == null) return;
            if (reportItem.IsReport) return;

            var children = tvItem.GetChildren<Image>();
            // The match is on both the template element name and the current image source, so an
            // image already showing the closed icon is left alone.
            var tvReportsFolderImage = children.Where((item) => item.Name == "tvReportsItemImage" && ((BitmapImage)item.Source).UriSource.OriginalString == _imgFolderOpened.UriSource.OriginalString);
            if (tvReportsFolderImage.Count() > 0)
            {
                var imgFolder = tvReportsFolderImage.ElementAt<Image>(0);
                imgFolder.Source = _imgFolderClosed;
            }
        }
        /// <summary>
        /// Mirror of the collapse handler: a folder image showing the closed icon is switched to
        /// the opened one.
        /// </summary>
        private void ctrlReportsTreeView_ContainerExpanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem tvItem = (TreeViewItem)sender;

            // Get the item bound to the tree view container
            ReportTreeItem reportItem = ctrlReportsTreeView.ItemFromContainer(tvItem) as ReportTreeItem;

            if (reportItem == null) return;
            if (reportItem.IsReport) return;

            var children = tvItem.GetChildren<Image>();
            var tvReportsFolderImage = children.Where((item) => item.Name == "tvReportsItemImage" && ((BitmapImage)item.Source).UriSource == _imgFolderClosed.UriSource);
            if (tvReportsFolderImage.Count() > 0)
            {
                var imgFolder = tvReportsFolderImage.ElementAt<Image>(0);
                imgFolder.Source = _imgFolderOpened;
            }
        }
        /// <summary>
        /// Marked handled so the click goes no further up the visual tree. A single left click
        /// toggles a folder open or shut, while reports are only selected.
        /// </summary>
        private void ctrlReportsTreeView_ContainerMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            TreeViewItem tvItem = (TreeViewItem)sender;

            // Get the item bound to the tree view container
            ReportTreeItem reportItem = ctrlReportsTreeView.ItemFromContainer(tvItem) as ReportTreeItem;

            if (reportItem == null) return;
            if (reportItem.NodeType == ReportTreeItemType.Folder)
            {
                tvItem.IsExpanded = !tvItem.IsExpanded;
            }
        }
        /// <summary>
        /// Marking the right-button-down as handled lets the matching up event show this control's
        /// menu in place of the plugin's default one.
        /// </summary>
        private void ctrlReportsTreeView_ContainerMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// The target item comes from the DataContext of the element under the pointer, which may
        /// differ from the tree selection. Folders get Rename, New Folder, Import, Delete and
        /// Refresh; other items get Rename, Export and Delete.
        /// </summary>
        private void ctrlReportsTreeView_ContainerMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            var originalSource = e.OriginalSource as FrameworkElement;
            if (originalSource == null) return;

            var sourceReportTreeItem = originalSource.DataContext as ReportTreeItem;
            if (sourceReportTreeItem == null) return;

            contextMenu.Items.Clear();
            if (sourceReportTreeItem.IsFolder)
            {
                var menuItem = new MenuItem(TalteVo.Translate("rsRename", "Rename"), "", ContextMenuCanvas);
                // Each entry's enabled state comes from the item's own permission flag, matching
                // the rules used for the toolbar buttons.
                menuItem.IsEnabled = sourceReportTreeItem.CanModifyFolder;
                menuItem.Click += (s2, e2) =>
                {
                    var title = TalteVo.Translate("rsRenameFolder", "Rename Folder");
                    var label1 = TalteVo.Translate("rsFolderName", "Folder Name");
                    var label2 = TalteVo.Translate("rsDescription", "Description");
                    // The closing callback runs for both OK and Cancel; only DialogResult == true
                    // goes on to save, using the trimmed text of both boxes.
                    this.showEditTemplateWindow(title, label1, sourceReportTreeItem.DisplayName, label2, sourceReportTreeItem.Description, (s3, e3) =>
                    {
                        var wnd = (s3 as ChildWindow);
                        if (wnd != null && wnd.DialogResult.HasValue && wnd.DialogResult.Value == true)
                        {
                            var folderName = ((wnd.Content as Grid).FindName("txtValue1") as TextBox).Text.Trim();
                            var folderDescription = ((wnd.Content as Grid).FindName("txtValue2") as TextBox).Text.Trim();
                            // The folder's current parent is passed, so the name check compares
                            // against its siblings and skips the folder's own name.
                            saveFolder(sourceReportTreeItem, sourceReportTreeItem.Parent, folderName, folderDescription);
                        }
                    });
                };
                contextMenu.Items.Add(menuItem);

                menuItem = new MenuItem(TalteVo.Translate("rsNewFolder", "New Folder"), "/SilverlightBI;component/Images/folder.png", ContextMenuCanvas);
                menuItem.IsEnabled = sourceReportTreeItem.CanCreateFolderSubItem;
                menuItem.Click += (s2, e2) =>
                {
                    var title = TalteVo.Translate("rsNewFolder", "New Folder");
                    var label1 = TalteVo.Translate("rsFolderName", "Folder Name");
                    var label2 = TalteVo.Translate("rsDescription", "Description");
                    this.showEditTemplateWindow(title, label1, "", label2, "", (s3, e3) =>
                    {
                        var wnd = (s3 as ChildWindow);
                        if (wnd != null && wnd.DialogResult.HasValue && wnd.DialogResult.Value == true)
                        {
                            var folderName = ((wnd.Content as Grid).FindName("txtValue1") as TextBox).Text.Trim();
                            var folderDescription = ((wnd.Content as Grid).FindName("txtValue2") as TextBox).Text.Trim();
                            // The new folder goes under the clicked folder and inherits its
                            // CustomerID.
                            createFolder(sourceReportTreeItem, sourceReportTreeItem.CustomerID, folderName, folderDescription);
                        }
                    });
                };
                contextMenu.Items.Add(menuItem);

                menuItem = new MenuItem(TalteVo.Translate("rsImportItem", "Import Item"), "", ContextMenuCanvas);
                menuItem.IsEnabled = sourceReportTreeItem.CanCreateFolderSubItem;
                menuItem.Click += (s2, e2) => importItem(sourceReportTreeItem);
                contextMenu.Items.Add(menuItem);

                menuItem = new MenuItem(TalteVo.Translate("rsDelete", "Delete"), "/SilverlightBI;component/Images/delete.png", ContextMenuCanvas);
                menuItem.IsEnabled = sourceReportTreeItem.CanDeleteFolder;
                menuItem.Click += (s2, e2) => deleteFolder(sourceReportTreeItem);
                contextMenu.Items.Add(menuItem);

                menuItem = new MenuItem(TalteVo.Translate("rsRefresh", "Refresh"), "/SilverlightBI;component/Images/Refresh.png", ContextMenuCanvas);
                menuItem.Click += (s2, e2) => refreshFolder(sourceReportTreeItem);
                contextMenu.Items.Add(menuItem);
            }
            else
            {
                var menuItem = new MenuItem(TalteVo.Translate("rsRename", "Rename"), "", ContextMenuCanvas);
                menuItem.IsEnabled = sourceReportTreeItem.CanModifyReport;
                menuItem.Click += (s2, e2) =>
                {
                    var title = TalteVo.Translate("rsRenameReport", "Rename Report");
                    var label1 = TalteVo.Translate("rsReportName", "Report Name");
                    var label2 = TalteVo.Translate("rsDescription", "Description");
                    this.showEditTemplateWindow(title, label1, sourceReportTreeItem.DisplayName, label2, sourceReportTreeItem.Description, (s3, e3) =>
                    {
                        var wnd = (s3 as ChildWindow);
                        if (wnd != null && wnd.DialogResult.HasValue && wnd.DialogResult.Value == true)
                        {
                            var reportName = ((wnd.Content as Grid).FindName("txtValue1") as TextBox).Text.Trim();
                            var reportDescription = ((wnd.Content as Grid).FindName("txtValue2") as TextBox).Text.Trim();
                            // Uses the short saveReport overload, which sends no definition and
                            // keeps the item's parent, flags and extension.
                            saveReport(sourceReportTreeItem, reportName, reportDescription);
                        }
                    });
                };
                contextMenu.Items.Add(menuItem);

                menuItem = new MenuItem(TalteVo.Translate("rsExportItem", "Export Item"), "", ContextMenuCanvas);
                menuItem.IsEnabled = sourceReportTreeItem.IsReport;
                menuItem.Click += (s2, e2) => exportItem(sourceReportTreeItem);
                contextMenu.Items.Add(menuItem);

                menuItem = new MenuItem(TalteVo.Translate("rsDelete", "Delete"), "/SilverlightBI;component/Images/delete.png", ContextMenuCanvas);
                menuItem.IsEnabled = sourceReportTreeItem.CanDeleteReport;
                menuItem.Click += (s2, e2) => deleteReport(sourceReportTreeItem);
                contextMenu.Items.Add(menuItem);
            }

            if (contextMenu.Items.Count > 0)
            {
                // The menu is shown 2 pixels right of and below the pointer. It is skipped when
                // GetSafePosition returns NaN, which happens when no usable position was obtained.
                var pos = e.GetSafePosition(this);
                if (!double.IsNaN(pos.X))
                {
                    contextMenu.Position = new Point(pos.X + 2, pos.Y + 2);
                    contextMenu.ShowContextMenu();
                }
            }
        }

        //------------------------------------------------------------

        private void showEditTemplateWindow(string title, string label, string value, EventHandler<CancelEventArgs> onClosing)
        {
            // One-row form: passing null for both second label and value makes the full overload
            // collapse the description row.
            this.showEditTemplateWindow(title, label, value, null, null, onClosing);
        }
        /// <summary>
        /// Each call parses the template anew, so every window has its own controls. OK and Cancel
        /// set DialogResult, which closes the ChildWindow, and the caller's onClosing then reads
        /// that result from the window passed as sender.
        /// </summary>
        private void showEditTemplateWindow(string title, string label1, string value1, string label2, string value2, EventHandler<CancelEventArgs> onClosing)
        {
            var wnd = new ChildWindow();
            wnd.Title = title;
            var grid = (XamlReader.Load(editXamlTemplate) as Grid);

            var tb = (grid.FindName("txtLabel1") as TextBlock);
            tb.Text = string.Format("{0}:", label1);

            var txtBox = (grid.FindName("txtValue1") as TextBox);
            // A null value keeps the box empty; SelectAll means that typing replaces the current
            // text at once.
            if (value1 != null) txtBox.Text = value1;
            txtBox.SelectAll();

            var gridRow = (grid.FindName("GridRow2") as RowDefinition);
            // The second row is hidden only when both label2 and value2 are null. A null label
            // alone still shows the row with a bare ":" label.
            if (label2 == null && value2 == null) gridRow.Height = new System.Windows.GridLength(0);
            else
            {
                tb = (grid.FindName("txtLabel2") as TextBlock);
                tb.Text = string.Format("{0}:", label2);

                txtBox = (grid.FindName("txtValue2") as TextBox);
                if (value2 != null) txtBox.Text = value2;
            }

            var btn = (grid.FindName("btnOK") as Button);
            // The handlers capture the window, so the result is kept on the window itself and not
            // on the form.
            btn.Click += (s, e) => wnd.DialogResult = true;

            btn = (grid.FindName("btnCancel") as Button);
            btn.Click += (s, e) => wnd.DialogResult = false;

            if (onClosing != null) wnd.Closing += (s, e) => onClosing(s, e);

            wnd.Content = grid;

            wnd.Show();
        }

        /// <summary>
        /// Validation order matters: the name first, then that the parent is a folder, then that no
        /// sibling already has the name. No replace callback is given, so a duplicate just shows a
        /// notice.
        /// </summary>
        private void createFolder(ReportTreeItem parentItem, int customerID, string folderName, string folderDescription)
        {
            #region Validate names...

            if (!validatePathName(folderName)) return;
            if (!validateFolderItem(parentItem)) return;
            if (!validateNameNonExistence(null, parentItem, folderName, null)) return;

            #endregion

            // The overlay goes up before the request and comes down in the completion handler's
            // finally block; a success shows no message here.
            this.SetProgress(true);
            var serviceHelper = ReportsHelper.CreateInstance();
            serviceHelper.CreateFolderCompleted += (s1, e1) =>
            {
                try
                {
                    if (e1.Error != null)
                    {
                        TalteVo.NotifyBox(e1.Error.ToFormattedString());
                    }
                }
                finally { this.SetProgress(false); }
            };
            serviceHelper.CreateFolder(parentItem, customerID, folderName, folderDescription);
        }
        /// <summary>
        /// Passing folderItem as the item under check lets a folder keep its own name, or change
        /// only letter case, without a duplicate error.
        /// </summary>
        private void saveFolder(ReportTreeItem folderItem, ReportTreeItem parentItem, string folderName, string folderDescription)
        {
            #region Validate names...

            if (!validatePathName(folderName)) return;
            if (!validateFolderItem(parentItem)) return;
            if (!validateNameNonExistence(folderItem, parentItem, folderName, null)) return;

            #endregion

            this.SetProgress(true);
            var serviceHelper = ReportsHelper.CreateInstance();
            serviceHelper.SaveFolderCompleted += (s1, e1) =>
            {
                try
                {
                    if (e1.Error != null)
                    {
                        TalteVo.NotifyBox(e1.Error.ToFormattedString());
                    }
                    else
                    {
                        // A successful save closes the host dialog only in save mode; in open and
                        // manage mode the window stays up.
                        if (!this.IsOpenDialog) this.d.DialogResult = true;
                    }
                }
                finally { this.SetProgress(false); }
            };
            serviceHelper.SaveFolder(folderItem, parentItem, folderItem.CustomerID, folderName, folderDescription);
        }
        /// <summary>
        /// The same name check runs again inside saveFolder; the current description is kept.
        /// </summary>
        private void renameFolder(ReportTreeItem folderItem, ReportTreeItem parentItem, string folderName)
        {
            if (!validateNameNonExistence(folderItem, parentItem, folderName, null)) return;
            saveFolder(folderItem, parentItem, folderName, folderItem.Description);
        }
        /// <summary>
        /// Reloads one folder's subtree through the same LoadReports service call used for the full
        /// tree, passing the folder as the starting point.
        /// </summary>
        private void refreshFolder(ReportTreeItem folderItem)
        {
            if (folderItem == null) return;
            if (!folderItem.IsFolder) return;

            this.SetProgress(true);
            var serviceHelper = ReportsHelper.CreateInstance();
            serviceHelper.LoadReportsCompleted += (s1, e1) => { try { if (e1.Error != null) TalteVo.NotifyBox("Refresh Folder:\n" + e1.Error.ToFormattedString()); } finally { this.SetProgress(false); } };
            serviceHelper.LoadReports(folderItem);
        }
        /// <summary>
        /// Nothing is sent until the user confirms the warning; the request runs inside the OkClick
        /// handler.
        /// </summary>
        private void deleteFolder(ReportTreeItem folderItem)
        {
            if (folderItem == null) return;
            if (!folderItem.IsFolder) return;

            var dialogWindow = new DialogWindow();
            dialogWindow.OkClick += (s3, e3) =>
            {
                this.SetProgress(true);
                var serviceHelper = ReportsHelper.CreateInstance();
                serviceHelper.DeleteFolderCompleted += (s2, e2) => { try { if (e2.Error != null) TalteVo.NotifyBox(e2.Error.ToFormattedString()); } finally { this.SetProgress(false); } };
                serviceHelper.DeleteFolder(folderItem);
            };
            TextBlock txt = new TextBlock { Text = TalteVo.Translate("rsConfimDelete", "Do you want to proceed with deleting the selection?") };
            dialogWindow.ShowWarning(txt);
        }

        /// <summary>
        /// Report-server SSRS reports are handed to the main page without downloading: the bytes
        /// are null and the tree item itself is passed. All other reports are fetched first.
        /// </summary>
        private void openReport(ReportTreeItem reportItem)
        {
            if (reportItem == null) return;
            if (!reportItem.IsReport) return;

            if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer && reportItem.NodeType == ReportTreeItemType.SSRSReport) { mainPage.LoadReportFromBytes(null, reportItem.IsCompressed, reportItem.DisplayName, reportItem.Description, reportItem); this.d.DialogResult = true; return; }

            this.SetProgress(true);
            var serviceHelper = ReportsHelper.CreateInstance();
            serviceHelper.GetReportDefinitionCompleted += (s1, e1) =>
            {
                try
                {
                    // A null result with no error means an empty definition and shows an
                    // information box; the dialog stays open.
                    if (e1.Error != null) TalteVo.NotifyBox("Open Report:\n" + e1.Error.ToFormattedString());
                    else if (e1.Result == null)
                    {
                        var msgBox = new DialogWindow();
                        msgBox.btCancel.Visibility = Visibility.Collapsed;
                        msgBox.Show(TalteVo.Translate("rsInformation", "Information"), new TextBlock { Text = TalteVo.Translate("rsReportIsEmpty", "The Report is empty") });
                    }
                    else
                    {
                        try
                        {
                            // A new ReportTreeItem holding only the listed fields is built, so the
                            // main page gets an object separate from the tree node.
                            var itm = new ReportTreeItem { ID = reportItem.ID, RID = reportItem.RID, Extension = reportItem.Extension, TypeID = reportItem.TypeID, DisplayName = reportItem.DisplayName, Description = reportItem.Description, FullPath = reportItem.FullPath, Path = reportItem.Path, };
                            // The item's IsCompressed flag tells LoadReportFromBytes how to read
                            // the bytes; if loading throws, the error is shown and the dialog
                            // stays open.
                            mainPage.LoadReportFromBytes((byte[])e1.Result, reportItem.IsCompressed, reportItem.DisplayName, reportItem.Description, itm);
                            this.d.DialogResult = true;
                        }
                        catch (Exception e2) { TalteVo.NotifyBox(e2.ToFormattedString()); }
                    }
                }
                finally { this.SetProgress(false); }
            };
            serviceHelper.GetReportDefinition(reportItem);
        }
        /// <summary>
        /// On a name clash the user can confirm replacement. The callback then saves over the
        /// existing sibling through saveReport and the create request below is never sent, because
        /// validation returned false.
        /// </summary>
        private void createReport(ReportTreeItem parentFolderItem, string reportName, string reportDescription)
        {
            #region Validate names...

            if (!validatePathName(reportName)) return;
            if (!validateFolderItem(parentFolderItem)) return;
            if (!validateNameNonExistence(null, parentFolderItem, reportName, (item) => saveReport(item, parentFolderItem, (int)item.ConfigurationID, reportName, reportDescription, bytes == null ? mainPage.SaveReportToBytes(App.TheApp.CompressReportBeforeSaving) : bytes, (int)TypeID, false, false, chkIsCompressed.IsChecked.Value, Extension))) return;

            #endregion

            var serviceHelper = ReportsHelper.CreateInstance();
            // The handler is attached before the request starts. On success the text box takes the
            // name the service returned, and the dialog closes.
            serviceHelper.CreateReportCompleted += (s1, e1) =>
            {
                try
                {
                    if (e1.Error != null)
                    {
                        TalteVo.NotifyBox("Create Report:\n" + e1.Error.ToFormattedString());
                    }
                    else
                    {
                        var newItem = e1.Result;
                        if (newItem != null) tbReportName.Text = newItem.DisplayName;
                        this.d.DialogResult = true;
                    }
                }
                finally { this.SetProgress(false); }
            };
            this.SetProgress(true);
            // Without preset bytes, the checkbox is made to match the app-wide compression setting
            // before its value is sent. With preset bytes, the user's choice is kept.
            if (bytes == null) chkIsCompressed.IsChecked = App.TheApp.CompressReportBeforeSaving;
            serviceHelper.CreateReport(parentFolderItem, 1, reportName, reportDescription, bytes == null ? mainPage.SaveReportToBytes(App.TheApp.CompressReportBeforeSaving) : bytes, (int)TypeID, false, false, chkIsCompressed.IsChecked.Value, Extension);
        }
        /// <summary>
        /// A clash here also offers replacement: the callback renames the existing sibling to the
        /// same name, keeping that sibling's description.
        /// </summary>
        private void renameReport(ReportTreeItem reportItem, string reportName)
        {
            if (reportItem == null) return;

            if (!validateNameNonExistence(reportItem, reportItem.Parent, reportName, (item) => saveReport(item, reportName, item.Description))) return;
            saveReport(reportItem, reportName, reportItem.Description);
        }
        /// <summary>
        /// Rename and edit path: sends null as the definition and takes the parent, configuration
        /// id, type, flags and extension from the item, so only name and description come from the
        /// caller.
        /// </summary>
        private void saveReport(ReportTreeItem reportItem, string reportName, string reportDescription)
        {
            saveReport(reportItem, reportItem.Parent, (int)reportItem.ConfigurationID, reportName, reportDescription, null, (int)reportItem.TypeID, reportItem.IsHidden, reportItem.IsDefault, reportItem.IsCompressed, reportItem.Extension);
        }
        /// <summary>
        /// No duplicate check is done here; callers run validateNameNonExistence first or have
        /// already confirmed a replacement. The name and parent folder are still checked.
        /// </summary>
        private void saveReport(ReportTreeItem reportItem, ReportTreeItem parentFolderItem, int configurationId, string reportName, string reportDescription, byte[] reportDefinition, int typeID, bool isHidden, bool isDefault, bool isCompressed, string extension)
        {
            #region Validate names...

            if (!validatePathName(reportName)) return;
            if (!validateFolderItem(parentFolderItem)) return;

            #endregion

            this.SetProgress(true);
            var serviceHelper = ReportsHelper.CreateInstance();
            serviceHelper.SaveReportCompleted += (s1, e1) =>
            {
                try
                {
                    if (e1.Error != null)
                    {
                        TalteVo.NotifyBox(e1.Error.ToFormattedString());
                    }
                    else
                    {
                        // As with folders, success closes the host dialog only outside open mode.
                        if (!this.IsOpenDialog) this.d.DialogResult = true;
                    }
                }
                finally { this.SetProgress(false); }
            };
            // The tree item's IsCompressed is set from the app setting before the call, separate
            // from the isCompressed argument sent to the service.
            reportItem.IsCompressed = App.TheApp.CompressReportBeforeSaving;
            
            var reportTypeId = reportItem.TypeID;
            // For images, the stored type is worked out from the item's extension, passing Image
            // as the fallback.
            if (reportTypeId == ReportTreeItemType.Image) reportTypeId = ReportTreeItem.GetTypeID(reportItem.Extension, ReportTreeItemType.Image);

            serviceHelper.SaveReport(reportItem, parentFolderItem, configurationId, reportName, reportDescription, reportDefinition, (int)reportTypeId, isHidden, isDefault, isCompressed, extension);
        }
        /// <summary>
        /// Only non-folders are accepted. After confirmation, the first open tab showing the report
        /// is closed before the delete request is sent.
        /// </summary>
        private void deleteReport(ReportTreeItem reportItem)
        {
            if (reportItem == null) return;
            if (reportItem.IsFolder) return;

            var dialogWindow = new DialogWindow();
            dialogWindow.OkClick += (s3, e3) =>
            {
                #region Close any opened tabs
                if (mainPage.TabReports != null)
                {
                    foreach (TabItem item in mainPage.TabReports.Items)
                    {
                        if (item.Tag != null)
                        {
                            // && binds tighter than ||, so this reads as (report server and same
                            // RID) or (SQL Server and same ID); the key compared depends on the
                            // storage mode.
                            if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer && reportItem.RID == ((ReportTreeItem)item.Tag).RID
                                || App.TheApp.ReportsStorage == App.ReportsStorageEnum.SQLServer && reportItem.ID == ((ReportTreeItem)item.Tag).ID)
                            {
                                mainPage.TabReports.Items.Remove(item);
                                // The loop stops right after removing the tab, so the changed
                                // Items collection is not enumerated further.
                                break;
                            }
                        }
                    }
                }
                #endregion

                this.SetProgress(true);
                var serviceHelper = ReportsHelper.CreateInstance();
                serviceHelper.DeleteReportsCompleted += (s2, e2) => { try { if (e2.Error != null) TalteVo.NotifyBox(e2.Error.ToFormattedString()); } finally { this.SetProgress(false); } };
                serviceHelper.DeleteReport(reportItem);
            };
            TextBlock txt = new TextBlock { Text = TalteVo.Translate("rsConfimDelete", "Do you want to proceed with deleting the selection?") };
            dialogWindow.ShowWarning(txt);
        }

        /// <summary>
        /// Returns false after showing a message. Null, blank and "." names get the empty-name
        /// text; names matching either regex get the invalid-character text. For example, "Q1
        /// Sales" passes, while "Q1:Sales" fails.
        /// </summary>
        private bool validatePathName(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName) || fileName == ".")
            {
                TalteVo.NotifyBox(TalteVo.Translate("rsNameCannotBeEmpty", "Name cannot be empty."));
                return false;
            }

            if (string.IsNullOrEmpty(fileName) || fileName == "." || filenameRegex.IsMatch(fileName) || filenameRegex2.IsMatch(fileName))
            {
                TalteVo.NotifyBox(TalteVo.Translate("rsValueReportName", "Please, enter a valid report name. The name cannot contain the following characters: ;?:@&=+$,\\*<>|\"/, and cannot consist exclusively of dots or spaces."));
                return false;
            }
            return true;

        }
        /// <summary>
        /// An item counts as a folder if either IsFolder is true or its TypeID is Folder; null
        /// fails and shows a notice.
        /// </summary>
        private bool validateFolderItem(ReportTreeItem folderItem)
        {
            if (folderItem == null || (!folderItem.IsFolder && folderItem.TypeID != ReportTreeItemType.Folder)) { TalteVo.NotifyBox("Please select a folder."); return false; }
            return true;
        }
        /// <summary>
        /// Returns true when the item keeps its own name (case-insensitive) or no child of
        /// parentItem has the name. On a clash it returns false. With a callback it asks whether to
        /// replace and, on OK, passes the existing child to the callback; without a callback it
        /// only shows a notice.
        /// </summary>
        private bool validateNameNonExistence(ReportTreeItem item, ReportTreeItem parentItem, string itemName, Action<ReportTreeItem> callbackIfReplaceIsConfirmed)
        {
            // This check comes before the parent check, so an item whose name is unchanged passes
            // even if parentItem is null.
            if (item != null && string.Equals(item.DisplayName, itemName, StringComparison.OrdinalIgnoreCase)) return true;
            if (!validateFolderItem(parentItem)) return false;
            var rti = parentItem.FindChild(x => string.Equals(x.DisplayName, itemName, StringComparison.OrdinalIgnoreCase));
            if (rti != null)
            {
                if (callbackIfReplaceIsConfirmed == null) TalteVo.NotifyBox(TalteVo.Translate("rsItemExists", "An item with the same name already exists."));
                else
                {
                    var dialogWindow = new DialogWindow();
                    dialogWindow.OkClick += (s3, e3) => { if (callbackIfReplaceIsConfirmed != null) callbackIfReplaceIsConfirmed(rti); };
                    TextBlock txt = new TextBlock { Text = TalteVo.Translate("rsConfirmItemReplacement", "An item with the same name already exists.\nDo you want to replace it?") };
                    dialogWindow.ShowWarning(txt);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Imports a local file into the selected folder. Report-server storage accepts any file;
        /// SQL Server storage accepts only .xml files whose root is a Report or Dashboard. Any
        /// exception clears the overlay and is shown to the user.
        /// </summary>
        private void importItem(ReportTreeItem selectedItem)
        {
            try
            {
                if (selectedItem == null || !selectedItem.IsFolder) { TalteVo.NotifyBox("Please, select a folder first."); return; }

                // The report-server filter lists "All files" first, so FilterIndex 1 starts with
                // every file visible.
                var openFileDialog = new OpenFileDialog { Filter = App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer ? "All files (*.*)|*.*|RDL files (*.rdl)|*.rdl" : "XML files (*.xml)|*.xml", FilterIndex = 1, Multiselect = false };
                if (openFileDialog.ShowDialog() == true)
                {
                    if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer)
                    {
                        using (Stream fileStream = openFileDialog.File.OpenRead())
                        {
                            // An empty file ends the import silently, before the overlay is shown.
                            if (fileStream.Length == 0) return;

                            this.SetProgress(true);

                            var ext = lastDroppedItemExt = openFileDialog.File.Extension.Replace(".", "").ToLower();
                            // Example: "Sales.Q1.RDL" gives ext "rdl", lastDroppedItemName
                            // "Sales.Q1.rdl" and name "Sales", because the split keeps only the
                            // text before the first dot.
                            lastDroppedItemName = openFileDialog.File.Name.Substring(0, openFileDialog.File.Name.Length - openFileDialog.File.Extension.Length) + "." + ext;
                            var name = lastDroppedItemName.Split('.')[0];
                            byte[] bytes;
                            // Listed image and media extensions are never compressed; other files
                            // are compressed only when the app-wide setting is on.
                            var compress = ext != "png" && ext != "gif" && ext != "bmp" && ext != "jpg" && ext != "jpeg" && ext != "tif" && ext != "tiff" && ext != "mp3" && ext != "wma" && ext != "wmv" && App.TheApp.CompressReportBeforeSaving;
                            if (compress)
                            {
                                using (var ms = new MemoryStream())
                                {
                                    using (var gzipOS = new GZipOutputStream(ms))
                                    {
                                        int bufferSize = 32 * 1024;
                                        int bytesRead = 0;
                                        byte[] inputBuffer = new byte[bufferSize];
                                        while ((bytesRead = fileStream.Read(inputBuffer, 0, inputBuffer.Length)) > 0) gzipOS.Write(inputBuffer, 0, bytesRead);
                                    }
                                    // The array is read only after the gzip stream's using block
                                    // has ended, so all compressed output has been written to the
                                    // memory stream.
                                    bytes = ms.ToArray();
                                }
                            }
                            else
                            {
                                bytes = new byte[fileStream.Length];
                                fileStream.Read(bytes, 0, bytes.Length);
                            }

                            if (bytes.Length == 0 && string.IsNullOrWhiteSpace(selectedItem.Path)) return;

                            // The folder's FullPath must contain a '/'; otherwise the overlay is
                            // cleared and an invalid-path notice shows the folder's Path.
                            var idx = selectedItem.FullPath.LastIndexOf('/');
                            if (idx > -1)
                            {
                                this.SetProgress(true);
                                var serviceHelper = ReportsHelper.CreateInstance();
                                serviceHelper.SaveReportCompleted += (s1, e1) =>
                                {
                                    try
                                    {
                                        if (e1.Error != null)
                                        {
                                            TalteVo.NotifyBox(e1.Error.ToFormattedString());
                                        }
                                        else
                                        {
                                            var d = new DialogWindow();
                                            d.btCancel.Visibility = Visibility.Collapsed;
                                            d.Show(TalteVo.Translate("rsInformation", "Information"), new TextBlock { Text = TalteVo.Translate("rsReportImported", "The Item has been imported") });
                                        }
                                    }
                                    finally { this.SetProgress(false); }
                                };
                                // ".rdl" files are stored as SSRS reports and everything else as
                                // images. The extension goes with the item, and the compression
                                // flag is read from the main page.
                                serviceHelper.SaveReport(null, selectedItem, selectedItem.ConfigurationID, name, "", bytes, string.Equals(ext, "rdl", StringComparison.OrdinalIgnoreCase) ? (int)ReportTreeItemType.SSRSReport : (int)ReportTreeItemType.Image, false, false, mainPage.CompressReportBeforeSaving, ext);
                            }
                            else
                            {
                                this.SetProgress(false);
                                TalteVo.NotifyBox("Invalid Path: " + selectedItem.Path);
                            }
                        }
                    }
                    else if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.SQLServer && openFileDialog.File.Name.ToLower().EndsWith(".xml"))
                    {
                        this.SetProgress(true);
                        // XDocument.ToString leaves out the XML declaration, so the output starts
                        // with the root element and the StartsWith tests below see its name.
                        var xmlDoc = XDocument.Load(openFileDialog.File.OpenRead());
                        var str = xmlDoc.ToString();
                        byte[] reportDefinition = null;
                        var extension = Extension;
                        var typeID = TypeID;
                        if (str.StartsWith("<Report"))
                        {
                            // A report is parsed and serialized again with the current compression
                            // setting, not stored as the raw XML text.
                            var report = SilverlightOlap.Report.CreateObjectFromXml(str);
                            reportDefinition = report.ToBytes(App.TheApp.CompressReportBeforeSaving);
                            typeID = ReportTreeItemType.RIAReport;
                        }
                        else if (str.StartsWith("<Dashboard"))
                        {
                            var dasboard = TalteVo.CreateObjectFromXml<Dashboard>(str);
                            // Dashboards are stored under the "dbr" extension whatever Extension
                            // this dialog was built with.
                            reportDefinition = TalteVo.WriteObjectToBytes<Dashboard>(dasboard, App.TheApp.CompressReportBeforeSaving);
                            extension = "dbr";
                            typeID = ReportTreeItemType.Dashboard;
                        }
                        else
                        {
                            this.SetProgress(false); TalteVo.NotifyBox("Unsupported report or file type."); return;
                        }
                        var items = openFileDialog.File.Name.Trim().Split('/');
                        if (items.Length == 0) return;

                        // The name is the file name's last '/' segment. The save call below drops
                        // its last four characters, so "Budget.xml" is stored as "Budget".
                        strReportName = items[items.Length - 1];

                        this.SetProgress(true);
                        var serviceHelper = ReportsHelper.CreateInstance();                        
                        serviceHelper.SaveReportCompleted += (s1, e1) =>
                        {
                            try
                            {
                                if (e1.Error != null)
                                {
                                    TalteVo.NotifyBox(e1.Error.ToFormattedString());
                                }
                                else
                                {
                                    var d = new DialogWindow();
                                    d.btCancel.Visibility = Visibility.Collapsed;
                                    d.Show(TalteVo.Translate("rsInformation", "Information"), new TextBlock { Text = TalteVo.Translate("rsReportImported", "The Item has been imported.") });                                    
                                }
                            }
                            finally { this.SetProgress(false); }                            
                        };
                        serviceHelper.SaveReport(null, selectedItem, selectedItem.ConfigurationID, strReportName.Remove(strReportName.Length-4), "", reportDefinition, (int)typeID, false, false, mainPage.CompressReportBeforeSaving, extension);
                    }
                }
            }
            catch (Exception ex) { this.SetProgress(false); TalteVo.NotifyBox(ex.ToFormattedString()); }
        }
        /// <summary>
        /// Downloads the selected item's definition and writes it to a file the user picks. The
        /// filter depends on storage mode and item type. Compressed items are expanded on the way
        /// out when their bytes look compressed.
        /// </summary>
        private void exportItem(ReportTreeItem selectedItem)
        {
            try
            {
                if (selectedItem == null || !selectedItem.IsReport) { TalteVo.NotifyBox("Please, select an item first."); return; }
                var sfd = new SaveFileDialog();
                if (App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer)
                {
                    if (selectedItem.TypeID == ReportTreeItemType.SSRSReport)
                    {
                        sfd.DefaultExt = "rdl";
                        sfd.Filter = "RDL files (*.rdl)|*.rdl";
                        sfd.FilterIndex = 1;
                    }
                    else
                    {
                        sfd.DefaultExt = "*";
                        // Example: extension "png" gives "PNG (*.png)|*.png|All files (*.*)|*.*";
                        // with no extension, only "All files" is offered.
                        sfd.Filter = (string.IsNullOrWhiteSpace(selectedItem.Extension) ? "" : string.Format(selectedItem.Extension.ToUpper() + " (*.{0})|*.{0}|", selectedItem.Extension)) + "All files (*.*)|*.*";
                        sfd.FilterIndex = 1;
                    }
                }
                else
                {
                    sfd.DefaultExt = "xml";
                    sfd.Filter = "XML files (*.xml)|*.xml";
                    sfd.FilterIndex = 1;
                }
                if (sfd.ShowDialog() == true)
                {
                    this.SetProgress(true);
                    var serviceHelper = ReportsHelper.CreateInstance();
                    serviceHelper.GetReportDefinitionCompleted += (s1, e1) =>
                    {
                        // The overlay is cleared as soon as the result arrives, before any
                        // decompression or file writing.
                        this.SetProgress(false);
                        if (e1.Error != null) { TalteVo.NotifyBox("Item Retrieval " + e1.Error.ToFormattedString()); return; }
                        try
                        {
                            if (sfd == null) return;
                            var bytes = (byte[])e1.Result;
                            // A null or empty result writes nothing and shows no message, though
                            // the user's chosen file was already picked.
                            if (bytes != null && bytes.Length > 0)
                            {
                                using (var stream = sfd.OpenFile())
                                {
                                    if (selectedItem.IsCompressed && selectedItem != null && !selectedItem.IsFolder)
                                    {
                                        try // uncompress bytes
                                        {
                                            // Only data whose first byte is 31 is run through
                                            // GZipInputStream; if that throws, the empty catch
                                            // leaves the original bytes to be written unchanged.
                                            if (bytes[0] == 31)
                                            {
                                                var ms = new MemoryStream();

                                                using (GZipInputStream s = new GZipInputStream(new MemoryStream(bytes)))
                                                {
                                                    int bufferSize = 32 * 1024;
                                                    int iRead;
                                                    var buffer = new byte[bufferSize];
                                                    while (true)
                                                    {
                                                        iRead = s.Read(buffer, 0, bufferSize);
                                                        if (iRead <= 0)
                                                            break;
                                                        ms.Write(buffer, 0, iRead);
                                                    }
                                                }

                                                bytes = ms.ToArray();
                                            }
                                        }
                                        catch { }
                                    }
                                    stream.Write(bytes, 0, bytes.Length);
                                }
                                var d = new DialogWindow();
                                d.btCancel.Visibility = Visibility.Collapsed;
                                d.Show(TalteVo.Translate("rsInformation", "Information"), new TextBlock { Text = TalteVo.Translate("rsReportExported", "The Item has been exported.") });
                            }
                        }
                        catch (Exception ex) { this.SetProgress(false); TalteVo.NotifyBox(ex.ToFormattedString()); }
                    };
                    serviceHelper.GetReportDefinition(selectedItem);
                }                
            }
            catch (Exception ex) { this.SetProgress(false); TalteVo.NotifyBox(ex.ToFormattedString()); }            
        }

        /// <summary>
        /// Shows or hides the busy overlay; repeated calls in the same state return at once. While
        /// shown, LayoutRoot ignores input and uses the wait cursor.
        /// </summary>
        public void SetProgress(bool bShow)
        {
            if (LayoutRoot == null) return;
            if (brProgressBar.Visibility == Visibility.Visible && bShow) return;
            if (brProgressBar.Visibility == Visibility.Collapsed && !bShow) return;
            if (bShow)
            {
                LayoutRoot.Cursor = Cursors.Wait;
                LayoutRoot.IsHitTestVisible = false;
                brProgressBar.Visibility = Visibility.Visible;
                // The bar is measured first, so its DesiredSize is known for centering.
                brProgressBar.Measure(new Size(ActualWidth, ActualHeight));
                // Example: with a layout height of 400 and a bar height of 100, the top offset is
                // (300 / 2) / 1.618 ≈ 92.7. That places the bar above the true centre of 150,
                // while the horizontal position is exactly centred.
                Canvas.SetTop(brProgressBar, ((LayoutRoot.ActualHeight - brProgressBar.DesiredSize.Height) / 2) / 1.618);
                Canvas.SetLeft(brProgressBar, (LayoutRoot.ActualWidth - brProgressBar.DesiredSize.Width) / 2);
            }
            else
            {
                LayoutRoot.Cursor = null;
                LayoutRoot.IsHitTestVisible = true;
                brProgressBar.Visibility = Visibility.Collapsed;
            }
        }
        private void btCancelRequest_Click(object sender, RoutedEventArgs e) { }

        /// <summary>
        /// Falls back to the item in LayoutRoot's DataContext when no item is passed; with neither,
        /// the buttons keep their current state. Example: a folder without sub-item rights disables
        /// New Folder and Import but keeps Refresh enabled.
        /// </summary>
        private void checkEnableStatusForAllToolbarButtons(ReportTreeItem selectedItem = null)
        {
            var treeItem = selectedItem ?? this.LayoutRoot?.DataContext as ReportTreeItem;

            if (treeItem == null) return;

            btnRenameItem.IsEnabled = treeItem.IsFolder ? treeItem.CanModifyFolder : treeItem.CanModifyReport;
            btnNewFolder.IsEnabled = treeItem.IsFolder && treeItem.CanCreateFolderSubItem;
            btnRefreshFolder.IsEnabled = treeItem.IsFolder;
            btnImportItem.IsEnabled = treeItem.IsFolder && treeItem.CanCreateFolderSubItem;
            // Export needs a non-folder that is also a report, the same rule the context menu
            // uses.
            btnExportItem.IsEnabled = !treeItem.IsFolder && treeItem.IsReport;
            btnDeleteItem.IsEnabled = treeItem.IsFolder ? treeItem.CanDeleteFolder : treeItem.CanDeleteReport;
        }

        /// <summary>
        /// Like the other toolbar handlers, it takes its target from the DataContext of the element
        /// that raised the click, not from the tree's SelectedItem.
        /// </summary>
        private void btnRenameItem_Click(object sender, RoutedEventArgs e)
        {
            var originalSource = e.OriginalSource as FrameworkElement;
            if (originalSource == null) return;

            var sourceReportTreeItem = originalSource.DataContext as ReportTreeItem;
            if (sourceReportTreeItem == null) return;

            if (sourceReportTreeItem.IsFolder)
            {
                var title = TalteVo.Translate("rsRenameFolder", "Rename Folder");
                var label1 = TalteVo.Translate("rsFolderName", "Folder Name");
                var label2 = TalteVo.Translate("rsDescription", "Description");
                // Folder rename mirrors the context-menu entry: saveFolder runs only when the
                // window closes with DialogResult true.
                this.showEditTemplateWindow(title, label1, sourceReportTreeItem.DisplayName, label2, sourceReportTreeItem.Description, (sx, ex) =>
                {
                    var wnd = (sx as ChildWindow);
                    if (wnd != null && wnd.DialogResult.HasValue && wnd.DialogResult.Value == true)
                    {
                        var folderName = ((wnd.Content as Grid).FindName("txtValue1") as TextBox).Text.Trim();
                        var folderDescription = ((wnd.Content as Grid).FindName("txtValue2") as TextBox).Text.Trim();
                        saveFolder(sourceReportTreeItem, sourceReportTreeItem.Parent, folderName, folderDescription);
                    }
                });
            }
            else
            {
                var title = TalteVo.Translate("rsRenameReport", "Rename Report");
                var label1 = TalteVo.Translate("rsReportName", "Report Name");
                var label2 = TalteVo.Translate("rsDescription", "Description");
                this.showEditTemplateWindow(title, label1, sourceReportTreeItem.DisplayName, label2, sourceReportTreeItem.Description, (sx, ex) =>
                {
                    var wnd = (sx as ChildWindow);
                    if (wnd != null && wnd.DialogResult.HasValue && wnd.DialogResult.Value == true)
                    {
                        var reportName = ((wnd.Content as Grid).FindName("txtValue1") as TextBox).Text.Trim();
                        var reportDescription = ((wnd.Content as Grid).FindName("txtValue2") as TextBox).Text.Trim();
                        saveReport(sourceReportTreeItem, reportName, reportDescription);
                    }
                });
            }
        }

        /// <summary>
        /// Acts only when the click's data item is a folder; the new folder is created beneath it
        /// with that folder's CustomerID.
        /// </summary>
        private void btnNewFolder_Click(object sender, RoutedEventArgs e)
        {
            var originalSource = e.OriginalSource as FrameworkElement;
            if (originalSource == null) return;

            var sourceReportTreeItem = originalSource.DataContext as ReportTreeItem;
            if (sourceReportTreeItem == null) return;

            if (sourceReportTreeItem.IsFolder)
            {
                var title = TalteVo.Translate("rsNewFolder", "New Folder");
                var label1 = TalteVo.Translate("rsFolderName", "Folder Name");
                var label2 = TalteVo.Translate("rsDescription", "Description");
                this.showEditTemplateWindow(title, label1, "", label2, "", (s3, e3) =>
                {
                    var wnd = (s3 as ChildWindow);
                    if (wnd != null && wnd.DialogResult.HasValue && wnd.DialogResult.Value == true)
                    {
                        var folderName = ((wnd.Content as Grid).FindName("txtValue1") as TextBox).Text.Trim();
                        var folderDescription = ((wnd.Content as Grid).FindName("txtValue2") as TextBox).Text.Trim();
                        createFolder(sourceReportTreeItem, sourceReportTreeItem.CustomerID, folderName, folderDescription);
                    }
                });
            }
        }

        /// <summary>
        /// Non-folder targets are ignored.
        /// </summary>
        private void btnRefreshFolder_Click(object sender, RoutedEventArgs e)
        {
            var originalSource = e.OriginalSource as FrameworkElement;
            if (originalSource == null) return;

            var sourceReportTreeItem = originalSource.DataContext as ReportTreeItem;
            if (sourceReportTreeItem == null) return;

            if (sourceReportTreeItem.IsFolder) refreshFolder(sourceReportTreeItem);
        }

        /// <summary>
        /// Import needs a folder target, which importItem also checks.
        /// </summary>
        private void btnImportItem_Click(object sender, RoutedEventArgs e)
        {
            var originalSource = e.OriginalSource as FrameworkElement;
            if (originalSource == null) return;

            var sourceReportTreeItem = originalSource.DataContext as ReportTreeItem;
            if (sourceReportTreeItem == null) return;

            if (sourceReportTreeItem.IsFolder) importItem(sourceReportTreeItem);
        }

        /// <summary>
        /// Only report items are exported.
        /// </summary>
        private void btnExportItem_Click(object sender, RoutedEventArgs e)
        {
            var originalSource = e.OriginalSource as FrameworkElement;
            if (originalSource == null) return;

            var sourceReportTreeItem = originalSource.DataContext as ReportTreeItem;
            if (sourceReportTreeItem == null) return;

            if (sourceReportTreeItem.IsReport) exportItem(sourceReportTreeItem);
        }

        /// <summary>
        /// Folders and reports each go to their own delete routine, and both ask for confirmation
        /// before sending the request.
        /// </summary>
        private void btnDeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var originalSource = e.OriginalSource as FrameworkElement;
            if (originalSource == null) return;

            var sourceReportTreeItem = originalSource.DataContext as ReportTreeItem;
            if (sourceReportTreeItem == null) return;

            if (sourceReportTreeItem.IsFolder) deleteFolder(sourceReportTreeItem);
            else deleteReport(sourceReportTreeItem);
        }
    }
}
