/*
 * Drives the user-administration panel through asynchronous service calls whose answers may arrive
 * in any order. On first load it fetches roles, customers and users in parallel. Selecting a user
 * fills the form at once, then starts two more calls for that user's roles and customer; their
 * answers are dropped if the selection has moved on. allRoles and the customer combo's ItemsSource
 * are shared state read by the selection handler. isNewUser decides whether Save creates or
 * updates, and saving or deleting reloads the list and reselects by user name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SilverlightBI.Library;
using TeltaTia;
using MembershipUserEx = SilverlightBI.MembershipService.MembershipUserEx;
using MembershipCustomerEx = SilverlightBI.SqlStorageDataService.MembershipCustomerEx;

namespace SilverlightBI
{
    /// <summary>
    /// The portal's user administration (the "Administration" panel of administrators and customer
    /// administrators): the users, a customer administrator's limited to his customer's; for the
    /// selected one e-mail, comment, approval, lock-out, a new password, customer and roles. Saved
    /// through MembershipService (UpdateUser2, CreateUser5 for a new user, DeleteUser), which takes
    /// these changes from administrators only and answers anyone else with its message.
    /// </summary>
    public partial class Administration : UserControl
    {
        private List<string> allRoles = new List<string>();
        private bool isNewUser;
        private bool loaded;

        public Administration()
        {
            InitializeComponent();

            // Each text takes its translation by key, falling back to the given English text or to
            // the label's text from the XAML.
            btnRefresh.Content = TalteVo.Translate("rsRefresh", "Refresh");
            btnNewUser.Content = TalteVo.Translate("rsNewUser", "New User");
            btnSaveUser.Content = TalteVo.Translate("rsSave", "Save");
            btnDeleteUser.Content = TalteVo.Translate("rsDelete", "Delete");
            lbUserName.Text = TalteVo.Translate("rsUserName", lbUserName.Text);
            lbEmail.Text = TalteVo.Translate("rsEmail", lbEmail.Text);
            lbComment.Text = TalteVo.Translate("rsComment", lbComment.Text);
            lbPassword.Text = TalteVo.Translate("rsPassword", lbPassword.Text);
            lbCustomer.Text = TalteVo.Translate("rsCustomer", lbCustomer.Text);
            lbRoles.Text = TalteVo.Translate("rsRoles", lbRoles.Text);

            Loaded += Administration_Loaded;
        }

        private void Administration_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires each time the control enters the visual tree, so this flag keeps roles,
            // customers and users from being fetched again when the panel is shown again.
            if (loaded)
                return;
            loaded = true;
            LoadRolesAndCustomers();
            // Passing null selects the first user of the list.
            LoadUsers(null);
        }

        private static void SetProgress(bool bShow)
        {
            // With no progress control registered, nothing is shown or hidden.
            if (App.TheApp.ProgressBarControl != null)
                App.TheApp.ProgressBarControl.IsActive = bShow;
        }

        private void LoadRolesAndCustomers()
        {
            var me = App.TheApp.LoginHelper.User;
            // Roles and customers come from two independent calls whose answers may arrive in
            // either order, also relative to the user list.
            var membershipServiceSoapClient = App.CreateMembershipServiceSoapClient();
            membershipServiceSoapClient.GetAllRolesCompleted += (s, e) =>
            {
                if (e.Error != null || e.Message.IsNotNullNorEmpty())
                {
                    // On failure allRoles keeps its earlier value, an empty list at first, so no
                    // role boxes are shown.
                    MessageWindow.ShowWarning(e.Error ?? new Exception(e.Message), "Get All Roles");
                    return;
                }
                allRoles = e.Result != null ? e.Result.ToList() : new List<string>();
                // The role boxes are built from allRoles, so a user selected before the roles
                // arrived is shown again now that they exist; the handler does not read the null
                // event arguments.
                lstUsers_SelectionChanged(lstUsers, null);
            };
            membershipServiceSoapClient.GetAllRolesAsync();

            var sqlStorageDataServiceSoapClient = App.CreateSqlStorageDataServiceSoapClient();
            sqlStorageDataServiceSoapClient.GetAllCustomersCompleted += (s, e) =>
            {
                if (e.Error != null || e.Message.IsNotNullNorEmpty())
                {
                    MessageWindow.ShowWarning(e.Error ?? new Exception(e.Message), "Get All Customers");
                    return;
                }
                // For a non-administrator the filter below keeps only the entry whose Id equals
                // his customer's, or none when he has no customer.
                var customers = (e.Result ?? new MembershipCustomerEx[0]).OrderBy(c => c.Name).ToList();
                // A customer administrator assigns his own customer only.
                if (!me.IsAdmin)
                    customers = customers.Where(c => me.Customer != null && c.Id == me.Customer.Id).ToList();
                cmbCustomer.ItemsSource = customers;
            };
            sqlStorageDataServiceSoapClient.GetAllCustomersAsync();
        }

        /// <summary>Lists the users (a customer administrator's customer's only) and selects the one named.</summary>
        private void LoadUsers(string selectUserName)
        {
            var me = App.TheApp.LoginHelper.User;
            // The indicator is switched off by ShowUsers, or here on the first call's failure.
            SetProgress(true);
            var membershipServiceSoapClient = App.CreateMembershipServiceSoapClient();
            membershipServiceSoapClient.GetAllUsersCompleted += (s, e) =>
            {
                if (e.Error != null || e.Message.IsNotNullNorEmpty())
                {
                    SetProgress(false);
                    MessageWindow.ShowWarning(e.Error ?? new Exception(e.Message), "Get All Users");
                    return;
                }
                // The list is sorted before the customer filter, so the filtered list keeps the
                // name order.
                var users = (e.Result ?? new MembershipUserEx[0]).OrderBy(u => u.UserName).ToList();
                if (me.IsAdmin)
                {
                    ShowUsers(users, selectUserName);
                    return;
                }
                if (me.Customer == null)
                {
                    // A customer administrator without a customer sees no users, and ShowUsers
                    // turns that into the new-user form.
                    ShowUsers(new List<MembershipUserEx>(), null);
                    return;
                }
                var sqlStorageDataServiceSoapClient = App.CreateSqlStorageDataServiceSoapClient();
                sqlStorageDataServiceSoapClient.GetCustomerUsersNamesCompleted += (s1, e1) =>
                {
                    if (e1.Error != null || e1.Message.IsNotNullNorEmpty())
                    {
                        MessageWindow.ShowWarning(e1.Error ?? new Exception(e1.Message), "Get Customer's Users");
                        // On failure the list is emptied rather than showing users of other
                        // customers.
                        users.Clear();
                    }
                    else
                    {
                        // Names compare without case, so a returned "anna" keeps the user "Anna".
                        var names = new HashSet<string>(e1.Result ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
                        users = users.Where(u => names.Contains(u.UserName)).ToList();
                    }
                    ShowUsers(users, selectUserName);
                };
                sqlStorageDataServiceSoapClient.GetCustomerUsersNamesAsync(me.Customer.Id);
            };
            membershipServiceSoapClient.GetAllUsersAsync();
        }

        private void ShowUsers(List<MembershipUserEx> users, string selectUserName)
        {
            SetProgress(false);
            lstUsers.ItemsSource = users;
            // Setting SelectedItem raises SelectionChanged, which fills the form. The name matches
            // without case, and when it matches no user the first one is taken.
            lstUsers.SelectedItem = users.FirstOrDefault(u => string.Equals(u.UserName, selectUserName, StringComparison.OrdinalIgnoreCase)) ?? users.FirstOrDefault();
            // An empty list leaves nothing to edit, so the form switches to entering a new user.
            if (lstUsers.SelectedItem == null)
                btnNewUser_Click(btnNewUser, null);
        }

        private void ShowRoles(IEnumerable<string> userRoles)
        {
            // Null roles leave every box unchecked. Boxes follow allRoles, so a role the user
            // holds that allRoles lacks gets no box.
            var checkedRoles = new HashSet<string>(userRoles ?? new string[0], StringComparer.OrdinalIgnoreCase);
            pnlRoles.Children.Clear();
            foreach (var role in allRoles)
                pnlRoles.Children.Add(new CheckBox { Content = role, IsChecked = checkedRoles.Contains(role), Margin = new Thickness(0, 2, 0, 2) });
        }

        private void lstUsers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var user = lstUsers.SelectedItem as MembershipUserEx;
            // A cleared selection, such as btnNewUser makes, leaves the form as its caller set it.
            if (user == null)
                return;

            // An existing user's name is what the role, customer and save calls are keyed by, so
            // it is made read-only.
            isNewUser = false;
            txtUserName.Text = user.UserName ?? "";
            txtUserName.IsReadOnly = true;
            txtEmail.Text = user.Email ?? "";
            txtComment.Text = user.Comment ?? "";
            pwdPassword.Password = "";
            chkApproved.IsChecked = user.IsApproved;
            chkLockedOut.IsChecked = user.IsLockedOut;
            // The g format gives the current culture's short date and short time.
            lbActivity.Text = string.Format(TalteVo.Translate("rsUserActivity", "Created {0:g}, last log-in {1:g}"), user.CreationDate, user.LastLoginDate);
            // Roles and customer are cleared first so the previous user's values do not show while
            // the calls run.
            ShowRoles(null);
            cmbCustomer.SelectedItem = null;

            var membershipServiceSoapClient = App.CreateMembershipServiceSoapClient();
            // Each answer is applied only while the same user is still selected; an answer
            // arriving after the selection moved on is dropped.
            membershipServiceSoapClient.GetRolesByUserNameCompleted += (s1, e1) =>
            {
                if (e1.Error != null || e1.Message.IsNotNullNorEmpty())
                    MessageWindow.ShowWarning(e1.Error ?? new Exception(e1.Message), "Get User's Roles");
                else if (lstUsers.SelectedItem == user)
                    ShowRoles(e1.Result);
            };
            membershipServiceSoapClient.GetRolesByUserNameAsync(user.UserName);

            var sqlStorageDataServiceSoapClient = App.CreateSqlStorageDataServiceSoapClient();
            // The customer is matched by Id among the combo's items. When the combo is not loaded
            // yet, or lacks that customer as a customer administrator's filtered list can, the
            // selection stays empty.
            sqlStorageDataServiceSoapClient.GetUserCustomerCompleted += (s1, e1) =>
            {
                if (e1.Error != null || e1.Message.IsNotNullNorEmpty())
                    MessageWindow.ShowWarning(e1.Error ?? new Exception(e1.Message), "Get User's Customer");
                else if (lstUsers.SelectedItem == user && e1.Result != null && cmbCustomer.ItemsSource != null)
                    cmbCustomer.SelectedItem = cmbCustomer.ItemsSource.Cast<MembershipCustomerEx>().FirstOrDefault(c => c.Id == e1.Result.Id);
            };
            sqlStorageDataServiceSoapClient.GetUserCustomerAsync(user.UserName, false);
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // The selected name is kept so the reload selects that user again.
            var user = lstUsers.SelectedItem as MembershipUserEx;
            LoadRolesAndCustomers();
            LoadUsers(user != null ? user.UserName : null);
        }

        private void btnNewUser_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the selection first means any SelectionChanged it raises returns at once
            // for the null item, and the form is then reset below.
            lstUsers.SelectedItem = null;
            isNewUser = true;
            txtUserName.Text = "";
            txtUserName.IsReadOnly = false;
            txtEmail.Text = "";
            txtComment.Text = "";
            pwdPassword.Password = "";
            chkApproved.IsChecked = true;
            chkLockedOut.IsChecked = false;
            lbActivity.Text = "";
            ShowRoles(null);
            var me = App.TheApp.LoginHelper.User;
            // A new user's customer defaults to the logged-in user's own when the combo holds it,
            // else none.
            cmbCustomer.SelectedItem = cmbCustomer.ItemsSource == null || me.Customer == null ? null :
                cmbCustomer.ItemsSource.Cast<MembershipCustomerEx>().FirstOrDefault(c => c.Id == me.Customer.Id);
        }

        private void btnSaveUser_Click(object sender, RoutedEventArgs e)
        {
            var userName = txtUserName.Text.Trim();
            if (userName.Length == 0)
            {
                MessageWindow.ShowInformation(TalteVo.Translate("rsEnterUserName", "Please enter the user name."));
                return;
            }
            // Only a new user needs a password; an existing user may be saved with the field left
            // empty.
            if (isNewUser && string.IsNullOrEmpty(pwdPassword.Password))
            {
                MessageWindow.ShowInformation(TalteVo.Translate("rsEnterPassword", "Please enter the new user's password."));
                return;
            }

            // For an existing user the selected list item itself is changed before the call is
            // made.
            var user = isNewUser ? new MembershipUserEx { UserName = userName } : (MembershipUserEx)lstUsers.SelectedItem;
            user.Email = txtEmail.Text.Trim();
            user.Comment = txtComment.Text;
            user.IsApproved = chkApproved.IsChecked == true;
            user.IsLockedOut = chkLockedOut.IsChecked == true;
            var roles = new SilverlightBI.MembershipService.ArrayOfString();
            // The roles sent are exactly the checked boxes, each box's content being the role
            // name.
            roles.AddRange(pnlRoles.Children.OfType<CheckBox>().Where(c => c.IsChecked == true).Select(c => (string)c.Content));
            var customer = cmbCustomer.SelectedItem as MembershipCustomerEx;
            // With no customer chosen, an empty name is sent.
            var customerName = customer != null ? customer.Name : "";

            SetProgress(true);
            var membershipServiceSoapClient = App.CreateMembershipServiceSoapClient();
            if (isNewUser)
            {
                membershipServiceSoapClient.CreateUser5Completed += (s1, e1) =>
                {
                    SetProgress(false);
                    // A null result counts as failure too, with its own text when the service gave
                    // no message.
                    if (e1.Error != null || e1.Message.IsNotNullNorEmpty() || e1.Result == null)
                        MessageWindow.ShowWarning(e1.Error ?? new Exception(e1.Message.IsNotNullNorEmpty() ? e1.Message : "The user was not created."), "Create User");
                    // Reloading requires a created user: a message together with a non-null result
                    // warns and still reloads, selecting the new name.
                    if (e1.Error == null && e1.Result != null)
                        LoadUsers(userName);
                };
                membershipServiceSoapClient.CreateUser5Async(user, pwdPassword.Password, roles, customerName);
            }
            else
            {
                membershipServiceSoapClient.UpdateUser2Completed += (s1, e1) =>
                {
                    SetProgress(false);
                    if (e1.Error != null || e1.Message.IsNotNullNorEmpty())
                        MessageWindow.ShowWarning(e1.Error ?? new Exception(e1.Message), "Update User");
                    else
                        MessageWindow.ShowCompletion(TalteVo.Translate("rsUserSaved", "The user is saved."));
                    // The list reloads after a failure as well, so the in-place changes to the
                    // list item are replaced by the service's data.
                    LoadUsers(userName);
                };
                membershipServiceSoapClient.UpdateUser2Async(user, pwdPassword.Password, roles, customerName);
            }
        }

        private void btnDeleteUser_Click(object sender, RoutedEventArgs e)
        {
            var user = lstUsers.SelectedItem as MembershipUserEx;
            if (user == null)
                return;
            // The delete call is made only from the question's first button.
            MessageWindow.ShowQuestion(string.Format(TalteVo.Translate("rsConfirmDeleteUser", "Delete the user '{0}'?"), user.UserName),
                button1Clicked: (s1, e1) =>
                {
                    SetProgress(true);
                    var membershipServiceSoapClient = App.CreateMembershipServiceSoapClient();
                    membershipServiceSoapClient.DeleteUserCompleted += (s2, e2) =>
                    {
                        SetProgress(false);
                        // A false result without error or message shows the fallback text.
                        if (e2.Error != null || e2.Message.IsNotNullNorEmpty() || !e2.Result)
                            MessageWindow.ShowWarning(e2.Error ?? new Exception(e2.Message.IsNotNullNorEmpty() ? e2.Message : "The user was not deleted."), "Delete User");
                        // Null selects the first remaining user, or shows the new-user form when
                        // none remain.
                        LoadUsers(null);
                    };
                    membershipServiceSoapClient.DeleteUserAsync(user.UserName);
                });
        }
    }
}
