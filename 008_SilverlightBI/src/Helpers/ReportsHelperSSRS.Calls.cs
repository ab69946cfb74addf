/*
 * Exposes the report server's catalogue, schedules, subscriptions, roles and policies as
 * asynchronous operations that each finish by raising a matching Completed event with an error (or
 * null), a result and the caller's userState. Each call hands Invoke four things: an add and a
 * remove for one ReportService2005 client completion event, a start that receives a token, and a
 * callback that gets the event arguments and error. Item paths are built by ParentPath and
 * ChildPath, so the server calls and the in-memory ReportTreeItem tree agree on where an item
 * lives. Creating, saving and copying items all go through Store, and every permission read goes
 * through ReadPermissions. Renames need a fixed order: MoveItem runs first, and only after it
 * succeeds is the content written or the description set at the new path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;
using TeltaTia;

namespace SilverlightBI.Helpers
{
    /// <summary>
    /// The report server's side of the reports helper: each operation of IReportsHelper, and those its callers use
    /// besides, as a call of ReportService2005 whose completion raises the helper's event with the result (the
    /// catalogue's items as tree items, schedules, subscriptions, roles as their client-side items).
    /// </summary>
    public partial class ReportsHelperSSRS
    {
        /// <summary>Whether an item is kept as a report definition (RDL) rather than as a resource file.</summary>
        private static bool IsReportDefinition(ReportTreeItemType type, string extension)
        {
            // Either a known report type or an "rdl" extension in any case counts as a definition.
            // For example, a ReportTreeItemType.Folder passed with extension "RDL" still returns
            // true, and the item then goes through the report calls rather than the resource
            // calls.
            return type == ReportTreeItemType.RdlFile || type == ReportTreeItemType.SSRSReport || type == ReportTreeItemType.LinkedReport
                || string.Equals(extension, "rdl", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A null folder or a folder with an empty path maps to the catalogue root "/". Every
        /// server call takes its parent argument from this method, so a missing folder means the
        /// root.
        /// </summary>
        private static string ParentPath(ReportTreeItem folderItem)
        {
            return folderItem == null || folderItem.Path.IsNullOrEmpty() ? "/" : folderItem.Path;
        }

        /// <summary>
        /// The root's "/" is dropped so the separator is not doubled. With no folder and name
        /// "Sales" the result is "/Sales"; with folder "/Finance" and name "Q1" it is
        /// "/Finance/Q1".
        /// </summary>
        private static string ChildPath(ReportTreeItem folderItem, string name)
        {
            string parent = ParentPath(folderItem);
            return (parent == "/" ? "" : parent) + "/" + name;
        }

        /// <summary>The root item of the tree ("/"), made and put in ItemsSource the first time.</summary>
        private ReportTreeItem GetOrCreateRootItem()
        {
            // The root is built only while ReportsHelper.RootItem is null. After that the existing
            // item is returned, so later calls neither add a second root to _itemsSource nor raise
            // the event again.
            var root = ReportsHelper.RootItem;
            if (root == null)
            {
                root = new ReportTreeItem { ID = "/", Path = "/", DisplayName = "Home", Type = ReportTreeItemType.Folder, NodeType = ReportTreeItemType.Folder, StorageType = ReportTreeStorageType.Server };
                ReportsHelper._itemsSource.Add(root);
                // Listeners are told the root's children are initialized as soon as the root joins
                // ItemsSource, with null passed in the second argument.
                ReportsHelper.RaiseListChildrenInitializedEvent(this, null, root);
            }
            return root;
        }

        #region Items
        /// <summary>
        /// configurationId and isDefault reach only the validation; Store never sees them.
        /// </summary>
        public void CreateItem(ReportTreeItem folderItem, int configurationId, string reportName, string reportDescription, byte[] reportDefinition, ReportTreeItemType type,
            bool hidden, bool isDefault, bool isCompressed, string extension, bool updateDestinationFolder = true, object userState = null)
        {
            // Only the validation sits inside the try. A failure raises CreateItemCompleted with
            // the exception and no item, and no server call is made; exceptions thrown later by
            // Store are not caught here.
            try
            {
                this.CreateItemValidation(folderItem, configurationId, reportName, reportDescription, reportDefinition, type, hidden, isDefault, isCompressed, extension);
            }
            catch (Exception ex)
            {
                this.CreateItemCompleted.RaiseEvent(this, ex, null, userState);
                return;
            }
            // The final false turns off overwrite. Creating an item whose name already exists in
            // the folder then fails on the server instead of replacing the existing item.
            this.Store(null, folderItem, reportName, reportDescription, reportDefinition, type, hidden, isCompressed, extension, updateDestinationFolder,
                (error, item) => this.CreateItemCompleted.RaiseEvent(this, error, item, userState), false);
        }

        /// <summary>
        /// Saving writes over any existing item of the same name (Store's default overwrite). It
        /// always updates the folder's children.
        /// </summary>
        public void SaveReport(ReportTreeItem reportItem, ReportTreeItem parentFolderItem, int configurationId, string reportName, string reportDescription, byte[] reportDefinition,
            ReportTreeItemType type, bool isHidden, bool isDefault, bool isCompressed, string extension, object userState = null)
        {
            try
            {
                this.SaveReportValidation(reportItem, parentFolderItem, configurationId, reportName, reportDescription, reportDefinition, type, isHidden, isDefault, isCompressed, extension);
            }
            catch (Exception ex)
            {
                this.SaveReportCompleted.RaiseEvent(this, ex, reportItem, userState);
                return;
            }
            // When no parent folder is given, the item's current parent is used. The item is then
            // saved in place, and a changed name becomes a move within that folder.
            this.Store(reportItem, parentFolderItem ?? reportItem.Parent, reportName, reportDescription, reportDefinition, type, isHidden, isCompressed, extension, true,
                (error, item) => this.SaveReportCompleted.RaiseEvent(this, error, item, userState));
        }

        /// <summary>
        /// Writes an item to the catalogue: a report definition with CreateReport, any other file as a resource named
        /// with its extension (over an item of that name when overwrite); then its description and hidden flag. A new item
        /// joins the folder's children (when asked), an existing one takes the new values; an existing one saved under
        /// another name (a rename) is moved there first, as the report server renames an item.
        /// </summary>
        private void Store(ReportTreeItem reportItem, ReportTreeItem folderItem, string name, string description, byte[] definition, ReportTreeItemType type,
            bool hidden, bool compressed, string extension, bool updateFolder, Action<Exception, ReportTreeItem> completed, bool overwrite = true)
        {
            // Only resources carry their extension into the catalogue name. A resource "logo" with
            // extension "png" becomes "logo.png", while a definition "Sales" with extension "rdl"
            // stays "Sales".
            bool rdl = IsReportDefinition(type, extension);
            string fileName = rdl || extension.IsNullOrEmpty() ? name : name + "." + extension;
            // These properties are sent with the create call itself. A null description is sent as
            // an empty string, and the flag goes as the strings "True" or "False".
            var properties = new[]
            {
                new Property { Name = "Description", Value = description ?? string.Empty },
                new Property { Name = "Hidden", Value = hidden ? "True" : "False" }
            };
            // Runs after the server write, or after a failed move. On error the caller gets back
            // the item it passed in, which is null when the item is new; on success the tree item
            // is built or refreshed and handed on.
            Action<Exception> stored = error =>
            {
                if (error != null)
                {
                    completed(error, reportItem);
                    return;
                }
                // A new item takes its path as its ID. Its Depth is one below its folder's, and 1
                // when it has no folder.
                var item = reportItem ?? new ReportTreeItem { ID = ChildPath(folderItem, fileName), Parent = folderItem, ParentID = folderItem == null ? null : folderItem.ID, Depth = folderItem == null ? 1 : folderItem.Depth + 1 };
                // Path is set for existing items too, so after a rename the item carries its new
                // path. For example, "/Finance/Old" saved as "New" becomes "/Finance/New".
                item.Path = ChildPath(folderItem, fileName);
                item.DisplayName = name;
                // Definitions keep no extension; other items keep theirs in lower case, so "PNG"
                // is stored as "png".
                item.Extension = rdl ? string.Empty : (extension ?? string.Empty).ToLower();
                item.Description = description;
                // Every definition is shown as RdlFile, while TypeID keeps the type the caller
                // asked for. A report saved as SSRSReport therefore has Type RdlFile and TypeID
                // SSRSReport.
                item.Type = rdl ? ReportTreeItemType.RdlFile : type;
                item.TypeID = type;
                item.IsHidden = hidden;
                item.IsCompressed = compressed;
                // The time comes from the local clock, not the server's.
                item.ModifiedDate = DateTime.Now;
                // Only a new item is added, only when updateFolder is set, and only if the folder
                // has no child with the same path compared ignoring case. This keeps the folder
                // from listing one server item twice.
                if (reportItem == null && updateFolder && folderItem != null && folderItem.FindChild(x => string.Equals(x.Path, item.Path, StringComparison.OrdinalIgnoreCase)) == null)
                {
                    folderItem.Children.Add(item);
                    folderItem.HasChildren = true;
                }
                // An item with no known permissions takes the same permission list as its folder.
                if (item.ItemPermissions == null && folderItem != null)
                    item.ItemPermissions = folderItem.ItemPermissions;
                completed(null, item);
            };
            // A definition is written with CreateReport and anything else with CreateResource.
            // Both write under ParentPath(folderItem) with the same overwrite flag and properties,
            // and the resource's MIME type comes from its extension.
            Action write = () =>
            {
                if (rdl)
                    this.Invoke<CreateReportCompletedEventArgs>(h => _client.CreateReportCompleted += h, h => _client.CreateReportCompleted -= h,
                        t => _client.CreateReportAsync(fileName, ParentPath(folderItem), overwrite, definition, properties, t), (e, error) => stored(error));
                else
                    this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.CreateResourceCompleted += h, h => _client.CreateResourceCompleted -= h,
                        t => _client.CreateResourceAsync(fileName, ParentPath(folderItem), overwrite, definition, MimeType(extension), properties, t), (e, error) => stored(error));
            };
            // The target is the item's path once saved. It is compared with the current path to
            // tell whether the item must first be moved.
            string target = ChildPath(folderItem, fileName);
            // A new item, an item without a path, or an unchanged path is written directly. The
            // comparison is case-sensitive, so "/Sales" saved as "/sales" goes through MoveItem
            // first.
            if (reportItem == null || reportItem.Path.IsNullOrEmpty() || string.Equals(reportItem.Path, target, StringComparison.Ordinal))
                write();
            else
                this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.MoveItemCompleted += h, h => _client.MoveItemCompleted -= h,
                    t => _client.MoveItemAsync(reportItem.Path, target, t), (e, error) => { if (error != null) stored(error); else write(); });
        }

        /// <summary>
        /// Matching ignores case, so "JPEG" gives "image/jpeg". A null or unlisted extension falls
        /// back to "application/octet-stream".
        /// </summary>
        private static string MimeType(string extension)
        {
            switch ((extension ?? string.Empty).ToLower())
            {
                case "png": return "image/png";
                case "gif": return "image/gif";
                case "bmp": return "image/bmp";
                case "jpg": case "jpeg": return "image/jpeg";
                case "tif": case "tiff": return "image/tiff";
                case "xml": case "xaml": return "text/xml";
                case "mp3": return "audio/mpeg";
                case "wma": return "audio/x-ms-wma";
                case "wmv": return "video/x-ms-wmv";
                default: return "application/octet-stream";
            }
        }

        /// <summary>
        /// Copies an item into the folder under the given name: the report server has no copy, so the item's
        /// definition (or a resource's contents) is read (its permissions first, when not known) and stored there as a new item.
        /// </summary>
        private void CopyItemCore(ReportTreeItem reportItem, ReportTreeItem destinationFolderItem, string name, bool updateDestinationFolder, object userState)
        {
            // The copy takes the source's permissions, so they are loaded first when the item has
            // permissions that are not yet known. Once the read succeeds ItemPermissions is set
            // and the method runs again, this time past this check; a failed read ends the copy
            // with CopyItemCompleted carrying the source item.
            if (reportItem.ItemPermissions == null && reportItem.HasPermissions)
            {
                this.ReadPermissions(reportItem, error =>
                {
                    if (error != null) this.CopyItemCompleted.RaiseEvent(this, error, reportItem, userState);
                    else this.CopyItemCore(reportItem, destinationFolderItem, name, updateDestinationFolder, userState);
                });
                return;
            }
            // Declared as null first so the lambda can refer to itself. The handler is also the
            // userState of its own read, and because GetReportDefinitionCompleted is shared by
            // every caller, the UserState check lets it react only to its own completion.
            EventHandler<CompletedEventArgs> read = null;
            read = (s, e) =>
            {
                if (e.UserState != read) return;
                // The handler removes itself on its first matching completion, so each copy reads
                // its bytes exactly once.
                this.GetReportDefinitionCompleted -= read;
                if (e.Error != null)
                {
                    this.CopyItemCompleted.RaiseEvent(this, e.Error, reportItem, userState);
                    return;
                }
                // The bytes are stored as a new item with overwrite off, so a name already taken
                // in the destination fails. CopyItemCompleted then carries the copy on success and
                // the source item on failure.
                this.Store(null, destinationFolderItem, name, reportItem.Description, (byte[])e.Result, reportItem.Type, reportItem.IsHidden, reportItem.IsCompressed,
                    reportItem.Extension, updateDestinationFolder, (error, copy) => this.CopyItemCompleted.RaiseEvent(this, error, error == null ? copy : reportItem, userState), false);
            };
            // The handler is attached before the call because GetReportDefinition raises its event
            // synchronously when validation fails. Attaching it afterwards would miss that event
            // and leave the copy without an answer.
            this.GetReportDefinitionCompleted += read;
            this.GetReportDefinition(reportItem, read);
        }

        /// <summary>
        /// Moves an item into the folder (MoveItem to its path there); the tree follows when asked, else the caller moves it
        /// there (MoveReports takes it out of its folder and lists the folder again).
        /// </summary>
        private void MoveReportCore(ReportTreeItem reportItem, ReportTreeItem destinationFolderItem, bool updateDestinationFolder, object userState)
        {
            // A definition or an item without an extension is moved under its DisplayName; any
            // other item is moved under its Name.
            string target = ChildPath(destinationFolderItem, reportItem.Extension.IsNullOrEmpty() || IsReportDefinition(reportItem.Type, reportItem.Extension) ? reportItem.DisplayName : reportItem.Name);
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.MoveItemCompleted += h, h => _client.MoveItemCompleted -= h,
                t => _client.MoveItemAsync(reportItem.Path, target, t),
                (e, error) =>
                {
                    // Path follows the server as soon as the move succeeds, even when the tree is
                    // not updated here.
                    if (error == null) reportItem.Path = target;
                    if (error == null && updateDestinationFolder)
                    {
                        // The item is taken out of its old parent and attached to the destination.
                        // When updateDestinationFolder is set, the destination folder must be
                        // non-null, because its ID and Children are used here.
                        reportItem.Remove();
                        reportItem.Parent = destinationFolderItem;
                        reportItem.ParentID = destinationFolderItem.ID;
                        destinationFolderItem.Children.Add(reportItem);
                    }
                    // Raised on success and on failure alike, always with the moved item.
                    this.MoveReportCompleted.RaiseEvent(this, error, reportItem, userState);
                });
        }

        /// <summary>The stored bytes of an item: a report's definition, a resource's contents (the event's Result).</summary>
        public void GetReportDefinition(ReportTreeItem reportItem, object userState = null)
        {
            try
            {
                // When validation fails, the event is raised at once, inside this call, with a
                // null result.
                this.GetReportDefinitionValidation(reportItem);
            }
            catch (Exception ex)
            {
                this.GetReportDefinitionCompleted.RaiseEvent(this, ex, null, userState);
                return;
            }
            // Either way the bytes become the Result of GetReportDefinitionCompleted. For a
            // resource, the server's MIME type is also kept on the item.
            if (IsReportDefinition(reportItem.Type, reportItem.Extension))
                this.Invoke<GetReportDefinitionCompletedEventArgs>(h => _client.GetReportDefinitionCompleted += h, h => _client.GetReportDefinitionCompleted -= h,
                    t => _client.GetReportDefinitionAsync(reportItem.Path, t),
                    (e, error) => this.GetReportDefinitionCompleted.RaiseEvent(this, error, error == null ? e.Result : null, userState));
            else
                this.Invoke<GetResourceContentsCompletedEventArgs>(h => _client.GetResourceContentsCompleted += h, h => _client.GetResourceContentsCompleted -= h,
                    t => _client.GetResourceContentsAsync(reportItem.Path, t),
                    (e, error) =>
                    {
                        if (error == null) reportItem.MimeType = e.MimeType;
                        this.GetReportDefinitionCompleted.RaiseEvent(this, error, error == null ? e.Result : null, userState);
                    });
        }

        /// <summary>A resource's contents (the event's Result), as GetReportDefinition reads them.</summary>
        public void GetResourceContents(ReportTreeItem reportItem, object userState = null)
        {
            // Unlike GetReportDefinition, this skips validation, raises
            // GetResourceContentsCompleted, and leaves the item's MimeType unchanged.
            this.Invoke<GetResourceContentsCompletedEventArgs>(h => _client.GetResourceContentsCompleted += h, h => _client.GetResourceContentsCompleted -= h,
                t => _client.GetResourceContentsAsync(reportItem.Path, t),
                (e, error) => this.GetResourceContentsCompleted.RaiseEvent(this, error, error == null ? e.Result : null, userState));
        }

        /// <summary>
        /// Every argument goes to the server unchanged, and the parameter array comes back as the
        /// Result.
        /// </summary>
        public void GetReportParameters(string reportPath, string HistoryID, bool ForRendering, ParameterValue[] Values, DataSourceCredentials[] Credentials, object userState = null)
        {
            this.Invoke<GetReportParametersCompletedEventArgs>(h => _client.GetReportParametersCompleted += h, h => _client.GetReportParametersCompleted -= h,
                t => _client.GetReportParametersAsync(reportPath, HistoryID, ForRendering, Values, Credentials, t),
                (e, error) => this.GetReportParametersCompleted.RaiseEvent(this, error, error == null ? e.Result : null, userState));
        }

        /// <summary>
        /// customerId reaches only the validation. The folder is created under
        /// ParentPath(parentItem), with a description property that is empty when none is given.
        /// </summary>
        public void CreateFolder(ReportTreeItem parentItem, int customerId, string folderName, string folderDescription, object userState = null)
        {
            try
            {
                this.CreateFolderValidation(parentItem, customerId, folderName, folderDescription);
            }
            catch (Exception ex)
            {
                this.CreateFolderCompleted.RaiseEvent(this, ex, null, userState);
                return;
            }
            // Only the Description property is sent; the folder name and parent path go as
            // separate arguments.
            var properties = new[] { new Property { Name = "Description", Value = folderDescription ?? string.Empty } };
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.CreateFolderCompleted += h, h => _client.CreateFolderCompleted -= h,
                t => _client.CreateFolderAsync(folderName, ParentPath(parentItem), properties, t),
                (e, error) =>
                {
                    ReportTreeItem folder = null;
                    if (error == null)
                    {
                        // The new folder's ID and Path are the same string, as with items created
                        // by Store.
                        string path = ChildPath(parentItem, folderName);
                        // The folder takes its parent's permission list and starts as
                        // LoadChildrenCompleted, since a folder just created has no children to
                        // list. The parent must be non-null here, because its ID, Depth and
                        // Children are used.
                        folder = new ReportTreeItem
                        {
                            ID = path, Path = path, DisplayName = folderName, Description = folderDescription, Type = ReportTreeItemType.Folder, NodeType = ReportTreeItemType.Folder,
                            Parent = parentItem, ParentID = parentItem.ID, Depth = parentItem.Depth + 1, CreatedDate = DateTime.Now, ModifiedDate = DateTime.Now,
                            StorageType = ReportTreeStorageType.Server, ItemPermissions = parentItem.ItemPermissions,
                            StateEvent = ReportTreeItemStateEvent.LoadChildrenCompleted
                        };
                        parentItem.Children.Add(folder);
                        parentItem.HasChildren = true;
                    }
                    this.CreateFolderCompleted.RaiseEvent(this, error, folder, userState);
                });
        }

        /// <summary>A new folder (no folder given), or the folder renamed (moved to its new name) and described.</summary>
        public void SaveFolder(ReportTreeItem folderItem, ReportTreeItem parentItem, int customerId, string folderName, string folderDescription, object userState = null)
        {
            try
            {
                this.SaveFolderValidation(folderItem, parentItem, customerId, folderName, folderDescription);
            }
            catch (Exception ex)
            {
                this.SaveFolderCompleted.RaiseEvent(this, ex, folderItem, userState);
                return;
            }
            if (folderItem == null)
            {
                // No folder means a new one. A one-shot handler relays CreateFolder's result to
                // SaveFolderCompleted and removes itself on the first CreateFolderCompleted it
                // receives.
                EventHandler<CompletedEventArgs<ReportTreeItem>> created = null;
                created = (s, e) =>
                {
                    this.CreateFolderCompleted -= created;
                    this.SaveFolderCompleted.RaiseEvent(this, e.Error, e.Result, userState);
                };
                this.CreateFolderCompleted += created;
                this.CreateFolder(parentItem, customerId, folderName, folderDescription, userState);
                return;
            }
            // The folder keeps its parent unless a new parent is given. For example,
            // "/Finance/Old" renamed "New" with no parent gives "/Finance/New".
            string target = ChildPath(parentItem ?? folderItem.Parent, folderName);
            // SetProperties is addressed to the target path, so it must run after any move has
            // finished. Path, name and description change on the item only once the server accepts
            // the description.
            Action describe = () => this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.SetPropertiesCompleted += h, h => _client.SetPropertiesCompleted -= h,
                t => _client.SetPropertiesAsync(target, new[] { new Property { Name = "Description", Value = folderDescription ?? string.Empty } }, t),
                (e, error) =>
                {
                    if (error == null)
                    {
                        folderItem.Path = target;
                        folderItem.DisplayName = folderName;
                        folderItem.Description = folderDescription;
                    }
                    this.SaveFolderCompleted.RaiseEvent(this, error, folderItem, userState);
                });
            // The comparison is case-sensitive. An unchanged path skips MoveItem, and a failed
            // move raises SaveFolderCompleted with the item unchanged and no description set.
            if (string.Equals(folderItem.Path, target, StringComparison.Ordinal))
                describe();
            else
                this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.MoveItemCompleted += h, h => _client.MoveItemCompleted -= h,
                    t => _client.MoveItemAsync(folderItem.Path, target, t),
                    (e, error) =>
                    {
                        if (error != null) this.SaveFolderCompleted.RaiseEvent(this, error, folderItem, userState);
                        else describe();
                    });
        }

        /// <summary>The item of the given ID in the tree, with its properties read again from the catalogue.</summary>
        public void GetItemAttributes(object reportId, object userState = null)
        {
            // Accepts an ObjectID as it is, an int, or any other value through its string form.
            // The lookup then matches either the ID or the path against that value.
            var id = reportId as ObjectID ?? (reportId is int ? (ObjectID)(int)reportId : (ObjectID)Convert.ToString(reportId));
            var item = ReportsHelper.RootItem == null ? null : ReportsHelper.RootItem.Find(x => x.ID == id || x.Path == (string)id, true);
            // Only items already in the loaded tree can be refreshed. Anything else fails at once,
            // without a server call.
            if (item == null)
            {
                this.GetItemAttributesCompleted.RaiseEvent(this, new Exception("The item '" + id + "' is not in the reports tree."), null, userState);
                return;
            }
            // No property list is passed; the loop below picks out the few properties it knows and
            // ignores the rest.
            this.Invoke<GetPropertiesCompletedEventArgs>(h => _client.GetPropertiesCompleted += h, h => _client.GetPropertiesCompleted -= h,
                t => _client.GetPropertiesAsync(item.Path, null, t),
                (e, error) =>
                {
                    if (error == null)
                        foreach (var p in e.Result)
                        {
                            DateTime date;
                            // Hidden is true only for "True" in any case. ModifiedDate changes
                            // only when the value parses in the current culture, otherwise the old
                            // date stays.
                            if (p.Name == "Description") item.Description = p.Value;
                            else if (p.Name == "Hidden") item.IsHidden = string.Equals(p.Value, "True", StringComparison.OrdinalIgnoreCase);
                            else if (p.Name == "ModifiedBy") item.ModifiedBy = p.Value;
                            else if (p.Name == "ModifiedDate" && DateTime.TryParse(p.Value, out date)) item.ModifiedDate = date;
                            else if (p.Name == "MimeType") item.MimeType = p.Value;
                        }
                    this.GetItemAttributesCompleted.RaiseEvent(this, error, item, userState);
                });
        }

        /// <summary>
        /// The properties asked for go to the server unchanged, and the returned Property array is
        /// the Result.
        /// </summary>
        public void GetItemProperties(ReportTreeItem reportItem, Property[] Properties, object userState = null)
        {
            this.Invoke<GetPropertiesCompletedEventArgs>(h => _client.GetPropertiesCompleted += h, h => _client.GetPropertiesCompleted -= h,
                t => _client.GetPropertiesAsync(reportItem.Path, Properties, t),
                (e, error) => this.GetItemPropertiesCompleted.RaiseEvent(this, error, error == null ? e.Result : null, userState));
        }

        /// <summary>
        /// Only the server is changed; the tree item is not updated and is simply handed back in
        /// the event.
        /// </summary>
        public void SetItemProperties(ReportTreeItem reportItem, Property[] Properties, object userState = null)
        {
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.SetPropertiesCompleted += h, h => _client.SetPropertiesCompleted -= h,
                t => _client.SetPropertiesAsync(reportItem.Path, Properties, t),
                (e, error) => this.SetItemPropertiesCompleted.RaiseEvent(this, error, reportItem, userState));
        }

        /// <summary>
        /// The user's permissions on the item (on the root, with the system permissions too). With no item (DeleteItems asks
        /// so before it deletes), those of every item of the tree not known yet, in one event once all are read, with the
        /// first failure; an item whose permissions cannot be read stays without (not known).
        /// </summary>
        public void GetItemPermissions(ReportTreeItem reportItem, object userState = null)
        {
            // No item means a bulk read. This branch runs only when a root exists; otherwise a
            // null item goes to the single-item path below.
            if (reportItem == null && ReportsHelper.RootItem != null)
            {
                // Collects each tree item that has permissions not yet read. The root is added as
                // well when its own permissions are still unknown.
                var items = ReportsHelper.RootItem.FindAllChildren(x => x.HasPermissions && x.ItemPermissions == null, true).ToList();
                if (ReportsHelper.RootItem.ItemPermissions == null) items.Add(ReportsHelper.RootItem);
                // One count more than the reads, held by the final done(null). The event cannot
                // fire until every read has been started, and an empty list still raises it. With
                // three items pending starts at 4: three completions bring it to 1, and done(null)
                // brings it to 0 and raises the event.
                int pending = items.Count + 1;
                Exception failure = null;
                Action<Exception> done = error =>
                {
                    // Completions may come back on other threads, so the count and the first
                    // failure are guarded together. Later errors are dropped.
                    lock (items)
                    {
                        failure = failure ?? error;
                        if (--pending > 0) return;
                    }
                    // Raised once, outside the lock, with no result and the first failure (if
                    // any).
                    this.GetItemPermissionsCompleted.RaiseEvent(this, failure, null, userState);
                };
                foreach (var item in items)
                    this.ReadPermissions(item, done);
                done(null);
                return;
            }
            try
            {
                this.GetItemPermissionsValidation(reportItem);
            }
            catch (Exception ex)
            {
                this.GetItemPermissionsCompleted.RaiseEvent(this, ex, reportItem, userState);
                return;
            }
            // The single item's own permission read raises the event with that item.
            this.ReadPermissions(reportItem, error => this.GetItemPermissionsCompleted.RaiseEvent(this, error, reportItem, userState));
        }

        /// <summary>
        /// ReadPermissions fills an item's permission list, marking it Requested for the duration
        /// of the call. ParentPath is applied to the item itself, so an item with no path, or the
        /// root, is read at "/".
        /// </summary>
        private void ReadPermissions(ReportTreeItem reportItem, Action<Exception> completed)
        {
            reportItem.PermissionsStatus = ReportItemPermissionsStatus.Requested;
            this.Invoke<GetPermissionsCompletedEventArgs>(h => _client.GetPermissionsCompleted += h, h => _client.GetPermissionsCompleted -= h,
                t => _client.GetPermissionsAsync(ParentPath(reportItem), t),
                (e, error) =>
                {
                    // On failure the status goes back to Initial and ItemPermissions stays null.
                    // The item is then picked up again by the next bulk read.
                    if (error != null)
                    {
                        reportItem.PermissionsStatus = ReportItemPermissionsStatus.Initial;
                        completed(error);
                        return;
                    }
                    var permissions = e.Result.ToList();
                    // Only items other than the root finish after this one call. The root also
                    // needs the server's system permissions.
                    if (ParentPath(reportItem) != "/")
                    {
                        reportItem.ItemPermissions = permissions;
                        completed(null);
                        return;
                    }
                    this.Invoke<GetSystemPermissionsCompletedEventArgs>(h => _client.GetSystemPermissionsCompleted += h, h => _client.GetSystemPermissionsCompleted -= h,
                        t => _client.GetSystemPermissionsAsync(t),
                        (e2, error2) =>
                        {
                            if (error2 == null)
                            {
                                reportItem.SystemPermissions = e2.Result.ToList();
                                // For the root, ItemPermissions holds the item permissions
                                // followed by the system permissions, while SystemPermissions
                                // keeps the system ones on their own.
                                permissions.AddRange(e2.Result);
                            }
                            // If the system permissions fail, the root still keeps its item
                            // permissions, and the error goes to the caller.
                            reportItem.ItemPermissions = permissions;
                            completed(error2);
                        });
                });
        }

        /// <summary>The user's system permissions, kept in SystemPermissions under the server's address.</summary>
        public void GetSystemPermissions(object userState = null)
        {
            // Each read replaces the entry under the endpoint's absolute URI, so several servers
            // are kept apart. On error nothing is stored and the event carries a null result.
            this.Invoke<GetSystemPermissionsCompletedEventArgs>(h => _client.GetSystemPermissionsCompleted += h, h => _client.GetSystemPermissionsCompleted -= h,
                t => _client.GetSystemPermissionsAsync(t),
                (e, error) =>
                {
                    List<string> permissions = null;
                    if (error == null)
                    {
                        permissions = e.Result.ToList();
                        ReportsHelper.SystemPermissions[_client.Endpoint.Address.Uri.AbsoluteUri] = permissions;
                    }
                    this.GetSystemPermissionsCompleted.RaiseEvent(this, error, permissions, userState);
                });
        }
        #endregion

        #region Schedules
        public void ListSchedules(object userState = null)
        {
            // Each schedule comes back wrapped by ScheduleItem.CreateInstance in an
            // ObservableCollection, which is null on error.
            this.Invoke<ListSchedulesCompletedEventArgs>(h => _client.ListSchedulesCompleted += h, h => _client.ListSchedulesCompleted -= h,
                t => _client.ListSchedulesAsync(t),
                (e, error) => this.ListSchedulesCompleted.RaiseEvent(this, error,
                    error == null ? new ObservableCollection<ScheduleItem>(e.Result.Select(s => ScheduleItem.CreateInstance(s))) : null, userState));
        }

        /// <summary>The reports that run on a shared schedule, as tree items.</summary>
        public void ListScheduledReports(string scheduleId, object userState = null)
        {
            // Each catalogue item becomes a tree item through ConvertCatalogItemToReportTreeItem.
            // The collection is typed as object.
            this.Invoke<ListScheduledReportsCompletedEventArgs>(h => _client.ListScheduledReportsCompleted += h, h => _client.ListScheduledReportsCompleted -= h,
                t => _client.ListScheduledReportsAsync(scheduleId, t),
                (e, error) => this.ListScheduledReportsCompleted.RaiseEvent(this, error,
                    error == null ? new ObservableCollection<object>(e.Result.Select(c => (object)this.ConvertCatalogItemToReportTreeItem(c))) : null, userState));
        }

        /// <summary>
        /// The event echoes eventData back as its result, not the server's reply.
        /// </summary>
        public void FireEvent(string eventType, string eventData, object userState = null)
        {
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.FireEventCompleted += h, h => _client.FireEventCompleted -= h,
                t => _client.FireEventAsync(eventType, eventData, t),
                (e, error) => this.FireEventCompleted.RaiseEvent(this, error, eventData, userState));
        }

        /// <summary>
        /// The schedule's properties come back wrapped as a ScheduleItem.
        /// </summary>
        public void GetSchedule(string scheduleId, object userState = null)
        {
            this.Invoke<GetSchedulePropertiesCompletedEventArgs>(h => _client.GetSchedulePropertiesCompleted += h, h => _client.GetSchedulePropertiesCompleted -= h,
                t => _client.GetSchedulePropertiesAsync(scheduleId, t),
                (e, error) => this.GetScheduleCompleted.RaiseEvent(this, error, error == null ? ScheduleItem.CreateInstance(e.Result) : null, userState));
        }

        public void CreateSchedule(ScheduleItem scheduleItem, object userState = null)
        {
            // The item's Instance must be a Schedule, or the cast throws before any call is made.
            // Only the name and definition are sent, and the ID the server returns is stored on
            // the item.
            var schedule = (Schedule)scheduleItem.Instance;
            this.Invoke<CreateScheduleCompletedEventArgs>(h => _client.CreateScheduleCompleted += h, h => _client.CreateScheduleCompleted -= h,
                t => _client.CreateScheduleAsync(scheduleItem.Name, schedule.Definition, t),
                (e, error) =>
                {
                    if (error == null) scheduleItem.ScheduleID = e.Result;
                    this.CreateScheduleCompleted.RaiseEvent(this, error, scheduleItem, userState);
                });
        }

        public void UpdateSchedule(ScheduleItem scheduleItem, object userState = null)
        {
            // The schedule is found by ScheduleID, and its name and definition are replaced.
            var schedule = (Schedule)scheduleItem.Instance;
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.SetSchedulePropertiesCompleted += h, h => _client.SetSchedulePropertiesCompleted -= h,
                t => _client.SetSchedulePropertiesAsync(scheduleItem.Name, scheduleItem.ScheduleID, schedule.Definition, t),
                (e, error) => this.UpdateScheduleCompleted.RaiseEvent(this, error, scheduleItem, userState));
        }

        /// <summary>
        /// The deleted ID is echoed back as the result.
        /// </summary>
        public void DeleteSchedule(string scheduleId, object userState = null)
        {
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.DeleteScheduleCompleted += h, h => _client.DeleteScheduleCompleted -= h,
                t => _client.DeleteScheduleAsync(scheduleId, t),
                (e, error) => this.DeleteScheduleCompleted.RaiseEvent(this, error, scheduleId, userState));
        }
        #endregion

        #region Subscriptions
        /// <summary>
        /// Null report and owner values are passed to the server as they are.
        /// </summary>
        public void ListSubscriptions(string report = null, string owner = null, object userState = null)
        {
            this.Invoke<ListSubscriptionsCompletedEventArgs>(h => _client.ListSubscriptionsCompleted += h, h => _client.ListSubscriptionsCompleted -= h,
                t => _client.ListSubscriptionsAsync(report, owner, t),
                (e, error) => this.ListSubscriptionsCompleted.RaiseEvent(this, error,
                    error == null ? new ObservableCollection<SubscriptionItem>(e.Result.Select(s => SubscriptionItem.CreateInstance(s))) : null, userState));
        }

        /// <summary>
        /// The server returns the properties as separate values, so they are put back together into
        /// a Subscription; the owner comes from Result. MatchData and Parameters are set on the
        /// item after it is wrapped.
        /// </summary>
        public void GetSubscriptionProperties(string subscriptionId, object userState = null)
        {
            this.Invoke<GetSubscriptionPropertiesCompletedEventArgs>(h => _client.GetSubscriptionPropertiesCompleted += h, h => _client.GetSubscriptionPropertiesCompleted -= h,
                t => _client.GetSubscriptionPropertiesAsync(subscriptionId, t),
                (e, error) =>
                {
                    SubscriptionItem item = null;
                    if (error == null)
                    {
                        item = SubscriptionItem.CreateInstance(new Subscription
                        {
                            SubscriptionID = subscriptionId, Owner = e.Result, DeliverySettings = e.ExtensionSettings, Description = e.Description, Active = e.Active,
                            Status = e.Status, EventType = e.EventType
                        });
                        item.MatchData = e.MatchData;
                        item.Parameters = e.Parameters;
                    }
                    this.GetSubscriptionPropertiesCompleted.RaiseEvent(this, error, item, userState);
                });
        }

        /// <summary>
        /// Same as GetSubscriptionProperties, but the subscription is also marked data-driven and
        /// keeps its DataRetrievalPlan.
        /// </summary>
        public void GetDataDrivenSubscriptionProperties(string subscriptionId, object userState = null)
        {
            this.Invoke<GetDataDrivenSubscriptionPropertiesCompletedEventArgs>(h => _client.GetDataDrivenSubscriptionPropertiesCompleted += h, h => _client.GetDataDrivenSubscriptionPropertiesCompleted -= h,
                t => _client.GetDataDrivenSubscriptionPropertiesAsync(subscriptionId, t),
                (e, error) =>
                {
                    SubscriptionItem item = null;
                    if (error == null)
                    {
                        item = SubscriptionItem.CreateInstance(new Subscription
                        {
                            SubscriptionID = subscriptionId, Owner = e.Result, DeliverySettings = e.ExtensionSettings, Description = e.Description, Active = e.Active,
                            Status = e.Status, EventType = e.EventType, IsDataDriven = true
                        });
                        item.MatchData = e.MatchData;
                        item.Parameters = e.Parameters;
                        item.DataRetrievalPlan = e.DataRetrievalPlan;
                    }
                    this.GetDataDrivenSubscriptionPropertiesCompleted.RaiseEvent(this, error, item, userState);
                });
        }

        /// <summary>
        /// The item's Instance must be a Subscription, or the cast throws.
        /// </summary>
        private static ExtensionSettings DeliverySettings(SubscriptionItem item)
        {
            return ((Subscription)item.Instance).DeliverySettings;
        }

        /// <summary>
        /// The plain subscription calls take a ParameterValue array, so entries of any other type
        /// are dropped and null stays null. The data-driven calls pass Parameters unchanged.
        /// </summary>
        private static ParameterValue[] ParameterValues(SubscriptionItem item)
        {
            return item.Parameters == null ? null : item.Parameters.OfType<ParameterValue>().ToArray();
        }

        /// <summary>
        /// The new subscription is created on the item's Path. The server's new ID is stored on the
        /// item and also returned as the Result.
        /// </summary>
        public void CreateSubscription(SubscriptionItem subscriptionItem, object userState = null)
        {
            this.Invoke<CreateSubscriptionCompletedEventArgs>(h => _client.CreateSubscriptionCompleted += h, h => _client.CreateSubscriptionCompleted -= h,
                t => _client.CreateSubscriptionAsync(subscriptionItem.Path, DeliverySettings(subscriptionItem), subscriptionItem.Description, subscriptionItem.EventType,
                    subscriptionItem.MatchData, ParameterValues(subscriptionItem), t),
                (e, error) =>
                {
                    if (error == null) subscriptionItem.SubscriptionID = e.Result;
                    this.CreateSubscriptionCompleted.RaiseEvent(this, error, error == null ? e.Result : null, userState);
                });
        }

        /// <summary>
        /// Like CreateSubscription, but Parameters are passed without filtering and the data
        /// retrieval plan is sent too.
        /// </summary>
        public void CreateDataDrivenSubscription(SubscriptionItem subscriptionItem, object userState = null)
        {
            this.Invoke<CreateDataDrivenSubscriptionCompletedEventArgs>(h => _client.CreateDataDrivenSubscriptionCompleted += h, h => _client.CreateDataDrivenSubscriptionCompleted -= h,
                t => _client.CreateDataDrivenSubscriptionAsync(subscriptionItem.Path, DeliverySettings(subscriptionItem), subscriptionItem.DataRetrievalPlan, subscriptionItem.Description,
                    subscriptionItem.EventType, subscriptionItem.MatchData, subscriptionItem.Parameters, t),
                (e, error) =>
                {
                    if (error == null) subscriptionItem.SubscriptionID = e.Result;
                    this.CreateDataDrivenSubscriptionCompleted.RaiseEvent(this, error, error == null ? e.Result : null, userState);
                });
        }

        /// <summary>
        /// The subscription is found by its SubscriptionID; its Path is not sent.
        /// </summary>
        public void SetSubscriptionProperties(SubscriptionItem subscriptionItem, object userState = null)
        {
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.SetSubscriptionPropertiesCompleted += h, h => _client.SetSubscriptionPropertiesCompleted -= h,
                t => _client.SetSubscriptionPropertiesAsync(subscriptionItem.SubscriptionID, DeliverySettings(subscriptionItem), subscriptionItem.Description, subscriptionItem.EventType,
                    subscriptionItem.MatchData, ParameterValues(subscriptionItem), t),
                (e, error) => this.SetSubscriptionPropertiesCompleted.RaiseEvent(this, error, subscriptionItem, userState));
        }

        /// <summary>
        /// Updates the data-driven subscription by its ID, sending its plan and its Parameters as
        /// they are.
        /// </summary>
        public void SetDataDrivenSubscriptionProperties(SubscriptionItem subscriptionItem, object userState = null)
        {
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.SetDataDrivenSubscriptionPropertiesCompleted += h, h => _client.SetDataDrivenSubscriptionPropertiesCompleted -= h,
                t => _client.SetDataDrivenSubscriptionPropertiesAsync(subscriptionItem.SubscriptionID, DeliverySettings(subscriptionItem), subscriptionItem.DataRetrievalPlan,
                    subscriptionItem.Description, subscriptionItem.EventType, subscriptionItem.MatchData, subscriptionItem.Parameters, t),
                (e, error) => this.SetDataDrivenSubscriptionPropertiesCompleted.RaiseEvent(this, error, subscriptionItem, userState));
        }

        public void DeleteSubscription(string subscriptionId, object userState = null)
        {
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.DeleteSubscriptionCompleted += h, h => _client.DeleteSubscriptionCompleted -= h,
                t => _client.DeleteSubscriptionAsync(subscriptionId, t),
                (e, error) => this.DeleteSubscriptionCompleted.RaiseEvent(this, error, subscriptionId, userState));
        }
        #endregion

        #region Roles and policies
        /// <summary>
        /// The server's task array is the Result, with nothing converted.
        /// </summary>
        public void ListTasks(SecurityScopeEnum securityScope, object userState = null)
        {
            this.Invoke<ListTasksCompletedEventArgs>(h => _client.ListTasksCompleted += h, h => _client.ListTasksCompleted -= h,
                t => _client.ListTasksAsync(securityScope, t),
                (e, error) => this.ListTasksCompleted.RaiseEvent(this, error, error == null ? e.Result : null, userState));
        }

        /// <summary>
        /// Each role is wrapped in a RoleItem, and the collection is null on error.
        /// </summary>
        public void ListRoles(SecurityScopeEnum securityScope, object userState = null)
        {
            this.Invoke<ListRolesCompletedEventArgs>(h => _client.ListRolesCompleted += h, h => _client.ListRolesCompleted -= h,
                t => _client.ListRolesAsync(securityScope, t),
                (e, error) => this.ListRolesCompleted.RaiseEvent(this, error,
                    error == null ? new ObservableCollection<RoleItem>(e.Result.Select(r => new RoleItem(r))) : null, userState));
        }

        /// <summary>A role with its description and its tasks (by their IDs).</summary>
        public void GetRole(string name, object userState = null)
        {
            // The server returns only task IDs, so each Task carries just its TaskID.
            this.Invoke<GetRolePropertiesCompletedEventArgs>(h => _client.GetRolePropertiesCompleted += h, h => _client.GetRolePropertiesCompleted -= h,
                t => _client.GetRolePropertiesAsync(name, t),
                (e, error) =>
                {
                    RoleItem role = null;
                    if (error == null)
                        role = new RoleItem(new Role { Name = name, Description = e.Description }) { Tasks = e.Result.Select(id => new Task { TaskID = id }).ToArray() };
                    this.GetRoleCompleted.RaiseEvent(this, error, role, userState);
                });
        }

        /// <summary>
        /// A role with no tasks sends an empty array rather than null.
        /// </summary>
        private static string[] TaskIDs(RoleItem roleItem)
        {
            return roleItem.Tasks == null ? new string[0] : roleItem.Tasks.Select(t => t.TaskID).ToArray();
        }

        /// <summary>
        /// The role's name, description and task IDs are sent, and the same RoleItem is returned.
        /// </summary>
        public void CreateRole(RoleItem roleItem, object userState = null)
        {
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.CreateRoleCompleted += h, h => _client.CreateRoleCompleted -= h,
                t => _client.CreateRoleAsync(roleItem.Name, roleItem.Description, TaskIDs(roleItem), t),
                (e, error) => this.CreateRoleCompleted.RaiseEvent(this, error, roleItem, userState));
        }

        /// <summary>
        /// The role is found by name, and its description and tasks are replaced.
        /// </summary>
        public void UpdateRole(RoleItem roleItem, object userState = null)
        {
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.SetRolePropertiesCompleted += h, h => _client.SetRolePropertiesCompleted -= h,
                t => _client.SetRolePropertiesAsync(roleItem.Name, roleItem.Description, TaskIDs(roleItem), t),
                (e, error) => this.UpdateRoleCompleted.RaiseEvent(this, error, roleItem, userState));
        }

        public void DeleteRole(string roleName, object userState = null)
        {
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.DeleteRoleCompleted += h, h => _client.DeleteRoleCompleted -= h,
                t => _client.DeleteRoleAsync(roleName, t),
                (e, error) => this.DeleteRoleCompleted.RaiseEvent(this, error, roleName, userState));
        }

        /// <summary>
        /// The server's Policy array is the Result, with nothing converted.
        /// </summary>
        public void GetSystemPolicies(object userState = null)
        {
            this.Invoke<GetSystemPoliciesCompletedEventArgs>(h => _client.GetSystemPoliciesCompleted += h, h => _client.GetSystemPoliciesCompleted -= h,
                t => _client.GetSystemPoliciesAsync(t),
                (e, error) => this.GetSystemPoliciesCompleted.RaiseEvent(this, error, error == null ? e.Result : null, userState));
        }

        /// <summary>
        /// The policies sent are echoed back as the result.
        /// </summary>
        public void UpdateSystemPolicies(Policy[] policies, object userState = null)
        {
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.SetSystemPoliciesCompleted += h, h => _client.SetSystemPoliciesCompleted -= h,
                t => _client.SetSystemPoliciesAsync(policies, t),
                (e, error) => this.UpdateSystemPoliciesCompleted.RaiseEvent(this, error, policies, userState));
        }

        /// <summary>
        /// The policies and the item's inherit-parent flag come back together in one ItemPolicies.
        /// </summary>
        public void GetItemPolicies(string item, object userState = null)
        {
            this.Invoke<GetPoliciesCompletedEventArgs>(h => _client.GetPoliciesCompleted += h, h => _client.GetPoliciesCompleted -= h,
                t => _client.GetPoliciesAsync(item, t),
                (e, error) => this.GetItemPoliciesCompleted.RaiseEvent(this, error,
                    error == null ? new ItemPolicies { Policies = e.Result, InheritParent = e.InheritParent } : null, userState));
        }

        /// <summary>
        /// Replaces the item's policies. The item path is echoed back as the result.
        /// </summary>
        public void UpdateItemPolicies(string item, Policy[] policies, object userState = null)
        {
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.SetPoliciesCompleted += h, h => _client.SetPoliciesCompleted -= h,
                t => _client.SetPoliciesAsync(item, policies, t),
                (e, error) => this.UpdateItemPoliciesCompleted.RaiseEvent(this, error, item, userState));
        }

        /// <summary>
        /// The item's own policies are given up in favour of its parent's, and the path is echoed
        /// back.
        /// </summary>
        public void InheritParentSecurity(string item, object userState = null)
        {
            this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => _client.InheritParentSecurityCompleted += h, h => _client.InheritParentSecurityCompleted -= h,
                t => _client.InheritParentSecurityAsync(item, t),
                (e, error) => this.InheritParentSecurityCompleted.RaiseEvent(this, error, item, userState));
        }
        #endregion
    }
}
