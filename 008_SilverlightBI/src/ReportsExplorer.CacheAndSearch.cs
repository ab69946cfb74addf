/*
 * Lets the user read and change how report-server reports are executed and cached, hide or show
 * items, search the report tree, and choose which toolbar buttons appear. The cache and execution
 * handlers each check the item's path, show ProgressWindow, start an asynchronous
 * ReportsHelperSSRS call, and report the result or error through MessageWindow from its completion
 * handler. Reading the setting and switching to snapshot both list shared schedules first, so
 * schedules can be shown or picked by name. Search filters under the first root item on a
 * BackgroundWorker and fills ctrlReportsDataGrid, which takes the place of ctrlReportsTreeView;
 * the grid's double-click and context menu open or locate an item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Resources;

using TeltaTia;
using Telerik.Windows;
using Telerik.Windows.Controls;

using System.ComponentModel;
using System.IO;
using System.Collections.ObjectModel;
using System.Text;

using SilverlightSSRS;

using SilverlightBI.Library;
using SilverlightBI.Helpers;
using ReportsHelper = SilverlightBI.Helpers.ReportsHelper;

using ReportService = SilverlightSSRS.ReportService;


namespace SilverlightBI
{
    public partial class ReportsExplorer : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Reports the current execution setting of a report in an information box. Two calls run
        /// in sequence on one helper: ListSchedules first, and only when it succeeds,
        /// GetExecutionOptions, so a schedule reference from the second call can be matched against
        /// the shared-schedule list for its name and description.
        /// </summary>
        private void cacheOptionsGetExecutionOptions(ReportTreeItem reportItem)
        {
            // A null item does nothing silently; a blank path instead gets the "Invalid node
            // path." message from the final else.
            if (reportItem == null)
                return;

            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                // The progress window is hidden at the top of each completion handler, before the
                // error check, so it clears on failure as well as on success, and it is shown
                // again before the second call.
                ProgressWindow.Show();

                ReportService.TimeExpiration minutes = new ReportService.TimeExpiration();
                minutes.Minutes = 60;

                var reportsHelper = new ReportsHelperSSRS();
                reportsHelper.ListSchedulesCompleted += (s1, e1) =>
                {
                    try
                    {
                        ProgressWindow.Hide();

                        if (e1.Error != null)
                            MessageWindow.ShowError(e1.Error, "List Schedules Retrieval");
                        else
                        {
                            // Materialized into a list so the nested handler can still scan it
                            // after this handler has returned.
                            var schedules = e1.Result.ToList();

                            ProgressWindow.Show();
                            // Subscribed inside the first completion so the execution-options
                            // request is sent only once the schedule list is available.
                            reportsHelper.GetExecutionOptionsCompleted += (s, e) =>
                            {
                                try
                                {
                                    string path = reportItem.Path;
                                    ProgressWindow.Hide();

                                    if (e.Error != null)
                                        MessageWindow.ShowError(e.Error, "Execution Options Retrieval");
                                    else
                                    {
                                        // Schedule details are read only for a Snapshot setting;
                                        // every other setting falls to the final else and is
                                        // described as Real Time or Snapshot directly.
                                        if (e.Result.Result == ReportService.ExecutionSettingEnum.Snapshot)
                                        {
                                            // Item is handled in three ways: a ScheduleReference
                                            // is looked up by ID, a ScheduleDefinition is
                                            // described field by field, and anything else is
                                            // reported as a plain snapshot.
                                            if (e.Result.Item is ReportService.ScheduleReference)
                                            {
                                                ScheduleItem si = null;

                                                // Linear search by ScheduleID; the first match wins,
                                                // and si stays null when the referenced schedule is
                                                // not in the list.
                                                foreach (var vsi in schedules)
                                                    if (vsi.ScheduleID == ((ReportService.ScheduleReference)e.Result.Item).ScheduleID)
                                                    {
                                                        si = vsi;
                                                        break;
                                                    }

                                                // With no matching shared schedule the message falls
                                                // back to plain "Snapshot", with no name or
                                                // description.
                                                if (si == null)
                                                {
                                                    MessageWindow.ShowInformation(
                                                        string.Format(
                                                            TalteVo.Translate("rsExecutionOption", "The Execution Option for the Report:'{0}' is set to: {1}."),
                                                            path,
                                                            "Snapshot"),
                                                        null);
                                                }
                                                else
                                                {
                                                    MessageWindow.ShowInformation(
                                                        string.Format(
                                                            TalteVo.Translate("rsExecutionOptionWithSharedSchedule", "The Execution Option for the Report:'{0}' is set to: '{1}' using Shared Schedule: '{2}'"),
                                                            path,
                                                            "Snapshot",
                                                            si.Name) +
                                                        "\n" +
                                                        TalteVo.Translate("rsScheduleDescription", "Schedule Description:") + " " + si.Description,
                                                        null);
                                                }
                                            }
                                            else if (e.Result.Item is ReportService.ScheduleDefinition)
                                            {
                                                // Builds one tab-indented line per schedule detail,
                                                // each starting with a newline so the details appear
                                                // beneath the main sentence.
                                                var sb = new StringBuilder();
                                                var sd = (ReportService.ScheduleDefinition)e.Result.Item;

                                                sb.Append("\n\t" + TalteVo.Translate("rsStartDate", "Start Date:") + " " + sd.StartDateTime.ToShortDateString());
                                                // The end date is added only when EndDateSpecified
                                                // is set.
                                                if (sd.EndDateSpecified)
                                                    sb.Append("\n\t" + TalteVo.Translate("rsEndDate", "End Date:") + " " + sd.EndDate.ToShortDateString());
                                                // A null recurrence item is shown as a one-time run.
                                                // Minute, daily and weekly recurrences show their
                                                // interval; for example, a DailyRecurrence with
                                                // DaysInterval 3 gives "Recurrence: Every 3 day(s)".
                                                // Both monthly kinds only say "Every month", and any
                                                // other recurrence type adds no line.
                                                if (sd.Item == null)
                                                    sb.Append("\n\t" + TalteVo.Translate("rsRecurrence", "Recurrence") + ": " + TalteVo.Translate("rsOneTime", "One Time"));
                                                else if (sd.Item is ReportService.MinuteRecurrence)
                                                    sb.Append("\n\t" + TalteVo.Translate("rsRecurrence", "Recurrence") + ": " + TalteVo.Translate("rsEvery", "Every") + " " + ((ReportService.MinuteRecurrence)sd.Item).MinutesInterval.ToString() + " " + TalteVo.Translate("rsMinutesLower", "minute(s)"));
                                                else if (sd.Item is ReportService.DailyRecurrence)
                                                    sb.Append("\n\t" + TalteVo.Translate("rsRecurrence", "Recurrence") + ": " + TalteVo.Translate("rsEvery", "Every") + " " + ((ReportService.DailyRecurrence)sd.Item).DaysInterval.ToString() + " " + TalteVo.Translate("rsDays", "day(s)"));
                                                else if (sd.Item is ReportService.WeeklyRecurrence)
                                                    sb.Append("\n\t" + TalteVo.Translate("rsRecurrence", "Recurrence") + ": " + TalteVo.Translate("rsEvery", "Every") + " " + ((ReportService.WeeklyRecurrence)sd.Item).WeeksInterval.ToString() + " " + TalteVo.Translate("rsWeeks", "week(s)"));
                                                else if (sd.Item is ReportService.MonthlyDOWRecurrence ||
                                                        sd.Item is ReportService.MonthlyRecurrence)
                                                    sb.Append("\n\t" + TalteVo.Translate("rsRecurrence", "Recurrence") + ": " + TalteVo.Translate("rsEvery", "Every") + " " + TalteVo.Translate("rsMonthLower", "month"));

                                                // The schedule lines are appended after the word
                                                // Snapshot, so the {1} slot of the message holds the
                                                // whole multi-line description.
                                                var cacheOption =
                                                    e.Result.Result == ReportService.ExecutionSettingEnum.Live ?
                                                        "Real Time" :
                                                        "Snapshot" + sb.ToString();

                                                MessageWindow.ShowInformation(
                                                    string.Format(
                                                        TalteVo.Translate("rsExecutionOption", "The Execution Option for the Report:'{0}' is set to: {1}."),
                                                        path,
                                                        cacheOption),
                                                    null);
                                            }
                                            else
                                            {
                                                // Any other kind of Item is reported as a plain
                                                // snapshot.
                                                MessageWindow.ShowInformation(
                                                    string.Format(
                                                        TalteVo.Translate("rsExecutionOption", "The Execution Option for the Report:'{0}' is set to: {1}."),
                                                        path,
                                                        "Snapshot"),
                                                    null);
                                            }
                                        }
                                        else
                                        {
                                            MessageWindow.ShowInformation(
                                                string.Format(
                                                    TalteVo.Translate("rsExecutionOption", "The Execution Option for the Report:'{0}' is set to: {1}."),
                                                    path,
                                                    e.Result.Result == ReportService.ExecutionSettingEnum.Live ? "Real Time" : "Snapshot"),
                                                null);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Exceptions thrown while building or showing the message are
                                    // caught here, so they surface as an error box instead of
                                    // escaping the asynchronous callback.
                                    MessageWindow.ShowError(ex, null);
                                }
                            };
                            reportsHelper.GetExecutionOptions(reportItem.Path, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex, null);
                    }
                };
                // Starts the chain; the execution-options request is issued from this call's
                // completion handler.
                reportsHelper.ListSchedules(null);
            }
            else
                MessageWindow.ShowInformation(TalteVo.Translate("rsInvalidPath", "Invalid node path."), null);
        }

        /// <summary>
        /// Turns on caching for a report for a user-chosen number of minutes. A dialog holding a
        /// label and a NumericUpDown is shown first, and only its OK click creates the helper and
        /// calls SetCacheOptions, so closing the dialog any other way sends nothing.
        /// </summary>
        private void cacheOptionsSetCachingOn(ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;

            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                StackPanel sp = new StackPanel() { Orientation = Orientation.Horizontal };
                TextBlock tb = new TextBlock() { Text = TalteVo.Translate("rsCacheMinutes", "Please, enter the number of Minutes to cache the Report:"), Margin = TalteVo.DefaultMargin, VerticalAlignment = VerticalAlignment.Center };
                sp.Children.Add(tb);
                // Whole minutes from 1 to 100000000, starting at 60; with zero decimal places, the
                // int cast below drops no fraction.
                NumericUpDown nud = new NumericUpDown() { Value = 60, Minimum = 1, DecimalPlaces = 0, Maximum = 100000000, Margin = TalteVo.DefaultMargin };
                sp.Children.Add(nud);

                DialogWindow dw = new DialogWindow();
                dw.OkClick += (s3, e3) =>
                {
                    // The TimeExpiration is built at OK time from the control's current value, so
                    // 90 in the box sends Minutes = 90.
                    ReportService.TimeExpiration minutes = new ReportService.TimeExpiration();
                    minutes.Minutes = (int)nud.Value;

                    ProgressWindow.Show();
                    var reportsHelper = new ReportsHelperSSRS();
                    reportsHelper.SetCacheOptionsCompleted += (s, e) =>
                    {
                        try
                        {
                            ProgressWindow.Hide();

                            if (e.Error != null)
                                MessageWindow.ShowError(e.Error, "Set Cache On");
                            else
                            {
                                // The minutes shown here are read again from the NumericUpDown
                                // when the call completes, not taken from the object that was
                                // sent.
                                MessageWindow.ShowInformation(
                                    string.Format(
                                        TalteVo.Translate("rsSetCacheOn", "The Report: '{0}' is cached for {1} Minutes."),
                                        reportItem.Path,
                                        (int)nud.Value),
                                    null);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageWindow.ShowError(ex, null);
                        }
                    };
                    // true enables caching, and the TimeExpiration sets how long a cached copy
                    // lasts.
                    reportsHelper.SetCacheOptions(reportItem.Path, true, minutes, null);
                };
                dw.Show(TalteVo.Translate("rsCacheDuration", "Cache Duration"), sp);
            }
            else
                MessageWindow.ShowInformation(TalteVo.Translate("rsInvalidPath", "Invalid node path."), null);
        }

        /// <summary>
        /// Turns caching off for the report with a single SetCacheOptions call and no confirmation
        /// dialog.
        /// </summary>
        private void cacheOptionsSetCachingOff(ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;

            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                ProgressWindow.Show();
                var reportsHelper = new ReportsHelperSSRS();
                reportsHelper.SetCacheOptionsCompleted += (s, e) =>
                {
                    try
                    {
                        ProgressWindow.Hide();

                        if (e.Error != null)
                            MessageWindow.ShowError(e.Error, "Set Cache Off");
                        else
                        {
                            MessageWindow.ShowInformation(
                                string.Format(
                                    TalteVo.Translate("rsSetCacheOff", "The Report: '{0}' is NOT cached."),
                                    reportItem.Path),
                                null);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex, null);
                    }
                };
                // false disables caching, and no expiration object is passed with it.
                reportsHelper.SetCacheOptions(reportItem.Path, false, null, null);
            }
            else
                MessageWindow.ShowInformation(TalteVo.Translate("rsInvalidPath", "Invalid node path."), null);
        }

        /// <summary>
        /// Switches the report to live execution and reports success or failure in a message box.
        /// </summary>
        private void cacheOptionsSetExecutionToRealTime(ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;

            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                ProgressWindow.Show();

                ReportService.TimeExpiration minutes = new ReportService.TimeExpiration();
                minutes.Minutes = 60;

                // A new ScheduleDefinitionOrReference with no Item set is what accompanies the
                // Live setting below.
                ReportService.ScheduleDefinitionOrReference sdor = new ReportService.ScheduleDefinitionOrReference();

                var reportsHelper = new ReportsHelperSSRS();
                reportsHelper.SetExecutionOptionsCompleted += (s1, e1) =>
                {
                    try
                    {
                        ProgressWindow.Hide();

                        if (e1.Error != null)
                            MessageWindow.ShowError(e1.Error, "Execution Options Setting to Real Time");
                        else
                        {
                            MessageWindow.ShowInformation(
                                string.Format(
                                    TalteVo.Translate("rsSetToRealTime", "The Cache Options for the Report:'{0}' has been set to: 'Real Time'."),
                                    reportItem.Path),
                                null);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex, null);
                    }

                };
                reportsHelper.SetExecutionOptions(reportItem.Path, ReportService.ExecutionSettingEnum.Live, sdor, null);
            }
            else
                MessageWindow.ShowInformation(TalteVo.Translate("rsInvalidPath", "Invalid node path."), null);
        }

        /// <summary>
        /// Switches a report to snapshot execution on a shared schedule the user chooses. It lists
        /// the shared schedules, shows them in a dialog, and sends SetExecutionOptions only when OK
        /// is clicked with a schedule selected.
        /// </summary>
        private void cacheOptionsSetExecutionToSnapshot(ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;

            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                // The path is copied into a local before the asynchronous calls and used in the
                // success message.
                string path = reportItem.Path;

                ProgressWindow.Show();

                ReportService.TimeExpiration minutes = new ReportService.TimeExpiration();
                minutes.Minutes = 60;

                var reportsHelper = new ReportsHelperSSRS();
                reportsHelper.ListSchedulesCompleted += (s1, e1) =>
                {
                    try
                    {
                        ProgressWindow.Hide();

                        if (e1.Error != null)
                            MessageWindow.ShowError(e1.Error, "List Schedules Retrieval");
                        else
                        {
                            var schedules = e1.Result.ToList();
                            StackPanel sp = new StackPanel();
                            TextBlock tb = new TextBlock() { Text = TalteVo.Translate("rsChooseSharedSchedule", "Please, choose a Shared Schedule:"), HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top };
                            sp.Children.Add(tb);
                            // DisplayMemberPath shows each ScheduleItem by its Name; the list
                            // itself is the items source, so SelectedItem is the ScheduleItem cast
                            // below.
                            RadComboBox cbSchedules = new RadComboBox() { DisplayMemberPath = "Name", ItemsSource = schedules, Width = 500, Margin = TalteVo.DefaultMargin, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top };
                            // The first schedule is preselected when any exist; with an empty list
                            // nothing is selected and OK has no effect.
                            if (schedules.Count > 0)
                                cbSchedules.SelectedIndex = 0;
                            sp.Children.Add(cbSchedules);

                            DialogWindow dw = new DialogWindow();
                            dw.OkClick += (s2, e2) =>
                            {
                                // Without a selection the OK click returns without calling the
                                // server.
                                if (cbSchedules.SelectedItem != null)
                                {
                                    ScheduleItem si = (ScheduleItem)cbSchedules.SelectedItem;

                                    var sdor = new ReportService.ScheduleDefinitionOrReference();
                                    // The report is tied to the shared schedule only through its
                                    // ID, wrapped in a ScheduleReference.
                                    sdor.Item = new ReportService.ScheduleReference { ScheduleID = si.ScheduleID };
                                    // The completion handler is attached to the same helper
                                    // instance that listed the schedules.
                                    reportsHelper.SetExecutionOptionsCompleted += (s, e) =>
                                    {
                                        try
                                        {
                                            ProgressWindow.Hide();

                                            if (e.Error != null)
                                                MessageWindow.ShowError(e.Error, "Execution Options Setting To Schedule");
                                            else
                                            {
                                                MessageWindow.ShowInformation(
                                                    string.Format(
                                                        TalteVo.Translate("rsSetToSharedSchedule", "The Cache Options for the Report:'{0}' has been set to: 'Snapshot' using Shared Schedule: '{1}'"),
                                                        path,
                                                        si.Name) +
                                                    "\n" +
                                                    TalteVo.Translate("rsScheduleDescription", "Schedule Description:") + " " + si.Description,
                                                    null);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageWindow.ShowError(ex, null);
                                        }
                                    };
                                    reportsHelper.SetExecutionOptions(reportItem.Path, ReportService.ExecutionSettingEnum.Snapshot, sdor, null);
                                }
                            };
                            dw.Show(TalteVo.Translate("rsExecutionOptionToSharedSchedule", "Execution Option To Shared Schedule"), sp);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex, null);
                    }
                };
                reportsHelper.ListSchedules(null);
            }
            else
                MessageWindow.ShowInformation(TalteVo.Translate("rsInvalidPath", "Invalid node path."), null);
        }

        /// <summary>
        /// Flips the ShowHiddenItems flag and raises a Children change on the root item, so the
        /// tree binding re-reads it under the new setting.
        /// </summary>
        private void showHiddenItems()
        {
            ShowHiddenItems = !ShowHiddenItems;

            invalidateItemsSource(ReportsHelper.RootItem);
        }

        /// <summary>
        /// Clears the server-side "Hidden" property of an item. The local IsHidden flag and the
        /// parent refresh change only after the server call succeeds, so a failed call leaves the
        /// tree as it was.
        /// </summary>
        private void showItemInListView(ReportTreeItem reportItem)
        {
            var reportsHelper = ReportsHelper.CreateInstance();
            reportsHelper.SetItemPropertiesCompleted += (s1, e1) =>
            {
                if (e1.Error != null)
                {
                    MessageWindow.ShowError(e1.Error, null);
                    return;
                }

                reportItem.IsHidden = false;
                invalidateItemsSource(reportItem.Parent);
            };
            // The property value is sent as the string "False", not as a boolean.
            reportsHelper.SetItemProperties(reportItem, new ReportService.Property[] { new ReportService.Property() { Name = "Hidden", Value = "False" } }, null);
        }

        /// <summary>
        /// The mirror of showItemInListView: sets "Hidden" to "True" on the server and, on success,
        /// marks the item hidden and refreshes its parent.
        /// </summary>
        private void hideItemInListView(ReportTreeItem reportItem)
        {
            var reportsHelper = ReportsHelper.CreateInstance();
            reportsHelper.SetItemPropertiesCompleted += (s1, e1) =>
            {
                if (e1.Error != null)
                {
                    MessageWindow.ShowError(e1.Error, null);
                    return;
                }

                reportItem.IsHidden = true;
                invalidateItemsSource(reportItem.Parent);
            };
            reportsHelper.SetItemProperties(reportItem, new ReportService.Property[] { new ReportService.Property() { Name = "Hidden", Value = "True" } }, null);
        }

        /// <summary>
        /// Raises PropertyChanged for "Children" on the item, so any view bound to that collection
        /// queries it again; a null item, such as a missing parent, is ignored.
        /// </summary>
        private void invalidateItemsSource(ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;

            reportItem.RaisePropertyChanged("Children");
        }

        /// <summary>
        /// Toggles between the tree and the search panel, using the data grid's visibility as the
        /// current mode.
        /// </summary>
        private void btnSearchShowHidePanel_Click(object sender, RoutedEventArgs e)
        {
            if (isSearchMode() == true)
                setViewMode();
            else
                setSearchMode();
        }

        private void imgSearchBoxClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            setViewMode();
        }

        /// <summary>
        /// View mode shows only the tree, and search mode shows the search layout and results grid
        /// instead. The two methods keep the tree and the grid in opposite states, which isViewMode
        /// and isSearchMode rely on.
        /// </summary>
        private void setViewMode()
        {
            ctrlReportsTreeView.Visibility = Visibility.Visible;
            SearchLayout.Visibility = Visibility.Collapsed;
            ctrlReportsDataGrid.Visibility = Visibility.Collapsed;
        }

        private void setSearchMode()
        {
            ctrlReportsTreeView.Visibility = Visibility.Collapsed;
            SearchLayout.Visibility = Visibility.Visible;
            ctrlReportsDataGrid.Visibility = Visibility.Visible;
            // The existing search text is selected and focused, so typing replaces it.
            txtSearch.txtSearchBox.SelectAll();
            txtSearch.txtSearchBox.Focus();
        }

        private bool isViewMode()
        {
            return ctrlReportsTreeView.Visibility == Visibility.Visible;
        }

        private bool isSearchMode()
        {
            return ctrlReportsDataGrid.Visibility == Visibility.Visible;
        }

        /// <summary>
        /// Finds the items under the first root item whose display name or description contains the
        /// search text, ignoring case under the current culture, and shows the matches in the data
        /// grid. Hidden items match only when ShowHiddenItems is on.
        /// </summary>
        private void txtSearch_DoSearch(object sender, EventArgs e)
        {
            // An empty search text clears the grid and starts no search.
            if (string.IsNullOrEmpty(txtSearch.Text) == true)
            {
                ctrlReportsDataGrid.ItemsSource = null;
                return;
            }

            // Nothing is searched when the tree has no ObservableCollection items source or no
            // roots, and the grid keeps its previous results.
            var rootItems = ctrlReportsTreeView.ItemsSource as ObservableCollection<ReportTreeItem>;
            if (rootItems == null || rootItems.Count == 0)
                return;

            var rootItem = rootItems[0];

            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += (s1, e1) =>
            {
                // The root item and the search text arrive as an object array, so the worker does
                // not read txtSearch on its own thread.
                var argsArray = e1.Argument as object[];
                var reportItem = argsArray[0] as ReportTreeItem;
                var searchFor = argsArray[1] as string;

                // A null Description counts as no match on the description, while DisplayName is
                // searched directly.
                var filteredItems = reportItem.FindAllChildren(x =>
                                        (ShowHiddenItems || !x.IsHidden) &&
                                        ((x.DisplayName.IndexOf(searchFor, StringComparison.CurrentCultureIgnoreCase) >= 0) ||
                                            (x.Description != null && !(x.Description.IndexOf(searchFor, StringComparison.CurrentCultureIgnoreCase) < 0))), true);

                // Results are applied only if the box still holds the same text, ignoring case, so
                // a slower earlier search cannot overwrite a newer one. For example, if the user
                // searches "sa" and then "sal" and the "sa" search finishes last, its text no
                // longer matches and its results are dropped.
                Action applyResult = () =>
                {
                    if (string.Equals(searchFor, txtSearch.Text, StringComparison.CurrentCultureIgnoreCase))
                        ctrlReportsDataGrid.ItemsSource = filteredItems;
                };
                // The grid must be set on the UI thread; CheckAccess decides whether to run
                // applyResult directly or marshal it through the Dispatcher.
                if (Dispatcher.CheckAccess() == true)
                    applyResult();
                else
                    Dispatcher.BeginInvoke(() =>
                    {
                        applyResult();
                    });
            };
            // The text is captured at launch, and this is the value applyResult compares against
            // later.
            backgroundWorker.RunWorkerAsync(new object[] { rootItem, txtSearch.Text });
        }

        /// <summary>
        /// A double click on a grid row raises the item-open event for that row's ReportTreeItem.
        /// Clicks outside a row and rows whose data context is not a ReportTreeItem are ignored, as
        /// is any double click when no handler is attached.
        /// </summary>
        private void ctrlReportsDataGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2 && _ReportItemOpenEvent != null)
            {
                // Walks up from the clicked element to its containing DataGridRow.
                var dataGridRow = (e.OriginalSource as DependencyObject).ParentOfType<DataGridRow>();
                if (dataGridRow == null)
                    return;

                var reportItem = dataGridRow.DataContext as ReportTreeItem;
                if (reportItem == null)
                    return;

                _ReportItemOpenEvent(sender, _ReportItemOpenEventArgsEvent.CreateEventArgs(reportItem));
            }
        }

        /// <summary>
        /// Marking the right button down as handled suppresses the default Silverlight context
        /// menu, which lets the right-button-up handler below open a custom menu instead.
        /// </summary>
        private void ctrlReportsDataGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void ctrlReportsDataGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A menu is built only for right clicks on a row bound to a ReportTreeItem.
            var dataGridRow = (e.OriginalSource as DependencyObject).ParentOfType<DataGridRow>();
            if (dataGridRow == null)
                return;

            var reportItem = dataGridRow.DataContext as ReportTreeItem;
            if (reportItem == null)
                return;

            var menu = new RadContextMenu();
            if (menu == null)
                return;

            menu.EventName = "";

            menu.ItemContainerStyle = App.TheApp.Resources["RadMenuItemStyle"] as Style;
            menu.ItemTemplate = App.TheApp.Resources["RadMenuItemTemplate"] as Telerik.Windows.Controls.HierarchicalDataTemplate;

            // The menu is placed at the click point, relative to the grid.
            Point p = e.GetPosition(ctrlReportsDataGrid);
            menu.HorizontalOffset = p.X;
            menu.VerticalOffset = p.Y;
            menu.Placement = PlacementMode.Relative;

            menu.PlacementTarget = ctrlReportsDataGrid;
            // The menu items are re-initialized each time the menu opens, so their enabled state
            // reflects the clicked item. Open is disabled for folders and for items that cannot be
            // read, while Locate is set enabled.
            menu.Opening += (s1, e1) =>
            {
                SearchGridContextMenu.Initialize();

                var searchGridOpen = SearchGridContextMenu.Where(x => x.Tag == "Open").FirstOrDefault();
                searchGridOpen.IsEnabled = !(reportItem.IsFolder == true || reportItem.CanRead == false);
                var searchGridLocate = SearchGridContextMenu.Where(x => x.Tag == "Locate").FirstOrDefault();
                searchGridLocate.IsEnabled = true;

                // ItemsSource is cleared before being set back to the same collection, so the menu
                // picks up the re-initialized items.
                menu.ItemsSource = null;
                menu.ItemsSource = SearchGridContextMenu;
            };

            menu.ItemClick += (s1, e1) =>
            {
                var menuItem = (e1.OriginalSource as RadMenuItem).DataContext as MenuItem;
                if (menuItem == null)
                    return;

                // The Tag of the clicked item picks the action: Open raises the item-open event
                // with this control as sender, and Locate calls locateItem; any other tag does
                // nothing.
                switch (menuItem.Tag as string)
                {
                    case "Open":
                        if (_ReportItemOpenEvent != null)
                            _ReportItemOpenEvent(this, _ReportItemOpenEventArgsEvent.CreateEventArgs(reportItem));
                        break;
                    case "Locate":
                        locateItem(reportItem);
                        break;
                }
            };
            menu.IsOpen = true;
        }


        /// <summary>
        /// Stores the mask, then makes each of the twelve toolbar buttons visible when its
        /// character is '1' and collapses it otherwise, in a fixed order from
        /// btnHideReportsExplorer at position 0 to btnSearchShowHidePanel at position 11.
        /// </summary>
        public void SetToolbarVisibilityMask(string toolbarVisibilityMask)
        {
            ToolbarVisibilityMask = toolbarVisibilityMask;

            // A blank mask and the single character "1" both mean every button is visible.
            if (string.IsNullOrWhiteSpace(ToolbarVisibilityMask) == true || ToolbarVisibilityMask == "1")
                ToolbarVisibilityMask = "111111111111";

            // Shorter masks are padded with '1', so missing positions default to visible, and
            // characters past the twelfth are ignored. For example, "101" becomes "101111111111"
            // and collapses only btnManageReports.
            while (ToolbarVisibilityMask.Length < 12)
                ToolbarVisibilityMask += "1";

            btnHideReportsExplorer.Visibility = ToolbarVisibilityMask[0] == '1' ? Visibility.Visible : Visibility.Collapsed;
            btnManageReports.Visibility = ToolbarVisibilityMask[1] == '1' ? Visibility.Visible : Visibility.Collapsed;
            btnRenameItem.Visibility = ToolbarVisibilityMask[2] == '1' ? Visibility.Visible : Visibility.Collapsed;
            btnNewFolder.Visibility = ToolbarVisibilityMask[3] == '1' ? Visibility.Visible : Visibility.Collapsed;
            btnRefreshFolder.Visibility = ToolbarVisibilityMask[4] == '1' ? Visibility.Visible : Visibility.Collapsed;
            btnImportItem.Visibility = ToolbarVisibilityMask[5] == '1' ? Visibility.Visible : Visibility.Collapsed;
            btnExportItem.Visibility = ToolbarVisibilityMask[6] == '1' ? Visibility.Visible : Visibility.Collapsed;
            btnDeleteItem.Visibility = ToolbarVisibilityMask[7] == '1' ? Visibility.Visible : Visibility.Collapsed;
            btnCopyItem.Visibility = ToolbarVisibilityMask[8] == '1' ? Visibility.Visible : Visibility.Collapsed;
            btnMoveItem.Visibility = ToolbarVisibilityMask[9] == '1' ? Visibility.Visible : Visibility.Collapsed;
            btnCopyLink.Visibility = ToolbarVisibilityMask[10] == '1' ? Visibility.Visible : Visibility.Collapsed;
            btnSearchShowHidePanel.Visibility = ToolbarVisibilityMask[11] == '1' ? Visibility.Visible : Visibility.Collapsed;

            NormalizeToolbarSeparators();
        }

        /// <summary>
        /// Changes one toolbar button's visibility while respecting the mask. Collapsing always
        /// applies, but making a button visible takes effect only when its mask position is '1', so
        /// a button the mask has turned off stays hidden.
        /// </summary>
        private void SetToolbarButtonVisibility(RadButton button, Visibility visibility)
        {
            if (visibility == Visibility.Collapsed)
                button.Visibility = visibility;
            else
            {
                // Maps the button to its mask position in the same order that
                // SetToolbarVisibilityMask uses; a button not listed stays at position 0.
                int i = 0;
                if (button == btnHideReportsExplorer)
                    i = 0;
                else if (button == btnManageReports)
                    i = 1;
                else if (button == btnRenameItem)
                    i = 2;
                else if (button == btnNewFolder)
                    i = 3;
                else if (button == btnRefreshFolder)
                    i = 4;
                else if (button == btnImportItem)
                    i = 5;
                else if (button == btnExportItem)
                    i = 6;
                else if (button == btnDeleteItem)
                    i = 7;
                else if (button == btnCopyItem)
                    i = 8;
                else if (button == btnMoveItem)
                    i = 9;
                else if (button == btnCopyLink)
                    i = 10;
                else if (button == btnSearchShowHidePanel)
                    i = 11;

                // Relies on ToolbarVisibilityMask already holding at least twelve characters, as
                // SetToolbarVisibilityMask ensures.
                if (ToolbarVisibilityMask[i] == '1')
                    button.Visibility = visibility;
            }

            NormalizeToolbarSeparators();
        }

        /// <summary>
        /// Raises the explorer-hide event when a handler is attached, and does nothing otherwise.
        /// </summary>
        private void btnHideReportsExplorer_Click(object sender, RoutedEventArgs e)
        {
            if (_ReportsExplorerHideEvent != null)
                _ReportsExplorerHideEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Opens the manage dialog on a new ReportsExplorer created with the same MainPage, not on
        /// this instance.
        /// </summary>
        private void btnManageReports_Click(object sender, RoutedEventArgs e)
        {
            var _this = new ReportsExplorer(MainPage);
            _this.ShowManageDialog();
        }

        /// <summary>
        /// Acts on the tree's selected item and does nothing when nothing is selected or the
        /// selection is not a ReportTreeItem.
        /// </summary>
        private void btnRenameItem_Click(object sender, RoutedEventArgs e)
        {
            var currentSelection = ctrlReportsTreeView.SelectedItem as ReportTreeItem;
            if (currentSelection == null)
                return;

            RenameItem(currentSelection);
        }

        /// <summary>
        /// Like rename, it needs a selected ReportTreeItem, which is passed to CreateFolder; with
        /// no such selection it does nothing.
        /// </summary>
        private void btnNewFolder_Click(object sender, RoutedEventArgs e)
        {
            var currentSelection = ctrlReportsTreeView.SelectedItem as ReportTreeItem;
            if (currentSelection == null)
                return;

            CreateFolder(currentSelection);
        }
    }
}
