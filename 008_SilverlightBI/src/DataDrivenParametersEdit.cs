/*
 * Edits how a data-driven report subscription maps its query results onto e-mail delivery
 * settings. LoadDataRetrievalPlan fills the datasource and query boxes from a plan, and
 * btGetFields_Click sends that query to the server through ReportsHelperSSRS. SetFieldMapping then
 * fills every delivery combo box with the returned field aliases, preselecting the alias each
 * setting already uses. SaveSettings writes the query text back to the plan and rebuilds the
 * subscription's delivery-setting dictionary from the combo selections. SetProgress marshals
 * itself onto the UI thread and blocks input while the asynchronous query preparation runs.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SilverlightBI.Controls;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;
using Telerik.Windows.Controls;

#endregion

namespace SilverlightBI
{
    public partial class DataDrivenParametersEdit : UserControl
    {
        #region Members

        /// <summary>
        /// The subscription being edited; the constructor and SetFieldMapping read its existing
        /// delivery settings, and SaveSettings writes its DeliverySettingsParameters.
        /// </summary>
        SubscriptionItem subscriptionItem;
        /// <summary>
        /// Plan edited by this control, set by LoadDataRetrievalPlan; it can be a different object
        /// from subscriptionItem.DataRetrievalPlan, and SaveSettings and the button handlers work
        /// only on this one.
        /// </summary>
        internal DataRetrievalPlan reportDataRetrievalPlan;
        internal ReportingService2005SoapClient Client;
        private List<FrameworkElement> paramValues = new List<FrameworkElement>();

        #endregion Members

        #region Construction

        /// <summary>
        /// Builds the UI, translates the labels, then fills the combo boxes from the subscription's
        /// own plan so they show the current mapping before any query is run.
        /// </summary>
        public DataDrivenParametersEdit(SubscriptionItem subscriptionItem)
        {
            this.subscriptionItem = subscriptionItem;

            InitializeComponent();

            // Translate interface
            lbToSetting.Text = TalteVo.Translate("rsToSetting", lbToSetting.Text);
            // Each Translate call passes the label's design-time text as the fallback, so an
            // untranslated key keeps the original caption.
            lbCCSetting.Text = TalteVo.Translate("rsCCSetting", lbCCSetting.Text);
            lbBCCSetting.Text = TalteVo.Translate("rsBCCSetting", lbBCCSetting.Text);
            lbReplyToSetting.Text = TalteVo.Translate("rsReplyToSetting", lbReplyToSetting.Text);
            lbIncludeReportSetting.Text = TalteVo.Translate("rsIncludeReportSetting", lbIncludeReportSetting.Text);
            lbRenderFormatSetting.Text = TalteVo.Translate("rsRenderFormatSetting", lbRenderFormatSetting.Text);
            lbPrioritySetting.Text = TalteVo.Translate("rsPrioritySetting", lbPrioritySetting.Text);
            lbSubjectSetting.Text = TalteVo.Translate("rsSubjectSetting", lbSubjectSetting.Text);
            lbCommentSetting.Text = TalteVo.Translate("rsCommentSetting", lbCommentSetting.Text);
            lbIncludeLinkSetting.Text = TalteVo.Translate("rsIncludeLinkSetting", lbIncludeLinkSetting.Text);
            lbReport.Text = TalteVo.Translate("rsReportName", "Report Name") + ":";
            
			// SetFieldMapping reads DataSet.Fields, so the plan and its DataSet must exist first;
			// both are created on the subscription itself when missing.
			if (subscriptionItem.DataRetrievalPlan == null)
				subscriptionItem.DataRetrievalPlan = new DataRetrievalPlan();
            if (subscriptionItem.DataRetrievalPlan.DataSet == null)
                subscriptionItem.DataRetrievalPlan.DataSet = new DataSetDefinition();

            // Populate results fields
            SetFieldMapping(subscriptionItem.DataRetrievalPlan.DataSet);
        }

        #endregion Construction

        #region Methods

        /// <summary>
        /// Expects to be called after construction and before SaveSettings or the Get Fields
        /// button, because those dereference the reportDataRetrievalPlan field that is assigned
        /// here.
        /// </summary>
        internal void LoadDataRetrievalPlan(DataRetrievalPlan reportDataRetrievalPlan, bool isWritable)
        {
            if (reportDataRetrievalPlan == null)
            {
                // A null plan is replaced with a fresh one whose dataset is named "mainDataset";
                // the caller's reference is not updated, only this control's field.
                reportDataRetrievalPlan = new DataRetrievalPlan();
                reportDataRetrievalPlan.DataSet = new DataSetDefinition();
                reportDataRetrievalPlan.DataSet.Name = "mainDataset";
            }


            if (reportDataRetrievalPlan.Item == null)
            {
                // With no data source set, the first Datasource item found under the report tree
                // root is used; when none exists the reference path is an empty string, not null.
                var ds = ReportsHelper.RootItem.FindAllChildren(x => x.Type == ReportTreeItemType.Datasource, true).FirstOrDefault();
                reportDataRetrievalPlan.Item = new DataSourceReference { Reference = ds == null ? "" : ds.Path };
            }
            // Only after the defaults above are filled in does the plan become this control's
            // working plan.
            this.reportDataRetrievalPlan = reportDataRetrievalPlan;

            // Datasource
            if (this.reportDataRetrievalPlan.Item is DataSourceDefinition)
                tbDatasource.Text = ((DataSourceDefinition)(this.reportDataRetrievalPlan.Item)).ConnectString;
            else if (this.reportDataRetrievalPlan.Item is DataSourceReference)
                tbDatasource.Text = ((DataSourceReference)(this.reportDataRetrievalPlan.Item)).Reference;

            // Query
            if (this.reportDataRetrievalPlan.DataSet.Query == null)
            {
                // Default query returns the current user name as a single column named To, so Get
                // Fields yields at least one alias for the To setting; quotes are doubled to keep
                // the name a single SQL string literal (O'Neil becomes 'O''Neil'), and a null user
                // name becomes ''.
                this.reportDataRetrievalPlan.DataSet.Query = new QueryDefinition
                    {
                        CommandText = "select '" + (App.TheApp.UserName ?? "").Replace("'", "''") + "' as [To]",
                        CommandType = "Text",
                        Timeout = 0
                    };
            }
            // Query
            tbQuery.Text = this.reportDataRetrievalPlan.DataSet.Query.CommandText;
        }

        /// <summary>
        /// Removes the first entry whose parameter name, upper-cased, equals name; name is compared
        /// as given, so only an upper-case name can match (passing "TO" removes "To", passing "To"
        /// removes nothing).
        /// </summary>
        private void RemoveParameterIfExists(List<ParameterValueOrFieldReference> list, string name)
        {
            // Entries that are neither ParameterValue nor ParameterFieldReference are skipped.
            foreach (object x in list)
            {
                ParameterValue pv = x as ParameterValue;
                if (pv != null)
                {
                    if (pv.Name.ToUpper() != name)
                        continue;
                    else
                    {
                        // The break is required: removing from a List while a foreach enumerates
                        // it makes the next MoveNext throw.
                        list.Remove((ParameterValueOrFieldReference)x);
                        break;
                    }
                }
                else
                {
                    ParameterFieldReference pfr = x as ParameterFieldReference;
                    if (pfr != null)
                    {
                        if (pfr.ParameterName.ToUpper() == name)
                        {
                            list.Remove((ParameterValueOrFieldReference)x);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recreates any missing part of the plan so the query text can be stored even if
        /// LoadDataRetrievalPlan never supplied one; a missing data source becomes an empty
        /// DataSourceReference.
        /// </summary>
        internal void SaveSettings()
        {
			// Initialization
            if (this.reportDataRetrievalPlan == null)
                this.reportDataRetrievalPlan = new DataRetrievalPlan();
            if (this.reportDataRetrievalPlan.DataSet == null)
                this.reportDataRetrievalPlan.DataSet = new DataSetDefinition();
            if (this.reportDataRetrievalPlan.DataSet.Query == null)
                this.reportDataRetrievalPlan.DataSet.Query = new QueryDefinition();
			if (this.reportDataRetrievalPlan.Item == null)
				this.reportDataRetrievalPlan.Item = new DataSourceReference();

            // Query
			this.reportDataRetrievalPlan.DataSet.Query.CommandText = tbQuery.Text;


			// Delivery Settings
			if (subscriptionItem.DeliverySettingsParameters == null)
				subscriptionItem.DeliverySettingsParameters = new Dictionary<string, ParameterFieldReference>();

			// pvs and subscriptionItem.DeliverySettingsParameters are the same dictionary, so the
			// Clear below empties pvs too and the following Adds rebuild it from scratch.
			var pvs = subscriptionItem.DeliverySettingsParameters;

			subscriptionItem.DeliverySettingsParameters.Clear();

			// Index 0 is always the translated "None" entry added by SetFieldMapping, so only a
			// real field alias (index 1 or higher) produces a mapping; a setting left at None is
			// simply absent from the dictionary.
			if (cmbToSetting.SelectedIndex > 0)			 //To
				pvs.Add("TO", new ParameterFieldReference { ParameterName = "TO", FieldAlias = cmbToSetting.SelectedItem.ToString() });
			if (cmbCCSetting.SelectedIndex > 0)			//cc
				pvs.Add("CC", new ParameterFieldReference { ParameterName = "CC", FieldAlias = cmbCCSetting.SelectedItem.ToString() });
			if (cmbBCCSetting.SelectedIndex > 0)			//bcc
				pvs.Add("BCC", new ParameterFieldReference { ParameterName = "BCC", FieldAlias = cmbBCCSetting.SelectedItem.ToString() });
			if (cmbReplyToSetting.SelectedIndex > 0)			//ReplyTo
				pvs.Add("ReplyTo", new ParameterFieldReference { ParameterName = "ReplyTo", FieldAlias = cmbReplyToSetting.SelectedItem.ToString() });
			if (cmbIncludeReportSetting.SelectedIndex > 0)			//IncludeReport
				pvs.Add("IncludeReport", new ParameterFieldReference { ParameterName = "IncludeReport", FieldAlias = cmbIncludeReportSetting.SelectedItem.ToString() });
			if (cmbRenderFormatSetting.SelectedIndex > 0)			//RenderFormat
				pvs.Add("RenderFormat", new ParameterFieldReference { ParameterName = "RenderFormat", FieldAlias = cmbRenderFormatSetting.SelectedItem.ToString() });
			if (cmbPrioritySetting.SelectedIndex > 0)			//Priority
				pvs.Add("Priority", new ParameterFieldReference { ParameterName = "Priority", FieldAlias = cmbPrioritySetting.SelectedItem.ToString() });
			if (cmbSubjectSetting.SelectedIndex > 0)			//Subject
				pvs.Add("Subject", new ParameterFieldReference { ParameterName = "Subject", FieldAlias = cmbSubjectSetting.SelectedItem.ToString() });
			if (cmbCommentSetting.SelectedIndex > 0)			//Comment
				pvs.Add("Comment", new ParameterFieldReference { ParameterName = "Comment", FieldAlias = cmbCommentSetting.SelectedItem.ToString() });
			if (cmbIncludeLinkSetting.SelectedIndex > 0)			//IncludeLink
				pvs.Add("IncludeLink", new ParameterFieldReference { ParameterName = "IncludeLink", FieldAlias = cmbIncludeLinkSetting.SelectedItem.ToString() });

			// Flags that the dictionary now reflects the user's choices, even when every setting
			// is None and it is empty.
			subscriptionItem.DeliverySettingsParametersSaved = true;
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// Lets the user pick a Datasource item from the report tree and stores its path as a
        /// shared data source reference in the plan.
        /// </summary>
        private void btSelectDatasource_Click(object sender, RoutedEventArgs e)
        {
            // Get a list of Datasources
            var dsList = ReportsHelper.RootItem.FindAllChildren(x => x.Type == ReportTreeItemType.Datasource, true);

            // Create and populate Selector
            var selector = new ItemSelector();
            selector.SelectorMemberPath = "DisplayName";
            selector.FirstRowLabel = TalteVo.Translate("rsPath", "Path") + ":";
            selector.FirstRowMemberPath = "Path";
            selector.SecondRowLabel = TalteVo.Translate("rsSource", "Source") + ":";
            selector.SecondRowMemberPath = TalteVo.Translate("rsDescription", "Description") + ":";
            selector.ItemsSource = dsList;

            // Create window and subscribe Selector events
            var wnd = selector.CreateWindow(TalteVo.Translate("rsSelectDatasource", "Select Datasource"),
                null, 600, 400, RadWindowEx.SystemButtons.Close);
            // CreateWindow may return null, in which case no handlers are attached and nothing is
            // shown.
            if (wnd == null)
                return;
            // On selection the window is closed whether or not the selected item is a
            // ReportTreeItem, so a non-tree item closes the dialog without changing the data
            // source.
            selector.ItemSelected += (s1, e1) =>
            {
                wnd.ProgressWindow.Hide();
                var rti = selector.SelectedItem as ReportTreeItem;
                if (rti != null)
                {
                    // An embedded DataSourceDefinition, or no data source at all, is replaced by a
                    // new reference; after these two checks the cast below only fails if Item is
                    // some other type.
                    if (this.reportDataRetrievalPlan.Item is DataSourceDefinition)
                        this.reportDataRetrievalPlan.Item = new DataSourceReference();
                    if (this.reportDataRetrievalPlan.Item == null)
                        this.reportDataRetrievalPlan.Item = new DataSourceReference();
                    ((DataSourceReference)this.reportDataRetrievalPlan.Item).Reference = rti.Path;
                    tbDatasource.Text = rti.Path;
                }
                wnd.Close();
            };
            selector.btnClose.Click += (s1, e1) => wnd.Close();

            // display the window
            wnd.ShowDialog();
        }

        /// <summary>
        /// Sends the current query text and data source to the server to learn the result fields,
        /// then refreshes every combo box with them.
        /// </summary>
        private void btGetFields_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing is sent while either the query box or the datasource box is empty.
                if (string.IsNullOrEmpty(this.tbQuery.Text) || string.IsNullOrEmpty(tbDatasource.Text))
                    return;

                // Resets any earlier progress state so the SetProgress(true) below is not ignored
                // by its guard.
                SetProgress(false);

                if (this.reportDataRetrievalPlan.DataSet == null)
                    this.reportDataRetrievalPlan.DataSet = new DataSetDefinition();
                if (this.reportDataRetrievalPlan.DataSet.Query == null)
                    this.reportDataRetrievalPlan.DataSet.Query = new QueryDefinition();
                // The query box text is copied into the plan first because PrepareQuery receives
                // the plan's DataSet, not the text box.
                this.reportDataRetrievalPlan.DataSet.Query.CommandText = tbQuery.Text;

                var ds = new DataSource { Item = this.reportDataRetrievalPlan.Item };
                {
                    SetProgress(true);
                    var helper = new ReportsHelperSSRS();
                    // The completion handler is attached before PrepareQuery is called so the
                    // result cannot be missed.
                    helper.PrepareQueryCompleted += (s1, e1) =>
                    {
                        try
                        {
                            SetProgress(false);
                            if (e1.Error != null)
                                MessageWindow.ShowError(e1.Error, "Prepare Query");
                            else
                            {
                                // Prepare fields
                                var dsd = e1.Result.Result;
                                // The server's DataSetDefinition replaces the plan's dataset
                                // whole, so its field list and query are whatever the server
                                // returns.
                                this.reportDataRetrievalPlan.DataSet = dsd;
                                SetFieldMapping(dsd);
                            }
                        }
                        catch (Exception ex)
                        {
                            SetProgress(false);
                            MessageWindow.ShowError(ex, "Prepare Query");
                        }
                    };
                    // The outer catch only sees exceptions raised while starting the request;
                    // failures reported by the server arrive through e1.Error in the handler
                    // above.
                    helper.PrepareQuery(ds, this.reportDataRetrievalPlan.DataSet, null);
                }

            }
            catch (Exception ex)
            {
                SetProgress(false);
                MessageWindow.ShowInformation(ex.Message, null);
            }
        }

        /// <summary>
        /// Shows or hides the progress overlay and blocks input to LayoutRoot while it is visible;
        /// calls from a non-UI thread are re-posted to the dispatcher and this call returns at
        /// once.
        /// </summary>
        public void SetProgress(bool bShow)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action<bool>(SetProgress), bShow);
                return;
            }
            // Returns when LayoutRoot is null, and also when the bar is already in the requested
            // state, so repeated calls with the same value do nothing.
            if (this.LayoutRoot == null)
                return;
            if (brProgressBar.Visibility == Visibility.Visible && bShow)
                return;
            if (brProgressBar.Visibility == Visibility.Collapsed && !bShow)
                return;
            if (bShow)
            {
                LayoutRoot.Cursor = Cursors.Wait;
                LayoutRoot.IsHitTestVisible = false;
                brProgressBar.Visibility = Visibility.Visible;
                brProgressBar.Measure(new Size(ActualWidth, ActualHeight));
                // Horizontally centred; vertically the centred offset is divided by 1.618, placing
                // the bar above centre (LayoutRoot 500 high, bar 100 gives 400 / 2 / 1.618 ≈ 123.6
                // instead of 200).
                Canvas.SetTop(brProgressBar, (LayoutRoot.ActualHeight - brProgressBar.DesiredSize.Height) / 2 / 1.618);
                Canvas.SetLeft(brProgressBar, (LayoutRoot.ActualWidth - brProgressBar.DesiredSize.Width) / 2);
            }
            else
            {
                LayoutRoot.Cursor = null;
                LayoutRoot.IsHitTestVisible = true;
                brProgressBar.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Rebuilds the eleven combo boxes from the dataset's fields: each gets "None" at index 0,
        /// then every field alias in order, and any setting already stored on the subscription
        /// reselects its alias.
        /// </summary>
        private void SetFieldMapping(DataSetDefinition dsd)
        {
            cmbToSetting.Items.Clear();
            cmbCCSetting.Items.Clear();
            cmbBCCSetting.Items.Clear();
            cmbReplyToSetting.Items.Clear();
            cmbIncludeReportSetting.Items.Clear();
            cmbRenderFormatSetting.Items.Clear();
            cmbPrioritySetting.Items.Clear();
            cmbSubjectSetting.Items.Clear();
            cmbCommentSetting.Items.Clear();
            cmbIncludeLinkSetting.Items.Clear();
            cmbReport.Items.Clear();

            // The None entry at index 0 is what SaveSettings treats as no mapping.
            string none = TalteVo.Translate("rsNone", "None");
            cmbToSetting.Items.Add(none);
            cmbCCSetting.Items.Add(none);
            cmbBCCSetting.Items.Add(none);
            cmbReplyToSetting.Items.Add(none);
            cmbIncludeReportSetting.Items.Add(none);
            cmbRenderFormatSetting.Items.Add(none);
            cmbPrioritySetting.Items.Add(none);
            cmbSubjectSetting.Items.Add(none);
            cmbCommentSetting.Items.Add(none);
            cmbIncludeLinkSetting.Items.Add(none);
            cmbReport.Items.Add(none);

            cmbToSetting.SelectedIndex = 0;
            cmbCCSetting.SelectedIndex = 0;
            cmbBCCSetting.SelectedIndex = 0;
            cmbReplyToSetting.SelectedIndex = 0;
            cmbIncludeReportSetting.SelectedIndex = 0;
            cmbRenderFormatSetting.SelectedIndex = 0;
            cmbPrioritySetting.SelectedIndex = 0;
            cmbSubjectSetting.SelectedIndex = 0;
            cmbCommentSetting.SelectedIndex = 0;
            cmbIncludeLinkSetting.SelectedIndex = 0;
            cmbReport.SelectedIndex = 0;

			// Delivery Settings
			var map = new Dictionary<ComboBox, string>();

			// Existing mappings come from the subscription instance, not from
			// DeliverySettingsParameters; a Subscription without delivery settings gets an empty
			// ExtensionSettings assigned as a side effect.
			var sc = subscriptionItem.Instance as Subscription;
			ExtensionSettings sett = null;
			if (sc != null && sc.DeliverySettings == null)
				sc.DeliverySettings = new ExtensionSettings();
			if (sc != null)
				sett = sc.DeliverySettings;
			if (sett != null && sett.ParameterValues != null)
				foreach (object x in sett.ParameterValues)
				{
					var pfr = x as ParameterFieldReference;
					if (pfr != null)
					{
						// Parameter names are upper-cased so "ReplyTo" and "REPLYTO" match the
						// same combo; two references whose names differ only in case would make
						// map.Add throw an ArgumentException.
						switch (pfr.ParameterName.ToUpper())
						{
							case "TO":
								map.Add(cmbToSetting, pfr.FieldAlias); break;
							case "CC":
								map.Add(cmbCCSetting, pfr.FieldAlias); break;
							case "BCC":
								map.Add(cmbBCCSetting, pfr.FieldAlias); break;
							case "REPLYTO":
								map.Add(cmbReplyToSetting, pfr.FieldAlias); break;
							case "INCLUDEREPORT":
								map.Add(cmbIncludeReportSetting, pfr.FieldAlias); break;
							case "RENDERFORMAT":
								map.Add(cmbRenderFormatSetting, pfr.FieldAlias); break;
							case "PRIORITY":
								map.Add(cmbPrioritySetting, pfr.FieldAlias); break;
							case "SUBJECT":
								map.Add(cmbSubjectSetting, pfr.FieldAlias); break;
							case "COMMENT":
								map.Add(cmbCommentSetting, pfr.FieldAlias); break;
							case "INCLUDELINK":
								map.Add(cmbIncludeLinkSetting, pfr.FieldAlias); break;
							case "REPORT":
								map.Add(cmbReport, pfr.FieldAlias); break;
						}
					}
				}



            // Populate results fields
            if (dsd.Fields != null)
            {
                // Each alias is appended to every combo and selected where it equals the stored
                // alias by case-sensitive string comparison; with fields Email and Name and To
                // mapped to "Email", cmbToSetting holds None, Email, Name with index 1 selected.
                foreach (Field f in dsd.Fields)
                {
                    // A stored alias not among the returned fields leaves that combo at index 0,
                    // so a later SaveSettings drops that mapping.
                    cmbToSetting.Items.Add(f.Alias);
                    if (map.ContainsKey(cmbToSetting) && map[cmbToSetting] == f.Alias)
                        cmbToSetting.SelectedIndex = cmbToSetting.Items.Count - 1;

                    cmbCCSetting.Items.Add(f.Alias); 
                    if (map.ContainsKey(cmbCCSetting) && map[cmbCCSetting] == f.Alias)
                        cmbCCSetting.SelectedIndex = cmbCCSetting.Items.Count - 1;

                    cmbBCCSetting.Items.Add(f.Alias);
                    if (map.ContainsKey(cmbBCCSetting) && map[cmbBCCSetting] == f.Alias)
                        cmbBCCSetting.SelectedIndex = cmbBCCSetting.Items.Count - 1;

                    cmbReplyToSetting.Items.Add(f.Alias);
                    if (map.ContainsKey(cmbReplyToSetting) && map[cmbReplyToSetting] == f.Alias)
                        cmbReplyToSetting.SelectedIndex = cmbReplyToSetting.Items.Count - 1;

                    cmbIncludeReportSetting.Items.Add(f.Alias);
                    if (map.ContainsKey(cmbIncludeReportSetting) && map[cmbIncludeReportSetting] == f.Alias)
                        cmbIncludeReportSetting.SelectedIndex = cmbIncludeReportSetting.Items.Count - 1;

                    cmbRenderFormatSetting.Items.Add(f.Alias);
                    if (map.ContainsKey(cmbRenderFormatSetting) && map[cmbRenderFormatSetting] == f.Alias)
                        cmbRenderFormatSetting.SelectedIndex = cmbRenderFormatSetting.Items.Count - 1;

                    cmbPrioritySetting.Items.Add(f.Alias);
                    if (map.ContainsKey(cmbPrioritySetting) && map[cmbPrioritySetting] == f.Alias)
                        cmbPrioritySetting.SelectedIndex = cmbPrioritySetting.Items.Count - 1;

                    cmbSubjectSetting.Items.Add(f.Alias);
                    if (map.ContainsKey(cmbSubjectSetting) && map[cmbSubjectSetting] == f.Alias)
                        cmbSubjectSetting.SelectedIndex = cmbSubjectSetting.Items.Count - 1;

                    cmbCommentSetting.Items.Add(f.Alias);
                    if (map.ContainsKey(cmbCommentSetting) && map[cmbCommentSetting] == f.Alias)
                        cmbCommentSetting.SelectedIndex = cmbCommentSetting.Items.Count - 1;

                    cmbIncludeLinkSetting.Items.Add(f.Alias);
                    if (map.ContainsKey(cmbIncludeLinkSetting) && map[cmbIncludeLinkSetting] == f.Alias)
                        cmbIncludeLinkSetting.SelectedIndex = cmbIncludeLinkSetting.Items.Count - 1;

                    // cmbReport is filled and preselected the same way as the other combos but is
                    // not read by SaveSettings.
                    cmbReport.Items.Add(f.Alias);
                    if (map.ContainsKey(cmbReport) && map[cmbReport] == f.Alias)
                        cmbReport.SelectedIndex = cmbReport.Items.Count - 1;
                }
            }
        }

        private void btCancelRequest_Click(object sender, RoutedEventArgs e)
        {
            
        }

        #endregion Events
    }
}
