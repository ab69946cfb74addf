/*
 * Loads the editor's XAML layout once, then stores each named element in its matching field.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SilverlightBI
{
    /// <summary>Loads the editor's elements (SubscriptionsEditor.xaml) and finds the fields SubscriptionsEditor.cs declares for them.</summary>
    public partial class SubscriptionsEditor
    {
        public void InitializeComponent()
        {
            if (_contentLoaded) return;
            _contentLoaded = true;
            Application.LoadComponent(this, new Uri("/SilverlightBI;component/SubscriptionsEditor.xaml", UriKind.Relative));
            this.LayoutRoot = (Grid)this.FindName("LayoutRoot");
            this.lstSubscriptions = (ListBox)this.FindName("lstSubscriptions");
            this.grdSubscriptionDetails = (Grid)this.FindName("grdSubscriptionDetails");
            this.lbReportPath = (TextBlock)this.FindName("lbReportPath");
            this.tbReportPath = (TextBlock)this.FindName("tbReportPath");
            this.lbStatus = (TextBlock)this.FindName("lbStatus");
            this.tbStatus = (TextBlock)this.FindName("tbStatus");
            this.lbDeliveryOptions = (TextBlock)this.FindName("lbDeliveryOptions");
            this.lbSubscriptionDesc = (TextBlock)this.FindName("lbSubscriptionDesc");
            this.tbSubscriptionDesc = (TextBox)this.FindName("tbSubscriptionDesc");
            this.lbDeliveredBy = (TextBlock)this.FindName("lbDeliveredBy");
            this.cbDeliveredBy = (ComboBox)this.FindName("cbDeliveredBy");
            this.grdEmailSettings = (Grid)this.FindName("grdEmailSettings");
            this.lbTo = (TextBlock)this.FindName("lbTo");
            this.tbTo = (TextBox)this.FindName("tbTo");
            this.lbCc = (TextBlock)this.FindName("lbCc");
            this.tbCc = (TextBox)this.FindName("tbCc");
            this.lbBcc = (TextBlock)this.FindName("lbBcc");
            this.tbBcc = (TextBox)this.FindName("tbBcc");
            this.lbEmailInfo = (TextBlock)this.FindName("lbEmailInfo");
            this.lbReplyTo = (TextBlock)this.FindName("lbReplyTo");
            this.tbReplyTo = (TextBox)this.FindName("tbReplyTo");
            this.lbSubject = (TextBlock)this.FindName("lbSubject");
            this.tbSubject = (TextBox)this.FindName("tbSubject");
            this.chkIncludeReport = (CheckBox)this.FindName("chkIncludeReport");
            this.lbEmailRenderFormat = (TextBlock)this.FindName("lbEmailRenderFormat");
            this.cbEmailRenderFormat = (ComboBox)this.FindName("cbEmailRenderFormat");
            this.chkIncludeLink = (CheckBox)this.FindName("chkIncludeLink");
            this.lbPriority = (TextBlock)this.FindName("lbPriority");
            this.cbPriority = (ComboBox)this.FindName("cbPriority");
            this.lbComment = (TextBlock)this.FindName("lbComment");
            this.tbComment = (TextBox)this.FindName("tbComment");
            this.grdFileSettings = (Grid)this.FindName("grdFileSettings");
            this.lbFileName = (TextBlock)this.FindName("lbFileName");
            this.tbFileName = (TextBox)this.FindName("tbFileName");
            this.chkAddFileExtension = (CheckBox)this.FindName("chkAddFileExtension");
            this.lbPath = (TextBlock)this.FindName("lbPath");
            this.tbPath = (TextBox)this.FindName("tbPath");
            this.lbFileRenderFormat = (TextBlock)this.FindName("lbFileRenderFormat");
            this.cbFileRenderFormat = (ComboBox)this.FindName("cbFileRenderFormat");
            this.lbCredentials = (TextBlock)this.FindName("lbCredentials");
            this.lbUserName = (TextBlock)this.FindName("lbUserName");
            this.tbUserName = (TextBox)this.FindName("tbUserName");
            this.lbPassword = (TextBlock)this.FindName("lbPassword");
            this.tbPassword = (PasswordBox)this.FindName("tbPassword");
            this.lbOverwriteOptions = (TextBlock)this.FindName("lbOverwriteOptions");
            this.chkOverwrite = (RadioButton)this.FindName("chkOverwrite");
            this.chkNoOverwrite = (RadioButton)this.FindName("chkNoOverwrite");
            this.chkIncrement = (RadioButton)this.FindName("chkIncrement");
            this.grdBusinessRulesEditor = (Grid)this.FindName("grdBusinessRulesEditor");
            this.lbReportDeliveryCondition = (TextBlock)this.FindName("lbReportDeliveryCondition");
            this.spBusinessRuleType = (StackPanel)this.FindName("spBusinessRuleType");
            this.rbBusinessRuleNone = (RadioButton)this.FindName("rbBusinessRuleNone");
            this.rbBusinessRuleStatement = (RadioButton)this.FindName("rbBusinessRuleStatement");
            this.rbBusinessRuleReport = (RadioButton)this.FindName("rbBusinessRuleReport");
            this.spBusinessRuleStatement = (Grid)this.FindName("spBusinessRuleStatement");
            this.btSelectDataSource = (Button)this.FindName("btSelectDataSource");
            this.tbBusinessRuleDataSource = (TextBox)this.FindName("tbBusinessRuleDataSource");
            this.btBusinessRuleStatement = (Button)this.FindName("btBusinessRuleStatement");
            this.btClearDataSource = (Button)this.FindName("btClearDataSource");
            this.btTestBusinessRuleStatement = (Button)this.FindName("btTestBusinessRuleStatement");
            this.tbBusinessRuleStatement = (TextBox)this.FindName("tbBusinessRuleStatement");
            this.tbBusinessRuleColumn = (TextBox)this.FindName("tbBusinessRuleColumn");
            this.spBusinessRuleReport = (Grid)this.FindName("spBusinessRuleReport");
            this.btSelectReport = (Button)this.FindName("btSelectReport");
            this.tbBusinessRuleReport = (TextBox)this.FindName("tbBusinessRuleReport");
            this.btClearReport = (Button)this.FindName("btClearReport");
            this.btTestBusinessRuleReport = (Button)this.FindName("btTestBusinessRuleReport");
            this.grdSubscriptionProcessingOptions = (Grid)this.FindName("grdSubscriptionProcessingOptions");
            this.lbDeliveryOptions3 = (TextBlock)this.FindName("lbDeliveryOptions3");
            this.lbDeliveryOptions5 = (TextBlock)this.FindName("lbDeliveryOptions5");
            this.rdoReportRefreshed = (RadioButton)this.FindName("rdoReportRefreshed");
            this.spnlCustomSchedule = (StackPanel)this.FindName("spnlCustomSchedule");
            this.rdoCustomSchedule = (RadioButton)this.FindName("rdoCustomSchedule");
            this.btnCustomSchedule = (Button)this.FindName("btnCustomSchedule");
            this.lbCustomScheduleDesc = (TextBlock)this.FindName("lbCustomScheduleDesc");
            this.spnlSharedSchedule = (StackPanel)this.FindName("spnlSharedSchedule");
            this.rdoSharedSchedule = (RadioButton)this.FindName("rdoSharedSchedule");
            this.cbSharedSchedule = (ComboBox)this.FindName("cbSharedSchedule");
            this.btnSharedSchedule = (Button)this.FindName("btnSharedSchedule");
            this.lbSharedScheduleDesc = (TextBlock)this.FindName("lbSharedScheduleDesc");
            this.ctrlValidationSummary = (ValidationSummary)this.FindName("ctrlValidationSummary");
            this.btnValidate = (Button)this.FindName("btnValidate");
            this.btnReportParameters = (Button)this.FindName("btnReportParameters");
            this.btnDataDrivenParameters = (Button)this.FindName("btnDataDrivenParameters");
            this.btnCancel = (Button)this.FindName("btnCancel");
            this.btnSave = (Button)this.FindName("btnSave");
            this.btnRefresh = (Button)this.FindName("btnRefresh");
            this.btnRun = (Button)this.FindName("btnRun");
            this.btnDelete = (Button)this.FindName("btnDelete");
            this.btnEdit = (Button)this.FindName("btnEdit");
            this.btnCreateNew = (Button)this.FindName("btnCreateNew");
            this.btnCreateNewDataDriven = (Button)this.FindName("btnCreateNewDataDriven");
            this.btnClose = (Button)this.FindName("btnClose");
            this.ProgressBarCanvas = (Canvas)this.FindName("ProgressBarCanvas");
            this.brProgressBar = (Border)this.FindName("brProgressBar");
            this.tbCallbackText = (TextBlock)this.FindName("tbCallbackText");
            this.btnCancelRequest = (Button)this.FindName("btnCancelRequest");
        }
    }
}
