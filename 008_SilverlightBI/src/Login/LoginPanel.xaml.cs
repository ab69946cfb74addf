/*
 * Code-behind for the login form. It creates a LoginInfo as the data context, fills the user-name
 * autocomplete from the parent window's saved names, and validates through LoginInfo. Forgot
 * password validates only UserName, then calls the membership service asynchronously with the
 * parent window's content disabled until the reply arrives. The demo button fills credentials from
 * config and closes the parent dialog with success. Optional sections are shown or hidden by
 * resizing grid rows against the MinHeights recorded at construction. Several handlers rely on
 * ParentWindow, which the owning window assigns after this panel is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ValidationResult = System.ComponentModel.DataAnnotations.ValidationResult;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using TeltaTia;
using SilverlightBI.Resources;
using SilverlightBI.MembershipService;

namespace SilverlightBI.Login
{
    public partial class LoginPanel : StackPanel
    {
        public LoginPanel()
        {
            InitializeComponent();

            // Records each row's MinHeight from the XAML before any hide sets it to zero, so that
            // showLayoutRootGridRow can restore it.
            _defaultGridRowsMinHeight = LayoutRoot.RowDefinitions.Select(item => item.MinHeight).ToArray();

            this.LoginInfo = new LoginInfo();

            this.DataContext = this.LoginInfo;

            Loaded += LoginPanel_Loaded;

            // The demo box is shown only when the DemoMode config value is true (default false).
            // Forgot password is shown only in forms authentication mode.
            bool isInDemoMode = App.TheApp.GetAppConfigValue<bool>("DemoMode", false);
            this.DemoAccountBorder.Visibility = isInDemoMode ? Visibility.Visible : Visibility.Collapsed;
            this.ForgotPasswordStackPanel.Visibility = App.TheApp.IsFormsAuthenticationMode ? Visibility.Visible : Visibility.Collapsed;
        }

        public LoginInfo LoginInfo { get; set; }

        public LoginRegistrationWindow ParentWindow { get; set; }

        private double[] _defaultGridRowsMinHeight;

        private void LoginPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // In the browser, the plugin itself must hold page focus before the text box inside it
            // can receive keyboard input.
            if (!Application.Current.IsRunningOutOfBrowser) 
                System.Windows.Browser.HtmlPage.Plugin.Focus();

            // This is done at load rather than in the constructor because the parent window sets
            // ParentWindow only after this panel has been created.
            if (ParentWindow != null)
                txtUserName.ItemsSource = ParentWindow.SavedLoginUserNames;

            txtUserName.Focus();
        }

        public void UpdateAllSource()
        {
            // Pushes each pending binding value into LoginInfo so that validation sees text that
            // has not yet been committed by losing focus.
            foreach (BindingInfo bindingInfo in this.GetBindings())
                if (bindingInfo.BindingExpression != null)
                    bindingInfo.BindingExpression.UpdateSource();
        }

        private void btnRegisterNow_Click(object sender, RoutedEventArgs e)
        {
            if (ParentWindow != null)
                ParentWindow.NavigateToRegistration();
        }

        private void btnForgotPassword_Click(object sender, RoutedEventArgs e)
        {
            var validationResults = new List<ValidationResult>();
            // The summary is cleared on every click so errors from earlier attempts do not pile
            // up.
            ValidationSummary.Errors.Clear();

            // Only the UserName property is checked. Its errors are listed under "Email" and
            // linked to txtUserName, and the service is not called.
            if (!Validator.TryValidateProperty(this.LoginInfo.UserName, new ValidationContext(this.LoginInfo, null, null) { MemberName = "UserName" }, validationResults))
            {
                foreach (var validationResult in validationResults)
                    ValidationSummary.Errors.Add(new ValidationSummaryItem(validationResult.ErrorMessage, "Email", ValidationSummaryItemType.PropertyError, new ValidationSummaryItemSource("Email", this.txtUserName), null));
                return;
            }

            // Content stays disabled for the round trip. The completed handler re-enables it
            // first, whether the call succeeded or not.
            ParentWindow.ContentControlRoot.IsEnabled = false;

            var membershipClient = App.CreateMembershipServiceSoapClient();

            membershipClient.SendResetPasswordLinkCompleted += (s1, e1) =>
                {
                    ParentWindow.ContentControlRoot.IsEnabled = true;
                    // A non-empty Message also counts as a failure and is wrapped in an Exception
                    // so it can be shown as a warning.
                    if (e1.Error != null || e1.Message.IsNotNullNorEmpty())
                    {
                        MessageWindow.ShowWarning(e1.Error ?? new Exception(e1.Message), LocStrings.ChangePasswordWindow);
                        return;
                    }

                    var messageStackPanel = new StackPanel { Orientation = Orientation.Vertical };
                    messageStackPanel.Children.Add(new TextBlock { Text = "We sent you an email with a link to reset your password.", TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 5) });
                    // The second paragraph is drawn one point smaller than the first one's font
                    // size.
                    var fontSize = ((TextBlock)messageStackPanel.Children[messageStackPanel.Children.Count - 1]).FontSize;
                    messageStackPanel.Children.Add(new TextBlock { Text = "Didn't receive the password reset email? Check your spam folder for an email from info@support.example. If you still don't see the email click reset password again so we can email you the link again. Only the link in the latest email will work.", TextWrapping = TextWrapping.Wrap, FontSize = fontSize - 1 });
                    MessageWindow.Show(messageStackPanel, LocStrings.ForgotPasswordLabel, MessageWindow.Buttons.OK, MessageWindow.Images.Success);
                };
            membershipClient.SendResetPasswordLinkAsync(this.LoginInfo.UserName);
        }

        private void DemoAccountButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.LoginInfo != null)
            {
                // The value is split on ';' with empty parts dropped. At least two parts are
                // needed, and extra parts are ignored: "a;b;c" gives user "a" and password "b".
                var parts = App.TheApp
                               .GetAppConfigValue<string>("DemoAccount", "demo@support.example;demo")
                               .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 1)
                {
                    this.LoginInfo.UserName = parts[0];
                    this.LoginInfo.Password = parts[1];

                    // Setting DialogResult directly closes the window without going through the
                    // parent's PrepareToCloseWindow validation.
                    if (ParentWindow != null)
                        ParentWindow.DialogResult = true;
                }
            }
        }

        private void txtUserName_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void PasswordBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting all means typing replaces the stored password instead of appending to it.
            txtPassword.SelectAll();
        }

        private void ListBoxItemTemplate_RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            if (ParentWindow != null)
            {
                // Removing the name from the saved collection updates the list, since it is the
                // ItemsSource. Raising the flag makes the next commit from the list clear the
                // selection instead of raising Commit.
                ParentWindow.SavedLoginUserNames.Remove((sender as Button).DataContext as string);
                txtUserName.SelectorListBox.IgnoringSelectionChanged = true;
            }
        }

        public bool ValidateObject()
        {
            // Delegates to LoginInfo, passing this panel.
            return this.LoginInfo.ValidateObject(this);
        }

        public void SetRememberMeStackPanelVisibility(Visibility visibility)
        {
            // Row 2 of LayoutRoot; the next two methods toggle rows 3 and 4 in the same way.
            if (visibility == Visibility.Visible)
                showLayoutRootGridRow(2);
            else
                hideLayoutRootGridRow(2);
        }

        public void SetRegisterStackPanelVisibility(Visibility visibility)
        {
            if (visibility == Visibility.Visible)
                showLayoutRootGridRow(3);
            else
                hideLayoutRootGridRow(3);
        }

        public void SetForgotPasswordStackPanelVisibility(Visibility visibility)
        {
            if (visibility == Visibility.Visible)
                showLayoutRootGridRow(4);
            else
                hideLayoutRootGridRow(4);
        }

        /// <summary>
        /// Both Height and MinHeight are zeroed because a nonzero MinHeight would keep the row
        /// open. Missing grids and out-of-range indexes are ignored.
        /// </summary>
        private void hideLayoutRootGridRow(int rowIndex)
        {
            var grid = this.LayoutRoot;
            if (grid == null)
                return;
            if (rowIndex < 0 || rowIndex >= grid.RowDefinitions.Count)
                return;

            grid.RowDefinitions[rowIndex].Height = new GridLength(0);
            grid.RowDefinitions[rowIndex].MinHeight = 0;
        }

        private void showLayoutRootGridRow(int rowIndex)
        {
            var grid = this.LayoutRoot;
            if (grid == null)
                return;
            if (rowIndex < 0 || rowIndex >= grid.RowDefinitions.Count)
                return;
            // Guards the snapshot array, which holds one entry per row that existed at
            // construction.
            if (rowIndex < 0 || rowIndex >= _defaultGridRowsMinHeight.Length)
                return;

            // Restores auto height and the MinHeight recorded from the XAML.
            grid.RowDefinitions[rowIndex].Height = new GridLength(1, GridUnitType.Auto);
            grid.RowDefinitions[rowIndex].MinHeight = _defaultGridRowsMinHeight[rowIndex];
        }
    }
}
