using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

using TeltaTia;
using System.ComponentModel;
using SilverlightBI.Library;
namespace SilverlightBI.Helpers
{
    public partial class ReportsHelperSSRS : ReportsHelper, IReportsHelper
    {
        /// <summary>
        /// Event triggered when the LoadReportDefinitionCompleted operation is done
        /// </summary>
        public event EventHandler<CompletedEventArgs<SilverlightSSRS.ReportExecutionService.LoadReportDefinitionCompletedEventArgs>> LoadReportDefinitionCompleted;

        /// <summary>
        /// Event triggered when the RenderCompleted operation is done
        /// </summary>
        public event EventHandler<CompletedEventArgs<SilverlightSSRS.ReportExecutionService.RenderCompletedEventArgs>> RenderCompleted;

        /// <summary>
        /// Event triggered when the LoadReport operation is done
        /// </summary>
        public event EventHandler<CompletedEventArgs<SilverlightSSRS.ReportExecutionService.LoadReportCompletedEventArgs>> LoadReportCompleted;


        /// <summary>
        /// Gets a value indicating whether this instance has email service.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has email service; otherwise, <c>false</c>.
        /// </value>
        public bool HasEmailService
        {
            get {return true; }
        }

        /// <summary>
        /// Gets the type of the reports storage.
        /// </summary>
        /// <value>
        /// The type of the reports storage.
        /// </value>
        public App.ReportsStorageEnum ReportsStorageType
        {
            get { return App.ReportsStorageEnum.ReportServer; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportsHelperSSRS"/> class.
        /// </summary>
        public ReportsHelperSSRS()
            : base()
        {
            if (string.IsNullOrWhiteSpace(App.TheApp.SSRSEndpoint))
            {
                throw new Exception("Please, configure the SSRSEndpoint option in the xap.xml file");
            }

            _client = CreateServiceClient();
            _clientEx = this.CreateServiceClientEx();
         

        }


        /// <summary>
        /// Core method that gets the child collection of the parentFolderItem from the source and updates
        /// the target paramater with the results in a async way.
        /// </summary>
        /// <param name="parentFolderItem">The parent folder.</param>
        /// <param name="userState">The user state.</param>
        public void ListChildren(ReportTreeItem parentFolderItem, object userState=null)
        {
            // A null folder stands for the root, which the first listing puts in ItemsSource.
            parentFolderItem = parentFolderItem ?? this.GetOrCreateRootItem();

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork+=new DoWorkEventHandler(ListChildren_DoWork);

            worker.RunWorkerAsync(new object[] {parentFolderItem, userState });
        }


        /// <summary>
        /// Handles the DoWork event of the backgroundworker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        private void ListChildren_DoWork(object sender, DoWorkEventArgs e)
        {
            var parentFolderItem = ((object[])e.Argument)[0] as ReportTreeItem;
            var userState = ((object[])e.Argument)[1] as object;

            // A zero timeout only tests the handle: skip is true when another listing already
            // holds it, meaning this request arrived while a load was in progress.
            bool skip = !ReportsHelper.LoadingReports.WaitOne(0);

            // Block until the lock we own free
            ReportsHelper.LoadingReports.WaitOne();

            // A request that arrived during a load, for the same folder that was loaded last,
            // reuses the existing children instead of calling the server again; a null folder
            // stands for the root item on both sides.
            if (skip) // The event was after the initial lock, so don't change the tree.
            {
                ReportTreeItem otherParentFolderItem = parentFolderItem ?? ReportsHelper.RootItem;
                ReportsHelper._lastLoadedItem = ReportsHelper._lastLoadedItem ?? ReportsHelper.RootItem;

                // Items are compared first by reference and then by ID, so a different object for
                // the same folder still counts as a match.
                if (otherParentFolderItem == ReportsHelper._lastLoadedItem ||  otherParentFolderItem != null && ReportsHelper._lastLoadedItem != null && otherParentFolderItem.ID == ReportsHelper._lastLoadedItem.ID)
                {
                    var mainThreadDispatcher = System.Windows.Deployment.Current.Dispatcher;

                    // Both completion events are raised on the UI thread, because listeners update
                    // tree items bound to the UI.
                    mainThreadDispatcher.BeginInvoke(() =>
                    {
                                //items items collection was not replace, so fire the event with the same
                                //existing children collection
                                ReportsHelper.RaiseListChildrenCompletedEvent(this, null, ReportsHelper._lastLoadedItem);

                             
                                //fire the event with the same
                                //existing children collection
                                var results = ReportsHelper._lastLoadedItem; 

                                this.ListChildrenCompleted.RaiseEvent(this, null, results, userState);
                    });

                    // Returning here leaves LoadingReports signaled, so the next waiter is not
                    // blocked by this request.
                    return;
                }


            }

            // Reset marks a load as in progress again until the server answers; later requests for
            // the same folder then take the reuse path above.
            ReportsHelper.LoadingReports.Reset();

            
            //if argument is null, get the root node children, else get the specific folder children

            var folderPath = parentFolderItem == null ? "/" : parentFolderItem.Path;
           

            // Both the folder item and the caller's user state travel as the WCF user state, so
            // the completion handler can recover them; a null folder is listed as "/".
            this._client.ExecuteAsyncRepeatedly<SilverlightSSRS.ReportService.ReportingService2005Soap, SilverlightSSRS.ReportService.ListChildrenCompletedEventArgs>(() => this._client.ListChildrenAsync(folderPath , false ,new object[] { parentFolderItem,  userState }),
                    (handler) => this._client.ListChildrenCompleted += handler,
                    this.client_ListChildrenCompleted,
                    "ListChildrenCompleted",
                    ReportsHelper.RequestRetries);
             

            return;       
            
        }

        /// <summary>
        /// Handles the ListChildrenCompleted event of the client control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SilverlightSSRS.ReportService.ListChildrenCompletedEventArgs"/> instance containing the event data.</param>
        void client_ListChildrenCompleted(object sender, SilverlightSSRS.ReportService.ListChildrenCompletedEventArgs e)
        {
            var ws = sender as SilverlightSSRS.ReportService.ReportingService2005SoapClient;

            if (ws == null) return;

            // The handler unsubscribes itself, so a later call on the same client does not run
            // this method twice.
            ws.ListChildrenCompleted -= this.client_ListChildrenCompleted;

            // Gets the Custom Message Inspector information embedded at the Custom Binding by the CustomMessageInspector class, of the current message
            #region Server Version
            var basicHttpMessageInspectorBinding = ws.Endpoint.Binding as BasicHttpMessageInspectorBinding;
                   
            if (basicHttpMessageInspectorBinding != null)
            {
                string serverVersion = basicHttpMessageInspectorBinding.ServerVersion;

                if (serverVersion.IsNotNullNorEmpty())
                {
                    // The version string is split on dots and only the second part is kept, for
                    // example "10.50.1600" stores "50" for this endpoint.
                    var array = serverVersion.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                    if (array.Length > 1)
                    {
                        var endpointAddress = ws.Endpoint.Address.Uri.AbsoluteUri;

                        // Trimming the address to its last "/" lets every service on the same
                        // server share one ServerVersions key.
                        endpointAddress = endpointAddress.TrimEndTo("/", StringComparison.OrdinalIgnoreCase);

                        ReportsHelper.ServerVersions[endpointAddress] = array[1];
                    }
                }
            }
            #endregion

            ReportTreeItem parentFolderItem = ((object[])e.UserState)[0] as ReportTreeItem;

            object userState = ((object[])e.UserState)[1] as object;

            this.ProcessListChildrenCompleted(sender, e);
        }

        /// <summary>
        /// Processes the ListChildrenCompleted event of the client control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SilverlightSSRS.ReportService.ListChildrenCompletedEventArgs"/> instance containing the event data.</param>
        private void ProcessListChildrenCompleted(object sender, SilverlightSSRS.ReportService.ListChildrenCompletedEventArgs e)
        {
            var mainThreadDispatcher = System.Windows.Deployment.Current.Dispatcher;

            //run in a UI thread
            mainThreadDispatcher.BeginInvoke(() =>
            {
                // The listing has ended (answer, error or cancel): the next one may start.
                ReportsHelper.LoadingReports.Set();

                ReportTreeItem parentFolderItem = ((object[])e.UserState)[0] as ReportTreeItem;

                object userState = ((object[])e.UserState)[1] as object;

                ReportTreeItem results = null;

               

                // A cancelled call returns without raising any completion event.
                if (e.Cancelled) return;

                // With a null parent or an error, results stays null, and listeners get the error
                // together with a null item.
                if (parentFolderItem != null)
                {
                    if (e.Error == null)
                    {
                        // Convert the object model to the more generic tree model
                        results = parentFolderItem;
                        // Old children are cleared before the server list is added, so the folder
                        // ends up with exactly the current contents.
                        results.Children.Clear();
                        results.HasChildren = false;

                        // Select is lazy; the conversion runs only when AddRangeUnique enumerates
                        // it.
                        var items = e.Result.Select(x =>
                        {
                            var trtiItem = this.ConvertCatalogItemToReportTreeItem(x);
                            trtiItem.Parent = parentFolderItem;
                            trtiItem.ParentID = parentFolderItem.ID;
                            trtiItem.Depth = parentFolderItem.Depth + 1;

                            return trtiItem;

                        });
                        results.Children.AddRangeUnique(items);

                        // The listed items' rights, read as the explorer's refresh reads them; one that cannot be
                        // read stays unknown (and is read again when asked for).
                        foreach (var item in results.Children.Where(x => x.HasPermissions && x.ItemPermissions == null).ToList())
                            this.ReadPermissions(item, error => { });

                        // If it's an empty folder, disable load on demand
                        if (results.Children.Count == 0)
                        {
                            // An empty folder is marked as already loaded, so load on demand does
                            // not query it again.
                            results.StateEvent = ReportTreeItemStateEvent.LoadChildrenCompleted;
                        }
                        else
                        {
                            results.HasChildren = true;
                        }


                    }
                }

                ReportsHelper.RaiseListChildrenCompletedEvent(this, e.Error, results);


                ListChildrenCompleted.RaiseEvent(this, e.Error, results, userState);

                // Use a timer that polls the loaded folders in the main thread and completes the task
                // once every folder has finished loading its children

                if (results != null && results.Children.Count > 0)
                {
                    
                    EventHandler evaluateAndStopWXF = null;

                    // If the child folders never all report loaded, this timer ends the wait after
                    // 10 seconds with a TimeoutException followed by the task completed event.
                    DispatcherTimer expandTimeoutTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(10) };
                    expandTimeoutTimer.Tick += (s, evt) =>
                    {
                        expandTimeoutTimer.Stop();

                        this.RaiseErrorEvent(null, new TimeoutException());


                        //notify about the timeout
                        this.RaiseTaskCompletedEvent();
                    };
                    expandTimeoutTimer.Start();

                    DispatcherTimer pollingTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
                    pollingTimer.Start();

                    // Every 3 seconds this checks the child folders; the task completes only when
                    // each one that has, or may have, children has reached LoadChildrenCompleted.
                    evaluateAndStopWXF = (s1, e1) =>
                    {

                        var folders =  parentFolderItem.Children.Where(t => t.Children.Count > 0 || t.HasChildren);

                        // With no child folders there is nothing to wait for, so both timers
                        // stop and the task completes.
                        if (folders.Count() < 1)
                        {
                            pollingTimer.Stop();
                            expandTimeoutTimer.Stop();
                            this.RaiseTaskCompletedEvent();
                            return;

                        }

                        foreach (var folderItem in folders)
                        {
                            //check item
                            //if item has not children or is not visible, count less than 1 element, there is no need to be pending

                            if (folderItem.Children.Count < 1)
                            {
                                // A folder whose children have not arrived yet goes back to None,
                                // which keeps the wait pending.
                                folderItem.StateEvent = ReportTreeItemStateEvent.None;
                            }
                           
                            //if there is at least one folder without children, then there is a task pending
                                if (folderItem.StateEvent != ReportTreeItemStateEvent.LoadChildrenCompleted)
                                {
                                    return;
                                }
                           
                        }



                        // Both timers stop before completion so the timeout cannot fire after
                        // success.
                        pollingTimer.Stop();
                        expandTimeoutTimer.Stop();

                        // Small delay to help the children UI catches up
                        var smallDelayTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(.5) };
                        smallDelayTimer.Tick += (s2, E2) =>
                        {
                            smallDelayTimer.Stop();
                            this.RaiseTaskCompletedEvent();
                        };
                        smallDelayTimer.Start();
                    };
                    pollingTimer.Tick += evaluateAndStopWXF;
                }
                else
                {
                    // Empty or failed results complete the task at once without polling.
                    this.RaiseTaskCompletedEvent();
                }

            });




        }




        /// <summary>
        /// Converts the CatalogItem of the WCF service to the ReportTreeItem type.
        /// </summary>
        /// <param name="catalogItem">The catalog item.</param>
        /// <returns></returns>
        private ReportTreeItem ConvertCatalogItemToReportTreeItem(SilverlightSSRS.ReportService.CatalogItem catalogItem)
        {
            var extension = "";
            var displayName = catalogItem.Name;

            var itemType = ReportTreeItemType.Unknown;

            switch (catalogItem.Type)
            {
                case SilverlightSSRS.ReportService.ItemTypeEnum.DataSource:
                    itemType = ReportTreeItemType.DataSource;
                    break;
                case SilverlightSSRS.ReportService.ItemTypeEnum.Folder:
                    itemType = ReportTreeItemType.Folder;
                    break;
                case SilverlightSSRS.ReportService.ItemTypeEnum.Report:
                    itemType = ReportTreeItemType.RdlFile;
                    break;
                case SilverlightSSRS.ReportService.ItemTypeEnum.LinkedReport:
                    itemType = ReportTreeItemType.LinkedReport;
                    break;
                case SilverlightSSRS.ReportService.ItemTypeEnum.Resource:
                    itemType = ReportTreeItemType.File;

                   // For resources the text after the last dot becomes the lower-case extension
                   // and is removed from the display name, for example "Logo.PNG" gives "Logo" and
                   // "png"; a trailing dot gives an empty extension.
                   var lastDotIndex =  displayName.LastIndexOf('.');

                   if (lastDotIndex > -1)
                   {
                       if (displayName.Length > (lastDotIndex + 1))
                       {
                           extension = displayName.Substring(lastDotIndex + 1).ToLower();
                       }

                       displayName = displayName.Substring(0, lastDotIndex);
                     
                   }
                        

                    break;
                case SilverlightSSRS.ReportService.ItemTypeEnum.Unknown:
                    itemType = ReportTreeItemType.Unknown;
                    break;
                default:
                    itemType = ReportTreeItemType.Unknown;
                    break;
            }

            // Media formats that are already compressed are never marked for compression; other
            // files follow the CompressReportBeforeSaving setting.
            ReportTreeItem trtiItem = new ReportTreeItem
            {
                ID = (ObjectID)catalogItem.ID,
                DisplayName = displayName,
                Path = catalogItem.Path,
                VirtualPath = catalogItem.VirtualPath,
                Extension = extension,
                Description = catalogItem.Description,
                Type = itemType,
                IsLinkedReport = catalogItem.Type == SilverlightSSRS.ReportService.ItemTypeEnum.LinkedReport,
                IsHidden = catalogItem.Hidden,
                IsDefault = false, //not definition of default yet
                IsCompressed = !(extension == "png" ||
                extension == "gif" || extension == "bmp" ||
                extension == "jpg" || extension == "jpeg" || extension == "tif" || extension == "tiff" ||
                extension == "mp3" || extension == "wma" || extension == "wmv") && App.TheApp.CompressReportBeforeSaving,

                CreatedBy = catalogItem.CreatedBy,
                CreatedDate = catalogItem.CreationDate,
                ModifiedBy = catalogItem.ModifiedBy,
                ModifiedDate = catalogItem.ModifiedDate,
                MimeType = catalogItem.MimeType,
                Size = catalogItem.Size,
                IsLoadOnDemandEnabled = itemType == ReportTreeItemType.DataSource || itemType == ReportTreeItemType.Folder

            };
            return trtiItem;
        }



        /// <summary>
        /// Core method that synchronize the child collection of the parentFolder item from the source and updates
        /// the target paramater with the results in a async way.
        /// </summary>
        /// <param name="parentFolderItem">The parent folder.</param>
        /// <param name="userState">The user state.</param>
        /// <remarks>Non opening the folder means quick refresh the existings items without changing the children collection</remarks>
        public void SynchronizeChildren(ReportTreeItem parentFolderItem, object userState = null)
        {
            // A missing item or path ends the call at once with SynchronizeChildrenCompleted and no server
            // request.
            if (parentFolderItem == null || parentFolderItem.Path.IsNullOrEmpty())
            {
                this.SynchronizeChildrenCompleted.RaiseEvent(this, null, parentFolderItem, userState);

                return;
            }

            var folderPath = parentFolderItem == null ? "/" : parentFolderItem.Path;

            // Unlike ListChildren this does not take LoadingReports; the existing children are
            // only reconciled with the server list.
            _client.ExecuteAsyncRepeatedly<SilverlightSSRS.ReportService.ReportingService2005Soap, SilverlightSSRS.ReportService.ListChildrenCompletedEventArgs>(() => _client.ListChildrenAsync(folderPath, false, new object[] { parentFolderItem, userState}),
             (handler) => _client.ListChildrenCompleted += handler,
             this.client_SynchronizeChildrenCompleted,
            "ListChildrenCompleted",
            ReportsHelper.RequestRetries);
        }


        /// <summary>
        /// Handles the ListChildrenCompleted event of the client control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SilverlightSSRS.ReportService.ListChildrenCompletedEventArgs"/> instance containing the event data.</param>
        private void client_SynchronizeChildrenCompleted(object sender, SilverlightSSRS.ReportService.ListChildrenCompletedEventArgs e)
        {
            Exception exception = null;
            object userState = null;
            ReportTreeItem parentFolderItem = null;
            try
            {

                var ws = sender as SilverlightSSRS.ReportService.ReportingService2005SoapClient;

                if (ws == null) return;

                ws.ListChildrenCompleted -= this.client_SynchronizeChildrenCompleted;

                parentFolderItem = ((object[])e.UserState)[0] as ReportTreeItem;

                userState = ((object[])e.UserState)[1] as object;

                if (parentFolderItem == null) return;

                if (e.Cancelled) return;

                if (e.Error != null)
                {
                    exception = this.ProcessSoapFaultRequest(ws, e.Error);
                    return;
                }
                else
                {
                    // Convert the object model to the more generic tree model
                    var serverItems = e.Result.Select(x =>
                    {
                        var trtiItem = this.ConvertCatalogItemToReportTreeItem(x);
                        trtiItem.Parent = parentFolderItem;
                        trtiItem.ParentID = parentFolderItem.ID;
                        trtiItem.Depth = parentFolderItem.Depth + 1;
                        return trtiItem;

                    });

                    {
                        //if something was deleted, remove it

                        bool changed = false;

                        // Children whose IDs the server no longer returns are removed.
                        var deletedItem = parentFolderItem.Children.Except(serverItems, (x, y) =>
                        {
                            return x.ID == y.ID;

                        });

                        if (deletedItem.Count() > 0)
                        {
                            //we have something to remove before updating the tree
                            changed = true;
                            parentFolderItem.Children.RemoveRange(deletedItem);

                        }



                        //if something new was added, add it
                        var addedItem = serverItems.Except(parentFolderItem.Children, (x, y) =>
                        {
                            return x.ID == y.ID;

                        }).ToList();

                        if (addedItem.Count() > 0)
                        {
                            changed = true;
                            //we have something to add to the tree
                            //for grab the permissions for only the new one, for optimizing server calls

                            //we will ingnore items that have been renamed or deleted from other report designe,

                            var allItems = from item in parentFolderItem.Children.Union(addedItem)
                                           orderby item.IsFolder descending, item.DisplayName, item.Type
                                           select item;



                            var orderedItems = allItems.ToList();
                            parentFolderItem.Children.Clear();
                            parentFolderItem.Children.AddRangeUnique(orderedItems);

                            //get the permision for the newlly added report item in the ssrs
                            foreach (var item in addedItem)
                            {
                                // Permissions are fetched only for the new items, to limit server
                                // calls.
                                this.GetItemPermissions(item);
                            }
                        }
                        //otherwire show the item as it is


                        if (changed)
                        {
                            // ListChildrenCompleted fires only when the children changed;
                            // SynchronizeChildrenCompleted always fires from the finally block,
                            // including after early returns.
                            this.ListChildrenCompleted.RaiseEvent(this, exception, parentFolderItem, userState);
                        }

                    }

                    return;


                }
            }
            catch (Exception ex)
            {
                exception = ex;

            }
            finally
            {
                this.SynchronizeChildrenCompleted.RaiseEvent(this, exception, parentFolderItem, userState);

            }
        }





        /// <summary>
        /// Core method that deletes the report file from the source in a async way.
        /// </summary>
        /// <param name="reportItem">The report item.</param>
        /// <param name="updateChildrenCollection">if set to <c>true</c> [update children collection].</param>
        /// <param name="userState">The user state.</param>
        public void DeleteItem(ReportTreeItem reportItem, bool updateChildrenCollection = true, object userState = null)
        {
            try
            {
                try
                {
                    if (reportItem == null || reportItem.Path.IsNullOrEmpty())
                    {
                        this.DeleteItemCompleted.RaiseEvent(this, null, reportItem, userState);
                        return;
                    }

                    // Without permissions loaded, they are fetched first on a worker thread, and
                    // the delete is run again from the completion handler on the UI thread.
                    if (reportItem.ItemPermissions == null)
                    {
                        BackgroundWorker worker = new BackgroundWorker();

                        worker.DoWork += (s1, e1) =>
                        {

                            EventHandler<CompletedEventArgs<ReportTreeItem>> permissionsHandler = null;

                            permissionsHandler = (s2, e2) =>
                            {
                                // The handler removes itself so it calls DeleteItem only once; the
                                // retried call passes no user state.
                                GetItemPermissionsCompleted -= permissionsHandler;

                                if (Deployment.Current.Dispatcher.CheckAccess() == false)
                                {
                                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                                    {
                                        this.DeleteItem(reportItem, updateChildrenCollection);
                                    });
                                    return;
                                }


                                this.DeleteItem(reportItem, updateChildrenCollection);
                            };

                            GetItemPermissionsCompleted += permissionsHandler;


                            this.GetItemPermissions(reportItem);
                        };

                        worker.RunWorkerAsync();

                        return;
                    }

                    //check user permissions
                    this.DeleteItemValidation(reportItem);

                }
                catch (Exception ex)
                {
                    this.DeleteItemCompleted.RaiseEvent(this, ex, reportItem, null);
                    return;
                }

                // The item, the update flag and the user state travel as the WCF user state, in
                // that order, and are read back by index in the completion handler.
                this._client.ExecuteAsyncRepeatedly<SilverlightSSRS.ReportService.ReportingService2005Soap, System.ComponentModel.AsyncCompletedEventArgs>(() => this._client.DeleteItemAsync(reportItem.Path, new object[] { reportItem, updateChildrenCollection, userState }),
                 (handler) => this._client.DeleteItemCompleted += handler,
                 this.client_DeleteItemCompleted,
                 "DeleteItemCompleted",
                 ReportsHelper.RequestRetries);
            
                return;
            }
            catch (Exception ex)
            {
                this.DeleteItemCompleted.RaiseEvent(this, ex, reportItem, null);
            }

        }

        /// <summary>
        /// Handles the DeleteItemCompleted event of the client control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.AsyncCompletedEventArgs"/> instance containing the event data.</param>
        void client_DeleteItemCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            Exception exception = null;
            object userState = null;
            ReportTreeItem reportItem = null;

            try
            {
                var ws = sender as SilverlightSSRS.ReportService.ReportingService2005SoapClient;

                if (ws == null) return;

                ws.DeleteItemCompleted -= this.client_DeleteItemCompleted;

                reportItem = ((object[])e.UserState)[0] as ReportTreeItem;
                // The order here must match the array built in DeleteItem: item, flag, user state.
                var updateChildrenCollection = (Boolean)((object[])e.UserState)[1];
                userState = ((object[])e.UserState)[2] as object;

                if (e.Cancelled) return;

                if (e.Error != null)
                {

                    exception = this.ProcessSoapFaultRequest(ws, e.Error);
                    return;
                }
                else
                {
                    if (updateChildrenCollection)
                    {
                        // The item leaves its parent's children only when the caller asked for it
                        // and the server reported no error.
                        if (reportItem != null && reportItem.Parent != null) reportItem.Parent.Children.Remove(reportItem);
                    }
                }
            }
            catch (Exception ex)
            {
                exception = ex;

            }
            finally
            {
                this.DeleteItemCompleted.RaiseEvent(this, exception, reportItem, userState);

            }
        }



        /// <summary>
        /// Core method that deletes the report files from the source in a async way.
        /// </summary>
        /// <param name="reportItems">The report items.</param>
        /// <param name="userState">The user state.</param>
        public void DeleteItems(IEnumerable<ReportTreeItem> reportItems, object userState = null)
        {


            try
            {
                // Where is lazy; the filter runs again each time the sequence is enumerated.
                var itemsWithoutPermissions = reportItems.Where(item => item.HasPermissions && item.ItemPermissions == null);

                if (itemsWithoutPermissions.Count() > 0)
                {

                    BackgroundWorker worker = new BackgroundWorker();

                    worker.DoWork += (s1, e1) =>
                    {

                        EventHandler<CompletedEventArgs<ReportTreeItem>> b = null;

                        b = (s2, e2) =>
                        {
                            this.GetItemPermissionsCompleted -= b;

                            // The retry passes no user state, so the final DeleteItemsCompleted
                            // carries null. Rights that could not be read end the delete with the error.
                            Action retry = () =>
                            {
                                if (e2.Error != null && itemsWithoutPermissions.Any()) this.DeleteItemsCompleted.RaiseEvent(this, e2.Error, reportItems, userState);
                                else this.DeleteItems(reportItems);
                            };

                            if (Deployment.Current.Dispatcher.CheckAccess() == false)
                            {
                                Deployment.Current.Dispatcher.BeginInvoke(retry);
                                return;
                            }


                            retry();
                        };

                        this.GetItemPermissionsCompleted += b;

                        this.GetItemPermissions(null, null);
                    };

                    worker.RunWorkerAsync();

                    return;
                }

                //check user permissions
                this.DeleteItemsValidation(reportItems);

            }
            catch (Exception ex)
            {
                this.DeleteItemsCompleted.RaiseEvent(this, ex, reportItems, userState);

                return;
            }


             
                    //future use for bulk program
                    List<ReportTreeItem> deletedItems = new List<ReportTreeItem>();

                    object lockObject = new object();
                    System.Text.StringBuilder noncompletedItems = new System.Text.StringBuilder();
                    System.Text.StringBuilder errorMessages = new System.Text.StringBuilder();
                    int countNonCompleted = 0;
                    int countCompleted = 0;

                    // The manager hands each item in turn (args.Source) and waits for args.Completed: the item
                    // is deleted on the server and its result recorded.
                    ServiceCallsManager.CallbackFunction callback = new ServiceCallsManager.CallbackFunction((sender, args) =>
                    {
                      var item = (ReportTreeItem)args.Source;
                      this.Invoke<System.ComponentModel.AsyncCompletedEventArgs>(h => this._client.DeleteItemCompleted += h, h => this._client.DeleteItemCompleted -= h,
                        t => this._client.DeleteItemAsync(item.Path, t), (results, error) =>
                      {


                        // Callbacks may arrive from several calls, so the shared lists and
                        // counters change only under this lock.
                        lock (lockObject)
                        {
                            if (error == null)
                            {
                                deletedItems.Add(item);
                            }
                            else
                            {
                                noncompletedItems.AppendFormat(" > {0} {1}, uri: {2}, IsFolder: {3}, perm: {4}\n", item.Type, item.Name, item.Path, item.IsFolder, item.PermissionsStatus);
                                countNonCompleted = countNonCompleted + 1;
                                // Each failure adds one line with the item name and the processed
                                // fault message; all lines become one exception at the end.
                                errorMessages.AppendFormat(" > {0} [ {1}]\n", item.Name, this.ProcessSoapFaultRequest(error).Message);
                            }
                        }
                        args.Completed = true;
                      });
                    });

                    ServiceCallsManager manager = new ServiceCallsManager();

                    // Synch is the call type used for this batch of deletes.
                    manager.Add(reportItems, callback, ServiceCallsManager.CallType.Synch);

                    // When we started the asynchronous service calls, we also included an anonymous callback function as the
                    // final callback to be fired when all service calls have completed. Here is where we raise the
                    // DeleteItemsCompleted event to indicate all deletions are finished. The manager raises Completed on its
                    // worker thread, so this runs on the UI dispatcher: it edits the tree's Children collections.
                    manager.Completed += (s3, e3) => Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        //notify the tree item that all transfers have been completed and it's time to remove any transfer messages
                        foreach (ReportTreeItem deletedItem in deletedItems)
                        {
                            //in case of deletemultiple items, do not block the initial flege for the tree, if something went wrong again the user, then
                            //user will push the refresh button

                            deletedItem.PermissionsStatus = ReportItemPermissionsStatus.Initial;

                            //also, remove from the current tree, if the folder was not open, just ignore
                            if (deletedItem.Parent != null) deletedItem.Parent.Children.Remove(deletedItem);

                        }

                        if (countNonCompleted > 0)
                        {
                            // A single failure makes the whole batch report an error; items that
                            // were deleted are still removed from the tree first.
                            this.DeleteItemsCompleted.RaiseEvent(this, new Exception(noncompletedItems.ToString() + "\n\n" + errorMessages.ToString()), reportItems, userState);

                        }
                        else
                        {
                            this.DeleteItemsCompleted.RaiseEvent(this, null, reportItems, userState);

                        }

                        return;

                    });
                    manager.Start();
               
        }
    }
}
