using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SilverlightBI.Library;
using SilverlightBI.SqlStorageDataService;
using Property = SilverlightSSRS.ReportService.Property;

namespace SilverlightBI.Helpers
{
    /// <summary>
    /// The SQL Server reports storage (the portal's SqlStorageDataService) as the reports tree sees it: the user's
    /// tree of folders and reports with the user's rights, a report's definition, the saves, copies, moves and
    /// deletes of items, and the properties it keeps of them. Each call ends in its callback, on the proxy's
    /// completion (the caller's thread context); a failure of the service (its Message, or what its empty answer
    /// means) comes as the exception.
    /// ReportsHelperSQL is the reports helper over it.
    /// </summary>
    public class ReportsRepositorySQL
    {
        /// <summary>Id of the storage's root folder; Public Reports, Shared Reports and Users Folders are 2, 3 and 4.</summary>
        public const int RootFolderId = 1;

        readonly SqlStorageDataServiceSoapClient _client;
        readonly string _userName;

        /// <summary>The storage through the client, for the signed-in user of that name (whose own folders it prepares).</summary>
        public ReportsRepositorySQL(SqlStorageDataServiceSoapClient client, string userName)
        {
            _client = client;
            _userName = userName;
        }

        public SqlStorageDataServiceSoapClient Client
        {
            get { return _client; }
        }

        #region Tree
        /// <summary>
        /// Reads the user's tree below the folder and puts it in place of the folder's children; with no folder, the
        /// whole tree under a new root item, once the user's own folders (Users Folders/&lt;user&gt; with My Reports
        /// and My Subscriptions) are made where missing. The callback gets the folder (or the root).
        /// </summary>
        public void ListChildren(ReportTreeItem folder, Action<Exception, ReportTreeItem> completed)
        {
            Action<Exception, ReportItemEntity[]> read = (error, rows) => completed(error, error != null ? folder : BuildTree(folder, rows));
            if (folder != null)
            {
                GetRows((int)folder.ID, read);
                return;
            }
            PrepareUserFolders(error =>
            {
                if (error != null)
                    read(error, null);
                else
                    GetRows(null, read);
            });
        }

        /// <summary>Makes the user's own folders where missing (the service keeps those that are there).</summary>
        void PrepareUserFolders(Action<Exception> completed)
        {
            var token = new object();
            EventHandler<PrepareUserFoldersCompletedEventArgs> handler = null;
            handler = (s, e) =>
            {
                if (e.UserState != token) return;
                _client.PrepareUserFoldersCompleted -= handler;
                completed(Failure(e.Error, e.Error == null ? e.Message : null, e.Error == null && !e.Result ? "The reports storage did not make the folders of the user '" + _userName + "'." : null));
            };
            _client.PrepareUserFoldersCompleted += handler;
            _client.PrepareUserFoldersAsync(_userName, token);
        }

        /// <summary>
        /// The user's rows of the tree below a folder (the folder first), or of the whole tree; a folder that gives no row is
        /// none the user may read.
        /// </summary>
        void GetRows(int? folderId, Action<Exception, ReportItemEntity[]> completed)
        {
            var token = new object();
            EventHandler<GetReportsCompletedEventArgs> handler = null;
            handler = (s, e) =>
            {
                if (e.UserState != token) return;
                _client.GetReportsCompleted -= handler;
                Exception error = Failure(e.Error, e.Error == null ? e.Message : null, e.Error == null && e.Result == null ? "The reports storage gave no folders: the user is not signed in or not approved."
                    : e.Error == null && folderId != null && !e.Result.Any(r => r.Id == folderId) ? "The reports storage has no folder " + folderId + " that the signed-in user may read." : null);
                completed(error, error == null ? e.Result : null);
            };
            _client.GetReportsCompleted += handler;
            _client.GetReportsAsync(folderId, token);
        }

        /// <summary>
        /// The rows of a folder's tree (parents before children, the folder itself among them) as tree items: the
        /// folder keeps its place and gets its rows' children; a missing folder becomes the root item.
        /// </summary>
        public static ReportTreeItem BuildTree(ReportTreeItem folder, IEnumerable<ReportItemEntity> rows)
        {
            var items = new Dictionary<int, ReportTreeItem>();
            foreach (var row in rows)
            {
                ReportTreeItem parent;
                items.TryGetValue(row.ParentId, out parent);
                ReportTreeItem item;
                if (folder != null && (int)folder.ID == row.Id)
                {
                    item = folder;
                    Fill(item, row, item.Parent);
                    item.Children.Clear();
                }
                else if (folder == null && parent == null && row.Id == RootFolderId)
                {
                    item = folder = ToTreeItem(row, null);
                }
                else if (parent != null)
                {
                    item = ToTreeItem(row, parent);
                    parent.Children.Add(item);
                    parent.HasChildren = true;
                }
                else
                {
                    continue;
                }
                items[row.Id] = item;
            }
            foreach (var item in items.Values)
                item.StateEvent = ReportTreeItemStateEvent.LoadChildrenCompleted;
            return folder;
        }

        /// <summary>A tree item from a storage row, under the given parent.</summary>
        public static ReportTreeItem ToTreeItem(ReportItemEntity row, ReportTreeItem parent)
        {
            var item = new ReportTreeItem();
            Fill(item, row, parent);
            return item;
        }

        static void Fill(ReportTreeItem item, ReportItemEntity row, ReportTreeItem parent)
        {
            var type = row.IsReport ? (ReportTreeItemType)row.TypeID : ReportTreeItemType.Folder;
            item.ID = row.Id;
            item.ParentID = row.ParentId;
            item.Parent = parent;
            item.CustomerID = row.CustomerId;
            item.ConfigurationID = row.ConfigurationId;
            item.Depth = row.Depth;
            item.DisplayName = row.Name;
            item.Extension = row.Extension ?? string.Empty;
            item.Description = row.Description;
            item.Type = type;
            item.TypeID = type;
            item.NodeType = type;
            item.StorageType = ReportTreeStorageType.SQLServer;
            item.IsHidden = row.IsHidden;
            item.IsDefault = row.IsDefault;
            item.IsCompressed = row.IsCompressed;
            item.CreatedBy = row.CreatedBy;
            item.CreatedDate = row.CreatedDate;
            item.ModifiedBy = row.ModifiedBy;
            item.ModifiedDate = row.ModifiedDate;
            item.Path = parent == null ? "/" : (parent.Path == "/" ? "" : parent.Path) + "/" + row.Name;
            item.ItemPermissions = Permissions(row);
        }

        /// <summary>The storage's rights on a row under the report server's permission names.</summary>
        public static List<string> Permissions(ReportItemEntity row)
        {
            var permissions = new List<string>();
            if (row.Read == 1)
                permissions.AddRange(new[] { "Read Properties", "Execute and View", "Read Report Definition" });
            if (row.Create == 1)
                permissions.AddRange(new[] { "Create Folder", "Create Report", "Create Resource" });
            if (row.Update == 1)
                permissions.AddRange(new[] { "Update Properties", "Update Definition" });
            if (row.Delete == 1)
                permissions.Add("Delete");
            if (row.Owner == 1)
                permissions.Add("Update Security Policies");
            return permissions;
        }
        #endregion

        #region Items
        /// <summary>The item of the given id as the storage has it now (attributes and rights), not in a tree.</summary>
        public void GetItemAttributes(int id, Action<Exception, ReportTreeItem> completed)
        {
            GetAttributes(id, (error, row) => completed(error, error == null ? ToTreeItem(row, null) : null));
        }

        void GetAttributes(int id, Action<Exception, ReportItemEntity> completed)
        {
            var token = new object();
            EventHandler<GetReportAttributesCompletedEventArgs> handler = null;
            handler = (s, e) =>
            {
                if (e.UserState != token) return;
                _client.GetReportAttributesCompleted -= handler;
                Exception error = Failure(e.Error, e.Error == null ? e.Message : null, e.Error == null && e.Result == null ? "The reports storage has no report " + id + " that the signed-in user may read." : null);
                completed(error, error == null ? e.Result : null);
            };
            _client.GetReportAttributesCompleted += handler;
            _client.GetReportAttributesAsync(id, token);
        }

        /// <summary>The saved item of the given id (a report's attributes, a folder's row) into the parent's tree: the given item again, or a new child.</summary>
        void Saved(int id, ReportTreeItem item, ReportTreeItem parent, bool folder, Action<Exception, ReportTreeItem> completed)
        {
            Action<Exception, ReportItemEntity> read = (error, row) =>
            {
                if (error != null)
                {
                    completed(error, item);
                    return;
                }
                if (item != null)
                {
                    Fill(item, row, parent);
                }
                else
                {
                    item = ToTreeItem(row, parent);
                    parent.Children.Add(item);
                    parent.HasChildren = true;
                }
                completed(null, item);
            };
            if (folder)
                GetRows(id, (error, rows) => read(error, error == null ? rows.First(r => r.Id == id) : null));
            else
                GetAttributes(id, read);
        }

        /// <summary>The stored bytes of a report.</summary>
        public void GetReportDefinition(ReportTreeItem report, Action<Exception, byte[]> completed)
        {
            var token = new object();
            EventHandler<GetReportDefinitionCompletedEventArgs> handler = null;
            handler = (s, e) =>
            {
                if (e.UserState != token) return;
                _client.GetReportDefinitionCompleted -= handler;
                Exception error = Failure(e.Error, e.Error == null ? e.Message : null, e.Error == null && e.Result == null ? "The reports storage has no definition of the report " + report.ID + " that the signed-in user may read." : null);
                completed(error, error == null ? e.Result : null);
            };
            _client.GetReportDefinitionCompleted += handler;
            _client.GetReportDefinitionAsync((int)report.ID, token);
        }

        /// <summary>
        /// Saves a report: a new one into the folder (no report given), or the given report again. The callback gets
        /// the saved report, in the folder's children for a new one.
        /// </summary>
        public void SaveReport(ReportTreeItem report, ReportTreeItem folder, int configurationId, string name, string description, byte[] definition,
            ReportTreeItemType type, bool hidden, bool isDefault, bool compressed, string extension, Action<Exception, ReportTreeItem> completed)
        {
            var token = new object();
            EventHandler<SaveReportCompletedEventArgs> handler = null;
            handler = (s, e) =>
            {
                if (e.UserState != token) return;
                _client.SaveReportCompleted -= handler;
                Exception error = Failure(e.Error, e.Error == null ? e.Message : null, e.Error == null && e.Result <= 0 ? "The reports storage did not save the report '" + name + "': the user is not signed in or not approved." : null);
                if (error != null)
                {
                    completed(error, report);
                    return;
                }
                Saved(e.Result, report, folder ?? report.Parent, false, completed);
            };
            _client.SaveReportCompleted += handler;
            int folderId = folder != null ? (int)folder.ID : (int)report.ParentID;
            _client.SaveReportAsync(report == null ? 0 : (int)report.ID, folderId, configurationId, name, description ?? string.Empty, definition,
                (int)type, hidden, isDefault, compressed, extension, token);
        }

        /// <summary>
        /// Saves a folder: a new one under the parent (no folder given), or the given folder's name and description.
        /// The callback gets the folder, in the parent's children for a new one.
        /// </summary>
        public void SaveFolder(ReportTreeItem folderItem, ReportTreeItem parent, int customerId, string name, string description, Action<Exception, ReportTreeItem> completed)
        {
            var token = new object();
            EventHandler<SaveFolderCompletedEventArgs> handler = null;
            handler = (s, e) =>
            {
                if (e.UserState != token) return;
                _client.SaveFolderCompleted -= handler;
                Exception error = Failure(e.Error, e.Error == null ? e.Message : null, e.Error == null && e.Result <= 0 ? "The reports storage did not save the folder '" + name + "': the user is not signed in or not approved." : null);
                if (error != null)
                {
                    completed(error, folderItem);
                    return;
                }
                Saved(e.Result, folderItem, parent ?? folderItem.Parent, true, completed);
            };
            _client.SaveFolderCompleted += handler;
            int parentId = parent != null ? (int)parent.ID : (int)folderItem.ParentID;
            _client.SaveFolderAsync(folderItem == null ? 0 : (int)folderItem.ID, parentId, customerId, name, description ?? string.Empty, token);
        }

        /// <summary>Deletes a report, or a folder with everything below it, and takes it out of its parent's children.</summary>
        public void DeleteItem(ReportTreeItem item, Action<Exception> completed)
        {
            var token = new object();
            if (item.IsFolder)
            {
                EventHandler<DeleteFolderCompletedEventArgs> handler = null;
                handler = (s, e) =>
                {
                    if (e.UserState != token) return;
                    _client.DeleteFolderCompleted -= handler;
                    Deleted(new[] { item }, Failure(e.Error, e.Error == null ? e.Message : null, e.Error == null && !e.Result ? "The reports storage did not delete the item." : null), completed);
                };
                _client.DeleteFolderCompleted += handler;
                _client.DeleteFolderAsync((int)item.ID, token);
            }
            else
            {
                EventHandler<DeleteReportCompletedEventArgs> handler = null;
                handler = (s, e) =>
                {
                    if (e.UserState != token) return;
                    _client.DeleteReportCompleted -= handler;
                    Deleted(new[] { item }, Failure(e.Error, e.Error == null ? e.Message : null, e.Error == null && !e.Result ? "The reports storage did not delete the item." : null), completed);
                };
                _client.DeleteReportCompleted += handler;
                _client.DeleteReportAsync((int)item.ID, token);
            }
        }

        /// <summary>Deletes the reports in one call and each folder after it; the first failure ends the deletes.</summary>
        public void DeleteItems(IEnumerable<ReportTreeItem> items, Action<Exception> completed)
        {
            var reports = items.Where(i => !i.IsFolder).ToList();
            var folders = new Queue<ReportTreeItem>(items.Where(i => i.IsFolder));
            Action<Exception> next = null;
            next = error =>
            {
                if (error != null || folders.Count == 0)
                {
                    completed(error);
                    return;
                }
                DeleteItem(folders.Dequeue(), next);
            };
            if (reports.Count == 0)
            {
                next(null);
                return;
            }
            var token = new object();
            EventHandler<DeleteReportsCompletedEventArgs> handler = null;
            handler = (s, e) =>
            {
                if (e.UserState != token) return;
                _client.DeleteReportsCompleted -= handler;
                Deleted(reports, Failure(e.Error, e.Error == null ? e.Message : null, e.Error == null && !e.Result ? "The reports storage did not delete the item." : null), next);
            };
            // The service deletes what it finds and answers the same for a report it has not: the user's tree tells.
            GetRows(null, (error, rows) =>
            {
                var missing = error == null ? reports.FirstOrDefault(r => !rows.Any(x => x.IsReport && x.Id == (int)r.ID)) : null;
                error = error ?? Failure(null, null, missing != null ? "The reports storage has no report " + missing.ID + " that the signed-in user may read." : null);
                if (error != null)
                {
                    completed(error);
                    return;
                }
                _client.DeleteReportsCompleted += handler;
                _client.DeleteReportsAsync(Ids(reports), token);
            });
        }

        static void Deleted(IEnumerable<ReportTreeItem> items, Exception error, Action<Exception> completed)
        {
            if (error == null)
                foreach (var item in items.ToList())
                    item.Remove();
            completed(error);
        }

        /// <summary>Copies the reports into the folder; the callback gets the copies, read back into the folder.</summary>
        public void CopyItems(IEnumerable<ReportTreeItem> reports, ReportTreeItem destination, Action<Exception, IEnumerable<ReportTreeItem>> completed)
        {
            var token = new object();
            EventHandler<CopyReportsCompletedEventArgs> handler = null;
            handler = (s, e) =>
            {
                if (e.UserState != token) return;
                _client.CopyReportsCompleted -= handler;
                Transferred(null, destination, e.Error, e.Error == null ? e.Message : null, e.Error == null ? e.Result : null, completed);
            };
            _client.CopyReportsCompleted += handler;
            _client.CopyReportsAsync(Ids(reports), (int)destination.ID, token);
        }

        /// <summary>
        /// Moves the reports into the folder: they leave their folders' children, and the callback gets them as the
        /// folder holds them now.
        /// </summary>
        public void MoveItems(IEnumerable<ReportTreeItem> reports, ReportTreeItem destination, Action<Exception, IEnumerable<ReportTreeItem>> completed)
        {
            var moved = reports.ToList();
            var token = new object();
            EventHandler<MoveReportsCompletedEventArgs> handler = null;
            handler = (s, e) =>
            {
                if (e.UserState != token) return;
                _client.MoveReportsCompleted -= handler;
                Transferred(moved, destination, e.Error, e.Error == null ? e.Message : null, e.Error == null ? e.Result : null, completed);
            };
            _client.MoveReportsCompleted += handler;
            _client.MoveReportsAsync(Ids(moved), (int)destination.ID, token);
        }

        /// <summary>After a copy or move (the service's comma-separated ids of the items in the folder): the folder is read again.</summary>
        void Transferred(List<ReportTreeItem> moved, ReportTreeItem destination, Exception fault, string message, string ids,
            Action<Exception, IEnumerable<ReportTreeItem>> completed)
        {
            var newIds = (ids ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => int.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToList();
            Exception error = Failure(fault, message, fault == null && newIds.Count == 0
                ? "No report was " + (moved == null ? "copied" : "moved") + " into the folder " + destination.ID + ": the user is not signed in or may not read the reports." : null);
            if (error != null)
            {
                completed(error, null);
                return;
            }
            if (moved != null)
                foreach (var item in moved)
                    if (item.Parent != destination) item.Remove();
            ListChildren(destination, (error2, folder) =>
                completed(error2, error2 != null ? null : newIds.Select(id => folder.FindChild(x => (int)x.ID == id)).Where(x => x != null).ToList()));
        }
        #endregion

        #region Properties
        /// <summary>
        /// The properties the storage keeps of an item, under the report server's names (Name, Description, Hidden, CreatedBy,
        /// CreationDate, ModifiedBy, ModifiedDate), read again (the item takes them too): those asked for, or all.
        /// </summary>
        public void GetProperties(ReportTreeItem item, Property[] asked, Action<Exception, Property[]> completed)
        {
            Saved((int)item.ID, item, item.Parent, item.IsFolder, (error, read) =>
            {
                if (error != null)
                {
                    completed(error, null);
                    return;
                }
                var all = new[]
                {
                    new Property { Name = "Name", Value = read.DisplayName },
                    new Property { Name = "Description", Value = read.Description ?? string.Empty },
                    new Property { Name = "Hidden", Value = read.IsHidden ? "True" : "False" },
                    new Property { Name = "CreatedBy", Value = read.CreatedBy },
                    new Property { Name = "CreationDate", Value = read.CreatedDate.ToString("s", CultureInfo.InvariantCulture) },
                    new Property { Name = "ModifiedBy", Value = read.ModifiedBy },
                    new Property { Name = "ModifiedDate", Value = read.ModifiedDate.ToString("s", CultureInfo.InvariantCulture) }
                };
                completed(null, asked == null || asked.Length == 0 ? all
                    : all.Where(p => asked.Any(a => string.Equals(a.Name, p.Name, StringComparison.OrdinalIgnoreCase))).ToArray());
            });
        }

        /// <summary>
        /// Saves the properties the storage keeps of an item: its Description, and a report's Hidden (with the report's
        /// definition read again, as a save takes it); any other ends in NotSupportedException.
        /// </summary>
        public void SetProperties(ReportTreeItem item, Property[] properties, Action<Exception, ReportTreeItem> completed)
        {
            var others = properties.Where(p => p.Name != "Description" && (item.IsFolder || p.Name != "Hidden")).Select(p => p.Name).ToList();
            if (others.Count > 0)
            {
                completed(new NotSupportedException("The SQL Server storage keeps no " + string.Join(", ", others) + " of " + (item.IsFolder ? "a folder." : "a report.")), item);
                return;
            }
            var description = properties.LastOrDefault(p => p.Name == "Description");
            var hidden = properties.LastOrDefault(p => p.Name == "Hidden");
            string newDescription = description != null ? description.Value : item.Description;
            if (item.IsFolder)
            {
                SaveFolder(item, item.Parent, item.CustomerID, item.DisplayName, newDescription, completed);
                return;
            }
            bool isHidden = hidden != null ? string.Equals(hidden.Value, "True", StringComparison.OrdinalIgnoreCase) : item.IsHidden;
            GetReportDefinition(item, (error, definition) =>
            {
                if (error != null)
                    completed(error, item);
                else
                    SaveReport(item, item.Parent, item.ConfigurationID, item.DisplayName, newDescription, definition, item.Type, isHidden, item.IsDefault, item.IsCompressed,
                        item.Extension, completed);
            });
        }
        #endregion

        static ArrayOfInt Ids(IEnumerable<ReportTreeItem> items)
        {
            var ids = new ArrayOfInt();
            ids.AddRange(items.Select(i => (int)i.ID));
            return ids;
        }

        /// <summary>The failure of a call: the proxy's error, the service's message, or what an empty answer of the call means (null: the answer is not empty).</summary>
        static Exception Failure(Exception error, string message, string emptyAnswer)
        {
            if (error != null) return error;
            if (!string.IsNullOrEmpty(message)) return new Exception(message);
            if (emptyAnswer != null) return new Exception(emptyAnswer);
            return null;
        }
    }
}
