using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using SilverlightBI.Library;
using SilverlightBI.Helpers;
using System.Data;
using Telerik.Windows.Controls;
using SilverlightSSRS.ReportService;
using SilverlightSSRS.ReportExecutionService;
using System.ComponentModel;
using System.Globalization;
using Telerik.Windows;
using System.Text.RegularExpressions;
using System.Windows.Browser;
#if SILVERLIGHT
#endif

namespace SilverlightBI
{
    public partial class ReportsExplorer : UserControl, INotifyPropertyChanged
    {
        static int appTopRecords = 10;
        private static Dictionary<String, Dictionary<string, SilverlightSSRS.ReportExecutionService.DataSourceCredentials>> credentials = new Dictionary<string, Dictionary<string, SilverlightSSRS.ReportExecutionService.DataSourceCredentials>>();

        #region Refresh
        void RefreshFolder()
        {
            try
            {
                ReportTreeItem folderItem = (ReportTreeItem)ctrlReportsTreeView.SelectedContainerItem.GetValue(ReportTreeView.ReportTreeItemProperty);
                folderItem.Refresh();

                List<string> expandedItems = new List<string>( folderItem.Children.Where(i => i.IsExpanded).Select(i => i.Path));

                IReportsHelper reportsHelper = reportsHelperFromReportItem(folderItem);
                ProgressWindow.Show();
                reportsHelper.GetChildrenCompleted += (s1, e1) =>
                {
                    ProgressWindow.Hide();
                    if (e1.Error != null)
                        MessageWindow.ShowError(e1.Error, "Refresh Folder");
                    else
                    {
                        // Run permission checks for items whose permissions are not loaded yet
                        var permissionsCheck = from item in folderItem.Children
                                               where item.HasPermissions && item.ItemPermissions == null
                                               select item;

                        if (permissionsCheck.Count() > 0)
                        {
                            reportsHelper.GetItemsPermissionsCompleted += (s2, e3) =>
                            {
                            };

                            reportsHelper.GetItemsPermissions(permissionsCheck, null);
                        }

                        foreach (string item in expandedItems)
                        {
                            ReportTreeItem node = folderItem.Root.Find(x => string.Equals(x.Path, item, StringComparison.OrdinalIgnoreCase), true);

                            if (node != null)
                                node.IsExpanded = true;
                        }
                    }
                };
                reportsHelper.GetChildren(folderItem, null);
            }
            catch(Exception ex)
            {
                MessageWindow.ShowError(ex);
            }
        }
        #endregion

        #region Set Item in Tree View
        void selectReportItem(ReportTreeItem reportItem)
        {
            List<ReportTreeItem> hierarchy = new List<ReportTreeItem>();
            ReportTreeItem parent = reportItem;
            while (parent != null)
            {
                hierarchy.Insert(0, parent);
                parent = parent.Parent;
            }
            ManualResetEvent evnt = new ManualResetEvent(false);
            BackgroundWorker bw = new BackgroundWorker();
            bw.WorkerReportsProgress = false;
            bw.DoWork += (s2, e2) =>
            {
                for (int i = 0; i < hierarchy.Count; i++)
                {
                    evnt.Reset();
                    ReportTreeItem item = hierarchy[i];
                    RadTreeViewItem treeItem = null;
                    this.Dispatcher.BeginInvoke(() =>
                        {
                            treeItem = getItemByPath(item);
                            if (treeItem == null || treeItem.IsExpanded) // Item not found or Already Expanded.
                                evnt.Set();
                            else
                            {
                                EventHandler layoutUpdated = null;
                                layoutUpdated = (s4, e4) =>
                                    {
                                        treeItem.LayoutUpdated -= layoutUpdated;
                                        evnt.Set();
                                    };
                                treeItem.LayoutUpdated += layoutUpdated;
                                treeItem.IsExpanded = true;
                            }
                        });
                    evnt.WaitOne();
                }
                this.Dispatcher.BeginInvoke(() =>
                    {
                        var treeItem = getItemByPath(reportItem);
                        if (treeItem != null)
                        {
                            ctrlReportsTreeView.SelectedItems.Clear();
                            treeItem.IsSelected = true;
                            treeItem.BringIntoView();
                            ctrlReportsTreeView.Focus();
                        }
                    }
                );
            }; // background.DoWork
            bw.RunWorkerAsync();
        } // SelectTreeItem
        #endregion

        #region Snapshot Handling
        void showSubscriptions()
        {
            try
            {
                ReportTreeItem reportItem = ((ReportTreeItem)ctrlReportsTreeView.SelectedContainerItem.GetValue(ReportTreeView.ReportTreeItemProperty));
                Subscriptions f = new Subscriptions();
                f.showSubscriptions(reportItem);

            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex);
            }
        }
        void subscribeReport()
        {
            try
            {
                ReportTreeItem reportItem = ((ReportTreeItem)ctrlReportsTreeView.SelectedContainerItem.GetValue(ReportTreeView.ReportTreeItemProperty));
                Mailing x = new Mailing(reportItem.Path);
                ProgressWindow.Show();
                x.OkClick  += (s, e2) =>
                {
                    if ((s as DialogWindow).IsOkPressed && x.SaveChanges())
                        (s as DialogWindow).Close();
                };
                x.Show(TalteVo.Translate("rsCreateSubscription", "Create Subscription"), x);
            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex);
            }


        }
        void setSnapshot()
        {
            try
            {
                ReportTreeItem reportItem = ((ReportTreeItem)ctrlReportsTreeView.SelectedContainerItem.GetValue(ReportTreeView.ReportTreeItemProperty));
                ProgressWindow.Show();

                ReportsHelperSSRS reportsHelper = new ReportsHelperSSRS();
                reportsHelper.GetScheduleListCompleted += (ss, ee) =>
                {
                    try
                    {
                        ProgressWindow.Hide();
                        if (ee.Error != null)
                        {
                            MessageWindow.ShowError(ee.Error, "List Schedules Retrieval");
                        }
                        else
                        {
                            List<ScheduleItem> schedules = ee.Result.ToList();
                            Grid gList = new Grid() { MaxWidth = 420, MaxHeight = 320 };
                            gList.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                            gList.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                            gList.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            gList.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                            Button btn = new Button()
                            {
                                Content = TalteVo.Translate("rsPrivateSchedule", "Private Schedule"),
                                Margin = TalteVo.DefaultMargin,
                                VerticalAlignment = System.Windows.VerticalAlignment.Center

                            };

                            gList.Children.Add(btn);
                            Grid.SetRow(btn, 0);
                            Grid.SetColumn(btn, 0);
                            Grid.SetColumnSpan(btn, 2);
                            // default to run every hour.
                            ScheduleDefinition sd = new ScheduleDefinition() { StartDateTime = DateTime.Now, Item = new MinuteRecurrence() { MinutesInterval = 60 } };

                            btn.Click += (s, e) =>
                            {
                                DialogWindow dw = new DialogWindow();
                                ScheduleEditor se = new ScheduleEditor();
                                se.lbScheduleName.Visibility = System.Windows.Visibility.Collapsed;
                                se.tbScheduleName.Visibility = System.Windows.Visibility.Collapsed;

                                se.lbScheduleDesc.Visibility = System.Windows.Visibility.Collapsed;
                                se.tbScheduleDesc.Visibility = System.Windows.Visibility.Collapsed;
                                se.LoadScheduleDefinition(sd);
                                dw.ValidateClose += (s3, e3) =>
                                    {
                                        if (e3.IsOkPressed)
                                        {
                                            e3.AllowClose = false;
                                            if (se.tabMonth.IsSelected && se.chkOnCalendarDays.IsChecked != null && se.chkOnCalendarDays.IsChecked.Value == true)
                                            {
                                                if (string.IsNullOrWhiteSpace(se.tbOnCalendarDays.Text))
                                                {
                                                    TalteVo.NotifyBox(TalteVo.Translate("rsValidDayPattern", "Please, enter a pattern in the 'On Calendar Days' text box."));
                                                    return;
                                                }
                                                Regex rgx = new Regex(@"^[0-9\s,-]*$");
                                                if (!rgx.IsMatch(se.tbOnCalendarDays.Text.Trim()) )
                                                {
                                                    TalteVo.NotifyBox(TalteVo.Translate("rsInvalidDayPattern", "Please, enter only numeric, '-' or ',' in the 'On Calendar Days' text box."));
                                                    return;
                                                }
                                            }
                                            if (se.tabMonth.IsSelected && se.chkOnWeekMontly.IsChecked != null && se.chkOnWeekMontly.IsChecked.Value == true
                                                && se.chkMonthlyDay1.IsChecked.Value == false && se.chkMonthlyDay2.IsChecked.Value == false
                                                && se.chkMonthlyDay3.IsChecked.Value == false && se.chkMonthlyDay4.IsChecked.Value == false
                                                && se.chkMonthlyDay5.IsChecked.Value == false && se.chkMonthlyDay6.IsChecked.Value == false
                                                && se.chkMonthlyDay7.IsChecked.Value == false)
                                            {
                                                TalteVo.NotifyBox(TalteVo.Translate("rsInvalidWeekDays", "Please, select at least one day of the week."));
                                                return;
                                            }
                                            e3.AllowClose = true;
                                        }
                                        else
                                        {
                                            e3.AllowClose = true;
                                        }
                                    };
                                dw.OkClick += (s3, e3) =>
                                    {
                                        sd = se.GetScheduleDefinition();
                                    };

                                dw.Show(TalteVo.Translate("rsSelectSchedule", "Select Schedule"), se);
                            };

                            CheckBox chkUseSchedule = new CheckBox()
                            {
                                Content = TalteVo.Translate("rsSharedSchedule", "Shared Schedule"),
                                IsChecked = false,
                                Margin = TalteVo.DefaultMargin,
                                VerticalAlignment = System.Windows.VerticalAlignment.Center
                            };

                            gList.Children.Add(chkUseSchedule);
                            Grid.SetRow(chkUseSchedule, 1);
                            Grid.SetColumn(chkUseSchedule, 0);

                            ComboBox cbSchedules = new ComboBox()
                            {
                                MinWidth = 120
                            };

                            foreach (ScheduleItem s in schedules)
                                cbSchedules.Items.Add(s.Name);

                            gList.Children.Add(cbSchedules);
                            Grid.SetRow(cbSchedules, 1);
                            Grid.SetColumn(cbSchedules, 1);

                            cbSchedules.IsEnabled = false;

                            chkUseSchedule.Click += (s, e) =>
                                {
                                    if (chkUseSchedule.IsChecked != null && chkUseSchedule.IsChecked.Value == true)
                                        cbSchedules.IsEnabled = true;
                                    else
                                        cbSchedules.IsEnabled = false;
                                };

                            if (cbSchedules.Items.Count == 0)
                            {
                                chkUseSchedule.Visibility = System.Windows.Visibility.Collapsed;
                                cbSchedules.Visibility = System.Windows.Visibility.Collapsed;
                            }
                            else
                            {
                                cbSchedules.SelectedIndex = 0;
                            }
                            DialogWindow dWnd = new DialogWindow();

                            dWnd.OkClick += (s3, e3) =>
                            {
                                ProgressWindow.Show();
                                if (chkUseSchedule.IsChecked != null && chkUseSchedule.IsChecked.Value == true && cbSchedules.SelectedIndex > -1)
                                {
                                    foreach (ScheduleItem s in schedules)
                                    {
                                        if (s.Name == cbSchedules.Items[cbSchedules.SelectedIndex].ToString())
                                        {
                                            SilverlightSSRS.ReportService.ScheduleReference si =
                                                new SilverlightSSRS.ReportService.ScheduleReference();
                                            si.ScheduleID = s.ScheduleID;
                                            ProgressWindow.Show();
                                            reportsHelper.SetExecutionOptionsCompleted += (s1, e1) =>
                                            {
                                                ProgressWindow.Hide();
                                                if (e1.Error != null)
                                                    MessageWindow.ShowError(e1.Error, "Execution Options Setting");
                                                else
                                                    TalteVo.NotifyBox(String.Format(TalteVo.Translate("rsSetToSnapshot", "The Cache Options for the Report:'{0}' has been set to: 'Snapshot'."), reportItem.Path));
                                            };
                                            reportsHelper.SetExecutionOptions(reportItem.Path, ExecutionSettingEnum.Snapshot, si, null);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    ProgressWindow.Show();
                                    reportsHelper.SetExecutionOptionsCompleted += (s1, e1) =>
                                    {
                                        ProgressWindow.Hide();
                                        if (e1.Error != null)
                                            MessageWindow.ShowError(e1.Error, "Execution Options Setting");
                                        else
                                            TalteVo.NotifyBox(String.Format(TalteVo.Translate("rsSetToSnapshot", "The Cache Options for the Report:'{0}' has been set to: 'Snapshot'."), reportItem.Path));
                                    };
                                    reportsHelper.SetExecutionOptions(reportItem.Path, ExecutionSettingEnum.Snapshot, sd, null);
                                }

                            };


                            dWnd.Show(TalteVo.Translate("rsSnapshotSchedule", "Snapshot Schedule"), gList);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex);
                    }
                };
                reportsHelper.GetScheduleList(reportItem.Path);
            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex);
            }
        }
        void reportHistory()
        {
            ReportTreeItem reportItem = ((ReportTreeItem)ctrlReportsTreeView.SelectedContainerItem.GetValue(ReportTreeView.ReportTreeItemProperty));
            Grid g1 = new Grid() { Margin = new Thickness(10,0,10,0)};
            g1.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            g1.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            g1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1,GridUnitType.Star) });
            TextBlock tbInfo = new TextBlock();
            tbInfo.TextWrapping = TextWrapping.Wrap;
            tbInfo.Text = TalteVo.Translate("rsReportHistory", "Report History is recorded only when a Snapshot is stored. To create a Snapshot: Server Side Report Cache, Report Caching Options.");
            g1.Children.Add(tbInfo);
            CheckBox chkUseSystem = new CheckBox();
            chkUseSystem.Content = TalteVo.Translate("rsUseSystemHistoryLimit", "Use System History Limit");
            g1.Children.Add(chkUseSystem);
            Grid g2 = new Grid();
            g2.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            g2.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            g1.Children.Add(g2);
            TextBlock tbHistoryLimit = new TextBlock();
            tbHistoryLimit.Text = TalteVo.Translate("rsMaxHistoryLimit", "Maximum history limit ");
            tbHistoryLimit.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            tbHistoryLimit.Margin = new Thickness(0, 0, 5, 0);
            g2.Children.Add(tbHistoryLimit);
            NumericUpDown nud = new NumericUpDown() { Minimum = 1, Value = 10, Maximum = Int32.MaxValue, MinWidth = 60 };
            nud.Margin = new Thickness(5, 0, 0, 0);
            g2.Children.Add(nud);
            g2.SetValue(Grid.RowProperty, 1);

            DialogWindow d = new DialogWindow();
            d.OkClick += (s3, e3) =>
            {
                bool bUseSystem = chkUseSystem.IsChecked.HasValue && chkUseSystem.IsChecked.Value;
                ProgressWindow.Show();
                ReportsHelperSSRS helper = new ReportsHelperSSRS();
                helper.SetReportHistoryLimitCompleted += (s, e) =>
                    {
                        try
                        {
                            ProgressWindow.Hide();
                            if (e.Error != null)
                            {
                                MessageWindow.ShowError(e.Error, "Report History Limit Saving");
                            }
                            else
                            {
                                MessageWindow.ShowInformation(String.Format(TalteVo.Translate("rsSetHistoryLimit", "The number of Snapshots for Report:'{0}' is set to: {1}."), reportItem.Path, bUseSystem ? TalteVo.Translate("rSystemSettings", "System Settings") : ((int)nud.Value).ToString() ));
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageWindow.ShowError(ex);
                        }
                    };

                helper.SetReportHistoryLimit(reportItem.Path, bUseSystem, (int)nud.Value, null);
            };
            d.Show(TalteVo.Translate("rsSetHistoryLimit", "Set Report History Limit"), g1);
        }
        void reportHistoryLimit()
        {
            ReportTreeItem reportItem = ((ReportTreeItem)ctrlReportsTreeView.SelectedContainerItem.GetValue(ReportTreeView.ReportTreeItemProperty));
            ProgressWindow.Show();
            IReportsHelper reportsHelper = reportsHelperFromReportItem(reportItem);
            reportsHelper.GetReportHistoryLimitCompleted += (s, e) =>
                {
                    try
                    {
                        ProgressWindow.Hide();
                        if (e.Error != null)
                        {
                            MessageWindow.ShowError(e.Error, "Report History Limit Retrieval");
                        }
                        else
                        {
                            HistoryLimit limit = (HistoryLimit)e.Result;
                            Grid g1 = new Grid() { Margin = new Thickness(10, 0, 10, 0) };
                            g1.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            g1.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            g1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                            TextBlock tbInfo = new TextBlock();
                            tbInfo.TextWrapping = TextWrapping.Wrap;
                            tbInfo.Text = TalteVo.Translate("rsReportHistory", "Report History is recorded only when a Snapshot is stored. To create a Snapshot: Server Side Report Cache, Report Caching Options.");
                            g1.Children.Add(tbInfo);
                            CheckBox chkUseSystem = new CheckBox();
                            chkUseSystem.Content = TalteVo.Translate("rsUseSystemHistoryLimit", "Use System History Limit");
                            chkUseSystem.IsChecked = limit.UseSystem;
                            g1.Children.Add(chkUseSystem);

                            Grid g2 = new Grid();
                            g2.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                            g2.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                            g1.Children.Add(g2);

                            TextBlock tbHistoryLimit = new TextBlock();
                            tbHistoryLimit.Text = TalteVo.Translate("rsMaxHistoryLimit", "Maximum history limit ");
                            tbHistoryLimit.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            tbHistoryLimit.Margin = new Thickness(0, 0, 5, 0);
                            g2.Children.Add(tbHistoryLimit);

                            NumericUpDown nud = new NumericUpDown() { Minimum = 1, Value = 10, Maximum = Int32.MaxValue, MinWidth = 60 };
                            nud.Margin = new Thickness(5, 0, 0, 0);
                            g2.Children.Add(nud);

                            if (limit.Number != null)
                                nud.Value = limit.Number.Value;


                            g2.SetValue(Grid.RowProperty, 1);


                            DialogWindow d = new DialogWindow();
                            d.Show(TalteVo.Translate("rsSetHistoryLimit", "Set Report History Limit"), g1, (s3, e3) =>
                            {
                                bool bUseSystem = chkUseSystem.IsChecked.HasValue && chkUseSystem.IsChecked.Value;
                                DialogWindow dw = (DialogWindow)s3;
                                switch (dw.DialogResult)
                                {
                                    case true:
                                        {
                                            ProgressWindow.Show();
                                            ReportsHelperSSRS helper = new ReportsHelperSSRS();
                                            helper.SetReportHistoryLimitCompleted += (st, et) =>
                                                {
                                                    try
                                                    {
                                                        ProgressWindow.Hide();
                                                        if (et.Error != null)
                                                        {
                                                            MessageWindow.ShowError(et.Error, "Set Report History Limit");
                                                        }
                                                        else
                                                        {
                                                            MessageWindow.ShowInformation(String.Format(TalteVo.Translate("rsSetHistoryLimit", "The number of Snapshots for Report:'{0}' is set to: {1}."), reportItem.Path, bUseSystem ? TalteVo.Translate("rSystemSettings", "System Settings") : Convert.ToInt32(nud.Value).ToString())
                                                                );
                                                            dw.Close();
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        MessageWindow.ShowError(ex);
                                                    }
                                                };

                                            helper.SetReportHistoryLimit(reportItem.Path, bUseSystem, Convert.ToInt32(nud.Value));
                                        }

                                        break;
                                    default:
                                        dw.Close();
                                        break;
                                }
                            });

                        }
                    }
                    catch (Exception ex)
                    {
                        MessageWindow.ShowError(ex);
                    }
                };
            reportsHelper.GetReportHistoryLimit(reportItem.Path);

        }

        void noHistory()
        {
            ReportTreeItem reportItem = ((ReportTreeItem)ctrlReportsTreeView.SelectedContainerItem.GetValue(ReportTreeView.ReportTreeItemProperty));

            SilverlightSSRS.ReportService.ExecutionSettingEnum execSetting = ExecutionSettingEnum.LiveData;
            ProgressWindow.Show();

            IReportsHelper reportsHelper = reportsHelperFromReportItem(reportItem);
            reportsHelper.SetExecutionOptionsCompleted += (s1, e1) =>
            {
                ProgressWindow.Hide();
                if (e1.Error != null)
                    MessageWindow.ShowError(e1.Error, "Execution Options Setting");
                else
                    TalteVo.NotifyBox(String.Format(TalteVo.Translate("rsSetToNoHistory", "The Cache Options for the Report:'{0}' has been set to: 'No Cache'."), reportItem.Path));
            };
            reportsHelper.SetExecutionOptions(reportItem.Path, execSetting, null);

        }
        #endregion

    }// Class
}
