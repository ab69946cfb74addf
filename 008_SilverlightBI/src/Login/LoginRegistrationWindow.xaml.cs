/*
 * A child window hosting the login and registration panels. NavigateToLogin and
 * NavigateToRegistration switch between them by setting State, panel visibility, the OK caption
 * and focus. OK, Enter and Cancel all pass through PrepareToCloseWindow. On a positive result it
 * validates the visible panel, and only if that passes does it disable the content and set
 * DialogResult, which closes the window. Binding validation errors re-enable the content.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SilverlightBI.MembershipService;

namespace SilverlightBI.Login
{
    public enum LoginRegistrationWindowState { AtLogin, AtRegistration };

    public partial class LoginRegistrationWindow : ChildWindow
    {
        public LoginRegistrationWindowState InitialState { get; set; }

        public LoginRegistrationWindowState State { get; protected set; }

        public LoginInfo LoginInfo
        {
            get { return this.LoginPanel.LoginInfo; }
        }

        public RegistrationInfo RegistrationInfo
        {
            get { return RegistrationPanel.RegistrationInfo; }
        }

        public ContentControl LayoutContentControl
        {
            get { return ContentControlRoot; }
        }

        public LoginRegistrationWindow()
            : this(null, null)
        { }

        /// <summary>
        /// Names offered by the login panel's autocomplete. The panel's remove button deletes
        /// entries from this collection.
        /// </summary>
        internal System.Collections.ObjectModel.ObservableCollection<string> SavedLoginUserNames = new System.Collections.ObjectModel.ObservableCollection<string>();

        public LoginRegistrationWindow(Action<string, string, bool> loginFn, Action<string, string, string> registrationFn)
        {
            InitializeComponent();

            this.LoginFunction = loginFn;
            this.RegistrationFunction = registrationFn;

            this.InitialState = LoginRegistrationWindowState.AtLogin;

            // The panels were built by InitializeComponent, so their back-references can only be
            // set here, after it runs.
            this.LoginPanel.ParentWindow = this;
            this.RegistrationPanel.ParentWindow = this;

            Loaded += LoginRegistrationWindow_Loaded;
            KeyDown += LoginRegistrationWindow_KeyDown;
            BindingValidationError += LoginRegistrationWindow_BindingValidationError;

            OKButton.Click += OKButton_Click;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Hides the template's close button when one exists, leaving the window's own buttons
            // and Enter to close it.
            var closeButton = this.GetTemplateChild("CloseButton") as Button;
            if (closeButton != null)
                closeButton.Visibility = Visibility.Collapsed;
        }

        private void LoginRegistrationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Hooked after load, so the title is recomputed from panel visibility on every layout
            // pass.
            this.LayoutUpdated += UpdateTitle;
        }

        private void LoginRegistrationWindow_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    // Bindings are pushed first so that validation sees what was just typed in the
                    // focused box.
                    if (this.State == LoginRegistrationWindowState.AtLogin)
                        LoginPanel.UpdateAllSource();
                    else if (this.State == LoginRegistrationWindowState.AtRegistration)
                        RegistrationPanel.UpdateAllSource();
                    PrepareToCloseWindow(true);
                    break;
            }
        }

        private void LoginRegistrationWindow_BindingValidationError(object sender, ValidationErrorEventArgs e)
        {
            // Undoes the disabling done by PrepareToCloseWindow so the user can correct the input.
            this.LayoutContentControl.IsEnabled = true;
        }

        public void Show()
        {
            // This hides the base Show, so the navigation to InitialState happens only when called
            // through this type.
            if (this.InitialState ==  LoginRegistrationWindowState.AtLogin)
                NavigateToLogin();
            if (this.InitialState == LoginRegistrationWindowState.AtRegistration)
                NavigateToRegistration();
            
            base.Show();
        }

        public void Show(string userName)
        {
            // Null or whitespace names leave LoginInfo unchanged.
            if (!String.IsNullOrWhiteSpace(userName) && this.LoginInfo != null)
                this.LoginInfo.UserName = userName;

            Show();
        }

        private void UpdateTitle(object sender, EventArgs eventArgs)
        {
            var isInLoginMode = this.LoginPanel.Visibility == Visibility.Visible;

            Title = isInLoginMode ? SilverlightBI.Resources.LocStrings.LoginWindowTitle : SilverlightBI.Resources.LocStrings.RegistrationWindowTitle;
        }

        public virtual void NavigateToLogin(string userName = null)
        {
            State = LoginRegistrationWindowState.AtLogin;

            LoginPanel.Visibility = Visibility.Visible;
            RegistrationPanel.Visibility = Visibility.Collapsed;

            // The name goes into the text box, not LoginInfo. The binding carries it across later.
            if (!String.IsNullOrEmpty(userName))
                LoginPanel.txtUserName.Text = userName;

            OKButton.Content = SilverlightBI.Resources.LocStrings.LoginButton;

            LoginPanel.txtUserName.Focus();
        }

        public virtual void NavigateToRegistration(string userName = null)
        {
            State = LoginRegistrationWindowState.AtRegistration;

            LoginPanel.Visibility = Visibility.Collapsed;
            RegistrationPanel.Visibility = Visibility.Visible;

            if (!String.IsNullOrEmpty(userName))
                RegistrationPanel.txtEmail.Text = userName;

            OKButton.Content = SilverlightBI.Resources.LocStrings.RegisterButton;

            RegistrationPanel.txtEmail.Focus();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            PrepareToCloseWindow(true);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            PrepareToCloseWindow(false);
        }

        private void PrepareToCloseWindow(bool? dialogResult)
        {
            // A false or null result skips validation, so Cancel closes without checks. Setting
            // DialogResult to null keeps the window open when validation fails.
            if (this.State == LoginRegistrationWindowState.AtLogin && (dialogResult ?? false) && !LoginPanel.ValidateObject())
            {
                this.DialogResult = null;
                return;
            }

            if (this.State == LoginRegistrationWindowState.AtRegistration && (dialogResult ?? false) && !RegistrationPanel.ValidateObject())
            {
                this.DialogResult = null;
                return;
            }

            // The content is disabled before closing so no further input lands during the close.
            this.LayoutContentControl.IsEnabled = false;
            this.DialogResult = dialogResult;
        }

        public Action<string, string, bool> LoginFunction;
        public Action<string, string, string> RegistrationFunction;
    }
}
