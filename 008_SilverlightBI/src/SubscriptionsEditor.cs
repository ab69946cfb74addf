/*
 * Holds the mode state and lookup tables behind a subscription editor control. Setting Mode
 * recomputes three boolean flags, and setting any flag to true pushes the matching mode back into
 * Mode. Each setter raises PropertyChanged only when its value actually changes, which is also
 * what stops these cross-updates from looping. RenderFormats chooses one of several static format
 * dictionaries from the kind of subscription bound to the details grid and from the application's
 * storage setting. The static constructor fills those dictionaries and the priority table once for
 * the whole type; the many internal fields are the control's named UI elements.
 */
namespace SilverlightBI
{
    using TeltaTia;
    using SilverlightBI.EMailService;
    using SilverlightBI.Helpers;
    using SilverlightBI.Library;
    using SilverlightSSRS.ReportService;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Controls;

    public partial class SubscriptionsEditor : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for Mode; kept in step with the IsNoneMode, IsEditMode and IsCreateMode
        /// flags through their setters.
        /// </summary>
        private SubscriptionsEditorModeEnum _Mode;
        private bool _IsInEditMode;
        private bool _IsInCreateMode;
        private bool _CanCreateSchedule;
        private ICollection Subscriptions;
        /// <summary>
        /// Static, so one schedule collection is shared by every instance of the editor.
        /// </summary>
        public static ICollection Schedules;
        private string FullUserName;
        private string ShortUserName;
        private ReportTreeItem FilteredReport;
        /// <summary>
        /// The static constructor adds nothing to this dictionary; RenderFormats returns it as the
        /// fallback whenever no format list applies.
        /// </summary>
        private static Dictionary<string, string> _emptyRenderFormats = new Dictionary<string, string>();
        /// <summary>
        /// Keys are render format names and values are the translated display texts; filled once in
        /// the static constructor.
        /// </summary>
        private static Dictionary<string, string> _ssrsRenderFormats = new Dictionary<string, string>();
        private static Dictionary<string, string> _ssasRenderFormats = new Dictionary<string, string>();
        /// <summary>
        /// Priority table keyed by the names NORMAL, LOW and HIGH, with translated display text as
        /// values.
        /// </summary>
        private static Dictionary<string, string> _priorities = new Dictionary<string, string>();
        /// <summary>
        /// Execution setting for this editor; it starts as SnapshotOnSchedule.
        /// </summary>
        private SilverlightSSRS.ReportService.ExecutionSettingEnum ExecType = SilverlightSSRS.ReportService.ExecutionSettingEnum.SnapshotOnSchedule;
        internal Grid LayoutRoot;
        internal ListBox lstSubscriptions;
        internal Grid grdSubscriptionDetails;
        internal TextBlock lbReportPath;
        internal TextBlock tbReportPath;
        internal TextBlock lbStatus;
        internal TextBlock tbStatus;
        internal TextBlock lbDeliveryOptions;
        internal TextBlock lbSubscriptionDesc;
        internal TextBox tbSubscriptionDesc;
        internal TextBlock lbDeliveredBy;
        internal ComboBox cbDeliveredBy;
        internal Grid grdEmailSettings;
        internal TextBlock lbTo;
        internal TextBox tbTo;
        internal TextBlock lbCc;
        internal TextBox tbCc;
        internal TextBlock lbBcc;
        internal TextBox tbBcc;
        internal TextBlock lbEmailInfo;
        internal TextBlock lbReplyTo;
        internal TextBox tbReplyTo;
        internal TextBlock lbSubject;
        internal TextBox tbSubject;
        internal CheckBox chkIncludeReport;
        internal TextBlock lbEmailRenderFormat;
        internal ComboBox cbEmailRenderFormat;
        internal CheckBox chkIncludeLink;
        internal TextBlock lbPriority;
        internal ComboBox cbPriority;
        internal TextBlock lbComment;
        internal TextBox tbComment;
        internal Grid grdFileSettings;
        internal TextBlock lbFileName;
        internal TextBox tbFileName;
        internal CheckBox chkAddFileExtension;
        internal TextBlock lbPath;
        internal TextBox tbPath;
        internal TextBlock lbFileRenderFormat;
        internal ComboBox cbFileRenderFormat;
        internal TextBlock lbCredentials;
        internal TextBlock lbUserName;
        internal TextBox tbUserName;
        internal TextBlock lbPassword;
        internal PasswordBox tbPassword;
        internal TextBlock lbOverwriteOptions;
        internal RadioButton chkOverwrite;
        internal RadioButton chkNoOverwrite;
        internal RadioButton chkIncrement;
        internal Grid grdBusinessRulesEditor;
        internal TextBlock lbReportDeliveryCondition;
        internal StackPanel spBusinessRuleType;
        internal RadioButton rbBusinessRuleNone;
        internal RadioButton rbBusinessRuleStatement;
        internal RadioButton rbBusinessRuleReport;
        internal Grid spBusinessRuleStatement;
        internal Button btSelectDataSource;
        internal TextBox tbBusinessRuleDataSource;
        internal Button btBusinessRuleStatement;
        internal Button btClearDataSource;
        internal Button btTestBusinessRuleStatement;
        internal TextBox tbBusinessRuleStatement;
        internal TextBox tbBusinessRuleColumn;
        internal Grid spBusinessRuleReport;
        internal Button btSelectReport;
        internal TextBox tbBusinessRuleReport;
        internal Button btClearReport;
        internal Button btTestBusinessRuleReport;
        internal Grid grdSubscriptionProcessingOptions;
        internal TextBlock lbDeliveryOptions3;
        internal TextBlock lbDeliveryOptions5;
        internal RadioButton rdoReportRefreshed;
        internal StackPanel spnlCustomSchedule;
        internal RadioButton rdoCustomSchedule;
        internal Button btnCustomSchedule;
        internal TextBlock lbCustomScheduleDesc;
        internal StackPanel spnlSharedSchedule;
        internal RadioButton rdoSharedSchedule;
        internal ComboBox cbSharedSchedule;
        internal Button btnSharedSchedule;
        internal TextBlock lbSharedScheduleDesc;
        internal ValidationSummary ctrlValidationSummary;
        internal Button btnValidate;
        internal Button btnReportParameters;
        internal Button btnDataDrivenParameters;
        internal Button btnCancel;
        internal Button btnSave;
        internal Button btnRefresh;
        internal Button btnRun;
        internal Button btnDelete;
        internal Button btnEdit;
        internal Button btnCreateNew;
        internal Button btnCreateNewDataDriven;
        internal Button btnClose;
        internal Canvas ProgressBarCanvas;
        internal Border brProgressBar;
        internal TextBlock tbCallbackText;
        internal Button btnCancelRequest;
        private bool _contentLoaded;

        /// <summary>
        /// Gives outside code access to the close button, which is otherwise internal.
        /// </summary>
        public Button CloseButton
        {
            get
            {
                return this.btnClose;
            }
        }

        public SubscriptionsEditorModeEnum Mode
        {
            get
            {
                return this._Mode;
            }
            set
            {
                // The equality guard ends the round trip between Mode and the flags. For example,
                // setting Mode to Edit sets IsEditMode to true, whose setter assigns Edit again;
                // that value is now equal, so nothing more happens.
                if (!object.Equals(this._Mode, value))
                {
                    this._Mode = value;
                    // PropertyChanged for Mode is raised before the flags are recomputed, so a
                    // listener that reads the flags at that moment still sees their old values.
                    this.RaisePropertyChanged("Mode");
                    this.IsNoneMode = this._Mode == SubscriptionsEditorModeEnum.None;
                    this.IsEditMode = this._Mode == SubscriptionsEditorModeEnum.Edit;
                    // Both Create and CreateDataDriven count as create mode, so IsCreateMode alone
                    // cannot tell them apart; read Mode for that.
                    this.IsCreateMode = (this._Mode == SubscriptionsEditorModeEnum.Create) || (this._Mode == SubscriptionsEditorModeEnum.CreateDataDriven);
                }
            }
        }

        public bool IsNoneMode
        {
            get
            {
                return this._IsNoneMode;
            }
            set
            {
                if (!object.Equals(this._IsNoneMode, value))
                {
                    this._IsNoneMode = value;
                    this.RaisePropertyChanged("IsNoneMode");
                    // Only a true value drives Mode. Setting a flag to false leaves Mode
                    // unchanged, so it can still hold None while IsNoneMode reads false.
                    if (value)
                    {
                        this.Mode = SubscriptionsEditorModeEnum.None;
                    }
                }
            }
        }

        public bool IsEditMode
        {
            get
            {
                return this._IsInEditMode;
            }
            set
            {
                if (!object.Equals(this._IsInEditMode, value))
                {
                    this._IsInEditMode = value;
                    this.RaisePropertyChanged("IsEditMode");
                    if (value)
                    {
                        // Switching to Edit makes the Mode setter clear IsNoneMode and
                        // IsCreateMode.
                        this.Mode = SubscriptionsEditorModeEnum.Edit;
                    }
                }
            }
        }

        public bool IsCreateMode
        {
            get
            {
                return this._IsInCreateMode;
            }
            set
            {
                if (!object.Equals(this._IsInCreateMode, value))
                {
                    this._IsInCreateMode = value;
                    this.RaisePropertyChanged("IsCreateMode");
                    if (value)
                    {
                        // If Mode is already CreateDataDriven it is kept. Any other mode falls
                        // back to plain Create; for example, from Edit the result is Create, and
                        // IsEditMode is then cleared through the Mode setter.
                        if (ComparableExtensions.IsNotIn<SubscriptionsEditorModeEnum>(this.Mode, new SubscriptionsEditorModeEnum[] { SubscriptionsEditorModeEnum.Create, SubscriptionsEditorModeEnum.CreateDataDriven }))
                        {
                            this.Mode = SubscriptionsEditorModeEnum.Create;
                        }
                    }
                }
            }
        }

        public bool CanCreateSchedule
        {
            get
            {
                return this._CanCreateSchedule;
            }
            set
            {
                if (!object.Equals(this._CanCreateSchedule, value))
                {
                    this._CanCreateSchedule = value;
                    this.RaisePropertyChanged("CanCreateSchedule");
                }
            }
        }

        /// <summary>
        /// Returns the format list for the subscription currently bound to the details grid, for
        /// use by the email and file format combo boxes.
        /// </summary>
        private Dictionary<string, string> RenderFormats
        {
            get
            {
                // The details grid's DataContext is expected to be a SubscriptionItem; anything
                // else, or no context, gives the empty list.
                SubscriptionItem dataContext = this.grdSubscriptionDetails.DataContext as SubscriptionItem;
                if (dataContext == null)
                {
                    return _emptyRenderFormats;
                }
                // A Reporting Services subscription always gets the full SSRS list, whatever the
                // storage setting.
                if (dataContext.Instance is SilverlightSSRS.ReportService.Subscription)
                {
                    return _ssrsRenderFormats;
                }
                if (dataContext.Instance is SubscriptionEntity)
                {
                    SubscriptionEntity instance = dataContext.Instance as SubscriptionEntity;
                    if (instance == null)
                    {
                        return _emptyRenderFormats;
                    }
                    // Path.GetExtension returns an empty string for a path with no extension.
                    // "/Sales/Q1" gives "" and the SSRS list; "/Cubes/x.asr" gives ".asr" and the
                    // SSAS list.
                    string extension = System.IO.Path.GetExtension(instance.Path);
                    if (App.TheApp.IsReportServerStorage)
                    {
                        if (string.IsNullOrEmpty(extension))
                        {
                            return _ssrsRenderFormats;
                        }
                        // The comparison is ordinal and case-sensitive, so ".ASR" or any other
                        // extension falls through to the empty list under report server storage.
                        if (string.Equals(extension, ".asr"))
                        {
                            return _ssasRenderFormats;
                        }
                    }
                    else if (App.TheApp.IsSQLServerStorage)
                    {
                        // With SQL Server storage every SubscriptionEntity gets the SSAS list,
                        // whatever its extension.
                        return _ssasRenderFormats;
                    }
                }
                // Reached when the bound instance is neither subscription type, or when neither
                // storage branch picked a list.
                return _emptyRenderFormats;
            }
        }

        /// <summary>
        /// Runs once, before the first use of the type. Display texts come from TalteVo.Translate,
        /// called with a resource key and an English text.
        /// </summary>
        static SubscriptionsEditor()
        {
            // The SSRS list holds eight formats: HTML4.0, MHTML, EXCEL, PDF, IMAGE, WORD, XML and
            // CSV.
            _ssrsRenderFormats.AddSafe<string, string>("HTML4.0", TalteVo.Translate("rsHTMLFormat", "HTML 4.0"));
            _ssrsRenderFormats.AddSafe<string, string>("MHTML", TalteVo.Translate("rsMHTMLFormat", "MHTML (web archive)"));
            _ssrsRenderFormats.AddSafe<string, string>("EXCEL", TalteVo.Translate("rsExcelFormat", "Excel"));
            _ssrsRenderFormats.AddSafe<string, string>("PDF", TalteVo.Translate("rsPDFFormat", "Acrobat (PDF) file"));
            _ssrsRenderFormats.AddSafe<string, string>("IMAGE", TalteVo.Translate("rsTIFFFormat", "TIFF file"));
            _ssrsRenderFormats.AddSafe<string, string>("WORD", TalteVo.Translate("rsWordFormat", "Word"));
            _ssrsRenderFormats.AddSafe<string, string>("XML", TalteVo.Translate("rsXMLFormat", "XML file with report data"));
            _ssrsRenderFormats.AddSafe<string, string>("CSV", TalteVo.Translate("rsCSVFormat", "CSV (comma delimited)"));
            // The SSAS list holds only PDF, HTML and EXCEL. Its HTML key differs from the SSRS key
            // HTML4.0, yet both call Translate with the same rsHTMLFormat key and different
            // English text.
            _ssasRenderFormats.AddSafe<string, string>("PDF", TalteVo.Translate("rsPDFFormat", "Acrobat (PDF) file"));
            _ssasRenderFormats.AddSafe<string, string>("HTML", TalteVo.Translate("rsHTMLFormat", "HTML"));
            _ssasRenderFormats.AddSafe<string, string>("EXCEL", TalteVo.Translate("rsExcelFormat", "Excel"));
            // Priorities are added in the order NORMAL, LOW, HIGH; a Dictionary does not guarantee
            // this order when enumerated.
            _priorities.AddSafe<string, string>("NORMAL", TalteVo.Translate("rsNormal", "Normal"));
            _priorities.AddSafe<string, string>("LOW", TalteVo.Translate("rsLow", "Low"));
            _priorities.AddSafe<string, string>("HIGH", TalteVo.Translate("rsHigh", "High"));
        }
    }
}
