/*
 * Copies and moves report-server items, one at a time or in batches, and fetches the permissions
 * of several items at once. A single copy or move first makes sure the destination folder's child
 * permissions are known, fetching them through GetItemsPermissions and retrying, before handing
 * off to CopyItemCore or MoveReportCore. The batch methods give each item its own helper on a
 * task, count completions under locks, report progress through ReportProgressChanged, and block a
 * background thread on a TaskCompletionSource until the last item reports. They then move to the
 * UI dispatcher, refresh the destination with ListChildren and raise one completion event whose
 * error gathers every failed item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

using System.Windows.Browser;
using SilverlightBI.Library;


namespace SilverlightBI.Helpers
{
    #region Reports Helper - SSRS

    public partial class ReportsHelperSSRS : ReportsHelper, IReportsHelper
    {
        #region CopyItem

        public void CopyItem(ReportTreeItem reportItem, ReportTreeItem destinationFolderItem, string newNameOfItems, 
            bool updateDestinationFolder, object userState)
        {
            // When the destination's child permissions are not yet fetched, it fetches them, then
            // calls itself again with a null new name and user state; once they are, it copies.
            if (!destinationFolderItem.ChildrenPermissionsRetreived)
            {
                // GetItemsPermissions takes a sequence, so the single destination is wrapped in a
                // one-element list.
                var itemsWithoutPermissions = new List<ReportTreeItem>()
                    {
                        destinationFolderItem
                    };
                // DoWork runs on a thread-pool thread, so the subscription and the permission
                // request below are made off the calling thread.
                var tempBw = new BackgroundWorker();

                tempBw.DoWork += (s1, e1) =>
                {
                    // The handler is added each time this branch runs and is never removed; the
                    // flag lets it repeat the copy only for the first completion it sees.
                    var permissionsHandled = false;
                    this.GetItemsPermissionsCompleted += (s2, e2) =>
                    {
                        if (permissionsHandled)
                        {
                            return;
                        }

                        permissionsHandled = true;

                        // The completion can arrive on a non-UI thread, because
                        // GetItemsPermissions raises it from a per-item callback. In that case the
                        // retry is posted to the dispatcher; otherwise it runs in place.
                        if (!Deployment.Current.Dispatcher.CheckAccess())
                        {
                            Deployment.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                CopyItem(reportItem, destinationFolderItem, null, updateDestinationFolder, null);
                            }));

                            return;
                        }

                        CopyItem(reportItem, destinationFolderItem, null, updateDestinationFolder, null);
                    };

                    this.GetItemsPermissions(itemsWithoutPermissions, null);
                };

                tempBw.RunWorkerAsync();
            }
            else
            {
                // A null name falls back to the item's display name, which is the name the retry
                // above always gets.
                this.CopyItemCore(reportItem, destinationFolderItem, newNameOfItems ?? reportItem.DisplayName, updateDestinationFolder, userState);
            }
        }

        /// <summary>
        /// Convenience overload that copies the item under its current display name.
        /// </summary>
        public void CopyItem(ReportTreeItem reportItem, ReportTreeItem destinationFolderItem, bool updateDestinationFolder, object userState)
        {
            this.CopyItem(reportItem, destinationFolderItem, reportItem.DisplayName, updateDestinationFolder, userState);
        }

        #endregion

        #region CopyItems

        public void CopyItems(IEnumerable<ReportTreeItem> reportItems, ReportTreeItem destinationFolderItem, object userState)
        {
            // As MoveReports, the destination's permissions are read first: CopyItem would read them for each item and post
            // its retry to the UI thread. A failed read ends the copy with its error.
            if (!destinationFolderItem.ChildrenPermissionsRetreived)
            {
                // Declared as null first so the lambda can refer to itself and unsubscribe on its
                // first call, leaving no handler behind for later permission reads.
                EventHandler<CompletedEventArgs<ReportTreeItem>> read = null;
                read = (s1, e1) =>
                {
                    this.GetItemPermissionsCompleted -= read;
                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        // This runs on the UI thread. The retry reaches the copy branch once
                        // ChildrenPermissionsRetreived is true, and a failed read reports an empty
                        // result list with the caller's state.
                        if (e1.Error != null) this.CopyItemsCompleted.RaiseEvent(this, e1.Error, new List<ReportTreeItem>(), userState);
                        else this.CopyItems(reportItems, destinationFolderItem, userState);
                    });
                };
                this.GetItemPermissionsCompleted += read;
                this.GetItemPermissions(destinationFolderItem);
                return;
            }

            // State shared by all item completions: lockObject guards both builders, the failure
            // counter and the result list.
            var lockObject = new object();
            var noncompletedItems = new StringBuilder();
            var errorMessages = new StringBuilder();
            int countNonCompleted = 0;
            var copiedReports = new List<ReportTreeItem>();

            Action temReportsAsync = () =>
            {
                // countInitialized picks each helper's slot, and countCompleted drives progress
                // and the end of the wait; each counter has its own lock.
                var countInitialized = 0;
                var lockCountInitialized = new object();
                var countCompleted = 0;
                var lockCountCompleted = new object();
                var tcs = new TaskCompletionSource<object>();
                // One helper per item, so each item's completion event is subscribed separately.
                // An empty sequence has nothing to wait for.
                if (!reportItems.Any()) tcs.TrySetResult(null);
                // reportItems is enumerated again by every Count() and ElementAt call below, so
                // the code relies on it yielding the same items each time.
                var reportsHelpers = new IReportsHelper[reportItems.Count()];

                for (int i = 0; i < reportItems.Count(); i++)
                {
                    // Each task receives its item as state. Slots are filled in the order tasks
                    // enter the lock, not in loop order. Creating the helper, subscribing and
                    // starting the copy all happen under lockCountInitialized, so only one task
                    // starts its copy at a time.
                    Task.Factory.StartNew(state =>
                    {
                        lock (lockCountInitialized)
                        {
                            ReportTreeItem reportItem = state as ReportTreeItem;

                            reportsHelpers[countInitialized] = ReportsHelper.CreateInstance();

                            reportsHelpers[countInitialized].CopyItemCompleted += (s3, e3) =>
                            {
                                try
                                {
                                    if (e3.Error != null)
                                    {
                                        lock (lockObject)
                                        {
                                            // Failures are numbered in arrival order. For example,
                                            // the second failure, for an item at path /Sales/Q1,
                                            // gives "2) /Sales/Q1", while a null result leaves
                                            // only "2) ".
                                            string tempMsg = string.Format("{0}) {1}", ++countNonCompleted, (e3.Result != null) ? e3.Result.Path : string.Empty);

                                            noncompletedItems.AppendLine(tempMsg);
                                            // Each failure adds a blank line, its numbered line,
                                            // the full exception text, another blank line and a
                                            // separator line.
                                            errorMessages.AppendLine()
                                                .AppendLine(tempMsg)
                                                .AppendLine(e3.Error.ToString())
                                                .AppendLine()
                                                .AppendLine("<!-- ----------------------------------------------- -->");
                                        }
                                    }
                                    else
                                    {
                                        // This add is under lockObject, as completions may
                                        // arrive at once.
                                        lock (lockObject)
                                        {
                                            copiedReports.Add(e3.Result);
                                        }
                                    }

                                    // Counting, progress and the final check share one lock, so
                                    // exactly one completion sees the count reach the total.
                                    lock (lockCountCompleted)
                                    {
                                        ++countCompleted;

                                        if (ReportProgressChanged != null)
                                        {
                                            // Float division, then truncation: 3 of 8 done gives
                                            // 0.375 times 100 = 37.5, which is reported as 37; the
                                            // last item gives 100.
                                            var progressSummarized = (int)((((float)countCompleted / (float)reportItems.Count()) * 100));

                                            ReportProgressChanged(this, new ProgressChangedEventArgs(progressSummarized, null));
                                        }

                                        if (countCompleted == reportItems.Count())
                                        {
                                            tcs.TrySetResult(null);
                                        }
                                    }
                                }
                                catch { }
                            };

                            // A null name makes CopyItem use the item's display name. Passing
                            // false skips a per-item destination refresh, which the batch does
                            // once with ListChildren after the wait. The index advances only after
                            // the call, while still inside the lock.
                            reportsHelpers[countInitialized++].CopyItem(reportItem, destinationFolderItem, null, false, null);
                        }
                    }, reportItems.ElementAt(i));
                }

                // Blocks this worker thread until every item reports back.
                tcs.Task.Wait();

                // With at least one copy, completion is raised only after the destination has been
                // relisted; with none, it is raised at once.
                if (copiedReports.Count() > 0)
                {
                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        // This subscription is never removed; the flag lets it raise
                        // CopyItemsCompleted only once.
                        var listingHandled = false;
                        this.ListChildrenCompleted += (s1, e1) =>
                        {
                            if (listingHandled)
                            {
                                return;
                            }

                            listingHandled = true;

                            if (CopyItemsCompleted != null)
                            {
                                Exception tempError = null;

                                if (errorMessages.Length > 0)
                                {
                                    // With one item, the raw failure text becomes the message.
                                    // With several, a summary exception wraps an inner one that
                                    // holds the numbered list of failed items followed by every
                                    // detail block.
                                    if (reportItems.Count() == 1)
                                    {
                                        tempError = new Exception(errorMessages.ToString());
                                    }
                                    else
                                    {
                                        StringBuilder tempInnerException = new StringBuilder();
                                        tempInnerException.AppendLine("The following items have encountered some issues during requested operation:")
                                            .AppendLine(noncompletedItems.ToString())
                                            .AppendLine("<!-- ----------------------------------------------- -->")
                                            .AppendLine(errorMessages.ToString());

                                        tempError = new Exception("One or more of the requested operations could not be completed successfully. For more information see Details section below.", new Exception(tempInnerException.ToString()));
                                    }
                                }

                                // Successful copies are returned alongside any error, so a partly
                                // failed batch still lists what was copied.
                                CopyItemsCompleted(this, new CompletedEventArgs<IEnumerable<ReportTreeItem>>(tempError, copiedReports, userState));
                            }
                        };

                        // Called after subscribing, so the completion cannot be missed even if it
                        // is raised synchronously.
                        this.ListChildren(destinationFolderItem, null);
                    });
                }
                else
                {
                    // When nothing was copied, the error, if any, is the raw failure text whatever
                    // the item count, and the result is the empty list.
                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        if (CopyItemsCompleted != null)
                        {
                            Exception tempError = null;

                            if (errorMessages.Length > 0)
                            {
                                tempError = new Exception(errorMessages.ToString());
                            }

                            CopyItemsCompleted(this, new CompletedEventArgs<IEnumerable<ReportTreeItem>>(tempError, copiedReports, userState));
                        }
                    });
                }
            };

            // The batch waits for its items on a thread of its own, never on the UI thread, which
            // the items' calls and the completion need.
            Task.Factory.StartNew(temReportsAsync);
        }

        #endregion

        #region MoveReport

        /// <summary>
        /// Overload that refreshes the destination folder after the move.
        /// </summary>
        public void MoveReport(ReportTreeItem reportItem, ReportTreeItem destinationFolderItem, object userState)
        {
            this.MoveReport(reportItem, destinationFolderItem, true, userState);
        }

        public void MoveReport(ReportTreeItem reportItem, ReportTreeItem destinationFolderItem, bool updateDestinationFolder, object userState)
        {
            // Like CopyItem, this only fetches the destination's child permissions and then
            // retries; once they are fetched, it moves.
            if (!destinationFolderItem.ChildrenPermissionsRetreived)
            {
                var itemsWithoutPermissions = new List<ReportTreeItem>()
                {
                    destinationFolderItem
                };
                var tempBw = new BackgroundWorker();

                tempBw.DoWork += (s1, e1) =>
                {
                    var permissionsHandled = false;
                    this.GetItemsPermissionsCompleted += (s2, e2) =>
                    {
                        if (permissionsHandled)
                        {
                            return;
                        }

                        permissionsHandled = true;

                        if (!Deployment.Current.Dispatcher.CheckAccess())
                        {
                            Deployment.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                MoveReport(reportItem, destinationFolderItem, updateDestinationFolder, null);
                            }));

                            return;
                        }

                        MoveReport(reportItem, destinationFolderItem, updateDestinationFolder, null);
                    };

                    this.GetItemsPermissions(itemsWithoutPermissions, null);
                };

                tempBw.RunWorkerAsync();
            }
            else
            {
                // Reached only once the destination's child permissions are known; the move itself
                // and its completion event are left to MoveReportCore.
                this.MoveReportCore(reportItem, destinationFolderItem, updateDestinationFolder, userState);
            }
        }

        #endregion

        #region MoveReports

        /// <summary>
        /// Unlike CopyItems, this fetches the destination's permissions through BackgroundWorker
        /// and GetItemsPermissions, then retries itself with a null user state and returns. The
        /// batch state declared first is only used on the later pass.
        /// </summary>
        public void MoveReports(IEnumerable<ReportTreeItem> reportItems, ReportTreeItem destinationFolderItem, object userState)
        {
            var lockObject = new object();
            var noncompletedItems = new StringBuilder();
            var errorMessages = new StringBuilder();
            int countNonCompleted = 0;
            var movedReports = new List<ReportTreeItem>();

            if (!destinationFolderItem.ChildrenPermissionsRetreived)
            {
                var itemsWithoutPermissions = new List<ReportTreeItem>()
                {
                    destinationFolderItem
                };
                var tempBw = new BackgroundWorker();

                tempBw.DoWork += (s1, e1) =>
                {
                    var permissionsHandled = false;
                    this.GetItemsPermissionsCompleted += (s2, e2) =>
                    {
                        if (permissionsHandled)
                        {
                            return;
                        }

                        permissionsHandled = true;

                        if (!Deployment.Current.Dispatcher.CheckAccess())
                        {
                            Deployment.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                MoveReports(reportItems, destinationFolderItem, null);
                            }));

                            return;
                        }

                        MoveReports(reportItems, destinationFolderItem, null);
                    };

                    this.GetItemsPermissions(itemsWithoutPermissions, null);
                };

                tempBw.RunWorkerAsync();

                return;
            }

            Action temReportsAsync = () =>
            {
                var countInitialized = 0;
                var lockCountInitialized = new object();
                var countCompleted = 0;
                var lockCountCompleted = new object();
                var tcs = new TaskCompletionSource<object>();
                if (!reportItems.Any()) tcs.TrySetResult(null);
                var reportsHelpers = new IReportsHelper[reportItems.Count()];

                for (int i = 0; i < reportItems.Count(); i++)
                {
                    // Same per-item fan-out as CopyItems: one helper per item, set up and started
                    // under lockCountInitialized, with failures and results gathered under
                    // lockObject.
                    Task.Factory.StartNew(state =>
                    {
                        lock (lockCountInitialized)
                        {
                            ReportTreeItem reportItem = state as ReportTreeItem;

                            reportsHelpers[countInitialized] = ReportsHelper.CreateInstance();

                            reportsHelpers[countInitialized].MoveReportCompleted += (s3, e3) =>
                            {
                                try
                                {
                                    if (e3.Error != null)
                                    {
                                        lock (lockObject)
                                        {
                                            string tempMsg = string.Format("{0}) {1}", ++countNonCompleted, (e3.Result != null) ? e3.Result.Path : string.Empty);

                                            noncompletedItems.AppendLine(tempMsg);
                                            errorMessages.AppendLine()
                                                .AppendLine(tempMsg)
                                                .AppendLine(e3.Error.ToString())
                                                .AppendLine()
                                                .AppendLine("<!-- ----------------------------------------------- -->");
                                        }
                                    }
                                    else
                                    {
                                        lock (lockObject)
                                        {
                                            movedReports.Add(e3.Result);
                                        }
                                    }

                                    lock (lockCountCompleted)
                                    {
                                        ++countCompleted;

                                        if (ReportProgressChanged != null)
                                        {
                                            // Same truncated percentage as in CopyItems; for
                                            // example, 1 of 3 gives 33.
                                            var progressSummarized = (int)((((float)countCompleted / (float)reportItems.Count()) * 100));

                                            ReportProgressChanged(this, new ProgressChangedEventArgs(progressSummarized, null));
                                        }

                                        if (countCompleted == reportItems.Count())
                                        {
                                            tcs.TrySetResult(null);
                                        }
                                    }
                                }
                                catch { }
                            };

                            // Passing false leaves the destination refresh to the single
                            // ListChildren call after the batch.
                            reportsHelpers[countInitialized++].MoveReport(reportItem, destinationFolderItem, false, null);
                        }
                    }, reportItems.ElementAt(i));
                }

                tcs.Task.Wait();

                // All bookkeeping after the wait runs on the dispatcher. Moved items leave their
                // old parent's Children collection, and items without a parent are left as they
                // are.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    foreach (var movedReport in movedReports)
                    {
                        if (movedReport.Parent != null)
                        {
                            movedReport.Parent.Children.Remove(movedReport);
                        }
                    }

                    // When items were moved, completion waits for the relisting below and uses the
                    // same single-item or multi-item error shape as CopyItems. When none were
                    // moved, it is raised at once with the raw failure text.
                    if (movedReports.Count() > 0)
                    {
                        var listingHandled = false;
                        // The flag keeps this subscription, which is never removed, from raising
                        // MoveReportsCompleted more than once.
                        this.ListChildrenCompleted += (s1, e1) =>
                        {
                            if (listingHandled)
                            {
                                return;
                            }

                            listingHandled = true;

                            if (MoveReportsCompleted != null)
                            {
                                Exception tempError = null;

                                if (errorMessages.Length > 0)
                                {
                                    if (reportItems.Count() == 1)
                                    {
                                        tempError = new Exception(errorMessages.ToString());
                                    }
                                    else
                                    {
                                        StringBuilder tempInnerException = new StringBuilder();
                                        tempInnerException.AppendLine("The following items have encountered some issues during requested operation:")
                                            .AppendLine(noncompletedItems.ToString())
                                            .AppendLine("<!-- ----------------------------------------------- -->")
                                            .AppendLine(errorMessages.ToString());

                                        tempError = new Exception("One or more of the requested operations could not be completed successfully. For more information see Details section below.", new Exception(tempInnerException.ToString()));
                                    }
                                }

                                MoveReportsCompleted(this, new CompletedEventArgs<IEnumerable<ReportTreeItem>>(tempError, movedReports, userState));
                            }
                        };
                    }
                    else
                    {
                        // On this path the event fires before the destination is relisted.
                        if (MoveReportsCompleted != null)
                        {
                            Exception tempError = null;

                            if (errorMessages.Length > 0)
                            {
                                tempError = new Exception(errorMessages.ToString());
                            }

                            MoveReportsCompleted(this, new CompletedEventArgs<IEnumerable<ReportTreeItem>>(tempError, movedReports, userState));
                        }
                    }

                    // Runs in both branches, after any subscription made above.
                    this.ListChildren(destinationFolderItem, null);
                });
            };

            // As in CopyItems: the batch waits on a thread of its own, never on the UI thread.
            Task.Factory.StartNew(temReportsAsync);
        }

        #endregion

        #region GetItemsPermissions

        /// <summary>
        /// Fetches permissions for each item with its own helper and raises
        /// GetItemsPermissionsCompleted once, after the last item reports, with a null error and
        /// the input sequence as the result. Per-item errors are not passed on, and an empty
        /// sequence starts no requests and raises nothing.
        /// </summary>
        public void GetItemsPermissions(IEnumerable<ReportTreeItem> reportItems, object userState)
        {
            Action temPermissionsAsync = () =>
            {
                var countInitialized = 0;
                var lockCountInitialized = new object();
                var countCompleted = 0;
                var lockCountCompleted = new object();
                // One helper slot per item, filled in the order the tasks take the lock.
                var reportsHelpers = new IReportsHelper[reportItems.Count()];

                foreach (var item in reportItems)
                {
                    Task.Factory.StartNew(state =>
                    {
                        lock (lockCountInitialized)
                        {
                            ReportTreeItem reportItem = state as ReportTreeItem;

                            reportsHelpers[countInitialized] = ReportsHelper.CreateInstance();

                            reportsHelpers[countInitialized].GetItemPermissionsCompleted += (s1, e1) =>
                            {
                                try
                                {
                                    lock (lockCountCompleted)
                                    {
                                        // Pre-increment test: with three items, the third
                                        // completion makes the count 3 and raises the event on the
                                        // thread that delivered that completion.
                                        if (++countCompleted == reportItems.Count())
                                        {
                                            GetItemsPermissionsCompleted.RaiseEvent(this, null, reportItems, userState);
                                        }
                                    }
                                }
                                catch { }
                            };

                            // The index advances only after the request starts, still under
                            // lockCountInitialized, so each task writes its own slot.
                            reportsHelpers[countInitialized++].GetItemPermissions(reportItem, null);
                        }
                    }, item);
                }
            };

            // Invoked directly, so the loop runs on the caller's thread; only each item's setup
            // and request run on tasks.
            temPermissionsAsync();
        }

        #endregion
    }

    #endregion
}
