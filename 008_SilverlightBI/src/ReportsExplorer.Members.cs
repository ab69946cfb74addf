/*
 * A browser for the reports storage that can sit in a host page or be shown in a modal window to
 * open a report, save one, manage items or pick a folder. The constructor binds each tree row to
 * its ReportTreeItem, hooks the toolbar and mouse events, and takes its items from ReportsHelper's
 * shared source, so all explorers show the same tree. Most storage operations pick a helper by the
 * item's storage type, show the progress indicator, subscribe to the helper's Completed event and
 * only then start the call; errors go to MessageWindow. The context menu is rebuilt from the item
 * each time it opens, and each entry passes through ContextMenuItemClicked before the explorer's
 * own switch runs it. Drag and drop covers moves inside the tree, drops from another explorer and
 * files dropped from outside the application.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;
using TeltaTia;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;

namespace SilverlightBI
{
    /// <summary>
    /// The explorer's members that its other files call and none declares: its constructors and the open, save,
    /// manage and folder dialogs it shows itself in, the tree's wiring (selection, load on demand, context menu,
    /// drag and drop), the XAML's handlers and the item operations the menu and the toolbar start.
    /// </summary>
    public partial class ReportsExplorer
    {
        /// <summary>
        /// Raised through RaisePropertyChanged for SelectedItem, SelectedItems and CanSave each
        /// time the tree's selection changes, so bindings on those properties refresh.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Occurs when an entry of the context menu is chosen; a listener that handles it keeps the explorer from doing it.</summary>
        public event EventHandler<HandledEventArgs<ContextMenuOperations>> ContextMenuItemClicked;

        /// <summary>Occurs when the toolbar's hide button is clicked.</summary>
        public event EventHandler ReportsExplorerHide;

        /// <summary>Occurs when a drag-source row (RadDragSourceItemTemplate) starts a drag; the sender is the row's DragSource.</summary>
        public event EventHandler<DragStartingEventArgs> ItemDragStarting;

        /// <summary>The event an item is opened with (a double click): ItemDoubleClicked.</summary>
        private EventHandler<GenericEventArgs<ReportTreeItem>> _ReportItemOpenEvent { get { return this.ItemDoubleClicked; } }
        /// <summary>
        /// Returns the ItemDoubleClicked delegate as it is when read, so it is null while nothing
        /// subscribes.
        /// </summary>
        private EventHandler<GenericEventArgs<ReportTreeItem>> _ReportItemOpenEventArgsEvent { get { return this.ItemDoubleClicked; } }
        /// <summary>
        /// Returns ReportsExplorerHide's delegate as it is when read, null with no subscriber.
        /// </summary>
        private EventHandler _ReportsExplorerHideEvent { get { return this.ReportsExplorerHide; } }

        /// <summary>The item the menu was opened on.</summary>
        private ReportTreeItem _contextMenuItem;
        /// <summary>
        /// The selection as it was when a drag from outside entered the tree. DragOver selects the
        /// folder under the pointer as feedback, and DragLeave uses this field to put the old
        /// selection back.
        /// </summary>
        private ReportTreeItem _dragOverSelection;

        /// <summary>
        /// The resources are added before InitializeComponent because that call loads the XAML,
        /// which looks them up while it is being parsed; added later, they would not be found.
        /// </summary>
        public ReportsExplorer()
        {
            // The sources the XAML takes from the explorer's resources: a view for the tree (whose ItemsSource is set
            // below) and the list the search grid starts with (each search sets its results).
            this.Resources.Add("filter", new System.Windows.Data.CollectionViewSource());
            this.Resources.Add("dataProvider", new ObservableCollection<ReportTreeItem>());
            InitializeComponent();
            // Built after InitializeComponent, because LayoutRoot is only assigned once the XAML
            // has loaded.
            this.ProgressWindow = new ProgressIndicator(this.LayoutRoot);
            // Every button but the hide button, which the XAML keeps collapsed; hosts set their own mask.
            this.SetToolbarVisibilityMask("011111111111");

            // These entries carry string tags, not ContextMenuOperations, so
            // ctrlContextMenu_ItemClick, which acts only on ContextMenuOperations tags, would
            // ignore them.
            this.SearchGridContextMenu = new MenuItemsCollection
            {
                new MenuItem() { Text = TalteVo.Translate("rsOpen", "Open"), Tag = "Open" },
                new MenuItem() { Text = TalteVo.Translate("rsLocate", "Locate"), Tag = "Locate" }
            };

            // Each row takes its item's load on demand and expanded state (the latter both ways: the item opens and
            // closes its row, the user's click its item).
            ctrlReportsTreeView.ItemPrepared += (s, e) =>
            {
                // The item is attached to its row so that code holding only the container can get
                // the ReportTreeItem back.
                ReportTreeView.SetReportTreeItem(e.PreparedItem, e.PreparedItem.Item as ReportTreeItem);
                // The binding has no source, so it reads the row's data context, which is the
                // prepared item; clearing IsLoadOnDemandEnabled on the item after a load turns off
                // the row's expander.
                e.PreparedItem.SetBinding(RadTreeViewItem.IsLoadOnDemandEnabledProperty, new Binding("IsLoadOnDemandEnabled"));
                // Through this binding, code that sets IsExpanded on an item
                // (SetDefaultExpandedItems, CreateFolder, copyOrMoveTo, the Expand entry) opens
                // the row without touching the container.
                e.PreparedItem.SetBinding(RadTreeViewItem.IsExpandedProperty, new Binding("IsExpanded") { Mode = BindingMode.TwoWay });
            };
            // Raises the explorer's own change notifications and its ItemClicked and
            // SelectionChanged events.
            ctrlReportsTreeView.SelectionChanged += ctrlReportsTreeView_SelectionChanged;
            // Registered as a routed handler on the tree so that the expansion of any row, nested
            // or not, reaches one handler, which finds the row as the event's OriginalSource.
            ctrlReportsTreeView.AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(ctrlReportsTreeView_Expanded));
            ctrlReportsTreeView.MouseDoubleClick += ctrlReportsTreeView_MouseDoubleClick;
            // The menu is built in Opening, not once, because its entries depend on the item under
            // it and on that item's rights.
            ctrlContextMenu.Opening += ctrlContextMenu_Opening;
            ctrlContextMenu.ItemClick += ctrlContextMenu_ItemClick;

            btnHideReportsExplorer.Click += btnHideReportsExplorer_Click;
            btnManageReports.Click += btnManageReports_Click;
            btnRenameItem.Click += btnRenameItem_Click;
            btnNewFolder.Click += btnNewFolder_Click;
            // Refresh does nothing while no item is selected.
            btnRefreshFolder.Click += (s, e) => { if (this.SelectedItem != null) RefreshFolder(); };
            // importItem returns when the selection is null, or when it is a non-folder with no
            // parent.
            btnImportItem.Click += (s, e) => importItem(this.SelectedItem);
            btnExportItem.Click += (s, e) => exportItem(this.SelectedItem);
            // ToList takes a copy of the selection at the click; the delete and copy or move paths
            // keep that list across their asynchronous steps, so later selection changes do not
            // alter it.
            btnDeleteItem.Click += (s, e) => deleteItems(this.SelectedItems.ToList());
            btnCopyItem.Click += (s, e) => copyOrMoveItems(this.SelectedItems.ToList(), false);
            btnMoveItem.Click += (s, e) => copyOrMoveItems(this.SelectedItems.ToList(), true);
            btnCopyLink.Click += (s, e) => copyLink(this.SelectedItem);
            btnSearchShowHidePanel.Click += btnSearchShowHidePanel_Click;
            imgSearchBoxClose.MouseLeftButtonDown += imgSearchBoxClose_MouseLeftButtonDown;
            txtSearch.DoSearch += txtSearch_DoSearch;
            ctrlReportsDataGrid.MouseLeftButtonDown += ctrlReportsDataGrid_MouseLeftButtonDown;
            ctrlReportsDataGrid.MouseRightButtonDown += ctrlReportsDataGrid_MouseRightButtonDown;
            ctrlReportsDataGrid.MouseRightButtonUp += ctrlReportsDataGrid_MouseRightButtonUp;
            // OK sets DialogResult to true before closing; PreviewClosed in ShowDialogWindow sees
            // that and runs the dialog's action instead of letting the window close.
            btnOK.Click += (s, e) => { if (DLG != null) { DLG.DialogResult = true; DLG.Close(); } };
            // Cancel closes with DialogResult false, which ShowDialogWindow's PreviewClosed lets
            // through without running the action.
            btnCancel.Click += (s, e) => { if (DLG != null) { DLG.DialogResult = false; DLG.Close(); } };

            // ReportsHelper.ItemsSource is a static member, so every explorer shows the same
            // collection, and a folder loaded in one appears in all.
            this.ItemsSource = ReportsHelper.ItemsSource;
        }

        /// <summary>The explorer of a designer or viewer whose report its open and save dialogs load and save.</summary>
        public ReportsExplorer(IOpenSave mainPage)
            : this()
        {
            // Used by the open and save dialogs to load and produce the report's bytes, and passed
            // on to the explorer that copyOrMoveItems creates for its folder dialog.
            this.MainPage = mainPage;
        }

        /// <summary>
        /// Helper for the PropertyChanged notifications raised when the selection changes.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a listener unsubscribing between the
            // null check and the call cannot make the call fail.
            var handler = this.PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Loading
        /// <summary>The reports tree from the reports storage (its root listed when not loaded yet).</summary>
        public void LoadReports()
        {
            // Set again on each load so an explorer shown in a new dialog shows the current shared
            // source.
            this.ItemsSource = ReportsHelper.ItemsSource;
            // Once the root has been loaded (by this or any other explorer), no server call is
            // made; only the default folders are expanded again.
            if (ReportsHelper.RootItem != null)
            {
                this.SetDefaultExpandedItems();
                return;
            }

            // With no item to go by, the helper comes from CreateInstance, the same fallback
            // reportsHelperFromReportItem uses for a null item.
            IReportsHelper helper = ReportsHelper.CreateInstance();
            ProgressWindow.Show();
            // The handler is attached before ListChildren so a result that arrives quickly is not
            // missed.
            helper.ListChildrenCompleted += (s, e) =>
            {
                ProgressWindow.Hide();
                if (e.Error != null)
                    MessageWindow.ShowError(e.Error, "Reports Retrieval");
                else
                {
                    // On success the tree is refreshed from ReportsHelper.RootItem before the
                    // initial folder is looked up in it.
                    invalidateItemsSource(ReportsHelper.RootItem);
                    this.SetDefaultExpandedItems();
                }
            };
            // A null item asks for the top level of the storage.
            helper.ListChildren(null);
        }

        /// <summary>The root expanded, and the initial folder's path down to it (selected).</summary>
        private void SetDefaultExpandedItems()
        {
            // Returns at once while the root is not loaded yet; LoadReports calls it again when
            // the listing completes.
            ReportTreeItem root = ReportsHelper.RootItem;
            if (root == null)
                return;
            root.IsExpanded = true;

            // With no InitialFolder only the root is expanded. The path match ignores case, so an
            // InitialFolder of "/Sales" finds an item whose Path is "/sales".
            ReportTreeItem initial = this.InitialFolder.IsNullOrEmpty() ? null
                : root.Find(x => string.Equals(x.Path, this.InitialFolder, StringComparison.OrdinalIgnoreCase), true);
            if (initial == null)
                return;
            // Every ancestor up to the root is expanded, because a row only exists while its
            // parents are expanded, and selectReportItem needs the row.
            for (var item = initial.Parent; item != null; item = item.Parent)
                item.IsExpanded = true;
            // The selection is posted to the dispatcher so it runs after this call returns and the
            // tree has had the chance to create the rows the expansions above bring in.
            this.Dispatcher.BeginInvoke(new Action(() => selectReportItem(initial)));
        }

        /// <summary>The reports helper of the storage that keeps the item.</summary>
        private IReportsHelper reportsHelperFromReportItem(ReportTreeItem reportItem)
        {
            // A SQL Server item gets the SQL helper, a Server item the SSRS helper; anything else,
            // null included, gets the default that CreateInstance gives.
            if (reportItem != null && reportItem.StorageType == ReportTreeStorageType.SQLServer)
                return new ReportsHelperSQL();
            if (reportItem != null && reportItem.StorageType == ReportTreeStorageType.Server)
                return new ReportsHelperSSRS();
            return ReportsHelper.CreateInstance();
        }
        #endregion

        #region The tree
        /// <summary>The items selected in the view shown: the tree's, or (searching, when the view is not the tree) the result grid's.</summary>
        private List<ReportTreeItem> getSelectedItems(bool currentView)
        {
            // With currentView true and the search grid visible the grid's rows are returned; in
            // every other case the tree's. OfType skips any selected entry that is not a
            // ReportTreeItem.
            if (currentView && ctrlReportsDataGrid.Visibility == Visibility.Visible)
                return ctrlReportsDataGrid.SelectedItems.OfType<ReportTreeItem>().ToList();
            return ctrlReportsTreeView.SelectedItems.OfType<ReportTreeItem>().ToList();
        }

        /// <summary>The tree's container of the item (null while its parents are collapsed).</summary>
        private RadTreeViewItem getItemByPath(ReportTreeItem reportItem)
        {
            // Returns null when the item has no container, for instance while one of its parents
            // is collapsed; callers check for that.
            return ctrlReportsTreeView.ContainerFromItemRecursive(reportItem);
        }

        /// <summary>
        /// Handler wired in the constructor; SelectionChanged always reports the tree's selection
        /// here, even while the grid is shown.
        /// </summary>
        private void ctrlReportsTreeView_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangedEventArgs e)
        {
            var items = this.getSelectedItems(false);
            RaisePropertyChanged("SelectedItem");
            RaisePropertyChanged("SelectedItems");
            RaisePropertyChanged("CanSave");

            // In the Save dialog, picking an existing report copies its name and description into
            // the text boxes, so saving with that name replaces it (SaveSelected finds it by
            // name).
            if (DialogType == ReportsExplorerDialogTypeEnum.Save && this.SelectedItem != null && !this.SelectedItem.IsFolder)
            {
                tbxReportName.Text = this.SelectedItem.DisplayName;
                tbxReportDescription.Text = this.SelectedItem.Description;
            }
            // ItemClicked is skipped when the selection became empty.
            if (ItemClicked != null && this.SelectedItem != null)
                ItemClicked(this, new GenericEventArgs<ReportTreeItem>(this.SelectedItem));
            if (SelectionChanged != null)
                SelectionChanged(this, new GenericEventArgs<IEnumerable<ReportTreeItem>>(items));
        }

        /// <summary>
        /// The grid's counterpart: ItemClicked fires only when exactly one row is selected, while
        /// SelectionChanged passes on every change, even an empty selection.
        /// </summary>
        private void ctrlReportsDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var items = this.getSelectedItems(true);
            if (ItemClicked != null && items.Count == 1)
                ItemClicked(this, new GenericEventArgs<ReportTreeItem>(items[0]));
            if (SelectionChanged != null)
                SelectionChanged(this, new GenericEventArgs<IEnumerable<ReportTreeItem>>(items));
        }

        /// <summary>
        /// Opens a report on a double click; in the Open and Save dialogs it acts like OK.
        /// </summary>
        private void ctrlReportsTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The click lands on some element inside a row, so the row is found by walking up from
            // OriginalSource.
            var container = (e.OriginalSource as DependencyObject).ParentOfType<RadTreeViewItem>();
            var reportItem = container == null ? null : container.Item as ReportTreeItem;
            // A click outside a row or on a folder returns before Handled is set, leaving the
            // event unhandled.
            if (reportItem == null || reportItem.IsFolder)
                return;
            e.Handled = true;

            // In the Open and Save dialogs the double click confirms the dialog: DialogResult true
            // and Close lead ShowDialogWindow's PreviewClosed to run OpenSelected or SaveSelected,
            // which close the window when done.
            if (DialogType == ReportsExplorerDialogTypeEnum.Open || DialogType == ReportsExplorerDialogTypeEnum.Save)
            {
                if (DLG != null) { DLG.DialogResult = true; DLG.Close(); }
            }
            else if (ItemDoubleClicked != null)
                ItemDoubleClicked(this, ItemDoubleClicked.CreateEventArgs(reportItem));
        }

        /// <summary>An item expanded whose children are loaded on demand: a folder's from its storage, a data source's metadata from the server.</summary>
        private void ctrlReportsTreeView_Expanded(object sender, RoutedEventArgs e)
        {
            // The handler is registered as a routed handler on the tree, so the row that expanded
            // is the event's OriginalSource.
            var container = e.OriginalSource as RadTreeViewItem;
            var reportItem = container == null ? null : container.Item as ReportTreeItem;
            // Rows whose children are already loaded, and rows that are not ReportTreeItems, need
            // nothing.
            if (reportItem == null || !reportItem.IsLoadOnDemandEnabled)
                return;

            if (reportItem.IsFolder)
            {
                // The flag is cleared before the call so expanding again while the listing is on
                // its way does not start a second one.
                reportItem.IsLoadOnDemandEnabled = false;
                IReportsHelper helper = reportsHelperFromReportItem(reportItem);
                helper.ListChildrenCompleted += (s1, e1) =>
                {
                    if (e1.Error != null)
                    {
                        // On failure the flag is set back, so the next expansion of the folder
                        // tries again.
                        reportItem.IsLoadOnDemandEnabled = true;
                        MessageWindow.ShowError(e1.Error, "Folder Retrieval");
                    }
                    else
                        invalidateItemsSource(reportItem);
                };
                // The storage of the folder decides the helper, so SQL Server and SSRS folders are
                // listed from their own store.
                helper.ListChildren(reportItem);
            }
            else if (DataSourceDescendantsLoadOnDemand(reportItem))
                reportItem.IsLoadOnDemandEnabled = false;
        }
        #endregion

        #region XAML handlers
        /// <summary>The explorer's XAML binds to the explorer itself: a host's data context is not taken over.</summary>
        private void reportsExplorer_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Setting DataContext to this raises the event again with NewValue equal to this,
            // which the check lets pass, so the handler does not loop.
            if (e.NewValue != this)
                this.DataContext = this;
        }

        /// <summary>Control and Shift held: a drag copies (Control) instead of moving, and adds to the selection.</summary>
        private void RadToolBar_KeyDown(object sender, KeyEventArgs e)
        {
            // Only key presses that reach the toolbar set the flags. _CtrlIsDown is read when a
            // drag ends: held, the drop copies; released, it moves.
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl) _CtrlIsDown = true;
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) _ShiftIsDown = true;
        }

        private void RadToolBar_KeyUp(object sender, KeyEventArgs e)
        {
            // The flags are cleared on key up; a key released where the toolbar does not get the
            // event leaves its flag set.
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl) _CtrlIsDown = false;
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) _ShiftIsDown = false;
        }

        private void DragSource_DragStarting(object sender, DragStartingEventArgs e)
        {
            // The drag-source row's own sender is passed on, not the explorer, so listeners get
            // the row's DragSource.
            if (ItemDragStarting != null) ItemDragStarting(sender, e);
        }

        private void ctrlsToolbar_LayoutUpdated(object sender, EventArgs e)
        {
            // LayoutUpdated follows each layout pass, so the separators follow buttons that a
            // visibility mask or a binding has just shown or hidden.
            NormalizeToolbarSeparators();
        }

        /// <summary>A separator of the toolbar shows only between visible buttons (none first, last or twice in a row).</summary>
        private void NormalizeToolbarSeparators()
        {
            // One pass over the toolbar: a separator seen after a visible button is held as
            // pending and shown only when another visible button follows; any other separator is
            // collapsed. Example: [S1, A, S2, S3, hidden B, S4, C, S5] gives S1 collapsed (no
            // button before), S2 pending, S3 and S4 collapsed (S2 still pending), S2 shown at C,
            // S5 pending and collapsed at the end, leaving A | C.
            Separator pending = null;
            bool buttonBefore = false;
            foreach (var element in ctrlToolbar.Items.OfType<FrameworkElement>())
            {
                var separator = element as Separator;
                if (separator != null)
                {
                    if (buttonBefore && pending == null)
                        pending = separator;
                    else
                        separator.Visibility = Visibility.Collapsed;
                    continue;
                }
                // Hidden and collapsed buttons count as absent, so a separator next to them does
                // not get shown.
                if (element.Visibility != Visibility.Visible)
                    continue;
                if (pending != null)
                {
                    pending.Visibility = Visibility.Visible;
                    pending = null;
                }
                buttonBefore = true;
            }
            // A separator still pending at the end has no visible button after it.
            if (pending != null)
                pending.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Dialogs
        /// <summary>The explorer in a dialog that opens a report into the main page (a report of the type, or the extension).</summary>
        public RadWindow ShowOpenDialog(ReportTreeItemType reportType, string extension)
        {
            // The dialog mode decides how a double click behaves and which action OK runs.
            DialogType = ReportsExplorerDialogTypeEnum.Open;
            ReportType = reportType;
            // An empty extension is stored as null, the same as none given.
            Extension = extension.IsNullOrEmpty() ? null : extension;
            ReportInfoVisibility = Visibility.Collapsed;
            // OpenSelected is the OK action; the window stays open until it calls done after the
            // report is loaded.
            return ShowDialogWindow(TalteVo.Translate("rsOpenReport", "Open"), OpenSelected);
        }

        /// <summary>The explorer in a dialog that saves the main page's report (or the bytes given) in the folder chosen.</summary>
        public RadWindow ShowSaveDialog(ReportTreeItemType reportType, string extension, byte[] bytes = null)
        {
            // Saves with no perspective; the overload below turns the null into an empty string.
            return ShowSaveDialog(reportType, extension, null, bytes);
        }

        /// <summary>
        /// Sets the save dialog's state, fills the name and description from ObjectState, then
        /// shows the window with SaveSelected as its OK action.
        /// </summary>
        public RadWindow ShowSaveDialog(ReportTreeItemType reportType, string extension, string perspective, byte[] bytes)
        {
            DialogType = ReportsExplorerDialogTypeEnum.Save;
            ReportType = reportType;
            Extension = extension.IsNullOrEmpty() ? null : extension;
            Perspective = perspective ?? string.Empty;
            // Bytes given here are saved as they are; only when they are null does SaveSelected
            // ask MainPage for the report's bytes.
            this.bytes = bytes;
            ReportInfoVisibility = Visibility.Visible;
            // The compression box starts from the main page's setting, or the application's when
            // the explorer has no main page.
            chkIsCompressed.IsChecked = MainPage != null ? MainPage.CompressReportBeforeSaving : App.TheApp.CompressReportBeforeSaving;
            // ObjectState is the item last opened or saved through the explorer; its name and
            // description prefill the fields, so saving again without changes replaces it.
            var item = ObjectState as ReportTreeItem;
            tbxReportName.Text = item != null ? item.DisplayName : string.Empty;
            tbxReportDescription.Text = item != null ? item.Description : string.Empty;
            return ShowDialogWindow(TalteVo.Translate("rsSaveReport", "Save"), SaveSelected);
        }

        /// <summary>The explorer in a window with all of its toolbar, to manage the reports.</summary>
        public RadWindow ShowManageDialog()
        {
            // ReportType Default and a null OK action: ShowDialogWindow gives the window a Close
            // button only.
            DialogType = ReportsExplorerDialogTypeEnum.Manage;
            ReportType = ReportTreeItemType.Default;
            ReportInfoVisibility = Visibility.Collapsed;
            ToolbarManageReportsVisibility = Visibility.Collapsed;
            return ShowDialogWindow(TalteVo.Translate("rsManageReports", "Manage Reports"), null);
        }

        /// <summary>The explorer showing folders only, in a dialog that hands the folder chosen on.</summary>
        private RadWindow ShowFoldersDialog(string header, Action<ReportTreeItem> folderChosen)
        {
            // Sets the folders mode (ReportType Directory, no toolbar) before the window is shown,
            // since ShowDialogWindow loads the tree right away.
            DialogType = ReportsExplorerDialogTypeEnum.Folders;
            ReportType = ReportTreeItemType.Directory;
            ReportInfoVisibility = Visibility.Collapsed;
            ToolbarVisibility = Visibility.Collapsed;
            // The OK action: a selected report stands for its folder; with nothing usable selected
            // a warning is shown and done is not called, so the window stays open.
            return ShowDialogWindow(header, done =>
            {
                var folder = this.SelectedItem;
                if (folder != null && !folder.IsFolder)
                    folder = folder.Parent;
                if (folder == null)
                {
                    MessageWindow.ShowWarning(TalteVo.Translate("rsSelectFolder", "Please, select a folder."));
                    return;
                }
                // The window is closed before folderChosen runs, so the copy or move starts after
                // the folder dialog is gone.
                done();
                folderChosen(folder);
            });
        }

        /// <summary>
        /// Shows the explorer in a dialog window. OK runs the action (which closes the window, through its argument,
        /// once its work is done); a window with no action closes at once.
        /// </summary>
        private RadWindow ShowDialogWindow(string header, Action<Action> ok)
        {
            // DLG is the field the OK and Cancel buttons and the double-click handler close; each
            // call replaces it with a new window.
            DLG = new RadWindowEx(header, null, 500, 600, ok == null ? RadWindowEx.SystemButtons.Close : RadWindowEx.SystemButtons.OkCancel);
            // Set only by the callback handed to the action, and kept per window by the closure.
            bool done = false;
            DLG.PreviewClosed += (s, e) =>
            {
                // Closing goes ahead when there is no action, when the action has already
                // finished, or when the close is not an OK (Cancel, the close button, DialogResult
                // false or null).
                if (ok == null || done || DLG.DialogResult != true)
                    return;
                // An OK close is cancelled and its result reset so the window stays open while the
                // action works asynchronously.
                DLG.DialogResult = null;
                e.Cancel = true;
                // Trace: OK sets DialogResult true and closes; this handler cancels and calls the
                // action; when the storage call completes the action calls this callback, which
                // sets done, DialogResult true and closes again; PreviewClosed now sees done and
                // lets the window close.
                ok(() =>
                {
                    done = true;
                    DLG.DialogResult = true;
                    DLG.Close();
                });
            };
            // The explorer itself becomes the window's content, which is why ShowDialog calls must
            // set the mode fields first.
            DLG.Content = this;
            // The tree is loaded, or only expanded to its initial folder when already loaded,
            // before the window shows.
            LoadReports();
            DLG.ShowDialog();
            return DLG;
        }

        /// <summary>The report selected loaded into the main page.</summary>
        private void OpenSelected(Action done)
        {
            // Runs as the Open dialog's OK action; done closes the window after the report is
            // loaded.
            var reportItem = this.SelectedItem;
            // With no report selected a warning is shown and done is not called, so the dialog
            // stays open.
            if (reportItem == null || reportItem.IsFolder)
            {
                MessageWindow.ShowWarning(TalteVo.Translate("rsSelectReport", "Please, select a report."));
                return;
            }

            // The helper matches the item's storage, so a report from SQL Server or SSRS is read
            // from its own store.
            IReportsHelper helper = reportsHelperFromReportItem(reportItem);
            ProgressWindow.Show();
            helper.GetReportDefinitionCompleted += (s, e) =>
            {
                ProgressWindow.Hide();
                if (e.Error != null)
                {
                    MessageWindow.ShowError(e.Error, "Open Report");
                    return;
                }
                // ObjectState is set before the main page loads the report, so it refers to the
                // opened report as the page's work proceeds.
                ObjectState = reportItem;
                if (MainPage != null)
                    MainPage.LoadReportFromBytes((byte[])e.Result, reportItem.IsCompressed, reportItem.DisplayName, reportItem.Description, reportItem);
                // Closing comes last; on an error the return above keeps the dialog open.
                done();
            };
            helper.GetReportDefinition(reportItem);
        }

        /// <summary>
        /// The report saved in the folder selected (the folder of the report selected, which it replaces when the
        /// name is the same), under the name and description given; ObjectState becomes the item saved.
        /// </summary>
        private void SaveSelected(Action done)
        {
            // Runs as the Save dialog's OK action; every failed check shows a warning and returns
            // without calling done, which keeps the window open.
            var selected = this.SelectedItem;
            // A selected folder is the target; a selected report stands for its parent folder.
            // Example: report "Q1" selected in "/Sales" saves into "/Sales".
            var folder = selected == null ? null : selected.IsFolder ? selected : selected.Parent;
            string name = tbxReportName.Text.Trim();
            if (folder == null || name.IsNullOrEmpty())
            {
                MessageWindow.ShowWarning(TalteVo.Translate("rsSelectFolderAndName", "Please, select a folder and enter a name."));
                return;
            }
            // CanSave is the property RaisePropertyChanged announces on each selection change.
            if (!this.CanSave)
            {
                MessageWindow.ShowWarning(TalteVo.Translate("rsNoPermissionToSave", "You have no permission to save here."));
                return;
            }

            bool compressed = chkIsCompressed.IsChecked == true;
            // Bytes given to ShowSaveDialog win; otherwise the main page produces them, compressed
            // or not as the box says, for the report in ObjectState.
            byte[] content = this.bytes ?? (MainPage != null ? MainPage.SaveReportToBytes(compressed, ObjectState) : null);
            if (content == null)
            {
                MessageWindow.ShowWarning(TalteVo.Translate("rsNothingToSave", "There is nothing to save."));
                return;
            }
            // A report with the same name in the folder, compared without case, is passed as the
            // item to replace; with none the report is saved as new. Example: name "q1" finds
            // "Q1". Folders with that name are not matched.
            var existing = folder.Children.FirstOrDefault(x => !x.IsFolder && string.Equals(x.DisplayName, name, StringComparison.OrdinalIgnoreCase));

            // The helper is chosen by the folder's storage, since the report is saved there.
            IReportsHelper helper = reportsHelperFromReportItem(folder);
            ProgressWindow.Show();
            helper.SaveReportCompleted += (s, e) =>
            {
                ProgressWindow.Hide();
                if (e.Error != null)
                {
                    MessageWindow.ShowError(e.Error, "Save Report");
                    return;
                }
                // The item returned by the save becomes ObjectState, so the next save dialog
                // prefills it.
                ObjectState = e.Result;
                done();
            };
            // The two false values sit where RenameItem passes IsHidden and IsDefault, so the
            // saved report is neither hidden nor default; the extension is the one given to the
            // dialog.
            helper.SaveReport(existing, folder, ConfigurationID, name, tbxReportDescription.Text, content, ReportType, false, false, compressed, Extension);
        }
        #endregion

        #region Item operations
        /// <summary>A new folder (its name asked) in the folder, or in the folder of the item.</summary>
        private void CreateFolder(ReportTreeItem reportItem)
        {
            // A report stands for its folder; a non-folder with no parent has no folder and
            // nothing is done.
            var folder = reportItem.IsFolder ? reportItem : reportItem.Parent;
            if (folder == null)
                return;

            // Two prompt fields: the name in field 0 and the description in field 1.
            PromptWindow wnd = new PromptWindow(2, PromptWindow.LabelPositionEnum.Left);
            wnd.Header = TalteVo.Translate("rsNewFolder", "New Folder");
            wnd.GetAllLabelControls()[0].Text = TalteVo.Translate("rsName", "Name") + ":";
            wnd.GetAllLabelControls()[1].Text = TalteVo.Translate("rsDescription", "Description") + ":";
            // The storage call starts only after the prompt closes, and only if it closed with OK.
            wnd.Closed += (s, e) =>
            {
                string name = wnd.GetTextControl(0).Text.Trim();
                // A cancelled prompt, or a name that is empty after trimming, creates nothing.
                if (wnd.DialogResult != true || name.IsNullOrEmpty())
                    return;

                IReportsHelper helper = reportsHelperFromReportItem(folder);
                ProgressWindow.Show();
                helper.CreateFolderCompleted += (s1, e1) =>
                {
                    ProgressWindow.Hide();
                    if (e1.Error != null)
                        MessageWindow.ShowError(e1.Error, "Create Folder");
                    else
                        folder.IsExpanded = true;
                };
                // The folder's own CustomerID is passed for the new folder, with the description
                // trimmed like the name.
                helper.CreateFolder(folder, folder.CustomerID, name, wnd.GetTextControl(1).Text.Trim());
            };
            wnd.ShowDialog();
        }

        /// <summary>The item renamed (the new name asked): moved to its new path in the same folder.</summary>
        private void RenameItem(ReportTreeItem reportItem)
        {
            // The root, which has no parent, cannot be renamed.
            if (reportItem == null || reportItem.Parent == null)
                return;

            PromptWindow wnd = new PromptWindow(1, PromptWindow.LabelPositionEnum.Left);
            wnd.Header = TalteVo.Translate("rsRename", "Rename");
            wnd.GetAllLabelControls()[0].Text = TalteVo.Translate("rsName", "Name") + ":";
            wnd.GetTextControl(0).Text = reportItem.DisplayName;
            wnd.Closed += (s, e) =>
            {
                string name = wnd.GetTextControl(0).Text.Trim();
                // An unchanged name makes no storage call; the comparison is case-sensitive, so
                // changing only the case does rename.
                if (wnd.DialogResult != true || name.IsNullOrEmpty() || name == reportItem.DisplayName)
                    return;

                IReportsHelper helper = reportsHelperFromReportItem(reportItem);
                ProgressWindow.Show();
                // One completion handler serves both folders and reports; the tree's name changes
                // only after the storage confirms.
                EventHandler<CompletedEventArgs<ReportTreeItem>> completed = (s1, e1) =>
                {
                    ProgressWindow.Hide();
                    if (e1.Error != null)
                        MessageWindow.ShowError(e1.Error, "Rename");
                    else
                        reportItem.DisplayName = name;
                };
                if (reportItem.IsFolder)
                {
                    helper.SaveFolderCompleted += completed;
                    // A folder is renamed by saving it under its parent with the new name, keeping
                    // its customer and description.
                    helper.SaveFolder(reportItem, reportItem.Parent, reportItem.CustomerID, name, reportItem.Description);
                }
                else
                {
                    // A report is renamed by saving its content under the new name, so its
                    // definition has to be read first; SaveReport starts from inside that
                    // completion handler.
                    helper.SaveReportCompleted += completed;
                    helper.GetReportDefinitionCompleted += (s2, e2) =>
                    {
                        if (e2.Error != null)
                        {
                            // The save will not run after a failed read, so the progress indicator
                            // is hidden here instead of in the shared handler.
                            ProgressWindow.Hide();
                            MessageWindow.ShowError(e2.Error, "Rename");
                            return;
                        }
                        // The item itself is passed as the one to replace, with its own
                        // configuration, type, hidden, default, compression and extension, so only
                        // the name changes.
                        helper.SaveReport(reportItem, reportItem.Parent, reportItem.ConfigurationID, name, reportItem.Description, (byte[])e2.Result,
                            reportItem.Type, reportItem.IsHidden, reportItem.IsDefault, reportItem.IsCompressed, reportItem.Extension);
                    };
                    helper.GetReportDefinition(reportItem);
                }
            };
            wnd.ShowDialog();
        }

        /// <summary>The item's description changed (the new one asked).</summary>
        private void changeDescription(ReportTreeItem reportItem)
        {
            // Unlike the rename prompt, the description is taken untrimmed, can be empty, and no
            // progress indicator is shown.
            if (reportItem == null)
                return;
            PromptWindow wnd = new PromptWindow(1, PromptWindow.LabelPositionEnum.Top);
            wnd.Header = TalteVo.Translate("rsChangeDescription", "Change Description");
            wnd.GetAllLabelControls()[0].Text = TalteVo.Translate("rsDescription", "Description") + ":";
            // A null description shows as an empty field.
            wnd.GetTextControl(0).Text = reportItem.Description ?? string.Empty;
            wnd.Closed += (s, e) =>
            {
                if (wnd.DialogResult != true)
                    return;
                string description = wnd.GetTextControl(0).Text;
                IReportsHelper helper = reportsHelperFromReportItem(reportItem);
                helper.SetItemPropertiesCompleted += (s1, e1) =>
                {
                    if (e1.Error != null)
                        MessageWindow.ShowError(e1.Error, "Change Description");
                    else
                        reportItem.Description = description;
                };
                // Only the "Description" property is sent; the item's description changes locally
                // after the storage confirms.
                helper.SetItemProperties(reportItem, new[] { new Property() { Name = "Description", Value = description } });
            };
            wnd.ShowDialog();
        }

        /// <summary>The item's properties as the storage gives them.</summary>
        private void showProperties(ReportTreeItem reportItem)
        {
            // Reads the item's properties from its storage and shows them in an information window
            // titled with the item's name.
            if (reportItem == null)
                return;
            IReportsHelper helper = reportsHelperFromReportItem(reportItem);
            helper.GetItemPropertiesCompleted += (s, e) =>
            {
                if (e.Error != null)
                    MessageWindow.ShowError(e.Error, "Properties");
                else
                    MessageWindow.ShowInformation(string.Join("\n", (e.Result ?? new Property[0]).Select(p => p.Name + ": " + p.Value)), reportItem.DisplayName);
            };
            helper.GetItemProperties(reportItem, null);
        }

        /// <summary>The items deleted (after the user confirms).</summary>
        private void deleteItems(List<ReportTreeItem> items)
        {
            // An empty list asks nothing; one item is named in the question, more are counted.
            // Example: three items ask "Delete the 3 items selected?".
            if (items.Count == 0)
                return;
            string message = items.Count == 1
                ? string.Format(TalteVo.Translate("rsDeleteItemQuestion", "Delete '{0}'?"), items[0].DisplayName)
                : string.Format(TalteVo.Translate("rsDeleteItemsQuestion", "Delete the {0} items selected?"), items.Count);
            // The deletion starts only from the first button of the question window.
            MessageWindow.ShowQuestion(message, "Delete", button1Clicked: (s, e) =>
            {
                // The helper comes from the first item, and all items are handed to that helper's
                // storage in one call.
                IReportsHelper helper = reportsHelperFromReportItem(items[0]);
                ProgressWindow.Show();
                helper.DeleteItemsCompleted += (s1, e1) =>
                {
                    ProgressWindow.Hide();
                    if (e1.Error != null)
                        MessageWindow.ShowError(e1.Error, "Delete");
                };
                // The tree is not changed here; on failure the error is shown.
                helper.DeleteItems(items);
            });
        }

        /// <summary>The items copied or moved to a folder the user chooses in a folders dialog.</summary>
        private void copyOrMoveItems(List<ReportTreeItem> items, bool move)
        {
            // Nothing is asked for an empty list.
            if (items.Count == 0)
                return;
            // The list is stored in the field for the mode; the callback below reads that field
            // when the folder is chosen, and copyOrMoveTo clears it once the call completes.
            if (move) _itemsToMove = items; else _itemsToCopy = items;

            // A separate explorer shows the folder dialog, so this explorer's mode, toolbar and
            // DLG stay as they are; both share the same tree source.
            var dialog = new ReportsExplorer(MainPage);
            dialog.ShowFoldersDialog(move ? TalteVo.Translate("rsMoveTo", "Move to") : TalteVo.Translate("rsCopyTo", "Copy to"),
                folder => copyOrMoveTo(move ? _itemsToMove : _itemsToCopy, folder, move));
        }

        private void copyOrMoveTo(IEnumerable<ReportTreeItem> items, ReportTreeItem folder, bool move)
        {
            // The target folder itself and items with no parent (the root) are dropped from the
            // list. Example: moving [A, F] into F leaves [A]; when nothing is left no call is
            // made.
            var list = items == null ? new List<ReportTreeItem>() : items.Where(x => x != folder && x.Parent != null).ToList();
            if (list.Count == 0)
                return;

            // The helper follows the target folder's storage.
            IReportsHelper helper = reportsHelperFromReportItem(folder);
            ProgressWindow.Show();
            // The same handler serves moves and copies; on success the target folder is expanded
            // through its IsExpanded binding.
            EventHandler<CompletedEventArgs<IEnumerable<ReportTreeItem>>> completed = (s, e) =>
            {
                ProgressWindow.Hide();
                if (e.Error != null)
                    MessageWindow.ShowError(e.Error, move ? "Move" : "Copy");
                else
                    folder.IsExpanded = true;
                // The stored list is cleared after success or failure alike, ready for the next
                // operation.
                if (move) _itemsToMove = null; else _itemsToCopy = null;
            };
            if (move)
            {
                helper.MoveReportsCompleted += completed;
                helper.MoveReports(list, folder);
            }
            else
            {
                helper.CopyItemsCompleted += completed;
                helper.CopyItems(list, folder);
            }
        }

        /// <summary>Files chosen by the user put in the folder (a report definition as a report, others as resources).</summary>
        private void importItem(ReportTreeItem reportItem)
        {
            // A report stands for its parent folder; with no selection, or a non-folder without a
            // parent, nothing is imported.
            var folder = reportItem == null ? null : reportItem.IsFolder ? reportItem : reportItem.Parent;
            if (folder == null)
                return;
            // One file at a time, of any type.
            var ofd = new OpenFileDialog() { Filter = "All files (*.*)|*.*", FilterIndex = 1, Multiselect = false };
            if (ofd.ShowDialog() != true || ofd.File == null)
                return;
            // importFiles takes paths, which it is handed here as a one-element array.
            importFiles(folder, new[] { ofd.File.FullName });
        }

        private void importFiles(ReportTreeItem folder, IEnumerable<string> files)
        {
            IReportsHelper helper = reportsHelperFromReportItem(folder);
            // One handler serves every CreateItem call of the loop and only reports errors.
            helper.CreateItemCompleted += (s, e) =>
            {
                if (e.Error != null)
                    MessageWindow.ShowError(e.Error, "Import");
            };
            foreach (var file in files)
            {
                // The extension is taken without its dot and passed on as stored.
                string extension = Path.GetExtension(file).TrimStart('.');
                // "rdl" becomes an SSRS report, "rds" a data source, any other extension a
                // resource, compared without case. Example: "Sales.RDL" is saved as the SSRS
                // report "Sales" with extension "RDL"; "logo.png" as the resource "logo".
                var type = string.Equals(extension, "rdl", StringComparison.OrdinalIgnoreCase) ? ReportTreeItemType.SSRSReport
                    : string.Equals(extension, "rds", StringComparison.OrdinalIgnoreCase) ? ReportTreeItemType.DataSource : ReportTreeItemType.Resource;
                // Each file is read whole into memory and created in the folder under its name
                // without extension, with an empty description, using the folder's configuration.
                helper.CreateItem(folder, folder.ConfigurationID, Path.GetFileNameWithoutExtension(file), string.Empty, File.ReadAllBytes(file), type, false, false, false, extension);
            }
        }

        /// <summary>A snapshot of the report made now, or its execution snapshot brought up to date.</summary>
        private void snapshotsManagementCreateNewSnapshot(ReportTreeItem reportItem, bool executionSnapshot)
        {
            // Snapshots are SSRS features, so the SSRS helper is used whatever the item's storage.
            if (reportItem == null)
                return;
            var helper = new ReportsHelperSSRS();
            ProgressWindow.Show();
            // The same entry point serves two menu entries: true updates the execution snapshot,
            // false adds a history snapshot; both address the report by its path.
            if (executionSnapshot)
            {
                helper.UpdateReportExecutionSnapshotCompleted += (s, e) =>
                {
                    ProgressWindow.Hide();
                    if (e.Error != null) MessageWindow.ShowError(e.Error, "Update Execution Snapshot");
                    else TalteVo.NotifyBox(string.Format(TalteVo.Translate("rsExecutionSnapshotUpdated", "The execution snapshot of '{0}' has been updated."), reportItem.Path));
                };
                helper.UpdateReportExecutionSnapshot(reportItem.Path);
            }
            else
            {
                helper.CreateReportHistorySnapshotCompleted += (s, e) =>
                {
                    ProgressWindow.Hide();
                    if (e.Error != null) MessageWindow.ShowError(e.Error, "Create Snapshot");
                    else TalteVo.NotifyBox(string.Format(TalteVo.Translate("rsSnapshotCreated", "A snapshot of '{0}' has been created."), reportItem.Path));
                };
                helper.CreateReportHistorySnapshot(reportItem.Path);
            }
        }

        /// <summary>The data source dialog: a new shared data source in the folder, or the data source's definition changed.</summary>
        private void ShowDataSource(ReportTreeItem dataSourceItem, ReportTreeItem folderItem, DataSourceDefinition definition, Extension[] extensions, bool hideWindowsIntegrated)
        {
            // Used both for a new data source (no item, a folder) and for editing one (its item
            // and its current definition).
            var editor = new DataSourceEditor();
            // When extensions are given, the editor's source types are replaced by the visible
            // ones, each shown by its localized name when it has one and carrying its name in Tag.
            if (extensions != null && extensions.Length > 0)
            {
                editor.cbDatasourceSourceType.Items.Clear();
                foreach (var extension in extensions.Where(x => x.Visible))
                    editor.cbDatasourceSourceType.Items.Add(new ComboBoxItem() { Content = extension.LocalizedName ?? extension.Name, Tag = extension.Name });
            }
            if (hideWindowsIntegrated)
                editor.chkWindowsIntegratedSecurity.Visibility = Visibility.Collapsed;
            // The editor is filled only when editing; a new data source starts from the editor's
            // defaults.
            if (definition != null && dataSourceItem != null)
                editor.LoadDataSource(definition, dataSourceItem.DisplayName, dataSourceItem.Description, dataSourceItem.IsHidden);

            var wnd = new RadWindowEx(dataSourceItem == null ? TalteVo.Translate("rsNewDatasource", "New Data Source") : dataSourceItem.DisplayName,
                "/SilverlightRSC;component/Images/datasource.png", 600, 550, RadWindowEx.SystemButtons.OkCancel) { Content = editor };
            // Closing follows the same cancel-then-close pattern as ShowDialogWindow, with this
            // flag letting the final close through.
            bool saved = false;
            wnd.PreviewClosed += (s, e) =>
            {
                if (saved || wnd.DialogResult != true)
                    return;
                // An OK close is cancelled and its result reset so the window stays open while the
                // data source is checked and saved.
                e.Cancel = true;
                wnd.DialogResult = null;

                DataSourceDefinition dsd = editor.SaveDataSource();
                // When the editor still needs a password or has no name, the handler returns with
                // the close cancelled, leaving the user in the editor.
                if (editor.PasswordNeeded || editor.DatasourceName.IsNullOrEmpty())
                    return;

                var helper = new ReportsHelperSSRS();
                // One completion handler for create and update; on error the window stays open so
                // the input can be corrected.
                EventHandler<CompletedEventArgs> completed = (s1, e1) =>
                {
                    ProgressWindow.Hide();
                    if (e1.Error != null)
                    {
                        MessageWindow.ShowError(e1.Error, "Data Source");
                        return;
                    }
                    saved = true;
                    wnd.DialogResult = true;
                    wnd.Close();
                    // On success the folder that holds the data source is listed again: the folder
                    // given, or the edited item's parent.
                    var folder = folderItem ?? (dataSourceItem == null ? null : dataSourceItem.Parent);
                    if (folder != null)
                        helper.ListChildren(folder);
                };
                ProgressWindow.Show();
                if (dataSourceItem == null)
                {
                    helper.CreateDataSourceCompleted += completed;
                    // A new data source goes to the folder's path, or to "/" when there is no
                    // folder or its path is empty. Example: folder "/Sales" creates it under
                    // "/Sales".
                    helper.CreateDataSource(editor.DatasourceName, folderItem == null || folderItem.Path.IsNullOrEmpty() ? "/" : folderItem.Path, dsd);
                }
                else
                {
                    helper.SetDataSourceContentsCompleted += completed;
                    // An existing data source is updated by its path.
                    helper.SetDataSourceContents(dataSourceItem.Path, dsd);
                }
            };
            wnd.ShowDialog();
        }
        #endregion

        #region Context menu
        /// <summary>
        /// The translation key is "rs" followed by the operation's name, with the text as fallback;
        /// for example Refresh looks up "rsRefresh". The operation is the Tag, which
        /// ctrlContextMenu_ItemClick needs to run the entry.
        /// </summary>
        private static MenuItem Entry(ContextMenuOperations operation, string text, bool enabled = true)
        {
            return new MenuItem() { Text = TalteVo.Translate("rs" + operation, text), Tag = operation, IsEnabled = enabled };
        }

        /// <summary>
        /// A group has no Tag, so a click on its header runs nothing; only its sub-entries do.
        /// </summary>
        private static MenuItem Group(string text, params MenuItem[] items)
        {
            var group = new MenuItem() { Text = text };
            foreach (var item in items)
                group.SubItems.Add(item);
            return group;
        }

        /// <summary>
        /// A separator carries no Tag either, so clicks on it are ignored.
        /// </summary>
        private static MenuItem Separator()
        {
            return new MenuItem() { IsSeparator = true };
        }

        /// <summary>The entries for the item as its kind and the user's rights allow.</summary>
        private MenuItemsCollection BuildContextMenu(ReportTreeItem item)
        {
            // The root and server node, folders, data sources and everything else each get their
            // own entries; rights on the item decide which entries are enabled, not which are
            // shown.
            var menu = new MenuItemsCollection();
            // Entries that only a report server supports are added only when the application's
            // storage is the report server.
            bool server = App.TheApp.ReportsStorage == App.ReportsStorageEnum.ReportServer;

            if (item.IsRoot || item.Type == ReportTreeItemType.Server)
            {
                menu.Add(Entry(ContextMenuOperations.Refresh, "Refresh"));
                menu.Add(Entry(ContextMenuOperations.NewFolder, "New Folder", item.CanCreateFolder));
                // Without the server entries that follow, the root's menu ends on this separator;
                // the list goes through NormalizeMenuSeparators before it is returned.
                menu.Add(Separator());
                if (server)
                {
                    menu.Add(Entry(ContextMenuOperations.SharedSchedules, "Shared Schedules"));
                    menu.Add(Entry(ContextMenuOperations.MySubscriptions, "My Subscriptions"));
                    menu.Add(Entry(ContextMenuOperations.SystemSecurity, "System Security", item.CanUpdateSystemSecurityPolicies));
                    menu.Add(Entry(ContextMenuOperations.SystemRoles, "System Roles", item.CanUpdateSystemSecurityPolicies));
                    menu.Add(Entry(ContextMenuOperations.ItemRoles, "Item Roles", item.CanUpdateSystemSecurityPolicies));
                    menu.Add(Entry(ContextMenuOperations.SystemSettings, "System Settings", item.CanUpdateSystemProperties));
                }
            }
            else if (item.IsFolder)
            {
                menu.Add(Entry(ContextMenuOperations.Refresh, "Refresh"));
                // Data Source is enabled only on a report server and when the folder allows
                // creating reports; the other new items need the folder's create rights.
                menu.Add(Group(TalteVo.Translate("rsNew", "New"),
                    Entry(ContextMenuOperations.NewFolder, "Folder", item.CanCreateFolder),
                    Entry(ContextMenuOperations.NewSSRSReport, "SSRS Report", item.CanCreateReport),
                    Entry(ContextMenuOperations.NewSSRSReportBuilder, "Report Builder Report", item.CanCreateReport),
                    Entry(ContextMenuOperations.NewOLAPReport, "OLAP Report", item.CanCreateResource),
                    Entry(ContextMenuOperations.NewBICReport, "Ad-hoc Report", item.CanCreateResource),
                    Entry(ContextMenuOperations.NewDashboard, "Dashboard", item.CanCreateResource),
                    Entry(ContextMenuOperations.NewDataMining, "Data Mining", item.CanCreateResource),
                    Entry(ContextMenuOperations.NewDatasource, "Data Source", server && item.CanCreateReport),
                    Entry(ContextMenuOperations.AddWebLink, "Web Link", item.CanCreateResource)));
                menu.Add(Entry(ContextMenuOperations.ImportItem, "Import", item.CanCreateResource));
                menu.Add(Separator());
                menu.Add(Entry(ContextMenuOperations.Rename, "Rename", item.CanModifyFolder));
                menu.Add(Entry(ContextMenuOperations.ChangeDescription, "Change Description", item.CanModifyFolder));
                menu.Add(Entry(ContextMenuOperations.DeleteItem, "Delete", item.CanDeleteFolder));
                menu.Add(Entry(ContextMenuOperations.CopyItem, "Copy"));
                menu.Add(Entry(ContextMenuOperations.MoveItem, "Move", item.CanDeleteFolder));
                menu.Add(Separator());
                // One entry toggles the folder: Collapse when it is expanded, Expand when not.
                menu.Add(Entry(item.IsExpanded ? ContextMenuOperations.Collapse : ContextMenuOperations.Expand, item.IsExpanded ? "Collapse" : "Expand"));
                menu.Add(Entry(ContextMenuOperations.ShowHiddenItems, "Show Hidden Items"));
                menu.Add(Entry(ContextMenuOperations.CreateBackup, "Create Backup"));
                if (server)
                    menu.Add(Entry(ContextMenuOperations.ItemSecurity, "Security", item.CanUpdateSecurityPolicies));
                menu.Add(Entry(ContextMenuOperations.Properties, "Properties"));
            }
            else if (item.Type == ReportTreeItemType.DataSource || item.Type == ReportTreeItemType.Datasource)
            {
                menu.Add(Entry(ContextMenuOperations.EditDataSource, "Edit", item.CanUpdate));
                menu.Add(Entry(ContextMenuOperations.EnableDataSource, "Enable", item.CanUpdate));
                menu.Add(Entry(ContextMenuOperations.DisableDataSource, "Disable", item.CanUpdate));
                menu.Add(Entry(ContextMenuOperations.RefreshDataSource, "Refresh"));
                menu.Add(Entry(ContextMenuOperations.ListDependentItems, "Dependent Items"));
                menu.Add(Entry(ContextMenuOperations.ListSubscriptionsUsingThisDatasource, "Subscriptions Using This Data Source"));
                menu.Add(Separator());
                menu.Add(Entry(ContextMenuOperations.Rename, "Rename", item.CanUpdate));
                menu.Add(Entry(ContextMenuOperations.DeleteItem, "Delete", item.CanDelete));
                menu.Add(Entry(ContextMenuOperations.MoveItem, "Move", item.CanDelete));
                menu.Add(Entry(ContextMenuOperations.ItemSecurity, "Security", item.CanUpdateSecurityPolicies));
            }
            else
            {
                // Reports of any of these kinds, linked reports included, get the server-only
                // report entries below.
                bool report = item.Type == ReportTreeItemType.SSRSReport || item.Type == ReportTreeItemType.Report || item.Type == ReportTreeItemType.RdlFile || item.IsLinkedReport;
                menu.Add(Entry(ContextMenuOperations.OpenItem, "Open", item.CanRead));
                menu.Add(Entry(ContextMenuOperations.OpenItemInNewTab, "Open in New Tab", item.CanRead));
                menu.Add(Entry(ContextMenuOperations.ViewInReportsPreviewer, "View in Reports Previewer", item.CanRead));
                menu.Add(Separator());
                if (report && server)
                {
                    menu.Add(Entry(ContextMenuOperations.EditReport, "Edit", item.CanModifyReport));
                    menu.Add(Entry(ContextMenuOperations.EditInReportBuilder, "Edit in Report Builder", item.CanModifyReport));
                    menu.Add(Entry(ContextMenuOperations.EditReportDefintion, "Edit Definition", item.CanModifyReport));
                    menu.Add(Entry(ContextMenuOperations.DataSources, "Data Sources", item.CanModifyReport));
                }
                menu.Add(Entry(ContextMenuOperations.Rename, "Rename", item.CanUpdate));
                menu.Add(Entry(ContextMenuOperations.ChangeDescription, "Change Description", item.CanUpdate));
                menu.Add(Entry(ContextMenuOperations.DeleteItem, "Delete", item.CanDelete));
                menu.Add(Entry(ContextMenuOperations.CopyItem, "Copy", item.CanRead));
                menu.Add(Entry(ContextMenuOperations.MoveItem, "Move", item.CanDelete));
                menu.Add(Entry(ContextMenuOperations.ExportItem, "Export", item.CanRead));
                menu.Add(Entry(ContextMenuOperations.CopyLink, "Copy Link"));
                // The entry shows or hides the item depending on its IsHidden flag.
                menu.Add(Entry(item.IsHidden ? ContextMenuOperations.ShowItemInListView : ContextMenuOperations.HideItemInListView, item.IsHidden ? "Show in List View" : "Hide in List View", item.CanUpdate));
                menu.Add(Entry(item.IsDefault ? ContextMenuOperations.ClearDefaultReport : ContextMenuOperations.SetAsDefaultReport, item.IsDefault ? "Clear Default Report" : "Set as Default Report"));
                menu.Add(Entry(ContextMenuOperations.AddToFavorites, "Add to Favorites"));
                if (report && server)
                {
                    // A linked report is created in the report's folder, so the entry needs that
                    // folder's right to create reports.
                    menu.Add(Entry(ContextMenuOperations.CreateLinkedReport, "Create Linked Report", item.Parent != null && item.Parent.CanCreateReport));
                    menu.Add(Separator());
                    menu.Add(Group(TalteVo.Translate("rsSubscriptions", "Subscriptions"),
                        Entry(ContextMenuOperations.ReportSubscriptions, "Report Subscriptions"),
                        Entry(ContextMenuOperations.Subscriptions, "Subscriptions"),
                        Entry(ContextMenuOperations.CreateSubscription, "Send by E-mail"),
                        Entry(ContextMenuOperations.CreateDataDrivenSubscription, "New Data-Driven Subscription")));
                    menu.Add(Group(TalteVo.Translate("rsSnapshotsManagement", "Snapshots"),
                        Entry(ContextMenuOperations.SnapshotsManagementCreateNewSnapshot, "Create New Snapshot"),
                        Entry(ContextMenuOperations.SnapshotsManagementUpdateExecutionSnapshot, "Update Execution Snapshot"),
                        Entry(ContextMenuOperations.SnapshotsManagementListSnapshotsHistory, "Snapshots History"),
                        Entry(ContextMenuOperations.SnapshotsManagementGetExecutionOptions, "Execution Options"),
                        Entry(ContextMenuOperations.SnapshotsManagementSetExecutionToSnapshot, "Run from Snapshots"),
                        Entry(ContextMenuOperations.SnapshotsManagementSetExecutionToRealTime, "Run Live"),
                        Entry(ContextMenuOperations.SnapshotsManagementGetReportHistoryLimit, "History Limit"),
                        Entry(ContextMenuOperations.SnapshotsManagementSetReportHistoryLimit, "Set History Limit"),
                        Entry(ContextMenuOperations.SnapshotsManagementGetReportHistoryOptions, "History Options"),
                        Entry(ContextMenuOperations.SnapshotsManagementEnableManualSnapshots, "Enable Manual Snapshots"),
                        Entry(ContextMenuOperations.SnapshotsManagementDisableManualSnapshots, "Disable Manual Snapshots")));
                    menu.Add(Group(TalteVo.Translate("rsCacheOptions", "Cache"),
                        Entry(ContextMenuOperations.CacheOptionsGetCacheOptions, "Cache Options"),
                        Entry(ContextMenuOperations.CacheOptionsGetExecutionOptions, "Execution Options"),
                        Entry(ContextMenuOperations.CacheOptionsSetCachingOn, "Caching On"),
                        Entry(ContextMenuOperations.CacheOptionsSetCachingOff, "Caching Off"),
                        Entry(ContextMenuOperations.CacheOptionsSetExecutionToRealTime, "Run Live"),
                        Entry(ContextMenuOperations.CacheOptionsSetExecutionToSnapshot, "Run from Snapshots on a Shared Schedule"),
                        Entry(ContextMenuOperations.CacheOptionsClearReportCache, "Clear Cache")));
                    menu.Add(Entry(ContextMenuOperations.ListDependentItems, "Dependent Items"));
                }
                if (server)
                    menu.Add(Entry(ContextMenuOperations.ItemSecurity, "Security", item.CanUpdateSecurityPolicies));
                menu.Add(Entry(ContextMenuOperations.Properties, "Properties"));
            }
            menu.NormalizeMenuSeparators();
            return menu;
        }

        private void ctrlContextMenu_Opening(object sender, RoutedEventArgs e)
        {
            // The item is captured when the menu opens, so a click runs on that item even if the
            // selection changes while the menu is open.
            _contextMenuItem = this.SelectedItem;
            // With nothing selected the menu has no entries.
            ctrlContextMenu.ItemsSource = _contextMenuItem == null ? null : BuildContextMenu(_contextMenuItem);
        }

        private void ctrlContextMenu_ItemClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            var radItem = e.OriginalSource as RadMenuItem;
            var menuItem = radItem == null ? null : radItem.DataContext as MenuItem;
            // Clicks on disabled entries, groups, separators and entries without a
            // ContextMenuOperations tag do nothing.
            if (menuItem == null || !(menuItem.Tag is ContextMenuOperations) || !menuItem.IsEnabled)
                return;
            // The captured item is used, or the current selection when none was captured.
            RunContextMenuOperation((ContextMenuOperations)menuItem.Tag, _contextMenuItem ?? this.SelectedItem);
        }

        /// <summary>The operation of a menu entry: the listeners first (the host opens and creates items), then the explorer's own.</summary>
        private void RunContextMenuOperation(ContextMenuOperations operation, ReportTreeItem item)
        {
            // Listeners get the operation first; one that sets Handled keeps the explorer from
            // running it.
            var args = new HandledEventArgs<ContextMenuOperations>(operation, false);
            if (ContextMenuItemClicked != null)
                ContextMenuItemClicked(this, args);
            // An operation with no item is left to the listeners.
            if (args.Handled || item == null)
                return;

            switch (operation)
            {
                // Opening is passed to the host through ItemDoubleClicked, as a double click
                // would.
                case ContextMenuOperations.OpenItem:
                    if (ItemDoubleClicked != null) ItemDoubleClicked(this, ItemDoubleClicked.CreateEventArgs(item));
                    break;
                case ContextMenuOperations.Rename: RenameItem(item); break;
                case ContextMenuOperations.ChangeDescription: changeDescription(item); break;
                case ContextMenuOperations.NewFolder: CreateFolder(item); break;
                // New items go in the item when it is a folder, otherwise in its parent.
                case ContextMenuOperations.NewDatasource: newDatasource(item.IsFolder ? item : item.Parent); break;
                case ContextMenuOperations.AddWebLink: addWebLink(item.IsFolder ? item : item.Parent); break;
                case ContextMenuOperations.Refresh: RefreshFolder(); break;
                case ContextMenuOperations.ImportItem: importItem(item); break;
                case ContextMenuOperations.ExportItem: exportItem(item); break;
                case ContextMenuOperations.ChangeDatasource:
                case ContextMenuOperations.DataSources: showChangeDataSourcesEditor(null, item); break;
                // The tree's selection is used; when it is empty the menu's item alone. Example:
                // three rows selected and right-clicked deletes all three.
                case ContextMenuOperations.DeleteItem: deleteItems(this.getSelectedItems(false).DefaultIfEmpty(item).ToList()); break;
                case ContextMenuOperations.CopyItem: copyOrMoveItems(this.getSelectedItems(false).DefaultIfEmpty(item).ToList(), false); break;
                case ContextMenuOperations.MoveItem: copyOrMoveItems(this.getSelectedItems(false).DefaultIfEmpty(item).ToList(), true); break;
                case ContextMenuOperations.ShowHiddenItems: showHiddenItems(); break;
                case ContextMenuOperations.ShowItemInListView: showItemInListView(item); break;
                case ContextMenuOperations.HideItemInListView: hideItemInListView(item); break;
                // The item and its row are both set; the row is null while a parent is collapsed,
                // and the item's flag then opens it through the binding once the row exists.
                case ContextMenuOperations.Expand: item.IsExpanded = true; var expand = getItemByPath(item); if (expand != null) expand.IsExpanded = true; break;
                case ContextMenuOperations.Collapse: item.IsExpanded = false; var collapse = getItemByPath(item); if (collapse != null) collapse.IsExpanded = false; break;
                case ContextMenuOperations.CopyLink: copyLink(item); break;
                case ContextMenuOperations.SetAsDefaultReport: setAsDefaultReport(item); break;
                case ContextMenuOperations.ClearDefaultReport: clearDefaultReport(); break;
                case ContextMenuOperations.EnableDataSource: enableDatasource(item); break;
                case ContextMenuOperations.DisableDataSource: disableDatasource(item); break;
                case ContextMenuOperations.EditDataSource: editDataSource(item); break;
                case ContextMenuOperations.RefreshDataSource:
                    // The data source's children are cleared, and the item becomes load-on-demand
                    // again only when DataSourceDescendantsLoadOnDemand returns false.
                    item.Children.Clear();
                    item.IsLoadOnDemandEnabled = !DataSourceDescendantsLoadOnDemand(item);
                    break;
                case ContextMenuOperations.SharedSchedules: showSchedulesEditor(); break;
                case ContextMenuOperations.MySubscriptions: showSubscriptionsEditor(); break;
                case ContextMenuOperations.Subscriptions: showSubscriptions(); break;
                case ContextMenuOperations.ReportSubscriptions: showSubscriptionsEditor(item); break;
                case ContextMenuOperations.CreateSubscription: subscribeReport(); break;
                case ContextMenuOperations.CreateDataDrivenSubscription: showSubscriptionsEditor(item, SubscriptionsEditorModeEnum.CreateDataDriven); break;
                case ContextMenuOperations.ItemRoles: showRolesEditor(true); break;
                case ContextMenuOperations.SystemRoles: showRolesEditor(false); break;
                case ContextMenuOperations.ItemSecurity: showSecurityEditor(item, true); break;
                case ContextMenuOperations.SystemSecurity: showSecurityEditor(item, false); break;
                case ContextMenuOperations.AddToFavorites: addToFavorites(item); break;
                case ContextMenuOperations.CreateLinkedReport: createLinkedReport(item); break;
                case ContextMenuOperations.ListDependentItems: listDependentItems(item); break;
                case ContextMenuOperations.ListSubscriptionsUsingThisDatasource: listSubscriptionsUsingThisDatasource(item); break;
                case ContextMenuOperations.CreateBackup: createBackup(item); break;
                case ContextMenuOperations.Properties: showProperties(item); break;
                case ContextMenuOperations.EditInReportBuilder: editInReportBuilder(item); break;
                case ContextMenuOperations.EditReportDefintion: editReportDefintion(item); break;
                case ContextMenuOperations.SystemSettings: showSystemSettings(item); break;
                case ContextMenuOperations.SnapshotsManagementCreateNewSnapshot: snapshotsManagementCreateNewSnapshot(item, false); break;
                case ContextMenuOperations.SnapshotsManagementUpdateExecutionSnapshot: snapshotsManagementCreateNewSnapshot(item, true); break;
                case ContextMenuOperations.SnapshotsManagementListSnapshotsHistory:
                case ContextMenuOperations.SnapshotsManagementShowSnapshot:
                case ContextMenuOperations.SnapshotsManagementShowSnapshotParameters:
                // These four operations all go to the same report history view.
                case ContextMenuOperations.SnapshotsManagementDeleteSnapshot: reportHistory(); break;
                case ContextMenuOperations.SnapshotsManagementGetExecutionOptions: snapshotsManagementGetExecutionOptions(item); break;
                case ContextMenuOperations.SnapshotsManagementSetExecutionToSnapshot: snapshotsManagementSetExecutionToSnapshot(item); break;
                case ContextMenuOperations.SnapshotsManagementSetExecutionToRealTime: snapshotsManagementSetExecutionToRealTime(item); break;
                case ContextMenuOperations.SnapshotsManagementGetReportHistoryLimit: snapshotsManagementGetReportHistoryLimit(item); break;
                case ContextMenuOperations.SnapshotsManagementSetReportHistoryLimit: snapshotsManagementSetReportHistoryLimit(item); break;
                case ContextMenuOperations.SnapshotsManagementGetReportHistoryOptions: snapshotsManagementGetReportHistoryOptions(item); break;
                case ContextMenuOperations.SnapshotsManagementEnableManualSnapshots: snapshotsManagementEnableManualSnapshots(item); break;
                case ContextMenuOperations.SnapshotsManagementDisableManualSnapshots: snapshotsManagementDisableManualSnapshots(item); break;
                case ContextMenuOperations.CacheOptionsClearReportCache: cacheOptionsClearReportCache(item); break;
                case ContextMenuOperations.CacheOptionsGetCacheOptions: cacheOptionsGetCacheOptions(item); break;
                case ContextMenuOperations.CacheOptionsGetExecutionOptions: cacheOptionsGetExecutionOptions(item); break;
                case ContextMenuOperations.CacheOptionsSetCachingOn: cacheOptionsSetCachingOn(item); break;
                case ContextMenuOperations.CacheOptionsSetCachingOff: cacheOptionsSetCachingOff(item); break;
                case ContextMenuOperations.CacheOptionsSetExecutionToRealTime: cacheOptionsSetExecutionToRealTime(item); break;
                case ContextMenuOperations.CacheOptionsSetExecutionToSnapshot: cacheOptionsSetExecutionToSnapshot(item); break;
            }
        }
        #endregion

        #region Drag and drop
        /// <summary>A drag in the tree starts only with items the user may move (delete from their folder).</summary>
        private void ctrlReportsTreeView_PreviewDragStarted(object sender, RadTreeViewDragEventArgs e)
        {
            // Cancelling here keeps the root and items the user may not delete from being dragged;
            // one such item stops the whole drag.
            if (e.DraggedItems.OfType<ReportTreeItem>().Any(x => x.IsRoot || !x.CanDelete))
                e.Handled = true;
        }

        /// <summary>Items dropped on a folder (or an item of it) are moved there, copied with Control held; the tree reorders nothing itself.</summary>
        private void ctrlReportsTreeView_PreviewDragEnded(object sender, RadTreeViewDragEndedEventArgs e)
        {
            // The tree's own drop is always cancelled, so items change place only through the
            // storage call below.
            e.Handled = true;
            var target = e.TargetDropItem == null ? null : e.TargetDropItem.Item as ReportTreeItem;
            // Dropping inside a folder targets that folder; dropping before or after a folder, or
            // on any other item, targets the target's parent. Example: a drop on report "Q1" in
            // "/Sales" goes to "/Sales".
            var folder = target == null ? null : target.IsFolder && e.DropPosition == DropPosition.Inside ? target : target.Parent;
            if (folder == null || e.IsCanceled)
                return;
            // Items already in the target folder are skipped, and a drop with none left makes no
            // call.
            var items = e.DraggedItems.OfType<ReportTreeItem>().Where(x => x.Parent != folder).ToList();
            if (items.Count > 0)
                copyOrMoveTo(items, folder, !_CtrlIsDown);
        }

        private void ctrlReportsTreeView_OnDragQueryEvent(object sender, DragDropQueryEventArgs e)
        {
            var items = e.Options.Payload as IEnumerable<object>;
            // A drag is accepted only when its payload holds report items and none of them is the
            // root.
            e.QueryResult = items != null && items.OfType<ReportTreeItem>().Any() && items.OfType<ReportTreeItem>().All(x => !x.IsRoot);
            e.Handled = true;
        }

        /// <summary>A drag out of the explorer finished: its folders are listed again where items left them.</summary>
        private void ctrlReportsTreeView_OnDragInfoEvent(object sender, DragDropEventArgs e)
        {
            // Runs on the source side when a drag it started has completed.
            if (e.Options.Status != DragStatus.DragComplete)
                return;
            var items = e.Options.Payload as IEnumerable<object>;
            // A copy (Control held) leaves the source folders unchanged, so nothing is listed
            // again.
            if (items == null || _CtrlIsDown)
                return;
            // Each source folder is listed once, however many of its items were dragged; Distinct
            // runs before ToList.
            foreach (var parent in items.OfType<ReportTreeItem>().Select(x => x.Parent).Where(x => x != null).Distinct().ToList())
                reportsHelperFromReportItem(parent).ListChildren(parent);
        }

        private void ctrlReportsTreeView_OnDropQueryEvent(object sender, DragDropQueryEventArgs e)
        {
            // The destination may be a row or an element inside one, so the row is looked up from
            // it.
            var container = e.Options.Destination as RadTreeViewItem ?? (e.Options.Destination == null ? null : e.Options.Destination.ParentOfType<RadTreeViewItem>());
            var target = container == null ? null : container.Item as ReportTreeItem;
            var folder = target == null ? null : target.IsFolder ? target : target.Parent;
            // A drop is accepted on a folder, or on an item of a folder, that allows creating a
            // report, a resource or a folder.
            e.QueryResult = folder != null && (folder.CanCreateReport || folder.CanCreateResource || folder.CanCreateFolder);
            e.Handled = true;
        }

        /// <summary>Items of another explorer dropped here are copied (or moved) to the folder under the pointer.</summary>
        private void ctrlReportsTreeView_OnDropInfoEvent(object sender, DragDropEventArgs e)
        {
            // Drops whose source is inside this explorer are skipped; PreviewDragEnded handles
            // those.
            if (e.Options.Status != DragStatus.DropComplete || e.Options.Source == null || e.Options.Source.ParentOfType<ReportsExplorer>() == this)
                return;
            var container = e.Options.Destination as RadTreeViewItem ?? (e.Options.Destination == null ? null : e.Options.Destination.ParentOfType<RadTreeViewItem>());
            var target = container == null ? null : container.Item as ReportTreeItem;
            var folder = target == null ? null : target.IsFolder ? target : target.Parent;
            var items = e.Options.Payload as IEnumerable<object>;
            // With Control held the items are copied, otherwise moved, into the folder under the
            // pointer.
            if (folder != null && items != null)
                copyOrMoveTo(items.OfType<ReportTreeItem>().ToList(), folder, !_CtrlIsDown);
        }

        /// <summary>The folder under the pointer of a drag from outside the application (files).</summary>
        private ReportTreeItem dropFolder(DragEventArgs e)
        {
            // Walks up from the element under the pointer to its row; a report row stands for its
            // parent folder.
            var container = (e.OriginalSource as DependencyObject).ParentOfType<RadTreeViewItem>();
            var target = container == null ? null : container.Item as ReportTreeItem;
            return target == null ? null : target.IsFolder ? target : target.Parent;
        }

        private void ctrlReportsTreeView_DragEnter(object sender, DragEventArgs e)
        {
            // The current selection is kept so DragLeave can restore it after DragOver has moved
            // it.
            _dragOverSelection = this.SelectedItem;
            ctrlReportsTreeView_DragOver(sender, e);
        }

        /// <summary>Files can be dropped on a folder the user may add to, which shows selected meanwhile.</summary>
        private void ctrlReportsTreeView_DragOver(object sender, DragEventArgs e)
        {
            // Only file drops are considered; any other data gets no folder and no effect.
            var folder = e.Data.GetDataPresent(DataFormats.FileDrop) ? dropFolder(e) : null;
            // A folder where the user may create resources shows the copy effect; everything else
            // shows no drop.
            e.Effects = folder != null && folder.CanCreateResource ? DragDropEffects.Copy : DragDropEffects.None;
            e.Handled = true;
            var container = folder == null ? null : getItemByPath(folder);
            // The folder's row is selected as feedback, and only when it has a row.
            if (container != null)
                container.IsSelected = true;
        }

        /// <summary>The drag left the tree: the selection it had before comes back.</summary>
        private void ctrlReportsTreeView_DragLeave(object sender, DragEventArgs e)
        {
            // When the saved item has no row any more, the selection is left as the drag left it.
            var container = _dragOverSelection == null ? null : getItemByPath(_dragOverSelection);
            if (container != null)
                container.IsSelected = true;
        }

        /// <summary>Files dropped on a folder are put in it.</summary>
        private void ctrlReportsTreeView_Drop(object sender, DragEventArgs e)
        {
            var folder = dropFolder(e);
            var files = e.Data.GetData(DataFormats.FileDrop) as string[];
            // The drop is ignored without a folder, without file data, or without the right to
            // create resources there.
            if (folder == null || files == null || !folder.CanCreateResource)
                return;
            e.Handled = true;
            // File.Exists is false for directories, so folders dropped with the files are skipped.
            importFiles(folder, files.Where(File.Exists));
        }
        #endregion
    }
}
