using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SilverlightBI.Resources;
using TeltaTia;

namespace SilverlightBI
{
    /// <summary>
    /// Sets a new password with the link of a password-reset mail (the page's "hash" parameter): the
    /// user's name and the new password twice; MembershipService.ResetPassword checks the hash and
    /// saves the password, and the login window then opens with the user's name.
    /// </summary>
    public partial class ChangePasswordWindow : ChildWindow
    {
        private const string PasswordsDoNotMatch = "'Confirm Password' does not match 'Password'.";

        /// <summary>The user names this client signed in with; a single one fills in the user name.</summary>
        internal ObservableCollection<string> SavedLoginUserNames = new ObservableCollection<string>();

        public ChangePasswordWindow()
        {
            InitializeComponent();

            Title = LocStrings.ChangePasswordWindow;
            OKButton.Content = LocStrings.ChangeButton;
            KeyDown += ChangePasswordWindow_KeyDown;
            Loaded += ChangePasswordWindow_Loaded;
        }

        private void ChangePasswordWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtUserName.Text) && SavedLoginUserNames != null && SavedLoginUserNames.Count == 1)
            {
                txtUserName.Text = SavedLoginUserNames[0];
            }
            if (string.IsNullOrEmpty(txtUserName.Text))
            {
                txtUserName.Focus();
            }
            else
            {
                txtPassword.Focus();
            }
        }

        private void ChangePasswordWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ChangePassword();
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            ChangePassword();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>The first rule the entries break (all required, the password 4 to 50 characters, both the same), or null.</summary>
        internal static string Validate(string userName, string password, string confirmPassword)
        {
            if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(confirmPassword))
            {
                return LocStrings.ValidationErrorRequiredField;
            }
            if (password.Length < 4 || password.Length > 50)
            {
                return LocStrings.ValidationErrorBadPasswordLength;
            }
            if (password != confirmPassword)
            {
                return PasswordsDoNotMatch;
            }
            return null;
        }

        private void ChangePassword()
        {
            var userName = txtUserName.Text.Trim();
            var error = Validate(userName, txtPassword.Password, txtConfirmPassword.Password);
            tbError.Text = error ?? string.Empty;
            tbError.Visibility = error == null ? Visibility.Collapsed : Visibility.Visible;
            if (error != null)
            {
                return;
            }

            // The window stays disabled until the service answers, which stops repeated requests.
            LayoutRoot.IsEnabled = false;
            var client = App.CreateMembershipServiceSoapClient();
            client.ResetPasswordCompleted += (s1, e1) =>
            {
                LayoutRoot.IsEnabled = true;
                if (e1.Error != null)
                {
                    MessageWindow.ShowWarning(e1.Error, LocStrings.ChangePasswordWindow);
                    return;
                }
                if (e1.Message.IsNotNullNorEmpty() || !e1.Result)
                {
                    MessageWindow.ShowError(e1.Message, LocStrings.ChangePasswordWindow);
                    return;
                }
                DialogResult = true;
                var wnd = MessageWindow.ShowSuccess(LocStrings.ResetPasswordButton, LocStrings.ChangePasswordWindow);
                wnd.Closed += (s2, e2) => App.TheApp.LoginHelper.ShowLoginWindow(false, userName);
            };
            client.ResetPasswordAsync(userName, txtPassword.Password, App.GetQueryStringValue("hash", string.Empty));
        }
    }
}
