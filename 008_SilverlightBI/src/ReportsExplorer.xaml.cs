/*
 * Declares the public surface and private state of a user control that shows report items in a
 * Telerik tree. Visibility properties pass straight through to named layout elements and toolbar
 * buttons. The drag-drop flags attach or detach event handlers on the tree. Setting ItemsSource
 * first calls SetDefaultExpandedItems, then installs a filter delegate, then assigns the items.
 * The filter reads ShowHiddenItems, ReportType and Extension each time it runs, so later changes
 * to those fields affect later filtering. CanSave, EndPointPath and ServerVersion are worked out
 * from the current selection and the endpoint address each time they are read.
 */
using System.Collections.Generic;
using System.ComponentModel;
using SilverlightBI.Library;
using TeltaTia;
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;
using System.Text.RegularExpressions;
using System.Windows.Browser;
using SilverlightBI.Helpers;
using System.IO;
using Telerik.Windows;

namespace SilverlightBI
{
    public partial class ReportsExplorer : UserControl, INotifyPropertyChanged
    {
        #region Interface

        public IOpenSave MainPage;
        public Object ObjectState { get; set; }
        public IViewer Viewer { get; set; }
        /// <summary>
        /// Each of these visibility properties reads and writes the element's own Visibility, with
        /// no backing field. What is read back is always the element's current state.
        /// </summary>
        public Visibility ToolbarVisibility
        {
            get { return this.ctrlToolbar.Visibility; }
            set { this.ctrlToolbar.Visibility = value; }
        }

        public Visibility SearchPanelVisibility
        {
            get { return this.SearchLayout.Visibility; }
            set { this.SearchLayout.Visibility = value; }
        }

        public Visibility FolderPathVisibility
        {
            get { return this.FolderPathLayout.Visibility; }
            set { this.FolderPathLayout.Visibility = value; }
        }

        public Visibility ReportInfoVisibility
        {
            get { return this.ReportInfoLayout.Visibility; }
            set { this.ReportInfoLayout.Visibility = value; }
        }

        /// <summary>
        /// The setter is what applies the template. Assigning this backing field directly would not
        /// change the tree's ItemTemplate.
        /// </summary>
        private TreeViewItemTemplateType _TreeViewItemTemplateType;
        public TreeViewItemTemplateType TreeViewItemTemplateType
        {
            get
            {
                return _TreeViewItemTemplateType;
            }
            set
            {
                _TreeViewItemTemplateType = value;

                // Only RadDragSourceItemTemplate selects the drag-source template, and every other
                // value falls back to RadTreeViewItemTemplate. If a resource key is missing or
                // holds another type, the as-cast gives the tree a null ItemTemplate.
                if (_TreeViewItemTemplateType == TreeViewItemTemplateType.RadDragSourceItemTemplate)
                {
                    this.ctrlReportsTreeView.ItemTemplate = this.Resources["RadDragSourceItemTemplate"] as Telerik.Windows.Controls.HierarchicalDataTemplate;
                }
                else
                {
                    this.ctrlReportsTreeView.ItemTemplate = this.Resources["RadTreeViewItemTemplate"] as Telerik.Windows.Controls.HierarchicalDataTemplate;
                }
            }
        }

        /// <summary>
        /// The ItemsSource filter delegate reads this field on every evaluation rather than
        /// capturing it once. While it is false, any item with IsHidden set is rejected before the
        /// type checks run.
        /// </summary>
        private bool ShowHiddenItems = false;

        /// <summary>
        /// This controls drags within the tree through the Telerik drag-drop manager.
        /// IsDragDropOutsideEnabled handles drops through the framework's own drag events.
        /// </summary>
        public bool IsDragDropInsideEnabled
        {
            get
            {
                return this.ctrlReportsTreeView.IsDragDropEnabled;
            }
            set
            {
                this.ctrlReportsTreeView.IsDragDropEnabled = value;

                if (value)
                {
                    this.ctrlReportsTreeView.PreviewDragStarted += ctrlReportsTreeView_PreviewDragStarted;
                    this.ctrlReportsTreeView.PreviewDragEnded += ctrlReportsTreeView_PreviewDragEnded;

                    // Passing true as the last argument registers the handler with
                    // handledEventsToo. The handler still runs when another handler has already
                    // marked the routed event handled.
                    this.ctrlReportsTreeView.AddHandler(RadDragAndDropManager.DragQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.ctrlReportsTreeView_OnDragQueryEvent), true);
                    this.ctrlReportsTreeView.AddHandler(RadDragAndDropManager.DragInfoEvent, new EventHandler<DragDropEventArgs>(this.ctrlReportsTreeView_OnDragInfoEvent), true);
                    this.ctrlReportsTreeView.AddHandler(RadDragAndDropManager.DropQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.ctrlReportsTreeView_OnDropQueryEvent), true);
                    this.ctrlReportsTreeView.AddHandler(RadDragAndDropManager.DropInfoEvent, new EventHandler<DragDropEventArgs>(this.ctrlReportsTreeView_OnDropInfoEvent), true);
                }
                else
                {
                    this.ctrlReportsTreeView.PreviewDragStarted -= ctrlReportsTreeView_PreviewDragStarted;
                    this.ctrlReportsTreeView.PreviewDragEnded -= ctrlReportsTreeView_PreviewDragEnded;

                    // Removal works with a freshly created delegate because delegates to the same
                    // instance method on the same target compare equal.
                    this.ctrlReportsTreeView.RemoveHandler(RadDragAndDropManager.DragQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.ctrlReportsTreeView_OnDragQueryEvent));
                    this.ctrlReportsTreeView.RemoveHandler(RadDragAndDropManager.DragInfoEvent, new EventHandler<DragDropEventArgs>(this.ctrlReportsTreeView_OnDragInfoEvent));
                    this.ctrlReportsTreeView.RemoveHandler(RadDragAndDropManager.DropQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.ctrlReportsTreeView_OnDropQueryEvent));
                    this.ctrlReportsTreeView.RemoveHandler(RadDragAndDropManager.DropInfoEvent, new EventHandler<DragDropEventArgs>(this.ctrlReportsTreeView_OnDropInfoEvent));
                }
            }
        }

        public bool IsDragDropOutsideEnabled
        {
            get
            {
                return this.ctrlReportsTreeView.AllowDrop;
            }
            set
            {
                // AllowDrop and the four handlers are switched together, so the tree only accepts
                // a drop while the handlers that process it are attached.
                this.ctrlReportsTreeView.AllowDrop = value;

                if (value)
                {
                    this.ctrlReportsTreeView.DragEnter += ctrlReportsTreeView_DragEnter;
                    this.ctrlReportsTreeView.DragOver += ctrlReportsTreeView_DragOver;
                    this.ctrlReportsTreeView.DragLeave += ctrlReportsTreeView_DragLeave;
                    this.ctrlReportsTreeView.Drop += ctrlReportsTreeView_Drop;
                }
                else
                {
                    this.ctrlReportsTreeView.DragEnter -= ctrlReportsTreeView_DragEnter;
                    this.ctrlReportsTreeView.DragOver -= ctrlReportsTreeView_DragOver;
                    this.ctrlReportsTreeView.DragLeave -= ctrlReportsTreeView_DragLeave;
                    this.ctrlReportsTreeView.Drop -= ctrlReportsTreeView_Drop;
                }
            }
        }

        public IEnumerable<ReportTreeItem> ItemsSource
        {
            // The getter returns null when the tree's current source is not an
            // IEnumerable<ReportTreeItem>.
            get { return this.ctrlReportsTreeView.ItemsSource as IEnumerable<ReportTreeItem>; }
            set
            {
                this.SetDefaultExpandedItems();

                // The filter object lives in the control's resources. If the key resolves to
                // nothing, no filter is set and the items are assigned unfiltered.
                ReportTreeItemFilter holder = this.Resources["ReportTreeItemFilter"] as ReportTreeItemFilter;
                if (holder != null)
                    holder.Filter = delegate(object x)
                    {
                        ReportTreeItem rti = x as ReportTreeItem;

                        if (!this.ShowHiddenItems && rti.IsHidden)
                            return false;

                        // Folders always pass so the tree stays navigable. DirectoryOnly, Default
                        // (the explorer's own) and All let every non-hidden item through, and any
                        // other ReportType keeps items whose type or extension matches. For example,
                        // with Extension "XLSX", an item with extension "xlsx" passes, because the
                        // comparison ignores case.
                        return this.ReportType.IsIn(ReportTreeItemType.DirectoryOnly, ReportTreeItemType.Default, ReportTreeItemType.All)
                                || rti.IsFolder
                                || rti.Type == this.ReportType
                                || rti.Extension.EqualsX(this.Extension, StringComparison.OrdinalIgnoreCase);
                    };
                this.ctrlReportsTreeView.ItemsSource = value;
            }
        }

        public string InitialFolder { get; set; }

        /// <summary>
        /// This returns an empty string unless exactly one item is selected. In that case it
        /// returns the text shown in tbFolderPath, so the result is only as current as that text
        /// box.
        /// </summary>
        public string SelectedFolderPath
        {
            get
            {
                var items = this.getSelectedItems(true);

                if (items.Count == 0 || items.Count > 1) 
                    return string.Empty;

                return this.tbFolderPath.Text;
            }
        }

        /// <summary>
        /// This reads the tree's single SelectedItem directly, while SelectedItems goes through
        /// getSelectedItems.
        /// </summary>
        public ReportTreeItem SelectedItem
        {
            get { return this.ctrlReportsTreeView.SelectedItem as ReportTreeItem; }
        }

        public IEnumerable<ReportTreeItem> SelectedItems
        {
            get { return this.getSelectedItems(true); }
        }

        public Telerik.Windows.Controls.SelectionMode SelectionMode
        {
            get
            {
                return this.ctrlReportsTreeView.SelectionMode;
            }
            set
            {
                this.ctrlReportsTreeView.SelectionMode = value;
            }
        }

        /// <summary>
        /// For each toolbar button, the getter reads the button's Visibility, but the setter goes
        /// through SetToolbarButtonVisibility instead of assigning it. The result depends on that
        /// helper.
        /// </summary>
        public Visibility ToolbarManageReportsVisibility
        {
            get { return this.btnManageReports.Visibility; }
            set
            {
                this.SetToolbarButtonVisibility(this.btnManageReports, value);
            }
        }

        public Visibility ToolbarRenameItemVisibility
        {
            get { return this.btnRenameItem.Visibility; }
            set
            {
                this.SetToolbarButtonVisibility(this.btnRenameItem, value);
            }
        }
        public Visibility ToolbarNewFolderVisibility
        {
            get { return this.btnNewFolder.Visibility; }
            set
            {
                this.SetToolbarButtonVisibility(this.btnNewFolder, value);
            }
        }
        public Visibility ToolbarRefreshFolderVisibility
        {
            get { return this.btnRefreshFolder.Visibility; }
            set
            {
                this.SetToolbarButtonVisibility(this.btnRefreshFolder, value);
            }
        }
        public Visibility ToolbarImportItemVisibility
        {
            get { return this.btnImportItem.Visibility; }
            set
            {
                this.SetToolbarButtonVisibility(this.btnImportItem, value);
            }
        }
        public Visibility ToolbarExportItemVisibility
        {
            get { return this.btnExportItem.Visibility; }
            set
            {
                this.SetToolbarButtonVisibility(this.btnExportItem, value);
            }
        }
        public Visibility ToolbarDeleteItemVisibility
        {
            get { return this.btnDeleteItem.Visibility; }
            set
            {
                this.SetToolbarButtonVisibility(this.btnDeleteItem, value);
            }
        }
        public Visibility ToolbarCopyItemVisibility
        {
            get { return this.btnCopyItem.Visibility; }
            set
            {
                this.SetToolbarButtonVisibility(this.btnCopyItem, value);
            }
        }
        public Visibility ToolbarMoveItemVisibility
        {
            get { return this.btnMoveItem.Visibility; }
            set
            {
                this.SetToolbarButtonVisibility(this.btnMoveItem, value);
            }
        }
        public Visibility ToolbarCopyLinkVisibility
        {
            get { return this.btnCopyLink.Visibility; }
            set
            {
                this.SetToolbarButtonVisibility(this.btnCopyLink, value);
            }
        }

        /// <summary>
        /// Example: with no selection, the result is false. With a folder selected and ReportType
        /// Document or Widget, it is the folder's CanCreateReport. With a folder selected and any
        /// other ReportType, including the default, it is CanCreateResource. With a report
        /// selected, it is the report's CanUpdate.
        /// </summary>
        public bool CanSave
        {
            get
            {
                if (this.SelectedItem == null)
                    return false;

                if (this.SelectedItem.IsFolder)
                {
                    if (this.ReportType == ReportTreeItemType.Document || this.ReportType == ReportTreeItemType.Widget)
                        return this.SelectedItem.CanCreateReport;

                    return this.SelectedItem.CanCreateResource;
                }

                return this.SelectedItem.CanUpdate;
            }
        }

        string _EndPointAddress;
        public string EndPointAddress
        {
            get { return this._EndPointAddress; }
            set { this._EndPointAddress = value; }
        }

        /// <summary>
        /// A null address is treated as an empty string before trimming. The result is the key
        /// ServerVersion uses to look up the version.
        /// </summary>
        public string EndPointPath
        {
            get { return (_EndPointAddress ?? string.Empty).TrimEndTo("/", StringComparison.OrdinalIgnoreCase); }
        }

        string _ServerVersion;
        public string ServerVersion
        {
            // The version is looked up lazily in ReportsHelper.ServerVersions and cached in
            // _ServerVersion. A lookup happens on any read while the cache is null, empty or
            // whitespace. A missing entry is stored as an empty string, so the next read tries
            // again. Once a non-blank version is cached, later changes to EndPointAddress do not
            // refresh it.
            get
            {
                if (_ServerVersion.IsNullOrWhiteSpace())
                    _ServerVersion = ReportsHelper.ServerVersions.GetValue(this.EndPointPath);
                if (_ServerVersion == null)
                    _ServerVersion = string.Empty;
                return _ServerVersion;
            }
        }

        public event EventHandler<GenericEventArgs<ReportTreeItem>> ItemClicked;
        public event EventHandler<GenericEventArgs<ReportTreeItem>> ItemDoubleClicked;
        public event EventHandler<GenericEventArgs<IEnumerable<ReportTreeItem>>> SelectionChanged;

        #endregion

        private ReportsExplorerDialogTypeEnum DialogType;
        private Telerik.Windows.Controls.RadWindow DLG;

        /// <summary>
        /// The lookbehind and lookahead keep the quotes out of the match. Because .* is greedy, the
        /// match runs to the last quote on the line. Example: in attachment; filename="a.xlsx" it
        /// matches a.xlsx.
        /// </summary>
        private Regex filenameRegex = new Regex("(?<=filename=\")(.*)(?=\")", RegexOptions.IgnoreCase);
        /// <summary>
        /// This is the unquoted form, matching everything after filename= to the end of the line.
        /// Example: filename=a.xlsx gives a.xlsx. Quoted input would keep its quotes, so
        /// filenameRegex should be tried first.
        /// </summary>
        private Regex filenameRegex2 = new Regex("(?<=filename=)(.*)", RegexOptions.IgnoreCase);

        private byte[] bytes;

        /// <summary>
        /// Default is one of the three types that make the ItemsSource filter pass every non-hidden
        /// item. Until this changes, Extension plays no part in filtering.
        /// </summary>
        private ReportTreeItemType ReportType = ReportTreeItemType.Default;
        internal string Extension = null;
        internal string Perspective = "";
        internal byte ConfigurationID;

        private string ToolbarVisibilityMask = default(string);


        private bool _CtrlIsDown;
        private bool _ShiftIsDown;

        private bool LastRequestRequiredCredentials;

        #region MoveCopyItems

        private IEnumerable<ReportTreeItem> _itemsToCopy;
        private IEnumerable<ReportTreeItem> _itemsToMove;

        #endregion

        #region Searching

        private long searchingDelay;
        /// <summary>
        /// System.Threading.Timer raises its callback on a thread-pool thread, not the UI thread.
        /// Any control access from that callback has to be marshalled back through the dispatcher.
        /// </summary>
        private System.Threading.Timer searchingTimer;
        private string searchingText;
        /// <summary>
        /// System.Threading.Timer exposes no running state, so this flag is the only record of
        /// whether a search delay is pending.
        /// </summary>
        private bool searchingTimerIsRunning = false;

        private MenuItemsCollection SearchGridContextMenu;

        #endregion
    }
}
