/*
 * Handles the snapshot, report history and cache menu actions for a report tree item by calling
 * the Reporting Services helper asynchronously. Each action returns silently for a null item and
 * shows an invalid-path note for a blank path. Otherwise it shows the shared ProgressWindow,
 * creates a new ReportsHelperSSRS, subscribes a completion handler and then starts the request.
 * Each handler hides the indicator and shows either the error or a translated result. Reading
 * execution options and switching to snapshot first call ListSchedules and continue from its
 * callback. All actions rely on ProgressWindow being assigned before any of them runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.Windows.Browser;
using System.Security.Policy;
using System.Security.Permissions;
using System.ServiceModel;
using System.Security.Authentication;
using System.IO;

using Telerik.Windows;
using SilverlightBI.Library;
using System.Linq;
using System.Text;
using SilverlightBI.Helpers;
using SilverlightSSRS;
using SilverlightSSRS.ReportService;




namespace SilverlightBI
{

    public partial class ReportsExplorer : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or Sets the Progress Window that shows a busy indicator
        /// </summary>
        private Library.ProgressIndicator ProgressWindow;


        /// <summary>
        /// Shows the report's execution setting and, for snapshot reports, the schedule behind it.
        /// Two requests run in sequence: ListSchedules, then GetExecutionOptions. The second is
        /// started from the first one's completion handler, so the list of shared schedules is
        /// available when the options arrive.
        /// </summary>
        private void snapshotsManagementGetExecutionOptions(Library.ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;

            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                this.ProgressWindow.Show();

                // A new helper is created for each call, so the handlers subscribed below serve
                // only this request.
                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();

                // get all snapshots schedules registered on the Report Server
                reportsHelper.ListSchedulesCompleted += new EventHandler<CompletedEventArgs<ObservableCollection<ScheduleItem>>>((s1, e1) =>
                    {
                        // The indicator is hidden here because the list request failed,
                        // GetExecutionOptions is never started, and no later handler will hide it.
                        if (e1.Error != null)
                        {
                            this.ProgressWindow.Hide();
                            MessageWindow.ShowError(e1.Error, "List Schedules Retrieval");
                            return;
                        }
                        // This handler is subscribed inside the ListSchedules callback so that it
                        // closes over e1 and can match the returned options against that schedule
                        // list. It is attached before GetExecutionOptions is started further down.
                        reportsHelper.GetExecutionOptionsCompleted += new EventHandler<CompletedEventArgs<GetExecutionOptionsCompletedEventArgs>>((s, e) =>
                        {
                            try
                            {
                                // The indicator is hidden first, before the error check, so it
                                // closes on success, on a server error and on an exception caught
                                // below.
                                this.ProgressWindow.Hide();
                                if (e.Error != null)
                                {
                                    MessageWindow.ShowError(e.Error, "Report History Limit Retrieval");
                                    return;
                                }

                                StringBuilder message = new StringBuilder();
                                // The full server path of the item serves as the report name in
                                // every message.
                                string reportName = reportItem.Path;

                                // Only the Snapshot setting gets schedule details; any other
                                // setting goes to the else branch further down.
                                if (e.Result.Result == ExecutionSettingEnum.Snapshot)
                                {
                                    // A ScheduleReference points to a shared schedule and carries
                                    // only its ID. A ScheduleDefinition is a schedule specific to
                                    // this report. If Item is neither type, the plain Snapshot
                                    // message is shown.
                                    if (e.Result.Item is ScheduleReference)
                                    {
                                        // Searches linearly for the first listed schedule whose
                                        // ScheduleID equals the ID carried by the reference. For
                                        // example, if the reference holds the ID of the second
                                        // listed schedule, the loop stops at that entry.
                                        List<ScheduleItem> schedules = e1.Result.ToList();
                                        ScheduleItem schedule = null;
                                        foreach (ScheduleItem item in schedules)
                                        {
                                            if (item.ScheduleID == ((ScheduleReference)e.Result.Item).ScheduleID)
                                            {
                                                schedule = item;
                                                break;
                                            }
                                        }
                                        // No matching ID means the shared schedule is not in the
                                        // fetched list. The report is then announced as plain
                                        // Snapshot, with no schedule name or description.
                                        if (schedule == null)
                                        {
                                            Library.TalteVo.NotifyBox(string.Format(Library.TalteVo.Translate("rsExecutionOption", "The Execution Option for the Report:'{0}' is set to: {1}."),
                                               reportName, "Snapshot"));
                                            return;
                                        }
                                        else
                                        {
                                            // The schedule description is appended on its own line
                                            // after the formatted sentence, outside string.Format.
                                            // Braces in the description are therefore not treated
                                            // as format items.
                                            Library.TalteVo.NotifyBox(string.Format(Library.TalteVo.Translate("rsExecutionOptionWithSharedSchedule", "The Execution Option for the Report:'{0}' is set to: '{1}' using Shared Schedule: '{2}'"),
                                                reportName, "Snapshot", schedule.Name) + "\n" + 
                                                Library.TalteVo.Translate("rsScheduleDescription", "Schedule Description:") + " " + schedule.Description);
                                            return;
                                        }
                                    }
                                    else if (e.Result.Item is ScheduleDefinition)
                                    {
                                        // Each detail starts with a newline and a tab, so it
                                        // appears indented under the main sentence.
                                        ScheduleDefinition scheduleDefinition = (ScheduleDefinition)e.Result.Item;
                                        message.Append("\n\t" + Library.TalteVo.Translate("rsStartDate", "Start Date:") + " " +
                                            scheduleDefinition.StartDateTime.ToShortDateString());
                                        
                                        // The end date is read only when EndDateSpecified is set.
                                        // Otherwise no end-date line is added.
                                        if (scheduleDefinition.EndDateSpecified)
                                            message.Append("\n\t" + Library.TalteVo.Translate("rsEndDate", "End Date:") + " " +
                                                scheduleDefinition.EndDate.ToShortDateString());

                                        // A null recurrence is shown as a one-time run. Each
                                        // interval branch prints the number and its unit, so a
                                        // MinuteRecurrence with MinutesInterval 15 gives
                                        // "Recurrence: Every 15 minute(s)". Both monthly kinds
                                        // print just "Every month", with no day details. Any other
                                        // recurrence type adds no recurrence line.
                                        if (scheduleDefinition.Item == null)
                                            message.Append("\n\t" + Library.TalteVo.Translate("rsRecurrence", "Recurrence") + ": " + 
                                                Library.TalteVo.Translate("rsOneTime", "One Time"));
                                        else if (scheduleDefinition.Item is MinuteRecurrence)
                                            message.Append("\n\t" + Library.TalteVo.Translate("rsRecurrence", "Recurrence") + ": " +
                                                Library.TalteVo.Translate("rsEvery", "Every") + " " + 
                                                ((MinuteRecurrence)scheduleDefinition.Item).MinutesInterval.ToString() + " " +
                                                Library.TalteVo.Translate("rsMinutesLower", "minute(s)"));
                                        else if (scheduleDefinition.Item is DailyRecurrence)
                                            message.Append("\n\t" + Library.TalteVo.Translate("rsRecurrence", "Recurrence") + ": " +
                                                Library.TalteVo.Translate("rsEvery", "Every") + " " + 
                                                ((DailyRecurrence)scheduleDefinition.Item).DaysInterval.ToString() + " " +
                                                Library.TalteVo.Translate("rsDays", "day(s)"));
                                        else if (scheduleDefinition.Item is WeeklyRecurrence)
                                            message.Append("\n\t" + Library.TalteVo.Translate("rsRecurrence", "Recurrence") + ": " +
                                                Library.TalteVo.Translate("rsEvery", "Every") + " " + 
                                                ((WeeklyRecurrence)scheduleDefinition.Item).WeeksInterval.ToString() + " " +
                                                Library.TalteVo.Translate("rsWeeks", "week(s)"));
                                        else if (scheduleDefinition.Item is MonthlyDOWRecurrence || scheduleDefinition.Item is MonthlyRecurrence)
                                            message.Append("\n\t" + Library.TalteVo.Translate("rsRecurrence", "Recurrence") + ": " +
                                                Library.TalteVo.Translate("rsEvery", "Every") + " " + 
                                                Library.TalteVo.Translate("rsMonthLower", "month"));

                                        // This branch only runs when the setting is Snapshot, so
                                        // the conditional takes its second operand. The + binds
                                        // inside that operand, so argument {1} becomes "Snapshot"
                                        // followed by the collected start, end and recurrence
                                        // lines.
                                        Library.TalteVo.NotifyBox(string.Format(Library.TalteVo.Translate("rsExecutionOption", "The Execution Option for the Report:'{0}' is set to: {1}."),
                                               reportName, e.Result.Result == ExecutionSettingEnum.RealTime ? "Real Time" : "Snapshot" + message.ToString()));
                                    }
                                    else
                                    {
                                        // An Item that is neither a reference nor a definition,
                                        // including null, gives the plain Snapshot sentence.
                                        Library.TalteVo.NotifyBox(string.Format(Library.TalteVo.Translate("rsExecutionOption", "The Execution Option for the Report:'{0}' is set to: {1}."),
                                               reportName, "Snapshot"));
                                    }
                                }
                                else
                                {
                                    // Settings other than Snapshot appear in MessageWindow rather
                                    // than NotifyBox. RealTime shows "Real Time". Any other value
                                    // shows "Snapshot" plus message, which is still empty here
                                    // because only the ScheduleDefinition branch fills it.
                                    MessageWindow.ShowInformation(string.Format(Library.TalteVo.Translate("rsExecutionOption", "The Execution Option for the Report:'{0}' is set to: {1}."),
                                               reportName, e.Result.Result == ExecutionSettingEnum.RealTime ? "Real Time" : "Snapshot" + message.ToString()));
                                }
                            }
                            catch (Exception ex)
                            {
                                // Exceptions thrown while reading the result or building the text
                                // are shown to the user instead of escaping the completion
                                // callback.
                                MessageWindow.ShowError(ex);
                            }
                        });
                        // This request starts only after the schedule list has arrived without
                        // error.
                        reportsHelper.GetExecutionOptions(reportItem.Path);
                    });
                // Starts the chain. The method returns at once, and all further work happens in
                // the callbacks above.
                reportsHelper.ListSchedules();
                return;
            }
            MessageWindow.ShowInformation(Library.TalteVo.Translate("rsInvalidPath", "Invalid node path."));
        }

        /// <summary>
        /// Switches the report to RealTime execution with a single SetExecutionOptions call. No
        /// schedule lookup or dialog is involved.
        /// </summary>
        private void snapshotsManagementSetExecutionToRealTime(Library.ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;
            
            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                this.ProgressWindow.Show();

                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();
                reportsHelper.SetExecutionOptionsCompleted += new EventHandler<CompletedEventArgs>((s2, e2) =>
                {
                    // The indicator is hidden before the error check, so it closes on both
                    // outcomes.
                    this.ProgressWindow.Hide();
                    if (e2.Error != null)
                    {
                        MessageWindow.ShowError(e2.Error, "Execution Options Setting");
                        return;
                    }
                    else
                    {
                        // The message repeats the path that was sent; no value is read back from
                        // the server to confirm the new setting.
                        Library.TalteVo.NotifyBox(string.Format(Library.TalteVo.Translate("rsSetToSnapshot", "The Cache Options for the Report:'{0}' has been set to: 'Real Time'."), reportItem.Path));
                        return;
                    }


                });

                // The completion handler is attached above, before this request starts.
                reportsHelper.SetExecutionOptions(reportItem.Path, ExecutionSettingEnum.RealTime);
                return;
            }
            MessageWindow.ShowInformation(Library.TalteVo.Translate("rsInvalidPath", "Invalid node path."));
        }

        /// <summary>
        /// Switches a report to snapshot execution after the user chooses how in
        /// ScheduledReportsDialog. ListSchedules fills the dialog. On OK, either
        /// SetExecutionOptions with Snapshot runs (unscheduled) or SetCachingSchedules runs with
        /// the chosen shared schedule. Both stages use this one helper instance.
        /// </summary>
        private void snapshotsManagementSetExecutionToSnapshot(Library.ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;
            
            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                this.ProgressWindow.Show();

                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();

                // get all snapshots schedules registered on the Report Server
                reportsHelper.ListSchedulesCompleted += new EventHandler<CompletedEventArgs<ObservableCollection<ScheduleItem>>>((s1, e1) =>
                    {
                        // If the list request fails, the dialog is never shown and the report
                        // setting is left unchanged.
                        if (e1.Error != null)
                        {
                            this.ProgressWindow.Hide();
                            MessageWindow.ShowError(e1.Error, "List Schedules Retrieval");
                            return;
                        }

                        // The indicator is hidden while the dialog waits for the user. It is shown
                        // again only when OK starts a server request.
                        this.ProgressWindow.Hide();

                        // The dialog receives the schedule list just fetched, so the existing
                        // schedules it offers come from this server response.
                        SilverlightBI.Helpers.ScheduledReportsDialog dialog = new SilverlightBI.Helpers.ScheduledReportsDialog(e1.Result);
                        dialog.OkClick += new EventHandler((s, e) =>
                        {
                            // The choice is read from static members of ScheduledReportsDialog,
                            // not from the dialog instance. If Model is neither Unscheduled nor
                            // UseExisting, OK starts no request and shows nothing.
                            if (ScheduledReportsDialog.Model == ScheduledReportsDialog.RunningModel.Unscheduled)
                            {
                                this.ProgressWindow.Show();

                                // This completion handler belongs to the unscheduled path and is
                                // attached to the same helper that listed the schedules.
                                reportsHelper.SetExecutionOptionsCompleted += new EventHandler<CompletedEventArgs>((s2, e2) =>
                                {
                                    this.ProgressWindow.Hide();
                                    if (e2.Error != null)
                                    {
                                        MessageWindow.ShowError(e2.Error, "Execution Options Setting");
                                        return;
                                    }
                                    else
                                    {
                                        Library.TalteVo.NotifyBox(string.Format(Library.TalteVo.Translate("rsSetToSnapshot", "The Execution Options for the Report:'{0}' has been set to: 'Snapshot'."), reportItem.Path));
                                        return;
                                    }
                                });
                                // Sets plain Snapshot execution without attaching any schedule to
                                // the report.
                                reportsHelper.SetExecutionOptions(reportItem.Path, ExecutionSettingEnum.Snapshot);
                            }
                            else if (ScheduledReportsDialog.Model == ScheduledReportsDialog.RunningModel.UseExisting)
                            {
                                this.ProgressWindow.Show();

                                // SetCachingSchedulesCompleted, not SetExecutionOptionsCompleted,
                                // reports the outcome of the existing-schedule path.
                                reportsHelper.SetCachingSchedulesCompleted += new EventHandler<CompletedEventArgs>((s2, e2) =>
                                    {
                                        this.ProgressWindow.Hide();
                                        if (e2.Error != null)
                                        {
                                            MessageWindow.ShowError(e2.Error, "Execution Options Setting");
                                            return;
                                        }
                                        else
                                        {
                                            Library.TalteVo.NotifyBox(string.Format(Library.TalteVo.Translate("rsSetToSnapshot", "The Execution Options for the Report:'{0}' has been set to: 'Snapshot' with Existing Schedule."), reportItem.Path));
                                            return;
                                        }
                                    });
                                // The one selected schedule is wrapped in a single-item
                                // collection, because SetCachingSchedules takes a collection.
                                reportsHelper.SetCachingSchedules(reportItem.Path, new ObservableCollection<ScheduleItem> { ScheduledReportsDialog.SelectedExistingSchedule });
                            }
                        });
                        // The OK handler is wired before the dialog is shown.
                        dialog.Show();
                    });
                // initiate list schedules request
                reportsHelper.ListSchedules();
                // Returns right after starting the list request; the dialog appears later, from
                // the callback.
                return;
            }
            MessageWindow.ShowInformation(Library.TalteVo.Translate("rsInvalidPath", "Invalid node path."));
        }

        /// <summary>
        /// Shows the report's snapshot history limit, whether the system setting applies, and the
        /// system-wide limit.
        /// </summary>
        private void snapshotsManagementGetReportHistoryLimit(Library.ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;

            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                this.ProgressWindow.Show();

                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();
                reportsHelper.GetReportHistoryLimitCompleted += new EventHandler<CompletedEventArgs<GetReportHistoryLimitCompletedEventArgs>>((s, e) =>
                {
                    try
                    {
                        this.ProgressWindow.Hide();
                        if (e.Error != null)
                        {
                            MessageWindow.ShowError(e.Error, "Report History Limit Retrieval");
                            return;
                        }

                        string allSnapshotsSaved = Library.TalteVo.Translate("rsAllSnapshotsSaved","All snapshots are saved");
                        // A value of -1 is shown as the translated "All snapshots are saved" text,
                        // for both the report limit and the system limit. Other values print as
                        // numbers. For example, Result 25 with SystemLimit -1 reads "limited to:
                        // 25", then "System Limit: All snapshots are saved".
                        MessageWindow.ShowInformation(string.Format(Library.TalteVo.Translate("rsGetHistoryLimit", "The number of Snapshots for Report:'{0}' is limited to: {1}\n\tIs System: {2}\n\tSystem Limit: {3}"),
                            reportItem.Path, e.Result.Result == -1 ? allSnapshotsSaved : e.Result.Result.ToString(),
                            e.Result.IsSystem.ToString(), e.Result.SystemLimit == -1 ? allSnapshotsSaved : e.Result.SystemLimit.ToString()));

                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex);
                    }
                });
                reportsHelper.GetReportHistoryLimit(reportItem.Path);
                return;
            }
            MessageWindow.ShowInformation(Library.TalteVo.Translate("rsInvalidPath", "Invalid node path."));
        }

        /// <summary>
        /// Asks for a new history limit in a DialogWindow and sends it to the server. Nothing is
        /// sent until OK, so the indicator is shown only inside the OK handler.
        /// </summary>
        private void snapshotsManagementSetReportHistoryLimit(Library.ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;

            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };

                TextBlock tbk = new TextBlock { Text = Library.TalteVo.Translate("rsSnapshotLimit", "Please, enter the number of Snapshots to be kept:"), Margin = Library.TalteVo.DefaultMargin, VerticalAlignment = System.Windows.VerticalAlignment.Center };
                panel.Children.Add(tbk);

                // Accepts whole numbers from 1 to 100000000, starting at 10. The maximum lies
                // within int range, which the cast in the request call depends on.
                NumericUpDown nud = new NumericUpDown { Value = 10, Minimum = 1, DecimalPlaces = 0, Maximum = 100000000, Margin = Library.TalteVo.DefaultMargin };
                panel.Children.Add(nud);

                // Starts unchecked. Its state is passed as the third argument of
                // SetReportHistoryLimit.
                CheckBox chkUseSystem = new CheckBox { IsChecked = false, Content = Library.TalteVo.Translate("rsUseSystemSettings", "Use System Settings"), Margin = Library.TalteVo.DefaultMargin, VerticalAlignment = System.Windows.VerticalAlignment.Center };
                panel.Children.Add(chkUseSystem);

                Library.DialogWindow dialog = new Library.DialogWindow();
                dialog.OkClick += new EventHandler((sender, e) =>
                {
                    this.ProgressWindow.Show();

                    // A new helper is created for each OK click, so each click gets its own
                    // completion handler.
                    ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();
                    reportsHelper.SetReportHistoryLimitCompleted += new EventHandler<CompletedEventArgs>((s, e2) =>
                    {
                        try
                        {
                            this.ProgressWindow.Hide();
                            if (e2.Error != null)
                            {
                                MessageWindow.ShowError(e2.Error, "Report History Limit Setting");
                                return;
                            }

                            // The message repeats the number read from the control when the
                            // request completes, not a value returned by the server. It also
                            // appears when the system-settings box was checked.
                            MessageWindow.ShowInformation(string.Format(Library.TalteVo.Translate("rsHistoryLimitSet", "The number of Snapshots for Report:'{0}' has been set to: {1}"),
                                reportItem.Path, nud.Value.ToString()));
                        }
                        catch (Exception ex)
                        {
                            MessageWindow.ShowError(ex);
                        }
                    });
                    // Both values are read at click time. nud.Value is cast to int and IsChecked
                    // is cast to bool.
                    reportsHelper.SetReportHistoryLimit(reportItem.Path, (int)nud.Value, (bool)chkUseSystem.IsChecked);
                });
                // The panel built above becomes the dialog content. OkClick is already wired, so
                // confirming sends the request.
                dialog.Show(Library.TalteVo.Translate("rsSetReportHistoryLimit", "Set Report History Limit"), panel);
                return;
            }
            MessageWindow.ShowInformation(Library.TalteVo.Translate("rsInvalidPath", "Invalid node path."));
        }

        /// <summary>
        /// Reads the report's two history option flags and shows both in one message.
        /// </summary>
        private void snapshotsManagementGetReportHistoryOptions(Library.ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;

            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                this.ProgressWindow.Show();

                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();
                reportsHelper.GetReportHistoryOptionsCompleted += new EventHandler<CompletedEventArgs<GetReportHistoryOptionsCompletedEventArgs>>((s, e) =>
                {
                    try
                    {
                        this.ProgressWindow.Hide();
                        if (e.Error != null)
                        {
                            MessageWindow.ShowError(e.Error, "Report History Options Retrieval");
                            return;
                        }

                        // Result fills the manual snapshot creation field and
                        // KeepExecutionSnapshots fills the keep-execution-snapshots field, in the
                        // order of the format string.
                        MessageWindow.ShowInformation(
                            string.Format(Library.TalteVo.Translate("rsHistoryOptions","The History Options for the Report: '{0}' are set to: \n\tEnable Manual Snapshot Creation: {1}\n\tKeep Execution Snapshots: {2}"),
                            reportItem.Path, e.Result.Result, e.Result.KeepExecutionSnapshots));
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex);
                    }
                });
                reportsHelper.GetReportHistoryOptions(reportItem.Path);
                return;
            }
            MessageWindow.ShowInformation(Library.TalteVo.Translate("rsInvalidPath", "Invalid node path."));
        }

        /// <summary>
        /// Turns on both history options in one SetReportHistoryOptions call.
        /// </summary>
        private void snapshotsManagementEnableManualSnapshots(Library.ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;

            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                this.ProgressWindow.Show();

                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();
                reportsHelper.SetReportHistoryOptionsCompleted += new EventHandler<CompletedEventArgs>((s, e) =>
                {
                    try
                    {
                        this.ProgressWindow.Hide();
                        if (e.Error != null)
                        {
                            MessageWindow.ShowError(e.Error, "Report History Options Saving");
                            return;
                        }

                        // The format string uses {1} twice, so the single true argument fills both
                        // fields, matching the two true flags sent below.
                        MessageWindow.ShowInformation(
                            string.Format(Library.TalteVo.Translate("rsHistoryOptions","The History Options for the Report: '{0}' are set to: \n\tEnable Manual Snapshot Creation: {1}\n\tKeep Execution Snapshots: {1}"),
                            reportItem.Path, true));
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex);
                    }
                });
                // Both boolean arguments are true, so manual snapshots and kept execution
                // snapshots are enabled together.
                reportsHelper.SetReportHistoryOptions(reportItem.Path, true, true);
                return;
            }
            MessageWindow.ShowInformation(Library.TalteVo.Translate("rsInvalidPath", "Invalid node path."));
        }

        /// <summary>
        /// Mirrors the enable action with both flags false, so both options are turned off
        /// together.
        /// </summary>
        private void snapshotsManagementDisableManualSnapshots(Library.ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;

            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                this.ProgressWindow.Show();

                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();
                reportsHelper.SetReportHistoryOptionsCompleted += new EventHandler<CompletedEventArgs>((s, e) =>
                {
                    try
                    {
                        this.ProgressWindow.Hide();
                        if (e.Error != null)
                        {
                            MessageWindow.ShowError(e.Error, "Report History Options Saving");
                            return;
                        }

                        // The format string uses {1} twice here too, so the one false argument
                        // fills both fields.
                        MessageWindow.ShowInformation(
                            string.Format(Library.TalteVo.Translate("rsHistoryOptions","The History Options for the Report: '{0}' are set to: \n\tEnable Manual Snapshot Creation: {1}\n\tKeep Execution Snapshots: {1}"),
                            reportItem.Path, false));
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex);
                    }
                });
                reportsHelper.SetReportHistoryOptions(reportItem.Path, false, false);
                return;
            }
            MessageWindow.ShowInformation(Library.TalteVo.Translate("rsInvalidPath", "Invalid node path."));
        }

        /// <summary>
        /// Flushes the report's cache with FlushCache and confirms by showing the report path.
        /// </summary>
        private void cacheOptionsClearReportCache(Library.ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;

            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                this.ProgressWindow.Show();

                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();
                reportsHelper.FlushCacheCompleted += new EventHandler<CompletedEventArgs>((s, e) =>
                {
                    try
                    {
                        this.ProgressWindow.Hide();
                        if (e.Error != null)
                        {
                            MessageWindow.ShowError(e.Error, "Report Cache Clear");
                            return;
                        }
                        // Shown only when the flush completed without error.
                        MessageWindow.ShowInformation(string.Format(Library.TalteVo.Translate("rsReportCacheFlush","The Cache for the Report:'{0}' has been flushed."), reportItem.Path));
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex);
                    }
                });
                reportsHelper.FlushCache(reportItem.Path);
                return;
            }
            MessageWindow.ShowInformation(Library.TalteVo.Translate("rsInvalidPath", "Invalid node path."));
        }

        /// <summary>
        /// Shows whether the report is cached and, if so, for how many minutes.
        /// </summary>
        private void cacheOptionsGetCacheOptions(Library.ReportTreeItem reportItem)
        {
            if (reportItem == null)
                return;

            if (!string.IsNullOrWhiteSpace(reportItem.Path))
            {
                this.ProgressWindow.Show();

                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();
                reportsHelper.GetCacheOptionsCompleted += new EventHandler<CompletedEventArgs<GetCacheOptionsCompletedEventArgs>>((s, e) =>
                {
                    try
                    {
                        this.ProgressWindow.Hide();
                        if (e.Error != null)
                        {
                            MessageWindow.ShowError(e.Error, "Cache Options Retrieval");
                            return;
                        }

                        // Stays 0 unless caching is on with a time-based expiration.
                        int cacheMinutes = 0;
                        // Minutes are read only when caching is enabled and Item is a
                        // TimeExpiration. A null Item or another expiration type leaves 0. For
                        // example, a cached report with a 30-minute TimeExpiration shows "The
                        // Report:'...' is cached 30 Minutes."
                        if (e.Result.Result && e.Result.Item != null && e.Result.Item is TimeExpiration)
                            cacheMinutes = ((TimeExpiration)e.Result.Item).Minutes;

                        // The not-cached text has only {0}, so string.Format ignores the extra
                        // cacheMinutes argument in that case.
                        MessageWindow.ShowInformation(string.Format(e.Result.Result ? Library.TalteVo.Translate("rsReportIsCached", "The Report:'{0}' is cached {1} Minutes.") : Library.TalteVo.Translate("rsReportNotCached", "The Report:'{0}' is NOT cached."),
                            reportItem.Path, cacheMinutes));
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex);
                    }
                });
                reportsHelper.GetCacheOptions(reportItem.Path);
                return;
            }
            MessageWindow.ShowInformation(Library.TalteVo.Translate("rsInvalidPath", "Invalid node path."));
        }
    }
}
