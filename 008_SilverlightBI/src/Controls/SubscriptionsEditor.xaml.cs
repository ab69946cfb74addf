/*
 * Drives the report-subscription editor: it lists the signed-in user's subscriptions, shows the
 * selected one in a detail grid, and writes edited values back before asking the service to create
 * or update it. The item being shown always sits in grdSubscriptionDetails.DataContext, and most
 * handlers read it from there rather than from the list. Two kinds of instance are handled: a
 * Subscription, whose delivery settings are an array of name/value pairs, and a
 * SubscriptionEntity, whose settings are an XML string. On Loaded, LoadSubscriptions fetches
 * shared schedules and then subscriptions. A selection change fills the controls through
 * FillControlsFromSubscription; Save reverses this through FillSubscriptionFromControls and then
 * reloads the list. Mode (None, Edit, Create) and the permission lists decide what
 * CheckControlsAllowance enables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;
using TeltaTia;
using SilverlightBI.EMailService;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;
using Telerik.Windows.Controls;
using ReportParameter = SilverlightSSRS.ReportService.ReportParameter;
using SilverlightBI.Dialogs;

namespace SilverlightBI.Controls
{
    /// <summary>
    /// User control for building a Report Subscription.
    /// </summary>
    public partial class SubscriptionsEditor : UserControl, INotifyPropertyChanged
    {
        #region Public members

        /// <summary>
        /// Exposes btnClose so code outside the control can attach to its Click. The control's own
        /// btnClose_Click has an empty body.
        /// </summary>
        public Button CloseButton
        {
            get { return btnClose; }
        }

        /// <summary>
        /// The control starts with the None flag set. CheckControlsAllowance enables Edit and
        /// Create New only while this flag is true.
        /// </summary>
        private bool _IsNoneMode = true;
        private SubscriptionsEditorModeEnum _Mode;
        private bool _IsInEditMode;
        private bool _IsInCreateMode;
        private bool _CanCreateSchedule;
        /// <summary>
        /// System-level permission names copied from the report tree root. CheckControlsAllowance
        /// checks them for "Generate Events", and the constructor checks them for "Create
        /// Schedules".
        /// </summary>
        private List<string> SystemPermissions = new List<string>();
        /// <summary>
        /// Last subscription collection returned by ListSubscriptions. It is the Source of the
        /// sorted, optionally filtered view bound to lstSubscriptions.
        /// </summary>
        private ICollection Subscriptions;
        /// <summary>
        /// Shared schedules from the latest ListSchedules call. The field is static, so every
        /// instance of this editor reads the same list. FillControlsFromSubscription searches it by
        /// ScheduleID to pick the shared schedule.
        /// </summary>
        public static ICollection Schedules;

        private string FullUserName;
        private string ShortUserName;
        /// <summary>
        /// When set, the list shows only subscriptions whose Path equals this report's FullPath.
        /// Blank items built for a new subscription take this report's path, ID and permissions.
        /// </summary>
        private ReportTreeItem FilteredReport;

        /// <summary>
        /// Each render-format dictionary maps a format key, which is written into the delivery
        /// settings, to a translated caption shown in the combo boxes. Loading looks up a caption
        /// by its key. Saving searches for the key whose caption equals the selected value. The
        /// empty dictionary leaves both combos with no choices.
        /// </summary>
        static Dictionary<string, string> _emptyRenderFormats = new Dictionary<string, string>();
        static Dictionary<string, string> _ssrsRenderFormats = new Dictionary<string, string>();
        static Dictionary<string, string> _ssasRenderFormats = new Dictionary<string, string>();
        /// <summary>
        /// Priority keys mapped to captions. cbPriority lists the captions, and saving maps the
        /// chosen caption back to its key.
        /// </summary>
        static Dictionary<string, string> _priorities = new Dictionary<string, string>();

        /// <summary>
        /// Default description when none is stored. For example, the schedule name "Custom
        /// Schedule" and the delivery "Email" give "Scheduled: Custom Schedule via Email". Later
        /// handlers rewrite parts of this text by plain string replacement.
        /// </summary>
        private string _defaultDescriptionFormat = "Scheduled: {0} via {1}";

        /// <summary>
        /// Keeps the mode and the three boolean flags in step. Setting Edit stores the mode, sets
        /// IsNoneMode and IsCreateMode to false, and sets IsEditMode to true. That setter then
        /// assigns Mode = Edit again, which returns at once on the equality check, so the chain
        /// stops.
        /// </summary>
        public SubscriptionsEditorModeEnum Mode
        {
            get { return _Mode; }
            set
            {
                if (Equals(_Mode, value)) return;

                _Mode = value;
                RaisePropertyChanged("Mode");

                IsNoneMode = _Mode == SubscriptionsEditorModeEnum.None;
                IsEditMode = _Mode == SubscriptionsEditorModeEnum.Edit;
                IsCreateMode = _Mode == SubscriptionsEditorModeEnum.Create;
            }
        }

        /// <summary>
        /// Setting this flag to true switches Mode to None, which clears the other two flags.
        /// Setting it to false changes only this flag and leaves Mode as it was. IsEditMode and
        /// IsCreateMode follow the same rule.
        /// </summary>
        public bool IsNoneMode
        {
            get { return _IsNoneMode; }
            set
            {
                if (Equals(_IsNoneMode, value)) return;

                _IsNoneMode = value;
                RaisePropertyChanged("IsNoneMode");
                
                if(value)
                    Mode = SubscriptionsEditorModeEnum.None;
            }
        }

        public bool IsEditMode
        {
            get { return _IsInEditMode; }
            set
            {
                if (Equals(_IsInEditMode, value)) return;

                _IsInEditMode = value;
                RaisePropertyChanged("IsEditMode");

                if (value)
                    Mode = SubscriptionsEditorModeEnum.Edit;
            }
        }

        public bool IsCreateMode
        {
            get { return _IsInCreateMode; }
            set
            {
                if (Equals(_IsInCreateMode, value)) return;

                _IsInCreateMode = value;
                RaisePropertyChanged("IsCreateMode");

                if (value)
                    Mode = SubscriptionsEditorModeEnum.Create;
            }
        }

        /// <summary>
        /// Bound state for schedule creation, taken from the "Create Schedules" system permission
        /// in the constructor.
        /// </summary>
        public bool CanCreateSchedule
        {
            get { return _CanCreateSchedule; }
            set
            {
                if (Equals(_CanCreateSchedule, value)) return;

                _CanCreateSchedule = value;
                RaisePropertyChanged("CanCreateSchedule");
            }
        }

        /// <summary>
        /// Picks the format set from the instance in the detail grid. A Subscription always gets
        /// the SSRS set. A SubscriptionEntity on report-server storage gets the SSRS set when its
        /// path has no extension, for example "/Sales/Monthly", and the SSAS set for ".asr". On SQL
        /// Server storage it always gets the SSAS set. Anything else, including a null item, gets
        /// the empty set.
        /// </summary>
        private Dictionary<string, string> RenderFormats
        {
            get
            {
                SubscriptionItem subscriptionItem = grdSubscriptionDetails.DataContext as SubscriptionItem;
                if (subscriptionItem == null)
                    return _emptyRenderFormats;

                if (subscriptionItem.Instance is Subscription)
                    return _ssrsRenderFormats;

                if (subscriptionItem.Instance is SubscriptionEntity)
                {
                    SubscriptionEntity subscription = subscriptionItem.Instance as SubscriptionEntity;
                    if (subscription == null)
                        return _emptyRenderFormats;

                    string extension = Path.GetExtension(subscription.Path);
                    if (App.TheApp.IsReportServerStorage)
                    {
                        if (string.IsNullOrEmpty(extension))
                            return _ssrsRenderFormats;

                        // The comparison is ordinal and case-sensitive, so ".ASR" does not match
                        // and falls through to the empty set.
                        if (string.Equals(extension, ".asr"))
                            return _ssasRenderFormats;
                    }
                    else if (App.TheApp.IsSQLServerStorage)
                    {
                        return _ssasRenderFormats;
                    }
                }
                return _emptyRenderFormats;
            }
        }

        #endregion Public members

        #region Constructor

        /// <summary>
        /// Fills the shared lookup tables once per application, before any instance is built. The
        /// order of the AddSafe calls matters: FillControlsFromSubscription falls back to index 4
        /// of the SSRS values (the fifth call registers MHTML) and to index 1 of the SSAS values
        /// (HTML).
        /// </summary>
        static SubscriptionsEditor()
        {
            _ssrsRenderFormats.AddSafe("XML", TalteVo.Translate("rsXMLFormat", "XML file with report data"));
            _ssrsRenderFormats.AddSafe("CSV", TalteVo.Translate("rsCSVFormat", "CSV (comma delimited)"));
            _ssrsRenderFormats.AddSafe("PDF", TalteVo.Translate("rsPDFFormat", "Acrobat (PDF) file"));
            _ssrsRenderFormats.AddSafe("HTML4.0", TalteVo.Translate("rsHTMLFormat", "HTML 4.0"));
            _ssrsRenderFormats.AddSafe("MHTML", TalteVo.Translate("rsMHTMLFormat", "MHTML (web archive)"));
            _ssrsRenderFormats.AddSafe("EXCEL", TalteVo.Translate("rsExcelFormat", "Excel"));
            _ssrsRenderFormats.AddSafe("RPL", TalteVo.Translate("rsRPLFormat", "RPL Renderer"));
            _ssrsRenderFormats.AddSafe("IMAGE", TalteVo.Translate("rsTIFFFormat", "TIFF file"));
            _ssrsRenderFormats.AddSafe("WORD", TalteVo.Translate("rsWordFormat", "Word"));

            _ssasRenderFormats.AddSafe("PDF", TalteVo.Translate("rsPDFFormat", "Acrobat (PDF) file"));
            _ssasRenderFormats.AddSafe("HTML", TalteVo.Translate("rsHTMLFormat", "HTML"));
            _ssasRenderFormats.AddSafe("EXCEL", TalteVo.Translate("rsExcelFormat", "Excel"));

            _priorities.AddSafe("NORMAL", TalteVo.Translate("rsNormal", "Normal"));
            _priorities.AddSafe("LOW", TalteVo.Translate("rsLow", "Low"));
            _priorities.AddSafe("HIGH", TalteVo.Translate("rsHigh", "High"));
        }

        /// <summary>
        /// Builds the UI, records the user names, and makes the control its own DataContext so the
        /// mode and permission properties can be bound. Each caption is passed through
        /// TalteVo.Translate with a resource key, and the current text is the second argument. The
        /// delivery combo and the priority combo are filled, and the schedule buttons are shown
        /// only when the user has the "Create Schedules" permission.
        /// </summary>
        public SubscriptionsEditor()
        {
            InitializeComponent();
            FullUserName = App.TheApp.LoginHelper.User.UserName;
            // ShortUserName is the login name passed through TrimStart with a backslash argument.
            // It becomes the TO address whenever a loaded email subscription has none.
            ShortUserName = App.TheApp.LoginHelper.User.UserName.TrimStart(@"\", StringComparison.InvariantCultureIgnoreCase);
            DataContext = this;

            Loaded += SubscriptionsEditor_Loaded;
            KeyDown += SubscriptionsEditor_KeyDown;

            lbReportPath.Text = TalteVo.Translate("rsReport", lbReportPath.Text);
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
            btnCancel.Content = TalteVo.Translate("rsCancel", (string)btnCancel.Content);
            btnSave.Content = TalteVo.Translate("rsSave", (string)btnSave.Content);
            btnRefresh.Content = TalteVo.Translate("rsRefresh", (string)btnRefresh.Content);
            btnRun.Content = TalteVo.Translate("rsRun", (string)btnRun.Content);
            btnDelete.Content = TalteVo.Translate("rsDelete", (string)btnDelete.Content);
            btnClose.Content = TalteVo.Translate("rsClose", (string)btnClose.Content);

            // The XAML Tag of each schedule description label holds its placeholder text. Handlers
            // copy it back whenever no schedule description is available.
            lbCustomScheduleDesc.Text = lbCustomScheduleDesc.Tag as string;
            lbSharedScheduleDesc.Text = lbSharedScheduleDesc.Tag as string;

            // The item order is relied on throughout the file: index 0 means email delivery and
            // index 1 means file share delivery.
            cbDeliveredBy.Items.Add(TalteVo.Translate("rsEmail", "E-Mail"));
            cbDeliveredBy.Items.Add(TalteVo.Translate("rsFileShare", "File Share"));
            cbDeliveredBy.SelectedIndex = 0;

            // Index 0 is the first priority added, "NORMAL". Loading falls back to it when a
            // stored priority is unknown.
            cbPriority.ItemsSource = _priorities.Values;
            cbPriority.SelectedIndex = 0;

            // When the root item has no permission list, an empty list is used so the later checks
            // run against an empty list instead of null.
            SystemPermissions = App.TheApp.ReportTreeRootItem.SystemPermissions;
            if (SystemPermissions == null)
                SystemPermissions = new List<string>();

            CanCreateSchedule = SystemPermissions.ContainsX("Create Schedules");
            btnCustomSchedule.SetVisibility(CanCreateSchedule);
            btnSharedSchedule.SetVisibility(CanCreateSchedule);
        }

        /// <summary>
        /// Limits the editor to one report. The filter is applied later, when LoadSubscriptions
        /// receives its results.
        /// </summary>
        public SubscriptionsEditor(ReportTreeItem filteredReport) : this()
        {
            FilteredReport = filteredReport;
        }

        /// <summary>
        /// Chains to the filtered constructor, then sets Create mode. The Mode setters clear the
        /// None flag, so Edit and Create New start disabled.
        /// </summary>
        public SubscriptionsEditor(ReportTreeItem filteredReport, bool isInCreateMode) : this(filteredReport)
        {
            IsCreateMode = isInCreateMode;
        }

        #endregion Constructor

        #region Event Handling

        /// <summary>
        /// Sets the initial button states at once, then starts the asynchronous load. The load's
        /// completion calls CheckControlsAllowance again.
        /// </summary>
        private void SubscriptionsEditor_Loaded(object sender, RoutedEventArgs e)
        {
            CheckControlsAllowance();
            LoadSubscriptions();
        }

        /// <summary>
        /// Escape cancels only in Edit mode and marks the key as handled. Delete is passed to
        /// btnDelete_Click in every mode; that handler returns when nothing is selected and asks
        /// for confirmation before deleting.
        /// </summary>
        private void SubscriptionsEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (IsEditMode)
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

        private void LoadSubscriptions()
        {
            LoadSubscriptions(string.Empty);
        }

        /// <summary>
        /// Reloads schedules and subscriptions through a ServiceCallsManager. The subscription call
        /// is registered with the schedules call's ID, so schedules are listed first. This matters
        /// because filling a shared-schedule subscription searches Schedules. Progress is shown for
        /// the whole sequence and cleared in the manager's Completed handler. An empty
        /// subscriptionIdToSelect means no explicit target.
        /// </summary>
        private void LoadSubscriptions(string subscriptionIdToSelect)
        {
            // Captured before ItemsSource is replaced. After the reload, the selection is restored
            // by matching this item's SubscriptionID.
            SubscriptionItem selectedSubscription = lstSubscriptions.SelectedItem as SubscriptionItem;

            ServiceCallsManager.CallbackFunction loadSchedules = (s, e) =>
            {
                IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                reportsHelper.ListSchedulesCompleted += (s1, e1) =>
                {
                    try
                    {
                        if (e1.Error != null)
                            MessageWindow.ShowWarning(e1.Error, "List Schedules");

                        Schedules = e1.Result;

                        // With no schedules, the shared-schedule option is disabled. Otherwise the
                        // combo is bound to a view sorted by Name, and its first entry is
                        // selected.
                        rdoSharedSchedule.IsEnabled = Schedules != null && Schedules.Count > 0;
                        CollectionViewSource schedulesView = new CollectionViewSource();
                        schedulesView.Source = Schedules;
                        schedulesView.View.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
                        cbSharedSchedule.ItemsSource = schedulesView.View;
                        cbSharedSchedule.DisplayMemberPath = "Name";

                        cbSharedSchedule.SelectedIndex = -1;
                        if (cbSharedSchedule.Items.Count > 0)
                            cbSharedSchedule.SelectedIndex = 0;
                    }
                    finally
                    {
                        // Setting Completed in finally releases the dependent subscriptions call
                        // even when this handler throws or the service reported an error.
                        e.Completed = true;
                    }
                };
                reportsHelper.ListSchedules();
            };

            ServiceCallsManager.CallbackFunction loadSubscriptions = (s, e) =>
            {
                IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                reportsHelper.ListSubscriptionsCompleted += (s1, e1) =>
                {
                    try
                    {
                        if (e1.Error != null)
                            MessageWindow.ShowWarning(e1.Error, "List Subscriptions");

                        Subscriptions = e1.Result;

                        CollectionViewSource subscriptionsView = new CollectionViewSource();
                        subscriptionsView.Source = Subscriptions;
                        subscriptionsView.View.SortDescriptions.Add(new SortDescription("Report", ListSortDirection.Ascending));

                        // With a report filter, only rows whose Path equals the report's FullPath
                        // (ignoring case) stay visible. A blank item for that report is also
                        // passed to FillControlsFromSubscription.
                        if (FilteredReport != null)
                        {
                            subscriptionsView.View.Filter = x => { return string.Equals(((SubscriptionItem) x).Path, FilteredReport.FullPath, StringComparison.OrdinalIgnoreCase); };
                            SubscriptionItem subscriptionItem = SubscriptionItem.CreateInstance();
                            subscriptionItem.Path = FilteredReport.FullPath;
                            subscriptionItem.ReportID = FilteredReport.ID.ToString();
                            FillControlsFromSubscription(subscriptionItem);
                        }

                        // The selection handler is detached while the view is swapped, so the
                        // transient selection change from the new ItemsSource does not refill the
                        // details.
                        lstSubscriptions.SelectionChanged -= lstSubscriptions_SelectionChanged;
                        lstSubscriptions.ItemsSource = subscriptionsView.View;
                        lstSubscriptions.SelectedItem = null;
                        lstSubscriptions.SelectionChanged += lstSubscriptions_SelectionChanged;

                        // Only in None mode is a row chosen automatically: first the requested ID,
                        // then the ID that was selected before the reload, then the first row. For
                        // example, after a save with ID "abc", the row with "abc" is selected even
                        // if another row was selected earlier.
                        if (IsNoneMode)
                        {
                            lstSubscriptions.SelectedItem = null;
                            if (subscriptionIdToSelect.IsNotNullNorEmpty())
                                lstSubscriptions.SelectedItem = lstSubscriptions.Items.FirstOrDefault(x => ((SubscriptionItem) x).SubscriptionID == subscriptionIdToSelect);
                            else if (selectedSubscription != null)
                                lstSubscriptions.SelectedItem = lstSubscriptions.Items.FirstOrDefault(x => ((SubscriptionItem) x).SubscriptionID == selectedSubscription.SubscriptionID);

                            if (lstSubscriptions.SelectedItem == null)
                                if (lstSubscriptions.Items.Count > 0)
                                    lstSubscriptions.SelectedIndex = 0;
                        }

                        // When no row ends up selected, as always in Edit or Create mode, the
                        // handler is called directly with null arguments. This puts a blank item
                        // for the filtered report, if any, into the detail grid.
                        if (lstSubscriptions.SelectedItem == null)
                        {
                            // fire "off-line" selection event...
                            lstSubscriptions_SelectionChanged(lstSubscriptions, null);
                        }
                    }
                    finally
                    {
                        e.Completed = true;
                    }
                };
                // Passes a null path, so the list is limited by owner only; FullUserName is used
                // as the owner.
                reportsHelper.ListSubscriptions(path: null, owner: FullUserName);
            };

            SetProgress(true);
            ServiceCallsManager manager = new ServiceCallsManager();
            int loadSchedulesCallId = manager.Add(loadSchedules, ServiceCallsManager.CallType.Asynch, true, null);
            // The last argument lists the call IDs this call waits on, here only the schedules
            // call.
            manager.Add(loadSubscriptions, ServiceCallsManager.CallType.Asynch, true, new[] { loadSchedulesCallId });
            manager.Completed +=
                (s,e) =>
                {
                    CheckControlsAllowance();
                    SetProgress(false);
                };
            manager.Start();
        }

        /// <summary>
        /// Puts the selected subscription, or a new blank one, into the detail grid and fills the
        /// controls. For a row missing path, report ID or permissions, the report is found in the
        /// tree so permissions can be attached. That may need an extra GetItemPermissions round
        /// trip, which re-runs CheckControlsAllowance when it finishes. Full subscription data and
        /// report parameters are fetched on demand and arrive later.
        /// </summary>
        private void lstSubscriptions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SubscriptionItem subscriptionItem = lstSubscriptions.SelectedItem as SubscriptionItem;
            if (subscriptionItem == null)
            {
                subscriptionItem = SubscriptionItem.CreateInstance();
                grdSubscriptionDetails.DataContext = subscriptionItem;

                if (FilteredReport != null)
                {
                    subscriptionItem.Path = FilteredReport.FullPath;
                    subscriptionItem.ReportID = FilteredReport.ID.ToString();
                    subscriptionItem.ItemPermissions = FilteredReport.ItemPermissions;
                }
            }
            else
            {
                // A row is complete only when it has permissions, a non-blank Path and a non-blank
                // ReportID. Any missing piece triggers the tree lookup below.
                if ((subscriptionItem.ItemPermissions == null) || (string.IsNullOrWhiteSpace(subscriptionItem.Path)) || (string.IsNullOrWhiteSpace(subscriptionItem.ReportID)))
                {
                    grdSubscriptionDetails.DataContext = subscriptionItem;

                    // This match is an ordinal, case-sensitive comparison of FullPath with the
                    // subscription's Path. If no report is found, the item keeps its missing
                    // values.
                    ReportTreeItem reportItem = App.TheApp.ReportTreeRootItem.FindChild(x => string.Equals(x.FullPath, subscriptionItem.Path), falBuilt: true);

                    if (reportItem != null)
                    {
                        subscriptionItem.Path = reportItem.FullPath;
                        subscriptionItem.ReportID = reportItem.ID.ToString();
                        subscriptionItem.ItemPermissions = reportItem.ItemPermissions;
                        if (subscriptionItem.ItemPermissions == null)
                        {
                            IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                            // The completion copies reportItem.ItemPermissions, not a value from
                            // the event arguments, so the item receives whatever the tree node
                            // holds once the call ends.
                            reportsHelper.GetItemPermissionsCompleted += (s1, e1) =>
                                                                         {
                                                                             if (e1.Error == null)
                                                                                 subscriptionItem.ItemPermissions = reportItem.ItemPermissions;
                                                                             CheckControlsAllowance();
                                                                         };
                            reportsHelper.GetItemPermissions(reportItem);
                        }
                        else
                        {
                            subscriptionItem.ItemPermissions = reportItem.ItemPermissions;
                            CheckControlsAllowance();
                        }
                    }
                }
                else
                {
                    grdSubscriptionDetails.DataContext = subscriptionItem;

                    CheckControlsAllowance();
                }

                // A saved subscription whose MatchData is still empty has not been loaded in full.
                // The request is sent only for such items. For ordinary subscriptions, the result
                // is merged through UpdateProperties, and the controls are filled a second time.
                if (subscriptionItem.SubscriptionID.IsNotNullNorEmpty() && subscriptionItem.MatchData.IsNullOrEmpty())
                {
                    IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                    if (!subscriptionItem.IsDataDriven)
                    {
                        reportsHelper.GetSubscriptionCompleted +=
                            (s1, e1) =>
                                {
                                    if (e1.Error != null)
                                    {
                                        MessageWindow.ShowWarning(e1.Error, "Get Subscription");
                                        return;
                                    }
                                    var modifiedSubscription = e1.Result;
                                    subscriptionItem.UpdateProperties(modifiedSubscription);
                                    FillControlsFromSubscription(subscriptionItem);
                                };
                        reportsHelper.GetSubscription(subscriptionItem.SubscriptionID);
                    }
                    else
                    {
                        // The data-driven request is sent with an empty completion handler, so its
                        // result does not reach the controls.
                        reportsHelper.GetDataDrivenSubscriptionCompleted += (s1, e1) => { };
                        reportsHelper.GetDataDrivenSubscription(subscriptionItem.SubscriptionID);
                    }
                }

                // Fills at once from what the item holds now. The asynchronous calls above may
                // fill again when their results arrive.
                FillControlsFromSubscription(subscriptionItem);

                // Parameters are requested once per item. A null result is stored as an empty
                // array so the item is not requested again, and the Parameters button stays hidden
                // because its length is 0.
                if (subscriptionItem.ReportParameters == null)
                {
                    IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                    reportsHelper.GetReportParametersCompleted +=
                        (s1, e1) =>
                            {
                                subscriptionItem.ReportParameters = e1.Result;
                                if (subscriptionItem.ReportParameters == null)
                                    subscriptionItem.ReportParameters = new ReportParameter[0];

                                CheckControlsAllowance();
                            };
                    reportsHelper.GetReportParameters(subscriptionItem.Path);
                }
            }
            // Any errors shown for the previous item are cleared, and the Validate button is
            // hidden.
            HideValidationPanel();
        }

        /// <summary>
        /// On a double-click, opens the selected subscription's report in the "ActiveReports" dock
        /// panel and maximizes that panel. The report lookup here ignores case, unlike the lookup
        /// in the selection handler. Each missing piece (page, panels, selection, report, panel)
        /// ends the handler quietly.
        /// </summary>
        private void lstSubscriptionsItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((e.ClickCount == 2) &&
                (MainPage.ThePage != null) && (MainPage.ThePage.panels != null))
            {
                SubscriptionItem subscriptionItem = lstSubscriptions.SelectedItem as SubscriptionItem;
                if (subscriptionItem == null)
                    return;
                
                ReportTreeItem reportItem = 
                    App.TheApp.ReportTreeRootItem.
                    FindChild(x => string.Equals(x.FullPath, subscriptionItem.Path, StringComparison.OrdinalIgnoreCase), true);
                if(reportItem == null)
                    return;

                DragDockPanel dockPanel = MainPage.ThePage.panels.FirstOrDefault(x => x.Name == "ActiveReports");
                if (dockPanel == null)
                    return;

                // The panel's content is expected to be a ContentPresenter that wraps an
                // ActiveReports control; the casts throw if it is not.
                ActiveReports activeReports = (ActiveReports)((ContentPresenter)dockPanel.Content).Content;
                // Adding empty reports is turned off only for the ShowItem call and turned back on
                // afterwards.
                activeReports.CanAddEmptyReport = false;
                activeReports.ShowItem(reportItem);
                dockPanel.Maximize();
                activeReports.CanAddEmptyReport = true;
            }
        }

        /// <summary>
        /// Shows the email or file settings grid for the chosen delivery method, records the
        /// extension name on the item, and refills the controls. Then it rewrites the description's
        /// delivery suffix. For example, "Scheduled: Daily via Email" becomes "Scheduled: Daily via
        /// FileShare" when File Share is chosen.
        /// </summary>
        private void cbDeliveredBy_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bool isEmail = cbDeliveredBy.SelectedIndex == 0;

            grdEmailSettings.SetVisibility(isEmail);
            grdFileSettings.SetVisibility(!isEmail);

            SubscriptionItem subscriptionItem = grdSubscriptionDetails.DataContext as SubscriptionItem;
            if (subscriptionItem != null)
            {
                var extension = isEmail ? "Report Server Email" : "Report Server FileShare";
                subscriptionItem.Extension = extension;
                FillControlsFromSubscription(subscriptionItem);
                // This is a plain substring replacement, so a description that has been edited and
                // no longer contains "via Email" or "via FileShare" is left unchanged.
                tbSubscriptionDesc.Text =
                    tbSubscriptionDesc.Text.Replace(isEmail ? "via FileShare" : "via Email", isEmail ? "via Email" : "via FileShare");
            }
        }

        /// <summary>
        /// Runs when a processing option is chosen. The refresh option changes nothing here;
        /// FillSubscriptionFromControls clears MatchData for it at save time. The custom option
        /// shows the description parsed from MatchData. The shared option copies the selected
        /// schedule's ID into MatchData.
        /// </summary>
        private void rdoSchedule_Click(object sender, RoutedEventArgs e)
        {
            SubscriptionItem subscriptionItem = grdSubscriptionDetails.DataContext as SubscriptionItem;
            if (subscriptionItem == null)
                return;

            if (rdoReportRefreshed.IsChecked.Value)
            {
                return;
            }
            else if (rdoCustomSchedule.IsChecked.Value)
            {
                lbCustomScheduleDesc.Text = lbCustomScheduleDesc.Tag as string;
                if (subscriptionItem != null)
                {
                    ScheduleItem customSchedule = ScheduleItem.ConvertMatchDataToScheduleItem(subscriptionItem.MatchData);
                    if (customSchedule != null)
                    {
                        subscriptionItem.ScheduleDescription = customSchedule.Description;
                        lbCustomScheduleDesc.Text = subscriptionItem.ScheduleDescription;
                    }
                }

                // Switching to custom replaces the shared schedule's name in the description. For
                // example, with "Daily" selected, "Scheduled: Daily via Email" becomes "Scheduled:
                // Custom Schedule via Email".
                ScheduleItem sscheduleItem = cbSharedSchedule.SelectedItem as ScheduleItem;
                if (sscheduleItem != null)
                    tbSubscriptionDesc.Text = tbSubscriptionDesc.Text.Replace(sscheduleItem.Name, "Custom Schedule");
            }
            else if (rdoSharedSchedule.IsChecked.Value)
            {
                lbSharedScheduleDesc.Text = lbSharedScheduleDesc.Tag as string;
                if (subscriptionItem != null)
                {
                    ScheduleItem sharedSchedule = cbSharedSchedule.SelectedItem as ScheduleItem;
                    if (sharedSchedule != null)
                    {
                        subscriptionItem.ScheduleDescription = sharedSchedule.Description;
                        // MatchData now holds the shared schedule's ID, replacing any
                        // custom-schedule XML that was there before.
                        subscriptionItem.MatchData = sharedSchedule.ScheduleID;
                        lbSharedScheduleDesc.Text = subscriptionItem.ScheduleDescription;
                        tbSubscriptionDesc.Text = tbSubscriptionDesc.Text.Replace("Custom Schedule", sharedSchedule.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Opens a SchedulesEditor that starts from the schedule parsed from the item's MatchData.
        /// On OK, the edited schedule is converted back into MatchData, and its description is
        /// shown. Nothing is sent to the server until Save.
        /// </summary>
        private void btnCustomSchedule_Click(object sender, RoutedEventArgs e)
        {
            SubscriptionItem subscriptionItem = grdSubscriptionDetails.DataContext as SubscriptionItem;
            if (subscriptionItem == null)
                return;

            ScheduleItem customSchedule = ScheduleItem.ConvertMatchDataToScheduleItem(subscriptionItem.MatchData);

            RadWindowEx dlg = new RadWindowEx(RadWindowEx.SystemButtons.Close);
            dlg.Width = 600;
            dlg.Height = 600;
            dlg.Header = TalteVo.Translate("rsCustomSchedule", "Custom Schedule");

            SchedulesEditor editor = new SchedulesEditor(SchedulesEditorModeEnum.CreateCustomSchedule, customSchedule);
            editor.CloseButton.Click += (s1, e1) =>
                                        {
                                            dlg.Close();
                                        };
            editor.OKButton.Click += (s1, e1) =>
                                     {
                                         // A null CustomSchedule leaves the dialog open and
                                         // MatchData unchanged.
                                         if (editor.CustomSchedule == null)
                                             return;

                                         subscriptionItem.MatchData = ScheduleItem.ConvertScheduleItemToMatchData(editor.CustomSchedule);
                                         lbCustomScheduleDesc.Text = editor.CustomSchedule.Description;
                                         dlg.Close();
                                     };
            dlg.Content = editor;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Opens the shared-schedule manager in its default mode. On close, the schedules are
        /// listed again so that schedules added or removed in the dialog appear in the combo.
        /// </summary>
        private void btnSharedSchedule_Click(object sender, RoutedEventArgs e)
        {
            RadWindowEx dlg = new RadWindowEx(RadWindowEx.SystemButtons.Close);
            dlg.Width = 800;
            dlg.Height = 600;
            dlg.Header = TalteVo.Translate("rsSharedSchedules", "Shared Schedules");

            SchedulesEditor editor = new SchedulesEditor();
            editor.CloseButton.Click += (s1, e1) =>
                                         {
                                             dlg.Close();

                                             IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                                             reportsHelper.ListSchedulesCompleted +=
                                                 (s2, e2) =>
                                                     {
                                                         if (e2.Error != null)
                                                             MessageWindow.ShowWarning(e2.Error, "List Schedules");

                                                         Schedules = e2.Result;

                                                         rdoSharedSchedule.IsEnabled = Schedules != null && Schedules.Count > 0;
                                                         CollectionViewSource schedulesView = new CollectionViewSource();
                                                         schedulesView.Source = Schedules;
                                                         schedulesView.View.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
                                                         cbSharedSchedule.ItemsSource = schedulesView.View;
                                                         cbSharedSchedule.DisplayMemberPath = "Name";

                                                         // After the reload, the selection resets to the
                                                         // first schedule by name, not to the one that was
                                                         // selected before.
                                                         cbSharedSchedule.SelectedIndex = -1;
                                                         if (cbSharedSchedule.Items.Count > 0)
                                                             cbSharedSchedule.SelectedIndex = 0;
                                                     };
                                             reportsHelper.ListSchedules();
                                         };
            dlg.Content = editor;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Copies one subscription into the controls. The branch depends on whether Instance is a
        /// Subscription or a SubscriptionEntity, and both branches follow the same order. They pick
        /// the delivery method, reset the render format combos to this instance's format set, fill
        /// the email or file fields, choose the processing option from MatchData, and set the
        /// description and status. Items with no Instance are ignored.
        /// </summary>
        private void FillControlsFromSubscription(SubscriptionItem subscriptionItem)
        {
            if ((subscriptionItem == null) || (subscriptionItem.Instance == null))
                return;

            grdSubscriptionDetails.DataContext = subscriptionItem;

            if (subscriptionItem.Instance is Subscription)
            {
                Subscription subscription = subscriptionItem.Instance as Subscription;
                if (subscription == null)
                    return;

                tbReportPath.Text = subscription.Path ?? string.Empty;

                // A subscription with no delivery settings is treated as email.
                bool isEmail = subscription.DeliverySettings == null || string.Equals("Report Server Email", subscription.DeliverySettings.Extension);
                // When the delivery combo must change, only the index is set here. When
                // cbDeliveredBy_SelectionChanged runs for that change, it calls this method again
                // with the index now matching, so that second pass takes the else branch and fills
                // the fields.
                if (cbDeliveredBy.SelectedIndex != (isEmail ? 0 : 1))
                    cbDeliveredBy.SelectedIndex = isEmail ? 0 : 1;
                else
                {
                    cbEmailRenderFormat.ItemsSource = RenderFormats.Values;
                    // Default format selection: index 4 for the SSRS set, index 1 for the SSAS
                    // set, and none (-1) for the empty set.
                    cbEmailRenderFormat.SelectedIndex = ReferenceEquals(RenderFormats, _ssrsRenderFormats) ? 4 : (ReferenceEquals(RenderFormats, _ssasRenderFormats) ? 1 : -1);

                    cbFileRenderFormat.ItemsSource = RenderFormats.Values;
                    cbFileRenderFormat.SelectedIndex = ReferenceEquals(RenderFormats, _ssrsRenderFormats) ? 4 : (ReferenceEquals(RenderFormats, _ssasRenderFormats) ? 1 : -1);
                    
                    // Missing settings and parameter values are created on the instance itself, so
                    // later reads and the save path find a populated array.
                    if (subscription.DeliverySettings == null) 
                        subscription.DeliverySettings = new ExtensionSettings();

                    if (subscription.DeliverySettings.ParameterValues == null)
                        subscription.DeliverySettings.ParameterValues = SubscriptionItem.CreateParameterValues(isEmail);

                    ParameterValueOrFieldReference[] pfvValues = subscription.DeliverySettings.ParameterValues;
                    if (isEmail)
                    {
                        // Without "Create Any Subscription" (and only when a permission list
                        // exists), CC, BCC and Comment are removed. The array is then shortened by
                        // the number of successful removals, and the shorter array is stored back
                        // on the subscription. CheckControlsAllowance disables these boxes for
                        // such users as well.
                        if (subscriptionItem.ItemPermissions != null && !subscriptionItem.ItemPermissions.ContainsX("Create Any Subscription"))
                        {
                            int numberRemoved = 0;
                            if (pfvValues.RemoveParameter("CC"))
                                numberRemoved++;
                            if (pfvValues.RemoveParameter("BCC"))
                                numberRemoved++;
                            if (pfvValues.RemoveParameter("Comment"))
                                numberRemoved++;

                            Array.Resize<ParameterValueOrFieldReference>(ref pfvValues, pfvValues.Length - numberRemoved);
                            subscription.DeliverySettings.ParameterValues = pfvValues;
                        }

                        tbTo.Text = pfvValues.GetValue("TO");
                        tbCc.Text = pfvValues.GetValue("CC");
                        tbBcc.Text = pfvValues.GetValue("BCC");
                        tbReplyTo.Text = pfvValues.GetValue("ReplyTo");

                        // ToBoolean is given true as its default, so a missing IncludeReport or
                        // IncludeLink value leaves the box checked.
                        chkIncludeReport.IsChecked = pfvValues.GetValue("IncludeReport").ToBoolean(true);
                        // The stored format key is looked up to get its caption. An unknown or
                        // missing key leaves SelectedValue null, and the default index is used.
                        cbEmailRenderFormat.SelectedValue = RenderFormats.GetValue(pfvValues.GetValue("RenderFormat"));
                        if (cbEmailRenderFormat.SelectedValue == null)
                            cbEmailRenderFormat.SelectedIndex = ReferenceEquals(RenderFormats, _ssrsRenderFormats) ? 4 : (ReferenceEquals(RenderFormats, _ssasRenderFormats) ? 1 : -1);

                        tbSubject.Text = pfvValues.GetValue("Subject");
                        tbComment.Text = pfvValues.GetValue("Comment");

                        chkIncludeLink.IsChecked = pfvValues.GetValue("IncludeLink").ToBoolean(true);
                        cbPriority.SelectedValue = _priorities.GetValue(pfvValues.GetValue("Priority"));
                        if (cbPriority.SelectedValue == null)
                            cbPriority.SelectedIndex = 0;

                        // An empty TO field falls back to the user's short name, so a user who
                        // cannot edit TO still has a recipient.
                        if (string.IsNullOrWhiteSpace(tbTo.Text))
                            tbTo.Text = ShortUserName;
                    }
                    else
                    {
                        tbPath.Text = pfvValues.GetValue("PATH");
                        tbFileName.Text = pfvValues.GetValue("FILENAME");
                        chkAddFileExtension.IsChecked = pfvValues.GetValue("FILEEXTN").ToBoolean(true);
                        tbUserName.Text = pfvValues.GetValue("USERNAME");
                        tbPassword.Password = pfvValues.GetValue("PASSWORD");
                        cbFileRenderFormat.SelectedValue = RenderFormats.GetValue(pfvValues.GetValue("RENDER_FORMAT"));
                        if (cbFileRenderFormat.SelectedValue == null)
                            cbFileRenderFormat.SelectedIndex = ReferenceEquals(RenderFormats, _ssrsRenderFormats) ? 4 : (ReferenceEquals(RenderFormats, _ssasRenderFormats) ? 1 : -1);

                        // A missing WRITEMODE is treated as "Overwrite". Exactly one of the three
                        // boxes ends up checked only for "Overwrite", "None" or "AutoIncrement"
                        // (any case); other values leave all three unchecked.
                        string writeModeValue = pfvValues.GetValue("WRITEMODE");
                        if (writeModeValue == null)
                            writeModeValue = "Overwrite";

                        chkOverwrite.IsChecked = (writeModeValue.Equals("Overwrite", StringComparison.OrdinalIgnoreCase));
                        chkNoOverwrite.IsChecked = writeModeValue.Equals("None", StringComparison.OrdinalIgnoreCase);
                        chkIncrement.IsChecked = writeModeValue.Equals("AutoIncrement", StringComparison.OrdinalIgnoreCase);
                        // A new file share subscription defaults its file name to the report name,
                        // or to an empty string when there is none.
                        if (string.IsNullOrWhiteSpace(tbFileName.Text))
                        {
                            tbFileName.Text = ((subscriptionItem.Report == null) ? string.Empty : subscriptionItem.Report);
                        }
                    }

                    string scheduleName = string.Empty;

                    rdoReportRefreshed.IsChecked = false;
                    rdoCustomSchedule.IsChecked = false;
                    rdoSharedSchedule.IsChecked = false;
                    // Option rules: a saved subscription with blank MatchData uses report refresh,
                    // and MatchData starting with "<" is custom schedule XML. Everything else
                    // counts as shared. This includes a new subscription with blank MatchData,
                    // which keeps whatever shared schedule the combo already shows.
                    if (string.IsNullOrWhiteSpace(subscriptionItem.MatchData) && subscription.SubscriptionID.IsNotNullNorEmpty())
                    {
                        rdoReportRefreshed.IsChecked = true;
                    }
                    else if ((subscriptionItem.MatchData != null) && (subscriptionItem.MatchData.StartsWith("<")))
                    {
                        scheduleName = "Custom Schedule";

                        rdoCustomSchedule.IsChecked = true;
                        lbCustomScheduleDesc.Text = lbCustomScheduleDesc.Tag as string;
                        ScheduleItem customSchedule = ScheduleItem.ConvertMatchDataToScheduleItem(subscriptionItem.MatchData);
                        if (customSchedule != null)
                        {
                            subscriptionItem.ScheduleDescription = customSchedule.Description;
                            lbCustomScheduleDesc.Text = customSchedule.Description;
                        }
                    }
                    else
                    {
                        scheduleName = "Shared Schedule";

                        rdoSharedSchedule.IsChecked = true;
                        // The stored MatchData is used as a ScheduleID and matched without regard
                        // to case. If no schedule matches, the combo is cleared to -1.
                        if (!string.IsNullOrWhiteSpace(subscriptionItem.MatchData) && Schedules != null && Schedules.Count > 0)
                        {
                            string scheduleID = subscriptionItem.MatchData;
                            if (!string.IsNullOrWhiteSpace(scheduleID))
                                cbSharedSchedule.SelectedItem = Schedules.Cast<ScheduleItem>().FirstOrDefault(x => string.Equals(x.ScheduleID, scheduleID, StringComparison.OrdinalIgnoreCase));
                            if (cbSharedSchedule.SelectedItem == null)
                                cbSharedSchedule.SelectedIndex = -1;
                        }

                        lbSharedScheduleDesc.Text = lbSharedScheduleDesc.Tag as string;
                        ScheduleItem sharedSchedule = cbSharedSchedule.SelectedItem as ScheduleItem;
                        if (sharedSchedule != null)
                        {
                            subscriptionItem.ScheduleDescription = sharedSchedule.Description;
                            lbSharedScheduleDesc.Text = sharedSchedule.Description;
                            scheduleName = sharedSchedule.Name;
                        }
                    }

                    // A stored description wins; otherwise the default text is built from the
                    // schedule name found above and the delivery method. For example, a shared
                    // schedule "Weekly" with file delivery gives "Scheduled: Weekly via
                    // FileShare".
                    var newDesc = subscription.Description;
                    if (string.IsNullOrWhiteSpace(newDesc))
                        newDesc = string.Format(_defaultDescriptionFormat, scheduleName, isEmail ? "Email" : "FileShare");
                    tbSubscriptionDesc.Text = newDesc;

                    tbStatus.Text = subscription.Status;
                }
            }
            else if (subscriptionItem.Instance is SubscriptionEntity)
            {
                var subscription = subscriptionItem.Instance as SubscriptionEntity;
                if (subscription == null)
                    return;

                tbReportPath.Text = subscription.Path;

                // A blank DeliveryExtension is treated as email.
                bool isEmail = string.IsNullOrWhiteSpace(subscription.DeliveryExtension)
                                ||
                               string.Equals("Report Server Email", subscription.DeliveryExtension);
                if (cbDeliveredBy.SelectedIndex != (isEmail ? 0 : 1))
                    cbDeliveredBy.SelectedIndex = isEmail ? 0 : 1;
                else
                {
                    cbEmailRenderFormat.ItemsSource = RenderFormats.Values;
                    cbEmailRenderFormat.SelectedIndex = ReferenceEquals(RenderFormats, _ssrsRenderFormats) ? 4 : (ReferenceEquals(RenderFormats, _ssasRenderFormats) ? 1 : -1);
                    
                    cbFileRenderFormat.ItemsSource = RenderFormats.Values;
                    cbFileRenderFormat.SelectedIndex = ReferenceEquals(RenderFormats, _ssrsRenderFormats) ? 4 : (ReferenceEquals(RenderFormats, _ssasRenderFormats) ? 1 : -1);

                    // The XML settings are flattened into a name-to-value dictionary. If the XML
                    // does not parse, the dictionary stays empty, and every field gets the default
                    // passed to GetValue below.
                    Dictionary<string, string> extensionSettings = new Dictionary<string, string>();
                    if (subscription.ExtensionSettings != null)
                    {
                        XDocument document = null;
                        try
                        {
                            document = XDocument.Parse(subscription.ExtensionSettings);
                        }
                        catch (Exception)
                        {
                            document = null;
                        }

                        if (document != null)
                        {
                            // Each ParameterValue element gives its Name text and its Value text.
                            // A missing Value element becomes "".
                            var firstItems = document.Descendants("ParameterValue").Select(item => new { Name = item.Element("Name").Value, Value = item.Element("Value") == null ? "" : item.Element("Value").Value });
                            foreach (var firstItem in firstItems)
                            {
                                // When a name appears more than once, the first occurrence is
                                // kept.
                                if (!extensionSettings.Keys.Contains(firstItem.Name))
                                    extensionSettings.Add(firstItem.Name, firstItem.Value);
                            }
                        }
                    }
                    if (isEmail)
                    {
                        tbTo.Text = extensionSettings.GetValue("TO", string.Empty);
                        tbCc.Text = extensionSettings.GetValue("CC", string.Empty);
                        tbBcc.Text = extensionSettings.GetValue("BCC", string.Empty);
                        tbReplyTo.Text = extensionSettings.GetValue("ReplyTo", string.Empty);

                        chkIncludeReport.IsChecked = extensionSettings.GetValue("IncludeReport", "true").ToBoolean(true);
                        cbEmailRenderFormat.SelectedValue = RenderFormats.GetValue(extensionSettings.GetValue("RenderFormat", string.Empty));
                        if (cbEmailRenderFormat.SelectedValue == null)
                            cbEmailRenderFormat.SelectedIndex = ReferenceEquals(RenderFormats, _ssrsRenderFormats) ? 4 : (ReferenceEquals(RenderFormats, _ssasRenderFormats) ? 1 : -1);
                        
                        tbSubject.Text = extensionSettings.GetValue("Subject", string.Empty);
                        tbComment.Text = extensionSettings.GetValue("Comment", string.Empty);

                        chkIncludeLink.IsChecked = extensionSettings.GetValue("IncludeLink", "true").ToBoolean(true);
                        cbPriority.SelectedValue = _priorities.GetValue(extensionSettings.GetValue("Priority", string.Empty));
                        if (cbPriority.SelectedValue == null)
                            cbPriority.SelectedIndex = 0;

                        if (string.IsNullOrWhiteSpace(tbTo.Text))
                            tbTo.Text = ShortUserName;
                    }
                    else
                    {
                        tbPath.Text = extensionSettings.GetValue("PATH", string.Empty);
                        // A missing FILENAME falls back to the entity's ReportName.
                        tbFileName.Text = extensionSettings.GetValue("FILENAME", subscription.ReportName);
                        chkAddFileExtension.IsChecked = extensionSettings.GetValue("FILEEXTN", "true").ToBoolean(true);
                        tbUserName.Text = extensionSettings.GetValue("USERNAME", string.Empty);
                        tbPassword.Password = extensionSettings.GetValue("PASSWORD", string.Empty);
                        cbFileRenderFormat.SelectedValue = RenderFormats.GetValue(extensionSettings.GetValue("RENDER_FORMAT", string.Empty));
                        if (cbFileRenderFormat.SelectedValue == null)
                            cbFileRenderFormat.SelectedIndex = ReferenceEquals(RenderFormats, _ssrsRenderFormats) ? 4 : (ReferenceEquals(RenderFormats, _ssasRenderFormats) ? 1 : -1);

                        string fileexists = extensionSettings.GetValue("WRITEMODE", null);
                        if (fileexists == null)
                            fileexists = "Overwrite";

                        chkOverwrite.IsChecked = (fileexists.Equals("Overwrite", StringComparison.OrdinalIgnoreCase));
                        chkNoOverwrite.IsChecked = fileexists.Equals("None", StringComparison.OrdinalIgnoreCase);
                        chkIncrement.IsChecked = fileexists.Equals("AutoIncrement", StringComparison.OrdinalIgnoreCase);
                    }

                    string scheduleName = string.Empty;

                    rdoReportRefreshed.IsChecked = false;
                    rdoCustomSchedule.IsChecked = false;
                    rdoSharedSchedule.IsChecked = false;
                    // For entities, report refresh is chosen only when MatchData is null; an empty
                    // string falls through to the shared branch.
                    if (subscription.MatchData == null && subscription.SubscriptionID.IsNotNullNorEmpty())
                    {
                        rdoReportRefreshed.IsChecked = true;
                    }
                    else if ((subscription.MatchData != null) && (subscription.MatchData.StartsWith("<")))
                    {
                        scheduleName = "Custom Schedule";

                        rdoCustomSchedule.IsChecked = true;
                        lbCustomScheduleDesc.Text = lbCustomScheduleDesc.Tag as string;
                        ScheduleItem customSchedule = ScheduleItem.ConvertMatchDataToScheduleItem(subscription.MatchData);
                        if (customSchedule != null)
                        {
                            subscriptionItem.ScheduleDescription = customSchedule.Description;
                            lbCustomScheduleDesc.Text = customSchedule.Description;
                        }
                    }
                    else
                    {
                        scheduleName = "Shared Schedule";

                        rdoSharedSchedule.IsChecked = true;
                        if (!string.IsNullOrWhiteSpace(subscription.MatchData) && Schedules != null && Schedules.Count > 0)
                        {
                            string scheduleID = subscription.MatchData;
                            if (!string.IsNullOrWhiteSpace(scheduleID))
                                cbSharedSchedule.SelectedItem = Schedules.Cast<ScheduleItem>().FirstOrDefault(x => string.Equals(x.ScheduleID, scheduleID, StringComparison.OrdinalIgnoreCase));
                            if (cbSharedSchedule.SelectedItem == null)
                                cbSharedSchedule.SelectedIndex = -1;
                        }

                        lbSharedScheduleDesc.Text = lbSharedScheduleDesc.Tag as string;
                        ScheduleItem sharedSchedule = cbSharedSchedule.SelectedItem as ScheduleItem;
                        if (sharedSchedule != null)
                        {
                            subscriptionItem.ScheduleDescription = sharedSchedule.Description;
                            lbSharedScheduleDesc.Text = sharedSchedule.Description;
                            scheduleName = sharedSchedule.Name;
                        }
                    }

                    var newDesc = subscription.Description;
                    if (string.IsNullOrWhiteSpace(newDesc))
                        newDesc = string.Format(_defaultDescriptionFormat, scheduleName, isEmail ? "Email" : "FileShare");
                    tbSubscriptionDesc.Text = newDesc;
                    tbStatus.Text = subscription.LastStatus != null ? subscription.LastStatus : string.Empty;
                }
            }
        }

        /// <summary>
        /// XText serializes text with XML special characters escaped, so "a&lt;b &amp; c" becomes
        /// "a&amp;lt;b &amp;amp; c". The result can be placed between the Value tags safely.
        /// </summary>
        private static string EscapeXml(object value)
        {
            return new XText(Convert.ToString(value)).ToString();
        }
        
        /// <summary>
        /// Writes the controls back into the item's Instance and returns false when there is no
        /// instance or validation fails. Save proceeds only when this returns true. Both branches
        /// set the description, the delivery extension, the settings, the event type and MatchData,
        /// and fill in the owner and new-subscription status when they are missing.
        /// </summary>
        private bool FillSubscriptionFromControls(SubscriptionItem subscriptionItem)
        {
            if ((subscriptionItem == null) || (subscriptionItem.Instance == null))
                return false;

            if (subscriptionItem.Instance is Subscription)
            {
                // Validation runs before anything is written, so a failed check leaves the
                // instance untouched and shows its messages in ctrlValidationSummary.
                if (!ValidateControlValues())
                    return false;

                var subscription = subscriptionItem.Instance as Subscription;
                subscription.Description = tbSubscriptionDesc.Text;

                if (subscription.DeliverySettings == null)
                    subscription.DeliverySettings = new ExtensionSettings();
                subscription.DeliverySettings.Extension = cbDeliveredBy.SelectedIndex == 0
                                                              ? "Report Server Email"
                                                              : "Report Server FileShare";

                // Report refresh maps to "SnapshotUpdated". Both schedule options map to
                // "TimedSubscription". The same choice is made again after the settings are
                // written, where MatchData is also set.
                if (rdoReportRefreshed.IsChecked.Value)
                    subscription.EventType = "SnapshotUpdated";
                else if (rdoCustomSchedule.IsChecked.Value)
                    subscription.EventType = "TimedSubscription";
                else
                    subscription.EventType = "TimedSubscription";

                var isEmail = (cbDeliveredBy.SelectedIndex == 0);
                if (subscription.DeliverySettings.ParameterValues == null)
                    subscription.DeliverySettings.ParameterValues = SubscriptionItem.CreateParameterValues(isEmail);
                
                ParameterValueOrFieldReference[] pfvValues = subscription.DeliverySettings.ParameterValues;
                if (isEmail)
                {
                    pfvValues.SetValue("TO", tbTo.Text);
                    pfvValues.SetValue("CC", tbCc.Text);
                    pfvValues.SetValue("BCC", tbBcc.Text);
                    pfvValues.SetValue("ReplyTo", tbReplyTo.Text);

                    pfvValues.SetValue("IncludeReport", chkIncludeReport.IsChecked.ToString());
                    // The selected caption is mapped back to its format key. If nothing matches,
                    // FirstOrDefault returns a default pair whose Key is null, and that null is
                    // written.
                    pfvValues.SetValue("RenderFormat", RenderFormats.FirstOrDefault(x => x.Value == (string) cbEmailRenderFormat.SelectedValue).Key);
                    pfvValues.SetValue("Subject", tbSubject.Text);
                    pfvValues.SetValue("Comment", tbComment.Text);
                    pfvValues.SetValue("IncludeLink", chkIncludeLink.IsChecked.ToString());
                    pfvValues.SetValue("Priority", _priorities.FirstOrDefault(x => x.Value == (string) cbPriority.SelectedValue).Key);
                    // The same permission rule as when loading: without "Create Any Subscription",
                    // CC, BCC and Comment are removed before saving, and the array is shortened by
                    // the number removed.
                    if(subscriptionItem.ItemPermissions != null && (!subscriptionItem.ItemPermissions.ContainsX("Create Any Subscription")))
                    {
                        int numberRemoved = 0;
                        if (pfvValues.RemoveParameter("CC"))
                            numberRemoved++;
                        if (pfvValues.RemoveParameter("BCC"))
                            numberRemoved++;
                        if (pfvValues.RemoveParameter("Comment"))
                            numberRemoved++;

                        Array.Resize<ParameterValueOrFieldReference>(ref pfvValues, pfvValues.Length - numberRemoved);
                        subscription.DeliverySettings.ParameterValues = pfvValues;
                    }
                }
                else
                {
                    // Surrounding spaces and one trailing backslash are removed. For example, "
                    // \\srv\share\ " is saved as "\\srv\share". The cleaned values are also
                    // written back into the boxes.
                    string path = tbPath.Text.Trim();
                    if (path.EndsWith(@"\"))
                        path = path.Substring(0, path.Length - 1);

                    tbPath.Text = path;
                    tbFileName.Text = tbFileName.Text.Trim();
                    tbUserName.Text = tbUserName.Text.Trim();
                    tbPassword.Password = tbPassword.Password.Trim();

                    // Starting from a fresh file-share array ensures that no entries from an
                    // earlier email configuration remain in the saved settings.
                    subscription.DeliverySettings.ParameterValues = SubscriptionItem.CreateParameterValues(false); // cleans the parameter values...
                    pfvValues = subscription.DeliverySettings.ParameterValues;
                    pfvValues.SetValue("PATH", tbPath.Text);
                    pfvValues.SetValue("FILENAME", tbFileName.Text);
                    pfvValues.SetValue("FILEEXTN", chkAddFileExtension.IsChecked.ToString() );
                    pfvValues.SetValue("USERNAME", tbUserName.Text);
                    pfvValues.SetValue("PASSWORD", tbPassword.Password);
                    pfvValues.SetValue("RENDER_FORMAT", RenderFormats.FirstOrDefault(x => x.Value == (string) cbFileRenderFormat.SelectedValue).Key);
                    // Overwrite takes precedence, then AutoIncrement; with neither checked the
                    // mode is "None".
                    pfvValues.SetValue("WRITEMODE", chkOverwrite.IsChecked.Value ? "Overwrite" : chkIncrement.IsChecked.Value ? "AutoIncrement" : "None");
                }

                if (rdoReportRefreshed.IsChecked.Value)
                {
                    subscription.EventType = "SnapshotUpdated";
                    subscriptionItem.MatchData = null;
                }
                else if (rdoCustomSchedule.IsChecked.Value)
                {
                    subscription.EventType = "TimedSubscription";
                }
                else
                {
                    subscription.EventType = "TimedSubscription";
                    // Validation has already required a selected shared schedule when this option
                    // is chosen, so the cast result is not null here.
                    subscriptionItem.MatchData = ((cbSharedSchedule.SelectedItem as ScheduleItem).ScheduleID).ToString();
                }

                // Only a blank owner is replaced, so saving someone else's subscription keeps its
                // owner.
                if (string.IsNullOrWhiteSpace(subscription.Owner))
                    subscription.Owner = FullUserName;

                // An instance without an ID is new: it gets a "New Subscription" status and no
                // last run.
                if (subscription.SubscriptionID.IsNullOrEmpty())
                {
                    subscription.Status = "New Subscription";
                    subscription.LastExecutedSpecified = false;
                }
                return true;
            }
            else if (subscriptionItem.Instance is SubscriptionEntity)
            {
                if (!ValidateControlValues())
                    return false;

                var subscription = subscriptionItem.Instance as SubscriptionEntity;
                subscription.Description = tbSubscriptionDesc.Text;
                subscription.DeliveryExtension = cbDeliveredBy.SelectedIndex == 0 ? "Report Server Email" : "Report Server FileShare";
                    
                bool isEmail = (cbDeliveredBy.SelectedIndex == 0);

                // Builds the settings XML in the same ParameterValue/Name/Value shape that
                // FillControlsFromSubscription parses. Free-text values pass through EscapeXml.
                StringBuilder strBuilder = new StringBuilder();

                strBuilder.Append("<ParameterValues>");
                if (isEmail)
                {
                    strBuilder.AppendFormat("<ParameterValue><Name>TO</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbTo.Text));
                    strBuilder.AppendFormat("<ParameterValue><Name>CC</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbCc.Text));
                    strBuilder.AppendFormat("<ParameterValue><Name>BCC</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbBcc.Text));
                    strBuilder.AppendFormat("<ParameterValue><Name>ReplyTo</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbReplyTo.Text));
                    // A nullable bool formats as "True" or "False", or as empty text when it is
                    // null. The loading side reads these with ToBoolean.
                    strBuilder.AppendFormat("<ParameterValue><Name>IncludeReport</Name><Value>{0}</Value></ParameterValue>", chkIncludeReport.IsChecked);
                    strBuilder.AppendFormat("<ParameterValue><Name>RenderFormat</Name><Value>{0}</Value></ParameterValue>", RenderFormats.FirstOrDefault(x => x.Value == (string) cbEmailRenderFormat.SelectedValue).Key);
                    strBuilder.AppendFormat("<ParameterValue><Name>Subject</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbSubject.Text));
                    strBuilder.AppendFormat("<ParameterValue><Name>Comment</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbComment.Text));
                    strBuilder.AppendFormat("<ParameterValue><Name>IncludeLink</Name><Value>{0}</Value></ParameterValue>", chkIncludeLink.IsChecked);
                    strBuilder.AppendFormat("<ParameterValue><Name>Priority</Name><Value>{0}</Value></ParameterValue>", _priorities.FirstOrDefault(x => x.Value == (string) cbPriority.SelectedValue).Key);
                }
                else
                {
                    string path = tbPath.Text.Trim();
                    if (path.EndsWith(@"\"))
                        path = path.Substring(0, path.Length - 1);

                    tbPath.Text = path;
                    tbFileName.Text = tbFileName.Text.Trim();
                    tbUserName.Text = tbUserName.Text.Trim();
                    tbPassword.Password = tbPassword.Password.Trim();

                    strBuilder.AppendFormat("<ParameterValue><Name>PATH</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbPath.Text));
                    strBuilder.AppendFormat("<ParameterValue><Name>FILENAME</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbFileName.Text));
                    strBuilder.AppendFormat("<ParameterValue><Name>FILEEXTN</Name><Value>{0}</Value></ParameterValue>", chkAddFileExtension.IsChecked);
                    strBuilder.AppendFormat("<ParameterValue><Name>USERNAME</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbUserName.Text));
                    strBuilder.AppendFormat("<ParameterValue><Name>PASSWORD</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbPassword.Password));
                    strBuilder.AppendFormat("<ParameterValue><Name>RENDER_FORMAT</Name><Value>{0}</Value></ParameterValue>", RenderFormats.FirstOrDefault(x => x.Value == (string) cbFileRenderFormat.SelectedValue).Key);
                    strBuilder.AppendFormat("<ParameterValue><Name>WRITEMODE</Name><Value>{0}</Value></ParameterValue>", chkOverwrite.IsChecked.Value ? "Overwrite" : chkIncrement.IsChecked.Value ? "AutoIncrement" : "None");
                }
                strBuilder.Append("</ParameterValues>");
                subscription.ExtensionSettings = strBuilder.ToString();

                if (rdoReportRefreshed.IsChecked.Value)
                {
                    subscription.EventType = "SnapshotUpdated";
                    subscription.MatchData = null;
                }
                else if (rdoCustomSchedule.IsChecked.Value)
                {
                    subscription.EventType = "TimedSubscription";
                }
                else
                {
                    subscription.EventType = "TimedSubscription";
                    subscription.MatchData = (((ScheduleItem) cbSharedSchedule.SelectedItem).ScheduleID).ToString();
                }

                if (string.IsNullOrWhiteSpace(subscription.OwnerName))
                    subscription.OwnerName = FullUserName;

                // A blank locale takes the current UI culture name, for example "en-US".
                if (string.IsNullOrWhiteSpace(subscription.Locale))
                    subscription.Locale = Thread.CurrentThread.CurrentUICulture.Name;

                if (subscription.SubscriptionID.IsNullOrEmpty())
                {
                    subscription.LastStatus = "New Subscription";
                    subscription.LastRunTime = null;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps each nested Grid 20 pixels narrower than the scroll viewer. For example, a width
        /// of 300 gives 280, and any width under 20 gives 0 instead of a negative value.
        /// </summary>
        private void ScrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double width = e.NewSize.Width - 20;
            if (width < 0)
                width = 0;

            List<Grid> grids = grdSubscriptionDetails.GetVisualChildren<Grid>(falAll: false);
            foreach (Grid grid in grids)
                grid.Width = width;
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            LoadSubscriptions();
        }

        /// <summary>
        /// Fires the selected subscription's event type for its ID, so the server runs the
        /// subscription outside its schedule. A completion message is shown on success, and a
        /// warning on failure.
        /// </summary>
        private void btnRun_Click(object sender, RoutedEventArgs e)
        {
            SubscriptionItem subscriptionItem = lstSubscriptions.SelectedItem as SubscriptionItem;
            if (subscriptionItem == null)
                return;

            IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
            reportsHelper.FireEventCompleted +=
                (s1, e1) =>
                    {
                        if (e1.Error != null)
                        {
                            MessageWindow.ShowWarning(e1.Error, "Run Subscription");
                            return;
                        }
                        MessageWindow.ShowCompletion("The subscription has been executed.", "Run Subscription", 2000);
                    };
            reportsHelper.FireEvent(subscriptionItem.EventType, subscriptionItem.SubscriptionID);
        }

        /// <summary>
        /// Works out which row to select after the delete, asks for confirmation, then deletes and
        /// reloads with that row's ID. If the delete fails, a warning is shown and the list is not
        /// reloaded.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            SubscriptionItem subscriptionItem = lstSubscriptions.SelectedItem as SubscriptionItem;
            if (subscriptionItem == null)
                return;

            string subscriptionIdToSelect = string.Empty;
            if (lstSubscriptions.ItemsSource != null)
            {
                // Picks the next row, or the previous one when the deleted row is last. For
                // example, with five rows, deleting index 4 targets index 3, and deleting index 1
                // targets index 2. With one row the index becomes -1, no ID is chosen, and the
                // reload falls back to the first row.
                List<SubscriptionItem> subscriptions = ((ICollectionView)lstSubscriptions.ItemsSource).Cast<SubscriptionItem>().ToList();
                int subscriptionIndex = subscriptions.IndexOf(subscriptionItem);
                if (subscriptionIndex == subscriptions.Count - 1)
                    subscriptionIndex--;
                else
                    subscriptionIndex++;

                if (subscriptionIndex >= 0 && subscriptionIndex < subscriptions.Count)
                    subscriptionIdToSelect = subscriptions[subscriptionIndex].SubscriptionID;
            }

            MessageWindow.ShowQuestion(TalteVo.Translate("rsConfirmDelete", "Do you want to proceed with deleting the selection?"),
                "Delete", MessageWindow.Buttons.YesNo, MessageWindow.Images.Question, MessageWindow.DefaultButton.Button1, new[] {"GreenButton", "RedButton"}, null,
                (s1, e1) =>
                {
                    SetProgress(true);
                    IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                    reportsHelper.DeleteSubscriptionCompleted +=
                        (s3, e3) =>
                        {
                            try
                            {
                                if (e3.Error != null)
                                {
                                    MessageWindow.ShowWarning(e3.Error, "Delete Subscription");
                                    return;
                                }
                                // Progress is cleared in finally, so it is also cleared on the
                                // error path that returns early.
                                LoadSubscriptions(subscriptionIdToSelect);
                            }
                            finally
                            {
                                SetProgress(false);
                            }
                        };
                    reportsHelper.DeleteSubscription(subscriptionItem.SubscriptionID);
                }, null);
        }

        /// <summary>
        /// Enters Edit mode on the selected item. The item is also stored in the list's Tag so that
        /// Cancel can restore it.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            IsEditMode = true;
            grdSubscriptionDetails.DataContext = lstSubscriptions.SelectedItem;
            lstSubscriptions.Tag = lstSubscriptions.SelectedItem;

            CheckControlsAllowance();
        }

        /// <summary>
        /// Enters Create mode with a blank item. It copies the path, report ID and permissions of
        /// the previously selected subscription, if any, and fetches report parameters for the new
        /// item. The previous selection is kept in Tag for Cancel.
        /// </summary>
        private void btnCreateNew_Click(object sender, RoutedEventArgs e)
        {
            IsCreateMode = true;
            SubscriptionItem selectedSubscription = lstSubscriptions.SelectedItem as SubscriptionItem;
            lstSubscriptions.Tag = selectedSubscription;
            if (lstSubscriptions.SelectedItem != null)
            {
                // The selection is cleared with the handler detached, so clearing it does not
                // replace the new blank item with a different one.
                lstSubscriptions.SelectionChanged -= lstSubscriptions_SelectionChanged;
                lstSubscriptions.SelectedItem = null;
                lstSubscriptions.SelectionChanged += lstSubscriptions_SelectionChanged;
            }
            

            SubscriptionItem subscriptionItem = SubscriptionItem.CreateInstance();
            if (selectedSubscription != null)
            {
                tbReportPath.Text = selectedSubscription.Path;
                if (subscriptionItem != null)
                {
                    subscriptionItem.Path = selectedSubscription.Path;
                    subscriptionItem.ReportID = selectedSubscription.ReportID;
                    subscriptionItem.ItemPermissions = selectedSubscription.ItemPermissions;
                }
            }
            if (subscriptionItem.ReportParameters == null)
            {
                IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                reportsHelper.GetReportParametersCompleted +=
                    (s1, e1) =>
                        {
                            subscriptionItem.ReportParameters = e1.Result;
                            CheckControlsAllowance();
                        };
                // Unlike the selection handler, this request passes the item's Report value rather
                // than its Path, and a null result is stored as null.
                reportsHelper.GetReportParameters(subscriptionItem.Report);
            }

            FillControlsFromSubscription(subscriptionItem);
            CheckControlsAllowance();
        }

        /// <summary>
        /// Returns to None mode, reselects the row saved in Tag, and reloads that subscription from
        /// the server so the controls show its stored values again instead of unsaved edits.
        /// Validation messages are cleared, and the buttons are re-evaluated.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            IsNoneMode = true;
            // Assigning the saved item raises the selection change, which refills the grid before
            // the fresh copy arrives from the server.
            lstSubscriptions.SelectedItem = lstSubscriptions.Tag;
            SubscriptionItem subscriptionItem = lstSubscriptions.SelectedItem as SubscriptionItem;
            if (subscriptionItem != null)
            {
                SetProgress(true);
                IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                reportsHelper.GetSubscriptionCompleted +=
                    (s1, e1) =>
                    {
                        SetProgress(false);
                        if (e1.Error != null)
                        {
                            MessageWindow.ShowWarning(e1.Error, "Get Subscription");
                            return;
                        }
                        var modifiedSubscription = e1.Result;
                        subscriptionItem.UpdateProperties(modifiedSubscription);
                        FillControlsFromSubscription(subscriptionItem);
                    };
                reportsHelper.GetSubscription(subscriptionItem.SubscriptionID);
            }

            btnValidate.Visibility = Visibility.Collapsed;
            ctrlValidationSummary.Errors.Clear();
            CheckControlsAllowance();
        }

        /// <summary>
        /// Writes the controls into the item and stops if that fails. It then creates or updates by
        /// whether the item has an ID. On success, the mode returns to None and the list reloads
        /// with the saved subscription selected.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SubscriptionItem subscriptionItem = grdSubscriptionDetails.DataContext as SubscriptionItem;
            if (subscriptionItem == null)
                return;

            if (!FillSubscriptionFromControls(subscriptionItem))
                return;

            SetProgress(true);

            IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
            if (subscriptionItem.SubscriptionID.IsNullOrEmpty())
            {
                reportsHelper.CreateSubscriptionCompleted +=
                    (s1, e1) =>
                    {
                        SetProgress(false);

                        if (e1.Error != null)
                        {
                            MessageWindow.ShowWarning(e1.Error, "Create Subscription");
                            return;
                        }

                        IsNoneMode = true;
                        // For a create, the service result is taken to be the new subscription's
                        // ID and is used to select its row.
                        LoadSubscriptions(e1.Result);
                    };

                reportsHelper.CreateSubscription(subscriptionItem);
            }
            else
            {
                reportsHelper.UpdateSubscriptionCompleted +=
                    (s1, e1) =>
                        {
                            SetProgress(false);

                            if (e1.Error != null)
                            {
                                MessageWindow.ShowWarning(e1.Error, "Update Subscription");
                                return;
                            }

                            IsNoneMode = true;
                            LoadSubscriptions(subscriptionItem.SubscriptionID);
                        };

                reportsHelper.UpdateSubscription(subscriptionItem);
            }
            // This runs right after the request is sent, before either completion handler, so the
            // buttons still reflect the current mode here.
            CheckControlsAllowance();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Enables the buttons and fields from the mode, the item in the detail grid and the
        /// permission lists. Run needs "Generate Events". Delete needs "Delete Subscription". Edit
        /// needs None mode and "Update Subscription". Create New needs None mode and "Create
        /// Subscription" on the item or on the filtered report. Many callers are service
        /// completions, so it is safe to call from any thread.
        /// </summary>
        private void CheckControlsAllowance()
        {
            // Calls made off the UI thread are re-queued on the Dispatcher and return at once; the
            // work runs later on the UI thread.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(CheckControlsAllowance), null);
                return;
            }

            SubscriptionItem subscriptionItem = grdSubscriptionDetails.DataContext as SubscriptionItem;
            btnRun.IsEnabled = subscriptionItem != null && SystemPermissions.ContainsX("Generate Events");
            btnDelete.IsEnabled = (subscriptionItem != null && subscriptionItem.ItemPermissions.ContainsX("Delete Subscription"));
            btnEdit.IsEnabled = IsNoneMode && (subscriptionItem != null && subscriptionItem.ItemPermissions.ContainsX("Update Subscription"));
            btnCreateNew.IsEnabled = IsNoneMode
                                     &&
                                     ((subscriptionItem != null && subscriptionItem.ItemPermissions.ContainsX("Create Subscription"))
                                      ||
                                      (FilteredReport != null && FilteredReport.ItemPermissions.ContainsX("Create Subscription")));
            // Cancel appears only in Edit or Create mode and only when the list has rows. With an
            // empty list there is no previous row to return to.
            btnCancel.SetVisibility((IsEditMode || IsCreateMode) && lstSubscriptions.Items != null && lstSubscriptions.Items.Count > 0);

            // Parameters is shown when the report has at least one parameter and is usable only
            // outside None mode.
            btnParameters.SetVisibility(subscriptionItem != null && subscriptionItem.ReportParameters != null && subscriptionItem.ReportParameters.Length > 0);
            btnParameters.IsEnabled = btnParameters.IsVisible() && !IsNoneMode;
            // TO, CC, BCC and Comment can be edited only with "Create Any Subscription". This
            // matches the removal of CC, BCC and Comment when loading and saving for users who
            // lack that permission.
            bool canCreateAny = (subscriptionItem != null && (subscriptionItem.ItemPermissions.ContainsX("Create Any Subscription")));
            tbTo.IsEnabled = canCreateAny;
            tbCc.IsEnabled = canCreateAny;
            tbBcc.IsEnabled = canCreateAny;
            tbComment.IsEnabled = canCreateAny;
        }

        /// <summary>
        /// Shows the newly selected shared schedule's description and swaps the old schedule name
        /// for the new one in the description. For example, moving from "Daily" to "Weekly" turns
        /// "Scheduled: Daily via Email" into "Scheduled: Weekly via Email".
        /// </summary>
        private void cbSharedSchedule_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ScheduleItem sharedSchedule = cbSharedSchedule.SelectedItem as ScheduleItem;
            if (sharedSchedule != null)
            {
                lbSharedScheduleDesc.Text = sharedSchedule.Description;
                ScheduleItem oldSsharedSchedule = null;
                // The first removed item is the previous schedule. On the first selection nothing
                // was removed, so the description is left as it is.
                if (e.RemovedItems != null && e.RemovedItems.Count > 0)
                    oldSsharedSchedule = e.RemovedItems[0] as ScheduleItem;
                if (oldSsharedSchedule != null)
                    tbSubscriptionDesc.Text = tbSubscriptionDesc.Text.Replace(oldSsharedSchedule.Name, sharedSchedule.Name);
            }
        }

        /// <summary>
        /// Shows or hides the progress overlay, and the UI does not accept input while it is shown.
        /// Calls from other threads are re-queued on the Dispatcher. Repeated calls with the state
        /// already in place return without doing anything.
        /// </summary>
        public void SetProgress(bool bShow)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action<bool>(SetProgress), bShow);
                return;
            }

            if (LayoutRoot == null)
                return;
                 
            if ((brProgressBar.Visibility == Visibility.Visible) && (bShow))
                return;

            if ((brProgressBar.Visibility == Visibility.Collapsed) && (!bShow))
                return;

            if(bShow)
            {
                LayoutRoot.Cursor = Cursors.Wait;
                // While the overlay is shown, the layout root ignores input and shows the wait
                // cursor.
                LayoutRoot.IsHitTestVisible = false;
                brProgressBar.Visibility = Visibility.Visible;
                brProgressBar.Measure(new Size(ActualWidth, ActualHeight));
                // The bar is centred horizontally and placed above the vertical centre. For
                // example, with a layout 600 high and a bar 100 high, the top is (500 / 2) /
                // 1.618, about 154.5, instead of 250.
                brProgressBar.SetValue(Canvas.TopProperty, ((LayoutRoot.ActualHeight - brProgressBar.DesiredSize.Height) / 2) / 1.618); // somewhat higher...
                brProgressBar.SetValue(Canvas.LeftProperty, (LayoutRoot.ActualWidth - brProgressBar.DesiredSize.Width) / 2);
            }
            else
            {
                LayoutRoot.Cursor = null;
                LayoutRoot.IsHitTestVisible = true;
                brProgressBar.Visibility = Visibility.Collapsed;
            }
        }

        private void btCancelRequest_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs the same checks that Save uses without saving, so the summary and the Validate
        /// button reflect the current values.
        /// </summary>
        private void btnValidate_Click(object sender, RoutedEventArgs e)
        {
            ValidateControlValues();
        }

        /// <summary>
        /// Checks the controls for the chosen delivery method and processing option, and adds one
        /// summary item per problem. It returns true only when the summary is empty. Email needs TO
        /// and a subject. File share needs a file name and a path. Custom needs MatchData that
        /// parses into a schedule, and shared needs a selected schedule.
        /// </summary>
        private bool ValidateControlValues()
        {
            ctrlValidationSummary.Errors.Clear();

            bool isEmail = cbDeliveredBy.SelectedIndex == 0;
            if (isEmail)
            {
                if (string.IsNullOrWhiteSpace(tbTo.Text))
                    ctrlValidationSummary.Errors.Add(new ValidationSummaryItem("TO address cannot be empty string. Please enter at least one user name or e-mail address.", null, ValidationSummaryItemType.PropertyError,
                                                                               new ValidationSummaryItemSource("TO", tbTo), this));
                if (string.IsNullOrWhiteSpace(tbSubject.Text))
                    ctrlValidationSummary.Errors.Add(new ValidationSummaryItem("Subject cannot be empty string. Please enter a text for the subject line.", null, ValidationSummaryItemType.PropertyError,
                                                                               new ValidationSummaryItemSource("Subject", tbSubject), this));
            }
            else
            {
                if (string.IsNullOrWhiteSpace(tbFileName.Text))
                    ctrlValidationSummary.Errors.Add(new ValidationSummaryItem("The File Name is not allowed to be empty. Please enter a File Name.", null, ValidationSummaryItemType.PropertyError,
                                                                               new ValidationSummaryItemSource("FileName", tbFileName), this));
                if (string.IsNullOrWhiteSpace(tbPath.Text))
                    ctrlValidationSummary.Errors.Add(new ValidationSummaryItem("The Path is not valid. The path must conform to Uniform Naming Convention (UNC) format.", null, ValidationSummaryItemType.PropertyError,
                                                                               new ValidationSummaryItemSource("Path", tbPath), this));
                // File share credentials must be given together: a password without a user name,
                // or a user name without a password, each adds an error. Leaving both empty
                // passes.
                if (string.IsNullOrWhiteSpace(tbUserName.Text) && !string.IsNullOrWhiteSpace(tbPassword.Password))
                    ctrlValidationSummary.Errors.Add(new ValidationSummaryItem("The User Name is not allowed to be empty. Please enter a User Name.", null, ValidationSummaryItemType.PropertyError,
                                                                               new ValidationSummaryItemSource("UserName", tbUserName), this));
                if (string.IsNullOrWhiteSpace(tbPassword.Password) && !string.IsNullOrWhiteSpace(tbUserName.Text))
                    ctrlValidationSummary.Errors.Add(new ValidationSummaryItem("The Password is not allowed to be empty. Please enter a Password.", null, ValidationSummaryItemType.PropertyError,
                                                                               new ValidationSummaryItemSource("Password", tbPassword), this));
            }


            SubscriptionItem subscriptionItem = grdSubscriptionDetails.DataContext as SubscriptionItem;
            // Having none of the three options chosen is an error. Every schedule-related error
            // points the user to btnCustomSchedule.
            if (!rdoReportRefreshed.IsChecked.Value &&
                !rdoCustomSchedule.IsChecked.Value &&
                !rdoSharedSchedule.IsChecked.Value)
                ctrlValidationSummary.Errors.Add(new ValidationSummaryItem("There is no processing option selected yet. Please configure how to run the subscription.", null, ValidationSummaryItemType.PropertyError,
                                                                           new ValidationSummaryItemSource("CustomSchedule", btnCustomSchedule), this));
            else if (rdoCustomSchedule.IsChecked.Value)
            {
                ScheduleItem customSchedule = ScheduleItem.ConvertMatchDataToScheduleItem(subscriptionItem.MatchData);
                if (customSchedule == null)
                    ctrlValidationSummary.Errors.Add(new ValidationSummaryItem("Custom schedule is not set yet. Please configure a custom schedule.", null, ValidationSummaryItemType.PropertyError,
                                                                               new ValidationSummaryItemSource("CustomSchedule", btnCustomSchedule), this));
            }
            else if (rdoSharedSchedule.IsChecked.Value)
            {
                ScheduleItem sharedSchedule = cbSharedSchedule.SelectedItem as ScheduleItem;
                if (sharedSchedule == null)
                    ctrlValidationSummary.Errors.Add(new ValidationSummaryItem("Shared schedule is not selected yet. Please select a shared schedule.", null, ValidationSummaryItemType.PropertyError,
                                                                               new ValidationSummaryItemSource("CustomSchedule", btnCustomSchedule), this));
            }

            // The Validate button is visible only while errors are listed, so it can be used to
            // re-check after corrections.
            btnValidate.Visibility = ctrlValidationSummary.Errors.Count == 0 ? Visibility.Collapsed : Visibility.Visible;

            return ctrlValidationSummary.Errors.Count == 0;
        }

        /// <summary>
        /// Clears any listed errors and hides the Validate button; used when the selection changes.
        /// </summary>
        private void HideValidationPanel()
        {
            ctrlValidationSummary.Errors.Clear();
            btnValidate.Visibility = Visibility.Collapsed;
        }

        #endregion Event Handling

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler to a local first, so a subscriber removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Opens a ParametersEditor with the report's parameter definitions and the item's current
        /// values. Accepted values are stored on the item only, and they reach the server with the
        /// next Save.
        /// </summary>
        private void btnParameters_Click(object sender, RoutedEventArgs e)
        {
            SubscriptionItem subscriptionItem = grdSubscriptionDetails.DataContext as SubscriptionItem;
            if (subscriptionItem == null)
                return;

            RadWindowEx dlg = new RadWindowEx(RadWindowEx.SystemButtons.Close);
            dlg.Header = "Subscription Parameters";
            dlg.Width = 1000;
            dlg.Height = 300;
            
            ParametersEditor editor = new ParametersEditor(subscriptionItem.ReportParameters, subscriptionItem.Parameters);
            dlg.Content = editor;
            editor.btnOK.Click += (s1, e1) =>
                                  {
                                      // The OK click closes the dialog and keeps the values only
                                      // when the editor's DialogResult is true; otherwise the
                                      // dialog stays open.
                                      if (editor.DialogResult == true)
                                      {
                                          var parms = editor.ParameterValues;
                                          subscriptionItem.Parameters = parms;
                                          dlg.Close();
                                      }
                                  };
            editor.btnCancel.Click += (s1, e1) =>
                                      {
                                          dlg.Close();
                                      };
            dlg.ShowDialog();
        }
    }
}
