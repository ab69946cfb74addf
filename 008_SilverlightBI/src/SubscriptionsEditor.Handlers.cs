/*
 * Drives the subscriptions editor. Picking a subscription in the list copies its settings into the
 * email or file-share fields and the schedule options, and Save copies them back and sends a
 * create or update request through ReportsHelper. Two shapes of subscription are handled side by
 * side: Subscription, whose delivery values are an array of parameter values, and
 * SubscriptionEntity, which keeps them as an XML string. The editor moves between none, edit and
 * create modes, and lstSubscriptions.Tag holds the selection to return to on cancel.
 * CheckControlsAllowance recomputes which controls are usable after each change of mode, selection
 * or permissions. Server calls are asynchronous: each handler attaches to a fresh helper's
 * completion event before starting the request, and SetProgress shows the busy overlay around
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using TeltaTia;
using SilverlightBI.EMailService;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;
using SilverlightBI.Controls;

namespace SilverlightBI
{
    /// <summary>
    /// The editor's members that its two files call and declare nowhere, ported from Controls/SubscriptionsEditor
    /// (a fuller copy of this editor in SilverlightBI.Controls, not built): the reports helper's calls under
    /// IReportsHelper's names (GetReportParameters for rendering, FindChild deep), the parameters button under
    /// this editor's name.
    /// </summary>
    public partial class SubscriptionsEditor
    {
        /// <summary>
        /// Raised through RaisePropertyChanged, with this editor as the sender.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

            /// <summary>
            /// Sets which commands and email fields are usable from the bound item, the current
            /// mode and the permission lists. It is called after mode changes, selection changes
            /// and permission or parameter loads. When it is called off the UI thread it re-queues
            /// itself on the dispatcher and returns, because control properties may only be set on
            /// that thread.
            /// </summary>
            private void CheckControlsAllowance()
            {
                if (!Dispatcher.CheckAccess())
                {
                    Dispatcher.BeginInvoke(new Action(CheckControlsAllowance), null);
                    return;
                }

                // The details grid's data context is the item being shown or edited. It can be
                // null before any selection; then Create New is the only button here that can
                // still be enabled, through FilteredReport.
                SubscriptionItem subscriptionItem = grdSubscriptionDetails.DataContext as SubscriptionItem;
                // Running needs the system-wide "Generate Events" right, while delete, edit and
                // create check the item's own permissions.
                btnRun.IsEnabled = subscriptionItem != null && SystemPermissions.ContainsX("Generate Events");
                btnDelete.IsEnabled = (subscriptionItem != null && subscriptionItem.ItemPermissions.ContainsX("Delete Subscription"));
                // Edit and Create New are offered only in none mode, so a second edit cannot start
                // while one is open. For example, an item holding "Update Subscription" but not
                // "Create Subscription" enables Edit, and enables Create New only if
                // FilteredReport grants creation.
                btnEdit.IsEnabled = IsNoneMode && (subscriptionItem != null && subscriptionItem.ItemPermissions.ContainsX("Update Subscription"));
                btnCreateNew.IsEnabled = IsNoneMode
                                         &&
                                         ((subscriptionItem != null && subscriptionItem.ItemPermissions.ContainsX("Create Subscription"))
                                          ||
                                          (FilteredReport != null && FilteredReport.ItemPermissions.ContainsX("Create Subscription")));
                // Cancel shows only while editing or creating, and only when the list has entries
                // to return to.
                btnCancel.SetVisibility((IsEditMode || IsCreateMode) && lstSubscriptions.Items != null && lstSubscriptions.Items.Count > 0);

                // The parameters button appears for reports with at least one parameter. A
                // zero-length array, which lstSubscriptions_SelectionChanged stores when the
                // server returns none, hides it. Outside none mode it is enabled; in none mode it
                // is visible but disabled.
                btnReportParameters.SetVisibility(subscriptionItem != null && subscriptionItem.ReportParameters != null && subscriptionItem.ReportParameters.Length > 0);
                btnReportParameters.IsEnabled = btnReportParameters.Visibility == Visibility.Visible && !IsNoneMode;
                // Without "Create Any Subscription" the To, Cc, Bcc and Comment boxes are
                // disabled. FillControlsFromSubscription and FillSubscriptionFromControls also
                // drop CC, BCC and Comment for such users.
                bool canCreateAny = (subscriptionItem != null && (subscriptionItem.ItemPermissions.ContainsX("Create Any Subscription")));
                tbTo.IsEnabled = canCreateAny;
                tbCc.IsEnabled = canCreateAny;
                tbBcc.IsEnabled = canCreateAny;
                tbComment.IsEnabled = canCreateAny;
            }

            /// <summary>
            /// Leaves edit or create mode without saving. The selection that btnEdit_Click or
            /// btnCreateNew_Click saved in lstSubscriptions.Tag is restored. That subscription's
            /// properties are then fetched again, so edits typed into the fields are replaced by
            /// the server's copy.
            /// </summary>
            private void btnCancel_Click(object sender, RoutedEventArgs e)
            {
                IsNoneMode = true;
                // A changed SelectedItem raises the list's SelectionChanged, which
                // lstSubscriptions_SelectionChanged handles by rebinding the details grid. A null
                // Tag leaves the list with no selection.
                lstSubscriptions.SelectedItem = lstSubscriptions.Tag;
                SubscriptionItem subscriptionItem = lstSubscriptions.SelectedItem as SubscriptionItem;
                // With no subscription to go back to, for example after a cancelled create on an
                // empty list, only the mode and validation state are reset.
                if (subscriptionItem != null)
                {
                    SetProgress(true);
                    IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                    reportsHelper.GetSubscriptionPropertiesCompleted +=
                        (s1, e1) =>
                        {
                            // The overlay is hidden before the error check, so a failed request
                            // does not leave the editor blocked.
                            SetProgress(false);
                            if (e1.Error != null)
                            {
                                MessageWindow.ShowWarning(e1.Error, "Get Subscription");
                                return;
                            }
                            var modifiedSubscription = e1.Result;
                            // The server copy overwrites the item's properties, then the fields
                            // are refilled from it, which discards the unsaved edits.
                            subscriptionItem.UpdateProperties(modifiedSubscription);
                            FillControlsFromSubscription(subscriptionItem);
                        };
                    reportsHelper.GetSubscriptionProperties(subscriptionItem.SubscriptionID);
                }

                // Clearing validation keeps messages from the abandoned edit from showing in none
                // mode.
                btnValidate.Visibility = Visibility.Collapsed;
                ctrlValidationSummary.Errors.Clear();
                // Runs at once rather than in the completion, so the buttons reflect none mode
                // before the fetch returns.
                CheckControlsAllowance();
            }

            /// <summary>
            /// Deletes the selected subscription after a yes/no question and reloads the list with
            /// a neighbour of the deleted entry selected, so the user stays near the same place.
            /// </summary>
            private void btnDelete_Click(object sender, RoutedEventArgs e)
            {
                SubscriptionItem subscriptionItem = lstSubscriptions.SelectedItem as SubscriptionItem;
                if (subscriptionItem == null)
                    return;

                // The neighbour is chosen before the delete, while the item is still in the list.
                // With three entries, deleting index 2 (the last) selects index 1, and deleting
                // index 0 also selects index 1. With a single entry the index becomes -1, fails
                // the range check, and the empty ID is passed to LoadSubscriptions.
                string subscriptionIdToSelect = string.Empty;
                if (lstSubscriptions.ItemsSource != null)
                {
                    // ItemsSource is cast to ICollectionView, so the list has to be bound to a
                    // collection view. The order used is the view's order, the one the user sees.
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
                                // The try/finally hides the overlay on every way out of the
                                // handler, including the early return on error and any exception
                                // from LoadSubscriptions.
                                try
                                {
                                    if (e3.Error != null)
                                    {
                                        MessageWindow.ShowWarning(e3.Error, "Delete Subscription");
                                        return;
                                    }
                                    // On success the list reloads with the neighbour chosen above
                                    // selected.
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
            /// Copies a subscription's stored settings into the fields: report path, delivery type,
            /// email or file-share values, processing option and schedule, description and status.
            /// Subscription and SubscriptionEntity take separate but parallel branches. A null item
            /// or Instance changes nothing, and an Instance of any other type only rebinds the
            /// grid.
            /// </summary>
            private void FillControlsFromSubscription(SubscriptionItem subscriptionItem)
            {
                if ((subscriptionItem == null) || (subscriptionItem.Instance == null))
                    return;

                // Bound first so that the details grid's bindings and CheckControlsAllowance see
                // this item.
                grdSubscriptionDetails.DataContext = subscriptionItem;

                if (subscriptionItem.Instance is Subscription)
                {
                    Subscription subscription = subscriptionItem.Instance as Subscription;
                    if (subscription == null)
                        return;

                    tbReportPath.Text = subscription.Path ?? string.Empty;

                    // A subscription without delivery settings counts as email. Otherwise only the
                    // exact, case-sensitive extension name "Report Server Email" selects email,
                    // and anything else is treated as file share.
                    bool isEmail = subscription.DeliverySettings == null || string.Equals("Report Server Email", subscription.DeliverySettings.Extension);
                    // When the delivery box shows the other type, only its index is changed here.
                    // On that box's change, cbDeliveredBy_SelectionChanged sets the extension and
                    // calls this method again; on that second pass the index matches and the else
                    // branch fills the fields.
                    if (cbDeliveredBy.SelectedIndex != (isEmail ? 0 : 1))
                        cbDeliveredBy.SelectedIndex = isEmail ? 0 : 1;
                    else
                    {
                        // Both format boxes are reloaded from RenderFormats on each pass, because
                        // RenderFormats may be either the _ssrsRenderFormats or the
                        // _ssasRenderFormats set. The default is position 4 for the first set, 1
                        // for the second, and no selection (-1) for any other. The saved format
                        // set below replaces it when found.
                        cbEmailRenderFormat.ItemsSource = RenderFormats.Values;
                        cbEmailRenderFormat.SelectedIndex = ReferenceEquals(RenderFormats, _ssrsRenderFormats) ? 4 : (ReferenceEquals(RenderFormats, _ssasRenderFormats) ? 1 : -1);

                        cbFileRenderFormat.ItemsSource = RenderFormats.Values;
                        cbFileRenderFormat.SelectedIndex = ReferenceEquals(RenderFormats, _ssrsRenderFormats) ? 4 : (ReferenceEquals(RenderFormats, _ssasRenderFormats) ? 1 : -1);
                    
                        // Missing settings or values are created so the lookups below run on a
                        // complete parameter array. The new array is stored on the subscription,
                        // so it is saved with it.
                        if (subscription.DeliverySettings == null) 
                            subscription.DeliverySettings = new ExtensionSettings();

                        if (subscription.DeliverySettings.ParameterValues == null)
                            subscription.DeliverySettings.ParameterValues = SubscriptionItem.CreateParameterValues(isEmail);

                        ParameterValueOrFieldReference[] pfvValues = subscription.DeliverySettings.ParameterValues;
                        if (isEmail)
                        {
                            // For users without "Create Any Subscription", CC, BCC and Comment are
                            // taken out of the stored values, so they are neither shown nor kept.
                            // The array is shortened by the number of removals reported: ten
                            // values with CC and Comment present and BCC absent lose two and keep
                            // eight. A null ItemPermissions skips this step.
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

                            // These names must match what FillSubscriptionFromControls writes, so
                            // renaming one means changing it in both methods.
                            tbTo.Text = pfvValues.GetValue("TO");
                            tbCc.Text = pfvValues.GetValue("CC");
                            tbBcc.Text = pfvValues.GetValue("BCC");
                            tbReplyTo.Text = pfvValues.GetValue("ReplyTo");

                            // ToBoolean is given true as its fallback, so IncludeReport and
                            // IncludeLink start checked when nothing usable is stored.
                            chkIncludeReport.IsChecked = pfvValues.GetValue("IncludeReport").ToBoolean(true);
                            // The saved format key is mapped to its display value through
                            // RenderFormats. If nothing matches, the set's default position is
                            // applied again.
                            cbEmailRenderFormat.SelectedValue = RenderFormats.GetValue(pfvValues.GetValue("RenderFormat"));
                            if (cbEmailRenderFormat.SelectedValue == null)
                                cbEmailRenderFormat.SelectedIndex = ReferenceEquals(RenderFormats, _ssrsRenderFormats) ? 4 : (ReferenceEquals(RenderFormats, _ssasRenderFormats) ? 1 : -1);

                            tbSubject.Text = pfvValues.GetValue("Subject");
                            tbComment.Text = pfvValues.GetValue("Comment");

                            chkIncludeLink.IsChecked = pfvValues.GetValue("IncludeLink").ToBoolean(true);
                            // Priority is mapped through _priorities the same way and falls back
                            // to the first entry (index 0) when no stored value matches.
                            cbPriority.SelectedValue = _priorities.GetValue(pfvValues.GetValue("Priority"));
                            if (cbPriority.SelectedValue == null)
                                cbPriority.SelectedIndex = 0;

                            // A subscription without a TO address is addressed to the current user
                            // through ShortUserName. The TO check in ValidateControlValues then
                            // passes unless the user clears the box.
                            if (string.IsNullOrWhiteSpace(tbTo.Text))
                                tbTo.Text = ShortUserName;
                        }
                        else
                        {
                            // File-share names are upper case (PATH, FILENAME, FILEEXTN, USERNAME,
                            // PASSWORD, RENDER_FORMAT, WRITEMODE) and must match what
                            // FillSubscriptionFromControls writes back.
                            tbPath.Text = pfvValues.GetValue("PATH");
                            tbFileName.Text = pfvValues.GetValue("FILENAME");
                            chkAddFileExtension.IsChecked = pfvValues.GetValue("FILEEXTN").ToBoolean(true);
                            tbUserName.Text = pfvValues.GetValue("USERNAME");
                            tbPassword.Password = pfvValues.GetValue("PASSWORD");
                            cbFileRenderFormat.SelectedValue = RenderFormats.GetValue(pfvValues.GetValue("RENDER_FORMAT"));
                            if (cbFileRenderFormat.SelectedValue == null)
                                cbFileRenderFormat.SelectedIndex = ReferenceEquals(RenderFormats, _ssrsRenderFormats) ? 4 : (ReferenceEquals(RenderFormats, _ssasRenderFormats) ? 1 : -1);

                            // A missing write mode means Overwrite. The three radio buttons
                            // compare without regard to case, so "autoincrement" checks Increment.
                            // A value matching none of Overwrite, None or AutoIncrement leaves all
                            // three unchecked.
                            string writeModeValue = pfvValues.GetValue("WRITEMODE");
                            if (writeModeValue == null)
                                writeModeValue = "Overwrite";

                            chkOverwrite.IsChecked = (writeModeValue.Equals("Overwrite", StringComparison.OrdinalIgnoreCase));
                            chkNoOverwrite.IsChecked = writeModeValue.Equals("None", StringComparison.OrdinalIgnoreCase);
                            chkIncrement.IsChecked = writeModeValue.Equals("AutoIncrement", StringComparison.OrdinalIgnoreCase);
                            // An empty file name defaults to the item's Report, or stays empty
                            // when Report is null.
                            if (string.IsNullOrWhiteSpace(tbFileName.Text))
                            {
                                tbFileName.Text = ((subscriptionItem.Report == null) ? string.Empty : subscriptionItem.Report);
                            }
                        }

                        // scheduleName feeds the default description below and stays empty for the
                        // report-refreshed option.
                        string scheduleName = string.Empty;

                        // All three options are cleared first, whatever the previous subscription
                        // had checked, and each branch below then checks exactly one.
                        rdoReportRefreshed.IsChecked = false;
                        rdoCustomSchedule.IsChecked = false;
                        rdoSharedSchedule.IsChecked = false;
                        // The processing option is derived from MatchData. Blank MatchData with an
                        // existing subscription ID means delivery when the report is refreshed.
                        // Text starting with '<' is a custom schedule for
                        // ConvertMatchDataToScheduleItem. Anything else is a shared schedule ID,
                        // and that includes a new subscription with no MatchData.
                        if (string.IsNullOrWhiteSpace(subscriptionItem.MatchData) && subscription.SubscriptionID.IsNotNullNorEmpty())
                        {
                            rdoReportRefreshed.IsChecked = true;
                        }
                        else if ((subscriptionItem.MatchData != null) && (subscriptionItem.MatchData.StartsWith("<")))
                        {
                            scheduleName = "Custom Schedule";

                            rdoCustomSchedule.IsChecked = true;
                            // The label's Tag holds placeholder text. The placeholder stays when
                            // ConvertMatchDataToScheduleItem returns no schedule for the
                            // MatchData.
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
                            // The schedule ID in MatchData is matched case-insensitively against
                            // the loaded Schedules, and no match clears the box's selection. When
                            // MatchData is blank or no schedules are loaded, the box keeps
                            // whatever it had selected, and that item supplies the description
                            // below.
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

                        // A stored description takes precedence. Otherwise one is built from
                        // _defaultDescriptionFormat, with the schedule name as the first argument
                        // and "Email" or "FileShare" as the second. The text swaps in
                        // cbDeliveredBy_SelectionChanged, rdoSchedule_Click and
                        // cbSharedSchedule_SelectionChanged only take effect where those words
                        // appear in it.
                        var newDesc = subscription.Description;
                        if (string.IsNullOrWhiteSpace(newDesc))
                            newDesc = string.Format(_defaultDescriptionFormat, scheduleName, isEmail ? "Email" : "FileShare");
                        tbSubscriptionDesc.Text = newDesc;

                        tbStatus.Text = subscription.Status;
                    }
                }
                else if (subscriptionItem.Instance is SubscriptionEntity)
                {
                    // Follows the same steps as the Subscription branch, but the delivery values
                    // are read from the XML text in ExtensionSettings, and nothing is written back
                    // to the entity.
                    var subscription = subscriptionItem.Instance as SubscriptionEntity;
                    if (subscription == null)
                        return;

                    tbReportPath.Text = subscription.Path;

                    // Blank, not only null, counts as email here, since the entity keeps the
                    // extension as a plain string.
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

                        // The settings XML is read into a name-to-value dictionary. Text that
                        // fails to parse leaves the dictionary empty, so every field takes its
                        // fallback. A ParameterValue without a Value element gives an empty
                        // string. Where a name repeats, the first occurrence is kept: two TO
                        // entries keep the first address.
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
                                var firstItems = document.Descendants("ParameterValue").Select(item => new { Name = item.Element("Name").Value, Value = item.Element("Value") == null ? "" : item.Element("Value").Value });
                                foreach (var firstItem in firstItems)
                                {
                                    if (!extensionSettings.Keys.Contains(firstItem.Name))
                                        extensionSettings.Add(firstItem.Name, firstItem.Value);
                                }
                            }
                        }
                        if (isEmail)
                        {
                            // Each lookup passes GetValue the text to use for an absent name.
                            // IncludeReport, IncludeLink and FILEEXTN get "true", FILENAME gets
                            // the entity's ReportName, and most others get an empty string.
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

                            // As in the other branch, an empty TO becomes the current user's
                            // ShortUserName.
                            if (string.IsNullOrWhiteSpace(tbTo.Text))
                                tbTo.Text = ShortUserName;
                        }
                        else
                        {
                            tbPath.Text = extensionSettings.GetValue("PATH", string.Empty);
                            tbFileName.Text = extensionSettings.GetValue("FILENAME", subscription.ReportName);
                            chkAddFileExtension.IsChecked = extensionSettings.GetValue("FILEEXTN", "true").ToBoolean(true);
                            tbUserName.Text = extensionSettings.GetValue("USERNAME", string.Empty);
                            tbPassword.Password = extensionSettings.GetValue("PASSWORD", string.Empty);
                            cbFileRenderFormat.SelectedValue = RenderFormats.GetValue(extensionSettings.GetValue("RENDER_FORMAT", string.Empty));
                            if (cbFileRenderFormat.SelectedValue == null)
                                cbFileRenderFormat.SelectedIndex = ReferenceEquals(RenderFormats, _ssrsRenderFormats) ? 4 : (ReferenceEquals(RenderFormats, _ssasRenderFormats) ? 1 : -1);

                            // A null fallback lets an absent WRITEMODE be told apart and mapped to
                            // Overwrite, as in the Subscription branch.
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
                        // Here only a null MatchData selects the report-refreshed option. An empty
                        // string does not start with '<', so it falls to the shared-schedule
                        // option, with the box's selection left untouched.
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
                                // The parsed description is kept on the item's ScheduleDescription
                                // as well as in the label.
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
                        // A null LastStatus shows as empty text.
                        tbStatus.Text = subscription.LastStatus != null ? subscription.LastStatus : string.Empty;
                    }
                }
            }

            /// <summary>
            /// Shows the newly selected subscription. An empty selection binds a fresh item. A real
            /// selection may arrive without permissions, path or report ID; these are filled from
            /// the report tree. Missing full properties, report parameters or permissions are
            /// fetched asynchronously, and each completion refreshes the controls.
            /// </summary>
            private void lstSubscriptions_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                SubscriptionItem subscriptionItem = lstSubscriptions.SelectedItem as SubscriptionItem;
                if (subscriptionItem == null)
                {
                    // SubscriptionItem.CreateInstance supplies the blank item. When FilteredReport
                    // is set, the item is seeded with that report's path, ID and permissions.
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
                    // An item missing any of permissions, path or report ID is completed from the
                    // report tree. A deep search finds the report whose FullPath equals the item's
                    // Path, compared with case. If no report matches, nothing is copied, and
                    // CheckControlsAllowance is not called on this path.
                    if ((subscriptionItem.ItemPermissions == null) || (string.IsNullOrWhiteSpace(subscriptionItem.Path)) || (string.IsNullOrWhiteSpace(subscriptionItem.ReportID)))
                    {
                        grdSubscriptionDetails.DataContext = subscriptionItem;

                        ReportTreeItem reportItem = App.TheApp.ReportTreeRootItem.FindChild(x => string.Equals(x.FullPath, subscriptionItem.Path), true);

                        if (reportItem != null)
                        {
                            subscriptionItem.Path = reportItem.FullPath;
                            subscriptionItem.ReportID = reportItem.ID.ToString();
                            subscriptionItem.ItemPermissions = reportItem.ItemPermissions;
                            // A tree item may not have its permissions yet. In that case they are
                            // requested for that report item and copied from it when the request
                            // completes without error. CheckControlsAllowance runs in the
                            // completion either way.
                            if (subscriptionItem.ItemPermissions == null)
                            {
                                IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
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

                    // A saved subscription with empty MatchData gets its full properties fetched.
                    // The completion updates the item and fills the fields again, which can change
                    // the processing option shown. Data-driven subscriptions use the data-driven
                    // request instead.
                    if (subscriptionItem.SubscriptionID.IsNotNullNorEmpty() && subscriptionItem.MatchData.IsNullOrEmpty())
                    {
                        IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                        if (!subscriptionItem.IsDataDriven)
                        {
                            reportsHelper.GetSubscriptionPropertiesCompleted +=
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
                            reportsHelper.GetSubscriptionProperties(subscriptionItem.SubscriptionID);
                        }
                        else
                        {
                            reportsHelper.GetDataDrivenSubscriptionPropertiesCompleted += (s1, e1) => { };
                            reportsHelper.GetDataDrivenSubscriptionProperties(subscriptionItem.SubscriptionID);
                        }
                    }

                    // The fields are filled at once from what the item already holds, and the
                    // fetches above refill them when they complete.
                    FillControlsFromSubscription(subscriptionItem);

                    // Report parameters are loaded once per item. A null result is stored as an
                    // empty array, so the item counts as loaded, no further request is made for
                    // it, and the parameters button stays hidden.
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
                        reportsHelper.GetReportParameters(subscriptionItem.Path, null, true, null, null);
                    }
                }
                // Validation messages belong to the previous subscription, so every selection
                // change clears them.
                HideValidationPanel();
            }

            /// <summary>
            /// Shows or hides the busy overlay. Completion handlers may call it from other threads,
            /// so off the UI thread it re-queues itself with the same argument. A call asking for
            /// the state already shown returns early, and nothing happens before the layout has
            /// loaded (LayoutRoot null).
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
                    // Hit testing is turned off on LayoutRoot while busy, so its controls take no
                    // clicks until the overlay is hidden again.
                    LayoutRoot.IsHitTestVisible = false;
                    brProgressBar.Visibility = Visibility.Visible;
                    // The border is measured first to get its desired size before it is placed. It
                    // is centred horizontally and raised by dividing the centred top by 1.618.
                    // With LayoutRoot 700 high and a bar 100 high, top is (700 - 100) / 2 / 1.618
                    // ≈ 185 instead of 300. With 900 wide and a bar 300 wide, left is 300.
                    brProgressBar.Measure(new Size(ActualWidth, ActualHeight));
                    brProgressBar.SetValue(Canvas.TopProperty, ((LayoutRoot.ActualHeight - brProgressBar.DesiredSize.Height) / 2) / 1.618); // somewhat higher...
                    brProgressBar.SetValue(Canvas.LeftProperty, (LayoutRoot.ActualWidth - brProgressBar.DesiredSize.Width) / 2);
                }
                else
                {
                    // A null cursor lets LayoutRoot fall back to the cursor it inherits.
                    LayoutRoot.Cursor = null;
                    LayoutRoot.IsHitTestVisible = true;
                    brProgressBar.Visibility = Visibility.Collapsed;
                }
            }
            /// <summary>
            /// Clears the errors and hides the Validate button, which ValidateControlValues shows
            /// only while errors exist.
            /// </summary>
            private void HideValidationPanel()
            {
                ctrlValidationSummary.Errors.Clear();
                btnValidate.Visibility = Visibility.Collapsed;
            }

            /// <summary>
            /// Switches between email (index 0) and file-share delivery (any other index). The
            /// matching settings grid is shown, the item's Extension is set to that delivery's
            /// extension name, and the fields are refilled. In the description, "via FileShare"
            /// becomes "via Email" or the reverse; a description without that phrase is left as it
            /// is.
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
                    tbSubscriptionDesc.Text =
                        tbSubscriptionDesc.Text.Replace(isEmail ? "via FileShare" : "via Email", isEmail ? "via Email" : "via FileShare");
                }
            }

            /// <summary>
            /// Handles a click on one of the three processing options. The report-refreshed option
            /// needs nothing here, since FillSubscriptionFromControls clears MatchData on save. The
            /// custom option shows the schedule held in MatchData. The shared option stores the
            /// selected schedule's ID in MatchData. Each also swaps the schedule name in the
            /// description.
            /// </summary>
            private void rdoSchedule_Click(object sender, RoutedEventArgs e)
            {
                SubscriptionItem subscriptionItem = grdSubscriptionDetails.DataContext as SubscriptionItem;
                if (subscriptionItem == null)
                    return;

                // IsChecked.Value is read directly, so each option has to hold true or false
                // rather than null.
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

                    // For example, with "Weekly" selected in the shared box, every "Weekly" in the
                    // description becomes "Custom Schedule".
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
                            // MatchData now holds the schedule ID, the form
                            // FillControlsFromSubscription reads for a shared schedule.
                            subscriptionItem.MatchData = sharedSchedule.ScheduleID;
                            lbSharedScheduleDesc.Text = subscriptionItem.ScheduleDescription;
                            tbSubscriptionDesc.Text = tbSubscriptionDesc.Text.Replace("Custom Schedule", sharedSchedule.Name);
                        }
                    }
                }
            }

            /// <summary>
            /// Opens a 600 by 600 dialog with SchedulesEditor in custom-schedule mode, seeded with
            /// the schedule parsed from MatchData, which may be null for a new one. OK converts the
            /// edited schedule back to MatchData text and updates the label. While the editor has
            /// no schedule, OK does nothing and the dialog stays open. Close leaves MatchData
            /// unchanged.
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
            /// Opens the shared-schedule editor. When it closes, the schedule list is reloaded,
            /// since schedules may have been added or removed there. The reloaded list feeds
            /// Schedules, the shared option's enabled state and the sorted shared-schedule box.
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
                                                             // A null result binds an empty collection, so the
                                                             // view and its sort can still be built. Sorting is
                                                             // by Name, ascending, which is also the property the
                                                             // box displays.
                                                             schedulesView.Source = Schedules ?? new System.Collections.ObjectModel.ObservableCollection<ScheduleItem>();
                                                             schedulesView.View.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
                                                             cbSharedSchedule.ItemsSource = schedulesView.View;
                                                             cbSharedSchedule.DisplayMemberPath = "Name";

                                                             // Going to -1 before picking the first entry makes
                                                             // the first schedule a fresh selection after the
                                                             // reload. An empty list stays at -1.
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
            /// Escapes a value for use as XML element text by letting XText write it: "a&lt;b &amp;
            /// c" becomes "a&amp;lt;b &amp;amp; c". Convert.ToString turns null into an empty
            /// string.
            /// </summary>
            private static string EscapeXml(object value)
            {
                return new XText(Convert.ToString(value)).ToString();
            }

            /// <summary>
            /// Copies the fields back into the item's Instance before saving. It returns false
            /// without writing anything when the item or Instance is null, the Instance is of
            /// another type, or ValidateControlValues finds errors. True means the instance is
            /// ready for the create or update request in btnSave_Click.
            /// </summary>
            private bool FillSubscriptionFromControls(SubscriptionItem subscriptionItem)
            {
                if ((subscriptionItem == null) || (subscriptionItem.Instance == null))
                    return false;

                if (subscriptionItem.Instance is Subscription)
                {
                    if (!ValidateControlValues())
                        return false;

                    var subscription = subscriptionItem.Instance as Subscription;
                    subscription.Description = tbSubscriptionDesc.Text;

                    if (subscription.DeliverySettings == null)
                        subscription.DeliverySettings = new ExtensionSettings();
                    // Delivery index 0 is email and any other index is file share, as in
                    // cbDeliveredBy_SelectionChanged.
                    subscription.DeliverySettings.Extension = cbDeliveredBy.SelectedIndex == 0
                                                                  ? "Report Server Email"
                                                                  : "Report Server FileShare";

                    if (rdoReportRefreshed.IsChecked.Value)
                        subscription.EventType = "SnapshotUpdated";
                    else if (rdoCustomSchedule.IsChecked.Value)
                        subscription.EventType = "TimedSubscription";
                    else
                        subscription.EventType = "TimedSubscription";

                    var isEmail = (cbDeliveredBy.SelectedIndex == 0);
                    // A missing parameter array is created for the chosen delivery type before
                    // values are set into it.
                    if (subscription.DeliverySettings.ParameterValues == null)
                        subscription.DeliverySettings.ParameterValues = SubscriptionItem.CreateParameterValues(isEmail);
                
                    ParameterValueOrFieldReference[] pfvValues = subscription.DeliverySettings.ParameterValues;
                    if (isEmail)
                    {
                        pfvValues.SetValue("TO", tbTo.Text);
                        pfvValues.SetValue("CC", tbCc.Text);
                        pfvValues.SetValue("BCC", tbBcc.Text);
                        pfvValues.SetValue("ReplyTo", tbReplyTo.Text);

                        // Check states are written as text: "True" when checked, "False" when
                        // unchecked, and an empty string when indeterminate (null).
                        pfvValues.SetValue("IncludeReport", chkIncludeReport.IsChecked.ToString());
                        // The render format is saved by key: the entry whose display value equals
                        // the selected one supplies its Key. With no selection or no match,
                        // FirstOrDefault yields the default pair, and its key is stored.
                        pfvValues.SetValue("RenderFormat", RenderFormats.FirstOrDefault(x => x.Value == (string) cbEmailRenderFormat.SelectedValue).Key);
                        pfvValues.SetValue("Subject", tbSubject.Text);
                        pfvValues.SetValue("Comment", tbComment.Text);
                        pfvValues.SetValue("IncludeLink", chkIncludeLink.IsChecked.ToString());
                        pfvValues.SetValue("Priority", _priorities.FirstOrDefault(x => x.Value == (string) cbPriority.SelectedValue).Key);
                        // For users without "Create Any Subscription", CC, BCC and Comment are
                        // removed after being set, so they are not saved for such users whatever
                        // the boxes hold.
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
                        // Values are trimmed and one trailing backslash is removed from the path.
                        // For example, " \\server\share\ " becomes "\\server\share", while a path
                        // ending in two backslashes loses only one. The trimmed text is written
                        // back to the boxes, so the user sees what is saved.
                        string path = tbPath.Text.Trim();
                        if (path.EndsWith(@"\"))
                            path = path.Substring(0, path.Length - 1);

                        tbPath.Text = path;
                        tbFileName.Text = tbFileName.Text.Trim();
                        tbUserName.Text = tbUserName.Text.Trim();
                        tbPassword.Password = tbPassword.Password.Trim();

                        // The old array is replaced, not edited, before the file values are set
                        // into the new one.
                        subscription.DeliverySettings.ParameterValues = SubscriptionItem.CreateParameterValues(false); // cleans the parameter values...
                        pfvValues = subscription.DeliverySettings.ParameterValues;
                        pfvValues.SetValue("PATH", tbPath.Text);
                        pfvValues.SetValue("FILENAME", tbFileName.Text);
                        pfvValues.SetValue("FILEEXTN", chkAddFileExtension.IsChecked.ToString() );
                        pfvValues.SetValue("USERNAME", tbUserName.Text);
                        pfvValues.SetValue("PASSWORD", tbPassword.Password);
                        pfvValues.SetValue("RENDER_FORMAT", RenderFormats.FirstOrDefault(x => x.Value == (string) cbFileRenderFormat.SelectedValue).Key);
                        // The write mode follows the radio buttons: Overwrite if checked, else
                        // AutoIncrement if checked, else None.
                        pfvValues.SetValue("WRITEMODE", chkOverwrite.IsChecked.Value ? "Overwrite" : chkIncrement.IsChecked.Value ? "AutoIncrement" : "None");
                    }

                    // MatchData changes here for only two options: report-refreshed clears it, and
                    // shared stores the selected schedule's ID. A custom schedule keeps what
                    // btnCustomSchedule_Click put there.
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
                        // The else branch is reached only with the shared option checked, because
                        // ValidateControlValues fails when no option is set and when the shared
                        // option has no selected schedule. SelectedItem is therefore a
                        // ScheduleItem here.
                        subscriptionItem.MatchData = ((cbSharedSchedule.SelectedItem as ScheduleItem).ScheduleID).ToString();
                    }

                    // An empty owner becomes FullUserName; an existing owner is kept on updates.
                    if (string.IsNullOrWhiteSpace(subscription.Owner))
                        subscription.Owner = FullUserName;

                    // A subscription without an ID is new. It gets its status text, and
                    // LastExecutedSpecified is set to false so the last-run time is marked as not
                    // given.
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

                    // The entity keeps its settings as XML text, so the whole ParameterValues
                    // document is rebuilt from the fields on each save. Free text goes through
                    // EscapeXml so characters such as < and & keep the document well formed. Check
                    // states and the keys looked up in RenderFormats and _priorities are written
                    // without escaping.
                    var subscription = subscriptionItem.Instance as SubscriptionEntity;
                    subscription.Description = tbSubscriptionDesc.Text;
                    subscription.DeliveryExtension = cbDeliveredBy.SelectedIndex == 0 ? "Report Server Email" : "Report Server FileShare";
                    
                    bool isEmail = (cbDeliveredBy.SelectedIndex == 0);

                    StringBuilder strBuilder = new StringBuilder();

                    strBuilder.Append("<ParameterValues>");
                    if (isEmail)
                    {
                        strBuilder.AppendFormat("<ParameterValue><Name>TO</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbTo.Text));
                        strBuilder.AppendFormat("<ParameterValue><Name>CC</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbCc.Text));
                        strBuilder.AppendFormat("<ParameterValue><Name>BCC</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbBcc.Text));
                        strBuilder.AppendFormat("<ParameterValue><Name>ReplyTo</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbReplyTo.Text));
                        // A nullable check state formats as True or False, or as nothing when
                        // null. FillControlsFromSubscription reads the text back through
                        // ToBoolean.
                        strBuilder.AppendFormat("<ParameterValue><Name>IncludeReport</Name><Value>{0}</Value></ParameterValue>", chkIncludeReport.IsChecked);
                        strBuilder.AppendFormat("<ParameterValue><Name>RenderFormat</Name><Value>{0}</Value></ParameterValue>", RenderFormats.FirstOrDefault(x => x.Value == (string) cbEmailRenderFormat.SelectedValue).Key);
                        strBuilder.AppendFormat("<ParameterValue><Name>Subject</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbSubject.Text));
                        strBuilder.AppendFormat("<ParameterValue><Name>Comment</Name><Value>{0}</Value></ParameterValue>", EscapeXml(tbComment.Text));
                        strBuilder.AppendFormat("<ParameterValue><Name>IncludeLink</Name><Value>{0}</Value></ParameterValue>", chkIncludeLink.IsChecked);
                        strBuilder.AppendFormat("<ParameterValue><Name>Priority</Name><Value>{0}</Value></ParameterValue>", _priorities.FirstOrDefault(x => x.Value == (string) cbPriority.SelectedValue).Key);
                    }
                    else
                    {
                        // Uses the same trimming and trailing-backslash rule as the Subscription
                        // branch, with the cleaned text written back to the boxes.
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
                        // The same rule as in the Subscription branch holds: passing validation
                        // with the shared option means a ScheduleItem is selected, so the cast
                        // succeeds.
                        subscription.MatchData = (((ScheduleItem) cbSharedSchedule.SelectedItem).ScheduleID).ToString();
                    }

                    if (string.IsNullOrWhiteSpace(subscription.OwnerName))
                        subscription.OwnerName = FullUserName;

                    // An entity without a locale takes the name of the current UI culture, for
                    // example "en-US".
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
            /// Keeps the detail grids as wide as the scroll viewer minus 20, never below 0: a
            /// viewer 500 wide gives grids 480 wide, and one 15 wide gives 0. The grids resized are
            /// those GetVisualChildren&lt;Grid&gt; returns for the details grid when called with
            /// false.
            /// </summary>
            private void ScrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
            {
                double width = e.NewSize.Width - 20;
                if (width < 0)
                    width = 0;

                List<Grid> grids = grdSubscriptionDetails.GetVisualChildren<Grid>(false);
                foreach (Grid grid in grids)
                    grid.Width = width;
            }

            /// <summary>
            /// Reloads the list without an ID to select.
            /// </summary>
            private void btnRefresh_Click(object sender, RoutedEventArgs e)
            {
                LoadSubscriptions();
            }

            /// <summary>
            /// Triggers the selected subscription at once by firing its event type with its ID.
            /// Only the outcome is reported; the list is not reloaded.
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
            /// Enters edit mode on the selected subscription. The selection is kept in the list's
            /// Tag so btnCancel_Click can restore and reload it.
            /// </summary>
            private void btnEdit_Click(object sender, RoutedEventArgs e)
            {
                IsEditMode = true;
                grdSubscriptionDetails.DataContext = lstSubscriptions.SelectedItem;
                lstSubscriptions.Tag = lstSubscriptions.SelectedItem;

                CheckControlsAllowance();
            }

            /// <summary>
            /// Starts a new subscription for the same report as the current selection. The
            /// selection is kept in Tag for cancel, then cleared with the selection handler
            /// detached. Because of that, lstSubscriptions_SelectionChanged does not bind a blank
            /// item of its own or start fetches for it; the handler is attached again right after.
            /// </summary>
            private void btnCreateNew_Click(object sender, RoutedEventArgs e)
            {
                IsCreateMode = true;
                SubscriptionItem selectedSubscription = lstSubscriptions.SelectedItem as SubscriptionItem;
                lstSubscriptions.Tag = selectedSubscription;
                if (lstSubscriptions.SelectedItem != null)
                {
                    lstSubscriptions.SelectionChanged -= lstSubscriptions_SelectionChanged;
                    lstSubscriptions.SelectedItem = null;
                    lstSubscriptions.SelectionChanged += lstSubscriptions_SelectionChanged;
                }
            

                // The new item copies path, report ID and permissions from the previous selection.
                // With nothing selected it keeps only what CreateInstance gave it.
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
                // Parameters for the new item are requested by its Report. CheckControlsAllowance
                // runs again when they arrive, so the parameters button can appear.
                if (subscriptionItem.ReportParameters == null)
                {
                    IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                    reportsHelper.GetReportParametersCompleted +=
                        (s1, e1) =>
                            {
                                subscriptionItem.ReportParameters = e1.Result;
                                CheckControlsAllowance();
                            };
                    reportsHelper.GetReportParameters(subscriptionItem.Report, null, true, null, null);
                }

                // The fields are filled from the new item, so defaults such as TO from
                // ShortUserName apply before the user edits.
                FillControlsFromSubscription(subscriptionItem);
                CheckControlsAllowance();
            }

            /// <summary>
            /// Validates the fields and copies them into the bound item, then creates the
            /// subscription when it has no ID or updates it otherwise. On success the editor
            /// returns to none mode and reloads the list with the saved subscription selected: the
            /// ID the create request returns, or the item's own ID on update. On failure a warning
            /// is shown and the mode is kept, so the user can correct the fields and save again.
            /// </summary>
            private void btnSave_Click(object sender, RoutedEventArgs e)
            {
                SubscriptionItem subscriptionItem = grdSubscriptionDetails.DataContext as SubscriptionItem;
                if (subscriptionItem == null)
                    return;

                // A false result (validation errors or no instance) stops here, before the overlay
                // is shown.
                if (!FillSubscriptionFromControls(subscriptionItem))
                    return;

                SetProgress(true);

                IReportsHelper reportsHelper = ReportsHelper.CreateInstance();
                // An empty ID marks a new item, the same test FillSubscriptionFromControls used to
                // give it its new-subscription status.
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
                            LoadSubscriptions(e1.Result);
                        };

                    reportsHelper.CreateSubscription(subscriptionItem);
                }
                else
                {
                    reportsHelper.SetSubscriptionPropertiesCompleted +=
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

                    reportsHelper.SetSubscriptionProperties(subscriptionItem);
                }
                // Runs straight after the request is sent, while still in edit or create mode; the
                // completion changes the mode later.
                CheckControlsAllowance();
            }

            private void btnClose_Click(object sender, RoutedEventArgs e)
            {
            }

            /// <summary>
            /// Shows the chosen shared schedule's description and carries the name change into the
            /// subscription description: going from "Weekly" to "Daily" replaces every "Weekly" in
            /// it with "Daily". Only the first removed item counts as the old schedule. When
            /// nothing was removed, as on the first selection after a reload, the description is
            /// left alone.
            /// </summary>
            private void cbSharedSchedule_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                ScheduleItem sharedSchedule = cbSharedSchedule.SelectedItem as ScheduleItem;
                if (sharedSchedule != null)
                {
                    lbSharedScheduleDesc.Text = sharedSchedule.Description;
                    ScheduleItem oldSsharedSchedule = null;
                    if (e.RemovedItems != null && e.RemovedItems.Count > 0)
                        oldSsharedSchedule = e.RemovedItems[0] as ScheduleItem;
                    if (oldSsharedSchedule != null)
                        tbSubscriptionDesc.Text = tbSubscriptionDesc.Text.Replace(oldSsharedSchedule.Name, sharedSchedule.Name);
                }
            }

            private void btCancelRequest_Click(object sender, RoutedEventArgs e)
            {
            }

            /// <summary>
            /// Lets the user run validation again after correcting fields; the button hides once no
            /// errors remain.
            /// </summary>
            private void btnValidate_Click(object sender, RoutedEventArgs e)
            {
                ValidateControlValues();
            }

            /// <summary>
            /// Checks the fields for the chosen delivery type and processing option. Every problem
            /// is collected in ctrlValidationSummary rather than stopping at the first. Returns
            /// true when no error was added.
            /// </summary>
            private bool ValidateControlValues()
            {
                ctrlValidationSummary.Errors.Clear();

                // Email needs TO and Subject. File share needs a file name and a path, and the
                // user name and password must be given together. A password without a user name
                // flags the user name, a user name without a password flags the password, and both
                // empty is accepted.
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
                    if (string.IsNullOrWhiteSpace(tbUserName.Text) && !string.IsNullOrWhiteSpace(tbPassword.Password))
                        ctrlValidationSummary.Errors.Add(new ValidationSummaryItem("The User Name is not allowed to be empty. Please enter a User Name.", null, ValidationSummaryItemType.PropertyError,
                                                                                   new ValidationSummaryItemSource("UserName", tbUserName), this));
                    if (string.IsNullOrWhiteSpace(tbPassword.Password) && !string.IsNullOrWhiteSpace(tbUserName.Text))
                        ctrlValidationSummary.Errors.Add(new ValidationSummaryItem("The Password is not allowed to be empty. Please enter a Password.", null, ValidationSummaryItemType.PropertyError,
                                                                                   new ValidationSummaryItemSource("Password", tbPassword), this));
                }


                // A processing option is required. The custom option also needs MatchData that
                // ConvertMatchDataToScheduleItem turns into a schedule, and the shared option
                // needs a selected schedule; FillSubscriptionFromControls relies on that last
                // rule. Each of these errors points at btnCustomSchedule.
                SubscriptionItem subscriptionItem = grdSubscriptionDetails.DataContext as SubscriptionItem;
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

                btnValidate.Visibility = ctrlValidationSummary.Errors.Count == 0 ? Visibility.Collapsed : Visibility.Visible;

                return ctrlValidationSummary.Errors.Count == 0;
            }

            /// <summary>
            /// Opens the parameters editor with the report's parameter definitions and the
            /// subscription's current values. OK stores the editor's values on the item and closes
            /// only when its DialogResult is true; otherwise the dialog stays open. Cancel closes
            /// it and keeps the old values.
            /// </summary>
            private void btnReportParameters_Click(object sender, RoutedEventArgs e)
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

        /// <summary>The editor in a window of its own (its Close button closes it), as the explorer and the browser open it.</summary>
        public RadWindowEx CreateWindow(string headerText = null, string headerImageUri = null, double width = 900, double height = 700,
            RadWindowEx.SystemButtons systemButtonsMask = RadWindowEx.SystemButtons.All)
        {
            var wnd = new RadWindowEx(headerText, headerImageUri, width, height, systemButtonsMask) { Content = this };
            this.CloseButton.Click += (s1, e1) => wnd.Close();
            return wnd;
        }
    }
}
