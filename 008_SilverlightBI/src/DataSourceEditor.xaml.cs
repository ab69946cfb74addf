/*
 * Edits a report server data source definition in a form: LoadDataSource fills the controls from a
 * DataSourceDefinition, and SaveDataSource reads them back into the same held object and returns
 * it. The credential radio buttons choose which of two credential grids is shown. CheckForPassword
 * shows the user name and password tips only while stored credentials are selected and a field is
 * blank. The IsLoaded flag is cleared while controls are set in code, so most handlers ignore the
 * events this raises. Caller-visible fields such as DatasourceName, Description, IsHidden and the
 * two "needed" flags are filled only by SaveDataSource.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SilverlightSSRS.ReportService;
using SilverlightBI.Library;

namespace SilverlightBI
{
    public partial class DataSourceEditor : UserControl
    {
        // Standard indicator thas it has fully loaded. Used to prevent premature events.
        private bool IsLoaded = false;

        // Standard indicator to tell routines if data source is new.
        internal bool IsNew = true;

        // Standard variables for currently opened data source.
        internal bool IsHidden = false;
        /// <summary>
        /// Filled by SaveDataSource from the trimmed description box; LoadDataSource does not set
        /// it.
        /// </summary>
        internal string Description = "";
        /// <summary>
        /// Filled by SaveDataSource with the trimmed name after it passes through
        /// Extensions.CheckName.
        /// </summary>
        internal string DatasourceName = "";

        // Indicator telling if the passworld is needed.
        internal bool PasswordNeeded = false;
        /// <summary>
        /// Set by SaveDataSource when stored credentials are chosen and the user name tip is
        /// visible; both flags are reset to false at the start of every save.
        /// </summary>
        internal bool UserNameNeeded = false;

        // Standard variable for the data source definition.
        private DataSourceDefinition dsd = new DataSourceDefinition();

        /// <summary>
        /// Each label is translated with its current XAML text as the fallback passed to
        /// TalteVo.Translate. IsLoaded is set last, so guarded handlers raised during
        /// InitializeComponent do nothing.
        /// </summary>
        public DataSourceEditor()
        {
            // Required to initialize variables
            InitializeComponent();

            // Translates the control visual elements.
            ((TextBlock)this.lbDatasourceName).Text = TalteVo.Translate("rsName", ((TextBlock)this.lbDatasourceName).Text);
            ((TextBlock)this.lbDescription).Text = TalteVo.Translate("rsDescription2", ((TextBlock)this.lbDescription).Text);
            ((CheckBox)this.chkIsHidden).Content = TalteVo.Translate("rsHideInList", (string)((ContentControl)this.chkIsHidden).Content);
            ((CheckBox)this.chkEnabled).Content = TalteVo.Translate("rsEnableDatasource2", (string)((ContentControl)this.chkEnabled).Content);
            ((TextBlock)this.lbDatasourceSourceType).Text = TalteVo.Translate("rsDatasourceType", ((TextBlock)this.lbDatasourceSourceType).Text);
            ((TextBlock)this.lbConnectionString).Text = TalteVo.Translate("rsConnectionString", ((TextBlock)this.lbConnectionString).Text);
            ((TextBlock)this.lbConnectUsing).Text = TalteVo.Translate("rsConnectUsing", ((TextBlock)this.lbConnectUsing).Text);
            ((RadioButton)this.chkPromptCredentials).Content = TalteVo.Translate("rsCredentialsSuppliedByUser", (string)((ContentControl)this.chkPromptCredentials).Content);
            ((TextBlock)this.lbPrompt).Text = TalteVo.Translate("rsDisplayPrompt", ((TextBlock)this.lbPrompt).Text);
            ((TextBox)this.tbPrompt).Text = TalteVo.Translate("rsEnterCredentials", ((TextBox)this.tbPrompt).Text);
            ((CheckBox)this.chkIsWindowsCredentials).Content = TalteVo.Translate("rsUseWindowsCredentials", (string)((ContentControl)this.chkIsWindowsCredentials).Content);
            ((RadioButton)this.chkStoredCredentials).Content = TalteVo.Translate("rsCredentialsSored", (string)((ContentControl)this.chkStoredCredentials).Content);
            ((TextBlock)this.lbUserName).Text = TalteVo.Translate("rsUserName", ((TextBlock)this.lbUserName).Text);
            ((TextBlock)this.lbPassword).Text = TalteVo.Translate("rsPassword", ((TextBlock)this.lbPassword).Text);
            ((CheckBox)this.chkUseWindowsCredentials2).Content = TalteVo.Translate("rsUseWindowsCredentials", (string)((ContentControl)this.chkUseWindowsCredentials2).Content);
            ((CheckBox)this.chkImpersonateUser).Content = TalteVo.Translate("rsImpersonateUser", (string)((ContentControl)this.chkImpersonateUser).Content);
            ((RadioButton)this.chkWindowsIntegratedSecurity).Content = TalteVo.Translate("rsWindowsIntegratedSecurity", (string)((ContentControl)this.chkWindowsIntegratedSecurity).Content);
            ((RadioButton)this.chkCredentialsNotRequired).Content = TalteVo.Translate("rsCredentialsNotRequired", (string)((ContentControl)this.chkCredentialsNotRequired).Content);

            // Sets the tooltips
            ToolTipService.SetToolTip(this.lbPasswordTip, TalteVo.Translate("rsPasswordNeeded", "Please, enter a Password."));
            // Tooltips get a literal English fallback because these controls have no translatable
            // text of their own.
            ToolTipService.SetToolTip(this.lbUserNameTip, TalteVo.Translate("rsEnterUserName", "Please, enter a User Name."));

            // Set the focus
            ((TextBox)this.tbDatasourceName).Focus();

            //Set the flat that it has initialized.
            IsLoaded = true;
        }

        #region Datasource related
        /// <summary>
        /// Fills the form from an existing definition and marks the editor as not new. The
        /// definition object is kept in dsd, so a later SaveDataSource writes into that same
        /// object.
        /// </summary>
        internal void LoadDataSource(DataSourceDefinition dsd, string datasourceName, string description, bool isHidden)
        {

            // Suppresses the guarded Checked and TextChanged handlers while controls are set in
            // code, so they do not re-toggle grids or tips mid-load.
            IsLoaded = false;

            // Loads global variables.
            this.dsd = dsd;
            // An existing data source keeps its name and description: both boxes become read-only,
            // which also silences the blank-name warning in tbDatasourceName_LostFocus.
            this.IsNew = false;
            
            this.tbDatasourceName.Text = datasourceName;
            this.tbDatasourceName.IsReadOnly = true;

            this.tbDescription.Text = description;
            this.tbDescription.IsReadOnly = true;

            this.chkIsHidden.IsChecked = isHidden;
            // When the server did not specify Enabled, the box shows it as enabled, matching the
            // default SaveDataSource uses for an unset box.
            this.chkEnabled.IsChecked = this.dsd.EnabledSpecified ? this.dsd.Enabled : true;

            // Sets the source type
            foreach (ComboBoxItem item in this.cbDatasourceSourceType.Items)
            {
                // Tags and the extension are compared trimmed and upper-cased, so " sql" matches
                // "SQL". Selecting an item raises cbDatasourceSourceType_SelectionChanged, which
                // has no IsLoaded guard and writes a default connection string; the stored string
                // is loaded after this loop, so it wins only because of this order.
                if (item.Tag.ToString().ToUpper().Trim() == dsd.Extension.ToUpper().Trim())
                {
                    this.cbDatasourceSourceType.SelectedItem = item;
                    break;
                }
            }

            // Hides password and UserName tips - Will be activated if DS has them.
            this.tbPassword.Password = "";
            // Both tips are collapsed after the password is cleared because
            // tbPassword_PasswordChanged has no IsLoaded guard and shows the tip for a blank
            // password.
            this.lbPasswordTip.Visibility = Visibility.Collapsed;
            this.lbUserNameTip.Visibility = Visibility.Collapsed;

            // Loads the connection string
            this.tbConnectionString.Text = string.IsNullOrEmpty(this.dsd.ConnectString) ? "" : this.dsd.ConnectString;

            // Loads the connection parameters
            switch (dsd.CredentialRetrieval)
            {
                // Each case checks its radio button and sets grid visibility directly, because the
                // Checked handlers return early while IsLoaded is false.
                case CredentialRetrievalEnum.None:
                    this.chkCredentialsNotRequired.IsChecked = true;
                    this.gridPromptCredentials.Visibility = Visibility.Collapsed;
                    this.gridStoredCredentials.Visibility = Visibility.Collapsed;
                    break;
                case CredentialRetrievalEnum.Prompt:
                    chkPromptCredentials.IsChecked = true;
                    // Null Prompt and credential fields become empty text so the boxes never
                    // receive null.
                    this.tbPrompt.Text = this.dsd.Prompt == null ? "" : this.dsd.Prompt;
                    this.chkIsWindowsCredentials.IsChecked = dsd.WindowsCredentials;
                    this.gridPromptCredentials.Visibility = Visibility.Visible;
                    this.gridStoredCredentials.Visibility = Visibility.Collapsed;
                    break;
                case CredentialRetrievalEnum.Store:
                    chkStoredCredentials.IsChecked = true;
                    this.tbUserName.Text = this.dsd.UserName == null ? "" : this.dsd.UserName;
                    this.tbPassword.Password = this.dsd.Password == null ? "" : this.dsd.Password;
                    // Tips are set here rather than via CheckForPassword, which returns early
                    // during loading.
                    if (string.IsNullOrWhiteSpace(this.tbUserName.Text))
                        this.lbUserNameTip.Visibility = Visibility.Visible;
                    if (string.IsNullOrWhiteSpace(this.tbPassword.Password))
                        this.lbPasswordTip.Visibility = Visibility.Visible;
                    this.chkUseWindowsCredentials2.IsChecked = this.dsd.WindowsCredentials;
                    // An unspecified ImpersonateUser leaves the box indeterminate (null);
                    // SaveDataSource turns a null box back into ImpersonateUserSpecified = false,
                    // so the round trip keeps it unspecified.
                    this.chkImpersonateUser.IsChecked = this.dsd.ImpersonateUserSpecified ? this.dsd.ImpersonateUser : (bool?)null;
                    this.gridPromptCredentials.Visibility = Visibility.Collapsed;
                    this.gridStoredCredentials.Visibility = Visibility.Visible;
                    break;
                case CredentialRetrievalEnum.Integrated:
                    chkWindowsIntegratedSecurity.IsChecked = true;
                    this.gridPromptCredentials.Visibility = Visibility.Collapsed;
                    this.gridStoredCredentials.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }

            // Resets the flag
            IsLoaded = true;
        }

        /// <summary>
        /// Copies the form back into dsd and sets DatasourceName, Description, IsHidden,
        /// PasswordNeeded and UserNameNeeded for the caller. The caller is expected to check the
        /// two flags after the call. Fields not touched by the chosen credential mode keep their
        /// previous values.
        /// </summary>
        internal DataSourceDefinition SaveDataSource()
        {

            // Ensures it's not null at this pont.
            if (dsd == null)
                dsd = new DataSourceDefinition();

            // Cleared first so flags from an earlier save do not carry over when credentials are
            // no longer stored.
            PasswordNeeded = false;
            UserNameNeeded = false;

            // Prepare the output
            this.DatasourceName = Extensions.CheckName(this.tbDatasourceName.Text.Trim());
            this.Description = this.tbDescription.Text.Trim();
            // With no selection (index -1) the existing Extension is kept unchanged.
            if (this.cbDatasourceSourceType.SelectedIndex > -1)
                dsd.Extension = ((ComboBoxItem)cbDatasourceSourceType.Items[this.cbDatasourceSourceType.SelectedIndex]).Tag.ToString();
            // An indeterminate (null) box counts as not hidden.
            IsHidden = this.chkIsHidden.IsChecked.HasValue && (bool)this.chkIsHidden.IsChecked;
            // EnabledSpecified is always set, so Enabled is always sent, defaulting to true for a
            // null box.
            dsd.EnabledSpecified = true;
            dsd.Enabled = this.chkEnabled.IsChecked.HasValue ? (bool)this.chkEnabled.IsChecked : true;
            dsd.ConnectString = this.tbConnectionString.Text;

            #region Connection parameters
            // The credential radio buttons are tested in this order; if none is checked,
            // CredentialRetrieval and the credential fields stay as they were.
            if (this.chkPromptCredentials.IsChecked == true)
            {
                dsd.CredentialRetrieval = CredentialRetrievalEnum.Prompt;
                dsd.Prompt = this.tbPrompt.Text.Trim();
                // Prompt mode discards any stored user name and password.
                dsd.UserName = null;
                dsd.Password = null;
                dsd.ImpersonateUser = false;
                dsd.WindowsCredentials = this.chkIsWindowsCredentials.IsChecked.HasValue ? (bool)this.chkIsWindowsCredentials.IsChecked : false;
            }
            else if (this.chkStoredCredentials.IsChecked == true)
            {
                // Recomputes the tips here as well, so the flags reflect the current text even
                // when no change event has run.
                dsd.CredentialRetrieval = CredentialRetrievalEnum.Store;
                if (string.IsNullOrWhiteSpace(this.tbUserName.Text))
                    this.lbUserNameTip.Visibility = Visibility.Visible;
                // The flag follows the tip's visibility, so a tip already shown by
                // CheckForPassword also counts; this branch only ever shows the tip, never hides
                // it.
                if (this.lbUserNameTip.Visibility == Visibility.Visible)
                    UserNameNeeded = true;
                dsd.UserName = this.tbUserName.Text.Trim();
                if (string.IsNullOrWhiteSpace(this.tbPassword.Password))
                    this.lbPasswordTip.Visibility = Visibility.Visible;
                else
                    this.lbPasswordTip.Visibility = Visibility.Collapsed;
                // A blank or whitespace-only password, for example "  ", shows the tip and sets
                // PasswordNeeded to true.
                if (this.lbPasswordTip.Visibility == Visibility.Visible)
                    PasswordNeeded = true;
                else
                    PasswordNeeded = false;
                if (string.IsNullOrWhiteSpace(this.tbPassword.Password) && !PasswordNeeded)
                    dsd.Password = null;
                else
                    dsd.Password = this.tbPassword.Password;
                // An indeterminate Windows-credentials box counts as false.
                dsd.WindowsCredentials = this.chkUseWindowsCredentials2.IsChecked.HasValue && (bool)this.chkUseWindowsCredentials2.IsChecked;
                // A null impersonate box means "not specified" and sends ImpersonateUser as false.
                dsd.ImpersonateUserSpecified = this.chkImpersonateUser.IsChecked.HasValue ? true : false;
                dsd.ImpersonateUser = this.chkImpersonateUser.IsChecked.HasValue && (bool)this.chkImpersonateUser.IsChecked;
            }
            else if (this.chkWindowsIntegratedSecurity.IsChecked == true)
            {
                // Integrated and no-credential modes clear the user name, password and
                // impersonation; Prompt and WindowsCredentials are left as they were.
                dsd.CredentialRetrieval = CredentialRetrievalEnum.Integrated;
                dsd.ImpersonateUser = false;
                dsd.UserName = null;
                dsd.Password = null;
            }
            else if (this.chkCredentialsNotRequired.IsChecked.HasValue && (bool)this.chkCredentialsNotRequired.IsChecked)
            {
                dsd.CredentialRetrieval = CredentialRetrievalEnum.None;
                dsd.ImpersonateUser = false;
                dsd.UserName = null;
                dsd.Password = null;
            }

            #endregion
            // Set to false on every save.
            dsd.OriginalConnectStringExpressionBased = false;

            return dsd;
        }
        #endregion

        #region Events
        /// <summary>
        /// Normalises the typed name through Extensions.CheckName when the box loses focus. The
        /// warning is shown only for a blank, editable name, i.e. while creating a new data source.
        /// </summary>
        private void tbDatasourceName_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded)
                return;
            this.tbDatasourceName.Text = Extensions.CheckName(this.tbDatasourceName.Text.Trim());
            if (string.IsNullOrWhiteSpace(this.tbDatasourceName.Text) && !this.tbDatasourceName.IsReadOnly)
            {
                TalteVo.NotifyBox(TalteVo.Translate("rsEnterDatasourceName", "Please, enter a Datasource Name."));
            }
        }
        /// <summary>
        /// The four credential Checked handlers share one pattern: they show only the grid for
        /// their mode and then refresh the tips.
        /// </summary>
        private void chkPromptCredentials_Checked(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded)
                return;
            this.gridPromptCredentials.Visibility = Visibility.Visible;
            this.gridStoredCredentials.Visibility = Visibility.Collapsed;
            // Clears both tips, since CheckForPassword shows them only in stored mode.
            CheckForPassword();
        }

        private void chkStoredCredentials_Checked(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded)
                return;
            this.gridPromptCredentials.Visibility = Visibility.Collapsed;
            this.gridStoredCredentials.Visibility = Visibility.Visible;
            // Refreshes the tips at once, so blank stored fields are flagged as soon as the mode
            // is chosen.
            CheckForPassword();
        }

        private void chkWindowsIntegratedSecurity_Checked(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded)
                return;
            this.gridPromptCredentials.Visibility = Visibility.Collapsed;
            this.gridStoredCredentials.Visibility = Visibility.Collapsed;
            CheckForPassword();
        }

        private void chkCredentialsNotRequired_Checked(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded)
                return;
            this.gridPromptCredentials.Visibility = Visibility.Collapsed;
            this.gridStoredCredentials.Visibility = Visibility.Collapsed;
            CheckForPassword();
        }

        /// <summary>
        /// This handler has no IsLoaded check, so it also runs on programmatic selection during
        /// loading. The null check covers the event firing before the combo box field is assigned.
        /// </summary>
        private void cbDatasourceSourceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.cbDatasourceSourceType == null)
                return;

            // The dangling else below binds to the inner tag test. "OLEDB-MD" or "ESSAS" gets the
            // multidimensional default string, and any other selected tag gets the master-catalog
            // string. Either way the user's current connection string is replaced.
            CheckForPassword();
            // If it's a OLAP datasource change default connection string.
            if (this.cbDatasourceSourceType.SelectedItem != null)
            if ((this.cbDatasourceSourceType.SelectedItem as ComboBoxItem).Tag as string == "OLEDB-MD" ||
                (this.cbDatasourceSourceType.SelectedItem as ComboBoxItem).Tag as string == "ESSAS")
                this.tbConnectionString.Text = "Data Source=(local);Initial Catalog=<Not Specified>;SubQueries=1;MDX Compatibility=2;" +
                    "Disable Prefetch Facts=True; Cache Ratio=1;";
            else
                this.tbConnectionString.Text = "Data Source=(local);Initial Catalog=master";
        }

        /// <summary>
        /// Shared tip logic for stored credentials: each tip is shown exactly when its field is
        /// blank or whitespace. Does nothing until IsLoaded is true.
        /// </summary>
        private void CheckForPassword()
        {
            if (!IsLoaded)
                return;
            if (this.chkStoredCredentials.IsChecked == true)
            {
                if (string.IsNullOrWhiteSpace(tbPassword.Password))
                {
                    this.lbPasswordTip.Visibility = Visibility.Visible;
   
                }
                else
                    this.lbPasswordTip.Visibility = Visibility.Collapsed;
                if (string.IsNullOrWhiteSpace(tbUserName.Text))
                {
                    this.lbUserNameTip.Visibility = Visibility.Visible;
                }
                else
                    this.lbUserNameTip.Visibility = Visibility.Collapsed;
            }
            else
            {
                // In every other mode neither field is required, so both tips are hidden.
                lbPasswordTip.Visibility = Visibility.Collapsed;
                lbUserNameTip.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Runs CheckForPassword on each edit; CheckForPassword itself returns early while loading.
        /// </summary>
        private void tbConnectionString_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckForPassword();
        }

        /// <summary>
        /// Hides the password tip on any change without checking the content;
        /// tbPassword_PasswordChanged re-tests for blank input.
        /// </summary>
        private void tbPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!IsLoaded)
                return;
            this.lbPasswordTip.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Re-evaluates both tips, so typing a user name clears its tip and deleting it shows the
        /// tip again.
        /// </summary>
        private void tbUserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!IsLoaded)
                return;
            CheckForPassword();
        }

        /// <summary>
        /// Unlike the other handlers this one has no IsLoaded guard, so it runs for programmatic
        /// password changes as well, including those made in LoadDataSource.
        /// </summary>
        private void tbPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbPassword.Password))
            {
                this.lbPasswordTip.Visibility = Visibility.Visible;

            }
            else
                this.lbPasswordTip.Visibility = Visibility.Collapsed;
        }
        #endregion
    }
}
