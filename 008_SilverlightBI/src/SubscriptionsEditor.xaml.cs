/*
 * Hosts the subscription editor control. The constructors use application config values to decide
 * which fields and options are visible, translate the captions and fill the delivery, priority and
 * render-format choices. When the control is built for one report, they also request that report's
 * execution setting. On first load the control checks control allowance, then loads the shared
 * schedules and after them the user's subscriptions through a ServiceCallsManager, with the
 * subscription call registered as depending on the schedule call. Keyboard, right-mouse and
 * lifecycle handlers are attached in the constructor and detached again on unload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Collections.ObjectModel;
using TeltaTia;
using SilverlightBI.Library;
using SilverlightBI.Helpers;
using SilverlightSSRS.ReportService;
using Telerik.Windows.Controls;
using SelectionChangedEventHandler = System.Windows.Controls.SelectionChangedEventHandler;
using SilverlightSSRS;
using SilverlightBI;
using _Application = SilverlightBI.Application;

namespace SilverlightBI
{
    public partial class SubscriptionsEditor : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Permission names of the current user, replaced in the constructor by the report tree
        /// root's list. A null list there becomes an empty one, so the later ContainsX test only
        /// has to check membership.
        /// </summary>
        List<String> SystemPermissions = new List<String>();

        /// <summary>
        /// Description template with two composite-format placeholders, {0} and {1}.
        /// </summary>
        string _defaultDescriptionFormat = "Scheduled: {0} via {1}";

        bool _IsNoneMode = true;

        /// <summary>
        /// Builds the form shared by every constructor: visibility from config, translated
        /// captions, delivery methods, priorities, schedule buttons gated by permission, and render
        /// formats narrowed by config.
        /// </summary>
        public SubscriptionsEditor()
        {
            InitializeComponent();

            // The business rule section is hidden for SQL Server storage and shown otherwise; the
            // ReportDeliveryCondition entry below can collapse it again.
            grdBusinessRulesEditor.Visibility = App.TheApp.IsSQLServerStorage ? Visibility.Collapsed : Visibility.Visible;

            // The setting is a list of Name=Value entries separated by ';' or ',', for example
            // "IncludeLink=0;ReportDeliveryCondition=01".
            var showSubscriptionFields = App.TheApp.GetAppConfigValue("ShowSubscriptionFields", string.Empty);
            if (showSubscriptionFields.IsNotNullNorEmpty())
            {
                var pairs = showSubscriptionFields.Split(new char[] { ';',','}, StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in pairs)
                {
                    var pair = item.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    // Trimming both parts lets " IncludeReport = 0 " still match the name test and
                    // the comparisons with "0".
                    for (int idx = 0; idx < pair.Length; idx++) pair[idx] = pair[idx].Trim();
                    if (pair[0].EqualsX("IncludeReport"))
                    {
                        // Any value other than "0" keeps the check box visible; for example, "2"
                        // shows it.
                        chkIncludeReport.SetVisibility(pair[1] != "0");
                    }
                    else if(pair[0].EqualsX("IncludeLink"))
                    {
                        chkIncludeLink.SetVisibility(pair[1] != "0");
                    }
                    else if(pair[0].EqualsX("ReportDeliveryCondition"))
                    {
                        // A value of "1" or "111" keeps all three choices as laid out, so this
                        // entry changes nothing and the loop moves on.
                        if (pair[1] == "1" || pair[1] == "111")
                        {
                            continue;
                        }
                        else if (pair[1] == "0" || pair[1] == "000")
                        {
                            // Collapses the whole section; the individual radio buttons keep their
                            // own visibility.
                            grdBusinessRulesEditor.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            // Shorter values are padded on the right with '1', so unspecified
                            // positions stay visible. For example, "01" becomes "011", which hides
                            // None and shows Statement-Driven and Report-Driven. Each position
                            // maps to one radio button in order, and only '0' hides it.
                            var pair2 = pair[1] + "111".Substring(0, 3 - pair[1].Length);
                            rbBusinessRuleNone.SetVisibility(pair2[0] != '0');
                            rbBusinessRuleStatement.SetVisibility(pair2[1] != '0');
                            rbBusinessRuleReport.SetVisibility(pair2[2] != '0');
                        }
                    }
                    else if (pair[0].EqualsX("SubscriptionProcessingOptions"))
                    {
                        if (pair[1] == "1" || pair[1] == "111")
                        {
                            continue;
                        }
                        else if (pair[1] == "0" || pair[1] == "000")
                        {
                            grdSubscriptionProcessingOptions.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            // Uses the same padding: "01" becomes "011", which hides
                            // rdoReportRefreshed and shows both schedule panels, while "110" hides
                            // only the shared schedule panel.
                            var pair2 = pair[1] + "111".Substring(0, 3 - pair[1].Length);
                            rdoReportRefreshed.SetVisibility(pair2[0] != '0');
                            spnlCustomSchedule.SetVisibility(pair2[1] != '0');
                            spnlSharedSchedule.SetVisibility(pair2[2] != '0');
                        }
                    }
                }
            }

            // The full login name is later passed to the subscription query; the short form is
            // produced from the same name by TrimStartTo with a backslash.
            FullUserName = App.TheApp.LoginHelper.User.UserName;
            ShortUserName = App.TheApp.LoginHelper.User.UserName.TrimStartTo("\\");

            // XAML bindings resolve against this control's own properties, which report changes
            // through INotifyPropertyChanged.
            this.DataContext = this;

            // The Loaded handler removes itself on its first run; the other handlers are removed
            // in SubscriptionsEditor_Unloaded.
            this.Loaded += new RoutedEventHandler(SubscriptionsEditor_Loaded);

            this.KeyDown += new KeyEventHandler(SubscriptionsEditor_KeyDown);

            this.MouseRightButtonDown += new MouseButtonEventHandler(SubscriptionsEditor_MouseRightButtonDown);

            this.MouseRightButtonUp += new MouseButtonEventHandler(SubscriptionsEditor_MouseRightButtonUp);

            this.Unloaded += new RoutedEventHandler(SubscriptionsEditor_Unloaded);

            // Translate
            lbReportPath.Text = TalteVo.Translate("rsReport", lbReportPath.Text);
            // Each caption call passes a resource key to TalteVo.Translate. The second argument is
            // the text already set in markup, or a literal for the business rule controls further
            // down.
            lbStatus.Text = TalteVo.Translate("rsStatus", lbStatus.Text);

            lbDeliveryOptions.Text = TalteVo.Translate("rsDeliveryOptions", lbDeliveryOptions.Text);

            lbDeliveryOptions3.Text = TalteVo.Translate("rsDeliveryOptions3", lbDeliveryOptions3.Text);
            lbDeliveryOptions5.Text = TalteVo.Translate("rsDeliveryOptions5", lbDeliveryOptions5.Text);

            lbDeliveredBy.Text = TalteVo.Translate("rsDeliveredBy", lbDeliveredBy.Text);
            rdoReportRefreshed.Content = TalteVo.Translate("rsReportRefreshed", (string)rdoReportRefreshed.Content);
            rdoCustomSchedule.Content = TalteVo.Translate("rsWhenComplete", (string)rdoCustomSchedule.Content);
            btnSharedSchedule.Content = TalteVo.Translate("rsCreateSchedule", (string)btnSharedSchedule.Content);
            btnCustomSchedule.Content = TalteVo.Translate("rsSelectSchedule", (string)btnCustomSchedule.Content);

            lbFileName.Text = TalteVo.Translate("rsFileName", lbFileName.Text);
            chkAddFileExtension.Content = TalteVo.Translate("rsAddFileExtension", (string)chkAddFileExtension.Content);
            lbFileRenderFormat.Text = TalteVo.Translate("rsRenderFormat", lbFileRenderFormat.Text);
            lbCredentials.Text = TalteVo.Translate("rsCredentials", lbCredentials.Text);
            lbUserName.Text = TalteVo.Translate("rsUserName", lbUserName.Text);
            lbPassword.Text = TalteVo.Translate("rsPassword", lbPassword.Text);
            lbOverwriteOptions.Text = TalteVo.Translate("rsOverwriteOptions", lbOverwriteOptions.Text);
            chkOverwrite.Content = TalteVo.Translate("rsOverwrite", (string)chkOverwrite.Content);
            chkNoOverwrite.Content = TalteVo.Translate("rsNoOverwrite", (string)chkNoOverwrite.Content);
            chkIncrement.Content = TalteVo.Translate("rsIncrement", (string)chkIncrement.Content);

            lbTo.Text = TalteVo.Translate("rsTo", lbTo.Text);
            lbCc.Text = TalteVo.Translate("rsCc", lbCc.Text);
            lbBcc.Text = TalteVo.Translate("rsBcc", lbBcc.Text);
            lbEmailInfo.Text = TalteVo.Translate("rsEmailInfo", lbEmailInfo.Text);

            lbReplyTo.Text = TalteVo.Translate("rsReplyTo", lbReplyTo.Text);
            tbReplyTo.Text = TalteVo.Translate("rsReplyToDefault", tbReplyTo.Text);
            lbSubject.Text = TalteVo.Translate("rsSubject", lbSubject.Text);
            chkIncludeReport.Content = TalteVo.Translate("rsIncludeReport", (string)chkIncludeReport.Content);
            lbEmailRenderFormat.Text = TalteVo.Translate("rsRenderFormat", lbEmailRenderFormat.Text);
            chkIncludeLink.Content = TalteVo.Translate("rsIncludeLink", (string)chkIncludeLink.Content);
            lbPriority.Text = TalteVo.Translate("rsPriority", lbPriority.Text);
            lbComment.Text = TalteVo.Translate("rsComment", lbComment.Text);

            btnValidate.Content = TalteVo.Translate("rsValidate", (string)btnValidate.Content);
            btnEdit.Content = TalteVo.Translate("rsEdit", (string)btnEdit.Content);
            btnCreateNew.Content = TalteVo.Translate("rsCreateNew", (string)btnCreateNew.Content);
            btnCreateNewDataDriven.Content = TalteVo.Translate("rsCreateNewDataDriven", (string)btnCreateNewDataDriven.Content);
            btnCancel.Content = TalteVo.Translate("rsCancel", (string)btnCancel.Content);
            btnSave.Content = TalteVo.Translate("rsSave", (string)btnSave.Content);
            btnRefresh.Content = TalteVo.Translate("rsRefresh", (string)btnRefresh.Content);
            btnRun.Content = TalteVo.Translate("rsRun", (string)btnRun.Content);
            btnDelete.Content = TalteVo.Translate("rsDelete", (string)btnDelete.Content);
            btnClose.Content = TalteVo.Translate("rsClose", (string)btnClose.Content);

            rbBusinessRuleNone.Content = TalteVo.Translate("rsNone", "None");
            btSelectReport.Content = TalteVo.Translate("rsReport", "Report");
            btClearReport.Content = TalteVo.Translate("rsClear", "Clear");
            btSelectDataSource.Content = TalteVo.Translate("rsDataSource", "Data Source");
            btBusinessRuleStatement.Content = TalteVo.Translate("rsStatement", "Statement");
            rbBusinessRuleStatement.Content = TalteVo.Translate("rsStatementDriven", "Statement-Driven");
            rbBusinessRuleReport.Content = TalteVo.Translate("rsReportDriven", "Report-Driven");
            btTestBusinessRuleStatement.Content = TalteVo.Translate("rsTest", "Test");
            btTestBusinessRuleReport.Content = TalteVo.Translate("rsTest", "Test");
            // The tooltips state the business rule: a notification is sent when the first returned
            // value is a number greater than zero or a True Boolean.
            ToolTipService.SetToolTip(rbBusinessRuleStatement, TalteVo.Translate("rsBusinessRuleStatementInfo", "Please, enter a valid statement and a column, which will be used to decide if a notification will be sent. \nIf the first value of the column is a number > 0 or \na ‘True’ Boolean, the notification will be sent."));
            ToolTipService.SetToolTip(rbBusinessRuleReport, TalteVo.Translate("rsBusinessRuleReportInfo", "Please, select a report, which will be used to decide if a notification will be sent. \nIf the first value, returned by the report, is a number > 0 or \na ‘True’ Boolean, the notification will be sent."));

            // The initial description text is the string stored in each label's Tag; a Tag that is
            // not a string yields null.
            lbCustomScheduleDesc.Text = (lbCustomScheduleDesc.Tag as string);
            lbSharedScheduleDesc.Text = (lbSharedScheduleDesc.Tag as string);

            // The config lists delivery methods separated by ';' and defaults to
            // "Email;FileShare". Names are compared after trimming, and E-Mail is always added
            // before File Share whatever the order in the list.
            var BIPortalEmailServiceDeliveryMethods = App.TheApp.GetAppConfigValue
                ("BIPortalEmailServiceDeliveryMethods", "Email;FileShare").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (BIPortalEmailServiceDeliveryMethods.Length > 0)
            {
                if (BIPortalEmailServiceDeliveryMethods.FirstOrDefault(x => x.Trim().EqualsX("Email")) != null)
                {
                    cbDeliveredBy.Items.Add(TalteVo.Translate("rsEmail", "E-Mail"));
                }

                if (BIPortalEmailServiceDeliveryMethods.FirstOrDefault(x => x.Trim().EqualsX("FileShare")) != null)
                {
                    cbDeliveredBy.Items.Add(TalteVo.Translate("rsFileShare", "File Share"));
                }
            }
            else
            {
                // An empty or separator-only config value yields no entries, so both methods are
                // offered.
                cbDeliveredBy.Items.Add(TalteVo.Translate("rsEmail", "E-Mail"));
                cbDeliveredBy.Items.Add(TalteVo.Translate("rsFileShare", "File Share"));
            }

            // If the config names neither method, the combo box stays empty and no index is set.
            if (cbDeliveredBy.Items.Count > 0)
            {
                cbDeliveredBy.SelectedIndex = 0;
            }

            // The priority choices are the values of _priorities, and the first one is
            // preselected.
            cbPriority.ItemsSource = _priorities.Values;
            cbPriority.SelectedIndex = 0;

            SystemPermissions = App.TheApp.ReportTreeRootItem.SystemPermissions;
            if (SystemPermissions == null)
            {
                SystemPermissions = new List<String>();
            }

            // Both schedule buttons are shown only when the "Create Schedules" permission is
            // present; otherwise both are hidden.
            CanCreateSchedule = SystemPermissions.ContainsX("Create Schedules");
            btnCustomSchedule.SetVisibility(CanCreateSchedule);
            btnSharedSchedule.SetVisibility(CanCreateSchedule);

            // When the config names render formats, both format dictionaries are narrowed to the
            // keys present in that list. For example, "A;B" keeps only the entries keyed A or B.
            // An empty setting leaves both dictionaries whole.
            var BIPortalEmailServiceRenderFormats = App.TheApp.GetAppConfigValue
                ("BIPortalEmailServiceRenderFormats", string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (BIPortalEmailServiceRenderFormats.Length > 0)
            {
                Dictionary<string, string> dic;

                dic = new Dictionary<string, string>();
                // Building a new dictionary and swapping it in avoids changing the collection that
                // is being enumerated.
                foreach (var x in _ssrsRenderFormats)
                {
                    if (BIPortalEmailServiceRenderFormats.ContainsX(x.Key))
                    {
                        dic.Add(x.Key, x.Value);
                    }
                }
                _ssrsRenderFormats = dic;

                dic = new Dictionary<string, string>();
                foreach (var x in _ssasRenderFormats)
                {
                    if (BIPortalEmailServiceRenderFormats.ContainsX(x.Key))
                    {
                        dic.Add(x.Key, x.Value);
                    }
                }
                _ssasRenderFormats = dic;
            }
        }

        /// <summary>
        /// The constructor for one report. The chained parameterless constructor runs first, then
        /// the report's execution setting is requested asynchronously.
        /// </summary>
        public SubscriptionsEditor(ReportTreeItem filteredReport)
            : this()
        {
            FilteredReport = filteredReport;

            // Check for Report Execution Properties
            if (ReportsHelper.IsReportServerStorage)
            {
                // Execution options are requested only for report-server storage and only for a
                // report with a non-empty path.
                if (FilteredReport != null && !string.IsNullOrEmpty(FilteredReport.Path))
                {
                    try
                    {
                        var helper = new ReportsHelperSSRS();
                        // ExecType starts as Live and takes the returned setting only when the
                        // call has no error, so a failed call leaves rdoReportRefreshed disabled.
                        helper.GetExecutionOptionsCompleted += new EventHandler<CompletedEventArgs<GetExecutionOptionsCompletedEventArgs>>((s1, e1) =>
                        {
                            try
                            {
                                ExecType = ExecutionSettingEnum.Live;
                                if (e1.Error == null)
                                {
                                    ExecType = e1.Result.Result;
                                }

                                // A Live setting disables rdoReportRefreshed, and any other
                                // returned setting enables it.
                                if (ExecType == ExecutionSettingEnum.Live)
                                {
                                    rdoReportRefreshed.IsEnabled = false;
                                }
                                else
                                {
                                    rdoReportRefreshed.IsEnabled = true;
                                }
                            }
                            catch (Exception)
                            {
                                ;
                            }
                        });
                        helper.GetExecutionOptions(FilteredReport.Path);
                    }
                    catch (Exception)
                    {
                        // Exceptions from creating the helper or issuing the request are
                        // discarded, leaving rdoReportRefreshed in its markup state.
                        ;
                    }
                }
            }
        }

        /// <summary>
        /// Mode is assigned after the chained constructors, so the execution-option request has
        /// already been issued by then. IsCreateMode is true only for Create and CreateDataDriven.
        /// </summary>
        public SubscriptionsEditor(ReportTreeItem filteredReport, SubscriptionsEditorModeEnum mode)
            : this(filteredReport)
        {
            Mode = mode;
            IsCreateMode = mode.IsIn(SubscriptionsEditorModeEnum.Create, SubscriptionsEditorModeEnum.CreateDataDriven);
        }

            /// <summary>
            /// Removes itself first so the body runs only once, even if the control is loaded
            /// again. CheckControlsAllowance runs here before loading and again when loading
            /// completes.
            /// </summary>
            void SubscriptionsEditor_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(SubscriptionsEditor_Loaded);
            CheckControlsAllowance();

            LoadSubscriptions();
        }

        /// <summary>
        /// Escape cancels only while editing or creating, and marks the key handled. Delete is
        /// forwarded to btnDelete_Click in every mode, so that handler decides whether deletion
        /// applies.
        /// </summary>
        void SubscriptionsEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (IsEditMode || IsCreateMode)
                {
                    e.Handled = true;
                    btnCancel_Click(btnCancel, new RoutedEventArgs());
                }
            }
            else if (e.Key == Key.Delete)
            {
                btnDelete_Click(btnDelete, new RoutedEventArgs());
            }
        }

        void SubscriptionsEditor_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Suppress mouse right-button click to prevent showing "Silverlight" context menu
            e.Handled = true;
        }

        void SubscriptionsEditor_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Suppress mouse right-button click to prevent showing "Silverlight" context menu
            e.Handled = true;
        }

        /// <summary>
        /// Removing a handler that is no longer attached, as Loaded normally is by now, has no
        /// effect.
        /// </summary>
        void SubscriptionsEditor_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(SubscriptionsEditor_Loaded);
            this.Unloaded -= new RoutedEventHandler(SubscriptionsEditor_Unloaded);
            this.KeyDown -= new KeyEventHandler(SubscriptionsEditor_KeyDown);
            this.MouseRightButtonDown -= new MouseButtonEventHandler(SubscriptionsEditor_MouseRightButtonDown);
            this.MouseRightButtonUp -= new MouseButtonEventHandler(SubscriptionsEditor_MouseRightButtonUp);
        }

        /// <summary>
        /// An empty id means no explicit target, so the selection falls back to the previous item
        /// or the first item.
        /// </summary>
        private void LoadSubscriptions()
        {
            LoadSubscriptions(String.Empty);
        }

        /// <summary>
        /// Rebinds the schedule combo box and the subscription list, then restores a selection,
        /// showing progress until both service calls complete.
        /// </summary>
        private void LoadSubscriptions(string subscriptionIdToSelect)
        {
            // Captured before the list is rebound, because rebinding clears the selection.
            var prevSelectedSubscription = lstSubscriptions.SelectedItem as SubscriptionItem;

            // The first call fetches the shared schedules. Its finally block sets e.Completed, so
            // the manager is told the call finished even when the handler throws.
            ServiceCallsManager.CallbackFunction callBackListSchedules = new ServiceCallsManager.CallbackFunction((s, e) =>
                {
                    var reportsHelper = ReportsHelper.CreateInstance();
                    reportsHelper.ListSchedulesCompleted += new EventHandler<CompletedEventArgs<ObservableCollection<ScheduleItem>>>((s1, e1) =>
                        {
                            try
                            {
                                // An error is shown as a warning, but processing continues with
                                // whatever Result holds; a null result is replaced by an empty
                                // collection below.
                                if (e1.Error != null)
                                {
                                    MessageWindow.ShowWarning(e1.Error, TalteVo.Translate("rsListSchedules", "List Schedules"));
                                }

                                Schedules = e1.Result;
                                // The shared schedule option is enabled only when at least one
                                // schedule exists.
                                rdoSharedSchedule.IsEnabled = Schedules != null && Schedules.Count > 0;

                                var viewSchedules = new CollectionViewSource();
                                viewSchedules.Source = Schedules ?? new ObservableCollection<ScheduleItem>();
                                viewSchedules.View.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

                                cbSharedSchedule.ItemsSource = viewSchedules.View;
                                cbSharedSchedule.DisplayMemberPath = "Name";
                                // The index is reset to -1 before the first item is chosen, so an
                                // empty list ends with no selection.
                                cbSharedSchedule.SelectedIndex = -1;
                                if (cbSharedSchedule.Items.Count > 0)
                                {
                                    cbSharedSchedule.SelectedIndex = 0;
                                }
                            }
                            finally
                            {
                                e.Completed = true;
                            }
                        });
                    reportsHelper.ListSchedules();
                });

            // The second call, registered below as depending on the schedule call.
            ServiceCallsManager.CallbackFunction callBackListSubscriptions = new ServiceCallsManager.CallbackFunction((s, e) =>
                {
                    var reportsHelper = ReportsHelper.CreateInstance();
                    reportsHelper.ListSubscriptionsCompleted += new EventHandler<CompletedEventArgs<ObservableCollection<SubscriptionItem>>>((s1, e1) =>
                        {
                            try
                            {
                                if (e1.Error != null)
                                {
                                    MessageWindow.ShowWarning(e1.Error, "List Subscriptions");
                                }

                                Subscriptions = e1.Result;

                                var viewSubscriptions = new CollectionViewSource();
                                viewSubscriptions.Source = Subscriptions ?? new ObservableCollection<SubscriptionItem>();
                                viewSubscriptions.View.SortDescriptions.Add(new SortDescription("Report", ListSortDirection.Ascending));
                                // With a filtered report, only subscriptions whose Path equals the
                                // report path (ignoring case) are shown. The form is also filled
                                // from a new SubscriptionItem for that report, which is
                                // data-driven only when Mode is CreateDataDriven.
                                if (FilteredReport != null)
                                {
                                    viewSubscriptions.View.Filter = (x =>
                                    {
                                        var path1 = FilteredReport.Path;
                                        var path2 = ((SubscriptionItem)x).Path;
                                        return string.Equals(path2, path1, StringComparison.OrdinalIgnoreCase);
                                    });

                                    var si = SubscriptionItem.CreateInstance();
                                    si.Path = FilteredReport.Path;
                                    si.ReportID = FilteredReport.ID.ToString();
                                    si.IsDataDriven = Mode == SubscriptionsEditorModeEnum.CreateDataDriven;
                                    FillControlsFromSubscription(si);
                                }

                                // The handler is detached while ItemsSource is swapped and the
                                // selection cleared, so those intermediate changes do not trigger
                                // it. It is reattached before the selection below is set, so that
                                // change does trigger it.
                                lstSubscriptions.SelectionChanged -= new SelectionChangedEventHandler(lstSubscriptions_SelectionChanged);
                                lstSubscriptions.ItemsSource = viewSubscriptions.View;
                                lstSubscriptions.SelectedItem = null;
                                lstSubscriptions.SelectionChanged += new SelectionChangedEventHandler(lstSubscriptions_SelectionChanged);

                                // The selection is restored only in None mode, in this order of
                                // priority: the requested id, then the previously selected id,
                                // then the first item.
                                if (IsNoneMode)
                                {
                                    lstSubscriptions.SelectedItem = null;

                                    if (subscriptionIdToSelect.IsNotNullNorEmpty())
                                    {
                                        lstSubscriptions.SelectedItem = lstSubscriptions.Items.FirstOrDefault(x => ((SubscriptionItem)x).SubscriptionID == subscriptionIdToSelect);
                                    }
                                    else if (prevSelectedSubscription != null)
                                    {
                                        lstSubscriptions.SelectedItem = lstSubscriptions.Items.FirstOrDefault(x => ((SubscriptionItem)x).SubscriptionID == prevSelectedSubscription.SubscriptionID);
                                    }
                                    if (lstSubscriptions.SelectedItem == null && lstSubscriptions.Items.Count > 0)
                                    {
                                        lstSubscriptions.SelectedIndex = 0;
                                    }
                                }

                                // When nothing ends up selected (outside None mode, or with an
                                // empty list), the handler is called directly with null event args
                                // so the form reflects the empty selection.
                                if (lstSubscriptions.SelectedItem == null)
                                {
                                    lstSubscriptions_SelectionChanged(lstSubscriptions, null);
                                }
                            }
                            finally
                            {
                                e.Completed = true;
                            }
                        });
                    // Subscriptions are requested with a null first argument and the full user
                    // name.
                    reportsHelper.ListSubscriptions(null, FullUserName);
                });

            // Progress stays visible until the manager raises Completed.
            SetProgress(true);

            ServiceCallsManager serviceCallsManager = new ServiceCallsManager();
            // Add returns an id; passing it as dependencyIds makes the subscription call depend on
            // the schedule call.
            int listSchedulesDependency = serviceCallsManager.Add(callBackListSchedules);
            serviceCallsManager.Add(callBackListSubscriptions, dependencyIds: listSchedulesDependency);
            // When all calls finish, control allowance is checked again and the progress display
            // is turned off.
            serviceCallsManager.Completed += new EventHandler((s, e) =>
            {
                CheckControlsAllowance();
                SetProgress(false);
            });
            serviceCallsManager.Start();
        }
    }

}
