using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace SilverlightBI.Library
{
    /// <summary>
    /// An item of the reports tree, from either storage (report server catalogue or SQL Server repository): its
    /// identity and place in the tree, its attributes, its children and the permissions the current user has on it.
    /// The Can* rights are read from ItemPermissions, the report server's permission names (the SQL Server storage's
    /// rights are given under the same names); they are false while the permissions are not known.
    /// </summary>
    public partial class ReportTreeItem : INotifyPropertyChanged
    {
        /// <summary>Raised for a change of the children of any item, with the item as sender.</summary>
        public static event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        readonly ObservableCollection<ReportTreeItem> m_children = new ObservableCollection<ReportTreeItem>();
        ObjectID m_id, m_parentId, m_rid;
        string m_path, m_virtualPath, m_displayName, m_extension, m_description, m_fullPath;
        ReportTreeItemType m_type;
        bool m_isHidden, m_isDefault, m_isCompressed, m_isExpanded, m_isChecked, m_isLoadOnDemandEnabled, m_hasChildren;
        List<string> m_itemPermissions;
        ReportItemPermissionsStatus m_permissionsStatus;
        ReportTreeItemStateEvent m_stateEvent;

        public ReportTreeItem()
        {
            m_children.CollectionChanged += (s, e) =>
            {
                RaisePropertyChanged("ChildrenFolders");
                var handler = CollectionChanged;
                if (handler != null) handler(this, e);
            };
        }

        #region Identity and place
        public ObjectID ID { get { return m_id; } set { m_id = value; RaisePropertyChanged("ID"); } }
        public ObjectID ParentID { get { return m_parentId; } set { m_parentId = value; RaisePropertyChanged("ParentID"); } }
        /// <summary>Id of the report an item stands for (a dashboard element's report).</summary>
        public ObjectID RID { get { return m_rid; } set { m_rid = value; RaisePropertyChanged("RID"); } }
        public ReportTreeItem Parent { get; set; }

        /// <summary>The top of the item's tree (the item itself when it has no parent).</summary>
        public ReportTreeItem Root
        {
            get { var item = this; while (item.Parent != null) item = item.Parent; return item; }
        }

        /// <summary>What the explorer keeps on an item it made itself (a data source's node: the query it stands for).</summary>
        public object Tag { get; set; }
        public int Depth { get; set; }
        public int CustomerID { get; set; }
        public int ConfigurationID { get; set; }
        public ReportTreeStorageType StorageType { get; set; }

        /// <summary>The item's path in its storage ("/Sales/Customers"; a report server resource with its extension).</summary>
        public string Path { get { return m_path; } set { m_path = value; RaisePropertyChanged("Path"); } }
        /// <summary>The path the user sees where the storage maps it (the report server's My Reports).</summary>
        public string VirtualPath { get { return m_virtualPath; } set { m_virtualPath = value; RaisePropertyChanged("VirtualPath"); } }
        /// <summary>The item's path of names from the root; the Path unless set.</summary>
        public string FullPath { get { return m_fullPath ?? m_path; } set { m_fullPath = value; RaisePropertyChanged("FullPath"); } }
        /// <summary>The path of the folder holding the item ("/" for an item at the root).</summary>
        public string FolderPath
        {
            get
            {
                if (Parent != null && Parent.Path != null) return Parent.Path;
                if (string.IsNullOrEmpty(m_path)) return "/";
                int i = m_path.TrimEnd('/').LastIndexOf('/');
                return i <= 0 ? "/" : m_path.Substring(0, i);
            }
        }
        public bool IsRoot { get { return Parent == null && (Type == ReportTreeItemType.Folder || Type == ReportTreeItemType.Server || Type == ReportTreeItemType.ReportsRoot); } }
        #endregion

        #region Attributes
        public string DisplayName { get { return m_displayName; } set { m_displayName = value; RaisePropertyChanged("DisplayName"); RaisePropertyChanged("Name"); } }
        /// <summary>The lower-case extension of a file item ("png", "dbr"), empty for others.</summary>
        public string Extension { get { return m_extension; } set { m_extension = value; RaisePropertyChanged("Extension"); RaisePropertyChanged("Name"); } }
        /// <summary>The item's name in its storage: the display name with its extension.</summary>
        public string Name { get { return string.IsNullOrEmpty(m_extension) ? m_displayName : m_displayName + "." + m_extension; } }
        public string Description { get { return m_description; } set { m_description = value; RaisePropertyChanged("Description"); } }
        public ReportTreeItemType Type { get { return m_type; } set { m_type = value; RaisePropertyChanged("Type"); RaisePropertyChanged("IsFolder"); } }
        /// <summary>The item's type as its storage keeps it (the SQL Server storage's TypeID).</summary>
        public ReportTreeItemType TypeID { get; set; }
        /// <summary>The kind of tree node the item is shown as.</summary>
        public ReportTreeItemType NodeType { get; set; }
        public string ImageUri { get; set; }
        public string Tooltip { get; set; }
        public string HistoryID { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public string ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
        public string MimeType { get; set; }
        public int Size { get; set; }
        public object UserState { get; set; }

        public bool IsFolder { get { return m_type == ReportTreeItemType.Folder || m_type == ReportTreeItemType.folder || m_type == ReportTreeItemType.TELVILIOFolder; } }
        public bool IsReport { get { return !IsFolder && m_type != ReportTreeItemType.DataSource && m_type != ReportTreeItemType.Unknown && m_type != ReportTreeItemType.Server; } }
        public bool IsLinkedReport { get; set; }
        public bool IsHidden { get { return m_isHidden; } set { m_isHidden = value; RaisePropertyChanged("IsHidden"); } }
        public bool IsDefault { get { return m_isDefault; } set { m_isDefault = value; RaisePropertyChanged("IsDefault"); } }
        public bool IsCompressed { get { return m_isCompressed; } set { m_isCompressed = value; RaisePropertyChanged("IsCompressed"); } }
        public bool IsExpanded { get { return m_isExpanded; } set { m_isExpanded = value; RaisePropertyChanged("IsExpanded"); } }
        public bool IsChecked { get { return m_isChecked; } set { m_isChecked = value; RaisePropertyChanged("IsChecked"); } }
        public bool IsLoadOnDemandEnabled { get { return m_isLoadOnDemandEnabled; } set { m_isLoadOnDemandEnabled = value; RaisePropertyChanged("IsLoadOnDemandEnabled"); } }
        #endregion

        #region Children
        public ObservableCollection<ReportTreeItem> Children { get { return m_children; } }
        /// <summary>The folders among the children (the folders-only tree of the explorer).</summary>
        public IEnumerable<ReportTreeItem> ChildrenFolders { get { return m_children.Where(c => c.IsFolder); } }
        /// <summary>Whether the item has, or may have once loaded, children.</summary>
        public bool HasChildren { get { return m_hasChildren || m_children.Count > 0; } set { m_hasChildren = value; RaisePropertyChanged("HasChildren"); } }
        public ReportTreeItemStateEvent StateEvent { get { return m_stateEvent; } set { m_stateEvent = value; RaisePropertyChanged("StateEvent"); } }

        /// <summary>The first item matching the predicate: this item, then its children (and theirs when deep), depth first.</summary>
        public ReportTreeItem Find(Func<ReportTreeItem, bool> predicate, bool deep = false)
        {
            return predicate(this) ? this : FindChild(predicate, deep);
        }

        /// <summary>The first child matching the predicate; with deep, the first descendant, depth first.</summary>
        public ReportTreeItem FindChild(Func<ReportTreeItem, bool> predicate, bool deep = false)
        {
            foreach (var child in m_children.ToList())
            {
                if (predicate(child)) return child;
                if (deep)
                {
                    var found = child.FindChild(predicate, true);
                    if (found != null) return found;
                }
            }
            return null;
        }

        /// <summary>Every child matching the predicate; with deep, every matching descendant, depth first.</summary>
        public IEnumerable<ReportTreeItem> FindAllChildren(Func<ReportTreeItem, bool> predicate, bool deep = false)
        {
            foreach (var child in m_children.ToList())
            {
                if (predicate(child)) yield return child;
                if (deep)
                    foreach (var found in child.FindAllChildren(predicate, true))
                        yield return found;
            }
        }

        /// <summary>Takes the item out of its parent's children.</summary>
        public void Remove()
        {
            if (Parent != null) Parent.Children.Remove(this);
        }

        /// <summary>Tells the views to read every property of the item again.</summary>
        public void Refresh()
        {
            RaisePropertyChanged(string.Empty);
        }
        #endregion

        #region Permissions
        bool? m_hasPermissions;

        /// <summary>Whether rights apply to the item (catalogue items; not the metadata nodes the explorer adds, which it sets false).</summary>
        public bool HasPermissions
        {
            set { m_hasPermissions = value; }
            get { return m_hasPermissions ?? m_type != ReportTreeItemType.Server && m_type != ReportTreeItemType.AsCubeProperties && m_type != ReportTreeItemType.AsCubePropertyInfo && m_type != ReportTreeItemType.AsMeasureGroup && m_type != ReportTreeItemType.AsMeasure && m_type != ReportTreeItemType.AsDimensionSchema; }
        }

        /// <summary>The report server's names of the operations the user may do on the item; null while not known.</summary>
        public List<string> ItemPermissions
        {
            get { return m_itemPermissions; }
            set
            {
                m_itemPermissions = value;
                m_permissionsStatus = value == null ? ReportItemPermissionsStatus.Initial : ReportItemPermissionsStatus.Retrieved;
                RaisePropertyChanged(string.Empty);
            }
        }
        /// <summary>The user's system permissions (on the root item of a report server's tree); null while not known.</summary>
        public List<string> SystemPermissions { get; set; }
        public ReportItemPermissionsStatus PermissionsStatus { get { return m_permissionsStatus; } set { m_permissionsStatus = value; RaisePropertyChanged("PermissionsStatus"); } }
        /// <summary>Whether the permissions that rule the item's new children (the folder's own: creating, copying or moving into it) are known.</summary>
        public bool ChildrenPermissionsRetreived
        {
            get { return ItemPermissions != null || !HasPermissions; }
        }

        bool Allowed(string permission)
        {
            return m_itemPermissions != null && m_itemPermissions.Any(p => string.Equals(p, permission, StringComparison.OrdinalIgnoreCase));
        }

        public bool CanRead { get { return Allowed("Read Properties"); } }
        public bool CanViewReport { get { return IsFolder ? Allowed("Read Properties") : Allowed("Execute and View") || Allowed("Read Properties"); } }
        public bool CanUpdate { get { return Allowed("Update Properties"); } }
        public bool CanDelete { get { return Allowed("Delete"); } }
        public bool CanCreateFolder { get { return IsFolder && Allowed("Create Folder"); } }
        public bool CanCreateReport { get { return IsFolder && Allowed("Create Report"); } }
        public bool CanCreateResource { get { return IsFolder && Allowed("Create Resource"); } }
        public bool CanCreateFolderSubItem { get { return CanCreateFolder || CanCreateReport || CanCreateResource; } }
        public bool CanModifyFolder { get { return IsFolder && CanUpdate; } }
        public bool CanDeleteFolder { get { return IsFolder && CanDelete; } }
        public bool CanModifyReport { get { return !IsFolder && (Allowed("Update Definition") || CanUpdate); } }
        public bool CanDeleteReport { get { return !IsFolder && CanDelete; } }
        public bool CanUpdateSecurityPolicies { get { return Allowed("Update Security Policies"); } }
        public bool CanUpdateSystemSecurityPolicies { get { return Allowed("Update System Security Policies"); } }
        public bool CanUpdateSystemProperties { get { return Allowed("Update System Properties"); } }
        #endregion

        /// <summary>The type of a file item by its extension; the given type for an extension not known.</summary>
        public static ReportTreeItemType GetTypeID(string extension, ReportTreeItemType defaultType)
        {
            switch ((extension ?? string.Empty).TrimStart('.').ToLowerInvariant())
            {
                case "rdl": return ReportTreeItemType.RdlFile;
                case "dbr": return ReportTreeItemType.Dashboard;
                case "rsr": return ReportTreeItemType.Rsr;
                case "rsm": return ReportTreeItemType.RSM;
                case "dm": return ReportTreeItemType.DM;
                case "sql": return ReportTreeItemType.Sql;
                case "xaml": return ReportTreeItemType.Xaml;
                case "tif": case "tiff": return ReportTreeItemType.Tiff;
                case "png": case "gif": case "bmp": case "jpg": case "jpeg": return ReportTreeItemType.Image;
                case "mp3": case "wma": return ReportTreeItemType.Audio;
                case "wmv": case "mp4": return ReportTreeItemType.Video;
                case "doc": case "docx": case "xls": case "xlsx": case "pdf": case "txt": return ReportTreeItemType.Document;
                case "ppt": case "pptx": return ReportTreeItemType.PowerPoint;
                default: return defaultType;
            }
        }

        public void RaisePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString()
        {
            return Path ?? DisplayName;
        }
    }
}
